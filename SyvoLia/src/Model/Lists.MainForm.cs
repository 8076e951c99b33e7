using System;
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

    public partial class MaterialList
    {
        /// <summary>
        /// The sum of the materials' costs per metre in the default currency.
        /// </summary>
        public double TotalCost
        {
            get
            {
                double total = 0;
                foreach (MaterialInfo material in this)
                    total += Convert.ToDouble(material.Cost.FindCost(null, true));
                return total;
            }
        }
    }
}
