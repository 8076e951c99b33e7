/*
 * Edits a cable bolt vehicle's make, acceleration, deceleration and the two speed limits. The
 * constructor builds the controls, stores the two callbacks, sets tooltips and unit-bearing label
 * texts, and then loads the vehicle's values, converting them from SI units into the display units
 * in the settings. Every edit runs ControlValueChanged, which reports the control as dirty and,
 * for a non-empty make, reports a name change. SaveData converts the values back to SI units
 * without checking them; Verify checks only the make text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Property control for cable bolt vehicles
    /// </summary>
    public partial class PropertyAllCableBoltVehicle : UserControl
    {
        private DirtyDelegate DirtyCallback;
        private GraphicVehicle.NameChangeDelegate NameChangeCallback;

        public PropertyAllCableBoltVehicle( GraphicCableBoltVehicle veh,
                                            DirtyDelegate dirtyCallback,
                                            ToolTip toolTip,
                                            GraphicVehicle.NameChangeDelegate nameChangeCallback )
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The callbacks must be stored before LoadData, because setting textBoxMake.Text there
            // raises TextChanged, and ControlValueChanged then calls both callbacks.
            DirtyCallback = dirtyCallback;
            NameChangeCallback = nameChangeCallback;

            Init( toolTip);

            LoadData(veh);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void Init(ToolTip toolTip)
        {
            // Tooltips are set only when this control has no tooltip text yet, so a shared ToolTip
            // is filled once; a null toolTip skips this step but the labels below are still set.
            if (toolTip!=null&&toolTip.GetToolTip(this) == "")
            {
                toolTip.SetToolTip(this, "Properties for cable bolt vehicle");

                toolTip.SetToolTip(this.textBoxMake, "The make or model for the vehicle");
                toolTip.SetToolTip(textBoxAcceleration, "Acceleration");
                toolTip.SetToolTip(textBoxDeceleration, "Deceleration");
                toolTip.SetToolTip(this.textBoxSpeedUp, "Maximum speed uphill");
                toolTip.SetToolTip(this.textBoxSpeedFlatAndDown, "Maximum speed downhill or flat");
            }

            // These texts replace the designer's fixed km/h and m/s² texts with the unit strings
            // chosen in the settings.
            labelSpeedFlatAndDown.Text = string.Format(DataStorageResource.Label_SpeedFlatAndDown_Text,
                DataStorage.Instance.Settings.SpeedUnitString);

            labelSpeedUp.Text = string.Format(DataStorageResource.Label_SpeedUp_Text,
                DataStorage.Instance.Settings.SpeedUnitString);

            labelAcc.Text = string.Format(DataStorageResource.Label_Acceleration_Text,
                DataStorage.Instance.Settings.AccelerationString);

            labelDeceleration.Text = string.Format(DataStorageResource.Label_Deceleration_Text,
                DataStorage.Instance.Settings.AccelerationString);
        }


        /// <summary>
        /// Save the edited data into the model object
        /// </summary>
        /// <param name="veh"></param>
        public void SaveData( GraphicCableBoltVehicle veh )
        {
            veh.Name = this.textBoxMake.Text;

            veh.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(this.textBoxSpeedUp.Value));
            veh.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(this.textBoxSpeedFlatAndDown.Value));
            veh.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(this.textBoxAcceleration.Value));
            veh.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(this.textBoxDeceleration.Value));
        }


        /// <summary>
        /// Returns error message if data not valid
        /// </summary>
        /// <param name="Error"></param>
        /// <returns></returns>
        public bool Verify( out String Error)
        {
            Error = "";
            // Messages are appended to Error, and any non-empty result makes Verify return false.
            if (!SimCore.CHelper.Instance.CheckString(textBoxMake.Text))
            {
                Error += "Make/model of cable bolter isn't valid!";
            }

            if (Error != "")
            {
                return false;
            }

            return true;
        }


        private void LoadData(GraphicCableBoltVehicle veh)
        {
            textBoxMake.Text = veh.Name;

            labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);

            // The acceleration editors use the standard number format, so these values are not
            // rounded.
            this.textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
            this.textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);

            // The speed editors use the integer format, so speeds are rounded: with km/h, 5.5 m/s
            // is 19.8 km/h and shows as 20. Saving then stores about 5.56 m/s, so a load and save
            // can change the stored speed.
            this.textBoxSpeedUp.Value = Math.Round(DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp), 0);
            this.textBoxSpeedFlatAndDown.Value = Math.Round(DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown), 0);

        }

        private void ControlValueChanged( Object sender, EventArgs e )
        {
            // Only the designer-wired editors and textBoxMake send this event, so the cast holds.
            Control ctrl = (Control)sender;

            if (ctrl == textBoxMake)
            {
                // An empty make is not sent as a name change, but the control is still marked
                // dirty below.
                if (textBoxMake.Text.Length > 0)
                {
                    NameChangeCallback(null, textBoxMake.Text);
                }
            }

            DirtyCallback();
        }

    }
}
