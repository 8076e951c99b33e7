/*
 * Compares planned and hauled ore and waste for each report period of a simulation result, showing
 * them as a chart or a grid plus summary totals. The constructor builds the controls, Init writes
 * the grid headers, and LoadData fills everything. LoadData first creates one grid row per period
 * through CreatePeriodRows and AddPeriod. It then adds up received kilos from rock-face locations
 * and planned amounts from crusher production plans, and converts both to tonnes for display. With
 * no crushers, HideAll replaces the panels with a no-data label. The radio buttons switch between
 * chart and grid, and resizing stretches the production panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;
using C1.Win.C1Chart;
using SyvoLia.Statistics;

namespace MineSimulator
{
    public partial class OutputProduction : SubScreenBase
    {
        /// <summary>
        /// Total hauled amount across all periods; it is summed in kilos inside LoadData and holds
        /// tonnes only after the final conversion there.
        /// </summary>
        long TotalHauled = 0;

        public OutputProduction(ModelDataHolder modelData)
            : base(FormTypeEnum.OutputProduction)
        {
            // Controls must exist before Init and LoadData write headers, rows and labels into
            // them.
            InitializeComponent();

            subScreenType = SubScreenTypeEnum.Out;
            mode = SubScreenModeEnum.Single;

            Init();
            LoadData(modelData);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

         private void Init()
        {
            Text = MineSim.OutputProduction_MainCaption_Text;

            // Row 0 is the header row; its cells are addressed by column key, so these keys must
            // match the names in the grid's ColumnInfo.
            Productiontable.Rows[0].Height = 30;
            Productiontable[0, "Period"] = "Period";
            Productiontable[0, "PlannedOre"] = "Planned ore";
            Productiontable[0, "OutputOre"] = "Hauled ore";
            Productiontable[0, "PlannedWaste"] = "Planned waste";
            Productiontable[0, "OutputWaste"] = "Hauled waste";

            netChartProduction.ChartArea.AxisY.Text = "ton";
            
        }

        public override void LoadData(ModelDataHolder modelData)
        {
            // Detaching from the current holder before the base call replaces it means a reload
            // neither keeps the old holder's event wired nor adds a second handler to the same
            // one.
            if (ModelData != null)
                ModelData.AfterUnitSystemChangedEvent -= new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
            base.LoadData(modelData);

            ModelData.AfterUnitSystemChangedEvent +=new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);

            // will provide #period rows
            CreatePeriodRows();

            //data exist?
            if ((ModelData != null) && (ModelData.Results != null) && (ModelData.Results.Layout != null))
            {


                //load Data into chart and table
                int i, j, l;
                // Hauled amounts come from rock-face locations and planned amounts from crushers;
                // with no crusher there is nothing to plan against, so the view is hidden.
                List<LocationData> crushers = ModelData.Results.Layout.FindLocations(LocationEnum.Crusher);
                List<LocationData> locs = ModelData.Results.Layout.FindLocations(LocationEnum.MineRockFace);
                long totalOutput = 0;
                TotalHauled = 0;
                long totalOutputOre = 0;
                long totalOutputWaste = 0;
                long[] Periods = new long[ModelData.Results.ReportPeriods];
                long[] OutputOre = new long[ModelData.Results.ReportPeriods];
                long[] OutputWaste = new long[ModelData.Results.ReportPeriods];
                long[] CrusherOre = new long[ModelData.Results.ReportPeriods];
                long[] CrusherWaste = new long[ModelData.Results.ReportPeriods];
                long totalPlannedOre = 0;
                long totalPlannedWaste = 0;
                long totalCrushedOre = 0;
                long totalCrushedWaste = 0;

                if (crushers.Count == 0)
                {
                    HideAll();
                    return;
                }

                DateTime start = ModelData.Results.Settings.SimStartDate;
                DateTime end = start;
                netChartProduction.ChartArea.AxisX.Max = ModelData.Results.ReportPeriods;
                for (j = 0; j < ModelData.Results.ReportPeriods; ++j)
                {
                    // The running sums are reset for every period, while the Crusher arrays keep
                    // one slot per period.
                    start = ModelData.Results.PeriodStartDates[j];
                    totalOutputOre = 0;
                    totalOutputWaste = 0;
                    totalPlannedOre = totalPlannedWaste = 0;
                    totalCrushedOre = totalCrushedWaste = 0;

                    for (i = 0; i < locs.Count; ++i)
                    {
                        if (locs[i].StatisticPeriodicRecievedKilos != null && locs[i].StatisticPeriodicRecievedKilos.Count > 0)
                        {
                            for (l = 0; l < locs[i].StatisticPeriodicRecievedKilos.Count; ++l)
                            {
                                AmountInfo statKilos = locs[i].StatisticPeriodicRecievedKilos[l];

                                // Only the first record whose Period matches j is counted for each
                                // location, because of the break below.
                                if (statKilos.Period == j)
                                {
                                    totalOutputOre += statKilos.Amount[(int)RockTypeEnum.Ore];
                                    totalOutputWaste += statKilos.Amount[(int)RockTypeEnum.Waste];
                                    totalCrushedOre += statKilos.Amount[(int)RockTypeEnum.Ore];
                                    totalCrushedWaste += statKilos.Amount[(int)RockTypeEnum.Waste];
                                    break;
                                }
                            }
                        }
                    }
                    // period is the whole number of days in the report period, with any fraction
                    // truncated, and is the divisor used for prorating.
                    end = ModelData.Results.GetDateForReportPeriod(j + 1);                   
                    TimeSpan f = end - start;
                    int period = (int)f.TotalDays;
                    double deductDays = 0.0;

                    for (i = 0; i < crushers.Count; ++i)
                    {
                        // end is reset for each crusher because the narrowing below would
                        // otherwise carry one crusher's interval end over to the next.
                        end = ModelData.Results.GetDateForReportPeriod(j + 1);
                        ProductionPlanLocationData crushData = (ProductionPlanLocationData)crushers[i];
                        IntervalInfo prod = crushData.ProdPlan.GetProductionDataForPeriod(start);
                        if (prod != null)
                        {
                            // Production entries are read from index 2 upward, so the first two
                            // entries never count. RockTypesInProductionPlan is read at the same
                            // index l.
                            for (l = 2; l < prod.Production.Count; ++l)
                            {
                                long reqamount = prod.Production[l];

                                // This narrows end to the plan interval's end. end is reset to the
                                // period end for each crusher in the same period.
                                if (end > prod.Enddate) end = prod.Enddate;

                                //calculate a correct value for the output ore/waste if not the total period
                                if ((start > prod.Startdate) || (end < prod.Enddate))
                                {
                                    // Days of the interval before the period start are removed.
                                    // Example: a 30-day period starting 10 days into an interval
                                    // that ends at or after the period end gives deductDays 10, so
                                    // a required 3000 becomes 3000*20/30 = 2000.
                                    deductDays = (start - prod.Startdate).TotalDays;
                                    if (prod.Enddate != end)
                                    {
                                        deductDays += (prod.Enddate - end).TotalDays;
                                    }
                                    else if (crushData.ProdPlan.DoNotProduceAtLastDayInInterval)
                                    {
                                        // When the period ends exactly at the interval end and the
                                        // plan skips its last day, one more day is removed, so the
                                        // example above would give 3000*19/30 = 1900.
                                        deductDays++;
                                    }

                                    // The product is computed as a double because deductDays is a
                                    // double, and the cast to long truncates, for example 1999.9
                                    // to 1999.
                                    reqamount = (long)((reqamount * (period - deductDays)) / period);
                                }

                                if (crushData.ProdPlan.RockTypesInProductionPlan[l].RockType == RockTypeEnum.Ore)
                                {
                                    CrusherOre[j] += reqamount;
                                    totalPlannedOre += reqamount;
                                }
                                else
                                {
                                    CrusherWaste[j] += reqamount;
                                    totalPlannedWaste += reqamount;
                                }
                            }
                        }
                    }

                    // Chart X values are 1-based period numbers, so the first period is plotted at
                    // 1.
                    Periods[j] = j + 1;

                    TotalHauled += totalOutputOre + totalOutputWaste;
                    totalOutput += totalPlannedOre + totalPlannedWaste;

                    // From here on the arrays swap roles: OutputOre and OutputWaste hold planned
                    // tonnes, while CrusherOre and CrusherWaste are overwritten with hauled
                    // tonnes.
                    OutputOre[j] = (long)((double)ModelData.Results.Settings.Convert2TonneFromKilos((double)CrusherOre[j]));
                    OutputWaste[j] = (long)((double)ModelData.Results.Settings.Convert2TonneFromKilos((double)CrusherWaste[j]));
                    CrusherOre[j] = (long)((double)ModelData.Results.Settings.Convert2TonneFromKilos((double)totalOutputOre));
                    CrusherWaste[j] = (long)((double)ModelData.Results.Settings.Convert2TonneFromKilos((double)totalOutputWaste));
                    totalPlannedOre = (long)((double)ModelData.Results.Settings.Convert2TonneFromKilos((double)totalPlannedOre));
                    totalPlannedWaste = (long)((double)ModelData.Results.Settings.Convert2TonneFromKilos((double)totalPlannedWaste));
                    totalCrushedOre = (long)((double)ModelData.Results.Settings.Convert2TonneFromKilos((double)totalCrushedOre));
                    totalCrushedWaste = (long)((double)ModelData.Results.Settings.Convert2TonneFromKilos((double)totalCrushedWaste));

                    // Data rows start after the fixed header rows. The "#,#0" format adds group
                    // separators and still prints 0 for zero, so 1234567 shows as 1,234,567 under
                    // a culture that uses commas.
                    Productiontable[j + Productiontable.Rows.Fixed, "PlannedOre"] = totalPlannedOre.ToString("#,#0");
                    Productiontable[j + Productiontable.Rows.Fixed, "PlannedWaste"] = totalPlannedWaste.ToString("#,#0");
                    Productiontable[j + Productiontable.Rows.Fixed, "OutputOre"] = totalCrushedOre.ToString("#,#0");
                    Productiontable[j + Productiontable.Rows.Fixed, "OutputWaste"] = totalCrushedWaste.ToString("#,#0");
                }

                netChartProduction.ChartGroups[0].ChartData.SeriesList[0].X.CopyDataIn(Periods);
                netChartProduction.ChartGroups[0].ChartData.SeriesList[1].X.CopyDataIn(Periods);
                netChartProduction.ChartGroups[0].ChartData.SeriesList[2].X.CopyDataIn(Periods);
                netChartProduction.ChartGroups[0].ChartData.SeriesList[3].X.CopyDataIn(Periods);

                // Series 0 and 2 get the hauled ore and waste, and series 1 and 3 the planned ore
                // and waste, because of the role swap above.
                netChartProduction.ChartGroups[0].ChartData.SeriesList[0].Y.CopyDataIn(CrusherOre);
                netChartProduction.ChartGroups[0].ChartData.SeriesList[1].Y.CopyDataIn(OutputOre);
                netChartProduction.ChartGroups[0].ChartData.SeriesList[2].Y.CopyDataIn(CrusherWaste);
                netChartProduction.ChartGroups[0].ChartData.SeriesList[3].Y.CopyDataIn(OutputWaste);

                // The totals were summed in kilos and are converted to tonnes only once here, so
                // per-period rounding does not add up in them.
                TotalHauled = (long)((double)ModelData.Results.Settings.Convert2TonneFromKilos((double)(TotalHauled)));
                totalOutput = (long)((double)ModelData.Results.Settings.Convert2TonneFromKilos((double)totalOutput));

                labelOutputValue.Text = string.Format("{0:#,#0}", TotalHauled);
                labelPlannedValue.Text = string.Format("{0:#,#0}", totalOutput);
                long diff = TotalHauled - totalOutput;
                labelSummaryValue.Text = string.Format("{0:#,#0}", diff);
                // Only a shortfall, where less was hauled than planned, turns the difference label
                // red.
                if (diff < 0)
                {
                    labelSummary.ForeColor = System.Drawing.Color.Red;
                    labelSummaryValue.ForeColor = System.Drawing.Color.Red;
                }
            }
        }

        private void InitUnitSystem()
        {
        }

        private void HideAll()
        {
            // Both content panels are hidden and only the no-data label stays visible.
            panelProduction.Visible = panelProductionSummary.Visible = false;
            labelNoData.Visible = true;
        }

        private void CreatePeriodRows()
        {
            // The grid is cut back to its first two rows before period rows are added, so
            // reloading does not pile up rows from an earlier load.
            Productiontable.Rows.Count = 2;

            if ((ModelData.Results != null) && (ModelData.Results.Settings != null))
            {
                for (int i = 0; i < ReportPeriodsAvailable; ++i)
                    AddPeriod(i);
            }
        }

        private Row AddPeriod(int period)
        {
            Row retValue = null;

            if ((ModelData.Results != null) && (ModelData.Results.Settings != null))
            {
                // PeriodStartDates must have at least ReportPeriodsAvailable entries, since the
                // index is read without a bounds check.
                DateTime date = ModelData.Results.PeriodStartDates[period];
                string caption = null;
                retValue = null;

                retValue = Productiontable.Rows.Add();
                // The caption is built from the report length and the period start date. UserData
                // keeps the period index on the row.
                caption = DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, date);
                retValue.Caption = caption;
                retValue.UserData = period;
                // Columns are auto-sized once, when the first period row has been added.
                if (period == 0)
                    Productiontable.AutoSizeCols();
            }
            // Returns null when there are no results or settings, and no row is added in that
            // case.
            return retValue;
        }

        private void OutputProduction_Load(object sender, EventArgs e)
        {

        }

        private void groupBoxSummary_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
            pen.Brush = System.Drawing.Brushes.Black;

            System.Drawing.Graphics graph = panelProductionSummary.CreateGraphics();
            // Draws a separator 2 pixels above the difference line, from the left edge of the
            // summary label to the right edge of its value. With the designer layout that runs
            // from (16, 94) to (220, 94).
            graph.DrawLine(pen, labelSummary.Location.X,
                              labelSummary.Location.Y - 2,
                              labelSummaryValue.Location.X + labelSummaryValue.Size.Width,
                              labelSummary.Location.Y - 2);
            graph.Dispose();
            pen.Dispose();
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so exactly one of chart and grid is visible;
            // the chart is checked at start and the grid begins hidden.
            netChartProduction.Visible = radioButtonChart.Checked;
            Productiontable.Visible = radioButtonTable.Checked;
        }

        private void OutputProduction_Resize(object sender, EventArgs e)
        {
            Size newSize = ClientSize;
            newSize.Height -= panelProduction.Top;

            // The panel keeps equal margins left and right and reaches the bottom. With a 930x555
            // client area and the panel at (13, 146), it becomes 904 wide and 409 high.
            panelProduction.Width = newSize.Width - 2 * panelProduction.Location.X;
            panelProduction.Height = newSize.Height;
            
        }

        private void GlobalSettings_AfterUnitSystemChangedEvent()
        {
            // Raised by ModelData after its unit system changes. The subscription is made in
            // LoadData.
            InitUnitSystem();
        }


    }
}
