/*
 * Simulates a long-hole drilling vehicle working one development location, hole by hole, as a
 * chain of timed steps: bit check or change, align, collar, drill in rod-length segments with rod
 * coupling, uncouple the rods, set casing, then book the produced tonnage. Work first works out
 * how many holes this setup may drill from the vehicle's work span and the activity's drillsite
 * length. It then loops: claim and reserve a hole, hold simulated time for the current step, and
 * advance the step only once the location's cycle status shows no time left. The hole, step, joint
 * count and mounted bit live in fields, so they carry over between Work calls. Afterwards it
 * either releases the location for a full move or repositions within it, and reports ActivityDone.
 * GetMaterialInfo caches bit wear per material ID, and the WorkLocation setter clears drillsite
 * progress when the location changes.
 */
using SimCore;
using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class AdvancedLongHoleVehicleProcess: MineVehicleProcess
    {
        /// <summary>
        /// Indexes into TheVeh.TimeData for the fixed step durations; these numbers are separate
        /// from the ProcessType values.
        /// </summary>
        private const int BITCHANGE = 0, ALIGNDRILL = 1, COLLARING = 2, SETCASING = 3, RODCOUPLING = 4, RODUNCOUPLING = 5;
        /// <summary>
        /// The step the current hole is in. The int from GetNextHoleNumber is cast straight to this
        /// enum, and the value is passed back to the location as an int, so member order matters.
        /// </summary>
        private enum ProcessType { None, AlingDrill, Collaring, SetCasing, Drilling, BitChange, RodCoupling, RodUncoupling }
        private ProcessType CurrentProcess;
        /// <summary>
        /// Wear status per bit material, filled lazily by GetMaterialInfo; null until first use and
        /// after Reset.
        /// </summary>
        private List<MaterialStatus> CurrentMaterials;
        /// <summary>
        /// -1 means no hole is claimed; only then does the loop ask the location for a new hole.
        /// </summary>
        private int CurrentHole = -1; //Skal initaliseres til -1, så der kan bruges i WorkSites.
        /// <summary>
        /// Rods coupled beyond the first. DrillSlack is subtracted only while this is zero, and
        /// uncoupling counts it back down before casing.
        /// </summary>
        private int Joints = 0;
        /// <summary>
        /// Bit currently mounted; starting at -1 makes the first check request a change unless the
        /// location also returns -1.
        /// </summary>
        private int CurrentDrillBitID = -1;
        /// <summary>
        /// Length of the current drilling segment; during a bit check it holds the full hole length
        /// passed to CheckStatus.
        /// </summary>
        private double CurrentDrillLength = 0;
        /// <summary>
        /// Section production accumulated at the current drillsite; it shortens the span in Work
        /// and is zeroed on release or on a location change.
        /// </summary>
        private double CurrentDrillsiteLength = 0;
        /// <summary>
        /// Holes finished since the last setup, compared against MaxHolesUntilRepositioning.
        /// </summary>
        private int CurrentHolesOnCurrentSetup = 0;
        /// <summary>
        /// -1 means no hole limit, which is used when WorkSpanLength is -1.
        /// </summary>
        private int MaxHolesUntilRepositioning = -1;

        /// <summary>
        /// Sets the vehicle's workshop repair chance to zero.
        /// </summary>
        public AdvancedLongHoleVehicleProcess(bool CreateSimThread, MineVehicle veh)
            : base(CreateSimThread, veh)
        {
            this.TheVehicle.ChansToRepairInWorkShop = 0;
        }

        /// <summary>
        /// Runs one work visit: sizes the setup, drills holes step by step until work, holes or the
        /// setup limit run out, then decides between moving and repositioning.
        /// </summary>
        protected override void Work()
        {
            AdvancedDevelopmentLocation loc = ((AdvancedDevelopmentLocation)WorkLocation.Loc);
            AdvancedDevelopmentSection Section = ((AdvancedDevelopmentSection)loc.ThisSection);
            AdvancedLongHoleActivity Activity = (AdvancedLongHoleActivity)loc.CurrentActivityStatus.TheActivity;
            AdvancedLongHoleVehicle TheVeh = (AdvancedLongHoleVehicle)TheVehicle;
            // Example: span 10, LengthPerDrillsite 8, already done 3 gives LengthToDrill 8 here,
            // then 8 - 3 = 5 below. With LengthPerDrillsite 0 the cap is skipped but the
            // subtraction still applies: 10 - 3 = 7.
            double LengthToDrill = TheVeh.WorkSpanLength;
            if ((TheVeh.WorkSpanLength > Activity.LengthPerDrillsite) && (Activity.LengthPerDrillsite > 0))
            {
                LengthToDrill = Activity.LengthPerDrillsite;
            }
            if ((TheVeh.WorkSpanLength > 0) && ((CurrentDrillsiteLength + TheVeh.WorkSpanLength) > Activity.LengthPerDrillsite))
            {
                LengthToDrill -= CurrentDrillsiteLength;
            }
            // One pattern per burden plus the current face, e.g. 5 / 1.5 = 3.33, truncated to 3,
            // plus 1 = 4, then capped at the patterns left.
            int PatternsHere = (int)(LengthToDrill / Activity.Burden) + 1;
            if (PatternsHere > Activity.NumberOfPatterns) //Der bores ikke på antal huller, men perimeter.
            {
                PatternsHere = Activity.NumberOfPatterns;
            }

            WorkPhase = WorkPhaseEnum.AtWorkLoc;
            // The activity is begun before preparation so that PerformPreparation can use the
            // location's cycle status.
            WorkLocation.Loc.BeginActivity(true, ID, false, null);
            // The hole limit is recomputed only when preparation did not fail fatally; otherwise
            // the previous limit is kept.
            if (this.PerformPreparation(WorkLocation.Loc.ActivityCycleStatus) != Location.StatusTypeEnum.FatalError)
            {                                
                if (TheVeh.WorkSpanLength == -1)
                {
                    MaxHolesUntilRepositioning = -1;
                }
                else
                {
                  
                    // Example: 4 patterns of 10 holes with 3 left in the current pattern gives 40
                    // - (10 - 3) = 33. A value of 0 left is treated as a full pattern (40). The
                    // limit is never below the holes left, so the current pattern can always
                    // finish.
                    MaxHolesUntilRepositioning = (PatternsHere * Activity.HolesInCurrentPattern);
                    int HolesLeftColumn = Activity.HolesLeftInCurrentPattern;
                    if (HolesLeftColumn == 0)
                        HolesLeftColumn = Activity.HolesInCurrentPattern;
                    MaxHolesUntilRepositioning -= (Activity.HolesInCurrentPattern - HolesLeftColumn);
                    if (MaxHolesUntilRepositioning < HolesLeftColumn)
                        MaxHolesUntilRepositioning = HolesLeftColumn;
                    CurrentHolesOnCurrentSetup = 0;
                }

            }
            // Snapshot of section production; the difference after the loop is added to
            // CurrentDrillsiteLength.
            double MetersToProduce = Section.ProductionLengthDone;
            // Drilling starts only once preparation has no time left.
            if (HasStillWork() && (PreparationTimeLeft == 0))
            {
                double StartTime = Simulator.Instance.CurrentSimulationTime;
                double Duration = -1;
                double FactorFragmentation = 1;
                // Linear search for the long-hole drilling factor. It multiplies the drill rate,
                // so a value above 1 shortens drilling; without a match or rock data it stays 1.
                if (loc.RockProperty != null)
                {
                    int i = 0;
                    while ((i < loc.RockProperty.DrillAffection.Count) && (loc.RockProperty.DrillAffection[i].ActivityType != ActivityTypeEnum.DrillingLongHole))
                        i++;
                    if (i < loc.RockProperty.DrillAffection.Count)
                        FactorFragmentation = loc.RockProperty.DrillAffection[i].AffectionValue;
                }
                // Lets the location call back into this process when the activity is done.
                loc.CurrentActivityStatus.ActivityDoneCallback = new ActivityStatus.ActivityDoneDelegate(this.CurrentActivityDone);

                bool NoMoreWork = false;
                int NextProcessType = 0;
                MaterialDrillStatus CurrentMaterial = null;

                do
                {
                    // Claims a new hole only when none is in progress; the location also returns
                    // the step to start in, and reserving the hole keeps other vehicles off it.
                    if (CurrentHole == -1)
                    {
                        AdvancedDevelopmentLocation.HoleTypeEnum holeType;
                        CurrentHole = loc.GetNextHoleNumber(AdvancedDevelopmentLocation.HoleTypeEnum.Normal, null, PatternsHere, out NextProcessType, out holeType);
                        if (CurrentHole == -1)
                            NoMoreWork = true;
                        else
                        {
                            this.CurrentProcess = (ProcessType)NextProcessType;
                            loc.ReserveHole(CurrentHole, (int)this.CurrentProcess, 0.0);
                        }
                    }
                    if (!NoMoreWork)
                    {
                        switch (this.CurrentProcess)
                        {
                            // Every new hole (step None) passes through the bit check. CheckStatus
                            // returns 0 when the bit can be used. A different bit or a nonzero
                            // result costs the bit change time; a fresh bit is booked and changed
                            // when the current one has no meters yet or the result is 1, it is
                            // ground when the result is 2, and otherwise only time is spent.
                            case ProcessType.None:                                
                            case ProcessType.BitChange:
                                this.CurrentDrillLength = loc.GetHoleLength(this.CurrentHole);
                                int DrillBit = loc.GetDrillbitToUse(AdvancedDevelopmentLocation.HoleTypeEnum.Normal);
                                CurrentMaterial = (MaterialDrillStatus)this.GetMaterialInfo(DrillBit);
                                int ChangeResult = CurrentMaterial.CheckStatus(this.CurrentDrillLength);
                                if ((CurrentDrillBitID != DrillBit) || (ChangeResult != 0))
                                {
                                    this.CurrentProcess = AdvancedLongHoleVehicleProcess.ProcessType.BitChange;
                                    Duration = (double)(TheVeh.TimeData[AdvancedLongHoleVehicleProcess.BITCHANGE]);
                                    if ((CurrentMaterial.CurrentDRM == 0) || (ChangeResult == 1))
                                    {
                                        loc.AddMaterialUsed(DrillBit, 1.0, MaterialInfo.MaterialType.DrillBits);
                                        CurrentMaterial.Change();
                                    }
                                    else if (ChangeResult == 2)
                                    {
                                        CurrentMaterial.Grind();
                                    }
                                }
                                else
                                    Duration = 0;
                                CurrentDrillBitID = DrillBit;
                                break;
                            case ProcessType.AlingDrill:
                                Duration = (double)(TheVeh.TimeData[AdvancedLongHoleVehicleProcess.ALIGNDRILL]);
                                break;
                            case ProcessType.Collaring:
                                Duration = (double)(TheVeh.TimeData[AdvancedLongHoleVehicleProcess.COLLARING]);
                                break;
                            // A drilling segment is the remaining hole length, less DrillSlack on
                            // the first rod only, capped at the rod length and rounded to two
                            // decimals. Example: hole 12, slack 0.5, rod 5 gives 11.5 capped to 5,
                            // then 7 capped to 5, then 2.
                            case ProcessType.Drilling:
                                /*Jeg skal ikke være nødt til at drille hele 5m af gangen. Hvorfor? 
                                  Fordi sprænghullerne reserveres, så en anden vogn IKKE begynder at arbejde
                                  i det hul som jeg er igang med. Derfor er det lige meget hvor langt eller kort
                                  jeg vil borre af gangen. :-)*/
                                this.CurrentDrillLength = loc.GetHoleLength(this.CurrentHole);
                                this.CurrentDrillLength -= loc.GetHoleLengthDone(this.CurrentHole);
                                if (this.Joints == 0)
                                    this.CurrentDrillLength -= TheVeh.DrillSlack;
                                if (this.CurrentDrillLength > TheVeh.MaximumRodLength)
                                {
                                    this.CurrentDrillLength = TheVeh.MaximumRodLength;
                                }
                                this.CurrentDrillLength = Math.Round(this.CurrentDrillLength, 2);
                                DrillBit = loc.GetDrillbitToUse(AdvancedDevelopmentLocation.HoleTypeEnum.Normal);
                                PenetrationRateInfo ri = TheVeh.PenetrationRates.FindPenetrationRate(DrillBit);
                                // Time is length divided by the bit's penetration rate scaled by
                                // the rock factor.
                                Duration = this.CurrentDrillLength / (ri.DrillRate * FactorFragmentation);
                                break;
                            case ProcessType.RodCoupling:
                                Duration = (double)(TheVeh.TimeData[AdvancedLongHoleVehicleProcess.RODCOUPLING]);                                
                                break;
                            case ProcessType.RodUncoupling:
                                // Uncoupling costs time only while joints remain; the final pass
                                // at zero joints takes no time and leads to casing.
                                if (this.Joints > 0)
                                {
                                    Duration = (double)(TheVeh.TimeData[AdvancedLongHoleVehicleProcess.RODUNCOUPLING]);
                                }
                                else
                                    Duration = 0;
                                break;
                            case ProcessType.SetCasing:
                                Duration = (double)(TheVeh.TimeData[AdvancedLongHoleVehicleProcess.SETCASING]);                                
                                break;
                        }

                        //Skriv aktiviteten her. 
                        if (Duration != 0)
                        {
                            if (TheVeh.TimeVariationPercent != 0)
                            {
                                Duration = Distribution.Uniform(Duration * (1 - TheVeh.TimeVariationPercent), Duration * (1 + TheVeh.TimeVariationPercent));
                            }
                            base.Hold(Duration);
                        }

                        // The step advances only when the location reports no time left for it;
                        // otherwise the same step is timed again on the next pass.
                        if (WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity == 0)
                        {
                            //Den aktuelle aktivitet er overstået.
                            switch (this.CurrentProcess)
                            {
                                // Order per hole: bit check, AlingDrill, Collaring, Drilling, then
                                // RodCoupling and back to Drilling until the hole is deep enough,
                                // then RodUncoupling down to zero joints, SetCasing, and None for
                                // the next hole.
                                case ProcessType.None:                                
                                case ProcessType.BitChange:
                                    this.CurrentProcess = ProcessType.AlingDrill;
                                    break;
                                case ProcessType.AlingDrill:
                                    this.CurrentProcess = ProcessType.Collaring;
                                    CurrentWorkTimeAtSections.AddTime(Section.ID, Section.Area, WorkAtSectionInfo.WorkTypeEnum.SpecialWork, Duration);
                                    break;
                                case ProcessType.Collaring:
                                    this.CurrentProcess = ProcessType.Drilling;
                                    break;                                
                                case ProcessType.RodCoupling:
                                    this.Joints++;
                                    this.CurrentProcess = ProcessType.Drilling;
                                    CurrentWorkTimeAtSections.AddTime(loc.ThisSection.ID, loc.ThisSection.Area, WorkAtSectionInfo.WorkTypeEnum.Transport, Duration);
                                    break;
                                // Each uncoupling pass removes one joint; only the pass that finds
                                // zero joints moves on to SetCasing.
                                case ProcessType.RodUncoupling:
                                    if (Joints == 0)
                                    {
                                        CurrentProcess = ProcessType.SetCasing;
                                    }
                                    else
                                        this.Joints--;
                                    CurrentWorkTimeAtSections.AddTime(loc.ThisSection.ID, loc.ThisSection.Area, WorkAtSectionInfo.WorkTypeEnum.Transport, Duration);
                                    break;
                                // Drilled meters go to both the location and the bit's wear.
                                // CurrentMaterial is null when this call resumed a hole already
                                // past the bit check, so it is fetched here.
                                case ProcessType.Drilling:
                                    loc.CurrentDRM += this.CurrentDrillLength;
                                    if (CurrentMaterial == null)
                                        CurrentMaterial = (MaterialDrillStatus)GetMaterialInfo(CurrentDrillBitID);
                                    CurrentMaterial.CurrentDRM += CurrentDrillLength;
                                    double HoleLength = loc.GetHoleLength(CurrentHole);
                                    double HoleLengthDone = loc.GetHoleLengthDone(CurrentHole);
                                    loc.SetHoleLengthDone(CurrentHole, HoleLengthDone + CurrentDrillLength);
                                    // The hole is finished once the drilled total reaches its
                                    // length; otherwise another rod is coupled.
                                    if (HoleLengthDone + CurrentDrillLength >= HoleLength)
                                    {
                                        this.CurrentProcess = ProcessType.RodUncoupling;
                                    }
                                    else
                                    {
                                        this.CurrentProcess = ProcessType.RodCoupling;
                                    }
                                    CurrentWorkTimeAtSections.AddTime(Section.ID, Section.Area, WorkAtSectionInfo.WorkTypeEnum.ProductionPerforming, Duration);
                                    break;
                                // Completing the hole books tonnage: pattern area times burden,
                                // times density and (1 + overburden) when rock data exists,
                                // otherwise times 2000. Example: 20 × 1.5 = 30, × 2.7 × 1.1 =
                                // 89.1, truncated to 89.
                                case ProcessType.SetCasing:                                    
                                    loc.HoleDone(this.CurrentHole);
                                    double Volume = loc.GetDrillPattern().Area * ((AdvancedLongHoleActivity)loc.CurrentActivityStatus.TheActivity).Burden;
                                    RockTypeEnum Rocktype = RockTypeEnum.Undefined;
                                    if (loc.RockProperty != null)
                                    {
                                        Volume *= loc.RockProperty.Density;
                                        Volume *= (1 + loc.RockProperty.OverBurden);
                                        Rocktype = loc.RockProperty.Rocktype;
                                    }
                                    else
                                        Volume *= 2000;
                                    loc.AddProducedAmount((long)Volume, Rocktype);
                                    this.CurrentProcess = ProcessType.None;
                                    // Clearing the hole makes the next pass claim a new one and
                                    // counts it towards the setup limit.
                                    CurrentHole = -1; //Skal initaliseres til -1
                                    CurrentHolesOnCurrentSetup++;
                                    break;
                            }
                        }
                        // Publishes the hole's new step to the location while a hole is in
                        // progress. The loop below ends when no hole is returned, work runs out,
                        // or the setup limit is reached.
                        if (CurrentHole >= 0)
                        {
                            loc.UpdateHole(this.CurrentHole, (int)this.CurrentProcess, 0.0);
                        }
                    }
                    
                } while (!NoMoreWork && HasStillWork() && ((MaxHolesUntilRepositioning == -1) || (CurrentHolesOnCurrentSetup < MaxHolesUntilRepositioning)));
                // With no hole in progress, the location is released unless the loop stopped
                // exactly at the setup limit with holes still left, in which case the vehicle only
                // repositions.
                if ((!ReleaseLocationLock) && (CurrentHole == -1))
                {
                    if (!((MaxHolesUntilRepositioning > 0) && (CurrentHolesOnCurrentSetup == MaxHolesUntilRepositioning) &&
                        (Activity.TotalHolesLeft > 0)))
                    {
                        ReleaseLocationLock = true;
                    }
                    CurrentHolesOnCurrentSetup = 0;
                }
                // The whole loop's elapsed time counts as electrical time and is booked as
                // WaitForProceeding; drillsite progress grows by the section production made
                // during it.
                Duration = Simulator.Instance.CurrentSimulationTime - StartTime;
                this.TheVehicle.ElectricalTime += Duration;
                CurrentWorkTimeAtSections.AddTime(Section.ID, Section.Area, WorkAtSectionInfo.WorkTypeEnum.WaitForProceeding, Duration);
                CurrentDrillsiteLength += Section.ProductionLengthDone - MetersToProduce;
            }
            // Release path: drillsite progress restarts, the full move between activity locations
            // is timed, and hole numbering is refreshed.
            if (ReleaseLocationLock)
            {
                CurrentDrillsiteLength = 0;
                //We finally moving the machine. To other activity location.
                this.Hold(GetMobilizationTime(MobilizeEnum.BetweenActivityLocations, WorkLocation.Loc.CurrentActivityStatus));
                int NumberOfPatterns = Activity.NumberOfPatterns;
                Activity.UpdateHoleNumbers();
                if (CurrentHole >= 0)
                {
                    // After renumbering, an unfinished hole number is reduced modulo the holes per
                    // pattern so it stays a valid index.
                    CurrentHole %= Activity.DrillPattern.Holes;
                }
                CurrentHolesOnCurrentSetup = 0;
                // Patterns completed are counted as the drop in NumberOfPatterns across
                // UpdateHoleNumbers.
                Section.StatisticTotalPatternsDone += NumberOfPatterns - Activity.NumberOfPatterns;
            }
            else
            {
                int NumberOfPatterns = Activity.NumberOfPatterns;
                Activity.UpdateHoleNumbers();
                Section.StatisticTotalPatternsDone += NumberOfPatterns - Activity.NumberOfPatterns;
                if (CurrentHole >= 0)
                {
                    CurrentHole %= Activity.DrillPattern.Holes;
                }
                // When the setup limit was hit with holes left, the vehicle repositions within the
                // location at a quarter of the full move time, and the next mobilization is marked
                // as within the same location.
                if ((MaxHolesUntilRepositioning > 0) && (CurrentHolesOnCurrentSetup == MaxHolesUntilRepositioning) &&
                        (Activity.TotalHolesLeft > 0))
                {
                    this.Hold(GetMobilizationTime(MobilizeEnum.BetweenActivityLocations, WorkLocation.Loc.CurrentActivityStatus) * 0.25);
                    NextMobilizeEvent = MobilizeEnum.BetweenActivitiesInSameActivityLocation;
                }
            }

            // Hands the location back, passing whether it is released.
            WorkLocation.Loc.ActivityDone(this, true, ID, LastActivityDone, ReleaseLocationLock); //Afslutter crewets arbejde. Nu skulle maskinen gerne forlade stedet.

            // The flag applies to one visit only, so it is cleared for the next Work call.
            ReleaseLocationLock = false; //Nulstiller igen til normal
        }

        /// <summary>
        /// Delegates to the base check without changing its result.
        /// </summary>
        public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            double RetVal = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);
            return RetVal;
        }

        /// <summary>
        /// Clears the per-hole state and bit cache; the drillsite length is zeroed after base.Reset
        /// runs.
        /// </summary>
        public override void Reset()
        {
            this.CurrentProcess = ProcessType.None;
            this.CurrentMaterials = null;
            this.CurrentDrillBitID = -1;
            this.CurrentHole = -1;
            this.Joints = 0;
            base.Reset();
            this.CurrentDrillsiteLength = 0; 
        }

        /// <summary>
        /// Returns the cached wear status for a material ID, creating it from the simulator's
        /// material list on first request. When the search ends without a match, i equals the old
        /// count, so the new entry is returned by index.
        /// </summary>
        private MaterialStatus GetMaterialInfo(int materialID)
        {
            if (this.CurrentMaterials == null)
            {
                CurrentMaterials = new List<MaterialStatus>();
                MaterialInfo MatInfo = Simulator.Instance.MaterialList.FindMaterial(materialID);
                MaterialStatus ret = MaterialStatus.CreateStatusFromMaterial(MatInfo);
                this.CurrentMaterials.Add(ret);
                return ret;
            }
            else
            {
                int i = 0;
                while (i < this.CurrentMaterials.Count)
                {
                    if (CurrentMaterials[i].TheMaterial.ID == materialID)
                        return CurrentMaterials[i];
                    i++;
                }
                if (i >= this.CurrentMaterials.Count)
                {
                    MaterialInfo MatInfo = Simulator.Instance.MaterialList.FindMaterial(materialID);
                    MaterialStatus NewMaterial = MaterialStatus.CreateStatusFromMaterial(MatInfo);
                    this.CurrentMaterials.Add(NewMaterial);
                }                
                return CurrentMaterials[i];
            }
        }

        /// <summary>
        /// Assigning a different location zeroes drillsite progress before the base property is
        /// updated; the comparison uses the current getter, so reassigning the same location keeps
        /// it.
        /// </summary>
        public override WorkLocationInfo WorkLocation
        {
            get
            {
                return base.WorkLocation;
            }
            set
            {
                if (value != WorkLocation)
                {
                    this.CurrentDrillsiteLength = 0;
                }
                base.WorkLocation = value;
                
            }
        }

    }
}
