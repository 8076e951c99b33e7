using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class TransportEvent
    {
    }

    [Serializable]
    public class TransportEventList : List<TransportEvent>
    {
    }

    [Serializable]
    public class ShiftExceptions
    {
    }

    [Serializable]
    public class MaterialList
    {
    }

    [Serializable]
    public class CementInfo
    {
    }

    [Serializable]
    public class BoulderInfo
    {
    }

    [Serializable]
    public class AreaAvailabilityList
    {
    }

    [Serializable]
    public class ActivityPrecheckInfoList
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
    public class TimeStatistics
    {
    }

    [Serializable]
    public class SequenceList
    {
    }

    /// <summary>
    /// Rock lying at a location when the run starts.
    /// </summary>
    [Serializable]
    public class RockAtStartInfo
    {
        public long AmountAtStartInKilos;
        public RockProfile RockType;
    }

    [Serializable]
    public class PeriodicStatisticsForConsumables
    {
    }

    [Serializable]
    public class PeriodicStatisticsForConsumablesList : List<PeriodicStatisticsForConsumables>
    {
    }

    [Serializable]
    public class ActivitityModificationList
    {
    }

    [Serializable]
    public class ActiveFacesAtReportPeriodInfo
    {
    }

    [Serializable]
    public class AppointmentStatusList
    {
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
    public class LightVehicleDisturbanceInfo
    {
    }

    [Serializable]
    public class LightVehicleDisturbanceConfiguration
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
    public class ResourceInfoData : ResourceShiftData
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
    public class ResourcePoolData : ResourceShiftData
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

    public enum PeriodTypeEnum
    {
        Repeating,
        Flexible
    }

    /// <summary>
    /// A production or request plan: the rock types and amounts per period between its start and end date.
    /// </summary>
    [Serializable]
    public class ProductionPlanData
    {
        public enum ActionAtEndOfPlanEnum { NoAction, RequestMore, RepeatLastPeriod }
        public enum PructionCreationEnum { Normal, IDH, VLDH }

        public bool Enabled;
        public bool AlwaysRun = true;
        public bool ProduceEasyRockTypes = true;
        public bool ClearRequestAmountEachPeriod;
        public double ChansToCancelTurn;
        public bool[] WeekdaysToUse = new bool[] { true, true, true, true, true, true, true };
        public ExceptionInfoList DateExceptions;
        public List<ProductionPeriod> ProduceOnlyThesePeriods;
        public List<RockTypeInfo> RockTypesInProductionPlan;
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
            switch (IntervalLength)
            {
                case ReportLengthEnum.OneDay: return date.AddDays(1);
                case ReportLengthEnum.OneWeek: return date.AddDays(7);
                case ReportLengthEnum.ThreeMonth: return date.AddMonths(3);
                case ReportLengthEnum.OneYear: return date.AddYears(1);
                default: return date.AddMonths(1);
            }
        }
    }

    /// <summary>
    /// Time per time type for one statistics period.
    /// </summary>
    [Serializable]
    public class TimeStatisticsInfo
    {
        public enum TimeTypeEnum { Action }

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
    public class ScreenProperty
    {
        public bool Enable;
        public double OversizeAmountPercentage;
        public double AvailabilityDataAmount = 100;
    }

    public interface IShotcreteVehicle
    {
    }

    /// <summary>
    /// The global libraries that all models share.
    /// </summary>
    public class ModelDataHolder
    {
        public static List<ActivityPrecheckInfoList> DefinedActivityPrecheckInfos = new List<ActivityPrecheckInfoList>();
        public static FaceProfileList DefinedFaceProfiles = new FaceProfileList();
        public static RockProfileList DefinedRockProperties = new RockProfileList();
        public static ShiftList DefinedShiftSchedules = new ShiftList();
    }

    /// <summary>
    /// One backfill method of a recipient and its share of the amount to receive.
    /// </summary>
    [Serializable]
    public class BackfillMethodInfo
    {
        public BackfillMethodEnum Method;
        public double Percentage = 100;
        public bool AutoFill;

        public BackfillMethodInfo(BackfillMethodEnum method)
        {
            Method = method;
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
