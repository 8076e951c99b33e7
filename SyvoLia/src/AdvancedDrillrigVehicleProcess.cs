using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;
using SimCore;
using log4net;
using log4net.Config;
namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Drill rig whose booms run as separate processes; the vehicle waits in olWait until every
	/// boom reports done or paused.
	/// </summary>
	[Serializable]
	public class AdvancedDrillrigVehicleProcess : MineVehicleProcess
	{
		COrderList olWait = new COrderList();
        /// <summary>
        /// The counter for number of operators in drillrig (not for manual drilling)
        /// </summary>
        internal CCounter OperatorCounter = new CCounter(1);
        DrillrigBoomProcess[] BoomProcess;
		int BoomsRunning = 0;
		DrillrigWorkInfo WorkInfo;
		List<List<MaterialStatus>> CurrentMaterials;
		/// <summary>
		/// Index of the boom that asked all booms to stop for a bit change, or -1 when none has.
		/// </summary>
		int StopReason;


        public AdvancedDrillrigVehicleProcess(bool CreateSimThread, MineVehicle veh): base(CreateSimThread, veh)
		{
			// Zero repair chance, so this vehicle is never sent to the workshop for repair.
			TheVehicle.ChansToRepairInWorkShop = 0;//No repair chans in advanced vehicles

		}
		/// <summary>
		/// Performs the actual job of drilling
		/// </summary>
		protected override void Work()
		{
			
			WorkPhase = WorkPhaseEnum.AtWorkLoc;
			WorkLocation.Loc.BeginActivity(true, ID, false);
			PerformPreparation(WorkLocation.Loc.ActivityCycleStatus);
			StopReason = -1;
			int boomNr;
			SyvoLia.Baseclasses.AdvancedDrillrigVehicle advdrVeh = (SyvoLia.Baseclasses.AdvancedDrillrigVehicle)TheVehicle;
			AdvancedDevelopmentLocation advdevLoc = (AdvancedDevelopmentLocation)CurrentLocation;
			if (HasStillWork() && PreparationTimeLeft == 0)
			{
				double startTime = Simulator.Instance.CurrentSimulationTime;

				if(WorkLocation.Loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.AdvancedDrilling)
				{
					// Hole depth per round is the boom length minus slack, capped at the
					// activity's hole length.
					WorkLocation.Loc.CurrentActivityStatus.Information = advdrVeh.BoomLength - advdrVeh.DrillSlack;
					//Restrict depth to maximum allowed...
					if (((AdvancedDrillActivity)WorkLocation.Loc.CurrentActivityStatus.TheActivity).HoleLength < WorkLocation.Loc.CurrentActivityStatus.Information)
						WorkLocation.Loc.CurrentActivityStatus.Information = ((AdvancedDrillActivity)WorkLocation.Loc.CurrentActivityStatus.TheActivity).HoleLength;
					
					//Determine if a smaller section must be used as to reaching the next development location..
					double lengthUntilNextSection = advdevLoc.ThisSection.ProductionDistance - advdevLoc.ThisSection.ProductionLengthDone;
					if (lengthUntilNextSection < WorkLocation.Loc.CurrentActivityStatus.Information)// If there is less
					{
						DevelopmentSectionData nextSection = ((DevelopmentLocation)WorkLocation.Loc).ThisSection.GetNextSection();
						// Only the last heading is shortened to the distance left; otherwise full
						// rounds may run past the section boundary.
						if (nextSection == null)//Dont decrease on last heading...
							WorkLocation.Loc.CurrentActivityStatus.Information = lengthUntilNextSection;
					}
				}


				if (!WorkLocation.Loc.CurrentActivityOngoing)
				{
					AdvancedDevelopmentSection section = (AdvancedDevelopmentSection)advdevLoc.ThisSection;

					if (WorkLocation.Loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.AdvancedDrilling)
					{
						//The drill process must be given the infor about bighole and smallhole pattern when drilling advanced..
						AdvancedDrillActivity acty = (AdvancedDrillActivity)WorkLocation.Loc.CurrentActivityStatus.TheActivity;
						WorkInfo = new DrillrigWorkInfo(acty.BigHoles, acty.SmallHoles, this, WorkLocation.Loc, acty, HasStillWork);
					}
					else
						if (WorkLocation.Loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.AdvancedGrouting)
						{
							//The drill process must be given the infor about bighole and smallhole pattern when drilling advanced..
							AdvancedGroutingActivity acty = (AdvancedGroutingActivity)WorkLocation.Loc.CurrentActivityStatus.TheActivity;
							WorkInfo = new DrillrigWorkInfo(0, acty.HolesPerSetup, this, WorkLocation.Loc, acty, HasStillWork);
						}
 
					// Boom processes are created once and reused; later activities only get new
					// WorkInfo and are resumed.
					if (BoomProcess == null)
					{
						BoomProcess = new DrillrigBoomProcess[advdrVeh.Booms];
						for (boomNr = 0; boomNr < advdrVeh.Booms; boomNr++)
						{
							BoomProcess[boomNr] = new DrillrigBoomProcess(this.WorkInfo, BoomDoneOrPaused, boomNr);
							BoomProcess[boomNr].Activate();
						}
					}
					else
					{
						for (boomNr = 0; boomNr < advdrVeh.Booms; boomNr++)
						{
							BoomProcess[boomNr].WorkInfo = WorkInfo;
							BoomProcess[boomNr].Continue(DrillrigBoomProcess.StopEnum.None);
						}
					}
					// Set before waiting so BoomDoneOrPaused counts down from the full boom count.
					BoomsRunning = advdrVeh.Booms;
				}
				else
				{
					AdvancedDevelopmentSection section = (AdvancedDevelopmentSection)advdevLoc.ThisSection;
					for (boomNr = 0; boomNr < BoomProcess.Length; boomNr++)
					{
						BoomProcess[boomNr].Continue(DrillrigBoomProcess.StopEnum.None);
					}
					BoomsRunning = advdrVeh.Booms;
				}
				//Wait for all booms to be done..
				WorkLocation.Loc.CurrentActivityStatus.ActivityDoneCallback = new ActivityStatus.ActivityDoneDelegate(CurrentActivityDone);
				// Released by BoomDoneOrPaused once the last running boom reports.
				olWait.Wait(this);
				//If any of the booms are still at a location, tell that the work location must be released after activity..
				if (!ReleaseLocationLock)
				{
					// The lock is released only when no boom still holds a hole (CurrentHole -1
					// for all).
					for (boomNr = 0; boomNr < BoomProcess.Length && BoomProcess[boomNr].CurrentHole == -1; boomNr++)
						;
					if (boomNr >= BoomProcess.Length)
						ReleaseLocationLock = true;
				}
				//Update the time working time and time working at sections..
				startTime = Simulator.Instance.CurrentSimulationTime - startTime;
				TheVehicle.ElectricalTime += startTime;
				CurrentWorkTimeAtSections.AddTime(advdevLoc.ThisSection.ID, advdevLoc.ThisSection.Area, WorkAtSectionInfo.WorkTypeEnum.Drilling, startTime);
			}

			if (ReleaseLocationLock)
			{
				for (boomNr = 0; boomNr < advdrVeh.Booms; boomNr++)
				{
					BoomProcess[boomNr].ReleaseHole();
				}
				Hold(GetMobilizationTime(MobilizeEnum.MoveForward, WorkLocation.Loc.CurrentActivityStatus));
			}

			WorkLocation.Loc.ActivityDone(this,true, ID, LastActivityDone, ReleaseLocationLock);
			ReleaseLocationLock = false;

		}
		/// <summary>
		/// <para>performs the check work. Assumes that advanced drilling is not the same as drilling.
		/// manual drilling can be performed by normal drill rigs</para>
		/// </summary>
		/// <param name="locInfo">The location the vehicle is driving to and the activity status to check. If that is null, the current activity status of the location is used</param>
		/// <param name="actType">The type of the next activity that should be used.</param>
		/// <param name="checkIfVehicleCanWorkAlreadyDone">If false checks if vehicle can work before allowing drilling</param>
		public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
		{
			double retVal =  base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);
			if (retVal >= 0)
			{
				ActivityStatus actStat = locInfo.Activity;
				if (actStat == null)
					actStat = locInfo.Loc.CurrentActivityStatus;

				//If no activities are allowed or specific activity is not in  activity list return true...
				if (TheVehicle.AllowedActivities != null && !TheVehicle.AllowedActivities.Contains(actStat.TheActivity.Type))
					return -1;

				// Only activity statuses in mode 1 are accepted.
				if (actStat.CurrentMode != 1)
					return -1;
			}

			return retVal;
		}

		public override void Reset()
		{
			base.Reset(); 
			CurrentMaterials = null;
			BoomsRunning = 0;
			BoomProcess = null;
		}

		public override void StopActivity(bool releaseLocationLock, StopActivityMethodEnum stopType)
		{
			DrillrigBoomProcess.StopEnum pause = DrillrigBoomProcess.StopEnum.Pause;
			// When the location lock is to be released the booms abort instead of pausing.
			if (releaseLocationLock)
				pause = DrillrigBoomProcess.StopEnum.Abort;

			// A boom waiting for a bit change is resumed first and counted again, so all booms can
			// then be halted evenly.
			if (StopReason >= 0)
			{
				BoomProcess[StopReason].Continue(pause);
				BoomsRunning++; //One was previously not running...
				StopReason = -1;
			}
			for (int i = 0; i < BoomProcess.Length; i++)
			{
				BoomProcess[i].Halt(pause);
			}
			base.StopActivity(releaseLocationLock, stopType);
		}

		public override void terminate()
		{
			if (BoomProcess != null)
			{
				for (int i = 0; i < BoomProcess.Length; i++)
				{
					if (BoomProcess != null)
					{
						BoomProcess[i].terminate();
					}
				}
			}
			base.terminate();
		}

		public override bool CanVehiclePerformActivity(int area, SyvoLia.Baseclasses.Activity act, SyvoLia.Baseclasses.ObjectTypeEnum master, int ActivityPhase, bool production)
		{
			bool canPerform = base.CanVehiclePerformActivity(area, act, master, ActivityPhase, production);
			if (canPerform && act is AdvancedDrillActivity)//Must allow vehicle when drilling very short holes........
			{
				SyvoLia.Baseclasses.AdvancedDrillrigVehicle drill = (SyvoLia.Baseclasses.AdvancedDrillrigVehicle)this.TheVehicle;

				// Holes longer than boom length minus slack cannot be drilled by this rig.
				if (drill.BoomLength - drill.DrillSlack < ((AdvancedDrillActivity)act).HoleLength)
					canPerform = false;
			}

			return canPerform;
		}
		/// <summary>
		/// Returns the per-boom material status, creating the boom's list and the status on first
		/// request.
		/// </summary>
		public MaterialStatus GetMaterialInfo(int materialID, int boomNr)
		{
			if (CurrentMaterials == null)
				CurrentMaterials = new List<List<MaterialStatus>>();

			while (CurrentMaterials.Count <= boomNr)
			{
				CurrentMaterials.Add(new List<MaterialStatus>());
			}

			int i = 0;

			for (; i < CurrentMaterials[boomNr].Count; i++)
			{
				if (CurrentMaterials[boomNr][i].TheMaterial.ID == materialID)
				{
					return CurrentMaterials[boomNr][i];
				}
			}

			if (i >= CurrentMaterials[boomNr].Count)
			{
				MaterialInfo material = Simulator.Instance.MaterialList.FindMaterial(materialID);
				MaterialStatus status = MaterialStatus.CreateStatusFromMaterial(material);
				CurrentMaterials[boomNr].Add(status);
			}

			return CurrentMaterials[boomNr][i];
		}

		void BoomDoneOrPaused()
		{
			// When the last boom stops during a bit change, only the requesting boom resumes;
			// otherwise the vehicle is woken.
			if (--BoomsRunning == 0)
			{
				if (StopReason >= 0)
				{
					BoomProcess[StopReason].Continue(DrillrigBoomProcess.StopEnum.None);
				}
				else
				{
					olWait.Order();
				}
				StopReason = -1;
			}
		}

		/// <summary>
		/// Advanced drill vehicles can use a counter for number of operators...
		/// </summary>
		protected override bool Init()
		{
			bool retVal = base.Init();
			if (retVal)
			{
                SyvoLia.Baseclasses.AdvancedDrillrigVehicle thisDrillVeh = (SyvoLia.Baseclasses.AdvancedDrillrigVehicle)TheVehicle;

				// Zero or fewer operators removes the counter entirely, so callers must handle
				// null.
				if (thisDrillVeh.Operators > 0)
				{
					if (OperatorCounter == null)
						OperatorCounter = new CCounter(thisDrillVeh.Operators);
					else
						OperatorCounter.Capacity = thisDrillVeh.Operators;
				}
				else
					OperatorCounter = null; 
			}
			return retVal;
		}

        /// <summary>
        /// Specifies that ALL booms must interrupt and wait foor new bit to arrive...
        /// when all booms has stopped then the necessary booms can be started with newBit=true. 
        /// Then proceed long
        /// </summary>
        internal bool StopAllBooms(int boomThatRequests)
		{
			 SyvoLia.Baseclasses.AdvancedDrillrigVehicle vehicle = (SyvoLia.Baseclasses.AdvancedDrillrigVehicle)TheVehicle;

			// A single boom needs no coordination and may change its bit at once.
			if (vehicle.Booms == 1)
			{
				 
				return true;
			}

			// Returns false: the requesting boom must wait until the others have halted, when
			// BoomDoneOrPaused resumes it.
			StopReason = boomThatRequests;

			for(int i = 0; i < vehicle.Booms; i++)
			{
				if (i != boomThatRequests)
				{
					BoomProcess[i].Halt(DrillrigBoomProcess.StopEnum.BitChange);
				}
			}

			return false;
		}

        internal void ContinueAllBooms(int boomThatRequests)
        {
            SyvoLia.Baseclasses.AdvancedDrillrigVehicle vehicle = (SyvoLia.Baseclasses.AdvancedDrillrigVehicle)TheVehicle;

            if (vehicle.Booms == 1)
            {
                return;
            }
            for (int i = 0; i < vehicle.Booms; i++)
            {
                if (i != boomThatRequests)
                {
                    // Booms halted only for the bit change resume fully; others keep their earlier
                    // pause state.
                    if (BoomProcess[i].PauseStatus == DrillrigBoomProcess.StopEnum.BitChange)
                    {
                        BoomProcess[i].Continue(DrillrigBoomProcess.StopEnum.None);
                    }
                    else
                        BoomProcess[i].Continue(BoomProcess[i].PauseStatus);
                }
            }
            // All booms, including the requester, count as running again.
            BoomsRunning = vehicle.Booms;
		}
	}
}
