using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using SimCore;
using SimBasics;

namespace SyvoLia.Baseclasses {
	/// <summary>
	/// The advanced drillrig is attached to a location
	/// It then runs with the work declared at this point with some
	/// priority. Only ONE does the actual drilling of the characteristics
	/// Work is declared INSIDE this class.
	/// </summary>
	///
	// CHANGES:
	// 1. Added a number of layers of rods carried
	// 2. Added boom length that is READ-ONLY
	// 3. Removed a bunch of flags that is no more needed
	// 4. Added a list of pairs of drilling flags
	// 5. Added a flag on whether these should be in a sorted order
	// 6. Added pen rate of drilling
	// 7. Added list of penetration rate factors.
	/// <since>1.7</since>
	[Serializable]
	public class AdvancedDrillrigVehicle : MineVehicle, ISerializable {

		/// <since>1.7</since>
		private double m_BoomLength = 5;
		/// <since>1.7</since>
		private double drillSlack;
		/// <since>1.7</since>
		private int booms = 1;
		/// <since>1.10</since>
		private double[] timeData = new double[4];

		// Problem: In case of parallel work, drill the other booms will not realize that
		// material is blocked...
		/// <since>1.7</since>
		private DrillrigBoomProcess[] BoomProcess;
		/// <since>1.7</since>
		private int BoomsRunning;

		/// <since>1.7</since>
		private DrillrigWorkInfo WorkInfo;

		/// <since>1.7</since>
		private COrderList olWait = new COrderList();
		/// <since>1.7</since>
		private MaterialInfo[][] CurrentMaterials;

		/// <since>1.7</since>
		private int StopReason;

		// New variables for version 2
		/// <since>1.9</since>
		private PenetrationRateInfoList penetrationRates = new PenetrationRateInfoList();

		/// <since>1.9</since>
		double energyLossPerJoint = 0.03;
		/// <since>1.9</since>
		bool automaticPositioning = true;
		/// <since>1.9</since>
		int operators = 1;
		/// <since>1.9</since>
		internal CCounter OperatorCounter = new CCounter(1);
		/// <since>1.10</since>
		private bool automaticRodHandling;
		/// <since>1.10</since>
		private double timeVariationPercent;


		/// <since>1.7</since>
		public AdvancedDrillrigVehicle(bool CreateSimThread, Guid id)
			: base(CreateSimThread, id) {
				// By default, both advanced drilling and grouting activities can be performed
				this.PossibleActivities = new ActivityTypeEnum[] {ActivityTypeEnum.Drilling, ActivityTypeEnum.Grouting};
			this.MustHaveActivityTimes = false;

			ChansToRepairInWorkShop = 0;
		}

		/// <summary>
		/// The key names must match those written in GetObjectData.
		/// </summary>
		protected AdvancedDrillrigVehicle(SerializationInfo info, StreamingContext context)
			: base(info, context) {

			// Number of block changes:
			ChansToRepairInWorkShop = 0;

			// FOR VERSION 3:
			this.m_BoomLength = info.GetDouble("BoomLength");
			this.drillSlack = info.GetDouble("DrillSlack");
			this.booms = info.GetInt32("Booms");
			this.timeData = (double[])info.GetValue("adTimeData", typeof(double[]));
			// By default, both advanced drilling and grouting activities can be performed
			this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.Grouting };
			// A stored three-entry time array is widened to four entries, the new one zeroed, so
			// index 3 always exists.
			if(this.timeData.Length == 3) {
				Array.Resize(ref this.timeData, 4);
			}
			// These entries are read in the same order they are written. Data saved without them
			// makes GetValue throw. Fields read before the throw keep their loaded values, and the
			// rest keep their field initializer defaults.
			try {
				this.penetrationRates = (PenetrationRateInfoList)info.GetValue("adRates", typeof(PenetrationRateInfoList));
				this.energyLossPerJoint = info.GetDouble("adEnLoss");
				this.automaticPositioning = info.GetBoolean("adAuto");
				this.operators = info.GetInt32("adOperators");
				this.OperatorCounter.Capacity = this.operators;
				this.automaticRodHandling = info.GetBoolean("adAutoRod");
				this.timeVariationPercent = info.GetDouble("adTimeVar");
			} catch {
			}
		}


		/// <since>1.7</since>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
				base.GetObjectData(info,context);

			// FOR VERSION 3:
			info.AddValue("BoomLength", this.m_BoomLength);
			info.AddValue("DrillSlack", this.drillSlack);
			info.AddValue("Booms", this.booms);
			info.AddValue("adTimeData", this.timeData);

			info.AddValue("adRates", this.penetrationRates);
			info.AddValue("adEnLoss", this.energyLossPerJoint);
			info.AddValue("adAuto", this.automaticPositioning);
			info.AddValue("adOperators", this.operators);
			info.AddValue("adAutoRod", this.automaticRodHandling);
			info.AddValue("adTimeVar", this.timeVariationPercent);
		}


		protected override void Work() {
			this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
			this.WorkLocation.BeginActivity(true, this.ID);

			this.PerformPreparation(this.WorkLocation.ActivityCycleStatus);

			// Check if there's anything left to do in the activity there:
			StopReason = -1;
			AdvancedDevelopmentLocation adl = (AdvancedDevelopmentLocation)CurrentLocation;
			if(HasStillWork() && PreparationTimeLeft == 0) {
				double ttt = Simulator.Instance.CurrentSimulationTime;

				if(WorkLocation.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Drilling) {
					// Find minimum of boom length and drill length:
					WorkLocation.CurrentActivityStatus.Information = m_BoomLength - drillSlack;
					if(((AdvancedDrillActivity)WorkLocation.CurrentActivityStatus.TheActivity).HoleLength
						< WorkLocation.CurrentActivityStatus.Information) {
						WorkLocation.CurrentActivityStatus.Information = ((AdvancedDrillActivity)WorkLocation.CurrentActivityStatus.TheActivity).HoleLength;
					}

					double distLeft = adl.ThisSection.ProductionDistance - adl.ThisSection.ProductionLengthDone;

					// We are about to enter the neighboring loading place
					if(distLeft < WorkLocation.CurrentActivityStatus.Information) {
						DevelopmentSectionData nextSection = ((DevelopmentLocation)WorkLocation).ThisSection.GetNextSection();
						if(nextSection == null) {
							WorkLocation.CurrentActivityStatus.Information = distLeft;
						}
					}
				}

				if(!WorkLocation.CurrentActivityOngoing) {
					AdvancedDevelopmentSection des = (AdvancedDevelopmentSection)adl.ThisSection;
				
					// Create the new work info
					if(WorkLocation.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Drilling) {
						AdvancedDrillActivity ada = (AdvancedDrillActivity)WorkLocation.CurrentActivityStatus.TheActivity;
						WorkInfo = new DrillrigWorkInfo(ada.BigHoles, ada.SmallHoles, this, this.WorkLocation, ada, new DrillrigWorkInfo.HasWorkDelegate(this.HasStillWork));
					} else if(WorkLocation.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Grouting) {
						AdvancedGroutingActivity aga = (AdvancedGroutingActivity)WorkLocation.CurrentActivityStatus.TheActivity;
						WorkInfo = new DrillrigWorkInfo(0, aga.HolesPerSetup, this, this.WorkLocation, aga, new DrillrigWorkInfo.HasWorkDelegate(this.HasStillWork));
					}

					// The boom processes are created once and reused on later visits. reset()
					// nulls them, so the next Work call builds them again from the current booms
					// count.
					if(BoomProcess == null) {
						BoomProcess = new DrillrigBoomProcess[booms];

						for(int i = 0; i < booms; i++) {
							BoomProcess[i] = new DrillrigBoomProcess(WorkInfo, new DrillrigBoomProcess.StateDoneOrPausedDelegate(this.BoomDoneOrPaused), i);
							BoomProcess[i].Activate();
						}
					} else {
						for(int i = 0; i < booms; i++) {
							// Resets the drillboom, such that it will start from the beginning again.
							BoomProcess[i].WorkInfo = WorkInfo;
							BoomProcess[i].Continue(DrillrigBoomProcess.StopEnum.None);
						}
					}
					// Each boom reports through BoomDoneOrPaused, which decrements this counter.
					// The wait below ends only when the counter reaches zero, so it must equal the
					// number of booms that were started.
					this.BoomsRunning = booms;
				} else {
					AdvancedDevelopmentSection des = (AdvancedDevelopmentSection)adl.ThisSection;

					for(int i = 0; i < BoomProcess.Length; i++) {
						BoomProcess[i].Continue(DrillrigBoomProcess.StopEnum.None);
					}
					this.BoomsRunning = booms;
				}

				this.WorkLocation.CurrentActivityStatus.ActivityDoneCallback = new ActivityStatus.ActivityDoneDelegate(this.CurrentActivityDone);

				// This process blocks here until BoomDoneOrPaused calls olWait.Order after the
				// last running boom stops.
				this.olWait.Wait(this);

				// Do some more before we actually release the drillrig to run other tasks
				if(!ReleaseLocationLock) {
					// The location lock is released only if every boom has CurrentHole of -1. If
					// any boom still holds a hole, the rig keeps the location.
					int currentHole;
					for(currentHole = 0; currentHole < BoomProcess.Length; currentHole++) {
						if(BoomProcess[currentHole].CurrentHole != -1) {
							break;
						}
					}
					if(currentHole >= BoomProcess.Length) {
						ReleaseLocationLock = true;
					}
				}




				// The CurrentActivityDone method will first awake this process. Then this method will be called
				// Here, do some additional work on the activity status. Add additional information such as Electrical time
				// The acvitiy status adds to its total. 
				ttt = Simulator.Instance.CurrentSimulationTime - ttt;
				ElectricalTime += ttt;
				WorkTimeAtSections.AddTime(adl.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.Percussion, ttt);
			}

			if(ReleaseLocationLock) {
				// Delete all holes, alter boom pointer to 1!
				for(int i = 0; i < booms; i++) {
					BoomProcess[i].ReleaseHole();
				}

				// The rig holds for this mobilization time only when it gives up the location.
				Hold(this.MobilizationTimes[3]);
			}

			// When we are done, the drillrig should move to the next place lock it exist or signal to the pattern keeper that the work is done
			// Signal that work is done to the pattern keeper (Station with section name ndrl)
			this.WorkLocation.ActivityDone(this, true, ID, this.LastActivityDone, ReleaseLocationLock);
			// The flag is cleared after each work cycle so the next cycle decides again.
			ReleaseLocationLock = false;
		}


		public override bool Verify(out string Error) {
			Error = "";
			// Base errors return at once. The penetration rate errors are then prefixed with the
			// vehicle name.
			if(!base.Verify(out Error)) {
				return false;
			}

			string error2;
			if(penetrationRates != null) {
				if(!this.penetrationRates.Verify(out error2)) {
					Error += string.Format("Vehicle {0}:{1}", this.Name, error2);
				}
			}

			if(Error != "") {
				return false;
			}
			return true;
		}
		


		public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force) {
			bool retVal = base.CheckWork(loc,actType,force);
			if(retVal) {
				// A null allowedActivities list allows every activity type. The location's current
				// mode must also be 1.
				if(allowedActivities != null && !allowedActivities.Contains(loc.CurrentActivityStatus.TheActivity.Type)) {
					return false;
				}

				if(loc.CurrentActivityStatus.CurrentMode != 1) {
					return false;
				}
			}
			return retVal;
		}
		


		/// <since>1.7</since>
		public override void reset() {
			base.reset();
			this.CurrentMaterials = null;
			this.BoomsRunning = 0;
			this.BoomProcess = null;
		}


		public override void StopActivity(bool releaseLocationLock) {
			DrillrigBoomProcess.StopEnum stopEnum = DrillrigBoomProcess.StopEnum.Pause;
			if(releaseLocationLock || this.ReleaseLocationLock) {
				stopEnum = DrillrigBoomProcess.StopEnum.Abort;
			}

			// The boom that asked for a stop in StopAllBooms was not halted and is not counted as
			// running. It is continued with the stop kind and counted again, so its own report
			// keeps the counter balanced.
			if(this.StopReason >= 0) {
				this.BoomProcess[this.StopReason].Continue(stopEnum);
				this.BoomsRunning++;
				this.StopReason = -1;
			}

			for(int i = 0; this.BoomProcess != null && i < this.BoomProcess.Length; i++) {
				this.BoomProcess[i].Halt(stopEnum);
			}

			base.StopActivity(releaseLocationLock);
		}


		public override void terminate() {
			if(BoomProcess != null) {
				for(int i = 0; i < this.BoomProcess.Length; i++) {
					if(BoomProcess != null) {
						this.BoomProcess[i].terminate();
					}
				}
			}
			base.terminate();
		}


		/// <since>1.10</since>
		public override bool CanVehiclePerformActivity(int area, Activity act,
			ObjectTypeEnum master, int ActivityPhase, bool production) {
			bool retVal = base.CanVehiclePerformActivity(area, act,master,ActivityPhase, production);
			if(retVal && act is AdvancedDrillActivity) {
				// Check the boom lengths:
				if(this.m_BoomLength - this.drillSlack < ((AdvancedDrillActivity)act).HoleLength) {
					retVal = false;
				}
			}
			return retVal;
		}


		/// <since>1.7</since>
		public MaterialInfo GetMaterialInfo(int materialID, int boomNr) {
			MaterialInfo matInfo;

			// Each boom keeps its own cloned material entries, so changes on one boom do not
			// affect another. Init must have run first, and boomNr must lie in 0..booms-1.
			if(CurrentMaterials[boomNr] == null) {
				CurrentMaterials[boomNr] = new MaterialInfo[5];
				matInfo = Simulator.Instance.MaterialList.FindMaterial(materialID);
				CurrentMaterials[boomNr][0] = matInfo.Clone();
				return CurrentMaterials[boomNr][0];
			}

			int i;
			// Entries are filled from the front with no gaps. The first null ends the search, and
			// i then points to the free slot.
			for(i = 0; i < CurrentMaterials[boomNr].Length && CurrentMaterials[boomNr][i] != null; i++) {
				if(CurrentMaterials[boomNr][i].ID == materialID) {
					return CurrentMaterials[boomNr][i];
				}
			}

			// When the array is full it grows by 5. Starting from 5 entries, adding a sixth
			// material makes the array 10 long.
			if(i >= CurrentMaterials[boomNr].Length) {
				// Resize
				MaterialInfo[] mat = new MaterialInfo[CurrentMaterials[boomNr].Length + 5];
				Array.Copy(CurrentMaterials[boomNr], 0, mat, 0, CurrentMaterials[boomNr].Length);
				CurrentMaterials[boomNr] = mat;

			}

			if(CurrentMaterials[boomNr][i] == null) {
				MaterialInfo MaI = Simulator.Instance.MaterialList.FindMaterial(materialID);
				CurrentMaterials[boomNr][i] = MaI.Clone();
			}

			return CurrentMaterials[boomNr][i];
		}




		/// <since>1.7</since>
		private void BoomDoneOrPaused() {
			this.BoomsRunning--;
			if(this.BoomsRunning == 0) {
				// When all booms have stopped because one boom requested it, only that boom is
				// resumed and the waiting rig process is not woken. A StopReason of -1 means a
				// normal finish, which wakes the rig.
				if(this.StopReason >= 0) {
					this.BoomProcess[this.StopReason].Continue(DrillrigBoomProcess.StopEnum.None);
				} else {
					this.olWait.Order();
				}
				// StopReason is set back to -1 once the counter reaches zero, whichever branch
				// ran.
				this.StopReason = -1;
			}
		}


		/// <since>1.7</since>
		protected override void Init() {
			base.Init();
			// The per-boom arrays are sized from booms at init time. Changing Booms later does not
			// resize them.
			this.CurrentMaterials = new MaterialInfo[booms][];
		}


		/// <since>1.7</since>
		internal bool StopAllBooms(int boomThatRequests) {
			// With a single boom there is nothing to halt, and true tells the caller it may
			// proceed at once. Otherwise the other booms are halted and false is returned.
			if(this.booms == 1) {
				return true;
			}

			this.StopReason = boomThatRequests;
			for(int i = 0; i < this.booms; i++) {
				if(i != boomThatRequests) {
					this.BoomProcess[i].Halt(DrillrigBoomProcess.StopEnum.BitChange);
				}
			}
			return false;
		}


		/// <since>1.7</since>
		internal void ContinueAllBooms(int boomThatRequests) {
			if(this.booms == 1) {
				return;
			}

			for(int i = 0; i < this.booms; i++) {
				if(i != boomThatRequests) {
					// Booms halted for the bit change resume normally. Booms paused for another
					// reason are continued with that pause status kept.
					if(this.BoomProcess[i].PauseStatus == DrillrigBoomProcess.StopEnum.BitChange) {
						this.BoomProcess[i].Continue(DrillrigBoomProcess.StopEnum.None);
					} else {
						this.BoomProcess[i].Continue(this.BoomProcess[i].PauseStatus);
					}
				}
			}
			// The counter is reset to the full boom count because every boom is running again.
			this.BoomsRunning = this.booms;
		}


		/// <since>1.7</since>
		public double BoomLength {
			get {
				return this.m_BoomLength;
			}

			set {
				if(value <= 0) {
					throw new Exception("Boom length for drill rig must be above 0!");
				}
				this.m_BoomLength = value;
			}
		}


		/// <since>1.7</since>
		public double DrillSlack {
			get {
				return this.drillSlack;
			}
			set {
				if(value < 0) {
					throw new Exception("Drill slack cannot be below 0!");
				}
				this.drillSlack = value;
			}
		}


		/// <since>1.7</since>
		public int Booms {
			get {
				return this.booms;
			}
			set {
				if(value <= 0) {
					throw new Exception("Number of booms for the drillrig must be above 0!");
				}
				this.booms = value;
			}
		}


		/// <since>1.7</since>
		public double[] TimeData {
			get {
				return timeData;
			}
		}


		/// <since>1.7</since>
		public PenetrationRateInfoList PenetrationRates {
			get {
				return this.penetrationRates;
			}
			set {
				this.penetrationRates = value;
			}
		}


		#region New (08/06/04)

		/// <since>1.9</since>
		/// <summary>
		/// As expected, there is a bit of energy loss joints
		/// </summary>
		public double EnergyLossPerJoint {
			get {
				return this.energyLossPerJoint;
			}
			set {
				// The value is a fraction, so 0.03 means 3% per joint. 1 and above are rejected.
				if(value < 0 || value >= 1) {
					throw new Exception("Energy loss must be between 0 and 100%!");
				}

				this.energyLossPerJoint = value;
			}
		}

		/// <since>1.9</since>
		/// <summary>
		/// Is the positioning automatic (i.e., CANNOT BE INTERRUPTED!
		/// Or is the positioning manual again!
		/// This system does not care whether this drillrig is automatic or manual with respect to the work done at the section
		/// </summary>
		public bool AutomaticPositioning {
			get {
				return this.automaticPositioning;
			}
			set {
				this.automaticPositioning = value;
			}
		}


		/// <since>1.9</since>
		public int Operators {
			get {
				return this.operators;
			}
			set {
				// Setting the same value does nothing. Any change also updates the operator
				// counter's capacity so both stay equal.
				if(value != operators) {
					if(value < 1) {
						throw new Exception("Number of operators for drill rig must be 1 or above!");
					}
					this.operators = value;

					if(this.OperatorCounter != null) {
						this.OperatorCounter.Capacity = value;
					}
				}
			}
		}

		/// <since>1.10</since>
		public bool AutomaticRodHandling {
			get {
				return this.automaticRodHandling;
			}
			set {
				this.automaticRodHandling = value;
			}
		}

		/// <since>1.10</since>
		public double TimeVariationPercent {
			get {
				return this.timeVariationPercent;
			}
			set {
				if(value < 0) {
					throw new Exception("Time variatuion must be 0 or above!");
				}
				this.timeVariationPercent = value;
			}
		}

		#endregion
	}
}
