/*
 * Keeps an ordered list of mine locations that wait for an activity and matches free vehicles to
 * them, either by its own ordering rules or from assignments handed over by a work-manager plugin.
 * Locations enter through AddLocation, which places them with SortLocation. They leave through
 * RemoveLocation, or through ReserveLocation once a vehicle takes them, and the per-activity
 * counter Loc.InWorkList mirrors that membership. Body blocks on olWait; after the Order() calls
 * made on it elsewhere, Body runs a pass in which each free vehicle goes through Look4Work, and a
 * successful search ends in AssignWorkForVehicle. Loading and transport work is instead matched
 * directly to waiting loaders and trucks. An optional per-area cap on concurrent headings is
 * counted in ConcurrentHeadingsList and maximumConcurrentHeadingsPerAreaStatus, and a slot is
 * released when a counted location raises its done event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses {
  public partial class WorkList : CProcess {
    #region Private data
    /// <summary>
    /// Main work list, in the order SortLocation produces. Each entry pairs a location with one
    /// activity status, so a location can appear more than once. Every insert here is matched by an
    /// increment of Loc.InWorkList[activity.Index], and every RemoveAt by a decrement; ExistInList
    /// reads only that counter, so both must change together.
    /// </summary>
    private WorkLocationInfoList WorkLocations = new WorkLocationInfoList();
    /// <summary>
    /// Order queue that Body waits on between search passes; AddLocation and TriggerWorkSearch call
    /// Order() on it to request the next pass.
    /// </summary>
    private COrderList olWait = new COrderList();

    /// <summary>
    /// Count of started headings per mine-area key. Body sets it to a fresh empty dictionary when
    /// per-area limits exist and to null otherwise. ReserveLocation adds to it and
    /// locationDoneEvent subtracts.
    /// </summary>
    private Dictionary<int, int> maximumConcurrentHeadingsPerAreaStatus = null;
    /// <summary>
    /// Ids of locations already counted against the per-area limit. The Contains check before each
    /// increment means a location is counted only once.
    /// </summary>
    private List<Guid> ConcurrentHeadingsList = new List<Guid>();
    /// <summary>
    /// Set in Body. It is true only without a plugin, in work mode FewFacesAndHighPriorityFirst,
    /// and with the shortest-distance setting on. It makes Look4Work choose the nearest acceptable
    /// location among entries of the same priority.
    /// </summary>
    private bool shallSearchForShortestDistance;
    /// <summary>
    /// Plugin assignments that fired while other vehicles were already working at the target
    /// location, keyed by location id. Created lazily in PluginAssignmentTriggered and drained by
    /// CheckDispatchedTasksFromPlugin.
    /// </summary>
    private Dictionary<Guid, List<AssignedWorkInformation>> TriggeredWorkAssignmentFromPluginButNotPossible;

    /// <summary>
    /// Static flags that steer the next search pass and are shared by every WorkList instance. Body
    /// clears LocID2Search and SearchAllActivities after each pass, and Reset clears all three.
    /// </summary>
    private static class WorkSearchSettings {
      /// <summary>
      /// Passed as tempSearchLT by the parameterless Look4Work, so LoadingTransport entries are
      /// considered in a pass only while this is set.
      /// </summary>
      public static bool SearchAllActivities = false;
      /// <summary>
      /// Id of the first location added since the last pass. While it is set and allLocations is
      /// false, the list scan in Look4Work considers only that location.
      /// </summary>
      public static Guid LocID2Search = Guid.Empty;
      /// <summary>
      /// While set, the parameterless Look4Work serves only free vehicles that hold a
      /// LockedToSpecificVehicle lock in their own lock list. Body then clears it and runs a second
      /// pass without that restriction.
      /// </summary>
      public static bool StartSearchPausedVehicles = false;
    }

    /// <summary>
    /// List of work entries whose lookups compare location ids, not object references.
    /// </summary>
    private class WorkLocationInfoList : List<WorkLocationInfo> {
      /// <summary>
      /// Removes only the first entry with this location id, whatever its activity; other entries
      /// for the same location stay.
      /// </summary>
      public void RemoveLocation(MineLocation loc) {
        int index = FindIndex(wli => wli.Loc.ID == loc.ID);
        if (index >= 0) {
          RemoveAt(index);
        }
      }

      public int FindLocationIndex(MineLocation loc, ActivityStatus actStat) {
        // An entry matches when its location id is equal and either its Activity is actStat, or
        // its Activity is null and the location's current activity is actStat.
        return FindIndex(wli => wli.Loc.ID == loc.ID && ((wli.Activity == null && loc.CurrentActivityStatus == actStat) || wli.Activity == actStat));
      }

      public bool ContainsLocation(MineLocation loc) {
        // Ignores the activity, so any entry for the location counts.
        return Exists(wli => wli.Loc.ID == loc.ID);
      }
    }

    /// <summary>
    /// Filled once in Body from the vehicles present at start. The lists are used only to match
    /// loading and transport work.
    /// </summary>
    private List<LoaderVehicleProcess> loaderList;
    private List<TruckVehicleProcess> truckList;
    /// <summary>
    /// Subset of entries for Cleaning and LoadingTransport at locations flagged
    /// PrioritizedLocationForLTandCleaning. Loaders with PrioritizeFaces search these before the
    /// main list.
    /// </summary>
    private WorkLocationInfoList PrioritizedLocations = new WorkLocationInfoList();
    /// <summary>
    /// Set when CanLocationStartWithConcurrentLimit turns a location away, so that
    /// locationDoneEvent starts a new search when a slot frees.
    /// </summary>
    private bool LocationsWaitingForConcurrency = false;

    /// <summary>
    /// Only locations of this type are counted toward, or held back by, the per-area concurrency
    /// limit.
    /// </summary>
    public BaseLocation.LocationTypeEnum ConcurrentLocationTypes = BaseLocation.LocationTypeEnum.Development;
    /// <summary>
    /// Static switch for the check at the end of Look4Work that hands found work to a closer
    /// vehicle.
    /// </summary>
    public static bool Look4BetterVehicle = false;
    /// <summary>
    /// Route distance compared with MineSection.Distance. Above it, the closer-vehicle check runs;
    /// a vehicle whose route is below it is offered the work at once.
    /// </summary>
    public static double DistanceThreashold = 300;
    
    #endregion

    #region Constructors
    public WorkList() : base(false) {
    }
    #endregion

    #region Public methods

    /// <summary>
    /// A null assignment returns null. If the plugin's first planned date is still in the future,
    /// the assignment is parked in GlobalWaitProcess and PluginAssignmentTriggered is called back
    /// when the wait ends, and the method returns null. Otherwise the work is built and assigned at
    /// once. Example: planned start 10:05 while the simulation date is 10:00 gives a wait of 300
    /// seconds.
    /// </summary>
    public WorkLocationInfo HandleWorkAssignmentFromPlugin(AssignedWorkInformation awi) {
      if (awi == null) {
        return null;
      }
      DateTime[] plannedDates = Simulator.Instance.WorkManagerPlugin.GetPlannedDates(awi);
      if (plannedDates[0] > Simulator.Instance.CurrentSimulationDate) {
        // The IsObjectWaiting guard keeps one wait per vehicle and assignment pair when the plugin
        // hands out the same assignment again before it is due.
        if (!Simulator.Instance.GlobalWaitProcess.IsObjectWaiting(awi.VehicleID, awi.AssignmentID)) {
          Simulator.Instance.GlobalWaitProcess.AddWaitObject(awi.VehicleID, awi.AssignmentID, PluginAssignmentTriggered, awi, (plannedDates[0] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
        }
        return null;
      } else {
        MineLocation theLocation = (MineLocation) Simulator.Instance.Layout.FindLocation(awi.WorkLocationID);
        MineVehicleProcess theVeh = Simulator.Instance.Vehicles.FindVehicle(awi.VehicleID);

        // Runs only when the debug level includes the WorkManagerPlugin bit. If the vehicle cannot
        // perform the activity, it holds once for 1 and tests again; on a second failure it logs
        // and breaks. The assignment below happens in every case.
        if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.WorkManagerPlugin) != 0) {
          bool hasWaited = false;
          while (!theVeh.CanVehiclePerformActivity(theLocation.Area, theLocation.CurrentActivityStatus.TheActivity, theVeh.TheVehicle.MasterVehicle, (int)theLocation.CurrentActivityStatus.CurrentPhase, false)) {
            if (!hasWaited) {
              hasWaited = true;
              CProcess.Current.Hold(1);
            } else {
              Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} get work at location {2}. Activity: {3}. The vehicle cannot work with that activity", Simulator.Instance.CurrentSimulationTime, theVeh.TheVehicle.Name, theLocation.Name, theLocation.CurrentActivityStatus.TheActivity.ActivityName);
              break;
            }
          }
        }
        // The fourth argument is the reservation-only flag, as in AddLocation. It is true when the
        // plugin's round or activity index differs from the location's state. Example: a location
        // with 3 cycles done and ActivityRoundIndex 4 gives true.
        WorkLocationInfo locInfo = new WorkLocationInfo(theLocation, null, awi.ActivityRoundIndex, (theLocation.CurrentWorkCyclesDone != awi.ActivityRoundIndex || awi.ActivityIndex != theLocation.ActivityCycleStatus.CurrentActivityIndex));
        AssignWorkForVehicle(theVeh, locInfo);
        return locInfo;
      }
    }

    /// <summary>
    /// First, when a location has finished, each assignment parked for it is dropped and its
    /// vehicle, if free, searches all locations including loading and transport. Then, if
    /// checkAllWaitingTasks is set, every parked assignment is reset in the plugin and every timed
    /// plugin wait is cancelled, followed by one full search pass.
    /// </summary>
    public void CheckDispatchedTasksFromPlugin(Guid locIdFinished, bool checkAllWaitingTasks) {
      if (locIdFinished != Guid.Empty) {
        if (TriggeredWorkAssignmentFromPluginButNotPossible != null && TriggeredWorkAssignmentFromPluginButNotPossible.ContainsKey(locIdFinished)) {
          List<AssignedWorkInformation> awiList = TriggeredWorkAssignmentFromPluginButNotPossible[locIdFinished];
          for (int i = 0; i < awiList.Count; i++) {
            AssignedWorkInformation awi = awiList[i];
            // RemoveAt(i--) keeps the index on the element that moved into slot i, so the list
            // drains front to back.
            awiList.RemoveAt(i--);
            MineVehicleProcess theVeh = Simulator.Instance.Vehicles.FindVehicle(awi.VehicleID);
            if (theVeh.IsFree) {
              Look4Work(theVeh, true, true);
            }
          }
          TriggeredWorkAssignmentFromPluginButNotPossible.Remove(locIdFinished);
        }
      }

      if (checkAllWaitingTasks) {
        //Check waiting objects
        List<SimCore.WaitTimeMulti.ObjectInfo> waitingProcesses = Simulator.Instance.GlobalWaitProcess.GetWaitingProcesses();

        // Resets the plugin's information for every vehicle with a parked assignment, so the
        // plugin can issue work again, and then discards all parked entries.
        if (TriggeredWorkAssignmentFromPluginButNotPossible != null && TriggeredWorkAssignmentFromPluginButNotPossible.Count > 0) {
          foreach (KeyValuePair<Guid, List<AssignedWorkInformation>> kvp in TriggeredWorkAssignmentFromPluginButNotPossible) {
            for (int i = 0; i < kvp.Value.Count; i++) {
              MineVehicleProcess theVeh = Simulator.Instance.Vehicles.FindVehicle(kvp.Value[i].VehicleID);
              Simulator.Instance.WorkManagerPlugin.ResetWorkInformationForVehicle(theVeh.ID);
            }
          }
          TriggeredWorkAssignmentFromPluginButNotPossible.Clear();
        }

        if (waitingProcesses != null) {
          if (waitingProcesses.Count > 0) {
            for (int i = 0; i < waitingProcesses.Count; i++) {
              SimCore.WaitTimeMulti.ObjectInfo objInfo = waitingProcesses[i];
              if (objInfo.UserData is AssignedWorkInformation) {
                AssignedWorkInformation awi = (AssignedWorkInformation)objInfo.UserData;
                MineVehicleProcess theVeh = Simulator.Instance.Vehicles.FindVehicle(awi.VehicleID);
                // The wait is always cancelled. The plugin information is reset only when the
                // planned start still lies ahead and the vehicle is not working, so vehicles
                // already at work keep their assignment.
                Simulator.Instance.GlobalWaitProcess.RemoveWaitObject(objInfo.ID, objInfo.Identifier);
                DateTime[] plannedDates = Simulator.Instance.WorkManagerPlugin.GetPlannedDates(awi);
                if (plannedDates[0] > Simulator.Instance.CurrentSimulationDate && theVeh.State != ObjectStateEnum.Working) {
                  Simulator.Instance.WorkManagerPlugin.ResetWorkInformationForVehicle(theVeh.ID);
                }
              }
            }
            // Runs whenever any waiting object existed, including waits that do not carry plugin
            // assignments.
            Look4Work();
          }
        }
      }
    }
    
    /// <summary>
    /// Returns true when the location already has a reservation entry, when a pre-check promotion
    /// finds waiters or vehicles already working, or when loading and transport work starts at
    /// once. It returns false in every other case. In plugin mode no list is kept: it only lets
    /// pending plugin requests be processed and runs a search pass if any were handled.
    /// </summary>
    public bool AddLocation(MineLocation loc, ActivityStatus act, int round, bool checkBlockAtIntersection, bool reservationOnly, bool addWithoutWorkCheck) {
      if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin) {
        // True only at whole simulation times. Example: 120.0 holds for 0, 120.5 does not.
        if (Simulator.Instance.CurrentSimulationTime % 1 == 0) {
          CProcess.Current.Hold(0);
        }
        if (Simulator.Instance.WorkManagerPlugin.CheckAndProcessPendingRequests()) {
          Look4Work();
        }
      } else {
        // A null act means the location's current activity.
        ActivityStatus theActivity = act == null ? loc.CurrentActivityStatus : act;

        // A locked-and-removed location gets its wait-time start marked with -1. When a later call
        // finds -1 on an unlocked location, the work check is forced (addWithoutWorkCheck =
        // false), since the location has just become available again.
        if (loc.LockList.LockedAndRemoved) {
          theActivity.StatisticCurrentTime2WorkList = -1;
        } else {
          if (theActivity.StatisticCurrentTime2WorkList == -1)
          {
          addWithoutWorkCheck = false;
          }
        }

        if (!loc.LockList.LockedAndRemoved) {
          if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.WorkSearchActivities) != 0 && Simulator.DebugFilters.ShallDebugLocation(loc)) {
            Simulator._logger.InfoFormat("Time:{0}; Added {1} to work list. Activity:{2}. {3}", Simulator.Instance.CurrentSimulationTime, loc.Name, theActivity.TheActivity.Type, reservationOnly ? "Reservation" : "");
          }
          if (theActivity.TheActivity.Type == ActivityTypeEnum.LoadingTransport) {
            // While no vehicle works the loading and transport activity yet, the closest
            // intersection is asked to apply its loading-and-transport blocking for this location.
            if (Simulator.Instance.SimulationSettings.Features.BlockLoadingAndTransportFacesWhenTheyShareSameIntersection && theActivity.VehiclesWorking == 0 && loc.ClosestValidIntersection != null && !loc.LockList.LockedAndRemoved) {
              loc.ClosestValidIntersection.CheckAndBlockLoadingAndTransportForOneLocation(loc);
            }
          }
        } else {
          if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.WorkSearchActivities) != 0 && Simulator.DebugFilters.ShallDebugLocation(loc)) {
            Simulator._logger.InfoFormat("Time:{0}; Added {1} to work list. Locked! Activity:{2}. {3}", Simulator.Instance.CurrentSimulationTime, loc.Name, theActivity.TheActivity.Type, reservationOnly ? "Reservation" : "");
          }
        }

        WorkLocationInfo locInfo = new WorkLocationInfo(loc, theActivity, round, reservationOnly);

        // Reservation-only adds create a pre-check placeholder in
        // loc.PrecheckConfigurationInWorkList. A finished activity is first reset between rounds
        // so that the placeholder refers to the new round.
        if (reservationOnly) {
          if (theActivity.ActivityFinished) {
            theActivity.ResetBetweenRounds(false);
          }
          int index = WorkLocations.FindLocationIndex(loc, theActivity);
          if (index >= 0) {
            return true; //Location already exist in the work list
          }
          loc.PrecheckConfigurationInWorkList = locInfo;
          // A loading and transport placeholder needs rock at the location and a transport
          // destination; otherwise it returns false without listing the entry, though the
          // placeholder set above stays on the location.
          if (act.TheActivity.Type == ActivityTypeEnum.LoadingTransport) {
            RockInfo rock = loc.GetRockAtLoc(-1);
            if (rock == null || rock.Amount == 0) {
              return false;
            }
            loc.SetTransportDestination(act, rock, null);
            if (loc.TransportDestination == null) {
              return false;
            }
          }
        } else if (loc.PrecheckConfigurationInWorkList != null && loc.PrecheckConfigurationInWorkList.Activity == theActivity) {
          if (!loc.LockList.LockedAndRemoved) {
            theActivity.StatisticCurrentTime2WorkList = Simulator.Instance.CurrentSimulationTime;
          }
          // Read before the placeholder is cleared on the next line, because the activity is
          // reached only through it.
          bool working = loc.PrecheckConfigurationInWorkList.Activity.VehiclesWorking > 0;
          loc.PrecheckConfigurationInWorkList = null;
          int precheckIndex = WorkLocations.FindLocationIndex(loc, theActivity);
          if (precheckIndex >= 0) {
            WorkLocations[precheckIndex].ReservationOnly = false;
          }
          if (loc.IsAnyoneWaitingForPrecheckActivity) {
            loc.EndWaitForPrecheckActivity();
            return true;
          }
          // Returns true when waiters were released or vehicles already work. Returns false when
          // the entry is already listed and has just lost its reservation-only flag. Only when
          // neither applies does the add continue as a normal add.
          if (working) {
            return true;
          }
          if (precheckIndex >= 0) {
            return false;
          }
        }
        // Locked-and-removed locations are never listed; they fall through to the final return
        // false.
        if (!loc.LockList.LockedAndRemoved) {
          if (theActivity.TheActivity.Type == ActivityTypeEnum.Cleaning ||
            theActivity.TheActivity.Type == ActivityTypeEnum.LoadingTransport) {
            // Flagged cleaning and transport locations are also sorted into PrioritizedLocations,
            // once per location id.
            if (loc.PrioritizedLocationForLTandCleaning) {
              if (!PrioritizedLocations.ContainsLocation(loc)) {
                SortLocation(locInfo, PrioritizedLocations);
              }
            }
          }
          int index = -1;

          // Parallel activities skip the duplicate lookup, so each add of a parallel activity
          // creates a new entry.
          if (theActivity.ParallelInfo == null) {
            index = WorkLocations.FindLocationIndex(loc, theActivity);
          }
          // For an activity that needs several vehicles and is already listed, no second entry is
          // added. Its wait clock restarts, and on a priority change the entry is removed and
          // sorted again one for one, so InWorkList stays unchanged.
          if (index >= 0 && theActivity.GetVehiclesNeededAsEnum(theActivity.CurrentPhase) == ActivityStatus.AmountEnum.Several) {
            if (!locInfo.ReservationOnly) {
              theActivity.StatisticCurrentTime2WorkList = Simulator.Instance.CurrentSimulationTime;
            }
            if (loc.PriorityChanged) {
              WorkLocations.RemoveAt(index);
              index = -1;
              if (loc.ShallCheckMoreWork() && theActivity.TheActivity.Type != ActivityTypeEnum.LoadingTransport) {
                olWait.Order();
              }
              SortLocation(locInfo, WorkLocations);
            }
            return false; 
          }
          BlockInfo blockInfoPriority;
          // When checkBlockAtIntersection is false, no intersection blocking is consulted and the
          // location is always listed below.
          if (checkBlockAtIntersection) {
            blockInfoPriority = CheckAndBlockLowPriorityFaces(loc, true);
          } else {
            blockInfoPriority = null;
          }
          // A Development location whose intersection block info is active and blocks it is left
          // out entirely: no counter change and no sort.
          if (loc.Type != BaseLocation.LocationTypeEnum.Development || blockInfoPriority == null || blockInfoPriority.BlockStatus != BlockInfo.BlockStatusEnum.Active || !blockInfoPriority.IsBlocked(loc)) {
            locInfo.Loc.InWorkList[locInfo.Activity.Index]++;
            SortLocation(locInfo, WorkLocations);
            // The wait clock starts except when several vehicles are needed and two or more
            // already work; in that case the earlier start time is kept.
            if (theActivity.GetVehiclesNeededAsEnum(theActivity.CurrentPhase) != ActivityStatus.AmountEnum.Several || theActivity.VehiclesWorking <= 1) {
              if (theActivity.ParallelInfo == null && !locInfo.ReservationOnly) {
                theActivity.StatisticCurrentTime2WorkList = Simulator.Instance.CurrentSimulationTime;
              }
            }
            // Only the first location added since the last pass becomes the search target.
            if (WorkSearchSettings.LocID2Search == Guid.Empty) {
              WorkSearchSettings.LocID2Search = loc.ID;
            }
            // With addWithoutWorkCheck the location is only listed and no search is started.
            if (!addWithoutWorkCheck) {
              bool canPrioritizedFaceStart = false;
              if (loc.PrioritizedLocationForLTandCleaning) {
                // PrioritizedLocationShallTrigger is consumed once. If the truck manager reports
                // the prioritized face as available, no search is started here.
                if (loc.PrioritizedLocationShallTrigger) {
                  if (theActivity.TheActivity.Type == ActivityTypeEnum.Cleaning ||
                    theActivity.TheActivity.Type == ActivityTypeEnum.LoadingTransport) {
                    loc.PrioritizedLocationShallTrigger = false;
                    //Check for other vehicles with a prioritized location as preferred activity
                    canPrioritizedFaceStart = Simulator.Instance.TruckManager.PrioritizedFaceIsAvailable(loc);
                  }
                }
              }
              if (!canPrioritizedFaceStart) {
                if (theActivity.TheActivity.Type != ActivityTypeEnum.LoadingTransport) {
                  olWait.Order();
                } else {
                  // Transport work is matched directly to loaders and trucks. When that starts none and
                  // nobody works here, the free vehicles search all activities, this one included.
                  bool started = SearchWorkForLocationWithLoadingAndTransport(locInfo);
                  if (!started && theActivity.VehiclesWorking == 0) {
                    TriggerWorkSearch(true, false);
                  }
                  return started;
                }
              }
            }
          }
        }
      }
      // Reached for plugin mode, locked or blocked locations, adds without a work check, and
      // non-transport adds. Each of these clears TransportDestinationLost.
      loc.TransportDestinationLost = false;
      return false;
    }

    /// <summary>
    /// Acts only when the counter shows the activity listed. When exactly one vehicle works a
    /// non-parallel, non-reservation entry, the time since it entered the list is recorded.
    /// Example: listed at 1000 and removed at 1450 records 450.
    /// </summary>
    public void RemoveLocation(MineLocation loc, ActivityStatus act = null) {
      ActivityStatus theActivity = act == null ? loc.CurrentActivityStatus : act; 
      if (loc.InWorkList[theActivity.Index] > 0) {
        int index = WorkLocations.FindLocationIndex(loc, theActivity);
        if (index >= 0) {
          WorkLocationInfo locInfo = WorkLocations[index];
          if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.WorkSearchActivities) != 0 && Simulator.DebugFilters.ShallDebugLocation(loc)) {
            Simulator._logger.InfoFormat("Time:{0}; Loc {1} removed from work list. Current activity:{2}", Simulator.Instance.CurrentSimulationTime, loc.Name, theActivity.TheActivity.Type);
          }
          if (loc.PrioritizedLocationForLTandCleaning) {
            // Removes the prioritized entry by location id, whatever its activity.
            PrioritizedLocations.RemoveLocation(loc);
          }
          if (theActivity.VehiclesWorking == 1 && theActivity.ParallelInfo == null && !locInfo.ReservationOnly) {
            loc.StatisticWaitTimesForActivities.AddValue((int)theActivity.TheActivity.Type, theActivity.TheActivity.ActivityTypeID, Simulator.Instance.CurrentSimulationTime - theActivity.StatisticCurrentTime2WorkList);
          }
          loc.InWorkList[theActivity.Index]--;
          WorkLocations.RemoveAt(index);
        }
      }
    }    

    /// <summary>
    /// Scans every vehicle. A vehicle matches when it is working, its type equals vt or vt is All,
    /// and its WorkLocation is at loc, or it has no WorkLocation and its first reservation is at
    /// loc. Returns null, not an empty list, when nothing matches.
    /// </summary>
    public List<MineVehicleProcess> GetVehicleListWorkAtLocation(MineLocation loc, MineVehicle.VehicleTypeEnum vt) {
      List<MineVehicleProcess> theList = new List<MineVehicleProcess>();
      MineVehicleProcess theVeh = null;

      for (int i = 0; i < Simulator.Instance.Vehicles.Count; i++) {
        theVeh = Simulator.Instance.Vehicles[i];
        if (vt == MineVehicle.VehicleTypeEnum.All || vt == theVeh.TheVehicle.Type) {
          if (theVeh.IsCurrentlyWorking) {
            if ((theVeh.WorkLocation != null && theVeh.WorkLocation.Loc == loc) ||
              (theVeh.WorkLocation == null && theVeh.FirstReservedLocation != null && theVeh.FirstReservedLocation.Loc == loc)) {
              theList.Add(theVeh);
            }
          }
        }
      }
      if (theList.Count == 0) {
        return null;
      } else {
        return theList;
      }
    }

    /// <summary>
    /// Tries to find a new work location for vehicle. If allLocations==false then it will check only the first work location in the list, if allLocations == true then it will check all locations.
    /// </summary>
    /// <param name="veh"></param>
    /// <param name="allLocations"></param>
    /// <returns></returns>
    public WorkLocationInfo Look4Work(MineVehicleProcess veh, bool allLocations, bool tempSearchLT) {
      // Search order: the plugin decides when in plugin mode. Otherwise a lock to a specific
      // vehicle narrows the target, then come the truck manager's priority assignment, prioritized
      // faces for loaders, the first reserved location, the current or resource-waiting location,
      // and finally the sorted list. The last three run first for the preferred activity type and
      // then for Any. Returns veh.WorkLocation, or null when a lock left work unfound or another
      // vehicle took it.
      bool workFound = false;
      WorkLocationInfo rWorkLocation = null;
      WorkLocationInfo eWorkLocationInfo = null; //Will contain the work location info if resources are short
      ActivityTypeEnum currentActivityTypeToTest;
      LockInfo li = null;
      // Vehicles assigned through the vehicle manager are not searched here.
      if (veh.AssignedThroughVehicleManager) {
        return null;
      }
      MineLocation locationToSearch = null;
      bool resourcesAreAvailable = false;
      SyvoLia.Baseclasses.WorkModeInformation wmi = Simulator.Instance.Settings.WorkModeInfo;
      if (wmi.IsFromPlugin) {
        AssignedWorkInformation awi = Simulator.Instance.WorkManagerPlugin.GetWorkLocationForVehicle(veh.ID);
        // A null or future-dated plugin assignment makes HandleWorkAssignmentFromPlugin return
        // null, which ends the search.
        rWorkLocation = HandleWorkAssignmentFromPlugin(awi);
        if (rWorkLocation != null) {
          workFound = true;
        } else {
          return null;
        }
      } else {
        WorkPossibilityEnum resultCode = WorkPossibilityEnum.Ok;
        //Check if there is a locks for the vehicle
        li = veh.LockList.GetLocks(LockInfo.LockTypeEnum.LockedToSpecificVehicle);
        if (li != null) {
          locationToSearch = li.LocInfo.Loc;
        }
        if (veh.TheVehicle.WorktimeSchedule != null && veh.TheVehicle.WorktimeSchedule.Enabled && !veh.WorkTimeScheduleProcess.AllowedToPerformTask) {
          return null;
        }
        li = Simulator.Instance.TruckManager.GetPriorityAssignmentForVehicle(veh);
        if (li != null) {
          // The truck manager's assignment is accepted only when there is no lock or the lock
          // names the same location.
          if (locationToSearch == null || locationToSearch == li.LocInfo.Loc) {
            rWorkLocation = li.LocInfo;
            workFound = true;
          }
        }
        // Vehicles with a long pause search all locations and ignore LocID2Search.
        if (veh.LongPauseLength) {
          allLocations = true;
        }
        if (!workFound) {
          if (locationToSearch == null) {
            if (veh.TheVehicle.Type == MineVehicle.VehicleTypeEnum.Loader) {
              if (((LoaderVehicle)veh.TheVehicle).PrioritizeFaces) {
                if (PrioritizedLocations != null && PrioritizedLocations.Count > 0) {
                  // Only loaders that prioritize faces and can do loading and transport or
                  // cleaning check the prioritized list first.
                  if (veh.CanVehiclePerformActivity(-1, ActivityTypeEnum.LoadingTransport, Guid.Empty, veh.TheVehicle.MasterVehicle, 1, false) || veh.CanVehiclePerformActivity(-1, ActivityTypeEnum.Cleaning, Guid.Empty, veh.TheVehicle.MasterVehicle, 1, false)) {
                    rWorkLocation = Look4WorkAtPrioritizedLocations(veh);
                    if (rWorkLocation != null) {
                      workFound = true;
                    }
                  }
                }
              }
            }
          }
        }
        // Cleared here and set again by any failed resource reservation below. The parameterless
        // Look4Work reads it to move the vehicle to WaitingForOtherResource.
        veh.ResourceShortage = false;
        currentActivityTypeToTest = veh.TheVehicle.PreferredActivity;
        bool testPreferredActivity = true;
        bool testBoulderingIfPreferredActivityIsLoadingOrCleaning = true;
        if (!workFound) {
          // Runs at most two rounds: the preferred activity type, then Any (set at the end of
          // round one). It ends early when work is found or testPreferredActivity turns false. If
          // the preferred type is already Any, only one round runs.
          while (testPreferredActivity && !workFound && testBoulderingIfPreferredActivityIsLoadingOrCleaning != false) {
            // The first reserved location is retried only if it fits the lock rules, is still
            // listed, and holds a Work lock for this vehicle. The Work lock is removed before the
            // test and added back if the vehicle cannot work there, and the reservation is cleared
            // afterwards in every case.
            if (veh.FirstReservedLocation != null) {
              rWorkLocation = veh.FirstReservedLocation;
              if ((locationToSearch != null && locationToSearch == rWorkLocation.Loc) ||
                (locationToSearch == null && (!rWorkLocation.Loc.LockList.LockedForSpecificVehicleExist || rWorkLocation.Loc.LockList.HasLock(veh, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true)))) {
                if (Simulator.Instance.Works.ExistInList(rWorkLocation)) {
                  if (tempSearchLT || rWorkLocation.Activity.TheActivity.Type != ActivityTypeEnum.LoadingTransport) {
                    if (veh.LockList.HasLockForWork(rWorkLocation, null, LockInfoList.WorkLockTypesEnum.Both)) {
                      veh.LockList.RemoveLock(rWorkLocation, LockInfo.LockTypeEnum.Work);
                      if (veh.CanVehicleWorkAtLocation(rWorkLocation, ActivityTypeEnum.Any, rWorkLocation.Production, false) == WorkPossibilityEnum.Ok) {
                        if (CheckResourceNeeds(veh, rWorkLocation.Loc)) {
                          resourcesAreAvailable = false;
                          // On a negative result the entry is kept in eWorkLocationInfo so that
                          // the list scan does not test it again.
                          if (veh.CheckWork(rWorkLocation, ActivityTypeEnum.Any, true, true, out resultCode) >= 0) {
                            // Accept activity from first in list
                            if (veh.ResourcePoolRequirements == null || veh.ResourcePoolRequirements.ReserveResources(rWorkLocation.Activity.TheActivity, veh, true)) {
                              workFound = true;
                            } else {
                              veh.ResourceShortage = true;
                            }
                          } else {
                            //Save the search in case it is better to look somewhere else
                            eWorkLocationInfo = rWorkLocation;
                          }
                        }
                      } else {
                        veh.LockList.AddLock(veh, rWorkLocation, LockInfo.LockTypeEnum.Work, LockInfo.LockSubTypeEnum.Any, false);
                      }
                      // Work that has no path from the vehicle's position is rejected after the
                      // checks.
                      if (workFound && !Simulator.Instance.Layout.DoesPathExistBetweenLocations(veh.CurrentLocation, rWorkLocation.Loc)) {
                        workFound = false;
                      }
                    }
                  }
                }
              }
              veh.ClearReservation(null);
            }
            if (!workFound) {
              // Next tries the current work location or the location the vehicle waits at for a
              // resource. If the location has since finished a cycle, a new entry with a null
              // activity is made for the current round.
              if (veh.WorkLocation != null || veh.LockList.HasLock(LockInfo.LockTypeEnum.LockedWaiting4Resource)) {
                //Look if there is a locked faces
                if (veh.WorkLocation != null) {
                  if (veh.WorkLocation.Loc.CurrentWorkCyclesDone == veh.WorkLocation.Round) {
                    rWorkLocation = veh.WorkLocation;
                  } else {
                    rWorkLocation = new WorkLocationInfo(veh.WorkLocation.Loc, null, veh.WorkLocation.Loc.CurrentWorkCyclesDone, veh.WorkLocation.ReservationOnly);
                  }
                } else {
                  li = veh.LockList.GetLocks(LockInfo.LockTypeEnum.LockedWaiting4Resource);
                  rWorkLocation = li.LocInfo;
                  // The waiting-for-resource lock is consumed as the location is retried.
                  veh.LockList.RemoveLock(li.LocInfo.Loc, LockInfo.LockTypeEnum.LockedWaiting4Resource, LockInfo.LockSubTypeEnum.Any, true);
                }
                if (!rWorkLocation.Loc.LockList.LockedAndRemoved) {
                  if (!rWorkLocation.Loc.LockList.LockedForSpecificVehicleExist || rWorkLocation.Loc.LockList.HasLock(veh, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true)) {
                    if (rWorkLocation.Activity != null) {
                      if (tempSearchLT || rWorkLocation.Activity.TheActivity.Type != ActivityTypeEnum.LoadingTransport) {
                        // When the location is unlocked and the vehicle holds no vehicle-specific
                        // lock, all of the vehicle's locks are dropped.
                        if (rWorkLocation.Loc.LockedBy == null && veh.LockList.Count > 0 && !veh.LockList.LockedForSpecificVehicleExist) {
                          veh.LockList.RemoveAllLocks();
                        }
                        if (rWorkLocation.Loc.LockedBy == null || rWorkLocation.Loc.LockedBy == veh) {
                          if (ExistInList(rWorkLocation) && CanLocationStartWithConcurrentLimit(rWorkLocation.Loc)) {
                            if (CheckResourceNeeds(veh, rWorkLocation.Loc)) {
                              resourcesAreAvailable = false;
                              //Check also other faces that are in the list
                              eWorkLocationInfo = rWorkLocation;
                              // If the last activity done had the same type, any type is accepted;
                              // otherwise the type of the current round is required.
                              if (veh.LastActivityDone != null && veh.LastActivityDone.ActivityStatus.TheActivity.Type == rWorkLocation.Activity.TheActivity.Type) { 
                                workFound = veh.CheckWork(rWorkLocation, ActivityTypeEnum.Any, false, false, out resultCode) >= 0;
                              } else { 
                                workFound = veh.CheckWork(rWorkLocation, currentActivityTypeToTest, false, false, out resultCode) >= 0;
                              }

                              if (workFound && veh.ResourcePoolRequirements != null) {
                                if (!veh.ResourcePoolRequirements.ReserveResources(rWorkLocation.Activity.TheActivity, veh, true)) {
                                  workFound = false;
                                  veh.ResourceShortage = true;
                                  // An existing Work lock means work is under way here, so
                                  // testPreferredActivity turns false and the list scan is
                                  // skipped.
                                  if (veh.LockList.HasLockForWork(rWorkLocation, null, LockInfoList.WorkLockTypesEnum.Both)) {
                                    //Stop search, already work under way at this face
                                    testPreferredActivity = false;
                                  }
                                }
                              }

                            }
                          }
                          // After a failure for a master or plain vehicle, or for a slave at a
                          // transport location with no slaves working: a slave facing a
                          // single-vehicle activity orders the location's wait list; in the other
                          // cases the activity is passed to CheckAndInvalidateActivity.
                          if (!workFound && (veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Master || veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Vehicle || (veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Slave && rWorkLocation.Activity != null && rWorkLocation.Activity.TheActivity.Type == ActivityTypeEnum.LoadingTransport && rWorkLocation.Activity.SlaveVehiclesWorking == 0))) {
                            if (veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Slave && rWorkLocation.Activity.GetVehiclesNeededAsEnum(rWorkLocation.Activity.CurrentPhase) != ActivityStatus.AmountEnum.Several) {
                              rWorkLocation.Loc.WaitList.Order();
                            } else {
                              rWorkLocation.Loc.CheckAndInvalidateActivity(rWorkLocation.Activity, Guid.Empty);
                            }
                          }
                          if (workFound && !Simulator.Instance.Layout.DoesPathExistBetweenLocations(veh.CurrentLocation, rWorkLocation.Loc)) {
                            workFound = false;
                          } else if (!workFound && resultCode == WorkPossibilityEnum.WorkRules) {
                            if (veh.WorkLocation != null && veh.WorkLocation.Loc == rWorkLocation.Loc) {
                              if (resourcesAreAvailable) {
                                veh.ResourceShortage = true;
                              }
                              veh.ClearReservation(null);
                              return null; //Lets not do anything in this case. Just wait....
                            }
                          }
                        }
                      }
                    }
                  }
                }
                if (testPreferredActivity && veh.ResourcePoolRequirements != null) {
                  veh.LockList.RemoveLock(rWorkLocation.Loc, LockInfo.LockTypeEnum.LockedWaiting4Resource, LockInfo.LockSubTypeEnum.Any, true);
                }
              }
            }

            //If still not found, look through all locations
            if (testPreferredActivity && !workFound) {
              // With PrioritiseAreas, testCurrentLocationArea steps through AllowedMineAreas in
              // order, one scan per area. A value of -1 means no area filter and a single scan.
              List<WorkLocationInfo> locList = GetWorkLocations(veh);
              int testCurrentLocationArea = -1;
              if (veh.TheVehicle.PrioritiseAreas && veh.TheVehicle.AllowedMineAreas != null) {
                testCurrentLocationArea = 0;
              }
              WorkLocationInfo wi2 = null;
              double smalldist = double.MaxValue;
              // In shortest-distance mode, wi2 holds the nearest acceptable entry so far,
              // smalldist its route length, and lp the priority of the group being scanned.
              double lp = -1;
              
              do {
                if (locList != null) {
                  try {
                    for (int i = 0; !workFound && i < locList.Count; i++) {
                      rWorkLocation = locList[i];
                      // When the priority changes and a candidate is held, that candidate becomes
                      // the result, so the nearest location is chosen only within the first
                      // priority group that has one. Example: priorities 5, 5, 3 with acceptable
                      // routes of 800 and 200 gives the 200 entry when the scan reaches the 3.
                      if (shallSearchForShortestDistance && rWorkLocation.Loc.Priority != lp) {
                        if (wi2 != null) {
                          rWorkLocation = wi2;
                          wi2 = null;
                          workFound = true;
                        }
                        lp = rWorkLocation.Loc.Priority;
                      }
                      if (!rWorkLocation.Loc.LockList.LockedAndRemoved) {
                        if ((locationToSearch != null && locationToSearch == rWorkLocation.Loc) ||
                          (locationToSearch == null && (!rWorkLocation.Loc.LockList.LockedForSpecificVehicleExist || rWorkLocation.Loc.LockList.HasLock(veh, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true)))) {
                          if (testCurrentLocationArea == -1 || rWorkLocation.Loc.Area == veh.TheVehicle.AllowedMineAreas[testCurrentLocationArea]) {
                            if (tempSearchLT || rWorkLocation.Activity.TheActivity.Type != ActivityTypeEnum.LoadingTransport) {
                              // Without allLocations, only the pass's target location, or any
                              // location when no target is set, is tested.
                              if (allLocations || WorkSearchSettings.LocID2Search == Guid.Empty || rWorkLocation.Loc.ID == WorkSearchSettings.LocID2Search) {
                                if (!rWorkLocation.IsEqual(eWorkLocationInfo)) {
                                  // The location must be unlocked or locked by this vehicle,
                                  // unless the entry is for an activity other than the location's
                                  // current one.
                                  if (rWorkLocation.Loc.LockedBy == null || rWorkLocation.Loc.LockedBy == veh || rWorkLocation.Activity != rWorkLocation.Loc.CurrentActivityStatus) {
                                    if (CanLocationStartWithConcurrentLimit(rWorkLocation.Loc)) {
                                      if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.WorkSearchActivities) != 0 && veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Master && Simulator.DebugFilters.ShallDebugLocation(rWorkLocation.Loc) && veh.CanWorkInArea(rWorkLocation.Loc.Area)) {
                                        Simulator._logger.InfoFormat("Time:{0}; Loc {1} searched for work at by vehicle {3} (Work areas:{4}). Current activity:{2}", Simulator.Instance.CurrentSimulationTime, rWorkLocation.Loc.Name, rWorkLocation.Activity.TheActivity.Type, veh.TheVehicle.Name, veh.TheVehicle.AllowedMineAreas == null ? "All" : string.Join(",", new List<int>(veh.TheVehicle.AllowedMineAreas).ConvertAll<string>(a => a.ToString()).ToArray()));
                                      }
                                      if (veh.CanVehicleWorkAtLocation(rWorkLocation, currentActivityTypeToTest, rWorkLocation.Production, false) == WorkPossibilityEnum.Ok) {
                                        if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.WorkSearchActivities) != 0 && veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Master && Simulator.DebugFilters.ShallDebugLocation(rWorkLocation.Loc)) {
                                          Simulator._logger.InfoFormat("Time:{0}; Loc {1} can be worked at by {2}. Shall do a check work...", Simulator.Instance.CurrentSimulationTime, rWorkLocation.Loc.Name, veh.TheVehicle.Name);
                                        }
                                        // A block that needs a recheck is lifted and tested again.
                                        // If the location stays blocked, the scan resumes after
                                        // prevWli, found again by IndexOf because unblocking may
                                        // reorder the list; with no previous entry the scan starts
                                        // over at index 0.
                                        if (rWorkLocation.Loc.BlockInfoInInsection != null && rWorkLocation.Loc.BlockInfoInInsection.BlockStatus == BlockInfo.BlockStatusEnum.RecheckNeededWhenLook4Work && rWorkLocation.Loc.BlockInfoInInsection.IsBlocked(rWorkLocation.Loc)) {
                                          BlockInfo blockInfo2 = rWorkLocation.Loc.BlockInfoInInsection;
                                          WorkLocationInfo prevWli = i == 0 ? null : locList[i - 1];
                                          rWorkLocation.Loc.ClosestValidIntersection.UnblockAndCheckLocationsInIntersection(blockInfo2, true);
                                          blockInfo2 = rWorkLocation.Loc.BlockInfoInInsection;
                                          if (blockInfo2 != null && blockInfo2.BlockStatus == BlockInfo.BlockStatusEnum.Active && blockInfo2.IsBlocked(rWorkLocation.Loc)) {
                                            i = locList.IndexOf(prevWli);
                                            continue; //Was prev location that was unblocked
                                          }
                                        }
                                        if (CheckResourceNeeds(veh, rWorkLocation.Loc)) {
                                          resourcesAreAvailable = false;
                                          if (veh.CheckWork(rWorkLocation, currentActivityTypeToTest, false, true, out resultCode) >= 0) {
                                            if (veh.ResourcePoolRequirements == null || veh.ResourcePoolRequirements.ReserveResources(rWorkLocation.Activity.TheActivity, veh, true)) {
                                              // In shortest-distance mode a nearer candidate is
                                              // held and the scan continues. A location with no
                                              // route is taken at once, and a farther one is
                                              // neither taken nor held.
                                              if(shallSearchForShortestDistance && veh.CurrentLocation != rWorkLocation.Loc)
                                              {
                                                MineSection sec = Simulator.Instance.Layout.FindWithCreateRouteBetween(veh.CurrentLocation, rWorkLocation.Loc, true);
                                                if (sec != null && (wi2 == null || sec.Distance < smalldist))
                                                {
                                                  wi2 = rWorkLocation;
                                                  smalldist = sec.Distance;
                                                  continue;
                                                }
                                                else if(sec==null)
                                                {
                                                  workFound = true;
                                                }
                                              }
                                              else
                                              {
                                                workFound = true;
                                              }
                                            } else {
                                              veh.ResourceShortage = true;
                                            }
                                          }
                                          if (workFound && !Simulator.Instance.Layout.DoesPathExistBetweenLocations(veh.CurrentLocation, rWorkLocation.Loc)) {
                                            workFound = false;
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                    // At the end of the list a held candidate becomes the result.
                    if (!workFound && wi2 != null) {
                      rWorkLocation = wi2;
                      workFound = true;
                    }
                  } catch (Exception ex) {
                    Console.WriteLine(ex.Message);
                  }
                  // The index starts at -1 without area priority, so the loop stops after one
                  // scan. Example: AllowedMineAreas {4, 7} scans area 4, then area 7, then stops
                  // at index 2.
                  testCurrentLocationArea++;
                }
              } while (!workFound && testCurrentLocationArea > 0 && testCurrentLocationArea < veh.TheVehicle.AllowedMineAreas.Length);

              if (currentActivityTypeToTest == ActivityTypeEnum.Any) {
                testBoulderingIfPreferredActivityIsLoadingOrCleaning = false;
              } else {
                currentActivityTypeToTest = ActivityTypeEnum.Any;
              }
            }
          }
        }
      }
      // On failure the reservation and WorkLocation are cleared only when no lock names a
      // location. With such a lock the method returns null and leaves them as they are.
      if (!workFound) {
        if (locationToSearch == null) {
          if (resourcesAreAvailable) {
            veh.ResourceShortage = true;
          }
          veh.ClearReservation(null);
          veh.WorkLocation = null;
        } else {
          return null;
        }
      } else if (!Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin) {
        //Check if another vehicle wouldn't be better for the work
        if (Look4BetterVehicle && rWorkLocation.Activity.TheActivity.Type != ActivityTypeEnum.LoadingTransport && veh.TheVehicle.Type != MineVehicle.VehicleTypeEnum.Truck) {
          MineLayout ml = Simulator.Instance.Layout;
          if (veh.CurrentLocation != rWorkLocation.Loc) {
            MineSection dirTlPath = ml.FindWithCreateRouteBetween(veh.CurrentLocation, rWorkLocation.Loc, true);
            if (dirTlPath != null && dirTlPath.Distance > DistanceThreashold) {
              MineSection tl2 = null;
              double dist = dirTlPath.Distance;
              MineVehicleProcess bestVehicle = null;
              WorkLocationInfo wi2 = null;
              for (int i = 0; i < Simulator.Instance.Vehicles.Count; i++) {
                if (Simulator.Instance.Vehicles[i] != veh && Simulator.Instance.Vehicles[i].CanWorkAtLocNow(rWorkLocation, true)) {
                  if (Simulator.Instance.Vehicles[i].CurrentLocation != rWorkLocation.Loc) {
                    tl2 = ml.FindWithCreateRouteBetween(Simulator.Instance.Vehicles[i].CurrentLocation, rWorkLocation.Loc, true);
                    if (tl2 != null && tl2.Distance < dirTlPath.Distance) {
                      if (tl2.Distance < DistanceThreashold) {
                        wi2 = Look4Work(Simulator.Instance.Vehicles[i], rWorkLocation);
                        if (wi2 != null) {
                          // Returning null leaves this vehicle without the work, which the other
                          // vehicle has taken.
                          return null; //Another vehicle found better to do the work
                        }
                        //Work assignment failed. See if the next one is closer
                      }
                      if (tl2.Distance < dist) {
                        dist = tl2.Distance;
                        bestVehicle = Simulator.Instance.Vehicles[i];
                      }
                    }
                  } else {
                    wi2 = Look4Work(Simulator.Instance.Vehicles[i], rWorkLocation);
                    if (wi2 != null) {
                      return null; //Another vehicle found better to do the work
                    }
                    //Work assignment failed. See if the next one is closer
                  }
                }
              }
              if (bestVehicle != null) {
                //The other vehicle did not succeed. Let this vehicle do the work if possible
                wi2 = Look4Work(bestVehicle, rWorkLocation);
                if (wi2 != null) {
                  return null;
                }
              }
            }
          }
        }
        // Commits the work that was found, including work from the truck manager or the
        // prioritized list.
        AssignWorkForVehicle(veh, rWorkLocation);
      }
      return veh.WorkLocation;
    }

    /// <summary>
    /// Sets up once: the per-area counters when limits exist, the shortest-distance flag, and the
    /// loader and truck lists. Then it holds for 1 and runs a first pass. After that it repeats:
    /// wait on olWait, hold for 0, run a pass, clear the target location, run a second pass when
    /// paused vehicles were requested, and clear SearchAllActivities.
    /// </summary>
    public override void Body() {
      //if there is a concurrency constraint, then this is how we want to test.
      if (maximumConcurrentHeadingsPerArea == null) {
        maximumConcurrentHeadingsPerAreaStatus = null;
      } else {
        maximumConcurrentHeadingsPerAreaStatus = new Dictionary<int, int>();
      }
      
      shallSearchForShortestDistance = !Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin && Simulator.Instance.Settings.WorkModeInfo.WorkMode == (int)SyvoLia.Baseclasses.WorkModeEnum.FewFacesAndHighPriorityFirst && Simulator.Instance.Settings.FindWorkWithShortestDistanceWithinSamePriority;
      loaderList = new List<LoaderVehicleProcess>(5);
      truckList = new List<TruckVehicleProcess>(5);

      for (var i = 0; i < Simulator.Instance.Vehicles.Count; i++) {
        switch (Simulator.Instance.Vehicles[i].TheVehicle.Type) { 
          case MineVehicle.VehicleTypeEnum.Loader:
            loaderList.Add((LoaderVehicleProcess)Simulator.Instance.Vehicles[i]);
            break;
          case MineVehicle.VehicleTypeEnum.Truck:
            truckList.Add((TruckVehicleProcess)Simulator.Instance.Vehicles[i]);
            break;
        }
      }

      base.Hold(1);
      Look4Work();
      while (!Terminated) {
        olWait.Wait(this);
        if (!Terminated) {
          base.Hold(0);
          Look4Work();

          // Cleared before the second pass, so that pass is not limited to one location.
          WorkSearchSettings.LocID2Search = Guid.Empty;
          if (WorkSearchSettings.StartSearchPausedVehicles) {
            WorkSearchSettings.StartSearchPausedVehicles = false;
            Look4Work();
          }
          WorkSearchSettings.SearchAllActivities = false;
        }
      }
    }

    /// <summary>
    /// Clears the lists, the concurrency ids and the static search flags. The per-area counters are
    /// created again when Body starts.
    /// </summary>
    public void Reset() {
      ConcurrentHeadingsList.Clear();
      WorkLocations.Clear();

      WorkSearchSettings.LocID2Search = Guid.Empty;
      WorkSearchSettings.SearchAllActivities = false;
      WorkSearchSettings.StartSearchPausedVehicles = false;
      PrioritizedLocations.Clear();
      LocationsWaitingForConcurrency = false;
    }

    public override void terminate() {
      ConcurrentHeadingsList.Clear();
      // Unsubscribes the done handler from every listed location before the queue is cleared.
      // Removing a handler that was never added has no effect in C#.
      for (int i = 0; i < WorkLocations.Count; i++) {
        WorkLocations[i].Loc.LocationDoneEvent -= locationDoneEvent;
      }
      olWait.Clear();
      base.terminate();
    }

    /// <summary>
    /// Matters only without a plugin and in the three priority-ordered modes; the other modes
    /// either append entries or order them per vehicle. The entry for the current activity is
    /// replaced one for one with a newly sorted entry, so InWorkList stays unchanged.
    /// </summary>
    public void PriorityChanged(MineLocation loc) {
      SyvoLia.Baseclasses.WorkModeInformation wmi = Simulator.Instance.Settings.WorkModeInfo;
      Guid pluginId = wmi.PluginID;
      if (pluginId.Equals(Guid.Empty)) {
        if (wmi.WorkMode == (int)SyvoLia.Baseclasses.WorkModeEnum.HighPriorityFirst || wmi.WorkMode == (int)SyvoLia.Baseclasses.WorkModeEnum.FewFacesAndHighPriorityFirst || wmi.WorkMode == (int)SyvoLia.Baseclasses.WorkModeEnum.HighPriorityFirstAndTheNClosest) {
          int index = WorkLocations.FindLocationIndex(loc, loc.CurrentActivityStatus);
          if (index >= 0) {
            WorkLocations.RemoveAt(index);
            WorkLocationInfo locInfo = new WorkLocationInfo(loc);
            SortLocation(locInfo, WorkLocations);
          }
        }
      }
    }

    /// <summary>
    /// Checks each listed location's current activity, not the entry's activity. Returns true for a
    /// PlaceCement activity with no slave vehicles working and a matching cement type.
    /// </summary>
    public bool ExistLocationsWhereCementIsNeeded(Guid cementGUID) {
      MineLocation loc = null;
      for(int i = 0; i < WorkLocations.Count; i++) {
        loc = WorkLocations[i].Loc;
        if (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.PlaceCement && loc.CurrentActivityStatus.SlaveVehiclesWorking == 0) {
          if (loc.CurrentCementTypeGUID.Equals(cementGUID)) {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// SearchAllActivities can only be set here, not cleared, while StartSearchPausedVehicles is
    /// overwritten by each call. Order() then requests the next pass in Body.
    /// </summary>
    public void TriggerWorkSearch(bool allActivities, bool startWithPausedVehicles) {
      if (allActivities) {
        WorkSearchSettings.SearchAllActivities = true;
      }
      WorkSearchSettings.StartSearchPausedVehicles = startWithPausedVehicles;
      olWait.Order();
    }

    /// <summary>
    /// Only loading and transport entries are matched directly; the call does nothing for other
    /// activities.
    /// </summary>
    public void TriggerWorkSearch(WorkLocationInfo locInfo) {
      if (locInfo.Activity.TheActivity.Type == ActivityTypeEnum.LoadingTransport) {
        SearchWorkForLocationWithLoadingAndTransport(locInfo);
      }
    }

    /// <summary>
    /// Used for debugging. Writes activity on all work locations to the console.
    /// </summary>
    public void PrintInfo() {
      MineLocation loc = null;
      for (int i = 0; i < WorkLocations.Count; i++) {
        loc = WorkLocations[i].Loc;
        Console.WriteLine(string.Format("{0} har aktivitet {1}. Area:{2}", loc.Name, loc.CurrentActivityStatus.TheActivity.Type, loc.Area));
      }
    }

    /// <summary>
    /// Like the type-based overload, but it matches the vehicle's master role and needs both the
    /// location and the activity to be equal. Returns null when nothing matches.
    /// </summary>
    public List<MineVehicleProcess> GetVehicleListWorkAtLocation(WorkLocationInfo locInfo, ObjectTypeEnum master) {
      List<MineVehicleProcess> theList = new List<MineVehicleProcess>();
      MineVehicleProcess theVeh = null;

      for (int i = 0; i < Simulator.Instance.Vehicles.Count; i++) {
        theVeh = Simulator.Instance.Vehicles[i];
        if (theVeh.IsCurrentlyWorking && theVeh.TheVehicle.MasterVehicle == master) {
          if ((theVeh.WorkLocation != null && theVeh.WorkLocation.Loc == locInfo.Loc && theVeh.WorkLocation.Activity == locInfo.Activity) ||
            (theVeh.WorkLocation == null && theVeh.FirstReservedLocation != null && theVeh.FirstReservedLocation.Loc == locInfo.Loc && theVeh.FirstReservedLocation.Activity == locInfo.Activity)) {
            theList.Add(theVeh);
          }
        }
      }
      if (theList.Count == 0) {
        return null;
      } else {
        return theList;
      }
    }

    /// <summary>
    /// Sorts work into list based on priority and other attributes according to current workmode
    /// </summary>
    public List<WorkLocationInfo> GetWorkLocations(MineVehicleProcess veh) {
      // Returns null in plugin mode, which Look4Work's null check then skips. With one entry or
      // fewer, or no vehicle, it returns WorkLocations itself rather than a copy. An unknown work
      // mode throws.
      List<WorkLocationInfo> work = null;
      WorkLocationInfo li = null;
      int j = 0;
      double distSec = 0;

      SyvoLia.Baseclasses.WorkModeInformation wmi = Simulator.Instance.Settings.WorkModeInfo;
      Guid pluginId = wmi.PluginID;
      if (pluginId.Equals(Guid.Empty)) {
        switch((SyvoLia.Baseclasses.WorkModeEnum)wmi.WorkMode) {
          case SyvoLia.Baseclasses.WorkModeEnum.ClosestFirst: {
            if (WorkLocations.Count > 1 && veh != null) {
              work = new List<WorkLocationInfo>();
              MineSection tmpTl = null;
              List<double> secArray = new List<double>();
              for (int i = 0; i < WorkLocations.Count; i++) {
                li = WorkLocations[i];
                // Distance is the route from the vehicle's current location. A missing route
                // counts as 0, so such locations come first in ClosestFirst and last in
                // FarthestFirst.
                tmpTl = li.Loc.FindSection(veh.CurrentLocation, true, false);
                if (tmpTl == null) {
                  distSec = 0;
                } else {
                  distSec = tmpTl.Distance;
                }

                // Insertion sort; each entry goes before the first entry with an equal or larger
                // distance. Example: distances 400, 100, 400 in list order give 100, then the
                // second 400, then the first 400.
                for (j = 0; j < secArray.Count && secArray[j] < distSec; j++) {
                  //Search for location
                }
                secArray.Insert(j, distSec);
                work.Insert(j, WorkLocations[i]);
              }
            } else {
              work = WorkLocations;
            }
            break;
          }
          case SyvoLia.Baseclasses.WorkModeEnum.FarthestFirst: {
            if (WorkLocations.Count > 1 && veh != null) {
              work = new List<WorkLocationInfo>();
              MineSection tmpTl = null;
              List<double> secArray = new List<double>();
              for (int i = 0; i < WorkLocations.Count; i++) {
                li = WorkLocations[i];
                tmpTl = li.Loc.FindSection(veh.CurrentLocation, true, false);
                if (tmpTl == null) {
                  distSec = 0;
                } else {
                  distSec = tmpTl.Distance;
                }

                // Same insertion sort in descending order; each entry goes before the first entry
                // with an equal or smaller distance.
                for (j = 0; j < secArray.Count && secArray[j] > distSec; j++) {
                  //Search for location
                }
                secArray.Insert(j, distSec);
                work.Insert(j, WorkLocations[i]);
              }
            } else {
              work = WorkLocations;
            }
            break;
          }
          case SyvoLia.Baseclasses.WorkModeEnum.HighPriorityFirst:
          case SyvoLia.Baseclasses.WorkModeEnum.FewFacesAndHighPriorityFirst:
          case SyvoLia.Baseclasses.WorkModeEnum.HighPriorityFirstAndTheNClosest: //Not sorted. Will be sorted based on number of vehicles within NClosest in Look4Work(). The work list only contains a high priority first
          {
            // Already ordered by SortLocation, so the list is used as it is.
            work = WorkLocations;
            break;
          }
          default: {
            throw new Exception("Not implemented yet!");
          }
        }
      }
      return work;
    }

    public bool ExistInList(WorkLocationInfo locInfo) {
      // Reads only the counter kept in step with WorkLocations, so the entry's Activity must not
      // be null.
      return locInfo.Loc.InWorkList[locInfo.Activity.Index] > 0;
    }

    /// <summary>
    /// Removes this vehicle's vehicle-specific lock, then reserves with firstReserve true and sets
    /// WorkLocation. A pending boulder fix switches the vehicle to FixingBoulder and stops there.
    /// Otherwise the vehicle starts Working and takes LockAndRemoved locks of subtype VehicleLength
    /// on the faces near the closest intersection, each with its current activity.
    /// </summary>
    public void AssignWorkForVehicle(MineVehicleProcess veh, WorkLocationInfo locInfo) {
      if (locInfo.Loc.LockList.LockedForSpecificVehicleExist && locInfo.Loc.LockList.HasLock(veh, LockInfo.LockTypeEnum.LockedToSpecificVehicle, false)) {
        locInfo.Loc.LockList.RemoveLock(veh, LockInfo.LockTypeEnum.LockedToSpecificVehicle, false);
      }
      Simulator.Instance.Works.ReserveLocation(locInfo.Loc, locInfo.Activity, true);
      veh.WorkLocation = locInfo;
      if (locInfo.Loc.BoulderStatus != null && locInfo.Loc.BoulderStatus.ShallFixBoulderNow) {
        veh.ChangeState(ObjectStateEnum.FixingBoulder, false);
        return;
      }
      veh.ChangeState(ObjectStateEnum.Working, false);
      MineLayout ml = Simulator.Instance.Layout;
      List<MineLocation> locsNearClosestIntersectionFromFace = ml.GetFacesNearClosestIntersectionFromFace(locInfo.Loc, GeneralSettings.GeneralLength);
      if (locsNearClosestIntersectionFromFace != null) {
        for (int i = 0; i < locsNearClosestIntersectionFromFace.Count; i++) {
          veh.LockList.AddLock(veh, new WorkLocationInfo(locsNearClosestIntersectionFromFace[i], locsNearClosestIntersectionFromFace[i].CurrentActivityStatus), LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.VehicleLength, false);
        }
      }
    }

    private void ReserveLocation(MineLocation loc, ActivityStatus act, bool firstReserve) {
      // In plugin mode the location is reserved here, because plugin work is not kept in
      // WorkLocations. If an entry is found below, the location can be reserved a second time.
      if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin) {
        loc.Reserve();
      }
      
      ActivityStatus theActivity = act == null ? loc.CurrentActivityStatus : act; 
      if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.WorkSearchActivities) != 0 && Simulator.DebugFilters.ShallDebugLocation(loc)) {
        Simulator._logger.InfoFormat("Time:{0}; Loc {1} reserved. Activity:{2}", Simulator.Instance.CurrentSimulationTime, loc.Name, theActivity.TheActivity.Type);
      }
      // A non-parallel activity at a counted location type in an area with a limit is counted
      // once: the id is added, the area counter rises and the done handler is subscribed. The
      // counter key is ai.MineArea, so areas that use the default entry all share the key -1 and
      // its limit.
      if (theActivity.ParallelInfo == null && maximumConcurrentHeadingsPerArea != null && loc.Type == ConcurrentLocationTypes) {
        AreaInfo ai = GetInfoForConcurrentHeadingsInArea(loc.Area);
        if (ai != null) {
          if (!ConcurrentHeadingsList.Contains(loc.ID)) {
            ConcurrentHeadingsList.Add(loc.ID);
            if (!maximumConcurrentHeadingsPerAreaStatus.ContainsKey(ai.MineArea)) {
              maximumConcurrentHeadingsPerAreaStatus.Add(ai.MineArea, 1);
            } else {
              maximumConcurrentHeadingsPerAreaStatus[ai.MineArea] = maximumConcurrentHeadingsPerAreaStatus[ai.MineArea] + 1;
            }
            loc.LocationDoneEvent += locationDoneEvent;
          }
        }
      }
      // When no entry matches, nothing below runs, not even the block update.
      int index = WorkLocations.FindLocationIndex(loc, theActivity);
      if (index >= 0) {
        WorkLocationInfo locInfo = WorkLocations[index];
        if (theActivity.TheActivity.Type == ActivityTypeEnum.Cleaning || theActivity.TheActivity.Type == ActivityTypeEnum.LoadingTransport) {
          if (loc.PrioritizedLocationForLTandCleaning) {
            PrioritizedLocations.RemoveLocation(loc);
          }
        }

        // A pending boulder fix records the wait, restarts the clock and removes the entry without
        // reserving the location.
        if (loc.BoulderStatus != null && loc.BoulderStatus.ShallFixBoulderNow) { 
          if (!locInfo.ReservationOnly) {
            double wlTime = Simulator.Instance.CurrentSimulationTime - theActivity.StatisticCurrentTime2WorkList;
            loc.StatisticWaitTimesForActivities.AddValue((int)theActivity.TheActivity.Type, theActivity.TheActivity.ActivityTypeID, wlTime);
            theActivity.StatisticCurrentTime2WorkList = Simulator.Instance.CurrentSimulationTime;
          }
          locInfo.Loc.InWorkList[locInfo.Activity.Index]--;
          WorkLocations.RemoveAt(index);
        } else if (theActivity.ParallelInfo == null) {
          // A single-vehicle activity leaves the list, and the wait is recorded when no vehicle
          // works there yet. An activity needing several vehicles keeps its entry so others can
          // join; its wait is recorded only on the first reservation and the clock then restarts.
          if (theActivity.GetVehiclesNeededAsEnum(theActivity.CurrentPhase) != ActivityStatus.AmountEnum.Several) {
            locInfo.Loc.InWorkList[locInfo.Activity.Index]--;
            WorkLocations.RemoveAt(index);

            if (theActivity.VehiclesWorking == 0 && locInfo.Activity.ParallelInfo == null && !locInfo.ReservationOnly) {
              loc.StatisticWaitTimesForActivities.AddValue((int)theActivity.TheActivity.Type, theActivity.TheActivity.ActivityTypeID, Simulator.Instance.CurrentSimulationTime - theActivity.StatisticCurrentTime2WorkList);
            }
          } else if (firstReserve && locInfo.Activity.ParallelInfo == null && !locInfo.ReservationOnly) {
            double wl_Wait_Time = Simulator.Instance.CurrentSimulationTime - theActivity.StatisticCurrentTime2WorkList;
            loc.StatisticWaitTimesForActivities.AddValue((int)theActivity.TheActivity.Type, theActivity.TheActivity.ActivityTypeID, wl_Wait_Time);
            theActivity.StatisticCurrentTime2WorkList = Simulator.Instance.CurrentSimulationTime;
          }
          loc.Reserve();
        }
        // Marks the intersection block as active and as work commenced.
        if (loc.BlockInfoInInsection != null) {
          loc.BlockInfoInInsection.BlockStatus = BlockInfo.BlockStatusEnum.Active;
          loc.BlockInfoInInsection.WorkHasCommenced = true;
        }
        // Starting loading and transport here lets the intersection block the same kind of work at
        // other locations that share it.
        if (theActivity.TheActivity.Type == ActivityTypeEnum.LoadingTransport && Simulator.Instance.SimulationSettings.Features.BlockLoadingAndTransportFacesWhenTheyShareSameIntersection && loc.ClosestValidIntersection != null) {
          loc.ClosestValidIntersection.CheckAndBlockLoadingAndTransportFromOtherLocations(loc);
        }
      }
    }

    /// <summary>
    /// Consumes the pre-check placeholder for this activity and clears its reservation-only flag.
    /// Returns true when waiters were released or vehicles already work. Returns false when the
    /// entry is listed, or when there is no placeholder.
    /// </summary>
    private bool IsSomeoneWorkingWithPrecheckActivity(MineLocation loc, ActivityStatus act) {
      if (loc.PrecheckConfigurationInWorkList != null && loc.PrecheckConfigurationInWorkList.Activity == act) {
        bool working = loc.PrecheckConfigurationInWorkList.Activity.VehiclesWorking > 0;
        loc.PrecheckConfigurationInWorkList = null;
        int index = WorkLocations.FindLocationIndex(loc, act);
        if (index >= 0) {
          WorkLocations[index].ReservationOnly = false;
        }
        if (loc.IsAnyoneWaitingForPrecheckActivity) {
          loc.EndWaitForPrecheckActivity();
          return true;
        }
        if (working) {
          return true;
        }
        if (index >= 0) {
          return false;
        }
      }
      return false;
    }

    /// <summary>
    /// Targeted attempt used when work is handed to a closer vehicle. The entry must have an
    /// activity, the vehicle's schedule must allow tasks, and the location must be listed, under
    /// the concurrency limit and reachable. On failure the vehicle's reservation and WorkLocation
    /// are cleared. On success it assigns the same way as AssignWorkForVehicle but without the
    /// boulder check.
    /// </summary>
    private WorkLocationInfo Look4Work(MineVehicleProcess veh, WorkLocationInfo locInfo) {
      bool workFound = false;
      if (locInfo.Activity == null) {
        return null;
      }
      // Read before CheckWork so that the first-reservation flag passed to ReserveLocation
      // reflects the count before this vehicle was checked.
      int vehsWorking = locInfo.Activity.VehiclesWorking;

      if (veh.TheVehicle.WorktimeSchedule != null && veh.TheVehicle.WorktimeSchedule.Enabled && !veh.WorkTimeScheduleProcess.AllowedToPerformTask) {
        return null;
      }

      if (ExistInList(locInfo) && CanLocationStartWithConcurrentLimit(locInfo.Loc)) {
        WorkPossibilityEnum resultCode;
        workFound = veh.CheckWork(locInfo, ActivityTypeEnum.Any, false, false, out resultCode) >= 0;
        if (workFound && !Simulator.Instance.Layout.DoesPathExistBetweenLocations(veh.CurrentLocation, locInfo.Loc)) {
          workFound = false;
        }
      }
      if (!workFound) {
        veh.ClearReservation(null);
        veh.WorkLocation = null;
      } else {
        if (locInfo.Loc.LockList.LockedForSpecificVehicleExist) {
          locInfo.Loc.LockList.RemoveLock(veh, LockInfo.LockTypeEnum.LockedToSpecificVehicle, false);
        }
        Simulator.Instance.Works.ReserveLocation(locInfo.Loc, locInfo.Activity, vehsWorking == 0);
        veh.WorkLocation = locInfo;

        veh.ChangeState(ObjectStateEnum.Working, false);
        MineLayout ml = Simulator.Instance.Layout;
        List<MineLocation> locsNearClosestIntersectionFromFace = ml.GetFacesNearClosestIntersectionFromFace(locInfo.Loc, GeneralSettings.GeneralLength);
        if (locsNearClosestIntersectionFromFace != null) {
          for (int i = 0; i < locsNearClosestIntersectionFromFace.Count; i++) {
            veh.LockList.AddLock(veh, new WorkLocationInfo(locsNearClosestIntersectionFromFace[i], locsNearClosestIntersectionFromFace[i].CurrentActivityStatus), LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.VehicleLength, false);
          }
        }
      }
      return veh.WorkLocation;
    }

    /// <summary>
    /// Writes only Development entries, with the time in the list measured from
    /// StatisticCurrentTime2WorkList. Any exception ends the output without a message.
    /// </summary>
    internal void PrintDebugInfo(StreamWriter sw) {
      try {  
        sw.WriteLine("Work list status - highest priority first (according to last sorting)");
        sw.WriteLine("Work list");
        for (int i = 0; i < WorkLocations.Count; i++) {
          if (WorkLocations[i].Loc.Type == BaseLocation.LocationTypeEnum.Development) {
            sw.WriteLine(string.Format("Section: {0}. Awaiting work type:{1}; Time in work list (sec):{2}; ", ((DevelopmentLocation)WorkLocations[i].Loc).ThisSection.OriginalName, WorkLocations[i].Loc.CurrentActivityStatus.TheActivity.Type, Simulator.Instance.CurrentSimulationTime - WorkLocations[i].Activity.StatisticCurrentTime2WorkList));
          }
        }
      } catch { }
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Returns null when the feature is off or the face is not a Development location. Block info
    /// already on the face is returned as it is. Otherwise the closest crossing within
    /// GeneralLength is found once, cached on the face, and asked for its block info.
    /// </summary>
    private BlockInfo CheckAndBlockLowPriorityFaces(MineLocation face, bool performBlock) {
      BlockInfo emptyEntrance = null;
      if (Simulator.Instance.SimulationSettings.Features.BlockLowPriorityFacesAtIntersections) {
        if(face.BlockInfoInInsection != null) {
          return face.BlockInfoInInsection;
        }
        MineLayout ml = Simulator.Instance.Layout;
        if (face.Type == BaseLocation.LocationTypeEnum.Development) {
          if (face.ClosestValidIntersection == null) {
            face.ClosestValidIntersection = ml.GetClosestCrossing(face, GeneralSettings.GeneralLength);
          }
          if (face.ClosestValidIntersection != null) {
            emptyEntrance = face.ClosestValidIntersection.GetBlockInfoForPriorityFaces(performBlock);
          }
        }
      }
      return emptyEntrance;
    }

    /// <summary>
    /// Visits vehicles in collection order, so earlier free vehicles get first pick. Each search
    /// leaves the target location restriction in place (allLocations is false) and looks at
    /// transport work only when SearchAllActivities is set.
    /// </summary>
    private void Look4Work() {
      for (int i = 0; i < Simulator.Instance.Vehicles.Count; i++) {
        if (Simulator.Instance.Vehicles[i].IsFree) {
          if (!WorkSearchSettings.StartSearchPausedVehicles || Simulator.Instance.Vehicles[i].LockList.HasLock(Simulator.Instance.Vehicles[i], LockInfo.LockTypeEnum.LockedToSpecificVehicle, true)) {
            Look4Work(Simulator.Instance.Vehicles[i], false, WorkSearchSettings.SearchAllActivities);
            if (Simulator.Instance.Vehicles[i].ResourceShortage) {
              Simulator.Instance.Vehicles[i].ChangeState(ObjectStateEnum.WaitingForOtherResource, false);
            }
          }
        }
      }
    }

    /// <summary>
    /// Does nothing in plugin mode. A positive manual override goes before the first entry with no
    /// override or a larger one, so 1 precedes 2. Example: overrides 1, 3, 0 and a new 2 give index
    /// 1. If no such place exists, the work-mode rules decide.
    /// </summary>
    private void SortLocation(WorkLocationInfo wi, WorkLocationInfoList list) {
      int j;
      bool allreadyInserted = false;

      if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin) {
        return;
      }

      allreadyInserted = false;
      if (wi.Loc.ManualOverridePriority > 0) {
        for (j = 0; j < list.Count; j++) {
          if (list[j].Loc.ManualOverridePriority == 0 || list[j].Loc.ManualOverridePriority > wi.Loc.ManualOverridePriority) {
            list.Insert(j, wi);
            allreadyInserted = true;
            break;
          }
        }
      }
      if (!allreadyInserted) {
        switch ((SyvoLia.Baseclasses.WorkModeEnum)Simulator.Instance.Settings.WorkModeInfo.WorkMode) {
          case SyvoLia.Baseclasses.WorkModeEnum.HighPriorityFirst:
          case SyvoLia.Baseclasses.WorkModeEnum.HighPriorityFirstAndTheNClosest: {
            // A Priority of 0 is appended. Otherwise each position is tested in turn: an entry
            // with activity in progress that should continue goes before the first entry without
            // progress, and any entry goes before the first non-override entry of lower Priority.
            // Example: priorities 9, 5, 2 and a new 5 give index 2.
            if (wi.Loc.Priority != 0) {
              for (j = 0; j < list.Count; j++) {
                if (wi.Loc.StartInfo != null && wi.Loc.StartInfo.ActivityProgress > 0 && wi.Loc.StartInfo.ContinueWithActivityInProgress) {
                  if (list[j].Loc.StartInfo == null || list[j].Loc.StartInfo.ActivityProgress == 0) {
                    list.Insert(j, wi);
                    return;
                  }
                }
                if (list[j].Loc.ManualOverridePriority == 0 && list[j].Loc.Priority < wi.Loc.Priority) {
                  list.Insert(j, wi);
                  allreadyInserted = true;
                  return;
                }
              }
            }
            if (!allreadyInserted) {
              list.Add(wi);
              return;
            }
            break;
          }
          case SyvoLia.Baseclasses.WorkModeEnum.FewFacesAndHighPriorityFirst: {
            if (wi.Loc.UserPriority != 0) {
              int insIndex = -1;
              if (wi.Loc.StartInfo != null && wi.Loc.StartInfo.ActivityProgress > 0 && wi.Loc.StartInfo.ContinueWithActivityInProgress) {
                insIndex = list.FindIndex(x => x.Loc.StartInfo == null || x.Loc.StartInfo.ActivityProgress == 0);
              } else {
                // A lower UserPriority comes first, and ties go to the higher Priority. Example:
                // (U1, P5), (U2, P9) and a new (U1, P7) give index 0.
                insIndex = list.FindIndex(x => x.Loc.ManualOverridePriority == 0 && (x.Loc.UserPriority > wi.Loc.UserPriority || (x.Loc.UserPriority == wi.Loc.UserPriority && x.Loc.Priority < wi.Loc.Priority)));
              }
              if (insIndex == -1) {
                list.Add(wi);
                return;
              } else {
                list.Insert(insIndex, wi);
                return;
              }
            }
            break;
          }
          case SyvoLia.Baseclasses.WorkModeEnum.ClosestFirst: {
            // Appended only; ClosestFirst and FarthestFirst order entries per vehicle in
            // GetWorkLocations.
            list.Add(wi);
            return;
          }
          case SyvoLia.Baseclasses.WorkModeEnum.FarthestFirst: {
            list.Add(wi);
            return;
          }
          default: {
            throw new Exception("This work mode is not implemented yet!");
          }
        }
      }
    }

    /// <summary>
    /// Look for works in the PrioritizedLocations list and if found, assign work to vehicle. Plugin will not work in combination with this one. 
    /// </summary>
    /// <returns></returns>
    private WorkLocationInfo Look4WorkAtPrioritizedLocations(MineVehicleProcess veh) {
      veh.ResourceShortage = false;
      WorkLocationInfo locInfo = null;
      bool workFound = false;
      WorkPossibilityEnum resultCode;
      // The first reserved location is retried only if it is in both lists and holds a Work lock;
      // failures clear the reservation. When the vehicle cannot work there, the Work lock is added
      // back.
      if (veh.FirstReservedLocation != null) {
        locInfo = veh.FirstReservedLocation;

        if (PrioritizedLocations.ContainsLocation(locInfo.Loc) && WorkLocations.ContainsLocation(locInfo.Loc)) {
          if (veh.LockList.HasLockForWork(locInfo, null, LockInfoList.WorkLockTypesEnum.WorkOnly)) {
            veh.LockList.RemoveLock(locInfo, LockInfo.LockTypeEnum.Work);
            if (veh.CanVehicleWorkAtLocation(veh.FirstReservedLocation, ActivityTypeEnum.Any, veh.FirstReservedLocation.Production, false) == WorkPossibilityEnum.Ok) {
              if (veh.CheckWork(veh.FirstReservedLocation, ActivityTypeEnum.Any, true, true, out resultCode) >= 0) {
                // Accept activity from first in list
                if (veh.ResourcePoolRequirements == null || veh.ResourcePoolRequirements.ReserveResources(locInfo.Loc.CurrentActivityStatus.TheActivity, veh, true)) {
                  workFound = true;
                } else {
                  veh.ResourceShortage = true;
                }
              }
            } else {
              veh.ClearReservation(null);
              veh.LockList.AddLock(veh, locInfo, LockInfo.LockTypeEnum.Work, LockInfo.LockSubTypeEnum.Any, false);
            }
          } else {
            veh.ClearReservation(null);
          }
        } else {
          //Not possible any more. Clear the reservation
          veh.ClearReservation(null);
          if (veh.LockList.HasLockForWork(locInfo, null, LockInfoList.WorkLockTypesEnum.WorkOnly)) {
            veh.LockList.RemoveLock(locInfo, LockInfo.LockTypeEnum.Work);
          }
        }
      }
      if (!workFound) {
        //First check is the location where the vehicle is currently is among the possible locations for the vehicle and at the same time is the location should be returned to prioritized location list
        if (veh.WorkLocation != null && PrioritizedLocations.Count > 1 && PrioritizedLocations.ContainsLocation(veh.WorkLocation.Loc)) {
          //Move the location from which the vehicle came to the first in the prioritized list if the vehicle has performed an activity cycle there.
          PrioritizedLocations.RemoveLocation(veh.WorkLocation.Loc);
          WorkLocationInfo wli = veh.WorkLocation;
          // If the location has finished a cycle since then, the entry is moved to the current
          // round.
          if (veh.WorkLocation.Loc.CurrentWorkCyclesDone != veh.WorkLocation.Round) {
            wli.AssignActivity(wli.Activity, wli.Loc.CurrentWorkCyclesDone);
          }
          PrioritizedLocations.Insert(0, wli);
        }

        int testCurrentLocationArea = -1;
        if (veh.TheVehicle.PrioritiseAreas && veh.TheVehicle.AllowedMineAreas != null) {
          testCurrentLocationArea = 0;
        }
        //Go through the locations to find works
        do {
          for (int i = 0; !workFound && i < PrioritizedLocations.Count; i++) {
            locInfo = PrioritizedLocations[i];
            if (testCurrentLocationArea == -1 || locInfo.Loc.Area == veh.TheVehicle.AllowedMineAreas[testCurrentLocationArea]) {
              // Entries that are no longer in the main list are pruned, and i-- keeps the scan on
              // the element that shifted into slot i.
              if (!WorkLocations.ContainsLocation(locInfo.Loc)) {
                PrioritizedLocations.RemoveLocation(locInfo.Loc);
                i--;
              } else if (locInfo.Loc.LockedBy == null || locInfo.Loc.LockedBy == veh) {
                if (CanLocationStartWithConcurrentLimit(locInfo.Loc)) {
                  if (veh.CheckWork(locInfo, ActivityTypeEnum.Any, true, false, out resultCode) >= 0) {
                    // Resources are reserved for the location's current activity.
                    if (veh.ResourcePoolRequirements == null || veh.ResourcePoolRequirements.ReserveResources(locInfo.Loc.CurrentActivityStatus.TheActivity, veh, true)) {
                      workFound = true;
                    } else {
                      veh.ResourceShortage = true;
                    }
                  }
                }
              }
            }
          }
          // Same area stepping as in Look4Work; -1 means one scan without an area filter.
          testCurrentLocationArea++;
        } while (!workFound && testCurrentLocationArea > 0 && testCurrentLocationArea < veh.TheVehicle.AllowedMineAreas.Length);
      }
      if (workFound) {
        return locInfo;
      } else {
        return null;
      }
    }

    /// <summary>
    /// Without pool requirements the check always passes. With them, resources are checked and
    /// booked for the location's current activity.
    /// </summary>
    private bool CheckResourceNeeds(MineVehicleProcess veh, MineLocation loc) {
      if (veh.ResourcePoolRequirements != null) {
        return veh.ResourcePoolRequirements.CheckAndBookResources(loc.CurrentActivityStatus.TheActivity, veh);
      } else {
        return true;
      }
    }

    private List<AreaInfo> maximumConcurrentHeadingsPerArea;
    public List<AreaInfo> MaximumConcurrentHeadingsPerArea {
      get {
        return maximumConcurrentHeadingsPerArea;
      }
      // Also caches the entry with MineArea -1 as the default for areas without their own entry.
      // Example: entries for area 2 and -1 make area 5 use the -1 entry. Body creates the counters
      // only if this is set when it starts.
      set {
        maximumConcurrentHeadingsPerArea = value;
        if(maximumConcurrentHeadingsPerArea == null) {
          DefaultMaximumNumberOfConcurrentActivityCycles = null;
        } else { 
          DefaultMaximumNumberOfConcurrentActivityCycles = maximumConcurrentHeadingsPerArea.Find(a => a.MineArea == -1);
        }
      }
    }
    private AreaInfo DefaultMaximumNumberOfConcurrentActivityCycles;
    
    /// <summary>
    /// Returns null without limits; otherwise the area's own entry, or the default when the area
    /// has none (the default may also be null).
    /// </summary>
    private AreaInfo GetInfoForConcurrentHeadingsInArea(int area) {
      AreaInfo ai = null;
      if (maximumConcurrentHeadingsPerArea != null) {
        ai = maximumConcurrentHeadingsPerArea.Find(a => a.MineArea == area);
        if (ai == null) {
          ai = DefaultMaximumNumberOfConcurrentActivityCycles;
        }
      }
      return ai;
    }

    private void locationDoneEvent(BaseLocation loc) {
      // Unsubscribes first, so each subscription runs once. A counted location frees its slot, and
      // a search starts only if a location was turned away earlier.
      loc.LocationDoneEvent -= locationDoneEvent;
      AreaInfo ai = GetInfoForConcurrentHeadingsInArea(loc.Area);
      if (ai != null && ConcurrentHeadingsList.Contains(loc.ID)) {
        ConcurrentHeadingsList.Remove(loc.ID);
        maximumConcurrentHeadingsPerAreaStatus[ai.MineArea] = (maximumConcurrentHeadingsPerAreaStatus[ai.MineArea] - 1);
        if (LocationsWaitingForConcurrency) {
          TriggerWorkSearch(false, false);
        }
        LocationsWaitingForConcurrency = false;
      }
    }

    /// <summary>
    /// Number of entries, which can include several for one location.
    /// </summary>
    public int Count {
      get {
        return WorkLocations.Count;
      }
    }

    /// <summary>
    /// Refuses a location only when its type is counted, a limit applies to its area, it is not yet
    /// counted, its area key has a counter, and the counter has reached ai.Info. Example: Info 2
    /// with counter 2 refuses. Before the first start in an area, the key has no counter, so the
    /// start is allowed.
    /// </summary>
    private bool CanLocationStartWithConcurrentLimit(MineLocation loc) {
      if (loc.Type == ConcurrentLocationTypes) {
        AreaInfo ai = GetInfoForConcurrentHeadingsInArea(loc.Area);
        if (ai != null) {
          bool currentLocationIsAllreadyStarted = ConcurrentHeadingsList.Contains(loc.ID);
          if (!currentLocationIsAllreadyStarted) {
            bool maxConcurrencyForAreaHasBeenDefined = maximumConcurrentHeadingsPerAreaStatus.ContainsKey(ai.MineArea);
            if (maxConcurrencyForAreaHasBeenDefined) {
              if (ai.Info <= maximumConcurrentHeadingsPerAreaStatus[ai.MineArea]) {
                // A refused location restarts its wait clock and sets the flag that makes the next
                // freed slot start a search.
                loc.CurrentActivityStatus.StatisticCurrentTime2WorkList = Simulator.Instance.CurrentSimulationTime;
                LocationsWaitingForConcurrency = true;
                return false;
              }
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// This will search for work for location that has an activity list with Loading and Transport activities. Either as the only activity or the first part of a complex activity.
    /// </summary>
    private bool SearchWorkForLocationWithLoadingAndTransport(WorkLocationInfo locInfo) {
      // Skips when vehicles already work here (slaves, plus masters unless parallel and active),
      // unless the transport destination was lost.
      if (locInfo.Activity.SlaveVehiclesWorking + (locInfo.Activity.IsParallelAndActive ? 0 : locInfo.Activity.MasterVehiclesWorking) > 0 && !locInfo.Loc.TransportDestinationLost) {
        return false; //Vehicle(s) are working here already.
      }
      //Vehicle(s) are not working here. Search for work now.
      if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 && Simulator.Instance.CurrentSimulationTime >= Simulator.DebugFilters.StartDebugLoggingTime && Simulator.DebugFilters.ShallDebugLocation(locInfo.Loc)) {
        Simulator._logger.InfoFormat("Time:{0}; Location available:{1}.", Simulator.Instance.CurrentSimulationTime, locInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)locInfo.Loc).ThisSection.OriginalName : locInfo.Loc.Name);
      }

      ObjectStateEnum oStat;
      if (locInfo.Loc.LastMasterVehicleWorkingAtLoc != null) {
        if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 && Simulator.DebugFilters.ShallDebugLocation(locInfo.Loc) && Simulator.Instance.CurrentSimulationTime >= Simulator.DebugFilters.StartDebugLoggingTime) {
          Simulator._logger.InfoFormat("Time:{0}; Last vehicle at location:{1}", Simulator.Instance.CurrentSimulationTime, locInfo.Loc.LastMasterVehicleWorkingAtLoc.TheVehicle.Name);
        }
        // When the last master vehicle here is about to be free or waiting, is still tied to this
        // location and can do the activity, the method returns false. It goes on only when that
        // vehicle waits for a task with a nonzero IdleOL.Current.
        oStat = locInfo.Loc.LastMasterVehicleWorkingAtLoc.GetNextState(false);
        if (oStat == ObjectStateEnum.Free || oStat == ObjectStateEnum.WaitingForTask) {
          if (locInfo.Loc.LastMasterVehicleWorkingAtLoc.State == ObjectStateEnum.WaitingForTask || locInfo.Loc.LastMasterVehicleWorkingAtLoc.State == ObjectStateEnum.Working && locInfo.Loc.LastMasterVehicleWorkingAtLoc.WorkLocation != null && locInfo.Loc.LastMasterVehicleWorkingAtLoc.WorkLocation.Loc.ID == locInfo.Loc.ID) {
            if (locInfo.Loc.LastMasterVehicleWorkingAtLoc.CanVehiclePerformActivity(locInfo.Loc.Area, locInfo.Activity.TheActivity, locInfo.Loc.LastMasterVehicleWorkingAtLoc.TheVehicle.MasterVehicle, (int)locInfo.Activity.CurrentPhase, locInfo.Loc.Cycle != null && locInfo.Loc.Cycle.ActivityListType == ActivityCycle.ActivityListTypeEnum.BonusBreak)) {
              if (locInfo.Loc.LastMasterVehicleWorkingAtLoc.State != ObjectStateEnum.WaitingForTask || locInfo.Loc.LastMasterVehicleWorkingAtLoc.IdleOL.Current == 0) {
                //Useful when resources need to be reservated
                return false; //Has to wait for loading as an example
              }
            }
          }
        }
      }

      bool workStarted = false;
      WorkPossibilityEnum resultCode;
      
      switch (locInfo.Activity.CurrentTransportMethod) {
        case TransportMethodEnum.ToClosestTruckArea:
        case TransportMethodEnum.ToNextLoader: {
          // Prioritized locations get no loader here; Look4WorkAtPrioritizedLocations serves them.
          if (!locInfo.Loc.PrioritizedLocationForLTandCleaning) {
            // For parallel work to the closest truck area, every waiting truck that passes
            // CheckWork is assigned; there is no limit.
            if (locInfo.Activity.CurrentTransportMethod == TransportMethodEnum.ToClosestTruckArea && locInfo.Activity.IsParallelAndActive) {
              foreach (TruckVehicleProcess truck in truckList) {
                if (truck.State == ObjectStateEnum.WaitingForTask && truck.CheckWork(locInfo, locInfo.Activity.TheActivity.Type, false, false, out resultCode) >= 0) {
                  if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 && Simulator.DebugFilters.ShallDebugLocation(locInfo.Loc) && Simulator.DebugFilters.ShallDebugVehicle(truck)) {
                    Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} got work at location:{2}", Simulator.Instance.CurrentSimulationTime, truck.TheVehicle.Name, locInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)locInfo.Loc).ThisSection.OriginalName : locInfo.Loc.Name);
                  }
                  Simulator.Instance.Works.AssignWorkForVehicle(truck, locInfo);
                  workStarted = true;
                }
              }
            } else { 
              // The last master vehicle has first claim if the lock rules allow it. If it is not
              // waiting for a task, the method returns false, so no other loader is tried.
              if (locInfo.Loc.LastMasterVehicleWorkingAtLoc != null) {
                if (!locInfo.Loc.LockList.LockedForSpecificVehicleExist || locInfo.Loc.LockList.HasLock(locInfo.Loc.LastMasterVehicleWorkingAtLoc, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true)) {
                  if (locInfo.Loc.LastMasterVehicleWorkingAtLoc.State == ObjectStateEnum.WaitingForTask) {
                    if (locInfo.Loc.LastMasterVehicleWorkingAtLoc.CheckWork(locInfo, locInfo.Activity.TheActivity.Type, true, false, out resultCode) >= 0) {
                      if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 && Simulator.Instance.CurrentSimulationTime >= Simulator.DebugFilters.StartDebugLoggingTime && Simulator.DebugFilters.ShallDebugLocation(locInfo.Loc)) {
                        Simulator._logger.InfoFormat("Time:{0}; Last vehicle will continue work at location:{1}", Simulator.Instance.CurrentSimulationTime, locInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)locInfo.Loc).ThisSection.OriginalName : locInfo.Loc.Name);
                      }
                      workStarted = true;
                      Simulator.Instance.Works.AssignWorkForVehicle(locInfo.Loc.LastMasterVehicleWorkingAtLoc, locInfo);
                      if (!locInfo.Loc.SeveralLHDCanBeUsed) {
                        return true;
                      }
                    }
                  } else {
                    return false;
                  }
                }
              }
              // Other waiting loaders are tried in list order. Only the first loader that takes
              // the work is assigned unless SeveralLHDCanBeUsed.
              foreach (LoaderVehicleProcess loader in loaderList) {
                if (locInfo.Loc.LastMasterVehicleWorkingAtLoc == null || locInfo.Loc.LastMasterVehicleWorkingAtLoc != loader) {
                  if (loader.State == ObjectStateEnum.WaitingForTask) {
                    if (!locInfo.Loc.LockList.LockedForSpecificVehicleExist || locInfo.Loc.LockList.HasLock(loader, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true)) {
                      if (loader.CheckWork(locInfo, locInfo.Activity.TheActivity.Type, true, false, out resultCode) >= 0) {
                        if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 && Simulator.DebugFilters.ShallDebugLocation(locInfo.Loc) && Simulator.DebugFilters.ShallDebugVehicle(loader)) {
                          Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} got work at location:{2}", Simulator.Instance.CurrentSimulationTime, loader.TheVehicle.Name, locInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)locInfo.Loc).ThisSection.OriginalName : locInfo.Loc.Name);
                        }
                        Simulator.Instance.Works.AssignWorkForVehicle(loader, locInfo);
                        workStarted = true;
                        if (!locInfo.Loc.SeveralLHDCanBeUsed) {
                          break;
                        }
                      }
                    }
                  }
                }
              }
            }
          }
          break;
        }
        case TransportMethodEnum.Tros: {
          // Every waiting truck that passes the lock rules and CheckWork is assigned; there is no
          // limit.
          foreach (TruckVehicleProcess truck in truckList) {
            if (truck.State == ObjectStateEnum.WaitingForTask) {
              if (!locInfo.Loc.LockList.LockedForSpecificVehicleExist || locInfo.Loc.LockList.HasLock(truck, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true)) {
                if (truck.CheckWork(locInfo, locInfo.Activity.TheActivity.Type, false, false, out resultCode) >= 0) {
                  if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 && Simulator.DebugFilters.ShallDebugLocation(locInfo.Loc) && Simulator.DebugFilters.ShallDebugVehicle(truck)) {
                    Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} got work at location:{2}", Simulator.Instance.CurrentSimulationTime, truck.TheVehicle.Name, locInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)locInfo.Loc).ThisSection.OriginalName : locInfo.Loc.Name);
                  }
                  Simulator.Instance.Works.AssignWorkForVehicle(truck, locInfo);
                  workStarted = true;
                }
              }
            }
          }
          break;
        }
      }
      return workStarted;
    }

    /// <summary>
    /// Called back when a parked plugin assignment falls due, and acts only on a free vehicle. If
    /// nobody works at the location, the vehicle searches again after at most one retry. If others
    /// already work there, the assignment is parked under the location id.
    /// </summary>
    private void PluginAssignmentTriggered(object obj) {
      AssignedWorkInformation awi = (AssignedWorkInformation)obj;
      MineVehicleProcess theVeh = Simulator.Instance.Vehicles.FindVehicle(awi.VehicleID);
      MineLocation workloc = (MineLocation)Simulator.Instance.Layout.FindLocation(awi.WorkLocationID);
      
      if (theVeh.IsFree) {
        Simulator._logger.InfoFormat("{4}: Work assignment triggered: Vehicle {0} shall work at {1};{2}. Vehicles working already:{3}", theVeh.Name, workloc.Name, workloc.CurrentActivityStatus.TheActivity.ActivityName, workloc.CurrentActivityStatus.VehiclesWorking, Simulator.Instance.CurrentSimulationDate);
        if (workloc.CurrentActivityStatus.VehiclesWorking == 0) {
          // Allows one retry: after a failed capability test, waitCount drops to 1 and the process
          // holds once. A second failure drops it to 0, logs and stops without searching. Example:
          // cannot perform, plugin returns the same location, still cannot perform: waitCount 0
          // and no search.
          int waitCount = 2;
          while (!theVeh.CanVehiclePerformActivity(workloc.Area, workloc.CurrentActivityStatus.TheActivity, theVeh.TheVehicle.MasterVehicle, (int)workloc.CurrentActivityStatus.CurrentPhase, false)) {
            waitCount--;
            if (waitCount > 0) {
              //Set default priority for a short while      
              byte orgPriority = this.Priority;
              // The process Priority is raised to 150 only across Hold(1) and then restored.
              Priority = 150;
              CProcess.Current.Hold(1);
              // Restore org priority
              Priority = orgPriority;
              // If the vehicle got this very task while holding, the loop stops without a further
              // search.
              if (theVeh.WorkLocation != null && theVeh.WorkLocation.Loc.ID == workloc.ID && theVeh.WorkLocation.Activity == workloc.CurrentActivityStatus) {
                waitCount = 0;
                break; //Break while loop. Vehicle is already assigned to the task
              } else {
                Simulator.Instance.WorkManagerPlugin.ResetWorkInformationForVehicle(theVeh.ID);
                AssignedWorkInformation awi2 = Simulator.Instance.WorkManagerPlugin.GetWorkLocationForVehicle(theVeh.ID);
                // A different or missing plugin assignment is handled at once and ends the retry;
                // the same location means the test is repeated.
                if (awi2 == null || awi2.WorkLocationID != workloc.ID) {
                  //Go through the new work...
                  HandleWorkAssignmentFromPlugin(awi2);
                  waitCount = 0;
                  break;
                }
              }
            } else {
              Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} get work at location {2}. Activity: {3}. The vehicle cannot work with that activity", Simulator.Instance.CurrentSimulationTime, theVeh.TheVehicle.Name, workloc.Name, workloc.CurrentActivityStatus.TheActivity.ActivityName);
              break;
            }
          }
          // Reached with waitCount above 0 only when the vehicle could perform the activity, which
          // triggers a full search that in plugin mode asks the plugin again.
          if (waitCount > 0) {
            Look4Work(theVeh, true, true);
          }
        } else {
          //Put in list of unattended plugged info
          if (TriggeredWorkAssignmentFromPluginButNotPossible == null) {
            TriggeredWorkAssignmentFromPluginButNotPossible = new Dictionary<Guid, List<AssignedWorkInformation>>();
            TriggeredWorkAssignmentFromPluginButNotPossible.Add(workloc.ID, new List<AssignedWorkInformation>() { awi });
          } else {
            if (TriggeredWorkAssignmentFromPluginButNotPossible.ContainsKey(workloc.ID)) {
              TriggeredWorkAssignmentFromPluginButNotPossible[workloc.ID].Add(awi);
            } else {
              TriggeredWorkAssignmentFromPluginButNotPossible.Add(workloc.ID, new List<AssignedWorkInformation>() { awi });
            }
          }
        }
      }
    }
    #endregion
  }
}
