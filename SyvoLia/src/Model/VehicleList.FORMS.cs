using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class VehicleList
    {
        /// <summary>
        /// Sorts the vehicles with the given comparison.
        /// </summary>
        public void Sort(Comparison<MineVehicle> comparison)
        {
            Sort(Comparer<MineVehicle>.Create(comparison));
        }
    }
}
