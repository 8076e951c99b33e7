/*
 * Helper types for the vehicle resource form that turn each vehicle's per-period simulation
 * statistics into figures the form can chart, sort and copy. VehicleStatInfo is built with a last
 * period and replays periods 0 to that period in order. For each one it appends a row of time-type
 * values and a row of scheduled, active, work and non-available totals, and it merges work time
 * per mine area into a WorkTimePerMineAreaAndPeriodList. Percentages divide those rows or running
 * totals by scheduled time, which can optionally include non-available time. Breakdown counts and
 * times are read from the vehicle's periodic broken info. WorkTimeAtMineAreaStatus lets callers
 * step through mine areas one at a time, and the remaining small classes carry series values,
 * averaged task times per area and vehicle type names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;



using NETChart;	// Series, DataSeriesValue





using SyvoLia.Baseclasses;
using SyvoLia.Core;


namespace MineSimulator.Forms
{
    public partial class VehicleResourceForm : SubScreenBase
    {

        enum DataTypeToShowEnum
        {
            WorkDataAll,
            WorkPerArea,
            BrokenInfo
        }

        enum VehicleModeToShowEnum
        {
            All,
            SelectedTypes,
            Single,

        }

        enum GroupByEnum
        {
            EachVehicle,
            VehicleType,
            Period
        }

        enum SortEnum
        {
            Name,
            Utilization
        }

        /// <summary>
        /// Collect the data in the form to the clipboard , so that data can be pasted to excel.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            // Any exception thrown while collecting or copying is caught and dropped, so a failed
            // copy leaves the clipboard as it was and shows no message.
            try
            {
                CollectSummaryDataToClipbord();
            }
            catch
            {

            }
        }



        /// <summary>
        /// Per-vehicle statistics cache. Rows in Statistics and TotalTimes are appended, never
        /// inserted, so the row index equals the period only when periods are added in order
        /// starting at 0, as the constructor does.
        /// </summary>
        class VehicleStatInfo
        {
            public Guid VehicleID = Guid.Empty;
            public List<double[]> Statistics = new List<double[]>(); // list with length = Number of periods, each item containing double array with length = TotalItemsPerPeriod
            public List<double[]> TotalTimes = new List<double[]>(); // list with length = Number of periods, each item containing double array with length = TotalItemsPerPeriod
            /// <summary>
            /// Each Statistics row holds all main time types first, then the sub-state times
            /// directly after them, so sub-state values start at index NumberOfTimeStatisticTypes.
            /// </summary>
            public int TotalItemsPerPeriod = MineVehicle.NumberOfTimeStatisticTypes + MineVehicle.NumberOfSubTimeStatisticTypes;

            /// <summary>
            /// Running sum per time-type index over every period that has been calculated, laid out
            /// the same way as a Statistics row.
            /// </summary>
            public double[] TotalSumForEachTimeType;

            public WorkTimePerMineAreaAndPeriodList WorkTimePerAreaAndPeriodStatistics;
            public WorkTimeAtMineAreaStatus WorkTimePerAreaStatus = new WorkTimeAtMineAreaStatus();

            /// <summary>
            /// Static, so setting it changes the divisor of every percentage getter for all
            /// vehicles at once. When true, non-available time is added to scheduled time in the
            /// denominator.
            /// </summary>
            public static bool IncludeNonAvailableTime = false;

            private double TotalScheduledTime=0;
            private double TotalNonAvailableTime=0;
            private int TotalPeriods=0;

            protected ModelDataHolder ModelData;

            /// <summary>
            /// Kinds of broken info read by GetStatistics: the breakdown kinds return a count of
            /// events, the time kinds return the summed value.
            /// </summary>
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
            /// Column order of each four-element TotalTimes row; the casts index straight into that
            /// array.
            /// </summary>
            private enum TimeStatisticsTypesEnum
            {
                Scheduled,
                Active,
                Work,
                NonAvailable
            }

            public VehicleStatInfo(ModelDataHolder modelData, MineVehicle veh, int lastPeriod)
            {
                ModelData = modelData;
                VehicleID = veh.ID;
                // get the times in the form of several list where each item in list is a period and each item contains an array of the different statistics

                TotalTimes.Clear();
                // The totals array is sized from TotalItemsPerPeriod, which the field initializer
                // has already set before this body runs.
                TotalSumForEachTimeType = new double[TotalItemsPerPeriod];
                TotalScheduledTime = 0;
                // The bound is inclusive, so a lastPeriod of 2 calculates periods 0, 1 and 2.
                for(int i = 0; i <= lastPeriod; i++)
                {
                    RecalculateNewPeriod(veh, i);
                }
                    
            }

            /// <summary>
            /// Only clears the handled-area list, so a new pass over mine areas can start; computed
            /// statistics are kept.
            /// </summary>
            public void Reset()
            {
                if (WorkTimePerAreaStatus != null)
                {
                    WorkTimePerAreaStatus.Reset();
                }
            }

            /// <summary>
            /// Appends one period. A Statistics row is added only when the vehicle has per-period
            /// time statistics, and CalculateStatistics appends the matching TotalTimes row. A
            /// vehicle without them gets neither row, so the period getters must not be called for
            /// it.
            /// </summary>
            public void RecalculateNewPeriod(MineVehicle veh, int period)
            {
                if (veh.StatisticsTimePerTimeTypePerPeriod.Count != 0)
                {
                    TotalPeriods = veh.StatisticsTimePerTimeTypePerPeriod.Count;
                    Statistics.Add(new double[TotalItemsPerPeriod]);
                    CalculateStatistics(veh, period);
                }

                // Area work time is gathered when either sections or locations hold data for this
                // vehicle, independently of the time statistics above.
                if ((veh.StatisticsPeriodicWorkTimeAtSections != null &&  veh.StatisticsPeriodicWorkTimeAtSections.Count > 0) ||
                    (veh.StatisticsPeriodicWorkTimeAtLocations != null && veh.StatisticsPeriodicWorkTimeAtLocations.Count > 0))
                {
                    // We should always calculate if there are a job...
                    CalculateWorkTimePerAreaStatistics(veh, period);
                }
            }

            /// <summary>
            /// Returns a fraction, not a number out of 100: for example 120 minutes in a state
            /// against 480 scheduled minutes gives 0.25.
            /// </summary>
            public double GetStatisticsForPeriodInPercentage(ObjectStateEnum state, int period)
            {
                return Statistics[period][(int)state] / (TotalTimes[period][(int)TimeStatisticsTypesEnum.Scheduled] + (IncludeNonAvailableTime ? TotalTimes[period][(int)TimeStatisticsTypesEnum.NonAvailable] : 0));
            }

            /// <summary>
            /// Sub-states are numbered from 1, so state value k maps to column
            /// NumberOfTimeStatisticTypes + k - 1, the k-th slot after the main time types.
            /// </summary>
            public double GetStatisticsForPeriodInPercentage(VehicleSubStateEnum state, int period)
            {
                return Statistics[period][MineVehicle.NumberOfTimeStatisticTypes + (int)state - 1] / (TotalTimes[period][(int)TimeStatisticsTypesEnum.Scheduled] + (IncludeNonAvailableTime ? TotalTimes[period][(int)TimeStatisticsTypesEnum.NonAvailable] : 0));
            }

            /// <summary>
            /// Summary over all calculated periods: the summed time for the state divided by total
            /// scheduled time, plus total non-available time when IncludeNonAvailableTime is set.
            /// </summary>
            public double GetStatisticsSummaryInPercentage(ObjectStateEnum state)
            {
                return TotalSumForEachTimeType[(int)state] / (TotalScheduledTime + (IncludeNonAvailableTime ? TotalNonAvailableTime : 0));
            }

            public double GetStatisticsSummaryInPercentage(VehicleSubStateEnum state)
            {
                return TotalSumForEachTimeType[MineVehicle.NumberOfTimeStatisticTypes + (int)state - 1] / (TotalScheduledTime + (IncludeNonAvailableTime ?  TotalNonAvailableTime: 0));
            }

            /// <summary>
            /// A period of -1 means all periods summed; any other value reads only the broken-info
            /// list whose Period matches. The vehicle is looked up again by ID through ModelData on
            /// each call, and 0 is returned when it has no periodic broken info.
            /// </summary>
            public double GetStatistics(StatisticsTypeEnum statType, int period)
            {
                MineVehicle veh = ModelData.Results.Vehicles.FindVehicle(this.VehicleID);
                if(veh.StatisticsPeriodicBrokenInfo != null)
                {
                    SyvoLia.Baseclasses.Info info = null;
                    double dValue = 0;
                    // Each statistic type is mapped to the info type code the broken-info lists
                    // are searched with. Major and minor share a code between their count and time
                    // kinds, and only the second switch below picks Count or Value.
                    int iType = 1;
                    switch(statType)
                    {
                            case StatisticsTypeEnum.WaitTimeForMechanic:
                            iType = 4;
                            break;

                            case StatisticsTypeEnum.BrokenDuringAutonomousWork:
                            iType = 3;
                            break;

                            case StatisticsTypeEnum.MajorBreakDowns:
                        case StatisticsTypeEnum.MajorBreakTime:
                            iType = 1;
                            break;
                        case StatisticsTypeEnum.MinorBreakDown:
                        case StatisticsTypeEnum.MinorBreakTime:
                            iType = 2;
                            break;
                    }
                    if (period == -1)
                    {
                        // Sums across every periodic list, for example 2 major breakdowns in one
                        // period and 1 in another give 3. Lists without an entry for the code add
                        // nothing.
                        for (int i = 0; i < veh.StatisticsPeriodicBrokenInfo.Count; i++)
                        {
                            info = veh.StatisticsPeriodicBrokenInfo[i].Find(iType, Guid.Empty);

                            if (info != null)
                            {
                                switch (statType)
                                {
                                    case StatisticsTypeEnum.MajorBreakDowns:
                                    case StatisticsTypeEnum.MinorBreakDown:
                                    case StatisticsTypeEnum.BrokenDuringAutonomousWork:
                                        dValue += info.Count;
                                        break;

                                    default:
                                        dValue += info.Value;
                                        break;
                                }

                            }
                        }
                    }
                    else
                    {
                        // The list is matched on its Period property rather than its position, so
                        // gaps or reordering in the vehicle's list do not shift the result; no
                        // matching list leaves the value at 0.
                        SyvoLia.Baseclasses.InfoList infoList = veh.StatisticsPeriodicBrokenInfo.Find(delegate(SyvoLia.Baseclasses.InfoList il) { return il.Period == period; });
                        if (infoList != null)
                        {
                            info = infoList.Find(iType, Guid.Empty);
                            if (info != null)
                            {
                                switch (statType)
                                {
                                    case StatisticsTypeEnum.MajorBreakDowns:
                                    case StatisticsTypeEnum.MinorBreakDown:
                                    case StatisticsTypeEnum.BrokenDuringAutonomousWork:
                                        dValue += info.Count;
                                        break;

                                    default:
                                        dValue += info.Value;
                                        break;
                                }
                            }
                        }
                    }
                    
                    return dValue;
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Fills the newest TotalTimes and Statistics rows for one period and adds them to the
            /// running totals. Periods outside the vehicle's start/end date range keep all-zero
            /// rows and add nothing to the totals.
            /// </summary>
            private void CalculateStatistics(MineVehicle veh, int period)
            {
                int type;
                TimeStatisticsInfo timeInfo=null;

                // The row has one slot per TimeStatisticsTypesEnum value, in the order Scheduled,
                // Active, Work, NonAvailable.
                TotalTimes.Add(new double[4]);

                int iPeriodEndForUsedVehicle = -1;
                int iPeriodStartForUsedVehicle = -1;
                if(veh.UseEndDate)
                {
                    // With an end date the last active report period comes from the vehicle;
                    // without one, int.MaxValue leaves the range open at the end.
                    iPeriodEndForUsedVehicle = veh.GetReportPeriodIndex(ModelData.Results.Settings.SimStartDate, ModelData.Results.ReportLength, false);
                }
                else
                {
                    iPeriodEndForUsedVehicle = int.MaxValue;
                }

                if(veh.UseStartDate)
                {
                    // Likewise the first active period comes from the start date, or 0 when none
                    // is set, so a vehicle with neither date is active in every period.
                    iPeriodStartForUsedVehicle = veh.GetReportPeriodIndex(ModelData.Results.Settings.SimStartDate, ModelData.Results.ReportLength, true);
                }
                else
                {
                    iPeriodStartForUsedVehicle = 0;
                }

                if (period >= iPeriodStartForUsedVehicle && period <= iPeriodEndForUsedVehicle)
                {
                    timeInfo = veh.StatisticsTimePerTimeTypePerPeriod[period];

                    // Time type 3 is left out of every total. Type 10 goes only to non-available
                    // time. Every other type counts as scheduled, and all of those except 2, 5, 6
                    // and 13 also count as active.
                    for (type = 0; type < MineVehicle.NumberOfTimeStatisticTypes; type++)
                    {
                        if (type == 3)
                        {
                            continue;
                        }
                        if (type == 10)
                        {
                            TotalTimes[period][(int)TimeStatisticsTypesEnum.NonAvailable] += timeInfo.GetTimeForType(type);
                        }
                        else
                        {
                            TotalTimes[period][(int)TimeStatisticsTypesEnum.Scheduled] += timeInfo.GetTimeForType(type);
                            if (type == 2 || type == 5 || type == 6 || type == 13)
                            {
                                continue; // this time was not used by the vehicle when it used work status
                            }
                            TotalTimes[period][(int)TimeStatisticsTypesEnum.Active] += timeInfo.GetTimeForType(type);
                        }
                    }
                    // Work time is the single type 4 value, assigned rather than accumulated.
                    TotalTimes[period][(int)TimeStatisticsTypesEnum.Work] = timeInfo.GetTimeForType(4);

                    for (type = 0; type < MineVehicle.NumberOfTimeStatisticTypes; type++)
                    {
                        if (type == 3)
                        {
                            continue;
                        }

                        // When the period has no scheduled time, its per-type values are stored as
                        // 0 and nothing is added to the totals for that period.
                        if (TotalTimes[period][(int)TimeStatisticsTypesEnum.Scheduled] == 0)
                        {
                            Statistics[period][type] = 0;
                        }
                        else
                        {
                            Statistics[period][type] = timeInfo.GetTimeForType(type);
                        }
                        TotalSumForEachTimeType[type] += Statistics[period][type];
                    }
                    // The loop runs from 1 and skips the None sub-state, and it reads the
                    // vehicle's sub-time statistics at the same period index as the main
                    // statistics.
                    for (int j = 1; j <= MineVehicle.NumberOfSubTimeStatisticTypes; j++)
                    {
                        VehicleSubStateEnum vehState = (VehicleSubStateEnum)j;
                        if (vehState != VehicleSubStateEnum.None)
                        {
                            Statistics[period][MineVehicle.NumberOfTimeStatisticTypes + j - 1] = veh.StatisticsSubTimePerTimeTypePerPeriod[period].GetTimeForType((int)vehState);
                            TotalSumForEachTimeType[MineVehicle.NumberOfTimeStatisticTypes + j - 1] += Statistics[period][MineVehicle.NumberOfTimeStatisticTypes + j - 1];

                        }
                    }

                    // These sums are the denominators used by the summary percentage getters.
                    TotalScheduledTime += TotalTimes[period][(int)TimeStatisticsTypesEnum.Scheduled];
                    TotalNonAvailableTime += TotalTimes[period][(int)TimeStatisticsTypesEnum.NonAvailable];

                }
            }

            /// <summary>
            /// Builds the area-to-work-time list for one period. Sections are processed first and
            /// always add a new period entry. Locations then add their work time into the entry for
            /// that period if one exists, so an area found in both is summed into a single
            /// WorkTimeAtMineArea.
            /// </summary>
            private void CalculateWorkTimePerAreaStatistics(MineVehicle veh, int period)
            {
                List<WorkTimeAtMineArea> workInfo = null;
                WorkTimeAtMineArea wta = null;
                if(veh.StatisticsPeriodicWorkTimeAtSections != null && veh.StatisticsPeriodicWorkTimeAtSections.Count > 0)
                {
                    
                    if (WorkTimePerAreaAndPeriodStatistics == null)
                    {
                        WorkTimePerAreaAndPeriodStatistics = new WorkTimePerMineAreaAndPeriodList();
                    }
                    WorkAtLocationStatisticsForPeriod wss = veh.StatisticsPeriodicWorkTimeAtSections.Find(delegate(WorkAtLocationStatisticsForPeriod w) { return w.Period == period; });
                    if (wss != null)
                    {
                        workInfo = new List<WorkTimeAtMineArea>();
                        WorkTimePerAreaAndPeriodStatistics.Add(new PeriodInfo<List<WorkTimeAtMineArea>>(period, workInfo));
                        
                        for(int j = 0; j < wss.WorkAtLocationsStatistics.Count; j++)
                        {
                            // Entries with the same Area inside one period are combined: areas 7,
                            // 7 and 9 with times 5, 3 and 4 give area 7 = 8 and area 9 = 4.
                            wta = workInfo.Find(delegate(WorkTimeAtMineArea w) { return w.Area == wss.WorkAtLocationsStatistics[j].Area; } );
                            if (wta == null)
                            {
                                wta = new WorkTimeAtMineArea(wss.WorkAtLocationsStatistics[j].Area);
                                workInfo.Add(wta);
                            }
                            wta.WorkTime += ((WorkAtLocationInfo)wss.WorkAtLocationsStatistics[j]).WorkTime;
                        }
                    }
                }

                if(veh.StatisticsPeriodicWorkTimeAtLocations != null && veh.StatisticsPeriodicWorkTimeAtLocations.Count > 0)
                {
                    if (WorkTimePerAreaAndPeriodStatistics == null)
                    {
                        WorkTimePerAreaAndPeriodStatistics = new WorkTimePerMineAreaAndPeriodList();
                    }
                    WorkAtLocationStatisticsForPeriod wss = veh.StatisticsPeriodicWorkTimeAtLocations.Find(delegate(WorkAtLocationStatisticsForPeriod w) { return w.Period == period; });
                    if (wss != null)
                    {
                        // Reuses the period entry the section pass may have created, so locations
                        // extend it instead of adding a second entry for the same period.
                        PeriodInfo<List<WorkTimeAtMineArea>> pi = WorkTimePerAreaAndPeriodStatistics.Find(delegate(PeriodInfo<List<WorkTimeAtMineArea>> o) { return o.Period == period; });
                        if (pi != null)
                        {
                            workInfo = WorkTimePerAreaAndPeriodStatistics.Find(delegate(PeriodInfo<List<WorkTimeAtMineArea>> o) { return o.Period == period; }).Data;
                        }
                        else
                        {
                            workInfo = null;
                        }
                        if(workInfo == null)
                        {
                            workInfo = new List<WorkTimeAtMineArea>();
                            WorkTimePerAreaAndPeriodStatistics.Add(new PeriodInfo<List<WorkTimeAtMineArea>>(period, workInfo));
                        }
                        for(int j = 0; j < wss.WorkAtLocationsStatistics.Count; j++)
                        {
                            wta = workInfo.Find(delegate(WorkTimeAtMineArea w) { return w.Area == wss.WorkAtLocationsStatistics[j].Area; } );
                            if (wta == null)
                            {
                                wta = new WorkTimeAtMineArea(wss.WorkAtLocationsStatistics[j].Area);
                                workInfo.Add(wta);
                            }
                            wta.WorkTime += ((WorkAtLocationInfo)wss.WorkAtLocationsStatistics[j]).WorkTime;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Work time per mine area, with one entry per calculated period, each holding a list of
        /// areas and their summed time.
        /// </summary>
        class WorkTimePerMineAreaAndPeriodList : List<PeriodInfo<List<WorkTimeAtMineArea>>>
        {
            private List<int> mineAreas;

            /// <summary>
            /// Sums one area's work time across all periods; an area missing from a period adds
            /// nothing, and an unknown area returns 0.
            /// </summary>
            public double GetTotalWorkTimeForArea(int area)
            {
                double totalTime = 0;
                WorkTimeAtMineArea workInfo = null;
                for (int i = 0; i < this.Count; i++)
                {
                    List<WorkTimeAtMineArea> wtaList = this[i].Data;
                    workInfo = wtaList.Find(delegate(WorkTimeAtMineArea o) { return o.Area == area; });
                    if (workInfo != null)
                    {
                        totalTime += workInfo.WorkTime;
                    }
                }
                return totalTime;
            }

            /// <summary>
            /// The distinct area list is built once on first read, in first-seen order, and then
            /// cached. Entries added to this list after that first read do not appear in it.
            /// </summary>
            public List<int> MineAreas
            {
                get
                {
                    if (mineAreas == null)
                    {
                        mineAreas = new List<int>(5);
                        for (int i = 0; i < this.Count; i++)
                        {
                            for (int j = 0; j < this[i].Data.Count; j++)
                            {
                                if (!mineAreas.Contains(this[i].Data[j].Area))
                                {
                                    mineAreas.Add(this[i].Data[j].Area);
                                }
                            }
                        }
                    }

                    return mineAreas;
                }
            }
        }
        class WorkTimeAtMineArea
        {
            public int Area;
            public double WorkTime = 0;

            public WorkTimeAtMineArea(int area)
            {
                Area = area;
            }
        }

        /// <summary>
        /// Tracks which mine areas a caller has already processed, so it can take one area at a
        /// time from a list.
        /// </summary>
        class WorkTimeAtMineAreaStatus
        {
            private List<int> HandledMineAreas = new List<int>();
            public WorkTimeAtMineAreaStatus()
            {
            }

            /// <summary>
            /// Returns the first area in the given order that has not been handled, or -1 when
            /// every area is handled or the list is empty. It does not mark the area, so
            /// HandleMineArea must be called to move on.
            /// </summary>
            public int GetNextMineArea(List<int> mineAreas)
            {
                for (int i = 0; i < mineAreas.Count; i++)
                {
                    if (!HandledMineAreas.Contains(mineAreas[i]))
                    {
                        return mineAreas[i];
                    }
                }
                return -1;
            }

            public void HandleMineArea(int area)
            {
                // No duplicate check is made; adding an area twice has no further effect on
                // GetNextMineArea.
                HandledMineAreas.Add(area);
            }

            public void Reset()
            {
                HandledMineAreas.Clear();
            }
        }

        /// <summary>
        /// One chart series. It is keyed either by an int ID or by a Guid, depending on the
        /// constructor, and the other key keeps its default value.
        /// </summary>
        class DataSerieInfo
        {
            public double[] SerieData;
            public int OptionalID;
            public Guid ObjectID;
            public int WorkID;
            public DataSerieInfo(int id, int workID, int serieCount)
            {
                OptionalID = id;
                WorkID = workID;
                // The series starts as serieCount zeros, ready to be filled by index.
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
        /// Internal class used when grabbing information regarding task times between vehicle types from mine areas in the mine
        /// </summary>
        class TaskTimesForActivePeriod
        {
            /// <summary>
            /// Number of periods the totals were added over; ToString divides every total by it to
            /// give per-period averages.
            /// </summary>
            public int Periods;
            public double TotalWorkTime;
            public double TotalIdleTime;
            public double TotalTrafficTime;
            public double TotalQueueTime;
            public double TotalDestFull;

            public int MineArea;
            public TaskTimesForActivePeriod(int area)
            {
                MineArea = area;
            }
            public override string ToString()
            {
                // Tab-separated with a trailing newline, so successive areas paste as rows into a
                // spreadsheet. For example TotalWorkTime 30 over 3 periods prints Work as 10.
                return String.Format("Area\t{0}\t Idle:\t{1}\tWork:\t{2}\tTraffic:\t{3}\tQueue:\t{4}\tDump full:\t{5}\n", this.MineArea, this.TotalIdleTime / this.Periods,this.TotalWorkTime / this.Periods, this.TotalTrafficTime / this.Periods, this.TotalQueueTime / this.Periods, this.TotalDestFull / this.Periods);
            }
        }
    }

    /// <summary>
    /// Pairs a vehicle type with its display name, which is read once in the constructor.
    /// </summary>
    public class TypeInfo
    {
        public MineVehicle.VehicleTypeEnum Type;
        public String Name = "";
        public TypeInfo(MineVehicle.VehicleTypeEnum type)
        {
            Name = MineVehicle.GetTypeName(type);
            Type = type;
        }

        /// <summary>
        /// Returns the name, so list controls that show items through ToString display the type
        /// name rather than the class name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
