using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class ActivityCycleList
    {
        /// <summary>
        /// The cycles of the given list type.
        /// </summary>
        public List<ActivityCycle> FindCycles(ActivityCycle.ActivityListTypeEnum type)
        {
            return FindAll(c => c.ActivityListType == type);
        }
    }
}
