/*
 * Adds two shorter constructors that both pass on to the three-argument constructor.
 */
using System;

namespace SyvoLia.Baseclasses
{
    public partial class ActivityTypeInfo
    {
        /// <summary>
        /// Passes null as the activity name.
        /// </summary>
        public ActivityTypeInfo(ActivityTypeEnum type, Guid activityTypeID)
            : this(type, activityTypeID, null)
        {
        }

        /// <summary>
        /// Takes the type, type id and name from the activity.
        /// </summary>
        public ActivityTypeInfo(Activity activity)
            : this(activity.Type, activity.ActivityTypeID, activity.ActivityName)
        {
        }
    }
}
