/*
 * Simulates one train in a mine: it travels to a loading location, fills its wagons, hauls the
 * rock to a transport destination, dumps it there and records statistics. Work runs one activity
 * cycle. It sets the destination in LoadingTransportStatus and reserves the full train capacity
 * there. It then travels to the source and loads, either by queueing behind a loader
 * (master-vehicle mode) or on a reserved loading spot, and finally hands over to DumpLogic to
 * travel, dump and settle the reservation. ReservedAmountAtDest and ReservedRockType are shared
 * between Work and DumpLogic, and once Work has reserved, it releases any leftover before it
 * returns. CheckWork filters candidate locations by free space at their destination, the
 * WorkLocation setter keeps search-forcing counters and full/empty counts when work is cleared,
 * and CollectStatistics flushes the per-period counters.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;

#endregion Using Directives

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Process for a TrainVehicle; TheVehicle is cast to TrainVehicle in nearly every member, so it
    /// must hold one. Train capacity in tons is TrammingCapacityPerWagon times Wagons throughout.
    /// </summary>
    public class TrainVehicleProcess : MineVehicleProcess, ILoadingTransportStatisticsCollector, ITruckVehicle
    {
        /// <summary>
        /// Holds the transport destination set at the start of Work; DumpLogic may switch it before
        /// travelling.
        /// </summary>
        LoadingTransportStatusForVehicle LoadingTransportStatus = new LoadingTransportStatusForVehicle();
        /// <summary>
        /// Incremented on each CancelledTurn signal in TimeScheduleCallback and reset to 0 by
        /// CollectStatistics.
        /// </summary>
        private int CancelledTurns;
        /// <summary>
        /// Incremented once per completed dump in DumpLogic and reset to 0 by CollectStatistics.
        /// </summary>
        private int RunTurns;
        /// <summary>
        /// Tons put on the train temporarily by GetTravelAndDumpTime so the outbound trip is timed
        /// as a loaded trip.
        /// </summary>
        const int AmountForDestinationCalculation = 1000;
        /// <summary>
        /// Tons currently reserved at the destination. Each call to DecreaseReserved2Recieve or
        /// ReportRecieve subtracts the amount it returns, so this value tracks what is still held.
        /// </summary>
        private long ReservedAmountAtDest = 0;
        /// <summary>
        /// Rock the reservation was made for; the same value is passed back when decreasing or
        /// reporting, so it must change together with ReservedAmountAtDest.
        /// </summary>
        private RockInfo ReservedRockType = null;
        private int[] DestinationInfo = new int[2];

        /// <summary>
        /// Backing field for CurrentLoad. Load replaces it with the fetched rock when it is null or
        /// empty and otherwise only adds to its Amount.
        /// </summary>
        RockInfo currentLoad = new RockInfo(RockTypeEnum.Typ1, 100);
        //To capture information about loaded tons, until statistics snapshot
        double CurrentLoadedAmount = 0;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public TrainVehicleProcess(bool createSimThread, MineVehicle veh) 
            : base(createSimThread, veh)
        {
            // Marks the underlying vehicle as driven by this vehicle process.
            TheVehicle.MasterVehicle = ObjectTypeEnum.VehicleProcess;

            VehicleLocks = new LockedVehicleAndCapacityInfoList(); //VehicleLocks => SyvoLia.Baseclasses.LockedVehicleAndCapacityInfoList ; weil MineVehicleProcess.LocktedVehicles von Typ LockedVehicleAndCapacityInfoList ist.
            
            LoadingTransportStatus = new LoadingTransportStatusForVehicle();
        }

        #region Work implementation

        /// <summary>
        /// Runs one full cycle: set destination, reserve, travel to source, load, dump, end the
        /// activity. It blocks in Travel, Hold and WaitList.Wait, so simulated time passes inside
        /// this call.
        /// </summary>
        protected override void Work()
        {
            TrainVehicle tmpTheVehicle = (TrainVehicle)TheVehicle;

            // Bails out before BeginActivity and before any reservation when there is no transport
            // alternative or its method for the current rock is None, so nothing needs to be
            // released here.
            if (LastActivityDone.ActivityStatus.CurrentTransportAlternative < 0 ||
                LastActivityDone.ActivityStatus.TheActivity.LTInfo[LastActivityDone.ActivityStatus.CurrentTransportAlternative,
                    LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock.RockType].TransportMethod == TransportMethodEnum.None)
            {
                //Das kann passieren, wenn der Fahrzeug-Typ geändert wird, so dass die Kombination Fahrzeug/Loader nicht mehr zulässig ist
                return;
            }

            // BeginActivity must run first, because CurrentActivityStatus is read right after it.
            WorkLocation.Loc.BeginActivity(false, ID, null);
            // When WorkLocationInfo is present, element 1 is the destination and element 0 (used
            // below for the source) the pickup point; otherwise the location's own
            // TransportDestination is used.
            if (WorkLocation.Loc.CurrentActivityStatus.WorkLocationInfo != null)
            {
                this.LoadingTransportStatus.SetTransportDestination(WorkLocation.Loc.CurrentActivityStatus.WorkLocationInfo[1], WorkLocation.Activity.LTStatus.TransportAlternative,
                                                                    WorkLocation.Activity.CurrentTransportMethod, WorkLocation.Activity.LTStatus.LoaderCheckpoint);
            }
            else
            {
                this.LoadingTransportStatus.SetTransportDestination(WorkLocation.Loc.TransportDestination, WorkLocation.Activity.LTStatus.TransportAlternative,
                                                                    WorkLocation.Activity.CurrentTransportMethod, WorkLocation.Activity.LTStatus.LoaderCheckpoint);
            }

            //Reserve the full train capacity at the destination
            ReservedRockType = WorkLocation.Loc.GetRockAtLoc(-1);
            // Reserves a full train, e.g. 4 wagons of 50 t reserve 200 t. The amount actually
            // granted is what gets stored, and it is what later releases subtract from.
            ReservedAmountAtDest = this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.Reserve2RecieveAmount(ReservedRockType,
                                                                    tmpTheVehicle.TrammingCapacityPerWagon * tmpTheVehicle.Wagons);

            // Sets the abort window to the current time while travelling to the source; it is
            // closed again with -1 on arrival.
            WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
            TransportMethodEnum tempMethod = WorkLocation.Activity.CurrentTransportMethod;
            // Source location: the work location itself, or element 0 of the activity's
            // WorkLocationInfo.
            MineLocation tempSourceLoc = WorkLocation.Activity.WorkLocationInfo == null ? 
                                                                     WorkLocation.Loc : WorkLocation.Activity.WorkLocationInfo[0];
            // FIRST travel to the loader
            if (tempMethod == TransportMethodEnum.Conveyor || 
                WorkLocation.Loc.LoadingToTruckIsDoneAtLocation)
            {
                //no travel if already there (continue loading)
                if (CurrentLocation != tempSourceLoc)
                {
                    // Conveyor transport, or loading directly at the location, means the train
                    // goes to the source location itself rather than its truck load position.
                    Travel(tempSourceLoc, null, false);
                }
            }
            else
            {
                //no travel if already there (continue loading)
                if (CurrentLocation != tempSourceLoc.TruckLoadLocationForLoadingAndTransport)
                {
                    //Travel not to the loader for TRUCKs, but to the Loading Position at the loader area
                    Travel(tempSourceLoc.TruckLoadLocationForLoadingAndTransport, null, false);
                }
            }

            // From here the train counts as being at the work location.
            this.WorkPhase = WorkPhaseEnum.AtWorkLoc;

            WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = -1;
            // Loading only happens when work remains and the activity needs slave vehicles;
            // otherwise the cycle goes straight to ActivityDone.
            if (HasStillWork() && WorkLocation.Loc.CurrentActivityStatus.SlaveVehiclesNeeded > 0)
            {
                if (!WorkLocation.Loc.Invalid)
                {
                    LoaderVehicleProcess tmpLoader = null;
                    RockInfo tempCurrentLoad = null;
                    // In state Loading2 the rock comes from a loader, not from the location: only
                    // a waiting loader with rock aboard and no locks counts. If there is none,
                    // Work ends the activity, releases the destination reservation and returns
                    // here.
                    if (WorkLocation.Loc.State == LocationStateEnum.Loading2)
                    {
                        //Search a loader at the location which waits with load and has no locks
                        List<MineVehicleProcess> tmpList = Simulator.Instance.Works.
                                            GetVehicleListWorkAtLocation(WorkLocation, ObjectTypeEnum.LoaderRouteProcess);
                        // Picks the first loader that has rock aboard, no locks and is waiting.
                        // When one matches, tmpLoader keeps it, which later skips the wait-list
                        // search for a loader.
                        if (tmpList != null && tmpList.Count > 0)
                        {
                            for (int i = 0; i < tmpList.Count; i++)
                            {
                                tmpLoader = (LoaderVehicleProcess)tmpList[i];
                                if (tmpLoader.CurrentLoad.Amount > 0 &&
                                    !tmpLoader.VehicleLocks.HasLocks &&
                                    tmpLoader.SubState == VehicleSubStateEnum.Wait)
                                {
                                    tempCurrentLoad = tmpLoader.CurrentLoad;
                                    break;
                                }
                            }
                        }
                        // ActivityDone is called here and again at the end of Work, so this branch
                        // must return immediately after releasing the reservation.
                        if (tempCurrentLoad == null)
                        {
                            //If we found no loader waiting and not locks ->there is no load
                            WorkLocation.Loc.ActivityDone(this, false, ID, LastActivityDone.ActivityStatus);
                            // Releases the reservation made at the start of Work, because no rock
                            // will be transported on this turn.
                            if (ReservedAmountAtDest > 0)
                            {
                                ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.DecreaseReserved2Recieve(ReservedRockType, ReservedAmountAtDest);
                            }
                            return;
                        }
                    }
                    else
                    {
                        // Outside Loading2 the rock comes from the location itself.
                        tempCurrentLoad = WorkLocation.Loc.GetRockAtLoc(-1);
                        
                        // When the location holds no rock, the load of the first loader working
                        // there is used to find the rock type.
                        if (tempCurrentLoad == null)
                        {
                            // Use the current load of the first loader at the location as reference
                            List<MineVehicleProcess> loaderList = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation, ObjectTypeEnum.LoaderRouteProcess);
                            if (loaderList != null)
                            {
                                // Takes element 0 without a count check, so a non-null list is
                                // expected to contain at least one loader.
                                LoaderVehicleProcess otherLoader = (LoaderVehicleProcess)loaderList[0];
                                tempCurrentLoad = otherLoader.CurrentLoad.GetAmount(otherLoader.CurrentLoad.Amount);
                            }
                        }
                    }
                    // With no rock or zero amount, loading is skipped, and the train only dumps if
                    // it still carries load from an earlier turn.
                    if (tempCurrentLoad != null && tempCurrentLoad.Amount > 0)
                    {
                        // Moves the reservation when the rock to load differs in type or subtype.
                        // Example: 200 t reserved for the old rock; the release returns 200,
                        // leaving 0, and then up to 200 t are reserved again for the new rock and
                        // added.
                        if (ReservedRockType == null
                         || tempCurrentLoad.RockType != ReservedRockType.RockType
                         || tempCurrentLoad.RockSubType != ReservedRockType.RockSubType)
                        {
                            long tmpReservedAmount = ReservedAmountAtDest;
                            ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.DecreaseReserved2Recieve(ReservedRockType, ReservedAmountAtDest);
                            ReservedAmountAtDest += this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.Reserve2RecieveAmount(tempCurrentLoad, tmpReservedAmount);
                            ReservedRockType = tempCurrentLoad;
                        }
                        // Master-vehicle mode: the train joins the location queue and a loader
                        // fills it, so no loading spot is reserved here.
                        if (WorkLocation.Loc.CurrentActivityStatus.MasterVehiclesNeeded > 0)
                        {
                            //We need to wait at beginning of queue in order to let loader first handle out our load
                            if (tmpLoader == null)
                            {
                                //look into the waiting list for a loader without locks
                                for (int i = 0; i < WorkLocation.Loc.WaitList.Current; i++)
                                {
                                    if (((MineVehicleProcess)WorkLocation.Loc.WaitList[i]).TheVehicle.Type == MineVehicle.VehicleTypeEnum.Loader
                                     && !((LoaderVehicleProcess)WorkLocation.Loc.WaitList[i]).VehicleLocks.HasLocks)
                                    {
                                        tmpLoader = (LoaderVehicleProcess)WorkLocation.Loc.WaitList[i];
                                        WorkLocation.Loc.WaitList.Order(tmpLoader);
                                        break;
                                    }
                                }
                            }
                            // The sub state becomes Wait only when others are already queued; Wait
                            // below blocks this process either way until the queue releases it.
                            if (WorkLocation.Loc.WaitList.Current > 0)
                            {
                                ChangeSubState(VehicleSubStateEnum.Wait);
                            }
                            WorkLocation.Loc.WaitList.Wait(this);

                            // After waking up, if the head of the queue is another train and this
                            // one already carries load, and the location has no rock or the
                            // transport method is None, every unlocked waiter is ordered so that
                            // none stays blocked.
                            if (WorkLocation.Loc.WaitList.Current > 0 && ((MineVehicleProcess)WorkLocation.Loc.WaitList.First()).TheVehicle.Type == this.TheVehicle.Type && this.CurrentLoad.Amount != 0)
                            {
                                tempCurrentLoad = WorkLocation.Loc.GetRockAtLoc(-1);
                                if ((tempCurrentLoad == null) || (LastActivityDone.ActivityStatus.TheActivity.LTInfo[LastActivityDone.ActivityStatus.CurrentTransportAlternative,
                                    LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock.RockType].TransportMethod == TransportMethodEnum.None))
                                {
                                    for (int i = 0; i < WorkLocation.Loc.WaitList.Current; i++)
                                    {
                                        if (!((MineVehicleProcess)WorkLocation.Loc.WaitList[i]).VehicleLocks.HasLocks)
                                            this.WorkLocation.Loc.WaitList.Order((MineVehicleProcess)WorkLocation.Loc.WaitList[i]);
                                    }
                                }
                            }
                            // Turnaround pause after master-mode loading, before the train dumps
                            // or leaves.
                            Hold(GeneralSettings.TurnAroundTime);
                        }
                        else
                        {
                            //First we get a spot reserved without the current vehicle beeing waiting,
                            //if unsuccessful, the current vehicle will wait for a spot to get reserved
                            int Spot = WorkLocation.Loc.ReserveLoadingSpot(tmpTheVehicle.TrammingCapacityPerWagon * tmpTheVehicle.Wagons);
                        
                            // -1 means no spot was free. With the location Empty the train does
                            // not queue and goes on without loading.
                            if ((Spot == -1) && (WorkLocation.Loc.State != LocationStateEnum.Empty))
                            {
                                ChangeSubState(VehicleSubStateEnum.Wait);
                                WorkLocation.Loc.WaitList.Wait(this);
                                ChangeSubState(VehicleSubStateEnum.Working);
                                // Retries the reservation after waiting only if the next state is
                                // OfflinedPermanent or Working.
                                ObjectStateEnum tempStateAfterOfflining = GetNextState(false);
                                if (tempStateAfterOfflining == ObjectStateEnum.OfflinedPermanent || tempStateAfterOfflining == ObjectStateEnum.Working)
                                {
                                     Spot = WorkLocation.Loc.ReserveLoadingSpot(tmpTheVehicle.TrammingCapacityPerWagon * tmpTheVehicle.Wagons);
                                }

                                // Still no spot: the next waiter is woken, and ForceAllowSearch is
                                // raised so the time schedule lets this vehicle look for other
                                // work.
                                if (Spot == -1)
                                {
                                    WorkLocation.Loc.WaitList.Order();
                                    if (WorkTimeScheduleProcess != null)
                                    {
                                        WorkTimeScheduleProcess.ForceAllowSearch++;
                                    }
                                }
                            }
                        
                            if (Spot >= 0)
                            {
                                long TotalLoadAmount = 0;
                                // Target tonnage comes from GetTotalLoadAmountLeft with the fill
                                // factor of the rock at the location. It is computed once before
                                // the loop.
                                TotalLoadAmount = GetTotalLoadAmountLeft(tempCurrentLoad.GetFillFactor(false));

                                double WaitLoadingTimepointOnEmptyLoad = -1;
                                double sumWaitLoadingEmptyLoad = 0;
                                double tempWaitForLoadingMaximum = 0;
                                SimCore.WaitTime waitTimeHolder = null;
                                // Each Load call adds at most one wagon's worth. The loop ends
                                // when the target is reached or the location leaves the Loading
                                // state.
                                while (WorkLocation.Loc.State == LocationStateEnum.Loading && CurrentLoad.Amount < TotalLoadAmount)
                                {
                                    Load(Spot, LoadingTransportStatus.TransportAlternative, false);
                                    // The location ran empty before the train was full and
                                    // WaitTimeIfNotFull is non-zero, so the train waits for refill
                                    // instead of leaving partly loaded.
                                    if (WorkLocation.Loc.State == LocationStateEnum.Empty && CurrentLoad.Amount < tmpTheVehicle.TrammingCapacityPerWagon * tmpTheVehicle.Wagons && tmpTheVehicle.WaitTimeIfNotFull != 0)
                                    {
                                        //WaitTimeIfNotFull>0 wait until full or for seconds and then continue
                                        //wait loading forever with -1(<0)
                                        if (WaitLoadingTimepointOnEmptyLoad == -1)
                                        {
                                            WaitLoadingTimepointOnEmptyLoad = Simulator.Instance.CurrentSimulationTime;
                                            if (tmpTheVehicle.WaitTimeIfNotFull > 0)
                                            {
                                                // Remaining wait budget, e.g. WaitTimeIfNotFull 600
                                                // s with 250 s already waited gives 350 s; a
                                                // negative setting is passed on as -1 to wait
                                                // without limit.
                                                tempWaitForLoadingMaximum = tmpTheVehicle.WaitTimeIfNotFull - sumWaitLoadingEmptyLoad;
                                            }
                                            else
                                            {
                                                tempWaitForLoadingMaximum = -1;
                                            } 
                                            if (waitTimeHolder == null)
                                            {
                                                // When the timer runs out it calls WaitLoading,
                                                // which orders the wait list and so wakes this train
                                                // if the location was not refilled first.
                                                waitTimeHolder = new SimCore.WaitTime(new SimCore.WaitTime.WaitTimeDoneDelegate(WaitLoading), tempWaitForLoadingMaximum, 0);
                                                waitTimeHolder.Activate();
                                            }
                                        }
                                        
                                        // Blocks until the location's wait list is ordered, either
                                        // by refill activity or by the WaitLoading timer.
                                        WorkLocation.Loc.WaitList.Wait(this);
                                        // The timer is stopped and discarded after every wake-up,
                                        // so the next empty phase creates a fresh one with the
                                        // reduced budget.
                                        waitTimeHolder.Stop();
                                        waitTimeHolder.terminate();
                                        waitTimeHolder = null;
                                        
                                        // Adds the time just spent waiting to the running total
                                        // that shrinks the budget for the next empty phase.
                                        sumWaitLoadingEmptyLoad += (Simulator.Instance.CurrentSimulationTime - WaitLoadingTimepointOnEmptyLoad);
                                        WaitLoadingTimepointOnEmptyLoad = -1;
                                    }
                                }
                            }
                            //hold after loading has ended
                            Hold(GeneralSettings.TurnAroundTime);
                            // The spot is released only if one was reserved, and the queue is
                            // ordered so the next vehicle can reserve it.
                            if (Spot >= 0)
                            {
                                WorkLocation.Loc.ReleaseLoadingSpot(Spot);
                                WorkLocation.Loc.WaitList.Order();
                            }
                        }
                    }
                    // An empty train wakes waiters of its own type without locks, or every waiter
                    // when the transport method is None, because ActivityDone does not always end
                    // their loop.
                    if (CurrentLoad.Amount == 0)
                    {
                        //For some jobs the Loc.ActivityDoneHandling does not end the loop
                        for (int i = 0; i < WorkLocation.Loc.WaitList.Current; i++)
                        {
                            if (((MineVehicleProcess)WorkLocation.Loc.WaitList[i]).TheVehicle.Type == this.TheVehicle.Type
                            && !((MineVehicleProcess)WorkLocation.Loc.WaitList[i]).VehicleLocks.HasLocks
                            || LastActivityDone.ActivityStatus.TheActivity.LTInfo[LastActivityDone.ActivityStatus.CurrentTransportAlternative,
                                    LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock.RockType].TransportMethod == TransportMethodEnum.None)
                                this.WorkLocation.Loc.WaitList.Order((MineVehicleProcess)WorkLocation.Loc.WaitList[i]);
                        }
                    }
                    // Only a loaded train travels to the destination; an empty one goes straight
                    // on to ActivityDone.
                    if (CurrentLoad.Amount > 0)
                    {
                        DumpLogic();
                    }
                }
            }
            // ActivityDone always runs, except on the first early return above. The leftover
            // reservation is released afterwards, covering turns on which nothing was dumped.
            WorkLocation.Loc.ActivityDone(this, false, ID, LastActivityDone.ActivityStatus);            
            // Releases whatever reservation is left, e.g. when nothing was dumped on this turn.
            if (ReservedAmountAtDest > 0)
            {
                ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.DecreaseReserved2Recieve(ReservedRockType, ReservedAmountAtDest);
            }
        }

        //We overwrite the check so that it compare the destination free amount with the current load
        public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, 
                                         bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            // Base distance in meters; a negative value means the train cannot work there and is
            // returned unchanged.
            double tempMetersAway = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);
            TrainVehicle tmpThisVehicle = (TrainVehicle)this.TheVehicle;
            if (tempMetersAway >= 0)
            {
                // For a BTP the destination must have free room for at least 90% of the train,
                // e.g. 4 × 50 t = 200 t needs 180 t free, unless DriveWhenFreeAmountExist is set.
                if (locInfo.Loc.Type == MineLocation.LocationTypeEnum.BTP)
                {
                    if (locInfo.Loc.TransportDestination == null ||
                        (!tmpThisVehicle.DriveWhenFreeAmountExist && 
                        locInfo.Loc.TransportDestination.FreeAmount < tmpThisVehicle.TrammingCapacityPerWagon *
                        tmpThisVehicle.Wagons * 0.9))
                    {
                        //No destination or not enough free amount at the destination
                        return -1;
                    }
                }
                // For activities that need slave vehicles, a distance of 0 is reported when a
                // waiting master vehicle was assigned or the truck manager allows this train to
                // take the work; otherwise the base distance stands.
                if (locInfo.Activity.SlaveVehiclesNeeded > 0)
                {
                    if (locInfo.Activity.MasterVehiclesNeeded == 0 ||
                        locInfo.Activity.MasterVehiclesWorking > 0)
                    {
                        RockInfo tmpCurLoad = locInfo.Loc.GetRockAtLoc(-1);
                        if (tmpCurLoad != null)
                        {
                            tmpCurLoad = tmpCurLoad.Clone();
                        }
                        if (locInfo.Activity.MasterVehiclesNeeded > 0)
                        {
                            if (locInfo.Activity.MasterVehiclesWorking == 0)
                            {
                                // No master is working yet: a waiting master vehicle is fetched
                                // and assigned to this location.
                                MineVehicleProcess tmpVehicle = Simulator.Instance.TruckManager.GetMasterVehicleWaiting(locInfo);
                                if (tmpVehicle != null)
                                {
                                    Simulator.Instance.Works.AssignWorkForVehicle(tmpVehicle, locInfo);
                                    tempMetersAway = 0;
                                }
                            }
                            else if (Simulator.Instance.TruckManager.CanTruckTakeWorkAtLocation(this, null, locInfo))
                            {
                                tempMetersAway = 0;
                            }
                        }
                        else if (Simulator.Instance.TruckManager.CanTruckTakeWorkAtLocation(this, null, locInfo))
                        {
                            tempMetersAway = 0;
                        }
                    }
                }
            }
            return tempMetersAway;
        }

        /// <summary>
        /// The train may work on its own only when the last activity needs no master vehicles; loc
        /// is not consulted.
        /// </summary>
        public override bool CanWorkIndependent(MineLocation loc)
        {
            if (LastActivityDone.ActivityStatus.MasterVehiclesNeeded == 0)
            {
                return true;
            }
            return false;
        }
        #endregion
        
        #region Calculation methods

        /// <summary>
        /// Calculates the possible amount of tonnage to load for the train
        /// </summary>
        /// <param name="fillFactor">Fill factor in percent</param>
        /// <returns>Tonnage to be load</returns>
        public long GetTotalLoadAmountLeft(int fillFactor)
        {
            TrainVehicle trainTheVeh = (TrainVehicle)this.TheVehicle;
            long result = trainTheVeh.TrammingCapacityPerWagon * trainTheVeh.Wagons;

            if (TheVehicle.UseFillFactor)
                result = result * fillFactor / 100;

            if (CurrentLoad.Amount > 0)
                result -= CurrentLoad.Amount % trainTheVeh.TrammingCapacityPerWagon;

            if (result < 0)
                result = 0;

            return result;
        }

        /// <summary>
        /// Calculates the possible amount of tonnage to load for one wagon
        /// </summary>
        /// <param name="fillFactor">Fill factor in percent</param>
        /// <returns>Tonnage to be load per wagon</returns>
        private long GetLoadAmountLeft4Wagon(int fillFactor)
        {
            TrainVehicle trainTheVeh = (TrainVehicle)this.TheVehicle;
            long result = trainTheVeh.TrammingCapacityPerWagon;

            if (TheVehicle.UseFillFactor)
                result = result * fillFactor / 100;

            if (CurrentLoad.Amount > 0 && result > 0)
                result -= CurrentLoad.Amount % result;

            if (result < 0)
                result = 0;

            return result;
        }

        /// <summary>
        /// Function to predict the travel time and dump time needed for the train to drive from source to destination and dump its load
        /// For a more precise prediction CurLoad of the train is artifically filled up temporarily.
        /// </summary>
        /// <param name="fromLoc">Source location, from where the train is travelling</param>
        /// <param name="toLoc">Destination location</param>
        /// <returns>Time needed</returns>
        public double GetTravelAndDumpTime(MineLocation fromLoc, MineLocation toLoc)
        {
            // Total is loaded travel to toLoc, plus the dump-time distribution's MainValue (not a
            // random draw as in DumpTime), plus empty travel back. It is 0 if either location is
            // null.
            double tmpTravelTime = 0;
            if (fromLoc != null && toLoc != null)
            {
                TrainVehicle trainTheVeh = (TrainVehicle)this.TheVehicle;
                // Sets the train's location to fromLoc and adds 1000 t of Typ1 so the outbound
                // Travel is computed for a loaded train.
                currentLocation = fromLoc;
                CurrentLoad.AddAmount(AmountForDestinationCalculation);
                CurrentLoad.RockType = RockTypeEnum.Typ1;

                tmpTravelTime = Travel(toLoc, null, true).TravelTime;
                DistributionInfo tmpDistInfo = trainTheVeh.DumpTimes.GetDistribution(System.Guid.Empty);
                if (tmpDistInfo != null)
                {
                    tmpTravelTime += tmpDistInfo.MainValue;
                }
                // Removes the whole current load, not only the added 1000 t, so the return trip is
                // timed empty.
                CurrentLoad.FetchAmount(CurrentLoad.Amount);

                tmpTravelTime += Travel(fromLoc, null, true).TravelTime;
            }

            return tmpTravelTime;
        }
        #endregion

        #region Method region
        /// <summary>
        /// Intentionally empty interface member; the train keeps no per-period loading/transport
        /// state of its own.
        /// </summary>
        public void NewLoadingTransportStatisticPeriod()
        {
        }

        /// <summary>
        /// Each counter is appended to its vehicle statistics list and then reset, so every entry
        /// covers one period. TimesFull, TimesEmpty and TimesEmpty2 are stored together as one int
        /// array.
        /// </summary>
        public override void CollectStatistics()
        {
            TrainVehicle theVeh = (TrainVehicle)TheVehicle;
            base.CollectStatistics();
            theVeh.StatisticsTimesFullEmpty.Add(new int[] { theVeh.TimesFull, theVeh.TimesEmpty, theVeh.TimesEmpty2 });
            theVeh.TimesFull = theVeh.TimesEmpty = theVeh.TimesEmpty2 = 0;
            theVeh.StatisticsCancelledTurns.Add(CancelledTurns);
            CancelledTurns = 0;
            theVeh.StatisticsRunTurns.Add(RunTurns);
            RunTurns = 0;
            theVeh.StatisticsLoadedAmount.Add(CurrentLoadedAmount);
            CurrentLoadedAmount = 0;
        }
        
        /// <summary>
        /// Remaining room in the whole train. Example: 200 t capacity, 150 t aboard and 30 t
        /// reserved by locks (with includeReserved) gives 20. Results below 0 become 0.
        /// </summary>
        public long GetLoadAmountLeft(int fillFactor, bool includeReserved)
        {
            TrainVehicle tempTheVehicle = (TrainVehicle)TheVehicle;
            long result = tempTheVehicle.Wagons * tempTheVehicle.TrammingCapacityPerWagon;

            if (TheVehicle.UseFillFactor)
                result = result * fillFactor / 100;

            if (CurrentLoad.Amount > 0)
                result -= CurrentLoad.Amount;

            if (this.VehicleLocks.HasLocks && includeReserved)
                result -= VehicleLocks.ReservedAmount;

            if (result < 0)
                result = 0;

            return result;
        }

        #endregion
        #region Loading Unloading Service methods

        /// <summary>
        /// Loads at most one wagon's worth. With OnlyCalculation a one-wagon dummy rock is used and
        /// nothing is fetched or held. Otherwise the rock at the spot is fetched, merged into
        /// currentLoad, and the process holds for the load time.
        /// </summary>
        private double Load(int spot, int transportAlternative, bool OnlyCalculation)
        {
            RockInfo tmpRockData = null;
            TrainVehicle tmpTheVehicle = (TrainVehicle)this.TheVehicle;
            if (OnlyCalculation)
            {
                tmpRockData = new RockInfo(RockTypeEnum.Typ1, 100);
                tmpRockData.AddAmount(tmpTheVehicle.TrammingCapacityPerWagon);
            }
            else
            {
                tmpRockData = WorkLocation.Loc.GetRockAtLoc(spot);
            }

            // A spot without rock yields 0 seconds and loads nothing.
            if (tmpRockData == null)
                return 0;

            // The wagon amount is capped by what the spot holds, e.g. 36 t of room with 20 t
            // available loads 20 t.
            long amountLeft = GetLoadAmountLeft4Wagon(tmpRockData.GetFillFactor(false));
            if (amountLeft > tmpRockData.Amount)
                amountLeft = tmpRockData.Amount;
            double tmpLoadTime = GetLoadTime(tmpRockData.Fragmentation, amountLeft);
            tmpLoadTime += WorkLocation.Loc.ExtraLoadingTimeInSeconds;

            if (OnlyCalculation == false)
            {
                tmpRockData = WorkLocation.Loc.FetchAmount(amountLeft, spot, transportAlternative);

                if (currentLoad == null || currentLoad.Amount == 0)
                {
                    // An empty train takes the fetched rock as its load; otherwise only the Amount
                    // is added, so the rock type of the first fetch is kept.
                    currentLoad = tmpRockData;
                }
                else
                {
                    currentLoad.Amount += tmpRockData.Amount;
                }

                base.Hold(tmpLoadTime);
            }
            return tmpLoadTime;
        }
        /// <summary>
        /// Samples the load-time distribution and raises it by Loadability percent, e.g. 60 s with
        /// 20 gives 72 s.
        /// </summary>
        private double GetLoadTime(int Loadability, long tonnage)
        {
            TrainVehicle tempTheVehicle = (TrainVehicle)this.TheVehicle;
            double tmpLoadTime = DistributionStatus.GetNextValue(tempTheVehicle.LoadTimes, Guid.Empty);
            tmpLoadTime = tmpLoadTime + (tmpLoadTime *  (Loadability / 100.0d));
            return tmpLoadTime;
        }

        /// <summary>
        /// Travels to the destination, dumps, settles the reservation with what was received,
        /// releases the rest, counts a run and pauses for turnaround.
        /// </summary>
        private void DumpLogic()
        {
            WorkPhase = WorkPhaseEnum.FromWorkLoc;

            #region savety check in order to not omit the logic to drive back to the location we got our rock from
            // Checks whether the activity's transport location differs from the current
            // destination. The switch happens only when the transported rock type equals the load
            // type and ReservedRockType is not Equal to CurrentLoad.
            if (LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock != null
             && LastActivityDone.ActivityStatus.LTStatus.CurrentTransportRock.RockType
                == CurrentLoad.RockType)
            {
                //To drive back to the loc, source and desti must be switched.
                MineLocation WorkLocationToUse = LastActivityDone.ActivityStatus.GetTransportLoc();
                if (WorkLocationToUse != null 
                 && WorkLocationToUse != this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport
                 && ! ReservedRockType.Equals(CurrentLoad))
                {
                    //Release the reserved amount at the old destination before switching it
                    ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.
                        DecreaseReserved2Recieve(ReservedRockType, ReservedAmountAtDest);
                    this.LoadingTransportStatus.SetTransportDestination(
                        WorkLocationToUse, LastActivityDone.ActivityStatus.LTStatus.TransportAlternative,
                        LastActivityDone.ActivityStatus.CurrentTransportMethod, null);
                    // The new reservation is sized to the actual load, not to the full train
                    // capacity.
                    ReservedRockType = CurrentLoad;
                    //see isssue 1.1.20-new
                    ReservedAmountAtDest = this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport
                        .Reserve2RecieveAmount(ReservedRockType, CurrentLoad.Amount);
                }
            }
            #endregion
            //if LTStatistic is not null, Loading/transport collector setting has been set
            if (LTStatistic != null 
                && Simulator.Instance.LoadingTransportCollector != null 
                && Simulator.Instance.LoadingTransportCollector.CollectRunning 
                && WorkLocation != null 
                && WorkLocation.Loc is ILoadingTransportStatisticsCollector)
            {
                LTStatistic.Add(LTStatisticSettings.StatTypeEnum.Loaded, WorkLocation.Loc.ID, CurrentLoad.Amount);
            }
            
            Travel(this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport, null, false);
            WorkPhase = WorkPhaseEnum.Dumping;
            // Captured before dumping, because DumpTime removes the load from the train.
            long TempDestAddAmount = CurrentLoad.Amount;
            Dump2Location(this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport);

            // ReportRecieve returns the amount to take off the reservation for the tons delivered.
            ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport
                .ReportRecieve(this.ReservedRockType, TempDestAddAmount);

            //Release what is still reserved at the destination
            if (ReservedAmountAtDest > 0)
            {
                ReservedAmountAtDest -= this.LoadingTransportStatus.DestinationLocationForLoadingAndTransport.
                    DecreaseReserved2Recieve(ReservedRockType, ReservedAmountAtDest);
            }
            // Counts one completed haul for the current statistics period.
            RunTurns++;
            Hold(GeneralSettings.TurnAroundTime);
        }

        /// <summary>
        /// Adds the tonnage to CurrentLoadedAmount, records transported tons when statistics apply,
        /// puts the rock into loc, then holds for the dump time. The rock is added to loc before
        /// DumpTime empties the train.
        /// </summary>
        private void Dump2Location(MineLocation loc)
        {
            long tonnage = CurrentLoad.Amount;
            CurrentLoadedAmount += tonnage;
            if (LTStatistic != null && Simulator.Instance.LoadingTransportCollector != null && Simulator.Instance.LoadingTransportCollector.CollectRunning
                && loc is ILoadingTransportStatisticsCollector)
            {
                LTStatistic.Add(LTStatisticSettings.StatTypeEnum.Transported, loc.ID, CurrentLoad.Amount);
            }
            loc.AddRock(CurrentLoad, (byte)1);

            DumpTime(CurrentLoad.Amount);
        }

        /// <summary>
        /// Each dump samples its own duration; the given tonnage is removed from the load only
        /// after the hold.
        /// </summary>
        private void DumpTime(long Tonnage)
        {
            TrainVehicle tempTheVehicle = (TrainVehicle)this.TheVehicle;
            double tmpDumpTime = DistributionStatus.GetNextValue(tempTheVehicle.DumpTimes, Guid.Empty);
            Hold(tmpDumpTime);
            CurrentLoad.FetchAmount(Tonnage);
        }
        #endregion
        #region Code-Adaptation: Wait loading to force out of condition.
        /// <summary>
        /// Timer callback from the not-full wait in Work; ordering the wait list wakes the train
        /// waiting there.
        /// </summary>
        private void WaitLoading(object status)
        {
            WorkLocation.Loc.WaitList.Order();
        }
        #endregion

        /*
         * Counts whether the train found work (full) or not (empty)
         */
        private void SetStatisticsFullEmpty()
        {
            // The scan only looks at LoadingBay and BTP locations that are not Empty, in the
            // train's area, and not special-pass locations barred from transport.
            MineLayout lyt = Simulator.Instance.Layout;
            TrainVehicle tempVehicle = ((TrainVehicle)TheVehicle);
            if (lyt.ProcessLocations != null)
            {
                MineLocation location = null;
                bool noWorkFound = true;
                // The scan stops as soon as one usable location is found. TimesEmpty is counted
                // when no location offers work and TimesFull when one does.
                for (int i = 0; noWorkFound && i < lyt.ProcessLocations.Count; i++)
                {
                    location = lyt.ProcessLocations[i];
                    //Check the location type
                    if (location.Type == MineLocation.LocationTypeEnum.LoadingBay
                     || location.Type == MineLocation.LocationTypeEnum.BTP)
                    {
                        //Check for area suitability
                        if (CanWorkInArea(location.Area)
                         && location.State != LocationStateEnum.Empty)
                        {
                            //Check for further constraints to activity
                            if (!(location is SpecialPassLocation && ((SpecialPassLocation)location).AllowedToTransport == false))
                            {
                                RockInfo rockInLoc = location.GetRockAtLoc(-1);
                                int fillFactor = 100;
                                if (rockInLoc != null)
                                {
                                    fillFactor = rockInLoc.GetFillFactor(false);
                                }
                                if (location.Type == BaseLocation.LocationTypeEnum.BTP)
                                {
                                    if (location.TransportDestination == null ||
                                        (!tempVehicle.DriveWhenFreeAmountExist &&
                                        location.TransportDestination.FreeAmount < tempVehicle.TrammingCapacityPerWagon *
                                        tempVehicle.Wagons * 0.9))
                                    {
                                        noWorkFound = false;
                                        continue;
                                    }
                                }
                                // MinimumFillGrade is a percent of train capacity, e.g. 150 t at
                                // 200 t capacity gives 75, which passes a grade of 70; a grade of
                                // 0 skips this check.
                                if (
                                    tempVehicle.MinimumFillGrade == 0
                                    || (rockInLoc != null
                                        && tempVehicle.MinimumFillGrade <= rockInLoc.Amount * 100 /
                                                        (tempVehicle.TrammingCapacityPerWagon * tempVehicle.Wagons))
                                   )
                                {
                                    // Free capacity of trucks already working at this location,
                                    // compared against the rock there.
                                    long freeCapacityVehicles = Simulator.Instance.Vehicles.GetFreeCapacity4VehiclesAtLocation(
                                                            location, this, MineVehicle.VehicleTypeEnum.Truck, fillFactor);
                                    if (rockInLoc != null) // a location can also be empty
                                    {
                                        // In LOAD_1CCMODE the rock must cover those trucks' free
                                        // room plus this train's remaining room including reserved
                                        // amounts; other modes skip this check.
                                        if (location.LoadUntilEmptyMode != LoadAmountModeEnum.LOAD_1CCMODE ||
                                            rockInLoc.Amount >= freeCapacityVehicles + GetLoadAmountLeft(fillFactor, true))
                                        {
                                            // Work counts only if the rock exceeds the other
                                            // trucks' free room; special-pass locations also need
                                            // at least their minimum loadable amount.
                                            if (rockInLoc.Amount > freeCapacityVehicles)
                                            {
                                                if (location is SpecialPassLocation)
                                                {
                                                    if (rockInLoc.Amount >= ((SpecialPassLocation)location).MinimumAllowedAmountToLoad)
                                                    {
                                                        noWorkFound = false;
                                                    }
                                                }
                                                else
                                                {
                                                    noWorkFound = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (noWorkFound)
                {
                    tempVehicle.TimesEmpty++;
                }
                else
                {
                    tempVehicle.TimesFull++;
                }
            }
        }
        /// <summary>
        /// After a successful base Init, a LTStatistic is created on the vehicle when settings
        /// exist with any option active; otherwise LTStatistic stays unset and statistics are
        /// skipped.
        /// </summary>
        protected override bool Init()
        {
            TrainVehicle theVeh = (TrainVehicle)this.TheVehicle;
            bool result = base.Init();
            if (result)
            {
                //Statistic collection for Loading/transport 
                if (LTSettings != null)
                {
                    if (LTSettings.AnyOptionActive)
                    {
                        theVeh.LTStatistic = new SyvoLia.Baseclasses.LTStatistic(
                                                            LTSettings, LoadingTransportStatCollector.CurrentStatCollectorPeriod);
                    }
                }
            }

            return result;
        }

        protected override void TimeScheduleCallback(TimeScheduleProcess.SignalType type)
        {
            TrainVehicle theVeh = (TrainVehicle)this.TheVehicle;
            switch (type)
            {
                case TimeScheduleProcess.SignalType.PerformTask:
                    //Nothing to count if moving or working, not locked and no search is forced
                    if ((State != ObjectStateEnum.Moving && State != ObjectStateEnum.Working)
                     || VehicleLocked || WorkTimeScheduleProcess.ForceAllowSearch > 0)
                    {
                        // With no forced search and no not-full wait time, the signal counts as
                        // TimesEmpty2; otherwise an idle train on schedule gets one more forced
                        // search.
                        if (WorkTimeScheduleProcess.ForceAllowSearch == 0 && theVeh.WaitTimeIfNotFull == 0)
                        {
                            theVeh.TimesEmpty2++;
                        }
                        else if (State != ObjectStateEnum.Moving && State != ObjectStateEnum.Working
                              && WorkTimeScheduleProcess.IsAccordingToSchedule)
                        {
                            WorkTimeScheduleProcess.ForceAllowSearch++;
                        }
                    }
                    // The base handler runs for every PerformTask signal, whether or not anything
                    // was counted.
                    base.TimeScheduleCallback(type);
                    break;
                // Only counts the cancelled turn; the base handler is not called for this signal.
                case TimeScheduleProcess.SignalType.CancelledTurn:
                    CancelledTurns++;
                    break;
            }
        }
        #region Properties
        /// <summary>
        /// Tons aboard, or 0 when no load object exists.
        /// </summary>
        public long CurrentAmount
        {
            get
            {
                if (currentLoad == null) 
                    return 0;
                return currentLoad.Amount;
            }
        }

        internal RockInfo CurrentLoad
        {
            get 
            {
                return currentLoad; 
            }
        }

        /// <summary>
        /// Setting null ends the current work; setting a location starts new work and uses up one
        /// pending forced search.
        /// </summary>
        public override WorkLocationInfo WorkLocation
        {
            get { return base.WorkLocation; }
            set
            {
                TrainVehicle theVeh = (TrainVehicle)this.TheVehicle;
                ActivityStatus tmpActsStat = null;
                // Uses the assigned activity's status, or the location's current status when no
                // activity is attached yet.
                if (value != null 
                 && value.Activity != null)
                {
                    tmpActsStat = value.Activity;
                }
                else if(value != null) //first truck assingment value.Activity == null
                {
                    tmpActsStat = value.Loc.CurrentActivityStatus;
                }

                if (value != this.WorkLocation 
                 && value != null 
                 && tmpActsStat.MasterVehiclesNeeded > 0)
                {
                    RockInfo lRock = value.Loc.GetRockAtLoc(-1);
                    if (lRock == null)
                    {
                        List<MineVehicleProcess> tmpList = Simulator.Instance.Works.
                                            GetVehicleListWorkAtLocation(value, ObjectTypeEnum.LoaderRouteProcess);
                        if (tmpList != null)
                        {
                            LoaderVehicleProcess tmpLoader = (LoaderVehicleProcess)tmpList[0];
                            lRock = tmpLoader.CurrentLoad.GetAmount(tmpLoader.CurrentLoad.Amount);
                        }
                    }
                }
                
                // The base property is set before the schedule counters are adjusted.
                base.WorkLocation = value;

                //value == null happens because of the resetting of the activity
                if (value == null && WorkTimeScheduleProcess != null)
                {
                    // On schedule: with a not-full wait time a search is forced; otherwise this
                    // turn is counted as full or empty by scanning the locations.
                    if (WorkTimeScheduleProcess.IsAccordingToSchedule)
                    {
                        if (theVeh.WaitTimeIfNotFull > 0)
                        {
                            WorkTimeScheduleProcess.ForceAllowSearch++;
                        }
                        else
                        {
                            SetStatisticsFullEmpty();
                        }
                    }
                    else
                    {
                        if (WorkTimeScheduleProcess.AllowedToPerformTask && theVeh.WaitTimeIfNotFull > 0)
                        {
                            WorkTimeScheduleProcess.ForceAllowSearch = 
                                WorkTimeScheduleProcess.ForceAllowSearch;
                        }
                    }
                }
                else
                {
                    // A new assignment uses up one forced search; the counter does not go below 0.
                    if (value != null && WorkTimeScheduleProcess != null && WorkTimeScheduleProcess.ForceAllowSearch > 0)
                    {
                        WorkTimeScheduleProcess.ForceAllowSearch--;
                    }
                }
            }
        }

        /// <summary>
        /// Read from the vehicle on each access.
        /// </summary>
        public int TrammingCapacity
        {
            get { return ((TrainVehicle)TheVehicle).TrammingCapacity; }
        }
        #endregion
        #region ILoadingStatisticsCollector implementation
        //interface implementation for ILoadingTransportStatisticsCollector
        public LTStatisticSettings LTSettings 
        {
            // Stored on the vehicle, so the setting is shared with the vehicle object.
            get
            {
                return ((MineVehicle) (TrainVehicle)TheVehicle).LTSettings;
            }
            set
            {
                ((MineVehicle)(TrainVehicle)TheVehicle).LTSettings = value;
            }
        }

        /// <summary>
        /// Created by Init on the vehicle; stays unset when no statistics option is active, and the
        /// statistics calls check for that.
        /// </summary>
        public SyvoLia.Baseclasses.LTStatistic LTStatistic
        {
            get
            {
                return ((TrainVehicle)TheVehicle).LTStatistic;
            }

        }
        
        #endregion
    }
}
