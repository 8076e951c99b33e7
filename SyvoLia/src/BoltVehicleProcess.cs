/*
 * Runs a bolting vehicle through one work visit and decides which bolting work it may take. Work
 * first calls BeginActivity on the location, then travels there and runs preparation. Only if
 * preparation is not aborted, work remains and no preparation time is left does it book statistics
 * and pass the precalculated work time to the location's PerformActivity. CheckWork and
 * CanVehiclePerformActivity narrow the base class's answers using the vehicle's allowed activities
 * and its bolt features for each phase. CalculateWorkTime chooses which of the vehicle's activity
 * time tables to use, based on the activity type and current phase.
 */
using System;
using SimCore;
using SyvoLia.Baseclasses;
using System.Runtime.Serialization;


namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The process class of a bolt vehicle.
    /// </summary>
    [Serializable()]
    public class BoltVehicleProcess : MineVehicleProcess, System.Runtime.Serialization.ISerializable
    {
        #region Fields
        /// <summary>
        /// Holds a setup count and a summed time; avgTimeInHour divides the time by the setups and
        /// then by 3600, so 7200 over 2 setups gives 1.
        /// </summary>
        private static class Avg
        {
            public static int setups;
            public static double time;
            public static double avgTimeInHour
            {
                get { return time / setups / 3600; }
            }
        }
        #endregion        

        /// <summary>
        /// Constructor, base class SimProcess
        /// </summary>
        /// <param name="createSimThread">if true: The process will not start until Activate is called</param>
        public BoltVehicleProcess(bool createSimThread, MineVehicle veh) : base(createSimThread, veh)
        {
        }

        /// <summary>
        /// Controls the work for the bolt vehicle should do.
        /// </summary>
        protected override void Work()
        {
            // Read before BeginActivity, travel and preparation run, so the spray-phase setup
            // check below compares against the value from the moment Work was entered.
            MobilizeEnum lastMobEvent = NextMobilizeEvent;
            
            WorkLocation.Loc.BeginActivity(true, ID);
            TravelToWorkLocation();

            #region work
            #region prepare

            // The returned mobilize event gates all work: nothing is booked or performed if it is
            // Aborted, if no work is left, or if preparation time remains.
            MobilizeEnum MobEvent = PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
            if (MobEvent != MobilizeEnum.Aborted && HasStillWork() && PreparationTimeLeft == 0)
            {
                #region Work at location
                // Stays -1 when the location's activity is already ongoing; in that case no
                // statistics are booked and PerformActivity receives -1 for both time arguments.
                double WorkTimeToBePerformed = -1;
                bool AddToSetups = true;
                if (WorkLocation.Loc.CurrentActivityOngoing == false)
                {
                    WorkTimeToBePerformed = GetPrecalculatedWorkTime(WorkLocation).WorkTime;
                    // When MinimumWorkTimeBeforeShiftEnd is int.MaxValue and the work does not fit
                    // in the shift, the location is marked uninterruptible; for example, 5000 s of
                    // work with 3000 s left to shift end sets AllowInteruption to false.
                    if (TheVehicle.WorkRules != null
                        && TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue
                        && WorkTimeToBePerformed > TimeUntilShiftEnd)
                    {
                        WorkLocation.Loc.AllowInteruption = false;
                    }
                    

                    //set statistic of anchored bolts
                    double DrilledLength = ((DevelopmentLocation)WorkLocation.Loc).GetDrilledLengthNotWorkedAt(workLocation.Activity);
                    // The status is read again here to book development statistics by activity
                    // type and phase; only bolting phases 1 and 2 change anything, and meshing
                    // books nothing extra.
                    ActivityStatus actStat = WorkLocation.Loc.CurrentActivityStatus;
                    switch (actStat.TheActivity.Type)
                    {
                        case ActivityTypeEnum.Bolting:
                            //drill at (round), bolting at round, spray concrete at round
                            switch(actStat.CurrentPhase)
                            {                                
                                case 1://bolting
                                    // Drilled metres not yet worked are counted as developed only
                                    // in phase 1, so the same round is not counted again in the
                                    // spray phase.
                                    TheVehicle.StatisticsMetersDeveloped += DrilledLength;                                    
                                    // A DoneRounds of 0 still counts as one round; otherwise all
                                    // done rounds are added, so 3 adds 3.
                                    if (WorkLocation.Loc.CurrentActivityStatus.DoneRounds == 0)
                                    {
                                        TheVehicle.StatisticsNumberOfRounds++;
                                    }
                                    else
                                    {
                                        TheVehicle.StatisticsNumberOfRounds += WorkLocation.Loc.CurrentActivityStatus.DoneRounds;
                                    }
                                    break;
                                case 2://spray
                                    // A spray phase entered with no mobilize event at the start of
                                    // Work still adds work time, but it is not counted as an extra
                                    // setup.
                                    if (lastMobEvent == MobilizeEnum.None)
                                    {
                                        AddToSetups = false;
                                    }
                                    break;
                            }
                            break;
                        case ActivityTypeEnum.Meshing:
                            //single sequence
                            break;
                    }

                    // A precalculated time of 0 adds neither work time nor a setup.
                    if (WorkTimeToBePerformed != 0)
                    {
                        TheVehicle.StatisticTotalWorkTimeAtFaces += WorkTimeToBePerformed;
                        if (AddToSetups)
                        {
                            TheVehicle.StatisticTotalSetups++;
                        }
                    }
                }
                
                // Reached whenever preparation succeeded, with either the newly computed time or
                // -1 when continuing an ongoing activity.
                WorkLocation.Loc.PerformActivity(this, WorkTimeToBePerformed, WorkTimeToBePerformed, ID, true);

                #endregion

            }
            #endregion
            #endregion
        }        

        #region Public methods
        /// <summary>
        /// Returns 0 when the vehicle may work at the location and -1 otherwise; a negative base
        /// result is always turned into -1.
        /// </summary>
        public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            double res = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);
            if (res >= 0)
            {
                BoltVehicle veh = (BoltVehicle)TheVehicle;

                // A null AllowedActivities list places no restriction; a non-null list that lacks
                // the activity type rejects the work.
                if (TheVehicle.AllowedActivities != null && !TheVehicle.AllowedActivities.Contains(locInfo.Activity.TheActivity.Type))
                {
                    return -1;
                }

                switch (locInfo.Activity.TheActivity.Type)
                {
                    case ActivityTypeEnum.Bolting:
                    case ActivityTypeEnum.BoltAndSprayconcreteFace:
                        // Phase 1 needs some bolt feature other than NoFeature, and phase 2
                        // rejects SelfCleaning vehicles; other phases and activity types are
                        // accepted with 0.
                        byte CurrentPhase = locInfo.Activity.CurrentPhase;
                        switch (CurrentPhase)
                        {
                            case 1:
                                if (veh.BoltFeatures == ActivityFeaturesEnum.NoFeature)
                                {
                                    return -1;
                                }
                                break;
                            case 2:
                                if (veh.BoltFeatures == ActivityFeaturesEnum.SelfCleaning)
                                {
                                    return -1;
                                }
                                break;
                        }
                        break;
                }
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Checks if this vehicle can perform a specific activity, this is not the same as CheckWork which checks if this vehicle
        /// can work at our current location
        /// </summary>
        /// <param name="area"></param>
        /// <param name="act"></param>
        /// <param name="master"></param>
        /// <param name="ActivityPhase"></param>
        /// <param name="production"></param>
        /// <returns></returns>
        public override bool CanVehiclePerformActivity(int area, Activity act, ObjectTypeEnum master, int ActivityPhase, bool production)
        {
            // Unlike CheckWork, this compares ActivityPhase 0 and 1 with the bolt features, and
            // does so only for Bolting; every other type is accepted once the base class agrees.
            bool result = base.CanVehiclePerformActivity(area, act, master, ActivityPhase, production);

            if (result)
            {
                BoltVehicle veh = (BoltVehicle)TheVehicle;

                switch (act.Type)
                {
                    case ActivityTypeEnum.Bolting:
                        if (ActivityPhase == 0 && veh.BoltFeatures == ActivityFeaturesEnum.NoFeature)
                        {
                            return false;
                        }
                        if (ActivityPhase == 1 && veh.BoltFeatures == ActivityFeaturesEnum.SelfCleaning)
                        {
                            return false;
                        }
                        break;
                }
                return true;
            }

            // Reached only when the base class refused, so this returns false.
            return result;
        }
        #endregion

        /// <summary>
        /// The location must be a DevelopmentLocation, or the cast throws. Activity types or phases
        /// that are not listed leave the time at 0.
        /// </summary>
        protected override double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            double DrilledLength = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
            double VehicleWorkTime = 0;

            BoltVehicle veh = (BoltVehicle)TheVehicle;

            switch (locInfo.Activity.TheActivity.Type)
            {
                case ActivityTypeEnum.Bolting:

                    switch (locInfo.Activity.CurrentPhase)
                    {
                        case 1://bolt
                            // Bolting phase 1 uses the vehicle's general ActivityTimes, while
                            // phase 2 uses BoltActivityTimes; both scale with the drilled length
                            // not yet worked.
                            VehicleWorkTime = this.CalculateWorkTimeAtFace(locInfo, TheVehicle.ActivityTimes, DrilledLength,
                                false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                            break;
                        case 2://spray
                            VehicleWorkTime = this.CalculateWorkTimeAtFace(locInfo, veh.BoltActivityTimes, DrilledLength,
                                false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                            break;
                    }                    
                    break;
                case ActivityTypeEnum.Meshing:
                    VehicleWorkTime = this.CalculateWorkTimeAtFace(locInfo, veh.MeshActivityTimes, DrilledLength,
                        false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                    break;
                case ActivityTypeEnum.BoltAndSprayconcreteFace:
                    switch(locInfo.Activity.CurrentPhase)
                    {
                        case 1:
                            // Face activities pass a length of 1 instead of the drilled length, so
                            // their time comes from the chosen table alone.
                            VehicleWorkTime = this.CalculateWorkTimeAtFace(locInfo, veh.FaceBoltDrillActivityTimes, 1,
                                false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                            break;
                        case 2:
                            VehicleWorkTime = this.CalculateWorkTimeAtFace(locInfo, veh.FaceBoltActivityTimes, 1,
                            false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                            break;
                    }
                    break;
                case ActivityTypeEnum.SprayboltFace:
                    VehicleWorkTime = this.CalculateWorkTimeAtFace(locInfo, veh.FaceMeshActivityTimes, 1,
                        false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                    break;
            }
            return VehicleWorkTime;
        }

    }
}
