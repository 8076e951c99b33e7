/*
 * Runs a process that serves a queue of mine locations one at a time, moving each through its
 * controller states. AddLocation and CheckLocationState queue locations. The process parks on an
 * order list while the queue is empty, and an Order call wakes it. When SetNextControllerState
 * returns true, the same location gets another step before the next queued one is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class StationController : CProcess
    {
        /// <summary>
        /// Serves as the process's wake-up signal, parked on by Wait and released by Order.
        /// </summary>
        private COrderList LogicOL = new COrderList();
        private List<MineLocation> LocationQueue = new List<MineLocation>();
        private MineLocation CurrentLocation;


        public override void Body()
        {
            bool keepCurrentLocation = false;

            while (!base.Terminated)
            {
                if (!keepCurrentLocation)
                {
                    CurrentLocation = null;
                    if (this.LocationQueue.Count == 0)
                    {
                        // Parks until an Order arrives; on resume the front of the queue is taken.
                        LogicOL.Wait(this);
                    }
                    CurrentLocation = this.LocationQueue[0];
                    this.LocationQueue.RemoveAt(0);
                }
                else
                {
                    keepCurrentLocation = false;
                }

                // One state step per pass; a true result keeps this location for the next pass
                // instead of taking a new one.
                keepCurrentLocation = CurrentLocation.SetNextControllerState();
                switch (CurrentLocation.ControllerState)
                {
                    case LocationControllerStateEnum.None:
                        break;
                    case LocationControllerStateEnum.OK:
                        break;
                    case LocationControllerStateEnum.NotAvailable:
                        break;
                }
            }
        }


        public void AddLocation(MineLocation loc)
        {
            if (!this.LocationQueue.Contains(loc))
            {
                this.LocationQueue.Add(loc);
                // Orders only when the queue goes from empty to one entry, the moment the process
                // may be parked.
                if (this.LocationQueue.Count == 1)
                {
                    LogicOL.Order();
                }
            }
        }


        public void CheckLocationState(MineLocation loc)
        {
            // Skips the location being worked on now and any already queued.
            if (loc != this.CurrentLocation && !this.LocationQueue.Contains(loc))
            {
                this.LocationQueue.Add(loc);

                // At a Current count of zero the location is queued without an Order call.
                if (LogicOL.Current > 0)
                {
                    this.LogicOL.Order();
                }
            }
        }


        public void Reset()
        {
            // Drops queued locations and pending orders; CurrentLocation is left as it is.
            this.LocationQueue.Clear();
            this.LogicOL.Clear();
        }
    }
}
