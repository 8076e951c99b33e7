/*
 * Shows and edits one GraphicConcreteVehicle: its make, its read-only type, two maximum speeds,
 * and its acceleration and deceleration. LoadData converts the stored SI values into the units
 * chosen in DataStorage.Instance.Settings, and SaveData converts the edited values back before
 * writing them to the vehicle. Verify checks only the make text; the four numeric fields are
 * limited by the validation intervals set in InitializeComponent. Every edit reports to the
 * container through the dirty callback, and a non-empty make also goes through the name-change
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
    public class PropertyAllConcrete : UserControl
    {
        #region Fields

        /// <summary>
        /// Called when a change happens in the textbox, to inform the control 
        /// container that the content has been modified (=dirty)
        /// </summary>
        private DirtyDelegate DirtyCallback;
        /// <summary>
        /// Called with null as its first argument and the new make text, and only while the make
        /// box is non-empty.
        /// </summary>
        private GraphicVehicle.NameChangeDelegate NameChangeCallback;      

        #endregion

        #region Init

        public PropertyAllConcrete(GraphicConcreteVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {
           // Must run first, because Init and LoadData write to controls that this call creates.
           InitializeComponent();

            // Both callbacks are stored before LoadData, because filling textBoxMake raises
            // TextChanged, which reaches ControlValueChanged and calls them.
            this.DirtyCallback = dirtyCallback;
            this.NameChangeCallback = nameChangeCallback;
            this.Init(toolTip);

            this.LoadData(veh);
        }

        /// <summary>
        /// Sets the tooltip texts and the unit dependent label texts
        /// </summary>
        /// <param name="toolTip"></param>
        private void Init(ToolTip toolTip)
        {
            #region Tooltip

            // Skipped when no ToolTip is given or this control already has text in it.
            if (toolTip != null && toolTip.GetToolTip(this) == "")
            {
                toolTip.SetToolTip(this, "Properties for agitator vehicle");
                toolTip.SetToolTip(textBoxMake, "The make or model for the vehicle");
                
                toolTip.SetToolTip(textBoxAcceleration,
                    "Acceleration");
                toolTip.SetToolTip(textBoxDeceleration,
                    "Deceleration");
                toolTip.SetToolTip(textBoxSpeedUp,
                    "Maximum speed uphill");
                toolTip.SetToolTip(textBoxSpeedFlatAndDown,
                    "Maximum speed downhill or flat");                
            }

            #endregion

            // The resource format strings get the current unit text, replacing the fixed "km/h"
            // and "m/s²" captions set in the designer.
            labelSpeedFlatAndDown.Text = String.Format(DataStorageResource.Label_SpeedFlatAndDown_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelSpeedUp.Text = String.Format(DataStorageResource.Label_SpeedUp_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelAcc.Text = String.Format(DataStorageResource.Label_Acceleration_Text, DataStorage.Instance.Settings.AccelerationString);
            labelDeceleration.Text = String.Format(DataStorageResource.Label_Deceleration_Text, DataStorage.Instance.Settings.AccelerationString);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called to transfer data from the property page controls to the vehicle object
        /// </summary>
        /// <param name="veh"></param>
        public void SaveData(GraphicConcreteVehicle veh)
        {
            veh.Name = textBoxMake.Text;
            // The inverse of the conversion in LoadData: the field holds the user's speed unit and
            // the vehicle stores metres per second.
            veh.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUp.Value));
            veh.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDown.Value));
            // Accelerations are converted from the user's distance unit per second squared back to
            // metres per second squared.
            veh.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAcceleration.Value));
            veh.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDeceleration.Value));
        }

        /// <summary>
        /// Verifies the data entered by the user. Is called by the 
        /// control container when the user trying to confirm the entered 
        /// data
        /// </summary>
        /// <param name="Error">A string describing any errors that has occurred</param>
        /// <returns>true if data is OK</returns>
        public bool Verify(out string Error)
        {
            Error = "";
            // Only the make is checked here; the numeric fields rely on their post-validation
            // intervals, which have a lower bound of zero.
            if (SimCore.CHelper.Instance.CheckString(textBoxMake.Text) == false)
            {
                Error += "Make/model of concrete truck isn't valid!";
            }
            // Error collects every message, so the result is false exactly when at least one check
            // added text.
            if (Error != "")
            {
                return false;
            }
            return true;
        }

        private void LoadData(GraphicConcreteVehicle veh)
        {
            this.textBoxMake.Text = veh.Name;
            // Shown as a label, so the type cannot be changed on this page, and SaveData never
            // writes it back.
            this.labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);

            // Each value is converted from SI units into the user's units, to match the captions
            // set in Init.
            textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
            textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
            // Speeds are shown unrounded in the user's units, so opening and saving without
            // editing keeps the stored value.
            textBoxSpeedUp.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);
        }

        #endregion

        #region Events

        /// <summary>
        /// Called when some user is editing the gui fields
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // An empty make is not passed on as a name, but the dirty callback below still runs,
            // so clearing the box marks the page as modified.
            if (sender == this.textBoxMake)
            {
                if (this.textBoxMake.Text.Length > 0)
                {
                    this.NameChangeCallback(null, this.textBoxMake.Text);
                }
            }
            //set dirty if something changes
            this.DirtyCallback();
        }
        
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private Panel panelLabels;
        private Label labelDeceleration;
        private Label labelType;
        private Label labelMake;
        private Panel panelTextbox;
        /// <summary>
        /// Public, so the container can reach it; it starts hidden together with labelAvail, and no
        /// handler is attached here.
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
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelLabels = new System.Windows.Forms.Panel();
            this.labelAvail = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDown = new System.Windows.Forms.Label();
            this.labelSpeedUp = new System.Windows.Forms.Label();
            this.labelDeceleration = new System.Windows.Forms.Label();
            this.labelAcc = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.panelTextbox = new System.Windows.Forms.Panel();
            this.textBoxSpeedUp = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDown = new C1.Win.C1Input.C1NumericEdit();
            this.labelVehicleType = new System.Windows.Forms.Label();
            this.buttonEditAvailability = new System.Windows.Forms.Button();
            this.textBoxDeceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxAcceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMake = new System.Windows.Forms.TextBox();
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
            this.panelLabels.Location = new System.Drawing.Point(0, 0);
            this.panelLabels.Name = "panelLabels";
            this.panelLabels.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelLabels.Size = new System.Drawing.Size(178, 298);
            this.panelLabels.TabIndex = 3;
            // 
            // labelAvail
            // 
            this.labelAvail.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAvail.Location = new System.Drawing.Point(0, 176);
            this.labelAvail.Name = "labelAvail";
            this.labelAvail.Size = new System.Drawing.Size(178, 26);
            this.labelAvail.TabIndex = 15;
            this.labelAvail.Text = "Availibility";
            this.labelAvail.Visible = false;
            // 
            // labelSpeedFlatAndDown
            // 
            this.labelSpeedFlatAndDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDown.Location = new System.Drawing.Point(0, 150);
            this.labelSpeedFlatAndDown.Name = "labelSpeedFlatAndDown";
            this.labelSpeedFlatAndDown.Size = new System.Drawing.Size(178, 26);
            this.labelSpeedFlatAndDown.TabIndex = 14;
            this.labelSpeedFlatAndDown.Text = "Speed Down and flat (km/h)";
            // 
            // labelSpeedUp
            // 
            this.labelSpeedUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUp.Location = new System.Drawing.Point(0, 124);
            this.labelSpeedUp.Name = "labelSpeedUp";
            this.labelSpeedUp.Size = new System.Drawing.Size(178, 26);
            this.labelSpeedUp.TabIndex = 13;
            this.labelSpeedUp.Text = "Speed Up (km/h)";
            // 
            // labelDeceleration
            // 
            this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeceleration.Location = new System.Drawing.Point(0, 98);
            this.labelDeceleration.Name = "labelDeceleration";
            this.labelDeceleration.Size = new System.Drawing.Size(178, 26);
            this.labelDeceleration.TabIndex = 7;
            this.labelDeceleration.Text = "Deceleration (m/s²)";
            // 
            // labelAcc
            // 
            this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAcc.Location = new System.Drawing.Point(0, 72);
            this.labelAcc.Name = "labelAcc";
            this.labelAcc.Size = new System.Drawing.Size(178, 26);
            this.labelAcc.TabIndex = 5;
            this.labelAcc.Text = "Acceleration (m/s²)";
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
            this.panelTextbox.Controls.Add(this.textBoxSpeedUp);
            this.panelTextbox.Controls.Add(this.textBoxSpeedFlatAndDown);
            this.panelTextbox.Controls.Add(this.labelVehicleType);
            this.panelTextbox.Controls.Add(this.buttonEditAvailability);
            this.panelTextbox.Controls.Add(this.textBoxDeceleration);
            this.panelTextbox.Controls.Add(this.textBoxAcceleration);
            this.panelTextbox.Controls.Add(this.textBoxMake);
            this.panelTextbox.Location = new System.Drawing.Point(176, 0);
            this.panelTextbox.Name = "panelTextbox";
            this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelTextbox.Size = new System.Drawing.Size(125, 298);
            this.panelTextbox.TabIndex = 4;
            // 
            // textBoxSpeedUp
            // 
            this.textBoxSpeedUp.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUp.Location = new System.Drawing.Point(0, 120);
            this.textBoxSpeedUp.Name = "textBoxSpeedUp";
            this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
            this.textBoxSpeedUp.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedUp.TabIndex = 3;
            this.textBoxSpeedUp.Tag = null;
            this.textBoxSpeedUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedUp.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedUp.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedFlatAndDown
            // 
            this.textBoxSpeedFlatAndDown.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedFlatAndDown.Location = new System.Drawing.Point(0, 144);
            this.textBoxSpeedFlatAndDown.Name = "textBoxSpeedFlatAndDown";
            this.textBoxSpeedFlatAndDown.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
            this.textBoxSpeedFlatAndDown.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedFlatAndDown.TabIndex = 4;
            this.textBoxSpeedFlatAndDown.Tag = null;
            this.textBoxSpeedFlatAndDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedFlatAndDown.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDown.TextChanged += new System.EventHandler(this.ControlValueChanged);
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
            this.buttonEditAvailability.Location = new System.Drawing.Point(0, 176);
            this.buttonEditAvailability.Name = "buttonEditAvailability";
            this.buttonEditAvailability.Size = new System.Drawing.Size(77, 26);
            this.buttonEditAvailability.TabIndex = 5;
            this.buttonEditAvailability.Text = "Edit...";
            this.buttonEditAvailability.Visible = false;
            // 
            // textBoxDeceleration
            // 
            this.textBoxDeceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxDeceleration.Location = new System.Drawing.Point(0, 96);
            this.textBoxDeceleration.Name = "textBoxDeceleration";
            this.textBoxDeceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
            this.textBoxDeceleration.Size = new System.Drawing.Size(77, 20);
            this.textBoxDeceleration.TabIndex = 2;
            this.textBoxDeceleration.Tag = null;
            this.textBoxDeceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDeceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDeceleration.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxAcceleration
            // 
            this.textBoxAcceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxAcceleration.Location = new System.Drawing.Point(0, 72);
            this.textBoxAcceleration.Name = "textBoxAcceleration";
            this.textBoxAcceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
            this.textBoxAcceleration.Size = new System.Drawing.Size(77, 20);
            this.textBoxAcceleration.TabIndex = 1;
            this.textBoxAcceleration.Tag = null;
            this.textBoxAcceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAcceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAcceleration.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxMake
            // 
            this.textBoxMake.Location = new System.Drawing.Point(0, 22);
            this.textBoxMake.Name = "textBoxMake";
            this.textBoxMake.Size = new System.Drawing.Size(115, 20);
            this.textBoxMake.TabIndex = 0;
            this.textBoxMake.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // PropertyAllConcrete
            // 
            this.Controls.Add(this.panelTextbox);
            this.Controls.Add(this.panelLabels);
            this.Name = "PropertyAllConcrete";
            this.Size = new System.Drawing.Size(408, 312);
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

        #endregion
    }
}
