using System;
using System.Collections.Generic;
using SimCore;
using System.Timers;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The class that holds and runs all availability-events. This class is added to the simulator and is run in its own
    /// process.
    /// </summary>
    public class AvailabilityController : CProcess
    {
        #region Class Data

        COrderList olLogic = new COrderList();
        private double NextEventTime = -1;
        private List<AvailabilityStatus> AvailabilityList;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public AvailabilityController() : base(false)
        {
        }
       
        /// <summary>
        /// Method that are automatically fired when starting the process.
        /// </summary>
        public override void Body()
        {
            #region Check

            // With no availabilities the process waits until AddAvailability orders it.
            if (AvailabilityList == null || AvailabilityList.Count == 0)
                olLogic.Wait(this);

            #endregion

            AvailabilityStatus actStatus = null;
            double diff = 0;
            while (!this.Terminated)
            {
                // The list is kept sorted by event time, so the first entry is always the next one
                // due.
                actStatus = AvailabilityList[0];
                NextEventTime = actStatus.NextEventTime;
                // Rounding to two decimals stops floating-point leftovers from causing endless
                // tiny holds.
                diff = Math.Round(actStatus.NextEventTime - Simulator.Instance.CurrentSimulationTime, 2);
                if (diff != 0) this.Hold(diff);
                // After a hold the loop checks again, because a newly added earlier event may have
                // reactivated the process.
                if (diff != 0) continue;
                AvailabilityList.RemoveAt(0);
                actStatus.DoCallback();
                // After its callback the status has a new event time and is put back in order.
                AddAndSort(actStatus);
            }
            Cancel();
        }
		
		 /// <summary>
        /// Clean up
        /// </summary>
        public void Reset()
        {
			if ( AvailabilityList != null)
			{
				AvailabilityList.Clear();
			}
		}
        #region Publics

        /// <summary>
        /// Adds an availability and schedules its events, waking the process if it becomes the next event.
        /// </summary>
        public AvailabilityStatus AddAvailability(Availability availabilityData, AvailabilityCallbackDelegate callback, Guid ownerID, object objectData)
        {
            AvailabilityStatus actStatus = new AvailabilityStatus(availabilityData, callback, ownerID,objectData);
            // An index of 0 means the new status is now the earliest event, so the sleeping
            // process must be woken to take it.
            int index = AddAndSort(actStatus);
            if (Simulator.Instance.State == SimulationStateEnum.Running)
            {
                if (index == 0)
                {
                    olLogic.Order();
                }
            }
            if (index == 0)
            {
                if (Simulator.Instance.CurrentSimulationTime > 0 || NextEventTime > 0)
                {
                    ReActivate();
                }
            }
            return actStatus;
        }
        #endregion

        #region Privates

        private int AddAndSort(AvailabilityStatus status)
        {
            if (AvailabilityList == null) AvailabilityList = new List<AvailabilityStatus>();
            int i = 0;
            while (i<AvailabilityList.Count && AvailabilityList[i].NextEventTime <= status.NextEventTime) i++;
            AvailabilityList.Insert(i,status);
            return i;
        }

        #endregion
    }
}
