using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator
{
    /// <summary>
    /// A small window showing the step text and a progress bar of a long load, save or start.
    /// </summary>
    public class ProgressForm : Form
    {
        private Label labelStep;
        private ProgressBar progressBar;

        public ProgressForm(string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 64);
            ShowInTaskbar = false;
            labelStep = new Label();
            labelStep.SetBounds(8, 8, 344, 18);
            progressBar = new ProgressBar();
            progressBar.SetBounds(8, 32, 344, 20);
            Controls.Add(labelStep);
            Controls.Add(progressBar);
        }

        public int Maximum
        {
            get { return progressBar.Maximum; }
            set { progressBar.Maximum = value; }
        }

        public int CurrentValue
        {
            get { return progressBar.Value; }
        }

        /// <summary>
        /// Shows the step; a value above the maximum is shown as the maximum.
        /// </summary>
        public void SetStep(int maximum, int current, string text)
        {
            if (maximum > 0)
            {
                progressBar.Maximum = maximum;
            }
            progressBar.Value = System.Math.Max(0, System.Math.Min(current, progressBar.Maximum));
            labelStep.Text = text;
            Refresh();
        }
    }
}
