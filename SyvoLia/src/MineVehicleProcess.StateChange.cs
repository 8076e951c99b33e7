/*
 * Drives a mine vehicle's simulated state changes: the not-available period, closing out a work
 * activity, per-location work-time statistics, and checked transitions between vehicle states.
 * PerformNotAvailable frees what the vehicle holds (traffic section, boulder, location lock,
 * reservations, unfinished work), ties haul trucks to excavators that are down, and waits out the
 * period. On the way back it charges the time spent down against outstanding repair and
 * preventive-maintenance time, then picks the next state. PerformAfterWork calls
 * PerformActivitySwitchLogic when DoActivitySwitchTime is set. ChangeState checks each requested
 * state against the current one, does the side effects on idle lists, repairs and activities, and
 * queues the result with SetNextState. The methods share NextState, OldState, WorkLocation,
 * lastActivityDone, NonAvailablePending and CurrentShiftStatus.
 */
#pragma warning disable 219

namespace SyvoLia.Baseclasses
{
	using System;
	using System.Collections.Generic;
    using System.Linq;
	using SimCore;
	using SyvoLia.Baseclasses;
	using Troschuetz.Random;
    using log4net;
    using System.Diagnostics;
 
    public partial class MineVehicleProcess : CProcess, I3DObject, IResourceUser
    {
        /// <summary>
        /// Handle the event when the vehicle is performing state Not Available
        /// </summary>
        /// <returns>A boolean that indicates wether the process shall immediately activate again. This will only occur if the date for leaving current shift area has been exceeded</returns>
        protected virtual bool PerformNotAvailable()
        {
            double notAvailableTime = Simulator.Instance.CurrentSimulationTime;

            // Logs only when some debug level is set, its NonAvailable bit is on, and the debug
            // filter accepts this vehicle. The same test guards the closing message further down.
            if ((Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None)
                && ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.NonAvailable) != 0) && (Simulator.DebugFilters.ShallDebugVehicle(this)))
            {
                Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} is non-available.", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name);
            }

            // The truck manager is told about the state change before any resources are released
            // below.
            Simulator.Instance.TruckManager.VehicleNonAvailableStateChanged(this);

            ReleaseSectionForTrafficMode();

            // The boulder's fix assignment is handed back and the reference cleared, so it cannot
            // be released a second time from this process.
            if (BoulderLocation != null)
            {
                BoulderLocation.BoulderStatus.ReleaseAssignedFixProcess();
                BoulderLocation = null;
            }

            // Only changes the sub state when it differs, so an already matching vehicle sees no
            // extra change.
            if (SubState != VehicleSubStateEnum.not_in_trafficmode)
            {
                ChangeSubState(VehicleSubStateEnum.not_in_trafficmode);
            }

            // Saftey check for associated vehicles
            if (TheVehicle.Type == SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.HaulTruck)
            {
                // First pass: checks whether any excavator already lists this truck's ID in its
                // NotAvailableDependency group. The loop breaks there, leaving i below the vehicle
                // count.
                bool thereExitsOtherHaulTrucksToGo = false;
                int i;
                for (i = 0; i < Simulator.Instance.Vehicles.Count; i++)
                {
                    // Only excavators count here, and a null dependency group is skipped before
                    // Contains is called on it.
                    if ((Simulator.Instance.Vehicles[i].TheVehicle.Type == SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.Excavator)
                        && (Simulator.Instance.Vehicles[i].NotAvailableDependency != null)
                        && (Simulator.Instance.Vehicles[i].NotAvailableDependency.Contains(this.ID)))
                    {
                        thereExitsOtherHaulTrucksToGo = true;
                        break;
                    }
                }

                // Second pass, only when no excavator lists the truck: i is reset and the truck is
                // attached to the first excavator that is Unavailable and has no group yet.
                if (!thereExitsOtherHaulTrucksToGo)
                {
                    // Loop through all excavators until an unavailable excavator without dependency is found...
                    for (i = 0; i < Simulator.Instance.Vehicles.Count; i++)
                    {
                        if ((Simulator.Instance.Vehicles[i].TheVehicle.Type == SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.Excavator)
                            && (Simulator.Instance.Vehicles[i].State == ObjectStateEnum.Unavailable)
                            && (Simulator.Instance.Vehicles[i].NotAvailableDependency == null))
                        {
                            // Found such an excavator... Create a new NotAvailableDependency for it,
                            // so that this vehicle will go down as soon as possible
                            Simulator.Instance.Vehicles[i].NotAvailableDependency = new IDGroupList(IDGroupList.GroupTypeEnum.NotAvailable);
                            // The new group holds just this truck's ID, so the excavator's later
                            // ReleaseNotAvailableVehicles call covers it.
                            Simulator.Instance.Vehicles[i].NotAvailableDependency.Add(this.ID);
                            break;
                        }
                    }
                }

                // Check that the current vehicle can go down directly - otherwise
                // it should wait until the associated excavator has trucked the last bucket load
                if (i >= Simulator.Instance.Vehicles.Count)
                {
                    // i equals the vehicle count only when neither loop broke, meaning no
                    // excavator listed the truck and none could take it. In that case the pending
                    // flag is cleared and the method returns true at once, skipping the whole
                    // wait. Non-truck vehicles never reach this check.
                    NonAvailablePending = false;
                    return true;
                }
            }


            // This must be done before the information about the shiftschedule is not available
            if (ShiftSchedule != null && CurrentShiftStatus.BreakStartTime >= 0.0)
            {
                // ASSUMPTION: There where no working period
                CurrentShiftStatus.AccumulatedBreakTime += Simulator.Instance.CurrentSimulationTime - CurrentShiftStatus.LastEvent.EventTime;
            }

            // The location lock is cleared only when this process holds it; a lock held by another
            // vehicle is left alone.
            if (this.WorkLocation != null && this.WorkLocation.Loc.LockedBy == this)
            {
                this.WorkLocation.Loc.LockedBy = null;
            }

            // The vehicle is reported to the truck manager as Busy, with 0.0 as the third
            // argument.
            Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.Busy, 0.0);

            // Drops the vehicle's reservations, with null as the argument, before the wait starts.
            ClearReservation(null);

            // Runs only when Work is still queued in NextState and the location's current activity
            // has the same type as the last one done here. In that case the interrupted activity's
            // cycle count is invalidated for this ID and the work cancelled, so the location does
            // not stay bound to this vehicle.
            if (WorkLocation != null
                && this.NextState.Contains(ObjectStateEnum.Work)
                && this.lastActivityDone != null
                && WorkLocation.Loc.CurrentActivityStatus.TheActivity.Type == lastActivityDone.ActivityStatus.TheActivity.Type)
            {
                // the work was not finished so I must reset the information about
                // how many cycles has been performed on the current activity status
                WorkLocation.Loc.CheckAndInvalidateActivity(null, this.ID);
                // this is done here to make the vehicle COMPLETELY independend
                WorkLocation.Loc.CancelWork();
            }

            // Wait for opportunity to go unavailable ...
            this.LongPauseLength = true;

            // With no GeneralAvailabilityLogic the process just waits in WaitOL until something
            // releases it. Otherwise StartNotAvailable runs the down period, with false when
            // advanced general availability is enabled and true when it is not.
            if (GeneralAvailabilityLogic == null)
            {
                // if no general availability ... wait merely when to be put unavailable ...
                WaitOL.Wait(this);
            }
            else
            {
                // this code shall instead handle general availability
                if (TheVehicle.AdvancedGeneralAvailabilityData != null && TheVehicle.AdvancedGeneralAvailabilityData.Enable)
                {
                    GeneralAvailabilityLogic.StartNotAvailable(this, false);
                }
                else
                    GeneralAvailabilityLogic.StartNotAvailable(this, true);

                // An excavator that went down with a dependency group now releases the trucks tied
                // to it, passing whether it is available again.
                if (NotAvailableDependency != null)
                    NotAvailableDependency.ReleaseNotAvailableVehicles(GeneralAvailabilityLogic.IsAvailable);
            }

            if ((Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None)
                && ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.NonAvailable) != 0)  && (Simulator.DebugFilters.ShallDebugVehicle(this)))
            {
                // The closing log reports IsAvailable as false when there is no general
                // availability logic at all.
                Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} has ended non-available. IsAvailable:{2}", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, GeneralAvailabilityLogic != null && GeneralAvailabilityLogic.IsAvailable);
            }

            // Dummy is only a placeholder; both branches below replace it with GetNextState.
            ObjectStateEnum nextState = ObjectStateEnum.Dummy;
            if (GeneralAvailabilityLogic != null && GeneralAvailabilityLogic.IsAvailable)
            {
                // Back in service, so no down period is pending any more.
                NonAvailablePending = false;

                // Later code reads the result to decide on a preventive-maintenance switch and to
                // stamp the break start time.
                nextState = GetNextState(false); // have to be here BEFORE newStateToSet has been changed (which might happen in GetNextState)
                if (TheVehicle.AdvancedGeneralAvailabilityData != null
                    && TheVehicle.AdvancedGeneralAvailabilityData.Enable)
                {
                    // A fresh availability period starts only in advanced mode, from the current
                    // general availability value.
                    GeneralAvailabilityLogic.StartNewPeriod(AdvancedGeneralAvailabilityProcess.GetCurrentGeneralAvailability());
                }
                // From here on notAvailableTime is a duration, not a time stamp.
                notAvailableTime = Simulator.Instance.CurrentSimulationTime - notAvailableTime;

                bool mechanicalBroke = false;
                bool willBreak = false;
                // Time spent down counts as repair time: the negative duration is passed to
                // AddExtraRepairTime. Only if IsBroken still holds afterwards is the vehicle
                // marked to break again. For example, 60 time units down passes -60.
                if (mechanicalAvailabilityProcess != null && mechanicalAvailabilityProcess.IsBroken)
                {
                    mechanicalAvailabilityProcess.AddExtraRepairTime(-notAvailableTime);
                    if (mechanicalAvailabilityProcess.IsBroken)
                    {
                        willBreak = true;
                        mechanicalBroke = true;
                    }
                }
                // The micro breakdown gets the same reduction, but it sets willBreak only when the
                // mechanical one has not already done so. mechanicalBroke is set only by the
                // mechanical check.
                if (microAvailabilityProcess != null && microAvailabilityProcess.IsBroken)
                {
                    microAvailabilityProcess.AddExtraRepairTime(-notAvailableTime);
                    if (microAvailabilityProcess.IsBroken && !mechanicalBroke)
                    {
                        willBreak = true;
                    }
                }

                // Broken is queued at most once. When neither breakdown remains, a stale Broken is
                // removed from NextState, and an OldState of Broken is reset to Dummy so it is not
                // resumed.
                if (willBreak && !NextState.Contains(ObjectStateEnum.Broken))
                {
                    SetNextState(ObjectStateEnum.Broken);
                }
                else if (!willBreak)
                {
                    if (NextState.Contains(ObjectStateEnum.Broken))
                        NextState.Remove(ObjectStateEnum.Broken);
                    if (OldState == ObjectStateEnum.Broken)
                        OldState = ObjectStateEnum.Dummy;
                }

                //Decrement the available time for a physical PM
                if (PMscheduleProcess != null && PMscheduleProcess.TimeToDoPM > 0)
                {
                    // Time spent down also counts toward the pending maintenance. Maintenance is
                    // queued only if undone PM time remains, it is not already in NextState, the
                    // next state is Break or Lunch, and OldState is not already PM. Otherwise an
                    // OldState of PM is reset.
                    PMscheduleProcess.AddTimeToPerformPM(-notAvailableTime);
                    if (PMscheduleProcess.TotalTimeForAllUndonePM > 0   //  effective shift schedule for PM
                        && !NextState.Contains(ObjectStateEnum.Preventive_Maintenance))
                    {
                        if ((nextState == ObjectStateEnum.Break || nextState == ObjectStateEnum.Lunch)
                            && OldState != ObjectStateEnum.Preventive_Maintenance)
                        {
                            SetNextState(ObjectStateEnum.Preventive_Maintenance);
                        }
                    }
                    else if (OldState == ObjectStateEnum.Preventive_Maintenance)
                        OldState = ObjectStateEnum.Dummy;
                }
            }
            else
            {
                // Still not available (no logic, or IsAvailable false): only the next state is
                // fetched, and repair and maintenance times are left unchanged.
                nextState = GetNextState(false);
            }

            if (ShiftSchedule != null)
            {
                if (nextState == ObjectStateEnum.Break || nextState == ObjectStateEnum.Lunch)
                {
                    // The break clock starts now when the vehicle goes straight into a break or
                    // lunch.
                    CurrentShiftStatus.BreakStartTime = Simulator.Instance.CurrentSimulationTime;
                }
                // Time since the last statistics point is taken off the accumulated break time,
                // clamped at zero. For example, 50 accumulated minus an interval of 80 gives 0,
                // not -30.
                double timeInterval = Simulator.Instance.CurrentSimulationTime - LastStatisticsTime;
                CurrentShiftStatus.AccumulatedBreakTime -= timeInterval;
                if (CurrentShiftStatus.AccumulatedBreakTime < 0.0)
                {
                    CurrentShiftStatus.AccumulatedBreakTime = 0;
                }
            }

            if (TheVehicle.Type == SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.Excavator)
            {
                // An excavator drops its dependency group after its period, so a later truck's
                // second pass can attach to it again.
                this.NotAvailableDependency = null;
            }

            // After the end date the process shall activate again at once, so the caller's
            // end-date check can end it.
            if (EndDateReached)
            {
                return true;
            }

            return false;

        }


        /// <summary>
        /// Closes out a work step. The location's precalculated work time is removed when the last
        /// activity has finished, and either its phase is done or the location's cycle count has
        /// moved past the round it was done in. Then the activity switch runs if it is flagged.
        /// Once the end date is reached, WorkLocation is cleared when there is no last activity or
        /// its phase is done.
        /// </summary>
        protected virtual void PerformAfterWork()
        {
            if (this.LastActivityDone != null)
            {
                if (this.LastActivityDone.ActivityStatus.PhaseDone || (workLocation != null && this.LastActivityDone.DoneAtRound != WorkLocation.Loc.CurrentWorkCyclesDone))
                {
                    if (this.LastActivityDone.ActivityStatus.ActivityFinished && PrecalculatedWorkTimes != null)
                    {
                        // Entries are keyed by the location's ID.
                        PrecalculatedWorkTimes.Remove(WorkLocation.Loc.ID);
                    }
                }
            }

            if (DoActivitySwitchTime)
            {
                PerformActivitySwitchLogic();
            }

            if (EndDateReached)
            {
                if (lastActivityDone == null || lastActivityDone.ActivityStatus.PhaseDone)
                {
                    this.WorkLocation = null;
                }
            }

        }

        /// <summary>
        /// Has two paths. An available vehicle that is not going on break holds the activity-switch
        /// time under a lock. A vehicle that is or will be unavailable, or on break, only reports
        /// the activity as done.
        /// </summary>
        protected void PerformActivitySwitchLogic()
        {

            if (!IsOrShallBeUnavailable && !IsOrShallBeOnBreak)
            {
                // Locks the location with LockAndRemoved for the length of the switch. The
                // matching RemoveLock at the end of this branch undoes it after ActivityDone.
                this.workLocation.Loc.LockList.AddLock(this, this.workLocation.Loc, 
                    LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.Any);
                this.ChangeState(ObjectStateEnum.WorkAfterPreviousLocation);

                // The location is taken off the simulator's work list only if no cycle has been
                // done since this activity and the activity type is still the same.
                if (workLocation.Loc.CurrentWorkCyclesDone == lastActivityDone.DoneAtRound 
                    && workLocation.Loc.CurrentActivityStatus.TheActivity.Type == lastActivityDone.ActivityStatus.TheActivity.Type)
                {
                    // this is done here to make the vehicle COMPLETELY independend
                    Simulator.Instance.Works.RemoveLocation(workLocation.Loc, workLocation.Activity);
                }
                // itemp marks the time before Hold, so the switch time is added to WorkTime. When
                // activitySwitchTime is zero or negative, Hold is skipped and 0 is added.
                double itemp = Simulator.Instance.CurrentSimulationTime;
                if (this.activitySwitchTime > 0)
                {
                    this.Hold(activitySwitchTime);
                }
                // Reset so the next switch does not reuse this value.
                this.activitySwitchTime = 0.0;

                this.TheVehicle.WorkTime += Simulator.Instance.CurrentSimulationTime - itemp;
                
                // The second argument is true unless the master vehicle is a Supervisor.
                workLocation.Loc.ActivityDone(this, this.TheVehicle.MasterVehicle != ObjectTypeEnum.Supervisor, ID, lastActivityDone.ActivityStatus);
                if (lastActivityDone.ActivityStatus.ActivityFinished)
                {
                    // A finished activity puts preparation back to Undone, so the next activity
                    // starts from preparation.
                    this.PreparationState = PreparationStateEnum.Undone;
                }
                this.workLocation.Loc.LockList.RemoveLock(workLocation.Loc, LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.Any, false);
                
            }
            else
            {
                // THE BOULDER FIXING AND GENERAL UNAVAILABILITY ARE DONE AT START OF ARRIVED AT WORKLOCATION,
                // OTHERWISE A TRUCK MUST ARRIVE BEFORE THEY ARE MADE (come here!)..
                if (workLocation.Loc.CurrentWorkCyclesDone == lastActivityDone.DoneAtRound)
                {
                    // No switch time is held on this path. If no cycle has happened since this
                    // activity, it is invalidated for this ID before being reported done.
                    workLocation.Loc.CheckAndInvalidateActivity(lastActivityDone.ActivityStatus, ID);
                }
                workLocation.Loc.ActivityDone(this, this.TheVehicle.MasterVehicle != ObjectTypeEnum.Supervisor, ID, lastActivityDone.ActivityStatus);
                if (lastActivityDone.ActivityStatus.ActivityFinished)
                {
                    this.PreparationState = PreparationStateEnum.Undone;
                }
            }


            // Cleared on both paths, so PerformAfterWork does not run the switch twice.
            this.DoActivitySwitchTime = false;
        }

        // Everything has to be processed..., even if it is time 0. This in order to keep track of breakdown for work cycles and such 
        // temporary function to keep track of work at the current work station...
        private void AddWorkTimeStatisticsForCurrentWorkLocation(double time)
        {
            WorkAtLocationInfo wali;
            // Development locations add to CurrentWorkTimeAtSections, keyed by the section ID.
            // Other locations add time only when the vehicle's location statistics are enabled.
            // Each list uses find-or-add, so there is one OperationTime entry per ID: calls with 5
            // and then 7 leave a single entry holding 12.
            switch (WorkLocation.Loc.Type)
            {
                case BaseLocation.LocationTypeEnum.Development:

                    wali = CurrentWorkTimeAtSections.Find(((DevelopmentLocation)WorkLocation.Loc).ThisSection.ID, WorkAtLocationInfo.WorkTypeEnum.OperationTime);
                    if (wali == null)
                    {
                        wali = new WorkAtLocationInfo(((DevelopmentLocation)WorkLocation.Loc).ThisSection.ID, ((DevelopmentLocation)WorkLocation.Loc).ThisSection.Area, WorkAtLocationInfo.WorkTypeEnum.OperationTime);
                        CurrentWorkTimeAtSections.Add(wali);
                    }

                    wali.WorkTime += time;

                    break;
                default:
                    if (TheVehicle.WorkTimeAtLocationsStatisticEnable)
                    {
                        // Besides the vehicle's totals, the process keeps its own
                        // CurrentWorkTimeAtLocations list for the same location.
                        TheVehicle.WorkTimeAtLocations.AddTime(this.WorkLocation.Loc.ID, this.WorkLocation.Loc.Area, WorkAtLocationInfo.WorkTypeEnum.OperationTime, time);

                        wali = CurrentWorkTimeAtLocations.Find(WorkLocation.Loc.ID, WorkAtLocationInfo.WorkTypeEnum.OperationTime);
                        if (wali == null)
                        {
                            wali = new WorkAtLocationInfo(WorkLocation.Loc.ID, WorkLocation.Loc.Area, WorkAtLocationInfo.WorkTypeEnum.OperationTime);
                            CurrentWorkTimeAtLocations.Add(wali);
                        }

                        wali.WorkTime += time;
                    }
                    break;
            }

        }
        /// <summary>
        /// Checks that newState may follow the current state, does the side effects the transition
        /// needs, and usually queues the result through SetNextState rather than setting State. The
        /// same state with assignStateDirectly goes to the one-argument ChangeState and returns.
        /// The same state without that flag is checked through the switch like any other
        /// transition.
        /// </summary>
        internal void ChangeState(ObjectStateEnum newState, bool assignStateDirectly)
        {
            ObjectStateEnum currentState = this.State;
            if (currentState == newState)
            {
                if (assignStateDirectly)
                {
                    ChangeState(newState);
                    return;
                }
            }

            // Leaving Work sets LongPauseLength; going to Idle turns it off again. Any other
            // current state clears NotWorking.
            if (currentState == ObjectStateEnum.Work)
            {
                this.LongPauseLength = true;
            }
            else
            {
                this.NotWorking = false;
            }

            switch (newState)
            {
                // Waiting at the face is only allowed out of Work; any other current state throws.
                case ObjectStateEnum.WaitAtWorkFace:
                    if (currentState != ObjectStateEnum.Work)
                        throw new Exception("New state cannot be WAIT AT FACE when the vehicle is not in WORK!");
                    break;
                case ObjectStateEnum.Work:
                case ObjectStateEnum.WorkAfterPreviousLocation:
                    switch (currentState)
                    {
                        case ObjectStateEnum.Idle:
                            // The idle list is reordered only when something is waiting on it.
                            if (this.IdleOL.Current > 0)
                            {
                                // make sure that no idle trucks are left out in the
                                // cold for the next round (e.g. wait at work location in unlimited waitlist?)
                                this.IdleOL.Order();
                            }
                            this.WorkAssignedWhenIdle = true;
                            SetNextState(ObjectStateEnum.Work);
                            break;
                        case ObjectStateEnum.Boulder:
                            // Going back to work from Boulder throws while the location still has
                            // a boulder.
                            if (WorkLocation.Loc.BoulderStatus.HasBoulder)
                                throw new Exception("New state cannot be work when the vehicle is still fixing boulder!");
                            SetNextState(ObjectStateEnum.Work);
                            break;
                        case ObjectStateEnum.Break:
                        case ObjectStateEnum.Lunch:
                        case ObjectStateEnum.Broken:
                            // From Broken, work is refused while mechanical repair time is still
                            // left. From Break or Lunch, the idle list is reordered instead.
                            if (currentState == ObjectStateEnum.Broken)
                            {
                                if (MechanicalAvailabilityProcess != null && MechanicalAvailabilityProcess.Time4Repair > 0)
                                {
                                    throw new Exception("New state cannot be WORK when the vehicle is still BROKEN!");
                                }
                            }
                            else
                            {
                                IdleOL.Order();
                            }
                            SetNextState(ObjectStateEnum.Work);
                            break;
                        case ObjectStateEnum.Dummy:
                        case ObjectStateEnum.Work:
                        case ObjectStateEnum.TendAndRepair:
                        case ObjectStateEnum.Preventive_Maintenance:
                        case ObjectStateEnum.WorkAfterPreviousLocation:
                        case ObjectStateEnum.WaitAtWorkFace:
                            SetNextState(ObjectStateEnum.Work);
                            break;
                        // For example, Unavailable or IdleForced to Work throws here.
                        default:
                            throw new Exception("New vehicle state cannot be WORK when Current state is " + currentState.ToString());
                    }
                    break;
                case ObjectStateEnum.Break:
                case ObjectStateEnum.Lunch:
                    // A break or lunch first drops reservations, then stops whatever the current
                    // state is doing.
                    this.ClearReservation(null);
                    switch (currentState)
                    {
                        case ObjectStateEnum.Idle:
                        case ObjectStateEnum.IdleForced:
                            IdleOL.Order();
                            break;
                        case ObjectStateEnum.Unavailable:
                            // From Unavailable, only Lunch pauses general availability; Break does
                            // not.
                            if (GeneralAvailabilityLogic != null && newState == ObjectStateEnum.Lunch)
                                GeneralAvailabilityLogic.Pause();
                            break;
                        case ObjectStateEnum.Work:
                        case ObjectStateEnum.WorkAfterPreviousLocation:
                            // OnlyIfPossible lets the activity continue if it cannot be stopped
                            // now.
                            this.StopActivity(false, StopActivityMethodEnum.OnlyIfPossible);
                            break;
                        case ObjectStateEnum.WaitAtWorkFace:
                            StopActivity(false, StopActivityMethodEnum.OnlyIfPossible);
                            break;
                        case ObjectStateEnum.WaitForLocationPrecheck:
                            // Let out of the location's precheck wait, the vehicle puts the precheck
                            // back on the work list and takes it up again after the break.
                            WorkLocation.Loc.EndWaitForPrecheckActivity(this);
                            break;
                        case ObjectStateEnum.Broken:
                        case ObjectStateEnum.BrokenAwaitTending:
                            // Repairs that run on their own shift schedule are not stopped, so
                            // they go on through the break.
                            if (MechanicalAvailabilityProcess != null && MechanicalAvailabilityProcess.IsBroken && !MechanicalAvailabilityProcess.IsRepairDoneUsingOwnShiftSchedule)
                            {
                                MechanicalAvailabilityProcess.StopRepair();
                            }
                            if (microAvailabilityProcess != null && microAvailabilityProcess.IsBroken && !microAvailabilityProcess.IsRepairDoneUsingOwnShiftSchedule)
                            {
                                microAvailabilityProcess.StopRepair();
                            }
                            break;
                        case ObjectStateEnum.Boulder:
                            BoulderLocation.BoulderStatus.Stop2Fix();
                            break;
                        case ObjectStateEnum.Preventive_Maintenance:
                            PMscheduleProcess.Stop2DoPM();
                            break;
                        case ObjectStateEnum.Break:
                        case ObjectStateEnum.Lunch:
                            // AVAILABILITY
                            IdleOL.Order(); // when a vehicle has state idle it is a possibility for partner!
                            break;
                        case ObjectStateEnum.TendAndRepair:
                            if (TheVehicle.Type == SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.HaulTruck)
                            {
                                // AVAILABILITY
                                IdleOL.Order();
                            }
                            break;
                        case ObjectStateEnum.Dummy:
                        case ObjectStateEnum.Terminated:
                            break;
                        default:
                            throw new Exception(string.Format("New vehicle state cannot be {0} when Current state is {1}", newState, currentState.ToString()));
                    }
                    SetNextState(newState);
                    // The break start time and LastBreakState are stamped for every break or lunch
                    // except going from Unavailable to Break.
                    if (currentState != ObjectStateEnum.Unavailable || newState != ObjectStateEnum.Break)
                    {
                        CurrentShiftStatus.BreakStartTime = SimCore.Scheduler.scheduler().CurrentTime();
                        this.LastBreakState = newState;
                    }
                    break;
                case ObjectStateEnum.Idle:
                    switch (currentState)
                    {
                        case ObjectStateEnum.Break:
                        case ObjectStateEnum.Lunch:
                            // AVAILABILITY
                            IdleOL.Order();
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.Work:
                        case ObjectStateEnum.WorkAfterPreviousLocation:
                            // Turns off the LongPauseLength that was set above on leaving Work.
                            LongPauseLength = false;
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.Preventive_Maintenance:
                            // From maintenance, an Idle request is accepted but nothing is queued.
                            break;
                        case ObjectStateEnum.Broken:
                            // Broken can go to Idle only when its repair runs on its own shift
                            // schedule.
                            if (!IsRepairDoneUsingOwnShiftSchedule)
                                throw new Exception(string.Format("New vehicle state cannot be {0} when Current state is {1}", newState, currentState.ToString()));
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.Dummy:
                        case ObjectStateEnum.Terminated:
                        case ObjectStateEnum.Idle:
                        case ObjectStateEnum.Unavailable:
                        case ObjectStateEnum.BrokenAwaitTending:
                            SetNextState(newState);
                            break;
                        default:
                            throw new Exception(string.Format("New vehicle state cannot be {0} when Current state is {1}", newState, currentState.ToString()));
                    }
                    break;
                case ObjectStateEnum.Broken:
                    this.ClearReservation(null);
                    switch (currentState)
                    {
                        case ObjectStateEnum.Break:
                        case ObjectStateEnum.Lunch:
                            IdleOL.Order();
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.Work:
                            StopActivityMethodEnum stopActivityMethod = StopActivityMethodEnum.OnlyIfPossible;
                            // The stop is forced only when the location allows interruption and
                            // this vehicle is first in its wait list. NotWorking then marks that
                            // the vehicle has stopped work.
                            if (WorkLocation.Loc.AllowInteruption
                                && WorkLocation.Loc.WaitList.Current > 0 
                                && WorkLocation.Loc.WaitList.First() == this)
                            {
                                stopActivityMethod = StopActivityMethodEnum.ForceStop;
                                this.NotWorking = true;
                            }
                            // The first argument is true when the vehicle is not to be repaired at
                            // the work location.
                            this.StopActivity(ShallBeRepairedAtWorkLocation == false, stopActivityMethod);
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.WorkAfterPreviousLocation:
                        case ObjectStateEnum.WaitAtWorkFace:
                            {
                                this.StopActivity(true, StopActivityMethodEnum.OnlyIfPossible);
                                SetNextState(newState);
                            }
                            break;
                        case ObjectStateEnum.TendAndRepair:
                            StopVehicleSpecificWork();
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.Broken:
                            // Broken can be queued again only while the sub state is not_active or
                            // travelling.
                            if (SubState != VehicleSubStateEnum.not_active && SubState != VehicleSubStateEnum.travelling)
                            {
                                throw new Exception(string.Format("New vehicle state cannot be {0} when Current state is {1} and vehicle is not travelling", newState, currentState.ToString()));
                            }
                            else
                            {
                                SetNextState(newState);
                            }
                            break;
                        case ObjectStateEnum.Unavailable:
                            SetNextState(newState);
                            break;
                        default:
                            throw new Exception(string.Format("New vehicle state cannot be {0} when Current state is {1}", newState, currentState.ToString()));
                    }
                    break;
                case ObjectStateEnum.Preventive_Maintenance:
                    ClearReservation(null);
                    switch (currentState)
                    {
                        case ObjectStateEnum.Idle:
                        case ObjectStateEnum.IdleForced:
                            IdleOL.Order();
                            this.SetNextState(newState);
                            break;
                        case ObjectStateEnum.Break:
                        case ObjectStateEnum.Lunch:
                            // The idle list is reordered only when the last shift event was a
                            // Break.
                            if (CurrentShiftStatus != null && CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.Break)
                            {
                                IdleOL.Order();
                            }
                            this.SetNextState(newState);
                            break;
                        case ObjectStateEnum.Work:
                            {
                                // The wait list is reordered when interruption is allowed, others
                                // are waiting, the activity does not have exactly two vehicles
                                // working, and this vehicle is not first in the list. For example,
                                // a working vehicle with its partner in second place does not
                                // trigger it.
                                if (WorkLocation.Loc.AllowInteruption
                                    && WorkLocation.Loc.WaitList.Current > 0
                                    && WorkLocation.Activity.VehiclesWorking != 2
                                    && WorkLocation.Loc.WaitList.First() != this)
                                    // this is to avoid a partner that works to not be able to interupt (partner is at second
                                    // position in queue if it has arrived but the other vehicle works)
                                {
                                    WorkLocation.Loc.WaitList.Order();
                                }

                                SetNextState(newState);
                            }
                            break;
                        case ObjectStateEnum.TendAndRepair:
                        case ObjectStateEnum.Broken:
                        case ObjectStateEnum.Preventive_Maintenance:
                        case ObjectStateEnum.Unavailable:
                        case ObjectStateEnum.WorkAfterPreviousLocation:
                        case ObjectStateEnum.WaitAtWorkFace:
                            SetNextState(newState);
                            break;
                        default:
                            throw new Exception(string.Format("New vehicle state cannot be {0} when Current state is {1}", newState, currentState.ToString()));
                    }
                    break;
                case ObjectStateEnum.Boulder:
                    this.ClearReservation(null);
                    switch (currentState)
                    {
                        case ObjectStateEnum.Break:
                        case ObjectStateEnum.Lunch:
                            IdleOL.Order();
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.Idle:
                            // Reorders the idle list, passing true, only when nothing is
                            // back-ordered on it.
                            if (IdleOL.BackOrder == 0)
                            // only if there is no one that want to go from the waitlist to fix boulder ...
                            {
                                // to make sure that there is a vehicle in idle list
                                IdleOL.Order(true);
                            }
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.Work:
                            SetNextState(newState);
                            break;
                        default:
                            throw new Exception(string.Format("New vehicle state cannot be {0} when Current state is {1}", newState, currentState.ToString()));
                    }
                    break;
                // Unavailable is not queued with SetNextState here; only NonAvailablePending is
                // set. Current states not listed fall through without an exception.
                case ObjectStateEnum.Unavailable:
                    switch (currentState)
                    {
                        case ObjectStateEnum.Idle:
                        case ObjectStateEnum.IdleForced:
                            this.IdleOL.Order();
                            break;
                        case ObjectStateEnum.Broken:
                        case ObjectStateEnum.BrokenAwaitTending:
                            // As for breaks, repairs on their own shift schedule keep running.
                            if (MechanicalAvailabilityProcess != null && MechanicalAvailabilityProcess.IsBroken && !MechanicalAvailabilityProcess.IsRepairDoneUsingOwnShiftSchedule)
                            {
                                MechanicalAvailabilityProcess.StopRepair();
                            }
                            if (microAvailabilityProcess != null && microAvailabilityProcess.IsBroken && !microAvailabilityProcess.IsRepairDoneUsingOwnShiftSchedule)
                            {
                                microAvailabilityProcess.StopRepair();
                            }
                            break;
                        case ObjectStateEnum.TendAndRepair:
                            StopVehicleSpecificWork();
                            break;
                        case ObjectStateEnum.Break:
                            break;
                        case ObjectStateEnum.Lunch:
                            break;
                        case ObjectStateEnum.Work:
                            break;
                        case ObjectStateEnum.Preventive_Maintenance:
                            break;
                        case ObjectStateEnum.Boulder:
                            break;
                    }
                    NonAvailablePending = true;
                    break;
                case ObjectStateEnum.TendAndRepair:
                    // Any current state is accepted; only Break and Lunch reorder the idle list.
                    switch (currentState)
                    {
                        case ObjectStateEnum.Break:
                        case ObjectStateEnum.Lunch:
                            // AVAILABILITY
                            IdleOL.Order();
                            break;
                        case ObjectStateEnum.Idle:
                            break;
                        case ObjectStateEnum.IdleForced:
                            break;
                        case ObjectStateEnum.Unavailable:
                            break;
                    }
                    SetNextState(newState);
                    break;
                case ObjectStateEnum.IdleForced:
                    // From Unavailable, Break or Lunch, the request is turned into plain Idle
                    // before it is queued.
                    switch (currentState)
                    {
                        case ObjectStateEnum.Idle:
                            IdleOL.Order();
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.Unavailable:
                            newState = ObjectStateEnum.Idle;
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.Break:
                        case ObjectStateEnum.Lunch:
                            newState = ObjectStateEnum.Idle;
                            this.IdleOL.Order();
                            SetNextState(newState);
                            break;
                        case ObjectStateEnum.Work:
                        case ObjectStateEnum.TendAndRepair:
                            SetNextState(newState);
                            break;
                        default:
                            throw new Exception(string.Format("New vehicle state cannot be {0} when Current state is {1}", newState, currentState.ToString()));
                    }
                    break;
                // Queued from any current state without a check.
                case ObjectStateEnum.VehicleSpecific:
                    SetNextState(newState);
                    break;
                // Any other requested state is ignored: nothing is queued and no exception is
                // thrown.
                default:
                    break;
            }

        }
    }

}
