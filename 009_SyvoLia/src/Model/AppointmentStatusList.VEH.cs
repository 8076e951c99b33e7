using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Planned periods ([start, end]) in start order.
    /// </summary>
    public partial class AppointmentStatusList : List<DateTime[]>
    {
        /// <summary>
        /// The periods in the given kind; those ended by the start date are left out.
        /// </summary>
        public AppointmentStatusList(IEnumerable<DateTime[]> plannedPeriods, DateTime startDate, DateTimeKind kind)
        {
            foreach (DateTime[] p in plannedPeriods)
                if (p != null && p.Length > 1 && p[1] > startDate)
                    Add(new DateTime[] { DateTime.SpecifyKind(p[0], kind), DateTime.SpecifyKind(p[1], kind) });
            Sort((a, b) => a[0].CompareTo(b[0]));
        }

        /// <summary>
        /// The first period that has not ended at now, or null.
        /// </summary>
        public DateTime[] GetNextAppointmentTime(DateTime now)
        {
            return Find(p => p[1] > now);
        }
    }
}
