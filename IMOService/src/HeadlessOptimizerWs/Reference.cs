namespace IMOService.HeadlessOptimizerWs {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="InfeasibilityHandling", Namespace="http://schemas.datacontract.org/2004/07/B2MMLV05")]
    public enum InfeasibilityHandling : int {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoHandling_DontAcceptUnscheduledTasks = 0,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoHandling_AcceptUnscheduledTasks = 1,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PriorityBasedRelaxation = 2,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PriorityBasedRelaxation_EventuallyAcceptUnscheduledTasks = 3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SchedulingResult", Namespace="http://schemas.datacontract.org/2004/07/OperationsResearchBaseLib")]
    public enum SchedulingResult : int {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 0,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoSolutionFound = 1,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProvenInfeasible = 2,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timeout = 3,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CouldNotCreateModel = 4,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Aborted = 5,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="HeadlessOptimizerWs.IOptimizerWcfService", CallbackContract=typeof(IOptimizerWcfServiceCallback))]
    public interface IOptimizerWcfService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/Connect", ReplyAction="http://tempuri.org/IOptimizerWcfService/ConnectResponse")]
        bool Connect(System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/Disconnect", ReplyAction="http://tempuri.org/IOptimizerWcfService/DisconnectResponse")]
        void Disconnect(System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/StartAutoOptimization", ReplyAction="http://tempuri.org/IOptimizerWcfService/StartAutoOptimizationResponse")]
        void StartAutoOptimization(System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/StopAutoOptimization", ReplyAction="http://tempuri.org/IOptimizerWcfService/StopAutoOptimizationResponse")]
        void StopAutoOptimization(System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/IsAutoOptimizationRunning", ReplyAction="http://tempuri.org/IOptimizerWcfService/IsAutoOptimizationRunningResponse")]
        bool IsAutoOptimizationRunning();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/Ping", ReplyAction="http://tempuri.org/IOptimizerWcfService/PingResponse")]
        void Ping(System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/GetSettings", ReplyAction="http://tempuri.org/IOptimizerWcfService/GetSettingsResponse")]
        IMOService.HeadlessOptimizerWs.Configuration GetSettings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/SetSettings", ReplyAction="http://tempuri.org/IOptimizerWcfService/SetSettingsResponse")]
        bool SetSettings(IMOService.HeadlessOptimizerWs.Configuration configuration);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/RestartService", ReplyAction="http://tempuri.org/IOptimizerWcfService/RestartServiceResponse")]
        void RestartService();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/RunOneLoop", ReplyAction="http://tempuri.org/IOptimizerWcfService/RunOneLoopResponse")]
        void RunOneLoop();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/RunIndipendentSchedulingCycle", ReplyAction="http://tempuri.org/IOptimizerWcfService/RunIndipendentSchedulingCycleResponse")]
        void RunIndipendentSchedulingCycle();
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IOptimizerWcfServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/EnforceNewPermissions", ReplyAction="http://tempuri.org/IOptimizerWcfService/EnforceNewPermissionsResponse")]
        void EnforceNewPermissions(IMOService.HeadlessOptimizerWs.ClientPermissions permissions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOptimizerWcfService/LoopCompleted", ReplyAction="http://tempuri.org/IOptimizerWcfService/LoopCompletedResponse")]
        void LoopCompleted(IMOService.HeadlessOptimizerWs.SchedulingFeedback feedback);
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="Configuration", Namespace="http://schemas.datacontract.org/2004/07/Dravevio.Imo.Client.HeadlessOptimizer")]
    public partial class Configuration {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public InfeasibilityHandling InfeasibilityHandling { get; set; }
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="ClientPermissions", Namespace="http://schemas.datacontract.org/2004/07/Dravevio.Imo.Client.HeadlessOptimizer")]
    public partial class ClientPermissions {
    }
    
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="SchedulingFeedback", Namespace="http://schemas.datacontract.org/2004/07/OperationsResearchBaseLib")]
    public partial class SchedulingFeedback {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SchedulingResult Status { get; set; }
    }
}
