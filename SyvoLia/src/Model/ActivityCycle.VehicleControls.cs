using System;

namespace SyvoLia.Baseclasses
{
    public partial class ActivityCycle
    {
        /// <summary>
        /// Position of the activity with the type id, or of the first of the type when the id is
        /// empty; -1 if none.
        /// </summary>
        public int IndexOf(ActivityTypeEnum type, Guid activityTypeID)
        {
            for (int i = 0; i < Activities.Count; i++)
            {
                Activity act = (Activity)Activities[i];
                if (activityTypeID != Guid.Empty ? act.ActivityTypeID == activityTypeID : act.Type == type)
                    return i;
            }
            return -1;
        }
    }
}
