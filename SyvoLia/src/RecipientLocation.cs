/*
 * Simulates a location that receives rock in a mine, optionally screens part of each delivery into
 * an output buffer, and meters how much it may accept under a production plan or a fixed amount
 * per period. Deliveries enter through AddRock. When buffers are configured, two
 * RockHandlerProcess instances move rock onward: the incoming one feeds incomingBufferProcessed
 * and the outgoing one feeds outgoingBufferProcessed, which hands rock to ConnectedLocation. Body
 * must run first, because it draws the initial allowances, builds the request lists and creates
 * both handlers. Most other methods read these. Availability to trucks is raised and lowered
 * through Simulator.Instance.Layout whenever a capacity, buffer or allowance threshold is crossed.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;

#endregion

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A receiving location that also acts as a source for autofill when
    /// ProcessAndSendIncomingRockFurther is set, and that contributes per-period loading and
    /// transport statistics.
    /// </summary>
    public class RecipientLocation : MineLocation, ILoadingTransportStatisticsCollector, IAutofillLocation
    {
        /// <summary>
        /// Tonnes (kilos) still to pass the screen before a tonnage-based screen failure. It is
        /// decremented in AddRock and refilled in FailureStateChanged, so it may go negative before
        /// being topped up.
        /// </summary>
        public long currentKilosUntilScreenFailure;
        /// <summary>
        /// Allowance left in FixedAmountPeriod mode. It starts at -1, so CanRecieveRock and
        /// AvailableToRecieveRock refuse rock until NewAllowedAmount has drawn a positive amount.
        /// </summary>
        private double CurrentAllowedAmountLeft = -1;
        /// <summary>
        /// Created in Body only when forwarding is on or a finite crusher speed above zero is set;
        /// many methods use null here to mean no buffering.
        /// </summary>
        private RockHandlerProcess incomingBufferHandler;
        /// <summary>
        /// Created in Body only when ProcessAndSendIncomingRockFurther is set, together with
        /// RockInOutputBuffer.
        /// </summary>
        private RockHandlerProcess outgoingBufferHandler;

        /// <summary>
        /// The cast to RecipientLocationData throws InvalidCastException for any other LocationData
        /// subtype.
        /// </summary>
        public RecipientLocation(LocationData locationData)
            : base(LocationTypeEnum.Recipient, locationData, false)
        {
            LocationDataForRecipient = (RecipientLocationData)locationData;
        }

        private RecipientLocationData LocationDataForRecipient { set; get; }

        /// <summary>
        /// Per-slot reservation counters, allocated in Body only when DumpLocations is above zero;
        /// ReserveDumpSpot only takes slots at 0 and ReleaseDumpSpot refuses slots at 0.
        /// </summary>
        public short[] ReservedDumpingSpots;

        /// <summary>
        /// Recurring timer that calls NewAllowedAmount once per AllowedAmountTimePeriod in
        /// FixedAmountPeriod mode; the Consumer branch of Body resets and drops it.
        /// </summary>
        private WaitTime PeriodObject;

        /// <summary>
        /// Detailed production-plan requests keyed by rock profile; an Amount of Double.MaxValue
        /// marks an unlimited type.
        /// </summary>
        private RockProfileInfoList RequestList;
        /// <summary>
        /// Simplified requests indexed by the numeric rock type: Body builds slot 0 for Ore and
        /// slot 1 for Waste, and -1 marks an unlimited type.
        /// </summary>
        private RockInfo[] RequestEasyList;
        private ProductionPlanProcess RequestScheduleProcess;
        private Shift ShiftSchedule;
        private ShiftStatus CurrentShiftStatus;

        /// <summary>
        /// Output buffer kept as ordered runs: consecutive additions of the same rock type merge
        /// into the last entry, and removal always takes from the front.
        /// </summary>
        private RockInfoList RockInOutputBuffer;

        /// <summary>
        /// Oversize tonnes screened off in the current period, indexed by the numeric rock type;
        /// CollectStatistics flushes it.
        /// </summary>
        private long[] statisticsCurrentOversizeAmount;

        /// <summary>
        /// Adds the period's oversize amounts to the location data only when at least one entry is
        /// nonzero. A period with no screening therefore adds no entry.
        /// </summary>
        public override void CollectStatistics()
        {
            base.CollectStatistics();

            // Null when no screen is configured, since InitLocation allocates it only then.
            if (statisticsCurrentOversizeAmount != null)
            {
                if (!statisticsCurrentOversizeAmount.All(o => o == 0))
                {
                    if (LocationDataForRecipient.StatatisticsPeriodicOversizeAmounts == null)
                        LocationDataForRecipient.StatatisticsPeriodicOversizeAmounts = new List<AmountInfo>();

                    LocationDataForRecipient.StatatisticsPeriodicOversizeAmounts.Add(new AmountInfo(Simulator.Instance.CurrentPeriod, statisticsCurrentOversizeAmount));
                    // A fresh array starts the next period's counts, so the stored AmountInfo
                    // keeps the old values.
                    statisticsCurrentOversizeAmount = new long[3];
                }
            }
        }

        #region Location 

        /// <summary>
        /// Process body for the location. It waits until the layout and its dependencies allow
        /// operation, then sets up the allowance mode, the shift and the buffer handlers. If
        /// buffers exist, it loops servicing breakdowns until terminated. At the end it either
        /// terminates or cancels, depending on whether a shift schedule can bring it back.
        /// </summary>
        public override void Body()
        {
            // Must come first: it creates RequestScheduleProcess, assigns ShiftSchedule and seeds
            // the screen failure counter, all of which the code below relies on.
            InitLocation();

            availableToRecieveRock = false;
            InternalMode = InternalModeEnum.NotAvail; //Not availible until working
            // The location is re-evaluated each time it is woken, until the layout permits it.
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);

            while (!AvailableInLayout)
            {
                olLogic.Wait(this);
            }

            // With zero or negative DumpLocations no array is made; ReserveDumpSpot then returns 0
            // for negative counts and -1 for zero, without touching the array.
            if (LocationDataForRecipient.DumpLocations > 0)
            {
                ReservedDumpingSpots = new short[LocationDataForRecipient.DumpLocations];
            }

            // Both holds advance simulated time before the location can work: first a fixed
            // start-up delay, then any remaining seconds until AvailableDate.
            if (LocationDataForRecipient.TimeUntilOperational > 0)
                this.Hold(LocationDataForRecipient.TimeUntilOperational);

            if (AvailableDate > Simulator.Instance.CurrentSimulationDate)
            {
                var sp = AvailableDate - Simulator.Instance.CurrentSimulationDate;
                this.Hold(sp.TotalSeconds);
            }

            // Blocks until every master object linked with a Wait action reports done.
            while (DependentMasterObjects != null &&
                !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Wait))
            {
                olLogic.Wait(this);
            }

            // The allowance mode decides which bookkeeping AddRock, CanRecieveRock and
            // GetRequestAmountLeftToRecieve will use later.
            switch (LocationDataForRecipient.AllowAmountMode)
            {
                case RecipientLocationData.AllowEnum.ProductionPlan:
                    {
                        // Without a RequestSchedule there is no plan process, and CanRecieveRock
                        // then refuses every rock in this mode.
                        if (RequestScheduleProcess != null)
                        {
                            // A plan process left terminated by an earlier run is revived before
                            // being activated again. RequestNew is hooked up as its callback so
                            // that new plan amounts reach this location.
                            if (RequestScheduleProcess.Terminated)
                                RequestScheduleProcess.UnTerminate();

                            RequestScheduleProcess.Activate();
                            RequestScheduleProcess.Callback =
                                          new ProductionPlanProcess.ProductionPlanCallback(RequestNew);


                            // Easy mode tracks only Ore and Waste. Each slot starts at 100, or at
                            // -1 when the plan reports an unlimited amount for that type.
                            if (RequestScheduleProcess.ProduceEasyRockTypes)
                            {
                                RequestEasyList = new RockInfo[2];

                                RequestEasyList[0] = new RockInfo(RockTypeEnum.Ore, 100);

                                if (RequestScheduleProcess.HasUnlimitedAmount(RockTypeEnum.Ore))
                                    RequestEasyList[0].Amount = -1;

                                RequestEasyList[1] = new RockInfo(RockTypeEnum.Waste, 100);

                                if (RequestScheduleProcess.HasUnlimitedAmount(RockTypeEnum.Waste))
                                    RequestEasyList[1].Amount = -1;
                            }
                            else
                            {
                                // Detailed mode pre-registers only the unlimited rock types here,
                                // each set to Double.MaxValue by AddRequestAmount(rp, -1); limited
                                // types are added when RequestNew delivers amounts.
                                RequestList = new RockProfileInfoList();

                                RockProfile rp = null;

                                if (LocationDataForRecipient.RequestSchedule.RockTypesInProductionPlan != null)
                                {
                                    for (int i = 0; i < LocationDataForRecipient.RequestSchedule.RockTypesInProductionPlan.Count; i++)
                                    {
                                        if (RequestScheduleProcess.HasUnlimitedAmount(LocationDataForRecipient.RequestSchedule.RockTypesInProductionPlan[i]))
                                        {
                                            rp = Simulator.Instance.RockProfiles.FindProfile(
                                                LocationDataForRecipient.RequestSchedule.RockTypesInProductionPlan[i].RockTypeGUID);

                                            AddRequestAmount(rp, -1);
                                        }
                                    }
                                }
                            }
                        }
                        break; 
                    }
                // Consumer mode accepts without limit, so any period timer left from earlier is
                // reset and discarded.
                case RecipientLocationData.AllowEnum.Consumer:
                    {
                        if (PeriodObject != null)
                            PeriodObject.Reset();

                        PeriodObject = null;
                        break;
                    }
                // Draws the first allowance and starts the period timer; the argument is the
                // unused callback info.
                case RecipientLocationData.AllowEnum.FixedAmountPeriod:
                    {
                        NewAllowedAmount(0);
                        break;
                    }
            }

            // Registers with the shift process so that ShiftScheduleCallback drives work and
            // off-shift transitions; CurrentShiftStatus is the handle returned.
            if (ShiftSchedule != null)
            {
                CurrentShiftStatus = Simulator.Instance.ShiftProcess.AddShift(ShiftSchedule,
                                                 new ShiftCallbackDelegate(ShiftScheduleCallback), ID);
            }

            // Marks the location free only after its schedules and allowances are set up.
            InternalMode = InternalModeEnum.Free;

            // Buffering is needed to forward rock, or to throttle intake to a finite crusher rate.
            // An unlimited crusher with no forwarding needs no handlers at all.
            bool buffersNeeded = LocationDataForRecipient.ProcessAndSendIncomingRockFurther ||
                                                (!LocationDataForRecipient.UnlimitedCrusherSpeed &&
                                                LocationDataForRecipient.CrusherSpeedPerHour > 0);

            if (buffersNeeded)
            {
                incomingBufferHandler = new RockHandlerProcess(
                                 LocationDataForRecipient.UnlimitedCrusherSpeed,
                                 (int)LocationDataForRecipient.CrusherSpeedPerHour, incomingBufferProcessed);
            }

            // The output buffer empties at OutputBufferEmptySpeedPerHoud per hour, truncated to an
            // int, and never runs at unlimited speed.
            if (LocationDataForRecipient.ProcessAndSendIncomingRockFurther)
            {
                RockInOutputBuffer = new RockInfoList();

                outgoingBufferHandler = new RockHandlerProcess(false,
                     (int)LocationDataForRecipient.OutputBufferEmptySpeedPerHoud, outgoingBufferProcessed);
            }

            // With handlers, the location announces itself once and then stays alive, sleeping in
            // every working state and acting only on Broken or Maintenance.
            if (incomingBufferHandler != null || outgoingBufferHandler != null)
            {
                Simulator.Instance.Layout.DestLocationGotAvailable(this);
                while (!Terminated)
                {
                    switch (LocationState2)
                    {
                        case LocationStateEnum2.Ready:
                            {
                                olLogic.Wait(this);
                                break;
                            }
                        case LocationStateEnum2.Idle:
                            {
                                olLogic.Wait(this);
                                break;
                            }
                        case LocationStateEnum2.Work:
                        case LocationStateEnum2.Blocked:
                            {
                                olLogic.Wait(this);
                                break;
                            }
                        // Breakdowns are repaired here when AvailabilityProcess reports Broken; if
                        // the repair ends the breakdown, a time-based recovery is reported.
                        // Otherwise the process simply waits to be woken.
                        case LocationStateEnum2.Broken:
                        case LocationStateEnum2.Maintenance:
                            {
                                if (AvailabilityProcess != null)
                                {
                                    if (AvailabilityProcess.Broken)
                                    {
                                        AvailabilityProcess.Start2Repair(this);

                                        if (!AvailabilityProcess.Broken)
                                            FailureStateChanged(false, AvailabilitySourceEnum.TimeBasedFailures);
                                    }
                                    else
                                    {
                                        olLogic.Wait(this);
                                    }
                                }
                                else
                                {
                                    olLogic.Wait(this);
                                }

                                // After any breakdown wake-up, stalled buffer handlers are resumed
                                // if the state now allows it.
                                CheckAndEnableBufferProcessing();

                                break;
                            }
                        // Any state outside the enumerated ones ends the simulation with an
                        // exception.
                        default:
                            {
                                throw new Exception("Invalid state!");
                            }
                    }
                }
            }
            else
            {
                // Without buffers there is no service loop; the location is announced only if
                // operational and then leaves Body.
                if (OperationalStatus == LocationOperationalStatus.Operational)
                    Simulator.Instance.Layout.DestLocationGotAvailable(this);
            }

            // A location with a shift is cancelled rather than terminated, so the shift process
            // can reactivate it.
            State = LocationStateEnum.Idle;

            if (ShiftSchedule == null)
            {
                terminate();
            }
            else
            {
                Cancel();
            }
        }

        /// <summary>
        /// Accepts a delivery. A screen keeps a percentage of it for the location and, when an
        /// output buffer exists, sends the rest there as oversize. The method then updates the
        /// statistics and the availability thresholds. Finally it charges the full delivered amount
        /// against the active allowance mode. Availability is withdrawn as soon as stock, output
        /// buffer, allowance or plan is exhausted.
        /// </summary>
        public override void AddRock(RockInfo rock, byte updateStatistics)
        {
            // Without an enabled screen, the whole delivery is kept.
            long amountLeft = rock.Amount;
            long oversizeAmountLeft = 0;

            if (LocationDataForRecipient.Screen != null &&
                LocationDataForRecipient.Screen.Enable)
            {
                // The split and the failure countdown happen only for deliveries that count toward
                // statistics (updateStatistics == 1).
                if (updateStatistics == 1)
                {
                    if (LocationDataForRecipient.Screen.OversizeAmountPercentage > 0)
                    {
                        // Example: a 30 percent setting on 1000 tonnes keeps 300 tonnes here,
                        // leaving 700 as oversize for the output buffer.
                        amountLeft = (long)((LocationDataForRecipient.Screen.OversizeAmountPercentage / 100.0) * rock.Amount);

                        // Small results are raised to 10 tonnes, or to the whole delivery if it is
                        // 10 or less. For example, 5 percent of 120 tonnes gives 6, which is
                        // raised to 10.
                        if (amountLeft <= 10)
                            amountLeft = rock.Amount > 10 ? 10 : rock.Amount;

                        if (LocationDataForRecipient.Screen.AvailabilityDataAmount != null &&
                            !LocationDataForRecipient.Screen.AvailabilityDataAmount.IsEmpty)
                        {
                            // Only the kept part wears the screen. Reaching zero or below triggers
                            // a tonnage-based failure, and FailureStateChanged then schedules the
                            // repair.
                            currentKilosUntilScreenFailure -= amountLeft;

                            if (currentKilosUntilScreenFailure <= 0)
                            {
                                FailureStateChanged(true, AvailabilitySourceEnum.TonnageBasedFailures);
                            }
                        }
                    }
                }
            }

            // Oversize is only separated when there is an output buffer to receive it; otherwise
            // the split above is discarded and the full amount is kept.
            if (outgoingBufferHandler != null)
            {
                if (IsScreenUsed)
                {
                    oversizeAmountLeft = rock.Amount - amountLeft;
                    if (oversizeAmountLeft > 0)
                    {
                        // The oversize is added as a clone with fullAmount true, so it enters the
                        // output buffer even beyond its capacity.
                        var ri = rock.Clone();
                        ri.Amount = oversizeAmountLeft;
                        AddRockToOutputBuffer(ri, true);

                        statisticsCurrentOversizeAmount[(int)ri.RockType] += oversizeAmountLeft;
                    }
                }
            }
            else
            {
                amountLeft = rock.Amount;
            }

            // The rock object temporarily carries only the kept part while it is stored and
            // queued.
            rock.Amount = amountLeft;

            if (incomingBufferHandler != null)
            {
                // Buffered deliveries are always recorded with statistics.
                base.AddRock(rock, 1);
                incomingBufferHandler.AddRockToProcess(rock);
            }
            else
            {
                base.AddRock(rock, updateStatistics);
            }

            // Statistik
            if (oversizeAmountLeft > 0 &&
                LTStatistic != null &&
                Simulator.Instance.LoadingTransportCollector != null &&
                Simulator.Instance.LoadingTransportCollector.CollectRunning &&
                LocationData.LTSettings.ReceivedAmount)
            {
                // Slot 0 holds oversize Ore and slot 1 everything else.
                long[] ltAmounts = new long[2];

                if (rock.RockType == RockTypeEnum.Ore)
                {
                    ltAmounts[0] = oversizeAmountLeft;
                }
                else
                {
                    ltAmounts[1] = oversizeAmountLeft;
                }

                LTStatistic.Add(LTStatisticSettings.StatTypeEnum.CurrentOversizeRockAmounts, Guid.Empty, ltAmounts);
            }

            if (oversizeAmountLeft > 0 && updateStatistics == 1 && updateStatistics == 1)
            {
                StatisticTotalRecievedKilos[(int)rock.RockType] += oversizeAmountLeft;
                StatisticCurrentRecievedKilos[(int)rock.RockType] += oversizeAmountLeft;
            }


            // Snabb reaktion 
            if (incomingBufferHandler != null &&
                !LocationData.UnlimitedCapacity &&
                FreeAmount <= 0 &&
                (FreeAmount + rock.Amount) > 0)
            {
                // Triggers only on the delivery that moves FreeAmount from positive to zero or
                // below. For example, free 50 and a kept part of 80 give -30 after the add, and
                // -30 + 80 = 50 > 0.
                Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
            }

            // If oversize has filled the output buffer, intake stops, but only if the location was
            // still advertised as available.
            if (outgoingBufferHandler != null &&
                FreeSpaceInOutgoingBuffer <= 0 &&
                oversizeAmountLeft > 0)
            {
                if (availableToRecieveRock)
                {
                    incomingBufferHandler.Pause();
                    Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                }
            }

            // The allowance modes below charge the whole delivery, kept plus oversize.
            rock.Amount = amountLeft + oversizeAmountLeft;

            switch (LocationDataForRecipient.AllowAmountMode)
            {
                case RecipientLocationData.AllowEnum.FixedAmountPeriod:
                    {
                        // An allowance already at or below zero is not reduced further.
                        if (CurrentAllowedAmountLeft > 0)
                        {
                            CurrentAllowedAmountLeft = CurrentAllowedAmountLeft - rock.Amount;

                            // Snabb reaktion
                            if (CurrentAllowedAmountLeft <= 0)
                            {
                                Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                                // The early return skips the production-plan case, which cannot
                                // apply in this mode anyway.
                                return;
                            }
                        }

                        break;
                    }
                case RecipientLocationData.AllowEnum.ProductionPlan:
                    {
                        // Unlimited types are not charged; limited ones go unavailable the moment
                        // their slot reaches zero.
                        if (RequestScheduleProcess.ProduceEasyRockTypes)
                        {
                            if (!RequestScheduleProcess.HasUnlimitedAmount(rock.RockType))
                            {
                                RequestEasyList[(int)rock.RockType].Amount -= rock.Amount;

                                // Snabb reaktion
                                if (RequestEasyList[(int)rock.RockType].Amount <= 0)
                                {
                                    Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                                    return;
                                }
                            }

                        }
                        else
                        {
                            // Throws if no request entry matches the type and subtype, so
                            // CanRecieveRock must have admitted only rock with an entry.
                            DecreaseRequestAmount(rock.RockType, rock.RockSubType, rock.Amount);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Returns the index of the first free dump slot and marks it, or -1 when the location is
        /// invalid, ended, or all slots are occupied. Negative DumpLocations means spots are not
        /// tracked, and 0 is returned without reserving anything.
        /// </summary>
        public int ReserveDumpSpot()
        {
            if (Invalid || State == LocationStateEnum.End)
                return -1;

            if (LocationDataForRecipient.DumpLocations < 0)
                return 0;

            int k = 0;
            for (; k < LocationDataForRecipient.DumpLocations; k++)
            {
                if (ReservedDumpingSpots[k] == 0)
                    break;
            }

            if (k < LocationDataForRecipient.DumpLocations)
            {
                ReservedDumpingSpots[k] += 1;
                return k;
            }

            // Reached also when DumpLocations is 0, since the search loop never runs.
            return -1;
        }

        /// <summary>
        /// Undoes ReserveDumpSpot. It does nothing when spots are untracked and throws when the
        /// slot holds no reservation.
        /// </summary>
        public void ReleaseDumpSpot(int spot)
        {
            if (LocationDataForRecipient.DumpLocations > 0)
            {
                if (ReservedDumpingSpots[spot] == 0)
                    throw new Exception("Cannot release a non-reserved dumping spot!");

                ReservedDumpingSpots[spot] -= 1;
            }
        }

        /// <summary>
        /// Decides whether a truck may bring this rock. Functional state and rock type are checked
        /// first, then the allowance mode. Any reservations already made by other trucks are
        /// subtracted from what remains. An allowance mode not handled in the switch yields Error.
        /// </summary>
        public override TransportDestinationStatus CanRecieveRock(RockInfo rock,
                                                    int fromArea, Guid fromOtherLocationID, WorkAreaTypeEnum workAreaType)
        {
            if (!Enable || !AvailableToRecieveRock)
                return TransportDestinationStatus.LocationNonAvailableDueToNonFunctional;

            if (!AllowedRockTypeToRecieve[(int)rock.RockType])
                return TransportDestinationStatus.LocationNonAvailableDueToRockType;

            switch (LocationDataForRecipient.AllowAmountMode)
            {
                case RecipientLocationData.AllowEnum.ActiveConfiguration:
                    {
                        return CanReceiveRock(ReceiveStatus.ActiveConfiguration, rock, fromArea, workAreaType);
                    }
                case RecipientLocationData.AllowEnum.Consumer:
                    {
                        return TransportDestinationStatus.Ok;
                    }
                case RecipientLocationData.AllowEnum.FixedAmountPeriod:
                    {
                        // An allowance at -1 before the first draw counts as exhausted.
                        if (CurrentAllowedAmountLeft <= 0)
                            return TransportDestinationStatus.LocationNonAvailableDueToNoRockType;

                        return TransportDestinationStatus.Ok;
                    }
                case RecipientLocationData.AllowEnum.ProductionPlan:
                    {
                        long reservedAmount = 0;

                        if (RequestScheduleProcess == null)
                            return TransportDestinationStatus.LocationNonAvailableDueToNoRockType;

                        if (RequestScheduleProcess.ProduceEasyRockTypes)
                        {
                            if (RequestScheduleProcess.HasUnlimitedAmount(rock.RockType))
                                return TransportDestinationStatus.Ok;

                            // Easy mode passes -1 as the subtype to the reserved-amount query. A
                            // slot whose remaining request minus reservations is zero or less
                            // refuses the rock.
                            reservedAmount = ReservedAmount(rock.RockType, -1);

                            if (RequestEasyList == null)
                                return TransportDestinationStatus.LocationNonAvailableDueToNoRockType;

                            if (RequestEasyList[(int)rock.RockType].Amount - reservedAmount <= 0)
                                return TransportDestinationStatus.LocationNonAvailableDueToNoRockType;

                            return TransportDestinationStatus.Ok;
                        }
                        else
                        {
                            if (RequestScheduleProcess.HasUnlimitedAmount(rock.RockType))
                                return TransportDestinationStatus.Ok;

                            // Linear search for the entry matching both type and subtype; when
                            // none matches, i ends at Count and the rock is refused below.
                            int i = 0;
                            for (; i < RequestList.Count; i++)
                            {
                                if (RequestList[i].Rock.Rocktype == rock.RockType &&
                                    RequestList[i].Rock.SubType == rock.RockSubType)
                                    break;
                            }

                            reservedAmount = ReservedAmount(rock.RockType, rock.RockSubType);

                            if (i < RequestList.Count && RequestList[i].Amount - reservedAmount > 0)
                                return TransportDestinationStatus.Ok;

                           return TransportDestinationStatus.LocationNonAvailableDueToNoRockType;
                        }
                    }
            }

            return TransportDestinationStatus.Error;
        }

        /// <summary>
        /// Stops the plan process and both buffer handlers before the base class terminates the
        /// location itself.
        /// </summary>
        public override void terminate()
        {
            if (RequestScheduleProcess != null)
                RequestScheduleProcess.terminate();

            if (incomingBufferHandler != null)
                incomingBufferHandler.terminate();

            if (outgoingBufferHandler != null)
                outgoingBufferHandler.terminate();

            base.terminate();
        }

        /// <summary>
        /// Reacts only when forwarding is on and the newly available destination is the connected
        /// location. It restarts stalled handlers and leaves Blocked for the pending next state, or
        /// re-evaluates Idle against Ready.
        /// </summary>
        public override void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
        {
            if (LocationDataForRecipient.ProcessAndSendIncomingRockFurther)
            {
                if (ConnectedLocation == loc)
                {
                    CheckAndEnableBufferProcessing();

                    switch (LocationState2)
                    {
                        case LocationStateEnum2.Blocked:
                            {
                                // Order re-sorts this process in the simulation's scheduling after
                                // a state change.
                                ChangeState(NextState);
                                olLogic.Order();
                                break;
                            }
                        case LocationStateEnum2.Idle:
                            {
                                CheckStateForIdleOrWork();
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// When the connected destination becomes unavailable, the output buffer stops emptying,
        /// and an idle or working location is marked Blocked.
        /// </summary>
        public override void DestinationHasBecomeUnAvailable(MineLocation loc)
        {
            if (LocationDataForRecipient.ProcessAndSendIncomingRockFurther)
            {
                if (ConnectedLocation == loc)
                {
                    outgoingBufferHandler.Pause();

                    if (IsIdleOrWork)
                    {
                        ChangeState(LocationStateEnum2.Blocked);
                        olLogic.Order();
                    }

                }
            }
        }

        /// <summary>
        /// Re-announces the location to the layout only if it is not already available, not broken,
        /// in a work shift, buffered and has free room. Locations without an incoming handler are
        /// never re-announced through this path.
        /// </summary>
        private void CheckAndEnableToReceive()
        {
            if (!AvailableToRecieveRock && !IsBroken &&
                 IsShiftInWorkMode &&
                 incomingBufferHandler != null &&
                 FreeAmount > 0)
            {
                Simulator.Instance.Layout.DestLocationGotAvailable(this);
            }
        }

        /// <summary>
        /// Handles the shift/availability switch. Going active re-enables receiving only if room
        /// exists, then resumes the buffers and updates the idle state. Going inactive always
        /// pauses intake, and pauses the output buffer in most cases.
        /// </summary>
        protected override void ScheduledToWorkAndAvailableChanged(bool active)
        {
            if (active)
            {
                // A full location stays unannounced while the buffers still drain;
                // CheckAndEnableToReceive re-announces it once room appears.
                if (LocationData.UnlimitedCapacity || FreeAmount > 0)
                {
                    base.ScheduledToWorkAndAvailableChanged(active);
                }

                CheckAndEnableBufferProcessing();
                CheckStateForIdleOrWork();
            }
            else
            {
                if (incomingBufferHandler != null)
                {
                    incomingBufferHandler.Pause();
                }

                // The output buffer keeps emptying only when the location is broken during a work
                // shift and the tonnage-based state is TonnageBasedFailures.
                if (!IsBroken || !IsShiftInWorkMode ||
                    AvailableStateForTonnageBasedFailures != AvailabilitySourceEnum.TonnageBasedFailures)
                {
                    if (outgoingBufferHandler != null)
                        outgoingBufferHandler.Pause();
                }

                base.ScheduledToWorkAndAvailableChanged(active);
            }
        }

        /// <summary>
        /// After the base handling, tonnage-based events are extended for the screen: recovery
        /// draws a new tonnage to the next failure, and failure schedules an automatic repair.
        /// </summary>
        protected override void FailureStateChanged(bool failure, AvailabilitySourceEnum source)
        {
            base.FailureStateChanged(failure, source);

            switch (source)
            {
                case AvailabilitySourceEnum.TonnageBasedFailures:
                    {
                        // The state is read after the base call, so it reflects the change just
                        // reported.
                        if (AvailableStateForTonnageBasedFailures == AvailabilitySourceEnum.Available)
                        {
                            // Samples are added until the counter is positive, so overshoot is
                            // carried forward. For example, a counter at -300 with a draw of 1000
                            // becomes 700.
                            while (currentKilosUntilScreenFailure <= 0)
                                currentKilosUntilScreenFailure +=
                                              (long)Simulator.GlobalDistribution.Exponential(
                                              LocationDataForRecipient.Screen.AvailabilityDataAmount.MeanValueBetweenFailure);
                        }
                        else
                        {
                            // The repair time is lognormal, with mean MeanTimeToRepair and
                            // standard deviation one tenth of it. For a mean of 100: u =
                            // ln(10000/sqrt(10100)) ≈ 4.600 and v = sqrt(ln(1.01)) ≈ 0.0998.
                            double tId = LocationDataForRecipient.Screen.AvailabilityDataAmount.MeanTimeToRepair;

                            double mTi = tId * 0.1;
                            double u = Math.Log((tId * tId) / Math.Sqrt((tId * tId) + (mTi * mTi)), Math.E);
                            double v = Math.Sqrt(Math.Log(((tId * tId) + (mTi * mTi)) / (tId * tId), Math.E));

                            tId = Simulator.GlobalDistribution.Lognormal(u, v);

                            // The wait is truncated to whole time units; ScreenRepaired then
                            // reports the recovery.
                            Simulator.Instance.GlobalWaitProcess.AddWaitObject(id,
                                        (uint)WaitIdent.WAITIDENT_AVAILABILITY,
                                        ScreenRepaired, null, (int)tId);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Wait-process callback that ends a screen failure; the info argument is ignored.
        /// </summary>
        private void ScreenRepaired(object info)
        {
            FailureStateChanged(false, AvailabilitySourceEnum.TonnageBasedFailures);
        }

        /// <summary>
        /// Resumes paused handlers when the location is Ready, Idle or Blocked. Intake resumes only
        /// while the output buffer has room. Output resumes when the buffer is empty or the
        /// connected location accepts its front run; otherwise the location becomes Blocked.
        /// </summary>
        private void CheckAndEnableBufferProcessing()
        {
            if (LocationState2 == LocationStateEnum2.Ready ||
                LocationState2 == LocationStateEnum2.Idle ||
                LocationState2 == LocationStateEnum2.Blocked)
            {
                if (incomingBufferHandler != null)
                {
                    if (FreeSpaceInOutgoingBuffer > 0)
                    {
                        if (incomingBufferHandler.WorkState == Resource.StateEnum.Wait)
                        {
                            incomingBufferHandler.Continue();
                        }
                    }
                }

                if (outgoingBufferHandler != null)
                {
                    // The front run is the one that leaves next, so only it is checked; this
                    // location's own Area and ID are given as the source.
                    if (RockInOutputBuffer.Count == 0 || ConnectedLocation.CanRecieveRock(RockInOutputBuffer[0], LocationDataForRecipient.Area,
                        LocationDataForRecipient.ID, WorkAreaType) == TransportDestinationStatus.Ok)
                    {
                        if (outgoingBufferHandler.WorkState == Resource.StateEnum.Wait)
                        {
                            outgoingBufferHandler.Continue();
                        }
                    }
                    else
                    {
                        ChangeState(LocationStateEnum2.Blocked);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses between Idle and Ready, but only when the location is currently in one of them.
        /// Ready means some running handler still has material: stock for the incoming handler, or
        /// buffered rock for the outgoing one.
        /// </summary>
        private void CheckStateForIdleOrWork()
        {
            if (LocationState2 == LocationStateEnum2.Idle
                || LocationState2 == LocationStateEnum2.Ready)
            {
                LocationStateEnum2 newState = LocationStateEnum2.Idle;

                if ((incomingBufferHandler != null &&
                    incomingBufferHandler.WorkState == Resource.StateEnum.Work
                    && RockData.RockInfoList.Count > 0)
                    || (outgoingBufferHandler != null &&
                    outgoingBufferHandler.WorkState == Resource.StateEnum.Work
                    && AmountInOutputBuffer > 0))
                {
                    newState = LocationStateEnum2.Ready;
                }

                // The process is re-ordered only on an actual change, to avoid redundant
                // rescheduling.
                if (LocationState2 != newState)
                {
                    ChangeState(newState);
                    olLogic.Order();
                }
            }
        }

        /// <summary>
        /// Prepares the plan process, the shift and the screen counters before the base
        /// initialisation runs. Body calls it first.
        /// </summary>
        protected override bool InitLocation()
        {
            if (LocationDataForRecipient.RequestSchedule != null)
                RequestScheduleProcess = new ProductionPlanProcess(LocationDataForRecipient.RequestSchedule);

            // An empty GUID means no shift. A GUID that finds no shift clears and unregisters any
            // earlier one through AssignShiftSchedule.
            if (!LocationDataForRecipient.ShiftScheduleGUID.Equals(Guid.Empty))
            {
                Shift shift = ModelDataHolder.DefinedShiftSchedules.FindShift(LocationDataForRecipient.ShiftScheduleGUID);
                AssignShiftSchedule(shift);
            }

            if (LocationDataForRecipient.Screen != null)
            {
                // Three slots, indexed by the numeric rock type, collect oversize per period.
                statisticsCurrentOversizeAmount = new long[3];

                // The first failure tonnage is drawn only when the availability data holds valid
                // numbers; otherwise the counter stays at its default value.
                if (LocationDataForRecipient.Screen.AvailabilityDataAmount != null &&
                    LocationDataForRecipient.Screen.AvailabilityDataAmount.HasValidNumbers)
                    currentKilosUntilScreenFailure = (long)Simulator.GlobalDistribution.Exponential(LocationDataForRecipient.Screen.AvailabilityDataAmount.MeanValueBetweenFailure);
            }

            return base.InitLocation();
        }

        /// <summary>
        /// Incoming handler callback for a processed batch. The batch moves into the output buffer
        /// when forwarding (possibly cut to the free space), and only that much is removed from
        /// stock. The returned amount tells the handler how much was actually processed.
        /// </summary>
        private long incomingBufferProcessed(RockInfo ri)
        {
            long amount = ri.Amount;

            if (outgoingBufferHandler != null)
            {
                amount = AddRockToOutputBuffer(ri, false);
            }

            // FetchAmount is passed -1 and 0 together with the rock type of the batch.
            FetchAmount(amount, -1, 0, ri.RockType);

            // Taking rock out of stock can free room, so receiving may be re-enabled here.
            CheckAndEnableToReceive();

            if (Simulator.Instance.CurrentSimulationTime > 10004980 &&
                Name == "B05_UTL-02 (East)")
            {
                if (RockData.RockInfoList.Count == 0 ||
                    RockData.RockInfoList[0].RockType == RockTypeEnum.Waste)
                    Simulator._logger.InfoFormat("{0}\t {1} har ingen malm. I arbetslistan:{2}",
                        Simulator.Instance.CurrentSimulationTime, Name,
                                                        (InWorkList == null ? "-" : InWorkList[0].ToString()));
            }

            return amount;
        }

        /// <summary>
        /// Outgoing handler callback. It caps the batch to the connected location's free room,
        /// rounded up, or to 0 when that location is full. It then removes the batch from the front
        /// of the buffer and delivers it with statistics.
        /// </summary>
        private long outgoingBufferProcessed(RockInfo ri)
        {
            long amount = ri.Amount;

            //Kolla om det får plats på lossningsplatsen
            if (!ConnectedLocation.LocationData.UnlimitedCapacity)
            {
                double free = ConnectedLocation.FreeAmount;

                if (free > 0)
                {
                    // For example, free 12.3 and a batch of 50 give 13.
                    if (amount > free)
                        amount = (long)Math.Ceiling(free);
                }
                else
                    amount = 0;
            }

            // The capped amount is written back into the handler's RockInfo before delivery.
            ri.Amount = amount;
            FetchAmountFromOutgoingBuffer(amount);
            ConnectedLocation.AddRock(ri, 1);

            return amount;
        }

        /// <summary>
        /// Appends rock to the output buffer and queues it for emptying. When fullAmount is false
        /// and the buffer is limited, only the free space (rounded up) is taken. The method returns
        /// the amount taken, and signals the upstream side when capacity is first reached.
        /// </summary>
        private long AddRockToOutputBuffer(RockInfo ri, bool fullAmount)
        {
            long amount = ri.Amount;

            if (!LocationDataForRecipient.UnlimitedOutputBuffer &&
                !fullAmount && FreeSpaceInOutgoingBuffer < amount)
            {
                amount = (long)Math.Ceiling(FreeSpaceInOutgoingBuffer);
                // A clone keeps the caller's RockInfo at its original amount.
                ri = ri.Clone();
                ri.Amount = amount;
            }

            try
            {
                // For example, [Ore 200] plus Ore 50 gives [Ore 250], and then Waste 30 gives [Ore
                // 250, Waste 30].
                if (RockInOutputBuffer.Count == 0 ||
                    RockInOutputBuffer[RockInOutputBuffer.Count - 1].RockType != ri.RockType)
                {
                    RockInOutputBuffer.Add(ri);
                }
                else
                {
                    RockInOutputBuffer[RockInOutputBuffer.Count - 1].Amount += ri.Amount;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }


            if (!LocationDataForRecipient.UnlimitedOutputBuffer)
            {
                long total = 0;
                foreach (RockInfo riot in RockInOutputBuffer)
                {
                    total += riot.Amount;
                }

                // Fires only on the addition that crosses the capacity. For example, with capacity
                // 1000, a total of 950 plus 80 gives 1030 ≥ 1000 and 950 < 1000.
                if (total >= LocationDataForRecipient.OutputBufferCapacity &&
                    total - ri.Amount < LocationDataForRecipient.OutputBufferCapacity)
                {
                    incomingBufferHandler.Pause();

                    // With a screen below 100 percent, every delivery produces oversize, so trucks
                    // are turned away as well.
                    if (IsScreenUsed)
                    {
                        if (LocationDataForRecipient.Screen.OversizeAmountPercentage != 100)
                             Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                    }
                }
            }

            // The handler processes this RockInfo, while the buffer list above tracks the
            // quantities.
            outgoingBufferHandler.AddRockToProcess(ri);

            // Lets the connected location pull rock for autofill.
            if (ConnectedLocation != null && this != null)
                ConnectedLocation.RockAvailableAtAutofillLocation(this);

            return amount;
        }

        /// <summary>
        /// Removes an amount from the front of the output buffer, run by run. For example, [Ore
        /// 100, Waste 50] minus 120 gives [Waste 30]. If this drop takes the buffer from at or
        /// above capacity to below it, stalled intake is resumed and receiving is re-enabled.
        /// </summary>
        private void FetchAmountFromOutgoingBuffer(long amount)
        {
            bool specialTreatment = false;
            if (!LocationDataForRecipient.UnlimitedOutputBuffer)
            {
                long total = 0;
                foreach (RockInfo riot in RockInOutputBuffer)
                {
                    total += riot.Amount;
                }

                // Measured before removal, so this mirrors the upward crossing test in
                // AddRockToOutputBuffer.
                if (total >= LocationDataForRecipient.OutputBufferCapacity &&
                    total - amount < LocationDataForRecipient.OutputBufferCapacity)
                {
                    specialTreatment = true;
                }
            }

            while (amount > 0)
            {
                if (RockInOutputBuffer[0].Amount <= amount)
                {
                    amount -= RockInOutputBuffer[0].Amount;
                    RockInOutputBuffer.RemoveAt(0);
                }
                else
                {
                    RockInOutputBuffer[0].Amount -= amount;
                    amount = 0;
                }
            }

            if (specialTreatment)
            {
                CheckAndEnableBufferProcessing();
                CheckAndEnableToReceive();
            }
        }

        /// <summary>
        /// Timer callback for FixedAmountPeriod. Each period, it replaces the allowance with a
        /// newly drawn amount (it does not add to it) when the draw is positive, then schedules the
        /// next period. A draw of zero or below leaves the old allowance unchanged.
        /// </summary>
        private void NewAllowedAmount(Object info)
        {
            if (LocationDataForRecipient.AllowedAmountPerPeriod != null)
            {
                double newAmount = DistributionStatus.GetNextValue(
                                   LocationDataForRecipient.AllowedAmountPerPeriod, Guid.Empty);

                if (newAmount > 0)
                {
                    if (CurrentAllowedAmountLeft <= 0)
                    {
                        // Captured before the update, because AvailableToRecieveRock depends on
                        // CurrentAllowedAmountLeft in this mode.
                        bool tegAvail = AvailableToRecieveRock;

                        CurrentAllowedAmountLeft = newAmount;

                        if (CurrentAllowedAmountLeft > 0 && !tegAvail)
                        {
                            CheckAndEnableToReceive();
                        }
                    }
                    else
                        CurrentAllowedAmountLeft = newAmount;
                }
            }

            // The first call creates and activates the periodic WaitTime; later calls rearm it
            // with DoAgain.
            if (PeriodObject == null)
            {
                PeriodObject = new WaitTime(NewAllowedAmount, LocationDataForRecipient.
                                                                    AllowedAmountTimePeriod, 1);

                PeriodObject.Activate();
            }
            else
                PeriodObject.DoAgain();
        }

        /// <summary>
        /// Plan callback. NewAmount tops up the requests and re-enables receiving when a type goes
        /// from exhausted to positive. UnlimitedAmount re-enables immediately. A cancelled turn is
        /// ignored.
        /// </summary>
        private void RequestNew(ProductionPlanProcess.SignalType type, double amount,
                                          RockProfile rp, RockTypeEnum rockType)
        {
            switch (type)
            {
                case ProductionPlanProcess.SignalType.NewAmount:
                    bool stopAvailable = true,
                         newAmountAvailabel = false;

                    // stopAvailable ends up false when the location need not be re-announced:
                    // either it is an unlimited type not currently available, or the type still
                    // has unreserved request left.
                    if (RequestScheduleProcess.ProduceEasyRockTypes)
                    {
                        if (RequestScheduleProcess.HasUnlimitedAmount(rockType))
                        {
                            if (!AvailableToRecieveRock)
                                stopAvailable = false;
                        }
                        else
                        {
                            long reservedAmount = ReservedAmount(rockType, -1);

                            if (RequestEasyList[(int)rockType].Amount - reservedAmount > 0)
                            {
                                stopAvailable = false;
                            }

                            if (amount > 0)
                            {
                                // The crossing is judged before any clearing. For example, a
                                // balance of -20 plus a new 50 gives 30 > 0, so it counts as newly
                                // available; with clearing on, the balance becomes 50 rather than
                                // 30.
                                if (RequestEasyList[(int)rockType].Amount <= 0 &&
                                    (RequestEasyList[(int)rockType].Amount + amount) > 0)
                                    newAmountAvailabel = true;

                                if (RequestScheduleProcess.ClearRequestAmountEachPeriod)
                                    RequestEasyList[(int)rockType].Amount = 0;

                                RequestEasyList[(int)rockType].Amount += (long)amount;
                            }
                        }
                    }
                    else if (amount > 0)
                    {
                        // Detailed mode never clears stopAvailable, so only the zero-crossing
                        // decides. For example, -5 plus 40 gives 35 > 0 with 35 - 40 = -5 ≤ 0.
                        var newIndex = AddRequestAmount(rp, amount);

                        if (RequestList[newIndex].Amount > 0 &&
                            RequestList[newIndex].Amount - amount <= 0)
                        {
                            newAmountAvailabel = true;
                        }
                    }

                    if (stopAvailable && newAmountAvailabel)
                    {
                        CheckAndEnableToReceive();
                    }

                    break;
                case ProductionPlanProcess.SignalType.UnlimitedAmount:
                    CheckAndEnableToReceive();
                    break;
                case ProductionPlanProcess.SignalType.CancelledTurn:
                    break;
            }
        }

        /// <summary>
        /// Adds an amount to the entry for this rock profile, creating the entry first if needed,
        /// and returns its index. An amount of -1 is the unlimited sentinel and sets
        /// Double.MaxValue instead.
        /// </summary>
        private int AddRequestAmount(RockProfile rock, double amount)
        {
            RockProfileInfo rockInfo = RequestList.FindRock(rock);

            int newIndex;

            if (rockInfo == null)
            {
                newIndex = RequestList.Count;
                RequestList.Add(new RockProfileInfo(rock));

                if (amount == -1)
                {
                    RequestList[newIndex].Amount = Double.MaxValue;
                }
                else
                {
                    RequestList[newIndex].Amount += amount;
                }

                return newIndex;
            }

            // A profile found by FindRock is updated in place at its existing index.
            newIndex = RequestList.IndexOf(rockInfo);

            if (amount == -1)
            {
                RequestList[newIndex].Amount = Double.MaxValue;
            }
            else
            {
                RequestList[newIndex].Amount += amount;
            }

            return newIndex;
        }

        /// <summary>
        /// Charges a delivery against the matching request entry. Unlimited entries are left
        /// untouched. The location becomes unavailable once a limited entry reaches zero or below,
        /// and a delivery with no matching entry throws.
        /// </summary>
        private void DecreaseRequestAmount(RockTypeEnum type, int subType, long amount)
        {
            int i = 0;

            for (; i < RequestList.Count; i++)
            {
                if (RequestList[i].Rock.Rocktype == type &&
                    RequestList[i].Rock.SubType == subType)
                    break;
            }

            if (i >= RequestList.Count)
                throw new Exception("Cannot decrease request amount when not existing!");

            if (RequestList[i].Amount != Double.MaxValue)
            {
                RequestList[i].Amount -= amount;

                if (RequestList[i].Amount <= 0)
                {
                    Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                }
            }
        }

        /// <summary>
        /// Returns how much of this rock the location will still accept, net of reservations.
        /// Unlimited types and modes without a quota return long.MaxValue, and a detailed request
        /// with no matching entry returns 0.
        /// </summary>
        protected override long GetRequestAmountLeftToRecieve(RockInfo rc)
        {
            long reservedAmount = 0;

            switch (LocationDataForRecipient.AllowAmountMode)
            {
                case RecipientLocationData.AllowEnum.FixedAmountPeriod:
                    {
                        // In FixedAmountPeriod mode, -1 cast to RockTypeEnum is used as the rock
                        // type together with subtype -1 in the reserved-amount query.
                        reservedAmount = ReservedAmount((RockTypeEnum)(-1), -1);

                        return (long)(CurrentAllowedAmountLeft - reservedAmount);
                    }
                case RecipientLocationData.AllowEnum.ProductionPlan:
                    {
                        if (RequestScheduleProcess.ProduceEasyRockTypes)
                        {
                            if (RequestScheduleProcess.HasUnlimitedAmount(rc.RockType))
                                return long.MaxValue;

                            reservedAmount = ReservedAmount(rc.RockType, -1);

                            return RequestEasyList[(int)rc.RockType].Amount - reservedAmount;
                        }
                        else
                        {

                            if (RequestScheduleProcess.HasUnlimitedAmount(rc.RockType))
                                return long.MaxValue;

                            int i = 0;
                            for (; i < RequestList.Count; i++)
                            {
                                if (RequestList[i].Rock.Rocktype == rc.RockType &&
                                    RequestList[i].Rock.SubType == rc.RockSubType)
                                    break;
                            }

                            reservedAmount = ReservedAmount(rc.RockType, rc.RockSubType);

                            if (i < RequestList.Count)
                            {
                                return (long)(RequestList[i].Amount - reservedAmount);
                            }
                        }

                        return 0;
                    }
            }

            return long.MaxValue;
        }

        /// <summary>
        /// Sets the shift used by Body. Passing null removes any earlier shift from the shift
        /// process before clearing it.
        /// </summary>
        private void AssignShiftSchedule(Shift shift)
        {
            if (shift == null)
            {
                if (ShiftSchedule != null)
                    Simulator.Instance.ShiftProcess.RemoveShift(ShiftSchedule);

                ShiftSchedule = null;
            }
            else
                ShiftSchedule = shift;
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Always true, so the location never holds up completion on outstanding work.
        /// </summary>
        public override bool IsFinished
        {
            get
            {
                return true;
            }
        }

        public override bool AnymoreWork
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Narrows the base availability by the allowance mode. Once the base is available,
        /// ActiveConfiguration and Consumer accept, and FixedAmountPeriod also needs a positive
        /// allowance. ProductionPlan uses the base value, and its quota is enforced in
        /// CanRecieveRock.
        /// </summary>
        public override bool AvailableToRecieveRock
        {
            get
            {
                bool isAvailable = base.AvailableToRecieveRock;

                if (isAvailable)
                {
                    switch (LocationDataForRecipient.AllowAmountMode)
                    {
                        case RecipientLocationData.AllowEnum.ActiveConfiguration:
                        case RecipientLocationData.AllowEnum.Consumer:
                            return true;
                        case RecipientLocationData.AllowEnum.FixedAmountPeriod:
                            return CurrentAllowedAmountLeft > 0;
                    }
                }

                return isAvailable;
            }
            set
            {
                base.AvailableToRecieveRock = value;
            }
        }

        /// <summary>
        /// Sum of all runs in the output buffer, or 0 when the buffer was never created because
        /// forwarding is off.
        /// </summary>
        private long AmountInOutputBuffer
        {
            get
            {
                if (RockInOutputBuffer != null)
                {
                    return RockInOutputBuffer.Sum(o => o.Amount);
                }

                return 0;
            }
        }

        private bool IsScreenUsed
        {
            get
            {
                return LocationDataForRecipient.Screen != null &&
                        LocationDataForRecipient.Screen.Enable;
            }
        }

        /// <summary>
        /// Room left in the output buffer. It is Double.MaxValue when unlimited, and it can be
        /// negative after oversize was added with fullAmount.
        /// </summary>
        private double FreeSpaceInOutgoingBuffer
        {
            get
            {
                if (LocationDataForRecipient.UnlimitedOutputBuffer)
                    return Double.MaxValue;

                long totalInBuffer = 0;
                foreach (RockInfo riot in RockInOutputBuffer)
                {
                    totalInBuffer += riot.Amount;
                }

                return LocationDataForRecipient.OutputBufferCapacity - totalInBuffer;
            }
        }

        #endregion

        #region LoadingTransportStatistics

        /// <summary>
        /// Records the location's current TotalAmount at the start of each loading and transport
        /// statistics period.
        /// </summary>
        public void NewLoadingTransportStatisticPeriod()
        {
            lTStatistic.Add(LTStatisticSettings.StatTypeEnum.CurrentPeriodRecievedRockAmounts, 
                Guid.Empty, TotalAmount);
        }

        #endregion

 
        #region IAutoFillLocation

        /// <summary>
        /// Autofill supply: the output buffer plus, when an incoming handler exists, the stock
        /// still waiting to be processed. It is 0 when forwarding is off.
        /// </summary>
        public long TotalAmountAvailable
        {
            get
            {
                if (LocationDataForRecipient.ProcessAndSendIncomingRockFurther)
                {
                    long am = AmountInOutputBuffer;

                    if (incomingBufferHandler != null)
                        am += (long)TotalAmount;

                    return am;
                }
                return 0;
            }
        }

        /// <summary>
        /// Autofill reports the rock type that will leave next: the front of the output buffer
        /// first, otherwise the front of the stock. The value -1 cast to RockTypeEnum means nothing
        /// is available.
        /// </summary>
        public RockTypeEnum AvailableRockType
        {
            get
            {
                if (LocationDataForRecipient.ProcessAndSendIncomingRockFurther)
                {
                    if (AmountInOutputBuffer > 0)
                        return RockInOutputBuffer[0].RockType;

                    if (incomingBufferHandler != null
                        && RockData.RockInfoList != null
                        && RockData.RockInfoList.Count > 0)
                        return RockData.RockInfoList[0].RockType;
                }

                return (RockTypeEnum)(-1);
            }
        }

        /// <summary>
        /// Starts autofill by treating the connected location as newly available, which resumes the
        /// handlers and leaves Blocked or Idle.
        /// </summary>
        public void StartFilling()
        {
            NewDestinationHasBecomeAvailable(ConnectedLocation, false);
        }

        #endregion
    }
}
