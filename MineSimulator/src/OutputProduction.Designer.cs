namespace MineSimulator
{
    partial class OutputProduction
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputProduction));
            this.Productiontable = new NETFlexGrid.NETFlexGrid();
            this.netChartProduction = new NETChart.NETChart();
            this.labelOutput = new System.Windows.Forms.Label();
            this.labelPlanned = new System.Windows.Forms.Label();
            this.labelSummary = new System.Windows.Forms.Label();
            this.labelSummaryValue = new System.Windows.Forms.Label();
            this.labelPlannedValue = new System.Windows.Forms.Label();
            this.labelOutputValue = new System.Windows.Forms.Label();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.radioButtonTable = new System.Windows.Forms.RadioButton();
            this.radioButtonChart = new System.Windows.Forms.RadioButton();
            this.panelProductionSummary = new System.Windows.Forms.Panel();
            this.labelProductionSummaryCation = new System.Windows.Forms.Label();
            this.panelProduction = new System.Windows.Forms.Panel();
            this.labelProductionCaption = new System.Windows.Forms.Label();
            this.labelNoData = new System.Windows.Forms.Label();
            this.panelVehicleCosts = new ExtendedPanel.ExtendedPanel();
            ((System.ComponentModel.ISupportInitialize)(this.Productiontable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChartProduction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.panelProductionSummary.SuspendLayout();
            this.panelProduction.SuspendLayout();
            this.panelVehicleCosts.SuspendLayout();
            this.SuspendLayout();
            // 
            // Productiontable
            // 
            this.Productiontable.AllowEditing = false;
            this.Productiontable.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.Productiontable.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.Productiontable.AutoAdjustSize = false;
            this.Productiontable.AutoClipboard = true;
            this.Productiontable.ColumnInfo = resources.GetString("Productiontable.ColumnInfo");
            this.Productiontable.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Productiontable.Location = new System.Drawing.Point(18, 72);
            this.Productiontable.Name = "Productiontable";
            this.Productiontable.Rows.DefaultSize = 20;
            this.Productiontable.Size = new System.Drawing.Size(520, 288);
            this.Productiontable.StyleInfo = resources.GetString("Productiontable.StyleInfo");
            this.Productiontable.TabIndex = 4;
            this.Productiontable.Visible = false;
            // 
            // netChartProduction
            // 
            this.netChartProduction.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.netChartProduction.BackColor = System.Drawing.Color.FromArgb(237, 238, 239);
            this.netChartProduction.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.netChartProduction.Location = new System.Drawing.Point(18, 72);
            this.netChartProduction.Name = "netChartProduction";
            this.netChartProduction.PropBag = resources.GetString("netChartProduction.PropBag");
            this.netChartProduction.ShowStackedTooltip = true;
            this.netChartProduction.ShowType = NETChart.NETChart.ShowTypes.Normal;
            this.netChartProduction.Size = new System.Drawing.Size(856, 287);
            this.netChartProduction.TabIndex = 9;
            // 
            // labelOutput
            // 
            this.labelOutput.Location = new System.Drawing.Point(16, 40);
            this.labelOutput.Name = "labelOutput";
            this.labelOutput.Size = new System.Drawing.Size(136, 16);
            this.labelOutput.TabIndex = 14;
            this.labelOutput.Text = "label1";
            // 
            // labelPlanned
            // 
            this.labelPlanned.Location = new System.Drawing.Point(16, 64);
            this.labelPlanned.Name = "labelPlanned";
            this.labelPlanned.Size = new System.Drawing.Size(136, 16);
            this.labelPlanned.TabIndex = 15;
            this.labelPlanned.Text = "label1";
            // 
            // labelSummary
            // 
            this.labelSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSummary.Location = new System.Drawing.Point(16, 96);
            this.labelSummary.Name = "labelSummary";
            this.labelSummary.Size = new System.Drawing.Size(136, 16);
            this.labelSummary.TabIndex = 16;
            this.labelSummary.Text = "label1";
            // 
            // labelSummaryValue
            // 
            this.labelSummaryValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSummaryValue.Location = new System.Drawing.Point(152, 96);
            this.labelSummaryValue.Name = "labelSummaryValue";
            this.labelSummaryValue.Size = new System.Drawing.Size(68, 16);
            this.labelSummaryValue.TabIndex = 11;
            this.labelSummaryValue.Text = "label1";
            this.labelSummaryValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelPlannedValue
            // 
            this.labelPlannedValue.Location = new System.Drawing.Point(152, 64);
            this.labelPlannedValue.Name = "labelPlannedValue";
            this.labelPlannedValue.Size = new System.Drawing.Size(68, 16);
            this.labelPlannedValue.TabIndex = 12;
            this.labelPlannedValue.Text = "label1";
            this.labelPlannedValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelOutputValue
            // 
            this.labelOutputValue.Location = new System.Drawing.Point(152, 40);
            this.labelOutputValue.Name = "labelOutputValue";
            this.labelOutputValue.Size = new System.Drawing.Size(68, 16);
            this.labelOutputValue.TabIndex = 13;
            this.labelOutputValue.Text = "label1";
            this.labelOutputValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Owner = this;
            // 
            // radioButtonTable
            // 
            this.radioButtonTable.Location = new System.Drawing.Point(90, 40);
            this.radioButtonTable.Name = "radioButtonTable";
            this.radioButtonTable.Size = new System.Drawing.Size(56, 24);
            this.radioButtonTable.TabIndex = 12;
            this.radioButtonTable.Text = "Table";
            this.radioButtonTable.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonChart
            // 
            this.radioButtonChart.Checked = true;
            this.radioButtonChart.Location = new System.Drawing.Point(18, 40);
            this.radioButtonChart.Name = "radioButtonChart";
            this.radioButtonChart.Size = new System.Drawing.Size(56, 24);
            this.radioButtonChart.TabIndex = 11;
            this.radioButtonChart.TabStop = true;
            this.radioButtonChart.Text = "Chart";
            this.radioButtonChart.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // panelProductionSummary
            // 
            this.panelProductionSummary.BackColor = System.Drawing.Color.FromArgb(237, 238, 239);
            this.panelProductionSummary.Controls.Add(this.labelProductionSummaryCation);
            this.panelProductionSummary.Controls.Add(this.labelPlanned);
            this.panelProductionSummary.Controls.Add(this.labelSummary);
            this.panelProductionSummary.Controls.Add(this.labelOutput);
            this.panelProductionSummary.Controls.Add(this.labelPlannedValue);
            this.panelProductionSummary.Controls.Add(this.labelOutputValue);
            this.panelProductionSummary.Controls.Add(this.labelSummaryValue);
            this.panelProductionSummary.Location = new System.Drawing.Point(13, 12);
            this.panelProductionSummary.Name = "panelProductionSummary";
            this.panelProductionSummary.Size = new System.Drawing.Size(232, 128);
            this.panelProductionSummary.TabIndex = 14;
            this.panelProductionSummary.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBoxSummary_Paint);
            // 
            // labelProductionSummaryCation
            // 
            this.labelProductionSummaryCation.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProductionSummaryCation.Location = new System.Drawing.Point(16, 16);
            this.labelProductionSummaryCation.Name = "labelProductionSummaryCation";
            this.labelProductionSummaryCation.Size = new System.Drawing.Size(168, 16);
            this.labelProductionSummaryCation.TabIndex = 0;
            this.labelProductionSummaryCation.Text = "Summary";
            // 
            // panelProduction
            // 
            this.panelProduction.BackColor = System.Drawing.Color.FromArgb(237, 238, 239);
            this.panelProduction.Controls.Add(this.radioButtonTable);
            this.panelProduction.Controls.Add(this.radioButtonChart);
            this.panelProduction.Controls.Add(this.netChartProduction);
            this.panelProduction.Controls.Add(this.labelProductionCaption);
            this.panelProduction.Controls.Add(this.Productiontable);
            this.panelProduction.Location = new System.Drawing.Point(13, 146);
            this.panelProduction.Name = "panelProduction";
            this.panelProduction.Size = new System.Drawing.Size(896, 376);
            this.panelProduction.TabIndex = 16;
            // 
            // labelProductionCaption
            // 
            this.labelProductionCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProductionCaption.Location = new System.Drawing.Point(16, 16);
            this.labelProductionCaption.Name = "labelProductionCaption";
            this.labelProductionCaption.Size = new System.Drawing.Size(192, 16);
            this.labelProductionCaption.TabIndex = 0;
            this.labelProductionCaption.Text = "Production";
            // 
            // labelNoData
            // 
            this.labelNoData.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNoData.Location = new System.Drawing.Point(325, 280);
            this.labelNoData.Name = "labelNoData";
            this.labelNoData.Size = new System.Drawing.Size(280, 23);
            this.labelNoData.TabIndex = 17;
            this.labelNoData.Text = "No data exist!";
            this.labelNoData.Visible = false;
            // 
            // panelVehicleCosts
            // 
            this.panelVehicleCosts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelVehicleCosts.BackColor = System.Drawing.SystemColors.Control;
            this.panelVehicleCosts.BorderColor = System.Drawing.Color.Gray;
            this.panelVehicleCosts.CaptionColorOne = System.Drawing.Color.White;
            this.panelVehicleCosts.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.panelVehicleCosts.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelVehicleCosts.CaptionTextColor = System.Drawing.Color.Black;
            this.panelVehicleCosts.Controls.Add(this.panelProductionSummary);
            this.panelVehicleCosts.Controls.Add(this.panelProduction);
            this.panelVehicleCosts.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelVehicleCosts.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelVehicleCosts.Location = new System.Drawing.Point(12, 13);
            this.panelVehicleCosts.Name = "panelVehicleCosts";
            this.panelVehicleCosts.ShowCaption = false;
            this.panelVehicleCosts.Size = new System.Drawing.Size(915, 529);
            this.panelVehicleCosts.TabIndex = 18;
            // 
            // OutputProduction
            // 
            this.Controls.Add(this.panelVehicleCosts);
            this.Controls.Add(this.labelNoData);
            this.Name = "OutputProduction";
            this.Size = new System.Drawing.Size(930, 555);
            this.Load += new System.EventHandler(this.OutputProduction_Load);
            this.Resize += new System.EventHandler(this.OutputProduction_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.Productiontable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChartProduction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.panelProductionSummary.ResumeLayout(false);
            this.panelProduction.ResumeLayout(false);
            this.panelVehicleCosts.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private NETFlexGrid.NETFlexGrid Productiontable;
        private NETChart.NETChart netChartProduction;
        private System.Windows.Forms.Label labelOutput;
        private System.Windows.Forms.Label labelPlanned;
        private System.Windows.Forms.Label labelSummary;
        private System.Windows.Forms.Label labelSummaryValue;
        private System.Windows.Forms.Label labelPlannedValue;
        private System.Windows.Forms.Label labelOutputValue;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private System.Windows.Forms.RadioButton radioButtonTable;
        private System.Windows.Forms.RadioButton radioButtonChart;
        private System.Windows.Forms.Label labelProductionSummaryCation;
        private System.Windows.Forms.Label labelProductionCaption;
        private System.Windows.Forms.Panel panelProductionSummary;
        private System.Windows.Forms.Panel panelProduction;
        private System.Windows.Forms.Label labelNoData;
        private ExtendedPanel.ExtendedPanel panelVehicleCosts;
    }
}
