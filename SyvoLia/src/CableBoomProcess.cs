/*
 * Simulates one boom of a cable-bolting vehicle as a simulation process that takes holes from a
 * development location and steps each one through drilling (bit check, alignment, drilling with
 * rod coupling and uncoupling) and cabling (cement hose, pumping, cable feed, cable cut). Each
 * step holds simulated time and then, when the location reports no time left for the current
 * activity, moves on to the next step. Booms share vehicle state: the operator counter, cement
 * stock and refill time, TimeData durations and StopAllBooms/ContinueAllBooms. Halt sets a pause
 * status that Body checks between steps, reporting through the callback and waiting on olPause,
 * which Continue orders. A setup ends when no hole is left, the work check fails or the bolt limit
 * is reached; the boom then waits and reloads the location if the vehicle moved.
 */
using SimBasics;
using SimCore;
using System;

namespace SyvoLia.Baseclasses
{
    public class CableBoomProcess : CProcess
    {
        /// <summary>
        /// Read again after every wait, because the vehicle may have moved the shared work info to
        /// a new location.
        /// </summary>
        public CableBolterWorkInfo WorkInfo;
        /// <summary>
        /// Steps that run without an operator; every other step holds one count on the vehicle's
        /// OperatorCounter while it runs.
        /// </summary>
        private static ProcessType[] AutomaticProcesses = new ProcessType[] {
                ProcessType.Drilling,
                ProcessType.RodCoupling,
                ProcessType.RodUncoupling
        };
        /// <summary>
        /// Step to be timed next on CurrentHole; None means the hole is new and its drill bit must
        /// be checked first.
        /// </summary>
        private ProcessType CurrentProcess = ProcessType.None;
        /// <summary>
        /// Receives the number of holes finished on the current setup whenever the boom pauses or
        /// ends a setup.
        /// </summary>
        private StateDoneOrPausedDelegate DoneOrPausedCallback;
        /// <summary>
        /// The boom waits here while paused or between setups; Continue orders it to run again.
        /// </summary>
        private COrderList olPause = new COrderList();
        /// <summary>
        /// Written by Halt and Continue; any value other than None makes Body pause before the next
        /// step.
        /// </summary>
        private StopEnum pauseStatus;

        /// <summary>
        /// -1 means the boom holds no reserved hole and must search for one.
        /// </summary>
        public Int32 CurrentHole = -1;
        private Int32 BoomNr;
        /// <summary>
        /// Rods coupled beyond the first. At zero DrillSlack is taken off the pass, and each
        /// uncoupling lowers the count until it reaches zero again.
        /// </summary>
        private Int32 Joints;
        /// <summary>
        /// These constants index Vehicle.TimeData; they are not ProcessType values (CutCable is 5
        /// in the enum but CUTCABLE is 6).
        /// </summary>
        private const Int32 BITCHANGE = 0;
        private const Int32 ALIGNDRILL = 1;
        private const Int32 ALIGNBOLT = 2;
        private const Int32 FEEDINCEMENTHOSE = 3;
        private const Int32 CEMENTPUMPING = 4;
        private const Int32 FEEDINCABLE = 5;
        private const Int32 CUTCABLE = 6;
        private const Int32 RODCOUPLING = 7;
        private const Int32 RODUNCOUPLING = 8;
        /// <summary>
        /// These two flags limit the boom to drilling or to cabling steps, both for hole selection
        /// and inside the step switch.
        /// </summary>
        public Boolean CanPerformDrilling = true;
        public Boolean CanPerformCabling = true;

        public CableBoomProcess(CableBolterWorkInfo workInfo, StateDoneOrPausedDelegate callback, Int32 boomNr)
        {
            this.WorkInfo = workInfo;
            this.DoneOrPausedCallback = callback;
            this.BoomNr = boomNr;
        }

        public override void Body()
        {
            // Duration of the step being timed. Zero skips the Hold, and the value is also booked
            // to WorkTimeAtSections when the step completes.
            Double unitTime = -1;
            // Process code handed back by hole selection; a boom that cannot drill switches to it
            // once alignment is done.
            Int32 processNeeded = 0;
            Int32 drillBitToUse;
            // In Drilling this is the length drilled in one rod pass, and it must live until the
            // completion switch, which adds it to the DRM counters and to the hole's done length.
            Double oldLength = 0.0;
            AdvancedCableBoltActivity actv = (AdvancedCableBoltActivity)WorkInfo.WorkLocation.CurrentActivityStatus.TheActivity;
            AdvancedDevelopmentLocation actl = (AdvancedDevelopmentLocation)WorkInfo.WorkLocation;
            Boolean activityResponsibilityInitiatedLocally = false;
            Boolean breakAll = false;
            Boolean performWork;
            Boolean incOperatorDone = false;
            MaterialDrillInfo info = null;
            // Starting at -1 makes the first bit check see a changed bit id, so the first hole
            // begins with a bit change.
            Int32 drillBitToUseLast = -1;
            AdvancedDevelopmentLocation.HoleTypeEnum holeType;

            //What can be done?
            Int32[] exclusionArray = null;
            // The phases hole selection may hand this boom (null: any). A boom that cannot drill
            // takes only cabling steps and one that cannot cable only drilling steps. When both
            // flags are false the drilling list wins, because it is assigned last.
            if (!this.CanPerformDrilling)
            {
                exclusionArray = new Int32[] { (Int32)ProcessType.FeedInCementHose, (Int32)ProcessType.CementPumping,
                    (Int32)ProcessType.FeedInCable, (Int32)ProcessType.CutCable };
            }
            if (!this.CanPerformCabling)
            {
                exclusionArray = new Int32[] { (Int32)ProcessType.None, (Int32)ProcessType.AlingDrill,
                    (Int32)ProcessType.Drilling, (Int32)ProcessType.BitChange, (Int32)ProcessType.RodCoupling, (Int32)ProcessType.RodUncoupling };
            }

            //Get rock profile affection
            Double rockProfileAffection = 1;
            // The Cablebolting affection multiplies the penetration rate. It stays 1 when there is
            // no profile or no matching entry.
            RockProfile rProf = Simulator.Instance.RockProfiles.FindProfile(actl.RockProfileID);
            if (rProf != null)
            {
                for (Int32 i = 0; i < rProf.DrillAffection.Length; i++)
                {
                    if (rProf.DrillAffection[i].ActivityType == ActivityTypeEnum.Cablebolting)
                    { rockProfileAffection = rProf.DrillAffection[i].AffectionValue; break; }
                }
            }

            // One pass per setup: work until the setup ends, then report and wait for the vehicle.
            while (!Terminated)
            {
                // One pass per step. Repeats until no hole is found, HasWorkFunction returns
                // false, or CurrentHolesOnCurrentSetup reaches MaxBoltsUntilRepositioning (-1
                // means no limit).
                do
                {
                    performWork = true;
                    // A pending pause is honoured before any new step starts.
                    if (this.pauseStatus != StopEnum.None)
                    {
                        this.DoneOrPausedCallback(CurrentHolesOnCurrentSetup);
                        olPause.Wait(this);
                    }
                    // Searches only Normal holes, filtered by the exclusion list and MaxPatterns;
                    // -1 means nothing is left, which ends this setup.
                    if (this.CurrentHole == -1)
                    {
                        //Find a hole to process
                        this.CurrentHole = actl.GetNextHoleNumber(AdvancedDevelopmentLocation.HoleTypeEnum.Normal, exclusionArray, WorkInfo.MaxPatterns, out processNeeded, out holeType);
                        if (this.CurrentHole == -1)
                        {
                            breakAll = true;
                        }
                        else
                        {
                            this.CurrentProcess = (ProcessType)processNeeded;
                            // The hole is reserved with the process it needs. It is released again
                            // on abort or when a drill-only boom hands it over for cabling.
                            actl.ReserveHole(this.CurrentHole, (Int32)this.CurrentProcess, 0);
                            // A boom that cannot drill always starts with alignment, which takes
                            // the ALIGNBOLT time; afterwards it jumps to processNeeded.
                            if (!this.CanPerformDrilling && !activityResponsibilityInitiatedLocally)
                            {
                                this.CurrentProcess = ProcessType.AlingDrill;
                            }
                            // incOperatorDone records that this boom holds an operator count, so
                            // each Inc is matched by exactly one Dec.
                            if (Array.IndexOf(AutomaticProcesses, CurrentProcess) < 0)
                            {
                                WorkInfo.Vehicle.OperatorCounter.Inc(this);
                                incOperatorDone = true;
                            }
                            // If the stock cannot cover this hole, it is set to zero so a refill
                            // starts below. Example: a 6 m hole at 2 L/m needs 12 L; with 10 L in
                            // stock the stock becomes 0.
                            if (actv.CementID > 0 && CanPerformCabling)
                            {
                                Double requiredCementLitres = actl.GetHoleLength(CurrentHole) * actv.CementAmountPerMeter;
                                if ((WorkInfo.Vehicle.CurrentCementLitres - requiredCementLitres) < 0)
                                {
                                    WorkInfo.Vehicle.CurrentCementLitres = 0;
                                }
                            }
                        }
                        // Runs even when no hole was found. A refill starts only when none is
                        // pending (negative done time) and the stock is empty. Its amount is
                        // TotalHolesUndone with no bolt limit, otherwise the bolts left on this
                        // setup, e.g. limit 8 with 5 done gives 3.
                        if (WorkInfo.Vehicle.TimeWhenCementIsDone < 0 && WorkInfo.Vehicle.CurrentCementLitres <= 0)
                        {
                            WorkInfo.Vehicle.StartRefillCement(actv, WorkInfo.Vehicle.MaxBoltsUntilRepositioning < 0 ? actv.TotalHolesUndone : WorkInfo.Vehicle.MaxBoltsUntilRepositioning - CurrentHolesOnCurrentSetup);
                        }
                    }
                    // pauseStatus 0 is StopEnum.None; a pause raised during hole search skips the
                    // step.
                    if (!breakAll && this.pauseStatus == 0)
                    {
                        switch (this.CurrentProcess)
                        {
                            // Bit check. A change of bit id or a nonzero CheckStatus for the hole
                            // length forces a bit change timed by TimeData[0]; otherwise the step
                            // costs no time.
                            case ProcessType.None:
                            case ProcessType.BitChange:
                                if (this.CanPerformDrilling)
                                {
                                    oldLength = actl.GetHoleLength(this.CurrentHole);
                                    drillBitToUse = actl.GetDrillbitToUse(AdvancedDevelopmentLocation.HoleTypeEnum.Normal);
                                    info = (MaterialDrillInfo)WorkInfo.Vehicle.GetMaterialInfo(drillBitToUse);
                                    Int32 status = info.CheckStatus(oldLength);
                                    if (drillBitToUseLast != drillBitToUse || status != 0)
                                    {
                                        this.CurrentProcess = ProcessType.BitChange;
                                        unitTime = WorkInfo.Vehicle.TimeData[0];
                                        // When StopAllBooms returns false, the boom reports and
                                        // waits first. If it wakes still paused, performWork is
                                        // cleared so nothing is held, changed or advanced on this
                                        // pass.
                                        if (!WorkInfo.Vehicle.StopAllBooms(this.BoomNr))
                                        {
                                            this.DoneOrPausedCallback(this.CurrentHolesOnCurrentSetup);
                                            this.olPause.Wait(this);
                                            if (this.pauseStatus != StopEnum.None)
                                            {
                                                performWork = false;
                                            }
                                        }
                                        if (performWork)
                                        {
                                            // Status 1 or a bit with no metres drilled means a new
                                            // bit is taken and booked as material; status 2 grinds
                                            // the current bit.
                                            if ((info.CurrentDRM == 0) || (status == 1))
                                            {
                                                actl.AddMaterialUsed(drillBitToUse, 1.0, MaterialInfo.MaterialType.Bit);
                                                info.Change();
                                            }
                                            else if (status == 2)
                                            {
                                                info.Grind();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        unitTime = 0;
                                    }
                                    drillBitToUseLast = drillBitToUse;
                                }
                                else
                                {
                                    // A boom that cannot drill passes the bit check in zero time
                                    // and goes straight on to alignment.
                                    unitTime = 0;
                                }
                                break;
                            case ProcessType.AlingDrill:
                                if (this.CanPerformDrilling)
                                {
                                    unitTime = WorkInfo.Vehicle.TimeData[ALIGNDRILL];
                                }
                                else
                                {
                                    unitTime = WorkInfo.Vehicle.TimeData[ALIGNBOLT];
                                }
                                break;
                            // Pass length is what remains of the hole, capped at the rod length,
                            // less DrillSlack on the first rod, rounded to 0.01. Example: a 10 m
                            // hole, 6 m rods and 0.3 slack give 5.7 m, then 4.3 m after one
                            // coupling.
                            case ProcessType.Drilling:
                                oldLength = actl.GetHoleLength(this.CurrentHole);
                                oldLength -= actl.GetHoleLengthDone(this.CurrentHole);
                                if (oldLength > WorkInfo.Vehicle.MaximumRodLength)
                                {
                                    oldLength = WorkInfo.Vehicle.MaximumRodLength;
                                }
                                if (this.Joints == 0)
                                {
                                    oldLength -= WorkInfo.Vehicle.DrillSlack;
                                }

                                oldLength = Math.Round(oldLength, 2);

                                drillBitToUse = actl.GetDrillbitToUse(AdvancedDevelopmentLocation.HoleTypeEnum.Normal);
                                PenetrationRateInfo pri = WorkInfo.Vehicle.PenetrationRates.FindPenetrationRate(drillBitToUse);
                                // Time is length over the adjusted rate, e.g. 3 m at rate 1.5 with
                                // affection 0.8 gives 3 / 1.2 = 2.5.
                                unitTime = oldLength / (pri.DrillRate * rockProfileAffection);
                                break;
                            case ProcessType.RodCoupling:
                                unitTime = WorkInfo.Vehicle.TimeData[RODCOUPLING];
                                break;
                            case ProcessType.RodUncoupling:
                                // Each coupled rod costs one uncoupling time; the final pass at
                                // zero joints takes no time and only moves the hole on.
                                if (this.Joints > 0)
                                {
                                    unitTime = WorkInfo.Vehicle.TimeData[RODUNCOUPLING];
                                }
                                else
                                {
                                    unitTime = 0;
                                }
                                break;
                            // A drilling boom dropped its operator count after alignment, so it
                            // takes the count back for the manual cabling steps.
                            case ProcessType.FeedInCementHose:
                                if (!incOperatorDone)
                                {
                                    WorkInfo.Vehicle.OperatorCounter.Inc(this);
                                    incOperatorDone = true;
                                }
                                oldLength = actl.GetHoleLength(this.CurrentHole);
                                // Here TimeData is a rate per metre, so the time is length over
                                // rate, e.g. 6 m at 2 gives 3; a zero rate leaves the step at zero
                                // time.
                                unitTime = WorkInfo.Vehicle.TimeData[FEEDINCEMENTHOSE];
                                if (unitTime > 0)
                                {
                                    unitTime = oldLength / unitTime;
                                }
                                break;
                            case ProcessType.CementPumping:
                                oldLength = actl.GetHoleLength(this.CurrentHole);
                                unitTime = WorkInfo.Vehicle.TimeData[CEMENTPUMPING];
                                if (unitTime > 0)
                                {
                                    unitTime = oldLength / unitTime;
                                }
                                // If a refill is pending and not yet done, the boom waits until it
                                // finishes, giving up its operator count for the wait. The refill
                                // is then marked as used up with -1, and the pumping time itself
                                // is held after this.
                                if (WorkInfo.Vehicle.TimeWhenCementIsDone >= 0)
                                {
                                    if (WorkInfo.Vehicle.TimeWhenCementIsDone > Simulator.Instance.CurrentSimulationTime)
                                    {
                                        if (incOperatorDone)
                                        {
                                            WorkInfo.Vehicle.OperatorCounter.Dec(this);
                                        }
                                        Hold(WorkInfo.Vehicle.TimeWhenCementIsDone - Simulator.Instance.CurrentSimulationTime);
                                        if (incOperatorDone)
                                        {
                                            WorkInfo.Vehicle.OperatorCounter.Inc(this);
                                        }
                                    }
                                    WorkInfo.Vehicle.TimeWhenCementIsDone = -1;
                                }
                                break;
                            case ProcessType.FeedInCable:
                                oldLength = actl.GetHoleLength(this.CurrentHole);
                                unitTime = WorkInfo.Vehicle.TimeData[FEEDINCABLE];
                                if (unitTime > 0)
                                {
                                    unitTime = oldLength / unitTime;
                                }
                                break;
                            case ProcessType.CutCable:
                                unitTime = WorkInfo.Vehicle.TimeData[CUTCABLE];
                                break;
                        };

                        // Variation draws uniformly within a fraction either side of the time,
                        // e.g. 10 with 0.1 gives between 9 and 11.
                        if (unitTime != 0)
                        {
                            if (performWork)
                            {
                                if (WorkInfo.Vehicle.TimeVariationPercent != 0.0)
                                {
                                    unitTime = MineVehicle.Distribution.Uniform(unitTime * (1.0 - WorkInfo.Vehicle.TimeVariationPercent), unitTime * (1.0 + WorkInfo.Vehicle.TimeVariationPercent));
                                }
                                Hold(unitTime);
                            }
                        }
                        // The step only advances when the location reports no time left for the
                        // current activity; otherwise the same step is timed again on the next
                        // pass.
                        if (actl.ActivityCycleStatus.TimeLeft4CurrentActivity == 0.0)
                        {
                            if (performWork)
                            {
                                switch (this.CurrentProcess)
                                {
                                    case ProcessType.None:
                                        this.CurrentProcess = ProcessType.AlingDrill;
                                        break;
                                    case ProcessType.BitChange:
                                        // The other booms were stopped for the bit change and are
                                        // let go again here.
                                        WorkInfo.Vehicle.ContinueAllBooms(this.BoomNr);
                                        this.CurrentProcess = ProcessType.AlingDrill;
                                        break;
                                    case ProcessType.AlingDrill:
                                        // Drilling runs without an operator, so the count is
                                        // dropped. A cabling-only boom goes on to the process that
                                        // hole selection asked for.
                                        if (this.CanPerformDrilling)
                                        {
                                            this.CurrentProcess = ProcessType.Drilling;
                                            WorkInfo.Vehicle.OperatorCounter.Dec(this);
                                            incOperatorDone = false;
                                        }
                                        else
                                        {
                                            this.CurrentProcess = (ProcessType)processNeeded;
                                        }
                                        WorkInfo.Vehicle.WorkTimeAtSections.AddTime(actl.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.Positioning, unitTime);
                                        break;
                                    case ProcessType.RodCoupling:
                                        this.Joints++;
                                        this.CurrentProcess = ProcessType.Drilling;
                                        WorkInfo.Vehicle.WorkTimeAtSections.AddTime(actl.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.RodHandling, unitTime);
                                        break;
                                    case ProcessType.Drilling:
                                        // Adding to the bit's DRM feeds its CheckStatus at the
                                        // next bit check; the hole's done length decides whether
                                        // another rod is needed.
                                        actl.CurrentDRM += oldLength;
                                        info.CurrentDRM += oldLength;
                                        Double fullLength = actl.GetHoleLength(this.CurrentHole);
                                        Double dLength = actl.GetHoleLengthDone(CurrentHole);
                                        actl.SetHoleLengthDone(CurrentHole, dLength + oldLength);
                                        if ((dLength + oldLength) >= fullLength)
                                        {
                                            this.CurrentProcess = ProcessType.RodUncoupling;
                                        }
                                        else
                                        {
                                            this.CurrentProcess = ProcessType.RodCoupling;
                                        }
                                        WorkInfo.Vehicle.WorkTimeAtSections.AddTime(actl.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.Drilling, unitTime);
                                        break;
                                    case ProcessType.RodUncoupling:
                                        if (this.Joints == 0)
                                        {
                                            // A drill-only boom marks the hole as waiting for the
                                            // cement hose, releases it, counts it on this setup
                                            // and lets the other booms go on.
                                            if (this.CanPerformCabling)
                                            {
                                                this.CurrentProcess = ProcessType.FeedInCementHose;
                                            }
                                            else
                                            {
                                                actl.UpdateHole(CurrentHole, (Int32)ProcessType.FeedInCementHose, -1);
                                                actl.ReleaseHole(this.CurrentHole);
                                                this.CurrentHole = -1;
                                                CurrentHolesOnCurrentSetup++;
                                                this.CurrentProcess = ProcessType.None;
                                                WorkInfo.Vehicle.ContinueAllBooms(BoomNr);

                                            }
                                        }
                                        else
                                        {
                                            this.Joints--;
                                        }
                                        WorkInfo.Vehicle.WorkTimeAtSections.AddTime(actl.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.RodHandling, unitTime);
                                        break;
                                    case ProcessType.FeedInCementHose:
                                        this.CurrentProcess = ProcessType.CementPumping;
                                        WorkInfo.Vehicle.WorkTimeAtSections.AddTime(actl.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.BoltInstall, unitTime);
                                        break;
                                    case ProcessType.CementPumping:
                                        this.CurrentProcess = ProcessType.FeedInCable;
                                        WorkInfo.Vehicle.WorkTimeAtSections.AddTime(actl.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.BoltInstall, unitTime);
                                        //update matlist here if applicable and reduce current cement when done
                                        if (actv.CementID > 0)
                                        {
                                            // Stock falls by the full litres needed. The material
                                            // booked is litres / (1 + WaterCement), e.g. 12 L with
                                            // WaterCement 0.5 books 8.
                                            Double requiredCementLitres = actl.GetHoleLength(this.CurrentHole) * actv.CementAmountPerMeter;
                                            WorkInfo.Vehicle.CurrentCementLitres -= requiredCementLitres;

                                            MaterialCementInfo mci = (MaterialCementInfo)Simulator.Instance.MaterialList.FindMaterial(actv.CementID);
                                            if (mci != null)
                                            {
                                                requiredCementLitres = requiredCementLitres / (1.0 + mci.WaterCement);
                                                actl.AddMaterialUsed(actv.CementID, requiredCementLitres, MaterialInfo.MaterialType.Cement);
                                            }
                                        }
                                        break;
                                    case ProcessType.FeedInCable:
                                        CurrentProcess = ProcessType.CutCable;
                                        WorkInfo.Vehicle.WorkTimeAtSections.AddTime(actl.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.BoltInstall, unitTime);
                                        break;
                                    case ProcessType.CutCable:
                                        // The bolt is done: the operator count is given back, the
                                        // hole is marked done and the boom searches for a new hole
                                        // on the next pass.
                                        WorkInfo.Vehicle.OperatorCounter.Dec(this);
                                        incOperatorDone = false;
                                        actl.HoleDone(CurrentHole);
                                        this.CurrentProcess = ProcessType.None;
                                        this.CurrentHole = -1;
                                        this.CurrentHolesOnCurrentSetup++;
                                        WorkInfo.Vehicle.WorkTimeAtSections.AddTime(actl.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.BoltInstall, unitTime);
                                        break;
                                };
                            }
                        }
                        // The hole's next process is stored at the location after every step, so
                        // the work can resume from there.
                        if (this.CurrentHole >= 0)
                        {
                            actl.UpdateHole(CurrentHole, (Int32)CurrentProcess, -1);
                        }
                    }
                    //Done by this agent (activity)
                } while (!breakAll && WorkInfo.HasWorkFunction()
                    && (WorkInfo.Vehicle.MaxBoltsUntilRepositioning == -1 || this.CurrentHolesOnCurrentSetup < WorkInfo.Vehicle.MaxBoltsUntilRepositioning));

                // A waiting boom gives up its operator count; it is taken back below if the boom
                // resumes a manual step.
                if (incOperatorDone)
                {
                    WorkInfo.Vehicle.OperatorCounter.Dec(this);
                    incOperatorDone = false;
                }

                // Only an abort gives up the reserved hole; after a plain pause the boom keeps the
                // hole and resumes it.
                if (this.CurrentHole >= 0 && this.pauseStatus == StopEnum.Abort)
                {
                    actl.ReleaseHole(this.CurrentHole);
                    this.CurrentHole = -1;
                }
                this.DoneOrPausedCallback(this.CurrentHolesOnCurrentSetup);
                olPause.Wait(this);
                // The vehicle moved to a new location, so its activity and the drilling affection
                // are reloaded. If the new location has no matching profile entry, the old
                // affection is kept.
                if (actl.ID != WorkInfo.WorkLocation.ID)
                { //VI ÄR PÅ NY HÅLA
                    actv = (AdvancedCableBoltActivity)WorkInfo.WorkLocation.CurrentActivityStatus.TheActivity;
                    actl = (AdvancedDevelopmentLocation)WorkInfo.WorkLocation;
                    //Get rock profile affection
                    rProf = Simulator.Instance.RockProfiles.FindProfile(actl.RockProfileID);
                    if (rProf != null)
                    {
                        for (Int32 i = 0; i < rProf.DrillAffection.Length; i++)
                        {
                            if(rProf.DrillAffection[i].ActivityType == ActivityTypeEnum.Cablebolting)
                            { rockProfileAffection = rProf.DrillAffection[i].AffectionValue; break; }
                        }
                    }

                }
                // When resuming mid-hole on a manual step, the boom waits again if it is still
                // paused, then takes back the operator count it dropped before waiting.
                if (this.CurrentHole >= 0 && Array.IndexOf(AutomaticProcesses, this.CurrentProcess) < 0)
                {
                    if (this.pauseStatus != StopEnum.None)
                    {
                        this.DoneOrPausedCallback(this.CurrentHolesOnCurrentSetup);
                        olPause.Wait(this);
                    }
                    WorkInfo.Vehicle.OperatorCounter.Inc(this);
                    incOperatorDone = true;
                }
                // Lets the next setup search for holes again.
                breakAll = false;
            }
            // Reached only after the process has been terminated.
            Cancel();
        }

        /// <summary>
        /// Only records the reason; Body acts on it at its next check, so a Hold already running
        /// finishes first.
        /// </summary>
        public void Halt(StopEnum stopReason)
        {
            pauseStatus = stopReason;
        }

        /// <summary>
        /// Orders the waiting boom and then sets the mode; a mode other than None makes the boom
        /// pause again at its next check.
        /// </summary>
        public void Continue(StopEnum stopMode)
        {
            olPause.Order();
            this.pauseStatus = stopMode;
        }

        /// <summary>
        /// Values are cast to Int32 for exclusion lists, ReserveHole and UpdateHole, and cast back
        /// from GetNextHoleNumber, so renumbering changes what is stored on holes.
        /// </summary>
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
            RodCoupling,
            RodUncoupling    //automatisk
        };

        /// <summary>
        /// Receives the count of holes finished on the current setup.
        /// </summary>
        public delegate void StateDoneOrPausedDelegate(Int32 currentHolesOnCurrentSetup);

        public enum StopEnum
        {
            None,
            BitChange,
            Pause,
            Abort
        }

        public StopEnum PauseStatus
        {
            get { return this.pauseStatus; }
        }

        /// <summary>
        /// Raised once for each hole finished or handed over, and checked against
        /// MaxBoltsUntilRepositioning; Body never resets it.
        /// </summary>
        internal Int32 CurrentHolesOnCurrentSetup;

    }
}
