/*
 * Holds what the booms of one cable-bolting vehicle share for a job: the vehicle and location,
 * fixed at construction, the current activity, the pattern limit passed to hole selection and the
 * work check the boom loop calls after every step. HolesOngoing is not set by the constructor and
 * starts at zero.
 */
using System;

namespace SyvoLia.Baseclasses
{
    public class CableBolterWorkInfo
    {
        public Int32 HolesOngoing;
        public Activity currentVehicleActivity;

        /// <summary>
        /// Passed to GetNextHoleNumber on each hole search; the default of 1 is always overwritten
        /// by the constructor.
        /// </summary>
        public Int32 MaxPatterns = 1;
        /// <summary>
        /// Called by CableBoomProcess.Body after each step; returning false ends the boom's current
        /// setup.
        /// </summary>
        public HasWorkDelegate HasWorkFunction;

        private AdvancedCableBoltVehicle vehicle;
        private MineLocation workLocation;

        public CableBolterWorkInfo(Int32 holes, Int32 maxPatterns, AdvancedCableBoltVehicle vehicle, MineLocation workLocation, Activity vehicleActivity, HasWorkDelegate work)
        {
            this.vehicle = vehicle;
            this.workLocation = workLocation;
            this.currentVehicleActivity = vehicleActivity;
            this.MaxPatterns = maxPatterns;
            this.HasWorkFunction = work;
        }

        public delegate Boolean HasWorkDelegate();

        public AdvancedCableBoltVehicle Vehicle
        {
            get { return this.vehicle; }
        }

        public MineLocation WorkLocation
        {
            get { return this.workLocation; }
        }

    }
}
