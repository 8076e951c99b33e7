using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using SimCore;
using SimBasics;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This class describes a drill rig vehicle.
    /// </summary>
    [Serializable]
    public class DrillrigVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// The distribution info list for Bolting.
        /// </summary>
        public DistributionInfoList BoltActivityTimes;

        /// <summary>
        /// The distribution info list for Grouting.
        /// </summary>
        public DistributionInfoList GroutingActivityTimes;
        /// <summary>
        /// Drilling and bolting times of face bolting (FaceBoltingDrilling phases 1 and 2).
        /// </summary>
        public DistributionInfoList FaceBoltingActivityTimesDrilling { get { return ActivityTimesOf(ActivityTypeEnum.FaceBoltingDrilling, 0); } }
        public DistributionInfoList FaceBoltingActivityTimesBolting { get { return ActivityTimesOf(ActivityTypeEnum.FaceBoltingDrilling, 1); } }

        /// <summary>
        /// The length drilled per round, in meters.
        /// </summary>
        public DistributionInfo AdvanceLength = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);

        /// <summary>
        /// Boom length in metres, the most one drilling step can advance; the setter keeps it above
        /// zero.
        /// </summary>
        double m_BoomLength = 5;

        /// <summary>
        /// Creates an instance of class DrillrigVehicle.
        /// </summary>
        /// <param name="CreateSimThread">Indicates whether this vehicle shall create a simulation thread.</param>
        /// <param name="id">The id the vehicle shall have.</param>
        public DrillrigVehicle(bool CreateSimThread, Guid id)
            : base(CreateSimThread, id)
        {
            // Drilling, Bolting and Grouting are the only activities this rig accepts when no
            // allowed list is set.
            PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.Bolting, ActivityTypeEnum.Grouting };
        }

        /// <summary>
        /// Constructor used when deserializing.
        /// </summary>
        /// <param name="info">Serialization info object</param>
        /// <param name="context">Streaming context.</param>
        protected DrillrigVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.Bolting, ActivityTypeEnum.Grouting };

            // When the version field is absent the data is read as version 0, which stored a
            // single allowed activity instead of grouting times.
            int v = 0;
            try
            {
                v = info.GetInt32("drV");
            }
            catch
            {
            }
            switch (v)
            {
                case 0:
                    m_BoomLength = info.GetDouble("BoomLength");
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    ActivityTypeEnum at = (ActivityTypeEnum)info.GetValue("AllowedActivity", typeof(ActivityTypeEnum));
                    // Any maps to a null list, which the checks below treat as no restriction
                    // beyond PossibleActivities.
                    if (at == ActivityTypeEnum.Any)
                        allowedActivities = null;
                    else
                    {
                        allowedActivities = new List<ActivityTypeEnum>();
                        allowedActivities.Add(at);
                    }
                    break;
                case 1:
                    m_BoomLength = info.GetDouble("BoomLength");
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    break;
                case 2:
                    m_BoomLength = info.GetDouble("BoomLength");
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    GroutingActivityTimes = (DistributionInfoList)info.GetValue("drGAT", typeof(DistributionInfoList));
                    break;
                default:
                    // Only versions 0 to 2 are readable; an unknown version stops deserialization
                    // rather than leaving fields unset.
                    throw new Exception("Not supported version for drill rig vehicle class!");
            }
            // The Drill page's advance length; a rig saved before it was written keeps the default.
            foreach (SerializationEntry entry in info)
                if (entry.Name == "drAL")
                    AdvanceLength = (DistributionInfo)entry.Value;
        }

        /// <summary>
        /// This method serializes this object into the provided info object. Used when serializing.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Bump this version and add a matching case in the deserializing constructor whenever
            // the stored fields change.
            info.AddValue("drV", 2);
            info.AddValue("BoomLength", m_BoomLength);
            info.AddValue("BoltActivityTimes", BoltActivityTimes);
            info.AddValue("drGAT", GroutingActivityTimes);
            info.AddValue("drAL", AdvanceLength);
        }

        #region Mining specific methods
        /// <summary>
        /// This method handles all the work of this vehicle.
        /// </summary>
        protected override void Work()
        {
            WorkPhase = WorkPhaseEnum.AtWorkLoc;
            WorkLocation.BeginActivity(true, ID);

            PerformPreparation(WorkLocation.ActivityCycleStatus);
            if (HasStillWork() && PreparationTimeLeft == 0)
            {
                TimeCountStarted = Simulator.Instance.CurrentSimulationTime;

                double worktime = 0;
                // Work time, statistics and the done callback are set only when a new activity
                // starts; a resumed activity passes zero and the location supplies the remaining
                // time.
                if (!WorkLocation.CurrentActivityOngoing)
                {
                    // Start callback. Always called when new activity.

                    ActivityStatus loc_stat = WorkLocation.CurrentActivityStatus;
                    loc_stat.ActivityDoneCallback = CurrentActivityDone;

                    // Get next activity time.
                    WorkTimeInfo wti = GetPrecalculatedWorkTime(WorkLocation);
                    worktime = wti.WorkTime;

                    // Inhibits the interruption if there is not enough time before shift end, and this activity is normal in sense that it cannot produce ore.
                    if (WorkRules != null)
                        if (WorkRules.MinimumWorkTimeBeforeShiftEnd == Int32.MaxValue &&   // Option selected
                            worktime > TimeUntilShiftEnd)                                 // Not enough time before shift end
                            WorkLocation.AllowInteruption = false;                        // Don't stop.

                    ActivityTypeEnum type = WorkLocation.CurrentActivityStatus.TheActivity.Type;

                    // A location that reports zero done rounds still counts as one round.
                    if (type == ActivityTypeEnum.Drilling)
                        // Rounds drilled at location
                        if (WorkLocation.CurrentActivityStatus.DoneRounds == 0)
                            StatisticsNumberOfRounds++;
                        else
                            StatisticsNumberOfRounds += WorkLocation.CurrentActivityStatus.DoneRounds;

                    StatisticTotalWorkTimeAtFaces += worktime;
                    StatisticTotalSetups++;
                }

                // This is the way to wait. This wait shall stop either when the work phase 
                // has finished or when the work location is done with its current work.

                WorkLocation.PerformActivity(this, worktime, ID);

                // Metres drilled are taken from the Information value that CalculateWorkTime
                // stored for the drilling activity.
                if (LastActivityDone.Done && LastActivityDone.TheActivity.Type == ActivityTypeEnum.Drilling)
                    StatisticsMetersDeveloped += LastActivityDone.Information;

                // Electrical time covers only the time spent at the face, from TimeCountStarted up
                // to now.
                ElectricalTime += Simulator.Instance.CurrentSimulationTime - TimeCountStarted;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// This method verifies that the instance is ready for simulation.
        /// </summary>
        /// <param name="Error">Error message, describing what's wrong.</param>
        /// <returns>Was the instance OK or not.</returns>
        public override bool Verify(out string Error)
        {
            Error = "";
            if (!base.Verify(out Error))
                return false;
            // A base check that returns true but leaves an error message still counts as a
            // failure.
            if (Error != "")
                return false;
            return true;
        }

        /// <summary>
        /// This method checks whether a given activity can be done at the given worklocation.
        /// </summary>
        /// <param name="loc">Workloation in question.</param>
        /// <param name="actType">Activity type to do.</param>
        /// <param name="force">If force is true the work location will be forced to do work if possible.</param>
        /// <returns>Whether it can continue to work at the work location.</returns>
        public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
        {
            bool b = base.CheckWork(loc, actType, force);
            if (b)
            {
                // This variable ensure that we can use the activity cycle feature (bolting need to be number 2 in the development cycle).
                if (allowedActivities != null)
                {
                    // With an allowed list set, the rig only joins activities in that list, which
                    // keeps bolting in its place in the development cycle.
                    if (!allowedActivities.Contains(loc.CurrentActivityStatus.TheActivity.Type))
                        return false;
                }

                // Work is refused unless the location's current mode is 1.
                if (loc.CurrentActivityStatus.CurrentMode != 1)
                    return false;
            }
            return b;
        }

        /// <summary>
        /// This method resets the instance to a ready state.
        /// </summary>
        public override void reset()
        {
            base.reset();
            // The bolt and grouting times are null until set on the vehicle's times page (the
            // grouting times also in data older than version 2).
            BoltActivityTimes?.reset();
            if (GroutingActivityTimes != null)
                GroutingActivityTimes.reset();
            StatisticsMetersDeveloped = 0;
        }

        /// <summary>
        /// This method detects whether vehicle is able to perform a given activity at a given face.
        /// </summary>
        /// <param name="area">This is index number of mining location.</param>
        /// <param name="act">Type of activity that vehicle should perform.</param>
        /// <param name="master">Type of master vehicle that given vehicle is dependant upon.</param>
        /// <param name="ActivityPhase">Phase of current activity, 0 for first phase and 1 for second phase.</param>
        /// <param name="production">whether method is used for calc. of prod. shifts</param>
        /// <returns>true if it can perform activity, otherwise false</returns>
        public override bool CanVehiclePerformActivity(int area, Activity act, ObjectTypeEnum master, int ActivityPhase, bool production)
        {
            // The rig never works production shifts and only works under its configured master
            // vehicle type.
            if (MasterVehicle != master || production)
                return false;

            if (allowedActivities != null)
            {
                if (!allowedActivities.Contains(act.Type))
                    return false;
            }
            else
            {
                // Without an allowed list, the activity must be one of PossibleActivities, and
                // bolting is accepted only in phase 0.
                int i = 0;
                while (i < PossibleActivities.Length && PossibleActivities[i] != act.Type)
                    i++;

                if (i >= PossibleActivities.Length)
                    return false;

                // Bolting is only done in the first phase.
                if (act.Type == ActivityTypeEnum.Bolting && ActivityPhase != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// This method returns the work time for this vehicle based in the provided mining location.
        /// </summary>
        /// <param name="loc">The mining location.</param>
        /// <returns>The work time for this vehicle.</returns>
        protected override double CalculateWorkTime(MineLocation loc)
        {
            // Base time is sampled per face, then scaled by drilled length, earlier progress, rock
            // profile and operating time, in that order.
            ActivityStatus AS = loc.CurrentActivityStatus;

            double ret_val = 0;
            DevelopmentLocation dl = (DevelopmentLocation)loc;

            int f_index;
            FaceProfile fp = Simulator.Instance.FaceProfiles.FindProfile(dl.FaceID, out f_index);

            // Find the distribution associated with current block

            DistributionInfo dist = null;
            switch (AS.TheActivity.Type)
            {
                case ActivityTypeEnum.Drilling:
                    dist = ActivityTimes.GetDistribution(dl.FaceID);
                    break;
                case ActivityTypeEnum.Bolting:
                    dist = BoltActivityTimes.GetDistribution(dl.FaceID);
                    break;
                case ActivityTypeEnum.Grouting:
                    dist = GroutingActivityTimes.GetDistribution(dl.FaceID);
                    break;
            }
            // With no distribution for this face, the work time is zero and every later factor
            // leaves it zero.
            if (dist == null)
                ret_val = 0;
            else
                ret_val = dist.GetNextValue();

            // We have sampled a value. How long will this activity result in meters drilled

            double new_depth = 0;


            switch (loc.CurrentActivityStatus.TheActivity.Type)
            {
                case ActivityTypeEnum.Drilling:
                    // Depth is the remaining section length, capped first by the section's maximum
                    // drill length and then by the boom length.
                    new_depth = ((DevelopmentLocation)loc).ThisSection.ProductionDistance - ((DevelopmentLocation)loc).ThisSection.ProductionLengthDone;

                    // Use Max drill depth if this is possible to use instead.
                    if (((DevelopmentLocation)loc).ThisSection.MaxDrillLength > 0
                        && ((DevelopmentLocation)loc).ThisSection.MaxDrillLength < new_depth)
                        new_depth = ((DevelopmentLocation)loc).ThisSection.MaxDrillLength;

                    if (m_BoomLength < new_depth) // don't drill to many meters
                        new_depth = m_BoomLength;
                    else if (m_BoomLength > new_depth)
                    {
                        // Sometimes the drill shall drill beyond the remaining metres.
                        if (((DevelopmentLocation)loc).ThisSection.MaxDrillLength == 0
                            || new_depth < ((DevelopmentLocation)loc).ThisSection.MaxDrillLength)
                        {
                            // If another section follows, the rig may drill past the end of this
                            // one. Example: boom 5, 2 m left, no max length, next section present
                            // gives 5 m.
                            DevelopmentSectionData next_sec = ((DevelopmentLocation)loc).ThisSection.GetNextSection();
                            if (next_sec != null)
                            {
                                if (((DevelopmentLocation)loc).ThisSection.MaxDrillLength == 0)
                                    // Yes, drill more than supposed to: as far as possible.
                                    new_depth = m_BoomLength;
                                else if (m_BoomLength < ((DevelopmentLocation)loc).ThisSection.MaxDrillLength)
                                    // Yes and it's possible not to reach the max number of metres => add some more.
                                    new_depth = m_BoomLength;
                                else
                                    // A little more, but not as far as possible as the max drill depth has to be considered
                                    new_depth = ((DevelopmentLocation)loc).ThisSection.MaxDrillLength;
                            }
                        }
                    }

                    // Store number of metres.
                    loc.CurrentActivityStatus.Information = new_depth;

                    // Take fraction of the drilling time. We never "drill" more than the time read.
                    if (new_depth < m_BoomLength)
                        ret_val *= new_depth / m_BoomLength;
                    break;
                case ActivityTypeEnum.Bolting:
                    // Bolting and grouting time is per metre, so the sample is multiplied by the
                    // drilled length not yet worked.
                    new_depth = ((DevelopmentLocation)loc).DrilledLengthNotWorkedAt;
                    ret_val *= new_depth;
                    break;

                case ActivityTypeEnum.Grouting:
                    new_depth = ((DevelopmentLocation)loc).DrilledLengthNotWorkedAt;
                    ret_val *= new_depth;
                    break;
            }

            // Subtract the progress of an multi shift activity if it's the case
            if (loc.StartInfo != null && loc.StartInfo.ActivityProgress != 0)
                ret_val = ret_val * (100 - loc.StartInfo.ActivityProgress) / 100;

            RockProfile rp = null;
            if (Simulator.Instance.RockProfiles != null)
                rp = Simulator.Instance.RockProfiles.FindProfile(loc.RockProfileID);
            if (rp != null)
                ret_val *= 1 + rp.GetAffectionValue(loc.CurrentActivityStatus.TheActivity.Type,
                    loc.CurrentActivityStatus.TheActivity.ActivityTypeID);

            // An affection value of 0.1 adds 10 % to the time, and -0.1 removes 10 %.
            ret_val *= 1 + TimeAffectionInfo.GetAffection(CurrentOperatingSeconds);

            return ret_val;
        }

        /// <summary>
        /// Bolting and grouting draw their times from their own fields.
        /// </summary>
        internal override DistributionInfoList DevelopmentActivityTimes(ActivityTypeEnum type, int phase, DistributionInfoList times)
        {
            switch (type)
            {
                case ActivityTypeEnum.Bolting:
                    return times == null ? BoltActivityTimes : (BoltActivityTimes = times);
                case ActivityTypeEnum.Grouting:
                    return times == null ? GroutingActivityTimes : (GroutingActivityTimes = times);
            }
            return base.DevelopmentActivityTimes(type, phase, times);
        }
        #endregion

        #region Mining specific properties
        /// <summary>
        /// Gets/sets length of rig boom.
        /// </summary>
        public double BoomLength
        {
            get { return m_BoomLength; }
            set
            {
                // A boom length of zero would cause a divide by zero when scaling drilling time,
                // so only positive values are accepted.
                if (value <= 0)
                    throw new Exception("Boom length for drill rig must be above 0!");
                m_BoomLength = value;
            }
        }
        #endregion
    }
}
