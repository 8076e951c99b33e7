using System;

namespace SyvoLia.Baseclasses
{
    public partial class Activity
    {
        /// <summary>
        /// Gives the activity the type id; Guid.Empty marks a free (not user-defined) activity.
        /// </summary>
        public void AssignID(Guid id)
        {
            activityTypeID = id;
        }
    }

    public partial class ActivityCycle
    {
        /// <summary>
        /// Makes the cycle a new one, apart from the one it was copied from.
        /// </summary>
        public void GenerateNewGUID()
        {
            GUID = Guid.NewGuid();
        }

        /// <summary>
        /// A deep copy with the GUID, or a new GUID when it is empty.
        /// </summary>
        public ActivityCycle Clone(Guid guid)
        {
            ActivityCycle copy = (ActivityCycle)Cloner.Clone(this);
            copy.GUID = guid == Guid.Empty ? Guid.NewGuid() : guid;
            return copy;
        }
    }
}
