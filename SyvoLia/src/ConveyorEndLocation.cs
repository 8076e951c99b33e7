/*
 * Models the end of a conveyor, where rock arrives from connected start locations or directly
 * through AddRock. Arriving rock is queued in TransportInfo by remaining travel time, and the Body
 * process loop hands each item to TransferLocation once its time has run out. TransportRock and
 * Body share TransportProcessResource: each subtracts the belt's TimeRunningSinceLastReset from
 * every queued item and then resets it, so queued times stay relative to now.
 * CurrentAmountInKilos, set against the capacity worked out in InitLocation, drives FreeAmount,
 * and filling up reports the location unavailable and opens a stop interval in LastStopTime. Shift
 * changes come in through ScheduledToWorkAndAvailableChanged, which takes the belt down or brings
 * it up.
 */
using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class ConveyorEndLocation : MineLocation
    {
        /// <summary>
        /// Delay handed to GlobalWaitProcess when Body schedules RaiseContentChanged after the
        /// location's rock content has emptied.
        /// </summary>
        private const int TimeBetweenContentChangedEvents = 1800;

        /// <summary>
        /// Body's view of TransferLocation: ShallBeChecked lets the loop run in Work mode, and
        /// CannotReceiveRock keeps it in WaitingForOtherLocation until the destination accepts the
        /// head item.
        /// </summary>
        private enum TransferLocationStatusEnum { ShallBeChecked, CannotReceiveRock };
        
        /// <summary>
        /// One entry per connected start location; TransportRock finds the entry by start location
        /// ID to get the belt length, and InitLocation uses the longest length for capacity method
        /// 2.
        /// </summary>
        public List<ConveyorConnectionInfo> ConveyorConfiguration=new List<SyvoLia.Baseclasses.ConveyorConnectionInfo>();

        
        /// <summary>
        /// Statistics. List of stopping times.
        /// </summary>
        public List<ValueInfo> StatisticsStopTime;

        
        /// <summary>
        /// One entry per statistics period, appended by CollectStatistics only in periods where a
        /// nonzero vehicle wait was recorded.
        /// </summary>
        public List<ValueInfo> StatisticsPeriodicMaxVehicleWaitTimeInSeconds;

        
        /// <summary>
        /// Filled from StatisticsAverageVehicleWaitTime in the same periods as the maximum list, so
        /// both lists stay aligned by period.
        /// </summary>
        public List<ValueInfo> StatisticsPeriodicAverageVehicleWaitTime;

        
        public int MaxWaitTimeForVehicles;

        /// <summary>
        /// Set once in InitLocation, and Double.MaxValue when the active method is unlimited;
        /// FreeAmount subtracts CurrentAmountInKilos from it.
        /// </summary>
        private double maximumCapacityForCurrentMethod; 
        
        
        /// <summary>
        /// Simulation time at which the current stop began, or 0 when no stop is open; the code
        /// throughout treats 0 as running.
        /// </summary>
        private double LastStopTime;
        
        
        /// <summary>
        /// Stopped time accumulated in the current statistics period; CollectStatistics writes it
        /// out and clears it.
        /// </summary>
        private double CurrentStopTime;
        
        /// <summary>
        /// Models the running belt: Body Uses it for the head item's remaining time, and its
        /// TimeRunningSinceLastReset tells how far every queued item has travelled.
        /// </summary>
        private Resource TransportProcessResource = new Resource(-1);
        
        /// <summary>
        /// Rock on the belt, kept in ascending TimeUntilEndLocation order, so index 0 is the next
        /// item to reach the end.
        /// </summary>
        private List<ConveyorTransportInfo> TransportInfo = new List<ConveyorTransportInfo>();
        
        /// <summary>
        /// Receiver of delivered rock, resolved in InitLocation from TransferToLocationID.
        /// </summary>
        private MineLocation TransferLocation;
        
        private double ShiftTime;

        /// <summary>
        /// Set through AssignShiftSchedule; Body registers it with ShiftProcess when the process
        /// starts.
        /// </summary>
        private Shift ShiftSchedule;
        
        /// <summary>
        /// Kilos accepted but not yet delivered: raised in TransportRock, lowered after each
        /// delivery in Body.
        /// </summary>
        private double CurrentAmountInKilos;
        
        /// <summary>
        /// Sum of the waits passed to VehicleHasWaited this period; reset by CollectStatistics.
        /// </summary>
        private double TotalVehicleWaitTime;
        
        /// <summary>
        /// Number of VehicleHasWaited calls this period, the divisor for
        /// StatisticsAverageVehicleWaitTime.
        /// </summary>
        private int TotalVehicleWaitTimes;
        
        /// <summary>
        /// Longest single wait this period, truncated to int; a nonzero value is also what makes
        /// CollectStatistics write the vehicle wait lists.
        /// </summary>
        private int StatisticsMaxVehicleWaitTimeInSeconds;
        
        /// <summary>
        /// Start locations that reported rock they could not send; Body drains this list and
        /// notifies each one when a delivery frees the location.
        /// </summary>
        private List<ConveyorStartLocation> StartLocationsWithRock = new List<ConveyorStartLocation>(5);
        
        private ShiftStatus  CurrentShiftStatus;

        /// <summary>
        /// True while a RaiseContentChanged callback is pending, so Body schedules at most one at a
        /// time.
        /// </summary>
        private bool ShallFlagForChangedContent;

        /// <summary>
        /// The same object as the constructor's locationData, cast once to reach the
        /// conveyor-specific settings.
        /// </summary>
        private ConveyorLocationData locationDataForConveyor;
        
        public ConveyorEndLocation(LocationData locationData)
            : base(BaseLocation.LocationTypeEnum.BTP, locationData,false)
        {
            // The cast throws InvalidCastException unless the data passed in is a
            // ConveyorLocationData.
            locationDataForConveyor = (ConveyorLocationData)locationData;
            // The inherited list is created or cleared, so it always starts empty here.
            if (statisticWaitTimesForActivities == null)
                statisticWaitTimesForActivities = new InfoList();
            else
                statisticWaitTimesForActivities.Clear();
        }

        /// <summary>
        /// Runs once per statistics period: it closes out stop time and vehicle wait figures for
        /// the period and resets their accumulators.
        /// </summary>
        public override void CollectStatistics()
        {
            base.CollectStatistics();
            // Stop time is recorded when some was gathered this period, when a stop is still open,
            // or when the location is in the layout and cannot take rock.
            if (CurrentStopTime > 0 || LastStopTime!=0 || (LastStopTime == 0 && !availableToRecieveRock && AvailableInLayout))
            {
                if (!AvailableToRecieveRock)
                {
                    // An open stop is counted up to now and restarted from now. For example, a
                    // stop opened at 500 and checked at 800 adds 300 here, and the next period
                    // counts from 800. With no open stop the time is only added in period 0.
                    if (LastStopTime != 0 || Simulator.Instance.CurrentPeriod == 0)
                        CurrentStopTime += Simulator.Instance.CurrentSimulationTime - LastStopTime;
                    LastStopTime = Simulator.Instance.CurrentSimulationTime; // to continue
                }
                if (StatisticsStopTime == null)
                    StatisticsStopTime = new List<ValueInfo>();
                StatisticsStopTime.Add(new ValueInfo(Simulator.Instance.CurrentPeriod, CurrentStopTime));
                // Cleared so the next period gathers its own stop time.
                CurrentStopTime = 0;
            }
            // Vehicle wait statistics are written only for periods in which some vehicle waited
            // longer than zero.
            if (StatisticsMaxVehicleWaitTimeInSeconds > 0)
            {
                if (StatisticsPeriodicMaxVehicleWaitTimeInSeconds == null)
                    StatisticsPeriodicMaxVehicleWaitTimeInSeconds = new List<ValueInfo>();
                if (StatisticsPeriodicAverageVehicleWaitTime == null)
                    StatisticsPeriodicAverageVehicleWaitTime = new List<ValueInfo>();
                StatisticsPeriodicAverageVehicleWaitTime.Add(new ValueInfo(Simulator.Instance.CurrentPeriod, StatisticsAverageVehicleWaitTime));
                StatisticsPeriodicMaxVehicleWaitTimeInSeconds.Add(new ValueInfo(Simulator.Instance.CurrentPeriod, StatisticsMaxVehicleWaitTimeInSeconds));
                StatisticsMaxVehicleWaitTimeInSeconds = 0;
                TotalVehicleWaitTime = 0;
                TotalVehicleWaitTimes = 0;
            }
        }

        /// <summary>
        /// Puts rock on the belt: it updates queued times, builds a transport item for the source's
        /// belt length, stores the rock, marks the location unavailable if it is now full, and
        /// inserts the item in arrival order.
        /// </summary>
        public void TransportRock(RockInfo rock, ConveyorStartLocation startLoc)
        {
            // A zero amount adds no queue entry, but it still reports the location unavailable and
            // opens a stop.
            if (rock.Amount == 0)
            {
                // Get rid of a possibly remaining waittimeborder, the rock should not be counted
                Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                LastStopTime = Simulator.Instance.CurrentSimulationTime;
                return;
            }

            if (Simulator.SimulationDebugLevel != 0 && ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.AmountReceivedAndHauled) != 0) && 
                Simulator.DebugFilters.ShallDebugLocation(this)
                )
            {
                Simulator._logger.InfoFormat("{0}: loc {1} Receives {2}kg from {3}. Left:{4}",
                        Simulator.Instance.CurrentSimulationTime, Name, rock.Amount, startLoc.Name,
                        State == LocationStateEnum.Inactive || RockData.RockInfoList.Count == 0 ? "Inget" : RockData.RockInfoList[0].Amount.ToString());
                   
                
            }

            // Reduce wait-times in current list
            for (int j = 0; j < TransportInfo.Count; j++)
                TransportInfo[j].TimeUntilEndLocation -= TransportProcessResource.TimeRunningSinceLastReset;
            // The belt time run so far has just been subtracted from every queued item, so it is
            // reset here to keep it from being subtracted twice. For example, items at 10 and 25
            // after 4 seconds of running become 6 and 21.
            TransportProcessResource.ResetRunning();
            ConveyorTransportInfo newTransport = null;
            if (startLoc != null)
            {
                int cci;
                // Linear search for the connection whose start location ID matches startLoc; the
                // loop body is empty, and cci ends at the matching index.
                for (cci=0; cci < ConveyorConfiguration.Count && ConveyorConfiguration[cci].StartLocation.ID!=startLoc.ID;cci++);
                // The matching connection's length and the configured belt speed give the new item
                // its travel time.
                newTransport = new ConveyorTransportInfo(rock, ConveyorConfiguration[cci].LengthInMetersToEndLocation, locationDataForConveyor.SpeedInMetersPerSecond);
            }
            else
            {
                // Rock added directly through AddRock has no start location and is queued with a
                // length of zero.
                newTransport = new ConveyorTransportInfo(rock, 0, 1);
            }
            

            // The rock goes into this location's RockData now; Body later removes it with
            // FetchAmount when the item is delivered.
            base.AddRock(rock,1);
            // FreeAmount is read before the amount rises, so crossing to full can be detected. For
            // example, with capacity 1000 and 900 held, a 150 kg rock takes free space from 100 to
            // -50 and marks the location unavailable.
            double prevFreeAmount = FreeAmount;
            CurrentAmountInKilos += rock.Amount;
            if (prevFreeAmount > 0 && FreeAmount <= 0)
            {
                // Det blir av med waittime här
                if (WaitList.Current > 0)
                    WaitList.OrderAll();               
                Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                LastStopTime = Simulator.Instance.CurrentSimulationTime;
            }

            // Place rockinfo into the transportlist in a correct position order by needed remaining time
            int i = 0;
            // Stops at the first item that needs strictly more time, so a new item with an equal
            // time goes after the existing ones.
            while (i < TransportInfo.Count)
                if (TransportInfo[i].TimeUntilEndLocation > newTransport.TimeUntilEndLocation)
                    break;
                else
                    ++i;
            // The new item becomes the head. Body is either woken from LoadingHalted, or its
            // running Use, timed for the old head, is released so that the loop runs again against
            // the shorter time.
            if (i == 0)
            {
                // Reset remarked hopper (if it is)
                if (TransportInfo.Count == 0 && InternalMode == BaseLocation.InternalModeEnum.LoadingHalted && IsShiftInWorkMode)
                    olLogic.Order();
                else
                {
                    // take down conveyor      
                    if (TransportProcessResource.Current > 0)
                        TransportProcessResource.ReleaseAll(false);
                }
                // Index 0 is where the loop stopped in this branch; the separate insert keeps the
                // wake-up logic tied to a new head.
                TransportInfo.Insert(0, newTransport);
            }
            else
                TransportInfo.Insert(i, newTransport);
        }

        /// <summary>
        /// The location's simulation process: after waiting for layout availability and
        /// dependencies, it loops forever, picking a mode from breakdown, queue, shift and
        /// destination state, then acting on that mode.
        /// </summary>
        public override void Body()
        {
            TransferLocationStatusEnum TransferLocationStatus = TransferLocationStatusEnum.ShallBeChecked;
            InitLocation();
            InternalMode = InternalModeEnum.NotAvail;
            // Body blocks until AvailableInLayout turns true and the process is woken.
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            while (!AvailableInLayout)
                olLogic.Wait(this);

            // Waits until every master object linked with HaultUntil has finished.
            while (DependentMasterObjects != null && !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.HaultUntil))
                olLogic.Wait(this);
            State = LocationStateEnum.Inactive;
            IsShiftInWorkMode = true; // This is controlled by scheduler instead
            int i;
            double processedTimePrevious = 0;
            if (ShiftSchedule!=null)
            {
                // Registers the schedule with ShiftScheduleCallback; shift changes then reach
                // ScheduledToWorkAndAvailableChanged through the base class.
                CurrentShiftStatus = Simulator.Instance.ShiftProcess.AddShift(ShiftSchedule, ShiftScheduleCallback, ID);
            }
            // The head item most recently tried for delivery; WaitingForOtherLocation keeps
            // checking it against TransferLocation.
            ConveyorTransportInfo rockInfoDone = null;

            // Holds AvailableToRecieveRock as it was just before a delivery; false means the
            // location was full or stopped, so the delivery counts as a restart.
            bool thisWasTheOnlyLocationWithinHopper = true;
            while (true)
            {
                /*
                 *  If:
                 *      BORKEN => NotAvail
                 *      
                 *  Else If: 
                 *      Loadpoint EMPTY AND AVAILABLE => Loadinghalted
                 *      
                 *  Else If:
                 *    ISSHIFTINWORKMODE: 
                 *          SHALL BE CHECKED           => WORK
                 *          CANNOTRECEIVEROCK (REMARK) => WAITINGFOR  
                 *    ELSE => NotAvail
                 */
                if (IsBroken)
                    InternalMode = BaseLocation.InternalModeEnum.NotAvail;
                else if ((TransportInfo == null || TransportInfo.Count == 0) && availableToRecieveRock)
                    InternalMode = BaseLocation.InternalModeEnum.LoadingHalted;
                else if (IsShiftInWorkMode)
                    switch (TransferLocationStatus)
                    {
                        case TransferLocationStatusEnum.ShallBeChecked:
                            InternalMode = BaseLocation.InternalModeEnum.Work;
                            break;
                        case TransferLocationStatusEnum.CannotReceiveRock:
                            InternalMode = InternalModeEnum.WaitingForOtherLocation;
                            break;
                    }
                else
                    InternalMode = BaseLocation.InternalModeEnum.NotAvail;
                switch (InternalMode)
                {
                    case BaseLocation.InternalModeEnum.NotAvail:
                        // A breakdown has two sources: tonnage-based failures wait for clock
                        // availability to return, and clock failures are repaired through
                        // AvailabilityProcess.
                        if (IsBroken)
                            if (AvailableStateForTonnageBasedFailures != AvailabilitySourceEnum.ProgramAvailableInClock)
                            {
                                while (AvailableStateForTonnageBasedFailures != AvailabilitySourceEnum.ProgramAvailableInClock)
                                    olLogic.Wait(this);

                                InternalMode = BaseLocation.InternalModeEnum.Free;
                                FailureStateChanged(false, AvailabilitySourceEnum.Tonnage);
                            }
                            else
                            {
                                if (!AvailabilityProcess.Broken)
                                    break;
                                // Start2Repair is repeated until AvailabilityProcess reports the
                                // location as no longer broken.
                                while (AvailabilityProcess.Broken)
                                {
                                    AvailabilityProcess.Start2Repair(this);
                                    if (!AvailabilityProcess.Broken)
                                    {
                                        InternalMode = BaseLocation.InternalModeEnum.Free;
                                        FailureStateChanged(false, AvailabilitySourceEnum.Clock);
                                    }
                                }
                            }
                        else
                            olLogic.Wait(this);
                        break;
                    // Free does nothing; the next pass picks the mode again.
                    case InternalModeEnum.Free:
                        break;
                    case InternalModeEnum.Work:
                        // Rounding to 3 decimals removes float drift from repeated subtractions
                        // before the time is used as a duration.
                        TransportInfo[0].TimeUntilEndLocation = Math.Round(TransportInfo[0].TimeUntilEndLocation, 3);
                        // Use is skipped when the head has already arrived.
                        if (TransportInfo[0].TimeUntilEndLocation != 0)
                            TransportProcessResource.Use(this, TransportInfo[0].TimeUntilEndLocation);
                        // After Use returns, the running time shows how far the belt moved. That
                        // is the full duration, or less if Use was released early.
                        processedTimePrevious = TransportProcessResource.TimeRunningSinceLastReset;
                        if (processedTimePrevious > 0)
                        {
                            for (i = 0; i < TransportInfo.Count; i++)
                                TransportInfo[i].TimeUntilEndLocation -= processedTimePrevious;
                            // Float error can leave the head slightly below zero, so it is
                            // clamped.
                            if (TransportInfo[0].TimeUntilEndLocation < 0)//Avrundningsfel
                                TransportInfo[0].TimeUntilEndLocation = 0;
                            TransportProcessResource.ResetRunning();
                        }
                        if (!IsBroken)
                        {
                            // The head counts as arrived within half a hundredth: 0.004 rounds to
                            // 0.00 and is delivered, while 0.006 rounds to 0.01 and waits.
                            if (Math.Round(TransportInfo[0].TimeUntilEndLocation, 2) <= 0)
                            {
                                TransportInfo[0].TimeUntilEndLocation = 0;// we assume rounding
                                rockInfoDone = TransportInfo[0];
                                // On refusal the item stays at the head, and break returns to the
                                // top of the loop, where WaitingForOtherLocation is chosen.
                                if (TransferLocation.CanRecieveRock(rockInfoDone.Rock, Area,Guid.Empty, WorkAreaType) != TransportDestinationStatus.OK)
                                {
                                    TransferLocationStatus = TransferLocationStatusEnum.CannotReceiveRock;
                                    break;
                                }
                                // A belt taken down while waiting is restarted before it delivers.
                                if (TransportProcessResource.State == Resource.StateEnum.rsTakeDown)
                                    BringUpConveyor();
                                                                
                                InternalMode = BaseLocation.InternalModeEnum.Work;
                                // Process fetchAmount now, because availability of destination location is changing
                                FetchAmount(rockInfoDone.Rock.Amount, -1, 0, rockInfoDone.Rock.RockType);
                                // Once the rock content is empty, one delayed RaiseContentChanged
                                // is scheduled, and the flag blocks a second one.
                                if (RockData.RockInfoList == null || RockData.RockInfoList.Count == 0)
                                {
                                    if (!ShallFlagForChangedContent)
                                    {
                                        Simulator.Instance.GlobalWaitProcess.AddWaitObject(ID, (uint)WaitIdent.WAITIDENT_RAISECONTENTCHANGEDEVENT, RaiseContentChanged, null, TimeBetweenContentChangedEvents);
                                        ShallFlagForChangedContent = true;
                                    }
                                }

                                // Transport succeeded, gradually get rid of the rock in the conveyor.
                                // In the end, when the entire rock has been inserted into the next location,
                                // remove it from queue.

                                thisWasTheOnlyLocationWithinHopper = AvailableToRecieveRock;
                                // The whole item goes to TransferLocation in one step; its queue
                                // entry is removed after this branch.
                                TransferLocation.AddRock(rockInfoDone.Rock, 1);
                                if (Simulator.SimulationDebugLevel != 0 && ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.AmountReceivedAndHauled) != 0) &&
                                    Simulator.DebugFilters.ShallDebugLocation(this)
                                    )
                                {
                                    Simulator._logger.InfoFormat("{0}: loc {1} hauls {2}kg to {3}. Left:{4}",
                                            Simulator.Instance.CurrentSimulationTime, Name, rockInfoDone.Rock.Amount, TransferLocation.Name,
                                            State == LocationStateEnum.Inactive || RockData.RockInfoList.Count == 0 ? "Inget" : RockData.RockInfoList[0].Amount.ToString());
                                   
                                    
                                }
                                
                                // Mirrors the increase in TransportRock, so FreeAmount rises by
                                // the delivered amount.
                                CurrentAmountInKilos -= rockInfoDone.Rock.Amount;
                                // The location was unavailable before this delivery, so the open
                                // stop is closed and added to this period's stop time.
                                if (!thisWasTheOnlyLocationWithinHopper)
                                {
                                    // Started to restart
                                    CurrentStopTime += Simulator.Instance.CurrentSimulationTime - LastStopTime;
                                    LastStopTime = 0;
                                    bool activateConveyor = true;
                                    // The location is reopened, and the waiting start locations
                                    // are copied and cleared first, so any start that registers
                                    // again while being notified lands in the fresh list.
                                    if (StartLocationsWithRock.Count > 0)
                                    {
                                        AvailableToRecieveRock = true;
                                        List<ConveyorStartLocation> slr = new List<ConveyorStartLocation>(StartLocationsWithRock);
                                        StartLocationsWithRock.Clear();
                                        for (int j = 0; j < slr.Count; j++)
                                        {
                                            slr[j].NewDestinationHasBecomeAvailable(this, false);
                                            // If a notified start still holds rock, the
                                            // layout-wide availability notice is skipped.
                                            if (activateConveyor && slr[j].RockData.RockInfoList.Count>0)
                                                activateConveyor = false;
                                        }
                                    }
                                    // Runs when no start location had rock waiting, or none was
                                    // registered.
                                    if (activateConveyor)
                                      Simulator.Instance.Layout.DestLocationGotAvailable(this);
                                }
                            }
                            else
                                break;
                        }
                        else
                        {
                            // The location broke during transport; the head item stays queued for
                            // after the repair.
                            break;
                        }

                        // Only reached after a delivery; continue runs the mode choice again with
                        // the next head.
                        TransportInfo.RemoveAt(0);
                        // don't remark anyhting in the loadingpoint, because waittimes cannot be "possibly updated" anyway!
                        continue;
                    case BaseLocation.InternalModeEnum.LoadingHalted:
                        // Sleeps while the queue is empty and the location is still able to take
                        // rock, or until a breakdown.
                        while (!IsBroken && availableToRecieveRock && (TransportInfo == null || TransportInfo.Count == 0))
                            olLogic.Wait(this);
                        break;
                    case InternalModeEnum.WaitingForOtherLocation:
                        // The belt is taken down so that no travel time is deducted while delivery
                        // is refused, and the mode is set to LoadingHalted so that
                        // NewDestinationHasBecomeAvailable and DestLocationChangedStatus can wake
                        // this process.
                        while (!IsBroken && TransferLocation.CanRecieveRock(rockInfoDone.Rock, Area, Guid.Empty, WorkAreaType) != TransportDestinationStatus.OK)
                        {
                            TakeDownConveyor();// Avoid unneccesery input, when destundelivery is not possible, by taking down the transporter
                            InternalMode = BaseLocation.InternalModeEnum.LoadingHalted;
                            olLogic.Wait(this);
                        }
                        // The refused head is checked again on the next Work pass.
                        TransferLocationStatus = TransferLocationStatusEnum.ShallBeChecked;
                        break;
                }
            }
        }
        
        public override void terminate()
        {
            // The belt resource is released before base termination.
            TransportProcessResource.ReleaseAll(true);
            base.terminate();
        }
        
        /// <summary>
        /// Cannot wait here
        /// </summary>
        /// <param name="rock"></param>
        /// <param name="updateStatistics"></param>
        public override void AddRock(RockInfo rock, byte updateStatistics)
        {
            if (rock.Amount == 0)
            {
                // Empty vehicles unloading to a hopper is not recognized
                return;
            }
            // A clone is queued rather than the caller's object, and a null start location gives
            // it zero length.
            rock = rock.Clone();
            TransportRock(rock, null);
        }

        public override void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
        {
            // Wakes Body only for its own destination, and only while it is halted.
            if (loc == TransferLocation && InternalMode == BaseLocation.InternalModeEnum.LoadingHalted)
                olLogic.Order();
        }
        
        /// <summary>
        /// Because we assume this location will get availability only after a hopper has been emptied,
        /// we must not let this event raise a reavaliation sequence
        /// </summary>
        public override void DestinationHasBecomeUnAvailable(MineLocation loc)
        {
            base.DestinationHasBecomeUnAvailable(loc);
        }
        
        public override void DestLocationChangedStatus(MineLocation loc)
        {
            // Wakes Body only when its destination became Inactive while halted items are still
            // queued.
            if (loc.State == LocationStateEnum.Inactive && loc == TransferLocation &&
                InternalMode == BaseLocation.InternalModeEnum.LoadingHalted && TransportInfo.Count > 0)
                olLogic.Order();
        }
        
        /// <summary>
        /// Is also called to optimize load cycles by Loaders
        /// </summary>
        public override double GetWorkStatusAndCause(out String info)
        {
            info = null;
            // -1 means the conveyor is running; otherwise the stop start time is returned with a
            // text giving the destination's state.
            if (LastStopTime == 0)
                return -1;
            info = String.Format("This has been stopped since time {0}. Next location:{1}; Available to receive rock:{2}\n", LastStopTime, TransferLocation.Name, TransferLocation.AvailableToRecieveRock);
            return LastStopTime;
        }


        /// <summary>
        /// Always reports more work, so the location is never treated as finished.
        /// </summary>
        public override bool AnymoreWork
        {
            get { return true; }
        }


        void AssignShiftSchedule(Shift ss)
        {
            // A null schedule removes any schedule already registered with ShiftProcess and clears
            // the field.
            if (ss == null)
            {
                if (ShiftSchedule!=null )
                    Simulator.Instance.ShiftProcess.RemoveShift(ShiftSchedule);
                ShiftSchedule = null;
                return;
            }
            ShiftSchedule = ss;
        }

        protected override bool InitLocation()
        {
            bool ok = base.InitLocation();
            // Dump spot capacity follows LocationData.DumpLocations.
            DumpSpotFullResource = new Resource(LocationData.DumpLocations);
            
            // Init time/latency calculations from each startlocation to end location
            int max = -1;
            ConveyorConnectionInfo cci = null;
            int i;
            // Finds the longest connection length; with no connections, max stays -1.
            for (i = 0; i < ConveyorConfiguration.Count; i++)
            {
                cci = ConveyorConfiguration[i];
                // Compute transporttime and distance
                if (max == -1 || cci.LengthInMetersToEndLocation > max)
                    max = cci.LengthInMetersToEndLocation;
            }

            // Capacity
            if (locationDataForConveyor.UseCapacityMethod2)
            {
                if (locationDataForConveyor.UnlimitedCapacityMethod2)
                    maximumCapacityForCurrentMethod = Double.MaxValue;
                else
                {
                    // Method 2 capacity is what the longest belt carries: length times kg per
                    // second divided by metres per second. For example, 200 m × 50 kg/s / 2 m/s =
                    // 5000 kg.
                    double periodCapacity = max * locationDataForConveyor.CapacityKilosPerSecond / locationDataForConveyor.SpeedInMetersPerSecond;
                    maximumCapacityForCurrentMethod = periodCapacity;
                }
            }
            else
            {
                if (locationDataForConveyor.UnlimitedCapacityMethod1)
                    maximumCapacityForCurrentMethod = Double.MaxValue;
                else
                    maximumCapacityForCurrentMethod = locationDataForConveyor.CapacityInKilosMethod1;
            }
            
            // Transfer location
            MineLayout ml = Simulator.Instance.Layout;
            // The same location becomes both the base class transport destination and this
            // location's delivery target.
            TransportDestination = TransferLocation = (MineLocation)ml.FindLocation(locationDataForConveyor.TransferToLocationID);

            // An empty GUID means no shift schedule; the Body loop then stays in work mode.
            if (!locationDataForConveyor.ShiftScheduleGUID.Equals(Guid.Empty))
            {
                Shift ss = ModelDataHolder.DefinedShiftSchedules.FindShift(locationDataForConveyor.ShiftScheduleGUID);
                AssignShiftSchedule(ss);
            }
            return ok;
        }

        /// <summary>
        /// Wait callback: it removes the head, shifts the remaining items by the head's leftover
        /// time, and re-arms itself for the new head. For example, leftover 3 with items at 5 and 9
        /// gives 2 and 6, and the next wait is 2.
        /// </summary>
        private void RockAtEndDestination(WaitPauseObject wp, Object obj)
        {
            ConveyorTransportInfo cti = (ConveyorTransportInfo)obj;
            TransportInfo.RemoveAt(0);
            if (TransportInfo.Count == 0)
                return;
            // Correct all wait times accoring to the fact the last rock arrived earlier
            double remainingTime = cti.TimeUntilEndLocation;
            for (int i = 0; i < TransportInfo.Count; i++)
                TransportInfo[i].TimeUntilEndLocation -= remainingTime;
            wp.Time = TransportInfo[0].TimeUntilEndLocation;
            wp.DoAgain();
        }

        /// <summary>
        /// Runs after the delay: if the belt is still empty, the layout hears a status change for
        /// every start location and for this location; the flag is cleared in every case.
        /// </summary>
        private void RaiseContentChanged(Object data)
        {
            // Controlls if the only flagging event need to be done into the hopper from the conveyor
            if (ShallFlagForChangedContent && TransportInfo.Count == 0)
            {
                // empty hopper, reset flag
                for (int i = 0; i < ConveyorConfiguration.Count; i++)
                    Simulator.Instance.Layout.DestLocationChangedStatus(ConveyorConfiguration[i].StartLocation);
                Simulator.Instance.Layout.DestLocationChangedStatus(this);
            }
            ShallFlagForChangedContent = false;
        }
        
        /// <summary>
        /// By this message the state of availability and using the conveyor is known.
        /// The periodtimeflag for gettng wait times is set later
        /// </summary>
        protected override void ScheduledToWorkAndAvailableChanged(Boolean active)
        {
            bool avail = AvailableToRecieveRock;
            // Becoming active: the base class updates first, then the belt starts if the location
            // is not broken, and any open stop is closed once rock can be received again.
            if (active == true)
            {
                base.ScheduledToWorkAndAvailableChanged(active);

                if (IsBroken == false)
                {
                    BringUpConveyor();
                }

                if ( AvailableToRecieveRock && LastStopTime!=0)
                {
                    CurrentStopTime += Simulator.Instance.CurrentSimulationTime - LastStopTime;
                    LastStopTime = 0;
                }
            }
            else
            {
                // taking down conveyor
                TakeDownConveyor();

                // The belt is taken down before the base call, so the stop start is stamped while
                // the resource is still on.
                base.ScheduledToWorkAndAvailableChanged(active);

                // Off shift, not broken and not accepting rock: a stop opens unless one is already
                // open.
                if (IsBroken == false && IsShiftInWorkMode == false && AvailableToRecieveRock == false)
                    if (LastStopTime == 0)
                        LastStopTime = Simulator.Instance.CurrentSimulationTime; 

                // When broken, a running Use is cut short in Work mode; in any other mode Body is
                // woken so it switches to NotAvail.
                if (IsBroken)
                {
                    switch (InternalMode)
                    {
                        case InternalModeEnum.Work:
                            // Jump over the TimeProcess.Use part. And start the cycle of wait becomming not avail etc
                            TransportProcessResource.ReleaseAll(false);//It may be meanwhile illogical
                            break;
                        default:
                            olLogic.Order();
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Stops the belt: it stamps a stop start if the belt was on and no stop was open, and in
        /// Work mode subtracts the run time so far from every queued item.
        /// </summary>
        private void TakeDownConveyor()
        {
            if (TransportProcessResource.State == Resource.StateEnum.rsOn && LastStopTime == 0)
                LastStopTime = Simulator.Instance.CurrentSimulationTime;
            TransportProcessResource.TakeDown();
            if (TransportProcessResource.TimeRunningSinceLastReset > 0 && InternalMode == BaseLocation.InternalModeEnum.Work)
            {
                for (int i = 0; i < TransportInfo.Count; i++)
                    TransportInfo[i].TimeUntilEndLocation -= TransportProcessResource.TimeRunningSinceLastReset;
            }
        }


        private void BringUpConveyor()
        {
            // Only brought up on shift and while not broken; when the belt was down and rock can
            // be received, the open stop is closed.
            if (IsShiftInWorkMode && !IsBroken)
            {
                if (TransportProcessResource.State == Resource.StateEnum.rsTakeDown &&
                    AvailableToRecieveRock )
                {
                    CurrentStopTime += Simulator.Instance.CurrentSimulationTime - LastStopTime;
                    LastStopTime = 0;
                }                
                // Set processresource to available assuming the transport vehicle will
                // use the resource at once, if not marking anything
                // start CONVEYOR
                TransportProcessResource.ResetRunning();
                // Running time is reset before the belt starts, so later subtractions count only
                // from now.
                TransportProcessResource.BringUp();
            }
        }
        
        /// <summary>
        /// Currently we invoce this function only when charge is started to be loaded!
        /// </summary>
        public void VehicleHasWaited(double time)
        {
            // Keeps the period maximum, truncated: a wait of 12.7 is stored as 12.
            if (time > StatisticsMaxVehicleWaitTimeInSeconds)
                StatisticsMaxVehicleWaitTimeInSeconds = (int)time;
            TotalVehicleWaitTime += time;
            TotalVehicleWaitTimes++;
        }
        
        /// <summary>
        /// Message when a rock is waiting in a startlocation
        /// </summary>
        /// <param name="loc"></param>
        internal void ConveyorStartHasRockWaiting(ConveyorStartLocation loc)
        {
            // Duplicates are ignored, so each start location is notified at most once per drain.
            if (!StartLocationsWithRock.Contains(loc))
                StartLocationsWithRock.Add(loc);
        }

        #region props

        public override double FreeAmount
        {
            get
            {
                // Unlimited capacity gives Double.MaxValue; otherwise the result is capacity minus
                // content, which goes negative when a rock overfills the location.
                if (locationDataForConveyor.UseCapacityMethod2)
                {
                    if (locationDataForConveyor.UnlimitedCapacityMethod2) return Double.MaxValue;
                }
                else
                {
                    if (((LocationData)locationDataForConveyor).UnlimitedCapacity) return Double.MaxValue;
                }
                return maximumCapacityForCurrentMethod- CurrentAmountInKilos;
            }
        }

        public override bool HasWork
        {
            get { return true; }
        }

        private int StatisticsAverageVehicleWaitTime
        {
            get 
            {
                // Integer average, or 0 with no waits: waits of 30 and 45 give 75 / 2 = 37.
                if (TotalVehicleWaitTimes == 0) return 0;
                else return (int)(TotalVehicleWaitTime / TotalVehicleWaitTimes); 
            }
        }

        #endregion
    }
}
