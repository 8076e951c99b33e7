namespace SimDataStorage.PropertyBoxes {
    public class PropertyAllLoader4Blast : System.Windows.Forms.UserControl {
        private DirtyDelegate DirtyCallback;
        private System.Windows.Forms.Label labelVehicleType;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUp;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDown;
        private System.Windows.Forms.Label labelSpeedFlatAndDown;
        private System.Windows.Forms.Label labelSpeedUp;
        private System.Windows.Forms.Label labelAvail;
        private GraphicVehicle.NameChangeDelegate NameChangeCallback;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel panelLabels;
        private System.Windows.Forms.Label labelDeceleration;
        private System.Windows.Forms.Label labelAcc;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelMake;
        private C1.Win.C1Input.C1NumericEdit textBoxDeceleration;
        private C1.Win.C1Input.C1NumericEdit textBoxAcceleration;
        private System.Windows.Forms.TextBox textBoxMake;
        private System.ComponentModel.Container components;

        public PropertyAllLoader4Blast(GraphicLoader4Blast veh, DirtyDelegate dirtyCallback, System.Windows.Forms.ToolTip toolTip, GraphicVehicle.NameChangeDelegate nameChangeCallback) {
            InitializeComponent();
            DirtyCallback = dirtyCallback;
            NameChangeCallback = nameChangeCallback;
            Init(toolTip);
            LoadData(veh);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Init(System.Windows.Forms.ToolTip toolTip) {
            if (toolTip != null && toolTip.GetToolTip(this) == "") {
                toolTip.SetToolTip(this, "Properties for charger vehicle");
                toolTip.SetToolTip(textBoxMake, "The make or model for the vehicle");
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

        public void SaveData(GraphicLoader4Blast veh) {
            veh.Name = textBoxMake.Text;
            veh.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(System.Convert.ToDouble(textBoxSpeedUp.Value));
            veh.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(System.Convert.ToDouble(textBoxSpeedFlatAndDown.Value));
            veh.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(System.Convert.ToDouble(textBoxAcceleration.Value));
            veh.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(System.Convert.ToDouble(textBoxDeceleration.Value));
        }

        public bool Verify(out string Error) {
            Error = "";
            if (!SimCore.CHelper.Instance.CheckString(textBoxMake.Text)) {
                Error = Error + "Make/model of charger isn't valid!";
            }
            if (Error != "") {
                return false;
            }
            return true;
        }

        private void LoadData(GraphicLoader4Blast veh) {
            textBoxMake.Text = veh.Name;
            labelVehicleType.Text = SyvoLia.Baseclasses.MineVehicle.GetTypeName(veh.Type);
            textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
            textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
            textBoxSpeedUp.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);
        }

        private void ControlValueChanged(object sender, System.EventArgs e) {
            if (sender == (object)textBoxMake && textBoxMake.Text.Length > 0) {
                NameChangeCallback.Invoke(null, textBoxMake.Text);
            }
            DirtyCallback.Invoke();
        }

        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxSpeedUp = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDown = new C1.Win.C1Input.C1NumericEdit();
            this.labelVehicleType = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.textBoxDeceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxAcceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMake = new System.Windows.Forms.TextBox();
            this.panelLabels = new System.Windows.Forms.Panel();
            this.labelAvail = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDown = new System.Windows.Forms.Label();
            this.labelSpeedUp = new System.Windows.Forms.Label();
            this.labelDeceleration = new System.Windows.Forms.Label();
            this.labelAcc = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).BeginInit();
            this.panelLabels.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxSpeedUp);
            this.panel1.Controls.Add(this.textBoxSpeedFlatAndDown);
            this.panel1.Controls.Add(this.labelVehicleType);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.textBoxDeceleration);
            this.panel1.Controls.Add(this.textBoxAcceleration);
            this.panel1.Controls.Add(this.textBoxMake);
            this.panel1.Location = new System.Drawing.Point(176, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panel1.Size = new System.Drawing.Size(125, 298);
            this.panel1.TabIndex = 5;
            // 
            // textBoxSpeedUp
            // 
            this.textBoxSpeedUp.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUp.Location = new System.Drawing.Point(0, 120);
            this.textBoxSpeedUp.Name = "textBoxSpeedUp";
            this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, false, true)});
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
            this.textBoxSpeedFlatAndDown.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, false, true)});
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
            this.labelVehicleType.TabIndex = 13;
            this.labelVehicleType.Text = "Type";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(0, 168);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(77, 26);
            this.button1.TabIndex = 5;
            this.button1.Text = "Edit...";
            this.button1.Visible = false;
            // 
            // textBoxDeceleration
            // 
            this.textBoxDeceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxDeceleration.Location = new System.Drawing.Point(0, 96);
            this.textBoxDeceleration.Name = "textBoxDeceleration";
            this.textBoxDeceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, false, true)});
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
            this.textBoxAcceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, false, true)});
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
            this.panelLabels.Size = new System.Drawing.Size(176, 298);
            this.panelLabels.TabIndex = 6;
            // 
            // labelAvail
            // 
            this.labelAvail.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAvail.Location = new System.Drawing.Point(0, 176);
            this.labelAvail.Name = "labelAvail";
            this.labelAvail.Size = new System.Drawing.Size(176, 26);
            this.labelAvail.TabIndex = 17;
            this.labelAvail.Text = "Availibility";
            this.labelAvail.Visible = false;
            // 
            // labelSpeedFlatAndDown
            // 
            this.labelSpeedFlatAndDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDown.Location = new System.Drawing.Point(0, 150);
            this.labelSpeedFlatAndDown.Name = "labelSpeedFlatAndDown";
            this.labelSpeedFlatAndDown.Size = new System.Drawing.Size(176, 26);
            this.labelSpeedFlatAndDown.TabIndex = 16;
            this.labelSpeedFlatAndDown.Text = "Speed Down and flat (km/h)";
            // 
            // labelSpeedUp
            // 
            this.labelSpeedUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUp.Location = new System.Drawing.Point(0, 124);
            this.labelSpeedUp.Name = "labelSpeedUp";
            this.labelSpeedUp.Size = new System.Drawing.Size(176, 26);
            this.labelSpeedUp.TabIndex = 15;
            this.labelSpeedUp.Text = "Speed Up (km/h)";
            // 
            // labelDeceleration
            // 
            this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeceleration.Location = new System.Drawing.Point(0, 98);
            this.labelDeceleration.Name = "labelDeceleration";
            this.labelDeceleration.Size = new System.Drawing.Size(176, 26);
            this.labelDeceleration.TabIndex = 7;
            this.labelDeceleration.Text = "Deceleration (m/s²)";
            // 
            // labelAcc
            // 
            this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAcc.Location = new System.Drawing.Point(0, 72);
            this.labelAcc.Name = "labelAcc";
            this.labelAcc.Size = new System.Drawing.Size(176, 26);
            this.labelAcc.TabIndex = 5;
            this.labelAcc.Text = "Acceleration (m/s²)";
            // 
            // labelType
            // 
            this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelType.Location = new System.Drawing.Point(0, 46);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(176, 26);
            this.labelType.TabIndex = 2;
            this.labelType.Text = "Type";
            // 
            // labelMake
            // 
            this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMake.Location = new System.Drawing.Point(0, 21);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new System.Drawing.Size(176, 25);
            this.labelMake.TabIndex = 0;
            this.labelMake.Text = "Make";
            // 
            // PropertyAllLoader4Blast
            // 
            this.Controls.Add(this.panelLabels);
            this.Controls.Add(this.panel1);
            this.Name = "PropertyAllLoader4Blast";
            this.Size = new System.Drawing.Size(408, 312);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).EndInit();
            this.panelLabels.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
