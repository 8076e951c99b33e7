using System;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// An activity cycle as a combo box item: shows the given text, or the cycle name.
    /// </summary>
    public class ActivityCycleInfo
    {
        public ActivityCycle Cycle;
        private string text;

        public ActivityCycleInfo(ActivityCycle cycle)
            : this(cycle, cycle.Name)
        {
        }

        public ActivityCycleInfo(ActivityCycle cycle, string text)
        {
            Cycle = cycle;
            this.text = text;
        }

        /// <summary>
        /// Guid.Empty for the item without a cycle.
        /// </summary>
        public Guid ActivityCycleGuid { get { return Cycle == null ? Guid.Empty : Cycle.GUID; } }

        public override string ToString()
        {
            return text;
        }
    }
}
