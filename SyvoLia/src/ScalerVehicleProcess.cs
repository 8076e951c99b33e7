using System;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Implement the process for a scaler vehicle
    /// </summary>
    public class ScalerVehicleProcess : MineVehicleProcess
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="createSimThread">If true, simulation thread will be created</param>
        /// <param name="veh">The vehicle object</param>
        public ScalerVehicleProcess(bool createSimThread,MineVehicle veh) : base(createSimThread,veh) { }


        /// <summary>
        /// Work get called when the thread is doing the actual work
        /// </summary>
        protected override void Work()
        {
            WorkLocation.Loc.BeginActivity(true, ID, null);
            TravelToWorkLocation();
            MobilizeEnum mobilizeState = PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
            // If the preparation is aborted, no work is done in this call.
            if (mobilizeState != MobilizeEnum.Aborted)
            {
                if (HasStillWork())
                {
                    // Face work only starts once all preparation time is used up; otherwise this
                    // call does nothing after travelling.
                    if (PreparationTimeLeft == 0)
                    {
                        TimeCountStarted = Simulator.Instance.CurrentSimulationTime;
                        double workTime = 0;
                        // Work time and setup statistics are only counted when the activity starts
                        // fresh; a resumed activity passes zero work time and adds nothing.
                        if (!WorkLocation.Loc.CurrentActivityOngoing)
                        {
                            workTime = GetPrecalculatedWorkTime(WorkLocation).WorkTime;
                            // When MinimumWorkTimeBeforeShiftEnd is int.MaxValue and the job runs
                            // past shift end, the face is marked non-interruptible so the shift
                            // change cannot split the work.
                            if ((TheVehicle.WorkRules != null) && (TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue) && (workTime > TimeUntilShiftEnd))
                                WorkLocation.Loc.AllowInteruption=false;
                            TheVehicle.StatisticTotalWorkTimeAtFaces += workTime;
                            TheVehicle.StatisticTotalSetups++;
                        }
                        WorkLocation.Loc.PerformActivity(this, workTime, workTime, ID, true);
                        // Electrical time covers the whole span from TimeCountStarted, including
                        // any time PerformActivity spends beyond the work time itself.
                        TheVehicle.ElectricalTime += Simulator.Instance.CurrentSimulationTime - TimeCountStarted;
                    }
                }
            }
        }

        /// <summary>
        /// Calculate the time to do the present activity
        /// </summary>
        /// <param name="locInfo">Information of the location</param>
        /// <param name="extraInfo">Extra information</param>
        /// <returns>The calculated work time</returns>
        protected override double CalculateWorkTime(WorkLocationInfo locInfo, out Object extraInfo)
        {
            extraInfo = null;
            double calculatedWorkTime = 0;
            double meterToBeWorked;
            switch (locInfo.Activity.TheActivity.Type)
            {
                case ActivityTypeEnum.RockBoltDrilling:
                    // Here we check how many meters that is not drilled yet.
                    meterToBeWorked = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
                    // Rock bolt drilling time scales with the drilled length not yet worked at, so
                    // a partly done face takes less time.
                    calculatedWorkTime = CalculateWorkTimeAtFace(locInfo, TheVehicle.ActivityTimes, meterToBeWorked, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                    break;

                case ActivityTypeEnum.ScalingFace:
                    ScalerVehicle scalVeh = (ScalerVehicle)TheVehicle;
                    // Face scaling is timed as one unit of work using the scaler's own face
                    // scaling times.
                    calculatedWorkTime = CalculateWorkTimeAtFace(locInfo, scalVeh.FaceScalingActivityTimes, 1, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                    break;
            }
            // Activity types not handled above give a work time of zero.
            return calculatedWorkTime;
        }

    }
}
