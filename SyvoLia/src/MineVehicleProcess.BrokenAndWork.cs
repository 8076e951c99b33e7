/*
 * Runs three states of a simulated mine vehicle: breakdown and repair, work at an assigned
 * location, and boulder handling. Travel, Work, Hold and the repair calls take simulation time, so
 * the code measures durations by reading the simulation clock before and after them. The methods
 * share the process's lock lists, the NextState queue (read with GetNextState and filled with
 * NextState.Add or SetNextState), ReleaseLocationLock and lastActivityDone. Each method queues its
 * follow-up state or returns early when travel has already queued a different state. Between them,
 * the three methods also report mode changes to the TruckManager, record statistics and write
 * debug logs.
 */
using System;
using System.Diagnostics;

namespace SyvoLia.Baseclasses
{
    #region Class MineVehicleProcess
    public partial class MineVehicleProcess : SimCore.CProcess, I3DObject, IResourceUser
    {
        #region Broken

        /// <summary>
        /// Marks the vehicle busy and frees its locks and traffic section, then may move it to the
        /// nearest service location or an intersection. It then either waits out a planned
        /// non-available period or repairs a mechanical or micro breakdown. A planned period takes
        /// precedence over a breakdown, and a mechanical breakdown takes precedence over a micro
        /// one.
        /// </summary>
        private void PerformBrokenLogic()
        {

            //When a vehicle is prepared (mobilized) there is a state change to busy which also handle non available logic.
            //This code covers the micro error case when we shall change the subtype to busy (repair)
            if (SubState != SyvoLia.Baseclasses.VehicleSubStateEnum.NonLocationSpecificWorkActivity)
            {
                ChangeSubState(SyvoLia.Baseclasses.VehicleSubStateEnum.NonLocationSpecificWorkActivity);
            }
            //If the vehicle was waiting in HP or waiting for Charge we must make a notification to sort any restrictions
            //depending on a vehicle in free state
            Simulator.Instance.TruckManager.VehicleNonAvailableStateChanged(this);
            //If the vehicle was locked for a specific vehicle this lock shall be removed.
            //If the vehicle is continous miner that has enabled that it must complete the work status then this restriction
            //should not be removed. Note! that the type MINEVH_CONTINUOUSMINER_CUTTINGPHASE_ENABLE is checked when Vh.WorkUntilCompleted is set!
            if (TheVehicle.Type != SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.ContinuousMiner || !((SyvoLia.Baseclasses.ContinuousMinerVehicle)TheVehicle).WorkUntilCompleted)
            {
                // Only one lock is taken from GetLocks, and it is removed through the location it
                // refers to (info.LocInfo.Loc), so the location stops being reserved for this
                // vehicle.
                if (LockList.LockedForSpecificVehicleExist)
                {
                    LockInfo info = LockList.GetLocks(LockInfo.LockTypeEnum.LockedToSpecificVehicle);
                    info.LocInfo.Loc.LockList.RemoveLock(info.LocInfo, LockInfo.LockTypeEnum.LockedToSpecificVehicle);
                }
            }

            // The traffic section is released and Busy is reported with a zero duration before any
            // travel starts, so other vehicles are not held back by this one while it moves.
            ReleaseSectionForTrafficMode();
            Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.Busy, 0);
            //QUICK FIX. When a charmex is broken while performing a boulder handling the Vehicle.CurrentLocation coordinates do not change
            //and this vehicle still stands at the pile.
            bool locationChanged = false;
            // Moving only happens when the repair is not done at the work location and the vehicle
            // is not already in a workshop. ReleaseLocationLock stays set while the vehicle
            // travels away and is cleared at the end of the method.
            if (!ShallBeRepairedAtWorkLocation && this.CurrentLocation.Type != BaseLocation.LocationTypeEnum.WorkShop)
            {
                ReleaseLocationLock = true;
                MineLocation workShop = null;
                DestinationInfoList allRoutes = null;
                // The search starts from the current location and looks for the nearest service
                // location. If nothing is found, FoundLocation gives null and the intersection
                // branch below runs instead.
                FoundLocationInfo result = Simulator.Instance.Layout.FindClosestLocation(currentLocation, SyvoLia.Baseclasses.DestinationEnum.NearestServiceLocation, null, null, 0, true, -1, null, ref allRoutes);
                workShop = (MineLocation)result.FoundLocation;
                double travelStartTime = Simulator.Instance.CurrentSimulationTime;
                if (workShop != null)
                {
                    locationChanged = true;
                    Travel(workShop, null, false);
                    // The service location found must be a WorkshopLocation, or this cast throws.
                    WorkshopLocation ws = (WorkshopLocation)workShop;
                    // Travel time is the clock difference around Travel; for example, a start at
                    // 1000 s and arrival at 1450 s adds 450 s to the workshop's travel statistics.
                    ws.AddTravelTime(Simulator.Instance.CurrentSimulationTime - travelStartTime);
                    SyvoLia.Baseclasses.ObjectStateEnum nextState = GetNextState();
                    // Travel may change what comes next; any state other than NotAvailable or
                    // Undefined (nothing queued) has taken over and the repair is left to it.
                    if (nextState != SyvoLia.Baseclasses.ObjectStateEnum.NotAvailable && nextState != SyvoLia.Baseclasses.ObjectStateEnum.Undefined)
                    {
                        return;
                    }
                }
                else if (this.CurrentLocation.Type != BaseLocation.LocationTypeEnum.HP
                    && this.CurrentLocation.Type != BaseLocation.LocationTypeEnum.MeetingLocation
                    && this.CurrentLocation.Type != BaseLocation.LocationTypeEnum.WorkShop)
                {
                    if (((MineLocation)CurrentLocation).ClosestValidIntersection != null)
                    {
                        locationChanged = true;
                        Travel(((MineLocation)CurrentLocation).ClosestValidIntersection.Intersection, null, false);
                    }
                    
                }
            }
            // After a move, a queued VehicleTooFar or mobilize-after-refuel or short-break state
            // takes over, and the repair is not started here.
            if (locationChanged)
            {
                SyvoLia.Baseclasses.ObjectStateEnum nextState = GetNextState();
                if (nextState == SyvoLia.Baseclasses.ObjectStateEnum.VehicleTooFar || nextState == SyvoLia.Baseclasses.ObjectStateEnum.MobilizingAfterRefuel || nextState == SyvoLia.Baseclasses.ObjectStateEnum.MobilizingAfterShortBreak)
                {
                    return;
                }
            }
            
            // A non-null BrokenIsNonAvailablePeriod means the vehicle is in a planned
            // non-available period rather than a real breakdown. Element 1 is the period's end,
            // and element 0 is its start, as used for the next period below.
            if (BrokenIsNonAvailablePeriod != null)
            {
                // Any pending mechanical breakdown is repaired at once and the general
                // availability logic is paused, so neither runs during the planned period. The
                // pause is undone by Continue at the end of this branch.
                lastErrorType = ErrorTypeEnum.None;
                if (MechanicalAvailabilityProcess != null && MechanicalAvailabilityProcess.IsBroken)
                {
                    MechanicalAvailabilityProcess.RepairInstantly();
                }
                if (GeneralAvailabilityLogic != null)
                {
                    GeneralAvailabilityLogic.Pause();
                }
                DateTime now = Simulator.Instance.CurrentSimulationDate;
                // The remaining seconds are reported as the ToBeFree time; for example, an end at
                // 08:30 with now at 08:00 gives 1800 s. If the end has already passed, the value
                // is zero or negative and Hold is skipped.
                TimeSpan periodTotalTime = BrokenIsNonAvailablePeriod[1] - now;
                double periodTotalSeconds = periodTotalTime.TotalSeconds;
                Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.ToBeFree, periodTotalSeconds);
                if (now < BrokenIsNonAvailablePeriod[1])
                {
                    base.Hold(periodTotalSeconds);
                }
                BrokenIsNonAvailablePeriod = null;
                // The next planned period is looked up from the current date after the hold. A
                // wait object is set to call NonAvailablePeriodStarts after newDates[0] minus now
                // seconds; with no further period, NextNonAvailableInfo is cleared.
                DateTime[] newDates = GetNextNonAvailablePeriod(Simulator.Instance.CurrentSimulationDate);
                if (newDates != null)
                {
                    NextNonAvailableInfo = new NextNonAvailablePeriodInfo();
                    NextNonAvailableInfo.SetNextPeriod(newDates);
                    Simulator.Instance.GlobalWaitProcess.AddWaitObject(ID, 2, NonAvailablePeriodStarts, newDates, (newDates[0] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
                }
                else
                {
                    NextNonAvailableInfo = null;
                }

                // The shift's last event decides the state after the period. A null last event, a
                // Stop, or any event not in the switch gives ReadyForWork.
                SyvoLia.Baseclasses.ShiftTimeTypeEnum oldEvent = SyvoLia.Baseclasses.ShiftTimeTypeEnum.Stop;

                OldState = SyvoLia.Baseclasses.ObjectStateEnum.ReadyForWork;
                if (CurrentShiftStatus.LastEvent != null && CurrentShiftStatus.LastEvent.EventType != SyvoLia.Baseclasses.ShiftTimeTypeEnum.Stop)
                {
                    oldEvent = CurrentShiftStatus.LastEvent.EventType;
                }
                // Break time is reset because the non-available period replaces any break in
                // progress.
                CurrentShiftStatus.AccumulatedBreakTime = 0;

                SyvoLia.Baseclasses.ObjectStateEnum newState = SyvoLia.Baseclasses.ObjectStateEnum.ReadyForWork;
                switch (oldEvent)
                {
                    case SyvoLia.Baseclasses.ShiftTimeTypeEnum.Fuel:
                        newState = SyvoLia.Baseclasses.ObjectStateEnum.MobilizingAfterRefuel;
                        break;
                    case SyvoLia.Baseclasses.ShiftTimeTypeEnum.ShortBreak:
                        newState = SyvoLia.Baseclasses.ObjectStateEnum.MobilizingAfterShortBreak;
                        break;
                    case SyvoLia.Baseclasses.ShiftTimeTypeEnum.Maintenance:
                        newState = SyvoLia.Baseclasses.ObjectStateEnum.PerformingMaintenance;
                        break;
                    case SyvoLia.Baseclasses.ShiftTimeTypeEnum.LongBreak:
                        newState = SyvoLia.Baseclasses.ObjectStateEnum.MobilizingAfterLongBreak;
                        break;
                    default:
                        break;
                }
                // The chosen state is queued rather than entered, so the state loop picks it up
                // after this method returns.
                NextState.Add(newState);
                if (GeneralAvailabilityLogic != null)
                {
                    GeneralAvailabilityLogic.Continue();
                }
            }
            else
            {
                // This is a real breakdown. The mechanical process is checked first, so a pending
                // micro error is only handled on a later pass once the mechanical one is cleared.
                bool doRepairUsingOwnShiftSchedule = IsRepairDoneUsingOwnShiftSchedule;
                if (MechanicalAvailabilityProcess != null && MechanicalAvailabilityProcess.IsBroken)
                {
                    lastErrorType = ErrorTypeEnum.BigError;
                    // brokenPeriodStarted stays true while a repair is unfinished, so a breakdown
                    // is counted once even when the repair takes several passes through this
                    // method.
                    if (!brokenPeriodStarted)
                    {
                        StatisticsBrokenInfo.IncreaseCount(1, Guid.Empty);
                    }
                    // The expected repair time is reported as the ToBeFree duration before the
                    // repair starts.
                    Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.ToBeFree, MechanicalAvailabilityProcess.Time4Repair);
   
                    // Start2Repair can return with IsBroken still true, for example when the
                    // repair is interrupted. The flag set below then lets the next call continue
                    // the same period without counting it again.
                    MechanicalAvailabilityProcess.Start2Repair(this, null);
                    if (!MechanicalAvailabilityProcess.IsBroken)
                    {
                        brokenPeriodStarted = false;
                        if ((Simulator.SimulationDebugLevel != 0 && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.Broken) != 0) && Simulator.DebugFilters.ShallDebugVehicle(this))
                        {
                            Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} is repaired. Current Op.Hours:{2}", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, CurrentEngineOperatingSeconds / 3600);
                        }
                    }
                    else
                    {
                        brokenPeriodStarted = true;
                    }

                    // The engine operating time is copied to the mechanical process after each
                    // repair attempt.
                    mechanicalAvailabilityProcess.CurrentOperatingTimeInSeconds = CurrentEngineOperatingSeconds;
                }
                else if (microAvailabilityProcess != null && microAvailabilityProcess.IsBroken)
                {
                    lastErrorType = ErrorTypeEnum.MicroError;
                    // With its own shift schedule, the vehicle first waits for a local mechanic
                    // before the micro repair starts; RepairStarted is passed as the callback for
                    // when it begins.
                    if (doRepairUsingOwnShiftSchedule)
                    {
                        ChangeState(SyvoLia.Baseclasses.ObjectStateEnum.WaitingForLocalMechanic);
                    }

                    // A breakdown during autonomous work is counted on its own, while the general
                    // micro-error count below still uses the once-per-period flag as it stood
                    // before this repair attempt.
                    if (brokenOccuredDuringAutonomousWork)
                    {
                        StatisticsBrokenInfo.IncreaseCount(3, Guid.Empty);
                    }
                    microAvailabilityProcess.Start2Repair(this, RepairStarted);
                    if (!brokenPeriodStarted)
                    {
                        StatisticsBrokenInfo.IncreaseCount(2, Guid.Empty);
                    }
                    if (!microAvailabilityProcess.IsBroken)
                    {
                        brokenPeriodStarted = false;
                        // A finished micro repair on the vehicle's own schedule clears the break
                        // bookkeeping; BreakStartTime -1 marks that no break is running.
                        if (doRepairUsingOwnShiftSchedule  && CurrentShiftStatus != null)
                        {
                            CurrentShiftStatus.AccumulatedBreakTime = 0;
                            CurrentShiftStatus.BreakStartTime = -1;
                        }
                    }
                    else
                    {
                        brokenPeriodStarted = true;
                    }
                }
            }
            // The per-breakdown flags are reset on every path that reaches the end of the method.
            brokenOccuredDuringAutonomousWork = false;
            ReleaseLocationLock = false;
            lastActivityDone = null;
        }
        #endregion

        #region Work
        /// <summary>
        /// Does one work pass at WorkLocation: decides mobilization, locks the location, runs Work,
        /// then updates locks and statistics. When LongPauseLength is true, the vehicle only
        /// returns to ReadyForWork. In both cases the sequence statistics at the end are updated.
        /// </summary>
        private void PerformWorkLogic()
        {
            if (LongPauseLength)
            {
                ChangeState(SyvoLia.Baseclasses.ObjectStateEnum.ReadyForWork);
            }
            else
            {
                // Any reservation the vehicle holds is cleared before work starts.
                ClearReservation(null);
                if (WorkLocation != null)
                {
                    if (Simulator.SimulationDebugLevel != 0 && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.PM) != 0  && Simulator.DebugFilters.ShallDebugVehicle(this))
                    {
                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} start work. Current Op.Hours:{2}", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, CurrentEngineOperatingSeconds / 3600);
                    }
                    if ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.VehicleWorkStartAndStop) != 0 && Simulator.DebugFilters.ShallDebugVehicle(this) && Simulator.DebugFilters.ShallDebugLocation(workLocation.Loc))
                    {
                        if (WorkLocation.Loc.Type == BaseLocation.LocationTypeEnum.Development)
                        {
                            Simulator._logger.InfoFormat("{0} START:{1}; (ID:{2}) arbetar på {3} (act:{6}{7}). Veh:{4}, {5}", Simulator.SimulationDate, TheVehicle.Name, ID, ((DevelopmentLocation)WorkLocation.Loc).ThisSection.OriginalName,
                                WorkLocation.Loc.CurrentActivityStatus.MasterVehiclesWorking, WorkLocation.Loc.CurrentActivityStatus.SlaveVehiclesWorking, WorkLocation.Loc.CurrentActivityStatus.TheActivity.ActivityName, WorkLocation.Loc.TransportDestination == null ? "" : "-Dest:" + WorkLocation.Loc.TransportDestination.Name);
                        }
                        else
                        {
                            Simulator._logger.InfoFormat("{0} START:{1}; (ID:{2}) arbetar på {3} (act:{6}{7}). Veh:{4}, {5}", Simulator.SimulationDate, TheVehicle.Name, ID, WorkLocation.Loc.Name,
                                WorkLocation.Loc.CurrentActivityStatus.MasterVehiclesWorking, WorkLocation.Loc.CurrentActivityStatus.SlaveVehiclesWorking, WorkLocation.Loc.CurrentActivityStatus.TheActivity.ActivityName, WorkLocation.Loc.TransportDestination == null ? "" : "-Dest:" + WorkLocation.Loc.TransportDestination.Name);      
                        }
                    }

                    // Mobilization is only decided when the location has a valid cycle count (not
                    // -1), no preparation time is left, the vehicle is standing at the work
                    // location and no mobilize event is pending.
                    if (WorkLocation.Loc.CurrentWorkCyclesDone != -1 && PreparationTimeLeft == 0.0 && WorkLocation.Loc == this.CurrentLocation && NextMobilizeEvent == SyvoLia.Baseclasses.MobilizeEnum.None)
                    {
                        switch (PreparationState)
                        {
                            case PreparationStateEnum.None:
                                //Nothing to do
                                break;
                            case PreparationStateEnum.Undone:
                                if (SyvoLia.Baseclasses.MineVehicle.EnableAutoMinorMobilization)
                                {
                                    if (LastActivityDone != null && LastActivityDone.ActivityStatus == WorkLocation.Loc.LastActivityStatusDone)
                                    {
                                        // Auto mobilization needs the same activity as last done
                                        // at this location, in the current round or the one
                                        // before. For example, with CurrentWorkCyclesDone 5,
                                        // DoneAtRound 4 or 5 qualifies, but 3 does not.
                                        if (LastActivityDone.DoneAtRound == WorkLocation.Loc.CurrentWorkCyclesDone || LastActivityDone.DoneAtRound == WorkLocation.Loc.CurrentWorkCyclesDone - 1)
                                        {
                                            NextMobilizeEvent = SyvoLia.Baseclasses.MobilizeEnum.AutoMobile;
                                        }
                                    }
                                }
                                break;
                            case PreparationStateEnum.UndoneAndPlanned:
                                //Must wait for the preparation
                                break;
                            case PreparationStateEnum.Done:
                                NextMobilizeEvent = SyvoLia.Baseclasses.MobilizeEnum.AlreadyDone;
                                break;
                            default:
                                break;
                        }
                    }
                    // The activity and round are recorded before working. After Work, they show
                    // whether the location has moved on to another activity or cycle.
                    lastActivityDone = new ActivityWorkInfo(workLocation.Activity, WorkLocation.Round);
                    // A vehicle with no preparation state starts with UndoneAndPlanned, so the
                    // next pass waits for preparation.
                    if (PreparationState == PreparationStateEnum.None)
                    {
                        PreparationState = PreparationStateEnum.UndoneAndPlanned;                        
                    }
                    // The location is locked by this vehicle only when its assigned activity is
                    // the location's current one.
                    if (workLocation.Activity == workLocation.Loc.CurrentActivityStatus)
                    {
                        WorkLocation.Loc.LockedBy = this;                    
                    }

                    WorkPhase = WorkPhaseEnum.TowardsWorkLoc;
                    StatisticStartWorkTimeAtLocation = SimCore.Scheduler.scheduler().CurrentTime();
                    // WorkTimeStarted holds the clock value while Work runs. The elapsed time is
                    // added to the vehicle's work time, and -1 then marks that no work is in
                    // progress.
                    if (HasStillWork())
                    {
                        WorkTimeStarted = Simulator.Instance.CurrentSimulationTime;
                        Work();
                        TheVehicle.WorkTime += Simulator.Instance.CurrentSimulationTime - WorkTimeStarted;
                        WorkTimeStarted = -1;
                        // If the location is still locked and on the same activity, and the
                        // vehicle has resource pool requirements and has not reached its end date,
                        // it keeps a lock on the location to wait for resources.
                        if (workLocation.Loc.LockedBy != null)
                        {
                            if (LastActivityDone.ActivityStatus == workLocation.Loc.CurrentActivityStatus)
                            {
                                if (ResourcePoolRequirements != null)
                                {
                                    if (!EndDateReached)
                                    {
                                        LockList.AddLock(this, workLocation, SyvoLia.Baseclasses.LockInfo.LockTypeEnum.LockedWaiting4Resource, SyvoLia.Baseclasses.LockInfo.LockSubTypeEnum.Any, false);
                                    }
                                }
                            }
                        }
                        if (LastActivityDone != null)
                        {
                            // The vehicle drops its activity when it is finished or when the
                            // location has counted more cycles than the recorded round; for
                            // example, DoneAtRound 4 and CurrentWorkCyclesDone 5 clears it.
                            if (LastActivityDone.ActivityStatus.ActivityFinished || workLocation.Loc.CurrentWorkCyclesDone > LastActivityDone.DoneAtRound)
                            {
                                workLocation.Activity = null;
                            }
                        }
                    }
                    WorkPhase = WorkPhaseEnum.None;
                    // The Work lock is removed whatever the result of the pass.
                    LockList.RemoveLock(workLocation, LockInfo.LockTypeEnum.Work);
                    if ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.VehicleWorkStartAndStop) != 0 && Simulator.DebugFilters.ShallDebugVehicle(this) && Simulator.DebugFilters.ShallDebugLocation(workLocation.Loc) && WorkLocation.Loc.CurrentActivityStatus != null)
                    {
                        if (WorkLocation.Loc.Type == BaseLocation.LocationTypeEnum.Development)
                        {
                            Simulator._logger.InfoFormat("{0} STOP:{1}; (ID:{2}) arbetar på {3} (act:{6}{7}). Veh:{4}, {5}", Simulator.SimulationDate, TheVehicle.Name, ID, ((DevelopmentLocation)WorkLocation.Loc).ThisSection.OriginalName,
                                WorkLocation.Loc.CurrentActivityStatus.MasterVehiclesWorking, WorkLocation.Loc.CurrentActivityStatus.SlaveVehiclesWorking, WorkLocation.Loc.CurrentActivityStatus.TheActivity.ActivityName, WorkLocation.Loc.TransportDestination == null ? "" : "-Dest:" + WorkLocation.Loc.TransportDestination.Name);
                        }
                        else
                        {
                            Simulator._logger.InfoFormat("{0} STOP:{1}; (ID:{2}) arbetar på {3} (act:{6}{7}). Veh:{4}, {5}", Simulator.SimulationDate, TheVehicle.Name, ID, WorkLocation.Loc.Name,
                                WorkLocation.Loc.CurrentActivityStatus.MasterVehiclesWorking, WorkLocation.Loc.CurrentActivityStatus.SlaveVehiclesWorking, WorkLocation.Loc.CurrentActivityStatus.TheActivity.ActivityName, WorkLocation.Loc.TransportDestination == null ? "" : "-Dest:" + WorkLocation.Loc.TransportDestination.Name);      
                        }
                    }
                    // When the location holds a lock for this vehicle and the end date is not
                    // reached, the lock is kept only while the location is still on the activity
                    // and round this vehicle worked. Otherwise it is removed from the vehicle's
                    // own lock list.
                    if (WorkLocation.Loc.LockList.LockedForSpecificVehicleExist && WorkLocation.Loc.LockList.HasLock(this, LockInfo.LockTypeEnum.LockedToSpecificVehicle, false) && !EndDateReached)
                    {
                        if (LastActivityDone.ActivityStatus != workLocation.Loc.CurrentActivityStatus || LastActivityDone.DoneAtRound != workLocation.Loc.CurrentWorkCyclesDone)
                        {
                            // The location's lock is released only if the vehicle holds neither a
                            // Reserved nor a LockedToSpecificVehicle lock on it.
                            if (!LockList.HasLock(workLocation, new[] { LockInfo.LockTypeEnum.Reserved, LockInfo.LockTypeEnum.LockedToSpecificVehicle }))
                            {
                                workLocation.Loc.LockList.RemoveLock(this, LockInfo.LockTypeEnum.LockedToSpecificVehicle, false);
                            }
                        }
                        else
                        {
                            // The lock is added again as MasterLockAnySlave, and FinishCurrentWork
                            // is cleared, so the vehicle stays bound to the unfinished activity.
                            WorkLocation.Loc.LockList.AddLock(this, workLocation, LockInfo.LockTypeEnum.LockedToSpecificVehicle, LockInfo.LockSubTypeEnum.MasterLockAnySlave, false);
                            FinishCurrentWork = false;
                        }
                    }
                    else
                    {
                        LockList.RemoveLock(this, LockInfo.LockTypeEnum.LockedToSpecificVehicle, false);
                    }
                    //Statistik
                    WorkLocation.Loc.AddWorkTimePerTypeStatistics((int)TheVehicle.Type, SimCore.Scheduler.scheduler().CurrentTime() - StatisticStartWorkTimeAtLocation);
                    // Per-type time is counted from the start of this pass, while the vehicle's
                    // own statistics count from LastStatisticsTime.
                    AddWorkTimeStatisticsForCurrentWorkLocation(Simulator.Instance.CurrentSimulationTime - LastStatisticsTime);
                    PerformAfterWork();

                    if ((Simulator.SimulationDebugLevel != 0 && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.PM) != 0) && Simulator.DebugFilters.ShallDebugVehicle(this))
                    {
                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} STOP. Total work time:{2}", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, (Simulator.Instance.CurrentSimulationTime - LastStatisticsTime) / 3600);
                    }
                }
            }

                //The last is to support sequence statistics.
                if (Simulator.Instance.Settings.CollectVehicleSequenceStatistics)
                {
                    // An entry with the same state that ended at LastStatisticsTime is extended
                    // instead of adding a new one. For example, a Work entry ending at 3600 s,
                    // with LastStatisticsTime 3600 and now 5400, becomes 3600 to 5400.
                    if (TheVehicle.StatisticsVehicleStates.Count > 0 &&
                        TheVehicle.StatisticsVehicleStates[TheVehicle.StatisticsVehicleStates.Count - 1].Type == this.State &&
                        TheVehicle.StatisticsVehicleStates[TheVehicle.StatisticsVehicleStates.Count - 1].EndTime == LastStatisticsTime)
                    {
                        TheVehicle.StatisticsVehicleStates[TheVehicle.StatisticsVehicleStates.Count - 1].EndTime = Simulator.Instance.CurrentSimulationTime;
                    }
                    else
                    {
                        // Otherwise a new interval from LastStatisticsTime to now is added.
                        SyvoLia.Baseclasses.VehicleStatisticStateInfo info = new SyvoLia.Baseclasses.VehicleStatisticStateInfo(LastStatisticsTime, Simulator.Instance.CurrentSimulationTime, state);
                        TheVehicle.StatisticsVehicleStates.Add(info);
                    }
                }
        }
        #endregion

        #region BoulderHandling

        /// <summary>
        /// Sends the vehicle to BoulderLocation and works on the boulder there, queuing
        /// BoulderHandling again until the boulder is gone or the area is free. With no boulder
        /// location, only the shared flags are reset.
        /// </summary>
        private void PerformBoulderHandlingLogic()
        {
            //When a vehicle is prepared (mobilized) there is a state change to busy which also handle non available logic.
            //This code ensures that the status is Busy.
            if (BoulderLocation != null)
            {
                Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.Busy, 0);
                //Preparation
                double travelStartTime = Simulator.Instance.CurrentSimulationTime;
                if (SubState != SyvoLia.Baseclasses.VehicleSubStateEnum.NonLocationSpecificWorkActivity)
                {
                    ChangeSubState(SyvoLia.Baseclasses.VehicleSubStateEnum.NonLocationSpecificWorkActivity);
                }
                //Invalidating the work at location is required 
                if (WorkLocation != null)
                {
                    // The work location's activity is invalidated with this vehicle's ID, so the
                    // location does not count this vehicle as working while it handles the
                    // boulder.
                    WorkLocation.Loc.CheckAndInvalidateActivity(WorkLocation.Activity, ID);
                }
                if (this.CurrentLocation != BoulderLocation)
                {
                    Travel(BoulderLocation, null, false);                    
                    SyvoLia.Baseclasses.ObjectStateEnum nextState = GetNextState();
                    // Here only NotAvailable lets handling continue after travel; any other queued
                    // state takes over.
                    if (nextState != SyvoLia.Baseclasses.ObjectStateEnum.NotAvailable)
                    {
                        return;
                    }
                }            
                // In a blocked area, the vehicle becomes ReadyForWork and waits in IdleOL.
                // BoulderHandling is then queued again so it retries once it is released.
                if (Simulator.Instance.Layout.IsAreaBlocked(boulderLocation.Area))
                {
                    ChangeState(SyvoLia.Baseclasses.ObjectStateEnum.ReadyForWork);
                    IdleOL.Wait(this);
                    SetNextState(SyvoLia.Baseclasses.ObjectStateEnum.BoulderHandling);
                }
                else
                {
                    // The remaining time on the boulder is capped at 300.0 before Start2Fix runs.
                    if (BoulderLocation.BoulderStatus.Time2Fix > 300.0)
                    {
                        BoulderLocation.BoulderStatus.Time2Fix = 300.0;
                    }
                    BoulderLocation.BoulderStatus.Start2Fix(this);
                    SyvoLia.Baseclasses.WorkAtLocationInfo WorkInfo;
                    // Development locations keep boulder time per section in
                    // CurrentWorkTimeAtSections, creating the entry on first use. Other locations
                    // add to the vehicle-level statistic only when
                    // WorkTimeAtLocationsStatisticEnable is set.
                    switch (BoulderLocation.Type)
                    {
                        case BaseLocation.LocationTypeEnum.Development:
                            WorkInfo = CurrentWorkTimeAtSections.Find(((DevelopmentLocation)BoulderLocation).ThisSection.ID, SyvoLia.Baseclasses.WorkAtLocationInfo.WorkTypeEnum.Boulder);
                            if (WorkInfo == null)
                            {
                                WorkInfo = new SyvoLia.Baseclasses.WorkAtLocationInfo(((DevelopmentLocation)BoulderLocation).ThisSection.ID, ((DevelopmentLocation)BoulderLocation).ThisSection.Area, SyvoLia.Baseclasses.WorkAtLocationInfo.WorkTypeEnum.Boulder);
                                CurrentWorkTimeAtSections.Add(WorkInfo);
                            }
                            WorkInfo.WorkTime += Simulator.Instance.CurrentSimulationTime - travelStartTime;
                            break;
                        default:
                            if (TheVehicle.WorkTimeAtLocationsStatisticEnable)
                            {
                                TheVehicle.WorkTimeAtLocations.AddTime(BoulderLocation.ID, BoulderLocation.Area, SyvoLia.Baseclasses.WorkAtLocationInfo.WorkTypeEnum.Boulder, Simulator.Instance.CurrentSimulationTime - travelStartTime); 
                            }
                            break;
                    }
                    // Once the boulder is gone, the assigned process is released and
                    // BoulderLocation cleared; otherwise BoulderHandling is queued to continue on
                    // the next pass.
                    if (!BoulderLocation.BoulderStatus.HasBoulder)
                    {
                        if ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.BoulderHandling) != 0 && Simulator.DebugFilters.ShallDebugVehicle(this))
                        {
                            Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} completed boulder handling at {2}; Total time for boulder handling:{3}h", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, boulderLocation.Name, TheVehicle.Statistics[(int)SyvoLia.Baseclasses.ObjectStateEnum.BoulderHandling] / 3600);
                        }
                        BoulderLocation.BoulderStatus.ReleaseAssignedFixProcess();
                        BoulderLocation = null;
                    }
                    else
                    {
                        NextState.Add(SyvoLia.Baseclasses.ObjectStateEnum.BoulderHandling);
                    }
                }
            }
            // Both shared flags are reset on every path that reaches the end, including when
            // BoulderLocation is null.
            ReleaseLocationLock = false;
            lastActivityDone = null;
        }
        
        #endregion
    }
    #endregion
}
