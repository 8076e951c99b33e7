using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// State of the simulator: armed (Run), running, paused, stopped or ready for a new run.
    /// </summary>
    public enum SimulationStateEnum
    {
        ReadyForRestart,
        Run,
        Running,
        Paused,
        Stopped,
        FINISHED
    }

    public enum LinkActionTypeEnum
    {
    }

    public enum WorkAreaTypeEnum
    {
    }

    public enum TransportDestinationStatus
    {
    }

    public enum TransportDestinationFoundStatusEnum
    {
    }

    public enum LocationStateEnum
    {
    }

    public enum LocationStateEnum2
    {
    }

    public enum VehicleSubStateEnum
    {
    }

    public enum PeriodicStatisticTypeEnum
    {
    }

    public enum MessageTypeEnum
    {
    }

    public enum TransportEventLocationStateEnum
    {
    }

    public enum MeetingModeEnum
    {
    }

    public enum LoadAmountModeEnum
    {
    }

    public enum DebugLevelEnum
    {
    }

    public enum ActivityCategoryEnum
    {
    }

    /// <summary>
    /// Called when an availability period of an object starts or ends.
    /// </summary>
    public delegate void AvailabilityCallbackDelegate(object objectData, bool available);
}
