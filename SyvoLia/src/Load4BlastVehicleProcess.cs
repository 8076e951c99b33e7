using System;
using SimCore;

using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
	public class Load4BlastVehicleProcess : MineVehicleProcess
	{
		/// <summary>
		/// Charges left before a refill; int.MaxValue when vehicle-specific work is disabled, since
		/// the refill property then sets it so.
		/// </summary>
		private int CurrentCharges;

		public Load4BlastVehicleProcess(
			bool createSimThread, MineVehicle veh)
			: base(createSimThread, veh)
		{
		}



		protected override void Work() 
		{
			// Manually begin the activity that is going to be done. We might need to do 
			// something before it is "performed", eg clean it from all pattern vehicles 
			// if there has been a cleaning activity before.
			WorkLocation.Loc.BeginActivity(true, ID, null);

            this.TravelToWorkLocation();

			MobilizeEnum mobilizeState = 
				this.PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
			if (mobilizeState != MobilizeEnum.Aborted)
				if( HasStillWork() && PreparationTimeLeft == 0)
				{
					switch (WorkLocation.Loc.Cycle.ActivityListType)
					{
						case ActivityCycle.ActivityListTypeEnum.MasterAndSlaveEachHandled :
							double realTimeTakenToDoWork = 0;
                            if (!WorkLocation.Loc.CurrentActivityOngoing)
                            {
								WorkTimeInfo workTimeInfo = GetPrecalculatedWorkTime(WorkLocation);
								realTimeTakenToDoWork = workTimeInfo.WorkTime;
								// Check if the shift ends before the work is done.
								if (TheVehicle.WorkRules != null
									&& TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == Int32.MaxValue
									&& realTimeTakenToDoWork > TimeUntilShiftEnd)
								{
                                    WorkLocation.Loc.AllowInteruption = false;
								}
                                TheVehicle.StatisticTotalWorkTimeAtFaces += realTimeTakenToDoWork;
                                TheVehicle.StatisticTotalSetups += 1;
							}
							WorkLocation.Loc.PerformActivity(this, realTimeTakenToDoWork,
								realTimeTakenToDoWork, this.ID);
							// A charge is used up only when a whole phase completes, not on each
							// partial perform.
							if (LastActivityDone.ActivityStatus.PhaseDone)
							{
                                CurrentCharges -= 1;
                            }
							break;
						case ActivityCycle.ActivityListTypeEnum.MasterPerformesSlavesActivity:
							// This surely could call activity calculation like previous but has the extra complexity of
							// check to see if this is the first.
							
							double remainingLength = ((IProductionLocation)WorkLocation.Loc).DrilledLengthNotWorkedAt;
                            bool checkedStart = false;
                            double doLength = 100;
							// When resuming, the first chunk is the whole remainder and its time
							// is the time left, not a fresh calculation.
							if( WorkLocation.Loc.CurrentActivityOngoing)
							{
								doLength = remainingLength;
								checkedStart = true;
							}
							else
							{
								TheVehicle.StatisticTotalSetups += 1;
							}

							bool repeat = true;
							double workTimeNeeded = 0;
							if(remainingLength>0)
							{
								
								while(  remainingLength != 0 && repeat!=false)
								{
									if( doLength > remainingLength )
									{
										doLength = remainingLength;
									}
									if (doLength > 100)
										doLength = 100;
									// Information accumulates the charged length, rounded to two
									// decimals to limit float drift.
									WorkLocation.Loc.CurrentActivityStatus.Information += doLength;
									WorkLocation.Loc.CurrentActivityStatus.Information = Math.Round(WorkLocation.Loc.CurrentActivityStatus.Information, 2);
									if( !checkedStart)
									{
										ActivityInfo actInf =
											TheVehicle.ActivityInfoList == null ? null :
											TheVehicle.ActivityInfoList.Find(ActivityCategoryEnum.ALLActivities, workLocation.Activity.TheActivity.Type, workLocation.Activity.TheActivity.ActivityTypeID);
										if (actInf != null && actInf.ActivityTimes != null)
											workTimeNeeded = CalculateWorkTimeAtProduction(WorkLocation, actInf.ActivityTimes[0], doLength, false, workLocation.Activity.TheActivity.ActivityTimeBasis);
									} else
									{
										workTimeNeeded = WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
									}
									remainingLength -= doLength;
									WorkLocation.Loc.PerformActivity(this, workTimeNeeded, workTimeNeeded, this.ID,
										remainingLength == 0);
									// If the activity was interrupted (time still left), the
									// unfinished share of this chunk is removed from Information
									// and the loop stops.
									if (lastActivityDone.ActivityStatus == WorkLocation.Loc.CurrentActivityStatus
										&& WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity != 0)
									{

										// Ratio of time left to chunk time, e.g. 20 of 50 seconds
										// left removes 40% of the chunk length.
										workTimeNeeded = WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity / workTimeNeeded;
										WorkLocation.Loc.CurrentActivityStatus.Information -= (double)(doLength * workTimeNeeded);
										repeat = false; //DEV-692
									}
									// After a resumed first chunk, later chunks go back to the 100
									// limit and compute fresh times.
									if (checkedStart)
									{
										doLength = 100;
										checkedStart = false;
									}
								}
							} else
							{
								// Perform a zero length activity.
								WorkLocation.Loc.PerformActivity(this, 0d, -1d, this.ID);

							}
							break;
						default:
							break;
					} // switch activity type


				} // if (HasStillWork())



			
		}

		/// <summary>
		/// Calculates the work time that would be needed to perform the given activity in the 
		/// given work location. The vehicle controlling the simulation must be of the type 
		/// "Load4Blast".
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
			double workTimeNeeded = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone,
				out workPossibility);
			if (workTimeNeeded >= 0)
			{
				Load4BlastVehicle aVehicle = (Load4BlastVehicle)this.TheVehicle;
				// A vehicle out of charges is offered no work, so it must refill first.
				if( aVehicle.Capacity != -1 && CurrentCharges <= 0 )	// capacity of -1 indicates no vehicle-specific logic.
				{
					workTimeNeeded = -1;
				}
			}
			return workTimeNeeded;
		}


		/// <summary>
		/// Refills the vehicle: waits for the fill time and resets the number of charges
		/// to the vehicle capacity.
		/// </summary>
		protected override void VehicleSpecificWork()
		{
			Load4BlastVehicle vehv = (Load4BlastVehicle)TheVehicle;
			// Capacity -1 disables the refill: no hold and no reset of charges.
			if( vehv.Capacity != -1 )
			{
				base.VehicleSpecificWork();
				this.Hold(vehv.TimeToFill);
				this.CurrentCharges = vehv.Capacity;
			}
		} // VehicleSpecificWork

		protected override bool ShallPerformVehicleSpecificWork
		{
			get
			{
				// With the feature off, charges are made unlimited so CheckWork never blocks the
				// vehicle.
				if (!Simulator.Instance.SimulationSettings.Features.EnableVehicleSpecificWork)
					this.CurrentCharges = int.MaxValue;

				if (Simulator.Instance.SimulationSettings.Features.EnableVehicleSpecificWork &&
					((Load4BlastVehicle)TheVehicle).Capacity > 0		// greater than 0, these are real loadings.
					&& this.CurrentCharges <= 0 ) 
					return true;
				else
					return false;
			}
		}
		/// <summary>
		/// ONLY OVERRIDDEN JUST NOT TO have a idle break.
		/// 
		/// Property that gets a value specifying whether vehicle shall perform a 
		/// free time activity or not.
		/// </summary>
		protected override bool IsVehicleSpecificFreeTime 
		{ 
			get 
			{ 
				return false;
			} 
		}

	}
}
