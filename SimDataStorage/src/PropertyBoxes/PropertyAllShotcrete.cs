/*
 * A WinForms user control that edits a shotcrete vehicle's make, acceleration, deceleration and
 * two speed limits. Construction builds the controls, stores the dirty and name-change callbacks,
 * sets tooltips and unit-aware labels, then loads the vehicle, converting its SI values into the
 * units from DataStorage.Instance.Settings. Every edit of the make box or a numeric box runs one
 * shared handler that reports the change and, for a non-empty make, the new name. Verify checks
 * only the make text, and SaveData converts the displayed numbers back to SI and writes them to
 * the vehicle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using SimDataStorage;
using SyvoLia.Baseclasses;
using SimBasics;
using SimCore;

namespace SimDataStorage.PropertyBoxes
{
    public class PropertyAllShotcrete : UserControl
    {
        /// <summary>
        /// Invoked with no arguments on every TextChanged of the edit boxes, including those raised
        /// while LoadData fills them, so it must not be null.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        /// <summary>
        /// Invoked with null as its first argument and the make text as its second.
        /// </summary>
        private GraphicVehicle.NameChangeDelegate NameChangeCallback; 
        private Panel panelLabels;
        private Label labelDeceleration;
        private Label labelType;
        private Label labelMake;
        private Panel panelTextbox;
        /// <summary>
        /// Public, unlike the other controls, and created hidden together with labelAvail.
        /// </summary>
        public Button buttonEditAvailability;
        private C1NumericEdit textBoxDeceleration;
        private TextBox textBoxMake;
        private Label labelVehicleType;
        private Label labelAcc;
        private C1NumericEdit textBoxAcceleration;
        private Label labelSpeedFlatAndDown;
        private Label labelSpeedUp;
        private C1NumericEdit textBoxSpeedUp;
        private C1NumericEdit textBoxSpeedFlatAndDown;
        private Label labelAvail;
        /// <summary>
        /// Nothing in InitializeComponent assigns this container, so the null check in Dispose
        /// skips it and only base.Dispose runs.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #region Construction/Destruction

        /// <summary>
        /// Call order matters. InitializeComponent wires TextChanged to ControlValueChanged, so
        /// both callbacks must be stored before LoadData fills the controls. Otherwise that handler
        /// would call null delegates.
        /// </summary>
        public PropertyAllShotcrete(GraphicShotcreteVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {
            InitializeComponent();

            DirtyCallback = dirtyCallback;
            NameChangeCallback = nameChangeCallback;
            Init(toolTip);
            // Filling the controls raises TextChanged, so DirtyCallback and possibly
            // NameChangeCallback fire during construction.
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
        #endregion
        /// <summary>
        /// Tooltips are set only when this control has none yet on the given ToolTip. The labels
        /// are always rebuilt so they show the current unit settings and replace the designer's
        /// fixed km/h and m/s² text.
        /// </summary>
        private void Init(ToolTip toolTip)
        {
            if (toolTip != null)
                if (toolTip.GetToolTip(this) == "")
                {
                    toolTip.SetToolTip(this, "Properties for shotcrete vehicle");
                    toolTip.SetToolTip(textBoxMake, "The make or model for the vehicle");
                    toolTip.SetToolTip(textBoxAcceleration, "Acceleration");                   
                    toolTip.SetToolTip(textBoxDeceleration, "Deceleration");
                    toolTip.SetToolTip(textBoxSpeedUp, "Maximum speed uphill");
                    toolTip.SetToolTip(textBoxSpeedFlatAndDown, "Maximum speed downhill or flat");                  
                }
            // The resource strings are format patterns whose placeholder takes the unit string
            // from the current settings.
            labelSpeedFlatAndDown.Text = string.Format(DataStorageResource.Label_SpeedFlatAndDown_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelSpeedUp.Text = string.Format(DataStorageResource.Label_SpeedUp_Text, DataStorage.Instance.Settings.SpeedUnitString);            
            labelAcc.Text = string.Format(DataStorageResource.Label_Acceleration_Text, DataStorage.Instance.Settings.AccelerationString);
            labelDeceleration.Text = string.Format(DataStorageResource.Label_Deceleration_Text, DataStorage.Instance.Settings.AccelerationString);            
        }
        /// <summary>
        /// Converts the displayed values from the user's units back to metres per second and metres
        /// per second squared. These are the units LoadData converted from.
        /// </summary>
        public void SaveData(GraphicShotcreteVehicle veh)
        {
            veh.Name=textBoxMake.Text;
            veh.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUp.Value));
            veh.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDown.Value));
            veh.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAcceleration.Value));
            veh.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDeceleration.Value));                        
        }

        /// <summary>
        /// Only the make/model text is checked. Returns false exactly when an error message was
        /// collected.
        /// </summary>
        public bool Verify(out string Error)
        {
            Error = "";
            // The validity rules for the make live in CHelper.CheckString; any failure yields the
            // single message below.
            if (!CHelper.Instance.CheckString(textBoxMake.Text))  //check valid for name
            {
                Error += "Make/model of shotcrete isn't valid!";
            }
           
            // Error is an accumulated string, so further checks could append messages and this
            // test would still decide the result.
            if (Error != "")
                return false;
            else
                return true;
        }

        private void LoadData(GraphicShotcreteVehicle veh)
        {
            textBoxMake.Text = veh.Name; 
            // This is a plain label with no TextChanged handler, so setting it does not mark the
            // data dirty.
            labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);
            // Each of these four assignments raises ControlValueChanged, so DirtyCallback runs
            // once per box during loading.
            textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
            textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
            textBoxSpeedUp.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);                              
        }

        /// <summary>
        /// Shared TextChanged handler for the make and all numeric boxes.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (sender == textBoxMake) 
            {
                // An empty name is not reported to NameChangeCallback, but the edit is still
                // marked dirty below.
                if (textBoxMake.Text.Length > 0)
                    NameChangeCallback(null, textBoxMake.Text);
            }
          
            DirtyCallback();
        }        

        #region Component Designer generated code
        /// <summary>
        /// Labels sit in the left panel, docked top in rows about 26 pixels high below a 21-pixel
        /// top padding; their Location values put labelMake at the top and labelAvail at the
        /// bottom. The input controls in the right panel use fixed Y positions that roughly line up
        /// with those rows. The make box and all four numeric boxes share the ControlValueChanged
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelLabels = new Panel();
            this.labelAvail = new Label();
            this.labelSpeedFlatAndDown = new Label();
            this.labelSpeedUp = new Label();
            this.labelDeceleration = new Label();
            this.labelAcc = new Label();
            this.labelType = new Label();
            this.labelMake = new Label();
            this.panelTextbox = new Panel();
            this.textBoxSpeedUp = new C1NumericEdit();
            this.textBoxSpeedFlatAndDown = new C1NumericEdit();
            this.labelVehicleType = new Label();
            this.buttonEditAvailability = new Button();
            this.textBoxDeceleration = new C1NumericEdit();
            this.textBoxAcceleration = new C1NumericEdit();
            this.textBoxMake = new TextBox();
            this.panelLabels.SuspendLayout();
            this.panelTextbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLabels
            // 
            this.panelLabels.Controls.Add(this.labelAvail);
            this.panelLabels.Controls.Add(this.labelSpeedFlatAndDown);
            this.panelLabels.Controls.Add(this.labelSpeedUp);
            this.panelLabels.Controls.Add(this.labelDeceleration);
            this.panelLabels.Controls.Add(this.labelAcc);
            this.panelLabels.Controls.Add(this.labelType);
            this.panelLabels.Controls.Add(this.labelMake);
            this.panelLabels.Location = new Point(0, 0);
            this.panelLabels.Name = "panelLabels";
            this.panelLabels.Padding = new Padding(0, 21, 0, 0);
            this.panelLabels.Size = new Size(178, 298);
            this.panelLabels.TabIndex = 3;
            // 
            // labelAvail
            // 
            this.labelAvail.Dock = DockStyle.Top;
            this.labelAvail.Location = new Point(0, 176);
            this.labelAvail.Name = "labelAvail";
            this.labelAvail.Size = new Size(178, 26);
            this.labelAvail.TabIndex = 17;
            this.labelAvail.Text = "Availibility";
            this.labelAvail.Visible = false;
            // 
            // labelSpeedFlatAndDown
            // 
            this.labelSpeedFlatAndDown.Dock = DockStyle.Top;
            this.labelSpeedFlatAndDown.Location = new Point(0, 150);
            this.labelSpeedFlatAndDown.Name = "labelSpeedFlatAndDown";
            this.labelSpeedFlatAndDown.Size = new Size(178, 26);
            this.labelSpeedFlatAndDown.TabIndex = 16;
            this.labelSpeedFlatAndDown.Text = "Speed Down and flat (km/h)";
            // 
            // labelSpeedUp
            // 
            this.labelSpeedUp.Dock = DockStyle.Top;
            this.labelSpeedUp.Location = new Point(0, 124);
            this.labelSpeedUp.Name = "labelSpeedUp";
            this.labelSpeedUp.Size = new Size(178, 26);
            this.labelSpeedUp.TabIndex = 15;
            this.labelSpeedUp.Text = "Speed Up (km/h)";
            // 
            // labelDeceleration
            // 
            this.labelDeceleration.Dock = DockStyle.Top;
            this.labelDeceleration.Location = new Point(0, 98);
            this.labelDeceleration.Name = "labelDeceleration";
            this.labelDeceleration.Size = new Size(178, 26);
            this.labelDeceleration.TabIndex = 7;
            this.labelDeceleration.Text = "Deceleration (m/s²)";
            // 
            // labelAcc
            // 
            this.labelAcc.Dock = DockStyle.Top;
            this.labelAcc.Location = new Point(0, 72);
            this.labelAcc.Name = "labelAcc";
            this.labelAcc.Size = new Size(178, 26);
            this.labelAcc.TabIndex = 5;
            this.labelAcc.Text = "Acceleration (m/s²)";
            // 
            // labelType
            // 
            this.labelType.Dock = DockStyle.Top;
            this.labelType.Location = new Point(0, 46);
            this.labelType.Name = "labelType";
            this.labelType.Size = new Size(178, 26);
            this.labelType.TabIndex = 2;
            this.labelType.Text = "Type";
            // 
            // labelMake
            // 
            this.labelMake.Dock = DockStyle.Top;
            this.labelMake.Location = new Point(0, 21);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new Size(178, 25);
            this.labelMake.TabIndex = 0;
            this.labelMake.Text = "Make";
            // 
            // panelTextbox
            // 
            this.panelTextbox.Controls.Add(this.textBoxSpeedUp);
            this.panelTextbox.Controls.Add(this.textBoxSpeedFlatAndDown);
            this.panelTextbox.Controls.Add(this.labelVehicleType);
            this.panelTextbox.Controls.Add(this.buttonEditAvailability);
            this.panelTextbox.Controls.Add(this.textBoxDeceleration);
            this.panelTextbox.Controls.Add(this.textBoxAcceleration);
            this.panelTextbox.Controls.Add(this.textBoxMake);
            this.panelTextbox.Location = new Point(176, 0);
            this.panelTextbox.Name = "panelTextbox";
            this.panelTextbox.Padding = new Padding(0, 21, 0, 0);
            this.panelTextbox.Size = new Size(125, 298);
            this.panelTextbox.TabIndex = 4;
            // 
            // textBoxSpeedUp
            // 
            this.textBoxSpeedUp.FormatType = FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUp.Location = new Point(0, 120);
            this.textBoxSpeedUp.Name = "textBoxSpeedUp";
            this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new ValueInterval[] {
                new ValueInterval(0m, null, false, true)});
            this.textBoxSpeedUp.Size = new Size(77, 20);
            this.textBoxSpeedUp.TabIndex = 3;
            this.textBoxSpeedUp.Tag = null;
            this.textBoxSpeedUp.TextAlign = HorizontalAlignment.Right;
            this.textBoxSpeedUp.VisibleButtons = DropDownControlButtonFlags.None;
            this.textBoxSpeedUp.TextChanged += new EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedFlatAndDown
            // 
            this.textBoxSpeedFlatAndDown.FormatType = FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedFlatAndDown.Location = new Point(0, 144);
            this.textBoxSpeedFlatAndDown.Name = "textBoxSpeedFlatAndDown";
            this.textBoxSpeedFlatAndDown.PostValidation.Intervals.AddRange(new ValueInterval[] {
                new ValueInterval(0m, null, false, true)});
            this.textBoxSpeedFlatAndDown.Size = new Size(77, 20);
            this.textBoxSpeedFlatAndDown.TabIndex = 4;
            this.textBoxSpeedFlatAndDown.Tag = null;
            this.textBoxSpeedFlatAndDown.TextAlign = HorizontalAlignment.Right;
            this.textBoxSpeedFlatAndDown.VisibleButtons = DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDown.TextChanged += new EventHandler(this.ControlValueChanged);
            // 
            // labelVehicleType
            // 
            this.labelVehicleType.Location = new Point(0, 48);
            this.labelVehicleType.Name = "labelVehicleType";
            this.labelVehicleType.Size = new Size(125, 19);
            this.labelVehicleType.TabIndex = 12;
            this.labelVehicleType.Text = "Type";
            // 
            // buttonEditAvailability
            // 
            this.buttonEditAvailability.Location = new Point(0, 168);
            this.buttonEditAvailability.Name = "buttonEditAvailability";
            this.buttonEditAvailability.Size = new Size(77, 26);
            this.buttonEditAvailability.TabIndex = 5;
            this.buttonEditAvailability.Text = "Edit...";
            this.buttonEditAvailability.Visible = false;
            // 
            // textBoxDeceleration
            // 
            this.textBoxDeceleration.FormatType = FormatTypeEnum.FixedPoint;
            this.textBoxDeceleration.Location = new Point(0, 96);
            this.textBoxDeceleration.Name = "textBoxDeceleration";
            this.textBoxDeceleration.PostValidation.Intervals.AddRange(new ValueInterval[] {
                new ValueInterval(0m, null, false, true)});
            this.textBoxDeceleration.Size = new Size(77, 20);
            this.textBoxDeceleration.TabIndex = 2;
            this.textBoxDeceleration.Tag = null;
            this.textBoxDeceleration.TextAlign = HorizontalAlignment.Right;
            this.textBoxDeceleration.VisibleButtons = DropDownControlButtonFlags.None;
            this.textBoxDeceleration.TextChanged += new EventHandler(this.ControlValueChanged);
            // 
            // textBoxAcceleration
            // 
            this.textBoxAcceleration.FormatType = FormatTypeEnum.FixedPoint;
            this.textBoxAcceleration.Location = new Point(0, 72);
            this.textBoxAcceleration.Name = "textBoxAcceleration";
            this.textBoxAcceleration.PostValidation.Intervals.AddRange(new ValueInterval[] {
                new ValueInterval(0m, null, false, true)});
            this.textBoxAcceleration.Size = new Size(77, 20);
            this.textBoxAcceleration.TabIndex = 1;
            this.textBoxAcceleration.Tag = null;
            this.textBoxAcceleration.TextAlign = HorizontalAlignment.Right;
            this.textBoxAcceleration.VisibleButtons = DropDownControlButtonFlags.None;
            this.textBoxAcceleration.TextChanged += new EventHandler(this.ControlValueChanged);
            // 
            // textBoxMake
            // 
            this.textBoxMake.Location = new Point(0, 22);
            this.textBoxMake.Name = "textBoxMake";
            this.textBoxMake.Size = new Size(115, 20);
            this.textBoxMake.TabIndex = 0;
            this.textBoxMake.TextChanged += new EventHandler(this.ControlValueChanged);
            // 
            // PropertyAllShotcrete
            // 
            this.Controls.Add(this.panelTextbox);
            this.Controls.Add(this.panelLabels);
            this.Name = "PropertyAllShotcrete";
            this.Size = new Size(408, 312);
            this.panelLabels.ResumeLayout(false);
            this.panelTextbox.ResumeLayout(false);
            this.panelTextbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
