namespace MineSimulator.Property_boxes
{
    partial class BTPGeneral
    {
		/// <summary> 
        /// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
		}

		#region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTPGeneral));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.comboBoxShiftSchedule = new System.Windows.Forms.ComboBox();
            this.labelShift = new System.Windows.Forms.Label();
            this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
            this.labelMineArea = new System.Windows.Forms.Label();
            this.textBoxExtraLoadingTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelExtraLoadingTime = new System.Windows.Forms.Label();
            this.availabilityForLocationControl1 = new MineSimulator.Controls.AvailabilityForLocationControl();
            this.receiveConfigurationControl1 = new MineSimulator.Controls.ReceiveConfigurationControl();
            this.loadingTransportCollectControl1 = new MineSimulator.Controls.LoadingTransportCollectControl();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxExtraLoadingTime)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.loadingTransportCollectControl1);
            this.panelMain.Controls.Add(this.receiveConfigurationControl1);
            this.panelMain.Controls.Add(this.availabilityForLocationControl1);
            this.panelMain.Controls.Add(this.textBoxExtraLoadingTime);
            this.panelMain.Controls.Add(this.labelExtraLoadingTime);
            this.panelMain.Controls.Add(this.textBoxMineArea);
            this.panelMain.Controls.Add(this.labelMineArea);
            this.panelMain.Controls.Add(this.comboBoxShiftSchedule);
            this.panelMain.Controls.Add(this.labelShift);
            this.panelMain.Location = new System.Drawing.Point(8, 9);
            this.panelMain.Size = new System.Drawing.Size(442, 279);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // comboBoxShiftSchedule
            // 
            this.comboBoxShiftSchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShiftSchedule.FormattingEnabled = true;
            this.comboBoxShiftSchedule.Location = new System.Drawing.Point(147, 121);
            this.comboBoxShiftSchedule.Name = "comboBoxShiftSchedule";
            this.comboBoxShiftSchedule.Size = new System.Drawing.Size(121, 21);
            this.comboBoxShiftSchedule.TabIndex = 33;
            // 
            // labelShift
            // 
            this.labelShift.Location = new System.Drawing.Point(15, 124);
            this.labelShift.Name = "labelShift";
            this.labelShift.Size = new System.Drawing.Size(152, 16);
            this.labelShift.TabIndex = 34;
            this.labelShift.Text = "Shift schedule:";
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.DataType = typeof(int);
            this.textBoxMineArea.Location = new System.Drawing.Point(215, 11);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
            this.textBoxMineArea.TabIndex = 35;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMineArea.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMineArea
            // 
            this.labelMineArea.Location = new System.Drawing.Point(15, 13);
            this.labelMineArea.Name = "labelMineArea";
            this.labelMineArea.Size = new System.Drawing.Size(96, 16);
            this.labelMineArea.TabIndex = 36;
            this.labelMineArea.Text = "Mine area:";
            // 
            // textBoxExtraLoadingTime
            // 
            this.textBoxExtraLoadingTime.DataType = typeof(int);
            this.textBoxExtraLoadingTime.Location = new System.Drawing.Point(204, 170);
            this.textBoxExtraLoadingTime.Name = "textBoxExtraLoadingTime";
            this.textBoxExtraLoadingTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((long)(0)), null, true, true)});
            this.textBoxExtraLoadingTime.Size = new System.Drawing.Size(67, 20);
            this.textBoxExtraLoadingTime.TabIndex = 37;
            this.textBoxExtraLoadingTime.Tag = null;
            this.textBoxExtraLoadingTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxExtraLoadingTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxExtraLoadingTime.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelExtraLoadingTime
            // 
            this.labelExtraLoadingTime.Location = new System.Drawing.Point(15, 172);
            this.labelExtraLoadingTime.Name = "labelExtraLoadingTime";
            this.labelExtraLoadingTime.Size = new System.Drawing.Size(146, 18);
            this.labelExtraLoadingTime.TabIndex = 38;
            this.labelExtraLoadingTime.Text = "Extra loading time / fill (s):";
            // 
            // availabilityForLocationControl1
            // 
            this.availabilityForLocationControl1.EnableCaption = "Use availability";
            this.availabilityForLocationControl1.Location = new System.Drawing.Point(18, 37);
            this.availabilityForLocationControl1.Name = "availabilityForLocationControl1";
            this.availabilityForLocationControl1.Size = new System.Drawing.Size(216, 77);
            this.availabilityForLocationControl1.TabIndex = 39;
            this.availabilityForLocationControl1.ValueBasisDefaultAsTonnage = true;
            // 
            // receiveConfigurationControl1
            // 
            this.receiveConfigurationControl1.AllowEmptyConfiguration = true;
            this.receiveConfigurationControl1.Location = new System.Drawing.Point(18, 193);
            this.receiveConfigurationControl1.Name = "receiveConfigurationControl1";
            this.receiveConfigurationControl1.Size = new System.Drawing.Size(199, 25);
            this.receiveConfigurationControl1.TabIndex = 42;
            this.receiveConfigurationControl1.Title = "Allowed to receive:";
            // 
            // loadingTransportCollectControl1
            // 
            this.loadingTransportCollectControl1.AllowCurrentAmount = true;
            this.loadingTransportCollectControl1.AllowDumpedAmount = false;
            this.loadingTransportCollectControl1.AllowFillGrade = false;
            this.loadingTransportCollectControl1.AllowHauledAmount = false;
            this.loadingTransportCollectControl1.AllowReceivedAmount = false;
            this.loadingTransportCollectControl1.AutoSize = true;
            this.loadingTransportCollectControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.loadingTransportCollectControl1.Location = new System.Drawing.Point(18, 236);
            this.loadingTransportCollectControl1.MinimumSize = new System.Drawing.Size(210, 26);
            this.loadingTransportCollectControl1.Name = "loadingTransportCollectControl1";
            this.loadingTransportCollectControl1.ShowStatisticTypes = false;
            this.loadingTransportCollectControl1.Size = new System.Drawing.Size(210, 26);
            this.loadingTransportCollectControl1.TabIndex = 43;
            // 
            // BTPGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BTPGeneral";
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxExtraLoadingTime)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ComboBox comboBoxShiftSchedule;
        private System.Windows.Forms.Label labelShift;
        private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
        private System.Windows.Forms.Label labelMineArea;
        private C1.Win.C1Input.C1NumericEdit textBoxExtraLoadingTime;
        private System.Windows.Forms.Label labelExtraLoadingTime;
        private Controls.AvailabilityForLocationControl availabilityForLocationControl1;
        private Controls.ReceiveConfigurationControl receiveConfigurationControl1;
        private Controls.LoadingTransportCollectControl loadingTransportCollectControl1;
    }
}
