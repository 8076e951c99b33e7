namespace MineSimulator.Dialog_boxes
{
    partial class LinkPropertyForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinkPropertyForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.textBoxTime = new C1.Win.C1Input.C1NumericEdit();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.radioButtonEndToStart = new System.Windows.Forms.RadioButton();
            this.radioButtonStartToStart = new System.Windows.Forms.RadioButton();
            this.labelDelay = new System.Windows.Forms.Label();
            this.panelCommon = new ExtendedPanel.ExtendedPanel();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTime)).BeginInit();
            this.panelCommon.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(48, 89);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(65, 22);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textBoxTime
            // 
            this.textBoxTime.CustomFormat = "#0.#";
            this.textBoxTime.DataType = typeof(double);
            this.textBoxTime.ErrorInfo.CanLoseFocus = true;
            this.textBoxTime.ErrorInfo.ShowErrorMessage = false;
            this.textBoxTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxTime.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxTime.Location = new System.Drawing.Point(107, 35);
            this.textBoxTime.Name = "textBoxTime";
            this.textBoxTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, true, true)});
            this.textBoxTime.Size = new System.Drawing.Size(75, 20);
            this.textBoxTime.TabIndex = 2;
            this.textBoxTime.Tag = null;
            this.textBoxTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTime.Value = 0;
            this.textBoxTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(119, 89);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(65, 22);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // radioButtonEndToStart
            // 
            this.radioButtonEndToStart.AutoSize = true;
            this.radioButtonEndToStart.Location = new System.Drawing.Point(107, 12);
            this.radioButtonEndToStart.Name = "radioButtonEndToStart";
            this.radioButtonEndToStart.Size = new System.Drawing.Size(81, 17);
            this.radioButtonEndToStart.TabIndex = 3;
            this.radioButtonEndToStart.TabStop = true;
            this.radioButtonEndToStart.Text = "End to Start";
            this.radioButtonEndToStart.UseVisualStyleBackColor = true;
            this.radioButtonEndToStart.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // radioButtonStartToStart
            // 
            this.radioButtonStartToStart.AutoSize = true;
            this.radioButtonStartToStart.Location = new System.Drawing.Point(17, 12);
            this.radioButtonStartToStart.Name = "radioButtonStartToStart";
            this.radioButtonStartToStart.Size = new System.Drawing.Size(84, 17);
            this.radioButtonStartToStart.TabIndex = 3;
            this.radioButtonStartToStart.TabStop = true;
            this.radioButtonStartToStart.Text = "Start to Start";
            this.radioButtonStartToStart.UseVisualStyleBackColor = true;
            this.radioButtonStartToStart.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelDelay
            // 
            this.labelDelay.AutoSize = true;
            this.labelDelay.Location = new System.Drawing.Point(17, 38);
            this.labelDelay.Name = "labelDelay";
            this.labelDelay.Size = new System.Drawing.Size(68, 13);
            this.labelDelay.TabIndex = 4;
            this.labelDelay.Text = "Delay (days):";
            // 
            // panelCommon
            // 
            this.panelCommon.BorderColor = System.Drawing.Color.Gray;
            this.panelCommon.CaptionColorOne = System.Drawing.Color.White;
            this.panelCommon.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelCommon.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelCommon.CaptionTextColor = System.Drawing.Color.Black;
            this.panelCommon.Controls.Add(this.textBoxTime);
            this.panelCommon.Controls.Add(this.radioButtonEndToStart);
            this.panelCommon.Controls.Add(this.labelDelay);
            this.panelCommon.Controls.Add(this.radioButtonStartToStart);
            this.panelCommon.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelCommon.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelCommon.Location = new System.Drawing.Point(12, 12);
            this.panelCommon.Name = "panelCommon";
            this.panelCommon.ShowCaption = false;
            this.panelCommon.Size = new System.Drawing.Size(205, 69);
            this.panelCommon.TabIndex = 5;
            // 
            // LinkPropertyForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(230, 118);
            this.Controls.Add(this.panelCommon);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LinkPropertyForm";
            this.Text = "Link Property";
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTime)).EndInit();
            this.panelCommon.ResumeLayout(false);
            this.panelCommon.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonOK;
        private C1.Win.C1Input.C1NumericEdit textBoxTime;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.RadioButton radioButtonEndToStart;
        private System.Windows.Forms.RadioButton radioButtonStartToStart;
        private System.Windows.Forms.Label labelDelay;
        private ExtendedPanel.ExtendedPanel panelCommon;
    }
}
