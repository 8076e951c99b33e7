using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Keeps track of shifts and raises their events as simulation time advances.
    /// </summary>
    public class ShiftController: CProcess
    {
        #region Member Variables
        private List<ShiftStatus> ShiftList;
        private COrderList olLogic = new COrderList();
        private double NextEventTime = -1;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ShiftController"/> class.
        /// </summary>
        public ShiftController()
            : base(false)
        {
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Adds a shift to the list of shifts
        /// </summary>
        /// <param name="shift">The shift to be added.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="ownerID">The owner ID.</param>
        /// <returns></returns>
        public ShiftStatus AddShift(Shift shift, ShiftCallbackDelegate callback, Guid ownerID) 
        {
            //Create new shift status object
            ShiftStatus ssNew = new ShiftStatus(Simulator.Instance.CurrentSimulationDate, shift, callback, true, ownerID);

            //Add shift to our shift list (if admitted to the correct position)
            int iReturnValue = AddAndSort(ssNew);

            //Re-order if we've been added to top of list
            if (Simulator.Instance.IsInRunMode && iReturnValue == 0)
            {
                this.olLogic.Order();
            }

            //Tell the shift that we have a change of plan
            if (iReturnValue == 0) 
            {
                // At time zero with no event yet scheduled the process is not waiting on anything,
                // so reactivation is skipped.
                if (Simulator.Instance.CurrentSimulationTime > 0 || this.NextEventTime > 0)
                {
                    base.ReActivate();
                }
            }

            return ssNew;
        }
        /// <summary>
        /// Executes the body of code when a process becomes active
        /// </summary>
        public override void Body()
        {
            //Break if we have no shifts; will get re-activated when we do
            if (ShiftList == null || ShiftList.Count == 0)
            {
                // Waits on olLogic until the list holds at least one shift; the loop below reads
                // ShiftList[0] with no empty check.
                this.olLogic.Wait(this);
            }

            ShiftStatus ss = null;
            while (!base.Terminated)
            {
                //Repeat until the first shift's event time has been reached
                do
                {
                    //Get first
                    ss = this.ShiftList[0];

                    //Remember what this event time is cause we're about to 'interrupt'
                    NextEventTime = ss.NextEventTime;

                    //If we haven't yet reached our event time...
                    if (Math.Round(ss.NextEventTime - Simulator.Instance.CurrentSimulationTime, 2) != 0)
                    {
                        //... break until we have
                        base.Hold(ss.NextEventTime - Simulator.Instance.CurrentSimulationTime);
                    }
                }
                while (Math.Round(ss.NextEventTime - Simulator.Instance.CurrentSimulationTime, 2) != 0);

                //Update list if something hasn't changed from underneath us
                if (ss == this.ShiftList[0])
                {
                    //Remove our event from the list
                    this.ShiftList.RemoveAt(0);

                    //Break some wizard magic to solve a timing issue
                    if (ss.LastEvent != null && (ss.LastEvent.EventTime + ss.LastEvent.AdjustTime) == this.NextEventTime
                        && this.NextEventTime != 0)
                    {
                        // A zero-length hold yields to other processes due at this same time
                        // before the owner is notified.
                        base.Hold(0);
                    }

                    //Callback
                    ss.DoCallback();

                    //Generate our next request and add it back into the list
                    AddAndSort(ss);
                }
            }

            //If we've been terminated, cancel our process
            base.Cancel();
        }
        /// <summary>
        /// Removes the shift from our list
        /// </summary>
        /// <param name="shift">Shift object being sought.</param>
        public void RemoveShift(Shift shift)
        {
            for (int i = 0; i < this.ShiftList.Count; i++)
            {
                if (ShiftList[i].TheShift == shift)
                {
                    // Decrementing i after the removal makes the next pass re-check the element
                    // that slid into slot i, so every entry for the same shift is removed, not
                    // just the first.
                    ShiftList.RemoveAt(i--);
                }
            }
        }
        /// <summary>
        /// Clears our shift list
        /// </summary>
        public void Reset()
        {
            if (ShiftList != null)
            {
                ShiftList.Clear();
            }
        }
        /// <summary>
        /// Recheck the next time our shifts occur (in case a shift has been created with a greater impact).
        /// </summary>
        public void RecheckNextTime() {
            // NextEventTime holds the time being waited for; an earlier head means the current
            // hold would oversleep.
            if (NextEventTime > ShiftList[0].NextEventTime) {
                //We need to re-consider our timing
                base.ReActivate();
            }
        }
        /// <summary>
        /// Indicates that a machine is going on break
        /// </summary>
        /// <param name="ss">The ss.</param>
        public void StartBreak(ShiftStatus ss)
        {
            for (int i = 0; i < this.ShiftList.Count; i++)
            {
                if (this.ShiftList[i] == ss)
                {
                    //Only continue if we are NOT on break, and will be put on break
                    if (ss.LastEvent.EventType == ShiftTimeTypeEnum.Break)
                        break;
                    // Stored so a break that leaves the next event time unchanged can skip
                    // re-sorting.
                    double dTime = ss.NextEventTime;

                    //Push onto break timing
                    ss.StartBreak();

                    //Nothing changed? we are done
                    if (ss.NextEventTime == dTime)
                        break;

                    //Extract and resort stuff
                    int j = 0;

                    //Traverse list, looking for proper position
                    for (j = i - 1; j >= 0 && this.ShiftList[j].NextEventTime > ss.NextEventTime; j--);

                    //If no change, move to next step
                    if (j != (i - 1))
                    {
                        //Insert at position
                        this.ShiftList.Insert(j + 1, this.ShiftList[i++]);
                        // The Insert at j + 1 (j + 1 <= i) shifted the original entry one place
                        // right, so i was bumped to reach it; removing it and stepping i back
                        // leaves i on the moved entry's old slot.
                        ShiftList.RemoveAt(i--);
                        
                    }
                    else
                    {
                        //Traverse list looking for proper position
                        for (j = i + 1; j < this.ShiftList.Count && this.ShiftList[j].NextEventTime < ss.NextEventTime; j++);

                        //If change, insert item
                        if (j != (i + 1))
                        {
                            //Insert at position
                            this.ShiftList.Insert(j, this.ShiftList[i]);
                            // Here j > i + 1, so inserting at j leaves the original still at i and
                            // the copy lands just before the first later event; after the removal
                            // it sits at j - 1.
                            this.ShiftList.RemoveAt(i);
                        }
                    }

                    //Reactivate as necessary
                    if (this.NextEventTime > ss.NextEventTime)
                    {
                        base.ReActivate();
                    }

                    break;
                }
            }
        }
        #endregion   
        #region Private Methods
        private Shift CreateEasyShiftSchedule(int utilization, double hoursPerShift, int shiftPerWeek)
        {
            //Check to make sure that we don't blow up
            double totalshiftTime = hoursPerShift * shiftPerWeek;
            // A week has 168 hours, so the total across all shifts must fit in 0 to 168; 12 hours
            // x 14 shifts = 168 passes, 12 x 15 = 180 throws.
            if ((totalshiftTime > 168) || (totalshiftTime < 0))
            {
                throw new Exception("Total shift time must be between 0 and 168!");
            }
            return new Shift(utilization, hoursPerShift, shiftPerWeek);
        }
        /// <summary>
        /// Encapsulate logic used to sort entire list and add a new shift to it
        /// </summary>
        /// <param name="ss">The ss.</param>
        /// <returns>Return the index of the item we are being placed at</returns>
        private int AddAndSort(ShiftStatus ss)
        {
            //Initialize list
            if (ShiftList == null)
                ShiftList = new List<ShiftStatus>();

            //Find location at which this shift will be added in
            int iPos = 0;
            // Using <= places the new entry after any entries with the same time, so equal times
            // keep their arrival order.
            for (iPos = 0; iPos < this.ShiftList.Count && this.ShiftList[iPos].NextEventTime <= ss.NextEventTime; iPos++);

            // Stamps the current simulation time on each entry as it is listed.
            ss.TimeAtList = Simulator.Instance.CurrentSimulationTime;

            //Add the shift at the alotted location
            this.ShiftList.Insert(iPos, ss);

            // Index 0 means the entry is now the earliest, which callers use to decide whether to
            // wake the process.
            return iPos;
        }
        #endregion
    }
}
