/*
 * Simulates one boom of a drill rig as a simulation process that drills holes at its work location
 * one step at a time. Body reserves a hole from the location, then works through the steps bit
 * change, alignment, drilling, rod handling and retraction, holding simulated time for each step
 * and reporting progress back to the location. Halt and Continue share pauseStatus and the olPause
 * queue with Body: Halt records a stop reason, and Body reports through the callback and waits on
 * olPause until Continue releases it. When no holes are left, Body reports and waits, then reloads
 * its location and rock affection if the rig has moved.
 */
using System;
using SimCore;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This class simulates the work of one boom of a drill rig.
    /// </summary>
    public class DrillrigBoomProcess : CProcess
    {
        /// <summary>
        /// Indexes into WorkInfo.Vehicle.TimeData; these are not the ProcessType values (BitChange
        /// is 3 there but 0 here).
        /// </summary>
        private const int BITCHANGE = 0;
        private const int ALIGNDRILL = 1;
        private const int RODHANDLING = 2;
        private const int RETRACTDRILL = 3;

        /// <summary>
        /// Information about the work of the drill rig.
        /// </summary>
        public DrillrigWorkInfo WorkInfo;

        /// <summary>
        /// Step reached in the current hole; it is kept across passes and pauses, so a resumed boom
        /// carries on at the same step.
        /// </summary>
        private ProcessType CurrentProcess;
        private StateDoneOrPausedDelegate DoneOrPausedCallback;
        /// <summary>
        /// Set only by Halt and Continue; Body reads it at each pass, and Abort also makes Body
        /// give its hole back.
        /// </summary>
        private StopEnum pauseStatus;
        private int BoomNr;
        /// <summary>
        /// Rods added in the current hole: each RodHandling step adds one, and each RetractDrill
        /// step with joints removes one. Zero means the first rod, which loses DrillSlack.
        /// </summary>
        private int Joints;
        /// <summary>
        /// Queue Body waits on while paused or done; Continue releases it.
        /// </summary>
        private COrderList olPause = new COrderList();
        /// <summary>
        /// -1 means no hole is held; a value of 0 or more is a hole reserved at the location.
        /// </summary>
        internal int CurrentHole = -1;

        /// <summary>
        /// Creates an instance of class DrillrigBoomProcess.
        /// </summary>
        /// <param name="workInfo">Information about the work of the drill rig.</param>
        /// <param name="callback">Called when the boom is done or paused.</param>
        /// <param name="boomNr">The number of the boom.</param>
        public DrillrigBoomProcess(DrillrigWorkInfo workInfo, StateDoneOrPausedDelegate callback, int boomNr)
        {
            WorkInfo = workInfo;
            DoneOrPausedCallback = callback;
            BoomNr = boomNr;
        }

        /// <summary>
        /// The simulation body of the boom.
        /// </summary>
        public override void Body()
        {
            // Kept across passes because the Drilling transition adds the length computed in that
            // same pass to the meters drilled.
            double length = 0;
            double time = 0;
            AdvancedDevelopmentLocation loc = (AdvancedDevelopmentLocation)WorkInfo.WorkLocation;
            bool noMoreHoles = false;
            bool proceed;
            int startProcess = 0;
            MaterialDrillInfo bit = null;
            // Starts at -1, so a non-negative bit index differs from it and the first hole begins
            // with a bit change.
            int lastBit = -1;
            AdvancedDevelopmentLocation.HoleTypeEnum holeType = AdvancedDevelopmentLocation.HoleTypeEnum.Small;
            double rockAffection = 1;
            // True while this boom holds one count on the vehicle's operator counter; it keeps Inc
            // and Dec paired across steps and pauses.
            bool operatorBusy = false;

            // The affection lookup takes the first matching entry; with none, the affection stays 1.
            RockProfile rp = Simulator.Instance.RockProfiles.FindProfile(loc.RockProfileID);
            if (rp != null)
            {
                // Any activity other than drilling uses the grouting entry of the rock profile
                // here.
                ActivityTypeEnum affectionType = ActivityTypeEnum.Grouting;
                if (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Drilling)
                    affectionType = ActivityTypeEnum.Drilling;

                int index = 0;
                // Linear search for the first entry of the wanted type; for entries [Bolting,
                // Drilling], searching Drilling stops at index 1.
                while (index < rp.DrillAffection.Length && rp.DrillAffection[index].ActivityType != affectionType)
                    index++;
                if (index < rp.DrillAffection.Length)
                    rockAffection = rp.DrillAffection[index].AffectionValue;
            }

            while (!Terminated)
            {
                do
                {
                    proceed = true;
                    // Checked at the top of each pass; after the wait, the pass goes on with
                    // whatever status Continue set.
                    if (pauseStatus != StopEnum.None)
                    {
                        DoneOrPausedCallback();
                        olPause.Wait(this);
                    }

                    // Find a new hole to work with
                    if (CurrentHole == -1)
                    {
                        // Boom 0 takes big holes and every other boom takes small ones;
                        // startProcess is the step at which the hole resumes.
                        if (BoomNr == 0)
                            CurrentHole = loc.GetNextHoleNumber(AdvancedDevelopmentLocation.HoleTypeEnum.Big, null, 1, out startProcess, out holeType);
                        else
                            CurrentHole = loc.GetNextHoleNumber(AdvancedDevelopmentLocation.HoleTypeEnum.Small, null, 1, out startProcess, out holeType);

                        if (CurrentHole == -1)
                            noMoreHoles = true;
                        else
                        {
                            CurrentProcess = (ProcessType)startProcess;
                            // Reserves the hole with the reach of one rod, which is the boom
                            // length less the drill slack.
                            loc.ReserveHole(CurrentHole, (int)CurrentProcess, WorkInfo.Vehicle.BoomLength - WorkInfo.Vehicle.DrillSlack);
                        }
                    }

                    // A status still set after a wait skips the whole step, and CurrentProcess is
                    // left unchanged.
                    if (!noMoreHoles && pauseStatus == StopEnum.None)
                    {
                        int bitIndex;
                        int bitStatus;
                        PenetrationRateInfo rate;

                        // Find out how long the current step takes
                        switch (CurrentProcess)
                        {
                            // None and BitChange both decide whether the bit must change: they do
                            // if a different bit is needed or CheckStatus returns nonzero. Status
                            // 1 or a CurrentDRM of 0 fits a new bit, counted as material used;
                            // status 2 grinds it.
                            case ProcessType.None:
                            case ProcessType.BitChange:
                                length = loc.GetHoleLength(CurrentHole);
                                bitIndex = loc.GetDrillbitToUse(holeType);
                                bit = (MaterialDrillInfo)WorkInfo.Vehicle.GetMaterialInfo(bitIndex, BoomNr);
                                bitStatus = bit.CheckStatus(length);
                                // With no change the time is 0, so no hold is made and the step
                                // then moves on to alignment.
                                if (lastBit != bitIndex || bitStatus != 0)
                                {
                                    CurrentProcess = ProcessType.BitChange;
                                    time = WorkInfo.Vehicle.TimeData[BITCHANGE];
                                    // If StopAllBooms returns false, this boom waits; if it is
                                    // resumed with a stop reason, proceed is false and the change
                                    // is skipped.
                                    if (!WorkInfo.Vehicle.StopAllBooms(BoomNr))
                                    {
                                        DoneOrPausedCallback();
                                        olPause.Wait(this);
                                        if (pauseStatus != StopEnum.None)
                                            proceed = false;
                                    }
                                    if (proceed)
                                    {
                                        if (bit.CurrentDRM == 0 || bitStatus == 1)
                                        {
                                            loc.AddMaterialUsed(bitIndex, 1, MaterialInfo.MaterialType.Bit);
                                            bit.Change();
                                        }
                                        else if (bitStatus == 2)
                                            bit.Grind();
                                    }
                                }
                                else
                                    time = 0;
                                lastBit = bitIndex;
                                break;
                            case ProcessType.AlingDrill:
                                // Manual positioning takes one operator count, only if this boom
                                // doesn't already hold one; a pending pause gives it back and
                                // skips the step.
                                if (!WorkInfo.Vehicle.AutomaticPositioning && !operatorBusy)
                                {
                                    WorkInfo.Vehicle.OperatorCounter.Inc(this);
                                    operatorBusy = true;
                                }
                                if (pauseStatus != StopEnum.None)
                                {
                                    proceed = false;
                                    WorkInfo.Vehicle.OperatorCounter.Dec(this);
                                    operatorBusy = false;
                                }
                                else
                                    time = WorkInfo.Vehicle.TimeData[ALIGNDRILL];
                                break;
                            case ProcessType.Drilling:
                                // Remaining length, capped at the boom length, less the slack on
                                // the first rod, rounded to 2 decimals. For a 12 m hole, a 5 m
                                // boom and 0.3 slack, the rods drill 4.7, 5, then 2.3.
                                length = loc.GetHoleLength(CurrentHole);
                                length -= loc.GetHoleLengthDone(CurrentHole);
                                if (length > WorkInfo.Vehicle.BoomLength)
                                    length = WorkInfo.Vehicle.BoomLength;
                                if (Joints == 0)
                                    length -= WorkInfo.Vehicle.DrillSlack;
                                length = Math.Round(length, 2);
                                bitIndex = loc.GetDrillbitToUse(holeType);
                                rate = WorkInfo.Vehicle.PenetrationRates.FindPenetrationRate(bitIndex);
                                // Drilling time is length / (DrillRate * rockAffection); 4.7 m at
                                // rate 2 with affection 1 gives 2.35.
                                time = length / (rate.DrillRate * rockAffection);
                                break;
                            case ProcessType.RodHandling:
                                if (!WorkInfo.Vehicle.AutomaticRodHandling && !operatorBusy)
                                {
                                    WorkInfo.Vehicle.OperatorCounter.Inc(this);
                                    operatorBusy = true;
                                }
                                time = WorkInfo.Vehicle.TimeData[RODHANDLING];
                                break;
                            case ProcessType.RetractDrill:
                                // With rods still in the hole, each retraction removes one rod at
                                // rod handling time. Only the final retraction uses the
                                // RETRACTDRILL time.
                                if (Joints > 0)
                                {
                                    if (!WorkInfo.Vehicle.AutomaticRodHandling && !operatorBusy)
                                    {
                                        WorkInfo.Vehicle.OperatorCounter.Inc(this);
                                        operatorBusy = true;
                                    }
                                    time = WorkInfo.Vehicle.TimeData[RODHANDLING];
                                }
                                else
                                    time = WorkInfo.Vehicle.TimeData[RETRACTDRILL];
                                break;
                            default:
                                // Any other step value stops the simulation with an exception.
                                throw new Exception(string.Format("The process {0} isn't supported for drill rig. Upgrade program!", CurrentProcess));
                        }

                        // Perform the step
                        if (time != 0 && proceed)
                        {
                            // TimeVariationPercent is used as a fraction; a time of 100 with 0.1
                            // is drawn uniformly from 90 to 110.
                            if (WorkInfo.Vehicle.TimeVariationPercent != 0)
                                time = MineVehicle.Distribution.Uniform(time * (1 - WorkInfo.Vehicle.TimeVariationPercent), time * (1 + WorkInfo.Vehicle.TimeVariationPercent));
                            Hold(time);
                        }

                        // Move on to the next step
                        if (WorkInfo.WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity == 0 && proceed)
                        {
                            switch (CurrentProcess)
                            {
                                case ProcessType.None:
                                    CurrentProcess = ProcessType.AlingDrill;
                                    break;
                                case ProcessType.BitChange:
                                    // Lets the other booms go again after the StopAllBooms call
                                    // made for this bit change.
                                    WorkInfo.Vehicle.ContinueAllBooms(BoomNr);
                                    CurrentProcess = ProcessType.AlingDrill;
                                    break;
                                case ProcessType.AlingDrill:
                                    CurrentProcess = ProcessType.Drilling;
                                    if (!WorkInfo.Vehicle.AutomaticPositioning)
                                    {
                                        WorkInfo.Vehicle.OperatorCounter.Dec(this);
                                        operatorBusy = false;
                                    }
                                    WorkInfo.Vehicle.WorkTimeAtSections.AddTime(loc.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.Positioning, time);
                                    break;
                                case ProcessType.RodHandling:
                                    Joints++;
                                    CurrentProcess = ProcessType.Drilling;
                                    if (!WorkInfo.Vehicle.AutomaticRodHandling)
                                    {
                                        WorkInfo.Vehicle.OperatorCounter.Dec(this);
                                        operatorBusy = false;
                                    }
                                    WorkInfo.Vehicle.WorkTimeAtSections.AddTime(loc.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.RodHandling, time);
                                    break;
                                case ProcessType.Drilling:
                                    // The drilled length is added to the location, the bit and the
                                    // hole. The bit is fetched by lastBit when this run of Body
                                    // never ran a bit check.
                                    loc.CurrentDRM += length;
                                    if (bit == null)
                                        bit = (MaterialDrillInfo)WorkInfo.Vehicle.GetMaterialInfo(lastBit, BoomNr);
                                    bit.CurrentDRM += length;
                                    double holeLength = loc.GetHoleLength(CurrentHole);
                                    double holeLengthDone = loc.GetHoleLengthDone(CurrentHole);
                                    loc.SetHoleLengthDone(CurrentHole, holeLengthDone + length);
                                    // A complete hole goes to retraction; otherwise another rod is
                                    // added.
                                    if (holeLengthDone + length >= holeLength)
                                        CurrentProcess = ProcessType.RetractDrill;
                                    else
                                        CurrentProcess = ProcessType.RodHandling;
                                    WorkInfo.Vehicle.WorkTimeAtSections.AddTime(loc.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.Drilling, time);
                                    break;
                                case ProcessType.RetractDrill:
                                    // The final retraction marks the hole done and clears
                                    // CurrentHole, so the next pass asks the location for a new
                                    // one.
                                    if (Joints == 0)
                                    {
                                        loc.HoleDone(CurrentHole);
                                        CurrentProcess = ProcessType.None;
                                        CurrentHole = -1;
                                    }
                                    else
                                    {
                                        WorkInfo.Vehicle.WorkTimeAtSections.AddTime(loc.ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.RodHandling, time);
                                        Joints--;
                                        // The operator count is returned once the last rod is out,
                                        // and only if this boom holds one.
                                        if (Joints == 0 && !WorkInfo.Vehicle.AutomaticRodHandling && operatorBusy)
                                        {
                                            WorkInfo.Vehicle.OperatorCounter.Dec(this);
                                            operatorBusy = false;
                                        }
                                        CurrentProcess = ProcessType.RetractDrill;
                                    }
                                    break;
                                default:
                                    throw new Exception(string.Format("The process {0} isn't supported for drill rig. Upgrade program!", CurrentProcess));
                            }
                        }

                        // Tells the location which step the held hole has reached.
                        if (CurrentHole >= 0)
                            loc.UpdateHole(CurrentHole, (int)CurrentProcess, -1);
                    }
                } while (!noMoreHoles && WorkInfo.HasWorkFunction());

                // Only Abort gives the hole back; after another pause the boom keeps the hole and
                // resumes it.
                if (CurrentHole >= 0 && pauseStatus == StopEnum.Abort)
                {
                    loc.ReleaseHole(CurrentHole);
                    CurrentHole = -1;
                }

                // Reports done or paused, then waits until Continue releases the queue.
                DoneOrPausedCallback();
                olPause.Wait(this);

                // The rig may have moved to another location
                if (loc.ID != WorkInfo.WorkLocation.ID)
                {
                    loc = (AdvancedDevelopmentLocation)WorkInfo.WorkLocation;
                    rp = Simulator.Instance.RockProfiles.FindProfile(loc.RockProfileID);
                    if (rp != null)
                    {
                        int index = 0;
                        while (index < rp.DrillAffection.Length && rp.DrillAffection[index].ActivityType != ActivityTypeEnum.Drilling)
                            index++;
                        rockAffection = index < rp.DrillAffection.Length ? rp.DrillAffection[index].AffectionValue : 1;
                    }
                    else
                        rockAffection = 1;
                }
                // Clears the flag so the next round asks the location for holes again.
                noMoreHoles = false;
            }
            // Reached once Terminated is set.
            Cancel();
        }

        /// <summary>
        /// Stops the boom for the given reason.
        /// </summary>
        /// <param name="stopReason">Why the boom is stopped.</param>
        public void Halt(StopEnum stopReason)
        {
            // Only records the reason; Body notices it at its next check, after any hold in
            // progress has ended.
            pauseStatus = stopReason;
        }

        /// <summary>
        /// Lets the boom continue.
        /// </summary>
        /// <param name="stopMode">The new stop mode.</param>
        public void Continue(StopEnum stopMode)
        {
            // Releases a boom waiting on olPause and sets the status it sees when it resumes; None
            // lets it carry on working.
            olPause.Order();
            pauseStatus = stopMode;
        }

        /// <summary>
        /// Releases the hole currently worked at.
        /// </summary>
        public void ReleaseHole()
        {
            // Lets a caller outside Body give the held hole back to the current work location.
            if (CurrentHole >= 0)
            {
                ((AdvancedDevelopmentLocation)WorkInfo.WorkLocation).ReleaseHole(CurrentHole);
                CurrentHole = -1;
            }
        }

        /// <summary>
        /// Gets the pause status of the boom.
        /// </summary>
        public StopEnum PauseStatus
        {
            get { return pauseStatus; }
        }

        /// <summary>
        /// Values are cast to and from int when exchanged with the location (startProcess,
        /// ReserveHole, UpdateHole), so they must match what the location stores.
        /// </summary>
        private enum ProcessType
        {
            None = 0,
            AlingDrill = 1,
            Drilling = 2,
            BitChange = 3,
            RodHandling = 4,
            RetractDrill = 5,
        }

        /// <summary>
        /// Called when the boom is done or paused.
        /// </summary>
        public delegate void StateDoneOrPausedDelegate();

        /// <summary>
        /// Reasons for stopping a boom.
        /// </summary>
        public enum StopEnum
        {
            /// <summary>
            /// None lets Body work; any other value pauses it, and Abort also releases the held
            /// hole.
            /// </summary>
            None = 0,
            BitChange = 1,
            Pause = 2,
            Abort = 3,
        }
    }
}
