/*
 * Shows per-period statistics from a mine simulation as a grid and a two-series chart, and a combo
 * box switches between produced amount and blasted amount. LoadData rebuilds everything: it
 * refreshes the truck list, resets the grid, adds one row per report period, recomputes one
 * StatisticsData4DevAndProd per period into two parallel lists, then prints rows, the chart and a
 * Total row. ProcessDataRequired does the same work only for newly received periods and appends to
 * the lists. Per-area columns are created only when an area first has a positive value, and each
 * is tagged with a ColumnInfo in UserData. The chart and the header check boxes read that tag
 * later. The grid has two fixed header rows, so the statistics for period p are written to grid
 * row p + 2.
 */
namespace MineSimulator.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.IO;
    using C1.Win.C1FlexGrid;
    using C1.Win.C1Chart;
    using SyvoLia.Baseclasses;
    using SimDataStorage;

    /// <summary>
    /// A sub screen of the Out type. The grid columns depend on StatisticType, while the two
    /// statistics lists are filled for both types on every calculation, so switching type only
    /// reprints and does not recalculate.
    /// </summary>
    public class OutputProductionStatisticsForm : SubScreenBase
    {
        #region --- class variables

            private System.Windows.Forms.ComboBox comboBoxStatisticsType;
            private NETChart.NETChart netChartStatistics;
            private System.Windows.Forms.Label labelVehicleStatistics;
            private NETFlexGrid.NETFlexGrid netFlexGridPeriodicStatistics;
            private ExtendedPanel.ExtendedPanel panelMain2;
            private System.Windows.Forms.Label labelTotalPeriodicStatisticsCaption;
            private System.ComponentModel.IContainer components;
            /// <summary>
            /// Selects the grid layout, the list to print and the chart series. It starts as
            /// ProducedAmount, which matches the first combo item that Init selects.
            /// </summary>
            private StatisticsTypeInfo.StatisticsTypeEnum StatisticType = StatisticsTypeInfo.StatisticsTypeEnum.ProducedAmount;
            /// <summary>
            /// Tells PrintSummaryRow that a Total row from an earlier pass may exist and has to be
            /// removed before new subtotals are added. LoadData resets it to false after InitTable
            /// has cut the grid back to its fixed rows.
            /// </summary>
            private bool SummaryRowAdded = false;
            private Size maxSize = Size.Empty;

            /// <summary>
            /// Index i holds period i. CalculateResultForPeriod appends to both lists together, so
            /// the two lists keep the same length, and the print methods find period j at list
            /// index j.
            /// </summary>
            private List<StatisticsData4DevAndProd> PeriodicStatisticForProduction = new List<StatisticsData4DevAndProd>();
            /// <summary>
            /// In the blasted list, TotalAmount and AmountPerArea hold blasted ore, and
            /// TotalAmount2 and AverageHeadings hold blasted waste per area rather than averages.
            /// </summary>
            private List<StatisticsData4DevAndProd> PeriodicStatisticForBlasts    = new List<StatisticsData4DevAndProd>();
            /// <summary>
            /// Only trucks are kept here, because the ton-km sum casts each entry to TruckVehicle.
            /// </summary>
            private List<MineVehicle> TonkmVehicles = new List<MineVehicle>();

        #endregion

        /// <summary>
        /// InitializeComponent must run first, because Init reads the grid and combo controls it
        /// creates. LoadData then subscribes to the model events and fills the screen.
        /// </summary>
        public OutputProductionStatisticsForm(ModelDataHolder modelData) : base(FormTypeEnum.OutputProductionStatistics)
        {
            InitializeComponent();

            subScreenType = SubScreenTypeEnum.Out;
            this.mode     = SubScreenModeEnum.TabPage;

            Init(modelData);
            LoadData(modelData);
        }


        /// <summary>
        /// Disposes the designer container together with the controls it holds, then lets the base
        /// class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Sets the screen name and the colours from the shared DataStorage instance. It then fills
        /// the combo with the two statistics types and selects the first one, which raises the
        /// combo's SelectedIndexChanged handler when the index changes.
        /// </summary>
        private void Init(ModelDataHolder modelData)
        {
            formName               = MineSim.OutputProductionPeriodicStatisticsForm_Text;

            this.BackColor = DataStorage.Instance.BackgroundColor;

            panelMain2.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // Remembers the grid size from the designer before any resizing happens.
            maxSize = netFlexGridPeriodicStatistics.Size;


            StatisticsTypeInfo info = new StatisticsTypeInfo(StatisticsTypeInfo.StatisticsTypeEnum.ProducedAmount);
            comboBoxStatisticsType.Items.Add(info);
            info = new StatisticsTypeInfo(StatisticsTypeInfo.StatisticsTypeEnum.BlastedAmount);
            comboBoxStatisticsType.Items.Add(info);
            comboBoxStatisticsType.SelectedIndex = 0;
        }

        /// <summary>
        /// Unsubscribing before base.LoadData replaces ModelData detaches the handlers from the
        /// previous holder. Subscribing afterwards leaves exactly one subscription per handler on
        /// the new holder, so a repeated load does not make the handlers run twice.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            if( this.ModelData != null )
            {
                this.ModelData.AfterUnitSystemChangedEvent -= new SyvoLia.Baseclasses.ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
                this.ModelData.CurrencyChangedEvent        -= new SyvoLia.Baseclasses.ModelDataHolder.CurrencyDelegate(GlobalSettings_CurrencyChangedEvent);
            }

            base.LoadData(modelData);

            this.ModelData.AfterUnitSystemChangedEvent += new SyvoLia.Baseclasses.ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
            this.ModelData.CurrencyChangedEvent        += new SyvoLia.Baseclasses.ModelDataHolder.CurrencyDelegate(GlobalSettings_CurrencyChangedEvent);

            // Captions are set before the table is rebuilt so the axis texts follow the current
            // unit system even if a later step fails.
            SetCaptions();

            try
            {
                // Must run before CalculateResults, because CalculateResultForPeriod sums ton-km
                // over TonkmVehicles.
                CheckAndCreateTonKmVehicles();

                InitTable(this.StatisticType);

                SummaryRowAdded = false;

                // Removes every column tagged with a ColumnInfo. Stepping i back after a removal
                // makes the loop check the column that moved into slot i.
                for( int i = 1; i < netFlexGridPeriodicStatistics.Cols.Count; i++ )
                {
                    if(netFlexGridPeriodicStatistics.Cols[i].UserData != null)
                    {
                        netFlexGridPeriodicStatistics.Cols.Remove(i);
                        i--;
                    }
                }

                // Rows have to exist before PrintData(-1), which writes period j into grid row j +
                // Rows.Fixed without adding rows.
                CreatePeriodRows();

                CalculateResults();

           
                // -1 prints every computed period. The chart is then drawn for the current type,
                // and the Total row is added last so that it sums the finished rows.
                PrintData( -1 );
                PrintChart();

                PrintSummaryRow();

                // Calls the resize handler directly so the grid and chart are laid out for the new
                // content.
                this.panelMain_Resize(null, null);
            }
            catch(System.Exception ee)
            {
                // If any step above throws, the exception source, inner message, message, target
                // site and stack trace are written to a text file. Errors while writing the file
                // are ignored, so nothing from the try block escapes LoadData.
                try
                {
                    StreamWriter file2 = new StreamWriter(@"c:\fel.txt", false);
                    file2.WriteLine(ee.Source);
                    file2.WriteLine(ee.InnerException != null ? ee.InnerException.Message : string.Empty);
                    file2.WriteLine(ee.Message);
                    file2.WriteLine(ee.TargetSite);
                    file2.WriteLine(ee.StackTrace);
                    file2.Close();
                }
                catch
                {}
            }

            // Runs after the table is rebuilt, because InitTable recreates the Costs column with
            // its plain default caption.
            SetCostCaptions();
        }

        /// <summary>
        /// Handles periods UnprocessedDataFromPeriod through LastReceivedPeriodData inclusive. For
        /// each period it adds a row and a chart label, then calculates the period by appending to
        /// both lists. List index equals period only if every earlier period was already
        /// calculated, so periods must arrive in ascending order with no gaps. For example, with
        /// first 3 and last 5, the lists must hold 3 entries beforehand and end with 6.
        /// </summary>
        protected override void ProcessDataRequired()
        {    
            try
            {
                int lastPeriod = this.LastReceivedPeriodData;
                int firstPeriod = this.UnprocessedDataFromPeriod;
                int period;

                Row lastRow = null;

                for( period = firstPeriod; period <= lastPeriod; period++ )
                {
                    if( lastRow == null )
                        lastRow = AddPeriod(period);
                    else
                        AddPeriod(period);

                    CalculateResultForPeriod(period);
                }

                // Refreshes the truck list from the latest results, after the new periods have
                // been calculated.
                CheckAndCreateTonKmVehicles();

    
                // Prints only the new periods. Each PrintData call also redraws the chart, and the
                // chart is drawn once more below.
                for( period = firstPeriod; period <= lastPeriod; period++ )
                    PrintData( period );
                   
                PrintChart();

                PrintSummaryRow();

                SetSizes();
            }
            catch(System.Exception ee)
            {
                // Errors are only written to the console, and base.ProcessDataRequired still runs.
                System.Console.WriteLine(ee.Message);
            }
          

            base.ProcessDataRequired();
        }

        /// <summary>
        /// Cuts the grid back to the two fixed rows and the row-header column. For production it
        /// then adds four named columns: total amount, Costs, AverageLocations and Tonkm. Area
        /// columns are inserted among these later. For blasting it adds no columns. Instead it lets
        /// fixed cells merge, and row 0 may merge across columns, so neighbouring area columns with
        /// the same ore or waste caption share one header while fixed row 1 shows "Area n".
        /// </summary>
        private void InitTable(StatisticsTypeInfo.StatisticsTypeEnum statType)
        {
            Column  addedColumn = null;

            switch(statType)
            {
                case StatisticsTypeInfo.StatisticsTypeEnum.ProducedAmount:
                    this.netFlexGridPeriodicStatistics.Rows.Count = 2;
                    this.netFlexGridPeriodicStatistics.Cols.Count = 1;

                    //produced ore
                    addedColumn          = this.netFlexGridPeriodicStatistics.Cols.Add();
                    addedColumn.Name     = "ProducedAmount";
                    addedColumn.Caption  = "Prod.amount";
                    addedColumn.DataType = typeof(double);
                    addedColumn.Format   = "f0"; 

                    //costs for periodic ore
                    addedColumn          = this.netFlexGridPeriodicStatistics.Cols.Add();
                    addedColumn.Name     = "Costs";
                    addedColumn.Caption  = "Costs";
                    addedColumn.DataType = typeof(int);
                    addedColumn.Format   = "f0"; 

                    // average locations
                    addedColumn          = this.netFlexGridPeriodicStatistics.Cols.Add();
                    addedColumn.Name     = "AverageLocations";
                    addedColumn.Caption  = "Avg.locations";
                    addedColumn.DataType = typeof(int);

                    //ton km
                    addedColumn          = this.netFlexGridPeriodicStatistics.Cols.Add();
                    addedColumn.Name     = "Tonkm";
                    addedColumn.Caption  = "Ton.km";
                    addedColumn.DataType = typeof(int);
                    break;

                case StatisticsTypeInfo.StatisticsTypeEnum.BlastedAmount:
                    this.netFlexGridPeriodicStatistics.Rows.Count = 2;
                    this.netFlexGridPeriodicStatistics.Cols.Count = 1;
                    this.netFlexGridPeriodicStatistics.AllowMerging = AllowMergingEnum.FixedOnly;
                    this.netFlexGridPeriodicStatistics.Rows[0].AllowMerging = true;
          
                    break;
            }

            // SetCaptions switches on the StatisticType field, not on statType, so callers set the
            // field before calling this method.
            SetCaptions();
        }

        /// <summary>
        /// Does nothing until ModelData is assigned. In production mode it formats the amount
        /// caption with the tonne unit string. For example, a big-distance unit "km" gives the
        /// ton-km caption "Tkm". In blasted mode it sets only the axis captions, because the named
        /// production columns do not exist in that layout.
        /// </summary>
        private void SetCaptions()
        {
            if( this.ModelData != null )
            {
                switch(StatisticType)
                {
                    case StatisticsTypeInfo.StatisticsTypeEnum.ProducedAmount:
                        netFlexGridPeriodicStatistics.Cols["ProducedAmount"].Caption = string.Format(MineSim.OutputProductionPeriodicStatisticsForm_Production_Text, ModelData.Settings.WeightUnitStringTonne);
                        netFlexGridPeriodicStatistics.Cols["Tonkm"].Caption          = string.Format("T{0}",this.ModelData.Settings.BigDistanceUnitString);

                        //set chart axis captions
                        netChartStatistics.ChartArea.AxisY.Text  = string.Format(MineSim.OutputProductionPeriodicStatisticsForm_Production_Text, this.ModelData.Settings.WeightUnitStringTonne);
                        netChartStatistics.ChartArea.AxisY2.Text = "Avg locations";
                        break;

                    case StatisticsTypeInfo.StatisticsTypeEnum.BlastedAmount:
                        //set chart axis captions
                        netChartStatistics.ChartArea.AxisY.Text  = string.Format(MineSim.OutputProductionPeriodicStatisticsForm_BlastedOre_Text, this.ModelData.Settings.WeightUnitStringTonne);
                        netChartStatistics.ChartArea.AxisY2.Text = string.Format(MineSim.OutputProductionPeriodicStatisticsForm_BlastedWaste_Text, this.ModelData.Settings.WeightUnitStringTonne);
                        break;
                }

                // Refits the column widths to the new caption lengths.
                netFlexGridPeriodicStatistics.AutoSizeCols();
            }
        }

        private void CheckAndCreateTonKmVehicles()
        {
            // Builds the list again from the results' trucks; without results the list is kept.
            if( ModelData.Results != null && 
                ModelData.Results.Vehicles != null )
            {
                // A new list replaces the old one instead of being cleared in place.
                TonkmVehicles = new List<MineVehicle>();

                for( int i = 0; i < ModelData.Results.Vehicles.Count; i++ )
                {
                    if( ModelData.Results.Vehicles[i].Type == MineVehicle.VehicleTypeEnum.Truck)
                        TonkmVehicles.Add(ModelData.Results.Vehicles[i]);
                }
            }
        }

        /// <summary>
        /// Clears both lists and recomputes periods 0 to ReportPeriods - 1. Nothing is computed
        /// when there are no results, no layout, or FindDevelopmentSubSections returns null. Each
        /// period runs in its own try block, so a failure is written to the console and the loop
        /// moves on to the next period.
        /// </summary>
        private void CalculateResults()
        {
            LayoutData layout = null;

            PeriodicStatisticForProduction.Clear();
            PeriodicStatisticForBlasts.Clear();

            if( ModelData.Results != null )
                layout = ModelData.Results.Layout;

            if( layout != null )
            {
                List<SectionData> sectionList = layout.FindDevelopmentSubSections();
                if( sectionList != null )
                {
                    for( int period = 0; period < ModelData.Results.ReportPeriods; period++ )
                    {
                        try
                        {
                            CalculateResultForPeriod(period);
                        }
                        catch(System.Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one production entry and one blast entry for the period and appends both. The
        /// period ends at the next start date, or at SimEndDate for the last period. For example,
        /// with three start dates, period 1 ends at start date 2, and period 2 ends at SimEndDate.
        /// Production, cost, face and ton-km figures are gathered inside one try block. Blast
        /// amounts are gathered after it, so they are still recorded when the first part fails.
        /// </summary>
        private void CalculateResultForPeriod(int period)
        {
            LayoutData    layout              = ModelData.Results.Layout;
            DateTime      periodStartDate;
            DateTime      periodEndDate;
            StatisticsData4DevAndProd newPerStat = null;
            StatisticsData4DevAndProd newPerStatForBlasts = null;
            LocationData  location = null;
            double        amount   = 0;
            int           i        = 0;
            AreaInfoForStatistics areaInfo = null;

            periodStartDate= ModelData.Results.PeriodStartDates[period];

            if( ModelData.Results.PeriodStartDates.Count > (period + 1) )
                periodEndDate = ModelData.Results.PeriodStartDates[period + 1];
            else
                periodEndDate = ModelData.Results.Settings.SimEndDate;


            // The entries are added to the lists before anything is summed, so a later exception
            // still leaves the period at its own index.
            newPerStat = new StatisticsData4DevAndProd( periodStartDate, periodEndDate  );
            PeriodicStatisticForProduction.Add(newPerStat);

            newPerStatForBlasts = new StatisticsData4DevAndProd( periodStartDate, periodEndDate  );
            PeriodicStatisticForBlasts.Add(newPerStatForBlasts);

            // Only easy and advanced production locations count as produced amount.
            List<LocationData> prodLocations = layout.FindLocations(new LocationEnum[] {LocationEnum.ProductionEasy,LocationEnum.ProductionAdvanced});

            try
            {
                if( prodLocations != null )
                {
                    for( i = 0; i < prodLocations.Count; i++ )
                    {
                        location = prodLocations[i];

                        if( location.StatisticPeriodicRecievedKilos != null )
                        {
                            amount = 0;
                            int j = 0;
                            // Finds the first record whose Period is greater than or equal to
                            // period. This lookup only works if each location's records are sorted
                            // by ascending Period.
                            for( j = 0; j < location.StatisticPeriodicRecievedKilos.Count; j++ )
                            {
                                if( location.StatisticPeriodicRecievedKilos[j].Period >= period )
                                    break;
                            }

                            // A record counts only when its Period matches exactly. If the scan
                            // stopped at a later period, the location produced nothing in this
                            // period.
                            if( j < location.StatisticPeriodicRecievedKilos.Count &&
                                location.StatisticPeriodicRecievedKilos[j].Period == period )
                            {
                                // Both amount components, in kilos, are summed into one produced
                                // amount. The total and the area entry both grow by that sum, and
                                // each area gets a single entry that accumulates over its
                                // locations.
                                amount = location.StatisticPeriodicRecievedKilos[j].Amount[0] + location.StatisticPeriodicRecievedKilos[j].Amount[1];

                                newPerStat.TotalAmount += amount;

                                areaInfo = newPerStat.FindAreaInfoForAmount(location.Area);

                                if( areaInfo == null )
                                {
                                    areaInfo = new AreaInfoForStatistics(location.Area, amount, AreaInfoForStatistics.InfoTypeEnum.ProducedAmount);
                                    newPerStat.AmountPerArea.Add(areaInfo);
                                }
                                else
                                    areaInfo.Val += amount;
                            }
                        }
                    }

                    // Cost covers every vehicle, not only trucks. A vehicle whose
                    // PeriodicTotalCost array is null or too short for this period adds nothing.
                    if( this.ModelData.Results.Vehicles != null )
                    {
                        for( i = 0; i < ModelData.Results.Vehicles.Count; i++ )
                        {
                            if( ModelData.Results.Vehicles[i].OutputCost.PeriodicTotalCost != null &&
                                ModelData.Results.Vehicles[i].OutputCost.PeriodicTotalCost.Length > period )
                            {
                                newPerStat.TotalCost += ModelData.Results.Vehicles[i].OutputCost.PeriodicTotalCost[period];
                            }
                        }
                    }
                    // FaceArea calculations

                    if( layout.StatisticDateStatistics != null )
                    {
                        double[] periodDates = null;
                        List<StatisticInfo> statCollection = null;

                        // The period bounds are converted to seconds since SimStartDate, the form
                        // the date statistics lookup takes.
                        periodDates = new double[] { (periodStartDate - ModelData.Results.Settings.SimStartDate).TotalSeconds, 
                                                     (periodEndDate   - ModelData.Results.Settings.SimStartDate).TotalSeconds
                        };

                        statCollection = layout.StatisticDateStatistics.FindStatistics(periodDates[0], periodDates[1], StatisticInfo.StatTypeEnum.WorkFace, int.MinValue);

                        if( statCollection != null )
                        {
                            for( i = 0; i < statCollection.Count; i++ )
                            {
                                // Only positive work-face values are summed, per SubType, which is
                                // used as the area number.
                                if( statCollection[i].Data > 0 )
                                {
                                    areaInfo = newPerStat.FindAreaInfoForAverageHeadings(statCollection[i].SubType);

                                    if( areaInfo == null )
                                    {
                                        areaInfo = new AreaInfoForStatistics(statCollection[i].SubType, statCollection[i].Data, AreaInfoForStatistics.InfoTypeEnum.Faces);
                                        newPerStat.AverageHeadings.Add(areaInfo);
                                    }
                                    else
                                        areaInfo.Val += statCollection[i].Data;
                                }
                            }

                            // Sorting by area puts the face entries in ascending area order before
                            // the per-day averages are taken.
                            newPerStat.AverageHeadings.Sort( AreaComparer );

                            // calculate averages
                            for( i = 0; i < newPerStat.AverageHeadings.Count; i++ )
                            {
                                // Turns each area's summed face value into a per-day average. For
                                // example, values 10 and 20 in a 30-day period give (10 + 20) / 30
                                // = 1.
                                newPerStat.AverageHeadings[i].Val /= newPerStat.TotalDaysInPeriod; 
                            }
                        }
                    }

                    // ton km
                    double tKm = 0;
                    // Sums each truck's ton-km for this period. A truck whose per-period list does
                    // not reach this period adds nothing.
                    for( i = 0; i < TonkmVehicles.Count; i++ )
                    {
                        if( TonkmVehicles[i].Type == MineVehicle.VehicleTypeEnum.Truck &&
                            ((TruckVehicle)TonkmVehicles[i]).StatisticTonKmPerPeriod.Count > period )
                            tKm += ((TruckVehicle)TonkmVehicles[i]).StatisticTonKmPerPeriod[period];
                    }
                    newPerStat.TonKm = tKm;
                }
            }
            catch(System.Exception ee)
            {
                System.Console.WriteLine(ee.Message);
            }


            // A null section list is replaced by an empty one, so the blast loop simply adds
            // nothing.
            List<SectionData> sectionList = layout.FindDevelopmentSubSections();
            if( sectionList == null )
                sectionList = new List<SectionData>();

            SectionData currentSection = null;

            for( i = 0; i < sectionList.Count; i++ )
            {
                currentSection = sectionList[i];
                if( currentSection.StatisticPeriodicBlastedAmount != null )
                {
                    List<AmountInfo> statPerStat = currentSection.StatisticPeriodicBlastedAmount;
                    // Each section contributes at most its first AmountInfo for this period.
                    AmountInfo periodInfo = statPerStat.Find( a => a.Period == period );

                    if( periodInfo != null)
                    {
                        // Amount[0] is ore and Amount[1] is waste. They go to TotalAmount and
                        // TotalAmount2 for the chart's two series.
                        newPerStatForBlasts.TotalAmount    += periodInfo.Amount[0];
                        newPerStatForBlasts.TotalAmount2   += periodInfo.Amount[1];

                        areaInfo = newPerStatForBlasts.FindAreaInfoForAmount(currentSection.Area);
                        // The ore entry in AmountPerArea and the waste entry in AverageHeadings
                        // are created as a pair the first time an area appears. Later sections in
                        // the same area add to both entries.
                        if( areaInfo == null )
                        {
                            areaInfo = new AreaInfoForStatistics(currentSection.Area, periodInfo.Amount[0], AreaInfoForStatistics.InfoTypeEnum.BlastedOre);
                            newPerStatForBlasts.AmountPerArea.Add(areaInfo);
                            areaInfo = new AreaInfoForStatistics(currentSection.Area, periodInfo.Amount[1], AreaInfoForStatistics.InfoTypeEnum.BlastedWaste);
                            newPerStatForBlasts.AverageHeadings.Add(areaInfo);
                        }
                        else
                        {
                            areaInfo.Val              += periodInfo.Amount[0];

                            areaInfo = newPerStatForBlasts.FindAreaInfoForAverageHeadings(currentSection.Area);
                            if( areaInfo != null )
                                areaInfo.Val += periodInfo.Amount[1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the chart from the list that belongs to the current StatisticType.
        /// </summary>
        private void PrintChart()
        {
            switch(StatisticType)
            {
                case StatisticsTypeInfo.StatisticsTypeEnum.ProducedAmount:
                    PrintChart(PeriodicStatisticForProduction);
                    break;

                case StatisticsTypeInfo.StatisticsTypeEnum.BlastedAmount:
                    PrintChart(PeriodicStatisticForBlasts);
                    break;
            }
        }

        /// <summary>
        /// A period of -1 prints every computed period. Any other value prints only that period. In
        /// both cases the chart is then redrawn from the full list.
        /// </summary>
        private void PrintData(int period)
        {
            switch(StatisticType)
            {
                case StatisticsTypeInfo.StatisticsTypeEnum.ProducedAmount:
                    PrintProductionStatistics(PeriodicStatisticForProduction, period);
                    PrintChart(PeriodicStatisticForProduction);
                    break;

                case StatisticsTypeInfo.StatisticsTypeEnum.BlastedAmount:
                    this.PrintBlastedAmountStatistics(PeriodicStatisticForBlasts, period);
                    PrintChart(PeriodicStatisticForBlasts);
                    break;
            }
        }

        /// <summary>
        /// Writes the list entries into grid rows j + Rows.Fixed. For example, a period of -1 with
        /// four entries fills rows 2 to 5, while a period of 2 fills only row 4. An empty list
        /// leaves the grid as it is and hides the chart.
        /// </summary>
        private void PrintProductionStatistics(List<StatisticsData4DevAndProd> periodicStatistic, int period)
        {
            AreaInfoForStatistics areaInfo = null;
            if( periodicStatistic.Count > 0 )
            {
                int i = 0;
                int col = 0;
                StatisticsData4DevAndProd statData = null;
                Row currentRow      = null;
                ColumnInfo info       = null;

                Column addedColumn  = null;

                int firstPer = (period == -1 ? 0 : period);
                int lastPer  = (period == -1 ? periodicStatistic.Count : period + 1);

                for( int j = firstPer; j < lastPer; j++ )
                {
                    currentRow = this.netFlexGridPeriodicStatistics.Rows[j + this.netFlexGridPeriodicStatistics.Rows.Fixed];

                    statData     = periodicStatistic[j];

                    // Column 1 is the total amount column added first by InitTable. It receives
                    // the period total converted from kilos to the current weight unit.
                    currentRow[1] = ModelData.Settings.Convert2TonneFromKilos(statData.TotalAmount);

                    for( i = 0; i < statData.AmountPerArea.Count; i++ )
                    {
                        areaInfo = statData.AmountPerArea[i];

                        if( areaInfo.Val > 0 )
                        {
                            // Looks for an existing column with the same area and info type. If
                            // the loop runs to the end without a match, col equals Cols.Count, and
                            // that is the sign to create a column.
                            for( col = 1; col < this.netFlexGridPeriodicStatistics.Cols.Count; col++ )
                            {
                                info = (ColumnInfo)netFlexGridPeriodicStatistics.Cols[col].UserData;
                                if( info != null && info.MineArea == areaInfo.Area && info.Value == (int)areaInfo.InfoType )
                                {
                                    currentRow[col] = this.ModelData.Settings.Convert2TonneFromKilos(areaInfo.Val);
                                    break;
                                }
                            }

                            if( col == this.netFlexGridPeriodicStatistics.Cols.Count )
                            {
                                // New production-area columns are inserted just before Costs, so
                                // they sit between the total column and the costs. Rows printed
                                // before the column existed keep an empty cell in it.
                                addedColumn = netFlexGridPeriodicStatistics.Cols.Insert(this.netFlexGridPeriodicStatistics.Cols["Costs"].SafeIndex);
                                addedColumn.Format = "N0";
                                addedColumn.UserData = new ColumnInfo(areaInfo.Area, (int)areaInfo.InfoType);
                                addedColumn.Caption  = string.Format("Area {0}", areaInfo.Area);
                                addedColumn[currentRow.SafeIndex] = (int)(this.ModelData.Settings.Convert2TonneFromKilos(areaInfo.Val));
                            }
                        }
                    }

                    // A period with no face entries shows 0 average locations.
                    if(statData.AverageHeadings.Count == 0)
                        currentRow["AverageLocations"] = 0;
                    else
                    {
                        currentRow["AverageLocations"] = statData.AverageHeadingsForAllAreas; // Arithmetic average
                        int averageCol = this.netFlexGridPeriodicStatistics.Cols["AverageLocations"].SafeIndex;

                        for( i = 0; i < statData.AverageHeadings.Count; i++ )
                        {
                            areaInfo = statData.AverageHeadings[i];

                            if( areaInfo.Val > 0 )
                            {
                                // The search starts at AverageLocations, so face columns are
                                // matched only among the columns from there onward.
                                // Production-area columns for the same area number lie to the left
                                // and are not matched.
                                for( col = averageCol; col < this.netFlexGridPeriodicStatistics.Cols.Count; col++ )
                                {
                                    info = (ColumnInfo)netFlexGridPeriodicStatistics.Cols[col].UserData;
                                    if( info != null && info.MineArea == areaInfo.Area && info.Value == (int)areaInfo.InfoType )
                                    {
                                        currentRow[col] = areaInfo.Val;
                                        break;
                                    }
                                }

                                if( col == this.netFlexGridPeriodicStatistics.Cols.Count )
                                {
                                    addedColumn = netFlexGridPeriodicStatistics.Cols.Insert(this.netFlexGridPeriodicStatistics.Cols["TonKm"].SafeIndex);
                                    addedColumn.Format = "N0";
                                    addedColumn.UserData = new ColumnInfo(areaInfo.Area, (int)areaInfo.InfoType);
                                    addedColumn.Caption  = string.Format("Area {0}", areaInfo.Area);
                                    addedColumn[currentRow.SafeIndex] = (int)areaInfo.Val;
                                }
                            }
                        }
                    }


					// Total cost goes into the Costs column by name. Ton-km is converted from
					// metric tonne-km into the current unit system before it is shown.
					currentRow["Costs"] = statData.TotalCost;

                    int tonkmColumn = this.netFlexGridPeriodicStatistics.Cols["Tonkm"].SafeIndex;
                    currentRow[tonkmColumn] = this.ModelData.Settings.Convert2TonneDistanceFromMetricTonneKm(statData.TonKm);
				}
            }
            else
                this.netChartStatistics.Visible = false;
		}
        
        /// <summary>
        /// Keeps ore columns first, in ascending area order, followed by waste columns in ascending
        /// area order. In this layout every column after the row header carries a ColumnInfo, and
        /// the scans read those tags directly. Each new column gets the ore or waste text in header
        /// row 0 and "Area n" in header row 1, and the merged row 0 then shows one header over each
        /// group. An empty list hides the chart.
        /// </summary>
        private void PrintBlastedAmountStatistics(List<StatisticsData4DevAndProd> periodicStatistic, int period)
        {
            AreaInfoForStatistics areaInfo = null;
            if( periodicStatistic.Count > 0 )
            {
                int i = 0;
                int col = 0;
                StatisticsData4DevAndProd statData = null;
                Row currentRow       = null;
                ColumnInfo info        = null;
                Column blastedAreaCol  = null;
                int   firstWasteCol    = -1;
                bool  colAdded;
                int firstPer = (period == -1 ? 0 : period);
                int lastPer  = (period == -1 ? periodicStatistic.Count : period + 1);

                for( int j = firstPer; j < lastPer; j++ )
                {
                    currentRow = this.netFlexGridPeriodicStatistics.Rows[j + this.netFlexGridPeriodicStatistics.Rows.Fixed];

                    statData   = periodicStatistic[j];
                    colAdded = false;

                    for( i = 0; i < statData.AmountPerArea.Count; i++ )
                    {
                        areaInfo = statData.AmountPerArea[i];

                        if( areaInfo.Val > 0 )
						{
                            colAdded = false;
                            // The scan stops at the first column that is not an ore column or that
                            // belongs to a larger area. col then marks the insert position that
                            // keeps the order. For example, with ore columns for areas 2 and 5,
                            // area 3 stops at the area 5 column and is inserted before it.
                            for( col = 1; col < this.netFlexGridPeriodicStatistics.Cols.Count; col++ )
                            {
                                info = (ColumnInfo)netFlexGridPeriodicStatistics.Cols[col].UserData;
                                if( info.Value != (int)AreaInfoForStatistics.InfoTypeEnum.BlastedOre ||
                                    info.MineArea > areaInfo.Area )
                                {
                                    break;
                                }

                                if( info != null && info.MineArea == areaInfo.Area && info.Value == (int)areaInfo.InfoType )
                                {
                                    currentRow[col] = this.ModelData.Settings.Convert2TonneFromKilos(areaInfo.Val);
                                    colAdded = true;
                                    break;
                                }
                            }

                            if( !colAdded )
                            {
                                // When the scan reached the end, the new column is appended.
                                // Otherwise it is inserted at the stop position.
                                if( col < this.netFlexGridPeriodicStatistics.Cols.Count )
                                    blastedAreaCol = netFlexGridPeriodicStatistics.Cols.Insert(col);
                                else
                                    blastedAreaCol = netFlexGridPeriodicStatistics.Cols.Add();

                                blastedAreaCol.Format = "N0";
                                blastedAreaCol.UserData = new ColumnInfo(areaInfo.Area, (int)areaInfo.InfoType);
                                blastedAreaCol.Caption  = string.Format(MineSim.OutputProductionPeriodicStatisticsForm_BlastedOre_Text, ModelData.Settings.WeightUnitStringTonne);
                                blastedAreaCol[1]  = string.Format("Area {0}", areaInfo.Area);
                                blastedAreaCol[currentRow.SafeIndex] = (int)(this.ModelData.Settings.Convert2TonneFromKilos(areaInfo.Val));
                            }
                        }
					}

                    // waste
                    for( col = 1; col < this.netFlexGridPeriodicStatistics.Cols.Count; col++ )
                    {
                        // Finds where the waste group begins. When no waste column exists yet,
                        // firstWasteCol becomes the column count, so new waste columns are
                        // appended after all ore columns.
                        info = (ColumnInfo)netFlexGridPeriodicStatistics.Cols[col].UserData;
                        if( info.Value == (int)AreaInfoForStatistics.InfoTypeEnum.BlastedWaste )
                        {
                            firstWasteCol = col;
                            break;
                        }
                    }

                    if( firstWasteCol == -1 )
                        firstWasteCol = this.netFlexGridPeriodicStatistics.Cols.Count;

                    // waste"s area amounts
                    for( i = 0; i < statData.AverageHeadings.Count; i++ )
                    {
                        areaInfo = statData.AverageHeadings[i];

                        if( areaInfo.Val > 0 )
                        {
                            colAdded = false;
                            // Like the ore scan, this stops at the first waste column with a
                            // larger area and inserts the new area there, keeping the waste group
                            // sorted.
                            for( col = firstWasteCol; col < this.netFlexGridPeriodicStatistics.Cols.Count; col++ )
                            {
                                info = (ColumnInfo)netFlexGridPeriodicStatistics.Cols[col].UserData;
                                if( info.MineArea > areaInfo.Area )
                                {
                                    break;
                                }

                                if( info != null && info.MineArea == areaInfo.Area && info.Value == (int)areaInfo.InfoType )
                                {
                                    currentRow[col] = this.ModelData.Settings.Convert2TonneFromKilos(areaInfo.Val);
                                    colAdded = true;
                                    break;
                                }
                            }

                            if( !colAdded )
                            {
                                if( col < this.netFlexGridPeriodicStatistics.Cols.Count )
                                    blastedAreaCol = netFlexGridPeriodicStatistics.Cols.Insert(col);
                                else
                                    blastedAreaCol = netFlexGridPeriodicStatistics.Cols.Add();

                                blastedAreaCol.Format = "N0";
                                blastedAreaCol.UserData = new ColumnInfo(areaInfo.Area, (int)areaInfo.InfoType);
                                blastedAreaCol.Caption  = string.Format(MineSim.OutputProductionPeriodicStatisticsForm_BlastedWaste_Text, ModelData.Settings.WeightUnitStringTonne);
                                blastedAreaCol[1]  = string.Format("Area {0}", areaInfo.Area);
                                blastedAreaCol[currentRow.SafeIndex] = (int)(this.ModelData.Settings.Convert2TonneFromKilos(areaInfo.Val));
                            }
                        }
                    }
                }
            }
            else
                this.netChartStatistics.Visible = false;
        }

        /// <summary>
        /// Cuts the grid back to its fixed rows, clears the x-axis labels, and adds one row per
        /// report period. The row caption comes from DateUtil for the report length. The chart
        /// label is placed at period + 1 to match the x values 1 to n used in PrintChart.
        /// </summary>
        private void CreatePeriodRows()
        {
            this.netFlexGridPeriodicStatistics.Rows.Count = 2;

            if( this.ModelData.Results != null && this.ModelData.Results.Settings != null )
            {
                DateTime startDate;
                string   text = null;
                Row row       = null;

                this.netChartStatistics.ChartArea.AxisX.ValueLabels.Clear();

                for( int period = 0; period < this.ModelData.Results.ReportPeriods; period++ )
                {
                    row = this.netFlexGridPeriodicStatistics.Rows.Add();
                  
                    startDate = this.ModelData.Results.PeriodStartDates[period];
                    text      = DateUtil.GetPeriodCaption(this.ModelData.Results.ReportLength, startDate, MainForm.culture);

                    row.Caption = text;
                    this.netChartStatistics.ChartArea.AxisX.ValueLabels.Add( period + 1, text );
                }
            }
        }

        /// <summary>
        /// Plots one point per period at x = 1 to n. Group0 shows the main amount and Group1 the
        /// second series. An empty list hides the chart.
        /// </summary>
        private void PrintChart(List<StatisticsData4DevAndProd> periodicStatistic)
        {
            ColumnInfo info = null;
            int i, col;

            int[] y1Statistics = null;
            int NumberOfPeriods = periodicStatistic.Count;
            y1Statistics = new int[NumberOfPeriods];

            double[] resultsMainY  = null;
            double[] resultsSecondY = null;
            resultsMainY  = new double[NumberOfPeriods];
            resultsSecondY = new double[NumberOfPeriods];

            if( periodicStatistic != null && periodicStatistic.Count > 0 )
            {
                for( i = 0; i < periodicStatistic.Count; i++ )
                    y1Statistics[i] = i + 1;

                switch(this.StatisticType)
                {
                    case StatisticsTypeInfo.StatisticsTypeEnum.ProducedAmount:
                        netChartStatistics.ChartArea.AxisY.Text = string.Format(MineSim.OutputProductionPeriodicStatisticsForm_Production_Text, this.ModelData.Settings.WeightUnitStringTonne);
                        netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Label = "Produced amount";
                        netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Label = "Avg production locations";

                        // In production mode the Active flag of each tagged column decides whether
                        // its area is counted in the chart. Dictionary.Add throws on a duplicate
                        // area, so this relies on there being one production column and one face
                        // column per area.
                        Dictionary<int, bool> productionAreasToAdd = new Dictionary<int, bool>();
                        Dictionary<int, bool> averageAreasToAdd    = new Dictionary<int, bool>();
                        for( col = 1; col < this.netFlexGridPeriodicStatistics.Cols.Count; col++ )
                        {
                            if( netFlexGridPeriodicStatistics.Cols[col].UserData != null )
                            {
                                info = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[col].UserData;
                                AreaInfoForStatistics.InfoTypeEnum type = (AreaInfoForStatistics.InfoTypeEnum)info.Value;
                                switch( type )
                                {
                                    case AreaInfoForStatistics.InfoTypeEnum.ProducedAmount:
                                    productionAreasToAdd.Add(info.MineArea, info.Active);
                                    break;

                                    case AreaInfoForStatistics.InfoTypeEnum.Faces:
                                    averageAreasToAdd.Add(info.MineArea, info.Active);
                                    break;
                                }
                            }
                        }

                        // resultsMainY sums the converted area amounts for each period.
                        // resultsSecondY sums the per-day face averages of the areas that are
                        // included.
                        for( i = 0; i < periodicStatistic.Count; i++ )
                        {
                            for( col = 0; col < periodicStatistic[i].AmountPerArea.Count; col++ )
                            {
                                // The production chart sums only the checked area columns, so it
                                // can differ from the total column in the grid. An area without a
                                // column yet (no amount, or a period not printed yet) counts as
                                // checked, as its new column will be.
                                if( !productionAreasToAdd.ContainsKey(periodicStatistic[i].AmountPerArea[col].Area) || productionAreasToAdd[periodicStatistic[i].AmountPerArea[col].Area] )
                                    resultsMainY[i] += this.ModelData.Results.Settings.Convert2TonneFromKilos(periodicStatistic[i].AmountPerArea[col].Val);
                            }

                            // Face areas follow the same rule as production areas: an area counts
                            // unless its column exists and is unchecked.
                            for( col = 0; col < periodicStatistic[i].AverageHeadings.Count; col++ )
                            {
                                if( !averageAreasToAdd.ContainsKey(periodicStatistic[i].AverageHeadings[col].Area) || averageAreasToAdd[periodicStatistic[i].AverageHeadings[col].Area] )
                                    resultsSecondY[i] += periodicStatistic[i].AverageHeadings[col].Val;
                            }
                        }

                        this.netChartStatistics.Visible = true;
                        netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(y1Statistics);
                        netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(resultsMainY);
                        netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].X.CopyDataIn(y1Statistics);
                        netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Y.CopyDataIn(resultsSecondY);
                        // The extra 0.2 on the axis maximum leaves a small margin to the right of
                        // the last point.
                        this.netChartStatistics.ChartArea.AxisX.Max = y1Statistics.Length + 0.2;

                        break;

                    case StatisticsTypeInfo.StatisticsTypeEnum.BlastedAmount:
                        netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Label = "Blasted ore";
                        netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Label = "Blasted waste";

                        // The blasted series use the ore and waste totals directly and do not
                        // depend on any column check box.
                        for( i = 0; i < periodicStatistic.Count; i++ )
                        {
                            resultsMainY [i] += this.ModelData.Results.Settings.Convert2TonneFromKilos(periodicStatistic[i].TotalAmount  );
                            resultsSecondY[i] += this.ModelData.Results.Settings.Convert2TonneFromKilos(periodicStatistic[i].TotalAmount2 );
                        }

                        this.netChartStatistics.Visible = true;
                        netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(y1Statistics);
                        netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(resultsMainY);
                        netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].X.CopyDataIn(y1Statistics);
                        netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Y.CopyDataIn(resultsSecondY);
                        this.netChartStatistics.ChartArea.AxisX.Max = y1Statistics.Length + 0.2;
                        break;
                }
            }
            else
                this.netChartStatistics.Visible = false;
        }
       
        /// <summary>
        /// Only the production layout has a Costs column. Its caption is formatted with the current
        /// currency, so this also runs after a currency change.
        /// </summary>
        private void SetCostCaptions()
        {
            switch(this.StatisticType)
            {
                case StatisticsTypeInfo.StatisticsTypeEnum.ProducedAmount:
                    netFlexGridPeriodicStatistics.Cols["Costs"].Caption = string.Format(MineSim.OutputPeriodicStatisticsForm_TotalCosts_Text, this.ModelData.Settings.Currency);
                    break;
            }
        }

        /// <summary>
        /// Appends one grid row and one chart label for the period and returns the row. It returns
        /// null, and adds nothing, when there are no results or no result settings. The period must
        /// be a valid index into PeriodStartDates.
        /// </summary>
        private Row AddPeriod(int period)
        {
            Row row = null;
            if( this.ModelData.Results != null && this.ModelData.Results.Settings != null )
            {
                DateTime startDate = this.ModelData.Results.PeriodStartDates[period];
                string   text      = null;
                row = this.netFlexGridPeriodicStatistics.Rows.Add();
                
                text      = DateUtil.GetPeriodCaption(this.ModelData.Results.ReportLength, startDate, MainForm.culture);
                row.Caption = text;
                this.netChartStatistics.ChartArea.AxisX.ValueLabels.Add( period + 1, text );
            }

            return row;
        }

        /// <summary>
        /// The grid may use half of the panel height below its top, less a 16-pixel margin, and the
        /// panel width less its left margin on both sides. For example, a client height of 488 with
        /// the grid top at 40 gives (488 - 56) / 2 = 216. The chart is placed 8 pixels below the
        /// grid and fills the rest of the panel except 16 pixels at the bottom.
        /// </summary>
        private void SetSizes()
        {
            Size newSize2 = this.panelMain2.ClientSize;
            newSize2.Height -= this.netFlexGridPeriodicStatistics.Top + 16;
            newSize2.Height /= 2;
            newSize2.Width -= 2 * this.netFlexGridPeriodicStatistics.Left;

            this.netFlexGridPeriodicStatistics.SetMaximumSize(newSize2);
            netFlexGridPeriodicStatistics.OnRowColChanged(0);

            netChartStatistics.Top   = netFlexGridPeriodicStatistics.Bottom + 8;
            netChartStatistics.Height = this.panelMain2.Height - netChartStatistics.Top - 16;
        }

        /// <summary>
        /// Sorts by ascending area through subtraction. For example, areas 5 and 2 give 3, so area
        /// 2 comes first.
        /// </summary>
        private int AreaComparer(AreaInfoForStatistics ai1, AreaInfoForStatistics ai2)
        {
            return ai1.Area - ai2.Area;
        }

        /// <summary>
        /// Removes the Total row left by an earlier pass before new subtotals are added, so
        /// repeated calls do not pile up total rows. The search runs from the bottom and finds the
        /// row by its UserData tag.
        /// </summary>
        private void PrintSummaryRow()
        {
            if( SummaryRowAdded )
            {
                for( int i = netFlexGridPeriodicStatistics.Rows.Count - 1; i > 2; i-- )
                {
                    if( netFlexGridPeriodicStatistics.Rows[i].UserData != null )
                    {
                        try
                        {
                            string rowLabel = (string)netFlexGridPeriodicStatistics.Rows[i].UserData;
                            if( rowLabel == "Total" )
                            {
                                netFlexGridPeriodicStatistics.Rows.Remove(i);
                                break;
                            }
                        }
                        catch
                        {}
                    }
                }
            }

            // Needs at least one data row. The sum is made over all rows (no grouping column) for
            // each column from 1 onward.
            if( netFlexGridPeriodicStatistics.Rows.Count > 2 )
            {
                for( int col = 1; col < netFlexGridPeriodicStatistics.Cols.Count; col++ )
                {
                    netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Sum, -1, -1, col, "Total");
                }

                // If the total row did not end up last, the row at index 2, the first row after
                // the fixed rows, is moved to the end and given the Total caption.
                if( netFlexGridPeriodicStatistics.Rows[netFlexGridPeriodicStatistics.Rows.Count - 1].Caption != "Total" )
                {
                    netFlexGridPeriodicStatistics.Rows.Move(2, netFlexGridPeriodicStatistics.Rows.Count - 1);
                    netFlexGridPeriodicStatistics.Rows[netFlexGridPeriodicStatistics.Rows.Count - 1].Caption = "Total";
                }

                // Tags the row so the next call can find and remove it.
                netFlexGridPeriodicStatistics.Rows[netFlexGridPeriodicStatistics.Rows.Count - 1].UserData = "Total";


                netFlexGridPeriodicStatistics.AutoSizeCols();
                netFlexGridPeriodicStatistics.OnRowColChanged(0);
            }

            SummaryRowAdded = true;
        }

     
        /// <summary>
        /// Runs LoadData through Invoke, on the thread that owns the control, passing null as the
        /// model data. Any failure of the invoke only prints a message to the console.
        /// </summary>
        private void DataStorage_NewOutputEvent()
        {
            try
            {
                object[] param = new object[]{null};
                SubScreenBase.LoadDelegate method = new SubScreenBase.LoadDelegate(this.LoadData);
                this.Invoke(method, param);
            }
            catch
            {
                System.Console.WriteLine("Error in invoke for periodic statistics");
            }
        }

        /// <summary>
        /// Re-runs Init and LoadData so captions, unit strings and converted values all follow the
        /// new unit system.
        /// </summary>
        private void GlobalSettings_AfterUnitSystemChangedEvent()
        {
            this.Init(ModelData);
            this.LoadData(ModelData);
        }

        private void panelMain_Resize(object sender, System.EventArgs e)
        {
            SetSizes();
        }

        /// <summary>
        /// For header row 1 of any tagged area column, the cell is drawn normally first and a 12 by
        /// 12 check box is then drawn on top, checked when the column's Active flag is set. The box
        /// is centred when the cell is wider than 12. For example, a cell at left 100 with width 60
        /// puts the box at 124. Setting Handled stops the grid from drawing over it.
        /// </summary>
        private void netFlexGridPeriodicStatistics_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if( e.Row == 1 )
            {
                e.DrawCell();

                object userData = this.netFlexGridPeriodicStatistics.Cols[e.Col].UserData;
                if( userData != null )
                {
                    ColumnInfo info = (ColumnInfo)userData;

                    Rectangle r = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
                    int left = r.Left;
                    if( r.Width > 12 )
                        left = r.Left + (r.Width / 2) - 6;

                    ControlPaint.DrawCheckBox(e.Graphics, left, r.Top + 1, 12, 12, ( info.Active ? ButtonState.Checked : ButtonState.Normal) );
                    e.Handled = true;
                }
            }
        }
          
        private void netFlexGridPeriodicStatistics_MouseUp(object sender, MouseEventArgs e)
        {
            int row = netFlexGridPeriodicStatistics.MouseRow;
        }

        /// <summary>
        /// Only the Costs caption depends on the currency, so nothing is recalculated.
        /// </summary>
        private void GlobalSettings_CurrencyChangedEvent()
        {
            SetCostCaptions();
        }
   
        /// <summary>
        /// Rebuilds the grid for the chosen type from the lists already computed, without
        /// recalculating. InitTable cuts the grid back to its fixed rows, so periods 0 to
        /// LastReceivedPeriodData are added again in order, and PrintData(i) finds each one at row
        /// i + 2. For example, LastReceivedPeriodData 3 gives four rows.
        /// </summary>
        private void comboBoxStatisticsType_SelectedIndexChanged(object sender, EventArgs e)
        {
            StatisticsTypeInfo info = (StatisticsTypeInfo)comboBoxStatisticsType.SelectedItem;
            if( info != null )
            {
                this.StatisticType = info.StatisticsType;
                this.InitTable(info.StatisticsType);

                int count = LastReceivedPeriodData;
                for( int i = 0; i < count + 1; i++ )
                {
                    AddPeriod(i);
                    PrintData(i);
                }

                PrintChart();
                PrintSummaryRow();

                netFlexGridPeriodicStatistics.AutoSizeCols();

                netFlexGridPeriodicStatistics.OnRowColChanged(0);
            }

        }

        /// <summary>
        /// Creates and lays out the controls, with column, style and chart settings loaded from the
        /// form's resources. Rows.Fixed = 2 sets up the two header rows that the row index j +
        /// Rows.Fixed relies on. The method also wires the owner-draw, mouse, resize and combo
        /// selection handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputProductionStatisticsForm));
            this.netFlexGridPeriodicStatistics = new NETFlexGrid.NETFlexGrid();
            this.labelTotalPeriodicStatisticsCaption = new System.Windows.Forms.Label();
            this.panelMain2 = new ExtendedPanel.ExtendedPanel();
            this.comboBoxStatisticsType = new System.Windows.Forms.ComboBox();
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
            this.netFlexGridPeriodicStatistics.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndRowHeaders;
            this.netFlexGridPeriodicStatistics.ColumnInfo = resources.GetString("netFlexGridPeriodicStatistics.ColumnInfo");
            this.netFlexGridPeriodicStatistics.EnableContextMenu = true;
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
            this.netFlexGridPeriodicStatistics.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridPeriodicStatistics_OwnerDrawCell);
            this.netFlexGridPeriodicStatistics.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridPeriodicStatistics_MouseUp);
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
            this.panelMain2.Controls.Add(this.comboBoxStatisticsType);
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
            // comboBoxStatisticsType
            // 
            this.comboBoxStatisticsType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStatisticsType.FormattingEnabled = true;
            this.comboBoxStatisticsType.Location = new System.Drawing.Point(198, 14);
            this.comboBoxStatisticsType.Name = "comboBoxStatisticsType";
            this.comboBoxStatisticsType.Size = new System.Drawing.Size(259, 21);
            this.comboBoxStatisticsType.TabIndex = 24;
            this.comboBoxStatisticsType.SelectedIndexChanged += new System.EventHandler(this.comboBoxStatisticsType_SelectedIndexChanged);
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
            // OutputProductionStatisticsForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "OutputProductionStatisticsForm";
            this.Size = new System.Drawing.Size(1024, 520);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).EndInit();
            this.panelMain2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Linear search that returns the first entry with the given area, or null when no entry
        /// has that area.
        /// </summary>
        private AreaInfoForStatistics Find(int area, List<AreaInfoForStatistics> list)
        {
            for( int i = 0; i < list.Count; i++ )
            {
                if( list[i].Area == area )
                    return list[i];
            }

            return null;
        }
    }
}
