using SimCore;
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This process will call event handlers when pauses, pausing and continueing occur
    /// </summary>
    public class PauseAndContinueProcess : CProcess
    {
        /// <summary>
        /// Enabled flag
        /// </summary>
        bool m_Enabled = true;
        /// <summary>
        /// Notification method
        /// </summary>
        /// <param name="simTime"></param>
        /// <param name="timeIsLate"></param>
        public delegate void PausedDelegate(double simTime,bool timeIsLate);
        /// <summary>
        /// Used for notification
        /// </summary>
        public class PauseInfo
        {
            public double Time;
            public PausedDelegate PausedCallback;
            public PauseInfo(double time, PausedDelegate callback)
            {
                Time = time;
                PausedCallback = callback;
            }
        }
        /// <summary>
        /// Constructs the process
        /// </summary>
        public PauseAndContinueProcess() : base(false) 
        { }
        COrderList olWait = new COrderList();
        /// <summary>
        /// Set of PauseInfo objects
        /// </summary>
        List<PauseInfo> PauseList = new List<PauseInfo>();
        /// <summary>
        /// Main activity
        /// </summary>
        public override void Body()
        {
            bool isTerminated = false;
            PauseInfo pi = null;
            while(!isTerminated)
            {
                if (!(isTerminated = Terminated))
                {
                    if (PauseList.Count == 0)
                    {
                        // Blocks until AddAndSortPauseInfo or Enabled orders it; the list is
                        // checked again when it resumes.
                        olWait.Wait(this);
                        continue;
                    }
                    pi = PauseList[0];
                    PauseList.RemoveAt(0);
                    // Holds until the entry's time; if an earlier entry arrives meanwhile, the
                    // time no longer matches and the entry is requeued.
                    if (pi.Time > Simulator.Instance.CurrentSimulationTime)
                    {
                        Hold(pi.Time - Simulator.Instance.CurrentSimulationTime);
                    }
                    // -1 marks an immediate pause; it sorts before every timed entry.
                    if (pi.Time == -1 || pi.Time <= Simulator.Instance.CurrentSimulationTime)
                    {
                        pi.PausedCallback(Simulator.Instance.CurrentSimulationTime,false);
                    }
                    else
                    {
                        AddAndSortPauseInfo(pi);
                    }
                }
            }
        }
        /// <summary>
        /// Pauses immediatly
        /// </summary>
        /// <param name="callback">Delegate to call on pause</param>
        public void PauseNow(PausedDelegate callback)
        {
            PauseInfo pi = new PauseInfo(-1, callback);
            AddAndSortPauseInfo(pi);
        }
        /// <summary>
        /// Adds a pause event at given simulation time
        /// </summary>
        /// <param name="simTime">Simulation time</param>
        /// <param name="callback">Delegate to be called on pause</param>
        public void AddPauseEvent(double simTime,PausedDelegate callback)
        {
            if (simTime == -1 || Simulator.Instance.CurrentSimulationTime < simTime)
            {
                PauseInfo pi = new PauseInfo(simTime, callback);
                AddAndSortPauseInfo(pi);
            }
            else
            {
                // Times already past call back at once, with timeIsLate true.
                callback(simTime, true);
            }
        }
        /// <summary>
        /// Resets the process (removes all obsolete schedules)
        /// </summary>
        public void reset()
        {
            PauseList.Clear();
            olWait.Clear();
        }
        /// <summary>
        /// Adds, sorts and (de-)activates pause event process
        /// </summary>
        /// <param name="pi">Calculated PauseInfo</param>
        private void AddAndSortPauseInfo(PauseInfo pi)
        {
            int i = 0;
            for (i = 0; i < PauseList.Count; i++)
            {
                // Inserts before entries with an equal time, so the newest of equal times runs
                // first.
                if (PauseList[i].Time >= pi.Time)
                {
                    break;
                }
            }
            PauseList.Insert(i, pi);
            // A new head entry must wake the process, either from its wait or by reactivating it.
            if (i == 0)
            {
                if (olWait.Current != 0)
                {
                    olWait.Order(); //If order in orderList, accept
                }
                else
                { 
                    Activate();
                }
            }
        }

        /// <summary>
        /// Enabled flag; enabling wakes up a waiting process
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                // Enabling wakes a waiting process; the flag itself is not read elsewhere in this
                // class.
                if (value)
                {
                    olWait.Order();
                }
                m_Enabled = value;
            }
        }
    }
}
