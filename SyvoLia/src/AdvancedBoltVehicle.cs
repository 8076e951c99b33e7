/*
 * Simulates a rock-bolting vehicle at an advanced development location, taking each hole through
 * bit change, alignment, drilling, extraction, an optional carousel refill and a multi-step bolt
 * setting, and holding simulated time for each step. Work reads and updates the fields for current
 * hole, process, bolt step, cement litres and carousel count, so a hole cut short in one call
 * carries on from the same step in the next. Cement refills are scheduled by StartRefillCement and
 * waited for before a bolt is set. When no bolts are left, ShallClean makes PerformAfterWork
 * inactivate the vehicle if cementData[2] is positive. Configuration is saved and restored through
 * ISerializable.
 */
using System;
using System.Runtime.Serialization;

using SimCore;
using SimBasics;
namespace SyvoLia.Baseclasses
{
	[Serializable()]
	public class AdvancedBoltVehicle : MineVehicle, ISerializable
	{
        // == Constants ==

        const int BITCHANGE = 0;
        const int ALIGNDRILL = 1;
        const int EXTRACTDRILL = 2;
        const int REFILLCAROUSEL = 3;

        // == Enums ==

        #region ProcessType enum

        enum ProcessType
        {
            /// <summary>
            /// Work casts the process number from GetNextHoleNumber to this enum and hands the int
            /// back to ReserveHole and UpdateHole, so the location must use the same numbering:
            /// None 0, AlingDrill 1, ExtractDrill 2, Drilling 3, BitChange 4, SetBolt 5,
            /// RefillCarousel 6.
            /// </summary>
            None = 0,
            AlingDrill = ALIGNDRILL,
            ExtractDrill = EXTRACTDRILL,
            Drilling,
            BitChange,
            SetBolt,
            RefillCarousel
        }

        #endregion

        // == Fields ==

        ProcessType CurrentProcess = ProcessType.None;
        /// <summary>
        /// Cache of cloned material infos filled by GetMaterialInfo, so bit wear is counted on this
        /// vehicle's copies; reset clears it.
        /// </summary>
        MaterialInfo[] CurrentMaterials = null;
        /// <summary>
        /// Used by StartRefillCement: [0] is the time of a full refill and [1] its litres, where 0
        /// litres means unlimited cement. [2] is the hold time in VehicleSpecificWork and, when
        /// positive, makes PerformAfterWork inactivate the vehicle.
        /// </summary>
        double[] cementData = new double[3];
        BoltTimeDataList boltData = new BoltTimeDataList();
        /// <summary>
        /// Step times indexed by BITCHANGE, ALIGNDRILL, EXTRACTDRILL and REFILLCAROUSEL.
        /// </summary>
        double[] timeData = new double[4];
        PenetrationRateInfoList penetrationRates = new PenetrationRateInfoList();
        double possibleWorkDistance = 3;
        /// <summary>
        /// Length taken off the remaining drill length of each hole before its drilling time is
        /// worked out.
        /// </summary>
        double drillSlack = 0;
        /// <summary>
        /// -1 means no limit on holes per setup; otherwise the number of holes before the vehicle
        /// repositions.
        /// </summary>
        int MaxBoltsUntilRepositioning = -1;
        int CurrentHolesOnCurrentSetup = 0;
        /// <summary>
        /// -1 means no span limit, so MaxBoltsUntilRepositioning becomes -1 after mobilization.
        /// </summary>
        double workSpanLength = 0;
        /// <summary>
        /// -1 means no hole is reserved; Work then asks the location for the next one.
        /// </summary>
        int CurrentHole = -1;
        int CurrentDrillBitID = -1;
        /// <summary>
        /// Index into the bolt's TimeData for the bolt-setting step in progress.
        /// </summary>
        int BoltStep = 0;
        double CurrentDrillLength;
        /// <summary>
        /// Litres left from the last refill; double.MaxValue when refill capacity is 0.
        /// </summary>
        double CurrentCementLitres;
        double CementLitresInEachHole;
        /// <summary>
        /// Simulation time when the pending refill finishes; -1 means none is pending.
        /// </summary>
        double TimeWhenCementIsDone =  -1;
        int maxBoltsInCarousel = 10;
        /// <summary>
        /// -1 until the first Work call fills it from maxBoltsInCarousel.
        /// </summary>
        int CurrentBoltsInCarousel = -1;
        /// <summary>
        /// Fraction for random step times: with 0.1 a 60-unit step is drawn uniformly from 54 to
        /// 66.
        /// </summary>
        double timeVariationPercent = 0;
        /// <summary>
        /// Set when the activity has no bolts left; read and cleared by PerformAfterWork.
        /// </summary>
        bool ShallClean;

        // == Initialization ==
        public AdvancedBoltVehicle(bool CreateSimThread, Guid id) :
			base(CreateSimThread, id)
		{
            // Only bolting can be assigned to this vehicle.
            PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Bolting };
			MustHaveActivityTimes = false;
            ChansToRepairInWorkShop = 0;
		}

		// == Public methods ==

        protected AdvancedBoltVehicle(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // Deserialization constructor; the key names must match those written in
            // GetObjectData.
            ChansToRepairInWorkShop = 0;
            cementData = (double[])info.GetValue("abCementData", typeof(double[]));
            timeData = (double[])info.GetValue("abTimeData", typeof(double[]));
            boltData = (BoltTimeDataList)info.GetValue("abBoltData", typeof(BoltTimeDataList));
            penetrationRates = (PenetrationRateInfoList)info.GetValue("abRates", typeof(PenetrationRateInfoList));
			// Keys are read in order, so if one is missing the exception is swallowed and it and
			// every later field keep their field defaults.
			try
			{

				//Justert i samsvar med variabelstørrelsen
				if (timeData.Length < 4)
				{
					// Pads an older three-entry timeData to four so REFILLCAROUSEL can be used as
					// an index.
					double[] timeDataTemp = new double[4];
					Array.Copy(timeData, 0, timeDataTemp, 0, 3);
					timeData = timeDataTemp;
				}
				possibleWorkDistance = info.GetDouble("abWorkDist");
				drillSlack = info.GetDouble("abDrillSlack");
				workSpanLength = info.GetDouble("abSpan");
				maxBoltsInCarousel = info.GetInt32("abBolts");
				timeVariationPercent = info.GetDouble("abTimeVar");
			}
			catch {}
        }

        /// <summary>
        /// Writes the configuration only; run state such as current hole, carousel count and cement
        /// left is not saved.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("abCementData", cementData);
            info.AddValue("abBoltData", boltData);
            info.AddValue("abTimeData", timeData);
            info.AddValue("abRates", penetrationRates);
            info.AddValue("abWorkDist", possibleWorkDistance);
            info.AddValue("abDrillSlack", drillSlack);
            info.AddValue("abSpan", workSpanLength);
            info.AddValue("abBolts", maxBoltsInCarousel);
            info.AddValue("abTimeVar", timeVariationPercent);
        }

        // == Overrides ==

        // == Private methods ==

        #region Work

        protected override void Work()
        {
            // The location and activity must be the advanced types, or the casts throw.
            AdvancedDevelopmentLocation theLoc = (AdvancedDevelopmentLocation)WorkLocation;
            AdvancedBoltActivity theBolt = (AdvancedBoltActivity)WorkLocation.CurrentActivityStatus.TheActivity;
            // Time before preparation, so a refill started after mobilization can be dated back to
            // when preparation began.
            double tempTime = Simulator.Instance.CurrentSimulationTime;
            double now;
            // Fills the carousel on the first call only.
            if (CurrentBoltsInCarousel < 0)
                CurrentBoltsInCarousel = maxBoltsInCarousel;

            // Tell that we're here
            WorkPhase = WorkPhaseEnum.AtWorkLoc;
			// Begin bolting activity order - as in vehicle.BLT
			WorkLocation.BeginActivity(true, ID);

            // Cement per hole is bolt length times litres per metre, e.g. 2.4 m × 1.5 L/m = 3.6 L.
            if (theBolt.CementID >= 0)
                CementLitresInEachHole = theBolt.BoltLength * theBolt.CementAmountPerMeter;

			// Number of rounds the span covers, passed to GetNextHoleNumber; span 10 and round
			// length 4 give 10/4 → 2, plus 1 = 3.
			int framelistSpan = (int)(workSpanLength / theBolt.RoundLength) + 1;
			// The setup limit and any first refill are set only when preparation reports a
			// mobilization.
			if (PerformPreparation(WorkLocation.ActivityCycleStatus) != MobilizeEnum.None)
            {
                if (workSpanLength == -1)
                    MaxBoltsUntilRepositioning = -1;
                else
                {
                    // Example: span 10, round 4, 6 bolts per round give 3 × 6 = 18; with 20 bolts
                    // left, 20 % 6 = 2 remain in the partly done round, so 18 − (6 − 2) = 14.
                    MaxBoltsUntilRepositioning = ((int)(workSpanLength / theBolt.RoundLength) + 1) * theBolt.BoltsPerRound;
                    int leftInRound = theBolt.TotalBoltsLeft % theBolt.BoltsPerRound;
                    if (leftInRound == 0)
						leftInRound = theBolt.BoltsPerRound;
                    MaxBoltsUntilRepositioning -= theBolt.BoltsPerRound - leftInRound;
                    // The limit never drops below what remains of the current round.
                    if (MaxBoltsUntilRepositioning < leftInRound)
                        MaxBoltsUntilRepositioning = leftInRound;
                    CurrentHolesOnCurrentSetup = 0;
                }

                // A refill starts only for cemented bolts when none is pending and the tank is
                // empty.
                if (theBolt.CementID >= 0 && TimeWhenCementIsDone == -1 &&
                    CurrentCementLitres <= 0)
                {
                    StartRefillCement(theBolt, MaxBoltsUntilRepositioning);
                    // StartRefillCement dates the refill from the current time, so subtracting the
                    // preparation time dates it from tempTime; if it is already over, no wait is
                    // left.
                    TimeWhenCementIsDone -= Simulator.Instance.CurrentSimulationTime - tempTime;
                    if (TimeWhenCementIsDone <= Simulator.Instance.CurrentSimulationTime)
                        TimeWhenCementIsDone = -1;
                }
            }

            // Bolting goes ahead only after all preparation time has passed.
            if (HasStillWork() && PreparationTimeLeft == 0)
            {
                // --- Started work round ---
                // Changing, setting, etc of bolts
                now = Simulator.Instance.CurrentSimulationTime;
                double timeNeeded = -1;
                double totalTime = 0;
                int nextProcess = 0;
                double timeAffection = 1;
				// Rock profile factor that scales drilling speed; it stays 1 without a profile or
				// without a bolting entry.
				RockProfile theProfile = Simulator.Instance.RockProfiles.FindProfile(theLoc.RockProfileID);
                int i;
                if (theProfile != null)
                {
                    // Searches for the Bolting entry; with none, the affection stays 1.
                    for (i = 0; i < theProfile.DrillAffection.Length &&
						theProfile.DrillAffection[i].ActivityType != ActivityTypeEnum.Bolting; i++);
					if (i < theProfile.DrillAffection.Length)
						timeAffection = theProfile.DrillAffection[i].AffectionValue;
                }
                theBolt = (AdvancedBoltActivity)WorkLocation.CurrentActivityStatus.TheActivity;
                // Registers CurrentActivityDone to be called by the activity status of this
                // location.
                theLoc.CurrentActivityStatus.ActivityDoneCallback = new ActivityStatus.ActivityDoneDelegate(CurrentActivityDone);
                AdvancedDevelopmentSection theSection = (AdvancedDevelopmentSection)theLoc.ThisSection;
                bool InterruptLoop = false;
                bool LoopTest = true;
                BoltTimeData theBoltTime = null;
                MaterialDrillInfo theDrill = null;
                // Kept across loop passes so SetBolt can reuse the length found while drilling.
                double holeLength = 0;
                do
                {
                    // Picks and reserves a new hole only when none is in progress.
                    if (CurrentHole == -1)
                    {
                        AdvancedDevelopmentLocation.HoleTypeEnum holeType;
                        // Lets see if there's some work for us
                        CurrentHole = theLoc.GetNextHoleNumber(AdvancedDevelopmentLocation.HoleTypeEnum.Normal, null,
							framelistSpan, out nextProcess, out holeType);
                        // With no hole free, continue jumps straight to the loop test, which ends
                        // the loop because InterruptLoop is set.
                        if (CurrentHole == -1)
                        {
                            InterruptLoop = true;
                            continue;
                        }
                        CurrentProcess = (ProcessType)nextProcess;
                        theLoc.ReserveHole(CurrentHole, (int)CurrentProcess, 0);
                        // Refills for the holes left in this setup, or for every bolt left when
                        // there is no setup limit.
                        if (theBolt.CementID >= 0 && TimeWhenCementIsDone < 0 && CurrentCementLitres <= 0)
                            StartRefillCement(theBolt, MaxBoltsUntilRepositioning < 0 ? theBolt.TotalBoltsLeft :
                                MaxBoltsUntilRepositioning - CurrentHolesOnCurrentSetup );
                    }

                    if (!InterruptLoop)
                    {
                        switch (CurrentProcess)
                        {
                            // A different bit or a nonzero CheckStatus costs timeData[BITCHANGE].
                            // A new bit is charged to the location when status is 1 or the bit has
                            // no drilled metres, and the bit is ground when status is 2. Otherwise
                            // no time is spent and the hole moves to alignment.
                            case ProcessType.None:
                            case ProcessType.BitChange:
                                {
                                    CurrentDrillLength = theLoc.GetHoleLength(CurrentHole);
                                    int drillMate = theLoc.GetDrillbitToUse(AdvancedDevelopmentLocation.HoleTypeEnum.Normal);
                                    theDrill = (MaterialDrillInfo)GetMaterialInfo(drillMate);
                                    int status = theDrill.CheckStatus(CurrentDrillLength);
                                    if (CurrentDrillBitID != drillMate || status != 0)
                                    {
                                        CurrentProcess = ProcessType.BitChange;
                                        timeNeeded = timeData[BITCHANGE];
                                        if (theDrill.CurrentDRM == 0 || status == 1)
                                        {
                                            theLoc.AddMaterialUsed(drillMate, 1, MaterialInfo.MaterialType.Bit);
                                            theDrill.Change();
                                        }
                                        else if (status == 2)
                                            theDrill.Grind();
                                    }
                                    else
                                        timeNeeded = 0;
                                    CurrentDrillBitID = drillMate;
                                    break;
                                }
                            case ProcessType.AlingDrill:
                                timeNeeded = timeData[ALIGNDRILL];
                                break;
                            // Time is the metres left divided by the penetration rate times the
                            // rock factor: a 3.0 m hole with nothing drilled and 0.2 m slack gives
                            // 2.8 m, so 2.8 / (1.4 × 1) = 2.0.
                            case ProcessType.Drilling:
                                {
                                    holeLength = theLoc.GetHoleLength(CurrentHole);
                                    CurrentDrillLength = holeLength - theLoc.GetHoleLengthDone(CurrentHole);
                                    CurrentDrillLength -= drillSlack;
                                    int drillMate = theLoc.GetDrillbitToUse(AdvancedDevelopmentLocation.HoleTypeEnum.Normal);
                                    PenetrationRateInfo ratInfo = penetrationRates.FindPenetrationRate(drillMate);
                                    timeNeeded = CurrentDrillLength / (ratInfo.DrillRate * timeAffection);
                                    break;
                                }
                            case ProcessType.ExtractDrill:
                                timeNeeded = timeData[EXTRACTDRILL];
                                break;
                            case ProcessType.RefillCarousel:
                                timeNeeded = timeData[REFILLCAROUSEL];
                                break;
                            // Steps whose time is zero are skipped; steps 5, 8 and 9 are per metre
                            // and are multiplied by the hole length, and any step past 12 throws.
                            case ProcessType.SetBolt:
                                {
                                    if (theBoltTime == null)
                                        theBoltTime = boltData.FindBolt(theBolt.BoltID);
                                    if (holeLength == 0)
                                        holeLength = theLoc.GetHoleLength(CurrentHole);
                                    do
                                    {
                                        switch (BoltStep)
                                        {
                                            case 0:
                                                timeNeeded = theBoltTime.TimeData[BoltStep];
                                                break;
                                            case 1:
                                                timeNeeded = theBoltTime.TimeData[BoltStep];
                                                break;
                                            case 2:
                                                timeNeeded = theBoltTime.TimeData[BoltStep];
                                                break;
                                            case 3:
                                                timeNeeded = theBoltTime.TimeData[BoltStep];
                                                break;
                                            case 4:
                                                timeNeeded = theBoltTime.TimeData[BoltStep];
                                                break;
                                            case 5:
                                                timeNeeded = theBoltTime.TimeData[BoltStep] * holeLength;
                                                break;
                                            case 6:
                                                timeNeeded = theBoltTime.TimeData[BoltStep] ;
                                                break;
                                            case 7:
                                                timeNeeded = theBoltTime.TimeData[BoltStep] ;
                                                break;
                                            case 8:
                                                timeNeeded = theBoltTime.TimeData[BoltStep] * holeLength;
                                                break;
                                            case 9:
                                                timeNeeded = theBoltTime.TimeData[BoltStep] * holeLength;
                                                break;
                                            case 10:
                                                timeNeeded = theBoltTime.TimeData[BoltStep] ;
                                                break;
                                            case 11:
                                                timeNeeded = theBoltTime.TimeData[BoltStep] ;
                                                break;
                                            case 12:
                                                timeNeeded = theBoltTime.TimeData[BoltStep];
                                                break;
                                            default:
                                                throw new Exception(string.Format("Bolt step {0} isn't supported!", BoltStep));
                                        }
                                        if (timeNeeded == 0)
                                            BoltStep++;
                                    }
                                    while (timeNeeded == 0 && BoltStep < 13);
                                    // For cemented bolts the vehicle waits out any refill still
                                    // running before the bolt step, then marks it finished.
                                    if (theBolt.CementID >= 0)
                                    {
                                        if (TimeWhenCementIsDone >= 0)
                                        {
                                            if (TimeWhenCementIsDone > Simulator.Instance.CurrentSimulationTime)
                                                Hold(TimeWhenCementIsDone - Simulator.Instance.CurrentSimulationTime);
                                            TimeWhenCementIsDone = -1;
                                        }
                                    }

                                    break;
                                }
                        }

                        // Zero-time steps hold nothing, so no variation is drawn for them.
                        if (timeNeeded != 0)
                        {
                            if (timeVariationPercent != 0)
                            {
                                timeNeeded = Distribution.Uniform(timeNeeded * (1 - timeVariationPercent), timeNeeded * (1 + timeVariationPercent));
                            }
                            Hold(timeNeeded);
                        }

                        // The process advances only when the cycle status reports no time left for
                        // the current activity; otherwise CurrentProcess stays and the same step
                        // is timed again.
                        if (WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity == 0)
                        {
                            switch (CurrentProcess)
                            {
                                // Order of steps: bit check, align, drill, extract, then refill
                                // the carousel when it is empty, then set the bolt.
                                case ProcessType.None:
                                case ProcessType.BitChange:
                                    CurrentProcess = ProcessType.AlingDrill;
                                    break;
                                case ProcessType.AlingDrill:
                                    CurrentProcess = ProcessType.Drilling;
                                    WorkTimeAtSections.AddTime(theSection.ID, WorkAtSectionInfo.WorkTypeEnum.Positioning, timeNeeded);
                                    break;
                                case ProcessType.Drilling:
                                    // Drilled metres go both to the location and to the vehicle's
                                    // copy of the bit, which CheckStatus uses for later wear
                                    // checks.
                                    theLoc.CurrentDRM = theLoc.CurrentDRM + CurrentDrillLength;
                                    if (theDrill == null)
                                        theDrill = (MaterialDrillInfo)GetMaterialInfo(CurrentDrillBitID);
                                    theDrill.CurrentDRM = theDrill.CurrentDRM + CurrentDrillLength;
                                    CurrentProcess = ProcessType.ExtractDrill;
                                    WorkTimeAtSections.AddTime(theSection.ID, WorkAtSectionInfo.WorkTypeEnum.Drilling, timeNeeded);
                                    break;
                                case ProcessType.ExtractDrill:
                                    if (CurrentBoltsInCarousel == 0)
                                        CurrentProcess = ProcessType.RefillCarousel;
                                    else
                                        CurrentProcess = ProcessType.SetBolt;
                                    // Each bolt setting starts from its first step.
                                    BoltStep = 0;
                                    break;
                                case ProcessType.RefillCarousel:
                                    CurrentProcess = ProcessType.SetBolt;
                                    CurrentBoltsInCarousel = maxBoltsInCarousel;
                                    break;
                                case ProcessType.SetBolt:
                                    // Only after the last bolt step is the hole finished: a bolt
                                    // leaves the carousel, cement is drawn and the hole is
                                    // released as done.
                                    if (++BoltStep >= theBoltTime.TimeData.Length)
                                    {
                                        CurrentBoltsInCarousel--;
                                        CurrentCementLitres -= CementLitresInEachHole;
                                        if (CurrentCementLitres - CementLitresInEachHole < 0)
                                            CurrentCementLitres = 0;
                                        MaterialCementInfo cement =
                                            (MaterialCementInfo)Simulator.Instance.MaterialList.FindMaterial(theBolt.CementID);
                                        if (cement != null)
                                        {
                                            // Cement charged as litres / (1 + water-cement ratio),
                                            // e.g. 3.6 / (1 + 0.8) = 2.0.
                                            double waterCement = CementLitresInEachHole / (1 + cement.WaterCement);
                                            theLoc.AddMaterialUsed(theBolt.CementID, waterCement, MaterialInfo.MaterialType.Cement);
                                        }

                                        CurrentProcess = ProcessType.None;

                                        theLoc.AddMaterialUsed(theBolt.BoltID, 1, MaterialInfo.MaterialType.Bolt);
                                        theLoc.HoleDone(CurrentHole);
                                        CurrentHole = -1;
                                        CurrentHolesOnCurrentSetup++;
                                    }
                                    // Every bolt step adds its time as bolt installation, not just
                                    // the last one.
                                    WorkTimeAtSections.AddTime(theSection.ID, WorkAtSectionInfo.WorkTypeEnum.BoltInstall, timeNeeded);
                                    break;
                            }
                        }

                        // Reports the step reached on a hole still in progress so the location can
                        // track it.
                        if (CurrentHole >= 0)
                            theLoc.UpdateHole(CurrentHole, (int)CurrentProcess, 0);
                    }
                }
                // The loop goes on while a hole was found, work remains and the setup limit, if
                // any, has not been reached.
                while (!LoopTest || (!InterruptLoop && HasStillWork() &&
                    (MaxBoltsUntilRepositioning == -1 || CurrentHolesOnCurrentSetup < MaxBoltsUntilRepositioning)));
                // The whole time spent in the loop is added to electrical time and booked as
                // percussion time.
                now = Simulator.Instance.CurrentSimulationTime - now;
                ElectricalTime += now;
                WorkTimeAtSections.AddTime(theSection.ID, WorkAtSectionInfo.WorkTypeEnum.Percussion, now);

                // If just finished a round, move on to next drill site if theres more work
                if (!ReleaseLocationLock && CurrentHole == -1)
                {
                    // The location is released unless the stop is exactly at the setup limit with
                    // bolts still left, which instead leads to repositioning.
                    if (MaxBoltsUntilRepositioning <= 0 || CurrentHolesOnCurrentSetup != MaxBoltsUntilRepositioning ||
                        theBolt.TotalBoltsLeft <= 0)
                        ReleaseLocationLock = true;
                }
            }

            // ------ Done with work -------
            // 2007-03-08 perform the check of the round
            // taken from BLTVehicle.Work()
            if (ReleaseLocationLock)
            {
                // On release the reserved hole is returned, MobilizationTimes[3] is held, and
                // cement, carousel and setup count are reset for the next location.
                if (CurrentHole >= 0)
                    theLoc.ReleaseHole(CurrentHole);
                Hold((double)MobilizationTimes[3]);
                TimeWhenCementIsDone = -1;
                CurrentCementLitres = 0;
                CurrentBoltsInCarousel = maxBoltsInCarousel;
                CurrentHolesOnCurrentSetup = 0;
            }
            else
            {
                // At the setup limit with bolts left, a quarter of MobilizationTimes[3] is held
                // and a drill-site mobilization is scheduled.
                if (MaxBoltsUntilRepositioning > 0 && CurrentHolesOnCurrentSetup == MaxBoltsUntilRepositioning &&
                    theBolt.TotalBoltsLeft > 0)
                {
                    Hold((double)MobilizationTimes[3] * 0.25);
                    NextMobilizeEvent = MobilizeEnum.DrillsiteMobilization;
                }
                CurrentHolesOnCurrentSetup = 0;
            };
            // Cleaning is flagged once the activity has no bolts left.
            if (theBolt.TotalBoltsLeft == 0)
                ShallClean = true;
            // ReleaseLocationLock is passed on before it is cleared for the next call.
            WorkLocation.ActivityDone(this, true, ID, LastActivityDone, ReleaseLocationLock);
            ReleaseLocationLock = false;
        }

        #endregion

        #region Verify

        /// <summary>
        /// Fails on any base error and adds penetration-rate errors with the vehicle name.
        /// </summary>
        public override bool Verify(out string Error)
		{
			Error = "";

			if (!base.Verify (out Error))
				return false;
            string dError;
            if (penetrationRates != null && !penetrationRates.Verify(out dError))
                Error += string.Format("Vehicle {0}:{1}", Name, dError);
			if (Error != "")
				return false;
			return true;
		}

		#endregion

		/// <summary>
		/// This module is used to determine if a vehicle can work on a specific activity at a given location.
		/// </summary>
		/// <param name="loc">The location where it should work</param>
		/// <param name="actType">The specific activity type</param>
		/// <param name="force">True if I should ignore condition checks and do it anyway, otherweise false</param>
		/// <returns>True if this vehicle can work on the specified location with the specified activity type, otherwise false</returns>
		public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
		{
			// Adds no bolting-specific checks to the base class.
			bool res;
			res = base.CheckWork(loc, actType, force);
			return res;
		}

        /// <summary>
        /// Clears the material cache, setup counters, bit and hole so a new run starts fresh.
        /// </summary>
        public override void reset()
        {
            base.reset();
            CurrentMaterials = null;
            MaxBoltsUntilRepositioning = -1;
            CurrentHolesOnCurrentSetup = 0;
            CurrentDrillBitID = -1;
            CurrentHole = -1;
            ShallClean = false;
        }

		/// <summary>
		/// Stores the flag so the next Work call takes the release branch.
		/// </summary>
		public override void StopActivity(bool ReleaseLocationLock)
		{
			this.ReleaseLocationLock = ReleaseLocationLock;
			base.StopActivity(ReleaseLocationLock);
		}

        /// <summary>
        /// Returns this vehicle's cloned copy of a material, cloning it from the global list on
        /// first use so wear changes stay local to the vehicle.
        /// </summary>
        MaterialInfo GetMaterialInfo(int materialID)
        {
        	MaterialInfo theInfo;
			int i;
        	if (CurrentMaterials == null)
            {
                CurrentMaterials = new MaterialInfo[5];
                theInfo = Simulator.Instance.MaterialList.FindMaterial(materialID);
                CurrentMaterials[0] = (MaterialInfo)theInfo.Clone();
                return CurrentMaterials[0];
            }

            // Searches until the first empty slot, which is where a new material goes.
            for (i = 0; i < CurrentMaterials.Length && CurrentMaterials[i] != null; i++)
            {
                if (CurrentMaterials[i].ID == materialID)
                    return CurrentMaterials[i];
            }

            // When every slot is taken the array grows by five.
            if (i >= CurrentMaterials.Length)
            {
                MaterialInfo[] tempArr = new MaterialInfo[CurrentMaterials.Length + 5];
                Array.Copy(CurrentMaterials, 0, tempArr, 0, CurrentMaterials.Length);
                CurrentMaterials = tempArr;
            }
            if (CurrentMaterials[i] == null)
            {
                theInfo = Simulator.Instance.MaterialList.FindMaterial(materialID);
                CurrentMaterials[i] = (MaterialInfo)theInfo.Clone();
            }

            return CurrentMaterials[i];
        }

        /// <summary>
        /// Refills only what the remaining holes need, capped at one full load: 50 L capacity, 10
        /// time units, 3.6 L × 6 holes = 21.6 L, fraction 0.432, so 21.6 L ready at now + 4.32.
        /// </summary>
        void StartRefillCement(AdvancedBoltActivity act, int holesLeft)
        {
            // Zero capacity means unlimited cement and no refill time.
            if (cementData[1] == 0)
            {
                CurrentCementLitres = double.MaxValue;
                return;
            }
            // A negative count means no setup limit, so all bolts left are used; a count is also
            // capped at the bolts left.
            if (holesLeft < 0)
                holesLeft = act.TotalBoltsLeft;
            else if (act.TotalBoltsLeft < holesLeft)
                holesLeft = act.TotalBoltsLeft;

            double neededAmount = CementLitresInEachHole * holesLeft;
            double tempAmount = neededAmount / cementData[1] * 1;
            if (tempAmount > 1)
                tempAmount = 1;
            CurrentCementLitres = tempAmount * cementData[1];
            TimeWhenCementIsDone = tempAmount * cementData[0] + Simulator.Instance.CurrentSimulationTime;
        }

        /// <summary>
        /// Inactivates the vehicle after the last bolt only when a cleaning time is set.
        /// </summary>
        protected override void PerformAfterWork()
        {
            if (ShallClean)
            {
                if (cementData[2] > 0)
                        ChangeState(ObjectStateEnum.Inactivated, false);
                ShallClean = false;
            }
        }

        /// <summary>
        /// Holds for the cleaning time in cementData[2].
        /// </summary>
        protected override void VehicleSpecificWork()
        {
            Hold(cementData[2]);
        }

        #region Properties

        /// <summary>
        /// Returns the array itself, so callers set cement values in place.
        /// </summary>
        public double[] CementData
        {
            get { return cementData; }
        }

        public BoltTimeDataList BoltData
        {
            get { return boltData; }
            set { boltData = value; }
        }

        /// <summary>
        /// Returns the array itself, so step times are edited in place.
        /// </summary>
        public double[] TimeData
        {
            get { return timeData; }
        }

        public PenetrationRateInfoList PenetrationRates
        {
            get { return penetrationRates; }
            set { penetrationRates = value; }
        }

        public double PossibleWorkDistance
        {
            get { return possibleWorkDistance; }
            set
            {
                // Must be above 0.
                if(value <= 0)
                    throw new Exception("The advanced bolt vehicle cannot have its possible work distance 0 or below!");
                possibleWorkDistance = value;
            }
        }

        public double DrillSlack
        {
            get { return drillSlack; }
            set 
            {
                if (value < 0)
                    throw new Exception("Drill slack cannot be below 0!");
                drillSlack = value; 
            }
        }

        public double WorkSpanLength
        {
            get { return workSpanLength; }
            set
            {
                // Only -1 or values from 0 up pass; -1 turns off the setup limit.
                if (value != -1 && value < 0)
                    throw new Exception("Span length must be -1 or 0 or above!");
                workSpanLength = value;
            }
        }

        public int MaxBoltsInCarousel
        {
            get { return maxBoltsInCarousel; }
            set 
            {
                // At least one bolt, since the refill step fills the carousel to this count.
                if (value <= 0)
                    throw new Exception("Number of bolts in carousel must be above 0!");
                maxBoltsInCarousel = value; 
            }
        }

        public double TimeVariationPercent
        {
            get { return timeVariationPercent; }
            set 
            {
                // Must not be negative; 0 turns off random variation.
                if (value < 0)
                    throw new Exception("Time variatuion must be 0 or above!"); 
                timeVariationPercent = value;
            }
        }

        /// <summary>
        /// The vehicle has no free time of its own.
        /// </summary>
        protected override bool IsVehicleSpecificFreeTime
        {
            get { return false; }
        }

        #endregion
    }
}
