/*
 * Simulation process that walks a list of scheduled changes to a general availability level and
 * reports the level through Callback. Body starts from the configured start value and converts
 * each change's period count into seconds from the current simulation date. When the level changes
 * over a positive wait, it holds in steps of at most one day and reports a linearly interpolated
 * level after each step. NextTime and CurrentSimulationTime record the ramp in progress so
 * GetCurrentGeneralAvailability can interpolate from outside. Reset puts them back to the starting
 * state.
 */
using System;
using SimCore;

namespace SyvoLia.Baseclasses
{

    public class GeneralAvailabilityChangerProcess : CProcess
    {
        public delegate void GeneralAvailabilityChangedDelegate(int generalAvailability);
        public GeneralAvailabilityChangedDelegate Callback;
        /// <summary>
        /// Length in seconds of the ramp in progress; 0 until Body assigns one, and -1 after Reset
        /// or once the list is finished.
        /// </summary>
        double NextTime;
        int LastAvailability;
        int NextAvailability;

        /// <summary>
        /// Seconds elapsed within the current ramp, advanced by Body in day-sized steps.
        /// </summary>
        double CurrentSimulationTime;
        
        SyvoLia.Baseclasses.GeneralAvailabilityChanger GeneralAvailabilityData;

        public GeneralAvailabilityChangerProcess(SyvoLia.Baseclasses.GeneralAvailabilityChanger gaData)
            : base(false)
        {
            GeneralAvailabilityData = gaData;
        }

        public int GetCurrentGeneralAvailability()
        {
            // A NextTime of 0 (never assigned, or a change with no wait) reports the start value;
            // a negative one reports the last level reached.
            if (NextTime == 0)
                return GeneralAvailabilityData.StartGeneralAvailability;
            else if (NextTime < 0)
                return LastAvailability;

            double _NextTime = NextTime;
            // Fraction of the ramp done; e.g. 2 of 4 days gives 0.5, so a ramp from 40 to 80
            // reports 0.5 * 40 + 40 = 60, truncated to int.
            _NextTime = CurrentSimulationTime / _NextTime;
            return (int)(_NextTime * (NextAvailability - LastAvailability) + LastAvailability);
        }

        public void Reset()
        {
            // -1 makes GetCurrentGeneralAvailability return LastAvailability, which is the start
            // value here.
            NextTime = -1;
            CurrentSimulationTime = 0;
            LastAvailability = GeneralAvailabilityData.StartGeneralAvailability;
            NextAvailability = GeneralAvailabilityData.StartGeneralAvailability;
        }

        public override void  Body()
        {
            LastAvailability = GeneralAvailabilityData.StartGeneralAvailability;
            int i=0;
            double nextTime=0, sleepTime=0;
            bool hasSlept = false;
            // Reports the start level once, before any change is processed.
            if (Callback != null)
                Callback(LastAvailability);

            bool emitNewValues = false;

            if (GeneralAvailabilityData.GeneralAvailabilityChangeList.Count > 0)
            {
                DateTime dt = Simulator.Instance.CurrentSimulationDate;
                double secondsInorDay = 24 * 60 * 60;
                // Terminated is checked before each change, so a terminated process stops walking
                // the list.
                for (; !Terminated && i < GeneralAvailabilityData.GeneralAvailabilityChangeList.Count; i++)
                {
                    emitNewValues = false;
                    if (!hasSlept)
                    {
                        nextTime = GeneralAvailabilityData.GeneralAvailabilityChangeList[i].PeriodsUntilChange;
                        NextAvailability = GeneralAvailabilityData.GeneralAvailabilityChangeList[i].NewGeneralAvailability;
                        // The wait in seconds depends on PeriodLength; month, quarter and year
                        // lengths follow the calendar from dt.
                        sleepTime = GetTime2Wait(dt, nextTime);
                        NextTime = sleepTime;
                        CurrentSimulationTime = 0;
                        // dt advances by each wait, so calendar periods are measured from the end
                        // of the previous change, not from the start.
                        dt = dt.AddSeconds(sleepTime);
                    }
                    else
                        hasSlept = false;
                    
                    // An unchanged level just holds for the whole wait and reports nothing.
                    if (NextAvailability == LastAvailability)
                        Hold(sleepTime);
                    else if (sleepTime > 0)
                    {
                        emitNewValues = true;
                        while (sleepTime > 0)
                        {
                            // Long waits are split into day-sized holds so the level is reported
                            // at least daily; e.g. a 2.5-day wait reports after 1, 2 and 2.5 days
                            // at 40%, 80% and 100% of the step.
                            if (sleepTime >= secondsInorDay)
                            {
                                Hold(secondsInorDay);
                                CurrentSimulationTime += secondsInorDay;
                                sleepTime -= 24 * 60 * 60;
                            }
                            else
                            {
                                Hold(sleepTime);
                                CurrentSimulationTime += sleepTime;
                                sleepTime=0;
                            }
                            Callback((int)((NextAvailability - LastAvailability) * CurrentAvailabilityPercent(0, NextTime, CurrentSimulationTime) + LastAvailability));
                        }
                    }
                    else
                    {
                        // A change with no wait applies at once and is reported immediately.
                        LastAvailability = NextAvailability;
                        Callback(LastAvailability);
                    }
                    // The level just reached becomes the base of the next change's ramp.
                    LastAvailability = NextAvailability;
                }
                NextTime = -1;
                // emitNewValues is reset for each change, so it reflects only the last one; if
                // that change ramped, its final level is reported once more.
                if (emitNewValues)
                    Callback(LastAvailability);

            }
            Cancel();
        }

        private double GetTime2Wait(DateTime now, double periods)
        {
            double time=0;
            switch (GeneralAvailabilityData.PeriodLength)
            {
                case SyvoLia.Baseclasses.ReportLengthEnum.OneDay:
                    // Day and week periods are fixed multiples; e.g. 2 weeks gives 2 * 604800 =
                    // 1209600 seconds.
                    return (periods * 24 * 60 * 60);
                case SyvoLia.Baseclasses.ReportLengthEnum.OneMonth:
                    DateTime d = now;
                    // Calendar periods add each real period length with AddMonths from the running
                    // date, so they vary with month length and leap years; a fractional count
                    // rounds up because the loop runs while i < periods.
                    for (int i = 0; i < periods; i++)
                    {
                        time += d.AddMonths(1).Subtract(d).TotalSeconds;
                        d = d.AddMonths(1);
                    }
                
                    break;
                case SyvoLia.Baseclasses.ReportLengthEnum.OneWeek:
                    return (periods * 7 * 24 * 60 * 60);
                case SyvoLia.Baseclasses.ReportLengthEnum.OneYear:
                    d = now;
                    for (int i = 0; i < periods; i++)
                    {
                        time += d.AddMonths(12).Subtract(d).TotalSeconds;
                        d = d.AddMonths(12);
                    }
                    break;
                case SyvoLia.Baseclasses.ReportLengthEnum.ThreeMonth:
                    d = now;
                    for (int i = 0; i < periods; i++)
                    {
                        time += d.AddMonths(3).Subtract(d).TotalSeconds;
                        d = d.AddMonths(3);
                    }
                    break;
                default:
                    // Any other PeriodLength gives a wait of 0, which Body handles as an immediate
                    // change.
                    break;
            }
            return time;
        }

        private double CurrentAvailabilityPercent(double lastTime, double nextTime, double current)
        {
            // Linear progress of current between lastTime and nextTime; Body passes lastTime 0, so
            // this reduces to current / nextTime.
            double period = nextTime - lastTime;
            double passed = current - lastTime;
            period = passed / period;
            return period;
        }

        public int Count
        {
            get { return GeneralAvailabilityData.GeneralAvailabilityChangeList.Count; }
        }

    }
}
