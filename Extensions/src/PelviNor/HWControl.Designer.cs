namespace PelviNor
{
    partial class HWControl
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
			this.extendedPanelHW = new ExtendedPanel.ExtendedPanel();
            this.labelVBOInfo = new System.Windows.Forms.Label();
            this.labelVersionInfo = new System.Windows.Forms.Label();
            this.labelVendorInfo = new System.Windows.Forms.Label();
            this.labelVBO = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelVendor = new System.Windows.Forms.Label();
            this.labelHW = new System.Windows.Forms.Label();
            this.checkBoxDrawUsingHW = new System.Windows.Forms.CheckBox();
            this.extendedPanelHW.SuspendLayout();
            this.SuspendLayout();
            // 
            // extendedPanelHW
            // 
            this.extendedPanelHW.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelHW.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelHW.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelHW.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelHW.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelHW.Controls.Add(this.labelVBOInfo);
            this.extendedPanelHW.Controls.Add(this.labelVersionInfo);
            this.extendedPanelHW.Controls.Add(this.labelVendorInfo);
            this.extendedPanelHW.Controls.Add(this.labelVBO);
            this.extendedPanelHW.Controls.Add(this.labelVersion);
            this.extendedPanelHW.Controls.Add(this.labelVendor);
            this.extendedPanelHW.Controls.Add(this.labelHW);
            this.extendedPanelHW.Controls.Add(this.checkBoxDrawUsingHW);
            this.extendedPanelHW.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelHW.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelHW.Location = new System.Drawing.Point(16, 16);
            this.extendedPanelHW.Name = "extendedPanelHW";
            this.extendedPanelHW.ShowCaption = false;
            this.extendedPanelHW.Size = new System.Drawing.Size(264, 223);
            this.extendedPanelHW.TabIndex = 3;
            // 
            // labelVBOInfo
            // 
            this.labelVBOInfo.AutoSize = true;
            this.labelVBOInfo.Location = new System.Drawing.Point(88, 72);
            this.labelVBOInfo.Name = "labelVBOInfo";
            this.labelVBOInfo.Size = new System.Drawing.Size(0, 13);
            this.labelVBOInfo.TabIndex = 9;
            // 
            // labelVersionInfo
            // 
            this.labelVersionInfo.AutoSize = true;
            this.labelVersionInfo.Location = new System.Drawing.Point(88, 56);
            this.labelVersionInfo.Name = "labelVersionInfo";
            this.labelVersionInfo.Size = new System.Drawing.Size(0, 13);
            this.labelVersionInfo.TabIndex = 8;
            // 
            // labelVendorInfo
            // 
            this.labelVendorInfo.AutoSize = true;
            this.labelVendorInfo.Location = new System.Drawing.Point(88, 40);
            this.labelVendorInfo.Name = "labelVendorInfo";
            this.labelVendorInfo.Size = new System.Drawing.Size(0, 13);
            this.labelVendorInfo.TabIndex = 7;
            // 
            // labelVBO
            // 
            this.labelVBO.AutoSize = true;
            this.labelVBO.Location = new System.Drawing.Point(20, 72);
            this.labelVBO.Name = "labelVBO";
            this.labelVBO.Size = new System.Drawing.Size(70, 13);
            this.labelVBO.TabIndex = 6;
            this.labelVBO.Text = "VBO support:";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(20, 56);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(45, 13);
            this.labelVersion.TabIndex = 5;
            this.labelVersion.Text = "Version:";
            // 
            // labelVendor
            // 
            this.labelVendor.AutoSize = true;
            this.labelVendor.Location = new System.Drawing.Point(20, 40);
            this.labelVendor.Name = "labelVendor";
            this.labelVendor.Size = new System.Drawing.Size(44, 13);
            this.labelVendor.TabIndex = 4;
            this.labelVendor.Text = "Vendor:";
            // 
            // labelHW
            // 
            this.labelHW.AutoSize = true;
            this.labelHW.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHW.Location = new System.Drawing.Point(16, 16);
            this.labelHW.Name = "labelHW";
            this.labelHW.Size = new System.Drawing.Size(112, 15);
            this.labelHW.TabIndex = 0;
            this.labelHW.Text = "Graphics Library";
            // 
            // checkBoxDrawUsingHW
            // 
            this.checkBoxDrawUsingHW.AutoSize = true;
            this.checkBoxDrawUsingHW.Location = new System.Drawing.Point(20, 96);
            this.checkBoxDrawUsingHW.Name = "checkBoxDrawUsingHW";
            this.checkBoxDrawUsingHW.Size = new System.Drawing.Size(167, 17);
            this.checkBoxDrawUsingHW.TabIndex = 2;
            this.checkBoxDrawUsingHW.Text = "Enable hardware acceleration";
            this.checkBoxDrawUsingHW.UseVisualStyleBackColor = true;
            this.checkBoxDrawUsingHW.CheckedChanged += new System.EventHandler(this.checkBoxDrawUsingHW_CheckedChanged);
            // 
            // HWControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.extendedPanelHW);
            this.Name = "HWControl";
            this.extendedPanelHW.ResumeLayout(false);
			this.extendedPanelHW.PerformLayout();
            this.ResumeLayout(false);
		}
        #endregion

        private ExtendedPanel.ExtendedPanel extendedPanelHW;
        private System.Windows.Forms.Label labelVendor;
        private System.Windows.Forms.CheckBox checkBoxDrawUsingHW;
        private System.Windows.Forms.Label labelHW;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelVBO;
        private System.Windows.Forms.Label labelVBOInfo;
        private System.Windows.Forms.Label labelVersionInfo;
        private System.Windows.Forms.Label labelVendorInfo;
 	}
}
