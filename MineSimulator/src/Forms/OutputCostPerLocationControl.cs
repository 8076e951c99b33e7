/*
 * Shows, for each mine location, the loading cost per ton, tons per hour, work hours and tons per
 * day in a grid, and charts cost per ton and tons per hour. LoadData resolves the period range and
 * takes the layout's locations. CalculateCostsPerLocation then removes from that list every
 * location with no hauled tonnage (workplaces are always checked further) and fills the shared
 * WorkCostInfoForLocations dictionary through CalculateCostAndTime. PrintLocationStatistics reads
 * the pruned list and the dictionary together to build grid rows and chart series. The resize
 * handler splits the control's height between the grid and the chart panel.
 */
#region

#endregion

#region

using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;
using LocationTypeEnum = SyvoLia.Baseclasses.BaseLocation.LocationTypeEnum;

#endregion

namespace MineSimulator.Forms
{
    #region

    #endregion

    public class OutputCostPerLocationControl : SubFormBaseControl
    {
        #region NestedClasses

        /// <summary>
        ///     Ackumulator for overall cost for location
        /// </summary>
        private class WorkAndCostInfo
        {
            /// <summary>
            ///     Work time used at some location (in seconds)
            /// </summary>
            public double WorkTimeInSeconds;

            /// <summary>
            ///     Overall cost for this location
            /// </summary>
            public double Cost;
        }

        #endregion

        /// <summary>
        /// Designer container for components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelCostInfo;
        private NETFlexGrid.NETFlexGrid netFlexGridLocationCosts;
        private System.Windows.Forms.Panel panelLTCostGraph;
        private NETChart.NETChart netChartStatistics;

        /// <summary>
        ///     Create new GUI
        /// </summary>
        public OutputCostPerLocationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Initialize the control
        /// </summary>
        /// <param name="baseForm"></param>
        public override void Initialize(SubScreenBase baseForm)
        {
            base.Initialize(baseForm);
            // Only fixed (header) cells may merge, and only within the first row.
            netFlexGridLocationCosts.AllowMerging = AllowMergingEnum.Fixed;
            netFlexGridLocationCosts.Rows[0].AllowMerging = true;
            // Tilts the x-axis labels, which are location names, so long names do not overlap.
            netChartStatistics.ChartArea.AxisX.AnnotationRotation = 45;
        }

        /// <summary>
        ///     Clears the UI
        /// </summary>
        public override void Clear()
        {
        }

        /// <summary>
        ///     Load the data and update the UI
        /// </summary>
        /// <param name="startPeriod"></param>
        /// <param name="endPeriod"></param>
        public override void LoadData(int startPeriod, int endPeriod)
        {
            if (ModelData.Results != null)
            {
                // A start of -1 means the whole run: periods 0 through ReportPeriods - 1.
                if (startPeriod == -1)
                {
                    endPeriod = ModelData.Results.ReportPeriods - 1;
                    startPeriod = 0;
                }
                // With zero report periods the end becomes -1, and nothing is loaded or redrawn.
                if (startPeriod <= endPeriod && endPeriod >= 0)
                {
                    // Get all locations (and place them in correct order)
                    List<LocationData> locList = ModelData.Results.Layout.GetLocations();

                    // Must run before printing: it removes locations from locList and fills the
                    // dictionary that PrintLocationStatistics reads.
                    CalculateCostsPerLocation(locList);
                    PrintLocationStatistics(locList, WorkCostInfoForLocations);
                }
            }
        }

        /// <summary>
        ///     Update the captions for the display (after language change or somthing like tat)
        /// </summary>
        public override void RefreshCaptions()
        {
        }

        /// <summary>
        ///     Calculates costs and times for locations.
        ///     <para>Or the statistics...</para>
        /// </summary>
        /// <param name="locList">List of locations</param>
        private void CalculateCostsPerLocation(List<LocationData> locList)
        {
            VehicleList vList = null;

            if (ModelData.Results != null)
            {
                vList = ModelData.Results.Vehicles;
            }
            if (vList != null)
            {
                LayoutData layout = ModelData.Results.Layout;
                // CalculateCostAndTime adds onto existing entries, so the dictionary is emptied
                // here to keep totals from an earlier load from piling up.
                WorkCostInfoForLocations.Clear();

                int c, yr, per;
                bool hasData = false;

                for (c = 0; c < locList.Count; c++)
                {
                    // Reset for each location, since the flag decides whether the location stays
                    // in the list.
                    hasData = false;
                    if (locList[c].Type == LocationTypeEnum.WORKPLACE)
                    {
                        hasData = true;
                    }
                    else
                    {
                        // Non-workplaces count only if some year/period cell of hauled kilos is
                        // nonzero. The scan stops at the first one.
                        for (yr = 0; yr < locList[c].StatisticTotalHauledKilos.GetLength(0); yr++)
                        {
                            for (per = 0; per < locList[c].StatisticTotalHauledKilos.GetLength(1); per++)
                            {
                                if (locList[c].StatisticTotalHauledKilos[yr, per] != 0)
                                {
                                    hasData = true;
                                    // A break only leaves the inner loop. Setting yr to
                                    // int.MaxValue - 1 makes the outer increment reach
                                    // int.MaxValue, which fails the test and ends the outer loop
                                    // too.
                                    yr = int.MaxValue - 1;
                                    break;
                                }
                            }
                        }
                    }
                    if (hasData)
                    {
                        if (!CalculateCostAndTime(locList[c], WorkCostInfoForLocations))
                        {
                            // Steps c back after RemoveAt so the element that shifts into index c
                            // is not skipped.
                            locList.RemoveAt(c--);
                        }
                    }
                    else
                    {
                        locList.RemoveAt(c--);
                    }
                }
            }
        }

        /// <summary>
        /// Per-location totals keyed by location ID. An entry exists only for locations where at
        /// least one vehicle did loading work.
        /// </summary>
        private Dictionary<System.Guid, WorkAndCostInfo> WorkCostInfoForLocations = new Dictionary<System.Guid, WorkAndCostInfo>();

        /// <summary>
        ///     Calculate cost for a location and put it in the workCostInforForLocation hashtable
        /// </summary>
        /// <param name="loc">The location</param>
        /// <param name="workCostInfoForLocations">The hashtable containing info about costs (to be upddated)</param>
        /// <returns>true, if info was recorded</returns>
        private bool CalculateCostAndTime(LocationData loc, Dictionary<System.Guid, WorkAndCostInfo> workCostInfoForLocations)
        {
            int c = 0;
            WorkAndCostInfo workLocData = null;

            // Gets the existing entry or creates one. The method works on this field, which is the
            // same dictionary the caller passes in.
            if (WorkCostInfoForLocations.ContainsKey(loc.ID))
            {
                workLocData = WorkCostInfoForLocations[loc.ID];
            }
            else
            {
                workLocData = new WorkAndCostInfo();
                WorkCostInfoForLocations.Add(loc.ID, workLocData);
            }

            VehicleList vList = ModelData.Results.Vehicles;
            VehicleCost vhCost = null;
            MineVehicle vh = null;
            WorkAtLocationInfo wkInfo = null;
            bool hasWorked = false;

            for (c = 0; c < vList.Count; c++)
            {
                vh = vList[c];
                if (vh.WorkTimeAtLocations != null)
                {
                    vhCost = vh.Costs.FindCost(null, false) as VehicleCost;
                    // Only LOADING work done at this location counts toward its time and cost.
                    wkInfo = vh.WorkTimeAtLocations.Find(loc.ID, WorkAtLocationInfo.WorkTypeEnum.LOADING);

                    if (wkInfo != null)
                    {
                        hasWorked = true;
                        workLocData.WorkTimeInSeconds += wkInfo.WorkTime;
                        // WorkTime is in seconds, so dividing by 3600 gives hours times the hourly
                        // rate. For example, 1800 s at 200 per hour plus 50 maintenance gives 0.5
                        // × 250 = 125.
                        workLocData.Cost += vhCost.SumHourCostsNoMaintenance * wkInfo.WorkTime / 60 / 60;
                        workLocData.Cost += vhCost.MaintenanceCost * wkInfo.WorkTime / 60 / 60;
                        // Operator cost is shared by the fraction of the vehicle's total work time
                        // spent here. For example, 1800 / 36000 × 10000 = 500, so the location
                        // total in this example is 625.
                        workLocData.Cost += wkInfo.WorkTime / vh.WorkTime * vh.OutputCost.OperatorCost;
                    }
                }
            }

            // Removes the entry so no empty record stays behind. Returning false makes the caller
            // drop the location from the list.
            if (!hasWorked)
            {
                WorkCostInfoForLocations.Remove(loc.ID);
                return false;
            }
            return true;
        }

        /// <summary>
        ///     Prints information about the locations
        /// </summary>
        /// <param name="locList">List of locations</param>
        /// <param name="workCostInfoForLocations"></param>
        private void PrintLocationStatistics(List<LocationData> locList, Dictionary<System.Guid, WorkAndCostInfo> workCostInfoForLocations)
        {
            int c = 0;
            // key counts rows that also get a chart point. It differs from c, which walks the
            // list, because workplaces get grid rows but no points.
            int key = 0, d;
            Row r = null;

            //Vehicle temp only used for properties found in vehicles
            VehicleList vl = new VehicleList();

            //initializer grid
            netFlexGridLocationCosts.Rows.Count = 1;
            // Column 0 holds the location name (set up in InitializeComponent). Columns 1–4 hold
            // cost/ton, ton/h, work hours and ton/day.
            netFlexGridLocationCosts.Cols.Count = 5;
            netFlexGridLocationCosts.Cols[1].DataType = typeof(double);
            netFlexGridLocationCosts.Cols[1].Caption = string.Format("Cost/ton ({0})", ModelData.Settings.Currency);
            netFlexGridLocationCosts.Cols[1].Format = "N1";
            netFlexGridLocationCosts.Cols[2].DataType = typeof(double);
            netFlexGridLocationCosts.Cols[2].Caption = "Ton/h";
            netFlexGridLocationCosts.Cols[2].Format = "N1";
            netFlexGridLocationCosts.Cols[3].DataType = typeof(double); ;
            netFlexGridLocationCosts.Cols[3].Caption = "Work (h)";
            netFlexGridLocationCosts.Cols[3].Format = "N1";
            netFlexGridLocationCosts.Cols[4].DataType = typeof(int);
            netFlexGridLocationCosts.Cols[4].Caption = "Ton/day";
            netFlexGridLocationCosts.Cols[4].Format = "N0";
            netFlexGridLocationCosts.AutoSizeCols();

            //initializing chart
            netChartStatistics.ChartArea.AxisX.ValueLabels.Clear();


            // start teh statisitc collection
            int[] indexData = new int[locList.Count];
            // Sized for every location, then trimmed to the number of charted points after the
            // loop.
            double[] resultData = new double[locList.Count];
            double[] resultData2 = new double[locList.Count];


            netChartStatistics.Visible = true;
            long totHaulKilos = 0;
            // With no cost data, the grid and chart panel are hidden and the explanatory label is
            // shown instead.
            if (workCostInfoForLocations == null || workCostInfoForLocations.Count == 0)
            {
                panelLTCostGraph.Visible = false;
                netFlexGridLocationCosts.Visible = false;
                labelCostInfo.Visible = true;
                return;
            }
            panelLTCostGraph.Visible = true;
            netFlexGridLocationCosts.Visible = true;
            labelCostInfo.Visible = false;

            if (locList != null)
            {
              
                double totTonsPerDay = 0;

                int index = 0;

                // Used as the end time for locations whose FinishTime is negative.
                double totalSimulTimeInSecs = (ModelData.Results.Settings.SimEndDate - ModelData.Results.Settings.SimStartDate).TotalSeconds;

                for (c = 0; c < locList.Count; c++)
                {
                    if (workCostInfoForLocations.ContainsKey(locList[c].ID))
                    {
                        // Reset per location, because the sum below is accumulated into this
                        // variable.
                        totHaulKilos = 0;
                        r = netFlexGridLocationCosts.Rows.Add();
                        WorkAndCostInfo parts = workCostInfoForLocations[locList[c].ID];
                        r.Caption = locList[c].Name;
                        r[3] = parts.WorkTimeInSeconds / 60.0d / 60.0d;

                        // Workplaces and locations without hauled-kilo statistics get only the
                        // work-hours cell and no chart point.
                        if (locList[c].StatisticTotalHauledKilos != null && locList[c].Type != LocationTypeEnum.WORKPLACE)
                        {
                            for (d = 0; d < locList[c].StatisticTotalHauledKilos.GetLength(0); d++)
                            {
                                for (int i1 = 0; i1 < locList[c].StatisticTotalHauledKilos.GetLength(1); i1++)
                                {
                                    totHaulKilos += locList[c].StatisticTotalHauledKilos[d, i1];
                                }
                            }
                            // Cost per ton. For example, a total of 625 over a load that converts
                            // to 50 tons gives 12.5.
                            r[1] = parts.Cost / ModelData.Settings.Convert2TonneFromKilos(totHaulKilos);
                            // Tons per working hour. For example, 50 tons over 0.5 h gives 100.
                            r[2] = ModelData.Settings.Convert2TonneFromKilos(totHaulKilos) / (parts.WorkTimeInSeconds / 60.0d / 60.0d);

                            // Busy span runs from StartedTime to FinishTime, or to the end of the
                            // simulation if the location has not finished.
                            double totalTimeBusy = ((locList[c].FinishTime>=0) ? locList[c].FinishTime : totalSimulTimeInSecs) - locList[c].StartedTime;
                            totalTimeBusy = totalTimeBusy / Simulator.SecondsPerDay;// to get it in days
                            // Rounded to whole tons to match the int column. For example, 50 tons
                            // over a busy span of 2 days gives 25.
                            r[4] = System.Math.Round(ModelData.Settings.Convert2TonneFromKilos(totHaulKilos) / totalTimeBusy, 0);

                            // X positions start at 1, so point n is labelled with the nth charted
                            // location.
                            netChartStatistics.ChartArea.AxisX.ValueLabels.Add(key + 1, locList[c].Name);
                            indexData[key] = key + 1;



                            // Same values as grid columns 1 and 2, so the chart and the grid
                            // agree.
                            resultData[key] = parts.Cost / ModelData.Settings.Convert2TonneFromKilos(totHaulKilos);
                            resultData2[key] = ModelData.Settings.Convert2TonneFromKilos(totHaulKilos) / (parts.WorkTimeInSeconds / 60.0d / 60.0d);
                            key++;
                        }
                    }
                }

                // Drops unused trailing slots so locations that were skipped do not plot as zero
                // points.
                System.Array.Resize(ref indexData, key);
                System.Array.Resize(ref resultData, key);
                System.Array.Resize(ref resultData2, key);

                // Group0 plots cost per ton and Group1 plots tons per hour. Both share the same X
                // positions and labels.
                netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(indexData);
                netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(resultData);

                netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].X.CopyDataIn(indexData);
                netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Y.CopyDataIn(resultData2);
            }
        }

        /// <summary>
        ///     Set the captions for the costs chart
        /// </summary>
        private void SetCostCaptions()
        {
            // Puts the currency into the cost axis title, matching the grid's column 1 caption.
            netChartStatistics.ChartArea.AxisY.Text = string.Format("Cost/ton ({0})", ModelData.Settings.Currency);
        }

        private void OutputCostPerLocationControl_Resize(object sender, System.EventArgs e)
        {
            System.Drawing.Size size = ClientSize;

            // The grid keeps half the height left below its top edge, less a margin of 8; the chart
            // panel is placed right under that space and given the same height.
            size.Height -= netFlexGridLocationCosts.Top + 8;
            // For example, a client height of 400 with the grid top at 3 gives (400 - 11) / 2 =
            // 194. The chart panel then sits at top 197 with height 194.
            size.Height /= 2;
            // Leaves an 8-pixel margin on each side of the grid.
            size.Width -= 16;

            netFlexGridLocationCosts.SetMaximumSize(size);
            netFlexGridLocationCosts.OnRowColChanged(0);

            panelLTCostGraph.Top = size.Height + netFlexGridLocationCosts.Top;
            panelLTCostGraph.Height = size.Height;
        }

        /// <summary>
        ///     Standard dispose method...
        /// </summary>
        /// <param name="disposing">true to clean up, false to ignore (asume it has been done)</param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the label, grid and chart panel. The label text, grid style and chart properties
        /// are read from the control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputCostPerLocationControl));
            this.labelCostInfo = new System.Windows.Forms.Label();
            this.netFlexGridLocationCosts = new NETFlexGrid.NETFlexGrid();
            this.panelLTCostGraph = new System.Windows.Forms.Panel();
            this.netChartStatistics = new NETChart.NETChart();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridLocationCosts)).BeginInit();
            this.panelLTCostGraph.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).BeginInit();
            this.SuspendLayout();
            // 
            // labelCostInfo
            // 
            this.labelCostInfo.Location = new System.Drawing.Point(13, 10);
            this.labelCostInfo.Name = "labelCostInfo";
            this.labelCostInfo.Size = new System.Drawing.Size(399, 71);
            this.labelCostInfo.TabIndex = 30;
            this.labelCostInfo.Text = resources.GetString("labelCostInfo.Text");
            this.labelCostInfo.Visible = false;
            // 
            // netFlexGridLocationCosts
            // 
            this.netFlexGridLocationCosts.AllowDragging = AllowDraggingEnum.None;
            this.netFlexGridLocationCosts.AllowEditing = false;
            this.netFlexGridLocationCosts.AllowSorting = AllowSortingEnum.None;
            this.netFlexGridLocationCosts.AllowToolTip = AllowDraggingEnum.None;
            this.netFlexGridLocationCosts.AutoAdjustSize = false;
            this.netFlexGridLocationCosts.AutoClipboard = true;
            this.netFlexGridLocationCosts.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:112;Name:\"Location\";Caption:\"Location\";}\t";
            this.netFlexGridLocationCosts.EnableContextMenu = true;
            this.netFlexGridLocationCosts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridLocationCosts.KeyActionTab = KeyActionEnum.MoveAcrossOut;
            this.netFlexGridLocationCosts.Location = new System.Drawing.Point(3, 3);
            this.netFlexGridLocationCosts.Name = "netFlexGridLocationCosts";
            this.netFlexGridLocationCosts.Rows.Count = 2;
            this.netFlexGridLocationCosts.Rows.DefaultSize = 19;
            this.netFlexGridLocationCosts.Rows.Fixed = 2;
            this.netFlexGridLocationCosts.Size = new System.Drawing.Size(409, 98);
            this.netFlexGridLocationCosts.StyleInfo = resources.GetString("netFlexGridLocationCosts.StyleInfo");
            this.netFlexGridLocationCosts.TabIndex = 29;
            // 
            // panelLTCostGraph
            // 
            this.panelLTCostGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLTCostGraph.Controls.Add(this.netChartStatistics);
            this.panelLTCostGraph.Location = new System.Drawing.Point(6, 96);
            this.panelLTCostGraph.Name = "panelLTCostGraph";
            this.panelLTCostGraph.Size = new System.Drawing.Size(403, 110);
            this.panelLTCostGraph.TabIndex = 28;
            // 
            // netChartStatistics
            // 
            this.netChartStatistics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.netChartStatistics.Cursor = System.Windows.Forms.Cursors.Cross;
            this.netChartStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netChartStatistics.Location = new System.Drawing.Point(11, 11);
            this.netChartStatistics.Name = "netChartStatistics";
            this.netChartStatistics.PropBag = resources.GetString("netChartStatistics.PropBag");
            this.netChartStatistics.ShowStackedTooltip = false;
            this.netChartStatistics.ShowType = NETChart.NETChart.ShowTypes.Normal;
            this.netChartStatistics.Size = new System.Drawing.Size(389, 96);
            this.netChartStatistics.TabIndex = 1;
            // 
            // OutputCostPerLocationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelCostInfo);
            this.Controls.Add(this.netFlexGridLocationCosts);
            this.Controls.Add(this.panelLTCostGraph);
            this.Name = "OutputCostPerLocationControl";
            this.Size = new System.Drawing.Size(412, 206);
            this.Resize += new System.EventHandler(this.OutputCostPerLocationControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridLocationCosts)).EndInit();
            this.panelLTCostGraph.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
