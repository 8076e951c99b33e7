/*
 * A panel built in code that edits one location's failure data: whether failures occur, whether
 * the interval between them is counted in hours or tonnes, its mean, and the mean repair time in
 * minutes. LoadData converts stored kilos or seconds into display units, and SaveData converts
 * them back. SaveData builds a new AvailabilityDataForLocation, or sets SavedData to null when the
 * checkbox is clear. The loading flag keeps the events raised by LoadData from setting Dirty.
 */
using System;
using System.Windows.Forms;

using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
    /// <summary>
    /// Edits a location's failure data: the mean time or tonnage between failures and the mean
    /// time to repair. Unchecked means no failures (SavedData null).
    /// </summary>
    public class AvailabilityForLocationControl : UserControl
    {
        private CheckBox checkBoxEnable = new CheckBox();
        private ComboBox comboBoxMode = new ComboBox();
        private NumericUpDown numericBetweenFailure = new NumericUpDown();
        private NumericUpDown numericTimeToRepair = new NumericUpDown();
        private ModelDataHolder ModelData;
        /// <summary>
        /// True only inside LoadData; Changed ignores events while it is set.
        /// </summary>
        private bool loading;

        public AvailabilityDataForLocation SavedData;
        public bool Dirty;
        /// <summary>
        /// Chooses tonnes over hours only when LoadData gets null data.
        /// </summary>
        public bool ValueBasisDefaultAsTonnage { get; set; }

        public AvailabilityForLocationControl()
        {
            comboBoxMode.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMode.Items.AddRange(new object[] { "Hours between failures", "Tonnes between failures" });
            // Minimum stays at NumericUpDown's default of 0, and the Value setter throws for
            // anything outside Minimum to Maximum.
            numericBetweenFailure.Maximum = numericTimeToRepair.Maximum = decimal.MaxValue;
            numericBetweenFailure.DecimalPlaces = 1;
            Control[] rows = { checkBoxEnable, comboBoxMode, numericBetweenFailure, new Label { Text = "Mean time to repair (minutes)", AutoSize = true }, numericTimeToRepair };
            // Stacks the five controls 25 pixels apart from y = 3, so the repair box, the fifth,
            // sits at y = 103.
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i].SetBounds(3, 3 + i * 25, 200, 21);
                Controls.Add(rows[i]);
            }
            checkBoxEnable.CheckedChanged += delegate { EnableInputs(); Changed(); };
            comboBoxMode.SelectedIndexChanged += delegate { Changed(); };
            numericBetweenFailure.ValueChanged += delegate { Changed(); };
            numericTimeToRepair.ValueChanged += delegate { Changed(); };
            Size = new System.Drawing.Size(210, 130);
        }

        public string EnableCaption
        {
            get { return checkBoxEnable.Text; }
            set { checkBoxEnable.Text = value; }
        }

        public void Init(ModelDataHolder modelData)
        {
            ModelData = modelData;
        }

        public void LoadData(AvailabilityDataForLocation data)
        {
            loading = true;
            SavedData = data;
            checkBoxEnable.Checked = data != null;
            bool tonnes = data == null ? ValueBasisDefaultAsTonnage : data.FailureMode == FailureModeEnum.KilosBeforeFailure;
            // Index 1 means tonnes and index 0 means hours, the same mapping SaveData reads back.
            comboBoxMode.SelectedIndex = tonnes ? 1 : 0;
            // Kilos are shown as tonnes, seconds as hours and minutes.
            numericBetweenFailure.Value = data == null ? 0 : (decimal)(data.MeanValueBetweenFailure / (tonnes ? 1000 : 3600));
            // For example, 7,200,000 kilos shows as 7200 tonnes and 36,000 seconds as 10 hours,
            // and a repair time of 5400 seconds shows as 90 minutes.
            numericTimeToRepair.Value = data == null ? 0 : data.MeanTimeToRepair / 60;
            EnableInputs();
            loading = false;
            Dirty = false;
        }

        /// <summary>
        /// Ignores Dirty and rebuilds SavedData from the controls on every call. When the check
        /// fails, SavedData already holds the new object and the result is false.
        /// </summary>
        public bool SaveData(out string error)
        {
            error = "";
            if (!checkBoxEnable.Checked)
            {
                SavedData = null;
                return true;
            }
            bool tonnes = comboBoxMode.SelectedIndex == 1;
            SavedData = new AvailabilityDataForLocation();
            SavedData.FailureMode = tonnes ? FailureModeEnum.KilosBeforeFailure : FailureModeEnum.TimeBeforeFailure;
            SavedData.MeanValueBetweenFailure = (double)numericBetweenFailure.Value * (tonnes ? 1000 : 3600);
            // The minutes are cast to int before scaling; for example, 90 minutes stores 5400
            // seconds.
            SavedData.MeanTimeToRepair = (int)numericTimeToRepair.Value * 60;
            if (!SavedData.HasValidNumbers)
                error = "The values between failures and to repair must be above zero.";
            return error.Length == 0;
        }

        private void EnableInputs()
        {
            comboBoxMode.Enabled = numericBetweenFailure.Enabled = numericTimeToRepair.Enabled = checkBoxEnable.Checked;
        }

        private void Changed()
        {
            if (!loading)
                Dirty = true;
        }
    }
}
