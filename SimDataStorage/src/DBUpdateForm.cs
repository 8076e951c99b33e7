/*
 * Progress dialog for a database update whose three properties pass straight through to the
 * designer-built overall progress bar and current-file label.
 */
using System.Windows.Forms;

namespace SimDataStorage
{
    public partial class DBUpdateForm : Form
    {
        public DBUpdateForm()
        {
            InitializeComponent();
        }

        public int MaxSteps
        {
            get { return this.progressBarOverall.Maximum; }
            set { this.progressBarOverall.Maximum = value; }
        }

        public int CurrentStep
        {
            get { return this.progressBarOverall.Value; }
            // ProgressBar throws ArgumentOutOfRangeException for a Value outside Minimum..Maximum,
            // so set MaxSteps before CurrentStep.
            set { this.progressBarOverall.Value = value; }
        }

        public string CurrentFile
        {
            get { return this.labelCurrentFile.Text; }
            set { this.labelCurrentFile.Text = value; }
        }
    }
}
