using System;

namespace SyvoLia.Baseclasses
{
    public partial class LightVehicleDisturbanceConfiguration
    {
        /// <summary>
        /// Checks the name and every window: a day time span with start before end, a time between
        /// disturbances above 0 and a duration of 0 or more. Error holds one line per fault.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            if (string.IsNullOrEmpty(Name))
                error += "A light vehicle disturbance configuration has no name!\n";
            foreach (LightVehicleDisturbanceInfo info in this)
            {
                if (info.StartTime < 0 || info.EndTime > 24 * 3600 || info.StartTime >= info.EndTime)
                    error += string.Format("{0}: the start time must be before the end time, within the day!\n", Name);
                if (info.TimeBetweenDisturbancesInSeconds <= 0)
                    error += string.Format("{0}: the time between disturbances must be above 0!\n", Name);
                if (info.TimePerDisturbance < 0)
                    error += string.Format("{0}: the disturbance time cannot be negative!\n", Name);
            }
            return error == "";
        }
    }
}
