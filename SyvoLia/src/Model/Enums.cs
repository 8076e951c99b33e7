/*
 * Shared enumerations for simulator, location, vehicle, link and transport states and for loading,
 * search, debug and period modes, plus a callback delegate and a class of byte constants. Many
 * enums give one value several names: an alias holds the value of the member it names, and a
 * member without a value is one more than the member before it. Aliased names are equal at run
 * time and cannot be told apart once stored.
 */
using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// State of the simulator: armed (Run), running, paused, stopped or ready for a new run;
    /// and the states the application gives a model around it (loading, starting, stopping, finishing ...).
    /// </summary>
    public enum SimulationStateEnum
    {
        /// <summary>
        /// ReadyForRestart is 0, so an unset state field reads as ReadyForRestart.
        /// </summary>
        ReadyForRestart,
        Run,
        Running,
        Paused,
        Stopped,
        FINISHED,
        NotInitialized,
        Unknown,
        Starting,
        Stopping,
        Finishing,
        Done,
        Initialized,
        Init,
        ReadyToStart,
        Loading,
        Loaded,
        EditLoaded,
        NotRunable,
        NotStarted,
        Busy,
        Paused_By_Animation,
        /// <summary>
        /// Finished is another name for FINISHED (5); a test against either name matches the same
        /// state, and formatting the value may give either name.
        /// </summary>
        Finished = FINISHED
    }

    /// <summary>
    /// DependentObject saves these values as integers from its version 3 layout on, so inserting or
    /// reordering members changes what saved links read back as.
    /// </summary>
    public enum LinkActionTypeEnum
    {
        /// <summary>
        /// Location, 0, is the value a DependentObject keeps when its saved data has no link
        /// action.
        /// </summary>
        Location,
        Start,
        WorkDependent,
        HaultUntil,
        FetchRock,
        ContinueOn,
        Triggered,
        Blocked,
        LinksPreventingRoute,
        Initializing,
        SimulationStart,
        StartUp,
        FullLoad,
        AutoCommenceCycle,
        Place,
        Work,
        SignalActivate,
        Wait,
        Move,
        AvailableLater,
        SendRock,
        PULLDATA,
        LINK_ACTION_CREATE,
        ElementTransition,
        DoNotDoAnything,
        Stop
    }

    public enum WorkAreaTypeEnum
    {
        NotArea,
        LoadPoint,
        MixingStation,
        Face,
        Production,
        /// <summary>
        /// Any is NotArea (0) and Development is Face (3), so a test for Any also matches NotArea.
        /// </summary>
        Any = NotArea,
        Development = Face
    }

    public enum TransportDestinationStatus
    {
        NotAvailableToRecieveRock,
        LocationIsNotAvailableDueToMineAreaRule,
        RouteNotFound,
        OK,
        MineAreaForSourceIsInvalid,
        NoAvailableForThisTransport,
        FullyBlocked,
        BusyNow,
        AvailableLater,
        CanNotRecieveRockNow,
        NoAnsawer,
        NotValidBecauseOfRockPriorityRules,
        NewDestination,
        Success,
        TransportWithWrongTypeOfRock,
        TransportFromWrongWorkArea,
        TransportFromWrongWorkAreaType,
        No,
        WillBeAvailableForRock,
        ManuallyUnavailable,
        Filled,
        ReachedMaxAmountAssigned,
        NotEnough,
        LocationNonAvailableDueToNonFunctional,
        LocationNonAvailableDueToRockType,
        LocationNonAvailableDueToNoRockType,
        Error,
        Template,
        NoDestinationAvailable,
        /// <summary>
        /// OK is 3; every name from here down is OK, so a check against any of them accepts the
        /// same result.
        /// </summary>
        Ok = OK,
        WithConfiguration = OK,
        Available = OK,
        AvailableForOperation = OK,
        CanRecieveRock = OK,
        TransportCanBeRecieved = OK,
        Yes = OK,
        Usable = OK,
        AvailableForRock = OK
    }

    public enum TransportDestinationFoundStatusEnum
    {
        FoundWithOtherLocation,
        FoundAndAssigned,
        NotFound,
        Found,
        FoundButNotUsable,
        /// <summary>
        /// NoDestinationFound is NotFound (2), DestinationFoundButNoSuchRockType is
        /// FoundButNotUsable (4), and DestinationFoundAndSuchProfile is Found (3).
        /// </summary>
        NoDestinationFound = NotFound,
        DestinationFoundButNoSuchRockType = FoundButNotUsable,
        DestinationFoundAndSuchProfile = Found
    }

    public enum LocationStateEnum
    {
        Working,
        NotAvail,
        OK,
        Broken,
        Released,
        Depleted,
        Stopped,
        IdleAndNoRockAtLocation,
        Free,
        Ready,
        HighPriorityPrepared,
        TransportingFrom,
        Dumping,
        Blocked,
        InUse,
        Full,
        Unloading,
        Loading,
        Finished,
        Deactivated,
        ReadyForWork,
        Used,
        Reserved,
        Busy,
        Unassigned,
        NotAvailable,
        OutOfService,
        Done,
        End,
        Initializing,
        WorkingDone,
        Cancelled,
        Closed,
        Loading2,
        Repairing,
        /// <summary>
        /// These aliases fold many names onto five values: OK (2) for Work, Output, Open and
        /// Started; Released (4) for Idle, Empty, Input, WaitingForWork, ForcedWait and Inactive;
        /// NotAvail (1) for OutOfOrder; Depleted (5) for WorkFinished and Ended; Broken (3) for
        /// Waiting and DoubleClosed.
        /// </summary>
        Work = OK,
        Idle = Released,
        Empty = Released,
        OutOfOrder = NotAvail,
        Input = Released,
        Output = OK,
        WorkFinished = Depleted,
        WaitingForWork = Released,
        Open = OK,
        Started = OK,
        Ended = Depleted,
        Waiting = Broken,
        DoubleClosed = Broken,
        ForcedWait = Released,
        Inactive = Released
    }

    public enum LocationStateEnum2
    {
        Available,
        Active,
        NotAvail,
        Break,
        Empty,
        Failed,
        Idle,
        Work,
        MAntenance,
        FixTonnage,
        Fix,
        Open,
        Ready,
        Blocked,
        Broken,
        Maintenance,
        Resting,
        Downtime,
        Loading_Halted,
        Broken_Secondary,
        /// <summary>
        /// Off_Shift is Break (3), so the two states are one value.
        /// </summary>
        Off_Shift = Break
    }

    public enum VehicleSubStateEnum
    {
        None,
        TrafficTime,
        WaitTime,
        TravelTime,
        OtherWait,
        DestFull,
        AutonomousWorkTimeOutsideShift,
        WaitingForCement,
        ManualWaiting,
        LockedWaiting,
        IdleAtWorkLocation,
        BeginWork,
        NoWorkTodayWaitForBetterAvailability,
        Waiting,
        WaitForLocation,
        OperationsRelated,
        DumpRelated,
        StoppedAtLocation,
        Traveling,
        Undefined,
        WaitAtBusyArea,
        WaitAtDestination,
        Break,
        NonLocationSpecificWorkActivity,
        not_in_trafficmode,
        travelling,
        not_active,
        OnBreakAutomation,
        ForwardState,
        BackwardsState,
        Blocked,
        ExecutingWork,
        WaitingInQueue,
        WaitAtLoc,
        Wait,
        Working,
        TryingToReArriveBehind,
        Vanilla,
        Queing,
        WaitingOnLoaderForTruck,
        /// <summary>
        /// Aliases of TrafficTime (1), WaitTime (2) and TravelTime (3); None (0) is the default.
        /// </summary>
        InTraffic = TrafficTime,
        QueueingLoad = WaitTime,
        MovingLoaded = TravelTime
    }

    public enum PeriodicStatisticTypeEnum
    {
        ConcreteProcessWorking,
        IncreasingValue,
        MovingLoadWaitingAtBusyArea,
        MovingLoadTravelTime,
        Travel,
        /// <summary>
        /// None is 5, not 0, so an unset field of this type holds ConcreteProcessWorking.
        /// </summary>
        None,
        Loading,
        ShootingFixing,
        Mobilize,
        WorkTime
    }

    public enum MessageTypeEnum
    {
        Error,
        Normal,
        Info,
        Warning
    }

    public enum TransportEventLocationStateEnum
    {
        NotAllLocationsRepaired,
        NotInWorkShift,
        Unavailable,
        Available,
        WrongRockType
    }

    public enum MeetingModeEnum
    {
        MergeWithTrafficLight,
        WaitAtLockedSection,
        WaitJust,
        WaitAtA_Location,
        Precedence
    }

    public enum LoadAmountModeEnum
    {
        FullLoad,
        none,
        SimulteniousLoading,
        Once,
        Normal,
        UseDefault,
        LoadUntilEmpty,
        LoadToCapacity,
        Load2Capacity,
        LOAD_1CCMODE,
        AmountByTruckBased
    }

    /// <summary>
    /// Each level above zero is a separate bit (1 to 64), so levels can be combined, e.g. StartUp |
    /// Warning = 5, and tested with a bitwise AND; None and NoDebug are both 0.
    /// </summary>
    public enum DebugLevelEnum
    {
        None = 0,
        NoDebug = 0,
        StartUp = 1,
        BasicInfo = 2,
        Warning = 4,
        Server = 8,
        HighLevel = 16,
        FullStack = 32,
        Test = 64
    }

    public enum ActivityCategoryEnum
    {
        ALLActivities,
        Set,
        Any,
        Drilling,
        Production,
        Development,
        Infrastructure, Hauling, Scooping, Operation, Vehicle, Time, Undefined,
        /// <summary>
        /// Productive is Production (4) and NonProductive is Development (5); Infrastructure to
        /// Undefined run from 6 to 12.
        /// </summary>
        Productive = Production, NonProductive = Development
    }

    /// <summary>
    /// Called when an availability period of an object starts or ends.
    /// </summary>
    public delegate void AvailabilityCallbackDelegate(object objectData, bool available);

    /// <summary>
    /// How loaders and the trucks they fill work together. The engine's Normal mode, its default (Default), is the Destination
    /// properties box's one-truck mode, "One loader per location and truck": those names are aliases of one value.
    /// </summary>
    public enum LoaderToTruckWorkModeEnum
    {
        /// <summary>
        /// Normal 0, UnlayedAmountMarginSwitch 1, LoaderMove2Next 2, NoLoading 4, Impatient 5. A
        /// member after an alias of Normal needs an explicit number: left implicit it would become
        /// 1 and collide with UnlayedAmountMarginSwitch.
        /// </summary>
        Normal, UnlayedAmountMarginSwitch, LoaderMove2Next, Default = Normal, NoLoading = 4, Impatient, eOneLoaderPerLocationAndTruck = Normal,
        /// <summary>
        /// eOneLoaderToLocationAndTruck follows 7 and so is 8, and WorkWithThreeTrucksFromDump
        /// follows 10 and is 11; 3, 6 and 9 have no name.
        /// </summary>
        eAnyLoaderDumpingOnTruckLocationToTruck = 7, eOneLoaderToLocationAndTruck, WorkWithOneTruck = Normal, WorkWithTwoTrucksFromDump = 10, WorkWithThreeTrucksFromDump
    }

    public enum HandlerEnum { TransportProcess, Autoflow }

    public enum PeriodTypeEnum { Repeating, Flexible, RealDates, PeriodNumbers }

    public enum WorkSimplificationLevelForCMEnum { Exact, Estimated, NoTruckConsidered }

    /// <summary>
    /// NoneExists is 0, so an unset destination reads as none existing.
    /// </summary>
    public enum TransportDestinationEnum { NoneExists, Full, Discard, Silos, DeadPile, Backfill }

    /// <summary>
    /// Which mine areas a loading and transport activity may haul to: every area, the source area only,
    /// or the selected areas. The GUI names of the same three options are aliases.
    /// </summary>
    public enum DestinationAreaLoadingSearchOptionEnum
    {
        Default, CurrentOnly, CurrentAndSelected,
        Any = Default, SearchAllMineAreas = Default,
        SameAsLocation = CurrentOnly, SearchSameMineAreAsSource = CurrentOnly,
        SpecificAreas = CurrentAndSelected, SearchSpecificMineAreas = CurrentAndSelected
    }

    /// <summary>
    /// Steps of a special pass's yearly break cycle that its wait timer carries: the value is the step the timer starts next.
    /// </summary>
    public enum StatusFlags { MovingAvail = 1 }

    /// <summary>
    /// Values run from 2 to 6 with no member for 0, so an unset field of this type matches none of
    /// the names.
    /// </summary>
    public enum StatusFlagsMine { LongMaintenance = 2, NfuInspection = 3, HaulInspection = 4, Maintenance = 5, ShortMaintenance = 6 }

    /// <summary>
    /// Values of MineLocation.OperationalStatus, which counts outstanding breakdowns: a location runs while none is outstanding.
    /// </summary>
    public static class LocationOperationalStatus
    {
        /// <summary>
        /// Both names are 0. As const fields their values are compiled into the code that uses
        /// them, so changing one needs that code rebuilt as well.
        /// </summary>
        public const byte Operational = 0, Running = 0;
    }
}
