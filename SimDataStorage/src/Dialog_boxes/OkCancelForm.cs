using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// A fixed dialog with its controls in a content panel and OK and Cancel below. OK closes the
    /// dialog only when Accept agrees.
    /// </summary>
    public class OkCancelForm : Form
    {
        protected Panel panelContent;
        private Button buttonOK;

        public OkCancelForm(string caption, int width, int height)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(width, height + 40);
            panelContent = new Panel();
            panelContent.SetBounds(0, 0, width, height);
            buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.SetBounds(width - 170, height + 8, 75, 24);
            buttonOK.Click += (s, e) => { if (Accept()) DialogResult = DialogResult.OK; };
            Button buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(width - 87, height + 8, 75, 24);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { panelContent, buttonOK, buttonCancel });
        }

        /// <summary>
        /// Takes over what the user entered; false keeps the dialog open.
        /// </summary>
        protected virtual bool Accept()
        {
            return true;
        }

        /// <summary>
        /// Adds a label and its control on one row of the content panel.
        /// </summary>
        protected T AddRow<T>(string text, T control, int row) where T : Control
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(8, 12 + row * 28, 170, 20);
            control.SetBounds(180, 8 + row * 28, panelContent.Width - 188, 22);
            panelContent.Controls.Add(label);
            panelContent.Controls.Add(control);
            return control;
        }
    }
}
