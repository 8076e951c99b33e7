using System;

namespace SyvoLia.Baseclasses
{
    public partial class WorkAtLocationStatisticsList
    {
        /// <summary>
        /// The time of the given work at the segment, summed over all periods.
        /// </summary>
        public double GetTotalTimeAtSegment(Guid segmentID, WorkAtLocationInfo.WorkTypeEnum workType)
        {
            double time = 0;
            foreach (WorkAtLocationStatisticsForPeriod period in this)
            {
                WorkAtLocationInfo work = period.WorkAtLocationsStatistics == null ? null : period.WorkAtLocationsStatistics.Find(segmentID, workType);
                if (work != null)
                    time += work.WorkTime;
            }
            return time;
        }
    }
}
