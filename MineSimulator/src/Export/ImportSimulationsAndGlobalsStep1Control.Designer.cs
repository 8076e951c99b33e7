namespace MineSimulator.Export
{
    partial class ImportSimulationsAndGlobalsStep1Control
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.textBoxImportFile = new System.Windows.Forms.TextBox();
            this.labelImportFile = new System.Windows.Forms.Label();
            this.buttonSelectFile = new System.Windows.Forms.Button();
            this.groupBoxFileInfo = new System.Windows.Forms.GroupBox();
            this.labelModifiedValue = new System.Windows.Forms.Label();
            this.labelModified = new System.Windows.Forms.Label();
            this.labelCreatedValue = new System.Windows.Forms.Label();
            this.labelCreated = new System.Windows.Forms.Label();
            this.groupBoxFileInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxImportFile
            // 
            this.textBoxImportFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxImportFile.Location = new System.Drawing.Point(76, 15);
            this.textBoxImportFile.Name = "textBoxImportFile";
            this.textBoxImportFile.Size = new System.Drawing.Size(373, 20);
            this.textBoxImportFile.TabIndex = 0;
            this.textBoxImportFile.TextChanged += new System.EventHandler(this.textBoxImportFile_TextChanged);
            // 
            // labelImportFile
            // 
            this.labelImportFile.AutoSize = true;
            this.labelImportFile.Location = new System.Drawing.Point(14, 18);
            this.labelImportFile.Name = "labelImportFile";
            this.labelImportFile.Size = new System.Drawing.Size(55, 13);
            this.labelImportFile.TabIndex = 1;
            this.labelImportFile.Text = "Import file:";
            // 
            // buttonSelectFile
            // 
            this.buttonSelectFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectFile.Location = new System.Drawing.Point(455, 13);
            this.buttonSelectFile.Name = "buttonSelectFile";
            this.buttonSelectFile.Size = new System.Drawing.Size(25, 23);
            this.buttonSelectFile.TabIndex = 2;
            this.buttonSelectFile.Text = "...";
            this.buttonSelectFile.UseVisualStyleBackColor = true;
            this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
            // 
            // groupBoxFileInfo
            // 
            this.groupBoxFileInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxFileInfo.Controls.Add(this.labelModifiedValue);
            this.groupBoxFileInfo.Controls.Add(this.labelModified);
            this.groupBoxFileInfo.Controls.Add(this.labelCreatedValue);
            this.groupBoxFileInfo.Controls.Add(this.labelCreated);
            this.groupBoxFileInfo.Location = new System.Drawing.Point(17, 41);
            this.groupBoxFileInfo.Name = "groupBoxFileInfo";
            this.groupBoxFileInfo.Size = new System.Drawing.Size(463, 246);
            this.groupBoxFileInfo.TabIndex = 3;
            this.groupBoxFileInfo.TabStop = false;
            this.groupBoxFileInfo.Text = "File info";
            // 
            // labelModifiedValue
            // 
            this.labelModifiedValue.AutoSize = true;
            this.labelModifiedValue.Location = new System.Drawing.Point(56, 56);
            this.labelModifiedValue.Name = "labelModifiedValue";
            this.labelModifiedValue.Size = new System.Drawing.Size(10, 13);
            this.labelModifiedValue.TabIndex = 2;
            this.labelModifiedValue.Text = "-";
            // 
            // labelModified
            // 
            this.labelModified.AutoSize = true;
            this.labelModified.Location = new System.Drawing.Point(6, 56);
            this.labelModified.Name = "labelModified";
            this.labelModified.Size = new System.Drawing.Size(50, 13);
            this.labelModified.TabIndex = 1;
            this.labelModified.Text = "Modified:";
            // 
            // labelCreatedValue
            // 
            this.labelCreatedValue.AutoSize = true;
            this.labelCreatedValue.Location = new System.Drawing.Point(56, 31);
            this.labelCreatedValue.Name = "labelCreatedValue";
            this.labelCreatedValue.Size = new System.Drawing.Size(10, 13);
            this.labelCreatedValue.TabIndex = 0;
            this.labelCreatedValue.Text = "-";
            // 
            // labelCreated
            // 
            this.labelCreated.AutoSize = true;
            this.labelCreated.Location = new System.Drawing.Point(6, 31);
            this.labelCreated.Name = "labelCreated";
            this.labelCreated.Size = new System.Drawing.Size(47, 13);
            this.labelCreated.TabIndex = 0;
            this.labelCreated.Text = "Created:";
            // 
            // ImportSimulationsAndGlobalsStep1Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxFileInfo);
            this.Controls.Add(this.buttonSelectFile);
            this.Controls.Add(this.labelImportFile);
            this.Controls.Add(this.textBoxImportFile);
            this.Name = "ImportSimulationsAndGlobalsStep1Control";
            this.Size = new System.Drawing.Size(495, 290);
            this.Load += new System.EventHandler(this.ImportResultsStep1Control_Load);
            this.groupBoxFileInfo.ResumeLayout(false);
            this.groupBoxFileInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxImportFile;
        private System.Windows.Forms.Label labelImportFile;
        private System.Windows.Forms.Button buttonSelectFile;
        private System.Windows.Forms.GroupBox groupBoxFileInfo;
        private System.Windows.Forms.Label labelModifiedValue;
        private System.Windows.Forms.Label labelModified;
        private System.Windows.Forms.Label labelCreatedValue;
        private System.Windows.Forms.Label labelCreated;
    }
}
