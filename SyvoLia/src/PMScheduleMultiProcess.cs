using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Runs several maintenance schedules one after another. Only the schedule at CurrentPMSchedule
    /// collects new jobs, and PMMaxLimitReached moves on to the next one when a limit is hit.
    /// Earlier schedules can still hold queued jobs that are waiting for repair.
    /// </summary>
    public class PMScheduleMultiProcess
    {
        public delegate void NewPMActivatedDelegate(PreventiveMaintenanceScheduleProcess pm);        

        private int CurrentPMSchedule;
        /// <summary>
        /// -1 means no schedule has been picked for repair yet. Time4LastPM and Start2DoPM then
        /// search from index 0.
        /// </summary>
        private int currentlyProcessedPM = -1;
        private int CurrentlyProcessedPM 
        {
            get { return currentlyProcessedPM; }
            set { currentlyProcessedPM = value; }
        }
        private NewPMActivatedDelegate m_NewPMActivatedCallback;
        private PreventiveMaintenanceScheduleProcess.NewPMDelegate m_NewPMCallback;
        private bool Started;
        private PMScheduleMulti PMDefinition;
        private List<PreventiveMaintenanceScheduleProcess> PMSchedules = new List<PreventiveMaintenanceScheduleProcess>(4);

        /// <summary>
        /// Upper limit per schedule, in operating seconds. 0 means no limit has been defined, so
        /// that schedule is skipped. A negative value marks it as deactivated. The array always has
        /// 4 entries, whatever the number of schedules.
        /// </summary>
        private double[] PMUpperLimitSeconds = new double[4];

        public PMScheduleMultiProcess(PMScheduleMulti pmMulti)
        {
            PMDefinition = pmMulti;
            for(int i=0;i<pmMulti.Count;i++)
                PMSchedules.Add(new PreventiveMaintenanceScheduleProcess(pmMulti[i], 
                        new PreventiveMaintenanceScheduleProcess.MaxLimitDelegate(PMMaxLimitReached)));
        }

        /// <summary>
        /// Returns the time needed for the last planned PM for the interface superposition
        /// </summary>
        public double Time4LastPM()
        {
            // PMS has not been initialized (NO PMS active OR all processed) -> take 1st, one of these or nothing
            if (CurrentlyProcessedPM < 0 || CurrentlyProcessedPM >= PMSchedules.Count || (!PMSchedules[CurrentlyProcessedPM].IsEnabled))
            {  // try to find the first of those PMS which are still active
                // This loop doubles as the search. If no enabled schedule has queued work, the
                // index ends at PMSchedules.Count and the method returns 0.
                for (CurrentlyProcessedPM = 0; CurrentlyProcessedPM < PMSchedules.Count;CurrentlyProcessedPM++ )
                    if (PMSchedules[CurrentlyProcessedPM] != null && PMSchedules[CurrentlyProcessedPM].IsEnabled &&
                        PMSchedules[CurrentlyProcessedPM].NumberInToDoList > 0)
                        break;  // found the first one: use it from here!
                    // else: try the next pms process
            } // else: This is pointing onto the current schedule
            // The bounds check covers the index left behind by a search that found nothing.
            if (CurrentlyProcessedPM < PMSchedules.Count && CurrentlyProcessedPM >= 0 && PMSchedules[CurrentlyProcessedPM] != null)
                return PMSchedules[CurrentlyProcessedPM].LastPMRepairTime;
            return 0;
        }

        /// <summary>
        /// Called at the time of construction!
        /// </summary>
        public void InitPMScheduling(DateTime currentdate, int currentOpSeconds)
        {
            // A second call after a successful start throws. Reset clears Started so a new run can
            // begin.
            if (CurrentPMSchedule < 0 || CurrentPMSchedule >= PMSchedules.Count || Started)
                throw new Exception("PM Scheduling already started, cannot be started again!");

            // The activation callback must be set before this call, because every branch below
            // that starts a schedule invokes it.
            if (NewPMActivatedCallback == null)
                throw new Exception("The new pm schedule callback cannot be null!");
            if (!PMDefinition.Enable)
                return;

            if (PMDefinition.EnableDifferentPMs)
            {
                // Skips schedules with no limit (0) and schedules whose limit is already at or
                // below currentOpSeconds. Negative limits stop the skip.
                CurrentPMSchedule = 0; // looking for the first actual pm
                // Skip all defined PMs whose maximum has been reached before (currentOpSeconds) or has been defined without a limit 
                while (CurrentPMSchedule < PMSchedules.Count && ((PMUpperLimitSeconds[CurrentPMSchedule] > 0 && 
                    PMUpperLimitSeconds[CurrentPMSchedule] <= currentOpSeconds) || PMUpperLimitSeconds[CurrentPMSchedule] == 0))
                    CurrentPMSchedule++;
                // Past the end, or on an undefined limit, nothing starts. Started stays false in
                // that case.
                if (CurrentPMSchedule >= PMUpperLimitSeconds.Length || PMUpperLimitSeconds[CurrentPMSchedule] == 0)  // there is no pm to do
                    return;
                if (CurrentPMSchedule < PMSchedules.Count && PMSchedules[CurrentPMSchedule] != null)
                {
                    PMSchedules[CurrentPMSchedule].SetMaxLimitReachedCallback
                        (new PreventiveMaintenanceScheduleProcess.MaxLimitDelegate(PMMaxLimitReached));
                    PMSchedules[CurrentPMSchedule].NewPMCallback = new PreventiveMaintenanceScheduleProcess.NewPMDelegate(NewPMEvent);
                    PMSchedules[CurrentPMSchedule].StartPMScheduling(currentdate, currentOpSeconds);
                    // The limit is set after StartPMScheduling because SetMaximumEngineSeconds has
                    // no effect until the hour counter exists.
                    PMSchedules[CurrentPMSchedule].SetMaximumEngineSeconds((int)PMUpperLimitSeconds[CurrentPMSchedule]);
                    NewPMActivatedCallback(PMSchedules[CurrentPMSchedule]);
                }
            }
            else // Initialize the first and the only one
            {
                // Without different PMs, only schedule 0 ever runs, since CurrentPMSchedule is 0
                // after construction or Reset.
                PMSchedules[CurrentPMSchedule].SetMaxLimitReachedCallback
                            (new PreventiveMaintenanceScheduleProcess.MaxLimitDelegate(PMMaxLimitReached));
                PMSchedules[CurrentPMSchedule].NewPMCallback = new PreventiveMaintenanceScheduleProcess.NewPMDelegate(NewPMEvent);
                PMSchedules[CurrentPMSchedule].StartPMScheduling(currentdate, currentOpSeconds);
                NewPMActivatedCallback(PMSchedules[CurrentPMSchedule]);
            }

            // Started is only reached when a schedule was actually started. The early returns
            // above leave it false.
            Started = true;
        }

        /// <summary>
        /// reset/prepare the entity for an new run
        /// </summary>
        public void Reset()
        {
            // Reset keeps the upper limits and the callbacks. Only the run state and the queues
            // are cleared.
            Started = false;
            CurrentPMSchedule = 0;
            CurrentlyProcessedPM = -1;
            for (int a = 0; a < PMSchedules.Count; a++)
                if (PMSchedules[a] != null)
                    PMSchedules[a].Reset();
        }

        public void Terminate()
        {
            // Dropping the callbacks means later events from the schedules reach no listener.
            m_NewPMActivatedCallback = null;
            m_NewPMCallback = null;
            for (int a = 0; a < PMSchedules.Count; a++)
                if (PMSchedules[a] != null)
                    PMSchedules[a].Terminate();
        }

        /// <summary>
        /// Is called whenever a repair process is available for performing the current pm list
        /// </summary>
        /// <param name="entity2Repair"></param>
        public void Start2DoPM(CProcess entity2Repair)
        {
            // Start any of the processes to do their pm -> any rescheduled pm from a process with number <currentProcess will be executed, too!
            if (CurrentlyProcessedPM < 0 || CurrentlyProcessedPM >= PMSchedules.Count || (!PMSchedules[CurrentlyProcessedPM].IsEnabled))
            {
                // The search starts at 0, so queued jobs left in an earlier schedule are repaired
                // before those of the current one.
                for (CurrentlyProcessedPM = 0; CurrentlyProcessedPM < PMSchedules.Count; CurrentlyProcessedPM++)
                    if (PMSchedules[CurrentlyProcessedPM] != null && PMSchedules[CurrentlyProcessedPM].IsEnabled &&
                        PMSchedules[CurrentlyProcessedPM].NumberInToDoList > 0)
                        break;
            }

            if (CurrentlyProcessedPM < PMSchedules.Count && CurrentlyProcessedPM >= 0 && PMSchedules[CurrentlyProcessedPM] != null)
                PMSchedules[CurrentlyProcessedPM].Start2DoPM(entity2Repair);
        }

        public void Stop2DoPM()
        {
            if (CurrentlyProcessedPM >= 0 && CurrentlyProcessedPM < PMSchedules.Count && PMSchedules[CurrentlyProcessedPM] != null)
                PMSchedules[CurrentlyProcessedPM].Stop2DoPM();
        }
        /// <summary>
        /// Called at initialization!
        /// </summary>
        public double[] GetUpperLimitSeconds() { return PMUpperLimitSeconds; }

        /// <summary>
        /// hour is given in hours and stored in seconds. A value below the previous limit throws.
        /// Example: limits are [3600, 7200] and index 0 is set to 3 h. That gives 10800, and since
        /// 7200 &lt; 10800 the following limit is raised by 10800 - 3600 = 7200, to 14400.
        /// </summary>
        public void SetUpperLimit(int pmIndex, double hour)
        {
            if (pmIndex < 0 || pmIndex >= PMSchedules.Count)
                throw new Exception(String.Format("The upper limit index is out of range! It must be between 0 and {0}!",
                    PMSchedules.Count - 1));
            // Any processed pm's are before the value of hour?
            else if (pmIndex > 0 && hour > 0 && PMUpperLimitSeconds[pmIndex - 1] > 0 && PMUpperLimitSeconds[pmIndex - 1] >= (hour * 3600))
                throw new Exception("The precieding upper limit must be below the value for this index!");

            // Lower the upper limit of all following pms to enforce a maximum duration/distance between the pm works
            if (hour < 0)  // deactivate all following pms
            {
                // A negative hour deactivates this schedule and every later one by storing -1.
                hour = -1;
                for (int p = pmIndex + 1; p < PMSchedules.Count; p++)
                    PMUpperLimitSeconds[p] = hour;
            }
            else
            {
                hour *= 3600;
                // Later limits are shifted only when the next limit is already below the new
                // value. The shift stops at the first negative entry.
                if (pmIndex < PMSchedules.Count - 1 && PMUpperLimitSeconds[pmIndex + 1] >= 0 && PMUpperLimitSeconds[pmIndex + 1] < hour)
                {
                    double hourDif = hour - PMUpperLimitSeconds[pmIndex];  // diff to value before setting
                    // Increase all other active max values by the diff below the next active index
                    for (int p = pmIndex + 1; p < PMSchedules.Count && PMUpperLimitSeconds[p] >= 0; p++)
                        if (PMUpperLimitSeconds[p] > 0)
                            PMUpperLimitSeconds[p] += hourDif;
                }
            }
            PMUpperLimitSeconds[pmIndex] = hour;
        }

        public void Halt()
        {
            if (CurrentPMSchedule >= 0 && CurrentPMSchedule < PMSchedules.Count)
                PMSchedules[CurrentPMSchedule].Halt();
        }

        public void Continue()
        {
            if (CurrentPMSchedule >= 0 && CurrentPMSchedule < PMSchedules.Count)
                PMSchedules[CurrentPMSchedule].Continue();
        }

        // Used for PM-P1 only
        public void AddTimeToPerformPM(double time)
        {
            // All pms which are in processing have a time<>0
            if (TimeToDoPM > 0)
            {
                // total starts at the balancing time and adds each schedule's remaining time. It
                // decides when a negative balance is used up.
                double total = time; // take the max available, now check the pms in their starting order until we accounted for the all!
                for (int p = CurrentPMSchedule; p < PMSchedules.Count && PMSchedules[CurrentPMSchedule] != null; p++)
                {
                    // A schedule with no running repair ends the walk, so later schedules are
                    // never balanced past it.
                    if (PMSchedules[p].TimeToDoPM == 0)  // empty or  "done, disabled pms" -> can ignore these!
                        return;
                    total += PMSchedules[p].TimeToDoPM;
                    // Notice that the balancing time could "rescue" the current process - total is used for memorization only!
                    PMSchedules[p].AddTimeToPerformPM(time);
                    // With a negative time, the walk stops once the accumulated remaining time
                    // outweighs the reduction.
                    if (time < 0 && total > 0)  // fullfilled!
                        return;
                }
            }
        }

        /// <summary>
        /// Starts the next pm procedure or terminates the pm process for the entity
        /// </summary>
        protected virtual void PMMaxLimitReached()
        {
            // The index is advanced before the check, so the previous limit is still available at
            // CurrentPMSchedule - 1.
            CurrentPMSchedule++;
            if (PMDefinition.EnableDifferentPMs)
            {
                if (CurrentPMSchedule < PMUpperLimitSeconds.Length && PMUpperLimitSeconds[CurrentPMSchedule] != 0)
                {
                    // The calendar date is the simulation start plus the current scheduler time in
                    // seconds.
                    DateTime dt = Scheduler.StartSimulationDate.AddSeconds(Scheduler.scheduler().CurrentTime());
                    double previousHour = PMUpperLimitSeconds[CurrentPMSchedule - 1]; 

                    PMSchedules[CurrentPMSchedule].SetMaxLimitReachedCallback
                            (new PreventiveMaintenanceScheduleProcess.MaxLimitDelegate(PMMaxLimitReached));
                    PMSchedules[CurrentPMSchedule].NewPMCallback = new PreventiveMaintenanceScheduleProcess.NewPMDelegate(NewPMEvent);
                    // The next schedule counts operating hours from the previous limit, so the
                    // hour intervals continue from that boundary.
                    PMSchedules[CurrentPMSchedule].StartPMScheduling(dt, previousHour);
                    NewPMActivatedCallback(PMSchedules[CurrentPMSchedule]);
                    PMSchedules[CurrentPMSchedule].SetMaximumEngineSeconds((int)PMUpperLimitSeconds[CurrentPMSchedule]);
                }
            }
        }

        private void NewPMEvent(PreventiveMaintenanceBase.PMTypeEnum pmType)
        {
            if (m_NewPMCallback != null)
                m_NewPMCallback(pmType);
        }

        /// <summary>
        /// Returns the current sum of the available pms for all processes
        /// </summary>
        public int NumberOfPMwaiting
        {
            get
            {
                int total = 0;
                // Counts queued jobs in every schedule, not only the current one.
                for (int a = 0; a < PMSchedules.Count; a++)
                    if (PMSchedules[a] != null)
                        total += PMSchedules[a].NumberInToDoList;
                return total;
            }
        }

        public NewPMActivatedDelegate NewPMActivatedCallback 
        {
            get { return m_NewPMActivatedCallback; }
            set { m_NewPMActivatedCallback = value; }
        }

        public PreventiveMaintenanceScheduleProcess.NewPMDelegate NewPMCallback
        {
            set { m_NewPMCallback = value; }
        }

        public int NumberOfPMs
        {
            get { return PMSchedules.Count; }
        }

        /// <summary>
        /// The time left for doing the repair of the current scheduled pm
        /// </summary>
        public double TimeToDoPM 
        {
            get
            {
                // Past the last schedule, this returns 0, which also makes AddTimeToPerformPM do
                // nothing.
                if (CurrentPMSchedule < PMSchedules.Count && PMSchedules[CurrentPMSchedule] != null)
                    return PMSchedules[CurrentPMSchedule].TimeToDoPM;
                return 0;
            }
        }

        /// <summary>
        /// The sum of all repair times for all pms waiting for action
        /// </summary>
        public double TotalTimeForAllUndonePM
        { // the sum of all repair times of the PMs
            get
            {
                double total = 0;
                // The sum stops at the first null entry.
                for (int a = 0; a < PMSchedules.Count && PMSchedules[a] != null; a++)
                    total += PMSchedules[a].TotalTimeForAllUndonePM;
                return total;
            }
        }
    }
}
