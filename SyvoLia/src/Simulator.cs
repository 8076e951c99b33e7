/*
 * Runs a discrete-event mine simulation as a singleton CProcess. Reset reseeds the random streams
 * and resets every component. Start stores the dates, the run ID and the finish callback, then
 * puts the simulator in the Run state. Body, the simulator's own process, starts all vehicle,
 * location, section, shift, availability and statistics processes, advances simulated time report
 * period by report period to the end date (or day by day until all work is done), and then tears
 * everything down through ExitSimulation. Scheduler pause changes come back through PausedChanged
 * into SetState, which raises SimulationStateChangedEvent and carries out a pending Stop, while a
 * separate thread joins the simulator thread and hands the outcome to the callback. Initialize
 * must run once before Start or Pause can act.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Linq;

using System.IO;
using System.IO.Compression;
using System.Globalization;

using SimCore;
using SyvoLia.WorkManagement;
using SyvoLia.Baseclasses;

using Troschuetz.Random;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This is the simulator class. The simulator would be created once.
    /// </summary>
    public partial class Simulator : SimCore.CProcess, I3DController, ISimulator
    {
        #region delegate declarations
        /// <summary>
        /// This delegate is called from the Scheduler.
        /// </summary>
        private SimulationDelegate SimulationCallback = null;
        #endregion delegate declarations

        #region events
        /// <summary>
        /// Change in simulator state.
        /// </summary>
        public delegate void SimulationStateChangedDelegate(SimulationStateEnum newState, Guid simulationID, string message);
        /// <summary>
        /// Static, so subscribers stay attached across runs of the singleton; raised from SetState
        /// only when the state actually changes, carrying the run's SimulationID at that moment.
        /// </summary>
        public static event SimulationStateChangedDelegate SimulationStateChangedEvent;

        //Event delegate used to send updates of average number of needed vehicles/area
        public static event ReportPeriodDataAvailableDelegate ReportPeriodDataAvailableEvent;
        public delegate void ReportPeriodDataAvailableDelegate(int period, Guid simulationID);

        /// <summary>
        /// Messages sent from the simulation to the user.
        /// </summary>
        public delegate void SimulationMessageDelegate(Guid simulationID, double time, MessageTypeEnum messageType, string message);
        /// <summary>
        /// Raised through SendEventToUser, which stamps each message with the current simulation ID
        /// and simulation time; nothing is sent when no handler is attached.
        /// </summary>
        public static event SimulationMessageDelegate SimulationMessageEvent;

        /// <summary>
        /// Bit flags: each member except the aliases owns its own bit, so levels combine with | and
        /// are tested with &amp;, e.g. BasicInfo | PM is 0xC. Off, NoDebug and Regular all equal
        /// None (0), so a test with &amp; against any of them is always false.
        /// </summary>
        public enum SimulationDebugLevelEnum
        {
            None = 0x0,
            VehicleWorkStartAndStop = 0x1,
            LTSearchAndAssignWork = 0x2,
            BasicInfo = 0x4,
            PM = 0x8,
            RockInLoaderBucket = 0x10,
            DevelopmentActivities = 0x20,
            ReservedAmountAtLocation = 0x40,
            WorkSearchActivities = 0x80,
            BoulderHandling = 0x100,
            ShiftChanges = 0x200,
            AmountReceivedAndHauled = 0x400,
            Broken = 0x800,
            ActivityTime = 0x1000, //Activity time/vehicle at activity event. Used to generate distribution and histograms.
            NonAvailable = 0x2000,
            AreaAvailability = 0x4000,
            Dependencies = 0x8000,
            BrokenDetailed = 0x10000,
            TransportDestinationAssignment = 0x20000,
            WorkManagerPlugin = 0x40000,
            SectionLockedActivities = 0x80000,
            Off = None,
            NoDebug = None,
            Regular = None
        }
        /// <summary>
        /// Shared by all simulation code; None by default, so no category-specific debug output is
        /// produced until flags are set.
        /// </summary>
        public static SimulationDebugLevelEnum SimulationDebugLevel = SimulationDebugLevelEnum.None;
        public static double SimulationDebugStartTime = 0.0;
        /// <summary>
        /// SetState logs each state transition only when this holds the BasicInfo bit.
        /// </summary>
        public static DebugLevelEnum DebugLevel = DebugLevelEnum.None;
        /// <summary>
        /// Decides, per vehicle, location or section, whether debug output is wanted. An empty list
        /// lets everything through once StartDebugLoggingTime is reached, and filters of one kind
        /// only restrict objects of that kind.
        /// </summary>
        public class DebugFilterList : List<DebugFilterInfo>
        {
            /// <summary>
            /// Simulation time, on the CurrentSimulationTime clock, before which every check in
            /// this list answers false, whatever the filters say.
            /// </summary>
            public double StartDebugLoggingTime = 0.0;
            /// <summary>
            /// Check if the location (id) shall be debug printed.
            /// It returns true if the location shall be printed, either as
            /// a DebugFilterInfo entry contains this location or as no
            /// DebugFilterInfo exists.
            /// All DebugFilterInfo exists with FilterType not set to Locations,
            /// returns false
            /// </summary>
            /// <param name="locID"></param>
            /// <returns></returns>
            public bool ShallDebugLocationOrSection(Guid locID)
            {
                // Global time gate, checked before any filter is looked at.
                if (Instance.CurrentSimulationTime < StartDebugLoggingTime)
                    return false;

                // Records whether any Locations or Sections filter exists; if none does, the
                // location is printed.
                bool locationOrSectionFilterExist = false;
                DebugFilterInfo theFilter = null;

                for (int i = 0; i < Count; i++)
                {
                    theFilter = this[i];
                    // Locations and Sections filters are handled alike here: both keep Guids in
                    // FilterIDs and are matched against the same locID, so the kind only matters
                    // for how Init resolves names.
                    if (theFilter.FilterType == DebugFilterInfo.FilterTypeEnum.Sections
                        || theFilter.FilterType == DebugFilterInfo.FilterTypeEnum.Locations)
                    {
                        locationOrSectionFilterExist = true;

                        // A filter whose FilterIDs is null matches every location at once and
                        // ignores its StartFilterTime; a filter with IDs matches only listed IDs,
                        // and only from its StartFilterTime on. Example: IDs {A} with start 100:
                        // at time 50 location A is not printed unless another filter matches; at
                        // 150 it is.
                        if (theFilter.FilterIDs == null ||
                            (theFilter.FilterIDs.Contains(locID) &&
                            theFilter.StartFilterTime <= Instance.CurrentSimulationTime))
                            return true;
                    }
                }
                // Reaching this point with a location or section filter present means none
                // matched, so false; with only vehicle filters, or an empty list, the answer is
                // true.
                return !locationOrSectionFilterExist;
            }
            public bool ShallDebugLocation(MineLocation loc)
            {
                // A development location is checked by its section's ID, so a Sections filter
                // covers every development location of that section; any other location is checked
                // by its own ID. The cast relies on Type being Development only for
                // DevelopmentLocation instances.
                return ShallDebugLocationOrSection(loc.Type == BaseLocation.LocationTypeEnum.Development ? ((DevelopmentLocation)loc).ThisSection.ID : loc.ID);
            }

            /// <summary>
            /// Check if the vehicle (id) shall be debug printed.
            /// It returns true if the vehicle shall be printed, either as
            /// a DebugFilterInfo entry contains this vehicle or as no
            /// DebugFilterInfo exists.
            /// All DebugFilterInfo exists with FilterType not set to vehicle,
            /// returns false
            /// </summary>
            /// <param name="veh"></param>
            /// <returns></returns>
            public bool ShallDebugVehicle(MineVehicleProcess veh)
            {
                // Same global time gate as for locations.
                if (Instance.CurrentSimulationTime < StartDebugLoggingTime)
                    return false;

                DebugFilterInfo theFilter = null;

                // Set as soon as any Vehicles filter is seen, even one whose StartFilterTime is
                // still ahead, so such a filter keeps suppressing vehicles until its time comes.
                bool vehicleFilterExist = false;
                for (int i = 0; i < Count; i++)
                {
                    theFilter = this[i];
                    if (theFilter.FilterType == DebugFilterInfo.FilterTypeEnum.Vehicles)
                    {
                        vehicleFilterExist = true;

                        if (theFilter.StartFilterTime <= Instance.CurrentSimulationTime)
                        {
                            // Matches when the filter names neither IDs nor types, meaning all
                            // vehicles, or when the vehicle's ID is listed.
                            if ((theFilter.FilterIDs == null &&
                                theFilter.VehicleTypeFilter == null) ||
                                (theFilter.FilterIDs != null && theFilter.FilterIDs.Contains(veh.ID)))
                            {// a vehicle filter exist but no ids is set,
                                //thus all vehicles shall be debug printed
                                return true;
                            }
                            else if (ShallDebugVehicle(veh.TheVehicle.Type, veh.ID))
                            {
                                return true;
                            }
                        }
                    }
                }

                // Vehicles filters existed and none matched gives false; no Vehicles filter at all
                // gives true.
                return !vehicleFilterExist;
            }
            /// <summary>
            /// Returns true for an empty list; otherwise true only if a Vehicles filter with a
            /// non-null VehicleTypeFilter contains the type or lists the ID. Filters without a type
            /// list are skipped, so FilterIDs is consulted here only on filters that also carry
            /// types.
            /// </summary>
            private bool ShallDebugVehicle(MineVehicle.VehicleTypeEnum vehType, Guid vehID)
            {
                if (Instance.CurrentSimulationTime < StartDebugLoggingTime)
                    return false;

                if (Count == 0)
                {
                    return true;
                }

                for (int i = 0; i < Count; i++)
                {
                    if (this[i].FilterType == DebugFilterInfo.FilterTypeEnum.Vehicles &&
                        this[i].VehicleTypeFilter != null)
                    {
                        if (this[i].VehicleTypeFilter.Contains(vehType) ||
                            (this[i].FilterIDs != null && this[i].FilterIDs.Contains(vehID)))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            /// <summary>
            /// Resolves each filter's names to IDs. It reads Instance.Vehicles and Instance.Layout,
            /// so it belongs after vehicles and layout exist; names added later stay unresolved
            /// until Init runs again.
            /// </summary>
            public void Init()
            {
                for (int i = 0; i < Count; i++)
                {
                    this[i].Init();
                }
            }
        }

        /// <summary>
        /// One filter entry. Names are collected with the Add methods and turned into FilterIDs by
        /// Init; IDs may also be placed in FilterIDs directly.
        /// </summary>
        public class DebugFilterInfo
        {
            /// <summary>
            /// What type of id is contained in the FilterIDs list
            /// </summary>
            public FilterTypeEnum FilterType;
            /// <summary>
            /// A temporary name of the object (vehicle) to filter (used by GUI)
            /// </summary>
            List<string> FilterNames = null;
            /// <summary>
            /// The id(s) of objects (vehicle) to debug print.
            /// </summary>
            public List<Guid> FilterIDs = null;
            /// <summary>
            /// Vehicle type to filter.
            /// </summary>
            public List<MineVehicle.VehicleTypeEnum> VehicleTypeFilter = null;
            /// <summary>
            /// If you only want to debug a certain period of the simulation the set this filter
            /// variable.
            /// </summary>
            public double StartFilterTime = 0.0;
            /// <summary>
            /// The Enumerator defines the type of object (id) to debug print. FilterIds must contain the id(s).
            /// </summary>
            public enum FilterTypeEnum
            {
                Vehicles,
                Locations,
                Sections
            }

            /// <summary>
            /// Converts the objects names in FilterNames to their corresponding ids.
            /// </summary>
            public void Init()
            {
                // With no names, Init keeps FilterIDs as it is, so directly set IDs survive. With
                // names, FilterIDs is replaced by a new list and any earlier IDs are dropped.
                if (FilterNames == null)
                    return;
                switch (FilterType)
                {
                    case FilterTypeEnum.Vehicles:
                        {
                            MineVehicleProcess veh = null;
                            FilterIDs = new List<Guid>();
                            Predicate<MineVehicleProcess> query = null;

                            for (int i = 0; i < FilterNames.Count; i++)
                            {
                                // Each name is matched against TheVehicle.Name, and Find returns
                                // the first match; a name with no vehicle is skipped silently. The
                                // lambda captures i, and Find runs before i changes, so each query
                                // sees its own name.
                                query = (vp) => { return vp.TheVehicle.Name == FilterNames[i]; };
                                veh = Instance.Vehicles.Find(query);
                                if (veh != null)
                                    FilterIDs.Add(veh.ID);
                            }
                        }
                        break;
                    case FilterTypeEnum.Locations:
                        {
                            MineLayout layout = Instance.Layout;
                            MineLocation loc = null;

                            FilterIDs = new List<Guid>();

                            for (int i = 0; i < FilterNames.Count; i++)
                            {
                                // Looked up by name through the layout and cast to MineLocation; a
                                // name that resolves to nothing adds no ID.
                                loc = (MineLocation)layout.FindLocation(FilterNames[i]);
                                if (loc != null)
                                    FilterIDs.Add(loc.ID);
                            }
                        }
                        break;
                    case FilterTypeEnum.Sections:
                        {
                            MineLayout layout = Instance.Layout;
                            List<MineSection> ls = null;

                            FilterIDs = new List<Guid>();

                            for (int i = 0; i < FilterNames.Count; i++)
                            {
                                // One name can resolve to several sections; every ID found is
                                // added, and a null result adds nothing.
                                ls = layout.FindSections(FilterNames[i]);

                                if (ls != null)
                                {
                                    for (int li = 0; li < ls.Count; li++)
                                        FilterIDs.Add(ls[li].ID);

                                }
                            }


                        }
                        break;
                }

            }

            /// <summary>
            /// StartFilterTime stays 0.0, so the filter applies from the start of the run.
            /// </summary>
            public DebugFilterInfo(FilterTypeEnum filterType)
            {
                FilterType = filterType;
            }
            /// <summary>
            /// The filter applies only from startDebugAtTime on; StartDebugLoggingTime on the list
            /// still gates everything before its own time.
            /// </summary>
            public DebugFilterInfo(FilterTypeEnum filterType, double startDebugAtTime)
            {
                FilterType = filterType;
                StartFilterTime = startDebugAtTime;
            }
            /// <summary>
            /// Method to add vehicle name 
            /// </summary>
            /// <param name="name"></param>
            public void AddVehicleFilterName(string name)
            {
                // The name list is created on first use.
                if (FilterNames == null)
                    FilterNames = new List<string>();
                FilterNames.Add(name);
            }
            /// <summary>
            /// Once a type is added, a filter without IDs no longer matches every vehicle;
            /// ShallDebugVehicle then matches by type instead.
            /// </summary>
            public void AddVehicleTypeFilter(MineVehicle.VehicleTypeEnum type)
            {
                if (VehicleTypeFilter == null)
                    VehicleTypeFilter = new List<MineVehicle.VehicleTypeEnum>();
                VehicleTypeFilter.Add(type);
            }
            /// <summary>
            /// Shares FilterNames with AddVehicleFilterName; whether the names are read as location
            /// or section names depends on FilterType when Init runs.
            /// </summary>
            public void AddLocationSectionFilter(string locName)
            {
                if (FilterNames == null)
                    FilterNames = new List<string>();
                FilterNames.Add(locName);
            }
        }

        /// <summary>
        /// Shared random distribution; Reset creates it on first use and reseeds it on later calls.
        /// </summary>
        public static SimCore.CDistribution GlobalDistribution = null;

        //When simulating a plant.
        public static bool ActivateNewDirectFlowFunctionality = false;

        /// <summary>
        /// Set by Initialize; until then both Start overloads and Pause return false.
        /// </summary>
        private static bool _initialized = false;
        /// <summary>
        /// Global filter list that debug printing consults through its Shall methods.
        /// </summary>
        public static DebugFilterList DebugFilters = new DebugFilterList();
        /// <summary>
        /// The simulator is a singleton.
        /// </summary>
        private static Simulator m_Instance = new Simulator();

        public static log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(Simulator));

        public enum StatisticCollectLevelEnum { None, Basic, Ext1 };
        /// <summary>
        /// Basic unless changed before the run.
        /// </summary>
        public static StatisticCollectLevelEnum StatisticCollectLevel = StatisticCollectLevelEnum.Basic;

        /// <summary>
        /// When this is 1, the first Start overload returns false after storing the dates, the ID
        /// and the cleared error, but before waiting for threads or changing state.
        /// </summary>
        public static int TestError = 0;
        #endregion events

        #region internal/public properties and variable
        /// <summary>
        /// Contains all vehicles created.
        /// </summary>
        private VehicleListProcess m_Vehicles = new VehicleListProcess();

        /// <summary>
        /// The id of the currently running simulation.
        /// </summary>
        public Guid SimulationID = Guid.Empty;

        /// <summary>
        /// Contains the start date of the simulation, i.e. the wall clock calendar/time
        /// </summary>
        private DateTime m_SimulationStartDate = DateTime.Now;
        /// <summary>
        /// Contains the end date of the simulation, i.e. the wall clock calendar/time
        /// </summary>
        private DateTime m_SimulationEndDate = DateTime.Now;

        /// <summary>
        /// Holds the development section processes started during the simulation.
        /// </summary>
        private ArrayList SectionProcessList = new ArrayList();

        /// <summary>
        /// An availability manager process. Controls vehicles' mechanical availabilities and general availabilities.
        /// </summary>
        public AvailabilityController AvailabilityManager = new AvailabilityController();

        /// <summary>
        /// Shift process. Controls vehicles' shift/break schedule.
        /// </summary>
        public ShiftController ShiftProcess = new ShiftController();

        /// <summary>
        /// Manages time dependent events that are processed from the simulation engine by user request. Used WaitTimeMulti rather
        /// than the older SimCore.CWaitTime because it uses binary heaps (i.e. gains performance).
        /// </summary>
        public SimCore.WaitTimeMulti GlobalWaitProcess = new WaitTimeMulti();
        /// <summary>
        /// A second wait-time process with the same life cycle as GlobalWaitProcess: it is reset in
        /// Reset, activated in StartAllSimulationProcesses and terminated in ExitSimulation.
        /// </summary>
        public SimCore.WaitTimeMulti GlobalCheckToAllowHalfLoadsProcess = new WaitTimeMulti();
        /// <summary>
        /// Manages generation of new work and work dispatch.
        /// </summary>
        public WorkList Works = new WorkList();
        #endregion internal/public properties and variable

        #region constructor and init
        /// <summary>
        /// Simulator constructor. Private (only one instance is needed).
        /// </summary>
        protected Simulator()
            : base(false)
        {
            // Names the thread that runs this process.
            ThreadName = "Simulator";
            SetName("Simulator");

            // The scheduler reports pause changes through this static callback; PausedChanged
            // turns them into the Paused or Running state via SetState.
            CProcess.PausedChangedCallback = PausedChanged;

            DebugFilterInfo df = null;
            df = new DebugFilterInfo(DebugFilterInfo.FilterTypeEnum.Vehicles, 43545600);

            df.AddVehicleFilterName("LHD-LH612-1");

            // Before this simulation time every DebugFilters check returns false.
            DebugFilters.StartDebugLoggingTime = 43545600;

        }
        #endregion constructor and init

        #region public methods

        #region init and startup
        /// <summary>
        /// Need to make sure that the scheduler is initialized
        /// </summary>
        public static void Initialize()
        {
            // The scheduler threads are set up first. Removing the handler before adding it keeps
            // repeated Initialize calls from registering ProcessFailed twice.
            CThread.Initialize();
            CThread.ErrorCallback -= Instance.ProcessFailed;
            CThread.ErrorCallback += Instance.ProcessFailed;
            _initialized = true;
        }

        /// <summary>
        /// A process threw: the run ends, reported as Error with the exception's message.
        /// </summary>
        private void ProcessFailed(Exception ex)
        {
            // A non-empty ErrorResult makes CallbackThread report Error with this text.
            ErrorResult = ex.Message;
            // The failing process is still the current one. With the ready queue emptied first, it
            // hands control to no other process when the teardown terminates it.
            CGlobal.ReadyQueue.Clear();
            // Unforced exit: the teardown runs unless the simulator is already Stopped or
            // ReadyForRestart.
            ExitSimulation();
        }
        #endregion init and startup

        /// <summary>
        /// Starts/resumes the simulation. The simulation may contain time limited or not.
        /// </summary>
        /// <param name="startSimDate"></param>
        /// <param name="endSimulationDate"></param>
        /// <param name="callback"></param>
        /// <param name="startDirectly"></param>
        /// <param name="simulationID"> </param>
        /// <returns></returns>
        public bool Start(DateTime startSimDate, DateTime endSimulationDate, SimulationDelegate callback, bool startDirectly, Guid simulationID)
        {
            // CallbackThread calls the callback at the end of every run without a null check.
            if (callback == null)
                throw new Exception("Callback method cannot be null!");

            // The setter throws while in run mode, pushes an earlier end date to one day past the
            // new start, and passes the start on to the scheduler.
            SimulationStartDate = startSimDate;
            // A simulate-until-finished run keeps the previous end date and ignores
            // endSimulationDate; the setter throws if the end is not after the start.
            if (!simulationSettings.SimulateUntilFinished)
                SimulationEndDate = endSimulationDate;

            SimulationID = simulationID;
            // Cleared so that a previous failure does not carry over into this run's result.
            ErrorResult = "";

            if (TestError == 1)
                return false;

            // Without Initialize the call returns false, although the dates and the ID have
            // already been stored.
            if (_initialized)
            {
                //Make sure all threads are terminated at connection lost.
                //i.e. removes idle threads above a max numberI
                if (!WaitForSimulation2Finish())
                {
                    SimCore.CThread.TerminateAll();
                }

                // The simulator process is terminated at the end of each run and must be revived
                // before it can be resumed.
                if (base.Terminated)
                    UnTerminate();

                SimulationCallback = callback;
                // Run marks a started but not yet running simulation; Body's PausedChanged(false)
                // later moves it to Running.
                SetState(SimulationStateEnum.Run, null);

                // Without startDirectly, the process waits for the parameterless Start to resume
                // it.
                if (startDirectly)
                    Resume();
                return true;
            }

            return false;
        }


        /// <summary>
        /// Start the simulation, if it has been initialized correclty.
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            if (_initialized)
            {
                // From Run, the simulator process is resumed for the first time; from Paused, the
                // scheduler itself is resumed. Any other state, or a missing Initialize, gives
                // false.
                if (State == SimulationStateEnum.Run ||
                    Instance.State == SimulationStateEnum.Paused)
                {
                    if (State == SimulationStateEnum.Paused)
                        Scheduler.scheduler().Resume();
                    else
                        Resume();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pause the simulation if it is running.
        /// </summary>
        /// <returns></returns>
        public bool Pause()
        {
            _logger.InfoFormat("Pause. Init:{0}; State:{1}; Scheduler running:{2}; Scheduler started:{3}",
                _initialized, State, Scheduler.simulationRunning(), Scheduler.SchedulerStarted);
            // State reports Paused when the stored state is Running but the scheduler is not
            // running, so a second Pause during a pending suspension does nothing.
            if (_initialized && State == SimulationStateEnum.Running)
            {
                _logger.InfoFormat("Calling suspend. ReadyQueue:{0}. Current process:{1}. Sim time:{2}",
                    CGlobal.ReadyQueue.Count, CProcess.Current, Instance.CurrentSimulationTime);

                // The scheduler then reports the pause through PausedChangedCallback, which sets
                // the Paused state.
                Scheduler.scheduler().Suspend();
                _logger.Info("Scheduler suspend completed!");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stop the simulation.
        /// </summary>
        /// <returns></returns>
        public bool Stop(bool abort)
        {
            // StopPending is acted on by the next real state change in SetState, which closes the
            // current report period and tears the run down. This test reads the raw state field,
            // not the State property.
            StopPending = true;
            if (state == SimulationStateEnum.Running)
            {
                // While running, the stop completes when the pause produces the Paused state
                // change.
                Pause();
            }
            else
            {
                // In any other state, the change to ReadyForRestart ends the run with a forced
                // teardown. If the state already is ReadyForRestart, nothing changes and
                // StopPending stays set for the next transition.
                SetState(SimulationStateEnum.ReadyForRestart, null);
            }
            return true;
        }

        /// <summary>
        /// Reset the whole simulation.
        /// </summary>
        public void Reset(long lcgSeed, long mgSeed)
        {
            // Refused in Run, Running and Paused.
            if (IsInRunMode)
                return;

            SimulationInitializedAtSimulationTime = 0.0;
            CurrentPeriod = 0;
            NextReportTime = 0;

            // Every random source is reseeded from the same two seeds, so two runs with equal
            // seeds draw the same numbers.
            ActivityCycleStatus.ResetChanceStream(lcgSeed, mgSeed);

            if (GlobalDistribution == null)
                GlobalDistribution = new CDistribution(mgSeed, lcgSeed);
            else
                GlobalDistribution.Reset(lcgSeed, mgSeed);

            CMTBF.ResetGlobal(lcgSeed, mgSeed);
            DistributionStatus.Reset(lcgSeed, mgSeed);

            // Without a start state, the next run begins at simulation time 0.
            SimulationStartState = null;

            Scheduler.scheduler().Reset();
            GlobalWaitProcess.reset();
            GlobalCheckToAllowHalfLoadsProcess.reset();
            if (LoadingTransportCollector != null)
                LoadingTransportCollector.Reset();

            Vehicles.Reset();
            if (ShiftProcess != null)
                ShiftProcess.Reset();
            if (AvailabilityManager != null)
                AvailabilityManager.Reset();
            if (StationControllerObject != null)
                StationControllerObject.Reset();
            if (ResourcePools != null)
                ResourcePools.reset();
            if (Layout != null)
                Layout.Reset();
            SectionProcessList.Clear();
            if (UpdateProcess != null)
                UpdateProcess.Reset();

            Works.Reset();

            // The resource pool processes are reset and the list is dropped;
            // StartAllSimulationProcesses builds new processes from ResourcePools.
            if (ResourceProcessList != null)
            {
                for (int i = 0; i < ResourceProcessList.Count; i++)
                {
                    ResourceProcessList[i].Reset();
                }
                ResourceProcessList = null;
            }

            // null clears the averages of every area; SetAreaCapacityForVehicle rebuilds them.
            ClearAverageMachinesForArea(null);

            SetState(SimulationStateEnum.ReadyForRestart, null);

            // Reset last, after the state has become ReadyForRestart.
            if (Instance.GlobalPauseAndContinueProcess != null)
                Instance.GlobalPauseAndContinueProcess.Reset();
        }

        /// <summary>
        /// Exist simulation possibly cleaning up memory etc.
        /// </summary>
        public void ExitSimulation()
        {
            ExitSimulation(false);
        }

        /// <summary>
        /// Used by GUI/other assoc. apps to register a 3D engine to the scheduler. The 3d engine
        /// will be updated at regular intervals in simulation time.
        /// </summary>
        /// <param name="engine"></param>
        /// <returns></returns>
        public bool Set3DEngine(I3DEngine engine)
        {
            // Engines can only be changed while not in run mode.
            if (IsInRunMode)
                return false;

            if (engine == null)
            {
                // null removes every registered engine by dropping the update process.
                UpdateProcess = null;
                return true;
            }

            // The first engine creates the update process; later engines are added to the same
            // process.
            if (UpdateProcess == null)
                UpdateProcess = new Update3DProcess(engine);
            else
                UpdateProcess.Add3DEngine(engine);

            return true;
        }

        /// <summary>
        /// Set the period between two updates in the 3D engine. Also enable/disable updates.
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="enabled"></param>
        public void Set3DEngineUpdates(double interval, bool enabled)
        {
            // Has no effect when no 3D engine is registered.
            if (UpdateProcess != null)
            {
                UpdateProcess.Enabled = enabled;
                UpdateProcess.UpdateInterval = interval;
            }
        }

        /// <summary>
        /// Method that return the suggested number of slave vehicles suggested for the current layout. Will use
        /// total average capacity and total load/dump time to make the suggestion.
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="alternative"></param>
        /// <param name="loadingTransport">Can be set to null if available number of crushers shall be calculated</param>
        /// <param name="fillFactor">Can be set to null if available number of crushers shall be calculated</param>
        /// <param name="rock">Can be set to null if available number of crushers shall be calculated</param>
        /// <returns></returns>
        public int GetSlaveVehicleNeeds(MineLocation loc, int alternative, ActivityStatus loadingTransport, int[] fillFactor, RockInfo rock)
        {
            // Uses the given activity, or the location's own loading and transport activity when
            // none is given.
            ActivityStatus ls = loadingTransport;

            if (ls == null)
                ls = loc.ActivityCycleStatus.LoadingAndTransportActivity;

            BaseLocation transportLoc = null;
            MineSection transportRoad = null;
            if (ls != null)
            {
                // A route between the location and the transport destination is looked up in the
                // layout, or created there.
                transportLoc = ls.GetTransportLoc();
                if (transportLoc != null)
                    transportRoad = Layout.FindWithCreateRouteBetween(loc, transportLoc, true);
            }

            if (ls != null && transportRoad != null)
            {
                TruckVehicleProcess truck = null;
                ContinuousMinerVehicleProcess cm = null;
                LoaderVehicleProcess loader = null;

                // Area averages come from SetAreaCapacityForVehicle; without an average truck for
                // the area, the need is 0.
                if (AverageLoaderPerArea.ContainsKey(loc.Area))
                    loader = AverageLoaderPerArea[loc.Area];
                if (AverageTruckPerArea.ContainsKey(loc.Area))
                    truck = AverageTruckPerArea[loc.Area];
                if (AverageContinuousMinerPerArea.ContainsKey(loc.Area))
                    cm = AverageContinuousMinerPerArea[loc.Area];

                if (truck == null)
                    return 0;

                RockInfo transportRock = ls.LTStatus.CurrentTransportRock;

                if (transportRoad != null)
                {//transport work
                    int needCalc = 0;
                    if (transportLoc != null)
                    {
                        // The loader wins when both exist, since CalculateSlaveVehiclesNeeded
                        // throws if both are given.
                        if (loader != null && cm != null)
                            //Can't be set at the same time
                            cm = null;

                        needCalc = CalculateSlaveVehiclesNeeded(loc, ls, loader, cm, truck, alternative, fillFactor);

                        // Capped by the activity's maximum: a calculated 7 with
                        // MaximumTrucksToAssign 5 gives 5.
                        if (ls.MaximumTrucksToAssign < needCalc)
                            needCalc = ls.MaximumTrucksToAssign;

                        return needCalc;
                    }
                    return 0;
                }
                return 0;
            }
            else if (ls != null)//transport
            {
                // An activity without a transport location or route gets the global truck maximum,
                // but at least 2: a setting of 0 or 1 gives 2.
                return Math.Max(2, Instance.Settings.TruckSettings.MaximumTrucksToAssign);
            }
            else
            {//crusher or haulport division
                // With no loading and transport activity, the need is 0.
                return 0;
            }
        }

        /// <summary>
        /// Checks if the simulation has ended. I.e. if the simulation shall be exited.
        /// </summary>
        /// <returns></returns>
        public bool CheckIfFinished()
        {
            // Only simulate-until-finished runs can finish early; all others return false here and
            // end at the end date.
            if (simulationSettings.SimulateUntilFinished)
            {
                MineLayout l = Instance.Layout;
                if (l.AllSectionsDone && l.AllObjectsDone)
                {
                    // When called from another process, the simulator is woken at the next
                    // simulated midnight. Example: at 15:00 the time of day is 54000 s, so it is
                    // reactivated 32400 s later; at exactly 00:00 a full day is added. When Body
                    // itself calls, no reactivation is done.
                    if (Instance != CProcess.Current)
                    {
                        DateTime endTime = Instance.CurrentSimulationDate;
                        double diff = 86400.0 - endTime.TimeOfDay.TotalSeconds;

                        Instance.ReActivateAt(Instance.CurrentSimulationTime + diff);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears all average machines constructed for areas, i.e. after a simulation restart.
        /// If areas is null then the whole list is cleared, else only the areas given in the array.
        /// </summary>
        /// <param name="areas"></param>
        public void ClearAverageMachinesForArea(int[] areas)
        {
            // null clears all three tables; otherwise only the listed areas are cleared, and areas
            // without entries are ignored.
            if (areas == null)
            {
                AverageLoaderPerArea.Clear();
                AverageTruckPerArea.Clear();
                AverageContinuousMinerPerArea.Clear();
            }
            else
            {
                for (int i = 0; i < areas.Length; i++)
                {
                    if (AverageLoaderPerArea.ContainsKey(areas[i]))
                        AverageLoaderPerArea.Remove(areas[i]);
                    if (AverageTruckPerArea.ContainsKey(areas[i]))
                        AverageTruckPerArea.Remove(areas[i]);
                    if (AverageContinuousMinerPerArea.ContainsKey(areas[i]))
                        AverageContinuousMinerPerArea.Remove(areas[i]);
                }
            }
        }
        /// <summary>
        /// Used to return the average truck capacity for the area. It returns 0L if no average calculation exist.
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public long GetAverageTruckCapacity(int area)
        {
            // The integer mean tramming capacity built by SetAreaCapacityForVehicle.
            if (AverageTruckPerArea.ContainsKey(area))
                return AverageTruckPerArea[area].TrammingCapacity;

            return 0L;
        }
        /// <summary>
        /// Used to return the average loader capacity for the area. It returns 0L if no average calculation exist.
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public long GetAverageLoaderCapacity(int area)
        {
            if (AverageLoaderPerArea.ContainsKey(area))
                return AverageLoaderPerArea[area].TrammingCapacity;

            return 0L;
        }
        /// <summary>
        /// Used to return the maximum drill length for an area. It returns 0.0 if no drill rig for the area exist.
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public double GetMaximumDrillLength(int area)
        {
            // The largest main advance length among the drill rigs registered for the area.
            if (MaximumDrillLengthPerArea.ContainsKey(area))
                return MaximumDrillLengthPerArea[area];
            return 0.0;
        }


        /// <summary>
        /// For each area, rebuilds the average process of the vehicle's type from all vehicles of
        /// that type able to do loading and transport there; for a drill rig, it raises the area's
        /// maximum drill length instead. A changed average truck capacity in any area makes the
        /// layout recalculate truck needs once at the end.
        /// </summary>
        public void SetAreaCapacityForVehicle(int[] areas, MineVehicleProcess vehicle)
        {
            // null means every area of the layout.
            if (areas == null)
                areas = Instance.Layout.GetAllAreas().ToArray();

            LoaderVehicleProcess loader = null;
            TruckVehicleProcess truck = null;
            ContinuousMinerVehicleProcess cm = null;
            DistributionInfo dist, dumpTimes = null, loadCapacities = null;
            int cap = 0;
            int previousCap = 0;
            ActivityStatus ls;
            WorkLocationInfo loc;
            int i;


            LoadingBayLocationData ld = new LoadingBayLocationData();
            // One dummy loading bay, relabelled with each area in turn, is used to ask each
            // vehicle whether it could do loading and transport in that area.
            MineLocation lbLoc = new MineLocation(BaseLocation.LocationTypeEnum.LoadingBay, ld, false);

            int count;
            bool capacityChanged = false;
            for (i = 0; i < areas.Length; i++)
            {
                // Old averages are removed so they can be rebuilt, and the truck's old capacity is
                // kept to detect a change. Any type other than these four returns at the first
                // area without changing anything.
                switch (vehicle.TheVehicle.Type)
                {
                    case MineVehicle.VehicleTypeEnum.Drillrig:
                        // The maximum only grows: 4.0 then 5.0 stores 5.0, while 5.0 then 4.0
                        // keeps 5.0.
                        if (!MaximumDrillLengthPerArea.ContainsKey(areas[i]))
                            MaximumDrillLengthPerArea.Add(areas[i], ((DrillrigVehicle)vehicle.TheVehicle).AdvanceLength.MainValue);
                        else
                        {
                            if (MaximumDrillLengthPerArea[areas[i]] < ((DrillrigVehicle)vehicle.TheVehicle).AdvanceLength.MainValue)
                                MaximumDrillLengthPerArea[areas[i]] = ((DrillrigVehicle)vehicle.TheVehicle).AdvanceLength.MainValue;
                        }
                        break;
                    case MineVehicle.VehicleTypeEnum.Loader:
                        if (AverageLoaderPerArea.ContainsKey(areas[i]))
                            AverageLoaderPerArea.Remove(areas[i]);
                        break;
                    case MineVehicle.VehicleTypeEnum.Truck:
                        if (AverageTruckPerArea.ContainsKey(areas[i]))
                        {
                            previousCap = AverageTruckPerArea[areas[i]].TrammingCapacity;
                            AverageTruckPerArea.Remove(areas[i]);
                        }
                        break;
                    case MineVehicle.VehicleTypeEnum.ContinuousMiner:
                        if (AverageContinuousMinerPerArea.ContainsKey(areas[i]))
                            AverageContinuousMinerPerArea.Remove(areas[i]);
                        break;
                    default:
                        return;
                }

                switch (vehicle.TheVehicle.Type)
                {
                    case MineVehicle.VehicleTypeEnum.Loader:
                    case MineVehicle.VehicleTypeEnum.Truck:
                    case MineVehicle.VehicleTypeEnum.ContinuousMiner:
                        break;
                    default:
                        // Drill rigs are done once the maximum is updated.
                        continue;
                }

                loader = null;
                truck = null;
                cm = null;
                dist = null;
                dumpTimes = null;
                loadCapacities = null;
                // A fresh activity status and location info are built per area for the possibility
                // check.
                ls = new ActivityStatus(null, new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty), LoadingTransportLockModeEnum.Traditional);
                loc = new WorkLocationInfo(lbLoc, ls);
                cap = 0;
                count = 0;
                MineVehicleProcess veh = null;
                ((LocationData)ld).Area = areas[i];
                lbLoc.Area = areas[i];

                // Every vehicle of the same type that passes the check counts; the vehicle passed
                // in is included only if it passes too.
                for (int vi = 0; vi < Instance.Vehicles.Count; vi++)
                {
                    veh = Instance.Vehicles[vi];
                    if (veh.TheVehicle.Type == vehicle.TheVehicle.Type &&
                        veh.CanVehicleWorkAtLocation(loc, ActivityTypeEnum.LoadingTransport, loc.Production, true) == WorkPossibilityEnum.Ok)
                    {
                        switch (vehicle.TheVehicle.Type)
                        {
                            case MineVehicle.VehicleTypeEnum.Loader:
                                // Tramming capacities are summed, and the values of the LoadTimes
                                // and DumpTimes2Truck distributions stored under Guid.Empty are
                                // summed element by element. Each sum takes the distribution type
                                // of the first vehicle that has such a distribution.
                                cap += ((LoaderVehicleProcess)veh).TrammingCapacity;
                                dist = ((LoaderVehicle)veh.TheVehicle).LoadTimes.GetDistribution(Guid.Empty);
                                if (dist != null)
                                {
                                    if (loadCapacities == null)
                                        loadCapacities = new DistributionInfo(dist.DistributionType);

                                    for (int j = 0; j < dist.NumberOfValues; j++)
                                    {
                                        loadCapacities.ValueList[j] += dist.ValueList[j];
                                    }
                                }

                                dist = ((LoaderVehicle)veh.TheVehicle).DumpTimes2Truck.GetDistribution(Guid.Empty);
                                if (dist != null)
                                {
                                    if (dumpTimes == null)
                                        dumpTimes = new DistributionInfo(dist.DistributionType);

                                    for (int j = 0; j < dist.NumberOfValues; j++)
                                    {
                                        dumpTimes.ValueList[j] += dist.ValueList[j];
                                    }
                                }
                                count++;
                                break;
                            // Trucks sum their tramming capacity and the values of DumpTimes.
                            case MineVehicle.VehicleTypeEnum.Truck:
                                cap += ((TruckVehicleProcess)veh).TrammingCapacity;
                                dist = ((TruckVehicle)veh.TheVehicle).DumpTimes.GetDistribution(Guid.Empty);
                                if (dist != null)
                                {
                                    if (dumpTimes == null)
                                        dumpTimes = new DistributionInfo(dist.DistributionType);

                                    for (int j = 0; j < dist.NumberOfValues; j++)
                                    {
                                        dumpTimes.ValueList[j] += dist.ValueList[j];
                                    }
                                }
                                count++;
                                break;
                            // Continuous miners contribute only LoadActivitySpeed values, and no
                            // capacity.
                            case MineVehicle.VehicleTypeEnum.ContinuousMiner:
                                dist = ((ContinuousMinerVehicle)veh.TheVehicle).LoadActivitySpeed.GetDistribution(Guid.Empty);
                                if (dist != null)
                                {
                                    if (loadCapacities == null)
                                        loadCapacities = new DistributionInfo(dist.DistributionType);

                                    for (int j = 0; j < dist.NumberOfValues; j++)
                                    {
                                        loadCapacities.ValueList[j] += dist.ValueList[j];
                                    }
                                }
                                count++;
                                break;
                            default:
                                throw new Exception("Vehicle type not supported in SetAverageVehicleCapacityForArea!");
                        }
                    }
                }

                switch (vehicle.TheVehicle.Type)
                {
                    case MineVehicle.VehicleTypeEnum.Loader:
                        // With no capable vehicle, no average is stored and the area stays without
                        // one.
                        if (count > 0)
                        {
                            loader = new LoaderVehicleProcess(false, new LoaderVehicle(false, Guid.Empty) { Name = "lhd" });
                            LoaderVehicle lv = (LoaderVehicle)loader.TheVehicle;
                            // Integer mean: capacities 10000 and 15001 give 25001 / 2 = 12500. The
                            // summed distribution values are divided by count as well, and count
                            // includes vehicles that had no distribution.
                            lv.TrammingCapacity = (cap / count);
                            if (loadCapacities != null)
                            {
                                for (int j = 0; j < loadCapacities.NumberOfValues; j++)
                                {
                                    loadCapacities.ValueList[j] = loadCapacities.ValueList[j] / count;
                                }
                                lv.LoadTimes.Add(loadCapacities);
                            }
                            if (dumpTimes != null)
                            {
                                for (int j = 0; j < dumpTimes.NumberOfValues; j++)
                                {
                                    dumpTimes.ValueList[j] = dumpTimes.ValueList[j] / count;
                                }
                                lv.DumpTimes2Truck.Add(dumpTimes);
                            }
                            AverageLoaderPerArea.Add(areas[i], loader);
                        }
                        break;
                    case MineVehicle.VehicleTypeEnum.Truck:
                        if (count > 0)
                        {
                            truck = new TruckVehicleProcess(false, new TruckVehicle(false, Guid.Empty) { Name = "truck" });
                            TruckVehicle tv = (TruckVehicle)truck.TheVehicle;
                            tv.TrammingCapacity = (cap / count);
                            if (dumpTimes != null)
                            {
                                for (int j = 0; j < dumpTimes.NumberOfValues; j++)
                                {
                                    dumpTimes.ValueList[j] = dumpTimes.ValueList[j] / count;
                                }
                                tv.DumpTimes.Add(dumpTimes);
                            }
                            // lbLoc.Area equals areas[i] at this point.
                            AverageTruckPerArea.Add(lbLoc.Area, truck);

                            // Example: a previous average of 12000 and a new average of 12500 set
                            // the flag.
                            if (previousCap != truck.TrammingCapacity)
                                capacityChanged = true;
                        }
                        break;
                    case MineVehicle.VehicleTypeEnum.ContinuousMiner:

                        if (count > 0)
                        {
                            cm = new ContinuousMinerVehicleProcess(false, new ContinuousMinerVehicle(false, Guid.Empty) { Name = "cm" });
                            ContinuousMinerVehicle cmv = (ContinuousMinerVehicle)cm.TheVehicle;
                            if (loadCapacities != null)
                            {
                                for (int j = 0; j < loadCapacities.NumberOfValues; j++)
                                {
                                    loadCapacities.ValueList[j] = loadCapacities.ValueList[j] / count;
                                }
                                if (cmv.LoadActivitySpeed == null)
                                    cmv.LoadActivitySpeed = new DistributionInfoList();
                                cmv.LoadActivitySpeed.Add(loadCapacities);
                            }
                            AverageContinuousMinerPerArea.Add(lbLoc.Area, cm);
                        }
                        break;
                    default:
                        break;
                }
            }

            // One recalculation after all areas, rather than one per area.
            if (capacityChanged)
                Instance.Layout.RecalculateSlaveVehicleNeedsForLoadingAndTransport();
        }
        /// <summary>
        /// Set a logging callback; sets the logging to active.
        /// </summary>
        /// <param name="callback">Pass null if logging shall be disabled and no callback shall be used.</param>
        /// <param name="intervals">Intervals in simulation seconds.</param>
        /// <returns></returns>
        public bool SetLogging(SimulatorLogProcess.LogCallbackDelegate callback, List<LogInfo> intervals)
        {
            // Logging can only be changed outside run mode.
            if (IsInRunMode)
                return false;

            if (callback == null)
            {//Disable logging
                LogProcess = null;
                DoesLoggingExist = false;
            }
            else
            {
                // The log process is created here and activated in StartAllSimulationProcesses.
                // ExitSimulation terminates it without dropping it, so it is revived on the next
                // run.
                LogProcess = new SimulatorLogProcess(callback, intervals);
                DoesLoggingExist = true;
            }
            return true;
        }

        public void ClearAll()
        {
            // Clears the layout's contents and the vehicle list; settings and other components are
            // left as they are.
            MineLayout l = Instance.Layout;
            if (l != null)
                l.ClearAll();

            Vehicles.Clear();
        }

        public bool IsDestinationMineAreaValid(int sourceMineArea, int destMineArea, LoadingTransportInfo ltInfo)
        {

            // With no loading info, or with the Default option, every destination area is
            // accepted.
            if (ltInfo == null ||
                ltInfo.DestinationSearchOption == DestinationAreaLoadingSearchOptionEnum.Default)
                return true;

            if (ltInfo.DestinationSearchOption == DestinationAreaLoadingSearchOptionEnum.CurrentOnly)
            {
                // CurrentOnly accepts only the source area.
                return destMineArea == sourceMineArea;
            }
            else if (ltInfo.DestinationSearchOption == DestinationAreaLoadingSearchOptionEnum.CurrentAndSelected)
            {
                // CurrentAndSelected with a null list accepts every area; otherwise only listed
                // areas pass, and the source area passes only if it is listed.
                return ltInfo.DestinationMineAreas == null ||
                    ltInfo.DestinationMineAreas.Contains(destMineArea);
            }

            // Any other option accepts the destination.
            return true;
        }

        private void InitializeAllLocationsToPlugin()
        {
            Dictionary<DevelopmentSectionData, List<Guid>> sections;

            // Runs only in plugin work mode.
            if (Settings.WorkModeInfo.IsFromPlugin)
            {
                // Enabled headings, each mapped to the IDs it depends on.
                sections = Layout.GetAllEnabledHeadingsAndDependencies(false);
                if (sections != null)
                {
                    foreach (KeyValuePair<DevelopmentSectionData, List<Guid>> de in sections)
                    {
                        // Only headings whose OriginalName is longer than four characters and
                        // starts with "LV" are handed to the plugin, together with their
                        // dependency IDs.
                        if (de.Key.OriginalName.Length > 4 && de.Key.OriginalName.StartsWith("LV"))
                            WorkManagerPlugin.InitializeLocation(de.Key, de.Value);
                    }
                }
                // Called after all headings have been initialized.
                WorkManagerPlugin.ProcessLostDependencies();
            }
        }

        internal static void SendEventToUser(MessageTypeEnum eventType, string message)
        {
            // With no handler attached, the message is dropped.
            if (Simulator.SimulationMessageEvent != null)
                SimulationMessageEvent(Instance.SimulationID, Instance.CurrentSimulationTime,
                                       eventType, message);
        }
        #endregion public methods

        /// <summary>
        /// Start up all the simulation processes.
        /// </summary>
        /// <param name="locList">All active mine locations will be returned in this list.</param>
        /// <param name="secList">All sections that should be processed will be returned in this list.</param>
        private void StartAllSimulationProcesses(
            out List<BaseLocation> locList, out List<MineSection> secList)
        {
            // locList stays null when there is no layout.
            locList = null;
            secList = null;

            // A restored start state moves the global clock to its time and marks that time as the
            // run's start for IsSimulationTimeAtStartTime.
            if (SimulationStartState != null)
            {
                CGlobal.SimulatedTime = SimulationStartState.CurrentSimulationTime;
                SimulationInitializedAtSimulationTime = CGlobal.SimulatedTime;
            }

            // Created once and reused in later runs.
            if (DayStatisticsProcess == null)
                DayStatisticsProcess = new DayStatistics();

            // Processes terminated by the previous ExitSimulation are revived before activation;
            // the same pattern repeats for each process below.
            if (DayStatisticsProcess.Terminated)
            {
                DayStatisticsProcess.UnTerminate();
            }
            DayStatisticsProcess.Activate();
            if (ShiftProcess.Terminated)
                ShiftProcess.UnTerminate();
            ShiftProcess.Activate();
            if (AvailabilityManager.Terminated)
                AvailabilityManager.UnTerminate();
            AvailabilityManager.Activate();

            if (GlobalWaitProcess.Terminated)
                GlobalWaitProcess.UnTerminate();
            GlobalWaitProcess.Activate();

            if (GlobalCheckToAllowHalfLoadsProcess.Terminated)
                GlobalCheckToAllowHalfLoadsProcess.UnTerminate();
            GlobalCheckToAllowHalfLoadsProcess.Activate();

            if (Works.Terminated)
                Works.UnTerminate();
            Works.Activate();
            // The work list takes its per-area concurrency limit from the general settings on each
            // run.
            Works.MaximumConcurrentHeadingsPerArea =
                GeneralSettings.MaximumConcurrentActivityCyclesPerArea;

            // A new truck manager is created on every run and started rather than activated.
            TruckManager = new VehicleManager();
            TruckManager.Start();

            int i;
            if (ControllerObjects != null)
            {
                // Each controller object must be a CProcess, since it is cast to one for
                // activation.
                for (i = 0; i < ControllerObjects.Count; i++)
                {
                    if (((CProcess)ControllerObjects[i]).Terminated)
                        ((CProcess)ControllerObjects[i]).UnTerminate();
                    ((CProcess)ControllerObjects[i]).Activate();
                }
            }

            ResourceProcessList = null;
            ResourcePoolProcess resourceProc;
            // Pool processes are built fresh on each run.
            if (ResourcePools != null)
            {
                ResourceProcessList = new List<ResourcePoolProcess>();
                resourceProc = null;

                for (i = 0; i < ResourcePools.Count; i++)
                {
                    resourceProc = new ResourcePoolProcess(ResourcePools[i]);
                    ResourceProcessList.Add(resourceProc);

                    if (resourceProc.Terminated)
                        resourceProc.UnTerminate();

                    resourceProc.Activate();
                }

                // Each pool process receives the complete list, so this second pass needs every
                // process to exist first.
                for (i = 0; i < ResourceProcessList.Count; i++)
                {
                    ResourceProcessList[i].SetExtraPoolProcess(ResourceProcessList);
                }
            }

            // A new station controller is created on each run. Loading bays are registered with it
            // and are not activated as processes of their own.
            StationControllerObject = new StationController();
            StationControllerObject.Activate();
            MineLayout l = Instance.Layout;
            if (l != null)
            {
                locList = l.GetAllStations();
                for (i = 0; i < locList.Count; i++)
                {
                    // Haulage ports are not activated; they only get their availability from the
                    // layout.
                    if (locList[i].Type != BaseLocation.LocationTypeEnum.HP)
                    {
                        if (locList[i].Type == BaseLocation.LocationTypeEnum.LoadingBay)
                        {
                            ((MineLocation)locList[i]).TheController = StationControllerObject;
                            StationControllerObject.AddLocation((LoadingBayLocation)locList[i]);
                        }
                        else
                        {
                            if (locList[i].Terminated)
                                locList[i].UnTerminate();

                            locList[i].Activate();
                        }
                    }
                    else
                    {
                        locList[i].AvailableInLayout = Instance.Layout.CanLocationBeAvailable(locList[i]);
                    }
                }

                // The layout is initialized after all stations have been set up.
                l.Initialize();

            }

            for (i = 0; i < Vehicles.Count; i++)
            {
                if (Vehicles[i].Terminated)
                    Vehicles[i].UnTerminate();

                Vehicles[i].Activate();

                // Drill rigs update the maximum drill length for their allowed areas; loader,
                // truck and continuous miner averages are not built here.
                if (Vehicles[i].TheVehicle.Type == MineVehicle.VehicleTypeEnum.Drillrig)
                {
                    SetAreaCapacityForVehicle(Vehicles[i].TheVehicle.AllowedMineAreas, Vehicles[i]);
                }
            }

            //Add all development sections
            if (Settings.CollectSpentTimeStatisticsPerSection)
            {
                secList = l.GetAllSectionsWithoutRoute();
            }
            else
            {
                secList = l.FindSections(MineSection.SectionTypeEnum.Development);
                secList = l.FindSections(MineSection.SectionTypeEnum.Shaft, secList);
            }

            DevelopmentSectionProcess proc = null;

            List<DevelopmentSectionData> waitDevSections = new List<DevelopmentSectionData>();
            for (i = 0; secList != null && i < secList.Count; i++)
            {
                // Route sections are skipped before the cast. Sections that must wait before
                // starting are gathered into one shared DevelopmentSectionProcess.
                if (secList[i].Type != MineSection.SectionTypeEnum.Route && ((DevelopmentSectionData)secList[i]).MustWaitUntilStart())
                {
                    waitDevSections.Add((DevelopmentSectionData)secList[i]);
                }
            }

            if (waitDevSections.Count > 0)
            {
                proc = new DevelopmentSectionProcess(waitDevSections);
                SectionProcessList.Add(proc);
                proc.Activate();
            }

            l.CheckSectionsForPlannedNonAvailablePeriods();

            // The update process receives every non-development MineLocation, every non-route
            // section and every vehicle.
            if (UpdateProcess != null)
            {
                if (UpdateProcess.Terminated)
                    UpdateProcess.UnTerminate();

                UpdateProcess.Activate();

                if (locList != null)
                {//Add all active locations
                    for (i = 0; i < locList.Count; i++)
                    {
                        if (!(locList[i] is DevelopmentLocation) &&
                            locList[i] is MineLocation)
                            UpdateProcess.AddObject((MineLocation)locList[i]);
                    }
                }

                if (secList != null)
                {
                    for (i = 0; i < secList.Count; i++)
                    {
                        if (secList[i].Type != MineSection.SectionTypeEnum.Route)
                            UpdateProcess.AddObject((DevelopmentSectionData)secList[i]);
                    }
                }

                for (i = 0; i < Vehicles.Count; i++)
                {
                    UpdateProcess.AddObject(Vehicles[i]);
                }
            }

            if (LogProcess != null)
            {
                if (LogProcess.Terminated)
                    LogProcess.UnTerminate();
                LogProcess.Activate();
            }


            // The collector is revived and activated whenever it exists.
            if (LoadingTransportCollector != null)
            {
                LoadingTransportCollector.UnTerminate();
                LoadingTransportCollector.Activate();
            }

            // Both pause-and-continue processes are created once and reused.
            if (SimulatorPauseAndContinue == null)
            {
                SimulatorPauseAndContinue = new SimulationPauseAndContinueProcess();
            }

            if (SimulatorPauseAndContinue.Terminated)
                SimulatorPauseAndContinue.UnTerminate();
            SimulatorPauseAndContinue.Activate();

            if (GlobalPauseAndContinueProcess == null)
            {
                GlobalPauseAndContinueProcess = new WaitPauseAndContinueProcess();
            }

            if (GlobalPauseAndContinueProcess.Terminated)
                GlobalPauseAndContinueProcess.UnTerminate();
            GlobalPauseAndContinueProcess.Activate();

            if (AreaAvailability != null)
            {
                if (AreaAvailability.Terminated)
                    AreaAvailability.UnTerminate();
                AreaAvailability.Activate();
            }
        }

        /// <summary>
        /// Add a vehicle to the vehicle library, i.e. make it possible to create instansiate a MineVehicleProcess based
        /// on this vehicle.
        /// </summary>
        /// <param name="veh"></param>
        private void AddVehicle(MineVehicleProcess veh)
        {
            // Vehicles can only be added outside run mode.
            if (IsInRunMode)
                throw new Exception("A new vehicle cannot be added! Simulation has started!");

            if (veh == null)
                throw new Exception("A new vehicle cannot be null! Invalid value!");

            Vehicles.Add(veh);
        }

        /// <summary>
        /// Orders two WaitInfo entries by ascending WaitTime. The difference is truncated toward
        /// zero, so 5.7 against 5.2 yields 0 and the two compare as equal.
        /// </summary>
        private static int CompareWaitInfoList(ActivityWaitStatus.WaitInfo wi1, ActivityWaitStatus.WaitInfo wi2)
        {
            return (int)(wi1.WaitTime - wi2.WaitTime);
        }

        /// <summary>
        /// The simulator's own process: starts all processes, hands the headings to the work
        /// manager plug-in and waits until the end date or, when simulating until finished, until
        /// all work is done (checked at each midnight). Until the end date it closes each report
        /// period at its end and pauses there when PauseAtNextReportInterval is set. The callback
        /// thread reports the result once this thread has ended.
        /// </summary>
        public override void Body()
        {
            List<BaseLocation> locList;
            List<MineSection> secList;
            // Recorded so that CallbackThread can join the thread running Body.
            ThisThread = Thread.CurrentThread;
            // The callback thread blocks until this thread ends, then reports the result.
            new Thread(CallbackThread).Start();
            Scheduler.scheduler().Resume();
            // The scheduler's pause flag was never set before the first start, so its callback stays silent.
            PausedChanged(false);
            // The first period's figures are stored under period 0.
            CurrentPeriod = 0;
            StartAllSimulationProcesses(out locList, out secList);
            // The plugin receives the headings only after every process is active.
            InitializeAllLocationsToPlugin();
            if (simulationSettings.SimulateUntilFinished)
            {
                // Each check sets AllDone, and each pass waits until the next midnight. Example:
                // at 06:00 the hold is 64800 s.
                while (!(AllDone = CheckIfFinished()))
                    Hold(86400.0 - CurrentSimulationDate.TimeOfDay.TotalSeconds);
            }
            else
            {
                // A period is closed at its end before the processes then due (a batch due then is the next period's; the detailed
                // statistics' intervals come first by their priority); the run's end closes the last.
                for (DateTime report = DateUtil.AdvanceDateOnePeriod(SimulationStartDate, Settings.ReportPeriod); report < SimulationEndDate; report = DateUtil.AdvanceDateOnePeriod(report, Settings.ReportPeriod))
                {
                    // NextReportTime holds the period end in seconds from the start. Example: with
                    // one-day periods starting at 00:00, the first hold ends at 86400 s.
                    Hold((NextReportTime = (report - SimulationStartDate).TotalSeconds) - CurrentSimulationTime);
                    CloseReportPeriod();
                    if (PauseAtNextReportInterval)
                    {
                        // The run waits here, at the period's end, until it is started again.
                        PauseAtNextReportInterval = false;
                        Pause();
                        Hold(0);
                    }
                }
                // The final hold reaches the end date; the last period is then closed after the
                // loop.
                Hold((SimulationEndDate - SimulationStartDate).TotalSeconds - CurrentSimulationTime);
            }
            // The run's last report period ends with it, while the clock still reads the run's end (the teardown
            // below sets it back to 0).
            CloseReportPeriod();
            // Terminates every process, this one included, which ends the thread that
            // CallbackThread waits for.
            ExitSimulation();
        }

        /// <summary>
        /// Closes the current report period: the locations, sections, layout (its blasts) and vehicles
        /// put their figures of it under CurrentPeriod, and the next period begins.
        /// </summary>
        public void CloseReportPeriod()
        {
            // Stations that are not a MineLocation are skipped.
            foreach (BaseLocation loc in Layout.GetAllStations())
                (loc as MineLocation)?.CollectStatistics();
            foreach (MineSection section in Layout.GetAllSectionsWithoutRoute())
                section.CollectStatistics();
            // The layout starts its new statistics period after locations and sections have
            // collected theirs, and before the vehicles do.
            Layout.NewStatisticsPeriod();
            foreach (MineVehicleProcess vehicle in Vehicles)
                vehicle.CollectStatistics();
            // Incremented last, so every figure collected above is stored under the period just
            // closed.
            CurrentPeriod++;
        }

        private bool WaitForSimulation2Finish()
        {
            int count = 0;
            // Polls up to 20 times with 50 ms sleeps, about one second in all.
            while (count < 20 && CThread.RunningThreads > 0)
            {
                Thread.Sleep(50);
                count++;
            }

            // On time-out, the threads are listed and terminated, and false is returned.
            if (count == 20)
            {//connection lost. Make sure all idle threads are dead.
                CThread.printAll();
                CThread.TerminateAll();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on its own thread, started by Body.
        /// </summary>
        private void CallbackThread()
        {
            Console.WriteLine("Ska joina");
            // Blocks until the simulator thread has ended.
            ThisThread.Join();
            Console.WriteLine("Has joined!");

            // The ID is cleared before the callback, which gets it as an argument: a run the
            // callback starts keeps its own ID.
            Guid simulationID = SimulationID;
            SimulationID = Guid.Empty;

            // A failed process, or a simulate-until-finished run that did not finish everything,
            // is reported as an error.
            if (ErrorResult.Length > 0 || simulationSettings.SimulateUntilFinished && !AllDone)
                SimulationCallback(SimulationFinishStateEnum.Error, simulationID, ErrorResult);
            else
                SimulationCallback(SimulationFinishStateEnum.Ok, simulationID, null);
        }
        /// <summary>
        /// Set the new state of the Simulator, i.e. running, paused, restarted or stopped.
        /// </summary>
        /// <param name="newState"></param>
        private void SetState(SimulationStateEnum newState, string message)
        {
            // Transitions are logged only with the BasicInfo debug bit set.
            if (DebugLevel != DebugLevelEnum.None && (DebugLevel & DebugLevelEnum.BasicInfo) != 0)
            {
                _logger.InfoFormat("Simulator entering new state:{0} at sim time {2}. Current state:{1}", newState, state, Instance.CurrentSimulationTime);
            }

            // An unchanged state is a no-op: no event is raised and a pending stop is not handled.
            if (state != newState)
            {
                state = newState;

                // Trace for a Stop while running: Pause suspends the scheduler, and
                // PausedChanged(true) reaches here with Paused. The period is then closed, and
                // ExitSimulation() tears down and calls SetState(ReadyForRestart), which raises
                // that event; the return below then skips the Paused event.
                if (StopPending)
                {
                    StopPending = false;
                    // A stopped run's last report period ends where it stopped, as Body closes it at the run's end.
                    if (CurrentSimulationTime > 0)
                        CloseReportPeriod();
                    // A stop from a non-running state arrives here as ReadyForRestart or Stopped
                    // and gets the forced teardown, which ends the simulator without scheduling
                    // another process.
                    if (newState == SimulationStateEnum.ReadyForRestart || newState == SimulationStateEnum.Stopped)
                    {
                        ExitSimulation(true);
                    }
                    else
                    {
                        ExitSimulation();
                    }

                    // After a stop, only ReadyForRestart or Stopped is announced.
                    if (newState != SimulationStateEnum.ReadyForRestart && newState != SimulationStateEnum.Stopped)
                        return;
                }

                if (SimulationStateChangedEvent != null)
                    SimulationStateChangedEvent(state, SimulationID, message);
            }
        }
        /// <summary>
        /// The scheduler changed the paused state.
        /// </summary>
        /// <param name="paused"></param>
        private void PausedChanged(bool paused)
        {
            // true gives Paused and false gives Running.
            SetState(paused ? SimulationStateEnum.Paused : SimulationStateEnum.Running, null);
        }
        /// <summary>
        /// Calculates the needed number of trucks for the location.
        /// </summary>
        /// <param name="sourceLoc"></param>
        /// <param name="actStat"></param>
        /// <param name="loader"></param>
        /// <param name="cm"> </param>
        /// <param name="truck"></param>
        /// <returns></returns>
        private int CalculateSlaveVehiclesNeeded(MineLocation sourceLoc, ActivityStatus actStat, LoaderVehicleProcess loader, ContinuousMinerVehicleProcess cm, TruckVehicleProcess truck, int alternative, int[] fillFactors)
        {
            // Works out how many trucks keep a loading location busy: the time a truck spends away
            // is divided by the time it spends being loaded, then scaled by the truck needs
            // adjustment, with one truck added, or two for a non-default loader-to-truck work
            // mode.
            double travelTime = 0, transportTime = 0;
            MineLayout layout = Instance.Layout;
            MineLocation destLoc = actStat.GetTransportLoc();

            // Only one loading machine may be given.
            if (loader != null && cm != null)
                throw new Exception("The loader and cm parametrers cannot be set at the same time");

            // The transport method comes from the activity's loading and transport info for the
            // given alternative and the current transport rock type.
            TransportMethodEnum transMeth =
                actStat.TheActivity.LTInfo[alternative, actStat.LTStatus.CurrentTransportRock.RockType].TransportMethod;

            switch (transMeth)
            {
                case TransportMethodEnum.None:
                    // Without transport, no trucks are needed.
                    return 0;
                case TransportMethodEnum.Replenish:
                    // Replenish: the truck's travel-and-dump time is set against the time the
                    // loader or continuous miner needs to fill one truck.
                    if (loader == null && cm == null || truck == null)
                        return 0;

                    travelTime = truck.GetTravelAndDumpTime(sourceLoc, destLoc);
                    if (loader != null)
                        transportTime = loader.GetTotalLoadingTimeToSlave(truck.TrammingCapacity, sourceLoc);
                    else
                        transportTime = cm.GetTotalLoadingTimeToSlave(truck.TrammingCapacity, destLoc);

                    break;
                // Simple: the truck's travel-and-dump time is set against its own load time at the
                // source.
                case TransportMethodEnum.Simple:
                    {
                        if (truck != null)
                        {
                            if (truck == null)
                                return 0;
                            travelTime = truck.GetTravelAndDumpTime(sourceLoc, destLoc);
                            transportTime = truck.Load(sourceLoc, 0, actStat, true);
                        }
                        else
                        {
                            // Without a truck the ratio is 0, which ends in the minimum below.
                            travelTime = 0;
                            transportTime = 1;
                        }
                    }
                    break;
            }
            int veh = 0;

            // A zero loading time counts every truck in the fleet.
            if (transportTime == 0)
            {
                for (int i = 0; i < Vehicles.Count; i++)
                {
                    if (Vehicles[i].TheVehicle.Type == MineVehicle.VehicleTypeEnum.Truck)
                        veh++;
                }

                return veh;
            }

            // Example: travel 900 s and loading 200 s give Ceiling(4.5) = 5. An adjustment of 20
            // gives 5 * 120 / 100 = 6, the extra truck makes 7, and a non-default loader-to-truck
            // mode at the location makes 8. The scaling truncates, so 3 with -50 gives 1.
            veh = (int)Math.Ceiling(travelTime / transportTime);
            veh = (int)(((double)veh) * (100.0 + Instance.Settings.TruckSettings.TruckNeedsAdjustment) / 100.0);

            // A result of 0 is raised to 1, so together with the extra truck at least 2 are
            // returned.
            if (veh == 0)
                veh = 1;
            veh++;

            if (sourceLoc.CurrentActivityStatus != null &&
                sourceLoc.CurrentActivityStatus.CurrentLoadingTransportInfo.LoaderToTruckWorkMode !=
                LoaderToTruckWorkModeEnum.Default)
                veh++;

            return veh;
        }
        #region private debug methods
        /// <summary>
        /// Prints debug info.
        /// </summary>
        /// <param name="dbg"></param>
        private void PrintDebugInfo(DebugInfo dbg)
        {
            // Overwrites dbg.FileName with the current time, followed by the vehicles', work
            // list's and layout's debug output. Any exception is swallowed, so debug printing
            // cannot stop the simulation.
            try
            {
                StreamWriter stream = new StreamWriter(dbg.FileName, false);
                double tim = CurrentSimulationTime;
                // Example: 90061 s prints as "1 days, 01:01:01".
                stream.WriteLine(string.Format("{0:#0} days, {1:00}:{2:00}:{3:00} [{4:R16}]: {5}", ((int)tim) / 86400,
                    (((int)tim) % 86400) / 3600, (((int)tim) % 3600) / 60, (((int)tim) % 60), tim,
                    "Current simulation time"));
                Vehicles.PrintDebugInfo(stream);
                Works.PrintDebugInfo(stream);
                Instance.Layout.PrintDebugInfo(stream);

                stream.Close();
            }
            catch
            {
            }
        }

        #endregion private debug methods

        #region private methods and event handlers
        private void SimulationStateChanged(SimulationStateEnum newState, Guid simulationID)
        {
            // While a stop is pending, any state change reported here ends the run with an
            // unforced ExitSimulation.
            if (StopPending)
            {
                ExitSimulation();
            }
        }
        private void ExitSimulation(bool force)
        {
            // && binds before ||, so the teardown runs when forced, or when the state is neither
            // Stopped nor ReadyForRestart.
            if (state != SimulationStateEnum.Stopped &&
                state != SimulationStateEnum.ReadyForRestart || force)
            {
                if (AreaAvailability != null)
                    AreaAvailability.terminate();

                if (UpdateProcess != null)
                {
                    // The update process is dropped, so a 3D engine must be registered again for
                    // the next run; the other processes are only terminated here and revived on
                    // the next start.
                    UpdateProcess.terminate();
                    UpdateProcess = null;
                }

                if (LogProcess != null)
                    LogProcess.terminate();
                if (SimulatorPauseAndContinue != null)
                    SimulatorPauseAndContinue.terminate();
                if (GlobalPauseAndContinueProcess != null)
                    GlobalPauseAndContinueProcess.terminate();

                if (ShiftProcess != null)
                    ShiftProcess.terminate();
                if (AvailabilityManager != null)
                    AvailabilityManager.terminate();
                if (DayStatisticsProcess != null)
                    DayStatisticsProcess.terminate();
                GlobalWaitProcess.terminate();
                GlobalCheckToAllowHalfLoadsProcess.terminate();

                Works.terminate();

                if (TruckManager != null)
                    TruckManager.Terminate();
                if (StationControllerObject != null)
                    StationControllerObject.terminate();


                int i;

                if (ControllerObjects != null)
                {
                    for (i = 0; i < ControllerObjects.Count; i++)
                    {
                        ((CProcess)ControllerObjects[i]).terminate();
                    }
                }

                if (LoadingTransportCollector != null)
                    LoadingTransportCollector.terminate();

                for (i = 0; i < Vehicles.Count; i++)
                {
                    Vehicles[i].terminate();
                }

                if (ResourceProcessList != null)
                {
                    for (i = 0; i < ResourceProcessList.Count; i++)
                    {
                        ResourceProcessList[i].terminate();
                    }
                }

                MineLayout l = Instance.Layout;
                if (l != null)
                {
                    List<MineLocation> locs = l.ProcessLocations;
                    if (locs != null)
                    {
                        for (i = 0; i < locs.Count; i++)
                            locs[i].terminate();
                    }
                }

                for (i = 0; i < SectionProcessList.Count; i++)
                {
                    ((DevelopmentSectionProcess)SectionProcessList[i]).terminate();
                }
                // Dependency bookkeeping is cleared for the next run.
                DependentObjectInfoList.Reset();
                // Emptied so that no terminated process is scheduled again.
                CGlobal.ReadyQueue.Clear();

                // When already stopped, the simulator ends without scheduling another process.
                // Otherwise it is terminated and the state becomes ReadyForRestart, which raises
                // the state event.
                if (State == SimulationStateEnum.ReadyForRestart ||
                    State == SimulationStateEnum.Stopped)
                    Instance.terminateWithoutScheduling();
                else
                {
                    Instance.terminate();
                    SetState(SimulationStateEnum.ReadyForRestart, null);
                }

                // The scheduler and its threads are reset for the next Start, and process events
                // are switched back on.
                Scheduler.scheduler().Reset();
                SimCore.CThread.TerminateAll();
                CProcess.EnableEvents = true;
            }
        }
        #endregion private methods and event handlers

        /// <summary>
        /// Console diagnostics selected by what: 0 lists vehicles working at location id, 1 lists
        /// all vehicles with their order-list times (-1 where no time is printed), 2 lists vehicles
        /// that have a work location, and 3 lists continuous miners with their first lock. Only 0
        /// uses id, and any other value returns an empty string.
        /// </summary>
        public string PrintDebugInfo(int what, Guid id)
        {
            int i;
            string str = "";
            string lockStr;
            switch (what)
            {
                case 0:
                    for (i = 0; i < Vehicles.Count; i++)
                    {
                        if (Vehicles[i].WorkLocation != null &&
                            Vehicles[i].WorkLocation.Loc.ID == id)
                        {
                            str += string.Format("Veh {0}. State:{1}, Index:{2}\n",
                                                 Vehicles[i].TheVehicle.Name, Vehicles[i].State,
                                                 i);
                        }
                    }
                    Console.WriteLine(str);
                    break;
                case 1:
                    for (i = 0; i < Vehicles.Count; i++)
                    {
                        str += string.Format(
                            "Veh {0}. Index:{1}; State:{2}, state change time:{3}, time at idle order list:{4}; time at wait ol:{5}\n"
                            , Vehicles[i].TheVehicle.Name, i, Vehicles[i].State,
                            Vehicles[i].LastStatisticsTime,
                            Vehicles[i].IdleOL.Current == 0 ? -1 : Vehicles[i].IdleOL.TimeAtOrderList(Vehicles[i]),
                            (Vehicles[i].WorkLocation != null &&
                            Vehicles[i].SubState == VehicleSubStateEnum.WaitAtLoc &&
                            Vehicles[i].WorkLocation.Loc.WaitList.Current == 0) ?
                                Vehicles[i].WorkLocation.Loc.WaitList.TimeAtOrderList(Vehicles[i]) : -1);
                    }
                    Console.WriteLine(str);
                    break;
                case 2:
                    for (i = 0; i < Vehicles.Count; i++)
                    {
                        if (Vehicles[i].WorkLocation != null)
                        {
                            str += string.Format("Veh {0}. Index:{1}; State:{2}, state change time:{3}, Work location:{4}\n"
                                , Vehicles[i].TheVehicle.Name, i, Vehicles[i].State, Vehicles[i].LastStatisticsTime, Vehicles[i].WorkLocation.Loc.Name);

                        }
                    }
                    Console.WriteLine(str);
                    break;
                case 3:
                    lockStr = null;
                    for (i = 0; i < Vehicles.Count; i++)
                    {
                        if (Vehicles[i].TheVehicle.Type == MineVehicle.VehicleTypeEnum.ContinuousMiner)
                        {
                            if (Vehicles[i].LockList.Count > 0)
                                lockStr = string.Format("Locked {0} since {1}. Time started:{2}",
                                                        Vehicles[i].LockList[0].LocInfo.Loc.Name,
                                                        Vehicles[i].LockList[0].LocInfo.Activity.ActivatedTime,
                                                        Vehicles[i].LockList[0].LocInfo.Activity.TimeStarted);
                            else
                                lockStr = "No lock";

                            str += string.Format("Veh {0}. Index:{1}; Lock:{2}",
                                                 Vehicles[i].TheVehicle.Name, i, lockStr);

                            if (Vehicles[i].WorkLocation != null)
                                lockStr = Vehicles[i].WorkLocation.Loc.Name;
                            else
                                lockStr = "None";

                            str += lockStr;
                            str += "\r\n";
                        }
                    }
                    Console.WriteLine(str);
                    break;
            }
            return str;
        }

        /// <summary>
        /// Creates all the vehicles used during the simulation. Different simulations will have
        /// different number and types of vehicles.
        /// </summary>
        /// <param name="simNo"></param>
        public void CreateVehicles(int simNo)
        {
            // Builds a fixed test fleet for the simulation number. Numbers 1 and 2 give a drill
            // rig and a charger, several other numbers give only a drill rig, and the rest give no
            // vehicles.
            if (Layout == null)
                Layout = new MineLayout();

            DrillrigVehicleProcess drill = null;
            // Any earlier fleet is dropped.
            m_Vehicles.Clear();
            DistributionInfo dist = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);

            FaceProfile fp;
            // Ensures that at least one face profile exists; its GUID keys the activity times
            // here, and CreateLayout reads it too.
            if (Instance.FaceProfiles == null)
            {
                fp = new FaceProfile(Guid.Empty);
                Instance.FaceProfiles = new FaceProfileList();
                Instance.FaceProfiles.Add(fp);
            }
            Guid guid = Instance.FaceProfiles[0].GUID;

            switch (simNo)
            {
                case 1:
                    {
                        drill = new DrillrigVehicleProcess(false, new DrillrigVehicle(false, Guid.Empty) { Name = "drill" });
                        DrillrigVehicle dv = (DrillrigVehicle)drill.TheVehicle;
                        drill.TheVehicle.Name = "Atlas L2C";
                        // The cases differ in the constant value given to the activity-time
                        // distribution.
                        dist.ValueList[0] = 10;
                        dv.AdvanceLength.ValueList[0] = 5.0;

                        // AddVehicle throws in run mode.
                        AddVehicle(drill);

                        //Add a charger to this drill instance
                        Load4BlastVehicleProcess charger1 =
                            new Load4BlastVehicleProcess(false, new Load4BlastVehicle(false, Guid.Empty) { Name = "charger" });
                        charger1.TheVehicle.Name = "Loadblast";

                        charger1.TheVehicle.ActivityTimes = new DistributionInfoList();

                        charger1.TheVehicle.ActivityTimes.SetDistributionType(dist, true);

                        // The charger's activity times are built from the same dist as the
                        // drill's.
                        charger1.TheVehicle.ActivityTimes.AddToList(guid, dist);
                        AddVehicle(charger1);
                    }
                    break;
                case 2:
                    {
                        drill = new DrillrigVehicleProcess(false, new DrillrigVehicle(false, Guid.Empty) { Name = "drill" });
                        DrillrigVehicle dv = (DrillrigVehicle)drill.TheVehicle;
                        drill.TheVehicle.Name = "Atlas L2C";
                        dist.ValueList[0] = 150;
                        dv.AdvanceLength.ValueList[0] = 5.0;

                        AddVehicle(drill);

                        //Add a charger to this drill instance
                        Load4BlastVehicleProcess charger1 =
                            new Load4BlastVehicleProcess(false, new Load4BlastVehicle(false, Guid.Empty) { Name = "charger" });
                        charger1.TheVehicle.Name = "Loadblast";

                        charger1.TheVehicle.ActivityTimes = new DistributionInfoList();

                        charger1.TheVehicle.ActivityTimes.SetDistributionType(dist, true);

                        charger1.TheVehicle.ActivityTimes.AddToList(guid, dist);
                        AddVehicle(charger1);
                    }
                    break;
                case 4111:
                case 4112:
                case 4121:
                case 4122:
                case 4124:
                    {
                        drill = new DrillrigVehicleProcess(false, new DrillrigVehicle(false, Guid.Empty) { Name = "drill" });
                        DrillrigVehicle dv = (DrillrigVehicle)drill.TheVehicle;
                        drill.TheVehicle.Name = "Atlas L2C";
                        dist.ValueList[0] = 1000;
                        dv.AdvanceLength.ValueList[0] = 5.0;

                        AddVehicle(drill);
                    }
                    break;
                case 4113:
                case 4114:
                case 4115:
                case 4116:
                case 4117:
                case 4118:
                case 4119:
                case 4120:
                case 4123:
                case 4131:
                case 4132:
                    break;
            }
            // After the switch, the drill's activity times get the case's constant distribution.
            if (drill != null)
            {
                drill.TheVehicle.ActivityTimes = new DistributionInfoList();
                drill.TheVehicle.ActivityTimes.SetDistributionType(dist, true);
                drill.TheVehicle.ActivityTimes.AddToList(guid, dist);
            }
        }
        /// <summary>
        /// Creates the mine layout. The mine layout is dependent on the simulation to be comparable to the theoretical calculations.
        /// </summary>
        /// <param name="defaultValues">The general settings used in the simulation.</param>
        public void CreateLayout(int simNo, GeneralSettings defaultValues)
        {
            // An existing layout is reused and cleared.
            if (Layout == null)
                Layout = new MineLayout();
            else
                Layout.ClearAll();

            MineLayout l = Layout;
            MineLocation recipLoc, hp;
            ActivityCycle cycle = null;
            Activity act = null;
            DevelopmentSectionData sect = null;
            // Requires FaceProfiles to hold at least one entry, as CreateVehicles ensures, so that
            // method must run first.
            Guid guid = Instance.FaceProfiles[0].GUID;
            SectionData d = null;
            BlastInfo blastTime;

            RecipientLocationData recipData;
            switch (simNo)
            {
                case 1:
                case 4111:
                case 4112:
                case 4113:
                case 4114:
                case 4121:
                case 4122:
                case 4123:
                case 4124:
                case 4131:
                case 4132:
                case 4133:
                    //The drill starts at the recipient location
                    recipData = new RecipientLocationData();
                    // Builds one drilling-only development section from a recipient location to a
                    // haulage port that is not available in the layout.
                    recipLoc = new MineLocation(BaseLocation.LocationTypeEnum.Recipient, recipData, false);

                    //Need a haulage port as well
                    hp = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
                    hp.AvailableInLayout = false;
                    l.AddLocation(recipLoc);
                    l.AddLocation(hp);

                    cycle = new ActivityCycle(Guid.Empty);

                    act = new Activity(ActivityTypeEnum.Drilling, Guid.Empty, "Drilling", Guid.Empty);

                    cycle.AddActivity(act);

                    d = new SectionData(defaultValues);

                    sect = l.CreateDevSection(d, recipLoc, hp, DirectionEnum.Right, 100, Guid.Empty);

                    sect.Cycle = cycle;
                    sect.FaceID = guid;
                    sect.SectionDone = false;
                    break;
                // Builds two sections in a chain: the first runs from the recipient to the haulage
                // port and is marked available; the second runs from that port to a second one.
                case 2:
                    cycle = new ActivityCycle(Guid.Empty);
                    act = new Activity(ActivityTypeEnum.Drilling, Guid.Empty);
                    cycle.AddActivity(act);
                    recipData = new RecipientLocationData();
                    recipLoc = new MineLocation(BaseLocation.LocationTypeEnum.Recipient, recipData, false);
                    hp = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
                    hp.AvailableInLayout = false;
                    l.AddLocation(recipLoc);
                    l.AddLocation(hp);

                    d = new SectionData(defaultValues);
                    sect = l.CreateDevSection(d, recipLoc, hp, DirectionEnum.Right, 10.7, Guid.Empty);
                    sect.Cycle = cycle;
                    sect.SectionDone = false;
                    sect.Available = true;

                    cycle = new ActivityCycle(Guid.Empty);
                    act = new Activity(ActivityTypeEnum.Drilling, Guid.Empty);
                    cycle.AddActivity(act);
                    recipLoc = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
                    recipLoc.AvailableInLayout = false;
                    l.AddLocation(recipLoc);

                    d = new SectionData(defaultValues);

                    sect = l.CreateDevSection(d, hp, recipLoc, DirectionEnum.Right, 52.4, Guid.Empty);

                    sect.Cycle = cycle;
                    sect.SectionDone = false;
                    break;
                case 3:
                    //The drill starts at the recipient location
                    cycle = new ActivityCycle(Guid.Empty);

                    act = new Activity(ActivityTypeEnum.Drilling, Guid.Empty);

                    cycle.AddActivity(act);

                    act = new Activity(ActivityTypeEnum.Charging, Guid.Empty);

                    cycle.AddActivity(act);

                    act = new Activity(ActivityTypeEnum.Firing, Guid.Empty);

                    // Firing gets ExtraTime 200 and needs no vehicles.
                    act.ExtraTime = 200;

                    act.AreVehiclesNeeded = false;

                    cycle.AddActivity(act);

                    blastTime = new BlastInfo();
                    blastTime.Time = 43200;
                    // A single blast time is registered in GeneralSettings.BlastTimes for this
                    // setup.
                    GeneralSettings.BlastTimes.SetBlastTimes(new BlastInfo[] { blastTime });
                    //The drill starts at the recipient location
                    recipData = new RecipientLocationData();
                    recipLoc = new MineLocation(BaseLocation.LocationTypeEnum.Recipient, recipData, false);

                    //Need a haulage port as well
                    hp = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
                    hp.AvailableInLayout = false;
                    l.AddLocation(recipLoc);
                    l.AddLocation(hp);

                    d = new SectionData(defaultValues);

                    sect = l.CreateDevSection(d, recipLoc, hp, DirectionEnum.Right, 10.7, Guid.Empty);
                    sect.Cycle = cycle;
                    sect.FaceID = guid;
                    sect.SectionDone = false;
                    sect.Available = true;

                    cycle = new ActivityCycle(Guid.Empty);
                    act = new Activity(ActivityTypeEnum.Drilling, Guid.Empty);
                    cycle.AddActivity(act);
                    recipLoc = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
                    recipLoc.AvailableInLayout = false;
                    l.AddLocation(recipLoc);
                    d = new SectionData(defaultValues);
                    sect = l.CreateDevSection(d, hp, recipLoc, DirectionEnum.Right, 52.4, Guid.Empty);

                    sect.Cycle = cycle;
                    sect.FaceID = guid;
                    sect.SectionDone = false;
                    break;
                // These numbers leave the layout empty after the clear.
                case 4115:
                case 4116:
                case 4117:
                case 4118:
                case 4119:
                case 4120:
                    break;
            }
        }
        /// <summary>
        /// Create the vehicle's shift schedule.
        /// </summary>
        /// <param name="simNo">The specified simulation type.</param>
        public void CreateShiftSchedule(int simNo)
        {
            // One Shift is built and assigned to every vehicle in the matching cases; other
            // numbers assign no schedule.
            Shift sh = new Shift(ShiftTypeEnum.Adjusted, Guid.Empty);

            ShiftTimeInfo info;
            switch (simNo)
            {
                case 4111:
                case 4112:
                case 4113:
                case 4114:
                    // Four entries alternate between OnShift and OnBreak.
                    sh.SetTime(0, 0, new ShiftTimeInfo(6, ShiftTimeTypeEnum.OnShift));
                    sh.SetTime(0, 1, new ShiftTimeInfo(7, ShiftTimeTypeEnum.OnBreak));
                    sh.SetTime(0, 2, new ShiftTimeInfo(8, ShiftTimeTypeEnum.OnShift));
                    sh.SetTime(0, 3, new ShiftTimeInfo(9, ShiftTimeTypeEnum.OnBreak));

                    foreach (MineVehicleProcess vp in m_Vehicles)
                    {
                        vp.AssignShiftSchedule(sh);
                    }
                    break;
                case 4122:
                case 4123:
                    sh.SetTime(0, 0, new ShiftTimeInfo(6, ShiftTimeTypeEnum.OnShift));
                    sh.SetTime(0, 1, new ShiftTimeInfo(7.5, ShiftTimeTypeEnum.OnBreak));
                    sh.SetTime(0, 2, new ShiftTimeInfo(8.5, ShiftTimeTypeEnum.OnShift));
                    sh.SetTime(0, 3, new ShiftTimeInfo(9.5, ShiftTimeTypeEnum.OnBreak));

                    foreach (MineVehicleProcess vp in m_Vehicles)
                    {
                        vp.AssignShiftSchedule(sh);
                    }
                    break;
                // Case 3 fills the entries under first index 1 instead of 0.
                case 3:
                    sh.SetTime(1, 0, new ShiftTimeInfo(6, ShiftTimeTypeEnum.OnShift));
                    sh.SetTime(1, 1, new ShiftTimeInfo(7, ShiftTimeTypeEnum.OnBreak));
                    sh.SetTime(1, 2, new ShiftTimeInfo(8, ShiftTimeTypeEnum.OnShift));
                    sh.SetTime(1, 3, new ShiftTimeInfo(9, ShiftTimeTypeEnum.OnBreak));
                    foreach (MineVehicleProcess vp in m_Vehicles)
                    {
                        vp.AssignShiftSchedule(sh);
                    }
                    break;
            }
        }
        /// <summary>
        /// Create the vehicle availabilities.
        /// </summary>
        /// <param name="simNr">The specified simulation type.</param>
        public void CreateAvailability(int simNr)
        {
            // Gives each vehicle its own availability or preventive maintenance setup for the test
            // number. Every case then jumps to case 1, which does nothing more; numbers without a
            // case change nothing.
            Availability av = null;
            PMScheduleMulti scheduler = null;
            PreventiveMaintenanceSchedule sh;
            PreventiveMaintenanceBase pm;
            PreventiveMaintenanceSchedule sh1;
            PreventiveMaintenanceBase pm1;
            PreventiveMaintenanceSchedule sh2;
            PreventiveMaintenanceBase pm2;

            switch (simNr)
            {
                case 4111:
                    //Repair time = 500, MTBF = 1000, Availability = 100 - (500/(1000 + 500))*100 = 
                    foreach (MineVehicleProcess veh in Vehicles)
                    {
                        av = new Availability();
                        av[0] = new AvailabilityData(-1, 1000, 500, 0);
                        av.TestMode = true;
                        av.UseEasyAvailability = false;

                        // Each vehicle gets its own Availability and its own process.
                        veh.MechanicalAvailabilityProcess = new AvailabilityProcess(veh, av, 0, 0);
                    }
                    goto case 1;
                case 4112:
                    //Repair time = 1000, MTBF = 3000, Availability = 100 - (1000/(3000 + 1000))*100 = 
                    foreach (MineVehicleProcess veh in Vehicles)
                    {
                        av = new Availability();
                        av[0] = new AvailabilityData(-1, 3000, 1000, 0);
                        av.TestMode = true;
                        av.UseEasyAvailability = false;

                        veh.MechanicalAvailabilityProcess = new AvailabilityProcess(veh, av, 0, 0);
                    }
                    goto case 1;
                case 4113:
                    //Repair time = 1000, MTBF = 3500, Availability = 100 - (1000/(3500 + 1000))*100 = 
                    foreach (MineVehicleProcess veh in Vehicles)
                    {
                        av = new Availability();
                        av[0] = new AvailabilityData(-1, 3500, 1000, 0);
                        av.TestMode = true;
                        av.UseEasyAvailability = false;

                        veh.MechanicalAvailabilityProcess = new AvailabilityProcess(veh, av, 0, 0);
                    }
                    goto case 1;
                case 4114:
                    //Repair time = 1000, MTBF = 3700, Availability = 100 - (1000/(3700 + 1000))*100 = 
                    foreach (MineVehicleProcess veh in Vehicles)
                    {
                        av = new Availability();
                        av[0] = new AvailabilityData(-1, 3700, 1000, 0);
                        av.TestMode = true;
                        av.UseEasyAvailability = false;

                        veh.MechanicalAvailabilityProcess = new AvailabilityProcess(veh, av, 0, 0);
                    }
                    goto case 1;
                case 4121:
                    foreach (MineVehicleProcess veh in Vehicles)
                    {
                        scheduler = new PMScheduleMulti();
                        sh = new PreventiveMaintenanceSchedule();
                        pm = sh.GetPM(0, true);
                        pm.Type = PreventiveMaintenanceBase.PMTypeEnum.Repetetive;
                        pm.PeriodLength = 1;
                        pm.TimeToPerformInSeconds = 500;

                        scheduler.SetPMData(sh, -1, 0);
                        scheduler.Enable = true;

                        // 4121 attaches a PM schedule process to the vehicle process; 4122 to 4124
                        // store the schedule on the vehicle data instead.
                        veh.PMscheduleProcess = new PMScheduleMultiProcess(scheduler);
                    }
                    goto case 1;
                case 4122:
                    //Repair time = 2400, MTBF = 3700
                    foreach (MineVehicleProcess veh in m_Vehicles)
                    {
                        scheduler = new PMScheduleMulti();
                        sh1 = new PreventiveMaintenanceSchedule();
                        pm1 = sh1.GetPM(0, true);
                        pm1.Type = PreventiveMaintenanceBase.PMTypeEnum.Repetetive;
                        pm1.PeriodLength = 1;
                        pm1.TimeToPerformInSeconds = 2400;

                        scheduler.SetPMData(sh1, -1, 0);
                        scheduler.Enable = true;

                        veh.TheVehicle.PMscheduleData = scheduler;
                    }
                    goto case 1;
                case 4123:
                    //Repair time = 2400, MTBF = 3700
                    foreach (MineVehicleProcess veh in m_Vehicles)
                    {
                        scheduler = new PMScheduleMulti();
                        sh = new PreventiveMaintenanceSchedule();
                        pm = sh.GetPM(0, true);
                        pm.Type = PreventiveMaintenanceBase.PMTypeEnum.Repetetive;
                        pm.PeriodLength = 1;
                        pm.TimeToPerformInSeconds = 2400;

                        scheduler.SetPMData(sh, -1, 0);
                        scheduler.Enable = true;

                        veh.TheVehicle.PMscheduleData = scheduler;

                        // 4123 combines the PM schedule with a mechanical availability.
                        av = new Availability();
                        av[0] = new AvailabilityData(-1, 3700, 500, 0);
                        av.TestMode = true;
                        av.UseEasyAvailability = false;

                        veh.MechanicalAvailabilityProcess = new AvailabilityProcess(veh, av, 0, 0);
                    }
                    goto case 1;
                case 4124:
                    //Repair time = 2500, MTBF = 3700
                    foreach (MineVehicleProcess veh in m_Vehicles)
                    {
                        scheduler = new PMScheduleMulti();
                        sh2 = new PreventiveMaintenanceSchedule();
                        pm2 = sh2.GetPM(0, true);
                        pm2.Type = PreventiveMaintenanceBase.PMTypeEnum.Repetetive;
                        pm2.PeriodLength = 1;
                        pm2.TimeToPerformInSeconds = 2500;
                        // A second, calendar-based PM entry runs beside the repetitive one.
                        pm2 = sh2.GetPM(1, true);
                        pm2.Type = PreventiveMaintenanceBase.PMTypeEnum.Calendar;
                        pm2.PeriodLength = 1;
                        pm2.StartDay = DayOfWeek.Sunday;
                        pm2.StartTime = 7.5;
                        pm2.TimeToPerformInSeconds = 2000;
                        scheduler.SetPMData(sh2, -1, 0);
                        scheduler.Enable = true;

                        veh.TheVehicle.PMscheduleData= scheduler;
                    }
                    goto case 1;
                case 4131:
                    //Repair time = 100, MTBF = 1000, Availability = 100 - (100/(1000 + 100))*100 =
                    foreach (MineVehicleProcess veh in Vehicles)
                    {
                        av = new Availability();
                        av[0] = new AvailabilityData(-1, 1000, 100, 0);
                        av.TestMode = true;
                        av.UseEasyAvailability = false;

                        veh.MechanicalAvailabilityProcess = new AvailabilityProcess(veh, av, 0, 0);
                    }
                    goto case 1;
                case 4132:
                    //Repair time = 100, MTBF = 2500, TTF = 1000, Availability = 100 - (100/(1000 + 100))*100 =
                    foreach (MineVehicleProcess veh in Vehicles)
                    {
                        av = new Availability();
                        av[0] = new AvailabilityData(2500, 1000, 100, 0);
                        av.TestMode = true;
                        av.UseEasyAvailability = false;

                        veh.MechanicalAvailabilityProcess = new AvailabilityProcess(veh, av, 0, 0);
                    }
                    goto case 1;
                case 4133:
                    //Repair time = 100, MTBF = 2500, TTF = 1000, Availability = 100 - (100/(1000 + 100))*100 =
                    foreach (MineVehicleProcess veh in Vehicles)
                    {
                        av = new Availability();
                        av[0] = new AvailabilityData(2500, 1000, 100, 0);
                        av[1] = new AvailabilityData(-1, 2000, 100, 0);
                        av.TestMode = true;
                        av.UseEasyAvailability = false;

                        veh.MechanicalAvailabilityProcess = new AvailabilityProcess(veh, av, 0, 0);
                    }
                    goto case 1;
                case 1:
                case 2:
                case 4115:
                case 4116:
                case 4117:
                case 4118:
                case 4119:
                case 4120:
                    break;
            }
        }

        #region User interface methods
        public void AddTimeEvent(Guid callerId, uint identifyer, object userData, TimeEventCallbackDelegate callback, double timeToWait)
        {
            // Registered with GlobalWaitProcess under callerId and identifyer, the same pair that
            // RemoveTimeEvent takes.
            if (GlobalWaitProcess != null)
                GlobalWaitProcess.AddWaitObject(callerId, identifyer, new WaitTimeMulti.WaitTimeDoneDelegate(callback), userData, timeToWait);
        }
        public void RemoveTimeEvent(Guid callerId, uint identifyer)
        {
            if (GlobalWaitProcess != null)
                GlobalWaitProcess.RemoveWaitObject(callerId, identifyer);
        }

        public void CheckDispatchedTasksFromPlugin()
        {
            Works.CheckDispatchedTasksFromPlugin(Guid.Empty, true);
        }

        public ISimulationLocationForPlugin GetLocation(Guid locId)
        {
            if (Layout != null)
            {
                // The found location is cast to the plugin interface; a location that does not
                // implement it throws InvalidCastException.
                return (ISimulationLocationForPlugin)Layout.FindLocation(locId);
            }
            return null;
        }

        public bool IsInRunMode
        {
            get
            {
                // Reads the raw state field. Run, Running and Paused all count, so settings,
                // vehicles, logging and engines stay locked from Start until the run is torn down.
                return state == SimulationStateEnum.Run ||
                    state == SimulationStateEnum.Running ||
                    state == SimulationStateEnum.Paused;
            }
        }

        public bool IsInStopMode
        {
            get
            {
                return state == SimulationStateEnum.Stopped ||
                    state == SimulationStateEnum.ReadyForRestart;
            }
        }

        public SimulationSettings SimulationSettings
        {
            get { return simulationSettings; }
            set
            {
                // Settings can only be replaced outside run mode.
                if (IsInRunMode)
                    throw new Exception(string.Format("Cannot set simulation settings when simulation is started! Current state = {0}.", State));

                simulationSettings = value;
            }
        }

        #endregion User interface methods

        #region properties
        public VehicleListProcess Vehicles
        {
            get { return m_Vehicles; }

            set
            {
                // The vehicle list can only be replaced outside run mode.
                if (IsInRunMode)
                    throw new Exception("Vehicles cannot be set during simulation!");
                m_Vehicles = value;
            }
        }
        /// <summary>
        /// Returns only instance of the simulator.
        /// </summary>
        public static Simulator Instance
        {
            get
            {
                return m_Instance;
            }
        }
        /// <summary>
        /// Returns the current simulation time.
        /// </summary>
        public double CurrentSimulationTime
        {
            get
            {
                // The global scheduler clock, in seconds since the simulation start.
                return CGlobal.SimulatedTime;
            }
        }
        /// <summary>
        /// Get/set the simulation start date.
        /// </summary>
        public DateTime SimulationStartDate
        {
            get { return m_SimulationStartDate; }
            set
            {
                if (IsInRunMode)
                    throw new Exception("Cannot set simulation start date when simulation is started!");

                // Example: an end of 1 Jan and a new start of 5 Jan move the end to 6 Jan. An end
                // equal to the new start is kept as it is.
                if (m_SimulationEndDate < value)
                    m_SimulationEndDate = value.AddDays(1);

                Scheduler.StartSimulationDate = value;

                m_SimulationStartDate = value;
            }
        }
        /// <summary>
        /// Get/set the simulation end date.
        /// </summary>
        public DateTime SimulationEndDate
        {
            get { return m_SimulationEndDate; }
            set
            {
                if (IsInRunMode)
                    throw new Exception("Cannot set simulation end date when simulation is started!");

                // Equal dates are rejected too.
                if (m_SimulationStartDate >= value)
                    throw new Exception("Simulation end date cannot be earlier than the start date!");

                m_SimulationEndDate = value;
            }
        }
        /// <summary>
        /// Returns the current simulation date, i.e. a calendar day.
        /// </summary>
        public DateTime CurrentSimulationDate
        {
            get
            {
                // Example: a start of 08:00 and 3600 s give 09:00.
                return m_SimulationStartDate.AddSeconds(CurrentSimulationTime);
            }
        }

        public static string SimulationDate
        {
            get
            {
                DateTime dt = Instance.CurrentSimulationDate;
                // The calendar date followed by the simulation seconds in brackets.
                return string.Format("{0} [{1}]", dt, Instance.CurrentSimulationTime);
            }
        }
        /// <summary>
        /// Returns true if a 3D engine is registered to the scheduler.
        /// </summary>
        public bool Does3DEngineExist
        {
            get
            {
                if (UpdateProcess != null)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Get the the current update interval of the 3d engine.
        /// </summary>
        public double Current3DUpdateInterval
        {
            get
            {
                if (UpdateProcess != null)
                    return UpdateProcess.UpdateInterval;
                return 0.0;
            }
        }
        /// <summary>
        /// Enabled/Disable updates to the 3D engine.
        /// </summary>
        public bool GraphicUpdateEnabled
        {
            get
            {
                return UpdateProcess != null && UpdateProcess.Enabled;
            }
            set
            {
                if (UpdateProcess != null)
                    UpdateProcess.Enabled = value;
            }
        }
        /// <summary>
        /// The simulator's current state.
        /// </summary>
        public SimulationStateEnum State
        {
            get
            {
                // Running with a stopped scheduler is reported as Paused, e.g. right after
                // Scheduler Suspend and before PausedChanged arrives.
                if (state == SimulationStateEnum.Running && !Scheduler.simulationRunning())
                {
                    return SimulationStateEnum.Paused;
                }
                else
                {
                    return state;
                }
            }
        }
        /// <summary>
        /// Specific operations for different rock types can be defined here.
        /// </summary>
        public MaterialList MaterialList
        {
            get
            {
                return materialList;
            }
        }

        public bool IsSimulationAtReportIntervalTime
        {
            get
            {
                // Compared exactly with NextReportTime as set in Body. The value is 0 until Body
                // schedules the first period end, so code run at time 0 during start-up also sees
                // true.
                return NextReportTime == Instance.CurrentSimulationTime;
            }
        }

        public bool IsSimulationTimeAtStartTime
        {
            get
            {
                // The start time is 0, or the restored start state's time.
                return ((SimulationInitializedAtSimulationTime == CurrentSimulationTime));
            }
        }

        #endregion properties

        #region protected method

        #endregion protected method

        #region variables
        // The simulation state. Is the simulation paused/running etc.
        private SyvoLia.Baseclasses.SimulationStateEnum state = Baseclasses.SimulationStateEnum.ReadyForRestart;
        /// <summary>
        /// Specific operations for different rock types can be defined here.
        /// </summary>
        private MaterialList materialList = new MaterialList();

        /// <summary>
        /// Empty means no failure; set from the exception text in ProcessFailed and cleared in
        /// Start.
        /// </summary>
        private string ErrorResult = "";

        //Service process that updates various process components at a request interval, usually lowered at a signal from the GUI
        private Update3DProcess UpdateProcess = null;

        /// <summary>
        /// Created once in StartAllSimulationProcesses and reused afterwards.
        /// </summary>
        private DayStatistics DayStatisticsProcess = null;

        /// <summary>
        /// Result of the last CheckIfFinished in Body; CallbackThread reads it for
        /// simulate-until-finished runs.
        /// </summary>
        private bool AllDone = false;
        // The simulator is controled by this thread. It make sure that the GUI is not locked while simulating.
        private Thread ThisThread = null;

        /// <summary>
        /// Contains the maximum drill length for machines associated with a certain area.
        /// </summary>
        private Dictionary<int, double> MaximumDrillLengthPerArea = new Dictionary<int, double>();
        /// <summary>
        /// Contains the average loader tramming capacity per area.
        /// </summary>
        private Dictionary<int, LoaderVehicleProcess> AverageLoaderPerArea = new Dictionary<int, LoaderVehicleProcess>();
        /// <summary>
        /// Contains the average truck tramming capacity per area.
        /// </summary>
        private Dictionary<int, TruckVehicleProcess> AverageTruckPerArea = new Dictionary<int, TruckVehicleProcess>();
        /// <summary>
        /// Contains the average continuous miner per area.
        /// </summary>
        private Dictionary<int, ContinuousMinerVehicleProcess> AverageContinuousMinerPerArea = new Dictionary<int, ContinuousMinerVehicleProcess>();
        private SimulatorLogProcess LogProcess = null;
        /// <summary>
        /// Set by Stop and cleared by SetState when the stop is carried out.
        /// </summary>
        private bool StopPending = false;
        /// <summary>
        /// Simulated time, in seconds from the start, of the current report period's end.
        /// </summary>
        private double NextReportTime = 0;
        private SimulationSettings simulationSettings = new SimulationSettings();
        /// <summary>
        /// Clock value at the run's start.
        /// </summary>
        private double SimulationInitializedAtSimulationTime = 0.0;

        private DebugInfo Debug = null;

        #endregion variables

        #region public variables

        public Resource UnmannedPerformers = null;
        public SyvoLia.WorkManagement.IWorkManager WorkManagerPlugin = null;
        public AreaAvailabilityProcess AreaAvailability = null;
        public StationController StationControllerObject = null;
        /// <summary>
        /// Recreated in StartAllSimulationProcesses on each run.
        /// </summary>
        public VehicleManager TruckManager = null;
        public SimulationPauseAndContinueProcess SimulatorPauseAndContinue = null;
        public WaitPauseAndContinueProcess GlobalPauseAndContinueProcess = null;
        /// <summary>
        /// Set by the input source to output to a log file the simulation time in "real" time.
        /// </summary>
        public double OutputSimulationTime = 0.0;
        /// <summary>
        /// Set to true if the user wants to do the calculations that will create a hand over file.
        /// </summary>
        public bool DoesLoggingExist = false;

        /// <summary>
        /// Index under which CloseReportPeriod stores figures; Reset and Body set it back to 0.
        /// </summary>
        public int CurrentPeriod = 0;

        public FaceProfileList FaceProfiles = null; //Used when simulating a shaft
        public RockProfileList RockProfiles = null; //Used when simulating a shaft

        /// <summary>
        /// Every entry must be a CProcess, since start-up and exit cast it to one.
        /// </summary>
        public List<IControlObjectProcess> ControllerObjects = null;
        /// <summary>
        /// Holds all resource pools, i.e. service crew to support vehicles.
        /// </summary>
        public ResourcePoolDataList ResourcePools = null;
        /// <summary>
        /// Built per run from ResourcePools.
        /// </summary>
        public List<ResourcePoolProcess> ResourceProcessList = null;

        public LoadingTransportStatCollector LoadingTransportCollector = null;
        /// <summary>
        /// The mine layout.
        /// </summary>
        public MineLayout Layout = null;
        /// <summary>
        /// The simulation state at the moment the simulator was started.
        /// </summary>
        public SimulationStateData SimulationStartState = null;
        /// <summary>
        /// During the simulation it is possible to toggle pause. This flag is set during the next
        /// report interval and when set the simulation will pause.
        /// </summary>
        public bool PauseAtNextReportInterval = false;
        /// <summary>
        /// A list of all user defined shift exceptions.
        /// </summary>
        public List<ShiftExceptions> ShiftExceptionsList = null;
        public ShiftList Shifts = null;
        /// <summary>
        /// Contains all general settings used in the simulation.
        /// </summary>
        public GeneralSettings Settings = null;

        public int SimulationRunIndex = 0;

        #endregion public variables
    }
}
