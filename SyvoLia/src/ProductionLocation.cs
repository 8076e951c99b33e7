using System;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Class implementing the functionality of a production site.
    /// NOTE!! Important to remember: production and fixing of
    /// boulders shall be performed at all times, as it is assumed
    /// that these things are done all the time in reality.
    /// </summary>
    public class ProductionLocation : MineLocation
    {
        #region private members
        /// <summary>
        /// The part of the location data needed by this specific type.
        /// </summary>
        private ProductionLocationData LocationDataForProduction;
        private WaitPauseObject Wait4Fill;
        private RockProfile RockToProduce;
        /// <summary>
        /// Type of activity that exist at a production site.
        /// </summary>
        private Activity loadingAndTransportActivity =
            new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);
        #endregion private members

        #region public methods
        public ProductionLocation(LocationData locationData)
            : base(BaseLocation.LocationTypeEnum.Production, locationData, false)
        {
            // The cast assumes ProductionLocationData; any other subtype throws
            // InvalidCastException.
            LocationDataForProduction = (ProductionLocationData)locationData;
            loadingAndTransportActivity = LocationDataForProduction.LoadingAndTransportActivity;
            if (statisticWaitTimesForActivities == null)
                statisticWaitTimesForActivities = new InfoList();
            else
                statisticWaitTimesForActivities.Clear();
        }
        public override void Body()
        {
            InitLocation();
            // InitLocation must run first, since it loads RockToProduce from the rock profile
            // definitions.
            RockProfileID = RockToProduce.GUID;
            InternalMode = InternalModeEnum.NotAvail;
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            if (!AvailableInLayout)
                olLogic.Wait(this);
            // The process blocks until all start dependencies are done.
            while (DependentMasterObjects != null &&
                !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Start))
                olLogic.Wait(this);
            State = LocationStateEnum.Work;

            this.ActivityCycleStatus = new ActivityCycleStatus(loadingAndTransportActivity,
                AllowTransportAlways, LoadingTransportLockModeEnum.Traditional);
            InWorkList = new byte[ActivityCycleStatus.Count];
            CurrentActivityStatus = ActivityCycleStatus.CurrentStatus;

            RockInfo info = new RockInfo(RockToProduce.Rocktype, RockToProduce.FillFactors);
            info.Fragmentation = RockToProduce.Loadability;
            info.RockSubType = RockToProduce.SubType;
            if (LocationDataForProduction.UnlimitedProduction)
            {
                // Unlimited production starts with long.MaxValue kilos; FetchAmount resets it to
                // that value before each fetch so it never runs out.
                info.Amount = long.MaxValue;
                AddRock(info, 1);
            }
            else
            {
                State = LocationStateEnum.Empty;
                // An initial batch is added at once, then the timed fill repeats every
                // TimeBetweenAmountInSeconds.
                Fill(null, null);
                if (Wait4Fill != null)
                {
                    // A restart reuses the existing timer, undoing its termination.
                    Wait4Fill.Time = LocationDataForProduction.TimeBetweenAmountInSeconds;
                    Wait4Fill.UnTerminate();
                    Wait4Fill.Activate();
                }
                else
                {
                    Wait4Fill = new WaitPauseObject(LocationDataForProduction.TimeBetweenAmountInSeconds,
                       1, Fill);
                    Wait4Fill.Activate();
                }
            }
            SetTransportDestination(currentActivityStatus, info, null);

            while (true)
            {
                // Work goes on until the site is empty and the cycle can finish; a missing
                // destination halts loading until woken.
                while (State != LocationStateEnum.Empty ||
                    !currentActivityStatus.CanLoadingAndTransportFinishNow(false))
                {
                    while (TransportDestination == null)
                    {
                        InternalMode = InternalModeEnum.LoadingHalted;
                        olLogic.Wait(this);
                    }
                    DoWorkLoop();
                }

                if (currentActivityStatus.ActivityFinished)
                {
                    currentWorkCyclesDone++;
                    currentActivityStatus.ResetBetweenRounds(false);
                }
                // An exhausted site leaves the work list and waits until the order list controller
                // wakes it.
                Simulator.Instance.Works.RemoveLocation(this);
                InternalMode = InternalModeEnum.NotAvail;

                olLogic.Wait(this);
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
        public override RockInfo FetchAmount(long amount, int spot,
            int transportAlternative, RockTypeEnum rockType)
        {
            // Resetting before each fetch means unlimited stock never drops, so it never overflows
            // when reduced.
            if (LocationDataForProduction.UnlimitedProduction)
                RockData.RockInfoList[0].Amount = long.MaxValue;

            RockInfo ret = base.FetchAmount(amount, spot,
                transportAlternative, rockType);
            // CanLoadingAndTransportFinishNow is called with true here, unlike the loading bay.
            if (State == LocationStateEnum.Empty &&
                InternalMode == InternalModeEnum.Free &&
                currentActivityStatus.CanLoadingAndTransportFinishNow(true))
                olLogic.Order();
            return ret;
        }

        /// <summary>
        /// Terminates this process. It will retain all data, but will not generate any more
        /// events while in this state, since Terminate cancels the event queue and will not
        /// allow for any events to be inserted. The corresponding UnTerminate method, allows
        /// the process to become an active process again. The Activate method adds an event
        /// for this process. Terminate und UnTerminate works only when process is running.
        /// Even acticated process can be terminate.
        /// </summary>
        public override void terminate()
        {
            // The fill timer is stopped first so it cannot add rock to a terminated process.
            if (this.Wait4Fill != null)
                this.Wait4Fill.terminate();
            base.terminate();
        }
        #endregion public methods

        #region protected methods
        /// <summary>
        /// Empties/initiates all variables/status data related to
        /// production type of location.
        /// </summary>
        protected override bool InitLocation()
        {
            RockToProduce = (RockProfile)
                ModelDataHolder.DefinedRockProperties.FindProfile(
                LocationDataForProduction.RockToProduceGUID);
            return base.InitLocation();
        }
        /// <summary>
        /// Waiting method for continous adding
        /// </summary>
        /// <param name="wo">the object that repsonsible for this method call</param>
        /// <param name="obj">not used</param>
        private void Fill(WaitPauseObject wo, object obj)
        {
            RockInfo info = new RockInfo(RockToProduce.Rocktype, RockToProduce.FillFactors,
                RockToProduce.SubType, (long)LocationDataForProduction.AmountPerTimeInKilos);
            AddRock(info, 1);
            // DoAgain reschedules the next fill; the first direct call with a null timer adds one
            // batch without rescheduling.
            if (Wait4Fill != null)
                Wait4Fill.DoAgain();
        }
        #endregion protected methods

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
                    throw new Exception("Cannot set the loading and transport activity for a special pass location to another activity type!");
            }
        }
        public override bool IsFinished
        {
            get
            {
                // This returns true whenever any production rate is set, whatever the state of
                // production.
                return LocationDataForProduction.AmountPerTimeInKilos > 0;
            }
        }
        public bool HasUnlimitedProduction
        {
            get { return LocationDataForProduction.UnlimitedProduction; }
        }
        internal override bool IsActivityCycleStarted
        {
            get { return currentActivityStatus.HasStarted; }
        }
    }
}
