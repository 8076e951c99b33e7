using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SimCore
{
    [Serializable]
    public class CPM : ISerializable
    {
        #region PM Schedules
        /// <summary>
        /// Set by StopPM and cleared by StartPM and reset, so repeated StopPM or StartPM calls do
        /// nothing.
        /// </summary>
        public bool PMStopped;
        /// <summary>
        /// Makes StartPMScheduling run once until Terminate or reset clears it.
        /// </summary>
        bool Started = false;
        public delegate void PMCallbackDelegate(int Index, bool UpperLimit);
        public delegate void MaxLimitDelegate();
        public delegate void NewPMDelegate(CPMBase.PMTypeEnum pmType);

        /// <summary>
        /// Four fixed slots. This array instance is passed to both schedulers, so a SetPM after
        /// start changes what they read.
        /// </summary>
        CPMBase[] PMList = new CPMBase[4];
        CPMCalendar PMCalendar = null;
        CPMHour PMHours = null;

        /// <summary>
        /// Due PM work in report order. Start2DoPM always works on index 0, and CheckPMList trims
        /// items against elapsed intervals.
        /// </summary>
        List<ToDoInfo> ToDoList = new List<ToDoInfo>();
        bool MaximumReached = false;
        MaxLimitDelegate MaxLimitCallback;

        CProcess RepairProcess;
        /// <summary>
        /// Repair seconds still left after the latest Start2DoPM hold, rounded to two decimals.
        /// Stop2DoPM reads it to choose between ordering OLRepair and reactivating the process.
        /// </summary>
        double m_Time4PM = 0;

        NewPMDelegate m_NewPMCallback;
        #endregion //PM Schedules

        COrderList OLRepair = new COrderList();
        public CPM(MaxLimitDelegate callback)
        {
            MaxLimitCallback = callback;
        }


        #region Serialization
        /// <summary>
        /// Restores only the PM slots. Each index reads its presence flag and, when it is true, the
        /// stored CPMBase; the schedulers, to-do list and callbacks keep their field defaults.
        /// </summary>
        protected CPM(SerializationInfo info, StreamingContext context)
        {
            for (int i = 0; i < PMList.Length; i++)
            {
                if (info.GetBoolean(String.Format("PMbase{0}", i)))
                    PMList[i] = (CPMBase)info.GetValue(String.Format("PMbase{0}data", i), typeof(CPMBase));
            }
        }

        /// <summary>
        /// Writes a PMbase{i} flag for every slot and PMbase{i}data only for filled ones, which is
        /// the pairing the serialization constructor reads back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            for (int i = 0; i < PMList.Length; i++)
            {
                if (PMList[i] == null)
                    info.AddValue(string.Format("PMbase{0}", i), false);
                else
                {
                    info.AddValue(string.Format("PMbase{0}", i), true);
                    info.AddValue(string.Format("PMbase{0}data", i), PMList[i]);
                }
            }
        }
        #endregion // Serialization

        #region Public Methods
        /// <summary>
        /// Accepts only indices 0 to 3, matching PMList's length. A null pm simply empties the
        /// slot.
        /// </summary>
        public void SetPM(CPMBase pm, int Index)
        {   
            if (Index < 0 || Index > 3)
                throw new Exception("Adding new preventive maintenances must be on index 0 to 3!");
            this.PMList[Index] = pm;
        }

        public CPMBase GetPM(int Index, bool CreateIfNotExist)
        {
            if (Index < 0 || Index > 3)
                throw new Exception("Getting a preventive maintenances must be on index 0 to 3!");
            // A missing slot is filled with a new CPMBase only when CreateIfNotExist is set.
            if (PMList[Index] == null && CreateIfNotExist)
                PMList[Index] = new CPMBase();
            return PMList[Index];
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

        /// <summary>
        /// MaxLimitCallback must be set first. Both schedulers get the same PMList and PMCallBack:
        /// the calendar is anchored at currentdate and the hour scheduler at currentOpSeconds. Both
        /// are activated before Started is set.
        /// </summary>
        public void StartPMScheduling(DateTime currentdate, double currentOpSeconds)
        {
            if (this.MaxLimitCallback == null)
                throw new Exception("Call-back function - maximum reached - for preventive maintenance cannot be null!");
            if (Started)
                return;
            PMCalendar = new CPMCalendar(PMList, PMCallBack, currentdate);
            PMHours = new CPMHour(PMList, PMCallBack, currentOpSeconds);
            PMCalendar.Activate();
            PMHours.Activate();
            Started = true;
        }

        /// <summary>
        /// Terminates whichever schedulers exist and drops the new-PM listener. With Started
        /// cleared, the next StartPMScheduling builds fresh schedulers.
        /// </summary>
        public void Terminate()
        {
            if (PMCalendar != null)
                PMCalendar.terminate();
            if (PMHours != null)
                this.PMHours.terminate();
            m_NewPMCallback = null;
            Started = false;
        }

        /// <summary>
        /// Called by both schedulers. A limit signal latches MaximumReached, informs the owner and
        /// disables the calendar. A non-negative index also queues that slot's serve time, stamped
        /// with the current scheduler time. The hour scheduler sends index -1 with true when it has
        /// no hour-based slot, so only the limit part runs.
        /// </summary>
        public virtual void PMCallBack(int PMIndex, bool LimitReached)
        {
            if (LimitReached)
            {
                MaximumReached = true;
                MaxLimitCallback();
                PMCalendar.Disable();
            }
            if (PMIndex >= 0)
            {
                ToDoInfo toDoItem = new ToDoInfo();

                toDoItem.RepairTime = this.PMList[PMIndex].Time2ServeSeconds;
                toDoItem.TimeReported = Scheduler.scheduler().CurrentTime();
                toDoItem.Type = PMList[PMIndex].Type;
                ToDoList.Add(toDoItem);

                if (m_NewPMCallback != null)
                    m_NewPMCallback(PMList[PMIndex].Type);
            }
        }

        /// <summary>
        /// Works on the head item only. The process holds for the item's repair time, and the
        /// simulated time that actually passed is subtracted, so an interrupted hold leaves a
        /// positive remainder. Example: RepairTime 3600 interrupted after 1000 seconds leaves 2600,
        /// stored back with TimeReported set to the resume time. A zero remainder removes the item
        /// and calls Stop2DoPM.
        /// </summary>
        public void Start2DoPM(CProcess Entity2Repair)
        {
            if (ToDoList.Count == 0)
                return;
            ToDoInfo toDoItem = ToDoList[0];
            m_Time4PM = toDoItem.RepairTime;
            double CurrentTime = Scheduler.scheduler().CurrentTime();
            RepairProcess = Entity2Repair;
            RepairProcess.Hold(Time4PM);
            double timeAfterHold = Scheduler.scheduler().CurrentTime();

            m_Time4PM = m_Time4PM - (timeAfterHold - CurrentTime);
             
          // Rounding makes a completed hold compare exactly equal to zero instead of leaving
          // floating-point residue.
          m_Time4PM = Math.Round(Time4PM, 2);
            if( Time4PM < 0 )
                throw new Exception("Time to repair is below zero!!");
            if (Time4PM == 0)
            {
                ToDoList.RemoveAt(0);
                this.Stop2DoPM();
            }
            else
            {
                // the part of pm left must stay in to-do-list. and change nr of 2 serve
                toDoItem.RepairTime = Time4PM;
                toDoItem.TimeReported = timeAfterHold;
            }
        }

        /// <summary>
        /// Does nothing unless Start2DoPM left a process. A finished repair (Time4PM 0) orders
        /// OLRepair, and an unfinished one reactivates the held process early. RepairProcess is
        /// cleared in both cases.
        /// </summary>
        public void Stop2DoPM()
        {
            if (RepairProcess == null)
                return;
            if (Time4PM == 0)
                OLRepair.Order();
            else
                RepairProcess.ReActivate();
            RepairProcess = null;
        }

        /// <summary>
        /// Needs both schedulers created by StartPMScheduling. Each of them re-reads PMList.
        /// </summary>
        public void Restart(int currentOpHours, int MaxLimit)
        {
            PMCalendar.Restart(PMList);
            PMHours.Restart(PMList, currentOpHours, MaxLimit);
        }

        /// <summary>
        /// Returns false with a message only when all four slots are null. A single filled slot is
        /// enough to pass.
        /// </summary>
        public bool Validate(ref string Message)
        {
            int i = 0;
            Message = "";

            for (i = 0; i < PMList.Length; i++)
                if (PMList[i] != null) break;
            if (i >= PMList.Length)
                Message += String.Format("All PM entries cannot be empty!");

            if (Message.Length == 0) return true;
            return false;
        }

        /// <summary>
        /// Clears run state but leaves PMList, the schedulers and the callbacks as they are.
        /// </summary>
        public void reset()
        {
            Started = false;
            ToDoList.Clear();
            MaximumReached = false;
            this.PMStopped = false;
        }
        #endregion //Public Methods

        /// <summary>
        /// The copy shares MaxLimitCallback and gets a Clone of each filled slot. Its schedulers
        /// and to-do list start empty.
        /// </summary>
        public CPM Clone()
        {
            CPM c = new CPM(MaxLimitCallback);

            for (int i = 0; i < this.PMList.Length; i++)
                if (this.PMList[i] != null)
                    c.PMList[i] = this.PMList[i].Clone();
            return c;
        }

        /// <summary>
        /// Ignored before StartPMScheduling because PMHours does not exist yet. The CPMHour setter
        /// validates the value.
        /// </summary>
        public void SetMaximumEngineSeconds(int MaxSeconds)
        {
            if (PMHours != null)
                PMHours.MaxUpperLimitSeconds = MaxSeconds;
        }

        public void SetMaxLimitReachedCallback(MaxLimitDelegate callback)
        {
            this.MaxLimitCallback = callback;
        }

        /// <summary>
        /// Charges the interval start..end against each item reported before end. An item finished
        /// by end is removed, and i-- keeps the loop on the next item. An item whose span covers
        /// the whole interval loses end-start seconds; otherwise it keeps only the part after end.
        /// Example: TimeReported 100, RepairTime 50, interval 110..130 falls in the second branch
        /// and leaves 30.
        /// </summary>
        public void CheckPMList(double start, double end)
        {
            ToDoInfo toDoItem;
            for (int i = 0; i < ToDoList.Count; i++)
            {
                toDoItem = ToDoList[i];
                if (toDoItem.TimeReported < end)
                {
                    if ((toDoItem.RepairTime + toDoItem.TimeReported) <= end)
                        ToDoList.RemoveAt(i--);
                    else if (start >= toDoItem.TimeReported && end <= (toDoItem.TimeReported + toDoItem.RepairTime))
                        toDoItem.RepairTime -= end - start;
                    else 
                        toDoItem.RepairTime = toDoItem.RepairTime + toDoItem.TimeReported - end;
                }
            }
        }


        /// <summary>
        /// Disables the calendar and takes down the hour resource only once. Needs the schedulers
        /// to exist.
        /// </summary>
        public void StopPM()
        {   
            if (!PMStopped)
            {
                PMCalendar.Disable();
                PMHours.Halt();
                PMStopped = true;
            }
        }

        /// <summary>
        /// Only after a StopPM: recomputes calendar dates from PMList, releases the calendar and
        /// brings the hour resource back up.
        /// </summary>
        public void StartPM()
        {
            if (PMStopped)
            {
                this.PMCalendar.StartPM(PMList);
                PMHours.Continue();
                PMStopped = false;
            }
        }
        #region Properties
        public bool IsPMNeeded
        {
            get { return (ToDoList.Count > 0); }
        }

        public int NumberOfBasePM
        {
            get { return PMList.Length; }
        }

        public double Time4PM
        {
            get { return m_Time4PM; }
        }

        public int NumberInToDoList
        {
            get { return ToDoList.Count; }
        }
        public bool IsDisabled
        {
            get { return MaximumReached && (ToDoList.Count == 0); }
        }

        public NewPMDelegate NewPMCallback
        {
            set { m_NewPMCallback = value; }
        }
        #endregion //Properties
    }
    /// <summary>
    /// One due PM job: seconds of work still left, the scheduler time it was reported or last
    /// resumed, and its PM kind.
    /// </summary>
    [Serializable]
    public class ToDoInfo
    {
        public double RepairTime;
        public double TimeReported;
        public CPMBase.PMTypeEnum Type;
    }
}
