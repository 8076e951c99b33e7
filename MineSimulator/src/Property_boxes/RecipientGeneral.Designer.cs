using System;

namespace MineSimulator.Property_boxes
{
    public partial class RecipientGeneral
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ImageList imageList1;

        private System.Windows.Forms.ComboBox comboBoxShiftSchedule;
        private System.Windows.Forms.Label labelShift;
        private System.Windows.Forms.DateTimePicker dateTimePickerAvailableAtDate;
        private System.Windows.Forms.Label labelStartNoEarlierThanDate;
        private System.Windows.Forms.TextBox textBoxDumpSpots;
        private System.Windows.Forms.Label labelDumpSpots;
        private System.Windows.Forms.Label labelTimeUntilOperational;
        private C1.Win.C1Input.C1NumericEdit textBoxTimeUntilOperational;
        private System.Windows.Forms.Label labelBufferCapacity;
        private C1.Win.C1Input.C1NumericEdit textBoxBufferCapacity;
        private System.Windows.Forms.CheckBox checkBoxUnlimitedcapacity;
        private System.Windows.Forms.CheckBox checkBoxUnlimitedCrusherSpeed;
        private C1.Win.C1Input.C1NumericEdit textBoxCrusherSpeedPerHour;
        public System.Windows.Forms.Label labelCapacityPerHour;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipientGeneral));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.textBoxDumpSpots = new System.Windows.Forms.TextBox();
            this.comboBoxShiftSchedule = new System.Windows.Forms.ComboBox();
            this.labelShift = new System.Windows.Forms.Label();
            this.dateTimePickerAvailableAtDate = new System.Windows.Forms.DateTimePicker();
            this.labelStartNoEarlierThanDate = new System.Windows.Forms.Label();
            this.labelDumpSpots = new System.Windows.Forms.Label();
            this.textBoxTimeUntilOperational = new C1.Win.C1Input.C1NumericEdit();
            this.labelTimeUntilOperational = new System.Windows.Forms.Label();
            this.textBoxBufferCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUnlimitedcapacity = new System.Windows.Forms.CheckBox();
            this.labelBufferCapacity = new System.Windows.Forms.Label();
            this.textBoxCrusherSpeedPerHour = new C1.Win.C1Input.C1NumericEdit();
            this.labelCapacityPerHour = new System.Windows.Forms.Label();
            this.checkBoxUnlimitedCrusherSpeed = new System.Windows.Forms.CheckBox();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeUntilOperational)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBufferCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCrusherSpeedPerHour)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.checkBoxUnlimitedCrusherSpeed);
            this.panelMain.Controls.Add(this.checkBoxUnlimitedcapacity);
            this.panelMain.Controls.Add(this.textBoxBufferCapacity);
            this.panelMain.Controls.Add(this.labelTimeUntilOperational);
            this.panelMain.Controls.Add(this.labelBufferCapacity);
            this.panelMain.Controls.Add(this.textBoxCrusherSpeedPerHour);
            this.panelMain.Controls.Add(this.labelCapacityPerHour);
            this.panelMain.Controls.Add(this.textBoxDumpSpots);
            this.panelMain.Controls.Add(this.comboBoxShiftSchedule);
            this.panelMain.Controls.Add(this.labelShift);
            this.panelMain.Controls.Add(this.dateTimePickerAvailableAtDate);
            this.panelMain.Controls.Add(this.labelStartNoEarlierThanDate);
            this.panelMain.Controls.Add(this.labelDumpSpots);
            this.panelMain.Controls.Add(this.textBoxTimeUntilOperational);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // textBoxDumpSpots
            // 
            this.textBoxDumpSpots.Location = new System.Drawing.Point(190, 69);
            this.textBoxDumpSpots.Name = "textBoxDumpSpots";
            this.textBoxDumpSpots.Size = new System.Drawing.Size(83, 20);
            this.textBoxDumpSpots.TabIndex = 2;
            this.textBoxDumpSpots.Leave += new System.EventHandler(this.textBoxDumpSpots_Leave);
            // 
            // comboBoxShiftSchedule
            // 
            this.comboBoxShiftSchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShiftSchedule.FormattingEnabled = true;
            this.comboBoxShiftSchedule.Location = new System.Drawing.Point(152, 105);
            this.comboBoxShiftSchedule.Name = "comboBoxShiftSchedule";
            this.comboBoxShiftSchedule.Size = new System.Drawing.Size(121, 21);
            this.comboBoxShiftSchedule.TabIndex = 4;
            this.comboBoxShiftSchedule.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelShift
            // 
            this.labelShift.Location = new System.Drawing.Point(14, 108);
            this.labelShift.Name = "labelShift";
            this.labelShift.Size = new System.Drawing.Size(152, 16);
            this.labelShift.TabIndex = 32;
            this.labelShift.Text = "Shift schedule:";
            // 
            // dateTimePickerAvailableAtDate
            // 
            this.dateTimePickerAvailableAtDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerAvailableAtDate.Location = new System.Drawing.Point(190, 43);
            this.dateTimePickerAvailableAtDate.Name = "dateTimePickerAvailableAtDate";
            this.dateTimePickerAvailableAtDate.Size = new System.Drawing.Size(83, 20);
            this.dateTimePickerAvailableAtDate.TabIndex = 1;
            this.dateTimePickerAvailableAtDate.ValueChanged += new System.EventHandler(this.dateTimePickerAvailableAtDate_ValueChanged);
            // 
            // labelStartNoEarlierThanDate
            // 
            this.labelStartNoEarlierThanDate.Location = new System.Drawing.Point(14, 47);
            this.labelStartNoEarlierThanDate.Name = "labelStartNoEarlierThanDate";
            this.labelStartNoEarlierThanDate.Size = new System.Drawing.Size(162, 16);
            this.labelStartNoEarlierThanDate.TabIndex = 29;
            this.labelStartNoEarlierThanDate.Text = "Start no earlier than:";
            // 
            // labelDumpSpots
            // 
            this.labelDumpSpots.Location = new System.Drawing.Point(14, 72);
            this.labelDumpSpots.Name = "labelDumpSpots";
            this.labelDumpSpots.Size = new System.Drawing.Size(152, 16);
            this.labelDumpSpots.TabIndex = 28;
            this.labelDumpSpots.Text = "Dump spots:";
            // 
            // textBoxTimeUntilOperational
            // 
            this.textBoxTimeUntilOperational.DataType = typeof(double);
            this.textBoxTimeUntilOperational.Location = new System.Drawing.Point(209, 17);
            this.textBoxTimeUntilOperational.Name = "textBoxTimeUntilOperational";
            this.textBoxTimeUntilOperational.Size = new System.Drawing.Size(64, 20);
            this.textBoxTimeUntilOperational.TabIndex = 0;
            this.textBoxTimeUntilOperational.Tag = null;
            this.textBoxTimeUntilOperational.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTimeUntilOperational.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTimeUntilOperational
            // 
            this.labelTimeUntilOperational.Location = new System.Drawing.Point(14, 20);
            this.labelTimeUntilOperational.Name = "labelTimeUntilOperational";
            this.labelTimeUntilOperational.Size = new System.Drawing.Size(152, 16);
            this.labelTimeUntilOperational.TabIndex = 26;
            this.labelTimeUntilOperational.Text = "Time until operational (h):";
            // 
            // textBoxBufferCapacity
            // 
            this.textBoxBufferCapacity.DataType = typeof(int);
            this.textBoxBufferCapacity.Location = new System.Drawing.Point(209, 203);
            this.textBoxBufferCapacity.Name = "textBoxBufferCapacity";
            this.textBoxBufferCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
            this.textBoxBufferCapacity.Size = new System.Drawing.Size(64, 20);
            this.textBoxBufferCapacity.TabIndex = 6;
            this.textBoxBufferCapacity.Tag = null;
            this.textBoxBufferCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxBufferCapacity.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUnlimitedcapacity
            // 
            this.checkBoxUnlimitedcapacity.Location = new System.Drawing.Point(17, 187);
            this.checkBoxUnlimitedcapacity.Name = "checkBoxUnlimitedcapacity";
            this.checkBoxUnlimitedcapacity.Size = new System.Drawing.Size(168, 16);
            this.checkBoxUnlimitedcapacity.TabIndex = 5;
            this.checkBoxUnlimitedcapacity.Text = "Unlimited buffer capacity";
            this.checkBoxUnlimitedcapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedcapacity_CheckedChanged);
            // 
            // labelBufferCapacity
            // 
            this.labelBufferCapacity.Location = new System.Drawing.Point(33, 206);
            this.labelBufferCapacity.Name = "labelBufferCapacity";
            this.labelBufferCapacity.Size = new System.Drawing.Size(128, 16);
            this.labelBufferCapacity.TabIndex = 36;
            this.labelBufferCapacity.Text = "Buffer capacity (t):";
            // 
            // textBoxCrusherSpeedPerHour
            // 
            this.textBoxCrusherSpeedPerHour.Location = new System.Drawing.Point(209, 163);
            this.textBoxCrusherSpeedPerHour.Name = "textBoxCrusherSpeedPerHour";
            this.textBoxCrusherSpeedPerHour.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        1,
                        0,
                        0,
                        0}), null, true, true)});
            this.textBoxCrusherSpeedPerHour.Size = new System.Drawing.Size(64, 20);
            this.textBoxCrusherSpeedPerHour.TabIndex = 7;
            this.textBoxCrusherSpeedPerHour.Tag = null;
            this.textBoxCrusherSpeedPerHour.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxCrusherSpeedPerHour.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelCapacityPerHour
            // 
            this.labelCapacityPerHour.Location = new System.Drawing.Point(33, 166);
            this.labelCapacityPerHour.Name = "labelCapacityPerHour";
            this.labelCapacityPerHour.Size = new System.Drawing.Size(176, 16);
            this.labelCapacityPerHour.TabIndex = 35;
            this.labelCapacityPerHour.Text = "Crusher speed (t/h):";
            // 
            // checkBoxUnlimitedCrusherSpeed
            // 
            this.checkBoxUnlimitedCrusherSpeed.Location = new System.Drawing.Point(17, 148);
            this.checkBoxUnlimitedCrusherSpeed.Name = "checkBoxUnlimitedCrusherSpeed";
            this.checkBoxUnlimitedCrusherSpeed.Size = new System.Drawing.Size(168, 16);
            this.checkBoxUnlimitedCrusherSpeed.TabIndex = 37;
            this.checkBoxUnlimitedCrusherSpeed.Text = "Unlimited crusher speed";
            this.checkBoxUnlimitedCrusherSpeed.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCrusherSpeed_CheckedChanged);
            // 
            // RecipientGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RecipientGeneral";
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeUntilOperational)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBufferCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCrusherSpeedPerHour)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
