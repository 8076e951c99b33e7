/*
 * Turns simulation results into per-period vehicle consumption figures and shows them as a grid
 * and a chart. The figures cover electricity, ventilation, dust, heat, noise, water and fuel,
 * split by mine area. A full reload resets the grid and chart, adds one grid row per report
 * period, and builds one VehicleStatisticsForPeriod per period into VehicleStatistics. It then
 * writes one grid column per area and stat type, draws one chart series per area and stat type,
 * and moves a grid-computed Total row to the bottom. When more periods arrive, ProcessDataRequired
 * computes only the periods from UnprocessedDataFromPeriod to LastReceivedPeriodData and appends
 * them to the grid and the existing series. Code that prints a period relies on three things
 * matching it: the index of that period in VehicleStatistics, the grid row at that index after the
 * two fixed header rows, and the chart x value of that period plus one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using SimDataStorage;
using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;
using C1.Win.C1Chart;
using C1.Win.C1Input;

namespace MineSimulator.Forms
{
    public class OutputVehicleStatisticsForm : SubScreenBase
    {
        public OutputVehicleStatisticsForm(ModelDataHolder modelData)
            : base(SubScreenBase.FormTypeEnum.OutputVehicleStatistics)
        {
            // The controls must exist before Init reads their sizes and sets their colours, and
            // before LoadData writes into them.
            InitializeComponent();

            // ModelData is set before LoadData runs, so the unsubscribe step at the start of
            // LoadData runs on this same model before the handler is attached.
            this.ModelData = modelData;
            this.subScreenType = SubScreenTypeEnum.Out;
            this.mode = SubScreenModeEnum.TabPage;

            Init();
            LoadData(modelData);
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private NETChart.NETChart netChartStatistics;
        private System.Windows.Forms.Label labelVehicleStatistics;
        private NETFlexGrid.NETFlexGrid netFlexGridPeriodicStatistics;
        private ExtendedPanel.ExtendedPanel panelMain2;
        private System.Windows.Forms.Label labelTotalPeriodicStatisticsCaption;
        private System.ComponentModel.IContainer components = null;
        private NETFlexGrid.NETFlexGrid netFlexGridSections;
        private System.Windows.Forms.ComboBox comboBoxStatisticsType;
        private System.Windows.Forms.Label labelStatisticsType;
        private System.Windows.Forms.SplitContainer splitContainerSectionStatistics;

        /// <summary>
        /// Tells PrintSummaryRow that an earlier Total row may still be in the grid and must be
        /// removed before the totals are rebuilt.
        /// </summary>
        bool SummaryRowAdded = false;

        // A local storage of the vehicle statistics, used for computing with rows
        List<VehicleStatisticsForPeriod> VehicleStatistics = new List<VehicleStatisticsForPeriod>();

        /// <summary>
        /// Maps a segment ID to its row in the sections grid. Null means the table has not been
        /// filled yet; LoadData sets it back to null so the table is rebuilt on the next pass.
        /// </summary>
        Dictionary<Guid, C1.Win.C1FlexGrid.Row> Sections;

        /// <summary>
        /// Chooses which branch ProcessDataRequired takes. It starts as true, which selects the
        /// all-vehicles periodic grid and chart.
        /// </summary>
        bool OverviewStatisticsPrinted = true;
        enum DataTypeEnum
        {
            Electricity
        }

        System.Drawing.Size maxSize = System.Drawing.Size.Empty;

        DataTypeEnum DataTypeToShow;

        #region Private functions

        /// <summary>
        /// Sets the form caption and the background colours from the shared DataStorage settings.
        /// It also runs again after a unit-system change.
        /// </summary>
        private void Init()
        {
            formName = MineSim.OutputVehiclePeriodicStatisticsForm_Text;
            this.BackColor = DataStorage.Instance.BackgroundColor;
            panelMain2.BackColor = DataStorage.Instance.FrameBackgroundColor;
            maxSize = netFlexGridPeriodicStatistics.Size;
        }
        #endregion
        /// <summary>
        /// Rebuilds the whole view from modelData: it clears the chart series and labels, cuts the
        /// grid back to its two fixed rows, drops every added column and recomputes every period.
        /// CalculateResults itself truncates and re-adds the period rows that CreatePeriodRows has
        /// just made.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            // Unsubscribes from the model held before the base call, so a model that is being
            // replaced does not keep this form's handler.
            if (ModelData != null)
            {
                ModelData.AfterUnitSystemChangedEvent -= new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
            }

            base.LoadData(modelData);

            // ModelData is read again after base.LoadData, so the subscription goes to whatever
            // model the base call leaves in place.
            ModelData.AfterUnitSystemChangedEvent += new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
            try
            {       
                netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.Clear();
                netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.Clear();
                netChartStatistics.ChartArea.AxisX.ValueLabels.Clear();
                // Two rows are the fixed header rows: row 0 carries column captions and row 1
                // carries the "Area N" labels written by PrintPeriodicStatistics.
                netFlexGridPeriodicStatistics.Rows.Count = 2;
                SummaryRowAdded = false;
                VehicleStatistics.Clear();

                // Remove added columns
                for (int i = 1; i < netFlexGridPeriodicStatistics.Cols.Count; i++)
                {
                    // Only columns added by PrintPeriodicStatistics carry a ColumnInfo in
                    // UserData, so the info column 0 and any column without UserData stay.
                    if (netFlexGridPeriodicStatistics.Cols[i].UserData != null)
                    {
                        // Decrementing i after the removal makes the loop test the column that has
                        // just shifted into index i. With added columns at 1 and 2: removing
                        // column 1 leaves i at 0, the loop raises it to 1, and the former column 2
                        // is then removed too.
                        netFlexGridPeriodicStatistics.Cols.Remove(i--);
                    }
                }


                CreatePeriodRows();
                CalculateResults();
                // Starts writing at period 0 into the first row after the fixed rows (index 2), so
                // period p lands in row 2 + p.
                PrintPeriodicStatistics(VehicleStatistics, 0, netFlexGridPeriodicStatistics.Rows.Fixed);

                PrintSummaryRow();
                // Called with null arguments just to rerun the layout logic of the resize handler.
                panelMain_Resize(null, null);

                this.Sections = null;
                netFlexGridSections.Rows.Count = 1;
                netFlexGridSections.Cols.Count = 1;
            }
            catch (Exception ex)
            {
                // Any failure during the rebuild is written out as source, inner message, message,
                // target site and stack trace. If writing that file also fails, the exception is
                // swallowed.
                try
                {
                    System.IO.StreamWriter sw = new System.IO.StreamWriter("c:\\fel.txt", false);
                    sw.WriteLine(ex.Source);
                    if (ex.InnerException != null)
                        sw.WriteLine(ex.InnerException.Message);
                    sw.WriteLine(ex.Message);
                    sw.WriteLine(ex.TargetSite);
                    sw.WriteLine(ex.StackTrace);
                    sw.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Appends the periods that have arrived since the last update, without recomputing the
        /// earlier ones.
        /// </summary>
        protected override void ProcessDataRequired()
        {
            try
            {
                // The range is inclusive at both ends: with startPeriod 3 and endPeriod 5, periods
                // 3, 4 and 5 are added.
                int endPeriod = LastReceivedPeriodData;
                int startPeriod = UnprocessedDataFromPeriod;

                C1.Win.C1FlexGrid.Row periodRow = null;
                if (OverviewStatisticsPrinted) // Overview statistics - print data for all vehicles
                {
                    for (int period = startPeriod; period <= endPeriod; period++)
                    {
                        // Keeps the first row added in this pass, because its index is where
                        // PrintPeriodicStatistics starts writing the new periods.
                        if (periodRow == null)
                            periodRow = AddPeriod(period);
                        else
                            AddPeriod(period);
                        // Each call appends to VehicleStatistics. The periods must therefore
                        // arrive in order with no gaps, so that the list index stays equal to the
                        // period number.
                        CalculateResultForPeriod(period);
                    }

                    // The period rows are appended at the end of the grid, which can place them
                    // after an existing Total row. PrintSummaryRow then removes that row and
                    // rebuilds it at the bottom.
                    PrintPeriodicStatistics(VehicleStatistics, startPeriod, periodRow.SafeIndex);

                    // Only the info column is left when no area has any statistics, so the grid is
                    // hidden in that case.
                    if (this.netFlexGridPeriodicStatistics.Cols.Count == 1)
                        this.netFlexGridPeriodicStatistics.Visible = false;
                    else
                        this.netFlexGridPeriodicStatistics.Visible = true;

                    PrintSummaryRow();
                    SetSizes();

                }
                else // Section statistics
                {
                    
                    // The sections table is built once and then reused until LoadData resets
                    // Sections.
                    if (this.Sections == null)
                        FillSectionsInTable();

                    foreach (KeyValuePair<Guid, C1.Win.C1FlexGrid.Row> pair in Sections)
                    {
                    }
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // The base call comes after the try block, so it runs whether or not the update above
            // threw.
            base.ProcessDataRequired();
        }

        /// <summary>
        /// Builds one VehicleStatisticsForPeriod for the period and appends it to
        /// VehicleStatistics. Every vehicle with consumables contributes its production work time
        /// in each area, multiplied by each of its per-hour rates.
        /// </summary>
        void CalculateResultForPeriod(int period)
        {
            if (ModelData.Results != null && ModelData.Results.Vehicles != null)
            {
                VehicleList vehicles = ModelData.Results.Vehicles;

                MineVehicle vehicle = null;
                if (vehicles.Count > 0)
                    vehicle = vehicles[0];

                VehicleStatisticsForPeriod vsp = null;
                DateTime periodStart = ModelData.Results.PeriodStartDates[period];

                DateTime periodEnd;
                if (ModelData.Results.PeriodStartDates.Count > period + 1)
                    periodEnd = ModelData.Results.PeriodStartDates[period + 1];
                else
                    periodEnd = ModelData.Results.Settings.SimEndDate;
                vsp = new VehicleStatisticsForPeriod();

                VehicleStatistics.Add(vsp);

                // The cast to int[] works because StatTypeEnum is int-based. Each production area
                // gets one entry for every stat type, including types with a zero rate.
                int[] statTypes = (int[])Enum.GetValues(typeof(VehicleStatForArea.StatTypeEnum));

                VehicleStatForArea.StatTypeEnum statType = VehicleStatForArea.StatTypeEnum.Electricity;

                // Loop thorugh vehicles
                for (int v = 0; v < vehicles.Count; v++)
                {
                    vehicle = vehicles[v];
                    if (vehicle.Consumables != null)
                    {
                        // A vehicle may work in several areas during a simulation
                        WorkAtLocationStatisticsList workAtAreas = vehicle.StatisticsPeriodicWorkTimeAtSections;
                        // A vehicle with no record for this period adds nothing to it.
                        WorkAtLocationStatisticsForPeriod workAtAreaOnePeriod = workAtAreas.Find((w) => { return w.Period == period; });

                        if (workAtAreaOnePeriod != null)
                        {
                            VehicleStatForArea vsa = null;
                            // Loop through sections/areas the vehicle has worked in during the period
                            for(int k = 0; k < workAtAreaOnePeriod.WorkAtLocationsStatistics.Count; k++)
                            {
                                WorkAtLocationInfo.WorkTypeEnum worktype = workAtAreaOnePeriod.WorkAtLocationsStatistics[k].WorkType;
                                // Only work of the Production type counts; other work types at a
                                // location are skipped.
                                if(worktype == WorkAtLocationInfo.WorkTypeEnum.Production)
                                {
                                    // Loop thorugh the different type of consumables
                                    for (int i = 0; i < statTypes.Length; i++)
                                    {
                                        statType = (VehicleStatForArea.StatTypeEnum)statTypes[i];
                                        // Entries are keyed by area and stat type, with section 0.
                                        // A second vehicle, or a second production entry in the
                                        // same area, adds to the existing entry instead of
                                        // creating a duplicate.
                                        vsa = vsp.FindStatistics(workAtAreaOnePeriod.WorkAtLocationsStatistics[k].Area, statType, 0);
                                        if(vsa == null)
                                        {
                                            vsa = new VehicleStatForArea(statType, workAtAreaOnePeriod.WorkAtLocationsStatistics[k].Area, 0,0);
                                            vsp.StatisticsPerArea.Add(vsa);
                                        }
                                        switch (statType)
                                        {
                                            case VehicleStatForArea.StatTypeEnum.Electricity:
                                                // WorkTime is divided by 3600 to turn it into hours
                                                // before it is multiplied by the per-hour rate. For
                                                // example, 5400 at a rate of 40 per hour is 1.5 × 40
                                                // = 60 added to the area's electricity value.
                                                vsa.Value += workAtAreaOnePeriod.WorkAtLocationsStatistics[k].WorkTime / 3600d * vehicle.Consumables.ElectricityConsumptionPerWorkHour; // * multiply with work time
                                                break;
                                            case VehicleStatForArea.StatTypeEnum.Ventilation:
                                                vsa.Value += workAtAreaOnePeriod.WorkAtLocationsStatistics[k].WorkTime / 3600d * vehicle.Consumables.VentilationConsumptionPerWorkHour;
                                                break;
                                            case VehicleStatForArea.StatTypeEnum.Dust:
                                                vsa.Value += workAtAreaOnePeriod.WorkAtLocationsStatistics[k].WorkTime / 3600d * vehicle.Consumables.DustGenerationPerWorkHour;
                                                break;
                                            case VehicleStatForArea.StatTypeEnum.Fuel:
                                                vsa.Value += workAtAreaOnePeriod.WorkAtLocationsStatistics[k].WorkTime / 3600d * vehicle.Consumables.FuelConsumptionPerWorkHour;
                                                break;
                                            case VehicleStatForArea.StatTypeEnum.Heat:
                                                vsa.Value += workAtAreaOnePeriod.WorkAtLocationsStatistics[k].WorkTime / 3600d * vehicle.Consumables.HeatGenerationPerWorkHour;
                                                break;
                                            case VehicleStatForArea.StatTypeEnum.Noise:
                                                vsa.Value += workAtAreaOnePeriod.WorkAtLocationsStatistics[k].WorkTime / 3600d * vehicle.Consumables.NoiseGenerationPerWorkHour;
                                                break;
                                            case VehicleStatForArea.StatTypeEnum.Water:
                                                vsa.Value += workAtAreaOnePeriod.WorkAtLocationsStatistics[k].WorkTime / 3600d * vehicle.Consumables.WaterConsumptionPerWorkHour;
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                List<SectionData> sections = ModelData.Results.Layout.GetSectionList();
                List<SectionData> segments = null;
                SectionData section = null;
                PeriodicStatisticsForConsumables sectionStat = null;
                
                double totalAmount = 0;
                if (sections != null)
                {
                    for (int s = 0; s < sections.Count; s++)
                    {
                        segments = sections[s].GetSegmentList();
                        for (int i = 0; i < segments.Count; i++)
                        {
                            if (segments[i].StatisticsPerPeriodForConsumables != null)
                            {
                                section = segments[i];
                                sectionStat = section.StatisticsPerPeriodForConsumables.GetStatistics(period, false);

                                if (sectionStat != null)
                                {
                                    if (sectionStat.ConsumedAmounts != null)
                                    {
                                        totalAmount += sectionStat.ConsumedAmounts.DustGenerationPerWorkHour +
                                                        sectionStat.ConsumedAmounts.ElectricityConsumptionPerWorkHour +
                                                        sectionStat.ConsumedAmounts.FuelConsumptionPerWorkHour +
                                                        sectionStat.ConsumedAmounts.HeatGenerationPerWorkHour +
                                                        sectionStat.ConsumedAmounts.NoiseGenerationPerWorkHour +
                                                        sectionStat.ConsumedAmounts.WaterConsumptionPerWorkHour +
                                                        sectionStat.ConsumedAmounts.VentilationConsumptionPerWorkHour;
                                    }
                                }
                            }
                        }
                    }
                }
                
            }
        }

        /// <summary>
        /// Calculate results for all report periods
        /// </summary>
        void CalculateResults()
        {
            VehicleStatistics.Clear();

            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                VehicleList vehicles = ModelData.Results.Vehicles;

                // Setting Count to Fixed drops every period row and any Total row, leaving only
                // the two header rows.
                netFlexGridPeriodicStatistics.Rows.Count = netFlexGridPeriodicStatistics.Rows.Fixed;
                this.netChartStatistics.ChartArea.AxisX.ValueLabels.Clear();

                for (int period = 0; period < ModelData.Results.ReportPeriods; period++)
                {
                    AddPeriod(period);
                    CalculateResultForPeriod(period);
                }

                PrintPeriodicStatistics(VehicleStatistics, 0, netFlexGridPeriodicStatistics.Rows.Fixed);

                if (this.netFlexGridPeriodicStatistics.Cols.Count == 1)
                    this.netFlexGridPeriodicStatistics.Visible = false;
                else
                    this.netFlexGridPeriodicStatistics.Visible = true;

                PrintSummaryRow();
                SetSizes();

            }
        }
        /// <param name="startRowIndex">If we append data - this variabel gives the position for the rows to append</param>
        void PrintPeriodicStatistics( List<VehicleStatisticsForPeriod> periodicStatistic, int startPeriod, int startRowIndex)
        {
            if (periodicStatistic.Count > 0)
            {
                VehicleStatisticsForPeriod vsp = null;
                C1.Win.C1FlexGrid.Row row = null;
                ColumnInfo colInfo = null;
                VehicleStatForArea vsa = null;
                int c;

                // Loop through periods
                for (int period = startPeriod; period < periodicStatistic.Count; period++)
                {
                    // startRowIndex is the grid row of startPeriod, and later periods follow one
                    // row each.
                    row = this.netFlexGridPeriodicStatistics.Rows[startRowIndex + period - startPeriod];
                    vsp = periodicStatistic[period];

                    // Loop through areas
                    for (int i = 0; i < vsp.StatisticsPerArea.Count; i++)
                    {
                        vsa = vsp.StatisticsPerArea[i];

                        // Loop through top-level columns (cols[0] holds info)
                        for (c = 1; c < this.netFlexGridPeriodicStatistics.Cols.Count; c++)
                        {
                            // An added column is matched to an entry by its ColumnInfo: MineArea
                            // must equal the area and Value must equal the int value of the stat
                            // type.
                            colInfo = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[c].UserData;
                            if (colInfo != null && colInfo.MineArea == vsa.Area && colInfo.Value == (int)vsa.StatType)
                            {
                                row[c] = vsa.Value;
                                break;
                            }
                        }

                        // Column for the stat type and Area does not exist, we add it...
                        if (c == this.netFlexGridPeriodicStatistics.Cols.Count)
                        {
                            C1.Win.C1FlexGrid.Column newCol = this.netFlexGridPeriodicStatistics.Cols.Add();
                            // N0 shows the values with no decimals and with thousands separators.
                            newCol.Format = "N0";
                            newCol.UserData = new ColumnInfo(vsa.Area, (int)vsa.StatType);
                            newCol.Caption = GetCaptionForStatType(vsa.StatType);
                            // Row 1, the second fixed row, holds the area label under the
                            // stat-type caption. For example, electricity in area 3 gives
                            // "Electricity (kWh)" over "Area 3".
                            newCol[1] = string.Format("Area {0}", vsa.Area);

                            newCol[row.SafeIndex] = vsa.Value;
                        }

                    }
                }
                // The chart gets the same range of periods that was just written to the grid.
                PrintChart(periodicStatistic, startPeriod);
            }
            else
                this.netChartStatistics.Visible = false;
        }

        /// <summary>
        /// Add a period to the rows and to the chart label list
        /// </summary>
        C1.Win.C1FlexGrid.Row AddPeriod(int period)
        {
            C1.Win.C1FlexGrid.Row row = null;
            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                DateTime date = ModelData.Results.PeriodStartDates[period];

                string caption;
                row = null;

                row = netFlexGridPeriodicStatistics.Rows.Add();
                caption = DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, date, MainForm.culture);
                row.Caption = caption;
                this.netChartStatistics.ChartArea.AxisX.ValueLabels.Add(period + 1, caption);

                // Column widths are fitted once, when the first period row is added.
                if (period == 0)
                    this.netFlexGridPeriodicStatistics.AutoSizeCols();
            }
            return row;
        }

        /// <summary>
        /// Resets the grid to its two fixed rows and adds one captioned row and one chart label for
        /// each of the ReportPeriodsAvailable periods.
        /// </summary>
        void CreatePeriodRows()
        {
            netFlexGridPeriodicStatistics.Rows.Count = 2;

            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                DateTime date = ModelData.Results.Settings.SimStartDate;

                string caption;
                C1.Win.C1FlexGrid.Row row = null;

                this.netChartStatistics.ChartArea.AxisX.ValueLabels.Clear();

                for (int period = 0; period < ReportPeriodsAvailable; period++)
                {
                    row = netFlexGridPeriodicStatistics.Rows.Add();

                    date = ModelData.Results.PeriodStartDates[period];
                    caption = DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, date, MainForm.culture);
                    row.Caption = caption;
                    this.netChartStatistics.ChartArea.AxisX.ValueLabels.Add(period + 1, caption);
                }
            }
        }

        /// <summary>
        /// Groups the values of each area and stat type into one y series across periods
        /// startPeriod onward. A series is created on a full draw, and on an append it is extended,
        /// found by its Tag.
        /// </summary>
        private void PrintChart(List<VehicleStatisticsForPeriod> periodicStatistic, int startPeriod)
        {
            int i, k;
            int[] periods = null;
            YserieInfo ysi = null;
            List<YserieInfo> yseries = new List<YserieInfo>();
            int statTypeLength = Enum.GetValues(typeof(VehicleStatForArea.StatTypeEnum)).Length;

            // The series arrays cover only the new periods: with 5 periods in the list and
            // startPeriod 3, rowLength is 2.
            int rowLength = periodicStatistic.Count - startPeriod;

            periods = new int[rowLength];

            this.netChartStatistics.SuspendLayout();

            if (periodicStatistic.Count > 0)
            {
                // Populate periods array - these constitutes the x axis
                for (i = startPeriod; i < periodicStatistic.Count; i++)
                {
                    // X values are 1-based, so period 3 is drawn at x = 4, which matches the axis
                    // labels added by AddPeriod.
                    periods[i - startPeriod] = i + 1;
                }

                Dictionary<int, bool> areaLabels = new Dictionary<int, bool>();

                // Fill yserie object with data
                for (i = startPeriod; i < periodicStatistic.Count; i++)
                {
                    // Fill data in three dimension list (stat type and area)
                    for (int j = 0; j < periodicStatistic[i].StatisticsPerArea.Count; j++)
                    {
                        VehicleStatForArea vsa = periodicStatistic[i].StatisticsPerArea[j];
                        ysi = yseries.Find((y) => { return y.StatType == vsa.StatType && y.Area == vsa.Area; });
                        if (ysi == null)
                        {
                            ysi = new YserieInfo(vsa.StatType, vsa.Area);
                            yseries.Add(ysi);
                            ysi.SerieData = new double[rowLength];
                        }

                        // Each index is the period minus startPeriod, so the first new period goes
                        // into slot 0.
                        ysi.SerieData[i - startPeriod] += periodicStatistic[i].StatisticsPerArea[j].Value;
                    }
                }

                this.netChartStatistics.Visible = true;
                ChartDataSeries serie = null;

                // Loop trugh areas and stat types
                for (i = 0; i < yseries.Count; i++)
                {
                    // On an append the series already drawn are kept, and the new values are added
                    // to whichever series has the same stat type and area.
                    if (startPeriod > 0)
                    {
                        // Find serie with correct stat type and area number
                        serie = null;
                        for (int j = 0; j < this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.Count; j++)
                        {
                            ysi = (YserieInfo)this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[j].Tag;
                            if (ysi.StatType == yseries[i].StatType && ysi.Area == yseries[i].Area)
                            {
                                serie = this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[j];
                                break;
                            }
                        }

                        // Appen data to exisiting serie, if it has been found
                        if (serie == null)
                        {
                            serie = CreateChartSerie(yseries[i]);

                            serie.X.CopyDataIn(periods);
                            serie.Y.CopyDataIn(yseries[i].SerieData);
                        }
                        else
                        {
                            for (k = 0; k < periods.Length; k++)
                            {
                                serie.X.Add(periods[k]);
                                serie.Y.Add(yseries[i].SerieData[k]);
                            }
                        }

                        // The axis ends just past the last period: with startPeriod 3 and 2 new
                        // periods, Max is 5.2, which leaves a small margin after x = 5.
                        this.netChartStatistics.ChartArea.AxisX.Max = periods.Length + startPeriod + 0.2;
                    }
                    else
                    {
                        // A full draw always creates new series. LoadData clears the series list
                        // before it calls the methods that lead here.
                        serie = CreateChartSerie(yseries[i]);

                        serie.X.CopyDataIn(periods);
                        serie.Y.CopyDataIn(yseries[i].SerieData);
                        this.netChartStatistics.ChartArea.AxisX.Max = periods.Length + 0.2;
                    }

                }

            }
            else
                this.netChartStatistics.Visible = false;

            this.netChartStatistics.ResumeLayout();
        }

        /// <summary>
        /// Creates an empty series in chart group 0 and tags it with its YserieInfo, which
        /// PrintChart uses to find the series again on later appends. Its label reads like "Fuel
        /// (l) - Area 2".
        /// </summary>
        private ChartDataSeries CreateChartSerie(YserieInfo ysi)
        {
            ChartDataSeries serie = this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();

            serie.Tag = ysi;

            string statTypeCaption = GetCaptionForStatType(ysi.StatType);
            serie.Label = string.Format("{0} - Area {1}", statTypeCaption, ysi.Area);
            return serie;
        }

        /// <summary>
        /// Gives the grid at most half of the panel height that remains below its top edge, and
        /// gives the chart the space below the grid. For example, with a client height of 488 and a
        /// grid top of 40, the grid may be (488 − 56) / 2 = 216 high; with a width of 1000 and a
        /// grid left of 16, it may be 968 wide.
        /// </summary>
        private void SetSizes()
        {

            System.Drawing.Size size = this.panelMain2.ClientSize;
            size.Height -= (this.netFlexGridPeriodicStatistics.Top + 16);
            size.Height /= 2;
            size.Width -= (2 * this.netFlexGridPeriodicStatistics.Left);
            this.netFlexGridPeriodicStatistics.SetMaximumSize(size);

            // Call OnRowColChanged to update colors after resize
            this.netFlexGridPeriodicStatistics.OnRowColChanged(0);

            // The chart starts 8 pixels below the grid and ends 16 pixels above the bottom of the
            // panel.
            this.netChartStatistics.Top = this.netFlexGridPeriodicStatistics.Bottom + 8;
            this.netChartStatistics.Height = this.panelMain2.Height - this.netChartStatistics.Top - 16;

        }

        /// <summary>
        /// Removes any earlier Total row, has the grid sum every column from 1 onward into a
        /// grand-total row, then makes sure that row is at the bottom and captioned and tagged
        /// "Total".
        /// </summary>
        void PrintSummaryRow()
        {
            if (SummaryRowAdded)
            {
                // Last row shall be total row, so we go backwards...
                for (int i = this.netFlexGridPeriodicStatistics.Rows.Count - 1; i > 2; i--)
                {
                    if (this.netFlexGridPeriodicStatistics.Rows[i].UserData != null)
                    {
                        try
                        {
                        // The cast throws if UserData holds something other than a string; the
                        // catch skips that row.
                        string slask = (string)this.netFlexGridPeriodicStatistics.Rows[i].UserData;
                        if (slask == "Total") // Remove total row
                        {
                            this.netFlexGridPeriodicStatistics.Rows.Remove(i);
                            break;
                        }
                        }
                        catch { }
                    }
                }
            }

            // Avoid subtotal calculation when there is only the fixed rows
            if (this.netFlexGridPeriodicStatistics.Rows.Count > 2)
            {
                for (int i = 1; i < this.netFlexGridPeriodicStatistics.Cols.Count; i++)
                {
                    this.netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Sum, -1, -1, i, "Total");
                }
                // Make sure there is not already a total row present
                if (this.netFlexGridPeriodicStatistics.Rows[this.netFlexGridPeriodicStatistics.Rows.Count - 1].Caption != "Total")
                {
                    this.netFlexGridPeriodicStatistics.Rows.Move(2, this.netFlexGridPeriodicStatistics.Rows.Count - 1);
                    this.netFlexGridPeriodicStatistics.Rows[this.netFlexGridPeriodicStatistics.Rows.Count - 1].Caption = "Total";
                }
                // The UserData tag is what the removal loop above looks for on the next call.
                this.netFlexGridPeriodicStatistics.Rows[this.netFlexGridPeriodicStatistics.Rows.Count - 1].UserData = "Total";
                this.netFlexGridPeriodicStatistics.AutoSizeCols();
                // Call OnRowColChanged to update colors after resize
                this.netFlexGridPeriodicStatistics.OnRowColChanged(0);

                // Tells the next call that a Total row must be removed first.
                SummaryRowAdded = true;
            }
        }

        /// <summary>
        /// Returns the column caption and series label for a stat type, with the unit in brackets
        /// where one is known. An unmatched value gives an empty string.
        /// </summary>
        string GetCaptionForStatType(VehicleStatForArea.StatTypeEnum statType)
        {
            string statTypeCaption = "";

            switch (statType)
            {
                case VehicleStatForArea.StatTypeEnum.Electricity:
                    statTypeCaption = "Electricity (kWh)";
                    break;
                case VehicleStatForArea.StatTypeEnum.Ventilation:
                    statTypeCaption = "Ventilation (m3)";
                    break;
                case VehicleStatForArea.StatTypeEnum.Dust:
                    statTypeCaption = "Dust";
                    break;
                case VehicleStatForArea.StatTypeEnum.Fuel:
                    statTypeCaption = "Fuel (l)";
                    break;
                case VehicleStatForArea.StatTypeEnum.Heat:
                    statTypeCaption = "Heat";
                    break;
                case VehicleStatForArea.StatTypeEnum.Noise:
                    statTypeCaption = "Noise";
                    break;
                case VehicleStatForArea.StatTypeEnum.Water:
                    statTypeCaption = "Water (l)";
                    break;
                default:
                    break;
            }

            return statTypeCaption;
        }


        /// <summary>
        /// Adds one row to the sections grid for each segment in the flat segment list, fills its
        /// Name column, and tags the row with the segment ID. Each row is also recorded in Sections
        /// under that ID. A repeated ID makes Dictionary.Add throw.
        /// </summary>
        void FillSectionsInTable()
        {
            if (this.Sections == null && ModelData != null)
            {
                this.Sections = new Dictionary<Guid, C1.Win.C1FlexGrid.Row>();
                List<SectionData> sections = ModelData.Results.Layout.GetSegmentsAsFlatList();

                if (sections != null)
                {
                    C1.Win.C1FlexGrid.Row row = null;
                    for (int i = 0; i < sections.Count; i++)
                    {
                        row = this.netFlexGridSections.Rows.Add();

                        row["Name"] = sections[i].Name;

                        row.UserData = sections[i].ID;

                        Sections.Add(sections[i].ID, row);
                    }
                }
            }
        }

        /// <summary>
        /// Print data for a particular segment at specified period
        /// </summary>
        void PrintDataForSegment(SectionData sec, int period, int colIndex)
        {
            C1.Win.C1FlexGrid.Row row = Sections[sec.ID];

            double copValue = 0;
            if (sec.StatisticsPerPeriodForConsumables != null)
            {
                    PeriodicStatisticsForConsumables statPeriod = null;
                    // Looks up the consumables record for the requested period; if there is none,
                    // the row is left unchanged.
                    statPeriod = sec.StatisticsPerPeriodForConsumables.Find((p) => { return p.Period == period; });
                    if (statPeriod != null)
                    {
                        if (statPeriod.ConsumedAmounts != null)
                        {
                            // From the enum, we can get the corresponding value to the property to be printed
                            switch (DataTypeToShow)
                            {
                                default:
                                    break;
                            }
                            row[colIndex] = copValue;
                        }
                    }
            }
        }
        #region Event handlers

        /// <summary>
        /// Reloads the view on the control's UI thread through Invoke. The argument array holds a
        /// single element that is left null. Any exception from the invoke is caught and reported
        /// on the console.
        /// </summary>
        void DataStorage_NewOutputEvent()
        {
            try
            {
                this.Invoke(new LoadDelegate(this.LoadData), new object[1]);
            }
            catch
            {
                Console.WriteLine("Error in invoke for periodic statistics");
            }
        }

        /// <summary>
        /// Reruns Init and a full LoadData on the current model, so every value, caption and size
        /// is rebuilt after the unit system changes.
        /// </summary>
        void GlobalSettings_AfterUnitSystemChangedEvent()
        {
            Init();
            LoadData(ModelData);
        }

        void panelMain_Resize(object sender, EventArgs e)
        {
            SetSizes();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Creates and arranges the controls. The periodic grid gets two fixed rows and one info
        /// column, which the reload and printing code rely on. The section split container and the
        /// vehicle label start hidden, and the Resize event of panelMain2 is wired to
        /// panelMain_Resize.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputVehicleStatisticsForm));
            this.netFlexGridPeriodicStatistics = new NETFlexGrid.NETFlexGrid();
            this.labelTotalPeriodicStatisticsCaption = new System.Windows.Forms.Label();
            this.panelMain2 = new ExtendedPanel.ExtendedPanel();
            this.splitContainerSectionStatistics = new System.Windows.Forms.SplitContainer();
            this.labelStatisticsType = new System.Windows.Forms.Label();
            this.netFlexGridSections = new NETFlexGrid.NETFlexGrid();
            this.comboBoxStatisticsType = new System.Windows.Forms.ComboBox();
            this.netChartStatistics = new NETChart.NETChart();
            this.labelVehicleStatistics = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).BeginInit();
            this.panelMain2.SuspendLayout();
            this.splitContainerSectionStatistics.Panel1.SuspendLayout();
            this.splitContainerSectionStatistics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridSections)).BeginInit();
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
            this.netFlexGridPeriodicStatistics.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:123;Name:\"StatisticType\";Caption:\"Type\";}\t";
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
            this.panelMain2.Controls.Add(this.splitContainerSectionStatistics);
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
            // splitContainerSectionStatistics
            // 
            this.splitContainerSectionStatistics.Location = new System.Drawing.Point(217, 15);
            this.splitContainerSectionStatistics.Name = "splitContainerSectionStatistics";
            // 
            // splitContainerSectionStatistics.Panel1
            // 
            this.splitContainerSectionStatistics.Panel1.Controls.Add(this.labelStatisticsType);
            this.splitContainerSectionStatistics.Panel1.Controls.Add(this.netFlexGridSections);
            this.splitContainerSectionStatistics.Panel1.Controls.Add(this.comboBoxStatisticsType);
            this.splitContainerSectionStatistics.Size = new System.Drawing.Size(481, 253);
            this.splitContainerSectionStatistics.SplitterDistance = 263;
            this.splitContainerSectionStatistics.TabIndex = 17;
            this.splitContainerSectionStatistics.Visible = false;
            // 
            // labelStatisticsType
            // 
            this.labelStatisticsType.AutoSize = true;
            this.labelStatisticsType.Location = new System.Drawing.Point(3, 6);
            this.labelStatisticsType.Name = "labelStatisticsType";
            this.labelStatisticsType.Size = new System.Drawing.Size(34, 13);
            this.labelStatisticsType.TabIndex = 15;
            this.labelStatisticsType.Text = "Type:";
            // 
            // netFlexGridSections
            // 
            this.netFlexGridSections.AllowEditing = false;
            this.netFlexGridSections.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridSections.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridSections.AutoAdjustSize = false;
            this.netFlexGridSections.AutoClipboard = true;
            this.netFlexGridSections.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:123;Name:\"Name\";Caption:\"Segment\";Style:\"DataType:System.String;TextAlign:LeftCenter;\";}\t";
            this.netFlexGridSections.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridSections.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridSections.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridSections.Location = new System.Drawing.Point(6, 30);
            this.netFlexGridSections.Name = "netFlexGridSections";
            this.netFlexGridSections.Rows.Count = 1;
            this.netFlexGridSections.Rows.DefaultSize = 19;
            this.netFlexGridSections.Size = new System.Drawing.Size(127, 23);
            this.netFlexGridSections.StyleInfo = resources.GetString("netFlexGridSections.StyleInfo");
            this.netFlexGridSections.TabIndex = 14;
            // 
            // comboBoxStatisticsType
            // 
            this.comboBoxStatisticsType.FormattingEnabled = true;
            this.comboBoxStatisticsType.Location = new System.Drawing.Point(43, 3);
            this.comboBoxStatisticsType.Name = "comboBoxStatisticsType";
            this.comboBoxStatisticsType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxStatisticsType.TabIndex = 16;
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
            this.netChartStatistics.ShowType = NETChart.NETChart.ShowTypes.Normal;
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
            // OutputVehicleStatisticsForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "OutputVehicleStatisticsForm";
            this.Size = new System.Drawing.Size(1024, 520);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).EndInit();
            this.panelMain2.ResumeLayout(false);
            this.splitContainerSectionStatistics.Panel1.ResumeLayout(false);
            this.splitContainerSectionStatistics.Panel1.PerformLayout();
            this.splitContainerSectionStatistics.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridSections)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// One accumulated value for a stat type in a mine area, optionally narrowed to a section
        /// and a vehicle. Value starts at zero and grows as work time is added.
        /// </summary>
        private class VehicleStatForArea
        {
            /// <summary>
            /// The parameter order is stat type, area, section, vehicle. Callers in this form pass
            /// 0 for both the section and the vehicle.
            /// </summary>
            public VehicleStatForArea(StatTypeEnum statType, int mineArea, int sectionID, int vehicleID)
            {
                this.StatType = statType;
                this.Area = mineArea;
                this.VehicleID = vehicleID;
                this.SectionID = sectionID;
            }
            public int Area = 1;
            public double Value;
            public int SectionID = -1;
            public int VehicleID = -1;
            public StatTypeEnum StatType;

            /// <summary>
            /// The explicit values 0 to 6 are what ColumnInfo.Value holds for a column, so the
            /// numbers must stay stable for column matching to work.
            /// </summary>
            public enum StatTypeEnum
            {
                Electricity = 0,
                Ventilation = 1,
                Dust = 2,
                Heat = 3,
                Noise = 4,
                Water = 5,
                Fuel = 6
            }
        }

        /// <summary>
        /// Holds every area and stat-type entry computed for one report period; its position in
        /// VehicleStatistics is the period number.
        /// </summary>
        private class VehicleStatisticsForPeriod
        {
            public List<VehicleStatForArea> StatisticsPerArea = new List<VehicleStatForArea>();

            public VehicleStatisticsForPeriod()
            { }

            /// <summary>
            /// Returns the first entry that matches area, stat type and section ID, or null when
            /// none does, in which case CalculateResultForPeriod creates the entry.
            /// </summary>
            public VehicleStatForArea FindStatistics(int area, VehicleStatForArea.StatTypeEnum statType, int sectionID)
            {
                return StatisticsPerArea.Find((v) => { return v.Area == area && v.StatType ==  statType && v.SectionID == sectionID; });
            }
        }

        /// <summary>
        /// Collects the values of one area and stat type for PrintChart. It is also stored as the
        /// Tag of the chart series, so later appends can find the series by its stat type and area.
        /// </summary>
        private class YserieInfo
        {
            public YserieInfo(VehicleStatForArea.StatTypeEnum statType, int area)
            {
                this.StatType = statType;
                this.Area = area;
            }

            public int Area = -1;
            public VehicleStatForArea.StatTypeEnum StatType;
            /// <summary>
            /// Holds one value per printed period, indexed from 0 at the first period of the
            /// current print.
            /// </summary>
            public double[] SerieData;
        }
    }
}
