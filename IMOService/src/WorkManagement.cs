/*
 * Connects the simulator, through the host's IWorkManager interface, to a remote work server
 * reached by HTTP URLs built from ServerBaseAddress and to an OptimizerClient. InitializePlugin
 * loads stored settings and vehicle links and starts ImoWorkerThread, which creates the optimizer
 * client and sets the state to Connected; CallUrl sends nothing before that. Per run,
 * SetSimulationModel clears the state and InitializeLocation sends each location's rounds,
 * collecting request IDs to dispatch. Vehicle and task calls from the simulator then report
 * starts, finishes, pauses and delays, and simulator timer events defer some reports. Recorded
 * mode logs each assignment to an event file; Replayed mode reads them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net;
using System.Windows.Forms;
using IMOService;
using Newtonsoft.Json;
using SyvoLia.Baseclasses;
using log4net;
using SyvoLia.WorkManagement;

namespace IMOService
{
    public class WorkManagement : IWorkManager
    {
        /// <summary>
        /// Returned by GetVehicleLinks: Ok only while the communication state is Connected, since
        /// FetchData returns true on every path.
        /// </summary>
        public enum DataStateEnum
        {
            DataNotAvailable,
            Ok
        }

        public enum ObjectTypeEnum
        {
            VehicleData
        }

        public delegate void FetchCompleteDelegate(WorkManagement.ObjectTypeEnum type);

        /// <summary>
        /// When set, InitializeLocation still records the location's name and ID in LocationIDs,
        /// but returns before sending requests or dependencies to the server.
        /// </summary>
        public bool SkipLocationInit = false;

        public event FetchCompleteDelegate FetchCompleteEvent;
        public static ILog Logger = LogManager.GetLogger(typeof(WorkManagement));

        /// <summary>
        /// Of these options, SaveData and ReadSettings persist only
        /// DelayAfterEachStartOrFinishTaskCall and ShowMessageAfterServerError (settings blob
        /// version 2); the others keep these defaults each time the plug-in is created.
        /// </summary>
        public class UserSettings
        {
            public enum SchedulerEventModeEnum
            {
                Default,
                Recorded,
                Replayed
            };

            /// <summary>
            /// When true, each failed attempt in CallUrl also reports through ServerErrorCallback,
            /// if one is set.
            /// </summary>
            public bool ShowMessageAfterServerError = false;
            /// <summary>
            /// Hours ahead of the simulation time for which CallScheduleOptimizer fetches tasks
            /// without equipment into NonVehicleTasks.
            /// </summary>
            public int TimeFrameForNonVehicleTasks = 10;
            /// <summary>
            /// Hours ahead of the simulation time within which CheckAndProcessPendingRequests
            /// dispatches planned tasks.
            /// </summary>
            public int TimeFrameForDispatchingTasks = 10;
            /// <summary>
            /// Minimum hours of simulation time between two server checks, kept separately for
            /// pending dispatches and for non-vehicle tasks; with 2, a check at 08:00 blocks the
            /// next one until 10:00.
            /// </summary>
            public int TimeIntervalForServerChecking = 2;
            /// <summary>
            /// Recorded appends each server-decided assignment to EventFile; Replayed answers
            /// GetWorkLocationForVehicle from that file and skips the server calls; Default does
            /// neither.
            /// </summary>
            public SchedulerEventModeEnum SchedulerEventsMode = SchedulerEventModeEnum.Recorded;
            /// <summary>
            /// One line per recorded query, either Base64 of a BinaryFormatter object or the word
            /// null; SetSimulationModel deletes the file when a Recorded run starts.
            /// </summary>
            public string EventFile = @"c:\temp\schedulerevent171011.txt";
            /// <summary>
            /// Milliseconds that StartTask and FinishTask block the calling thread after reporting
            /// to the server; FinishTask skips the wait in Replayed mode.
            /// </summary>
            public int DelayAfterEachStartOrFinishTaskCall = 1500;
        }

        /// <summary>
        /// Set by Form1 after the user accepts the settings; Close then saves both setting blobs
        /// through the host.
        /// </summary>
        public bool Dirty = false;

        /// <summary>
        /// Once the optimizer has been run from CheckAndProcessPendingRequests in a run, later
        /// calls there skip it; SetSimulationModel resets this.
        /// </summary>
        private bool checkRequestsCalled = false;

        internal UserSettings settings = new UserSettings();

        /// <summary>
        /// Timestamps that throttle server checks and server time setting.
        /// </summary>
        private class StatusInfo
        {
            /// <summary>
            /// Simulation date last sent by SetTime with checkLastAdjustedTime; SetTime sends
            /// nothing for a date equal to it.
            /// </summary>
            public DateTime LastServerTimeValue = DateTime.MinValue;
            /// <summary>
            /// Wall clock time (DateTime.Now) of that set; MinValue means no time has been set yet,
            /// which turns off the drift check in SetTime.
            /// </summary>
            public DateTime LastTimeServerTimeSet = DateTime.MinValue;

            public DateTime LastTimeServerCheckedForNonVehicleTasks = DateTime.MinValue;
            public DateTime LastTimeServerCheckedForDispatchingTasks = DateTime.MinValue;

            /// <summary>
            /// Leaves LastServerTimeValue as it is, so SetTime still skips a date equal to the last
            /// one sent before the reset.
            /// </summary>
            public void Clear()
            {
                LastTimeServerTimeSet = LastTimeServerCheckedForDispatchingTasks = LastTimeServerCheckedForNonVehicleTasks = DateTime.MinValue;
            }
        };

        /// <summary>
        /// Upper limit on the rounds sent per location: an estimate of 8 rounds becomes 5, while 3
        /// stays 3.
        /// </summary>
        private const int MaxAllowedRounds = 5;

        /// <summary>
        /// Payload of a simulator time event: StartTimer fills it and TimeEventCallback gets it
        /// back, using ObjectId as the vehicle ID and TimerId to pick the handler.
        /// </summary>
        public class TimeInfo
        {
            public uint TimerId;
            public Guid ObjectId;
            public object UserData;
            
            public TimeInfo(Guid objectId, uint timerId)
            {
                ObjectId = objectId;
                TimerId = timerId;
            }
        }

        /// <summary>
        /// JSON body of the interruption pause in PauseTask; the constructor stores assignmentId as
        /// SegmentRequirementId.
        /// </summary>
        public class AddInterruptionRequest
        {
            public int EstimatedDuration;
            public string Message;
            public string Reason;
            public uint SegmentRequirementId;

            public AddInterruptionRequest(int duration, string message, string reason, uint assignmentId)
            {
                EstimatedDuration = duration;
                SegmentRequirementId = assignmentId;
                Message = message;
                Reason = reason;
            }
        }

        // event types
        private const uint Ident_Broken = 4646467;
        /// <summary>
        /// Ident_Broken and Ident_WorkTime are the timer IDs handed to the simulator and switched
        /// on in TimeEventCallback; TimersRunning allows one of each per vehicle.
        /// </summary>
        private const uint Ident_WorkTime = 487984321;

        /// <summary>
        /// Connection state written by ImoWorkerThread and Close, and read by CallUrl,
        /// StatusDescription and the public calls that act only when Connected.
        /// </summary>
        private class ImoCommunicationStatus
        {
            public CommunicationStateEnum CommunicationState = CommunicationStateEnum.None;
            public string CommunicationFailureState;
            /// <summary>
            /// Milliseconds ImoWorkerThread sleeps between failed connection attempts.
            /// </summary>
            public int RetryInterval = 5000; // ms
            /// <summary>
            /// Loop condition of ImoWorkerThread; Close clears it and StartServerCommunication sets
            /// it again.
            /// </summary>
            public bool RunCommunication = true;
        }

        /// <summary>
        /// StartServerCommunication aborts and replaces this thread; Close interrupts it only while
        /// it is in a wait state.
        /// </summary>
        private Thread ImoWorkerThreadHandle = null;
        /// <summary>
        /// Chooses one of the breakdown reasons sent with a pause in VehicleStateChanged.
        /// </summary>
        private Random rnd = new Random();
        /// <summary>
        /// Work overruns are reported this many seconds before the estimated end: with an end at
        /// 10:00 and the default 900, an earlier UpdateProgress call defers its report to 09:45.
        /// </summary>
        public double TimeLimitToReportAdditionalWorkTime = 900; // sec
        private const int PendingDispatchRetryInterval = 1000; // ms
        /// <summary>
        /// Module and entry keys under which the host stores the two setting blobs that
        /// InitializePlugin reads and SaveData writes.
        /// </summary>
        private const string moduleId = "Imo";
        private const string settingId = "Settings";
        private const string vehicleLinksId = "Links";

        /// <summary>
        /// Start date of the current run, set by SetSimulationModel. The first InitializeLocation
        /// call after it clears the vehicles' unavailable periods on the server and resets it to
        /// MinValue, so the clearing happens once per run.
        /// </summary>
        private DateTime InitialStartTime = DateTime.MinValue;

        /// <summary>
        /// Number of event-file lines already consumed in Replayed mode; GetNextSavedEvent skips
        /// this many lines and then reads one.
        /// </summary>
        private int savedEventIndex = 0;

        /// <summary>
        /// BitVector32.CreateMask() with no argument gives the first bit (value 1); the links blob
        /// sets it when VehicleLinks is null.
        /// </summary>
        protected static readonly int VehicleLinksEmpty = BitVector32.CreateMask();

        private StatusInfo status = new StatusInfo();

        private DateTime LastSyncedTime = DateTime.MinValue;

        /// <summary>
        /// AddPendingDispatch and RemovePendingDispatch take this lock around their change.
        /// </summary>
        private object pendingDispatchLock = new object();
        /// <summary>
        /// Request IDs from SendActivtiesForLocation that still wait to be dispatched.
        /// CheckAndProcessPendingRequests dispatches those whose ID equals the OrderNumber of a
        /// task planned soon; StartServerCommunication and SetSimulationModel empty the list.
        /// </summary>
        private List<string> pendingDispatches = new List<string>();

        /// <summary>
        /// Maps a location name to its simulation location ID. GetWorkLocationForVehicle maps a
        /// server task's Location through it, and Add throws if two locations share a name.
        /// </summary>
        private Dictionary<string, Guid> LocationIDs = new Dictionary<string, Guid>();

        /// <summary>
        /// Identifies this plug-in in the simulator's AddTimeEvent and RemoveTimeEvent calls.
        /// </summary>
        private Guid pluginID = new Guid("46EE8E03-CA54-4a75-9859-CADDC73FB8B8");

        /// <summary>
        /// Seconds by which a finish may deviate from the task's planned or estimated end before
        /// FinishTask runs the optimizer again.
        /// </summary>
        private const int MinimumTimeDifferenceForReschedule = 600; // seconds

        /// <summary>
        /// Milliseconds CallUrl waits between attempts.
        /// </summary>
        private const int CallUrlRetryInterval = 20000; //ms

        /// <summary>
        /// Holds only the vehicles that were active when SetSimulationModel ran; the indexer used
        /// throughout throws KeyNotFoundException for any other ID.
        /// </summary>
        private Dictionary<Guid, VehicleStatusInfo> VehicleStatus = new Dictionary<Guid, VehicleStatusInfo>();
        /// <summary>
        /// Entries are created by SendActivtiesForLocation or, if still missing, by StartTask;
        /// ChangeLocationID moves them to a new key.
        /// </summary>
        private Dictionary<Guid, LocationStatusInfo> LocationStatus = new Dictionary<Guid, LocationStatusInfo>();
        /// <summary>
        /// Maps a slave location ID to the master location IDs whose requests did not exist yet
        /// when the slave was initialized; InitializeLocation resolves and removes them as the
        /// masters arrive.
        /// </summary>
        private Dictionary<Guid, List<Guid>> slaveLocationsWaitingForMasterInitialization = null;

        /// <summary>
        /// Tasks without equipment, replaced by CallScheduleOptimizer whenever GetNonVehicleTasks
        /// returns a list; StartTask picks from it and FinishTask removes the finished task.
        /// </summary>
        private List<WorkTask> NonVehicleTasks = null;

        private ImoCommunicationStatus ImoStatus = new ImoCommunicationStatus();
        /// <summary>
        /// Milliseconds of slack in SetTime's comparison of wall clock progress with simulation
        /// time progress.
        /// </summary>
        private const int timeAdjustmentBuffer = 1000; // millies

        //***** WEB SERVICE METHODS ******//

        // these methods are called directly .eg. api/task for returning equipment
        private string enumerateEquipmentMethod = "enumerateequipment";
        /// <summary>
        /// Appended to the base URLs by the URL properties below.
        /// </summary>
        private string enumerateNonVehicleTasksMethod = "taskswithoutequipment";
        private string createRequestMethod = "CreateRequest";
        private string dispatchRequestMethod = "DispatchRequest";

        // these methods must go together with the specific equipment id
        private string getForEquipmentMethod = "forEquipment";

        private string startTaskMethod = "start";
        private string setTimeMethod = "set";
        private string getTimeMethod = "get";
        private string resetTimeMethod = "reset";
        private string finishTaskMethod = "finish";
        private string finishTaskDirectMethod = "direct/finish";
        private string pauseTaskMethod = "pause";
        private string resumeTaskMethod = "resume";
        private string updateTaskMethod = "updateprogress";
        private string getTaskDetailsMethod = "direct/details";
        private string getTaskDetailsForNonVehicleTaskMethod = "direct/details";
        private string startTaskDirectMethod = "direct/start";

        private string setVehicleAvailableMethod = "Capability/Equipment";
        private string deleteVehicleAvailableMethod = "Capability/Equipment";
        private string setLocationAvailableMethod = "ProcessSegment";
        private string addPrecedenceConstraintMethod = "addprecedenceconstraint";
        private string forEquipmentAndStatusMethod = "forequipmentandstatus";

        /// <summary>
        /// Status line callback of the host: each step passes a text before a server call and null
        /// afterwards to clear it.
        /// </summary>
        public MessageCallbackDelegate ActivityCallback { get; set; }
        /// <summary>
        /// Receives a message after failed server calls when ShowMessageAfterServerError is set.
        /// </summary>
        public MessageCallbackDelegate ServerErrorCallback { get; set; }

        public bool LogActivity { get; set; }

        /// <summary>
        /// Text for the status label of the settings form, chosen by the communication state.
        /// </summary>
        public string StatusDescription
        {
            get
            {
                switch (ImoStatus.CommunicationState)
                {
                    case CommunicationStateEnum.None:
                        if (string.IsNullOrEmpty(ServerBaseAddress))
                            return "No server address is set. Use settings to set a server address.";
                        else
                            return "Communication not started. Specify correct settings in the IMO settings!"; 
                            
                    case CommunicationStateEnum.Failure:
                        return string.Format("Failure to establish communication with the remote server at address {0}\nCommunication message:{1}.", ServerBaseAddress, ImoStatus.CommunicationFailureState);

                    case CommunicationStateEnum.Connected:
                        return "Communication established";

                    default:
                        return "Undefined state";
                }
            }
        }

        public Guid PluginID
        {
            get { return pluginID; }
        }

        public string Name
        {
            get { return "DRAVEVIO Work manager"; }
        }

        /// <summary>
        /// Builds a new list on each call, holding the single work method with ID 1.
        /// </summary>
        public List<WorkMethod> WorkMethods
        {
            get
            {
                return new List<WorkMethod>() { new WorkMethod(1, "DRAVEVIO work engine") };
            }
        }

        public int ActiveWorkMode
        {
            get;
            set;
        }

        public CommunicationStateEnum CommunicationState
        {
            get { return ImoStatus.CommunicationState; }
        }

        /// <summary>
        /// Returned by TimeSyncHandler as the simulation seconds to the next sync; SaveData and
        /// ReadSettings copy it from IMOSettings.TimeSyncInterval.
        /// </summary>
        public int SimulationTimeSyncInterval { get; set; }
        public int WallClockInterval { get; set; }

        /// <summary>
        /// Cache of the decrypted password; SaveData sets it back to null so that the next read
        /// decrypts the newly stored value.
        /// </summary>
        String password = null;

        private String Password
        {
            get
            {
                // StringCipher.Decrypt returns an empty string for an empty stored value, so
                // without a saved password this yields an empty password.
                if (password == null)
                    password = Crypto.StringCipher.Decrypt(IMOSettings.Default.Password, "PASSPHRASE_PLACEHOLDER");
                return password;
            }
        }

        /// <summary>
        /// Copied from IMOSettings only in SaveData and ReadSettings; until one of them runs it is
        /// null.
        /// </summary>
        private string UserName;

        private string serverBaseAddress;
        internal string ServerBaseAddress
        {
            get { return serverBaseAddress; }
            // Only stores the value; communication is restarted separately, as Form1 does through
            // StartServerCommunication.
            set
            {
                if (serverBaseAddress != value)
                {
                    serverBaseAddress = value;
                }
            }
        }

        // Web service full paths
        private String WebServiceOperatorStationUrl
        {
            get
            {
                if (ServerBaseAddress == null)
                    return null;

                return "http://" + ServerBaseAddress + "/imo/api/OperatorStation/tasks/";
            }
        }

        private String WebServiceProductionUrl
        {
            get
            {
                if (ServerBaseAddress == null)
                    return null;

                return "http://" + ServerBaseAddress + "/imo/api/TestOrchestrator/";
            }
        }

        private String WebServiceOperatorStationInterruptionUrl
        {
            get
            {
                if (ServerBaseAddress == null)
                    return null;

                return "http://" + ServerBaseAddress + "/imo/api/operatorstation/interruption/";
            }
        }

        private String WebServiceKMUrl
        {
            get
            {
                if (ServerBaseAddress == null)
                    return null;

                return "http://" + ServerBaseAddress + "/km/api/";
            }
        }

        private string WebServiceTimeUrl
        {
            get
            {
                if (ServerBaseAddress == null)
                    return null;

                return "http://" + ServerBaseAddress + "/imo/api/time/";
            }
        }

        private string WebServiceOperationsRequestUrl
        {
            get
            {
                if (ServerBaseAddress == null)
                    return null;

                return "http://" + ServerBaseAddress + "/imo/api/operationsrequest/";
            }
        }

        /// <summary>
        /// GetTasksUpUntil appends -1 or -2 and status queries, for example
        /// forequipmentandstatus/-1?status=0&amp;status=10.
        /// </summary>
        private String GetTaskDetailsUrl
        {
            get { return WebServiceOperatorStationUrl + forEquipmentAndStatusMethod; }
        }

        private String EnumerateEquipmentUrl
        {
            get { return WebServiceOperatorStationUrl + enumerateEquipmentMethod; }
        }

        private String EnumerateNonVehicleTasksUrl
        {
            get { return WebServiceOperatorStationUrl + enumerateNonVehicleTasksMethod; }
        }

        private string CreateRequestUrl
        {
            get { return WebServiceProductionUrl + createRequestMethod; }
        }

        private string DispatchRequestUrl
        {
            get { return WebServiceProductionUrl + dispatchRequestMethod; }
        }

        /// <summary>
        /// GetWorkLocationForVehicle appends /{ImoID} of the vehicle's equipment.
        /// </summary>
        private string GetForEquipmentUrl
        {
            get { return WebServiceOperatorStationUrl + getForEquipmentMethod; }
        }
        private string StartTaskUrl
        {
            get { return WebServiceOperatorStationUrl + startTaskMethod; }
        }

        private string EnumeratateTasksUrl
        {
            get { return WebServiceOperatorStationUrl + "enumeratetasks"; }
        }

        private string StartTaskDirectUrl
        {
            get { return WebServiceOperatorStationUrl + startTaskDirectMethod; }
        }

        private string FinishTaskUrl
        {
            get { return WebServiceOperatorStationUrl + finishTaskMethod; }
        }
        private string FinishTaskDirectUrl
        {
            get { return WebServiceOperatorStationUrl + finishTaskDirectMethod; }
        }
        /// <summary>
        /// Uses the interruption base URL, unlike PauseTaskUrl; PauseTask picks between the two by
        /// whether task info is given.
        /// </summary>
        private string PauseTaskWithInterruptionUrl
        {
            get { return WebServiceOperatorStationInterruptionUrl + pauseTaskMethod; }
        }
        private string PauseTaskUrl
        {
            get { return WebServiceOperatorStationUrl + pauseTaskMethod; }
        }
        private string UpdateTaskUrl
        {
            get { return WebServiceOperatorStationUrl + updateTaskMethod; }
        }
        private string ResumeTaskUrl
        {
            get { return WebServiceOperatorStationUrl + resumeTaskMethod; }
        }
        private string GetTaskWithDetailsUrl
        {
            get { return WebServiceOperatorStationUrl + getTaskDetailsMethod; }
        }
        private string GetTaskDetailsForNonVehicleTaskUrl
        {
            get { return WebServiceOperatorStationUrl + getTaskDetailsForNonVehicleTaskMethod; }
        }

        private string SetTimeUrl
        {
            get { return WebServiceTimeUrl + setTimeMethod; }
        }
        private string GetTimeUrl
        {
            get { return WebServiceTimeUrl + getTimeMethod; }
        }

        /// <summary>
        /// SetVehicleAvailableUrl and DeleteVehicleAvailableUrl share one path; the calls differ by
        /// HTTP method, query and body.
        /// </summary>
        private string SetVehicleAvailableUrl
        {
            get { return WebServiceKMUrl + setVehicleAvailableMethod; }
        }

        private string SetLocationAvailableUrl
        {
            get { return WebServiceKMUrl + setLocationAvailableMethod; }
        }

        private string SetLocationDependencyUrl
        {
            get { return WebServiceOperationsRequestUrl + addPrecedenceConstraintMethod;}
        }

        private string DeleteVehicleAvailableUrl
        {
            get { return WebServiceKMUrl + deleteVehicleAvailableMethod; }
        }

        /// <summary>
        /// Host of the plug-in; while it is null, settings are neither read in InitializePlugin nor
        /// stored by SaveData.
        /// </summary>
        private IWorkManagerHost Host;

        /// <summary>
        /// Created on the first GetRibbonGroup call and reused afterwards.
        /// </summary>
        private Form1 guiForm;

        internal ModelDataHolder ModelData;
        private ISimulator TheSimulator;
        /// <summary>
        /// Null until read from settings or fetched; SaveData records the null case in a flag bit.
        /// </summary>
        private List<LinkInfo> VehicleLinks = null;

        /// <summary>
        /// Availability record exchanged as JSON with the WebServiceKMUrl endpoints; the Id the
        /// server assigns is what a later DELETE names.
        /// </summary>
        private class AvailabilityInfo
        {
            public enum AvailabilityType
            {
                Available,
                Unattainable
            };
            public enum RecurrenceType
            {
                Single
            }

            public uint Id;
            public int EntityTypeId;
            public int VersionId;
            public string Description;
            public AvailabilityType Type = AvailabilityType.Available;
            public RecurrenceType Recurrence = RecurrenceType.Single;
            public DateTime StartTime;
            public DateTime EndTime;
            public DateTime RepeatUntil;
            public object CustomProperties;

            public AvailabilityInfo(AvailabilityType type, string description, DateTime start, DateTime end)
            {
                StartTime = start;
                EndTime = end;
                Type = type;
                Description = description;
            }
        }
        /// <summary>
        /// Equipment record returned by the enumerate-equipment call; FetchData matches links to it
        /// by Id.
        /// </summary>
        public class Equipment
        {
            public int Id;
            public string Name;
            public string Alias;
            public string Description;
        }

        /// <summary>
        /// Task record from the server. It travels in AssignedWorkInformation.UserData and is
        /// written with it to the event file by BinaryFormatter, which needs the Serializable
        /// attribute. Throughout the class, an EstimatedEnd of MinValue means the PlannedEnd
        /// applies.
        /// </summary>
        [System.Serializable]
        public class WorkTask
        {
            public int Id;
            public string Location;
            public string Name;
            public string OrderNumber;
            public DateTime EstimatedEnd;
            public DateTime ActualStart;
            public DateTime ActualEnd;
            public DateTime PlannedEnd;
            public DateTime PlannedStart;
            public uint SegmentRequirementId;
            public string StatusDisplay;
            public decimal PercentDone;
        }

        /// <summary>
        /// Per-vehicle run state: last started activity, current assignment, pause flag,
        /// unavailability record and running timers.
        /// </summary>
        private class VehicleStatusInfo
        {
            public ActivityInfoForPlugin LastActivityDone = null;
            /// <summary>
            /// True for the same working states that VehicleStateChanged switches on; Broken,
            /// Loading, Unloading and all other states count as inactive.
            /// </summary>
            public bool Active
            {
                get
                {
                    switch (State)
                    {
                        case ObjectStateEnum.BackingLoaded:
                        case ObjectStateEnum.Dispatched:
                        case ObjectStateEnum.DrivingLoaded:
                        case ObjectStateEnum.ProcessingLoading:
                        case ObjectStateEnum.ProcessingUnloading:
                        case ObjectStateEnum.TippingLoaded:
                        case ObjectStateEnum.ProcessingOtherTask:

                            return true;

                        default:

                            return false;
                    }
                }
            }

            /// <summary>
            /// Starts as BackingLoaded, an active state, so a vehicle's first report of a working
            /// state changes nothing in VehicleStateChanged.
            /// </summary>
            public ObjectStateEnum State = ObjectStateEnum.BackingLoaded;
            public AssignedWorkInformation NextAssignedTask
            {
                get
                {
                    return nextAssignedTask;
                }
                set
                {
                    nextAssignedTask = value;
                }
            }
            private AssignedWorkInformation nextAssignedTask = null;
            /// <summary>
            /// Set when a task is paused; the next change into a working state resumes the task on
            /// the server and clears it.
            /// </summary>
            public bool ShallReportResume = false;
            /// <summary>
            /// Unavailability record returned by the server; SetVehicleAvailableState extends it
            /// while set and deletes it when the vehicle becomes available again.
            /// </summary>
            public AvailabilityInfo OngoingNonAvailablability;
            /// <summary>
            /// Timer IDs this plug-in has registered with the simulator for the vehicle; StartTimer
            /// uses it to restart rather than duplicate a timer.
            /// </summary>
            public HashSet<uint> TimersRunning = new HashSet<uint>();
        }

        /// <summary>
        /// Per-location run state: start flag, request IDs from the server, the current task
        /// without equipment and the round numbering of order numbers.
        /// </summary>
        private class LocationStatusInfo
        {
            /// <summary>
            /// StartTask sets it and returns early while it is set; FinishTask clears it and
            /// refuses to finish when it is not set.
            /// </summary>
            public bool ActivityStarted = false;
            public AvailabilityInfo OngoingNonAvailablability;
            /// <summary>
            /// Request IDs in the order SendActivtiesForLocation received them; the first and last
            /// link this location to its master and slave locations.
            /// </summary>
            public List<string> RequestIdList = new List<string>();
            public bool InternalDependencyLost = false;

            public string FirstRequestId
            {
                get
                {
                    if (RequestIdList == null || RequestIdList.Count == 0)
                        return null;

                    return RequestIdList[0];
                }
            }

            public string LastRequestId
            {
                get
                {
                    if (RequestIdList == null || RequestIdList.Count == 0)
                        return null;

                    return RequestIdList[RequestIdList.Count - 1];
                }
            }

            /// <summary>
            /// Round number per order number, in order of first appearance: A gets 0, B gets 1, and
            /// A asked again still gets 0.
            /// </summary>
            private Dictionary<string, int> OrderNumberRounds = new Dictionary<string, int>();

            public WorkTask CurrentNonVehicleTask = null;

            public int GetRoundForWorkTask(WorkTask wt)
            {
                if (!OrderNumberRounds.ContainsKey(wt.OrderNumber))
                    OrderNumberRounds.Add(wt.OrderNumber, OrderNumberRounds.Count);

                return OrderNumberRounds[wt.OrderNumber];
            }
        }

        /// <summary>
        /// Created by TestImoService on the worker thread; used by CallScheduleOptimizer and
        /// stopped by Close.
        /// </summary>
        public OptimizerClient schedulerClient;

        public WorkManagement()
        {
        }

        public void InitializePlugin(IWorkManagerHost host, ModelDataHolder modelData)
        {
            Host = host;
            ModelData = modelData;
            // In Replayed mode no settings are read and no communication is started, so every
            // CallUrl returns null.
            if (settings.SchedulerEventsMode == UserSettings.SchedulerEventModeEnum.Replayed)
                return;

            // On initial start, check if settings file exists and get the module specific settings

            if (host != null)
            {
                // Address before the settings are read. On a newly created plug-in it is null, so
                // any stored address starts communication below.
                string oldBaseAddress = ServerBaseAddress;
                string addInfo;

                // read settings
                byte[] data;
                data = host.ReadSettings(moduleId, settingId);
                if (data != null)
                {
                    ReadSettings(data, SettingTypeEnum.Settings, out addInfo);
                    // ReadSettings has set ServerBaseAddress from the blob; copying it into
                    // IMOSettings keeps the two stores in step.
                    IMOSettings.Default.BaseAddress = ServerBaseAddress;
                    IMOSettings.Default.Save();
                }
                else
                {
                    // From old settings
                    ServerBaseAddress = IMOSettings.Default.BaseAddress;
                }

                // The links blob is read in either case; without it, VehicleLinks stays as it was.
                data = host.ReadSettings(moduleId, vehicleLinksId);
                if (data != null)
                {
                    ReadSettings(data, SettingTypeEnum.VehicleLinks, out addInfo);
                }

                // no need for setting new communication, if the address is the saved address
                if (!string.IsNullOrEmpty(ServerBaseAddress) && ServerBaseAddress != oldBaseAddress)
                {
                    // Communication starts only when an address is known and differs from the one
                    // held before the settings were read.
                    StartServerCommunication();
                }
            }
        }

        public bool Verify(out string error)
        {
            // Fails when no links exist, or when fewer links than active vehicles join an active
            // vehicle by ID: 3 active vehicles with 2 linked give 2 ≠ 3 and an error.
            error = "";
            var v = ModelData.Vehicles.Cast<MineVehicle>().Where(o => o.IsActive).ToList();

            if (v != null)
            {
                if (VehicleLinks == null)
                {
                    error = "No vehicles have been paired. Use Match Vehicle for this plugin to match simulation vehicles with IMO vehicles!";
                }
                else
                {
                    var join = VehicleLinks.Join(v, link => link.SyvoLiaID, veh => veh.ID, (link, veh) => veh.ID);
                    if (join.Count() != v.Count)
                        error = "Not all vehicles have been paired. Use Match Vehicle for this plugin to match simulation vehicles with IMO vehicles!";
                }
            }

            if (string.IsNullOrEmpty(error))
                return true;

            return false;
        }

        public object GetRibbonGroup()
        {

            // place main GUI texts in form
            if (guiForm == null)
                guiForm = new Form1(this);

            // The form, and with it the ribbon group, is built once and reused.
            return guiForm.GetRibbonGroup();
        }

        public void Close()
        {
            // Nothing was started in Replayed mode, so nothing is stopped or saved.
            if (settings.SchedulerEventsMode == UserSettings.SchedulerEventModeEnum.Replayed)
                return;

            if (schedulerClient != null)
                schedulerClient.StopProcessing();

            // With the state at None, CallUrl sends nothing more and StartServerCommunication may
            // start again.
            ImoStatus.CommunicationState = CommunicationStateEnum.None;
            if (Dirty && Host != null)
            {
                string error;

                SaveData(SettingTypeEnum.Settings, out error);
                SaveData(SettingTypeEnum.VehicleLinks, out error);
            }
            ImoStatus.RunCommunication = false;
            // Only a worker in a wait state is interrupted; in its retry sleep this ends its loop,
            // otherwise the cleared RunCommunication ends it.
            if (ImoWorkerThreadHandle != null && (ImoWorkerThreadHandle.ThreadState == System.Threading.ThreadState.WaitSleepJoin))
            {
                ImoWorkerThreadHandle.Interrupt();
            }
        }

        /// <summary>
        /// Get all vehicle links from a remote source
        /// </summary>
        public bool FetchData(bool refresh)
        {
            // A first link without its equipment object forces a refresh even when none was asked
            // for.
            if (!refresh && VehicleLinks != null && VehicleLinks.Count > 0 && VehicleLinks[0].TheEquipment == null)
                refresh = true;

            List<Equipment> list = null;

            // The server is queried only when links are missing or a refresh is due; GetAssets
            // returns null on any error.
            if (VehicleLinks == null || refresh)
                list = GetAssets(null);

            if (VehicleLinks == null)
                VehicleLinks = new List<LinkInfo>();
            else
            {
                // With existing links and no refresh, the list is used as it is.
                if (!refresh)
                    return true;

                for (int i = 0; i < VehicleLinks.Count; i++)
                {
                    // Links with ImoID 0 are dropped, and i-- keeps the index on the element that
                    // moved up; the others lose their equipment object until matched again below.
                    if (VehicleLinks[i].ImoID == 0)
                        VehicleLinks.RemoveAt(i--);
                    else
                        VehicleLinks[i].TheEquipment = null;
                }
            }

            if (list != null && list.Count > 0)
            {
                LinkInfo li = null;

                for (int i = 0; i < list.Count; i++)
                {
                    // Matches by equipment Id: known equipment updates the link's name and object,
                    // while new equipment gets an unpaired link with Guid.Empty. Links to
                    // equipment no longer listed keep a null equipment object.
                    li = VehicleLinks.Where(o => o.ImoID == list[i].Id).FirstOrDefault();
                    if (li == null)
                    {
                        li = new LinkInfo(Guid.Empty, list[i].Id, list[i].Name);
                        li.TheEquipment = list[i];
                        VehicleLinks.Add(li);
                    }
                    else
                    {
                        li.ImoName = list[i].Name;
                        li.TheEquipment = list[i];
                    }
                }
            }

            // Every path of this method returns true.
            return true;
        }

        public bool SetSimulationModel(ISimulator simulator, DateTime startDate)
        {
            if (ModelData == null)
                return false;

            // Resets all per-run state; only vehicles active now get a VehicleStatus entry.
            TheSimulator = simulator;
            InitialStartTime = startDate;
            status.Clear();
            if (NonVehicleTasks != null)
                NonVehicleTasks.Clear();

            VehicleStatus.Clear();
            LocationStatus.Clear();
            LocationIDs.Clear();
            pendingDispatches.Clear();
            checkRequestsCalled = false;
            savedEventIndex = 0;

            for (int i = 0; i < ModelData.Vehicles.Count; i++)
            {
                if (ModelData.Vehicles[i].IsActive)
                    VehicleStatus.Add(ModelData.Vehicles[i].ID, new VehicleStatusInfo());
            }

            // A new recording starts with an empty event file
            if (settings.SchedulerEventsMode == UserSettings.SchedulerEventModeEnum.Recorded && File.Exists(settings.EventFile))
                File.Delete(settings.EventFile);

            // Both check times are at MinValue, so the first checks of the run go to the server at
            // once.
            status.LastTimeServerCheckedForDispatchingTasks = DateTime.MinValue;
            status.LastTimeServerCheckedForNonVehicleTasks = DateTime.MinValue;

            return true;
        }

        /// <summary>
        /// Dispatches pending requests whose tasks are planned to start soon.
        /// </summary>
        /// <returns>True if the server was checked for pending requests</returns>
        public bool CheckAndProcessPendingRequests()
        {
            // Runs only while dispatches are pending, and at most once per
            // TimeIntervalForServerChecking hours of simulation time.
            if (pendingDispatches != null && pendingDispatches.Count > 0)
            {
                if (status.LastTimeServerCheckedForDispatchingTasks.AddHours(settings.TimeIntervalForServerChecking) > TheSimulator.CurrentSimulationDate)
                    return false;

                status.LastTimeServerCheckedForDispatchingTasks = TheSimulator.CurrentSimulationDate;

                string error;
                // The optimizer runs only until it first succeeds in a run; later passes go
                // straight to the task list.
                if (checkRequestsCalled || CallScheduleOptimizer(out error))
                {
                    checkRequestsCalled = true;

                    DateTime untilTime = TheSimulator.CurrentSimulationDate.AddHours(settings.TimeFrameForDispatchingTasks);
                    // Asks the -1 path with the status codes 0 and 10 for tasks planned to start
                    // within TimeFrameForDispatchingTasks hours.
                    List<WorkTask> plannedSoon = GetTasksUpUntil(untilTime, false, new int[] { 0, 10 });
                    if (plannedSoon != null)
                    {
                        int index = 0;
                        for (int j = 0; j < plannedSoon.Count; j++)
                        {
                            // A pending entry matches when its request ID equals the task's
                            // OrderNumber; the first failed dispatch ends the loop and leaves that
                            // request and later ones pending.
                            index = pendingDispatches.FindIndex(s => s == plannedSoon[j].OrderNumber);
                            if (index >= 0)
                            {
                                string requestId = pendingDispatches[index];
                                if (ActivityCallback != null)
                                    ActivityCallback("Dispatching task " + requestId);

                                if (DispatchRequest(requestId, out error))
                                    RemovePendingDispatch(index);
                                else
                                {
                                    Logger.ErrorFormat("Could not dispatch request {0}. Error message: {1}", requestId, error);
                                    break;
                                }
                            }
                        }
                    }

                    if (ActivityCallback != null)
                        ActivityCallback(null);
                }
                else
                {
                    Logger.ErrorFormat("Could not schedule requests. Error message: {0}", error);
                }

                // True once the throttle let the check through, even when the optimizer call
                // failed.
                return true;
            }

            return false;
        }

        private List<WorkTask> GetTasksUpUntil(DateTime time, bool onlyForNonVehicleTasks, int[] statusCodes)
        {
            List<WorkTask> nonDispatchedTasks = null;
            string error;
            string url;

            LogMessage(string.Format("Get planned requests which are planned to start before {0}",time));

            // onlyForNonVehicleTasks selects the -2 path, otherwise -1; status codes {0, 10} then
            // add ?status=0&status=10.
            if (onlyForNonVehicleTasks)
                url = string.Format("{0}/{1}", GetTaskDetailsUrl, -2);
            else
                url = string.Format("{0}/{1}", GetTaskDetailsUrl, -1);
            for (int i = 0; i < statusCodes.Length; i++)
            {
                url += string.Format("{0}status={1}", i==0 ? "?" : "&", statusCodes[i]);
            }

            var result = CallUrl(url, null, null, WebRequestMethodEnum.Get, true, out error);
            if (result != null)
            {
                nonDispatchedTasks = JsonConvert.DeserializeObject<List<WorkTask>>(result, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                 // Null when the call fails; otherwise only tasks planned to start at or before
                 // the limit remain.
                 nonDispatchedTasks = nonDispatchedTasks.Where(o => o.PlannedStart <= time).ToList();
             }
            else
            {
                if (LogActivity) Logger.ErrorFormat("Call to get planned requests resulted in an error: {0}", error == null ? "no error code" : error);
            }

            return nonDispatchedTasks;
        }

        private void SetDependency(string masterRequestId, string slaveRequestId)
        {
            LogMessage(string.Format("Dependency between requests {0} and {1} is set.", masterRequestId, slaveRequestId));
            
            // Build and get Url
            string error;
            // Both request IDs are escaped into the query; Uri.EscapeDataString throws on a null
            // ID.
            var urlSet = string.Format("{0}?predecessorId={1}&successorId={2}", SetLocationDependencyUrl, Uri.EscapeDataString(masterRequestId), Uri.EscapeDataString(slaveRequestId));
            var result = CallUrl(urlSet, null, null, WebRequestMethodEnum.Get, true, out error);
            if (result == null)
                if (LogActivity) Logger.ErrorFormat("Call to set location availability resulted in an error: {0}", error == null ? "no error code" : error);

            if (ActivityCallback != null)
                ActivityCallback(null);
        }

        private void RemoveAllNonAvailablePeriods()
        {
            if (ModelData == null)
                return;
            
            string err;
            // We iterate through all vehicles and remove all their availability data.
            try
            {
                // For each active linked vehicle, asks for its availability records and deletes
                // each one by Id; any exception ends the whole pass and is only logged.
                List<AvailabilityInfo> AvailabilityInformation = null;
                for (int i = 0; i < ModelData.Vehicles.Count; i++)
                {
                    if (ModelData.Vehicles[i].IsActive)
                    {
                        var link = GetVehicleLink(ModelData.Vehicles[i].ID);
                        if (link != null)
                        {
                            var urlSet = string.Format("{0}?equipmentName={1}", SetVehicleAvailableUrl, Uri.EscapeDataString(link.ImoName));
                            // No body is given, so CallUrl leaves the method at the HttpWebRequest
                            // default, and this request goes out as GET.
                            var result = CallUrl(urlSet, null, null, WebRequestMethodEnum.Post, true, out err);
                            if (result != null)
                            {
                                AvailabilityInformation = JsonConvert.DeserializeObject<List<AvailabilityInfo>>(result, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                                if (AvailabilityInformation.Count > 0)
                                {
                                    for (int j = 0; j < AvailabilityInformation.Count; j++)
                                    {
                                        urlSet = string.Format("{0}/{1}", SetVehicleAvailableUrl, AvailabilityInformation[j].Id);
                                        result = CallUrl(urlSet, null, null, WebRequestMethodEnum.Delete, true, out err);
                                    }
                                }
                            }
                            else
                            {
                                if (LogActivity) Logger.ErrorFormat("Call to get vehicle availabilities failed: {0}", err == null ? "no error code" : err);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { Logger.ErrorFormat("Error when clearing all capabilities:{0}", ex.Message); }
        }

        private AvailabilityInfo SetVehicleAvailableState(Guid vehID, bool available, DateTime start, DateTime end)
        {
            var link = GetVehicleLink(vehID);
            
            if (link != null)
            {
                LogMessage(string.Format("Vehicle {0} sets available state to {1}",link.ImoName, available));
                // At this point no rollback mechanism is done on failure. If
                // it fails the communication should be checked immediately.
                string error;
                AvailabilityInfo e;
                // Becoming available deletes the stored record and clears it. Becoming unavailable
                // posts a new record, or the stored one with a new end, and keeps what the server
                // returns.
                if (available)
                {
                    if (VehicleStatus[vehID].OngoingNonAvailablability == null)
                        Logger.WarnFormat("Vehicle {0} is becoming available, but hasn't any ongoing non-availability set!", link.ImoName);
                    e = VehicleStatus[vehID].OngoingNonAvailablability;

                    if (e != null)
                    {
                        var urlSet = string.Format("{0}/{1}", DeleteVehicleAvailableUrl, e.Id);
                        var result = CallUrl(urlSet, null, null, WebRequestMethodEnum.Delete, true, out error);
                        if (result == null && LogActivity)
                                Logger.ErrorFormat("Call to delete vehicle available failed: {0}", error == null ? "no error code" : error);
                    }
                    VehicleStatus[vehID].OngoingNonAvailablability = null;
                }
                else
                {
                    string url = SetVehicleAvailableUrl;

                    if (VehicleStatus[vehID].OngoingNonAvailablability == null)
                    {
                        // The format names {1}, the escaped equipment name, so the query becomes
                        // ?equipmentName= followed by that name.
                        url = url + string.Format("?equipmentName={1}", SetVehicleAvailableUrl, Uri.EscapeDataString(link.ImoName));
                        e = new AvailabilityInfo(AvailabilityInfo.AvailabilityType.Unattainable, "Broken", start, end);
                    }
                    else
                    {
                        e = VehicleStatus[vehID].OngoingNonAvailablability;
                        // An existing record is sent again with the new end and posted to the bare
                        // URL.
                        e.EndTime = end;
                    }
                    var availabilityInformation = JsonConvert.SerializeObject(e);
                    var result = CallUrl(url, null, availabilityInformation, WebRequestMethodEnum.Post, true, out error);
                    if (result != null)
                    {
                        var av = JsonConvert.DeserializeObject<AvailabilityInfo>(result, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                        VehicleStatus[vehID].OngoingNonAvailablability = av;
                        // Only a successful post returns a record; VehicleStateChanged passes it
                        // to UpdateProgress as the delay cause of a breakdown.
                        return av;
                    }
                    else if (LogActivity) Logger.ErrorFormat("Call to set vehicle availability resulted in an error: {0}", error == null ? "no error code" : error);
                }

                if (ActivityCallback != null)
                    ActivityCallback(null);
            }
            else if (LogActivity) Logger.WarnFormat("Set vehicle availability: Vehicle with id {0} is not found", vehID);

            return null;
            // If there are no links to equipment, no actions will be taken. The simulator itself
            // can either call on other plugins or take default actions.
        }
        private void SetLocationAvailableState(Guid locID, bool available, DateTime start, DateTime end)
        {
            var loc = TheSimulator.GetLocation(locID);

            if (loc != null)
            {
                LogMessage(string.Format("Location {0} set available state to {1}.", loc.LocationName, available));

                // At this point no rollback mechanism is done on failure. If
                // it fails the communication should be checked immediately.
                string error;
                AvailabilityInfo e;
                string url = SetLocationAvailableUrl;
                if (available)
                {
                    if (LocationStatus[locID].OngoingNonAvailablability == null)
                        Logger.WarnFormat("Location {0} is becoming available, but hasn't any ongoing non-availability set!", loc.LocationName);

                    if ((LocationStatus[locID].OngoingNonAvailablability.EndTime - TheSimulator.CurrentSimulationDate).TotalSeconds > MinimumTimeDifferenceForReschedule)
                    {
                        e = LocationStatus[locID].OngoingNonAvailablability;
                        e.EndTime = TheSimulator.CurrentSimulationDate;
                        var availabilityInformation = JsonConvert.SerializeObject(e);
                        var result = CallUrl(url, null, availabilityInformation, WebRequestMethodEnum.Patch, true, out error);
                        if (result == null)
                            if (LogActivity) Logger.ErrorFormat("Call to set vehicle available failed: {0}", error == null ? "no error code" : error);
                    }

                    LocationStatus[locID].OngoingNonAvailablability = null;
                }
                else
                {
                    url = url + string.Format("?procSegName={0}", Uri.EscapeDataString(loc.LocationName));
                    e = new AvailabilityInfo(AvailabilityInfo.AvailabilityType.Unattainable, "Unavailable", start, end);
                    var availabilityInformation = JsonConvert.SerializeObject(e);
                    var result = CallUrl(url, null, availabilityInformation, WebRequestMethodEnum.Put, true, out error);
                    if (result == null)
                    {
                        if (LogActivity) Logger.ErrorFormat("Call to set location availability resulted in an error: {0}", error == null ? "no error code" : error);
                    }
                }

                if (ActivityCallback != null)
                    ActivityCallback(null);
            }
            else if (LogActivity) Logger.WarnFormat("Set location availabilkity: Location with id {0} is not found", locID);
            // If there are no links to equipment, no actions will be taken. The simulator itself
            // can either call on other plugins or take default actions.
        }

        private void LogMessage(string message)
        {
            // Logs with the current simulation time as prefix, and only when LogActivity is set.
            if (LogActivity)
            {
                string simTime = TheSimulator != null ? TheSimulator.CurrentSimulationDate.ToString() : "";
                Logger.InfoFormat("{0}: {1}", simTime, message);
            }
        }

        /// <summary>
        /// Intialize a location. All vehicles which has this location as destination will
        /// be added to the Equipment list. This is needed to prevent the optimizer from
        /// dispatching to many vehicles to the same location if they are all allowed to
        /// execute the same task.
        /// </summary>
        /// <param name="loc">Location to be initialized</param>
        public void InitializeLocation(ISimulationLocationForPlugin loc, List<Guid> dependencyTo)
        {
            // On the first location of a run, the old unavailable periods are cleared once.
            if (InitialStartTime != DateTime.MinValue)
            {
                // First remove all left over equipment. IMO must clean the side
                if (ActivityCallback != null)
                    ActivityCallback("Initializing communication");

                RemoveAllNonAvailablePeriods();
                InitialStartTime = DateTime.MinValue;

                if (ActivityCallback != null)
                    ActivityCallback(null);
            }

            // No IMO communication is needed on time intensive replay time.
            if (settings.SchedulerEventsMode == UserSettings.SchedulerEventModeEnum.Replayed)
                return;

            if (ActivityCallback != null)
                ActivityCallback("Initializing location " + loc.LocationName);

            LogMessage(string.Format("Initializing location {0} (ID:{1}). # of dependencies:{2}", loc.LocationName, loc.ID, dependencyTo == null ? 0 : dependencyTo.Count));


            // Recorded before the SkipLocationInit check, so task locations can still be mapped
            // when nothing is sent.
            LocationIDs.Add(loc.LocationName, loc.ID);

            if (SkipLocationInit)
                return;

            ActivityCycleInfoForPlugin cinfo = loc.GetActivityCycleInfo(-1, 1);
            if (cinfo == null)
            {
                System.Console.WriteLine(string.Format("Location {0} does not have a valid activity cycle information!", loc.LocationName));
                return;
            }

            if (ImoStatus.CommunicationState == CommunicationStateEnum.Connected)
            {
                int i;
                List<Guid> lostDependencies = null;
                int estimatedRounds = cinfo.EstimatedRounds;
                // The server creates requests for at most MaxAllowedRounds rounds of the cycle;
                // SendActivtiesForLocation stores the returned request IDs.
                SendActivtiesForLocation(loc, cinfo.CycleName, estimatedRounds < MaxAllowedRounds ? estimatedRounds : MaxAllowedRounds);
                if (dependencyTo != null)
                {
                    for (i=0;i<dependencyTo.Count;i++)
                    {
                        if (LocationStatus.ContainsKey(dependencyTo[i]))
                        {
                            // The master's last request must precede this location's first one;
                            // both locations are marked so that ProcessLostDependencies also
                            // chains their own rounds.
                            SetDependency(LocationStatus[dependencyTo[i]].LastRequestId, LocationStatus[loc.ID].FirstRequestId);
                            LocationStatus[dependencyTo[i]].InternalDependencyLost = true;
                            LocationStatus[loc.ID].InternalDependencyLost = true;
                        }
                        else
                        {
                            // The internal mapping between slave and master location wasn't initialized at this
                            // point. This can be the case when the master is the next location and is handled
                            // by another plugin. It can also be when there is a dependency in the model 
                            // that cannot really be handled...
                            // In any case, when the master location plugin is ready, we must also update the
                            // communication to the scheduler server on those locations
                            if (lostDependencies == null)
                                lostDependencies = new List<Guid>();
                            lostDependencies.Add(dependencyTo[i]);
                        }
                    }

                    // Any dependencies not fulfilled? Store it in "to be resolved" list
                    if (lostDependencies != null)
                    {
                        if (slaveLocationsWaitingForMasterInitialization == null)
                            slaveLocationsWaitingForMasterInitialization = new Dictionary<Guid, List<Guid>>();
                        // Masters not initialized yet are parked under this slave until their own
                        // InitializeLocation call.
                        slaveLocationsWaitingForMasterInitialization.Add(loc.ID, lostDependencies);
                        LocationStatus[loc.ID].InternalDependencyLost = true;
                    }
                }

                // look if this location wants to lose dependencies to any earlier dependencies
                if (slaveLocationsWaitingForMasterInitialization != null)
                {
                    // Resolves slaves that waited for this location as master; emptied entries are
                    // removed only after the loop, since the dictionary cannot change while it is
                    // enumerated.
                    List<Guid> removeFromWaitingList = new List<Guid>();
                    foreach(KeyValuePair<Guid, List<Guid>> kv in slaveLocationsWaitingForMasterInitialization)
                    {
                        if (kv.Value.Contains(loc.ID))
                        {
                            LocationStatus[kv.Key].InternalDependencyLost = true;
                            LocationStatus[loc.ID].InternalDependencyLost = true;
                            kv.Value.Remove(loc.ID);
                            SetDependency(LocationStatus[loc.ID].LastRequestId, LocationStatus[kv.Key].FirstRequestId);
                            if (kv.Value.Count == 0)
                                removeFromWaitingList.Add(kv.Key);
                        }
                    }
                    for (i = 0; i < removeFromWaitingList.Count; i++)
                        slaveLocationsWaitingForMasterInitialization.Remove(removeFromWaitingList[i]);
                }
            }

            if (ActivityCallback != null)
                ActivityCallback(null);
        }

        public void ProcessLostDependencies()
        {
            // For each marked location, chains its consecutive request IDs: FirstRequestId R.3 and
            // LastRequestId R.6 give R.3→R.4, R.4→R.5 and R.5→R.6, and then the mark is cleared.
            if (LocationStatus != null)
            {
                foreach(KeyValuePair<Guid, LocationStatusInfo> kv in LocationStatus)
                {
                    if (kv.Value.InternalDependencyLost)
                    {
                        // There was a lost dependency. We can fix this through intervening with adding
                        // a dependency between the roundrequestid.
                        // To know for which id's to add dependencies for, we build a partial request id
                        // before the dot and then parse the rest with integer to get the "for" loop limits.
                        string partialId = kv.Value.FirstRequestId.Substring(0, kv.Value.FirstRequestId.LastIndexOf('.') + 1);
                        uint id;
                        // The part after the last dot must parse as an unsigned number, or Convert
                        // throws; without a dot the whole ID is parsed and the prefix is empty.
                        uint startId = System.Convert.ToUInt32(kv.Value.FirstRequestId.Substring(kv.Value.FirstRequestId.LastIndexOf('.') + 1));
                        uint endId = System.Convert.ToUInt32(kv.Value.LastRequestId.Substring(kv.Value.LastRequestId.LastIndexOf('.') + 1));
                        string previousId, nextId;

                        for (id = startId; id < endId; id++)
                        {
                            previousId = string.Format("{0}{1}", partialId, id);
                            nextId = string.Format("{0}{1}", partialId, id + 1);
                            SetDependency(previousId, nextId);
                        }

                        kv.Value.InternalDependencyLost = false;
                    }
                }
            }
        }

        public void ChangeLocationID(Guid originalId, Guid newId)
        {
            // newId must not already be a key, or Add throws; the entry is moved, not copied.
            if (LocationStatus.ContainsKey(originalId))
            {
                LocationStatus.Add(newId, LocationStatus[originalId]);
                LocationStatus.Remove(originalId);
                foreach(KeyValuePair<string, Guid> kv in LocationIDs)
                {
                    if (kv.Value == originalId)
                    {
                        // Only the first name mapped to the old ID is changed, and the loop ends
                        // right after the write to the dictionary.
                        LocationIDs[kv.Key] = newId;
                        break;
                    }
                }

                foreach(KeyValuePair<Guid, VehicleStatusInfo> kv in VehicleStatus)
                {
                    if (kv.Value.NextAssignedTask != null && kv.Value.NextAssignedTask.WorkLocationID == originalId)
                        kv.Value.NextAssignedTask.WorkLocationID = newId;
                }
            }
            else Logger.ErrorFormat("Change location ID failed! Original ID doesn't exist in location list");
        }

        /// <summary>
        /// Gets the next work location for the vehicle with the specified guid. If this
        /// returns true, the workId will become valid and contain the location for the vehicle.
        /// 
        /// At this point we just get the first task from IMO and log that no capabilities have
        /// been set for the vehicle. When this is not desirable we must rework.
        /// .
        /// </summary>
        /// <param name="vehID">The simulation vehicle guid.</param>
        /// <returns>Id of the next work location</returns>
        public AssignedWorkInformation GetWorkLocationForVehicle(Guid vehID)
        {
            // Default and Recorded ask the server only while Connected; otherwise null is
            // returned.
            switch (settings.SchedulerEventsMode)
            {
                case UserSettings.SchedulerEventModeEnum.Default:
                case UserSettings.SchedulerEventModeEnum.Recorded:

                    if (ImoStatus.CommunicationState == CommunicationStateEnum.Connected)
                    {
                        // may be the vehicle was sent here from some other location inside the simulation...
                        CheckAndProcessPendingRequests();

                        // A stored assignment is returned without a server call until FinishTask
                        // or ResetWorkInformationForVehicle clears it.
                        if (VehicleStatus[vehID].NextAssignedTask != null)
                            return VehicleStatus[vehID].NextAssignedTask;

                        LinkInfo li = GetVehicleLink(vehID);
                        bool saveEvent = false;
                        if (li != null)
                        {
                            if (ActivityCallback != null)
                                ActivityCallback(string.Format("{0} is checking work at server.", li.ImoName));
                            string url = string.Format("{0}/{1}", GetForEquipmentUrl, li.ImoID);
                            url = string.Format("{0}/{1}", GetForEquipmentUrl, li.ImoID);
                            StreamReader sr = null;
                            List<WorkTask> nonDispatchedTasks = null;
                            HttpWebResponse resp = null;
                            AssignedWorkInformation info = null;
                            try
                            {
                                // Called directly rather than through CallUrl: one attempt, no
                                // server time set, and a status other than OK leaves the task list
                                // null.
                                var req = CreateRequestWithCredential(url);

                                resp = (HttpWebResponse)req.GetResponse();
                                if (resp.StatusCode == HttpStatusCode.OK)
                                {
                                    string s = null;
                                    sr = new StreamReader(resp.GetResponseStream());
                                    s = sr.ReadToEnd();

                                    if (s != null)
                                    {
                                        nonDispatchedTasks = JsonConvert.DeserializeObject<List<WorkTask>>(s, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                                    }
                                }
                                resp.Close();
                                resp = null;

                                if (nonDispatchedTasks != null)
                                {
                                    if (nonDispatchedTasks.Count > 0)
                                    {
                                        // Get task with the earliest planned start
                                        nonDispatchedTasks = nonDispatchedTasks.OrderBy(o => o.PlannedStart).ToList();

                                        // First task in list is the first to be processed by the vehicle
                                        Guid tLocID = LocationIDs[nonDispatchedTasks[0].Location];
                                        // Throws when the task's location name is not in
                                        // LocationIDs or has no LocationStatus entry; the catch
                                        // below logs it and info stays null.
                                        info = new AssignedWorkInformation(vehID, tLocID, 0, LocationStatus[tLocID].GetRoundForWorkTask(nonDispatchedTasks[0]), nonDispatchedTasks[0].SegmentRequirementId);
                                        info.UserData = nonDispatchedTasks[0];
                                        VehicleStatus[vehID].NextAssignedTask = info;

                                        // While connected in Recorded mode, each server query
                                        // writes exactly one event line: the assignment here, or
                                        // null below when nothing was assigned. Cached returns
                                        // write nothing.
                                        if (settings.SchedulerEventsMode == UserSettings.SchedulerEventModeEnum.Recorded)
                                        {
                                            SaveEventInfo(info);
                                            saveEvent = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Logger.ErrorFormat("Error in get work location for vehicle:{0}", e.Message);
                            }

                            finally
                            {
                                if (resp != null)
                                    resp.Close();

                                if (sr != null && sr.BaseStream.CanRead)
                                    sr.Close();
                            }


                            if (ActivityCallback != null)
                                ActivityCallback(null);

                            if (settings.SchedulerEventsMode == UserSettings.SchedulerEventModeEnum.Recorded && !saveEvent)
                                SaveEventInfo(null);

                            return info;
                        }

                        if (settings.SchedulerEventsMode == UserSettings.SchedulerEventModeEnum.Recorded && !saveEvent)
                        {
                            SaveEventInfo(null);
                        }
                    }
                    break;

                case UserSettings.SchedulerEventModeEnum.Replayed:

                    // Replayed mode returns the stored assignment first, otherwise the next event
                    // line; the replayed assignment is not stored in VehicleStatus here.
                    if (VehicleStatus[vehID].NextAssignedTask != null)
                        return VehicleStatus[vehID].NextAssignedTask;

                    object savedEvent = GetNextSavedEvent();
                    if (savedEvent == null)
                        return null;

                    return (AssignedWorkInformation)savedEvent;
            }
            return null;
        }

        private object GetNextSavedEvent()
        {
            StreamReader sr = null;
            object savedEvent = null;
            try
            {
                // Reopens the file and skips the consumed lines on each call; the index grows
                // before reading, so a line that fails to deserialize is not retried.
                sr = new StreamReader(settings.EventFile);
                for (int i = 0; i < savedEventIndex; i++)
                    sr.ReadLine();
                savedEventIndex++;
                string s = sr.ReadLine();
                // End of file gives null.
                if (s == null)
                    return null;

                BinaryFormatter serializer = new BinaryFormatter();
                var bytes = Convert.FromBase64String(s);
                MemoryStream ms = new MemoryStream(bytes);

                // A null marker line decodes to bytes that are no serialized object; the exception
                // is caught and null is returned.
                savedEvent = serializer.Deserialize(ms);
                sr.Close();
            }
            catch
            {
                if (sr != null && sr.BaseStream.CanRead)
                    sr.Close();
            }
            return savedEvent;
        }

        private void SaveEventInfo(object eventInfo)
        {
            StreamWriter sw = null;

            try
            {
                // Appends, so the lines follow the call order that GetNextSavedEvent replays.
                sw = new StreamWriter(settings.EventFile, true);
                if (eventInfo == null)
                {
                    sw.WriteLine("null");
                }
                else
                {
                    BinaryFormatter serializer = new BinaryFormatter();
                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                    serializer.Serialize(ms, eventInfo);
                    byte[] bytes = ms.ToArray();
                    ms.Close();
                    string ser = Convert.ToBase64String(bytes);
                    sw.WriteLine(ser);
                }
                sw.Close();
            }
            catch (Exception )
            {
                if (sw != null && sw.BaseStream.CanWrite)
                    sw.Close();
            }
        }

        /// <summary>
        /// Vehicle state has transisted into a new state. We must process this
        /// information and start or stop timers if there is a delay or the state
        /// goes from a delayed state.
        /// </summary>
        public AssignedWorkInformation VehicleStateChanged(Guid vehID, ObjectStateEnum newState, double duration)
        {
            // Two cases: entering a working state, and any other state. Only the resume and
            // new-work paths return an assignment.
            switch (newState)
            {
                // Work states
                case ObjectStateEnum.BackingLoaded:
                case ObjectStateEnum.DrivingLoaded:
                case ObjectStateEnum.TippingLoaded:
                case ObjectStateEnum.ProcessingUnloading:
                case ObjectStateEnum.ProcessingLoading:
                case ObjectStateEnum.Dispatched:
                case ObjectStateEnum.ProcessingOtherTask:
                    // Entering work from a non-working state: any breakdown timer stops, and the
                    // vehicle either resumes a paused task or, with no task started, asks for
                    // work.
                    if (!VehicleStatus[vehID].Active)
                    {
                        // We never enter the task so we need to check the
                        // timer in case we jump directly from broken state
                        StopTimer(vehID, Ident_Broken);

                        // The old state is kept to tell whether the vehicle comes from Broken,
                        // which needs its availability restored.
                        ObjectStateEnum oldState = VehicleStatus[vehID].State;
                        VehicleStatus[vehID].State = newState;

                        if (VehicleStatus[vehID].LastActivityDone != null)
                        {
                            // We have a task so we must communicate this with IMO
                            if (VehicleStatus[vehID].ShallReportResume)
                            {
                                VehicleStatus[vehID].ShallReportResume = false;

                                if (oldState == ObjectStateEnum.Broken)
                                    SetVehicleAvailableState(vehID, true, DateTime.MinValue, DateTime.MinValue);

                                ResumeTask(vehID, VehicleStatus[vehID].NextAssignedTask);

                                return VehicleStatus[vehID].NextAssignedTask;
                            }
                        }
                        else
                        {
                            // This call is the same as the one used when requesting work
                            // the first time
                            return GetWorkLocationForVehicle(vehID);
                        }
                    }
                    break;

                default:
                    // Active here reflects the stored previous state; the new one is stored at the
                    // end of this branch.
                    if (VehicleStatus[vehID].Active)
                    {
                        // von from working to another state. may be delays.
                        ISimulationLocationForPlugin loc = null;
                        if (VehicleStatus[vehID].LastActivityDone != null)
                        {
                            loc = TheSimulator.GetLocation(VehicleStatus[vehID].LastActivityDone.LocationGuid);
                        }
                        // Indicate that the vehicle cannot be dispatched to other tasks temp since breakdown
                        switch (newState)
                        {
                            case ObjectStateEnum.Broken:
                                // Marks the vehicle unavailable from now for the breakdown
                                // duration; the record returned goes to UpdateProgress as the
                                // delay cause.
                                var av = SetVehicleAvailableState(vehID, false, TheSimulator.CurrentSimulationDate, TheSimulator.CurrentSimulationDate.AddSeconds(duration));
                                if (VehicleStatus[vehID].LastActivityDone != null)
                                {
                                    VehicleStatus[vehID].ShallReportResume = true;
                                    LinkInfo li = GetVehicleLink(vehID);
                                    string[] reasons = { "Flat tyre", "Engine malfunction", "Hydraulic failure", "Power failure" };
                                    int index = rnd.Next(0, reasons.Length);
                                    // No task info is passed, so PauseTask uses the interruption
                                    // call; the equipment name prefixed by - and a random reason
                                    // go with it.
                                    PauseTask(vehID, loc, null, (int)duration, li == null ? null : "-" + li.ImoName, reasons[index]);
                                    // Starts the breakdown timer at duration + 1 seconds and
                                    // reports the extra time at once.
                                    UpdateProgress(vehID, VehicleStatus[vehID].NextAssignedTask, duration, AdditionalTimeTypeEnum.ReportAdditionalBreakTime, av);
                                }
                                break;

                            case ObjectStateEnum.Loading:
                            case ObjectStateEnum.Unloading:
                                if (VehicleStatus[vehID].LastActivityDone != null)
                                {
                                    WorkTask wt = (WorkTask)VehicleStatus[vehID].NextAssignedTask.UserData;
                                    // Example: end 10:00 (EstimatedEnd unset, so PlannedEnd), now
                                    // 09:50 and 900 s of loading give 10:05, past the end, so 900
                                    // s of extra work time are reported.
                                    DateTime dtEnd = wt.EstimatedEnd == DateTime.MinValue ? wt.PlannedEnd : wt.EstimatedEnd;
                                    if (TheSimulator.CurrentSimulationDate.AddSeconds(duration) > dtEnd)
                                    {
                                        UpdateProgress(vehID, VehicleStatus[vehID].NextAssignedTask, duration, AdditionalTimeTypeEnum.ReportAdditionalWorkTime, null);
                                    }

                                    VehicleStatus[vehID].ShallReportResume = true;
                                    PauseTask(vehID, loc, VehicleStatus[vehID].NextAssignedTask, (int)duration, null, null);
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Leaving a breakdown for another non-working state: the timer stops, and
                        // an overrun of the task is reported the same way.
                        if (newState != ObjectStateEnum.Broken && VehicleStatus[vehID].State == ObjectStateEnum.Broken)
                        {
                            StopTimer(vehID, Ident_Broken);
                            if (VehicleStatus[vehID].LastActivityDone != null)
                            {
                                WorkTask wt = (WorkTask)VehicleStatus[vehID].NextAssignedTask.UserData;
                                DateTime dt = wt.EstimatedEnd == DateTime.MinValue ? wt.PlannedEnd : wt.EstimatedEnd;

                                if (TheSimulator.CurrentSimulationDate.AddSeconds(duration) > dt)
                                {
                                    UpdateProgress(vehID, VehicleStatus[vehID].NextAssignedTask, duration, AdditionalTimeTypeEnum.ReportAdditionalWorkTime, null);
                                }
                            }
                        }
                        else if (newState == ObjectStateEnum.Broken && VehicleStatus[vehID].State != ObjectStateEnum.Broken)
                        {
                            // Entering a breakdown from a non-working state only starts a timer,
                            // one second past the duration.
                            StartTimer(vehID, Ident_Broken, duration + 1, null);
                        }
                    }
                    VehicleStatus[vehID].State = newState;
                    break;
            }
            return null;
        }

        public void StartTask(Guid vehID, ISimulationLocationForPlugin loc)
        {
            ActivityInfoForPlugin prevInfo;
            // Replayed runs report nothing to the server.
            switch (settings.SchedulerEventsMode)
            {
                case UserSettings.SchedulerEventModeEnum.Replayed:
                    return;

                case UserSettings.SchedulerEventModeEnum.Default:
                case UserSettings.SchedulerEventModeEnum.Recorded:

                    break;
            }

            ActivityInfoForPlugin actInfo = loc.GetCurrentActivityInfo();
            LocationStatusInfo li = null;

            if (!LocationStatus.ContainsKey(loc.ID))
            {
                li = new LocationStatusInfo();
                LocationStatus.Add(loc.ID, li);
            }
            else
            {
                li = LocationStatus[loc.ID];
            }

            // Only the first start per location counts, until FinishTask clears the flag.
            if (li.ActivityStarted)
                return; 

            li.ActivityStarted = true;

            // Guid.Empty means a task without equipment, taken from NonVehicleTasks by location
            // and earliest planned start.
            if (vehID == Guid.Empty)
            {   
                // No equipment, taskmust be third task
                if (NonVehicleTasks == null)
                {
                    Logger.Error("There are no non vehicle tasks provided from the server. Activity cycle mismatch! Create an activity cycle with the same activties as in the simulation model and try again!");
                    return;
                }

                List<WorkTask> nonDispatchedTasks = NonVehicleTasks.Where(o => o.Location == loc.LocationName).OrderBy(o => o.PlannedStart).ToList(); 
                if (nonDispatchedTasks == null || nonDispatchedTasks.Count == 0)
                    Logger.Error("There are no non vehicle tasks provided from the server. Activity cycle mismatch! Create an activity cycle with the same activties as in the simulation model and try again!");

                if (nonDispatchedTasks != null)
                {
                    if (nonDispatchedTasks.Count > 0)
                    {
                        // Get task with the earliest planned start
                        LogMessage(string.Format("Activity {0} is started at location {1}", nonDispatchedTasks[0].Name, loc == null ? "None" : loc.LocationName));

                        // First task in list is the first to be processed by the vehicle
                        nonDispatchedTasks[0].EstimatedEnd = nonDispatchedTasks[0].PlannedEnd;

                        // Uses the direct start call with the task's SegmentRequirementId; the
                        // task becomes the location's current one only when the call succeeds.
                        string url = string.Format("{0}/{1}", StartTaskDirectUrl, nonDispatchedTasks[0].SegmentRequirementId);

                        if (ActivityCallback != null)
                            ActivityCallback(string.Format("Start task for activity {0} at {1}", nonDispatchedTasks[0].Name, nonDispatchedTasks[0].Location));

                        string e;
                        string result = CallUrl(url, null, null, WebRequestMethodEnum.Get, true, out e);

                        if (result != null)
                            LocationStatus[loc.ID].CurrentNonVehicleTask = nonDispatchedTasks[0];
                        else if (LogActivity) Logger.ErrorFormat("Call to start task resulted in an error: {0}", e == null ? "no error code" : e);
                    }
                }
            }
            else
            {
                prevInfo = null;
                // The same activity reported twice returns early; a vehicle without a
                // VehicleStatus entry throws.
                if (VehicleStatus.ContainsKey(vehID))
                {
                    prevInfo = VehicleStatus[vehID].LastActivityDone;
                    if (prevInfo != null && prevInfo.Equals(actInfo))
                        return;

                    // Located at site...

                    VehicleStatus[vehID].LastActivityDone = actInfo;
                }
                else
                    throw new Exception(string.Format("Vehicle {0} doesn't exist in vehicle status list.", vehID));


                // May be more than a check on prevInfo, but for the time being this will do
                LinkInfo link = GetVehicleLink(vehID);
                if (link != null)
                {
                    string actName = loc.GetActivityName(actInfo);
                    LogMessage(string.Format("Vehicle {0} starts task at location {1}. Task:{2}", link.ImoName, loc.LocationName, actName == null ? "None" : actName));
                    if (ActivityCallback != null)
                        ActivityCallback("Start task for " + link.ImoName);

                    // NextAssignedTask must be set, as GetWorkLocationForVehicle does. Its
                    // WorkTask gets the actual start and an estimated end equal to the planned
                    // end, which UpdateProgress builds on.
                    uint taskID = VehicleStatus[vehID].NextAssignedTask.AssignmentID;
                    ((WorkTask)VehicleStatus[vehID].NextAssignedTask.UserData).ActualStart = TheSimulator.CurrentSimulationDate;
                    ((WorkTask)VehicleStatus[vehID].NextAssignedTask.UserData).EstimatedEnd = ((WorkTask)VehicleStatus[vehID].NextAssignedTask.UserData).PlannedEnd;
                    string url = string.Format("{0}/{1}", StartTaskUrl, taskID);

                    System.Net.WebHeaderCollection wh = new System.Net.WebHeaderCollection();
                    // The imo-equipment header names the equipment for the task calls.
                    wh.Add("imo-equipment", link.ImoName);
                    string e;
                    string result = CallUrl(url, wh, null, WebRequestMethodEnum.Put, true, out e);
                    if (result == null)
                        if (LogActivity) Logger.ErrorFormat("Call to start task resulted in an error: {0}", e == null ? "no error code" : e);
                }
                else if (LogActivity) Logger.WarnFormat("Start task: Vehicle with id {0} is not found", vehID);
                
                // Note: The nex task is not removed as this is the starting point for
                // a task reporting. When a new assignment is made, the "NextAssignedTask"
                // will be emptied.
            }

            // Delay for number of milliseconds (optional)
            Thread.Sleep(settings.DelayAfterEachStartOrFinishTaskCall);

            if (ActivityCallback != null) ActivityCallback(null);
        }

        public bool FinishTask(Guid vehID, ISimulationLocationForPlugin loc)
        {
            bool reschedule = false;
            WorkTask wt = null;

            // The location must have a LocationStatus entry. A finish without a start returns
            // false, and the start flag is cleared before anything else.
            LocationStatusInfo linfo = LocationStatus[loc.ID];
            if (!linfo.ActivityStarted)
            {
                Logger.ErrorFormat("Activity at location {0} has not been started at location - cannot finish task", loc.LocationName);
                return false;
            }

            linfo.ActivityStarted = false;
            if (vehID == Guid.Empty)
            {
                switch (settings.SchedulerEventsMode)
                {
                    case UserSettings.SchedulerEventModeEnum.Default:
                    case UserSettings.SchedulerEventModeEnum.Recorded:

                        // No equipment, finish must be third task
                        if (loc == null)
                        {
                            Logger.Error("No location specified for call to finish task");
                            return false;
                        }

                        wt = LocationStatus[loc.ID].CurrentNonVehicleTask;

                        LogMessage(string.Format("Activity {0} finishes at location {1}", wt == null ? "None" : wt.Name, loc == null ? "None" : loc.LocationName));
                        if (ActivityCallback != null)
                            ActivityCallback(string.Format("Finish task at {0}", loc.LocationName));

                        NonVehicleTasks.Remove(wt);

                        if (wt != null)
                        {
                            LocationStatus[loc.ID].CurrentNonVehicleTask = null;
                            string url = string.Format("{0}", FinishTaskDirectUrl);

                            // Planned times are reported as the actual ones for tasks without
                            // equipment.
                            wt.ActualStart = wt.PlannedStart;
                            wt.ActualEnd = wt.PlannedEnd;
                            string wtString = JsonConvert.SerializeObject(wt);

                            // trial service sometimes returns server error :Access Denied but a new attempt works
                            string result = null;
                            string err;
                            // At most two finish calls, each with the three attempts of CallUrl;
                            // after a failure the task details are fetched only to log the
                            // server's status.
                            for (int i = 2; i > 0; i--)
                            {
                                result = CallUrl(url, null, wtString, WebRequestMethodEnum.Put, true, out err);
                                if (result != null)
                                    i = 0;
                                else
                                {
                                    // We might get an error on the control server. Look at task status
                                    WorkTask wtNew = GetTaskDetails(wt.SegmentRequirementId.ToString());
                                    if (LogActivity) Logger.ErrorFormat("Call to finish task resulted in an error: {0}. Task status:{1}", err == null ? "no error code" : err, wtNew == null ? "No task info" : wtNew.StatusDisplay);
                                }
                            }
                        }
                        else
                            Logger.ErrorFormat("Call to finish task for location {0} did not found any ongoing task: {0}", loc.LocationName);

                        break;

                    case UserSettings.SchedulerEventModeEnum.Replayed:
                        return false;
                }
            }
            else
            {
                switch (settings.SchedulerEventsMode)
                {
                    case UserSettings.SchedulerEventModeEnum.Default:
                    case UserSettings.SchedulerEventModeEnum.Recorded:

                        LinkInfo li = GetVehicleLink(vehID);
                        if (li != null)
                        {
                            if (LogActivity)
                            {
                                loc = TheSimulator.GetLocation(VehicleStatus[vehID].LastActivityDone.LocationGuid);
                                string actName = null;
                                if (loc != null)
                                    actName = loc.GetActivityName(VehicleStatus[vehID].LastActivityDone);
                                LogMessage(string.Format("Vehicle {0} finish task {1} at location {2}", li.ImoName, actName == null ? "None" : actName, loc == null ? "None" : loc.LocationName));
                            }

                            if (ActivityCallback != null)
                                ActivityCallback(string.Format("Finish task for {0}", li.ImoName));

                            // Without a last activity, the next change into a working state asks
                            // for new work.
                            VehicleStatus[vehID].LastActivityDone = null;
                            string url = string.Format("{0}", FinishTaskUrl);

                            System.Net.WebHeaderCollection wh = new System.Net.WebHeaderCollection();
                            wh.Add("imo-equipment", li.ImoName);

                            wt = (WorkTask)VehicleStatus[vehID].NextAssignedTask.UserData;
                            string wtString = JsonConvert.SerializeObject(wt);
                            // The assignment is cleared before the call; wt keeps the task for the
                            // deviation check below.
                            VehicleStatus[vehID].NextAssignedTask = null;

                            // trial service sometimes returns server error :Access Denied but a new attempt works
                            string result = null;
                            string err;
                            for (int i = 2; i > 0; i--)
                            {
                                result = CallUrl(url, wh, wtString, WebRequestMethodEnum.Put, true, out err);
                                if (result != null)
                                    i = 0;
                                else
                                {
                                    // We might get an error on the control server. Look at task status
                                    WorkTask wtNew = GetTaskDetails(wt.SegmentRequirementId.ToString());
                                    if (LogActivity) Logger.ErrorFormat("Call to finish task resulted in an error: {0}. Task status:{1}", err == null ? "no error code" : err, wtNew == null ? "No task info" : wtNew.StatusDisplay);
                                }
                            }
                        }
                        else if (LogActivity && vehID != Guid.Empty) Logger.WarnFormat("Finish task: Vehicle with {0} is not found", vehID);

                        break;

                    case UserSettings.SchedulerEventModeEnum.Replayed:

                        wt = (WorkTask)VehicleStatus[vehID].NextAssignedTask.UserData;
                        VehicleStatus[vehID].NextAssignedTask = null;
                        break;
                }
            }

            // Delay (e.g has stopped loading, but still in process of manuevering).
            if (settings.SchedulerEventsMode != UserSettings.SchedulerEventModeEnum.Replayed)
                Thread.Sleep(settings.DelayAfterEachStartOrFinishTaskCall);

            // check for deviation in planned/actual time end
            DateTime dtPlanned = wt == null ? TheSimulator.CurrentSimulationDate : (DateTime.MinValue == wt.EstimatedEnd ? wt.PlannedEnd : wt.EstimatedEnd);

            // Planned end minus now: an end at 10:00 finished at 10:12 gives -720 s, beyond 600,
            // so reschedule is true and, outside Replayed, the optimizer runs. Without a task, now
            // is used and the deviation is 0.
            double delay = (dtPlanned - TheSimulator.CurrentSimulationDate).TotalSeconds;

            if (Math.Abs(delay) > MinimumTimeDifferenceForReschedule)
            {
                reschedule = true;
                if (settings.SchedulerEventsMode != UserSettings.SchedulerEventModeEnum.Replayed)
                {
                    string error;
                    if (!CallScheduleOptimizer(out error))
                        Logger.ErrorFormat("Schedule call ended with error from finish task:{0}", error);
                }
            }

            if (ActivityCallback != null) 
                ActivityCallback(null);

            // For vehicles the assignment is cleared on every path.
            if (vehID != Guid.Empty)
                VehicleStatus[vehID].NextAssignedTask = null;
            else
                reschedule = false; // This is never required. Value is not used by simulator.

            return reschedule;
        }

        /// <summary>
        /// way to get updates on the progress of a ongoing task
        /// </summary>
        /// <param name="vehID">vehicle</param>
        /// <param name="taskInfo">work task for 'vehID'</param>
        /// <param name="additionTime">additional time in seconds</param>
        public void UpdateProgress(Guid vehID, AssignedWorkInformation taskInfo, double additionTime, AdditionalTimeTypeEnum timeType, object delayCause)
        {
            LinkInfo li = GetVehicleLink(vehID);

            // Break time restarts the breakdown timer and then reports at once; work time is
            // deferred by a timer when the estimated end is more than
            // TimeLimitToReportAdditionalWorkTime away.
            switch (timeType)
            {
                case AdditionalTimeTypeEnum.ReportAdditionalBreakTime:

                    StartTimer(vehID, Ident_Broken, additionTime + 1, delayCause);
                    break;

                case AdditionalTimeTypeEnum.ReportAdditionalWorkTime:

                    WorkTask taskInformation = (WorkTask)taskInfo.UserData;
                    DateTime estimatedEnd = taskInformation.EstimatedEnd == DateTime.MinValue ? taskInformation.PlannedEnd : taskInformation.EstimatedEnd;

                    // Example: end 10:00, now 09:30 gives 1800 s > 900, so a timer fires at 09:45
                    // carrying the extra seconds, and nothing is reported now.
                    if ((estimatedEnd - TheSimulator.CurrentSimulationDate).TotalSeconds > TimeLimitToReportAdditionalWorkTime)
                    {
                        // we need to start the timer. It will trigger with the specified
                        // delay. If the vehicle is late for work at this event, report now
                        StartTimer(vehID, Ident_WorkTime, (estimatedEnd - TheSimulator.CurrentSimulationDate).TotalSeconds - TimeLimitToReportAdditionalWorkTime, additionTime);
                        return;
                    }
                    break;
            }

            // Report progress to server
            if (li != null)
            {
                string url = string.Format("{0}", UpdateTaskUrl);

                System.Net.WebHeaderCollection wh = new System.Net.WebHeaderCollection();
                wh.Add("imo-equipment", li.ImoName);

                // The task comes from the vehicle's current assignment, not from taskInfo.
                WorkTask wt = (WorkTask)VehicleStatus[vehID].NextAssignedTask.UserData;

                // Update progress: 
                if (wt.EstimatedEnd <= wt.PlannedStart)
                {
                    // This is the very first time and the wt has not been subject to calculation. Let's add
                    // delay to the original plan. It has been already reported to the server and isn't
                    // subject to a time based update
                    wt.EstimatedEnd = wt.PlannedEnd.AddSeconds(additionTime); 
                }
                else
                {
                    // PlannedEnd 10:00 with 600 s extra gives 10:10 on a first extension; later
                    // extensions add to the current estimate. After StartTask, EstimatedEnd equals
                    // PlannedEnd, so a task started there takes this branch.
                    wt.EstimatedEnd = wt.EstimatedEnd.AddSeconds(additionTime);
                }

                // A fraction, not a percentage: start 09:00, estimated end 10:10 and now 09:35
                // give 35/70 = 0.5; values above 1 are logged as a warning.
                double doneSeconds = (wt.EstimatedEnd - wt.ActualStart).TotalSeconds;
                double passedTime = (TheSimulator.CurrentSimulationDate - wt.ActualStart).TotalSeconds;

                wt.PercentDone = (decimal)(passedTime / doneSeconds);

                if (wt.PercentDone > 1 && LogActivity)
                    Logger.WarnFormat("Update progress results in progress greater than 100%. Estimated end:{0}. Current time:{1}", wt.EstimatedEnd, TheSimulator.CurrentSimulationDate);

                if (LogActivity)
                {
                    ISimulationLocationForPlugin loc = TheSimulator.GetLocation(taskInfo.WorkLocationID);
                    string actName = null;
                    if (loc != null)
                        actName = loc.GetActivityName(VehicleStatus[vehID].LastActivityDone);
                    LogMessage(string.Format("Vehicle {0} updates the task progress for task {1} at location {2}. Progress:{3}. Estimated end time:{4}", li.ImoName, actName == null ? "None" : actName, loc == null ? "None" : loc.LocationName, wt.PercentDone, wt.EstimatedEnd));
                }

                // Update at server
                string wtString = JsonConvert.SerializeObject(wt);

                if (ActivityCallback != null)
                    ActivityCallback("Calling update progress");

                switch (settings.SchedulerEventsMode)
                {
                    case UserSettings.SchedulerEventModeEnum.Default:
                    case UserSettings.SchedulerEventModeEnum.Recorded:

                        string error;
                        // After a successful update the optimizer runs and the simulator rechecks
                        // the tasks dispatched by the plug-in.
                        var result = CallUrl(url, wh, wtString, WebRequestMethodEnum.Post, true, out error);
                        if (result != null)
                        {
                            try
                            {
                                var wd = JsonConvert.DeserializeObject<WorkTask>(result, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                                
                                if (!CallScheduleOptimizer(out error))
                                    Logger.ErrorFormat("Schedule call ended with error from update task:{0}", error);

                                if (TheSimulator != null)
                                    TheSimulator.CheckDispatchedTasksFromPlugin();
                            }
                            catch (Exception ex)
                            {
                                if (LogActivity) Logger.ErrorFormat("Update progress error for task id {0}. Url:{1}. Error:{2}", wt.Id, url, ex.Message);
                            }
                        }
                        break;

                    // Replayed mode skips the server but still lets the simulator recheck the
                    // dispatched tasks.
                    case UserSettings.SchedulerEventModeEnum.Replayed:
                        if (TheSimulator != null)
                            TheSimulator.CheckDispatchedTasksFromPlugin();
                        break;
                }

                if (ActivityCallback != null)
                    ActivityCallback(null);
            }
        }

        public void PauseTask(Guid vehID, ISimulationLocationForPlugin loc, AssignedWorkInformation taskInfo, int duration, string reason, string message)
        {
            ActivityInfoForPlugin cai = loc.GetCurrentActivityInfo();
            string url = null, param = null;
            System.Net.WebHeaderCollection wh = null;
            LinkInfo li = GetVehicleLink(vehID);
            if (li != null)
            {
                // Without task info (a breakdown), the interruption endpoint gets an
                // AddInterruptionRequest by POST; with task info, the pause endpoint gets the
                // WorkTask by PUT.
                if (taskInfo == null)
                {
                    if (ActivityCallback != null)
                        ActivityCallback(string.Format("Pause task {0} at loc {1} by vehicle {2}", loc.GetActivityName(cai), loc.LocationName, li.ImoName));
                    LogMessage(string.Format("Pause task {0} at loc {1} by {2} minutes (Vehicle:{3})", loc.GetActivityName(cai), loc.LocationName, (duration / 60), li.ImoName));

                    url = string.Format("{0}", PauseTaskWithInterruptionUrl);
                    wh = new System.Net.WebHeaderCollection();
                    wh.Add("imo-equipment", li.ImoName);

                    // Whole minutes, truncated: 1500 s give 25 and 90 s give 1. The reason
                    // argument fills Message and the message argument fills Reason, so a call from
                    // VehicleStateChanged puts the -name in Message and the breakdown cause in
                    // Reason.
                    AddInterruptionRequest ts = new AddInterruptionRequest((int)(duration / 60), reason, message, VehicleStatus[vehID].NextAssignedTask.AssignmentID);
                    param = JsonConvert.SerializeObject(ts);
                }
                else
                {
                    if (ActivityCallback != null)
                        ActivityCallback(string.Format("Pause task {0} at loc {1}", loc.GetActivityName(cai), loc.LocationName));
                    LogMessage(string.Format("Pause task {0} at loc {1} by {2} minutes", loc.GetActivityName(cai), loc.LocationName, (duration / 60)));

                    wh = new System.Net.WebHeaderCollection();
                    wh.Add("imo-equipment", li.ImoName);

                    url = string.Format("{0}", PauseTaskUrl);
                    WorkTask wt = (WorkTask)taskInfo.UserData;
                    param = JsonConvert.SerializeObject(wt);
                }
    
                string error, result;

                result = CallUrl(url, wh, param, taskInfo != null ? WebRequestMethodEnum.Put : WebRequestMethodEnum.Post, true, out error);
                if (result != null)
                {
                    try
                    {
                        var wd = JsonConvert.DeserializeObject<WorkTask>(result, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                        // The server's copy of the task replaces the one in the current
                        // assignment, so later estimates start from it.
                        VehicleStatus[vehID].NextAssignedTask.UserData = wd;
                    }
                    catch (Exception e) { if (LogActivity) Logger.ErrorFormat("Error in pause task at location {0}. Url: {1}. Error:{2}", loc.LocationName, url, e.Message); }
                }
            }

            if (ActivityCallback != null) 
                ActivityCallback(null);
        }

        public void ResumeTask(Guid vehID, AssignedWorkInformation taskInfo)
        {
            LinkInfo li = GetVehicleLink(vehID);
            if (li != null)
            {
                if (ActivityCallback != null)
                    ActivityCallback(string.Format("Resume task for vehicle {0}", li.ImoName));
                if (LogActivity)
                {
                    ISimulationLocationForPlugin loc = TheSimulator.GetLocation(taskInfo.WorkLocationID);

                    LogMessage(string.Format("Resuming task at loc {0}", loc.LocationName));
                    }
                string url = string.Format("{0}", ResumeTaskUrl);
                System.Net.WebHeaderCollection wh = new System.Net.WebHeaderCollection();
                wh.Add("imo-equipment", li.ImoName);

                WorkTask wt = (WorkTask)taskInfo.UserData;
                // Sends the task as the body; the result is not checked.
                string param = JsonConvert.SerializeObject(wt);

                string error;
                string result = CallUrl(url, wh, param, WebRequestMethodEnum.Put, true, out error);
                if (ActivityCallback != null)
                    ActivityCallback(null);
            }
        }


        /// <summary>
        /// Returns a list with the currently known vehicle links, and possible also
        /// the matching from the host application.
        /// </summary>
        public DataStateEnum GetVehicleLinks(out List<LinkInfo> links)
        {
            links = null;


            // links is the plug-in's own list, so a caller's edits to its items, as in Form1,
            // change VehicleLinks directly.
            if (ImoStatus.CommunicationState == CommunicationStateEnum.Connected && FetchData(false))
            {
                links = VehicleLinks;
                return DataStateEnum.Ok;
            }

            return DataStateEnum.DataNotAvailable;
        }

        public DateTime[] GetPlannedDates(AssignedWorkInformation awi)
        {
            WorkTask ti = null;
            ti = (WorkTask)awi.UserData;

            // Planned start and the effective end: EstimatedEnd, or PlannedEnd while it is unset.
            return new DateTime[] { ti.PlannedStart, ti.EstimatedEnd == DateTime.MinValue ? ti.PlannedEnd : ti.EstimatedEnd };
        }

        /// <summary>
        /// Gets the work information for the vehicle. This can be used for any reporting
        /// inside the simulator. This returns null if the plugin doesn't know anything
        /// about the vehicle.
        /// </summary>
        /// <param name="vehID">Vehicle identificator</param>
        /// <returns>Work information</returns>
        public AssignedWorkInformation GetWorkInformationForVehicle(Guid vehID)
        {
            return VehicleStatus[vehID].NextAssignedTask;
        }

        public void ResetWorkInformationForVehicle(Guid vehID)
        {
            VehicleStatus[vehID].NextAssignedTask = null;
        }

        public double TimeSyncHandler(double simTime, bool timeIsLate)
        {
            // Sends the current simulation time to the server, blocks for WallClockInterval
            // seconds (1 by default, so 1000 ms) and returns the simulation seconds to the next
            // sync (600 by default).
            int interval = WallClockInterval;
            if (ActivityCallback != null)
                ActivityCallback(string.Format("Time sync. Waiting for {0} sec until next event", interval));

            SetTime(TheSimulator.CurrentSimulationDate, true);
            Thread.Sleep(interval * 1000);

            if (ActivityCallback != null)
                ActivityCallback(null);

            return (double)SimulationTimeSyncInterval;
        }

        /// <summary>
        /// Get tasks without equipment which are not dispatched
        /// </summary>
        /// <param name="toDate">The timelimit for faetching tasks</param>
        private List<WorkTask> GetNonVehicleTasks(DateTime toDate)
        {
            // Is it time to check wether new tasks with no scheduled to equipment are
            // scheduled and have become reality?
            if (status.LastTimeServerCheckedForNonVehicleTasks.AddHours(settings.TimeIntervalForServerChecking) > TheSimulator.CurrentSimulationDate)
                return null;

            // Throttled like pending dispatches by TimeIntervalForServerChecking; a throttled call
            // returns null and the caller keeps its list.
            if (ActivityCallback != null)
                ActivityCallback(string.Format("Get non-vehicle tasks prior to  {0}", toDate));

            // Passing true selects the -2 path; the check time is updated even when the call
            // fails.
            var r = GetTasksUpUntil(toDate, true, new int[] { 0, 10 });
            status.LastTimeServerCheckedForNonVehicleTasks = TheSimulator.CurrentSimulationDate;
           
            if (ActivityCallback != null)
                ActivityCallback(null);

            return r;
        }

        private bool CallScheduleOptimizer(out string error)
        {
            error = null;
            // Get optimized schedule
            // For performance concerns it can be beneficial to only call optimizer when
            // all vehicles are on duty..
            if (ActivityCallback != null)
                ActivityCallback("Calling schedule optimizer");

            // Needs schedulerClient, which exists once TestImoService has succeeded.
            if (!schedulerClient.Schedule(out error))
            {
                if (LogActivity) 
                    Logger.ErrorFormat("Error calling schedule optimizer: {0}", error);

                if (ActivityCallback != null)
                    ActivityCallback("Error calling scheduler. Check log file");
            }
            else
            {
                // Now it is time to re-get the non-vhicle tasks. We need to do this each time there are
                // changes in finishing tasks or similar since their starting time might have changed drastically
                // A small number of non-vehicle tasks should be present since each vehicle handles the first
                // of these tasks. Therefore, the continuos calls to the scheduler will no slow down the simulation
                // seriously.
                List<WorkTask> nonvehicleTasks = GetNonVehicleTasks(TheSimulator.CurrentSimulationDate.AddHours(settings.TimeFrameForNonVehicleTasks));
                // Only a returned list replaces the cache; null from a throttled or failed fetch
                // keeps the previous tasks.
                if (nonvehicleTasks != null)
                    NonVehicleTasks = nonvehicleTasks;
            }

            if (string.IsNullOrEmpty(error) && ActivityCallback != null)
                ActivityCallback(null);

            // Success means the optimizer call left error empty.
            return string.IsNullOrEmpty(error);
        }


        internal void StartServerCommunication()
        {
            // Does nothing while Connected. From None or Failure it stops any old worker (Abort,
            // then Join for up to 2 s), drops pending dispatches and, with an address set, starts
            // a new worker.
            if (CommunicationState == CommunicationStateEnum.None || CommunicationState == CommunicationStateEnum.Failure)
            {
                // try again
                if (ImoWorkerThreadHandle != null)
                    ImoWorkerThreadHandle.Abort();
                if (ImoWorkerThreadHandle != null)
                {
                    ImoWorkerThreadHandle.Join(2000);
                    ImoWorkerThreadHandle = null;
                }
                if (pendingDispatches != null && pendingDispatches.Count >0)
                    pendingDispatches.Clear();

                if (!string.IsNullOrEmpty(ServerBaseAddress))
                {
                    ImoStatus.RunCommunication = true;
                    ImoWorkerThreadHandle = new Thread(ImoWorkerThread);
                    ImoWorkerThreadHandle.Start();
                }
            }
        }

        private DateTime GetTimeAtServer()
        {
            string error = null;
            string url = null;
            DateTime dt = DateTime.MinValue;
            url = string.Format("{0}{1}", WebServiceTimeUrl, getTimeMethod);
            if (!string.IsNullOrEmpty(url))
            {
                // setServerTime is false because CallUrl with true calls SetTime, which calls this
                // method again.
                var result = CallUrl(url, null, null, WebRequestMethodEnum.Get, false, out error);
                if (result != null)
                {
                    if (result != null)
                        dt = JsonConvert.DeserializeObject<DateTime>(result, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                }
                else
                {
                    Logger.ErrorFormat("Get time resulted in error {0}", error);
                }
            }
            // MinValue when the call fails or nothing is connected.
            return dt;
        }

        private void SetTime(DateTime dt, bool checkLastAdjustedTime)
        {
            string url = null;

            // A date equal to the last one sent is not sent again.
            if (dt != status.LastServerTimeValue)
            {
                if (checkLastAdjustedTime && status.LastTimeServerTimeSet != DateTime.MinValue)
                {
                    double msWallclockPassed = (DateTime.Now - status.LastTimeServerTimeSet).TotalMilliseconds;
                    double msSimTimePassed = (dt - status.LastServerTimeValue).TotalMilliseconds;

                    // Skips the set while the wall clock has run at least nearly as far as
                    // simulation time: 10 s of simulation with 9.5 s of wall clock (more than 10 -
                    // 1 s) skip, while 8 s set the time.
                    if (msWallclockPassed > msSimTimePassed - timeAdjustmentBuffer)
                    {
                        // Wall clock time has advanced more than simulation time. In this case we should check
                        // if synchronization to real time is turned off and set it right!
                        LogMessage("Server time has advanced more than simulation time. No settime will be done");
                        return;
                    }
                }

                // Seconds precision, no time zone.
                string s = dt.ToString("yyyy-MM-ddTHH:mm:ss");
                url = string.Format("{0}{1}?time={2}", WebServiceTimeUrl, setTimeMethod, s);

                if (!string.IsNullOrEmpty(url))
                {
                    // Server time is read only for the log line.
                    DateTime dtAtServer = GetTimeAtServer();

                    LogMessage(string.Format("Set time at server to {0}. Current server time:{1}", dt, dtAtServer));

                    string error;
                    var result = CallUrl(url, null, null, WebRequestMethodEnum.Put, false, out error);

                    if (result != null)
                    {
                        // Only checked calls update the bookkeeping that the drift check and the
                        // equal-date skip use.
                        if (checkLastAdjustedTime)
                        {
                            status.LastTimeServerTimeSet = DateTime.Now;
                            status.LastServerTimeValue = dt;
                        }
                    }
                    else
                    {
                        Logger.ErrorFormat("Set time resulted in error {0}\nTime to set:{1}", error, dt.ToString());
                    }

                }
            }
        }

        private string CallUrl(string url, System.Net.WebHeaderCollection param, string bodyData, WebRequestMethodEnum requestMethod, bool setServerTime, out string error)
        {
            error = "";
            string info = null;
            // Nothing is sent unless Connected; then null is returned with an empty error.
            if (ImoStatus.CommunicationState == CommunicationStateEnum.Connected)
            {
                StreamReader sr = null;
                HttpWebResponse resp = null;

                if (setServerTime)
                {
                    // With setServerTime, the server clock is first moved to the simulation time.
                    SetTime(TheSimulator.CurrentSimulationDate, true);
                }

                // Up to three attempts 20 s apart, so a failing call blocks its caller for about
                // 40 s plus request timeouts. HttpWebRequest throws for HTTP error statuses, so
                // those are retried as well.
                int tries = 3;
                while (tries > 0)
                {
                    try
                    {
                        var req = (HttpWebRequest)CreateRequestWithCredential(url);
                        if (param != null)
                            req.Headers.Add(param);

                        if (bodyData != null)
                        {
                            switch (requestMethod)
                            {
                                case WebRequestMethodEnum.Put:
                                    req.Method = "PUT";
                                    break;

                                case WebRequestMethodEnum.Post:
                                    req.Method = "POST";
                                    break;

                                case WebRequestMethodEnum.Patch:
                                    req.Method = "PATCH";
                                    break;
                            }
                            req.ContentType = "application/json";
                            Stream stream = req.GetRequestStream();
                            StreamWriter sw = new StreamWriter(stream);
                            sw.Write(bodyData);
                            sw.Flush();
                            sw.Close();
                        }
                        else
                        {
                            // Without a body only Delete and Put change the method; Get, Post and
                            // Patch stay at the HttpWebRequest default GET.
                            if (requestMethod == WebRequestMethodEnum.Delete)
                                req.Method = "DELETE";
                            else if (requestMethod == WebRequestMethodEnum.Put)
                            {
                                req.Method = "PUT";
                                // A bodiless PUT needs ContentLength 0 to be sent without writing
                                // a request stream.
                                req.ContentLength = 0;
                            }
                        }

                        resp = (HttpWebResponse)req.GetResponse();
                        // A non-error status other than OK ends the attempts with a null result
                        // and an empty error.
                        if (resp.StatusCode == HttpStatusCode.OK)
                        {
                            sr = new StreamReader(resp.GetResponseStream());
                            info = sr.ReadToEnd();
                        }

                        tries = 0;
                    }
                    catch (Exception e)
                    {
                        if (LogActivity) Logger.ErrorFormat("Trials left: {2}; Error when calling url {0}. Message:{1}. Will try again shortly.", url, e.Message, tries - 1);
                        if (--tries == 0)
                        {
                            if (LogActivity) Logger.ErrorFormat("Error when calling url {1}. Message:{0}", e.Message, url);
                            if (settings.ShowMessageAfterServerError && ServerErrorCallback != null)
                                ServerErrorCallback(string.Format("Error when calling URL {0}\nNo more retrials will be made", url));
                            // error is set only after the last attempt; callers test the null
                            // result.
                            error = e.Message;
                        }
                        else
                        {
                            if (ActivityCallback != null)
                                ActivityCallback(string.Format("Error {0} when calling URL. Will retry shortly", e.Message));
                            if (settings.ShowMessageAfterServerError && ServerErrorCallback != null)
                                ServerErrorCallback(string.Format("Error when calling URL {0}\nAnother try will be made in {1} seconds. Trials left:{2}", url, CallUrlRetryInterval/1000, tries));
                            Thread.Sleep(CallUrlRetryInterval);
                            if (ActivityCallback != null)
                                ActivityCallback(null);
                        }
                    }
                    finally
                    {
                        if (resp != null)
                            resp.Close();

                        if (sr != null && sr.BaseStream.CanRead)
                            sr.Close();
                    }
                }
            }
            return info;
        }

        private void StartTimer(Guid vehId, uint timerId, double timeUntilTrigger, object userData)
        {
            if (TheSimulator != null)
            {
                TimeInfo ti = new TimeInfo(vehId, timerId);
                ti.UserData = userData;

                // A timer already running for this vehicle is removed and added again, so it
                // restarts; the removal names only the plug-in and the timer ID.
                if (VehicleStatus[vehId].TimersRunning.Contains(timerId))
                    TheSimulator.RemoveTimeEvent(pluginID, timerId);
                else
                    VehicleStatus[vehId].TimersRunning.Add(timerId);

                TheSimulator.AddTimeEvent(pluginID, timerId, ti, new TimeEventCallbackDelegate(TimeEventCallback), timeUntilTrigger);
            }
        }

        private void StopTimer(Guid vehId, uint timerId)
        {
            // Stops only a timer this vehicle has recorded as running.
            if (TheSimulator != null && VehicleStatus[vehId].TimersRunning.Contains(timerId))
            {
                TheSimulator.RemoveTimeEvent(pluginID, timerId);
                VehicleStatus[vehId].TimersRunning.Remove(timerId);
            }
        }

        private void TimeEventCallback(object userData)
        {
            TimeInfo ti = (TimeInfo)userData;
            uint id = ti.TimerId;

            // The running mark is removed before handling, so UpdateProgress may start the same
            // timer again.
            VehicleStatus[ti.ObjectId].TimersRunning.Remove(id);

            switch (id)
            {
                case Ident_Broken:

                    // We exceeded the limit with repair pausing activity. This also means that we
                    // must report time extension to IMO. We always add the half hour-..

                    double delay = 1800;

                    // Still broken when the timer fires: 1800 s more break time are reported,
                    // which restarts the breakdown timer at 1801 s, so reports repeat every half
                    // hour of breakdown.
                    if (!VehicleStatus[ti.ObjectId].Active)
                        UpdateProgress(ti.ObjectId, VehicleStatus[ti.ObjectId].NextAssignedTask, delay, AdditionalTimeTypeEnum.ReportAdditionalBreakTime, null);

                    break;

                case Ident_WorkTime:

                    // The deferred work overrun. The timer was set
                    // TimeLimitToReportAdditionalWorkTime before the estimated end, so unless the
                    // estimate changed, exactly that limit remains, which is not more than it, and
                    // UpdateProgress reports at once.
                    UpdateProgress(ti.ObjectId, VehicleStatus[ti.ObjectId].NextAssignedTask, (double)ti.UserData, AdditionalTimeTypeEnum.ReportAdditionalWorkTime, null);

                    break;
            }
        }

        private LinkInfo GetVehicleLink(Guid vehicleGuid)
        {
            // Null without links or for Guid.Empty; otherwise the first link paired with the
            // vehicle.
            LinkInfo li = null;

            if (VehicleLinks != null)
            {
                if (vehicleGuid == Guid.Empty)
                    return null;

                li = VehicleLinks.Find(o => o.SyvoLiaID == vehicleGuid);
            }

            return li;
        }

        private void AddPendingDispatch(string requestId)
        {
            lock (pendingDispatchLock)
            {
                this.pendingDispatches.Add(requestId);
            }
        }

        private void RemovePendingDispatch(int atIndex)
        {
            lock (pendingDispatchLock)
            {
                this.pendingDispatches.RemoveAt(atIndex);
            }
        }

        private void ImoWorkerThread()
        {
            bool success = false;
            LogMessage("Starting worker thread for establish communication with server");
            // Repeats until the optimizer client can be created, RunCommunication is cleared, or
            // an interrupt ends the retry sleep. Each failure sets Failure with its message;
            // success sets Connected and ends the thread.
            while (ImoStatus.RunCommunication)
            {
                // If no URL, fail
                string error;
                success = TestImoService(out error);
                if (!success)
                {
                    ImoStatus.CommunicationState = CommunicationStateEnum.Failure;
                    ImoStatus.CommunicationFailureState = error;
                    try
                    {
                        Thread.Sleep(ImoStatus.RetryInterval);
                    }
                    catch (ThreadInterruptedException)
                    {
                        break;
                    }
                    continue;
                }
                ImoStatus.CommunicationState = CommunicationStateEnum.Connected;
                break;
            }
            LogMessage("Ending Starting worker thread");
        }

        internal enum SettingTypeEnum
        {
            Settings,
            VehicleLinks
        };

        internal bool SaveData(SettingTypeEnum settingType, out string error)
        {
            // Writes one blob value by value with BinaryFormatter, and ReadSettings must read in
            // the same order. Settings, version 2: version, address, authentication flag, user
            // name, encrypted password, both intervals, delay, show-message flag. Links, version
            // 1: version, flag bits, then the list unless it is null. Without a host nothing is
            // stored, but true is returned.
            error = "";
            byte[] bytes = null;
            BinaryFormatter serializer = new BinaryFormatter();
            MemoryStream ms = null;
            string id = null;

            try
            {
                ms = new MemoryStream();

                switch (settingType)
                {
                    case SettingTypeEnum.Settings:

                        id = settingId;

                        serializer.Serialize(ms, 2);

                        serializer.Serialize(ms, ServerBaseAddress);

                        serializer.Serialize(ms, IMOSettings.Default.AuthenticationRequired);
                        serializer.Serialize(ms, IMOSettings.Default.UserName);

                        serializer.Serialize(ms, IMOSettings.Default.Password);
                        // Also refreshes the plug-in's own copies: the password cache, the user
                        // name and both intervals.
                        password = null; // So that it will be resaved the next time it is needed
                        UserName = IMOSettings.Default.UserName;

                        serializer.Serialize(ms, IMOSettings.Default.TimeSyncInterval);
                        serializer.Serialize(ms, IMOSettings.Default.WallClockInterval);
                        SimulationTimeSyncInterval = IMOSettings.Default.TimeSyncInterval;
                        WallClockInterval = IMOSettings.Default.WallClockInterval;

                        serializer.Serialize(ms, settings.DelayAfterEachStartOrFinishTaskCall);
                        serializer.Serialize(ms, settings.ShowMessageAfterServerError);

                        break;

                    case SettingTypeEnum.VehicleLinks:

                        id = vehicleLinksId;

                        serializer.Serialize(ms, 1);

                        BitVector32 flags = new BitVector32();
                        flags[VehicleLinksEmpty] = VehicleLinks == null;
                        serializer.Serialize(ms, flags.Data);

                        if (!flags[VehicleLinksEmpty])
                        {
                            serializer.Serialize(ms, VehicleLinks);
                        }

                        break;
                }

                // GetBuffer may be longer than the data, so exactly Position bytes are copied.
                long length = ms.Position;
                if (length > 0L)
                {
                    bytes = new byte[length];
                    Array.Copy(((MemoryStream)(ms)).GetBuffer(), bytes, length);
                    if (Host != null)
                        Host.SaveSettings(moduleId, id, bytes);
                }
            }
            catch (Exception e)
            {
                error += string.Format("Cannot save setting {0}. Error: {1}", settingType, e.Message);
            }
            finally
            {
                if (ms != null && ms.CanWrite)
                    ms.Close();
            }

            if (string.IsNullOrEmpty(error))
                return true;

            return false;
        }
        
        private bool ReadSettings(byte[] data, SettingTypeEnum settingType, out string error)
        {
            // Values read before a failure stay applied; the error text and the false result
            // report the failure.
            error = "";
            BinaryFormatter deserializer = new BinaryFormatter();
            MemoryStream ms = null;

            try
            {
                int version = 0;

                switch (settingType)
                {
                    case SettingTypeEnum.Settings:
                        ms = new MemoryStream(data);
                        version = (int)deserializer.Deserialize(ms);
                        ServerBaseAddress = (string)deserializer.Deserialize(ms);

                        IMOSettings.Default.AuthenticationRequired = (bool)deserializer.Deserialize(ms);
                        IMOSettings.Default.UserName = (string)deserializer.Deserialize(ms);
                        UserName = IMOSettings.Default.UserName;
                        IMOSettings.Default.Password = (string)deserializer.Deserialize(ms);

                        IMOSettings.Default.TimeSyncInterval =(int)deserializer.Deserialize(ms);
                        IMOSettings.Default.WallClockInterval = (int)deserializer.Deserialize(ms);
                        SimulationTimeSyncInterval = IMOSettings.Default.TimeSyncInterval;
                        WallClockInterval = IMOSettings.Default.WallClockInterval;

                        // Version 1 blobs end before these two values, which then keep their
                        // current values.
                        if (version >= 2)
                        {
                            settings.DelayAfterEachStartOrFinishTaskCall = (int)deserializer.Deserialize(ms);
                            settings.ShowMessageAfterServerError = (bool)deserializer.Deserialize(ms);
                        }

                        break;

                    case SettingTypeEnum.VehicleLinks:
                        ms = new MemoryStream(data);
                        version = (int)deserializer.Deserialize(ms);

                        int flagsData = (int)deserializer.Deserialize(ms);
                        BitVector32 flags = new BitVector32(flagsData);
                        if (!flags[VehicleLinksEmpty])
                            VehicleLinks = (List<LinkInfo>)deserializer.Deserialize(ms);

                        break;
                }
            }
            catch (Exception e)
            {
                error += string.Format("Cannot read setting {0}. Error: {1}", settingType, e.Message);
            }
            finally
            {
                if (ms != null && ms.CanRead)
                    ms.Close();
            }

            if (string.IsNullOrEmpty(error))
                return true;

            return false;
        }

        private bool TestImoService(out string error)
        {
            error = "";

            try
            {
                // Success only means the client could be constructed with the current address and
                // credentials.
                schedulerClient = new OptimizerClient(serverBaseAddress, IMOSettings.Default.AuthenticationRequired, UserName, Password); 
            }
            catch (Exception e)
            {
                WorkManagement.Logger.ErrorFormat("Communication to server {0} could not be established. Error message:{1}", ServerBaseAddress == null ? "<none>" : ServerBaseAddress, e.Message);
                error = e.Message;
                return false;
            }

            return true;
        }

        private WebRequest CreateRequestWithCredential(string url)
        {
            WebRequest req = WebRequest.Create(url);
            // With authentication on, NTLM credentials with domain . are cached for exactly this
            // URL and sent pre-emptively.
            if (IMOSettings.Default.AuthenticationRequired)
            {
                var un = UserName;
                var up = Password;
                var domain = ".";
                req.UseDefaultCredentials = false;
                req.PreAuthenticate = true;

                var networkCredential = new NetworkCredential(un, up, domain);
                CredentialCache credentialCache = new CredentialCache();
                credentialCache.Add(new Uri(url), "NTLM", networkCredential);
                req.Credentials = credentialCache;
            }
            return req;
        }

        private List<Equipment> GetAssets(string file)
        {
            string err = null; ;
            List<Equipment> equipment = null;

            try
            {
                // A file name reads the equipment JSON from that file instead of the server; any
                // error gives null. err holds the response text here.
                if (string.IsNullOrEmpty(file))
                {
                    WebRequest req = CreateRequestWithCredential(EnumerateEquipmentUrl);
                    HttpWebResponse response = (HttpWebResponse)req.GetResponse();

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        StreamReader sr = new StreamReader(response.GetResponseStream());
                        err = sr.ReadToEnd();
                    }
                    response.Close();
                }
                else
                {
                    StreamReader sr = new StreamReader(file);
                    err = sr.ReadToEnd();
                    sr.Close();
                }

                if (err != null)
                {
                    equipment = JsonConvert.DeserializeObject<List<Equipment>>(err, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                }
            }
            catch (Exception) { }

            return equipment;
        }

        private bool SendActivtiesForLocation(ISimulationLocationForPlugin loc, string productionRuleName, int rounds)
        {
            StreamReader sr = null;
            string url = null;
            try
            {
                LogMessage(string.Format("Sending location {0} activties:{1} (count:{2})", loc.LocationName, productionRuleName, rounds));

                // Asks the server to create requests for the given number of rounds of the
                // location's cycle; the names go into the path as they are.
                url = string.Format("{0}/{1}/{2}/{3}", CreateRequestUrl, loc.LocationName, productionRuleName, rounds);


                WebRequest req = CreateRequestWithCredential(url);
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Stream stream = response.GetResponseStream();
                    sr = new StreamReader(stream, Encoding.UTF8);
                    string s = sr.ReadToEnd();
                    sr.Close();
                    response.Close();
                    // The reply is trimmed of quotes, slashes and $ at its ends and split on $, so
                    // "R.1$R.2" gives R.1 and R.2. Split returns at least one element, so an empty
                    // reply adds one empty ID.
                    s = s.Trim(new char[] { '"', '/', '$' });
                    string[] aid = s.Split(new char[] { '$' });
                    if (aid.Length > 0)
                    {
                        for (int i = 0; i < aid.Length; i++)
                        {
                            // Each ID becomes a pending dispatch and is also appended to the
                            // location's request list.
                            AddPendingDispatch(aid[i]);
                        }

                        if (!LocationStatus.ContainsKey(loc.ID))
                            LocationStatus.Add(loc.ID, new LocationStatusInfo());
                        LocationStatus[loc.ID].RequestIdList.AddRange(aid);
                    }
                }
                else
                {
                    LogMessage(string.Format("Error when sending activties for location {0}. Server response:{1}: {2}", loc.LocationName, response.StatusCode, response.StatusDescription));
                }
            }
            catch (Exception e)
            {
                if (LogActivity) Logger.ErrorFormat("Send activities for location {0} failed with error {1}. Url:{2}", loc.LocationName, e.Message, url == null ? "None" : url);
                return false;
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
            return true;
        }

        private bool DispatchRequest(string requestId, out string error)
        {
            error = null;
            StreamReader sr = null;
            HttpWebResponse resp = null;

            try
            {
                // Dispatches one request by GET; the reply body is read and dropped.
                string url = string.Format("{0}/{1}", DispatchRequestUrl, requestId);

                WebRequest req = CreateRequestWithCredential(url);
                resp = (HttpWebResponse)req.GetResponse();
                if (resp.StatusCode == HttpStatusCode.OK)
                {
                    Stream stream = resp.GetResponseStream();
                    sr = new StreamReader(stream, Encoding.UTF8);
                    sr.ReadToEnd();
                    sr.Close();
                    resp.Close();
                }
            }
            catch (WebException e)
            {
                // An HTTP error status returns false with error left null; other web failures name
                // their status.
                if (e.Status == WebExceptionStatus.ProtocolError)
                {
                    resp = (HttpWebResponse)(e.Response);
                    Console.Write("Errorcode: {0}", (int)resp.StatusCode);

                    Logger.ErrorFormat("dispatching request {0} failed with error {1}", requestId, e.Message);
                }
                else
                {
                    error = "Exception status:" + e.Status;
                    Console.Write("Error: {0}", e.Status);
                }
                return false;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
            finally
            {
                if (sr != null)
                    sr.Close();
                if (resp != null)
                    resp.Close();
            }
            return true;
        }

        private WorkTask GetTaskDetails(string segmentRequirementId)
        {
            WorkTask info = null;

            // Used by FinishTask after a failed finish call, only for its log line; returns null
            // on failure.
            string url = string.Format("{0}/{1}", GetTaskWithDetailsUrl, segmentRequirementId);
            string e;
            string result = CallUrl(url, null, null, WebRequestMethodEnum.Get, true, out e);
            if (result != null)
            {
                if (result != null)
                    info = JsonConvert.DeserializeObject<WorkTask>(result, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            }
            else
            {
                if (LogActivity) Logger.ErrorFormat("Call for task details at url {0} failed with error {1}", url, e);
            }
            return info;
        }
    }
}
