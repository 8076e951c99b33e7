/*
 * Runs a secondary work location that follows a master location's activity cycle. It performs its
 * own activities and hands activities marked for the primary location back to the master. Body
 * copies the master's cycle each round, builds its own cycle status and steps through the
 * activities. The master queues indices into AllowedActivitiesToStart by calling
 * AllowActivityToStart, and that call and MasterLocationAvailable wake this location through
 * olLogic.Order. ActivityDone4ProductionLogic advances the activity and copies the master's
 * cycle-done flag, which ends a round. Blasted length, drilled meters and the backfill target are
 * passed to or taken from the master.
 */
using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class SlaveLocation : MineLocation, IProductionLocation, IBackfillRecipient
    {
        /// <summary>
        /// Counts the master cycles this location has finished; it is compared with the master's
        /// CurrentActivityCycleIndex to tell whether both are on the same cycle.
        /// </summary>
        public int CurrentCyclePerforming;
        /// <summary>
        /// Activity index the first cycle starts at; Body resets it to 0 after building the first
        /// cycle status, so later cycles start at the beginning.
        /// </summary>
        public int StartActivityInStartCycle;
        /// <summary>
        /// Resolved in InitLocation from the master ID in the location data; Body dereferences it
        /// without checks, so InitLocation must run first.
        /// </summary>
        internal MasterLocation MasterLocation;
        /// <summary>
        /// Set from the master's flag in ActivityDone4ProductionLogic or by a negative allowed
        /// index; it ends Body's inner loop and is cleared after each round.
        /// </summary>
        private bool CurrentCycleDone;
        /// <summary>
        /// Backfill kilos still expected during a secondary backfill excavation; AddRock counts
        /// this down and clamps it at 0.
        /// </summary>
        private double LeftToRecieveBackfill;
        private int currentAmountPerTurnInPercent;
        private SlaveLocationData LocationDataForSlaveLocation;
        /// <summary>
        /// Copied from the master at the start of each cycle; stays -1 until then.
        /// </summary>
        private int currentActivityCycleIndex = -1;
        /// <summary>
        /// Activity indices the master has allowed this location to start, in arrival order; a
        /// negative entry ends the current cycle.
        /// </summary>
        private List<int> AllowedActivitiesToStart = new List<int>();

        public SlaveLocation(LocationData locationData)
            : base(BaseLocation.LocationTypeEnum.Slave, locationData, false)
        {
            // The cast throws if the data given is not slave location data.
            LocationDataForSlaveLocation = (SlaveLocationData)locationData;
            if (statisticWaitTimesForActivities == null)
            {
                statisticWaitTimesForActivities = new InfoList();
            }
            else
            {
                statisticWaitTimesForActivities.Clear();
            }
        }

        public override void Body()
        {
            // InitLocation resolves MasterLocation, which every later step depends on.
            InitLocation();
            InternalMode = InternalModeEnum.NotAvail;
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            CheckAndPerformStartDelay();
            // Delays the start until the availability date, converting the gap to simulation
            // seconds.
            if (AvailableDate > Simulator.Instance.CurrentSimulationDate)
            {
                TimeSpan delay = AvailableDate - Simulator.Instance.CurrentSimulationDate;
                Hold(delay.TotalSeconds);
            }
            // Each wait loop rechecks its condition after waking, so an early wake simply waits
            // again.
            while (!AvailableInLayout)
            {
                olLogic.Wait(this);
            }
            while (DependentMasterObjects != null && !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Start))
            {
                olLogic.Wait(this);
            }
            // If the master cannot run yet, this location waits and then drops any start requests
            // queued in the meantime.
            if (!MasterLocation.AvailableInLayout || !MasterLocation.CanStart)
            {
                InternalMode = InternalModeEnum.WaitingForOtherLocation;
                olLogic.Wait(this);
                AllowedActivitiesToStart.Clear();
            }

            bool masterActivityDone = false;
            bool firstLoad = true;
            ActivityStatus nextActivity = null;
            MineLayout mineLayout = Simulator.Instance.Layout;
            bool lastInCycle = false;
            bool moreWork = true;
            // The -1 cast marks that no rock type has been seen yet, so the first rock found
            // during load and haul triggers choosing a destination.
            RockTypeEnum lastRockType = (RockTypeEnum)(-1);
            State = LocationStateEnum.Initializing;
            CurrentCyclePerforming = 0;
            int turn = 0;
            InternalMode = InternalModeEnum.WaitingForOtherLocation;

            // A cycle status is built before signalling the master with -1, so
            // currentActivityStatus is set; AllowActivityToStart drops calls while it is null.
            if (!MasterLocation.CanStart)
            {
                Cycle = MasterLocation.Cycle;
                ActivityCycleStatus = new ActivityCycleStatus(Cycle, StartActivityInStartCycle, LoadingTransportLockModeEnum.Traditional);
                InWorkList = new byte[ActivityCycleStatus.Count];
                CurrentActivityStatus = ActivityCycleStatus.CurrentStatus;
                MasterLocation.AllowActivityToStart(-1);
                olLogic.Wait(this);
                AllowedActivitiesToStart.Clear();
            }
            else if (MasterLocation.WaitingForSlave)
            {
                // A master already waiting for this slave is notified before this location waits.
                MasterLocation.SlaveLocationAvailable();
                olLogic.Wait(this);
                AllowedActivitiesToStart.Clear();
            }

            // Each pass handles one master cycle; the check at the bottom clears moreWork once the
            // master is done, so the loop then ends and Cancel runs.
            while (MasterLocation.State != LocationStateEnum.WorkingDone || moreWork)
            {
                TransportDestination = null;
                Cycle = MasterLocation.Cycle;
                turn = 0;
                masterActivityDone = false;
                bool newActivity = true;
                // A fresh status and in-work table are built from the master's current cycle on
                // every pass, so a changed master cycle applies from the next round.
                ActivityCycleStatus = new ActivityCycleStatus(Cycle, StartActivityInStartCycle, LoadingTransportLockModeEnum.Traditional);
                InWorkList = new byte[ActivityCycleStatus.Count];
                StartActivityInStartCycle = 0;
                CurrentActivityStatus = ActivityCycleStatus.CurrentStatus;
                ActivityCycleStatus.DefaultAdvanceLength = 0;
                currentActivityCycleIndex = MasterLocation.CurrentActivityCycleIndex;

                if (currentActivityStatus != null)
                {
                    // Ends when CurrentCycleDone is set by ActivityDone4ProductionLogic or by a
                    // negative allowed index, or when this location's state is WorkingDone.
                    while (!CurrentCycleDone && State != LocationStateEnum.WorkingDone)
                    {
                        InternalMode = InternalModeEnum.Free;
                        currentActivityStatus.PhaseDone = false;
                        if (newActivity)
                        {
                            // A backfill excavation performed here makes this location a backfill
                            // destination sized to the master's total production; AddRock counts
                            // the received backfill down and withdraws the location at zero.
                            if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.BackfillExcavation && !currentActivityStatus.TheActivity.ShallBePerformedAtPrimaryLocation)
                            {
                                PrepareForBackfill(currentActivityStatus, MasterLocation.CurrentProductionModule.TotalProductionKilos);
                                IsBackfillRecipient = true;
                                AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = true;
                                LeftToRecieveBackfill = MasterLocation.CurrentProductionModule.TotalProductionKilos;
                                Simulator.Instance.Layout.DestLocationGotAvailable(this);
                            }
                        }
                        newActivity = false;

                        if (currentActivityStatus.TheActivity.ShallBePerformedAtPrimaryLocation)
                        {
                            // Primary-location activities are not worked here. If the master is on
                            // another cycle, or the activity may run in parallel, this location
                            // just moves past it. Otherwise it asks the master to start the
                            // activity and waits for an index in reply.
                            if (MasterLocation.CurrentActivityCycleIndex != CurrentCyclePerforming || currentActivityStatus.TheActivity.CanRunInParallel)
                            {
                                nextActivity = ActivityCycleStatus.NextActivityIndependentOfInterval(currentWorkCyclesDone, out moreWork, out lastInCycle);
                                ActivityDone4ProductionLogic(lastInCycle, nextActivity);
                            }
                            else
                            {
                                MasterLocation.AllowActivityToStart(MasterLocation.ActivityCycleStatus.CurrentActivityIndex);
                                while (AllowedActivitiesToStart.Count == 0)
                                {
                                    InternalMode = InternalModeEnum.WaitingForOtherLocation;
                                    olLogic.Wait(this);
                                }
                                InternalMode = InternalModeEnum.Free;
                                // Example: a queue of [3] makes activity 3 current and empties the
                                // queue; a queue of [-1] is cleared and ends the cycle with
                                // lastInCycle set.
                                if (AllowedActivitiesToStart[0] >= 0)
                                {
                                    CurrentActivityStatus = ActivityCycleStatus[AllowedActivitiesToStart[0]];
                                    ActivityCycleStatus.CurrentActivityIndex = AllowedActivitiesToStart[0];
                                    AllowedActivitiesToStart.RemoveAt(0);
                                    newActivity = true;
                                }
                                else
                                {
                                    AllowedActivitiesToStart.Clear();
                                    CurrentCycleDone = true;
                                    lastInCycle = true;
                                }
                            }
                            // Marks the master's part as handled, so the next secondary activity
                            // does not wait on the master's index.
                            masterActivityDone = true;
                        }
                        else
                        {
                            // A secondary activity waits while the master, not itself waiting, is
                            // on an earlier index; the first allowed entry is consumed after
                            // waking.
                            if (!masterActivityDone && !MasterLocation.WaitingForSlave && MasterLocation.ActivityCycleStatus.CurrentActivityIndex < ActivityCycleStatus.CurrentActivityIndex)
                            {
                                InternalMode = InternalModeEnum.WaitingForOtherLocation;
                                olLogic.Wait(this);
                                AllowedActivitiesToStart.RemoveAt(0);
                            }

                            // Before a non-haul activity starts, this turn's drilling share is
                            // chosen. It defaults to 100% on turn 0 and 0% after that. The
                            // activity's per-turn array overrides the default, or else the cycle's
                            // array does, and turns past the array's end get 0. For example, [60,
                            // 40] gives 60, then 40, then 0.
                            if (!currentActivityStatus.HasStarted && currentActivityStatus.TheActivity.Type != ActivityTypeEnum.LoadAndHaul)
                            {
                                currentAmountPerTurnInPercent = (turn == 0) ? 100 : 0;
                                if (currentActivityStatus.TheActivity.AmountPerTurnInPercent != null)
                                {
                                    if (currentActivityStatus.TheActivity.AmountPerTurnInPercent.Length > turn)
                                    {
                                        currentAmountPerTurnInPercent = currentActivityStatus.TheActivity.AmountPerTurnInPercent[turn];
                                    }
                                    else
                                    {
                                        currentAmountPerTurnInPercent = 0;
                                    }
                                }
                                else if (MasterLocation.Cycle.AmountPerTurnInPercent != null)
                                {
                                    if (MasterLocation.Cycle.AmountPerTurnInPercent.Length > turn)
                                    {
                                        currentAmountPerTurnInPercent = MasterLocation.Cycle.AmountPerTurnInPercent[turn];
                                    }
                                    else
                                    {
                                        currentAmountPerTurnInPercent = 0;
                                    }
                                }

                                // A zero share completes the activity at once with no meters and
                                // clears moreWork.
                                if (currentAmountPerTurnInPercent == 0)
                                {
                                    moreWork = false;
                                    currentActivityStatus.OverrideMetersToDo = 0;
                                    currentActivityStatus.DoFullLength = false;
                                    ActivityDone(this, true, Guid.Empty, true, currentActivityStatus);
                                }
                                else
                                {
                                    // Example: 40 total drill meters at 25% gives 10 m, capped by
                                    // the drilled length not yet worked at.
                                    double metersThisTurn = MasterLocation.CurrentCycleInformation.ActivityCycleData.TotalDrillMeters * currentAmountPerTurnInPercent / 100d;
                                    if (metersThisTurn > DrilledLengthNotWorkedAt)
                                    {
                                        metersThisTurn = DrilledLengthNotWorkedAt;
                                    }
                                    // The drill limit is set only when this turn's meters stop
                                    // short of the accumulated length; the master's status is
                                    // passed only on turns after the first.
                                    if (metersThisTurn != 0 && metersThisTurn + currentActivityStatus.LastDoneAtAccumulatedLength < currentActivityStatus.AccumulatedDrillLength)
                                    {
                                        ActivityCycleStatus.SetMaximumAllowedDrillLengthForProduction(currentActivityStatus, metersThisTurn, (turn == 0) ? null : MasterLocation.ActivityCycleStatus, true);
                                    }
                                    // -1 turns the override off, because DrilledLengthNotWorkedAt
                                    // caps only by positive overrides.
                                    if (metersThisTurn == 0)
                                    {
                                        currentActivityStatus.OverrideMetersToDo = -1;
                                    }
                                }
                            }

                            // If the next activity is an unfinished parallel master activity on
                            // the same cycle, the master is allowed to start it now so both
                            // locations work at the same time.
                            if (!currentActivityStatus.HasStarted && MasterLocation != null && ActivityCycleStatus.CurrentActivityIndex < ActivityCycleStatus.Count - 1)
                            {
                                ActivityStatus followingActivity = ActivityCycleStatus[ActivityCycleStatus.CurrentActivityIndex + 1];
                                if (MasterLocation.CurrentActivityCycleIndex == CurrentCyclePerforming &&
                                    followingActivity.TheActivity.ShallBePerformedAtPrimaryLocation &&
                                    followingActivity.TheActivity.CanRunInParallel &&
                                    !followingActivity.ActivityFinished)
                                {
                                    MasterLocation.AllowActivityToStart(ActivityCycleStatus.CurrentActivityIndex + 1);
                                }
                            }

                            if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadAndHaul)
                            {
                                // While initializing, the first load-and-haul pass finishes at
                                // once without loading.
                                if (State == LocationStateEnum.Initializing)
                                {
                                    if (firstLoad)
                                    {
                                        currentActivityStatus.ActivityDone();
                                    }
                                }
                                else
                                {
                                    RockInfo rockAtLoc = GetRockAtLoc(-1);
                                    if (rockAtLoc != null && rockAtLoc.Amount > 0)
                                    {
                                        // A destination is chosen when the rock type changes or
                                        // none is set; lastRockType remembers the type it was
                                        // chosen for.
                                        if (rockAtLoc.RockType != lastRockType || TransportDestination == null)
                                        {
                                            if (ActivityCycleStatus.TransportDestinationNeeded)
                                            {
                                                SetTransportDestination(currentActivityStatus, rockAtLoc, null);
                                            }
                                            lastRockType = rockAtLoc.RockType;
                                        }
                                    }
                                    // Without a destination, the location leaves the works list
                                    // and waits, repeating until a destination is set.
                                    if (ActivityCycleStatus.TransportDestinationNeeded)
                                    {
                                        while (TransportDestination == null)
                                        {
                                            Simulator.Instance.Works.RemoveLocation(this, null);
                                            InternalMode = InternalModeEnum.LoadingHalted;
                                            olLogic.Wait(this);
                                        }
                                    }
                                }
                            }
                            // Cleared after the first pass so the initializing shortcut applies
                            // only once; it is set again whenever an activity finishes.
                            firstLoad = false;

                            if (!currentActivityStatus.PhaseDone)
                            {
                                // With no work available, the location waits before entering the
                                // work loop.
                                if (!HasWork)
                                {
                                    InternalMode = InternalModeEnum.NotAvail;
                                    olLogic.Wait(this);
                                }
                                DoWorkLoop();
                            }

                            // After the work loop some activity types add steps: blasting once a
                            // drill-and-blast phase is done, extra time after a given phase, or
                            // crediting finished drilling to the master's accumulated meters.
                            switch (currentActivityStatus.TheActivity.Type)
                            {
                                case ActivityTypeEnum.DrillAndBlast:
                                    if (currentActivityStatus.PhaseDone)
                                    {
                                        PerformBlasting(mineLayout);
                                    }
                                    break;
                                case ActivityTypeEnum.Scaling:
                                    PerformExtraTimeAfterPhase(2);
                                    break;
                                case ActivityTypeEnum.Bolting:
                                    PerformExtraTimeAfterPhase(3);
                                    break;
                                case ActivityTypeEnum.Charging:
                                    PerformExtraTimeAfterPhase(2);
                                    break;
                                case ActivityTypeEnum.Drilling:
                                    if (currentActivityStatus.ActivityFinished && MasterLocation != null)
                                    {
                                        MasterLocation.ActivityCycleStatus.IncreaseAccumulatedDrillMeters(currentActivityStatus.DoneLengthThisRound);
                                    }
                                    break;
                            }

                            // On finish, the next activity is taken from this cycle; lastInCycle
                            // and moreWork come from that call and drive the end-of-cycle block
                            // below.
                            if (currentActivityStatus.ActivityFinished)
                            {
                                masterActivityDone = currentActivityStatus.TheActivity.ShallBePerformedAtPrimaryLocation;
                                nextActivity = ActivityCycleStatus.NextActivityIndependentOfInterval(currentWorkCyclesDone, out moreWork, out lastInCycle);
                                // Logs secondary finishes only when the development-activities
                                // debug flag is set, the debug start time has been reached and
                                // this location passes the debug filter.
                                if ((int)Simulator.SimulationDebugLevel != 0 && Simulator.Instance.CurrentSimulationTime >= Simulator.SimulationDebugStartTime &&
                                    ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.DevelopmentActivities) != 0) &&
                                    Simulator.DebugFilters.ShallDebugLocation(this) && !currentActivityStatus.TheActivity.ShallBePerformedAtPrimaryLocation)
                                {
                                    Simulator._logger.InfoFormat("Time:{0}. secondary loc {1} has finished {2}. Next activity:{3}",
                                                               Simulator.Instance.CurrentSimulationTime, Name, currentActivityStatus.TheActivity.Type,
                                                               nextActivity != null ? (object)nextActivity.TheActivity.Type : "none");
                                }
                                newActivity = true;
                            }
                            if (currentActivityStatus.ActivityFinished)
                            {
                                firstLoad = true;
                                ActivityDone4ProductionLogic(lastInCycle, nextActivity);
                            }
                        }

                        // At the end of a cycle this location counts it, releases a master that is
                        // waiting for it, and then waits. Turn then advances, so the next pass
                        // through the same master cycle uses the next per-turn share.
                        if (lastInCycle && MasterLocation != null)
                        {
                            CurrentCyclePerforming++;
                            if (MasterLocation.WaitingForSlave)
                            {
                                MasterLocation.AllowActivityToStart(-1);
                            }
                            InternalMode = InternalModeEnum.WaitingForOtherLocation;
                            olLogic.Wait(this);
                            AllowedActivitiesToStart.Clear();
                            lastInCycle = false;
                            masterActivityDone = false;
                            turn++;
                        }
                    }
                    // Reset so that the next master cycle runs its inner loop.
                    CurrentCycleDone = false;
                }
                if (MasterLocation.State == LocationStateEnum.WorkingDone)
                {
                    moreWork = false;
                }
            }
            Cancel();
        }
        /// <summary>
        /// Waits until the area's next blast time, then books the blast task and any activity extra
        /// time as separate activity spans. If blasting prohibits work in the area and the combined
        /// duration is positive, the area is blocked for the blast and released afterwards, both
        /// under that same condition.
        /// </summary>
        private void PerformBlasting(MineLayout mineLayout)
        {
            double blastTime = GeneralSettings.BlastTimes.GetNextBlastTime(Area, Simulator.Instance.SimulationStartDate, Simulator.Instance.CurrentSimulationTime);
            // Holds only for the gap remaining until the blast time.
            if (blastTime != Simulator.Instance.CurrentSimulationTime)
            {
                Hold(blastTime - Simulator.Instance.CurrentSimulationTime);
            }
            bool blockArea = GeneralSettings.BlastTimes.ProhibitWorkInAreaWhenBlasting &&
                             Simulator.Instance.SimulationSettings.Features.BlastTaskDuration + currentActivityStatus.TheActivity.ExtraTime > 0;
            BeginActivity(false, Guid.Empty, null);
            if (blockArea)
            {
                mineLayout.BlockArea(Area, this);
            }
            Hold(Simulator.Instance.SimulationSettings.Features.BlastTaskDuration);
            ActivityDone(this, true, Guid.Empty, true, ActivityCycleStatus.CurrentStatus);
            if (currentActivityStatus.TheActivity.ExtraTime > 0)
            {
                BeginActivity(false, Guid.Empty, null);
                Hold(currentActivityStatus.TheActivity.ExtraTime);
                ActivityDone(this, true, Guid.Empty, true, ActivityCycleStatus.CurrentStatus);
            }
            if (GeneralSettings.BlastTimes.ProhibitWorkInAreaWhenBlasting &&
                Simulator.Instance.SimulationSettings.Features.BlastTaskDuration + currentActivityStatus.TheActivity.ExtraTime > 0)
            {
                mineLayout.ReleaseArea(Area);
            }
        }
        /// <summary>
        /// Adds the activity's extra time only when the given phase is current and the extra time
        /// is positive, for example phase 3 for bolting. The location leaves the works list first
        /// unless that phase needs exactly one vehicle.
        /// </summary>
        private void PerformExtraTimeAfterPhase(int phase)
        {
            if (currentActivityStatus.CurrentPhase == phase && currentActivityStatus.TheActivity.ExtraTime > 0)
            {
                InternalMode = InternalModeEnum.Work;
                if (currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) != ActivityStatus.AmountEnum.One)
                {
                    Simulator.Instance.Works.RemoveLocation(this, null);
                }
                BeginActivity(false, Guid.Empty, null);
                Hold(currentActivityStatus.TheActivity.ExtraTime);
                ActivityDone(this, true, Guid.Empty, true, ActivityCycleStatus.CurrentStatus);
            }
        }
        /// <summary>
        /// Called by the master to let this location start an activity index. The index is queued
        /// when this location is waiting for the master, when it lies past the current activity, or
        /// when it is 0 while the current activity is not. Example: with current index 2, indices 3
        /// and 0 are queued, but 1 is queued only while waiting. Calls that arrive before
        /// currentActivityStatus exists are dropped.
        /// </summary>
        public void AllowActivityToStart(int actStatIndex)
        {
            if (currentActivityStatus != null)
            {
                int currAIndex = ActivityCycleStatus.IndexOf(currentActivityStatus);
                if ((InternalMode == InternalModeEnum.WaitingForOtherLocation) ||
                    (actStatIndex > currAIndex) ||
                    ((actStatIndex == 0) && (currAIndex != 0)))
                {
                    AllowedActivitiesToStart.Add(actStatIndex);
                    // Only a waiting location is woken; otherwise Body reads the queue the next
                    // time it checks.
                    if (InternalMode == InternalModeEnum.WaitingForOtherLocation)
                    {
                        olLogic.Order();
                    }
                }
            }
        }
        /// <summary>
        /// Wakes this location when the master reports that it is available.
        /// </summary>
        internal void MasterLocationAvailable()
        {
            olLogic.Order();
        }
        /// <summary>
        /// During a backfill excavation, arriving rock is counted in the received statistics and
        /// against LeftToRecieveBackfill instead of being stored; other activities, and the case
        /// with no current activity, use the base behaviour.
        /// </summary>
        public override void AddRock(RockInfo rock, byte updateStatistics)
        {
            if (currentActivityStatus == null)
            {
                base.AddRock(rock, updateStatistics);
                return;
            }

            ActivityTypeEnum atew = currentActivityStatus.TheActivity.Type;

            if (atew == ActivityTypeEnum.BackfillExcavation)
            {
                StatisticTotalRecievedKilos[(int)rock.RockType] += rock.Amount;
                StatisticCurrentRecievedKilos[(int)rock.RockType] += rock.Amount;
                LeftToRecieveBackfill -= rock.Amount;
                // Example: 1000 kg left and 1200 kg received clamps to 0, then the location stops
                // accepting backfill and is reported unavailable as a destination.
                if (LeftToRecieveBackfill <= 0)
                {
                    LeftToRecieveBackfill = 0;
                    // An activity Value of 2 also wakes this location.
                    if (currentActivityStatus.TheActivity.Value == 2)
                    {
                        olLogic.Order();
                    }
                    Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                    IsBackfillRecipient = false;
                    AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = false;
                }
            }
            else
            {
                base.AddRock(rock, updateStatistics);
            }
        }
        /// <summary>
        /// Moves to nextActivity after a finish. On the last activity of a cycle it counts a
        /// completed work cycle and copies the master's cycle-done flag. Unless the location is
        /// done, it also resets the cycle status and prepares the next activity. Otherwise it only
        /// advances a finished activity. Both paths leave the works list unless one vehicle is
        /// needed and credit blasted length to the master. Both also prepare a destination for load
        /// and haul or a vehicle-free drill length.
        /// </summary>
        public override void ActivityDone4ProductionLogic(bool last, ActivityStatus nextActivity)
        {
            if (last)
            {
                currentWorkCyclesDone++;
                if (currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) != ActivityStatus.AmountEnum.One)
                {
                    Simulator.Instance.Works.RemoveLocation(this, null);
                }

                ActivityTypeEnum atew = currentActivityStatus.TheActivity.Type;

                // Copying the master's flag here is what ends Body's inner loop for the round.
                CurrentCycleDone = MasterLocation.CurrentCycleDone;

                if (State != LocationStateEnum.WorkingDone)
                {
                    // The counter was just incremented, so the reset receives the number of the
                    // round that ended.
                    ActivityCycleStatus.ResetBetweenRounds(currentWorkCyclesDone - 1, true);
                    if (atew == ActivityTypeEnum.DrillAndBlast)
                    {
                        AddAmountAfterBlasting(currentActivityStatus.DoneLengthThisRound);
                    }
                    CurrentActivityStatus = nextActivity;
                    switch (CurrentActivityStatus.TheActivity.Type)
                    {
                        case ActivityTypeEnum.LoadAndHaul:
                            if (ActivityCycleStatus.TransportDestinationNeeded && RockData.RockInfoList != null && RockData.RockInfoList.Count > 0 && TransportDestination == null)
                            {
                                SetTransportDestination(currentActivityStatus, RockData.RockInfoList[0], null);
                            }
                            break;
                        case ActivityTypeEnum.Drilling:
                            if (currentActivityStatus.GetVehiclesNeededAsNumber(currentActivityStatus.CurrentPhase) == 0)
                            {
                                // Drilling without a vehicle takes its length from the master's
                                // drill meters for the master's current turn.
                                currentActivityStatus.CurrentDrillLengthWithoutVehicle = MasterLocation.CurrentCycleInformation.GetDrillMetersForTurn(MasterLocation.CurrentCycleTurn, currentActivityStatus.TheActivity);
                            }
                            break;
                    }
                }
            }
            else if (currentActivityStatus.ActivityFinished)
            {
                ActivityTypeEnum atq = currentActivityStatus.TheActivity.Type;
                if (currentActivityStatus.GetVehiclesNeededAsEnum(1) != ActivityStatus.AmountEnum.One)
                {
                    Simulator.Instance.Works.RemoveLocation(this, null);
                }

                if (atq == ActivityTypeEnum.DrillAndBlast)
                {
                    AddAmountAfterBlasting(currentActivityStatus.DoneLengthThisRound);
                }
                CurrentActivityStatus = nextActivity;
                switch (currentActivityStatus.TheActivity.Type)
                {
                    case ActivityTypeEnum.LoadAndHaul:
                        if (ActivityCycleStatus.TransportDestinationNeeded && RockData.RockInfoList != null && RockData.RockInfoList.Count > 0 && TransportDestination == null)
                        {
                            SetTransportDestination(currentActivityStatus, RockData.RockInfoList[0], null);
                        }
                        break;
                    case ActivityTypeEnum.Drilling:

                        if (currentActivityStatus.GetVehiclesNeededAsNumber(currentActivityStatus.CurrentPhase) == 0)
                        {
                            currentActivityStatus.CurrentDrillLengthWithoutVehicle = MasterLocation.CurrentCycleInformation.GetDrillMetersForTurn(MasterLocation.CurrentCycleTurn, currentActivityStatus.TheActivity);
                        }
                        if (MasterLocation != null)
                        {
                            MasterLocation.ActivityCycleStatus.IncreaseAccumulatedDrillMeters(currentActivityStatus.DoneLengthThisRound);
                        }
                        break;
                        
                }
            }
        }
        /// <summary>
        /// Base initialization runs first. The master is then found by ID and this location
        /// registers itself on it as a dependent slave; the cast throws if the location found is
        /// not a master.
        /// </summary>
        protected override bool InitLocation()
        {
            bool res = base.InitLocation();
            MineLayout mineLayout = Simulator.Instance.Layout;
            MasterLocation = (MasterLocation)mineLayout.FindLocation(LocationDataForSlaveLocation.MasterLocationID);
            MasterLocation.AddDependentSlaveObject(this, null, TriggerOnEnum.FetchRock, LinkActionTypeEnum.Move, ModifyDependentEnum.CanBeSkipped, 0);
            return res;
        }
        /// <summary>
        /// Blasted length is credited to the master rather than to this location.
        /// </summary>
        protected override void AddAmountAfterBlasting(double length2Blast)
        {
            MasterLocation.DoBlasting(length2Blast);
        }
        /// <summary>
        /// Gets the amount of drilled meters not assigned (not worked at) for the current activity. 
        /// </summary>
        public double DrilledLengthNotWorkedAt
        {
            // Starts from the accumulated length minus the last done length, caps it by a positive
            // override, subtracts Information and rounds to 2 decimals. Example: 50 - 20 = 30, an
            // override of 10 gives 10, and an Information of 2 gives 8. Returns 0 when there is no
            // current activity.
            get
            {
                double toDo = 0;
                if (currentActivityStatus != null)
                {
                    if (currentActivityStatus.AccumulatedDrillLength > 0)
                    {
                        toDo = currentActivityStatus.AccumulatedDrillLength - currentActivityStatus.LastDoneAtAccumulatedLength;
                    }
                    if (currentActivityStatus.OverrideMetersToDo > 0)
                    {
                        if (currentActivityStatus.OverrideMetersToDo < toDo)
                        {
                            toDo = currentActivityStatus.OverrideMetersToDo;
                        }
                    }
                    toDo -= currentActivityStatus.Information;
                }
                return Math.Round(toDo, 2);
            }
        }
        public bool WaitingForMaster
        {
            // True whenever Body has set WaitingForOtherLocation before a wait, which is also the
            // mode that makes AllowActivityToStart queue any index and wake this location.
            get
            {
                return (InternalMode == InternalModeEnum.WaitingForOtherLocation);
            }
        }
        /// <summary>
        /// Gets whether there is any more work to perform for any work location in the mine in this work day</summary>
        public override bool AnymoreWork
        {
            // Defers to the master; when no master has been resolved, it reports that work
            // remains.
            get
            {
                if (MasterLocation == null)
                {
                    return true;
                }
                else
                {
                    return MasterLocation.AnymoreWork;
                }
            }
        }
        /// <summary>
        /// Check if location is finished with all work for this day</summary>
        public override bool IsFinished
        {
            get
            {
                return (State == LocationStateEnum.WorkingDone);
            }
        }
        public int CurrentAmountPerTurnInPercent
        {
            // Share from the most recent turn computation in Body; 0 before the first.
            get
            {
                return currentAmountPerTurnInPercent;
            }
        }
        public double AmountLeftToRecieve
        {
            // Backfill kilos still expected; 0 once the target has been reached.
            get
            {
                return LeftToRecieveBackfill;
            }
        }
    }
}
