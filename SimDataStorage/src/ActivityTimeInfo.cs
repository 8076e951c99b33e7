using System;
using System.Collections.Generic;

namespace SimDataStorage
{
    /// <summary>
    /// Time (or count) summed for one activity type in one mine area, in total and per report period.
    /// </summary>
    public class ActivityTimeInfo
    {
        public int ActivityType;
        public Guid ActivityTypeID;
        public int Area;
        public string ActivityName;
        public double TotalTime;
        /// <summary>
        /// One value per report period.
        /// </summary>
        public List<double> ValueDataList = new List<double>();

        public ActivityTimeInfo(int activityType, Guid activityTypeID, int area)
        {
            ActivityType = activityType;
            ActivityTypeID = activityTypeID;
            Area = area;
        }

        public ActivityTimeInfo(int activityType, Guid activityTypeID, int area, int periods)
            : this(activityType, activityTypeID, area)
        {
            ExtendTimeList(periods);
        }

        /// <summary>
        /// Adds zero values until the list holds the given number of periods.
        /// </summary>
        public void ExtendTimeList(int periods)
        {
            while (ValueDataList.Count < periods)
                ValueDataList.Add(0);
        }
    }
}
