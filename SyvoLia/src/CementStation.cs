using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using SimCore;

namespace SyvoLia.Baseclasses
{



    /// <summary>
    /// Location type for cement stations
    /// </summary>
    public class CementStation : MineLocation
    {
        /// <summary>
        /// Only one process can fill at the same time. StartToFill refuses any others.
        /// </summary>
        const int MAXCONCURRENT = 1;

        CementStationData LocationDataForCementStation;
        bool working;
        List<SimCore.CProcess> CurrentFillingObjects = new List<CProcess>();

        // The time until an ScheduleEvent will occur
        double TimeUntilScheduleEvent;
        /// <summary>
        /// Constructor for cementstation locations
        /// </summary>
        /// <param name="locationData"></param>
        public CementStation(LocationData locationData)
            : base(LocationTypeEnum.CementStation, locationData, false)
        {
            this.LocationDataForCementStation = (CementStationData)locationData;
        }

        /// <summary>
        /// body part of Cementstation SimObject
        /// </summary>
        public override void Body()
        {
            InitLocation();

            this.AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            if (!this.AvailableInLayout)
            {
                olLogic.Wait(this);
            }

            if (this.AvailableDate > Simulator.Instance.CurrentSimulationDate)
            {
                TimeSpan temp = this.AvailableDate - Simulator.Instance.CurrentSimulationDate;

                Hold(temp.TotalSeconds);
            }
            while (this.DependentMasterObjects != null && !this.DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.WorkDependent))
            {
                this.olLogic.Wait(this);
            }
            // Default check schedule (work allways)
            if (!LocationDataForCementStation.WorkAlways)
            {
                // Simulation seconds are shifted by the start time of day. For example, a start at
                // 06:00 plus 7200 s gives 28800, which is 08:00.
                double timeOfDay = Simulator.Instance.CurrentSimulationTime;
                timeOfDay += Simulator.Instance.SimulationStartDate.TimeOfDay.TotalSeconds;

                // Locale Time Of Day ( How seconds since start of day)
                timeOfDay = timeOfDay % 86400;

                //CurrentTime >= StartTime && CurrentTime <= EndTime
                if (LocationDataForCementStation.StartTime < LocationDataForCementStation.EndTime)
                {
                    // With start before end, the window is the same day and the end is excluded.
                    if (timeOfDay >= LocationDataForCementStation.StartTime && timeOfDay < LocationDataForCementStation.EndTime)
                    {
                        working = true;
                    }
                    else
                    {
                        working = false;
                    }
                }
                //CurrentTime >= StartTime || CurrentTime <= EndTime
                else
                {
                    // With start after end, the window crosses midnight. For example, a start at
                    // 79200 and an end at 21600 mean working from 22:00 to 06:00.
                    if (timeOfDay >= LocationDataForCementStation.StartTime || timeOfDay < LocationDataForCementStation.EndTime)
                    {
                        working = true;
                    }
                    else                        
                    {
                        working = false;
                    }
                }
            }
            else
            {
                // work allways
                this.working = true;
            }
            // Activ only if availability is supplied ends up in this loop for ever.
            if (!LocationDataForCementStation.WorkAlways || LocationDataForCementStation.IsTonnageAvailabilityActiveWithValidNumbers)
            {
                double startseconds = Simulator.Instance.SimulationStartDate.TimeOfDay.TotalSeconds;
                
                double TodayAtLocale;
                while (!this.Terminated)
                {
                    #region Worknow's
                    // A breakdown is handled before the schedule. Repair starts and a new period
                    // until the next failure begins.
                    if (this.AvailabilityProcess != null && AvailabilityProcess.Broken)
                    {
                        AvailabilityProcess.Start2Repair(this);
                        AvailabilityProcess.NewMTBFPeriod();
                    }
                    else if (this.LocationDataForCementStation.WorkAlways)
                    {
                        olLogic.Wait(this);
                    }
                    else
                    {
                        // This uses the same time-of-day conversion as the first check, recomputed
                        // on every wake-up.
                        TodayAtLocale = (startseconds + Simulator.Instance.CurrentSimulationTime) % 86400;

                        // A value of 0 means no schedule event is pending, so each switch is
                        // queued only once.
                        if (this.TimeUntilScheduleEvent == 0)
                        {
                            if (working)
                            {
                                if (AvailabilityProcess != null)
                                    AvailabilityProcess.Continue();

                                // find time diff between startime and endtime
                                // Endtime was in the past move it to next day

                                if (LocationDataForCementStation.EndTime <= TodayAtLocale)
                                {
                                    // An end already reached today moves to tomorrow. For example,
                                    // an end at 21600 at 79200 s gives 28800 s to wait.
                                    TimeUntilScheduleEvent = LocationDataForCementStation.EndTime + 86400 - TodayAtLocale;
                                }
                                else
                                {
                                    TimeUntilScheduleEvent = LocationDataForCementStation.EndTime - TodayAtLocale;
                                }
                                // When the event fires, it sets working to the value passed here:
                                // false at the end of the shift, true at its start.
                                Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, (uint)WaitIdent.WAITIDENT_SCHEDULE, this.ScheduleEvent, (object)false, this.TimeUntilScheduleEvent);
                            }
                            else
                            {
                                if (AvailabilityProcess != null)
                                    AvailabilityProcess.Halt();

                                // find time diff between startime and endtime
                                if (LocationDataForCementStation.StartTime < TodayAtLocale)
                                {
                                    TimeUntilScheduleEvent = LocationDataForCementStation.StartTime + 86400 - TodayAtLocale;
                                }
                                else
                                {
                                    TimeUntilScheduleEvent = LocationDataForCementStation.StartTime - TodayAtLocale;
                                }

                                Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, (uint)WaitIdent.WAITIDENT_SCHEDULE, this.ScheduleEvent, (object)true, TimeUntilScheduleEvent);
                            }
                        }
                        // Wait until the operation manager sends an order
                        this.olLogic.Wait(this);
                    }
                    #endregion
                }
            }
            // Body completed
            this.Cancel();
        }

        /// <summary>
        /// Terminate the cement station and its availability process
        /// </summary>
        public override void terminate()
        {
            // The availability process is stopped after the base terminate, so both end together.
            base.terminate();

            if (this.AvailabilityProcess != null)
                this.AvailabilityProcess.terminate();
        }

        /// <summary>
        /// Calculates how long time it will take in seconds for cement with id: cementGUID to fill litres2Fill l
        /// </summary>
        /// <param name="cementGUID"></param>
        /// <param name="litres2Fill"></param>
        /// <returns></returns>
        public double GetFillTime(Guid cementGUID, int litres2Fill)
        {
            // With unlimited fill speed, filling takes no time at all.
            if (LocationDataForCementStation.UseUnlimitedFillSpeed)
            {
                return (double)0;
            }

            int fillTime = 0;

            if (this.CementFillInfo != null)
            {
                // Find Whats cement to fill
                int i = 0;
                // An exact cement id match is looked for first. If there is none, the entry with
                // the empty id serves as the default for all cements.
                for (; i < CementFillInfo.Length && (CementFillInfo[i].CementGuid.Equals(cementGUID) == false); i++) ;

                // Check if cementfilling is used for all cements
                if (i >= CementFillInfo.Length)
                {
                    i = 0;
                    for (; i < CementFillInfo.Length && (CementFillInfo[i].CementGuid.Equals(Guid.Empty) == false); i++) ;
                }

                // If no entry matches, the fill time is 0.
                if (i < CementFillInfo.Length)
                {
                    // The result is truncated to whole seconds. For example, 1000 l at 3 per
                    // second gives 333.
                    fillTime = (int)(litres2Fill / CementFillInfo[i].FillSpeed);
                }
            }
            // Always return seconds
            return (double)fillTime;
        }

        /// <summary>
        /// call begin fill (returns true if the fill can start)
        /// </summary>
        /// <returns></returns>
        public bool StartToFill(CProcess p)
        {
            // A process that is refused must retry later. Nothing queues it here.
            if (CurrentFillingObjects.Count >= MAXCONCURRENT)
                return false;

            CurrentFillingObjects.Add(p);

            return true;
        }

        /// <summary>
        /// call end fill
        /// </summary>
        public void EndToFill(CProcess p)
        {
            // Removing a process that is not in the list has no effect.
            CurrentFillingObjects.Remove(p);
        }

        private void FailureOccured(bool failure)
        {
            if (failure)
                olLogic.Order();
        }

        private void ScheduleEvent(Object data)
        {
            // The event data holds the new working flag that was queued with the schedule event.
            this.working = (Boolean)data;

            // Clearing the delay lets the Body loop queue the next switch when it wakes.
            this.TimeUntilScheduleEvent = 0;
            //Activate it again
            olLogic.Order();
        }

        public bool Working
        {
            get
            {
                // A breakdown overrides the schedule, so a broken station never reports that it is
                // working.
                if (this.AvailabilityProcess != null)
                {
                    if (AvailabilityProcess.Broken)
                        return false;
                }

                return working;
            }
        }

        public CementInfo[] CementFillInfo
        {
            get
            {
                return LocationDataForCementStation.CementInfo;
            }
        }
    }
}
