/*
 * Declares the serializable settings model for mine locations. LocationData holds the fields every
 * location shares, and each subclass adds the fields for one kind of location. Each subclass
 * constructor tags the object through Type and/or LocationSpecificType. The protected
 * deserialization constructors chain to LocationData, which reads the stored fields. Failure data
 * is optional: a null AvailabilityDataForLocation means the location does not break down.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    public enum ReceiveSettingEnum
    {
        Default,
        FirstHalfLoadsFromOtherPlacesAnyRemainingFromOneArea,
        AllRocksFromOneArea,
        NotAllRocksFromOtherPlacesFirstFromOneArea,
        AllowAndDig,
        AllowAndNoDig,
        FreeAccess,
        BenchForStockpile,
        AreaForDomino,
        AreaStockpile
    }

    public enum ReceiveModeEnum
    {
        none,
        Always,
        Random,
        bunkers,
        ReceiveConfigurations,
        EasyRequest,
        RequestSchedule
    }

    /// <summary>
    /// Tells whether MeanValueBetweenFailure counts seconds or kilos.
    /// </summary>
    public enum FailureModeEnum
    {
        TimeBeforeFailure,
        KilosBeforeFailure
    }

    /// <summary>
    /// Failures of a location: mean time (or kilos) between failures and mean time to repair, in seconds.
    /// </summary>
    [Serializable]
    public class AvailabilityDataForLocation
    {
        public FailureModeEnum FailureMode;
        public double MeanValueBetweenFailure;
        public int MeanTimeToRepair;

        /// <summary>
        /// A null other gives false. All three fields must match, and the doubles are compared
        /// exactly.
        /// </summary>
        public bool IsEqual(AvailabilityDataForLocation other)
        {
            return other != null && FailureMode == other.FailureMode && MeanValueBetweenFailure == other.MeanValueBetweenFailure && MeanTimeToRepair == other.MeanTimeToRepair;
        }

        /// <summary>
        /// Empty means both numbers are zero. For example, 0 between failures and 60 to repair is
        /// neither empty nor valid.
        /// </summary>
        public bool IsEmpty
        {
            get { return MeanValueBetweenFailure == 0 && MeanTimeToRepair == 0; }
        }

        /// <summary>
        /// Both numbers must be strictly positive, so 0/0 counts as empty and also as not valid.
        /// </summary>
        public bool HasValidNumbers
        {
            get { return MeanValueBetweenFailure > 0 && MeanTimeToRepair > 0; }
        }
    }

    /// <summary>
    /// Extra time per load and load speed at a location; null distributions use the vehicle's own.
    /// </summary>
    [Serializable]
    public class LocationLoadingParametersInfo
    {
        public DistributionInfo ExtraLoadTime;
        public DistributionInfo LoadSpeed;
        /// <summary>
        /// A new location has unlimited load spots, and LoadSpots starts at 1.
        /// </summary>
        public bool UnlimitedLoadSpots = true;
        public int LoadSpots = 1;
        public List<Availability> AvailabilityPerLoadSpot;
    }

    /// <summary>
    /// How a location chooses among its receive configurations.
    /// </summary>
    [Serializable]
    public class ReceiveSettings
    {
        /// <summary>
        /// Starts at none, and ReceiveConfigurations stays null until a list is assigned.
        /// </summary>
        public ReceiveModeEnum ReceiveMode = ReceiveModeEnum.none;
        public ReceiveConfigurationList ReceiveConfigurations;
    }

    /// <summary>
    /// One rule for the rock a location receives: type, area, source area type and how long it is active.
    /// </summary>
    [Serializable]
    public partial class ReceiveConfiguration
    {
        /// <summary>
        /// FirstConfiguration shares Unload's value and AnyConfiguration shares Receive's, so a
        /// comparison cannot tell an alias from its target. A new configuration is Receive, value
        /// 0.
        /// </summary>
        public enum ConfigurationTypeEnum { Receive, Unload, FirstConfiguration = Unload, AnyConfiguration = Receive }

        public Guid ID = Guid.NewGuid();
        public ConfigurationTypeEnum ConfigurationType;
        public RockTypeEnum RockType = RockTypeEnum.Unknown;
        public int AllowedArea;
        public WorkAreaTypeEnum AllowedFromWorkAreaType = WorkAreaTypeEnum.NotArea;
        public int Probability = 100;
        public DistributionInfoList ActiveTime;

        /// <summary>
        /// Compares only type, rock type, area and source work area type. Two configurations that
        /// differ only in ID, Probability or ActiveTime count as equal.
        /// </summary>
        public bool IsEqualForReceive(ReceiveConfiguration other)
        {
            return other != null && ConfigurationType == other.ConfigurationType && RockType == other.RockType && AllowedArea == other.AllowedArea && AllowedFromWorkAreaType == other.AllowedFromWorkAreaType;
        }
    }

    /// <summary>
    /// The settings of a location, kept in the model and read by its simulation process.
    /// </summary>
    [Serializable]
    public partial class LocationData
    {
        /// <summary>
        /// Computed once, when the type is first used, from the length of ObjectStateEnum's value
        /// array.
        /// </summary>
        public static readonly int NumberOfTimeStatisticTypes = Enum.GetValues(typeof(ObjectStateEnum)).Length;

        /// <summary>
        /// Each new location gets its own ID. CopyTo in the scene file gives a scene copy a fresh
        /// one as well.
        /// </summary>
        public Guid ID = Guid.NewGuid();
        public BaseLocation.LocationTypeEnum Type;
        public int Area;
        public Guid ConnectedLocationId = Guid.Empty;
        public bool AllowLoadingFromThis = true;
        public int AllowRockOnlyFromArea = -1;
        public bool AllowUntouchedRockToBeCleared;
        public double TimeBetweenCheckToClearRock;
        public short NumberOfFetchesBetweenCheckToAllowHalfLoads = 5;
        public int DumpLocations = 1;
        /// <summary>
        /// With UnlimitedCapacity true by default, MaximumCapacityKilo starts at 0.
        /// </summary>
        public bool UnlimitedCapacity = true;
        public long MaximumCapacityKilo;
        /// <summary>
        /// A different field from ReceiveSettings.ReceiveMode, which has the type ReceiveModeEnum.
        /// Do not mix up the two.
        /// </summary>
        public ReceiveSettingEnum ReceiveMode = ReceiveSettingEnum.Default;
        public ReceiveSettings ReceiveSettings = new ReceiveSettings();
        public LocationLoadingParametersInfo LocationLoadingParameters;
        /// <summary>
        /// Null means no time-based failures. CementStationData.UseAvailability creates and drops
        /// this object.
        /// </summary>
        public AvailabilityDataForLocation AvailabilityDataTime;
        /// <summary>
        /// Null means no tonnage-based failures. RecipientLocationData.UseAvailability creates and
        /// drops this object.
        /// </summary>
        public AvailabilityDataForLocation AvailabilityDataTonnes;
        public LTStatisticSettings LTSettings = new LTStatisticSettings();
        public TimeStatisticsInfoList StatisticsTimePerTimeTypePerPeriod;

        /// <summary>
        /// The same test as HasValidNumbers but null-safe. For example, 3600 between failures and 0
        /// to repair gives false.
        /// </summary>
        public bool IsTimeAvailabilityActiveWithValidNumbers
        {
            get { return AvailabilityDataTime != null && AvailabilityDataTime.MeanValueBetweenFailure > 0 && AvailabilityDataTime.MeanTimeToRepair > 0; }
        }

        public bool IsTonnageAvailabilityActiveWithValidNumbers
        {
            get { return AvailabilityDataTonnes != null && AvailabilityDataTonnes.MeanValueBetweenFailure > 0 && AvailabilityDataTonnes.MeanTimeToRepair > 0; }
        }
    }

    [Serializable]
    public partial class MasterLocationData : LocationData
    {
        /// <summary>
        /// Links a master to its slave location, with Guid.Empty by default. CanRecieveRock is
        /// false for both master and slave.
        /// </summary>
        public Guid SlaveLocationID = Guid.Empty;

        public MasterLocationData() { }
        protected MasterLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class SlaveLocationData : LocationData
    {
        public Guid MasterLocationID = Guid.Empty;

        public SlaveLocationData() { }
        protected SlaveLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public partial class RecipientLocationData : LocationData
    {
        /// <summary>
        /// Plan and Consumer are aliases of ProductionPlan and UnlimitedAmount. A new recipient's
        /// AllowAmountMode is UnlimitedAmount, value 0.
        /// </summary>
        public enum AllowEnum { UnlimitedAmount, EasyRequest, RequestSchedule, ProductionPlan, FixedAmountPeriod, ActiveConfiguration, Plan = ProductionPlan, Consumer = UnlimitedAmount }

        public AllowEnum AllowAmountMode;
        public ProductionPlanData RequestSchedule;
        public DistributionInfoList AllowedAmountPerPeriod;
        /// <summary>
        /// 86400 is 24 × 3600, a day when counted in seconds.
        /// </summary>
        public double AllowedAmountTimePeriod = 86400.0;
        public double TimeUntilOperational;
        public Guid ShiftScheduleGUID = Guid.Empty;
        public bool UnlimitedCrusherSpeed = true;
        /// <summary>
        /// Also read and written through EmptyKiloSpeedPerHour.
        /// </summary>
        public double CrusherSpeedPerHour;
        public bool ProcessAndSendIncomingRockFurther;
        public bool UnlimitedOutputBuffer = true;
        public long OutputBufferCapacity;
        public double OutputBufferEmptySpeedPerHoud;
        public ScreenProperty Screen;
        public List<AmountInfo> StatatisticsPeriodicOversizeAmounts;

        /// <summary>
        /// Sets both Type and LocationSpecificType. Several other subclasses here set only
        /// LocationSpecificType.
        /// </summary>
        public RecipientLocationData() { Type = BaseLocation.LocationTypeEnum.Recipient; LocationSpecificType = LocationEnum.Recipient; }
        protected RecipientLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public partial class BackfillPlantLocationData : LocationData
    {
        public BackfillPlantLocationData() { LocationSpecificType = LocationEnum.BackfillPlant; }
        protected BackfillPlantLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public partial class BackfillRecipientLocationData : LocationData
    {
        public double AmountToRecieve;

        /// <summary>
        /// Starts the delay list with a single constant distribution.
        /// </summary>
        public BackfillRecipientLocationData() { LocationSpecificType = LocationEnum.BackfillRecipient; StartDelay = new DistributionInfoList(false); StartDelay.Add(new DistributionInfo(DistributionInfo.DistributionEnum.Constant)); }
        protected BackfillRecipientLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public partial class ConveyorLocationData : LocationData
    {
        public double SpeedInMetersPerSecond = 10.0;
        public double EmptySpeedInKilosPerHour = 1000;
        /// <summary>
        /// GetAssignedStartLocations finds the start conveyors whose EndLocationID equals this
        /// location's ID.
        /// </summary>
        public Guid EndLocationID = Guid.Empty;
        /// <summary>
        /// Written through SetTransferToLocationID, which also updates LocationMode.
        /// </summary>
        public Guid TransferToLocationID = Guid.Empty;
        public Guid ShiftScheduleGUID = Guid.Empty;
        /// <summary>
        /// There are two sets of capacity fields, each with its own unlimited flag, and this flag
        /// is false by default.
        /// </summary>
        public bool UseCapacityMethod2;
        public bool UnlimitedCapacityMethod1 = true;
        public double CapacityInKilosMethod1;
        public bool UnlimitedCapacityMethod2 = true;
        public double CapacityKilosPerSecond;

        public ConveyorLocationData() { LocationSpecificType = LocationEnum.Conveyor; }
        protected ConveyorLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public partial class SiloLocationData : LocationData
    {
        public long AmountAtStart;
        public RockProfile RockTypeAtStart;
        public bool LimitedEmptySpeed = true;
        public long EmptySpeedKilosPerHour = 1000;
        public bool ConnectDirectlyToEndLocation;

        /// <summary>
        /// The start-delay list begins empty, unlike the backfill recipient's.
        /// </summary>
        public SiloLocationData() { LocationSpecificType = LocationEnum.Silo; StartDelay = new DistributionInfoList(false); }
        protected SiloLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The shaft top of a hoist: basket, speed and the loading activity at the top.
    /// </summary>
    [Serializable]
    public class HoistTopConfiguration
    {
        public long HoistBasketCapacity = 10000;
        public double HoistSpeed = 10.0;
        public double AllowOverfillWithXPercentageOfHoist = 100;
        public Activity LoadingAndTransportActivity;
    }

    /// <summary>
    /// A hoist load point: the top it feeds and how far below it lies.
    /// </summary>
    [Serializable]
    public class HoistLoadConfiguration
    {
        public Guid HoistTopLocationId = Guid.Empty;
        public double DistanceToTopLocation;
    }

    [Serializable]
    public partial class HoistLocationData : LocationData
    {
        public RockTypeEnum MainRockType;
        /// <summary>
        /// A non-null HoistTopConfig makes IsTopLocation true. Both configs start null, so a new
        /// hoist reads as a load point.
        /// </summary>
        public HoistTopConfiguration HoistTopConfig;
        public HoistLoadConfiguration HoistLoadConfig;

        /// <summary>
        /// Sets neither Type nor LocationSpecificType.
        /// </summary>
        public HoistLocationData() { }
        protected HoistLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public partial class LoadingBayLocationData : LocationData
    {
        public LoadingBayLocationData() { LocationSpecificType = LocationEnum.LoadingBay1; }
        protected LoadingBayLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Sets no LocationSpecificType itself, so it keeps LoadingBay1 from the base constructor.
    /// </summary>
    [Serializable]
    public class LoadingBay2LocationData : LoadingBayLocationData
    {
        public LoadingBay2LocationData() { }
        protected LoadingBay2LocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class ProcessLocationData : LocationData
    {
        public RockAmountSettings InputRock = new RockAmountSettings();
        public RockAmountSettings OutputRock = new RockAmountSettings();
        public double InOutFactor = 1.0;
        public Guid[] OutputLocationIDs;

        public ProcessLocationData() { }
        protected ProcessLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public partial class ProductionLocationData : LocationData, ILTobject
    {
        public Guid RockToProduceGUID = Guid.Empty;
        /// <summary>
        /// An auto-property here, while ProductionPlanLocationData uses a field and so implements
        /// ILTobject explicitly.
        /// </summary>
        public Activity LoadingAndTransportActivity { get; set; } = new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);
        public bool UnlimitedProduction = true;
        public double AmountPerTimeInKilos = 1000;
        /// <summary>
        /// By default, 1000 kilos every 3600 seconds.
        /// </summary>
        public int TimeBetweenAmountInSeconds = 3600;

        public ProductionLocationData() { Type = BaseLocation.LocationTypeEnum.Production; LocationSpecificType = LocationEnum.ProductionEasy; }
        protected ProductionLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// When a production plan location produces without a plan: a fixed time between or the blast schedule.
    /// </summary>
    [Serializable]
    public partial class ProductionAmountSettings
    {
        public bool UseBlastSchedule;
        public double TimeBetweenProduction = 86400.0;
        public int NumberOfProductionTurns = 1;
        /// <summary>
        /// ProductionAmountSettings.IsEmpty is true when this value is 0 or less.
        /// </summary>
        public long AmountToProducePerTurnInKilos = 1000;
    }

    [Serializable]
    public partial class ProductionPlanLocationData : LocationData
    {
        public enum ProductionModeEnum { UseProductionPlan, FillLocationDirect }

        public ProductionModeEnum ProductionMode;
        public ProductionPlanData ProdPlan = new ProductionPlanData();
        public ProductionAmountSettings ProductionAmountSettings = new ProductionAmountSettings();
        /// <summary>
        /// A field, not a property. The explicit ILTobject implementation wraps it.
        /// </summary>
        public Activity LoadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);

        public ProductionPlanLocationData() { LocationSpecificType = LocationEnum.ProductionAdvanced; }
        protected ProductionPlanLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public partial class SpecialPassLocationData : LocationData
    {
        public bool MustCompleteAutomaticEmpty;
        public int TopFillrate;
        public int TopFillRateDurationSeconds;
        public List<AutomaticEmptyObject> AutomaticEmptyList;
        public long AmountAtStartInKilos;
        public DistributionInfoList FillRateInKilosPerHour;
        public int[] FillOrder = new int[1];
        public bool MaintainAverageProduction = true;
        public bool AlwaysProduce = true;
        public DateTime[] ProduceDates = new DateTime[2];
        public bool AlwaysTransport = true;
        public DateTime[] TransportDates = new DateTime[2];
        public Guid ExtraBufferLocationID = Guid.Empty;
        public int MaxDatePriority = 100;
        public int MaxPriority = 100;
        public int NumberOfPasses = 1;
        public int Availability = 100;
        /// <summary>
        /// 604800 is 7 × 86400, a week when counted in seconds.
        /// </summary>
        public double AverageTimeBetweenTopFill = 604800.0;
        public int ProductionIntervalInSeconds = 300;

        public SpecialPassLocationData() { }
        protected SpecialPassLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public partial class TentLocationData : LocationData
    {
        public long StartAmountInKilos;
        public double TriggerFillLevel = 100;
        public int MaxPriority = 100;
        public bool AlwaysTransport = true;
        public DateTime[] TransportDates = new DateTime[2];
        /// <summary>
        /// Tents keep their own failure numbers here instead of in AvailabilityDataForLocation, so
        /// the Is...ActiveWithValidNumbers checks do not see them.
        /// </summary>
        public int MTBFInSeconds;
        public int MTTRInSeconds;
        public int MTTRDeviation;

        public TentLocationData() { }
        protected TentLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class TopTransferPassData : LocationData
    {
        public Guid EndLocationID = Guid.Empty;
        public double TimeUntilOperational;

        public TopTransferPassData() { LocationSpecificType = LocationEnum.TTP; }
        protected TopTransferPassData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public partial class CementStationData : LocationData
    {
        private const int SECONDSINHOUR = 3600;

        public CementInfo[] CementInfo;
        public bool WorkAlways = true;
        public bool UseUnlimitedFillSpeed = true;
        /// <summary>
        /// 6 × 3600 is 21600 and 18 × 3600 is 64800, so the window starts at hour 6 and ends at
        /// hour 18 when counted in seconds.
        /// </summary>
        public double StartTime = 6 * SECONDSINHOUR;
        public double EndTime = 18 * SECONDSINHOUR;

        public CementStationData() { LocationSpecificType = LocationEnum.CementStation; }
        protected CementStationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
