using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public partial class MineLocation : BaseLocation, IDependentSlave, IDependentMaster, IDependentObject, ISimulationLocationForPlugin
    {
        /// <summary>
        /// Puts the given MineVehicleProcess last in the queue (only if already
        /// present there).
        /// </summary>
        /// <param name="veh"></param>
        public void OrderVehicleFromWaitList(MineVehicleProcess veh)
        {
            // The doc summary says the vehicle goes last, but the loop calls OrderAt on the first
            // entry that matches and then stops, so at most one entry is acted on per call.
            MineVehicleProcess waitingVeh = null;
            Object waitingObject = null;

            for (int i = 0; i < WaitList.Current; i++)
            {
                waitingObject = WaitList[i];
                // Wait list entries are either a vehicle process or an ActivityProcess wrapping
                // one. For a wrapper, the vehicle is taken from its parallel info so both kinds
                // can be compared by ID.
                if (waitingObject is ActivityProcess)
                    waitingVeh = ((ActivityProcess)WaitList[i]).ActivityToPerform.ParallelInfo.Vehicle;
                else
                    waitingVeh = (MineVehicleProcess)WaitList[i];

                if (waitingVeh.ID == veh.ID)
                {
                    // The break means only the first matching entry is ordered, even if the
                    // vehicle appears more than once.
                    WaitList.OrderAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Puts the given MineVehicleProcess last in the queue (only if already
        /// present there).
        /// Mainly used for dispatching (instead of using the ID
        /// of the vehicle). Only meaningful for the first vehicle of the queue.
        /// </summary>
        /// <param name="type"></param>
        public void OrderFirstVehicleFromWaitList(MineVehicle.VehicleTypeEnum type)
        {
            MineVehicleProcess waitingVeh = null;
            Object waitingObject = null;

            for (int i = 0; i < WaitList.Current; i++)
            {
                waitingObject = WaitList[i];
                // Entries can be wrapped in an ActivityProcess, as in OrderVehicleFromWaitList, so
                // the vehicle is unwrapped before its type is checked.
                if (waitingObject is ActivityProcess)
                    waitingVeh = ((ActivityProcess)WaitList[i]).ActivityToPerform.ParallelInfo.Vehicle;
                else
                    waitingVeh = (MineVehicleProcess)WaitList[i];

                // Matching is by vehicle type only, so the earliest queued vehicle of that type is
                // the one ordered.
                if (waitingVeh.TheVehicle.Type == type)
                {
                    WaitList.OrderAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true if the given process is waiting in the queue.
        /// </summary>
        /// <param name="p">The process.</param>
        /// <returns>True if the given process is waiting in the queue.</returns>
        public bool WaitListContains(CProcess p)
        {
            for (int i = 0; i < WaitList.Current; i++)
            {
                // A wrapped entry counts as containing p when its VehicleProcess is p. A bare
                // entry must be p itself.
                if (WaitList[i] is ActivityProcess)
                {
                    if (((ActivityProcess)WaitList[i]).VehicleProcess == p)
                        return true;
                }
                else if (WaitList[i] == p)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the operational status of the location.  Breakdowns/repairs
        /// call this function to set the location to be non-operational or
        /// operational, respectively.
        /// </summary>
        /// <param name="operational">Indicates whether the location shall be operational or not.</param>
        public void SetOperational(bool operational)
        {
            // OperationalStatus counts outstanding breakdowns, so overlapping breakdowns and
            // repairs nest. Only the step to zero, or away from zero, notifies the layout.
            if(operational)
            {
                // Pre-decrement: the location becomes available again only when the last
                // outstanding repair brings the count to 0. Two breakdowns need two repairs.
                if (--OperationalStatus == 0)
                {
                    // A free location is re-ordered so its logic can react to the status change
                    // before the layout is told.
                    if (InternalMode == BaseLocation.InternalModeEnum.Free)
                        olLogic.Order();

                    Simulator.Instance.Layout.DestLocationGotAvailable(this);
                }
            }
            else
            {
                // Post-increment compares the old value, so only the first breakdown (0 to 1)
                // makes the destination unavailable. Later ones just raise the count.
                if (OperationalStatus++ == (byte)0)
                {
                    if (InternalMode == BaseLocation.InternalModeEnum.Free)
                        olLogic.Order();

                    Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                }
            }
        }

        /// <summary>
        /// Returns extra information about a locations WorkStatus
        /// </summary>
        /// <param name="info">The reason for the WorkStatus</param>
        /// <returns>The Id of the resource for the WorkStatus</returns>
        public virtual double GetWorkStatusAndCause(out String info)
        {
            // The base version reports no cause; -1.0 stands for no resource.
            info = null;
            return -1.0;
        }

        /// <summary>
        /// Clears the saved info about the given location as transport destination
        /// </summary>
        /// <param name="loc"></param>
        public void ClearInfoForTransportDestination(MineLocation loc)
        {
            bool destinationRemovedIsCurrent = false;

            if (Destinations != null)
            {
                int indexFound = Destinations.FindIndex(loc.ID);
                if (indexFound >= 0)
                {
                    // Cached search results are dropped so the next destination search runs again
                    // without the removed entries.
                    DestinationsSearchedInfo = null;

                    // The found entry and every entry after it are removed, not just the one for
                    // loc. With five entries and loc at index 2, entries 2, 3 and 4 go.
                    while(Destinations.Count > indexFound)
                    {
                        // Remember whether the current destination was among the removed entries,
                        // so the unavailability handling runs once after the loop.
                        if(TransportDestination == Destinations[indexFound].Destination)
                            destinationRemovedIsCurrent = true;

                        Destinations.RemoveAt(indexFound);
                    }
                    if (destinationRemovedIsCurrent)
                        DestinationHasBecomeUnAvailable(TransportDestination);
                }
            }
            // loc may be the current destination without being in Destinations, or Destinations
            // may be null. It is still released here, but only if the branch above has not already
            // done so.
            if (!destinationRemovedIsCurrent && TransportDestination == loc)
                DestinationHasBecomeUnAvailable(loc);
        }

        /// <summary>
        /// Removes all locks for this location
        /// </summary>
        public void RemoveAllLocksForLocation1()
        {
            LockList.RemoveAllLocks();
        }

        /// <summary>
        /// Fetches the <see cref="VehicleLoad"/>
        /// </summary>
        /// <param name="fullBoxAmount"></param>
        /// <param name="timeout"></param>
        /// <param name="veh"></param>
        /// <param name="actStat"></param>
        /// <param name="onlyCalculation"></param>
        /// <param name="VehicleLoad"></param>
        /// <returns></returns>
        public double LoadOntoVehicle(long fullBoxAmount, double timeout, MineVehicleProcess veh, ActivityStatus actStat, bool onlyCalculation, ref RockInfo VehicleLoad)
        {
            // Total simulated seconds spent on extra time and loading. Callers with
            // onlyCalculation set use this as an estimate without moving any rock.
            double extraLoadTime = 0.0;

            RockInfo vehicleCurrentLoad = null;

            if (LocationData.LocationLoadingParameters != null)
            {
                // In calculation mode no spot is reserved. A dummy status at spot 0 that can start
                // at once is used instead.
                LoadDumpSpotReservationStatus ldsStatus = null;
                if (!onlyCalculation)
                    ldsStatus = ReserveLoadSpot(veh, actStat);
                else
                    ldsStatus = new LoadDumpSpotReservationStatus(0, true);

                // A null reservation means no spot could be had. Nothing is loaded and 0 is
                // returned.
                if (ldsStatus != null)
                {
                    double additionalTime = 0.0;
                    if (LocationData.LocationLoadingParameters.ExtraLoadTime != null)
                        additionalTime = DistributionStatus.GetNextValue(LocationData.LocationLoadingParameters.ExtraLoadTime);

                    // Half of the additional time is spent before the loading, the other half after it
                    additionalTime = additionalTime / 2;

                    // The first half of the extra time is applied here. The second half is applied
                    // after loading, further down, and is added to extraLoadTime again.
                    if (additionalTime > 0)
                    {
                        extraLoadTime += additionalTime;

                        if (!onlyCalculation)
                            veh.Hold(additionalTime);
                    }

                    // The rock is read before any waiting, from the reserved spot.
                    vehicleCurrentLoad = GetRockAtLoc(ldsStatus.LoadSpot);

                    if (!onlyCalculation && !ldsStatus.CanCommenceNow)
                    {
                        bool vehicleContinueToWork = true;
                        double localTimeOut = 0;

                        // localTimeOut is an absolute simulation time: the current time plus the
                        // relative timeout.
                        if (timeout > 0)
                            localTimeOut = Simulator.Instance.CurrentSimulationTime + timeout;

                        // A timeout of -1 keeps the vehicle waiting with no time limit. The loop
                        // also ends once the vehicle may start, or once it must stop working.
                        while (vehicleContinueToWork && !ldsStatus.CanCommenceNow && (timeout == -1 || localTimeOut > Simulator.Instance.CurrentSimulationTime))
                        {
                            // Each wake-up re-checks whether this vehicle is now allowed to load
                            // at the reserved spot.
                            if (LoadSpotStatusInfo[ldsStatus.LoadSpot].CanVehicleCommenceLoading(veh))
                                ldsStatus.CanCommenceNow = true;
                            else
                            {
                                // A spot that has become unavailable, for example through a
                                // breakdown, ends the wait instead of blocking the vehicle
                                // forever.
                                if(!LoadSpotStatusInfo[ldsStatus.LoadSpot].Available)
                                    vehicleContinueToWork = false;
                                else
                                {
                                    // With a positive timeout, a wait object is registered so
                                    // TimeoutForLoadSpotTriggered can wake the vehicle when time
                                    // runs out.
                                    if(timeout>0)
                                        Simulator.Instance.GlobalWaitProcess.AddWaitObject(veh.ID, (uint)WaitIdent.VehicleAtLoadSpot, TimeoutForLoadSpotTriggered, veh, timeout);

                                    // The substate is set to waiting only for the time the vehicle
                                    // is blocked in the wait list, then restored.
                                    veh.ChangeSubState(VehicleSubStateEnum.WaitForLocation);
                                    WaitList.Wait(veh);
                                    veh.ChangeSubState(VehicleSubStateEnum.OperationsRelated);

                                    // A vehicle that was woken but told to stop working leaves the
                                    // loop, and its spot is released below.
                                    if (!veh.CanContinueToWorkNow)
                                    {
                                        vehicleContinueToWork = false;
                                    }
                                }
                            }
                        }

                        if (ldsStatus != null && ldsStatus.CanCommenceNow)
                        {
                            // Unless instant switching is allowed, the configured truck switch
                            // time is spent before loading. It is not counted in extraLoadTime.
                            if (!Simulator.Instance.Settings.TruckSettings.AllowInstantTruckSwitching)
                            {
                                veh.ChangeSubState(VehicleSubStateEnum.WaitForLocation);
                                veh.Hold(Simulator.Instance.Settings.TruckSettings.TimeToSwitchTrucksInSeconds);
                                veh.ChangeSubState(VehicleSubStateEnum.OperationsRelated);
                            }
                        }
                        else if(ldsStatus != null)
                            ReleaseLoadSpot(ldsStatus.LoadSpot, veh);
                    }

                    if (ldsStatus != null && ldsStatus.CanCommenceNow)
                    {
                        // Without a transport destination there is nowhere to send rock, so the
                        // spot is released and nothing is loaded. Calculation mode skips this
                        // check.
                        if (transportDestination != null || onlyCalculation)
                        {
                            long amountToTake = fullBoxAmount;
                            double amountLoadTime = 0.0;

                            if (!onlyCalculation)
                            {
                                // For now, coarse estimate of how much to load for each box
                                amountToTake = (fullBoxAmount * vehicleCurrentLoad.GetFillFactor(false) / 100);
                                if (amountToTake > vehicleCurrentLoad.Amount)
                                    amountToTake = vehicleCurrentLoad.Amount;
                                // FetchAmount returns what was actually taken. That becomes both
                                // the vehicle load and the return through the ref parameter.
                                vehicleCurrentLoad = FetchAmount(amountToTake, ldsStatus.LoadSpot, actStat.LTStatus.TransportAlternative, vehicleCurrentLoad.RockType);
                                VehicleLoad = vehicleCurrentLoad;

                                // In a real run the load speed is sampled from its distribution. A
                                // calculation uses the distribution's main value so estimates stay
                                // repeatable.
                                if (LocationData.LocationLoadingParameters.LoadSpeed != null)
                                    amountLoadTime = DistributionStatus.GetNextValue(LocationData.LocationLoadingParameters.LoadSpeed);
                            }
                            else if (LocationData.LocationLoadingParameters.LoadSpeed != null)
                            {
                                amountLoadTime = LocationData.LocationLoadingParameters.LoadSpeed.MainValue;
                            }

                            // A load speed of zero or less, or none configured, gives no loading
                            // time. The spot is still released so it is not held forever.
                            if (amountLoadTime > 0)
                            {
                                // The load speed is an amount per hour, converted here to seconds.
                                // Example: 800 at 400 per hour gives 2 × 3600 = 7200 seconds.
                                amountLoadTime = amountToTake / amountLoadTime * 3600;

                                if (!onlyCalculation)
                                {
                                    // Utilization is marked busy only for the loading hold, and
                                    // the spot is released before it is marked idle again.
                                    LoadSpotStatusInfo[ldsStatus.LoadSpot].UtilizationData.StartBusy();
                                    veh.Hold(amountLoadTime);
                                    ReleaseLoadSpot(ldsStatus.LoadSpot, null);
                                    LoadSpotStatusInfo[ldsStatus.LoadSpot].UtilizationData.StartIdle();
                                }
                                extraLoadTime += amountLoadTime;
                            }
                            else
                                if (!onlyCalculation)
                                    ReleaseLoadSpot(ldsStatus.LoadSpot, null);

                            // This is the second half of the extra time, after loading. It is the
                            // same halved value as before, so the full configured extra time is
                            // counted in total.
                            if (additionalTime > 0)
                            {
                                extraLoadTime += additionalTime;

                                if (!onlyCalculation)
                                    veh.Hold(additionalTime);
                            }
                        }
                        else
                            ReleaseLoadSpot(ldsStatus.LoadSpot, null);
                    }
                }
            }
            else
            {
                // Without load-spot parameters there are no spots: -1 stands for the location as a
                // whole, there is no waiting and no time is added.
                vehicleCurrentLoad = GetRockAtLoc(-1);

                long amountToTake = fullBoxAmount;
                if (!onlyCalculation)
                {
                    // For now, coarse estimate of how much to load for each box
                    amountToTake = (fullBoxAmount * vehicleCurrentLoad.GetFillFactor(false) / 100);
                    if (amountToTake > vehicleCurrentLoad.Amount)
                        amountToTake = vehicleCurrentLoad.Amount;

                    vehicleCurrentLoad = FetchAmount(amountToTake, -1, actStat.LTStatus.TransportAlternative, vehicleCurrentLoad.RockType);
                    VehicleLoad = vehicleCurrentLoad;
                }
            }

            return extraLoadTime;
        }

        /// <summary>
        /// Dependent objects are locations that shall be executed based
        /// on the tested location. There are three related parameters for
        /// setting the execution:
        /// 1. TriggerOn sets what event/situation shall trigger the execution of the
        /// dependant location
        /// 2. actionType gives what the dependant location shall do
        /// (e.g. become free etc)
        /// 3.linkedObjectName gives which of the objects in the 
        /// master/slave relation that the test is performed against
        /// 
        /// In the upstream direction (objects evaluating if they can move on upstreams) the only valid option for link
        /// is FreeTrigger.  With this option, the slave object will contain some information regarding what potential master 
        /// triggers it for free. 
        /// 
        /// In the master direction, both DispatchtTest and FreeTest is valid. With DispatchTest, only the vehicle status for
        /// the downstream equaling the information about the object that makes the obtion 
        /// 
        /// Note. The slave will be unaware about which upstream that triggers the search, hence
        /// in the DispatchTest, the master must trigger WaitList removal for all upstreams (since a non-first may have been triggered)
        /// 
        /// </summary>
        /// <param name="obj">The object to add as a slave to this location</param>
        /// <param name="linkedObjectID">The object that equals the master in the relation</param>
        /// <param name="triggerOn">Defines which event that shall trigger the action (ex. depending on the Action
        /// It may be each completion of a vehicle loading/unloading, or when the satisfaction rate goes over 100% for time
        /// searching vs. unloading queues</param>
        /// <param name="linkActionType">The type of action linking that shall be used</param>
        /// <param name="addInfo"></param>
        /// <param name="timeBetweenEventAndAction"></param>
        public void AddDependentSlaveObject(IDependentObject obj, List<Guid> linkedObjectID, TriggerOnEnum triggerOn,
            LinkActionTypeEnum linkActionType, ModifyDependentEnum addInfo, int timeBetweenEventAndAction = -1)
        {
            if (DependentSlaveObjects == null)
                DependentSlaveObjects = new DependentObjectInfoList();

            DependentObjectInfo newInfo = new DependentObjectInfo(obj, false, linkedObjectID, triggerOn, linkActionType, timeBetweenEventAndAction);

            // AddBothWays stores the link and asks the slave to store its side with
            // AddOnOtherObject. That call does not call back, so linking stops after one round
            // trip.
            switch (addInfo)
            {
                case ModifyDependentEnum.AddBothWays:
                    DependentSlaveObjects.Add(newInfo);

                    // TriggerOn collects the distinct trigger kinds of all slaves, so a location
                    // can quickly tell whether an event is of interest.
                    if (TriggerOn == null)
                        TriggerOn = new List<TriggerOnEnum>();
                    if (!TriggerOn.Contains(triggerOn))
                        TriggerOn.Add(triggerOn);

                    ((IDependentSlave)obj).AddDependentMaster(this, linkedObjectID, triggerOn, linkActionType, ModifyDependentEnum.AddOnOtherObject, timeBetweenEventAndAction);
                    break;
                case ModifyDependentEnum.AddOnOtherObject:
                    DependentSlaveObjects.Add(newInfo);

                    if (TriggerOn == null)
                        TriggerOn = new List<TriggerOnEnum>();
                    if (!TriggerOn.Contains(triggerOn))
                        TriggerOn.Add(triggerOn);

                    break;
                // AddThisObject is passed on unchanged to the other object. The Contains check is
                // what stops the two objects from calling each other without end.
                case ModifyDependentEnum.AddThisObject:
                    if (!DependentSlaveObjects.Contains(newInfo))
                    {
                        DependentSlaveObjects.Add(newInfo);

                        if (TriggerOn == null)
                            TriggerOn = new List<TriggerOnEnum>();
                        if (!TriggerOn.Contains(triggerOn))
                            TriggerOn.Add(triggerOn);

                        ((IDependentSlave)obj).AddDependentMaster(this, linkedObjectID, triggerOn, linkActionType, addInfo, timeBetweenEventAndAction);
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds a location as a dependant master object triggered by this location.
        /// The location should trigger the master when it becomes free. The master
        /// object may be a location or anything else.
        /// For a truck being triggered by a connected location, this causes 
        /// the truck to start driving from the location.
        /// </summary>
        /// <param name="master"></param>
        /// <param name="linkedObjectIDs"></param>
        /// <param name="triggerOn"></param>
        /// <param name="linkActionType"></param>
        /// <param name="addInfo">If the method shall add information the other way, from master to slave too.</param>
        /// <param name="timeBetweenEventAndAction"></param>
        public void AddDependentMaster(IDependentObject master, List<Guid> linkedObjectIDs, TriggerOnEnum triggerOn, LinkActionTypeEnum linkActionType, ModifyDependentEnum addInfo, int timeBetweenEventAndAction = -1)
        {
            if (DependentMasterObjects == null)
                DependentMasterObjects = new DependentObjectInfoList();

            DependentObjectInfo newInfo = new DependentObjectInfo(master, true, linkedObjectIDs, triggerOn, linkActionType, timeBetweenEventAndAction);

            switch (addInfo)
            {
                // Same pattern as AddDependentSlaveObject: the other side is asked to store its
                // link with AddOnOtherObject, so there is no call back.
                case ModifyDependentEnum.AddBothWays:
                    DependentMasterObjects.Add(newInfo);
                    ((IDependentMaster)master).AddDependentSlaveObject(this, linkedObjectIDs, triggerOn, linkActionType, ModifyDependentEnum.AddOnOtherObject, timeBetweenEventAndAction);
                    break;
                case ModifyDependentEnum.AddOnOtherObject:
                    DependentMasterObjects.Add(newInfo);
                    break;
                case ModifyDependentEnum.AddThisObject:
                    // The Contains check stops endless mutual calls, because both objects forward
                    // AddThisObject.
                    if (!DependentMasterObjects.Contains(newInfo))
                    {
                        DependentMasterObjects.Add(newInfo);
                        ((IDependentMaster)master).AddDependentSlaveObject(this, linkedObjectIDs, triggerOn, linkActionType, addInfo, timeBetweenEventAndAction);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns spot utilization in number in interval 0.0-1.0, or 0 if no status list is available
        /// </summary>
        /// <param name="spot"></param>
        /// <returns></returns>
        public double GetLoadSpotUtilization(int spot)
        {
            // An index past the end of the list, or a missing list, gives 0.0 rather than an
            // exception.
            if (LoadSpotStatusInfo != null && LoadSpotStatusInfo.Count > spot)
                return LoadSpotStatusInfo[spot].UtilizationData.Utilization;

            return 0.0;
        }

        /// <summary>
        /// Controls where and how much the given vehicle shall dump at the destination.
        /// </summary>
        /// <param name="veh">The vehicle that shall dump its contents.</param>
        /// <param name="ri">Information about the rock to dump.</param>
        /// <param name="dumpTime">Time it shall take to dump something</param>
        /// <param name="timeout"></param>
        /// <param name="onlyCalculation"></param>
        public bool DumpToLocation(MineVehicleProcess veh, RockInfo ri, double dumpTime, double timeout, bool onlyCalculation)
        {
            // As when loading, a calculation uses a dummy spot 0 that can start at once instead of
            // reserving one.
            LoadDumpSpotReservationStatus ldsStatus = null;
            if (!onlyCalculation)
                ldsStatus = ReserveDumpSpot(veh, ri.Amount);
            else
                ldsStatus = new LoadDumpSpotReservationStatus(0, true);

            // firstRun is set only after a wait that did not time out. It keeps the loop going for
            // one more pass to try to dump.
            bool firstRun = false;
            bool dumpCompleted = false;
            double amountLeft = 0.0;

            if (ldsStatus != null)
            {
                double timeoutTemp = 0;
                do
                {
                    firstRun = false;
                    if (ldsStatus.CanCommenceNow)
                    {
                        // The space left is read before this load is added to the reservation.
                        // With unlimited capacity it stays 0.
                        if (!LocationData.UnlimitedCapacity)
                            amountLeft = FreeAmount - DumpAmountReserved;

                        // The amount is reserved so other vehicles arriving during the dump hold
                        // see less free space. It is released once the rock has been added.
                        if (!onlyCalculation)
                            DumpAmountReserved += ri.Amount;

                        double totalDumpTime = 0.0;
                        if (!onlyCalculation)
                        {
                            if(dumpTime > 0)
                                veh.Hold(dumpTime);

                            // The rock is added only after the dump hold, so the location holds it
                            // from the end of the hold.
                            AddRock(ri, 1);
                            DumpAmountReserved -= ri.Amount;

                            totalDumpTime = this.GetTotalDumpTime(dumpTime, ri.Amount, amountLeft);
                            // GetTotalDumpTime may give more than dumpTime, for example when the
                            // location is nearly full. The extra part is spent on
                            // DumpSpotFullResource, and a timeout wait is registered only if one
                            // is not already pending.
                            if (totalDumpTime > dumpTime)
                            {
                                if (timeout > 0 && !Simulator.Instance.GlobalWaitProcess.IsObjectWaiting(veh.ID, (uint)WaitIdent.VehicleAtDumpSpot))
                                {
                                    Simulator.Instance.GlobalWaitProcess.AddWaitObject(veh.ID, (uint)WaitIdent.VehicleAtDumpSpot, TimeoutForLoadSpotTriggered, veh, timeout);

                                    timeoutTemp = Simulator.Instance.CurrentSimulationTime + timeout;
                                }

                                veh.ChangeSubState(VehicleSubStateEnum.DumpRelated);
                                DumpSpotFullResource.Use(veh, totalDumpTime - dumpTime);
                                veh.ChangeSubState(VehicleSubStateEnum.OperationsRelated);
                            }
                            // ldsStatus is cleared after release so that the release after the
                            // loop does not run a second time.
                            ReleaseDumpSpot(ldsStatus.LoadSpot, null);
                            ldsStatus = null;
                            dumpCompleted = true;
                        }
                    }
                    else if (timeout != 0)
                    {
                        if (timeout > 0)
                        {
                            Simulator.Instance.GlobalWaitProcess.AddWaitObject(veh.ID, (uint)WaitIdent.VehicleAtDumpSpot, TimeoutForLoadSpotTriggered, veh, timeout);

                            timeoutTemp = Simulator.Instance.CurrentSimulationTime + timeout;
                        }

                        veh.ChangeSubState(VehicleSubStateEnum.WaitForLocation);
                        WaitList.Wait(veh);
                        veh.ChangeSubState(VehicleSubStateEnum.OperationsRelated);

                        // Still got empty slot...?
                        if (DumpSpotStatusInfo[ldsStatus.LoadSpot].CanVehicleCommenceLoading(veh))
                            ldsStatus.CanCommenceNow = true;

                        // Timeout has happened?
                        if (timeout > 0 && Simulator.Instance.CurrentSimulationTime >= timeoutTemp)
                        {
                            AddRock(ri, 1);
                            DumpAmountReserved -= ri.Amount;
                        }
                        else
                            firstRun = true;

                        // The timeout is cleared so that a later pass cannot wait a second time. A
                        // second pass that still cannot start falls out of the loop.
                        timeout = 0;
                    }
                } while (firstRun);

                // Any reservation still held here belongs to a vehicle that did not dump, so it is
                // released with the vehicle passed in.
                if (ldsStatus != null)
                    ReleaseDumpSpot(ldsStatus.LoadSpot, veh);
            }

            return dumpCompleted;
        }

        /// <summary>
        /// Lets the veh start waiting for pre-check activity to end.
        /// This is typically used for loaders that need their destinations precheck-
        /// ed before loading begins. Another situation is where an Excavator with Dump Adjusting
        /// is the downstream location, and a vehicle is ready to unload.
        /// </summary>
        /// <param name="veh"></param>
        /// <returns></returns>
        public bool StartWaitForPrecheckActivity(MineVehicleProcess veh)
        {
            if(WaitForPrecheckActivity==null)
                WaitForPrecheckActivity = new COrderList();

            // The state before waiting is saved so it can be restored if the vehicle moves
            // straight on to loading or dumping.
            var objPrevState = veh.State;
            veh.ChangeState(ObjectStateEnum.WaitForLocationPrecheck);
            WaitForPrecheckActivity.Wait(veh);

            // The precheck activity is put on the work list only when it is not the current
            // activity. This is what ends the wait.
            if (PrecheckConfigurationInWorkList != null && PrecheckConfigurationInWorkList.Activity != currentActivityStatus)
                Simulator.Instance.Works.AddLocation(this, PrecheckConfigurationInWorkList.Activity, PrecheckConfigurationInWorkList.Round, false, true, false);

            // After the wait, the vehicle's next state decides the result. Loading or dumping
            // restores the old state, queuing counts as success, and anything else returns false.
            var objTest = veh.GetNextState(false);

            if (objTest == ObjectStateEnum.LoadStarted || objTest == ObjectStateEnum.DumpStarted)
                veh.ChangeState(objPrevState);
            else if (objTest != ObjectStateEnum.InQueue)
                return false;

            return true;
        }

        /// <summary>
        /// Used to provoke the configured precheck-locations to go into the queuing
        /// </summary>
        /// <param name="locInfo"></param>
        public void CheckAndAddPrecheckLocationToWorkList(WorkLocationInfo locInfo)
        {
            // Only reservation-only entries are added. The flag is true when the precheck activity
            // differs from the current one.
            if(locInfo.ReservationOnly)
                Simulator.Instance.Works.AddLocation(this, locInfo.Activity, locInfo.Round, false, (locInfo.Activity != currentActivityStatus), false);
        }

        /// <summary>
        /// Ends precheck an reorders again
        /// </summary>
        /// <param name="veh"></param>
        public void EndWaitForPrecheckActivity(MineVehicleProcess veh)
        {
            // The given vehicle is released first. The check below may then release every other
            // waiting vehicle.
            WaitForPrecheckActivity.Order(veh);

            // Special case, Lectra-Haul Wheelloader precheck configuration for Idle Status
            if (WaitForPrecheckActivity.Current > 0 && PrecheckConfigurationInWorkList.Activity.MasterVehiclesNeeded > 0 && PrecheckConfigurationInWorkList.Activity.SlaveVehiclesNeeded > 0 &&
                (PrecheckConfigurationInWorkList.Activity.SlaveVehiclesWorking - (veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Slave ? 0 : 1) == 0 ||
                PrecheckConfigurationInWorkList.Activity.MasterVehiclesWorking - (veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Master ? 0 : 1) == 0))
                    WaitForPrecheckActivity.OrderAll();
        }

        /// <summary>
        /// Ends the wait for the precheck activity. This can be necessary if some locking has taken place
        /// at the location without the vehicles originally waiting
        /// </summary>
        public void EndWaitForPrecheckActivity()
        {
            // Vehicles are released only if the locks were not removed together with the location.
            if(!LockList.LockedAndRemoved)
                WaitForPrecheckActivity.OrderAll();
        }

        // \copydoc ISimulationLocationForPlugin::SetTransportDestination()
        /// <param name="actStat"></param>
        /// <param name="rock"></param>
        /// <param name="onlyThis"></param>
        /// <returns></returns>
        public bool SetTransportDestination(ActivityStatus actStat, RockInfo rock, MineLocation onlyThis)
        {
            // The search is skipped when no layout event has happened since the last check,
            // because the result could not differ.
            if (LocationData != null && !LocationData.AllowLoadingFromThis || Simulator.Instance.Layout.LastEvents.LatestEventTime < LastTimeCheckedForTransport)
                return false;

            // The check time is recorded before searching, so that events during the search still
            // trigger a later check.
            LastTimeCheckedForTransport = Simulator.Instance.CurrentSimulationTime;

            if (LocationData != null && !LocationData.AllowLoadingFromThis)
                return false;

            DestinationInfoList testedDestinations = null;

            bool changeVsOldTransportDest = false;
            bool onlyShaftCanAccept = true;
            // A development location in a shaft section clears onlyShaftCanAccept, which widens
            // the destinations the search accepts.
            if (Type == LocationTypeEnum.Development && ((DevelopmentLocation)this).ThisSection.Type == MineSection.SectionTypeEnum.Shaft)
                onlyShaftCanAccept = false;

            FoundDestinationInfo fdi = null;
            List<TransportEvent> queuedTransportEvents = null;

            bool destinationFound = false;

            // Saved destinations are tried first. A usable hit avoids a full search, and transport
            // events found on the way are queued for logging.
            fdi = CheckSavedDestionations(rock, onlyThis, out queuedTransportEvents);
            if (fdi != null && fdi.TransportAlternative >= 0)
            {
                if(TransportDestination == null || fdi.Destination.ID != TransportDestination.ID)
                    changeVsOldTransportDest = true;

                destinationFound = actStat.SetTransportLoc(this, rock, fdi.TransportAlternative, fdi.Destination);

                if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.NoDebug && Simulator.Instance.CurrentSimulationTime >= Simulator.SimulationDebugStartTime && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.TransportDestinationAssignment) != 0 &&
                     Simulator.DebugFilters.ShallDebugLocation(this) && TransportDestination != fdi.Destination)
                    Simulator._logger.InfoFormat("Time:{0}. Loc {1} dest: {2}. Changed through fdi for rock {3}. Change flag:{4}", Simulator.Instance.CurrentSimulationTime, Name, TransportDestination == null ? "null" : TransportDestination.Name, rock.RockType, changeVsOldTransportDest);
            }
            else
            {
                // A full search is skipped when this rock type was already tested and found to
                // have no destination.
                if (DestinationsSearchedInfo == null || DestinationsSearchedInfo.GetState(rock.RockType, 0) != DestinationInfo.StateEnum.TestedAndNotOK)
                {
                    if (fdi != null)
                    {
                        // A saved entry that is known but has no alternative narrows the search to
                        // that destination. An impossible one ends the search.
                        if (fdi.DestinationPossible)
                            onlyThis = fdi.Destination;
                        else
                            return false;
                    }

                    // A fresh search treats any found destination as a change.
                    destinationFound = changeVsOldTransportDest = actStat.SetTransportLoc(rock, this, onlyThis, onlyShaftCanAccept, out testedDestinations);

                    if (testedDestinations != null)
                    {
                        ProcessTestedDestinations(testedDestinations, rock.RockType);
                    }
                    // Merely saved for optimisation when searching for the destination. No need to search for same 
                    // target if we have tried a location before
                    else if (!changeVsOldTransportDest && fdi == null && onlyThis != null && Destinations != null)
                    {
                        double largestDist = Destinations.GetLongestKnownDistance();

                        if (Destinations.Find(onlyThis.id) == null)
                            Destinations.Add(new DestinationInfo(onlyThis, rock.RockType, 0, largestDist));
                    }
                    if (fdi != null && !changeVsOldTransportDest && TransportDestination!=null)
                    {
                        // A saved hit that did not change anything is checked again. If the
                        // current destination is missing from the tested results, the destination
                        // is set again with the current alternative.
                        if (testedDestinations == null || testedDestinations.FindWithKnownDistance(TransportDestination.ID) == null)
                        {
                            changeVsOldTransportDest = true;
                            destinationFound = actStat.SetTransportLoc(this, rock, actStat.CurrentTransportAlternative, null);
                        }
                    }
                }
            }

            if (changeVsOldTransportDest)
            {                
                // The alternative and destination are read back from the activity status, because
                // SetTransportLoc may have picked something other than fdi.
                int atIndex = actStat.CurrentTransportAlternative;
                MineLocation atDest = actStat.GetTransportLoc();

                // Due to that we are dealing with activities that take place only occasionally, i.e. maintenance and
                // a miner is the sole destination, the miner will not typically be regarded as "available" in the sense
                // that it has both an alternative and a valid destination from which it can load, and will thus
                // not be put into the Works list below.
                if (TransportDestination == null && atDest != null && InWorkList[currentActivityStatus.Index] > 0 && currentActivityStatus.TheActivity.Type == ActivityTypeEnum.Maintenance && olLogic.Current == 0)
                    Simulator.Instance.Works.RemoveLocation(this, currentActivityStatus);

                // The destination is set only after the maintenance check above, which relies on
                // TransportDestination still holding its old value.
                TransportDestination = atDest;

                if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation)
                {
                    TransportEvent newTe = null;

                    // All transport events must be logged if a new destination is found
                    if (transportDestination != null)
                    {
                        if (lastGoodTransportDestination != null)
                        {
                            // The event for the last good destination is logged in its own place
                            // before the event for the new destination, so the log keeps the order
                            // of events.
                            int newEventInList = queuedTransportEvents.FindIndex(t => t.DestinationId == lastGoodTransportDestination.id);
                            if (newEventInList >= 0)
                            {
                                TransportEvents.Add(queuedTransportEvents[newEventInList]);
                                queuedTransportEvents.RemoveAt(newEventInList);
                            }
                        }
                        newTe = new TransportEvent(Simulator.Instance.CurrentSimulationTime, TransportDestination.id, TransportDestinationStatus.NewDestination);
                        TransportEvents.Add(newTe);
                        lastGoodTransportDestination = transportDestination;
                    }
                    else
                    {
                        if (testedDestinations != null)
                        {
                            if (queuedTransportEvents == null)
                                queuedTransportEvents = new List<TransportEvent>();

                            for (int i = 0; i < testedDestinations.Count; i++)
                            {
                                // Only failed outcomes that are not yet queued are recorded, one
                                // per destination. They stay queued until a destination is found
                                // or the queue is flushed below.
                                if (queuedTransportEvents.FirstOrDefault(t => t.DestinationId == testedDestinations[i].Destination.id) == null && testedDestinations[i].TransportStatus != TransportDestinationStatus.Success && testedDestinations[i].TransportStatus != TransportDestinationStatus.NewDestination)
                                {
                                    newTe = new TransportEvent(Simulator.Instance.CurrentSimulationTime, testedDestinations[i].Destination.id, testedDestinations[i].TransportStatus == TransportDestinationStatus.Success ? TransportDestinationStatus.NewDestination : testedDestinations[i].TransportStatus);
                                    queuedTransportEvents.Add(newTe);
                                }
                            }
                        }

                        // There may still be transport events queued. This is the case if a destination is found but was not the last found destination (now all events will be logges as time did not elapse)
                        if (queuedTransportEvents != null && lastGoodTransportDestination != null)
                        {
                            int newEventInList = queuedTransportEvents.FindIndex(t => t.DestinationId == lastGoodTransportDestination.id);
                            if (newEventInList >= 0)
                            {
                                TransportEvents.Add(queuedTransportEvents[newEventInList]);
                                queuedTransportEvents.RemoveAt(newEventInList);
                            }
                            lastGoodTransportDestination = null;
                        }

                        if (queuedTransportEvents != null && queuedTransportEvents.Count > 0)
                        {
                            foreach (TransportEvent te in queuedTransportEvents)
                            {
                                TransportEvents.Add(te);
                            }
                        }
                    }
                }


                if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.NoDebug && Simulator.Instance.CurrentSimulationTime >= Simulator.SimulationDebugStartTime &&
                    (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.TransportDestinationAssignment) != 0 && Simulator.DebugFilters.ShallDebugLocation(this))
                    Simulator._logger.InfoFormat("Time:{0}. Loc {1} dest: {2}", Simulator.Instance.CurrentSimulationTime, Name, TransportDestination == null ? "null" : TransportDestination.Name);

                if (TransportDestination == null && currentActivityStatus == actStat)
                    TransportDestinationLost = true;

                // Internal vehicles may need slave vehicles to carry the rock; the number needed is calculated
                // here and stored for the activity.
                if (atIndex >= 0)
                {
                    // Slave vehicles are counted only when the rock is not carried by an outside
                    // object.
                    TransportMethodEnum method = actStat.TheActivity.LTInfo[atIndex, rock.RockType].TransportMethod;
                    if (method != TransportMethodEnum.OutSideObject)
                    {
                        int nr = 0;
                        if (fdi!=null && fdi.TransportAlternative >= 0)
                            nr = fdi.SlaveVehiclesNeeded;

                        // If we acquired the needed info via FoundDestinationInfo, it has already been calculated
                        if (nr == 0 && TransportDestination != null)
                        {
                            // The count is computed only when fdi had no count. A non-zero result
                            // is saved in Destinations so the next saved-destination hit can reuse
                            // it.
                            nr = Simulator.Instance.GetSlaveVehicleNeeds(this, atIndex, actStat, rock.FillFactors, rock);

                            // Save the required number in situation FoundDestinationInfo is used the next time
                            if (Destinations != null && nr != 0)
                                Destinations.SetVehicleNeeds(TransportDestination, atIndex, rock, nr);

                            if(LoadSpotStatusInfo!=null)
                            {
                                LoadSpotStatusInfo.SetVehicleNeeds(atIndex, rock.RockType, nr);

                                // The count is per spot and is scaled by the spots available.
                                // Example: 2 per spot with 3 spots gives 6.
                                if (LoadSpotStatusInfo != null && LoadSpotStatusInfo.AvailableLoadSpots > 1)
                                    nr *= LoadSpotStatusInfo.AvailableLoadSpots;
                            }

                            actStat.SetSlaveVehiclesNeeded(atIndex, nr, rock);
                        }
                        else
                        {
                            if (LoadSpotStatusInfo != null)
                            {
                                LoadSpotStatusInfo.SetVehicleNeeds(atIndex, rock.RockType, nr);

                                if (LoadSpotStatusInfo != null && LoadSpotStatusInfo.AvailableLoadSpots > 1)
                                    nr *= LoadSpotStatusInfo.AvailableLoadSpots;
                            }

                            actStat.SetSlaveVehiclesNeeded(atIndex, nr, rock);
                        }
                    }
                }

                if (TransportDestination == null)
                {
                    if (DestinationsSearchedInfo == null)
                    {
                        DestinationInfo dinfo = new DestinationInfo(rock.RockType, 0);
                        // A new record is created with state 1, while an existing record is
                        // updated with state 0.
                        dinfo.SetState(rock.RockType, 1, DestinationInfo.StateEnum.TestedAndNotOK);
                        DestinationsSearchedInfo = dinfo;
                    }
                    else
                        DestinationsSearchedInfo.SetState(rock.RockType, 0, DestinationInfo.StateEnum.TestedAndNotOK);

                    // The location is done, go into free state again, if we have not found a new transport place... The order
                    // is important if location is done at the same "time" that this function is called...
                    if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.Maintenance)
                    {
                        if (InternalMode == BaseLocation.InternalModeEnum.Free)
                            olLogic.Order();
                        // Loader often gets stuck in Work when no transport area or similar is available
                        else if (InternalMode == InternalModeEnum.Work && currentActivityStatus.TheActivity.AreVehiclesNeeded && currentActivityStatus.TimeStarted == -1)
                            olLogic.Order();

                        // If the activity is still in the work-list, make sure it is removed, since we won't find any transport destinations now
                        if (InWorkList[currentActivityStatus.Index] > 0 && currentActivityStatus.VehiclesWorking == 0)
                        {
                            Simulator.Instance.Works.RemoveLocation(this, currentActivityStatus);
                        }
                    }
                    // Parallel activity in the three activities?
                    else
                    {
                        // For non-maintenance activities a parallel loading activity is aborted,
                        // because its rock now has no destination.
                        if (ActivityCycleStatus.LoadingAndTransportActivity.ParallelInfo != null)
                            ActivityCycleStatus.LoadingAndTransportActivity.ParallelInfo.Vehicle.AbortParallelActivity(ActivityCycleStatus.LoadingAndTransportActivity, false);
                    }
                }
                else
                    DestinationsSearchedInfo = null;
            }

            LastTransportRockType = rock.RockType;

            // The work ID is recalculated whenever the destination changed or was set, even when
            // it stayed the same.
            if (changeVsOldTransportDest || destinationFound)
                RecalculateWorkId();

            return changeVsOldTransportDest;
        }

        /// <summary>
        /// Sets the next controller state of the location. The base implementation does nothing and returns false.
        /// </summary>
        /// <returns></returns>
        public virtual bool SetNextControllerState()
        {
            return false;
        }

        /// <summary>
        /// Gets if any vehicle is waiting any processes to be finished at this location before it can continue
        /// </summary>
        public bool IsAnyoneWaitingForPrecheckActivity
        {
            get { return WaitForPrecheckActivity != null && WaitForPrecheckActivity.Current > 0; }
        }

        /// <summary>
        /// Find if it is an automatic outgoing flow, no onmidirectional pumps, cranes etc.
        /// </summary>
        protected bool IsInAutomaticOutgoingFlowOnly
        {
            // Automatic outgoing flow only when a transfer status exists, and the destination is
            // either missing or supports automatic receiving.
            get { return AutomaticTransferStatus!=null && (transportDestination == null || TransportDestination.AutomaticReceiveSupport); }
        }

        /// <summary>
        /// This internal mode only applies when the flow is automatic, i.e. if it's registered as the sender in the configuration of a simple resource
        /// Other locations must be blocking in their InternalMode, and therefore always use Work when they have people being at the location. When
        /// they do not have nearby locations, they use other means of "waking up" themselves...
        /// </summary>
        protected InternalModeEnum AutomaticFlowInternalMode
        {
            get
            {
                // With no destination or zero outgoing speed, automatic flow reports loading
                // halted rather than work.
                if (transportDestination == null || AutomaticTransferStatus.CurrentOutgoingSpeedKilosPerHour == 0)
                    return BaseLocation.InternalModeEnum.LoadingHalted;

                return BaseLocation.InternalModeEnum.Work;
            }
        }
    }
}
