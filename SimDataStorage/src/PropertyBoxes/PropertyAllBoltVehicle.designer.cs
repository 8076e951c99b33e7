namespace SimDataStorage.PropertyBoxes {
    partial class PropertyAllBoltVehicle {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.panelLabels = new System.Windows.Forms.Panel();
            this.labelAvail = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDown = new System.Windows.Forms.Label();
            this.labelSpeedUp = new System.Windows.Forms.Label();
            this.labelDeceleration = new System.Windows.Forms.Label();
            this.labelAcc = new System.Windows.Forms.Label();
            this.labelFeatures = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.panelTextbox = new System.Windows.Forms.Panel();
            this.comboBoxFeatures = new System.Windows.Forms.ComboBox();
            this.labelVehicleType = new System.Windows.Forms.Label();
            this.buttonEditAvailability = new System.Windows.Forms.Button();
            this.textBoxDeceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxAcceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMake = new System.Windows.Forms.TextBox();
            this.textBoxSpeedUp = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDown = new C1.Win.C1Input.C1NumericEdit();
            this.panelLabels.SuspendLayout();
            this.panelTextbox.SuspendLayout();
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
            this.panelLabels.Controls.Add(this.labelFeatures);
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
            this.labelAvail.Location = new System.Drawing.Point(0, 202);
            this.labelAvail.Name = "labelAvail";
            this.labelAvail.Size = new System.Drawing.Size(168, 26);
            this.labelAvail.TabIndex = 13;
            this.labelAvail.Text = "Availibility";
            this.labelAvail.Visible = false;
            // 
            // labelSpeedFlatAndDown
            // 
            this.labelSpeedFlatAndDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDown.Location = new System.Drawing.Point(0, 176);
            this.labelSpeedFlatAndDown.Name = "labelSpeedFlatAndDown";
            this.labelSpeedFlatAndDown.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedFlatAndDown.TabIndex = 12;
            this.labelSpeedFlatAndDown.Text = "Speed Down and flat (km/h)";
            // 
            // labelSpeedUp
            // 
            this.labelSpeedUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUp.Location = new System.Drawing.Point(0, 150);
            this.labelSpeedUp.Name = "labelSpeedUp";
            this.labelSpeedUp.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedUp.TabIndex = 11;
            this.labelSpeedUp.Text = "Speed Up (km/h)";
            // 
            // labelDeceleration
            // 
            this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeceleration.Location = new System.Drawing.Point(0, 124);
            this.labelDeceleration.Name = "labelDeceleration";
            this.labelDeceleration.Size = new System.Drawing.Size(168, 26);
            this.labelDeceleration.TabIndex = 7;
            this.labelDeceleration.Text = "Deceleration (m/s²)";
            // 
            // labelAcc
            // 
            this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAcc.Location = new System.Drawing.Point(0, 98);
            this.labelAcc.Name = "labelAcc";
            this.labelAcc.Size = new System.Drawing.Size(168, 26);
            this.labelAcc.TabIndex = 5;
            this.labelAcc.Text = "Acceleration (m/s²)";
            // 
            // labelFeatures
            // 
            this.labelFeatures.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelFeatures.Location = new System.Drawing.Point(0, 72);
            this.labelFeatures.Name = "labelFeatures";
            this.labelFeatures.Size = new System.Drawing.Size(168, 26);
            this.labelFeatures.TabIndex = 3;
            this.labelFeatures.Text = "Features";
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
            this.panelTextbox.Controls.Add(this.comboBoxFeatures);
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
            // comboBoxFeatures
            // 
            this.comboBoxFeatures.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFeatures.Items.AddRange(new object[] {
            "Bolting",
            "Bolting&drilling",
            "All",
            "Screening"});
            this.comboBoxFeatures.Location = new System.Drawing.Point(0, 72);
            this.comboBoxFeatures.Name = "comboBoxFeatures";
            this.comboBoxFeatures.Size = new System.Drawing.Size(121, 21);
            this.comboBoxFeatures.TabIndex = 1;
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
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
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
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
            this.textBoxAcceleration.Size = new System.Drawing.Size(77, 20);
            this.textBoxAcceleration.TabIndex = 2;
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
            // textBoxSpeedUp
            // 
            this.textBoxSpeedUp.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUp.Location = new System.Drawing.Point(0, 144);
            this.textBoxSpeedUp.Name = "textBoxSpeedUp";
            this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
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
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
            this.textBoxSpeedFlatAndDown.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedFlatAndDown.TabIndex = 5;
            this.textBoxSpeedFlatAndDown.Tag = null;
            this.textBoxSpeedFlatAndDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedFlatAndDown.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDown.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // PropertyAllBoltVehicle
            // 
            this.Controls.Add(this.panelTextbox);
            this.Controls.Add(this.panelLabels);
            this.Name = "PropertyAllBoltVehicle";
            this.Size = new System.Drawing.Size(408, 312);
            this.panelLabels.ResumeLayout(false);
            this.panelTextbox.ResumeLayout(false);
            this.panelTextbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.Panel panelLabels;
        private System.Windows.Forms.Label labelDeceleration;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelMake;
        private System.Windows.Forms.Panel panelTextbox;
        public System.Windows.Forms.Button buttonEditAvailability;
        private C1.Win.C1Input.C1NumericEdit textBoxDeceleration;
        private System.Windows.Forms.TextBox textBoxMake;
        private System.Windows.Forms.Label labelVehicleType;
        private System.Windows.Forms.Label labelAcc;
        private C1.Win.C1Input.C1NumericEdit textBoxAcceleration;
        private System.Windows.Forms.Label labelSpeedUp;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUp;
        private System.Windows.Forms.Label labelSpeedFlatAndDown;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDown;
        private System.Windows.Forms.Label labelFeatures;
        private System.Windows.Forms.ComboBox comboBoxFeatures;
        private System.Windows.Forms.Label labelAvail;
    }
}
