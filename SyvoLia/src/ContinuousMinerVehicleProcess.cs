/*
 * Simulates a continuous miner that cuts a development face and loads the cut rock onto trucks or
 * trains. It also times bolting, screening and shotcreting at the face. Work moves the vehicle to
 * its location and may lock a chain of follow-on activities to it. It then runs PerformCutting and
 * PerformLoading, either directly or as parallel processes that wake each other through wait
 * lists. PerformCutting asks CalculateTimesUntilEvents how far it can cut before the buffer or a
 * truck fills, and leaves a pre-loaded amount in AmountAlreadyFilledOntoTruck for
 * Dump2VehicleAndRelease to use. CheckWork and CalculateWorkTime tell the scheduler whether the
 * vehicle can take a location and how long the work there will take, and GetLoadSpeed caches one
 * load rate per location and round.
 */
using SimCore;
using System.Collections.Generic;
using System;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A mine vehicle process that also acts as a loader through ILoaderVehicle. It keeps
    /// per-location state across calls to Work: the precalculated WorkInfo of the cut, the table of
    /// follow-on activity pairs, the cached load speed and the carry-over loaded amount.
    /// </summary>
    public class ContinuousMinerVehicleProcess : MineVehicleProcess, ILoaderVehicle
    {
        /// <summary>
        /// Used only when the cutting simplification level is Estimated: it is then added to the
        /// free room that decides how far one cut may go.
        /// </summary>
        const int TruckSizeAmount = 30000;//kg
        /// <summary>
        /// Cache for GetLoadSpeed. It is valid for one location ID and round, and its WorkTime
        /// field holds the load rate rather than a time.
        /// </summary>
        WorkTimeInfo LoadTimeInfoForWorkLocation;
        /// <summary>
        /// Set by PerformCutting and read and reset to 0 by Dump2VehicleAndRelease. A negative
        /// value is turned positive, capped at the dumped amount and subtracted from the loading
        /// hold. A positive value is subtracted as it is.
        /// </summary>
        long AmountAlreadyFilledOntoTruck;

        #region Inner Classes

        /// <summary>
        /// Records that, in the round given by Round, this vehicle can do the activity at
        /// ActivityIndex and then go on to the activity at NextActivityIndex of the same cycle.
        /// </summary>
        private class CanDoNextActivityInfo
        {
            public int Round;
            public int ActivityIndex;
            /// <summary>
            /// After the last activity of the cycle this wraps to 0, so a value below ActivityIndex
            /// marks the wrap. Work stops walking the lock chain there.
            /// </summary>
            public int NextActivityIndex;

            public CanDoNextActivityInfo(int round, int actIndex, int nextActIndex)
            {
                Round = round;
                ActivityIndex = actIndex;
                NextActivityIndex = nextActIndex;
            }
        }

        /// <summary>
        /// Chosen by CalculateTimesUntilEvents. It tells PerformCutting how to work out the amount
        /// already on the truck once a cutting event ends.
        /// </summary>
        private enum LoadTimeCalculationEnum
        {
            LoadingFasterThanCutting = 0,
            CuttingFasterThanLoading,
            NoTruck
        }

        /// <summary>
        /// One instance lives for each PerformCutting call. It is passed by ref to
        /// CalculateTimesUntilEvents, which refreshes it after every event, so fields left
        /// unchanged by a call keep their earlier values.
        /// </summary>
        private class TimeAndAmountInfoForLoading
        {
            /// <summary>
            /// Time left until the current cutting step stops because the free room is used up. It
            /// is 0 when there is no room at all, and the parallel cutter then sleeps until loading
            /// wakes it.
            /// </summary>
            public double TimeUntilEvent;
            /// <summary>
            /// Starts as an amount of free buffer room and is then divided by the production rate,
            /// so after CalculateTimesUntilEvents it holds a time. PerformCutting reduces it by the
            /// elapsed time when a step is cut short.
            /// </summary>
            public double TimeUntilFullBuffer;
            public double TotalAmountLeftAtLocation;
            /// <summary>
            /// Free load room on the locked truck. It is -1 after a pass that considered no truck,
            /// and CalculateTimesUntilEvents treats a negative value as "take the locked truck if
            /// one exists".
            /// </summary>
            public long FreeAmountAtTruck;
            /// <summary>
            /// Meters that can be cut before the next event, rounded up to whole hundredths. The -1
            /// start value stays only until the first calculation with meters left.
            /// </summary>
            public double DrillLengthUntilEvent = -1;
            public LoadTimeCalculationEnum LoadCalculationType = LoadTimeCalculationEnum.NoTruck;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Lowered by CheckAndReportActivityDone only for the span of its ActivityDone call. While
        /// it is false, ShallReleaseLocation returns false.
        /// </summary>
        public bool ActivityCanBeCompleted = true;

        /// <summary>
        /// Time of the last dump onto a locked truck, or -1 when the last dump found no truck.
        /// PerformCutting uses it to estimate how much the truck has already been loaded.
        /// </summary>
        double LastTruckArrivalTime = -1;

        /// <summary>
        /// Maps a location ID to the follow-on pairs found for it. Work fills an entry once when
        /// WorkUntilCompleted is set and removes it when the location becomes Free, so the next
        /// visit builds it again.
        /// </summary>
        Dictionary<Guid, List<CanDoNextActivityInfo>> CanPerformNextActivityInfo = new Dictionary<Guid, List<CanDoNextActivityInfo>>();
        #endregion

        #region Constructors

        /// <summary>
        /// Creates the vehicle lock list and the loading status object. Every dump and truck lock
        /// in this class goes through these two objects.
        /// </summary>
        public ContinuousMinerVehicleProcess(bool createSimThread, MineVehicle veh)
            : base(createSimThread, veh)
        {
            VehicleLocks = new LockedVehicleAndCapacityInfoList();
            LoadingTransportStatus = new LoadingTransportStatusForVehicle();
        }

        #endregion

        #region Main
        /// <summary>
        /// Mining vehicle!
        /// 
        /// Description of behaviours in the table "Description of continuous miner behaviour" in excel file:
        ///  vehiclelogic.xlsx
        /// </summary>
        protected override void Work()
        {
            // The cast assumes this process always drives a ContinuousMinerVehicle; the same cast
            // appears in several other methods here.
            ContinuousMinerVehicle veh = (ContinuousMinerVehicle)TheVehicle;
            ActivityStatus actStat = WorkLocation.Loc.CurrentActivityStatus;
            CanDoNextActivityInfo nextActInfo = null;
            // The location's activity is begun here with false. Only non-loading activities are
            // begun a second time, with true, after the vehicle has travelled.
            WorkLocation.Loc.BeginActivity(false, ID, null);
            // Starts as a value cast from -1. Only the non-loading branch replaces it with the
            // result of PerformPreparation, so a loading start skips preparation.
            MobilizeEnum mobilize = (MobilizeEnum)(-1);

            double prepTime;

            bool autoStarted = false;

            // For loading-transport the vehicle travels only when InitLoadingTransportOperation
            // succeeds; if that fails, neither branch runs. CanAbortAtThisTime holds the current
            // time while the vehicle travels and is reset to -1 once it arrives.
            if (actStat.TheActivity.Type == ActivityTypeEnum.LoadingTransport && InitLoadingTransportOperation(actStat) == true)
            {
                WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
                if (CurrentLocation != WorkLocation.Loc)
                {
                    Travel(WorkLocation.Loc, null, false);
                }
                WorkPhase = WorkPhaseEnum.AtWorkLoc;
                WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = -1;
            }
            else if (actStat.TheActivity.Type != ActivityTypeEnum.LoadingTransport)
            {
                WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
                if (CurrentLocation != WorkLocation.Loc)
                {
                    Travel(WorkLocation.Loc, null, false);
                }
                WorkPhase = WorkPhaseEnum.AtWorkLoc;
                WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = -1;
                //start new activity:
                WorkLocation.Loc.BeginActivity(true, ID, null);
                // Preparation runs only for non-loading activities; its result decides at the next
                // check whether the work goes ahead.
                mobilize = this.PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
            }
            // Stays null unless the vehicle works until completed. A null list means no follow-on
            // pairs are searched or locked.
            List<CanDoNextActivityInfo> parallelDoableActivities = null;

            int currentPhase = -1;

            int currentActivitIndex = 0;

            // Work goes ahead only when preparation was not aborted, work remains and no
            // preparation time is left. Otherwise control goes straight to the follow-up checks
            // below.
            if (mobilize != MobilizeEnum.Aborted && HasStillWork() == true && PreparationTimeLeft == 0)
            {
                // Start mark for the ElectricalTime totals that are added at each exit of the
                // cutting, shotcreting and timed-activity paths.
                TimeCountStarted = Simulator.Instance.CurrentSimulationTime;
                prepTime = 0;
                //sätt actStat.ActivityPhaseDoneCallback
                actStat.ActivityPhaseDoneCallback = new ActivityStatus.ActivityDoneDelegate(this.CurrentActivityDone);
                // Only the face profile ID of this location is read below, as the key for the bolt
                // and mesh time distributions.
                DevelopmentLocation loc = (DevelopmentLocation)CurrentLocation;
                FaceProfile profile = Simulator.Instance.FaceProfiles.FindProfile(loc.FaceProfileID);
                bool done = false;

                if (veh.WorkUntilCompleted == true)//kolla om det finns alternativ för vad som kan göras efter den borrning som pågår
                {
                    // A list built on an earlier visit to this location is reused as it stands and
                    // is not rebuilt for the new round.
                    if (CanPerformNextActivityInfo.ContainsKey(WorkLocation.Loc.ID) == true)
                    {
                        parallelDoableActivities = CanPerformNextActivityInfo[WorkLocation.Loc.ID];
                    }
                    else
                    {
                        // Builds the pair list from the current activity to the end of the cycle.
                        // Each activity the vehicle may work on is paired with its successor,
                        // wrapping to index 0 after the last, when the vehicle can also do that
                        // successor. For a cycle of 3 with current index 1, the pairs (1,2) and
                        // then (2,0) are tested.
                        parallelDoableActivities = new List<CanDoNextActivityInfo>();
                        CanPerformNextActivityInfo.Add(WorkLocation.Loc.ID, parallelDoableActivities);
                        currentActivitIndex = WorkLocation.Loc.ActivityCycleStatus.CurrentActivityIndex;
                        ActivityStatus targetAct = null;
                        int nextActIndex = 0;
                        ActivityStatus laod = null;
                        for (int actIndex = currentActivitIndex; actIndex < WorkLocation.Loc.ActivityCycleStatus.Count; ++actIndex)
                        {
                            targetAct = WorkLocation.Loc.ActivityCycleStatus[actIndex];
                            // An activity passes if it needs no vehicles, is the one being started
                            // now, is the successor accepted in the previous step (laod), or can
                            // be done by this vehicle's master type.
                            if (targetAct.TheActivity.AreVehiclesNeeded == false ||
                                targetAct == actStat || targetAct == laod ||
                                CanVehiclePerformActivity(WorkLocation.Loc.Area, targetAct.TheActivity, TheVehicle.MasterVehicle, 1, false) == true)
                            {
                                laod = null;
                                // The last activity of the cycle is paired with the first one,
                                // index 0.
                                if (actIndex + 1 == WorkLocation.Loc.ActivityCycleStatus.Count)
                                {
                                    nextActIndex = 0;
                                    targetAct = WorkLocation.Loc.ActivityCycleStatus[nextActIndex];
                                }
                                else
                                {
                                    nextActIndex = actIndex + 1;
                                    targetAct = WorkLocation.Loc.ActivityCycleStatus[actIndex + 1];
                                }
                                if (targetAct.TheActivity.AreVehiclesNeeded == false || CanVehiclePerformActivity(WorkLocation.Loc.Area, targetAct.TheActivity, TheVehicle.MasterVehicle, 1, false) == true)
                                {
                                    // Round is taken from the location's count of finished work
                                    // cycles when the list is built.
                                    nextActInfo = new CanDoNextActivityInfo(WorkLocation.Loc.CurrentWorkCyclesDone, actIndex, nextActIndex);
                                    parallelDoableActivities.Add(nextActInfo);
                                    laod = targetAct;
                                }
                            }
                        }
                        // Cleared so the entry is looked up from the list below, the same way as
                        // when the list already existed.
                        nextActInfo = null;
                    }
                }

                if (parallelDoableActivities != null)
                {
                    // Picks the pair that starts at the activity now current, or null when there
                    // is none.
                    nextActInfo = parallelDoableActivities.Find(c => c.ActivityIndex == WorkLocation.Loc.ActivityCycleStatus.CurrentActivityIndex);
                }
                // Locks the location to this vehicle, then follows the pairs from the current
                // activity and locks each successor as well. It stops after a wrap or when no pair
                // continues. With pairs (1,2) and (2,0), activity 2 is locked, then activity 0,
                // and the walk stops because 0 < 2.
                if (veh.WorkUntilCompleted == true && LockList.LockedForSpecificVehicleExist == false)
                {
                    LockList.AddLock(this, WorkLocation, LockInfo.LockTypeEnum.LockedToSpecificVehicle, LockInfo.LockSubTypeEnum.MasterLockAnySlave, true);
                    CanDoNextActivityInfo tempNextActInfo = nextActInfo;
                    while (tempNextActInfo != null)
                    {
                        // The current activity is already covered by the lock on the whole
                        // location, so only other successors get their own lock.
                        if (tempNextActInfo.NextActivityIndex != WorkLocation.Loc.ActivityCycleStatus.CurrentActivityIndex)
                        {
                            ActivityStatus tempActStat = WorkLocation.Loc.ActivityCycleStatus[tempNextActInfo.NextActivityIndex];
                            LockList.AddLock(this, new WorkLocationInfo(WorkLocation.Loc, tempActStat), LockInfo.LockTypeEnum.LockedToSpecificVehicle, LockInfo.LockSubTypeEnum.MasterLockAnySlave, true);
                        }
                        // A wrap ends the chain so the walk cannot go around the cycle again.
                        if (tempNextActInfo.NextActivityIndex < tempNextActInfo.ActivityIndex)
                        {
                            tempNextActInfo = null;
                        }
                        else
                        {
                            tempNextActInfo = parallelDoableActivities.Find(c => c.ActivityIndex == tempNextActInfo.NextActivityIndex);
                        }
                    }
                }

                // Only ContinuousMining and LoadingTransport set done. Every other activity type
                // is handled by the timed branch under done == false.
                switch (actStat.TheActivity.Type)
                {
                    case ActivityTypeEnum.ContinuousMining://lastning
                        done = true;
                        // The index is the position of this activity in the location's cycle. When
                        // the call returns true, parallel processes do the cutting and loading,
                        // and this process only waits for them.
                        autoStarted = CheckAndPerformParallelActivities(workLocation.Loc.ActivityCycleStatus.IndexOf(actStat));
                        if (autoStarted == false)
                        {
                            // With no parallel processes this process cuts directly, passing a
                            // null ParallelProcessInfo.
                            PerformCutting(actStat, null);
                        }
                        else
                        {
                            // With parallel processes started, the location's LockedBy is cleared.
                            WorkLocation.Loc.LockedBy = null;
                        }
                        if (autoStarted == false)
                        {
                            // After a direct cut that finished the activity, a vehicle whose
                            // allowed activities exclude LoadingTransport sets the location's
                            // transport lock mode to Any. CheckWork then no longer rejects the
                            // transport for the Traditional mode.
                            if (LastActivityDone.ActivityStatus.ActivityFinished == true && TheVehicle.AllowedActivities != null && TheVehicle.AllowedActivities.Contains(ActivityTypeEnum.LoadingTransport) == false)
                            {
                                ActivityStatus transportActivity = WorkLocation.Loc.ActivityCycleStatus.LoadingAndTransportActivity;
                                if (transportActivity != null)
                                {
                                    transportActivity.LTStatus.LoadingTransportLockMode = LoadingTransportLockModeEnum.Any;
                                }
                            }
                        }
                        else
                        {
                            // Waits on WaitOL until PerformCutting releases it at its end, then
                            // loops. A pending state other than MobileMode aborts all parallel
                            // processes and waits once more. Otherwise the processes are told to
                            // run until completed, and the loop waits again for as long as any
                            // still run.
                            bool stateWasSet = false;
                            WaitOL.Wait(this);
                            bool done2;
                            do
                            {
                                done2 = true;
                                // GetNextState is read only when a state is queued. Once
                                // stateWasSet turns true it stays true, and the loop ends after
                                // that pass.
                                if (NextState.Count > 0)
                                {
                                    ObjectStateEnum state = GetNextState(false);
                                    if (state != ObjectStateEnum.MobileMode)
                                    {
                                        stateWasSet = true;
                                    }
                                }
                                if (stateWasSet == true)
                                {
                                    for (int i = 0; i < ParalellProcessesRunning.Count; ++i)
                                    {
                                        ParalellProcessingChangeState(ParalellProcessesRunning[i], ActivityProcess.ParalellProcessModeEnum.Abort);
                                    }
                                    if (ParalellProcessesRunning != null && ParalellProcessesRunning.Count > 0)
                                    {
                                        WaitOL.Wait(this);
                                    }
                                }
                                else
                                {
                                    // With no state change pending, every parallel process is
                                    // switched to RunUntilCompleted.
                                    for (int i = 0; i < ParalellProcessesRunning.Count; ++i)
                                    {
                                        ParalellProcessingChangeState(ParalellProcessesRunning[i], ActivityProcess.ParalellProcessModeEnum.RunUntilCompleted);
                                    }
                                    if (ParalellProcessesRunning != null && ParalellProcessesRunning.Count > 0)//Köra in i WaitOL kommer från att lasta med annan fordonsprocess. Invänta andra förarens jobb.
                                    {
                                        done2 = false;
                                        WaitOL.Wait(this);
                                    }
                                }
                            } while (done2 == false);
                        }
                        break;
                    case ActivityTypeEnum.LoadingTransport:
                        done = true;
                        // Loading started by Work runs in this process, with a null
                        // ParallelProcessInfo, so PerformLoading's body runs once.
                        PerformLoading(actStat, null);
                        break;
                }
                // The timed path for bolting, screening, shotcreting and any other type that is
                // not cutting or loading.
                if (done == false)
                {
                    currentPhase = actStat.CurrentPhase;
                    // A new work time is worked out only when the location's activity is not
                    // already running. Otherwise prepTime stays 0 and the ongoing activity is
                    // resumed with that value.
                    if (WorkLocation.Loc.CurrentActivityOngoing == false)
                    {
                        switch (actStat.TheActivity.Type)
                        {
                            case ActivityTypeEnum.TB://bulta eller ta upp rock mass.
                                // Bolting time is taken only in phase 1. In any other phase
                                // prepTime stays 0.
                                if (actStat.CurrentPhase == 1)//Bultning
                                {
                                    prepTime = DistributionStatus.GetNextValue(veh.BoltActivityTimes, loc.FaceProfileID);
                                }
                                break;
                            case ActivityTypeEnum.Screen:
                                prepTime = DistributionStatus.GetNextValue(veh.MeshActivityTimes, loc.FaceProfileID);
                                break;
                            case ActivityTypeEnum.Shotcreting:
                                break;
                        }
                        // The per-meter times above are multiplied by the drilled length not yet
                        // worked. For example, 0.5 per meter over 6 m gives 3.
                        double metersLeftToDrill = 0;
                        switch (actStat.TheActivity.Type)
                        {
                            case ActivityTypeEnum.TB://bullta eller ta upp rock mass.
                                metersLeftToDrill = ((DevelopmentLocation)WorkLocation.Loc).GetDrilledLengthNotWorkedAt(actStat);
                                prepTime *= metersLeftToDrill;
                                break;
                            case ActivityTypeEnum.Screen:
                                metersLeftToDrill = ((DevelopmentLocation)WorkLocation.Loc).GetDrilledLengthNotWorkedAt(actStat);
                                prepTime *= metersLeftToDrill;
                                break;
                            case ActivityTypeEnum.Shotcreting: //Sprutning

                                // Shotcreting is handled entirely in this case and always returns
                                // at its end, so it never reaches the shared PerformActivity call
                                // or the lock checks after it.
                                if (ShallBreak() == false)
                                {
                                    if (WorkLocation.Loc.Invalid == false && HasStillWork() == true && PreparationTimeLeft == 0)
                                    {
                                        // With nobody waiting, this vehicle waits in the
                                        // location's wait list until a vehicle there orders it.
                                        // Otherwise a waiting vehicle is locked straight away.
                                        if (WorkLocation.Loc.WaitList.Current == 0)
                                        {
                                            ChangeSubState(VehicleSubStateEnum.LockedWaiting);
                                            WorkLocation.Loc.WaitList.Wait(this);
                                            ChangeSubState(VehicleSubStateEnum.None);
                                        }
                                        else
                                        {
                                            VehicleLocks.LockVehicle(this, workLocation.Loc, actStat, 0);
                                        }

                                        if (WorkLocation.Loc.Invalid == false && ShallBreak() == false)
                                        {
                                            // Cement needed is the per-meter amount of the current
                                            // cement times the length still to spray.
                                            metersLeftToDrill = ((DevelopmentLocation)WorkLocation.Loc).GetDrilledLengthNotWorkedAt(actStat);
                                            double cementInCm3 = ((DevelopmentLocation)WorkLocation.Loc).ThisSection.CementAmountPerMeterForCurrentCement * metersLeftToDrill;
                                            // Without trucks working at the location, no spraying
                                            // is done and the activity is reported done at once.
                                            List<MineVehicleProcess> slaves = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation, ObjectTypeEnum.Truck);

                                            if (slaves != null)
                                            {
                                                // Starts from the time left on the ongoing activity.
                                                // It is replaced by the precalculated time when the
                                                // activity has not started.
                                                prepTime = WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity;

                                                if (WorkLocation.Loc.CurrentActivityOngoing == false)
                                                {
                                                    prepTime = GetPrecalculatedWorkTime(WorkLocation).WorkTime;
                                                    // When the rules ask for a
                                                    // MinimumWorkTimeBeforeShiftEnd of int.MaxValue and
                                                    // the work would overrun the shift end, the location
                                                    // is marked as not interruptible.
                                                    if (TheVehicle.WorkRules != null && TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && prepTime > TimeUntilShiftEnd)
                                                    {
                                                        WorkLocation.Loc.AllowInteruption = false;
                                                    }
                                                }

                                                IConcreteVehicle slaveVeh = (IConcreteVehicle)slaves[0];
                                                bool shallDecreaseActivityTime = false;

                                                // Only the first truck is used. When its limited
                                                // load is not enough for the full length, the
                                                // sprayable length is its litres divided by the
                                                // per-meter amount. The work is cut to that length
                                                // only if it stays more than MinLengthLimit short of
                                                // the full length. For 3000 litres at 500 per meter,
                                                // 6 m can be sprayed; with 10 m left and a limit of
                                                // 1, 7 < 10, so the time is scaled by 6/10.
                                                if (slaveVeh.UnlimitedCapacity == false && slaveVeh.CurrentLitres < cementInCm3)
                                                {
                                                    double shotcreteLengthToSpray = slaveVeh.CurrentLitres / (double)((DevelopmentLocation)WorkLocation.Loc).ThisSection.CementAmountPerMeterForCurrentCement;
                                                    if ((shotcreteLengthToSpray + MineLocation.MinLengthLimit) < metersLeftToDrill)
                                                    {
                                                        if (WorkLocation.Loc.CurrentActivityOngoing == false)
                                                        {
                                                            prepTime *= shotcreteLengthToSpray / metersLeftToDrill;
                                                        }

                                                        metersLeftToDrill = shotcreteLengthToSpray;
                                                        shallDecreaseActivityTime = true;
                                                    }
                                                }

                                                // Adds the planned length to the activity's
                                                // Information. The part not done is taken back below
                                                // if the work is interrupted.
                                                actStat.Information += metersLeftToDrill;
                                                if (prepTime > 0)
                                                {
                                                    // The third argument is -1 instead of prepTime when
                                                    // the sprayed length was shortened.
                                                    WorkLocation.Loc.PerformActivity(this, prepTime, shallDecreaseActivityTime == true ? -1 : prepTime, ID, false);
                                                }
                                                else
                                                {
                                                    Hold(0.0);
                                                }
                                                // Time left after PerformActivity means the work was
                                                // interrupted. The undone share of the length,
                                                // left/prep times meters, is taken back from
                                                // Information. With prep 100, 40 left and 6 m, 2.4 m
                                                // is removed.
                                                if (WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity > 0) //Loc can be Abrupted by land mine.
                                                {
                                                    metersLeftToDrill -= ((prepTime - WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity) / prepTime) * metersLeftToDrill;
                                                    actStat.Information -= metersLeftToDrill;
                                                }
                                                else
                                                {
                                                    // Statistics count only completed spraying.
                                                    TheVehicle.StatisticTotalWorkTimeAtFaces += prepTime;
                                                    ++TheVehicle.StatisticTotalSetups;
                                                }
                                                // In both branches the first waiting vehicle is
                                                // released only when it is a continuous miner, and
                                                // the activity is reported done. While length still
                                                // remains, the method returns at once.
                                                if (HasStillWork() == true && ((DevelopmentLocation)WorkLocation.Loc).GetDrilledLengthNotWorkedAt(actStat) > 0)
                                                {
                                                    if (WorkLocation.Loc.WaitList.Current > 0 && ((MineVehicleProcess)WorkLocation.Loc.WaitList.First()).TheVehicle.Type == MineVehicle.VehicleTypeEnum.ContinuousMiner)
                                                    {
                                                        WorkLocation.Loc.WaitList.Order(false);
                                                    }
                                                    else
                                                    {
                                                        Console.WriteLine("Inget att frisläppa!");
                                                    }
                                                    WorkLocation.Loc.ActivityDone(this, true, ID, LastActivityDone.ActivityStatus);
                                                    return;
                                                }
                                                else
                                                {
                                                    if (WorkLocation.Loc.WaitList.Current > 0 && ((MineVehicleProcess)WorkLocation.Loc.WaitList.First()).TheVehicle.Type == MineVehicle.VehicleTypeEnum.ContinuousMiner)
                                                    {
                                                        WorkLocation.Loc.WaitList.Order(false);
                                                    }
                                                    else
                                                    {
                                                        Scheduler.PrintMessage("Inget 2 att frisläppa");
                                                    }
                                                    WorkLocation.Loc.ActivityDone(this, true, ID, LastActivityDone.ActivityStatus);
                                                }
                                            }
                                            else
                                            {
                                                WorkLocation.Loc.ActivityDone(this, true, ID, LastActivityDone.ActivityStatus);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When the location is invalid or no work is left, the
                                        // first waiting vehicle is released.
                                        WorkLocation.Loc.WaitList.Order(false);
                                    }
                                    // Frees the truck locked for spraying before leaving. The
                                    // early return above leaves this step out.
                                    VehicleLocks.UnlockAllVehicles();
                                }
                                TheVehicle.ElectricalTime += (Simulator.Instance.CurrentSimulationTime - TimeCountStarted);
                                return;
                        }
                        // The new time is scaled by the part of the activity not yet done, then by
                        // the rock affection and the engine-hours affection. For example, 200 at
                        // 25 % progress gives 150; an affection of 0.1 gives 165; a time affection
                        // of 0.2 then gives 198.
                        if (prepTime != 0)
                        {
                            if (WorkLocation.Loc.StartInfo != null && WorkLocation.Loc.StartInfo.ActivityProgress != 0)
                            {
                                prepTime = (prepTime * (100 - WorkLocation.Loc.StartInfo.ActivityProgress)) / 100;
                            }

                            // The rock affection is looked up with the type and type ID of
                            // LastActivityDone's activity.
                            if (WorkLocation.Loc.RockProperty != null)
                                prepTime *= 1 + WorkLocation.Loc.RockProperty.GetAffectionValue(LastActivityDone.ActivityStatus.TheActivity.Type, LastActivityDone.ActivityStatus.TheActivity.ActivityTypeID);
                            prepTime *= 1 + TheVehicle.TimeAffectionInfo.GetAffection(CurrentEngineOperatingSeconds);
                        }
                        // Work time and setup statistics are counted only when a new time was
                        // worked out, not when an ongoing activity resumes.
                        TheVehicle.StatisticTotalWorkTimeAtFaces += prepTime;
                        ++TheVehicle.StatisticTotalSetups;
                    }//End of loc not ongoing.

                    // Runs the timed activity. When it was already ongoing, prepTime is 0 here.
                    WorkLocation.Loc.PerformActivity(this, prepTime, prepTime, ID, true);
                    TheVehicle.ElectricalTime += (Simulator.Instance.CurrentSimulationTime - TimeCountStarted);
                }   //End of done == false.
            }
            //Control the nextActInfo and/or done status.
            if ((WorkLocation.Loc.CurrentActivityStatus != null && WorkLocation.Loc.CurrentActivityStatus.TheActivity.AreVehiclesNeeded == true && lastActivityDone.DoneAtRound == workLocation.Loc.CurrentWorkCyclesDone))
            {
                // Runs only while the current activity needs vehicles and LastActivityDone belongs
                // to the current round. If the location has moved on to another activity that has
                // a recorded pair (last, current), the vehicle takes that activity as its
                // LastActivityDone and resets currentPhase to -1.
                currentActivitIndex = WorkLocation.Loc.ActivityCycleStatus.CurrentActivityIndex;
                int lastActIndex = WorkLocation.Loc.ActivityCycleStatus.IndexOf(LastActivityDone.ActivityStatus);
                if (currentActivitIndex != lastActIndex && parallelDoableActivities != null)
                {
                    CanDoNextActivityInfo foundActInfo = parallelDoableActivities.Find(c => c.ActivityIndex == lastActIndex && c.NextActivityIndex == currentActivitIndex);//Finns möjlighet att gå över till New actstat
                    if (foundActInfo != null)
                    {
                        lastActivityDone = new ActivityWorkInfo(WorkLocation.Loc.CurrentActivityStatus, WorkLocation.Loc.CurrentWorkCyclesDone);
                        currentPhase = -1;
                    }
                }
                // Completion is reported only when there is no known phase, or the same phase is
                // still not done.
                if (LastActivityDone.ActivityStatus == WorkLocation.Loc.CurrentActivityStatus)
                {
                    if (currentPhase == -1 || (currentPhase == WorkLocation.Loc.CurrentActivityStatus.CurrentPhase && WorkLocation.Loc.CurrentActivityStatus.PhaseDone == false)) //No new act so check if current has work left.
                    {
                        CheckAndReportActivityDone();
                    }
                }
            }

            // A Free location drops its cached pairs so they are rebuilt on the next visit.
            if (WorkLocation.Loc.State == LocationStateEnum.Free)
            {
                CanPerformNextActivityInfo.Remove(WorkLocation.Loc.ID);
            }
            if (LockList.LockedForSpecificVehicleExist == true)
            {
                // True when the last activity has finished or its round is no longer the current
                // one.
                bool foundNewActInfo = LastActivityDone.ActivityStatus.ActivityFinished || ((lastActivityDone.DoneAtRound == WorkLocation.Loc.CurrentWorkCyclesDone) == false);
                // The vehicle lock is removed when StopActivity asked to release the location,
                // when the activity moved on without a follow-on pair, or when the location is
                // Free.
                if (ReleaseLocationLock == true || (foundNewActInfo == true && nextActInfo == null)
                    || WorkLocation.Loc.State == LocationStateEnum.Free)
                {
                    LockList.RemoveLock(this, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true);
                }
            }
        }
        #endregion

        #region CheckWork
        /// <summary>
        /// Returns a negative value when this vehicle cannot work at the location, and otherwise
        /// keeps or sets a value from 0 up. It starts from the base result and refines it by
        /// activity type. Only Development locations are accepted.
        /// </summary>
        public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            double result = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);

            // A negative base result is returned unchanged.
            if (result >= 0)
            {
                if (locInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development)
                {
                    switch (locInfo.Activity.TheActivity.Type)
                    {
                        case ActivityTypeEnum.Shotcreting:
                            // Shotcreting is refused while a master vehicle already works there.
                            // With no slave vehicle yet, a concrete slave must be requested and
                            // reserved, or the location is refused.
                            if (locInfo.Activity.MasterVehiclesWorking != 0)
                            {
                                result = -1;
                            }
                            else if (locInfo.Activity.SlaveVehiclesWorking == 0)
                            {
                                List<VehicleStateInfo> slaves = Simulator.Instance.TruckManager.RequestAndReserveSlaveVehicle(ActivityTypeEnum.Shotcreting, locInfo, false);
                                if (slaves == null)
                                {
                                    result = -1;
                                }
                            }
                            break;
                        case ActivityTypeEnum.LoadingTransport:
                            List<TruckInfo> trucks = null;
                            // Refused at once unless transport is by truck and the lock mode is
                            // not Traditional.
                            if (locInfo.Activity.CurrentTransportMethod != TransportMethodEnum.Truck || locInfo.Activity.LTStatus.LoadingTransportLockMode == LoadingTransportLockModeEnum.Traditional)
                            {
                                return -1;
                            }
                            int trucksFound = 0;
                            // From here on the location counts as unavailable unless a case below
                            // sets 0.
                            result = -1;
                            // An idle location with a boulder to fix is accepted without looking
                            // at trucks.
                            if (locInfo.Loc.State == LocationStateEnum.Idle && locInfo.Loc.BoulderStatus.ShallFixBoulderNow)
                            {
                                result = 0;
                            }
                            else if (locInfo.Loc.State != LocationStateEnum.IdleAndNoRockAtLocation)
                            {
                                // Rock is read from the buffer here because the FullLoad check
                                // further down compares each truck's capacity with it.
                                RockInfo rockAtLoc = locInfo.Loc.GetRockAtLoc(-1);
                                if (locInfo.Activity.MasterVehiclesNeeded > 0)
                                {
                                    int mastersWorking = locInfo.Activity.MasterVehiclesWorking;
                                    int slavesWorking = locInfo.Activity.SlaveVehiclesWorking;
                                    // With no master working and slaves needed, the vehicle may
                                    // start. It needs trucks requested now, trucks already on
                                    // their way, reserved amounts or enough rock for a truck.
                                    if (mastersWorking == 0)
                                    {
                                        if (locInfo.Activity.SlaveVehiclesNeeded > 0)
                                        {
                                            if (slavesWorking == 0)
                                            {
                                                // Trucks are requested with the arguments 1 and
                                                // SlaveVehiclesNeeded - 1. The trucks found are
                                                // assigned after the switch.
                                                trucks = Simulator.Instance.TruckManager.RequestTrucks(this, 1, locInfo.Activity.SlaveVehiclesNeeded - 1, locInfo, true);
                                                trucksFound = trucks != null ? trucks.Count : 0;
                                                if (trucksFound > 0)
                                                {
                                                    result = 0;
                                                }
                                            }
                                            else
                                            {
                                                result = -1;
                                                // With trucks already working, no one waiting and
                                                // CheckForNewWorkWhenDone set, the location is
                                                // accepted when a truck is heading to or standing at
                                                // it.
                                                if (locInfo.Loc.WaitList.Current == 0 && locInfo.Loc.CheckForNewWorkWhenDone)
                                                {
                                                    List<MineVehicleProcess> trucksAtLoc = Simulator.Instance.Works.GetVehicleListWorkAtLocation(locInfo.Loc, MineVehicle.VehicleTypeEnum.Truck);
                                                    int i = 0;
                                                    if (trucksAtLoc != null)
                                                    {
                                                        for (; i < trucksAtLoc.Count; ++i)
                                                        {
                                                            if (trucksAtLoc[i].WorkPhase == WorkPhaseEnum.TowardsWorkLoc || trucksAtLoc[i].WorkPhase == WorkPhaseEnum.AtWorkLoc)
                                                            {
                                                                result = 0;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // The loop ended without a break, or there were no
                                                    // trucks: new trucks are requested instead.
                                                    if (trucksAtLoc == null || i >= trucksAtLoc.Count)
                                                    {
                                                        trucks = Simulator.Instance.TruckManager.RequestTrucks(this, 1, locInfo.Activity.SlaveVehiclesNeeded - 1, locInfo, true);
                                                        trucksFound = trucks != null ? trucks.Count : 0;
                                                        if (trucksFound > 0)
                                                        {
                                                            result = 0;
                                                        }
                                                    }
                                                }
                                                else if (locInfo.Loc.LoadUntilEmptyMode == LoadAmountModeEnum.FullLoad)
                                                {
                                                    // In FullLoad mode the location is accepted when
                                                    // trucks have reserved rock there. Otherwise it is
                                                    // accepted when the buffer holds at least one
                                                    // truck's capacity scaled by the fill factor. With
                                                    // capacity 25000 and a factor of 80, 20000 is
                                                    // needed, so 22000 is enough.
                                                    if (locInfo.Activity.LTStatus.ReservedAmountByTrucksAtLocation > 0)
                                                    {
                                                        result = 0;
                                                    }
                                                    else
                                                    {
                                                        List<MineVehicleProcess> trucksAtLoc = Simulator.Instance.Works.GetVehicleListWorkAtLocation(locInfo.Loc, MineVehicle.VehicleTypeEnum.Truck);
                                                        if (trucksAtLoc != null)
                                                        {
                                                            for (int i = 0; result == -1 && i < trucksAtLoc.Count; ++i)
                                                            {
                                                                long truckCapacity = ((TruckVehicleProcess)trucksAtLoc[i]).TrammingCapacity * rockAtLoc.GetFillFactor(false) / 100;
                                                                if (rockAtLoc.Amount >= truckCapacity)
                                                                {
                                                                    result = 0;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // In the other load modes working slaves are enough.
                                                    result = 0;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // No slaves are needed but no master is working yet:
                                            // refused.
                                            result = -1;
                                        }
                                    }
                                    else if (locInfo.Loc.SeveralLHDCanBeUsed && mastersWorking < slavesWorking && locInfo.Activity.SlaveVehiclesNeeded > 0)
                                    {
                                        // A second master is accepted only where several LHDs may
                                        // be used, fewer masters than slaves work and slaves are
                                        // needed.
                                        result = 0;
                                    }
                                }
                            }
                            // Trucks requested during this check are assigned to this loader only
                            // when the location was accepted.
                            if (result >= 0 && trucksFound > 0)
                            {
                                Simulator.Instance.TruckManager.AssignTrucksToLoaderAndLocation(this, trucks, locInfo, trucks.Count);
                            }
                            break;
                        case ActivityTypeEnum.ContinuousMining://Check paralell things
                            // The activity after the current one, wrapping to the first, decides
                            // whether cutting can run next to another activity.
                            int nextActIndex = locInfo.Loc.ActivityCycleStatus.CurrentActivityIndex + 1;
                            if (nextActIndex >= locInfo.Loc.ActivityCycleStatus.Count)
                                nextActIndex = 0;
                            ActivityStatus nextAct = locInfo.Loc.ActivityCycleStatus[nextActIndex];

                            // Only LoadingTransport may run next to cutting. Any other parallel
                            // pair throws.
                            if (TheVehicle.CanActivitiesRunInParalell(locInfo.Activity.TheActivity.Type, nextAct.TheActivity.Type) == true)
                            {
                                switch (nextAct.TheActivity.Type)
                                {
                                    case ActivityTypeEnum.LoadingTransport:
                                        // With no destination ever found (status 2), one is made from a gallery rock
                                        // entry of amount 100 that takes the location's rock type
                                        // when one is set.
                                        if (nextAct.LTStatus.TransportDestinationAvailableStatus == 2)
                                        {
                                            RockInfo rock = new RockInfo(RockTypeEnum.Gallery, 100);
                                            if (locInfo.Loc.RockProperty != null)
                                                rock.RockType = locInfo.Loc.RockProperty.Rocktype;
                                            locInfo.Loc.SetTransportDestination(locInfo.Loc.ActivityCycleStatus.LoadingAndTransportActivity, rock, null);
                                        }
                                        // A transport destination found but not usable makes the
                                        // location unavailable.
                                        if (nextAct.LTStatus.FoundStatus == (byte)TransportDestinationFoundStatusEnum.FoundButNotUsable)
                                        {
                                            return -1;
                                        }
                                        break;
                                    default:
                                        throw new Exception("This parallel activity isn't supported for the continuous miner!");
                                }//switch
                            }
                            break;
                    }
                }//loc type = development
                else
                {
                    // Any non-development location is refused.
                    result = -1;
                }
            }
            return result;
        }
        #endregion

        #region Help methods

        /// <summary>
        /// False when the master type differs or production is asked for. Otherwise the activity
        /// type must be in AllowedActivities, or, when that list is null, in PossibleActivities.
        /// </summary>
        public override bool CanVehiclePerformActivity(int area, Activity act, ObjectTypeEnum master, int activityPhase, bool production)
        {
            if (TheVehicle.MasterVehicle != master || production == true)
            {
                return false;
            }
            if (TheVehicle.AllowedActivities != null)
            {
                if (TheVehicle.AllowedActivities.Contains(act.Type) == false)
                {
                    return false;
                }
            }
            else
            {
                int i = 0;
                // Linear search that stops at the first match. An index equal to the length means
                // the type is absent.
                for (; i < TheVehicle.PossibleActivities.Length && TheVehicle.PossibleActivities[i] != act.Type; ++i) ;
                if (i >= TheVehicle.PossibleActivities.Length)
                {
                    return false;
                }
            }
            return true;
        }

        public void ReserveRockAtDestination()
        {
        }


        /// <summary>
        /// Time to fill one slave of the given capacity, using the main value of the load speed
        /// distribution rather than a sample. Returns 0 when there is no speed distribution.
        /// </summary>
        public double GetTotalLoadingTimeToSlave(int slaveCapacity, MineLocation loc)
        {
            int fillFactor = loc.GetFillFactor(false);

            double time = 0;
            ContinuousMinerVehicle vehicle = (ContinuousMinerVehicle)TheVehicle;
            double fillAmount = slaveCapacity;

            // Scales the capacity by the location's fill factor in percent. Capacity 20000 at 90
            // gives 18000.
            fillAmount = (fillAmount * fillFactor) / 100;
            DistributionInfo loadSpeeds = null;
            if (vehicle.LoadActivitySpeed != null)
            {
                loadSpeeds = vehicle.LoadActivitySpeed.GetDistribution(Guid.Empty);
            }
            if (loadSpeeds != null)
            {
                time = loadSpeeds.MainValue;
                // Amount divided by speed, times 3.6. With 18000 and a main value of 360 this
                // gives 180.
                time = fillAmount / time * 3.6;
            }
            return time;
        }


        /// <summary>
        /// Entry point for the parallel processes: cutting and loading get the process info, and
        /// other types do nothing.
        /// </summary>
        public override void PerformParallelActivity(ActivityStatus actStat, ParallelProcessInfo procInfo)
        {
            switch (actStat.TheActivity.Type)
            {
                case ActivityTypeEnum.ContinuousMining:
                    PerformCutting(actStat, procInfo);
                    break;
                case ActivityTypeEnum.LoadingTransport:
                    PerformLoading(actStat, procInfo);
                    break;
            }
        }


        /// <summary>
        /// Returns at once without parallel processes. A null actStat aborts every running parallel
        /// activity; otherwise only the one given.
        /// </summary>
        public override void AbortParallelActivity(ActivityStatus actStat, bool abortAll)
        {
            if (ParalellProcessesRunning == null)
                return;
            base.AbortParallelActivity(actStat, abortAll);
            int i = 0;
            List<ActivityStatus> activitiesToAbort = new List<ActivityStatus>();

            if (actStat == null && ParalellProcessesRunning != null)
            {
                for (i = 0; i < ParalellProcessesRunning.Count; ++i)
                {
                    activitiesToAbort.Add(ParalellProcessesRunning[i].ActivityToPerform);
                }
            }
            else
            {
                activitiesToAbort.Add(actStat);
            }
            for (i = 0; i < activitiesToAbort.Count; ++i)
            {
                actStat = activitiesToAbort[i];

                switch (actStat.TheActivity.Type)
                {
                    case ActivityTypeEnum.LoadingTransport:
                        // For loading, if this process heads the location's wait list it is
                        // ordered off it. Otherwise every vehicle behind the first is released,
                        // which also covers later vehicles that were interrupted.
                        if (workLocation.Loc.WaitList.Current > 0)
                        {
                            MineVehicleProcess vehicle = workLocation.Loc.GetVehicleInWaitList(0);
                            if (vehicle == this)
                            {
                                workLocation.Loc.WaitList.Order();
                            }
                            else
                            {
                                if (workLocation.Loc.WaitList.Current > 1)
                                {
                                    while (workLocation.Loc.WaitList.Current > 1)//Även nästa kan ha blivit abrupted.
                                        workLocation.Loc.WaitList.OrderAt(1);
                                }
                            }
                        }
                        break;
                    case ActivityTypeEnum.ContinuousMining:
                        // Cutting needs nothing beyond the base abort.
                        continue;
                }
            }
        }

        /// <summary>
        /// Only loading can be resumed: the process running that activity is found and continued.
        /// </summary>
        public override void ContinueParallelActivity(ActivityStatus actStat)
        {
            if (ParalellProcessesRunning == null)
                return;
            switch (actStat.TheActivity.Type)
            {
                case ActivityTypeEnum.LoadingTransport:
                    ActivityProcess actProc = ParalellProcessesRunning.Find(ap => ap.ActivityToPerform == actStat);
                    if (actProc != null)
                    {
                        actProc.Continue();
                    }
                    break;
            }
        }


        /// <summary>
        /// Stopping is allowed unless a parallel loading process is running while a vehicle waits
        /// at the location and the first waiting vehicle is not a shuttle car. The first loading
        /// process found decides.
        /// </summary>
        public override bool CanActivityStop()
        {
            if (ParalellProcessesRunning == null)
                return true;
            if (ParalellProcessesRunning.Count == 0)
                return true;

            for (int i = 0; i < ParalellProcessesRunning.Count; ++i)
            {
                if (ParalellProcessesRunning[i].ActivityType == ActivityTypeEnum.LoadingTransport)//Has to complete parallel activities of type lastning or cutting.
                {
                    // An empty wait list ends the search, and the method returns true.
                    if (workLocation.Loc.WaitList.Current <= 0)
                    {
                        break;
                    }
                    MineVehicleProcess vehicle = workLocation.Loc.GetVehicleInWaitList(0);
                    if (vehicle.TheVehicle.Type == MineVehicle.VehicleTypeEnum.ShuttleCar)
                    {
                        break;
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The flag is kept for Work and ShallReleaseLocation. With parallel processes running,
        /// each is aborted instead of calling the base stop.
        /// </summary>
        public override void StopActivity(bool releaseLocationLock, StopActivityMethodEnum stopType)
        {
            ReleaseLocationLock = releaseLocationLock;
            if (ParalellProcessesRunning == null || ParalellProcessesRunning.Count == 0)
            {
                base.StopActivity(releaseLocationLock, stopType);
            }
            else
            {
                for (int i = 0; i < ParalellProcessesRunning.Count; ++i)
                {
                    ParalellProcessesRunning[i].Abort();
                }
            }
        }

        /// <summary>
        /// Removes the specific-vehicle lock that Work set for this location and its follow-on
        /// activities.
        /// </summary>
        void UnlockPermanentLockedLocation()
        {
            LockList.RemoveLock(this, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true);
        }

        #region Paralell
        /// <summary>
        /// Cuts the face in steps, each ending when the free room in the buffer, or on the truck,
        /// is used up. With a non-null procInfo it runs as a parallel process beside loading: it
        /// adds cut rock to the location and wakes the loader after each step, and sleeps when
        /// there is no room.
        /// </summary>
        void PerformCutting(ActivityStatus actStat, ParallelProcessInfo procInfo)
        {
            ContinuousMinerVehicle vehicle = (ContinuousMinerVehicle)TheVehicle;
            WorkInfo wi = null;
            // WorkInfo comes from the precalculated work time, so the meters and time left that
            // are changed here carry over to later calls for the same location.
            WorkTimeInfo wti = GetPrecalculatedWorkTime(WorkLocation);
            wi = (WorkInfo)wti.CustomData;
            bool abortOnEvent = false;
            TimeAndAmountInfoForLoading tail = new TimeAndAmountInfoForLoading();
            ActivityStatus ltActivity = null;

            // Despite its name, this holds the face area: 20 without a face profile, otherwise the
            // profile's Area. Amounts are meters times this value times the location's Density.
            double density = 20;
            if (!WorkLocation.Loc.FaceProfileID.Equals(Guid.Empty))
            {
                FaceProfile profile = Simulator.Instance.FaceProfiles.FindProfile(WorkLocation.Loc.FaceProfileID);
                density = profile.Area;
            }

            // Parallel mode is decided once here, and the transport activity is looked up only in
            // that mode.
            bool parallelActivitiesExist = (ParalellProcessesRunning != null && ParalellProcessesRunning.Count > 0);
            if (parallelActivitiesExist == true)
            {
                ltActivity = WorkLocation.Loc.ActivityCycleStatus.LoadingAndTransportActivity;
            }

            // Sets the first step and its load calculation type before the loop.
            CalculateTimesUntilEvents(vehicle, wi, ltActivity, density, parallelActivitiesExist, ref tail);

            double totalWorkTime = 0;
            double pretimeBusy = 0, time = 0;
            bool freedByAutoStart = true;
            // Cutting alone is cut down to a single step, with its time scaled in proportion. With
            // 5 m left over 100 and a step of 2 m, the work becomes 2 m over 40.
            if (parallelActivitiesExist == false && wi.MetersLeftToDo > tail.DrillLengthUntilEvent)
            {
                wi.TimeLeft = (tail.DrillLengthUntilEvent / wi.MetersLeftToDo) * wi.TimeLeft;
                wi.MetersLeftToDo = tail.DrillLengthUntilEvent;
            }
            // Stops when less than 0.01 m is left, when a state change ends a step, or when the
            // parallel process is told to abort.
            while (wi.MetersLeftToDo >= 0.01 && (abortOnEvent == false && (procInfo == null || procInfo.RunMode != ParallelProcessInfo.ModeEnum.Abort)))
            {
                if (parallelActivitiesExist == true)
                {
                    freedByAutoStart = true;
                    // With no room left, the parallel cutter sleeps on its idle wait list until
                    // the loader continues it, then recalculates. This pass does no cutting, and
                    // the loop checks its conditions again.
                    if (tail.TimeUntilEvent <= 0)//Borjade med det låsta schaktet.
                    {
                        freedByAutoStart = false;
                        procInfo.OnIdleWaitList.Wait(procInfo.ParallelProcess);
                        CalculateTimesUntilEvents(vehicle, wi, ltActivity, density, parallelActivitiesExist, ref tail);
                    }
                }

                if (freedByAutoStart == true && !abortOnEvent)
                {
                    // The whole step length is added to Information first and taken back below if
                    // the step is cut short.
                    actStat.Information += tail.DrillLengthUntilEvent;
                    time = Simulator.Instance.CurrentSimulationTime;
                    // The last argument is true only when cutting alone and this step finishes the
                    // remaining meters.
                    WorkLocation.Loc.PerformActivity(procInfo == null ? this : procInfo.ParallelProcess, tail.TimeUntilEvent, wi.TimeLeft, ID, (parallelActivitiesExist == false && tail.DrillLengthUntilEvent == wi.MetersLeftToDo));
                    // Planned step time minus the time that really passed, rounded to hundredths
                    // and floored at 0. A result of 0 means the step ran in full: a plan of
                    // 120.004 against 120 elapsed gives 0.
                    double timeWasted = Simulator.Instance.CurrentSimulationTime - time;
                    pretimeBusy = tail.TimeUntilEvent - timeWasted;

                    pretimeBusy = Math.Round(pretimeBusy, 2);
                    if (pretimeBusy < 0)
                    {
                        pretimeBusy = 0;
                    }

                    if (pretimeBusy == 0)
                    {
                        wi.TimeLeft -= timeWasted;
                        wi.MetersLeftToDo -= tail.DrillLengthUntilEvent;
                        totalWorkTime += timeWasted;
                        // A queued state other than MobileMode ends cutting after this step.
                        if (NextState.Count > 0)
                        {
                            ObjectStateEnum state = GetNextState(false);
                            if (state != ObjectStateEnum.MobileMode)
                            {
                                abortOnEvent = true;
                            }
                        }

                        // Leaves the amount the truck already got during this step for the next
                        // dump, where Dump2VehicleAndRelease shortens its loading hold by it.
                        switch (tail.LoadCalculationType)
                        {
                            case LoadTimeCalculationEnum.NoTruck:
                                if (VehicleLocks.HasLocks == true)
                                {
                                    TruckVehicleProcess truck = (TruckVehicleProcess)VehicleLocks[0].SlaveVehicle;
                                    int resourceFillFactor = 100;
                                    if (WorkLocation.Loc.RockProperty != null)
                                        resourceFillFactor = WorkLocation.Loc.RockProperty.GetFillFactor(false);
                                    // Free room on the locked truck, less the rock already in the
                                    // buffer. Nothing is recorded when that room is not positive.
                                    long amountFreeLeftOnTruck = truck.GetLoadAmountLeft(resourceFillFactor, false);
                                    if (WorkLocation.Loc.RockData.RockInfoList.Count > 0)
                                        amountFreeLeftOnTruck -= WorkLocation.Loc.RockData.RockInfoList[0].Amount;
                                    if (amountFreeLeftOnTruck > 0)
                                    {
                                        double loadSpeed = GetLoadSpeed(WorkLocation.Loc.ID, WorkLocation.Loc.CurrentWorkCyclesDone);
                                        double timeAtPriorityList;
                                        // A load speed of double.MaxValue means no speed was
                                        // sampled, so the whole free room counts as loaded.
                                        if (loadSpeed == double.MaxValue)
                                        {
                                            AmountAlreadyFilledOntoTruck = -amountFreeLeftOnTruck;
                                            break;
                                        }
                                        else
                                        {
                                            // Time since the last dump onto a truck, or since the
                                            // truck joined the wait list, times the load speed,
                                            // stored as a negative amount. For example, speed 10
                                            // over 30 time units gives -300.
                                            if (LastTruckArrivalTime != -1)
                                            {
                                                timeAtPriorityList = Simulator.Instance.CurrentSimulationTime - LastTruckArrivalTime;
                                            }
                                            else
                                                timeAtPriorityList = Simulator.Instance.CurrentSimulationTime - WorkLocation.Loc.WaitList.TimeAtOrderList(truck);
                                        }
                                        AmountAlreadyFilledOntoTruck = -(long)(timeAtPriorityList * loadSpeed);
                                    }
                                }
                                break;
                            // Both truck cases carry FreeAmountAtTruck over as it stands.
                            case LoadTimeCalculationEnum.CuttingFasterThanLoading://Cutting is faster than loading
                                AmountAlreadyFilledOntoTruck = tail.FreeAmountAtTruck;
                                break;
                            case LoadTimeCalculationEnum.LoadingFasterThanCutting://Loading is faster than cutting
                                AmountAlreadyFilledOntoTruck = tail.FreeAmountAtTruck;
                                break;
                        }
                    }
                    else
                    {
                        // A step cut short is counted only while this activity is still current in
                        // this round. Otherwise another process finished the work, and the
                        // remaining counters are zeroed.
                        if (LastActivityDone.ActivityStatus == WorkLocation.Loc.CurrentActivityStatus && lastActivityDone.DoneAtRound == workLocation.Loc.CurrentWorkCyclesDone)
                        {
                            // A share of the step matching the elapsed time is booked. For a 2 m
                            // step over 40 with 10 elapsed, 0.5 m is cut and 1.5 m is taken back
                            // from Information.
                            if (tail.TimeUntilEvent != 0)
                            {
                                wi.TimeLeft -= timeWasted;
                                totalWorkTime += timeWasted;
                                tail.TimeUntilFullBuffer -= timeWasted;
                                double metersDone = tail.DrillLengthUntilEvent * (timeWasted / tail.TimeUntilEvent);
                                wi.MetersLeftToDo -= metersDone;
                                actStat.Information -= (tail.DrillLengthUntilEvent - metersDone);

                                switch (tail.LoadCalculationType)
                                {
                                    case LoadTimeCalculationEnum.CuttingFasterThanLoading://Cutting is faster than loading
                                        // When cutting is faster than loading, the truck gets
                                        // nothing until the buffer is full. After that it gets the
                                        // cut amount less the buffer capacity. When loading is
                                        // faster, the truck gets everything cut.
                                        if (tail.TimeUntilFullBuffer > 0)
                                        {
                                            AmountAlreadyFilledOntoTruck = 0;
                                        }
                                        else
                                        {
                                            AmountAlreadyFilledOntoTruck = (long)Math.Ceiling(metersDone * density * WorkLocation.Loc.Density) - vehicle.BufferCapacityInKilos;
                                        }
                                        break;
                                    case LoadTimeCalculationEnum.LoadingFasterThanCutting://Loading is faster than cutting
                                        AmountAlreadyFilledOntoTruck = (long)Math.Ceiling(metersDone * density * WorkLocation.Loc.Density);
                                        break;
                                    case LoadTimeCalculationEnum.NoTruck:
                                        break;
                                }
                                // The step length now holds the meters really cut, so the rock
                                // added to the location and the statistics follow real progress.
                                tail.DrillLengthUntilEvent = metersDone;
                            }
                            // Any queued state ends cutting after an interrupted step.
                            if (NextState.Count > 0)
                            {
                                abortOnEvent = true;
                            }
                        }
                        else //Auto start has occured and finished all work.
                        {
                            wi.TimeLeft = 0;
                            wi.MetersLeftToDo = 0;
                        }
                    }

                    // The remaining step time is brought forward and rounded, but the
                    // recalculation at the end of the pass sets it again.
                    tail.TimeUntilEvent -= timeWasted;
                    tail.TimeUntilEvent = Math.Round(tail.TimeUntilEvent, 2);


                    // Only in parallel mode is the cut rock added to the location's buffer. Every
                    // other parallel process, the loader among them, is then continued so it can
                    // take the new rock.
                    if (procInfo != null && tail.DrillLengthUntilEvent > 0)
                    {
                        ((DevelopmentLocation)WorkLocation.Loc).AddAmountAfterCutting(tail.DrillLengthUntilEvent, workLocation.Loc.FaceProfileID);
                        for (int i = 0; i < ParalellProcessesRunning.Count; ++i)
                        {
                            if (ParalellProcessesRunning[i].ActivityToPerform != actStat)
                            {
                                ParalellProcessesRunning[i].Continue();
                            }
                        }
                    }
                    TheVehicle.StatisticsMetersDeveloped += tail.DrillLengthUntilEvent;
                    // Works out the next step from the updated meters, time and buffer content.
                    CalculateTimesUntilEvents(vehicle, wi, ltActivity, density, parallelActivitiesExist, ref tail);

                }
            }//End of while!

            // Less than 0.01 m left counts as done. If cutting is still the current activity, the
            // location's time is zeroed and a zero-length PerformActivity closes it.
            if (wi.MetersLeftToDo < 0.01 && wi.MetersLeftToDo > 0)//Too small amount left to drill is considered as 0.
            {
                wi.MetersLeftToDo = 0;
                wi.TimeLeft = 0;
                if (WorkLocation.Loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.ContinuousMining)
                {
                    WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity = 0;
                    WorkLocation.Loc.PerformActivity(procInfo == null ? this : procInfo.ParallelProcess, 0, -1, ID, true);
                }

            }
            wi.MetersLeftToDo = Math.Round(wi.MetersLeftToDo, 2);

            // Rounds are counted as one when the activity has no DoneRounds yet, and otherwise as
            // its DoneRounds.
            if (WorkLocation.Loc.CurrentActivityStatus == null || WorkLocation.Loc.CurrentActivityStatus.DoneRounds == 0)
            {
                ++TheVehicle.StatisticsNumberOfRounds;
            }
            else
            {
                TheVehicle.StatisticsNumberOfRounds += WorkLocation.Loc.CurrentActivityStatus.DoneRounds;
            }
            TheVehicle.StatisticTotalWorkTimeAtFaces += totalWorkTime;
            ++TheVehicle.StatisticTotalSetups;
            TheVehicle.ElectricalTime += (Simulator.Instance.CurrentSimulationTime - TimeCountStarted);

            // Releases Work, which waits on WaitOL while parallel processes run.
            if (parallelActivitiesExist == true)
            {
                WaitOL.Order();//Gör klart innan annan process ska tillsättas.
            }
        }

        /// <summary>
        /// Runs loading for the location. Called directly, the body runs once. As a parallel
        /// process it loops until aborted, sleeping when no truck or rock is ready. The vehicle
        /// stays listed in LoadersWorking until the end.
        /// </summary>
        void PerformLoading(ActivityStatus actStat, ParallelProcessInfo procInfo)
        {
            actStat.LTStatus.LoadersWorking.Add(this);
            RockInfo rockAtLoc = null;

            if (HasStillWork() == true)
            {
                // A parallel run creates an inactive ParallelActivityInfo, which is switched on
                // once loading can start.
                if (procInfo != null && actStat.ParallelInfo == null)
                {
                    actStat.ParallelInfo = new ParallelActivityInfo(this);
                    actStat.ParallelInfo.Active = false;
                }

                do
                {
                    // The shown code does not reveal what makes loading possible here. When it is
                    // not, the outcome depends on the transport destination status and the run
                    // mode below.
                    if (CheckAndPrepareToStartLoading(actStat) == true)
                    {
                        // On activation the master vehicle is counted as working. The location is
                        // offered to the scheduler again when no slave works, no truck is locked,
                        // or the locked truck cannot take all the buffer rock. This lets more
                        // trucks be found.
                        if (actStat.ParallelInfo != null && actStat.ParallelInfo.Active == false)
                        {
                            actStat.ParallelInfo.Active = true;
                            actStat.StartVehicleWork(TheVehicle.MasterVehicle);

                            rockAtLoc = WorkLocation.Loc.RockData.RockInfoList[0];
                            if (actStat.SlaveVehiclesWorking == 0 || VehicleLocks.HasLocks == false || ((TruckVehicleProcess)VehicleLocks[0].SlaveVehicle).GetLoadAmountLeft(rockAtLoc.GetFillFactor(false), false) < rockAtLoc.Amount)
                            {
                                Simulator.Instance.Works.AddLocation(workLocation.Loc, actStat, workLocation.Loc.CurrentWorkCyclesDone, false, false, false);
                            }
                            // With slaves needed and none working, trucks are requested and
                            // assigned at once, and the location is marked valid.
                            if (actStat.SlaveVehiclesNeeded > 0 && actStat.SlaveVehiclesWorking == 0)//Broadcast a command that trucks is needed. Only the ones that has same rock type and has capacity will take the task.
                            {
                                List<TruckInfo> trucks = Simulator.Instance.TruckManager.RequestTrucks(this, 1, actStat.SlaveVehiclesNeeded, new WorkLocationInfo(WorkLocation.Loc, actStat), false);
                                if (trucks != null)
                                {
                                    Simulator.Instance.TruckManager.AssignTrucksToLoaderAndLocation(this, trucks, new WorkLocationInfo(WorkLocation.Loc, actStat), trucks.Count);
                                }
                                WorkLocation.Loc.MarkAsValid();
                            }
                        }
                        // After a dump onto a truck, the time is stored for the next cutting
                        // step's estimate. A parallel cutter, if one is running, is continued so
                        // it can refill the buffer.
                        if (DumpLogic(actStat, procInfo) == true)
                        {
                            if (VehicleLocks.HasLocks == true)
                                LastTruckArrivalTime = Simulator.Instance.CurrentSimulationTime;
                            else
                                LastTruckArrivalTime = -1;
                            if (procInfo != null && procInfo.RunMode != ParallelProcessInfo.ModeEnum.Abort)
                            {
                                for (int i = 0; i < ParalellProcessesRunning.Count; ++i)
                                {
                                    if (ParalellProcessesRunning[i].ActivityToPerform.TheActivity.Type == ActivityTypeEnum.ContinuousMining)
                                    {
                                        ParalellProcessesRunning[i].Continue();
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            LastTruckArrivalTime = -1;
                        }
                        // After a turnaround hold, the location is forgotten when no slaves are
                        // needed or no one is waiting.
                        if (WorkLocation.Loc.CheckForNewWorkWhenDone == true)
                        {
                            Hold(GeneralSettings.TurnAroundTime);
                            if (actStat.SlaveVehiclesNeeded == 0)
                            {
                                ForgetWorkLocation = true;
                            }
                            else if (WorkLocation.Loc.WaitList.Current == 0)
                            {
                                ForgetWorkLocation = true;
                            }
                        }
                    }
                    else if (actStat.LTStatus.FoundStatus == (byte)TransportDestinationFoundStatusEnum.FoundButNotUsable && procInfo != null)
                    {
                        // An unusable transport destination aborts this process, the activity's
                        // parallel run, every other parallel process and the vehicle lock on the
                        // location.
                        procInfo.RunMode = ParallelProcessInfo.ModeEnum.Abort;
                        if (actStat.ParallelInfo != null)
                        {
                            actStat.ParallelInfo.RunMode = ParallelModeEnum.Abort;
                        }
                        for (int i = 0; i < ParalellProcessesRunning.Count; ++i)
                        {
                            ParalellProcessesRunning[i].Abort();
                        }
                        UnlockPermanentLockedLocation();
                    }
                    else
                    {
                        // Used directly with nothing to load, the first waiting vehicle is
                        // released, and the single pass ends.
                        if (procInfo == null)
                        {
                            WorkLocation.Loc.WaitList.Order();
                        }
                        else
                        {
                            bool shallWaitForEvent = false;
                            // In DoUntilDone mode the loader goes on waiting only while the next
                            // state is mobile, tramming or horn, rock is still in the buffer and
                            // the vehicle works until completed. Otherwise it aborts.
                            if (procInfo.RunMode == ParallelProcessInfo.ModeEnum.DoUntilDone)
                            {
                                bool shallAbort = true;
                                ObjectStateEnum state = GetNextState(false);
                                if (state == ObjectStateEnum.MobileMode ||
                                    state == ObjectStateEnum.TrammingMode ||
                                    state == ObjectStateEnum.Horn)
                                {
                                    if (WorkLocation.Loc.RockData.RockInfoList != null && WorkLocation.Loc.RockData.RockInfoList.Count > 0 && ((ContinuousMinerVehicle)TheVehicle).WorkUntilCompleted == true)
                                    {
                                        shallAbort = false;
                                    }
                                }
                                if (shallAbort == true)
                                {
                                    procInfo.RunMode = ParallelProcessInfo.ModeEnum.Abort;
                                    if (actStat.ParallelInfo != null)
                                    {
                                        actStat.ParallelInfo.RunMode = ParallelModeEnum.Abort;
                                    }
                                }
                                else
                                {
                                    shallWaitForEvent = true;
                                }
                            }
                            else
                            {
                                shallWaitForEvent = true;
                            }
                            if (shallWaitForEvent == true)
                            {
                                // An invalid location that still has work gets trucks requested
                                // when none work there, and is marked valid. The loop then tries
                                // again without sleeping.
                                if (WorkLocation.Loc.Invalid == true)//Can happen when light vehicles ar stopped.
                                {
                                    if (HasStillWork() == true)
                                    {
                                        int totalVehiclesADT = WorkLocation.Loc.CurrentActivityStatus.TotalSlaveVehiclesWorkingAtLocation;
                                        if (totalVehiclesADT == 0)
                                        {
                                            List<TruckInfo> trucks = Simulator.Instance.TruckManager.RequestTrucks(this, 1, actStat.SlaveVehiclesNeeded, new WorkLocationInfo(WorkLocation.Loc, actStat), false);
                                            if (trucks != null)
                                            {
                                                Simulator.Instance.TruckManager.AssignTrucksToLoaderAndLocation(this, trucks, new WorkLocationInfo(WorkLocation.Loc, actStat), trucks.Count);
                                            }
                                        }
                                        WorkLocation.Loc.MarkAsValid();
                                    }
                                }
                                else
                                {
                                    // Before sleeping, the active parallel run is switched off:
                                    // the location leaves the scheduler's list and the master
                                    // stops counting as working. It is switched on again on the
                                    // next successful start.
                                    if (actStat.ParallelInfo != null && actStat.ParallelInfo.Active == true)
                                    {
                                        actStat.ParallelInfo.Active = false;
                                        Simulator.Instance.Works.RemoveLocation(workLocation.Loc, actStat);
                                        actStat.StopVehicleWork(TheVehicle.MasterVehicle);
                                    }
                                    // Sleeps until the cutter or ContinueParallelActivity
                                    // continues this process.
                                    procInfo.OnIdleWaitList.Wait(procInfo.ParallelProcess);
                                }
                            }
                        }

                    }
                } while (procInfo != null && procInfo.RunMode != ParallelProcessInfo.ModeEnum.Abort);
            }
            // A parallel run releases its locked truck at the end.
            if (procInfo != null && VehicleLocks.HasLocks == true)
            {
                WorkLocation.Loc.WaitList.Order(VehicleLocks[0].SlaveVehicle);
                VehicleLocks.UnlockAllVehicles();
            }

            // ParallelInfo is cleared either way. The location is removed from the scheduler only
            // if the activity is still parallel and active with masters working.
            if (actStat.IsParallelAndActive == true && actStat.MasterVehiclesWorking > 0) //Controlls that the vehicle doesn't work with this activity any more.
            {
                actStat.ParallelInfo = null;
                Simulator.Instance.Works.RemoveLocation(workLocation.Loc, actStat);
                actStat.StopVehicleWork(TheVehicle.MasterVehicle);
            }
            else
            {
                actStat.ParallelInfo = null;
            }

            // Rock left in the buffer after a parallel run leads to CheckAndInvalidateActivity
            // being called for the activity.
            if (procInfo != null && workLocation.Loc.RockData.RockInfoList != null && workLocation.Loc.RockData.RockInfoList.Count > 0)//If transport, start at location, abort. Some work remains bacause start at location was no completed"
            {
                workLocation.Loc.CheckAndInvalidateActivity(actStat, ID);
            }
            // As the only master the vehicle clears the loader list, and otherwise removes just
            // itself.
            if (actStat.MasterVehiclesWorking == 1)
            {
                actStat.LTStatus.LoadersWorking.Clear();
            }
            else
            {
                actStat.LTStatus.LoadersWorking.Remove(this);
            }
        }

        /// <summary>
        /// Works out how far the next cutting step may go before the buffer, or the truck, fills.
        /// The free room starts as minus the rock in the buffer and gains the buffer capacity, a
        /// truck's room or the estimate that applies. The result is turned into meters and time in
        /// proportion to wi. It does nothing when no meters are left.
        /// </summary>
        void CalculateTimesUntilEvents(ContinuousMinerVehicle veh, WorkInfo wi, ActivityStatus ltActivity, double faceArea, bool parallelActivitiesExist, ref TimeAndAmountInfoForLoading tail)
        {
            if (wi.MetersLeftToDo == 0)
            {
                return;
            }
            // Total amount at the location is meters times face area times density, plus the rock
            // in the buffer. 3 m × 20 × 2.5 plus 50 gives 200.
            tail.TotalAmountLeftAtLocation = wi.MetersLeftToDo;
            tail.TotalAmountLeftAtLocation *= faceArea;
            tail.TotalAmountLeftAtLocation *= WorkLocation.Loc.Density;

            TruckVehicleProcess truck = null;
            double freeAmount = 0;
            // Rock already in the buffer uses up free room, so freeAmount starts below zero by
            // that much.
            if (WorkLocation.Loc.RockData.RockInfoList.Count > 0)//Rock at location buffer.
            {
                tail.TotalAmountLeftAtLocation += WorkLocation.Loc.RockData.RockInfoList[0].Amount;
                freeAmount -= WorkLocation.Loc.RockData.RockInfoList[0].Amount;
                tail.TimeUntilFullBuffer = veh.BufferCapacityInKilos - WorkLocation.Loc.RockData.RockInfoList[0].Amount;
            }
            else
            {
                tail.TimeUntilFullBuffer = veh.BufferCapacityInKilos;
            }

            // Cutting alone picks its room by simplification level: the buffer capacity,
            // TruckSizeAmount, or the whole amount left, which lets one step finish the cut.
            if (parallelActivitiesExist == false)
            {
                switch (ContinuousMinerVehicle.CutLengthSimplifyLevel)
                {
                    case WorkSimplificationLevelForCMEnum.Exact:
                        freeAmount += veh.BufferCapacityInKilos;
                        break;
                    case WorkSimplificationLevelForCMEnum.Estimated:
                        freeAmount += TruckSizeAmount;
                        break;
                    case WorkSimplificationLevelForCMEnum.NoTruckConsidered:
                        freeAmount = tail.TotalAmountLeftAtLocation;
                        break;
                }
                tail.TimeUntilFullBuffer = freeAmount;
            }
            else
            {
                // In parallel mode the locked truck is considered when it had no earlier reading,
                // or when its last known room still outweighs the buffer rock.
                if (VehicleLocks.HasLocks == true)
                {
                    if (tail.FreeAmountAtTruck >= 0)
                    {
                        if ((tail.FreeAmountAtTruck + freeAmount) > 0)
                            truck = (TruckVehicleProcess)VehicleLocks[0].SlaveVehicle;
                    }
                    else
                    {
                        truck = (TruckVehicleProcess)VehicleLocks[0].SlaveVehicle;
                    }
                }
            }
            // Turns the free amount into a time by dividing it by the production rate, total
            // amount over time left. Room of 100 with 200 over 80 gives 40.
            tail.TimeUntilFullBuffer = (tail.TimeUntilFullBuffer / (tail.TotalAmountLeftAtLocation / wi.TimeLeft));
            // NoTruck is the default unless a truck with slaves working is found below.
            tail.LoadCalculationType = LoadTimeCalculationEnum.NoTruck;
            if (parallelActivitiesExist == true)
            {
                // With a truck, its free room is added and the total is capped at the amount left.
                // A negative total gets the buffer capacity added. Otherwise, production at or
                // above the load speed also counts the buffer (CuttingFasterThanLoading); slower
                // production counts only the truck (LoadingFasterThanCutting).
                if (ltActivity != null && ltActivity.SlaveVehiclesWorking > 0 && truck != null)
                {
                    int resourceFillFactor = 100;
                    if (WorkLocation.Loc.RockProperty != null)
                        resourceFillFactor = WorkLocation.Loc.RockProperty.GetFillFactor(false);
                    tail.FreeAmountAtTruck = truck.GetLoadAmountLeft(resourceFillFactor, false);


                    freeAmount += tail.FreeAmountAtTruck;
                    if (freeAmount > tail.TotalAmountLeftAtLocation)
                    {
                        freeAmount = tail.TotalAmountLeftAtLocation;
                    }
                    if (freeAmount < 0)//Truck is full.
                    {
                        freeAmount += veh.BufferCapacityInKilos;
                    }
                    else
                    {
                        double productionRate = tail.TotalAmountLeftAtLocation / wi.TimeLeft;
                        double loadSpeed = GetLoadSpeed(WorkLocation.Loc.ID, WorkLocation.Loc.CurrentWorkCyclesDone);
                        if (productionRate >= loadSpeed) //Cutting is faster than loading
                        {
                            freeAmount += veh.BufferCapacityInKilos;
                            tail.LoadCalculationType = LoadTimeCalculationEnum.CuttingFasterThanLoading;
                        }
                        else
                        {
                            tail.LoadCalculationType = LoadTimeCalculationEnum.LoadingFasterThanCutting;
                        }
                    }
                }
                else
                {
                    // Without a truck, the room last known for a truck plus the buffer capacity is
                    // used, and FreeAmountAtTruck is set to -1 so the next call takes any locked
                    // truck.
                    if (tail.FreeAmountAtTruck > 0)
                        freeAmount += tail.FreeAmountAtTruck + veh.BufferCapacityInKilos;
                    else
                        freeAmount += veh.BufferCapacityInKilos;
                    tail.FreeAmountAtTruck = -1;
                }
            }//End of parallelActivitiesExist == true

            if (freeAmount > 0)
            {
                // Meters until the event are the free amount over face area times density, rounded
                // up to hundredths. A free amount of 100 with area 20 and density 2.5 gives 2 m,
                // and 101 gives 2.02 m.
                tail.DrillLengthUntilEvent = Math.Ceiling((freeAmount / (faceArea * WorkLocation.Loc.Density)) * 100) / 100;
                if (tail.DrillLengthUntilEvent == 0)//Foten på 0.00001 blir till 0 även om det ska rundas upp till 0.01.
                {
                    tail.DrillLengthUntilEvent = 0.01;
                }
                // Step time is the same share of the time left as the step is of the meters left.
                tail.TimeUntilEvent = (tail.DrillLengthUntilEvent / wi.MetersLeftToDo) * wi.TimeLeft;
            }
            else
            {
                // With no room the step time is 0. DrillLengthUntilEvent keeps its previous value,
                // and PerformCutting then waits for the loader.
                tail.TimeUntilEvent = 0;
            }
        }

        /// <summary>
        /// Precalculates the work time for cutting and shotcreting. Other activity types go to the
        /// base. For cutting, a WorkInfo with the meters and the time is returned through
        /// extraInfo.
        /// </summary>
        protected override double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            double time = 0;
            ContinuousMinerVehicle veh = (ContinuousMinerVehicle)TheVehicle;

            switch (locInfo.Activity.TheActivity.Type)
            {
                case ActivityTypeEnum.ContinuousMining: //Lastning

                    FaceProfile profile = Simulator.Instance.FaceProfiles.FindProfile(((DevelopmentLocation)locInfo.Loc).FaceProfileID);

                    // Meters to cut start as the section's remaining production distance, capped
                    // by MaxAllowedDrillLength when that is positive.
                    double metersToCut = ((DevelopmentLocation)locInfo.Loc).ThisSection.ProductionDistance - ((DevelopmentLocation)locInfo.Loc).ThisSection.ProductionLengthDone;
                    if (((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength > 0 && ((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength < metersToCut)
                    {
                        metersToCut = ((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength;
                    }

                    // The vehicle's maximum cut length lowers the length. It also raises it when
                    // no drill limit is set. With 3 m left, a maximum of 5 and no limit, 5 m is
                    // used; with a limit of 4 the 3 m stays.
                    double toCut = veh.MaxCutLengthInMeters;
                    if (toCut < metersToCut)
                    {
                        metersToCut = toCut;
                    }
                    else if (toCut > metersToCut && ((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength == 0)
                    {
                        metersToCut = toCut;
                    }

                    WorkInfo wi = new WorkInfo(metersToCut);
                    extraInfo = wi;

                    // The sampled value is a time per meter, keyed by the face profile, and is
                    // multiplied by the meters.
                    time = DistributionStatus.GetNextValue(TheVehicle.ActivityTimes, profile.GUID); //Totalt tid per meter.
                    time *= metersToCut;

                    if (time != 0)
                    {
                        // Same scaling as the timed activities in Work: remaining progress, rock
                        // affection, then engine-hours affection.
                        if (locInfo.Loc.StartInfo != null && locInfo.Loc.StartInfo.ActivityProgress != 0)
                        {
                            time = (time * (100 - locInfo.Loc.StartInfo.ActivityProgress)) / 100;
                        }
                        if (locInfo.Loc.RockProperty != null)
                            time *= 1 + locInfo.Loc.RockProperty.GetAffectionValue(locInfo.Activity.TheActivity.Type, locInfo.Activity.TheActivity.ActivityTypeID);
                        time *= 1 + TheVehicle.TimeAffectionInfo.GetAffection(CurrentEngineOperatingSeconds);
                    }
                    wi.TimeLeft = time;
                    break;
                case ActivityTypeEnum.Shotcreting: //Sprutning

                    double metersLeftToDrill = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
                    double cement = ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement * metersLeftToDrill;
                    // Shotcreting time comes from the cement needed for the length left, divided
                    // by 1000.
                    time = CalculateWorkTimeAtFace(locInfo, veh.ShotcreteActivityTimes, cement / 1000, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                    break;
                default:
                    return base.CalculateWorkTime(locInfo, out extraInfo);
            }
            return time;
        }

        /// <summary>
        /// Loads from the location's buffer onto a slave vehicle when one can be locked, waiting in
        /// the location's wait list if needed. Returns true only when rock was dumped.
        /// </summary>
        bool DumpLogic(ActivityStatus actStat, ParallelProcessInfo procInfo)
        {
            WorkPhase = WorkPhaseEnum.FromWorkLoc;
            // The -1 argument is passed on to LockVehicle as it stands.
            VehicleLocks.LockVehicle(this, workLocation.Loc, workLocation.Activity, -1);
            RockInfo rockAtLoc = WorkLocation.Loc.GetRockAtLoc(-1);
            bool dumpedToVehicle = false;
            if (actStat.SlaveVehiclesNeeded > 0 || VehicleLocks.HasLocks == true)
            {
                if (rockAtLoc != null)
                {
                    int totalVehiclesADT = actStat.TotalSlaveVehiclesWorkingAtLocation;
                    // With no slaves at the location or no truck locked, the loader waits in the
                    // wait list. A parallel run waits as its parallel process.
                    if ((totalVehiclesADT == 0 || VehicleLocks.HasLocks == false))
                    {
                        ChangeSubState(VehicleSubStateEnum.LockedWaiting);
                        WorkLocation.Loc.WaitList.Wait(procInfo == null ? this : procInfo.ParallelProcess);
                        ChangeSubState(VehicleSubStateEnum.None);
                        // Waking on an invalid location releases any truck that became locked. On
                        // a valid location a truck is locked again unless the parallel run is
                        // aborting.
                        if (workLocation.Loc.Invalid == true)
                        {
                            if (VehicleLocks.HasLocks == true)
                            {
                                WorkLocation.Loc.WaitList.Order(VehicleLocks[0].SlaveVehicle);
                                VehicleLocks.UnlockAllVehicles();
                            }
                        }
                        else
                        {
                            if (VehicleLocks.HasLocks == false && workLocation.Loc.Invalid == false)
                            {
                                if (procInfo == null || (procInfo != null && procInfo.RunMode != ParallelProcessInfo.ModeEnum.Abort))
                                {
                                    VehicleLocks.LockVehicle(this, workLocation.Loc, workLocation.Activity, -1);
                                }
                            }
                        }
                    }
                    // Dumping happens only with a locked vehicle. DumpLogic returns true even when
                    // the truck took only part of the rock.
                    if (VehicleLocks.HasLocks == true)
                    {
                        WorkPhase = WorkPhaseEnum.Dumping;
                        Dump2VehicleAndRelease(rockAtLoc, actStat, procInfo);
                        dumpedToVehicle = true;
                    }
                }
            }
            return dumpedToVehicle;
        }

        /// <summary>
        /// Moves rock from the buffer straight to the transport destination. The amount is what the
        /// load speed moves in 300 time units, capped by the destination's free room, and the hold
        /// time shrinks with it.
        /// </summary>
        void Dump2Location(RockInfo rc, ActivityStatus actStat, ParallelProcessInfo procInfo)
        {
            ContinuousMinerVehicle veh = (ContinuousMinerVehicle)TheVehicle;
            double amountPossibleAtDestination = WorkLocation.Loc.TransportDestination.FreeAmount;

            double time = 300;//5 minuter default

            long amountToFetch = rc.Amount;
            // The sampled speed is multiplied by 1000 and divided by 3600, then by the time. A
            // speed of 36 gives 3000; with 1500 free at the destination the time becomes 150 and
            // the amount 1500. Without a positive speed, the whole buffer amount is moved over
            // 300.
            double loadSpeed = DistributionStatus.GetNextValue(veh.LoadActivitySpeed, Guid.Empty);
            if (loadSpeed > 0)
            {
                double totalTime = loadSpeed;
                totalTime *= 1000;
                totalTime /= 3600;
                amountToFetch = (long)(totalTime * time);
            }

            if (amountToFetch > amountPossibleAtDestination)
            {
                time *= (amountPossibleAtDestination / amountToFetch);
                amountToFetch = (long)amountPossibleAtDestination;
            }

            rc.Amount = amountToFetch;
            WorkLocation.Loc.FetchAmount(amountToFetch, -1, LoadingTransportStatus.TransportAlternative);
            WorkLocation.Loc.TransportDestination.AddRock(rc, 1);
            // Amounts fetched reduce the reservation, and the reservation time is cleared once it
            // reaches 0.
            actStat.LTStatus.ReservedAmountByTrucksAtLocation -= amountToFetch;
            if (actStat.LTStatus.ReservedAmountByTrucksAtLocation == 0)
            {
                actStat.LTStatus.LastReservedAmountTime = -1;
            }
            Hold(time);
            if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.ReservedAmountAtLocation) != 0 && Simulator.DebugFilters.ShallDebugLocation(WorkLocation.Loc))
            {
                Simulator._logger.InfoFormat("{0} Loc:{1}; Reserved amount:{2}; Slave vehicles working:{3}", Simulator.SimulationDate, WorkLocation.Loc.Name, actStat.LTStatus.ReservedAmountByTrucksAtLocation, actStat.TotalSlaveVehiclesWorkingAtLocation);
            }

            // NotWorking is set only for locations that look for new work when done.
            if (WorkLocation.Loc.CheckForNewWorkWhenDone == true)
            {
                NotWorking = true;
            }
        }


        /// <summary>
        /// Loads buffer rock onto the locked truck or train, up to its free room, holds for the
        /// loading time and then releases it. Other vehicle types throw.
        /// </summary>
        void Dump2VehicleAndRelease(RockInfo rc, ActivityStatus actStat, ParallelProcessInfo procInfo)
        {
            long vehCapacity = 0;
            switch (VehicleLocks[0].SlaveVehicle.TheVehicle.Type)
            {
                case MineVehicle.VehicleTypeEnum.Truck:
                    TruckVehicleProcess truck = (TruckVehicleProcess)VehicleLocks[0].SlaveVehicle;
                    // Free room is read with the rock's fill factor at index 1.
                    vehCapacity = truck.GetLoadAmountLeft(rc.FillFactors[1], false);
                    break;
                case MineVehicle.VehicleTypeEnum.Train:
                    TrainVehicleProcess train = (TrainVehicleProcess)VehicleLocks[0].SlaveVehicle;
                    vehCapacity = train.GetTotalLoadAmountLeft(rc.FillFactors[1]);
                    break;
                default:
                    throw new Exception("Vehicle type not allowed!");
            }

            bool releaseSlaveVehicles = true;

            long totalAmountLeft = vehCapacity;


            long amountToFetch = rc.Amount;

            // The amount loaded is the smaller of the buffer rock and the free room.
            if (rc.Amount >= totalAmountLeft)
            {
                amountToFetch = totalAmountLeft;
            }

            switch (VehicleLocks[0].SlaveVehicle.TheVehicle.Type)
            {
                case MineVehicle.VehicleTypeEnum.Truck:
                    TruckVehicleProcess truck = (TruckVehicleProcess)VehicleLocks[0].SlaveVehicle;
                    truck.CurrentLoad.AddAmount(amountToFetch);
                    truck.CurrentLoad.RockType = rc.RockType;
                    truck.CurrentLoad.RockSubType = rc.RockSubType;
                    break;
                case MineVehicle.VehicleTypeEnum.Train:
                    TrainVehicleProcess train = (TrainVehicleProcess)VehicleLocks[0].SlaveVehicle;
                    train.CurrentLoad.AddAmount(amountToFetch);
                    train.CurrentLoad.RockType = rc.RockType;
                    train.CurrentLoad.RockSubType = rc.RockSubType;
                    break;
                default:
                    throw new Exception("Vehicle type not allowed!");
            }

            // The amount is taken from the location and also removed from the truck's reservation
            // and from the activity's reservation.
            WorkLocation.Loc.FetchAmount(amountToFetch, -1, LoadingTransportStatus.TransportAlternative);
            Simulator.Instance.TruckManager.DecreaseReservedAmountForTruck(VehicleLocks[0].SlaveVehicle.ID, amountToFetch);
            actStat.LTStatus.ReservedAmountByTrucksAtLocation -= amountToFetch;
            if (actStat.LTStatus.ReservedAmountByTrucksAtLocation == 0)
            {
                actStat.LTStatus.LastReservedAmountTime = -1;
            }
            if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.ReservedAmountAtLocation) != 0 && Simulator.DebugFilters.ShallDebugLocation(WorkLocation.Loc))
            {
                Simulator._logger.InfoFormat("{0} Loc:{1}; Reserved amount:{2}; Slave vehicles working:{3}", Simulator.SimulationDate, WorkLocation.Loc.Name, actStat.LTStatus.ReservedAmountByTrucksAtLocation, actStat.TotalSlaveVehiclesWorkingAtLocation);
            }

            // Hold time is the amount not already loaded during cutting divided by the load speed.
            // Dumping 20000 with -5000 carried over and a speed of 10 holds 1500.
            double loadSpeed = GetLoadSpeed(WorkLocation.Loc.ID, WorkLocation.Loc.CurrentWorkCyclesDone);
            if (loadSpeed != double.MaxValue)
            {
                long amountFilled = AmountAlreadyFilledOntoTruck;
                AmountAlreadyFilledOntoTruck = 0;
                if (amountFilled < 0)
                {
                    amountFilled = -amountFilled;
                    if (amountFilled > amountToFetch)
                    {
                        amountFilled = amountToFetch;
                    }
                }
                // With a positive carry-over larger than the amount, the hold would be negative.
                Hold((amountToFetch - amountFilled) / loadSpeed);
            }
            else
            {
                // Without a sampled speed there is no hold, but the carry-over is still reset.
                AmountAlreadyFilledOntoTruck = 0;
            }

            if (WorkLocation.Loc.CheckForNewWorkWhenDone == true)
            {
                NotWorking = true;
            }

            // In DoUntilDone mode a truck with room left stays locked for the next dump.
            if (procInfo != null && procInfo.RunMode == ParallelProcessInfo.ModeEnum.DoUntilDone)
            {
                totalAmountLeft -= amountToFetch;
                if (totalAmountLeft > 0)
                {
                    releaseSlaveVehicles = false;
                }
            }
            if (releaseSlaveVehicles == true)
            {
                WorkLocation.Loc.WaitList.Order(VehicleLocks[0].SlaveVehicle);
                VehicleLocks.UnlockAllVehicles();
            }
        }

        /// <summary>
        /// Reports the current activity done. For loading it first stamps a start time. For cutting
        /// with meters left, it holds back the release of the location while ActivityDone runs.
        /// </summary>
        void CheckAndReportActivityDone()
        {
            WorkInfo wi = null;
            switch (workLocation.Loc.CurrentActivityStatus.TheActivity.Type)
            {
                case ActivityTypeEnum.LoadingTransport:
                    // An idle location without rock that never started loading gets the current
                    // time as its start.
                    if (workLocation.Loc.State == LocationStateEnum.IdleAndNoRockAtLocation && workLocation.Activity.TimeStarted == -1)
                    {
                        workLocation.Activity.TimeStarted = Simulator.Instance.CurrentSimulationTime;
                    }
                    break;
                case ActivityTypeEnum.ContinuousMining:
                    WorkTimeInfo wti = null;
                    if (PrecalculatedWorkTimes != null)
                    {
                        if (PrecalculatedWorkTimes.ContainsKey(workLocation.Loc.ID) == true)
                        {
                            wti = (WorkTimeInfo)PrecalculatedWorkTimes[workLocation.Loc.ID];
                        }
                    }
                    wi = (WorkInfo)wti.CustomData;
                    // Meters still to cut, a vehicle that works until completed and no release
                    // request from StopActivity together keep ShallReleaseLocation false during
                    // the report.
                    if (wi.MetersLeftToDo > 0 && ((ContinuousMinerVehicle)TheVehicle).WorkUntilCompleted && ReleaseLocationLock == false)
                    {
                        ActivityCanBeCompleted = false;
                    }
                    break;
            }
            workLocation.Loc.ActivityDone(this, true, ID, LastActivityDone.ActivityStatus);
            ActivityCanBeCompleted = true;
        }

        /// <summary>
        /// Returns the load rate for the location and round, sampling it only once for each
        /// location and round. The sample is multiplied by 1000 and divided by 3600, so 36 gives
        /// 10. A non-positive sample is stored as double.MaxValue, which callers take as no loading
        /// time.
        /// </summary>
        double GetLoadSpeed(Guid locationID, int round)
        {
            // The cache holds one entry only, so moving to another location or round replaces it.
            if (LoadTimeInfoForWorkLocation != null)
            {
                if (LoadTimeInfoForWorkLocation.RoundIndex == round && LoadTimeInfoForWorkLocation.WorkPlaceID == locationID)
                {
                    return LoadTimeInfoForWorkLocation.WorkTime;
                }
            }
            double loadSpeed = DistributionStatus.GetNextValue(((ContinuousMinerVehicle)TheVehicle).LoadActivitySpeed, Guid.Empty);
            if (loadSpeed > 0)
            {
                loadSpeed *= 1000;
                loadSpeed /= 3600;
                LoadTimeInfoForWorkLocation = new WorkTimeInfo(loadSpeed, 0, locationID, ActivityTypeEnum.LoadingTransport, Guid.Empty, round, 0);
            }
            else
            {
                LoadTimeInfoForWorkLocation = new WorkTimeInfo(double.MaxValue, 0, locationID, ActivityTypeEnum.LoadingTransport, Guid.Empty, round, 0);
            }
            return LoadTimeInfoForWorkLocation.WorkTime;
        }


        #endregion

        #endregion

        #region properties
        public override bool ShallReleaseLocation
        {
            get
            {
                // False while CheckAndReportActivityDone holds the release back. Otherwise the
                // base answer is returned.
                if (ActivityCanBeCompleted == false)
                {
                    return false;
                }
                bool shall = base.ShallReleaseLocation;
                if (shall == false)
                {
                    if (workLocation != null)
                    {
                        WorkInfo wi = null;
                        WorkTimeInfo wti = null;
                        if (PrecalculatedWorkTimes != null)
                        {
                            if (PrecalculatedWorkTimes.ContainsKey(workLocation.Loc.ID) == true)
                            {
                                wti = (WorkTimeInfo)PrecalculatedWorkTimes[workLocation.Loc.ID];
                            }
                        }
                        wi = (WorkInfo)wti.CustomData;
                        if (wi.MetersLeftToDo > 0 && ((ContinuousMinerVehicle)TheVehicle).WorkUntilCompleted && ReleaseLocationLock == false)
                        {
                            shall = false;
                        }
                    }
                }
                return shall;
            }
        }
        #endregion

        

        #region ILoaderVehicle - Properties and methods

        public LoadingTransportStatusForVehicle LoadingTransportStatus { get; private set; }


        /// <summary>
        /// The loader reports no tramming capacity of its own.
        /// </summary>
        public int TrammingCapacity
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Exposes the miner's vehicle data through the loader interface.
        /// </summary>
        public MineVehicle LoaderVehicleData
        {
            get
            {
                return TheVehicle;
            }
        }
        public double TimeAtPriorityList { get; set; }

        #endregion
        public long CurrentAmount//Just to fulfill interface.
        {
            get
            {
                return -1;
            }
        }

    }//End of CM class..
}
