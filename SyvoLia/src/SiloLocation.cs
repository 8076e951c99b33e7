using SimCore;
using SyvoLia.Baseclasses;
using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Location type for silo:s
    /// </summary>
    public class SiloLocation : MineLocation, ILoadingTransportStatisticsCollector
    {
        // The wait process handling if silo is emptied automatic
        WaitPauseObject Wait2Empty = null;

        // Settings for locationdata
        SiloLocationData LocationDataForSilo;

        // The time between empty event
        public int TimeBetweenEmpty = 60;

        // Activity for silo conects loading and transport activity
        private Baseclasses.Activity loadingAndTransportActivity = new Baseclasses.Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);
        

        /// <summary>
        /// Constructor for silo-instances
        /// </summary>
        /// <param name="locationData"></param>
        public SiloLocation(LocationData locationData)
            : base(LocationTypeEnum.Silo, locationData, false)
        {

            // The cast assumes the layout always builds silos from SiloLocationData; any other
            // LocationData subtype throws InvalidCastException here.
            this.LocationDataForSilo = (SiloLocationData)locationData;
            this.loadingAndTransportActivity = this.LocationDataForSilo.LoadingAndTransportActivity;
            // The wait-time list is reused if the base already created it, so a silo starts with
            // no wait-time entries.
            if (this.statisticWaitTimesForActivities == null)
            {
                this.statisticWaitTimesForActivities = new InfoList();
            }
            else
            {
                this.statisticWaitTimesForActivities.Clear();
            }

            // With direct flow active, every silo reports that it can take rock automatically,
            // whatever its own settings say.
            if (Simulator.ActivateNewDirectFlowFunctionality)
            {
                // all silos supports automatic receive after activation of new direct flow
                this.AutomaticReceiveSupport = true;
            }
        }

        /// <summary>
        /// Body run by the program for the silo simulation object
        /// </summary>
        public override void Body()
        {
            // The global setting overrides the field default of 60 before anything uses it, so the
            // empty interval is set once per Body run. The cast truncates any fraction of a
            // second.
            TimeBetweenEmpty = (int)Simulator.Instance.Settings.timeBetweenEmpty;

            // Collectors must exist before any rock is added further down, because AddRock and
            // FetchAmount update statistics.
            InitLocation();

            // The silo stays NotAvail until the start delay, available date and dependencies have
            // all passed.
            this.InternalMode = InternalModeEnum.NotAvail;
            // If the location is available based on the layout
            this.AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            // A silo that is not available in the layout sleeps here until another process orders
            // it.
            if (!this.AvailableInLayout)
            {
                // wait
                olLogic.Wait(this);
            }
            // If we has a startdelay exist, we need to wait for it
            CheckAndPerformStartDelay();

            
            // Holds until the configured available date. For example, a date two hours ahead holds
            // for 7200 seconds.
            if (this.AvailableDate > Simulator.Instance.CurrentSimulationDate)
            {
                TimeSpan temp = this.AvailableDate - Simulator.Instance.CurrentSimulationDate;
                Hold(temp.TotalSeconds);
            }
            // wait until depepndent work objects are done (mined out/emptied)
            while ((this.DependentMasterObjects != null) && (!this.DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.WorkDependent)))
            {
                // Each wake-up re-checks every work-dependent master, so one order is not enough
                // to pass if other masters are still unfinished.
                olLogic.Wait(this);
            }
            // If empty commands are to be sent
            if (Simulator.ActivateNewDirectFlowFunctionality && !this.loadingAndTransportActivity.AreVehiclesNeeded && this.LocationDataForSilo.ConnectDirectlyToEndLocation)
            {
                // Without a limited empty speed, or with a speed of 0 or less, the outgoing flow
                // is unbounded (long.MaxValue). A limit of 50000 gives 50000 kg per hour.
                long maxSpeed = LocationDataForSilo.LimitedEmptySpeed ? LocationDataForSilo.EmptySpeedKilosPerHour > 0 ? LocationDataForSilo.EmptySpeedKilosPerHour : long.MaxValue : long.MaxValue;

                // An existing transfer status keeps its state and only gets the new limit.
                if (this.AutomaticTransferStatus != null)
                    this.AutomaticTransferStatus.MaximumOutgoingSpeedKilosPerHour = maxSpeed;
                else
                    this.AutomaticTransferStatus = new AutomaticTransferStatus(this, maxSpeed, this.AutomaticFlowChangedState);
            }

            // The silo starts in ForcedWait with loading halted. Rock arriving through AddRock, or
            // a destination found later, is what restarts it.
            this.State = LocationStateEnum.ForcedWait;
            this.InternalMode = InternalModeEnum.LoadingHalted;

            // The activity cycle must exist before InWorkList and CurrentActivityStatus, since
            // both are sized from or read from it.
            this.ActivityCycleStatus = new ActivityCycleStatus(this.loadingAndTransportActivity, AllowTransportAlways, LoadingTransportLockModeEnum.Traditional);

            this.InWorkList = new byte[this.ActivityCycleStatus.Count];

            this.CurrentActivityStatus = this.ActivityCycleStatus.CurrentStatus;

            MineLayout layout = Simulator.Instance.Layout;

            // A start amount is added as one rock entry. Without a configured rock type it is
            // Unknown with fragmentation 100.
            if (this.LocationDataForSilo.AmountAtStart > 0)
            {
                RockInfo temp = new RockInfo(RockTypeEnum.Unknown, 100);

                if (this.LocationDataForSilo.RockTypeAtStart != null)
                {
                    temp.RockType = this.LocationDataForSilo.RockTypeAtStart.Rocktype;
                    temp.Fragmentation = this.LocationDataForSilo.RockTypeAtStart.Loadability;
                }

                // Any fraction of the start amount in kilos is truncated.
                temp.Amount = (long)this.LocationDataForSilo.AmountAtStart;

                // The start rock goes through AddRock, so fill level, priority and statistics
                // match a normal delivery.
                this.AddRock(temp, 1);

                // A destination is chosen right away, so a silo with start rock can empty without
                // waiting for new rock.
                this.SetTransportDestination(this.currentActivityStatus, temp, null);

                // Change available for silos due to dependent objects, when it has a start amount
                // Checked when silo run
                if (this.FreeAmount != 0)
                    layout.DestLocationGotAvailable(this);
            }
            else
            {
                // An empty silo is always announced as a possible destination. A filled one is
                // announced only while space remains.
                layout.DestLocationGotAvailable(this);
            }

            //  The work control and loop
            bool runLoop = false;

            // Each pass runs the state checks below until nothing makes runLoop true, then runs
            // one work phase.
            while (true) // The simulation loop
            {
                runLoop = true;
                while (runLoop)
                {
                    runLoop = false;

                    // the external next/forced next command can immediately start an empty cycle
                    while (this.IsInAutomaticOutgoingFlowOnly)
                    {
                        // While only the automatic outgoing flow runs, the normal cycle stays
                        // parked. It continues only after an order once that flow has ended.
                        this.InternalMode = AutomaticFlowInternalMode;
                        olLogic.Wait(this);
                    }

                    // A phase that finished while the silo was Free counts as one completed cycle
                    // before the next starts.
                    if (this.State == LocationStateEnum.Free && this.currentActivityStatus.PhaseDone)
                    {
                        this.currentWorkCyclesDone++;

                        // Reset activity status, updates kpi's etc
                        this.currentActivityStatus.ResetBetweenRounds(true);

                    }

                    // check if ther is anything to do at this state, if not - wait
                    if (this.Wait2Empty != null)
                    {
                        // With automatic emptying, there is no work until the empty event has set
                        // a positive amount. Until then the silo leaves the work list and sleeps.
                        while (this.MaxAmountToAutomaticallyTransport <= 0)
                        {
                            this.InternalMode = InternalModeEnum.LoadingHalted;

                            // wait until we will be handled of work manager ( remove from worklist )
                            Simulator.Instance.Works.RemoveLocation(this, null);

                            olLogic.Wait(this);

                            // An activity can finish while the silo sleeps. The cycle is counted
                            // and reset on wake-up so that it is not counted twice.
                            if (this.currentActivityStatus.ActivityFinished)
                            {
                                this.currentWorkCyclesDone++;

                                // Reset activity status, updates kpi's etc
                                this.currentActivityStatus.ResetBetweenRounds(true);
                            }
                        }
                    }

                    // In ForcedWait with nothing that must still be completed, the silo leaves the
                    // work list and sleeps until it is ordered.
                    while (this.State == LocationStateEnum.ForcedWait && this.currentActivityStatus.CanLoadingAndTransportFinishNow(false))
                    {
                        this.InternalMode = InternalModeEnum.LoadingHalted;

                        // wait until we will be handled of work manager ( remove from worklist )
                        Simulator.Instance.Works.RemoveLocation(this, null);

                        olLogic.Wait(this);

                        if (this.currentActivityStatus.ActivityFinished)
                        {
                            this.currentWorkCyclesDone++;

                            // Reset activity status, updates kpi's etc
                            this.currentActivityStatus.ResetBetweenRounds(true);
                        }
                    }
                    // Is there a need to find a new destination
                    // set the transport destination based on the rocktype
                    if (!runLoop)
                    {
                        // Only the first rock entry decides the destination. A change of rock type
                        // forces a new destination search. This reads index 0, so it needs at
                        // least one rock entry.
                        if (RockData.RockInfoList[0].RockType != this.LastTransportRockType)
                        {
                            this.SetTransportDestination(this.currentActivityStatus, this.RockData.RockInfoList[0], null);
                        }
                        // we have done everything up until destination found, we must then wait until order is received
                        while (this.TransportDestination == null)
                        {
                            // we are now waiting because the silo does not have a valid destination
                            // this can happen if the destinationselection is not allowed to be changed after one has goit into the Activity.
                            // or the all destinations supporting this rocktype are fully loaded.
                            this.InternalMode = InternalModeEnum.LoadingHalted;
                            // Each wake-up without a destination sets runLoop, so all the state
                            // checks above run again before any work starts.
                            olLogic.Wait(this);
                            if (this.currentActivityStatus.ActivityFinished)
                            {
                                this.currentWorkCyclesDone++;

                                // Reset activity status, updates kpi's etc
                                this.currentActivityStatus.ResetBetweenRounds(true);
                            }
                            // we will now go up and re-evaluate the current state
                            runLoop = true;
                        }
                    }

                }   // outer loop for runLoop == true

                // A work phase runs only once every wait condition above has been passed in a
                // single pass.
                this.DoWorkLoop();  // Start of new work phase

            }   // Infinite while loop
        }

        /// <summary>
        /// Add Rock to silo location
        /// </summary>
        /// <param name="rock">RockInfo to receive</param>
        /// <param name="updateStatistics">Update statistics</param>
        public override void AddRock(RockInfo rock, byte updateStatistics)
        {
            // Are we full
            double oldFreeAmount = this.FreeAmount;

            // save the old internal mode
            LocationStateEnum oldMode = this.State;

            // the base routine ajusts the statistics etc
            base.AddRock(rock, updateStatistics);

            // We must restart if we are stopped waiting for higher destination
            if (oldMode == LocationStateEnum.ForcedWait && !this.IsInAutomaticOutgoingFlowOnly)
            {
                // New rock in ForcedWait resumes automatic emptying. Without it, the rock only
                // tries to find a destination for a halted silo.
                if (this.Wait2Empty != null)
                {
                    ContinueAutomaticEmpty();
                }
                else if (this.TransportDestination == null && this.InternalMode == InternalModeEnum.LoadingHalted)
                {
                    // The new rock's type drives the destination search, and the process is
                    // ordered only when a destination was found.
                    this.SetTransportDestination(currentActivityStatus, rock, null);
                    if (this.TransportDestination != null)
                    {
                        olLogic.Order();  // restart
                    }
                }
            }

            // The silo is announced unavailable only on the step from having space to full, so
            // repeated adds to a full silo do not announce it again.
            if (!LocationData.UnlimitedCapacity && oldFreeAmount > 0 && FreeAmount <= 0)
            {
                //  we are full
                Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
            }
            // re-calculate priority
            this.CalculatePriority();

            // Check for Half Loads scheduled methods
            CheckAndRescheduleCheckToAllowHalfLoads(this.ID);

            #region 3D
            // The fill fraction is from 0 to 1 here, not a percent. A 1000 kg silo with 250 kg
            // free sends 0.75.
            if (!LocationData.UnlimitedCapacity && Simulator.Instance.Does3DEngineExist)
            {
                double percent = (LocationData.MaximumCapacityKilo - this.FreeAmount) / LocationData.MaximumCapacityKilo;

                this.Add3DEvent(SimEvent.SimEventEnum.FillRatioChanged, percent, 0);
            }
            #endregion
        }

        /// <summary>
        /// Fetch Rock from silo location
        /// </summary>
        /// <param name="amount">The amount to fetch</param>
        /// <param name="spot">The spot index</param>
        /// <param name="transportAlternative">The transport alternative index</param>
        /// <param name="rocktype">The rock type value</param>
        /// <returns>The actual rock which was fetched</returns>
        public override RockInfo FetchAmount(long amount, int spot, int transportAlternative, RockTypeEnum rockType)
        {
            // FreeAmount from before the fetch is kept to detect the step from full to having
            // space.
            double oldFreeAmount = this.FreeAmount;
            RockInfo fetchedRock = null;

            // Unlimited origin always returns amount required, we use it to classify mineobjects
            if (UnlimitedAmount)
                fetchedRock = new RockInfo(this.RockData.RockInfoList[0].RockType, this.RockData.RockInfoList[0].FillFactors, this.RockData.RockInfoList[0].RockSubType, amount);
            else
            {
                // Fetch rock of base object
                fetchedRock = base.FetchAmount(amount, spot, transportAlternative, RockTypeEnum.Undefined);

                // What should the silo do now ( after having fetched a rock ) ?
                // if we are in force wait mode we will now restart
                if (this.State == LocationStateEnum.ForcedWait)
                {
                    // A fetch in ForcedWait stops the periodic empty timer before the restart is
                    // decided.
                    if (this.Wait2Empty != null)
                    {
                        this.PauseAutomaticEmpty();
                    }

                    // An order is sent only when the silo is Free and its current load may end
                    // now, so a load in progress is not cut off.
                    if (this.InternalMode == InternalModeEnum.Free)
                    {
                        // we will only restart if we do not have to finish the current load for some reason
                        if (this.currentActivityStatus.CanLoadingAndTransportFinishNow(false))
                        {
                            olLogic.Order();
                        }
                        // A silo that was full before this fetch becomes a destination again.
                        if (!LocationData.UnlimitedCapacity)
                            if (oldFreeAmount <= 0)
                                Simulator.Instance.Layout.DestLocationGotAvailable(this);
                    }
                    else if (!LocationData.UnlimitedCapacity && oldFreeAmount <= 0 && FreeAmount > 0)
                    {
                        Simulator.Instance.Layout.DestLocationGotAvailable(this);
                    }
                }
                else if (!LocationData.UnlimitedCapacity && oldFreeAmount <= 0 && FreeAmount > 0 )
                {
                    Simulator.Instance.Layout.DestLocationGotAvailable(this);
                }

                // re-calculate priority
                this.CalculatePriority();

                #region 3D
                // Unlike AddRock, this runs even with unlimited capacity, in which case
                // MaximumCapacityKilo is the divisor.
                if (Simulator.Instance.Does3DEngineExist)
                {
                    double percent = (LocationData.MaximumCapacityKilo - this.FreeAmount) / LocationData.MaximumCapacityKilo;

                    this.Add3DEvent(SimEvent.SimEventEnum.FillRatioChanged, percent, 0);
                }
                #endregion
            }


            // should not occure anymore
            if (Simulator.Instance.CurrentSimulationTime > 10004980 && this.Name == "B05_UTL-Bin-02 (East)")
            {
                if (this.RockData.RockInfoList.Count == 0 || this.RockData.RockInfoList[0].RockType == RockTypeEnum.Unknown)
                {
                    Simulator._logger.InfoFormat("{0}\t {1} har ingen malm. I arbetslistan:{2}", Simulator.Instance.CurrentSimulationTime, this.Name, this.InWorkList == null ? "-" : this.InWorkList[0].ToString());
                }
            }

            // The result is the rock actually removed, which can differ from the requested amount
            // in the base fetch.
            return fetchedRock;
        }

        /// <summary>
        /// Calculate the priority of the silo
        /// </summary>
        /// <returns>The calculated priority</returns>
        public override double CalculatePriority()
        {
            // Priority is the fill fraction, so fuller silos rank higher. For example, 1000 kg
            // capacity with 250 kg free gives 0.75. A silo of unlimited capacity always has
            // priority 0.
            if (!LocationData.UnlimitedCapacity)
            {
                // How full are this silo at the moment ( max = 100 )
                double free = FreeAmount;
                this.Priority = (LocationData.MaximumCapacityKilo - free) / LocationData.MaximumCapacityKilo;
            }
            else
            {
                this.Priority = 0d;
            }
            return this.Priority;
        }

        /// <summary>
        /// This callback is called when a destination loaction that is associated with a work area
        /// in existant work areas has become unavailable due to refilling or other reason
        /// </summary>
        /// <param name="loc">The location</param>
        public override void DestinationHasBecomeUnAvailable(MineLocation loc)
        {
            // we only take actions if we currently have started an activity cycle ( implies null check for currentActivityStatus )
            if (this.currentActivityStatus != null && this.currentActivityStatus != null)
            {
                // if the location is our destination then we must find a new one
                if (loc == this.TransportDestination)
                {
                    // A new destination is sought only for rock already being transported. Without
                    // one, TransportDestination stays as it is.
                    if (this.currentActivityStatus.LTStatus.CurrentTransportRock != null)
                    {
                        this.SetTransportDestination(this.currentActivityStatus, this.currentActivityStatus.LTStatus.CurrentTransportRock, null);
                    }
                    // we must halt the object from emptying it self it there is no destination
                    if (this.TransportDestination == null)
                    {
                        // With no destination left, automatic emptying must stop, or the empty
                        // event would drain rock with nowhere to go.
                        if (this.Wait2Empty != null)
                        {
                            this.PauseAutomaticEmpty();
                        }
                        // if the silo is free means that the current mode is Free, and it is in worklist
                        // only in that case we need to restart it to make it stop the emptying and wait
                        if (availableToRecieveRock)
                        {
                            // The silo leaves the work list so no vehicles are sent, and a Free
                            // silo is woken so its loop falls into the wait for a destination.
                            Simulator.Instance.Works.RemoveLocation(this, null);

                            if (this.InternalMode == InternalModeEnum.Free)
                            {
                                olLogic.Order();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This callback is called when a new destination location that is associated with a work area
        /// in existant work areas has become available (new Path)
        /// </summary>
        /// <param name="loc">The location</param>
        public override void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
        {
            // The silo ignores itself as a new destination, and it ignores any destination before
            // its activity cycle exists.
            if (currentActivityStatus != null && loc != this)
            {
                // New Path
                if (newPath)
                {
                    // A new path makes the cached destination search results out of date, so they
                    // are cleared before the base handles the path.
                    this.DestinationsSearchedInfo = null;
                    base.NewDestinationHasBecomeAvailable(loc, newPath);
                }
                else
                {
                    if (State != LocationStateEnum.ForcedWait && currentActivityStatus.LTStatus.CurrentTransportRock != null)
                    {
                        // Only a silo that already has a destination type or a transport
                        // alternative re-targets here. Otherwise a halted silo is simply woken.
                        if (currentActivityStatus.CurrentDestinationTypeID != DestinationEnum.Undefined || currentActivityStatus.CurrentTransportAlternative != 0)
                        {
                            RockInfo ri;

                            // The first stored rock is preferred for the receive check. The rock
                            // in transport is the fallback when the silo is empty.
                            if (RockData.RockInfoList.Count > 0)
                                ri = RockData.RockInfoList[0];
                            else
                                ri = currentActivityStatus.LTStatus.CurrentTransportRock;

                            if (loc.CanRecieveRock(ri, Area, Guid.Empty, WorkAreaType) == TransportDestinationStatus.OK)
                            {
                                ActivityStatus tempCurrentActivityStatus = currentActivityStatus;
                                // The vehicle need is read before re-targeting so that a drop from
                                // Several can be detected afterwards.
                                ActivityStatus.AmountEnum oldNeedVehicleValue = tempCurrentActivityStatus.GetVehiclesNeededAsEnum(tempCurrentActivityStatus.CurrentPhase);

                                if (SetTransportDestination(tempCurrentActivityStatus, tempCurrentActivityStatus.LTStatus.CurrentTransportRock, loc) && TransportDestination != null)
                                {
                                    // We have VehiclesWorking
                                    // and we are active
                                    if (InternalMode == InternalModeEnum.Free && currentActivityStatus.VehiclesWorking > 0 &&
                                        oldNeedVehicleValue == ActivityStatus.AmountEnum.Several && tempCurrentActivityStatus.GetVehiclesNeededAsEnum(tempCurrentActivityStatus.CurrentPhase) != ActivityStatus.AmountEnum.Several)
                                    {
                                        // It has vehicles working on transport
                                        // Go to ready state and fetch more vehicles
                                        olLogic.Order();

                                        // If a mass haulage unit is first in the wait list, it is
                                        // woken as well, because the changed destination can
                                        // change its work.
                                        if (WaitList.Current > 0 && ((MineVehicleProcess)WaitList.First()).TheVehicle.MasterVehicle == ObjectTypeEnum.MassHaulageUnit)
                                        {
                                            WaitList.Order();
                                        }

                                        // The silo is removed from the work list after the order,
                                        // so the work manager re-adds it with the new vehicle
                                        // need.
                                        Simulator.Instance.Works.RemoveLocation(this, null);
                                    }
                                    if (InternalMode == InternalModeEnum.LoadingHalted)
                                    {
                                        olLogic.Order();
                                    }
                                    if (this.Wait2Empty != null)
                                    {
                                        ContinueAutomaticEmpty();
                                    }
                                }
                            }
                        }
                        else if (InternalMode == InternalModeEnum.LoadingHalted)
                        {
                            olLogic.Order();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Terminate silo location
        /// </summary>
        public override void terminate()
        {
            // The empty timer is a separate wait object and must be stopped before the location
            // itself, or it keeps firing Empty.
            if (this.Wait2Empty != null)
            {
                this.Wait2Empty.terminate();
            }
            base.terminate();

        }

        /// <summary>
        /// Initialize silo location
        /// </summary>
        /// <returns>Return true</returns>
        protected override bool InitLocation()
        {
            // Transport events are only collected when the global setting asks for them.
            if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation)
            {
                this.TransportEvents = new TransportEventList();
            }

            // The LT statistic is created once. Later calls keep the existing collector and its
            // periods.
            if (this.LocationData.LTSettings.AnyOptionActive && this.lTStatistic == null)
            {
                // NewLoadingTransportStatisticPeriod writes to lTStatistic without a null check,
                // so it needs at least one active LT option.
                this.lTStatistic = new LTStatistic(this.LocationData.LTSettings, LoadingTransportStatCollector.CurrentStatCollectorPeriod);
            }

            return true;
        }

        /// <summary>
        /// Start automatic emptying of silo
        /// </summary>
        private void StartEmptyProcess()
        {
            // Empty is called every TimeBetweenEmpty seconds with a starting argument of 0.
            Wait2Empty = new WaitPauseObject(TimeBetweenEmpty, 0, this.Empty);

            Wait2Empty.Activate();
        }

        /// <summary>
        /// Event handler for emptying silo
        /// </summary>
        /// <param name="obj">The wait process</param>
        /// <param name="temp">Amount</param>
        private void Empty(WaitPauseObject obj, object temp)
        {
            try
            {
                // The automatic transfer amount is brought up to date before the silo contents are
                // read.
                if (this.AutomaticTransferStatus != null)
                    this.AutomaticTransferStatus.UpdateAmountAtLocation();

                // Without a destination or without rock, the timer is paused instead of firing
                // with nothing to move.
                if (this.TransportDestination != null && this.RockData.RockInfoList.Count > 0)
                {
                    double amount = 0;

                    // start is not allowed to set a value????
                    if (Convert.ToInt64(temp) != 0)
                    {
                        amount = Convert.ToInt64(temp);

                    }

                    // Beräkna mängden som ska lastas från möjlig maxlast
                    amount = LocationDataForSilo.EmptySpeedKilosPerHour * (this.TimeBetweenEmpty / 3600.0);

                    // Om amount är större än vad som finns i siloen ta den lilla mängden
                    if (this.RockData.RockInfoList[0].Amount < amount)
                        amount = (double)this.RockData.RockInfoList[0].Amount;

                    // This amount is the limit the main loop checks. A value of 0 or less keeps
                    // the silo out of the work list.
                    this.MaxAmountToAutomaticallyTransport = amount;

                    // The rock is cloned before the fetch so its type survives after the entry is
                    // drained from the list.
                    RockInfo lRockInfo = this.RockData.RockInfoList[0].Clone();
                    

                     // Check what type of rock to transport ( one at a time )
                    if (lRockInfo.RockType != this.LastTransportRockType)
                    {
                        // Only one rock type is moved per tick. A new type needs its own
                        // destination, and none means pausing until a restart.
                        this.SetTransportDestination(this.currentActivityStatus, lRockInfo, null);

                        if (this.TransportDestination == null)
                        {
                            // No destination -> pause and wait for restart
                            this.PauseAutomaticEmpty();
                            return;
                        }
                    }

                    // Correct amount with CurrentActivityCycleTransportAlternative not definied
                    this.FetchAmount((long)amount, -1, this.CurrentActivityStatus.CurrentTransportAlternative, RockTypeEnum.Undefined);

                    //Lägga till för öka where the rock are going
                    lRockInfo.Amount = (long)amount;

                    // Passing 1 makes the destination update its statistics for the received rock.
                    this.TransportDestination.AddRock(lRockInfo, 1);

                    // A tick that put the silo into ForcedWait pauses the timer. Otherwise the
                    // timer restarts for the next interval.
                    if (this.State == LocationStateEnum.ForcedWait)
                    {
                        this.PauseAutomaticEmpty();
                    }
                    else if (this.TransportDestination != null)
                    {
                        this.ContinueAutomaticEmpty();
                    }
                }
                else
                {
                    this.PauseAutomaticEmpty();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Pause silo automatic emptying
        /// </summary>
        private void PauseAutomaticEmpty()
        {
            if (this.Wait2Empty != null)
            {
                // While an automatic transfer still has flow, the timer keeps running.
                if (this.AutomaticTransferStatus == null || this.AutomaticTransferStatus.TotalFlow <= 0)
                    this.Wait2Empty.Pause();
            }
        }

        /// <summary>
        /// Continue automatic emptying of silo
        /// </summary>
        private void ContinueAutomaticEmpty()
        {
            // This assumes Wait2Empty exists, so every caller must check it for null first.
            this.Wait2Empty.ContinueWithRestart();
        }
        /// <summary>
        /// The destination the silo transports its rock to
        /// </summary>
        internal override MineLocation TransportDestination
        {
            get
            {
                return base.TransportDestination;
            }
            set
            {
                // Assigning the same destination again has no effect, so the empty timer is
                // neither restarted nor paused.
                if (base.TransportDestination != value)
                {
                    base.TransportDestination = value;

                    // If we got TransportDestination
                    if (this.TransportDestination != null)
                    {
                        // Timed emptying runs only with direct connection, no vehicles, and a
                        // positive limited speed.
                        if (!this.loadingAndTransportActivity.AreVehiclesNeeded && this.LocationDataForSilo.ConnectDirectlyToEndLocation && this.LocationDataForSilo.EmptySpeedKilosPerHour > 0 && this.LocationDataForSilo.LimitedEmptySpeed)
                        {
                            // A destination that accepts automatic receive is fed by the automatic
                            // transfer flow instead of the timer.
                            if (!this.TransportDestination.AutomaticReceiveSupport)
                            {
                                if (Wait2Empty == null)
                                {
                                    this.StartEmptyProcess();
                                }
                                else
                                {
                                    this.ContinueAutomaticEmpty();
                                }
                            }
                        }
                        else
                        {
                            // Do not empty silo
                            this.PauseAutomaticEmpty();
                        }
                    }
                    else
                    {
                        // Do not empty silo
                        this.PauseAutomaticEmpty();
                    }
                }
            }
        }


        /// <summary>
        /// The current state of location 
        /// </summary>
        public override LocationStateEnum State
        {
            get
            {
                return base.State;
            }
            set
            {
                // The base state is set first, so PauseAutomaticEmpty sees the new state.
                base.State = value;
                switch (value)
                {
                    case LocationStateEnum.ForcedWait:
                        {
                            // We have started automatic empty process
                            if (this.Wait2Empty != null)
                            {
                                // Then we pause it
                                this.PauseAutomaticEmpty();
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// A silo always has more work
        /// </summary>
        public override bool AnymoreWork
        {
            get
            {
                // A silo is always counted as having work, so it never drops out for lack of work.
                return true;
            }
        }

        /// <summary>
        /// The Activity for the Silo
        /// </summary>
        public Baseclasses.Activity LoadingAndTransportActivity
        {
            get
            {
                return this.loadingAndTransportActivity;
            }
            set
            {
                if (value != null && value.Type == ActivityTypeEnum.LoadingTransport)
                {
                    loadingAndTransportActivity = value;
                }
                else
                {
                    throw new Exception("Cannot set the loading and thansport activity for a silo to another activity type!");
                }
            }
        }

        /// <summary>
        /// Is the Most Top level activity started
        /// </summary>
        internal override bool IsActivityCycleStarted
        {
            get
            {
                // This reads currentActivityStatus without a null check, so it is only valid after
                // Body has built the activity cycle.
                return this.currentActivityStatus.HasStarted;
            }
        }

        public virtual void NewLoadingTransportStatisticPeriod()
        {
                // The fill stays 0 for unlimited capacity, and it is capped at 1 when the silo
                // holds more than its capacity.
                double fill = 0;

                if (!this.LocationData.UnlimitedCapacity)
                {
                    double empty = this.LocationData.MaximumCapacityKilo;

                    fill = (empty - this.FreeAmount) / empty;

                    if (fill > 1)
                    {
                        fill = 1;
                    }

                }


                // Each period records the total amount and the fill fraction for the whole silo,
                // under an empty activity id.
                this.lTStatistic.Add(LTStatisticSettings.StatTypeEnum.LoadingAndTransport, Guid.Empty, TotalAmount);
                this.lTStatistic.Add(LTStatisticSettings.StatTypeEnum.FillPercent, Guid.Empty, fill);
        }
    }
}
