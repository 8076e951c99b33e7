/*
 * Runs one simulation with no user interface. The constructor points the static
 * SimulationModelManager at the server, then Init loads the model file into ModelData and deletes
 * the file. Start registers the model, reports Started to the server, launches the simulation and
 * blocks on a ManualResetEvent. Either the finish callback or the communication-failure handler
 * sets that event, and each leaves its state in LastSimulationMessage or CommunicationFailed for
 * Start to read. Start then reports Finished with any error, unless communication failed, and
 * closes the manager.
 */
using System;
using System.Windows.Forms;
using log4net;
using SyvoLia.Baseclasses;
using SyvoLia.Core;
using System.IO;
using SimDataStorage;
using System.Threading;
using MineSimulator.Forms;
using SyvoLia;

namespace MineSimulator
{
    /// <summary>
    /// Class that is responsible for running a simulation in silent mode.
    /// </summary>
    class SilentMode
    {
        static ILog Logger = LogManager.GetLogger(typeof(SilentMode));

        private string FileName;
        protected ModelDataHolder ModelData;
        private Guid SimulationID;
        private bool CLIENT = false;
        private string LastSimulationMessage = "";


        /// <summary>
        /// Set by the communication-failure handler; when true, Start skips sending the Finished
        /// status after its wait ends.
        /// </summary>
        private bool CommunicationFailed = false;
        /// <summary>
        /// Created in Start before the simulation is launched; SimulationFinished and the
        /// communication-failure handler both set it to release Start.
        /// </summary>
        private ManualResetEvent mre;

        /// <summary>
        /// Server address and connection point go to static SimulationModelManager properties, so
        /// they apply to every later use of the manager in this process, not just this instance.
        /// </summary>
        public SilentMode(Guid simulationID, string file, string serverAddress, string connectionPoint)
        {
            FileName = file;
            SimulationModelManager.ServerAddress = serverAddress;
            SimulationModelManager.UriConnectionPoint = connectionPoint;
            SimulationID = simulationID;
            Init();
        }

        /// <summary>
        /// Initializes silent mode by loading the model file handed over by the server.
        /// </summary>
        private void Init()
        {

            // Any exception while reading, parsing or deleting is logged and swallowed, leaving
            // ModelData null so that Start does nothing.
            try
            {
                if (File.Exists(FileName))
                {
                    string magicFile = @"C:\Users\developer.SYVOLIA\Documents\modell.sef";
                    byte[] data = File.ReadAllBytes(FileName);
                    if (data != null)
                    {
                        string error = "";
                        // On failure this returns null and fills error; ModelData then stays null.
                        ModelDataHolder mds = ModelDataHolder.ReadModelFromBinaryData(data, out error);
                        if (mds != null)
                        {
                            ModelData = mds;
                        }
                        else
                        {
                            Logger.WarnFormat("File {0} could not be loaded into a simulation model. Error:{1}", FileName, error);
                        }
                    }
                    // The input file is deleted whether or not it parsed, except when it is the
                    // fixed path above.
                    if (FileName != magicFile)
                    {
                        File.Delete(FileName);
                    }
                }
                else
                {
                    Logger.Info("Silent mode model file doesn't exist!");
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Could not initialize silent mode. Error:{0}", ex.Message);
            }
        }

        public void Start()
        {
            // Bit test on the flags value: the message is logged only when DebugLevel includes the
            // FullStack bit.
            if (MainForm.DebugLevel != DebugLevelEnum.None && (MainForm.DebugLevel & DebugLevelEnum.FullStack) != 0)
            {
                Logger.InfoFormat("Starting silent mode...\tSimulation ID: {0}; Model data to use:{1}",
                                  SimulationID, ModelData == null ? "None" : ModelData.ModelID.ToString());
            }

            // Without a loaded model Start returns at once, without contacting the server or
            // closing the manager.
            if (ModelData != null)
            {
                SimulationModelManager.SimulationCapability = SimulationModelManager.SimulationModeEnum.CapableOfDistributed;
                // Subscribed before anything is sent to the server, so a failure at any later
                // point still releases the wait.
                SimulationModelManager.CommunicationToServerFailedEvent += new SimulationModelManager.CommunicationToServerFailedDelegate(SimulationModelManager_CommunicationToServerFailedEvent);
                mre = new ManualResetEvent(false);
                string error = "";
                SimulationModelManager.SetBehaviour(true);
                SimulationModelManager.AddModel(ModelData);
                if (MainForm.DebugLevel != DebugLevelEnum.None && (MainForm.DebugLevel & DebugLevelEnum.FullStack) != 0)
                {
                    Logger.InfoFormat("Client started. Sending state changed to server");
                }
                // If the Started status cannot be delivered, no simulation is run and the client
                // goes straight to closing.
                bool informedServer = SimulationModelManager.SendClientStatusToServer(SimulationID, ClientStatusEnum.Started, "");
                if (informedServer)
                {
                    SimulationStartInfo start = new SimulationStartInfo(true, false, SimulationID, true);
                    // An empty Guid means the start failed; the error is then kept for the
                    // Finished status and there is no wait.
                    Guid newID = SimulationModelManager.StartSimulation(ModelData, null, SimulationFinished, start, out error);
                    if (!newID.Equals(Guid.Empty))
                    {
                        // Blocks until SimulationFinished or the communication-failure handler
                        // sets the event.
                        while(!mre.WaitOne()) {}
                    }
                    else
                    {
                        Logger.ErrorFormat("Simulation {0} could not be started. Error:{1}", SimulationID, error);
                        LastSimulationMessage = error;
                    }
                    // After a communication failure no Finished status is sent, since the server
                    // could not be reached.
                    if (!CommunicationFailed)
                    {
                        Logger.InfoFormat("Simulation process {0} finished! Simulation state:{1}", SimulationID, SimulationModelManager.GetSimulationState(ModelData.ModelID));
                        // LastSimulationMessage is empty unless the run was aborted or could not
                        // start, in which case it carries the error.
                        SimulationModelManager.SendClientStatusToServer(SimulationID, ClientStatusEnum.Finished, LastSimulationMessage);
                    }
                }
                else
                {
                    Logger.InfoFormat("Client process could not communicate with the server. Client {0} is closing!", SimulationID);
                }
                Logger.InfoFormat("Client process {0} is closing!", SimulationID);
                // Reached on every path once a model was loaded, whether the run finished, failed
                // to start or the server was unreachable.
                SimulationModelManager.Close();
            }
        }

        /// <summary>
        /// Callback handed to StartSimulation: an abort stores its error for the Finished status,
        /// while a normal finish leaves the message empty; both release Start's wait.
        /// </summary>
        private void SimulationFinished( SimulationFinishStateEnum simState, Guid simulationID, bool runningOnClient, string error)
        {
            switch (simState)
            {
                case SimulationFinishStateEnum.Aborted:
                    LastSimulationMessage = error;
                    break;
                case SimulationFinishStateEnum.Finished:
                    break;
            }
            mre.Set();
        }

        private void SimulationModelManager_CommunicationToServerFailedEvent(string error)
        {
            // The flag is set before the event so that Start, once released, sees it and skips the
            // Finished status.
            CommunicationFailed = true;
            Logger.ErrorFormat("Client {0}; Communication failure with the server. Error message:{1}",SimulationID, error == null ? "<None>" : error);
            mre.Set();
        }
    }
}
