/*
 * Holds one mine location's configuration, its statistics counters and its activity state, and
 * runs the activities that vehicles or unmanned performers carry out there. PerformActivity is the
 * main path. It works out how long the current activity step takes and holds the performing
 * process for that time. It then stores any unused time in
 * ActivityCycleStatus.TimeLeft4CurrentActivity and finishes the activity through ActivityDone once
 * nothing is left and the caller allows it. StopActivity and CheckAndInvalidateActivity interrupt
 * that work, while Reserve and Unlock wake waiting processes through olLogic depending on
 * InternalMode. The automatic flow methods agree a continuous rock transfer with the transport
 * destination, and CollectStatistics moves the current-period counters into per-period lists and
 * then resets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Troschuetz.Random;
using SimCore;
using SyvoLia.Baseclasses;
using System.Threading;

using SyvoLia.WorkManagement;
namespace SyvoLia.Baseclasses
{
    public partial class MineLocation : BaseLocation, IDependentSlave, IDependentMaster, IDependentObject, SyvoLia.Baseclasses.ISimulationLocationForPlugin
    {
        #region Constants

        public const double MTBFseconds = 180000;

        #endregion
        #region Declarations
        /// <summary>
        /// Backing field for ActivityCycleDoneEvent. It is only replaced through the Interlocked
        /// compare-and-swap loops in the event accessors, never assigned directly.
        /// </summary>
        private ActivityCycleDoneDelegate activityCycleDone;
        
        protected double ttt = -1;
        public double tttDestUnavailable;
        protected double lastTransportDestinationCheckTime = -1;
        public IntersectionStatus ClosestValidIntersection;
        public TransportEventList TransportEvents;
        public double LastTransportEventTime;
        private MineLocation lastGoodTransportDestination;
        /// <summary>
        /// Locations that send material here. Starts as an empty list, so callers can enumerate it
        /// without a null check.
        /// </summary>
        public List<MineLocation> TransportSources = new List<MineLocation>();
        public bool AutomaticReceiveSupport = false;
        public AutomaticTransferStatus AutomaticTransferStatus;
        
        /// <summary>
        /// Custom accessors make subscribe and unsubscribe lock-free. Each attempt builds a new
        /// combined delegate from a snapshot and publishes it only if the field still holds that
        /// snapshot.
        /// </summary>
        public event ActivityCycleDoneDelegate ActivityCycleDoneEvent
        {
            add
            {
            // Snapshot of the current invocation list. If another thread changes the field before
            // CompareExchange, the returned value differs from previous and the loop retries with
            // the newer list, so no concurrent subscription is lost.
            var current = activityCycleDone;
            ActivityCycleDoneDelegate previous;
            do
            {
                previous = current;
                ActivityCycleDoneDelegate combined = (ActivityCycleDoneDelegate)System.Delegate.Combine(previous, value);   
                current = System.Threading.Interlocked.CompareExchange(ref activityCycleDone, combined, previous);
            } while (current != previous);

            }
            // Mirrors add. If value is not in the list, Delegate.Remove returns the same list, so
            // the exchange succeeds without changing anything.
            remove
            {
            var current = activityCycleDone;
            ActivityCycleDoneDelegate previous;
            do
            {
                previous = current;
                ActivityCycleDoneDelegate combined = (ActivityCycleDoneDelegate)System.Delegate.Remove(previous, value);   
                current = System.Threading.Interlocked.CompareExchange(ref activityCycleDone, combined, previous);
            } while (current != previous);

            }
        }

        private RecieveStatusEnum recieveState = RecieveStatusEnum.Default;

        public LoadAmountModeEnum LoadUntilEmptyMode = LoadAmountModeEnum.UseDefault;

        public byte[] InWorkList;

        public LocationData LocationData;

        public int ExtraLoadingTimeInSeconds;
        /// <summary>
        /// If a loader and/or tramming machine can load if we only have a single LHD in the location? Only applies to Locations with type loader etc.
        /// </summary>
        public bool SeveralLHDCanBeUsed;
        /// <summary>
        /// Two rows of three slots, matching StatisticCurrentHauledKilos, whose rows
        /// CollectStatistics adds together column by column.
        /// </summary>
        public long[,] StatisticTotalHauledKilos = new long[2,3];
        public long[] StatisticTotalRecievedKilos = new long[3];
        public bool LoadingToTruckIsDoneAtLocation = false;
        public DistributionInfoList StartDelay = null;
        public bool AllowTransportAlways = false;
        public bool UnlimitedAmount = false;
        public bool CheckForNewWorkWhenDone = false;
        public short MaximumAllowedSize = Int16.MaxValue;
        public bool UseDisableDate = false;
        public DateTime AvailableDate = DateTime.MinValue;
        public DateTime DisableDate = DateTime.MaxValue;
        public bool[] AllowedRockTypeToRecieve;
        public bool IsBackfillRecipient;
        public AvailabilitySourceEnum AvailableStateForTonnageBasedFailures = AvailabilitySourceEnum.None;
        public Guid CanOnlyRecieveSpecificRockID = Guid.Empty;
        public List<AmountInfo> StatisticPeriodicRecievedKilos = null;
        public List<AmountInfo> StatisticPeriodicDrilledMeters = null;
        public List<AmountInfo> StatisticPeriodicHauledKilos = null;
        public List<InfoList> StatisticPeriodicWaitTimesForActivities = null;
        public List<InfoList> StatisticPeriodicNumberOfActivities = null;
        public List<InfoList> StatisticPeriodicWorkTimesForActivities = null;
        public StartState StartInfo = null;
        public ushort ManualOverridePriority = 0;
        public AppointmentStatusList PlannedPeriodsNotAvailable = null;
        public bool PrioritizedLocationForLTandCleaning = false;
        public bool PrioritizedLocationShallTrigger = false;
        public bool LoaderToTruckOparationOngoing = false;
        public List<MineralAmount> MineralAmounts = null;
        public NextNonAvailablePeriodInfo NextNonAvailableInfo = null;
        public RockAtStartInfo RockAtStart = null;
        public float FinishTime = -1;
        public TransportDataForRockType RockData = new TransportDataForRockType((RockTypeEnum) (-1), true);
        public LocationStateEnum2 LocationState2 = LocationStateEnum2.Open;
        public RockInfo RockInLoaderBucket;
        private bool isShiftInWorkMode = true;
        /// <summary>
        /// One slot per ObjectStateEnum value. The length follows the enum automatically, and
        /// CollectStatistics ignores index 1 when deciding whether to record a period.
        /// </summary>
        protected double[] statisticsCurrentTimePerTimeType = new double[Enum.GetValues(typeof(ObjectStateEnum)).Length];
        public string MetaData;
        internal bool AllowInteruption = true;
        public BlockInfo BlockInfoInInsection;
        public double SlaveVehicleDistanceFromLoc;
        protected double priority = -1;
        private int userPriority = 1;
        protected Guid m_RockProfileID = Guid.Empty;
        private SequenceStatistic statisticsSequence = new SequenceStatistic();
        protected Guid faceProfileID = Guid.Empty;
        protected int[] ReservedLoadingSpots=new int[1];
        /// <summary>
        /// Starts at -1. The value is passed to Works.AddLocation and to the precheck trigger, so
        /// both see the cycle count this location holds.
        /// </summary>
        protected int currentWorkCyclesDone = -1;
        protected double MaxAmountToAutomaticallyTransport = -1;
        private float startedTime = -1;
        protected bool availableForWork = true;
        internal LockInfoList LockList = new LockInfoList(LockInfoList.LockListOwnerEnum.Location);
        /// <summary>
        /// Destinations that were found unusable for transport from this location.
        /// </summary>
        internal List<MineLocation> NotPossibleDestinations = new List<MineLocation>(); 
        internal COrderList WaitList = new COrderList();
        private MineLocation connectedLocation;
        private ValueInfo statisticsCurrentHaulDistancesForLoaders;
        private double LastTimeCheckedForTransport;
        protected RockTypeEnum LastTransportRockType;
        internal double lastStatisticsTime;
        private bool ReceiveLogicInitialized;
        protected ReceiveLogicStatus ReceiveStatus;
        protected ReceiveConfiguration inheritedReceiveConfiguration;
        protected CMTBF AvailabilityProcess = null;
        internal WorkLocationInfo PrecheckConfigurationInWorkList;
        protected COrderList WaitForPrecheckActivity;
        internal bool TransportDestinationLost;
        protected Resource DumpSpotFullResource;
        private bool invalid;
        private BoulderStatusInfo boulderStatus;
        /// <summary>
        /// Received kilos for the current period in three slots. CollectStatistics hands the whole
        /// array to a periodic entry and replaces it with a fresh one, so the stored entry is not
        /// changed by later counting.
        /// </summary>
        protected long[] StatisticCurrentRecievedKilos = new long[3];
        /// <summary>
        /// Hauled kilos for the current period. CollectStatistics adds row 0 and row 1 per column
        /// into one three-slot array and then zeroes both rows.
        /// </summary>
        protected long [,] StatisticCurrentHauledKilos = new long[2,3];
        protected ActivityCycle cycle;
        private double[] StatisticWorkTime;
        protected bool MultipleTransportDestinationsAllowed;
        protected TransportDataPerRockType TransportDestinationPerRockType;
        private MineLocation transportDestination;
        protected List<RockInfo> Reserved2Recieve;
        protected LTStatistic lTStatistic;
        internal ActivityCycleStatus ActivityCycleStatus;
        protected ActivityStatus currentActivityStatus;
        protected DependentObjectInfoList DependentSlaveObjects;
        protected DependentObjectInfoList DependentMasterObjects;
        internal LocationControllerStateEnum ControllerState;
        private long CurrentKilosUntilFailure;
        protected short TimesSinceLastCheckForAllowingHalfLoads;
        protected double LastBlastedAmount;
        private RockProfile rockProperty;
        protected bool PlannedNonAvailablePeriodOngoing;
        internal List<IControlObjectProcess> ControlObjects;
        protected byte OperationalStatus;
        internal DestinationInfo DestinationsSearchedInfo;
        private MineVehicleProcess lastMasterVehicleWorkingAtLoc;
        protected DestinationInfoList Destinations;
        private LoadDumpSpotStatusList LoadSpotStatusInfo;
        private LoadDumpSpotStatusList DumpSpotStatusInfo;
        internal bool Started;
        internal bool PriorityChanged;
        internal ActivityStatus LastActivityStatusDone;
        private string lastMetaData;
        internal double CurrentDrilledMeters;
        private List<TriggerOnEnum> TriggerOn;
        private double DumpAmountReserved;
        internal ActivityPrecheckStatus ActivityPrecheck;
        internal bool IsWaitingForStartDelay;

        #endregion
        #region Properties

        /// <summary>
        /// True only when a transfer status exists and its maximum outgoing speed is positive.
        /// These are the same two conditions CheckAndPerformAutomaticFlow requires before doing
        /// anything.
        /// </summary>
        protected bool IsAutomaticFlowSupported        //is this location supporting automatic flow (conveyor belts perhaps)
        {
            get
            {
                return AutomaticTransferStatus != null && AutomaticTransferStatus.MaximumOutgoingSpeedKilosPerHour > 0;
            }
        }

        protected InfoList statisticWaitTimesForActivities;
        protected InfoList statisticNumberOfActivities;
        protected InfoList statisticWorkTimesForActivities;

        private CProcess lockedBy;

        #endregion
        #region Methods

        /// <summary>
        /// Reacts only to the Empty event, by asking the transport destination to stop its incoming
        /// flow. Every other event type is ignored. An Empty event requires transportDestination to
        /// be set.
        /// </summary>
        protected void AutomaticFlowChangedState(AutomaticTransferStatus.EventTypeEnum eventType)
        {
            switch (eventType)
            {
                case AutomaticTransferStatus.EventTypeEnum.Empty:                                                                                       //The conveyor belt is empty, stop incoming flow
                    transportDestination.SetAutomaticFlow(this, AutomaticFlowRequestEnum.Stop, 0);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Set the amount of automatically transportable material from this location
        /// </summary>
        public long SetAutomaticFlow(MineLocation source, AutomaticFlowRequestEnum requestType, long requestedFlow)
        {
            // Any ChangeFlow request is accepted and the requested amount is ignored. The caller
            // in CheckAndPerformAutomaticFlow treats a positive reply as permission to start the
            // transfer. A Stop request updates this location's transfer source information, and
            // Stop and every other request type return 0.
            if (requestType == AutomaticFlowRequestEnum.ChangeFlow)                                                  //reply to incoming flow request
            {
                requestedFlow = 10;  //Just to start timer and start transfer
                return requestedFlow;
            }
            else if (requestType == AutomaticFlowRequestEnum.Stop)
                AutomaticTransferStatus.ChangeSourceInformation(this);
            
            return 0;  //meaning that transport should end
        }
        /// <summary>
        /// Hook with no behaviour at this level. It does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void RockAvailableAtAutofillLocation(MineLocation loc)
        {

        }
        /// <summary>
        /// Forwards the clear to the loading-and-transport activity. It does nothing when either
        /// the cycle status or that activity is null.
        /// </summary>
        public void ClearCachedTransportInfo()
        {
            if (ActivityCycleStatus != null)
                if (ActivityCycleStatus.LoadingAndTransportActivity != null)
                    ActivityCycleStatus.LoadingAndTransportActivity.ClearCachedTransportInfo();
        }

        /// <summary>
        /// Check if we can start an automatic transport from this location. If so, set rock type and speed from this location
        /// </summary>
        public void CheckAndPerformAutomaticFlow(bool setDestination)
        {
            // Automatic flow needs a configured transfer status with a positive maximum outgoing
            // speed, otherwise the call returns immediately.
            if (AutomaticTransferStatus == null)
                return;
            if (AutomaticTransferStatus.MaximumOutgoingSpeedKilosPerHour <= 0)
                return;

            // Check if there is material to be taken from here
            //Automatic transport should be performed, check parameters
            bool setDestinationCalled = false;
            // A destination is searched for only when none is set, the caller asks for it and the
            // current activity is LoadingTransport. The search uses a RockInfo built from the
            // current incoming rock type.
            if (transportDestination == null)
            {
                if (setDestination)
                {
                    if (currentActivityStatus != null)
                        if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                        {
                            RockInfo oreType = new RockInfo(AutomaticTransferStatus.CurrentIncomingRockType, 100);
                            setDestinationCalled = SetTransportDestination(currentActivityStatus, oreType, null);
                        }
                }
            }

            if (transportDestination != null)
            {
                if (transportDestination.AutomaticReceiveSupport)
                {                    
                    // Once a destination has just been set in this same call, no flow is requested
                    // until the next call.
                    if (setDestinationCalled)                 //our destination gave response, otherwise try again next move
                        return;

                    // While a flow is already running, the only work done is recalculating the
                    // next event, and only for Full, Empty and FreeSpace. Other pending event
                    // types leave the transfer as it is.
                    if (this.AutomaticTransferStatus.CurrentOutgoingSpeedKilosPerHour > 0)                              //If already good, how much to check now
                    {
                        switch (AutomaticTransferStatus.NextEventType)
                        {
                            default:
                                return;
                            case AutomaticTransferStatus.EventTypeEnum.Full:
                            case AutomaticTransferStatus.EventTypeEnum.Empty:
                            case AutomaticTransferStatus.EventTypeEnum.FreeSpace:
                                AutomaticTransferStatus.CalculateNextEvent();                                           //let's see next time needed
                                return;
                        }
                    }

                    //Now send different flow request depending on has it been sent earlier or this has just been called for the first time after source data have been changed
                    long amount = TotalAmount > 0 ? AutomaticTransferStatus.MaximumOutgoingSpeedKilosPerHour : AutomaticTransferStatus.IncomingFlowKilosPerHour;
                    // The requested amount is the maximum outgoing speed while this location holds
                    // material, and otherwise just the incoming flow, so an empty location passes
                    // on only what arrives. SetAutomaticFlow answers any ChangeFlow request with
                    // 10, so flow is 10 here.
                    long flow = transportDestination.SetAutomaticFlow(this, AutomaticFlowRequestEnum.ChangeFlow, amount);

                    if (flow > 0)                                                      //now start a transport between the locations
                    {
                        // Transfers the first rock type held in RockData. When RockData holds no
                        // rock, it transfers the type currently flowing in.
                        RockTypeEnum rockt = RockData.RockInfoList.Count > 0 ? RockData.RockInfoList[0].RockType : AutomaticTransferStatus.CurrentIncomingRockType;
                        this.AutomaticTransferStatus.TransferRockToDestination(transportDestination, rockt, flow);   //now have rock type, speed, let's go
                    }
                }
            }
        }

        /// <summary>
        /// Closes the current statistics period. Each counter with data is appended to its
        /// per-period list, stamped with Simulator.Instance.CurrentPeriod. A list is created only
        /// when it receives its first entry, so periods without data leave the lists null.
        /// </summary>
        public virtual void CollectStatistics()
        {
            int i = 0;
            // A single entry is added if any slot is nonzero, and it holds all three slots. For
            // example, {0, 500, 0} produces one entry of {0, 500, 0}. The break stops duplicate
            // entries.
            for (i = 0; i < StatisticCurrentRecievedKilos.Length; i++)
            {
                if (StatisticCurrentRecievedKilos[i] != 0)
                {
                    if (StatisticPeriodicRecievedKilos == null)
                        StatisticPeriodicRecievedKilos = new List<AmountInfo>();
                    StatisticPeriodicRecievedKilos.Add(new AmountInfo(Simulator.Instance.CurrentPeriod, StatisticCurrentRecievedKilos));
                    break;
                }
            }
            StatisticCurrentRecievedKilos = new long[3];

            // Hauled kilos and drilled meters are only collected for Master, Slave and Production
            // locations. For other types these counters are neither recorded nor reset here.
            if (Type == LocationTypeEnum.Master || Type == LocationTypeEnum.Slave || Type == LocationTypeEnum.Production)
            {
                long[] arr = new long[StatisticCurrentHauledKilos.GetLength(1)];
                bool hasValues = false;
                for (i = 0; i < arr.Length; i++)
                {
                    // Adds both rows of each column and zeroes them in the same step. For example,
                    // row 0 {100, 0, 0} and row 1 {50, 0, 20} give {150, 0, 20}.
                    arr[i] = StatisticCurrentHauledKilos[0, i] + StatisticCurrentHauledKilos[1, i];
                    StatisticCurrentHauledKilos[1, i] = StatisticCurrentHauledKilos[0, i] = 0;
                    if (arr[i] != 0)
                        hasValues = true;
                }
                if (hasValues)
                {
                    if (StatisticPeriodicHauledKilos == null)
                        StatisticPeriodicHauledKilos = new List<AmountInfo>();
                    StatisticPeriodicHauledKilos.Add(new AmountInfo(Simulator.Instance.CurrentPeriod, arr));
                }

                if (CurrentDrilledMeters != 0)
                {
                    if (StatisticPeriodicDrilledMeters == null)
                        StatisticPeriodicDrilledMeters = new List<AmountInfo>();
                    // Drilled meters are truncated to a whole number when stored. For example,
                    // 12.7 is recorded as 12, and the fraction is lost when the counter is reset.
                    StatisticPeriodicDrilledMeters.Add(new AmountInfo(Simulator.Instance.CurrentPeriod, new long[] { (long)CurrentDrilledMeters }));
                    CurrentDrilledMeters = 0;
                }
            }

            if (statisticWaitTimesForActivities != null)
            {
                if (statisticWaitTimesForActivities.Count > 0)
                {
                    if (StatisticPeriodicWaitTimesForActivities == null)
                        StatisticPeriodicWaitTimesForActivities = new List<InfoList>();
                    statisticWaitTimesForActivities.Period = Simulator.Instance.CurrentPeriod;
                    // The live InfoList object is moved into the periodic list and a new one takes
                    // its place. This keeps the stored period from changing as later activities
                    // are counted.
                    StatisticPeriodicWaitTimesForActivities.Add(statisticWaitTimesForActivities);
                    StatisticWaitTimesForActivities = new InfoList();
                }
            }

            if (statisticNumberOfActivities != null)
            {
                if (statisticNumberOfActivities.Count > 0)
                {
                    if (StatisticPeriodicNumberOfActivities == null)
                        StatisticPeriodicNumberOfActivities = new List<InfoList>();
                    statisticNumberOfActivities.Period = Simulator.Instance.CurrentPeriod;
                    StatisticPeriodicNumberOfActivities.Add(statisticNumberOfActivities);
                    statisticNumberOfActivities = new InfoList();
                }
            }

            if (statisticWorkTimesForActivities != null)
            {
                if (statisticWorkTimesForActivities.Count > 0)
                {
                    if (StatisticPeriodicWorkTimesForActivities == null)
                        StatisticPeriodicWorkTimesForActivities = new List<InfoList>();
                    statisticWorkTimesForActivities.Period = Simulator.Instance.CurrentPeriod;
                    StatisticPeriodicWorkTimesForActivities.Add(statisticWorkTimesForActivities);
                    statisticWorkTimesForActivities = new InfoList();
                }
            }

            if (statisticsCurrentTimePerTimeType != null)
            {
                if (LocationData != null)
                {
                    // Brings the time counters up to date for the current state before reading
                    // them, so the time spent in that state until now is included.
                    UpdateTimePerTimeTypeStatistics(LocationState2);

                    for (i = 0; i < statisticsCurrentTimePerTimeType.Length; i++)
                    {
                        if (i == 1)
                            continue;                                                      //skip empty
                        // One entry is added when any slot other than 1 holds positive time. It
                        // stores the whole array as returned by Cloner.Clone.
                        if (statisticsCurrentTimePerTimeType[i] > 0)
                        {
                            if (LocationData.StatisticsTimePerTimeTypePerPeriod == null)
                                LocationData.StatisticsTimePerTimeTypePerPeriod = new TimeStatisticsInfoList();
                            ((List<TimeStatisticsInfo>)LocationData.StatisticsTimePerTimeTypePerPeriod).Add(new TimeStatisticsInfo(Simulator.Instance.CurrentPeriod, (double[])Cloner.Clone(statisticsCurrentTimePerTimeType)));
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Skipped entirely when the lock list is in LockedAndRemoved state. Otherwise it clears
        /// the invalid flag, wakes olLogic if the location is Free, and allows interruption again.
        /// The result is always true.
        /// </summary>
        public bool Reserve()
        {
            if (!LockList.LockedAndRemoved)
            {
                invalid = false;
                if (InternalMode == InternalModeEnum.Free)
                    olLogic.Order();
                AllowInteruption = true;
            }
            return true;
        }

        /// <summary>
        /// In Free mode with an activity that is not out of order, a LoadingTransport activity
        /// without a destination wakes olLogic. Any other activity puts locInfo.Loc back into the
        /// work list with that location's cycle count. In Work mode it only releases processes
        /// waiting for the precheck activity.
        /// </summary>
        public void Unlock(WorkLocationInfo locInfo, bool performBlockCheck)
        {
            switch (InternalMode)
            {
                case InternalModeEnum.Free:
                    if (CurrentActivityStatus != null && State != LocationStateEnum.OutOfOrder)
                    {
                        if (CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport && TransportDestination == null)
                            olLogic.Order();
                        else
                        {
                            Simulator.Instance.Works.AddLocation(locInfo.Loc, null, locInfo.Loc.currentWorkCyclesDone, performBlockCheck, false, true);
                        }
                    }
                    break;
                case InternalModeEnum.Work:
                    if (IsAnyoneWaitingForPrecheckActivity)
                        EndWaitForPrecheckActivity();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Process body. It records whether the layout allows the location, marks it OutOfOrder and
        /// cancels the base process.
        /// </summary>
        public override void Body()
        {
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            State = LocationStateEnum.OutOfOrder;
            base.Cancel();
        }

        /// <summary>
        /// Starts the precheck trigger only when a precheck exists and the remaining time is known.
        /// Zero is replaced by the activity's stored remaining time: for example, 0 with 300 left
        /// triggers at 300, while 0 with nothing left or a negative value starts nothing.
        /// </summary>
        public void CheckPrecheckConfiguration(double totalTimeUntilCompleted)
        {
            if (ActivityPrecheck != null)
                if (totalTimeUntilCompleted >= 0)
                {
                    if (totalTimeUntilCompleted == 0 && this.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                        totalTimeUntilCompleted = this.ActivityCycleStatus.TimeLeft4CurrentActivity;
                    if (totalTimeUntilCompleted > 0)
                        ActivityPrecheck.CheckAndStartPrecheckTriggerTime(ActivityCycleStatus, currentWorkCyclesDone, totalTimeUntilCompleted);
                }
        }
        /// <summary>
        /// Runs one step of the current activity for process p and returns true when the step
        /// reached its end and canFinish was set. Time comes from the time argument, from the
        /// stored remaining time or from the activity itself. Anything left after the hold stays in
        /// TimeLeft4CurrentActivity for the next call.
        /// </summary>
        public virtual bool PerformActivity(CProcess p, double time, double totalTimeUntilCompleted, Guid performerID, bool canFinish)
        {
            // Taken before holding, so the time actually spent can be subtracted afterwards even
            // when the hold is cut short.
            double startTime = Scheduler.scheduler().CurrentTime();
            double TimeSpentExtra = 0;
            MineVehicleProcess vp = null;
            if (p != null && p is MineVehicleProcess)
                vp = (MineVehicleProcess)p;
            CheckPrecheckConfiguration(totalTimeUntilCompleted);

            // A Wait activity whose Value is 2 takes the other branch, where the process waits on
            // olLogic instead of being held for a computed time.
            if (currentActivityStatus.TheActivity.Type != ActivityTypeEnum.Wait || currentActivityStatus.TheActivity.Value !=2)
            {
                // Remaining time from an earlier interrupted call is resumed, unless the caller
                // passes a positive time, which takes precedence.
                if (ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                {
                    if (time > 0)
                        TimeSpentExtra = time;                                       //we have gotten some time back
                    else
                        TimeSpentExtra = ActivityCycleStatus.TimeLeft4CurrentActivity;   //continue where we left off
                }
                else
                {
                    // When no time is given and no vehicles are needed, the duration comes from
                    // the activity itself, using the face profile and the starting progress (0
                    // without StartInfo).
                    if (time <= 0 && !CurrentActivityStatus.TheActivity.AreVehiclesNeeded)
                        TimeSpentExtra = CurrentActivityStatus.GetTimeToPerformActivity(FaceProfileID, StartInfo != null ? StartInfo.ActivityProgress : 0);
                    else
                    {
                        TimeSpentExtra = time;
                        // Activity time statistics for the section are only added once the full
                        // drill length has been done.
                        if (this is DevelopmentLocation)
                            if (((DevelopmentLocation)this).HasFullDrillLengthBeenDone)
                                ((DevelopmentLocation)this).ThisSection.AddActivityTimeStatistics(currentActivityStatus, time);
                    }
                }
                
                currentActivityStatus.ActivityPerformer = p;
                BeginActivity(false, performerID, null);
                // The planned duration is stored before the hold. StopActivity adds it to
                // TimeStarted to tell whether it is being called exactly at the activity's end.
                ActivityCycleStatus.TimeLeft4CurrentActivity = TimeSpentExtra;

                if (vp != null)
                {
                    // A vehicle's start extra time is added once and then zeroed, so the next
                    // activity does not pay it again.
                    if (vp.TheVehicle.StartActivityExtraTime > 0)
                    {
                        TimeSpentExtra += ((MineVehicleProcess)p).TheVehicle.StartActivityExtraTime;
                        ((MineVehicleProcess)p).TheVehicle.StartActivityExtraTime = 0;
                    }
                    // Vehicle statistics, the 3D event, micro availability and autonomous work are
                    // switched on only for a positive hold, and the block after the hold switches
                    // them off again.
                    if (TimeSpentExtra > 0)
                    {
                        vp.StartPeriodicStatisticCounter(PeriodicStatisticTypeEnum.IncreasingValue);
                        if (Simulator.Instance.Does3DEngineExist)
                            vp.Add3DEvent(SimEvent.SimEventEnum.VehicleMedium, 0, Guid.Empty, Guid.Empty);

                        if (vp.MicroAvailabilityProcess != null)
                            vp.MicroAvailabilityProcess.Continue();
                        if (vp.CanWorkAutonomous)
                            vp.IsWorkingAutonomous = true;
                    }
                }

                if (TimeSpentExtra > 0)
                {
                    // Without a vehicle, unmanned performers take the time and p is not held. No
                    // time passes here, so the elapsed-time subtraction below removes nothing on
                    // this path.
                    if (vp == null && Simulator.Instance.UnmannedPerformers != null)
                        Simulator.Instance.UnmannedPerformers.Use(p, TimeSpentExtra);
                    else
                    {
                        if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
                        {
                            if (vp != null)
                            {
                                AssignedWorkInformation aInfo = Simulator.Instance.WorkManagerPlugin.GetWorkInformationForVehicle(vp.ID);
                                DateTime[] plannedDates = Simulator.Instance.WorkManagerPlugin.GetPlannedDates(aInfo);
                                DateTime currentDT = Simulator.Instance.CurrentSimulationDate;
                                // Only the part that runs past the planned date at index 1 is
                                // reported. For example, starting at 08:00 with 3600 s planned to
                                // end at 08:30 reports 1800 s as extra time.
                                TimeSpan ts = (currentDT.AddSeconds(TimeSpentExtra) - plannedDates[1]);
                                double stsEx = ts.TotalSeconds;
                                if (stsEx > 0)
                                    Simulator.Instance.WorkManagerPlugin.UpdateProgress(vp.ID, aInfo, stsEx, WorkManagement.AdditionalTimeTypeEnum.ExtraTimeRequested, null);
                            }
                        }
                        p.Hold(TimeSpentExtra);
                    }
                }
                else
                    TimeSpentExtra = 0;

                if (vp != null)
                    if (TimeSpentExtra > 0)
                    {
                        vp.StopPeriodicStatisticsCounter(false);
                        if (Simulator.Instance.Does3DEngineExist)
                            vp.Add3DEvent(SimEvent.SimEventEnum.VehicleMedium, 1, Guid.Empty, Guid.Empty);
                        if (vp.MicroAvailabilityProcess != null)
                            vp.MicroAvailabilityProcess.Pause();
                    }
            }
            else
            {
                // In this branch the process waits until olLogic releases it. startTime is then
                // reset, so the waiting time is not subtracted from TimeSpentExtra, which stays 0.
                InternalMode = InternalModeEnum.Work;
                olLogic.Wait(p);
                startTime = Scheduler.scheduler().CurrentTime();
            }
            double currTime = Scheduler.scheduler().CurrentTime();
            // What is left is the planned time minus the time that passed. For example, 600 s
            // planned and reactivated after 450 s leaves 150 s, so the activity is not finished
            // and the call returns false.
            TimeSpentExtra -= (currTime - startTime);
            // Rounding to two decimals keeps floating-point leftovers from an exactly completed
            // hold from blocking the equals-zero check below.
            TimeSpentExtra = Math.Round(TimeSpentExtra, 2);

            // Negative remaining time is only clamped for the unmanned path. On the other paths a
            // negative value reaches the exception below.
            if (TimeSpentExtra < 0 && vp == null && Simulator.Instance.UnmannedPerformers != null)
                TimeSpentExtra = 0;

            if (vp != null)
            {
                // An autonomous vehicle leaves autonomous mode here. If time is still left,
                // Hold(0) is called.
                if (vp.IsWorkingAutonomous)
                {
                    vp.ChangeSubState(VehicleSubStateEnum.Undefined);
                    vp.IsWorkingAutonomous = false;
                    if (TimeSpentExtra > 0)
                        p.Hold(0);
                }
            }
            ActivityCycleStatus.TimeLeft4CurrentActivity = TimeSpentExtra;
            if (ActivityCycleStatus.TimeLeft4CurrentActivity < 0)
                throw new Exception("Time to repair is below zero!!");

            switch (currentActivityStatus.TheActivity.Type)
            {
                case ActivityTypeEnum.Drilling:
                case ActivityTypeEnum.Blasting:
                    // On the first drilling or blasting pass, the advance is taken from the drill
                    // length reached without a vehicle. Otherwise the cycle's default advance
                    // length is used if nothing has been recorded yet.
                    if (ActivityCycleStatus.CurrentStatus.Information == 0 && currentActivityStatus.CurrentDrillLengthWithoutVehicle > 0)
                    {
                        //drilling nr 1; the activity does not always round of to whole nr of meters. Complete drilling meters without knowing how far man/lhd can reach.
                        //so handle that here also
                        ActivityCycleStatus.CurrentStatus.Information = currentActivityStatus.CurrentDrillLengthWithoutVehicle;
                    }
                    else
                    {
                        if(ActivityCycleStatus.CurrentStatus.Information ==0)
                            ActivityCycleStatus.CurrentStatus.Information = ActivityCycleStatus.DefaultAdvanceLength;
                    }
                    break;
                case ActivityTypeEnum.Breaker:
                    // Breaker only takes the drill length without a vehicle and has no default
                    // fallback.
                    if (ActivityCycleStatus.CurrentStatus.Information == 0 && currentActivityStatus.CurrentDrillLengthWithoutVehicle > 0)
                    {
                        ActivityCycleStatus.CurrentStatus.Information = currentActivityStatus.CurrentDrillLengthWithoutVehicle;
                    }
                    break;
                default:
                    break;
            }
            // Finishing needs both canFinish and no remaining time. When canFinishActivity is
            // false, the method still returns true but does not call ActivityDone.
            if (canFinish)
                if (ActivityCycleStatus.TimeLeft4CurrentActivity == 0)
                {
                    bool canFinishActivity = true;
                    bool releaseLocation = true;
                    if (vp != null)
                    {
                        if (Simulator.Instance.Settings.EnableActivitySwitchTimes && Simulator.Instance.Settings.ActivitySwitchTimeForVehicles != null)
                        {
                            // With activity switch times enabled, the activity is left unfinished
                            // after the last phase, or when the vehicle cannot do the next phase.
                            // The vehicle is flagged to spend the switch time first.
                            if (currentActivityStatus.CurrentPhase == currentActivityStatus.TheActivity.Phases || !vp.CanVehiclePerformActivity(this.Area, currentActivityStatus.TheActivity, vp.TheVehicle.MasterVehicle, currentActivityStatus.CurrentPhase + 1, Cycle.ActivityListType == ActivityCycle.ActivityListTypeEnum.Drilling))
                            {
                                canFinishActivity = false;
                                vp.DoActivitySwitchTime = true;
                            }
                        }
                        releaseLocation = vp.ShallReleaseLocation;
                    }
                    if (canFinishActivity)
                    {
                        // In plugin work mode, the location is kept when more phases remain and
                        // this vehicle cannot do the next one.
                        if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
                            if (currentActivityStatus.CurrentPhase < currentActivityStatus.TheActivity.Phases)
                                if (vp != null && !vp.CanVehiclePerformActivity(this.Area, currentActivityStatus.TheActivity, vp.TheVehicle.MasterVehicle, currentActivityStatus.CurrentPhase + 1, Cycle.ActivityListType == ActivityCycle.ActivityListTypeEnum.Drilling))
                                   releaseLocation = false;

                        ActivityDone(p, true, performerID, releaseLocation, ActivityCycleStatus.CurrentStatus);
                        // The vehicle's preparation is reset only when the activity really
                        // finished.
                        if (vp != null && (currentActivityStatus != null && (currentActivityStatus.ActivityFinished == true)))
                            vp.PreparationState = MineVehicleProcess.PreparationStateEnum.Undone;
                    }

                    return true;
                }
            return false;
        }

        /// <summary>
        /// Interrupts the running activity for one performer, optionally releasing the
        /// vehicle-length lock. Nothing happens unless interruption is allowed or forced.
        /// </summary>
        public void StopActivity(bool ReleaseLock, Guid performerID, bool force)
        {
            if (AllowInteruption || force)
            {
                // The stop is skipped when called at exactly TimeStarted plus the remaining time,
                // unless CanAbortAtThisTime equals the current simulation time.
                if (ActivityCycleStatus.CanAbortAtThisTime == Simulator.Instance.CurrentSimulationTime ||
                    (currentActivityStatus.TimeStarted + ActivityCycleStatus.TimeLeft4CurrentActivity != Scheduler.scheduler().CurrentTime()))
                {
                    // An empty performer ID stands for the first recorded performer. With no
                    // performers at all, no statistics are reported and no performer is removed.
                    if (performerID == Guid.Empty && currentActivityStatus.Performers > 0)
                        performerID = currentActivityStatus.PerformedBy[0];
                    if (performerID != Guid.Empty)
                    {
                        // Reactivating the performer ends its hold early, so PerformActivity
                        // computes what is left and keeps it for later.
                        if (ActivityCycleStatus.TimeLeft4CurrentActivity != 0)
                            if (currentActivityStatus.ActivityPerformer != null)
                                currentActivityStatus.ActivityPerformer.ReActivate();
                        // The phase is passed as a negative number when statistics are reported
                        // for an interrupted activity.
                        ReportStatisticsActivityFinished(true, (sbyte)(-currentActivityStatus.CurrentPhase), false, 0);
                        currentActivityStatus.RemovePerformerID(performerID);
                    }
                    if (ReleaseLock)
                    {
                        lockedBy = null;
                        LockList.RemoveLock(this, LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.VehicleLength, true);
                    }
                    currentActivityStatus.TimeStarted = -1;
                    currentActivityStatus.ActivityPerformer = null;
                    // In Work mode, waiting processes are woken and any active precheck trigger is
                    // stopped, because the activity will not continue on its current schedule.
                    if (InternalMode == InternalModeEnum.Work)
                    {
                        olLogic.Order();
                        if (ActivityPrecheck != null)
                            if (ActivityPrecheck.IsTriggerActive)
                                ActivityPrecheck.StopTrigger();
                    }
                }
            }
        }



        public void MarkAsValid()
        {
            invalid = false;
        }

        /// <summary>
        /// Checks multi-vehicle activities that need master vehicles. The activity is invalidated
        /// when no master is working, or when masters are working but none of the needed slaves
        /// are. The invalid flag makes this act once until Reserve or MarkAsValid clears it.
        /// </summary>
        public void CheckAndInvalidateActivity(ActivityStatus actStat, Guid callerID)
        {
            if (actStat == null)
                actStat = currentActivityStatus;
            if (actStat != null)
                if (actStat.GetVehiclesNeededAsEnum(actStat.CurrentPhase) == ActivityStatus.AmountEnum.Several)
                    if (actStat.MasterVehiclesNeeded > 0)
                    {
                        bool invalidate = false;
                        int v = actStat.MasterVehiclesWorking;
                        if (v == 0)
                            invalidate = true;
                        else
                        {
                            v = actStat.SlaveVehiclesWorking;                                                      //master vehicle that has done initial work
                            if (v == 0 && actStat.SlaveVehiclesNeeded > 0)
                                invalidate = true;
                        }

                        if (invalidate)
                        {
                            if (!invalid)
                            {
                                if (WaitList.Current > 0)
                                    WaitList.Order(-1, false);                                  //someone is already waiting for this to trigger, make him skip the next period
                                else if (CurrentActivityOngoing && callerID != Guid.Empty)
                                {
                                    Guid id = actStat.GetFirstPerformerExceptOne(callerID);
                                    if (id != Guid.Empty)
                                        StopActivity(true, id, true);
                                }
                                invalid = true;
                                // Reserved slave vehicles are released, and waiting processes are
                                // woken so they can react to the freed reservations.
                                if (actStat.SlaveVehiclesReserved > 0)
                                {
                                    Simulator.Instance.Vehicles.ClearAllReservations(this);
                                    WaitList.Order();
                                }
                            }
                        }
                    }
        }

        #endregion
        /// <summary>
        ///This is the main constructor. It sets the Location type. It must
        ///also send datamodel locationdata to give the necessary parameters to the object.
        /// </summary>
        public MineLocation(LocationTypeEnum type, LocationData locationData, bool startThread) : base(startThread)
        {
            // WorkId takes the inherited id value, so the location is registered in the work list
            // under the same identifier.
            Type = type;
            LocationData = locationData;
            WorkId = id;
        }

        /// <summary>
        /// Constructor for deserializing a subclass.
        /// </summary>
        protected MineLocation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
