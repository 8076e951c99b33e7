/*
 * Models the head of a conveyor as a mine location. Vehicles dump rock into it, and its own
 * simulation process moves that rock in timed chunks to a paired ConveyorEndLocation. Body waits
 * until the layout lets the station open and any pending fetch links are done. It then loops: it
 * sleeps on olLogic until rock is present and the end location accepts rock, transfers one chunk,
 * and holds for the chunk period. AddRock, the destination callbacks and DependentMasterDone wake
 * that process, or take the station down and bring it up in the layout as it fills and drains.
 * Stop intervals kept in LastStopTime and CurrentStopTime, and waits reported through
 * VehicleHasWaited, are turned into per-period lists by CollectStatistics.
 */
using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;
using Troschuetz.Random;


namespace SyvoLia.Baseclasses
{
    #region ConveyorStartLocation 

    public class ConveyorStartLocation : MineLocation
    {

        #region Class data members

        private bool bringUpWhenEmpty;

        private ConveyorLocationData LocationDataForConveyor;
        private ConveyorEndLocation EndLocation;

        /// <summary>
        /// Simulation time at which the running stop began, or at which CollectStatistics last
        /// split it at a period boundary; 0 means no stop is running.
        /// </summary>
        private double LastStopTime;
        /// <summary>
        /// Stop seconds gathered in the current statistics period, appended and reset by
        /// CollectStatistics.
        /// </summary>
        private double CurrentStopTime;
        /// <summary>
        /// Seconds held between chunks; Body replaces this default from the general settings and
        /// may stretch it.
        /// </summary>
        private double timeBetweenChunks = 300;

        /// <summary>
        /// Sum and count of vehicle waits in the current period, reset together with the maximum
        /// after each period is recorded.
        /// </summary>
        private double TotalVehicleWaitTime;
        private int TotalVehicleWaitTimes;
        private int StatisticsMaxVehicleWaitTimeInSeconds;

        public List<ValueInfo> StatisticsStopTime;
        public List<ValueInfo> StatisticsPeriodicMaxVehicleWaitTimeInSeconds; // In seconds
        public List<ValueInfo> StatisticsPeriodicAverageVehicleWaitTime; // In seconds

        #endregion


        #region Constructors and destructor

        public ConveyorStartLocation(LocationData locationData)
            :
            base(LocationTypeEnum.TTP, locationData, false)
        {
            // The cast requires the passed data to be ConveyorLocationData; any other LocationData
            // throws InvalidCastException here.
            LocationDataForConveyor = (ConveyorLocationData)locationData;
        }

        #endregion


        #region Methods
        
        public override void CollectStatistics()
        {
            base.CollectStatistics();

            // Acts when stop time was counted or a stop is running, or when the station is in the
            // layout but still closed; in any other period nothing is appended, not even the
            // vehicle wait figures.
            if ((CurrentStopTime > 0) || (LastStopTime != 0) || ((LastStopTime == 0) && (!availableToRecieveRock) && (AvailableInLayout)))
            {
                // A stop still running at period end is split: its time so far is charged to this
                // period and LastStopTime moves to now. In period 0 with LastStopTime 0,
                // everything from time 0 is charged.
                if (!availableToRecieveRock)
                {
                    if (LastStopTime != 0 || Simulator.Instance.CurrentPeriod == 0)
                        CurrentStopTime += Simulator.Instance.CurrentSimulationTime - LastStopTime;
                    LastStopTime = Simulator.Instance.CurrentSimulationTime;
                }
                // Wait figures are written only if some wait reached a whole second, because the
                // maximum is kept as an int.
                if (StatisticsMaxVehicleWaitTimeInSeconds > 0)
                {
                    if (StatisticsPeriodicMaxVehicleWaitTimeInSeconds == null)
                    {
                        StatisticsPeriodicMaxVehicleWaitTimeInSeconds = new List<ValueInfo>();
                    }
                    if (StatisticsPeriodicAverageVehicleWaitTime == null)
                    {
                        StatisticsPeriodicAverageVehicleWaitTime = new List<ValueInfo>();
                    }

                    StatisticsPeriodicAverageVehicleWaitTime.Add(new ValueInfo(Simulator.Instance.CurrentPeriod, StatisticsAverageVehicleWaitTime));
                    StatisticsPeriodicMaxVehicleWaitTimeInSeconds.Add(new ValueInfo(Simulator.Instance.CurrentPeriod, StatisticsMaxVehicleWaitTimeInSeconds));
                    StatisticsMaxVehicleWaitTimeInSeconds = 0;
                    TotalVehicleWaitTime = 0;
                    TotalVehicleWaitTimes = 0;
                }


                if (StatisticsStopTime == null)
                {
                    StatisticsStopTime = new List<ValueInfo>();
                }
                StatisticsStopTime.Add(new ValueInfo(Simulator.Instance.CurrentPeriod, CurrentStopTime));
                CurrentStopTime = 0;
            }
        }

        public override void Body()
        {
            // InitLocation resolves EndLocation, which the rest of Body uses without null checks,
            // so it must run first.
            InitLocation();
            InternalMode = InternalModeEnum.NotAvail;
            availableToRecieveRock = false;
            // Wait until we're available in the layout. But then we should be empty also.
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            while (!AvailableInLayout)
            {
                olLogic.Wait(this); // Wait until we're available in the layout
            }

            // A truck with a fetch link already on this location must finish first, so the station
            // is not counted as open before then.
            while ((DependentMasterObjects != null) && (!DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.FetchRock))) // Wait until any waiting fetchrock on us are done. So the truck will fetch rock even if we become available.
            {
                olLogic.Wait(this);
            }

            availableToRecieveRock = true;
            State = LocationStateEnum.Empty;
            InternalMode = InternalModeEnum.Free;

            MineLayout layout;
            // The layout is told the station is open only if rock can move on right away or there
            // is room to take more.
            if (EndLocation.AvailableToRecieveRock || (FreeAmount > 0))
            {
                layout = Simulator.Instance.Layout;
                layout.DestLocationGotAvailable(this);
            }


            long chunk;
            // Chunk size in kilos is the emptying rate times the chunk period of the general
            // settings, e.g. 7200 kg/h * 300 s / 3600 = 600 kg. Rounded to whole kilos.
            timeBetweenChunks = Simulator.Instance.Settings.timeBetweenEmpty;
            // For example, 7200 kg/h with a 300 s period gives a chunk of 600 kg.
            chunk = (long)Math.Round((LocationDataForConveyor.EmptySpeedInKilosPerHour * timeBetweenChunks) / 3600, 0);
            if (!LocationData.UnlimitedCapacity)
            {
                // With limited capacity the chunk is at least 200 kg and at most the capacity. The
                // period is recomputed from the new chunk and the rate so that the mean emptying
                // rate stays the same; for example, 1200 kg/h over 300 s gives 100 kg, which is
                // raised to 200 kg.
                if (chunk < 200)
                {
                    chunk = 200;
                    timeBetweenChunks = (chunk / LocationDataForConveyor.EmptySpeedInKilosPerHour) * 3600;
                }
                if (chunk > LocationData.MaximumCapacityKilo)
                {
                    chunk = (long)LocationData.MaximumCapacityKilo;
                    timeBetweenChunks = (chunk / LocationDataForConveyor.EmptySpeedInKilosPerHour) * 3600;
                }
            }
            while (!Terminated)
            {
                // Woken through olLogic.Order from AddRock, NewDestinationHasBecomeAvailable or a
                // fetch link.
                while ((RockData.RockInfoList == null) || (RockData.RockInfoList.Count == 0) || !EndLocation.AvailableToRecieveRock)
                {
                    olLogic.Wait(this);
                }

                ActivitiesDone += 1;

                // Passing -1 lets an unlimited station move its whole first rock entry in a single
                // step.
                if (TransferRockToEndLocation(LocationData.UnlimitedCapacity == false ? chunk : -1))
                {
                    // Taking rock out may have given a full, closed station room again, so it is
                    // reopened and the dump spot resource is released for waiting vehicles.
                    if ((!AvailableToRecieveRock) && (FreeAmount > 0))
                    {
                        BringUpStation();
                    }
                    if (DumpSpotFullResource != null)
                    {
                        DumpSpotFullResource.BringUp();
                    }

                    // Hold advances this process by the chunk period, and that is what sets the
                    // emptying rate. Unlimited or zero-speed conveyors go straight to the next
                    // chunk.
                    if ((!LocationData.UnlimitedCapacity) && (LocationDataForConveyor.EmptySpeedInKilosPerHour > 0))
                    {
                        Hold(timeBetweenChunks);
                    }
                    // If the end location filled during this transfer, register with it so that it
                    // can call for the remaining rock later.
                    if (!EndLocation.AvailableToRecieveRock && RockData.RockInfoList.Count > 0)
                    {
                        EndLocation.ConveyorStartHasRockWaiting(this);
                    }
                }
            }
            Cancel();
        }

        public override void AddRock(RockInfo rock, Byte updateStatistics)
        {
            // Works on a copy from Clone rather than on the caller's RockInfo.
            rock = rock.Clone();
            double FreeAmountBeforeAdd = FreeAmount;

            // Only rock arriving at an empty station triggers a wake-up; while rock is already
            // queued, the process is either running or already registered as waiting.
            if ((RockData.RockInfoList == null) || (RockData.RockInfoList.Count == 0))
            {
                if (EndLocation.AvailableToRecieveRock)
                {
                    this.olLogic.Order();
                }
                else // If we're empty, and the end location isn't available, then mark us as waiting with rock.
                {
                    EndLocation.ConveyorStartHasRockWaiting(this);
                }
            }
            base.AddRock(rock, updateStatistics);
            if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None)
            {
                if (((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.AmountReceivedAndHauled) != 0) && Simulator.DebugFilters.ShallDebugLocation(this))
                {
                    // Log4Net
                    Simulator._logger.InfoFormat("{0}: loc {1} Receives {2}kg. Free amount:{3}", Simulator.Instance.CurrentSimulationTime, this.Name, rock.Amount, FreeAmount);
                }
            }

            // Only the change from having room to being full closes the station, so repeated adds
            // while full do not start a second stop.
            if (FreeAmountBeforeAdd > 0 && FreeAmount <= 0) // This location goes full
            {
                TakeDownStation();

                // The dumping location may be waiting
                if (!EndLocation.AvailableToRecieveRock)
                    DumpSpotFullResource.TakeDown();
            }
        }


        public override void DestinationHasBecomeUnAvailable(MineLocation loc)
        {

            // Acts only for its own end location, and only when capacity is limited, the station
            // has no room and it is still open.
            if (loc == this.EndLocation && !this.LocationDataForConveyor.UnlimitedCapacity && this.FreeAmount <= 0 && this.AvailableToRecieveRock)
            {
                TakeDownStation();

                // A negative free amount means the station holds more rock than its capacity, so
                // the dump spot is taken down as well.
                if (FreeAmount < 0) // The dumping location may be waiting
                    DumpSpotFullResource.TakeDown();
            }
        }

        public override void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
        {
            // Other destinations are ignored; only the paired end location matters here.
            if (loc == EndLocation)
            {
                if (!AvailableToRecieveRock)
                {
                    // With rock queued, the station stays closed and its own process is woken to
                    // move the rock. An empty station is reopened instead.
                    if ((RockData.RockInfoList != null) && (RockData.RockInfoList.Count > 0))  // If we've got any rock waiting, the raise an event indicating it's waiting
                    {
                        if (EndLocation.AvailableToRecieveRock)
                        {
                            olLogic.Order();
                        }
                    }
                    else
                    {
                        BringUpStation();
                    }

                    // Reached when BringUpStation reopened the station: one waiting vehicle is
                    // released and the process is scheduled.
                    if (AvailableToRecieveRock)
                    {
                        if (WaitList.Current > 0)
                        {
                            WaitList.Order(); // Wake up waiting vehicles
                        }
                        olLogic.Order(); // Schedule myself to work
                    }
                }
                else
                {
                    // The station is already open, so the only thing to do is wake its own process
                    // if that process is waiting.
                    if (olLogic.Current > 0) // The start location is waiting
                    {
                        if ((RockData.RockInfoList != null) && (RockData.RockInfoList.Count > 0)) // If we've got rock
                        {
                            olLogic.Order();
                        }
                        else
                        {
                            if (bringUpWhenEmpty)
                            {
                                bringUpWhenEmpty = false;
                                BringUpStation();
                            }
                        }
                    }
                }
            }
        }

        public override TransportDestinationStatus CanRecieveRock(RockInfo rock, Int32 fromArea, Guid fromOtherLocationID, WorkAreaTypeEnum workAreaType)
        {
            // Open with room gives AvailableForOperation, open but full gives BusyNow, and closed
            // or out of the layout gives AvailableLater.
            if (AvailableInLayout && AvailableToRecieveRock)
            {
                if (((LocationData)this.LocationData).UnlimitedCapacity || (FreeAmount > 0))
                {
                    return TransportDestinationStatus.AvailableForOperation;
                }
                else
                {
                    return TransportDestinationStatus.BusyNow;
                }
            }
            else
            {
                return TransportDestinationStatus.AvailableLater;
            }
        }

        public override void DependentMasterDone(IDependentMaster master, TriggerOnEnum trigger, LinkActionTypeEnum triggerType)
        {
            base.DependentMasterDone(master, trigger, triggerType);

            switch (trigger)
            {

                case TriggerOnEnum.FetchRock:
                    // After a fetch on this station completes while it is closed, reopening is
                    // offered if the end location's total is below this station's own maximum
                    // capacity.
                    if (!availableToRecieveRock && !LocationData.UnlimitedCapacity && EndLocation.TotalAmount < LocationData.MaximumCapacityKilo)
                    {
                        Simulator.Instance.Layout.DestLocationGotAvailable(this);
                    }
                    break;
            }
        }

        public override double GetWorkStatusAndCause(out String info)
        {
            info = null;
            // LastStopTime 0 means no stop is running, so -1 is returned. Otherwise the result is
            // the stop start time, and the cause is the end location.
            if (LastStopTime == 0)
            {
                return -1;
            }
            info = String.Format("End destination {0} is not available\n", EndLocation.Name);
            return LastStopTime;
        }

        public void VehicleHasWaited(double time)
        {
            // The maximum is truncated to whole seconds, so a wait of 12.7 s is stored as 12.
            if (time > StatisticsMaxVehicleWaitTimeInSeconds)
            {
                StatisticsMaxVehicleWaitTimeInSeconds = (int)time;
            }
            TotalVehicleWaitTime += time;
            TotalVehicleWaitTimes++;
        }

        #endregion


        #region Private methods


        protected override bool InitLocation()
        {
            bool ok = base.InitLocation();

            // Body, AddRock and DestinationHasBecomeUnAvailable bring up and take down this
            // resource as the station gains room or fills.
            DumpSpotFullResource = new Resource(LocationData.DumpLocations);

            MineLayout layout = Simulator.Instance.Layout;
            // The cast requires that the ID resolves to a ConveyorEndLocation.
            EndLocation = (ConveyorEndLocation)layout.FindLocation(((ConveyorLocationData)this.LocationData).EndLocationID);

            // If the end location is not yet in the layout, this station registers as a
            // FetchRock-linked dependent on the end location's ObjectStarted trigger; Body waits
            // on such links.
            if (!EndLocation.AvailableInLayout) // When the end location become available, I'm potentially available to work.
            {
                EndLocation.AddDependentSlaveObject(this, null, TriggerOnEnum.ObjectStarted, LinkActionTypeEnum.FetchRock, ModifyDependentEnum.ModifyExisting, 0);
            }

            return ok;
        }


        // Returns true, if hauled.

        private bool TransferRockToEndLocation(long amount)
        {
            if (EndLocation.AvailableToRecieveRock)
            {
                // We need to clone the rockinfo to avoid overriding RockInfo(Amount)
                RockInfo rock = RockData.RockInfoList[0].Clone();

                // A positive amount caps the part of the first entry that is moved; a first entry
                // of 900 kg with a 600 kg chunk moves 600 kg.
                if (amount > 0 && rock.Amount > amount)
                {
                    rock.Amount = amount;
                }

                // Capped to the end location's free amount rounded up, so a free amount of 150.3
                // kg lets 151 kg through, and the station is registered for the rest.
                if (Math.Ceiling(EndLocation.FreeAmount) < rock.Amount)
                {
                    rock.Amount = (long)Math.Ceiling(EndLocation.FreeAmount);
                    EndLocation.ConveyorStartHasRockWaiting(this);
                }

                // Rock is removed here before it is handed to the end location, so the same amount
                // is never held in both places.
                FetchAmount(rock.Amount, -1, 0, rock.RockType);

                EndLocation.TransportRock(rock, this);

                if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None)
                {
                    if (((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.AmountReceivedAndHauled) != 0) && Simulator.DebugFilters.ShallDebugLocation(this))
                    {
                        // Log4Net
                        Simulator._logger.InfoFormat("{0}: loc {1} transfers {2}kg to {3}. Free amount:{4}", Simulator.Instance.CurrentSimulationTime, this.Name, rock.Amount, EndLocation.Name, FreeAmount);
                    }
                }

                // If the vehicle has waited, bring it up again
                if (WaitList.Current > 0 && FreeAmount > 0 && AvailableToRecieveRock)
                {
                    // Every waiting vehicle is woken, because the freed room may be enough for
                    // more than one of them.
                    WaitList.OrderAll();
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Conveyor-limited example: 20000 kg dumped by the vehicle in 100 s is 200 kg/s. With 5000
        /// kg free and 36000 kg/h (10 kg/s), the extra 15000 kg needs 1500 s, so the total becomes
        /// 100 + 1400 = 1500 s.
        /// </summary>
        protected override double GetTotalDumpTime(double dumpTimeForVehicle, long amountToDump, double freeAmountBeforeDump)
        {
            double totalDumpTime = dumpTimeForVehicle; // Assume the vehicle is the bottleneck
            double vehicleDumpSpeed = amountToDump / dumpTimeForVehicle;

            if (!LocationData.UnlimitedCapacity)
            {
                if (freeAmountBeforeDump < amountToDump)
                {
                    if ((LocationDataForConveyor.EmptySpeedInKilosPerHour / 3600) < vehicleDumpSpeed)
                    {
                        double extraRockInTonNeeded = amountToDump - freeAmountBeforeDump;
                        double extraDumpTimeNeeded = extraRockInTonNeeded / (LocationDataForConveyor.EmptySpeedInKilosPerHour / 3600);
                        if (extraDumpTimeNeeded > dumpTimeForVehicle)
                        {
                            totalDumpTime += (extraDumpTimeNeeded - dumpTimeForVehicle);
                        }
                    }
                }
            }
            return totalDumpTime;
        }

        private void TakeDownStation()
        {
            // The stop start is recorded only once, and only while the station is still open; this
            // check runs before the layout is told.
            if (AvailableToRecieveRock && LastStopTime == 0)
            {
                LastStopTime = Simulator.Instance.CurrentSimulationTime;
            }
            Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
        }


        private void BringUpStation()
        {
            Simulator.Instance.Layout.DestLocationGotAvailable(this);
            // This check runs after the layout call, so the stop is closed only if the station is
            // open once the call returns.
            if (AvailableToRecieveRock && LastStopTime > 0)
            {
                CurrentStopTime += Simulator.Instance.CurrentSimulationTime - LastStopTime;
                LastStopTime = 0;
            }
        }
        #endregion


        #region Properties

        public Int32 MaxWaitTimeForVehicles
        {
            get { return EndLocation.MaxWaitTimeForVehicles; }
        }
        public override bool HasWork
        {
            // Reads Count directly, without the null check that Body applies to the list.
            get { return (RockData.RockInfoList.Count > 0); }
        }
        public override bool AnymoreWork
        {
            // Always true, so the station never reports that it has run out of work.
            get { return true; }
        }

        private int StatisticsAverageVehicleWaitTime
        {
            get
            {
                // Integer mean, truncated: 3 waits totalling 100 s give 33. With no waits the
                // result is 0.
                if (TotalVehicleWaitTimes == 0)
                {
                    return 0;
                }
                else
                {
                    return (int)(TotalVehicleWaitTime / TotalVehicleWaitTimes);
                }
            }
        }
        #endregion
    }

    #endregion
}
