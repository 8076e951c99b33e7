namespace MineSimulator.Vehicle_Property_controls
{
    partial class PropertyVehicleDefinitionBase
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelLabels = new System.Windows.Forms.Panel();
            this.panelLabelsSpeedBasic = new System.Windows.Forms.Panel();
            this.labelSpeedFlatAndDown = new System.Windows.Forms.Label();
            this.labelSpeedUp = new System.Windows.Forms.Label();
            this.labelDeceleration = new System.Windows.Forms.Label();
            this.labelAcc = new System.Windows.Forms.Label();
            this.panelLabelsGeneral = new System.Windows.Forms.Panel();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.panelTextbox = new System.Windows.Forms.Panel();
            this.panelValuesSpeedsBasic = new System.Windows.Forms.Panel();
            this.textBoxAcceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDown = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxDeceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedUp = new C1.Win.C1Input.C1NumericEdit();
            this.panelValuesGeneral = new System.Windows.Forms.Panel();
            this.labelVehicleType = new System.Windows.Forms.Label();
            this.textBoxMake = new System.Windows.Forms.TextBox();
            this.toolTip = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
            this.panelLabels.SuspendLayout();
            this.panelLabelsSpeedBasic.SuspendLayout();
            this.panelLabelsGeneral.SuspendLayout();
            this.panelTextbox.SuspendLayout();
            this.panelValuesSpeedsBasic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).BeginInit();
            this.panelValuesGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLabels
            // 
            this.panelLabels.Controls.Add(this.panelLabelsSpeedBasic);
            this.panelLabels.Controls.Add(this.panelLabelsGeneral);
            this.panelLabels.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLabels.Location = new System.Drawing.Point(0, 0);
            this.panelLabels.Name = "panelLabels";
            this.panelLabels.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.panelLabels.Size = new System.Drawing.Size(168, 312);
            this.panelLabels.TabIndex = 3;
            // 
            // panelLabelsSpeedBasic
            // 
            this.panelLabelsSpeedBasic.Controls.Add(this.labelSpeedFlatAndDown);
            this.panelLabelsSpeedBasic.Controls.Add(this.labelSpeedUp);
            this.panelLabelsSpeedBasic.Controls.Add(this.labelDeceleration);
            this.panelLabelsSpeedBasic.Controls.Add(this.labelAcc);
            this.panelLabelsSpeedBasic.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLabelsSpeedBasic.Location = new System.Drawing.Point(0, 71);
            this.panelLabelsSpeedBasic.Name = "panelLabelsSpeedBasic";
            this.panelLabelsSpeedBasic.Size = new System.Drawing.Size(168, 104);
            this.panelLabelsSpeedBasic.TabIndex = 5;
            // 
            // labelSpeedFlatAndDown
            // 
            this.labelSpeedFlatAndDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDown.Location = new System.Drawing.Point(0, 78);
            this.labelSpeedFlatAndDown.Name = "labelSpeedFlatAndDown";
            this.labelSpeedFlatAndDown.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedFlatAndDown.TabIndex = 12;
            this.labelSpeedFlatAndDown.Text = "Speed Down and flat (km/h)";
            this.labelSpeedFlatAndDown.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSpeedUp
            // 
            this.labelSpeedUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUp.Location = new System.Drawing.Point(0, 52);
            this.labelSpeedUp.Name = "labelSpeedUp";
            this.labelSpeedUp.Size = new System.Drawing.Size(168, 26);
            this.labelSpeedUp.TabIndex = 11;
            this.labelSpeedUp.Text = "Speed Up (km/h)";
            this.labelSpeedUp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelDeceleration
            // 
            this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeceleration.Location = new System.Drawing.Point(0, 26);
            this.labelDeceleration.Name = "labelDeceleration";
            this.labelDeceleration.Size = new System.Drawing.Size(168, 26);
            this.labelDeceleration.TabIndex = 7;
            this.labelDeceleration.Text = "Deceleration (m/s²)";
            this.labelDeceleration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAcc
            // 
            this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAcc.Location = new System.Drawing.Point(0, 0);
            this.labelAcc.Name = "labelAcc";
            this.labelAcc.Size = new System.Drawing.Size(168, 26);
            this.labelAcc.TabIndex = 5;
            this.labelAcc.Text = "Acceleration (m/s²)";
            this.labelAcc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelLabelsGeneral
            // 
            this.panelLabelsGeneral.Controls.Add(this.labelType);
            this.panelLabelsGeneral.Controls.Add(this.labelMake);
            this.panelLabelsGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLabelsGeneral.Location = new System.Drawing.Point(0, 8);
            this.panelLabelsGeneral.Name = "panelLabelsGeneral";
            this.panelLabelsGeneral.Size = new System.Drawing.Size(168, 63);
            this.panelLabelsGeneral.TabIndex = 5;
            // 
            // labelType
            // 
            this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelType.Location = new System.Drawing.Point(0, 25);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(168, 26);
            this.labelType.TabIndex = 2;
            this.labelType.Text = "Type";
            this.labelType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMake
            // 
            this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMake.Location = new System.Drawing.Point(0, 0);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new System.Drawing.Size(168, 25);
            this.labelMake.TabIndex = 0;
            this.labelMake.Text = "Make";
            this.labelMake.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelTextbox
            // 
            this.panelTextbox.Controls.Add(this.panelValuesSpeedsBasic);
            this.panelTextbox.Controls.Add(this.panelValuesGeneral);
            this.panelTextbox.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTextbox.Location = new System.Drawing.Point(168, 0);
            this.panelTextbox.Name = "panelTextbox";
            this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.panelTextbox.Size = new System.Drawing.Size(133, 312);
            this.panelTextbox.TabIndex = 4;
            // 
            // panelValuesSpeedsBasic
            // 
            this.panelValuesSpeedsBasic.Controls.Add(this.textBoxAcceleration);
            this.panelValuesSpeedsBasic.Controls.Add(this.textBoxSpeedFlatAndDown);
            this.panelValuesSpeedsBasic.Controls.Add(this.textBoxDeceleration);
            this.panelValuesSpeedsBasic.Controls.Add(this.textBoxSpeedUp);
            this.panelValuesSpeedsBasic.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelValuesSpeedsBasic.Location = new System.Drawing.Point(0, 71);
            this.panelValuesSpeedsBasic.Name = "panelValuesSpeedsBasic";
            this.panelValuesSpeedsBasic.Size = new System.Drawing.Size(133, 104);
            this.panelValuesSpeedsBasic.TabIndex = 5;
            // 
            // textBoxAcceleration
            // 
            this.textBoxAcceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxAcceleration.Location = new System.Drawing.Point(3, 4);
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
            // textBoxSpeedFlatAndDown
            // 
            this.textBoxSpeedFlatAndDown.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedFlatAndDown.Location = new System.Drawing.Point(3, 82);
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
            // textBoxDeceleration
            // 
            this.textBoxDeceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxDeceleration.Location = new System.Drawing.Point(3, 30);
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
            // textBoxSpeedUp
            // 
            this.textBoxSpeedUp.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUp.Location = new System.Drawing.Point(3, 56);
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
            // panelValuesGeneral
            // 
            this.panelValuesGeneral.Controls.Add(this.labelVehicleType);
            this.panelValuesGeneral.Controls.Add(this.textBoxMake);
            this.panelValuesGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelValuesGeneral.Location = new System.Drawing.Point(0, 8);
            this.panelValuesGeneral.Name = "panelValuesGeneral";
            this.panelValuesGeneral.Size = new System.Drawing.Size(133, 63);
            this.panelValuesGeneral.TabIndex = 5;
            // 
            // labelVehicleType
            // 
            this.labelVehicleType.Location = new System.Drawing.Point(3, 32);
            this.labelVehicleType.Name = "labelVehicleType";
            this.labelVehicleType.Size = new System.Drawing.Size(125, 19);
            this.labelVehicleType.TabIndex = 12;
            this.labelVehicleType.Text = "Type";
            // 
            // textBoxMake
            // 
            this.textBoxMake.Location = new System.Drawing.Point(6, 3);
            this.textBoxMake.Name = "textBoxMake";
            this.textBoxMake.Size = new System.Drawing.Size(115, 20);
            this.textBoxMake.TabIndex = 0;
            this.textBoxMake.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.Font = new System.Drawing.Font("Tahoma", 8F);
            // 
            // PropertyVehicleDefinitionBase
            // 
            this.Controls.Add(this.panelTextbox);
            this.Controls.Add(this.panelLabels);
            this.Name = "PropertyVehicleDefinitionBase";
            this.Size = new System.Drawing.Size(408, 312);
            this.Load += new System.EventHandler(this.PropertyVehicleDefinitionBase_Load);
            this.panelLabels.ResumeLayout(false);
            this.panelLabelsSpeedBasic.ResumeLayout(false);
            this.panelLabelsGeneral.ResumeLayout(false);
            this.panelTextbox.ResumeLayout(false);
            this.panelValuesSpeedsBasic.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).EndInit();
            this.panelValuesGeneral.ResumeLayout(false);
            this.panelValuesGeneral.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelDeceleration;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelMake;
        private C1.Win.C1Input.C1NumericEdit textBoxDeceleration;
        private System.Windows.Forms.TextBox textBoxMake;
        private System.Windows.Forms.Label labelVehicleType;
        private System.Windows.Forms.Label labelAcc;
        private C1.Win.C1Input.C1NumericEdit textBoxAcceleration;
        private System.Windows.Forms.Label labelSpeedUp;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUp;
        private System.Windows.Forms.Label labelSpeedFlatAndDown;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDown;
        private System.Windows.Forms.Panel panelLabelsGeneral;
        private System.Windows.Forms.Panel panelValuesGeneral;
        protected System.Windows.Forms.Panel panelLabelsSpeedBasic;
        protected System.Windows.Forms.Panel panelValuesSpeedsBasic;
        protected System.Windows.Forms.Panel panelLabels;
        protected System.Windows.Forms.Panel panelTextbox;
        protected C1.Win.C1SuperTooltip.C1SuperTooltip toolTip;
    }
}
