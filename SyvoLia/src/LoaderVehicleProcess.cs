/*
 * Simulates one loader vehicle in the mine model: it decides whether it may take a location, fills
 * its bucket there and empties it into trucks or trains, onto a conveyor or at a transport
 * destination. Work branches on the activity type; for loading and transport it calls Load, then
 * calls DumpLogic until the bucket is empty. DumpLogic either goes through DumpToTruckLogic and
 * Dump2VehicleAndRelease, or hauls and calls Dump2Location, and both end in DumpTime, which holds
 * simulated time and takes the tonnage out of the bucket. CheckWork, CanWorkAtLocNow and the
 * WorkLocation setter request and lock trucks through the TruckManager, while CalculateWorkTime
 * builds the per-location cycle breakdown that Work keeps in CurrentWorkTimeInfo. Shared state
 * across these methods is CurrentLoad, VehicleLocks, the reservation at the destination and the
 * location's RockInLoaderBucket tally.
 */
using System;
using System.Collections.Generic;
using SimCore;
using System.Diagnostics;

using Troschuetz.Random;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// LoaderVehicleProcess 
    /// </summary>
    public class LoaderVehicleProcess : MineVehicleProcess, ILoaderVehicle, ILoadingTransportStatisticsCollector
    {
        #region Private attributes
        /// <summary>
        /// The bucket contents. Load replaces it with the RockInfo returned by the location's
        /// FetchAmount, and DumpTime empties it. Its Amount being above zero selects the loaded
        /// speeds in GetSpeedAtGrade and keeps the dump loops in Work and DumpLogic running. It is
        /// internal, so other classes in the assembly can read and change it.
        /// </summary>
        internal RockInfo CurrentLoad = new RockInfo(RockTypeEnum.Ore, 100);

        /// <summary>
        /// Tonnage dumped at locations during the current statistics period, indexed by
        /// (int)RockType. With three slots, rock type values must stay within 0 to 2. Dump2Location
        /// adds to it, and CollectStatistics hands it over and starts a new array.
        /// </summary>
        private double[] CurrentLoadedAmount = new double[3];
        /// <summary>
        /// Number of haul trips per rock type in the current statistics period, indexed the same
        /// way as CurrentLoadedAmount. It is incremented once per DumpLogic haul and drained by
        /// CollectStatistics.
        /// </summary>
        private int[] RunTurns = new int[3];
        /// <summary>
        /// The truck most recently dumped into, set only in the truck branch of
        /// Dump2VehicleAndRelease. The debug log in Work reads its name when the transport method
        /// is loader-to-truck.
        /// </summary>
        private MineVehicleProcess lastVehicleDumpedTo;
        /// <summary>
        /// Amount of rock in the bucket after the last load.
        /// </summary>
        public int LastHauledRockAmount;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="createSimThread">Create a thread?</param>
        /// <param name="veh">Vehicle</param>
        public LoaderVehicleProcess(bool createSimThread, MineVehicle veh)
            : base(createSimThread, veh)
        {
            // VehicleLocks holds the slave trucks or trains locked to this loader; entry 0 is the
            // one loaded or dumped into. LoadingTransportStatus carries the destination, transport
            // alternative, checkpoint and nominal capacity used throughout the work cycle.
            this.VehicleLocks = new LockedVehicleAndCapacityInfoList();
            this.LoadingTransportStatus = new LoadingTransportStatusForVehicle();
        }
        #endregion

        /// <summary>
        /// Runs the base initialisation first and stops on failure. Otherwise it creates the
        /// vehicle's loading/transport statistic for the current collector period, but only when
        /// statistic settings exist and at least one option is active.
        /// </summary>
        protected override bool Init()
        {
            bool ret = base.Init();

            if (ret == false)
                return ret;

            var vehicle = (LoaderVehicle)TheVehicle;

            // Both LTSettings reads reach the same vehicle property, so the null check guards the
            // AnyOptionActive access.
            if (vehicle.LTSettings != null && this.LTSettings.AnyOptionActive)
            {
                vehicle.LTStatistic = new Baseclasses.LTStatistic(LTSettings, LoadingTransportStatCollector.CurrentStatCollectorPeriod);
            }

            return ret;
        }

        /// <summary>
        /// Main work of a LoaderVehicle.
        /// Note that vehicle can be broken or in a breakdown process when this process is 
        /// handled
        /// </summary>
        protected override void Work()
        {
            // The start time and the earlier diesel time are kept so that the end of Work can add
            // the simulated time this call consumed to DieselTime.
            double startTime = Simulator.Instance.CurrentSimulationTime;
            double oldTime = TheVehicle.DieselTime;

            // Other loaders' CheckWork counts only loaders in TowardsWorkLoc or AtWorkLoc phase
            // when summing free bucket capacity. The phase therefore starts here and moves to
            // AtWorkLoc, FromWorkLoc and Dumping as the cycle progresses.
            WorkPhase = WorkPhaseEnum.TowardsWorkLoc;

            double workTime = 0;

            // Branches on the activity type. Maintain goes to the base class, the two face
            // activities run a timed activity, LoadingTransport runs the bucket cycle, and
            // LoadAndHaul does nothing here.
            switch (WorkLocation.Activity.TheActivity.Type)
            {
                case ActivityTypeEnum.Maintain:
                    base.Work();
                    break;
                case ActivityTypeEnum.FaceAdvance:
                    {
                        // HasStarted is read before BeginActivity so that preparation runs on the
                        // first start of the activity, or again whenever ShallDoPreparationLogic
                        // asks for it.
                        bool alreadyStarted = workLocation.Activity.HasStarted;
                        WorkLocation.Loc.BeginActivity(false, ID, null);
                        TravelToWorkLocation();

                        // The default is any value other than Aborted, so when no preparation is
                        // needed the work still goes ahead.
                        MobilizeEnum sc = MobilizeEnum.FailureToStartCharging;
                        if (ShallDoPreparationLogic || alreadyStarted == false)
                        {
                            NextMobilizeEvent = MobilizeEnum.FailureToStartCharging;
                            sc = PerformPreparation(workLocation.Activity, WorkLocation.Loc.ActivityCycleStatus);
                        }

                        // Work is performed only if preparation was not aborted, work remains, and
                        // no preparation time is left over.
                        if (sc != MobilizeEnum.Aborted && HasStillWork() && PreparationTimeLeft == 0)
                        {
                            // The time comes from the precalculated cache, which CalculateWorkTime
                            // fills through CalculateWorkTimeAtFace using the vehicle's activity
                            // times.
                            workTime = GetPrecalculatedWorkTime(WorkLocation).WorkTime;

                            // If we work a short shift and the current activity
                            // takes longer time than remaining shift time, we do not
                            // allow any interuption
                            if (TheVehicle.WorkRules != null &&
                                TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue &&
                                workTime > TimeUntilShiftEnd)
                            {
                                WorkLocation.Loc.AllowInteruption = false;
                            }

                            // The same precalculated time is passed as both time arguments, and
                            // the activity runs for this process under its ID.
                            WorkLocation.Loc.PerformActivity(this, workTime, workTime, ID, true);
                        }
                        break;
                    }
                case ActivityTypeEnum.FaceAdvancePlusCleaning:
                    {
                        // Same sequence as FaceAdvance. The precalculated time for this type is
                        // built by CalculateWorkTime from the cleaning activity times and the
                        // drilled length not yet worked at.
                        bool alreadyStarted = workLocation.Activity.HasStarted;
                        WorkLocation.Loc.BeginActivity(false, ID, null);
                        TravelToWorkLocation();

                        MobilizeEnum sc = MobilizeEnum.FailureToStartCharging;
                        if (ShallDoPreparationLogic || alreadyStarted == false)
                        {
                            NextMobilizeEvent = MobilizeEnum.FailureToStartCharging;
                            sc = PerformPreparation(workLocation.Activity, WorkLocation.Loc.ActivityCycleStatus);
                        }

                        // Drilled length not yet worked at for this activity; the location is cast
                        // to DevelopmentLocation, so this activity type expects a development
                        // location.
                        double toClean = ((DevelopmentLocation)WorkLocation.Loc).GetDrilledLengthNotWorkedAt(workLocation.Activity);

                        if (sc != MobilizeEnum.Aborted && HasStillWork() && PreparationTimeLeft == 0)
                        {

                            workTime = GetPrecalculatedWorkTime(WorkLocation).WorkTime;

                            // If we work a short shift and the current activity
                            // takes longer time than remaining shift time, we do not
                            // allow any interuption
                            if (TheVehicle.WorkRules != null &&
                                TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue &&
                                workTime > TimeUntilShiftEnd)
                            {
                                WorkLocation.Loc.AllowInteruption = false;
                            }


                            // Runs the cleaning activity for the precalculated time, using the
                            // same interruption rule as FaceAdvance above.
                            WorkLocation.Loc.PerformActivity(this, workTime, workTime, ID, true);
                        }
                        break;
                    }
                // Unlike the face activities, this branch calls neither BeginActivity nor
                // TravelToWorkLocation. Travel happens further down, and only when the loader is
                // not already at the location.
                case ActivityTypeEnum.LoadingTransport:
                    {
                        bool alreadyStarted = workLocation.Activity.HasStarted;
                        MobilizeEnum sc = MobilizeEnum.FailureToStartCharging;
                        if (ShallDoPreparationLogic || alreadyStarted == false)
                        {
                            NextMobilizeEvent = MobilizeEnum.FailureToStartCharging;
                            sc = PerformPreparation(workLocation.Activity, WorkLocation.Loc.ActivityCycleStatus);
                        }

                        if (sc != MobilizeEnum.Aborted && HasStillWork() && PreparationTimeLeft == 0)
                        {


                            // Logging happens only when debugging is on, the LTSearchAndAssignWork
                            // flag bit is set, and both the location and vehicle filters accept.
                            if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
                                (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 &&
                                Simulator.DebugFilters.ShallDebugLocation(workLocation.Loc) &&
                                Simulator.DebugFilters.ShallDebugVehicle(this))
                            {
                                // Development locations are logged by their section's original
                                // name, other locations by their own name.
                                var locName = WorkLocation.Loc.Type == BaseLocation.LocationTypeEnum.Development ?
                                             ((DevelopmentLocation)WorkLocation.Loc).ThisSection.OriginalName : WorkLocation.Loc.Name;
                                Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} starts work at:{2}", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, locName);
                            }

                            var activityStatus = WorkLocation.Loc.CurrentActivityStatus;
                            // When the loading/transport operation cannot be initialised, the else
                            // branch below releases one waiting vehicle and returns to the main
                            // loop.
                            if (InitLoadingTransportOperation(activityStatus))
                            {
                                // Nominal capacity is recomputed only when the location's work ID
                                // differs from the cached one. Example: tramming capacity 14 with
                                // fill factor 90 gives (long)14*90/100 = 1260/100 = 12 after
                                // integer division. The cast to long keeps the product from
                                // overflowing int.
                                if (CachedWorkIdInformation != workLocation.Loc.WorkId)
                                {
                                    int fillFactor = activityStatus.LTStatus.TransportRock.GetFillFactor(true);
                                    var capTmp = this.TrammingCapacity;
                                    long tmp = (long)capTmp * fillFactor / 100;
                                    this.LoadingTransportStatus.NominalCapacity = tmp;
                                }

                                CachedWorkIdInformation = workLocation.Loc.WorkId;
                                // While travelling to the location, CanAbortAtThisTime holds the
                                // current time; it is set to -1 once the loader has arrived.
                                WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
                                if (CurrentLocation != WorkLocation.Loc)
                                {
                                    // Decided to allow the interruption of travel only here where start at a new workLocation.
                                    Travel(WorkLocation.Loc, null, false);
                                }

                                WorkPhase = WorkPhaseEnum.AtWorkLoc;
                                WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = -1;
                                if (HasStillWork())
                                {
                                    // On a change of location, the tramming rate is recalculated
                                    // and the precheck time is set back to -1 so that the precheck
                                    // below runs right away.
                                    if (WorkLocation.Loc.ID != this.LastWorkLocationID)
                                    {
                                        LastWorkLocationID = WorkLocation.Loc.ID;
                                        this.TrammingRateAtCurrentWorkLocation = (int)this.CalculateTrammingRateForWorkLocation();
                                        this.TrammingRateAtCurrentWorkLocationPrecheckTime = -1;
                                    }

                                    // Runs on the first visit or once PrecheckIntervalChecks
                                    // seconds have passed since the last precheck. Example: 600 t
                                    // at the location and a rate of 300 t/h give 600/300*3600 =
                                    // 7200 s as the estimated time passed to the location.
                                    if (TrammingRateAtCurrentWorkLocationPrecheckTime == -1 || Simulator.Instance.Settings.PrecheckIntervalChecks <= Simulator.Instance.CurrentSimulationTime - TrammingRateAtCurrentWorkLocationPrecheckTime)
                                    {
                                        var rockInfo = workLocation.Loc.GetRockAtLoc(-1);
                                        double estimatedTime = rockInfo.Amount / (double)TrammingRateAtCurrentWorkLocation * 3600;
                                        workLocation.Loc.CheckPrecheckConfiguration(estimatedTime);
                                        TrammingRateAtCurrentWorkLocationPrecheckTime = Simulator.Instance.CurrentSimulationTime;
                                    }
                                    
                                    // The cycle breakdown is kept in CurrentWorkTimeInfo so that
                                    // CalculateWorkTime reuses it, rather than drawing new random
                                    // times, while the loader stays at this location.
                                    WorkTimeInfo workTimeInfo = GetPrecalculatedWorkTime(WorkLocation);
                                    CurrentWorkTimeInfo = (WorkTimePartInfo)workTimeInfo.CustomData;

                                    if (WorkLocation.Loc.Invalid == false)
                                    {
                                        var stateCheck = WorkLocation.Loc.State;

                                        // A blocked location lets one waiting vehicle go, and the
                                        // loader stops working without loading.
                                        if (stateCheck == LocationStateEnum.Blocked)
                                        {
                                            // Location is not available anymore
                                            WorkLocation.Loc.WaitList.Order();
                                            ChangeState(ObjectStateEnum.NotWorking);
                                        }
                                        else
                                        {

                                            var rockInfo = workLocation.Loc.GetRockAtLoc(-1);
                                            // A bucket is loaded only when the location returns
                                            // rock with a positive amount; otherwise the cycle
                                            // ends without loading.
                                            if (rockInfo != null && rockInfo.Amount > 0)
                                            {
                                                // Wether we shall try to load other vehicles is dependant on the exact settings of this vehicle
                                                if (activityStatus.SlaveVehiclesNeeded > 0 && WorkLocation.Loc.LoadUntilEmptyMode == LoadAmountModeEnum.SimulteniousLoading)
                                                    FinishCurrentWork = true;

                                                // A negative transport alternative skips loading
                                                // altogether. ReserveRockAtDestination copies this
                                                // value from the last activity.
                                                if (this.LoadingTransportStatus.TransportAlternative >= 0)
                                                {
                                                    // The first locked vehicle, if any, is passed by
                                                    // reference so that Load can lock a truck and cap
                                                    // the bucket to that truck's reserved capacity.
                                                    var truck = (VehicleLocks.HasLocks ? VehicleLocks[0] : null);

                                                    Load(this.LoadingTransportStatus.TransportAlternative, false, CurrentWorkTimeInfo, ref truck);
                                                    // The turnaround time is held after loading, before
                                                    // the first dump.
                                                    this.Hold(GeneralSettings.TurnAroundTime);

                                                    // Start the dump cycle
                                                    while (this.CurrentLoad.Amount > 0)
                                                    {
                                                        this.DumpLogic();

                                                        // Wait until we are back at the workLocation
                                                        if (WorkLocation.Loc.Invalid == false)
                                                        {

                                                            this.Hold(GeneralSettings.TurnAroundTime);
                                                        }
                                                    }

                                                    // Check if there are new trucks waiting and change the route if necessary
                                                    if (WorkLocation.Loc.CheckForNewWorkWhenDone)
                                                    {
                                                        // No slaves are needed, we leave the work location
                                                        if (activityStatus.SlaveVehiclesNeeded == 0)
                                                        {
                                                            ForgetWorkLocation = true;
                                                        }
                                                        else if (WorkLocation.Loc.WaitList.Current == 0) // Must have no trucks waiting
                                                        {
                                                            ForgetWorkLocation = true;
                                                        }
                                                    }

                                                    // When the location's area is blocked, one waiting
                                                    // vehicle is let go so that it does not stay queued
                                                    // behind the loader.
                                                    if (Simulator.Instance.Layout.IsAreaBlocked(workLocation.Loc.Area) && workLocation.Loc.WaitList.Current > 0)
                                                    {
                                                        workLocation.Loc.WaitList.Order();
                                                    }
                                                }
                                            }
                                        }
                                        
                                        // If we are no longer working, cleanup Precalculated times information
                                        if (this.CurrentlyLoadingOntoATruck == null)
                                        {
                                            CurrentWorkTimeInfo = null;
                                        }

                                        // Removing this location's entry makes the next
                                        // GetPrecalculatedWorkTime compute the times again.
                                        PrecalculatedWorkTimes.Remove(WorkLocation.Loc.ID);

                                        if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
                                                (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 &&
                                                Simulator.DebugFilters.ShallDebugLocation(workLocation.Loc) &&
                                                Simulator.DebugFilters.ShallDebugVehicle(this))
                                        {
                                            // The log names the truck most recently dumped into
                                            // for loader-to-truck transport, and the destination
                                            // location otherwise.
                                            string dumpLoc = LastActivityDone.ActivityStatus.CurrentTransportMethod == TransportMethodEnum.LoaderToTruck ? "To truck " + lastVehicleDumpedTo.Name : LoadingTransportStatus.DestinationLocationForLoadingAndTransport.Name;
                                            Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} has dumped 1 bucket. Location:{2}",
                                                                        Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, dumpLoc);
                                        }
                                    }
                                }

                                // The loader keeps working here only when all of the following
                                // hold: it is dumping to a continuous conveyor, it is not
                                // forgetting the location, the work ID is unchanged, the mode is
                                // not simultaneous loading or enough rock remains for a nominal
                                // bucket, no next states are queued, the location is in use, work
                                // rules allow it, and no reservation is held.
                                bool hasWorkAtOtherLocation = true;
                                if (ForgetWorkLocation == false &&                // No more work when going to new Loc
                                    CachedWorkIdInformation == workLocation.Loc.WorkId && // This location has what we wanted to haul
                                    this.LoadingTransportStatus.TransportMethod == TransportMethodEnum.ContinuousConveyor) // We dump to conveyor
                                {
                                    // We dump to Conveyor
                                    if (workLocation.Loc.LoadUntilEmptyMode != LoadAmountModeEnum.SimulteniousLoading ||
                                        // or the remaining amount is at least our nominal capacity
                                        workLocation.Loc.TotalAmount >= this.LoadingTransportStatus.NominalCapacity)
                                    {
                                        // Check if we have any more work at any other location
                                        if (this.NextState.Count == 0 && workLocation.Loc.State == LocationStateEnum.InUse && this.CheckWorkRules(workLocation) && LockList.HasReservation() == false)
                                        {
                                            hasWorkAtOtherLocation = false;
                                        }
                                    }
                                }

                                if (hasWorkAtOtherLocation)
                                {
                                    // Clearing the cached work ID makes the next visit recompute
                                    // the nominal capacity.
                                    CachedWorkIdInformation = System.Guid.Empty;

                                    // We work at a short block that has been used earlier or
                                    // We know that we will not go back to the SLH, i.e. vehicle is waiting for a task to do
                                    // show it's statistics
                                    WorkLocation.Loc.ActivityDone(this, true, ID, LastActivityDone.ActivityStatus);

                                    // Normal loaders, we allow the ordering to ocurr earlier in line  
                                    if (workLocation.Loc.State == LocationStateEnum.Full)
                                        FinishCurrentWork = false; // then we return to main simulator loop and orders the lists
                                }
                                else
                                {
                                    // Continue working at this location
                                    SetNextState(ObjectStateEnum.Working);
                                }

                                // If the activity at the location is still the one last done, in
                                // the same work round, and the location is Full, the location is
                                // asked to check whether that activity is done.
                                if (WorkLocation.Activity == lastActivityDone.ActivityStatus &&
                                    WorkLocation.Loc.CurrentWorkCyclesDone == lastActivityDone.DoneAtRound &&
                                    WorkLocation.Loc.State == LocationStateEnum.Full)
                                {
                                    WorkLocation.Loc.CheckAndSetActivityDone(lastActivityDone.ActivityStatus, true);
                                }

                                // Any reservation still held at the destination is released.
                                // DecreaseReserved2Recieve returns the amount it released, and
                                // that amount is subtracted from ReservedAmountAtDest.
                                if (this.ReservedAmountAtDest > 0)
                                {
                                    this.ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.DecreaseReserved2Recieve(this.ReservedRockType, ReservedAmountAtDest);
                                }
                            }
                            else
                            {
                                // no work available to select at the moment 
                                // and this workLoc has lower priority compared to new opportunity

                                // Make sure that there is no more then one task of this type in 
                                if (WorkLocation.Loc.WaitList.Current > 0)
                                {
                                    WorkLocation.Loc.WaitList.Order();
                                }

                                FinishCurrentWork = false; // then we return to main simulator loop and orders the lists
                            }

                            LoaderVehicleProcess vehProc = this;

                            // When this is the only master on the activity, the list of working
                            // loaders is emptied; otherwise only this process is removed from it.
                            if (LastActivityDone.ActivityStatus.MasterVehiclesWorking == 1)
                            {
                                LastActivityDone.ActivityStatus.LTStatus.LoadersWorking.Clear();
                            }
                            else
                            {
                                LastActivityDone.ActivityStatus.LTStatus.LoadersWorking.Remove(vehProc);
                            }
                        }
                        // The 3D event value 0 is the value of AnimationStateEnum.Default.
                        if (Simulator.Instance.Does3DEngineExist)
                            Add3DEvent(SimEvent.SimEventEnum.Loading, 0, System.Guid.Empty, System.Guid.Empty);
                        break;
                    }
                // LoadAndHaul does nothing in Work, and CalculateWorkTime throws for it; that
                // exception is caught there.
                case ActivityTypeEnum.LoadAndHaul:
                    break;
            }

            // Adds the simulated time spent in this call to the diesel time. Example: old diesel
            // time 1000 s, start 5000 s, now 5600 s gives 1600 s.
            double newTime = Simulator.Instance.CurrentSimulationTime - startTime + oldTime;
            TheVehicle.DieselTime = newTime;
        }

        /// <summary>
        /// Checks if this process can work with this activity at this location at this time. True
        /// if can - false if can not
        /// </summary>
        /// <param name="loc">Location to check for</param>
        /// <param name="actType">Activity to check for</param>
        /// <param name="force">If true, we try to find a solution that works. False
        /// if we stop trying after that the first valid rule is found</param>
        /// <param name="checkIfVehicleCanWorkAlreadyDone">Always false for vehicles</param>
        /// <param name="workPossibility">Output work possibility enum, some info for evaluation</param>
        /// <returns>True if can, false if can not</returns>
        public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force,
                                         bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            // Returns 0 when the loader can take the activity and -1 when it cannot. A negative
            // result from the base class is returned unchanged. Any trucks found in the process
            // are kept in ti, slaveTruck and slaveVehiclesAssigned, and the final block checks
            // them and assigns them.
            double ret = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);
            int slaveVehiclesAssigned = 0;
            List<MineVehicleProcess> slaveList = new List<MineVehicleProcess>();
            ITruckVehicle slaveTruck = null;
            List<TruckInfo> ti = null;

            if (ret >= 0)
            {

                // We reset it temporarily, in order to evaluate the possibility to work with this activity
                ret = -1;
                // The three non-transport activity types accept at once, before any truck logic,
                // and return without touching DestinationTransportLoc.
                switch (locInfo.Activity.TheActivity.Type)
                {
                    case ActivityTypeEnum.Maintain:
                        return 0;
                    case ActivityTypeEnum.FaceAdvance:
                        return 0;
                    case ActivityTypeEnum.FaceAdvancePlusCleaning:
                        return 0;
                    case ActivityTypeEnum.LoadingTransport:
                        // Loader-to-truck transport is refused when the activity's lock mode is
                        // ContinuousMiner.
                        if (locInfo.Activity.CurrentTransportMethod == TransportMethodEnum.LoaderToTruck &&
                            locInfo.Activity.LTStatus.LoadingTransportLockMode == LoadingTransportLockModeEnum.ContinuousMiner)
                        {
                            // Falls of, we do not want to load continouse miner materials to trucks
                            ret = -1;
                            break;
                        }
                        // A blocked location whose boulder must be fixed now is accepted with
                        // force set, so this loader can take the boulder work.
                        if (locInfo.Loc.State == LocationStateEnum.Blocked && locInfo.Loc.BoulderStatus.ShallFixBoulderNow)
                        {
                            // This is done to grant the priority of fixing the boulder to the 
                            // loader with the boulder (locations with boulder has Blocked-State)
                            ret = 0;
                            force = true;
                            break;
                        }
                        // An Empty location leaves the result at -1.
                        if (locInfo.Loc.State != LocationStateEnum.Empty)
                        {
                            MineLayout layout = Simulator.Instance.Layout;

                            // DestinationTransportLoc holds the transport location only for the
                            // length of this check; it is set back to null before returning.
                            DestinationTransportLoc = locInfo.Activity.GetTransportLoc();

                            RockInfo rockInfo = locInfo.Loc.GetRockAtLoc(-1);

                            if (locInfo.Activity.MasterVehiclesNeeded > 0)
                            {
                                int mastersWorking = locInfo.Activity.MasterVehiclesWorking;
                                int slavesWorking = locInfo.Activity.SlaveVehiclesWorking;

                                // The branch below covers the case where no master is on the
                                // activity yet, so this loader would be the first.
                                if (mastersWorking == 0)
                                {
                                    // We have to have some rockinfo to be able to work at this location
                                    if (locInfo.Activity.SlaveVehiclesNeeded > 0)
                                    {
                                        // This activity needs a slave to work with it.
                                        if (slavesWorking == 0)
                                        {
                                            // When no slaves work here yet, trucks are requested
                                            // from the TruckManager. If any are returned, the
                                            // first one becomes slaveTruck and the list is kept
                                            // for assignment at the end.
                                            int nSlaves2 = locInfo.Activity.SlaveVehiclesNeeded;

                                            ti = Simulator.Instance.TruckManager.RequestTrucks(this, 1, nSlaves2 - 1, locInfo, true);

                                            slaveVehiclesAssigned = ti == null ? 0 : ti.Count;
                                            if (slaveVehiclesAssigned > 0)
                                            {
                                                slaveTruck = ti[0].Truck;
                                                ret = 0;
                                            }
                                        }
                                        else
                                        {
                                            // Slaves already work here, so the result starts as a
                                            // refusal and one of the cases below must accept.
                                            ret = -1;

                                            // With nobody waiting and the location looking for new
                                            // work, the first truck already heading to or at the
                                            // location is taken as the slave.
                                            if (locInfo.Loc.WaitList.Current == 0 && locInfo.Loc.CheckForNewWorkWhenDone)
                                            {
                                                List<MineVehicleProcess> list = Simulator.Instance.Works.GetVehicleListWorkAtLocation(locInfo.Loc, MineVehicle.VehicleTypeEnum.Truck);

                                                // There should al ways be slaves
                                                int k = 0;
                                                if (list != null)
                                                {
                                                    for (k = 0; k < list.Count; k++)
                                                    {
                                                        if (list[k].WorkPhase == WorkPhaseEnum.TowardsWorkLoc ||
                                                            list[k].WorkPhase == WorkPhaseEnum.AtWorkLoc)
                                                        {
                                                            slaveTruck = (ITruckVehicle)list[k];
                                                            ret = 0;

                                                            break;
                                                        }
                                                    }
                                                }

                                                //No SLH currently working, check with TruckManager for work for SLHs.
                                                if (list == null || k >= list.Count)
                                                {
                                                    int remainingSlaves = locInfo.Activity.SlaveVehiclesNeeded;
                                                    ti = Simulator.Instance.TruckManager.RequestTrucks(this, 1, remainingSlaves - 1, locInfo, true);

                                                    slaveVehiclesAssigned = ti == null ? 0 : ti.Count;
                                                    if (slaveVehiclesAssigned > 0)
                                                    {
                                                        slaveTruck = ti[0].Truck;
                                                        ret = 0;
                                                    }
                                                }
                                            }
                                            else if (locInfo.Loc.LoadUntilEmptyMode == LoadAmountModeEnum.SimulteniousLoading)
                                            {
                                                // In simultaneous loading mode, the loader is
                                                // accepted if trucks have already reserved rock at
                                                // the location. Otherwise it is accepted if the pile
                                                // can fill at least one working truck.
                                                if (locInfo.Activity.LTStatus.ReservedAmountByTrucksAtLocation > 0)
                                                {
                                                    ret = 0;
                                                }
                                                else
                                                {
                                                    List<MineVehicleProcess> list = Simulator.Instance.Works.GetVehicleListWorkAtLocation(locInfo.Loc, MineVehicle.VehicleTypeEnum.Truck);
                                                    if (list != null)
                                                    {
                                                        long shovelCap = 0;
                                                        for (int i = 0; ret == -1 && i < list.Count; i++)
                                                        {
                                                            // Example: truck capacity 40 with slave fill factor
                                                            // 80 gives 40*80/100 = 32, so a pile of 50 is
                                                            // accepted.
                                                            shovelCap = ((TruckVehicleProcess)list[i]).TrammingCapacity * rockInfo.GetFillFactor(false) / 100;
                                                            if (rockInfo.Amount >= shovelCap)
                                                            {
                                                                ret = 0;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                ret = 0;
                                            }
                                        }

                                    }
                                    else if (locInfo.Loc.LoadUntilEmptyMode != LoadAmountModeEnum.SimulteniousLoading ||
                                        rockInfo.Amount >= TrammingCapacity * (this.TheVehicle.UseFillFactor ? locInfo.Loc.GetFillFactor(true) : 100) / 100)
                                    {
                                        if (Simulator.Instance.TruckManager.CanLoaderOnlyTakeWorkAtLocation(locInfo, this))
                                        {
                                            ret = 0;
                                        }
                                    }
                                }
                                else if (locInfo.Loc.SeveralLHDCanBeUsed)
                                {
                                    // Joining is allowed while fewer masters than slaves work, or
                                    // when the activity needs no slaves at all.
                                    if (mastersWorking < slavesWorking || locInfo.Activity.SlaveVehiclesNeeded == 0)
                                    {
                                        if (locInfo.Activity.SlaveVehiclesNeeded > 0)
                                        {
                                            // When slaves are needed, the loader joins using the
                                            // trucks already there, and no new trucks are
                                            // assigned.
                                            slaveVehiclesAssigned = 0;
                                            ret = 0;
                                        }
                                        else
                                        {
                                            // Without slaves, the free bucket capacity of every
                                            // loader heading to or at the location is added up.
                                            // Example: two loaders of capacity 14 at fill factor
                                            // 100, one carrying 5, give 14 + (14-5) = 23.
                                            long loadCapBasedOnSlaveSizeAtLoc = 0;
                                            LoaderVehicleProcess slv = null;
                                            List<MineVehicleProcess> list = Simulator.Instance.Works.GetVehicleListWorkAtLocation(locInfo.Loc, MineVehicle.VehicleTypeEnum.Loader);

                                            int j = 0;
                                            if (list != null)
                                            {
                                                int fillFactorBox = this.TheVehicle.UseFillFactor ? locInfo.Loc.GetFillFactor(true) : 100;
                                                for (j = 0; j < list.Count; j++)
                                                {
                                                    // Add the free bucket capacity of the loaders working here
                                                    if (list[j].WorkPhase == WorkPhaseEnum.TowardsWorkLoc ||
                                                        list[j].WorkPhase == WorkPhaseEnum.AtWorkLoc)
                                                    {
                                                        slv = (LoaderVehicleProcess)list[j];
                                                        loadCapBasedOnSlaveSizeAtLoc += fillFactorBox * slv.TrammingCapacity / 100;
                                                        if (slv.CurrentLoad != null)
                                                        {
                                                            loadCapBasedOnSlaveSizeAtLoc -= slv.CurrentLoad.Amount;
                                                        }
                                                    }
                                                }

                                                RockInfo rockInfoAtLoc = locInfo.Loc.GetRockAtLoc(-1);
                                                if (rockInfoAtLoc != null)
                                                {
                                                    // In simultaneous mode, the others' free capacity
                                                    // plus this bucket must fit in the pile: 23 + 14 =
                                                    // 37 is accepted for a 40 t pile. In other modes it
                                                    // is enough that the others' free capacity is below
                                                    // the pile.
                                                    if (locInfo.Loc.LoadUntilEmptyMode == LoadAmountModeEnum.SimulteniousLoading &&
                                                        (loadCapBasedOnSlaveSizeAtLoc + (fillFactorBox * TrammingCapacity / 100)) <= rockInfoAtLoc.Amount)
                                                    {
                                                        ret = 0;
                                                    }
                                                    else if (locInfo.Loc.LoadUntilEmptyMode != LoadAmountModeEnum.SimulteniousLoading &&
                                                            loadCapBasedOnSlaveSizeAtLoc < rockInfoAtLoc.Amount)
                                                    {
                                                        ret = 0;
                                                    }
                                                    else
                                                    {
                                                        ret = -1;
                                                    }
                                                }
                                                else
                                                {
                                                    ret = -1;
                                                }
                                            }
                                            else
                                            {
                                                // When the work list has no entry for this location,
                                                // the loader is accepted.
                                                ret = 0;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // The remaining checks apply only when new trucks were assigned during this call.
            if (ret >= 0 && slaveVehiclesAssigned > 0)
            {
                // Reads the first entry of the location's rock list; its fill factors drive the
                // cycle estimate below.
                RockInfo rInfo = locInfo.Loc.RockData.RockInfoList[0];

                TransportMethodEnum tMethod = locInfo.Activity.CurrentTransportMethod;

                // With work rules enabled, a shift schedule and loader-to-truck transport, the job
                // is refused unless the loader can fill the truck before the next break or shift
                // end. The time counted is the minimum work time required by the rule, or the
                // whole fill time when that is shorter.
                if (TheVehicle.WorkRules != null && TheVehicle.WorkRules.Enabled &&
                    ShiftSchedule != null && tMethod == TransportMethodEnum.LoaderToTruck)
                {
                    WorkTimePartInfo wtInfo = null;
                    var wTimeInfo = GetPrecalculatedWorkTime(locInfo);
                    wtInfo = (WorkTimePartInfo)wTimeInfo.CustomData;
                    long shovelCapAvailable = slaveTruck.GetLoadAmountLeft(rInfo.GetFillFactor(false), true);

                    double timeToMoveToWorkLoc = 0;
                    // The loader's time to reach the work place is taken off the remaining time
                    // only when the truck's whole capacity is still free.
                    if (slaveTruck.TrammingCapacity == shovelCapAvailable)
                    {
                        // If it has enough free space, it will not move to tram to work location first
                        timeToMoveToWorkLoc = wTimeInfo.TimeToGetToWorkPlace;
                    }

                    double cyclesNeededToFill = shovelCapAvailable;
                    cyclesNeededToFill /= GetLoadAmountLeft(rInfo.GetFillFactor(true));

                    // Example: 40 t free in the truck and 12 t free in the bucket give 3.33,
                    // rounded up to 4 cycles. With a 300 s cycle and 60 s of initial travel, the
                    // estimate is 4*300 - 60 = 1140 s.
                    double wTime = Math.Ceiling(cyclesNeededToFill) * wtInfo.TotalTime - wtInfo.WorkPartTimes[Indexes.TravelToLoadSpot];

                    double remTime = TimeUntilNextBreak - timeToMoveToWorkLoc;
                    double desiredTime = TheVehicle.WorkRules.MinimumWorkTimeBeforeBreak < wTime ? TheVehicle.WorkRules.MinimumWorkTimeBeforeBreak : wTime;

                    if (desiredTime >= remTime)
                    {
                        ret = -1;
                    }
                    else
                    {
                        remTime = TimeUntilShiftEnd - timeToMoveToWorkLoc;
                        desiredTime = TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd < wTime ? TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd : wTime;
                        if (desiredTime >= remTime)
                        {
                            ret = -1;
                        }
                    }
                }

                if (ret >= 0)
                {
                    // The number of slaves the activity needs is passed as the cycle limit when
                    // the trucks are assigned.
                    int maxCycles = locInfo.Activity.SlaveVehiclesNeeded;

                    Simulator.Instance.TruckManager.AssignTrucksToLoaderAndLocation(this, ti, locInfo, maxCycles);
                }
            }

            // Cleared on every path that reaches the end.
            DestinationTransportLoc = null;
            return ret;
        }

        /// <summary>
        /// Checks if this process can work indipendedly for the current
        /// activity at the location.
        /// If for example a truck approaches a location, but no slave loaders
        /// has been assigned, loaders cannot move on their own, thus false
        /// </summary>
        /// <param name="loc">Location to check with</param>
        /// <returns>True, this process can work independently</returns>
        public override bool CanWorkIndependent(MineLocation loc)
        {
            // A loader whose last activity needs slave vehicles cannot work on its own.
            if (LastActivityDone.ActivityStatus.SlaveVehiclesNeeded > 0)
                return false;
            return true;
        }
        #region Private methods

        /// <summary>
        /// Gets the loadAmount left in the vehicle. This can be used to determine
        /// the remaining capacity if a half-loaded LHD arrives, eg
        /// </summary>
        /// <param name="fillFactor">Fill factor</param>
        /// <returns>The loadAmount left in the vehicle</returns>
        public long GetLoadAmountLeft(int fillFactor)
        {
            // Example: capacity 14 with fill factor 90 gives 12. Carrying 5 leaves 7, and carrying
            // 15 is clamped to 0. The cast to long keeps the product from overflowing int.
            long ret = ((long)this.TrammingCapacity * fillFactor) / 100L;

            if (CurrentLoad.Amount > 0)
            {
                ret -= CurrentLoad.Amount;
            }

            if (ret < 0)
            {
                ret = 0;
            }

            return ret;
        }

        /// <summary>
        /// Gets the speed at the specified grade(%), either with or
        /// without the load in the bucked
        /// </summary>
        /// <param name="grade">The grade in [%]</param>
        /// <returns>The speed at the specified grade</returns>
        public override double GetSpeedAtGrade(double grade)
        {
            // Picks the speed using the bucket contents as the loaded flag; TravelTime uses the
            // private overload, which takes an explicit flag instead.
            LoaderVehicle vehicle = (LoaderVehicle)TheVehicle;

            // Easy speed mode uses four fixed speeds, chosen by uphill versus flat-or-down and by
            // loaded versus empty.
            if (vehicle.UseEasySpeed)
            {
                if (grade > 0)
                {
                    if (CurrentLoad.Amount > 0)
                    {
                        return vehicle.SpeedUpLoaded;
                    }

                    return vehicle.SpeedUp;
                }
                if (CurrentLoad.Amount > 0)
                {
                    return vehicle.SpeedFlatAndDownLoaded;
                }

                return vehicle.SpeedFlatAndDown;
            }
            // A grade of 0 or below uses row 0. An infinite grade, or one beyond the last limit,
            // uses the last row. Otherwise the search from index 1 stops at the first limit that
            // is at least the grade.
            int gradeIndex = 0;
            if (grade > 0)
            {
                if (double.IsInfinity(grade) ||
                    (grade > LoaderVehicle.GradeLimits[LoaderVehicle.GradeLimits.Length - 1]))
                {
                    gradeIndex = LoaderVehicle.GradeLimits.Length - 1;
                }
                else
                {
                    gradeIndex = 1;
                    for (; gradeIndex < LoaderVehicle.GradeLimits.Length &&
                        (grade > LoaderVehicle.GradeLimits[gradeIndex]);
                        gradeIndex++)
                    {
                    }
                }
            }

            /* To make smoothness in the change between grades
            * we calculate how far we are from the lower grade limit
            * */

            int emptyLoadedIndex = 0;
            if (CurrentLoad.Amount > 0)
            {
                emptyLoadedIndex = 1;
            }

            // Speeds is indexed by grade row, then by column 0 for empty and column 1 for loaded.
            double retVal = vehicle.Speeds[gradeIndex, emptyLoadedIndex];

            // Interpolates linearly from the lower row's speed. Example with limits 5 and 10: a
            // grade of 7.5 lands on row 2 with scale 0.5, giving the midpoint of the two speeds.
            // Beyond the last limit the scale is clamped to 1, giving the last row's speed.
            if ((gradeIndex > 0) && !double.IsInfinity(grade))
            {
                double lowerGradeSpeed = vehicle.Speeds[gradeIndex - 1, emptyLoadedIndex];

                double gradeRange = LoaderVehicle.GradeLimits[gradeIndex] -
                    LoaderVehicle.GradeLimits[gradeIndex - 1];

                double scale = (grade - LoaderVehicle.GradeLimits[gradeIndex - 1]) / gradeRange;

                if (scale > 1)
                    scale = 1;

                retVal = ((lowerGradeSpeed - retVal) * (1 - scale)) + retVal;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the total loadingtime it takes to fill a truck with a specified loadOfTheSlave
        /// it assumes that we always use full buckets on the loader
        /// </summary>
        /// <param name="slaveCapacity">Capacity of the slave in [tons]. </param>
        /// <param name="loc">Location to calculate for</param>
        /// <returns>Total loading time</returns>
        public double GetTotalLoadingTimeToSlave(int slaveCapacity, MineLocation loc)
        {
            // Estimates the time to fill a slave of the given capacity with full buckets. The mean
            // dump-to-truck time and the mean load time are summed per bucket, multiplied by the
            // rounded-up bucket count, and two turnarounds are added per bucket.
            LoaderVehicle vehicle = (LoaderVehicle)TheVehicle;

            // The 100 defaults are replaced at once by the location's box and slave fill factors.
            int fillFactorBox = 100;
            int fillFactorSlave = 100;

            fillFactorBox = loc.GetFillFactor(true);
            fillFactorSlave = loc.GetFillFactor(false);

            double tmpTime = 0;

            DistributionInfo di = vehicle.DumpTimes2Truck.GetDistribution(Guid.Empty);
            if (di != null)
            {
                tmpTime = di.MainValue;
            }
            di = vehicle.LoadTimes.GetDistribution(Guid.Empty);
            if (di != null)
            {
                tmpTime += di.MainValue;
            }

            double loadOfSlave = slaveCapacity;
            loadOfSlave *= fillFactorSlave;
            loadOfSlave /= 100.0;

            double loadOfBox = vehicle.TrammingCapacity;
            loadOfBox *= fillFactorBox;
            loadOfBox /= 100.0;

            // Example: a 40 t slave at 100 % over a 12.6 t bucket (14 at 90 %) gives 3.17, rounded
            // up to 4 buckets. At 90 s load plus dump per bucket, that is 4*90 plus 8 turnarounds.
            double cycles = loadOfSlave / loadOfBox;
            cycles = Math.Ceiling(cycles);

            tmpTime = (cycles * tmpTime) + GeneralSettings.TurnAroundTime * 2 * cycles;

            return tmpTime;
        }

        /// <summary>
        /// This function collects statistics for this vehicle. It should
        /// be called from some interval function
        /// </summary>
        public override void CollectStatistics()
        {
            // Appends this period's tonnage and trip arrays to the vehicle's statistics after the
            // base class has collected its own.
            LoaderVehicle vehicle = (LoaderVehicle)this.TheVehicle;

            base.CollectStatistics();
            // Collect statistics for tonnes
            vehicle.StatisticsLoadedAmount.Add(CurrentLoadedAmount);
            // New arrays are allocated instead of clearing the old ones, so the arrays just added
            // are not changed by later counting.
            CurrentLoadedAmount = new double[3];

            // Collect statistics for turns
            vehicle.StatisticsRunTurns.Add(RunTurns);
            this.RunTurns = new int[3];

        }

        /// <summary>
        /// Test to travel between 2 locations now and see how long it takes
        /// </summary>
        /// <param name="fromLoc">From this location</param>
        /// <param name="toLoc">To this location</param>
        /// <returns>The number of seconds the travel takes</returns>
        public double GetTravelAndDumpTime(MineLocation fromLoc, MineLocation toLoc)
        {
            // Estimates the time for one loaded trip, a mean dump and the empty return trip
            // between two locations. It returns 0 if either location is null.
            double ret = 0;
            if (fromLoc != null && toLoc != null)
            {
                // The real location, load amount and rock type are saved first and restored once
                // both trips have been timed.
                BaseLocation oldClockLoc = currentLocation;
                LoaderVehicle vehicle = (LoaderVehicle)this.TheVehicle;

                currentLocation = fromLoc;
                RockTypeEnum savedRockType = CurrentLoad.RockType;
                long savedAmount = CurrentLoad.Amount;
                // A 1000-unit ore load is added so that the outbound trip is timed at loaded
                // speeds.
                CurrentLoad.AddAmount(1000L);
                CurrentLoad.RockType = RockTypeEnum.Ore;

                ret = this.Travel(toLoc, null, true).TravelTime;

                DistributionInfo di = vehicle.DumpTimes.GetDistribution(Guid.Empty);
                if (di != null)
                {
                    ret += di.MainValue;
                }

                // The bucket is emptied before the return trip so that it is timed at empty
                // speeds, and the saved amount is added back afterwards.
                CurrentLoad.FetchAmount(CurrentLoad.Amount);
                currentLocation = toLoc;

                ret += this.Travel(fromLoc, null, true).TravelTime;
                CurrentLoad.AddAmount(savedAmount);
                CurrentLoad.RockType = savedRockType;

                // Both the current and next location are set back to the saved location.
                currentLocation = nextLocation = oldClockLoc;
            }
            return ret;
        }

        public override bool CanWorkAtLocNow(WorkLocationInfo locInfo, bool directly)
        {
            // In simultaneous loading mode without slaves, the base answer is narrowed further.
            // The free capacity of the loaders at the location plus this loader's own must not
            // exceed the pile.
            bool tmp = base.CanWorkAtLocNow(locInfo, directly);

            // If we can work at the location we shall check if we can work or not regarding
            // the SimulteniousLoading (mines 'pit') option
            if (tmp && locInfo.Loc.LoadUntilEmptyMode == LoadAmountModeEnum.SimulteniousLoading && 
                locInfo.Activity.SlaveVehiclesNeeded == 0)
            {
                var rock = locInfo.Loc.RockData.RockInfoList[0];
                // We need to find the capacity of the slv:s working aswell as the capacity of this loader
                int fillFactor = rock.GetFillFactor(false);

                // Example: other loaders with 10 t free and this bucket with 12 t free need 22 t.
                // A pile of 20 t refuses the work.
                long capacityAtSlaves = Simulator.Instance.Vehicles.GetFreeCapacity4VehiclesAtLocation(locInfo.Loc, this, MineVehicle.VehicleTypeEnum.Loader, fillFactor);

                // Then we add our own capacity
                capacityAtSlaves += this.GetLoadAmountLeft(fillFactor);

                // And if the capacity at the slaves is > the amount of rock at the location we 
                // can not allow the work.
                if(rock == null || rock.Amount < capacityAtSlaves)
                    tmp = false;
            }

            return tmp;

        }
        #endregion

        /// <summary>
        /// Returns the empty-bucket travel time, or 0 when either end is null.
        /// </summary>
        public double GetTravelTime(BaseLocation fromLoc, BaseLocation toLoc)
        {
            if (fromLoc != null && toLoc != null)
            {
                return TravelTime(fromLoc, toLoc, true);
            }
            return 0;
        }

        /// <summary>
        /// Reserves room at the destination for as much rock as this bucket has free. The amount
        /// actually reserved is stored so that ReportRecieve and DecreaseReserved2Recieve can count
        /// it down later.
        /// </summary>
        public void ReserveRockAtDestination()
        {
            ReservedRockType = WorkLocation.Loc.GetRockAtLoc(-1);
            this.LoadingTransportStatus.TransportAlternative = this.LastActivityDone.ActivityStatus.CurrentTransportAlternative;
            ReservedAmountAtDest = LoadingTransportStatus.DestinationLocationForLoadingAndTransport.Reserve2RecieveAmount(ReservedRockType, GetLoadAmountLeft(ReservedRockType.GetFillFactor(true)));
        }

        public LoadingTransportStatusForVehicle LoadingTransportStatus { get; private set; }

        public MineVehicle LoaderVehicleData
        {
            get
            {
                return this.TheVehicle;
            }
        }

        /// <summary>
        /// Set only while CheckWork runs.
        /// </summary>
        private MineLocation DestinationTransportLoc;
        /// <summary>
        /// The amount still reserved at the destination. Each report or release subtracts the
        /// amount returned by the destination.
        /// </summary>
        private long ReservedAmountAtDest;
        private RockInfo ReservedRockType;

        /// <summary>
        /// Haul work: the distance and the load, each divided by 1000 and multiplied together.
        /// Example: 500 m with 12000 units adds 0.5 * 12 = 6.
        /// </summary>
        private double StatisticsCurrentTonkm;

        /// <summary>
        /// Set by StopWaitingAtDestination once the maximum conveyor wait has passed, so that
        /// Dump2Location dumps everything.
        /// </summary>
        private bool DoneWaiting;


        /// <summary>
        /// The work location while the bucket is going into trucks, and null otherwise.
        /// CheckWorkRules uses it to let the bucket be finished, and Work uses it to decide when to
        /// drop the cached breakdown.
        /// </summary>
        private MineLocation CurrentlyLoadingOntoATruck;

        public int TrammingCapacity
        {
            get
            {
                return ((LoaderVehicle)this.TheVehicle).TrammingCapacity;
            }
        }

        /// <summary>
        /// Estimated tonnes per hour for the current location, truncated to int. It is recalculated
        /// on each change of location and summed by GetEstimatedTimeUntilCurrentWorkIsCompleted.
        /// </summary>
        private int TrammingRateAtCurrentWorkLocation;

        public double TimeAtPriorityList { set; get; }

        private WorkTimePartInfo CurrentWorkTimeInfo;

        private Guid LastWorkLocationID = Guid.Empty;
        
        /// <summary>
        /// A value of -1 means no precheck has run yet at the current location.
        /// </summary>
        private double TrammingRateAtCurrentWorkLocationPrecheckTime=-1;

        /// <summary>
        /// Set to the simulation time at each real bucket fill, and back to -1 in
        /// Dump2VehicleAndRelease.
        /// </summary>
        private double ttt2 = -1;

        #region ILoaderVehicle implementation
        public long CurrentAmount
        {
            get
            {
                // A null bucket counts as empty.
                if (CurrentLoad == null)
                    return 0;
                return CurrentLoad.Amount;
            }
        }
        #endregion
        public override WorkLocationInfo WorkLocation
        {
            get
            {
                return base.WorkLocation;
            }
            set
            {
                // The activity is taken from the new value, or from the location's current
                // activity when the value has none. It is needed after the base setter runs.
                ActivityStatus actStatus = null;
                if (value != null && value.Activity != null)
                {
                    actStatus = value.Activity;
                }
                else if (value != null)
                {
                    actStatus = value.Loc.CurrentActivityStatus;
                }

                if (value != null)
                {
                    // Any new location marks the loader as busy with the TruckManager.
                    Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.Busy, 0);
                }

                if (WorkLocation != null)
                {
                    // The activity at the old location is invalidated when the location is cleared
                    // outside a long pause. It is also invalidated when the loader moves to a
                    // different location while the old location still runs the activity this
                    // loader last did.
                    if ((value == null && LongPauseLength == false) ||
                        (value != null &&
                         value.Loc.ID != WorkLocation.Loc.ID &&
                         LastActivityDone != null &&
                         WorkLocation.Loc.CurrentActivityStatus == LastActivityDone.ActivityStatus))
                    {
                        WorkLocation.Loc.CheckAndInvalidateActivity(null, ID);
                    }
                }

                // Locked vehicles are released before the base setter runs, while the old
                // WorkLocation can still be read. When the loader leaves, the first locked slave
                // is let go from the old location's wait list.
                if (VehicleLocks.HasLocks)
                {
                    if (WorkLocation != null)
                    {
                        if (value == null || value.Loc.ID != WorkLocation.Loc.ID)
                        {
                            WorkLocation.Loc.WaitList.Order(VehicleLocks[0].SlaveVehicle);
                        }
                    }
                    VehicleLocks.UnlockAllVehicles();
                }

                base.WorkLocation = value;

                if (value != null)
                {
                    // When several masters may work the activity, the missing slaves are
                    // requested, but only if free trucks exist. Example: 3 needed and 1 working
                    // requests 2.
                    if (actStatus.TheActivity.CanSeveralMastersWorkWithActivity)
                    {
                        int nSlaves = actStatus.SlaveVehiclesNeeded;
                        int freeSlaves = Simulator.Instance.Vehicles.GetFreeVehicles(MineVehicle.VehicleTypeEnum.Truck);
                        if (freeSlaves > 0 && nSlaves > actStatus.SlaveVehiclesWorking)
                        {
                            var lst = Simulator.Instance.TruckManager.RequestTrucks(this, 0, nSlaves - actStatus.SlaveVehiclesWorking, value, false);
                            if (lst != null)
                            {
                                Simulator.Instance.TruckManager.AssignTrucksToLoaderAndLocation(this, lst, value, lst.Count);
                            }
                        }
                    }
                }
            }
        }

        #region ILoadingTransportStatisticsCollector interface
        /// <summary>
        /// The explicit interface property returns the same vehicle statistic as the public
        /// LTStatistic property.
        /// </summary>
        SyvoLia.Baseclasses.LTStatistic ILoadingTransportStatisticsCollector.LTStatistic
        {
            get
            {
                return ((LoaderVehicle)this.TheVehicle).LTStatistic;
            }
        }

        public LTStatisticSettings LTSettings
        {
            get
            {
                return ((LoaderVehicle)this.TheVehicle).LTSettings;
            }
            set
            {
                ((LoaderVehicle)this.TheVehicle).LTSettings = value;
            }
        }

        public LTStatistic LTStatistic
        {
            get
            {
                return ((LoaderVehicle)this.TheVehicle).LTStatistic;
            }
        }

        public void NewLoadingTransportStatisticPeriod()
        {
        }
        #endregion

        #region ILoadingTransportStatisticsCollector interface

        void ILoadingTransportStatisticsCollector.NewLoadingTransportStatisticPeriod()
        {
            
        }
        #endregion

        /// <summary>
        /// Returns a travel target only when no vehicle is locked yet. It tries to lock a vehicle
        /// at the destination for the current bucket amount and, on success, returns the
        /// destination's truck loading location; otherwise it returns null.
        /// </summary>
        protected override BaseLocation GetTravelDestination()
        {
            var status = this.LoadingTransportStatus;

            if (status == null || this.VehicleLocks.HasLocks)
                return null;

            BaseLocation loc = null;
            
            if(status != null)
            {
                var vehLock = this.VehicleLocks.LockVehicle(this, status.DestinationLocationForLoadingAndTransport,
                            status.DestinationLocationForLoadingAndTransport.CurrentActivityStatus, this.CurrentLoad.Amount);

                if (vehLock != null)
                {
                    loc = status.DestinationLocationForLoadingAndTransport.TruckLoadLocationForLoadingAndTransport;
                }
            }

            return loc;
        }

        /// <summary>
        /// Gets the total time it takes to travel between 2 locations
        /// without considering loading and dumping.
        /// </summary>
        /// <param name="from">From this location</param>
        /// <param name="target">To this location</param>
        /// <param name="empty">True if the vehicle travels empty</param>
        /// <returns>The number of seconds the travel takes</returns>
        private double TravelTime(BaseLocation from, BaseLocation target, bool empty)
        {
            // Sums the travel time segment by segment along the route from one location to
            // another, at empty or loaded speeds. It returns 0 when no route can be found or
            // created.
            BaseLocation previousLoc, nextLoc;

            List<BaseLocation> locationsOnRoute = null;

            double speed, grade;
            double ret = 0;
            int j = 0;
            MineSection sec1 = null;

            previousLoc = from;

            MineLayout layout = Simulator.Instance.Layout;

            MineSection sec = from.FindSection(target, false, false);


            if (sec == null)
            {
                sec = layout.FindWithCreateRouteBetween(from, target, true);

                if (sec == null)
                {
                    return 0;
                }
            }

            if (sec != null)
            {
                double speedSoFar = TheVehicle.MaxSpeed;

                if (sec.Route != null)
                {
                    locationsOnRoute = sec.Route.GetLocations();
                    // The route's locations are listed towards connected station 1, so they are
                    // reversed when the target is the other end.
                    if (target.ID != sec.ConnectedStations[1])
                    {
                        locationsOnRoute.Reverse();
                    }
                }

                // Iterate through all segments/locations of the route
                do
                {
                    from = previousLoc;

                    // Once the route's locations run out, the next stop is the target, so the loop
                    // ends after that segment.
                    if (locationsOnRoute != null && j < locationsOnRoute.Count)
                    {
                        nextLoc = locationsOnRoute[j];
                    }
                    else
                    {
                        nextLoc = target;
                    }


                    sec1 = previousLoc.FindSection(nextLoc, false, false);

                    if (sec1 != null)
                    {
                        // The section grade is turned into a percentage as seen from the previous
                        // location, so the direction of travel decides whether it is uphill.
                        grade = sec1.GetGrade(previousLoc.ID) * 100;
                        speed = GetSpeedAtGrade(grade, empty);

                        if (!TheVehicle.OverrideSpeedLimitForLayout)
                        {
                            // Scales the speed by 1.03 minus the rolling resistance, then caps it
                            // by the section's limit for uphill/flat or for downhill. Example: 20
                            // with resistance 0.02 gives 20.2, which a limit of 18 reduces to 18.
                            speed = speed * (1.03 - sec1.RollingResistance);


                            if (((grade >= 0) && (speed > sec1.SpeedLimitUpAndFlat)))
                            {
                                speed = sec1.SpeedLimitUpAndFlat;
                            }
                            else if (((grade < 0) && (speed > sec1.SpeedLimitDown)))
                            {
                                speed = sec1.SpeedLimitDown;
                            }
                        }

                        // Intermediate segments and the final segment into the target call Travel
                        // with a different second flag.
                        if (nextLoc.ID != target.ID)
                        {
                            ret += this.Travel(speed, sec1.Distance, true, true, false);
                        }
                        else
                        {
                            ret += this.Travel(speed, sec1.Distance, false, true, false);
                        }
                    }
                    else
                    {
                        // This section may not exist
                        string nextLocName = previousLoc.Name;
                        string sec1NextLocName = nextLoc.Name;

                        if (previousLoc.Type == BaseLocation.LocationTypeEnum.Development)
                        {
                            nextLocName = ((DevelopmentLocation)previousLoc).ThisSection.Name;
                        }
                        if (nextLoc.Type == BaseLocation.LocationTypeEnum.Development)
                        {
                            sec1NextLocName = ((DevelopmentLocation)nextLoc).ThisSection.Name;
                        }

                        Scheduler.PrintMessage(string.Format("Veh {0} hittar inte vägen mellan {1}(ID:{2}) och {3}(ID:{4})!",
                            TheVehicle.Name, nextLocName, previousLoc.ID, sec1NextLocName, nextLoc.ID));
                    }
                    previousLoc = nextLoc;
                    j++;
                } while (nextLoc != target);
            }
            return ret;
        }

        /// <summary>
        /// Gets the time it takes to fill the bucket
        /// </summary>
        /// <param name="Loadability">The loadability at the specified
        /// site expressed in percentage where 100% is a BM 0 site.
        /// And a wellmixed mine, that is well prepared for loading would
        /// be 70%. It is a function of fragmentation and state of the rockpile
        /// </param>
        /// <param name="tonnage">The number of tons the loader has to
        /// dig and load.</param>
        /// <returns>The load time in seconds</returns>
        private double GetLoadTime(int Loadability, long tonnage)
        {
            // Draws one load time and raises it by Loadability percent. Example: a draw of 40 s at
            // loadability 50 gives 40 + 20 = 60 s. The tonnage does not affect the result.
            LoaderVehicle vehicle = (LoaderVehicle)this.TheVehicle;

            double retTime = DistributionStatus.GetNextValue(vehicle.LoadTimes, Guid.Empty);

            retTime += retTime * (Loadability * 0.01);

            return retTime;
        }

        /// <summary>
        /// Fills the bucket at the work location. If OnlyCalculation is true, 
        /// only the load time is calculated.
        /// </summary>
        /// <returns>The load time in seconds</returns>
        private double Load(int transportAlternative, bool OnlyCalculation, WorkTimePartInfo wtpi, ref LockedVehicleAndCapacityInfo lockedTruck)
        {
            // Fills the bucket and returns the load time. In calculation mode a synthetic full ore
            // bucket is timed without holding or changing anything. In real mode the amount is
            // capped by the pile, the bucket's free space and any locked truck's room.
            RockInfo rockAtLoc = null;
            long amountToLoad = 0;

            if (OnlyCalculation)
            {
                rockAtLoc = new RockInfo(RockTypeEnum.Ore, 100);
                rockAtLoc.AddAmount(TrammingCapacity);
            }
            else
            {
                rockAtLoc = WorkLocation.Loc.GetRockAtLoc(-1);

                // Truck limits apply only when vehicles wait at the location and slaves are needed
                // or a lock is held.
                if (WorkLocation.Loc.WaitList.Current > 0)
                {
                    if (LastActivityDone.ActivityStatus.SlaveVehiclesNeeded > 0 || VehicleLocks.HasLocks)
                    {
                        amountToLoad = GetLoadAmountLeft(rockAtLoc.GetFillFactor(true));
                        if (amountToLoad > rockAtLoc.Amount)
                        {
                            amountToLoad = rockAtLoc.Amount;
                        }

                        // Without a lock, a truck is locked and the load is capped by its reserved
                        // capacity. With a lock, the load is capped by the locked truck's free
                        // space, which also becomes its reserved capacity. Example: 12 free in the
                        // bucket, a 30 t pile and a truck with 8 free give 8.
                        if (!VehicleLocks.HasLocks)
                        {
                            lockedTruck = VehicleLocks.LockVehicle(this, workLocation.Loc, workLocation.Activity, amountToLoad);
                            if (lockedTruck != null && amountToLoad > lockedTruck.ReservedCapacity)
                            {
                                amountToLoad = lockedTruck.ReservedCapacity;
                            }
                        }
                        else
                        {
                            long truckSpaceLeft = ((ITruckVehicle)VehicleLocks[0].SlaveVehicle).GetLoadAmountLeft(workLocation.Activity.LTStatus.CurrentTransportRock.GetFillFactor(false), true);
                            if (truckSpaceLeft < amountToLoad)
                            {
                                amountToLoad = truckSpaceLeft;
                            }
                            VehicleLocks[0].ReservedCapacity = amountToLoad;
                        }

                        // When the loader is finishing its work or the location looks for new
                        // work, the load is raised to the truck's reserved capacity if that is
                        // larger.
                        if (VehicleLocks.HasLocks)
                        {
                            if (FinishCurrentWork || WorkLocation.Loc.CheckForNewWorkWhenDone)
                            {
                                if (rockAtLoc == null)
                                {
                                    return 0;
                                }

                                long reservedCapacity = lockedTruck.ReservedCapacity;
                                if (reservedCapacity > amountToLoad)
                                {
                                    amountToLoad = reservedCapacity;
                                }
                            }
                        }
                    }
                }
            }

            if (rockAtLoc == null)
            {
                return 0;
            }

            // Any path that leaves the amount at 0, including when no vehicles wait, falls back to
            // the bucket's free space capped by the pile.
            if (amountToLoad == 0)
            {
                amountToLoad = GetLoadAmountLeft(rockAtLoc.GetFillFactor(true));
                if (amountToLoad > rockAtLoc.Amount)
                {
                    amountToLoad = rockAtLoc.Amount;
                }
            }

            // The rock's fragmentation is used as the loadability percentage, and the location's
            // extra loading time is added.
            double loadTime = GetLoadTime(rockAtLoc.Fragmentation, amountToLoad);
            loadTime += WorkLocation.Loc.ExtraLoadingTimeInSeconds;

            if (!OnlyCalculation)
            {
                ttt2 = Simulator.Instance.CurrentSimulationTime;
                // The fetched rock replaces the bucket object, so references to the previous
                // CurrentLoad no longer follow the bucket.
                CurrentLoad = WorkLocation.Loc.FetchAmount(amountToLoad, 0, transportAlternative, RockTypeEnum.Undefined);

                // RockInLoaderBucket counts rock sitting in loader buckets at this location. The
                // first load clones the pile's rock, and DumpTime and the return-to-pile paths
                // subtract from it.
                if (WorkLocation.Loc.RockInLoaderBucket == null)
                {
                    WorkLocation.Loc.RockInLoaderBucket = rockAtLoc.Clone();
                    WorkLocation.Loc.RockInLoaderBucket.Amount = amountToLoad;
                }
                else
                {
                    WorkLocation.Loc.RockInLoaderBucket.Amount += amountToLoad;
                    WorkLocation.Loc.RockInLoaderBucket.RockType = rockAtLoc.RockType;
                }

                if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
                    (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.RockInLoaderBucket) != 0 &&
                    Simulator.DebugFilters.ShallDebugLocation(WorkLocation.Loc))
                {
                    Simulator._logger.InfoFormat("Time:{0}; Vehicle {1}. Location {2}. Rock in loader bucket:{3}",
                        Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, WorkLocation.Loc.Name,
                        WorkLocation.Loc.RockInLoaderBucket == null ? 0L : WorkLocation.Loc.RockInLoaderBucket.Amount);
                }

                // The flag is cleared by DumpTime when the bucket is dumped.
                if (WorkLocation.Activity.CurrentTransportMethod == TransportMethodEnum.LoaderToTruck)
                {
                    WorkLocation.Loc.LoaderToTruckOparationOngoing = true;
                }

                if (Simulator.Instance.Does3DEngineExist)
                    Add3DEvent(SimEvent.SimEventEnum.Loading, 4, System.Guid.Empty, System.Guid.Empty);

                // The load time is held between the 3D events 4 and 1, which match
                // AnimationStateEnum.Loading and FullyLoaded.
                this.Hold(loadTime);

                if (Simulator.Instance.Does3DEngineExist)
                    Add3DEvent(SimEvent.SimEventEnum.Loading, 1, System.Guid.Empty, System.Guid.Empty);
            }

            LastHauledRockAmount = (int)CurrentLoad.Amount;
            return loadTime;
        }

        /// <summary>
        /// Dumps the bucket, either into a truck or at the transport destination
        /// </summary>
        private void DumpLogic()
        {
            // Empties the bucket in one of two modes. Truck mode applies when slaves are needed or
            // a vehicle is locked; otherwise the loader hauls to the transport destination.
            WorkPhase = WorkPhaseEnum.FromWorkLoc;
            ActivityStatus activityStatus = LastActivityDone.ActivityStatus;

            if (activityStatus.SlaveVehiclesNeeded > 0 || VehicleLocks.HasLocks)
            {
                CurrentlyLoadingOntoATruck = WorkLocation.Loc;
                bool dumpToTruck = true;

                // With a boulder at the location, every waiting truck that is not locked is let
                // go, and dumping to a truck is still attempted.
                if (WorkLocation.Loc.BoulderStatus != null && WorkLocation.Loc.BoulderStatus.HasBoulder)
                {
                    // Release the waiting trucks that are not locked
                    for (int i = 0; i < WorkLocation.Loc.WaitList.Current; i++)
                    {
                        MineVehicleProcess waitingVehicle = (MineVehicleProcess)WorkLocation.Loc.WaitList[i];
                        if (waitingVehicle.TheVehicle.Type == MineVehicle.VehicleTypeEnum.Truck &&
                            !waitingVehicle.VehicleLocks.HasLocks)
                        {
                            WorkLocation.Loc.WaitList.Order(WorkLocation.Loc.WaitList[i]);
                        }
                    }
                }
                else
                {
                    // When no slaves work at the location, trucks reserved for it by the
                    // TruckManager are counted. If there are none at all, the bucket goes back
                    // onto the pile.
                    int slavesWorking = WorkLocation.Activity.TotalSlaveVehiclesWorkingAtLocation;
                    if (slavesWorking == 0)
                    {
                        slavesWorking = Simulator.Instance.TruckManager.GetReservedVehiclesForLocation(WorkLocation.Loc);
                    }
                    if (slavesWorking == 0)
                    {
                        dumpToTruck = false;
                    }
                }

                if (dumpToTruck)
                {
                    DumpToTruckLogic(WorkLocation);
                }
                else
                {
                    // No trucks to load, return the rock to the location
                    WorkPhase = WorkPhaseEnum.Dumping;
                    WorkLocation.Loc.ReturnRock(CurrentLoad, this.LoadingTransportStatus.TransportAlternative);
                    WorkLocation.Loc.RockInLoaderBucket.Amount -= CurrentLoad.Amount;
                    CurrentLoad.Amount = 0;

                    if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
                        (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.RockInLoaderBucket) != 0 &&
                        Simulator.DebugFilters.ShallDebugLocation(WorkLocation.Loc))
                    {
                        Simulator._logger.InfoFormat("--Time:{0}; Vehicle {1}. Location {2}. Rock in loader bucket:{3}",
                            Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, WorkLocation.Loc,
                            WorkLocation.Loc.RockInLoaderBucket == null ? 0L : WorkLocation.Loc.RockInLoaderBucket.Amount);
                    }
                }
            }
            else
            {
                // Hauled tonnage is recorded only when the statistic exists, the collector is
                // running, the work location collects loading/transport statistics and
                // HauledAmount is enabled.
                if (LTStatistic != null && Simulator.Instance.LoadingTransportCollector != null &&
                    Simulator.Instance.LoadingTransportCollector.CollectRunning &&
                    WorkLocation != null && WorkLocation.Loc is ILoadingTransportStatisticsCollector &&
                    LTSettings.HauledAmount)
                {
                    LTStatistic.Add(LTStatisticSettings.StatTypeEnum.HauledAmount, WorkLocation.Loc.ID, CurrentLoad.Amount);
                }

                CurrentlyLoadingOntoATruck = null;
                RunTurns[(int)CurrentLoad.RockType]++;

                // If the activity's transport location has changed since loading, the reservation
                // at the old destination is released. The new destination is then set, the cached
                // work ID is cleared, and the bucket amount is reserved at the new destination.
                if (LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock != null &&
                    LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock.RockType == CurrentLoad.RockType)
                {
                    // The transport destination may have changed since we loaded
                    MineLocation transportLoc = LastActivityDone.ActivityStatus.GetTransportLoc();
                    if (transportLoc != null && transportLoc != this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport)
                    {
                        ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.DecreaseReserved2Recieve(ReservedRockType, ReservedAmountAtDest);
                        this.LoadingTransportStatus.SetTransportDestination(transportLoc,
                            LastActivityDone.ActivityStatus.LTStatus.TransportAlternative,
                            LastActivityDone.ActivityStatus.CurrentTransportMethod,
                            LastActivityDone.ActivityStatus.LTStatus.LoaderCheckpoint);
                        CachedWorkIdInformation = System.Guid.Empty;
                        ReservedRockType = CurrentLoad;
                        ReservedAmountAtDest = this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.Reserve2RecieveAmount(ReservedRockType, CurrentLoad.Amount);
                    }
                }

                bool firstTrip = true;
                // Only the first trip passes through the loader checkpoint. The loop repeats while
                // rock remains, which happens when a locked vehicle at the destination takes only
                // part of the bucket.
                do
                {
                    double distance = Travel(this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport,
                        firstTrip ? this.LoadingTransportStatus.LoaderCheckpoint : null, false).TravelDistance;
                    WorkPhase = WorkPhaseEnum.Dumping;

                    // Each trip adds haul work and distance statistics. The location's haul
                    // distance counter also tracks the number of trips in Period.
                    StatisticsCurrentTonkm += distance / 1000d * CurrentLoad.Amount / 1000d;
                    if (workLocation.Loc.StatisticsCurrentHaulDistancesForLoaders != null)
                    {
                        workLocation.Loc.StatisticsCurrentHaulDistancesForLoaders.Value += distance;
                        workLocation.Loc.StatisticsCurrentHaulDistancesForLoaders.Period++;
                    }

                    // With a locked vehicle at the destination, its reserved capacity is reported
                    // as received and the bucket goes into that vehicle. Otherwise the whole
                    // bucket is reported and dumped at the location.
                    if (VehicleLocks.HasLocks)
                    {
                        ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.ReportRecieve(ReservedRockType, VehicleLocks[0].ReservedCapacity);
                        DumpToTruckLogic(VehicleLocks[0].SlaveVehicle.WorkLocation);
                        firstTrip = false;
                    }
                    else
                    {
                        long amount = CurrentLoad.Amount;
                        ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.ReportRecieve(ReservedRockType, amount);
                        Dump2Location(this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport);
                    }
                } while (CurrentLoad.Amount > 0);

                // The remaining reservation at the destination is released.
                if (ReservedAmountAtDest > 0)
                {
                    ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.DecreaseReserved2Recieve(ReservedRockType, ReservedAmountAtDest);
                }
            }

            if (Simulator.Instance.Does3DEngineExist)
                Add3DEvent(SimEvent.SimEventEnum.Loading, 0, System.Guid.Empty, System.Guid.Empty);
        }

        /// <summary>
        /// Dumps the bucket into a truck at the work location
        /// </summary>
        /// <param name="workLoc">Work location of the truck</param>
        private void DumpToTruckLogic(WorkLocationInfo workLoc)
        {
            // Locks a truck if none is locked yet, travels to the truck loading spot and dumps
            // into the locked truck while it is still waiting there. Otherwise it falls back to
            // the activity's transport method, waiting for a truck, or returning rock to the pile.
            int[] fillFactors = CurrentLoad.FillFactors;
            bool dumpedToLockedTruck = false;
            LockedVehicleAndCapacityInfo lockedTruck = null;

            if (!VehicleLocks.HasLocks)
            {
                lockedTruck = VehicleLocks.LockVehicle(this, WorkLocation.Loc, workLocation.Activity, CurrentLoad.Amount);
            }
            else
            {
                lockedTruck = VehicleLocks[0];
            }

            if (VehicleLocks.HasLocks)
            {
                dumpedToLockedTruck = true;
                // The locked slave's own work location decides where the loader drives to dump.
                if (workLoc.Loc.TruckLoadLocationForLoadingAndTransport != currentLocation)
                {
                    Travel(workLoc.Loc.TruckLoadLocationForLoadingAndTransport, null, false);
                }

                WorkPhase = WorkPhaseEnum.Dumping;

                // The lock is checked again after the travel. If it is gone, the bucket goes back
                // onto the pile.
                if (!VehicleLocks.HasLocks)
                {
                    CurrentlyLoadingOntoATruck = null;
                    WorkLocation.Loc.ReturnRock(CurrentLoad, this.LoadingTransportStatus.TransportAlternative);
                    WorkLocation.Loc.RockInLoaderBucket.Amount -= CurrentLoad.Amount;
                    CurrentLoad.Amount = 0;

                    if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
                        (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.RockInLoaderBucket) != 0 &&
                        Simulator.DebugFilters.ShallDebugLocation(WorkLocation.Loc))
                    {
                        Simulator._logger.InfoFormat("--Time:{0}; Vehicle {1}. Location {2}. Rock in loader bucket:{3}",
                            Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, WorkLocation.Loc.Name,
                            WorkLocation.Loc.RockInLoaderBucket == null ? 0L : WorkLocation.Loc.RockInLoaderBucket.Amount);
                    }
                }
                else if (workLoc.Loc.WaitListContains(lockedTruck.SlaveVehicle))
                {
                    Dump2VehicleAndRelease(workLoc, fillFactors[1], ref lockedTruck);
                    if (VehicleLocks.HasLocks &&
                        workLoc.Activity.CurrentLoadingTransportInfo.LoaderToTruckWorkMode != LoaderToTruckWorkModeEnum.Normal)
                    {
                        VehicleLocks.UnlockVehicle(lockedTruck);
                        FinishCurrentWork = false;
                    }
                }
                else
                {
                    // The truck is not waiting here anymore
                    CurrentlyLoadingOntoATruck = null;
                    VehicleLocks.UnlockVehicle(lockedTruck);
                    dumpedToLockedTruck = false;
                }
            }

            if (!dumpedToLockedTruck)
            {
                int slavesWorking = WorkLocation.Activity.TotalSlaveVehiclesWorkingAtLocation;
                if (slavesWorking == 0)
                {
                    slavesWorking = Simulator.Instance.TruckManager.GetReservedVehiclesForLocation(WorkLocation.Loc);
                }

                if (slavesWorking > 0 && WorkLocation.Loc.TruckLoadLocationForLoadingAndTransport != currentLocation)
                {
                    Travel(WorkLocation.Loc.TruckLoadLocationForLoadingAndTransport, null, false);
                }

                WorkPhase = WorkPhaseEnum.Dumping;

                // When the activity's current transport rock differs from the rock in the bucket,
                // the loader's own transport method is used instead of the activity's.
                TransportMethodEnum transportMethod = WorkLocation.Activity.LTStatus.CurrentTransportRock.RockType != CurrentLoad.RockType ?
                    this.LoadingTransportStatus.TransportMethod : WorkLocation.Activity.CurrentTransportMethod;

                switch (transportMethod)
                {
                    // Conveyor transport hands the bucket to DumpLogic.
                    case TransportMethodEnum.ContinuousConveyor:
                        CurrentlyLoadingOntoATruck = null;
                        DumpLogic();
                        return;
                    case TransportMethodEnum.NoTransport:
                        CurrentlyLoadingOntoATruck = null;
                        WorkLocation.Loc.ReturnRock(CurrentLoad, this.LoadingTransportStatus.TransportAlternative);
                        WorkLocation.Loc.RockInLoaderBucket.Amount -= CurrentLoad.Amount;
                        CurrentLoad.Amount = 0;

                        if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
                            (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.RockInLoaderBucket) != 0 &&
                            Simulator.DebugFilters.ShallDebugLocation(WorkLocation.Loc))
                        {
                            Simulator._logger.InfoFormat("--Time:{0}; Vehicle {1}. Location {2}. Rock in loader bucket:{3}",
                                Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, WorkLocation.Loc.Name,
                                WorkLocation.Loc.RockInLoaderBucket == null ? 0L : WorkLocation.Loc.RockInLoaderBucket.Amount);
                        }
                        return;
                }

                // Without a lock, the loader tries to lock a vehicle. If that fails and slaves are
                // expected, it waits in the location's wait list and tries again.
                if (!VehicleLocks.HasLocks)
                {
                    VehicleLocks.LockVehicle(this, workLocation.Loc, workLocation.Activity, CurrentLoad.Amount);
                }

                if (!VehicleLocks.HasLocks && !WorkLocation.Loc.Invalid)
                {
                    slavesWorking = WorkLocation.Activity.TotalSlaveVehiclesWorkingAtLocation;
                    if (slavesWorking == 0)
                    {
                        slavesWorking = Simulator.Instance.TruckManager.GetReservedVehiclesForLocation(WorkLocation.Loc);
                    }

                    if (slavesWorking != 0)
                    {
                        // Wait for a truck to arrive
                        ChangeSubState(VehicleSubStateEnum.Waiting);
                        WorkLocation.Loc.WaitList.Wait(this);
                        ChangeSubState(VehicleSubStateEnum.None);

                        if (!VehicleLocks.HasLocks)
                        {
                            VehicleLocks.LockVehicle(this, workLocation.Loc, workLocation.Activity, CurrentLoad.Amount);
                        }
                    }
                }

                if (VehicleLocks.HasLocks)
                {
                    lockedTruck = VehicleLocks[0];
                    Dump2VehicleAndRelease(workLoc, fillFactors[1], ref lockedTruck);
                    if (VehicleLocks.HasLocks &&
                        workLoc.Activity.CurrentLoadingTransportInfo.LoaderToTruckWorkMode != LoaderToTruckWorkModeEnum.Normal)
                    {
                        VehicleLocks.UnlockVehicle(lockedTruck);
                        FinishCurrentWork = false;
                    }
                }
                else
                {
                    // No vehicle could be locked, so the loader is marked as not working and the
                    // bucket goes back onto the pile.
                    CurrentlyLoadingOntoATruck = null;
                    NotWorking = true;
                    WorkLocation.Loc.ReturnRock(CurrentLoad, this.LoadingTransportStatus.TransportAlternative);
                    WorkLocation.Loc.RockInLoaderBucket.Amount -= CurrentLoad.Amount;
                    CurrentLoad.Amount = 0;

                    if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
                        (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.RockInLoaderBucket) != 0 &&
                        Simulator.DebugFilters.ShallDebugLocation(WorkLocation.Loc))
                    {
                        Simulator._logger.InfoFormat("--Time:{0}; Vehicle {1}. Location {2}. Rock in loader bucket:{3}",
                            Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, WorkLocation.Loc.Name,
                            WorkLocation.Loc.RockInLoaderBucket == null ? 0L : WorkLocation.Loc.RockInLoaderBucket.Amount);
                    }
                }
            }
        }

        /// <summary>
        /// Dumps the bucket at a location. At conveyors we wait until there is free space.
        /// </summary>
        /// <param name="loc">Location to dump at</param>
        private void Dump2Location(MineLocation loc)
        {
            // Dumps the bucket at a location. Non-conveyor locations take it all at once. Conveyor
            // start or end locations take only their free amount, and the loader waits for room up
            // to the conveyor's maximum wait time, after which it dumps the rest.
            if (LTStatistic != null && Simulator.Instance.LoadingTransportCollector != null &&
                Simulator.Instance.LoadingTransportCollector.CollectRunning &&
                loc is ILoadingTransportStatisticsCollector)
            {
                LTStatistic.Add(LTStatisticSettings.StatTypeEnum.DumpedAmount, loc.ID, CurrentLoad.Amount);
            }

            // The tonnage is counted before dumping, since DumpTime empties the bucket.
            CurrentLoadedAmount[(int)CurrentLoad.RockType] += CurrentLoad.Amount;

            if (loc.Type == BaseLocation.LocationTypeEnum.TTP)
            {
                if (loc is ConveyorStartLocation || loc is ConveyorEndLocation)
                {
                    DoneWaiting = false;

                    while (CurrentLoad != null && CurrentLoad.Amount > 0)
                    {
                        if (DoneWaiting)
                        {
                            // We have waited long enough, dump everything
                            loc.AddRock(CurrentLoad, 1);
                            DumpTime(CurrentLoad.Amount, false);
                        }
                        else if (loc.FreeAmount > 0)
                        {
                            // dumpedRock is the bucket object itself, so setting its Amount to the
                            // remainder leaves that remainder in the bucket. Example: a 12 t load
                            // with 7.4 free dumps ceiling 8, then keeps (long)4.6 = 4; 8 + 4 = 12.
                            RockInfo dumpedRock = CurrentLoad;
                            long remainingAmount = 0;
                            if (loc.FreeAmount < CurrentLoad.Amount)
                            {
                                remainingAmount = (long)(CurrentLoad.Amount - loc.FreeAmount);
                                dumpedRock.Amount = (long)Math.Ceiling(loc.FreeAmount);
                            }

                            loc.AddRock(dumpedRock, 1);
                            DumpTime(dumpedRock.Amount, false);
                            dumpedRock.Amount = remainingAmount;
                        }
                        else
                        {
                            // No space, wait at the conveyor
                            WaitTime waitTimer = null;
                            ChangeSubState(VehicleSubStateEnum.Waiting);

                            // A maximum wait of 0 or less sets no timer, so the loader waits until
                            // the wait list lets it go.
                            int maxWaitTime = 0;
                            double waitStart = Simulator.Instance.CurrentSimulationTime;

                            if (loc is ConveyorStartLocation)
                            {
                                maxWaitTime = ((ConveyorStartLocation)loc).MaxWaitTimeForVehicles;
                            }
                            else
                            {
                                maxWaitTime = ((ConveyorEndLocation)loc).MaxWaitTimeForVehicles;
                            }

                            if (maxWaitTime > 0)
                            {
                                // When the timer fires, StopWaitingAtDestination sets DoneWaiting
                                // and lets this loader out of the wait list, so the next pass
                                // dumps everything.
                                waitTimer = new WaitTime(StopWaitingAtDestination, maxWaitTime, null);
                                waitTimer.Activate();
                            }

                            loc.WaitList.Wait(this);

                            if (waitTimer != null)
                            {
                                waitTimer.Stop();
                                waitTimer = null;
                            }

                            // The time actually waited is reported to the conveyor location after
                            // the timer is stopped.
                            double waitedTime = Simulator.Instance.CurrentSimulationTime - waitStart;
                            if (loc is ConveyorStartLocation)
                            {
                                ((ConveyorStartLocation)loc).VehicleHasWaited(waitedTime);
                            }
                            else
                            {
                                ((ConveyorEndLocation)loc).VehicleHasWaited(waitedTime);
                            }

                            ChangeSubState(VehicleSubStateEnum.None);
                        }
                    }
                }
                else
                {
                    loc.AddRock(CurrentLoad, 1);
                    DumpTime(CurrentLoad.Amount, false);
                }
            }
            else
            {
                loc.AddRock(CurrentLoad, 1);
                DumpTime(CurrentLoad.Amount, false);

                // After a dump at a location with a boulder that is not fixed automatically, this
                // loader takes the fixing job if the location assigns it. It then records the
                // location and queues NotWorking.
                if (loc.BoulderStatus != null && loc.BoulderStatus.HasBoulder &&
                    !loc.BoulderStatus.FixedAutomatically &&
                    loc.BoulderStatus.AssignProcessToFixBoulder(this))
                {
                    BoulderLocation = loc;
                    SetNextState(ObjectStateEnum.NotWorking);
                }
            }
        }

        /// <summary>
        /// Dumps the bucket into the locked truck or train and releases it when full
        /// </summary>
        private void Dump2VehicleAndRelease(WorkLocationInfo workLoc, int fillFactorBox, ref LockedVehicleAndCapacityInfo lockedTruck)
        {
            // Dumps the smaller of the reserved capacity and the bucket into the locked truck or
            // train, then updates the reservation counters. It releases the vehicle when its free
            // space, measured before this dump, is zero or less and this loader is its only
            // locker, and it sends any remaining rock onward.
            long spaceLeftInTruck = 0;

            switch (lockedTruck.SlaveVehicle.TheVehicle.Type)
            {
                // Only trucks have their free space measured. For a train it stays 0, so a train
                // locked by this loader alone is released after every dump.
                case MineVehicle.VehicleTypeEnum.Truck:
                    TruckVehicleProcess truckToCheck = (TruckVehicleProcess)lockedTruck.SlaveVehicle;
                    spaceLeftInTruck = truckToCheck.GetLoadAmountLeft(fillFactorBox, true);
                    lastVehicleDumpedTo = truckToCheck;
                    break;
                case MineVehicle.VehicleTypeEnum.Train:
                    break;
                default:
                    throw new Exception("Vehicle type not allowed!");
            }

            RockTypeEnum dumpedRockType = CurrentLoad.RockType;
            // Example: reserved 8 with 12 in the bucket moves 8 t, leaving 4 for the next truck or
            // the pile.
            long amount = lockedTruck.ReservedCapacity;
            if (CurrentLoad.Amount < amount)
            {
                amount = CurrentLoad.Amount;
            }

            switch (lockedTruck.SlaveVehicle.TheVehicle.Type)
            {
                case MineVehicle.VehicleTypeEnum.Truck:
                    TruckVehicleProcess truck = (TruckVehicleProcess)lockedTruck.SlaveVehicle;
                    truck.CurrentLoad.AddAmount(amount);
                    truck.CurrentLoad.RockType = CurrentLoad.RockType;
                    truck.CurrentLoad.RockSubType = CurrentLoad.RockSubType;
                    break;
                case MineVehicle.VehicleTypeEnum.Train:
                    TrainVehicleProcess train = (TrainVehicleProcess)lockedTruck.SlaveVehicle;
                    train.CurrentLoad.AddAmount(amount);
                    train.CurrentLoad.RockType = CurrentLoad.RockType;
                    train.CurrentLoad.RockSubType = CurrentLoad.RockSubType;
                    break;
                default:
                    throw new Exception("Vehicle type not allowed!");
            }

            lockedTruck.ReservedCapacity = 0;
            // The slave's activity reserved amount is reduced, and its timestamp is reset to -1
            // once nothing remains reserved.
            lockedTruck.SlaveVehicle.LastActivityDone.ActivityStatus.LTStatus.ReservedAmountByTrucksAtLocation -= amount;
            if (lockedTruck.SlaveVehicle.LastActivityDone.ActivityStatus.LTStatus.ReservedAmountByTrucksAtLocation == 0)
            {
                lockedTruck.SlaveVehicle.LastActivityDone.ActivityStatus.LTStatus.LastReservedAmountTime = -1;
            }

            if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
                (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.ReservedAmountAtLocation) != 0 &&
                Simulator.DebugFilters.ShallDebugLocation(WorkLocation.Loc))
            {
                Simulator._logger.InfoFormat("{0} Loc:{1}; Reserved amount:{2}; Slave vehicles working:{3}",
                    Simulator.SimulationDate, WorkLocation.Loc.Name,
                    WorkLocation.Activity.LTStatus.ReservedAmountByTrucksAtLocation,
                    WorkLocation.Loc.CurrentActivityStatus.TotalSlaveVehiclesWorkingAtLocation);
            }

            Simulator.Instance.TruckManager.DecreaseReservedAmountForTruck(lockedTruck.SlaveVehicle.ID, amount);

            // A time penalty is held when more than one loader has locked the same truck.
            if (lockedTruck.SlaveVehicle.VehicleLocks.Count > 1 &&
                Simulator.Instance.Settings.TruckSettings.TimePeneltyWhenMultipleLoadersDumpIntoSameTruck > 0)
            {
                this.Hold(Simulator.Instance.Settings.TruckSettings.TimePeneltyWhenMultipleLoadersDumpIntoSameTruck);
            }

            DumpTime(amount, true);

            if (WorkLocation.Loc.CheckForNewWorkWhenDone)
            {
                NotWorking = true;
            }

            // The vehicle is full and only this loader holds it, so it is let go and unlocked
            // before the leftover rock is handled.
            if (spaceLeftInTruck <= 0 && lockedTruck.SlaveVehicle.VehicleLocks.Count == 1)
            {
                // The truck is full, release it
                CurrentlyLoadingOntoATruck = null;
                workLoc.Loc.WaitList.Order(lockedTruck.SlaveVehicle);
                VehicleLocks.UnlockVehicle(lockedTruck);

                if (CurrentLoad.Amount != 0 && WorkLocation.Loc.ID == workLoc.Loc.ID)
                {
                    // Leftover rock goes back onto the pile when the location looks for new work,
                    // the transport alternative is negative or the end date is reached. Otherwise
                    // it goes to the next truck, after a switching time when switching is not
                    // instant and trucks are waiting.
                    if (WorkLocation.Loc.CheckForNewWorkWhenDone ||
                        LastActivityDone.ActivityStatus.CurrentTransportAlternative < 0 ||
                        EndDateReached)
                    {
                        WorkLocation.Loc.ReturnRock(CurrentLoad, this.LoadingTransportStatus.TransportAlternative);
                        WorkLocation.Loc.RockInLoaderBucket.Amount -= CurrentLoad.Amount;
                        CurrentLoad.Amount = 0;

                        if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
                            (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.RockInLoaderBucket) != 0 &&
                            Simulator.DebugFilters.ShallDebugLocation(WorkLocation.Loc))
                        {
                            Simulator._logger.InfoFormat("--Time:{0}; Vehicle {1}. Location {2}. Rock in loader bucket:{3}",
                                Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, WorkLocation.Loc.Name,
                                WorkLocation.Loc.RockInLoaderBucket == null ? 0L : WorkLocation.Loc.RockInLoaderBucket.Amount);
                        }
                    }
                    else
                    {
                        // Rest of the bucket goes into the next truck
                        if (!Simulator.Instance.Settings.TruckSettings.AllowInstantTruckSwitching &&
                            WorkLocation.Loc.WaitList.Current > 0)
                        {
                            ChangeSubState(VehicleSubStateEnum.Waiting);
                            this.Hold(Simulator.Instance.Settings.TruckSettings.TimeToSwitchTrucksInSeconds);
                            ChangeSubState(VehicleSubStateEnum.None);
                        }
                        DumpLogic();
                    }
                }
                else
                {
                    ttt2 = -1;
                }
            }
            else
            {
                // With a boulder at the location, the vehicle is let go and every lock is released
                // right after the dump.
                if (WorkLocation.Loc.BoulderStatus != null && WorkLocation.Loc.BoulderStatus.HasBoulder)
                {
                    WorkLocation.Loc.WaitList.Order(lockedTruck.SlaveVehicle);
                    VehicleLocks.UnlockAllVehicles();
                    return;
                }

                // After an empty bucket with this loader as sole locker, the truck is released
                // when the pile is gone or now holds a different rock type than was just dumped.
                if (CurrentLoad.Amount == 0 && lockedTruck.SlaveVehicle.VehicleLocks.Count == 1)
                {
                    ttt2 = -1;
                    RockInfo rockLeft = WorkLocation.Loc.GetRockAtLoc(-1);
                    if (rockLeft == null || rockLeft.RockType != dumpedRockType)
                    {
                        // Nothing more of this rock type to load, release the truck
                        WorkLocation.Loc.WaitList.Order(lockedTruck.SlaveVehicle);
                        VehicleLocks.UnlockAllVehicles();
                    }
                }
            }
        }

        /// <summary>
        /// Performs the dump of a given tonnage, either to a vehicle or to a location
        /// </summary>
        private void DumpTime(long Tonnage, bool toVehicle)
        {
            // Draws a dump time from the truck or location distribution and holds it, then takes
            // the tonnage out of the bucket. The location's bucket tally is reduced before the
            // hold, and the bucket only afterwards.
            LoaderVehicle vehicle = (LoaderVehicle)TheVehicle;
            double dumpTime = 0;

            if (toVehicle)
            {
                dumpTime = DistributionStatus.GetNextValue(vehicle.DumpTimes2Truck, Guid.Empty);
            }
            else
            {
                dumpTime = DistributionStatus.GetNextValue(vehicle.DumpTimes, Guid.Empty);
            }

            WorkLocation.Loc.RockInLoaderBucket.Amount -= Tonnage;

            if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
                (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.RockInLoaderBucket) != 0 &&
                Simulator.DebugFilters.ShallDebugLocation(WorkLocation.Loc))
            {
                Simulator._logger.InfoFormat("--Time:{0}; Vehicle {1}. Location {2}. Rock in loader bucket:{3}",
                    Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, WorkLocation.Loc.Name,
                    WorkLocation.Loc.RockInLoaderBucket == null ? 0L : WorkLocation.Loc.RockInLoaderBucket.Amount);
            }

            WorkLocation.Loc.LoaderToTruckOparationOngoing = false;

            if (Simulator.Instance.Does3DEngineExist)
                Add3DEvent(SimEvent.SimEventEnum.Loading, 5, System.Guid.Empty, System.Guid.Empty);

            this.Hold(dumpTime);
            CurrentLoad.FetchAmount(Tonnage);

            if (Simulator.Instance.Does3DEngineExist)
                Add3DEvent(SimEvent.SimEventEnum.Loading, CurrentLoad.Amount > 0 ? 1 : 0, System.Guid.Empty, System.Guid.Empty);
        }

        private double CalculateTrammingRateForWorkLocation()
        {
            // Estimates tonnes per hour for the current location: one bucket divided by the time
            // for a round trip, a mean dump, a mean load and two turnarounds.
            LoaderVehicle vehicle = (LoaderVehicle)TheVehicle;

            // The bucket tonnage uses integer division before it becomes a double. Example:
            // 14*90/100 = 12. With 300 s of round trip and dump, 40 s of load and two 10 s
            // turnarounds, 12/(360/3600) = 120 t/h.
            double tonsShovel = TrammingCapacity * (TheVehicle.UseFillFactor ? WorkLocation.Loc.GetFillFactor(true) : 100) / 100;

            double transportTime = GetTravelAndDumpTime(WorkLocation.Loc, WorkLocation.Loc.TransportDestination);

            // Use the mean value of the load time distribution
            DistributionInfo di = vehicle.LoadTimes.GetDistribution(Guid.Empty);
            if (di != null)
            {
                transportTime += di.MainValue;
            }

            transportTime += GeneralSettings.TurnAroundTime * 2;

            // Tons per hour
            return tonsShovel / (transportTime / 3600.0);
        }

        protected override void PerformAfterWork()
        {
            base.PerformAfterWork();
            // When FinishCurrentWork is set, it is cleared if nothing waits, if the first waiter
            // is not a truck or is an empty truck, or if a breakdown or end cleanup is queued. At
            // the end date the location is then dropped. Otherwise the flag stays set and
            // LongPauseLength is cleared.
            if (FinishCurrentWork)
            {
                if(WorkLocation.Loc.WaitList.Current == 0 || !(WorkLocation.Loc.WaitList.First() is ITruckVehicle) || ((ITruckVehicle)WorkLocation.Loc.WaitList.First()).CurrentAmount == 0 
                    || NextState.Contains(ObjectStateEnum.Broken) || NextState.Contains(ObjectStateEnum.TheEndCleanup))
                {
                    FinishCurrentWork = false;  // Set it back to false so that we can get some work done, even if we did not finish all work earlier
                    if (EndDateReached)
                    {
                        WorkLocation = null;
                    }
                }
                else
                {
                    LongPauseLength = false;  // Set it back to false so that other loaders can start dumping rock.
                }
            }
            else
            {
                if (EndDateReached)
                {
                    WorkLocation = null;
                }
            }
        }

        internal void StopWaitingAtDestination(object obj)
        {
            // Timer callback for the conveyor wait. It acts only if the loader is still in its
            // current location's wait list.
            if (CurrentLocation is MineLocation && ((MineLocation)CurrentLocation).WaitList.Contains(this))
            {
                DoneWaiting = true;
                ((MineLocation)CurrentLocation).WaitList.Order(this);
            }
        }

        protected override double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
        {
            // Returns the work time for a location. Exceptions are caught and printed, so an
            // unsupported activity yields 0.
            extraInfo = null;
            WorkTimePartInfo wti = null;

            double retVal = 0;

            LoaderVehicle loader = (LoaderVehicle)TheVehicle;
            try
            {
                switch (locInfo.Activity.TheActivity.Type)
                {
                    case ActivityTypeEnum.Maintain:
                        retVal = base.CalculateWorkTime(locInfo, out extraInfo);
                        break;
                    case ActivityTypeEnum.FaceAdvance:
                        retVal = CalculateWorkTimeAtFace(locInfo, TheVehicle.ActivityTimes, 1,
                            false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                        break;
                    case ActivityTypeEnum.FaceAdvancePlusCleaning:
                        double cleanLength = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);

                        retVal = CalculateWorkTimeAtFace(locInfo, loader.CleaningActivityTimes, cleanLength,
                            false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                        break;
                    case ActivityTypeEnum.LoadingTransport:
                        // Currently no handling of boulders is included!
                        RockInfo ri = locInfo.Loc.GetRockAtLoc(-1);

                        if (ri != null)
                        {
                            // While the loader stays at the same location, the cached breakdown is
                            // reused, so random draws are not taken again.
                            if (CurrentWorkTimeInfo != null &&
                                CurrentWorkTimeInfo.WorkLocationID == locInfo.Loc.ID)
                            {
                                wti = CurrentWorkTimeInfo;
                            }
                            else
                            {
                                wti = new WorkTimePartInfo();
                                wti.WorkLocationID = locInfo.Loc.ID;

                                // Part 0 is the load time for a full bucket plus the location's
                                // extra loading time.
                                wti.WorkPartTimes.Add(GetLoadTime(ri.Fragmentation, TrammingCapacity));

                                wti.WorkPartTimes[0] += locInfo.Loc.ExtraLoadingTimeInSeconds;

                                // Next part will hold the travel time full loaded
                                // Travel to Dump spot and back again

                                BaseLocation destination = GetLocationWhereDump(locInfo);
                                // Part 1 is the loaded trip to the dump spot plus a turnaround, or
                                // a turnaround alone when the dump spot is the work location
                                // itself.
                                if (destination != locInfo.Loc)
                                {
                                    wti.WorkPartTimes.Add(GetTravelTime(locInfo.Loc, destination) + GeneralSettings.TurnAroundTime);
                                }
                                else
                                {
                                    wti.WorkPartTimes.Add(GeneralSettings.TurnAroundTime);
                                }

                                // Next part will hold the dump time
                                if (locInfo.Activity.CurrentTransportMethod == TransportMethodEnum.LoaderToTruck)
                                {
                                    retVal = DistributionStatus.GetNextValue(loader.DumpTimes2Truck, Guid.Empty);
                                }
                                else
                                {
                                    retVal = DistributionStatus.GetNextValue(loader.DumpTimes, Guid.Empty);
                                }
                                wti.WorkPartTimes.Add(retVal);

                                // Next part will hold the travel time empty
                                wti.WorkPartTimes.Add(wti.WorkPartTimes[Indexes.TravelToDumpSpot]);
                            }


                            retVal = wti.TotalTime - wti.WorkPartTimes[Indexes.TravelToLoadSpot]; // There may be an offset on startup
                            extraInfo = wti;
                        }
                        break;
                    case ActivityTypeEnum.LoadAndHaul:
                    default:
                        throw new Exception("Not supported activity for loader: " + locInfo.Activity.TheActivity.Type.ToString());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return retVal;
        }

        protected override bool CheckWorkRules(WorkLocationInfo locInfo)
        {
            // Without a shift schedule, work rules never stop the loader. While filling trucks at
            // this location, it is always allowed to finish.
            if (ShiftSchedule != null)
            {
                if (CurrentlyLoadingOntoATruck == locInfo.Loc)
                {
                    // We should allow for the loader to finish it's full bucket
                    return true;
                }
                return base.CheckWorkRules(locInfo);
            }
            return true;
        }

        /// <summary>
        /// Gets the speed at the seleccted grade
        /// </summary>
        /// <param name="grade"></param>
        /// <param name="empty"></param>
        /// <returns></returns>
        private double GetSpeedAtGrade(double grade, bool empty)
        {
            // Same lookup as the public overload, but the loaded column comes from the flag rather
            // than the bucket. TravelTime can therefore time empty and loaded legs without
            // changing CurrentLoad.
            LoaderVehicle vehicle = (LoaderVehicle)TheVehicle;

            if (vehicle.UseEasySpeed)
            {
                if (grade > 0)
                {
                    if (empty == false)
                    {
                        return vehicle.SpeedUpLoaded;
                    }

                    return TheVehicle.SpeedUp;
                }
                if (empty == false)
                {
                    return vehicle.SpeedFlatAndDownLoaded;
                }
                return TheVehicle.SpeedFlatAndDown;
            }
            int gradeIndex = 0;
            if (grade > 0)
            {
                if (double.IsInfinity(grade) ||
                    (grade > LoaderVehicle.GradeLimits[LoaderVehicle.GradeLimits.Length - 1]))
                {
                    gradeIndex = LoaderVehicle.GradeLimits.Length - 1;
                }
                else
                {
                    gradeIndex = 1;
                    for (; gradeIndex < LoaderVehicle.GradeLimits.Length &&
                        (grade > LoaderVehicle.GradeLimits[gradeIndex]);
                        gradeIndex++)
                    {
                    }
                }
            }

            /* To make smoothness in the change between grades
            * we calculate how far we are from the lower grade limit
            * */

            int emptyLoadedIndex = 0;
            if (empty == false)
            {
                emptyLoadedIndex = 1;
            }

            double retVal = vehicle.Speeds[gradeIndex, emptyLoadedIndex];

            if ((gradeIndex > 0) && !double.IsInfinity(grade))
            {
                double lowerGradeSpeed = vehicle.Speeds[gradeIndex - 1, emptyLoadedIndex];

                double gradeRange = LoaderVehicle.GradeLimits[gradeIndex] -
                    LoaderVehicle.GradeLimits[gradeIndex - 1];

                double scale = (grade - LoaderVehicle.GradeLimits[gradeIndex - 1]) / gradeRange;

                if (scale > 1)
                    scale = 1;

                retVal = ((lowerGradeSpeed - retVal) * (1 - scale)) + retVal;
            }



            return retVal;
        }

        /// <summary>
        /// Gets the location where the loader dumps its load
        /// </summary>
        /// <returns>Travel location</returns>
        private BaseLocation GetLocationWhereDump(WorkLocationInfo locInfo)
        {
            // The truck loading location is returned when slaves are needed or a vehicle is
            // locked; otherwise the activity's transport location.
            BaseLocation transportLoc = null;

            MineLayout layout = Simulator.Instance.Layout;

            if (locInfo.Activity.SlaveVehiclesNeeded > 0 || this.VehicleLocks.HasLocks)
            {
                transportLoc = locInfo.Loc.TruckLoadLocationForLoadingAndTransport;

            }
            else
            {
                transportLoc = locInfo.Activity.GetTransportLoc();
            }
            return transportLoc;
        }

        public override double GetEstimatedTimeUntilCurrentWorkIsCompleted()
        {
            // Estimates the remaining work as the pile divided by the summed tramming rates, for
            // trucks under loader-to-truck transport and for loaders otherwise. Example: 600 t and
            // rates of 120 and 180 give 600/300*3600 = 7200 s. Any other case, including an empty
            // pile, falls back to the base class.
            if (WorkLocation != null && State == ObjectStateEnum.Working)
            {
                if (WorkLocation.Activity.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                {
                    if (lastActivityDone != null && WorkLocation.Activity == LastActivityDone.ActivityStatus)
                    {
                        RockInfo rock = WorkLocation.Loc.GetRockAtLoc(-1);

                        if (rock != null && rock.Amount > 0)
                        {
                            int loadersWorking = 0;
                            double estimatedTime = 0;
                            List<MineVehicleProcess> lVehicle;
                            switch (WorkLocation.Activity.CurrentTransportMethod)
                            {
                                case TransportMethodEnum.LoaderToTruck:
                                    lVehicle = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation.Loc, MineVehicle.VehicleTypeEnum.Truck);
                                    for (int i = 0; i < lVehicle.Count; i++)
                                    {
                                        loadersWorking += ((TruckVehicleProcess)lVehicle[i]).TrammingRateAtCurrentWorkLocation;
                                    }
                                    estimatedTime = ((double)rock.Amount / (double)loadersWorking) * 3600;
                                    break;
                                default:
                                    lVehicle = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation.Loc, MineVehicle.VehicleTypeEnum.Loader);
                                    for (int i = 0; i < lVehicle.Count; i++)
                                    {
                                        loadersWorking += ((LoaderVehicleProcess)lVehicle[i]).TrammingRateAtCurrentWorkLocation;
                                    }
                                    estimatedTime = ((double)rock.Amount / (double)loadersWorking) * 3600;
                                    break;
                            }
                            return estimatedTime;
                        }
                    }
                }
                else
                {
                    return base.GetEstimatedTimeUntilCurrentWorkIsCompleted();
                }
            }
            return base.GetEstimatedTimeUntilCurrentWorkIsCompleted();
        }

        /// <summary>
        /// Positions in WorkPartTimes as built by CalculateWorkTime: 0 load, 1 loaded travel, 2
        /// dump, 3 empty return.
        /// </summary>
        private static class Indexes
        {
            public static int TravelToDumpSpot = 1;
            public static int TravelToLoadSpot = 3;
        }

        /// <summary>
        /// Its values match the numbers this class passes to Add3DEvent: 4 before the load hold, 1
        /// with rock still in the bucket, 5 before the dump hold, and 0 when the bucket is empty.
        /// </summary>
        private enum AnimationStateEnum
        {
            Default = 0,

            FullyLoaded = 1,

            Broken = 2,
            NotWorking = 3,
            Loading = 4,
            Dumping = 5
        }
    }
}
