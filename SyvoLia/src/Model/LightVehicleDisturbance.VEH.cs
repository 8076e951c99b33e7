using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A time-of-day window (seconds since midnight) on the valid weekdays in which light vehicles
    /// disturb traffic: on average every TimeBetweenDisturbancesInSeconds for TimePerDisturbance seconds.
    /// </summary>
    public partial class LightVehicleDisturbanceInfo
    {
        public Guid GUID;
        public double StartTime;
        public double EndTime = 24 * 3600;
        public double TimeBetweenDisturbancesInSeconds;
        public double TimePerDisturbance;
        /// <summary>
        /// Weekdays the window applies to; null or empty for every day.
        /// </summary>
        public WeekdaysList ValidDays;

        public LightVehicleDisturbanceInfo(Guid guid)
        {
            GUID = guid == Guid.Empty ? Guid.NewGuid() : guid;
        }

        public bool OccurAtDate(DateTime date)
        {
            return ValidDays == null || ValidDays.Count == 0 || ValidDays.Contains(date.DayOfWeek);
        }
    }

    /// <summary>
    /// A named set of light vehicle disturbance windows.
    /// </summary>
    public partial class LightVehicleDisturbanceConfiguration : List<LightVehicleDisturbanceInfo>
    {
        public Guid GUID;
        public string Name;

        public LightVehicleDisturbanceConfiguration(Guid guid, string name)
        {
            GUID = guid == Guid.Empty ? Guid.NewGuid() : guid;
            Name = name;
        }

        /// <summary>
        /// The name, as the configurations list shows it.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    [Serializable]
    public class WeekdaysList : List<DayOfWeek>
    {
        /// <summary>
        /// The days' abbreviated names in the current culture, as the Weekdays column's editor writes them ("Mon,Wed").
        /// </summary>
        public override string ToString()
        {
            return string.Join(",", ConvertAll(d => System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)d]));
        }
    }
}
