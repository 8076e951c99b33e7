namespace SimDataStorage.PropertyBoxes
{
    partial class GeneralAvailabilityForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralAvailabilityForm));
            this.checkBoxEnable = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.netFlexGridTimes = new NETFlexGrid.NETFlexGrid();
            this.panelMain = new ExtendedPanel.ExtendedPanel();
            this.comboBoxReportLength = new System.Windows.Forms.ComboBox();
            this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
            this.labelPeriodLength = new System.Windows.Forms.Label();
            this.labelStartAvailability = new System.Windows.Forms.Label();
            this.buttonNew = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridTimes)).BeginInit();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxEnable
            // 
            this.checkBoxEnable.AutoSize = true;
            this.checkBoxEnable.Location = new System.Drawing.Point(12, 12);
            this.checkBoxEnable.Name = "checkBoxEnable";
            this.checkBoxEnable.Size = new System.Drawing.Size(59, 17);
            this.checkBoxEnable.TabIndex = 0;
            this.checkBoxEnable.Text = "Enable";
            this.checkBoxEnable.UseVisualStyleBackColor = true;
            this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(55, 141);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(147, 141);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // netFlexGridTimes
            // 
            this.netFlexGridTimes.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridTimes.AutoAdjustSize = false;
            this.netFlexGridTimes.ColumnInfo = resources.GetString("netFlexGridTimes.ColumnInfo");
            this.netFlexGridTimes.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridTimes.Location = new System.Drawing.Point(12, 90);
            this.netFlexGridTimes.Name = "netFlexGridTimes";
            this.netFlexGridTimes.Rows.Count = 1;
            this.netFlexGridTimes.Rows.DefaultSize = 17;
            this.netFlexGridTimes.Size = new System.Drawing.Size(223, 21);
            this.netFlexGridTimes.StyleInfo = resources.GetString("netFlexGridTimes.StyleInfo");
            this.netFlexGridTimes.TabIndex = 5;
            this.netFlexGridTimes.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridTimes_OwnerDrawCell);
            this.netFlexGridTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridTimes_CellChanged);
            // 
            // panelMain
            // 
            this.panelMain.BorderColor = System.Drawing.Color.Gray;
            this.panelMain.CaptionColorOne = System.Drawing.Color.White;
            this.panelMain.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelMain.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain.CaptionTextColor = System.Drawing.Color.Black;
            this.panelMain.Controls.Add(this.comboBoxReportLength);
            this.panelMain.Controls.Add(this.textBoxGeneralAvailability);
            this.panelMain.Controls.Add(this.labelPeriodLength);
            this.panelMain.Controls.Add(this.labelStartAvailability);
            this.panelMain.Controls.Add(this.checkBoxEnable);
            this.panelMain.Controls.Add(this.netFlexGridTimes);
            this.panelMain.Controls.Add(this.buttonNew);
            this.panelMain.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelMain.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelMain.Location = new System.Drawing.Point(8, 12);
            this.panelMain.Name = "panelMain";
            this.panelMain.ShowCaption = false;
            this.panelMain.Size = new System.Drawing.Size(289, 123);
            this.panelMain.TabIndex = 12;
            // 
            // comboBoxReportLength
            // 
            this.comboBoxReportLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReportLength.Location = new System.Drawing.Point(109, 63);
            this.comboBoxReportLength.Name = "comboBoxReportLength";
            this.comboBoxReportLength.Size = new System.Drawing.Size(121, 21);
            this.comboBoxReportLength.TabIndex = 9;
            this.comboBoxReportLength.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxGeneralAvailability
            // 
            this.textBoxGeneralAvailability.CustomFormat = "##0";
            this.textBoxGeneralAvailability.DataType = typeof(double);
            this.textBoxGeneralAvailability.ErrorInfo.CanLoseFocus = true;
            this.textBoxGeneralAvailability.ErrorInfo.ShowErrorMessage = false;
            this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(109, 32);
            this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
            this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
            this.textBoxGeneralAvailability.Size = new System.Drawing.Size(64, 20);
            this.textBoxGeneralAvailability.TabIndex = 8;
            this.textBoxGeneralAvailability.Tag = null;
            this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxGeneralAvailability.Value = 0;
            this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxGeneralAvailability.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelPeriodLength
            // 
            this.labelPeriodLength.AutoSize = true;
            this.labelPeriodLength.Location = new System.Drawing.Point(9, 65);
            this.labelPeriodLength.Name = "labelPeriodLength";
            this.labelPeriodLength.Size = new System.Drawing.Size(72, 13);
            this.labelPeriodLength.TabIndex = 7;
            this.labelPeriodLength.Text = "Period length:";
            // 
            // labelStartAvailability
            // 
            this.labelStartAvailability.AutoSize = true;
            this.labelStartAvailability.Location = new System.Drawing.Point(9, 32);
            this.labelStartAvailability.Name = "labelStartAvailability";
            this.labelStartAvailability.Size = new System.Drawing.Size(94, 13);
            this.labelStartAvailability.TabIndex = 7;
            this.labelStartAvailability.Text = "Availability at start:";
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(241, 89);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(45, 23);
            this.buttonNew.TabIndex = 6;
            this.buttonNew.Text = "New";
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Settings.ico");
            // 
            // GeneralAvailabilityForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(309, 170);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GeneralAvailabilityForm";
            this.Text = "Availability for development";
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridTimes)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxEnable;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private NETFlexGrid.NETFlexGrid netFlexGridTimes;
        private ExtendedPanel.ExtendedPanel panelMain;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label labelStartAvailability;
        private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
        private System.Windows.Forms.Label labelPeriodLength;
        private System.Windows.Forms.ComboBox comboBoxReportLength;
    }
}
