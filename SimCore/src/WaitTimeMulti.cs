using System;
using System.Collections.Generic;

namespace SimCore
{
    /// <summary>
    /// A process that holds until the earliest entry in WaitTimeList is due, then removes it and
    /// invokes its callback; the list is kept sorted by ascending wake time so index 0 is always
    /// the next to fire.
    /// </summary>
    public class WaitTimeMulti : CProcess
    {
        public class ObjectInfo
        {
            public object UserData;
            public Guid ID;
            public UInt32 Identifier;
            public Double TimeToWake;

            public ObjectInfo(Guid id, UInt32 subIdent, Double timeToWake, object userData)
            {
                ID = id;
                Identifier = subIdent;
                UserData = userData;
                TimeToWake = timeToWake;
            }
        }

        public delegate void WaitTimeDoneDelegate(object StatusCode);
        private class WaitTimeObject
        {
            public WaitTimeDoneDelegate WaitTimeFinished;
            public object StatusObject;
            public Double Time2Wake;
            public Guid ID;
            public uint Identifier;

            public WaitTimeObject(WaitTimeDoneDelegate callback, object statusObj, Double time2Wake)
            {
                WaitTimeFinished = callback;
                StatusObject = statusObj;
                Time2Wake = time2Wake;
                ID = Guid.Empty;
                Identifier = 0;
            }

            public WaitTimeObject(Guid id, UInt32 identifier, WaitTimeDoneDelegate callback, object statusObj, Double time2Wake)
            {
                WaitTimeFinished = callback;
                StatusObject = statusObj;
                Time2Wake = time2Wake;
                ID = id;
                Identifier = identifier;
            }
        }

        /// <summary>
        /// Done ends the Body loop; Restart tells the loop that the head entry changed while it was
        /// holding, so the entry at index 0 must not be fired on this pass.
        /// </summary>
        private bool Done;
        private bool Restart;
        private COrderList OLwait = new COrderList();

        // lists
        List<WaitTimeObject> WaitTimeList = new List<WaitTimeObject>();

        public WaitTimeMulti()
            : base(false)
        {
            ThreadName = "WaitMulti";
            SetName("WaitMulti");
        }

        #region process
        /// <summary>
        /// Each pass holds for the head's remaining time, then fires the head only if no change set
        /// Restart meanwhile; with an empty list the process parks in OLwait until AddWaitObject
        /// orders it.
        /// </summary>
        public override void Body()
        {
            Done = false;
            WaitTimeObject WaitTimeObj;
            double timeleft = 0;
            // Loop until stopped.
            while (!Done)
            {
                if (WaitTimeList.Count > 0)
                {
                    WaitTimeObj = WaitTimeList[0];
                    Restart = false;
                    // Computed against the current simulated time each pass, so a head that is
                    // already due gives zero or a negative hold.
                    timeleft = WaitTimeObj.Time2Wake - Scheduler.scheduler().CurrentTime();
                    Hold(timeleft); // this is the important part - hold the process until the wait time is over...
                    if (WaitTimeList.Count > 0)
                    {
                        // The head is read again after Hold because entries may have been removed
                        // or inserted while this process was suspended.
                        WaitTimeObj = WaitTimeList[0];
                        try
                        {
                            if (!Restart)
                            {
                                // Removed before the callback so a callback that adds or modifies
                                // wait objects sees a list without the fired entry.
                                WaitTimeList.Remove(WaitTimeObj);
                                WaitTimeObj.WaitTimeFinished(WaitTimeObj.StatusObject); // we are done - call back the caller
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                    OLwait.Wait(this);
            }
            // Reached only after Stop or terminate set Done and reactivated the process.
            terminate();
        }

        /// <summary>
        /// Done is set before ReActivate so the woken loop exits instead of holding again.
        /// </summary>
        public void Stop()
        {
            if (!Terminated)
            {
                Done = true;
                Restart = true;
                ReActivate();
                OLwait.Clear();
            }
        }
        #endregion

        #region Generic timer
        /// <summary>
        /// Adds an object to the wait queue - when the Time2Wait has passed, the delegaet specified in callback will be called 
        /// with status obj as argument.
        /// Time is added to the simulated time.
        /// </summary>
        /// <param name="id">ID to point to the object you are going to wait - e.g. if you have a person model you can set a 
        /// personModel.ID as ID here for easier identification</param>
        /// <param name="identifier">identifier points to a special timer in that object, - e.g. if a person model has a setup timer and
        /// a process timer you can set the personmodel.SetupTimer as an identifier for identification</param>
        /// <param name="callback">delegate</param>
        /// <param name="statusObj">object to give as argument to the delegate</param>
        /// <param name="time2Wait">the time to wait in seconds before the delegate is called</param>
        public void AddWaitObject(Guid id, UInt32 identifier, WaitTimeDoneDelegate callback, object statusObj, Double time2Wait)
        {
            // Wake time is absolute simulated time; e.g. time2Wait 30 at time 100 gives 130.
            Double TimeToWake = time2Wait + Scheduler.scheduler().CurrentTime();
            int insertIndex = 0;
            // Strict less-than places a new entry after existing entries with the same wake time,
            // so equal times fire in insertion order.
            while (insertIndex < WaitTimeList.Count && WaitTimeList[insertIndex].Time2Wake < TimeToWake)
                insertIndex++;
            WaitTimeList.Insert(insertIndex, new WaitTimeObject(id, identifier, callback, statusObj, TimeToWake));
            // A new head while others exist means the process is holding for a later time and must
            // be moved to the new earlier one; skipped when the caller is this process itself,
            // e.g. from inside a callback.
            if (insertIndex == 0 && WaitTimeList.Count > 1)
            {
                // wake up this process again because its sleeping and shall wake up at another time
                if (CProcess.Current != this)
                {
                    ReActivateAt(TimeToWake);
                }
            }
            else if (WaitTimeList.Count == 1)
            {
                // activate the waittimemulti thread 
                OLwait.Order();
            }
        }

        public override void terminate()
        {
            // With entries pending the process is holding and is reactivated so the loop sees
            // Done; otherwise it is parked in OLwait and that list is cleared instead.
            Done = true;
            if (WaitTimeList.Count > 0)
                ReActivate();
            else
                OLwait.Clear();
            WaitTimeList.Clear();

            base.terminate();
        }

        /// <summary>
        /// Restart makes the woken loop skip firing and re-evaluate the now empty list.
        /// </summary>
        public void reset()
        {
            WaitTimeList.Clear();
            Restart = true;
            ReActivate();
        }

        /// <summary>
        /// Returns -1 when no entry matches id and identifier.
        /// </summary>
        public Double GetTriggerTime(Guid id, byte identifier)
        {
            int i = FindIndexForID(id, identifier);
            if (i < 0)
                return -1;
            return WaitTimeList[i].Time2Wake;
        }

        /// <summary>
        /// Modifies a already installed waiting object. if id and subIdent is not installed yet, it will call the add method to install the new wait time.
        /// </summary>
        /// <param name="id">ID to point to the object you are going to wait - e.g. if you have a person model you can set a 
        /// personModel.ID as ID here for easier identification</param>
        /// <param name="identifier">subIdent to point to a special sub timer in that object, - e.g. if a person model has a setup timer and
        /// a process timer you can set the personmodel.SetupTimer as a subIdent for identification</param>
        /// <param name="callback">delegate</param>
        /// <param name="statusObj">object to give as argument to the delegate</param>
        /// <param name="time2Wait">the time to wait in seconds before the delegate is called</param>
        public void ModifyWaitObject(Guid id, UInt32 identifier, WaitTimeDoneDelegate callback, object statusObj, Double time2Wait)
        {
            // A missing entry is added as new, so this call also works as add-or-update.
            int index = FindIndexForID(id, identifier);
            if (index < 0)
            {
                AddWaitObject(id, identifier, callback, statusObj, time2Wait);
                return;
            }
            WaitTimeObject wtObject = WaitTimeList[index];
            // The new time counts from now, not from the previous wake time.
            wtObject.Time2Wake = time2Wait + Scheduler.scheduler().CurrentTime();
            // If the entry is no longer at the right sorted place it is removed and reinserted,
            // then the loop restarts to re-read the head.
            if ((index > 0) || ((WaitTimeList.Count > 1) && (wtObject.Time2Wake > WaitTimeList[1].Time2Wake)))
            {
                WaitTimeList.RemoveAt(index);
                AddWaitObject(wtObject);
                Restart = true;
                ReActivate();
            }
            else if (wakeupTime != wtObject.Time2Wake)
            {
                Restart = true;
                if (wakeupTime > wtObject.Time2Wake)
                    ReActivate();
            }
        }

        /// <summary>
        /// Triggers the wait timer installed for the identified object and subIdent immediately and calls back the specified delegate.
        /// </summary>
        /// <param name="id">ID to point to the object you are going to wait - e.g. if you have a person model you can set a 
        /// personModel.ID as ID here for easier identification</param>
        /// <param name="identifier">identifier to point to a special sub timer in that object, - e.g. if a person model has a setup timer and
        /// a process timer you can set the personmodel.SetupTimer as a subIdent for identification</param>
        public void TriggerNow(Guid id, byte identifier)
        {
            int index = FindIndexForID(id, identifier);
            if (index >= 0)
            {
                WaitTimeObject wtObject = WaitTimeList[index];
                WaitTimeList.RemoveAt(index);
                // The callback runs immediately in the caller's context, before the loop is
                // restarted.
                wtObject.WaitTimeFinished(wtObject.StatusObject);
                // Only removing the head changes what the process is holding for, so only then is
                // it restarted.
                if (index == 0)
                {
                    Restart = true;
                    ReActivate();
                }
            }
        }

        public bool IsObjectWaiting(Guid id, uint identifier)
        {
            int index = FindIndexForID(id, identifier);
            return (index >= 0);
        }

        /// <summary>
        /// Cancels a wait timer for the object and subIdent
        /// </summary>
        /// <param name="id">ID to point to the object you are going to wait - e.g. if you have a person model you can set a 
        /// personModel.ID as ID here for easier identification</param>
        /// <param name="identifier">identifier to point to a special sub timer in that object, - e.g. if a person model has a setup timer and
        /// a process timer you can set the personmodel.SetupTimer as a subIdent for identification</param>
        public void RemoveWaitObject(Guid id, uint identifier)
        {
            int index = FindIndexForID(id, identifier);
            if (index >= 0)
            {
                WaitTimeList.RemoveAt(index);
                if (index == 0)
                {
                    Restart = true;
                    ReActivate();
                }
            }
        }

        /// <summary>
        /// Get's a dump of all waiting processes 
        /// </summary>
        /// <returns>
        /// A dump of the current wait queue, with the fields: Guid = ID of the wait process (set in the call to addWaitObject),
        /// Double = When the process wakes up in simulated time, 
        /// Object = The parameter that has been sent to the waiting process
        /// </returns>
        public List<ObjectInfo> GetWaitingProcesses()
        {
            List<ObjectInfo> objectInfoList = new List<ObjectInfo>();
            foreach (WaitTimeObject waitobj in WaitTimeList)
                objectInfoList.Add(new ObjectInfo(waitobj.ID, waitobj.Identifier, waitobj.Time2Wake, waitobj.StatusObject));
            return objectInfoList;
        }

        /// <summary>
        /// Linear search on the pair of ID and Identifier; returns the first match or -1.
        /// </summary>
        private int FindIndexForID(Guid id, uint identifier)
        {
            int index = 0;
            while (index < WaitTimeList.Count && (WaitTimeList[index].ID != id || WaitTimeList[index].Identifier != identifier))
                index++;
            if (index < WaitTimeList.Count)
                return index;
            return -1;
        }

        /// <summary>
        /// Reinsertion path for ModifyWaitObject; unlike the public overload it always sets Restart
        /// and reactivates when the entry becomes the head.
        /// </summary>
        private int AddWaitObject(WaitTimeObject wto)
        {
            int index = 0;
            while (index < WaitTimeList.Count && WaitTimeList[index].Time2Wake < wto.Time2Wake)
                index++;
            WaitTimeList.Insert(index, wto);
            if (index == 0 && WaitTimeList.Count > 1)
            {
                // wake up this process again because its sleeping and shall wake up at another time
                Restart = true;
                ReActivate();
            }
            else if (WaitTimeList.Count == 1)
            {
                // activate the waittimemulti thread 
                OLwait.Order();
            }
            return index;
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the current number of objects in the wait time list
        /// </summary>
        public int CurrentWaitObjects
        {
            get
            {
                return WaitTimeList.Count;
            }
        }

        /// <summary>
        /// Gets the ID of the first wait time object.
        /// </summary>
        public object FirstWaitObjectID
        {
            get
            {
                if (WaitTimeList.Count > 0)
                    return WaitTimeList[0].ID;
                // Returns the boxed int -1 rather than a Guid when the list is empty.
                return -1;
            }
        }

        /// <summary>
        /// Gets the wait time of the first object left in seconds from now
        /// </summary>
        double FirstObjectWaitTime
        {
            get
            {
                // Rounded to two decimals; -1 when nothing is waiting.
                return (WaitTimeList.Count > 0 ? Math.Round(WaitTimeList[0].Time2Wake - Scheduler.scheduler().CurrentTime(), 2) : -1);
            }
        }
        #endregion
    }
}
