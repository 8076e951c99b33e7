using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;
using System.Linq;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// structure used to pass driven distance and time from one method to another
    /// </summary>
    public struct TravelResult
    {
        public double TravelTime; // in seconds
        public double TravelDistance; // in meters

        public TravelResult(double time, double distance)
        {
            TravelTime = time;
            TravelDistance = distance;
        }
    }

    /// <summary>
    /// Information list used for locking vehicles at a location
    /// </summary>
    public class LockedVehicleAndCapacityInfoList : List<LockedVehicleAndCapacityInfo>
    {
        /// <summary>
        /// returns if the location has veicle with locks
        /// </summary>
        public bool HasLocks
        {
            get { return Count > 0; }
        }
        /// <summary>
        /// locks a slave and master vehicle
        /// </summary>
        /// <param name="askingVehicle">vehicle which requests the locking</param>
        /// <param name="loc">location to check for vehicles</param>
        /// <param name="actStat">active activity the vehicle that requests the locking works on, used to check if we are loading a vehicle</param>
        /// <param name="requestedCapacity">capacity that needs to be reserved - may be -1 if the available fill factor should be taken instead</param>
        public LockedVehicleAndCapacityInfo LockVehicle(MineVehicleProcess askingVehicle, MineLocation loc, ActivityStatus actStat, long requestedCapacity)
        {
            // A vehicle whose master type is Truck is a loader here, so it looks for a
            // Loader-master partner. Any other vehicle looks for a Truck-master partner.
            ObjectTypeEnum neededReserveType = askingVehicle.TheVehicle.MasterVehicle == ObjectTypeEnum.Truck ? ObjectTypeEnum.Loader : ObjectTypeEnum.Truck;
            bool needsFullsTrucks = true;
            MineVehicleProcess veh = null;
            MineVehicleProcess masterVeh = null; // truck
            if (actStat.TheActivity.Type == ActivityTypeEnum.Load)
            {
                // A negative transport alternative means no loading transport info has been chosen
                // yet, so no pair can be locked.
                if (actStat.CurrentTransportAlternative < 0)
                    return null;
                // Only in UnlayedAmountMarginSwitch mode are loaders that already hold a lock
                // skipped, so a loader can serve one truck at a time. In other modes a locked
                // loader can still be paired again.
                needsFullsTrucks = actStat.CurrentLoadingTransportInfo.LoaderToTruckWorkMode == LoaderToTruckWorkModeEnum.UnlayedAmountMarginSwitch;
            }
            long reservedVolume = 0;
            for (int i = 0; i < loc.WaitList.Current; i++)
            {
                veh = (MineVehicleProcess)loc.WaitList[i];
                if (veh.TheVehicle.MasterVehicle == neededReserveType)
                {
                    // A truck that already has a lock is never paired a second time.
                    if (neededReserveType == ObjectTypeEnum.Truck && veh.VehicleLocks.HasLocks)
                        continue;
                    if (neededReserveType == ObjectTypeEnum.Loader && needsFullsTrucks && veh.VehicleLocks.HasLocks)
                        continue;
                    // Whichever vehicle asks, masterVeh ends up as the truck side and veh as the
                    // loader side. The capacity casts below depend on this ordering.
                    if (neededReserveType == ObjectTypeEnum.Truck)
                        masterVeh = askingVehicle; // this vehicle is a loader and can serve as master
                    else
                    {
                        masterVeh = veh; // set the needed master from loader
                        // From here on veh holds the asking vehicle, so the lock is added to the
                        // asker, and the stop-if-traveling check below applies to the asker as
                        // well.
                        veh = askingVehicle; // swap the master/slave reference - as we need this case to find an apropriate truck
                    }
                    #region capacity calculations
                    if (actStat.TheActivity.Type == ActivityTypeEnum.Load)
                    {
                        // Without rock properties the fill factor defaults to 100.
                        int fillFactor = loc.RockProperty != null ? loc.RockProperty.GetFillFactor(false) : 100;
                        if (askingVehicle == masterVeh)
                        {
                            // only if means this vehicle is the one pulling and thus the reserved volume should change
                            // if the activity was the reverse, it means that this loader now should load and this truck is the next waiting for some one to serve
                            // - no need to change the request then the loop would break eaither way
                            if (((ILoaderVehicle)veh).CurrentAmount > 0)
                            {
                                // we know how much the loader has, lets check how much the truck can take
                                reservedVolume = ((ITruckVehicle)masterVeh).GetLoadAmountLeft(fillFactor, true);
                                // Worked numbers: if the truck has room for 30 and the loader
                                // holds 50, the request becomes 30. If the truck has room for 80,
                                // the loader holds 50 and 60 was requested, the request becomes
                                // 50. If 40 was requested, it stays 40.
                                if (reservedVolume < ((ILoaderVehicle)veh).CurrentAmount)
                                {
                                    requestedCapacity = reservedVolume;
                                }
                                else if (((ILoaderVehicle)veh).CurrentAmount < requestedCapacity)
                                {
                                    // too much load has been requested
                                    // -> take what is left in the loader
                                    requestedCapacity = ((ILoaderVehicle)veh).CurrentAmount;
                                }
                                // else no need to change - the request is smaller than what the trcuk can take and should be in the loader at least that much left
                            }
                        }
                        else
                        {
                            // different truck - get how much this truck can take
                            reservedVolume = ((ITruckVehicle)masterVeh).GetLoadAmountLeft(fillFactor, true);
                            // A full truck ends the whole search with no lock, not just this
                            // candidate.
                            if (reservedVolume <= 0)
                                return null; // no reason to search more since the truck has no place to load
                            // if asking for -1 -> means we are ok with what we get
                            // if we are asking more than we have space - correct the request
                            if (requestedCapacity == -1 || reservedVolume < requestedCapacity)
                                requestedCapacity = reservedVolume;

                        }

                    }
                    #endregion capacity calculations
                    // The master and the partner vehicle are placed into the constructor's
                    // parameters in that order. Math.Min of a value with itself is just
                    // requestedCapacity, which may still be -1 if no load activity adjusted it.
                    LockedVehicleAndCapacityInfo info = new LockedVehicleAndCapacityInfo(askingVehicle == masterVeh ? veh : askingVehicle, masterVeh, Math.Min(requestedCapacity, requestedCapacity));
                    // The same info object is shared by both vehicles' lock lists, which lets
                    // UnlockVehicle remove it from both by reference.
                    masterVeh.VehicleLocks.Add(info);
                    veh.VehicleLocks.Add(info);

                    // make sure to stop the other vehicle
                    if (veh.SubState == VehicleSubStateEnum.Traveling) veh.ChangeSubState(VehicleSubStateEnum.StoppedAtLocation);
                    // Only the first matching vehicle in wait-list order gets locked.
                    return info;
                }
            }
            return null;
        }
        /// <summary>
        /// unlocks a pair of a truck and loader
        /// </summary>
        public void UnlockVehicle(LockedVehicleAndCapacityInfo li)
        {
            li.MasterVehicle.VehicleLocks.Remove(li);
            li.SlaveVehicle.VehicleLocks.Remove(li);
        }
        /// <summary>
        /// unlocks all pairs of truck-loader
        /// </summary>
        public void UnlockAllVehicles()
        {
            // Each UnlockVehicle call removes the entry at the current index from this list, so
            // the index is stepped back to read the next entry, which has shifted into the same
            // slot. The loop ends once the list is empty.
            for (int i = 0; i < this.Count; i++)
            {
                // The list is only drained if it belongs to the master or slave vehicle stored in
                // each entry. If an entry points to neither owner, it is not removed and the loop
                // revisits the same index without ending.
                UnlockVehicle(this[i--]);
            }
        }
        /// <summary>
        /// sums up all reserved capacity
        /// </summary>
        public long ReservedAmount
        {
            get
            {
                // The sum can be negative if any entry kept a requested capacity of -1.
                return this.Sum(o => o.ReservedCapacity);
            }
        }
    }
    /// <summary>
    /// cntains a pair of a truck and a loader
    /// </summary>
    public class LockedVehicleAndCapacityInfo
    {
        /// <summary>
        /// contains a slave vehicle of a pair
        /// </summary>
        public MineVehicleProcess SlaveVehicle;
        /// <summary>
        /// contains a master vehicle of a pair
        /// </summary>
        public MineVehicleProcess MasterVehicle;
        /// <summary>
        /// contains the capacity that is reserved for the activity with the locked vehicle info
        /// </summary>
        public long ReservedCapacity;

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="slaveVehicle">slave vehicle</param>
        /// <param name="masterVehicle">master vehicle</param>
        /// <param name="capacity">capacity that should be reserved</param>        
        public LockedVehicleAndCapacityInfo(MineVehicleProcess slaveVehicle,MineVehicleProcess masterVehicle, long capacity)
        {
            SlaveVehicle = slaveVehicle;
            MasterVehicle = masterVehicle;
            ReservedCapacity = capacity;
        }
    }
    /// <summary>
    /// status class to handle the automatic transfer of amounts between locations
    /// </summary>
    public class AutomaticTransferStatus
    {
        /// <summary>
        /// types of events logged in to the waiting list
        /// </summary>
        public enum EventTypeEnum
        {
            /// <summary>
            /// nothing to do
            /// </summary>
            None,
            /// <summary>
            /// the process is full on the current location
            /// </summary>
            Full, 
            /// <summary>
            /// the source is empty
            /// </summary>
            Empty,
            /// <summary>
            /// the process has more transfer speed then the source can produce
            /// </summary>
            FreeSpace
        }
        /// <summary>
        /// current rock type that is incoming
        /// </summary>
        public RockTypeEnum CurrentIncomingRockType { get; private set; }
        /// <summary>
        /// incoming speed of tons per hour
        /// </summary>
        public long IncomingFlowKilosPerHour
        {
            get
            {
                if (AutomaticEmptySources != null)
                {
                    if (AutomaticEmptySources == null || AutomaticEmptySources.Count == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        // Aggregate is only reached with at least one source, which it needs,
                        // since Aggregate throws on an empty sequence.
                        return AutomaticEmptySources.Select(o => o.CurrentIncomingSpeedKilosPerHour).Aggregate((a, b) => a + b);
                    }
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// total flow as combinatons of outgoing and incoming speed
        /// </summary>
        public long TotalFlow
        {
            // Positive means the location is filling, negative means it is emptying, both in kilos
            // per hour.
            get { return IncomingFlowKilosPerHour - CurrentOutgoingSpeedKilosPerHour; }
        }
        /// <summary>
        /// current outgoing rock type
        /// </summary>
        public RockTypeEnum CurrentOutgoingRockType { get; private set; }
        /// <summary>
        /// current outgoing speed
        /// </summary>
        public long CurrentOutgoingSpeedKilosPerHour { get; private set; }
        /// <summary>
        /// rock that is flowing in
        /// </summary>
        private RockTypeEnum IncomingRockType
        {
            get
            {
                if (AutomaticEmptySources != null && AutomaticEmptySources.Count > 0)
                {
                    return AutomaticEmptySources[0].Rockype;
                }
                else
                {
                    // An out-of-range enum value marks "no incoming source". Callers must not
                    // treat it as a real rock type.
                    return (RockTypeEnum)(-1);
                }
            }
        }
        /// <summary>
        /// event delegate to notify the wait list process
        /// </summary>        
        public delegate void AutomaticFlowEventDelegate(EventTypeEnum type);
        /// <summary>
        /// event that is invoked for automatic flow changess
        /// </summary>
        private event AutomaticFlowEventDelegate AutomaticFlowEvent;
        /// <summary>
        /// whether to auto adjust outflow caused by the flow in
        /// false if a non isntant flow out is set and flow should not be adjusted
        /// true if incoming flow should be equalized with outgoing flow
        /// </summary>
        public bool AutoAdoptFlow;
        /// <summary>
        /// Sum of all maximum flows from all SendAutomaticFills
        /// </summary>
        public long MaximumOutgoingSpeedKilosPerHour = 0;
        /// <summary>
        /// time since last amount update occurred
        /// </summary>        
        public double TimeLastAmountUpate = 0;
        /// <summary>
        /// time is invalid if the process is not waiting for another location to determine the event
        /// ,e.g. the process has full speed or automatic adopt is false for non instant flow
        /// </summary>
        public double NextEventTime = 0;
        /// <summary>
        /// gets the type of the next event
        /// </summary>
        public EventTypeEnum NextEventType = EventTypeEnum.None;

        #region Source information internal structure
        /// <summary>
        /// entity that contains source information, e.g. rock type and speed for one source
        /// </summary>
        private class SourceInformation
        {
            /// <summary>
            /// location information needed for calculation of distance travelled (is it further away .. not yet used in the baseline)
            /// </summary>
            public MineLocation SourceLocation;
            /// <summary>
            /// incoming rock type from this source
            /// </summary>
            public RockTypeEnum Rockype;
            /// <summary>
            /// source incoming speed of this source
            /// </summary>
            public long CurrentIncomingSpeedKilosPerHour;
            /// <summary>
            /// remaining amount since the last transfer - will always be < 1 and will be added the next time CalculateAmount is called
            /// </summary>
            double remainingAmount = 0;

            /// <summary>
            /// default constructor
            /// </summary>
            /// <param name="loc">location of the source</param>
            /// <param name="rockType">rock type from the source</param>
            /// <param name="incomingSpeed">incoming speed from the source</param>
            public SourceInformation(MineLocation loc, RockTypeEnum rockType, long incomingSpeed)
            {
                SourceLocation = loc;
                Rockype = rockType;
                CurrentIncomingSpeedKilosPerHour = incomingSpeed;
            }
            /// <summary>
            /// gets the transferred amount since last update - will always be in kilos, meaning an int value
            /// </summary>
            /// <param name="lastUpdate">time since last update</param>
            /// <returns>amount transferred since last update</returns>
            public long GetTransferredAmountSinceLastCheck(double lastUpdate)
            {
                // Simulation time is in seconds. For example, 1800 s at 2000 kg/h gives 1000 kg.
                double timeSpan = (Simulator.Instance.CurrentSimulationTime - lastUpdate) / (60.0 * 60.0); // now and previous time in hours
                double amountBeforeCheck = timeSpan * CurrentIncomingSpeedKilosPerHour;
                amountBeforeCheck += remainingAmount;
                // Rounding to two decimals keeps tiny floating-point leftovers such as 0.004 from
                // counting as a transfer.
                if (Math.Round(amountBeforeCheck, 2) > 0)
                {
                    // The cast truncates, so 12.7 kg is returned as 12. The fraction is only
                    // carried over when the returned amount does not exceed the previous
                    // remainder.
                    long ret = (long)Math.Round(amountBeforeCheck, 2);
                    // if the amount of the outgoing flow given to dest has moved to the next kilo increase the stored ammount
                    if (ret > remainingAmount)
                    {
                        remainingAmount = 0;
                    }
                    else
                    {
                        // Keeps only the fractional kilo, for example 0.7 of 12.7, so it is added
                        // on the next call.
                        remainingAmount = (amountBeforeCheck) % 1;
                    }
                    return ret;
                }
                else
                {
                    return 0;
                }
            }
        }
        #endregion
        /// <summary>
        /// Created lazily by ChangeSourceInformation. It stays null until a destination first
        /// receives flow.
        /// </summary>
        List<SourceInformation> AutomaticEmptySources = null;
        /// <summary>
        /// owner of the status
        /// </summary>
        MineLocation OwnerLocation = null;
        /// <summary>
        /// amount that stays after the last transfer and will stay the next time an transfer is made
        /// </summary>        
        double remainingAmount = 0;
        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="owner">owner of this status</param>
        /// <param name="callback">call back function for the next event</param>
        public AutomaticTransferStatus(MineLocation owner, AutomaticFlowEventDelegate callback)
        {
            OwnerLocation = owner;
            AutomaticFlowEvent += callback;
        }        
        /// <summary>
        /// additional constructor
        /// </summary>
        /// <param name="owner">owner of this status</param>
        /// <param name="maximumTransferSpeed">maximum transfer speed</param>
        /// <param name="callback">callback function for the next event</param>
        public AutomaticTransferStatus(MineLocation owner, long maximumTransferSpeed, AutomaticFlowEventDelegate callback)
        {
            OwnerLocation = owner;            
            MaximumOutgoingSpeedKilosPerHour = maximumTransferSpeed;
            AutomaticFlowEvent += callback;
        }
        /// <summary>
        /// updates the amount at the location for which this status is defined - on method call
        /// </summary>
        public void UpdateAmountAtLocation()
        {
            // update the amount of rock in to transfer             
            long[] transferred = GetTransferredAmountSinceLastCheck(true);
            // A null result means there is nothing to apply: automatic adoption is active, there
            // is no flow at all, or this time step has already been accounted for.
            if (transferred != null)
            {
                // otherwise we would have fetched from the source and added rock here (by method call .. it will be caught in the while loop)
                if (transferred[0] > 0)
                {
                    // Incoming rock is added with type CurrentIncomingRockType at a percentage of
                    // 100.
                    CurrentIncomingRockType = IncomingRockType;
                    RockInfo ri = new RockInfo(this.CurrentIncomingRockType, 100);
                    ri.Amount = transferred[0];
                    OwnerLocation.AddRock(ri, (byte)HandlerEnum.TransportProcess);
                }
                if (transferred[1] > 0)
                {
                    OwnerLocation.FetchAmount(transferred[1], -1, (int)HandlerEnum.Autoflow, this.CurrentOutgoingRockType);
                }
            }
        }
        /// <summary>
        /// gets the transferred amount since last check - if one does not update the time of the check(default), the transferred amount can be calculated later
        /// but the method call should be in the same second anyway
        /// </summary>
        /// <returns>the amount of rock transferred since the last check</returns>
        long[] GetTransferredAmountSinceLastCheck(bool updateTime)
        {
            long[] transferred = new long[2]; // 0 -> incoming, 1 -> outgoing
            // Returning early still moves the check time to now. Otherwise the next real
            // calculation would count the idle or auto-adopted period as flow.
            if (AutoAdoptFlow || (this.CurrentOutgoingSpeedKilosPerHour == 0 && (AutomaticEmptySources == null || AutomaticEmptySources.Count == 0))
                || TimeLastAmountUpate == Simulator.Instance.CurrentSimulationTime)
            {
                TimeLastAmountUpate = Simulator.Instance.CurrentSimulationTime;
                return null;
            }
            // The time span is taken before any source is queried, and every source uses the same
            // previous check time.
            double timeSpan = (Simulator.Instance.CurrentSimulationTime - TimeLastAmountUpate) / (60.0 * 60.0); // in hours
            if (AutomaticEmptySources != null)
            {
                foreach (SourceInformation si in AutomaticEmptySources)
                {
                    // The sources are always asked with the current check time and keep their own
                    // fractional remainder. This happens even when updateTime is false, so a mere
                    // query can still change a source's remainder.
                    transferred[0] += si.GetTransferredAmountSinceLastCheck(TimeLastAmountUpate);
                }
            }
            // The leftover fraction from the previous outgoing transfer is added so partial kilos
            // are not lost. For example, 0.6 kg carried over plus 9.5 kg gives 10.1, which
            // transfers 10 and keeps 0.1.
            double amoundOutgoingFlow = (CurrentOutgoingSpeedKilosPerHour * timeSpan) + remainingAmount;
            long amountOutgoingFlowInt;
            if (Math.Round(amoundOutgoingFlow, 2) > 0)
            {

                amountOutgoingFlowInt = (long)Math.Round(amoundOutgoingFlow, 2);
                if (updateTime)
                {
                    // A fraction that rounds to zero at two decimals is reset to exactly zero, so
                    // rounding noise does not build up.
                    if (Math.Round(amoundOutgoingFlow % 1, 2) == 0)
                    {
                        this.remainingAmount = 0;
                    }
                    else
                    {
                        this.remainingAmount = amoundOutgoingFlow % 1;
                    }
                }
                transferred[1] += amountOutgoingFlowInt;
            }
            // only then update the time (if desired)
            if (updateTime)
            {
                TimeLastAmountUpate = Simulator.Instance.CurrentSimulationTime;
            }
            return transferred;
        }
        /// <summary>
        /// transfers rock of a defined type and speed to another location - destination is not the receiver but sender of the the flow
        /// </summary>
        /// <param name="dest">destination of the flow</param>
        /// <param name="rockType">rock type of the flow</param>
        /// <param name="speedKilosPerHour">speed of the flow</param>
        public void TransferRockToDestination( MineLocation dest, RockTypeEnum rockType, long speedKilosPerHour)
        {
            // This must only be used to start a flow. Changing an ongoing flow has to go through
            // another path, or the destination's source entry would not match.
            if (CurrentOutgoingSpeedKilosPerHour > 0)
                throw new Exception("transfer rock to destination cannot be called when there is already flow ongoing - just update the current flow");
            // The amount so far is settled at the old speed before the speed and rock type change,
            // so the past interval is not recalculated at the new rate.
            UpdateAmountAtLocation();
            CurrentOutgoingSpeedKilosPerHour = speedKilosPerHour;
            CurrentOutgoingRockType = rockType;
            // The destination reads this location's new outgoing speed and type, so both must be
            // assigned before this call.
            dest.AutomaticTransferStatus.ChangeSourceInformation(OwnerLocation);

            CalculateNextEvent();
        }
        /// <summary>
        /// changes the source information based on a source location
        /// </summary>
        /// <param name="sourceLoc">source location of a flow which incoming speed should be changed</param>
        public void ChangeSourceInformation(MineLocation sourceLoc)
        {
            SourceInformation si = null;
            if (AutomaticEmptySources == null)
            {
                AutomaticEmptySources = new List<SourceInformation>();
            }
            else
            {
                // Sources are matched by location ID, so each source location has at most one
                // entry.
                si = AutomaticEmptySources.Find(o => o.SourceLocation.ID == sourceLoc.ID);
            }
            // Accumulated flow is settled at the old speeds before any source entry changes.
            UpdateAmountAtLocation();
            long previousIncomingSpeed = IncomingFlowKilosPerHour;
            if (sourceLoc.AutomaticTransferStatus.CurrentOutgoingSpeedKilosPerHour == 0)
            {
                // A source whose outflow has stopped is dropped. Remove with a null entry (an
                // unknown source) does nothing.
                AutomaticEmptySources.Remove(si);
            }
            else if (si == null)
            {
                si = new SourceInformation(sourceLoc, sourceLoc.AutomaticTransferStatus.CurrentOutgoingRockType, sourceLoc.AutomaticTransferStatus.CurrentOutgoingSpeedKilosPerHour);
                AutomaticEmptySources.Add(si);
            }
            else
            {
                si.CurrentIncomingSpeedKilosPerHour = sourceLoc.AutomaticTransferStatus.CurrentOutgoingSpeedKilosPerHour;
                si.Rockype = sourceLoc.AutomaticTransferStatus.CurrentOutgoingRockType;
            }
            if (IncomingFlowKilosPerHour != previousIncomingSpeed)
            {
                // The argument tells the owner whether the flow has just started from zero
                // incoming.
                OwnerLocation.CheckAndPerformAutomaticFlow(previousIncomingSpeed == 0);
            }
            CalculateNextEvent();
        }
        /// <summary>
        /// gets the transferred amount
        /// </summary>
        public long GetTransferredAmountSinceLastCheck()
        {
            long[] ret = GetTransferredAmountSinceLastCheck(false);
            if (ret == null)
                return 0;
            // The net change is incoming minus outgoing, and 0 when nothing is flowing or the
            // period was already counted.
            return ret[0] - ret[1];
        }
        /// <summary>
        /// calculates the next event for the automatic flown
        /// </summary>
        public void CalculateNextEvent()
        {
            // recalculate the time the next event will/should happen
            if (!OwnerLocation.AutomaticTransferStatus.AutoAdoptFlow)
            {
                double diffFlow = IncomingFlowKilosPerHour - CurrentOutgoingSpeedKilosPerHour;
                if (diffFlow != 0)
                {
                    double calcTime = 0;
                    if (diffFlow < 0)
                    {
                        // calculate it based on total amount
                        double freeAmount = OwnerLocation.FreeAmount;
                        if (OwnerLocation.UnlimitedAmount || freeAmount > 0)
                        {
                            // Times are in seconds, for example a total of 5000 kg emptying at a
                            // net 10000 kg/h gives 1800 s. An unlimited location still gets an
                            // Empty event whenever free space exists.
                            calcTime = OwnerLocation.TotalAmount / (-diffFlow) * 3600;
                            SetEventTime(OwnerLocation.ID, calcTime, EventTypeEnum.Empty);
                        }
                        else
                        {
                            // Here diffFlow is negative and freeAmount is zero or less, so the
                            // computed delay comes from that sign combination.
                            calcTime = freeAmount / diffFlow * 3600;
                            SetEventTime(OwnerLocation.ID, calcTime, EventTypeEnum.FreeSpace);
                        }
                    }
                    else
                    {
                        // calculate it based on free amount
                        double freeAmount = OwnerLocation.FreeAmount;
                        // Worked numbers: 2000 kg free with a net inflow of 4000 kg/h gives a Full
                        // event in 1800 s.
                        calcTime = freeAmount / diffFlow * 3600;
                        SetEventTime(OwnerLocation.ID, calcTime, EventTypeEnum.Full);
                    }
                }
                else
                {
                    // the flow stays in/out with same speed, nothing todo .. just stop if there is a process waiting and release locks
                    SetEventTime(OwnerLocation.ID, 0, EventTypeEnum.None);
                }
            }
        }
        /// <summary>
        /// sets automaitc event time
        /// </summary>
        /// <param name="id">process to wake up if triggered</param>
        /// <param name="timeUntilEvent">time from now until wakeup</param>
        /// <param name="eventType">type fo wakeup event to trigger</param>
        void SetEventTime(Guid id, double timeUntilEvent, EventTypeEnum eventType)
        {
            if (eventType == EventTypeEnum.None)
            {
                // A None event only removes the waiter, leaving NextEventTime and NextEventType at
                // their previous values.
                Simulator.Instance.GlobalWaitProcess.RemoveWaitObject(id, (uint)HandlerEnum.Autoflow);
            }
            else
            {
                NextEventTime = Simulator.Instance.CurrentSimulationTime + timeUntilEvent;
                NextEventType = eventType;
                // The same location and handler pair is rescheduled rather than added again, so at
                // most one auto-flow wait object exists per location.
                if (Simulator.Instance.GlobalWaitProcess.IsObjectWaiting(id, (uint)HandlerEnum.Autoflow))
                    Simulator.Instance.GlobalWaitProcess.ModifyWaitObject(id, (uint)HandlerEnum.Autoflow, EventTriggered, eventType, timeUntilEvent);
                else
                    Simulator.Instance.GlobalWaitProcess.AddWaitObject(id, (uint)HandlerEnum.Autoflow, EventTriggered, eventType, timeUntilEvent);
            }
        }
        /// <summary>
        /// eventhandler called on wait time expiration
        /// </summary>
        /// <param name="status">event data, auto casted to EventTypeEnum</param>
        void EventTriggered(object status)
        {
            EventTypeEnum type = (EventTypeEnum)status;
            if (AutomaticFlowEvent != null)
            {
                // The event is raised only when a callback was supplied in the constructor.
                AutomaticFlowEvent(type);
            }
        }
    }
    /// <summary>
    /// information about locatoin with transport alternative
    /// </summary>
    public class LocationInfoForTransportAlternative
    {
        /// <summary>
        /// transport alternative
        /// </summary>
        public int Alternative;
        /// <summary>
        /// rock type at locaton - for stockpiles to check for each retrieval
        /// </summary>
        public RockTypeEnum RockType;
        /// <summary>
        /// location which to return for the current transport alternative
        /// </summary>
        BaseLocation location;
        /// <summary>
        /// the point in simulation time when the location for the transport alternative was set since the last
        /// retrieval of trnasport info
        /// </summary>
        public double TimeWhenLocationWasSet;
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="alt">index of transport alternative to use</param>
        /// <param name="rockType">rock type of the alternative loader wgich keeps the structure - it is possible to have different rock types at the same location</param>
        /// <param name="loc">the location which the vehicle should drive to</param>
        public LocationInfoForTransportAlternative(int alt, RockTypeEnum rockType,  BaseLocation loc)
        {
            Alternative = alt;
            RockType = rockType;
            Location = loc;
        }
        /// <summary>
        /// specific location that should be given fo simulation
        /// </summary>
        public BaseLocation Location
        {
            set 
            {
                // Every assignment, including the one in the constructor, stamps the current
                // simulation time, so this time shows when the location was last chosen.
                TimeWhenLocationWasSet = Simulator.Instance.CurrentSimulationTime;
                location = value;                
            }
            get 
            {
                return location;
            }
        }
    }
    /// <summary>
    /// info about transportation of one vehicle from one location to one other
    /// </summary>    
    public class TraveseInfoForSection
    {
        /// <summary>
        /// traversed from start location
        /// </summary>
        public bool TraversedFromStartLocation;
        /// <summary>
        /// traversed from end local
        /// </summary>
        public bool TraversedFromEndLocation;
        /// <summary>
        /// serial number in traversal routing
        /// </summary>
        int TraversalSerial;
        /// <summary>
        /// Date Of traversal of this section starting from the start Location
        /// </summary>
        public DateTime StartDateFromStartLocation;
        /// <summary>
        /// Date Of traversal of this section starting from the end Location
        /// </summary>
        public DateTime StartDateFromEndLocation;

        /// <summary>
        /// default and only constructor
        /// </summary>
        /// <param name="fromStart">from current section start location towards the end location</param>
        /// <param name="traverseSerial">serial number of the route search</param>
        public TraveseInfoForSection(bool fromStart, int traverseSerial)
        {
            TraversedFromStartLocation = fromStart;
            TraversedFromEndLocation = !fromStart;
            // The sign stores the direction: positive for start to end, negative for end to start.
            // This only works with non-zero serials, since a serial of 0 would always read as
            // start to end.
            TraversalSerial = fromStart ? traverseSerial : -traverseSerial;
        }
        /// <summary>
        /// returns a direction that a vehicle should traverse the section to find a route for a serial route search
        /// </summary>
        public DirectionEnum TraversalDirectionForSerial(int serial)
        {
            // A different search serial means this record is stale for that search.
            if (Math.Abs(TraversalSerial) == serial)
            {
                return TraversalSerial > 0 ? DirectionEnum.StartlLocationToEndLocation : DirectionEnum.EndLocationToStartLocation;
            }
            else
            {
                // we are facing cross direction
                return DirectionEnum.NoDirection;
            }
        }
    }
    /// <summary>
    /// ino about information traveresed to assist a route lookup as well as distance calculations to
    /// drive between different locations or between the current and the source location
    /// </summary>
    public class TraverseInfo
    {
        /// <summary>
        /// parent locations on the way here
        /// </summary>
        public List<ParentInfo> ParentLocations = new List<ParentInfo>(1);

        /// <summary>
        /// default constructor
        /// </summary>
        public TraverseInfo()
        {
        }
        /// <summary>
        /// sets parent information
        /// </summary>
        /// <param name="parent">parent location reference</param>
        /// <param name="distanceToHere">distance from the start through this parent to here</param>
        /// /// <param name="clearStartDate">flag to indicate wether the model has to calculate the anticipated starttime for the truck</param>
        /// <param name="serial">serial number of search</param>
        public virtual void SetParentInformation(BaseLocation parent, MineSection section, double distanceToHere, bool clearStartDate, int serial)
        {
            // if parent information is bigger then one (was previously assigned to multiple parents)
            if (ParentLocations.Count > 1)
            {
                ParentLocations.Clear();
            }
            if (ParentLocations.Count == 1)
            {
                // if found with overwrite
                ParentLocations[0].Assign(parent, section, distanceToHere, serial);
            }
            else
            {
                // when setting parent information the first time
                ParentLocations.Add(new ParentInfo(parent, section, distanceToHere, serial));
            }            
        }
        /// <summary>
        /// sets parent information for additional parent
        /// </summary>
        /// <param name="parent">parent location reference</param>
        /// <param name="distanceToHere">distance from the start through this parent to here</param>
        /// <param name="serial">serial number of search</param>
        public void SetAdditionalParentInformation(BaseLocation parent, MineSection section, double distanceToHere, int serial)
        {
            ParentLocations.Add(new ParentInfo(parent, section, distanceToHere, serial));
        }
        /// <summary>
        /// Distance to here through the first parent
        /// </summary>
        public double DistanceToHereThroughFirstParent
        {
            get
            {
                return ParentLocations.Count > 0 ? ParentLocations[0].DistanceUptoThisLocation : 0;
            }
        }
        /// <summary>
        /// Gets the amount of parents on the way here - true parents - not the start location
        /// </summary>
        public int Parents
        {
            // The start location is stored with a null parent and is not counted. For example, the
            // entries start(null), A, B give 2.
            get { return ParentLocations.Count > 0 ? ParentLocations.Count - (ParentLocations[0].ParentLocation == null ? 1 : 0) : 0; }
        }
        /// <summary>
        /// Distance here from source for the serial number denoted
        /// </summary>
        /// <param name="serial">serial number to search for</param>
        /// <returns>distance from source to here for the given serial number</returns>
        public double DistanceToHereForSerial(int serial)
        {
            // Returns the first match only. 0 when there is none, which cannot be told apart from
            // a real zero distance.
            ParentInfo pi = ParentLocations.Find(p => p.AssignedAtSerial == serial);
            if (pi != null)
            {
                return pi.DistanceUptoThisLocation;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// distance until here for the direction given
        /// </summary>
        /// <param name="fromloc">location by which we've been her</param>
        /// <returns>distance to here</returns>
        public double DistanceToHereForDirection(BaseLocation fromLoc)
        {
            // Parents are compared by reference, not by ID.
            ParentInfo pi = ParentLocations.Find(p => p.ParentLocation == fromLoc);
            if (pi != null)
            {
                return pi.DistanceUptoThisLocation;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// removes the parent information denoted by the serial number
        /// </summary>
        /// <param name="serial">serial number to search for</param>
        public void RemoveParentInfo(int serial)
        {
            int removeIdx = ParentLocations.FindIndex(p => p.AssignedAtSerial == serial);
            if (removeIdx >= 0)
            {
                ParentLocations.RemoveAt(removeIdx);
            }
        }
        /// <summary>
        /// structure which holds parent information: where we come from, the distance we traveeled upto here and with which serial we've been here
        /// </summary>
        public class ParentInfo
        {
            /// <summary>
            /// parent locaiton we where at upon distance calcualtion
            /// </summary>
            public BaseLocation ParentLocation;
            /// <summary>
            /// parent section that lead to this location
            /// </summary>
            public MineSection ParentSection;
            /// <summary>
            /// distance to here
            /// </summary>
            public double DistanceUptoThisLocation;
            /// <summary>
            /// serial with which the search was executed
            /// </summary>
            public int AssignedAtSerial;
            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="parent">the parent information - we are pointed for here</param>
            /// <param name="distance">distance traveled to get here</param>
            /// <param name="serial">the serial information from the route search</param>
            public ParentInfo(BaseLocation parent, MineSection section, double distance, int assignedAtSerial)
            {
                ParentLocation = parent;
                ParentSection = section;
                DistanceUptoThisLocation = distance;
                AssignedAtSerial = assignedAtSerial;
            }
            /// <summary>
            /// function to set new data as one is overwriting the structure
            /// </summary>
            /// <param name="parent">the parent information - we are pointed for here</param>
            /// <param name="distance">distance traveled to get here</param>
            /// <param name="assignedAtSerial">the serial information from the route search</param>
            public void Assign(BaseLocation parent, MineSection section, double distance, int assignedAtSerial)
            {
                ParentLocation = parent;
                ParentSection = section;
                DistanceUptoThisLocation = distance;
                AssignedAtSerial = assignedAtSerial;
            }
        }
    }
    /// <summary>
    /// TraverseInfo for vehicles with DelayWorkModeStrategy = MetersPerWeek Added with more fields (needed for distance calculation)
    /// </summary>
    public class TraverseInfoWorkModeMetersPerWeek : TraverseInfo
    {
        private SuccessorInfo successorInfo;
        /// <summary>
        /// MaxValue means no start date has been calculated yet.
        /// </summary>
        public DateTime AssignedCalculatedStartDate = DateTime.MaxValue;
        private DateTime lastSetStartDate;
        public bool DoesAnOpenStartExist = false;

        public HashSet<Guid> CheckedSections = new HashSet<Guid>();
        
        /// <summary>
        /// default constructor
        /// </summary>
        public TraverseInfoWorkModeMetersPerWeek()
            : base()
        {
        }
        /// <summary>
        /// sets parent information, including closed sections
        /// </summary>
        /// <param name="parent">parent location reference</param>
        /// <param name="section">the parent section with which the parent has been found</param>
        /// <param name="distanceToHere">distance from the start through this parent to here</param>
        /// /// <param name="clearStartDate">flag to indicate wether the model has to calculate the anticipated starttime for the truck</param>
        /// <param name="serial">serial number of search</param>
        public override void SetParentInformation(BaseLocation parent, MineSection section, double distanceToHere, bool clearStartDate, int serial)
        {

            // The base method runs first so the parent list is correct before the start-date state
            // is reset.
            base.SetParentInformation(parent, section, distanceToHere, clearStartDate, serial);

            if (clearStartDate)
            {
                DoesAnOpenStartExist = false;
                AssignedCalculatedStartDate = DateTime.MaxValue;
            }

        }
        /// <summary>
        /// adds successor info to currently found location
        /// </summary>
        /// <param name="successorID">ID of the successor location</param>
        /// <param name="length">length until here for the successor</param>
        /// <param name="pace">needed pace of the successor until here</param>
        /// <param name="endDate">estiamted end date of the process</param>
        public void AddSuccessorData(Guid successorID, double length, double pace, DateTime endDate)
        {
            if (this.successorInfo == null)
            {
                this.successorInfo = new SuccessorInfo();
            }
            this.successorInfo.AddSuccessorData(successorID, length, pace, endDate);
        }
        /// <summary>
        /// gets the total days required to travel for each successor respectively, similar or in total for high prioree 2 sucessors
        /// i.e. travel one meter at pace 2 and one at pace 1 -> 1/2 + 1/1 = 1,5 day
        /// </summary>
        public double TotalDaysRequiredForHighPrio2
        {
            get
            {
                // Total length divided by the average pace. For example, lengths 10 and 20 m at
                // paces 5 and 15 give 30 / (20/2) = 3. With an all-zero pace this divides by zero,
                // giving infinity or NaN.
                return this.successorInfo != null ? this.successorInfo.TotalLength / (this.successorInfo.TotalPace / this.successorInfo.TotalSuccessors) : 0;
            }
        }
        /// <summary>
        /// gets the earliest end date for the estimation for successors
        /// </summary>
        public DateTime EarlistEndDateForSuccessors
        {
            get
            {
                return this.successorInfo != null ? this.successorInfo.EarliestEndDate : DateTime.MaxValue;
            } 
        }
        /// <summary>
        /// gets or sets the last start date of the vehicle - depending on job success or failure the date will be set to another parent at the same cycle
        /// if the start of the truck has been delayed .. and to a same locaiton if job was successful
        /// </summary>
        public DateTime LastSetStartDate
        {
            get
            {
                return lastSetStartDate;
            }
            set
            {
                // While an open start exists, the stored date is kept and assignments are ignored.
                if(!DoesAnOpenStartExist)
                    lastSetStartDate = value;
            }
        }
        /// <summary>
        /// class for gathering and calculating information about successors of this location
        /// </summary>
        public class SuccessorInfo
        {
            /// <summary>
            /// successor data information collection
            /// </summary>
            List<SuccessorEntry> SuccessorData = new List<SuccessorEntry>(2);
            /// <summary>
            /// earliest end date of the successor traversal
            /// </summary>
            public DateTime EarliestEndDate = DateTime.MaxValue;            
            /// <summary>
            /// constructor
            /// </summary>
            public SuccessorInfo()
            {
            }
            /// <summary>
            /// adds successor data to the structure
            /// </summary>
            /// <param name="successorID">ID of the successor location</param>
            /// <param name="length">length until here for the successor</param>
            /// <param name="pace">needed pace of the successor until here</param>
            /// <param name="endDate">estiamted end date of the process</param>
            public void AddSuccessorData(Guid successorID, double length, double pace, DateTime endDate)
            {
                SuccessorEntry se = this.SuccessorData.Find(s => s.ID == successorID);
                // A repeated successor ID keeps its first length and pace. Only the earliest end
                // date is still updated.
                if (se == null)
                {
                    this.SuccessorData.Add(new SuccessorEntry(successorID, length, pace));
                }
                if (endDate < this.EarliestEndDate)
                {
                    this.EarliestEndDate = endDate;
                }
            }
            /// <summary>
            /// gets the total length for all successors
            /// </summary>
            public double TotalLength
            {
                get
                {
                    double ret = 0;
                    for (int i = 0; i < this.SuccessorData.Count; i++)
                    {
                        ret += this.SuccessorData[i].Length;
                    }
                    return ret;
                }
            }
            /// <summary>
            /// gets the total pace for all successors
            /// </summary>
            public double TotalPace
            {
                get
                {
                    double ret = 0;
                    for (int i = 0; i < this.SuccessorData.Count; i++)
                    {
                        ret += this.SuccessorData[i].Pace;
                    }
                    return ret;
                }
            }
            /// <summary>
            /// gets the amount of total successors
            /// </summary>
            public int TotalSuccessors
            {
                get { return this.SuccessorData.Count; }
            }
            /// <summary>
            /// contains one successor data enty
            /// </summary>
            class SuccessorEntry
            {
                /// <summary>
                /// ID of the entry
                /// </summary>
                public Guid ID;
                /// <summary>
                /// length required in m to go to destination
                /// </summary>
                public double Length;
                /// <summary>
                /// pace required in meters per week for the length
                /// </summary>
                public double Pace;
                /// <summary>
                /// constructor
                /// </summary>
                /// <param name="id">location id</param>
                /// <param name="length">lenght required in meters</param>
                /// <param name="pace">needed pace in meters per week</param>
                public SuccessorEntry(Guid id, double length, double pace)
                {
                    this.ID = id;
                    this.Length = length;
                    this.Pace = pace;
                }
            }
        }        
    }
    /// <summary>
    /// Info about dropping spot used in decision making
    /// </summary>
    public class FoundLocationInfo
    {
        /// <summary>
        /// location that is asnawed fromthe decsion maker and/or condition for given dropping spot
        /// </summary>
        public BaseLocation FoundLocation;
        /// <summary>
        /// section going to the desired location
        /// </summary>
        public MineSection FoundSection;
        /// <summary>
        /// return status (upon asking for a drop destination)
        /// </summary>
        public TransportDestinationFoundStatusEnum FoundStatus;
        /// <summary>
        /// constructor
        /// </summary>
        public FoundLocationInfo()
        {

        }
        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="loc">location that is asnawed fromthe decsion maker and/or condition for given dropping spot</param>
        /// <param name="sec">section going to the desired location</param>
        /// <param name="foundStatus">return status (upon asking for a drop destination)</param>
        public FoundLocationInfo(BaseLocation loc, MineSection sec, TransportDestinationFoundStatusEnum foundStatus)
        {
            FoundLocation = loc;
            FoundSection = sec;
            FoundStatus = foundStatus;
        }
    }
    /// <summary>
    /// special process that collects day statistics
    /// </summary>
    public class DayStatistics : CProcess
    {
        /// <summary>
        /// standard constructor
        /// </summary>
        public DayStatistics()
            : base(false)
        {
        }
        /// <summary>
        /// process implementation
        /// </summary>
        public override void Body()
        {
            MineLayout lay = Simulator.Instance.Layout;
            // Statistics are taken at the end of each 24-hour simulated day, starting 24 h after
            // the process begins, not at time zero.
            while (!Terminated)
            {
                this.Hold(24.0 * 3600);
                lay.CollectDayStatistics();
            }
            terminate();
        }
    }

    /// <summary>
    /// MaterialStatus defines the status (current wearlimit) of a material ie a drill or bucket or a rope or a wireline
    /// </summary>
    public class MaterialStatus
    {
        /// <summary>
        /// a MaterialInfo member of the status which stores all relevant information of the material
        /// </summary>
        public MaterialInfo TheMaterial;
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="mi">the material information</param>
        public MaterialStatus(MaterialInfo mi)
        {
            TheMaterial = mi;
        }
        /// <summary>
        /// creates a status from a material information
        /// </summary>
        /// <param name="mi">material info from which to create the status</param>
        /// <returns>a material status corresponding to the material info</returns>
        public static MaterialStatus CreateStatusFromMaterial(MaterialInfo mi)
        {
            MaterialInfo.MaterialType type = mi.Type;
            // Only drill materials get a status that tracks wear. Every other type uses the plain
            // status.
            if (type==MaterialInfo.MaterialType.DrillMaterial)
                return new MaterialDrillStatus(mi);
            else
                return new MaterialStatus(mi);
        }
    }
    /// <summary>
    /// structure to store status information of a drill
    /// </summary>
    public class MaterialDrillStatus : MaterialStatus
    {
        /// <summary>
        /// the current DRM of the drill, i.e. the meters already drilled since the last change
        /// </summary>
        public double CurrentDRM;
        /// <summary>
        /// the DRM when the drill was grinded the last time, allows to decide which grinding interval would match the current DRM
        /// </summary>
        double LastGrindingInterval = 0;
        /// <summary>
        /// standard constructor
        /// </summary>
        /// <param name="mi">material info of the drill</param>
        public MaterialDrillStatus(MaterialInfo mi)
            : base(mi)
        {
        }
        /// <summary>
        /// checks the status of the drill with respect to the drill length
        /// </summary>
        /// <param name="drillLength">the length that is supposed to be drilled</param>
        /// <returns>1 if a change is needed, 2 if a grinding is needed and 0 else</returns>
        public int CheckStatus(double drillLength)
        {
            // since drill issuing works only with DRM, the pattern drilllength does not matter here
            MaterialDrillInfo dmi = (MaterialDrillInfo)TheMaterial;
            // For example, with a life of 1000 m, 950 m drilled and 60 m to drill, it returns 1.
            if (CurrentDRM + drillLength > dmi.LifeLengthDRM)
                return 1;
            else if (CurrentDRM + drillLength - LastGrindingInterval > dmi.GrindingInterval)
                return 2;
            else
                return 0;
        }
        /// <summary>
        /// grinds the drill
        /// </summary>
        public void Grind()
        {
            // Grinding does not reset the DRM. It only moves the reference point for the next
            // grinding interval.
            LastGrindingInterval = CurrentDRM;
        }
        /// <summary>
        /// changes the drill
        /// </summary>
        public void Change()
        {
            CurrentDRM = 0;
            LastGrindingInterval = 0;
        }
    }
    /// <summary>
    /// information about reservation of loadDumpspot at a destination location
    /// </summary>
    public class LoadDumpSpotReservationStatus
    {
        /// <summary>
        /// load spot number
        /// </summary>
        public int LoadSpot;
        /// <summary>
        /// indicated wheter to start immediatly or wait
        /// </summary>
        public bool CanCommenceNow;
        /// <summary>
        /// constructor
        /// </summary>
        public LoadDumpSpotReservationStatus(int loadspot, bool canCommenceNow)
        {
            LoadSpot = loadspot;
            CanCommenceNow = canCommenceNow;
        }
    }
    /// <summary>
    /// Holds the separate work time parts recorded for one work location. Guid.Empty means no
    /// location has been assigned.
    /// </summary>
    public class WorkTimePartInfo
    {
        /// <summary>
        /// The total is recomputed on each read, and is 0 when the list is empty.
        /// </summary>
        public double TotalTime
        {
            get
            {
                double ret = 0;
                for (int i = 0; i < this.WorkPartTimes.Count; i++)
                {
                    ret += WorkPartTimes[i];
                }
                return ret;
            }
        }
        public List<double> WorkPartTimes = new List<double>();
        public Guid WorkLocationID = Guid.Empty;
    }
}
