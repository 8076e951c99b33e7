using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;
namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A holder to check if all trigger events fired
    /// </summary>
    public class DependentObjectInfoList : List<DependentObjectInfo>
    {
        #region public Methods

        /// <summary>
        /// Counts entries of the given trigger type.
        /// </summary>
        public int GetNumberOfUndone(LinkActionTypeEnum linkActionType)
        {
            int counter;
            int result = 0;
            for (counter = 0; counter < this.Count; counter++)
            {
                if (this[counter].TriggerType == linkActionType)
                {
                    result += 1;
                }
            }
            return result;
        }

        /// <summary>
        /// True when no entry of the given type is left in the list.
        /// </summary>
        public bool IsAllDoneForType(LinkActionTypeEnum linkActionType)
        {

            int counter = 0;
            while (counter < this.Count && this[counter].TriggerType != linkActionType)
                counter++;
            if (counter < this.Count) return false;
            else return true;
        }

        #endregion public Methods

        /// <summary>
        /// Delayed triggers are queued by due time and served by one shared wait process.
        /// </summary>
        public void PerformTrigger(DependentObjectInfo obj, IDependentMaster master)
        {
            if (obj.TimeBetweenEventAndAction > 0)
            {
                // We need to activate a WaitTime process
                DependentObjectInfoList.Info info = new Info(obj, master, (Simulator.Instance.CurrentSimulationTime + obj.TimeBetweenEventAndAction));
                // The wait process and queue are static, so all lists share one ordered timeline.
                if (Waiter == null)
                {
                    TriggerQueue = new List<Info>();
                    TriggerQueue.Add(info);
                    Waiter = new WaitTime(WaiterTriggered, obj.TimeBetweenEventAndAction, info);
                    Waiter.Activate();
                }
                else
                {
                    int index = 0;
                    while (index < TriggerQueue.Count && TriggerQueue[index].TimeForEvent < info.TimeForEvent) index++;
                    TriggerQueue.Insert(index, info);
                    // A new earliest entry must restart the wait with its own delay, or it would
                    // fire after the current one.
                    if (index == 0)
                    {
                        Waiter.StatusObject = info;
                        Waiter.RestartWaiting(obj.TimeBetweenEventAndAction);
                    }

                }

            }
            else
            {
                obj.SlaveObject.DependentMasterDone(master, obj.TriggerOn, obj.TriggerType);
            }
        }

        /// <summary>
        /// Stops pending delayed triggers; the queue is rebuilt on the next delayed trigger.
        /// </summary>
        public static void Reset()
        {
            if (Waiter != null) Waiter.Stop();
            Waiter = null;
        }

        /// <summary>
        /// The fired entry is always queue head, so it is removed before waiting for the next.
        /// </summary>
        private static void WaiterTriggered(object info)
        {
            DependentObjectInfoList.Info obj = (Info)info;
            obj.ObjectInfo.SlaveObject.DependentMasterDone(obj.Master, obj.ObjectInfo.TriggerOn, obj.ObjectInfo.TriggerType);
            TriggerQueue.RemoveAt(0);
            if (TriggerQueue.Count > 0)
            {
                Waiter.StatusObject = TriggerQueue[0];
                // Waits only the remaining time, since the due time was fixed when the trigger was
                // queued.
                Waiter.RestartWaiting(TriggerQueue[0].TimeForEvent - Simulator.Instance.CurrentSimulationTime);
            }
        }

        private struct Info
        {
            public DependentObjectInfo ObjectInfo;
            public IDependentMaster Master;
            public double TimeForEvent;

            public Info(DependentObjectInfo obj, IDependentMaster master, double timeForEvent)
            {
                ObjectInfo = obj;
                Master = master;
                TimeForEvent = timeForEvent;
            }
        }

        private static WaitTime Waiter = null;
        private static List<Info> TriggerQueue;
    }

    /// <summary>
    /// Links a dependent object to others; SlaveObject and MasterObject cast and throw if it lacks
    /// that interface.
    /// </summary>
    public struct DependentObjectInfo
    {
        public LinkActionTypeEnum TriggerType;
        public IDependentObject DependentObject;
        public Boolean IsObjectMaster;
        public TriggerOnEnum TriggerOn;
        public int TimeBetweenEventAndAction;
        public List<Guid> LinkedObjectIDs;

        public DependentObjectInfo(IDependentObject dependentObject, bool isObjectMaster, List<Guid> linkedObjectIDs, TriggerOnEnum triggerOn, LinkActionTypeEnum triggerType, int timeBetweenTriggerAndEvent)
        {
            TriggerOn = triggerOn;
            TriggerType = triggerType;
            DependentObject = dependentObject;
            IsObjectMaster = isObjectMaster;
            TimeBetweenEventAndAction = timeBetweenTriggerAndEvent;
            LinkedObjectIDs = linkedObjectIDs;
        }

        internal IDependentSlave SlaveObject { get { return (IDependentSlave)DependentObject; } }
        internal IDependentMaster MasterObject { get { return (IDependentMaster)DependentObject; } }
    }

    /// <summary>
    /// A Module to parameterize the behaviour of the simulator from outside.
    /// </summary>
    public class SimulationFeatures
    {
        /// <summary>
        /// Do you want to block all face requests where Loading priority is higher than Transport priority.
        /// If set to true, the possibility to cancel an operation at an intersection,
        /// to make space for another vehicle is reduced.
        /// </summary>
        public bool BlockLowPriorityFacesAtIntersections = false;
        /// <summary>
        /// To prevent synchronization issues, enabling this feature will block the loading operations,
        /// if a transport operation forced the intersection to be blocked.
        /// </summary>
        public bool BlockLoadingAndTransportFacesWhenTheyShareSameIntersection = false;
        /// <summary>
        /// Travelling Losses can be prevented, if the IntersectionBlockSetting is enabled.
        /// You have to define which vehicles may continue working when the Intersection is blocked.
        /// </summary>
        public BlockSettings BlockSettingsAtIntersections = new BlockSettings();

        /// <summary>
        /// If true: each Vehicle can choose itselft which work it wants to perform first.
        /// If false: vehicles are not able to choose which work they want to do, if multiple are available.
        /// The feature is enabled by default
        /// </summary>
        public bool EnableVehicleSpecificWork = true;

        /// <summary>
        /// If true: work at Face, loader and truck sections must fit with at progressiontype of face
        /// in order to work next object. Only possible, if "EnableVehicleSpecificWork" is enabled.
        /// </summary>
        public bool UseEnableForWorkAtSections = false;

        /// <summary>
        /// If not zero, definitely x seconds will be waited before the planned cycle is conducted.
        /// </summary>
        public int BlastTaskDuration;
    }

}
