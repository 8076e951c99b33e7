/*
 * Simulates a cable bolting vehicle at a development location by sharing each work stint among its
 * boom processes, and keeps cement, drillsite length and holes per setup between stints. Work
 * works out how many patterns fit in the reachable span, prepares the location, starts or resumes
 * the booms, then waits on olWait until BoomDoneOrPaused finds that no boom is running. Booms
 * coordinate through StopAllBooms and ContinueAllBooms, which pause the other booms for a bit
 * change and record the requesting boom in StopReason. After each stint Work picks a full move, a
 * short reposition or no move, and StartRefillCement sizes the next cement fill from the holes
 * still to bolt.
 */
using SimCore;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class AdvancedCableBoltVehicleProcess : MineVehicleProcess, ISerializable
	{
		#region private variables



		/// <summary>
		/// Built lazily by GetMaterialInfo and cleared by Reset, holding one status per material
		/// ID.
		/// </summary>
		List<MaterialStatus> CurrentMaterials;

		const int ALIGNDRILL = 0;
		const int FEEDINCEMENTHOSE = 1;
		const int CEMENTPUMPING = 2;
		const int FEEDINCABLE = 3;
		const int CUTCABLE = 4;
		const int BITCHANGE = 5;

		/// <summary>
		/// Created on the first stint that has work and kept across stints so that each boom's
		/// CurrentHole survives; Reset sets it back to null.
		/// </summary>
		CableBoomProcess[] BoomProcess;

		/// <summary>
		/// Raised to the boom count when booms start or resume and lowered once per
		/// BoomDoneOrPaused call; reaching zero wakes Work or the boom that requested a stop.
		/// </summary>
		int BoomsRunning = 0;
		/// <summary>
		/// Index of the boom that asked the others to halt for a bit change; -1 means no such
		/// request.
		/// </summary>
		int StopReason = -1;
		COrderList olWait = new COrderList();
		/// <summary>
		/// Production length done at the current drillsite, used to shorten the next work span so
		/// the drillsite length is not exceeded; cleared on a move or a change of location.
		/// </summary>
		double CurrentDrillsiteLength = 0;
		internal double CementLitresPerMeter;
		/// <summary>
		/// -1 means no limit; otherwise the number of holes the booms may bolt before the vehicle
		/// must reposition.
		/// </summary>
		internal int MaxBoltsUntilRepositioning = -1;
		internal double CurrentCementLitres = 0;
		/// <summary>
		/// -1 means no cement fill is pending.
		/// </summary>
		internal double TimeWhenCementIsDone = -1;
		internal CCounter OperatorCounter = new CCounter(1);
		int CurrentHolesOnCurrentSetup = 0;
		bool ShallClean = false;

		#endregion

		#region constructor

		/// <summary>
		/// Sets ChansToRepairInWorkShop to 0 for this vehicle before any work runs.
		/// </summary>
		public AdvancedCableBoltVehicleProcess(bool CreateSimThread, SyvoLia.Baseclasses.MineVehicle veh)
			: base(CreateSimThread, veh)
		{
			this.TheVehicle.ChansToRepairInWorkShop = 0;
		}

		#endregion

		#region public methods

		/// <summary>
		/// Runs one work stint: the span and hole limit are set first, the booms then work while
		/// this process waits, and the result decides whether the vehicle moves.
		/// </summary>
		protected override void Work()
		{
            AdvancedDevelopmentLocation workLoc = (AdvancedDevelopmentLocation)this.WorkLocation.Loc;
			AdvancedDevelopmentSection sec = (AdvancedDevelopmentSection)workLoc.ThisSection;
			SyvoLia.Baseclasses.AdvancedCableBoltActivity act = (SyvoLia.Baseclasses.AdvancedCableBoltActivity)this.WorkLocation.Loc.CurrentActivityStatus.TheActivity;
			SyvoLia.Baseclasses.AdvancedCableBoltVehicle veh = (SyvoLia.Baseclasses.AdvancedCableBoltVehicle)this.TheVehicle;
			workLoc.CurrentActivityStatus.ActivityDoneCallback = new ActivityStatus.ActivityDoneDelegate(CurrentActivityDone);
			this.CementLitresPerMeter = act.CementAmountPerMeter;

			double workSpanLength = veh.WorkSpanLength;

			// A positive LengthPerDrillsite caps the span, e.g. span 12 and drillsite length 8
			// give 8.
			if (veh.WorkSpanLength > act.LengthPerDrillsite && act.LengthPerDrillsite > 0)
			{
				workSpanLength = act.LengthPerDrillsite;
			}
			// Removes what is already done at this drillsite, e.g. 8 with 5 done leaves 3.
			if (veh.WorkSpanLength > 0 && this.CurrentDrillsiteLength + veh.WorkSpanLength > act.LengthPerDrillsite)
			{
				workSpanLength -= this.CurrentDrillsiteLength;
			}

			// A pattern at the start of the span counts too, e.g. span 10 and repeat distance 3
			// give 3 + 1 = 4 patterns, then capped at the patterns still left.
			int maxPatterns = (int)(workSpanLength / act.RepeatPatternDistance) + 1;
			if (maxPatterns > act.NumberOfPatterns)
				maxPatterns = act.NumberOfPatterns;

			this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
			this.WorkLocation.Loc.BeginActivity(true, this.ID, false, null);

			if ((int)PerformPreparation(this.WorkLocation.Loc.ActivityCycleStatus) != -1)
			{
				if (veh.WorkSpanLength == -1)
				{
					this.MaxBoltsUntilRepositioning = -1;
				}
				else
				{
					// Holes already bolted in the current pattern are subtracted, e.g. 4 patterns
					// of 6 holes with 2 done give 24 - 2 = 22; the result is never lower than the
					// holes left in the current pattern.
					this.MaxBoltsUntilRepositioning = maxPatterns * act.HolesInCurrentPattern;
					this.MaxBoltsUntilRepositioning -= (act.HolesInCurrentPattern - act.HolesLeftInCurrentPattern);
					if (this.MaxBoltsUntilRepositioning < act.HolesLeftInCurrentPattern)
					{
						this.MaxBoltsUntilRepositioning = act.HolesLeftInCurrentPattern;
					}
				}

				if (this.BoomProcess != null)
				{
					for (int i = 0; i < veh.NumberOfBooms; i++)
					{
						this.BoomProcess[i].CurrentHolesOnCurrentSetup = 0;
					}
				}
				// A new fill starts only when none is pending and the tank holds nothing.
				if (this.TimeWhenCementIsDone == -1 && this.CurrentCementLitres <= 0)
				{
					this.StartRefillCement(act, this.MaxBoltsUntilRepositioning);
				}
			}
			this.StopReason = -1;
			if (this.HasStillWork() && this.PreparationTimeLeft == 0)
			{
				int spansDone = sec.ProductionLengthDone;

                // Start time of the stint; after the wait it becomes the elapsed time booked as
                // electrical time and as production time at the section.
                double workStart = Simulator.Instance.CurrentSimulationTime;

				CableBolterWorkInfo workInfo = new CableBolterWorkInfo(act.HolesLeftInCurrentPattern, maxPatterns, this, this.WorkLocation.Loc, act, this.HasStillWork);
				if (this.BoomProcess == null)
				{
					this.BoomProcess = new CableBoomProcess[veh.NumberOfBooms];
					for (int i = 0; i < veh.NumberOfBooms; i++)
					{
						this.BoomProcess[i] = new CableBoomProcess(workInfo, this.BoomDoneOrPaused, i);
						this.BoomProcess[i].Activate();
					}
					// A single boom drills and cables alone; otherwise boom 0 drills and boom 1
					// only cables.
					if (veh.NumberOfBooms == 1)
					{
						this.BoomProcess[0].CanPerformCabling = true;
						this.BoomProcess[0].CanPerformDrilling = true;
					}
					else
					{
						this.BoomProcess[0].CanPerformDrilling = true;
						this.BoomProcess[0].CanPerformCabling = false;
						this.BoomProcess[1].CanPerformCabling = true;
						this.BoomProcess[1].CanPerformDrilling = false;
					}
				}
				else
				{
					for (int i = 0; i < veh.NumberOfBooms; i++)
					{
						this.BoomProcess[i].WorkInfo = workInfo;
						this.BoomProcess[i].Continue(CableBoomProcess.StopEnum.None);
					}
				}
				this.BoomsRunning = veh.NumberOfBooms;
				// Blocks this process until BoomDoneOrPaused calls olWait.Order.
				this.olWait.Wait(this);

                workStart = Simulator.Instance.CurrentSimulationTime - workStart;
				this.TheVehicle.ElectricalTime += workStart;
				this.CurrentWorkTimeAtSections.AddTime(sec.ID, sec.Area, SyvoLia.Baseclasses.WorkAtSectionInfo.WorkTypeEnum.Production, workStart);
				this.CurrentDrillsiteLength += sec.ProductionLengthDone - spansDone;
			}

			// With the lock released the vehicle moves away, so drillsite length and cement are
			// cleared, and each boom's hole index is wrapped into the pattern after
			// UpdateHoleNumbers.
			if (this.ReleaseLocationLock)
			{
				this.CurrentDrillsiteLength = 0;

				base.Hold(this.GetMobilizationTime(SyvoLia.Baseclasses.MobilizeEnum.Moving, this.WorkLocation.Loc.CurrentActivityStatus));
				this.TimeWhenCementIsDone = -1;
				this.CurrentCementLitres = 0;
				int patternsLeft = act.NumberOfPatterns;
				act.UpdateHoleNumbers();
				((AdvancedDevelopmentSection)workLoc.ThisSection).StatisticTotalPatternsDone += patternsLeft - act.NumberOfPatterns;
				if (this.BoomProcess != null)
				{
					for (int i = 0; i < veh.NumberOfBooms; i++)
					{
						if (this.BoomProcess[i].CurrentHole >= 0)
						{
							this.BoomProcess[i].CurrentHole %= act.DrillPattern.Holes;
						}
					}
				}
				this.CurrentHolesOnCurrentSetup = 0;
			}
			else
			{
				int i = 0;
				// The holes are updated only when every boom has CurrentHole -1.
				while (i < this.BoomProcess.Length && this.BoomProcess[i].CurrentHole == -1)
					i++;
				if (i >= this.BoomProcess.Length)
				{
					int tmp = act.NumberOfPatterns;
					act.UpdateHoleNumbers();
					((AdvancedDevelopmentSection)workLoc.ThisSection).StatisticTotalPatternsDone += tmp - act.NumberOfPatterns;
					if (this.BoomProcess != null)
					{
						for (i = 0; i < veh.NumberOfBooms; i++)
						{
							if (this.BoomProcess[i].CurrentHole >= 0)
							{
								this.BoomProcess[i].CurrentHole %= act.DrillPattern.Holes;
							}
						}
					}

					// If the setup reached its bolt limit and holes remain, the vehicle
					// repositions at a quarter of the moving time and skips the next mobilization;
					// otherwise it makes a full move and releases the location.
					if (this.MaxBoltsUntilRepositioning > 0 && this.CurrentHolesOnCurrentSetup == this.MaxBoltsUntilRepositioning && act.TotalHolesUndone > 0)
					{
						base.Hold(GetMobilizationTime(SyvoLia.Baseclasses.MobilizeEnum.Moving, this.WorkLocation.Loc.CurrentActivityStatus) * 0.25);
						this.NextMobilizeEvent = SyvoLia.Baseclasses.MobilizeEnum.Skip;
					}
					else
					{
						if (this.BoomProcess != null)
						{
							for (i = 0; i < veh.NumberOfBooms; i++)
							{
								this.BoomProcess[i].CurrentHolesOnCurrentSetup = 0;
							}
						}
						base.Hold(this.GetMobilizationTime(SyvoLia.Baseclasses.MobilizeEnum.Moving, this.WorkLocation.Loc.CurrentActivityStatus));
						this.TimeWhenCementIsDone = -1;
						this.CurrentCementLitres = 0;
						this.ReleaseLocationLock = true;
					}
					this.CurrentHolesOnCurrentSetup = 0;
				}
				// With no holes left, PerformAfterWork will run the cleaning step.
				if (act.TotalHolesUndone == 0)
				{
					this.ShallClean = true;
				}
			}

			this.WorkLocation.Loc.ActivityDone(this, true, this.ID, this.LastActivityDone, this.ReleaseLocationLock);
			ReleaseLocationLock = false;

		}

		/// <summary>
		/// Adds nothing to the base check and returns its value unchanged.
		/// </summary>
		public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
		{
			double value = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);

			return value;

		}

		/// <summary>
		/// Clears per-run state so the next run starts with new booms, no materials, no drillsite
		/// progress and no bolt limit.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.CurrentMaterials = null;
			this.BoomsRunning = 0;
			this.BoomProcess = null;
			this.CurrentDrillsiteLength = 0;
			this.MaxBoltsUntilRepositioning = -1;
			this.CurrentHolesOnCurrentSetup = 0;
		}

		/// <summary>
		/// Searches the list by material ID; an unknown ID adds a new status built from the
		/// simulator's material list, and its index equals the old count, which the final return
		/// uses.
		/// </summary>
		public MaterialStatus GetMaterialInfo(int materialID)
		{
			if (this.CurrentMaterials == null)
			{
				this.CurrentMaterials = new List<MaterialStatus>();
				SyvoLia.Baseclasses.MaterialInfo mat = Simulator.Instance.MaterialList.FindMaterial(materialID);
				MaterialStatus newInfo = MaterialStatus.CreateStatusFromMaterial(mat);
				this.CurrentMaterials.Add(newInfo);

				return newInfo;
			}

			int i = 0;
			for (; i < this.CurrentMaterials.Count; i++)
			{
				if (this.CurrentMaterials[i].TheMaterial.ID == materialID)
					return this.CurrentMaterials[i];
			}

			if (i >= this.CurrentMaterials.Count)
			{
				SyvoLia.Baseclasses.MaterialInfo mat = Simulator.Instance.MaterialList.FindMaterial(materialID);
				MaterialStatus newInfo = MaterialStatus.CreateStatusFromMaterial(mat);
				this.CurrentMaterials.Add(newInfo);
			}
			return this.CurrentMaterials[i];
		}

		/// <summary>
		/// Stopping with a lock release aborts the booms; otherwise they are paused.
		/// </summary>
		public override void StopActivity(bool releaseLocationLock, StopActivityMethodEnum stopType)
		{
			CableBoomProcess.StopEnum stopType = CableBoomProcess.StopEnum.Pause;
			if (releaseLocationLock)
				stopType = CableBoomProcess.StopEnum.Abort;
			// A boom waiting for a bit change is resumed and counted as running again before all
			// booms are halted, so it is halted like the others.
			if (this.StopReason >= 0)
			{
				this.BoomProcess[this.StopReason].Continue(stopType);

				this.BoomsRunning++;

				this.StopReason = -1;
			}

			if (this.BoomProcess != null)
			{
				for (int i = 0; i < this.BoomProcess.Length; i++)
				{
					this.BoomProcess[i].Halt(stopType);
				}
			}
			base.StopActivity(releaseLocationLock, stopType);
		}

		#endregion

		#region private methods

		/// <summary>
		/// Each boom reports here once when it finishes or pauses, passing its holes on the current
		/// setup.
		/// </summary>
		private void BoomDoneOrPaused(int currentHolesOnCurrentSetup)
		{
			this.BoomsRunning--;

			if (this.BoomsRunning == 0)
			{
				// When the booms stopped for a bit change, the requesting boom resumes instead of
				// waking Work.
				if (this.StopReason >= 0)
				{
					this.BoomProcess[this.StopReason].Continue(CableBoomProcess.StopEnum.None);
				}
				else
					this.olWait.Order();
				this.StopReason = -1;
			}

			// Keeps the largest count reported by any boom, e.g. reports of 3 and 5 leave 5.
			if (this.CurrentHolesOnCurrentSetup == 0 || this.CurrentHolesOnCurrentSetup < currentHolesOnCurrentSetup)
				this.CurrentHolesOnCurrentSetup = currentHolesOnCurrentSetup;
		}

		/// <summary>
		/// Returns true when a single boom can go on at once; otherwise halts the other booms with
		/// BitChange and returns false, and the requester resumes in BoomDoneOrPaused once the
		/// running count reaches zero.
		/// </summary>
		internal bool StopAllBooms(int boomThatRequests)
		{
			SyvoLia.Baseclasses.AdvancedCableBoltVehicle veh = (SyvoLia.Baseclasses.AdvancedCableBoltVehicle)this.TheVehicle;
			if (veh.NumberOfBooms == 1)
				return true;

			this.StopReason = boomThatRequests;
			for (int i = 0; i < veh.NumberOfBooms; i++)
			{
				if (i != boomThatRequests)
				{
					this.BoomProcess[i].Halt(CableBoomProcess.StopEnum.BitChange);
				}
			}

			return false;
		}

		/// <summary>
		/// Booms paused for the bit change resume normally, while others keep the pause status they
		/// had.
		/// </summary>
		internal void ContinueAllBooms(int boomThatRequests)
		{
			SyvoLia.Baseclasses.AdvancedCableBoltVehicle veh = (SyvoLia.Baseclasses.AdvancedCableBoltVehicle)this.TheVehicle;
			if (veh.NumberOfBooms == 1)
				return;

			for (int i = 0; i < veh.NumberOfBooms; i++)
			{
				if (this.BoomProcess[i].PauseStatus == CableBoomProcess.StopEnum.BitChange)
					this.BoomProcess[i].Continue(CableBoomProcess.StopEnum.None);
				else
					this.BoomProcess[i].Continue(this.BoomProcess[i].PauseStatus);
			}
			this.BoomsRunning = veh.NumberOfBooms;
		}

		/// <summary>
		/// Sizes the cement fill from the hole lengths still to bolt, limited by holesLeft, and
		/// sets the level and finish time. CementData[1] scales the level and CementData[0] gives
		/// the time for a full fill.
		/// </summary>
		internal void StartRefillCement(SyvoLia.Baseclasses.AdvancedCableBoltActivity act, int holesLeft)
		{
			SyvoLia.Baseclasses.AdvancedCableBoltVehicle veh = (SyvoLia.Baseclasses.AdvancedCableBoltVehicle)this.TheVehicle;
			// A zero CementData[1] means cement never runs out.
			if (veh.CementData[1] == 0)
			{
				this.CurrentCementLitres = double.MaxValue;
				return;
			}

			if (holesLeft < 0)
				holesLeft = act.TotalHolesUndone;
			else if (act.TotalHolesUndone < holesLeft)
				holesLeft = act.TotalHolesUndone;

			double cementLitres = 0;
			// Index of the first unbolted hole; when the pattern has no holes left, the last hole
			// is used.
			int holeCurrent = act.HolesInCurrentPattern - act.HolesLeftInCurrentPattern;
			if (holeCurrent == act.HolesInCurrentPattern)
				holeCurrent = act.HolesInCurrentPattern - 1;
			else
				holeCurrent = act.HolesInCurrentPattern - act.HolesLeftInCurrentPattern;
			for (int i = holeCurrent; i < act.HolesInCurrentPattern; i++)
			{
				cementLitres += act.DrillPattern.GetHoleLength(i, false);
			}
			holesLeft -= act.HolesLeftInCurrentPattern;

			// Whole patterns are added at once, e.g. 6-hole patterns of 5 m holes with 18 holes
			// left add 30 m twice, and the last 6 holes are added one by one.
			while (holesLeft > act.HolesInCurrentPattern)
			{
				cementLitres += act.DrillPattern.GetTotalHoleLength();
				holesLeft -= act.DrillPattern.Holes;
			}
			// The holes that remain after that are added one by one.
			for (int i = 0; i < holesLeft; i++)
			{
				cementLitres += act.DrillPattern.GetHoleLength(i, false);
			}

			cementLitres *= this.CementLitresPerMeter;
			// Turns litres into a fraction of CementData[1], capped at 1, e.g. 220 L over 150
			// gives 1.47, capped to 1, so the level is 150 L and the fill takes CementData[0].
			cementLitres = cementLitres / (double)veh.CementData[1] * 1.0d;
			if (cementLitres > 1)
				cementLitres = 1;

			this.CurrentCementLitres = cementLitres * veh.CementData[1];
			this.TimeWhenCementIsDone = (cementLitres * veh.CementData[0]) + Simulator.Instance.CurrentSimulationTime;
		}

		/// <summary>
		/// Runs cleaning only after the holes of the activity are finished, and only when
		/// CementData[2] is positive.
		/// </summary>
		protected override void PerformAfterWork()
		{
			if (this.ShallClean)
			{
				SyvoLia.Baseclasses.AdvancedCableBoltVehicle veh = (SyvoLia.Baseclasses.AdvancedCableBoltVehicle)this.TheVehicle;
				if (veh.CementData[2] > 0)
					this.ChangeState(SyvoLia.Baseclasses.ObjectStateEnum.Working, false);
				this.ShallClean = false;
			}

		}

		/// <summary>
		/// Holds the process for CementData[2] time units.
		/// </summary>
		protected override void VehicleSpecificWork()
		{
			base.Hold(((SyvoLia.Baseclasses.AdvancedCableBoltVehicle)this.TheVehicle).CementData[2]);
		}

		#endregion

		#region properties

		public override WorkLocationInfo WorkLocation
		{
			get
			{
				return base.WorkLocation;
			}
			set
			{
				// A different location starts a new drillsite, so the length done is cleared.
				if (value != base.WorkLocation)
				{
					this.CurrentDrillsiteLength = 0;
				}
				base.WorkLocation = value;
			}
		}
		protected override bool IsVehicleSpecificFreeTime
		{
			get
			{
				return false;
			}
		}

		#endregion

		enum ProcessType { None, AlingDrill, FeedInCementHose, CementPumping, FeedInCable, CutCable, Drilling, BitChange, RodHandling }
	}

}
