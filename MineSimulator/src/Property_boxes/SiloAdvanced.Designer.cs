namespace MineSimulator.Property_boxes
{
    partial class SiloAdvanced
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.CheckBox checkBoxAllowRockToBeRemoved;

        private C1.Win.C1Input.C1NumericEdit textBoxTimeUntilClear;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.GroupBox groupBoxAdvanced;
        private System.Windows.Forms.Label labelTimeUntilClear;
        private System.Windows.Forms.Label labelTurn;
        private C1.Win.C1Input.C1NumericEdit textBoxTimesBetweenChecks;
        private System.Windows.Forms.Label labelTimesBetweenChecks;

        #region Component Designer generated code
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

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationAdvanced));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.checkBoxAllowRockToBeRemoved = new System.Windows.Forms.CheckBox();
            this.textBoxTimeUntilClear = new C1.Win.C1Input.C1NumericEdit();
            this.labelInfo = new System.Windows.Forms.Label();
            this.groupBoxAdvanced = new System.Windows.Forms.GroupBox();
            this.labelTurn = new System.Windows.Forms.Label();
            this.textBoxTimesBetweenChecks = new C1.Win.C1Input.C1NumericEdit();
            this.labelTimesBetweenChecks = new System.Windows.Forms.Label();
            this.labelTimeUntilClear = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeUntilClear)).BeginInit();
            this.groupBoxAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimesBetweenChecks)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.groupBoxAdvanced);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // checkBoxAllowRockToBeRemoved
            // 
            this.checkBoxAllowRockToBeRemoved.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxAllowRockToBeRemoved.Location = new System.Drawing.Point(9, 56);
            this.checkBoxAllowRockToBeRemoved.Name = "checkBoxAllowRockToBeRemoved";
            this.checkBoxAllowRockToBeRemoved.Size = new System.Drawing.Size(284, 20);
            this.checkBoxAllowRockToBeRemoved.TabIndex = 1;
            this.checkBoxAllowRockToBeRemoved.Text = "Allow any rock to be removed after a set time";
            this.checkBoxAllowRockToBeRemoved.CheckedChanged += new System.EventHandler(this.checkBoxAllowRockToBeRemoved_CheckedChanged);
            // 
            // textBoxTimeUntilClear
            // 
            this.textBoxTimeUntilClear.DataType = typeof(int);
            this.textBoxTimeUntilClear.Enabled = false;
            this.textBoxTimeUntilClear.Location = new System.Drawing.Point(257, 76);
            this.textBoxTimeUntilClear.Name = "textBoxTimeUntilClear";
            this.textBoxTimeUntilClear.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
            this.textBoxTimeUntilClear.Size = new System.Drawing.Size(59, 20);
            this.textBoxTimeUntilClear.TabIndex = 10;
            this.textBoxTimeUntilClear.Tag = null;
            this.textBoxTimeUntilClear.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTimeUntilClear.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxTimeUntilClear.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelInfo
            // 
            this.labelInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelInfo.Location = new System.Drawing.Point(6, 18);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(394, 35);
            this.labelInfo.TabIndex = 9;
            this.labelInfo.Text = "These settings control when any untouched rock at this location is allowed to be t" +
                "ransported away, even if it will not fill up a vehicle";
            // 
            // groupBoxAdvanced
            // 
            this.groupBoxAdvanced.Controls.Add(this.labelTurn);
            this.groupBoxAdvanced.Controls.Add(this.textBoxTimesBetweenChecks);
            this.groupBoxAdvanced.Controls.Add(this.labelTimesBetweenChecks);
            this.groupBoxAdvanced.Controls.Add(this.textBoxTimeUntilClear);
            this.groupBoxAdvanced.Controls.Add(this.labelTimeUntilClear);
            this.groupBoxAdvanced.Controls.Add(this.labelInfo);
            this.groupBoxAdvanced.Controls.Add(this.checkBoxAllowRockToBeRemoved);
            this.groupBoxAdvanced.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.groupBoxAdvanced.Location = new System.Drawing.Point(13, 15);
            this.groupBoxAdvanced.Name = "groupBoxAdvanced";
            this.groupBoxAdvanced.Size = new System.Drawing.Size(406, 135);
            this.groupBoxAdvanced.TabIndex = 13;
            this.groupBoxAdvanced.TabStop = false;
            this.groupBoxAdvanced.Text = "Advanced rock control";
            // 
            // labelTurn
            // 
            this.labelTurn.Enabled = false;
            this.labelTurn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelTurn.Location = new System.Drawing.Point(230, 105);
            this.labelTurn.Name = "labelTurn";
            this.labelTurn.Size = new System.Drawing.Size(30, 17);
            this.labelTurn.TabIndex = 11;
            this.labelTurn.Text = "turn";
            // 
            // textBoxTimesBetweenChecks
            // 
            this.textBoxTimesBetweenChecks.DataType = typeof(int);
            this.textBoxTimesBetweenChecks.Enabled = false;
            this.textBoxTimesBetweenChecks.Location = new System.Drawing.Point(165, 102);
            this.textBoxTimesBetweenChecks.Name = "textBoxTimesBetweenChecks";
            this.textBoxTimesBetweenChecks.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
            this.textBoxTimesBetweenChecks.Size = new System.Drawing.Size(59, 20);
            this.textBoxTimesBetweenChecks.TabIndex = 10;
            this.textBoxTimesBetweenChecks.Tag = null;
            this.textBoxTimesBetweenChecks.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTimesBetweenChecks.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxTimesBetweenChecks.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTimesBetweenChecks
            // 
            this.labelTimesBetweenChecks.Enabled = false;
            this.labelTimesBetweenChecks.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelTimesBetweenChecks.Location = new System.Drawing.Point(32, 105);
            this.labelTimesBetweenChecks.Name = "labelTimesBetweenChecks";
            this.labelTimesBetweenChecks.Size = new System.Drawing.Size(140, 17);
            this.labelTimesBetweenChecks.TabIndex = 10;
            this.labelTimesBetweenChecks.Text = "Check to clear after every";
            // 
            // labelTimeUntilClear
            // 
            this.labelTimeUntilClear.Enabled = false;
            this.labelTimeUntilClear.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelTimeUntilClear.Location = new System.Drawing.Point(32, 79);
            this.labelTimeUntilClear.Name = "labelTimeUntilClear";
            this.labelTimeUntilClear.Size = new System.Drawing.Size(228, 17);
            this.labelTimeUntilClear.TabIndex = 10;
            this.labelTimeUntilClear.Text = "Untouched rock can be moved after time (h):";
            // 
            // LoadingBayAdvanced
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LoadingBayAdvanced";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeUntilClear)).EndInit();
            this.groupBoxAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimesBetweenChecks)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void checkBoxAllowRockToBeRemoved_CheckedChanged(object sender, System.EventArgs e)
        {
            this.labelTimesBetweenChecks.Enabled = this.labelTimeUntilClear.Enabled = this.labelTurn.Enabled = this.textBoxTimeUntilClear.Enabled = this.textBoxTimesBetweenChecks.Enabled = this.checkBoxAllowRockToBeRemoved.Checked;
            this.ControlValueChanged(sender, e);
        }

    }
}
