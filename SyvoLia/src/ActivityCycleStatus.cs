using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;
using Framework.Serialization;
using System.Collections.Specialized;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Contains information about the order, the current status and information about
    /// a list of <see cref="Activity">Activities</see>.
    /// </summary>
    public class ActivityCycleStatus : List<ActivityStatus>
    {
        /// <summary>
        /// The index of the current activity being performed, when the stuff to execute is determined by 
        /// a <see cref="ActivityCycle"/>.
        /// </summary>
        public int CurrentActivityIndex = -1;
        /// <summary>
        /// The amount of time units that the activity has done since idle time was reached.
        /// </summary>
        public double DoneDrillLengthSinceLastReset;
        /// <summary>
        /// The point in the activity cycle where the current activity can be aborted; -1 if
        /// the activity cannot be aborted.
        /// </summary>
        public double CanAbortAtThisTime = -1;
        /// <summary>
        /// The time left to do for the current activity. If aborted and reactivated,
        /// the activity continues with this time left.
        /// </summary>
        public double TimeLeft4CurrentActivity;
        /// <summary>
        /// The resource tells when to advance, and how long a face advance shall be,
        /// which means that after each advance it will do all activities, regardless
        /// of their interval. Otherwise the default advance length is used and if
        /// no resource decides the length of a face advance.
        /// </summary>
        public double DefaultAdvanceLength = 3;
        /// <summary>
        /// Used when a loading and a transport activity are scheduled to be performed on 
        /// the same loading point; should the transport be performed AFTER the loading has 
        /// been completed or not. The only true and possible value is <see cref="LoadingTransportLockModeEnum.Transport"/>.
        /// </summary>
        public LoadingTransportLockModeEnum LoadingTransportLockMode;
        /// <summary>
        /// Reference to the loading and transport activity, which together
        /// have tied both activities together. This activity will define the length of the activity.
        /// </summary>
        public ActivityStatus LoadingAndTransportActivity;
        /// <summary>
        /// Used when a transport activity shall be performed before continuing with the other activities.
        /// It's up to the destination code to decide if the default behaviour shall be changed.
        /// </summary>
        public static bool TransportDestinationNeeded = true;
        /// <summary>
        /// Set when the last activity of a cycle has been done.
        /// </summary>
        internal bool LastActivityDone;

        /// <summary>
        /// Keep track on which activity that has index and must advance the face.
        /// </summary>
        private int DrillIndex = -1;
        /// <summary>
        /// The random chance stream.
        /// </summary>
        protected static CDistribution ChansStream = null;
        /// <summary>
        /// The current activity cycle.
        /// </summary>
        private ActivityCycle Cycle;
        /// <summary>
        /// Chance information for each round and activity.
        /// </summary>
        private List<ChanceInfo> ChanceToPerform;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityCycleStatus"/> class.
        /// </summary>
        /// <param name="cycle">The cycle.</param>
        /// <param name="currentIndex">Index of the current.</param>
        /// <param name="ltLockType">Type of the lt lock.</param>
        public ActivityCycleStatus(ActivityCycle cycle, int currentIndex) : this(cycle, currentIndex, LoadingTransportLockModeEnum.Any)
        {
        }

        public ActivityCycleStatus(Activity act, bool allowTransportAlways) : this(act, allowTransportAlways, LoadingTransportLockModeEnum.Any)
        {
        }

        public ActivityCycleStatus(ActivityCycle cycle, int currentIndex, LoadingTransportLockModeEnum ltLockType)
        {
            // Out-of-range start indexes fall back to the first activity; an empty cycle still
            // throws below, because this[0] does not exist.
            if (currentIndex < 0 || currentIndex >= cycle.Count)
            {
                this.CurrentActivityIndex = 0;
            }
            else
            {
                this.CurrentActivityIndex = currentIndex;
            }
            LoadingTransportLockMode = ltLockType;
            for(int i = 0; i < cycle.Count; i++)
            {
                this.Add(CreateActivityStatus(cycle[i]));
                // Only the first loading-and-transport activity is remembered.
                if (cycle[i].Type == ActivityTypeEnum.LoadingTransport && LoadingAndTransportActivity == null)
                {
                    LoadingAndTransportActivity = this[i];
                }
                this[i].Index = i;
            }
            Cycle = cycle;
            this[CurrentActivityIndex].ActivatedTime = Simulator.Instance.CurrentSimulationTime;
            // The drill activity is the first Primary activity, or the first Mixed one if none;
            // with neither, DrillIndex stays -1 and advances are spread by the default length.
            ActivityStatus actStatus = FindActivity(ActivityTypeEnum.Drilling);
            if (actStatus == null)
            {
                actStatus = FindActivity(ActivityTypeEnum.Mixed);
            }
            if (actStatus != null)
            {
                DrillIndex = IndexOf(actStatus);
            }
            // Overwrites the initializer value of 3 with the shared default face length.
            DefaultAdvanceLength = Activity.DefaultFaceDrillLength;
            // The chance list is only created when some activity needs chances; otherwise
            // CreateChanceNumbers returns null.
            if (IsAnyActivityUsingProbability())
            {
                ChanceToPerform = new List<ChanceInfo>();
            }
        }

        /// <summary>
        /// Used when there are more than one interval could have avance length. In that case,
        /// you can specify the index of the activity that has the task of advancing the face.
        /// </summary>
        /// <param name="cycle">The cycle.</param>
        /// <param name="currentIndex">Index of the current.</param>
        /// <param name="indexForDrillLengthActivity">Index of the index for drill length activity.</param>
        /// <param name="ltLockType">Type of the lt lock.</param>
        public ActivityCycleStatus(ActivityCycle cycle, int currentIndex, int indexForDrillLengthActivity, LoadingTransportLockModeEnum ltLockType)
        {
            if (currentIndex < 0 || currentIndex >= cycle.Count)
            {
                this.CurrentActivityIndex = 0;
            }
            else
            {
                this.CurrentActivityIndex = currentIndex;
            }
            LoadingTransportLockMode = ltLockType;
            for (int i = 0; i < cycle.Count; i++)
            {
                this.Add(CreateActivityStatus(cycle[i]));
                if (cycle[i].Type == ActivityTypeEnum.LoadingTransport && LoadingAndTransportActivity == null)
                {
                    LoadingAndTransportActivity = this[i];
                }
                this[i].Index = i;
            }
            Cycle = cycle;
            this[CurrentActivityIndex].ActivatedTime = Simulator.Instance.CurrentSimulationTime;
            // Only Primary is searched here; with none, the given index is used as is, without a
            // range check.
            ActivityStatus actStatus = FindActivity(ActivityTypeEnum.Drilling);
            if (actStatus != null)
            {
                DrillIndex = IndexOf(actStatus);
            }
            else
            {
                DrillIndex = indexForDrillLengthActivity;
            }
            DefaultAdvanceLength = Activity.DefaultFaceDrillLength;
            if (IsAnyActivityUsingProbability())
            {
                ChanceToPerform = new List<ChanceInfo>();
            }
        }

        /// <summary>
        /// Used when only one activity shall be performed no matter what; "Face follows loader".
        /// </summary>
        /// <param name="act">The act.</param>
        /// <param name="allowTransportAlways">if set to <c>true</c> [allow transport always].</param>
        /// <param name="ltLockType">Type of the lt lock.</param>
        public ActivityCycleStatus(Activity act, bool allowTransportAlways, LoadingTransportLockModeEnum ltLockType)
        {
            LoadingTransportLockMode = ltLockType;
            // The status is made directly, not through CreateActivityStatus, so a plain status is
            // used whatever the activity level.
            Add(new ActivityStatus(this, act, ltLockType));
            CurrentActivityIndex = this[0].Index = 0;
            DefaultAdvanceLength = Activity.DefaultFaceDrillLength;
            // Needs the index set above, because CurrentStatus reads this[CurrentActivityIndex].
            CurrentStatus.LTStatus.AllowTransportAlways = allowTransportAlways;
            this[CurrentActivityIndex].ActivatedTime = Simulator.Instance.CurrentSimulationTime;
            if (act.Type == ActivityTypeEnum.LoadingTransport)
            {
                LoadingAndTransportActivity = this[0];
            }
            if (IsAnyActivityUsingProbability())
            {
                ChanceToPerform = new List<ChanceInfo>();
            }
        }

        /// <summary>
        /// Saves the state of the activity cycle.
        /// </summary>
        public byte[] SaveState()
        {
            SerializationWriter writer = new SerializationWriter();

            // Version number written first so LoadState can pick the matching reader.
            writer.WriteOptimized((short)1);

            // The flag word is written empty and is read back but not used.
            BitVector32 mask = new BitVector32(0);
            writer.Write(mask);

            writer.WriteOptimized(CurrentActivityIndex);
            writer.Write(TimeLeft4CurrentActivity);
            writer.WriteOptimized(Count);
            byte[] dataTmp = null;
            for (int i = 0; i < Count; i++)
            {
                // Each status is stored with its length first so the reader can cut out exactly
                // its bytes.
                dataTmp = this[i].SaveState();
                writer.WriteOptimized(dataTmp.Length);
                writer.WriteBytesDirect(dataTmp);
            }
            dataTmp = writer.ToArray();
            writer.Close();
            return dataTmp;
        }

        /// <summary>
        /// Loads the state of the activity cycle.
        /// </summary>
        public void LoadState(byte[] data)
        {
            SerializationReader reader = new SerializationReader(data);

            short version = reader.ReadOptimizedInt16();

            // Unknown versions are ignored and leave the current state unchanged.
            switch (version)
            {
                case 1:
                    LoadDataOfVersion1(reader);
                    break;
            }
        }

        /// <summary>
        /// The v1 reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void LoadDataOfVersion1(SerializationReader reader)
        {
            int Count;
            byte[] dataTmp = null;
            int dataCountTmp = 0;

            BitVector32 mask = reader.ReadBitVector32();

            CurrentActivityIndex = reader.ReadOptimizedInt32();
            TimeLeft4CurrentActivity = reader.ReadDouble();
            Count = reader.ReadOptimizedInt32();
            // Statuses are restored by position; the list must already hold at least as many
            // entries as were saved, or the indexer throws.
            for (int i = 0; i < Count; i++)
            {
                dataCountTmp = reader.ReadOptimizedInt32();
                dataTmp = reader.ReadBytesDirect(dataCountTmp);
                this[i].LoadState(dataTmp);
            }
        }

        /// <summary>
        /// Find the first activity that matches the <see cref="ActivityTypeEnum"/> given as
        /// the first parameter (returns null if no activity is found).
        /// Can't use it with <see cref="ActivityTypeEnum.User">user activities</see>.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public ActivityStatus FindActivity(ActivityTypeEnum type)
        {
            if (type == ActivityTypeEnum.User)
            {
                // User activities share one type and differ by ID, so the type alone would return
                // the wrong one.
                throw new Exception("Use the other FIND function for user defined activities!");
            }
            for(int i = 0; i < Count; i++)
            {
                if (this[i].TheActivity.Type == type)
                {
                    return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Find the first activity that matches the <see cref="ActivityTypeEnum"/> and ID given as
        /// the first and second parameters (null is returned if no activity is found).
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="typeID">Type of the ID.</param>
        /// <returns></returns>
        public ActivityStatus FindActivity(ActivityTypeEnum type, Guid typeID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].TheActivity.Type == type && 
                    this[i].TheActivity.ActivityTypeID == typeID)
                {
                    return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Get the next activity that shall be performed, if true is returned through the
        /// bool you give to the method, this activity can be transfered to another unit/location/object.
        /// </summary>
        /// <param name="round">The round.</param>
        /// <param name="checkToTransfer">if set to <c>true</c> [check to transfer].</param>
        /// <param name="obj">The obj.</param>
        /// <param name="lastActivityDone">if set to <c>true</c> [last activity done].</param>
        /// <returns></returns>
        public ActivityStatus NextActivity(int round, bool checkToTransfer, ITransferActivity obj,
            out bool lastActivityDone)
        {
            bool shallBePerformed = false;
            ActivityStatus act = null;
            int i;
            // Reuses the chance row already drawn for this round so that repeated calls within one
            // round compare against the same numbers instead of drawing new ones.
            ChanceInfo chanceInfo = ChanceToPerform == null 
                                   || ChanceToPerform.Count == 0 ? null : ChanceToPerform.Find(c => c.Round == round);

            lastActivityDone = false;
            shallBePerformed = false;
            act = null;
            // Standing on the last activity means the next step wraps, so the round counts as
            // finished, the index is set to -1 so the increment below lands on 0, and a chance row
            // is drawn for the new round.
            if (CurrentActivityIndex == Count - 1)
            {
                lastActivityDone = true;
                CurrentActivityIndex = -1;
                round++;          
                chanceInfo = CreateChanceNumbers(round);
            }
            // Checked after the wrap test, so an empty cycle still sets lastActivityDone (Count -
            // 1 is -1) before returning null.
            if (Count == 0)
            {
                return null;
            }
            double lengthDone = 0;
            if (DrillIndex >= 0)
            {
                act = this[DrillIndex];
                lengthDone = act.DoneLengthThisRound;
            }
            // The advance used for meter intervals falls back to DefaultAdvanceLength when there
            // is no drill activity or it has advanced nothing this round; e.g. DoneLengthThisRound
            // 0 gives lengthDone 3 with the default setting.
            if (act == null || lengthDone == 0)
            {
                lengthDone = DefaultAdvanceLength;
            }
            // Leaving the drill activity spreads its accumulated length to every activity after
            // it, so later activities see the new face position; with no drill activity (both -1)
            // every activity instead gains the fallback advance.
            if (CurrentActivityIndex == DrillIndex)
            {
                if (DrillIndex >= 0)
                {
                    for (i = DrillIndex + 1; i < Count; i++)
                    {
                        this[i].AccumulatedDrillLength = act.AccumulatedDrillLength;
                    }
                }
                else
                {
                    for (i = 0; i < Count; i++)
                    {
                        this[i].AccumulatedDrillLength += lengthDone;
                    }
                }
            }
            if (chanceInfo == null)
            {
                chanceInfo = CreateChanceNumbers(round);
            }
            // Loops until an activity is chosen; if no non-skipped activity can ever be chosen,
            // this never returns, so a cycle must hold at least one activity that is eventually
            // performed.
            do
            {
                CurrentActivityIndex++;
                // Wrapping past the end starts a new round; without a drill activity, this is the
                // only place where accumulated length grows, by one advance per full pass.
                if (CurrentActivityIndex >= Count)
                {
                    CurrentActivityIndex = 0;
                    round++;
                    lastActivityDone = true;
                    if (DrillIndex < 0)
                    {
                        for(i = 0; i < Count; i++)
                        {
                            this[i].AccumulatedDrillLength += lengthDone;
                        }
                    }
                    chanceInfo = CreateChanceNumbers(round);
                }
                act = this[CurrentActivityIndex];
                // Skipped activities are stepped over without touching their counters.
                if (act.CurrentRunType != Activity.RunTypeEnum.Skip)
                {
                        switch (act.TheActivity.IntervalType)
                        {
                            case Activity.IntervalTypeEnum.Probability:
                                if (act.TheActivity.AlwaysDoUndoneLength)
                                {
                                    // count the rounds always if 
                                    // it shall be counted...
                                    act.DoneRounds++;
                                }
                                // The activity runs when its configured percentage is at least the
                                // drawn chance, e.g. 30 against a drawn 25 runs it, against 31
                                // does not.
                                if (act.TheActivity.Chans2PerformActivity >= chanceInfo.Chances[CurrentActivityIndex])
                                {
                                    act.DoFullLength = true;
                                    shallBePerformed = true;
                                    // continue here jumps to the while test, which ends the loop
                                    // because shallBePerformed is now true.
                                    continue;
                                }
                                // On a failed draw the undone work may be handed to another unit;
                                // if no unit takes it and undone length must be done, the activity
                                // runs anyway with full length.
                                if (checkToTransfer)
                                {
                                    if (act.TheActivity.AlwaysDoUndoneLength)
                                    {
                                        if (obj.TransferObject == null)
                                        {
                                            obj.TransferObject = obj.GetObjectToTransferActivityStatus(this);
                                        }
                                        if (obj.TransferObject != null)
                                        {
                                            if (obj.TransferObject.TransferStatus(this, act))
                                            {
                                                // don't do it, someone else shall do this,
                                                // move on to the next activity; this tasks is "transfered"
                                                continue;
                                            }
                                        }
                                        act.DoFullLength = true;
                                        shallBePerformed = true;
                                        continue;
                                    }
                                    else
                                        act.LastDoneAtAccumulatedLength = act.AccumulatedDrillLength;
                                }
                                else
                                    if (!act.TheActivity.AlwaysDoUndoneLength)
                                    act.LastDoneAtAccumulatedLength = act.AccumulatedDrillLength;
                                break;
                            case Activity.IntervalTypeEnum.Rounds:
                                // Rounds interval counts passes; e.g. Interval 3 is reached on the
                                // third pass after CurrentInterval was last reset.
                                act.CurrentInterval++;
                                act.DoneRounds++;
                                if (act.CurrentInterval >= act.TheActivity.Interval)
                                {
                                    act.DoFullLength = true;
                                    shallBePerformed = true;
                                }
                                else if (checkToTransfer)
                                {
                                    if (obj.TransferObject == null)
                                    {
                                        obj.TransferObject = obj.GetObjectToTransferActivityStatus(this);
                                    }
                                    // If no unit takes the activity it is still performed; if a
                                    // unit exists and declines it, it is performed as well.
                                    if (act.TheActivity.AlwaysDoUndoneLength)
                                    {
                                        if (obj.TransferObject != null)
                                        {
                                            if (obj.TransferObject.TransferStatus(this, act))
                                            {
                                                continue;
                                            }
                                            act.DoFullLength = true;
                                            shallBePerformed = true;
                                            continue;
                                        }
                                        act.DoFullLength = true;
                                        shallBePerformed = true;
                                    }
                                    else if (obj.TransferObject != null)
                                    {
                                        // The result is ignored: when undone length is not carried
                                        // over, the unit is offered the activity but it is never
                                        // performed here either way.
                                        obj.TransferObject.TransferStatus(this, act);
                                    }
                                }
                                else
                                    if (!act.TheActivity.AlwaysDoUndoneLength)
                                    act.LastDoneAtAccumulatedLength = act.AccumulatedDrillLength;
                                break;
                            case Activity.IntervalTypeEnum.Meters:
                                // Meter intervals grow by the advance and are rounded to 2
                                // decimals so sums like 0.1 + 0.2 compare cleanly against the
                                // interval.
                                act.CurrentInterval += lengthDone;
                                act.CurrentInterval = Math.Round(act.CurrentInterval, 2);                        
                                if (act.CurrentInterval >= act.TheActivity.Interval)
                                {
                                    // Reaching the meter interval does not do the full length,
                                    // unlike the other interval types.
                                    act.DoFullLength = false;
                                    shallBePerformed = true;
                                }
                                else if (checkToTransfer)
                                {
                                    if (obj.TransferObject == null)
                                    {
                                        obj.TransferObject = obj.GetObjectToTransferActivityStatus(this);
                                    }

                                    if (obj.TransferObject != null && obj.TransferObject.TransferStatus(this, act))
                                    {
                                        // don't do it, someone else shall do this and
                                        // the activity IS UNDONE, move on to the next activity; 
                                        // this task is "transfered"
                                        continue;
                                    }
                                    // With no minimum distance from the face, an activity that no
                                    // unit takes is performed even before its interval is reached.
                                    if (act.TheActivity.MinMetersFromFace == 0)
                                    {
                                        // if no one else shall do it and
                                        // the activity IS UNDONE, perform the activity even
                                        // though distance to face is insufficient(!)
                                        act.DoFullLength = true;
                                        shallBePerformed = true;
                                    }
                                }
                                break;
                            case Activity.IntervalTypeEnum.RoundsMetersArg2p:
                                // also check chance
                                act.CurrentInterval++;
                                if (act.CurrentInterval >= act.TheActivity.Interval)
                                {
                                    // The first required round is counted as done when the chance
                                    // passes, then each further round in the interval is drawn
                                    // again and counted when its draw is at most the percentage;
                                    // countRounds therefore starts at 1 and the check below is
                                    // always true.
                                    if (act.TheActivity.Chans2PerformActivity >= chanceInfo.Chances[CurrentActivityIndex])
                                    {
                                        double countRounds = 1;
                                        for (int u = 1; u < act.CurrentInterval; u++)
                                        {
                                            i = (int)ChansStream.Uniform(0, 100);
                                            if (i <= act.TheActivity.Chans2PerformActivity)
                                            {
                                                countRounds++;
                                            }
                                        }
                                        if (countRounds > 0)
                                        {
                                            act.DoneRounds = (int)countRounds;
                                            double diffTmp = act.AccumulatedDrillLength - act.LastDoneAtAccumulatedLength;
                                            // Moves the last-done mark so only the share of rounds
                                            // that passed counts as done; e.g. 6 m pending, 2 of 3
                                            // rounds passed: mark rises by 6 - 6 * 2/3 = 2,
                                            // leaving 4 m to do.
                                            act.LastDoneAtAccumulatedLength += diffTmp - diffTmp * (countRounds / act.CurrentInterval);

                                            shallBePerformed = true;
                                        }
                                        else
                                            act.LastDoneAtAccumulatedLength = act.AccumulatedDrillLength;
                                    }
                                    else
                                        act.LastDoneAtAccumulatedLength = act.AccumulatedDrillLength;
                                }
                                else if (checkToTransfer)
                                {
                                    if (obj.TransferObject == null)
                                    {
                                        obj.TransferObject = obj.GetObjectToTransferActivityStatus(this);
                                    }

                                    // When no unit can take the activity it is also skipped, not
                                    // performed.
                                    if (obj.TransferObject == null || obj.TransferObject.TransferStatus(this, act))
                                    {
                                        continue;
                                    }
                                    double countRounds = 0;
                                    for (int j = 0; j < act.CurrentInterval; j++)
                                    {
                                        i = (int)ChansStream.Uniform(0, 100);
                                        // Unlike the branch above, every round is drawn here and a
                                        // draw must be strictly below the percentage, so
                                        // countRounds can be 0 and the activity then counts as
                                        // fully done.
                                        if (i < act.TheActivity.Chans2PerformActivity)
                                        {
                                            countRounds++;
                                        }
                                    }
                                    if (countRounds > 0)
                                    {
                                        act.DoneRounds = (int)countRounds;
                                        double diffTmp = act.AccumulatedDrillLength - act.LastDoneAtAccumulatedLength;
                                        act.LastDoneAtAccumulatedLength += diffTmp - diffTmp * (countRounds / act.CurrentInterval);

                                        shallBePerformed = true;
                                    }
                                    else
                                        act.LastDoneAtAccumulatedLength = act.AccumulatedDrillLength;
                                    
                                }
                                break;
                            case Activity.IntervalTypeEnum.OutsideFace:
                                // add while we continue to advance through the cycle, 
                                // reset skipped count when tranfered.
                                // also check chance
                                act.CurrentInterval += lengthDone;
                                act.CurrentInterval = Math.Round(act.CurrentInterval, 2);
                                if (act.CurrentInterval >= act.TheActivity.Interval 
                                    && act.TheActivity.Chans2PerformActivity >= chanceInfo.Chances[CurrentActivityIndex])
                                {
                                    // is the template setting more than 2 and percentage is lower than 100%?,
                                    // don't make all meters undone, only do 135.125 % 50 as 67.5
                                    double intervalTmp = act.TheActivity.Interval;
                                    double wantedOverrideMeters2Do = (double)act.TheActivity.Chans2PerformActivity * intervalTmp;
                                    wantedOverrideMeters2Do /= 100;

                                    double diffTmep = intervalTmp;
                                    act.LastDoneAtAccumulatedLength += diffTmep - diffTmep * (wantedOverrideMeters2Do / intervalTmp);
                                    act.OverrideMetersToDo = wantedOverrideMeters2Do;

                                    shallBePerformed = true;
                                }
                                else if (checkToTransfer)
                                {
                                    if (obj.TransferObject == null)
                                    {
                                        obj.TransferObject = obj.GetObjectToTransferActivityStatus(this);
                                    }
                                    if (obj.TransferObject != null)
                                    {
                                        if (!obj.TransferObject.TransferStatus(this, act))
                                        {
                                            // check if it has reached the min distance from face setting
                                            if (act.TheActivity.MinMetersFromFace == 0)
                                            {

                                                // is the template setting more than 2 and percentage is lower than 100%?,
                                                // don't make all meters undone, only do 135.125 % 50 as 67.5
                                                double intervalTmp = act.TheActivity.Interval;
                                                // Before the interval is reached only the metres
                                                // gathered so far are used; e.g. CurrentInterval 4
                                                // of 10 at 50 % gives 2 m, and the mark rises by 4 -
                                                // 4 * (2 / 4) = 2.
                                                if (act.CurrentInterval < act.TheActivity.Interval)
                                                {
                                                    intervalTmp = act.CurrentInterval;
                                                }
                                                double wantedOverrideMeters2Do = (double)act.TheActivity.Chans2PerformActivity * intervalTmp;
                                                wantedOverrideMeters2Do /= 100;

                                                double diffTmep = intervalTmp;
                                                // The divisor is CurrentInterval, not the interval,
                                                // so when CurrentInterval exceeds Interval the mark
                                                // rises by more than Interval minus the metres to
                                                // do.
                                                act.LastDoneAtAccumulatedLength += diffTmep - diffTmep * (wantedOverrideMeters2Do / act.CurrentInterval);

                                                act.LastDoneAtAccumulatedLength = Math.Round(act.LastDoneAtAccumulatedLength, 2);

                                                act.DoFullLength = true;
                                                shallBePerformed = true;
                                            }
                                        }
                                    }
                                    else
                                        if (act.TheActivity.MinMetersFromFace == 0)
                                    {

                                        double intervalTmp = act.TheActivity.Interval;
                                        if (act.CurrentInterval < act.TheActivity.Interval)
                                        {
                                            intervalTmp = act.CurrentInterval;
                                        }
                                        double wantedOverrideMeters2Do = (double)act.TheActivity.Chans2PerformActivity * intervalTmp;
                                        wantedOverrideMeters2Do /= 100;

                                        double diffTmep = intervalTmp;
                                        act.LastDoneAtAccumulatedLength += diffTmep - diffTmep * (wantedOverrideMeters2Do / act.CurrentInterval);

                                        act.DoFullLength = true;
                                        shallBePerformed = true;
                                    }
                                }
                                break;
                        }
                }
            }
            while (!shallBePerformed);
            // Stores the wrap flag so callers can read it later through LastActivityDone as well
            // as through the out parameter.
            LastActivityDone = lastActivityDone;
            act.ActivatedTime = Simulator.Instance.CurrentSimulationTime;
            return act;
        }

        /// <summary>
        /// Get the next activity from and including the index you supplied (used when an activity comes back
        /// from somewhere else and you only wants to start this activity again, or when you want to continue with
        /// other activities but start at a specified point).
        /// If true is returned through the bool you give to the method, this activity can be 
        /// transfered to another unit/location/object.
        /// </summary>
        /// <param name="fromIndex">From index.</param>
        /// <param name="round">The round.</param>
        /// <param name="lastActivityDone">if set to <c>true</c> [last activity done].</param>
        /// <returns></returns>
        public ActivityStatus NextActivityFromIndex(int fromIndex, int round,
            out bool lastActivityDone)
        {
            bool shallBePerformed = false;
            ActivityStatus act = null;
            // Looks ahead like NextActivity but never changes activity counters, the current index
            // or the last-done marks; only chance rows may be added.
            ChanceInfo chanceInfo = ChanceToPerform == null 
                                   || ChanceToPerform.Count == 0 ? null : ChanceToPerform.Find(c => c.Round == round);

            lastActivityDone = false;
            shallBePerformed = false;
            act = null;
            // Same wrap handling as NextActivity, applied to the given index instead of
            // CurrentActivityIndex.
            if (fromIndex == Count - 1)
            {
                lastActivityDone = true;
                fromIndex = -1;
                round++;
                chanceInfo = CreateChanceNumbers(round);
            }
            if (Count == 0)
            {
                return null;
            }
            double drillLengthTmp = 0;
            double lengthDone = 0;
            if (DrillIndex >= 0)
            {
                act = this[DrillIndex];
                drillLengthTmp = act.AccumulatedDrillLength + act.Information;
                lengthDone = act.DoneLengthThisRound;
            }
            if (act == null || lengthDone == 0)
            {
                lengthDone = DefaultAdvanceLength;
            }
            // Starting from index 0, or with no row yet for the round, asks for a chance row; if
            // that round already has the last row, it is reused rather than redrawn.
            if (fromIndex == 0 || chanceInfo == null)
            {
                chanceInfo = CreateChanceNumbers(round);
            }
            do
            {
                fromIndex++;
                if (fromIndex >= Count)
                {
                    fromIndex = 0;
                    round++;
                    lastActivityDone = true;
                    if (DrillIndex < 0)
                    {
                        drillLengthTmp += DefaultAdvanceLength;
                    }
                    chanceInfo = CreateChanceNumbers(round);
                }
                act = this[fromIndex];
                if (act.CurrentRunType != Activity.RunTypeEnum.Skip)
                {
                        switch (act.TheActivity.IntervalType)
                        {
                            case Activity.IntervalTypeEnum.Probability:
                                if (act.TheActivity.Chans2PerformActivity >= chanceInfo.Chances[fromIndex])
                                {
                                    shallBePerformed = true;
                                }
                                // continue leads straight to the while test, so an activity is
                                // returned as soon as its test passes without touching its state.
                                continue;
                            case Activity.IntervalTypeEnum.Rounds:
                                // Tests the value the interval would have after one more pass,
                                // matching the increment that NextActivity would make.
                                if (act.CurrentInterval + 1 >= act.TheActivity.Interval)
                                {
                                    shallBePerformed = true;
                                }
                                continue;
                            case Activity.IntervalTypeEnum.Meters:
                                if (act.CurrentInterval + lengthDone >= act.TheActivity.Interval)
                                {
                                    shallBePerformed = true;
                                }
                                continue;
                            case Activity.IntervalTypeEnum.RoundsMetersArg2p:
                                if (act.CurrentInterval + 1 >= act.TheActivity.Interval
                                    && act.TheActivity.Chans2PerformActivity >= chanceInfo.Chances[fromIndex])
                                {
                                    shallBePerformed = true;
                                }
                                continue;
                            case Activity.IntervalTypeEnum.OutsideFace:
                                // OutsideFace leaves the switch and is tested after it using the
                                // advance and the chance together.
                                break;
                            default:
                                continue;
                        }
                        if (act.CurrentInterval + lengthDone >= act.TheActivity.Interval
                            && act.TheActivity.Chans2PerformActivity >= chanceInfo.Chances[fromIndex])
                        {
                            shallBePerformed = true;
                        }
                }
            }
            while (!shallBePerformed);
            // Unlike NextActivity, the activation time is not set on the returned activity.
            return act;
        }

        /// <summary>
        /// Resets accumulated length and other statuses between rounds in the cycle.
        /// </summary>
        /// <param name="round">The round.</param>
        /// <param name="resetAccumulatedDrillLength">if set to <c>true</c> [reset accumulated drill length].</param>
        public void ResetBetweenRounds(int round, bool resetAccumulatedDrillLength)
        {
            DoneDrillLengthSinceLastReset = 0;
            for (int i = 0; i < Count; i++)
            {
                // A true result means the activity was redefined and must be dropped; i is stepped
                // back so the element that moves into this slot is not skipped.
                if (this[i].ResetBetweenRounds(resetAccumulatedDrillLength))
                {
                    // activity has been redefined and is no good anymore
                    RemoveAt(i--);
                    continue;
                }
                // LTStatus is not redefined when an activity is removed,
                // do that after all activities has been checked and
                // redefined (not done in the status' ResetBetweenRounds
                // because it is impossible to tell/know what activities
                // will be deleted in the cycle, there can be several loading/transport activities.)
                if (this[i].TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                {
                    this[i].LTStatus.LoadingTransportLockMode = LoadingTransportLockMode;
                }
            }
            if (ChanceToPerform != null)
            {
                // Drops the chance rows for the finished round so the list does not grow across
                // rounds.
                ChanceToPerform.RemoveAll(c => c.Round == round);
            }
        }

        /// <summary>
        /// Creates or resets the chance stream that shall
        /// be used to determine if activities shall be performed with a
        /// probability.
        /// </summary>
        public static void ResetChanceStream(long lcgSeed, long mgSeed)
        {
            // The stream is static, so all cycle statuses draw from one shared sequence, and a
            // reset affects every instance.
            if(ChansStream == null)
            {
                // The constructor takes the seeds in the order mgSeed, lcgSeed while Reset takes
                // lcgSeed, mgSeed; both calls pass them in the order each expects here.
                ChansStream = new CDistribution(mgSeed, lcgSeed);
            }
            else
            {
                ChansStream.Reset(lcgSeed, mgSeed);
            }
        }

        /// <summary>
        /// Gets the next activity from the first activity in the cycle, no matter what,
        /// and ask if it shall be performed or not in an out parameter, passed to the method
        /// call.
        /// </summary>
        /// <param name="round">The round.</param>
        /// <param name="shallBePerformed">if set to <c>true</c> [shall be performed].</param>
        /// <param name="lastRoundDone">if set to <c>true</c> [last round done].</param>
        /// <returns></returns>
        public ActivityStatus NextActivityIndependentOfInterval(int round,
            out bool shallBePerformed, out bool lastRoundDone)
        {
            // Moves exactly one step and reports whether that activity is due instead of searching
            // forward; the step is taken and its counters updated either way.
            bool found = false;
            ActivityStatus act = null;
            int i;
            ChanceInfo chanceInfo = ChanceToPerform == null 
                                   || ChanceToPerform.Count == 0 ? null : ChanceToPerform.Find(c => c.Round == round);

            lastRoundDone = false;
            shallBePerformed = false;
            act = null;
            // Unlike NextActivity, no new chance row is drawn on this wrap; the row is created
            // below if none exists for the new round.
            if (CurrentActivityIndex == Count - 1)
            {
                lastRoundDone = true;
                CurrentActivityIndex = -1;
                round++;
            }
            if (Count == 0)
            {
                return null;
            }
            double lengthDone = 0;
            if (DrillIndex >= 0)
            {
                act = this[DrillIndex];
                lengthDone = act.DoneLengthThisRound;
            }
            if (act == null || lengthDone == 0)
            {
                lengthDone = DefaultAdvanceLength;
            }
            if (CurrentActivityIndex == DrillIndex)
            {
                if (DrillIndex >= 0)
                {
                    for (i = DrillIndex + 1; i < Count; i++)
                    {
                        this[i].AccumulatedDrillLength = act.AccumulatedDrillLength;
                    }
                }
                else
                {
                    for (i = 0; i < Count; i++)
                    {
                        this[i].AccumulatedDrillLength += lengthDone;
                    }
                }
            }
            if (chanceInfo == null)
            {
                chanceInfo = CreateChanceNumbers(round);
            }
            CurrentActivityIndex++;
            if (CurrentActivityIndex >= Count)
            {
                CurrentActivityIndex = 0;
                lastRoundDone = true;
                round++;
                if (DrillIndex < 0)
                {
                    for(i = 0; i < Count; i++)
                    {
                        this[i].AccumulatedDrillLength += lengthDone;
                    }
                }
                chanceInfo = CreateChanceNumbers(round);
            }
            act = this[CurrentActivityIndex];
            switch (act.TheActivity.IntervalType)
            {
                case Activity.IntervalTypeEnum.Probability:
                    if (act.TheActivity.AlwaysDoUndoneLength)
                    {
                        // count the rounds always if it shall be
                        // counted...
                        act.DoneRounds++;
                    }
                    if (act.TheActivity.Chans2PerformActivity >= chanceInfo.Chances[CurrentActivityIndex])
                    {
                        act.DoFullLength = true;
                        found = true;
                    }
                    else
                        if (!act.TheActivity.AlwaysDoUndoneLength)
                        act.LastDoneAtAccumulatedLength = act.AccumulatedDrillLength;
                    break;
                case Activity.IntervalTypeEnum.Rounds:
                // OnIdle activities are counted the same way as Rounds here; NextActivity has no
                // case for them, so they are never chosen there.
                case Activity.IntervalTypeEnum.OnIdle:
                    act.CurrentInterval++;
                    act.DoneRounds++;
                    if (act.CurrentInterval >= act.TheActivity.Interval)
                    {
                        act.DoFullLength = true;
                        found = true;
                    }
                    else
                        if (!act.TheActivity.AlwaysDoUndoneLength)
                        act.LastDoneAtAccumulatedLength = act.AccumulatedDrillLength;
                    break;
                case Activity.IntervalTypeEnum.Meters:
                    act.CurrentInterval += lengthDone;
                    act.CurrentInterval = Math.Round(act.CurrentInterval, 2);
                    if (act.CurrentInterval >= act.TheActivity.Interval)
                    {
                        act.DoFullLength = false;
                        found = true;
                    }
                    break;

                case Activity.IntervalTypeEnum.RoundsMetersArg2p:
                    act.CurrentInterval++;
                    if (act.CurrentInterval >= act.TheActivity.Interval)
                    {
                        // All rounds in the interval are drawn; with none passing the pending
                        // metres count as done and the activity is not performed.
                        double countRounds = 0;
                        for (int j = 0; j < act.CurrentInterval; j++)
                        {
                            i = (int)ChansStream.Uniform(0, 100);
                            if (i < act.TheActivity.Chans2PerformActivity)
                            {
                                countRounds++;
                            }
                        }
                        if (countRounds > 0)
                        {
                            act.DoneRounds = (int)countRounds;
                            double diffTmp = act.AccumulatedDrillLength - act.LastDoneAtAccumulatedLength;
                            act.LastDoneAtAccumulatedLength += diffTmp - diffTmp * (countRounds / act.CurrentInterval);

                            found = true;
                        }
                        else
                            act.LastDoneAtAccumulatedLength = act.AccumulatedDrillLength;
                    }
                    break;
                case Activity.IntervalTypeEnum.OutsideFace:
                    // add while we continue to advance through the cycle, 
                    // also check chance
                    act.CurrentInterval += lengthDone;
                    act.CurrentInterval = Math.Round(act.CurrentInterval, 2);
                    if (act.CurrentInterval >= act.TheActivity.Interval 
                        && act.TheActivity.Chans2PerformActivity >= chanceInfo.Chances[CurrentActivityIndex])
                    {
                        // is the template setting more than 2 and percentage is lower than 100%?,
                        // don't make all meters undone, only do 135.125 % 50 as 67.5
                        double intervalTmp = act.TheActivity.Interval;
                        double wantedOverrideMeters2Do = (double)act.TheActivity.Chans2PerformActivity * intervalTmp;
                        wantedOverrideMeters2Do /= 100;

                        double diffTmep = intervalTmp;
                        act.LastDoneAtAccumulatedLength += diffTmep - diffTmep * (wantedOverrideMeters2Do / intervalTmp);
                        act.OverrideMetersToDo = wantedOverrideMeters2Do;

                        found = true;
                    }
                    break;
            }
            shallBePerformed = found;
            LastActivityDone = lastRoundDone;
            act.ActivatedTime = Simulator.Instance.CurrentSimulationTime;
            return act;
        }

        /// <summary>
        /// Increases the accumulated drill meters for all the status.
        /// </summary>
        /// <param name="meters">The meters.</param>
        public void IncreaseAccumulatedDrillMeters(double meters)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].AccumulatedDrillLength += meters;
            }
        }

        /// <summary>
        /// Sets the maximum allowed drill length for production (measurement and cutting).
        /// It recalculates the "amount to do this round" variables of these activities to 
        /// the max you supply.
        /// </summary>
        /// <param name="fromAct">From act.</param>
        /// <param name="max">The max.</param>
        /// <param name="otherCycleStatus">The other cycle status.</param>
        /// <param name="otherCycleIsMaster">The other cycle is master.</param>
        public void SetMaximumAllowedDrillLengthForProduction(ActivityStatus fromAct, double max,
            ActivityCycleStatus otherCycleStatus, bool otherCycleIsMaster)
        {
            // Only mining production cycles are capped; other cycle types are left unchanged.
            if (Cycle.ActivityListType == ActivityCycle.ActivityListTypeEnum.MiningProduction)
            {
                // some rows may be DATA-started...
                int fromActIndex = 0;
                // Without a starting activity the scan starts at index 0; IndexOf returns -1 for
                // an activity not in this list, which would make this[i - 1] fail below.
                if (fromAct != null)
                {
                    fromActIndex = IndexOf(fromAct);
                }
                // setting the amount to enlarge before the activity is done...
                double metersTojustifyActivity = 0;
                for (int i = fromActIndex; i < this.Count; i++)
                {
                    if (this[i].TheActivity.Type == ActivityTypeEnum.Measurement
                        || this[i].TheActivity.Type == ActivityTypeEnum.Cutmachines)
                    {
                        metersTojustifyActivity = max;
                        if (i > 0)
                        {
                            if (otherCycleStatus != null)
                            {
                                // the "last done length" on this activity is set to 
                                // the other activity several rows (fromActIndex)
                                // back when something happens...

                                if ((otherCycleIsMaster && this[i - 1].TheActivity.ShallBePerformedAtPrimaryLocation)
                                    || (!otherCycleIsMaster && !this[i - 1].TheActivity.ShallBePerformedAtPrimaryLocation))
                                {
                                    metersTojustifyActivity = otherCycleStatus[i - 1].LastDoneAtAccumulatedLength
                                                              - this[i].LastDoneAtAccumulatedLength;
                                }
                                else
                                {
                                    metersTojustifyActivity = this[i - 1].LastDoneAtAccumulatedLength
                                                              - this[i].LastDoneAtAccumulatedLength;
                                }

                                // The first capped activity gets at most max; later ones get the
                                // gap to the previous activity plus max, e.g. a gap of 1.5 with
                                // max 3 gives 4.5.
                                if (i == fromActIndex)
                                {
                                    if (metersTojustifyActivity > max)
                                    {
                                        metersTojustifyActivity = max;
                                    }
                                }
                                else
                                {
                                    metersTojustifyActivity += max;
                                }
                            }
                            else
                            {
                                metersTojustifyActivity = max;
                            }
                        }
                        else
                        {

                            metersTojustifyActivity
                               = max;
                        }
                        // The computed length replaces the full length for this activity.
                        this[i].OverrideMetersToDo = metersTojustifyActivity;
                        this[i].DoFullLength = false;
                    }

                }
            }
        }

        /// <summary>
        /// Creates an <see cref="ActivityStatus"/> instance based on the activity argument sent to the method.
        /// </summary>
        /// <param name="act">The act.</param>
        /// <returns></returns>
        public virtual ActivityStatus CreateActivityStatus(Activity act)
        {
            // Level 0 activities get a plain status, all others the advanced status type.
            if (act.ActivityLevel == 0)
            {
                return new ActivityStatus(this, act, LoadingTransportLockMode);
            }
            else
                return new AdvancedActivityStatus(this, act, LoadingTransportLockMode);
        }

        /// <summary>
        /// Called instead of other "indexof" methods if it is a user activity. Find
        /// the index of the activity matching type AND ID.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="typeID">Type of the ID.</param>
        /// <returns></returns>
        public int IndexOf(ActivityTypeEnum type, Guid typeID)
        {
            return FindIndex(delegate(ActivityStatus a)
            {
                return a.TheActivity.Type == type && a.TheActivity.ActivityTypeID == typeID;
            });
        }

        /// <summary>
        /// Get activity statuses for current round.
        /// </summary>
        /// <param name="round">The round.</param>
        /// <returns></returns>
        public List<ActivityStatus> GetActivtiesForRound(int round)
        {
            // Every round uses the same list; the round argument is not used.
            return this;
        }

        /// <summary>
        /// Takes a look at the activities, and returns true if one or more of
        /// them is using chances and probabilities to see if they will be
        /// performed.
        /// </summary>
        /// <returns></returns>
        private bool IsAnyActivityUsingProbability()
        {
            for (int i = 0; i < Count; i++)
            {
                switch (this[i].TheActivity.IntervalType)
                {
                    case Activity.IntervalTypeEnum.Probability:
                    case Activity.IntervalTypeEnum.RoundsMetersArg2p:
                    case Activity.IntervalTypeEnum.OutsideFace:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates a new chance row if the supplied round does not already exist.
        /// </summary>
        /// <param name="round">The round.</param>
        /// <returns></returns>
        private ChanceInfo CreateChanceNumbers(int round)
        {
            // Returns null when no activity uses probability, because ChanceToPerform is then
            // never created; callers that read Chances on such a cycle only do so inside the
            // probability interval types, so they never see the null.
            ChanceInfo chanceInfo = null;
            if (ChanceToPerform != null)
            {
                // Only the last row is compared with the round, so asking again for the newest
                // round reuses its row, while asking for an older round that is not last adds a
                // second row for that round; Find then returns the first one.
                if (ChanceToPerform.Count == 0 || ChanceToPerform[ChanceToPerform.Count - 1].Round != round)
                {
                    chanceInfo = new ChanceInfo(round, Count);
                    for (int i = 0; i < Count; i++)
                    {
                        switch (this[i].TheActivity.IntervalType)
                        {
                            case Activity.IntervalTypeEnum.Probability:
                            case Activity.IntervalTypeEnum.RoundsMetersArg2p:
                            case Activity.IntervalTypeEnum.OutsideFace:
                                // Uniform(0, 100) is rounded to a whole number, so each chance
                                // lies in 0..100 and fits in a byte; an activity with
                                // Chans2PerformActivity 100 therefore always passes the ">=" test.
                                chanceInfo.Chances[i] = (byte)Math.Round(ChansStream.Uniform(0, 100), 0);
                                break;
                        }
                    }
                    ChanceToPerform.Add(chanceInfo);
                }
                else
                    chanceInfo = ChanceToPerform.Find(c => c.Round == round);
            }
            return chanceInfo;
        }

        /// <summary>
        /// Returns (get) or Set (using the activity type only) the current activity being performed.
        /// </summary>
        /// <value>The current activity.</value>
        public Activity CurrentActivity
        {
            get
            {
                // -1 means no activity has been selected yet.
                if (CurrentActivityIndex < 0)
                {
                    return null;
                }
                return (Activity)Cycle.Activities[CurrentActivityIndex];
            }
            set
            {
                // Throws when the activity is not part of the cycle, so the index is never left
                // out of range.
                int index = Cycle.Activities.IndexOf(value);
                if (index < 0)
                {
                    throw new Exception(string.Format("Cannot set current activity to {0}!", value));
                }
                CurrentActivityIndex = index;
            }
        }

        /// <summary>
        /// Gets the current status.
        /// </summary>
        /// <value>The current status.</value>
        public ActivityStatus CurrentStatus
        {
            get
            {
                // Throws when CurrentActivityIndex is -1 or past the end.
                return this[CurrentActivityIndex];
            }
        }
        /// <summary>
        /// Returns a specific status at an index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public ActivityStatus Status(int index)
        {
            return this[index];
        }
        /// <summary>
        /// Returns true if any activity in the cycle has been started.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is activity cycle started; otherwise, <c>false</c>.
        /// </value>
        public bool IsActivityCycleStarted
        {
            get
            {
                // Only the first activity is checked; an empty cycle throws here.
                return this[0].HasStarted;
            }
        }
        /// <summary>
        /// Gets the drill activity.
        /// </summary>
        /// <value>The drill activity.</value>
        public ActivityStatus DrillActivity
        {
            get
            {
                if (DrillIndex != -1)
                {
                    return this[DrillIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// One row of pre-drawn chance numbers per round, one byte per activity in cycle order;
        /// only entries for Probability, RoundsMetersArg2p and OutsideFace activities are filled,
        /// the rest stay 0.
        /// </summary>
        private class ChanceInfo
        {
            public int Round;
            public byte[] Chances;

            public ChanceInfo(int round, int activities)
            {
                Round = round;
                Chances = new byte[activities];
            }
        }
    }
}
