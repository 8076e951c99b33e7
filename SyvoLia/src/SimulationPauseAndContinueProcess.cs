using System;
using System.Collections.Generic;
using System.Linq;

using SimCore;


namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// 
    /// </summary>
    public class SimulationPauseAndContinueProcess : CProcess
    {
        /// <summary>
        /// 
        /// </summary>
        public delegate double PausedDelegate(double simTime, bool timeIsLate);

        /// <summary>
        /// 
        /// </summary>
        private class PauseInfo
        {
            /// <summary>
            /// Simtime when it should happen, -1 for it happens now.
            /// </summary>
            public double Time;
            /// <summary>
            /// Called with the current simulation time and whether the event was already due when
            /// added. A non-negative return reschedules the event that many time units from now; a
            /// negative return drops it.
            /// </summary>
            public PausedDelegate PausedCallback;

            /// <summary>
            /// 
            /// </summary>
            /// <param name="time"></param>
            /// <param name="callback"></param>
            public PauseInfo(double time, PausedDelegate callback)
            {
                Time = time;
                PausedCallback = callback;
            }
        }

        #region Constructor
        private bool m_Enabled = true;
        private COrderList olWait = new COrderList();
        private List<PauseInfo> PauseList = new List<PauseInfo>();
        /// <summary>
        /// 
        /// </summary>
        public SimulationPauseAndContinueProcess()
            : base(false)
        {
        }
        #endregion

        #region CProcess Members

        /// <summary>
        /// 
        /// </summary>
        public override void Body()
        {
            bool terminated = false;
            PauseInfo pi = null;
            while (!terminated)
            {
                if (!(terminated = Terminated))
                {
                    // nothing in, wait
                    if (PauseList.Count == 0)
                    {
                        olWait.Wait(this);
                        if (PauseList.Count == 0)
                        {
                            continue;
                        }
                    }

                    // The list is not empty here; a wake-up with an empty list goes back round
                    // the loop.
                    pi = PauseList[0];
                    PauseList.RemoveAt(0);

                    // A time of -1 never satisfies this test, so pause-now entries skip the hold
                    // and run at once.
                    if (pi.Time > Simulator.Instance.CurrentSimulationTime)
                    {
                        Hold(pi.Time - Simulator.Instance.CurrentSimulationTime);
                    }

                    // pause now or the pause time is late
                    if ((pi.Time == -1) || (pi.Time <= Simulator.Instance.CurrentSimulationTime))
                    {
                        double simTime = pi.PausedCallback(Simulator.Instance.CurrentSimulationTime, false);
                        if (simTime >= 0)
                        {
                            // The returned delay is relative. For example, a return of 30 at time
                            // 100 re-queues the event for time 130.
                            pi.Time = simTime + Simulator.Instance.CurrentSimulationTime;
                            AddAndSortPauseInfo(pi);
                        }
                    }
                    else // add the item into the sort list
                    {
                        AddAndSortPauseInfo(pi);
                    }
                }
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// 
        /// </summary>
        /// <param name="callback"></param>
        public void PauseNow(PausedDelegate callback)
        {
            PauseInfo pi = new PauseInfo(-1, callback);

            AddAndSortPauseInfo(pi);
        }

        /// <summary>
        /// Adds an event that should happen when the simTime is reached.
        /// </summary>
        /// <param name="simTime"></param>
        /// <param name="callback"></param>
        public void AddPauseEvent(double simTime, PausedDelegate callback)
        {
            // A time of -1 is accepted as "now". Any other time not later than the current time
            // runs the callback immediately, with timeIsLate set to true, instead of queuing it.
            if ((simTime == -1) || (Simulator.Instance.CurrentSimulationTime < simTime))
            {
                PauseInfo pi = new PauseInfo(simTime, callback);
                AddAndSortPauseInfo(pi);
            }
            else
            {
                callback(simTime, true);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void Reset()
        {
            PauseList.Clear();
            olWait.Clear();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pi"></param>
        private void AddAndSortPauseInfo(PauseInfo pi)
        {
            // put the item into a sort list
            int i = 0;
            // Entries with an equal time go in front of existing ones, and -1 sorts ahead of every
            // real time. A newly added entry can therefore preempt others due at the same moment.
            while ((i < PauseList.Count) && (PauseList[i].Time < pi.Time))
            {
                i++;
            }
            PauseList.Insert(i, pi);

            // We have something new in the list, this is at the first spot, so we need to check the pause time
            if (i == 0)
            {
                // decide if we have to reactivate the main process
                if (olWait.Current != 0)
                {
                    // Wakes the body if it is blocked on the empty list. Otherwise Activate
                    // interrupts its current hold so that it can recheck the new first entry.
                    olWait.Order();
                }
                else
                {
                    Activate();
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// 
        /// </summary>
        public bool Enabled
        {
            get { return m_Enabled; }
            set 
            { 
                // Enabling only releases waiters on olWait. m_Enabled is not consulted anywhere in
                // Body.
                if (value) olWait.Order();
                m_Enabled = value; 
            }
        }
        #endregion

    }
}
