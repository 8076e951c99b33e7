namespace MineSimulator.Controls
{
	partial class DistributionControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelTitle;
		public NETFlexGrid.NETFlexGrid netFlexGridTime;
		private System.Windows.Forms.ComboBox comboBoxDistributionType;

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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DistributionControl));
			this.labelTitle = new System.Windows.Forms.Label();
			this.netFlexGridTime = new NETFlexGrid.NETFlexGrid();
			this.comboBoxDistributionType = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridTime)).BeginInit();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Location = new System.Drawing.Point(-3, 6);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(51, 13);
			this.labelTitle.TabIndex = 6;
			this.labelTitle.Text = "Time (hr):";
			// 
			// netFlexGridTime
			// 
			this.netFlexGridTime.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridTime.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridTime.AutoAdjustSize = false;
			this.netFlexGridTime.AutoClipboard = true;
			this.netFlexGridTime.ColumnInfo = resources.GetString("netFlexGridTime.ColumnInfo");
			this.netFlexGridTime.EnableContextMenu = true;
			this.netFlexGridTime.ExtendLastCol = true;
			this.netFlexGridTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netFlexGridTime.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridTime.Location = new System.Drawing.Point(0, 22);
			this.netFlexGridTime.Name = "netFlexGridTime";
			this.netFlexGridTime.Rows.Count = 2;
			this.netFlexGridTime.Rows.DefaultSize = 19;
			this.netFlexGridTime.Size = new System.Drawing.Size(226, 43);
			this.netFlexGridTime.StyleInfo = resources.GetString("netFlexGridTime.StyleInfo");
			this.netFlexGridTime.TabIndex = 7;
			this.netFlexGridTime.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridFixTime_CellChanged);
			// 
			// comboBoxDistributionType
			// 
			this.comboBoxDistributionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDistributionType.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxDistributionType.FormattingEnabled = true;
			this.comboBoxDistributionType.Location = new System.Drawing.Point(86, 3);
			this.comboBoxDistributionType.Name = "comboBoxDistributionType";
			this.comboBoxDistributionType.Size = new System.Drawing.Size(141, 20);
			this.comboBoxDistributionType.TabIndex = 9;
			this.comboBoxDistributionType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDistributionType_SelectedIndexChanged);
			// 
			// DistributionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.comboBoxDistributionType);
			this.Controls.Add(this.netFlexGridTime);
			this.Controls.Add(this.labelTitle);
			this.Name = "DistributionControl";
			this.Size = new System.Drawing.Size(230, 62);
			this.Load += new System.EventHandler(this.DistributionControl_Load);
			this.Resize += new System.EventHandler(this.DistributionControl_Resize);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridTime)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
