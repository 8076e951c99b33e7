using System;

using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class DrillrigVehicleProcess : MineVehicleProcess
    {
        /// <summary>
        /// Carries the drilled advance length and whether a full-length round was possible from
        /// CalculateWorkTime to Work through WorkTimeInfo.CustomData.
        /// </summary>
        private class AdvanceLengthInfo
        {
            public AdvanceLengthInfo(double advanceLength, bool fullLength)
            {
                AdvanceLength = advanceLength;
                FullLengthDone = fullLength;
            }
            public double AdvanceLength;
            public bool FullLengthDone;
        }

        public DrillrigVehicleProcess(
            bool createSimThread, SyvoLia.Baseclasses.MineVehicle veh)
            : base(createSimThread, veh)
        {
        }

        protected override void Work()
        {
            // The activity is begun before travelling so the location is claimed for this vehicle
            // first.
            WorkLocation.Loc.BeginActivity(true, ID,null);
            TravelToWorkLocation();
            SyvoLia.Baseclasses.MobilizeEnum mobilizeState =
                PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
            if (mobilizeState != MobilizeEnum.Aborted)
                if( HasStillWork() &&  PreparationTimeLeft==0)
                {
					// Everything from here to the end of the block counts as electrical-system
					// time, added to ElectricalTime at the end.
					TimeCountStarted = Simulator.Instance.CurrentSimulationTime;    // Count electrical system ON times.

					double realTimeTakenToDoWork = 0;
                    WorkTimeInfo workTimeInfo = null;
					ActivityStatus aStatus;
					// Statistics, setup count and advance length are recorded only when starting a
					// new activity; resuming an interrupted one adds only the remaining work.
					if (!WorkLocation.Loc.CurrentActivityOngoing)
					{
						aStatus = WorkLocation.Activity;
						aStatus.ActivityPhaseDoneCallback =
							new ActivityStatus.ActivityDoneDelegate(CurrentActivityDone);
						workTimeInfo = GetPrecalculatedWorkTime(WorkLocation);
						realTimeTakenToDoWork = workTimeInfo.WorkTime;
						// A MinimumWorkTimeBeforeShiftEnd of Int32.MaxValue means work that would
						// run past the shift end must not be interrupted.
						if (TheVehicle.WorkRules != null
							&& TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == Int32.MaxValue
							&& realTimeTakenToDoWork > TimeUntilShiftEnd)
						{
							WorkLocation.Loc.AllowInteruption = false;
						}
						ActivityTypeEnum actType = WorkLocation.Loc.CurrentActivityStatus.TheActivity.Type;
						if (actType == ActivityTypeEnum.Drilling)
						{
							// This cast assumes CustomData is set for development work; it is read
							// before the null check below.
							double info = ((AdvanceLengthInfo)workTimeInfo.CustomData).AdvanceLength;

							aStatus.Information = info;
							if (workTimeInfo.CustomData != null &&
								WorkLocation.Loc is DevelopmentLocation)
							{
								if (((AdvanceLengthInfo)workTimeInfo.CustomData).FullLengthDone)
								{
									((DevelopmentLocation)WorkLocation.Loc).HasFullDrillLengthBeenDone = true;
								}
								else
								{
									DevelopmentSectionData sectionData =
										((DevelopmentLocation)workLocation.Loc).ThisSection;

									((DevelopmentLocation)WorkLocation.Loc).HasFullDrillLengthBeenDone = false;
								}
							}

							// A single round is counted even when DoneRounds is still zero.
							if (WorkLocation.Loc.CurrentActivityStatus.DoneRounds == 0 )
								TheVehicle.StatisticsNumberOfRounds += 1;
							else
								TheVehicle.StatisticsNumberOfRounds += WorkLocation.Loc.CurrentActivityStatus.DoneRounds;
						}
						TheVehicle.StatisticTotalWorkTimeAtFaces += realTimeTakenToDoWork;
						TheVehicle.StatisticTotalSetups += 1;
					}
					bool activityFinished = WorkLocation.Loc.PerformActivity(this,
                        realTimeTakenToDoWork, realTimeTakenToDoWork, ID);
					if (activityFinished)
					{
						// LastActivityDone is the one just completed by PerformActivity, so its
						// length this round is the metres just developed.
						if (LastActivityDone.ActivityStatus.TheActivity.Type == ActivityTypeEnum.Drilling)
						{
							TheVehicle.StatisticsMetersDeveloped += LastActivityDone.ActivityStatus.DoneLengthThisRound;
						}

					}

					TheVehicle.ElectricalTime += Simulator.Instance.CurrentSimulationTime - TimeCountStarted;

				}
        }

        /// <summary>
        /// Calculates the work time that would be needed to perform the given activity in the 
        /// given work location. The vehicle controlling the simulation must be of the type 
        /// "Drillrig".
        /// </summary>
        /// <param name="locInfo">Information about the work location.</param>
        /// <param name="actType">Type of activity to perform.</param>
        /// <param name="force">
        /// Specifies whether activity shall be forced or not.
        /// If forced and the vehicle shifts location, then the needed travel time will be returned.</param>
        /// <param name="checkIfVehicleCanWorkAlreadyDone">
        /// Tells whether the method shall check if the vehicle can continue to work at the 
        /// specified location, if the activity the vehicle is already working with at that 
        /// location is already done.</param>
        /// <returns>
        /// Work time plus travel time if vehicle must move its current location, 
        /// work time if vehicle is already at the work location. -1 if vehicle can not 
        /// perform any work at that location.
        /// </returns>
        public override double CheckWork(WorkLocationInfo locInfo, 
            ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone,
            out WorkPossibilityEnum workPossibility)
        {
            double workTimeNeeded = base.CheckWork(locInfo, 
                actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);
            if (workTimeNeeded >= 0)
            {
                if (TheVehicle.AllowedActivities != null)
                {
                    if (!TheVehicle.AllowedActivities.Contains(locInfo.Activity.TheActivity.Type))
                        return -1d;
                }
                // Bolting is allowed only in phase 1; every other activity type passes whatever
                // its phase.
                if (locInfo.Activity.TheActivity.Type != ActivityTypeEnum.Bolting || locInfo.Activity.CurrentPhase == 1)
                {
                    return workTimeNeeded;
                }
                else
                {
                    return -1d;
                }
            }
            else
                return workTimeNeeded;
        }

        /// <summary>
        /// Tells whether this vehicle type can perform a specified
        /// activity in a virtual, untyped, area.
        /// This method is used when calculating time matrixes.
        /// </summary>
        /// <param name="area">
        /// Area in which this vehicle process controlling simulation is supposed 
        /// to be.
        /// </param>
        /// <param name="act">The activity.</param>
        /// <param name="master">Type of the master vehicle.</param>
        /// <param name="activityPhase">Phase of the activity.</param>
        /// <param name="production">
        /// Specifies whether production shall be done by the vehicle driver or not.
        /// </param>
        /// <returns>True if vehicle can do the activity, false otherwise.</returns>		
        public override bool CanVehiclePerformActivity(
            int area, Activity act, ObjectTypeEnum master, 
            int activityPhase, bool production)
        {
            // Rejects production runs, mismatched master types and phases beyond the activity's
            // last.
            if (TheVehicle.MasterVehicle != master || production || activityPhase > act.Phases)
                return false;

            if (TheVehicle.AllowedActivities != null)
            {
                if (!TheVehicle.AllowedActivities.Contains(act.Type))
                    return false;

                // With an allowed-activities list bolting is limited to phases 0 and 1; with the
                // possible-activities list only phase 0 is allowed.
                if (act.Type == ActivityTypeEnum.Bolting && activityPhase > 1)
                    return false;
            }
            else
            {
                int i = 0;
                // Linear search; i equals the array length when the activity type is not listed.
                for (;i < TheVehicle.PossibleActivities.Length 
                    && TheVehicle.PossibleActivities[i] != act.Type;i++) ;
                if (i < TheVehicle.PossibleActivities.Length)
                {

                    if (act.Type == ActivityTypeEnum.Bolting && activityPhase != 0)
                        return false;
                }
                else
                    return false;
            }
            return true;
        }
        protected override double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            double lengthNotWorkedAt = 0;
            // Assumes every location this vehicle works at is a development location; other types
            // throw here.
            DevelopmentLocation devLoc = (DevelopmentLocation)locInfo.Loc;
            FaceProfile faceProfileInfo = Simulator.Instance.FaceProfiles.FindProfile(devLoc.FaceProfileID);

            DrillrigVehicle aVehicle = (DrillrigVehicle)TheVehicle;
            double workTime = 0d;
            switch (locInfo.Activity.TheActivity.Type)
            {
                case ActivityTypeEnum.Drilling:
                    // Base times are drawn per face profile; for the development, bolting and
                    // grouting cases they are scaled by length further down.
                    workTime = DistributionStatus.GetNextValue(TheVehicle.ActivityTimes, devLoc.FaceProfileID);
                    break;
                case ActivityTypeEnum.Bolting:
                    workTime = DistributionStatus.GetNextValue(aVehicle.BoltActivityTimes, devLoc.FaceProfileID);
                    break;
                case ActivityTypeEnum.Grouting:
                    workTime = DistributionStatus.GetNextValue(aVehicle.GroutingActivityTimes, devLoc.FaceProfileID);
                    break;
                case ActivityTypeEnum.FaceBoltingDrilling:
                    switch (locInfo.Activity.CurrentPhase)
                    {
                        case 1:
                            workTime = DistributionStatus.GetNextValue(aVehicle.FaceBoltingActivityTimesDrilling, devLoc.FaceProfileID);
                            break;
                        case 2:
                            workTime = DistributionStatus.GetNextValue(aVehicle.FaceBoltingActivityTimesBolting, devLoc.FaceProfileID);
                            break;
                    }
                    break;
            }

            double testLength = 0;
            bool workPossible = false;
            switch (locInfo.Activity.TheActivity.Type)
            {
                case ActivityTypeEnum.Drilling:
                    lengthNotWorkedAt = ((DevelopmentLocation)locInfo.Loc).ThisSection.ProductionDistance
                                        - ((DevelopmentLocation)locInfo.Loc).ThisSection.ProductionLengthDone;
                    // Length already credited to a finished activity this round is not drilled
                    // again.
                    if (locInfo.Activity.ActivityFinished && locInfo.Activity.DoneLengthThisRoundForFinishedActivity > 0)
                        lengthNotWorkedAt -= locInfo.Activity.DoneLengthThisRoundForFinishedActivity;
                    // If MaxAllowedDrillLength is set and less than the length not worked at, cap lengthNotWorkedAt at MaxAllowedDrillLength.
                    if (((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength > 0 &&
                        ((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength < lengthNotWorkedAt)
                    {
                        lengthNotWorkedAt = ((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength;
                    }

                    // The sampled advance length sets the planned round; the time drawn above is
                    // for that full length.
                    testLength = DistributionStatus.GetNextValue(aVehicle.AdvanceLength);

                    // Case: less remains in the section than the planned round, so the round is
                    // cut to the sampled length and marked as full.
                    if (testLength < lengthNotWorkedAt)
                    {
                        lengthNotWorkedAt = testLength;
                        workPossible = true;; //assume we won't have to move the vehicle at all
                    }
                    else if (testLength > lengthNotWorkedAt)
                    {
                        // Case: the planned round overruns this section; it may run on into the
                        // next one unless the max drill length caps it.
                        if (((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength == 0 || lengthNotWorkedAt < ((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength)
                        {
                            DevelopmentSectionData timeInNextSection = ((DevelopmentLocation)locInfo.Loc).ThisSection.GetNextSection();
                            if (timeInNextSection != null) //there is a next section to go to
                            {
                                if (((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength == 0 || testLength < ((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength)
                                {
                                    lengthNotWorkedAt = testLength;
                                    workPossible = true;; //assume we won't have to move the vehicle at all
                                }
                                else
                                {
                                    //cap at max allowed length
                                    lengthNotWorkedAt = ((DevelopmentLocation)locInfo.Loc).MaxAllowedDrillLength;
                                }
                            }
                        }
                    }

                    //otherwise it will be the same as before, i.e. capped by previous section

                    if (lengthNotWorkedAt < testLength)
                    {
                        // Time is scaled by the drilled share, e.g. 3 m of a sampled 5 m round
                        // takes 60% of the drawn time.
                        workTime *= lengthNotWorkedAt / testLength;
                    }
                    break;
                case ActivityTypeEnum.Bolting:
                    lengthNotWorkedAt = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
                    // Bolting and grouting times are per metre, so they are multiplied by the
                    // drilled length still untreated.
                    workTime *= lengthNotWorkedAt;
                    break;
                case ActivityTypeEnum.Grouting:
                    lengthNotWorkedAt = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
                    workTime *= lengthNotWorkedAt;
                    break;
            }
            extraInfo = new AdvanceLengthInfo(lengthNotWorkedAt, workPossible);
            // ActivityProgress is a percentage already done at start, e.g. 40 leaves 60% of the
            // time.
            if (locInfo.Loc.StartInfo != null && locInfo.Loc.StartInfo.ActivityProgress != 0)
                workTime *= (100 - locInfo.Loc.StartInfo.ActivityProgress) / 100.0;

			if (locInfo.Loc.RockProperty != null)
			{
				workTime = workTime * (1 +
					locInfo.Loc.RockProperty.GetAffectionValue(locInfo.Activity.TheActivity.Type, locInfo.Activity.TheActivity.ActivityTypeID));
			}
            // Time affection.
            workTime *= 1 + TheVehicle.TimeAffectionInfo.GetAffection(this.CurrentEngineOperatingSeconds);

            return workTime;
        }
    }
}
