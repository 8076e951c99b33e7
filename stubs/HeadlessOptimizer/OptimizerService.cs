// Stand-in for the DRAVEVIO headless optimizer: the duplex WCF service the IMOService plug-in
// reaches at net.tcp://<host>:8730/Dravevio.Imo.Client.HeadlessOptimizer/OptimizerService. A
// scheduling cycle asks the IMO server (stand-in) to plan its open tasks and reports the outcome
// to the client through the LoopCompleted callback.
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Threading;

namespace Dravevio.Imo.Client.HeadlessOptimizer
{
    [DataContract(Name = "InfeasibilityHandling", Namespace = "http://schemas.datacontract.org/2004/07/B2MMLV05")]
    public enum InfeasibilityHandling
    {
        [EnumMember] NoHandling_DontAcceptUnscheduledTasks = 0,
        [EnumMember] NoHandling_AcceptUnscheduledTasks = 1,
        [EnumMember] PriorityBasedRelaxation = 2,
        [EnumMember] PriorityBasedRelaxation_EventuallyAcceptUnscheduledTasks = 3
    }

    [DataContract(Name = "SchedulingResult", Namespace = "http://schemas.datacontract.org/2004/07/OperationsResearchBaseLib")]
    public enum SchedulingResult
    {
        [EnumMember] Success = 0,
        [EnumMember] NoSolutionFound = 1,
        [EnumMember] ProvenInfeasible = 2,
        [EnumMember] Timeout = 3,
        [EnumMember] CouldNotCreateModel = 4,
        [EnumMember] Aborted = 5
    }

    [DataContract(Name = "Configuration", Namespace = "http://schemas.datacontract.org/2004/07/Dravevio.Imo.Client.HeadlessOptimizer")]
    public class Configuration
    {
        [DataMember] public InfeasibilityHandling InfeasibilityHandling { get; set; }
    }

    [DataContract(Name = "ClientPermissions", Namespace = "http://schemas.datacontract.org/2004/07/Dravevio.Imo.Client.HeadlessOptimizer")]
    public class ClientPermissions
    {
    }

    [DataContract(Name = "SchedulingFeedback", Namespace = "http://schemas.datacontract.org/2004/07/OperationsResearchBaseLib")]
    public class SchedulingFeedback
    {
        [DataMember] public string Message { get; set; }
        [DataMember] public SchedulingResult Status { get; set; }
    }

    /// <summary>
    /// The client's callbacks are request/reply; Mono's duplex channel mixes their replies with the
    /// client's next requests, so they are sent one-way here and the replies taken by
    /// CallbackReply.
    /// </summary>
    public interface IOptimizerWcfServiceCallback
    {
        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/IOptimizerWcfService/EnforceNewPermissions")]
        void EnforceNewPermissions(ClientPermissions permissions);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/IOptimizerWcfService/LoopCompleted")]
        void LoopCompleted(SchedulingFeedback feedback);
    }

    [ServiceContract(CallbackContract = typeof(IOptimizerWcfServiceCallback))]
    public interface IOptimizerWcfService
    {
        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/Connect", ReplyAction = "http://tempuri.org/IOptimizerWcfService/ConnectResponse")]
        bool Connect(Guid clientId);

        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/Disconnect", ReplyAction = "http://tempuri.org/IOptimizerWcfService/DisconnectResponse")]
        void Disconnect(Guid clientId);

        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/StartAutoOptimization", ReplyAction = "http://tempuri.org/IOptimizerWcfService/StartAutoOptimizationResponse")]
        void StartAutoOptimization(Guid clientId);

        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/StopAutoOptimization", ReplyAction = "http://tempuri.org/IOptimizerWcfService/StopAutoOptimizationResponse")]
        void StopAutoOptimization(Guid clientId);

        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/IsAutoOptimizationRunning", ReplyAction = "http://tempuri.org/IOptimizerWcfService/IsAutoOptimizationRunningResponse")]
        bool IsAutoOptimizationRunning();

        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/Ping", ReplyAction = "http://tempuri.org/IOptimizerWcfService/PingResponse")]
        void Ping(Guid clientId);

        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/GetSettings", ReplyAction = "http://tempuri.org/IOptimizerWcfService/GetSettingsResponse")]
        Configuration GetSettings();

        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/SetSettings", ReplyAction = "http://tempuri.org/IOptimizerWcfService/SetSettingsResponse")]
        bool SetSettings(Configuration configuration);

        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/RestartService", ReplyAction = "http://tempuri.org/IOptimizerWcfService/RestartServiceResponse")]
        void RestartService();

        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/RunOneLoop", ReplyAction = "http://tempuri.org/IOptimizerWcfService/RunOneLoopResponse")]
        void RunOneLoop();

        [OperationContract(Action = "http://tempuri.org/IOptimizerWcfService/RunIndipendentSchedulingCycle", ReplyAction = "http://tempuri.org/IOptimizerWcfService/RunIndipendentSchedulingCycleResponse")]
        void RunIndipendentSchedulingCycle();

        [OperationContract(IsOneWay = true, Action = "*")]
        void CallbackReply(System.ServiceModel.Channels.Message reply);
    }

    /// <summary>
    /// One service for all clients: connected clients by id, the configuration and the automatic
    /// optimization timer.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class OptimizerService : IOptimizerWcfService
    {
        private const int AutoInterval = 60000; // ms
        private string ImoBaseUrl;
        private Dictionary<Guid, IOptimizerWcfServiceCallback> clients = new Dictionary<Guid, IOptimizerWcfServiceCallback>();
        private Configuration configuration = new Configuration();
        private Timer autoTimer;

        public OptimizerService(string imoBaseUrl)
        {
            ImoBaseUrl = imoBaseUrl.TrimEnd('/');
        }

        public static void Main(string[] args)
        {
            OptimizerService service = new OptimizerService(args.Length > 0 ? args[0] : "http://127.0.0.1");
            ServiceHost host = service.Open(args.Length > 1 ? args[1] : "127.0.0.1");
            Console.WriteLine("Headless optimizer stand-in listening. Press Enter to stop.");
            Console.ReadLine();
            host.Close();
        }

        public ServiceHost Open(string hostName)
        {
            ServiceHost host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(IOptimizerWcfService), new NetTcpBinding(), string.Format("net.tcp://{0}:8730/Dravevio.Imo.Client.HeadlessOptimizer/OptimizerService", hostName));
            host.Open();
            return host;
        }

        public bool Connect(Guid clientId)
        {
            lock (clients)
                clients[clientId] = OperationContext.Current.GetCallbackChannel<IOptimizerWcfServiceCallback>();
            return true;
        }

        public void Disconnect(Guid clientId)
        {
            lock (clients)
                clients.Remove(clientId);
        }

        public void Ping(Guid clientId)
        {
            lock (clients)
                if (!clients.ContainsKey(clientId))
                    throw new FaultException("Client " + clientId + " is not connected");
        }

        public void StartAutoOptimization(Guid clientId)
        {
            lock (clients)
                if (autoTimer == null)
                    autoTimer = new Timer(o => RunOneLoop(), null, 0, AutoInterval);
        }

        public void StopAutoOptimization(Guid clientId)
        {
            lock (clients)
            {
                if (autoTimer != null)
                    autoTimer.Dispose();
                autoTimer = null;
            }
        }

        public bool IsAutoOptimizationRunning()
        {
            return autoTimer != null;
        }

        public Configuration GetSettings()
        {
            return configuration;
        }

        public bool SetSettings(Configuration configuration)
        {
            this.configuration = configuration;
            return true;
        }

        public void RestartService()
        {
            StopAutoOptimization(Guid.Empty);
            lock (clients)
                clients.Clear();
        }

        public void CallbackReply(System.ServiceModel.Channels.Message reply)
        {
        }

        /// <summary>
        /// Runs a cycle and reports it to every connected client.
        /// </summary>
        public void RunOneLoop()
        {
            List<IOptimizerWcfServiceCallback> all;
            lock (clients)
                all = new List<IOptimizerWcfServiceCallback>(clients.Values);
            ThreadPool.QueueUserWorkItem(o => Report(all, Cycle()));
        }

        /// <summary>
        /// Runs a cycle for the calling client only; the reply goes first, the callback after.
        /// </summary>
        public void RunIndipendentSchedulingCycle()
        {
            IOptimizerWcfServiceCallback caller = OperationContext.Current.GetCallbackChannel<IOptimizerWcfServiceCallback>();
            ThreadPool.QueueUserWorkItem(o => Report(new List<IOptimizerWcfServiceCallback> { caller }, Cycle()));
        }

        private static void Report(List<IOptimizerWcfServiceCallback> callbacks, SchedulingFeedback feedback)
        {
            foreach (IOptimizerWcfServiceCallback callback in callbacks)
            {
                try
                {
                    callback.LoopCompleted(feedback);
                }
                catch (Exception e)
                {
                    Console.WriteLine("LoopCompleted failed: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Asks the IMO server to plan its open tasks; its answer is {"Status":n,"Message":"..."}.
        /// </summary>
        private SchedulingFeedback Cycle()
        {
            try
            {
                WebRequest request = WebRequest.Create(ImoBaseUrl + "/imo/api/Scheduler/Schedule?infeasibilityHandling=" + (int)configuration.InfeasibilityHandling);
                using (WebResponse response = request.GetResponse())
                {
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Result));
                    Result result = (Result)serializer.ReadObject(response.GetResponseStream());
                    return new SchedulingFeedback { Status = (SchedulingResult)result.Status, Message = result.Message ?? "" };
                }
            }
            catch (Exception e)
            {
                return new SchedulingFeedback { Status = SchedulingResult.CouldNotCreateModel, Message = e.Message };
            }
        }

        [DataContract]
        private class Result
        {
            [DataMember] public int Status;
            [DataMember] public string Message;
        }
    }
}
