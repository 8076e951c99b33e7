/*
 * Keeps the simulator's record of each vehicle's work mode and pairs trucks with loaders.
 * VehicleModeChanged is the entry point for every mode change. It registers a vehicle the first
 * time it is seen and updates its mode. It then releases truck ore reservations and reserved
 * locks, and finally tries to hand the vehicle new work through its reservations, waiting loaders
 * or a general work search, depending on the vehicle type. Loaders short of trucks wait on
 * PriorityListForLoaders through SetLoaderWaitState. RequestTrucks walks SearchOrder with
 * FindTruck to find trucks for them, and AssignTrucksToLoaderAndLocation binds the result. The
 * shared state is the Vehicles dictionary with its truck and loader subsets, the priority list,
 * and the reserved amounts written into each activity's LTStatus.
 */
using SimCore;
using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// One instance holds all vehicle state for the simulation. Start and Terminate drive its
    /// release wait process; every other public call reads or changes the shared dictionaries and
    /// lists below, so a vehicle must reach VehicleModeChanged once before most other members can
    /// look it up.
    /// </summary>
    public class VehicleManager
    {
        /// <summary>
        /// First entry of SearchOrder: free trucks that are unassigned or tied to the requesting
        /// loader. RequestTrucks uses this step on its own when called with required 0, so such a
        /// call only ever looks at free trucks.
        /// </summary>
        private SearchInfo SearchInfoForFreeVehicle;
        /// <summary>
        /// Read only by the constructor, which runs before any other member of the class can assign
        /// it, so at that point it holds false and the full six-step search order is built.
        /// </summary>
        private bool RunInEasyMode;
        /// <summary>
        /// Loaders whose vehicle data has PrioritizeFaces set, in registration order. It stays null
        /// until the first such loader is registered, which is why PrioritizedFaceIsAvailable
        /// checks for null before using it.
        /// </summary>
        private List<LoaderVehicleProcess> LoadersWithPrioritizedHeaders;
        /// <summary>
        /// Window in simulation time units. A ToBeFree vehicle counts as free soon when its
        /// TimeWhenFree falls before now plus this value, and a loader due free within it keeps its
        /// claim on its trucks in RequestTrucks and CheckForWorkOnWaitingLoaders.
        /// </summary>
        public int RequestTimeLimit = 300;
        /// <summary>
        /// Upper bound, in seconds, on the estimated time the working trucks need to clear a
        /// loading location; FindTruck's WorkCompleted search reports a truck only under this
        /// bound.
        /// </summary>
        public int WorkCompletedTimeLimit = 1800;
        /// <summary>
        /// Truck records by vehicle ID. VehicleModeChanged adds each record here and to Vehicles as
        /// the same object, so a change made through one dictionary is seen through the other.
        /// </summary>
        private Dictionary<Guid, TruckInfo> TruckInfoList = new Dictionary<Guid, TruckInfo>();
        /// <summary>
        /// Loader and equipment carrier records by ID, shared with Vehicles when added by
        /// VehicleModeChanged. SetLoaderWaitState can also add a loader here that is not in
        /// Vehicles.
        /// </summary>
        private Dictionary<Guid, LoaderInfo> LoadersInfoList = new Dictionary<Guid, LoaderInfo>();
        /// <summary>
        /// Started and stopped by Start and Terminate; AssignTruckToLoader triggers it at once for
        /// a truck taken out of Assigned mode.
        /// </summary>
        private WaitTimeMulti WaitForReleaseProcess = new WaitTimeMulti();
        private WaitTimeMulti WaitProcess = new WaitTimeMulti();
        /// <summary>
        /// IDs of loaders waiting for trucks, oldest first. SetLoaderWaitState appends a loader
        /// only if it is absent, so a loader's position reflects when it began waiting, and every
        /// waiting-loader search walks the list front to back.
        /// </summary>
        private List<Guid> PriorityListForLoaders = new List<Guid>();
        /// <summary>
        /// Every vehicle seen by VehicleModeChanged, keyed by ID. Several methods index it directly
        /// and so throw KeyNotFoundException for a vehicle that has not been registered.
        /// </summary>
        private Dictionary<Guid, VehicleStateInfo> Vehicles = new Dictionary<Guid, VehicleStateInfo>();
        /// <summary>
        /// Truck search steps tried in order by RequestTrucks and RequestAndReserveSlaveVehicle.
        /// Earlier steps win, so free unassigned trucks are taken before trucks that are about to
        /// become free.
        /// </summary>
        private List<SearchInfo> SearchOrder = new List<SearchInfo>();

        /// <summary>
        /// Builds SearchOrder in priority order: free unassigned trucks, trucks of this loader free
        /// soon, trucks of other loaders free soon, trucks near the end of their loading work,
        /// trucks in Assigned mode, and last free trucks tied to another loader.
        /// </summary>
        public VehicleManager()
        {
            // Create the search order.
            SearchInfo info = null;
            // Also kept in its own field so that RequestTrucks can run this step alone for
            // single-truck requests.
            SearchInfoForFreeVehicle = new SearchInfo(VehicleModeEnum.Free, SearchInfo.AssignmentEnum.None, false);
            SearchOrder.Add(SearchInfoForFreeVehicle);

            if (RunInEasyMode == false)
            {
                // Trucks already tied to the requesting loader that become free within
                // RequestTimeLimit.
                info = new SearchInfo(VehicleModeEnum.ToBeFree, SearchInfo.AssignmentEnum.CurrentLoader, true);
                SearchOrder.Add(info);

                // Soon-free trucks tied to some other loader; FindTruck leaves out those still
                // busy as the only truck at a location with ore left.
                info = new SearchInfo(VehicleModeEnum.ToBeFree, SearchInfo.AssignmentEnum.AssignedButFree, true);
                SearchOrder.Add(info);

                // A truck found by this step makes RequestTrucks stop and put the loader in
                // WaitRequest instead of taking trucks.
                info = new SearchInfo(VehicleModeEnum.WorkCompleted, SearchInfo.AssignmentEnum.Any, false);
                SearchOrder.Add(info);

                // Trucks in Assigned mode; AssignTruckToLoader removes their reserved lock before
                // giving them the new work.
                info = new SearchInfo(VehicleModeEnum.Assigned, SearchInfo.AssignmentEnum.Any, false);
                SearchOrder.Add(info);

                // Free trucks tied to another loader. Because this is a Free step, RequestTrucks
                // also fills desired extra trucks from it.
                info = new SearchInfo(VehicleModeEnum.Free, SearchInfo.AssignmentEnum.AssignedButFree, false);
                SearchOrder.Add(info);
            }
        }

        /// <summary>
        /// Stops the release wait process; Start can bring it back.
        /// </summary>
        public void Terminate()
        {
            if (WaitForReleaseProcess != null)
            {
                WaitForReleaseProcess.terminate();
            }
        }

        /// <summary>
        /// Activates the release wait process, first clearing its terminated flag so a process
        /// stopped by Terminate can run again.
        /// </summary>
        public void Start()
        {
            if (WaitForReleaseProcess != null)
            {
                if (WaitForReleaseProcess.Terminated)
                {
                    WaitForReleaseProcess.UnTerminate();
                }

                WaitForReleaseProcess.Activate();
            }
        }

        /// <summary>
        /// Reacts to a vehicle's object state. LastStateChangeWasAvailable acts as an edge flag, so
        /// the release work runs once when the vehicle drops out of Available and not again on each
        /// later unavailable state. The vehicle must already be in Vehicles.
        /// </summary>
        public void VehicleNonAvailableStateChanged(MineVehicleProcess veh)
        {
            switch (veh.State)
            {
                case ObjectStateEnum.Stopped:
                case ObjectStateEnum.InService:
                case ObjectStateEnum.Maintenance:
                case ObjectStateEnum.Failure:
                    if (Vehicles[veh.ID].LastStateChangeWasAvailable)
                    {
                        // A loader going unavailable frees the trucks tied to it, while a truck
                        // going unavailable drops its own loader tie; both calls go through the
                        // simulator's TruckManager.
                        if (veh is ILoaderVehicle)
                        {
                            Simulator.Instance.TruckManager.ReleaseAssignedToForTrucks(veh.ID);
                        }
                        else if (veh is ITruckVehicle)
                        {
                            Simulator.Instance.TruckManager.ClearSlaveWorkInfo(veh.ID);
                        }

                        // Cleared only after the release calls, so a second unavailable state, for
                        // example Failure after Stopped, finds it false and skips them.
                        Vehicles[veh.ID].LastStateChangeWasAvailable = false;
                    }
                    break;

                // Returning to Available only re-arms the flag; nothing is reassigned here.
                case ObjectStateEnum.Available:
                    if (Vehicles[veh.ID].LastStateChangeWasAvailable == false)
                    {
                        Vehicles[veh.ID].LastStateChangeWasAvailable = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Unregistered vehicles report Free.
        /// </summary>
        public VehicleModeEnum GetCurrentState(MineVehicleProcess veh)
        {
            if (Vehicles.ContainsKey(veh.ID))
            {
                return Vehicles[veh.ID].State;
            }
            else
            {
                return VehicleModeEnum.Free;
            }
        }

        /// <summary>
        /// Records a vehicle's new mode and returns the work location it should go to, or null.
        /// time is a state duration: for ToBeFree it is added to the current time to get
        /// TimeWhenFree, and in plugin mode it is passed on for failure and service states. Steps
        /// run in a fixed order: register or update, plugin hand-off, release of the truck's ore
        /// reservation, release of reserved locks, then a search that depends on the vehicle type.
        /// </summary>
        public WorkLocationInfo VehicleModeChanged(MineVehicleProcess veh, VehicleModeEnum newState, double time)
        {
            VehicleStateInfo vehInfo = null;
            // Any marks a vehicle seen for the first time. No previous-mode check below matches
            // it, so nothing is released or taken off the priority list on first registration.
            VehicleModeEnum prevState = VehicleModeEnum.Any;

            if (!Vehicles.ContainsKey(veh.ID))
            {
                // Added vehicle.
                vehInfo = new VehicleStateInfo(veh, newState);

                switch (veh.TheVehicle.Type)
                {
                    case MineVehicle.VehicleTypeEnum.Loader:
                        vehInfo = new LoaderInfo((ILoaderVehicle)veh, newState, LoaderStateEnum.None);
                        LoadersInfoList.Add(veh.ID, (LoaderInfo)vehInfo);
                        LoaderVehicleProcess loaderVeh = (LoaderVehicleProcess)veh;
                        // Loaders that prioritize faces are also kept for
                        // PrioritizedFaceIsAvailable.
                        if (((LoaderVehicle)veh.TheVehicle).PrioritizeFaces == true)
                        {
                            if (LoadersWithPrioritizedHeaders == null)
                            {
                                LoadersWithPrioritizedHeaders = new List<LoaderVehicleProcess>();
                            }

                            LoadersWithPrioritizedHeaders.Add(loaderVeh);
                        }
                        break;

                    case MineVehicle.VehicleTypeEnum.EquipmentCarrier:
                        vehInfo = new LoaderInfo((ILoaderVehicle)veh, newState, LoaderStateEnum.None);
                        LoadersInfoList.Add(veh.ID, (LoaderInfo)vehInfo);
                        break;

                    case MineVehicle.VehicleTypeEnum.Truck:
                        vehInfo = new TruckInfo((TruckVehicleProcess)veh);
                        TruckInfoList.Add(veh.ID, (TruckInfo)vehInfo);
                        break;
                }

                Vehicles.Add(veh.ID, vehInfo);
            }
            else
            {
                // A known vehicle only has its mode updated; TimeWhenFree keeps its old value
                // unless the ToBeFree step below sets it.
                vehInfo = Vehicles[veh.ID];
                prevState = vehInfo.State;
                vehInfo.State = newState;
            }

            #region Plugin
            // When work comes from a plugin, the plugin picks the work and the method returns
            // here, skipping the reservation release and the search below. stateTime is the
            // remaining repair time in maintenance, the given time for failure or service, and 0
            // for any other state.
            if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin == true)
            {
                double stateTime = 0.0;
                switch (veh.State)
                {
                    case ObjectStateEnum.Maintenance:
                        stateTime = veh.TimeUntilRepaired;
                        break;

                    case ObjectStateEnum.Failure:
                    case ObjectStateEnum.Serviceing:
                        stateTime = time;
                        break;
                }

                // The plugin receives the vehicle's object state and stateTime and returns an
                // assignment, which the works manager turns into a work location; that result,
                // null included, is what this method returns.
                SyvoLia.Baseclasses.AssignedWorkInformation awi = Simulator.Instance.WorkManagerPlugin.VehicleStateChanged( veh.ID, veh.State, stateTime);
                WorkLocationInfo workAt = Simulator.Instance.Works.HandleWorkAssignmentFromPlugin(awi);


                if (workAt == null)
                {
                    return null;
                }

                return workAt;
            }
            #endregion

            #region Release trucks
            // Check if an earlier assigned truck shall be released.
            if (veh.TheVehicle.Type == MineVehicle.VehicleTypeEnum.Truck)
            {
                // Runs only for a truck leaving Busy that still holds a positive reservation
                // matching its current work location. Its amount is taken back off the activity's
                // ReservedAmountByTrucksAtLocation, and the truck's reservation record is then
                // cleared.
                if (prevState == VehicleModeEnum.Busy && veh.WorkLocation != null && TruckInfoList[veh.ID].ReservedAmount != null && TruckInfoList[veh.ID].ReservedAmount.Amount > 0 && TruckInfoList[veh.ID].ReservedAmount.IsAmountResrvedAtLocation(veh.WorkLocation))
                {
                    // The activity is the one the truck last worked on or, when it has no last
                    // activity, the location's current activity.
                    ActivityStatus actStat = veh.LastActivityDone == null ? veh.WorkLocation.Loc.CurrentActivityStatus : veh.LastActivityDone.ActivityStatus;
                    if (actStat.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                    {
                        actStat.LTStatus.ReservedAmountByTrucksAtLocation -= TruckInfoList[veh.ID].ReservedAmount.Amount;

                        // Example: a total of 40000 with the truck holding 40000 gives 0, so the
                        // reservation time stamp is reset to -1. The stamp is reset only on an
                        // exact zero; a result such as 30000 minus 40000 is clamped to 0 next
                        // without touching the stamp.
                        if (actStat.LTStatus.ReservedAmountByTrucksAtLocation == 0)
                        {
                            actStat.LTStatus.LastReservedAmountTime = -1.0;
                        }
                        if( actStat.LTStatus.ReservedAmountByTrucksAtLocation < 0)
                        {
                            actStat.LTStatus.ReservedAmountByTrucksAtLocation = 0;
                        }
                    }

                    if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.ReservedAmountAtLocation) && Simulator.DebugFilters.ShallDebugLocation(veh.WorkLocation.Loc))
                    {
                        Simulator._logger.InfoFormat("{0} oldstate=busy; Loc:{1}; Reserved amount:{2}; Slave vehicles working:{3}", Simulator.SimulationDate, veh.WorkLocation.Loc.Name, actStat.LTStatus.ReservedAmountByTrucksAtLocation, actStat.TotalSlaveVehiclesWorkingAtLocation);
                    }

                    // Cleared whatever the activity type, so every truck that entered this block
                    // gives up its reservation record.
                    TruckInfoList[veh.ID].ReservedAmount = null;
                }
            }

            switch (newState)
            {
                case VehicleModeEnum.ToBeFree:
                    // double.MaxValue is stored as is, as an open-ended free time. Any other value
                    // is a duration: 120 at simulation time 1000 gives TimeWhenFree 1120.
                    if (time == double.MaxValue)
                    {
                        vehInfo.TimeWhenFree = time;
                    }
                    else
                    {
                        vehInfo.TimeWhenFree = time + Simulator.Instance.CurrentSimulationTime;
                    }
                    break;

                case VehicleModeEnum.Free:
                    // A vehicle turning Free also goes through the availability check, which can
                    // release loader and truck ties if it has just left Available.
                    VehicleNonAvailableStateChanged(veh);
                    if (veh.WorkLocation != null)
                    {
                        // The old work location is dropped only when the vehicle cannot go on
                        // there. First, it has no last activity, its last non-parallel activity is
                        // not the location's current one, or its parallel activity was aborted.
                        // Then, the location has no current activity or the vehicle cannot perform
                        // it there.
                        if (veh.LastActivityDone == null || ((veh.LastActivityDone.ActivityStatus.IsParallelAndActive == false && veh.LastActivityDone.ActivityStatus != veh.WorkLocation.Loc.CurrentActivityStatus) || (veh.LastActivityDone.ActivityStatus.IsParallelAndActive == true && veh.LastActivityDone.ActivityStatus.ParallelInfo.RunMode == ParallelModeEnum.Abort)))
                        {
                            if (veh.WorkLocation.Loc.CurrentActivityStatus == null || veh.CanVehiclePerformActivity(veh.WorkLocation.Loc.Area, veh.WorkLocation.Loc.CurrentActivityStatus.TheActivity, veh.TheVehicle.MasterVehicle, veh.WorkLocation.Loc.CurrentActivityStatus.CurrentPhase, veh.WorkLocation.Loc.Cycle != null && veh.WorkLocation.Loc.Cycle.ActivityListType == ActivityCycle.ActivityListTypeEnum.ParallelLevel2) == false)
                            {
                                // A truck losing its location also loses its loader tie.
                                if (veh.TheVehicle.Type == MineVehicle.VehicleTypeEnum.Truck)
                                {
                                    ((TruckVehicleProcess)veh).AssignedToLoaderID = Guid.Empty;
                                }

                                veh.WorkLocation = null;
                            }
                        }
                    }

                    // A location whose lock list is marked LockedAndRemoved is never kept as a
                    // work location.
                    if (veh.WorkLocation != null && veh.WorkLocation.Loc.LockList.LockedAndRemoved)
                    {
                        if (veh.TheVehicle.Type == MineVehicle.VehicleTypeEnum.Truck)
                        {
                            ((TruckVehicleProcess)veh).AssignedToLoaderID = Guid.Empty;
                        }

                        veh.WorkLocation = null;
                    }
                    break;
            }

            // In every mode but Free, any reservation is released here; Free vehicles keep theirs
            // so that the search below can use them.
            if (newState != VehicleModeEnum.Free)
            {
                if (veh.LockList.HasReservation())
                {
                    // A vehicle leaving while not Available may cost its reserved activity: it is
                    // passed for invalidation when a master leaves work that slaves are doing, or
                    // when a slave leaves work that at most one vehicle is doing. && binds tighter
                    // than ||, so each side pairs a role with its own count.
                    if (veh.State != ObjectStateEnum.Available)
                    {
                        LockInfo lockInfo = veh.LockList.GetLocks(LockInfo.LockTypeEnum.Reserved);
                        if (lockInfo.LocInfo.Activity != null)
                        {
                            if (veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Master && lockInfo.LocInfo.Activity.SlaveVehiclesWorking > 0 ||
                                veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Slave && lockInfo.LocInfo.Activity.VehiclesWorking <= 1)
                            {
                                lockInfo.LocInfo.Loc.CheckAndInvalidateActivity(lockInfo.LocInfo.Activity, veh.ID);
                            }
                        }
                    }

                    // The reserved lock is removed whether or not the activity was invalidated.
                    veh.LockList.RemoveLock(null, LockInfo.LockTypeEnum.Reserved);
                }
            }
            #endregion

            #region Try to find a new assignment.
            // Search by vehicle type. Only the Free branches can return a location. A truck
            // turning Busy reserves ore and the method returns null, and equipment carriers never
            // get a location here.
            switch (veh.TheVehicle.Type)
            {
                case MineVehicle.VehicleTypeEnum.Truck:
                    TruckVehicleProcess truck = (TruckVehicleProcess)veh;

                    if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && Simulator.Instance.CurrentSimulationTime >= Simulator.SimulationDebugStartTime && Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                    {
                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} in change state. New state:{2}. Time when free:{3}", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name, newState, vehInfo.TimeWhenFree);
                    }

                    switch (newState)
                    {
                        case VehicleModeEnum.Free:
                            // Holds the work location from before any reassignment so that the
                            // truck can be sent back to it.
                            WorkLocationInfo oldLocation = veh.WorkLocation;

                            if (veh.WorkLocation != null)
                            {
                                // If the location has finished more work cycles than this
                                // assignment records, the assignment is moved to the current cycle
                                // before it is checked.
                                if (veh.WorkLocation.Loc.CurrentWorkCyclesDone != veh.WorkLocation.Round)
                                {
                                    veh.WorkLocation.AssignActivity(veh.WorkLocation.Activity, veh.WorkLocation.Loc.CurrentWorkCyclesDone);
                                }

                                // The truck tries to stay where it was when it was alone there.
                                // That means a non-parallel last activity, or none, with no slave
                                // vehicles on the location's current activity, or a parallel
                                // activity that was not aborted.
                                if ((((veh.LastActivityDone == null || veh.LastActivityDone.ActivityStatus.IsParallelAndActive == false) && (veh.WorkLocation.Loc.CurrentActivityStatus != null && veh.WorkLocation.Loc.CurrentActivityStatus.SlaveVehiclesWorking == 0)) || (veh.LastActivityDone != null && veh.LastActivityDone.ActivityStatus.IsParallelAndActive == true && veh.LastActivityDone.ActivityStatus.ParallelInfo.RunMode != ParallelModeEnum.Abort)))
                                {
                                    if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugLocation(veh.WorkLocation.Loc) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                                    {
                                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} is alone truck at location. Location {2} is checked", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name, veh.WorkLocation.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)veh.WorkLocation.Loc).ThisSection.OriginalName : veh.WorkLocation.Loc.Name);
                                    }

                                    // It goes back to the same location only if the current
                                    // activity still has a positive entry in InWorkList and
                                    // CheckWork gives a non-negative score. Otherwise the activity
                                    // is passed to CheckAndInvalidateActivity and the search goes
                                    // on.
                                    if (veh.WorkLocation.Loc.InWorkList[veh.WorkLocation.Loc.CurrentActivityStatus.Index] > 0 && veh.CheckWork(oldLocation, ActivityTypeEnum.Move, true, false, out WorkPossibilityEnum poss) >= 0.0)
                                    {
                                        Simulator.Instance.Works.AssignWorkForVehicle(veh, oldLocation);

                                        return oldLocation;
                                    }

                                    oldLocation.Loc.CheckAndInvalidateActivity(veh.WorkLocation.Activity, veh.ID);
                                }
                            }

                            // With a reservation, the truck takes only reserved work. If none of
                            // its reservations hold, no waiting-loader or general search follows
                            // and the method returns null.
                            if (veh.LockList.HasReservation())
                            {
                                // GetPriorityAssignmentForVehicle removes each lock it examines,
                                // so a returned lock is already gone from the truck's list.
                                LockInfo lockInfo = GetPriorityAssignmentForVehicle(veh);
                                if (lockInfo != null)
                                {
                                    if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugLocation(lockInfo.LocInfo.Loc) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                                    {
                                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} in change state. Reservation location:{2}", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name, lockInfo.LocInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)lockInfo.LocInfo.Loc).ThisSection.OriginalName : lockInfo.LocInfo.Loc.Name);
                                    }

                                    Simulator.Instance.Works.AssignWorkForVehicle(veh, lockInfo.LocInfo);
                                    return lockInfo.LocInfo;
                                }
                                else
                                {
                                    if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                                    {
                                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} in change state. Has reservation but didn't get work at the location", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name);
                                    }
                                }
                            }
                            else
                            {
                                // Without a reservation, the truck first looks for work through
                                // loaders on the priority list, then for any work.
                                WorkLocationInfo waitingLoaderWork = CheckForWorkOnWaitingLoaders(veh);
                                if (waitingLoaderWork != null)
                                {
                                    bool canVehicleWorkAtLocation;
                                    // Capability is checked only when the found location differs
                                    // from the truck's current one or the truck has none; at its
                                    // own location the truck is accepted without this check.
                                    if (veh.WorkLocation != null && waitingLoaderWork.Loc.ID != veh.WorkLocation.Loc.ID)
                                    {
                                        canVehicleWorkAtLocation = veh.CanVehicleWorkAtLocation(waitingLoaderWork, ActivityTypeEnum.Move, waitingLoaderWork.Production, false) == WorkPossibilityEnum.Ok;
                                        if (canVehicleWorkAtLocation == false)
                                        {
                                            waitingLoaderWork = null;
                                        }
                                    }
                                    else if (veh.WorkLocation == null)
                                    {
                                        canVehicleWorkAtLocation = veh.CanVehicleWorkAtLocation(waitingLoaderWork, ActivityTypeEnum.Move, waitingLoaderWork.Production, false) == WorkPossibilityEnum.Ok;
                                        if (canVehicleWorkAtLocation == false)
                                        {
                                            waitingLoaderWork = null;
                                        }
                                    }

                                    if (waitingLoaderWork != null)
                                    {
                                        if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                                        {
                                            Simulator._logger.InfoFormat("Time:{0}; Vehicle {1}. Check for waiting loaders. Veh work loc:{2}. Found work location:{3}", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name, truck.WorkLocation == null || truck.WorkLocation.Loc == null ? "Nothing" : truck.WorkLocation.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)truck.WorkLocation.Loc).ThisSection.OriginalName : truck.WorkLocation.Loc.Name,
                                           waitingLoaderWork == null ? "Nothing" : waitingLoaderWork.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)waitingLoaderWork.Loc).ThisSection.OriginalName : waitingLoaderWork.Loc.Name);
                                        }

                                        // The truck is assigned here only if its next state is not
                                        // Busy and no slave vehicle works the activity yet; in the
                                        // other cases the location is still returned to the
                                        // caller.
                                        ObjectStateEnum nextState = veh.GetNextState(false);
                                        if (nextState != ObjectStateEnum.Busy && waitingLoaderWork.Activity.SlaveVehiclesWorking == 0)
                                        {
                                             Simulator.Instance.Works.AssignWorkForVehicle(veh, waitingLoaderWork);
                                        }

                                        return waitingLoaderWork;
                                    }
                                }

                                if (waitingLoaderWork == null)
                                {
                                    if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                                    {
                                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} in change state. Check work on all locations", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name);
                                    }

                                    // Last resort: a general work search, whose result this method
                                    // returns without calling AssignWorkForVehicle itself.
                                    WorkLocationInfo workAtLocation = Simulator.Instance.Works.Look4Work(veh, true, true);
                                    if (workAtLocation != null)
                                    {
                                        if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                                        {
                                            Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} found work. Location:{2}", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name, workAtLocation == null ? "Nothing" : workAtLocation.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)workAtLocation.Loc).ThisSection.OriginalName : workAtLocation.Loc.Name);
                                        }

                                        return workAtLocation;
                                    }
                                    else
                                    {
                                        if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                                        {
                                            Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} did not found any work", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name);
                                        }
                                    }
                                }
                            }
                            break;

                        case VehicleModeEnum.Busy:
                            // Ore is reserved only while the truck's object state is Busy or
                            // Available, and the truck needs a work location for it.
                            if (veh.State == ObjectStateEnum.Busy || veh.State == ObjectStateEnum.Available)
                            {
                                // Reserve the amount.
                                long amountToReserve = 100;
                                // amountToReserve is a percentage: 100 by default, or the
                                // location's fill factor. Example: fill factor 80 and tramming
                                // capacity 25000 give 80 * 25000 / 100 = 20000. The long division
                                // truncates, so 33 percent of 10 gives 3.
                                if (veh.TheVehicle.UseFillFactor == true)
                                {
                                    amountToReserve = veh.WorkLocation.Loc.GetFillFactor(false);
                                }

                                amountToReserve = ((amountToReserve * truck.TrammingCapacity) / 100);

                                if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                                {
                                    Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} got busy", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name);
                                }

                                ReserveAmountAtLocation(veh.WorkLocation, amountToReserve);
                                // The record keeps the location ID and its current cycle count;
                                // when the truck later leaves Busy, the release step near the top
                                // tests it with IsAmountResrvedAtLocation.
                                TruckInfoList[truck.ID].ReservedAmount = new ReservedAmountInfo(amountToReserve, veh.WorkLocation.Loc.ID, veh.WorkLocation.Loc.CurrentWorkCyclesDone);

                                if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.ReservedAmountAtLocation) && Simulator.DebugFilters.ShallDebugLocation(veh.WorkLocation.Loc))
                                {
                                    Simulator._logger.InfoFormat("{0} Veh:{4}; Loc:{1}; Reserved amount:{2}; Slave vehicles working:{3}", Simulator.SimulationDate, veh.WorkLocation.Loc.Name, veh.WorkLocation.Loc.CurrentActivityStatus.LTStatus.ReservedAmountByTrucksAtLocation, veh.WorkLocation.Loc.CurrentActivityStatus.TotalSlaveVehiclesWorkingAtLocation, veh.TheVehicle.Name);
                                }
                            }
                            break;
                    }
                    break;

                case MineVehicle.VehicleTypeEnum.Loader:
                    switch (prevState)
                    {
                        // A loader leaving Free leaves the priority list, but for one waiting for more
                        // trucks that gets busy: it keeps its place, with its location, for the trucks that come free.
                        case VehicleModeEnum.Free:
                            if (LoadersInfoList[veh.ID].LoaderState == LoaderStateEnum.WaitMoreTrucks && newState == VehicleModeEnum.Busy)
                            {
                                break;
                            }
                            PriorityListForLoaders.Remove(veh.ID);
                            ((ILoaderVehicle)veh).TimeAtPriorityList = -1;
                            break;

                        case VehicleModeEnum.Busy:
                            // A loader that leaves Busy without a work location, or for a break, stops
                            // waiting for trucks.
                            if (veh.WorkLocation == null || newState == VehicleModeEnum.ToBeFree)
                            {
                                SetLoaderWaitState((ILoaderVehicle)veh, LoaderStateEnum.None, 0, null);
                            }
                            break;
                    }

                    switch (newState)
                    {
                        case VehicleModeEnum.Free:
                            // A loader with a reservation tries it first; unlike a truck, it still
                            // falls through to a general search when no reservation holds.
                            if (veh.LockList.HasReservation())
                            {
                                LockInfo lockInfo = GetPriorityAssignmentForVehicle(veh);
                                if (lockInfo != null)
                                {
                                    if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugLocation(lockInfo.LocInfo.Loc) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                                    {
                                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} in change state. Reservation location:{2}", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name, lockInfo.LocInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)lockInfo.LocInfo.Loc).ThisSection.OriginalName : lockInfo.LocInfo.Loc.Name);
                                    }

                                    Simulator.Instance.Works.AssignWorkForVehicle(veh, lockInfo.LocInfo);
                                    return lockInfo.LocInfo;
                                }
                                else
                                {
                                    if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                                    {
                                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} in change state. Has reservation but didn't get work at the location", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name);
                                    }
                                }
                            }
                            return SearchWorkForVehicle(veh);
                    }
                    break;

                case MineVehicle.VehicleTypeEnum.EquipmentCarrier:
                    if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle(veh))
                    {
                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} in change state. New state:{2}. Time when free:{3}", Simulator.Instance.CurrentSimulationTime, veh.TheVehicle.Name, newState, vehInfo.TimeWhenFree);
                    }

                    // Equipment carriers only update their place on the priority list here. One
                    // leaving Busy drops its wait state and list place when it has no work
                    // location, or when it is neither working nor free.
                    switch (prevState)
                    {
                        case VehicleModeEnum.Free:
                            PriorityListForLoaders.Remove(veh.ID);
                            ((ILoaderVehicle)veh).TimeAtPriorityList = -1;
                            break;

                        case VehicleModeEnum.Busy:
                            if (veh.WorkLocation == null || (veh.IsCurrentlyWorking == false && veh.IsFree == false))
                            {
                                SetLoaderWaitState((ILoaderVehicle)veh, LoaderStateEnum.None, 0, null);
                                PriorityListForLoaders.Remove(veh.ID);
                            }
                            break;
                    }
                    break;

                case MineVehicle.VehicleTypeEnum.BulldozerEquipment:
                    // Check for an assignment. 
                    switch (newState)
                    {
                        case VehicleModeEnum.Free:
                            // Same order as for loaders: reservation first, then a general search.
                            if (veh.LockList.HasReservation())
                            {
                                LockInfo lockInfo = GetPriorityAssignmentForVehicle(veh);
                                if (lockInfo != null)
                                {
                                    Simulator.Instance.Works.AssignWorkForVehicle(veh, lockInfo.LocInfo);
                                    return lockInfo.LocInfo;
                                }
                            }

                            return SearchWorkForVehicle(veh);
                    }
                    break;

                case MineVehicle.VehicleTypeEnum.DrillMachine:
                    if (veh.TheVehicle.Type != MineVehicle.VehicleTypeEnum.MultiFunctional || ((MultiFunctionalVehicle)veh.TheVehicle).HasFunction(ActivityTypeEnum.Cleaning, ObjectTypeEnum.Slave, Guid.Empty))
                    {
                        // Only Free is handled. A reservation that yields no work ends with null,
                        // and with no reservation a general search runs.
                        switch (newState)
                        {
                            case VehicleModeEnum.Free:
                                if (veh.LockList.HasReservation())
                                {
                                    LockInfo lockInfo = GetPriorityAssignmentForVehicle(veh);
                                    if (lockInfo != null)
                                    {
                                        Simulator.Instance.Works.AssignWorkForVehicle(veh, lockInfo.LocInfo);
                                        return lockInfo.LocInfo;
                                    }
                                }
                                else
                                {
                                    return Simulator.Instance.Works.Look4Work(veh, true, true);
                                }
                                break;
                        }
                    }
                    break;
            }
            #endregion

            // Reached for every mode change that finds no new work.
            return null;
        }

        /// <summary>
        /// Request specified truck(s) for a loader. Search and reserver a truck for a loader.
        /// </summary>
        /// <param name="loader">The loader that looking for trucks.</param>
        /// <param name="required">Minimum number of trucks needed.</param>
        /// <param name="desired">If possible try to get this number of trucks.</param>
        /// <returns></returns>
        public List<TruckInfo> RequestTrucks(ILoaderVehicle loader, int required, int desired, WorkLocationInfo locInfo, bool onlyCheck)
        {
            TruckInfo currInfo = null;
            int assigned = 0;
            List<TruckInfo> trucksFound = null;
            int count = 0;
            // required 0 asks for at most one free truck: only the free-truck step is used, and
            // the scan stops at the first truck that reaches the end of the loop body.
            bool onlyOne = required == 0;
            // totalNeed starts as the location's total amount. Each accepted truck subtracts the
            // load it can still take, and both loops stop once it reaches zero or below.
            double totalNeed = locInfo.Loc.TotalAmount;

            // Check for specified trucks.
            if (onlyOne == false && locInfo.Loc.LockList.LockedForSpecificSlaveVehicleExist)
            {
                // When the location is locked to specific slave vehicles and more than one truck
                // may be taken, the locked trucks are returned with no mode, capacity or
                // priority-list checks. Each one must be registered in TruckInfoList.
                trucksFound = new List<TruckInfo>();
                List<LockInfo> hasSpecificList = locInfo.Loc.LockList.GetLocks(LockInfo.LockTypeEnum.LockedToSpecificVehicle, MineVehicle.VehicleTypeEnum.Truck);
                if (hasSpecificList != null)
                {
                    for (count = 0; count < hasSpecificList.Count; count++)
                    {
                        trucksFound.Add(TruckInfoList[hasSpecificList[count].TheVehicle.ID]);
                    }
                }
            }
            else
            {
                bool allowAssign = false;
                int tempStartIdx = 0;

                if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle((MineVehicleProcess)loader))
                {
                    Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} in request trucks. Location:{2}", Simulator.Instance.CurrentSimulationTime, loader.LoaderVehicleData.Name, locInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)locInfo.Loc).ThisSection.OriginalName : locInfo.Loc.Name);
                }

                try
                {
                    if (locInfo.Loc.LoadUntilEmptyMode == LoadAmountModeEnum.AmountByTruckBased)
                    {
                        switch (locInfo.Activity.CurrentTransportMethod)
                        {
                            case TransportMethodEnum.TruckTransport:
                                // In truck-based load mode with truck transport, a location
                                // holding less ore than the area's average truck capacity gets no
                                // trucks and the loader is not queued. Example: 15000 of ore
                                // against an average of 20000 returns null.
                                long avgTruckCapacity = Simulator.Instance.GetAverageTruckCapacity(locInfo.Loc.Area);

                                RockInfo oreInLoc = locInfo.Loc.GetRockAtLoc(-1);

                                if (oreInLoc.Amount < avgTruckCapacity)
                                {
                                    // The ore is not enought for one truck.
                                    return null;
                                }
                                break;
                        }
                    }

                    SearchInfo searchInfo = null;
                    TruckVehicleProcess trk = null;
                    // Steps run while ore is still needed and either required trucks are missing
                    // or the step is a Free step with desired trucks left, so extra trucks come
                    // only from Free steps. Example: with required 1 and desired 2, the first step
                    // takes up to three free trucks; at the next, ToBeFree, step required is 0 and
                    // the loop ends.
                    for (count = 0; totalNeed > 0 && count < SearchOrder.Count && (required > 0 || (SearchOrder[count].State == VehicleModeEnum.Free && desired > 0)); count++)
                    {
                        tempStartIdx = 0;
                        allowAssign = true;
                        // A single-truck call reuses the free-truck step whatever count is.
                        searchInfo = onlyOne ? SearchInfoForFreeVehicle : SearchOrder[count];
                        do
                        {
                            // Reset on each pass; it becomes true again only if this truck is
                            // taken.
                            allowAssign = false;

                            // FindTruck moves tempStartIdx past the truck it returns, so each pass
                            // sees the next matching truck of the same step.
                            currInfo = FindTruck(searchInfo.State, searchInfo.AssignedTo, loader.ID, searchInfo.FreeWithinATimeLimit, ref tempStartIdx);
                            if (currInfo != null)
                            {
                                trk = (TruckVehicleProcess)currInfo.Vehicle;

                                // continue in a do-while jumps to the loop condition; with
                                // currInfo set and allowAssign false, the scan moves on to the
                                // next truck.
                                if (locInfo.Loc.LockList.LockedForSpecificVehicleExist && locInfo.Loc.LockList.HasLock(currInfo.Vehicle, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true) == false)
                                {
                                    // Specified vechicles in use, skip the truck for will change to other states.
                                    continue;
                                }

                                // Trucks in an unavailable state, or heading for one, are passed
                                // over in the same way.
                                if (currInfo.Vehicle.IsOrShallBeUnavailable)
                                {
                                    continue;
                                }

                                // A truck close to clearing a loading location ends the request.
                                // The loader waits for one truck, with locInfo kept only if the
                                // loader is Busy, and null is returned, dropping any trucks
                                // already found.
                                if (searchInfo.State == VehicleModeEnum.WorkCompleted)
                                {
                                    // The truck has completed the loader.
                                    if (loader.State == ObjectStateEnum.Busy)
                                    {
                                        SetLoaderWaitState(loader, LoaderStateEnum.WaitRequest, 1, locInfo);
                                    }
                                    else
                                    {
                                        SetLoaderWaitState(loader, LoaderStateEnum.WaitRequest, 1, null);
                                    }

                                    return null;
                                }
                                else if (currInfo.State == VehicleModeEnum.Free)
                                {
                                    // Prevent trucks that just completed a loader but goes to loader on its way so the location is not correct and the truck count is not correct either.
                                    if (currInfo.Vehicle.WorkLocation != null && trk.AssignedToLoaderID != Guid.Empty && trk.AssignedToLoaderID != loader.ID)
                                    {
                                        if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle((MineVehicleProcess)currInfo.Truck))
                                        {
                                            Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} is free but has work location:{2} (# trucks at work location:{3})", Simulator.Instance.CurrentSimulationTime, currInfo.Vehicle.TheVehicle.Name, currInfo.Vehicle.WorkLocation.Loc.Name, currInfo.Vehicle.WorkLocation.Activity.SlaveVehiclesWorking);
                                        }

                                        // A free truck still headed for another loader's location
                                        // is skipped only when no slave vehicle works that
                                        // activity.
                                        if (currInfo.Vehicle.WorkLocation.Activity != null && currInfo.Vehicle.WorkLocation.Activity.SlaveVehiclesWorking == 0)
                                        {
                                            continue;
                                        }
                                    }
                                }
                                else if (currInfo.State == VehicleModeEnum.ToBeFree)
                                {
                                    // Check that the truck has not already been assigned by another loader.
                                    if (trk.AssignedToLoaderID != Guid.Empty && currInfo.Vehicle.WorkLocation != null && searchInfo.AssignedTo == SearchInfo.AssignmentEnum.AssignedButFree)
                                    {
                                        // A soon-free truck tied to another loader is left to it
                                        // if that loader becomes free within RequestTimeLimit.
                                        // Example: that loader frees at 1200 and now is 1000, so
                                        // 200 < 300 and the truck is skipped. The tied loader must
                                        // be in LoadersInfoList.
                                        LoaderInfo assignedLoaderInfo = LoadersInfoList[trk.AssignedToLoaderID];

                                        if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle(trk))
                                        {
                                            Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} found but assigned to loader {2}. Loader becomes free at:{3}", Simulator.Instance.CurrentSimulationTime, currInfo.Vehicle.TheVehicle.Name, assignedLoaderInfo.Vehicle.TheVehicle.Name, assignedLoaderInfo.TimeWhenFree);
                                        }

                                        if ((assignedLoaderInfo.TimeWhenFree - Simulator.Instance.CurrentSimulationTime) < RequestTimeLimit)
                                        {
                                            continue;
                                        }
                                    }
                                }

                                if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle((MineVehicleProcess)loader))
                                {
                                    Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} in request trucks. Found truck:{2} (state:{3} - time when free:{4})", Simulator.Instance.CurrentSimulationTime, loader.LoaderVehicleData.Name, currInfo.Vehicle.TheVehicle.Name, currInfo.State, currInfo.TimeWhenFree);
                                }

                                // Only an Ok answer lets the truck be considered further; any
                                // other answer leaves allowAssign false and the scan goes on.
                                switch (currInfo.Vehicle.CanVehicleWorkAtLocation(locInfo, locInfo.Activity.TheActivity.Type, locInfo.Production, false))
                                {
                                    case WorkPossibilityEnum.Ok:
                                        // CanTruckTakeWorkAtLocation then checks open slave slots,
                                        // the works list and ore not yet reserved by other trucks.
                                        if (CanTruckTakeWorkAtLocation(currInfo.Truck, loader, locInfo))
                                        {
                                            // For checking ok.
                                            if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle((MineVehicleProcess)loader))
                                            {
                                                Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} in request trucks. Shall assign truck as:{2}", Simulator.Instance.CurrentSimulationTime, loader.LoaderVehicleData.Name, required > 0 ? "Required" : "Extra");
                                            }

                                            // A fill factor of 100 is used when the location has
                                            // no rock property.
                                            totalNeed -= currInfo.Truck.GetLoadAmountLeft(locInfo.Loc.RockProperty == null ? 100 : locInfo.Loc.RockProperty.GetFillFactor(false), true);

                                            // Required trucks are counted first; once required
                                            // reaches 0, further trucks use up desired instead.
                                            switch (required > 0)
                                            {
                                                case true:
                                                    if (trucksFound == null)
                                                    {
                                                        trucksFound = new List<TruckInfo>();
                                                    }

                                                    trucksFound.Add(currInfo);

                                                    assigned++;
                                                    required--;

                                                    allowAssign = true;
                                                    break;

                                                default:
                                                    if (trucksFound == null)
                                                    {
                                                        trucksFound = new List<TruckInfo>();
                                                    }

                                                    trucksFound.Add(currInfo);

                                                    assigned++;
                                                    desired--;

                                                    allowAssign = true;
                                                    break;
                                            }
                                        }
                                        break;
                                }
                            }

                            // In single-truck mode the scan stops after the first truck that
                            // reaches this point, taken or not; trucks skipped by continue above
                            // never get here.
                            if (onlyOne == true)
                            {
                                break;
                            }
                        } while (totalNeed > 0 && ((allowAssign && (required > 0 || (searchInfo.State == VehicleModeEnum.Free && desired > 0))) ||
                                (allowAssign == false && currInfo != null)));

                        if (onlyOne == true)
                        {
                            break;
                        }
                    }
                }
                catch
                {
                    Console.WriteLine("jh");
                }

                // Required trucks are still missing. A loader already on the priority list gets
                // null, which discards the trucks found. A new one joins the list in WaitRequest
                // and receives the partial list, with its location recorded only while it is Busy.
                if (required > 0)
                {
                    try
                    {
                        if (PriorityListForLoaders.Contains(loader.ID))
                        {
                            return null;
                        }
                    }
                    catch (Exception)
                    {
                        // PriorityListForLoaders is changed by another thread. Must skip this.
                    }

                    if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) && Simulator.DebugFilters.ShallDebugVehicle((MineVehicleProcess)loader))
                    {
                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} is added on priority list", Simulator.Instance.CurrentSimulationTime, loader.LoaderVehicleData.Name);
                    }

                    if (loader.State == ObjectStateEnum.Busy)
                    {
                        SetLoaderWaitState(loader, LoaderStateEnum.WaitRequest, 0, locInfo);
                    }
                    else
                    {
                        SetLoaderWaitState(loader, LoaderStateEnum.WaitRequest, 0, null);
                    }
                }
            }

            // null when no truck was taken; the specific-vehicle path can return an empty list.
            return trucksFound;
        }

        /// <summary>
        /// Request and reserve the truck/specified slave vehicle for the location. The vehicle must not be free.
        /// </summary>
        /// <param name="locInfo">For what work.</param>
        /// <returns>The truck found.</returns>
        public List<VehicleStateInfo> RequestAndReserveSlaveVehicle(ActivityTypeEnum actType, WorkLocationInfo locInfo, bool onlyCheck)
        {
            VehicleStateInfo currInfo = null;
            List<VehicleStateInfo> vehicleList = null;
            int count = 0;

            // Specific slave locks for this activity type decide the list, and each locked vehicle
            // must be in Vehicles.
            if (locInfo.Loc.LockList.LockedForSpecificSlaveVehicleExist)
            {
                List<LockInfo> hasSpecificList = locInfo.Loc.LockList.GetLocks(LockInfo.LockTypeEnum.LockedToSpecificVehicle, actType, ObjectTypeEnum.Slave);
                if (hasSpecificList != null)
                {
                    vehicleList = new List<VehicleStateInfo>(hasSpecificList.Count);
                    for (count = 0; count < hasSpecificList.Count; count++)
                    {
                        vehicleList.Add(Vehicles[hasSpecificList[count].TheVehicle.ID]);
                    }
                }
            }
            else
            {
                bool allowAssign = false;
                int tempStartIdx = 0;

                try
                {
                    // The outer loop ends after the first step that yields a vehicle, so this path
                    // returns at most one vehicle. Only each step's State and FreeWithinATimeLimit
                    // are used; the assignment filter applies to trucks only.
                    for (count = 0; count < SearchOrder.Count && allowAssign == false; count++)
                    {
                        tempStartIdx = 0;
                        allowAssign = false;

                        do
                        {
                            allowAssign = false;

                            // Will be true when a truck fits (even if it is not assigned yet).
                            currInfo = FindVehicle(locInfo.Production ? ActivityCategoryEnum.Production : ActivityCategoryEnum.Development, SearchOrder[count].State, SearchOrder[count].FreeWithinATimeLimit, actType, ObjectTypeEnum.Slave, ref tempStartIdx);
                            // FindVehicle has already filtered by the work's category and activity
                            // type in the slave role; the checks below match those in
                            // RequestTrucks.
                            if (currInfo != null)
                            {
                                // Check if the location requires specified vehicles.
                                if (locInfo.Loc.LockList.LockedForSpecificVehicleExist && locInfo.Loc.LockList.HasLock(currInfo.Vehicle, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true) == false)
                                {
                                    // Specified vechicles in use, skip the truck for will change to other states.
                                    continue;
                                }

                                if (currInfo.Vehicle.IsOrShallBeUnavailable)
                                {
                                    continue;
                                }

                                switch (currInfo.Vehicle.CanVehicleWorkAtLocation(locInfo, locInfo.Activity.TheActivity.Type, locInfo.Production, false))
                                {
                                    case WorkPossibilityEnum.Ok:
                                        allowAssign = true;
                                        vehicleList = new List<VehicleStateInfo>(1) { currInfo };
                                        break;
                                }
                            }
                        } while (allowAssign == false && currInfo != null);
                    }
                }
                catch
                {
                    Console.WriteLine("jh");
                }
            }

            // Unless only checking, free vehicles get the work at once and the others get a
            // reserved lock for it, which GetPriorityAssignmentForVehicle consumes when they turn
            // Free.
            if (onlyCheck == false)
            {
                if (vehicleList != null && vehicleList.Count > 0)
                {
                    for (count = 0; count < vehicleList.Count; count++)
                    {
                        switch (vehicleList[count].State)
                        {
                            case VehicleModeEnum.Free:
                                Simulator.Instance.Works.AssignWorkForVehicle(vehicleList[count].Vehicle, locInfo);
                                break;

                            default:
                                ReserveVehicleForWork(vehicleList[count], locInfo);
                                break;
                        }
                    }
                }
            }

            return vehicleList;
        }

        /// <summary>
        /// This method shall be called after a truck has been successfully requested for a loader. Information about the combo is stored here.
        /// </summary>
        /// <param name="loader">The loader vehicle.</param>
        /// <param name="truck">The truck assigned.</param>
        /// <param name="locInfo">For what work.</param>
        public void AssignTrucksToLoaderAndLocation(ILoaderVehicle loader, List<TruckInfo> trucks, WorkLocationInfo locInfo, int totalNeeds)
        {
            // Every truck is bound with a release time of zero, the only value AssignTruckToLoader
            // accepts.
            for (int count = 0; count < trucks.Count; count++)
            {
                AssignTruckToLoader(trucks[count], 0, locInfo, loader);
            }

            // Example: totalNeeds 3 with two trucks leaves a gap of 1, so the loader stays queued
            // in WaitMoreTrucks with its location. Any nonzero gap, including more trucks than
            // needed, takes the same branch.
            if (totalNeeds - trucks.Count == 0)
            {
                // All the trucks needed are assigned. Remove this loader from the priority list.
                SetLoaderWaitState(loader, LoaderStateEnum.None, 0, null);
            }
            else
            {
                // This loader is waiting for more trucks.
                SetLoaderWaitState(loader, LoaderStateEnum.WaitMoreTrucks, totalNeeds, locInfo);
            }
        }

        /// <summary>
        /// Get the master vehicle that is in need of slave support.
        /// </summary>
        /// <param name="locInfo">The location info about work that is request.</param>
        /// <returns>Null or a MineVehicle.</returns>
        public MineVehicleProcess GetMasterVehicleWaiting(WorkLocationInfo locInfo)
        {
            // For loading transport, the first loader in priority order that is in WaitRequest and
            // can do the location's current activity as master is returned.
            switch (locInfo.Activity.TheActivity.Type)
            {
                case ActivityTypeEnum.LoadingTransport:
                    LoaderInfo loaderInfo = null;

                    for (int count = 0; count < PriorityListForLoaders.Count; count++)
                    {
                        loaderInfo = LoadersInfoList[PriorityListForLoaders[count]];
                        switch (loaderInfo.LoaderState)
                        {
                            case LoaderStateEnum.WaitRequest:
                                if (loaderInfo.Loader.CanVehiclePerformActivity(locInfo.Loc.Area, locInfo.Loc.CurrentActivityStatus.TheActivity, ObjectTypeEnum.Master, locInfo.Activity.CurrentPhase, false))
                                {

                                    return (MineVehicleProcess)loaderInfo.Loader;
                                }
                                break;
                        }
                    }
                    break;

                case ActivityTypeEnum.Cleaning:
                    MineVehicleProcess clearVehicle = null;
                    MineVehicle.VehicleTypeEnum vehTypeToSearch = MineVehicle.VehicleTypeEnum.BulldozerEquipment;

                    // Cleaning scans every simulator vehicle twice: first available bulldozers,
                    // then available multifunctional vehicles whose role for the activity is not
                    // slave. The first that can work there now and is allowed the activity is
                    // returned.
                    do
                    {
                        for (int count = 0; count < Simulator.Instance.Vehicles.Count; count++)
                        {
                            clearVehicle = Simulator.Instance.Vehicles[count];

                            if ((clearVehicle.State == ObjectStateEnum.Available) && (clearVehicle.TheVehicle.Type == vehTypeToSearch))
                            {
                                if (vehTypeToSearch != MineVehicle.VehicleTypeEnum.MultiFunctional || ((MultiFunctionalVehicleProcess)clearVehicle).GetObjectTypeForActivity(locInfo.Activity) != ObjectTypeEnum.Slave)
                                {
                                    if (clearVehicle.CanWorkAtLocNow(locInfo, false))
                                    {
                                        if (clearVehicle.TheVehicle.AllowedActivities == null || clearVehicle.TheVehicle.AllowedActivities.Contains(locInfo.Activity.TheActivity.Type))
                                        {
                                            return clearVehicle;
                                        }
                                    }
                                }
                            }
                        }

                        // Invalid ends the loop after the multifunctional pass. Other activity
                        // types return null.
                        switch (vehTypeToSearch)
                        {
                            case MineVehicle.VehicleTypeEnum.BulldozerEquipment:
                                vehTypeToSearch = MineVehicle.VehicleTypeEnum.MultiFunctional;
                                break;

                            case MineVehicle.VehicleTypeEnum.MultiFunctional:
                                vehTypeToSearch = MineVehicle.VehicleTypeEnum.Invalid;
                                break;
                        }
                    } while (vehTypeToSearch != MineVehicle.VehicleTypeEnum.Invalid);
                    break;
            }

            return null;
        }

        /// <summary>
        /// Check if a truck vehicle can take a assignment at a specified location. This method checks the truck assignment plus disruption (possible other loader or drill).
        /// </summary>
        /// <param name="truck">The truck.</param>
        /// <param name="loader">The loader used.</param>
        /// <param name="locInfo">The location and activity info needed.</param>
        /// <returns>True if truck can accept the location assignment, false if not.</returns>
        public bool CanTruckTakeWorkAtLocation(ITruckVehicle truck, ILoaderVehicle loader, WorkLocationInfo locInfo)
        {
            int assignedTo = 0;

            // Open slots are slaves needed minus slaves working. With exactly zero left, the truck
            // still qualifies if its reserved lock is for this work.
            assignedTo = locInfo.Activity.SlaveVehiclesNeeded - locInfo.Activity.TotalSlaveVehiclesWorkingAtLocation;
            if (assignedTo == 0)
            {
                LockInfo lockInfo = ((MineVehicleProcess)truck).LockList.GetLocks(LockInfo.LockTypeEnum.Reserved);
                if (lockInfo == null || lockInfo.IsAssignedToWork(locInfo) == false)
                {
                    return false;
                }
            }

            // If the assigned vehicle is a truck and a drill gets the work then a possible loader assigned to this truck need to know.
            if (Simulator.Instance.Works.ExistInList(locInfo) == false)
            {
                return false;
            }

            bool truckTakeWork = false;
            long amountReservedByTrucks = locInfo.Activity.LTStatus.ReservedAmountByTrucksAtLocation;
            RockInfo amountInLoc = locInfo.Loc.GetRockAtLoc(-1);
            if (amountInLoc != null)
            {
                // The bucket amount is added to the clone and not to the object GetRockAtLoc
                // returned. With no rock at the location only the bucket counts, and with neither
                // the truck is refused.
                amountInLoc = amountInLoc.Clone();
                if (locInfo.Loc.RockInLoaderBucket != null)
                {
                    amountInLoc.AddAmount(locInfo.Loc.RockInLoaderBucket.Amount);
                }
            }
            else
            {
                amountInLoc = locInfo.Loc.RockInLoaderBucket;
            }

            long truckCapacity = truck.TrammingCapacity;
            if (((MineVehicleProcess)truck).TheVehicle.UseFillFactor == true)
            {
                // The fill factor is a percentage: 25000 at 80 gives 20000.
                truckCapacity = (truck.TrammingCapacity * locInfo.Loc.GetFillFactor(false)) / 100;
            }
            if (amountInLoc != null)
            {
                // Other load modes need only more ore than the trucks have reserved; truck-based
                // mode also needs room for this truck. Example: ore 60000, reserved 30000 and
                // capacity 20000 give 60000 > 50000, so the truck takes the work.
                if (locInfo.Loc.LoadUntilEmptyMode != LoadAmountModeEnum.AmountByTruckBased && amountInLoc.Amount > amountReservedByTrucks)
                {
                    truckTakeWork = true;
                }
                else
                {
                    if (locInfo.Loc.LoadUntilEmptyMode == LoadAmountModeEnum.AmountByTruckBased && amountInLoc.Amount > amountReservedByTrucks + truckCapacity)
                    {
                        truckTakeWork = true;
                    }
                }
            }

            return truckTakeWork;
        }

        /// <summary>
        /// True only for work that needs no slaves and has no last master, or whose last master is
        /// this loader.
        /// </summary>
        public bool CanLoaderOnlyTakeWorkAtLocation(WorkLocationInfo locInfo, ILoaderVehicle loader)
        {
            if (locInfo.Activity.SlaveVehiclesNeeded == 0)
            {
                if (locInfo.Loc.LastMasterVehicleWorkingAtLoc == null || locInfo.Loc.LastMasterVehicleWorkingAtLoc == loader)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Get the vehicle priority assignment.
        /// </summary>
        /// <param name="veh"></param>
        /// <returns></returns>
        public LockInfo GetPriorityAssignmentForVehicle(MineVehicleProcess veh)
        {
            LockInfo lockInfo = null;

            // Pops the vehicle's reserved locks one at a time, removing each before judging it. A
            // lock on a finished activity is dropped silently and the next one is tried.
            do
            {
                lockInfo = veh.LockList.GetLocks(LockInfo.LockTypeEnum.Reserved);

                if(lockInfo != null)
                {
                    veh.LockList.RemoveLock(lockInfo);

                    if (lockInfo.LocInfo.Activity.ActivityFinished == false)
                    {

                        // A lock from an older work cycle ends the search with null and leaves any
                        // later locks in place.
                        if (lockInfo.Round != lockInfo.LocInfo.Loc.CurrentWorkCyclesDone)
                        {
                            return null;
                        }

                        // With masters working, the lock's vehicle must pass CheckWork. With none
                        // working, a non-slave vehicle passes at once, while a slave needs its
                        // lock's loader to be on the priority list and to pass CheckWork itself.
                        if ((lockInfo.LocInfo.Activity.MasterVehiclesWorking > 0 && lockInfo.TheVehicle.CheckWork(lockInfo.LocInfo, ActivityTypeEnum.Move, true, false, out WorkPossibilityEnum poss) >= 0.0)
                            || (lockInfo.LocInfo.Activity.MasterVehiclesWorking == 0 && (veh.TheVehicle.MasterVehicle != ObjectTypeEnum.Slave || (lockInfo.AssignedToLoader != null && PriorityListForLoaders.Contains(lockInfo.AssignedToLoader.ID) && lockInfo.AssignedToLoader.CheckWork(lockInfo.LocInfo, ActivityTypeEnum.Move, false, false, out poss) >= 0.0))))
                        {
                            return lockInfo;
                        }

                        // A failed lock gets its activity checked for invalidation before the next
                        // lock is tried.
                        lockInfo.LocInfo.Loc.CheckAndInvalidateActivity(lockInfo.LocInfo.Activity, veh.ID);
                    }
                }
            } while (lockInfo != null);

            return null;
        }




        #region Methods for truck and loader management.
        /// <summary>
        /// Counts the reserved locks on the location.
        /// </summary>
        public int GetReservedVehiclesForLocation(MineLocation loc)
        {
            return loc.LockList.GetNumberOfLocks(LockInfo.LockTypeEnum.Reserved);
        }

        /// <summary>
        /// Lowers a truck's reservation record; only an exact zero clears it, as with 20000 minus
        /// 20000. The location total in LTStatus is not changed here.
        /// </summary>
        public void DecreaseReservedAmountForTruck(Guid truckID, long decreaseBy)
        {
            if (TruckInfoList[truckID].ReservedAmount == null)
                return;
            TruckInfoList[truckID].ReservedAmount.Amount -= decreaseBy;
            if (TruckInfoList[truckID].ReservedAmount.Amount == 0)
            {
                TruckInfoList[truckID].ReservedAmount = null;
            }
        }

        /// <summary>
        /// Gives remaining time only for ToBeFree vehicles, and -1 for unknown vehicles or other
        /// modes. An open-ended free time stored as double.MaxValue yields a value near
        /// double.MaxValue.
        /// </summary>
        public double GetEstimatedTimeUntilFree(Guid vehID)
        {
            if (Vehicles.ContainsKey(vehID))
            {
                VehicleStateInfo vehInfo = Vehicles[vehID];
                if (vehInfo.State == VehicleModeEnum.ToBeFree)
                {
                    return vehInfo.TimeWhenFree - Simulator.Instance.CurrentSimulationTime;
                }
            }

            return -1.0;
        }

        /// <summary>
        /// Drops the truck's reservation record without changing the location total; the truck must
        /// be in TruckInfoList.
        /// </summary>
        public void ClearReservedAmountForTruck(Guid truckID)
        {
            TruckInfoList[truckID].ReservedAmount = null;
        }
        #endregion

        #region Priority loader (PrioritizeFaces) methods.
        /// <summary>
        /// Tries to give the location to a loader that prioritizes faces and returns whether
        /// anything was arranged.
        /// </summary>
        public bool PrioritizedFaceIsAvailable(MineLocation loc)
        {
            if (LoadersWithPrioritizedHeaders != null)
            {
                if (LoadersWithPrioritizedHeaders.Count > 0)
                {
                    LoaderVehicleProcess priLoader = null;
                    int count;
                    WorkLocationInfo locInfo = new WorkLocationInfo(loc);
                    bool needsUpdate = false;

                    // A free, capable loader wins at once and the loop stops. Otherwise the first
                    // capable loader that is Busy at a non-prioritized location is remembered,
                    // while the loop keeps looking for a free one.
                    for (count = 0; count < LoadersWithPrioritizedHeaders.Count; count++)
                    {
                        if (LoadersWithPrioritizedHeaders[count].CanVehicleWorkAtLocation(locInfo, ActivityTypeEnum.Move, locInfo.Production, false) == WorkPossibilityEnum.Ok)
                        {
                            if (LoadersWithPrioritizedHeaders[count].IsFree)
                            {
                                // First loader is the first one chosen.
                                LoadersWithPrioritizedHeaders[count].IdleOL.Order();
                                priLoader = LoadersWithPrioritizedHeaders[count];
                                needsUpdate = true;
                                break;
                            }
                            else
                            {
                                if (priLoader == null)
                                {
                                    if (LoadersWithPrioritizedHeaders[count].WorkLocation != null && LoadersWithPrioritizedHeaders[count].WorkLocation.Loc.PrioritizedLocationForLTandCleaning == false)
                                    {
                                        if (LoadersWithPrioritizedHeaders[count].State == ObjectStateEnum.Busy)
                                        {
                                            priLoader = LoadersWithPrioritizedHeaders[count];
                                            needsUpdate = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (priLoader != null)
                    {
                        // A busy loader gets a reserved lock for the location, which it uses when
                        // it turns Free. If it is waiting on a truck, its location's wait list is
                        // reordered for it first.
                        if (priLoader.IsFree == false)
                        {
                            if (priLoader.SubState == VehicleSubStateEnum.WaitingOnLoaderForTruck)
                            {
                                priLoader.WorkLocation.Loc.WaitList.Order(priLoader);
                            }

                            ReserveVehicleForWork(Vehicles[priLoader.ID], locInfo);
                        }

                        // Is there anything more to assign.
                        if (priLoader != null && loc.CurrentActivityStatus.SlaveVehiclesNeeded > 0 && locInfo.Activity.SlaveVehiclesWorking == 0 && locInfo.Activity.SlaveVehiclesWorking == 0)
                        {
                            // Trucks are requested with required 1 and desired the rest: 3 needed
                            // gives 1 and 2. onlyCheck is true. Finding none makes the result
                            // false even though a loader was picked.
                            int slaveTrucksNeded = locInfo.Activity.SlaveVehiclesNeeded;
                            List<TruckInfo> foundTrucks = RequestTrucks(priLoader, 1, slaveTrucksNeded - 1, locInfo, true);
                            if (foundTrucks != null && foundTrucks.Count > 0)
                            {
                                AssignTrucksToLoaderAndLocation(priLoader, foundTrucks, locInfo, slaveTrucksNeded);
                            }
                            else
                            {
                                needsUpdate = false;
                            }

                        }
                    }

                    return needsUpdate;
                }
            }

            return false;
        }


        #endregion

        #region Phase out
        /// <summary>
        /// Undoes a master vehicle's hold on its work location, but only while its mode is not Free
        /// and it has an activity there.
        /// </summary>
        private void ClearMasterWorkInfo(Guid vehID)
        {
            VehicleStateInfo stateInfo = Vehicles[vehID];

            if (stateInfo.Vehicle.TheVehicle.MasterVehicle == ObjectTypeEnum.Master &&
                stateInfo.Vehicle.WorkLocation != null &&
                stateInfo.State != VehicleModeEnum.Free &&
                stateInfo.Vehicle.WorkLocation.Activity != null)
            {
                if (stateInfo.Vehicle.WorkLocation.Loc.LastMasterVehicleWorkingAtLoc == stateInfo.Vehicle)
                {
                    stateInfo.Vehicle.WorkLocation.Loc.LastMasterVehicleWorkingAtLoc = null;
                }

                if (stateInfo.Vehicle is ILoaderVehicle)
                {
                    // A loader also leaves the priority list.
                    SetLoaderWaitState((ILoaderVehicle)stateInfo.Vehicle, LoaderStateEnum.None, 0, null);
                }

                // Check if this activity shall be searched for (If the master vehicle is not busy).
                if (stateInfo.Vehicle.WorkLocation.Loc.LastMasterVehicleWorkingAtLoc == null)
                {
                    // When no master remains on the location's current activity, a work search is
                    // triggered for it. A specific-slave lock tied to this vehicle is then
                    // removed.
                    if (stateInfo.Vehicle.WorkLocation.Activity.MasterVehiclesWorking == 0 &&
                        stateInfo.Vehicle.WorkLocation.Activity == stateInfo.Vehicle.WorkLocation.Loc.CurrentActivityStatus)
                    {
                        Simulator.Instance.Works.TriggerWorkSearch(stateInfo.Vehicle.WorkLocation);
                    }

                    if (stateInfo.Vehicle.WorkLocation.Loc.LockList.LockedForSpecificSlaveVehicleExist &&
                        stateInfo.Vehicle.WorkLocation.Loc.LockList.HasLock(stateInfo.Vehicle, LockInfo.LockTypeEnum.LockedToSpecificVehicle, false))
                    {
                        stateInfo.Vehicle.WorkLocation.Loc.LockList.RemoveLock(null, LockInfo.LockTypeEnum.LockedToSpecificVehicle, false);
                    }
                }
            }
        }

        /// <summary>
        /// Unties every truck from the given master, then clears the master's work info; the master
        /// must be in Vehicles.
        /// </summary>
        private void ReleaseAssignedToForTrucks(Guid masterID)
        {
            foreach (KeyValuePair<Guid, TruckInfo> pair in TruckInfoList)
            {
                if (((TruckVehicleProcess)pair.Value.Vehicle).AssignedToLoaderID == masterID)
                {
                    ((TruckVehicleProcess)pair.Value.Vehicle).AssignedToLoaderID = Guid.Empty;
                }
            }
            
            ClearMasterWorkInfo(masterID);
        }

        /// <summary>
        /// A slave that is not Busy loses its loader tie. The vehicle must be in both Vehicles and
        /// TruckInfoList.
        /// </summary>
        private void ClearSlaveWorkInfo(Guid vehID)
        {
            VehicleStateInfo stateInfo = Vehicles[vehID];
            if (stateInfo.Vehicle.TheVehicle.MasterVehicle == ObjectTypeEnum.Slave &&
                stateInfo.Vehicle.WorkLocation != null &&
                stateInfo.Vehicle.State != ObjectStateEnum.Busy)
            {
                ((TruckVehicleProcess)TruckInfoList[vehID].Vehicle).AssignedToLoaderID = Guid.Empty;
            }
        }

        /// <summary>
        /// Finds work for a free truck through the loaders on the priority list, using one of two
        /// strategies chosen by WorkList.Look4BetterVehicle.
        /// </summary>
        private WorkLocationInfo CheckForWorkOnWaitingLoaders(MineVehicleProcess truck)
        {
            if (PriorityListForLoaders == null || PriorityListForLoaders.Count == 0)
            {
                return null;
            }

            List<LoaderInfo> waitingForAssignment = new List<LoaderInfo>();

            LoaderInfo loaderInfo = null;
            WorkLocationInfo locInfo = null;
            TruckVehicleProcess trk = (TruckVehicleProcess)truck;

            // Better-vehicle mode ranks the waiting loaders able to work at each location, taken
            // in list order, by route distance. The nearest loader that passes CheckWork is
            // assigned, and that location is returned for the truck.
            if (WorkList.Look4BetterVehicle == true)
            {
                MineLayout layout = Simulator.Instance.Layout;

                for (int count = 0; count < PriorityListForLoaders.Count; count++)
                {
                    loaderInfo = (LoaderInfo)LoadersInfoList[PriorityListForLoaders[count]];
                    waitingForAssignment.Add(loaderInfo);
                }

                MineVehicleProcess veh = null;
                WorkLocationInfo places = null;
                MineSection path = null;
                int orderAdd = 0;
                int countVeh = 0;
                int countPlace = 0;

                List<WorkLocationInfo> possLocs = Simulator.Instance.Works.GetWorkLocations(null);
                if (possLocs != null)
                {
                    List<VehicleDistanceInfo> dists = new List<VehicleDistanceInfo>();

                    for (countPlace = 0; countPlace < possLocs.Count; countPlace++)
                    {
                        dists.Clear();

                        places = possLocs[countPlace];
                        for (countVeh = 0; countVeh < waitingForAssignment.Count; countVeh++)
                        {
                            veh = (MineVehicleProcess)waitingForAssignment[countVeh].Loader;
                            if (veh.CanVehicleWorkAtLocation(places, ActivityTypeEnum.Move, places.Production, true) == WorkPossibilityEnum.Ok)
                            {
                                if (veh.CurrentLocation != places.Loc)
                                {
                                    path = layout.FindWithCreateRouteBetween(veh.CurrentLocation, places.Loc, true);
                                    if (path != null)
                                    {
                                        // Insert to the list.
                                        for (orderAdd = 0; orderAdd < dists.Count; orderAdd++)
                                        {
                                            // Insertion keeps dists ascending, and an equal
                                            // distance goes after the entries already there. A
                                            // loader already at the location goes to the front
                                            // with distance 0, and loaders with no route are left
                                            // out.
                                            if (dists[orderAdd].Distance > path.Distance)
                                            {
                                                break;
                                            }
                                        }

                                        dists.Insert(orderAdd, new VehicleDistanceInfo(veh, path.Distance));
                                    }
                                }
                                else
                                {
                                    dists.Insert(0, new VehicleDistanceInfo(veh, 0.0));
                                }
                            }
                        }

                        for (orderAdd = 0; orderAdd < dists.Count; orderAdd++)
                        {
                            veh = dists[orderAdd].Vehicle;

                            // Double check vehicle can workt at the location.
                            if (veh.CheckWork(places, ActivityTypeEnum.Move, true, false, out WorkPossibilityEnum poss) >= 0.0)
                            {
                                Simulator.Instance.Works.AssignWorkForVehicle(veh, places);
                                return places;
                            }
                        }
                    }
                }
            }
            else
            {
                // Trucks assigned to a work location is a higher priority for the truck.
                if (trk.AssignedToLoaderID != Guid.Empty)
                {
                    loaderInfo = LoadersInfoList[trk.AssignedToLoaderID];
                    // The truck's own loader comes first. A Free loader keeps the tie, a ToBeFree
                    // loader due within RequestTimeLimit makes the truck wait with null, and any
                    // other case breaks the tie. The loader ID must be in LoadersInfoList.
                    switch (loaderInfo.State)
                    {
                        case VehicleModeEnum.Free:
                            break;

                        case VehicleModeEnum.ToBeFree:
                            if ((loaderInfo.TimeWhenFree - Simulator.Instance.CurrentSimulationTime) <= RequestTimeLimit)
                            {
                                return null;
                            }
                            else
                            {
                                trk.AssignedToLoaderID = Guid.Empty;
                            }
                            break;
                        default:
                            trk.AssignedToLoaderID = Guid.Empty;
                            break;
                    }
                }

                int countLoader = 0;
                // Loaders are then tried in priority order until one yields a location. A Busy
                // loader's recorded location, or else its work location, goes to the truck if
                // CheckWork passes, which ends the method; if it fails, the activity is checked
                // for invalidation.
                for (; locInfo == null && countLoader < PriorityListForLoaders.Count; countLoader++)
                {
                    loaderInfo = LoadersInfoList[PriorityListForLoaders[countLoader]];
                    switch (loaderInfo.State)
                    {
                        case VehicleModeEnum.Busy:
                            WorkLocationInfo newLoc = loaderInfo.LocInfo;
                            if (newLoc == null)
                            {
                                newLoc = loaderInfo.Vehicle.WorkLocation;
                            }

                            if (truck.CheckWork(newLoc, ActivityTypeEnum.Move, true, false, out WorkPossibilityEnum poss) >= 0.0)
                            {
                                Simulator.Instance.Works.AssignWorkForVehicle(truck, newLoc);
                                return newLoc;
                            }
                            else
                            {
                                newLoc.Loc.CheckAndInvalidateActivity(newLoc.Activity, Guid.Empty);
                            }
                            break;
                        default:
                            // For a loader that is not Busy, its own next work is looked up, and a
                            // location needing no slaves is discarded. A found location is
                            // returned for the truck without being assigned to it here.
                            locInfo = Simulator.Instance.Works.Look4Work((MineVehicleProcess)loaderInfo.Loader, true, true);
                            if (locInfo != null && locInfo.Loc.CurrentActivityStatus.SlaveVehiclesNeeded == 0)
                            {
                                // For now. Might be mode to come.
                                locInfo = null;
                            }
                            break;
                    }
                }
            }
            return locInfo;
        }
        #endregion

        #region Assigning back-end
        /// <summary>
        /// Scans TruckInfoList from position startIndex and returns the first match. startIndex
        /// advances for each truck examined, so it ends just past the one returned and the next
        /// call resumes there. Example: with trucks A, B, C and B matching, startIndex goes from 0
        /// to 2 and the next call starts at C. Positions hold only while the dictionary is not
        /// changed between calls.
        /// </summary>
        private TruckInfo FindTruck(VehicleModeEnum state, SearchInfo.AssignmentEnum assignedTo, Guid loaderID, bool freeSoon, ref int startIndex)
        {
            int count = 0;
            TruckVehicleProcess trk = null;

            foreach(KeyValuePair<Guid, TruckInfo> pair in TruckInfoList)
            {
                trk = (TruckVehicleProcess)pair.Value.Vehicle;
                if (count >= startIndex)
                {
                    startIndex++;
                    switch (state)
                    {
                        case VehicleModeEnum.Busy:
                        case VehicleModeEnum.ToBeFree:
                            if (pair.Value.State == state)
                            {
                                bool found = false;

                                // In Busy and ToBeFree searches, None and any other unknown value
                                // throw.
                                switch (assignedTo)
                                {
                                    case SearchInfo.AssignmentEnum.Any:
                                        found = true;
                                        break;

                                    case SearchInfo.AssignmentEnum.CurrentLoader:
                                        found = trk.AssignedToLoaderID == loaderID;
                                        break;

                                    case SearchInfo.AssignmentEnum.AssignedButFree:
                                        found = trk.AssignedToLoaderID != loaderID;
                                        // An unassigned truck also counts as assigned elsewhere
                                        // here. A truck tied to another loader is withheld while
                                        // it is Busy as the only slave on an activity whose
                                        // location or loader bucket still holds ore.
                                        if (found == true && trk.AssignedToLoaderID != Guid.Empty)
                                        {
                                            // Special case. Shall not search on the loader's work loc and there is some ore.
                                            if (pair.Value.Vehicle.State == ObjectStateEnum.Busy && pair.Value.Vehicle.WorkLocation.Activity != null &&
                                                pair.Value.Vehicle.WorkLocation.Activity.SlaveVehiclesWorking == 1)
                                            {
                                                RockInfo oreAtLoc = pair.Value.Vehicle.WorkLocation.Loc.GetRockAtLoc(-1);
                                                if ((oreAtLoc != null && oreAtLoc.Amount > 0) ||
                                                    (pair.Value.Vehicle.WorkLocation.Loc.RockInLoaderBucket != null && pair.Value.Vehicle.WorkLocation.Loc.RockInLoaderBucket.Amount > 0))
                                                {
                                                    found = false;
                                                }
                                            }
                                        }
                                        break;

                                    default:
                                        throw new Exception("Not support search mode!");
                                }

                                if (found)
                                {
                                    // freeSoon requires TimeWhenFree before now plus
                                    // RequestTimeLimit, so an open-ended free time never passes.
                                    if (freeSoon == false || pair.Value.TimeWhenFree < Simulator.Instance.CurrentSimulationTime + RequestTimeLimit)
                                    {
                                        return pair.Value;
                                    }
                                }
                            }
                            break;

                        // Any returns the first truck at or after startIndex.
                        case VehicleModeEnum.Any:
                            return pair.Value;

                        // Reports a truck that is Busy at a loading-transport location with ore
                        // left that the trucks working there would clear within
                        // WorkCompletedTimeLimit.
                        case VehicleModeEnum.WorkCompleted:
                            if (pair.Value.State == VehicleModeEnum.Busy || pair.Value.State == VehicleModeEnum.ToBeFree)
                            {
                                // Check if the truck is at the location and has no slaves assigned and is working.
                                if (pair.Value.Vehicle.State == ObjectStateEnum.Busy)
                                {
                                    MineLocation loc = pair.Value.Vehicle.WorkLocation.Loc;
                                    RockInfo amountAtLoc = loc.GetRockAtLoc(-1);

                                    if (amountAtLoc != null && amountAtLoc.Amount > 0 && loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                                    {
                                        // Check time until truck is at destination.
                                        int sum = 0;
                                        double timeUntilWorkCompleted = 0.0;

                                        List<MineVehicleProcess> vehList = Simulator.Instance.Works.GetVehicleListWorkAtLocation(loc, MineVehicle.VehicleTypeEnum.Truck);
                                        if (vehList != null)
                                        {
                                            for (int countT = 0; countT < vehList.Count; countT++)
                                            {
                                                sum = sum + ((TruckVehicleProcess)vehList[countT]).TrammingRateAtCurrentWorkLocation;
                                            }

                                            // Tramming rates are summed and treated as amount per
                                            // hour, giving seconds. Example: 12000 left at a
                                            // combined 60000 per hour gives 720 s, under 1800. A
                                            // zero sum divides to infinity and never passes.
                                            timeUntilWorkCompleted = ((double)amountAtLoc.Amount / (double)sum) * 3600.0;

                                            if (timeUntilWorkCompleted < WorkCompletedTimeLimit)
                                            {
                                                return pair.Value;
                                            }
                                        }
                                    }

                                }
                            }
                            break;

                        // Other modes, such as Free or Assigned: None takes trucks that are
                        // unassigned or tied to this loader, AssignedButFree takes those tied
                        // elsewhere or unassigned, and any other value takes every truck in the
                        // mode.
                        default:
                            if (pair.Value.State == state)
                            {
                                switch (assignedTo)
                                {
                                    case SearchInfo.AssignmentEnum.None:
                                        if (trk.AssignedToLoaderID == Guid.Empty || trk.AssignedToLoaderID == loaderID)
                                        {
                                            return pair.Value;
                                        }
                                        break;

                                    case SearchInfo.AssignmentEnum.AssignedButFree:
                                        if (trk.AssignedToLoaderID != loaderID)
                                        {
                                            return pair.Value;
                                        }
                                        break;

                                    default:
                                        return pair.Value;
                                }
                            }
                            break;
                    }
                }
                count++;
            }

            return null;
        }

        /// <summary>
        /// Same resumable scan over Vehicles, skipping vehicles that cannot perform the activity
        /// type in the given role and category. There is no assignment filter, so Free and other
        /// modes match on the mode alone.
        /// </summary>
        private VehicleStateInfo FindVehicle(ActivityCategoryEnum actCategory, VehicleModeEnum state, bool freeSoon, ActivityTypeEnum actType, ObjectTypeEnum objectType, ref int startIndex)
        {
            int count = 0;

            foreach (KeyValuePair<Guid, VehicleStateInfo> pair in Vehicles)
            {
                if (count >= startIndex)
                {
                    startIndex++;

                    if (pair.Value.Vehicle.CanVehiclePerformActivity(-1, actType, Guid.Empty, objectType, 1, actCategory == ActivityCategoryEnum.Production))
                    {
                        switch (state)
                        {
                            case VehicleModeEnum.Busy:
                            case VehicleModeEnum.ToBeFree:
                                if (pair.Value.State == state)
                                {
                                    if (freeSoon == false || pair.Value.TimeWhenFree < Simulator.Instance.CurrentSimulationTime + RequestTimeLimit)
                                    {
                                        return pair.Value;
                                    }
                                }
                                break;

                            case VehicleModeEnum.Any:
                                return pair.Value;

                            case VehicleModeEnum.Free:
                            default:
                                if (pair.Value.State == state)
                                {
                                    return pair.Value;
                                }
                                break;
                        }
                    }
                }

                count++;
            }

            return null;
        }

        /// <summary>
        /// Binds a truck to a loader for the work. A Free truck gets the work now. An Assigned
        /// truck loses its reserved lock, gets the work and wakes the release process. A truck in
        /// any other mode is tied to the loader and, unless already locked for this work, marked
        /// Reserved with a reserved lock naming the loader. Only a zero release time is accepted,
        /// and the result is always true.
        /// </summary>
        private bool AssignTruckToLoader(TruckInfo ti, int timeUntilRelease, WorkLocationInfo locInfo, ILoaderVehicle loader)
        {
            TruckVehicleProcess trk = (TruckVehicleProcess)ti.Vehicle;

            if (timeUntilRelease == 0)
            {
                switch (ti.State)
                {
                    case VehicleModeEnum.Free:
                        Simulator.Instance.Works.AssignWorkForVehicle(ti.Vehicle, locInfo);
                        trk.AssignedToLoaderID = loader.ID;
                        break;

                    case VehicleModeEnum.Assigned:
                        ti.Vehicle.LockList.RemoveLock(null, LockInfo.LockTypeEnum.Reserved);
                        Simulator.Instance.Works.AssignWorkForVehicle(ti.Vehicle, locInfo);
                        trk.AssignedToLoaderID = loader.ID;
                        WaitForReleaseProcess.TriggerNow(ti.Vehicle.ID, (byte)0);
                        break;

                    default:
                        trk.AssignedToLoaderID = loader.ID;
                        if (ti.Vehicle.LockList.HasLockForWork(locInfo, locInfo.Activity, LockInfoList.WorkLockTypesEnum.WorkOnly) == false)
                        {
                            ti.State = VehicleModeEnum.Reserved;
                            ti.Vehicle.LockList.AddLock(ti.Vehicle, locInfo, LockInfo.LockTypeEnum.Reserved, LockInfo.LockSubTypeEnum.Any, loader);
                        }
                        break;
                }
            }
            else
            {
                throw new Exception("Not supported operation!");
            }

            // Remove the lock for the vehicle.
            if (locInfo.Loc.LockList.LockedForSpecificVehicleExist && locInfo.Loc.LockList.HasLock(ti.Vehicle, LockInfo.LockTypeEnum.LockedToSpecificVehicle, false))
            {
                // Once taken, the truck no longer holds the location's specific-vehicle lock.
                locInfo.Loc.LockList.RemoveLock(ti.Vehicle, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true);
            }

            return true;
        }

        /// <summary>
        /// Reserve the vehicle for the work at the location.
        /// </summary>
        /// <param name="vehInfo">The Vehicle information class.</param>
        private void ReserveVehicleForWork(VehicleStateInfo vehInfo, WorkLocationInfo locInfo)
        {
            // Unlike AssignTruckToLoader, this names no loader and leaves the vehicle's recorded
            // mode unchanged.
            vehInfo.Vehicle.LockList.AddLock(vehInfo.Vehicle, locInfo, LockInfo.LockTypeEnum.Reserved, LockInfo.LockSubTypeEnum.Any, false);
        }

        /// <summary>
        /// Updates a loader's wait state, the location it waits for, and its place on the priority
        /// list.
        /// </summary>
        private void SetLoaderWaitState(ILoaderVehicle loader, LoaderStateEnum loaderState, int totalTrucks, WorkLocationInfo locInfo)
        {
            LoaderInfo loaderInfo;

            // An unknown loader is registered in WaitRequest with Free mode and the method returns
            // early, without joining the priority list, whatever state was asked for.
            if (LoadersInfoList.ContainsKey(loader.ID) == false)
            {
                loaderInfo = new LoaderInfo(loader, VehicleModeEnum.Free, LoaderStateEnum.WaitRequest);
                loaderInfo.LocInfo = locInfo;
                LoadersInfoList.Add(loader.ID, loaderInfo);
                return;
            }
            else
            {
                loaderInfo = LoadersInfoList[loader.ID];
                loaderInfo.LoaderState = loaderState;
                loaderInfo.LocInfo = locInfo;
            }

            switch (loaderState)
            {
                // Joining stamps TimeAtPriorityList with the current time; a loader already listed
                // keeps both its place and its stamp.
                case LoaderStateEnum.WaitRequest:
                    if (PriorityListForLoaders.Contains(loader.ID) == false)
                    {
                        PriorityListForLoaders.Add(loader.ID);
                        loader.TimeAtPriorityList = Simulator.Instance.CurrentSimulationTime;
                    }
                    break;

                // WaitMoreTrucks keeps the loader's current place on the priority list (a loader
                // not on it joins it, as for WaitRequest).
                case LoaderStateEnum.WaitMoreTrucks:
                    goto case LoaderStateEnum.WaitRequest;

                // None leaves the list and resets the stamp to -1.
                case LoaderStateEnum.None:
                    PriorityListForLoaders.Remove(loader.ID);
                    loader.TimeAtPriorityList = -1;
                    break;
            }
        }

        private WorkLocationInfo SearchWorkForVehicle(MineVehicleProcess veh)
        {
            return Simulator.Instance.Works.Look4Work(veh, true, true);
        }

        /// <summary>
        /// Adds a truck's reserved ore to the activity's running total, or to the location's
        /// current activity when none is given. The time stamp is set only when the total goes from
        /// zero to positive: reserving 20000 at 0 stamps now, and a second 20000 keeps the stamp
        /// and makes 40000.
        /// </summary>
        private void ReserveAmountAtLocation(WorkLocationInfo wli, long amount)
        {
            ActivityStatus actStat = wli.Activity == null ? wli.Loc.CurrentActivityStatus : wli.Activity;

            if (Simulator.IsInSimulationDebugLevel(Simulator.SimulationDebugLevelEnum.ReservedAmountAtLocation) && Simulator.DebugFilters.ShallDebugLocation(wli.Loc))
            {
                Simulator._logger.InfoFormat("{0} Loc:{1}; Reserved amount:{2}; Slave vehicles working:{3}", Simulator.SimulationDate, wli.Loc.Name, actStat.LTStatus.ReservedAmountByTrucksAtLocation + amount, actStat.TotalSlaveVehiclesWorkingAtLocation);
            }
            
            if (actStat.LTStatus.ReservedAmountByTrucksAtLocation == 0 && amount > 0)
            {
                actStat.LTStatus.LastReservedAmountTime = Simulator.Instance.CurrentSimulationTime;
            }

            actStat.LTStatus.ReservedAmountByTrucksAtLocation += amount;
        }
        #endregion

        #region Helper classes
        /// <summary>
        /// Pairs a loader with its route distance to one location so CheckForWorkOnWaitingLoaders
        /// can rank loaders.
        /// </summary>
        private class VehicleDistanceInfo
        {
            public MineVehicleProcess Vehicle;
            public double Distance;

            public VehicleDistanceInfo(MineVehicleProcess veh, double dist)
            {
                Vehicle = veh;
                Distance = dist;
            }
        }

        /// <summary>
        /// One step of the truck search: the mode to look for, which loader ties are accepted, and
        /// whether the vehicle must be free within RequestTimeLimit.
        /// </summary>
        public class SearchInfo
        {
            #region Enumerations
            /// <summary>
            /// How FindTruck reads a truck's loader tie; which values are accepted depends on the
            /// mode being searched.
            /// </summary>
            public enum AssignmentEnum
            {
                None,
                CurrentLoader,
                AssignedButFree,
                Any
            }
            #endregion

            public VehicleModeEnum State;
            public AssignmentEnum AssignedTo;
            public bool FreeWithinATimeLimit;

            public SearchInfo(VehicleModeEnum state, AssignmentEnum assignedTo, bool freeSoon)
            {
                State = state;
                AssignedTo = assignedTo;
                FreeWithinATimeLimit = freeSoon;
            }
        }
        #endregion
    }
}
