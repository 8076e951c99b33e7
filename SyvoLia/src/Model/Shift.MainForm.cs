using System;

namespace SyvoLia.Baseclasses
{
    public partial class Shift
    {
        /// <summary>
        /// Off while the shift setup screen edits the shifts.
        /// </summary>
        public static bool EventEnabled = true;

        public Shift(int id, ShiftTypeEnum shiftType, Guid guid)
            : this(id, shiftType)
        {
            GUID = guid == Guid.Empty ? Guid.NewGuid() : guid;
        }

        public void SetGuid(Guid guid)
        {
            GUID = guid;
        }

        /// <summary>
        /// Adds the time after the day's last time.
        /// </summary>
        public void AddTime(int day, ShiftTimeInfo info)
        {
            SetTime(day, GetTimesDuringDay(day), info);
        }

        /// <summary>
        /// Blanks the time at the index of the day; Normalize drops it.
        /// </summary>
        public void DeleteTime(int day, int index)
        {
            ShiftTimeInfo info = GetTimeInfo(day, index);
            if (info != null)
            {
                info.ShiftTimeInSeconds = 0;
                info.TimeType = ShiftTimeTypeEnum.Blank;
            }
        }

        /// <summary>
        /// Drops the blanked times of each day; a new time becomes a start at an even index and a
        /// shift end at an odd one.
        /// </summary>
        public void Normalize()
        {
            for (int day = 0; day < 7; day++)
            {
                if (ShiftTimes[day] == null)
                    continue;
                ShiftTimes[day].RemoveAll(t => t.TimeType == ShiftTimeTypeEnum.Blank);
                for (int i = 0; i < ShiftTimes[day].Count; i++)
                    if (ShiftTimes[day][i].TimeType == ShiftTimeTypeEnum.Null)
                        ShiftTimes[day][i].TimeType = i % 2 == 0 ? ShiftTimeTypeEnum.Start : ShiftTimeTypeEnum.ShiftEnd;
            }
        }

        /// <summary>
        /// Seconds worked in a week: each start to its stop; a stop before its start is on the next day.
        /// </summary>
        public double TotalWorkTime
        {
            get
            {
                double total = 0;
                for (int day = 0; day < 7; day++)
                {
                    for (int i = 0; i + 1 < GetTimesDuringDay(day); i += 2)
                    {
                        double work = ShiftTimes[day][i + 1].ShiftTimeInSeconds - ShiftTimes[day][i].ShiftTimeInSeconds;
                        total += work < 0 ? work + 86400 : work;
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// A rolling schedule needs shifts to roll; otherwise every day needs start/stop pairs within
        /// the day in rising order (only the last stop may pass midnight).
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            if (ShiftType == ShiftTypeEnum.Rolling)
            {
                if (ShiftScheduleIDs == null || ShiftScheduleIDs.Count == 0)
                    error = string.Format("Shift schedule {0} doesn't contain any rolling shift schedules!\n", Name);
                return error == "";
            }
            for (int day = 0; day < 7; day++)
            {
                int count = GetTimesDuringDay(day);
                if (count % 2 == 1)
                    error += string.Format("Shift schedule {0}: day {1} has a start time without a stop time!\n", Name, day + 1);
                for (int i = 0; i < count; i++)
                {
                    double time = ShiftTimes[day][i].ShiftTimeInSeconds;
                    if (time < 0 || time > 86400 || (i > 0 && time < ShiftTimes[day][i - 1].ShiftTimeInSeconds && i != count - 1))
                        error += string.Format("Shift schedule {0}: time {1} of day {2} is out of order!\n", Name, i + 1, day + 1);
                }
            }
            return error == "";
        }
    }
}
