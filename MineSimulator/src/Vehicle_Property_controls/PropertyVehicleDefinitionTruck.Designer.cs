namespace MineSimulator.Vehicle_Property_controls {
    partial class PropertyVehicleDefinitionTruck {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyVehicleDefinitionTruck));
            this.panelLabelSpeedBasic2 = new System.Windows.Forms.Panel();
            this.labelSpeedFlatAndDownFull = new System.Windows.Forms.Label();
            this.labelSpeedUpFull = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDownEmpty = new System.Windows.Forms.Label();
            this.labelSpeedUpEmpty = new System.Windows.Forms.Label();
            this.labelUseEasySpeed = new System.Windows.Forms.Label();
            this.labelDecelerationTruck = new System.Windows.Forms.Label();
            this.labelAccelerationTruck = new System.Windows.Forms.Label();
            this.panelValuesSpeeds2 = new System.Windows.Forms.Panel();
            this.textBoxSpeedUpFull = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDownFull = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUseEasySpeed = new System.Windows.Forms.CheckBox();
            this.textBoxSpeedUpEmpty = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDownEmpty = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxDecelerationTruck = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxAccelerationTruck = new C1.Win.C1Input.C1NumericEdit();
            this.panelLabelVehicleSpecific = new System.Windows.Forms.Panel();
            this.labelBoxSize = new System.Windows.Forms.Label();
            this.panelValuesVehicleSpecific = new System.Windows.Forms.Panel();
            this.textBoxSize = new C1.Win.C1Input.C1NumericEdit();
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
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDecelerationTruck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAccelerationTruck)).BeginInit();
            this.panelLabelVehicleSpecific.SuspendLayout();
            this.panelValuesVehicleSpecific.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSize)).BeginInit();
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
            this.panelLabelSpeedBasic2.Controls.Add(this.labelDecelerationTruck);
            this.panelLabelSpeedBasic2.Controls.Add(this.labelAccelerationTruck);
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
            // labelDecelerationTruck
            // 
            this.labelDecelerationTruck.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDecelerationTruck.Location = new System.Drawing.Point(0, 26);
            this.labelDecelerationTruck.Name = "labelDecelerationTruck";
            this.labelDecelerationTruck.Size = new System.Drawing.Size(168, 26);
            this.labelDecelerationTruck.TabIndex = 28;
            this.labelDecelerationTruck.Text = "Deceleration (m/s²)";
            this.labelDecelerationTruck.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAccelerationTruck
            // 
            this.labelAccelerationTruck.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAccelerationTruck.Location = new System.Drawing.Point(0, 0);
            this.labelAccelerationTruck.Name = "labelAccelerationTruck";
            this.labelAccelerationTruck.Size = new System.Drawing.Size(168, 26);
            this.labelAccelerationTruck.TabIndex = 27;
            this.labelAccelerationTruck.Text = "Acceleration (m/s²)";
            this.labelAccelerationTruck.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelValuesSpeeds2
            // 
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedUpFull);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedFlatAndDownFull);
            this.panelValuesSpeeds2.Controls.Add(this.checkBoxUseEasySpeed);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedUpEmpty);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxSpeedFlatAndDownEmpty);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxDecelerationTruck);
            this.panelValuesSpeeds2.Controls.Add(this.textBoxAccelerationTruck);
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
            // 
            // 
            // 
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
            // 
            // 
            // 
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
            // 
            // 
            // 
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
            // 
            // 
            // 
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
            // textBoxDecelerationTruck
            // 
            this.textBoxDecelerationTruck.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxDecelerationTruck.Location = new System.Drawing.Point(3, 30);
            this.textBoxDecelerationTruck.Name = "textBoxDecelerationTruck";
            // 
            // 
            // 
            this.textBoxDecelerationTruck.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxDecelerationTruck.Size = new System.Drawing.Size(77, 20);
            this.textBoxDecelerationTruck.TabIndex = 19;
            this.textBoxDecelerationTruck.Tag = null;
            this.textBoxDecelerationTruck.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDecelerationTruck.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDecelerationTruck.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxAccelerationTruck
            // 
            this.textBoxAccelerationTruck.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
            this.textBoxAccelerationTruck.Location = new System.Drawing.Point(3, 4);
            this.textBoxAccelerationTruck.Name = "textBoxAccelerationTruck";
            // 
            // 
            // 
            this.textBoxAccelerationTruck.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxAccelerationTruck.Size = new System.Drawing.Size(77, 20);
            this.textBoxAccelerationTruck.TabIndex = 18;
            this.textBoxAccelerationTruck.Tag = null;
            this.textBoxAccelerationTruck.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAccelerationTruck.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAccelerationTruck.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelLabelVehicleSpecific
            // 
            this.panelLabelVehicleSpecific.Controls.Add(this.labelBoxSize);
            this.panelLabelVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLabelVehicleSpecific.Location = new System.Drawing.Point(0, 71);
            this.panelLabelVehicleSpecific.Name = "panelLabelVehicleSpecific";
            this.panelLabelVehicleSpecific.Size = new System.Drawing.Size(168, 26);
            this.panelLabelVehicleSpecific.TabIndex = 6;
            // 
            // labelBoxSize
            // 
            this.labelBoxSize.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBoxSize.Location = new System.Drawing.Point(0, 0);
            this.labelBoxSize.Name = "labelBoxSize";
            this.labelBoxSize.Size = new System.Drawing.Size(168, 26);
            this.labelBoxSize.TabIndex = 5;
            this.labelBoxSize.Text = "Box Size (m³)";
            this.labelBoxSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelValuesVehicleSpecific
            // 
            this.panelValuesVehicleSpecific.Controls.Add(this.textBoxSize);
            this.panelValuesVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelValuesVehicleSpecific.Location = new System.Drawing.Point(0, 71);
            this.panelValuesVehicleSpecific.Name = "panelValuesVehicleSpecific";
            this.panelValuesVehicleSpecific.Size = new System.Drawing.Size(126, 26);
            this.panelValuesVehicleSpecific.TabIndex = 6;
            // 
            // textBoxSize
            // 
            this.textBoxSize.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSize.Location = new System.Drawing.Point(3, 4);
            this.textBoxSize.Name = "textBoxSize";
            // 
            // 
            // 
            this.textBoxSize.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSize.Size = new System.Drawing.Size(77, 20);
            this.textBoxSize.TabIndex = 2;
            this.textBoxSize.Tag = null;
            this.textBoxSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSize.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSize.TextChanged += new System.EventHandler(this.ControlValueChanged);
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
            // PropertyVehicleDefinitionTruck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelAdvancedSpeeds);
            this.Name = "PropertyVehicleDefinitionTruck";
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
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDecelerationTruck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAccelerationTruck)).EndInit();
            this.panelLabelVehicleSpecific.ResumeLayout(false);
            this.panelValuesVehicleSpecific.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSize)).EndInit();
            this.panelAdvancedSpeeds.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tableSpeeds)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelLabelSpeedBasic2;
        private System.Windows.Forms.Panel panelValuesSpeeds2;
        private System.Windows.Forms.Panel panelLabelVehicleSpecific;
        private System.Windows.Forms.Panel panelValuesVehicleSpecific;
        private System.Windows.Forms.Label labelBoxSize;
        private C1.Win.C1Input.C1NumericEdit textBoxSize;
        private System.Windows.Forms.Panel panelAdvancedSpeeds;
        private System.Windows.Forms.Label labelSpeedFlatAndDownFull;
        private System.Windows.Forms.Label labelSpeedUpFull;
        private System.Windows.Forms.Label labelSpeedFlatAndDownEmpty;
        private System.Windows.Forms.Label labelSpeedUpEmpty;
        private System.Windows.Forms.Label labelUseEasySpeed;
        private System.Windows.Forms.Label labelDecelerationTruck;
        private System.Windows.Forms.Label labelAccelerationTruck;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUpFull;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDownFull;
        private System.Windows.Forms.CheckBox checkBoxUseEasySpeed;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUpEmpty;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDownEmpty;
        private C1.Win.C1Input.C1NumericEdit textBoxDecelerationTruck;
        private C1.Win.C1Input.C1NumericEdit textBoxAccelerationTruck;
        private NETFlexGrid.NETFlexGrid tableSpeeds;
        private System.Windows.Forms.Label labelSpeed;
    }
}
