/*
 * Holds the figures a simulation run leaves on a section and moves them in and out of saved data.
 * CopyStatisticsFromSimSection takes them from the run's MineSection: every section gets its spent
 * time and consumables, and only a DevelopmentSectionData supplies the rest. AddResults packs all
 * of them into one object array under the name "sdRes", and ReadResults unpacks that array by
 * position, so the two must list the values in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    public partial class SectionData
    {
        /// <summary>
        /// Set from the run's start time, so true once the run started the section.
        /// </summary>
        public bool HasBeenDeveloped;
        public bool SectionDone;
        /// <summary>
        /// Cumulative totals taken from the run, not sums of the periodic lists below.
        /// </summary>
        public double ProductionLengthDone;
        public int TotalActivityCyclesDone;
        public double TotalActivityCycleTimeDone;
        /// <summary>
        /// Simulation seconds when the section was started and finished; -1 when not.
        /// </summary>
        public double StartedTime = -1;
        public double FinishTime = -1;
        public long[,] StatisticTotalHauledKilos;
        public InfoList StatisticsTotalActivityTimes;
        public List<InfoList> StatisticPeriodicWaitTimesForActivities;
        public List<InfoList> StatisticPeriodicWorkTimesForActivities;
        public List<InfoList> StatisticPeriodicNumberOfActivities;
        public List<ValueInfo> StatisticPeriodicLengthDone;
        public List<AmountInfo> StatisticPeriodicBlastedAmount;
        public List<AmountInfo> StatisticProducedKilosPerPeriod;
        public List<ValueInfo> StatisticsPeriodicHaulDistancesForLoaders;
        public TimeStatistics StatisticsSpentTimePerVehicleAndPeriod;
        public PeriodicStatisticsForConsumablesList StatisticsPerPeriodForConsumables;

        /// <summary>
        /// Takes the figures the run's section collected; a plain connection only has its time and consumables.
        /// </summary>
        public void CopyStatisticsFromSimSection(MineSection sec)
        {
            StatisticsSpentTimePerVehicleAndPeriod = sec.StatisticsSpentTimePerVehicleAndPeriod;
            StatisticsPerPeriodForConsumables = sec.StatisticsPerPeriodForConsumables;
            // The run works a section as a whole; a section of one segment is that segment, which the
            // screens read.
            List<SectionData> segments = GetSegmentList();
            // The check against this stops the call from recursing when the list holds the section
            // itself. With one distinct segment, that segment gets the same figures; with two or
            // more segments none are copied here.
            if (segments.Count == 1 && segments[0] != this)
                segments[0].CopyStatisticsFromSimSection(sec);
            DevelopmentSectionData dev = sec as DevelopmentSectionData;
            // A plain connection stops here, so its development fields keep the values they
            // already had.
            if (dev == null)
                return;
            // A StartedTime of 0 gives true; the -1 of a section the run never started gives
            // false.
            HasBeenDeveloped = dev.StartedTime >= 0;
            SectionDone = dev.SectionDone;
            ProductionLengthDone = dev.ProductionLengthDone;
            TotalActivityCyclesDone = dev.TotalActivityCyclesDone;
            TotalActivityCycleTimeDone = dev.TotalActivityCycleTimeDone;
            StartedTime = dev.StartedTime;
            FinishTime = dev.FinishTime;
            StatisticTotalHauledKilos = dev.StatisticTotalHauledKilos;
            // Replaces the list made at construction with the run's own.
            StatisticDateStatistics = dev.StatisticDateStatistics;
            StatisticsTotalActivityTimes = dev.StatisticsTotalActivityTimes;
            StatisticPeriodicWaitTimesForActivities = dev.StatisticPeriodicWaitTimesForActivities;
            StatisticPeriodicWorkTimesForActivities = dev.StatisticPeriodicWorkTimesForActivities;
            StatisticPeriodicNumberOfActivities = dev.StatisticPeriodicNumberOfActivities;
            StatisticPeriodicLengthDone = dev.StatisticPeriodicLengthDone;
            StatisticPeriodicBlastedAmount = dev.StatisticPeriodicBlastedAmount;
            StatisticProducedKilosPerPeriod = dev.StatisticProducedKilosPerPeriod;
            StatisticsPeriodicHaulDistancesForLoaders = dev.StatisticsPeriodicHaulDistancesForLoaders;
            StatisticsSequence = dev.StatisticsSequence;
            // A new status is built from the face status when the run had one; otherwise the old
            // status is cleared to null.
            StatisticsActivityStatus = dev.CurrentActivityStatusAtFace != null ? new SectionActivityStatus(dev.CurrentActivityStatusAtFace) : null;
        }

        /// <summary>
        /// The run's figures as one value, written beside the section's own data when output is saved.
        /// </summary>
        private void AddResults(SerializationInfo info)
        {
            // When SaveOutputData is false no "sdRes" entry is written, so ReadResults finds
            // nothing and the section keeps the values it has.
            if (LayoutData.SaveOutputData)
                info.AddValue("sdRes", new object[] { HasBeenDeveloped, SectionDone, ProductionLengthDone, TotalActivityCyclesDone, TotalActivityCycleTimeDone,
                    StartedTime, FinishTime, StatisticTotalHauledKilos, StatisticDateStatistics, StatisticsTotalActivityTimes, StatisticPeriodicWaitTimesForActivities,
                    StatisticPeriodicWorkTimesForActivities, StatisticPeriodicNumberOfActivities, StatisticPeriodicLengthDone, StatisticPeriodicBlastedAmount,
                    StatisticProducedKilosPerPeriod, StatisticsPeriodicHaulDistancesForLoaders, StatisticsSequence, StatisticsSpentTimePerVehicleAndPeriod,
                    StatisticsPerPeriodForConsumables, StatisticsActivityStatus });
        }

        private void ReadResults(SerializationInfo info)
        {
            // Walking the entries avoids GetValue, which throws when a name is missing; a stream
            // without results reads without error.
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name != "sdRes")
                    continue;
                // Each index below must match the position in AddResults; inserting a value in the
                // middle would shift every later cast onto the wrong type.
                object[] r = (object[])entry.Value;
                HasBeenDeveloped = (bool)r[0];
                SectionDone = (bool)r[1];
                ProductionLengthDone = (double)r[2];
                // The casts unbox, so each slot must hold exactly the written type; an int boxed
                // at 3 cannot be read as a double.
                TotalActivityCyclesDone = (int)r[3];
                TotalActivityCycleTimeDone = (double)r[4];
                StartedTime = (double)r[5];
                FinishTime = (double)r[6];
                StatisticTotalHauledKilos = (long[,])r[7];
                StatisticDateStatistics = (StatisticsList)r[8];
                StatisticsTotalActivityTimes = (InfoList)r[9];
                StatisticPeriodicWaitTimesForActivities = (List<InfoList>)r[10];
                StatisticPeriodicWorkTimesForActivities = (List<InfoList>)r[11];
                StatisticPeriodicNumberOfActivities = (List<InfoList>)r[12];
                StatisticPeriodicLengthDone = (List<ValueInfo>)r[13];
                StatisticPeriodicBlastedAmount = (List<AmountInfo>)r[14];
                StatisticProducedKilosPerPeriod = (List<AmountInfo>)r[15];
                StatisticsPeriodicHaulDistancesForLoaders = (List<ValueInfo>)r[16];
                StatisticsSequence = (SequenceStatistic)r[17];
                StatisticsSpentTimePerVehicleAndPeriod = (TimeStatistics)r[18];
                StatisticsPerPeriodForConsumables = (PeriodicStatisticsForConsumablesList)r[19];
                // An array of only 20 entries leaves the status null, so further values must be
                // appended after index 20 for such arrays to keep reading.
                StatisticsActivityStatus = r.Length > 20 ? (SectionActivityStatus)r[20] : null;
            }
        }
    }
}
