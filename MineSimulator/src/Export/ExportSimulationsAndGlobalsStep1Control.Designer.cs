namespace MineSimulator.Export
{
	partial class ExportSimulationsAndGlobalsStep1Control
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSimulationsAndGlobalsStep1Control));
			this.textBoxExportFile = new System.Windows.Forms.TextBox();
			this.labelExportFile = new System.Windows.Forms.Label();
			this.buttonSelectFile = new System.Windows.Forms.Button();
			this.panelSimulations = new System.Windows.Forms.Panel();
			this.labelSimulations = new System.Windows.Forms.Label();
			this.radioButtonNoSimulation = new System.Windows.Forms.RadioButton();
			this.buttonSelectNone = new System.Windows.Forms.Button();
			this.netFlexGridSimulations = new NETFlexGrid.NETFlexGrid();
			this.buttonSelectAll = new System.Windows.Forms.Button();
			this.radioButtonCurrentSimulation = new System.Windows.Forms.RadioButton();
			this.radioButtonSelectedSimulations = new System.Windows.Forms.RadioButton();
			this.panelSimulations.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridSimulations)).BeginInit();
			this.SuspendLayout();
			// 
			// textBoxExportFile
			// 
			this.textBoxExportFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxExportFile.Location = new System.Drawing.Point(76, 15);
			this.textBoxExportFile.Name = "textBoxExportFile";
			this.textBoxExportFile.Size = new System.Drawing.Size(373, 20);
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
			this.buttonSelectFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectFile.Location = new System.Drawing.Point(455, 13);
			this.buttonSelectFile.Name = "buttonSelectFile";
			this.buttonSelectFile.Size = new System.Drawing.Size(25, 23);
			this.buttonSelectFile.TabIndex = 2;
			this.buttonSelectFile.Text = "...";
			this.buttonSelectFile.UseVisualStyleBackColor = true;
			this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
			// 
			// panelSimulations
			// 
			this.panelSimulations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelSimulations.Controls.Add(this.labelSimulations);
			this.panelSimulations.Controls.Add(this.radioButtonNoSimulation);
			this.panelSimulations.Controls.Add(this.buttonSelectNone);
			this.panelSimulations.Controls.Add(this.netFlexGridSimulations);
			this.panelSimulations.Controls.Add(this.buttonSelectAll);
			this.panelSimulations.Controls.Add(this.radioButtonCurrentSimulation);
			this.panelSimulations.Controls.Add(this.radioButtonSelectedSimulations);
			this.panelSimulations.Location = new System.Drawing.Point(17, 51);
			this.panelSimulations.Name = "panelSimulations";
			this.panelSimulations.Size = new System.Drawing.Size(463, 236);
			this.panelSimulations.TabIndex = 15;
			// 
			// labelSimulations
			// 
			this.labelSimulations.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSimulations.Location = new System.Drawing.Point(3, 7);
			this.labelSimulations.Name = "labelSimulations";
			this.labelSimulations.Size = new System.Drawing.Size(112, 16);
			this.labelSimulations.TabIndex = 7;
			this.labelSimulations.Text = "Simulation items";
			// 
			// radioButtonNoSimulation
			// 
			this.radioButtonNoSimulation.Checked = true;
			this.radioButtonNoSimulation.Location = new System.Drawing.Point(3, 31);
			this.radioButtonNoSimulation.Name = "radioButtonNoSimulation";
			this.radioButtonNoSimulation.Size = new System.Drawing.Size(144, 16);
			this.radioButtonNoSimulation.TabIndex = 7;
			this.radioButtonNoSimulation.TabStop = true;
			this.radioButtonNoSimulation.Text = "No simulation";
			// 
			// buttonSelectNone
			// 
			this.buttonSelectNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectNone.Enabled = false;
			this.buttonSelectNone.Location = new System.Drawing.Point(382, 72);
			this.buttonSelectNone.Name = "buttonSelectNone";
			this.buttonSelectNone.Size = new System.Drawing.Size(75, 23);
			this.buttonSelectNone.TabIndex = 11;
			this.buttonSelectNone.Text = "Select none";
			this.buttonSelectNone.Click += new System.EventHandler(this.buttonSelectNone_Click);
			// 
			// netFlexGridSimulations
			// 
			this.netFlexGridSimulations.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridSimulations.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridSimulations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.netFlexGridSimulations.AutoAdjustSize = false;
			this.netFlexGridSimulations.AutoClipboard = true;
			this.netFlexGridSimulations.ColumnInfo = resources.GetString("netFlexGridSimulations.ColumnInfo");
			this.netFlexGridSimulations.EnableContextMenu = true;
			this.netFlexGridSimulations.Enabled = false;
			this.netFlexGridSimulations.ExtendLastCol = true;
			this.netFlexGridSimulations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netFlexGridSimulations.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridSimulations.Location = new System.Drawing.Point(3, 103);
			this.netFlexGridSimulations.Name = "netFlexGridSimulations";
			this.netFlexGridSimulations.Rows.Count = 1;
			this.netFlexGridSimulations.Rows.DefaultSize = 19;
			this.netFlexGridSimulations.Size = new System.Drawing.Size(454, 130);
			this.netFlexGridSimulations.StyleInfo = resources.GetString("netFlexGridSimulations.StyleInfo");
			this.netFlexGridSimulations.TabIndex = 12;
			// 
			// buttonSelectAll
			// 
			this.buttonSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectAll.Enabled = false;
			this.buttonSelectAll.Location = new System.Drawing.Point(382, 48);
			this.buttonSelectAll.Name = "buttonSelectAll";
			this.buttonSelectAll.Size = new System.Drawing.Size(75, 23);
			this.buttonSelectAll.TabIndex = 10;
			this.buttonSelectAll.Text = "Select all";
			this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
			// 
			// radioButtonCurrentSimulation
			// 
			this.radioButtonCurrentSimulation.Location = new System.Drawing.Point(3, 55);
			this.radioButtonCurrentSimulation.Name = "radioButtonCurrentSimulation";
			this.radioButtonCurrentSimulation.Size = new System.Drawing.Size(144, 16);
			this.radioButtonCurrentSimulation.TabIndex = 8;
			this.radioButtonCurrentSimulation.Text = "Current simulation";
			// 
			// radioButtonSelectedSimulations
			// 
			this.radioButtonSelectedSimulations.Location = new System.Drawing.Point(3, 79);
			this.radioButtonSelectedSimulations.Name = "radioButtonSelectedSimulations";
			this.radioButtonSelectedSimulations.Size = new System.Drawing.Size(176, 16);
			this.radioButtonSelectedSimulations.TabIndex = 9;
			this.radioButtonSelectedSimulations.Text = "Selected simulations";
			this.radioButtonSelectedSimulations.CheckedChanged += new System.EventHandler(this.radioButtonSelectedSimulations_CheckedChanged_1);
			// 
			// ExportSimulationsAndGlobalsStep1Control
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelSimulations);
			this.Controls.Add(this.buttonSelectFile);
			this.Controls.Add(this.labelExportFile);
			this.Controls.Add(this.textBoxExportFile);
			this.Name = "ExportSimulationsAndGlobalsStep1Control";
			this.Size = new System.Drawing.Size(495, 290);
			this.Load += new System.EventHandler(this.ExportResultsStep1Control_Load);
			this.panelSimulations.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridSimulations)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox textBoxExportFile;
		private System.Windows.Forms.Label labelExportFile;
		private System.Windows.Forms.Button buttonSelectFile;
		private System.Windows.Forms.Panel panelSimulations;
		private System.Windows.Forms.Label labelSimulations;
		private System.Windows.Forms.RadioButton radioButtonNoSimulation;
		private System.Windows.Forms.Button buttonSelectNone;
		private NETFlexGrid.NETFlexGrid netFlexGridSimulations;
		private System.Windows.Forms.Button buttonSelectAll;
		private System.Windows.Forms.RadioButton radioButtonCurrentSimulation;
		private System.Windows.Forms.RadioButton radioButtonSelectedSimulations;
	}
}
