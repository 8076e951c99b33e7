/*
 * Turns simulation results into state statistics for every vehicle location and shows them as a
 * stacked bar chart or a table, either as shares of scheduled time or in hours. LoadData builds
 * LocationList from the results layout, plus one LocationStatInfo for each location that has
 * period data. ProcessDataRequired later appends newly arrived periods to those objects.
 * GetSelectedLocations picks the locations for the current view mode, FillLocations rebuilds the
 * vehicle combo and the type list, and ViewResults redraws through ViewWorkDataResults, which
 * either aggregates a location list in ViewLocationResult or lays out one location period by
 * period. The lists, the selection and the grouping, view mode and percent flags are shared form
 * state that every handler reads, and InitTable and InitGraph must run again whenever the percent
 * flag changes, because formats and axes depend on it.
 */
using SimDataStorage;
using SyvoLia.Baseclasses;
using LocationTypeEnum = SyvoLia.Baseclasses.BaseLocation.LocationTypeEnum;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Chart;
using NETChart;

namespace MineSimulator.Forms
{
    /// <summary>
    /// Shows per-location state times as a stacked bar chart or a table, either as a share of
    /// scheduled time or in hours. Results can be shown for all locations, chosen types, or one
    /// location period by period.
    /// </summary>
    public class LocationsStateStatisticsForm : SubScreenBase
    {
        /// <summary>
        /// Read only by LocationListSorter, which orders by name; the name sort radio button sets
        /// it back to Name before resorting.
        /// </summary>
        private FieldTypeEnum SortField = FieldTypeEnum.Name;  // std-värdet är uppenbarligen name...
        /// <summary>
        /// EachLocation gives one bar or table row per location; LocationType merges all locations
        /// of one type into a single bar or row.
        /// </summary>
        private enum GroupByEnum { EachLocation, LocationType }
        /// <summary>
        /// With one member, each switch on this enum in the form has a single case.
        /// </summary>
        private enum DataTypeToShowEnum { WorkDataAll }
        /// <summary>
        /// All draws LocationList, SelectedTypes draws SelectedLocations, and Single draws one
        /// location with one bar per period.
        /// </summary>
        private enum LocationModeToShowEnum { All, SelectedTypes, Single}
        private enum SortEnum { Name, Utilization }
        public const int WORK = 2;
        /// <summary>
        /// One entry per period, each holding the work time per mine area.
        /// </summary>
        private class WorkTimePerMineAreaAndPeriodList : List<PeriodInfo<List<WorkTimeAtMineArea>>>
        {
            /// <summary>
            /// Cache for MineAreas; it stays null until the property is first read.
            /// </summary>
            private List<int> mineAreas; 
            /// <summary>
            /// Sums the first entry for area found in each period; periods without that area add 0.
            /// </summary>
            public double GetTotalWorkTimeForArea(int area)
            {
                double area_sum = 0;
                WorkTimeAtMineArea at_area = null;

                for (int i = 0; i < Count; i++)
                {
                    List<WorkTimeAtMineArea> areas = this[i].Data;
                    // Find yields the first entry with a matching area, or null when the period
                    // has none. Example: periods holding area 1 with 10 and area 2 with 5, then
                    // area 2 with 7, then nothing, give 10 for area 1 and 12 for area 2.
                    at_area = areas.Find(delegate(WorkTimeAtMineArea o) { return o.Area == area; });
                    if (at_area != null)
                        area_sum += at_area.WorkTime;
                }
                return area_sum;
            }

            public List<int> MineAreas
            {
                get
                {
                    // The area list is built on first read and cached, so areas appearing later
                    // are not included. Areas are listed in order of first appearance.
                    if (mineAreas == null)
                    {
                        mineAreas = new List<int>(5);
                        for(int i = 0; i < Count; i++)
                        {
                            for(int j = 0; j < this[i].Data.Count; j++)
                            {
                                if (!mineAreas.Contains(this[i].Data[j].Area))
                                    mineAreas.Add(this[i].Data[j].Area);
                            }
                        }
                    }
                    return mineAreas;
                }
            }
        }

        /// <summary>
        /// Pairs an area number with a work time. The constructor sets only Area, so WorkTime
        /// starts at 0.
        /// </summary>
        private class WorkTimeAtMineArea
        {
            public int Area;
            public double WorkTime;
            public WorkTimeAtMineArea(int area)
            {
                Area = area;
            }
        }

        /// <summary>
        /// Remembers which mine areas are done, so areas can be taken one at a time:
        /// GetNextMineArea returns an area not yet done, HandleMineArea marks it, and the pair
        /// repeats until -1 comes back. Reset clears the marks so the walk can start over.
        /// </summary>
        private class WorkTimeAtMineAreaStatus
        {
            /// <summary>
            /// Contains scans this list for every candidate, so one GetNextMineArea call over n
            /// areas compares up to n times n entries.
            /// </summary>
            private List<int> HandledMineAreas = new List<int>();

            public WorkTimeAtMineAreaStatus()
            {
            }

            /// <summary>
            /// Returns the first area in mineAreas not yet handled, or -1 once all are handled, so
            /// -1 cannot serve as an area number.
            /// </summary>
            public int GetNextMineArea(List<int> mineAreas)
            {
                for (int i = 0; i < mineAreas.Count; i++)
                {
                    if (!HandledMineAreas.Contains(mineAreas[i]))
                        return mineAreas[i];
                }
                // no more areas available
                return -1;
            }

            public void HandleMineArea(int area)
            {
                // Adding an area twice leaves a duplicate entry; GetNextMineArea still treats the
                // area as handled.
                HandledMineAreas.Add(area);
            }

            public void Reset()
            {
                HandledMineAreas.Clear();
            }
        }

        /// <summary>
        /// Each constructor sets only one of OptionalID and ObjectID; the other keeps its default.
        /// </summary>
        private class DataSerieInfo
        {
            /// <summary>
            /// Has serieCount elements, all 0 until written.
            /// </summary>
            public double[] SerieData;
            public int OptionalID;
            public Guid ObjectID;
            public int WorkID;

            public DataSerieInfo(int id, int workID, int serieCount)
            {
                OptionalID = id;
                WorkID = workID;
                SerieData = new double[serieCount];
            }

            public DataSerieInfo(Guid id, int workID, int serieCount)
            {
                ObjectID = id;
                WorkID = workID;
                SerieData = new double[serieCount];
            }
        }

        /// <summary>
        /// Holds one location's state times. Statistics[period][state] keeps the raw times,
        /// TotalTimes[period] the four sums named by TimeStatisticsTypesEnum, and
        /// TotalSumForEachTimeType the totals over all periods.
        /// </summary>
        private class LocationStatInfo
        {
            public enum StatisticsTypeEnum
            {
                MajorBreakDowns,
                MinorBreakDown,
                MajorBreakTime,
                MinorBreakTime,
                WaitTimeForMechanic,
                BrokenDuringAutonomousWork
            }

            /// <summary>
            /// The values index the 4-element arrays in TotalTimes, so this enum may have no more
            /// than four members.
            /// </summary>
            private enum TimeStatisticsTypesEnum
            {
                Scheduled,
                Active,
                Work,
                NonAvailable
            }

            public WorkTimePerMineAreaAndPeriodList WorkTimePerAreaAndPeriodStatistics;
            /// <summary>
            /// Indexed by LocationStateEnum2 value and sized NumberOfTimeStatisticTypes;
            /// CalculateStatistics adds each period's state times into it.
            /// </summary>
            public double[] TotalSumForEachTimeType;
            /// <summary>
            /// Key that FindLocationStatistics compares with LocationData.ID; Guid.Empty until the
            /// constructor sets it.
            /// </summary>
            public Guid LocationID = Guid.Empty;
            /// <summary>
            /// One array per appended period, each indexed by LocationStateEnum2 value and holding
            /// that period's raw state times in seconds.
            /// </summary>
            public List<double[]> Statistics = new List<double[]>();
            /// <summary>
            /// One four-element array per period, with positions given by TimeStatisticsTypesEnum.
            /// </summary>
            public List<double[]> TotalTimes = new List<double[]>();
            /// <summary>
            /// Field initializers run before the constructor body, so this size is already set when
            /// the totals array is created.
            /// </summary>
            public int TotalItemsPerPeriod = LocationData.NumberOfTimeStatisticTypes;
            /// <summary>
            /// Cleared by Reset, which leaves the statistics arrays untouched.
            /// </summary>
            public WorkTimeAtMineAreaStatus WorkTimePerAreaStatus = new WorkTimeAtMineAreaStatus();
            
            /// <summary>
            /// Denominator of the summary percentage methods, grown by each period's scheduled
            /// time.
            /// </summary>
            private double TotalScheduledTime;
            private double TotalNonAvailableTime;
            private int TotalPeriods;

            protected ModelDataHolder ModelData;

            /// <summary>
            /// Builds periods 0 to lastPeriod in order, as CalculateStatistics requires.
            /// </summary>
            public LocationStatInfo(ModelDataHolder modelData, LocationData loc, int lastPeriod)
            {
                ModelData = modelData;
                LocationID = loc.ID;

                TotalTimes.Clear();
                // Sized from TotalItemsPerPeriod, so the running sums have one slot per state
                // value.
                TotalSumForEachTimeType = new double[TotalItemsPerPeriod];
                TotalScheduledTime = 0;
                // Callers pass ReportPeriods - 1, so periods 0 to ReportPeriods - 1 are built
                // here. The location must hold an entry for each of them, since
                // CalculateStatistics indexes its per-period list directly; a lastPeriod of -1
                // builds nothing. Example: 4 report periods run p from 0 to 3.
                for (int p = 0; p <= lastPeriod; p++)
                {
                    RecalculateNewPeriod(loc, p);
                }
            }

            /// <summary>
            /// Clears only the mine area walk. Periods, totals and running sums stay, so a reset
            /// location does not start its statistics over.
            /// </summary>
            public void Reset()
            {
                if (WorkTimePerAreaStatus != null)
                    WorkTimePerAreaStatus.Reset();
            }

            /// <summary>
            /// Appends one period. A location whose per-period list is empty adds nothing, so later
            /// lookups by period index fail for it.
            /// </summary>
            public void RecalculateNewPeriod(LocationData loc, int period)
            {
                if (loc.StatisticsTimePerTimeTypePerPeriod.Count > 0)
                {
                    // Overwritten on each call with the count held by the location, not with the
                    // number of periods added here.
                    TotalPeriods = loc.StatisticsTimePerTimeTypePerPeriod.Count;
                    Statistics.Add(new double[TotalItemsPerPeriod]);
                    CalculateStatistics(loc, period);
                }
            }

            public double GetStatisticsForPeriodInPercentage(LocationStateEnum2 state, int period)
            {
                // The result is a fraction of that period's scheduled time. For example, 1800 s of
                // work in a 7200 s period gives 0.25, shown as 25.0 % by the P1 format. When the
                // period's scheduled time is 0, its state times were set to 0, so the double
                // division yields NaN rather than throwing. Statistics and TotalTimes must both
                // hold an entry for period.
                return Statistics[period][(int)state] / TotalTimes[period][(int)TimeStatisticsTypesEnum.Scheduled];
            }

            public double GetStatisticsSummaryInPercentage(LocationStateEnum2 state)
            {
                // Divides by the scheduled time summed over every period added so far. If that sum
                // is 0 the result is NaN, which the location-type grouping tests for and skips.
                return TotalSumForEachTimeType[(int)state] / TotalScheduledTime;
            }

            public double GetStatisticsSummaryInPercentage(VehicleSubStateEnum state)
            {
                return TotalSumForEachTimeType[LocationData.NumberOfTimeStatisticTypes + (int)state - 1] / TotalScheduledTime;
            }

            /// <summary>
            /// Fills the newest TotalTimes and Statistics entries for one period from the
            /// location's raw times and adds them into the running sums. The Resting slot of the
            /// period's row is never written and stays 0 from the new array.
            /// </summary>
            private void CalculateStatistics(LocationData loc, int period)
            {
                TimeStatisticsInfo ts;
                
                int i;
                // TotalTimes and Statistics are indexed by period right after an entry is
                // appended. RecalculateNewPeriod must therefore be called once per period, in
                // ascending order from 0. Skipping or repeating a period makes the index point at
                // the wrong entry or past the end.
                TotalTimes.Add(new double[4]);

                int min_available_period = -1;
                int max_available_period = -1;

                // (Hårdkodat för att bara få med hela mätperioden som bas för fordonets scheduled, active, work
                // och non-available tider. Använder man uppdelningar pe skift/veckor/årsbasis fördvärras bilden
                // pga av icke-active/work/non-avilable tider utanför respektive intervall.
                min_available_period = 0;
                // The range admits every period, so the guard below always passes.
                max_available_period = int.MaxValue;

                if (period >= min_available_period && period <= max_available_period)
                {
                    // The location's entry for this period. Its per-period list must be at least
                    // period + 1 long, or the index throws.
                    ts = loc.StatisticsTimePerTimeTypePerPeriod[period];

                    for (i = 0; i < LocationData.NumberOfTimeStatisticTypes; i++)
                    {
                        // Ignore resting time in calculations. It is not counted here since the time should
                        // be controlled by the schedule parameters
                        if (i != (int)LocationStateEnum2.Resting)
                        {
                            // Scheduled is the sum of every state except Resting; Active also
                            // leaves out Off_Shift, Downtime and Broken_Secondary. Example: Work
                            // 3000, Idle 1000, Off_Shift 2000 and Resting 500 give Scheduled 6000
                            // and Active 4000.
                            TotalTimes[period][(int)TimeStatisticsTypesEnum.Scheduled] += ts.GetTimeForType(i);
                        
                            if (i != (int)LocationStateEnum2.Off_Shift &&
                                i != (int)LocationStateEnum2.Downtime &&
                                i != (int)LocationStateEnum2.Broken_Secondary )
                            {
                                TotalTimes[period][(int)TimeStatisticsTypesEnum.Active] += ts.GetTimeForType(i);
                            }
                        }
                    }
                    // Work is copied as is, so it is set even in a period whose scheduled time is
                    // 0, while that period's Statistics row gets 0.
                    TotalTimes[period][(int)TimeStatisticsTypesEnum.Work] = ts.GetTimeForType((int)LocationStateEnum2.Work);
                    
                    // This second pass needs the finished Scheduled sum from the first pass to
                    // decide whether the period counts at all.
                    for (i = 0; i < LocationData.NumberOfTimeStatisticTypes; i++)
                    {
                        // Ignore resting time in calculations. It is not counted here since the time should
                        // be controlled by the schedule parameters
                        if (i != (int)LocationStateEnum2.Resting)
                        {
                            // A period with no scheduled time contributes 0 to every state, so it
                            // leaves the running sums unchanged.
                            if (TotalTimes[period][(int)TimeStatisticsTypesEnum.Scheduled] == 0)
                                Statistics[period][i] = 0;
                            else
                                Statistics[period][i] = ts.GetTimeForType(i);

                            // Running totals over all periods. The Resting slot is never added to
                            // and stays 0.
                            TotalSumForEachTimeType[i] += Statistics[period][i];
                        }
                    }

                    // The summary percentage is total state time over total scheduled time across
                    // all periods. This is a time-weighted ratio, not a mean of the period
                    // percentages. Example: 3600 s of work out of 7200 s in period 0, and 0 s out
                    // of 3600 s in period 1, give 3600 / 10800 = 33.3 %, not 25 %.
                    TotalScheduledTime += TotalTimes[period][(int)TimeStatisticsTypesEnum.Scheduled];
                    TotalNonAvailableTime += TotalTimes[period][(int)TimeStatisticsTypesEnum.NonAvailable];
                }
            }
        }

        private System.Windows.Forms.CheckBox checkBoxShowTime;
        /// <summary>
        /// Every vehicle location in the results layout, sorted by name. It sets the combo order,
        /// the order of bars per location and the list that double clicks index into. It is null
        /// when there are no results or no layout.
        /// </summary>
        private List<LocationData> LocationList;
        /// <summary>
        /// One entry for each location that had period data when the list was built; entries are
        /// found by location ID, not by position.
        /// </summary>
        private List<LocationStatInfo> LocStatList;
        /// <summary>
        /// Backing fields. Their enum defaults, WorkDataAll, All and EachLocation, match the radio
        /// buttons that InitializeComponent checks.
        /// </summary>
        private DataTypeToShowEnum dataTypeToShow;
        private LocationModeToShowEnum locationModeToShow;
        private GroupByEnum groupBy;
        private ExtendedPanel.ExtendedPanel extendedPanel1;
        private System.Windows.Forms.RadioButton radioButtonSortUtilization;
        private System.Windows.Forms.RadioButton radioButtonSortName;
        private ExtendedPanel.ExtendedPanel panelTypeToShow;
        private System.Windows.Forms.RadioButton radioButtonTypeWorkDataAll;
        private System.Windows.Forms.Label labelTypeToShow;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.Label labelSortCaption;
        private System.Windows.Forms.Label labelGroupCation;
        private System.Windows.Forms.RadioButton radioButtonShowOnly;
        private System.Windows.Forms.ListBox listBoxLocationTypes;
        private System.Windows.Forms.RadioButton radioButtonGroupEachLocation;
        private System.Windows.Forms.RadioButton radioButtonGroupLocationType;
        private ExtendedPanel.ExtendedPanel panelViewMode;
        private ExtendedPanel.ExtendedPanel panelPresentation;
        private ExtendedPanel.ExtendedPanel panelGroupBy;
        /// <summary>
        /// Hidden from the start. Only the empty-list path of ViewLocationResult touches it,
        /// cutting it back to its fixed rows.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGrid1;
        private NETChart.NETChart netChartLocationResource;
        /// <summary>
        /// The table shown by the Table radio button. Row 0 holds the captions, and each later row
        /// holds one location, type or period.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridResourceData;
        /// <summary>
        /// Holds LocationInfo items built from LocationList in the same order, so right after
        /// FillLocations an item index equals its LocationList index.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxVehicles;
        private System.Windows.Forms.RadioButton radioButtonViewSingleLocation;
        private System.Windows.Forms.RadioButton radioButtonViewAllLocations;
        private System.Windows.Forms.RadioButton radioButtonChart;
        private System.Windows.Forms.RadioButton radioButtonTable;
        private System.Windows.Forms.Label labelViewModeCaption;
        private System.Windows.Forms.Panel panelMain2;
        private System.Windows.Forms.Label labelPresentationCaption;
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Label step for period captions: only periods whose number divides evenly by it get a
        /// label. CalculateDistanceBetweenDates keeps it at 1 or more, which the modulus in
        /// AddPeriodForChart needs.
        /// </summary>
        private int PrintEachNDate = 1;
        /// <summary>
        /// The locations the current view shows. Its count also decides whether the table or chart
        /// becomes visible.
        /// </summary>
        private List<LocationData> SelectedLocations = new List<LocationData>();
        private bool showResultsAsPercentage = true;
        /// <summary>
        /// The order of this list fixes the chart series order and the color each series takes from
        /// serieColors. It is also the first index into dta, and the grid columns read dta by these
        /// same positions.
        /// </summary>
        List<int> series2Take = new List<int>() { (int)LocationStateEnum2.Work, (int)LocationStateEnum2.Idle, (int)LocationStateEnum2.Off_Shift, (int)LocationStateEnum2.Downtime, (int)LocationStateEnum2.Loading_Halted, (int)LocationStateEnum2.Broken_Secondary };

        #region Constructors and Init
        /// <summary>
        /// Used without model data. LoadData is not called, so LocationList stays null and
        /// ViewWorkDataResults returns at once.
        /// </summary>
        public LocationsStateStatisticsForm()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// InitializeComponent must run first, because Init works on the controls it creates. Init
        /// then sets the table and chart up for percent mode, and LoadData fills them last.
        /// </summary>
        public LocationsStateStatisticsForm(ModelDataHolder modelData)
            : base(SubScreenBase.FormTypeEnum.LocationStateStatisticsForm)
        {
            InitializeComponent();
            this.ModelData = modelData;
            subScreenType = SubScreenBase.SubScreenTypeEnum.Out;
            mode = SubScreenBase.SubScreenModeEnum.TabPage;
            Init();
            LoadData(modelData);
        }

        /// <summary>
        /// Colors come from the shared DataStorage instance; the table and chart are then prepared
        /// for the current flags.
        /// </summary>
        private void Init()
        {
            this.formName = MineSim.OutputLocationStateStatisticsForm_Text;

            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelMain2.BackColor = DataStorage.Instance.BackgroundColor;
            panelPresentation.BackColor = DataStorage.Instance.FrameBackgroundColor;

            InitTable();
            InitGraph();
            InitUnitSystem();
        }

        /// <summary>
        /// Has no body, so the unit-system change event that calls it leaves the display unchanged.
        /// </summary>
        private void InitUnitSystem()
        {
        }

        /// <summary>
        /// Builds the grid header for the current percent and grouping flags: seven columns, a unit
        /// in each caption and a number format per column. It runs again from the percent and data
        /// type setters.
        /// </summary>
        private void InitTable()
        {
            this.netFlexGridResourceData.ClearTooltips();
            List<string> captionToolTips = null;

            switch (this.dataTypeToShow)
            {
                case DataTypeToShowEnum.WorkDataAll:
                    {
                        switch (this.GroupBy)
                        {
                            case GroupByEnum.EachLocation:
                            case GroupByEnum.LocationType:
                                {
                                    // Placed into each caption through its {0} slot, so the header
                                    // reads in hours or percent.
                                    string text = "hr";
                                    if (this.ShowResultsAsPercentage)
                                        text = "%";

                                    // The header row is 30 px tall, against the 19 px default row
                                    // size set in InitializeComponent.
                                    this.netFlexGridResourceData.Rows[0].Height = 30;
                                    this.netFlexGridResourceData.Cols.Count = 7;
                                    // Grid column positions are the StatisticsTypeEnum ordinal
                                    // plus one, because column 0 holds the row caption. The enum
                                    // serves here only as the positions 0 to 5, which pair with
                                    // the order of series2Take: Work, Idle, Offshift, Downtime,
                                    // LoadingHalted, BrokenSecondaryEquipment. Reordering either
                                    // the enum or series2Take puts data under a different header.
                                    this.netFlexGridResourceData.Cols[(int)LocationsStateStatisticsForm.LocationStatInfo.StatisticsTypeEnum.MajorBreakDowns + 1].Name = "Work";
                                    this.netFlexGridResourceData.Cols[(int)LocationsStateStatisticsForm.LocationStatInfo.StatisticsTypeEnum.MinorBreakDown + 1].Name = "Idle";
                                    this.netFlexGridResourceData.Cols[(int)LocationsStateStatisticsForm.LocationStatInfo.StatisticsTypeEnum.MajorBreakTime + 1].Name = "Offshift";
                                    this.netFlexGridResourceData.Cols[(int)LocationsStateStatisticsForm.LocationStatInfo.StatisticsTypeEnum.MinorBreakTime + 1].Name = "Downtime";
                                    this.netFlexGridResourceData.Cols[(int)LocationsStateStatisticsForm.LocationStatInfo.StatisticsTypeEnum.WaitTimeForMechanic + 1].Name = "LoadingHalted";
                                    this.netFlexGridResourceData.Cols[(int)LocationsStateStatisticsForm.LocationStatInfo.StatisticsTypeEnum.BrokenDuringAutonomousWork + 1].Name = "BrokenSecondaryEquipment";

                                    // Replaced below by Location or Type once the grouping is
                                    // checked.
                                    this.netFlexGridResourceData[0, 0] = MineSim.OutputResourceForm_Tablecol0_Text;
                                    this.netFlexGridResourceData[0, 1] = string.Format(MineSim.OutputResourceForm_WorkCaption_Text, text);
                                    this.netFlexGridResourceData[0, 2] = string.Format(MineSim.OutputResourceForm_IdleCaption_Text, text);
                                    this.netFlexGridResourceData[0, 3] = string.Format(MineSim.OutputResourceForm_OffshiftCaption_Text, text);
                                    this.netFlexGridResourceData[0, 4] = string.Format(MineSim.OutputResourceForm_DowntimeCaption_Text, text);
                                    this.netFlexGridResourceData[0, 5] = string.Format(MineSim.OutputResourceForm_LoadingHaltedCaption_Text, text);
                                    this.netFlexGridResourceData[0, 6] = string.Format(MineSim.OutputResourceForm_BrokenEquipmentCaption_Text, text);

                                    if (this.ShowResultsAsPercentage)
                                    {
                                        for (int i = 1; i < this.netFlexGridResourceData.Cols.Count; i++)
                                        {
                                            this.netFlexGridResourceData.Cols[i].DataType = typeof(double);
                                            // P1 shows 0.253 as 25.3 %.
                                            this.netFlexGridResourceData.Cols[i].Format = "P1";                                            
                                        }
                                    }
                                    else
                                    {
                                        for (int i = 1; i < this.netFlexGridResourceData.Cols.Count; i++)
                                        {
                                            // N0 rounds to whole numbers with group separators, so
                                            // 1234.6 hours shows as 1,235 in an English culture.
                                            this.netFlexGridResourceData.Cols[i].DataType = typeof(int);
                                            this.netFlexGridResourceData.Cols[i].Format = "N0";                                            
                                        }
                                    }
                                    break;
                                }
                        }
                        switch (this.GroupBy)
                        {
                            case GroupByEnum.EachLocation:
                            case GroupByEnum.LocationType:
                                if (captionToolTips != null)
                                {
                                    for (int i = 0; i < captionToolTips.Count; i++)
                                    {
                                        this.netFlexGridResourceData.SetTooltip(captionToolTips[i], this.netFlexGridResourceData.Cols.Fixed + i, false);
                                    }
                                }
                                break;
                        }
                        if (this.GroupBy == GroupByEnum.EachLocation)
                            this.netFlexGridResourceData[0, 0] = "Location";
                        else
                            this.netFlexGridResourceData[0, 0] = "Type";

                        break;
                    }
            }
            // Columns are resized to the new caption widths.
            this.netFlexGridResourceData.AutoSizeCols();
        }

        /// <summary>
        /// Recreates all chart series from series2Take, so each call resets labels and colors, and
        /// sets the y axis for percent or hours. The series data is filled later by the view
        /// methods.
        /// </summary>
        private void InitGraph()
        {
            this.netChartLocationResource.Header.Text = MineSim.OutputResourceForm_ResourceChart_Header_Text;
            this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList.Clear();
            // Stacked bars put the six series of one location on top of each other, so a bar's
            // height is the sum of the shown states.
            this.netChartLocationResource.ChartGroups.Group0.Stacked = true;
            this.netChartLocationResource.ChartGroups.Group0.ChartType = Chart2DTypeEnum.Bar;
            // Series i takes color i.
            Color[] serieColors = new Color[]{ Color.FromArgb(243, 208, 0), Color.FromArgb(194, 222, 239), Color.FromArgb(0, 153, 204),
                                               Color.FromArgb(0, 0, 0), Color.FromArgb(205, 207, 209), Color.FromArgb(150, 150, 154),
                                               Color.FromArgb(24, 216, 105), Color.FromArgb(243, 208, 200), Color.FromArgb(183, 50, 183),
                                               Color.FromArgb(90, 50, 183), Color.FromArgb(255, 50, 183), Color.FromArgb(40, 50, 183)
                                                 };
            for (int i = 0; i < this.series2Take.Count; i++)
            {
                this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
                // The label resource key is built from the enum member name, so renaming a member
                // changes the key and its label lookup.
                this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList[i].Label = MainForm.rm.GetString(string.Format("OutputResourceForm_GraphSerieLocation{0}_0_Label_Text", (LocationStateEnum2)this.series2Take[i]));
                // serieColors has 12 entries, so series2Take may hold at most 12 states.
                this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList[i].LineStyle.Color = serieColors[i];
            }
            // West puts the y axis on the left side of the plot.
            this.netChartLocationResource.ChartArea.AxisY.Compass = CompassEnum.West;
            if (this.ShowResultsAsPercentage)
            {
                this.netChartLocationResource.ChartArea.AxisY.Text = "Activity (%)";
                this.netChartLocationResource.ChartArea.AxisY.AutoMax = false;

                this.netChartLocationResource.ChartArea.AxisY.AnnoFormat = C1.Win.C1Chart.FormatEnum.NumericGeneral;
                // P0 labels 0.5 as 50 % with no decimals.
                this.netChartLocationResource.ChartArea.AxisY.AnnoFormatString = (string)@"P0";

                this.netChartLocationResource.ChartArea.AxisY.AutoMax = false;
                // A fixed maximum of 1.1 leaves room above a full stack at 100 %.
                this.netChartLocationResource.ChartArea.AxisY.Max = 1.1;
            }
            else
            {
                this.netChartLocationResource.ChartArea.AxisY.Text = "Activity (h)";
                // In hours, the top of the axis follows the data.
                this.netChartLocationResource.ChartArea.AxisY.AutoMax = true;
                this.netChartLocationResource.ChartArea.AxisY.AnnoFormat = C1.Win.C1Chart.FormatEnum.NumericScientific;
            }

            this.netChartLocationResource.ChartArea.AxisX.AnnotationRotation = 45;
        }

        #endregion

        #region Public and protected methods

        /// <summary>
        /// Frees the components container before base disposal; the child controls go through the
        /// control tree in base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Loads data into a form. Cleans everything, and completely loads it with new data form the Model Data holder.
        /// </summary>
        /// <param name="modelData"></param>
        public override void LoadData(ModelDataHolder modelData)
        {
            // The handler is removed from the current model before base.LoadData replaces it. This
            // way it is neither left attached to the old model nor added twice.
            if(this.ModelData != null)
            {
                this.ModelData.AfterUnitSystemChangedEvent -= new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
            }
            
            base.LoadData(modelData);

            ModelData.AfterUnitSystemChangedEvent += new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);

            // Without results or settings, both lists are dropped and nothing is redrawn.
            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                // The label step is found before any period captions are printed below.
                CalculateDistanceBetweenDates();
                if (ModelData.Results.Layout != null)
                {
                    // The lists are created on the first load and reused, after being cleared, on
                    // later loads.
                    if (this.LocationList == null)
                    {
                        this.LocationList = new List<LocationData>();
                        this.LocStatList = new List<LocationStatInfo>();
                    }
                    this.LocationList.Clear();
                    this.LocStatList.Clear();
                    // Only Vehicle locations are collected.
                    this.LocationList.AddRange(ModelData.Results.Layout.FindLocations(LocationEnum.Vehicle));
                    for (int i = 0; i < LocationList.Count; i++)
                    {
                        if (LocationList[i].StatisticsTimePerTimeTypePerPeriod != null && this.LocationList[i].StatisticsTimePerTimeTypePerPeriod.Count > 0)
                        {
                            // A location without per-period data stays in LocationList but gets no
                            // statistics. FindLocationStatistics returns null for it, and its
                            // chart and table values stay 0.
                            LocStatList.Add(new LocationStatInfo(this.ModelData, this.LocationList[i], ModelData.Results.ReportPeriods - 1));
                        }
                    }
                    // Sorting after the statistics are built does not disturb them, because
                    // statistics are matched by ID, not by position.
                    this.LocationList.Sort(LocationListSorter);
                }
                else
                {
                    // Without a layout, FillLocations later disables the single and type view
                    // choices, and ViewWorkDataResults returns early.
                    this.LocationList = null;
                    this.LocStatList = null;
                }
                // Period captions are needed only when the chart's x axis shows periods of a
                // single location.
                if (this.radioButtonViewSingleLocation.Checked)
                {
                    this.PrintChartPeriodCaptions(this.netChartLocationResource);
                }
                // Order matters. The selection is taken from the new LocationList, FillLocations
                // rebuilds the combo, which may raise SelectedIndexChanged, and ViewResults draws
                // last with both in place.
                this.GetSelectedLocations();
                this.FillLocations();
                this.ViewResults();
            }
            else
            {
                this.LocationList = null;
                this.LocStatList = null;
            }
        }

        /// <summary>
        /// Brings the statistics up to date when more periods arrive. Existing LocationStatInfo
        /// objects get the new periods appended; if no list exists yet, everything is built from
        /// scratch. The base method runs afterwards in every case.
        /// </summary>
        protected override void ProcessDataRequired()
        {
            if (this.ModelData.Results != null &&
                this.ModelData.Results.Settings != null)
            {
                try
                {
                    // Read once, so every loop below uses the same last period.
                    int lastPeriod = LastReceivedPeriodData;
                    CalculateDistanceBetweenDates();
                    if (this.ModelData.Results.Layout != null)
                    {
                        if (this.LocationList != null)
                        {
                            LocationStatInfo locStat = null;
                            for (int i = 0; i < this.LocationList.Count; i++)
                            {
                                locStat = FindLocationStatistics(this.LocationList[i]);
                                if (locStat != null)
                                {
                                    // Only periods from UnprocessedDataFromPeriod to lastPeriod
                                    // are appended, on top of the periods already held. Each
                                    // period must reach this point only once.
                                    for (int p = this.UnprocessedDataFromPeriod; p <= lastPeriod; p++)
                                    {
                                        locStat.RecalculateNewPeriod(this.LocationList[i], p);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The first build covers periods up to ReportPeriods - 1, as in
                            // LoadData, and then fills the selection and combo.
                            this.LocationList = new List<LocationData>();
                            this.LocStatList = new List<LocationStatInfo>();
                            this.LocationList.AddRange(ModelData.Results.Layout.FindLocations(LocationEnum.Vehicle));
                            for (int i = 0; i < this.LocationList.Count; i++)
                            {
                                if (this.LocationList[i].StatisticsTimePerTimeTypePerPeriod != null && this.LocationList[i].StatisticsTimePerTimeTypePerPeriod.Count > 0)
                                {
                                    this.LocStatList.Add(new LocationStatInfo(this.ModelData, this.LocationList[i], ModelData.Results.ReportPeriods - 1));
                                }
                            }
                            this.LocationList.Sort(LocationListSorter);
                            this.GetSelectedLocations();
                            this.FillLocations();
                        }
                    }

                    // In single view the x axis shows periods, so labels are added only for the
                    // new ones and earlier labels stay.
                    if (this.radioButtonViewSingleLocation.Checked)
                    {
                        for (int p = this.UnprocessedDataFromPeriod; p <= lastPeriod; p++)
                        {
                            this.AddPeriodForChart(netChartLocationResource, p);
                        }
                    }

                    this.ViewResults();
                }
                catch (Exception exc)
                {
                    // Errors are only logged, not rethrown, so base.ProcessDataRequired below
                    // still runs.
                    MainForm._logger.ErrorFormat("Error in process data in resource form for model {0}. Error:{1}", this.ModelData == null ? "model data is null" : this.ModelData.ModelID.ToString(), exc.Message);
                }
            }
            base.ProcessDataRequired();
        }

        /// <summary>
        /// Linear search by ID. Returns null when the location had no per-period data at load.
        /// </summary>
        private LocationStatInfo FindLocationStatistics(LocationData loc)
        {
            for (int i = 0; i < LocStatList.Count; i++)
            {
                if (LocStatList[i].LocationID == loc.ID)
                    return LocStatList[i];
            }

            return null;
        }
        /// <summary>
        /// Update the result that is shown.
        /// </summary>
        /// <param name="list"></param>
        private void ViewLocationResult(List<LocationData> list, int EntriesIn1Period)
        {
            // With nothing to show, the chart is hidden and both grids are cut back to their fixed
            // rows. The axis labels are returned before and left as they were.
            if (list.Count == 0)
            {
                this.netChartLocationResource.Visible = false;
                this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList.Clear();
                this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList.Clear();
                this.netFlexGrid1.Visible = false;
                this.netFlexGrid1.Rows.Count = this.netFlexGrid1.Rows.Fixed;
                this.netFlexGridResourceData.Rows.Count = this.netFlexGridResourceData.Rows.Fixed;

                return;
            }
    
            int i, j;
            int[] dims;
            double[][] dta;
            LocationData loc = null;
            LocationStatInfo vSt = null;
            // Starts as one column per location; grouping by type replaces it with the number of
            // distinct types.
            int dimLength = list.Count;
            
            int[] locTypeLocationMapping = null;
            int[] acc = null;
            int[] locTypeCounter = null;
            int k;

            if (this.GroupBy == GroupByEnum.LocationType)
            {
                // The enum length sizes the per-type arrays, so every type value has a slot.
                Array enumValArray = Enum.GetValues(typeof(LocationTypeEnum));
                LocationTypeEnum[] enumVals = new LocationTypeEnum[enumValArray.Length];
                enumValArray.CopyTo(enumVals, 0);
                
                // Number of locations per type in list, later used as the divisor for the percent
                // mean.
                locTypeCounter = new int[enumVals.Length];
                // Maps a type value to its compact group index. It is valid only for types that
                // occur in list.
                int[] locTypeMapping = new int[enumVals.Length];
                // Maps a location's position in list to its group index.
                locTypeLocationMapping = new int[list.Count];
                
                dimLength = 0;
                k = 0;
                for (i = 0; i < list.Count; i++)
                {
                    // (int)Type is used as an array index, so LocationTypeEnum values must run
                    // from 0 to one less than the member count. Groups get compact indexes in
                    // order of first appearance. Example: types B, A, B, C give B→0, A→1, C→2, a
                    // dimLength of 3, and locTypeLocationMapping 0, 1, 0, 2.
                    locTypeCounter[(int)list[i].Type]++;
                    if (locTypeCounter[(int)list[i].Type] == 1)
                    {
                        locTypeMapping[(int)list[i].Type] = k++;
                        dimLength++;
                    }
                    locTypeLocationMapping[i] = locTypeMapping[(int)list[i].Type];
                }

                // Sized by enum length here. The percent step, the table loop and the label loop
                // each replace it with a dimLength array before use.
                acc = new int[locTypeCounter.Length];
            }
            // x position of each bar, from 1 to dimLength.
            dims = new int[dimLength];
            // Laid out as dta[series][column]: one array per entry of series2Take and one value
            // per location or group.
            dta = new double[this.series2Take.Count][];
            for (i = 0; i < dims.Length; i++)
            {
                dims[i] = i + 1;
            }

            this.netChartLocationResource.SuspendLayout();

            // Set again on every redraw in percent mode; in hours mode the axis keeps the AutoMax
            // set by InitGraph.
            if (this.ShowResultsAsPercentage)
            {
                this.netChartLocationResource.ChartArea.AxisY.Max = 1.1;
            }
            // Bars sit at x = 1 to n, since dims is 1-based to match the value labels at i + 1. A
            // maximum of n + 1 leaves a margin after the last bar.
            this.netChartLocationResource.ChartArea.AxisX.Max = dims.Length + 1;

            // Holds NumberOfTimeStatisticTypes as passed by ViewWorkDataResults. At 0, the else
            // branch below empties the chart and grid.
            if (EntriesIn1Period > 0)
            {

                for (j = 0; j < this.series2Take.Count; j++)
                {
                    dta[j] = new double[dimLength];
                    for (i = 0; i < dta[j].Length; i++)
                    {
                        dta[j][i] = 0;
                    }
                    for (i = 0; i < list.Count; i++)
                    {
                        // The lookup runs again for every series, so a redraw searches LocStatList
                        // once per series and location. A location without statistics leaves its
                        // column at 0.
                        vSt = FindLocationStatistics(list[i]);
                        if (vSt != null)
                        {
                            if (this.ShowResultsAsPercentage)
                            {
                                switch (this.GroupBy)
                                {
                                    case GroupByEnum.EachLocation:
                                        // Here dimLength equals list.Count, so column i is
                                        // location i.
                                        dta[j][i] = vSt.GetStatisticsSummaryInPercentage((LocationStateEnum2)this.series2Take[j]);
                                        break;
                                    case GroupByEnum.LocationType:
                                        // For a type, the percentages of its locations are summed,
                                        // skipping NaN, and then divided below by the type's
                                        // location count. The result is an unweighted mean: 40 %
                                        // and 60 % give 50 %, whatever each location's scheduled
                                        // time.
                                        if (!double.IsNaN(vSt.GetStatisticsSummaryInPercentage((LocationStateEnum2)this.series2Take[j])))
                                            dta[j][locTypeLocationMapping[i]] += vSt.GetStatisticsSummaryInPercentage((LocationStateEnum2)this.series2Take[j]);
                                        break;
                                }
                            }
                            else
                            {
                                switch (this.GroupBy)
                                {
                                    case GroupByEnum.EachLocation:
                                        // Total seconds over all periods become hours: 7200 gives
                                        // 2.
                                        dta[j][i] = vSt.TotalSumForEachTimeType[this.series2Take[j]] / 3600;
                                        break;
                                    case GroupByEnum.LocationType:
                                        // Hours of one type are summed, not averaged, because the
                                        // division step below runs only in percent mode.
                                        dta[j][locTypeLocationMapping[i]] += vSt.TotalSumForEachTimeType[this.series2Take[j]] / 3600;
                                        break;
                                }
                            }

                        }
                    }
                    // Reads the radio button rather than GroupBy; the group handlers change both
                    // together. The divisor counts every location of the type, including those
                    // skipped for NaN or missing statistics, so they count as 0. Example: 0.4 plus
                    // a skipped NaN over 2 locations gives 0.2.
                    if (this.radioButtonGroupLocationType.Checked && this.ShowResultsAsPercentage)
                    {
                        // acc marks the groups already divided, so each group is divided once per
                        // series even though several locations map to it. It is reallocated for
                        // every series.
                        if (acc != null)
                            acc = new int[dimLength];
                        for (i = 0; i < list.Count; i++)
                        {
                            if (acc[locTypeLocationMapping[i]] == 0)
                            {
                                acc[locTypeLocationMapping[i]] = 1;
                                dta[j][locTypeLocationMapping[i]] /= locTypeCounter[(int)list[i].Type];
                            }
                        }
                    }
                }
                
                // Cutting the grid back to its fixed rows first drops old data and total rows
                // before the new size is set. One row stays for the header.
                this.netFlexGridResourceData.Rows.Count = this.netFlexGridResourceData.Rows.Fixed;

                this.netFlexGridResourceData.Rows.Count = dimLength + 1;
            
                // The data rows start right after the header row.
                int firstRow = this.netFlexGridResourceData.Rows.Fixed;

                if (acc != null)
                {
                    acc = new int[dimLength];;
                }

                // j is a cursor over list that persists across rows, so each group row continues
                // the search where the previous one stopped.
                j = 0;
                for (i = 0; i < dimLength; i++)
                {
                    switch (this.GroupBy)
                    {
                    // continue skips the rest of the switch and moves on to the next row.
                    case GroupByEnum.EachLocation:  // i = j
                        loc = list[i];
                        this.netFlexGridResourceData[firstRow + i, 0] = loc.Name;
                        // dta is indexed first by position in series2Take.
                        // StatisticsTypeEnum.MajorBreakDowns (ordinal 0) therefore selects the
                        // Work series, MinorBreakDown (1) the Idle series, and so on down the
                        // list. Rows follow the order of list.
                        this.netFlexGridResourceData[firstRow + i, "Work"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.MajorBreakDowns][i];
                        this.netFlexGridResourceData[firstRow + i, "Idle"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.MinorBreakDown][i];
                        this.netFlexGridResourceData[firstRow + i, "Offshift"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.MajorBreakTime][i];
                        this.netFlexGridResourceData[firstRow + i, "Downtime"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.MinorBreakTime][i];
                        this.netFlexGridResourceData[firstRow + i, "LoadingHalted"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.WaitTimeForMechanic][i];
                        this.netFlexGridResourceData[firstRow + i, "BrokenSecondaryEquipment"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.BrokenDuringAutonomousWork][i];
                    continue;
                    case GroupByEnum.LocationType:
                    // j walks list and writes one row for the first location of each group not yet
                    // written. Group indexes were handed out in the same first-appearance order,
                    // so row i holds group i. acc was reallocated just above, so marks left over
                    // from the division step do not suppress rows.
                    while (j < list.Count)
                    {
                        if (acc[locTypeLocationMapping[j]] == 0)
                        {
                            acc[locTypeLocationMapping[j]] = 1;
                            this.netFlexGridResourceData[firstRow + i, 0] = LocationData.GetTypeName(list[j].Type);
                            this.netFlexGridResourceData[firstRow + i, "Work"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.MajorBreakDowns][locTypeLocationMapping[j]];
                            this.netFlexGridResourceData[firstRow + i, "Idle"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.MinorBreakDown][locTypeLocationMapping[j]];
                            this.netFlexGridResourceData[firstRow + i, "Offshift"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.MajorBreakTime][locTypeLocationMapping[j]];
                            this.netFlexGridResourceData[firstRow + i, "Downtime"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.MinorBreakTime][locTypeLocationMapping[j]];
                            this.netFlexGridResourceData[firstRow + i, "LoadingHalted"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.WaitTimeForMechanic][locTypeLocationMapping[j]];
                            this.netFlexGridResourceData[firstRow + i, "BrokenSecondaryEquipment"] = dta[(int)LocationStatInfo.StatisticsTypeEnum.BrokenDuringAutonomousWork][locTypeLocationMapping[j]];
                            
                            j++;
                            break;
                        }
                        j++;
                    }
                    break;
                }}

                this.netFlexGridResourceData.AutoSizeCols(0);
                this.netFlexGridResourceData.OnRowColChanged(0);

                if (dims.Length > 0)
                {
                    for (j = 0; j < this.series2Take.Count; j++)
                    {
                        // All series share the same x positions, and each gets its own y values
                        // from dta.
                        this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList[j].X.CopyDataIn(dims);
                            this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList[j].Y.CopyDataIn(dta[j]);
                    }
                }

                // Totals are appended only in hours, where a column sum has a meaning; percentages
                // of different locations do not add up. One call per data column places its sum in
                // a Total row below the data.
                if (!this.ShowResultsAsPercentage)
                {
                    this.netFlexGridResourceData.SubtotalPosition = SubtotalPositionEnum.BelowData;
                    for (int l = 1; l < netFlexGridResourceData.Cols.Count; l++)
                    {
                        this.netFlexGridResourceData.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, -1, -1, l, "Total");
                    }
                }
            }
            else
            {
                // With no state types, the series are emptied and the grid is cleared; the code
                // below still rebuilds the axis labels.
                for (i = 0; i < this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList.Count; i++)
                {
                    this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList[i].X.Clear();
                    this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList[i].Y.Clear();
                }
                for (i = 0; i < this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList.Count; i++)
                {
                    this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList[i].X.Clear();
                    this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList[i].Y.Clear();
                }
                this.netFlexGridResourceData.Clear();
            }

            // Axis labels are rebuilt on every call, and the axis title is left empty.
            this.netChartLocationResource.ChartArea.AxisX.ValueLabels.Clear();
            this.netChartLocationResource.ChartArea.AxisX.Text = "";
            switch (this.GroupBy)
            {
                case GroupByEnum.EachLocation:
                    for (i = 0; i < list.Count; i++)
                    {
                        loc = list[i];
                        // The label at i + 1 sits under bar i, matching dims.
                        this.netChartLocationResource.ChartArea.AxisX.ValueLabels.Add(i + 1, loc.Name);
                    }
                    break;
                case GroupByEnum.LocationType:
                    // Labels follow the same first-appearance order used to hand out group
                    // indexes, so label k + 1 names group k.
                    if (acc != null)
                        acc = new int[dimLength];
                    k = 0;
                    for (i = 0; i < list.Count; i++)
                    {
                        if (acc[locTypeLocationMapping[i]] == 0)
                        {
                            acc[locTypeLocationMapping[i]] = 1;
                            this.netChartLocationResource.ChartArea.AxisX.ValueLabels.Add(k + 1, LocationData.GetTypeName(list[i].Type));
                            k++;
                        }
                    }
                    break;
            }

            // Layout was suspended while the data changed; drawing resumes with all series and
            // labels in place.
            this.netChartLocationResource.ResumeLayout();
        }

        /// <summary>
        /// Single entry point for redraws; the handlers and load paths go through it.
        /// </summary>
        private void ViewResults()
        {
            switch (this.DataTypeToShow)
            {
                case DataTypeToShowEnum.WorkDataAll:
                    this.ViewWorkDataResults();
                    break;
            }

        }

        private void ViewWorkDataResults()
        {
            try
            {
                // With no layout loaded there is nothing to draw, and the screen keeps its current
                // content.
                if (this.LocationList == null)
                    return;

                LocationData loc = null;
                // Doubles as a guard: with zero types, the data steps below are skipped and the
                // views are cleared.
                int entriesIn1Period = LocationData.NumberOfTimeStatisticTypes;
                int[] dims;
                double[][] dta;
                int i;
                double totalArea = 0;

                // Set early from the list size. The last step of this method sets visibility again
                // from SelectedLocations and the table or chart choice.
                this.netChartLocationResource.Visible = (this.LocationList.Count != 0);
                switch (this.locationModeToShow)
                {
                    // Both groupings make the same call, because ViewLocationResult reads GroupBy
                    // itself.
                    case LocationModeToShowEnum.All:
                        switch (this.GroupBy)
                        {
                            case GroupByEnum.EachLocation:
                                this.ViewLocationResult(LocationList, entriesIn1Period);
                                break;
                            case GroupByEnum.LocationType:
                                this.ViewLocationResult(LocationList, entriesIn1Period);
                                break;
                        }
                        break;
                    case LocationModeToShowEnum.SelectedTypes:
                        // GetSelectedLocations has filled SelectedLocations for the chosen types.
                        this.ViewLocationResult(SelectedLocations, entriesIn1Period);
                        break;
                    case LocationModeToShowEnum.Single:
                        // With SelectedIndex at -1 the Items lookup throws, and the catch at the
                        // end of this method writes the message to the console.
                        int index = this.comboBoxVehicles.SelectedIndex;
                        loc = ((LocationInfo)this.comboBoxVehicles.Items[index]).TheLocation;
                        LocationStatInfo locInfo = FindLocationStatistics(loc);

                        // With no period data, every child control is hidden and nothing is drawn.
                        if (loc.StatisticsTimePerTimeTypePerPeriod.Count == 0)
                        {
                            // No data available at all for this location.
                            foreach (Control c in this.Controls)
                            {
                                c.Visible = false;
                            }
                            return;
                        }

                        // One bar per period the location holds.
                        dims = new int[loc.StatisticsTimePerTimeTypePerPeriod.Count];
                        dta = new double[this.series2Take.Count][];
                        for (i = 0; i < dta.Length; i++)
                        {
                            dta[i] = new double[loc.StatisticsTimePerTimeTypePerPeriod.Count];
                        }

                        // One row per available period, plus the header row.
                        this.netFlexGridResourceData.Rows.Count = this.ReportPeriodsAvailable + 1;

                        int firstRow = this.netFlexGridResourceData.Rows.Fixed;

                        // The report length selects the caption style for every period label.
                        ReportLengthEnum diff = this.ModelData.Results.ReportLength;

                        if (entriesIn1Period > 0)
                        {
                            // "subtotalen" (area-cellen)
                            totalArea = 0;

                            string text = null;

                            for (i = 0; i < loc.StatisticsTimePerTimeTypePerPeriod.Count; i++)
                            {
                                // PeriodStartDates needs an entry for every period of the
                                // location.
                                DateTime date = this.ModelData.Results.PeriodStartDates[i];
                                text = DateUtil.GetPeriodCaption(diff, date, MainForm.culture);
                                
                                // Column 0 shows the period caption in place of a location name.
                                this.netFlexGridResourceData[i + firstRow, 0] = text;
                                if (this.ShowResultsAsPercentage)
                                {
                                    this.netFlexGridResourceData[i + firstRow, "Work"] = locInfo.GetStatisticsForPeriodInPercentage(LocationStateEnum2.Work, i);
                                    this.netFlexGridResourceData[i + firstRow, "Idle"] = locInfo.GetStatisticsForPeriodInPercentage(LocationStateEnum2.Idle, i);
                                    this.netFlexGridResourceData[i + firstRow, "Offshift"] = locInfo.GetStatisticsForPeriodInPercentage(LocationStateEnum2.Off_Shift, i);
                                    this.netFlexGridResourceData[i + firstRow, "Downtime"] = locInfo.GetStatisticsForPeriodInPercentage(LocationStateEnum2.Downtime, i);
                                    this.netFlexGridResourceData[i + firstRow, "LoadingHalted"] = locInfo.GetStatisticsForPeriodInPercentage(LocationStateEnum2.Loading_Halted, i);
                                    this.netFlexGridResourceData[i + firstRow, "BrokenSecondaryEquipment"] = locInfo.GetStatisticsForPeriodInPercentage(LocationStateEnum2.Broken_Secondary, i);
                                }
                                else
                                {
                                    // The hour branch reads fixed positions of the Statistics row,
                                    // while the percentage branch above reads by
                                    // LocationStateEnum2 values. A change to the enum values
                                    // shifts only the percentage columns, so the two branches have
                                    // to be kept in step by hand. Dividing by 3600 turns seconds
                                    // into hours: 5400 shows as 1.5.
                                    this.netFlexGridResourceData[i + firstRow, "Work"] = (locInfo.Statistics[i][3] / 3600d);
                                    this.netFlexGridResourceData[i + firstRow, "Idle"] = (locInfo.Statistics[i][2] / 3600d);
                                    this.netFlexGridResourceData[i + firstRow, "Offshift"] = (locInfo.Statistics[i][4] / 3600d);
                                    this.netFlexGridResourceData[i + firstRow, "Downtime"] = (locInfo.Statistics[i][5] / 3600d);
                                    this.netFlexGridResourceData[i + firstRow, "LoadingHalted"] = (locInfo.Statistics[i][6] / 3600d);
                                    this.netFlexGridResourceData[i + firstRow, "BrokenSecondaryEquipment"] = (locInfo.Statistics[i][7] / 3600d);
                                }

                                // Bars stand at x = 1 up to the period count, matching the labels
                                // AddPeriodForChart places at period + 1.
                                dims[i] = i + 1;
                                if (this.ShowResultsAsPercentage)
                                {
                                    for (int j = 0; j < series2Take.Count; j++)
                                    {
                                        dta[j][i] = locInfo.GetStatisticsForPeriodInPercentage((LocationStateEnum2)this.series2Take[j], i);                                        
                                    }
                                }
                                else
                                {
                                    for (int j = 0; j < series2Take.Count; j++)
                                    {
                                        dta[j][i] = locInfo.Statistics[i][this.series2Take[j]] / 3600d;
                                    }
                                }
                            }
                            // Only the caption column is resized here.
                            this.netFlexGridResourceData.AutoSizeCol(0);
                            this.netFlexGridResourceData.OnRowColChanged(0);
                            
                            this.netChartLocationResource.SuspendLayout();
                            if (dims.Length > 0)
                            {
                                for (int j = 0; j < series2Take.Count; j++)
                                {
                                    this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList[j].X.CopyDataIn(dims);
                                    this.netChartLocationResource.ChartGroups.Group0.ChartData.SeriesList[j].Y.CopyDataIn(dta[j]);
                                }
                            }
                        }
                        
                        if (this.ShowResultsAsPercentage)
                        {
                            this.netChartLocationResource.ChartArea.AxisY.Max = 1.1;
                        }
                        // One slot beyond the last period leaves a margin, as in
                        // ViewLocationResult.
                        this.netChartLocationResource.ChartArea.AxisX.Max = dims.Length + 1;
                        // Single view pins the bottom of the y axis at 0.
                        this.netChartLocationResource.ChartArea.AxisY.Min = 0;

                        this.netChartLocationResource.ResumeLayout();
                        break;
                }
                // Table or chart visibility is decided last, after the data is filled. Nothing is
                // shown when SelectedLocations is empty.
                if (this.radioButtonTable.Checked)
                {
                    this.netFlexGridResourceData.Visible = (this.SelectedLocations.Count > 0);
                    this.netChartLocationResource.Visible = false;
                }
                else
                {
                    this.netFlexGridResourceData.Visible = false;
                    this.netChartLocationResource.Visible = (this.SelectedLocations.Count > 0);
                }

            }
            catch(Exception e)
            {
                // Exceptions are only written to the console. The screen keeps whatever was filled
                // before the failure.
                System.Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Rebuilds the vehicle combo and the location type list from LocationList. Earlier
        /// selections are restored by ID and by type, with the first vehicle as the fallback.
        /// </summary>
        private void FillLocations()
        {
            int i;
            LocationInfo oldSelected = null;

            // The previous choice is saved before Clear removes the items.
            if (this.comboBoxVehicles.SelectedIndex >= 0)
            {
                oldSelected = (LocationInfo)this.comboBoxVehicles.Items[this.comboBoxVehicles.SelectedIndex];
            }
            
            LocationInfo vehicleInfo = null;
            this.comboBoxVehicles.Items.Clear();
            if (this.LocationList != null)
            {
                this.radioButtonViewSingleLocation.Enabled = this.radioButtonShowOnly.Enabled = true;
                for (i = 0; i < this.LocationList.Count; i++)
                {
                    // Wrappers are added in LocationList order.
                    vehicleInfo = new LocationInfo(LocationList[i]);
                    this.comboBoxVehicles.Items.Add(vehicleInfo);
                }

                bool anv = (this.LocationList.Count != 0);
                // Single and type views are enabled only when there are locations; this overrides
                // the line above.
                this.radioButtonShowOnly.Enabled = this.radioButtonViewSingleLocation.Enabled = anv;

                // Store selected
                ArrayList oldSelectedTypes = new ArrayList();
                // Type selections are saved in the same way before the list is rebuilt.
                for (i = 0; i < this.listBoxLocationTypes.Items.Count; i++)
                {
                    if (this.listBoxLocationTypes.GetSelected(i))
                    {
                        oldSelectedTypes.Add(this.listBoxLocationTypes.Items[i]);
                    }
                }

                // Fill "Show only..."-listbox
                this.listBoxLocationTypes.Items.Clear();
                LocationTypeInfo vti = null;

                // i runs from 0 to the member count minus 1 and is cast to a type, so only enum
                // values in that range can be listed.
                int count = Enum.GetValues(typeof(LocationTypeEnum)).Length;


                // t is the list position of the item just added. With one listed type, it is 0
                // when SetSelected uses it.
                int t = 0;
                int j;
                for (i = 0; i < count; i++)
                {
                    // Every type other than Vehicle is skipped, so the list holds at most one
                    // entry.
                    if (i != (int)LocationTypeEnum.Vehicle)
                        continue;
                    vti = new LocationTypeInfo((LocationTypeEnum)i);
                    this.listBoxLocationTypes.Items.Add(vti);
                    // Previous selections are matched by Type, and each match is removed so it
                    // restores only one entry.
                    for (j = 0; j < oldSelectedTypes.Count; j++)
                    {
                        if (vti.Type == ((LocationTypeInfo)oldSelectedTypes[j]).Type)
                            break;
                    }
                    if (j < oldSelectedTypes.Count)
                    {
                        // Selecting an item raises SelectedIndexChanged, which reselects locations
                        // and redraws.
                        this.listBoxLocationTypes.SetSelected(t, true);
                        oldSelectedTypes.RemoveAt(j);
                    }
                        
                    t++;
                }
                // "Restore" select in vehicle combobox
                if (oldSelected != null)
                {
                    vehicleInfo = null;
                    for (i = 0; i < this.comboBoxVehicles.Items.Count; i++)
                    {
                        vehicleInfo = (LocationInfo)this.comboBoxVehicles.Items[i];
                        // The items were rebuilt, so the earlier selection is found again by
                        // location ID. The early return skips the fallback to the first entry.
                        if (vehicleInfo.TheLocation.ID == oldSelected.TheLocation.ID)
                        {
                            // Setting SelectedIndex raises SelectedIndexChanged, which redraws
                            // when single view is on.
                            this.comboBoxVehicles.SelectedIndex = i;
                            return;
                        }
                    }
                }
                // Without a match, the first vehicle is selected, which also raises
                // SelectedIndexChanged.
                if (this.comboBoxVehicles.Items.Count > 0)
                    this.comboBoxVehicles.SelectedIndex = 0;
            }
            else
            {
                this.radioButtonViewSingleLocation.Enabled = this.radioButtonShowOnly.Enabled = false;
            }
        }

        private void PrintChartPeriodCaptions(NETChart.NETChart chart)
        {
            // Labels are cleared first, so repeated calls do not stack duplicate captions.
            chart.ChartArea.AxisX.ValueLabels.Clear();
            // Labels every available period, subject to the PrintEachNDate step.
            for (int i = 0; i < this.ReportPeriodsAvailable; i++)
            {
                this.AddPeriodForChart(chart, i);
            }
        }

        private void AddPeriodForChart(NETChart.NETChart chart, int period)
        {
            // The date is read before the step test, so period must lie within PeriodStartDates
            // even when it gets no label.
            DateTime d = this.ModelData.Results.PeriodStartDates[period];
            
            // Only every PrintEachNDate-th period gets a label, placed at x = period + 1 to match
            // the 1-based bar positions.
            if (period % this.PrintEachNDate == 0)
            {
                string text = DateUtil.GetPeriodCaption(this.ModelData.Results.ReportLength, d, MainForm.culture);
                chart.ChartArea.AxisX.ValueLabels.Add(period + 1, text);
            }
        }

        /// <summary>
        /// Appends one grid row with the period caption as its row caption and returns it for
        /// filling.
        /// </summary>
        private C1.Win.C1FlexGrid.Row AddPeriodForGrid(int period)
        {
            C1.Win.C1FlexGrid.Row row = this.netFlexGridResourceData.Rows.Add();
            DateTime d = this.ModelData.Results.PeriodStartDates[period];
            
            string text = null;
            text = DateUtil.GetPeriodCaption(this.ModelData.Results.ReportLength, d, MainForm.culture);
            
            row.Caption = text;
            return row;
        }

        /// <summary>
        /// Sets PrintEachNDate from the chart width, the number of available periods and the height
        /// of the axis font, so period labels do not crowd each other.
        /// </summary>
        private void CalculateDistanceBetweenDates()
        {
            // A width of 0 or less skips the measuring and labels every period.
            int chartWidth = this.netChartLocationResource.ChartArea.Size.Width;
            if (chartWidth > 0)
            {
                double chartWidthDouble = (double)chartWidth;
                if (this.ModelData.Results != null &&
                    this.ModelData.Results.Settings != null)
                {
                    chartWidthDouble = chartWidthDouble / this.ReportPeriodsAvailable;
                    System.Drawing.Graphics g = this.CreateGraphics();
                    // The height of a short sample in the axis font is taken as the room one label
                    // needs.
                    SizeF size = g.MeasureString("Test", this.netChartLocationResource.ChartArea.AxisX.Font);
                    size.Height += 1;
                    // Reset before the search so a wider chart can return to a smaller step.
                    this.PrintEachNDate = 1;
                    // PrintEachNDate ends as the smallest step that puts labeled periods at least
                    // one text height plus a pixel apart. Example: 600 px over 120 periods is 5 px
                    // per period; with a text height of 14 px the step becomes 3, giving 15 px.
                    // With zero periods the double division gives infinity and the step stays 1.
                    while (chartWidthDouble * this.PrintEachNDate < size.Height)
                    {
                        this.PrintEachNDate++;
                    }
                }
            }
            else
                this.PrintEachNDate = 1;
        }

        /// <summary>
        /// Only name ordering is handled; for any other field every pair compares equal. String
        /// CompareTo is culture-sensitive.
        /// </summary>
        private int LocationListSorter(LocationData loc1, LocationData loc2)
        {
            switch (this.SortField)
            {
                case FieldTypeEnum.Name:
                    return loc1.Name.CompareTo(loc2.Name);
            }
            return 0;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Fill the selectedLocation list with locations according to what ought to be shown.
        /// </summary>
        private void GetSelectedLocations()
        {
            LocationTypeInfo locType = null;

            if (this.radioButtonShowOnly.Checked)
            {
                // We now show only a sub-selection of vehicle types. Controlled by selecting vehicle type in the
                // listboxInformation holding vehicle types. We first make a new list of only the vehicles that should
                // be shown.
                if (listBoxLocationTypes.SelectedItems.Count > 0)
                {
                    SelectedLocations.Clear();
                }
                for (int i = 0; i < listBoxLocationTypes.Items.Count; i++)
                {
                    if (listBoxLocationTypes.GetSelected(i))
                    {
                        locType = (LocationTypeInfo)listBoxLocationTypes.Items[i];
                        // LocationList must not be null here. Each location of a selected type is
                        // added once, in LocationList order.
                        for (int j = 0; j < this.LocationList.Count; j++)
                        {
                            if (LocationList[j].Type == locType.Type)
                            {
                                this.SelectedLocations.Add(this.LocationList[j]);
                            }
                        }
                    }
                }
            }
            else if (this.radioButtonViewAllLocations.Checked)
            {
                if (LocationList != null)
                {
                    SelectedLocations.Clear();
                    SelectedLocations.AddRange(LocationList);
                }
            }
            else if (this.comboBoxVehicles.SelectedIndex >= 0)
            {
                SelectedLocations.Clear();
                LocationInfo vi = (LocationInfo)this.comboBoxVehicles.Items[this.comboBoxVehicles.SelectedIndex];
                SelectedLocations.Add(vi.TheLocation);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// A change shows the chart and rebuilds the table header; ViewResults is left to the
        /// caller.
        /// </summary>
        private DataTypeToShowEnum DataTypeToShow
        {
            get { return this.dataTypeToShow; }
            set
            {
                if (value != this.dataTypeToShow)
                {
                    this.dataTypeToShow = value;
                    switch (value)
                    {
                        case DataTypeToShowEnum.WorkDataAll:
                            this.netChartLocationResource.Visible = true;
                            this.InitTable();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A change sets up the chart axis and footer for the new mode, updates the selection where
        /// the mode needs it and redraws once. Setting the same value does nothing.
        /// </summary>
        private LocationModeToShowEnum LocationModeToShow
        {
            get { return this.locationModeToShow; }
            set
            {
                if (this.locationModeToShow != value)
                {
                    this.locationModeToShow = value;
                    switch (this.locationModeToShow)
                    {
                        case LocationModeToShowEnum.All:
                            // All shows every location, copied fresh from LocationList.
                            this.SelectedLocations.Clear();
                            if (LocationList != null)
                                this.SelectedLocations.AddRange(LocationList);
                            this.netChartLocationResource.Footer.Visible = false;
                            // ValueLabels makes the x axis show the per-location names added by
                            // ViewLocationResult.
                            this.netChartLocationResource.ChartArea.AxisX.AnnoMethod = AnnotationMethodEnum.ValueLabels;
                            this.netChartLocationResource.ChartArea.AxisX.AnnotationRotation = 45;
                            break;
                        case LocationModeToShowEnum.SelectedTypes:
                            this.listBoxLocationTypes.Enabled = true;
                            this.netChartLocationResource.Footer.Visible = false;
                            this.netChartLocationResource.ChartArea.AxisX.AnnoMethod = AnnotationMethodEnum.ValueLabels;
                            this.netChartLocationResource.ChartArea.AxisX.AnnotationRotation = 45;
                            // Refiltered from the type list, which was just enabled.
                            this.GetSelectedLocations();
                            break;
                        case LocationModeToShowEnum.Single:
                            // Needs a selection in the combo; with SelectedIndex at -1 the item
                            // lookup throws.
                            LocationInfo vehInfo = (LocationInfo)this.comboBoxVehicles.Items[this.comboBoxVehicles.SelectedIndex];
                            this.netChartLocationResource.Footer.Visible = true;
                            this.netChartLocationResource.Footer.Text = string.Format("Period (for {0})", vehInfo.Name);
                            this.comboBoxVehicles.Enabled = true;
                            // Period captions replace the location names on the x axis.
                            this.PrintChartPeriodCaptions(this.netChartLocationResource);
                            break;
                    }

                    this.ViewResults();
                }
            }
        }

        private bool ShowResultsAsPercentage
        {
            get { return this.showResultsAsPercentage; }
            set
            {
                // Formats and axis settings differ between percent and hours, so both table and
                // chart are rebuilt, and only on an actual change.
                if (this.showResultsAsPercentage != value)
                {
                    this.showResultsAsPercentage = value;
                    this.InitTable();
                    this.InitGraph();
                }
            }
        }

        /// <summary>
        /// Only stores the value; callers call ViewResults to redraw.
        /// </summary>
        private GroupByEnum GroupBy
        {
            get { return this.groupBy; }
            set
            {
                if (this.groupBy != value)
                {
                    this.groupBy = value;
                }
            }
        }

        #endregion

        #region Events from controls

        /// <summary>
        /// Limits the table to the space below the presentation radio buttons and recomputes the
        /// period label step. The new step is used the next time period labels are added.
        /// </summary>
        private void panelMain2_Resize(object sender, EventArgs e)
        {
            Size resdataSize = this.splitContainerMain.Panel2.ClientSize;
            Size s = resdataSize;
            s.Height -= (this.radioButtonChart.Bottom + 16);  // 16 pixlar av typ utrymmet mellan panelPresentation och panelMain2
            
            // Below 10 px the grid is hidden, but it is still given the size.
            if (s.Width < 10 || s.Height < 10)
                this.netFlexGridResourceData.Visible = false;
            
            this.netFlexGridResourceData.SetMaximumSize(s);
            this.netFlexGridResourceData.OnRowColChanged(0);

            this.CalculateDistanceBetweenDates();
        }

        private void tableResourceData_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            this.netFlexGridResourceData.OnRowColChanged(0);
        }

        private void ViewVehiclesChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only single view reacts. In other modes a new combo choice is kept for later, and
        /// nothing is redrawn.
        /// </summary>
        private void comboBoxVehicles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.radioButtonViewSingleLocation.Checked)
            {
                LocationInfo vi = (LocationInfo)this.comboBoxVehicles.Items[this.comboBoxVehicles.SelectedIndex];
                this.SelectedLocations.Clear();
                this.SelectedLocations.Add(vi.TheLocation);
                this.netChartLocationResource.Footer.Text = string.Format("Period (for {0})", vi.Name);
                this.ViewResults();
            }
        }

        /// <summary>
        /// Shared by the Table and Chart buttons, so it runs for the button being unchecked and for
        /// the one being checked, and both runs set the same visibility. With no data rows, nothing
        /// changes until the next redraw.
        /// </summary>
        private void radioButtonTable_CheckedChanged(object sender, EventArgs e)
        {
            switch (this.DataTypeToShow)
            {
                case DataTypeToShowEnum.WorkDataAll:
                    if (this.netFlexGridResourceData.Rows.Count > this.netFlexGridResourceData.Rows.Fixed)
                    {
                        this.netChartLocationResource.Visible = this.radioButtonChart.Checked;
                        this.netFlexGridResourceData.Visible = this.radioButtonTable.Checked;
                    }
                    break;
            }
        }

        private void groupBoxPresentation_Resize(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reacts only to becoming checked. Leaving this mode is handled by the handler of the
        /// button that becomes checked.
        /// </summary>
        private void radioButtonViewAllVehicles_CheckedChanged(object sender, EventArgs e)
        {
            if( radioButtonViewAllLocations.Checked )
            {
                this.LocationModeToShow = LocationModeToShowEnum.All;
            }
        }
        private void radioButtonShowOnly_CheckedChanged(object sender, EventArgs e)
        {
            if( radioButtonShowOnly.Checked )
            {
                this.LocationModeToShow = LocationModeToShowEnum.SelectedTypes;
            }
            else
            {
                // Leaving type mode only disables the list, and its selection stays for the next
                // time.
                this.listBoxLocationTypes.Enabled = false;
            }
        }
        private void OnViewSingleLocation_checkedChanged(object sender, EventArgs e)
        {
            if( radioButtonViewSingleLocation.Checked )
            {
                this.LocationModeToShow = LocationModeToShowEnum.Single;
            }
            else
            {
                // Leaving single view disables the combo, and its selection stays.
                this.comboBoxVehicles.Enabled = false;
            }
        }

        private void radioButtonGroupEachVehicle_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                // GroupBy is set before the redraw reads it.
                this.GroupBy = GroupByEnum.EachLocation;
                this.ViewResults();
            }
        }

        private void radioButtonGroupVehicleType_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                this.GroupBy = GroupByEnum.LocationType;
                this.ViewResults();
            }
        }

        private void DataStorage_NewOutputEvent()
        {
            object[] param = new object[1];
            // param holds the single argument passed to LoadData.
            LoadDelegate loadDelegate = new LoadDelegate(this.LoadData);
            try
            {
                // Invoke runs LoadData on the UI thread; anything it throws is ignored.
                this.Invoke(loadDelegate, param);
            }
            catch { }
        }

        private void GlobalSettings_AfterUnitSystemChangedEvent()
        {
            this.InitUnitSystem();
        }
        
        private void listBoxLocationTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A change in the type selection reselects and redraws at once.
            this.GetSelectedLocations();
            this.ViewResults();
        }

        /// <summary>
        /// This button is checked in InitializeComponent before the handler is attached, so the
        /// handler first runs on a user change. Resorting changes the bar order but leaves the
        /// statistics intact, because they are found by ID.
        /// </summary>
        private void radioButtonSortName_CheckedChanged(object sender, EventArgs e)
        {
            if( radioButtonSortName.Checked )
            {
                this.SortField = FieldTypeEnum.Name;
                this.LocationList.Sort(this.LocationListSorter);
                this.ViewResults();
            }
        }

        private void netChartVehicleResource_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (this.radioButtonViewSingleLocation.Checked)
                {
                    // In single view a double click switches back to all locations.
                    this.radioButtonViewAllLocations.Checked = !this.radioButtonViewAllLocations.Checked;
                }
                else if (this.radioButtonViewAllLocations.Checked)
                {
                    // Chart x positions start at 1, so subtracting 1 gives an index into
                    // LocationList. The bars follow that list's order when they are drawn per
                    // location.
                    int idx = this.netChartLocationResource.GetDataIndexFromMousePos() - 1;
                    if (idx >= 0)
                    {
                        // An index past the end of LocationList throws and is swallowed by the
                        // empty catch below.
                        LocationData tl = LocationList[idx];
                        LocationInfo vi = null;
                        for (int i = 0; i < this.comboBoxVehicles.Items.Count; i++)
                        {
                            vi = (LocationInfo)this.comboBoxVehicles.Items[i];
                            // Comparing references works because the combo items wrap the same
                            // LocationData objects as LocationList.
                            if (vi.TheLocation == tl)
                            {
                                // The combo index is set first, because switching to Single reads
                                // the selected item.
                                this.comboBoxVehicles.SelectedIndex = i;
                                this.radioButtonViewSingleLocation.Checked = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void radioButtonTypeWorkDataAll_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonTypeWorkDataAll.Checked)
            {
                // The setter does nothing when the value is already WorkDataAll, so this mainly
                // redraws.
                this.DataTypeToShow = DataTypeToShowEnum.WorkDataAll;
                this.ViewResults();
            }
        }
        private void splitContainerMain_Panel2_Resize(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Runs once when the form loads. Later size changes are left to the chart's anchoring on
        /// all four sides.
        /// </summary>
        private void VehicleResourceForm_Load(object sender, EventArgs e)
        {
            Size chartSize = this.splitContainerMain.Panel2.ClientSize;
            // The chart fills Panel2 below its top edge, with an 8 px bottom margin and the left
            // offset repeated on the right.
            chartSize.Height -= this.netChartLocationResource.Top + 8;
            chartSize.Width -= this.netChartLocationResource.Left * 2;
            this.netChartLocationResource.Size = chartSize;
            this.netFlexGridResourceData.OnRowColChanged(0);
        }

        private void checkBoxShowTime_CheckedChanged(object sender, EventArgs e)
        {
            // This toggles rather than reading Checked. The flag and the box stay in step only
            // because they start as unchecked and percent, and every change goes through here.
            this.ShowResultsAsPercentage = !this.ShowResultsAsPercentage;
            this.ViewResults();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Creates and lays out all controls and wires their events. Several radio buttons are set
        /// to checked before their CheckedChanged handlers are attached, so the starting state
        /// raises no handler and matches the enum defaults in the backing fields.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationsStateStatisticsForm));
            this.netFlexGrid1 = new NETFlexGrid.NETFlexGrid();
            this.netFlexGridResourceData = new NETFlexGrid.NETFlexGrid();
            this.radioButtonViewSingleLocation = new System.Windows.Forms.RadioButton();
            this.comboBoxVehicles = new System.Windows.Forms.ComboBox();
            this.radioButtonViewAllLocations = new System.Windows.Forms.RadioButton();
            this.netChartLocationResource = new NETChart.NETChart();
            this.radioButtonTable = new System.Windows.Forms.RadioButton();
            this.radioButtonChart = new System.Windows.Forms.RadioButton();
            this.listBoxLocationTypes = new System.Windows.Forms.ListBox();
            this.labelViewModeCaption = new System.Windows.Forms.Label();
            this.radioButtonShowOnly = new System.Windows.Forms.RadioButton();
            this.panelMain2 = new System.Windows.Forms.Panel();
            this.panelPresentation = new ExtendedPanel.ExtendedPanel();
            this.labelPresentationCaption = new System.Windows.Forms.Label();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.panelViewMode = new ExtendedPanel.ExtendedPanel();
            this.panelGroupBy = new ExtendedPanel.ExtendedPanel();
            this.radioButtonGroupEachLocation = new System.Windows.Forms.RadioButton();
            this.radioButtonGroupLocationType = new System.Windows.Forms.RadioButton();
            this.labelGroupCation = new System.Windows.Forms.Label();
            this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
            this.radioButtonSortName = new System.Windows.Forms.RadioButton();
            this.radioButtonSortUtilization = new System.Windows.Forms.RadioButton();
            this.labelSortCaption = new System.Windows.Forms.Label();
            this.panelTypeToShow = new ExtendedPanel.ExtendedPanel();
            this.radioButtonTypeWorkDataAll = new System.Windows.Forms.RadioButton();
            this.labelTypeToShow = new System.Windows.Forms.Label();
            this.checkBoxShowTime = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridResourceData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChartLocationResource)).BeginInit();
            this.panelMain2.SuspendLayout();
            this.panelPresentation.SuspendLayout();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.panelViewMode.SuspendLayout();
            this.panelGroupBy.SuspendLayout();
            this.extendedPanel1.SuspendLayout();
            this.panelTypeToShow.SuspendLayout();
            this.SuspendLayout();
            // 
            // netFlexGrid1
            // 
            this.netFlexGrid1.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGrid1.AutoAdjustSize = false;
            this.netFlexGrid1.AutoClipboard = true;
            this.netFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.netFlexGrid1.EnableContextMenu = true;
            this.netFlexGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGrid1.Location = new System.Drawing.Point(100, 100);
            this.netFlexGrid1.Name = "netFlexGrid1";
            this.netFlexGrid1.Rows.DefaultSize = 19;
            this.netFlexGrid1.Size = new System.Drawing.Size(200, 200);
            this.netFlexGrid1.StyleInfo = resources.GetString("netFlexGrid1.StyleInfo");
            this.netFlexGrid1.TabIndex = 1;
            this.netFlexGrid1.Visible = false;
            // 
            // netFlexGridResourceData
            // 
            this.netFlexGridResourceData.AllowEditing = false;
            this.netFlexGridResourceData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridResourceData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.Columns;
            this.netFlexGridResourceData.AutoAdjustSize = false;
            this.netFlexGridResourceData.AutoClipboard = true;
            this.netFlexGridResourceData.ColumnInfo = resources.GetString("netFlexGridResourceData.ColumnInfo");
            this.netFlexGridResourceData.EnableContextMenu = true;
            this.netFlexGridResourceData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridResourceData.Location = new System.Drawing.Point(357, 7);
            this.netFlexGridResourceData.Name = "netFlexGridResourceData";
            this.netFlexGridResourceData.Rows.Count = 5;
            this.netFlexGridResourceData.Rows.DefaultSize = 19;
            this.netFlexGridResourceData.Size = new System.Drawing.Size(226, 116);
            this.netFlexGridResourceData.StyleInfo = resources.GetString("netFlexGridResourceData.StyleInfo");
            this.netFlexGridResourceData.TabIndex = 4;
            this.netFlexGridResourceData.Visible = false;
            this.netFlexGridResourceData.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.tableResourceData_AfterResizeColumn);
            // 
            // radioButtonViewSingleLocation
            // 
            this.radioButtonViewSingleLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonViewSingleLocation.Location = new System.Drawing.Point(16, 112);
            this.radioButtonViewSingleLocation.Name = "radioButtonViewSingleLocation";
            this.radioButtonViewSingleLocation.Size = new System.Drawing.Size(104, 24);
            this.radioButtonViewSingleLocation.TabIndex = 3;
            this.radioButtonViewSingleLocation.Text = "Single location";
            this.radioButtonViewSingleLocation.CheckedChanged += new System.EventHandler(this.OnViewSingleLocation_checkedChanged);
            // 
            // comboBoxVehicles
            // 
            this.comboBoxVehicles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVehicles.Enabled = false;
            this.comboBoxVehicles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxVehicles.Location = new System.Drawing.Point(120, 112);
            this.comboBoxVehicles.Name = "comboBoxVehicles";
            this.comboBoxVehicles.Size = new System.Drawing.Size(144, 21);
            this.comboBoxVehicles.TabIndex = 4;
            this.comboBoxVehicles.SelectedIndexChanged += new System.EventHandler(this.comboBoxVehicles_SelectedIndexChanged);
            // 
            // radioButtonViewAllLocations
            // 
            this.radioButtonViewAllLocations.Checked = true;
            this.radioButtonViewAllLocations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonViewAllLocations.Location = new System.Drawing.Point(16, 32);
            this.radioButtonViewAllLocations.Name = "radioButtonViewAllLocations";
            this.radioButtonViewAllLocations.Size = new System.Drawing.Size(104, 24);
            this.radioButtonViewAllLocations.TabIndex = 0;
            this.radioButtonViewAllLocations.TabStop = true;
            this.radioButtonViewAllLocations.Text = "All locations";
            this.radioButtonViewAllLocations.CheckedChanged += new System.EventHandler(this.radioButtonViewAllVehicles_CheckedChanged);
            // 
            // netChartLocationResource
            // 
            this.netChartLocationResource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.netChartLocationResource.BackColor = System.Drawing.Color.Transparent;
            this.netChartLocationResource.Cursor = System.Windows.Forms.Cursors.Cross;
            this.netChartLocationResource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netChartLocationResource.Location = new System.Drawing.Point(7, 37);
            this.netChartLocationResource.Name = "netChartLocationResource";
            this.netChartLocationResource.PropBag = resources.GetString("netChartLocationResource.PropBag");
            this.netChartLocationResource.ShowStackedTooltip = false;
            this.netChartLocationResource.ShowType = NETChart.NETChart.ShowTypes.Y;
            this.netChartLocationResource.Size = new System.Drawing.Size(501, 319);
            this.netChartLocationResource.TabIndex = 7;
            this.netChartLocationResource.DoubleClick += new System.EventHandler(this.netChartVehicleResource_DoubleClick);
            // 
            // radioButtonTable
            // 
            this.radioButtonTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonTable.Location = new System.Drawing.Point(71, 7);
            this.radioButtonTable.Name = "radioButtonTable";
            this.radioButtonTable.Size = new System.Drawing.Size(104, 24);
            this.radioButtonTable.TabIndex = 1;
            this.radioButtonTable.Text = "Table";
            this.radioButtonTable.CheckedChanged += new System.EventHandler(this.radioButtonTable_CheckedChanged);
            // 
            // radioButtonChart
            // 
            this.radioButtonChart.Checked = true;
            this.radioButtonChart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonChart.Location = new System.Drawing.Point(7, 7);
            this.radioButtonChart.Name = "radioButtonChart";
            this.radioButtonChart.Size = new System.Drawing.Size(64, 24);
            this.radioButtonChart.TabIndex = 0;
            this.radioButtonChart.TabStop = true;
            this.radioButtonChart.Text = "Chart";
            this.radioButtonChart.CheckedChanged += new System.EventHandler(this.radioButtonTable_CheckedChanged);
            // 
            // listBoxLocationTypes
            // 
            this.listBoxLocationTypes.Enabled = false;
            this.listBoxLocationTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBoxLocationTypes.Location = new System.Drawing.Point(120, 56);
            this.listBoxLocationTypes.Name = "listBoxLocationTypes";
            this.listBoxLocationTypes.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxLocationTypes.Size = new System.Drawing.Size(144, 43);
            this.listBoxLocationTypes.TabIndex = 2;
            this.listBoxLocationTypes.SelectedIndexChanged += new System.EventHandler(this.listBoxLocationTypes_SelectedIndexChanged);
            // 
            // labelViewModeCaption
            // 
            this.labelViewModeCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelViewModeCaption.Location = new System.Drawing.Point(16, 16);
            this.labelViewModeCaption.Name = "labelViewModeCaption";
            this.labelViewModeCaption.Size = new System.Drawing.Size(104, 16);
            this.labelViewModeCaption.TabIndex = 1;
            this.labelViewModeCaption.Text = "Show locations";
            // 
            // radioButtonShowOnly
            // 
            this.radioButtonShowOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonShowOnly.Location = new System.Drawing.Point(16, 56);
            this.radioButtonShowOnly.Name = "radioButtonShowOnly";
            this.radioButtonShowOnly.Size = new System.Drawing.Size(104, 24);
            this.radioButtonShowOnly.TabIndex = 1;
            this.radioButtonShowOnly.Text = "Show only:";
            this.radioButtonShowOnly.CheckedChanged += new System.EventHandler(this.radioButtonShowOnly_CheckedChanged);
            // 
            // panelMain2
            // 
            this.panelMain2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain2.Controls.Add(this.panelPresentation);
            this.panelMain2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain2.Location = new System.Drawing.Point(0, 0);
            this.panelMain2.Name = "panelMain2";
            this.panelMain2.Padding = new System.Windows.Forms.Padding(15);
            this.panelMain2.Size = new System.Drawing.Size(936, 542);
            this.panelMain2.TabIndex = 0;
            this.panelMain2.Resize += new System.EventHandler(this.panelMain2_Resize);
            // 
            // panelPresentation
            // 
            this.panelPresentation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPresentation.BorderColor = System.Drawing.Color.Gray;
            this.panelPresentation.CaptionColorOne = System.Drawing.Color.White;
            this.panelPresentation.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelPresentation.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelPresentation.CaptionTextColor = System.Drawing.Color.Black;
            this.panelPresentation.Controls.Add(this.labelPresentationCaption);
            this.panelPresentation.Controls.Add(this.splitContainerMain);
            this.panelPresentation.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelPresentation.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelPresentation.Location = new System.Drawing.Point(16, 16);
            this.panelPresentation.Name = "panelPresentation";
            this.panelPresentation.ShowCaption = false;
            this.panelPresentation.Size = new System.Drawing.Size(904, 512);
            this.panelPresentation.TabIndex = 14;
            this.panelPresentation.Resize += new System.EventHandler(this.groupBoxPresentation_Resize);
            // 
            // labelPresentationCaption
            // 
            this.labelPresentationCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPresentationCaption.Location = new System.Drawing.Point(16, 16);
            this.labelPresentationCaption.Name = "labelPresentationCaption";
            this.labelPresentationCaption.Size = new System.Drawing.Size(168, 16);
            this.labelPresentationCaption.TabIndex = 1;
            this.labelPresentationCaption.Text = "Location resources";
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Location = new System.Drawing.Point(19, 35);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.AutoScroll = true;
            this.splitContainerMain.Panel1.Controls.Add(this.panelViewMode);
            this.splitContainerMain.Panel1.Controls.Add(this.panelGroupBy);
            this.splitContainerMain.Panel1.Controls.Add(this.extendedPanel1);
            this.splitContainerMain.Panel1.Controls.Add(this.panelTypeToShow);
            this.splitContainerMain.Panel1MinSize = 298;
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.checkBoxShowTime);
            this.splitContainerMain.Panel2.Controls.Add(this.radioButtonTable);
            this.splitContainerMain.Panel2.Controls.Add(this.radioButtonChart);
            this.splitContainerMain.Panel2.Controls.Add(this.netChartLocationResource);
            this.splitContainerMain.Panel2.Controls.Add(this.netFlexGridResourceData);
            this.splitContainerMain.Size = new System.Drawing.Size(882, 473);
            this.splitContainerMain.SplitterDistance = 298;
            this.splitContainerMain.TabIndex = 18;
            // 
            // panelViewMode
            // 
            this.panelViewMode.BorderColor = System.Drawing.Color.Gray;
            this.panelViewMode.CaptionColorOne = System.Drawing.Color.White;
            this.panelViewMode.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelViewMode.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelViewMode.CaptionTextColor = System.Drawing.Color.Black;
            this.panelViewMode.Controls.Add(this.radioButtonViewAllLocations);
            this.panelViewMode.Controls.Add(this.listBoxLocationTypes);
            this.panelViewMode.Controls.Add(this.labelViewModeCaption);
            this.panelViewMode.Controls.Add(this.radioButtonShowOnly);
            this.panelViewMode.Controls.Add(this.radioButtonViewSingleLocation);
            this.panelViewMode.Controls.Add(this.comboBoxVehicles);
            this.panelViewMode.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelViewMode.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelViewMode.Location = new System.Drawing.Point(3, 7);
            this.panelViewMode.Name = "panelViewMode";
            this.panelViewMode.ShowCaption = false;
            this.panelViewMode.Size = new System.Drawing.Size(274, 144);
            this.panelViewMode.TabIndex = 14;
            // 
            // panelGroupBy
            // 
            this.panelGroupBy.BorderColor = System.Drawing.Color.Gray;
            this.panelGroupBy.CaptionColorOne = System.Drawing.Color.White;
            this.panelGroupBy.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelGroupBy.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelGroupBy.CaptionTextColor = System.Drawing.Color.Black;
            this.panelGroupBy.Controls.Add(this.radioButtonGroupEachLocation);
            this.panelGroupBy.Controls.Add(this.radioButtonGroupLocationType);
            this.panelGroupBy.Controls.Add(this.labelGroupCation);
            this.panelGroupBy.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelGroupBy.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelGroupBy.Location = new System.Drawing.Point(3, 157);
            this.panelGroupBy.Name = "panelGroupBy";
            this.panelGroupBy.ShowCaption = false;
            this.panelGroupBy.Size = new System.Drawing.Size(274, 73);
            this.panelGroupBy.TabIndex = 14;
            // 
            // radioButtonGroupEachLocation
            // 
            this.radioButtonGroupEachLocation.Checked = true;
            this.radioButtonGroupEachLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonGroupEachLocation.Location = new System.Drawing.Point(16, 40);
            this.radioButtonGroupEachLocation.Name = "radioButtonGroupEachLocation";
            this.radioButtonGroupEachLocation.Size = new System.Drawing.Size(104, 24);
            this.radioButtonGroupEachLocation.TabIndex = 2;
            this.radioButtonGroupEachLocation.TabStop = true;
            this.radioButtonGroupEachLocation.Text = "Each location";
            this.radioButtonGroupEachLocation.CheckedChanged += new System.EventHandler(this.radioButtonGroupEachVehicle_CheckedChanged);
            // 
            // radioButtonGroupLocationType
            // 
            this.radioButtonGroupLocationType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonGroupLocationType.Location = new System.Drawing.Point(140, 40);
            this.radioButtonGroupLocationType.Name = "radioButtonGroupLocationType";
            this.radioButtonGroupLocationType.Size = new System.Drawing.Size(104, 24);
            this.radioButtonGroupLocationType.TabIndex = 2;
            this.radioButtonGroupLocationType.Text = "Location type";
            this.radioButtonGroupLocationType.CheckedChanged += new System.EventHandler(this.radioButtonGroupVehicleType_CheckedChanged);
            // 
            // labelGroupCation
            // 
            this.labelGroupCation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGroupCation.Location = new System.Drawing.Point(16, 16);
            this.labelGroupCation.Name = "labelGroupCation";
            this.labelGroupCation.Size = new System.Drawing.Size(91, 21);
            this.labelGroupCation.TabIndex = 1;
            this.labelGroupCation.Text = "Group by";
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanel1.Controls.Add(this.radioButtonSortName);
            this.extendedPanel1.Controls.Add(this.radioButtonSortUtilization);
            this.extendedPanel1.Controls.Add(this.labelSortCaption);
            this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanel1.Location = new System.Drawing.Point(3, 236);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.ShowCaption = false;
            this.extendedPanel1.Size = new System.Drawing.Size(274, 71);
            this.extendedPanel1.TabIndex = 15;
            // 
            // radioButtonSortName
            // 
            this.radioButtonSortName.Checked = true;
            this.radioButtonSortName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonSortName.Location = new System.Drawing.Point(16, 40);
            this.radioButtonSortName.Name = "radioButtonSortName";
            this.radioButtonSortName.Size = new System.Drawing.Size(104, 24);
            this.radioButtonSortName.TabIndex = 2;
            this.radioButtonSortName.TabStop = true;
            this.radioButtonSortName.Text = "Name";
            this.radioButtonSortName.CheckedChanged += new System.EventHandler(this.radioButtonSortName_CheckedChanged);
            // 
            // radioButtonSortUtilization
            // 
            this.radioButtonSortUtilization.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonSortUtilization.Location = new System.Drawing.Point(140, 40);
            this.radioButtonSortUtilization.Name = "radioButtonSortUtilization";
            this.radioButtonSortUtilization.Size = new System.Drawing.Size(104, 24);
            this.radioButtonSortUtilization.TabIndex = 2;
            this.radioButtonSortUtilization.Text = "Utilization";
            this.radioButtonSortUtilization.Visible = false;
            // 
            // labelSortCaption
            // 
            this.labelSortCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSortCaption.Location = new System.Drawing.Point(16, 16);
            this.labelSortCaption.Name = "labelSortCaption";
            this.labelSortCaption.Size = new System.Drawing.Size(90, 21);
            this.labelSortCaption.TabIndex = 1;
            this.labelSortCaption.Text = "Sort by";
            // 
            // panelTypeToShow
            // 
            this.panelTypeToShow.BorderColor = System.Drawing.Color.Gray;
            this.panelTypeToShow.CaptionColorOne = System.Drawing.Color.White;
            this.panelTypeToShow.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelTypeToShow.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelTypeToShow.CaptionTextColor = System.Drawing.Color.Black;
            this.panelTypeToShow.Controls.Add(this.radioButtonTypeWorkDataAll);
            this.panelTypeToShow.Controls.Add(this.labelTypeToShow);
            this.panelTypeToShow.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelTypeToShow.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelTypeToShow.Location = new System.Drawing.Point(3, 313);
            this.panelTypeToShow.Name = "panelTypeToShow";
            this.panelTypeToShow.ShowCaption = false;
            this.panelTypeToShow.Size = new System.Drawing.Size(274, 68);
            this.panelTypeToShow.TabIndex = 16;
            // 
            // radioButtonTypeWorkDataAll
            // 
            this.radioButtonTypeWorkDataAll.Checked = true;
            this.radioButtonTypeWorkDataAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonTypeWorkDataAll.Location = new System.Drawing.Point(16, 40);
            this.radioButtonTypeWorkDataAll.Name = "radioButtonTypeWorkDataAll";
            this.radioButtonTypeWorkDataAll.Size = new System.Drawing.Size(104, 24);
            this.radioButtonTypeWorkDataAll.TabIndex = 2;
            this.radioButtonTypeWorkDataAll.TabStop = true;
            this.radioButtonTypeWorkDataAll.Text = "Work data (all)";
            this.radioButtonTypeWorkDataAll.CheckedChanged += new System.EventHandler(this.radioButtonTypeWorkDataAll_CheckedChanged);
            // 
            // labelTypeToShow
            // 
            this.labelTypeToShow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTypeToShow.Location = new System.Drawing.Point(16, 16);
            this.labelTypeToShow.Name = "labelTypeToShow";
            this.labelTypeToShow.Size = new System.Drawing.Size(102, 21);
            this.labelTypeToShow.TabIndex = 1;
            this.labelTypeToShow.Text = "Data type";
            // 
            // checkBoxShowTime
            // 
            this.checkBoxShowTime.AutoSize = true;
            this.checkBoxShowTime.Location = new System.Drawing.Point(150, 12);
            this.checkBoxShowTime.Name = "checkBoxShowTime";
            this.checkBoxShowTime.Size = new System.Drawing.Size(104, 17);
            this.checkBoxShowTime.TabIndex = 18;
            this.checkBoxShowTime.Text = "Show time spent";
            this.checkBoxShowTime.UseVisualStyleBackColor = true;
            this.checkBoxShowTime.CheckedChanged += new System.EventHandler(this.checkBoxShowTime_CheckedChanged);
            // 
            // LocationsStateStatisticsForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "LocationsStateStatisticsForm";
            this.Size = new System.Drawing.Size(936, 542);
            this.Load += new System.EventHandler(this.VehicleResourceForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridResourceData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChartLocationResource)).EndInit();
            this.panelMain2.ResumeLayout(false);
            this.panelPresentation.ResumeLayout(false);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.Panel2.PerformLayout();
            this.splitContainerMain.ResumeLayout(false);
            this.panelViewMode.ResumeLayout(false);
            this.panelGroupBy.ResumeLayout(false);
            this.extendedPanel1.ResumeLayout(false);
            this.panelTypeToShow.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
