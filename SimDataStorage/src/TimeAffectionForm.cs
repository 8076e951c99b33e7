using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using MineSimulator.Dialog_boxes;

namespace SimDataStorage
{
    /// <summary>
    /// The time affection of a vehicle of the older property boxes: whether it is used, and its
    /// easy form (the affection added for each time period, and that period in hours). OK writes
    /// it to the vehicle; Dirty tells whether it changed.
    /// </summary>
    public class TimeAffectionForm : OkCancelForm
    {
        public bool Dirty = false;
        private GraphicVehicle Vehicle;
        private CheckBox checkBoxEnabled;
        private NumericUpDown numericAffection;
        private NumericUpDown numericTimePeriod;

        public TimeAffectionForm(GraphicVehicle vehicle)
            : base("Time affection", 400, 90)
        {
            Vehicle = vehicle;
            TimeAffection affection = Vehicle.TimeAffectionInfo ?? new TimeAffection();
            checkBoxEnabled = AddRow("Use time affection", new CheckBox(), 0);
            numericAffection = AddRow("Affection per period", new NumericUpDown(), 1);
            numericTimePeriod = AddRow("Time period (h)", new NumericUpDown(), 2);
            numericTimePeriod.Minimum = 0.25m;
            numericAffection.DecimalPlaces = numericTimePeriod.DecimalPlaces = 1;
            numericTimePeriod.Maximum = 100000;
            checkBoxEnabled.Checked = affection.Enabled;
            numericAffection.Value = (decimal)Math.Min(100, affection.EasyAffection);
            numericTimePeriod.Value = (decimal)Math.Min(100000, affection.EasyTimePeriod / 3600);
        }

        protected override bool Accept()
        {
            TimeAffection affection = Vehicle.TimeAffectionInfo == null ? new TimeAffection() : Vehicle.TimeAffectionInfo.Clone();
            affection.Enabled = checkBoxEnabled.Checked;
            affection.EasyAffection = (double)numericAffection.Value;
            affection.EasyTimePeriod = (double)numericTimePeriod.Value * 3600;
            Dirty = Vehicle.TimeAffectionInfo == null || affection.Enabled != Vehicle.TimeAffectionInfo.Enabled
                || affection.EasyAffection != Vehicle.TimeAffectionInfo.EasyAffection || affection.EasyTimePeriod != Vehicle.TimeAffectionInfo.EasyTimePeriod;
            Vehicle.TimeAffectionInfo = affection;
            return true;
        }
    }
}
