/*
 * Builds a tab page that shows, for each report period, the tonnes of ore, waste and backfill that
 * loader and crusher locations received or hauled, with a chart of drilled distance and third
 * received amounts per period below the grid. LoadData rebuilds everything: it resets grid and
 * chart, adds one row per period, and writes each period through PrintPeriodicStatistics. That
 * method creates location columns on demand through FindOrInsertColumnForLocation; LoadData then
 * fills the chart, appends a Total row and re-splits the panel. ProcessDataRequired does the same
 * step by step for newly received periods. A unit-system change reruns Init and LoadData so labels
 * and converted values follow the new units.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using SyvoLia.Baseclasses;
using SimDataStorage;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using System.Collections.Generic;
using ExtendedPanel;

#endregion

namespace MineSimulator.Forms
{
    /// <summary>
    /// Shows periodic production statistics per location.
    /// </summary>
    public class OutputProductionLocationStatisticsForm : SubScreenBase
    {
        /// <summary>
        /// Shown in place of the grid and chart when no location column was created.
        /// </summary>
        private System.Windows.Forms.Label labelInfo;
        private NETChart.NETChart netChartStatistics;
        private System.Windows.Forms.Panel panelBottom;
        /// <summary>
        /// Rows 0 and 1 are fixed headers (location name, then value kind with unit) and column 0
        /// holds period captions. Every other column carries a LocationColumnInfo in UserData,
        /// which FindOrInsertColumnForLocation reads.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridPeriodicStatistics;
        private System.Windows.Forms.Label labelLocationPeriodicStatisticsCaption;
        private ExtendedPanel.ExtendedPanel panelMain2;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Captured in Init from the grid's designer size.
        /// </summary>
        private Size maxSize = Size.Empty;
        /// <summary>
        /// Initializes the screen
        /// </summary>
        /// <param name="modelData">the ModelDataHolder instance that holds information about the model</param>
        public OutputProductionLocationStatisticsForm(ModelDataHolder modelData):base(SubScreenBase.FormTypeEnum.OutputProductionLocStatistics)
        {
            // Controls must exist and ModelData must be set before Init runs, because Init styles
            // the controls and reads ModelData.Settings for the distance unit.
            InitializeComponent();       
            this.ModelData = modelData;
            this.subScreenType = SubScreenBase.SubScreenTypeEnum.Out;	
            this.mode = SubScreenBase.SubScreenModeEnum.TabPage;
            Init();
            this.LoadData(modelData);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on explicit disposal, not from a finalizer pass.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void Init() 
        {
            // Init runs again after every unit-system change, so everything here must be safe to
            // repeat: it only assigns colours and labels.
            this.formName = MineSim.OutputProductionLocStatisticsForm_Text;
            this.BackColor = DataStorage.Instance.BackgroundColor;
            panelMain2.BackColor = DataStorage.Instance.FrameBackgroundColor;
            panelBottom.BackColor = DataStorage.Instance.FrameBackgroundColor;
            maxSize = netFlexGridPeriodicStatistics.Size;
            // Colours for the grid's subtotal rows; the Total row built in LoadData and
            // ProcessDataRequired uses group -1, the grand total level.
            CellStyle cs = netFlexGridPeriodicStatistics.Styles[CellStyleEnum.GrandTotal];
            cs.BackColor = Color.Black;
            cs.ForeColor = Color.White;

            cs = netFlexGridPeriodicStatistics.Styles[CellStyleEnum.Subtotal0];
            cs.BackColor = Color.Gold;
            cs.ForeColor = Color.Black;

            cs = netFlexGridPeriodicStatistics.Styles[CellStyleEnum.Subtotal1];
            cs.BackColor = Color.Khaki;
            cs.ForeColor = Color.Black;

            cs = netFlexGridPeriodicStatistics.Styles[CellStyleEnum.Subtotal2];
            cs.BackColor = Color.LightGoldenrodYellow;
            cs.ForeColor = Color.Black;

            // Group0 of the chart carries drilled distance, so both its Y axis title and its
            // series label include the current small distance unit.
            this.netChartStatistics.ChartArea.AxisY.Text = string.Format(MineSim.OutputProductionLocationStatisticsForm_DrilledDistance_Text, 
                ModelData.Settings.SmallDistanceUnitStringLongFormat);
            this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Label = string.Format(MineSim.OutputProductionLocationStatisticsForm_DrilledDistance_Text, 
                ModelData.Settings.SmallDistanceUnitStringLongFormat);
        }

        /// <summary>
        /// Sets the new model data
        /// </summary>
        /// <param name="modelData">ModelDataHolder instance containing the data to visualize</param>
        public override void LoadData(ModelDataHolder modelData)
        {
            // Removing before adding keeps repeated LoadData calls, including those from the
            // unit-change handler itself, from stacking handlers. In C#, removing a delegate that
            // was never added does nothing.
            if (this.ModelData != null)
                this.ModelData.AfterUnitSystemChangedEvent -= new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
            base.LoadData(modelData);
			this.ModelData.AfterUnitSystemChangedEvent += new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);

            try
            {
                // Cuts the grid back to the two header rows and the period caption column,
                // dropping all location columns from an earlier load. The chart series are cleared
                // because FillProductionGraph only appends points.
                this.netFlexGridPeriodicStatistics.Rows.Count = 2;
                this.netFlexGridPeriodicStatistics.Cols.Count = 1;
                // Row 0 merges so adjacent columns of one location show its name once.
                this.netFlexGridPeriodicStatistics.Rows[0].AllowMerging = true;                
                this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].X.Clear();
                this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Y.Clear();
                this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].X.Clear();
                this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Y.Clear();
                this.CreatePeriodRows();                        
                List<LocationData> locList = null;
                // Gather all possible locations
                if (ModelData.Results != null && ModelData.Results.ReportPeriods > 0 && ModelData.Results.Layout != null)
                {
                    // The list is sorted by name because FindOrInsertColumnForLocation stops
                    // scanning at the first column whose location name sorts after the new one.
                    // Feeding locations in name order keeps the columns grouped and ordered.
                    locList = ModelData.Results.Layout.FindLocations(LocationEnum.Loader); //Hauled waste(and production)                    
                    List<LocationData> crushers = ModelData.Results.Layout.FindLocations(LocationEnum.Crusher);
                    locList.AddRange(crushers);
                    locList.Sort(SortLocations);
                    for (int period = 0; period < ModelData.Results.ReportPeriods; period++) 
                    {
                        // Period p goes to row Rows.Fixed + p, the row CreatePeriodRows added for
                        // it. With two fixed rows, period 3 lands in row 5.
                        PrintPeriodicStatistics(locList, period, this.netFlexGridPeriodicStatistics.Rows.Fixed + period); 
                    }
                    // Waypoints are added only for the chart: PrintPeriodicStatistics skips every
                    // type other than loader and crusher, but FillProductionGraph sums over the
                    // whole list.
                    List<LocationData> tipLocs = ModelData.Results.Layout.FindLocations(LocationEnum.Waypoint);  //ProducedOre                  
                    if (locList == null)
                    {
                        locList = tipLocs;
                    }
                    else
                    {
                        locList.AddRange(tipLocs);
                    }
                    // FillProductionGraph treats its end period as inclusive, so with 4 report
                    // periods this builds 5 points at x = 1..5.
                    FillProductionGraph(locList, 0, ModelData.Results.ReportPeriods);

                }                
                this.panelBottom.Visible = true;
                // More than one column means at least one location column was inserted. Otherwise
                // there is nothing to show, and the grid and chart give way to the info label.
                if (this.netFlexGridPeriodicStatistics.Cols.Count > 1)
                {
                    this.netFlexGridPeriodicStatistics.AllowMerging = AllowMergingEnum.Spill;
                    this.netFlexGridPeriodicStatistics.Visible = true;
                    this.labelInfo.Visible = false;
                }
                else
                {
                    this.netFlexGridPeriodicStatistics.Visible = false;
                    this.netChartStatistics.Visible = false;
                    this.labelInfo.Visible = true;
                }
                // More than the two header rows means at least one period row exists to sum.
                if (netFlexGridPeriodicStatistics.Rows.Count > 2)
                {
                    for (int col = 1; col < netFlexGridPeriodicStatistics.Cols.Count; col++) 
                    {                        
                        // Group -1 asks for a grand total over all data rows; each column's sum is
                        // placed in that Total row.
                        this.netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Sum, -1, -1, col, "Total");                        
                    }
                    // The grand total row is created at index 2, directly under the headers, and
                    // is moved to the bottom so the periods read in order above it.
                    this.netFlexGridPeriodicStatistics.Rows.Move(2, netFlexGridPeriodicStatistics.Rows.Count - 1);
                    this.netFlexGridPeriodicStatistics.Rows[netFlexGridPeriodicStatistics.Rows.Count - 1].Caption = "Total";
                }

                this.netFlexGridPeriodicStatistics.AutoSizeCols();
                netFlexGridPeriodicStatistics.OnRowColChanged(0);
                // The row count changed, so the split between grid and chart is recomputed.
                panelMain_Resize(null, null);
            }
            catch (Exception)
            {
                
            }
        }
        /// <summary>
        /// Adds a new period row and fills the rows
        /// </summary>
        protected override void ProcessDataRequired()
        {
            try
            {
                // Periods from UnprocessedDataFromPeriod through LastReceivedPeriodData, both
                // inclusive, are the ones not yet shown.
                int lastPeriod = this.LastReceivedPeriodData;
                int firstPeriod = this.UnprocessedDataFromPeriod;
                int period;
                List<LocationData> locList = null;
                // Gather all possible locations
                if (ModelData.Results != null && ModelData.Results.Layout != null)
                {
                    // Rebuilt on every call so locations that gained statistics since the last
                    // call get columns. Sorting again by name keeps column insertion in order.
                    locList = ModelData.Results.Layout.FindLocations(LocationEnum.Loader); //Hauled waste(and production)                    
                    List<LocationData> crushers = ModelData.Results.Layout.FindLocations(LocationEnum.Crusher);
                    locList.AddRange(crushers);
                    locList.Sort(SortLocations);
                }                
                Row row = null;
                // Removes the Total row so new period rows follow the existing periods.
                this.netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Clear);
                for (period = firstPeriod; period <= lastPeriod; period++)
                {
                    // Each new period gets an appended row, and its values go to that row's own
                    // index rather than to Fixed + period.
                    row = AddPeriod(period);
                    PrintPeriodicStatistics(locList, period, row.SafeIndex); 
                }
                if (ModelData.Results != null && ModelData.Results.Layout != null)
                {
                    List<LocationData> tipLocs = ModelData.Results.Layout.FindLocations(LocationEnum.Waypoint);  //ProducedOre 
                    if (locList == null)
                    {
                        locList = tipLocs;
                    }
                    else
                    {
                        locList.AddRange(tipLocs);
                    }
                }
                // Only the new periods are plotted; the series are not cleared here, so these
                // points follow those already on the chart.
                this.FillProductionGraph(locList, firstPeriod, lastPeriod);
                this.panelBottom.Visible = true;
                if (this.netFlexGridPeriodicStatistics.Cols.Count > 1)
                {
                    this.netFlexGridPeriodicStatistics.AllowMerging = AllowMergingEnum.Spill;
                    this.netFlexGridPeriodicStatistics.Visible = true;
                    this.labelInfo.Visible = false;
                }
                else 
                {
                    this.netFlexGridPeriodicStatistics.Visible = false;
                    this.netChartStatistics.Visible = false;
                    this.labelInfo.Visible = true;
                }
                // Same Total rebuild as in LoadData; the Total row was cleared above, so a fresh
                // one is made over all period rows, old and new.
                if (netFlexGridPeriodicStatistics.Rows.Count > 2)
                {
                    for (int col = 1; col < netFlexGridPeriodicStatistics.Cols.Count; col++) 
                    {                        
                        this.netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Sum, -1, -1, col, "Total");                        
                    }
                    this.netFlexGridPeriodicStatistics.Rows.Move(2, netFlexGridPeriodicStatistics.Rows.Count - 1);
                    this.netFlexGridPeriodicStatistics.Rows[netFlexGridPeriodicStatistics.Rows.Count - 1].Caption = "Total";
                }
                this.netFlexGridPeriodicStatistics.AutoSizeCols();
                netFlexGridPeriodicStatistics.OnRowColChanged(0);
                panelMain_Resize(null, null);
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // Runs even when the update above threw and was caught, so the base class always sees
            // the request as handled.
            base.ProcessDataRequired();
        }
        private static int SortLocations(LocationData loc1, LocationData loc2)
        {
            // FindOrInsertColumnForLocation compares names with the same string.CompareTo, so the
            // list order and the column order agree.
            return loc1.Name.CompareTo(loc2.Name);
        }

        private void CreatePeriodRows() 
        {
            // Resets to the two header rows; no period rows are added when results or their
            // settings are missing.
            this.netFlexGridPeriodicStatistics.Rows.Count = 2;
            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                for (int period = 0; period < this.ReportPeriodsAvailable; period++) 
                {
                    AddPeriod(period);
                }
            }
        }
        /// <summary>
        /// Returns null without adding anything when results or settings are missing.
        /// </summary>
        private Row AddPeriod(int period)
        {
            Row row = null;
            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                DateTime date = ModelData.Results.PeriodStartDates[period];
                string caption = null;
                row =null;
                row = this.netFlexGridPeriodicStatistics.Rows.Add();
                // The caption depends on the report length and the period's start date. The same
                // text labels the grid row and the chart's x value period + 1, because chart x
                // positions are 1-based (period 0 sits at x = 1).
                caption = DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, date, MainForm.culture);                
                row.Caption = caption;
                // Records which period the row holds, since rows appended later are not at a fixed
                // offset.
                row.UserData = period;                
                this.netChartStatistics.ChartArea.AxisX.ValueLabels.Add(period + 1, caption);
                if (period == 0) 
                {
                    // Sizing after the first row makes the caption column fit the period captions.
                    this.netFlexGridPeriodicStatistics.AutoSizeCols();
                }
            }
            return row;
        }
        /// <summary>
        /// Print statistics for the periodic amount cumulated into the grid
        /// </summary>
        /// <param name="period">The period to print</param>
        /// <param name="rowNr">The grid row to use for printing</param>
        private void PrintPeriodicStatistics(List<LocationData> locList, int period, int rowNr)
        {            
            try
            {
                Column colOre = null;
                Column colWaste = null;
                if (locList != null)
                {
                    LocationData locData = null;
                    long amountLong;
                    for (int i = 0; i < locList.Count; i++)
                    {
                        locData = locList[i];
                        if (locData.LocationSpecificType == LocationEnum.Loader || locData.LocationSpecificType == LocationEnum.Crusher) 
                        {
                            // Only loaders and crushers with at least one periodic list get
                            // columns; locations with neither are skipped entirely.
                            if (locData.StatisticPeriodicHauledKilos != null || locData.StatisticPeriodicRecievedKilos != null)
                            {
                                if (locData.StatisticPeriodicRecievedKilos != null)
                                {
                                    List<AmountInfo> prods = locData.StatisticPeriodicRecievedKilos;
                                    AmountInfo ai = prods.Find(delegate(AmountInfo a) { return a.Period == period; });
                                    if (ai != null)
                                    {
                                        //Found produced ore and waste from the loading point
                                        colOre = FindOrInsertColumnForLocation(locData, LocationColumnInfo.InfoTypeEnum.ProducedOre);
                                        // Both columns are ensured as soon as the period has an
                                        // entry, even if its amounts turn out to be zero.
                                        colWaste = FindOrInsertColumnForLocation(locData, LocationColumnInfo.InfoTypeEnum.ProducedWaste);
                                        // When ore and waste are both zero, nothing is written and
                                        // the cells stay empty rather than showing 0.
                                        if (ai.Amount[0] != 0 || ai.Amount[1] != 0)
                                        {
                                            amountLong = ai.Amount[0];
                                            // Values are written to the passed rowNr, the grid row
                                            // that the caller holds for this period.
                                            // long.MaxValue is a sentinel, and it is shown as -1
                                            // tonnes rather than converted.
                                            if (amountLong == long.MaxValue)
                                            {
                                                colOre[rowNr] = -1;
                                            }
                                            else
                                            {
                                                colOre[rowNr] = ModelData.Settings.Convert2TonneFromKilos((double)amountLong);
                                            }
                                            colWaste[rowNr] = ModelData.Settings.Convert2TonneFromKilos((double)ai.Amount[1]);
                                        }
                                        // The backfill column exists by now, because
                                        // FindOrInsertColumnForLocation adds it whenever any
                                        // period of this location has a non-zero third amount.
                                        if (ai.Amount.Length > 2 && ai.Amount[2] != 0)//Backfill
                                        {
                                            colOre = FindOrInsertColumnForLocation(locData, LocationColumnInfo.InfoTypeEnum.ReceivedBackfill);
                                            amountLong = ai.Amount[2];
                                            colOre[rowNr] = ModelData.Settings.Convert2TonneFromKilos((double)amountLong);
                                        }
                                    }
                                }
                                if (locData.StatisticPeriodicHauledKilos != null)
                                {
                                    List<AmountInfo> prods = locData.StatisticPeriodicHauledKilos;
                                    AmountInfo ai = prods.Find(delegate(AmountInfo a) { return a.Period == period; });
                                    if (ai != null)
                                    {
                                       
                                        colOre = FindOrInsertColumnForLocation(locData, LocationColumnInfo.InfoTypeEnum.HauledOre);
                                        colWaste = FindOrInsertColumnForLocation(locData, LocationColumnInfo.InfoTypeEnum.HauledWaste);
                                        amountLong = ai.Amount[0];
                                        // Same sentinel handling as for received ore:
                                        // long.MaxValue is shown as -1.
                                        if (amountLong == long.MaxValue)
                                        {
                                            colOre[rowNr] = -1;
                                        }
                                        else
                                        {
                                            colOre[rowNr] = ModelData.Settings.Convert2TonneFromKilos((double)amountLong);                                                   
                                        }
                                        colWaste[rowNr] = ModelData.Settings.Convert2TonneFromKilos((double)ai.Amount[1]);

                                    }
                                }
                            }
                        }
                    }
                }
                // Columns may have been inserted, so widths are refitted after each period.
                this.netFlexGridPeriodicStatistics.AutoSizeCols();
                netFlexGridPeriodicStatistics.OnRowColChanged(0);
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);                
            }
        }

        /// <summary>
        /// Sums, over every location in the list, the converted third received amount into ore[]
        /// and the drilled meters, converted to the small distance unit, into drilled[]. It then
        /// appends one point per period to each chart series.
        /// </summary>
        private void FillProductionGraph(List<LocationData> locList, int startPeriod, int endPeriod) 
        {
            if (locList != null)
            {
                AmountInfo ai;
                int len, i, j;
                double[] ore;
                double[] drilled;
                int[] xes;
                ChartDataSeries chartDataSeries;
                ChartDataSeries chartDataSeriesOre;
                netChartStatistics.Visible = true;
                // The range is inclusive: start 3 and end 5 give len 3, x values 4, 5 and 6, and
                // an axis maximum of 6.1. That keeps the last point just inside the axis.
                len = endPeriod - startPeriod + 1;
                ore = new double[len];
                drilled = new double[len];
                xes = new int[len];
                this.netChartStatistics.ChartArea.AxisX.Max = endPeriod + 1.1;
                for (i = 0; i < xes.Length; i++)
                {
                    // x is period + 1, matching the value labels set in AddPeriod.
                    xes[i] = startPeriod + i + 1;
                }
                for (i = 0; i < locList.Count; i++)
                {
                    if (locList[i].StatisticPeriodicRecievedKilos != null)
                    {
                        for (j = startPeriod; j <= endPeriod; j++)
                        {
                            ai = locList[i].StatisticPeriodicRecievedKilos.Find(delegate(AmountInfo a)
                                                                        {
                                                                            return a.Period == j;
                                                                        });
                            // Entries without a third amount add nothing to the ore series.
                            if (ai != null && ai.Amount.Length > 2)
                            {
                                // ai.Period equals j here because Find matched on it, so the index
                                // runs 0..len-1.
                                ore[ai.Period - startPeriod] += ModelData.Settings.Convert2TonneFromKilos((double)ai.Amount[2]);
                            }
                        }
                    }
                    if (locList[i].StatisticPeriodicDrilledMeters != null)
                    {
                        for (j = startPeriod; j <= endPeriod; j++)
                        {
                            ai = locList[i].StatisticPeriodicDrilledMeters.Find(delegate(AmountInfo a)
                                                                        {
                                                                            return a.Period == j;
                                                                        });
                            if (ai != null)
                            {
                                drilled[ai.Period - startPeriod] += ModelData.Settings.Convert2SmallDistanceFromMeters((double)ai.Amount[0]);
                            }
                        }
                    }
                }
            
                chartDataSeries = this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0];
                chartDataSeriesOre = this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0];
                for (i = 0; i < xes.Length; i++)
                {                    
                    chartDataSeries.X.Add(xes[i]);
                    chartDataSeries.Y.Add(drilled[i]);
                    chartDataSeriesOre.X.Add(xes[i]);
                    chartDataSeriesOre.Y.Add(ore[i]);
                }                
            }
            else
            {
                // With no location list, the chart is hidden rather than left showing old points.
                this.netChartStatistics.Visible = false;
            }
        }

        /// <summary>
        /// The scan from the first non-fixed column ends in one of three ways. It may find the
        /// column for this location and kind. It may stop just past this location's block. Or it
        /// may stop before the first column whose location name sorts after this one. For columns
        /// [A ore, A waste, C ore] and new location B, it breaks at C, so i is 2 and B's columns go
        /// in there. If nothing breaks, i is Cols.Count and the columns are appended. Every scanned
        /// column's UserData must be a LocationColumnInfo, or the cast throws.
        /// </summary>
        private C1.Win.C1FlexGrid.Column FindOrInsertColumnForLocation(LocationData loc, LocationColumnInfo.InfoTypeEnum infoType)
        {
            LocationColumnInfo lci = null;
            Column col = null;
            int i;
            bool seen = false;
            for (i = this.netFlexGridPeriodicStatistics.Cols.Fixed; i < netFlexGridPeriodicStatistics.Cols.Count; i++) 
            {
                lci = (LocationColumnInfo) netFlexGridPeriodicStatistics.Cols[i].UserData;
                if (lci.LocationID == loc.ID)
                {
                    seen = true;
                    if (lci.InfoType != infoType) 
                    {
                        // Same location but another kind: keep scanning within the location's
                        // block.
                        continue;
                    }
                    col = netFlexGridPeriodicStatistics.Cols[i];
                    break;
                }
                else if ((lci.LocationName.CompareTo(loc.Name) > 0) || (seen && lci.LocationID != loc.ID))
                {
                    break;
                }
            }
            int insertIndex = i;
            if (col == null) 
            {
                
                List<LocationColumnInfo.InfoTypeEnum> newColumnList = new List<LocationColumnInfo.InfoTypeEnum>();
                // The set of columns comes from the location's whole statistic lists, not the
                // current period. All of them are inserted together, so a location's columns stay
                // adjacent. Only loader and crusher locations get any.
                switch (loc.LocationSpecificType) 
                {
                    
                    case LocationEnum.Crusher: 
                    case LocationEnum.Loader:
                        if (loc.StatisticPeriodicHauledKilos != null || loc.StatisticPeriodicRecievedKilos != null)
                        {
                            if (loc.StatisticPeriodicRecievedKilos != null)
                            {
                                bool backFill = false;
                                newColumnList.Add(LocationColumnInfo.InfoTypeEnum.ProducedOre);
                                newColumnList.Add(LocationColumnInfo.InfoTypeEnum.ProducedWaste);
                                AmountInfo ai = null;
                                // One non-zero third amount in any period is enough to add the
                                // backfill column.
                                for (i = 0; i < loc.StatisticPeriodicRecievedKilos.Count; i++)
                                {
                                    ai = loc.StatisticPeriodicRecievedKilos[i];
                                    if (ai.Amount.Length > 2 && ai.Amount[2] != 0)
                                    {
                                        backFill = true;
                                        break;
                                    }
                                }
                                if (backFill) 
                                {
                                     newColumnList.Add(LocationColumnInfo.InfoTypeEnum.ReceivedBackfill);
                                }
                            }
                            if (loc.StatisticPeriodicHauledKilos != null)
                            {
                                newColumnList.Add(LocationColumnInfo.InfoTypeEnum.HauledOre);
                                newColumnList.Add(LocationColumnInfo.InfoTypeEnum.HauledWaste);                                
                            }
                        }
                        break;                    
                }
                if (newColumnList.Count > 0)
                {
                    Column newCol = null;
                    for (i = 0; i < newColumnList.Count; i++) 
                    {
                        // Inserting at insertIndex + i keeps the new columns in list order:
                        // produced ore, produced waste, backfill, hauled ore, hauled waste.
                        newCol = this.netFlexGridPeriodicStatistics.Cols.Insert(insertIndex + i);
                        newCol.UserData = new LocationColumnInfo(loc.ID, loc.Name, newColumnList[i]);
                        // The location name goes into header row 0, where adjacent equal names
                        // merge.
                        newCol.Caption = loc.Name;
                        newCol.DataType = typeof(System.Object);
                        switch (newColumnList[i]) 
                        {
                            case LocationColumnInfo.InfoTypeEnum.HauledOre:
                                // Header row 1 shows the value kind with the current tonne unit,
                                // so a unit change needs the full rebuild in LoadData.
                                newCol[1] = String.Format("Hld.ore({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.HauledWaste:
                                newCol[1] = String.Format("Hld.waste({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.ProducedOre:
                                newCol[1] = String.Format("Prod.ore({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.ProducedWaste:
                                newCol[1] = String.Format("Prod.waste({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.ReceivedBackfill:
                                newCol[1] = String.Format("Rec.backfill({0})", ModelData.Settings.TonString);
                                break;                        
                            
                        }
                        // When columns are inserted, the method returns the first one in the list.
                        if (i == 0)
                        {
                            col = newCol;
                        }
                        if (newColumnList[i] == LocationColumnInfo.InfoTypeEnum.ProducedOre || newColumnList[i] == LocationColumnInfo.InfoTypeEnum.ProducedWaste) 
                        {
                            // Produced columns get the grid's "Prodplan" style on their location
                            // header cell.
                            this.netFlexGridPeriodicStatistics.SetCellStyle(0, newCol.SafeIndex, netFlexGridPeriodicStatistics.Styles["Prodplan"]); //Own added style
                        }
                    }
                }
            }
            return col;
        }
        
        private void DataStorage_NewOutputEvent()
        {
            try
            {
                object[] pList = new Object[1];
                // Control.Invoke runs LoadData on the thread that owns this control. A failed
                // invoke is only written to the console.
                SubScreenBase.LoadDelegate myDelegate = new SubScreenBase.LoadDelegate(LoadData);
                this.Invoke(myDelegate, pList);
            }
            catch
            {
                Console.WriteLine("Error in invoke for periodic statistics");
            }
        }

        private void GlobalSettings_AfterUnitSystemChangedEvent()
        {
            // Init re-titles the chart for the new distance unit, and LoadData rebuilds the grid
            // so values and header units are converted again.
            Init();
            LoadData(ModelData);
        }

        private void panelMain_Resize(object sender, System.EventArgs e)
        {
            // The grid gets the height its rows need plus the header margin, capped at half the
            // panel. The chart panel fills what remains below.
            Size sPanel = this.panelMain2.ClientSize;
            sPanel.Width = sPanel.Width - 2 * this.netFlexGridPeriodicStatistics.Left;
            int panelMaxHeight = sPanel.Height / 2;
            sPanel.Height = sPanel.Height - 16;
            // diff is how far the grid sits below the caption label; with the designer positions,
            // 40 - 16 = 24.
            int diff = this.netFlexGridPeriodicStatistics.Top - this.labelLocationPeriodicStatisticsCaption.Top;
            int h = this.netFlexGridPeriodicStatistics.Rows[this.netFlexGridPeriodicStatistics.Rows.Count - 1].Bottom;
            // With a last row bottom of 100, diff 24 and caption top 16, h is 100 + 24 + 16 + 8 =
            // 148. That is under the 220 cap of a 440-high panel.
            h += diff + labelLocationPeriodicStatisticsCaption.Top + 8;
            if (h > panelMaxHeight)
            {
                h = panelMaxHeight;
            }
            else 
            {
                panelMaxHeight = sPanel.Height - h;
            }
            // The chart panel starts at h and stretches to the bottom of panelMain2.
            this.panelBottom.Height = this.panelMain2.Bottom - h;
            this.panelBottom.Top = h;
            this.panelBottom.Width = this.panelMain2.Width;
            // The grid's maximum height takes back the margins added to h: 148 - 24 - 16 - 4
            // leaves 104 in the example above. Its width keeps the same left margin on both sides.
            this.netFlexGridPeriodicStatistics.SetMaximumSize(new Size(sPanel.Width, h - diff - labelLocationPeriodicStatisticsCaption.Top - 4));
            netFlexGridPeriodicStatistics.OnRowColChanged(0);

        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputProductionLocationStatisticsForm));
            this.panelMain2 = new ExtendedPanel.ExtendedPanel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.netChartStatistics = new NETChart.NETChart();
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelLocationPeriodicStatisticsCaption = new System.Windows.Forms.Label();
            this.netFlexGridPeriodicStatistics = new NETFlexGrid.NETFlexGrid();
            this.panelMain2.SuspendLayout();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain2
            // 
            this.panelMain2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain2.BorderColor = System.Drawing.Color.Gray;
            this.panelMain2.CaptionColorOne = System.Drawing.Color.White;
            this.panelMain2.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelMain2.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain2.CaptionTextColor = System.Drawing.Color.Black;
            this.panelMain2.Controls.Add(this.panelBottom);
            this.panelMain2.Controls.Add(this.labelInfo);
            this.panelMain2.Controls.Add(this.labelLocationPeriodicStatisticsCaption);
            this.panelMain2.Controls.Add(this.netFlexGridPeriodicStatistics);
            this.panelMain2.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelMain2.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelMain2.Location = new System.Drawing.Point(16, 16);
            this.panelMain2.Name = "panelMain2";
            this.panelMain2.ShowCaption = false;
            this.panelMain2.Size = new System.Drawing.Size(808, 440);
            this.panelMain2.TabIndex = 15;
            this.panelMain2.Resize += new System.EventHandler(this.panelMain_Resize);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.netChartStatistics);
            this.panelBottom.Location = new System.Drawing.Point(3, 230);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(805, 207);
            this.panelBottom.TabIndex = 21;
            // 
            // netChartStatistics
            // 
            this.netChartStatistics.BackColor = System.Drawing.Color.Transparent;
            this.netChartStatistics.Cursor = System.Windows.Forms.Cursors.Cross;
            this.netChartStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.netChartStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netChartStatistics.Location = new System.Drawing.Point(0, 0);
            this.netChartStatistics.Name = "netChartStatistics";
            this.netChartStatistics.PropBag = resources.GetString("netChartStatistics.PropBag");
            this.netChartStatistics.ShowStackedTooltip = false;
            this.netChartStatistics.ShowType = NETChart.NETChart.ShowTypes.Chart;
            this.netChartStatistics.Size = new System.Drawing.Size(805, 207);
            this.netChartStatistics.TabIndex = 18;
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInfo.Location = new System.Drawing.Point(216, 96);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(314, 76);
            this.labelInfo.TabIndex = 18;
            this.labelInfo.Text = "No periodic statistics exist for any location";
            // 
            // labelLocationPeriodicStatisticsCaption
            // 
            this.labelLocationPeriodicStatisticsCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLocationPeriodicStatisticsCaption.Location = new System.Drawing.Point(16, 16);
            this.labelLocationPeriodicStatisticsCaption.Name = "labelLocationPeriodicStatisticsCaption";
            this.labelLocationPeriodicStatisticsCaption.Size = new System.Drawing.Size(224, 16);
            this.labelLocationPeriodicStatisticsCaption.TabIndex = 15;
            this.labelLocationPeriodicStatisticsCaption.Text = "Location periodic statistics";
            // 
            // netFlexGridPeriodicStatistics
            // 
            this.netFlexGridPeriodicStatistics.AllowEditing = false;
            this.netFlexGridPeriodicStatistics.AllowSorting = AllowSortingEnum.None;
            this.netFlexGridPeriodicStatistics.AllowToolTip = AllowDraggingEnum.None;
            this.netFlexGridPeriodicStatistics.AutoAdjustSize = false;
            this.netFlexGridPeriodicStatistics.AutoClipboard = true;
            this.netFlexGridPeriodicStatistics.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:115;Name:\"Location\";Caption:\"Location\";}\t";
            this.netFlexGridPeriodicStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridPeriodicStatistics.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridPeriodicStatistics.Location = new System.Drawing.Point(16, 40);
            this.netFlexGridPeriodicStatistics.Name = "netFlexGridPeriodicStatistics";
            this.netFlexGridPeriodicStatistics.Rows.Count = 2;
            this.netFlexGridPeriodicStatistics.Rows.DefaultSize = 19;
            this.netFlexGridPeriodicStatistics.Rows.Fixed = 2;
            this.netFlexGridPeriodicStatistics.Size = new System.Drawing.Size(776, 184);
            this.netFlexGridPeriodicStatistics.StyleInfo = resources.GetString("netFlexGridPeriodicStatistics.StyleInfo");
            this.netFlexGridPeriodicStatistics.TabIndex = 0;
            // 
            // OutputProductionLocationStatisticsForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "OutputProductionLocationStatisticsForm";
            this.Size = new System.Drawing.Size(840, 472);
            this.panelMain2.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
