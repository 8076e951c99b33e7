/*
 * Runs a general-purpose vehicle's work at a location. Work begins the activity, travels there and
 * runs the preparation, then performs the activity with a precalculated work time.
 * CalculateWorkTime supplies that time. For activity-sequence cycles it picks a time table by
 * activity type and scales it by the drilled length not yet worked at; other types and coded
 * locations use the base calculation.
 */
using System;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
	public class OtherVehicleProcess: MineVehicleProcess
	{
		public OtherVehicleProcess(bool createSimThread, MineVehicle veh) :base(createSimThread,veh)
		{
		}

		protected override void Work()
		{
			WorkLocation.Loc.BeginActivity(true,ID);
			TravelToWorkLocation();
			MobilizeEnum mobType = PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
			// An aborted preparation (a break, a breakdown, a precheck wait that ended without the
			// work) stops this process here without performing the activity.
			if (mobType == MobilizeEnum.Aborted)
				return;
			// The activity is performed only when work remains and the preparation has used up all
			// of its time.
			if (HasStillWork() && PreparationTimeLeft == 0)
			{
				double workTime = 0;

				switch(WorkLocation.Loc.Cycle.ActivityListType)
				{
					case ActivityCycle.ActivityListTypeEnum.ActivitySequence:
						// When the activity is already ongoing, workTime stays 0 and
						// PerformActivity is called with zero time.
						if (!WorkLocation.Loc.CurrentActivityOngoing)
						{
							workTime = GetPrecalculatedWorkTime(WorkLocation).WorkTime;
							// Work that must not start late in a shift
							// (MinimumWorkTimeBeforeShiftEnd of int.MaxValue) and cannot finish
							// before the shift ends makes the location uninterruptible. For
							// example, 2400 s of work with 1800 s left gives AllowInteruption =
							// false.
							if (TheVehicle.WorkRules != null && TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && workTime > TimeUntilShiftEnd )
							{
								WorkLocation.Loc.AllowInteruption = false;
							}
						}
						WorkLocation.Loc.PerformActivity(this,workTime,workTime,ID);
						break;
					// Coded locations skip the ongoing check and the shift-end rule.
					case ActivityCycle.ActivityListTypeEnum.CodedLocation:
						WorkTimeInfo info = GetPrecalculatedWorkTime(workLocation);
						workTime = info.WorkTime;
						WorkLocation.Loc.PerformActivity(this,workTime,workTime,ID);
						break;
				}
			}
		 }
		/// <summary>
		/// Adds nothing to the base check.
		/// </summary>
		public override double CheckWork(WorkLocationInfo locInfo,ActivityTypeEnum actType,  bool force,bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
		{
			return base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);
		}

		protected override double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
		{
			extraInfo = null;
			double workTime = 0;

			switch(locInfo.Loc.Cycle.ActivityListType)
			{
				case ActivityCycle.ActivityListTypeEnum.ActivitySequence:
					// An ongoing activity gives a work time of 0.
					if (!locInfo.Loc.CurrentActivityOngoing)
					{
						// The cast means sequence-cycle locations must be DevelopmentLocation
						// instances.
						double drilledLengthNotWorkedAt = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
						switch(locInfo.Activity.TheActivity.Type)
						{
							case ActivityTypeEnum.SupportInstallation:
								workTime = CalculateWorkTimeAtFace(locInfo, TheVehicle.ActivityTimes, drilledLengthNotWorkedAt, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
								break;
							// Other activities take their times from the OtherVehicle-specific
							// table, so TheVehicle must be an OtherVehicle.
							case ActivityTypeEnum.Other:
								OtherVehicle theOtherVehicle = (OtherVehicle)TheVehicle;
								workTime = CalculateWorkTimeAtFace(locInfo, theOtherVehicle.OtherActivityTimes, drilledLengthNotWorkedAt, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
								break;
							default:
								workTime = base.CalculateWorkTime(locInfo, out extraInfo);
								break;
						}
					}
					break;
				// Any list type not matched here returns 0.
				case ActivityCycle.ActivityListTypeEnum.CodedLocation:
					workTime = base.CalculateWorkTime(locInfo, out extraInfo);
					break;
			}
			return workTime;
		}
	}
}
