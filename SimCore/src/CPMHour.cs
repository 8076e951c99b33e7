/*
 * Simulated process that fires OpHours-type PM entries as engine seconds accumulate. Operating
 * time is modelled as a hold on PMResource, which starts down, so the clock runs only between
 * Continue and Halt. Body finds the slot with the nearest next multiple of PeriodLength hours,
 * uses the resource for that long, adds the seconds to m_CurrentOpSeconds and calls the PM
 * callback. Steps are capped at MaxUpperLimitSeconds, and the limit is signalled when reached.
 * With no hour slot, Body runs up to any positive limit and parks in PMwait until Restart.
 */
using System;

namespace SimCore
{
    [Serializable]
    public class CPMHour : CProcess
    {
        CPM.PMCallbackDelegate PMCallback;
        CPMBase [] PMSchedules = new CPMBase[4];
        CResource PMResource = new CResource();
        COrderList PMwait = new COrderList();
        bool RestartFlag = false;
        /// <summary>
        /// For each slot, the op-seconds at which GetTimeUntilNextPM last scheduled it. It tells a
        /// boundary just served from one newly reached.
        /// </summary>
        double[] LastTimeDone;
        double m_CurrentOpSeconds;
        /// <summary>
        /// A negative value, the default -1, switches the upper limit off.
        /// </summary>
        double m_MaxUpperLimitSeconds = -1;
        private const int MAX = 2000000000;

        /// <summary>
        /// Taking the resource down keeps the operating clock stopped until Continue.
        /// </summary>
        public CPMHour(CPMBase[] PMs, CPM.PMCallbackDelegate callback, double operatingSeconds)
        {
            PMResource.TakeDown();
            PMSchedules = PMs;
            PMCallback = callback;
            m_CurrentOpSeconds = operatingSeconds;
            LastTimeDone = new double[PMSchedules.Length];
        }

        public override void Body()
        {
            double TimeUntilNext = 0;
            int CurrentIndex = -1;

            while (true)
            {
                RestartFlag = false;
                TimeUntilNext = GetTimeUntilNextPM(ref CurrentIndex); // Return in seconds the time until the engine must be serviced

                if (TimeUntilNext != Double.MaxValue)
                {
                    // Caps the step so the hold ends exactly at the limit. Example: limit 10000,
                    // current 9000 and next PM in 3600 leaves a use of only 1000.
                    if (MaxUpperLimitSeconds > 0 && (TimeUntilNext + CurrentOpSeconds >= MaxUpperLimitSeconds))
                        TimeUntilNext = MaxUpperLimitSeconds - CurrentOpSeconds;
                    PMResource.Use(this, TimeUntilNext); // Simulated time the truck engine's has operated
                    if (RestartFlag == false)
                    {
                        m_CurrentOpSeconds += TimeUntilNext;
                        // At the limit, the slot is reported with true and the process parks until
                        // Restart. CurrentIndex -1 makes the next search start from the first
                        // slot.
                        if (m_CurrentOpSeconds >= MaxUpperLimitSeconds && MaxUpperLimitSeconds >= 0)
                        {
                            PMCallback(CurrentIndex, true);
                            PMwait.Wait(this);
                            CurrentIndex = -1;
                        }
                        else
                            PMCallback(CurrentIndex, false);
                    }
                }
                else
                {
                    // With no hour slot, runs the remaining distance to a positive limit and
                    // reports index -1 with true before parking.
                    if (MaxUpperLimitSeconds > 0)
                    {
                        TimeUntilNext = MaxUpperLimitSeconds - m_CurrentOpSeconds;
                        if (TimeUntilNext < 0)
                            throw new Exception("Max upper limit is less than current operating seconds for PM schedule!");
                        PMResource.Use(this, TimeUntilNext);
                        PMCallback(-1, true); 
                    }

                    PMwait.Wait(this);
                    CurrentIndex = -1;
                }
            }
        }

        public void Halt()
        {
            PMResource.TakeDown();
        }

        public void Continue()
        {
            PMResource.BringUp();
        }

        /// <summary>
        /// Replaces the slots, op-seconds and limit, then wakes Body however it is blocked. If
        /// parked, it is ordered out of PMwait; if a use is running, the resource releases it
        /// without aborting. RestartFlag makes Body skip the callback for the interrupted step.
        /// </summary>
        public void Restart(CPMBase[] PMs, int operatingSeconds, double MaxLimit)
        {
            RestartFlag = true;
            this.PMSchedules = PMs;
            // Array.Resize keeps the LastTimeDone entries for indices that still exist.
            Array.Resize(ref LastTimeDone, PMs.Length);
            m_CurrentOpSeconds = operatingSeconds;
            m_MaxUpperLimitSeconds = MaxLimit;
            if (PMwait.Current != 0)
                PMwait.Order();
            else if (PMResource.Current > 0)
                PMResource.ReleaseAll(false);
        }

        /// <summary>
        /// Scans hour slots after the last fired index, then wraps from 0 up to it. Each gap is the
        /// distance to the next multiple of PeriodLength*3600. Example: PeriodLength 250 (900000 s)
        /// and 2000000 op-seconds give 2 whole periods, remainder 200000 and gap 700000. A gap of a
        /// full period means the clock sits on a boundary; it becomes 0 unless LastTimeDone shows
        /// that boundary was already scheduled. The winning slot's LastTimeDone is set to the
        /// op-seconds at which it fires.
        /// </summary>
        private double GetTimeUntilNextPM(ref int CurrentIndex)
        {
            double TimeUntilNext = Double.MaxValue;
            double time2Pm;

            int Index = -1;
            int FirstTime = CurrentIndex;

            CurrentIndex = CurrentIndex + 1;

            while (true)
            {
                for (; CurrentIndex < PMSchedules.Length; CurrentIndex++)
                    if (PMSchedules[CurrentIndex] != null && PMSchedules[CurrentIndex].Type == CPMBase.PMTypeEnum.OpHours)
                    {
                        // Engine Hours before next PM must follow this next two calculation lines
                        time2Pm = PMSchedules[CurrentIndex].PeriodLength * 3600;
                        if (time2Pm < 0) // An overflow has occured
                            throw new Exception(String.Format("Period length is to high for PM. Maximum value is {0}", 596523));
                        time2Pm = (int)(this.CurrentOpSeconds / time2Pm);
                        time2Pm = CurrentOpSeconds - (time2Pm * PMSchedules[CurrentIndex].PeriodLength * 3600);
                        time2Pm = (PMSchedules[CurrentIndex].PeriodLength * 3600) - time2Pm;
                        if (time2Pm == PMSchedules[CurrentIndex].PeriodLength * 3600 && LastTimeDone[CurrentIndex] != CurrentOpSeconds)
                            time2Pm = 0;
                        if (time2Pm < TimeUntilNext)
                        {
                            TimeUntilNext = time2Pm;
                            Index = CurrentIndex;
                        }
                    }

                if (FirstTime == -1) // to cover for planned pm index = -1
                {
                    CurrentIndex = Index;
                    // Index stays -1 when no hour slot exists, and Double.MaxValue is returned.
                    if (CurrentIndex >= 0)
                        LastTimeDone[CurrentIndex] = CurrentOpSeconds + TimeUntilNext;
                    return TimeUntilNext;
                }
                else
                {
                    CurrentIndex = 0;
                    for (; CurrentIndex < PMSchedules.Length; CurrentIndex++)
                    {
                        if (PMSchedules[CurrentIndex] != null && PMSchedules[CurrentIndex].Type == CPMBase.PMTypeEnum.OpHours)
                        {
                            // Engine Hours before next PM must follow this next two calculation lines
                            time2Pm = PMSchedules[CurrentIndex].PeriodLength * 3600;
                            if (time2Pm < 0) // An overflow has occured
                                throw new Exception(String.Format("Period length is to high for PM. Maximum value is {0}", 596523));
                            time2Pm = (int)(this.CurrentOpSeconds / time2Pm);
                            time2Pm = CurrentOpSeconds - (time2Pm * PMSchedules[CurrentIndex].PeriodLength * 3600);
                            time2Pm = (PMSchedules[CurrentIndex].PeriodLength * 3600) - time2Pm;
                            if (time2Pm == PMSchedules[CurrentIndex].PeriodLength * 3600 && LastTimeDone[CurrentIndex] != CurrentOpSeconds)
                                time2Pm = 0;
                            if (time2Pm < TimeUntilNext)
                            {
                                TimeUntilNext = time2Pm;
                                Index = CurrentIndex;
                            }
                        }
                        // The wrap stops after checking the last fired index, so each hour slot is
                        // examined exactly once per call.
                        if (FirstTime == CurrentIndex)
                        {
                            CurrentIndex = Index;
                            LastTimeDone[CurrentIndex] = CurrentOpSeconds + TimeUntilNext;
                            return TimeUntilNext;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Values must lie within plus or minus MAX. A non-negative value must exceed the current
        /// op-seconds, while any negative value is accepted and turns the limit off.
        /// </summary>
        public double MaxUpperLimitSeconds
        {
            get { return m_MaxUpperLimitSeconds; }
            set
            {
                if (value < -MAX || value > MAX)
                    throw new Exception(String.Format("Maximum hour limit must be between -{0} and {0} for hour based PM!", MAX));
                if (value >= 0 && value <= CurrentOpSeconds)
                    throw new Exception(String.Format("Maximum Op.Seconds must be above the current op.seconds of value {0}!", CurrentOpSeconds));
                m_MaxUpperLimitSeconds = value;
            }
        }

        public double CurrentOpSeconds
        {
            get { return m_CurrentOpSeconds; }
        }
    }
}
