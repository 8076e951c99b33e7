/*
 * Adds constructors to the entry for a user-defined activity: empty, by type id, by type id with
 * an allowed flag, or built from an ActivityInfo.
 */
using System;

namespace SyvoLia.Baseclasses
{
    public partial class ActivityInfoForUserActivity
    {
        public ActivityInfoForUserActivity()
        {
        }

        public ActivityInfoForUserActivity(Guid typeID)
        {
            TypeID = typeID;
        }

        public ActivityInfoForUserActivity(Guid typeID, bool allowed)
        {
            TypeID = typeID;
            Allowed = allowed;
        }

        /// <summary>
        /// The user-defined activity of an allowed-activity entry, with its first phase's times.
        /// </summary>
        public ActivityInfoForUserActivity(ActivityInfo info)
        {
            // Copies the type id and allowed flag; only the first phase's time list is kept, and a
            // null or empty list leaves ActivityTimes untouched.
            TypeID = info.TypeID;
            Allowed = info.Allowed;
            if (info.ActivityTimes != null && info.ActivityTimes.Count > 0)
                ActivityTimes = info.ActivityTimes[0];
        }
    }
}
