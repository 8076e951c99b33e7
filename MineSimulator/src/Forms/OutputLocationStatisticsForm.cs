/*
 * Shows per-period statistics for mine locations in a grid, with one row per report period and a
 * growing set of columns per location. LoadData resets the grid to its two fixed header rows and
 * fixed Location column. It then adds a row for each available period, fills each row through
 * FindOrInsertColumnForLocation, which keeps each location's columns together in name order, and
 * appends a Total row. ProcessDataRequired appends rows for newly arrived periods through
 * PrintData, which branches on the StatisticType chosen in the combo box. It also refills the area
 * filter and rebuilds the Total row. The SummaryRowAdded flag tells PrintSummaryRow whether an old
 * Total row must be removed first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ExtendedPanel;
using MineSimulator.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Forms
{
    /// <summary>
    /// Output sub screen shown as a tab page; the grid layout depends on the designer giving it two
    /// fixed header rows (location caption, value-type caption) and one fixed Location column.
    /// </summary>
    public class OutputLocationStatisticsForm : SubScreenBase
    {
        /// <summary>
        /// Item type for the area filter combo box; the combo displays the ToString text, and Area
        /// 0 stands for all areas.
        /// </summary>
        public class AreaInfoForGui
        {
            public int Area;

            public AreaInfoForGui(int area)
            {
                this.Area = area;
            }

            public override string ToString()
            {
                // ProcessDataRequired always adds the Area 0 item first, so "All" heads the list.
                if (Area != 0)
                    return "Area " + Area.ToString();
                else
                    return "All";

            }
        }

        private Label labelInfo;
        private RadioButton radioButtonSummaryGrid;
        private RadioButton radioButtonNormalGrid;
        private ComboBox comboBoxStatisticsType;
        /// <summary>
        /// Holds the grid's designer size, captured in Init before any resize logic runs.
        /// </summary>
        private Size maxSize = Size.Empty;
        /// <summary>
        /// True once PrintSummaryRow has run, so the next call first looks for and removes the
        /// previous Total row; LoadData clears it because it truncates the grid anyway.
        /// </summary>
        private bool SummaryRowAdded = false;
        /// <summary>
        /// Backing table for the summary grid mode: filled by CreateSummaryTableData, bound as
        /// DataSource when the summary radio button is checked, and re-sorted after a column drag.
        /// </summary>
        private DataTable SummaryData = new DataTable();
        private Label labelAreaFilter;
        private ComboBox comboBoxAreaFilter;
        private NETFlexGrid.NETFlexGrid netFlexGridPeriodicStatistics;
        private Label labelLocationPeriodicStatisticsCaption;
        private ExtendedPanel.ExtendedPanel panelMain2;
        private IContainer components;

        /// <summary>
        /// Set from the statistics type combo; PrintData adds rows only for ReceivedProduced and
        /// VehiclePassages, so other values add nothing.
        /// </summary>
        private StatisticsTypeInfo.StatisticsTypeEnum StatisticType;

        //Constructor used when this screen is active, and when initialized from startup.
        public OutputLocationStatisticsForm(ModelDataHolder modelData)
            : base(FormTypeEnum.OutputLocStatistics)
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Marks this as an output sub screen shown in tab page mode; these are fields of the
            // base class.
            base.subScreenType = SubScreenTypeEnum.Out;
            this.mode = SubScreenModeEnum.TabPage;

            // Must follow InitializeComponent because Init fills the combo box and styles the grid
            // that it creates.
            Init();

            // Subscribes to unit system changes on the model and builds the full grid for all
            // available periods.
            this.LoadData(modelData);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only a managed Dispose call releases the designer's component container; the base
            // class then releases the control itself.
            if (disposing)
            {
                if (components != null)
                {

                    components.Dispose();

                }
            }
            base.Dispose(disposing);
        }


        #region Control handling
        /// <summary>
        /// Applies the screen caption and the colors from DataStorage, fills the statistics type
        /// choices, and sets the colors of the grid's grand total and subtotal styles. It runs from
        /// the constructor and again after every unit system change.
        /// </summary>
        private void Init()
        {
            this.formName = MineSim.OutputLocationStatisticsForm_Text;
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelMain2.BackColor = DataStorage.Instance.FrameBackgroundColor;
            StatisticsTypeInfo lStsInfo;

            // Init runs again on unit changes, so the three types are added only while the list is
            // empty, to avoid duplicates.
            if (this.comboBoxStatisticsType.Items.Count == 0)
            {
                lStsInfo = new StatisticsTypeInfo(StatisticsTypeInfo.StatisticsTypeEnum.ReceivedProduced);
                this.comboBoxStatisticsType.Items.Add(lStsInfo);
                lStsInfo = new StatisticsTypeInfo(StatisticsTypeInfo.StatisticsTypeEnum.TimeFull);
                this.comboBoxStatisticsType.Items.Add(lStsInfo);
                lStsInfo = new StatisticsTypeInfo(StatisticsTypeInfo.StatisticsTypeEnum.VehiclePassages);
                this.comboBoxStatisticsType.Items.Add(lStsInfo);
            }


            // On the first run this moves the selection from none to the first type, which raises
            // comboBoxStatisticsType_SelectedIndexChanged and sets StatisticType.
            comboBoxStatisticsType.SelectedIndex = 0;
            this.maxSize = this.netFlexGridPeriodicStatistics.Size;

            CellStyle lStyle;

            lStyle = this.netFlexGridPeriodicStatistics.Styles[CellStyleEnum.GrandTotal];
            lStyle.BackColor = Color.Black;
            lStyle.ForeColor = Color.White;

            lStyle = this.netFlexGridPeriodicStatistics.Styles[CellStyleEnum.Subtotal0];
            lStyle.BackColor = Color.Gold;
            lStyle.ForeColor = Color.Black;

            lStyle = this.netFlexGridPeriodicStatistics.Styles[CellStyleEnum.Subtotal1];
            lStyle.BackColor = Color.Khaki;
            lStyle.ForeColor = Color.Black;

            lStyle = this.netFlexGridPeriodicStatistics.Styles[CellStyleEnum.Subtotal2];
            lStyle.BackColor = Color.LightGoldenrodYellow;
            lStyle.ForeColor = Color.Black;
        }

        #endregion Control handling

        #region Printing

        /// <summary>
        /// Rebuilds the whole grid from the given model. Rows are created before values are
        /// written, because PrintPeriodicStatistics writes period i into row Rows.Fixed + i.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            // Detaches the handler from the model about to be replaced, so it is neither left on
            // the old model nor attached twice to the same one.
            if (this.ModelData != null)
                this.ModelData.AfterUnitSystemChangedEvent -= new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
            base.LoadData(modelData);
            this.ModelData.AfterUnitSystemChangedEvent += new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
            try
            {
                // Truncates to the two fixed header rows and the single fixed Location column,
                // which drops every location column and period row.
                this.netFlexGridPeriodicStatistics.Rows.Count = 2;
                this.netFlexGridPeriodicStatistics.Cols.Count = 1;
                // The Total row has just been removed with the other rows, so PrintSummaryRow must
                // not search for it.
                this.SummaryRowAdded = false;
                this.CreatePeriodRows();
                this.PrintPeriodicStatistics();

                // More than one column means at least one location column was inserted; otherwise
                // the grid is hidden and labelInfo shows its "no statistics" text instead.
                if (this.netFlexGridPeriodicStatistics.Cols.Count > 1)
                {
                    this.netFlexGridPeriodicStatistics.AllowMerging = AllowMergingEnum.FixedOnly;
                    this.netFlexGridPeriodicStatistics.Visible = true;
                    labelInfo.Visible = false;
                }
                else
                {
                    this.netFlexGridPeriodicStatistics.Visible = false;
                    labelInfo.Visible = true;
                }

                // The Total row is added only after all period rows are filled, so its sums cover
                // every period.
                PrintSummaryRow();
                this.netFlexGridPeriodicStatistics.AutoSizeCols();
                this.netFlexGridPeriodicStatistics.OnRowColChanged(0);
                this.panelMain_Resize(null, null);


            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Handles periods that arrived since the last pass, from UnprocessedDataFromPeriod through
        /// LastReceivedPeriodData inclusive. Each period appends one row through PrintData before
        /// the Total row is rebuilt.
        /// </summary>
        protected override void ProcessDataRequired()
        {
            try
            {
                for (int lPeriod = this.UnprocessedDataFromPeriod; lPeriod <= this.LastReceivedPeriodData; lPeriod++)
                {
                    PrintData(lPeriod);
                }

                // A pass starting at period 0 is a fresh run, so the area filter is rebuilt from
                // the layout's unique areas. The previous choice is kept when its area still
                // exists. Example: with "Area 3" selected and areas [1, 3], the items become All,
                // Area 1, Area 3, and index 2 is reselected.
                if (UnprocessedDataFromPeriod == 0)
                {
                    //comboBoxAreaFilter
                    AreaInfoForGui lSelectedAfgui = (AreaInfoForGui)this.comboBoxAreaFilter.SelectedItem;
                    comboBoxAreaFilter.Items.Clear();

                    List<int> lAreas = this.ModelData.Results.Layout.GetUniqueAreas();
                    AreaInfoForGui lAfgui = new AreaInfoForGui(0);
                    comboBoxAreaFilter.Items.Add(lAfgui);
                    if (lAreas != null)
                    {
                        for (int i = 0; i < lAreas.Count; i++)
                        {
                            comboBoxAreaFilter.Items.Add(new AreaInfoForGui(lAreas[i]));
                            if (lSelectedAfgui != null && lSelectedAfgui.Area == lAreas[i])
                                this.comboBoxAreaFilter.SelectedIndex = this.comboBoxAreaFilter.Items.Count - 1;
                        }
                    }

                    // Falls back to "All" when nothing was selected before or the previous area no
                    // longer exists.
                    if (this.comboBoxAreaFilter.SelectedIndex < 0)
                        this.comboBoxAreaFilter.SelectedIndex = 0;
                }

                // Removes the old Total row, if any, and adds a new one below the newly appended
                // period rows.
                PrintSummaryRow();
                this.netFlexGridPeriodicStatistics.AutoSizeCols();
                this.netFlexGridPeriodicStatistics.OnRowColChanged(0);
                this.panelMain_Resize(null, null);
            }
            catch (Exception)
            {
            }

            // Sits outside the try, so the base class is informed even when printing failed.
            base.ProcessDataRequired();
        }

        /// <summary>
        /// Each of the three known statistics types resets the grid to its fixed rows and fixed
        /// column; any other value leaves the grid as it is.
        /// </summary>
        private void InitTable(StatisticsTypeInfo.StatisticsTypeEnum statType)
        {
            switch (statType)
            {
                case StatisticsTypeInfo.StatisticsTypeEnum.ReceivedProduced:
                case StatisticsTypeInfo.StatisticsTypeEnum.TimeFull:
                case StatisticsTypeInfo.StatisticsTypeEnum.VehiclePassages:
                    this.netFlexGridPeriodicStatistics.Rows.Count = 2;
                    this.netFlexGridPeriodicStatistics.Cols.Count = 1;
                    this.netFlexGridPeriodicStatistics.AllowMerging = AllowMergingEnum.FixedOnly;
                    break;
            }
        }

        /// <summary>
        /// Truncates to the fixed rows and appends one captioned row per available report period.
        /// Period i ends up at row 2 + i, the index PrintPeriodicStatistics writes to.
        /// </summary>
        private void CreatePeriodRows()
        {
            this.netFlexGridPeriodicStatistics.Rows.Count = 2;

            if (this.ModelData.Results != null && this.ModelData.Results.Settings != null)
            {
                DateTime lSimStartDate = this.ModelData.Results.Settings.SimStartDate;
                for (int i = 0; i < this.ReportPeriodsAvailable; i++)
                {
                    this.AddPeriod(i);
                }
            }

        }

        /// <summary>
        /// Appends one row whose caption is built from the period's start date and the report
        /// length. It returns null without adding a row when the results or their settings are
        /// missing.
        /// </summary>
        private Row AddPeriod(int period)
        {
            if (this.ModelData.Results != null && this.ModelData.Results.Settings != null)
            {
                DateTime lSimStartDate = this.ModelData.Results.PeriodStartDates[period];
                string lCaption = null;
                Row lPeriodRow = null;

                //Create periodic table
                    lPeriodRow = this.netFlexGridPeriodicStatistics.Rows.Add();

                    lCaption = DateUtil.GetPeriodCaption(this.ModelData.Results.ReportLength, lSimStartDate, MainForm.culture);

                    lPeriodRow.Caption = lCaption;

                    return lPeriodRow;
            }
            return null;
        }


        /// <summary>
        /// Fills the received/produced values of every available period into rows that already
        /// exist. Errors are written to the console instead of being raised.
        /// </summary>
        private void PrintPeriodicStatistics()
        {
            try
            {
                if (this.ModelData.Results != null && this.ModelData.Results.Settings != null)
                {
                    for (int i = 0; i < this.ReportPeriodsAvailable; i++)
                    {
                        this.PrintReceivedProducedStatistics(i, this.netFlexGridPeriodicStatistics.Rows.Fixed + i);
                    }
                }
                this.netFlexGridPeriodicStatistics.AutoSizeCols();
                this.netFlexGridPeriodicStatistics.OnRowColChanged(0);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Writes one period's amounts into row rowNr, for the layout's possible destinations after
        /// the run plus the removed possible destinations. Production types write produced ore and
        /// waste from Amount[0] and Amount[1]. Receiving locations write received ore and waste,
        /// plus the extra values of their type, and backfill from Amount[2]. All amounts are kilos
        /// converted to tonnes; long.MaxValue is shown as the unlimited word.
        /// </summary>
        private void PrintReceivedProducedStatistics(int period, int rowNr)
        {
            List<LocationData> lStatLocations;
            List<LocationData> lPossibleDests, lRemovedDests;
            long lValue;
            Column lCol, lCol2;
            RecipientLocationData lLocationRec;
            string lUnlimitedWord = MineSim.General_UnlimitedWord_Text;
            try
            {
                lCol = null;
                lCol2 = null;
                lLocationRec = null;

                // Without results or a layout there is nothing to print, and the row stays empty.
                if (this.ModelData.Results == null || this.ModelData.Results.Layout == null)
                    return;

                lPossibleDests = this.ModelData.Results.Layout.PossibleDestinationsAfterSimulationRun;

                lRemovedDests = (this.ModelData.Results.Layout.RemovedPossibleDestinations);

                lStatLocations = new List<LocationData>(5);

                if (lPossibleDests != null)
                    lStatLocations.AddRange(lPossibleDests);
                if (lRemovedDests != null)
                    lStatLocations.AddRange(lRemovedDests);

                LocationData lLoc = null;

                lValue = 0;

                #region Printlocations
                if (lStatLocations != null)
                {
                    for (int i = 0; i < lStatLocations.Count; i++)
                    {
                        lLoc = lStatLocations[i];
                        switch (lLoc.LocationSpecificType)
                        {
                            case LocationEnum.PIT:
                            case LocationEnum.PRODCRUSHER:
                            case LocationEnum.VIRTUALPRODLOC:
                                // A production location with no periodic entries gets no columns
                                // at all, because FindOrInsertColumnForLocation applies the same
                                // test.
                                if (lLoc.StatisticPeriodicRecievedKilos == null || lLoc.StatisticPeriodicRecievedKilos.Count <= 0)
                                    break;

                                List<AmountInfo> lStatProduced = lLoc.StatisticPeriodicRecievedKilos;
                                // A period with no entry leaves the cell empty and creates no
                                // column.
                                AmountInfo lProduced = lStatProduced.Find(a => a.Period == period);
                                if (lProduced == null)
                                    break;
                                lCol = this.FindOrInsertColumnForLocation(lLoc, LocationColumnInfo.InfoTypeEnum.ProducedOre);
                                lValue = lProduced.Amount[0];
                                // long.MaxValue marks an unlimited amount; it is printed as a word
                                // rather than converted to tonnes.
                                if (lValue == long.MaxValue)
                                    lCol[rowNr] = lUnlimitedWord;
                                else
                                    lCol[rowNr] = this.ModelData.Settings.Convert2TonneFromKilos(lValue);
                                // The waste column is inserted right after the ore column in the
                                // same block, so it is always the next column.
                                lCol2 = this.netFlexGridPeriodicStatistics.Cols[lCol.SafeIndex + 1];
                                lValue = lProduced.Amount[1];
                                if (lValue == long.MaxValue)
                                    lCol2[rowNr] = lUnlimitedWord;
                                else
                                    lCol2[rowNr] = this.ModelData.Settings.Convert2TonneFromKilos(lProduced.Amount[1]);
                                break;
                            default:
                                // Receiving locations are handled only when they can take rock and
                                // have periodic statistics; backfill is checked separately below.
                                if (lLoc.CanRecieveRock && lLoc.StatisticPeriodicRecievedKilos != null)
                                {
                                    AmountInfo lRec;

                                    List<AmountInfo> lStatRecieved = (lLoc.StatisticPeriodicRecievedKilos);
                                    lRec = lStatRecieved.Find(a => a.Period == period);
                                    if (lRec != null)
                                    {
                                        lCol = this.FindOrInsertColumnForLocation(lLoc, LocationColumnInfo.InfoTypeEnum.ReceiedOre);
                                        lValue = lRec.Amount[0];
                                        if (lValue == long.MaxValue)
                                            lCol[rowNr] = lUnlimitedWord;
                                        else
                                            lCol[rowNr] = this.ModelData.Settings.Convert2TonneFromKilos(lValue); //Convert and round to tonne

                                        // As in the production case, received waste sits in the
                                        // column directly after received ore.
                                        lCol2 = this.netFlexGridPeriodicStatistics.Cols[lCol.SafeIndex + 1];
                                        if (lRec.Amount[1] == long.MaxValue)
                                            lCol2[rowNr] = lUnlimitedWord;
                                        else
                                            lCol2[rowNr] = this.ModelData.Settings.Convert2TonneFromKilos(lRec.Amount[1]); //Convert and round to tonne
                                    }

                                    if (lLoc is SpecialPassLocationData)
                                    {
                                        SpecialPassLocationData lSp = (SpecialPassLocationData)lLoc;
                                        lCol2 = this.FindOrInsertColumnForLocation(lLoc, LocationColumnInfo.InfoTypeEnum.AutoAmount);
                                        // These per-type arrays are indexed directly by period,
                                        // unlike the received lists, which are searched by their
                                        // Period field.
                                        lCol2[rowNr] = this.ModelData.Settings.Convert2TonneFromKilos(lSp.StatisticsAutoEmptyAmount[period]); //Convert and round to tonne

                                        lCol2 = this.FindOrInsertColumnForLocation(lLoc, LocationColumnInfo.InfoTypeEnum.FreeAmount);
                                        lCol2[rowNr] = this.ModelData.Settings.Convert2TonneFromKilos(lSp.StatisticPeriodicFreeAmountKilos[period]); //Convert and round to tonne
                                    }

                                    if (lLoc is TentLocationData)
                                    {
                                        TentLocationData lTent = (TentLocationData)lLoc;
                                        lCol2 = this.FindOrInsertColumnForLocation(lLoc, LocationColumnInfo.InfoTypeEnum.FreeAmount);
                                        lCol2[rowNr] = this.ModelData.Settings.Convert2TonneFromKilos(lTent.StatisticPeriodicFreeAmountKilos[period]); //Convert and round to tonne
                                    }

                                    if (lLoc.LocationSpecificType == LocationEnum.RECEIPIENT)
                                    {
                                        lLocationRec = (RecipientLocationData)lLoc;
                                        // Oversize tonnes are written only for a recipient whose
                                        // screen exists and is enabled; the cell gets the sum of
                                        // every entry in that period's Amount array.
                                        if (lLocationRec.Screen != null && lLocationRec.Screen.Enable && lLocationRec.StatatisticsPeriodicOversizeAmounts != null)
                                        {
                                            List<AmountInfo> infos = lLocationRec.StatatisticsPeriodicOversizeAmounts;
                                            AmountInfo lInfo = infos.Where(o => o.Period == period).FirstOrDefault();
                                            if (lInfo != null)
                                            {
                                                lCol2 = this.FindOrInsertColumnForLocation(lLoc, LocationColumnInfo.InfoTypeEnum.Extra);
                                                lCol2[rowNr] = this.ModelData.Settings.Convert2TonneFromKilos(lInfo.Amount.Sum()); //Convert and round to tonne
                                            }
                                        }
                                    }
                                }

                                // Index 2 of the allowed rock types matches Amount[2], the
                                // backfill amount, and gets its own column, separate from the ore
                                // and waste pair.
                                if (lLoc.AllowedRockTypeToRecieve[2] && lLoc.StatisticPeriodicRecievedKilos != null)
                                {
                                    AmountInfo lRec;

                                    List<AmountInfo> lStatRecieved = lLoc.StatisticPeriodicRecievedKilos;
                                    lRec = lStatRecieved.Find(a => a.Period == period);
                                    if (lRec != null)
                                    {
                                        lCol = this.FindOrInsertColumnForLocation(lLoc, LocationColumnInfo.InfoTypeEnum.ReceivedBackfill);
                                        lValue = lRec.Amount[2];
                                        if (lValue == long.MaxValue)
                                            lCol[rowNr] = lUnlimitedWord;
                                        else
                                            lCol[rowNr] = this.ModelData.Settings.Convert2TonneFromKilos(lValue); //Convert and round to tonne
                                    }
                                }
                                break;
                        }
                    }
                }
                #endregion Printlocations

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Writes each meeting location's vehicle pass count for one period into the given row. A
        /// location's column is found by matching the location ID stored in UserData, or else
        /// appended with the location name as caption. A period without an entry writes 0.
        /// </summary>
        private void PrintVehiclePassesStatistics(int period, Row row)
        {
            List<LocationData> lLocations;
            MeetingLocationData lLocationMeet;
            Column lCol;
            int j, lVehicleCount = 0;
            ValueInfo lFindInfo = null;

            lLocations = this.ModelData.Results.Layout.FindLocations(LocationEnum.MEETING);

            lLocationMeet = null;

            if (lLocations != null)
            {
                lCol = null;
                lVehicleCount = 0;
                lFindInfo = null;
                for (int i = 0; i < lLocations.Count; i++)
                {
                    lCol = null;
                    // The count is reset for each location, so each cell holds only that
                    // location's passes for the period.
                    lVehicleCount = 0;

                    for (j = this.netFlexGridPeriodicStatistics.Cols.Fixed; j < this.netFlexGridPeriodicStatistics.Cols.Count; j++)
                    {
                        if (this.netFlexGridPeriodicStatistics.Cols[j].UserData != null &&
                            this.netFlexGridPeriodicStatistics.Cols[j].UserData.Equals(lLocations[i].ID))
                        {
                            lCol = this.netFlexGridPeriodicStatistics.Cols[j];
                            break;
                        }
                    }

                    if (lCol == null) //Create column
                    {
                        lCol = this.netFlexGridPeriodicStatistics.Cols.Add();
                        lCol.Caption = lLocations[i].Name;
                        lCol.UserData = lLocations[i].ID;
                    }

                    lLocationMeet = (MeetingLocationData)lLocations[i];
                    if (lLocationMeet.StatisticPeriodicVehiclePasses != null)
                    {
                        List<ValueInfo> lPassesInfo = lLocationMeet.StatisticPeriodicVehiclePasses;
                        lFindInfo = lPassesInfo.Find(o => o.Period == period);
                        if (lFindInfo != null)
                        {
                            lVehicleCount += (int)lFindInfo.Value;
                        }
                    }

                    lCol[row.SafeIndex] = lVehicleCount;
                    

                }
            }
        }

        private void PrintTimeFullStatistics()
        {

        }

        #endregion Printing

        #region Summary Table
        /// <summary>
        /// Builds one row per possible destination, sorted by name. The Rec.ore, Rec.waste and
        /// Rec.bf columns hold totals over all periods of Amount[0], Amount[1] and Amount[2], in
        /// kilos with no tonne conversion. Example: ore entries of 1000 and 2500 give Rec.ore 3500.
        /// A location with no periodic list leaves those three cells empty.
        /// </summary>
        private void CreateSummaryTableData()
        {
            DataRow lRow = null;

            this.SummaryData.Clear();
            this.SummaryData.Columns.Add("Type");
            this.SummaryData.Columns.Add("Name");
            this.SummaryData.Columns.Add("Area");
            this.SummaryData.Columns.Add("Rec.ore");
            this.SummaryData.Columns.Add("Rec.waste");
            this.SummaryData.Columns.Add("Rec.bf");
            List<LocationData> lStatLocations;
            List<LocationData> lPossibleDests;

            lPossibleDests = this.ModelData.Results.Layout.PossibleDestinationsAfterSimulationRun;
            lStatLocations = lPossibleDests;
            LocationData lLoc = null;

            #region Printlocations
            if (lStatLocations != null)
            {
                lStatLocations = lStatLocations.OrderBy(o => o.Name).ToList();
                long lTotalValue = 0;
                for (int i = 0; i < lStatLocations.Count; i++)
                {
                    lLoc = lStatLocations[i];
                    lRow = this.SummaryData.NewRow();

                    lRow["Type"] = lLoc.LocationSpecificType;
                    lRow["Name"] = lLoc.Name;
                    lRow["Area"] = lLoc.Area;
                    lTotalValue = 0;

                    if (lLoc.StatisticPeriodicRecievedKilos != null)
                    {
                        for (int j = 0; j < lLoc.StatisticPeriodicRecievedKilos.Count; j++)
                        {
                            lTotalValue += lLoc.StatisticPeriodicRecievedKilos[j].Amount[0];
                        }
                        lRow["Rec.ore"] = lTotalValue;
                        lTotalValue = 0;
                        for (int j = 0; j < lLoc.StatisticPeriodicRecievedKilos.Count; j++)
                        {
                            lTotalValue += lLoc.StatisticPeriodicRecievedKilos[j].Amount[1];
                        }
                        lRow["Rec.waste"] = lTotalValue;

                        lTotalValue = 0;
                        for (int j = 0; j < lLoc.StatisticPeriodicRecievedKilos.Count; j++)
                        {
                            lTotalValue += lLoc.StatisticPeriodicRecievedKilos[j].Amount[2];
                        }
                        lRow["Rec.bf"] = lTotalValue;
                    }

                    this.SummaryData.Rows.Add(lRow);
                }
            }
            #endregion Printlocations
        }

        private void PrintSummaryTableForLocations()
        {

        }

        #endregion Summary Table

        #region Common
        /// <summary>
        /// Location columns stay grouped by location and ordered by location name. Scanning starts
        /// after the fixed columns, and every column there must carry a LocationColumnInfo in
        /// UserData. The scan stops at the first column of a name that sorts after loc.Name, or at
        /// the first column of another location once this location has been seen. New columns go in
        /// at that index. Example, with Fixed = 1 and columns [Loc, A ore, A waste, C ore]: a new B
        /// stops at C, so i = 3 and B goes before C. A's backfill passes both A columns, then stops
        /// at C, so it also goes in at 3, right after A's block. If the scan reaches the end, the
        /// columns are appended. Returns the inserted column of the requested type, else the first
        /// inserted column, or null when no column type applies.
        /// </summary>
        private Column FindOrInsertColumnForLocation(LocationData loc, LocationColumnInfo.InfoTypeEnum infoType)
        {
            // Doubles as the loop index after the scan, and so is the insert position for new
            // columns.
            LocationColumnInfo lInfo = null;
            Column lCol = null;
            int i;
            bool lIdExist = false;


            for (i = this.netFlexGridPeriodicStatistics.Cols.Fixed; i < this.netFlexGridPeriodicStatistics.Cols.Count; i++)
            {
                lInfo = (LocationColumnInfo)this.netFlexGridPeriodicStatistics.Cols[i].UserData;
                if (lInfo.LocationID == loc.ID)
                {
                    lIdExist = true;
                    if (lInfo.InfoType != infoType)
                        continue;

                    lCol = this.netFlexGridPeriodicStatistics.Cols[i];
                    break;
                }
                else
                    if (lInfo.LocationName.CompareTo(loc.Name) > 0 || (lIdExist && lInfo.LocationID!=loc.ID))
                    break;

            }

            // No column of the requested type exists yet. Production types always get the ore and
            // waste pair, whatever type was asked for. Other types get a set chosen by the
            // requested type: only backfill, only the oversize column, or ore and waste plus the
            // free and auto-empty columns of their kind.
            if (lCol == null)
            {
                List<LocationColumnInfo.InfoTypeEnum> infos = new List<LocationColumnInfo.InfoTypeEnum>();
                Column lTempCol;
                //Create columns as needed
                switch (loc.LocationSpecificType)
                {
                    case LocationEnum.PIT:
                    case LocationEnum.PRODCRUSHER:
                    case LocationEnum.VIRTUALPRODLOC:
                        if (loc.StatisticPeriodicRecievedKilos != null && loc.StatisticPeriodicRecievedKilos.Count > 0)
                        {
                            infos.Add(LocationColumnInfo.InfoTypeEnum.ProducedOre);
                            infos.Add(LocationColumnInfo.InfoTypeEnum.ProducedWaste);
                        }
                        break;
                    default:
                        switch (infoType)
                        {
                            case LocationColumnInfo.InfoTypeEnum.ReceivedBackfill:
                                if (loc.StatisticPeriodicRecievedKilos != null)
                                    infos.Add(LocationColumnInfo.InfoTypeEnum.ReceivedBackfill);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.Extra:
                                if (loc.LocationSpecificType == LocationEnum.RECEIPIENT && ((RecipientLocationData)loc).StatatisticsPeriodicOversizeAmounts != null)
                                    infos.Add(LocationColumnInfo.InfoTypeEnum.Extra);
                                break;
                            default:
                                if (loc.CanRecieveRock && loc.StatisticPeriodicRecievedKilos != null)
                                {
                                    infos.Add(LocationColumnInfo.InfoTypeEnum.ReceiedOre);
                                    infos.Add(LocationColumnInfo.InfoTypeEnum.ReceivedWaste);
                                    if (loc is SpecialPassLocationData)
                                    {
                                        infos.Add(LocationColumnInfo.InfoTypeEnum.AutoAmount);
                                        infos.Add(LocationColumnInfo.InfoTypeEnum.FreeAmount);
                                    }
                                    if (loc is TentLocationData)
                                    {
                                        infos.Add(LocationColumnInfo.InfoTypeEnum.FreeAmount);
                                    }
                                }
                                break;
                        }
                        break;
                }

                if (infos.Count > 0)
                {
                    lTempCol = null;
                    for (int k = 0; k < infos.Count; k++)
                    {
                        // Inserting at i + k keeps the new block contiguous and in list order. So
                        // ore is followed directly by waste, which the printing code relies on.
                        lTempCol = this.netFlexGridPeriodicStatistics.Cols.Insert(i + k);
                        // Row 0 holds the location name; with header merging on, a location's
                        // equal captions merge into one heading. Row 1 names the value and its
                        // current weight unit.
                        lTempCol.UserData = new LocationColumnInfo(loc.ID, loc.Name, infos[k]); //identifies the columns as containing location info
                        lTempCol.Caption = loc.Name;
                        lTempCol.DataType = typeof(object);
                        switch (infos[k])
                        {
                            case LocationColumnInfo.InfoTypeEnum.AutoAmount:
                                lTempCol[1] = string.Format("Auto amount({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.FreeAmount:
                                lTempCol[1] = string.Format("Free amount({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.ProducedOre:
                                lTempCol[1] = string.Format("Prod.ore({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.ProducedWaste:
                                lTempCol[1] = string.Format("Prod.waste({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.ReceiedOre:
                                lTempCol[1] = string.Format("Rec.ore({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.ReceivedBackfill:
                                lTempCol[1] = string.Format("Rec.backfill({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.ReceivedWaste:
                                lTempCol[1] = string.Format("Rec.waste({0})", ModelData.Settings.TonString);
                                break;
                            case LocationColumnInfo.InfoTypeEnum.Extra:
                                lTempCol[1] = string.Format("Screen oversize amount({0})", ModelData.Settings.TonString);
                                break;
                            default:
                                break;
                        }
                        if (k == 0 || infos[k] == infoType)
                            lCol = lTempCol;

                        if (infos[k] == LocationColumnInfo.InfoTypeEnum.ProducedOre || infos[k] == LocationColumnInfo.InfoTypeEnum.ProducedWaste)
                        {
                            // Only the header cell in row 0 of production columns gets the
                            // Prodplan style, which sets them apart from receiving locations.
                            this.netFlexGridPeriodicStatistics.SetCellStyle(0, lTempCol.SafeIndex, netFlexGridPeriodicStatistics.Styles["Prodplan"]);
                        }
                    }
                }
            }

            return lCol;
        }

        /// <summary>
        /// Replaces the grid's Total row. When one was added before, the row tagged "Total" is
        /// removed first, so sums are not doubled or counted twice. A new Sum total is then made
        /// for every column from 1 and moved to the bottom.
        /// </summary>
        private void PrintSummaryRow()
        {
            if (this.SummaryRowAdded == true)
            {
                // The scan runs from the bottom and stops above row 3. The fixed rows 0 and 1 and
                // the first data row 2 are never checked.
                for (int i = netFlexGridPeriodicStatistics.Rows.Count - 1; i > 2; i--)
                {
                    if (netFlexGridPeriodicStatistics.Rows[i].UserData != null)
                    {
                        try
                        {
                            // A UserData value that is not a string throws an InvalidCastException
                            // here, which the empty catch ignores, and the scan goes on.
                            string lStr = (string)netFlexGridPeriodicStatistics.Rows[i].UserData;
                            if (lStr == "Total")
                            {
                                netFlexGridPeriodicStatistics.Rows.Remove(i);
                                break;
                            }
                        }
                        catch { }
                    }
                }
            }

            // More than two rows means at least one period row exists; with none, no Total row is
            // made.
            if (netFlexGridPeriodicStatistics.Rows.Count > 2)
            {
                for (int i = 1; i < this.netFlexGridPeriodicStatistics.Cols.Count; i++)
                {
                    this.netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Sum, -1, -1, i, "Total");
                }

                // Moves row 2, where the code expects the new total row, to the end. The caption
                // and tag let the next call find and remove it.
                this.netFlexGridPeriodicStatistics.Rows.Move(2, netFlexGridPeriodicStatistics.Rows.Count - 1);
                this.netFlexGridPeriodicStatistics.Rows[netFlexGridPeriodicStatistics.Rows.Count - 1].Caption = "Total";
                netFlexGridPeriodicStatistics.Rows[netFlexGridPeriodicStatistics.Rows.Count - 1].UserData = "Total";
            }
            // Set even when no row was added; the next call's scan then simply finds no "Total"
            // row.
            this.SummaryRowAdded = true;
        }
        #endregion Common

        /// <summary>
        /// Appends and fills the row for one period according to StatisticType; TimeFull adds no
        /// row. Afterwards it shows the grid if any location column exists, otherwise the "no
        /// statistics" label.
        /// </summary>
        private void PrintData(int period)
        {
            Row lPeriodRow = null;
            switch (this.StatisticType)
            {
                case StatisticsTypeInfo.StatisticsTypeEnum.ReceivedProduced:
                    lPeriodRow = this.AddPeriod(period);
                    this.PrintReceivedProducedStatistics(period, lPeriodRow.SafeIndex);
                    break;
                case StatisticsTypeInfo.StatisticsTypeEnum.VehiclePassages:
                    lPeriodRow = this.AddPeriod(period);
                    this.PrintVehiclePassesStatistics(period, lPeriodRow);
                    break;
            }

            if (this.netFlexGridPeriodicStatistics.Cols.Count > 1)
            {
                this.netFlexGridPeriodicStatistics.AllowMerging = AllowMergingEnum.FixedOnly;
                // Lets equal location names in header row 0 merge across that location's block of
                // columns.
                this.netFlexGridPeriodicStatistics.Rows[0].AllowMerging = true;
                this.netFlexGridPeriodicStatistics.Visible = true;
                labelInfo.Visible = false;
            }
            else
            {
                this.netFlexGridPeriodicStatistics.Visible = false;
                labelInfo.Visible = true;
            }
        }

        #region Events
        private void DataStorage_NewOutputEvent()
        {
            try
            {
                // Invoke runs LoadData on the UI thread and passes it a single null argument as
                // the model. A failed invoke is only logged to the console.
                this.Invoke(new LoadDelegate(LoadData), new object[1]);
            }
            catch
            {
                Console.WriteLine("Error in invoke for periodic statistics");
            }
        }

        /// <summary>
        /// Reapplies colors and styles, then rebuilds the grid so amounts and the unit text in the
        /// headers use the new unit system. LoadData detaches before it re-attaches this handler,
        /// so it stays subscribed once.
        /// </summary>
        void GlobalSettings_AfterUnitSystemChangedEvent()
        {
            this.Init();
            LoadData(this.ModelData);
        }

        /// <summary>
        /// Caps the grid at the panel's client area, less its top offset plus an 8 px bottom gap,
        /// and its left margin on both sides. Example: a client area of 808x440 with the grid at
        /// (16, 40) gives 776x392.
        /// </summary>
        private void panelMain_Resize(object sender, EventArgs e)
        {
            Size lMaxSize = this.panelMain2.ClientSize;
            lMaxSize.Height -= this.netFlexGridPeriodicStatistics.Top + 8;
            lMaxSize.Width -= 2 * this.netFlexGridPeriodicStatistics.Left;

            this.netFlexGridPeriodicStatistics.SetMaximumSize(lMaxSize);

            this.netFlexGridPeriodicStatistics.OnRowColChanged(0);
        }

        /// <summary>
        /// Switches the grid back to the plain period layout: it unbinds SummaryData, recreates the
        /// period rows, sets flat, untrimmed cells, and prints the received/produced values. Both
        /// radio buttons are hidden in the designer.
        /// </summary>
        private void radioButtonNormalGrid_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonNormalGrid.Checked)
            {
                this.netFlexGridPeriodicStatistics.DataSource = null;
                this.netFlexGridPeriodicStatistics.Clear();
                this.netFlexGridPeriodicStatistics.AllowDragging = AllowDraggingEnum.None;
                this.CreatePeriodRows();
                this.netFlexGridPeriodicStatistics.Cols.Count = 6;
                this.netFlexGridPeriodicStatistics.AllowSorting = AllowSortingEnum.None;
                this.netFlexGridPeriodicStatistics.AllowMerging = AllowMergingEnum.None;
                this.netFlexGridPeriodicStatistics.SelectionMode = SelectionModeEnum.Default;
                this.netFlexGridPeriodicStatistics.ExtendLastCol = false;
                this.netFlexGridPeriodicStatistics.Tree.Column = -1;
                this.netFlexGridPeriodicStatistics.Styles.Normal.Border.Style = BorderStyleEnum.Flat;
                this.netFlexGridPeriodicStatistics.Styles.Normal.Trimming = StringTrimming.None;
                this.PrintPeriodicStatistics();
            }
        }

        /// <summary>
        /// Switches the grid to a layout bound to SummaryData, with cell selection, a simple tree
        /// on column 0 and draggable columns. With SummaryData's column order, the last three grid
        /// columns are the received totals. They are locked in place, so only the Type, Name and
        /// Area columns can be reordered.
        /// </summary>
        private void radioButtonSummaryGrid_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonSummaryGrid.Checked)
            {
                this.netFlexGridPeriodicStatistics.Clear();
                this.netFlexGridPeriodicStatistics.AllowDragging = AllowDraggingEnum.Columns;
                this.netFlexGridPeriodicStatistics.Cols.Count = 6;
                this.netFlexGridPeriodicStatistics.AllowSorting = AllowSortingEnum.None;
                this.netFlexGridPeriodicStatistics.AllowMerging = AllowMergingEnum.Nodes;
                this.netFlexGridPeriodicStatistics.SelectionMode = SelectionModeEnum.Cell;
                this.netFlexGridPeriodicStatistics.ExtendLastCol = true;
                
                this.netFlexGridPeriodicStatistics.Tree.Style = TreeStyleFlags.Simple;
                this.netFlexGridPeriodicStatistics.Tree.Column = 0;
                this.netFlexGridPeriodicStatistics.Styles.Normal.Border.Style = BorderStyleEnum.None;
                this.netFlexGridPeriodicStatistics.Styles.Normal.Trimming = StringTrimming.EllipsisCharacter;

                this.netFlexGridPeriodicStatistics.DataSource = this.SummaryData;
                int lCol = this.netFlexGridPeriodicStatistics.Cols.Count;
                this.netFlexGridPeriodicStatistics.Cols[lCol - 1].AllowDragging = false;
                this.netFlexGridPeriodicStatistics.Cols[lCol - 2].AllowDragging = false;
                this.netFlexGridPeriodicStatistics.Cols[lCol - 3].AllowDragging = false;
                this.PrintSummaryTableForLocations();
            }
        }

        private void panelBottom_Resize(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// After a drag, SummaryData's view is sorted by the names of grid columns 1 to 3 in their
        /// new order. Example: dragging Area to the front gives the sort "Area, Type, Name".
        /// </summary>
        private void netFlexGridPeriodicStatistics_AfterDragColumn(object sender, DragRowColEventArgs e)
        {
            String sortStr = String.Format("{0}, {1}, {2}", this.netFlexGridPeriodicStatistics.Cols[1].Name, 
                this.netFlexGridPeriodicStatistics.Cols[2].Name, this.netFlexGridPeriodicStatistics.Cols[3].Name);
            this.SummaryData.DefaultView.Sort = sortStr;
        }

        private void OutputLocationStatisticsForm_Load(object sender, EventArgs e)
        {
            // Only the fixed header cells may merge, so the location captions in row 0 merge but
            // the data cells never do.
            this.netFlexGridPeriodicStatistics.AllowMerging = AllowMergingEnum.FixedOnly;
        }
        /// <summary>
        /// Changing the type resets the grid and reprints periods 0 through LastReceivedPeriodData,
        /// each appending its row through PrintData. No Total row is built here.
        /// </summary>
        private void comboBoxStatisticsType_SelectedIndexChanged(object sender, EventArgs e)
        {
            StatisticsTypeInfo lStatType = (StatisticsTypeInfo)this.comboBoxStatisticsType.SelectedItem;
            if (lStatType != null)
            {
                this.StatisticType = lStatType.StatisticsType;

                this.InitTable(lStatType.StatisticsType);

                for (int i = 0; i <= this.LastReceivedPeriodData; i++)
                {
                    PrintData(i);
                }

                this.netFlexGridPeriodicStatistics.AutoSizeCols();
                this.netFlexGridPeriodicStatistics.OnRowColChanged(0);
            }
        }
        #endregion Events

        #region Manuall Component Code

        private void comboBoxAreaFilter_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        #endregion Manual Component Code

        #region Component Designer generated code
        /// <summary>
        /// Designer layout. The grid gets two fixed rows and one fixed Location column 115 px wide,
        /// which the row and column indexes used throughout this class assume.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OutputLocationStatisticsForm));
            this.panelMain2 = new ExtendedPanel.ExtendedPanel();
            this.comboBoxStatisticsType = new ComboBox();
            this.radioButtonSummaryGrid = new RadioButton();
            this.radioButtonNormalGrid = new RadioButton();
            this.labelInfo = new Label();
            this.labelLocationPeriodicStatisticsCaption = new Label();
            this.netFlexGridPeriodicStatistics = new NETFlexGrid.NETFlexGrid();
            this.comboBoxAreaFilter = new ComboBox();
            this.labelAreaFilter = new Label();
            this.panelMain2.SuspendLayout();
            ((ISupportInitialize)(this.netFlexGridPeriodicStatistics)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain2
            // 
            this.panelMain2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.panelMain2.BorderColor = Color.Gray;
            this.panelMain2.CaptionColorOne = Color.White;
            this.panelMain2.CaptionColorTwo = Color.FromArgb(155, 255, 165, 0);
            this.panelMain2.CaptionFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.panelMain2.CaptionTextColor = Color.Black;
            this.panelMain2.Controls.Add(this.labelAreaFilter);
            this.panelMain2.Controls.Add(this.comboBoxAreaFilter);
            this.panelMain2.Controls.Add(this.comboBoxStatisticsType);
            this.panelMain2.Controls.Add(this.radioButtonSummaryGrid);
            this.panelMain2.Controls.Add(this.radioButtonNormalGrid);
            this.panelMain2.Controls.Add(this.labelInfo);
            this.panelMain2.Controls.Add(this.labelLocationPeriodicStatisticsCaption);
            this.panelMain2.Controls.Add(this.netFlexGridPeriodicStatistics);
            this.panelMain2.DirectionCtrlColor = Color.DarkGray;
            this.panelMain2.DirectionCtrlHoverColor = Color.Orange;
            this.panelMain2.Location = new Point(16, 16);
            this.panelMain2.Name = "panelMain2";
            this.panelMain2.ShowCaption = false;
            this.panelMain2.Size = new Size(808, 440);
            this.panelMain2.TabIndex = 15;
            this.panelMain2.Resize += new EventHandler(this.panelMain_Resize);
            // 
            // comboBoxStatisticsType
            // 
            this.comboBoxStatisticsType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxStatisticsType.FormattingEnabled = true;
            this.comboBoxStatisticsType.Location = new Point(220, 13);
            this.comboBoxStatisticsType.Name = "comboBoxStatisticsType";
            this.comboBoxStatisticsType.Size = new Size(259, 21);
            this.comboBoxStatisticsType.TabIndex = 23;
            this.comboBoxStatisticsType.SelectedIndexChanged += new EventHandler(this.comboBoxStatisticsType_SelectedIndexChanged);
            // 
            // radioButtonSummaryGrid
            // 
            this.radioButtonSummaryGrid.AutoSize = true;
            this.radioButtonSummaryGrid.Location = new Point(110, 3);
            this.radioButtonSummaryGrid.Name = "radioButtonSummaryGrid";
            this.radioButtonSummaryGrid.Size = new Size(88, 17);
            this.radioButtonSummaryGrid.TabIndex = 22;
            this.radioButtonSummaryGrid.TabStop = true;
            this.radioButtonSummaryGrid.Text = "Summary grid";
            this.radioButtonSummaryGrid.UseVisualStyleBackColor = true;
            this.radioButtonSummaryGrid.Visible = false;
            this.radioButtonSummaryGrid.CheckedChanged += new EventHandler(this.radioButtonSummaryGrid_CheckedChanged);
            // 
            // radioButtonNormalGrid
            // 
            this.radioButtonNormalGrid.AutoSize = true;
            this.radioButtonNormalGrid.Location = new Point(16, 3);
            this.radioButtonNormalGrid.Name = "radioButtonNormalGrid";
            this.radioButtonNormalGrid.Size = new Size(78, 17);
            this.radioButtonNormalGrid.TabIndex = 22;
            this.radioButtonNormalGrid.TabStop = true;
            this.radioButtonNormalGrid.Text = "Normal grid";
            this.radioButtonNormalGrid.UseVisualStyleBackColor = true;
            this.radioButtonNormalGrid.Visible = false;
            this.radioButtonNormalGrid.CheckedChanged += new EventHandler(this.radioButtonNormalGrid_CheckedChanged);
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelInfo.Location = new Point(216, 96);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(264, 56);
            this.labelInfo.TabIndex = 18;
            this.labelInfo.Text = "No periodic statistics exist for any location";
            // 
            // labelLocationPeriodicStatisticsCaption
            // 
            this.labelLocationPeriodicStatisticsCaption.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelLocationPeriodicStatisticsCaption.Location = new Point(16, 16);
            this.labelLocationPeriodicStatisticsCaption.Name = "labelLocationPeriodicStatisticsCaption";
            this.labelLocationPeriodicStatisticsCaption.Size = new Size(224, 16);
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
            this.netFlexGridPeriodicStatistics.ClipboardCopyMode = ClipboardCopyModeEnum.DataAndRowHeaders;
            this.netFlexGridPeriodicStatistics.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:115;Name:\"Location\";Caption:\"Location\";}\t";
            this.netFlexGridPeriodicStatistics.EnableContextMenu = true;
            this.netFlexGridPeriodicStatistics.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridPeriodicStatistics.KeyActionTab = KeyActionEnum.MoveAcrossOut;
            this.netFlexGridPeriodicStatistics.Location = new Point(16, 40);
            this.netFlexGridPeriodicStatistics.Name = "netFlexGridPeriodicStatistics";
            this.netFlexGridPeriodicStatistics.Rows.Count = 2;
            this.netFlexGridPeriodicStatistics.Rows.DefaultSize = 19;
            this.netFlexGridPeriodicStatistics.Rows.Fixed = 2;
            this.netFlexGridPeriodicStatistics.Size = new Size(776, 384);
            this.netFlexGridPeriodicStatistics.StyleInfo = resources.GetString("netFlexGridPeriodicStatistics.StyleInfo");
            this.netFlexGridPeriodicStatistics.TabIndex = 0;
            this.netFlexGridPeriodicStatistics.AfterDragColumn += new DragRowColEventHandler(this.netFlexGridPeriodicStatistics_AfterDragColumn);
            // 
            // comboBoxAreaFilter
            // 
            this.comboBoxAreaFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAreaFilter.FormattingEnabled = true;
            this.comboBoxAreaFilter.Location = new Point(534, 13);
            this.comboBoxAreaFilter.Name = "comboBoxAreaFilter";
            this.comboBoxAreaFilter.Size = new Size(105, 21);
            this.comboBoxAreaFilter.TabIndex = 24;
            this.comboBoxAreaFilter.Visible = false;
            this.comboBoxAreaFilter.SelectedIndexChanged += new EventHandler(this.comboBoxAreaFilter_SelectedIndexChanged);
            // 
            // labelAreaFilter
            // 
            this.labelAreaFilter.AutoSize = true;
            this.labelAreaFilter.Location = new Point(496, 16);
            this.labelAreaFilter.Name = "labelAreaFilter";
            this.labelAreaFilter.Size = new Size(32, 13);
            this.labelAreaFilter.TabIndex = 25;
            this.labelAreaFilter.Text = "Filter:";
            this.labelAreaFilter.Visible = false;
            // 
            // OutputLocationStatisticsForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "OutputLocationStatisticsForm";
            this.Size = new Size(840, 472);
            this.Load += new EventHandler(this.OutputLocationStatisticsForm_Load);
            this.panelMain2.ResumeLayout(false);
            this.panelMain2.PerformLayout();
            ((ISupportInitialize)(this.netFlexGridPeriodicStatistics)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
