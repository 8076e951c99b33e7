using System;
using System.Collections.Generic;
using System.Linq;

using SimCore;


namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// 
    /// </summary>
    public class WaitPauseAndContinueProcess : CProcess
    {
        public enum StateEnum { NotExisting, Paused, Active, Other};

        /// <summary>
        /// 
        /// </summary>
        public delegate void CallbackDelegate(short processTypeID);

        /// <summary>
        /// 
        /// </summary>
        private class ObjectInfo
        {
            /// <summary>
            /// ID of the event in the layout, can be GuiID or ProductionTargetID
            /// Should be unique over all events
            /// </summary>
            public Guid ID = Guid.Empty;
            /// <summary>
            /// ID of the type of processing
            /// </summary>
            public short ProcessTypeID;
            /// <summary>
            /// Simulation time for the time until event should happen
            /// </summary>
            public double SimulationEventTime = -1;
            /// <summary>
            /// Time until the event should happen
            /// </summary>
            public double TimeUntilEvent = -1;
            /// <summary>
            /// When we pause, save the callback delegate here
            /// </summary>
            public CallbackDelegate PausedCallback;

            /// <summary>
            /// 
            /// </summary>
            /// <param name="id"></param>
            /// <param name="processTypeID"></param>
            /// <param name="timeUntilEvent"></param>
            /// <param name="callback"></param>
            public ObjectInfo(Guid id, short processTypeID, double timeUntilEvent, CallbackDelegate callback)
            {
                ID = id;
                ProcessTypeID = processTypeID;
                TimeUntilEvent = timeUntilEvent;
                // Stores an absolute event time. For example, a delay of 20 created at time 50 is
                // due at 70.
                SimulationEventTime = Simulator.Instance.CurrentSimulationTime + timeUntilEvent;
                PausedCallback = callback;
            }
        }

        #region Constructor
        private bool m_Enabled = true;
        private COrderList olWait = new COrderList();
        private List<ObjectInfo> ObjectList = new List<ObjectInfo>();
        private List<ObjectInfo> PausedObjectList = new List<ObjectInfo>();
        private List<ObjectInfo> InactiveObjectList = new List<ObjectInfo>();
        /// <summary>
        /// Cleared by PauseNow and AddAndSortObjectInfo before they reactivate the body. A hold
        /// interrupted that way then skips the callback, and the loop re-reads the new head of the
        /// list.
        /// </summary>
        private bool ProcessObject = true;

        /// <summary>
        /// 
        /// </summary>
        public WaitPauseAndContinueProcess()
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
            ObjectInfo oi = null;
            while (!terminated)
            {
                if (!(terminated = Terminated))
                {
                    // nothing in, wait
                    if ((ObjectList.Count == 0) || !m_Enabled)
                    {
                        olWait.Wait(this);
                    }

                    // may happen when wait is activated after new entry into the list
                    if ((ObjectList.Count != 0) && m_Enabled)
                    {
                        ProcessObject = true;
                        oi = ObjectList[0];

                        // The head is only peeked here and not removed, because an interrupting
                        // PauseNow may have taken it out of the list while the process was held.
                        if (oi.SimulationEventTime > Simulator.Instance.CurrentSimulationTime)
                        {
                            Hold(oi.SimulationEventTime - Simulator.Instance.CurrentSimulationTime);
                        }

                        if (ProcessObject && m_Enabled)
                        {
                            // remove from top of list
                            ObjectList.RemoveAt(0);
                            // Finished objects are parked in this list so that AddObject can reuse
                            // them for the same ID and process type.
                            InactiveObjectList.Add(oi);
                            // and activate callback
                            oi.PausedCallback(oi.ProcessTypeID);
                        }
                    }
                }
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// pauses the processing of the object identifyed by id (id should be unique)
        /// </summary>
        /// <param name="id"></param>
        public void PauseNow(Guid objectID, short processTypeID)
        {
            int index = ObjectList.FindIndex(o => ((o.ID == objectID) && (o.ProcessTypeID == processTypeID)));

            if (index >= 0)
            {
                ObjectInfo oi = ObjectList[index];
                ObjectList.RemoveAt(index);
                PausedObjectList.Add(oi);
                // Keeps the remaining delay so that Continue can resume from it. For example, due
                // at 70 and paused at 55 leaves 15.
                oi.TimeUntilEvent = oi.SimulationEventTime - Simulator.Instance.CurrentSimulationTime;

                // if it is the first item, process was maby processed
                if (index == 0)
                {
                    // The body is holding for this entry, so it must be woken and told not to fire
                    // the entry it was waiting on.
                    ProcessObject = false;
                    ReActivate();
                }
            }
        }

        /// <summary>
        /// Continues the paused object identified by id (id should be unique)
        /// </summary>
        /// <param name="id"></param>
        public void Continue(Guid objectID, short processTypeID)
        {
            int index = PausedObjectList.FindIndex(o => ((o.ID == objectID) && (o.ProcessTypeID == processTypeID)));

            if (index >= 0)
            {
                ObjectInfo oi = PausedObjectList[index];
                PausedObjectList.RemoveAt(index);
                // The resume time is counted from now, so the time spent paused is not counted
                // toward the delay.
                oi.SimulationEventTime = Simulator.Instance.CurrentSimulationTime + oi.TimeUntilEvent;
                AddAndSortObjectInfo(oi);
            }
        }

        /// <summary>
        /// For each object set to wait, only one instance can be between this event time and time until event
        /// </summary>
        /// <param name="id"></param>
        /// <param name="processTypeID"></param>
        /// <param name="timeUntilEvent"></param>
        /// <param name="callback"></param>
        public void AddObject(Guid objectID, short processTypeID, double timeUntilEvent, CallbackDelegate callback)
        {
            // A zero or negative delay is ignored and nothing is scheduled.
            if (timeUntilEvent > 0)
            {
                int index = InactiveObjectList.FindIndex(o => ((o.ID == objectID) && (o.ProcessTypeID == processTypeID)));
                ObjectInfo oi = null;

                // Reuse instead of creating new
                if (index >= 0)
                {
                    // A reused entry keeps the callback it was created with, and the callback
                    // passed in now is ignored. Nothing here stops a second entry with the same
                    // key if one is already active or paused.
                    oi = InactiveObjectList[index];
                    InactiveObjectList.RemoveAt(index);
                    oi.TimeUntilEvent = timeUntilEvent;
                    oi.SimulationEventTime = Simulator.Instance.CurrentSimulationTime + timeUntilEvent;
                }
                else
                {
                    oi = new ObjectInfo(objectID, processTypeID, timeUntilEvent, callback);
                }
                AddAndSortObjectInfo(oi);
            }
        }

        /// <summary>
        /// Returns whether the object is paused, active or not existing
        /// </summary>
        /// <param name="objectID"></param>
        /// <returns>Three different values depending on the state</returns>
        public StateEnum GetState(Guid objectID, short processTypeID)
        {
            int index = PausedObjectList.FindIndex(o => ((o.ID == objectID) && (o.ProcessTypeID == processTypeID)));

            if (index >= 0)
            {
                return StateEnum.Paused;
            }

            index = ObjectList.FindIndex(o => ((o.ID == objectID) && (o.ProcessTypeID == processTypeID)));

            if (index >= 0)
            {
                return StateEnum.Active;
            }
            else
            {
                return StateEnum.NotExisting;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void Reset()
        {
            ObjectList.Clear();
            PausedObjectList.Clear();
            InactiveObjectList.Clear();
            olWait.Clear();
            ProcessObject = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pi"></param>
        private void AddAndSortObjectInfo(ObjectInfo oi)
        {
            // put the item into a sort list
            int i = 0;
            // Equal times go in front of existing entries, so the newest object among simultaneous
            // events fires first.
            while ((i < ObjectList.Count) && (ObjectList[i].SimulationEventTime < oi.SimulationEventTime))
            {
                i++;
            }
            ObjectList.Insert(i, oi);

            // We have something new in the list, this is at the first spot, so we need to check the pause time
            if (i == 0)
            {
                // decide if we have to reactivate the main process
                if (olWait.Current != 0)
                {
                    olWait.Order();
                }
                else
                {
                    // The body is not waiting on olWait, so it is holding or running. It is forced
                    // to re-evaluate without firing its current head.
                    ProcessObject = false;
                    ReActivate();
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
                // demand to become enabled
                if (value)
                {
                    olWait.Order();
                }
                m_Enabled = value;
            }
        }
        
        #endregion

    }
}
