/*
 * Holds up to four CPM maintenance schedules, each paired with an upper limit in engine seconds,
 * and decides which one is active. StartPMScheduling picks a slot and wires its callbacks to this
 * instance. With EnableDifferentPMs it picks the first slot whose limit still lies above the
 * current operating seconds; otherwise it picks the current slot. It then announces the chosen CPM
 * through NewPMActivatedCallback, which must be set first. When the active CPM reports its limit
 * reached, PMMaxLimitReached advances CurrentPMSchedule and starts the next slot from the previous
 * limit. Maintenance work goes through Start2DoPM/Stop2DoPM to a schedule with queued items, and
 * Clone copies the object by a serialization round trip.
 */
using System;
using SimCore;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class PMSchedule : ISerializable
    {
        /// <summary>
        /// Limit per slot in engine seconds: 0 marks the slot unused, -1 marks it unbounded and
        /// ends Verify's walk, and positive limits are kept rising from slot to slot.
        /// </summary>
        private double[] PMUpperLimitSeconds = new double[4];
        /// <summary>
        /// One CPM per slot; null slots are skipped by every loop over this array.
        /// </summary>
        private CPM[] PMSchedules = new CPM[4];
        public bool EnableDifferentPMs = false;
        public bool EnablePM = false;
        /// <summary>
        /// Slot currently active; PMMaxLimitReached can push it past the last slot, after which
        /// Halt, Continue and Time4PM do nothing or return 0.
        /// </summary>
        private int CurrentPMSchedule = 0;
        private NewPMActivatedDelegate m_NewPMActivatedCallback = null;
        /// <summary>
        /// Slot whose to-do work is being processed; -1 makes Start2DoPM search for one.
        /// </summary>
        private int CurrentlyProcessedPM = -1;

        public PMSchedule()
        {

        }

        /// <summary>
        /// Reads the four keys written by GetObjectData; field initializers still run, so
        /// CurrentPMSchedule, CurrentlyProcessedPM, Started and both callbacks come back at their
        /// defaults.
        /// </summary>
        protected PMSchedule(SerializationInfo info, StreamingContext context)
        {
            this.EnableDifferentPMs = info.GetBoolean("enabledifferentpm");
            this.EnablePM = info.GetBoolean("enablepm");
            this.PMUpperLimitSeconds = (double[])info.GetValue("pmupperlimitseconds", PMUpperLimitSeconds.GetType());
            this.PMSchedules = (CPM[])info.GetValue("pmschedules", typeof(CPM[]));
        }

        /// <summary>
        /// Key names here must match the ones read in the deserialization constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("enabledifferentpm", EnableDifferentPMs);
            info.AddValue("enablepm", this.EnablePM);
            info.AddValue("pmupperlimitseconds", PMUpperLimitSeconds);            
            info.AddValue("pmschedules", this.PMSchedules);
        }

        /// <summary>
        /// A null pm only clears the slot and leaves its limit as it was. Otherwise the pm must
        /// pass Validate. A positive limit must exceed a positive preceding limit: with slot 0 at
        /// 1000, passing 800 for index 1 throws. Any negative limit is stored as -1.
        /// </summary>
        public void SetPMData(CPM pm, int upperLimitSeconds, int pmIndex)
        {
            string Message = "";
            if (pm == null)
            {
                this.PMSchedules[pmIndex] = null;
                return;
            }
            if (pmIndex < 0 || pmIndex > this.PMSchedules.Length - 1)
                throw new Exception(string.Format("Index for PM schedules must be between 0 and {0}!", this.PMSchedules.Length - 1));
            if (!pm.Validate(ref Message))
                throw new Exception(Message);
            
            this.PMSchedules[pmIndex] = pm;
            pm.SetMaxLimitReachedCallback(new CPM.MaxLimitDelegate(this.PMMaxLimitReached));
            pm.NewPMCallback = new CPM.NewPMDelegate(this.NewPMEvent);
            if (pmIndex > 0 && upperLimitSeconds > 0 && this.PMUpperLimitSeconds[pmIndex - 1] > 0 && this.PMUpperLimitSeconds[pmIndex - 1] >= upperLimitSeconds)
                throw new Exception("The precieding upper limit must be below the value for this index!");
            if (upperLimitSeconds < 0)
                upperLimitSeconds = -1;
            this.PMUpperLimitSeconds[pmIndex] = upperLimitSeconds;
        }

        /// <summary>
        /// Terminates and clears the slot and sets its limit to 0, marking it unused;
        /// CurrentPMSchedule is not moved.
        /// </summary>
        public void RemovePMData(int index)
        {
            if (index < 0 || index > this.PMSchedules.Length - 1)
                throw new Exception(string.Format("Index for PM schedules must be between 0 and {0}!", this.PMSchedules.Length - 1));

            if (this.PMSchedules[index] != null)
                this.PMSchedules[index].Terminate();
            this.PMSchedules[index] = null;
            this.PMUpperLimitSeconds[index] = 0;
        }

        /// <summary>
        /// Walks the limits in order, skipping zeros and stopping at the first negative one; each
        /// positive limit must not drop below the last accepted one. Example: {3600, 1800, 7200,
        /// -1} flags index 1, keeps 3600 as the last limit, then accepts 7200. Returns false when
        /// any message was collected.
        /// </summary>
        public bool Verify(out string Message)
        {
            Message = "";
            double LastUpperLimit = 0;
            for (int i = 0; i < this.PMSchedules.Length; i++)
            {
                if (this.PMUpperLimitSeconds[i] > 0)
                {
                    if (LastUpperLimit > this.PMUpperLimitSeconds[i])
                        Message += string.Format("Upper limit at index {0} must be infinite or greater than the last upper limit assigned!\n", i);
                    else
                        LastUpperLimit = this.PMUpperLimitSeconds[i];

                }
                else if (this.PMUpperLimitSeconds[i] < 0)
                    break;
            }
            // LastUpperLimit is still 0 only when no positive limit came before the end or a
            // negative limit.
            if (LastUpperLimit == 0 && this.EnablePM && this.EnableDifferentPMs)
                Message += "PM is enabled but no upper limits is specified!\n";
            if (Message != "")
                return false;
            return true;
        }

        /// <summary>
        /// Throws if already started or if no activation callback is set; with EnablePM false it
        /// returns without setting Started.
        /// </summary>
        public void StartPMScheduling(DateTime currentdate, int currentOpSeconds)
        {
            if (this.CurrentPMSchedule < 0 || this.CurrentPMSchedule >= this.PMSchedules.Length || this.Started)
                throw new Exception("PM Scheduling already started, cannot be started again!");
            if (this.NewPMActivatedCallback == null)
                throw new Exception("The new pm schedule callback cannot be null!");

            if (!this.EnablePM)
                return;
            if (this.EnableDifferentPMs)
            {
                CurrentPMSchedule = 0;
                // Skips unused slots and slots whose limit the engine has already passed. Example:
                // limits {3600, 7200, -1, 0} with currentOpSeconds 5000 skip slot 0 and stop at
                // slot 1; a -1 slot also stops the loop.
                while (this.CurrentPMSchedule < this.PMSchedules.Length)
                {
                    if ((PMUpperLimitSeconds[this.CurrentPMSchedule] > 0 && PMUpperLimitSeconds[this.CurrentPMSchedule] <= currentOpSeconds) ||
                        PMUpperLimitSeconds[this.CurrentPMSchedule] == 0)
                        CurrentPMSchedule++;
                    else
                        break;
                }

                // When every slot was skipped nothing starts and Started stays false.
                if (this.CurrentPMSchedule >= this.PMUpperLimitSeconds.Length || PMUpperLimitSeconds[this.CurrentPMSchedule] == 0)
                    return;// No PM used? Should not happend.

                if (this.CurrentPMSchedule < this.PMSchedules.Length && this.PMSchedules[this.CurrentPMSchedule] != null)
                {
                    // Both callbacks are rewired here because a slot filled through GetPM gets
                    // only the max-limit callback.
                    this.PMSchedules[this.CurrentPMSchedule].SetMaxLimitReachedCallback(new CPM.MaxLimitDelegate(this.PMMaxLimitReached));
                    this.PMSchedules[this.CurrentPMSchedule].NewPMCallback = new CPM.NewPMDelegate(this.NewPMEvent);
                    this.PMSchedules[this.CurrentPMSchedule].StartPMScheduling(currentdate, (double)currentOpSeconds);
                    // Caps the schedule at this slot's limit; the cast drops any fraction, and -1
                    // is passed on unchanged.
                    this.PMSchedules[this.CurrentPMSchedule].SetMaximumEngineSeconds((int)PMUpperLimitSeconds[this.CurrentPMSchedule]);
                    this.NewPMActivatedCallback(this.PMSchedules[this.CurrentPMSchedule]);
                }
            }
            else
            {
                // start only the first schedule defined. I.E. the engine hours for activation isn't used
                this.PMSchedules[this.CurrentPMSchedule].SetMaxLimitReachedCallback(new CPM.MaxLimitDelegate(this.PMMaxLimitReached));
                this.PMSchedules[this.CurrentPMSchedule].NewPMCallback = new CPM.NewPMDelegate(this.NewPMEvent);
                this.PMSchedules[this.CurrentPMSchedule].StartPMScheduling(currentdate, (double)currentOpSeconds);
                this.NewPMActivatedCallback(this.PMSchedules[this.CurrentPMSchedule]);
            }
            // Reached only when a schedule was actually handed out or EnablePM was on, so the
            // early returns leave a later call free to try again.
            Started = true;
        }//StartPMScheduling

        /// <summary>
        /// Returns to the state before StartPMScheduling and resets each CPM; slots, limits and
        /// callbacks are kept.
        /// </summary>
        public void reset()
        {
            this.Started = false;
            this.CurrentPMSchedule = 0;
            this.CurrentlyProcessedPM = -1;
            for (int i = 0; i < this.PMSchedules.Length; i++)
            {
                if (this.PMSchedules[i] != null)
                    this.PMSchedules[i].reset();
            }
        }

        /// <summary>
        /// Drops both outside callbacks and terminates every CPM, but the slots stay filled.
        /// </summary>
        public void terminate()
        {
            this.m_NewPMActivatedCallback = null;
            this.m_NewPMCallback = null;
            for (int i = 0; i < this.PMSchedules.Length; i++)
            {
                if (this.PMSchedules[i] != null)
                    this.PMSchedules[i].Terminate();
            }
        }//terminate

        /// <summary>
        /// Keeps the current slot while it is in range and enabled; otherwise searches from slot 0
        /// for the first non-null, enabled CPM with queued items. Example: slot 0 disabled, slot 1
        /// empty, slot 2 with 2 items gives index 2. If none qualifies, the index ends at Length.
        /// </summary>
        public void Start2DoPM(CProcess Entity2Repair)
        {
            if (this.CurrentlyProcessedPM < 0 || this.CurrentlyProcessedPM >= this.PMSchedules.Length || PMSchedules[CurrentlyProcessedPM].IsDisabled)
            {
                this.CurrentlyProcessedPM = 0;
                while (this.CurrentlyProcessedPM < this.PMSchedules.Length)
                {
                    if (this.PMSchedules[CurrentlyProcessedPM] != null && !PMSchedules[CurrentlyProcessedPM].IsDisabled && PMSchedules[CurrentlyProcessedPM].NumberInToDoList > 0)
                        break;
                    CurrentlyProcessedPM++;
                }

            }
            // Guards the case where the search ran past the last slot.
            if (this.CurrentlyProcessedPM < this.PMSchedules.Length && CurrentlyProcessedPM >= 0)
            {
                if (this.PMSchedules[CurrentlyProcessedPM] != null)
                    this.PMSchedules[CurrentlyProcessedPM].Start2DoPM(Entity2Repair);
            }
        }

        /// <summary>
        /// Forwards to the slot chosen by the most recent Start2DoPM.
        /// </summary>
        public void Stop2DoPM()
        {
            if (this.CurrentlyProcessedPM < this.PMSchedules.Length)
            {
                if (this.PMSchedules[CurrentlyProcessedPM] != null)
                {
                    this.PMSchedules[CurrentlyProcessedPM].Stop2DoPM();
                }
            }
        }

        /// <summary>
        /// Returns the internal array itself, so a caller's writes change the limits directly
        /// without the ordering checks.
        /// </summary>
        public double[] GetUpperLimitSeconds(){ return this.PMUpperLimitSeconds;}

        /// <summary>
        /// A created CPM gets only the max-limit callback; NewPMCallback is wired when the slot is
        /// started.
        /// </summary>
        public CPM GetPM(int index, bool CreateIfNotExist)
        {
            if (index < 0 || index > this.PMSchedules.Length - 1)
                throw new Exception(string.Format("Index for PM schedules must be between 0 and {0}!", this.PMSchedules.Length - 1));
            
            
            if (this.PMSchedules[index] == null && CreateIfNotExist)
                this.PMSchedules[index] = new CPM(new CPM.MaxLimitDelegate(this.PMMaxLimitReached));
            return this.PMSchedules[index];
        }

        /// <summary>
        /// Only serialized fields are carried over, so the clone is not started and has no
        /// callbacks. On any exception the message is printed and null is returned.
        /// </summary>
        public PMSchedule Clone()
        {
            PMSchedule theClone = null;
            MemoryStream THEStream = null;

            BinaryFormatter bFormatter = new BinaryFormatter();

            try
            {
                THEStream = new MemoryStream();
                bFormatter.Serialize(THEStream, this);
                THEStream.Position = 0;
                theClone = (PMSchedule)bFormatter.Deserialize(THEStream);
                THEStream.Close();
            }
            catch (Exception error)
            {
                if (THEStream != null && THEStream.CanRead)
                    THEStream.Close();
                Console.WriteLine(error.Message);
            }
            return theClone;
        }

        /// <summary>
        /// Takes hours and stores seconds. A negative value sets -1 on this slot and every later
        /// one.
        /// </summary>
        public void SetUpperLimit(int pmIndex, double Hour)
        {
            if (pmIndex < 0 || pmIndex >= this.PMSchedules.Length)
                throw new Exception(string.Format("The upper limit index is out of range! It must be between 0 and {0}!", this.PMSchedules.Length - 1));

            if (pmIndex > 0 && Hour > 0 && this.PMUpperLimitSeconds[pmIndex - 1] > 0 && this.PMUpperLimitSeconds[pmIndex - 1] >= Hour * 3600)
                throw new Exception("The precieding upper limit must be below the value for this index!");
            
            if (Hour < 0)
            {
                Hour = -1;
                for (int i = pmIndex + 1; i < this.PMSchedules.Length; i++)
                    this.PMUpperLimitSeconds[i] = Hour;
            }
            else
            {
                // If the next limit is now below the new one, every following positive limit
                // shifts by the change until a negative one. Example: {3600, 7200, 10800, -1} with
                // slot 0 set to 2.5 hours gives 9000, a shift of 5400, so 12600, 16200, -1.
                Hour *= 3600;
                //It is changed. Must change all the following indexes:
                if (pmIndex < this.PMSchedules.Length - 1 && this.PMUpperLimitSeconds[pmIndex + 1] >= 0 && this.PMUpperLimitSeconds[pmIndex + 1] < Hour)
                {
                    double diff = Hour - this.PMUpperLimitSeconds[pmIndex];
                    for (int i = pmIndex + 1; i < this.PMSchedules.Length && this.PMUpperLimitSeconds[i] >= 0; i++)
                        if (this.PMUpperLimitSeconds[i] > 0)
                            this.PMUpperLimitSeconds[i] += diff;
                }
            }
            this.PMUpperLimitSeconds[pmIndex] = Hour;
        }
        /// <summary>
        /// Halt and Continue act only on the active slot, not on every schedule.
        /// </summary>
        public void Halt()
        {
            if (this.CurrentPMSchedule >= 0 && this.CurrentPMSchedule < this.PMSchedules.Length && this.PMSchedules[this.CurrentPMSchedule] != null)
                this.PMSchedules[this.CurrentPMSchedule].Halt();
        }
        public void Continue()
        {
            if (this.CurrentPMSchedule >= 0 && this.CurrentPMSchedule < this.PMSchedules.Length && this.PMSchedules[this.CurrentPMSchedule] != null)
                this.PMSchedules[this.CurrentPMSchedule].Continue();
        }
        /// <summary>
        /// Passes the window to every filled slot, active or not.
        /// </summary>
        public void CheckPMList(double start, double end)
        {
            for (int i = 0; i < this.PMSchedules.Length; i++)
            {
                if (this.PMSchedules[i] != null)
                    this.PMSchedules[i].CheckPMList(start, end);
            }
        }//CheckPMList

        /// <summary>
        /// Called by the active CPM when its limit is reached; the index advances even when
        /// EnableDifferentPMs is off.
        /// </summary>
        protected virtual void PMMaxLimitReached()
        {
            this.CurrentPMSchedule++;
            if (EnableDifferentPMs)
            {
                // Stops here if there is no next slot or the next slot is unused or empty.
                // CurrentPMSchedule is still advanced, so Time4PM returns 0 after this.
                if (this.CurrentPMSchedule >= this.PMUpperLimitSeconds.Length || PMUpperLimitSeconds[this.CurrentPMSchedule] == 0 || this.PMSchedules[this.CurrentPMSchedule] == null)
                    return;// No more PMs
                // The next slot starts at the simulation clock's date and at the previous slot's
                // limit in engine seconds. With limits {3600, 7200}, slot 1 starts at 3600 and is
                // capped at 7200.
                DateTime now = Scheduler.StartSimulationDate.AddSeconds(Scheduler.scheduler().CurrentTime());
                double CurrentEngineSeconds = PMUpperLimitSeconds[CurrentPMSchedule - 1];
                this.PMSchedules[this.CurrentPMSchedule].SetMaxLimitReachedCallback(new CPM.MaxLimitDelegate(this.PMMaxLimitReached));
                this.PMSchedules[this.CurrentPMSchedule].NewPMCallback = new CPM.NewPMDelegate(this.NewPMEvent);
                this.PMSchedules[this.CurrentPMSchedule].StartPMScheduling(now, CurrentEngineSeconds);
                this.NewPMActivatedCallback(this.PMSchedules[this.CurrentPMSchedule]);
                this.PMSchedules[this.CurrentPMSchedule].SetMaximumEngineSeconds((int)PMUpperLimitSeconds[this.CurrentPMSchedule]);
            }
        }

        /// <summary>
        /// Relays a new-PM event from any hooked CPM to the outside callback, when one is set.
        /// </summary>
        private void NewPMEvent(CPMBase.PMTypeEnum pmType)
        {
            if (this.m_NewPMCallback != null)
                this.m_NewPMCallback(pmType);
        }
        public delegate void NewPMActivatedDelegate(CPM pm);

        /// <summary>
        /// Sums queued items across all filled slots, not just the active one.
        /// </summary>
        public int NumberOfPMwaiting
        {
            get
            {
                int PMWaiting = 0;
                for (int i = 0; i < this.PMSchedules.Length; i++)
                {
                    if (this.PMSchedules[i] != null)
                        PMWaiting += this.PMSchedules[i].NumberInToDoList;
                }
                return PMWaiting;
            }
        }

        public NewPMActivatedDelegate NewPMActivatedCallback
        {
            get { return this.m_NewPMActivatedCallback; }
            set { this.m_NewPMActivatedCallback = value; }
        }

        CPM.NewPMDelegate m_NewPMCallback = null;
        /// <summary>
        /// Write-only; terminate clears it.
        /// </summary>
        public CPM.NewPMDelegate NewPMCallback
        {
            set { this.m_NewPMCallback = value; }
        }

        public int NumberOfPMs
        {
            get { return this.PMSchedules.Length; }
        }

        /// <summary>
        /// Read from the active slot; 0 once the index has passed the last slot or lands on an
        /// empty one.
        /// </summary>
        public double Time4PM
        {
            get
            {
                if (this.CurrentPMSchedule < this.PMSchedules.Length && this.PMSchedules[this.CurrentPMSchedule] != null)
                    return this.PMSchedules[this.CurrentPMSchedule].Time4PM;
                return 0;
            }
        }

        /// <summary>
        /// Guards against a second StartPMScheduling; reset clears it.
        /// </summary>
        private bool Started = false;

    } // End of class PMSchedule
}
