/*
 * Shows a caption label docked left of a combo box that fills the rest of the width. It re-raises
 * the combo box's SelectedIndexChanged with this control as sender. Callers fill items through
 * Combobox and set the caption through LabelText.
 */
using System;
using System.Windows.Forms;

namespace MineSimulator.Controls
{
    /// <summary>
    /// A caption label beside a combo box, for hosting in the ribbon.
    /// </summary>
    public class ComboBoxControl : UserControl
    {
        private Label label = new Label();
        private ComboBox comboBox = new ComboBox();

        public event EventHandler SelectedIndexChanged;

        public ComboBoxControl()
        {
            label.AutoSize = true;
            label.Dock = DockStyle.Left;
            comboBox.Dock = DockStyle.Fill;
            // Handlers get the wrapper as sender, not the inner combo box. With no subscriber, the
            // change is dropped.
            comboBox.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, e);
            };
            // The combo box is added before the label, so the Fill-docked box takes only the space
            // the Left-docked label leaves.
            Controls.Add(comboBox);
            Controls.Add(label);
            Height = comboBox.Height;
        }

        public ComboBox Combobox
        {
            get { return comboBox; }
        }

        public string LabelText
        {
            get { return label.Text; }
            set { label.Text = value; }
        }
    }
}
