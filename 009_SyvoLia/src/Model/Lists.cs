using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ReceiveConfiguration
    {
    }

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

    [Serializable]
    public class VehicleStartSettings
    {
    }

    [Serializable]
    public class TimeStatistics
    {
    }

    [Serializable]
    public class SequenceList
    {
    }

    [Serializable]
    public class RockAtStartInfo
    {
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

    [Serializable]
    public class BlastOverrideSettings
    {
    }

    [Serializable]
    public class LightVehicleDisturbanceInfo
    {
    }

    [Serializable]
    public class LightVehicleDisturbanceConfiguration
    {
    }

    [Serializable]
    public class AvailabilityData
    {
    }

    [Serializable]
    public class GeneralAvailabilityData
    {
    }

    [Serializable]
    public class ResourceInfoData
    {
    }

    [Serializable]
    public class ResourcePoolData
    {
    }

    [Serializable]
    public class ResourcePoolDataList : List<ResourcePoolData>
    {
    }

    [Serializable]
    public class ProductionPlanData
    {
    }

    public interface IShotcreteVehicle
    {
    }

    public class ModelDataHolder
    {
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
