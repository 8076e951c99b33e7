/*
 * Holds MineLocation's data types, helper classes and properties, where most setters change a
 * field and also notify the layout or related locations. The State setter runs the dependency
 * checks for Ended and stamps FinishTime. The availability, shift-mode and receive-configuration
 * setters tell the layout when this location becomes available, unavailable or changes as a rock
 * destination. TransportDestination keeps the TransportSources lists of the old and new
 * destinations in step. Nested classes track reservations and utilization per load or dump spot,
 * and the last methods expose activity data through the plugin interface.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;
using SimCore;
using Troschuetz.Random;

namespace SyvoLia.Baseclasses
{
    public partial class MineLocation : BaseLocation, IDependentSlave, IDependentMaster, SyvoLia.Baseclasses.ISimulationLocationForPlugin
    {
        #region Enums & Delegates

        /// <summary>
        /// Bundles a duration with its start time, a finish flag, the owning process and a
        /// performer id; the constructor only copies the arguments.
        /// </summary>
        protected struct TimeInfo
        {
            public double Time2Perform;
            public double StartTime;
            public bool CanFinish;
            public CProcess Process;
            public Guid PerformerID;
            public TimeInfo(double time2Perform, double startTime, bool canFinish, CProcess proc, Guid perfID)
            {
                Time2Perform = time2Perform;
                StartTime = startTime;
                CanFinish = canFinish;
                Process = proc;
                PerformerID = perfID;
            }
        }

        public delegate void ActivityCycleDoneDelegate(MineLocation loc);

        public enum AutomaticFlowRequestEnum
        {
            ChangeFlow,
            Stop
        }

        public enum RecipientTypeEnum
        {
            None,
            OnlyRock,
            Backfill,
            All,
            NotValid,
            LocationIsntRecipient
        }

        #endregion

        #region Static & Constant Fields

        public static double MinLengthLimit = 0.01;
        /// <summary>
        /// Static, so a single count is shared by every location.
        /// </summary>
        public static int ActivitiesDone = 0;

        /// <summary>
        /// Each identifier has its own value from 1 to 10. The fields are static but not readonly.
        /// </summary>
        protected static class WaitIdent
        {
            public static byte WAITIDENT_PERFORMWITHOTHERPROCESS = 1;
            public static byte WAITIDENT_DISABLEDDATE = 2;
            public static byte WAITIDENT_AVAILABILITY = 3;
            public static byte WAITIDENT_CHECKFORHALFLOADS = 4;
            public static byte WAITIDENT_PLANNEDNONAVAILABLE = 5;
            public static byte WAITIDENT_SCHEDULE = 6;
            public static byte WAITIDENT_RAISECONTENTCHANGEDEVENT = 7;
            public static byte VehicleAtLoadSpot = 8;
            public static byte LoadSpotAvailability = 9;
            public static byte VehicleAtDumpSpot = 10;
        }

        #endregion

        #region Nested Classes

        /// <summary>
        /// Queue of processes that reserved this spot, kept in arrival order, plus the spot's
        /// availability and utilization data.
        /// </summary>
        private class LoadDumpSpotStatus
        {
            public bool Available = true;
            public List<CProcess> ReservedBy = new List<CProcess>();
            public UtilInfo UtilizationData = new UtilInfo();

            /// <summary>
            /// Appends even if the process is already queued. It returns true only when this call
            /// made the queue length 1: an empty spot returns true, and a spot with one holder
            /// returns false.
            /// </summary>
            public bool Reserve(CProcess p)
            {
                ReservedBy.Add(p);
                return Reserved == 1;
            }

            /// <summary>
            /// Only the first queued process may load; an empty queue yields false.
            /// </summary>
            public bool CanVehicleCommenceLoading(MineVehicleProcess veh)
            {
                return ReservedBy.Count > 0 && ReservedBy[0] == veh;
            }

            public int Reserved
            {
                get { return ReservedBy.Count; }
            }
        }

        private class LoadDumpSpotStatusList : List<LoadDumpSpotStatus>
        {
            /// <summary>
            /// Indexed by the rock type's integer value and then by transport alternative; each
            /// inner array has two entries, so the alternative must be 0 or 1.
            /// </summary>
            private List<int[]> VehicleNeedsPerLoadSpot = new List<int[]>(3);

            public LoadDumpSpotStatusList(int initialCapacity)
                : base(initialCapacity)
            {
            }

            public int AvailableLoadSpots
            {
                get
                {
                    int available = 0;
                    for (int i = 0; i < Count; i++)
                    {
                        if (this[i].Available)
                        {
                            available++;
                        }
                    }
                    return available;
                }
            }

            public int GetVehicleNeeds(int transportAlternative, RockTypeEnum rockType)
            {
                // Throws ArgumentOutOfRangeException if no need was ever set for this rock type's
                // index.
                return VehicleNeedsPerLoadSpot[(int)rockType][transportAlternative];
            }

            public void SetVehicleNeeds(int transportAlternative, RockTypeEnum rockType, int count)
            {
                // Grows the outer list with zeroed arrays until the rock type's index exists.
                // Example: index 2 on an empty list adds three arrays.
                while (VehicleNeedsPerLoadSpot.Count <= (int)rockType)
                {
                    VehicleNeedsPerLoadSpot.Add(new int[2]);
                }
                VehicleNeedsPerLoadSpot[(int)rockType][transportAlternative] = count;
            }
        }

        /// <summary>
        /// Three-state clock that adds elapsed simulation time to the idle or busy total when the
        /// state leaves Idle or Busy. Time spent Unavailable is counted in neither total.
        /// </summary>
        private class UtilInfo
        {
            private enum StateEnum
            {
                Idle,
                Busy,
                Unavailable
            }

            private double TotalIdleTime;
            private double TotalTimeBusy;
            private StateEnum State = StateEnum.Unavailable;
            private double LastTime = -1;

            public void StartIdle()
            {
                if (State == StateEnum.Busy)
                {
                    TotalTimeBusy += Simulator.Instance.CurrentSimulationTime - LastTime;
                }
                LastTime = Simulator.Instance.CurrentSimulationTime;
                State = StateEnum.Idle;
            }

            public void StartBusy()
            {
                if (State == StateEnum.Idle)
                {
                    TotalIdleTime += Simulator.Instance.CurrentSimulationTime - LastTime;
                }
                LastTime = Simulator.Instance.CurrentSimulationTime;
                State = StateEnum.Busy;
            }

            /// <summary>
            /// LastTime is not moved here. The next StartIdle or StartBusy finds the Unavailable
            /// state, adds nothing and resets LastTime, so the unavailable span is left out.
            /// </summary>
            public void StartUnavailable()
            {
                switch (State)
                {
                    case StateEnum.Busy:
                        TotalTimeBusy += Simulator.Instance.CurrentSimulationTime - LastTime;
                        break;
                    case StateEnum.Idle:
                        TotalIdleTime += Simulator.Instance.CurrentSimulationTime - LastTime;
                        break;
                }
                State = StateEnum.Unavailable;
            }

            /// <summary>
            /// Busy share of the counted time. Example: 30 busy and 10 idle give 30 / 40 = 0.75. It
            /// returns 0 before any time has been counted, which also avoids dividing by zero.
            /// </summary>
            public double Utilization
            {
                get
                {
                    if (TotalTimeBusy == 0 && TotalIdleTime == 0)
                    {
                        return 0;
                    }
                    return TotalTimeBusy / (TotalTimeBusy + TotalIdleTime);
                }
            }
        }

        #endregion

        #region Properties

        public bool IsBroken
        {
            // && binds tighter than ||. The location is broken when a tonnage-based availability
            // source is active, or when it has an availability process that reports Broken.
            get { return AvailableStateForTonnageBasedFailures != AvailabilitySourceEnum.None || AvailabilityProcess != null && AvailabilityProcess.Broken; }
        }

        public override LocationStateEnum State
        {
            get { return base.State; }
            // Acts only on a real change. Going from Waiting to Started with no boulderStatus
            // first writes Ended to the base state and then Started. Only the new value is
            // switched on, so that path skips the Ended work.
            set
            {
                if (base.State != value)
                {
                    if (base.State == LocationStateEnum.Waiting && value == LocationStateEnum.Started && boulderStatus == null)
                    {
                        base.State = LocationStateEnum.Ended;
                    }
                    base.State = value;

                    switch (value)
                    {
                        // An Ended location notifies its dependents with ObjectDone and stores the
                        // current simulation time as a float.
                        case LocationStateEnum.Ended:
                            this.CheckDependentObjects(TriggerOnEnum.ObjectDone);
                            FinishTime = (float)Simulator.Instance.CurrentSimulationTime;
                            break;
                    }

                }
            }
        }

        public virtual bool IsFinished
        {
            // True both when there is no rock list and when the list is empty.
            get { return RockData.RockInfoList == null || RockData.RockInfoList.Count == 0; }
        }

        public override bool AvailableInLayout
        {
            get { return base.AvailableInLayout; }
            // Setting false only stores the value. Setting true also makes the level 2 state Idle,
            // turns on shift work mode, fires ObjectStarted dependencies and starts a new MTBF
            // period if an availability process exists.
            set
            {
                base.AvailableInLayout = value;
                if (value)
                {
                    if (this.Type == LocationTypeEnum.MeetingLocation)
                        Simulator.Instance.Layout.WaitEventTriggered(MineLayout.WaitEventTypeEnum.MeetingPointAvailable);

                    //level 2
                    LocationState2 = LocationStateEnum2.Idle;

                    IsShiftInWorkMode = true;

                    CheckDependentObjects(TriggerOnEnum.ObjectStarted);

                    // The destination search is reset only for locations that can take some rock.
                    if(AllowedRockTypeToRecieve != null && CanReceiveAnyRock())
                        Simulator.Instance.Layout.ResetDestinationSearchInfo();

                    if (AvailabilityProcess != null) AvailabilityProcess.NewMTBFPeriod();
                }
            }
        }

        public RockProfile RockProperty
        {
            // Caches the first non-null lookup. Without profiles or with an empty RockProfileID it
            // returns null and keeps nothing.
            get
            {
                if (rockProperty != null) return rockProperty;

                if (Simulator.Instance.RockProfiles != null && RockProfileID != Guid.Empty)
                {
                    rockProperty = Simulator.Instance.RockProfiles.FindProfile(RockProfileID);
                    return rockProperty;
                }

                return null;
            }
        }

        public BaseLocation TruckLoadLocationForLoadingAndTransport
        {
            // Null without a loading and transport activity. With truck transport and a configured
            // truck-loading location type, the looked-up truck load location is returned, or null
            // if none is found. Otherwise it returns the closest valid intersection unless the
            // lock mode is ContinuousMiner or loading happens here, and this location as the
            // fallback.
            get
            {
                if (ActivityCycleStatus.LoadingAndTransportActivity != null)
                {
                    if (!LoadingToTruckIsDoneAtLocation && ActivityCycleStatus.LoadingAndTransportActivity.CurrentTransportMethod == TransportMethodEnum.Truck && ActivityCycleStatus.LoadingAndTransportActivity.CurrentLoadingTransportInfo.TruckLoadingLocationType != DestinationEnum.None)
                    {
                        LocationInfoForTransportAlternative lifta = ActivityCycleStatus.LoadingAndTransportActivity.LTStatus.GetTruckLoadLocation(ActivityCycleStatus.LoadingAndTransportActivity.CurrentTransportAlternative, ActivityCycleStatus.LoadingAndTransportActivity.LTStatus.CurrentTransportRock.RockType);

                        if (lifta != null)
                        {
                            return lifta.Location;
                        }

                        return null;
                    }
                    else if (!LoadingToTruckIsDoneAtLocation && ClosestValidIntersection != null && ActivityCycleStatus.LoadingAndTransportActivity.LTStatus.LoadingTransportLockMode != LoadingTransportLockModeEnum.ContinuousMiner)
                    {
                        return ClosestValidIntersection.Intersection;
                    }
                    return this;
                }
                return null;
            }
        }

        public virtual bool AvailableForWork
        {
            get
            {
                return availableForWork;
            }
            // Only transitions act. true to false withdraws a location that can receive rock and
            // is not Free. false to true re-enables receiving when Free or not currently
            // receiving, then announces it and signals olLogic if the property reads back true.
            set
            {
                if (availableForWork != value)
                {
                    if (availableForWork == true)
                    {
                        if (CanReceiveAnyRock() && InternalMode != InternalModeEnum.Free)
                        {
                            availableToRecieveRock = false;
                            MineLayout layout = Simulator.Instance.Layout;
                            layout.DestLocationBecomeUnavailable(this);
                        }
                    }
                    else
                    {
                        if (InternalMode == InternalModeEnum.Free || availableToRecieveRock == false)
                        {
                            AvailableToRecieveRock = true;
                            if (AvailableToRecieveRock)
                            {
                                MineLayout layout = Simulator.Instance.Layout;
                                layout.DestLocationGotAvailable(this);
                                olLogic.Order();
                            }
                        }
                    }
                    availableForWork = value;
                }
            }
        }

        /// <summary>
        /// Returns -1 for a Cure activity that is not in phase 2 or has not started, and 0 without
        /// an activity cycle. Otherwise it tries the remaining cure or ventilation time, then the
        /// time left on running work, then a fresh estimate from the face profile and start
        /// progress.
        /// </summary>
        public double GetEstimatedTimeUntilCompleted()
        {
            if (ActivityCycleStatus != null)
            {
                if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.Cure)
                {
                    if (currentActivityStatus.CurrentPhase != 2 || currentActivityStatus.TimeStarted < 0)
                    {
                        return -1;
                    }
                }



                double timeLeft = CurrentActivityStatus.GetRemainingCureOrVentilationTime();
                if (timeLeft >= 0)
                {
                    return timeLeft;
                }
                else
                {
                    //if work is ongoing in current activity, use that as estimated end time
                    if (ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                    {
                        return ActivityCycleStatus.TimeLeft4CurrentActivity;
                    }
                    else
                    {
                        //get the estimated time for current activity.
                        return currentActivityStatus.GetTimeToPerformActivity(FaceProfileID, StartInfo != null ? StartInfo.ActivityProgress : 0);
                    }
                }
            }

            return 0;
        }

        public double TotalHauledKilosForAllAlternativesAndRockType
        {
            get
            {
                double hauledKilos = 0;
                // Adds both rows of the 2 by 3 statistic, six cells in total.
                for (int i = 0; i < 3; i++)
                {
                    hauledKilos += StatisticTotalHauledKilos[0, i] + StatisticTotalHauledKilos[1, i];
                }
                return hauledKilos;
            }
        }

        public virtual int CurrentActivityCycleIndex
        {
            get
            {
                // This base version only reports whether a cycle exists: 0 if it does, -1 if not.
                if (cycle != null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
        }

        protected MineLocation ConnectedLocation
        {
            get { return connectedLocation; }
            // Only a change acts. When the new value is a HoistLoadPoint of hoist type, this
            // location registers with it for autofill before the field is updated.
            set
            {
                if (connectedLocation != value)
                {
                    if (value != null && value.LocationData.Type == BaseLocation.LocationTypeEnum.Hoist && value is HoistLoadPoint)
                    {
                        ((HoistLoadPoint)value).AddAutofillLocation(this);
                    }

                    connectedLocation = value;
                }
            }
        }

        protected bool IsIdleOrWork
        {
            get
            {
                return LocationState2 == LocationStateEnum2.Idle || LocationState2 == LocationStateEnum2.Work;
            }
        }

        protected bool IsShiftInWorkMode
        {
            get { return isShiftInWorkMode; }
            // Leaving work mode always withdraws the location from the layout. Entering announces
            // it only if it is not broken, has free capacity and NextState is Idle or MAntenance.
            // NextState is read before the field changes, so it still sees the old mode.
            set
            {
                if (isShiftInWorkMode != value)
                {
                    if (value)
                    {
                        if (!IsBroken)
                        {
                            if (NextState == LocationStateEnum2.Idle || NextState == LocationStateEnum2.MAntenance)
                            {
                                if (FreeAmount > 0)
                                    Simulator.Instance.Layout.DestLocationGotAvailable(this);
                            }
                        }
                    }
                    else
                    {
                        Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                    }
                    isShiftInWorkMode = value;

                }
            }
        }

        protected LocationStateEnum2 NextState
        {
            get
            {
                // Broken wins: tonnage failures give FixTonnage, and other breakdowns give Fix. If
                // not broken, it is MAntenance outside shift work mode and Idle within it.
                return IsBroken ? AvailableStateForTonnageBasedFailures == AvailabilitySourceEnum.Tonnage ? LocationStateEnum2.FixTonnage : LocationStateEnum2.Fix : !IsShiftInWorkMode ? LocationStateEnum2.MAntenance : LocationStateEnum2.Idle;
            }
        }

        protected ReceiveConfiguration InheritedReceiveConfiguration
        {
            get { return inheritedReceiveConfiguration; }
            // The layout hears of a change only when the new configuration differs by
            // IsEqualForReceive and the location can take rock. A change to or from null always
            // counts as different.
            set
            {
                if (inheritedReceiveConfiguration != value)
                {
                    bool equalConfig = false;
                    if (inheritedReceiveConfiguration != null && value != null && inheritedReceiveConfiguration.IsEqualForReceive(value)) equalConfig = true;

                    inheritedReceiveConfiguration = value;
                    if (!equalConfig)
                    {
                        if (CanReceiveAnyRock())
                        {
                            Simulator.Instance.Layout.DestLocationChangedStatus(this);
                        }
                    }
                }
            }
        }

        internal virtual MineLocation TransportDestination
        {
            get { return transportDestination; }
            // Only a change acts. The location inherits the new destination's active receive
            // configuration, or clears it and stores the time in ttt when the destination is
            // cleared. It then moves itself from the old destination's TransportSources to the new
            // one's.
            set
            {
                if (transportDestination != value)
                {
                    //inherit Receive configuration from new Transportdestination
                    if (value == null)
                    {
                        InheritedReceiveConfiguration = null;
                        ttt = Simulator.Instance.CurrentSimulationTime;
                    }
                    else
                    {
                        InheritedReceiveConfiguration = value.ActiveReceiveConfiguration;
                    }

                    if (transportDestination != null)
                    {
                        transportDestination.TransportSources.Remove(this);
                    }
                    if (value != null)
                    {
                        value.TransportSources.Add(this);
                        // This location's own sources are told of its change unless its
                        // loader-to-truck mode is Impatient.
                        if (TransportSources.Count > 0 && this.CurrentActivityStatus.CurrentLoadingTransportInfo.LoaderToTruckWorkMode != LoaderToTruckWorkModeEnum.Impatient)
                        {
                            foreach (MineLocation ml in TransportSources)
                            {
                                ml.DestLocationChangedStatus(this);
                            }
                        }
                    }

                    transportDestination = value;

                    // Runs after the field is updated, so the automatic flow check sees the new
                    // destination.
                    CheckAndPerformAutomaticFlow(false);
                }
            }
        }

        public StationController TheController { get; internal set; }

        internal CProcess LockedBy
        {
            get { return lockedBy; }
            // The value is stored only when the current phase needs exactly one vehicle; otherwise
            // the assignment is silently ignored.
            set
            {
                if (currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) == ActivityStatus.AmountEnum.One)
                {
                    lockedBy = value;
                }
            }
        }

        internal bool CurrentActivityOngoing
        {
            get
            {
                // True only while the cycle reports time left on the current activity.
                if (ActivityCycleStatus != null)
                {
                    if (ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public virtual Guid RockProfileID
        {
            get
            {
                return m_RockProfileID;
            }
            set
            {
                m_RockProfileID = value;
            }
        }

        internal virtual bool IsActivityCycleStarted
        {
            get
            {
                if (ActivityCycleStatus == null)
                {
                    return false;
                }
                return ActivityCycleStatus.IsActivityCycleStarted;
            }
        }

        internal int CurrentWorkCyclesDone
        {
            get
            {
                return currentWorkCyclesDone;
            }
        }

        internal double TotalAmount
        {
            get
            {
                // With no rock entries it returns 0 at once and skips adding any automatic
                // transfer amount.
                if (RockData.RockInfoList == null || RockData.RockInfoList.Count == 0) return 0;
                double totalAmount = 0;
                for (int i = 0; i < RockData.RockInfoList.Count; i++)
                {
                    totalAmount += RockData.RockInfoList[i].Amount;
                }

                //if it has active automatic incoming rock flow put it in. (Limestone beds on the surface)
                if (AutomaticTransferStatus != null)
                {
                    totalAmount += AutomaticTransferStatus.GetTransferredAmountSinceLastCheck();
                }
                return totalAmount;
            }
        }

        internal virtual ActivityStatus CurrentActivityStatus
        {
            get { return currentActivityStatus; }
            // Assigning the same instance does nothing. A new instance becomes current, the old
            // one becomes LastActivityStatusDone, and the work id is recalculated.
            set
            {
                if (value != currentActivityStatus)
                {
                    this.LastActivityStatusDone = this.currentActivityStatus;
                    this.currentActivityStatus = value;
                    RecalculateWorkId();
                }
            }
        }

        #endregion

        /// <summary>
        /// This base version returns null.
        /// </summary>
        public virtual ActivityCycleInfoForPlugin GetActivityCycleInfo(int startRound, int rounds)
        {
            return null;
        }

        /// <summary>
        /// Null without an activity cycle; otherwise it snapshots this location's id, the current
        /// activity index and the work cycles done.
        /// </summary>
        public ActivityInfoForPlugin GetCurrentActivityInfo()
        {
            if (ActivityCycleStatus != null)
            {
                return new ActivityInfoForPlugin(id, ActivityCycleStatus.CurrentActivityIndex, currentWorkCyclesDone);
            }
            return null;
        }

        /// <summary>
        /// Looks up the name by the info's ActivityIndex in this location's own cycle, and returns
        /// null without a cycle.
        /// </summary>
        public string GetActivityName(ActivityInfoForPlugin ai)
        {
            if (ActivityCycleStatus != null)
            {
                return this.ActivityCycleStatus[ai.ActivityIndex].TheActivity.ActivityName;
            }
            return null;
        }

        public string LocationName
        {
            get { return this.Name; }
        }
    }
}
