using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator
{
  /// <summary>
  /// The splash window shown while the main window starts; MainForm closes it when loading is done.
  /// </summary>
  public static class Splasher
  {
    private static Form splash;

    public static void Show()
    {
      splash = new Form();
      splash.FormBorderStyle = FormBorderStyle.None;
      splash.StartPosition = FormStartPosition.CenterScreen;
      splash.ShowInTaskbar = false;
      splash.Size = new Size(400, 120);
      Label label = new Label();
      label.Text = "Mine Simulator\nStarting...";
      label.Dock = DockStyle.Fill;
      label.TextAlign = ContentAlignment.MiddleCenter;
      label.Font = new Font(FontFamily.GenericSansSerif, 14f);
      splash.Controls.Add(label);
      splash.Show();
      splash.Update();
    }

    public static void Close()
    {
      if (splash != null)
      {
        splash.Close();
        splash = null;
      }
    }
  }
}
