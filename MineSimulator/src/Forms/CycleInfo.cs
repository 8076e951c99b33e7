/*
 * Wraps an activity cycle so that its name is shown through ToString and through a Name property
 * whose setter renames the wrapped cycle.
 */
using System.Xml.Serialization;
using SyvoLia.Core;

namespace MineSimulator.Forms
{
    public class CycleInfo
    {
        public SyvoLia.Baseclasses.ActivityCycle Activities;

        /// <summary>
        /// Nothing checks for null, so a null list makes ToString and Name throw.
        /// </summary>
        public CycleInfo(SyvoLia.Baseclasses.ActivityCycle list)
        {
            this.Activities = list;
        }

        public override string ToString()
        {
            return Activities.Name;
        }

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
