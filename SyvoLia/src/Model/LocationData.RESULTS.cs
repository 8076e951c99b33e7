/*
 * Copies the figures gathered by a simulation run from its location object into the model's
 * location data. The base method copies the statistics every location shares. Each override calls
 * the base first, then copies its own lists only when the run location is of the matching type.
 * Lists and arrays are reference types, so the assignments share the run's objects with the model
 * rather than duplicating them.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class LocationData
    {
        public List<AmountInfo> StatisticPeriodicRecievedKilos;
        public List<AmountInfo> StatisticPeriodicHauledKilos;
        public List<AmountInfo> StatisticPeriodicDrilledMeters;
        public List<InfoList> StatisticPeriodicWaitTimesForActivities;
        /// <summary>
        /// The run's array replaces this one in CopyStatisticsFromSimLocation, so this empty 2 by 3
        /// array only holds until the first copy.
        /// </summary>
        public long[,] StatisticTotalHauledKilos = new long[2, 3];
        /// <summary>
        /// Simulation seconds when the location was first worked and when it was finished; -1 when not.
        /// </summary>
        public double StartedTime = -1;
        public double FinishTime = -1;

        /// <summary>
        /// Takes the figures the run's location collected.
        /// </summary>
        public virtual void CopyStatisticsFromSimLocation(MineLocation loc)
        {
            LTStatistic = loc.LTStatistic;
            StatisticPeriodicRecievedKilos = loc.StatisticPeriodicRecievedKilos;
            StatisticTotalHauledKilos = loc.StatisticTotalHauledKilos;
            // Keeps the sequence already held when the run has none or an empty one, so a run
            // without sequence data does not wipe an earlier result.
            if (loc.StatisticsSequence != null && loc.StatisticsSequence.Count > 0)
                StatisticsSequence = loc.StatisticsSequence;
            StatisticPeriodicHauledKilos = loc.StatisticPeriodicHauledKilos;
            StatisticPeriodicDrilledMeters = loc.StatisticPeriodicDrilledMeters;
            StartedTime = loc.StartedTime;
            FinishTime = loc.FinishTime;
            StatisticPeriodicWaitTimesForActivities = loc.StatisticPeriodicWaitTimesForActivities;
        }
    }

    public partial class ConveyorLocationData
    {
        public List<ValueInfo> StatisticsStopTime;
        public List<ValueInfo> StatisticsPeriodicMaxVehicleWaitTimeInSeconds;
        public List<ValueInfo> StatisticsPeriodicAverageVehicleWaitTime;

        public override void CopyStatisticsFromSimLocation(MineLocation loc)
        {
            // The shared figures come first; the conveyor lists are then set only for a conveyor
            // start or end location.
            base.CopyStatisticsFromSimLocation(loc);
            // If the run location is neither start nor end, the three conveyor lists keep whatever
            // they held before.
            if (loc is ConveyorStartLocation)
            {
                ConveyorStartLocation start = (ConveyorStartLocation)loc;
                StatisticsStopTime = start.StatisticsStopTime;
                StatisticsPeriodicMaxVehicleWaitTimeInSeconds = start.StatisticsPeriodicMaxVehicleWaitTimeInSeconds;
                StatisticsPeriodicAverageVehicleWaitTime = start.StatisticsPeriodicAverageVehicleWaitTime;
            }
            else if (loc is ConveyorEndLocation)
            {
                ConveyorEndLocation end = (ConveyorEndLocation)loc;
                StatisticsStopTime = end.StatisticsStopTime;
                StatisticsPeriodicMaxVehicleWaitTimeInSeconds = end.StatisticsPeriodicMaxVehicleWaitTimeInSeconds;
                StatisticsPeriodicAverageVehicleWaitTime = end.StatisticsPeriodicAverageVehicleWaitTime;
            }
        }
    }

    public partial class SpecialPassLocationData
    {
        public List<double> StatisticPeriodicFreeAmountKilos;
        public List<long> StatisticsAutoEmptyAmount;

        /// <summary>
        /// Copies the shared figures through the base, then the free-amount and auto-empty lists
        /// only when the run location is a special pass.
        /// </summary>
        public override void CopyStatisticsFromSimLocation(MineLocation loc)
        {
            base.CopyStatisticsFromSimLocation(loc);
            if (loc is SpecialPassLocation)
            {
                StatisticPeriodicFreeAmountKilos = ((SpecialPassLocation)loc).StatisticPeriodicFreeAmountKilos;
                StatisticsAutoEmptyAmount = ((SpecialPassLocation)loc).StatisticsAutoEmptyAmount;
            }
        }
    }

    public partial class TentLocationData
    {
        public List<double> StatisticPeriodicFreeAmountKilos;

        /// <summary>
        /// Copies the shared figures through the base, then the free-amount list only when the run
        /// location is a tent.
        /// </summary>
        public override void CopyStatisticsFromSimLocation(MineLocation loc)
        {
            base.CopyStatisticsFromSimLocation(loc);
            if (loc is TentLocation)
                StatisticPeriodicFreeAmountKilos = ((TentLocation)loc).StatisticPeriodicFreeAmountKilos;
        }
    }
}
