using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Property pages a vehicle type offers beyond the common ones.
    /// </summary>
    [Flags]
    public enum SupportedFeaturesEnum
    {
        None = 0,
        Autonomous = 1,
        RepairInWorkLocation = 2,
        ProductionTimechart = 4
    }

    public partial class MineVehicle
    {
        public SupportedFeaturesEnum SupportedFeatures = SupportedFeaturesEnum.Autonomous | SupportedFeaturesEnum.RepairInWorkLocation | SupportedFeaturesEnum.ProductionTimechart;
        /// <summary>
        /// The production activities the vehicle type can do, null if none.
        /// </summary>
        public ActivityTypeEnum[] PossibleProductionActivities;

        /// <summary>
        /// Adds the user-defined activity unless the vehicle has one with its type id.
        /// </summary>
        public void AddAllowedActivity(ActivityInfoForUserActivity activity)
        {
            if (UserDefinedActivities == null)
            {
                UserDefinedActivities = new List<ActivityInfoForUserActivity>();
            }
            if (!UserDefinedActivities.Exists(a => a.TypeID == activity.TypeID))
            {
                UserDefinedActivities.Add(activity);
            }
        }

        /// <summary>
        /// The times of an activity for the vehicle pages: a function's times on a multi-functional
        /// vehicle, a user-defined activity's times, a development activity's times in the fields
        /// its process draws them from (<see cref="DevelopmentActivityTimes"/>, created when
        /// missing), else the production activity's entry in <see cref="ActivityInfoList"/>
        /// (created with one time list per phase when missing).
        /// Null for a user-defined activity the vehicle does not have.
        /// </summary>
        public ActivityTypeInfoForPresentation GetActivityTimes(ActivityCategoryEnum category, ActivityTypeEnum type, Guid typeID)
        {
            MultiFunctionalVehicle mfv = this as MultiFunctionalVehicle;
            FunctionInfo function = mfv == null ? null : mfv.Functions.GetFunction(type, typeID);
            if (function != null)
            {
                ActivityTypeInfoForPresentation fi = new ActivityTypeInfoForPresentation(category, type, typeID, function.ActivityTimes);
                fi.Function = function;
                return fi;
            }
            if (type == ActivityTypeEnum.User)
            {
                ActivityInfoForUserActivity ua = UserDefinedActivities == null ? null : UserDefinedActivities.Find(a => a.TypeID == typeID);
                if (ua == null)
                {
                    return null;
                }
                if (ua.ActivityTimes == null)
                {
                    ua.ActivityTimes = new DistributionInfoList(false);
                }
                return new ActivityTypeInfoForPresentation(category, type, typeID, new DistributionInfoList[] { ua.ActivityTimes });
            }
            if (category != ActivityCategoryEnum.Production)
            {
                bool sequenced, useFaceProfiles;
                int phases = Activity.SubFunctionInfo(type, out sequenced, out useFaceProfiles);
                List<DistributionInfoList> times = new List<DistributionInfoList>();
                for (int i = 0; i < phases; i++)
                {
                    // Phases drawn from one field show it once.
                    DistributionInfoList phaseTimes = DevelopmentActivityTimes(type, i, null) ?? DevelopmentActivityTimes(type, i, new DistributionInfoList(useFaceProfiles));
                    if (times.Contains(phaseTimes))
                    {
                        break;
                    }
                    times.Add(phaseTimes);
                }
                ActivityTypeInfoForPresentation di = new ActivityTypeInfoForPresentation(category, type, typeID, times);
                di.Vehicle = this;
                return di;
            }
            if (ActivityInfoList == null)
            {
                ActivityInfoList = new ActivityInfoList();
            }
            ActivityInfo info = ActivityInfoList.Find(ActivityCategoryEnum.Any, type, typeID) ??
                ActivityInfoList.FindOrCreateActivity(category, type, typeID, ObjectTypeEnum.Vehicle);
            if (info.ActivityTimes == null)
            {
                bool sequenced, useFaceProfiles;
                int phases = Activity.SubFunctionInfo(type, out sequenced, out useFaceProfiles);
                info.ActivityTimes = new List<DistributionInfoList>();
                for (int i = 0; i < phases; i++)
                {
                    info.ActivityTimes.Add(new DistributionInfoList(useFaceProfiles));
                }
            }
            return new ActivityTypeInfoForPresentation(category, type, typeID, info.ActivityTimes);
        }

        /// <summary>
        /// The field the vehicle's process draws the times of a phase (0 the first) of a development
        /// activity from: <see cref="ActivityTimes"/> unless the vehicle type keeps the activity in
        /// a field of its own. Given times are first put into that field.
        /// </summary>
        internal virtual DistributionInfoList DevelopmentActivityTimes(ActivityTypeEnum type, int phase, DistributionInfoList times)
        {
            return times == null ? ActivityTimes : (ActivityTimes = times);
        }

        /// <summary>
        /// What the stored times (seconds) are divided by when shown: they are shown in minutes.
        /// </summary>
        public double GetFactorForPrintingActivityTimes(GeneralSettings settings, ActivityTypeEnum type, Guid typeID)
        {
            return 60;
        }

        /// <summary>
        /// Phases done at the same time (not one after the other) share one grid.
        /// </summary>
        public bool ShallPrintInSameGrid(ActivityTypeEnum type)
        {
            bool sequenced, useFaceProfiles;
            Activity.SubFunctionInfo(type, out sequenced, out useFaceProfiles);
            return !sequenced;
        }

        /// <summary>
        /// ActivityTimeTitle: one title per time list of the activity (its phase names where it has
        /// them). ActivityTimeGroupTitle: one title for the grid of the phase (1 the first).
        /// </summary>
        public List<string> GetGuiCaptions(GuiStringTypeEnum type, ActivityTypeInfoForPresentation actInfo, int phase)
        {
            string[] names = Activity.GetSubFunctionNames(actInfo.ActivityType);
            string name = string.IsNullOrEmpty(actInfo.ActivityName) ? actInfo.ActivityType.ToString() : actInfo.ActivityName;
            List<string> captions = new List<string>();
            if (type == GuiStringTypeEnum.ActivityTimeGroupTitle)
            {
                captions.Add(names != null && phase >= 1 && phase <= names.Length ? names[phase - 1] : name);
            }
            else
            {
                for (int i = 0; i < actInfo.ActivityTimes.Count; i++)
                {
                    captions.Add(names != null && i < names.Length ? names[i] : name);
                }
            }
            return captions;
        }
    }
}
