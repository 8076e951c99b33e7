/*
 * Adds a Dirty flag and two constructors, one of which attaches a given cycle.
 */
namespace SyvoLia.Baseclasses
{
    public partial class ActivityCycleInformation
    {
        public bool Dirty;

        public ActivityCycleInformation() { }

        public ActivityCycleInformation(ActivityCycle cycle)
        {
            Cycle = cycle;
        }
    }
}
