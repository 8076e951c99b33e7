namespace MineSimulator.Export
{
	partial class ExportInputsToExcelStep1Control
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
			this.textBoxExportFile = new System.Windows.Forms.TextBox();
			this.labelExportFile = new System.Windows.Forms.Label();
			this.buttonSelectFile = new System.Windows.Forms.Button();
			this.labelDataToExport = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBoxExportFile
			// 
			this.textBoxExportFile.Location = new System.Drawing.Point(76, 15);
			this.textBoxExportFile.Name = "textBoxExportFile";
			this.textBoxExportFile.Size = new System.Drawing.Size(306, 20);
			this.textBoxExportFile.TabIndex = 0;
			// 
			// labelExportFile
			// 
			this.labelExportFile.AutoSize = true;
			this.labelExportFile.Location = new System.Drawing.Point(14, 18);
			this.labelExportFile.Name = "labelExportFile";
			this.labelExportFile.Size = new System.Drawing.Size(56, 13);
			this.labelExportFile.TabIndex = 1;
			this.labelExportFile.Text = "Export file:";
			// 
			// buttonSelectFile
			// 
			this.buttonSelectFile.Location = new System.Drawing.Point(388, 13);
			this.buttonSelectFile.Name = "buttonSelectFile";
			this.buttonSelectFile.Size = new System.Drawing.Size(25, 23);
			this.buttonSelectFile.TabIndex = 2;
			this.buttonSelectFile.Text = "...";
			this.buttonSelectFile.UseVisualStyleBackColor = true;
			this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
			// 
			// labelDataToExport
			// 
			this.labelDataToExport.AutoSize = true;
			this.labelDataToExport.Location = new System.Drawing.Point(14, 51);
			this.labelDataToExport.Name = "labelDataToExport";
			this.labelDataToExport.Size = new System.Drawing.Size(77, 13);
			this.labelDataToExport.TabIndex = 3;
			this.labelDataToExport.Text = "Data to export:";
			// 
			// ExportInputsToExcelStep1Control
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelDataToExport);
			this.Controls.Add(this.buttonSelectFile);
			this.Controls.Add(this.labelExportFile);
			this.Controls.Add(this.textBoxExportFile);
			this.Name = "ExportResultsStep1Control";
			this.Size = new System.Drawing.Size(495, 290);
			this.Load += new System.EventHandler(this.ExportResultsStep1Control_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox textBoxExportFile;
		private System.Windows.Forms.Label labelExportFile;
		private System.Windows.Forms.Button buttonSelectFile;
		private System.Windows.Forms.Label labelDataToExport;
	}
}
