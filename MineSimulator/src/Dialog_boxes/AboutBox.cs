/*
 * Shows a modal box with the product name, version, company name and .NET runtime version read
 * from the application and the environment.
 */
using System;
using System.Windows.Forms;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// Names the program, its version and its maker.
    /// </summary>
    public class AboutBox : OkCancelForm
    {
        private AboutBox()
            : base("About " + Application.ProductName, 360, 90)
        {
            Label label = new Label();
            label.SetBounds(8, 8, 344, 74);
            label.Text = string.Format("{0}\nVersion {1}\n{2}\n.NET runtime {3}", Application.ProductName,
                Application.ProductVersion, Application.CompanyName, Environment.Version);
            panelContent.Controls.Add(label);
            // Pointing CancelButton at the accept button makes Escape act the same as that button.
            CancelButton = AcceptButton;
        }

        public static void ShowAboutBox(IWin32Window owner)
        {
            using (AboutBox box = new AboutBox())
            {
                box.ShowDialog(owner);
            }
        }
    }
}
