using System;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Class implementing the functionality of a loading bay.
    /// NOTE! A controller for LoadingBayLocations shall use Activities
    /// as a process, but not as an activity.
    /// </summary>
    public class LoadingBayLocation : MineLocation, ILoadingTransportStatisticsCollector, IorderListClient
    {
        #region private members
        /// <summary>
        /// The part of the location data needed by this specific type.
        /// </summary>
        private LoadingBayLocationData LocationDataForLoadingBay;
        /// <summary>
        /// Type of activity that exist at a loadingbay location.
        /// </summary>
        private Activity loadingAndTransportActivity = 
            new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);
        /// <summary>
        /// What was the last time an activity was used? -> when did it start?
        /// </summary>
        private double LastActivityTime = -1d;
        #endregion private members

        public LoadingBayLocation(LocationData locationData) :
            base(BaseLocation.LocationTypeEnum.LoadingBay, locationData, false)
        {
            // The cast assumes the caller passes LoadingBayLocationData for a loading bay; any
            // other LocationData subtype throws InvalidCastException here.
            LocationDataForLoadingBay = (LoadingBayLocationData)locationData;
            loadingAndTransportActivity = LocationDataForLoadingBay.LoadingAndTransportActivity;
            // The wait-time list is reused when it already exists, so a rebuilt location starts
            // with no wait-time entries from an earlier run.
            if (statisticWaitTimesForActivities == null)
                statisticWaitTimesForActivities = new InfoList();
            else
                statisticWaitTimesForActivities.Clear();
        }



        #region public methods
        public override void Body()
        {
            // The bay runs no process body of its own; all control goes through
            // SetNextControllerState, so the process is cancelled at once.
            Cancel();
        }
        /// <summary>
        /// Adds whole rocks to this destination.
        /// </summary>
        /// <param name="rock"></param>
        /// <param name="updateStatistics">0 (do not update statistics); 
        /// 1 (update statistics); 2 (update statistics, 
        /// determining that a vehicle has come to this destination);
        /// 3 (update statistics, determining that a vehicle will be 
        /// transported to this destination).</param>
        public override void AddRock(RockInfo rock, byte updateStatistics)
        {
            // Free amount is captured before adding so the full-edge can be detected: only the
            // step from above zero to zero or below reports the bay unavailable, not every later
            // addition.
            double oldFreeAmount = FreeAmount;

            // A bay that holds a single rock entry keeps that entry's type, so incoming rock of
            // another type is relabelled rather than stored as a second entry.
            if (RockData.RockInfoList != null && RockData.RockInfoList.Count == 1 && RockData.RockInfoList[0].RockType != rock.RockType)
                rock.RockType = RockData.RockInfoList[0].RockType;

            base.AddRock(rock, updateStatistics);

            if (!LocationData.UnlimitedCapacity && oldFreeAmount > 0 &&
                FreeAmount <= 0)
               Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
            // Priority must be recomputed after the free amount has changed, since it is derived
            // from it.
            CalculatePriority();
            if (!LocationData.UnlimitedCapacity && Simulator.Instance.Does3DEngineExist)
            {
                //calc value between 0-1, 0 = empty, 1 = full
                double fill = (LocationData.MaximumCapacityKilo - FreeAmount) /
                              LocationData.MaximumCapacityKilo;
                // The fill ratio is sent only for limited capacity; with unlimited capacity
                // MaximumCapacityKilo carries no meaning for the ratio.
                Add3DEvent(SimEvent.SimEventEnum.FillRatioChanged, fill, 0);
            }
        }
        /// <summary>
        /// Takes out a number of kilos of a specific type of rock (does not overtake it,
        /// just subtract it).
        /// If the loadability is set, it means that the amount taken out,
        /// aswell as what remains in this location, shall have a changed loadability.
        /// </summary>
        /// <param name="amount">Amount in kilo to take out.</param>
        /// <param name="spot">The spot (parking space number) that the vehicle occupy
        /// while waiting for loading.</param>
        /// <param name="transportAlternative">The transport alternative that the vehicle
        /// will take.</param>
        /// <param name="rockType">newRockType: -1; otherwise new rock type.</param>
        /// <returns>Taken out rock.</returns>
        public override RockInfo FetchAmount(long amount, int spot, int transportAlternative, RockTypeEnum rockType)
        {
            // Captured before fetching so the transition from full to having room can be reported
            // exactly once.
            double oldFreeAmount = FreeAmount;
            RockInfo rockFetched = null;

            // Recorded for GetWorkStatusAndCause, which reports this time as the start of the
            // latest activity.
            LastActivityTime = Simulator.Instance.CurrentSimulationTime;

            if (UnlimitedAmount)
            {
                // An unlimited bay is never reduced; a fresh RockInfo of the requested amount is
                // built from the first entry, which must exist.
                rockFetched = new RockInfo(RockData.RockInfoList[0].RockType,
                    RockData.RockInfoList[0].FillFactors,
                    RockData.RockInfoList[0].RockSubType, amount);
            }
            else
            {
                // None (-1: the rock type stays) is passed regardless of the rockType argument, so
                // fetching never changes the rock kind left in the bay.
                rockFetched = base.FetchAmount(amount, spot, transportAlternative, RockTypeEnum.None);
          
                if (State == LocationStateEnum.Empty)
                {
                    if (InternalMode == InternalModeEnum.Free)
                    {
                        // Only when the bay has just emptied and the loading-transport cycle can
                        // end now is the order list reordered.
                        if (currentActivityStatus.CanLoadingAndTransportFinishNow(false))
                            olLogic.Order();
                    }
                    // An emptied bay that was full before the fetch has room again, so it is
                    // reported available to the layout.
                    if (!LocationData.UnlimitedCapacity && oldFreeAmount <= 0)
                        Simulator.Instance.Layout.DestLocationGotAvailable(this);
                }
                else if (!LocationData.UnlimitedCapacity && oldFreeAmount <= 0 && FreeAmount > 0)
                    Simulator.Instance.Layout.DestLocationGotAvailable(this);

                // Recalculated only for limited stock; the unlimited branch leaves the fill level
                // and priority unchanged.
                CalculatePriority();
            }

            if (!LocationData.UnlimitedCapacity && Simulator.Instance.Does3DEngineExist)
            {
                //calc value between 0-1, 0 = empty, 1 = full
                double fill = (LocationData.MaximumCapacityKilo - FreeAmount) /
                              LocationData.MaximumCapacityKilo;
                Add3DEvent(SimEvent.SimEventEnum.FillRatioChanged, fill, 0);
            }

            return rockFetched;
        }
        /// <summary>
        /// Calculates and returns the priority of this destination with regard
        /// to the current fill rate. Priority is always between 0 and 1 and
        /// 0 means that this is the destination less prefered (i.e. wrong selection)
        /// and 1 means the opposite. Important is that all (or at least target)
        /// destinations have the same measure of priority.
        /// </summary>
        /// <returns>The calculated priority.</returns>
        public override double CalculatePriority()
        {
            if (!LocationData.UnlimitedCapacity)
            {
                double fRestCap = FreeAmount;
                // Priority equals the fill ratio, e.g. 30000 kg free of 100000 kg capacity gives
                // (100000-30000)/100000 = 0.7. A fuller bay is preferred so it is emptied first.
                Priority = (LocationData.MaximumCapacityKilo - fRestCap) /
                    LocationData.MaximumCapacityKilo;
            }
            else
                Priority = 0;

            return Priority;
        }

        /// <summary>
        /// Method from iMineLocationClient - to be called when a location
        /// that this location is connected to has become unavailable. If it
        /// is the current transport destination, a new transport destination
        /// is searched for. If none is found, this location is removed from
        /// the work list and the order list is reordered.
        /// </summary>
        /// <param name="loc">The location that has become unavailable.</param>
        public override void DestinationHasBecomeUnAvailable(MineLocation loc)
        {
            // No activity status means the activity cycle has not been set up yet, so there is no
            // transport destination to replace.
            if (currentActivityStatus == null)
                return;

            if (loc == TransportDestination)
            {
                // Passing null lets SetTransportDestination search for a new destination for the
                // rock currently being transported.
                if (currentActivityStatus.LTStatus.CurrentTransportRock != null)
                    SetTransportDestination(currentActivityStatus,
                        currentActivityStatus.LTStatus.CurrentTransportRock, null);

                // When no replacement was found the bay leaves the work list so vehicles are not
                // dispatched to a bay that cannot deliver.
                if (TransportDestination == null && availableToRecieveRock)
                {
                    //trim the order list (according to new attributes)
                    //and change position for this location to the last if infinite capacity
                    Simulator.Instance.Works.RemoveLocation(this);
                    if (InternalMode == InternalModeEnum.Free)
                        olLogic.Order();
                }
            }
        }

        /// <summary>
        /// Method from iMineLocationClient - to be called when a new destination
        /// that this location is connected to has become available. If it
        /// has no vehicles that are in a wait list due to route are missing, 
        /// the method returns directly. Otherwise Reordering
        /// of the orderlist is performed and the parking place is checked
        /// For vehicles that was moving directly to this location
        /// (i.o. shortest route was through the location that became available)
        /// SetVehicleStatus is called to evaluate if a new route can be found.
        /// </summary>
        /// <param name="loc">The location that has become available.</param>
        /// <param name="newPath">True if a new path to a destination is found,
        /// false if just a new destination (the existing path is still OK).</param>
        public override void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
        {
            // Its own availability is ignored, as the bay cannot be its own transport destination.
            if (currentActivityStatus == null || loc == this)
                return;
            else if (newPath)
            {
                // A new path invalidates cached search results, so they are cleared before the
                // base class searches again.
                DestinationsSearchedInfo = null;
                base.NewDestinationHasBecomeAvailable(loc, newPath);
                return;
            }
            else if (LocationData.AllowLoadingFromThis && 
                State != LocationStateEnum.Empty && 
                currentActivityStatus.LTStatus.CurrentTransportRock != null)
            {
                // With no destination type and transport alternative 0 nothing is searched; a
                // halted bay is only reordered so it can restart.
                if (currentActivityStatus.CurrentDestinationTypeID == DestinationEnum.NoDestination &&
                    currentActivityStatus.CurrentTransportAlternative == 0)
                {
                    if (InternalMode == InternalModeEnum.LoadingHalted)
                        olLogic.Order();
                    return;
                }

                RockInfo info = null;
                // The stored rock is preferred to judge if the new location accepts it; the rock
                // in transport is the fallback when the bay holds none.
                if (RockData.RockInfoList.Count > 0)
                    info = (RockInfo)RockData.RockInfoList[0];
                else
                    info = (RockInfo)currentActivityStatus.LTStatus.CurrentTransportRock;

                if (loc.CanRecieveRock(info, Area, Guid.Empty, WorkAreaType) ==
                    TransportDestinationStatus.Available)
                {
                    ActivityStatus currStat = currentActivityStatus;
                    // The vehicle need is read before the destination change so the change in need
                    // can be compared afterwards.
                    ActivityStatus.AmountEnum numberOfVeh = 
                        currStat.GetVehiclesNeededAsEnum(currStat.CurrentPhase);
                    if (SetTransportDestination(currStat, (RockInfo)currStat.LTStatus.CurrentTransportRock, loc) &&
                        TransportDestination != null)
                    {
                        // Reordering is needed only while free with vehicles working and the need
                        // has dropped from Several to a smaller amount.
                        if (InternalMode == InternalModeEnum.Free &&
                            currentActivityStatus.VehiclesWorking > 0 &&
                            (numberOfVeh == ActivityStatus.AmountEnum.Several &&
                            currStat.GetVehiclesNeededAsEnum(currStat.CurrentPhase) != ActivityStatus.AmountEnum.Several))
                        {
                            olLogic.Order();
                            if (WaitList.Current > 0)
                            {
                                // The wait list is reordered only when its first vehicle has no
                                // master vehicle.
                                if (((MineVehicleProcess)WaitList.First()).TheVehicle.MasterVehicle == ObjectTypeEnum.Unset)
                                    WaitList.Order();
                            }

                            //reorder the tree as demands for resources are changed
                            //(more vehicles are needed now)
                            Simulator.Instance.Works.RemoveLocation(this);
                        }

                        // A bay halted for lack of destination resumes now that a destination is
                        // set.
                        if (InternalMode == InternalModeEnum.LoadingHalted)
                            olLogic.Order();
                    }
                }
            }
        }

        public override bool SetNextControllerState()
        {
            switch (ControllerState)
            {
                case LocationControllerStateEnum.None:
                    // Setup runs once: the order list controller is created only after
                    // InitLocation succeeds.
                    if (InitLocation() == true)
                    {
                        olLogic = new OrderListController(this);
                        AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
                        // A bay whose start dependencies are not all done waits in NotAvailable
                        // even if the layout allows it.
                        if (!AvailableInLayout || (DependentMasterObjects != null &&
                            !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Start)))
                            ControllerState = LocationControllerStateEnum.NotAvailable;
                        else
                        {
                            SetControllerStateAvailable();
                            SetNextState();

                            //add any rock at start
                            if (RockAtStart != null && RockAtStart.AmountAtStartInKilos > 0)
                            {
                                // Initial rock is added after the activity cycle is set up, as
                                // AddRock recomputes priority and may report the bay unavailable.
                                RockInfo rockInfo = new RockInfo(RockTypeEnum.KIND, 100);
                                if (RockAtStart.RockType != null)
                                {
                                    rockInfo.RockType = RockAtStart.RockType.Rocktype;
                                    rockInfo.Fragmentation = RockAtStart.RockType.Loadability;
                                }
                                rockInfo.Amount = RockAtStart.AmountAtStartInKilos;
                                AddRock(rockInfo, 1);
                            }
                        }
                    }
                    break;
                case LocationControllerStateEnum.NotAvailable:
                    if (AvailableInLayout)
                    {
                        SetControllerStateAvailable();
                        return SetNextState();
                    }
                    else
                        break;
                case LocationControllerStateEnum.DestinationFull:
                    return SetNextState();
                case LocationControllerStateEnum.Empty:
                    return SetNextState();
                case LocationControllerStateEnum.NoDestination:
                    return SetNextState();
                case LocationControllerStateEnum.Free:
                    if (BoulderStatus == null || !BoulderStatus.HasBoulder ||
                        !BoulderStatus.ShallFixBoulderNow)
                    {
                        // Work is started only with a destination set for loading trucks and a
                        // need below Several vehicles; otherwise the bay is marked not available.
                        if ((currentActivityStatus.TheActivity.Type != ActivityTypeEnum.LoadingTransport ||
                            TransportDestination != null) &&
                            currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) != ActivityStatus.AmountEnum.Several)
                        {
                            InternalMode = InternalModeEnum.Work;
                            if (!currentActivityStatus.PhaseDone)
                            {
                                ControllerState = LocationControllerStateEnum.Work;
                                return false;
                            }
                        }
                        else
                            InternalMode = InternalModeEnum.NotAvail;

                        //make sure it is not possible to remain in the wait list,
                        //as the method ExecuteCyclicalWork will break infinately
                        //but as the order list controller also change controller state
                        //to "work" when the limited activity time is reached, 
                        //the above statement will actually never allow a removing
                        //from the order list.
                        if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport &&
                            TransportDestination == null)
                            Simulator.Instance.Works.RemoveLocation(this);
                    }
                    return SetNextState();
                case LocationControllerStateEnum.Work:
                    //make sure it is not possible to remain in the wait list,
                    //as the method ExecuteCyclicalWork will break infinately
                    //but as the order list controller also change controller state
                    //to "work" when the limited activity time is reached, 
                    //the above statement will actually never allow a removing
                    //from the order list.
                    if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport &&
                        TransportDestination == null)
                        Simulator.Instance.Works.RemoveLocation(this);

                    //ordinary handling of the vehicle
                    return SetNextState();
            }
            // False is returned for NotAvailable without layout availability and for None after
            // setup, including when InitLocation fails.
            return false;
        }

        /// <summary>
        /// Writes information about this location to a string
        /// and returns the starttime of the latest activity.
        /// </summary>
        /// <param name="info">Output parameter - the information.</param>
        /// <returns>Last activity time.</returns>
        public override double GetWorkStatusAndCause(out string info)
        {
            info = null;
            // Zero is returned with null info until an activity status exists and an activity time
            // has been recorded.
            if (currentActivityStatus == null ||
                LastActivityTime < 0)
                return 0;
            double ret = LastActivityTime;
            info = loadingAndTransportActivity.Type.ToString();
            switch (currentActivityStatus.LTStatus.TransportDestinationAvailableStatus)
            {

                // Status values: 0 not tested, 1 found once but later invalid, 2 never found;
                // other values add nothing.
                case 0: info += "\nDestination not tested!";
                    break;
                case 1:
                     info += "\nDestination tested and found once, but has later on been an invalid destination";
                    if (currentActivityStatus.LTStatus.LastTransportDestinationFound != Guid.Empty)
                    {
                        BaseLocation loc = Simulator.Instance.Layout.FindLocation(currentActivityStatus.LTStatus.LastTransportDestinationFound);
                        if (loc != null)
                            info += "\nLast found destination:" + loc.Name;      
                    }
                    break;
                case 2:
                    info += "\nDestination not ok. No destination has been found!";
                    break;
            }
            switch (currentActivityStatus.LTStatus.FoundStatus)
            {
                case 1:
                    info += " No path to a destination is found!";
                    break;
                case 2:
                    info += " Destination(s) found, but that/those can't receive rock from this location!";
                    break;
            }
            return ret;
        }


        #endregion public methods
        #region protected methods
        /// <summary>
        /// Empties/initiates all variables/status data related to
        /// loading bay type of location.
        /// </summary>
        protected override bool InitLocation()
        {
            // The nearest crossing is stored before base initialisation runs.
            ClosestValidIntersection = Simulator.Instance.Layout.GetClosestCrossing(this, GeneralSettings.MinimumLTSectionLengthInIntersection);
            return base.InitLocation();
        }


        protected bool DoControllerWorkLoop()
        {
            if (!currentActivityStatus.PhaseDone)
            {
                // A nonzero vehicle need puts the bay in the work list to wait for vehicles; with
                // zero need the rock is moved directly.
                if (currentActivityStatus.GetVehiclesNeededAsNumber(currentActivityStatus.CurrentPhase) != 0)
                {
                    if (LocationDataForLoadingBay.AllowLoadingFromThis)
                    {
                        InternalMode = InternalModeEnum.Free;
                        ControllerState = LocationControllerStateEnum.Free;
                        return Simulator.Instance.Works.AddLocation(this, null, currentWorkCyclesDone, true, false, false);
                    }
                }
                else
                {
                    if (LocationDataForLoadingBay.AllowLoadingFromThis)
                    {
                        InternalMode = InternalModeEnum.Work;
                        long amount = 0;
                        switch (currentActivityStatus.TheActivity.Type)
                        {
                            case ActivityTypeEnum.LoadingTransport:
                                if (ActivityCycleStatus.TransportDestinationNeeded &&
                                    TransportDestination != null && !TransportDestination.UnlimitedAmount)
                                {
                                    RockInfo transportedRock = ((RockInfo)RockData.RockInfoList[0]).Clone();
                                    amount = transportedRock.Amount;
                                    // The moved amount is capped at the destination's free space,
                                    // e.g. 40000 kg held and 25000 kg free moves 25000 kg. A
                                    // destination with no free space is not capped.
                                    if (TransportDestination.FreeAmount > 0 && transportedRock.Amount > TransportDestination.FreeAmount)
                                        amount = (long)TransportDestination.FreeAmount;
                                    transportedRock.Amount = amount;

                                    FetchAmount(amount, -1, currentActivityStatus.CurrentTransportAlternative, transportedRock.RockType);
                                    // Fetch before adding so the bay's stock is reduced before the
                                    // destination's grows.
                                    TransportDestination.AddRock(transportedRock, 1);
                                }
                                break;
                        }
                        //Perform the work right away! =>
                        //No use of other method for a new loop as
                        //no changes are made to the probability tree!
                        PerformActivityWithOtherProcess(this, -1, Guid.Empty, true);
                    }
                }
            }
            return false;
        }

        private void SetControllerStateAvailable()
        {
            // Created only once, so repeated availability keeps the existing activity cycle and
            // its progress.
            if (ActivityCycleStatus == null)
            {
                State = LocationStateEnum.Empty;
                ActivityCycleStatus = new ActivityCycleStatus(loadingAndTransportActivity,
                     AllowTransportAlways, LoadingTransportLockModeEnum.Traditional);
                // One work-list flag byte is kept per activity in the cycle.
                InWorkList = new byte[ActivityCycleStatus.Count];
                CurrentActivityStatus = ActivityCycleStatus.CurrentStatus;
                if (RecieveState != RecieveStatusEnum.None && !PlannedNonAvailablePeriodOngoing)
                {
                    MineLayout mineLayout = Simulator.Instance.Layout;
                    mineLayout.DestLocationGotAvailable(this);
                }
            }
            LastActivityTime = Simulator.Instance.CurrentSimulationTime;
        }
        protected override bool SetNextState()
        {
            MineLayout mineLayout = Simulator.Instance.Layout;
            // A finished phase counts as one completed work cycle before the state is evaluated.
            if (State == LocationStateEnum.Free && currentActivityStatus.PhaseDone)
            {
                currentWorkCyclesDone++;
                currentActivityStatus.ResetBetweenRounds(false);
            }
            
            //check if it is a planned maint stop
            if (PlannedNonAvailablePeriodOngoing)
            {
                // Only a bay that was free or working is reported unavailable, so the layout hears
                // of it once.
                if (InternalMode == InternalModeEnum.Free || InternalMode == InternalModeEnum.Work)
                    mineLayout.DestLocationBecomeUnavailable(this);
                InternalMode = InternalModeEnum.NotAvail;
                //make sure it is not possible to remain in the wait list,
                //as the method SetNextState will break infinately
                Simulator.Instance.Works.RemoveLocation(this);
                ControllerState = LocationControllerStateEnum.NotAvailable;
                return false;
            }
           
            //primarily check if destination is an infinite/unlimited "object". 
            //If it is, remove from any list as being made available won't have
            //an effect - it remains full.
            if (TransportDestination != null && TransportDestination.UnlimitedAmount)
            {
                InternalMode = InternalModeEnum.LoadingHalted;
                Simulator.Instance.Works.RemoveLocation(this);
                ControllerState = LocationControllerStateEnum.DestinationFull;
                return false;
            }

            // An empty bay whose cycle can finish is taken out of the work list until rock
            // arrives.
            if (State == LocationStateEnum.Empty &&
                currentActivityStatus.CanLoadingAndTransportFinishNow(false))
            {   
                //remove from any list
                InternalMode = InternalModeEnum.LoadingHalted;
                Simulator.Instance.Works.RemoveLocation(this);
                ControllerState = LocationControllerStateEnum.Empty;
                return false;
            }
            else if (TransportDestination == null)
            {
                InternalMode = InternalModeEnum.LoadingHalted;
                ControllerState = LocationControllerStateEnum.NoDestination;
                return false;
            }
            else
                return DoControllerWorkLoop();
        }

        protected override void DisabledDateReached(object obj)
        {
            // Reaching the disabled date stops this bay from receiving rock.
            RecieveState = RecieveStatusEnum.None;
        }

        #endregion protected methods
        #region public properties
        /// <summary>
        /// Is this workplace (location) participating in simulation at all?
        /// For some types this property will remain forever (loadbay) while
        /// for others this statvar might change (production site).
        /// </summary>
        public override bool AnymoreWork
        {
            get { return true; }
        }


        
        public Activity LoadingAndTransportActivity
        {
            get
            {
                return loadingAndTransportActivity;
            }
            set
            {
                if (value != null && value.Type == ActivityTypeEnum.LoadingTransport)
                    loadingAndTransportActivity = value;
                else
                    throw new Exception("Cannot set the loading and thansport activity for a loading bay to another activity type!");
            }
        }

        public bool ShallControllerHandleOrder
        {
            get { return true; }
        }
        internal override bool IsActivityCycleStarted
        {
            get { return currentActivityStatus.HasStarted; }
        }

        /// <summary>
        /// Use this method to save statistic about this location. Method is needed
        /// as the statistic maybe special for this sort of location. The loaded
        /// amount and the fill rate are saved here.
        /// </summary>
        public virtual void NewLoadingTransportStatisticPeriod()
        {

            double fill = 0;
            if (!LocationData.UnlimitedCapacity)
            {
                double capacity = LocationData.MaximumCapacityKilo;
                // Fill is capped at 1, as the free amount can go below zero after additions.
                fill = (capacity - FreeAmount) / capacity;
                if (fill > 1)
                    fill = 1;
            }

            lTStatistic.Add(LTStatisticSettings.StatTypeEnum.NumTonsLoaded, 
                Guid.Empty, TotalAmount);
            lTStatistic.Add(LTStatisticSettings.StatTypeEnum.Fill, Guid.Empty, fill);
        }

        /// <summary>
        /// Method needed for debugging and the documentation of the simulations.
        /// </summary>
        /// <param name="startRound">Start round to check the activity cycle.</param>
        /// <param name="rounds">Number of rounds that shall be checked.</param>
        /// <returns>Info about the activity at this location.</returns>
        public override ActivityCycleInfoForPlugin GetActivityCycleInfo(int startRound, int rounds)
        {
            // Fixed placeholder info; the round arguments are not used.
            ActivityCycleInfoForPlugin ret =
                new ActivityCycleInfoForPlugin("LL", 1);
            return ret;
        }
        #endregion public properties
    }
}
