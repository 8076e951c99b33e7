#region Using Directives
using System;
using System.Collections.Generic;
using System.Security;

using SyvoLia.Baseclasses;
using SimCore;

#endregion // Using Directives

namespace SyvoLia.Baseclasses
{
    ///<summary>
    /// Process class for mining vehicle that handles
    /// how a vehicle performs activities in the mine.
    ///</summary>
    public partial class MineVehicleProcess : CProcess, I3DObject, IResourceUser
    {
        #region Methods

        #region Vehicle Functions
        public virtual void PauseActivity()
        {
            // Pausing only applies to a vehicle that is currently working or fixing a boulder. Any
            // other call does nothing.
            if (workLocation != null && IsCurrentlyWorking)
            {
                if (PreparationState == PreparationStateEnum.Ongoing)
                {
                    // During preparation the process is reactivated before the activity is
                    // stopped.
                    ReActivate();

                    if (lastActivityDone != null
                        && workLocation.Loc.CurrentActivityStatus == LastActivityDone.ActivityStatus)
                    {
                        // The activity is stopped only when the location still shows the activity
                        // status this vehicle last worked on, so a status taken over by others is
                        // left running.
                        workLocation.Loc.StopActivity(false, ID, false);
                    }
                }
                else if (lastActivityDone != null
               && workLocation.Loc.CurrentActivityStatus == LastActivityDone.ActivityStatus)
                {
                    // this part is only in case of work request to a vehicle with slave dependency, as otherwise activty completion can never occur atm slave is done with work
                    if (VehicleLocks == null || !VehicleLocks.HasLocks)
                    {
                        workLocation.Loc.StopActivity(false, ID, false);
                    }
                }
                // The location is locked to this vehicle so that the paused work is kept for it to
                // resume.
                LockList.AddLock(this, workLocation, LockInfo.LockTypeEnum.LockedToSpecificVehicle, LockInfo.LockSubTypeEnum.Any, false);
            }
            else if (boulderLocation != null && this.State == ObjectStateEnum.SpecialWork)
            {
                boulderLocation.BoulderStatus.Stop2Fix();
            }
        }

        public void ResumeBoulderHandling()
        {
            // Resumes only a boulder job that was paused into the Waiting state.
            if (boulderLocation != null && this.State == ObjectStateEnum.Waiting)
            {
                IdleOL.Order();
            }
        }

        /// <summary>
        /// Picks the next state to perform from the queued NextState list, and may prune redundant
        /// entries from that list even when RemoveFromList is false. An empty list returns
        /// Undefined, or NotAvailable when non-availability is pending and the vehicle does not
        /// hold the lock on its work location.
        /// </summary>
        public ObjectStateEnum GetNextState(bool RemoveFromList = false)
        {
            ObjectStateEnum st = ObjectStateEnum.Undefined;
            int index = -1;

            if (NextState.Count == 0)
            {
                // With nothing queued, a pending non-availability applies only when the vehicle
                // holds no lock on its work location.
                if (NonAvailablePending)
                {
                    if ((workLocation == null) ||
                        (workLocation.Loc.LockedBy != this))
                        return ObjectStateEnum.NotAvailable;
                }
                return st;
            }

            if (NextState.Count == 1)
            {
                st = NextState[NextState.Count - 1];
                index = NextState.Count - 1;
            }
            else
            {
                bool fill2pausedWork = false;
                bool job2done = false;
                ObjectStateEnum workingState = ObjectStateEnum.Undefined;

                // last state should take precedence
                for (int i = NextState.Count - 1; i >= 0; i--)
                {
                    // The list is scanned from the newest entry to the oldest. A work-type state
                    // removes all earlier work-type entries, so only the latest requested work
                    // survives in the list.
                    st = NextState[i];

                    switch (st)
                    {
                        case ObjectStateEnum.Loading:
                        case ObjectStateEnum.Unloading:
                            for (int j = 0; j < i; j++)
                            {
                                if (NextState[j] == ObjectStateEnum.Loading ||
                                    NextState[j] == ObjectStateEnum.Unloading ||
                                    NextState[j] == ObjectStateEnum.Working ||
                                    NextState[j] == ObjectStateEnum.Shooting)
                                {
                                    // Removing an earlier entry at j shifts every later entry down
                                    // by one, so j is stepped back to re-test the slot that now
                                    // holds the next entry, and i is decremented so that it still
                                    // points at the state being handled. Example: with [Working,
                                    // Waiting, Loading] and i = 2, Working is removed, the list
                                    // becomes [Waiting, Loading] and i becomes 1, still pointing
                                    // at Loading.
                                    this.NextState.RemoveAt(j--);
                                    i--; // The list will decrease by one..
                                }
                            }
                            // The first work state met while scanning backwards is the newest one,
                            // and it is kept as the candidate unless a later case is allowed to
                            // override it.
                            if (workingState == ObjectStateEnum.Undefined)
                                workingState = NextState[i];
                            // When an unloading is requested, a later NotAvailable request no
                            // longer wins over it (see job2done below).
                            if (st == ObjectStateEnum.Unloading)
                                fill2pausedWork = true;
                            break;
                        case ObjectStateEnum.Shooting:
                        case ObjectStateEnum.Working:
                            for (int j = 0; j < i; j++)
                            {
                                if (NextState[j] == ObjectStateEnum.Loading ||
                                    NextState[j] == ObjectStateEnum.Unloading ||
                                    NextState[j] == ObjectStateEnum.Working ||
                                    NextState[j] == ObjectStateEnum.Shooting)
                                {
                                    this.NextState.RemoveAt(j--);
                                    i--; // The list will decrease by one..
                                }
                            }
                            // Working and Shooting may replace a SpecialWork candidate, and a
                            // FixingMaster candidate when the repair does not follow the vehicle's
                            // own shift schedule.
                            if (workingState == ObjectStateEnum.Undefined ||
                                workingState == ObjectStateEnum.SpecialWork ||
                                (workingState == ObjectStateEnum.FixingMaster && !IsRepairDoneUsingOwnShiftSchedule))
                                workingState = NextState[i];

                            if (st == ObjectStateEnum.Shooting)
                            {
                                fill2pausedWork = true;
                            }
                            break;
                        case ObjectStateEnum.Waiting:
                        case ObjectStateEnum.WaitingForJob:
                        case ObjectStateEnum.Initializing:
                            // Idle-type states also remove earlier idle entries, so at most one
                            // Waiting, WaitingForJob or Initializing entry is kept ahead of the
                            // current one.
                            for (int j = 0; j < i; j++)
                            {
                                if (NextState[j] == ObjectStateEnum.Loading ||
                                    NextState[j] == ObjectStateEnum.Unloading ||
                                    NextState[j] == ObjectStateEnum.Working ||
                                    NextState[j] == ObjectStateEnum.Shooting ||
                                    NextState[j] == ObjectStateEnum.WaitingForJob ||
                                    NextState[j] == ObjectStateEnum.Waiting ||
                                    NextState[j] == ObjectStateEnum.Initializing)
                                {
                                    this.NextState.RemoveAt(j--);
                                    i--;
                                }
                            }
                            // Waiting never becomes the candidate. It only takes effect through
                            // the fallback to the first list entry further down.
                            if (st != ObjectStateEnum.Waiting && workingState == ObjectStateEnum.Undefined)
                                workingState = NextState[i];
                            break;
                        case ObjectStateEnum.NotAvailable:
                            // A vehicle that already holds the lock on its work location keeps
                            // that work. Its NotAvailable request is ignored here and is not
                            // collapsed with the other NotAvailable entries.
                            if (workLocation != null && workLocation.Loc.LockedBy == this)
                                break;

                            for (int j = 0; j < i; j++)
                            {
                                if (NextState[j] == ObjectStateEnum.NotAvailable)
                                {
                                    this.NextState.RemoveAt(j--);
                                    i--;
                                }
                            }
                            if (workingState == ObjectStateEnum.WaitingForJob || workingState == ObjectStateEnum.Initializing)
                                workingState = NextState[i];
                            // NotAvailable takes effect below unless an Unloading or Shooting
                            // entry was also seen.
                            job2done = true;
                            break;
                        case ObjectStateEnum.PartiallyFilled:
                            if (workingState == ObjectStateEnum.Waiting || workingState == ObjectStateEnum.Undefined)
                                workingState = NextState[i];
                            break;
                        case ObjectStateEnum.SpecialWork:
                            if (workingState == ObjectStateEnum.Waiting || workingState == ObjectStateEnum.WaitingForJob || workingState == ObjectStateEnum.Undefined)
                                workingState = NextState[i];
                            break;
                        case ObjectStateEnum.FixingMaster:
                            // When the repair follows the vehicle's own shift schedule,
                            // FixingMaster overrides any idle or work candidate. Otherwise it only
                            // replaces an idle or empty candidate.
                            if (IsRepairDoneUsingOwnShiftSchedule)
                            {
                                if (workingState == ObjectStateEnum.Waiting || workingState == ObjectStateEnum.PartiallyFilled || workingState == ObjectStateEnum.Undefined ||
                                    workingState == ObjectStateEnum.Loading || workingState == ObjectStateEnum.Unloading || workingState == ObjectStateEnum.Working || workingState == ObjectStateEnum.Shooting)
                                    workingState = ObjectStateEnum.FixingMaster;
                            }
                            else if (workingState == ObjectStateEnum.Waiting || workingState == ObjectStateEnum.Undefined)
                                workingState = NextState[i];
                            break;
                    }
                }

                // This runs when a FixingMaster candidate was chosen but the list does not start
                // with FixingMaster. In that case every WaitingForJob entry is dropped.
                if (workingState == ObjectStateEnum.FixingMaster && NextState[0] != ObjectStateEnum.FixingMaster)
                {
                    // This means that vehicle is serving a vehicle, and has filled in additional work - which is not reasonable
                    this.NextState.RemoveAll(
                        delegate(ObjectStateEnum o) { return o == ObjectStateEnum.WaitingForJob; }
                        );
                }

                // Check states
                if (job2done && !fill2pausedWork)
                {
                    index = NextState.IndexOf(ObjectStateEnum.NotAvailable);
                }
                else if (workingState == ObjectStateEnum.Unloading ||
                 workingState == ObjectStateEnum.Loading ||
                 workingState == ObjectStateEnum.Shooting ||
                 workingState == ObjectStateEnum.Working ||
                 workingState == ObjectStateEnum.SpecialWork ||
                 workingState == ObjectStateEnum.FixingMaster
                )
                {
                    st = workingState;
                    int idx = this.NextState.IndexOf(workingState);
                    index = idx;
                }

                // Fallback: take the first entry. If that entry is an idle-type state and more
                // entries exist, take the second entry so that a queued real state is not hidden
                // behind an idle one.
                if (index < 0)
                {
                    st = NextState[0];
                    if (st == ObjectStateEnum.WaitingForJob || st == ObjectStateEnum.Waiting || st == ObjectStateEnum.Initializing)
                    {
                        if (NextState.Count > 1)
                        {
                            st = NextState[1];
                            index = 1;
                        }
                    }
                    if (index < 0)
                        index = 0;
                }
                // index is always 0 or more at this point, so st is taken directly from the list
                // even when a branch above set it differently.
                st = NextState[index];
                // PartiallyFilled is never returned to the caller. It is reported as
                // WaitingForJob, while the list entry itself is kept or removed unchanged.
                if (st == ObjectStateEnum.PartiallyFilled)
                    st = ObjectStateEnum.WaitingForJob;
            }
            // A pending non-availability overrides the chosen state unless the vehicle is shooting
            // or holds the lock on its work location. Index -1 means nothing is removed from the
            // list in that case.
            if (this.NonAvailablePending)
            {
                switch (st)
                {
                    case ObjectStateEnum.Shooting:
                        break;
                    default:
                        if ((workLocation == null) ||
                            (workLocation.Loc.LockedBy != this))
                        {
                            index = -1;
                            st = ObjectStateEnum.NotAvailable;
                        }
                        break;
                }
            }

            // The state is removed only when the caller has actually performed it. A call with
            // false only peeks at the next state.
            if (RemoveFromList)
            { // This means that current state has been performed - remove it from the list
                if (index >= 0)
                    NextState.RemoveAt(index);
            }

            return st;
        }

        ///<summary>
        /// Default function that defines if the vehicle can perform the work specified by the location info
        /// </summary>
        /// <param name="locInfo">Full location and activity information</param>
        /// <param name="actType">Activity type. Could be some information available even when location / activity info is not available (e.g. fixings)</param>
        /// <param name="production">Production related or non-production related activity</param>
        /// <param name="calculateOnly">If this is set to true, no additional workrule checks or locks are checked</param>
        /// <returns></returns>
        public WorkPossibilityEnum CanVehicleWorkAtLocation(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool production, bool calculateOnly)
        {
            // Waste activities are always treated as non-production, as in
            // CanVehiclePerformActivity.
            if (actType == ActivityTypeEnum.Waste)
                production = false;
            try
            {
                if (locInfo.Activity == null)
                {
                    // When activity is not defined means that location does not offer too much information. this test takes care of locations, without any activity assigned (e.g. faeaeling)
                    // Is this location should really be checked, or assumed acceptable once activity is not defined?
                    return WorkPossibilityEnum.Other;
                }

                // After the end date, only the current work location may be accepted, or a
                // location locked by this vehicle or one offering the same activity status it last
                // worked on.
                if (EndDateReached)
                {
                    if ((workLocation != null && locInfo.Loc != workLocation.Loc) ||
                        (locInfo.Loc.LockedBy != this && (LastActivityDone == null || (locInfo.Activity != LastActivityDone.ActivityStatus))))
                    {
                        return WorkPossibilityEnum.Other;
                    }
                }
                // Any (or Move, as the truck manager asks) means that the type is taken from the
                // location's activity. A specific type that does not match that activity rejects the location.
                if (actType == ActivityTypeEnum.Any || actType == ActivityTypeEnum.Move)
                    actType = locInfo.Activity.TheActivity.Type;
                else if (actType != locInfo.Activity.TheActivity.Type)
                    return WorkPossibilityEnum.Other;

                if (!CanVehiclePerformActivity(locInfo.Loc.Area, actType, locInfo.Activity.TheActivity.ActivityTypeID, TheVehicle.MasterVehicle, -1, production))
                {
                    // Serving vehicles are special in a way that they need up to two masters, while being a slave to another
                    return WorkPossibilityEnum.Other;
                }

                // The checks below are skipped for pure time or cost calculations. They are
                // ordered from cheap to expensive, and the first failure returns.
                if (!calculateOnly)
                {
                    // vehicle can serve only allocated activity, but  activity with paharsed Company id.it should not stand where work is unavailableactivity shall not be allocated to other vehicles of this company
                    if (!locInfo.Activity.CanMasterSlaveWorkHere(TheVehicle.MasterVehicle))
                    {
                        return WorkPossibilityEnum.Other;
                    }

                    if (!CheckWorkRules(locInfo))
                    {
                        return WorkPossibilityEnum.WorkRules;
                    }

                    // A vehicle with a specific-vehicle lock may work only at its locked
                    // locations, and a location locked to a specific vehicle refuses every other
                    // vehicle.
                    if (LockList.LockedForSpecificVehicleExist)
                    {
                        if (!LockList.HasLock(locInfo, LockInfo.LockTypeEnum.LockedToSpecificVehicle))
                            return WorkPossibilityEnum.Other;
                    }
                    else
                    {
                        if (locInfo.Loc.LockList.LockedForSpecificVehicleExist)
                            return WorkPossibilityEnum.Other;
                    }

		    //last check is heavily costly in performance, so cascade avoid it if possible
                    if (hasSpecialWorkDemands && !CheckSpecialWorkDemands(locInfo,actType))
                        return WorkPossibilityEnum.Other;
                }
                return WorkPossibilityEnum.Ok;
            }
            catch (Exception ex)
            {
                // The message is written to the console and the exception is rethrown with its
                // original stack.
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        ///<summary>
        /// Default function that defines if the vehicle can perform the activity - the information is used in travel too.
        /// Special vehicles (trucks) use the (same) function that includes all dumping points for a location
        /// </summary>
        /// <param name="area">Defines the area where the activity is located. If set to -1, the area parameter is not checked.
        ///The area parameter is normally checked for activity location. Sometimes it is not checked when vehicle selects location for travel</param>
        /// <param name="act">Defines the object that specifies the activity</param>
        /// <param name="master">Specifies the master type of the requesting object</param>
        /// <param name="activityPhase">PRODUCTION RELATED: during the multiple steps in production related activities (e.g. loading multiple steps,
        ///draining two (boulder and finecrushed) containers,..). If not relevant should be left -1.</param>
        /// <param name="production">Should be checked if the function needs to be called for production related activity, 
        ///as same activity can exist under both categories.</param>
        /// <returns></returns>
        public virtual bool CanVehiclePerformActivity(int area, Activity act, ObjectTypeEnum master, int activityPhase, bool production)
        {
            // Activities without vehicles, or with a phase beyond the activity's phase count, are
            // refused before the type checks run. A phase of -1 always passes this test.
            if (!act.AreVehiclesNeeded || activityPhase > act.Phases)
                return false;
            return CanVehiclePerformActivity(area, act.Type, act.ActivityTypeID, master, activityPhase, production);
        }

        public bool CanVehiclePerformActivity(int area, ActivityTypeEnum actType, Guid actTypeID, ObjectTypeEnum master, int activityPhase, bool production)
        {
            // A Universal master setting accepts any requester. Otherwise the master type must
            // match exactly.
            if (TheVehicle.MasterVehicle != ObjectTypeEnum.Universal && TheVehicle.MasterVehicle != master)
            {
                // Serving vehicles are special in a way that they need up to two masters, while being a slave to another
                return false;
            }

            // A negative area skips the area check.
            if (area >= 0 && !CanWorkInArea(area))
            {
                return false;
            }


            if (actType == ActivityTypeEnum.Waste)
            {
                production = false;
            }

            if (production)
            {
                if (TheVehicle.ActivityInfoList == null || !TheVehicle.ActivityInfoList.IsActivityAllowed(ActivityCategoryEnum.Any, actType, actTypeID))
                {
                    return false;
                }
            }
            else
            {
                if (actType == ActivityTypeEnum.User)
                {
                    // When no user-defined list exists, the vehicle's flag decides whether all
                    // user-defined activities are allowed. When a list exists, the activity must
                    // appear in it with Allowed set.
                    if (TheVehicle.UserDefinedActivities == null && !TheVehicle.AllowAllUserDefinedActivtitiesIfNoneIsSpecified)
                        return false;

                    if (TheVehicle.UserDefinedActivities != null)
                    {
                        SyvoLia.Baseclasses.ActivityInfoForUserActivity a = TheVehicle.UserDefinedActivities.Find(delegate(ActivityInfoForUserActivity a1) { return a1.Allowed && (a1.TypeID == actTypeID); });
                        if (a == null)
                            return false;
                    }
                }
                else
                {
                    // AllowedActivities takes precedence over PossibleActivities. A vehicle that
                    // has neither can perform no non-production activity.
                    if (TheVehicle.AllowedActivities != null)
                    {
                        if (!TheVehicle.AllowedActivities.Contains(actType))
                            return false;
                    }
                    else if (TheVehicle.PossibleActivities != null)
                    {
                        // Waste activities are special since they could belong to the first activity. No need to check that
                        int i;
                        for (i = 0; i < TheVehicle.PossibleActivities.Length; i++)
                            if (TheVehicle.PossibleActivities[i] == actType)
                                break;
                        if (i >= TheVehicle.PossibleActivities.Length)
                            return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        ///<summary>
        /// Trigges this vehicle once any of the vehicle partaking in the paused activity becomes non available
        /// </summary>
        public void GeneralAvailablityChanged(bool notAvailableOccured)
        {
            if (notAvailableOccured)
            {
                if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.NonAvailable) != 0 && Simulator.DebugFilters.ShallDebugVehicle(this))
                {
                    Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} Non-available triggered", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name);
                }

                // The state change comes before the dependency is propagated, so the dependents
                // are notified after this vehicle is already NotAvailable.
                ChangeState(ObjectStateEnum.NotAvailable);
                // Now vehicles behave different - e.g. dependancy is propagated only towards loader, that do is not trying to find work automatically - which would be unnecessary
                if (NotAvailableDependency != null)
                {
                    // When no specific dependency is defined, still not available state is started
                    // The assumption is that slave / master is just waiting until the other component is repairing
                    NotAvailableDependency.SetNotAvailable();
                }
                else
                {
                    // Only for dig based case - for excavators / crushers - nothing atm is defined
                    if (TheVehicle.Type == MineVehicle.VehicleTypeEnum.Excavator)
                    {
                        // i must keep its final value after the loop. When the loop runs without a
                        // break, i equals the vehicle count, and the check below then falls back
                        // to any free dump truck.
                        int i = 0;
                        if (WorkLocation != null && IsCurrentlyWorking)
                        {
                            for (i = 0; i < Simulator.Instance.Vehicles.Count; i++)
                            {
                                if (Simulator.Instance.Vehicles[i].TheVehicle.Type == MineVehicle.VehicleTypeEnum.DumpTruck)
                                {
                                    if (Simulator.Instance.Vehicles[i].WorkLocation == WorkLocation && Simulator.Instance.Vehicles[i].IsCurrentlyWorking)
                                    {
                                        // The first dump truck working at the same location is
                                        // made non-available and is recorded as this excavator's
                                        // dependency. The break stops the search after one truck.
                                        NotAvailableDependency = new IDGroupList(IDGroupList.GroupTypeEnum.NotAvailable);
                                        Simulator.Instance.Vehicles[i].GeneralAvailablityChanged(true);
                                        NotAvailableDependency.Add(Simulator.Instance.Vehicles[i].ID);
                                        break;
                                    }
                                }
                            }
                        }
                        // Falls back when the excavator has no work location, or when no truck was
                        // found working with it at that location.
                        if (WorkLocation == null || (i >= Simulator.Instance.Vehicles.Count))
                        {
                            for (i = 0; i < Simulator.Instance.Vehicles.Count; ++i)
                            {
                                if (Simulator.Instance.Vehicles[i].TheVehicle.Type == MineVehicle.VehicleTypeEnum.DumpTruck)
                                {
                                    if (Simulator.Instance.Vehicles[i].IsFree)
                                    {
                                        NotAvailableDependency = new IDGroupList(IDGroupList.GroupTypeEnum.NotAvailable);
                                        Simulator.Instance.Vehicles[i].GeneralAvailablityChanged(true);
                                        NotAvailableDependency.Add(Simulator.Instance.Vehicles[i].ID);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        ///<summary>
        /// This function shall be called when the vehicle is busy (calculating) or idle. E.g. when vehicle has started related activity and task is already being scheduled, or when
        /// vehicle is idle.
        ///</summary>
        public virtual bool CanWorkAtLocNow(WorkLocationInfo locInfo, bool directly)
        {
            // when vehicle is locked by repair or other event, and shift of work vehicle started where it stopped, there should be no lost tranpsort demands from here
            if (!WorkAssignedWhenIdle)
            {
                // Only idle-type states may take new work. A vehicle in any other state, or one
                // with work assigned while idle, is refused.
                if (State == ObjectStateEnum.Waiting || // for free vehicles, at initial assignment. at that state, no need to name a specific reason to call this.
                    State == ObjectStateEnum.PartiallyFilled ||
                    State == ObjectStateEnum.WaitingForJob ||
                    State == ObjectStateEnum.Undefined ||
                    State == ObjectStateEnum.Initializing // released by Company->AddVehicle->VehicleProcess.ActivateProcess() being called right after Company->AddVehicle->Company.CreateAndAddVehicle(vehInfo);
                    )
                {
                    if (directly)
                    {
                        // A partially filled or job-waiting vehicle that takes work directly must
                        // stay at its current work location.
                        if (State == ObjectStateEnum.PartiallyFilled || State == ObjectStateEnum.WaitingForJob)  //for free vehicles, they need to be alone for the right to serve other locations
                        {
                            if (WorkLocation != null && WorkLocation.Loc != locInfo.Loc)
                                return false;
                        }
                    }
                    return CanVehicleWorkAtLocation(locInfo, ActivityTypeEnum.Any, locInfo.Production, false) == WorkPossibilityEnum.Ok;
                }
            }
            return false;
        }

        ///<summary>
        /// This function is called to synchronise vehicle with area locks. Because during the vehicle activity switch times (cost of switching, e.g. for the dump
        /// truck operator to preceed from one vehicular location to the other) vehicles can not recieve area locks, and for example area can get full meantime.
        /// This funciton recalculates the situation.
        /// </summary>
        public void CheckResource()
        {
            // Only a vehicle locked for idle is woken. In any other state the call does nothing.
            if (this.State == ObjectStateEnum.LockedForIdle)
            {
                IdleOL.Order();
            }
        }

        ///<summary>
        /// Called to trigger vehicle to check if a work that it can resume is available. Called when some area goes out fromthe full state.
        /// Complex logics are trying to still avoid calling this function withn many vehicles in those idle areas which are determined to be unaccessible for this truck.
        /// Additional order is considered later based additionally on the distance (rather than solely
        /// </summary>
        public virtual bool CanPerformActivityNow(bool production, ActivityTypeEnum type, ObjectTypeEnum master)
        {
            if (production) // Production related (e.g. hauling for production)
            {
                // Production checks ignore the activity type ID by passing Guid.Empty, so any ID
                // of that type qualifies.
                if (TheVehicle.ActivityInfoList != null &&
                    TheVehicle.ActivityInfoList.IsActivityAllowed(ActivityCategoryEnum.Any, type, Guid.Empty) &&
                    (master == ObjectTypeEnum.Universal || TheVehicle.MasterVehicle == master))
                {
                    return true;
                }
            }
            else // None production related (e.g. hauling for maintenance and repairs)
            {
                // Mirrors the non-production rules of CanVehiclePerformActivity but without the
                // user-defined and area checks.
                if (((TheVehicle.AllowedActivities == null && TheVehicle.PossibleActivities != null && Array.IndexOf(TheVehicle.PossibleActivities, type) >= 0) ||
                     (TheVehicle.AllowedActivities != null && TheVehicle.AllowedActivities.Contains(type))) &&
                    (master == ObjectTypeEnum.Universal || TheVehicle.MasterVehicle == master))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the 3D position events for this vehicle at the current simulation time.
        /// </summary>
        public List<SimEvent> GetPosition()
        {
            List<SimEvent> i = new List<SimEvent>();
            SimEvent e = null;

            if (nextLocation != null)
            {
                // A vehicle whose next location equals its current one is still reported as moving
                // when that location is a development, because it may be driving along the
                // development section.
                if (nextLocation != currentLocation || nextLocation.Type == BaseLocation.LocationTypeEnum.Development)
                {
                    // we need to get the correct order for processing the event, in case we are both
                    // at the Source and are beginning our travel to the target

                    // start location for the event
                    BaseLocation EventStartLoc = null;
                    // get the startloc for the 3DObject correctly to avoid trunks between the truck and start point
                    // EventStartLoc as well as nextLocations travelling equals
                    EventStartLoc = GetLocationIDfor3DEvent(false, currentLocation, nextLocation);

                    if (nextLocation == currentLocation)
                    {

                        // we have only just begun the travel to the target

                        // search for the correct two locations and the correct distance
                        MineSection nextMineSection = null;
                        int k;
                        BaseLocation EventEndLoc = null;
                        double dist = 0;

                        // Takes the first development section without a route found among the
                        // current location's sections. That section's length is the distance, and
                        // its start is the event start. The event end is the end of the
                        // development's own section that lies opposite that start.
                        foreach (KeyValuePair<Guid, List<MineSection>> kvp in currentLocation.Sections)
                        {
                            for (k = 0; k < kvp.Value.Count; k++)
                            {
                                nextMineSection = kvp.Value[k];
                                if (nextMineSection.Type == MineSection.SectionTypeEnum.Development && nextMineSection.Route == null) // We are driving left or right around the corner
                                {
                                    dist = nextMineSection.Distance;
                                    EventStartLoc = nextMineSection.StartLoc;
                                    nextMineSection = ((DevelopmentLocation)currentLocation).ThisSection;
                                    if (nextMineSection.ConnectedStations[0] == EventStartLoc.ID)
                                    {
                                        EventEndLoc = nextMineSection.EndLoc;
                                    }
                                    else
                                    {
                                        EventEndLoc = nextMineSection.StartLoc;
                                    }
                                    break;
                                }
                            }
                            if (EventEndLoc != null) break;
                        }
                        e = new SimEvent(SimEvent.EventTypeEnum.Generic, SimEvent.SimEventEnum.MoveTo3DLocation, ID, Simulator.Instance.CurrentSimulationTime);
                        // Exactly one event is returned for a moving vehicle: ID2 is the start and
                        // ID3 is the end of the segment being driven, and Data is the distance
                        // already covered.
                        e.Data = dist; // for corners, the real distance driven in development
                        e.ID2 = EventStartLoc.ID;
                        e.ID3 = EventEndLoc.ID;
                        i.Add(e);
                        return i;
                    }
                    else
                    {
                        // We have already started the travel to the target, so get the correct distance value and
                        // the corresponding Sections-list, which is driven
                        // Get the current travelled distance for the firstmarked event (!)
                        double dist = GetCurrentDistanceFromStartLoc();
                        // second event destination loc
                        {
                            BaseLocation EventEndLoc = null;
                            EventEndLoc = GetLocationIDfor3DEvent(true, currentLocation, nextLocation);

                            EventStartLoc.FindSection(EventEndLoc, false, false);

                            e = new SimEvent(SimEvent.EventTypeEnum.Generic, SimEvent.SimEventEnum.MoveTo3DLocation, ID, Simulator.Instance.CurrentSimulationTime);
                            e.Data = dist;
                            e.ID2 = EventStartLoc.ID;
                            e.ID3 = EventEndLoc.ID;
                            i.Add(e);
                            return i;
                        }
                    }
                }
            }

            // A vehicle that is not moving reports a single stopped event at its current location.
            // The list is empty when it has neither a current nor a next location.
            if (currentLocation != null)
            {
                e = new SimEvent(SimEvent.EventTypeEnum.Generic, SimEvent.SimEventEnum.StoppedAt3DLocation, ID, Simulator.Instance.CurrentSimulationTime);
                e.ID2 = currentLocation.ID;
                i.Add(e);
            }
            return i;
        }

        // Specific case when a calculation for time is required - need to protect from load/travel from interfering
        public WorkTimeInfo GetPrecalculatedWorkTime(WorkLocationInfo locInfo)
        {
            WorkTimeInfo ret = null;

            if (PrecalculatedWorkTimes != null)
            {
                if (PrecalculatedWorkTimes.ContainsKey(locInfo.Loc.ID))
                    ret = PrecalculatedWorkTimes[locInfo.Loc.ID];
            }

            if (ret != null)
            {
                // A cached entry is valid only for the same work cycle count, activity type,
                // activity type ID and phase at the location. Any change removes it, so the times
                // are calculated again.
                if (ret.RoundIndex != locInfo.Loc.CurrentWorkCyclesDone ||
                    ret.ActivityType != locInfo.Activity.TheActivity.Type ||
                    ret.ActivityID != locInfo.Activity.TheActivity.ActivityTypeID ||
                    ret.CurrentMode != locInfo.Activity.CurrentPhase)
                {
                    PrecalculatedWorkTimes.Remove(locInfo.Loc.ID);  // clean it once it has become obsolete
                    ret = null;
                }
            }

            if (ret == null)
            {
                // Travel is called with its last argument set to true. Only its TravelTime is used
                // here.
                double travelTime = Travel(locInfo.Loc, null, true).TravelTime;
                object customData;
                double workTime = CalculateWorkTime(locInfo, out customData);
                ret = new WorkTimeInfo(workTime, travelTime, locInfo.Loc.ID, locInfo.Activity.TheActivity.Type, locInfo.Activity.TheActivity.ActivityTypeID, locInfo.Loc.CurrentWorkCyclesDone, locInfo.Activity.CurrentPhase);
                ret.CustomData = customData;
                // The shift performance factor scales only the work time, not the travel time.
                // Example: a work time of 100 with a factor of 0.8 is stored as 80.
                if (TimePerformanceProcess != null && TheVehicle.TimePerformanceData.Enable) // shift exist and takes effect
                {
                    double sfactor = (double)TimePerformanceProcess.CurrentValue(Simulator.Instance.CurrentSimulationTime);
                    ret.WorkTime *= sfactor;
                }
                // The cache is keyed by location ID, so there is at most one entry per location.
                // The stale entry was removed above, which keeps Add from meeting a duplicate key.
                if (PrecalculatedWorkTimes == null)
                    PrecalculatedWorkTimes = new Dictionary<Guid, WorkTimeInfo>(5);
                PrecalculatedWorkTimes.Add(locInfo.Loc.ID, ret);



                if (Simulator.Instance.Settings.EnableActivitySwitchTimes && Simulator.Instance.Settings.ActivitySwitchTimeForVehicles != null)
                {
                    // The switch time is drawn only while it is still 0. Once drawn it is reused
                    // until something else resets it.
                    if (activitySwitchTime == 0)
                    {
                        activitySwitchTime = DistributionStatus.GetNextValue(Simulator.Instance.Settings.ActivitySwitchTimeForVehicles, Guid.Empty);
                    }
                }
            }

            return ret;
        }

        public void AssignShiftSchedule(Shift shift)
        {
            // This function works only for vehicle, as vehicle type do not have a shift
            if (shift == null)
            {
                if (ShiftSchedule != null)
                {
                    Simulator.Instance.ShiftProcess.RemoveShift(ShiftSchedule);
                }
                this.ShiftSchedule = null;
            }
            else
            {
                ShiftSchedule = shift; // Directly via vehicle
            }
        }


        public void EnablePM(PreventiveMaintenanceScheduleProcess NewPM)
        {
            PMProcess = NewPM;

        }
        #endregion

        #region Parallel processing
        ///<summary>
        /// special step in processing related to parallel activities processing, e.g. changing status of process
        ///</summary>
        public void ParalellProcessingChangeState(ActivityProcess proc, ActivityProcess.ParalellProcessModeEnum newState)
        {
            ActivityProcess ap;

            switch (newState)
            {
                case ActivityProcess.ParalellProcessModeEnum.Start:
                    // Two processes of the same activity type must never run at once for one
                    // vehicle. A duplicate is an internal error.
                    if (ParalellProcessesRunning == null)
                        ParalellProcessesRunning = new List<ActivityProcess>();
                    else if (ParalellProcessesRunning.Exists(delegate(ActivityProcess ap1) { return ap1.ActivityType == proc.ActivityType; }))
                        throw new Exception(String.Format("Activity {0} already exist in parallel processing list. Internal error.", proc.ActivityType));

                    ParalellProcessesRunning.Add(proc);
                    proc.Activate();
                    break;
                case ActivityProcess.ParalellProcessModeEnum.Complete:
                    ap = ParalellProcessesRunning.Find(delegate(ActivityProcess ap1) { return ap1.ActivityType == proc.ActivityType; });
                    ParalellProcessesRunning.Remove(ap);
                    // The vehicle continues only after the last parallel process has completed.
                    if (ParalellProcessesRunning.Count == 0)
                        WaitOL.Order();
                    break;
                case ActivityProcess.ParalellProcessModeEnum.Abort:
                    proc.Abort();

                    break;
                case ActivityProcess.ParalellProcessModeEnum.RunUntilCompleted:
                    proc.RunUntilCompleted();
                    break;
            }
        }

        ///<summary>
        /// processing the activity, that trigges the parallel activity to be conducted in paralell. Having complete information in scope, this function
        /// establishes correct information regardless from where it was called.
        ///</summary>
        public bool CheckAndPerformParallelActivities(int firstActivityIndex)
        {
            // A parallel pair needs a following activity in the cycle. The last activity therefore
            // never starts anything in parallel.
            if (firstActivityIndex < WorkLocation.Loc.ActivityCycleStatus.Count - 1)
            {
                ActivityStatus actStat = WorkLocation.Loc.ActivityCycleStatus[firstActivityIndex + 1];
                if (TheVehicle.CanActivitiesRunInParalell(WorkLocation.Loc.Cycle[firstActivityIndex].Type, actStat.TheActivity.Type) &&
                    actStat.TheActivity.AreVehiclesNeeded &&
                    CanVehiclePerformActivity(WorkLocation.Loc.Area, actStat.TheActivity, TheVehicle.MasterVehicle, 1, false)
                    )
                {
                    // Both the current and the following activity are started as processes, and
                    // the current one is started first. The method returns true only when both
                    // were started.
                    ActivityProcess ap = new ActivityProcess(this, WorkLocation.Loc.ActivityCycleStatus[firstActivityIndex]);
                    ParalellProcessingChangeState(ap, ActivityProcess.ParalellProcessModeEnum.Start);

                    ap = new ActivityProcess(this, actStat);
                    ParalellProcessingChangeState(ap, ActivityProcess.ParalellProcessModeEnum.Start);
                    return true;
                }
            }
            return false;
        }

        public virtual void PerformParallelActivity(ActivityStatus actStat, ParallelProcessInfo procInfo)
        {
            throw new Exception("Perform activity function is not implemented!");
        }

        public virtual void AbortParallelActivity(ActivityStatus actStat, bool abortAll)
        {
            // find process
            ActivityProcess ap = ParalellProcessesRunning.Find(delegate(ActivityProcess ap1) { return ap1.ActivityToPerform == actStat; });
            ap.SetAbortModeAndReleaseProcess(abortAll);

            if (actStat.ParallelInfo != null)
            {
                if (abortAll)
                    actStat.ParallelInfo.RunMode = SyvoLia.Baseclasses.ParallelModeEnum.Abort;
            }
        }
        public virtual void ContinueParallelActivity(ActivityStatus actStat)
        {
        }
        #endregion

        #region Statistic miscellaneous support functions (but worth placing in statistics)

        public void StartPeriodicStatisticCounter(PeriodicStatisticTypeEnum statType)
        {
            // A running counter is closed first. When the new type equals the running one, the
            // counter continues from now, otherwise it stops and the new type starts below.
            if (CurrentPeriodicStatisticCollected != PeriodicStatisticTypeEnum.None)
            {
                StopPeriodicStatisticsCounter(CurrentPeriodicStatisticCollected == statType);
            }

            // Runs only when the type changes, because a continued counter has already reset its
            // start time.
            if (CurrentPeriodicStatisticCollected != statType)
            {
                CurrentPeriodicStatisticCollected = statType;
                LastPeriodicStatisticsCollectionTime = Simulator.Instance.CurrentSimulationTime;
            }
        }

        public void StopPeriodicStatisticsCounter(bool continueCount)
        {
            // Without a road section travelled on, nothing is recorded and the current counter
            // type and start time stay unchanged.
            if (LastSectionTravelledOn == null)
                return;

            double timeDone = 0;
            switch (CurrentPeriodicStatisticCollected)
            {
                // Loading and ShootingFixing time counts only while the vehicle carries
                // consumables. Travel time always counts.
                case PeriodicStatisticTypeEnum.Loading:
                    if (TheVehicle.Consumables != null && !TheVehicle.Consumables.IsEmpty)
                    {
                        timeDone = Simulator.Instance.CurrentSimulationTime - LastPeriodicStatisticsCollectionTime;
                    }
                    break;
                case PeriodicStatisticTypeEnum.Travel:
                    timeDone = Simulator.Instance.CurrentSimulationTime - LastPeriodicStatisticsCollectionTime;
                    break;
                case PeriodicStatisticTypeEnum.ShootingFixing:
                    if (TheVehicle.Consumables != null && !TheVehicle.Consumables.IsEmpty)
                    {
                        timeDone = Simulator.Instance.CurrentSimulationTime - LastPeriodicStatisticsCollectionTime;
                    }
                    break;
            }
            // Statistics and the counter reset happen only when some time has elapsed. A zero
            // interval leaves the counter type and start time unchanged.
            if (timeDone > 0)
            {

                MineSection section = LastSectionTravelledOn;
                // Once the vehicle has arrived at a development location, the time is booked to
                // that location's own section rather than to the last section travelled on.
                if (NextLocation == CurrentLocation && CurrentLocation.Type == BaseLocation.LocationTypeEnum.Development)
                {
                    // in this case next location has already been reached, we want the current value instead
                    // next location does not necessarily mean currentlocation==development, as more special sections may be connected to the dev section
                    section = ((DevelopmentLocation)CurrentLocation).ThisSection;
                }
                if (section.StatisticsPerPeriodForConsumables == null)
                    section.StatisticsPerPeriodForConsumables = new PeriodicStatisticsForConsumablesList();
                PeriodicStatisticsForConsumables st = section.CurrentConsumablesStatistics;
                if (TheVehicle.Consumables != null && !TheVehicle.Consumables.IsEmpty)
                {
                    AddConsumablesAmounts(st, timeDone);
                }
                switch (CurrentPeriodicStatisticCollected)
                {
                    case PeriodicStatisticTypeEnum.Travel:
                        // Only travel time is added as traffic disturbance time on the section.
                        st.TrafficDisturbanceTime += timeDone;
                        break;
                }
                // Continuing restarts the interval at the current time so that the same span is
                // never counted twice. Stopping sets the start time to -1 and the counter type to
                // None.
                if (continueCount)
                {
                    LastPeriodicStatisticsCollectionTime = Simulator.Instance.CurrentSimulationTime;
                }
                else
                {
                    LastPeriodicStatisticsCollectionTime = -1;
                    CurrentPeriodicStatisticCollected = PeriodicStatisticTypeEnum.None;
                }
            }
        }

        #endregion
        #endregion // Methods
    }
}
