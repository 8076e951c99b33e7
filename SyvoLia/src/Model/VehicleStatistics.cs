using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// One stretch of time a vehicle spent in one state, in seconds from the simulation start.
    /// </summary>
    [Serializable]
    public class VehicleStatisticStateInfo
    {
        public double StartTime;
        public double EndTime;
        public ObjectStateEnum Type;

        public VehicleStatisticStateInfo(double startTime, double endTime, ObjectStateEnum type)
        {
            StartTime = startTime;
            EndTime = endTime;
            Type = type;
        }

        public double Duration
        {
            get { return EndTime - StartTime; }
        }
    }

    [Serializable]
    public class VehicleStatisticStateInfoList : List<VehicleStatisticStateInfo>
    {
    }

    /// <summary>
    /// The work time per section or location that a vehicle collected in one report period.
    /// </summary>
    [Serializable]
    public class WorkAtLocationStatisticsForPeriod
    {
        public int Period;
        public WorkAtLocationList WorkAtLocationsStatistics;

        public WorkAtLocationStatisticsForPeriod(int period)
        {
            Period = period;
        }
    }

    [Serializable]
    public partial class WorkAtLocationStatisticsList : List<WorkAtLocationStatisticsForPeriod>
    {
    }

    /// <summary>
    /// A user-defined activity a vehicle may perform, with its own times.
    /// </summary>
    [Serializable]
    public partial class ActivityInfoForUserActivity
    {
        public Guid TypeID;
        public bool Allowed = true;
        public DistributionInfoList ActivityTimes;
        public Activity.ActivityTimeTypeEnum TimeType = Activity.ActivityTimeTypeEnum.LocationTime;
    }

    /// <summary>
    /// When a vehicle works autonomously and what a breakdown then costs extra.
    /// </summary>
    [Serializable]
    public class AutomationInfo
    {
        /// <summary>
        /// True when the vehicle may work autonomously.
        /// </summary>
        public bool Enable;
        /// <summary>
        /// Shift during which the vehicle works autonomously, Guid.Empty for always.
        /// </summary>
        public Guid ShiftID;
        /// <summary>
        /// Extra repair time drawn when the vehicle breaks in autonomous operation, null for none.
        /// </summary>
        public DistributionInfoList ExtraRepairTimeWhenBrokenInAutonomousOperation;
        /// <summary>
        /// Chance in percent that the extra repair time is added.
        /// </summary>
        public int ChanceForExtraRepairTime;
    }

    /// <summary>
    /// What a vehicle consumes and generates per work hour; summed per period it holds amounts.
    /// </summary>
    [Serializable]
    public class ConsumablesValues
    {
        public double DustGenerationPerWorkHour;
        public double ElectricityConsumptionPerWorkHour;
        public double FuelConsumptionPerWorkHour;
        public double HeatGenerationPerWorkHour;
        public double NoiseGenerationPerWorkHour;
        public double WaterConsumptionPerWorkHour;
        public double VentilationConsumptionPerWorkHour;

        public bool IsEmpty
        {
            get
            {
                return DustGenerationPerWorkHour == 0 && ElectricityConsumptionPerWorkHour == 0 && FuelConsumptionPerWorkHour == 0 &&
                    HeatGenerationPerWorkHour == 0 && NoiseGenerationPerWorkHour == 0 && WaterConsumptionPerWorkHour == 0 &&
                    VentilationConsumptionPerWorkHour == 0;
            }
        }
    }
}
