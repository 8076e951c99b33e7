namespace MineSimulator.Property_boxes
{
	partial class SectionDependsOn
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionDependsOn));
			this.netFlexGridDependsOn = new NETFlexGrid.NETFlexGrid();
			this.labelInformation = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridDependsOn)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.labelInformation);
			this.panelMain.Controls.Add(this.netFlexGridDependsOn);
			// 
			// netFlexGridDependsOn
			// 
			this.netFlexGridDependsOn.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridDependsOn.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridDependsOn.AutoAdjustSize = false;
			this.netFlexGridDependsOn.ColumnInfo = resources.GetString("netFlexGridDependsOn.ColumnInfo");
			this.netFlexGridDependsOn.ExtendLastCol = true;
			this.netFlexGridDependsOn.Location = new System.Drawing.Point(20, 41);
			this.netFlexGridDependsOn.Name = "netFlexGridDependsOn";
			this.netFlexGridDependsOn.Rows.Count = 12;
			this.netFlexGridDependsOn.Rows.DefaultSize = 17;
			this.netFlexGridDependsOn.Size = new System.Drawing.Size(407, 208);
			this.netFlexGridDependsOn.StyleInfo = resources.GetString("netFlexGridDependsOn.StyleInfo");
			this.netFlexGridDependsOn.TabIndex = 2;
			this.netFlexGridDependsOn.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDependsOn_BeforeEdit);
			this.netFlexGridDependsOn.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDependsOn_CellChanged);
			// 
			// labelInformation
			// 
			this.labelInformation.Location = new System.Drawing.Point(17, 24);
			this.labelInformation.Name = "labelInformation";
			this.labelInformation.Size = new System.Drawing.Size(354, 14);
			this.labelInformation.TabIndex = 21;
			this.labelInformation.Text = "This section depends on objects in this list:";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			// 
			// SectionDependsOn
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "SectionDependsOn";
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridDependsOn)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private NETFlexGrid.NETFlexGrid netFlexGridDependsOn;
		private System.Windows.Forms.Label labelInformation;
		private System.Windows.Forms.ImageList imageList1;
	}
}
