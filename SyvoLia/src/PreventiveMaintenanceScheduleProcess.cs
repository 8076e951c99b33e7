using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    public class PreventiveMaintenanceScheduleProcess
    {
        public delegate void PMCallbackDelegate(int index, bool upperLimit);
        public delegate void MaxLimitDelegate();
        public delegate void NewPMDelegate(PreventiveMaintenanceBase.PMTypeEnum pmType);
        
        public bool PMStopped;
        private PreventiveMaintenanceSchedule PMData;

        private bool Started;
        private List<ToDoInfo> ToDoList = new List<ToDoInfo>();
        private PreventiveMaintenanceCalendar PMCalendar;
        private PrenetiveMaintenanceHour PMHours;
        private bool MaximumReached;
        private PreventiveMaintenanceScheduleProcess.MaxLimitDelegate MaxLimitCallback;
        private COrderList OLRepair = new COrderList();
        private CProcess RepairProcess;
        private double timeToDoPM;
        private NewPMDelegate newPMCallback;

        public PreventiveMaintenanceScheduleProcess(PreventiveMaintenanceSchedule pm, MaxLimitDelegate callback)
        {
            MaxLimitCallback = callback;
            PMData = pm;
        }

        public void Halt()
        {
            if (PMHours != null)
                PMHours.Halt();
        }

        public void Continue()
        {
            if (PMHours != null)
                PMHours.Continue();
        }
        internal void StartPMScheduling(DateTime currentdate, double currentOpSeconds)
        {
            if (MaxLimitCallback == null)
                throw new Exception("Call-back function - maximum reached - for preventive maintenance cannot be null!");

            // A repeated start is ignored until Terminate or Reset clears Started.
            if (Started)
                return;

            // Both triggers report through PMCallBack, so jobs from either source share one queue
            // in arrival order.
            PMCalendar = new PreventiveMaintenanceCalendar(PMData.PMList, new PMCallbackDelegate(PMCallBack), currentdate);
            PMHours = new PrenetiveMaintenanceHour(PMData.PMList, new PMCallbackDelegate(PMCallBack), currentOpSeconds);

            PMCalendar.Activate();
            PMHours.Activate();

            Started = true;
        }

        /// <summary>
        /// Remove all scheduled pm events 
        /// </summary>
        public void Terminate()
        {
            if (PMCalendar != null)
                PMCalendar.terminate();
            if (PMHours != null)
                PMHours.terminate();
            newPMCallback = null;
            Started = false;
        }

        public void Start2DoPM(CProcess entity2Repair)
        {
            if (ToDoList.Count == 0)
                return;

            ToDoInfo info = ToDoList[0];
            timeToDoPM = info.RepairTime;
            double t = Scheduler.scheduler().CurrentTime();
            RepairProcess = entity2Repair;
            // Hold blocks for the repair time. Stop2DoPM can end it early through ReActivate,
            // which is why the elapsed time is measured afterwards.
            RepairProcess.Hold(TimeToDoPM);
            // if it was canceled prematurely, calc the true repair time (maintained for balancing processes, e.g. P1
            double e = Scheduler.scheduler().CurrentTime();
            timeToDoPM -= e - t;
            // Rounding to 2 decimals lets a fully served hold come out as exactly 0 despite
            // floating-point residue.
            timeToDoPM = Math.Round(TimeToDoPM, 2);
            if (TimeToDoPM < 0)
                throw new Exception("Time to repair is below zero!!");
            else if (timeToDoPM == 0)
            {
                // A finished job leaves the queue. Stop2DoPM then sees a remaining time of 0 and
                // calls Order instead of ReActivate.
                ToDoList.RemoveAt(0); // was done
                Stop2DoPM();
            }
            else
            {
                // An interrupted job stays at the front with only its remaining time.
                info.RepairTime = timeToDoPM;
                info.TimeReported = e;                
            }
        }

        public void Stop2DoPM()
        {
            if (RepairProcess == null)
                return;

            // A nonzero remaining time means the hold is still running and must be ended. A zero
            // means the repair finished normally.
            if (TimeToDoPM != 0)
                RepairProcess.ReActivate();
            else
                OLRepair.Order();
            RepairProcess = null; // no new cancelation possible!
        }

        /// <summary>
        /// reset/prepare the entity for an new run
        /// </summary>
        public void Reset()
        {
            // Reset keeps the old triggers. Clearing Started lets the next StartPMScheduling
            // create new ones.
            Started = false;
            ToDoList.Clear();
            MaximumReached = false;
            PMStopped = false;
        }

        /// <summary>
        /// When scheduling multiple pms per process, e.g. activate the pm-load mover S0, S1, S2 one after the other
        /// </summary>
        public void SetMaximumEngineSeconds(int maxSeconds)
        {
            if (PMHours != null)
                PMHours.MaxUpperLimitSeconds = maxSeconds;
        }

        public void SetMaxLimitReachedCallback(MaxLimitDelegate callback)
        {
            MaxLimitCallback = callback;
        }

        public void StopPM()
        {
            if (!PMStopped)
            {
                PMCalendar.Halt();
                PMHours.Halt();
                PMStopped = true;
            }
        }

        public void StartPM()
        {
            if (PMStopped)
            {
                PMCalendar.StartPM(PMData.PMList);
                PMHours.Continue();
                PMStopped = false;
            }
        }

        // Used for PM-P1 only
        public void AddTimeToPerformPM(double time)
        {
            // Example: the queue is [100, 50] and time is -120. The first job drops out and -20 is
            // left. The second becomes 30. A positive time always lengthens the front job.
            while (time != 0 && ToDoList.Count > 0)
                if (ToDoList[0].RepairTime + time > 0)
                { // current pm repair time can be balanced, it stays first in queue but use less (if t<0) or more time (t>0) for repair!
                    ToDoList[0].RepairTime += time;
                    timeToDoPM += time;
                    time = 0; // done
                }
                else // not enough to rescue PM in the first queue
                {
                    time += ToDoList[0].RepairTime; // the rest is reduced by the time needed for PM - t<0, it gets shorter!
                    // Once the removed job's time covers the reduction, the rest of the balance is
                    // discarded.
                    if (time >= 0) // PM can be rescued on following processes
                        time = 0;
                    ToDoList.RemoveAt(0); // remove the first pm and contine for the rest of t, if t>0 ok again (pm done, balance time left), else we heal the hour guy
                    timeToDoPM = 0; // This process is empty, the first PM was removed
                }
        }

        private void PMCallBack(int pmIndex, bool limitReached)
        {
            // MaximumReached is set before the callback, so IsEnabled then depends only on the
            // queue. The calendar is halted after the next schedule may already have been started.
            if (limitReached)
            {
                MaximumReached = true;
                MaxLimitCallback();
                PMCalendar.Halt();
            }
            // A negative index only signals the limit, and no job is queued.
            if (pmIndex >= 0)
            {
                ToDoInfo info = new ToDoInfo();
                info.RepairTime = PMData.PMList[pmIndex].TimeToPerformInSeconds;
                info.TimeReported = Scheduler.scheduler().CurrentTime();
                info.Type = PMData.PMList[pmIndex].Type;
                ToDoList.Add(info);
                if (newPMCallback != null)
                    newPMCallback(PMData.PMList[pmIndex].Type);
            }
        }

        /// <summary>
        /// Time to do the last available pm
        /// </summary>
        public double LastPMRepairTime
        {
            get
            {
                // This is the repair time of the most recently queued job, not the one being
                // worked on.
                return ToDoList.Count > 0 ? ToDoList[ToDoList.Count - 1].RepairTime : 0;
            }
        }

        /// <summary>
        /// The sum of all repair times for all pms waiting for action
        /// </summary>
        public double TotalTimeForAllUndonePM
        {
            get
            {
                double total = 0;
                for (int a = 0; a < ToDoList.Count; a++)
                    total += ToDoList[a].RepairTime;
                return total;
            }
        }

        /// <summary>
        /// The time  for the current pm, could be set lower if a treshold is exceeded (e.g. automatic balancing while pm is in processing)
        /// </summary>
        public double TimeToDoPM 
        {
            get { return timeToDoPM; }
        }

        public int NumberInToDoList 
        {
            get { return ToDoList.Count; }
        }

        public bool IsEnabled
        {
            get
            {
                // A schedule that has hit its limit stays enabled until its queue is empty.
                return !MaximumReached || ToDoList.Count != 0;
            }
        }

        public NewPMDelegate NewPMCallback 
        {
            set { newPMCallback = value; }
        }
    }
}
