/*
 * Edits one continuous miner vehicle in a WinForms panel, showing its stored metric values in the
 * display units set in DataStorage.Instance.Settings. The constructor builds the controls, stores
 * two callbacks, sets tooltips and unit labels, then fills the boxes with LoadData. Each editable
 * box sends its TextChanged event to controlValueChanged, which passes make edits to the name
 * callback and flags the panel dirty. The owner then calls Verify, and SaveData converts each box
 * back to metric and writes it onto the vehicle it is given.
 */
using SimCore;
using SyvoLia.Baseclasses;
using C1.Win.C1Input;
using System;
using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Keeps no reference to the vehicle after loading, so SaveData writes to whichever vehicle the
    /// caller passes, which need not be the one that was loaded.
    /// </summary>
    public class PropertyAllContinuousMinerVehicle: UserControl
	{
        /// <summary>
        /// Invoked with no arguments after every text change in any of the seven editable boxes.
        /// </summary>
        DirtyDelegate DirtyCallback;
        /// <summary>
        /// Receives a null first argument and the current make text.
        /// </summary>
        GraphicVehicle.NameChangeDelegate NameChangeCallback;


        #region vehicle spec editing methods
        /// <summary>
        /// Callbacks must be assigned before LoadData, because filling the boxes raises TextChanged
        /// and controlValueChanged calls both callbacks without a null check. Loading therefore
        /// also reports the panel as dirty.
        /// </summary>
        public PropertyAllContinuousMinerVehicle(GraphicContinuousMinerVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip,
            GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {
            // Must run first, since Init and LoadData write to controls that are created here.
            InitializeComponent();
            DirtyCallback = dirtyCallback;
            NameChangeCallback = nameChangeCallback;
            // Init runs before LoadData so the unit labels match the units that LoadData converts
            // into.
            Init(toolTip);
            LoadData(veh);
        }

        /// <summary>
        /// components is never assigned in this class, so the real work is done by base.Dispose,
        /// which also disposes the child controls held in Controls.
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


        void Init(ToolTip toolTip)
        {
            // The shared ToolTip is filled only when this control has no tip yet, so a second
            // panel built with the same ToolTip does not set the texts again. Labels are refreshed
            // every time.
            if (toolTip != null && toolTip.GetToolTip(this) == "")
            {
                toolTip.SetToolTip(this, "Properties for continuous miner vehicle");
                toolTip.SetToolTip(textBoxMake, "The make or model for the vehicle");
                toolTip.SetToolTip(textBoxLengthPerTurn, "The default length it sheers before next phase for the vehicle");
                toolTip.SetToolTip(textBoxAcceleration, "Acceleration");
                toolTip.SetToolTip(textBoxDeceleration, "Deceleration");
                toolTip.SetToolTip(textBoxSpeedUp, "Maximum speed uphill");
                toolTip.SetToolTip(textBoxSpeedFlatAndDown, "Maximum speed downhill or flat");
            }

            // These lines overwrite the designer's fixed metric captions, so the labels follow the
            // unit settings in force when the panel is built.
            labelSpeedFlatAndDown.Text = string.Format(DataStorageResource.Label_SpeedFlatAndDown_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelSpeedUp.Text = string.Format(DataStorageResource.Label_SpeedUp_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelAcc.Text = string.Format(DataStorageResource.Label_Acceleration_Text, DataStorage.Instance.Settings.AccelerationString);
            labelDeceleration.Text = string.Format(DataStorageResource.Label_Deceleration_Text, DataStorage.Instance.Settings.AccelerationString);
            // Amount and length use the small weight and small distance units, not the units used
            // for speeds and accelerations.
            labelAmountPerTurn.Text = string.Format(DataStorageResource.MaxAmountPerTurn, DataStorage.Instance.Settings.SmallWeightString);
            labelLengthPerTurn.Text = string.Format(DataStorageResource.MaxLengthPerTurn, DataStorage.Instance.Settings.SmallDistanceUnitString);
        }


        /// <summary>
        /// Each display value is converted back to metric before it is stored. This mirrors the
        /// conversions in LoadData.
        /// </summary>
        public void SaveData(GraphicContinuousMinerVehicle veh)
        {
            veh.Name = textBoxMake.Text;
            // Both speed boxes use the same conversion, and both acceleration boxes below share
            // another one, mirroring LoadData.
            veh.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUp.Value));
            veh.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDown.Value));
            // The amount is read as an integer, converted to kilos, then rounded to whole kilos,
            // because KilosPerTurn is an int.
            veh.KilosPerTurn =(int) Math.Round(DataStorage.Instance.Settings.Convert2KilosFromSmallWeight(Convert.ToInt32(textBoxAmountPerTurn.Value)), 0);
            // Uses the small distance conversion, the reverse of the one LoadData applies to this
            // box.
            veh.LengthPerTurn = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxLengthPerTurn.Value));
            veh.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAcceleration.Value));
            veh.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDeceleration.Value));

        }

        /// <summary>
        /// Only the make text is checked. The numeric boxes rely on their PostValidation intervals,
        /// which allow only values of 0 or more.
        /// </summary>
        public bool Verify(out string Error)
        {
            // Messages are appended to Error, so the result is false exactly when a check added
            // text. With only one check here, a rejected make returns false with that single
            // message.
            Error = "";

            if (!CHelper.Instance.CheckString(textBoxMake.Text))
            {
                Error += "Make/model of bolter isn't valid!";
            }

            if (Error != "")
            {
                return false;
            }
            return true;
        }

        void LoadData(GraphicContinuousMinerVehicle veh)
        {
            textBoxMake.Text = veh.Name;
            // The type is shown read-only in a label, and SaveData never writes it back.
            labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);
            // Amount and speeds are rounded to whole display units, while length and acceleration
            // keep their fractions. A stored speed that is not whole in the display unit comes
            // back rounded when SaveData runs, even if the user never edited it.
            textBoxAmountPerTurn.Value = Math.Round(DataStorage.Instance.Settings.Convert2SmallWeightFromKilos(veh.KilosPerTurn), 0);
            textBoxLengthPerTurn.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.LengthPerTurn);
            textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
            textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
            textBoxSpeedUp.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);
        }

        #endregion

        /// <summary>
        /// Shared TextChanged handler for every editable box, so any edit, including the initial
        /// load, marks the data dirty.
        /// </summary>
        private void controlValueChanged(object sender, EventArgs e)
        {
            // An empty make is not sent to the name callback, so the shown name keeps its last
            // non-empty value. The change is still flagged as dirty.
            if (sender == textBoxMake && textBoxMake.Text.Length > 0)
            {
                // The sender argument is passed as null, not as this control.
                NameChangeCallback(null,textBoxMake.Text);
            }
            // Runs after the name callback, so the owner already has the new name when it is told
            // the panel is dirty.
            DirtyCallback();
        }

        #region Controls etc

        private System.Windows.Forms.Panel panelLabels;
        private System.Windows.Forms.Label labelDeceleration;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelMake;
        private System.Windows.Forms.Panel panelTextbox;
        /// <summary>
        /// Public, unlike the other controls, so code outside this class can reach it. It and
        /// labelAvail both start hidden.
        /// </summary>
        public System.Windows.Forms.Button buttonEditAvailability;
        private C1NumericEdit textBoxDeceleration;
        private System.Windows.Forms.TextBox textBoxMake;
        /// <summary>
        /// Holds the value for the Type row, while labelType holds its caption.
        /// </summary>
        private System.Windows.Forms.Label labelVehicleType;
        private System.Windows.Forms.Label labelAcc;
        private C1NumericEdit textBoxAcceleration;
        private System.Windows.Forms.Label labelSpeedUp;
        private C1NumericEdit textBoxSpeedUp;
        private System.Windows.Forms.Label labelSpeedFlatAndDown;
        private C1NumericEdit textBoxSpeedFlatAndDown;
        private System.Windows.Forms.Label labelAvail;
        private System.Windows.Forms.Label labelLengthPerTurn;
        private C1NumericEdit textBoxLengthPerTurn;
        private System.Windows.Forms.Label labelAmountPerTurn;
        private C1NumericEdit textBoxAmountPerTurn;

		/// <summary>
		/// Stays null, so the check in Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Builds two side-by-side panels, with captions on the left docked to the top and boxes on
        /// the right at matching fixed positions. The captions are added bottom row first, so
        /// labelMake, added last, ends up at the top. Each numeric box gets a PostValidation
        /// interval starting at 0, and all seven editable boxes are wired to controlValueChanged.
        /// BeginInit and EndInit surround the numeric setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelLabels = new System.Windows.Forms.Panel();
            this.labelAvail = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDown = new System.Windows.Forms.Label();
            this.labelSpeedUp = new System.Windows.Forms.Label();
            this.labelDeceleration = new System.Windows.Forms.Label();
            this.labelAcc = new System.Windows.Forms.Label();
            this.labelLengthPerTurn = new System.Windows.Forms.Label();
            this.labelAmountPerTurn = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.panelTextbox = new System.Windows.Forms.Panel();
            this.textBoxAmountPerTurn = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxLengthPerTurn = new C1.Win.C1Input.C1NumericEdit();
            this.labelVehicleType = new System.Windows.Forms.Label();
            this.buttonEditAvailability = new System.Windows.Forms.Button();
            this.textBoxDeceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxAcceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMake = new System.Windows.Forms.TextBox();
            this.textBoxSpeedUp = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDown = new C1.Win.C1Input.C1NumericEdit();
            this.panelLabels.SuspendLayout();
            this.panelTextbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmountPerTurn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLengthPerTurn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).BeginInit();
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
            this.panelLabels.Controls.Add(this.labelLengthPerTurn);
            this.panelLabels.Controls.Add(this.labelAmountPerTurn);
            this.panelLabels.Controls.Add(this.labelType);
            this.panelLabels.Controls.Add(this.labelMake);
            this.panelLabels.Location = new System.Drawing.Point(0, 0);
            this.panelLabels.Name = "panelLabels";
            this.panelLabels.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelLabels.Size = new System.Drawing.Size(168, 298);
            this.panelLabels.TabIndex = 3;
            // 
            // labelAvail
            // 
            this.labelAvail.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAvail.Location = new System.Drawing.Point(0, 228);
            this.labelAvail.Name = "labelAvail";
            this.labelAvail.Size = new System.Drawing.Size(168, 26);
            this.labelAvail.TabIndex = 13;
            this.labelAvail.Text = "Availibility";
            this.labelAvail.Visible = false;
            // 
            // labelSpeedFlatAndDown
            // 
            this.labelSpeedFlatAndDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDown.Location = new System.Drawing.Point(0, 202);
            this.labelSpeedFlatAndDown.Name = "labelSpeedFlatAndDown";
            this.labelSpeedFlatAndDown.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedFlatAndDown.TabIndex = 12;
            this.labelSpeedFlatAndDown.Text = "Speed Down and flat (km/h)";
            // 
            // labelSpeedUp
            // 
            this.labelSpeedUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUp.Location = new System.Drawing.Point(0, 176);
            this.labelSpeedUp.Name = "labelSpeedUp";
            this.labelSpeedUp.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedUp.TabIndex = 11;
            this.labelSpeedUp.Text = "Speed Up (km/h)";
            // 
            // labelDeceleration
            // 
            this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeceleration.Location = new System.Drawing.Point(0, 150);
            this.labelDeceleration.Name = "labelDeceleration";
            this.labelDeceleration.Size = new System.Drawing.Size(168, 26);
            this.labelDeceleration.TabIndex = 7;
            this.labelDeceleration.Text = "Deceleration (m/s²)";
            // 
            // labelAcc
            // 
            this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAcc.Location = new System.Drawing.Point(0, 124);
            this.labelAcc.Name = "labelAcc";
            this.labelAcc.Size = new System.Drawing.Size(168, 26);
            this.labelAcc.TabIndex = 5;
            this.labelAcc.Text = "Acceleration (m/s²)";
            // 
            // labelLengthPerTurn
            // 
            this.labelLengthPerTurn.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelLengthPerTurn.Location = new System.Drawing.Point(0, 98);
            this.labelLengthPerTurn.Name = "labelLengthPerTurn";
            this.labelLengthPerTurn.Size = new System.Drawing.Size(168, 26);
            this.labelLengthPerTurn.TabIndex = 3;
            this.labelLengthPerTurn.Text = "Length per turn (m):";
            // 
            // labelAmountPerTurn
            // 
            this.labelAmountPerTurn.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAmountPerTurn.Location = new System.Drawing.Point(0, 72);
            this.labelAmountPerTurn.Name = "labelAmountPerTurn";
            this.labelAmountPerTurn.Size = new System.Drawing.Size(168, 26);
            this.labelAmountPerTurn.TabIndex = 14;
            this.labelAmountPerTurn.Text = "Max amount per turn (kg):";
            // 
            // labelType
            // 
            this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelType.Location = new System.Drawing.Point(0, 46);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(168, 26);
            this.labelType.TabIndex = 2;
            this.labelType.Text = "Type";
            // 
            // labelMake
            // 
            this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMake.Location = new System.Drawing.Point(0, 21);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new System.Drawing.Size(168, 25);
            this.labelMake.TabIndex = 0;
            this.labelMake.Text = "Make";
            // 
            // panelTextbox
            // 
            this.panelTextbox.Controls.Add(this.textBoxAmountPerTurn);
            this.panelTextbox.Controls.Add(this.textBoxLengthPerTurn);
            this.panelTextbox.Controls.Add(this.labelVehicleType);
            this.panelTextbox.Controls.Add(this.buttonEditAvailability);
            this.panelTextbox.Controls.Add(this.textBoxDeceleration);
            this.panelTextbox.Controls.Add(this.textBoxAcceleration);
            this.panelTextbox.Controls.Add(this.textBoxMake);
            this.panelTextbox.Controls.Add(this.textBoxSpeedUp);
            this.panelTextbox.Controls.Add(this.textBoxSpeedFlatAndDown);
            this.panelTextbox.Location = new System.Drawing.Point(176, 0);
            this.panelTextbox.Name = "panelTextbox";
            this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelTextbox.Size = new System.Drawing.Size(125, 298);
            this.panelTextbox.TabIndex = 4;
            // 
            // textBoxAmountPerTurn
            // 
            this.textBoxAmountPerTurn.DataType = typeof(int);
            this.textBoxAmountPerTurn.DisplayFormat.FormatType = ((C1.Win.C1Input.FormatTypeEnum)(10));
            this.textBoxAmountPerTurn.DisplayFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(220));
            this.textBoxAmountPerTurn.EditFormat.FormatType = ((C1.Win.C1Input.FormatTypeEnum)(10));
            this.textBoxAmountPerTurn.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(220));
            this.textBoxAmountPerTurn.FormatType = ((C1.Win.C1Input.FormatTypeEnum)(5));
            this.textBoxAmountPerTurn.Location = new System.Drawing.Point(0, 69);
            this.textBoxAmountPerTurn.Name = "textBoxAmountPerTurn";
            this.textBoxAmountPerTurn.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0L, null, false, true)});
            this.textBoxAmountPerTurn.Size = new System.Drawing.Size(77, 20);
            this.textBoxAmountPerTurn.TabIndex = 14;
            this.textBoxAmountPerTurn.Tag = null;
            this.textBoxAmountPerTurn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAmountPerTurn.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAmountPerTurn.TextChanged += new System.EventHandler(this.controlValueChanged);
            // 
            // textBoxLengthPerTurn
            // 
            this.textBoxLengthPerTurn.FormatType = ((C1.Win.C1Input.FormatTypeEnum)(5));
            this.textBoxLengthPerTurn.Location = new System.Drawing.Point(0, 95);
            this.textBoxLengthPerTurn.Name = "textBoxLengthPerTurn";
            this.textBoxLengthPerTurn.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0m, null, false, true)});
            this.textBoxLengthPerTurn.Size = new System.Drawing.Size(77, 20);
            this.textBoxLengthPerTurn.TabIndex = 13;
            this.textBoxLengthPerTurn.Tag = null;
            this.textBoxLengthPerTurn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxLengthPerTurn.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxLengthPerTurn.TextChanged += new System.EventHandler(this.controlValueChanged);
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
            this.buttonEditAvailability.Location = new System.Drawing.Point(0, 226);
            this.buttonEditAvailability.Name = "buttonEditAvailability";
            this.buttonEditAvailability.Size = new System.Drawing.Size(77, 26);
            this.buttonEditAvailability.TabIndex = 6;
            this.buttonEditAvailability.Text = "Edit...";
            this.buttonEditAvailability.Visible = false;
            // 
            // textBoxDeceleration
            // 
            this.textBoxDeceleration.FormatType = ((C1.Win.C1Input.FormatTypeEnum)(5));
            this.textBoxDeceleration.Location = new System.Drawing.Point(0, 147);
            this.textBoxDeceleration.Name = "textBoxDeceleration";
            this.textBoxDeceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0m, null, false, true)});
            this.textBoxDeceleration.Size = new System.Drawing.Size(77, 20);
            this.textBoxDeceleration.TabIndex = 3;
            this.textBoxDeceleration.Tag = null;
            this.textBoxDeceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDeceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDeceleration.TextChanged += new System.EventHandler(this.controlValueChanged);
            // 
            // textBoxAcceleration
            // 
            this.textBoxAcceleration.FormatType = ((C1.Win.C1Input.FormatTypeEnum)(5));
            this.textBoxAcceleration.Location = new System.Drawing.Point(0, 121);
            this.textBoxAcceleration.Name = "textBoxAcceleration";
            this.textBoxAcceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0m, null, false, true)});
            this.textBoxAcceleration.Size = new System.Drawing.Size(77, 20);
            this.textBoxAcceleration.TabIndex = 2;
            this.textBoxAcceleration.Tag = null;
            this.textBoxAcceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAcceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAcceleration.TextChanged += new System.EventHandler(this.controlValueChanged);
            // 
            // textBoxMake
            // 
            this.textBoxMake.Location = new System.Drawing.Point(0, 22);
            this.textBoxMake.Name = "textBoxMake";
            this.textBoxMake.Size = new System.Drawing.Size(115, 20);
            this.textBoxMake.TabIndex = 0;
            this.textBoxMake.TextChanged += new System.EventHandler(this.controlValueChanged);
            // 
            // textBoxSpeedUp
            // 
            this.textBoxSpeedUp.FormatType = ((C1.Win.C1Input.FormatTypeEnum)(3));
            this.textBoxSpeedUp.Location = new System.Drawing.Point(0, 173);
            this.textBoxSpeedUp.Name = "textBoxSpeedUp";
            this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0m, null, false, true)});
            this.textBoxSpeedUp.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedUp.TabIndex = 4;
            this.textBoxSpeedUp.Tag = null;
            this.textBoxSpeedUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedUp.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedUp.TextChanged += new System.EventHandler(this.controlValueChanged);
            // 
            // textBoxSpeedFlatAndDown
            // 
            this.textBoxSpeedFlatAndDown.FormatType = ((C1.Win.C1Input.FormatTypeEnum)(3));
            this.textBoxSpeedFlatAndDown.Location = new System.Drawing.Point(0, 199);
            this.textBoxSpeedFlatAndDown.Name = "textBoxSpeedFlatAndDown";
            this.textBoxSpeedFlatAndDown.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0m, null, false, true)});
            this.textBoxSpeedFlatAndDown.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedFlatAndDown.TabIndex = 5;
            this.textBoxSpeedFlatAndDown.Tag = null;
            this.textBoxSpeedFlatAndDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedFlatAndDown.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDown.TextChanged += new System.EventHandler(this.controlValueChanged);
            // 
            // PropertyAllContinuousMinerVehicle
            // 
            this.Controls.Add(this.panelTextbox);
            this.Controls.Add(this.panelLabels);
            this.Name = "PropertyAllContinuousMinerVehicle";
            this.Size = new System.Drawing.Size(408, 312);
            this.panelLabels.ResumeLayout(false);
            this.panelTextbox.ResumeLayout(false);
            this.panelTextbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmountPerTurn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLengthPerTurn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

 
    }
}
