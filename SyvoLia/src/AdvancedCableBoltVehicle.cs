/*
 * Simulates a cable-bolting vehicle whose booms (one or two, per NumberOfBooms) work through a
 * drill pattern at a development location, with cement refills and repositioning after a set
 * number of bolts. Work works out how many pattern repeats fit in the current span, creates or
 * resumes the boom processes, then blocks on olWait until the last running boom reports through
 * BoomDoneOrPaused. A boom can halt the others with StopAllBooms and resume them with
 * ContinueAllBooms, and StopReason and BoomsRunning carry that coordination. After the wait, Work
 * either repositions within the drillsite or releases the location lock.
 */
using System;
using System.Runtime.Serialization;
using SimCore;

namespace SyvoLia.Baseclasses
{
	[Serializable] public class AdvancedCableBoltVehicle : MineVehicle, System.Runtime.Serialization.ISerializable
	{
		private enum ProcessType
		{
			None,
			AlingDrill,
			FeedInCementHose,
			CementPumping,
			FeedInCable,
			CutCable,
			Drilling,
			BitChange,
			RodHandling
		}
		/// <summary>
		/// -1 means no refill is scheduled; StartRefillCement sets it to the simulated time the
		/// refill finishes, and releasing the location resets it.
		/// </summary>
		internal double TimeWhenCementIsDone = -1;
		private double drillSlack = 0;
		/// <summary>
		/// Sections for the phases of work for the cementation truck
		/// </summary>
		private double[] cementData = new double[3];
		/// <summary>
		/// Per-vehicle material cache filled and grown in steps of five by GetMaterialInfo; reset
		/// clears it.
		/// </summary>
		private MaterialInfo[] CurrentMaterials;
		/// <summary>
		/// Nine entries; the deserializing constructor pads shorter stored arrays to this size.
		/// </summary>
		private double[] timeData = new double[9]; 
		private double maximumRodLength = 1.8;
		private PenetrationRateInfoList penetrationRates = new PenetrationRateInfoList();
		private int numberOfBooms = 2;
		private double energyLossPerJoint = 0.030;
		/// <summary>
		/// Created in the first Work call that reaches the boom stage, and set back to null by
		/// reset.
		/// </summary>
		private CableBoomProcess[] BoomProcess;
		/// <summary>
		/// Count of booms that have not yet reported through BoomDoneOrPaused; Work waits until it
		/// reaches zero.
		/// </summary>
		private int BoomsRunning = 0;
		internal SimCore.CCounter OperatorCounter = new SimCore.CCounter(1);
		internal double CementLitresPerMeter;
		/// <summary>
		/// Index of the boom that called StopAllBooms, or -1 when no such request is pending.
		/// </summary>
		private int StopReason = -1;
		/// <summary>
		/// -1 disables the repositioning limit, which Work sets when workSpanLength is -1.
		/// </summary>
		internal int MaxBoltsUntilRepositioning;
		internal double CurrentCementLitres;
		private double CurrentDrillsiteLength = 0;
		private double workSpanLength;
		private int CurrentHolesOnCurrentSetup;
		/// <summary>
		/// Work parks the simulation thread here, and BoomDoneOrPaused releases it with Order.
		/// </summary>
		private SimCore.COrderList olWait = new SimCore.COrderList();
		private double timeVariationPercent;
		private const int ALIGNDRILL = 0;
		private const int FEEDINCEMENTHOSE = 1;
		private const int CEMENTPUMPING = 2;
		private const int FEEDINCABLE = 3;
		private const int CUTCABLE = 4;
		private const int BITCHANGE = 5;
		private bool ShallClean = false;

		public AdvancedCableBoltVehicle(bool CreateSimThread, Guid id) : base (CreateSimThread, id)
		{
			PossibleActivities = new ActivityTypeEnum[] {ActivityTypeEnum.Cablebolting};
			MustHaveActivityTimes = false;
			this.ChansToRepairInWorkShop = 0;
		}

		#region Serialization
		protected AdvancedCableBoltVehicle(SerializationInfo info, StreamingContext context) : base (info, context)
		{
			ChansToRepairInWorkShop = 0;
			cementData = (double[])info.GetValue("acbCementData", typeof(double[]));
			timeData = (double[])info.GetValue("acbTimeData", typeof(double[]));
			maximumRodLength = info.GetDouble("acbMaximumRodLength");
			penetrationRates = (PenetrationRateInfoList) info.GetValue("acbRates", typeof(PenetrationRateInfoList));
			// Zero-fills the missing entries so code indexing up to position 8 does not run past a
			// shorter stored array.
			if(this.timeData.Length < 9)
			{
				double[] temp = new double[9];
				System.Array.Copy(this.timeData, 0, temp, 0, this.timeData.Length);
				this.timeData = temp;
			}
			// Each Get throws when its key is absent from the stored data. The catch keeps the
			// constructor working, but every key in the same block after the first missing one is
			// skipped and keeps its field default.
			try
			{
				this.drillSlack = info.GetDouble("DrillSlack");
			} catch
			{
			}
			try
			{
				this.numberOfBooms = info.GetInt32("acbBooms");
				this.energyLossPerJoint = info.GetDouble("acbEnLoss");
				this.workSpanLength = info.GetDouble("acbSpan");
				this.timeVariationPercent = info.GetDouble("acbTimeVar");
			} catch
			{
			}
		}

		/// <summary>
		/// Each key written here must match the one read in the deserializing constructor, or the
		/// value falls back to its default on load.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("acbCementData", cementData);
			info.AddValue("acbTimeData", timeData);
			info.AddValue("acbMaximumRodLength", maximumRodLength);
			info.AddValue("DrillSlack", this.drillSlack);
			info.AddValue("acbRates", penetrationRates);
			info.AddValue("acbBooms", numberOfBooms);
			info.AddValue("acbEnLoss", this.energyLossPerJoint);
			info.AddValue("acbSpan", this.workSpanLength);
			info.AddValue("acbTimeVar", this.timeVariationPercent);
		}
		#endregion

		protected override void Work()
		{
			AdvancedDevelopmentLocation casted = (AdvancedDevelopmentLocation)this.WorkLocation;
			AdvancedDevelopmentSection theSection = (AdvancedDevelopmentSection)casted.ThisSection;
			AdvancedCableBoltActivity act = (AdvancedCableBoltActivity)WorkLocation.CurrentActivityStatus.TheActivity;
			casted.CurrentActivityStatus.ActivityDoneCallback = new ActivityStatus.ActivityDoneDelegate(this.CurrentActivityDone);
			
			this.CementLitresPerMeter = act.CementAmountPerMeter;
			// Example: span 10, LengthPerDrillsite 8, CurrentDrillsiteLength 3 gives curSpan 8,
			// then 3 + 10 > 8 cuts it to 5; with RepeatPatternDistance 2, holesInSpan is 5 / 2 + 1
			// = 3, capped at NumberOfPatterns.
			double curSpan = this.workSpanLength;
			if(this.workSpanLength > act.LengthPerDrillsite && act.LengthPerDrillsite > 0)
			{
				curSpan = act.LengthPerDrillsite;
			}
			if(this.workSpanLength > 0 && (this.CurrentDrillsiteLength + this.workSpanLength) > act.LengthPerDrillsite)
			{
				curSpan -= this.CurrentDrillsiteLength;
			}
			int holesInSpan = ((int)(curSpan / act.RepeatPatternDistance)) + 1;
			if(holesInSpan > act.NumberOfPatterns) 
			{
				holesInSpan = act.NumberOfPatterns;
			}
			this.WorkPhase = WorkPhaseEnum.AtWorkLoc;

			// Make sure that the work location has started an instance of the activity
			WorkLocation.BeginActivity(true, this.ID);

			// Only perform preparations if the previous act was not cable bolting
			if(base.PerformPreparation(WorkLocation.ActivityCycleStatus) != MobilizeEnum.None)
			{
				if(this.workSpanLength == -1)
				{
					this.MaxBoltsUntilRepositioning = -1;
				}
				else
				{
					// Example: 3 patterns of 6 holes with 4 left in the current one gives 18 - 2 =
					// 16 bolts; the result is never allowed below the holes left in the current
					// pattern.
					this.MaxBoltsUntilRepositioning = holesInSpan * act.HolesInCurrentPattern;
					MaxBoltsUntilRepositioning -= (act.HolesInCurrentPattern - act.HolesLeftInCurrentPattern);
					if(MaxBoltsUntilRepositioning < act.HolesLeftInCurrentPattern) 
					{
						MaxBoltsUntilRepositioning = act.HolesLeftInCurrentPattern;
					}
				}
				if (this.BoomProcess != null)
				{
					for (int i = 0;i<this.numberOfBooms;i++)
					{
						this.BoomProcess[i].CurrentHolesOnCurrentSetup = 0;
					}
				}
				// A refill starts only when none is pending and the tank is empty.
				if(TimeWhenCementIsDone == -1 && this.CurrentCementLitres <= 0)
					this.StartRefillCement(act, this.MaxBoltsUntilRepositioning);
			}

			this.StopReason = -1;
			// Booms start only once preparation time has fully elapsed; otherwise this call goes
			// straight to the lock and pattern bookkeeping.
			if (this.HasStillWork() && this.PreparationTimeLeft == 0.0)
			{
				double fromSim = Simulator.Instance.CurrentSimulationTime;
				double lengthAtStart = theSection.ProductionLengthDone;
				CableBolterWorkInfo WorkInfo = new CableBolterWorkInfo(act.HolesLeftInCurrentPattern, holesInSpan, this, WorkLocation, act, new CableBolterWorkInfo.HasWorkDelegate(this.HasStillWork));
				if(this.BoomProcess == null)
				{
					this.BoomProcess = new CableBoomProcess[this.numberOfBooms];
					for (int i = 0;i<this.numberOfBooms;i++)
					{
						this.BoomProcess[i] = new CableBoomProcess
							(WorkInfo, 
							new CableBoomProcess.StateDoneOrPausedDelegate(this.BoomDoneOrPaused),i);
						this.BoomProcess[i].Activate();
					}
					// With one boom it both drills and places cables; with two, boom 0 only drills
					// and boom 1 only cables.
					if(this.numberOfBooms == 1)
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
					for(int i = 0;i<this.numberOfBooms;i++)
					{
						this.BoomProcess[i].WorkInfo = WorkInfo;
						this.BoomProcess[i].Continue(CableBoomProcess.StopEnum.None);
					}
				}
				this.BoomsRunning = this.numberOfBooms;

				// Resumes only after BoomDoneOrPaused sees the running count drop to zero with no
				// pending stop request.
				olWait.Wait(this);				
				
				// The elapsed wait is booked both as electrical time and as percussion time at
				// this section.
				fromSim = Simulator.Instance.CurrentSimulationTime - fromSim;
				this.ElectricalTime += fromSim;
				this.WorkTimeAtSections.AddTime(theSection.ID, WorkAtSectionInfo.WorkTypeEnum.Percussion, fromSim);
				this.CurrentDrillsiteLength += theSection.ProductionLengthDone - lengthAtStart;
			} 
			// Releasing the location takes a full mobilization hold, empties the cement, counts
			// the patterns finished by UpdateHoleNumbers, and wraps each boom's hole index back
			// into the pattern range.
			if(this.ReleaseLocationLock == true) 
			{
				this.CurrentDrillsiteLength = 0;
				base.Hold(this.MobilizationTimes[3]);
				this.TimeWhenCementIsDone = -1;
				this.CurrentCementLitres = 0;
				int prev = act.NumberOfPatterns;
				act.UpdateHoleNumbers();
				((AdvancedDevelopmentSection)casted.ThisSection).StatisticTotalPatternsDone += prev - act.NumberOfPatterns;
				if (this.BoomProcess != null)
				{
					for (int i = 0;i<this.numberOfBooms;i++)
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
				//find if any boom is doing anything
				int i = 0;
				// Scans for the first boom still holding a hole; reaching the end means every boom
				// is idle (CurrentHole -1).
				for(;i < this.BoomProcess.Length && this.BoomProcess[i].CurrentHole == -1;i++);
				if(i >= this.BoomProcess.Length)
				{
					int prev = act.NumberOfPatterns;
					act.UpdateHoleNumbers();
					((AdvancedDevelopmentSection)casted.ThisSection).StatisticTotalPatternsDone += prev - act.NumberOfPatterns;
					if (this.BoomProcess != null)
					{
						for (i = 0;i<this.numberOfBooms;i++)
						{
							if (this.BoomProcess[i].CurrentHole >= 0)
							{
								this.BoomProcess[i].CurrentHole %= act.DrillPattern.Holes;
							}
						}
					}
					// If the setup's bolt quota is met and holes remain, the vehicle repositions
					// within the drillsite for a quarter of the mobilization time; otherwise it
					// takes the full hold, empties the cement and releases the lock.
					if(this.MaxBoltsUntilRepositioning > 0 && 
						this.CurrentHolesOnCurrentSetup == this.MaxBoltsUntilRepositioning && act.TotalHolesUndone > 0)
					{
						base.Hold((double)MobilizationTimes[3] * 0.25);
						NextMobilizeEvent = MobilizeEnum.DrillsiteMobilization;
					}
					else
					{
						if (this.BoomProcess != null)
						{
							for (i = 0;i<this.numberOfBooms;i++)
							{
								this.BoomProcess[i].CurrentHolesOnCurrentSetup = 0;
							}
						}
						base.Hold((double)MobilizationTimes[3]);
						this.TimeWhenCementIsDone = -1;
						this.CurrentCementLitres = 0;
						this.ReleaseLocationLock = true;
					}
					CurrentHolesOnCurrentSetup = 0;
				}
				// Finishing every hole flags cleaning, which PerformAfterWork acts on.
				if(act.TotalHolesUndone == 0) 
				{
					ShallClean = true;
				}
			}
			WorkLocation.ActivityDone(this, true, this.ID, LastActivityDone, ReleaseLocationLock);
			// Cleared after reporting so the next Work call starts without a pending release.
			ReleaseLocationLock = false;
		}

		public override bool Verify(out string Error)
		{
			Error = "";
			if(!base.Verify(out Error)) return false;
			string tempErr;
			if(this.penetrationRates != null)
				if(!this.penetrationRates.Verify(out tempErr))
					Error += string.Format("Vehicle {0}:{1}", this.Name, tempErr);
			// The drill slack has to be shorter than one rod, or Verify fails.
			if(this.drillSlack >= this.maximumRodLength)
			{
				Error += string.Format("Maximum rod length ({0}) is less than drill slack ({1})!\n", maximumRodLength, this.drillSlack);
			}
			if(Error != "") 
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
		{
			return base.CheckWork (loc, actType, force);
		}
		public override void reset()
		{
			base.reset();
			CurrentMaterials = null;
			this.BoomsRunning = 0;
			this.BoomProcess = null;
			this.CurrentDrillsiteLength = 0;
			this.MaxBoltsUntilRepositioning = -1;
			CurrentHolesOnCurrentSetup = 0;
		}

		/// <summary>
		/// Linear scan until the first empty slot; a miss fills that slot with a clone from the
		/// simulator's material list, growing the array by five when it is full. Example: with all
		/// five slots filled and no match, sp is 5, the array grows to ten, and slot 5 gets the new
		/// material.
		/// </summary>
		public MaterialInfo GetMaterialInfo(int materialID)
		{
			if (this.CurrentMaterials == null)
			{
				this.CurrentMaterials = new MaterialInfo[5];
				MaterialInfo mat = Simulator.Instance.MaterialList.FindMaterial(materialID);
				this.CurrentMaterials[0] = mat.Clone();
				return this.CurrentMaterials[0];
			}

			int sp;
			for(sp = 0;sp < this.CurrentMaterials.Length && this.CurrentMaterials[sp] != null;sp++)
			{
				if(this.CurrentMaterials[sp].ID == materialID)
				{
					return this.CurrentMaterials[sp];
				}
			}
			if(sp >= this.CurrentMaterials.Length)
			{
				MaterialInfo[] temp = new MaterialInfo[this.CurrentMaterials.Length + 5];
				System.Array.Copy(this.CurrentMaterials, 0, temp, 0, this.CurrentMaterials.Length);
				this.CurrentMaterials = temp;
			}

			if(this.CurrentMaterials[sp] == null)
			{
				MaterialInfo mat = Simulator.Instance.MaterialList.FindMaterial(materialID);
				this.CurrentMaterials[sp] = mat.Clone();
			}
			return this.CurrentMaterials[sp];
		}

		/// <summary>
		/// A boom waiting after StopAllBooms is first continued with the pause or abort mode and
		/// counted back into BoomsRunning; then every boom is halted.
		/// </summary>
		public override void StopActivity (bool releaseLocationLock)
		{
			CableBoomProcess.StopEnum ps = CableBoomProcess.StopEnum.Pause;
			if(releaseLocationLock) ps = CableBoomProcess.StopEnum.Abort;
			if(this.StopReason >= 0)
			{
				this.BoomProcess[this.StopReason].Continue(ps);
				this.StopReason = -1;
				this.BoomsRunning++;
			}

			for(int i = 0;this.BoomProcess != null && i < this.BoomProcess.Length;i++)
			{
				this.BoomProcess[i].Halt(ps);
			}
			base.StopActivity (releaseLocationLock);
		}

		public double[] CementData 
		{
			get{return this.cementData;}
		}

		public double[] TimeData 
		{
			get{return this.timeData;}
		}

		public double MaximumRodLength
		{
			get{return this.maximumRodLength;}
			set
			{
				// Zero or negative lengths are rejected; Verify also requires this to exceed
				// DrillSlack.
				if(value <= 0.0)
				{
					throw new Exception("Maximum rod length for cable bolter must be above 0!");
				} 

				this.maximumRodLength = value;
			}
		}

		public double DrillSlack
		{
			get{return this.drillSlack;}
			set
			{
				if(value < 0.0)
				{
					throw new Exception("Drill slack cannot be below 0!");
				}
				this.drillSlack = value;
			}
		}
		public PenetrationRateInfoList PenetrationRates
		{
			get{return this.penetrationRates;}
			set{this.penetrationRates = value;}
		}

		public int NumberOfBooms
		{
			get{return this.numberOfBooms;}
			set
			{
				// Work only assigns drilling and cabling roles for one or two booms.
				if(value < 1 || value > 2)
				{
					throw new Exception("Number of booms for cable bolter must be between 1 and 2!");
				}
				this.numberOfBooms = value;
			}
		}
		public double EnergyLossPerJoint
		{
			get{return this.energyLossPerJoint;}
			set
			{
				if(value < 0.0 || value > 100.0)
				{
					throw new Exception("Cannot set energy loss less than 0 or higher than 100%");
				}
				this.energyLossPerJoint = value;
			}
		}
		public override MineLocation WorkLocation 
		{
			get 
			{
				return base.WorkLocation;
			}
			set 
			{
				// Moving to a different location restarts the drillsite length used for span
				// limits in Work.
				if(value != this.WorkLocation)
				{
					this.CurrentDrillsiteLength = 0;
				}
				base.WorkLocation = value;
			}
		}
		public double WorkSpanLength
		{
			get {return this.workSpanLength;}
			set 
			{
				// -1 means no span limit (MaxBoltsUntilRepositioning -1); other negative values
				// are rejected.
				if(value >= 0 || value == -1)
				{
					this.workSpanLength = value;
				}
				else
				{
					throw new Exception("Span length must be -1 or above 0!");
				}
			}
		}

		/// <summary>
		/// When the last running boom reports, either the boom that requested a stop is resumed or
		/// Work is woken. The highest per-setup hole count reported is kept for the repositioning
		/// check in Work.
		/// </summary>
		private void BoomDoneOrPaused(int currentHolesOnCurrentSetup)
		{
				if((--this.BoomsRunning) == 0)
				{
					if(this.StopReason >= 0) 
					{
						this.BoomProcess[this.StopReason].Continue(CableBoomProcess.StopEnum.None);						
					}
					else
					{
						this.olWait.Order();
					}
					this.StopReason = -1;
				}
			if(this.CurrentHolesOnCurrentSetup == 0 || 
				this.CurrentHolesOnCurrentSetup < currentHolesOnCurrentSetup)
			{
				this.CurrentHolesOnCurrentSetup = currentHolesOnCurrentSetup;
			}
		}

		/// <summary>
		/// With one boom, this returns true and halts nothing. With more, it records the requester,
		/// halts the others with BitChange and returns false; the requester is later continued from
		/// BoomDoneOrPaused.
		/// </summary>
		internal bool StopAllBooms(int boomThatRequests)
		{
			if(this.numberOfBooms == 1) return true;
			this.StopReason = boomThatRequests;
			for(int i = 0;i < this.numberOfBooms;i++)
			{
				if(i != boomThatRequests)
				{
					this.BoomProcess[i].Halt(CableBoomProcess.StopEnum.BitChange);
				}
			}
			return false;
		}

		internal void ContinueAllBooms(int boomThatRequests)
		{
			if (this.numberOfBooms == 1) return;
			for (int i = 0;i < this.numberOfBooms;i++)
			{
				// Booms halted by StopAllBooms resume normally, while others resume with their own
				// pause status.
				if(this.BoomProcess[i].PauseStatus == CableBoomProcess.StopEnum.BitChange)
				{
					this.BoomProcess[i].Continue(CableBoomProcess.StopEnum.None);
				}
				else
				{
					this.BoomProcess[i].Continue(this.BoomProcess[i].PauseStatus);
				}
			}
			this.BoomsRunning = this.numberOfBooms;
		}

		/// <summary>
		/// Litres needed are the remaining hole lengths times CementLitresPerMeter, capped at the
		/// capacity in cementData[1]; cementData[0] is the time for a full refill, scaled by the
		/// filled share. A capacity of 0 means an unlimited supply.
		/// </summary>
		internal void StartRefillCement(AdvancedCableBoltActivity act, int holesLeft)
		{
			if(this.cementData[1] == 0) 
			{
				this.CurrentCementLitres = double.MaxValue;
				return;
			}
			if(holesLeft < 0)
			{
				holesLeft = act.TotalHolesUndone;
			}
			else if(act.TotalHolesUndone < holesLeft)
			{
				holesLeft = act.TotalHolesUndone;
			}
			double cemLen = 0;
			// With no holes left in the current pattern, pos points at its last hole instead of
			// one past the end.
			int pos = act.HolesInCurrentPattern - act.HolesLeftInCurrentPattern;
			if(pos  == act.HolesInCurrentPattern) 
			{
				pos = act.HolesInCurrentPattern - 1;
			}
			else
			{
				pos = act.HolesInCurrentPattern - act.HolesLeftInCurrentPattern;
			}
			for(int i = pos;i < act.HolesInCurrentPattern;i++)
			{
				cemLen += act.DrillPattern.GetHoleLength(i, false);
			}
			// Example: 4 holes of 5 m per pattern, 2 left, holesLeft 10: current pattern adds 10
			// m, holesLeft drops to 8, two whole patterns add 40 m. At 2 l/m and capacity 200,
			// perc is 0.5, giving 100 litres.
			holesLeft -= act.HolesLeftInCurrentPattern;
			// This adds the length of whole patterns while at least one pattern's worth of holes
			// remains, and then the holes of the partial remainder.
			while(holesLeft >= act.HolesInCurrentPattern)
			{
				cemLen += act.DrillPattern.GetTotalHoleLength();
				holesLeft -= act.DrillPattern.Holes;
			}
			for(int i = 0;i < holesLeft;i++)
			{
				cemLen += act.DrillPattern.GetHoleLength(i, false);
			}
			cemLen *= this.CementLitresPerMeter;
			double perc = cemLen / this.cementData[1] * 1.0;
			if(perc > 1.0) perc = 1.0;
			this.CurrentCementLitres = perc * this.cementData[1];
			this.TimeWhenCementIsDone = perc * this.cementData[0] + Simulator.Instance.CurrentSimulationTime;
		}

		protected override void PerformAfterWork()
		{
			if (this.ShallClean)
			{
				// Cleaning is modelled as a Repair state change, and only when the cleaning time
				// in cementData[2] is positive.
				if(cementData[2] > 0) this.ChangeState(ObjectStateEnum.Repair, false);
				this.ShallClean = false;
			}
		}

		protected override void VehicleSpecificWork ()
		{
			// Holds for the cleaning time in cementData[2].
			base.Hold(this.cementData[2]);
		}

		protected override bool IsVehicleSpecificFreeTime
		{
			get
			{
				return false;
			}
		}

		public double TimeVariationPercent
		{
			get
			{
				return this.timeVariationPercent;
			}
			set
			{
				// Negative variations are rejected; zero is allowed.
				if(value < 0.0)
				{
					throw new Exception("Time variatuion must be 0 or above!");
				}
				this.timeVariationPercent = value;
			}
		}
	}
}
