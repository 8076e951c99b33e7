/*
 * Splits statistic records into calendar buckets for reports. GetAggregate takes the records
 * FindStatistics returns for one window, type and subtype, and sums their Data per day, week,
 * month, quarter or year. The first bucket ends on the next calendar boundary, and no bucket
 * reaches past the simulator's output end time.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// This class will store all statistics for shifts and utilizations.
    /// </summary>
    [Serializable]
    public class GraphicStatisticsList : StatisticsList
    {
        /// <summary>
        /// Sum is the only member of this enum.
        /// </summary>
        public enum AggregateTypeEnum
        {
            Sum
        }

        /// <summary>
        /// Get aggregated values for interval between start and end (seconds of simulation).
        /// </summary>
        /// <param name="start">start of interval (in seconds of simulation)</param>
        /// <param name="end">end of interval (in seconds of simulation)</param>
        /// <param name="type">statistics type</param>
        /// <param name="subType">statistic subtype</param>
        /// <param name="aType">a method of aggregation</param>
        /// <param name="reportLength">length of period</param>
        public List<double> GetAggregate(double start, double end, StatisticInfo.StatTypeEnum type, int subType, AggregateTypeEnum aType, ReportLengthEnum reportLength)
        {
            // A null lookup result is returned to the caller as null, not as an empty list.
            List<StatisticInfo> stats = FindStatistics(start, end, type, subType);
            if (stats == null)
                return null;
            List<double> val = new List<double>();
            double result;
            result = 0;
            double i;
            i = end;
            DateTime dIntervalStart, dIntervalEnd, simEndTime;
            dIntervalStart = Simulator.Instance.SimulationStartDate.AddSeconds(start);
            dIntervalEnd = dIntervalStart;
            simEndTime = Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.OutputSimulationTime);
            switch (reportLength)
            {
                case ReportLengthEnum.OneDay:
                    dIntervalEnd = dIntervalStart.AddDays(1);
                    break;
                // Weeks end on a Monday. From a Wednesday start, adding 7 days gives the next
                // Wednesday, and stepping back reaches the Monday five days after the start.
                case ReportLengthEnum.OneWeek:
                    dIntervalEnd = dIntervalStart.AddDays(7);
                    while (dIntervalEnd.DayOfWeek != DayOfWeek.Monday) dIntervalEnd = dIntervalEnd.AddDays(-1);
                    break;
                // Month ends snap back to the first day of the month, so a 15 January start gives
                // 1 February.
                case ReportLengthEnum.OneMonth:
                    dIntervalEnd = dIntervalStart.AddMonths(1);
                    dIntervalEnd = dIntervalEnd.AddDays(-(dIntervalEnd.Day - 1));
                    break;
                case ReportLengthEnum.OneYear:
                    dIntervalEnd = dIntervalStart.AddYears(1);
                    dIntervalEnd = dIntervalEnd.AddDays(-(dIntervalEnd.DayOfYear - 1));
                    break;
                // Quarters end on 1 January, April, July or October. A 10 February start goes to
                // 10 May, then to 1 May, then back to 1 April, because 4 % 3 is 1.
                case ReportLengthEnum.ThreeMonth:
                    dIntervalEnd = dIntervalStart.AddMonths(3);
                    dIntervalEnd = dIntervalEnd.AddDays(-(dIntervalEnd.Day - 1));
                    while (dIntervalEnd.Month % 3 != 1) dIntervalEnd = dIntervalEnd.AddMonths(-1);
                    break;
            }
            if (dIntervalEnd > simEndTime)
                dIntervalEnd = simEndTime;
            // The boundary is expressed in seconds from the storage's output start date, to match
            // each record's SimulationTime.
            i = (dIntervalEnd - DataStorage.Instance.OutputSimulationStartDate).TotalSeconds;
            for (int j = 0; j < stats.Count; j++)
            {
                // Once the boundary has reached the end time, every remaining record goes into the
                // last bucket.
                if (stats[j].SimulationTime < i || dIntervalEnd >= simEndTime)
                    result += stats[j].Data;
                else
                {
                    // Each pass closes one bucket, so a record several periods ahead also emits
                    // zero-valued buckets for the empty periods in between.
                    while (stats[j].SimulationTime >= i && dIntervalEnd < simEndTime)
                    {
                        val.Add(result);
                        result = 0;
                        dIntervalStart = dIntervalEnd;
                        // Later boundaries are already aligned, so they advance by a whole period
                        // without snapping.
                        switch (reportLength)
                        {
                            case ReportLengthEnum.OneDay:
                                dIntervalEnd = dIntervalStart.AddDays(1);
                                break;
                            case ReportLengthEnum.OneWeek:
                                dIntervalEnd = dIntervalStart.AddDays(7);
                                break;
                            case ReportLengthEnum.OneMonth:
                                dIntervalEnd = dIntervalStart.AddMonths(1);
                                break;
                            case ReportLengthEnum.OneYear:
                                dIntervalEnd = dIntervalStart.AddYears(1);
                                break;
                            case ReportLengthEnum.ThreeMonth:
                                dIntervalEnd = dIntervalStart.AddMonths(3);
                                break;
                        }
                        if (dIntervalEnd > simEndTime)
                            dIntervalEnd = simEndTime;
                        double current = (dIntervalStart - DataStorage.Instance.OutputSimulationStartDate).TotalSeconds;
                        double next = (dIntervalEnd - DataStorage.Instance.OutputSimulationStartDate).TotalSeconds;
                        i = next;
                    }
                    // The record that crossed the boundary opens the new bucket.
                    result = stats[j].Data;
                }
            }
            // The open bucket is always appended, so an empty record list still yields one value
            // of 0.
            val.Add(result);
            return val;
        }
    }
}
