/*
 * Runs one light-vehicle disturbance configuration, a set of daily time windows, against simulated
 * time. While the configuration is in use, StartNextDisturbance finds the first window open at the
 * current time. For that window it schedules a wait on GlobalWaitProcess for the window's end and
 * a countdown on GlobalPauseAndContinueProcess until the next disturbance. When no window is open,
 * FindAndWaitForNextDisturbance schedules one wait until the earliest coming window start. The
 * countdown is paused when the configuration stops being used and continued later, so time spent
 * outside use does not count toward a disturbance. Each finished countdown calls the owner's
 * callback with the window's info and draws a new interval.
 */
namespace SyvoLia.Baseclasses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SimCore;
    using SyvoLia.Baseclasses;

    public class LightVehicleDisturbanceStatus
    {
        /// <summary>
        /// The process type ids tell the countdown, the window-end wait and the window-start wait
        /// apart in the global wait and pause processes.
        /// </summary>
        private const short ProcessTypeDisturbanceOccured = 1;
        private const byte ProcessEndTimeReachedDisturbance = 1;
        private const byte ProcessStartTimeDisturbance = 2;

        public LightVehicleDisturbanceConfiguration TheConfiguration;
        private DisturbanceInfoStatus CurrentDisturbanceInfo;
        /// <summary>
        /// One status per window GUID is kept across activations, so a paused countdown and a
        /// computed end time survive leaving and re-entering a window.
        /// </summary>
        private Dictionary<Guid, DisturbanceInfoStatus> InfoList = new Dictionary<Guid, DisturbanceInfoStatus>();
        private DisturbanceTriggeredDelegate Callback;
        private bool CurrentlyInUse;
        /// <summary>
        /// True while a window-start wait is pending, which means no countdown is running.
        /// </summary>
        private bool StartTimeProcessStarted;
        private DateTime LastEventTime = Simulator.Instance.SimulationStartDate;

        public LightVehicleDisturbanceStatus(LightVehicleDisturbanceConfiguration lvc, DisturbanceTriggeredDelegate callback)
        {
            TheConfiguration = lvc;
            Callback = callback;
        }

        public void StartToUse()
        {
            CurrentlyInUse = true;
            // If a start wait is already pending, nothing more is scheduled, so a second start
            // wait is never added.
            if ((!StartTimeProcessStarted) && (!StartNextDisturbance()))
            {
                FindAndWaitForNextDisturbance();
            }
        }

        public void StopToUse()
        {
            if (CurrentlyInUse)
            {
                CurrentlyInUse = false;
                StopCurrentDisturbance();
            }
        }

        private void FindAndWaitForNextDisturbance()
        {
            DateTime debug = Simulator.Instance.CurrentSimulationDate;
            double CurrentlySimDate = debug.TimeOfDay.TotalSeconds;
            double shortestTimeTillNextConfiguration = -1;
            for (int i = 0; i < TheConfiguration.Count; i++)
            {
                LightVehicleDisturbanceInfo lvdiInfo = TheConfiguration[i];
                // Positions are seconds since midnight. If the start has passed today or the
                // window is not valid today, whole days are added until OccurAtDate holds. For
                // example, at 72000 (20:00) with a start at 21600 that is valid tomorrow, diff =
                // 86400 - (72000 - 21600) = 36000.
                double diff = lvdiInfo.StartTime - CurrentlySimDate;

                if ((diff < 0) || (!lvdiInfo.OccurAtDate(debug)))
                {
                    DateTime tmp = debug;
                    bool done = false;
                    diff = 0;
                    while (!done)
                    {
                        tmp = tmp.AddDays(1);
                        diff += 3600 * 24;
                        if (lvdiInfo.OccurAtDate(tmp))
                        {
                            diff -= (CurrentlySimDate - lvdiInfo.StartTime);
                            done = true;
                        }
                    }

                }

                // A -1 marks that nothing has been stored yet, and then the smallest delay over
                // all windows is kept.
                if ((shortestTimeTillNextConfiguration == -1) || (diff < shortestTimeTillNextConfiguration))
                {
                    shortestTimeTillNextConfiguration = diff;
                }
            }
            Simulator.Instance.GlobalWaitProcess.AddWaitObject(Guid.Empty, ProcessStartTimeDisturbance, StartTimeTriggered, null, shortestTimeTillNextConfiguration);

            StartTimeProcessStarted = true;
        }

        private bool StartNextDisturbance()
        {
            DateTime debug = Simulator.Instance.CurrentSimulationDate;
            double CurrentlySimDate = debug.TimeOfDay.TotalSeconds;
            CurrentDisturbanceInfo = null;
            for (int i = 0; i < TheConfiguration.Count; i++)
            {
                // A window matches when start <= now < end and its day list is null, empty or
                // contains today. Only the first match is used because of the break.
                if ((TheConfiguration[i].StartTime <= CurrentlySimDate) && (TheConfiguration[i].EndTime > CurrentlySimDate)
                    && ((TheConfiguration[i].ValidDays == null) || (TheConfiguration[i].ValidDays.Count == 0) || (TheConfiguration[i].ValidDays.Contains(debug.DayOfWeek))))
                {
                    DisturbanceInfoStatus LVInfoStatus = null;
                    if (InfoList.ContainsKey(TheConfiguration[i].GUID))
                    {
                        LVInfoStatus = InfoList[TheConfiguration[i].GUID];
                    }
                    if (LVInfoStatus == null)
                    {
                        LVInfoStatus = new DisturbanceInfoStatus(TheConfiguration[i]);
                        InfoList.Add(TheConfiguration[i].GUID, LVInfoStatus);
                    }
                    CurrentDisturbanceInfo = LVInfoStatus;
                    // On first use or after an end was reached, the next end time is computed and
                    // an end wait is scheduled. When EndTime is not positive, no end wait is
                    // added.
                    if (LVInfoStatus.EndTimeReached)
                    {
                        LVInfoStatus.FindAndSetNextEndTime();
                        if (LVInfoStatus.EndTime > 0)
                        {
                            Simulator.Instance.GlobalWaitProcess.AddWaitObject(LVInfoStatus.ID, ProcessEndTimeReachedDisturbance, EndTimeReached, LVInfoStatus, LVInfoStatus.EndTime - Simulator.Instance.CurrentSimulationTime);
                        }
                    }
                    // An inactive status gets a new countdown of its drawn interval, while an
                    // active one only has its paused countdown continued.
                    if (CurrentDisturbanceInfo.Inactive)
                    {
                        Simulator.Instance.GlobalPauseAndContinueProcess.AddObject(LVInfoStatus.ID, ProcessTypeDisturbanceOccured, LVInfoStatus.CurrentTimeBetweenDisturbance, EventTriggered);
                    }
                    else
                    {
                        Simulator.Instance.GlobalPauseAndContinueProcess.Continue(LVInfoStatus.ID, ProcessTypeDisturbanceOccured);
                    }
                    CurrentDisturbanceInfo.Inactive = false;
                    break;
                }
            }
            return !(CurrentDisturbanceInfo == null);
        }

        private void StopCurrentDisturbance()
        {
            // A countdown exists only when no start wait is pending, so only then is there
            // anything to pause.
            if (!StartTimeProcessStarted)
            {
                Simulator.Instance.GlobalPauseAndContinueProcess.PauseNow(CurrentDisturbanceInfo.ID, ProcessTypeDisturbanceOccured);
            }
        }

        private void EndTimeReached(object statusObj)
        {
            ((DisturbanceInfoStatus)statusObj).EndTimeReached = true;
            // The flag is set even when the configuration is not in use, so the next activation of
            // this window computes a fresh end time.
            if (CurrentlyInUse)
            {
                StopCurrentDisturbance();
                if (!StartNextDisturbance())
                {
                    FindAndWaitForNextDisturbance();
                }
            }
        }

        private void StartTimeTriggered(object obj)
        {
            StartTimeProcessStarted = false;
            if (CurrentlyInUse)
            {
                if (!StartNextDisturbance())
                {
                    FindAndWaitForNextDisturbance();
                }
            }
        }

        private void EventTriggered(short processTypeID)
        {
            if (CurrentDisturbanceInfo != null)
            {
                // Marked inactive so the next StartNextDisturbance adds a new countdown instead of
                // continuing the finished one.
                CurrentDisturbanceInfo.Inactive = true;
                CurrentDisturbanceInfo.GenerateNewTimeUntilDisturbance();
                if (Callback != null)
                {
                    Callback(CurrentDisturbanceInfo.TheInfo);
                }
            }
        }

        public delegate void DisturbanceTriggeredDelegate(LightVehicleDisturbanceInfo lvd);

        private class DisturbanceInfoStatus
        {
            public LightVehicleDisturbanceInfo TheInfo;
            /// <summary>
            /// The defaults Inactive and EndTimeReached both true make the first activation add a
            /// countdown and compute an end time.
            /// </summary>
            public double CurrentTimeBetweenDisturbance = -1;
            public bool Inactive = true;
            public double EndTime = -1;
            public bool EndTimeReached = true;
            public Guid ID = Guid.NewGuid();

            public DisturbanceInfoStatus(LightVehicleDisturbanceInfo lvdi)
            {
                TheInfo = lvdi;
                GenerateNewTimeUntilDisturbance();
            }

            public double GenerateNewTimeUntilDisturbance()
            {
                // The interval is drawn from an exponential distribution parameterised by the
                // configured time between disturbances, so each countdown length is random.
                CurrentTimeBetweenDisturbance = Simulator.GlobalDistribution.Exponential(TheInfo.TimeBetweenDisturbancesInSeconds);
                return CurrentTimeBetweenDisturbance;
            }

            public void FindAndSetNextEndTime()
            {
                DateTime debug = Simulator.Instance.CurrentSimulationDate;
                double CurrentlySimDate = debug.TimeOfDay.TotalSeconds;
                double diff = TheInfo.EndTime - CurrentlySimDate;
                // A window from 0 to 86400 covers the whole day and keeps its EndTime. Otherwise,
                // at 36000 with an end at 50400 and simulation time T, EndTime becomes T + 14400.
                if ((TheInfo.EndTime != 24 * 3600) || (TheInfo.StartTime != 0))
                {
                    EndTime = diff + Simulator.Instance.CurrentSimulationTime;
                }
                EndTimeReached = false;
            }
        }
    }
}
