using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SyvoLia.WorkManagement
{
    /// <summary>
    /// State of the connection between a work manager plug-in and its server.
    /// </summary>
    public enum CommunicationStateEnum
    {
        None,
        NotInitialized,
        Connected,
        Failure,
        CommunicationPossible = Connected
    }

    /// <summary>
    /// Kind of extra time a vehicle reports on an assigned task.
    /// </summary>
    public enum AdditionalTimeTypeEnum
    {
        ReportAdditionalBreakTime,
        ReportAdditionalWorkTime,
        ExtraTimeRequested
    }

    /// <summary>
    /// Called when a time event that a plug-in added to the simulation is due.
    /// </summary>
    public delegate void TimeEventCallbackDelegate(object userData);

    /// <summary>
    /// Hands a plug-in's activity or server error message to the application.
    /// </summary>
    public delegate void MessageCallbackDelegate(string message);

    /// <summary>
    /// A way of planning work that a plug-in offers; the user picks one by its ID.
    /// </summary>
    public class WorkMethod
    {
        public int MethodID { get; private set; }
        public string Name { get; private set; }

        public WorkMethod(int methodID, string name)
        {
            MethodID = methodID;
            Name = name;
        }
    }

    /// <summary>
    /// The application that hosts a work manager plug-in.
    /// </summary>
    public interface IWorkManagerHost
    {
        void SaveSettings(string moduleId, string settingId, byte[] data);
        byte[] ReadSettings(string moduleId, string settingId);
    }

    /// <summary>
    /// The services the simulation offers a work manager plug-in during a run.
    /// </summary>
    public interface ISimulator
    {
        DateTime CurrentSimulationDate { get; }
        void AddTimeEvent(Guid callerId, uint identifyer, object userData, TimeEventCallbackDelegate callback, double timeToWait);
        void RemoveTimeEvent(Guid callerId, uint identifyer);
        void CheckDispatchedTasksFromPlugin();
        ISimulationLocationForPlugin GetLocation(Guid locId);
    }

    /// <summary>
    /// A plug-in that plans the work of the vehicles and locations in a simulation.
    /// </summary>
    public interface IWorkManager
    {
        Guid PluginID { get; }
        string Name { get; }
        string StatusDescription { get; }
        CommunicationStateEnum CommunicationState { get; }
        List<WorkMethod> WorkMethods { get; }
        int ActiveWorkMode { get; set; }
        MessageCallbackDelegate ActivityCallback { get; set; }
        MessageCallbackDelegate ServerErrorCallback { get; set; }
        bool LogActivity { get; set; }
        int SimulationTimeSyncInterval { get; set; }
        int WallClockInterval { get; set; }
        void InitializePlugin(IWorkManagerHost host, ModelDataHolder modelData);
        bool Verify(out string error);
        void Close();
        object GetRibbonGroup();
        bool SetSimulationModel(ISimulator simulator, DateTime startDate);
        void InitializeLocation(ISimulationLocationForPlugin loc, List<Guid> dependencyTo);
        void ProcessLostDependencies();
        void ChangeLocationID(Guid originalId, Guid newId);
        bool CheckAndProcessPendingRequests();
        void StartTask(Guid vehID, ISimulationLocationForPlugin loc);
        bool FinishTask(Guid vehID, ISimulationLocationForPlugin loc);
        void UpdateProgress(Guid vehID, AssignedWorkInformation taskInfo, double additionTime, AdditionalTimeTypeEnum timeType, object delayCause);
        DateTime[] GetPlannedDates(AssignedWorkInformation awi);
        AssignedWorkInformation GetWorkInformationForVehicle(Guid vehID);
        AssignedWorkInformation GetWorkLocationForVehicle(Guid vehID);
        void ResetWorkInformationForVehicle(Guid vehID);
        AssignedWorkInformation VehicleStateChanged(Guid vehID, ObjectStateEnum newState, double duration);
    }
}
