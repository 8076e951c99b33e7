/*
 * A WinForms control that fills a tree grid with the haul distance of each development subsection
 * for each report period, converted from meters to the model's small distance unit. Parent
 * sections sit at tree level 0 and their subsections at level 1, both kept in name order. Clear
 * removes the period columns and data rows, and LoadData adds one grid column per period through
 * BaseForm.AddPeriod. PrintPeriodicStatistics then places or finds each row and
 * PrintDataForSegment writes the cell values. Initialize must run first, because Clear and
 * LoadData read ModelData and BaseForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;
using SyvoLia;

namespace MineSimulator.Forms
{
    public class DevelopmentHaulageDistancesPerSectionStatisticsControl : SubFormBaseControl
    {
        #region Members
        
        List<StatisticsData4DevAndProd> PeriodicStatisticForDevelopment = new List<StatisticsData4DevAndProd>();
        /// <summary>
        /// Subsections from the results layout, set by LoadData and reset to null by Clear.
        /// PrintPeriodicStatistics builds rows only from entries that carry haul-distance
        /// statistics.
        /// </summary>
        private List<SectionData> DevelopmentSections;
        /// <summary>
        /// Set by PrintSummaryRow so its next call deletes the earlier "Total" row before adding a
        /// new one. Clear resets it together with the rows.
        /// </summary>
        private bool SummaryRowAddedForDevelopmentStatistics = false;

        #endregion

        #region Constructor
        public DevelopmentHaulageDistancesPerSectionStatisticsControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Operations
        /// <summary>
        /// Sets the Y axis caption with the current small distance unit and lets header row 0
        /// merge. It also draws the tree outline in column 0, where the section names live.
        /// </summary>
        public override void Initialize(SubScreenBase baseForm)
        {
            base.Initialize(baseForm);
            netChartHaulageDistancesPerSection.ChartArea.AxisY.Text = String.Format(MineSim.OutputPeriodicStatisticsForm_DevDistance_Text, this.BaseForm.ModelData.Settings.SmallDistanceUnitString);
            netFlexGridHaulageDistancesPerSection.Rows[0].AllowMerging = true;

            netFlexGridHaulageDistancesPerSection.Tree.Column = 0;
            netFlexGridHaulageDistancesPerSection.Tree.Show(0);
            netFlexGridHaulageDistancesPerSection.Tree.Style = TreeStyleFlags.Simple;
        }
        public override void Clear()
        {
            DevelopmentSections = null;
            netChartHaulageDistancesPerSection.ChartArea.AxisX.ValueLabels.Clear();
            // Leaves only the header row, which drops every section and subsection node.
            netFlexGridHaulageDistancesPerSection.Rows.Count = 1;

            SummaryRowAddedForDevelopmentStatistics = false;

            // Removes each column whose UserData is set and keeps column 0. The i-- after a
            // removal makes the loop check the column that shifted into slot i. For example, with
            // period columns at 1 and 2, removing 1 moves the old column 2 into slot 1, which is
            // then removed too.
            for (int i = 1; i < netFlexGridHaulageDistancesPerSection.Cols.Count; i++)
            {
                if (netFlexGridHaulageDistancesPerSection.Cols[i].UserData != null)
                {
                    netFlexGridHaulageDistancesPerSection.Cols.Remove(i--);
                }
            }
            // The info label names the long form of the distance unit that the values are
            // converted to.
            labelInfo.Text = String.Format(MineSim.HaulageDistanceInfo_Text, ModelData.Settings.SmallDistanceUnitStringLongFormat);
        }
        public override void LoadData(int startPeriod, int endPeriod)
        {
            if (ModelData.Results != null)
            {
                // A start of -1 means the whole run: with 12 report periods this becomes periods 0
                // to 11.
                if (startPeriod == -1)
                {
                    endPeriod = ModelData.Results.ReportPeriods - 1;
                    startPeriod = 0;
                }
                // An inverted range, or a run with no periods (end becomes -1), adds no columns
                // and writes nothing.
                if (startPeriod <= endPeriod && endPeriod >= 0)
                {
                    Column col = null;

                    DevelopmentSections = ModelData.Results.Layout.FindDevelopmentSubSections();
                    // An empty list lets the fill loop run zero times instead of failing on null.
                    if (DevelopmentSections == null)
                    {
                        DevelopmentSections = new List<SectionData>();
                    }

                    // Establish Columns
                    for (int per = startPeriod; per <= endPeriod; per++)
                    {
                        // Only the first AddPeriod result is kept, and col is moved one column to
                        // its left. So if the first period column lands at index 1, col is column
                        // 0 and values start at column 1. The range check above guarantees at
                        // least one pass, so col is set before it is used below.
                        if (col == null)
                        {
                            col = (Column)BaseForm.AddPeriod(netFlexGridHaulageDistancesPerSection, netChartHaulageDistancesPerSection, false, per, 1);
                            col = netFlexGridHaulageDistancesPerSection.Cols[col.SafeIndex - 1];
                        }
                        else
                        {
                            Column tmp = (Column)BaseForm.AddPeriod(netFlexGridHaulageDistancesPerSection, netChartHaulageDistancesPerSection, false, per, 1);
                        }
                    }
                    // The grid's maximum size is applied before the rows are filled.
                    SetSizes();

                    // The values go to the period columns just added, starting right after the
                    // column kept in col.
                    PrintPeriodicStatistics(startPeriod, endPeriod, col.SafeIndex + 1);
                    PrintChartForDevelopment(PeriodicStatisticForDevelopment, startPeriod);

                    BaseForm.AdjustChartAxisLabels(netChartHaulageDistancesPerSection);
                    netFlexGridHaulageDistancesPerSection.AutoSizeCols();
                }
            }
        }

        private void radioButtonChart_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void radioButtonTable_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Adds a "Total" row of column sums. A prior Total row is found from the bottom by its
        /// UserData tag, stopping above row 3, and deleted first.
        /// </summary>
        private void PrintSummaryRow(C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            if (SummaryRowAddedForDevelopmentStatistics)
            {
                // Remove Summaries
                for (int i = grid.Rows.Count - 1; i > 2; i--)
                {
                    if (grid.Rows[i].UserData != null && grid.Rows[i].UserData is String)
                    {
                        try
                        {
                            string rowLabel = (string)grid.Rows[i].UserData;
                            if (rowLabel == "Total")
                            {
                                grid.Rows.Remove(i);
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            if (this.netFlexGridHaulageDistancesPerSection.Rows.Count > 2)
            {
                // Columns whose ColumnInfo.Value is 0, and the AverageHeaders column, get no sum.
                // Any other UserData here must be a ColumnInfo, or the cast fails.
                for (int i = 1; i < netFlexGridHaulageDistancesPerSection.Cols.Count; i++)
                {
                    if (netFlexGridHaulageDistancesPerSection.Cols[i].UserData != null)
                    {
                        ColumnInfo inf = (ColumnInfo)this.netFlexGridHaulageDistancesPerSection.Cols[i].UserData;
                        if (inf.Value == 0)
                        {
                            continue;
                        }
                    }
                    if (netFlexGridHaulageDistancesPerSection.Cols[i].Name != "AverageHeaders")
                    {
                        netFlexGridHaulageDistancesPerSection.Subtotal(AggregateEnum.Sum, -1, -1, i, "Total");
                    }
                }

                // If the subtotal row did not end up last, row 2 is moved to the bottom and
                // captioned Total. The UserData tag lets the next call find and remove it.
                if (netFlexGridHaulageDistancesPerSection.Rows[netFlexGridHaulageDistancesPerSection.Rows.Count - 1].Caption != "Total")
                {
                    netFlexGridHaulageDistancesPerSection.Rows.Move(2, netFlexGridHaulageDistancesPerSection.Rows.Count - 1);
                    netFlexGridHaulageDistancesPerSection.Rows[netFlexGridHaulageDistancesPerSection.Rows.Count - 1].Caption = "Total";
                }
                netFlexGridHaulageDistancesPerSection.Rows[netFlexGridHaulageDistancesPerSection.Rows.Count - 1].UserData = "Total";
                netFlexGridHaulageDistancesPerSection.AutoSizeCols();
                netFlexGridHaulageDistancesPerSection.OnRowColChanged(0);
            }

            SummaryRowAddedForDevelopmentStatistics = true;
        }

        /// <summary>
        /// For each subsection with statistics, finds or inserts its parent section node, then
        /// finds or inserts the subsection row inside that node's child block. Both searches stop
        /// at the first name greater than the one sought, so new rows keep alphabetical order.
        /// </summary>
        private void PrintPeriodicStatistics(int startPeriod, int endPeriod, int startColIndex)
        {
            if (DevelopmentSections != null)
            {
                Row parentRow = null;
                ColumnInfo inf;
                // Starts at the first non-fixed row. It is replaced when a parent is matched or
                // inserted; otherwise the previous section's value is kept.
                int parentIndex = netFlexGridHaulageDistancesPerSection.Rows.Fixed;
                int i, j, materialIndex = -1;
                for (i = 0; i < DevelopmentSections.Count; i++)
                {
                    SectionData data = DevelopmentSections[i];
                    SectionData mainSecData;
                    if (data.StatisticsPeriodicHaulDistancesForLoaders != null)
                    {
                        mainSecData = (SectionData)data.Parent;

                        // Find parent
                        materialIndex = -1;
                        // With no nodes, materialIndex stays -1, so no parent is inserted.
                        if (netFlexGridHaulageDistancesPerSection.Nodes != null)
                        {
                            for (j = 0; j < netFlexGridHaulageDistancesPerSection.Nodes.Length; j++)
                            {
                                inf = (ColumnInfo)netFlexGridHaulageDistancesPerSection.Nodes[j].Row.UserData;
                                if (inf.ObjectID == mainSecData.ID)
                                {
                                    parentIndex = netFlexGridHaulageDistancesPerSection.Nodes[j].Row.SafeIndex;
                                    break;
                                }
                                else if (inf.Name.CompareTo(mainSecData.Name) > 0)
                                {
                                    materialIndex = netFlexGridHaulageDistancesPerSection.Nodes[j].Row.SafeIndex;
                                    break;
                                }
                            }
                            // The scan ran out with no match and no later name, which includes an
                            // empty node list, so the parent is appended after the last row.
                            if (j >= netFlexGridHaulageDistancesPerSection.Nodes.Length)
                            {
                                materialIndex = netFlexGridHaulageDistancesPerSection.Rows.Count;
                            }
                        }
                        // Row 0 is the header, so any real insert position is at least 1.
                        if (materialIndex > 0)
                        {
                            parentRow = netFlexGridHaulageDistancesPerSection.Rows.InsertNode(materialIndex, 0).Row;
                            parentRow.UserData = new ColumnInfo(mainSecData.ID, mainSecData.Name);
                            parentRow.Caption = mainSecData.Name;
                            parentIndex = materialIndex;
                        }
                        materialIndex = -1;

                        int childIndex;
                        // Walks only the rows after the parent whose level is above 0, that is,
                        // its child block. It stops at the next section row or at the end of the
                        // grid.
                        for (childIndex = parentIndex + 1; childIndex < netFlexGridHaulageDistancesPerSection.Rows.Count &&
                            netFlexGridHaulageDistancesPerSection.Rows[childIndex].Node.Level > 0; childIndex++)
                        {
                            inf = (ColumnInfo)netFlexGridHaulageDistancesPerSection.Rows[childIndex].UserData;
                            if (inf.ObjectID == data.ID)
                            {
                                PrintDataForSegment(data, netFlexGridHaulageDistancesPerSection.Rows[childIndex], netFlexGridHaulageDistancesPerSection.Cols[startColIndex], startPeriod, endPeriod);
                                break;
                            }
                            else if (inf.Name.CompareTo(data.Name) > 0)
                            {
                                materialIndex = childIndex;
                                break;
                            }
                        }
                        // Reaching the end or the next level-0 row without a break means no match
                        // and no later name, so the subsection goes at the end of this parent's
                        // block. A break leaves childIndex on a level-1 row, so this branch is
                        // skipped.
                        if (childIndex >= netFlexGridHaulageDistancesPerSection.Rows.Count || netFlexGridHaulageDistancesPerSection.Rows[childIndex].Node.Level == 0)
                        {
                            materialIndex = childIndex;
                        }
                        if (materialIndex > 0)
                        {
                            // InsertNode puts the new level-1 row at materialIndex, so
                            // Rows[materialIndex] below is that new row.
                            Node node = netFlexGridHaulageDistancesPerSection.Rows.InsertNode(materialIndex, 1);
                            node.Row.UserData = new ColumnInfo(data.ID, data.Name);
                            node.Row.Caption = data.Name;
                            PrintDataForSegment(data, netFlexGridHaulageDistancesPerSection.Rows[materialIndex], netFlexGridHaulageDistancesPerSection.Cols[startColIndex], startPeriod, endPeriod);
                        }
                    }
                }
                // Adds subtotal rows for the tree once every subsection row is in place.
                BaseForm.AddSubtotals(netFlexGridHaulageDistancesPerSection, 0, 1, -1);

            }
            else
            {
                netChartHaulageDistancesPerSection.Visible = false;
            }

        }

        /// <summary>
        /// Period per goes to column col + (per - startPeriod). With startPeriod 3 and col at index
        /// 1, period 5 lands in column 3.
        /// </summary>
        private void PrintDataForSegment(SectionData sec, Row row, Column col, int startPeriod, int endPeriod)
        {
            int colIndex = col.SafeIndex;

            for (int per = startPeriod; per <= endPeriod; per++)
            {
                if (sec.StatisticsPeriodicHaulDistancesForLoaders != null)
                {
                    // Uses the first entry for this period. If no entry exists, the cell is left
                    // as it was, but colIndex still advances so later periods stay aligned.
                    ValueInfo valInf = sec.StatisticsPeriodicHaulDistancesForLoaders.Where(o => o.Period == per).FirstOrDefault();
                    if (valInf != null)
                    {
                        row[colIndex] = BaseForm.ModelData.Settings.Convert2SmallDistanceFromMeters(valInf.Value);
                    }
                }
                colIndex++;
            }
        }

        private void PrintChartForDevelopment(List<StatisticsData4DevAndProd> periodicStatistic, int startPeriod)
        {
        }

        /// <summary>
        /// Caps the grid at the client area minus the space down to the radio buttons plus an
        /// 8-pixel gap. With a client height of 441 and buttons ending at 27, the cap is 406.
        /// </summary>
        private void SetSizes()
        {
            Size maxGridSize = this.ClientSize;

            maxGridSize.Height -= this.radioButtonChart.Bottom + 8;
            netFlexGridHaulageDistancesPerSection.SetMaximumSize(maxGridSize);
            netFlexGridHaulageDistancesPerSection.OnRowColChanged(0);
        }

        // Size changed
        private void DevelopmentPerSectionStatisticsControl_Resize(object sender, System.EventArgs e)
        {
            // Reapplies the size cap whenever the control is resized.
            SetSizes();
        }
        #endregion

        #region protected Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton radioButtonChart;
        private System.Windows.Forms.RadioButton radioButtonTable;
        private NETFlexGrid.NETFlexGrid netFlexGridHaulageDistancesPerSection;
        private NETChart.NETChart netChartHaulageDistancesPerSection;
        private System.Windows.Forms.Label labelInfo;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevelopmentHaulageDistancesPerSectionStatisticsControl));
            this.radioButtonChart = new System.Windows.Forms.RadioButton();
            this.radioButtonTable = new System.Windows.Forms.RadioButton();
            this.netFlexGridHaulageDistancesPerSection = new NETFlexGrid.NETFlexGrid();
            this.netChartHaulageDistancesPerSection = new NETChart.NETChart();
            this.labelInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridHaulageDistancesPerSection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChartHaulageDistancesPerSection)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonChart
            // 
            this.radioButtonChart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonChart.Location = new System.Drawing.Point(3, 3);
            this.radioButtonChart.Name = "radioButtonChart";
            this.radioButtonChart.Size = new System.Drawing.Size(64, 24);
            this.radioButtonChart.TabIndex = 22;
            this.radioButtonChart.Text = "Chart";
            this.radioButtonChart.Visible = false;
            this.radioButtonChart.CheckedChanged += new System.EventHandler(this.radioButtonChart_CheckedChanged);
            // 
            // radioButtonTable
            // 
            this.radioButtonTable.Checked = true;
            this.radioButtonTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonTable.Location = new System.Drawing.Point(83, 3);
            this.radioButtonTable.Name = "radioButtonTable";
            this.radioButtonTable.Size = new System.Drawing.Size(104, 24);
            this.radioButtonTable.TabIndex = 23;
            this.radioButtonTable.TabStop = true;
            this.radioButtonTable.Text = "Table";
            this.radioButtonTable.CheckedChanged += new System.EventHandler(this.radioButtonTable_CheckedChanged);
            // 
            // netFlexGridHaulageDistancesPerSection
            // 
            this.netFlexGridHaulageDistancesPerSection.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridHaulageDistancesPerSection.AllowEditing = false;
            this.netFlexGridHaulageDistancesPerSection.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this.netFlexGridHaulageDistancesPerSection.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridHaulageDistancesPerSection.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridHaulageDistancesPerSection.AutoAdjustSize = false;
            this.netFlexGridHaulageDistancesPerSection.AutoClipboard = true;
            this.netFlexGridHaulageDistancesPerSection.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:123;Name:\"SectionName\";Caption:\"Section\";}\t";
            this.netFlexGridHaulageDistancesPerSection.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridHaulageDistancesPerSection.EnableContextMenu = true;
            this.netFlexGridHaulageDistancesPerSection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridHaulageDistancesPerSection.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridHaulageDistancesPerSection.Location = new System.Drawing.Point(3, 33);
            this.netFlexGridHaulageDistancesPerSection.Name = "netFlexGridHaulageDistancesPerSection";
            this.netFlexGridHaulageDistancesPerSection.Rows.Count = 1;
            this.netFlexGridHaulageDistancesPerSection.Rows.DefaultSize = 19;
            this.netFlexGridHaulageDistancesPerSection.Size = new System.Drawing.Size(127, 23);
            this.netFlexGridHaulageDistancesPerSection.StyleInfo = resources.GetString("netFlexGridHaulageDistancesPerSection.StyleInfo");
            this.netFlexGridHaulageDistancesPerSection.TabIndex = 20;
            // 
            // netChartHaulageDistancesPerSection
            // 
            this.netChartHaulageDistancesPerSection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.netChartHaulageDistancesPerSection.BackColor = System.Drawing.Color.Transparent;
            this.netChartHaulageDistancesPerSection.Cursor = System.Windows.Forms.Cursors.Cross;
            this.netChartHaulageDistancesPerSection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netChartHaulageDistancesPerSection.Location = new System.Drawing.Point(3, 238);
            this.netChartHaulageDistancesPerSection.Name = "netChartHaulageDistancesPerSection";
            this.netChartHaulageDistancesPerSection.PropBag = resources.GetString("netChartHaulageDistancesPerSection.PropBag");
            this.netChartHaulageDistancesPerSection.ShowStackedTooltip = false;
            this.netChartHaulageDistancesPerSection.ShowType = NETChart.NETChart.ShowTypes.Traffic;
            this.netChartHaulageDistancesPerSection.Size = new System.Drawing.Size(856, 203);
            this.netChartHaulageDistancesPerSection.TabIndex = 21;
            this.netChartHaulageDistancesPerSection.Visible = false;
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Location = new System.Drawing.Point(280, 9);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(111, 13);
            this.labelInfo.TabIndex = 24;
            this.labelInfo.Text = "Distances are i meters";
            // 
            // DevelopmentHaulageDistancesPerSectionStatisticsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.radioButtonChart);
            this.Controls.Add(this.radioButtonTable);
            this.Controls.Add(this.netFlexGridHaulageDistancesPerSection);
            this.Controls.Add(this.netChartHaulageDistancesPerSection);
            this.Name = "DevelopmentHaulageDistancesPerSectionStatisticsControl";
            this.Size = new System.Drawing.Size(864, 441);
            this.Resize += new System.EventHandler(this.DevelopmentPerSectionStatisticsControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridHaulageDistancesPerSection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChartHaulageDistancesPerSection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
