/*
 * Declares the shared value types of SyvoLia.Baseclasses: enums for object roles, rock types,
 * mobilization steps, destinations, directions, shifts and report periods, plus two callback
 * delegates and three interfaces. None of it has executable logic. Many enums give several names
 * to one numeric value, so an alias and its target compare equal and cannot both be case labels in
 * one switch. Where an enum starts with a negative member, an unassigned field does not hold that
 * member but whichever member is 0.
 */
using System;
using SimCore;
using SimBasics;

namespace SyvoLia.Baseclasses
{
    //----------------
    // Global typedefs
    //----------------
    public enum ObjectTypeEnum
    {
         /// <summary>
         /// Members count up from 0 here (Master 0, Slave 1, Both 2), so an unassigned field of
         /// this type reads as Master.
         /// </summary>
         Master,   //Master object. 
	     Slave,    //Slave object. 
	     Both,      //Both objects. 
	     DRILL_BOOM,
	     Yes,
	     Operator,
	     Vehicle,
	     Universal,
	     LoaderRouteProcess,
	     DRILL_RIG,
	     BOLTER_LOADER,
	     Drilling,
	     Machine,
	     Supervisor,
	     ShotCrete,
	     Cement,
	     Other,
	     Tram,
	     Unset,
	     Undefined,
	     Draglinebucket,
	     Dumper,
	     MassHaulageUnit,
	     VehicleProcess,
	     Person,
	     Stochastic,
	     /// <summary>
	     /// undefined is 26 and Undefined is 19, two distinct values, so a test against one does
	     /// not match the other.
	     /// </summary>
	     undefined,
	     OBJECT_NOT_SET,
	     SectionType,
	     LocationObj,
	     Pr,
	     Vr,
	     DEVELOPMENT_SECTION,
	     PRODUCTION_SECTION,
	     /// <summary>
	     /// Each name from here on reuses an earlier value: LHD equals Both, Truck and TH equal
	     /// Slave, and LH, Loader and DependentMaster equal Master.
	     /// </summary>
	     DependentMaster = Master,
	     DependentSlave = Slave,
	     LHD = Both,
	     Truck = Slave,
	     LH = Master,
	     TH = Slave,
	     Loader = Master
    }
    public enum RockTypeEnum
    {
        /// <summary>
        /// Because None is -1, Ore gets 0 and is what an unassigned field holds; Undefined,
        /// Unknown, AnyRock and Any further down also equal -1.
        /// </summary>
        None = -1,
	    Ore,      //Production is ore. 
	    Waste,    //Production is waste. 
        BackFill,    //Production is backfill. 
        Main,
        Koppar,
        EKG,
        Typ1,
        Overburden,
        NotDefined,
        CleanRock,
        Hardrock,
        Limestone,
        Gallery,
        AllRocks,
        StayKindOfRock,
        KIND,
        RockType1,
        Boulder,
        Dump,
        Other,
        Total,
        Special,
        /// <summary>
        /// All (22), ALL (25) and AllRocks (13) are separate values, not aliases of each other.
        /// </summary>
        All,
        Product,
        Material,
        ALL,
        Fuzzy,
        Void0,
        Easy,
        Hard,
        Coal,
        EMPTY,
        HighGradeMetal,
        ImportedRock,
        Air,
        Void,
        Salt,
        /// <summary>
        /// RockTypeSize is 37, the number of members from Ore through Salt, and adding a member
        /// above it raises that value.
        /// </summary>
        RockTypeSize,
        Backfill = BackFill,
        ORE = Ore,
        WASTE = Waste,
        Orerock = Ore,
        OreRock = Ore,
        WasteRock = Waste,
        Undefined = None,
        Unknown = None,
        AnyRock = None,
        Any = None,
        /// <summary>
        /// NotSpecified equals Ore (0), so a rock type marked as not specified compares equal to
        /// ore.
        /// </summary>
        NotSpecified = Ore
    }
    public enum MobilizeEnum
    {
        /// <summary>
        /// None is -1, so Prepare is 0 and is what an unassigned field of this type holds.
        /// </summary>
        None = -1,
        Prepare,
        DrillsiteMobilization,
        DrillsiteDemobilization,
        Demobilization,
        PlanningTime,
        FailureToStartCharging,
        Error,
        activity_not_started,
        FailureToRehookHose,
        Aborted,
        VehicleReplacement,
        LocationInSameSection,
        StartActivity,
        ActivityNotCanBePerformed,
        Paus,
        StandardActivity,
        Broken,
        AutoMobile,
        AlreadyDone,
        Relocate,
        Undefined,
        WaitingShiftChange,
        DoneAtLoc,
        Invalid,
        Mobilize,
        InitializationJobSite
    }

    public enum ProductionTypeEnum
    {
        /// <summary>
        /// None is 0 and is therefore the value of an unassigned field.
        /// </summary>
        None,
        VCR,
        Backfill,
        Production
    }
    public enum BackfillMethodEnum
    {
        None,
        Waste,
        PasteFill,
        Continuous,
        Continious,
        Pressured,
        DumpOnlyWaste,
        PassiveLocation,
        WasteFill
    }
    public enum DestinationEnum  //To nearest Load bay or nearest endless haulage section.
	{
		/// <summary>
		/// Normal is 0 and is the only non-negative member, so an unassigned field holds Normal
		/// rather than None (-1). The codes -2 to -4, -32 and -48 have no name, and a cast from
		/// such an int matches no member.
		/// </summary>
		Normal = 0,						//Not nearest station.		
        NearestLoadingbay = -5,			//Drive to nearest loadingbay using shortest route.
        NearestDestination = -6,		//Drive to the MineLoader's dump position.
        NearestEndDestination = -7,     //Drive to the MineLoader's dump position and then drive to second dump position when first dump position is full.
        Backfill = -8,                  //Drive to the MineLoader's backfill position.
		None = -1,						//No destination.
		Location = -9,
		Undefined = -10,
		ClosestBay = -11,
		FutureClosestRecipient = -12,
		FutureClosestLoadingBay = -13,
		FutureClosestBay = -14,
		TruckClosestBay = -15,
		TruckClosestLoadingBay = -16,
		NearestLoaderBayOrTTP = -17,
		NextInMineCycle = -18,
		OppositeCycle = -19,
		SameCycle = -20,
		NearestEntryIntoAreaServiceLocationOrTTP = -21,
		NearestOccupiableVehicle = -22,
		NearestOccupiableVehicleInDepot = -23,
		NearestServiceLocation = -24,
		NearestStockpileOrIntersection = -25,
		NearestOpenStopeOrDump = -26,
		NearestPassWhereCanBeOut2nd = -27,
		ReRouteExtremeCostNotReachableOutside = -28,
		ReRouteCostNotReachableFast = -29,
		PrecedenceSectionWait = -30,
		IdleLocation = -31,
		Ore = -33,
		Empty = -34,
		Waste = -35,
		OtherWaste = -36,
		OtherOre = -37,
		RandomWaste = -38,
		RandomOre = -39,
		AnyNearestStockpile = -40,
		AnyNearestStockpileOrRecipentLocation = -41,
		AnyNearestRecipientLocation = -42,
		NotSet = -43,
		automatic = -44,
		stockpile = -45,
		reject = -46,
		Unknown = -47,
		TruckSelectNearestCrusher = -49,
		TruckSelectNearestToCrusherRepair = -50,
		Location_none = -51,
		DUMP = -52,
		Buffer = -53,
		Destination = -54,
		LoadingBay_Materials = -55,
		BackfillArea = -56,
		/// <summary>
		/// ClosestLoadingBay and NearestLoaderBay equal NearestLoadingbay (-5), and NoDestination
		/// equals None (-1).
		/// </summary>
		ClosestLoadingBay = NearestLoadingbay,
		NoDestination = None,
		NearestLoaderBay = NearestLoadingbay
	}
    public enum ModifyDependentEnum
    {
        /// <summary>
        /// CheckIfAdded is 0 and the members after it count up, so AddBothWays at the end equals
        /// AddBoth (1) and AddThisObject equals AddOnlyThis (2).
        /// </summary>
        CheckIfAdded = 0,
        AddBoth,
        AddOnlyThis,
        AddOnOtherObject,
        One,
        Both,
        OnlyInternal,
        ModifyExisting,
        OnlyTrigger,
        CanBeSkipped,
        None,
        AddMaster,
        HARD,
        MODDEP_MODIFY_IMMEDIATELY,
        ModifyBoth,
        Modify,
        OK,
        Create,
        Complete,
        OnlyCaller,
        OnlySlaves,
        OmitMaster,
        OmitSlave,
        Permanently,
        Altered,
        AddBothWays = AddBoth,
        AddThisObject = AddOnlyThis
    };
	public enum DirectionEnum				// Used for IStation, BoltBooms and IProdStation.
	{
		Start2End = 0,						// Start->End direction used for ...
		End2Start,							// End->Start direction used for ...
		Any,									// Both directions.
		/// <summary>
		/// OneWay takes the value of Any (2), the both-directions member. Right, which follows it,
		/// gets 3, and Forward_backward through Out continue up to 10.
		/// </summary>
		OneWay = Any,
		Right,
		Forward_backward,
		NoDirection,
		BeginWithEnd,
		EndWithBegin,
		None,
		In,
		Out,
		Both = Any,
		/// <summary>
		/// AToB, FromStartLoc, Forward and the other start-side names equal Start2End (0); the
		/// end-side names equal End2Start (1); Both and FromBothDirections equal Any (2).
		/// </summary>
		AToB = Start2End,
		BToA = End2Start,
		FromStartLoc = Start2End,
		FromEndLoc = End2Start,
		FromBothDirections = Any,
		FromEndLocation = End2Start,
		FromStartLocation = Start2End,
		Forward = Start2End,
		Backward = End2Start,
		EndLocationToStartLocation = End2Start,
		StartlLocationToEndLocation = Start2End
	}
    public enum ReportLengthEnum           //Report length.
    {
        OneDay,
        OneWeek,
        OneMonth,
        ThreeMonth,
        OneYear,
        Log10min        // ten minutes, the older GlobalSettings' default; no period of the report lists
    } 
    public enum SimulationFinishStateEnum
    {
        OK,
        Error,
        /// <summary>
        /// Ok and Finished equal OK (0), while ERROR and Aborted equal Error (1), so an aborted run
        /// reports the same value as a failed one.
        /// </summary>
        Ok = OK, ERROR = Error, Finished = OK, Aborted = Error
    }
    public enum ShiftTypeEnum
    {
        None,
        Normal,
        Easy,
        Rolling,
        NoSchedule,
        Adjusted,
        Invalid,
        NotDefinedShift,
        Weekly,
        EVENT_CONDITION,
        /// <summary>
        /// Valid equals Normal (1), and None is 0 and the default.
        /// </summary>
        Valid = Normal
    }


    public enum ActivityFeaturesEnum
    {
        Bolting,
        DrillingAndBolting,
        All,
        Wiring,
        NoFeature,
        SelfCleaning,
        BoltBoreHole,
        Bolt,
        BoreHole,
        Defined,
        Complementary,
        Normal,
        Unknown,
        DrillBoltWiring,
        DrillBolt
    }
    //----------------
    // Callback functions.
    //----------------
    public delegate void ShiftCallbackDelegate(ShiftTimeTypeEnum TimeType);
    /// <summary>
    /// ShiftCallbackDelegate handlers receive these values. The members run upward from Start at 0
    /// in declaration order, and the aliases at the end reuse those values.
    /// </summary>
    public enum ShiftTimeTypeEnum : int
    {
        Start = 0,//<param name="Start"\> Indicates start of dayshift
        MealBreak,//<param name="MealBreak"\> Indicates meal break
        ShiftEnd, //<param name="ShiftEd"\> Indicates shift end
        Blank,    //<param name="Blank"\> No signal
        EarlyMealBreak, //<param name="EarlyMealBreak
        EarlyShiftEnd, //<param name="EarlyShiftEnd
        FreePeriod, //<param name="FreePeriod
        None,
        OnShift,
        OnBreak,
        PlannedMaintenance,
        WorkShiftEndWork,
        Working,
        ExceptionEnd,
        BackFromMeal,
        BeginningOfShift,
        Stop,
        WorkBreakNoWork,
        WorkShiftEndWorkNoWork,
        WorkGoToWork,
        Productive,
        ScheduleStop,
        Unscheduled,
        StartTime,
        EndSoonStart,
        LunchSoonStart,
        EnableSoonStart,
        HistoryBreak,
        Fuel,
        ShortBreak,
        Maintenance,
        LongBreak,
        InDay,
        BreakStart,
        BreakEnd,
        BreakReplacement,
        Null,
        Custom,
        ShiftChange,
        Offline,
        Work,
        /// <summary>
        /// Break, Meal and WorkBreak equal MealBreak (1); EndOfShift and WorkOut equal ShiftEnd
        /// (2); ShiftStart, ShiftCon, WorkOn and Time equal Start (0); ShiftEndEarly and BreakEarly
        /// reuse EarlyShiftEnd and EarlyMealBreak.
        /// </summary>
        Break = MealBreak,
        ShiftEndEarly = EarlyShiftEnd,
        BreakEarly = EarlyMealBreak,
        Meal = MealBreak,
        EndOfShift = ShiftEnd,
        ShiftStart = Start,
        ShiftCon = Start,
        WorkOn = Start,
        WorkBreak = MealBreak,
        WorkOut = ShiftEnd,
        Time = Start
    } 

    /// <summary>
    /// Handlers receive the finish state, the Guid of the simulation that ended and an error text.
    /// </summary>
    public delegate void SimulationDelegate(SimulationFinishStateEnum simState, Guid simulationID, string Error);

    public interface IControlObject
    {
        int ID { get; }
        /// <summary>
        /// Returns a bool reporting whether the object was accepted, and each implementer decides
        /// that rule.
        /// </summary>
        bool AddObject(IControlledObject obj);
        void RemoveObject(IControlledObject obj);
        string Name { get; set; }
        Guid GUID { get; }
        int DBID { get; set; }
        void reset();
    }

    public interface IControlledObject
    {
        /// <summary>
        /// This is the only member a controlled object must provide: a notification that carries
        /// one stop flag.
        /// </summary>
        void StateChanged(bool stop);
    }

    /// <summary>
    /// ILoadingTransportStatisticsPeriod
    /// </summary>
    public interface ILoadingTransportStatisticsPeriod
    {
        LTStatisticSettings LTSettings { get; set; }
        LTStatistic LTStatistic { get; }
        /// <summary>
        /// Starts a new statistics period. LTStatistic has only a getter, so callers can read the
        /// current statistics but cannot replace the object.
        /// </summary>
        void NewLoadingTransportStatisticPeriod();
    }
}
