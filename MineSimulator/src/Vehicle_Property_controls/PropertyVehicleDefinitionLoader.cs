/*
 * Provides a WinForms panel for editing the loader-specific settings of a mine vehicle:
 * acceleration, deceleration, bucket capacity, an easy-speed switch with four single speeds, and a
 * table of speeds by uphill gradient. PrintData reads TheVehicle as a LoaderVehicle, converts its
 * stored metre, second and kilo values into the display units held by ModelData.Settings, and
 * fills the controls. SaveData does the reverse, writing the same values back to the vehicle after
 * the base has saved the shared fields. Init sets tooltips, unit-bearing label texts and the fixed
 * grid headers. Every edit is routed through ControlValueChanged, and the checkbox handler
 * switches between the easy-speed boxes and the gradient table.
 */
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using NETFlexGrid;
using SyvoLia.Baseclasses;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator.Vehicle_Property_controls {
    /// <summary>
    /// Places its rows inside the base panels panelLabels and panelTextbox, and adds
    /// panelAdvancedSpeeds beside them to hold the gradient table.
    /// </summary>
    public class PropertyVehicleDefinitionLoader : PropertyVehicleDefinitionBase {
        #region Fields

        private Panel panelLabelSpeedBasic2;
        private Panel panelValuesSpeeds2;
        private Panel panelLabelVehicleSpecific;
        private Panel panelValuesVehicleSpecific;
        private Label labelBucketSize;
        /// <summary>
        /// Holds the bucket size in the settings' small weight unit; SaveData stores it in kilos as
        /// TrammingCapacity.
        /// </summary>
        private C1NumericEdit textBoxBucketSize;
        private Label labelSpeedFlatAndDownFull;
        private Label labelSpeedUpFull;
        private Label labelSpeedFlatAndDownEmpty;
        private Label labelSpeedUpEmpty;
        private Label labelUseEasySpeed;
        private Label labelDecelerationLoader;
        private Label labelAccelerationLoader;
        private C1NumericEdit textBoxSpeedUpFull;
        private C1NumericEdit textBoxSpeedFlatAndDownFull;
        private CheckBox checkBoxUseEasySpeed;
        private C1NumericEdit textBoxSpeedUpEmpty;
        private C1NumericEdit textBoxSpeedFlatAndDownEmpty;
        private C1NumericEdit textBoxDecelerationLoader;
        private C1NumericEdit textBoxAccelerationLoader;
        private Panel panelAdvancedSpeeds;
        private Label labelSpeed;
        /// <summary>
        /// Has eleven rows set in InitializeComponent; GetSpeeds and PrintData reach its editable
        /// cells by adding Rows.Fixed and Cols.Fixed to the array indices.
        /// </summary>
        private NETFlexGrid.NETFlexGrid tableSpeeds;

        #endregion Fields
        #region Constructors (2)

        /// <summary>
        /// Builds the controls without passing a vehicle, model data or rename callback to the
        /// base.
        /// </summary>
        public PropertyVehicleDefinitionLoader() {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the vehicle, model data and rename callback to the base before the controls are
        /// created.
        /// </summary>
        public PropertyVehicleDefinitionLoader(MineVehicle veh, ModelDataHolder modelData, ModelDataHolder.VehicleChangedNameDelegate nameChangeCallback)
            : base(veh, modelData, nameChangeCallback) {
            InitializeComponent();
        }

        #endregion Constructors
        #region Methods

        // Public Methods

        public override void SaveData(MineVehicle veh) {
            // The base writes the shared vehicle fields first, and the loader-specific values are
            // written after it.
            base.SaveData(veh);

            // The cast throws InvalidCastException if the vehicle passed in is not a
            // LoaderVehicle; this panel assumes only loaders reach it.
            LoaderVehicle loader = (LoaderVehicle)veh;

            // Both the speed table and the easy speeds are saved whatever the checkbox state, so
            // switching modes later keeps the other set of values.
            double[,] speeds = GetSpeeds();
            loader.SetSpeeds(speeds);

            // Both rates are entered in distance per second squared in the display unit and stored
            // in metres per second squared.
            loader.Acceleration = ModelData.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAccelerationLoader.Value));
            loader.Deceleration = ModelData.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDecelerationLoader.Value));
            // The converted weight is truncated toward zero by the int cast, so a fractional kilo
            // value is dropped rather than rounded.
            loader.TrammingCapacity = (int)ModelData.Settings.Convert2KilosFromSmallWeight(Convert.ToDouble(textBoxBucketSize.Value));
            loader.UseEasySpeed = checkBoxUseEasySpeed.Checked;

            // The empty speeds go to the shared MineVehicle properties, while the loaded speeds go
            // to the properties that only LoaderVehicle has.
            veh.SpeedUp = ModelData.Settings.Convert2MetersPerSecond((Convert.ToDouble(textBoxSpeedUpEmpty.Value)));
            veh.SpeedFlatAndDown = ModelData.Settings.Convert2MetersPerSecond((Convert.ToDouble(textBoxSpeedFlatAndDownEmpty.Value)));

            loader.SpeedUpLoaded = ModelData.Settings.Convert2MetersPerSecond((Convert.ToDouble(textBoxSpeedUpFull.Value)));
            loader.SpeedFlatAndDownLoaded = ModelData.Settings.Convert2MetersPerSecond((Convert.ToDouble(textBoxSpeedFlatAndDownFull.Value)));
        }

        // Private Methods

        private double[,] GetSpeeds() {
            // One fixed header row and one fixed label column are left out, so a 11x3 grid yields
            // a 10x2 array: ten gradient rows by empty and loaded columns.
            double[,] speeds = new double[tableSpeeds.Rows.Count - 1, tableSpeeds.Cols.Count - 1];

            // Each array cell is read from the grid cell shifted by the fixed offsets. For
            // example, speeds[0,1] comes from grid cell [1,2], the loaded speed at zero gradient.
            for (int row = 0; row < speeds.GetLength(0); row++) {
                for (int col = 0; col < speeds.GetLength(1); col++) {
                    if (tableSpeeds[tableSpeeds.Rows.Fixed + row, tableSpeeds.Cols.Fixed + col] != null) {
                        speeds[row, col] = ModelData.Settings.Convert2MetersPerSecond(Convert.ToDouble(tableSpeeds[tableSpeeds.Rows.Fixed + row, tableSpeeds.Cols.Fixed + col]));
                    } else {
                        // A cell that was never filled, or was cleared, reads as null and is
                        // stored as a zero speed without conversion.
                        speeds[row, col] = 0;
                    }
                }
            }
            return speeds;
        }

        /// <summary>
        /// The base setup runs first, and then the labels and grid headers are adapted to the
        /// current unit settings.
        /// </summary>
        protected override void Init() {
            base.Init();

            // The empty tooltip check keeps tooltips from being set again when Init runs more than
            // once on the same control.
            if (toolTip != null && toolTip.GetToolTip(this) == "") {
                toolTip.SetToolTip(this, "Properties for loader vehicle");
                toolTip.SetToolTip(textBoxBucketSize, "The size of the box");
                toolTip.SetToolTip(textBoxAccelerationLoader, "Acceleration");
                toolTip.SetToolTip(textBoxDecelerationLoader, "Deceleration");
                toolTip.SetToolTip(checkBoxUseEasySpeed, "Check this to enter easy speed settings");
                toolTip.SetToolTip(tableSpeeds, "The speeds for different uphill gradients,both for loaded and empty.");
                toolTip.SetToolTip(textBoxSpeedUpEmpty, "Maximum speed uphill");
                toolTip.SetToolTip(textBoxSpeedFlatAndDownEmpty, "Maximum speed downhill or flat");
            }

            // The designer label texts, such as km/h or m³, are replaced here by format resources
            // filled with the current unit strings, so the labels follow the unit settings each
            // time Init runs.
            labelBucketSize.Text = string.Format(MineSim.Label_BucketSize_Text, ModelData.Settings.SmallWeightString);
            labelSpeed.Text = string.Format(MineSim.Label_Speed_Text, ModelData.Settings.SpeedUnitString);

            labelAccelerationLoader.Text = string.Format(MineSim.Label_Acceleration_Text, ModelData.Settings.AccelerationString);
            labelDecelerationLoader.Text = string.Format(MineSim.Label_Deceleration_Text, ModelData.Settings.AccelerationString);
            labelSpeedFlatAndDownEmpty.Text = string.Format(MineSim.Label_SpeedFlatAndDownEmpty, ModelData.Settings.SpeedUnitString);
            labelSpeedUpEmpty.Text = string.Format(MineSim.Label_SpeedUpEmpty, ModelData.Settings.SpeedUnitString);
            labelSpeedFlatAndDownFull.Text = string.Format(MineSim.Label_SpeedFlatAndDownFull, ModelData.Settings.SpeedUnitString);
            labelSpeedUpFull.Text = string.Format(MineSim.Label_SpeedUpFull, ModelData.Settings.SpeedUnitString);

            // Row labels must stay in the same order as the rows of the array that
            // LoaderVehicle.GetSpeeds returns, since PrintData and GetSpeeds map cells by position
            // only.
            tableSpeeds[0, 0] = "Gradient (%)";
            // The header column order matches the array columns: grid column 1 maps to speeds
            // column 0 (empty), and grid column 2 maps to speeds column 1 (loaded).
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
            // The gradient labels in fixed column 0 are aligned left, while the speed cells keep
            // the grid's default alignment.
            tableSpeeds.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
            // Called after filling the header cells so the grid refreshes for the new labels.
            tableSpeeds.OnRowColChanged(0);
        }

        /// <summary>
        /// Fills every control from TheVehicle, converting stored values into display units. It is
        /// the inverse of SaveData.
        /// </summary>
        protected override void PrintData() {
            base.PrintData();

            // The same LoaderVehicle cast as SaveData; the stored vehicle must be a loader.
            LoaderVehicle loaderVeh = (LoaderVehicle)TheVehicle;

            textBoxAccelerationLoader.Value = ModelData.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(loaderVeh.Acceleration);
            textBoxDecelerationLoader.Value = ModelData.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(loaderVeh.Deceleration);
            // The weight is converted back from whole kilos, so any fraction dropped by the int
            // cast in SaveData does not return.
            textBoxBucketSize.Value = ModelData.Settings.Convert2SmallWeightFromKilos(loaderVeh.TrammingCapacity);
            // WinForms raises CheckedChanged only when the value actually changes. When a vehicle
            // without easy speeds is loaded into an unchecked box, the handler does not run, and
            // the designer visibility, with the table shown and the boxes hidden, stays in place.
            checkBoxUseEasySpeed.Checked = loaderVeh.UseEasySpeed;

            textBoxSpeedUpEmpty.Value = ModelData.Settings.ConvertFromMetersPerSecond(loaderVeh.SpeedUp);
            textBoxSpeedFlatAndDownEmpty.Value = ModelData.Settings.ConvertFromMetersPerSecond(loaderVeh.SpeedFlatAndDown);
            textBoxSpeedUpFull.Value = ModelData.Settings.ConvertFromMetersPerSecond(loaderVeh.SpeedUpLoaded);
            textBoxSpeedFlatAndDownFull.Value = ModelData.Settings.ConvertFromMetersPerSecond(loaderVeh.SpeedFlatAndDownLoaded);

            double[,] speeds = loaderVeh.GetSpeeds();
            // The loop bounds come from the vehicle's array, not the grid, so an array larger than
            // the ten by two editable cells would index past the grid.
            for (int row = 0; row < speeds.GetLength(0); row++) {
                for (int col = 0; col < speeds.GetLength(1); col++) {
                    tableSpeeds[tableSpeeds.Rows.Fixed + row, tableSpeeds.Cols.Fixed + col] = ModelData.Settings.ConvertFromMetersPerSecond(speeds[row, col]);
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base handler. It is still the target wired to TextChanged on each of
        /// the seven numeric boxes in InitializeComponent.
        /// </summary>
        protected override void ControlValueChanged(object sender, EventArgs e) {
            base.ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Raised both by the user and when PrintData sets Checked, so loading a vehicle also marks
        /// a change and sets which speed inputs are shown.
        /// </summary>
        private void checkBoxUseEasySpeed_CheckedChanged(object sender, EventArgs e) {
            ControlValueChanged(sender, e);
            // The change is reported before the visibility swap, so the base sees it whichever
            // speed input ends up visible.
            bool value = checkBoxUseEasySpeed.Checked;
            // The easy speed boxes and the speed table are shown in turn, never together; only the
            // checkbox state decides which one is visible.
            labelSpeedFlatAndDownEmpty.Visible = value;
            labelSpeedUpEmpty.Visible = value;
            textBoxSpeedUpEmpty.Visible = value;
            textBoxSpeedFlatAndDownEmpty.Visible = value;
            labelSpeedFlatAndDownFull.Visible = value;
            labelSpeedUpFull.Visible = value;
            textBoxSpeedUpFull.Visible = value;
            textBoxSpeedFlatAndDownFull.Visible = value;
            labelSpeed.Visible = !value;
            tableSpeeds.Visible = !value;
        }

        /// <summary>
        /// Every grid cell edit flags the panel as changed, including edits made by PrintData
        /// filling the table.
        /// </summary>
        private void tableSpeeds_CellChanged(object sender, RowColEventArgs e) {
            ControlValueChanged(sender, e);
        }

        #endregion Methods

        #region Designer
        /// <summary>
        /// Owns the designer components, which are released in Dispose.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Disposes the designer container only when called with disposing true, then lets the base
        /// release the control and its children.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                {
                    components.Dispose();

                }
            base.Dispose(disposing);
        }

    #region Designer generated code

        /// <summary>
        /// Lays out the loader rows inside the base's panelLabels and panelTextbox, and hides the
        /// base's panelLabelsSpeedBasic and panelValuesSpeedsBasic, which this panel's own speed
        /// rows replace. It docks panelAdvancedSpeeds to fill the remaining width, wires the
        /// handlers, and gives each numeric box a post-validation interval. The easy-speed boxes
        /// and their labels start hidden, which matches an unchecked checkbox.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyVehicleDefinitionLoader));
            this.panelLabelSpeedBasic2 = new System.Windows.Forms.Panel();
            this.labelSpeedFlatAndDownFull = new System.Windows.Forms.Label();
            this.labelSpeedUpFull = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDownEmpty = new System.Windows.Forms.Label();
            this.labelSpeedUpEmpty = new System.Windows.Forms.Label();
            this.labelUseEasySpeed = new System.Windows.Forms.Label();
            this.labelDecelerationLoader = new System.Windows.Forms.Label();
            this.labelAccelerationLoader = new System.Windows.Forms.Label();
            this.panelValuesSpeeds2 = new System.Windows.Forms.Panel();
            this.textBoxSpeedUpFull = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDownFull = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUseEasySpeed = new System.Windows.Forms.CheckBox();
            this.textBoxSpeedUpEmpty = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDownEmpty = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxDecelerationLoader = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxAccelerationLoader = new C1.Win.C1Input.C1NumericEdit();
            this.panelLabelVehicleSpecific = new System.Windows.Forms.Panel();
            this.labelBucketSize = new System.Windows.Forms.Label();
            this.panelValuesVehicleSpecific = new System.Windows.Forms.Panel();
            this.textBoxBucketSize = new C1.Win.C1Input.C1NumericEdit();
            this.panelAdvancedSpeeds = new System.Windows.Forms.Panel();
            this.tableSpeeds = new NETFlexGrid.NETFlexGrid();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.panelLabels.SuspendLayout();
            this.panelTextbox.SuspendLayout();
            this.panelLabelSpeedBasic2.SuspendLayout();
            this.panelValuesSpeeds2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpFull)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownFull)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpEmpty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownEmpty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDecelerationLoader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAccelerationLoader)).BeginInit();
            this.panelLabelVehicleSpecific.SuspendLayout();
            this.panelValuesVehicleSpecific.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBucketSize)).BeginInit();
            this.panelAdvancedSpeeds.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tableSpeeds)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLabelsSpeedBasic
            // 
            this.panelLabelsSpeedBasic.Location = new System.Drawing.Point(0, 289);
            this.panelLabelsSpeedBasic.Visible = false;
            // 
            // panelValuesSpeedsBasic
            // 
            this.panelValuesSpeedsBasic.Location = new System.Drawing.Point(0, 289);
            this.panelValuesSpeedsBasic.Size = new System.Drawing.Size(126, 104);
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
            this.panelTextbox.Size = new System.Drawing.Size(126, 312);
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
            this.panelLabelSpeedBasic2.Controls.Add(this.labelUseEasySpeed);
            this.panelLabelSpeedBasic2.Controls.Add(this.labelDecelerationLoader);
            this.panelLabelSpeedBasic2.Controls.Add(this.labelAccelerationLoader);
            this.panelLabelSpeedBasic2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLabelSpeedBasic2.Location = new System.Drawing.Point(0, 97);
            this.panelLabelSpeedBasic2.Name = "panelLabelSpeedBasic2";
            this.panelLabelSpeedBasic2.Size = new System.Drawing.Size(168, 192);
            this.panelLabelSpeedBasic2.TabIndex = 5;
            // 
            // labelSpeedFlatAndDownFull
            // 
            this.labelSpeedFlatAndDownFull.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDownFull.Location = new System.Drawing.Point(0, 156);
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
            this.labelSpeedUpFull.Location = new System.Drawing.Point(0, 130);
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
            this.labelSpeedFlatAndDownEmpty.Location = new System.Drawing.Point(0, 104);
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
            this.labelSpeedUpEmpty.Location = new System.Drawing.Point(0, 78);
            this.labelSpeedUpEmpty.Name = "labelSpeedUpEmpty";
            this.labelSpeedUpEmpty.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedUpEmpty.TabIndex = 30;
            this.labelSpeedUpEmpty.Text = "Speed up empty (km/h)";
            this.labelSpeedUpEmpty.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSpeedUpEmpty.Visible = false;
            // 
            // labelUseEasySpeed
            // 
            this.labelUseEasySpeed.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelUseEasySpeed.Location = new System.Drawing.Point(0, 52);
            this.labelUseEasySpeed.Name = "labelUseEasySpeed";
            this.labelUseEasySpeed.Size = new System.Drawing.Size(168, 26);
            this.labelUseEasySpeed.TabIndex = 29;
            this.labelUseEasySpeed.Text = "Use easy speeds";
            this.labelUseEasySpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelDecelerationLoader
            // 
            this.labelDecelerationLoader.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDecelerationLoader.Location = new System.Drawing.Point(0, 26);
            this.labelDecelerationLoader.Name = "labelDecelerationLoader";
            this.labelDecelerationLoader.Size = new System.Drawing.Size(168, 26);
            this.labelDecelerationLoader.TabIndex = 28;
            this.labelDecelerationLoader.Text = "Deceleration (m/s²)";
            this.labelDecelerationLoader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAccelerationLoader
            // 
            this.labelAccelerationLoader.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAccelerationLoader.Location = new System.Drawing.Point(0, 0);
            this.labelAccelerationLoader.Name = "labelAccelerationLoader";
            this.labelAccelerationLoader.Size = new System.Drawing.Size(168, 26);
            this.labelAccelerationLoader.TabIndex = 27;
            this.labelAccelerationLoader.Text = "Acceleration (m/s²)";
            this.labelAccelerationLoader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelValuesSpeeds2
            // 
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedUpFull);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedFlatAndDownFull);
            this.panelValuesSpeeds2.Controls.Add(this.checkBoxUseEasySpeed);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedUpEmpty);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedFlatAndDownEmpty);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxDecelerationLoader);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxAccelerationLoader);
            this.panelValuesSpeeds2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelValuesSpeeds2.Location = new System.Drawing.Point(0, 97);
            this.panelValuesSpeeds2.Name = "panelValuesSpeeds2";
            this.panelValuesSpeeds2.Size = new System.Drawing.Size(126, 192);
            this.panelValuesSpeeds2.TabIndex = 5;
            // 
            // textBoxSpeedUpFull
            // 
            this.textBoxSpeedUpFull.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUpFull.Location = new System.Drawing.Point(3, 134);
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
            this.textBoxSpeedUpFull.Visible = false;
            this.textBoxSpeedUpFull.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedUpFull.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedFlatAndDownFull
            // 
            this.textBoxSpeedFlatAndDownFull.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedFlatAndDownFull.Location = new System.Drawing.Point(3, 160);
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
            this.textBoxSpeedFlatAndDownFull.Visible = false;
            this.textBoxSpeedFlatAndDownFull.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDownFull.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUseEasySpeed
            // 
            this.checkBoxUseEasySpeed.Location = new System.Drawing.Point(3, 54);
            this.checkBoxUseEasySpeed.Name = "checkBoxUseEasySpeed";
            this.checkBoxUseEasySpeed.Size = new System.Drawing.Size(24, 24);
            this.checkBoxUseEasySpeed.TabIndex = 20;
            this.checkBoxUseEasySpeed.CheckedChanged += new System.EventHandler(this.checkBoxUseEasySpeed_CheckedChanged);
            // 
            // textBoxSpeedUpEmpty
            // 
            this.textBoxSpeedUpEmpty.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUpEmpty.Location = new System.Drawing.Point(3, 82);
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
            this.textBoxSpeedUpEmpty.Visible = false;
            this.textBoxSpeedUpEmpty.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedUpEmpty.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedFlatAndDownEmpty
            // 
            this.textBoxSpeedFlatAndDownEmpty.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedFlatAndDownEmpty.Location = new System.Drawing.Point(3, 108);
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
            this.textBoxSpeedFlatAndDownEmpty.Visible = false;
            this.textBoxSpeedFlatAndDownEmpty.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDownEmpty.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxDecelerationLoader
            // 
            this.textBoxDecelerationLoader.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxDecelerationLoader.Location = new System.Drawing.Point(3, 30);
            this.textBoxDecelerationLoader.Name = "textBoxDecelerationLoader";
            this.textBoxDecelerationLoader.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                0,
                                0,
                                0,
                                0}), null, false, true)});
            this.textBoxDecelerationLoader.Size = new System.Drawing.Size(77, 20);
            this.textBoxDecelerationLoader.TabIndex = 19;
            this.textBoxDecelerationLoader.Tag = null;
            this.textBoxDecelerationLoader.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDecelerationLoader.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDecelerationLoader.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxAccelerationLoader
            // 
            this.textBoxAccelerationLoader.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxAccelerationLoader.Location = new System.Drawing.Point(3, 4);
            this.textBoxAccelerationLoader.Name = "textBoxAccelerationLoader";
            this.textBoxAccelerationLoader.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                0,
                                0,
                                0,
                                0}), null, false, true)});
            this.textBoxAccelerationLoader.Size = new System.Drawing.Size(77, 20);
            this.textBoxAccelerationLoader.TabIndex = 18;
            this.textBoxAccelerationLoader.Tag = null;
            this.textBoxAccelerationLoader.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAccelerationLoader.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAccelerationLoader.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelLabelVehicleSpecific
            // 
            this.panelLabelVehicleSpecific.Controls.Add(this.labelBucketSize);
            this.panelLabelVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLabelVehicleSpecific.Location = new System.Drawing.Point(0, 71);
            this.panelLabelVehicleSpecific.Name = "panelLabelVehicleSpecific";
            this.panelLabelVehicleSpecific.Size = new System.Drawing.Size(168, 26);
            this.panelLabelVehicleSpecific.TabIndex = 6;
            // 
            // labelBucketSize
            // 
            this.labelBucketSize.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBucketSize.Location = new System.Drawing.Point(0, 0);
            this.labelBucketSize.Name = "labelBucketSize";
            this.labelBucketSize.Size = new System.Drawing.Size(168, 26);
            this.labelBucketSize.TabIndex = 5;
            this.labelBucketSize.Text = "Bucket Size (m³)";
            this.labelBucketSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelValuesVehicleSpecific
            // 
            this.panelValuesVehicleSpecific.Controls.Add(this.textBoxBucketSize);
            this.panelValuesVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelValuesVehicleSpecific.Location = new System.Drawing.Point(0, 71);
            this.panelValuesVehicleSpecific.Name = "panelValuesVehicleSpecific";
            this.panelValuesVehicleSpecific.Size = new System.Drawing.Size(126, 26);
            this.panelValuesVehicleSpecific.TabIndex = 6;
            // 
            // textBoxBucketSize
            // 
            this.textBoxBucketSize.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxBucketSize.Location = new System.Drawing.Point(3, 4);
            this.textBoxBucketSize.Name = "textBoxBucketSize";
            this.textBoxBucketSize.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                0,
                                0,
                                0,
                                0}), null, false, true)});
            this.textBoxBucketSize.Size = new System.Drawing.Size(77, 20);
            this.textBoxBucketSize.TabIndex = 2;
            this.textBoxBucketSize.Tag = null;
            this.textBoxBucketSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBucketSize.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxBucketSize.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelAdvancedSpeeds
            // 
            this.panelAdvancedSpeeds.Controls.Add(this.tableSpeeds);
            this.panelAdvancedSpeeds.Controls.Add(this.labelSpeed);
            this.panelAdvancedSpeeds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAdvancedSpeeds.Location = new System.Drawing.Point(294, 0);
            this.panelAdvancedSpeeds.Name = "panelAdvancedSpeeds";
            this.panelAdvancedSpeeds.Size = new System.Drawing.Size(230, 312);
            this.panelAdvancedSpeeds.TabIndex = 5;
            // 
            // tableSpeeds
            // 
            this.tableSpeeds.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.tableSpeeds.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.tableSpeeds.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.tableSpeeds.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.tableSpeeds.AutoAdjustSize = false;
            this.tableSpeeds.AutoClipboard = true;
            this.tableSpeeds.ColumnInfo = "3,1,0,0,0,90,Columns:0{Width:80;}\t1{Width:52;}\t2{Width:52;}\t";
            this.tableSpeeds.EnableContextMenu = true;
            this.tableSpeeds.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tableSpeeds.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.tableSpeeds.Location = new System.Drawing.Point(8, 60);
            this.tableSpeeds.Name = "tableSpeeds";
            this.tableSpeeds.Rows.Count = 11;
            this.tableSpeeds.Rows.DefaultSize = 19;
            this.tableSpeeds.Size = new System.Drawing.Size(205, 191);
            this.tableSpeeds.StyleInfo = resources.GetString("tableSpeeds.StyleInfo");
            this.tableSpeeds.TabIndex = 17;
            this.tableSpeeds.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.tableSpeeds_CellChanged);
            // 
            // labelSpeed
            // 
            this.labelSpeed.Location = new System.Drawing.Point(8, 26);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(168, 32);
            this.labelSpeed.TabIndex = 16;
            this.labelSpeed.Text = "Speeds (km/h)";
            // 
            // PropertyVehicleDefinitionLoader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelAdvancedSpeeds);
            this.Name = "PropertyVehicleDefinitionLoader";
            this.Size = new System.Drawing.Size(524, 312);
            this.Controls.SetChildIndex(this.panelLabels, 0);
            this.Controls.SetChildIndex(this.panelTextbox, 0);
            this.Controls.SetChildIndex(this.panelAdvancedSpeeds, 0);
            this.panelLabels.ResumeLayout(false);
            this.panelTextbox.ResumeLayout(false);
            this.panelLabelSpeedBasic2.ResumeLayout(false);
            this.panelValuesSpeeds2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpFull)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownFull)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpEmpty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownEmpty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDecelerationLoader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAccelerationLoader)).EndInit();
            this.panelLabelVehicleSpecific.ResumeLayout(false);
            this.panelValuesVehicleSpecific.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBucketSize)).EndInit();
            this.panelAdvancedSpeeds.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tableSpeeds)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

    }
}
