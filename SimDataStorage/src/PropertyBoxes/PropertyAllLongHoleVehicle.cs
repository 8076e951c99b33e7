/*
 * Edits a vehicle's make, its acceleration and deceleration, and its uphill and flat-or-downhill
 * speeds. The constructor stores the dirty and name-change callbacks, sets tooltips and labels
 * that carry the current unit names, and then fills the boxes from the vehicle through Settings
 * conversions. Every edit raises ControlValueChanged, which reports through the callbacks. The
 * owner calls Verify and SaveData, which writes the box values back through the matching
 * conversions.
 */
using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimCore;
using C1.Win.C1Input;

namespace SimDataStorage.PropertyBoxes
{
    public partial class PropertyAllLongHoleVehicle : UserControl
    {
        DirtyDelegate DirtyCallback;
        GraphicVehicle.NameChangeDelegate NameChangeCallback;

        public PropertyAllLongHoleVehicle(GraphicVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {
            InitializeComponent();
            DirtyCallback = dirtyCallback;
            NameChangeCallback = nameChangeCallback;

            // Init and LoadData run after both callbacks are stored. Filling textBoxMake raises
            // TextChanged, and its handler calls both callbacks.
            Init(toolTip);

            LoadData(veh);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Init(ToolTip toolTip)
        {
            if (toolTip != null)
            {
                // Tooltips are set only when the shared ToolTip has none for this control yet. A
                // control that already has a tooltip keeps the one it has.
                if (toolTip.GetToolTip(this) == "")
                {
                    toolTip.SetToolTip(this, "Properties for water vehicle");

                    toolTip.SetToolTip(textBoxMake, "The make or model for the vehicle");
                    toolTip.SetToolTip(textBoxAcceleration, "Acceleration");
                    toolTip.SetToolTip(textBoxDeceleration, "Deceleration");
                    toolTip.SetToolTip(textBoxSpeedUp, "Maximum speed uphill");
                    toolTip.SetToolTip(textBoxSpeedFlatAndDown, "Maximum speed downhill or flat");
                }
            }

            // Each label's text is a resource format with the current speed or acceleration unit
            // string filled in, so the captions match the units the boxes show.
            labelSpeedFlatAndDown.Text = string.Format(DataStorageResource.Label_SpeedFlatAndDown_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelSpeedUp.Text = string.Format(DataStorageResource.Label_SpeedUp_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelAcc.Text = string.Format(DataStorageResource.Label_Acceleration_Text, DataStorage.Instance.Settings.AccelerationString);
            labelDeceleration.Text = string.Format(DataStorageResource.Label_Deceleration_Text, DataStorage.Instance.Settings.AccelerationString);
        }

        public void SaveData(GraphicVehicle veh)
        {
            veh.Name = textBoxMake.Text;
            // Each box Value is turned into a double and passed through a Settings conversion
            // before it is stored. LoadData uses the opposite-named conversions to fill the boxes.
            veh.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUp.Value));
            veh.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDown.Value));
            veh.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAcceleration.Value));
            veh.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDeceleration.Value));
        }

        public bool Verify(out string Error)
        {
            Error = "";

            // Only the make text is checked here; the numeric boxes rely on their own lower-bound
            // validation. Any text in Error means failure.
            if (!CHelper.Instance.CheckString(textBoxMake.Text))
            {
                Error += "Make/model of water truck isn't valid!";
            }

            if (Error != "")
            {
                return false;
            }

            return true;
        }

        private void LoadData(GraphicVehicle veh)
        {
            textBoxMake.Text = veh.Name;
            labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);
            textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
            textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
            textBoxSpeedUp.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (sender == textBoxMake)
            {
                // An empty make is not passed to the name-change callback, but the control is
                // still marked dirty below.
                if (textBoxMake.Text.Length > 0)
                {
                    NameChangeCallback(null, textBoxMake.Text);
                }
            }

            DirtyCallback();
        }
    }
}
