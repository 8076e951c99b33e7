/*
 * Models a backfill recipient whose simulation process, Body, works through BackfillMethods in
 * list order. For each method it sets a target share of the configured amount and measures
 * progress as kilos received since a baseline taken when that method began, so deliveries under
 * earlier methods do not count. Waste fill opens the location as a layout destination and waits.
 * Paste fill attaches to a backfill plant for automatic or manual filling, or parks in the Waiting
 * service state until a plant appears. AddRock and the destination callbacks wake the process
 * through olLogic.Order.
 */
using System;
using System.Collections.Generic;

using SimCore;
using SyvoLia.Baseclasses;

using Troschuetz.Random;


namespace SyvoLia.Baseclasses
{
    public class BackfillRecipientLocation : MineLocation, IBackfillRecipient
    {
        #region Enums

        /// <summary>
        /// None means no fill episode is active. Serviced means a waste-fill window is open or a
        /// plant is attached. Waiting means paste fill found no free plant; CanBeServicedByPlant
        /// and NewDestinationHasBecomeAvailable test for this value.
        /// </summary>
        public enum ServiceStateEnum
        {
            None,
            Serviced,
            Waiting
        }

        #endregion

        #region Instance Fields

        public List<BackfillMethodInfo> BackfillMethods;
        private BackfillRecipientLocationData LocationDataForBackfillRecipient;
        public DistributionInfoList TimeDelayWhenFinished;
        internal ServiceStateEnum ServiceState = ServiceStateEnum.None;

        /// <summary>
        /// Target for the running method, in the same units as the received-kilo statistics.
        /// </summary>
        private long TotalAmountToRecieveForCurrentMethod;
        /// <summary>
        /// Sum of received-kilo slots 0 to 2 when the current method started;
        /// AmountLeftToFillForCurrentPhase subtracts it so only this method's deliveries count.
        /// </summary>
        private long AmountReceivedAtStartOfMethod;
        /// <summary>
        /// Created on first use by GetRockAtLoc and then reused, so every caller gets the same
        /// instance.
        /// </summary>
        private RockInfo RockLeftToFill = null;
        private bool Finished = false;

        private BackfillMethodInfo CurrentMethod;

        #endregion

        #region Constructor
        /// <summary>
        /// The cast throws InvalidCastException unless locationData is a
        /// BackfillRecipientLocationData.
        /// </summary>
        public BackfillRecipientLocation(LocationData locationData)
            : base(LocationTypeEnum.Recipient, locationData, false)
        {
            LocationDataForBackfillRecipient = (BackfillRecipientLocationData)locationData;

            IsBackfillRecipient = true;

            statisticWaitTimesForActivities = new InfoList();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Waits for layout availability, an optional start delay and the Start dependencies, then
        /// runs each backfill method until its target is met. It then applies an optional finish
        /// delay, marks the location Ended and cancels the process. base.Cancel runs even when
        /// Terminated skips the work.
        /// </summary>
        public override void Body()
        {
            availableToRecieveRock = false;
            InternalMode = InternalModeEnum.NotAvail;
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            if (!AvailableInLayout)
            {
                olLogic.Wait(this);
            }

            if (StartDelay != null)
                base.Hold(DistributionStatus.GetNextValue(StartDelay, Guid.Empty));
            // Re-checks after each wake-up, because one signal does not mean every Start
            // dependency is done.
            while (DependentMasterObjects != null && !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Start))
            {
                olLogic.Wait(this);
            }


            if (!Terminated)
            {            
                // With no configured methods, a single waste-fill method is used.
                if (BackfillMethods == null)
                {
                    BackfillMethods = new List<BackfillMethodInfo>();
                    BackfillMethods.Add(new BackfillMethodInfo(BackfillMethodEnum.WasteFill));
                }

                // A loading and transport activity with direct backfill transport to this location itself, so
                // fill is counted as received here.
                Activity a = new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);
                if (!a.LTInfo.DoesConfigExist(RockTypeEnum.Backfill, 0))
                {
                    LoadingTransportInfo lti = new LoadingTransportInfo(RockTypeEnum.Backfill, 0);
                    a.LTInfo.Add(lti, true);
                    lti.TransportMethod = TransportMethodEnum.Direct;
                    lti.TransportDestinationID = ID;
                    lti.TransportDestinationType = DestinationEnum.Location;
                }

                // This cycle status carries the transport setup in which this location is both
                // source and destination, and paste-fill manual work is registered through it.
                ActivityCycleStatus = new ActivityCycleStatus(a, false, LoadingTransportLockModeEnum.Traditional);

                InWorkList = new byte[ActivityCycleStatus.Count];
                currentActivityStatus = ActivityCycleStatus.CurrentStatus;

                currentActivityStatus.WorkLocationInfo = new List<MineLocation>(2);
                currentActivityStatus.SetTransportLoc(this, 
                    new RockInfo(RockTypeEnum.Backfill, 100), 0, this);

                for (int i = 0; i < BackfillMethods.Count; i++)
                {
                    CurrentMethod = BackfillMethods[i];

                    // The product is cast to long before the integer division. Example:
                    // AmountToRecieve 50000 at Percentage 40 gives 2000000 / 100 = 20000.
                    TotalAmountToRecieveForCurrentMethod = ((long)(LocationDataForBackfillRecipient.AmountToRecieve * CurrentMethod.Percentage)) / 100;
                    AmountReceivedAtStartOfMethod = StatisticTotalRecievedKilos[0] + StatisticTotalRecievedKilos[1] + StatisticTotalRecievedKilos[2];

                    State = LocationStateEnum.Started;

                    // Each pass is one service episode, and the loop repeats until deliveries for
                    // this method reach the target.
                    while (AmountLeftToFillForCurrentPhase > 0)
                    {
                        InternalMode = InternalModeEnum.Work;
                        switch (CurrentMethod.Method)
                        {
                            #region ContiniousMode
                            case BackfillMethodEnum.WasteFill:
                                ServiceState = ServiceStateEnum.Serviced;
                                // Only receive slot 1 is opened, and only for the duration of this
                                // wait. Closing it afterwards stops further deliveries between
                                // episodes.
                                AllowedRockTypeToRecieve[1] = true;
                                Simulator.Instance.Layout.DestLocationGotAvailable(this);

                                olLogic.Wait(this);

                                AllowedRockTypeToRecieve[1] = false;
                                Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                                ServiceState = ServiceStateEnum.None;

                                break;
                            #endregion
                            #region PressuredMode
                            case BackfillMethodEnum.PasteFill:
                                // The location is listed as a possible backfill destination for
                                // the whole paste-fill pass and removed again after the branch.
                                BackfillPlantLocation bpl = GetFreePlant();
                                Simulator.Instance.Layout.PossibleBackfillDestinations.Add(this);
                                if (bpl != null)
                                {
                                    ServiceState = ServiceStateEnum.Serviced;

                                    bpl.AddActiveRecipient(this);
                                    // GetFreePlant only returns a plant with AutoFill support when
                                    // the method asks for auto-fill, so the two branches below
                                    // cover every plant it returns.
                                    if (CurrentMethod.AutoFill && bpl.AutoFillFeature == BackfillPlantLocation.AutoFillFeatureEnum.AutoFill)
                                    {
                                        bpl.RequestAutomaticFill(AmountLeftToFillForCurrentPhase, this);

                                        while (AmountLeftToFillForCurrentPhase > 0)
                                        {
                                            olLogic.Wait(this);
                                        }
                                    }
                                    else if (!CurrentMethod.AutoFill)
                                    {
                                        // The plant goes first and this location second;
                                        // DestinationHasBecomeUnAvailable compares entry 0 against
                                        // the plant that went away.
                                        currentActivityStatus.WorkLocationInfo.Clear();
                                        currentActivityStatus.WorkLocationInfo.Add(bpl);
                                        currentActivityStatus.WorkLocationInfo.Add(this);

                                        Simulator.Instance.Works.AddLocation(this, currentActivityStatus, currentWorkCyclesDone, 
                                            false, false, false);

                                        // Stops when the target is met or the plant drops into its
                                        // Waiting state, then unregisters the work so the next
                                        // pass can start fresh.
                                        while (AmountLeftToFillForCurrentPhase > 0 && bpl.State != LocationStateEnum.Waiting)
                                        {
                                            olLogic.Wait(this);
                                        }

                                        Simulator.Instance.Works.RemoveLocation(this, currentActivityStatus);
                                    }

                                    ServiceState = ServiceStateEnum.None;
                                    bpl.RemoveRecipient(this);
                                }
                                else
                                {
                                    // Free mode while waiting. The do-while waits at least once
                                    // and keeps waiting while State stays Waiting.
                                    // NewDestinationHasBecomeAvailable sets State to Started when
                                    // a plant appears.
                                    ServiceState = ServiceStateEnum.Waiting;
                                    InternalMode = InternalModeEnum.Free;
                                    do
                                    {
                                        olLogic.Wait(this);
                                    } while (State == LocationStateEnum.Waiting);
                                    ServiceState = ServiceStateEnum.None;
                                }
                                Simulator.Instance.Layout.PossibleBackfillDestinations.Remove(this);
                                break;
                            #endregion
                        }
                    }
                }
                CurrentMethod = null;

                // The finish delay is sampled once, and a zero or negative sample adds no hold.
                if (TimeDelayWhenFinished != null)
                {
                    double newTime = DistributionStatus.GetNextValue(TimeDelayWhenFinished, Guid.Empty);
                    if (newTime > 0)
                    {
                        base.Hold(newTime);
                    }
                }

                // Setting Ended runs the dependency check for ObjectDone and records FinishTime in
                // the State setter.
                State = LocationStateEnum.Ended;
            }
            base.Cancel();
        }

        #region New Pressured Advance
        /// <summary>
        /// Once the running method's target is met, the waiting Body loop is signalled so it can
        /// re-check its condition.
        /// </summary>
        public override void AddRock(RockInfo rock, byte updateStatistics)
        {
            base.AddRock(rock, updateStatistics);
            if (AmountLeftToFillForCurrentPhase <= 0)
            {
                olLogic.Order();
            }
        }

        /// <summary>
        /// Ignores which plant is asking and accepts any plant while this location is waiting for
        /// one.
        /// </summary>
        public bool CanBeServicedByPlant(BackfillPlantLocation loc)
        {
            if (ServiceState == ServiceStateEnum.Waiting)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every backfill plant that becomes available sets State back to Started. Only a recipient
        /// waiting for a plant is also woken.
        /// </summary>
        public override void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
        {
            if (loc.Type == LocationTypeEnum.BackFillPlant)
            {
                if (ServiceState == ServiceStateEnum.Waiting && CanBeServicedByPlant((BackfillPlantLocation)loc))
                {
                    this.olLogic.Order();
                }

                State = LocationStateEnum.Started;
            }
        }

        /// <summary>
        /// Only a manual paste-fill episode reacts, and only when the lost plant is the one
        /// registered at entry 0. The process is woken and this location is marked Waiting.
        /// </summary>
        public override void DestinationHasBecomeUnAvailable(MineLocation loc)
        {
            if (loc.Type == LocationTypeEnum.BackFillPlant)
            {
                if (CurrentMethod != null && !CurrentMethod.AutoFill)
                {
                    if (ServiceState == ServiceStateEnum.Serviced)
                    {
                        if (currentActivityStatus.WorkLocationInfo != null && currentActivityStatus.WorkLocationInfo[0] == loc)
                        {
                            this.olLogic.Order();

                            State = LocationStateEnum.Waiting;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The spot is ignored. The shared RockInfo is refreshed so its Amount equals what the
        /// current method still needs.
        /// </summary>
        public override RockInfo GetRockAtLoc(int spot)
        {
            if (RockLeftToFill == null)
            {
                RockLeftToFill = new RockInfo(RockTypeEnum.Backfill, 100);
            }

            RockLeftToFill.Amount = AmountLeftToFillForCurrentPhase;

            return RockLeftToFill;
        }
        #endregion

        #endregion

        #region Properties

        public override bool HasWork
        {
            get { return !Finished; }
        }

        public override bool AnymoreWork
        {
            get
            {
                return AmountLeftToFillForCurrentPhase > 0;
            }
        }

        public override double FreeAmount
        {
            get { return AmountLeftToFillForCurrentPhase; }
        }

        #region Possibly removed IF

        /// <summary>
        /// Target minus what arrived since the method began. Example: target 20000, baseline 30000
        /// and current total 45000 give 20000 - 15000 = 5000. Over-delivery makes the result
        /// negative, which the loops treat as done.
        /// </summary>
        public long AmountLeftToFillForCurrentPhase
        {
            get
            {
                return (TotalAmountToRecieveForCurrentMethod - (
                    StatisticTotalRecievedKilos[(int)RockTypeEnum.Ore] +
                    StatisticTotalRecievedKilos[(int)RockTypeEnum.Waste] +
                    StatisticTotalRecievedKilos[(int)RockTypeEnum.Backfill] - AmountReceivedAtStartOfMethod));
            }
        }

        public double AmountLeftToRecieve
        {
            get
            {
                return AmountLeftToFillForCurrentPhase;
            }
        }


        /// <summary>
        /// Reads CurrentMethod.AutoFill, so it must only be called while a method is running.
        /// </summary>
        private BackfillPlantLocation GetFreePlant()
        {
            BackfillPlantLocation bpl = null;
            if (Simulator.Instance.Layout.AvailableBackfillProducers != null)
            {
                for (int i = 0; i < Simulator.Instance.Layout.AvailableBackfillProducers.Count; i++)
                {
                    bpl = Simulator.Instance.Layout.AvailableBackfillProducers[i];

                    // The first producer in list order with a free slot, and auto-fill when the
                    // current method needs it, wins. It returns null when none qualifies.
                    if (bpl.FreeNumberOfManualRecipients > 0 &&
                        (!CurrentMethod.AutoFill || bpl.AutoFillFeature == BackfillPlantLocation.AutoFillFeatureEnum.AutoFill))
                    {
                        return bpl;
                    }
                }
            }
            return null;
        }

        #endregion

        #endregion
    }
}
