/*
 * Simulates one truck in the mine: each Work call prepares the activity, travels to the loading
 * point, coordinates with the loader through vehicle locks and the location's wait list, loads,
 * then hands off to DumpLogic to haul and dump at the transport destination. Before travelling it
 * reserves receiving capacity at the destination for the rock type to be loaded, and releases
 * whatever remains once the activity is done, so ReservedAmountAtDest and ReservedRockType must
 * stay paired across Work and DumpLogic. Per-period statistics (dumped amounts, run counts,
 * ton-km) build up in arrays and a counter that CollectStatistics hands to the TruckVehicle and
 * then replaces. CheckWork, CanWorkAtLocNow and CalculateWorkTime answer planning queries, using
 * GetTravelAndDumpTime and Load in calculation mode to estimate cycle times without moving the
 * truck.
 */
using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;
using System.Runtime.Serialization;
using log4net;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Truck-side process that acts as the slave to a loader or continuous miner. Every access to
    /// truck-only data casts TheVehicle to TruckVehicle, so this process must wrap a TruckVehicle.
    /// </summary>
    public class TruckVehicleProcess : MineVehicleProcess, ILoadingTransportStatisticsCollector, ITruckVehicle
    {
        /// <summary>
        /// Set only by the WorkLocation setter when the work location changes: the ID of the last
        /// master vehicle at the new location if masters are working there, otherwise Guid.Empty.
        /// </summary>
        [DataMember]
        public System.Guid AssignedToLoaderID = System.Guid.Empty;
        /// <summary>
        /// Holds the current haul destination. Work sets it at the start of each cycle, and
        /// DumpLogic may redirect it; reservation, travel and dumping all go through its
        /// DestinationLocationForLoadingAndTransport.
        /// </summary>
        [DataMember]
        private LoadingTransportStatusForVehicle LoadingTransportStatus = new LoadingTransportStatusForVehicle();
        /// <summary>
        /// Truncated to int from CalculateTrammingRateForWorkLocation and recomputed only when the
        /// work location ID differs from LastWorkLocationID.
        /// </summary>
        [DataMember]
        public int TrammingRateAtCurrentWorkLocation;
        /// <summary>
        /// Amount still reserved at the destination. Reserve2RecieveAmount sets it, and it is
        /// reduced by the values returned from ReportRecieve and DecreaseReserved2Recieve, so after
        /// a full dump and release it should reach zero.
        /// </summary>
        [DataMember]
        private long ReservedAmountAtDest = 0;
        /// <summary>
        /// Rock type the current reservation was made for. Every DecreaseReserved2Recieve and
        /// ReportRecieve call passes it back so the destination releases the same kind it reserved.
        /// </summary>
        [DataMember]
        private RockInfo ReservedRockType = null;

        /// <summary>
        /// Values are cast to double and sent as the payload of VehicleAnimationStateChanged
        /// events, and only when a 3D engine exists.
        /// </summary>
        private enum AnimationStateEnum
        {
            Default, FullyLoaded, Broken, NotWorking, Loading, Dumping
        }

        /// <summary>
        /// Passed by ref into LoadOntoVehicle and DumpToLocation, so the location code may fill it
        /// or swap in another RockInfo instance.
        /// </summary>
        [DataMember]
        private RockInfo currentLoad = new RockInfo(RockTypeEnum.Overburden, 100);
        /// <summary>
        /// Amount dumped per rock type in the current statistics period, indexed by the
        /// RockTypeEnum value cast to int.
        /// </summary>
        [DataMember]
        private double[] CurrentLoadedAmount = new double[(int)RockTypeEnum.RockTypeSize];
        /// <summary>
        /// Number of dumps per rock type in the current period, incremented once per DumpLogic
        /// call.
        /// </summary>
        [DataMember]
        private int[] RunTurns = new int[(int)RockTypeEnum.RockTypeSize];
        [DataMember]
        private int[] DestinationInfo = new int[2];

        /// <summary>
        /// Ton-km for the current period. DumpLogic adds to it and CollectStatistics resets it to
        /// zero.
        /// </summary>
        [DataMember]
        private double StatisticsCurrentTonkm = 0;

        /// <summary>
        /// The vehicle lock list is created here because Work and GetLoadAmountLeft read
        /// VehicleLocks without checking it for null.
        /// </summary>
        public TruckVehicleProcess(bool createSimThread, MineVehicle veh)
          : base(createSimThread, veh)
        {
            this.TheVehicle.MasterVehicle = ObjectTypeEnum.Truck;

            //We always need a locked vehicle manager for a truck
            VehicleLocks = new LockedVehicleAndCapacityInfoList();
        }

        /// <summary>
        /// Compared with the work location's ID in Work so the costly tramming-rate estimate runs
        /// only once per new location.
        /// </summary>
        [DataMember]
        private System.Guid LastWorkLocationID = System.Guid.Empty;
        
        /// <summary>
        /// Runs one truck cycle: prepare, begin activity, reserve at destination, travel, load
        /// under the loader's coordination, dump, then report the activity done and release
        /// leftover reservation. Most steps block in simulated time through Hold, Travel and
        /// WaitList.Wait.
        /// </summary>
        protected override void Work()
        {
            // Starts as DoneAtLoc so that when no preparation is needed the abort check below does
            // not stop the cycle.
            MobilizeEnum mobilizeStatus = MobilizeEnum.DoneAtLoc;

            // Preparation runs only when the location has switched to another activity or the
            // assigned activity has not started yet.
            if ((workLocation.Activity != workLocation.Loc.CurrentActivityStatus || !workLocation.Activity.HasStarted))
            {
                mobilizeStatus = PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
            }

            // All three must hold: preparation not aborted, work left, and no remaining
            // preparation time. Otherwise the method does nothing more.
            if (mobilizeStatus != MobilizeEnum.Aborted && HasStillWork() && PreparationTimeLeft == 0)
            {
                if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 &&
                    Simulator.DebugFilters.ShallDebugLocation(workLocation.Loc) && Simulator.DebugFilters.ShallDebugVehicle(this))
                {
                    Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} starts work at:{2}", Simulator.Instance.CurrentSimulationTime, this.TheVehicle.Name,
                        WorkLocation.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)WorkLocation.Loc).ThisSection.OriginalName : WorkLocation.Loc.Name);
                }
                // These two values bracket the whole cycle; at the end, the elapsed simulated time
                // is added to the DieselTime the truck had before.
                double busyingStartTime = Simulator.Instance.CurrentSimulationTime;
                double prevDieselTime = TheVehicle.DieselTime;
                // A negative transport alternative or a MakeWay method leaves the method before
                // BeginActivity, so in that case no ActivityDone call, reservation or DieselTime
                // update happens.
                if (this.LastActivityDone.ActivityStatus.CurrentTransportAlternative < 0 ||
                    this.LastActivityDone.ActivityStatus.TheActivity.LTInfo[this.LastActivityDone.ActivityStatus.CurrentTransportAlternative, this.LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock.RockType].TransportMethod == TransportMethodEnum.MakeWay)
                {
                    return;
                }
                WorkLocation.Loc.BeginActivity(false, this.ID, WorkLocation.Activity);

                // The cycle goes on only if the location still holds material or the first working
                // loader still has some in its bucket; otherwise it falls straight through to
                // ActivityDone.
                if (workLocation.Loc.TotalAmount > 0 || (workLocation.Activity.LTStatus.LoadersWorking.Count > 0 && workLocation.Activity.LTStatus.LoadersWorking[0].CurrentAmount != 0))
                {
                    if (WorkLocation.Loc.ID != LastWorkLocationID)
                    {
                        LastWorkLocationID = WorkLocation.Loc.ID;
                        TrammingRateAtCurrentWorkLocation = (int)CalculateTrammingRateForWorkLocation();
                    }

                    // The destination comes from the second entry of the activity's
                    // WorkLocationInfo when present, or else from the location's own
                    // TransportDestination.
                    if (workLocation.Loc.CurrentActivityStatus.WorkLocationInfo != null)
                    {
                        LoadingTransportStatus.SetTransportDestination(workLocation.Loc.CurrentActivityStatus.WorkLocationInfo[1], workLocation.Activity.LTStatus.TransportAlternative, workLocation.Activity.CurrentTransportMethod, null);
                    }
                    else
                    {
                        LoadingTransportStatus.SetTransportDestination(workLocation.Loc.TransportDestination, workLocation.Activity.LTStatus.TransportAlternative, workLocation.Activity.CurrentTransportMethod, null);
                    }

                    #region reserve amount at dest

                    // GetRockAtLoc(-1) picks the rock type to reserve for. When it is null, the
                    // loop falls back to any loader at the location holding material; with several
                    // such loaders, the last one in the list wins.
                    ReservedRockType = workLocation.Loc.GetRockAtLoc(-1);
                    if (ReservedRockType == null) //this can happen for some "make way" cases
                    {
                        List<MineVehicleProcess> masterVehs = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation, ObjectTypeEnum.Loader);
                        if (masterVehs != null)
                        {
                            LoaderVehicleProcess work;
                            for (int i = 0; i < masterVehs.Count; i++)
                            {
                                if (masterVehs[i].TheVehicle.Type == MineVehicle.VehicleTypeEnum.Loader)
                                {
                                    work = (LoaderVehicleProcess)masterVehs[i];
                                    if (work.CurrentLoad.Amount > 0)
                                    {
                                        ReservedRockType = work.CurrentLoad.GetAmount(work.CurrentLoad.Amount);
                                        //have to clone this. the previous one will be wiped away...
                                    }
                                }
                            }
                        }
                    }
                    // Reserves up to the full TrammingCapacity of that rock type at the
                    // destination. The granted amount is kept so exactly that much can be released
                    // later.
                    ReservedAmountAtDest = this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.Reserve2RecieveAmount(ReservedRockType, TrammingCapacity);
                    #endregion
                    // While the truck travels, the cycle status carries the current time as its
                    // abort marker; it is set back to -1 once the truck is at the work location.
                    WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;

                    // The loading point is the first entry of the activity's WorkLocationInfo when
                    // present, else the work location itself.
                    MineLocation moveToLoc = ((WorkLocation.Activity.WorkLocationInfo == null) ? WorkLocation.Loc : WorkLocation.Activity.WorkLocationInfo[0]);
                    // Shuffling, or locations where trucks are loaded in place, send the truck to
                    // the loading point itself. Every other case goes to that point's separate
                    // truck-load location. In both cases the truck travels only if it is not
                    // already there.
                    if (LoadingTransportStatus.TransportMethod == TransportMethodEnum.Shuffling ||
                       WorkLocation.Loc.LoadingToTruckIsDoneAtLocation)
                    {
                        if (CurrentLocation != moveToLoc)
                        {
                            Travel(moveToLoc, null, false);
                        }
                    }
                    else if (CurrentLocation != moveToLoc.TruckLoadLocationForLoadingAndTransport)
                    {
                        Travel(moveToLoc.TruckLoadLocationForLoadingAndTransport, null, false);
                    }

                    WorkPhase = WorkPhaseEnum.AtWorkLoc;

                    // Let the waithandler know if this simThread still needs to work on this simobject or not.
                    if (WorkLocation.Loc.ActivityCycleStatus != null)
                    {
                        WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = -1;
                    }

                    ActivityStatus activity = WorkLocation.Activity;

                    // Loading only happens when the activity needs slave vehicles and the location
                    // is still valid. Otherwise the truck skips straight to finishing the
                    // activity.
                    if (HasStillWork() && activity.SlaveVehiclesNeeded > 0 && !workLocation.Loc.Invalid)
                    {
                        LockedVehicleAndCapacityInfo infoCapInfo;
                        RockInfo locRock = null;
                        // On a broken location with no boulder status, or with a boulder to fix
                        // now, locRock stays null, so the amount check below skips loading
                        // entirely.
                        if (WorkLocation.Loc.State == LocationStateEnum.Broken)
                        {
                            if (WorkLocation.Loc.BoulderStatus == null || WorkLocation.Loc.BoulderStatus.ShallFixBoulderNow)
                            {
                            }
                            else
                            {
                                locRock = WorkLocation.Loc.GetRockAtLoc(-1);
                                if (locRock == null)
                                {
                                    locRock = workLocation.Loc.RockInLoaderBucket;
                                }
                            }
                        }
                        else
                        {
                            locRock = WorkLocation.Loc.GetRockAtLoc(-1);
                            if (locRock == null)
                            {
                                locRock = workLocation.Loc.RockInLoaderBucket;
                            }
                        }

                        // Nothing to load means nothing to dump: the truck only logs that it
                        // stopped and then goes on to ActivityDone.
                        if (locRock != null && locRock.Amount > 0)
                        {
                            // Loader-served branch: lock this truck to the master with the space
                            // it has left, handle the wait list, wait to be loaded, then release
                            // locks and turn around.
                            if (activity.MasterVehiclesNeeded > 0)
                            {
                                #region lock vehicle to be loaded
                                //Yes, we don't want to change locked stuff unneccesarly
                                //in both these checks because of performence
                                if (!this.VehicleLocks.HasLocks)
                                {
                                    // The lock carries the space left in the truck after fill
                                    // factor, current load and any reserved amounts, as computed
                                    // by GetLoadAmountLeft.
                                    infoCapInfo = VehicleLocks.LockVehicle(this, workLocation.Loc, workLocation.Activity,
                                      GetLoadAmountLeft(locRock.GetFillFactor(false), true));
                                }
                                else
                                {
                                    //Already locked using this somewhere else
                                    infoCapInfo = VehicleLocks[0];
                                }
                                #endregion

                                #region unlock waiting vehicle (wrong vehicle)
                                // When vehicles are queued, a truck without locks marks itself as
                                // trying to re-arrive behind. A locked truck waits half the switch
                                // time (unless switching is instant) and then calls its locked
                                // master out of the wait list.
                                if (WorkLocation.Loc.WaitList.Current > 0)
                                {
                                    if (!this.VehicleLocks.HasLocks)
                                    {
                                        ChangeSubState(VehicleSubStateEnum.TryingToReArriveBehind);
                                    }
                                    else
                                    {
                                        if (!Simulator.Instance.Settings.TruckSettings.AllowInstantTruckSwitching)
                                        {
                                            Hold(Simulator.Instance.Settings.TruckSettings.TimeToSwitchTrucksInSeconds / 2);
                                        }
                                        WorkLocation.Loc.OrderVehicleFromWaitList(infoCapInfo.MasterVehicle);
                                    }
                                }
                                #endregion

                                if (Simulator.Instance.Does3DEngineExist)
                                {
                                    Add3DEvent(SimEvent.SimEventEnum.VehicleAnimationStateChanged, (double)AnimationStateEnum.Loading, Guid.Empty, Guid.Empty);
                                }

                                #region if we are last at work location wait
                                // Waiting happens only when this truck's activity is still the
                                // location's current one or a parallel active one. Otherwise it
                                // skips the queue and carries on with an empty or partial load.
                                if (LastActivityDone.ActivityStatus == WorkLocation.Loc.CurrentActivityStatus ||
                                      LastActivityDone.ActivityStatus.IsParallelAndActive)
                                {
                                    // All loaderes can serve several trucks in queue => len 2
                                    //trucks will never work same loader at the same time!
                                    //We need to be sure on at least one of the trucks working (the last connected to work at same workloc)
                                    //is waiting here so that the MinerOnly can continue, or none of the trucks will work
                                    WorkLocation.Loc.WaitList.Wait(this);
                                }
                                #endregion

                                ChangeSubState(VehicleSubStateEnum.Vanilla);

                                if (Simulator.Instance.Does3DEngineExist)
                                {
                                    if (CurrentLoad.Amount > 0)
                                    {
                                        Add3DEvent(SimEvent.SimEventEnum.VehicleAnimationStateChanged, (double)AnimationStateEnum.FullyLoaded);
                                    }
                                    else
                                    {
                                        Add3DEvent(SimEvent.SimEventEnum.VehicleAnimationStateChanged, (double)AnimationStateEnum.Default);
                                    }
                                }

                                // Runs only if the head of the wait list is another truck and this
                                // truck now carries material, so the next vehicle can be released
                                // in a way that fits what is still at the location.
                                if (WorkLocation.Loc.WaitList.Current > 0 && WorkLocation.Loc.GetVehicleInWaitList(0).TheVehicle.Type == this.TheVehicle.Type &&
                                   this.CurrentLoad.Amount != 0)
                                {
                                    if (Simulator.Instance.Layout.IsAreaBlocked(workLocation.Loc.Area))
                                    {
                                        // Fix for clean up. When we are moving to next activity in the same area the truck working
                                        // and waiting at the loader could have wrong activity.
                                        WorkLocation.Loc.CheckAndInvalidateActivity(WorkLocation.Activity, ID);
                                    }
                                    else
                                    {
                                        locRock = WorkLocation.Loc.GetRockAtLoc(-1);
                                        // Queue ordering order: no transport alternative orders
                                        // the head; no rock or MakeWay orders every queued
                                        // non-loader holding locks; a rock type different from
                                        // this load orders the head; more than one waiting outside
                                        // LoaderMove2Next mode orders the first loader.
                                        if (LastActivityDone.ActivityStatus.CurrentTransportAlternative < 0)
                                        {
                                            WorkLocation.Loc.WaitList.Order();
                                        }
                                        else if (locRock == null ||
                                            LastActivityDone.ActivityStatus.TheActivity.LTInfo[LastActivityDone.ActivityStatus.CurrentTransportAlternative, LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock.RockType].TransportMethod == TransportMethodEnum.MakeWay)
                                        {
                                            MineVehicleProcess tmpMineVeh = null;
                                            for (int nrTruck = 0; nrTruck < WorkLocation.Loc.WaitList.Current; nrTruck++)
                                            {
                                                tmpMineVeh = WorkLocation.Loc.GetVehicleInWaitList(nrTruck);
                                                if (tmpMineVeh.VehicleLocks.HasLocks && tmpMineVeh.TheVehicle.Type != MineVehicle.VehicleTypeEnum.Loader)
                                                {
                                                    WorkLocation.Loc.WaitList.Order(WorkLocation.Loc.WaitList[nrTruck]);
                                                }
                                            }
                                        }
                                        else if (locRock == null || locRock.RockType != this.CurrentLoad.RockType)
                                        {
                                            WorkLocation.Loc.WaitList.Order();
                                        }
                                        else if (WorkLocation.Loc.WaitList.Current > 1 && WorkLocation.Activity.CurrentLoadingTransportInfo.LoaderToTruckWorkMode != LoaderToTruckWorkModeEnum.LoaderMove2Next)
                                        {
                                            WorkLocation.Loc.OrderFirstVehicleFromWaitList(MineVehicle.VehicleTypeEnum.Loader);
                                        }
                                    }
                                }

                                //Only order it now to avoid "trying to re arrive behind loader..." if waiting in 
                                //queue for loader. order vehicle parking behind now
                                if (VehicleLocks.HasLocks)
                                {
                                    // Locks are dropped only after the queue has been ordered, so
                                    // a waiting truck is not pushed into re-arriving behind the
                                    // loader in the meantime.
                                    VehicleLocks.UnlockAllVehicles();
                                }

                                Hold(GeneralSettings.TurnAroundTime);
                            }
                            else if (moveToLoc.LocationData.LocationLoadingParameters != null)
                            {
                                if (workLocation.Loc.TransportDestination != null)
                                {
                                    Load(moveToLoc, -1, this.LastActivityDone.ActivityStatus, false);
                                    Hold(GeneralSettings.TurnAroundTime);
                                }
                            }
                            else
                            {
                                //Get loading spot, wait in queue if not available
                                //only for locs with non regular spots
                                int spot = moveToLoc.ReserveLoadingSpot(TrammingCapacity);
                                // With no free spot (and no repair going on), the truck queues.
                                // After it is woken, it tries again only if its next state is
                                // Repairing or Vanilla. If it still has no spot, it orders the
                                // queue so the next vehicle gets a turn.
                                if (spot == -1 && moveToLoc.State != LocationStateEnum.Repairing)
                                {
                                    //This happens e.g. locked vehicle got orderd to the location (to a spot which is occupied)
                                    //and there is no waiting spot left for this vehicle to wait at this time
                                    ChangeSubState(VehicleSubStateEnum.TryingToReArriveBehind);
                                    moveToLoc.WaitList.Wait(this);
                                    ChangeSubState(VehicleSubStateEnum.Vanilla);
                                    ObjectStateEnum nextState = GetNextState(false);
                                    if (nextState == ObjectStateEnum.Repairing || nextState == ObjectStateEnum.Vanilla)
                                    {
                                        spot = moveToLoc.ReserveLoadingSpot(TrammingCapacity);
                                    }
                                    if (spot == -1)
                                    {
                                        // This one will change the states
                                        moveToLoc.WaitList.Order();
                                    }
                                }

                                // Loads only with a spot and a known destination, either from
                                // WorkLocationInfo or TransportDestination.
                                if (spot >= 0)
                                {
                                    if (WorkLocation.Loc.CurrentActivityStatus.WorkLocationInfo != null ||
                                       workLocation.Loc.TransportDestination != null)
                                    {
                                        Load(moveToLoc, spot, this.LastActivityDone.ActivityStatus, false);
                                    }
                                }

                                // The spot stays held through the turnaround time, then is
                                // released and the next queued vehicle is ordered.
                                Hold(GeneralSettings.TurnAroundTime);

                                if (spot >= 0)
                                {
                                    moveToLoc.ReleaseLoadingSpot(spot);
                                    moveToLoc.WaitList.Order();
                                }
                            }

                            // An empty truck after loading means the truck may not have reached
                            // its load limit, so queued vehicles are released. These are trucks of
                            // this type with no locks, or other vehicles or empty trucks when the
                            // transport is absent or MakeWay. The cast to TruckVehicleProcess runs
                            // only when the types match, because of short-circuit evaluation.
                            if (CurrentLoad.Amount == 0)
                            {
                                //order the waiting trucks as we might have loaded an empty truck if we are below our limit
                                for (int nrTruck = 0; nrTruck < WorkLocation.Loc.WaitList.Current; nrTruck++)
                                {
                                    MineVehicleProcess tmpMineVeh = WorkLocation.Loc.GetVehicleInWaitList(nrTruck);
                                    if ((!tmpMineVeh.VehicleLocks.HasLocks && tmpMineVeh.TheVehicle.Type == this.TheVehicle.Type) ||
                                       ((tmpMineVeh.TheVehicle.Type != this.TheVehicle.Type || ((TruckVehicleProcess)tmpMineVeh).CurrentLoad.Amount == 0) &&
                                        (LastActivityDone.ActivityStatus.CurrentTransportAlternative < 0 ||
                                          LastActivityDone.ActivityStatus.TheActivity.LTInfo[LastActivityDone.ActivityStatus.CurrentTransportAlternative, LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock.RockType].TransportMethod == TransportMethodEnum.MakeWay)))
                                    {
                                        WorkLocation.Loc.WaitList.Order(WorkLocation.Loc.WaitList[nrTruck]);
                                    }
                                }
                            }

                            // Only a loaded truck hauls. DumpLogic does the travel, dump and
                            // reservation bookkeeping.
                            if (CurrentLoad.Amount > 0)
                            {
                                DumpLogic();
                            }

                            if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 &&
                                Simulator.DebugFilters.ShallDebugLocation(workLocation.Loc) && Simulator.DebugFilters.ShallDebugVehicle(this))
                            {
                                Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} has dumped 1 box. Location:{2}", Simulator.Instance.CurrentSimulationTime, this.TheVehicle.Name, this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.Name);
                            }
                        }
                        else if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.LTSearchAndAssignWork) != 0 &&
                                 Simulator.DebugFilters.ShallDebugLocation(workLocation.Loc) && Simulator.DebugFilters.ShallDebugVehicle(this))
                        {
                            Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} has stopped at location:{2}", Simulator.Instance.CurrentSimulationTime, this.TheVehicle.Name,
                                WorkLocation.Loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)WorkLocation.Loc).ThisSection.OriginalName : WorkLocation.Loc.Name);
                        }
                    }
                }
                // The flag is set before ActivityDone so that the base process can drop this
                // location and look for new work.
                if (WorkLocation.Loc.CheckForNewWorkWhenDone)
                {
                    ForgetWorkLocation = true;
                }
                WorkLocation.Loc.ActivityDone(this, false, this.ID, this.LastActivityDone.ActivityStatus);

                // Whatever is still reserved is released. The returned amount is subtracted, so
                // any part the destination did not release stays recorded.
                if (ReservedAmountAtDest > 0)
                {
                    ReservedAmountAtDest -= LoadingTransportStatus.DestinationLocationForLoadingAndTransport.DecreaseReserved2Recieve(ReservedRockType, ReservedAmountAtDest);
                }

                // Example: start at 1000 s, now 1600 s, previous 200 s gives a DieselTime of 800
                // s.
                TheVehicle.DieselTime = Simulator.Instance.CurrentSimulationTime - busyingStartTime + prevDieselTime;

                // The cached work time estimate is cleared when the activity finishes, so the next
                // estimate is recomputed.
                if ( this.LastActivityDone.ActivityStatus.ActivityFinished )
                {
                   this.CurrentWorkTimeInfo = null;
                }
            }
        }

        /// <summary>
        /// Shuffling work time estimate, reused by CalculateWorkTime while its WorkLocationID
        /// matches the location being estimated.
        /// </summary>
        [DataMember]
        private WorkTimePartInfo CurrentWorkTimeInfo = null;

        /// <summary>
        /// A non-negative base result only qualifies the truck. The method then returns -1 unless
        /// slaves are needed and a truck can actually join. It returns 0 when a waiting master was
        /// assigned or TruckManager accepts this truck, and passes a negative base result through
        /// unchanged.
        /// </summary>
        public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            double timeItTakes = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);

            if (timeItTakes >= 0)
            {
                //we can work
                timeItTakes = -1;
                if (locInfo.Activity.SlaveVehiclesNeeded > 0)
                {
                    if (locInfo.Activity.MasterVehiclesNeeded == 0 ||
                        locInfo.Activity.MasterVehiclesWorking > 0)
                    {
                        #region get rocktype
                        RockInfo rockAtLoc = locInfo.Loc.GetRockAtLoc(-1);
                        if (rockAtLoc != null)
                        {
                            rockAtLoc = rockAtLoc.Clone();
                        }
                        #endregion

                        if (locInfo.Activity.MasterVehiclesNeeded > 0)
                        {
                            // With no master working yet, the truck does not judge its own fit. It
                            // asks TruckManager for a waiting master and assigns that master to
                            // the location instead.
                            if (locInfo.Activity.MasterVehiclesWorking == 0)
                            {
                                //We must wait for a master vehicle to arrive! We should not evaluate any truck work anyway!
                                MineVehicleProcess loader = Simulator.Instance.TruckManager.GetMasterVehicleWaiting(locInfo);
                                if (loader != null)
                                {
                                    Simulator.Instance.Works.AssignWorkForVehicle(loader, locInfo);
                                    timeItTakes = 0;
                                }
                            }
                            else
                            {
                                if (Simulator.Instance.TruckManager.CanTruckTakeWorkAtLocation(this, null, locInfo))
                                {
                                    timeItTakes = 0;
                                }
                            }
                        }
                        else
                        {
                            if (Simulator.Instance.TruckManager.CanTruckTakeWorkAtLocation(this, null, locInfo))
                            {
                                timeItTakes = 0;
                            }
                        }
                    }
                }
            }

            return timeItTakes;
        }

        /// <summary>
        /// The location argument is ignored. The answer depends only on whether the last activity
        /// done needs any master vehicle.
        /// </summary>
        public override bool CanWorkIndependent(MineLocation loc)
        {
            ActivityStatus activity = this.LastActivityDone.ActivityStatus;

            if (activity.MasterVehiclesNeeded == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Space left in the truck, never negative. Example: capacity 40 with fill factor on at 90
        /// gives 36; a current load of 10 leaves 26; 5 reserved through locks (when
        /// includeReserved) leaves 21. Loads above the limit clamp to 0.
        /// </summary>
        public long GetLoadAmountLeft(int fillFactor, bool includeReserved)
        {
            long loadAmountLeft = TrammingCapacity;

            if (this.TheVehicle.UseFillFactor)
            {
                loadAmountLeft = (loadAmountLeft * fillFactor) / 100L;
            }

            if (CurrentLoad.Amount > 0)
            {
                loadAmountLeft -= CurrentLoad.Amount;
            }

            //Take finnished reserved amount into account
            if (VehicleLocks.HasLocks)
            {
                if (includeReserved)
                {
                    loadAmountLeft -= VehicleLocks.ReservedAmount;
                }
            }

            if (loadAmountLeft < 0)
            {
                loadAmountLeft = 0;
            }

            return loadAmountLeft;
        }

        /// <summary>
        /// Estimates a full round trip: loaded travel to toLoc, the main dump time, empty travel
        /// back, and two turnarounds. It returns 0 if either location is null. The truck's location
        /// and load are changed temporarily and restored before returning.
        /// </summary>
        public double GetTravelAndDumpTime(MineLocation fromLoc, MineLocation toLoc)
        {
            double travelTime = 0;

            TruckVehicle truck = (TruckVehicle)TheVehicle;
            if (fromLoc != null && toLoc != null)
            {
                BaseLocation oldLoc = this.currentLocation;
                // Travel takes the truck's current location as the start, so it is pointed at
                // fromLoc for the outbound leg and at toLoc for the return leg.
                this.currentLocation = fromLoc;  // Set the current location to the shovel location so that dump time is calculated correctly

                // Add a dummy amount on the truck to make the "To time" calculations correct when calculating production
                RockTypeEnum savedRockType = CurrentLoad.RockType;
                long savedAmount = CurrentLoad.Amount;
                // A dummy load makes CurrentLoad.Amount positive, so GetSpeedAtGrade uses the
                // loaded speeds on the outbound leg.
                CurrentLoad.AddAmount( 1000 );
                CurrentLoad.RockType = RockTypeEnum.Overburden;
                travelTime += Travel(toLoc, null, true).TravelTime;

                DistributionInfo dumpTimes = truck.DumpTimes.GetDistribution( Guid.Empty );
                if ( dumpTimes != null )
                {
                   travelTime += dumpTimes.MainValue;
                }

                // The truck is emptied before the return leg so empty speeds apply, and the saved
                // amount and rock type are put back afterwards.
                CurrentLoad.FetchAmount( CurrentLoad.Amount );
                this.currentLocation = toLoc;  // Set the current location to the dump location for the way back
                travelTime += Travel(fromLoc, null, true).TravelTime;
                CurrentLoad.AddAmount( savedAmount );
                CurrentLoad.RockType = savedRockType;
                this.currentLocation = oldLoc;  // Set the location back again so that actual times are still executed seriously

                // One turnaround at each end of the trip.
                travelTime += GeneralSettings.TurnAroundTime * 2;
            }

            return travelTime;
        }

        /// <summary>
        /// This can be used in the road perturbation alternative
        /// </summary>
        public override double GetSpeedAtGrade(double grade)
        {
            // Two models: the easy model picks one of four fixed speeds by uphill or not and
            // loaded or not; the table model interpolates Speeds by grade band.
            TruckVehicle theTruck = (TruckVehicle)this.TheVehicle;

            // Use old approach (2 fixed grades, empty and loaded and units in km/hr) 
            if (theTruck.UseEasySpeed)
            {
                if (grade > 0)
                {
                    if (CurrentLoad.Amount > 0)
                    {
                        return theTruck.SpeedUpLoaded;
                    }
                    return this.TheVehicle.SpeedUp;
                }
                else
                {
                    if (CurrentLoad.Amount > 0)
                    {
                        return theTruck.SpeedFlatAndDownLoaded;
                    }
                    return this.TheVehicle.SpeedFlatAndDown;
                }
            }
            else
            {
                // Use new approach, 5 grade limits and loaded/non loaded
                int gradeFraction = 0;
                // Grades at or below zero stay in band 0. Grades above the last limit (or
                // infinite) take the last band. Otherwise the loop stops at the first limit the
                // grade does not exceed, starting from 1.
                if (grade > 0)
                {
                    if (Double.IsInfinity(grade) || grade > TruckVehicle.GradeLimits[TruckVehicle.GradeLimits.Length - 1])
                        gradeFraction = TruckVehicle.GradeLimits.Length - 1;
                    else
                    {
                        gradeFraction = 1;
                        for (; gradeFraction < TruckVehicle.GradeLimits.Length && grade > TruckVehicle.GradeLimits[gradeFraction]; gradeFraction++)
                        { }
                    }
                }

                // Column 1 of the speed table is for a loaded truck and column 0 for an empty one.
                int iLoaded = 0;
                if (CurrentLoad.Amount > 0)
                    iLoaded = 1;

                // Calculate speed from table values
                double retVal = theTruck.Speeds[gradeFraction, iLoaded];
                // Example with limits [0, 5, 10] and grade 7: band 2, range 5, diff 2, parameter
                // 0.4, giving speed = (prev - cur) * 0.6 + cur, 60% of the way back toward the
                // band-1 value.
                if (gradeFraction > 0 && !Double.IsInfinity(grade))
                {
                    double prevValue = theTruck.Speeds[gradeFraction - 1, iLoaded];
                    double range = TruckVehicle.GradeLimits[gradeFraction] - TruckVehicle.GradeLimits[gradeFraction - 1];
                    double gradeDiff = grade - TruckVehicle.GradeLimits[gradeFraction - 1];
                    double gradeParam = gradeDiff / range;
                    // Capping at 1 matters only above the last limit, where the result becomes the
                    // last table value.
                    if (gradeParam > 1)
                        gradeParam = 1;
                    retVal = ((prevValue - retVal) * (1.0 - gradeParam) + retVal); // Interpolate between the values
                }
                return retVal;
            }
        }

        public int TrammingCapacity
        {
            get
            {
                TruckVehicle trucke = (TruckVehicle)this.TheVehicle;
                return trucke.TrammingCapacity;
            }
        }

        /// <summary>
        /// The period arrays are passed to the truck's statistics, and then fresh arrays are
        /// assigned instead of clearing them, so the arrays handed to Add are left as they were.
        /// </summary>
        public override void CollectStatistics()
        {
            base.CollectStatistics();

            TruckVehicle trucke = (TruckVehicle)this.TheVehicle;
            trucke.StatisticsLoadedAmount.Add(CurrentLoadedAmount);
            CurrentLoadedAmount = new double[(int)RockTypeEnum.RockTypeSize];

            trucke.StatisticsRunTurns.Add(RunTurns);
            RunTurns = new int[(int)RockTypeEnum.RockTypeSize];

            trucke.StatisticTonKmPerPeriod.Add(StatisticsCurrentTonkm);
            StatisticsCurrentTonkm = 0;
        }

        /// <summary>
        /// In LoadUntilEmpty mode the truck may join only if the rock at the location covers all
        /// the free capacity of vehicles already there plus this truck's own space. Example: rock
        /// 100, free 60, own 30 gives 100 &gt;= 90, so it is allowed; with rock 80 it is refused.
        /// </summary>
        public override bool CanWorkAtLocNow(WorkLocationInfo locInfo, bool directly)
        {
            bool canWork = base.CanWorkAtLocNow(locInfo, directly);

            if (canWork && locInfo.Loc.LoadUntilEmptyMode == LoadAmountModeEnum.LoadUntilEmpty)
            {
                RockInfo orgRock = locInfo.Loc.RockData.RockInfoList[0];
                int fillFactor = orgRock.GetFillFactor(false);
                long freeCap = Simulator.Instance.Vehicles.GetFreeCapacity4VehiclesAtLocation( locInfo.Loc, this, MineVehicle.VehicleTypeEnum.Truck, fillFactor );
                if (orgRock == null || orgRock.Amount < (freeCap + GetLoadAmountLeft(fillFactor, true)))
                {
                    canWork = false;
                }
            }

            return canWork;
        }

        #region Additions LT

        public LTStatisticSettings LTSettings
        {
           get
           {
              return ((TruckVehicle)TheVehicle).LTSettings;
           }
           set
           {
              ((TruckVehicle)TheVehicle).LTSettings = value;
           }
        }

        public LTStatistic LTStatistic
        {
           get
           {
              return ((TruckVehicle)TheVehicle).LTStatistic;
           }
        }

        /// <summary>
        /// Reports 0 when no load object is present instead of failing.
        /// </summary>
        public long CurrentAmount
        {
           get
           {
              if (this.currentLoad == null )
              {
                 return 0;
              }
              return this.currentLoad.Amount;
           }
        }

        #endregion

        internal RockInfo CurrentLoad
        {
            get { return currentLoad; }
        }

        /// <summary>
        /// Intentionally empty: per-period truck statistics are reset in CollectStatistics instead.
        /// </summary>
        public void NewLoadingTransportStatisticPeriod()
        {
            return;
        }

        #region Additions Loading&Transport
        /// <summary>
        /// The loading/transport statistic object is created only after base initialisation
        /// succeeds and only when at least one statistics option is active. Otherwise LTStatistic
        /// stays as it was and the statistic guards in DumpLogic skip it.
        /// </summary>
        protected override bool Init()
        {
            bool result = base.Init();

            if (result == true)
            {
                TruckVehicle truck = ((TruckVehicle)this.TheVehicle);

                if (truck.LTSettings != null && truck.LTSettings.AnyOptionActive == true)
                {
                    truck.LTStatistic = new LTStatistic(truck.LTSettings,
                         LoadingTransportStatCollector.CurrentStatCollectorPeriod);
                }
            }

            return (result);
        }
        #endregion
    
        /// <summary>
        /// Returns whatever LoadOntoVehicle reports, always asking for the full TrammingCapacity.
        /// currentLoad goes by reference, so with onlyCalculation false the location fills the
        /// truck directly.
        /// </summary>
        internal double Load(MineLocation loc, int spot, ActivityStatus actStat, bool onlyCalculation)
        {
            RockInfo rock = null;

            if (onlyCalculation)
            {
                rock = new RockInfo(RockTypeEnum.Overburden, 100);
                rock.AddAmount(TrammingCapacity);
            }
            else
            {
                rock = loc.GetRockAtLoc(spot);
            }

            double loadAmount = 0;
            loadAmount = loc.LoadOntoVehicle(TrammingCapacity, -1, this, actStat, onlyCalculation, ref currentLoad);

            return loadAmount;
        }

        /// <summary>
        /// Dump 1 box of material at the truck dump location
        /// </summary>
        private void DumpLogic()
        {
            // WorkPhase is FromWorkLoc during the haul and switches to Dumping once the truck
            // reaches the destination.
            TruckVehicle truck = (TruckVehicle)TheVehicle;
            WorkPhase = WorkPhaseEnum.FromWorkLoc;

            // The destination is redirected only when the activity's transport rock matches the
            // load and its transport location differs from the current destination. The old
            // reservation is then released and a new one is made there for the actual load amount.
            if (this.LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock != null &&
                this.LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock.RockType == CurrentLoad.RockType)
            {
                MineLocation dumpLoc = this.LastActivityDone.ActivityStatus.GetTransportLoc();
                TransportMethodEnum transportMethod = this.LastActivityDone.ActivityStatus.CurrentTransportMethod;

                #region bug fix dump alternative (shouldn't happen?) only dump/route locs can be used.
                if (dumpLoc != null && dumpLoc != LoadingTransportStatus.DestinationLocationForLoadingAndTransport)
                {
                    if ( transportMethod == TransportMethodEnum.Shuffling || transportMethod == TransportMethodEnum.Routing ||
                         !((object)ReservedRockType).Equals(CurrentLoad))
                    {
                        ReservedAmountAtDest -= LoadingTransportStatus.DestinationLocationForLoadingAndTransport.DecreaseReserved2Recieve( ReservedRockType, ReservedAmountAtDest );
                        LoadingTransportStatus.SetTransportDestination(
                                     dumpLoc, LastActivityDone.ActivityStatus.LTStatus.TransportAlternative,
                                     transportMethod, null);
                        ReservedRockType = CurrentLoad;
                        ReservedAmountAtDest = LoadingTransportStatus.DestinationLocationForLoadingAndTransport.Reserve2RecieveAmount(ReservedRockType, CurrentLoad.Amount);
                    }
                }
                #endregion
            }

            // The hauled amount is credited to the work location, and only while the collector is
            // running and the location itself collects statistics.
            if (truck.LTStatistic != null && Simulator.Instance.LoadingTransportCollector != null &&
               Simulator.Instance.LoadingTransportCollector.CollectRunning && this.WorkLocation != null &&
               this.WorkLocation.Loc is ILoadingTransportStatisticsCollector)
            {
               if ( truck.LTSettings.HauledAmount )
                  truck.LTStatistic.Add( LTStatisticSettings.StatTypeEnum.HaulAmount, WorkLocation.Loc.ID, CurrentLoad.Amount );
            }

            // The first Travel call with true only yields a time, which tells TruckManager when
            // the truck will be free. The second call with false performs the trip and returns the
            // distance.
            double distToShovel = this.Travel( this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport, null, true ).TravelTime;
            Simulator.Instance.TruckManager.VehicleModeChanged( this, VehicleModeEnum.ToBeFree,
                                                                distToShovel + GeneralSettings.TurnAroundTime );
            double totalTravelledDist = this.Travel( this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport, null, false ).TravelDistance;

            WorkPhase = WorkPhaseEnum.Dumping;

            // Example: 5000 distance and 40000 load gives (5000 / 1000) * 40000 / 1000 = 200 added
            // to the ton-km counter.
            this.StatisticsCurrentTonkm += (totalTravelledDist / 1000.0) * CurrentLoad.Amount / 1000.0;
            // The amount is saved before the dump because dumping empties CurrentLoad, but the
            // destination must be told how much arrived.
            long savedAmount = CurrentLoad.Amount;
            RunTurns[(int)CurrentLoad.RockType]++;

            Dump2Location(this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport);

            // ReportRecieve returns how much of the reservation was consumed. Any reservation
            // still left over is then released so it does not block other trucks.
            ReservedAmountAtDest -= LoadingTransportStatus.DestinationLocationForLoadingAndTransport.ReportRecieve( ReservedRockType, savedAmount );
            if (ReservedAmountAtDest > 0)
            {
                ReservedAmountAtDest -= LoadingTransportStatus.DestinationLocationForLoadingAndTransport.DecreaseReserved2Recieve( ReservedRockType, ReservedAmountAtDest );
            }

            this.Hold(GeneralSettings.TurnAroundTime);
        }

        /// <summary>
        /// Empties the truck at loc. Crusher-like recipients use dump spots and a wait list,
        /// conveyors accept the load through DumpToLocation, and any other location simply takes
        /// the rock.
        /// </summary>
        private void Dump2Location(MineLocation loc)
        {
            TruckVehicle truck = (TruckVehicle)TheVehicle;
            long savedAmount = CurrentLoad.Amount;
            if ( truck.LTStatistic != null && Simulator.Instance.LoadingTransportCollector != null && 
                 Simulator.Instance.LoadingTransportCollector.CollectRunning && (loc is ILoadingTransportStatisticsCollector))
            {
                truck.LTStatistic.Add(LTStatisticSettings.StatTypeEnum.DumpAmount, loc.ID, CurrentLoad.Amount);
            }

            // Counted before the dump is attempted, so the amount enters the period statistics
            // whichever branch follows.
            CurrentLoadedAmount[(int)CurrentLoad.RockType] += savedAmount;

            if (loc is RecipientLocation)
            {
                RecipientLocation dumpCrusher = (RecipientLocation)loc;

                // ReserveDumpSpot returns -1 when no spot is free.
                int spot = dumpCrusher.ReserveDumpSpot();
                if (spot == -1)
                {
                    // A broken recipient is dumped into anyway through spot 0. If a boulder there
                    // needs fixing by a process, this truck may take that job, which switches its
                    // next state to FixingBoulder.
                    if (dumpCrusher.State == LocationStateEnum.Broken)
                    {
                        if (loc.BoulderStatus != null &&  loc.BoulderStatus.HasBoulder &&
                            !loc.BoulderStatus.FixedAutomatically && loc.BoulderStatus.AssignProcessToFixBoulder(this))
                        {
                            //also fix bolder here (setting infinte work time)
                            this.BoulderLocation = loc;
                            SetNextState(ObjectStateEnum.FixingBoulder);
                        }
                        spot = 0;
                    }
                    else
                    {
                        // A working but full recipient makes the truck queue. After waking, it
                        // retries the spot only when its next state is Repairing or Vanilla, and
                        // otherwise orders the queue onward.
                        ChangeSubState(VehicleSubStateEnum.TryingToReArriveBehind);
                        dumpCrusher.WaitList.Wait(this);
                        ChangeSubState(VehicleSubStateEnum.Vanilla);
                        ObjectStateEnum nextState = GetNextState(false);

                        if (nextState == ObjectStateEnum.Repairing || nextState == ObjectStateEnum.Vanilla)
                        {
                            spot = dumpCrusher.ReserveDumpSpot();
                        }

                        if (spot == -1)
                        {
                            // This one will change the status
                            dumpCrusher.WaitList.Order();
                        }
                    }
                }

                if (spot >= 0)
                {
                    //Dump to chute info
                    loc.AddRock(CurrentLoad, 1);

                    // DumpTime holds for a sampled dump duration and only then removes the amount,
                    // so the truck counts as loaded while it dumps.
                    DumpTime(CurrentLoad.Amount);

                    if (spot >= 0)
                    {
                        dumpCrusher.ReleaseDumpSpot(spot);
                        dumpCrusher.WaitList.Order();
                    }

                    // After dumping, an unfixed boulder may be assigned to this truck. The method
                    // then returns with the next state set to FixingBoulder.
                    if (loc.BoulderStatus != null && loc.BoulderStatus.HasBoulder &&
                        !loc.BoulderStatus.FixedAutomatically && loc.BoulderStatus.AssignProcessToFixBoulder(this))
                    {
                        //also fix bolder here (setting infinte work time)
                        this.BoulderLocation = loc;
                        SetNextState(ObjectStateEnum.FixingBoulder);
                        return;
                    }
                }
            }
            else
            {
                // Conveyor ends get a sampled dump time passed in. The load is cleared only if the
                // conveyor accepts it, and no Hold happens in this method.
                if (loc is ConveyorStartLocation || loc is ConveyorEndLocation)
                {
                    // Add dumping to conveyor functionality
                    double nextTime = 0;
                    nextTime = DistributionStatus.GetNextValue(truck.DumpTimes, Guid.Empty);
                    if (loc.DumpToLocation(this, currentLoad, nextTime, 0, false))
                    {
                        // We could add the load onto the conveyor. Release us from the hooks
                        currentLoad.Amount = 0;
                    }
                }
                else
                {
                    loc.AddRock(CurrentLoad, 1);
                    DumpTime(CurrentLoad.Amount);
                }
            }
        }

        /// <summary>
        /// Samples a dump duration from the truck's distribution, plays the dumping animation while
        /// holding, then fetches Tonnage from the load and resets the animation.
        /// </summary>
        private void DumpTime(long Tonnage)
        {
            TruckVehicle truck = (TruckVehicle)TheVehicle;
            double nextTime = DistributionStatus.GetNextValue(truck.DumpTimes, Guid.Empty);

            if (Simulator.Instance.Does3DEngineExist)
            {
                Add3DEvent(SimEvent.SimEventEnum.VehicleAnimationStateChanged, (double)AnimationStateEnum.Dumping);
            }
            this.Hold(nextTime);

            CurrentLoad.FetchAmount(Tonnage);
            if (Simulator.Instance.Does3DEngineExist)
            {
                Add3DEvent(SimEvent.SimEventEnum.VehicleAnimationStateChanged, (double)AnimationStateEnum.Default);
            }
        }

        #region Additions Loading&Transport
        /// <summary>
        /// Calculates an average number that represents how many m^3 that may be moved per hour for this 
        /// worklocation. Uses trammingcapacity (not TrammingCapacity-loadedAmount or anything fancy)
        /// </summary>
        private double CalculateTrammingRateForWorkLocation()
        {
            //take the fillfactor of the material, or default to 100
            int fillCapacity = TrammingCapacity * (TheVehicle.UseFillFactor ? WorkLocation.Loc.GetFillFactor( false ) : 100) / 100;
            double totalTime = GetTravelAndDumpTime(WorkLocation.Loc, WorkLocation.Loc.TransportDestination);

            // With no master recorded at the location, a flat 300 is added in place of a loading
            // time.
            if (WorkLocation.Loc.LastMasterVehicleWorkingAtLoc == null)
            {
                totalTime += 300;
            }
            else
            {
                // Only loaders and continuous miners add loading time; any other master type adds
                // nothing.
                switch (WorkLocation.Loc.LastMasterVehicleWorkingAtLoc.TheVehicle.Type)
                {
                    case MineVehicle.VehicleTypeEnum.Loader:
                        totalTime += ((SyvoLia.Baseclasses.LoaderVehicleProcess)WorkLocation.Loc.LastMasterVehicleWorkingAtLoc).GetTotalLoadingTimeToSlave(TrammingCapacity, WorkLocation.Loc); // the time the shoveler itself needs to push enough ore onto the bench
                        break;
                    case MineVehicle.VehicleTypeEnum.ContinuousMiner:
                        totalTime += ((ContinuousMinerVehicleProcess)WorkLocation.Loc.LastMasterVehicleWorkingAtLoc).GetTotalLoadingTimeToSlave(TrammingCapacity, WorkLocation.Loc);
                        break;
                }
            }


            return fillCapacity / (totalTime /3600.0);
        }

        /// <summary>
        /// Only shuffling LoadingTransport work gets a time here, as load time plus extra loading
        /// seconds plus a round trip and a turnaround. Other transport methods, or a location
        /// without rock, give 0. Dump defers to the base class, and any other type throws.
        /// </summary>
        protected override double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
        {         
            extraInfo = null;
            WorkTimePartInfo workInfo = null;

            double workTime = 0;

            try
            {
                switch (locInfo.Activity.TheActivity.Type)
                {
                    case ActivityTypeEnum.LoadingTransport:
                        {
                            if (locInfo.Activity.CurrentTransportMethod == TransportMethodEnum.Shuffling)
                            {
                                RockInfo rockAtLoc = locInfo.Loc.GetRockAtLoc(-1);
                                if (rockAtLoc != null)
                                {
                                    // The cached parts are reused only when they were built for
                                    // this same location ID.
                                    if (CurrentWorkTimeInfo != null && CurrentWorkTimeInfo.WorkLocationID == locInfo.Loc.ID)
                                    {
                                        workInfo = CurrentWorkTimeInfo;
                                    }
                                    else
                                    {
                                        workInfo = new WorkTimePartInfo();
                                        workInfo.WorkLocationID = locInfo.Loc.ID;

                                        // Load time comes from LoadOntoVehicle in calculation
                                        // mode, as the first part. The round trip to the shuffle
                                        // target comes second.
                                        workInfo.WorkPartTimes.Add(locInfo.Loc.LoadOntoVehicle(TrammingCapacity, -1, this, null, true, ref currentLoad));
                                        workInfo.WorkPartTimes[0] += locInfo.Loc.ExtraLoadingTimeInSeconds;

                                        MineLocation shuffleLoc = locInfo.Loc.CurrentActivityStatus.GetTransportLoc();
                                        workInfo.WorkPartTimes.Add( GetTravelAndDumpTime( locInfo.Loc, shuffleLoc ) + GeneralSettings.TurnAroundTime );
                                    }
                                    workTime = workInfo.TotalTime;
                                    extraInfo = workInfo;
                                }
                            }
                        }
                        break;
                    case ActivityTypeEnum.Dump:
                        workTime = base.CalculateWorkTime(locInfo, out extraInfo);
                        break;
                    default:
                        // This exception is caught just below, so for an unsupported activity type
                        // the caller gets a work time of 0 and a console message.
                        throw new System.Exception("Not supported activity for loader: " + locInfo.Activity.TheActivity.Type.ToString());
                }
            }
            catch (Exception e)
            {
                  Console.WriteLine(e.Message);
            }

            return workTime;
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
                // The activity is taken from the new WorkLocationInfo when set, or else from the
                // location's current activity status. For a null value it stays null.
                ActivityStatus activity = null;

                if (value != null && value.Activity != null)
                {
                    activity = value.Activity;
                }
                else if (value != null)
                {
                    activity = value.Loc.CurrentActivityStatus;
                }
                // The loader assignment is updated only when the work location actually changes. A
                // null value, or no master working, clears it.
                if (value != base.WorkLocation)
                {
                    if (value != null && activity.MasterVehiclesWorking > 0 && value.Loc.LastMasterVehicleWorkingAtLoc != null )
                    {
                        AssignedToLoaderID = value.Loc.LastMasterVehicleWorkingAtLoc.ID;
                    }
                    else
                    {
                        AssignedToLoaderID = Guid.Empty;
                    }

                    if (value != null && activity.MasterVehiclesNeeded > 0)
                    {
                        RockInfo rock = value.Loc.GetRockAtLoc(-1);
                        if (rock == null)
                        {
                            List<MineVehicleProcess> masterVehicles = null;
                            masterVehicles = Simulator.Instance.Works.GetVehicleListWorkAtLocation(value, ObjectTypeEnum.Loader);
                            if (masterVehicles != null)
                            {
                                LoaderVehicleProcess work = (LoaderVehicleProcess)masterVehicles[0];
                                rock = work.CurrentLoad.GetAmount(work.CurrentLoad.Amount);
                            }
                        }
                    }
                }
                base.WorkLocation = value;
            }
        }
        
    }
}
