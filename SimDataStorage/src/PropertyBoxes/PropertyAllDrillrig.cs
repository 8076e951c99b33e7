/*
 * Edits one drill-rig vehicle's make, drill length, acceleration, deceleration and two speeds,
 * showing stored SI values in the units chosen in DataStorage.Instance.Settings. The constructor
 * builds the controls and hooks every editable box's TextChanged to ControlValueChanged. It then
 * stores the callbacks, runs Init for tooltips and unit labels, and calls LoadData. From then on
 * each edit marks the host dirty, and make edits are also reported as renames. Verify checks only
 * the make text, while SaveData converts all values back and writes them onto whichever vehicle it
 * is given.
 */
using System;
using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Settings panel for one drill rig. It shows values in the user's chosen units, and SaveData
    /// converts them back to meters and seconds.
    /// </summary>
    public class PropertyAllDrillrig : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Called with no arguments on every TextChanged of the six editable boxes. If it is null,
        /// ControlValueChanged throws, including during the constructor's LoadData.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        /// <summary>
        /// Invoked only from ControlValueChanged, and only for a non-empty make text.
        /// </summary>
        private GraphicVehicle.NameChangeDelegate NameChangeCallback;
        
        private System.Windows.Forms.Panel panelLabels;
        private System.Windows.Forms.Label labelDeceleration;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelMake;
        private System.Windows.Forms.Panel panelTextbox;
        /// <summary>
        /// Public so a host can reach it. It starts hidden, as does labelAvail, and no Click
        /// handler is attached in this class.
        /// </summary>
        public System.Windows.Forms.Button buttonEditAvailability;        
        private C1.Win.C1Input.C1NumericEdit textBoxDeceleration;
        private System.Windows.Forms.TextBox textBoxMake;
        private System.Windows.Forms.Label labelBoomLength;
        private C1.Win.C1Input.C1NumericEdit textBoxBoomLength;
        private System.Windows.Forms.Label labelVehicleType;
        private System.Windows.Forms.Label labelAcc;
        private C1.Win.C1Input.C1NumericEdit textBoxAcceleration;
        private System.Windows.Forms.Label labelSpeedUp;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUp;
        private System.Windows.Forms.Label labelSpeedFlatAndDown;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDown;
        private System.Windows.Forms.Label labelAvail;
        /// <summary>
        /// Stays null unless something assigns it; Dispose skips it in that case.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The vehicle is only read here, and no reference to it is kept. SaveData needs a vehicle
        /// passed in again.
        /// </summary>
        public PropertyAllDrillrig(GraphicDrillRig veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {
            this.InitializeComponent();

            // The callbacks must be set before LoadData. Filling the fields raises TextChanged,
            // which calls both callbacks.
            this.DirtyCallback = dirtyCallback;
            this.NameChangeCallback = nameChangeCallback;
           
            // Init runs after InitializeComponent because it needs the controls to exist, and it
            // rewrites the label texts set there.
            this.Init(toolTip);           
            // Runs last, so the unit labels already match the converted numbers it writes into the
            // boxes.
            this.LoadData(veh);
        }

        protected override void Dispose(bool disposing)
        {
            // Only on an explicit dispose are owned components released. The base class still runs
            // in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called once from the constructor, so the unit labels keep their text even if the unit
        /// setting changes while the panel is open.
        /// </summary>
        private void Init(ToolTip toolTip)
        {
            // Tooltips are only set while this control has none yet, so tooltips already on a
            // shared ToolTip are kept.
            if(toolTip != null && toolTip.GetToolTip(this) == "")
            {
                toolTip.SetToolTip(this, "Properties for drill rig vehicle");
                toolTip.SetToolTip(this.textBoxMake, "The make or model for the vehicle");
                toolTip.SetToolTip(this.textBoxBoomLength, "The average drill length this vehicle drills");
                toolTip.SetToolTip(this.textBoxAcceleration, "Acceleration");
                toolTip.SetToolTip(this.textBoxDeceleration, "Deceleration");                
                toolTip.SetToolTip(this.textBoxSpeedUp, "Maximum speed uphill");
                toolTip.SetToolTip(this.textBoxSpeedFlatAndDown, "Maximum speed downhill or flat");
            }

            // Each label names the unit that is currently selected, so it matches the numbers
            // LoadData converts into that unit.
            labelSpeedFlatAndDown.Text = string.Format(DataStorageResource.Label_SpeedFlatAndDown_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelSpeedUp.Text = string.Format(DataStorageResource.Label_SpeedUp_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelBoomLength.Text = string.Format(DataStorageResource.Label_BoomLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
            labelAcc.Text = string.Format(DataStorageResource.Label_Acceleration_Text, DataStorage.Instance.Settings.AccelerationString);
            labelDeceleration.Text = string.Format(DataStorageResource.Label_Deceleration_Text, DataStorage.Instance.Settings.AccelerationString);

        }

        /// <summary>
        /// Converts each field from display units to SI before storing it. The name is stored as
        /// typed, because only Verify checks it.
        /// </summary>
        public void SaveData(GraphicDrillRig veh)
        {
            // Setting the name does not go through NameChangeCallback. The host only hears of
            // renames from ControlValueChanged.
            veh.Name = this.textBoxMake.Text;

            // Each value goes through the matching inverse of the conversion LoadData used, so SI
            // values are what the vehicle holds.
            veh.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUp.Value));
            veh.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDown.Value));
            // Drill length uses the small-distance unit, not the general distance unit.
            veh.BoomLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxBoomLength.Value));
            // Acceleration and deceleration share one converter, matching the shared label unit in
            // Init.
            veh.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAcceleration.Value));
            veh.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDeceleration.Value));
        }

        /// <summary>
        /// Returns false with a message when the make/model text fails CheckString. An empty Error
        /// means the input is valid.
        /// </summary>
        public bool Verify(out string Error)
        {
            // Starts empty so messages can be appended with +=. With a single check, it ends up
            // either empty or holding that one message.
            Error = "";

            if (!SimCore.CHelper.Instance.CheckString(this.textBoxMake.Text))
                Error += "Make/model of drill rig isn't valid!";
            
            // The result comes from whether any message was collected, not from a separate flag.
            if (Error != "")
                return false;

            return true;
        }

        /// <summary>
        /// This fires ControlValueChanged once per field, so the host is told about edits and the
        /// name as soon as the panel opens.
        /// </summary>
        private void LoadData(GraphicDrillRig veh)
        {
            // Setting Text here can raise TextChanged, so the host may get a rename and a dirty
            // call before the user touches anything.
            textBoxMake.Text = veh.Name;
            // The type is shown in a label with no change handler, so it cannot be edited and is
            // not saved by SaveData.
            labelVehicleType.Text = SyvoLia.Baseclasses.MineVehicle.GetTypeName(veh.Type);
            // Each numeric box receives the stored SI value converted into the display unit its
            // label names.
            textBoxBoomLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.BoomLength);
            textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
            textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
            textBoxSpeedUp.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);
        }

        /// <summary>
        /// Every edit marks the host dirty. Only a non-empty make text is passed on as a rename, so
        /// clearing the box never sends an empty name.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            //update the vehicle name
            if (sender == this.textBoxMake && this.textBoxMake.Text.Length > 0)
            {                
                // The first argument is passed as null. Only the new name is given.
                this.NameChangeCallback(null, this.textBoxMake.Text);
            }

            // Runs for every sender, including the make box, so a rename also marks the host
            // dirty.
            this.DirtyCallback();
        }

        /// <summary>
        /// The docked labels stack in reverse order of adding. labelMake, added last, sits at the
        /// top at y 21 after the 21-pixel padding, and each later row follows about 26 pixels
        /// lower. The input boxes are placed by fixed Location to roughly line up with those rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelLabels = new System.Windows.Forms.Panel();
            this.labelAvail = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDown = new System.Windows.Forms.Label();
            this.labelSpeedUp = new System.Windows.Forms.Label();
            this.labelDeceleration = new System.Windows.Forms.Label();
            this.labelAcc = new System.Windows.Forms.Label();
            this.labelBoomLength = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.panelTextbox = new System.Windows.Forms.Panel();
            this.labelVehicleType = new System.Windows.Forms.Label();
            this.buttonEditAvailability = new System.Windows.Forms.Button();
            this.textBoxDeceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxAcceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxBoomLength = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMake = new System.Windows.Forms.TextBox();
            this.textBoxSpeedUp = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDown = new C1.Win.C1Input.C1NumericEdit();
            this.panelLabels.SuspendLayout();
            this.panelTextbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBoomLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLabels
            // 
            this.panelLabels.Controls.Add(this.labelAvail);
            this.panelLabels.Controls.Add(this.labelSpeedFlatAndDown);
            this.panelLabels.Controls.Add(this.labelSpeedUp);
            this.panelLabels.Controls.Add(this.labelDeceleration);
            this.panelLabels.Controls.Add(this.labelAcc);
            this.panelLabels.Controls.Add(this.labelBoomLength);
            this.panelLabels.Controls.Add(this.labelType);
            this.panelLabels.Controls.Add(this.labelMake);
            this.panelLabels.Location = new System.Drawing.Point(0, 0);
            this.panelLabels.Name = "panelLabels";
            this.panelLabels.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelLabels.Size = new System.Drawing.Size(178, 298);
            this.panelLabels.TabIndex = 3;
            // 
            // labelAvail
            // 
            this.labelAvail.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAvail.Location = new System.Drawing.Point(0, 202);
            this.labelAvail.Name = "labelAvail";
            this.labelAvail.Size = new System.Drawing.Size(178, 26);
            this.labelAvail.TabIndex = 13;
            this.labelAvail.Text = "Availibility";
            this.labelAvail.Visible = false;
            // 
            // labelSpeedFlatAndDown
            // 
            this.labelSpeedFlatAndDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDown.Location = new System.Drawing.Point(0, 176);
            this.labelSpeedFlatAndDown.Name = "labelSpeedFlatAndDown";
            this.labelSpeedFlatAndDown.Size = new System.Drawing.Size(178, 26);
            this.labelSpeedFlatAndDown.TabIndex = 12;
            this.labelSpeedFlatAndDown.Text = "Speed Down and flat (km/h)";
            // 
            // labelSpeedUp
            // 
            this.labelSpeedUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUp.Location = new System.Drawing.Point(0, 150);
            this.labelSpeedUp.Name = "labelSpeedUp";
            this.labelSpeedUp.Size = new System.Drawing.Size(178, 26);
            this.labelSpeedUp.TabIndex = 11;
            this.labelSpeedUp.Text = "Speed Up (km/h)";
            // 
            // labelDeceleration
            // 
            this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeceleration.Location = new System.Drawing.Point(0, 124);
            this.labelDeceleration.Name = "labelDeceleration";
            this.labelDeceleration.Size = new System.Drawing.Size(178, 26);
            this.labelDeceleration.TabIndex = 7;
            this.labelDeceleration.Text = "Deceleration (m/s²)";
            // 
            // labelAcc
            // 
            this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAcc.Location = new System.Drawing.Point(0, 98);
            this.labelAcc.Name = "labelAcc";
            this.labelAcc.Size = new System.Drawing.Size(178, 26);
            this.labelAcc.TabIndex = 5;
            this.labelAcc.Text = "Acceleration (m/s²)";
            // 
            // labelBoomLength
            // 
            this.labelBoomLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBoomLength.Location = new System.Drawing.Point(0, 72);
            this.labelBoomLength.Name = "labelBoomLength";
            this.labelBoomLength.Size = new System.Drawing.Size(178, 26);
            this.labelBoomLength.TabIndex = 3;
            this.labelBoomLength.Text = "Drill length (m)";
            // 
            // labelType
            // 
            this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelType.Location = new System.Drawing.Point(0, 46);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(178, 26);
            this.labelType.TabIndex = 2;
            this.labelType.Text = "Type";
            // 
            // labelMake
            // 
            this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMake.Location = new System.Drawing.Point(0, 21);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new System.Drawing.Size(178, 25);
            this.labelMake.TabIndex = 0;
            this.labelMake.Text = "Make";
            // 
            // panelTextbox
            // 
            this.panelTextbox.Controls.Add(this.labelVehicleType);
            this.panelTextbox.Controls.Add(this.buttonEditAvailability);
            this.panelTextbox.Controls.Add(this.textBoxDeceleration);
            this.panelTextbox.Controls.Add(this.textBoxAcceleration);
            this.panelTextbox.Controls.Add(this.textBoxBoomLength);
            this.panelTextbox.Controls.Add(this.textBoxMake);
            this.panelTextbox.Controls.Add(this.textBoxSpeedUp);
            this.panelTextbox.Controls.Add(this.textBoxSpeedFlatAndDown);
            this.panelTextbox.Location = new System.Drawing.Point(176, 0);
            this.panelTextbox.Name = "panelTextbox";
            this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelTextbox.Size = new System.Drawing.Size(125, 298);
            this.panelTextbox.TabIndex = 4;
            // 
            // labelVehicleType
            // 
            this.labelVehicleType.Location = new System.Drawing.Point(0, 48);
            this.labelVehicleType.Name = "labelVehicleType";
            this.labelVehicleType.Size = new System.Drawing.Size(125, 19);
            this.labelVehicleType.TabIndex = 12;
            this.labelVehicleType.Text = "Type";
            // 
            // buttonEditAvailability
            // 
            this.buttonEditAvailability.Location = new System.Drawing.Point(0, 200);
            this.buttonEditAvailability.Name = "buttonEditAvailability";
            this.buttonEditAvailability.Size = new System.Drawing.Size(77, 26);
            this.buttonEditAvailability.TabIndex = 6;
            this.buttonEditAvailability.Text = "Edit...";
            this.buttonEditAvailability.Visible = false;
            // 
            // textBoxDeceleration
            // 
            this.textBoxDeceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxDeceleration.Location = new System.Drawing.Point(0, 120);
            this.textBoxDeceleration.Name = "textBoxDeceleration";
            this.textBoxDeceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxDeceleration.Size = new System.Drawing.Size(77, 20);
            this.textBoxDeceleration.TabIndex = 3;
            this.textBoxDeceleration.Tag = null;
            this.textBoxDeceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDeceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDeceleration.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxAcceleration
            // 
            this.textBoxAcceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxAcceleration.Location = new System.Drawing.Point(0, 95);
            this.textBoxAcceleration.Name = "textBoxAcceleration";
            this.textBoxAcceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxAcceleration.Size = new System.Drawing.Size(77, 20);
            this.textBoxAcceleration.TabIndex = 2;
            this.textBoxAcceleration.Tag = null;
            this.textBoxAcceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAcceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAcceleration.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxBoomLength
            // 
            this.textBoxBoomLength.Location = new System.Drawing.Point(0, 69);
            this.textBoxBoomLength.Name = "textBoxBoomLength";
            this.textBoxBoomLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxBoomLength.Size = new System.Drawing.Size(77, 20);
            this.textBoxBoomLength.TabIndex = 1;
            this.textBoxBoomLength.Tag = null;
            this.textBoxBoomLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBoomLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxBoomLength.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxMake
            // 
            this.textBoxMake.Location = new System.Drawing.Point(0, 22);
            this.textBoxMake.Name = "textBoxMake";
            this.textBoxMake.Size = new System.Drawing.Size(115, 20);
            this.textBoxMake.TabIndex = 0;
            this.textBoxMake.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedUp
            // 
            this.textBoxSpeedUp.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUp.Location = new System.Drawing.Point(0, 144);
            this.textBoxSpeedUp.Name = "textBoxSpeedUp";
            this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeedUp.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedUp.TabIndex = 4;
            this.textBoxSpeedUp.Tag = null;
            this.textBoxSpeedUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedUp.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedUp.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedFlatAndDown
            // 
            this.textBoxSpeedFlatAndDown.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedFlatAndDown.Location = new System.Drawing.Point(0, 168);
            this.textBoxSpeedFlatAndDown.Name = "textBoxSpeedFlatAndDown";
            this.textBoxSpeedFlatAndDown.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeedFlatAndDown.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedFlatAndDown.TabIndex = 5;
            this.textBoxSpeedFlatAndDown.Tag = null;
            this.textBoxSpeedFlatAndDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedFlatAndDown.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDown.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // PropertyAllDrillrig
            // 
            this.Controls.Add(this.panelTextbox);
            this.Controls.Add(this.panelLabels);
            this.Name = "PropertyAllDrillrig";
            this.Size = new System.Drawing.Size(408, 312);
            this.panelLabels.ResumeLayout(false);
            this.panelTextbox.ResumeLayout(false);
            this.panelTextbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBoomLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
