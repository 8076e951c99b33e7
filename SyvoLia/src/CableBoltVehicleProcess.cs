/*
 * Runs a cable bolting vehicle through one work visit. Work begins the activity on the location,
 * travels there and runs preparation. If work remains, it books drilled metres, work time and one
 * setup, then passes the precalculated time to PerformActivity. CheckWork accepts only activities
 * in phase 1, and CalculateWorkTime always uses the vehicle's general activity times scaled by the
 * drilled length not yet worked.
 */
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;


namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The process class of a cable bolt vehicle.
    /// </summary>
    public class CableBoltVehicleProcess : MineVehicleProcess
    {        

        /// <summary>
        /// Constructor, base class SimProcess
        /// </summary>
        /// <param name="createSimThread">if true: The process will not start until Activate is called</param>
        public CableBoltVehicleProcess(bool createSimThread, MineVehicle veh) : base(createSimThread, veh)
        {
        }

        /// <summary>
        /// Controls the work for the cable bolt vehicle should do.
        /// </summary>
        protected override void Work()
        {
            #region Queue Management
            WorkLocation.Loc.BeginActivity(true, ID);
            #endregion

            TravelToWorkLocation();

            #region work
            #region prepare

            MobilizeEnum MobEvent = PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);            
            // Work is booked and performed only if preparation was not aborted, work remains and
            // no preparation time is left.
            if (MobEvent != MobilizeEnum.Aborted && HasStillWork() && PreparationTimeLeft == 0)
            {
                // Stays 0 when the activity is already ongoing, so PerformActivity then receives
                // zero time and no statistics are added.
                double WorkTimeToBePerformed = 0;
                if (WorkLocation.Loc.CurrentActivityOngoing == false)
                {
                    double DrilledLength = ((DevelopmentLocation)WorkLocation.Loc).GetDrilledLengthNotWorkedAt(workLocation.Activity);
                    TheVehicle.StatisticsMetersDeveloped += DrilledLength;

                    Activity act = WorkLocation.Loc.CurrentActivityStatus.TheActivity;
                    WorkTimeToBePerformed = GetPrecalculatedWorkTime(WorkLocation).WorkTime;
                    // With MinimumWorkTimeBeforeShiftEnd at int.MaxValue, work longer than the
                    // time to shift end makes the location uninterruptible; for example, 4000 s of
                    // work with 1000 s left.
                    if (TheVehicle.WorkRules != null
                        && TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue
                        && WorkTimeToBePerformed > TimeUntilShiftEnd)
                    {
                        WorkLocation.Loc.AllowInteruption = false;
                    }

                    TheVehicle.StatisticTotalWorkTimeAtFaces += WorkTimeToBePerformed;
                    // Every new start counts exactly one setup, whatever the phase.
                    TheVehicle.StatisticTotalSetups++;
                }
                WorkLocation.Loc.PerformActivity(this, WorkTimeToBePerformed, WorkTimeToBePerformed, ID, true);
            }
            #endregion
            #endregion
        }

        public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            double res = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);

            if (res >= 0)
            {
                // Any phase other than 1 returns -1 even when the base class accepted the
                // location.
                switch (locInfo.Activity.CurrentPhase)
                {
                    case 1:
                        //we can allways do the vehicle will first state do phase two, if that is done
                        //he will put him self to the first phase
                        return 0;                        
                }
                return -1;
            }
            return -1;
        }

        protected override double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            // The location must be a DevelopmentLocation, or the cast throws; the drilled length
            // not yet worked is the quantity the time table is applied to.
            double DrilledLength = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);            

            double VehicleWorkTime = this.CalculateWorkTimeAtFace(locInfo, TheVehicle.ActivityTimes, DrilledLength, 
                false, locInfo.Activity.TheActivity.ActivityTimeBasis);

            return VehicleWorkTime;
        }
    }
}
