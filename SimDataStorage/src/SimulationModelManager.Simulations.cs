using System;
using System.Collections.Generic;
using System.ServiceModel;
using log4net;
using StepDelegate = SimBasics.StepDelegate;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// What StartSimulation needs besides the model: production on or off, whether the start is one
    /// of several, the ID the run shall have (Guid.Empty gives a new one) and whether to run at once.
    /// </summary>
    public class SimulationStartInfo
    {
        public bool UseProduction;
        public bool StartAll;
        public Guid SimulationID;
        public bool StartDirectly;

        public SimulationStartInfo(bool useProduction, bool startAll, Guid simulationID, bool startDirectly)
        {
            UseProduction = useProduction;
            StartAll = startAll;
            SimulationID = simulationID;
            StartDirectly = startDirectly;
        }
    }

    /// <summary>
    /// Keeps the models of the program and runs their simulations: locally on the Simulator, or,
    /// in a client process (SetBehaviour(true)), reporting to the manager service of the main window.
    /// </summary>
    public static partial class SimulationModelManager
    {
        public delegate void SimulationFinishedDelegate(SimulationFinishStateEnum simState, Guid simulationID, bool runningOnClient, string error);

        public static event SimulationStateDelegate ClientStateChanged;
        public static event UpdateAnimationDelegate UpdateAnimationEvent;
        public static event CommunicationToServerFailedDelegate CommunicationToServerFailedEvent;

        public static SimulationModeEnum SimulationCapability = SimulationModeEnum.SingleSimulation;
        public static DebugInfo DebugSettings;
        public static bool TestMode;
        /// <summary>
        /// The ID a test client and the server both use, so a client started by hand is found.
        /// </summary>
        public static Guid TestGuid = new Guid("5f0c2a1e-7d3b-4c1a-9e2f-000000000001");
        public static string ServerAddress = "127.0.0.1:8731";
        public static string UriConnectionPoint = "SimulationManager";

        static ILog Logger = LogManager.GetLogger(typeof(SimulationModelManager));
        static object LockObject = new object();
        static List<SimulationInfo> Simulations = new List<SimulationInfo>();
        static Dictionary<Guid, SimulationFinishedDelegate> FinishedCallbacks = new Dictionary<Guid, SimulationFinishedDelegate>();
        static bool RunsAsClient;
        static bool SimulatorInitialized;
        static ServiceHost Host;
        static SimulationManagerServer Server;
        static ISimulationManager ServerChannel;

        public static ModelDataHolder CreateNewModel(Guid modelID)
        {
            ModelDataHolder modelData = new ModelDataHolder();
            if (!modelID.Equals(Guid.Empty))
            {
                modelData.ModelID = modelID;
            }
            AddModel(modelData);
            return modelData;
        }

        public static void AddModel(ModelDataHolder modelData)
        {
            lock (LockObject)
            {
                if (FindSimulation(modelData.ModelID) == null)
                {
                    // A model the program holds is ready to start (MainForm starts Initialized, Stopped and Finished models).
                    Simulations.Add(new SimulationInfo(modelData, Guid.Empty) { SimulationState = SimulationStateEnum.Initialized });
                }
            }
        }

        /// <summary>
        /// Stops what runs and forgets every model.
        /// </summary>
        public static void ClearAll()
        {
            StopAllSimulations();
            lock (LockObject)
            {
                Simulations.Clear();
                FinishedCallbacks.Clear();
            }
        }

        /// <summary>
        /// True makes this process a client that reports its simulation to the server named by
        /// ServerAddress and UriConnectionPoint.
        /// </summary>
        public static void SetBehaviour(bool runAsClient)
        {
            RunsAsClient = runAsClient;
        }

        static SimulationInfo FindSimulation(Guid modelID)
        {
            return Simulations.Find(s => s.ModelData.ModelID.Equals(modelID));
        }

        public static ModelDataHolder GetModelDataFromSimulationID(Guid simulationID)
        {
            lock (LockObject)
            {
                SimulationInfo si = Simulations.Find(s => s.SimulationID.Equals(simulationID));
                return si != null ? si.ModelData : null;
            }
        }

        public static SimulationStateEnum GetSimulationState(Guid modelID)
        {
            SimulationInfo si = FindSimulation(modelID);
            return si != null ? si.SimulationState : SimulationStateEnum.Unknown;
        }

        /// <summary>
        /// Seconds of simulation time the last run of the model had reached at its last change of state.
        /// </summary>
        public static double GetSimulatedTime(Guid modelID)
        {
            SimulationInfo si = FindSimulation(modelID);
            return si != null ? si.CurrentStatus.CurrentSimulationTime : 0;
        }

        public static bool IsSimulationRunningRemotely(Guid simulationID)
        {
            SimulationInfo si = Simulations.Find(s => s.SimulationID.Equals(simulationID));
            return si != null && si.SimulationRunningRemotely;
        }

        /// <summary>
        /// Starts a new run of the model. Returns the model's ID, or Guid.Empty with the reason in
        /// error when it did not start.
        /// </summary>
        public static Guid StartSimulation(ModelDataHolder modelData, StepDelegate stepCallback, SimulationFinishedDelegate finishedCallback, SimulationStartInfo startInfo, out string error)
        {
            error = "";
            SimulationInfo si;
            lock (LockObject)
            {
                if (Simulations.Exists(s => !s.ModelData.ModelID.Equals(modelData.ModelID) && !s.SimulationRunningRemotely &&
                    (s.SimulationState == SimulationStateEnum.Running || s.SimulationState == SimulationStateEnum.Paused)))
                {
                    error = "Another simulation is already running in this program.";
                    return Guid.Empty;
                }
                Simulations.RemoveAll(s => s.ModelData.ModelID.Equals(modelData.ModelID));
                si = new SimulationInfo(modelData, startInfo.SimulationID);
                si.SetTestGuid();
                Simulations.Add(si);
                FinishedCallbacks[si.SimulationID] = finishedCallback;
            }
            try
            {
                if (stepCallback != null) stepCallback(3, 0, "Preparing simulation");
                if (!SimulatorInitialized)
                {
                    Simulator.Initialize();
                    Simulator.SimulationStateChangedEvent += Simulator_SimulationStateChangedEvent;
                    SimulatorInitialized = true;
                }
                // The random streams start anew from the seeds of the model's General settings, so equal seeds give equal runs.
                Simulator.Instance.Reset(modelData.Settings.LCGSeed, modelData.Settings.MGSeed);
                si.CurrentStatus.StartDate = modelData.Settings.SimStartDate;
                si.CurrentStatus.EndDate = modelData.Settings.SimEndDate;
                si.CurrentStatus.StartDirectly = startInfo.StartDirectly;
                si.CurrentStatus.SimulationSettings.SimulateUntilFinished = modelData.Settings.SimulateUntilFinished;
                Simulator.Instance.SimulationSettings = si.CurrentStatus.SimulationSettings;
                Simulator.Instance.Settings = modelData.Settings;
                Simulator.Instance.ResourcePools = modelData.ResourcePools;
                ClearRunFigures(modelData);
                Simulator.Instance.Shifts = ModelDataHolder.DefinedShiftSchedules;
                Simulator.Instance.ShiftExceptionsList = ModelDataHolder.DefinedShiftExceptions;
                if (stepCallback != null) stepCallback(3, 1, "Creating layout and vehicles");
                modelData.SetupSimulator(Simulator.Instance, startInfo.UseProduction);
                RaiseSimulationReady(si);
                if (stepCallback != null) stepCallback(3, 2, "Starting simulation");
                si.SimulationState = SimulationStateEnum.Starting;
                if (!Simulator.Instance.Start(si.CurrentStatus.StartDate, si.CurrentStatus.EndDate, SimulationDone, false, si.SimulationID))
                {
                    error = "The simulator could not be started.";
                }
                else if (startInfo.StartDirectly && !DataStorage.Instance.Start())
                {
                    error = "The simulator did not run.";
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            if (error != "")
            {
                Logger.WarnFormat("Simulation of model {0} not started: {1}", modelData.ModelID, error);
                si.SimulationState = SimulationStateEnum.Stopped;
                return Guid.Empty;
            }
            if (stepCallback != null) stepCallback(3, 3, "Simulation started");
            return modelData.ModelID;
        }

        /// <summary>
        /// Resumes a paused or armed run, or runs a finished model again. severalModels tells that the start is one of a start-all.
        /// </summary>
        public static bool StartSimulation(Guid modelID, bool severalModels)
        {
            SimulationInfo si = FindSimulation(modelID);
            if (si == null)
                return false;
            if (si.SimulationRunningRemotely)
                return SetClientState(si, ClientStatusEnum.SimulationStarted, false);
            // A finished run is started again (MainForm's Start on a Finished model).
            string error;
            if (si.SimulationState == SimulationStateEnum.Finished)
                return !StartSimulation(si.ModelData, null, FinishedCallbacks[si.SimulationID], new SimulationStartInfo(true, severalModels, Guid.Empty, true), out error).Equals(Guid.Empty);
            return DataStorage.Instance.Start();
        }

        public static bool PauseSimulation(Guid modelID, bool severalModels)
        {
            SimulationInfo si = FindSimulation(modelID);
            if (si == null)
                return false;
            if (si.SimulationRunningRemotely)
                return SetClientState(si, ClientStatusEnum.SimulationPaused, false);
            return Simulator.Instance.Pause();
        }

        /// <summary>
        /// Stops the run of the model (a finished run stays finished); a simulationID other than Guid.Empty must match the run.
        /// </summary>
        public static bool StopSimulation(Guid modelID, Guid simulationID)
        {
            SimulationInfo si = FindSimulation(modelID);
            if (si == null)
                si = Simulations.Find(s => s.SimulationID.Equals(modelID));
            if (si == null || (!simulationID.Equals(Guid.Empty) && !simulationID.Equals(si.SimulationID)))
                return false;
            if (si.SimulationRunningRemotely)
                return SetClientState(si, ClientStatusEnum.ClientStopped, false);
            if (si.SimulationState == SimulationStateEnum.Finished)
                return true;
            si.SimulationState = SimulationStateEnum.Stopping;
            return Simulator.Instance.Stop(true);
        }

        public static void StopAllSimulations()
        {
            List<SimulationInfo> running;
            lock (LockObject)
            {
                running = Simulations.FindAll(s => s.SimulationState == SimulationStateEnum.Running || s.SimulationState == SimulationStateEnum.Paused);
            }
            foreach (SimulationInfo si in running)
            {
                StopSimulation(si.ModelData.ModelID, Guid.Empty);
            }
        }

        public static bool IsSimulationPausedAtReportIntervalTime(Guid modelID)
        {
            SimulationInfo si = FindSimulation(modelID);
            if (si == null)
                return false;
            if (si.SimulationRunningRemotely)
            {
                SimulationClientInfo ci = Server != null ? Server.FindClient(si.SimulationID) : null;
                return ci != null && ci.WcfCallback.IsSimulationPausedAtReportIntervalTime(modelID);
            }
            return si.SimulationState == SimulationStateEnum.Paused && Simulator.Instance.IsSimulationAtReportIntervalTime;
        }

        /// <summary>
        /// Lets the run go on until the next report period starts, where the Simulator pauses.
        /// </summary>
        public static void RunSimulationToNextReportInterval(Guid modelID)
        {
            SimulationInfo si = FindSimulation(modelID);
            if (si == null)
                return;
            if (si.SimulationRunningRemotely)
            {
                SetClientState(si, ClientStatusEnum.SimulationStarted, true);
                return;
            }
            Simulator.Instance.PauseAtNextReportInterval = true;
            DataStorage.Instance.Start();
        }

        /// <summary>
        /// Seconds of simulation time between animation updates; below zero turns updates off.
        /// </summary>
        public static void SetSimulationUpdateInterval(Guid modelID, double interval)
        {
            SimulationInfo si = FindSimulation(modelID);
            if (si == null)
                return;
            if (si.SimulationRunningRemotely)
            {
                SimulationClientInfo ci = Server != null ? Server.FindClient(si.SimulationID) : null;
                if (ci != null) ci.WcfCallback.SetAnimationUpdateInterval(interval);
                return;
            }
            // Updates turned off keep the interval they had: the simulator takes none of 0 or less.
            Simulator.Instance.Set3DEngineUpdates(interval >= 0 ? interval : Simulator.Instance.Current3DUpdateInterval, interval >= 0);
        }

        public static bool Set3DEngine(Guid modelID, SyvoLia.Baseclasses.I3DEngine engine)
        {
            SimulationInfo si = FindSimulation(modelID);
            return si != null && !si.SimulationRunningRemotely && Simulator.Instance.Set3DEngine(engine);
        }

        /// <summary>
        /// A copy of the model's layout for the animation window, so the run does not change the
        /// model's own.
        /// </summary>
        public static LayoutData CreateAnimationLayout(ModelDataHolder modelData)
        {
            return modelData.Layout.Clone();
        }

        /// <summary>
        /// The first date after start that begins a new report period of the given length.
        /// </summary>
        public static DateTime GetNextPeriodStartDate(DateTime start, ReportLengthEnum periodLength)
        {
            switch (periodLength)
            {
                case ReportLengthEnum.OneDay:
                    return start.Date.AddDays(1);
                case ReportLengthEnum.OneWeek:
                    return start.Date.AddDays(7);
                case ReportLengthEnum.ThreeMonth:
                    return new DateTime(start.Year, start.Month, 1).AddMonths(3);
                case ReportLengthEnum.OneYear:
                    return new DateTime(start.Year + 1, 1, 1);
                default:
                    return new DateTime(start.Year, start.Month, 1).AddMonths(1);
            }
        }

        static void SimulationDone(SimulationFinishStateEnum simState, Guid simulationID, string error)
        {
            SimulationFinishedDelegate callback;
            lock (LockObject)
            {
                SimulationInfo si = Simulations.Find(s => s.SimulationID.Equals(simulationID));
                if (si != null) si.SimulationState = SimulationStateEnum.Finished;
                if (si != null) TakeResults(si, simState);
                FinishedCallbacks.TryGetValue(simulationID, out callback);
            }
            if (callback != null)
                callback(simState, simulationID, false, error);
        }

        static void Simulator_SimulationStateChangedEvent(SimulationStateEnum newState, Guid simulationID, string message)
        {
            SimulationInfo si = Simulations.Find(s => s.SimulationID.Equals(simulationID));
            if (si == null || si.SimulationState == SimulationStateEnum.Finished)
                return;
            // A paused run's stop reports its end after the teardown has set the clock back to 0; the time kept at the pause stays.
            if (Simulator.Instance.CurrentSimulationTime > 0)
                si.CurrentStatus.CurrentSimulationTime = Simulator.Instance.CurrentSimulationTime;
            si.SimulationState = newState == SimulationStateEnum.ReadyForRestart ? SimulationStateEnum.Stopped : newState;
        }

        #region manager service and client
        /// <summary>
        /// Opens the manager service that client processes report to (net.tcp on ServerAddress).
        /// A service that cannot open is logged; local simulations run without it.
        /// </summary>
        public static void StartSimulationManagerService()
        {
            try
            {
                Server = new SimulationManagerServer();
                Server.StatusChangedCallback = Server_StatusChanged;
                Server.UpdateAnimationCallback = (simulationID, events) =>
                {
                    ModelDataHolder modelData = GetModelDataFromSimulationID(simulationID);
                    if (modelData != null && UpdateAnimationEvent != null)
                        UpdateAnimationEvent(modelData.ModelID, new List<SimEvent>(events));
                };
                Host = new ServiceHost(Server);
                // The manager flows no transactions; under Mono the binding's transaction flow element opens a
                // transaction scope on the opening (UI) thread that every later database connection enlists in.
                System.ServiceModel.Channels.CustomBinding binding = new System.ServiceModel.Channels.CustomBinding(new NetTcpBinding(SecurityMode.None));
                binding.Elements.Remove<System.ServiceModel.Channels.TransactionFlowBindingElement>();
                Host.AddServiceEndpoint(typeof(ISimulationManager), binding, GetServiceUri());
                Host.Open();
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Simulation manager service could not be started: {0}", ex.Message);
                Host = null;
            }
        }

        static string GetServiceUri()
        {
            return string.Format("net.tcp://{0}/{1}", ServerAddress, UriConnectionPoint);
        }

        static void Server_StatusChanged(Guid simulationID, ClientStatusEnum status, string message, DateTime currentSimulationTime)
        {
            SimulationInfo si = Simulations.Find(s => s.SimulationID.Equals(simulationID));
            if (si != null)
            {
                si.SimulationRunningRemotely = true;
                switch (status)
                {
                    case ClientStatusEnum.SimulationStarted:
                        si.SimulationState = SimulationStateEnum.Running;
                        break;
                    case ClientStatusEnum.SimulationPaused:
                        si.SimulationState = SimulationStateEnum.Paused;
                        break;
                    case ClientStatusEnum.ClientStopped:
                    case ClientStatusEnum.ClientError:
                        si.SimulationState = SimulationStateEnum.Finished;
                        break;
                }
            }
            if (ClientStateChanged != null)
                ClientStateChanged(simulationID, status, currentSimulationTime, true);
        }

        static bool SetClientState(SimulationInfo si, ClientStatusEnum state, bool pauseAtNextReportInterval)
        {
            SimulationClientInfo ci = Server != null ? Server.FindClient(si.SimulationID) : null;
            if (ci == null)
                return false;
            ci.WcfCallback.SetState(state, pauseAtNextReportInterval);
            return true;
        }

        /// <summary>
        /// Client side: tells the server the state of this process's simulation. False when the
        /// server cannot be reached; CommunicationToServerFailedEvent is raised then.
        /// </summary>
        public static bool SendClientStatusToServer(Guid simulationID, ClientStatusEnum status, string message)
        {
            try
            {
                ISimulationManager server = GetServerChannel();
                server.StatusChanged(simulationID, status, message, Simulator.Instance.CurrentSimulationDate);
                return true;
            }
            catch (Exception ex)
            {
                CommunicationFailed(ex);
                return false;
            }
        }

        /// <summary>
        /// Client side: hands the animation events of this process's simulation to the server.
        /// </summary>
        public static void SendAnimationUpdates(Guid simulationID, List<SimEvent> events)
        {
            try
            {
                GetServerChannel().UpdateAnimation(simulationID, events.ToArray());
            }
            catch (Exception ex)
            {
                CommunicationFailed(ex);
            }
        }

        static ISimulationManager GetServerChannel()
        {
            if (ServerChannel == null)
            {
                SimulationManagerCallback callback = new SimulationManagerCallback(Client_SetState, null, null, IsSimulationPausedAtReportIntervalTime);
                ServerChannel = DuplexChannelFactory<ISimulationManager>.CreateChannel(new InstanceContext(callback),
                    new NetTcpBinding(SecurityMode.None), new EndpointAddress(GetServiceUri()));
            }
            return ServerChannel;
        }

        static void Client_SetState(ClientStatusEnum newState, bool pauseAtNextReportInterval)
        {
            Simulator.Instance.PauseAtNextReportInterval = pauseAtNextReportInterval;
            switch (newState)
            {
                case ClientStatusEnum.SimulationStarted:
                    DataStorage.Instance.Start();
                    break;
                case ClientStatusEnum.SimulationPaused:
                    Simulator.Instance.Pause();
                    break;
                case ClientStatusEnum.ClientStopped:
                    Simulator.Instance.Stop(true);
                    break;
            }
        }

        static void CommunicationFailed(Exception ex)
        {
            ServerChannel = null;
            Logger.ErrorFormat("Communication with the simulation manager failed: {0}", ex.Message);
            if (CommunicationToServerFailedEvent != null)
                CommunicationToServerFailedEvent(ex.Message);
        }

        /// <summary>
        /// Stops what runs here, closes the service or the channel to the server.
        /// </summary>
        public static void Close()
        {
            StopAllSimulations();
            if (Server != null) Server.Close();
            if (Host != null)
            {
                try { Host.Close(); }
                catch (Exception) { Host.Abort(); }
                Host = null;
            }
            if (ServerChannel != null)
            {
                try { ((ICommunicationObject)ServerChannel).Close(); }
                catch (Exception) { ((ICommunicationObject)ServerChannel).Abort(); }
                ServerChannel = null;
            }
        }
        #endregion
    }
}
