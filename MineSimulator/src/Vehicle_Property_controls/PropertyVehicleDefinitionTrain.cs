/*
 * Shows and edits a train vehicle's properties in a WinForms panel built on the base vehicle
 * property control. PrintData copies the train's metric model values into numeric boxes, converted
 * to the user's units through ModelData.Settings. SaveData reads the boxes back and converts them
 * to metric. Init, PrintData and SaveData each call their base version before doing their own
 * work. Every numeric box sends TextChanged to ControlValueChanged, which passes it to the base.
 * The layout hides the base speed panels and docks this control's own label and value panels into
 * the base panelLabels and panelTextbox.
 */
using System;
using SyvoLia;
using SyvoLia.Baseclasses;

namespace MineSimulator.Vehicle_Property_controls
{
    /// <summary>
    /// Labels and value boxes sit in parallel panels: panelLabelVehicleSpecific pairs with
    /// panelValuesVehicleSpecific and panelLabelSpeedBasic2 with panelValuesSpeeds2. Each pair
    /// shares a height, 60 and 166, and each label is 26 pixels tall while the boxes step down by
    /// 26 (4, 30, 56, ...), so every label lines up with its box.
    /// </summary>
    public class PropertyVehicleDefinitionTrain : PropertyVehicleDefinitionBase
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelLabelSpeedBasic2;
        private System.Windows.Forms.Panel panelValuesSpeeds2;
        private System.Windows.Forms.Panel panelLabelVehicleSpecific;
        private System.Windows.Forms.Panel panelValuesVehicleSpecific;
        private System.Windows.Forms.Label labelWagonCapacity;
        /// <summary>
        /// Holds the per-wagon capacity in the small-weight display unit, while the model keeps
        /// whole kilograms.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxTrammingCapacityPerWagon;
        private System.Windows.Forms.Label labelSpeedFlatAndDownFull;
        private System.Windows.Forms.Label labelSpeedUpFull;
        private System.Windows.Forms.Label labelSpeedFlatAndDownEmpty;
        private System.Windows.Forms.Label labelSpeedUpEmpty;
        private System.Windows.Forms.Label labelDecelerationTrain;
        private System.Windows.Forms.Label labelAccelerationTrain;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUpFull;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDownFull;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUpEmpty;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDownEmpty;
        private C1.Win.C1Input.C1NumericEdit textBoxDecelerationTrain;
        private C1.Win.C1Input.C1NumericEdit textBoxAccelerationTrain;
        private System.Windows.Forms.Label labelWagons;
        /// <summary>
        /// Holds a plain count with no unit, which SaveData rounds to an int.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxWagons;

        /// <summary>
        /// Constructor used by the designer.
        /// </summary>
        public PropertyVehicleDefinitionTrain()
        {
            // Passes no vehicle or model data to the base, so this instance is only fit for the
            // designer.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PropertyVehicleDefinitionTrain(MineVehicle veh, ModelDataHolder modelData, ModelDataHolder.VehicleChangedNameDelegate nameChangeCallback) : base(veh, modelData, nameChangeCallback)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws InvalidCastException if veh is not a TrainVehicle. Every value is read in display
        /// units and converted back to the model's metric units, the reverse of PrintData.
        /// </summary>
        public override void SaveData(MineVehicle veh)
        {
            // The base writes its own fields before the cast below, so those writes have already
            // happened if the cast then throws.
            base.SaveData(veh);
            TrainVehicle train = (TrainVehicle)veh;
            // Acceleration and deceleration use the same conversion pair as PrintData, so a value
            // that is saved and shown again comes back in the same display unit.
            train.Acceleration = ModelData.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAccelerationTrain.Value));
            train.Deceleration = ModelData.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDecelerationTrain.Value));
            // Convert.ToInt32 rounds halves to the nearest even number, so 2.5 wagons becomes 2
            // and 3.5 becomes 4.
            train.Wagons = Convert.ToInt32(textBoxWagons.Value);
            // The cast to int drops the fraction after conversion, so 2.7 kg is stored as 2 kg.
            train.TrammingCapacityPerWagon = (int) ModelData.Settings.Convert2KilosFromSmallWeight(Convert.ToDouble(textBoxTrammingCapacityPerWagon.Value));
            // The empty speed boxes map to SpeedUp and SpeedFlatAndDown, and the loaded ones map
            // to the Loaded fields.
            train.SpeedUp = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUpEmpty.Value));
            train.SpeedFlatAndDown = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDownEmpty.Value));
            // The loaded speed boxes are hidden in the layout but are still read and written here,
            // so they keep whatever PrintData last put in them.
            train.SpeedUpLoaded = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUpFull.Value));
            train.SpeedFlatAndDownLoaded = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDownFull.Value));
        }

        protected override void Init()
        {
            // The base is initialised first, and ModelData.Settings is read below for the unit
            // strings.
            base.Init();
            // Tooltips are added only while the control has none, so running Init again does not
            // set them a second time.
            if (toolTip != null && toolTip.GetToolTip(this) == "")
            {
                // Only these boxes get tooltips: textBoxWagons and the two loaded speed boxes get
                // none.
                toolTip.SetToolTip(this, "Properties for loader vehicle");
                toolTip.SetToolTip(textBoxTrammingCapacityPerWagon, "The size of each wagon");
                toolTip.SetToolTip(textBoxAccelerationTrain, "Acceleration");
                toolTip.SetToolTip(textBoxDecelerationTrain, "Deceleration");
                toolTip.SetToolTip(textBoxSpeedUpEmpty, "Maximum speed uphill");
                toolTip.SetToolTip(textBoxSpeedFlatAndDownEmpty, "Maximum speed downhill or flat");
            }
            // The labels are rebuilt on every Init so the unit text follows the current settings,
            // not the designer defaults.
            labelWagonCapacity.Text = string.Format(MineSim.Label_TrammingCapacityPerWagon_Text, ModelData.Settings.SmallWeightString);
            // Each resource format string is filled with the unit text for its quantity.
            // Acceleration and deceleration share AccelerationString, and all four speed labels
            // share SpeedUnitString.
            labelAccelerationTrain.Text = string.Format(MineSim.Label_Acceleration_Text, ModelData.Settings.AccelerationString);
            labelDecelerationTrain.Text = string.Format(MineSim.Label_Deceleration_Text, ModelData.Settings.AccelerationString);
            labelSpeedFlatAndDownEmpty.Text = string.Format(MineSim.Label_SpeedFlatAndDownEmpty, ModelData.Settings.SpeedUnitString);
            labelSpeedUpEmpty.Text = string.Format(MineSim.Label_SpeedUpEmpty, ModelData.Settings.SpeedUnitString);
            labelSpeedFlatAndDownFull.Text = string.Format(MineSim.Label_SpeedFlatAndDownFull, ModelData.Settings.SpeedUnitString);
            labelSpeedUpFull.Text = string.Format(MineSim.Label_SpeedUpFull, ModelData.Settings.SpeedUnitString);

        }

        /// <summary>
        /// Fills the boxes from the model's metric values, converted to the user's chosen units.
        /// </summary>
        protected override void PrintData()
        {
            base.PrintData();
            // Like SaveData, this throws InvalidCastException when the bound vehicle is not a
            // TrainVehicle, and base.PrintData has already run by then.
            TrainVehicle train = (TrainVehicle)TheVehicle;
            textBoxAccelerationTrain.Value = ModelData.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(train.Acceleration);
            textBoxDecelerationTrain.Value = ModelData.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(train.Deceleration);
            // Because SaveData truncates after conversion, an entry that converts to 2.7 kg is
            // shown here afterwards as the small-weight equivalent of 2 kg, not the figure first
            // typed.
            textBoxTrammingCapacityPerWagon.Value = ModelData.Settings.Convert2SmallWeightFromKilos(train.TrammingCapacityPerWagon);
            // The wagon count has no unit and is shown without conversion.
            textBoxWagons.Value = train.Wagons;
            textBoxSpeedUpEmpty.Value = ModelData.Settings.ConvertFromMetersPerSecond(train.SpeedUp);
            textBoxSpeedFlatAndDownEmpty.Value = ModelData.Settings.ConvertFromMetersPerSecond(train.SpeedFlatAndDown);
            // The loaded speeds are filled even though their boxes are hidden, so SaveData writes
            // these same values back unchanged.
            textBoxSpeedUpFull.Value = ModelData.Settings.ConvertFromMetersPerSecond(train.SpeedUpLoaded);
            textBoxSpeedFlatAndDownFull.Value = ModelData.Settings.ConvertFromMetersPerSecond(train.SpeedFlatAndDownLoaded);
        }

        /// <summary>
        /// Every numeric box raises this on TextChanged. It only forwards to the base handler.
        /// </summary>
        protected override void ControlValueChanged(object sender, EventArgs e)
        {
            // Any edit to any of the numeric boxes reaches the base through this call.
            base.ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when Dispose runs with disposing set to true and
            // components is not null, and base.Dispose runs in every case afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each numeric box accepts values from zero upward with no upper limit. The base speed
        /// panels are hidden and replaced by this control's own speed panels.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelLabelSpeedBasic2 = new System.Windows.Forms.Panel();
            this.labelSpeedFlatAndDownFull = new System.Windows.Forms.Label();
            this.labelSpeedUpFull = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDownEmpty = new System.Windows.Forms.Label();
            this.labelSpeedUpEmpty = new System.Windows.Forms.Label();
            this.labelDecelerationTrain = new System.Windows.Forms.Label();
            this.labelAccelerationTrain = new System.Windows.Forms.Label();
            this.panelValuesSpeeds2 = new System.Windows.Forms.Panel();
            this.textBoxSpeedUpFull = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDownFull = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedUpEmpty = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDownEmpty = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxDecelerationTrain = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxAccelerationTrain = new C1.Win.C1Input.C1NumericEdit();
            this.panelLabelVehicleSpecific = new System.Windows.Forms.Panel();
            this.labelWagonCapacity = new System.Windows.Forms.Label();
            this.panelValuesVehicleSpecific = new System.Windows.Forms.Panel();
            this.textBoxTrammingCapacityPerWagon = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxWagons = new C1.Win.C1Input.C1NumericEdit();
            this.labelWagons = new System.Windows.Forms.Label();
            this.panelLabels.SuspendLayout();
            this.panelTextbox.SuspendLayout();
            this.panelLabelSpeedBasic2.SuspendLayout();
            this.panelValuesSpeeds2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpFull)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownFull)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpEmpty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownEmpty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDecelerationTrain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAccelerationTrain)).BeginInit();
            this.panelLabelVehicleSpecific.SuspendLayout();
            this.panelValuesVehicleSpecific.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacityPerWagon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxWagons)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLabelsSpeedBasic
            // 
            this.panelLabelsSpeedBasic.Location = new System.Drawing.Point(0, 297);
            this.panelLabelsSpeedBasic.Visible = false;
            // 
            // panelValuesSpeedsBasic
            // 
            this.panelValuesSpeedsBasic.Location = new System.Drawing.Point(0, 297);
            this.panelValuesSpeedsBasic.Size = new System.Drawing.Size(356, 104);
            this.panelValuesSpeedsBasic.Visible = false;
            // 
            // panelLabels
            // 
            this.panelLabels.Controls.Add(this.panelLabelSpeedBasic2);
            this.panelLabels.Controls.Add(this.panelLabelVehicleSpecific);
            this.panelLabels.Controls.SetChildIndex(this.panelLabelVehicleSpecific, 0);
            this.panelLabels.Controls.SetChildIndex(this.panelLabelSpeedBasic2, 0);
            this.panelLabels.Controls.SetChildIndex(this.panelLabelsSpeedBasic, 0);
            // 
            // panelTextbox
            // 
            this.panelTextbox.Controls.Add(this.panelValuesSpeeds2);
            this.panelTextbox.Controls.Add(this.panelValuesVehicleSpecific);
            this.panelTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTextbox.Size = new System.Drawing.Size(356, 312);
            this.panelTextbox.Controls.SetChildIndex(this.panelValuesVehicleSpecific, 0);
            this.panelTextbox.Controls.SetChildIndex(this.panelValuesSpeeds2, 0);
            this.panelTextbox.Controls.SetChildIndex(this.panelValuesSpeedsBasic, 0);
            // 
            // panelLabelSpeedBasic2
            // 
            this.panelLabelSpeedBasic2.Controls.Add(this.labelSpeedFlatAndDownFull);
            this.panelLabelSpeedBasic2.Controls.Add(this.labelSpeedUpFull);
            this.panelLabelSpeedBasic2.Controls.Add(this.labelSpeedFlatAndDownEmpty);
            this.panelLabelSpeedBasic2.Controls.Add(this.labelSpeedUpEmpty);
            this.panelLabelSpeedBasic2.Controls.Add(this.labelDecelerationTrain);
            this.panelLabelSpeedBasic2.Controls.Add(this.labelAccelerationTrain);
            this.panelLabelSpeedBasic2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLabelSpeedBasic2.Location = new System.Drawing.Point(0, 131);
            this.panelLabelSpeedBasic2.Name = "panelLabelSpeedBasic2";
            this.panelLabelSpeedBasic2.Size = new System.Drawing.Size(168, 166);
            this.panelLabelSpeedBasic2.TabIndex = 5;
            // 
            // labelSpeedFlatAndDownFull
            // 
            this.labelSpeedFlatAndDownFull.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDownFull.Location = new System.Drawing.Point(0, 130);
            this.labelSpeedFlatAndDownFull.Name = "labelSpeedFlatAndDownFull";
            this.labelSpeedFlatAndDownFull.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedFlatAndDownFull.TabIndex = 33;
            this.labelSpeedFlatAndDownFull.Text = "Speed down/flat full (km/h)";
            this.labelSpeedFlatAndDownFull.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSpeedFlatAndDownFull.Visible = false;
            // 
            // labelSpeedUpFull
            // 
            this.labelSpeedUpFull.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUpFull.Location = new System.Drawing.Point(0, 104);
            this.labelSpeedUpFull.Name = "labelSpeedUpFull";
            this.labelSpeedUpFull.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedUpFull.TabIndex = 32;
            this.labelSpeedUpFull.Text = "Speed up full (km/h)";
            this.labelSpeedUpFull.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSpeedUpFull.Visible = false;
            // 
            // labelSpeedFlatAndDownEmpty
            // 
            this.labelSpeedFlatAndDownEmpty.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDownEmpty.Location = new System.Drawing.Point(0, 78);
            this.labelSpeedFlatAndDownEmpty.Name = "labelSpeedFlatAndDownEmpty";
            this.labelSpeedFlatAndDownEmpty.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedFlatAndDownEmpty.TabIndex = 31;
            this.labelSpeedFlatAndDownEmpty.Text = "Speed down/flat empty (km/h)";
            this.labelSpeedFlatAndDownEmpty.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSpeedFlatAndDownEmpty.Visible = false;
            // 
            // labelSpeedUpEmpty
            // 
            this.labelSpeedUpEmpty.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUpEmpty.Location = new System.Drawing.Point(0, 52);
            this.labelSpeedUpEmpty.Name = "labelSpeedUpEmpty";
            this.labelSpeedUpEmpty.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedUpEmpty.TabIndex = 30;
            this.labelSpeedUpEmpty.Text = "Speed up empty (km/h)";
            this.labelSpeedUpEmpty.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSpeedUpEmpty.Visible = false;
            // 
            // labelDecelerationTrain
            // 
            this.labelDecelerationTrain.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDecelerationTrain.Location = new System.Drawing.Point(0, 26);
            this.labelDecelerationTrain.Name = "labelDecelerationTrain";
            this.labelDecelerationTrain.Size = new System.Drawing.Size(168, 26);
            this.labelDecelerationTrain.TabIndex = 28;
            this.labelDecelerationTrain.Text = "Deceleration (m/s²)";
            this.labelDecelerationTrain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAccelerationTrain
            // 
            this.labelAccelerationTrain.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAccelerationTrain.Location = new System.Drawing.Point(0, 0);
            this.labelAccelerationTrain.Name = "labelAccelerationTrain";
            this.labelAccelerationTrain.Size = new System.Drawing.Size(168, 26);
            this.labelAccelerationTrain.TabIndex = 27;
            this.labelAccelerationTrain.Text = "Acceleration (m/s²)";
            this.labelAccelerationTrain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelValuesSpeeds2
            // 
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedUpFull);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedFlatAndDownFull);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedUpEmpty);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedFlatAndDownEmpty);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxDecelerationTrain);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxAccelerationTrain);
            this.panelValuesSpeeds2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelValuesSpeeds2.Location = new System.Drawing.Point(0, 131);
            this.panelValuesSpeeds2.Name = "panelValuesSpeeds2";
            this.panelValuesSpeeds2.Size = new System.Drawing.Size(356, 166);
            this.panelValuesSpeeds2.TabIndex = 5;
            // 
            // textBoxSpeedUpFull
            // 
            this.textBoxSpeedUpFull.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUpFull.Location = new System.Drawing.Point(3, 108);
            this.textBoxSpeedUpFull.Name = "textBoxSpeedUpFull";
            this.textBoxSpeedUpFull.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeedUpFull.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedUpFull.TabIndex = 23;
            this.textBoxSpeedUpFull.Tag = null;
            this.textBoxSpeedUpFull.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedUpFull.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedUpFull.Visible = false;
            this.textBoxSpeedUpFull.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedFlatAndDownFull
            // 
            this.textBoxSpeedFlatAndDownFull.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedFlatAndDownFull.Location = new System.Drawing.Point(3, 134);
            this.textBoxSpeedFlatAndDownFull.Name = "textBoxSpeedFlatAndDownFull";
            this.textBoxSpeedFlatAndDownFull.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeedFlatAndDownFull.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedFlatAndDownFull.TabIndex = 24;
            this.textBoxSpeedFlatAndDownFull.Tag = null;
            this.textBoxSpeedFlatAndDownFull.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedFlatAndDownFull.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDownFull.Visible = false;
            this.textBoxSpeedFlatAndDownFull.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedUpEmpty
            // 
            this.textBoxSpeedUpEmpty.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUpEmpty.Location = new System.Drawing.Point(3, 56);
            this.textBoxSpeedUpEmpty.Name = "textBoxSpeedUpEmpty";
            this.textBoxSpeedUpEmpty.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeedUpEmpty.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedUpEmpty.TabIndex = 21;
            this.textBoxSpeedUpEmpty.Tag = null;
            this.textBoxSpeedUpEmpty.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedUpEmpty.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedUpEmpty.Visible = false;
            this.textBoxSpeedUpEmpty.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedFlatAndDownEmpty
            // 
            this.textBoxSpeedFlatAndDownEmpty.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedFlatAndDownEmpty.Location = new System.Drawing.Point(3, 82);
            this.textBoxSpeedFlatAndDownEmpty.Name = "textBoxSpeedFlatAndDownEmpty";
            this.textBoxSpeedFlatAndDownEmpty.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeedFlatAndDownEmpty.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedFlatAndDownEmpty.TabIndex = 22;
            this.textBoxSpeedFlatAndDownEmpty.Tag = null;
            this.textBoxSpeedFlatAndDownEmpty.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedFlatAndDownEmpty.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDownEmpty.Visible = false;
            this.textBoxSpeedFlatAndDownEmpty.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxDecelerationTrain
            // 
            this.textBoxDecelerationTrain.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxDecelerationTrain.Location = new System.Drawing.Point(3, 30);
            this.textBoxDecelerationTrain.Name = "textBoxDecelerationTrain";
            this.textBoxDecelerationTrain.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxDecelerationTrain.Size = new System.Drawing.Size(77, 20);
            this.textBoxDecelerationTrain.TabIndex = 19;
            this.textBoxDecelerationTrain.Tag = null;
            this.textBoxDecelerationTrain.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDecelerationTrain.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDecelerationTrain.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxAccelerationTrain
            // 
            this.textBoxAccelerationTrain.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxAccelerationTrain.Location = new System.Drawing.Point(3, 4);
            this.textBoxAccelerationTrain.Name = "textBoxAccelerationTrain";
            this.textBoxAccelerationTrain.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxAccelerationTrain.Size = new System.Drawing.Size(77, 20);
            this.textBoxAccelerationTrain.TabIndex = 18;
            this.textBoxAccelerationTrain.Tag = null;
            this.textBoxAccelerationTrain.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAccelerationTrain.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAccelerationTrain.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelLabelVehicleSpecific
            // 
            this.panelLabelVehicleSpecific.Controls.Add(this.labelWagons);
            this.panelLabelVehicleSpecific.Controls.Add(this.labelWagonCapacity);
            this.panelLabelVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLabelVehicleSpecific.Location = new System.Drawing.Point(0, 71);
            this.panelLabelVehicleSpecific.Name = "panelLabelVehicleSpecific";
            this.panelLabelVehicleSpecific.Size = new System.Drawing.Size(168, 60);
            this.panelLabelVehicleSpecific.TabIndex = 6;
            // 
            // labelWagonCapacity
            // 
            this.labelWagonCapacity.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelWagonCapacity.Location = new System.Drawing.Point(0, 0);
            this.labelWagonCapacity.Name = "labelWagonCapacity";
            this.labelWagonCapacity.Size = new System.Drawing.Size(168, 26);
            this.labelWagonCapacity.TabIndex = 5;
            this.labelWagonCapacity.Text = "Capacity/wagon (kg)";
            this.labelWagonCapacity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelValuesVehicleSpecific
            // 
            this.panelValuesVehicleSpecific.Controls.Add(this.textBoxWagons);
            this.panelValuesVehicleSpecific.Controls.Add(this.textBoxTrammingCapacityPerWagon);
            this.panelValuesVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelValuesVehicleSpecific.Location = new System.Drawing.Point(0, 71);
            this.panelValuesVehicleSpecific.Name = "panelValuesVehicleSpecific";
            this.panelValuesVehicleSpecific.Size = new System.Drawing.Size(356, 60);
            this.panelValuesVehicleSpecific.TabIndex = 6;
            // 
            // textBoxTrammingCapacityPerWagon
            // 
            this.textBoxTrammingCapacityPerWagon.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxTrammingCapacityPerWagon.Location = new System.Drawing.Point(3, 4);
            this.textBoxTrammingCapacityPerWagon.Name = "textBoxTrammingCapacityPerWagon";
            this.textBoxTrammingCapacityPerWagon.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxTrammingCapacityPerWagon.Size = new System.Drawing.Size(77, 20);
            this.textBoxTrammingCapacityPerWagon.TabIndex = 2;
            this.textBoxTrammingCapacityPerWagon.Tag = null;
            this.textBoxTrammingCapacityPerWagon.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTrammingCapacityPerWagon.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTrammingCapacityPerWagon.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxWagons
            // 
            this.textBoxWagons.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxWagons.Location = new System.Drawing.Point(3, 30);
            this.textBoxWagons.Name = "textBoxWagons";
            this.textBoxWagons.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxWagons.Size = new System.Drawing.Size(77, 20);
            this.textBoxWagons.TabIndex = 3;
            this.textBoxWagons.Tag = null;
            this.textBoxWagons.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxWagons.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxWagons.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelWagons
            // 
            this.labelWagons.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelWagons.Location = new System.Drawing.Point(0, 26);
            this.labelWagons.Name = "labelWagons";
            this.labelWagons.Size = new System.Drawing.Size(168, 26);
            this.labelWagons.TabIndex = 35;
            this.labelWagons.Text = "Wagons";
            this.labelWagons.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PropertyVehicleDefinitionTrain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PropertyVehicleDefinitionTrain";
            this.Size = new System.Drawing.Size(524, 312);
            this.panelLabels.ResumeLayout(false);
            this.panelTextbox.ResumeLayout(false);
            this.panelLabelSpeedBasic2.ResumeLayout(false);
            this.panelValuesSpeeds2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpFull)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownFull)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpEmpty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownEmpty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDecelerationTrain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAccelerationTrain)).EndInit();
            this.panelLabelVehicleSpecific.ResumeLayout(false);
            this.panelValuesVehicleSpecific.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacityPerWagon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxWagons)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
