/*
 * Class handle queues and synchronizaiton for the callback channel from server to client
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using log4net;
using SyvoLia;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// One service object serves every session, and WCF hands it one call at a time. The worker and
    /// poll threads still run alongside, which is why the queue and client list are locked.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.Single)]
    public class SimulationManagerServer : ISimulationManager
    {
        /// <summary>
        /// Apart from UpdateAnimationCallback, these delegates are invoked on the ClientDataProcess
        /// thread, not on the thread of the incoming call.
        /// </summary>
        public delegate void StatusChangedDelegate(Guid simulationID, ClientStatusEnum status, string message, DateTime currentSimulationTime);
        public StatusChangedDelegate StatusChangedCallback;

        public delegate void NewPeriodicDataDelegate(Guid simulationID, int period, byte[] data);
        public NewPeriodicDataDelegate NewPeriodicDataCallback;

        public delegate void SetCurrentSimulationTimeDelegate(Guid simulationID, double time);
        public SetCurrentSimulationTimeDelegate SetCurrentSimulationTimeCallback;

        public delegate void UpdateAnimationDelegate(Guid simulationID, SimEvent[] events);
        public UpdateAnimationDelegate UpdateAnimationCallback;
        /// <summary>
        /// The thread reference and both stop flags are static and shared by every instance.
        /// Constructing another server replaces the poll thread reference.
        /// </summary>
        static Thread ClientPollThread = null;
        static volatile bool ClientPollThreadShouldStop = false;
        static volatile bool ClientDataThreadShouldStop = false;
        /// <summary>
        /// Set after every enqueue and by Close. The worker resets it under LockObject before
        /// counting, so an item queued just after that count still wakes the following WaitOne.
        /// </summary>
        ManualResetEvent mreClientData = new ManualResetEvent(false);
        Thread ClientDataThread;
        object LockObject = new object();
        /// <summary>
        /// FIFO queue filled by StatusChanged, NewPeriodicData and SetCurrentSimulationTime and
        /// drained only by ClientDataProcess.
        /// </summary>
        List<ClientData> ClientDataList = new List<ClientData>();
        #region ClientData
        /// <summary>
        /// Tagged record in which DataType decides which fields hold meaning and what type Data
        /// holds.
        /// </summary>
        class ClientData
        {
            public Guid SimulationID;
            public int Period;
            public object Data;
            public DateTime SimulationTime;
            public string Message;

            public enum DataTypeEnum
            {
                PeriodicData,
                ClientStateChanged,
                SimulationTime
            };
            public DataTypeEnum DataType;

            /// <summary>
            /// DataType is not assigned here, so it keeps its default of 0, which is PeriodicData.
            /// </summary>
            public ClientData(Guid simulationID, int period, byte[] data)
            {
                SimulationID = simulationID;
                Period = period;
                Data = data;
            }

            public ClientData(Guid simulationID, ClientStatusEnum newState, string simulationMessage, DateTime simulationTime)
            {
                DataType = DataTypeEnum.ClientStateChanged;
                SimulationID = simulationID;
                Message = simulationMessage;
                Data = newState;
                SimulationTime = simulationTime;
            }

            public ClientData(Guid simulationID, double simulationTime)
            {
                DataType = DataTypeEnum.SimulationTime;
                SimulationID = simulationID;
                Data = simulationTime;
            }


        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Both threads start at once. Queued items processed before a callback is assigned are
        /// dropped by the null checks in ClientDataProcess.
        /// </summary>
        public SimulationManagerServer()
        {
            ClientDataThread = new Thread(ClientDataProcess);
            ClientDataThread.Start();
            // Close sets this flag while aborting the poll thread, so the thread's own reset may
            // not run. The flag is cleared here before a new poll thread starts.
            ClientPollThreadShouldStop = false;
            ClientPollThread = new Thread(ClientPoll);
            ClientPollThread.Start();
        }
        #endregion

        #region ISimulationManager Members

        /// <summary>
        /// Registry of connected clients, shared with the static ClientPoll and locked on itself.
        /// </summary>
        static List<SimulationClientInfo> SimulationClientList = new List<SimulationClientInfo>();


        public void StatusChanged(Guid simulationID, ClientStatusEnum status, string message, DateTime currentSimulationTime)
        {

            // Registration must happen here because OperationContext.Current, and with it the
            // caller's callback channel, exists only during the incoming call. A repeated
            // ClientStarted for a known ID is ignored. ClientStopped removes the entry, and other
            // statuses leave the registry unchanged.
            lock (SimulationClientList)
            {
            switch (status)
            {
                case ClientStatusEnum.ClientStarted:
                    SimulationClientInfo ci = SimulationClientList.Find(delegate(SimulationClientInfo s) { return s.SimulationID.Equals(simulationID); });
                    if (ci == null)
                    {
                        ISimulationManagerCallback callback = OperationContext.Current.GetCallbackChannel<ISimulationManagerCallback>();
                        SimulationClientList.Add(new SimulationClientInfo(callback, simulationID));
                    }
                    break;
                case ClientStatusEnum.ClientStopped:
                    SimulationClientInfo ciToRemove = SimulationClientList.Find(delegate(SimulationClientInfo s) { return s.SimulationID.Equals(simulationID); });
                    if (ciToRemove != null)
                    {
                        SimulationClientList.Remove(ciToRemove);
                    }
                    break;
            }
            }

            // Every status, including start and stop, is also queued for StatusChangedCallback.
            lock (LockObject)
            {
                ClientData data = new ClientData(simulationID, status, message, currentSimulationTime);
                ClientDataList.Add(data);
                mreClientData.Set();
            }
        }
        public void NewPeriodicData(Guid simulationID, int period, byte[] data)
        {
            ClientData cd;
            lock (LockObject)
            {
                cd = new ClientData(simulationID, period, data);
                ClientDataList.Add(cd);
                mreClientData.Set();
            }
        }
        /// <summary>
        /// Returns a constant string and touches no state.
        /// </summary>
        public string GetTest()
        {
            return "hej";
        }
        public void SetCurrentSimulationTime(Guid simulationID, double time)
        {
            ClientData cd;
            lock (LockObject)
            {
                cd = new ClientData(simulationID, time);
                ClientDataList.Add(cd);
                mreClientData.Set();
            }
        }



        #endregion

        /// <summary>
        /// The data worker is stopped by its flag plus a Set that wakes a pending WaitOne. Its
        /// reference is dropped without a join, so it may still be finishing. The poll thread is
        /// aborted because it may be inside its 20-second sleep.
        /// </summary>
        public void Close()
        {
            if (ClientDataThread != null)
            {
                ClientDataThreadShouldStop = true;
                mreClientData.Set();
                ClientDataThread = null;
            }

            if (ClientPollThread != null)
            {
                ClientPollThreadShouldStop = true;
                ClientPollThread.Abort();
                ClientPollThread = null;
            }
        }

        /// <summary>
        /// Not queued: the callback runs on the incoming call's thread, so under single concurrency
        /// it holds up later calls until it returns.
        /// </summary>
        public void UpdateAnimation(Guid simulationID, SimEvent[] events)
        {
            if (UpdateAnimationCallback != null)
            {
                UpdateAnimationCallback(simulationID, events);
            }
        }

        /// <summary>
        /// Returns null when no client with that ID is registered.
        /// </summary>
        public SimulationClientInfo FindClient(Guid simulationID)
        {
            SimulationClientInfo ci = SimulationClientList.Find(delegate(SimulationClientInfo s) { return s.SimulationID.Equals(simulationID); });

            return ci;
        }

        void ClientDataProcess()
        {
            int count = 0;
            ClientData cd = null;
            while (ClientDataThreadShouldStop == false)
            {
                lock (LockObject)
                {
                    mreClientData.Reset();
                    count = ClientDataList.Count;
                }
                // Waits only when the queue is empty. After waking, the stop flag is checked again
                // because Close also signals the event.
                if (count == 0)
                {
                    mreClientData.WaitOne();
                }
                if (!ClientDataThreadShouldStop)
                {
                    lock (LockObject)
                    {
                        // Only this thread removes items, and every Set other than Close's follows
                        // an Add, so the list is not empty here and the oldest item is taken
                        // first.
                        cd = ClientDataList[0];
                        ClientDataList.RemoveAt(0);
                    }

                    switch (cd.DataType)
                    {
                        case ClientData.DataTypeEnum.PeriodicData:
                            byte[] data = (byte[])cd.Data;
                            if (NewPeriodicDataCallback != null)
                            {
                                NewPeriodicDataCallback(cd.SimulationID, cd.Period, data);
                            }
                            break;
                        case ClientData.DataTypeEnum.ClientStateChanged:
                            ClientStatusEnum state = (ClientStatusEnum)cd.Data;
                            if (StatusChangedCallback != null)
                            {
                                StatusChangedCallback(cd.SimulationID, state, cd.Message, cd.SimulationTime);
                            }
                            break;
                        case ClientData.DataTypeEnum.SimulationTime:
                            if (SetCurrentSimulationTimeCallback != null)
                            {
                                // Data holds a boxed double from the SimulationTime constructor.
                                double t = Convert.ToDouble(cd.Data);
                                SetCurrentSimulationTimeCallback(cd.SimulationID, t);
                            }
                            break;
                    }
                }
            }
            // The flag is static, so it is cleared on exit to keep a later server's worker from
            // stopping at once.
            ClientDataThreadShouldStop = false;
        }
        /// <summary>
        /// Every 20 seconds, copies the client list under its lock and calls the clients without
        /// holding it, so StatusChanged is not blocked by slow channels. For remotely running
        /// clients, a false IsAlive or an exception adds a failure. Example: a channel that throws
        /// on three polls reaches MaxFailures of 3 on the third, 40 seconds after the first
        /// failure.
        /// </summary>
        static void ClientPoll()
        {
            SimulationClientInfo ci = null;

            int MaxFailures = 3;
            while (ClientPollThreadShouldStop == false)
            {
                if (SimulationClientList != null && SimulationClientList.Count > 0)
                {
                    List<SimulationClientInfo> clients;
                    lock (SimulationClientList)
                    {
                        clients = new List<SimulationClientInfo>(SimulationClientList);
                    }
                    for (int i = 0; i < clients.Count; i++)
                    {
                        ci = clients[i]; 
                        try
                        {
                            if (SimulationModelManager.IsSimulationRunningRemotely(ci.SimulationID))
                            {
                                bool isAlive = ci.WcfCallback.IsAlive();
                                if (!isAlive)
                                {
                                    ci.Failures++;
                                }
                            }
                        }
                        catch (Exception )
                        {
                            ci.Failures++;
                        }
                        if (ci.Failures >= MaxFailures)
                        {
                            SimulationInfo si = null;
                            // si is null at this point, so the simulation is stopped under the
                            // client's SimulationID, with Guid.Empty as the second argument.
                            SimulationModelManager.StopSimulation(si != null ? si.ModelData.ModelID : ci.SimulationID, Guid.Empty);
                        }
                    }
                }
                System.Threading.Thread.Sleep(20000);
            } 
            ClientPollThreadShouldStop = false;
        }

    }
    /// <summary>
    /// Pairs the callback channel captured at ClientStarted with its simulation ID and the failure
    /// count that ClientPoll raises.
    /// </summary>
    public class SimulationClientInfo
    {
        public ISimulationManagerCallback WcfCallback;
        public Guid SimulationID;
        public int Failures;

        public SimulationClientInfo(ISimulationManagerCallback callback, Guid simulationID)
        {
            WcfCallback = callback;
            SimulationID = simulationID;
        }
    }
}
