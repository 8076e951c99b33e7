using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Collections.Specialized;
using Framework.Serialization;
using SimCore;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Activity types is a basic set of ready defined functionalities in the simulation of an mine. 
    /// Note that all these are simulated within the limits of the simple round concept, so not all
    /// activities can or will give reasonable results.
    /// </summary>
    public enum ActivityTypeEnum
    {
      /// <summary>Drilling holes</summary>
      Drilling, 
      /// <summary>Loads the blast into holes</summary>
      LoadingBlast, 
      /// <summary>Blasting the round</summary>
      Blasting, 
      /// <summary>Loads and transports the round</summary>
      LoadingTransport, 
      /// <summary>Shotcreting the round</summary>
      Shotcreting, 
      /// <summary>Cleans the round</summary>
      FaceCleaning, 
      /// <summary>Scales the round</summary>
      Scaling, 
      /// <summary>Applies rock reinforcement to the heading</summary>
      Bolting, 
      /// <summary>Any user defined work with a specific work time. May be performed 
      /// by using vehicle time or by a specific function/vehicle.</summary>
      Other,
      /// <summary>Any thinkable work. This enum only works as an alternative in connections.</summary>
      Any,
      /// <summary>User defined work (not used as such - the construction exists for this - but isnt used)</summary>
      User,

      /// <summary>Applies cable reinforcement to the heading.</summary>
      Cablebolting,

      /// <summary>Scales the face</summary>
      FaceScaling,

      /// <summary>Performs long hole drilling.</summary>
      LongHoleDrilling,
      /// <summary>Performs gouting of the rock reinforcement.</summary>
      Grouting,

      /// <summary>Washes the rock face</summary>
      Washing,

      /// <summary>Used to clear the face when the number of possible entries has been reached for too many shoots and an extru face is barricaded</summary>
      WaterCleaning,

      /// <summary>Cleans the face by using the vehicle who is going to load the face</summary>
      Cleaning,

      /// <summary>Put mesh onto the rock face</summary>
      Meshing,

      Backfill,

      /// <summary>Redrills the round</summary>
      Redrill,

      /// <summary>Continuous mining of the face</summary>
      ContinuousMining,

      EquipmentMaintenance,
      MeshInst,
      Mucking,
      Refueling,
      Setup,
      Service,
      Watering,
      Travel,
      Rehab,
      Loading,
      Move,
      SnubberDrill,
      WORK,
      LoadAndHaul,
      TransportAndLoading,
      DrillAndBlast,
      Cure,
      Sprayshot,
      ProductionDrill,
      CharmingDrilling,
      APAD,
      ControlDrilling,
      ATAdvancedDrill,
      ATAdvancedBolt,
      ATAdvancedCableBolt,
      ATAdvancedLongHole,
      ATAdvancedGrouting,
      Load,
      Cut,
      Charging,
      FaceAdvancePlusCleaning,
      Maintain,
      FaceAdvance,
      LengthExpansion,
      Waiting,
      ATNoActivityType,
      ActivityNormal,
      BoltAndSprayconcreteFace,
      TB,
      Screen,
      BoltCrown,
      FaceBoltingCrown,
      Maintenance,
      Driving,
      Break,
      Crosscutting,
      DevLoadAndTransport,
      CuttingRaising,
      Waste,
      InteractionWithOtherVehicle,
      BackfillExcavation,
      Measurement,
      Cutmachines,
      Mixed,
      Ventilation,
      None,
      ATAdvancedCharge,
      SprayboltFace,
      Concreting,
      CleanFloor,
      Rockbolt,
      Probedrill,
      SpecialActivity,
      ProductionCycle,
      FaceBoltingDrilling,
      FaceBolting,
      FaceMeshing,
      OperationCyclePass,
      Dumping,
      Wait,
      Breaker,
      LightVehicleDisturbance,
      WaterPickup,
      Activity,
      ShotCrecteSpraying,
      SupportInstallation,
      RockBoltDrilling,
      ScalingFace,
      Firing,
      Dump,
      Unload,
      WaterSprinkling,
      PlaceCement,
      NotDefined,
      ACT_REST,
      All,
      Transportation,
      NoType,
      Refuel,
      Recharge,
      BoltDrilling,
      NoActivity,
      CompositeActivity,
      UserDefinedActivity,
      Breakdown,
      Connect,
      Dispatch,
      Dig,
      DumpingInCrusher,
      ElectricChange,
      FuelBiological,
      FuelDiesel,
      FuelingMobileService,
      LHDLoad,
      LongtimeUninterruptableActivity,
      MineWorkerWorking,
      WaterRefill,
      WashBay,
      OperatorPause,
      OperatorRest,
      UserDefinedCycle,
      FillingEmptyWork,
      Filling,
      AllowedTasks,
      Operational,
      BlastDrilling,
      DumpDrilling,
      Transporting,
      Tramming,
      FillBlastHoles,
      Fueling,
      RepairBelt,
      Availability,
      ReserveBay,
      Preventive,
      Access,
      DumpService,
      Delay,
      DeleteActivity,
      Development_Move,
      ChargingAndBlasting = LoadingBlast,
      // The number ChargingAndBlasting had of its own stays free: the members after it keep theirs, which streams store.
      Hauling = Development_Move + 2,
      MaxSpeedMove,
      Shoveling,
      OperatorRunning,
      AutoDoorsOuter,
      AutoDoorsInner,
      AuxiliaryFanOff,
      MineExtensionExtent,
      UnloadToCrusher,
      Production_Move,
      InitialDumping,
      InitialLoading,
      ActivityTypeLocation,
      Work,
      undefined,
      ContinuousDrill,
      Truckloading,
      LoadingBackfill,
      ScalingWork,
      Compacting,
      Face,
      FaceTimeNonDrill,
      RoofSupport,
      FaceOverride,
      VentilationWaitingTime,
      ScalingAidPrime,
      WaitForRockAddition,
      DowntimeType1,
      DowntimeType2,
      DowntimeType3,
      DowntimeType4,
      DowntimeType5,
      UserDefined1,
      UserDefined2,
      YMovesVeh,
      LoadAndTransportActivity,
      VCRMove,
      Tip,
      eSpotDumpActivity,
      NotSpecified,
      Custom,
      LoadMaterial,
      OldAverage,
      LoadingAndTransportDestination,
      Ltransport,
      CrossCut,
      Cement,
      Normal,
      FOREPOLING,
      TRAMMING,
      SplitterActivity,
      BTP,
      MeshSupport,
      SpecialPass,
      TransportMaterial,
      Sequential,
      PROCESS,
      CircuitActivity,
      Spot,
      StateOre,
      LoggingTep,
      PlannedMaintenance,
      SimpleProduction,
      UnitOperations,
      LoadingTep,
      FaceDrilling,
      AdvancedCableBolting,
      AdvancedLongHoleActivity,
      LOAD,
      Idle,
      RoofBolting,
      EnergyAbsorption,
      MachineIdle,
      FaceDrillingAndRockReinforcement,
      NoProduction,
      LongholeCharging,
      AdvancedGrouting,
      ActivityBoltDrilling,
      ActivityBoltWiring,
      TireChain,
      Fix,
      ContinuousMiner,
      VentFan,
      Hoist,
      Bolter,
      RoadHeader,
      Charge,
      FaceDrill,
      Survey,
      Scale,
      PrimaryCrusher,
      SandWetter,
      ProcessOre,
      DosingStation,
      WaterPump,
      Wire,
      VideoKeepAlive,
      LHD,
      Initialize,
      UserDefinedCost,
      UserDefinedProductivity,
    }

    /// <summary>
    /// If an activity is master/slave, these types tell how it is performed.
    /// </summary>
    public enum TransportMethodEnum
    {
      /// <summary>Loads and transport the round without truck. 
      /// It means the loader has to travel back and forth.</summary>
      Loader,
      /// <summary>The loader loads directly into a truck.</summary>
      Loader2Truck,
      /// <summary>A truck transports the loade round away. It 
      /// means someone else must have loaded the round.</summary>
      Truck,
      /// <summary>The master/slave activity is not used.</summary>
      None,
      ConveyorBelt,
      Manual,
      Shuffling,
      MakeWay,
      Undefined,
      Towed,
      ContinuousConveyor,
      ShareDependent,
      ToClosestTruckArea,
      Direct,
      PipeTransport,
      OutSideObject,
      Belt,
      CrusherDump,
      BoundedTransport,
      AutoBackAndForth,
      Simple,
      Conveyor,
      Routing,
      ToNextLoader,
      Tros,
      Discrete,
      Automatic,
      TruckEC,
      FixedDumpLocation,
      DynamicDumpLocation,
      UseIfNotEmptyElseNothing,
      UseIfNotEmptyElseLoadingTime,
      Self,
      Pass,
      UseIfNotEmptyElseLoadingTimeAdded,
      Front,
      Back,
      MainCVLoading,
      Foot,
      LHD,
      LoaderToTruck = Loader2Truck,
      NoTransport = None,
      TruckTransport = Truck,
      ByTruck = Truck,
      Replenish = Loader2Truck
    }

  /// <summary>
  /// A work activity for a vehicle or function.
  /// </summary>
  [Serializable]
  public partial class Activity : System.Runtime.Serialization.ISerializable, IOwnedDataSerializableAndRecreatable
  {
    #region Fields (50) 

    // Allowing interrupted loading and shotcreting.  
    static public Hashtable AllowInteruptionInformation = null;

    /// <summary>
    /// Activity time types, so the time for the activity can be based upon 
    /// a per meter or cubic meter distance or time as set.
    /// </summary>
    public enum ActivityTimeTypeEnum
    {
      AsSet,
      PerMeter,
      PerCubicMeter,
      PerWorkCycle,
      ActivityDuration,
      ActivityPerformedOncePerActivityRound,
      LocationTime,
      PerDrillLength,
      PerResidueLength,
      PerDistance,
      PerActivity,
      TimePerDistance,
      TimePerActionCount,
      TotalActivityTime,
      Time,
      Hours,
      Kg,
      Distance,
      TIMETYPEENUM_DURATION,
      Hour,
      Weight,
      StatTime,
      SimulationTime,
      TimePerMeterOrKilometer,
      ConstantTime,
      None,
      Certain,
      workTime,
      levelTime,
      Simple,
      FaceActivityTime,
      BoltActivityTime,
      LoadTimes,
      DevelopmentActivityTimes,
      ShotcreteActivityTimes,
      LoadSpeed,
      TimePerVolume,
      DistanceAndTime,
      Volume,
      Real,
      // Time types 001's older vehicle property boxes name.
      Advanced,
      Production,
      Null,
      LengthCovered,
      ActivityTime,
      AbsoluteTime,
      Default,
      TimeClass,
      Amount
    };

    /// <summary>
    /// Enumeration describing the rounding interval of an activity.
    /// </summary>
    public enum IntervalTypeEnum
    {
      /// <summary>The activity is repeated after a certain number of rounds</summary>
      Round,
      /// <summary>The activity is repeated after a certain number of meters advanced from the last activity</summary>
      Meter,
      /// <summary>The activity is repeated after a certain number of rounds but only specified % of the time</summary>
      RoundProbability,
      /// <summary>The activity is repeated after a certain number of rounds plus a probability that it is done</summary>
      RoundWithProbability,
      /// <summary>The activity is repeated after a certain number of meters plus a probability that it is done</summary>
      MeterWithProbability,
      /// <summary>The activity has no rounding because it is done in the beginning only and not everytime new functionality is needed</summary>
      None,
      RoundsMetersArg2p,
      OutsideFace,
      Probability,
      ExtraTimeAndIntervalRunning,
      ExtraTimeRunning,
      ExtraTimeFixed,
      OnIdle,
      Trigger,
      TimeAndTrigger,
      Cycles,
      ExtraTimeRunningMaximized,
      EveryMeter,
      EveryPercentOfSectionLength,
      EveryMeterMotherAndDaughter,
      EveryMeterMotherAndIAS,
      Hour_cycles,
      Time,
      Regular,
      IntervalWithProbability,
      MeterInterval,
      ProbabilityToBePerformed,
      EveryNRound,
      SpecificChans_100,
      Random_100,
      Continuous,
      ContinuousWithPercentage,
      Random,
      Constant,
      Rounds = Round,
      Drillings = Round,
      Meters = Meter,
      MeterIntervalWithProbability = MeterWithProbability
    };

    /// <summary>
    /// Defines if an activity is a master, slave or master/slave activity.
    /// </summary>
    public enum MasterSlaveEnum
    {
      /// <summary>Only needs a master to perform</summary>
      Master,
      /// <summary>Only needs slaves to perform</summary>
      Slave,
      /// <summary>Needs both master and slaves to perform</summary>
      MasterSlave
    }

    /// <summary>
    /// In which rounds of its cycle the activity runs.
    /// </summary>
    public enum RunTypeEnum
    {
      Always,
      FirstCycle,
      LastCycle,
      Once,
      Skip
    }

    public RunTypeEnum RunType = RunTypeEnum.Always;

    /// <summary>
    /// Default drill length if not specified otherwise is 3 meter.
    /// </summary>
    static public int DefaultFaceDrillLength = 3;

    /// <summary>
    /// The number of transport alternatives, matching the two rows that the old loaders fill in
    /// lTInfo.
    /// </summary>
    static public int Alternatives = 2;

    // Flags for state.
    private static readonly int UseActivityTimeFlag = BitVector32.CreateMask();
    /// <summary>
    /// Each mask is the next bit after the previous one, giving 1, 2, 4 and so on up to 2048 for
    /// ActivityTimesForProductionExist. Saved files hold these bit positions, so existing flags
    /// must keep their order and new flags may only be added at the end.
    /// </summary>
    private static readonly int VehicleNeededFlag = BitVector32.CreateMask(UseActivityTimeFlag);
    private static readonly int ExtraSettingFlag = BitVector32.CreateMask(VehicleNeededFlag);
    private static readonly int TransportDestinationMustExistFlag = BitVector32.CreateMask(ExtraSettingFlag);
    private static readonly int UseChansFlag = BitVector32.CreateMask(TransportDestinationMustExistFlag);
    private static readonly int AlwaysDoUndoneLengthFlag = BitVector32.CreateMask(UseChansFlag);
    private static readonly int ActivityTimesExist = BitVector32.CreateMask(AlwaysDoUndoneLengthFlag);
    private static readonly int OnlyByOtherObjects = BitVector32.CreateMask(ActivityTimesExist);
    private static readonly int PerformersIsNull = BitVector32.CreateMask(OnlyByOtherObjects);
    private static readonly int PerformAtMasterFlag = BitVector32.CreateMask(PerformersIsNull);
    private static readonly int CanRunInParallelFlag = BitVector32.CreateMask(PerformAtMasterFlag);
    private static readonly int ActivityTimesForProductionExist = BitVector32.CreateMask(CanRunInParallelFlag);

    public ActivityTypeEnum Type;
    bool useActivityTime = false;

    int interval = 1;
    bool m_VehicleNeeded = true;
    private double m_ExtraTime = 0;
    private string m_ActivityName = "New activity";
    private bool extraSetting = false; // used for charging and shotcreting for pick up details.
    protected Guid activityTypeID = Guid.Empty;
    /// <summary>
    /// Null means any performer may do the activity, while an empty list means no listed performer
    /// matches.
    /// </summary>
    private List<Guid> allowedPerformerIDs = null; // If the ids of this array exist, only these vehicles/functions may perform this activity.
    ActivityTimeTypeEnum activityTimePerDistance = ActivityTimeTypeEnum.PerMeter;
    bool alwaysDoUndoneLength = false;
    public bool AllowOnlyOtherVehicles = true;
    public bool PerformAtMaster = true;
    /// <summary>
    /// A percentage from 0 to 100, used only by the probability interval types.
    /// </summary>
    int chans2PerformActivity = 100; // Chans to perform the activity instead of interval.
    int minMetersFromFace = 0;

    /// <summary>
    /// If the activity is being used for every round or we allow few rounds from now on.
    /// </summary>
    public bool AllowSeveralMasters;

    /// <summary>
    /// Gets or sets a value indicating if the activity is allowed to interupt another allocation when allready being allocated.
    /// </summary>
    public bool AllowInteruption
    {
      get
      {
        if (AllowInteruptionInformation != null)
        {
          // When the table is set, it decides for every activity. An id not listed is allowed to
          // interrupt. A listed id uses its stored value, which must be a boxed bool for the cast.
          return (!AllowInteruptionInformation.Contains(activityTypeID) || (bool)AllowInteruptionInformation[activityTypeID]);
        }

        // Without a table, only loading with transport, blasting and shotcreting refuse to
        // interrupt another allocation.
        switch (Type)
        {
          case ActivityTypeEnum.LoadingTransport:
            return false;
          case ActivityTypeEnum.Blasting:
            return false;
          case ActivityTypeEnum.Shotcreting:
            return false;
          default:
            return true;
        }
      }
    }

    /// <summary>
    /// If activity can run in parallel within round. Used for cablebolting.
    /// </summary>
    public bool CanRunInParallel;

    private DistributionInfoList m_ActivityTimes;
    bool transportDestinationMustExist = true;

    double drillLengthWithoutVehicle = 0;
    protected LoadingTransportInfoList lTInfo;

    private DistributionInfoList activityTimesForProduction;

    public int[] AmountPerTurnInPercent;

    // Misc.
    int m_ID = -1;

    /// <summary>
    /// For Other and User this should go through the IntervalType setter, so Round is turned into
    /// Meter.
    /// </summary>
    private IntervalTypeEnum intervalType = IntervalTypeEnum.Round;

    /// <summary>
    /// Value for activity calculated in SAT.
    /// </summary>
    public int Value;

    /// <summary>
    /// Constructor. Follows if user activity or not.
    /// </summary>
    /// <param name="type"></param>
    public Activity(ActivityTypeEnum type)
    {
      //Set type.
      if (type == ActivityTypeEnum.User)
        throw new Exception("Error. Use the other constructor when defining user defined activities!");
      // Type must be set before the switch below. ActivityTimePerDistance and UseActivityTime are
      // set through properties, and the UseActivityTime setter reads Type.
      this.Type = type;

      switch (type)
      {
        case ActivityTypeEnum.Shotcreting:
          m_VehicleNeeded = true;
          break;
        case ActivityTypeEnum.LoadingTransport:
          m_VehicleNeeded = true;
          // Only LoadingTransport gets a transport list. Serialize writes lTInfo for this type
          // alone.
          lTInfo = new LoadingTransportInfoList();
          break;
        case ActivityTypeEnum.LoadingBlast:
          m_VehicleNeeded = true;
          activityTimePerDistance = ActivityTimeTypeEnum.AsSet;
          break;
        case ActivityTypeEnum.Blasting:
          m_VehicleNeeded = false;
          ActivityTimePerDistance = ActivityTimeTypeEnum.AsSet;
          break;
        case ActivityTypeEnum.Drilling:
        case ActivityTypeEnum.ContinuousMining:
          m_VehicleNeeded = true;
          // Drilling and continuous mining start with the default face drill length of 3 meters.
          // Every other type starts at 0.
          drillLengthWithoutVehicle = Activity.DefaultFaceDrillLength;
          ActivityTimePerDistance = ActivityTimeTypeEnum.AsSet;
          break;
        case ActivityTypeEnum.Other:
          m_VehicleNeeded = false;
          // Other has no built-in work, so its duration always comes from the activity time and no
          // vehicle is required.
          this.useActivityTime = true;
          break;
        case ActivityTypeEnum.FaceCleaning:
        case ActivityTypeEnum.FaceScaling:
          ActivityTimePerDistance = ActivityTimeTypeEnum.AsSet;
          break;
        case ActivityTypeEnum.Washing:
        case ActivityTypeEnum.WaterCleaning:
          m_VehicleNeeded = true;
          activityTimePerDistance = ActivityTimeTypeEnum.AsSet;
          break;
        case ActivityTypeEnum.Redrill:
          UseActivityTime = true;
          ActivityTimePerDistance = ActivityTimeTypeEnum.AsSet;
          break;

      }

      // Built-in activities have no type id; only User activities get one.
      this.activityTypeID = Guid.Empty;
    }

    /// <summary>
    /// User defined activity or typeID predefined and then specified meters to advance before 
    /// doing this activity.
    /// </summary>
    public Activity(ActivityTypeEnum type, int typeID)
    {
      // Only User may use this constructor. The other constructor rejects User, so each type has
      // exactly one way in.
      if (type != ActivityTypeEnum.User)
        throw new Exception("Error. Use the other constructor for defining ordinary activities!");
      this.Type = type;
      this.useActivityTime = true;
      // User activities start meter based, matching what the IntervalType setter would map Round
      // to for this type.
      this.intervalType = IntervalTypeEnum.Meter;

      // Raised before either branch. A typeID of -1 asks for a newly generated id, and any other
      // value is taken as it is and also passed to SetMinID.
      CUniqueID.Instance.SetMinID(99);
      if (typeID == -1)
      {
        this.activityTypeID = Guid.NewGuid();
      }
      else
      {
        this.activityTypeID = OldTypeID(type, typeID);
        CUniqueID.Instance.SetMinID(typeID);
      }
    }

    /// <summary>
    /// Activity of any type; a user defined one takes typeGuid, or a new type id when it is empty.
    /// </summary>
    public Activity(ActivityTypeEnum type, Guid typeGuid)
      : this(type == ActivityTypeEnum.User ? ActivityTypeEnum.Other : type)
    {
      if (type != ActivityTypeEnum.User)
        return;
      this.Type = type;
      this.m_VehicleNeeded = true;
      this.intervalType = IntervalTypeEnum.Meter;
      this.activityTypeID = typeGuid == Guid.Empty ? Guid.NewGuid() : typeGuid;
    }

    /// <summary>
    /// Activity of any type with its name.
    /// </summary>
    public Activity(ActivityTypeEnum type, Guid typeGuid, string name, Guid guid)
      : this(type, typeGuid)
    {
      ActivityName = name;
    }

    /// <summary>
    /// Serialization function with FastSerialize.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The outer version 6 wraps the whole activity as one FastSerializer byte array. Versions 1
      // to 5 of this constructor read named fields instead.
      info.AddValue("ActivityVersion", 6);

      SerializationWriter writer = new SerializationWriter();
      Serialize(writer, null);
      info.AddValue("actData", writer.ToArray());
      writer.Close();
    }

    /// <summary>
    /// Deserialization constructor.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected Activity(SerializationInfo info, StreamingContext context)
    {
      // Any exception thrown while reading is only written to the console. The object then keeps
      // the fields read so far, with field initialisers for the rest.
      int version = info.GetInt32("ActivityVersion");
      try
      {
        // Set only by the version 2 branch, from "UseChans". The version 3 to 5 branches test it
        // without reading it, so there it stays false.
        bool useChans = false;
        switch (version)
        {
          case 1:
            this.Type = (ActivityTypeEnum)info.GetValue("Type", typeof(ActivityTypeEnum));
            this.interval = info.GetInt32("RoundInterval");

            {
              ActivityTypeEnum type = Type;
              // Other and User always use activity time, and the UseActivityTime setter would
              // ignore false for them anyway, so "UseTime" is not read for these types.
              if (type == ActivityTypeEnum.Other || type == ActivityTypeEnum.User)
                this.useActivityTime = true;
              else
                this.UseActivityTime = info.GetBoolean("UseTime");
            }

            int vNeed = info.GetInt32("VehicleNeeded");
            m_VehicleNeeded = (vNeed == 0) ? false : true;
            this.m_ExtraTime = info.GetDouble("ExtraTime");

            // Version 1 stored only one row of destinations and methods. Only alternative 0 is
            // filled here. Alternative 1 keeps 0 as its destination and the first enum value,
            // Loader, as its method.
            int[] TransportDestinationID_old = (int[])info.GetValue("TrnspDest", typeof(int[]));
            int[,] TransportDestinationID = new int[2, 2];
            TransportDestinationID[0, 0] = TransportDestinationID_old[0];
            TransportDestinationID[0, 1] = TransportDestinationID_old[1];
            TransportMethodEnum[,] TransportMethod = new TransportMethodEnum[2, 2];
            TransportMethodEnum[] tmethod =
              (TransportMethodEnum[])info.GetValue("TrnspMethod", typeof(TransportMethodEnum[]));
            TransportMethod[0, 0] = tmethod[0];
            TransportMethod[0, 1] = tmethod[1];
            if (Type == ActivityTypeEnum.LoadingTransport)
            {
              lTInfo = new LoadingTransportInfoList();
              for (int i = 0; i < 2; i++)
              {
                lTInfo[i, 0].TransportDestinationID = LoadingTransportInfo.OldDestinationID(TransportDestinationID[i, 0]);
                lTInfo[i, 1].TransportDestinationID = LoadingTransportInfo.OldDestinationID(TransportDestinationID[i, 1]);
                lTInfo[i, 0].TransportMethod = TransportMethod[i, 0];
                lTInfo[i, 1].TransportMethod = TransportMethod[i, 1];
              }
            }
            this.m_ActivityName = info.GetString("ActivityName");
            if (this.m_ActivityName == null)
              this.m_ActivityName = this.Type.ToString();
            this.m_ActivityTimes = (DistributionInfoList)info.GetValue("actActivityTimes",
                                                                       typeof(DistributionInfoList));
            if (m_ActivityTimes == null)
              this.m_ActivityTimes = new DistributionInfoList();
            this.ExtraSetting = info.GetBoolean("ExtraSetting");
            this.activityTypeID = OldTypeID(Type, info.GetInt32("ActivityTypeID"));

            // "ExtraValue" may be missing in version 1 data. Drilling then falls back to the
            // default face drill length, and other types keep 0.
            try
            {
              this.drillLengthWithoutVehicle = info.GetDouble("ExtraValue");
            }
            catch
            {
              if (this.Type == ActivityTypeEnum.Drilling)
                this.drillLengthWithoutVehicle = Activity.DefaultFaceDrillLength;
            }

            // The performer list is optional in version 1 data. A missing entry leaves
            // allowedPerformerIDs null, meaning any performer.
            ArrayList allowedPerformerIDs = null;
            try
            {
              allowedPerformerIDs = (ArrayList)info.GetValue("AllowedPerformers", typeof(ArrayList));
              if (allowedPerformerIDs != null)
              {
                this.AllowedPerformerIDs = new List<Guid>();
                for (int i = 0; i < allowedPerformerIDs.Count; i++)
                  if (allowedPerformerIDs[i] is Guid) this.AllowedPerformerIDs.Add((Guid)allowedPerformerIDs[i]);
              }
            }
            catch
            {
            }

            try
            {
              // Older data stored only a per-meter yes or no flag. Shotcreting is then always
              // forced to per cubic meter, whatever the flag said.
              bool timePerMeter = info.GetBoolean("TimePerMeter"); // new 8/9-2005
              if (timePerMeter)
                ActivityTimePerDistance = ActivityTimeTypeEnum.PerMeter;
              else
                ActivityTimePerDistance = ActivityTimeTypeEnum.AsSet;
              if (this.Type == ActivityTypeEnum.Shotcreting)
                ActivityTimePerDistance = ActivityTimeTypeEnum.PerCubicMeter;
            }
            catch
            {
            }

            // For Other and User the IntervalType setter turns Round into Meter. The check below
            // is therefore true only for the built-in types, and only they get
            // alwaysDoUndoneLength forced on.
            this.IntervalType = IntervalTypeEnum.Round; // To handle old version round types.
            if (this.IntervalType == IntervalTypeEnum.Round)
              this.alwaysDoUndoneLength = true; // Maintain the old orientation of the rounds.
            break;
          case 2:
            this.Type = (ActivityTypeEnum)info.GetValue("Type", typeof(ActivityTypeEnum));
            this.interval = info.GetInt32("RoundInterval");

            {
              ActivityTypeEnum type = Type;
              if (type == ActivityTypeEnum.Other || type == ActivityTypeEnum.User)
                this.useActivityTime = true;
              else
                this.UseActivityTime = info.GetBoolean("UseTime");
            }

            int vNeed2 = info.GetInt32("VehicleNeeded");
            m_VehicleNeeded = (vNeed2 == 0) ? false : true;
            this.m_ExtraTime = info.GetDouble("ExtraTime");

            int[,] TransportDestinationIDinfo = new int[2, 2];
            // The preallocated 2x2 arrays are replaced by whatever was stored, so the stored
            // arrays must have at least 2 rows and 2 columns for the loop below.
            TransportDestinationIDinfo = (int[,])info.GetValue("TrnspDest", typeof(int[,]));
            TransportMethodEnum[,] TransportMethodinfo = new TransportMethodEnum[2, 2];
            TransportMethodinfo = (TransportMethodEnum[,])info.GetValue("TrnspMethod", typeof(TransportMethodEnum[,]));
            if (Type == ActivityTypeEnum.LoadingTransport)
            {
              lTInfo = new LoadingTransportInfoList();
              for (int i = 0; i < 2; i++)
              {
                lTInfo[i, 0].TransportDestinationID = LoadingTransportInfo.OldDestinationID(TransportDestinationIDinfo[i, 0]);
                lTInfo[i, 1].TransportDestinationID = LoadingTransportInfo.OldDestinationID(TransportDestinationIDinfo[i, 1]);
                lTInfo[i, 0].TransportMethod = TransportMethodinfo[i, 0];
                lTInfo[i, 1].TransportMethod = TransportMethodinfo[i, 1];
              }
            }

            this.m_ActivityName = info.GetString("ActivityName");
            if (this.m_ActivityName == null)
              this.m_ActivityName = this.Type.ToString();
            this.m_ActivityTimes = (DistributionInfoList)info.GetValue("actActivityTimes",
                                                                       typeof(DistributionInfoList));
            if (m_ActivityTimes == null)
              this.m_ActivityTimes = new DistributionInfoList();
            this.ExtraSetting = info.GetBoolean("ExtraSetting");

            this.activityTypeID = OldTypeID(Type, info.GetInt32("ActivityTypeID"));

            this.drillLengthWithoutVehicle = info.GetDouble("ExtraValue");

            ArrayList allowedPerformerInfo;
            allowedPerformerInfo = (ArrayList)info.GetValue("AllowedPerformers", typeof(ArrayList));
            if (allowedPerformerInfo != null)
            {
              this.AllowedPerformerIDs = new List<Guid>();
              for (int i = 0; i < allowedPerformerInfo.Count; i++)
                if (allowedPerformerInfo[i] is Guid) this.AllowedPerformerIDs.Add((Guid)allowedPerformerInfo[i]);
            }

            try
            {
              bool timePerMeter = info.GetBoolean("TimePerMeter"); // new 8/9-2005
              if (timePerMeter)
                ActivityTimePerDistance = ActivityTimeTypeEnum.PerMeter;
              else
                ActivityTimePerDistance = ActivityTimeTypeEnum.AsSet;
              if (this.Type == ActivityTypeEnum.Shotcreting)
                ActivityTimePerDistance = ActivityTimeTypeEnum.PerCubicMeter;
            }
            catch
            {
            }

            this.IntervalType = IntervalTypeEnum.Round; // To handle old version round types.

            // These fields were added within version 2. When they are missing, the interval stays
            // Round and the chance stays 100.
            try
            {
              this.transportDestinationMustExist = info.GetBoolean("TransportDestMustExist");

              // Rounding type
              useChans = info.GetBoolean("UseChans");
              if (useChans)
                this.IntervalType = IntervalTypeEnum.RoundProbability; //use chans within population
              this.chans2PerformActivity = info.GetInt32("Chans");


              // Drilling from face
              this.AlwaysDoUndoneLength = info.GetBoolean("DoUndone");
              this.minMetersFromFace = info.GetInt32("acMtrFromFace");
            }
            catch
            {
            }

            if (this.IntervalType == IntervalTypeEnum.Round)
              this.alwaysDoUndoneLength = true; // Maintain the old orientation of the rounds.
            break;
          case 3:
            this.Type = (ActivityTypeEnum)info.GetValue("Type", typeof(ActivityTypeEnum));
            this.interval = info.GetInt32("RoundInterval");

            {
              ActivityTypeEnum type = Type;
              if (type == ActivityTypeEnum.Other || type == ActivityTypeEnum.User)
                this.useActivityTime = true;
              else
                this.UseActivityTime = info.GetBoolean("UseTime");
            }

            int vNeed3 = info.GetInt32("VehicleNeeded");
            this.m_VehicleNeeded = (vNeed3 == 0) ? false : true;
            this.m_ExtraTime = info.GetDouble("ExtraTime");

            int[,] TransportDestinationIDinfo3 = new int[2, 2];
            TransportDestinationIDinfo3 = (int[,])info.GetValue("TrnspDest", typeof(int[,]));
            TransportMethodEnum[,] TransportMethodinfo3 = new TransportMethodEnum[2, 2];
            TransportMethodinfo3 = (TransportMethodEnum[,])info.GetValue("TrnspMethod", typeof(TransportMethodEnum[,]));
            if (this.Type == ActivityTypeEnum.LoadingTransport)
            {
              this.lTInfo = new LoadingTransportInfoList();
              for (int i = 0; i < 2; i++)
              {
                this.lTInfo[i, 0].TransportDestinationID = LoadingTransportInfo.OldDestinationID(TransportDestinationIDinfo3[i, 0]);
                this.lTInfo[i, 1].TransportDestinationID = LoadingTransportInfo.OldDestinationID(TransportDestinationIDinfo3[i, 1]);
                this.lTInfo[i, 0].TransportMethod = TransportMethodinfo3[i, 0];
                this.lTInfo[i, 1].TransportMethod = TransportMethodinfo3[i, 1];
              }
            }

            this.m_ActivityName = info.GetString("ActivityName");
            if (this.m_ActivityName == null)
              this.m_ActivityName = this.Type.ToString();
            this.m_ActivityTimes = (DistributionInfoList)info.GetValue("actActivityTimes",
                                                                       typeof(DistributionInfoList));
            if (this.m_ActivityTimes == null)
              this.m_ActivityTimes = new DistributionInfoList();
            this.ExtraSetting = info.GetBoolean("ExtraSetting");
            this.IntervalType = IntervalTypeEnum.Round;

            this.activityTypeID = OldTypeID(Type, info.GetInt32("ActivityTypeID"));

            this.drillLengthWithoutVehicle = info.GetDouble("ExtraValue");

            ArrayList allowedPerformerInfo3;
            allowedPerformerInfo3 = (ArrayList)info.GetValue("AllowedPerformers", typeof(ArrayList));
            if (allowedPerformerInfo3 != null)
            {
              this.AllowedPerformerIDs = new List<Guid>();
              for (int i = 0; i < allowedPerformerInfo3.Count; i++)
                if (allowedPerformerInfo3[i] is Guid) this.AllowedPerformerIDs.Add((Guid)allowedPerformerInfo3[i]);
            }

            {
              // From version 3 on, "TimePerMeter" holds the full ActivityTimeTypeEnum, not a bool,
              // so no shotcreting override is applied here.
              this.ActivityTimePerDistance = (ActivityTimeTypeEnum)info.GetValue("TimePerMeter",
                                                                                  typeof(ActivityTimeTypeEnum));
            }

            this.transportDestinationMustExist = info.GetBoolean("TransportDestMustExist");

            // Rounding type
            {
              if (useChans)
                this.IntervalType = IntervalTypeEnum.RoundProbability; // use chans within population.
            }

            this.chans2PerformActivity = info.GetInt32("Chans");

            // Drilling from face
            this.AlwaysDoUndoneLength = info.GetBoolean("DoUndone");
            this.minMetersFromFace = info.GetInt32("acMtrFromFace");

            if (this.IntervalType == IntervalTypeEnum.Round)
              this.alwaysDoUndoneLength = true; // Maintain the old orientation of the rounds.
            break;

          // New 4 for body with no separate variables.
          case 4:
            this.Type = (ActivityTypeEnum)info.GetValue("Type", typeof(ActivityTypeEnum));
            this.interval = info.GetInt32("RoundInterval");

            {
              ActivityTypeEnum type = Type;
              if (type == ActivityTypeEnum.Other || type == ActivityTypeEnum.User)
                this.useActivityTime = true;
              else
                this.UseActivityTime = info.GetBoolean("UseTime");
            }

            int vNeed4 = info.GetInt32("VehicleNeeded");
            this.m_VehicleNeeded = (vNeed4 == 0) ? false : true;
            this.m_ExtraTime = info.GetDouble("ExtraTime");

            // From version 4 on, the loading and transport settings are stored as one object
            // rather than as separate arrays. It may be null for types other than
            // LoadingTransport.
            this.lTInfo = (LoadingTransportInfoList)info.GetValue("acLT", typeof(LoadingTransportInfoList));

            this.m_ActivityName = info.GetString("ActivityName");
            if (this.m_ActivityName == null)
              this.m_ActivityName = this.Type.ToString();
            this.m_ActivityTimes = (DistributionInfoList)info.GetValue("actActivityTimes",
                                                                       typeof(DistributionInfoList));
            if (this.m_ActivityTimes == null)
              this.m_ActivityTimes = new DistributionInfoList();
            this.ExtraSetting = info.GetBoolean("ExtraSetting");
            this.IntervalType = IntervalTypeEnum.Round;

            this.activityTypeID = OldTypeID(Type, info.GetInt32("ActivityTypeID"));

            this.drillLengthWithoutVehicle = info.GetDouble("ExtraValue");
            ArrayList allowedPerformerInfo4;
            allowedPerformerInfo4 = (ArrayList)info.GetValue("AllowedPerformers", typeof(ArrayList));
            if (allowedPerformerInfo4 != null)
            {
              this.AllowedPerformerIDs = new List<Guid>();
              for (int i = 0; i < allowedPerformerInfo4.Count; i++)
                if (allowedPerformerInfo4[i] is Guid) this.AllowedPerformerIDs.Add((Guid)allowedPerformerInfo4[i]);
            }

            {
              this.ActivityTimePerDistance = (ActivityTimeTypeEnum)info.GetValue("TimePerMeter",
                                                                                  typeof(ActivityTimeTypeEnum));
            }

            this.transportDestinationMustExist = info.GetBoolean("TransportDestMustExist");

            // Rounding type
            if (useChans)
              this.IntervalType = IntervalTypeEnum.RoundProbability; //use chans within population.

            this.chans2PerformActivity = info.GetInt32("Chans");

            // Drilling from face
            this.AlwaysDoUndoneLength = info.GetBoolean("DoUndone");
            this.minMetersFromFace = info.GetInt32("acMtrFromFace");

            if (this.IntervalType == IntervalTypeEnum.Round)
              this.alwaysDoUndoneLength = true; // Maintain the old orientation of the rounds.
            break;

          // New 5 for body without the rearrangeable minimum length to face.
          case 5:
            this.Type = (ActivityTypeEnum)info.GetValue("Type", typeof(ActivityTypeEnum));
            this.interval = info.GetInt32("RoundInterval");

            {
              ActivityTypeEnum type = Type;
              if (type == ActivityTypeEnum.Other || type == ActivityTypeEnum.User)
                this.useActivityTime = true;
              else
                this.UseActivityTime = info.GetBoolean("UseTime");
            }

            // Version 5 stores VehicleNeeded as a bool. Versions 1 to 4 store it as an int where 0
            // means false.
            this.m_VehicleNeeded = info.GetBoolean("VehicleNeeded");
            this.m_ExtraTime = info.GetDouble("ExtraTime");

            this.lTInfo = (LoadingTransportInfoList)info.GetValue("acLT", typeof(LoadingTransportInfoList));

            this.m_ActivityName = info.GetString("ActivityName");
            if (this.m_ActivityName == null)
              this.m_ActivityName = this.Type.ToString();
            this.m_ActivityTimes = (DistributionInfoList)info.GetValue("actActivityTimes",
                                                                       typeof(DistributionInfoList));
            if (this.m_ActivityTimes == null)
              this.m_ActivityTimes = new DistributionInfoList();
            this.ExtraSetting = info.GetBoolean("ExtraSetting");
            this.IntervalType = IntervalTypeEnum.Round;

            this.activityTypeID = OldTypeID(Type, info.GetInt32("ActivityTypeID"));

            this.drillLengthWithoutVehicle = info.GetDouble("ExtraValue");
            ArrayList allowedPerformerInfo5;
            allowedPerformerInfo5 = (ArrayList)info.GetValue("AllowedPerformers", typeof(ArrayList));
            if (allowedPerformerInfo5 != null)
            {
              this.AllowedPerformerIDs = new List<Guid>();
              for (int i = 0; i < allowedPerformerInfo5.Count; i++)
                if (allowedPerformerInfo5[i] is Guid) this.AllowedPerformerIDs.Add((Guid)allowedPerformerInfo5[i]);
            }

            {
              this.ActivityTimePerDistance = (ActivityTimeTypeEnum)info.GetValue("TimePerMeter",
                                                                                  typeof(ActivityTimeTypeEnum));
            }

            this.transportDestinationMustExist = info.GetBoolean("TransportDestMustExist");

            // Rounding type
            if (useChans)
              this.IntervalType = IntervalTypeEnum.RoundProbability; //use chans within population.

            this.chans2PerformActivity = info.GetInt32("Chans");

            // Drilling from face
            this.AlwaysDoUndoneLength = info.GetBoolean("DoUndone");
            this.minMetersFromFace = info.GetInt32("acMtrFromFace");

            if (this.IntervalType == IntervalTypeEnum.Round)
              this.alwaysDoUndoneLength = true; // Maintain the old orientation of the rounds.
            break;

          case 6:
            // Version 6 hands everything to Deserialize, which reads its own inner version number
            // first.
            byte[] bytes = (byte[])info.GetValue("actData", typeof(byte[]));
            SerializationReader reader = new SerializationReader(bytes);
            Deserialize(reader, null);
            reader.Close();
            break;

          default:
            // An unknown version leaves every field at its initialiser value, for example the name
            // "New activity" and an empty activityTypeID.
            Console.WriteLine("Not supported version for Activity class!");
            break;
        }
      }
      catch (Exception e)
      {
        Console.WriteLine(e.Message);
      }
    }

    #endregion Fields 

    #region Properties (29) 

    /// <summary>
    /// Number of rounds between each time (minimum) based on IntervalType.
    /// Round: Every i'th round.
    /// Meter: At least every i meter.
    /// </summary>
    public int Interval
    {
      get
      {
        return this.interval;
      }
      set
      {
        // Zero is accepted, and only negative intervals are rejected.
        if (value < 0)
          throw new Exception("Interval for an activity must be 0 or above!");
        this.interval = value;
      }
    }

    /// <summary>
    /// True if the activity time is used for the activity.
    /// </summary>
    public bool UseActivityTime
    {
      get
      {
        return useActivityTime;
      }
      set
      {
        // For User and Other, false is silently ignored, so these types always keep using the
        // activity time.
        if (value || (Type != ActivityTypeEnum.User && Type != ActivityTypeEnum.Other))
          this.useActivityTime = value;
      }
    }

    /// <summary>
    /// True if a vehicle is needed to perform this function.
    /// </summary>
    public bool VehicleNeeded
    {
      get { return m_VehicleNeeded; }
      set { m_VehicleNeeded = value; }
    }

    public bool AreVehiclesNeeded
    {
      get { return m_VehicleNeeded; }
      set { m_VehicleNeeded = value; }
    }

    /// <summary>
    /// True if the activity is performed at the master (primary) location, not at its slave.
    /// </summary>
    public bool ShallBePerformedAtPrimaryLocation
    {
      get { return PerformAtMaster; }
      set { PerformAtMaster = value; }
    }

    public bool CanSeveralMastersWorkWithActivity
    {
      get { return AllowSeveralMasters; }
      set { AllowSeveralMasters = value; }
    }

    /// <summary>
    /// What the activity time is counted per.
    /// </summary>
    public ActivityTimeTypeEnum ActivityTimeBasis
    {
      get { return activityTimePerDistance; }
      set { activityTimePerDistance = value; }
    }

    /// <summary>
    /// Phases, counting the cure or ventilation wait that follows shotcreting or blasting.
    /// </summary>
    public int PhasesIncludingCureOrVentilation
    {
      get { return Type == ActivityTypeEnum.Shotcreting || Type == ActivityTypeEnum.Blasting ? Phases + 1 : Phases; }
    }

    /// <summary>
    /// True if the activity is done every round (interval of one round or less).
    /// </summary>
    public bool IsPerformedEveryRound
    {
      get { return intervalType == IntervalTypeEnum.Round && interval <= 1; }
    }

    /// <summary>
    /// True if two transport alternatives of a rock type send it the same way to the same place.
    /// </summary>
    public bool IsAlternativeEqual(RockTypeEnum rockType, int alternative1, int alternative2)
    {
      LoadingTransportInfo a = lTInfo[alternative1, rockType], b = lTInfo[alternative2, rockType];
      return a.TransportMethod == b.TransportMethod && a.TransportDestinationID == b.TransportDestinationID;
    }

    /// <summary>
    /// Extra time spend on an activity.
    /// </summary>
    public double ExtraTime
    {
      get { return m_ExtraTime; }
      set
      {
        // Zero is allowed, and negatives throw.
        if (value < 0)
          throw new Exception("Extra time for activity cannot be below 0!");
        m_ExtraTime = value;
      }
    }

    /// <summary>
    /// Name of activity.
    /// </summary>
    public string ActivityName
    {
      get { return m_ActivityName; }
      set
      {
        // An invalid name throws and leaves the previous name in place.
        if (CHelper.Instance.CheckString(value))
          m_ActivityName = value;
        else
          throw new Exception("Activity name is invalid!");
      }
    }

    /// <summary>
    /// Times used to define the time spans between rounds for this activity.
    /// </summary>
    public DistributionInfoList ActivityTimes
    {
      get { return m_ActivityTimes; }
      set
      {
        // Times may only be replaced while the simulator is stopped. Reading them is always
        // allowed.
        if (!Simulator.Instance.IsInStopMode)
          throw new Exception("Activity times cannot be set for an activity during simulation!");

        m_ActivityTimes = value;
      }
    }

    /// <summary>
    /// If this extra setting is true and the activity type is loading, 
    /// the vehicles returns according to the pickupdetails. If shotcreting
    /// the vehicle continues to pump shotcrete when driving forward.
    /// </summary>
    public bool ExtraSetting
    {
      get { return extraSetting; }
      set { extraSetting = value; }
    }

    /// <summary>
    /// Number of activity-phases that must be performed.
    /// Z.ex. Bolting must first drill holes and then install rock bolts.
    /// </summary>
    public int Phases
    {
      get
      {
        // Bolting and cablebolting have two phases. Every other listed type has one, and a type
        // missing here throws, so new enum values must be added.
        switch (Type)
        {
          case ActivityTypeEnum.Blasting:
            return 1;
          case ActivityTypeEnum.Bolting:
            return 2;
          case ActivityTypeEnum.Drilling:
            return 1;
          case ActivityTypeEnum.FaceCleaning:
            return 1;
          case ActivityTypeEnum.Cablebolting:
            return 2;
          case ActivityTypeEnum.LoadingBlast:
            return 1;
          case ActivityTypeEnum.LoadingTransport:
            return 1;
          case ActivityTypeEnum.Other:
            return 1;
          case ActivityTypeEnum.Scaling:
            return 1;
          case ActivityTypeEnum.FaceScaling:
            return 1;
          case ActivityTypeEnum.Shotcreting:
            return 1;
          case ActivityTypeEnum.User:
            return 1;
          case ActivityTypeEnum.LongHoleDrilling:
            return 1;
          case ActivityTypeEnum.Grouting:
            return 1;
          case ActivityTypeEnum.Washing:
          case ActivityTypeEnum.WaterCleaning:
          case ActivityTypeEnum.Cleaning:
          case ActivityTypeEnum.Meshing:
          case ActivityTypeEnum.Backfill:
          case ActivityTypeEnum.Redrill:
            return 1;
          case ActivityTypeEnum.ContinuousMining:
            return 1;
          default:
            throw new Exception(string.Format("Activity type {0} not implemented in Phases!", Type));
        }
      }
    }

    /// <summary>
    /// Id for this activity. Must be unique within a connection.
    /// </summary>
    public Guid ActivityTypeID
    {
      get { return activityTypeID; }
    }

    /// <summary>
    /// A type id saved as an int (before type Guids): User ids map as old location ids do, others are empty.
    /// </summary>
    public static Guid OldTypeID(ActivityTypeEnum type, int id)
    {
      return type == ActivityTypeEnum.User ? LoadingTransportInfo.OldDestinationID(id) : Guid.Empty;
    }

    /// <summary>
    /// Drill length for activity vehicle if no "drill" vehicle (-1).
    /// </summary>
    public double DrillLengthWithoutVehicle
    {
      get { return drillLengthWithoutVehicle; }
      set { drillLengthWithoutVehicle = value; }
    }

    /// <summary>
    /// Vehicles that can perform this activity if no list returns all objects.
    /// Otherwise they must have a matching typeId to perform this activity (or faceprofile ID for face profiles).
    /// </summary>
    public List<Guid> AllowedPerformerIDs
    {
      get { return allowedPerformerIDs; }
      set { allowedPerformerIDs = value; }
    }

    /// <summary>
    /// Determines what kind of transport or when a loader moves it must confess 
    /// with the selected option.
    /// </summary>
    public ActivityTimeTypeEnum ActivityTimePerDistance
    {
      get { return this.activityTimePerDistance; }
      set { this.activityTimePerDistance = value; }
    }

    /// <summary>
    /// Id for this activity - unique within a single connection (experience) throughout mine (i.e. other connections).
    /// </summary>
    public int ID
    {
      get { return m_ID; }
    }

    /// <summary>
    /// If destination is 0 (no destination end), a truck must be used.
    /// If this property is true, othervise a loader may load the round away.
    /// </summary>
    public bool TransportDestinationMustExist
    {
      get { return this.transportDestinationMustExist; }
      set { this.transportDestinationMustExist = value; }
    }

    /// <summary>
    /// Chans for performing an activity in round-based  using chans as probability interval.
    /// </summary>
    public int Chans2PerformActivity
    {
      get { return this.chans2PerformActivity; }
      set
      {
        // Given as a percentage, with both 0 and 100 allowed.
        if (value < 0 || value > 100)
          throw new Exception("Chans to use activity must be between 0 and 100%!");
        this.chans2PerformActivity = value;
      }
    }

    /// <summary>
    /// If true all undone length for an activity must be 
    /// done in a round.
    /// </summary>
    public bool AlwaysDoUndoneLength
    {
      get { return this.alwaysDoUndoneLength; }
      set { this.alwaysDoUndoneLength = value; }
    }

    /// <summary>
    /// Quick fix to allow actiities in the old rounds to not be performed if 
    /// the face progress is less than x metres. This is typically set for
    /// continuous stopes or cablebolting where there is no point in performing
    /// this activity in the last round if progress is less than 0.5 m.
    /// </summary>
    public int MinMetersFromFace
    {
      get { return this.minMetersFromFace; }
      set
      {
        // Negative values throw, and 0 disables the check.
        if (value < 0)
          throw new Exception("Minimum meters from face must be 0 or above!");
        this.minMetersFromFace = value;
      }
    }

    /// <summary>
    /// Type of activity (how interval and probability is defined).
    /// </summary>
    public IntervalTypeEnum IntervalType
    {
      get { return this.intervalType; }
      set
      {
        // Other and User have no round based settings, so Round becomes Meter and
        // RoundWithProbability becomes MeterWithProbability. Every other value is stored
        // unchanged.
        if (Type == ActivityTypeEnum.Other || Type == ActivityTypeEnum.User)
        {
          // This is to avoid misreadings since there is no extra properties for these forms - we dont wish to change activity type.
          if (value == IntervalTypeEnum.Round)
            this.intervalType = IntervalTypeEnum.Meter;
          else if (value == IntervalTypeEnum.RoundWithProbability)
            this.intervalType = IntervalTypeEnum.MeterWithProbability;
          else
            this.intervalType = value;
        }
        else
          this.intervalType = value;
      }
    }

    /// <summary>
    /// Special information for Loading with transport to manage
    /// how to transport with some or specific cartype.
    /// </summary>
    public LoadingTransportInfoList LTInfo
    {
      get { return lTInfo; }
      set { lTInfo = value; }
    }

    /// <summary>
    /// Activity times for production (from when a bucket is fully filled and until it 
    /// is empty when entering the crusher).
    /// </summary>
    public DistributionInfoList ActivityTimesForProduction
    {
      get { return this.activityTimesForProduction; }
      set { this.activityTimesForProduction = value; }
    }

    #endregion Properties 

    #region Methods (28) 

    /// <summary>
    /// Set next distribution value.
    /// </summary>
    public void reset()
    {
      // Does nothing when no activity times were set.
      if (m_ActivityTimes != null)
        m_ActivityTimes.reset();
    }

    /// <summary>
    /// Get a time.
    /// </summary>
    /// <param name="faceProfileID"></param>
    /// <returns></returns>
    public double GetTime(int faceProfileID)
    {
      DistributionInfo distr = null;

      if (m_ActivityTimes == null)
        return 0.0D;

      if (m_ActivityTimes.UseFaceProfiles) // A distribution for each individual profile.
      {
        distr = m_ActivityTimes.FindDistribution(faceProfileID, m_ActivityTimes.DistributionType);
        // Returns -1 rather than 0 when face profiles are used but this profile has no
        // distribution. Callers can then tell "skip this phase" apart from a zero duration.
        if (distr == null)
          return -1; // No errors - dont do this functionality in that phase.
      }
      else // A general distribution for all phases.
        distr = m_ActivityTimes.FindDistribution(m_ActivityTimes.DistributionType);

      // With a general distribution missing, the time is 0, not -1.
      if (distr == null)
        return 0.0D;

      return distr.GetNextValue();
    }

    /// <summary>
    /// Verifies various information in the activity and retuns an error for
    /// what is wrong in the activity.
    /// </summary>
    /// <param name="Error">Error information if any.</param>
    /// <returns></returns>
    public virtual bool Verify(out string Error)
    {
      Error = "";

      // Verify transport information if existing.
      if (lTInfo != null)
        lTInfo.Verify(out Error);

      // The result depends only on lTInfo setting Error. Without lTInfo, the activity always
      // verifies.
      if (Error != "")
        return false;

      return true;
    }

    /// <summary>
    /// Generate a unique activity ID.
    /// </summary>
    public void GenerateNewID()
    {
      // The id is -1 until this is called, and each call replaces it.
      m_ID = CUniqueID.Instance.GetID();
    }

    /// <summary>
    /// A simple method that says how many subfunctions there are of a specific activity.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="SubFunctionsAreSequenced">true if sub functions are done in a sequenced
    /// order, and not at the same time.</param>
    /// <param name="useFaceProfiles">True if this activity may use face profiles.</param>
    /// <returns></returns>
    public static int SubFunctionInfo(ActivityTypeEnum type, out bool SubFunctionsAreSequenced, out bool useFaceProfiles)
    {
      // Defaults apply to every type not listed: one sequenced subfunction that may use face
      // profiles.
      SubFunctionsAreSequenced = true;
      useFaceProfiles = true;

      switch (type)
      {
        case ActivityTypeEnum.Bolting:
          return 2;
        case ActivityTypeEnum.Cablebolting:
          return 1;
        case ActivityTypeEnum.LoadingBlast:
          // The two subfunctions of these types run at the same time rather than one after the
          // other.
          SubFunctionsAreSequenced = false;
          return 2;
        case ActivityTypeEnum.LoadingTransport:
          SubFunctionsAreSequenced = false;
          useFaceProfiles = false;
          return 2;
        case ActivityTypeEnum.Shotcreting:
          return 2;
        default:
          return 1;
      }
    }

    /// <summary>
    /// Get subfunction names for some activities.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string[] GetSubFunctionNames(ActivityTypeEnum type)
    {
      switch (type)
      {
        case ActivityTypeEnum.LoadingBlast:
          return new string[] { "Charging", "Charging pod" };
        case ActivityTypeEnum.Shotcreting:
          return new string[] { "Shotcrete", "Cement truck" };
        case ActivityTypeEnum.Bolting:
          return new string[] { "Bolt drilling", "Bolting" };
        // Only these three types have named subfunctions. Every other type, including
        // LoadingTransport with its two subfunctions, returns null.
        default:
          return null;
      }
    }

    /// <summary>
    /// Check if the master are required with this activity.
    /// </summary>
    /// <param name="alternative"></param>
    /// <param name="rockType"></param>
    /// <returns></returns>
    public bool GetIfMasterVehiclesAreNeeded(int alternative, RockTypeEnum rockType)
    {
      switch (Type)
      {
        case ActivityTypeEnum.LoadingTransport:
          int rt = (int)rockType;
          // lTInfo is indexed by alternative and then by rock type as an int. Both must be within
          // the list's bounds, and the alternatives shown range over 0 to 1.
          switch (lTInfo[alternative, rt].TransportMethod)
          {
            case TransportMethodEnum.Loader:
              return true;
            case TransportMethodEnum.Loader2Truck:
              return true;
            case TransportMethodEnum.Truck:
              return false;
          }
          break;
        // Backfill never needs a master, even when VehicleNeeded is true.
        case ActivityTypeEnum.Backfill: // Backfill pipe construction sets this slave no master.
          return false;
        default:
          return m_VehicleNeeded;
      }

      // Reached when a LoadingTransport method is None. It falls back to the plain vehicle-needed
      // flag.
      return m_VehicleNeeded;
    }

    /// <summary>
    /// Check if the slaves are required with this activity.
    /// </summary>
    /// <param name="alternative"></param>
    /// <param name="rockType"></param>
    /// <returns></returns>
    public bool GetIfSlaveVehiclesAreNeeded(int alternative, RockTypeEnum rockType)
    {
      switch (Type)
      {
        case ActivityTypeEnum.LoadingTransport:
          int rt = (int)rockType;
          switch (lTInfo[alternative, rt].TransportMethod)
          {
            case TransportMethodEnum.Loader:
              return false;
            case TransportMethodEnum.Loader2Truck:
              return true;
            case TransportMethodEnum.Truck:
              return true;
          }
          break;
        case ActivityTypeEnum.Backfill: //Fill back the pipe as loaders are filled with shortcrete to fill cavety..
          return true;
        case ActivityTypeEnum.Shotcreting:
          return true;
        default:
          return false;
      }

      // Reached for LoadingTransport with method None, so no slaves are needed.
      return false;
    }

    /// <summary>
    /// Check if an object can perform this activity.
    /// if objectID == -1 it is face profile check.
    /// </summary>
    /// <returns></returns>
    public bool CanPerformActivity(Guid objectID, bool isOtherObject)
    {
      // Returns false only when the object is not in the performer list and either a list exists
      // or own vehicles are excluded. For example, with a null list and AllowOnlyOtherVehicles
      // true, an other object passes but an own vehicle does not. With a list of {5}, only id 5
      // passes, whatever isOtherObject is.
      if (((!isOtherObject && this.AllowOnlyOtherVehicles) || // You may not perform with your own allocated vehicle!
          this.AllowedPerformerIDs != null) && // Or it has some defined performers (occurance not existing means all performers are allocated).
        !(AllowedPerformerIDs != null && AllowedPerformerIDs.Contains(objectID))) // No performer connection exist with this objectID or faceprofile.
        return false;

      return true;
    }

    /// <summary>
    /// Tells if two activites are matching.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public virtual bool EqualsTo(Activity obj)
    {
      bool ok = false;
      if (obj != null)
      {
        if (obj.Type == Type &&
          obj.activityTypeID == this.activityTypeID &&
          obj.activityTimePerDistance == this.activityTimePerDistance)
        {
          // Activity times match when both are missing or when both exist and compare equal.
          if (obj.m_ActivityTimes == null || this.m_ActivityTimes == null ?
              obj.m_ActivityTimes != this.m_ActivityTimes :
              !obj.ActivityTimes.EqualsTo(this.m_ActivityTimes))
            return false;
          // Performer lists are compared position by position, so the same ids in a different
          // order count as different.
          if (this.allowedPerformerIDs == null && obj.allowedPerformerIDs == null ||
              this.allowedPerformerIDs != null && obj.allowedPerformerIDs != null &&
              this.allowedPerformerIDs.Count == obj.allowedPerformerIDs.Count)
          {
            if (this.allowedPerformerIDs != null)
            {
              for (int i = 0; i < allowedPerformerIDs.Count; i++)
              {
                if (obj.allowedPerformerIDs[i] != allowedPerformerIDs[i])
                  return false;
              }
            }
          }
          else
            return false;

          // Only the listed settings take part. The name, lTInfo, production times and the
          // PerformAtMaster and CanRunInParallel flags are not compared.
          if (this.AllowSeveralMasters == obj.AllowSeveralMasters &&
            this.alwaysDoUndoneLength == obj.alwaysDoUndoneLength &&
            this.chans2PerformActivity == obj.chans2PerformActivity &&
            this.extraSetting == obj.extraSetting &&
            this.drillLengthWithoutVehicle == obj.drillLengthWithoutVehicle &&
            this.m_ExtraTime == obj.m_ExtraTime &&
            this.m_VehicleNeeded == obj.m_VehicleNeeded &&
            this.minMetersFromFace == obj.minMetersFromFace &&
            this.useActivityTime == obj.useActivityTime &&
            this.intervalType == obj.intervalType &&
            this.interval == obj.interval)
          {
            ok = true;
          }
        }
      }

      return ok;
    }

    /// <summary>
    /// Create a fresh activity status for this activity. Enables creation 
    /// of the specialized ActivityStatus which can have custom made activity states.
    /// </summary>
    /// <returns></returns>
    public virtual ActivityStatus CreateActivityStatus()
    {
      return new ActivityStatus(null, this, LoadingTransportLockModeEnum.Any);
    }

    /// <summary>
    /// 0 for a plain activity; the advanced activities, which get an AdvancedActivityStatus, are 1.
    /// </summary>
    public virtual int ActivityLevel
    {
      get { return 0; }
    }

    /// <summary>
    /// Tells if two activites round setting are matching.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public virtual bool EqualsToRoundSettings(Activity obj)
    {
      if (obj != null)
      {
        // Interval and type must match first. After that, each interval type compares only the
        // settings it actually uses, such as chance for the probability types and min meters for
        // the meter types. IntervalTypeEnum.None never counts as equal.
        if (IntervalType == obj.IntervalType && Interval == obj.Interval)
        {
          switch (this.IntervalType)
          {
            case Activity.IntervalTypeEnum.Meter:
              if (alwaysDoUndoneLength == obj.alwaysDoUndoneLength &&
                minMetersFromFace == obj.minMetersFromFace)
                return true;
              break;
            case Activity.IntervalTypeEnum.MeterWithProbability:
              if (alwaysDoUndoneLength == obj.alwaysDoUndoneLength &&
                minMetersFromFace == obj.minMetersFromFace &&
                chans2PerformActivity == obj.chans2PerformActivity)
                return true;
              break;
            case Activity.IntervalTypeEnum.Round:
              if (alwaysDoUndoneLength == obj.alwaysDoUndoneLength)
                return true;
              break;
            case Activity.IntervalTypeEnum.RoundProbability:
              if (alwaysDoUndoneLength == obj.alwaysDoUndoneLength &&
                chans2PerformActivity == obj.chans2PerformActivity)
                return true;
              break;
            case Activity.IntervalTypeEnum.RoundWithProbability:
              if (alwaysDoUndoneLength == obj.alwaysDoUndoneLength &&
                chans2PerformActivity == obj.chans2PerformActivity)
                return true;
              break;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Give the time for the production analyzation time.
    /// </summary>
    /// <returns></returns>
    public double GetTimeForProduction()
    {
      DistributionInfo distr = null;

      // An empty list counts the same as a missing one, giving a production time of 0.
      if (this.activityTimesForProduction == null || this.activityTimesForProduction.Count == 0)
        return 0.0D;

      distr = activityTimesForProduction.FindDistribution(activityTimesForProduction.DistributionType);
      // When no distribution of the list's own type exists, the time is 0.
      if (distr != null)
        return distr.GetNextValue();

      return 0.0D;
    }

    #endregion Methods 

    #region IOwnedDataSerializableAndRecreatable Members

    public virtual void SerializeOwnedData(SerializationWriter writer, object context)
    {
      Serialize(writer, context);
    }

    public virtual void DeserializeOwnedData(SerializationReader reader, object context)
    {
      Deserialize(reader, context);
    }

    #endregion

    private void Serialize(SerializationWriter writer, object context)
    {
      // Inner format version, separate from the outer "ActivityVersion" 6 in GetObjectData.
      // Deserialize handles inner versions 1 to 9. The write order here must match its version 6
      // to 9 branch exactly: state bits, Type, interval, extra time, name, type id, drill length,
      // optional performers, time type, chance, min meters, interval type, then the optional
      // lists, Value and AmountPerTurnInPercent.
      writer.WriteOptimized((short)9); // version.
      BitVector32 state = new BitVector32();
      state[UseActivityTimeFlag] = useActivityTime;
      state[VehicleNeededFlag] = m_VehicleNeeded;
      state[ExtraSettingFlag] = ExtraSetting;
      state[TransportDestinationMustExistFlag] = transportDestinationMustExist;
      // Always written as false. The chance setting is now carried by intervalType
      // (RoundProbability), which is written in full. Only inner version 1 data still turns this
      // bit into RoundProbability when read.
      state[UseChansFlag] = false; // Obsolete.
      state[AlwaysDoUndoneLengthFlag] = AlwaysDoUndoneLength;
      state[ActivityTimesExist] = (m_ActivityTimes != null);
      state[OnlyByOtherObjects] = AllowOnlyOtherVehicles;
      // Lets the reader know whether a performer list follows. A null list (any performer) and an
      // empty list (no performer may pass CanPerformActivity) therefore stay distinct after a
      // round trip.
      state[PerformersIsNull] = (AllowedPerformerIDs == null);
      state[PerformAtMasterFlag] = PerformAtMaster;
      state[CanRunInParallelFlag] = CanRunInParallel;
      state[ActivityTimesForProductionExist] = (activityTimesForProduction != null);
      writer.Write(state);

      writer.WriteOptimized((int)Type);
      writer.WriteOptimized(this.interval);
      writer.Write(m_ExtraTime);
      writer.Write(m_ActivityName);
      writer.Write(this.activityTypeID);
      writer.Write(this.drillLengthWithoutVehicle);
      // Written only when the list exists, so the reader must check PerformersIsNull before
      // reading it, or every later field would shift.
      if (AllowedPerformerIDs != null)
        writer.Write(AllowedPerformerIDs);
      writer.WriteOptimized((int)this.ActivityTimePerDistance);
      writer.WriteOptimized(this.chans2PerformActivity);
      writer.Write(this.minMetersFromFace);
      writer.WriteOptimized((int)intervalType);

      // The presence of each optional block is recorded in the state bits above, so the reader can
      // skip blocks that were never written.
      if (m_ActivityTimes != null)
        m_ActivityTimes.SerializeOwnedData(writer, context);
      // This block depends on Type rather than on a state bit. The reader recreates lTInfo for
      // LoadingTransport and reads it at the same point.
      if (Type == ActivityTypeEnum.LoadingTransport)
        lTInfo.SerializeOwnedData(writer, null);
      if (activityTimesForProduction != null)
        activityTimesForProduction.SerializeOwnedData(writer, context);

      // Value and AmountPerTurnInPercent come last because they were appended in inner versions 7
      // and 8. Older data simply ends before them.
      writer.WriteOptimized(Value);

      writer.WriteOptimized(AmountPerTurnInPercent);
    }

    private void Deserialize(SerializationReader reader, object context)
    {
      // Inner versions 1 to 3 read the state bits after the fields, while 4 to 8 read them first.
      // Each branch must keep its own order, or every later value is misread.
      short version = reader.ReadOptimizedInt16();
      switch (version)
      {
        case 1:
          this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();
          // IntervalType is set through the property after Type is known. The setter's Other and
          // User mapping depends on Type, so these two assignments cannot swap.
          this.IntervalType = IntervalTypeEnum.Round;
          interval = reader.ReadOptimizedInt32();
          this.m_ExtraTime = reader.ReadDouble();
          this.m_ActivityName = reader.ReadString();
          if (this.m_ActivityName == null)
            this.m_ActivityName = this.Type.ToString();
          this.activityTypeID = OldTypeID(Type, reader.ReadOptimizedInt32());
          this.drillLengthWithoutVehicle = reader.ReadDouble();
          ArrayList allowedPerformerInfo = reader.ReadArrayList();
          if (allowedPerformerInfo != null)
          {
            this.AllowedPerformerIDs = new List<Guid>();
            for (int i = 0; i < allowedPerformerInfo.Count; i++)
              if (allowedPerformerInfo[i] is Guid) this.AllowedPerformerIDs.Add((Guid)allowedPerformerInfo[i]);
          }
          this.ActivityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
          this.chans2PerformActivity = reader.ReadOptimizedInt32();
          this.minMetersFromFace = reader.ReadInt32();
          // Versions 1 and 2 stored the activity times as a whole object. Version 3 and later
          // store them as owned data behind the ActivityTimesExist bit.
          this.m_ActivityTimes = (DistributionInfoList)reader.ReadObject();

          BitVector32 state = reader.ReadBitVector32();
          this.useActivityTime = state[UseActivityTimeFlag];
          m_VehicleNeeded = state[VehicleNeededFlag];
          ExtraSetting = state[ExtraSettingFlag];
          transportDestinationMustExist = state[TransportDestinationMustExistFlag];
          // Only version 1 still turns the old chance bit into an interval type. Later versions
          // read intervalType directly.
          if (state[UseChansFlag])
            IntervalType = IntervalTypeEnum.RoundProbability;
          AlwaysDoUndoneLength = state[AlwaysDoUndoneLengthFlag];

          if (Type == ActivityTypeEnum.LoadingTransport)
          {
            lTInfo = new LoadingTransportInfoList();
            lTInfo.DeserializeOwnedData(reader, null);
          }

          // Older round based activities always did their undone length, so this is forced on for
          // Round after the stored flag is applied.
          if (this.IntervalType == IntervalTypeEnum.Round)
            this.alwaysDoUndoneLength = true; // Maintain the old orientation of the rounds.
          break;

        case 2:
          this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();
          interval = reader.ReadOptimizedInt32();
          this.m_ExtraTime = reader.ReadDouble();
          this.m_ActivityName = reader.ReadString();
          if (this.m_ActivityName == null)
            this.m_ActivityName = this.Type.ToString();
          this.activityTypeID = OldTypeID(Type, reader.ReadOptimizedInt32());
          this.drillLengthWithoutVehicle = reader.ReadDouble();
          ArrayList allowedPerformerInfo2 = reader.ReadArrayList();
          if (allowedPerformerInfo2 != null)
          {
            this.AllowedPerformerIDs = new List<Guid>();
            for (int i = 0; i < allowedPerformerInfo2.Count; i++)
              if (allowedPerformerInfo2[i] is Guid) this.AllowedPerformerIDs.Add((Guid)allowedPerformerInfo2[i]);
          }
          this.ActivityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
          this.chans2PerformActivity = reader.ReadOptimizedInt32();
          this.minMetersFromFace = reader.ReadInt32();
          this.m_ActivityTimes = (DistributionInfoList)reader.ReadObject();
          // Assigned to the field directly, bypassing the setter, so a stored Round on an Other or
          // User activity stays Round here.
          this.intervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();

          state = reader.ReadBitVector32();
          this.useActivityTime = state[UseActivityTimeFlag];
          this.m_VehicleNeeded = state[VehicleNeededFlag];
          this.ExtraSetting = state[ExtraSettingFlag];
          this.transportDestinationMustExist = state[TransportDestinationMustExistFlag];
          this.AlwaysDoUndoneLength = state[AlwaysDoUndoneLengthFlag];

          if (Type == ActivityTypeEnum.LoadingTransport)
          {
            lTInfo = new LoadingTransportInfoList();
            lTInfo.DeserializeOwnedData(reader, null);
          }

          if (this.IntervalType == IntervalTypeEnum.Round)
            this.alwaysDoUndoneLength = true; // Maintain the old orientation of the rounds.
          break;

        case 3:
          this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();
          interval = reader.ReadOptimizedInt32();
          this.m_ExtraTime = reader.ReadDouble();
          this.m_ActivityName = reader.ReadString();
          if (this.m_ActivityName == null)
            this.m_ActivityName = this.Type.ToString();
          this.activityTypeID = OldTypeID(Type, reader.ReadOptimizedInt32());
          this.drillLengthWithoutVehicle = reader.ReadDouble();
          ArrayList allowedPerformerInfo3 = reader.ReadArrayList();
          if (allowedPerformerInfo3 != null)
          {
            this.AllowedPerformerIDs = new List<Guid>();
            for (int i = 0; i < allowedPerformerInfo3.Count; i++)
              if (allowedPerformerInfo3[i] is Guid) this.AllowedPerformerIDs.Add((Guid)allowedPerformerInfo3[i]);
          }

          this.ActivityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
          this.chans2PerformActivity = reader.ReadOptimizedInt32();
          this.minMetersFromFace = reader.ReadInt32();

          this.intervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();

          state = reader.ReadBitVector32();
          this.useActivityTime = state[UseActivityTimeFlag];
          this.m_VehicleNeeded = state[VehicleNeededFlag];
          this.ExtraSetting = state[ExtraSettingFlag];
          this.transportDestinationMustExist = state[TransportDestinationMustExistFlag];
          this.AlwaysDoUndoneLength = state[AlwaysDoUndoneLengthFlag];
          if (state[ActivityTimesExist])
          {
            m_ActivityTimes = new DistributionInfoList();
            m_ActivityTimes.DeserializeOwnedData(reader, null);
          }

          if (Type == ActivityTypeEnum.LoadingTransport)
          {
            lTInfo = new LoadingTransportInfoList();
            lTInfo.DeserializeOwnedData(reader, null);
          }
          break;

        // 4 and 5 are old settings.
        case 4:
        case 5:
          // Version 4 has no PerformAtMaster or CanRunInParallel bits in use. Those fields keep
          // their initialisers, true and false, for version 4 data.
          state = reader.ReadBitVector32();
          this.useActivityTime = state[UseActivityTimeFlag];
          this.m_VehicleNeeded = state[VehicleNeededFlag];
          this.ExtraSetting = state[ExtraSettingFlag];
          this.transportDestinationMustExist = state[TransportDestinationMustExistFlag];
          this.AlwaysDoUndoneLength = state[AlwaysDoUndoneLengthFlag];
          this.AllowOnlyOtherVehicles = state[OnlyByOtherObjects];

          if (version == 5)
          {
            this.PerformAtMaster = state[PerformAtMasterFlag];
            this.CanRunInParallel = state[CanRunInParallelFlag];
          }

          this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();
          interval = reader.ReadOptimizedInt32();
          this.m_ExtraTime = reader.ReadDouble();
          this.m_ActivityName = reader.ReadString();
          if (this.m_ActivityName == null)
            this.m_ActivityName = this.Type.ToString();
          this.activityTypeID = OldTypeID(Type, reader.ReadOptimizedInt32());
          this.drillLengthWithoutVehicle = reader.ReadDouble();
          // The list is present only when the writer recorded a non-null list. Otherwise
          // allowedPerformerIDs stays null, meaning any performer.
          if (!state[PerformersIsNull])
            reader.ReadList<int>(); // old int vehicle ids match no vehicle now: any performer

          this.ActivityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
          this.chans2PerformActivity = reader.ReadOptimizedInt32();
          this.minMetersFromFace = reader.ReadInt32();

          this.intervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();

          // Without the bit, m_ActivityTimes stays null, and GetTime then returns 0.
          if (state[ActivityTimesExist])
          {
            m_ActivityTimes = new DistributionInfoList();
            m_ActivityTimes.DeserializeOwnedData(reader, null);
          }

          if (Type == ActivityTypeEnum.LoadingTransport)
          {
            lTInfo = new LoadingTransportInfoList();
            lTInfo.DeserializeOwnedData(reader, null);
          }
          break;

        // Version 6-8
        case 6:
        case 7:
        case 8:
        case 9:
          // Versions 6 to 9 share one layout, except for the trailing fields that were appended
          // later.
          state = reader.ReadBitVector32();
          this.useActivityTime = state[UseActivityTimeFlag];
          this.m_VehicleNeeded = state[VehicleNeededFlag];
          this.ExtraSetting = state[ExtraSettingFlag];
          this.transportDestinationMustExist = state[TransportDestinationMustExistFlag];
          this.AlwaysDoUndoneLength = state[AlwaysDoUndoneLengthFlag];
          this.AllowOnlyOtherVehicles = state[OnlyByOtherObjects];
          this.PerformAtMaster = state[PerformAtMasterFlag];
          this.CanRunInParallel = state[CanRunInParallelFlag];
          this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();
          interval = reader.ReadOptimizedInt32();
          this.m_ExtraTime = reader.ReadDouble();
          this.m_ActivityName = reader.ReadString();
          if (this.m_ActivityName == null)
            this.m_ActivityName = this.Type.ToString();
          this.activityTypeID = version < 9 ? OldTypeID(Type, reader.ReadOptimizedInt32()) : reader.ReadGuid();
          this.drillLengthWithoutVehicle = reader.ReadDouble();
          if (!state[PerformersIsNull])
            if (version < 9) reader.ReadList<int>(); else this.AllowedPerformerIDs = reader.ReadList<Guid>();

          this.ActivityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
          this.chans2PerformActivity = reader.ReadOptimizedInt32();
          this.minMetersFromFace = reader.ReadInt32();

          this.intervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();

          if (state[ActivityTimesExist])
          {
            m_ActivityTimes = new DistributionInfoList();
            m_ActivityTimes.DeserializeOwnedData(reader, null);
          }

          if (Type == ActivityTypeEnum.LoadingTransport)
          {
            lTInfo = new LoadingTransportInfoList();
            lTInfo.DeserializeOwnedData(reader, null);
          }

          // Production times exist only from version 6 on. When absent the field stays null, and
          // GetTimeForProduction returns 0.
          if (state[ActivityTimesForProductionExist])
          {
            activityTimesForProduction = new DistributionInfoList();
            activityTimesForProduction.DeserializeOwnedData(reader, null);
          }

          // Value.
          if (version > 6)
            Value = reader.ReadOptimizedInt32();

          // AmountPerTurnInPercent.
          if (version > 7)
            AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();

          break;

      }
    }


  } // End of class Activity
} // End of namespace SyvoLia
