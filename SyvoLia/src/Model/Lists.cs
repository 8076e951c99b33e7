using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A change in a location's transport: its own state, or the status of a destination it hauls to, at a simulation time.
    /// </summary>
    [Serializable]
    public class TransportEvent
    {
        public double Time;
        public Guid DestinationId = Guid.Empty;
        public TransportDestinationStatus DestinationStatus;
        public TransportEventLocationStateEnum LocationState;

        public TransportEvent(double time, TransportEventLocationStateEnum locationState)
        {
            Time = time;
            LocationState = locationState;
        }

        public TransportEvent(double time, Guid destinationId, TransportDestinationStatus destinationStatus)
        {
            Time = time;
            DestinationId = destinationId;
            DestinationStatus = destinationStatus;
        }
    }

    [Serializable]
    public class TransportEventList : List<TransportEvent>
    {
    }

    /// <summary>
    /// A named set of shift schedule exceptions in the global library.
    /// </summary>
    [Serializable]
    public partial class ShiftExceptions : ShiftScheduleExceptions
    {
        public ShiftExceptions(Guid g) : base(g)
        {
        }

        protected ShiftExceptions(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            foreach (System.Runtime.Serialization.SerializationEntry entry in info) if (entry.Name == "gseName") Name = (string)entry.Value;
        }
    }

    [Serializable]
    public partial class ShiftExceptionsList : List<ShiftExceptions>
    {
        public ShiftExceptions FindExceptions(Guid guid)
        {
            return Find(s => s.GUID.Equals(guid));
        }
    }

    [Serializable]
    public partial class MaterialList : List<MaterialInfo>
    {
        public MaterialInfo FindMaterial(int id)
        {
            return Find(m => m.ID == id);
        }
    }

    [Serializable]
    public partial class DrillPatternList : List<DrillPattern>
    {
    }

    [Serializable]
    public class LightVehicleDisturbanceConfigurationList : List<LightVehicleDisturbanceConfiguration>
    {
    }

    [Serializable]
    public partial class ActivityCycleList : List<ActivityCycle>
    {
    }

    /// <summary>
    /// A cement type: its share of use and litres per metre at a section, its fill speed (litres per second) at a station.
    /// </summary>
    [Serializable]
    public class CementInfo
    {
        public int Chans2Use;
        public int LitresPerMeter;
        public Guid CementGuid = Guid.Empty;
        public double FillSpeed = 1.0;

        public CementInfo(Guid guid, double fillSpeed)
        {
            CementGuid = guid;
            FillSpeed = fillSpeed;
        }
    }

    /// <summary>
    /// Boulders per round: the risk in percent of one at each fetch (or per tonnage), whether it is fixed automatically and the time to fix it.
    /// </summary>
    [Serializable]
    public class BoulderInfo
    {
        public bool BoulderAtFetch = true;
        public bool AutomaticallyFixed;
        public double RiskOfBoulder;
        public DistributionInfoList TimeToFix = new DistributionInfoList();

        public BoulderInfo(bool automaticallyFixed)
        {
            AutomaticallyFixed = automaticallyFixed;
        }
    }

    /// <summary>
    /// Failure and repair of a group of areas (null Areas: every area no other entry names).
    /// </summary>
    [Serializable]
    public class AreaAvailabilityInfo
    {
        public Guid Id = Guid.NewGuid();
        public bool Enable = true;
        public List<int> Areas;
        public DistributionInfoList Mtbf = new DistributionInfoList(false);
        public DistributionInfoList Mttr = new DistributionInfoList(false);
    }

    [Serializable]
    public partial class AreaAvailabilityList : List<AreaAvailabilityInfo>
    {
        public DistributionInfo.DistributionEnum DistributionTypeMtbf;
        public DistributionInfo.DistributionEnum DistributionTypeMttr;
    }

    /// <summary>
    /// How long before an activity type it is to be prechecked.
    /// </summary>
    [Serializable]
    public class ActivityPrecheckInfo
    {
        public ActivityTypeEnum ActivityType;
        public Guid ActivityTypeID;
        public ushort PrecheckAmount;

        public ActivityPrecheckInfo(ActivityTypeEnum activityType, Guid activityTypeID)
        {
            ActivityType = activityType;
            ActivityTypeID = activityTypeID;
        }
    }

    /// <summary>
    /// A precheck configuration; one based on another holds its amounts in percent of the base's.
    /// </summary>
    [Serializable]
    public partial class ActivityPrecheckInfoList : List<ActivityPrecheckInfo>
    {
        public string Name;
        public Guid ID;
        public Guid BasedOnID = Guid.Empty;

        public ActivityPrecheckInfoList(string name, Guid id)
        {
            Name = name;
            ID = id.Equals(Guid.Empty) ? Guid.NewGuid() : id;
        }

        public ActivityPrecheckInfo Find(ActivityTypeEnum activityType, Guid activityTypeID)
        {
            return Find(a => a.ActivityType == activityType && a.ActivityTypeID == activityTypeID);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    [Serializable]
    public class ActivityPrecheckInfoListCollection : List<ActivityPrecheckInfoList>
    {
    }

    /// <summary>
    /// What a vehicle resumes with when a run starts from a saved state.
    /// </summary>
    [Serializable]
    public partial class VehicleStartSettings
    {
        public double TimeForRepair;
    }

    [Serializable]
    public class TimeStatistics : List<PeriodInfo<Dictionary<Guid, double>>>
    {
    }

    /// <summary>
    /// Data collected for one statistics period.
    /// </summary>
    [Serializable]
    public class PeriodInfo<T>
    {
        public int Period;
        public T Data;

        public PeriodInfo(int period, T data)
        {
            Period = period;
            Data = data;
        }
    }

    [Serializable]
    public class SequenceList
    {
    }

    /// <summary>
    /// Rock lying at a location when the run starts.
    /// </summary>
    [Serializable]
    public partial class RockAtStartInfo
    {
        public long AmountAtStartInKilos;
        public RockProfile RockType;
    }

    [Serializable]
    public partial class PeriodicStatisticsForConsumables
    {
    }

    [Serializable]
    public partial class PeriodicStatisticsForConsumablesList : List<PeriodicStatisticsForConsumables>
    {
    }

    [Serializable]
    public class ActivitityModificationList
    {
        /// <summary>
        /// The cycle with these modifications; the list holds none, so it is the given cycle.
        /// </summary>
        public ActivityCycle CreateModifiedActvityCycle(ActivityCycle cycle)
        {
            return cycle;
        }
    }

    /// <summary>
    /// The development faces that were active at the end of a report period.
    /// </summary>
    [Serializable]
    public class ActiveFacesAtReportPeriodInfo
    {
        public int ReportPeriod;
        public List<Guid> ActiveFaceIDs = new List<Guid>();

        public ActiveFacesAtReportPeriodInfo(int reportPeriod)
        {
            ReportPeriod = reportPeriod;
        }

        public void AddFace(Guid faceID)
        {
            ActiveFaceIDs.Add(faceID);
        }
    }

    /// <summary>
    /// Planned periods (start and end) in time order, walked through as the run goes on.
    /// </summary>
    [Serializable]
    public class AppointmentStatusList : List<DateTime[]>
    {
        public AppointmentStatusList()
        {
        }

        /// <summary>
        /// Takes the periods that have not ended at the start date, with the given date kind.
        /// </summary>
        public AppointmentStatusList(IEnumerable<DateTime[]> periods, DateTime start, DateTimeKind kind)
        {
            foreach (DateTime[] p in periods)
                if (p[1] > start)
                    Add(new DateTime[] { DateTime.SpecifyKind(p[0], kind), DateTime.SpecifyKind(p[1], kind) });
            Sort((a, b) => a[0].CompareTo(b[0]));
        }

        /// <summary>
        /// The first period not ended at now, its start no earlier than now; null when none is left.
        /// </summary>
        public DateTime[] GetNextAppointmentTime(DateTime now)
        {
            foreach (DateTime[] p in this)
                if (p[1] > now)
                    return new DateTime[] { p[0] > now ? p[0] : now, p[1] };
            return null;
        }
    }

    /// <summary>
    /// A blast at a location that overrides the blast schedule: whether it happens and when the area may be entered again.
    /// </summary>
    [Serializable]
    public class BlastOverrideSettings
    {
        public bool BlastShallHappen = true;
        public double ReentryTime;
    }

    [Serializable]
    public partial class LightVehicleDisturbanceInfo
    {
    }

    [Serializable]
    public partial class LightVehicleDisturbanceConfiguration
    {
    }

    /// <summary>
    /// One step of an advanced availability: failure distribution, repair time and the operating seconds it lasts (-1: no limit).
    /// </summary>
    [Serializable]
    public class AvailabilityData
    {
        public int LimitSeconds = -1;
        public DistributionInfo MtbfData;
        public int MttrSeconds;
        public int MttrDeviation;

        public AvailabilityData(int limitSeconds, int mtbfSeconds, int mttrSeconds, int mttrDeviation)
        {
            LimitSeconds = limitSeconds;
            MtbfData = new DistributionInfo(DistributionInfo.DistributionEnum.Exponential);
            MtbfData.ValueList[0] = mtbfSeconds;
            MttrSeconds = mttrSeconds;
            MttrDeviation = mttrDeviation;
        }

        public bool DoesHaveAvailability
        {
            get { return MtbfData != null; }
        }
    }

    /// <summary>
    /// An availability in percent that applies to a whole group of objects.
    /// </summary>
    [Serializable]
    public class GeneralAvailabilityData
    {
        public bool Enabled;
        public int Availability = 100;
    }

    /// <summary>
    /// Shift settings shared by a resource pool and its resources.
    /// </summary>
    [Serializable]
    public class ResourceShiftData
    {
        public enum ShiftModeEnum { AlwaysActive, PoolSchedule, ResourceSchedule, None = AlwaysActive, ResourceShifts = ResourceSchedule }

        public ShiftModeEnum ShiftMode = ShiftModeEnum.AlwaysActive;
        public Guid ShiftGuid = Guid.Empty;
    }

    /// <summary>
    /// One resource of a pool: availability, the activities it may do and its statistics per period.
    /// </summary>
    [Serializable]
    public partial class ResourceInfoData : ResourceShiftData
    {
        public Guid GUID = Guid.NewGuid();
        public string Name = "Resource";
        public int Availability = 100;
        public List<ActivityTypeInfo> PossibleActivities;
        public List<double[]> StatisticResourceList;
    }

    /// <summary>
    /// A pool of resources, its shifts and the pool it borrows from when it runs out.
    /// </summary>
    [Serializable]
    public partial class ResourcePoolData : ResourceShiftData
    {
        public Guid GUID;
        public string Name = "Default resource pool";
        public Guid ExtraResourcePoolGUID = Guid.Empty;
        public List<ResourceInfoData> Resources = new List<ResourceInfoData>();
        public bool UseEasyShifts = true;
        public int EasyShiftUtilization = 100;
        public double EasyHoursPerShift = 8.0;
        public int EasyShiftsPerWeek = 21;

        public ResourcePoolData(Guid guid)
        {
            GUID = guid == Guid.Empty ? Guid.NewGuid() : guid;
        }

        public ResourceInfoData NewResource()
        {
            ResourceInfoData res = new ResourceInfoData();
            Resources.Add(res);
            return res;
        }
    }

    [Serializable]
    public class ResourcePoolDataList : List<ResourcePoolData>
    {
        public ResourcePoolData FindPool(Guid guid)
        {
            return Find(p => p.GUID == guid);
        }

        /// <summary>
        /// Drops the statistics of the last run.
        /// </summary>
        public void reset()
        {
            foreach (ResourcePoolData pool in this)
                foreach (ResourceInfoData res in pool.Resources)
                    res.StatisticResourceList = null;
        }
    }

    /// <summary>
    /// A production or request plan: the rock types and amounts per period between its start and end date.
    /// </summary>
    [Serializable]
    public partial class ProductionPlanData
    {
        public enum ActionAtEndOfPlanEnum { NoAction, RequestMore, RepeatLastPeriod, DoNothing = NoAction, ProduceUnlimited = RequestMore, ProduceAsPeriod = RepeatLastPeriod }
        public enum PructionCreationEnum { Normal, IDH, VLDH, Average = Normal, FirstDay = IDH }

        public bool Enabled;
        public bool AlwaysRun = true;
        public bool ProduceEasyRockTypes = true;
        public bool ClearRequestAmountEachPeriod;
        public double ChansToCancelTurn;
        public bool[] WeekdaysToUse = new bool[] { true, true, true, true, true, true, true };
        public ExceptionInfoList DateExceptions;
        public List<ProductionPeriod> ProduceOnlyThesePeriods;
        public List<RockTypeInfo> RockTypesInProductionPlan = new List<RockTypeInfo>();
        public ActionAtEndOfPlanEnum ActionAtEndOfPlan;
        public PructionCreationEnum ProductionCreationMethod;
        public PeriodTypeEnum PeriodType;
        public ReportLengthEnum IntervalLength = ReportLengthEnum.OneMonth;
        public DateTime Startdate = DateTime.Today;
        public DateTime Enddate = DateTime.Today.AddDays(1);

        /// <summary>
        /// Number of whole or started intervals from Startdate up to and including Enddate.
        /// </summary>
        public int ProductionPeriods
        {
            get
            {
                int count = 0;
                for (DateTime d = Startdate; d <= Enddate; d = NextPeriodStart(d))
                    count++;
                return count;
            }
            set
            {
                DateTime d = Startdate;
                for (int i = 0; i < value; i++)
                    d = NextPeriodStart(d);
                Enddate = d.AddDays(-1);
            }
        }

        /// <summary>
        /// Index of the interval that holds the date, or -1 before Startdate or after Enddate.
        /// </summary>
        public int GetProductionIndexForPeriod(DateTime date)
        {
            if (date < Startdate || date >= Enddate.AddDays(1))
                return -1;
            int index = 0;
            for (DateTime d = NextPeriodStart(Startdate); d <= date; d = NextPeriodStart(d))
                index++;
            return index;
        }

        private DateTime NextPeriodStart(DateTime date)
        {
            return DateUtil.AdvanceDateOnePeriod(date, IntervalLength);
        }
    }

    /// <summary>
    /// Time per time type for one statistics period.
    /// </summary>
    [Serializable]
    public class TimeStatisticsInfo
    {
        /// <summary>
        /// Action: in a vehicle's sub-state times, the time it travels.
        /// </summary>
        public enum TimeTypeEnum { Action = (int)VehicleSubStateEnum.TravelTime }

        public int Period;
        public double[] Times;

        public TimeStatisticsInfo(int period, double[] times)
        {
            Period = period;
            Times = times;
        }

        public double GetTimeForType(int type)
        {
            return Times != null && type >= 0 && type < Times.Length ? Times[type] : 0;
        }
    }

    [Serializable]
    public class TimeStatisticsInfoList : List<TimeStatisticsInfo>
    {
    }

    /// <summary>
    /// A screen at a recipient that sorts out oversize rock.
    /// </summary>
    [Serializable]
    public partial class ScreenProperty
    {
        public bool Enable;
        public double OversizeAmountPercentage;
        public AvailabilityDataForLocation AvailabilityDataAmount;
    }

    public interface IShotcreteVehicle
    {
    }

    /// <summary>
    /// The global libraries that all models share.
    /// </summary>
    [Serializable]
    public partial class ModelDataHolder
    {
        public static ActivityPrecheckInfoListCollection DefinedActivityPrecheckInfos = new ActivityPrecheckInfoListCollection();
        public static FaceProfileList DefinedFaceProfiles = new FaceProfileList();
        public static RockProfileList DefinedRockProperties = new RockProfileList();
        public static ShiftExceptionsList DefinedShiftExceptions = new ShiftExceptionsList();
        public static VehicleList DefinedVehicles = new VehicleList();
        public static DrillPatternList DefinedDrillPatterns = new DrillPatternList();
        public static MineralList DefinedMinerals = new MineralList();
        public static RockSubTypeList DefinedRockSubTypes = new RockSubTypeList();

        public delegate void UnitSystemDelegate();
        public delegate void CurrencyDelegate();
        public delegate void ShiftScheduleMode(bool useEasyShiftScheduling);
        public delegate void AvailabilityMode(bool useEasyAvailability);
        public delegate void WorkTimeTypeDelegate(int newIndex);
        public delegate void VehicleDelegate(MineVehicle veh);
        public delegate void VehicleChangedNameDelegate(MineVehicle veh, string newName);
        public delegate void ModelDataContentChangedDelegate(ModelDataHolder modelData);
        public delegate void ResourcePoolListChangedDelegate(ResourcePoolDataList list);
        public delegate void ShiftScheduleListChangedDelegate(ShiftList list);
        public delegate void FaceProfileListChangedDelegate(FaceProfileList list);
        public delegate void RockProfileListChangedDelegate(RockProfileList list);
        public delegate void OperatorCostListChangedDelegate(OperatorCostList list);
        public delegate void DefinedActivityCyclesChangedDelegate(ActivityCycleList list);
        public delegate void DefinedAttributesChangedDelegate(AttributeList list);
        public delegate void MaterialListChangedDelegate(MaterialList list);
        public delegate void LightVehicleDisturbanceChangedDelegate(List<LightVehicleDisturbanceConfiguration> list);

        /// <summary>
        /// Raised when a global library is replaced, with the new list.
        /// </summary>
        public static event ShiftScheduleListChangedDelegate ShiftScheduleListChangedEvent;
        public static event FaceProfileListChangedDelegate FaceProfileListChangedEvent;
        public static event RockProfileListChangedDelegate RockProfileListChangedEvent;
        public static event OperatorCostListChangedDelegate OperatorCostListChangedEvent;
        public static event DefinedActivityCyclesChangedDelegate ActivityCycleListChangedEvent;
        public static event DefinedAttributesChangedDelegate DefinedAttributesChangedEvent;
        public static event MaterialListChangedDelegate MaterialListChangedEvent;
        public static event LightVehicleDisturbanceChangedDelegate LightVehicleDisturbanceChangedEvent;

        static ShiftList definedShiftSchedules = new ShiftList();
        static MaterialList definedMaterials = new MaterialList();
        static LightVehicleDisturbanceConfigurationList definedLightVehicleDisturbances = new LightVehicleDisturbanceConfigurationList();
        static ActivityCycleList definedActivityCycles = new ActivityCycleList();
        static OperatorCostList definedOperatorCosts = new OperatorCostList();
        static AttributeList definedAttributes;

        public static ShiftList DefinedShiftSchedules
        {
            get { return definedShiftSchedules; }
            set { definedShiftSchedules = value; ShiftScheduleListChangedEvent?.Invoke(value); }
        }
        public static MaterialList DefinedMaterials
        {
            get { return definedMaterials; }
            set { definedMaterials = value; MaterialListChangedEvent?.Invoke(value); }
        }
        public static LightVehicleDisturbanceConfigurationList DefinedLightVehicleDisturbances
        {
            get { return definedLightVehicleDisturbances; }
            set { definedLightVehicleDisturbances = value; LightVehicleDisturbanceChangedEvent?.Invoke(value); }
        }
        public static ActivityCycleList DefinedActivityCycles
        {
            get { return definedActivityCycles; }
            set { definedActivityCycles = value; ActivityCycleListChangedEvent?.Invoke(value); }
        }
        public static OperatorCostList DefinedOperatorCosts
        {
            get { return definedOperatorCosts; }
            set { definedOperatorCosts = value; OperatorCostListChangedEvent?.Invoke(value); }
        }
        /// <summary>
        /// The user-defined layout attributes; null until some are defined or loaded.
        /// </summary>
        public static AttributeList DefinedAttributes
        {
            get { return definedAttributes; }
            set { definedAttributes = value; DefinedAttributesChangedEvent?.Invoke(value); }
        }

        /// <summary>
        /// Tells the listeners that the rock properties changed.
        /// </summary>
        public static void TriggerRockPropertiesListChangedEvent()
        {
            RockProfileListChangedEvent?.Invoke(DefinedRockProperties);
        }
        /// <summary>
        /// The activities the user defined, held as one cycle.
        /// </summary>
        public static ActivityCycle UserDefinedActivities;
        public static bool UseOperatorCostsAsGlobalData;
        public static bool UseShiftScheduleAsGlobalData;
        public static bool UseRockPropertiesAsGlobalData;

        public GeneralSettings Settings = new GeneralSettings();
        public LayoutData Layout = new LayoutData();
        public VehicleList Vehicles = new VehicleList();
        public ResourcePoolDataList ResourcePools = new ResourcePoolDataList();
        public AreaAvailabilityList AreaAvailabilities = new AreaAvailabilityList();
        // Null while every defined face profile is active, as the face profile screen saves it.
        public FaceProfileList ActiveFaceProfiles;
        public OutputData Results;
        public string SimulationComments = "";
        [NonSerialized]
        public SyvoLia.WorkManagement.IWorkManager WorkManagerPlugin;

        [field: NonSerialized]
        public event UnitSystemDelegate AfterUnitSystemChangedEvent;
        [field: NonSerialized]
        public event CurrencyDelegate CurrencyChangedEvent;
        [field: NonSerialized]
        public event ShiftScheduleMode ShiftScheduleModeEvent;
        [field: NonSerialized]
        public event AvailabilityMode AvailabilityModeEvent;
        [field: NonSerialized]
        public event WorkTimeTypeDelegate WorkTimeTypeChangedEvent;
        [field: NonSerialized]
        public event ModelDataContentChangedDelegate VehiclesChangedEvent;
        [field: NonSerialized]
        public event ModelDataContentChangedDelegate GlobalSettingsChangedEvent;
        [field: NonSerialized]
        public event ResourcePoolListChangedDelegate ResourcePoolListChangedEvent;
        [field: NonSerialized]
        public event VehicleDelegate VehicleAddedEvent;
        [field: NonSerialized]
        public event VehicleDelegate VehicleRemovedEvent;
        [field: NonSerialized]
        public event VehicleChangedNameDelegate VehicleChangedNameEvent;

        public void TriggerAfterUnitChangedEvent() { AfterUnitSystemChangedEvent?.Invoke(); }
        public void TriggerCurrencyChangedEvent() { CurrencyChangedEvent?.Invoke(); }
        public void TriggerShiftScheduleModeEvent() { ShiftScheduleModeEvent?.Invoke(Settings.UseEasyShiftScheduling); }
        public void TriggerAvailabilityModeEvent() { AvailabilityModeEvent?.Invoke(Settings.UseEasyAvailability); }
        public void TriggerWorkTimeDistributionModeEvent() { WorkTimeTypeChangedEvent?.Invoke(Settings.WorkTimeDistributionType); }
        public void TriggerVehicleAddedEvent(MineVehicle veh) { VehicleAddedEvent?.Invoke(veh); }
        public void TriggerVehicleRemovedEvent(MineVehicle veh) { VehicleRemovedEvent?.Invoke(veh); }
        public void TriggerVehicleChangedNameEvent(MineVehicle veh, string newName) { VehicleChangedNameEvent?.Invoke(veh, newName); }

        /// <summary>
        /// Identity of this model.
        /// </summary>
        public Guid ModelID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// The model held in the bytes of a serialized ModelDataHolder; null, with the reason in error, when they hold none.
        /// </summary>
        public static ModelDataHolder ReadModelFromBinaryData(byte[] data, out string error)
        {
            error = "";
            try
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(data))
                {
                    ModelDataHolder model = (ModelDataHolder)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(ms);
                    if (model.Layout != null)
                        model.Layout.SetReferences(false);
                    return model;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                return null;
            }
        }
    }

    /// <summary>
    /// Names an activity type that a vehicle member applies to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class MineActivityTypeFilterAttribute : Attribute
    {
        public ActivityTypeEnum ActivityType;

        public MineActivityTypeFilterAttribute(ActivityTypeEnum activityType)
        {
            ActivityType = activityType;
        }
    }

    /// <summary>
    /// Marks a member as an optional feature, by name, shown in the user interface and/or saved.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MineOptionalFeatureAttribute : Attribute
    {
        public string Name;
        public bool Visible;
        public bool Saved;

        public MineOptionalFeatureAttribute(string name, bool visible, bool saved)
        {
            Name = name;
            Visible = visible;
            Saved = saved;
        }
    }
}
