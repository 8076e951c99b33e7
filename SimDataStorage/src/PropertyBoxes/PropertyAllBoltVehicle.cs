using System;
using System.Windows.Forms;

using SimBasics;
using SimCore;
using SyvoLia.Baseclasses;
using C1.Win.C1Input;
namespace SimDataStorage.PropertyBoxes {
    /// <summary>
    /// According propertybox. Shown when this vehicletype is selected
    /// </summary>
    public partial class PropertyAllBoltVehicle : UserControl {
        /// <summary>
        /// Invoked on every edit of any bound control so the host form can enable its update
        /// button.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        /// <summary>
        /// Invoked with null as the first argument whenever the make text becomes non-empty.
        /// </summary>
        private GraphicVehicle.NameChangeDelegate NameChangeCallback;
        /// <summary>
        /// Creates the propertybox with all input controls
        /// </summary>
        /// <param name="veh">Vehicle whose properties will be shown</param>
        /// <param name="dirtyCallback">Function to call when any of this controls is changed. Needed for enabling the update button</param>
        /// <param name="toolTip">Tooltip control object to use</param>
        /// <param name="nameChangeCallback">Function to call when the name of the vehicle is changed</param>
        public PropertyAllBoltVehicle(BoltVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.NameChangeDelegate nameChangeCallback)
            : base() {
            // Must run before the callbacks are stored, but the designer hooks TextChanged here,
            // so assignments made later in LoadData fire ControlValueChanged with these fields
            // already set.
            InitializeComponent();
            DirtyCallback = dirtyCallback;
            NameChangeCallback = nameChangeCallback;
         
            // Labels are rebuilt from the unit settings before LoadData converts values, so the
            // captions and the numbers shown use the same units.
            Init(toolTip);
            LoadData(veh);
        }
        /// <summary>
        /// Sets tool labels for all controls. Takes the unit for veloicty and acceleration into account.
        /// Hooks up the events for saving form data
        /// </summary>
        /// <param name="toolTip">Tooltip control object to use</param>
        private void Init(ToolTip toolTip) {
            // The empty-tooltip check on the panel itself keeps tooltips from being set again when
            // a tooltip object is reused.
            if (toolTip != null && toolTip.GetToolTip(this) == "") {
                toolTip.SetToolTip(this, "Properties for bolt vehicle");
                toolTip.SetToolTip(textBoxMake, "The make or model for the vehicle");
                toolTip.SetToolTip(comboBoxFeatures, "What features the vehicle can handle.");
                toolTip.SetToolTip(textBoxAcceleration, "Acceleration");
                toolTip.SetToolTip(textBoxDeceleration, "Deceleration");
                toolTip.SetToolTip(textBoxSpeedUp, "Maximum speed uphill");
                toolTip.SetToolTip(textBoxSpeedFlatAndDown, "Maximum speed downhill or flat");

            }
            labelSpeedFlatAndDown.Text = string.Format(DataStorageResource.Label_SpeedFlatAndDown_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelSpeedUp.Text = string.Format(DataStorageResource.Label_SpeedUp_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelAcc.Text = string.Format(DataStorageResource.Label_Acceleration_Text, DataStorage.Instance.Settings.AccelerationString);
            labelDeceleration.Text = string.Format(DataStorageResource.Label_Deceleration_Text, DataStorage.Instance.Settings.AccelerationString);

        }
        /// <summary>
        /// Function to save the verified values to the current vehicle
        /// </summary>
        /// <param name="veh">vehicle to save the changes to</param>
        public void SaveData(GraphicBoltVehicle veh) {

            // The make text is stored as the vehicle name; Verify is expected to have run first.
            veh.Name = textBoxMake.Text;
            // Speeds are entered in the user's unit and always stored in meters per second.
            veh.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(
                Convert.ToDouble(textBoxSpeedUp.Value));

            veh.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(
                Convert.ToDouble(textBoxSpeedFlatAndDown.Value));

            // The combo item order must match ActivityFeaturesEnum values, since the index is cast
            // directly.
            veh.ActivityFeatures = (ActivityFeaturesEnum)comboBoxFeatures.SelectedIndex;
            // Accelerations are entered in the user's distance unit per second squared and stored
            // in m/s².
            veh.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(
                Convert.ToDouble(textBoxAcceleration.Value));
            veh.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(
                Convert.ToDouble(textBoxDeceleration.Value));
            
        }
        /// <summary>
        /// Checks the entered data (called before saving new data). Checks if the make/model text is valid.
        /// </summary>
        /// <param name="Error">Detailed error message or empty if everything is ok</param>
        /// <returns>true if the verification succeeded</returns>
        public bool Verify(out string Error) {
            Error = "";
            // Errors are appended so further checks can add to the same message.
            if (!CHelper.Instance.CheckString(textBoxMake.Text))
                Error = Error + "Make/model of bolter isn't valid!";

            if (Error != "")
                return false;
            return true;
        }

        /// <summary>
        /// Sets all according controls to the according values of the vehicle.
        /// Takes the unit for velocity and acceleration into account
        /// </summary>
        /// <param name="veh">Vehicle to get the properties from</param>
        private void LoadData(BoltVehicle veh) {
            textBoxMake.Text = veh.Name;
            labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);
            // Relies on the enum value being a valid combo index; a value beyond the four items
            // would throw.
            comboBoxFeatures.SelectedIndex = (int)veh.ActivityFeatures;
            textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
            textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);

            textBoxSpeedUp.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);
        }
        /// <summary>
        /// Called frome every changed event of the controls. If the source control is the vehiclename the event method
        /// of the form is called asking for a resizing. The form needs to call the <c>DirtyCallback</c> function
        /// to enable the update button
        /// </summary>
        /// <param name="sender">object which invoked the call</param>
        /// <param name="e">event info</param>
        private void ControlValueChanged(object sender, EventArgs e) {
            // Empty make text is not passed on as a name, but the panel is still marked dirty.
            if (sender == textBoxMake && textBoxMake.Text.Length > 0)
                NameChangeCallback(null, textBoxMake.Text);
            DirtyCallback();
        }
    }
}
