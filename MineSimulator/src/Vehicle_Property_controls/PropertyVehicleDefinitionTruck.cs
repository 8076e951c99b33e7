/*
 * Edits a truck vehicle by copying its values into the controls and back. PrintData reads the
 * TruckVehicle and converts its SI values into the display units that ModelData.Settings supplies.
 * SaveData reads the controls and converts them back, so the two methods are exact inverses in
 * their conversions. The gradient speed grid and the four easy-speed boxes are two alternative
 * views that the checkbox switches between. SaveData writes both sets whichever view is shown.
 * Every edit, toggle or cell change goes through ControlValueChanged to the base class.
 */
using SyvoLia.Baseclasses;
#region

using System;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1FlexGrid;
using Language = MineSimulator;


#endregion

#region

#endregion

namespace MineSimulator.Vehicle_Property_controls {
    public partial class PropertyVehicleDefinitionTruck : PropertyVehicleDefinitionBase {
        public PropertyVehicleDefinitionTruck() {
            InitializeComponent();
        }

        public PropertyVehicleDefinitionTruck(MineVehicle veh, ModelDataHolder modelData, ModelDataHolder.VehicleChangedNameDelegate nameChangeCallback) : base (veh, modelData, nameChangeCallback) {
            InitializeComponent();
        }

        /// <summary>
        /// The base class saves the common fields first. The cast throws InvalidCastException if
        /// veh is not a TruckVehicle. Each value is converted from display units to SI units before
        /// it is stored. TrammingCapacity is truncated by the int cast, so 12.7 kilos becomes 12.
        /// </summary>
        public override void SaveData(MineVehicle veh) {
            base.SaveData(veh);

            TruckVehicle theTruck = (TruckVehicle) veh;
            // The grid speeds are saved even when easy speeds are checked, and the easy speeds are
            // saved even when they are hidden.
            double[,] speeds = GetSpeeds();
            theTruck.SetSpeeds(speeds);
            theTruck.Acceleration = ModelData.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAccelerationTruck.Value));
            theTruck.Deceleration = ModelData.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDecelerationTruck.Value));
            theTruck.TrammingCapacity = (int)ModelData.Settings.Convert2KilosFromSmallWeight(Convert.ToDouble(textBoxSize.Value));
            theTruck.UseEasySpeed = checkBoxUseEasySpeed.Checked; 
            theTruck.SpeedUp = ModelData.Settings. Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUpEmpty.Value));
            theTruck.SpeedFlatAndDown = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDownEmpty.Value));
            theTruck.SpeedUpLoaded = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUpFull.Value));
            theTruck.SpeedFlatAndDownLoaded = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDownFull.Value));
        }

        /// <summary>
        /// Returns the grid's data cells in metres per second, with the header row and gradient
        /// column left out. The size subtracts one row and one column, while the indexing offsets
        /// by Rows.Fixed and Cols.Fixed. The two agree only while the grid has exactly one fixed
        /// row and one fixed column. With 11 rows and 3 columns the result is 10 by 2: rows are
        /// gradients, column 0 is empty and column 1 is loaded.
        /// </summary>
        private double[,] GetSpeeds() {
            double[,] res = new double[tableSpeeds.Rows.Count - 1, tableSpeeds.Cols.Count - 1];
            for (int row = 0; row < res.GetLength(0); row++)
                for (int col = 0; col < res.GetLength(1); col++) {
                    // A blank cell becomes 0 instead of passing null to Convert.
                    if (tableSpeeds[tableSpeeds.Rows.Fixed + row, tableSpeeds.Cols.Fixed + col] != null)
                        res[row, col] = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(tableSpeeds[tableSpeeds.Rows.Fixed + row, tableSpeeds.Cols.Fixed + col]));
                    else
                        res[row, col] = 0;
                }
            return res;
        }


        /// <summary>
        /// Labels are re-formatted on every call so that their unit text follows the current
        /// Settings.
        /// </summary>
        protected override void Init() {
            base.Init();

            // The empty-tooltip check stops the tooltips from being assigned again on later calls.
            if (toolTip != null && toolTip.GetToolTip(this) == "") {
                toolTip.SetToolTip(this, "Properties for truck vehicle");
                toolTip.SetToolTip(textBoxSize, "The size of the box");
                toolTip.SetToolTip(textBoxAccelerationTruck, "Acceleration");
                toolTip.SetToolTip(textBoxDecelerationTruck, "Deceleration");
                toolTip.SetToolTip(checkBoxUseEasySpeed, "Check this to enter easy speed settings");
                toolTip.SetToolTip(tableSpeeds, "The speeds for different uphill gradients,both for loaded and empty.");
                toolTip.SetToolTip(textBoxSpeedUpEmpty, "Maximum speed uphill");
                toolTip.SetToolTip(textBoxSpeedFlatAndDownEmpty, "Maximum speed downhill or flat");
            }
            labelBoxSize.Text = String.Format(Language.MineSim.Label_BucketSize_Text, ModelData.Settings.SmallWeightString);
            labelSpeed.Text = String.Format(Language.MineSim.Label_Speed_Text, ModelData.Settings.SpeedUnitString);

            labelAccelerationTruck.Text = String.Format(Language.MineSim.Label_Acceleration_Text, ModelData.Settings.AccelerationString);
            labelDecelerationTruck.Text = String.Format(Language.MineSim.Label_Deceleration_Text, ModelData.Settings.AccelerationString);
            labelSpeedFlatAndDownEmpty.Text = String.Format(Language.MineSim.Label_SpeedFlatAndDownEmpty, ModelData.Settings.SpeedUnitString);
            labelSpeedUpEmpty.Text = String.Format(Language.MineSim.Label_SpeedUpEmpty, ModelData.Settings.SpeedUnitString);
            labelSpeedFlatAndDownFull.Text = String.Format(Language.MineSim.Label_SpeedFlatAndDownFull, ModelData.Settings.SpeedUnitString);
            labelSpeedUpFull.Text = String.Format(Language.MineSim.Label_SpeedUpFull, ModelData.Settings.SpeedUnitString);

            // Row 0 and column 0 hold the header text. GetSpeeds and PrintData skip them through
            // the Fixed offsets.
            tableSpeeds[0, 0] = "Gradient (%)";
            tableSpeeds[0, 1] = "Empty";
            tableSpeeds[0, 2] = "Loaded";

            tableSpeeds[1, 0] = "0";
            tableSpeeds[2, 0] = "2 (1:50)";
            tableSpeeds[3, 0] = "4 (1:25)";
            tableSpeeds[4, 0] = "8 (1:12.5)";
            tableSpeeds[5, 0] = "12 (1:8.3)";
            tableSpeeds[6, 0] = "14 (1:7.1)";
            tableSpeeds[7, 0] = "16 (1:6.3)";
            tableSpeeds[8, 0] = "18 (1:5.6)";
            tableSpeeds[9, 0] = "20 (1:5)";
            tableSpeeds[10, 0] = "25 (1:4)";
            tableSpeeds.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
            tableSpeeds.OnRowColChanged(0);
        }

        /// <summary>
        /// Fills the controls from TheVehicle, converting SI values to display units. Assigning
        /// Checked raises CheckedChanged only when the value actually changes, and that toggles the
        /// visible view. Assigning the edit values also raises TextChanged, which reaches
        /// ControlValueChanged.
        /// </summary>
        protected override void PrintData() {
            base.PrintData();
            TruckVehicle theTruck = (TruckVehicle) TheVehicle;

            textBoxAccelerationTruck.Value = ModelData.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(theTruck.Acceleration);
            textBoxDecelerationTruck.Value = ModelData.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(theTruck.Deceleration);
            textBoxSize.Value = ModelData.Settings.Convert2SmallWeightFromKilos(theTruck.TrammingCapacity);
            checkBoxUseEasySpeed.Checked = theTruck.UseEasySpeed;
            textBoxSpeedUpEmpty.Value = ModelData.Settings.ConvertFromMetersPerSecond(theTruck.SpeedUp);
            textBoxSpeedFlatAndDownEmpty.Value = ModelData.Settings.ConvertFromMetersPerSecond(theTruck.SpeedFlatAndDown);
            textBoxSpeedUpFull.Value = ModelData.Settings.ConvertFromMetersPerSecond(theTruck.SpeedUpLoaded);
            textBoxSpeedFlatAndDownFull.Value = ModelData.Settings.ConvertFromMetersPerSecond(theTruck.SpeedFlatAndDownLoaded);

            double[,] speeds = theTruck.GetSpeeds();
            // Loops over the array returned by the truck, not over the grid size. Each cell is
            // offset past the fixed header row and column.
            for (int row = 0; row < speeds.GetLength(0); row++)
                for (int col = 0; col < speeds.GetLength(1); col++) {
                    tableSpeeds[tableSpeeds.Rows.Fixed + row, tableSpeeds.Cols.Fixed + col] = ModelData.Settings.ConvertFromMetersPerSecond(speeds[row, col]);
                }
        }

        protected override void ControlValueChanged(object sender, EventArgs e) {
            base.ControlValueChanged(sender, e);
        }

        /// <summary>
        /// The toggle is reported as an edit before the visibility changes. When checked, all eight
        /// easy-speed labels and boxes are shown and the grid and its caption are hidden. When
        /// unchecked, the reverse happens.
        /// </summary>
        private void checkBoxUseEasySpeed_CheckedChanged(object sender, EventArgs e) {
            ControlValueChanged(sender, e);
            bool chk = checkBoxUseEasySpeed.Checked;
            labelSpeedFlatAndDownEmpty.Visible = chk;
            labelSpeedUpEmpty.Visible = chk;
            textBoxSpeedUpEmpty.Visible = chk;
            textBoxSpeedFlatAndDownEmpty.Visible = chk;

            labelSpeedFlatAndDownFull.Visible = chk;
            labelSpeedUpFull.Visible = chk;
            textBoxSpeedUpFull.Visible = chk;
            textBoxSpeedFlatAndDownFull.Visible = chk;

            labelSpeed.Visible = !chk;
            tableSpeeds.Visible = !chk;
        }

        /// <summary>
        /// A cell edit in the grid is treated the same as an edit in any other field.
        /// </summary>
        private void tableSpeeds_CellChanged(object sender, RowColEventArgs e) {
            ControlValueChanged(sender, e);
        }
    }
}
