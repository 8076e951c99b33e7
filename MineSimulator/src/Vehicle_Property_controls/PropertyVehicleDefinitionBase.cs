/*
 * A WinForms user control that edits a mine vehicle's make and its speed and acceleration limits.
 * The constructor only stores the vehicle. The Load event then runs Init to set tooltips and
 * captions with unit names, fills the fields through PrintData converted from SI into the model's
 * display units, and only after that honours change events. Edits mark the control dirty and, for
 * the make box, report the new name through the callback. SaveData converts the values back and
 * clears the dirty flag.
 */
using System;
using System.Windows.Forms;
using SimCore;
using SyvoLia.Baseclasses;

namespace MineSimulator.Vehicle_Property_controls
{
    public partial class PropertyVehicleDefinitionBase : UserControl
    {
        /// <summary>
        /// Set by any field edit after Load and cleared only by SaveData; read through Dirty.
        /// </summary>
        protected bool dirty;
        protected ModelDataHolder ModelData;
        private ModelDataHolder.VehicleChangedNameDelegate NameChangeCallback;
        /// <summary>
        /// Stays false until Load has printed the vehicle, so the TextChanged events raised by
        /// PrintData's own assignments neither mark the control dirty nor fire the name callback.
        /// </summary>
        private bool EnableEvents = false;

        protected MineVehicle TheVehicle;

        /// <summary>
        /// Guards PrintData, so a call made before the Load event does nothing.
        /// </summary>
        private bool loadComplete;

        /// <summary>
        /// Leaves ModelData, the vehicle and the callback null, so Load skips PrintData and Init
        /// keeps the designer captions.
        /// </summary>
        public PropertyVehicleDefinitionBase()
        {
            InitializeComponent();
        }
        public PropertyVehicleDefinitionBase(MineVehicle veh, ModelDataHolder modelData, ModelDataHolder.VehicleChangedNameDelegate nameChangeCallback)
            : base()
        {
            this.InitializeComponent();

            this.ModelData = modelData;
            NameChangeCallback = nameChangeCallback;

            // Only stores the vehicle; the fields are filled later, in the Load handler.
            this.LoadData(veh);
        }

        public virtual void SaveData(MineVehicle veh)
        {
            veh.Name = textBoxMake.Text;
            // The edit boxes hold display units; these conversions turn them back into meters per
            // second and m/s², the inverse of those in PrintData.
            veh.SpeedUp = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUp.Value));
            veh.SpeedFlatAndDown = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDown.Value));
            veh.Acceleration = ModelData.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAcceleration.Value));
            veh.Deceleration = ModelData.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDeceleration.Value));
            this.dirty = false;
        }
        public virtual bool Verify(out string Error)
        {
            Error = "";
            // Only the make text is checked here; the numeric fields are not examined.
            if (!CHelper.Instance.CheckString(textBoxMake.Text))
                Error += "Make/model of bolter isn't valid!";
            if (Error != "")
                return false;
            return true;
        }
        protected virtual void Init()
        {
            if (toolTip != null && this.toolTip.GetToolTip(this) == "")
            {
                toolTip.SetToolTip(textBoxMake, "The make or model for the vehicle");
                toolTip.SetToolTip(textBoxAcceleration, "Acceleration");
                toolTip.SetToolTip(textBoxDeceleration, "Deceleration");
                toolTip.SetToolTip(textBoxSpeedUp, "Maximum speed uphill");
                toolTip.SetToolTip(textBoxSpeedFlatAndDown, "Maximum speed downhill or flat");
            }
            if (ModelData != null)
            {
                // Captions are built from resource format strings and the current unit names, so
                // they name the same units that PrintData and SaveData convert.
                labelSpeedFlatAndDown.Text = string.Format(global::MineSimulator.MineSim.Label_SpeedFlatAndDown_Text, ModelData.Settings.SpeedUnitString);
                labelSpeedUp.Text = string.Format(global::MineSimulator.MineSim.Label_SpeedUp_Text, ModelData.Settings.SpeedUnitString);
                labelAcc.Text = string.Format(global::MineSimulator.MineSim.Label_Acceleration_Text, ModelData.Settings.AccelerationString);
                labelDeceleration.Text = string.Format(global::MineSimulator.MineSim.Label_Deceleration_Text, ModelData.Settings.AccelerationString);
            }
        }
        private void LoadData(MineVehicle veh)
        {
            TheVehicle = veh;
        }

        protected virtual void PrintData()
        {
            if (loadComplete && TheVehicle != null)
            {
                textBoxMake.Text = TheVehicle.Name;
                labelVehicleType.Text = MineVehicle.GetTypeName(TheVehicle.Type);
                textBoxAcceleration.Value = ModelData.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(TheVehicle.Acceleration);
                textBoxDeceleration.Value = ModelData.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(TheVehicle.Deceleration);
                textBoxSpeedUp.Value = ModelData.Settings.ConvertFromMetersPerSecond(TheVehicle.SpeedUp);
                textBoxSpeedFlatAndDown.Value = ModelData.Settings.ConvertFromMetersPerSecond(TheVehicle.SpeedFlatAndDown);
                
            }
        }

        public virtual bool Dirty
        {
            get { return dirty; }
        }
        protected virtual void ControlValueChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                // An emptied make box does not rename the vehicle but still marks the control
                // dirty.
                if ((sender == textBoxMake) && (textBoxMake.Text.Length > 0))
                {
                    this.NameChangeCallback(this.TheVehicle, textBoxMake.Text);
                }
                this.dirty = true;
            }
        }

        private void PropertyVehicleDefinitionBase_Load(object sender, EventArgs e)
        {
            loadComplete = true;
            Init();          

            // Without a vehicle (the designer's constructor) there is nothing to print, and the
            // vehicle types' PrintData would read the missing vehicle.
            if (TheVehicle != null)
                PrintData();

            // Enabled last, so the field assignments made by PrintData just above are not treated
            // as user edits.
            EnableEvents = true;
        }
    }
}
