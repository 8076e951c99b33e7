using System.Linq;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Used when recieving a stock change message in StationController
    /// </summary>
    public enum DestinationStatusChangeTypeEnum
    {
        ChangedRockType,
        TruckLoadingMethodChanged
    };
    
    /// <summary>
    /// Used bye ILoaderVehicle set by location while waiting for vehicle
    /// </summary>
    public enum LoaderStateEnum
    {
        /// <summary>
        /// The first member is the value of an unset field, so a new LoaderStateEnum starts as
        /// WaitRequest, not None.
        /// </summary>
        WaitRequest,
        WaitMoreTrucks,
        None,
    }
    public enum LoadingTransportLockModeEnum
    {
        /// <summary>
        /// Any is the zero member, so an unset lock mode matches every loading method; keep it
        /// first.
        /// </summary>
        Any,
        ContinuousMiner,
        Traditional
    }
    /// <summary>
    /// Used when checking a controller environment
    /// </summary>
    public enum LocationControllerStateEnum
    {
        /// <summary>
        /// None is the zero value, so an unchecked state reads as None rather than OK.
        /// </summary>
        None,
        OK,
        NotAvailable,
        NoDestination,
        DestinationFull,
        Empty,
        Free,
        Work
    }

    public enum ParallelModeEnum
    {
        Run,
        Abort,
        DoUntilDone
    }
    /// <summary>
    /// Used by station controllers when ask for things, who can we resieve from
    /// Default is default for the controler, may include several different things
    /// OnlyFromOne means only from specipic source, for exemple delta at future basic when waiting for deltadump
    /// None is used for example when goes from maintainance to the next activity
    /// </summary>
    public enum RecieveStatusEnum
    {
        /// <summary>
        /// Default is the zero member and the value of any unassigned status; reordering would
        /// change that.
        /// </summary>
        Default,
        OnlyFromOneArea,
        None
    }
    public enum TriggerOnEnum
    {
        ObjectDone,
        FetchRock,
        ObjectStarted,
        PossibleActivitiesDone,
        BecomeFree,
        ON_SCHEDULE,
        TRIGGER_ON_START,
        Start = ObjectStarted
    }
    public enum VehicleModeEnum
    {
        /// <summary>
        /// Any and Free come before the busy states; adding members above them shifts every stored
        /// numeric value.
        /// </summary>
        Any,
        Free,
        Busy,
        ToBeFree,
        Assigned,
        Reserved,
        WorkCompleted
    }
    public enum WorkPossibilityEnum
    {
        /// <summary>
        /// Ok is the zero member, so an out value that is never assigned reads as Ok.
        /// </summary>
        Ok,
        WorkRules,
        Other,
        CanWork = Ok
    }
}
