/*
 * Drives an import or export through one format's steps inside a single control. The first Next
 * takes the format chosen in the list, creates a fresh data holder, hides the list and shows step
 * 0. Each later Next checks the current step and saves it into the shared holder. It then lets the
 * format perform the step and either shows the following step or reports done and closes the
 * hosting form. Next and ShowStep share the format, the current step control, the holder and the
 * step index. A step becomes current only once the format returns a control for it.
 */
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator
{
    /// <summary>
    /// Import guide: the user picks a format, then walks its steps; each step is checked, saved
    /// and performed before the next is shown. The last step closes the hosting form.
    /// </summary>
    public class ImportWizardControl : UserControl
    {
        private ListBox listFormats = new ListBox();
        private Label labelDescription = new Label();
        private Panel panelStep = new Panel();
        private Button buttonNext = new Button();
        private Button buttonCancel = new Button();
        /// <summary>
        /// Null until the first successful Next; a non-null value means the wizard is past format
        /// selection and Next treats later clicks as step advances.
        /// </summary>
        private ImportExportFormat format;
        private IImportExportStep stepControl;
        private ImportExportDataHolder data;
        /// <summary>
        /// Index of the shown step; it changes only when ShowStep gets a control for the new index.
        /// </summary>
        private int step;

        public ImportWizardControl()
        {
            Size = new System.Drawing.Size(520, 380);
            listFormats.SetBounds(8, 8, 504, 120);
            labelDescription.SetBounds(8, 132, 504, 36);
            // Covers the same area as the format list; Next hides the list when it shows this
            // panel, so the two are not visible together.
            panelStep.SetBounds(8, 8, 504, 326);
            panelStep.Visible = false;
            buttonNext.SetBounds(356, 344, 75, 25);
            buttonNext.Text = "Next >";
            buttonCancel.SetBounds(437, 344, 75, 25);
            buttonCancel.Text = "Cancel";
            listFormats.SelectedIndexChanged += (s, e) => labelDescription.Text = listFormats.SelectedItem == null ? "" : ((ImportExportFormat)listFormats.SelectedItem).Description;
            buttonNext.Click += (s, e) => Next();
            buttonCancel.Click += (s, e) => FindForm().Close();
            Controls.AddRange(new Control[] { listFormats, labelDescription, panelStep, buttonNext, buttonCancel });
        }

        public void AddImportFormat(ImportExportFormat importFormat)
        {
            listFormats.Items.Add(importFormat);
            // Selects the first entry when nothing is selected yet, so Next works without a click;
            // later additions leave the user's choice alone.
            if (listFormats.SelectedIndex < 0)
            {
                listFormats.SelectedIndex = 0;
            }
        }

        private void Next()
        {
            string error;
            if (format == null)
            {
                format = listFormats.SelectedItem as ImportExportFormat;
                if (format == null)
                {
                    return;
                }
                data = new ImportExportDataHolder();
                listFormats.Visible = labelDescription.Visible = false;
                panelStep.Visible = true;
                ShowStep(0);
                return;
            }
            // A failed check or a failed step keeps the same step shown, so the user can correct
            // it and press Next again.
            if (!stepControl.Verify(out error))
            {
                MessageBox.Show(error, format.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            stepControl.SaveData();
            Cursor = Cursors.WaitCursor;
            bool ok = format.PerformStep(data, format, step, out error);
            Cursor = Cursors.Default;
            if (!ok)
            {
                MessageBox.Show(error, format.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Ends when the performed step was the last one by StepCount or when the format gives
            // no control for the next one; with StepCount 3, performing step 2 ends the wizard.
            if (step + 1 >= format.StepCount || !ShowStep(step + 1))
            {
                MessageBox.Show("Done.", format.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                FindForm().Close();
            }
        }

        private bool ShowStep(int index)
        {
            IImportExportStep next = format.CreateStepControl(format, index);
            if (next == null)
            {
                return false;
            }
            step = index;
            stepControl = next;
            // The previous step's control is taken out before the next one is added.
            panelStep.Controls.Clear();
            Control control = (Control)stepControl;
            control.Dock = DockStyle.Fill;
            // The step reads its data when it is shown (its Load), so it gets the data first.
            stepControl.InitializeData(data);
            panelStep.Controls.Add(control);
            stepControl.LoadData();
            // With StepCount 3, step 2 shows "Finish" and steps 0 and 1 show "Next >".
            buttonNext.Text = step + 1 >= format.StepCount ? "Finish" : "Next >";
            return true;
        }
    }

    /// <summary>
    /// Export guide: the same walk through the steps of an export format.
    /// </summary>
    public class ExportWizardControl : ImportWizardControl
    {
        /// <summary>
        /// Only a second name for AddImportFormat; the export walk uses the same list and step
        /// logic.
        /// </summary>
        public void AddExportFormat(ImportExportFormat exportFormat)
        {
            AddImportFormat(exportFormat);
        }
    }
}
