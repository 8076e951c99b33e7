using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// An activity cycle as an entry of a list or combo box, shown by its text.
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
        /// Guid.Empty for the entry without a cycle.
        /// </summary>
        public System.Guid ActivityCycleGuid { get { return Cycle == null ? System.Guid.Empty : Cycle.GUID; } }

        public override string ToString()
        {
            return text;
        }
    }
}
