/*
 * Keeps ActivityInfo entries and answers lookups through one shared matching rule, used by Find
 * and IsActivityAllowed, while FindOrCreateActivity matches strictly instead.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The activities an object may perform, per category. Any and ALLActivities match every category,
    /// and an empty type id matches every id of the type.
    /// </summary>
    [Serializable]
    public class ActivityInfoList : List<ActivityInfo>
    {
        public ActivityInfo Find(ActivityCategoryEnum category, ActivityTypeEnum actType, Guid typeID)
        {
            // Returns the first match in list order, or null when none matches.
            return Find(a => Matches(a, category, actType, typeID));
        }

        private static bool Matches(ActivityInfo a, ActivityCategoryEnum category, ActivityTypeEnum actType, Guid typeID)
        {
            return a.ActivityType == actType && (typeID == Guid.Empty || a.TypeID == typeID) &&
                (category == ActivityCategoryEnum.Any || category == ActivityCategoryEnum.ALLActivities || a.ActivityCategory == category);
        }

        public ActivityInfo FindOrCreateActivity(ActivityCategoryEnum category, ActivityTypeEnum actType, Guid typeID, ObjectTypeEnum objectType)
        {
            // Unlike Matches, this compares category and TypeID exactly, so Any or an empty id
            // finds only an entry stored with that same value; otherwise a new entry is appended.
            ActivityInfo info = Find(a => a.ActivityCategory == category && a.ActivityType == actType && a.TypeID == typeID);
            if (info == null)
            {
                info = new ActivityInfo(category, actType, typeID, objectType);
                Add(info);
            }
            return info;
        }

        public bool IsActivityAllowed(ActivityCategoryEnum category, ActivityTypeEnum actType, Guid typeID)
        {
            // Entries with Allowed false are skipped, so a disallowed entry does not stop another
            // matching allowed entry from granting it.
            return Exists(a => a.Allowed && Matches(a, category, actType, typeID));
        }
    }
}
