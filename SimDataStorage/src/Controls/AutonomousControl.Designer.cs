namespace SimDataStorage.Controls
{
  partial class AutonomousControl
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutonomousControl));
      this.labelExtraRepairTime = new System.Windows.Forms.Label();
      this.labelTimeToFix = new System.Windows.Forms.Label();
      this.netFlexGridFixTime = new NETFlexGrid.NETFlexGrid();
      this.comboBoxDistributionType = new System.Windows.Forms.ComboBox();
      this.checkBoxAutonomous = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.netFlexGridFixTime)).BeginInit();
      this.SuspendLayout();
      // 
      // labelExtraRepairTime
      // 
      this.labelExtraRepairTime.AutoSize = true;
      this.labelExtraRepairTime.Enabled = false;
      this.labelExtraRepairTime.Location = new System.Drawing.Point(17, 23);
      this.labelExtraRepairTime.Name = "labelExtraRepairTime";
      this.labelExtraRepairTime.Size = new System.Drawing.Size(193, 13);
      this.labelExtraRepairTime.TabIndex = 1;
      this.labelExtraRepairTime.Text = "Extra repair time during autonomous op:";
      // 
      // labelTimeToFix
      // 
      this.labelTimeToFix.AutoSize = true;
      this.labelTimeToFix.Enabled = false;
      this.labelTimeToFix.Location = new System.Drawing.Point(17, 45);
      this.labelTimeToFix.Name = "labelTimeToFix";
      this.labelTimeToFix.Size = new System.Drawing.Size(83, 13);
      this.labelTimeToFix.TabIndex = 6;
      this.labelTimeToFix.Text = "Time to fix (min):";
      // 
      // netFlexGridFixTime
      // 
      this.netFlexGridFixTime.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
      this.netFlexGridFixTime.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.netFlexGridFixTime.AutoAdjustSize = false;
      this.netFlexGridFixTime.AutoClipboard = true;
      this.netFlexGridFixTime.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
      this.netFlexGridFixTime.Enabled = false;
      this.netFlexGridFixTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.netFlexGridFixTime.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
      this.netFlexGridFixTime.ListenCopyEvents = true;
      this.netFlexGridFixTime.Location = new System.Drawing.Point(20, 61);
      this.netFlexGridFixTime.Name = "netFlexGridFixTime";
      this.netFlexGridFixTime.Rows.Count = 2;
      this.netFlexGridFixTime.Rows.DefaultSize = 19;
      this.netFlexGridFixTime.Size = new System.Drawing.Size(207, 43);
      this.netFlexGridFixTime.StyleInfo = resources.GetString("netFlexGridFixTime.StyleInfo");
      this.netFlexGridFixTime.TabIndex = 7;
      this.netFlexGridFixTime.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridFixTime_CellChanged);
      // 
      // comboBoxDistributionType
      // 
      this.comboBoxDistributionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxDistributionType.Enabled = false;
      this.comboBoxDistributionType.FormattingEnabled = true;
      this.comboBoxDistributionType.Location = new System.Drawing.Point(106, 42);
      this.comboBoxDistributionType.Name = "comboBoxDistributionType";
      this.comboBoxDistributionType.Size = new System.Drawing.Size(121, 21);
      this.comboBoxDistributionType.TabIndex = 9;
      this.comboBoxDistributionType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDistributionType_SelectedIndexChanged);
      // 
      // checkBoxAutonomous
      // 
      this.checkBoxAutonomous.AutoSize = true;
      this.checkBoxAutonomous.Location = new System.Drawing.Point(6, 3);
      this.checkBoxAutonomous.Name = "checkBoxAutonomous";
      this.checkBoxAutonomous.Size = new System.Drawing.Size(132, 17);
      this.checkBoxAutonomous.TabIndex = 10;
      this.checkBoxAutonomous.Text = "Can work autonomous";
      this.checkBoxAutonomous.UseVisualStyleBackColor = true;
      this.checkBoxAutonomous.CheckedChanged += new System.EventHandler(this.checkBoxAutonomous_CheckedChanged);
      // 
      // AutonomousControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.checkBoxAutonomous);
      this.Controls.Add(this.comboBoxDistributionType);
      this.Controls.Add(this.netFlexGridFixTime);
      this.Controls.Add(this.labelTimeToFix);
      this.Controls.Add(this.labelExtraRepairTime);
      this.Name = "AutonomousControl";
      this.Size = new System.Drawing.Size(230, 114);
      this.Load += new System.EventHandler(this.AutonomousControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.netFlexGridFixTime)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Label labelExtraRepairTime;
    private System.Windows.Forms.Label labelTimeToFix;
    public NETFlexGrid.NETFlexGrid netFlexGridFixTime;
    private System.Windows.Forms.ComboBox comboBoxDistributionType;
    private System.Windows.Forms.CheckBox checkBoxAutonomous;
  }
}
