/*
 * Wraps an ActivityCycle for display, with ToString and Name both reading the wrapped cycle's Name
 * directly.
 */
using SyvoLia.Baseclasses;

namespace MineSimulator
{
    public class CycleInfo
    {
        public ActivityCycle Activities;
        public CycleInfo(ActivityCycle list)
        {
            this.Activities = list;
        }
        public override string ToString()
        {
            return this.Activities.Name;
        }
        /// <summary>
        /// The setter writes through to Activities, so ToString reflects the new name at once.
        /// </summary>
        public string Name
        {
            get 
            {
                return Activities.Name;
            }
            set
            {
                Activities.Name = value;
            }
        }
    }
}
