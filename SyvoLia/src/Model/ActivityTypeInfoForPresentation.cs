using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Which caption <see cref="MineVehicle.GetGuiCaptions"/> gives.
    /// </summary>
    public enum GuiStringTypeEnum
    {
        ActivityTimeTitle,
        ActivityTimeGroupTitle
    }

    /// <summary>
    /// The times of one activity of a vehicle as the vehicle pages show them. ActivityTimes and
    /// Function are the vehicle's own objects, so an edit goes straight to the vehicle.
    /// </summary>
    public class ActivityTypeInfoForPresentation
    {
        public ActivityCategoryEnum ActivityCategory;
        public ActivityTypeEnum ActivityType;
        public Guid ActivityTypeID;
        public string ActivityName;
        public ValueBasisEnum ValueBasis;
        /// <summary>
        /// The function of a multi-functional vehicle that performs the activity, null if none.
        /// </summary>
        public FunctionInfo Function;
        /// <summary>
        /// One time list per activity phase; the vehicle's own list or array.
        /// </summary>
        public IList<DistributionInfoList> ActivityTimes;
        /// <summary>
        /// The vehicle whose fields hold the times of a development activity, which a time list
        /// put into <see cref="ActivityTimes"/> is handed on to; null for the other activities.
        /// </summary>
        public MineVehicle Vehicle;
        /// <summary>
        /// Free for the page that shows the activity.
        /// </summary>
        public object UserData;

        public ActivityTypeInfoForPresentation(ActivityCategoryEnum category, ActivityTypeEnum type, Guid typeID, IList<DistributionInfoList> times)
        {
            ActivityCategory = category;
            ActivityType = type;
            ActivityTypeID = typeID;
            ActivityTimes = times;
            ValueBasis = times.Count > 0 && times[0] != null ? times[0].ValueBasis : ValueBasisEnum.Static;
        }

        /// <summary>
        /// Copies the times (as copies) and the function settings of this activity to the same
        /// activity of another vehicle.
        /// </summary>
        public void CopyProperties(ActivityTypeInfoForPresentation dest)
        {
            for (int i = 0; i < ActivityTimes.Count && i < dest.ActivityTimes.Count; i++)
            {
                dest.ActivityTimes[i] = (DistributionInfoList)Cloner.Clone(ActivityTimes[i]);
                if (dest.Vehicle != null)
                {
                    dest.Vehicle.DevelopmentActivityTimes(dest.ActivityType, i, dest.ActivityTimes[i]);
                }
            }
            dest.ValueBasis = ValueBasis;
            if (Function != null && dest.Function != null)
            {
                dest.Function.MobilizationTimes = (int[])Function.MobilizationTimes.Clone();
                dest.Function.ActivityTimeType = Function.ActivityTimeType;
                if (Function is FunctionInfoDrilling && dest.Function is FunctionInfoDrilling)
                {
                    ((FunctionInfoDrilling)dest.Function).DrillLength = ((FunctionInfoDrilling)Function).DrillLength;
                }
            }
        }
    }
}
