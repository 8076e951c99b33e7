/*
 * Builds the tab's controls: three numeric edit boxes for capacity, mine area and start amount,
 * two check boxes, their labels and the transport statistics control, all added to panelMain. The
 * capacity box and the unlimited check box go to their own handlers, which keep capacity and start
 * amount consistent, while the other inputs share ControlValueChanged to tag edits.
 */
namespace MineSimulator.Property_boxes
{
    partial class LoadingBayGeneral
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes imageList1, which InitializeComponent created
            // inside that container.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadingBayGeneral));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.textBoxCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
            this.labelCapacity = new System.Windows.Forms.Label();
            this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
            this.labelMineArea = new System.Windows.Forms.Label();
            this.checkBoxCheckForNewWorkWhenDone = new System.Windows.Forms.CheckBox();
            this.labelAmountAtStart = new System.Windows.Forms.Label();
            this.textBoxAmountAtStart = new C1.Win.C1Input.C1NumericEdit();
            this.loadingTransportCollectControl1 = new MineSimulator.Controls.LoadingTransportCollectControl();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmountAtStart)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.loadingTransportCollectControl1);
            this.panelMain.Controls.Add(this.textBoxCapacity);
            this.panelMain.Controls.Add(this.checkBoxUnlimitedCapacity);
            this.panelMain.Controls.Add(this.labelAmountAtStart);
            this.panelMain.Controls.Add(this.textBoxAmountAtStart);
            this.panelMain.Controls.Add(this.labelCapacity);
            this.panelMain.Controls.Add(this.checkBoxCheckForNewWorkWhenDone);
            this.panelMain.Controls.Add(this.textBoxMineArea);
            this.panelMain.Controls.Add(this.labelMineArea);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // textBoxCapacity
            // 
            this.textBoxCapacity.Location = new System.Drawing.Point(183, 40);
            this.textBoxCapacity.Name = "textBoxCapacity";
            this.textBoxCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxCapacity.Size = new System.Drawing.Size(80, 20);
            this.textBoxCapacity.TabIndex = 2;
            this.textBoxCapacity.Tag = null;
            this.textBoxCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxCapacity.ValueChanged += new System.EventHandler(this.textBoxCapacity_ValueChanged);
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.DataType = typeof(int);
            this.textBoxMineArea.Location = new System.Drawing.Point(204, 95);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
            this.textBoxMineArea.TabIndex = 3;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMineArea.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelCapacity
            // 
            this.labelCapacity.Location = new System.Drawing.Point(40, 43);
            this.labelCapacity.Name = "labelCapacity";
            this.labelCapacity.Size = new System.Drawing.Size(96, 16);
            this.labelCapacity.TabIndex = 2;
            this.labelCapacity.Text = "Capacity (t):";
            // 
            // checkBoxUnlimitedCapacity
            // 
            this.checkBoxUnlimitedCapacity.Location = new System.Drawing.Point(16, 19);
            this.checkBoxUnlimitedCapacity.Name = "checkBoxUnlimitedCapacity";
            this.checkBoxUnlimitedCapacity.Size = new System.Drawing.Size(120, 24);
            this.checkBoxUnlimitedCapacity.TabIndex = 1;
            this.checkBoxUnlimitedCapacity.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacity_CheckedChanged);
            // 
            // labelMineArea
            // 
            this.labelMineArea.Location = new System.Drawing.Point(13, 99);
            this.labelMineArea.Name = "labelMineArea";
            this.labelMineArea.Size = new System.Drawing.Size(96, 16);
            this.labelMineArea.TabIndex = 2;
            this.labelMineArea.Text = "Mine area:";
            // 
            // checkBoxCheckForNewWorkWhenDone
            // 
            this.checkBoxCheckForNewWorkWhenDone.Location = new System.Drawing.Point(16, 146);
            this.checkBoxCheckForNewWorkWhenDone.Name = "checkBoxCheckForNewWorkWhenDone";
            this.checkBoxCheckForNewWorkWhenDone.Size = new System.Drawing.Size(232, 24);
            this.checkBoxCheckForNewWorkWhenDone.TabIndex = 1;
            this.checkBoxCheckForNewWorkWhenDone.Text = "Always look for new work when done";
            this.checkBoxCheckForNewWorkWhenDone.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelAmountAtStart
            // 
            this.labelAmountAtStart.Location = new System.Drawing.Point(13, 72);
            this.labelAmountAtStart.Name = "labelAmountAtStart";
            this.labelAmountAtStart.Size = new System.Drawing.Size(111, 17);
            this.labelAmountAtStart.TabIndex = 2;
            this.labelAmountAtStart.Text = "Amount at start (ton)";
            // 
            // textBoxAmountAtStart
            // 
            this.textBoxAmountAtStart.CustomFormat = "P0";
            this.textBoxAmountAtStart.DataType = typeof(double);
            this.textBoxAmountAtStart.DisplayFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(216));
            this.textBoxAmountAtStart.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(216));
            this.textBoxAmountAtStart.Location = new System.Drawing.Point(183, 69);
            this.textBoxAmountAtStart.Name = "textBoxAmountAtStart";
            this.textBoxAmountAtStart.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0D, null, true, true)});
            this.textBoxAmountAtStart.Size = new System.Drawing.Size(80, 20);
            this.textBoxAmountAtStart.TabIndex = 2;
            this.textBoxAmountAtStart.Tag = null;
            this.textBoxAmountAtStart.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAmountAtStart.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // loadingTransportCollectControl1
            // 
            this.loadingTransportCollectControl1.AllowDumpedAmount = false;
            this.loadingTransportCollectControl1.AllowFillGrade = true;
            this.loadingTransportCollectControl1.AllowHauledAmount = false;
            this.loadingTransportCollectControl1.AllowCurrentAmount = true;
            this.loadingTransportCollectControl1.Location = new System.Drawing.Point(16, 118);
            this.loadingTransportCollectControl1.Name = "loadingTransportCollectControl1";
            this.loadingTransportCollectControl1.Size = new System.Drawing.Size(190, 22);
            this.loadingTransportCollectControl1.TabIndex = 26;
            // 
            // LoadingBayGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LoadingBayGeneral";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmountAtStart)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.ImageList imageList1;
        private C1.Win.C1Input.C1NumericEdit textBoxCapacity;
        private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
        private System.Windows.Forms.Label labelCapacity;
        private System.Windows.Forms.CheckBox checkBoxUnlimitedCapacity;
        private System.Windows.Forms.Label labelMineArea;

        /// <summary>
        /// Background colour that LoadData gives a control whose value differs between the selected
        /// locations.
        /// </summary>
        private System.Drawing.Color ColorDifferent =
            SimDataStorage.DataStorage.ColorDifferent;
        private System.Windows.Forms.CheckBox checkBoxCheckForNewWorkWhenDone;
        private System.Windows.Forms.Label labelAmountAtStart;
        private C1.Win.C1Input.C1NumericEdit textBoxAmountAtStart;
        private MineSimulator.Controls.LoadingTransportCollectControl loadingTransportCollectControl1;

    }
}
