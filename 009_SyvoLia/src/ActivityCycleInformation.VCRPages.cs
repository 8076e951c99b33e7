namespace SyvoLia.Baseclasses
{
    public partial class ActivityCycleInformation
    {
        /// <summary>
        /// Set when the user has edited the cycle information on a property page.
        /// </summary>
        public bool Dirty;

        public ActivityCycleInformation(ActivityCycle cycle)
        {
            Cycle = cycle;
        }
    }
}
