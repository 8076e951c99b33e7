using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class MultiFunctionalVehicle
    {
        /// <summary>
        /// The activities of the functions become the vehicle's allowed and possible activities.
        /// </summary>
        public void SetAllowedActivities(List<ActivityInfo> activities)
        {
            ActivityInfoList = new ActivityInfoList();
            ActivityInfoList.AddRange(activities);
            PossibleActivities = activities.ConvertAll(a => a.ActivityType).ToArray();
        }
    }
}
