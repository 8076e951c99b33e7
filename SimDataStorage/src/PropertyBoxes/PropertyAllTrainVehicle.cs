/*
 * Edits one train vehicle's make, capacity per wagon, wagon count, acceleration, deceleration and
 * two speeds, using a column of labels beside a column of input boxes. The constructor builds the
 * controls, fills the unit-bearing labels from the DataStorage settings, then loads the vehicle
 * and converts its stored values into display units. Every input change goes through
 * ControlValueChanged, which calls the host's dirty callback and, for the make box, its rename
 * callback. Verify checks only the make text, and SaveData converts the box values back and writes
 * them onto the vehicle kept from loading.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimCore;
 

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Reports to its host through two delegates passed to the constructor rather than through
    /// events, so both must be supplied before any edit can be signalled.
    /// </summary>
    public class PropertyAllTrainVehicle : UserControl
    {

        #region Properties

        /// <summary>
        /// Called with no arguments after every change to an input box.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        /// <summary>
        /// Called with a null first argument and the current make text whenever the make box
        /// changes to a non-empty value.
        /// </summary>
        private GraphicVehicle.NameChangeDelegate NameChangeCallback;

        /// <summary>
        /// Set during construction by LoadData. SaveData writes straight into this object, so edits
        /// reach the vehicle only when SaveData runs.
        /// </summary>
        private GraphicTrainVehicle theVehicle;

        private Panel panelLabels;
        private Label labelType;
        private Label labelMake;
        private Panel panelTextbox;
        public Button buttonEditAvailability;
        private C1.Win.C1Input.C1NumericEdit textBoxDeceleration;
        private TextBox textBoxMake;
        private Label labelVehicleType;
        private C1.Win.C1Input.C1NumericEdit textBoxAcceleration;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUp;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDown;

        private Label labelWagons;
        private Label labelAvail;
        private Label labelSpeedFlatAndDown;
        private Label labelSpeedUp;
        private Label labelDeceleration;
        private Label labelAcc;
        /// <summary>
        /// Unlike the other numeric boxes, this one is wired to ValueChanged instead of
        /// TextChanged.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxWagons;
        private C1.Win.C1Input.C1NumericEdit textBoxTrammingCapacityPerWagon;
        private Label labelTrammingCapacityPerWagon;
        private System.ComponentModel.Container components;

        #endregion

        #region Constructors

        public PropertyAllTrainVehicle(GraphicTrainVehicle veh, DirtyDelegate dirtyCallback,
                                  GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {
            // Creates the controls and wires their handlers. Init and LoadData both touch these
            // controls, so this call has to come first.
            InitializeComponent();
            DirtyCallback = dirtyCallback;
            NameChangeCallback = nameChangeCallback;
            Init();
            // Handlers are wired in InitializeComponent, so assigning the boxes in LoadData raises
            // ControlValueChanged; both callbacks must therefore be set before this call.
            LoadData(veh);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes owned components only on an explicit Dispose, and only when the container
            // exists.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        private void Init()
        {
            // Unit labels are filled from the current settings so they match the unit conversions
            // used in LoadData and SaveData.
            labelTrammingCapacityPerWagon.Text = string.Format(DataStorageResource.Label_TrammingCapacityPerWagon_Text, DataStorage.Instance.Settings.SmallWeightString);
            labelAcc.Text = string.Format(DataStorageResource.Label_Acceleration_Text, DataStorage.Instance.Settings.AccelerationString);
            labelDeceleration.Text = string.Format(DataStorageResource.Label_Deceleration_Text, DataStorage.Instance.Settings.AccelerationString);
            labelSpeedUp.Text = string.Format(DataStorageResource.Label_SpeedUp_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelSpeedFlatAndDown.Text = string.Format(DataStorageResource.Label_SpeedFlatAndDown_Text, DataStorage.Instance.Settings.SpeedUnitString);
        }

        /// <summary>
        /// Does no checking of its own and reads the boxes as they stand, so the host needs to call
        /// Verify first if invalid names must be kept out.
        /// </summary>
        public void SaveData()
        {
            // This sets the control's own Name rather than the vehicle's; the vehicle name is only
            // pushed through NameChangeCallback.
            Name = textBoxMake.Text;
            // Each numeric box yields a decimal, which is turned into a double before being
            // converted back to the stored metre-per-second-squared value.
            theVehicle.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(System.Convert.ToDouble(textBoxAcceleration.Value));
            theVehicle.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(System.Convert.ToDouble(textBoxDeceleration.Value));
            // Convert.ToInt32 rounds to the nearest even integer, so a wagon count of 2.5 is saved
            // as 2 and 3.5 as 4.
            theVehicle.Wagons = System.Convert.ToInt32(textBoxWagons.Value);
            // Capacity is stored in whole kilos; the cast truncates toward zero, so a converted
            // 1234.9 kg is saved as 1234.
            theVehicle.TrammingCapacityPerWagon = (int)DataStorage.Instance.Settings.Convert2KilosFromSmallWeight(System.Convert.ToDouble(textBoxTrammingCapacityPerWagon.Value));
            // Speeds are converted back to metres per second, the reverse of
            // ConvertFromMetersPerSecond in LoadData.
            theVehicle.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(System.Convert.ToDouble(textBoxSpeedUp.Value));
            theVehicle.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(System.Convert.ToDouble(textBoxSpeedFlatAndDown.Value));
        }

        /// <summary>
        /// Only the make text is checked; numeric limits are left to the edit boxes, which reject
        /// values below zero. Returns false with a message when the name fails the check.
        /// </summary>
        public bool Verify(out string Error)
        {
            Error = "";
            if (!CHelper.Instance.CheckString(textBoxMake.Text))
            {
                Error += "Make/model of train isn't valid!";
            }
            // An empty Error means no check appended a message.
            if (Error != "") return false;
            return true;
        }

        /// <summary>
        /// Values are stored in SI units and shown in the user's chosen units; SaveData applies the
        /// reverse conversions.
        /// </summary>
        private void LoadData(GraphicTrainVehicle veh)
        {
            theVehicle = veh;
            // This assignment raises ControlValueChanged, so loading a vehicle with a non-empty
            // name already calls the rename callback with that same name and marks the host dirty.
            textBoxMake.Text = veh.Name;
            // The type is shown only as a label, so SaveData never writes it back.
            labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);
            textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
            textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
            // Capacity is held as whole kilos and shown in the chosen small-weight unit.
            textBoxTrammingCapacityPerWagon.Value = DataStorage.Instance.Settings.Convert2SmallWeightFromKilos(veh.TrammingCapacityPerWagon);
            // The wagon count is shown as stored, with no unit conversion.
            textBoxWagons.Value = veh.Wagons;
            textBoxSpeedUp.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);
        }

        #endregion

        #region Events

        /// <summary>
        /// Every edited box ends here and marks the host dirty; the make box also renames the tree
        /// node, but only when non-empty, so clearing it leaves the old node text.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // if the name changed update the node in the treeview
            if (sender == textBoxMake)
                if (textBoxMake.Text.Length > 0) NameChangeCallback(null, textBoxMake.Text);
            // Runs for every sender, including a null sender and the assignments made while
            // loading.
            DirtyCallback();
        }

        private void tableSpeeds_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Passes a null sender, so it only marks the host dirty and never triggers a rename.
            ControlValueChanged(null, null);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Lays out two panels side by side: on the left, labels docked to the top in 26-pixel
        /// steps; on the right, input boxes at fixed positions. Each numeric box gets a lower bound
        /// of zero in its post-validation intervals. The make box and the type label have no
        /// numeric validation.
        /// </summary>
        private void InitializeComponent()
        {
			this.panelLabels = new System.Windows.Forms.Panel();
			this.labelAvail = new System.Windows.Forms.Label();
			this.labelSpeedFlatAndDown = new System.Windows.Forms.Label();
			this.labelSpeedUp = new System.Windows.Forms.Label();
			this.labelDeceleration = new System.Windows.Forms.Label();
			this.labelAcc = new System.Windows.Forms.Label();
			this.labelWagons = new System.Windows.Forms.Label();
			this.labelTrammingCapacityPerWagon = new System.Windows.Forms.Label();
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
			this.textBoxTrammingCapacityPerWagon = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxWagons = new C1.Win.C1Input.C1NumericEdit();
			this.panelLabels.SuspendLayout();
			this.panelTextbox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacityPerWagon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxWagons)).BeginInit();
			this.SuspendLayout();
			// 
			// panelLabels
			// 
			this.panelLabels.Controls.Add(this.labelAvail);
			this.panelLabels.Controls.Add(this.labelSpeedFlatAndDown);
			this.panelLabels.Controls.Add(this.labelSpeedUp);
			this.panelLabels.Controls.Add(this.labelDeceleration);
			this.panelLabels.Controls.Add(this.labelAcc);
			this.panelLabels.Controls.Add(this.labelWagons);
			this.panelLabels.Controls.Add(this.labelTrammingCapacityPerWagon);
			this.panelLabels.Controls.Add(this.labelType);
			this.panelLabels.Controls.Add(this.labelMake);
			this.panelLabels.Location = new System.Drawing.Point(0, 0);
			this.panelLabels.Name = "panelLabels";
			this.panelLabels.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
			this.panelLabels.Size = new System.Drawing.Size(136, 304);
			this.panelLabels.TabIndex = 3;
			// 
			// labelAvail
			// 
			this.labelAvail.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelAvail.Location = new System.Drawing.Point(0, 228);
			this.labelAvail.Name = "labelAvail";
			this.labelAvail.Size = new System.Drawing.Size(136, 26);
			this.labelAvail.TabIndex = 30;
			this.labelAvail.Text = "Availibility";
			this.labelAvail.Visible = false;
			// 
			// labelSpeedFlatAndDown
			// 
			this.labelSpeedFlatAndDown.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSpeedFlatAndDown.Location = new System.Drawing.Point(0, 202);
			this.labelSpeedFlatAndDown.Name = "labelSpeedFlatAndDown";
			this.labelSpeedFlatAndDown.Size = new System.Drawing.Size(136, 26);
			this.labelSpeedFlatAndDown.TabIndex = 29;
			this.labelSpeedFlatAndDown.Text = "Speed down/flat (km/h)";
			// 
			// labelSpeedUp
			// 
			this.labelSpeedUp.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSpeedUp.Location = new System.Drawing.Point(0, 176);
			this.labelSpeedUp.Name = "labelSpeedUp";
			this.labelSpeedUp.Size = new System.Drawing.Size(136, 26);
			this.labelSpeedUp.TabIndex = 28;
			this.labelSpeedUp.Text = "Speed Up (km/h)";
			// 
			// labelDeceleration
			// 
			this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelDeceleration.Location = new System.Drawing.Point(0, 150);
			this.labelDeceleration.Name = "labelDeceleration";
			this.labelDeceleration.Size = new System.Drawing.Size(136, 26);
			this.labelDeceleration.TabIndex = 27;
			this.labelDeceleration.Text = "Deceleration (m/s²)";
			// 
			// labelAcc
			// 
			this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelAcc.Location = new System.Drawing.Point(0, 124);
			this.labelAcc.Name = "labelAcc";
			this.labelAcc.Size = new System.Drawing.Size(136, 26);
			this.labelAcc.TabIndex = 26;
			this.labelAcc.Text = "Acceleration (m/s²)";
			// 
			// labelWagons
			// 
			this.labelWagons.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelWagons.Location = new System.Drawing.Point(0, 98);
			this.labelWagons.Name = "labelWagons";
			this.labelWagons.Size = new System.Drawing.Size(136, 26);
			this.labelWagons.TabIndex = 25;
			this.labelWagons.Text = "Wagons";
			// 
			// labelTrammingCapacityPerWagon
			// 
			this.labelTrammingCapacityPerWagon.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTrammingCapacityPerWagon.Location = new System.Drawing.Point(0, 72);
			this.labelTrammingCapacityPerWagon.Name = "labelTrammingCapacityPerWagon";
			this.labelTrammingCapacityPerWagon.Size = new System.Drawing.Size(136, 26);
			this.labelTrammingCapacityPerWagon.TabIndex = 4;
			this.labelTrammingCapacityPerWagon.Text = "Capacity / wagon (kg):";
			// 
			// labelType
			// 
			this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelType.Location = new System.Drawing.Point(0, 46);
			this.labelType.Name = "labelType";
			this.labelType.Size = new System.Drawing.Size(136, 26);
			this.labelType.TabIndex = 2;
			this.labelType.Text = "Type";
			// 
			// labelMake
			// 
			this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelMake.Location = new System.Drawing.Point(0, 21);
			this.labelMake.Name = "labelMake";
			this.labelMake.Size = new System.Drawing.Size(136, 25);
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
			this.panelTextbox.Controls.Add(this.textBoxTrammingCapacityPerWagon);
			this.panelTextbox.Controls.Add(this.textBoxWagons);
			this.panelTextbox.Location = new System.Drawing.Point(136, 0);
			this.panelTextbox.Name = "panelTextbox";
			this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
			this.panelTextbox.Size = new System.Drawing.Size(297, 304);
			this.panelTextbox.TabIndex = 4;
			// 
			// textBoxSpeedUp
			// 
			this.textBoxSpeedUp.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxSpeedUp.Location = new System.Drawing.Point(0, 168);
			this.textBoxSpeedUp.Name = "textBoxSpeedUp";
			this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxSpeedUp.Size = new System.Drawing.Size(77, 20);
			this.textBoxSpeedUp.TabIndex = 5;
			this.textBoxSpeedUp.Tag = null;
			this.textBoxSpeedUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSpeedUp.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxSpeedUp.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxSpeedFlatAndDown
			// 
			this.textBoxSpeedFlatAndDown.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxSpeedFlatAndDown.Location = new System.Drawing.Point(0, 192);
			this.textBoxSpeedFlatAndDown.Name = "textBoxSpeedFlatAndDown";
			this.textBoxSpeedFlatAndDown.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxSpeedFlatAndDown.Size = new System.Drawing.Size(77, 20);
			this.textBoxSpeedFlatAndDown.TabIndex = 6;
			this.textBoxSpeedFlatAndDown.Tag = null;
			this.textBoxSpeedFlatAndDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSpeedFlatAndDown.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxSpeedFlatAndDown.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelVehicleType
			// 
			this.labelVehicleType.Location = new System.Drawing.Point(0, 48);
			this.labelVehicleType.Name = "labelVehicleType";
			this.labelVehicleType.Size = new System.Drawing.Size(96, 19);
			this.labelVehicleType.TabIndex = 12;
			this.labelVehicleType.Text = "Type";
			// 
			// buttonEditAvailability
			// 
			this.buttonEditAvailability.Location = new System.Drawing.Point(0, 224);
			this.buttonEditAvailability.Name = "buttonEditAvailability";
			this.buttonEditAvailability.Size = new System.Drawing.Size(77, 26);
			this.buttonEditAvailability.TabIndex = 7;
			this.buttonEditAvailability.Text = "Edit...";
			this.buttonEditAvailability.Visible = false;
			// 
			// textBoxDeceleration
			// 
			this.textBoxDeceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
			this.textBoxDeceleration.Location = new System.Drawing.Point(0, 144);
			this.textBoxDeceleration.Name = "textBoxDeceleration";
			this.textBoxDeceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxDeceleration.Size = new System.Drawing.Size(77, 20);
			this.textBoxDeceleration.TabIndex = 4;
			this.textBoxDeceleration.Tag = null;
			this.textBoxDeceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxDeceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxDeceleration.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxAcceleration
			// 
			this.textBoxAcceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
			this.textBoxAcceleration.Location = new System.Drawing.Point(0, 120);
			this.textBoxAcceleration.Name = "textBoxAcceleration";
			this.textBoxAcceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxAcceleration.Size = new System.Drawing.Size(77, 20);
			this.textBoxAcceleration.TabIndex = 3;
			this.textBoxAcceleration.Tag = null;
			this.textBoxAcceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAcceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxAcceleration.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxMake
			// 
			this.textBoxMake.Location = new System.Drawing.Point(0, 22);
			this.textBoxMake.Name = "textBoxMake";
			this.textBoxMake.Size = new System.Drawing.Size(96, 20);
			this.textBoxMake.TabIndex = 0;
			this.textBoxMake.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxTrammingCapacityPerWagon
			// 
			this.textBoxTrammingCapacityPerWagon.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxTrammingCapacityPerWagon.Location = new System.Drawing.Point(0, 72);
			this.textBoxTrammingCapacityPerWagon.Name = "textBoxTrammingCapacityPerWagon";
			this.textBoxTrammingCapacityPerWagon.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxTrammingCapacityPerWagon.Size = new System.Drawing.Size(77, 20);
			this.textBoxTrammingCapacityPerWagon.TabIndex = 1;
			this.textBoxTrammingCapacityPerWagon.Tag = null;
			this.textBoxTrammingCapacityPerWagon.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxTrammingCapacityPerWagon.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxTrammingCapacityPerWagon.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxWagons
			// 
			this.textBoxWagons.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxWagons.Location = new System.Drawing.Point(0, 96);
			this.textBoxWagons.Name = "textBoxWagons";
			this.textBoxWagons.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxWagons.Size = new System.Drawing.Size(77, 20);
			this.textBoxWagons.TabIndex = 2;
			this.textBoxWagons.Tag = null;
			this.textBoxWagons.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxWagons.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxWagons.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// PropertyAllTrainVehicle
			// 
			this.Controls.Add(this.panelTextbox);
			this.Controls.Add(this.panelLabels);
			this.Name = "PropertyAllTrainVehicle";
			this.Size = new System.Drawing.Size(436, 312);
			this.panelLabels.ResumeLayout(false);
			this.panelTextbox.ResumeLayout(false);
			this.panelTextbox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacityPerWagon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxWagons)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

    }
}
