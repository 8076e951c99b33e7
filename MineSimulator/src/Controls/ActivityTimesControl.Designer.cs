namespace MineSimulator.Controls
{
    partial class ActivityTimesControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityTimesControl));
            this.netFlexGridTimes = new NETFlexGrid.NETFlexGrid();
            this.panelPreparationTime = new System.Windows.Forms.Panel();
            this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelPrepareTime = new System.Windows.Forms.Label();
            this.panelDrillLength = new System.Windows.Forms.Panel();
            this.textBoxBoomLength = new C1.Win.C1Input.C1NumericEdit();
            this.labelBoomLength = new System.Windows.Forms.Label();
            this.panelValueBasis = new System.Windows.Forms.Panel();
            this.checkBoxActivityTimePerMeter = new System.Windows.Forms.CheckBox();
            this.panelTimes = new System.Windows.Forms.Panel();
            this.labelActivityTimesCaption = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridTimes)).BeginInit();
            this.panelPreparationTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            this.panelDrillLength.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBoomLength)).BeginInit();
            this.panelValueBasis.SuspendLayout();
            this.panelTimes.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // netFlexGridTimes
            // 
            this.netFlexGridTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridTimes.AutoAdjustSize = false;
            this.netFlexGridTimes.AutoClipboard = true;
            this.netFlexGridTimes.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:80;}\t";
            this.netFlexGridTimes.EnableContextMenu = true;
            this.netFlexGridTimes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridTimes.Location = new System.Drawing.Point(12, 28);
            this.netFlexGridTimes.Name = "netFlexGridTimes";
            this.netFlexGridTimes.Rows.Count = 1;
            this.netFlexGridTimes.Rows.DefaultSize = 19;
            this.netFlexGridTimes.Size = new System.Drawing.Size(84, 23);
            this.netFlexGridTimes.StyleInfo = resources.GetString("netFlexGridTimes.StyleInfo");
            this.netFlexGridTimes.TabIndex = 8;
            this.netFlexGridTimes.GridChanged += new C1.Win.C1FlexGrid.GridChangedEventHandler(this.netFlexGridTimes_GridChanged);
            this.netFlexGridTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridTimes_CellChanged);
            // 
            // panelPreparationTime
            // 
            this.panelPreparationTime.Controls.Add(this.textBoxPrepareTime);
            this.panelPreparationTime.Controls.Add(this.labelPrepareTime);
            this.panelPreparationTime.Location = new System.Drawing.Point(3, 3);
            this.panelPreparationTime.Name = "panelPreparationTime";
            this.panelPreparationTime.Size = new System.Drawing.Size(266, 36);
            this.panelPreparationTime.TabIndex = 9;
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.ImagePadding = new System.Windows.Forms.Padding(0);
            this.textBoxPrepareTime.Location = new System.Drawing.Point(129, 9);
            this.textBoxPrepareTime.Name = "textBoxPrepareTime";
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxPrepareTime.Size = new System.Drawing.Size(64, 18);
            this.textBoxPrepareTime.TabIndex = 49;
            this.textBoxPrepareTime.Tag = null;
            this.textBoxPrepareTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxPrepareTime.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelPrepareTime
            // 
            this.labelPrepareTime.Location = new System.Drawing.Point(9, 12);
            this.labelPrepareTime.Name = "labelPrepareTime";
            this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
            this.labelPrepareTime.TabIndex = 48;
            this.labelPrepareTime.Text = "Preparation time(min):";
            // 
            // panelDrillLength
            // 
            this.panelDrillLength.Controls.Add(this.textBoxBoomLength);
            this.panelDrillLength.Controls.Add(this.labelBoomLength);
            this.panelDrillLength.Location = new System.Drawing.Point(3, 45);
            this.panelDrillLength.Name = "panelDrillLength";
            this.panelDrillLength.Size = new System.Drawing.Size(266, 26);
            this.panelDrillLength.TabIndex = 10;
            // 
            // textBoxBoomLength
            // 
            this.textBoxBoomLength.ImagePadding = new System.Windows.Forms.Padding(0);
            this.textBoxBoomLength.Location = new System.Drawing.Point(129, 3);
            this.textBoxBoomLength.Name = "textBoxBoomLength";
            this.textBoxBoomLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxBoomLength.Size = new System.Drawing.Size(64, 18);
            this.textBoxBoomLength.TabIndex = 4;
            this.textBoxBoomLength.Tag = null;
            this.textBoxBoomLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxBoomLength.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelBoomLength
            // 
            this.labelBoomLength.Location = new System.Drawing.Point(9, 6);
            this.labelBoomLength.Name = "labelBoomLength";
            this.labelBoomLength.Size = new System.Drawing.Size(136, 16);
            this.labelBoomLength.TabIndex = 3;
            this.labelBoomLength.Text = "Boom length(m):";
            // 
            // panelValueBasis
            // 
            this.panelValueBasis.Controls.Add(this.checkBoxActivityTimePerMeter);
            this.panelValueBasis.Location = new System.Drawing.Point(3, 77);
            this.panelValueBasis.Name = "panelValueBasis";
            this.panelValueBasis.Size = new System.Drawing.Size(266, 26);
            this.panelValueBasis.TabIndex = 11;
            // 
            // checkBoxActivityTimePerMeter
            // 
            this.checkBoxActivityTimePerMeter.AutoSize = true;
            this.checkBoxActivityTimePerMeter.Location = new System.Drawing.Point(12, 6);
            this.checkBoxActivityTimePerMeter.Name = "checkBoxActivityTimePerMeter";
            this.checkBoxActivityTimePerMeter.Size = new System.Drawing.Size(139, 17);
            this.checkBoxActivityTimePerMeter.TabIndex = 0;
            this.checkBoxActivityTimePerMeter.Text = "Activity time is per meter";
            this.checkBoxActivityTimePerMeter.UseVisualStyleBackColor = true;
            this.checkBoxActivityTimePerMeter.CheckedChanged += new System.EventHandler(this.checkBoxActivityTimePerMeter_CheckedChanged);
            // 
            // panelTimes
            // 
            this.panelTimes.AutoSize = true;
            this.panelTimes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelTimes.Controls.Add(this.labelActivityTimesCaption);
            this.panelTimes.Controls.Add(this.netFlexGridTimes);
            this.panelTimes.Location = new System.Drawing.Point(3, 109);
            this.panelTimes.Name = "panelTimes";
            this.panelTimes.Size = new System.Drawing.Size(251, 54);
            this.panelTimes.TabIndex = 12;
            this.panelTimes.Resize += new System.EventHandler(this.panelTimes_Resize);
            // 
            // labelActivityTimesCaption
            // 
            this.labelActivityTimesCaption.Location = new System.Drawing.Point(9, 9);
            this.labelActivityTimesCaption.Name = "labelActivityTimesCaption";
            this.labelActivityTimesCaption.Size = new System.Drawing.Size(239, 16);
            this.labelActivityTimesCaption.TabIndex = 5;
            this.labelActivityTimesCaption.Text = "Activity times:";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.panelPreparationTime);
            this.flowLayoutPanel1.Controls.Add(this.panelDrillLength);
            this.flowLayoutPanel1.Controls.Add(this.panelValueBasis);
            this.flowLayoutPanel1.Controls.Add(this.panelTimes);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.MaximumSize = new System.Drawing.Size(600, 1024);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(294, 262);
            this.flowLayoutPanel1.TabIndex = 13;
            this.flowLayoutPanel1.WrapContents = false;
            this.flowLayoutPanel1.Resize += new System.EventHandler(this.flowLayoutPanel1_Resize);
            // 
            // ActivityTimesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.MaximumSize = new System.Drawing.Size(600, 1024);
            this.Name = "ActivityTimesControl";
            this.Size = new System.Drawing.Size(294, 262);
            this.Load += new System.EventHandler(this.ActivityTimesControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridTimes)).EndInit();
            this.panelPreparationTime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            this.panelDrillLength.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBoomLength)).EndInit();
            this.panelValueBasis.ResumeLayout(false);
            this.panelValueBasis.PerformLayout();
            this.panelTimes.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public NETFlexGrid.NETFlexGrid netFlexGridTimes;
        private System.Windows.Forms.Panel panelPreparationTime;
        public C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
        private System.Windows.Forms.Label labelPrepareTime;
        private System.Windows.Forms.Panel panelDrillLength;
        public C1.Win.C1Input.C1NumericEdit textBoxBoomLength;
        private System.Windows.Forms.Label labelBoomLength;
        private System.Windows.Forms.Panel panelValueBasis;
        private System.Windows.Forms.CheckBox checkBoxActivityTimePerMeter;
        private System.Windows.Forms.Panel panelTimes;
        private System.Windows.Forms.Label labelActivityTimesCaption;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    }
}
