/*
 * Drives one mine vehicle as a simulation process. Body runs Init and then loops: each pass picks
 * the next state, dispatches to a Perform handler for that state, and leaves the loop only when
 * the end date is reached and no work location is held; it then releases resources, locks and
 * registrations. CollectStatistics closes a statistics period by snapshotting and zeroing the
 * per-state arrays and moving the accumulated work-at-location, distance and breakdown data into
 * per-period lists on the vehicle. CheckWork and CanWorkIndependent decide whether the vehicle can
 * take a location. ClearReservation drops reserved locks and pooled resources; LockList and
 * workLocation are shared by all of these.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using log4net;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    public partial class MineVehicleProcess : CProcess, I3DObject, IResourceUser
    {
        protected const int MaximumProductionDrillLengthPerWorkTurn = 100;  // restrict the amount of work to 100 m to avoid deadlocks

        private const byte WAITIDENT_ENDDATE = 1;
        private const byte WAITIDENT_NONPLANNED = 2;
        private const byte WAITIDENT_COMMENCEWORKCHECK = 3;

        string LastTravelledSectionName = null;
        protected List<ActivityProcess> ParalellProcessesRunning = null;
        private bool abortTravelPending = false;

        public double tttWorkLoca = -1;
        private double tttBoulder = -1;
        private MineLocation boulderLocation;

        public COrderList WaitOL = new COrderList();
        public double ttt = -1;
        /// <summary>
        /// Locks held by this vehicle. CheckWork consumes a Reserved lock when the same location is
        /// offered, and ClearReservation removes Reserved locks and, when pooled resources were
        /// freed, the LockAndRemoved vehicle-length locks.
        /// </summary>
        internal LockInfoList LockList = new LockInfoList(LockInfoList.LockListOwnerEnum.Vehicle);
        private double lastCheckedTime = -1;
        public ResourceRequirementInfoList ResourcePoolRequirements;
        public Shift ShiftSchedule;
        public IDGroupList NotAvailableDependency;
        public TimeScheduleProcess WorkTimeScheduleProcess;
        public bool ResourceShortage = false;
        public LockedVehicleAndCapacityInfoList VehicleLocks;
        public GeneralAvailabilityChangerProcess AdvancedGeneralAvailabilityProcess;
        public List<MineVehicleProcess> TailingMachines = new List<MineVehicleProcess>();
        public ChangeListProcess TimePerformanceProcess;
        public NextNonAvailablePeriodInfo NextNonAvailableInfo;
        public double CurrentEngineOperatingSeconds = 0.0;
        public bool PMEnabled = false;
        public bool MTBFEnabled = false;
        public bool AssignedThroughVehicleManager = false;
        public ObjectStateEnum OldState;
        public MineVehicle TheVehicle;
        bool WorkAbortedDuringTravel = false;
        protected Guid CachedWorkIdInformation = Guid.Empty;
        protected bool hasSpecialWorkDemands = false;
        /// <summary>
        /// Breakdown details gathered during the current period; CollectStatistics stamps the list
        /// with the period, hands it to the vehicle and starts a new one.
        /// </summary>
        private InfoList StatisticsBrokenInfo = new InfoList();
        protected bool NonAvailablePending = false;

        internal bool DoActivitySwitchTime = false;

        private bool AutomationEnabled = false;
        private PeriodicStatisticTypeEnum CurrentPeriodicStatisticCollected = PeriodicStatisticTypeEnum.WorkTime;
        private double lastShiftTime = -1;
        private MineSection lastSectionTravelledOn;
        internal bool LongPauseLength = false;
        protected bool NotWorking;
        protected WorkLocationInfo workLocation;
        protected BaseLocation currentLocation;
        public bool IsWorkingAutonomous = false;
        private PMScheduleMultiProcess pmScheduleProcess;
        protected BaseLocation destination;
        protected BaseLocation nextLocation;
        private double LastPeriodicStatisticsCollectionTime = -1;
        private AvailabilityProcess mechanicalAvailabilityProcess;
        private AvailabilityProcess microAvailabilityProcess;
        public double PreparationTimeLeft = 0;
        public PreparationStateEnum PreparationState;
        private double StatisticStartWorkTimeAtLocation = 0;
        /// <summary>
        /// Reset at the top of every pass of the Body loop; while it is set, CheckWork refuses
        /// every location with -1.
        /// </summary>
        internal bool WorkAssignedWhenIdle = false;
        protected ActivityWorkInfo lastActivityDone;

        internal COrderList IdleOL = new COrderList();

        protected List<SimEvent> SimEvents = new List<SimEvent>();

        protected bool VehicleLocked = false;
        /// <summary>
        /// Cleared by ClearReservation whether or not any locks were held.
        /// </summary>
        private bool ReservationPending;
        private ShiftTimeTypeEnum OldTimeType = ShiftTimeTypeEnum.InDay; // default to the value that is not used
        /// <summary>
        /// Start of the work-time span still being counted, or -1 when none is running;
        /// CollectStatistics books the elapsed part and moves it forward to the current time.
        /// </summary>
        private double WorkTimeStarted = -1;
        private GeneralAvailabilityProcess GeneralAvailabilityLogic;
        /// <summary>
        /// State restored by the Body loop while shift-break time is still accumulated and no
        /// broken period is marked as non-available.
        /// </summary>
        private ObjectStateEnum LastBreakState;
        private MineLocation IdleLocation;
        internal MobilizeEnum NextMobilizeEvent = MobilizeEnum.Undefined;
        internal bool ReleaseLocationLock = false;

        protected double TimeCountStarted = -1;

        private WaitTime WaitUntilEnd;
        protected bool EndDateReached = false;

        protected bool ForgetWorkLocation = false;
        internal WorkPhaseEnum WorkPhase = WorkPhaseEnum.LoadingPhase;
        private int numberOfVehiclesTailing = 0;
        private double TimeUntilNextBreakFromLastEvent = -1;
        private double TimeWhenNextShiftEndFromLastEvent = -1;
        private double TimeUntilNextEarlyBreakFromLastEvent = -1;
        private double TimeWhenNextEarlyShiftEndFromLastEvent = -1;

        /// <summary>
        /// When true, the vehicle process will get carry out one more work cycle and hereby finish the work in the work location.
        /// </summary>
        protected bool FinishCurrentWork = false;

        protected TravelInfo TravelDistanceInfo = new TravelInfo();
        protected StateList NextState = new StateList();
        protected Dictionary<Guid, WorkTimeInfo> PrecalculatedWorkTimes;
        private ShiftStatus CurrentShiftStatus;
        /// <summary>
        /// While this is null and a shift schedule has accumulated break time, the Body loop
        /// resumes LastBreakState instead of asking GetNextState.
        /// </summary>
        private DateTime[] BrokenIsNonAvailablePeriod = null;
        protected PreventiveMaintenanceScheduleProcess PMProcess;
        protected double CurrentSpeed = 0;
        protected VehicleSubStateEnum subState = VehicleSubStateEnum.None;
        /// <summary>
        /// Work time per section for the current statistics period; the list object itself is
        /// handed over at period close and replaced, so it is never cleared in place.
        /// </summary>
        internal WorkAtLocationList CurrentWorkTimeAtSections = new WorkAtLocationList();
        internal WorkAtLocationList CurrentWorkTimeAtLocations = new WorkAtLocationList();
        internal double LastStatisticsTime = 0;
        private double LastSubStatisticsTime = 0;
        protected ObjectStateEnum m_state = ObjectStateEnum.Break;
        protected MTBFProcess MTBF;
        protected AppointmentStatusList PlannedPeriodsNotAvailableStatus;
        /// <summary>
        /// Wait identifier of the vehicle's next work-time update (1 and 2 are its end date and non-available period).
        /// </summary>
        protected const byte WAITIDENT_NEXTWENUPDATE = 3;
        private LightVehicleDisturbanceStatusList LightVehicleDisturbanceStatus;
        protected bool ShallBeRepairedAtWorkLocation;
        /// <summary>
        /// Odometer reading at the last period close. For example, 1500 m then and 2300 m now
        /// records an increment of 800 m.
        /// </summary>
        private double TravelledDistanceAtLastPeriod = 0;
        protected double lastSpentTimeStatisticsTime;
        private bool brokenOccuredDuringAutonomousWork = false;
        private bool brokenPeriodStarted = false;
        private ErrorTypeEnum lastErrorType;
        private double activitySwitchTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="MineVehicleProcess"/> class.
        /// </summary>
        /// <param name="CreateSimThread">if set to <c>true</c> [create sim thread].</param>
        /// <param name="veh">The veh.</param>
        public MineVehicleProcess(bool CreateSimThread, MineVehicle veh)
            : base(CreateSimThread)
        {
            // Only the vehicle is stored here; CreateSimThread is passed straight to the base
            // process.
            TheVehicle = veh;
        }

        public virtual void CollectStatistics()
        {
            // Only a vehicle in the Working state has open work time to book before the period
            // closes; any other state has nothing pending here.
            if (State == ObjectStateEnum.Working)
            {
                // Books the time since LastStatisticsTime to the current work location. For
                // example, LastStatisticsTime 3600 and current time 7200 adds 3600 to it.
                this.AddWorkTimeStatisticsForCurrentWorkLocation(Simulator.Instance.CurrentSimulationTime - this.LastStatisticsTime);

                // A negative start means no work span is running, so nothing is added to the
                // vehicle's total work time.
                if (WorkTimeStarted >= 0)
                {
                    TheVehicle.WorkTime += (Simulator.Instance.CurrentSimulationTime - WorkTimeStarted);
                    // Moving the start to the current time makes the next period count only from
                    // here, so no stretch of time is counted twice.
                    WorkTimeStarted = Simulator.Instance.CurrentSimulationTime;
                }
            }

            // new periods and reset arrays
            ChangeState(this.State, true);
            // The array is cloned before the loop below zeroes it, so the stored period record
            // keeps this period's values instead of sharing the live array.
            TheVehicle.StatisticsTimePerTimeTypePerPeriod.Add(new TimeStatisticsInfo(Simulator.Instance.CurrentPeriod, (double[])Cloner.Clone(TheVehicle.Statistics)));

            for (int i = 0; i < TheVehicle.Statistics.Length; i++)
            {
                TheVehicle.Statistics[i] = 0;
            }

            // Re-applies the current sub-state before the sub-state array is snapshotted and
            // zeroed, in the same way as the state array above.
            ChangeSubState(this.SubState);
            TheVehicle.StatisticsSubTimePerTimeTypePerPeriod.Add(new TimeStatisticsInfo(Simulator.Instance.CurrentPeriod, (double[])Cloner.Clone(TheVehicle.SubStatistics)));

            for (int i = 0; i < TheVehicle.SubStatistics.Length; i++)
            {
                TheVehicle.SubStatistics[i] = 0;
            }

            // A period with no work at any section adds no entry, so the periodic list can have
            // gaps between periods.
            if (CurrentWorkTimeAtSections != null && CurrentWorkTimeAtSections.Count > 0)
            {
                if (TheVehicle.StatisticsPeriodicWorkTimeAtSections == null)
                {
                    TheVehicle.StatisticsPeriodicWorkTimeAtSections = new WorkAtLocationStatisticsList();
                }

                WorkAtLocationStatisticsForPeriod data = new WorkAtLocationStatisticsForPeriod(Simulator.Instance.CurrentPeriod);
                data.WorkAtLocationsStatistics = CurrentWorkTimeAtSections;

                TheVehicle.StatisticsPeriodicWorkTimeAtSections.Add(data);
                // A new list replaces the old one instead of clearing it, because the period
                // record keeps a reference to the handed-over list.
                CurrentWorkTimeAtSections = new WorkAtLocationList();
            }

            if (CurrentWorkTimeAtLocations != null && CurrentWorkTimeAtLocations.Count > 0)
            {
                if (TheVehicle.StatisticsPeriodicWorkTimeAtLocations == null)
                {
                    TheVehicle.StatisticsPeriodicWorkTimeAtLocations = new WorkAtLocationStatisticsList();
                }

                WorkAtLocationStatisticsForPeriod data = new WorkAtLocationStatisticsForPeriod(Simulator.Instance.CurrentPeriod);
                data.WorkAtLocationsStatistics = CurrentWorkTimeAtLocations;

                TheVehicle.StatisticsPeriodicWorkTimeAtLocations.Add(data);
                // Replaced for the same reason as the section list: the stored period record owns
                // the old list.
                CurrentWorkTimeAtLocations = new WorkAtLocationList();
            }

            // The distance for this period is the odometer reading minus the reading at the last
            // close.
            double incTravelledDist = TheVehicle.StatisticTravelledMeters - TravelledDistanceAtLastPeriod;

            // Periods without movement add no entry, and the reference reading stays unchanged
            // until the vehicle moves again.
            if (incTravelledDist != 0)
            {
                if (TheVehicle.StatisticPeriodicTravelledDistance == null)
                {
                    TheVehicle.StatisticPeriodicTravelledDistance = new List<ValueInfo>();
                }

                TheVehicle.StatisticPeriodicTravelledDistance.Add(new ValueInfo(Simulator.Instance.CurrentPeriod, incTravelledDist));

                TravelledDistanceAtLastPeriod = TheVehicle.StatisticTravelledMeters;
            }

            if (!StatisticsBrokenInfo.IsEmpty)
            {
                if (TheVehicle.StatisticsPeriodicBrokenInfo == null)
                {
                    TheVehicle.StatisticsPeriodicBrokenInfo = new List<InfoList>();
                }

                // The period is stamped on the list before it is handed over, because after this
                // call the field points to a fresh empty list.
                StatisticsBrokenInfo.Period = Simulator.Instance.CurrentPeriod;
                TheVehicle.StatisticsPeriodicBrokenInfo.Add(StatisticsBrokenInfo);
                StatisticsBrokenInfo = new InfoList();
            }
        }


        public virtual bool CanWorkIndependent(MineLocation loc)
        {
            // True only when the current phase needs exactly one vehicle; a phase needing 0, 2 or
            // more vehicles gives false.
            if (loc.CurrentActivityStatus.GetVehiclesNeededAsNumber(loc.CurrentActivityStatus.CurrentPhase) == 1)
            {
                return true;
            }
            else
            {
                return false; // only locations needing just one vehicle can be worked independently
            }
        }

        /// <summary>
        /// Body calls this with a null location at start-up; only Reserved locks matching loc are
        /// removed, together with the other released locks.
        /// </summary>
        public void ClearReservation(MineLocation loc)
        {
            // With no locks held, only the ReservationPending flag is reset.
            if (LockList.Count > 0)
            {
                bool freedResources = false;

                if (this.ResourcePoolRequirements != null)
                {
                    // The LockAndRemoved vehicle-length locks are dropped only when this call
                    // reports that resources were actually freed.
                    freedResources = this.ResourcePoolRequirements.ReleaseResources(this, false, true);
                }

                if (freedResources)
                {
                    LockList.RemoveLock((MineLocation)null, LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.VehicleLength, true);
                }

                // The removed locks are returned so that each affected location can be notified
                // below; a null result means nothing was removed.
                var locksRemoved = LockList.RemoveLock(loc, LockInfo.LockTypeEnum.Reserved, LockInfo.LockSubTypeEnum.Any, true);

                if (locksRemoved != null)
                {
                    for (int i = 0; i < locksRemoved.Count; i++)
                    {
                        // Each location whose reservation was dropped is asked to check and
                        // invalidate its activity for this vehicle's ID.
                        locksRemoved[i].LocInfo.Loc.CheckAndInvalidateActivity(null, ID);
                    }
                }
            }

            ReservationPending = false;
        }

        #region Process

        /// <summary>
        /// This is the body of the thread - i.e. it contains the physical description of a truck.
        /// </summary>
        public override void Body()
        {
            MineLayout ml = Simulator.Instance.Layout;

            // The Init result gates the whole state loop; if Init fails, the process goes straight
            // to the release and termination steps.
            bool initWentOk = Init();

            ObjectStateEnum nextState = ObjectStateEnum.Break;
            Hold(0); // hold one so that all lists are updated, before looking in them...

            if (initWentOk)
            {
                // A start setting can place the vehicle directly at a work location, either a
                // given location or the current face of a development section.
                if (TheVehicle.StartSettings != null && TheVehicle.StartSettings.StartToWorkAt != Guid.Empty)
                {
                    MineLocation newWorkLoc = null;
                    var mineSectionOrlocation = ml.FindSectionOrLocation(TheVehicle.StartSettings.StartToWorkAt);

                    if (mineSectionOrlocation is MineSection)
                    {
                        MineSection ms = (MineSection)mineSectionOrlocation;

                        if (ms != null)
                        {
                            // Only development sections are handled; any other section type leaves
                            // newWorkLoc null, and the vehicle starts with no preset work.
                            if (ms.Type == MineSection.SectionTypeEnum.Development)
                            {
                                newWorkLoc = (ms as DevelopmentSectionData).GetCurrentFace();
                                WorkLocation = new WorkLocationInfo(newWorkLoc);
                            }
                        }
                    }

                    else if (mineSectionOrlocation is MineLocation)
                    {
                        newWorkLoc = (MineLocation)mineSectionOrlocation;
                        WorkLocation = new WorkLocationInfo(newWorkLoc);
                    }

                    if (newWorkLoc != null)
                    {
                        // Without an explicit start position, the vehicle is placed at the work
                        // location as both its current and next location.
                        if (TheVehicle.StartSettings != null && TheVehicle.StartSettings.StartPositionID == Guid.Empty)
                        {
                            this.currentLocation = this.nextLocation = newWorkLoc;
                        }

                        // Any reservation is cleared and the location's activity status is told
                        // that this master vehicle's work has stopped before the loop begins.
                        ClearReservation(null);
                        this.WorkLocation.Loc.CurrentActivityStatus.StopVehicleWork(this.TheVehicle.MasterVehicle);
                    }
                    // Clearing the start target makes the setting apply only once.
                    TheVehicle.StartSettings.StartToWorkAt = Guid.Empty;
                }


                // Loop exits happen only through the two breaks, when the end date is reached and
                // no work location is held; Terminated alone does not end it.
                while (true)
                {
                    WorkAssignedWhenIdle = false;

                    // Remaining break time takes priority over everything else: the vehicle
                    // resumes its last break state and drops any pending extra work cycle.
                    if (BrokenIsNonAvailablePeriod == null && ShiftSchedule != null && CurrentShiftStatus.AccumulatedBreakTime > 0)
                    {
                        nextState = LastBreakState;
                        FinishCurrentWork = false;
                    }

                    else if (FinishCurrentWork)
                    {
                        nextState = ObjectStateEnum.Working;
                        // An extra work cycle was requested, so the vehicle works again and takes
                        // a Work lock on its current work location without asking GetNextState.
                        LockList.AddLock(this, this.workLocation,LockInfo.LockTypeEnum.Work, LockInfo.LockSubTypeEnum.Any, false);
                    }
                    else
                    {
                        nextState = GetNextState(true);

                        // GetNextState may return None when no state applies; the vehicle then
                        // idles.
                        if (nextState == ObjectStateEnum.None)
                        {
                            nextState = ObjectStateEnum.Idle;
                        }
                    }

                    if (!ProcessState(nextState))
                    {
                        // If ProcessState rejects the change, the handler below runs for the state
                        // the vehicle is actually in, not for the one requested.
                        nextState = state;
                    }

                    // The end-date check runs before dispatch, so an ended vehicle with no work
                    // location does not enter another handler.
                    if (EndDateReached && this.workLocation == null)
                    {
                        break;
                    }

                    switch (nextState)
                    {
                        case ObjectStateEnum.Idle:

                            // The idle result replaces initWentOk; when it is false, the pass
                            // skips the continue and reaches the end-date check at the bottom.
                            initWentOk = this.PerformIdleLogic();

                            break;

                        case ObjectStateEnum.Working:

                            this.PerformWorkLogic();

                            break;

                        case ObjectStateEnum.GotShiftBreak:

                            // Only the in-break state is set here; the break itself is handled on
                            // a later pass by the InShiftBreak case.
                            this.SetNextState(ObjectStateEnum.InShiftBreak);
                            break;

                        case ObjectStateEnum.GotEarlyShiftBreak:

                            this.SetNextState(ObjectStateEnum.InEarlyShiftBreak);

                            break;

                        case ObjectStateEnum.InShiftBreak:
                        case ObjectStateEnum.InEarlyShiftBreak:

                            this.PerformBreakLogic();

                            break;

                        case ObjectStateEnum.Broken:

                            this.PerformBrokenLogic();

                            break;

                        case ObjectStateEnum.InPM:

                            this.PerformPMLogic();

                            break;

                        case ObjectStateEnum.NotAvailable:

                            // PerformNotAvailable returns true after the end date, so that the end-date
                            // check below ends the loop.
                            initWentOk = !this.PerformNotAvailable();

                            break;

                        case ObjectStateEnum.VehicleSpecific:

                            this.PerformVehicleSpecificLogic();

                            break;

                        case ObjectStateEnum.WaitForTask:

                            // The vehicle reports itself as Busy to the truck manager and then
                            // waits on IdleOL until it is woken.
                            Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.Busy, 0.0);

                            IdleOL.Wait(this);

                            break;

                        case ObjectStateEnum.BoulderHandling:

                            this.PerformBoulderHandlingLogic();

                            break;
                    }

                    // save statistics also when waiting for task
                    if (nextState != ObjectStateEnum.Working && nextState != ObjectStateEnum.None && Simulator.Instance.Settings.CollectVehicleSequenceStatistics && LastStatisticsTime < Simulator.Instance.CurrentSimulationTime)
                    {
                        // Records a span from LastStatisticsTime to now using the state field,
                        // which may differ from nextState after the handler has run; nothing is
                        // recorded when no time has passed.
                        VehicleStatisticStateInfo tmp = new VehicleStatisticStateInfo(LastStatisticsTime, Simulator.Instance.CurrentSimulationTime, state);
                        TheVehicle.StatisticsVehicleStates.Add(tmp);
                    }
                    if (!Terminated)
                    {
                        // The continue skips the bottom end-date check. That check is reached only
                        // when the process is terminated or the last handler result was false.
                        if (initWentOk)
                        {
                            continue;
                        }
                    }

                    if (EndDateReached && this.workLocation == null)
                    {
                        break;
                    }

                }
            }

            // no more resources for this vehicle
            if (ResourcePoolRequirements != null)
            {
                // Here the third argument is false, unlike in ClearReservation, and the result is
                // not used because the vehicle is leaving the simulation.
                ResourcePoolRequirements.ReleaseResources(this, false, false);
            }

            // release boulder lock
            if (BoulderLocation != null)
            {
                BoulderLocation.BoulderStatus.ReleaseAssignedFixProcess();
                BoulderLocation = null;
            }

            if (this.WorkLocation != null)
            {

                // The location lock is cleared only when this vehicle holds it, so a lock held by
                // another process is left alone.
                if (this.WorkLocation.Loc.LockedBy == this)
                {
                    this.WorkLocation.Loc.LockedBy = null;
                }
            }

            if (TheVehicle.Type == MineVehicle.VehicleTypeEnum.Conveyor || TheVehicle.Type == MineVehicle.VehicleTypeEnum.Mobile_Conveyor || TheVehicle.Type == MineVehicle.VehicleTypeEnum.RevitalisationMachine || TheVehicle.Type == MineVehicle.VehicleTypeEnum.Development_Machine)
            {
                // For conveyors, mobile conveyors, revitalisation machines and development
                // machines, the area capacity is set again for the vehicle's allowed areas as it
                // leaves.
                Simulator.Instance.SetAreaCapacityForVehicle(TheVehicle.AllowedMineAreas, this);
            }

            // The state is set to Terminated before the vehicle is removed from the per-activity
            // lists and its processes are stopped.
            state = ObjectStateEnum.Terminated;

            if (TheVehicle.PossibleActivities != null)
            {
                for (int i = 0; i < TheVehicle.PossibleActivities.Length; i++)
                {
                    List<MineVehicleProcess> tmp = VehicleListProcess.VehiclesPerActivityType[TheVehicle.PossibleActivities[i]];
                    // The vehicle removes itself from the vehicle list of each activity type it
                    // could perform.
                    tmp.Remove(this);
                }
            }

            this.TerminateMyProcesses();
            // Child processes are terminated first, then this process cancels itself; nothing
            // after this runs for the vehicle.
            Cancel();
        }

        /// <summary>
        /// Checks if the vehicle can work at the location. Returns -1 if it can't, otherwise 0.
        /// </summary>
        /// <param name="locInfo">The location to check.</param>
        /// <param name="actType">The activity type.</param>
        /// <param name="force"></param>
        /// <param name="checkIfVehicleCanWorkAlreadyDone">true if the check whether the vehicle can work at the location has already been done.</param>
        /// <param name="workPossibility">The result of the check whether the vehicle can work at the location.</param>
        /// <returns></returns>
        public virtual double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            // The result is -1 when the vehicle cannot take the location and 0 when it can;
            // workPossibility stays Other on every path except the explicit check below.
            workPossibility = WorkPossibilityEnum.Other;

            // can't work if ... only return time to send work to idle location
            if (this.IsOrShallBeOnBreak)
            {
                // A vehicle on a break, or due to go on one, is never offered new work.
                return -1;
            }
            // Work was already assigned during this idle pass of the Body loop.
            if (WorkAssignedWhenIdle)
            {
                return -1;
            }

            // if vehicle is already working at the location there is no need to check
            if (this.workLocation != null && workLocation.Activity != null && workLocation.Activity.ActivityPerformer != null && workLocation.Activity.ActivityPerformer == this)
            {
                return -1;
            }

            // in order to speed up vehicles which is already reserved need to be checked for first 
            var reservedLock = LockList.GetLocks(LockInfo.LockTypeEnum.Reserved);
            // A single reserved lock decides the answer at once: the reserved location is accepted
            // and any other location is refused.
            if (reservedLock != null)
            {
                if (reservedLock.LocInfo.Loc == locInfo.Loc)
                {
                    // The reserved activity and round are copied onto locInfo and the reservation
                    // lock is consumed, so a second call for the same location goes through the
                    // full check.
                    locInfo.AssignActivity(reservedLock.LockedActivity, reservedLock.Round);
                    LockList.RemoveLock(reservedLock);

                    return 0;    // fact that vehicle is available should not be impacted by other things... we'll check this in AssignWork when the vehicle is going to be assigned to work
                }
                else
                {
                    return -1;
                }
            }

            // Out-of-service locations fall through to -1.
            if (locInfo.Loc.State != LocationStateEnum.OutOfService)
            {
                // can't check CanVehicleWorkAtLocation in this case because the other vehicle from the MasterVehicle might be blocking the location
                if (!checkIfVehicleCanWorkAlreadyDone)
                {
                    // When the caller has already done this check, it is skipped and
                    // workPossibility stays Other even though 0 is returned.
                    workPossibility = this.CanVehicleWorkAtLocation(locInfo, actType, locInfo.Production, false);
                }

                if (checkIfVehicleCanWorkAlreadyDone || workPossibility == WorkPossibilityEnum.CanWork)
                {
                    return 0;   // can't make sense having distance directly from location to location
                }

            }

            // Reached for out-of-service locations and for any check result other than CanWork.
            return -1;
        }
        #endregion
    }
}
