/*
 * Declares the contracts that simulation objects implement so that controllers, locations and
 * vehicles can work with each other without knowing concrete types. The contracts cover backfill
 * plants and their recipients, dependency masters and slaves linked by trigger events, loader and
 * truck vehicles, production modules that step through activity cycles, and objects that wait for
 * resources. Many of the interfaces expose a Guid ID as the common way to identify the object.
 * Dependencies are registered with the same set of link arguments on both sides, and a slave is
 * told through DependentMasterDone when a master's trigger fires.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public interface IAutofillLocation
    {
        long TotalAmountAvailable {get;}
        SyvoLia.Baseclasses.RockTypeEnum AvailableRockType {get;}
        double Priority { get; }
        void StartFilling();
    }

    public interface IBackfillPlantLocation
    {
        bool CanAutoBackfillLocation(MineLocation loc);
        bool IsFree { get; }
        /// <summary>
        /// The plant receives both the amount to fill and the recipient, and the recipient's ID and
        /// AmountLeftToRecieve describe what that recipient still needs.
        /// </summary>
        void RequestAutomaticFill(long amountToFill, IBackfillRecipient locToFill);
    }

    public interface IBackfillRecipient
    {
        Guid ID {get;}
        double AmountLeftToRecieve{get;}
    }
    public interface IConcreteVehicle
    {
        bool UnlimitedCapacity {get; set;}
        int CurrentLitres {get;}
    }
    public interface IControlObjectProcess
    {
        void AmountAdded(Guid locID, long amount);
        void AmountFetched(Guid locID, long amount);
    }
    public interface IControlledObjectProcess
    {
        void StateChanged(bool stop);
    }

    public interface IDependentMaster
    {
        /// <summary>
        /// Takes the same argument list as IDependentSlave.AddDependentMaster: the linked object
        /// IDs, the TriggerOnEnum event, the link action type, the modify info and the delay
        /// between event and action.
        /// </summary>
        void AddDependentSlaveObject(IDependentObject obj, List<Guid> linkedObjectID, 
            TriggerOnEnum triggerOn, SyvoLia.Baseclasses.LinkActionTypeEnum linkActionType, SyvoLia.Baseclasses.ModifyDependentEnum addInfo, int timeBetweenEventAndAction);
        Guid ID { get;}
    }
    public interface IDependentObject
    {
        Guid ID {get;}
    }
    public interface IDependentSlave
    {
        /// <summary>
        /// Passes back the master and the trigger that fired, so a slave registered with several
        /// masters can tell which of them reported.
        /// </summary>
        void DependentMasterDone(IDependentMaster master, TriggerOnEnum trigger, SyvoLia.Baseclasses.LinkActionTypeEnum triggerType);
        void AddDependentMaster(IDependentObject master, List<Guid> linkedObjectID, 
            TriggerOnEnum triggerOn, SyvoLia.Baseclasses.LinkActionTypeEnum linkActionType, SyvoLia.Baseclasses.ModifyDependentEnum addInfo, int timeBetweenEventAndAction);
        bool CanObjectStartWithDependencies (SyvoLia.Baseclasses.LinkActionTypeEnum linkActionType);
        Guid ID {get;}
    }

    public interface ILoaderVehicle
    {
        LoadingTransportStatusForVehicle LoadingTransportStatus { get;}
        int TrammingCapacity{get;}
        void ReserveRockAtDestination();
        SyvoLia.Baseclasses.MineVehicle LoaderVehicleData{get;}
        Guid ID{get;}
        SyvoLia.Baseclasses.ObjectStateEnum State { get;}
        bool CanVehiclePerformActivity(int area, SyvoLia.Baseclasses.Activity act, SyvoLia.Baseclasses.ObjectTypeEnum master, int activityPhase, bool production);
        /// <summary>
        /// Returns a double and reports through workPossibility whether work is possible; because
        /// CanWork is an alias of Ok in WorkPossibilityEnum, comparing against either value gives
        /// the same result.
        /// </summary>
        double CheckWork(WorkLocationInfo locInfo, SyvoLia.Baseclasses.ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility);
        double TimeAtPriorityList { get; set; }
        long CurrentAmount { get;}
    }
    
    public interface ILoadingTransportStatisticsCollector
    {
        SyvoLia.Baseclasses.LTStatistic LTStatistic {get;}
        void NewLoadingTransportStatisticPeriod();
    }

    public interface IProductionLocation
    {
        double DrilledLengthNotWorkedAt { get;}
        int CurrentAmountPerTurnInPercent {get; }
    }
    public interface IProductionModule
    {
        /// <summary>
        /// Get type of production module
        /// </summary>
        SyvoLia.Baseclasses.ProductionTypeEnum Type { get; }
        List<ActivityCycleInformationStatus> Cycles { get; }
        bool ActivityCycleDone(SyvoLia.Baseclasses.ActivityCycle cycle);
        /// <summary>
        /// Total fragmented production for this production module
        /// </summary>
        Int64 TotalProductionKilos { get; }
        double TotalDrillMeters { get; }
        SyvoLia.Baseclasses.RockProfile RockToProduce { get; }
        ActivityCycleInformationStatus NextCycle();
        int TotalCycleRounds {get; set;}
        /// <summary>
        /// Takes a cycle index, an activity index and a round, and returns the same
        /// ActivityCycleInformationStatus type that NextCycle returns.
        /// </summary>
        ActivityCycleInformationStatus SetStartValues (int startCycleIndex, int startActivityIndex, int startRound);
    }

    public interface IResourceUser
    {
        Guid ID {get;}
        bool IsWaitingForResource { get;}
        double ResourcePriority {get;}
        void CheckResource();
        /// <summary>
        /// Has a setter, unlike the other members here, so the caller that runs CheckResource can
        /// record the time of the check on the user.
        /// </summary>
        double LastCheckedTime {get; set;}
    }

    public interface ITransferActivity
    {
        ITransferActivity GetObjectToTransferActivityStatus (ActivityCycleStatus actCycle);
        bool TransferStatus(ActivityCycleStatus cycleStatus, ActivityStatus actStat);
        /// <summary>
        /// Has the interface's own type, so one transfer object can refer on to another.
        /// </summary>
        ITransferActivity TransferObject {get; set;}
    }

    public interface ITruckVehicle
    { 
        /// <summary>
        /// The fill factor is an int, and includeReserved chooses whether reserved amounts are
        /// included in the amount left.
        /// </summary>
        Int64 GetLoadAmountLeft(int FillFactor, bool includeReserved);
        int TrammingCapacity {get;}
        long CurrentAmount {get;}
    }

    public interface IorderListClient
    {
        bool ShallControllerHandleOrder {get;}
        StationController TheController {get;}
    }
}
