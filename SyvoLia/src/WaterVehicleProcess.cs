/*
 * Runs a water vehicle that sprinkles or cleans at work locations and tracks whether its tank is
 * full. Work follows the usual sequence of beginning the activity, travelling and preparing, then
 * performing the activity. Statistics are counted only when a new activity starts. The Filled flag
 * ties the other overrides together. CurrentActivityDone clears it for limited tanks,
 * ShallPerformVehicleSpecificWork then asks for a refill, and VehicleSpecificWork waits the fill
 * time and sets the flag again. PerformAfterWork takes a limited vehicle out of operation if it is
 * still unfilled.
 */
using System;
using System.Runtime.Serialization;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{

    #region WaterVehicleProcess

    public class WaterVehicleProcess : MineVehicleProcess, ISerializable
    {
        #region Members

        /// <summary>
        /// Starts false, so a limited-capacity vehicle needs a fill before its first job when
        /// vehicle-specific work is enabled.
        /// </summary>
        bool Filled = false;

        #endregion

        public WaterVehicleProcess(bool createSimThread, MineVehicle veh) : base(createSimThread, veh)
        {
        }

        #region Methods

        #region Protected

        protected override void Work()
        {
            WorkLocation.Loc.BeginActivity(true,ID);
            TravelToWorkLocation();
            MobilizeEnum mobType = PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
            if (mobType == MobilizeEnum.Aborted)
                return;
            if (HasStillWork() && PreparationTimeLeft == 0)
            {
                TimeCountStarted = Simulator.Instance.CurrentSimulationTime;

                double workTime = 0;
                if (!WorkLocation.Loc.CurrentActivityOngoing)
                {
                    workTime = GetPrecalculatedWorkTime(WorkLocation).WorkTime;
                    if (TheVehicle.WorkRules != null && TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && workTime > TimeUntilShiftEnd)
                    {
                        WorkLocation.Loc.AllowInteruption = false;
                    }
                    // Statistics are added only for a newly started activity, so resuming an
                    // ongoing one does not count a second setup.
                    TheVehicle.StatisticTotalWorkTimeAtFaces += workTime;
                    TheVehicle.StatisticTotalSetups++ ;
                }
                WorkLocation.Loc.PerformActivity(this, workTime, workTime, ID);
            }
        }

        #region Protected
        protected override void VehicleSpecificWork()
        {
            // Filling takes the vehicle's configured fill time before the tank is marked full.
            Hold(((WaterVehicle)TheVehicle).FillTimeInSeconds);
            Filled = true;
        }
        protected override void PerformAfterWork()
        {
            base.PerformAfterWork();

            if (Filled == false)
            {
                if ((((WaterVehicle)TheVehicle).UnlimitedWaterCapacity == true))
                {
                    Filled = true;
                }
                else
                {
                    // A limited tank that was not refilled leaves the vehicle out of operation.
                    ChangeState(ObjectStateEnum.STATEOUTOFOPERATION, false);
                }
            }
        }
        protected override double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            double workTime = 0;
            switch(locInfo.Activity.TheActivity.Type)
            {
                case ActivityTypeEnum.WaterSprinkling:
                    // A quantity of 1 means the time is taken from the table unscaled by any
                    // length.
                    workTime = CalculateWorkTimeAtFace(locInfo, TheVehicle.ActivityTimes, 1, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                    break;
                case ActivityTypeEnum.WaterCleaning:
                    workTime = CalculateWorkTimeAtFace(locInfo, ((WaterVehicle)TheVehicle).WaterCleaningActivityTimes, 1, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                    break;
                // Other activity types get 0 work time.
                default:
                    break;
            }

            return workTime;
        }
        #endregion

        #region IsVehicleSpecificFreeTime
        protected override bool IsVehicleSpecificFreeTime
        {
            get
            {
                // do not expand meal
                return false;
            }

        }
        #endregion

        #region ShallVehicleSpecificWork
        protected override bool ShallPerformVehicleSpecificWork
        {
            get
            {
                // With the feature off, the getter itself marks the tank full, so no refill is
                // ever requested.
                if(!Simulator.Instance.SimulationSettings.Features.EnableVehicleSpecificWork)
                {
                    Filled = true;
                }

                // If water capacity is unlimited - it is always filled
                if (((Simulator.Instance.SimulationSettings.Features.EnableVehicleSpecificWork == true) && (((WaterVehicle)TheVehicle).UnlimitedWaterCapacity == true)) || (Filled == true))
                {
                    // Enabled plus unlimited, or already filled, means no fill; only enabled,
                    // limited and empty returns true.
                    return false;
                }
                else return true;
            }
        }
        protected override void CurrentActivityDone()
        {
            base.CurrentActivityDone();
            // Only limited tanks are emptied by a finished activity; unlimited ones stay filled.
            if ((((WaterVehicle)TheVehicle).UnlimitedWaterCapacity == false))
            {
                Filled = false;
            }
        }
        #endregion
        #endregion

        #endregion

    }
    #endregion


}
