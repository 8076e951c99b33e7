using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class ResourceInfoData
    {
        /// <summary>
        /// Allows the resource the activity; the list stays without repeats.
        /// </summary>
        public void AddPossibleActivity(ActivityTypeEnum type, Guid activityTypeID)
        {
            if (PossibleActivities == null)
                PossibleActivities = new List<ActivityTypeInfo>();
            if (!PossibleActivities.Exists(a => a.ActivityType == type && a.ActivityTypeID == activityTypeID))
                PossibleActivities.Add(new ActivityTypeInfo(type, activityTypeID, null));
        }

        public void RemovePossibleAct(ActivityTypeEnum type, Guid activityTypeID)
        {
            if (PossibleActivities != null)
                PossibleActivities.RemoveAll(a => a.ActivityType == type && a.ActivityTypeID == activityTypeID);
        }

        /// <summary>
        /// Drops the shift schedule when the list no longer holds it.
        /// </summary>
        public void CheckShiftSchedule(ShiftList list)
        {
            if (ShiftGuid != Guid.Empty && (list == null || list.FindShift(ShiftGuid) == null))
                ShiftGuid = Guid.Empty;
        }
    }

    public partial class ResourcePoolData
    {
        /// <summary>
        /// Cost per hour of a resource when the easy shifts are used.
        /// </summary>
        public int EasyCost;
        public Guid OperatorCostGuid = Guid.Empty;

        public int Count
        {
            get { return Resources.Count; }
        }

        public ResourceInfoData this[int index]
        {
            get { return Resources[index]; }
        }

        public void RemoveResource(ResourceInfoData resource)
        {
            Resources.Remove(resource);
        }
    }
}
