using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This is a class containing status that is not needed by all ActivityCycles.
    /// </summary>
    public class ActivityPrecheckStatus
    {
        /// <summary>
        /// The delegate to call when the trigger goes.
        /// </summary>
        /// <param name="index">The index of the activity to start.</param>
        /// <param name="round">The round of index.</param>
        public delegate void TriggerSearchDelegate(int index, int round);

        #region Class Data2

        /// <summary>
        /// Minimum shift, in simulation time units, of a recomputed trigger time before the
        /// scheduled wait is moved; smaller changes leave the old time in place.
        /// </summary>
        private int triggerDiffThreshold = 900;
        private double expectedTriggerTime = -1;
        /// <summary>
        /// Key for this status in the global wait process; each status has at most one pending
        /// wait, under sub-index 0.
        /// </summary>
        Guid id = Guid.NewGuid();

        /// <summary>
        /// Activity precheck info.
        /// </summary>
        private ActivityPrecheckInfoList precheckInfo;
        class TriggerInfo
        {
            public int TriggerActivityIndex;
            public int PrecheckActivityIndex;
            public bool IsPrecheckActivityDoneEveryRound=true;

            public TriggerInfo(int triggerIndex, int precheckIndex, bool boolprecheckActivityDoneEveryRound)
            {
                TriggerActivityIndex = triggerIndex;
                PrecheckActivityIndex = precheckIndex;
                IsPrecheckActivityDoneEveryRound = boolprecheckActivityDoneEveryRound;
            }
        }
        private TriggerSearchDelegate Callback;
        private List<TriggerInfo> PreviousIndexForEachActivity;
        private Activity triggerAct;
        private bool triggered = false;

        #endregion

        #region Constructors and resetting

        /// <summary>
        /// Constructor for ActivityPrecheckStatus. Will calculate what activity to precheck for all the activities that can
        /// do prechecks and have triggers. Information concerning precheck-amount will also be sorted out and calculated.
        /// </summary>
        /// <param name="actCycle">The activity cycle that this status belongs to</param>
        /// <param name="apil">The ActivityPrecheckList that this status is derived from.</param>
        /// <param name="callback">The callback to call when we shall start precheck activity.</param>
        public ActivityPrecheckStatus(ActivityCycle actCycle, ActivityPrecheckInfoList apil, TriggerSearchDelegate callback)
        {
            // A list with no base is used as it stands. A derived list scales each base amount by
            // its own value as a percentage: a base of 600 with 50 gives 300. Types missing from
            // the base are dropped, and if the base itself is not found precheckInfo stays null.
            if (apil.BasedOnID.Equals(Guid.Empty)) precheckInfo = apil;
            else
            {
                ActivityPrecheckInfoList baseInfo = ModelDataHolder.DefinedActivityPrecheckInfos.Find(a => a.ID.Equals(apil.BasedOnID));
                if (baseInfo != null)
                {
                    precheckInfo = new ActivityPrecheckInfoList("", Guid.Empty);
                    ActivityPrecheckInfo pi = null, bi = null;
                    for (int i = 0; i < apil.Count; i++)
                    {
                        bi = baseInfo.Find(apil[i].ActivityType, apil[i].ActivityTypeID);
                        if (bi != null)
                        {
                            pi = new ActivityPrecheckInfo(apil[i].ActivityType, apil[i].ActivityTypeID);
                            pi.PrecheckAmount = (ushort)(bi.PrecheckAmount * apil[i].PrecheckAmount / 100);
                            precheckInfo.Add(pi);
                        }
                    }
                }
            }
            // The trigger table is built from apil, not from the derived list, so it may name
            // activities that the derived list no longer holds.
            PreviousIndexForEachActivity = new List<TriggerInfo>(apil.Count);
            int previousIndex = 0,chckInd=0;
            TriggerInfo ti=null;
            for (int i = 0; i < apil.Count; i++)
            {
                List<int> indexes = actCycle.IndexOfAll(apil[i].ActivityType, apil[i].ActivityTypeID);
                if (indexes != null)
                {
                    for (int left = 0; left < indexes.Count; left++)
                    {
                        // The trigger is the activity just before the precheck activity, wrapping
                        // around to the last one in the cycle when the precheck activity is first.
                        previousIndex = indexes[left] - 1;
                        if (previousIndex < 0)
                            previousIndex = actCycle.Count - 1;
                        // Trigger-based activities that do not always run (chance not 100) get no
                        // precheck entry.
                        if ((actCycle[indexes[left]].IntervalType == Activity.IntervalTypeEnum.Trigger ||
                            actCycle[indexes[left]].IntervalType == Activity.IntervalTypeEnum.TimeAndTrigger) &&
                            actCycle[indexes[left]].Chans2PerformActivity != 100)
                            continue;
                        ti = new TriggerInfo(previousIndex, indexes[left], actCycle[indexes[left]].IsPerformedEveryRound);
                        PreviousIndexForEachActivity.Add(ti);
                    }
                }
            }
            this.Callback = callback;
        }
        #endregion

        #region Class methods

        /// <summary>
        /// This function checks the list of activities TriggerList and calculates time in advance to start the activities this
        /// status holds. This method should be fired every time there has been stopped/left one activity to go to another, and
        /// not fired if we are just moving (so between each Execute call should not be nessesary).
        /// </summary>
        /// <param name="actCycle">The activity cycle status that this belongs to.</param>
        /// <param name="round">The current round.</param>
        /// <param name="timeUntilCompleted">The time until activity is completed in our part of the system.</param>
        public double CheckAndStartPrecheckTriggerTime(ActivityCycleStatus actCycle, int round,double timeUntilCompleted)
        {
            Activity curr = actCycle.CurrentActivity;
            // Moving to another activity cancels any pending wait and rearms the trigger. Staying
            // on the same activity after firing returns at once, so each activity fires at most
            // once.
            if (curr != triggerAct)
            {
                if (expectedTriggerTime >= 0)
                {
                    Simulator.Instance.GlobalWaitProcess.RemoveWaitObject(id, 0);
                    expectedTriggerTime = -1;
                }
                triggered = false;
            }
            else if (triggered) return -1;
            triggerAct = curr;
            TriggerInfo ti = PreviousIndexForEachActivity.Find(a => a.TriggerActivityIndex == actCycle.CurrentActivityIndex);
            ActivityPrecheckInfo pci = null;
            if (ti != null)
            {
                bool newRoundIsFixed;
				// When the precheck activity is not done every round and no next activity exists
				// from here in this round, nothing is scheduled.
				if (!ti.IsPrecheckActivityDoneEveryRound && actCycle.NextActivityFromIndex(actCycle.CurrentActivityIndex, round, out newRoundIsFixed) == null) return 0;
                if (timeUntilCompleted > 0)
                {
                    pci = precheckInfo.Find(a => (a.ActivityType == actCycle[ti.PrecheckActivityIndex].TheActivity.Type && a.ActivityTypeID == actCycle[ti.PrecheckActivityIndex].TheActivity.ActivityTypeID));
                    if (pci == null) return 0;
                    // A remaining time of at most the precheck amount fires at once. Otherwise the
                    // wait is for the difference: 1000 left with an amount of 300 fires in 700.
                    double diff = timeUntilCompleted - pci.PrecheckAmount;
                    if (diff <= 0)
                    {
                        int index = actCycle.IndexOf(pci.ActivityType, pci.ActivityTypeID);
                        triggered = true;
                        // If the precheck index is not after the current index, the cycle has wrapped,
                        // so the precheck activity belongs to the next round.
                        Callback(ti.PrecheckActivityIndex, ((actCycle.CurrentActivityIndex < index) ? round : round+1));
                    }
                    else
                    {
                        double newTriggerTime = Simulator.Instance.CurrentSimulationTime + diff;
                        if (expectedTriggerTime >= 0)
                        {
                            // The pending wait is moved only for a shift of at least the
                            // threshold, so small changes in estimates do not reschedule it.
                            if (Math.Abs(expectedTriggerTime - newTriggerTime) >= triggerDiffThreshold)
                            {
                                Simulator.Instance.GlobalWaitProcess.ModifyWaitObject(id, 0, TriggerNextActivity,null,diff);
                                expectedTriggerTime = newTriggerTime;
                            }
                        }
                        else
                        {
                            expectedTriggerTime = newTriggerTime;
                            int index = actCycle.IndexOf(pci.ActivityType, pci.ActivityTypeID);
                            Simulator.Instance.GlobalWaitProcess.AddWaitObject(id, 0, TriggerNextActivity, new ActivityTriggerInfo(pci.ActivityType, pci.ActivityTypeID, ti.PrecheckActivityIndex,((actCycle.CurrentActivityIndex < index) ? round : round+1)), diff);
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Cancels a pending trigger wait. The triggered flag is left as it is.
        /// </summary>
        public void StopTrigger()
        {
            if (expectedTriggerTime >= 0)
            {
                Simulator.Instance.GlobalWaitProcess.RemoveWaitObject(id, 0);
                expectedTriggerTime = -1;
            }
        }


        /// <summary>
        /// Set current activity for current trigger. This should be done when an activity changes/becomes activated for loading or transport in the future.
        /// </summary>
        public void SetActivityForCurrentTrigger(ActivityStatus actStat)
        {
            // Only a pending trigger is moved to the new activity, so the next check does not take
            // it as an activity change and cancel it.
            if (IsTriggerActive) triggerAct = actStat.TheActivity;
        }
        private void TriggerNextActivity(object actObj)
        {
            // Clearing the expected time marks that no wait is pending any more, so later checks
            // add a new one instead of modifying a spent one.
            expectedTriggerTime = -1;
            triggered = true;
            ActivityTriggerInfo ai = (ActivityTriggerInfo)actObj;
            Callback(ai.Index, ai.Round);
        }

        /// <summary>
        /// Class representing information about the activity to start and when.
        /// This data is gathered from Activities in the side basically.
        /// </summary>
        private class ActivityTriggerInfo
        {
            /// <summary>
            /// The kind of activity to trigger start of.
            /// </summary>
            public ActivityTypeEnum ActivityType = ActivityTypeEnum.ATNoActivityType;
            /// <summary>
            /// The activity-type-id of the  activity to trigger start of.
            /// </summary>
            public Guid ActivityTypeID;
            /// <summary>
            /// The round in which to start the activity.
            /// </summary>
            public int Round;
            /// <summary>
            /// The index to fire of next, when trigger time has been reached.
            /// </summary>
            public int Index;
            public ActivityTriggerInfo(ActivityTypeEnum actType,Guid typeID, int index,int round)
            {
                ActivityType = actType;
                ActivityTypeID = typeID;
                Round = round;
                Index = index;
            }

        }

        #endregion

        #region Properties

        /// <summary>
        /// True only while a trigger wait is scheduled and has not fired.
        /// </summary>
        public bool IsTriggerActive
        {
            get { return expectedTriggerTime >= 0; }
        }

        #endregion

    }
}
