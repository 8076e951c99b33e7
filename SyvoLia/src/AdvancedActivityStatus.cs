using System;
using SyvoLia.Baseclasses;


namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Advanced version of the activity status. This class should contain special handling for complicated activities,
    /// such as drilling at faces etc.
    /// </summary>
    public class AdvancedActivityStatus : ActivityStatus
    {
        /// <summary>
        /// Cached from the activity at construction, so every switch below goes by the type the
        /// activity had then.
        /// </summary>
        private ActivityTypeEnum ActivityType = ActivityTypeEnum.ATNoActivityType;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="myCycle">The actual cycle.</param>
        /// <param name="act">The advanced activity.</param>
        /// <param name="ltLockMode">The lock mode to use.</param>
        public AdvancedActivityStatus(ActivityCycleStatus myCycle,Activity act, LoadingTransportLockModeEnum ltLockMode)
            : base(myCycle,act, ltLockMode)
        {
            ActivityType = act.Type;
        }

        /// <summary>
        /// To be called when there is work done (holeDone) during the activity. Is a virtual function that can be overridden
        /// depending on activity type. The amount done is assigned with the AssignWork function before calling this method.
        /// </summary>
        public override void ActivityDone()
        {
            // All five advanced types share one completion path: the pending amount in Information
            // is folded into the accumulated length and zeroed, so calling this twice adds it only
            // once.
            switch (ActivityType)
            {
                case ActivityTypeEnum.ATAdvancedDrill:
                    phaseDone = true;
                    AccumulatedDrillLength += (Information);
                    Information = 0;
                    // Recording the accumulated length here marks where the last completed phase
                    // ended.
                    LastDoneAtAccumulatedLength = AccumulatedDrillLength;
                    m_ActivityFinished = true;
                    // The callback is cleared after it fires, so one registration is answered by
                    // at most one phase completion.
                    if (null != this.ActivityPhaseDoneCallback)
                    {
                        this.ActivityPhaseDoneCallback();
                        this.ActivityPhaseDoneCallback = null;
                    }
                    break;
                case ActivityTypeEnum.ATAdvancedBolt:
                    phaseDone = true;
                    AccumulatedDrillLength += (Information);
                    Information = 0;
                    LastDoneAtAccumulatedLength = AccumulatedDrillLength;
                    m_ActivityFinished = true;
                    if (null != this.ActivityPhaseDoneCallback)
                    {
                        this.ActivityPhaseDoneCallback();
                        this.ActivityPhaseDoneCallback = null;
                    }
                    break;
                case ActivityTypeEnum.ATAdvancedCableBolt:
                    phaseDone = true;
                    AccumulatedDrillLength += (Information);
                    Information = 0;
                    LastDoneAtAccumulatedLength = AccumulatedDrillLength;
                    m_ActivityFinished = true;
                    if (null != this.ActivityPhaseDoneCallback)
                    {
                        this.ActivityPhaseDoneCallback();
                        this.ActivityPhaseDoneCallback = null;
                    }
                    break;
                case ActivityTypeEnum.ATAdvancedLongHole:
                    phaseDone = true;
                    AccumulatedDrillLength += (Information);
                    Information = 0;
                    LastDoneAtAccumulatedLength = AccumulatedDrillLength;
                    m_ActivityFinished = true;
                    if (null != this.ActivityPhaseDoneCallback)
                    {
                        this.ActivityPhaseDoneCallback();
                        this.ActivityPhaseDoneCallback = null;
                    }
                    break;
                case ActivityTypeEnum.ATAdvancedGrouting:
                    phaseDone = true;
                    AccumulatedDrillLength += (Information);
                    Information = 0;
                    LastDoneAtAccumulatedLength = AccumulatedDrillLength;
                    m_ActivityFinished = true;
                    if (null != this.ActivityPhaseDoneCallback)
                    {
                        this.ActivityPhaseDoneCallback();
                        this.ActivityPhaseDoneCallback = null;
                    }
                    break;
            }
        }

        /// <summary>
        /// Checks if this activity can be done in the actual current situation. For example if an advanced drill activity are out of holes
        /// for the moment, that have not been started, this activity can not be done now even if it has not exceeded the allowed amount.
        /// </summary>
        public override bool CanThisBeDone
        {
            get 
            {
                // For the hole-based types the activity counts as doable only when no holes are
                // left and none are half started; easy settings skip the hole bookkeeping and
                // always allow it.
                switch(ActivityType)
                {
                    case ActivityTypeEnum.ATAdvancedDrill:
                        AdvancedDrillActivity d = (AdvancedDrillActivity)TheActivity;
                        if (d.UseEasySettings || (d.BigHolesLeft == 0 && d.SmallHolesLeft == 0 && d.SmallHolesStarted == 0 && d.BigHolesStarted == 0)) return true;
                        else return false;
                       
                    case ActivityTypeEnum.ATAdvancedBolt:
                        AdvancedBoltActivity b = (AdvancedBoltActivity)TheActivity;
                        if (b.UseEasySettings) return true;
                        else return (b.BoltsNotStarted == 0 && (b.HolesStarted == null || b.HolesStarted.Count == 0));
                    case ActivityTypeEnum.ATAdvancedCableBolt:
                        AdvancedCableBoltActivity ca = (AdvancedCableBoltActivity)TheActivity;
                        if (ca.UseEasySettings) return true;
                        else return (ca.TotalHolesUndone == 0 && (ca.HolesStarted == null || ca.HolesStarted.Count == 0));
                    case ActivityTypeEnum.ATAdvancedLongHole:
                        AdvancedLongHoleActivity l = (AdvancedLongHoleActivity)TheActivity;
                        if (l.UseEasySettings) return true;
                        else return (l.TotalHolesLeft == 0 && (l.HolesStarted == null || l.HolesStarted.Count == 0));
                    case ActivityTypeEnum.ATAdvancedGrouting:
                        AdvancedGroutingActivity gr = (AdvancedGroutingActivity)TheActivity;
                        // Grouting has no easy-settings shortcut and does not look at started
                        // holes.
                        return (gr.TotalHolesLeft == 0);
                    default:
                        // Types not handled here fall back to the base rule.
                        return base.CanThisBeDone;
                }
            }
        }


        /// <summary>
        /// Resets the activity that are done between rounds. After changing round.
        /// If all activities per cycle should be done between round, resetAccumulatedDrillLength should be true.
        /// </summary>
        /// <param name="resetAccumulatedDrillLength">Indicating if the accumulated drill length should be reset.</param>
        /// <returns>True if reset is done, otherwise false.</returns>
        public override bool ResetBetweenRounds(bool resetAccumulatedDrillLength)
        {
            switch (ActivityType)
            {
                case ActivityTypeEnum.ATAdvancedDrill:
                    AdvancedDrillActivity ad = (AdvancedDrillActivity)TheActivity;
                    // Drilling keeps its hole totals and only clears done and started counts, so a
                    // new round drills the same pattern again.
                    ad.BigHolesDone = 0; ad.SmallHolesDone = 0; ad.SmallHolesStarted = 0; ad.BigHolesStarted = 0;
                    break;
                case ActivityTypeEnum.ATAdvancedBolt:
                    break;
                case ActivityTypeEnum.ATAdvancedCableBolt:
                    AdvancedCableBoltActivity ac = (AdvancedCableBoltActivity)TheActivity;
					// Integer division removes only whole finished patterns; with 25 holes done
					// and 10 holes per pattern, 2 patterns are removed and the 5 extra holes are
					// lost when HolesDone is zeroed. A pattern of zero holes throws here.
					ac.numberOfPatterns -= ac.HolesDone / ac.DrillPattern.Holes;
                    ac.HolesDone = 0;
                    break;
                case ActivityTypeEnum.ATAdvancedLongHole:
                    AdvancedLongHoleActivity al = (AdvancedLongHoleActivity)TheActivity;
                    al.numberOfPatterns -= al.HolesDone / al.DrillPattern.Holes;
                    al.HolesDone = 0;
                    break;
                case ActivityTypeEnum.ATAdvancedGrouting:
                    AdvancedGroutingActivity ag = (AdvancedGroutingActivity)TheActivity;
                    // Grouting clears its total as well, so nothing is left to do until new holes
                    // are assigned.
                    ag.TotalHoles = 0;
                    ag.HolesDone = 0;
                    break;
                case ActivityTypeEnum.ATAdvancedCharge:
                    break;
            }
            // The base reset always runs after the type-specific reset, and its result is what is
            // returned.
            return base.ResetBetweenRounds(resetAccumulatedDrillLength);
        }
    }
}
