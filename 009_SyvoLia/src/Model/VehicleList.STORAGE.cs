using System;

namespace SyvoLia.Baseclasses
{
    public partial class VehicleList
    {
        /// <summary>
        /// True when drill rigs, bolters, cable bolters and longhole rigs are made in their advanced variants.
        /// </summary>
        public static bool UseAdvancedVehicles;

        /// <summary>
        /// Availability, preventive maintenance and micro availability of the vehicles simulated.
        /// </summary>
        public bool AvailabilityEnabled = true, PMEnabled = true, MicroAvailabilityEnabled;
        /// <summary>
        /// True to collect the work time of the vehicles per location.
        /// </summary>
        public bool CollectLocationWorkStatistics;
        /// <summary>
        /// True to save the results of the vehicles with them.
        /// </summary>
        public bool SaveOutputData;
        /// <summary>
        /// Hours of a shift.
        /// </summary>
        public double HoursPerShift = 8;
        /// <summary>
        /// Shifts a week.
        /// </summary>
        public int ShiftsPerWeek = 15;

        /// <summary>
        /// The first vehicle of the given type id, null if there is none.
        /// </summary>
        public MineVehicle FindVehicleWithTypeGuid(Guid typeID)
        {
            foreach (MineVehicle veh in this)
                if (veh.TypeGUID == typeID)
                    return veh;
            return null;
        }
    }
}
