using System.Windows.Forms;

namespace MineSimulator.ActivityProperties
{
    /// <summary>
    /// An empty form with designer defaults only. It has no controls and no behaviour of its own.
    /// </summary>
    public class TestActivityForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        public TestActivityForm()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "TestActivityForm";
        }
        #endregion

    }
}
