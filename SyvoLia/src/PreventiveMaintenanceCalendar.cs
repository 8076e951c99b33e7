/*
 * Runs a simulation process that triggers calendar preventive maintenance on weekly slots. A slot
 * is StartDay at StartTime hours, repeating every PeriodLength weeks and optionally aligned to
 * StartWeek. Each calendar-type PM keeps a next date in NextPMDate; Init sets these from the
 * construction date and StartPM recomputes them later. Body holds until the nearest date, moves
 * CurrentDate on by the same seconds, reports the PM through PMCallback and pushes its date one
 * period on. Halt stops reporting and sends the process into PMwait. StartPM adds the parked time
 * to CurrentDate, refreshes stale dates and orders the wait list.
 */
using System;
using System.Collections.Generic;

using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses {
    public class PreventiveMaintenanceCalendar : SimCore.CProcess {

        private List<PreventiveMaintenanceBase> PMDataList;
        private PreventiveMaintenanceScheduleProcess.PMCallbackDelegate PMCallback;

        private bool RestartFlag;
        /// <summary>
        /// Next due date per PM position, four slots; DateTime.MinValue marks a position that has
        /// not been scheduled yet.
        /// </summary>
        private DateTime[] NextPMDate = new DateTime[4];
        /// <summary>
        /// Calendar date matching the process's simulated time; every due time is measured from it.
        /// </summary>
        private DateTime CurrentDate;

        private SimCore.COrderList PMwait = new SimCore.COrderList();

        /// <summary>
        /// While set, Body neither holds nor reports; it parks in PMwait.
        /// </summary>
        private bool HaltPM;
        /// <summary>
        /// Scheduler time at which the process parked in PMwait, or -1 when it is not parked.
        /// </summary>
        private double WaitStart = -1;

        public PreventiveMaintenanceCalendar(List<PreventiveMaintenanceBase> PMs, PreventiveMaintenanceScheduleProcess.PMCallbackDelegate callback, DateTime currentdate) {
            PMDataList = PMs;
            PMCallback = callback;

            CurrentDate = currentdate;

            for (int i = 0; i < NextPMDate.Length; i++) {
                NextPMDate[i] = DateTime.MinValue;
            }
            Init(PMs);
        }

        public override void Body() {

            int PMIndex = -1;
            double timeToWait = 0.0;

            while (true) {
                RestartFlag = false;

                // PMIndex carries the last reported PM, so the search resumes just after it.
                timeToWait = GetTimeUntilNextPM(ref PMIndex);
                // A halted process, or one with no calendar PM, goes to the parking branch below.
                if (!HaltPM && timeToWait != double.MaxValue) {
                    Hold(timeToWait);
                    // CurrentDate advances by simulated time held here, and by the time parked in
                    // PMwait in StartPM, so it stays in step with the scheduler clock.
                    CurrentDate = CurrentDate.AddSeconds(timeToWait);
                    if (RestartFlag)        // If activated by new time
                    {
                        continue;
                    } else {
                        if (!HaltPM) {
                            PMCallback(PMIndex, false);
                            // The next due date is PeriodLength weeks later; for example, period 2
                            // adds 14 days.
                            NextPMDate[PMIndex] = NextPMDate[PMIndex].AddDays(7 * PMDataList[PMIndex].PeriodLength);
                        }
                    }
                } else {
                    // Recorded so StartPM can add the parked time to CurrentDate.
                    WaitStart = SimCore.Scheduler.scheduler().CurrentTime();
                    PMwait.Wait(this);  // Wait for new PM Schedule
                    PMIndex = -1;
                    continue;
                }
            }
        }

        public void Halt()      // Turn off PM
        {
            HaltPM = true;
        }

        /// <summary>
        /// Resumes reporting after Halt. Each calendar PM whose date is unset or already past gets
        /// a new date, snapped back to its weekly slot and aligned to StartWeek; dates still ahead
        /// are kept.
        /// </summary>
        public void StartPM(List<PreventiveMaintenanceBase> PMs) {
            HaltPM = false;
            // The time spent parked in PMwait has passed on the calendar as well.
            if (WaitStart >= 0)
                CurrentDate = CurrentDate.AddSeconds(SimCore.Scheduler.scheduler().CurrentTime() - WaitStart);
            WaitStart = -1;

            DateTime theDate = DateTime.MinValue;
            DateTime newDate = DateTime.MinValue;

            for (int i = 0; i < PMDataList.Count; i++) {
                theDate = CurrentDate;
                if (PMDataList[i] == null || PMDataList[i].Type != PreventiveMaintenanceBase.PMTypeEnum.Calendar)
                    continue;

                bool mustCalculate = true;
                // A past date moves one week on before snapping; an unset one starts a full period
                // after CurrentDate.
                if (NextPMDate[i] != DateTime.MinValue) {
                    if (NextPMDate[i] >= theDate) // Already started
                        mustCalculate = false;
                    else
                        newDate = NextPMDate[i].AddDays(7.0);
                } else {
                    newDate = theDate.AddDays(PMDataList[i].PeriodLength * 7);
                }
                if (mustCalculate) {
                    // GetTimeSinceLastPM gives the seconds back to the latest weekly slot, or
                    // 604800 when newDate sits exactly on it, in which case newDate is left
                    // unchanged.
                    int timeSinceLast = GetTimeSinceLastPM(newDate, i);
                    if (timeSinceLast != 604800)    // Full time has passed
                    {
                        newDate = newDate.AddSeconds(-timeSinceLast);
                    }
                    if (PMDataList[i].StartWeek > 0) {
                        System.Globalization.GregorianCalendar gc = new System.Globalization.GregorianCalendar();
                        // Weeks are counted with CalendarWeekRule.FirstDay and Monday as the first
                        // day.
                        int CurrentWeek = gc.GetWeekOfYear(newDate, System.Globalization.CalendarWeekRule.FirstDay, DayOfWeek.Monday);
                        if (CurrentWeek < PMDataList[i].StartWeek)    // Startweek is ahead
                        {
                            newDate = newDate.AddDays(7 * (PMDataList[i].StartWeek - CurrentWeek));
                        } else if (CurrentWeek > PMDataList[i].StartWeek) {
                            // t is StartWeek reduced into 1..PeriodLength; tt is the multiple of
                            // PeriodLength within the PeriodLength weeks ending at CurrentWeek,
                            // plus t. Example: StartWeek 10, period 4, CurrentWeek 13 gives t = 2
                            // and tt = 12 + 2 = 14, so newDate moves one week on to week 14 of the
                            // 10, 14, 18 cycle.
                            int t = PMDataList[i].StartWeek;
                            while (t - PMDataList[i].PeriodLength > 0) {
                                t -= PMDataList[i].PeriodLength;

                            }
                            int tt = CurrentWeek - (PMDataList[i].PeriodLength - 1);
                            while (tt % PMDataList[i].PeriodLength != 0) {
                                tt++;
                            }
                            tt += t;
                            newDate = newDate.AddDays(7 * (tt - CurrentWeek));

                        }
                    }

                    NextPMDate[i] = newDate;
                }
            }
            // Lets a process parked in PMwait resume and search again.
            PMwait.Order();
        }

        /// <summary>
        /// Sets each calendar PM's first due date from CurrentDate. It snaps back to the latest
        /// weekly slot, aligns to StartWeek if one is given, then steps forward by whole periods
        /// until the date is not before CurrentDate. Example: CurrentDate Wednesday 12:00, slot
        /// Monday 08:00, period 2, no StartWeek: back to Monday 08:00, then 14 days on.
        /// </summary>
        private void Init(List<PreventiveMaintenanceBase> PMs) {

            HaltPM = false;

            DateTime theDate = DateTime.MinValue;
            DateTime newDate = DateTime.MinValue;

            for (int i = 0; i < PMDataList.Count; i++) {
                theDate = CurrentDate;
                if (PMDataList[i] == null || PMDataList[i].Type != PreventiveMaintenanceBase.PMTypeEnum.Calendar)
                    continue;

                bool mustCalculate = true;
                if (NextPMDate[i] != DateTime.MinValue) {
                    if (NextPMDate[i] >= theDate) // Already started
                        mustCalculate = false;
                    else
                        newDate = NextPMDate[i].AddDays(7.0);
                } else {
                    newDate = theDate;
                }
                if (mustCalculate) {
                    int timeSinceLast = GetTimeSinceLastPM(newDate, i);
                    if (timeSinceLast != 604800)       // Full time has passed
                    {
                        newDate = newDate.AddSeconds(-timeSinceLast);
                    }
                    if (PMDataList[i].StartWeek > 0) {
                        System.Globalization.GregorianCalendar gc = new System.Globalization.GregorianCalendar();

                        // Here weeks follow CalendarWeekRule.FirstFourDayWeek with Monday first.
                        int CurrentWeek = gc.GetWeekOfYear(newDate, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
                        // If snapping back crossed into an earlier year, step a week at a time
                        // until StartWeek is reached or the year catches up.
                        if (CurrentWeek > PMDataList[i].StartWeek && theDate.Year > newDate.Year) {
                            while (CurrentWeek != PMDataList[i].StartWeek && theDate.Year > newDate.Year) {
                                newDate = newDate.AddDays(7);
                                CurrentWeek = gc.GetWeekOfYear(newDate, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
                            }
                        }
                        if (CurrentWeek < PMDataList[i].StartWeek)    // Startweek is ahead
                        {
                            newDate = newDate.AddDays(7 * (PMDataList[i].StartWeek - CurrentWeek));
                        } else if (CurrentWeek > PMDataList[i].StartWeek) {
                            int t = PMDataList[i].StartWeek;
                            while (t - PMDataList[i].PeriodLength > 0) {
                                t -= PMDataList[i].PeriodLength;

                            }
                            int tt = CurrentWeek - (PMDataList[i].PeriodLength - 1);
                            while (tt % PMDataList[i].PeriodLength != 0) {
                                tt++;
                            }
                            tt += t;
                            newDate = newDate.AddDays(7 * (tt - CurrentWeek));
                            // Alignment can land before CurrentDate, so whole periods are added
                            // until it does not.
                            while (newDate < theDate)
                                newDate = newDate.AddDays(7 * PMDataList[i].PeriodLength);
                        }
                    } else {
                        while (newDate < theDate) {
                            newDate = newDate.AddDays(7 * PMDataList[i].PeriodLength);
                        }
                    }
                    NextPMDate[i] = newDate;
                }
            }

            // Reactivate process if necessary
            double tt2 = WakeupTime;
            // A scheduled wakeup (not Never) gets RestartFlag and ReActivate, so Body starts a
            // fresh search with the new dates; otherwise the wait list is ordered.
            if (tt2 != Never) {
                tt2 -= SimCore.Scheduler.scheduler().CurrentTime();
                // Calculate the current date to use in PM process
                theDate.AddSeconds(-tt2);
                RestartFlag = true;
                ReActivate();
            } else
                PMwait.Order();
        }

        /// <summary>
        /// Finds the calendar PM with the nearest date, scanning after CurrentIndex and wrapping;
        /// differences are whole seconds from CurrentDate. From -1 with no calendar PM, it returns
        /// double.MaxValue with CurrentIndex -1.
        /// </summary>
        private double GetTimeUntilNextPM(ref int CurrentIndex) {
            double shortestTime = double.MaxValue;

            int FirstIndex = CurrentIndex;
            int retVal = -1;
            CurrentIndex += 1;

            while (true) {
                if (CurrentIndex >= PMDataList.Count) {
                    if (FirstIndex != -1) {
                        CurrentIndex = 0;
                    } else {
                        CurrentIndex = retVal;
                        return shortestTime;
                    }
                }

                if (PMDataList[CurrentIndex] != null && PMDataList[CurrentIndex].Type == PreventiveMaintenanceBase.PMTypeEnum.Calendar) {
                    TimeSpan t = NextPMDate[CurrentIndex] - CurrentDate;

                    double tt = (int)t.TotalSeconds;
                    // A PM due this very second at a position after FirstIndex returns 0 at once.
                    // One met after wrapping, at or before FirstIndex, is skipped and never taken
                    // as shortest.
                    if (tt == 0.0) {
                        if (CurrentIndex > FirstIndex)      // If PMs don't have to accumulate - only one should come into effect
                            return 0.0;
                    } else if (tt < shortestTime) {
                        shortestTime = tt;
                        retVal = CurrentIndex;
                    }
                }
                if (FirstIndex == CurrentIndex) {
                    CurrentIndex = retVal;
                    return shortestTime;
                } else {
                    CurrentIndex += 1;
                }
            }
        }

        /// <summary>
        /// Returns the seconds between date and the latest weekly slot at or before it (StartDay at
        /// StartTime hours). For StartTime under 24 the result lies in 1..604800, and exactly on
        /// the slot gives 604800. Example: date Monday 10:00 with slot Monday 08:00 gives
        /// Difference -7200 and Difference2 0; 604800 + 7200 wraps to 7200.
        /// </summary>
        private int GetTimeSinceLastPM(DateTime date, int PMIndex) {
            int LocalSecOfWeek = date.Hour * 3600 + date.Minute * 60 + date.Second;

            int PMTimeOfWeek = (int)(PMDataList[PMIndex].StartTime * 3600);
            int Difference = PMTimeOfWeek - LocalSecOfWeek;

            // Calculate number of days since PM
            int Difference2 = (int)PMDataList[PMIndex].StartDay - (int)date.DayOfWeek;
            if (Difference2 < 0)
                Difference2 = 7 + Difference2;

            LocalSecOfWeek = 604800 - ((86400 * Difference2) + Difference);
            if (LocalSecOfWeek > 604800)
                LocalSecOfWeek -= 604800;
            return LocalSecOfWeek;
        }
    }
}
