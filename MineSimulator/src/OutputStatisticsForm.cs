/*
 * Shows per-report-period development statistics from the simulation results as a grid plus a
 * two-series chart. LoadData rebuilds everything: it resets the grid to its two fixed rows, adds
 * one row per available period, computes one StatisticsData4DevAndProd per period, writes the
 * values into the grid, recomputes the Total row and refreshes the chart. Per-area columns are
 * inserted only when some period has a positive value for that area. ProcessDataRequired instead
 * appends only the periods that arrived since the last call. The statistics list and each row's
 * UserData are both indexed by period number, which is how a row is traced back to its data.
 * Checkboxes drawn in header row 1 choose which area columns feed the chart.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using C1.Win.C1FlexGrid;

using SyvoLia.Baseclasses;

using C1.C1Excel;

using SimDataStorage;
using MineSimulator.Dialog_boxes;

#endregion

namespace MineSimulator {
    /// <summary>
    /// User-control sub screen for the periodic statistics output tab; the grid's per-area columns
    /// carry a ColumnInfo in UserData, while the designer columns carry none.
    /// </summary>
    public class OutputStatisticsForm : SubScreenBase {
        #region BC

        /// <summary>
        /// Captions of every period row in order, kept so AdjustChartAxisLabels can rebuild thinned
        /// axis labels from the full list.
        /// </summary>
        private List<string> labelXAxis = new List<string>(50);
        private Size maxSize = Size.Empty;
        /// <summary>
        /// Reset to null by LoadData and reassigned on each CalculateResultForPeriod call.
        /// </summary>
        private List<SectionData> DevelopmentSections;

        /// <summary>
        /// One entry per report period, appended in ascending order, so index i holds period i; the
        /// grid, chart and double-click handler all rely on this.
        /// </summary>
        private List<StatisticsData4DevAndProd> PeriodicStatisticForDevelopment = new List<StatisticsData4DevAndProd>();
        /// <summary>
        /// Null means the truck list has not been built for the current results;
        /// CheckAndCreateTonKmVehicles fills it lazily.
        /// </summary>
        private System.Collections.Generic.List<SyvoLia.Baseclasses.MineVehicle> TonkmVehicles = new List<MineVehicle>();

        /// <summary>
        /// Tells PrintSummaryRow that an earlier Total row may exist and must be removed before
        /// totals are computed again.
        /// </summary>
        private System.Boolean SummaryRowAdded;
        private NETChart.NETChart netChartStatistics;
        private System.Windows.Forms.Label labelVehicleStatistics;
        private NETFlexGrid.NETFlexGrid netFlexGridPeriodicStatistics;
        private ExtendedPanel.ExtendedPanel panelMain2;
        private System.Windows.Forms.Label labelTotalPeriodicStatisticsCaption;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// ModelData must be assigned before Init because Init reads ModelData.Settings for the
        /// unit captions; LoadData then subscribes the change events and fills the grid.
        /// </summary>
        public OutputStatisticsForm(ModelDataHolder modelData)
            : base(FormTypeEnum.OutputStatistics) {
            InitializeComponent();
            ModelData = modelData;
            this.subScreenType = SubScreenTypeEnum.Out;
            this.mode = SubScreenModeEnum.TabPage;
            Init();

            this.LoadData(modelData);
        }

        /// <summary>
        /// Only the Costs caption changes with currency; the cost values already in the grid are
        /// left as they are.
        /// </summary>
        private void GlobalSettings_CurrencyChangedEvent() {
            SetCostCaptions();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets captions that depend on the unit system and may run again after a unit change, so
        /// it must not add duplicate columns.
        /// </summary>
        private void Init() {
            this.formName = MineSim.OutputPeriodicStatisticsForm_Text;

            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelMain2.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // Column 1 holds the total developed distance of each period, in the small distance
            // unit.
            this.netFlexGridPeriodicStatistics.Cols[1].Caption = string.Format(MineSim.OutputPeriodicStatisticsForm_DevDistance_Text, ModelData.Settings.SmallDistanceUnitString);
            this.netFlexGridPeriodicStatistics.Cols["TonKm"].Caption = string.Format("T{0}", ModelData.Settings.BigDistanceUnitString);
            // Reuses an existing Blasts column when Init runs a second time, otherwise appends one
            // at the end.
            Column c = this.netFlexGridPeriodicStatistics.Cols.Contains("Blasts") ? this.netFlexGridPeriodicStatistics.Cols["Blasts"] : this.netFlexGridPeriodicStatistics.Cols.Add();
            c.Name = "Blasts";
            c.Caption = "Blasts";
            this.netChartStatistics.ChartArea.AxisY.Text = string.Format(MineSim.OutputPeriodicStatisticsForm_DevDistance_Text, ModelData.Settings.SmallDistanceUnitString);

            this.maxSize = this.netFlexGridPeriodicStatistics.Size;
        }

        /// <summary>
        /// Rebuilds every row, column and chart series from scratch for the given model; it also
        /// runs after a unit change and from the new-output handler.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData) {
            // Handlers are removed before base.LoadData swaps the model, so repeated calls never
            // stack subscriptions; removing a handler that was never added does nothing.
            if (ModelData != null) {
                ModelData.AfterUnitSystemChangedEvent -= GlobalSettings_AfterUnitSystemChangedEvent;
                ModelData.CurrencyChangedEvent -= GlobalSettings_CurrencyChangedEvent;
            }

            base.LoadData(modelData);

            ModelData.AfterUnitSystemChangedEvent += GlobalSettings_AfterUnitSystemChangedEvent;
            ModelData.CurrencyChangedEvent += GlobalSettings_CurrencyChangedEvent;

            // Clearing both caches forces the truck list and development sections to be found
            // again for the new results.
            this.DevelopmentSections = null;
            this.TonkmVehicles = null;

            try {
                this.CheckAndCreateTonKmVehicles();

                this.netChartStatistics.ChartArea.AxisX.ValueLabels.Clear();
                // Two rows are the fixed header rows (Rows.Fixed is 2), so this drops all period
                // rows and any Total row.
                netFlexGridPeriodicStatistics.Rows.Count = 2;

                this.SummaryRowAdded = false;
                // Columns with UserData are the per-area columns inserted by
                // PrintPeriodicStatistics; the i-- keeps the index on the column that shifted into
                // the removed slot.
                for (int i = 1; i < this.netFlexGridPeriodicStatistics.Cols.Count; i++) {
                    if (this.netFlexGridPeriodicStatistics.Cols[i].UserData != null) {
                        this.netFlexGridPeriodicStatistics.Cols.Remove(i--);
                    }
                }

                // Order matters: rows must exist before values are written at Rows.Fixed + period,
                // and totals are computed only after every value is in place.
                this.CreatePeriodRows();
                this.CalculateResults();
                this.PrintPeriodicStatistics(this.PeriodicStatisticForDevelopment, 0, this.netFlexGridPeriodicStatistics.Rows.Fixed);
                this.PrintSummaryRow();
                this.AdjustChartAxisLabels();

                // Lays out the grid and chart and thins the axis labels for the new row count.
                this.panelMain_Resize(null, null);
            } catch (System.Exception ex) {
                try {
                    StreamWriter sw = new StreamWriter(@"c:\fel.txt", false);
                    sw.WriteLine(ex.Source);
                    sw.WriteLine(ex.InnerException.Message);
                    sw.WriteLine(ex.Message);
                    sw.WriteLine(ex.TargetSite);
                    sw.WriteLine(ex.StackTrace);
                    sw.Close();
                } catch { }
            }

            // Runs even when the rebuild failed, so the Costs caption always reflects the current
            // currency.
            this.SetCostCaptions();
        }

        /// <summary>
        /// Handles only ExportResultsToExcel; for any other export type the method returns true
        /// with an empty error.
        /// </summary>
        public override bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error) {
            error = "";

            switch (exportInfo.ExportType) {
                case ExportToExcelInfo.ExportTypeEnum.ExportResultsToExcel:

                    Point test = Point.Empty;

                    string errorInCopying = null;

                    // The caller passes the open workbook; a sheet named after the form is reused
                    // when present, otherwise added.
                    C1XLBook book = (C1XLBook)fileObject;
                    XLSheet sheet = null;
                    if (book.Sheets.Contains(this.formName)) {
                        sheet = book.Sheets[this.formName];
                    }
                    else {
                        sheet = book.Sheets.Add(this.formName);
                    }

                    // Selects from row 1, the checkbox header row, and column 1 to the last cell,
                    // so the copied block omits the top header row and the period caption column.
                    this.netFlexGridPeriodicStatistics.Select(this.netFlexGridPeriodicStatistics.GetCellRange(1, 1, this.netFlexGridPeriodicStatistics.Rows.Count - 1, this.netFlexGridPeriodicStatistics.Cols.Count - 1));

                    // Copying goes through the clipboard; when it fails, the text of the window
                    // holding the clipboard is appended to the error and nothing is pasted.
                    if (!this.netFlexGridPeriodicStatistics.CopyWithHeaders(out errorInCopying)) {
                        string msg = ClipboardUtil.GetOpenClipboardWindowText();
                        error = error + string.Format("Clipboard error:{0}. Lock from:{1}\n", errorInCopying, msg == null ? "None" : msg);
                    }
                    else {
                        // The data is pasted from sheet row 1 down; the returned point's Y and X
                        // give the last row and column used to style the pasted block with
                        // whole-number format.
                        test = PasteData(sheet, 1, 0, null, true);
                        XLCellRange cc = new XLCellRange(sheet, 1, test.Y, 0, test.X);
                        XLStyle style = new XLStyle(sheet.Book);
                        style.Format = XLStyle.FormatDotNetToXL("N0");
                        style.BackColor = exportInfo.BackColor;
                        cc.Style = style;
                    }

                    // Row 0 is merged across the pasted width as a caption; when the copy failed
                    // the point stays empty and the merge covers only column 0.
                    XLCellRange range = new XLCellRange(sheet, 0, 0, 0, test.X);
                    sheet.MergedCells.Add(range);
                    range.Style = exportInfo.StyleCaption;

                    sheet[0, 0].Value = "New setup";
                    this.AutoSizeColumns(sheet, 0, test.X);
                    break;
            }
            // An empty error string means success.
            if (string.IsNullOrEmpty(error)) {
                return true;
            }
            else {
                return false;
            }

        }

        /// <summary>
        /// Incremental update for periods received since the last call, from
        /// UnprocessedDataFromPeriod through LastReceivedPeriodData.
        /// </summary>
        protected override void ProcessDataRequired() {
            try {
                int last = this.LastReceivedPeriodData;
                int first = this.UnprocessedDataFromPeriod;

                // first greater than last means nothing new has arrived, and only the base call
                // runs.
                if (first <= last) {
                    this.CheckAndCreateTonKmVehicles();

                    C1.Win.C1FlexGrid.Row firstRow = null;

                    // Each new period gets a grid row before its statistics are appended; this
                    // keeps the list index equal to the period, provided the list held exactly
                    // first entries on entry.
                    for (int period = first; period <= last; period++) {
                        // Only the first new row is kept, because it is where
                        // PrintPeriodicStatistics starts writing; for example, with first 3 and
                        // last 5, rows for periods 3, 4 and 5 are added and writing starts at the
                        // row of period 3.
                        if (firstRow == null) {
                            firstRow = AddPeriod(period);
                        }
                        else {
                            AddPeriod(period);
                        }

                        CalculateResultForPeriod(period);
                    }

                    // The Total row is rebuilt after the new rows so it stays last and includes
                    // them.
                    PrintPeriodicStatistics(this.PeriodicStatisticForDevelopment, first, firstRow.SafeIndex);
                    PrintSummaryRow();
                    this.AdjustChartAxisLabels();

                    this.SetSizes();
                }
            } catch (System.Exception e) {
                System.Console.WriteLine(e.Message);
            }

            // The base call runs whether or not the update threw.
            base.ProcessDataRequired();
        }

        /// <summary>
        /// Builds the statistics of one period and appends them to PeriodicStatisticForDevelopment;
        /// callers must pass periods in ascending order starting at the list's current count.
        /// </summary>
        private void CalculateResultForPeriod(int period) {
            LayoutData layout = ModelData.Results.Layout;
            DateTime from_time, to_time;
            StatisticsData4DevAndProd statisticInfo = null;
            SectionData headingSection = null;
            AreaInfoForStatistics ais = null;

            // A period runs from its own start date to the next period's start, or to the
            // simulation end date for the last period.
            from_time = ModelData.Results.PeriodStartDates[period];
            if (ModelData.Results.PeriodStartDates.Count > (period + 1)) {
                to_time = ModelData.Results.PeriodStartDates[period + 1];
            }
            else {
                to_time = ModelData.Results.Settings.SimEndDate;
            }

            statisticInfo = new StatisticsData4DevAndProd(from_time, to_time);
            this.PeriodicStatisticForDevelopment.Add(statisticInfo);

            // Active face IDs at period end are stored for the double-click dialog; a period with
            // no entry leaves them unset.
            ActiveFacesAtReportPeriodInfo afari = null;
            if (ModelData.Results.Layout.ActiveFacesAtEndOfReportPeriods != null) {
                afari = ModelData.Results.Layout.ActiveFacesAtEndOfReportPeriods.Find(delegate(ActiveFacesAtReportPeriodInfo a) { return a.ReportPeriod == period; });
            }
            if (afari != null) {
                statisticInfo.ActiveFaceIDsAtEndOfPeriod = afari.ActiveFaceIDs;
            }

            // Recomputed for every period, so new development sections found in later results are
            // included.
            this.DevelopmentSections = layout.FindDevelopmentSubSections();

            if (this.DevelopmentSections == null) {
                this.DevelopmentSections = new List<SectionData>();
            }

            int i, j;
            double dist;
            for (i = 0; i < this.DevelopmentSections.Count; i++) {
                headingSection = (SectionData)this.DevelopmentSections[i];
                if (headingSection.StatisticPeriodicLengthDone != null) {
                    dist = 0;
                    // StatisticPeriodicLengthDone is scanned assuming ascending Period order; the
                    // loop stops at the first entry whose Period is not below the requested one.
                    for (j = 0; (j < headingSection.StatisticPeriodicLengthDone.Count) && (headingSection.StatisticPeriodicLengthDone[j].Period < period); j++) ;
                    // A value counts only on an exact period match; with entries for periods 0, 2
                    // and 3, a request for period 1 stops at period 2 and adds nothing.
                    if ((j < headingSection.StatisticPeriodicLengthDone.Count) && (headingSection.StatisticPeriodicLengthDone[j].Period == period)) {
                        dist = headingSection.StatisticPeriodicLengthDone[j].Value;
                        statisticInfo.TotalAmount += dist;
                        // Distances of several sections in the same area are summed into one
                        // AmountPerArea entry.
                        ais = statisticInfo.FindAreaInfoForAmount(headingSection.Area);
                        if (ais == null) {
                            ais = new AreaInfoForStatistics(headingSection.Area, dist, AreaInfoForStatistics.InfoTypeEnum.DevelopedDistance);
                            statisticInfo.AmountPerArea.Add(ais);
                        }
                        else {
                            ais.Val += dist;
                        }
                    }
                }
            }

            //COSTS
            if (this.ModelData.Results.Vehicles != null) {
                for (i = 0; i < this.ModelData.Results.Vehicles.Count; i++) {
                    // Vehicles whose periodic cost array is missing or shorter than the period add
                    // nothing to the total.
                    if ((this.ModelData.Results.Vehicles[i].OutputCost.PeriodicTotalCost != null) && (this.ModelData.Results.Vehicles[i].OutputCost.PeriodicTotalCost.Length > period)) {
                        statisticInfo.TotalCost += this.ModelData.Results.Vehicles[i].OutputCost.PeriodicTotalCost[period];
                    }
                }
            }

            //AVERAGE HEADINGS
            if (this.ModelData.Results.Layout.StatisticDateStatistics != null) {
                double[] targetTimes = null;
                List<StatisticInfo> stats = null;

                // The statistics store is searched by seconds since simulation start; for example,
                // a period from day 10 to day 20 searches 864000 to 1728000 seconds.
                targetTimes = new double[] { (from_time - ModelData.Results.Settings.SimStartDate).TotalSeconds, (to_time - ModelData.Results.Settings.SimStartDate).TotalSeconds };

                stats = this.ModelData.Results.Layout.StatisticDateStatistics.FindStatistics(targetTimes[0], targetTimes[1], StatisticInfo.StatTypeEnum.ActiveHeadings, int.MinValue);
                if (stats != null) {
                    for (i = 0; i < stats.Count; i++) {
                        // Only positive samples are summed per area, so areas whose samples are
                        // all zero get no AverageHeadings entry.
                        if (stats[i].Data > 0) {
                            ais = statisticInfo.FindAreaInfoForAverageHeadings(stats[i].SubType);
                            if (ais == null) {
                                ais = new AreaInfoForStatistics(stats[i].SubType, stats[i].Data, AreaInfoForStatistics.InfoTypeEnum.Faces);
                                statisticInfo.AverageHeadings.Add(ais);
                            }
                            else {
                                ais.Val += stats[i].Data;
                            }
                        }
                    }
                    // Areas are sorted ascending so per-area columns are met in area order when
                    // printed.
                    statisticInfo.AverageHeadings.Sort(delegate(AreaInfoForStatistics ai1, AreaInfoForStatistics ai2) { return ai1.Area - ai2.Area; });
                    // Each area's summed samples are divided by the period's day count; for
                    // example, samples summing to 60 over a 10-day period give 6.
                    for (i = 0; i < statisticInfo.AverageHeadings.Count; i++) {
                        statisticInfo.AverageHeadings[i].Val /= statisticInfo.TotalDaysInPeriod;
                    }
                }
            }

            //TONKM
            double tonKm = 0;
            for (i = 0; i < this.TonkmVehicles.Count; i++) {
                // The Type test guarantees the cast; trucks without a value for this period add
                // nothing.
                if ((this.TonkmVehicles[i].Type == MineVehicle.VehicleTypeEnum.Truck) && (((TruckVehicle)this.TonkmVehicles[i]).StatisticTonKmPerPeriod.Count > period)) {
                    tonKm += ((TruckVehicle)this.TonkmVehicles[i]).StatisticTonKmPerPeriod[period];
                }
            }
            statisticInfo.TonKm = tonKm;
        }

        /// <summary>
        /// Recomputes all periods from zero; nothing is computed when there are no results, no
        /// layout or no development sections.
        /// </summary>
        private void CalculateResults() {
            LayoutData layout = null;
            this.PeriodicStatisticForDevelopment.Clear();
            if (this.ModelData.Results != null) {
                layout = this.ModelData.Results.Layout;
            }
            if (layout != null) {
                // Local list used only to skip everything when the layout has no development
                // sections; the field of the same name is set inside CalculateResultForPeriod.
                List<SectionData> DevelopmentSections = layout.FindDevelopmentSubSections();
                if (DevelopmentSections != null) {
                    for (int period = 0; period < ReportPeriodsAvailable; period++) {
                        // A failure in one period is written to the console and the loop goes on
                        // with the next.
                        try {
                            CalculateResultForPeriod(period);
                        } catch (System.Exception e) {
                            System.Console.WriteLine(e.Message);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Orders by ascending area number; the same comparison appears inline in
        /// CalculateResultForPeriod's sort.
        /// </summary>
        private int AreaComparer(AreaInfoForStatistics ai1, AreaInfoForStatistics ai2) {
            return ai1.Area - ai2.Area;
        }

        /// <summary>
        /// Writes periods from startPeriod to the end of the list into consecutive grid rows
        /// beginning at startRowIndex, inserting per-area columns on demand, then updates the chart
        /// for the same range.
        /// </summary>
        private void PrintPeriodicStatistics(List<StatisticsData4DevAndProd> periodicStatistic, int startPeriod, int startRowIndex) {
            if (periodicStatistic.Count > 0) {
                int i, j, period, sumColumn;
                StatisticsData4DevAndProd sd = null;
                C1.Win.C1FlexGrid.Row row = null;

                C1.Win.C1FlexGrid.Column thisCol = null;
                ColumnInfo ci = null;
                AreaInfoForStatistics ai = null;
                ValueInfo value = null;

                for (period = startPeriod; period < periodicStatistic.Count; period++) {
                    // Period p goes to row startRowIndex + (p - startPeriod); with a full rebuild,
                    // startRowIndex is Rows.Fixed and period 0 lands in row 2.
                    row = this.netFlexGridPeriodicStatistics.Rows[startRowIndex + period - startPeriod];
                    sd = (StatisticsData4DevAndProd)periodicStatistic[period];
                    // Totals are stored in meters and converted for display.
                    row[1] = ModelData.Settings.Convert2SmallDistanceFromMeters(sd.TotalAmount);
                    for (i = 0; i < sd.AmountPerArea.Count; i++) {
                        ai = (AreaInfoForStatistics)sd.AmountPerArea[i];
                        // Areas with zero distance get no value and create no column.
                        if (ai.Val > 0) {
                            thisCol = null;
                            // Searches columns of the same info type for this area; the first one
                            // with a larger area number marks where a new column goes, keeping
                            // each type's columns in ascending area order.
                            for (j = 1; j < this.netFlexGridPeriodicStatistics.Cols.Count; j++) {
                                ci = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[j].UserData;
                                if ((ci != null) && (ci.Value == (int)ai.InfoType)) {
                                    if (ci.MineArea == ai.Area) {
                                        thisCol = this.netFlexGridPeriodicStatistics.Cols[j];
                                        break;
                                    }
                                    else if (ci.MineArea > ai.Area) {
                                        thisCol = this.netFlexGridPeriodicStatistics.Cols.Insert(j);
                                        thisCol.Format = "N0";
                                        thisCol.UserData = new ColumnInfo(ai.Area, (int)ai.InfoType);
                                        thisCol.Caption = string.Format("Area {0}", ai.Area);
                                        break;
                                    }
                                }
                            }
                            // An area larger than all existing ones, or the first of its type, is
                            // inserted just before the Costs column.
                            if (thisCol == null) {
                                thisCol = this.netFlexGridPeriodicStatistics.Cols.Insert(this.netFlexGridPeriodicStatistics.Cols["Costs"].SafeIndex);
                                thisCol.Format = "N0";
                                thisCol.UserData = new ColumnInfo(ai.Area, (int)ai.InfoType);
                                thisCol.Caption = string.Format("Area {0}", ai.Area);
                            }
                            // Indices are read after any insertion because inserting a column
                            // shifts those to its right; rows written earlier get an empty cell in
                            // the new column.
                            row[thisCol.SafeIndex] = (int)ModelData.Settings.Convert2SmallDistanceFromMeters(ai.Val);
                        }
                    }
                    // A period without active-heading samples shows zero in the overall column and
                    // nothing in any per-area heading column.
                    if (sd.AverageHeadings.Count == 0) {
                        row["AverageHeaders"] = 0;
                    }
                    else {
                        row["AverageHeaders"] = sd.AverageHeadingsForAllAreas;
                        sumColumn = this.netFlexGridPeriodicStatistics.Cols["AverageHeaders"].SafeIndex;
                        for (i = 0; i < sd.AverageHeadings.Count; i++) {
                            ai = (AreaInfoForStatistics)sd.AverageHeadings[i];
                            if (ai.Val > 0) {
                                thisCol = null;
                                // The search starts at the AverageHeaders column so heading
                                // columns are placed after it; a new area with no larger neighbour
                                // goes just before TonKm.
                                for (j = sumColumn; j < this.netFlexGridPeriodicStatistics.Cols.Count; j++) {
                                    ci = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[j].UserData;
                                    if ((ci != null) && (ci.Value == (int)ai.InfoType)) {
                                        if (ci.MineArea == ai.Area) {
                                            thisCol = this.netFlexGridPeriodicStatistics.Cols[j];
                                            break;
                                        }
                                        else if (ci.MineArea > ai.Area) {
                                            thisCol = this.netFlexGridPeriodicStatistics.Cols.Insert(j);
                                            thisCol.Format = "N0";
                                            thisCol.UserData = new ColumnInfo(ai.Area, (int)ai.InfoType);
                                            thisCol.Caption = string.Format("Area {0}", ai.Area);
                                            break;
                                        }
                                    }
                                }
                                if (thisCol == null) {
                                    thisCol = this.netFlexGridPeriodicStatistics.Cols.Insert(this.netFlexGridPeriodicStatistics.Cols["TonKm"].SafeIndex);
                                    thisCol.Format = "N0";
                                    thisCol.UserData = new ColumnInfo(ai.Area, (int)ai.InfoType);
                                    thisCol.Caption = string.Format("Area {0}", ai.Area);
                                }
                                // Heading averages are written unconverted, as plain counts per
                                // day.
                                row[thisCol.SafeIndex] = ai.Val;
                            }
                        }
                    }

                    row["Costs"] = sd.TotalCost;
                    i = this.netFlexGridPeriodicStatistics.Cols["Tonkm"].SafeIndex;
                    row[i] = ModelData.Settings.Convert2TonneDistanceFromMetricTonneKm(sd.TonKm);

                    // The Blasts cell is filled only when the layout has a blast entry for this
                    // period, otherwise it stays empty.
                    if (this.ModelData.Results.Layout.StatisticsBlastsPerPeriod != null) {
                        value = this.ModelData.Results.Layout.StatisticsBlastsPerPeriod.Find(delegate(ValueInfo v) { return v.Period == period; });
                        if (value != null) {
                            row["Blasts"] = value.Value;
                        }
                    }
                }
                // Chart points are added for the same range of periods just written to the grid.
                this.PrintChart(periodicStatistic, startPeriod);
            }
            else {
                // With no statistics at all the chart is hidden.
                this.netChartStatistics.Visible = false;
            }
        }

        /// <summary>
        /// Adds the grid row and axis label for one period and returns the row, or null when there
        /// are no results or settings.
        /// </summary>
        private C1.Win.C1FlexGrid.Row AddPeriod(int period) {

            C1.Win.C1FlexGrid.Row testRow = null;

            if ((this.ModelData.Results != null) && (this.ModelData.Results.Settings != null)) {

                DateTime start_time = ModelData.Results.PeriodStartDates[period];
                string caption = null;
                testRow = this.netFlexGridPeriodicStatistics.Rows.Add();
                // The caption depends on the report period length and the period's start date.
                caption = DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, start_time);
                testRow.Caption = caption;
                // The period number in UserData lets the double-click handler find the period's
                // statistics from the row.
                testRow.UserData = period;
                this.labelXAxis.Add(caption);
                // Axis labels sit at period + 1, matching the chart's X values, which are also
                // period + 1.
                this.netChartStatistics.ChartArea.AxisX.ValueLabels.Add(period + 1, caption);

                // Columns are auto-sized once, when the first period row is added.
                if (period == 0) {
                    this.netFlexGridPeriodicStatistics.AutoSizeCols();
                }
            }
            return testRow;
        }

        /// <summary>
        /// Thins the X-axis labels when they would not fit the chart width.
        /// </summary>
        private void AdjustChartAxisLabels() {
            double ChartPixelLength = this.netChartStatistics.ChartArea.Size.Width;

            System.Drawing.Graphics g = this.netChartStatistics.CreateGraphics();
            SizeF DateTextLength = g.MeasureString("2002", this.netChartStatistics.Font);
            // Each label is allowed one and a half times the width of a four-character sample; for
            // example, a 600 px chart and 24 px text allow 600 / 36 = 16 labels.
            int maxLabels = (int)(ChartPixelLength / (DateTextLength.Width * 1.5));

            int shown = this.netChartStatistics.ChartArea.AxisX.ValueLabels.Count;
            if (maxLabels < shown) {
                int interval = 0;
                // Since shown exceeds maxLabels here, interval is at least 1; with 40 labels and
                // room for 16, interval is 2 and every second label keeps its text.
                interval = shown / Math.Max(maxLabels, 1);

                // Labels are rebuilt from labelXAxis, with blank text for the skipped ones, so the
                // label count stays equal to the period count.
                this.netChartStatistics.ChartArea.AxisX.ValueLabels.Clear();
                for (int i = 0; i < this.labelXAxis.Count; i++) {
                    if (i % interval == 0) {
                        this.netChartStatistics.ChartArea.AxisX.ValueLabels.Add(i + 1, this.labelXAxis[i]);
                    }
                    else {
                        this.netChartStatistics.ChartArea.AxisX.ValueLabels.Add(i + 1, "");
                    }
                }
            }
        }

        /// <summary>
        /// Drops all period rows and, when results exist, adds one row per available period with
        /// fresh axis labels.
        /// </summary>
        private void CreatePeriodRows() {
            this.netFlexGridPeriodicStatistics.Rows.Count = 2;
            if ((this.ModelData.Results != null) && (this.ModelData.Results.Settings != null)) {
                this.netChartStatistics.ChartArea.AxisX.ValueLabels.Clear();
                this.labelXAxis.Clear();
                for (int period = 0; period < this.ReportPeriodsAvailable; period++) {
                    this.AddPeriod(period);
                }
            }
        }

        /// <summary>
        /// Sums, per period, the developed distance and average headings of the areas whose columns
        /// are checked, and feeds them to the two chart groups.
        /// </summary>
        private void PrintChart(List<StatisticsData4DevAndProd> periodicStatistic, int startPeriod) {
            int[] periods = null;
            double[] HeadingsDeveloped = null;
            double[] HeadingsActive = null;
            int i, j;
            AreaInfoForStatistics.InfoTypeEnum infoType;
            // One chart point per period from startPeriod to the end of the list.
            int areaCount = periodicStatistic.Count - startPeriod;
            periods = new int[areaCount];
            HeadingsDeveloped = new double[areaCount];
            HeadingsActive = new double[areaCount];
            this.netChartStatistics.SuspendLayout();
            if (periodicStatistic.Count > 0) {
                for (i = startPeriod; i < periodicStatistic.Count; i++) {
                    // X values are period + 1, lining up with the axis labels added in AddPeriod.
                    periods[i - startPeriod] = i + 1;
                }

                ColumnInfo ci = null;
                // These map area to the column's checkbox state, one map per info type. Add throws
                // if two columns of the same type share an area. A developed area with no column
                // counts as unchecked. The headings lookup below throws if a period holds an area
                // that has no column of that type.
                Dictionary<int, bool> doDev = new Dictionary<int, bool>();
                Dictionary<int, bool> doActive = new Dictionary<int, bool>();
                for (i = 1; i < this.netFlexGridPeriodicStatistics.Cols.Count; i++) {
                    if (this.netFlexGridPeriodicStatistics.Cols[i].UserData != null) {
                        ci = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[i].UserData;
                        infoType = (AreaInfoForStatistics.InfoTypeEnum)ci.Value;
                        switch (infoType) {
                            case AreaInfoForStatistics.InfoTypeEnum.DevelopedDistance:
                                doDev.Add(ci.MineArea, ci.Active);
                                break;
                            case AreaInfoForStatistics.InfoTypeEnum.Faces:
                                doActive.Add(ci.MineArea, ci.Active);
                                break;
                        }
                    }
                }

                // Developed distance sums the stored AmountPerArea values for checked areas;
                // headings sum the per-day averages.
                for (i = startPeriod; i < periodicStatistic.Count; i++) {
                    for (j = 0; j < periodicStatistic[i].AmountPerArea.Count; j++) {
                        bool devOn;
                        if (doDev.TryGetValue(periodicStatistic[i].AmountPerArea[j].Area, out devOn) && devOn) {
                            HeadingsDeveloped[i - startPeriod] += periodicStatistic[i].AmountPerArea[j].Val;
                        }
                    }

                    for (j = 0; j < periodicStatistic[i].AverageHeadings.Count; j++) {
                        if (doActive[periodicStatistic[i].AverageHeadings[j].Area]) {
                            HeadingsActive[i - startPeriod] += periodicStatistic[i].AverageHeadings[j].Val;
                        }
                    }
                }

                this.netChartStatistics.Visible = true;
                // Incremental calls append new points to the existing series; a call from period 0
                // replaces the series data outright.
                if (startPeriod > 0) {
                    for (i = 0; i < periods.Length; i++) {
                        this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].X.Add(periods[i]);
                        this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Y.Add(HeadingsDeveloped[i]);
                        this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].X.Add(periods[i]);
                        this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Y.Add(HeadingsActive[i]);
                    }
                    // The X axis extends past the last period by 0.2; for example, startPeriod 3
                    // with 2 new periods sets the maximum to 5.2.
                    this.netChartStatistics.ChartArea.AxisX.Max = periods.Length + startPeriod + 0.2;
                }
                else {
                    this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(periods);
                    this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(HeadingsDeveloped);
                    this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].X.CopyDataIn(periods);
                    this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Y.CopyDataIn(HeadingsActive);
                    this.netChartStatistics.ChartArea.AxisX.Max = periods.Length + 0.2;
                }
            }
            else {
                this.netChartStatistics.Visible = false;
            }
            this.netChartStatistics.ResumeLayout();
        }
        /// <summary>
        /// The currency is inserted into the localized Costs caption text.
        /// </summary>
        private void SetCostCaptions() {
            this.netFlexGridPeriodicStatistics.Cols["Costs"].Caption = String.Format(MineSim.OutputPeriodicStatisticsForm_TotalCosts_Text, this.ModelData.Settings.Currency);
        }
        /// <summary>
        /// Splits the panel between grid and chart: the grid may grow to half the height below its
        /// top, and the chart takes the rest.
        /// </summary>
        private void SetSizes() {
            Size maxSize = this.panelMain2.ClientSize;
            // For example, a panel client area 488 px high with the grid at top 40 leaves (488 -
            // 56) / 2 = 216 px as the grid's maximum height.
            maxSize.Height -= this.netFlexGridPeriodicStatistics.Top + 16;
            maxSize.Height /= 2;
            // The grid's left margin is kept on both sides.
            maxSize.Width -= 2 * (this.netFlexGridPeriodicStatistics.Left);

            this.netFlexGridPeriodicStatistics.SetMaximumSize(maxSize);
            this.netFlexGridPeriodicStatistics.OnRowColChanged();

            // The chart starts 8 px below the grid and ends 16 px above the panel bottom.
            this.netChartStatistics.Top = this.netFlexGridPeriodicStatistics.Bottom + 8;
            this.netChartStatistics.Height = this.panelMain2.Height - this.netChartStatistics.Top - 16;

        }

        /// <summary>
        /// Rebuilds the Total row at the bottom of the grid, first removing the one left by a
        /// previous call.
        /// </summary>
        private void PrintSummaryRow() {
            // The earlier Total row is found from the bottom by its "Total" UserData marker.
            if (this.SummaryRowAdded) {
                for (int i = this.netFlexGridPeriodicStatistics.Rows.Count - 1; i > 2; i--) {
                    if ((this.netFlexGridPeriodicStatistics.Rows[i].UserData != null) && this.netFlexGridPeriodicStatistics.Rows[i].UserData is string) {
                        try {
                            string val = (string)this.netFlexGridPeriodicStatistics.Rows[i].UserData;
                            if (val == "Total") {
                                this.netFlexGridPeriodicStatistics.Rows.Remove(i);
                                break;
                            }
                        } catch {
                        }
                    }
                }
            }
            // More than the two fixed rows means there are period rows to total.
            if (this.netFlexGridPeriodicStatistics.Rows.Count > 2) { //Exist data
                //Hide columns without data
                int i;
                ColumnInfo colInfo = null;
                for (i = 1; i < this.netFlexGridPeriodicStatistics.Cols.Count; i++) {
                    if (this.netFlexGridPeriodicStatistics.Cols[i].UserData != null) {
                        colInfo = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[i].UserData;
                        // Per-area columns whose ColumnInfo.Value is 0 get no sum; designer
                        // columns without UserData are summed.
                        if (colInfo.Value == 0) {
                            continue;
                        }
                    }
                    // The overall average-headings column is not summed.
                    if (this.netFlexGridPeriodicStatistics.Cols[i].Name != "AverageHeaders") {
                        // A group column of -1 makes a grand-total row over all data rows for
                        // column i.
                        this.netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Sum, -1, -1, i, "Total");
                    }
                }

                // The total row is expected at row 2, the first data row; it is moved to the end
                // and captioned unless it is already last.
                if (this.netFlexGridPeriodicStatistics.Rows[this.netFlexGridPeriodicStatistics.Rows.Count - 1].Caption != "Total") {
                    this.netFlexGridPeriodicStatistics.Rows.Move(2, this.netFlexGridPeriodicStatistics.Rows.Count - 1);
                    this.netFlexGridPeriodicStatistics.Rows[this.netFlexGridPeriodicStatistics.Rows.Count - 1].Caption = "Total";
                }
                // The marker lets the next call find and remove this row.
                this.netFlexGridPeriodicStatistics.Rows[this.netFlexGridPeriodicStatistics.Rows.Count - 1].UserData = "Total";

                this.netFlexGridPeriodicStatistics.AutoSizeCols();
                this.netFlexGridPeriodicStatistics.OnRowColChanged();
            }
            // Set even when no data rows exist, so the next call always checks for an old Total
            // row.
            this.SummaryRowAdded = true;
        }

        /// <summary>
        /// Builds the truck list once after LoadData has reset it to null; only truck vehicles
        /// report tonne-kilometres.
        /// </summary>
        private void CheckAndCreateTonKmVehicles() {
            if ((this.TonkmVehicles == null) && (this.ModelData.Results != null) && (this.ModelData.Results.Vehicles != null)) {
                this.TonkmVehicles = new List<MineVehicle>();
                for (int i = 0; i < this.ModelData.Results.Vehicles.Count; i++) {
                    if (this.ModelData.Results.Vehicles[i].Type == MineVehicle.VehicleTypeEnum.Truck) {
                        this.TonkmVehicles.Add(this.ModelData.Results.Vehicles[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Runs LoadData on the control's UI thread through Invoke, passing a single null argument;
        /// any failure is written to the console.
        /// </summary>
        private void DataStorage_NewOutputEvent() {
            try {
                Object[] invokePara = new Object[1];
                SubScreenBase.LoadDelegate ld = new SubScreenBase.LoadDelegate(this.LoadData);
                this.Invoke(ld, invokePara);
            } catch {
                System.Console.WriteLine("Error in invoke for periodic statistics");
            }
        }

        /// <summary>
        /// Init reapplies the unit captions and LoadData recomputes every value in the new units.
        /// </summary>
        private void GlobalSettings_AfterUnitSystemChangedEvent() {
            this.Init();
            this.LoadData(this.ModelData);
        }

        /// <summary>
        /// A size change alters both the space for the grid and the chart width available for
        /// labels.
        /// </summary>
        private void panelMain_Resize(object sender, System.EventArgs e) {
            this.SetSizes();
            this.AdjustChartAxisLabels();
        }

        /// <summary>
        /// In header row 1, each per-area column is drawn with a 12x12 checkbox showing whether
        /// that area feeds the chart.
        /// </summary>
        private void netFlexGridPeriodicStatistics_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e) {
            if (e.Row == 1) {
                e.DrawCell();
                object ud = this.netFlexGridPeriodicStatistics.Cols[e.Col].UserData;
                if (ud != null) {
                    ColumnInfo ci = (ColumnInfo)ud;
                    Rectangle cellRect = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
                    int x = cellRect.Left;
                    // The box is centred when the cell is wider than 12 px; for example, left 100
                    // and width 60 give x = 100 + 30 - 6 = 124.
                    if (cellRect.Width > 12) {
                        x = cellRect.Left + cellRect.Width / 2 - 6;
                    }
                    ControlPaint.DrawCheckBox(e.Graphics, x, cellRect.Top + 1, 12, 12, ci.Active ? ButtonState.Checked : ButtonState.Normal);
                    // Handled stops the grid's default drawing, since DrawCell has already painted
                    // the cell.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Clicking a checkbox toggles the column's Active flag, repaints it and replots the whole
        /// chart.
        /// </summary>
        private void netFlexGridPeriodicStatistics_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (this.netFlexGridPeriodicStatistics.MouseRow == 1) {
                object ud = this.netFlexGridPeriodicStatistics.Cols[this.netFlexGridPeriodicStatistics.MouseCol].UserData;
                if (ud != null) {
                    ColumnInfo ci = (ColumnInfo)ud;
                    ci.Active = !ci.Active;
                    this.netFlexGridPeriodicStatistics.Refresh();
                    // A start of period 0 makes PrintChart replace all series data instead of
                    // appending.
                    PrintChart(this.PeriodicStatisticForDevelopment, 0);
                }
            }
        }
        /// <summary>
        /// Designer-generated layout; the grid's column set and styles come from resources, with
        /// two fixed header rows and owner drawing for the checkboxes.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputStatisticsForm));
            this.netFlexGridPeriodicStatistics = new NETFlexGrid.NETFlexGrid();
            this.labelTotalPeriodicStatisticsCaption = new System.Windows.Forms.Label();
            this.panelMain2 = new ExtendedPanel.ExtendedPanel();
            this.netChartStatistics = new NETChart.NETChart();
            this.labelVehicleStatistics = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).BeginInit();
            this.panelMain2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).BeginInit();
            this.SuspendLayout();
            // 
            // netFlexGridPeriodicStatistics
            // 
            this.netFlexGridPeriodicStatistics.AllowEditing = false;
            this.netFlexGridPeriodicStatistics.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridPeriodicStatistics.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridPeriodicStatistics.AutoAdjustSize = false;
            this.netFlexGridPeriodicStatistics.AutoClipboard = true;
            this.netFlexGridPeriodicStatistics.ColumnInfo = resources.GetString("netFlexGridPeriodicStatistics.ColumnInfo");
            this.netFlexGridPeriodicStatistics.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridPeriodicStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridPeriodicStatistics.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridPeriodicStatistics.Location = new System.Drawing.Point(16, 40);
            this.netFlexGridPeriodicStatistics.Name = "netFlexGridPeriodicStatistics";
            this.netFlexGridPeriodicStatistics.Rows.Count = 2;
            this.netFlexGridPeriodicStatistics.Rows.DefaultSize = 19;
            this.netFlexGridPeriodicStatistics.Rows.Fixed = 2;
            this.netFlexGridPeriodicStatistics.Size = new System.Drawing.Size(976, 205);
            this.netFlexGridPeriodicStatistics.StyleInfo = resources.GetString("netFlexGridPeriodicStatistics.StyleInfo");
            this.netFlexGridPeriodicStatistics.TabIndex = 13;
            this.netFlexGridPeriodicStatistics.DoubleClick += new System.EventHandler(this.netFlexGridPeriodicStatistics_DoubleClick);
            this.netFlexGridPeriodicStatistics.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridPeriodicStatistics_MouseUp);
            this.netFlexGridPeriodicStatistics.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridPeriodicStatistics_OwnerDrawCell);
            // 
            // labelTotalPeriodicStatisticsCaption
            // 
            this.labelTotalPeriodicStatisticsCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTotalPeriodicStatisticsCaption.Location = new System.Drawing.Point(16, 16);
            this.labelTotalPeriodicStatisticsCaption.Name = "labelTotalPeriodicStatisticsCaption";
            this.labelTotalPeriodicStatisticsCaption.Size = new System.Drawing.Size(176, 16);
            this.labelTotalPeriodicStatisticsCaption.TabIndex = 12;
            this.labelTotalPeriodicStatisticsCaption.Text = "Periodic statistics";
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
            this.panelMain2.Controls.Add(this.netChartStatistics);
            this.panelMain2.Controls.Add(this.labelTotalPeriodicStatisticsCaption);
            this.panelMain2.Controls.Add(this.netFlexGridPeriodicStatistics);
            this.panelMain2.Controls.Add(this.labelVehicleStatistics);
            this.panelMain2.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelMain2.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelMain2.Location = new System.Drawing.Point(16, 16);
            this.panelMain2.Name = "panelMain2";
            this.panelMain2.ShowCaption = false;
            this.panelMain2.Size = new System.Drawing.Size(1000, 488);
            this.panelMain2.TabIndex = 15;
            this.panelMain2.Resize += new System.EventHandler(this.panelMain_Resize);
            // 
            // netChartStatistics
            // 
            this.netChartStatistics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.netChartStatistics.BackColor = System.Drawing.Color.Transparent;
            this.netChartStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netChartStatistics.Location = new System.Drawing.Point(16, 251);
            this.netChartStatistics.Name = "netChartStatistics";
            this.netChartStatistics.PropBag = resources.GetString("netChartStatistics.PropBag");
            this.netChartStatistics.ShowStackedTooltip = false;
            this.netChartStatistics.ShowType = NETChart.NETChart.ShowTypes.ExtendedMarks;
            this.netChartStatistics.Size = new System.Drawing.Size(976, 229);
            this.netChartStatistics.TabIndex = 17;
            // 
            // labelVehicleStatistics
            // 
            this.labelVehicleStatistics.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVehicleStatistics.Location = new System.Drawing.Point(440, 296);
            this.labelVehicleStatistics.Name = "labelVehicleStatistics";
            this.labelVehicleStatistics.Size = new System.Drawing.Size(176, 16);
            this.labelVehicleStatistics.TabIndex = 15;
            this.labelVehicleStatistics.Text = "Vehicle statistics";
            this.labelVehicleStatistics.Visible = false;
            // 
            // OutputStatisticsForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "OutputStatisticsForm";
            this.Size = new System.Drawing.Size(1024, 520);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).EndInit();
            this.panelMain2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Double-clicking a period caption opens a dialog listing the sections active at the end
        /// of that period.
        /// </summary>
        private void netFlexGridPeriodicStatistics_DoubleClick(object sender, EventArgs e) {
            int mouseRow = this.netFlexGridPeriodicStatistics.MouseRow;
            try {
                if ((this.netFlexGridPeriodicStatistics.MouseCol == 0) && (mouseRow >= this.netFlexGridPeriodicStatistics.Rows.Fixed) && (mouseRow < this.netFlexGridPeriodicStatistics.Rows.Count)) {

                    // The Total row's UserData is a string, so this cast fails for it and the
                    // empty catch ignores the click.
                    int period = (int)this.netFlexGridPeriodicStatistics.Rows[mouseRow].UserData;
                    StatisticsData4DevAndProd sd = (StatisticsData4DevAndProd)PeriodicStatisticForDevelopment[period];
                    List<SectionData> actives = new List<SectionData>();
                    if (sd.ActiveFaceIDsAtEndOfPeriod != null) {
                        SectionData sec = null;
                        for (int i = 0; i < sd.ActiveFaceIDsAtEndOfPeriod.Count; i++) {
                            sec = this.ModelData.Results.Layout.FindSubSection(sd.ActiveFaceIDsAtEndOfPeriod[i]);
                            if (sec != null) {
                                actives.Add(sec);
                            }
                        }
                        if (actives.Count > 0) {
                            // The title uses the period's end: the simulation end date for the
                            // last period, otherwise the next period's start date.
                            string title = string.Format("Active headings at {0}", period == ModelData.Results.ReportPeriods - 1 ? ModelData.Results.Settings.SimEndDate : ModelData.Results.PeriodStartDates[period + 1]);
                            // The dialog is shown only when at least one active face ID resolves
                            // to a section; unknown IDs are skipped.
                            ActiveHeadingsForm ah = new ActiveHeadingsForm(title, this.ModelData, actives);
                            ah.ShowDialog(this);
                        }
                    }
                }
            } catch {
            }
        }
        #endregion
    }
}
