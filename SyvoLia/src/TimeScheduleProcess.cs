namespace SyvoLia.Baseclasses
{
    using System;
    using System.Collections.Generic;
    using Baseclasses;
    using SimCore;


    /// <summary>
    /// Process that walks a calendar schedule and signals its client through Callback at period
    /// start and end, at work turns and at cancelled turns.
    /// </summary>
    public class TimeScheduleProcess : CProcess
    {
        private TimeSchedule TheSchedule;

        public TimeScheduleProcess(TimeSchedule sched)
        {
            TheSchedule = sched;
        }

        public enum SignalType
        {
            PeriodStart = 0,
            PeriodEnd,
            PerformTask,
            CancelledTurn
        };
        /// <summary>
        /// Callback is invoked without a null check, so it must be set before the process starts.
        /// </summary>
        public delegate void TimeScheduleCallback(SignalType type);

        public TimeScheduleCallback Callback;

        private bool allowedToPerformTask = false;
        /// <summary>
        /// Indicates whether or not the preferences of the time schedule are complied with.
        /// </summary>
        public bool IsAccordingToSchedule
        {
            // Reports only the schedule state and ignores ForceAllowSearch.
            get { return allowedToPerformTask; }
        }

        public int ForceAllowSearch = 0;

        public bool AllowedToPerformTask
        {
            get
            {
                // Any positive ForceAllowSearch count overrides the schedule and permits work.
                if (ForceAllowSearch > 0)
                    return true;
                return allowedToPerformTask;
            }
        }
        /// <summary>
        /// Body of the client. Reaches the time schedule at the configured moments, and hands off control to
        /// the tasks assigned to the client.
        /// </summary>
        public override void Body()
        {
            // An empty schedule cancels at once; otherwise the loop below never exits on its own.
            if (TheSchedule.Periods.Count > 0)
            {
                DateTime now = Simulator.Instance.CurrentSimulationDate;
                TimeSchedulePeriod currentPeriod = null;
                TimeSchedulePeriod nextPeriod = null;

                while (true)
                {
                    // Check which period is active right now.
                    currentPeriod = null;
                    for (int i = 0; i < TheSchedule.Periods.Count; i++)
                    {
                        // The first active period in list order wins when periods overlap.
                        if (((TimeSchedulePeriod)TheSchedule.Periods[i]).IsActive(now))
                        {
                            currentPeriod = (TimeSchedulePeriod)TheSchedule.Periods[i];
                            break;
                        }
                    }

                    // IF CurrentPeriod == null, no period is active, so search for the period that starts the soonest.
                    if (currentPeriod == null)
                    {
                        double nearestPeriod = 0;
                        nextPeriod = null;
                        for (int i = 0; i < TheSchedule.Periods.Count; i++)
                        {
                            currentPeriod = (TimeSchedulePeriod)TheSchedule.Periods[i];
                            // Only month and day of the start are used, so periods repeat every
                            // year. A start already passed this year is moved to next year.
                            DateTime nextPeriodStart = new DateTime(now.Year, currentPeriod.StartDate.Month, Math.Min(currentPeriod.StartDate.Day, DateTime.DaysInMonth(now.Year, currentPeriod.StartDate.Month)));
                            if (nextPeriodStart < now)
                            {
                                nextPeriodStart=nextPeriodStart.AddMonths(12);
                            }
                            if (nextPeriod != null)
                            {
                                if(nearestPeriod > (nextPeriodStart - now).TotalDays)
                                {
                                    nearestPeriod = (nextPeriodStart-now).TotalDays;
                                    nextPeriod = currentPeriod;
                                }
                            }
                            else
                            {
                                nearestPeriod = (nextPeriodStart - now).TotalDays;
                                nextPeriod = currentPeriod;
                            }
                        }
                        currentPeriod = nextPeriod;
                        // Converts days to seconds. Example: 1.5 days gives 129600 seconds.
                        Hold(nearestPeriod * 3600 * 24);
                        // Advances now to midnight of the next start computed above.
                        now = now.AddDays(nearestPeriod);
                    }

                    // The end date is rewritten in place to the current year, or the next one if
                    // it has already passed, which changes the shared period object.
                    currentPeriod.EndDate = new DateTime(now.Year, currentPeriod.EndDate.Month, Math.Min(currentPeriod.EndDate.Day, DateTime.DaysInMonth(now.Year, currentPeriod.EndDate.Month)));
                    if (currentPeriod.EndDate < now)
                    {
                        currentPeriod.EndDate = currentPeriod.EndDate.AddMonths(12);
                    }

                    Callback(SignalType.PeriodStart);
                    switch (TheSchedule.Method)
                    {
                        case 1:		// Method 1
                            Method1(currentPeriod, ref now);
                            break;
                        case 2:		// Method 2
                            if (!TheSchedule.UseDataPerPeriod)
                            {
                                // Without per-period data, every period uses the interval data of
                                // the first period.
                                Method2(currentPeriod, new List<double[]>(((TimeSchedulePeriod)TheSchedule.Periods[0]).Method2IntervalData), ref now);
                            }
                            else
                            {
                                Method2(currentPeriod, null, ref now);
                            }
                            break;
                        case 3:		// Method 3
                            // Become active immediatiatly and remain active until the period ends.
                            allowedToPerformTask = true;
                            // Method 3 keeps work allowed for the whole remaining period, the end
                            // date counting as a whole day.
                            double timeTillEnd = (currentPeriod.EndDate.AddDays(1) - now).TotalSeconds;
                            Hold(timeTillEnd);
                            now = currentPeriod.EndDate.AddDays(1);
                            allowedToPerformTask = false;
                            break;

                    }
                    Callback(SignalType.PeriodEnd);
                }
            }

            Cancel();
        }

        /// <summary>
        /// Method 1 in time scheduling.
        /// </summary>
        /// <param name="currentPeriod"></param>
        /// <param name="now"></param>
        private void Method1(TimeSchedulePeriod currentPeriod, ref DateTime now)
        {
            int current = 0;

            List<AllowedTimeStruct> times;
            double timeDuration = 0;
            bool yielded = true;
            bool performTask = true;

            times = new List<AllowedTimeStruct>(currentPeriod.GetAllTimes());

            for (current = 0; current < times.Count; current++)
            {
                // Finds the first allowed time at or after now: a later weekday, or the same
                // weekday at a later or equal time of day.
                if (now.DayOfWeek < times[current].Day
                 || (now.DayOfWeek == times[current].Day && now.TimeOfDay.TotalSeconds <= times[current].TimeInDay * 3600)) break;
            }

            // Skips the entire period when the next allowed day is not part of it.
            if (!currentPeriod.AlwaysRun && current < times.Count && !currentPeriod.ContainsDay(times[current].Day))
            {
                DateTime nextSchedule = new DateTime(now.Year, currentPeriod.EndDate.Month, Math.Min(currentPeriod.EndDate.Day, DateTime.DaysInMonth(now.Year, currentPeriod.EndDate.Month)));
                if (nextSchedule < now) nextSchedule = nextSchedule.AddMonths(12);
                timeDuration = (nextSchedule - now).TotalSeconds;
                Hold(timeDuration);
                now = now.AddSeconds(timeDuration);
                return;
            }

            while (performTask && times.Count > 0)
            {
                if (current >= times.Count)
                {
                    current = 0;
                    // Wraps to the first entry of the next week by adding 604800 seconds, which is
                    // 7 days. TimeInDay is multiplied by 3600, treating it as hours, as in the
                    // search above.
                    timeDuration = ((int)times[0].Day - (int)now.DayOfWeek) * 86400 + 604800 + (times[0].TimeInDay * 3600 - now.TimeOfDay.TotalSeconds);
                }
                else
                {
                    timeDuration = ((int)times[current].Day - (int)now.DayOfWeek) * 86400 + (times[current].TimeInDay * 3600 - now.TimeOfDay.TotalSeconds);
                }

                // The period end date counts as a whole day, so the limit is the end date plus one
                // day.
                if (!currentPeriod.AlwaysRun && now.AddSeconds(timeDuration) > currentPeriod.EndDate.AddDays(1))
                {
                    timeDuration = (currentPeriod.EndDate - now).TotalSeconds;
                    timeDuration += (86400);
                    Hold(timeDuration);
                    now = currentPeriod.EndDate.AddDays(1);
                    performTask = false;
                }
                else if (timeDuration != 0)
                {
                    Hold(timeDuration);
                    now = now.AddSeconds(timeDuration);
                }

                if (performTask && (currentPeriod.AlwaysRun || (now <= currentPeriod.EndDate.AddDays(1))))
                {
                    // Now that we've arrived at the work time, see whether or not to yield a 
                    // task.
                    if (TheSchedule.ChansToCancelTurn > 0)
                    {
                        // A turn is cancelled with probability ChansToCancelTurn. Example: 0.2
                        // cancels about one turn in five.
                        double rnd = DistributionStatus.Distribution.Uniform(0, 1);
                        if (rnd <= TheSchedule.ChansToCancelTurn)
                            yielded = false;
                        else
                            yielded = true;
                    }
                    if (yielded)
                    {
                        allowedToPerformTask = true;
                        Callback(SignalType.PerformTask);
                        // A zero hold lets other processes act while work is allowed, before the
                        // flag is cleared.
                        Hold(0);
                        allowedToPerformTask = false;
                    }
                    else Callback(SignalType.CancelledTurn);
                    // Moves to the next allowed time. Once past the last entry the wrap branch
                    // runs.
                    current++;
                }
                else performTask = false;
            }
            // If there's no period covered, it's time to wait.
            if (times.Count == 0)
            {
                // With no allowed times, the process waits until the day after the period ends.
                timeDuration = (currentPeriod.EndDate - now).TotalSeconds;
                timeDuration += 86400;
                Hold(timeDuration);
                now = currentPeriod.EndDate.AddDays(1);
            }
        }

        /// <summary>
        /// Method 2 in time scheduling.
        /// </summary>
        /// <param name="currentPeriod"></param>
        /// <param name="now"></param>
        private void Method2(TimeSchedulePeriod currentPeriod, List<double[]> intervalData, ref DateTime now)
        {
            bool yielded = true;
            bool performTask = true;

            // Each row is read as [first delay, then min, mode, max for a triangular draw], in
            // seconds.
            List<double[]> data = intervalData;
            if (data == null)
                data = new List<double[]>(currentPeriod.Method2IntervalData);
            double[] planned = new double[data.Count];
            double[] currPeriod = new double[data.Count];
            // The first turn is timed by the smallest initial delay among the rows.
            double delayThisPeriod = double.MaxValue;
            int curr = 0;
            double delayed = 0.0d;

            // Compute the actual Work Delays for every data object.
            for (int c = 0; c < planned.Length; c++)
            {
                if (data[c][0] < delayThisPeriod)
                {
                    delayThisPeriod = data[c][0];
                    curr = c;
                }
                planned[c] = data[c][0];
            }


            // This check uses the end date without the extra day, unlike the checks inside the
            // loop.
            if (!currentPeriod.AlwaysRun && now.AddSeconds(delayThisPeriod) > currentPeriod.EndDate)
            {
                delayThisPeriod = (currentPeriod.EndDate - now).TotalSeconds;
                delayThisPeriod += (86400);
                Hold(delayThisPeriod);
                now = currentPeriod.EndDate.AddDays(1);
                return;
            }
            else if (delayThisPeriod > 0)
            {
                Hold(delayThisPeriod);
                now = now.AddSeconds(delayThisPeriod);
            }

            // delayed holds the total time elapsed in this period and is used to turn planned
            // absolute times into holds.
            delayed += delayThisPeriod;

            // do work
            while (performTask)
            {
                // Now that we've arrived at the work time, see whether or not to yield a 
                // task.
                if (TheSchedule.ChansToCancelTurn > 0)
                {
                    // Use random generator for heuristic cancelling of a turn.
                    double rnd = DistributionStatus.Distribution.Uniform(0, 1);
                    if (rnd <= TheSchedule.ChansToCancelTurn)
                        yielded = false;
                    else
                        yielded = true;
                }

                if (yielded)
                {
                    allowedToPerformTask = true;
                    Callback(SignalType.PerformTask);
                    Hold(0);
                    allowedToPerformTask = false;
                }
                else Callback(SignalType.CancelledTurn);

                // Initiate new value
                delayThisPeriod = DistributionStatus.Distribution.Triangular(data[curr][1], data[curr][2], data[curr][3]); ;
                // The mode is subtracted here and added back below, so the draw counts as a
                // deviation from the mode.
                delayThisPeriod -= data[curr][2];


                // Compute the actual Work Delays for every data object.
                planned[curr] = (-currPeriod[curr]) + delayThisPeriod + data[curr][2] + delayed;
                currPeriod[curr] = delayThisPeriod;

                delayThisPeriod = double.MaxValue;
                curr = 0;
                // The row due soonest comes next; ties go to the lowest index.
                for (int c = 0; c < planned.Length; c++)
                {
                    if (planned[c] < delayThisPeriod)
                    {
                        delayThisPeriod = planned[c];
                        curr = c;
                    }
                }

                if (!currentPeriod.AlwaysRun && now.AddSeconds(delayThisPeriod - delayed) > currentPeriod.EndDate.AddDays(1))
                {
                    delayThisPeriod = (currentPeriod.EndDate - now).TotalSeconds;
                    delayThisPeriod += (86400);
                    Hold(delayThisPeriod);
                    now = currentPeriod.EndDate.AddDays(1);
                    performTask = false;
                }
                else if (delayThisPeriod != 0)
                {
                    // Only the part not yet elapsed is held. Example: due at 7200 with 3600
                    // elapsed gives a 3600-second hold.
                    delayThisPeriod -= delayed;
                    Hold(delayThisPeriod);
                    now = now.AddSeconds(delayThisPeriod);
                    delayed += delayThisPeriod;
                }
            }
        }

        /// <summary>
        /// Returns all the time schedule periods.
        /// </summary>
        public List<TimeSchedulePeriod> GetAllPeriods()
        {
            return new List<TimeSchedulePeriod>(TheSchedule.Periods.ToArray(typeof(TimeSchedulePeriod)) as TimeSchedulePeriod[]);
        }
        /// <summary>
        /// Adds a new period to the time schedule.
        /// </summary>
        public void Add(TimeSchedulePeriod period)
        {
            // Null periods are ignored.
            if (period != null)
                TheSchedule.Periods.Add(period);
        }
        /// <summary>
        /// Removes the period that is stored at the given position from the schedule.
        /// </summary>
        /// <param name="index">The index from which to remove the period.</param>
        public void RemoveAt(int index)
        {
            // Changes the shared schedule list; periods are searched again only on the next pass
            // of the body loop.
            TheSchedule.Periods.RemoveAt(index);
        }
    }
}
