/*
 * An options page with two checkboxes that switch statistics collection on or off. When built with
 * a model, it reads one flag from ModelData.Vehicles and one from ModelData.Settings, and SaveData
 * writes both back. Both checkboxes send CheckedChanged to OnControlValueChanged, which passes the
 * event straight to the base page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
    public partial class StatisticsOptionsControl : OptionPropertyPage
    {
        /// <summary>
        /// Builds the controls only and loads no model values, so both boxes start unchecked.
        /// </summary>
        public StatisticsOptionsControl()
        {
            InitializeComponent();            
        }

        public StatisticsOptionsControl(ModelDataHolder modelData)
            : base(modelData, "Statistics")
        {
            InitializeComponent();
            this.Image = MineSim.Statistics;
            // Runs after InitializeComponent, because the checkboxes it fills must already exist.
            LoadData();
        }

        private void StatisticsOptionsControl_Load(object sender, EventArgs e)
        {
        }

        private void LoadData()
        {
            checkBoxLocationWorkStatistics.Checked = ModelData.Vehicles.CollectLocationWorkStatistics;
            checkBoxCollectTimeDataDuringTravel.Checked = ModelData.Settings.CollectSpentTimeStatisticsPerSection;            
            // Set only after both boxes are filled, so the CheckedChanged events raised while
            // loading fire before it becomes true.
            EnableEvents = true;
        }

        public override bool SaveData(out string error)
        {
            error = "";

            ModelData.Vehicles.CollectLocationWorkStatistics = checkBoxLocationWorkStatistics.Checked;
            ModelData.Settings.CollectSpentTimeStatisticsPerSection = checkBoxCollectTimeDataDuringTravel.Checked;

            // Nothing between here and the start of the method assigns error, so this branch is
            // always taken and the method returns true.
            if (error == "")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override void OnControlValueChanged(object sender, EventArgs e)
        {
            base.OnControlValueChanged(sender, e);
        }
    }
}
