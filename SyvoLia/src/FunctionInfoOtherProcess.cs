/*
 * Runs a generic work activity for a multi-functional vehicle. The vehicle travels to the location
 * and does its preparation, and only then is the work time handed to the location. Work time and
 * setup statistics are recorded only when the location's activity is not already under way; a
 * running activity is continued with a time of zero.
 */
namespace SyvoLia.Baseclasses
{
    public class FunctionInfoOtherProcess : FunctionInfoProcess
    {
        public FunctionInfoOtherProcess(Baseclasses.FunctionInfo fi): base(fi)
        {
        }
        #region FunctionInfo Members


        public override void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            BeginAndTravelToWorkLocation(locInfo.Loc, veh);
            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);
            if (veh.HasStillWork() && veh.PreparationTimeLeft == 0)
            {
                var tstart = Simulator.Instance.CurrentSimulationTime;
                double timeLeft = 0;

                if (!locInfo.Loc.CurrentActivityOngoing) //statistics, not the first one...
                {
                    timeLeft = veh.GetPrecalculatedWorkTime(locInfo).WorkTime;
                    // When the work rules set the minimum work time before shift end to
                    // int.MaxValue and the precalculated time runs past the end of the shift, the
                    // location stops allowing interruption.
                    if (veh.TheVehicle.WorkRules != null && veh.TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && timeLeft > veh.TimeUntilShiftEnd) //Original shift should not be interrupted
                        locInfo.Loc.AllowInteruption = false;
                    veh.TheVehicle.StatisticTotalWorkTimeAtFaces += timeLeft;
                    veh.TheVehicle.StatisticTotalSetups++;
                }
                // For an activity already in progress, timeLeft is still 0, so both time arguments
                // are 0.
                locInfo.Loc.PerformActivity(veh, timeLeft, timeLeft, veh.ID, true);
            }
        }
        public override bool CheckWork(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, bool force)
        {
            return base.CheckWork(veh, locInfo, force);
        }
        #endregion
    }
}
