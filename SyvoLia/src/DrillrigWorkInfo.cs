/*
 * Holds a drill rig's state for one job: the big and small hole counts left and in progress, the
 * vehicle and location, fixed at construction, the current activity and a work check. The counts
 * left come from the constructor; the counts in progress start at zero and are public for callers
 * to update.
 */
using System;

namespace SyvoLia.Baseclasses
{
    public class DrillrigWorkInfo
    {
        public Int32 BigHolesLeft;
        public Int32 SmallHolesLeft;
        public Int32 BigHolesOngoing;
        public Int32 SmallHolesOngoing;
        public Activity currentVehicleActivity;

        /// <summary>
        /// Called to ask whether work remains for this rig at its location.
        /// </summary>
        public HasWorkDelegate HasWorkFunction;

        private AdvancedDrillrigVehicle vehicle;
        private MineLocation workLocation;

        public DrillrigWorkInfo(Int32 bigHoles, Int32 smallHoles, AdvancedDrillrigVehicle vehicle, MineLocation workLocation, Activity vehicleActivity, HasWorkDelegate work)
        {
            this.BigHolesLeft = bigHoles;
            this.SmallHolesLeft = smallHoles;
            this.vehicle = vehicle;
            this.workLocation = workLocation;
            this.currentVehicleActivity = vehicleActivity;
            this.HasWorkFunction = work;
        }

        public delegate Boolean HasWorkDelegate();

        public AdvancedDrillrigVehicle Vehicle
        {
            get { return this.vehicle; }
        }

        public MineLocation WorkLocation
        {
            get { return this.workLocation; }
        }

    }
}
