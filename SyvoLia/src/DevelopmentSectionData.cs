/*
 * Models a development section of the mine layout that is advanced cycle by cycle during
 * simulation. When the section becomes available, a development location (the face) is created at
 * an allowed, available end and joined to that end by a section that grows with each advance. Each
 * finished cycle reported to FaceDone adds length, moves the face's elevation and eventually marks
 * the section done, which opens its far end and can pass any overshoot to a following section. The
 * Available and SectionDone property setters drive much of this: setting Available true in run
 * mode may call CreateFace, and setting SectionDone true notifies dependents, updates paths and
 * moves vehicles. Current statistics counters are moved into per-period lists by
 * CollectStatistics, and 3D updates are buffered one per event type until GetUpdateEvents takes
 * them.
 */
using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Descibes the development information for a development section
    /// </summary>
    [Serializable]
    public class DevelopmentSectionData : MineSection, I3DObject, ITransferActivity, ISimulationLocationForPlugin
    {
        #region Class fields

        /// <summary>
        /// Replaced with a new, empty list each time CreateFace starts a face while the settings
        /// ask for transport analysis information; otherwise it keeps what it already holds.
        /// </summary>
        public TransportEventList TransportEvents; //analyzing

        /// <summary>
        /// The Guid of the simulation face profile
        /// </summary>
        public Guid FaceID = Guid.Empty;

        /// <summary>
        /// If true, the section has already been developed
        /// </summary>
        private bool sectionDone = true;

        /// <summary>
        /// Statistics 
        /// </summary>
        public SequenceStatistic StatisticsSequence = new SequenceStatistic();

        /// <summary>
        /// The Guid of the rock profile
        /// </summary>
        public Guid RockProfileID = Guid.Empty;

        /// <summary>
        /// 3D events that are to be transferred
        /// </summary>
        protected List<SimEvent> SimEvents = new List<SimEvent>();

        /// <summary>
        /// The planned start time for the section
        /// </summary>
        public double StartedTime = -1;

        /// <summary>
        /// the planned finish time
        /// </summary>
        public double FinishTime = -1;

        /// <summary>
        /// Read by the Available setter: when it is null, or the end the section would start from
        /// has not been traversed, the layout is asked to calculate an end date for the section.
        /// </summary>
        public TraveseInfoForSection TraversalInfo;

        /// <summary>
        /// If true, the face is prioritized for loading, transport and cleaning
        /// </summary>
        public bool PrioritizedLocationForLTandCleaning = false;

        /// <summary>
        /// If the statistics data has been changed during the current export period
        /// Used for avoiding the export of useless data
        /// </summary>
        public bool StatisticsChangedDuringCurrentReportPeriod = false;

        /// <summary>
        /// The already developed lengths from the start and the end location of the section
        /// </summary>
        public DevelopmentStatus[] DevelopmentStatusInfo = null;

        /// <summary>
        /// The number of activity cycles performed on the location
        /// </summary>
        public int TotalActivityCyclesDone = 0;

        /// <summary>
        /// The total time taken for completing all activity cycles done on the location
        /// </summary>
        public double TotalActivityCycleTimeDone = 0;

        /// <summary>
        /// Statistics: the array of 2 X 3 rock types. First axis for direction: 0 = out of section, 1 = into section
        /// </summary>
        public long[,] StatisticTotalHauledKilos = new long[2, 3];

        /// <summary>
        /// Statistics: current of hauled rock
        /// </summary>
        internal long[,] StatisticCurrentHauledKilosForCurrentDay = new long[2, 3];

        /// <summary>
        /// Statistics: the tonns hauled for the current period
        /// </summary>
        internal long[] StatisticsCurrentHauledKilos = new long[3];

        /// <summary>
        /// Statistics: The number of rounds totally developed
        /// </summary>
        public int StatisticCurrentRounds = 0;

        /// <summary>
        /// Statistics: the length developed for the current period
        /// </summary>
        internal double StatisticCurrentMeters = 0;

        /// <summary>
        /// Statistics: the total distances to/from the section for loaders that has loaded at the section
        /// </summary>
        internal ValueInfo StatisticsCurrentHaulDistancesForLoaders = new ValueInfo();

        /// <summary>
        /// Statistics of general type
        /// </summary>
        public StatisticsList StatisticDateStatistics = new StatisticsList();

        /// <summary>
        /// If true, the face profile of the section must exist
        /// </summary>
        protected bool MustUseFaceProfile = true;

        /// <summary>
        /// Statistics amount of wait time for locations
        /// </summary>
        public InfoList StatisticWaitTimesForActivities = null;

        /// <summary>
        /// Statistics amount of work time locations
        /// </summary>
        public InfoList StatisticWorkTimesForActivities = null;

        /// <summary>
        /// Statistics number of activities done
        /// </summary>
        public InfoList StatisticNumberOfActivities = null;

        /// <summary>
        /// Statistics: the amount of time spent for activities
        /// </summary>
        public InfoList StatisticsTotalActivityTimes = new InfoList();

        /// <summary>
        /// The location where we start
        /// </summary>
        public BaseLocation StartDevelopmentLoc = null;

        /// <summary>
        /// The config of cement per meter
        /// </summary>
        public CementInfo[] CementData = null;

        /// <summary>
        /// the maximum drill length for all faces
        /// </summary>
        public double MaxDrillLength = 0;

        /// <summary>
        /// The start delay for the face
        /// </summary>
        public DistributionInfoList StartDelay = null;

        /// <summary>
        /// If true, the section can be worked on
        /// </summary>
        public bool EnableForWork = true;

        /// <summary>
        /// If greater than 0, overrides the Default Advance Length in the Face Profile.
        /// </summary>
        public double DefaultAdvanceLength = -1;

        /// <summary>
        /// Refernce to a predefined pre-check setting in the model
        /// </summary>
        public Guid ActivityPrecheckConfiguration = Guid.Empty;

        /// <summary>
        /// Statistics wait times
        /// </summary>
        public List<InfoList> StatisticPeriodicWaitTimesForActivities = null;
        /// <summary>
        /// Statistics work times
        /// </summary>
        public List<InfoList> StatisticPeriodicWorkTimesForActivities = null;
        /// <summary>
        /// The number of cycles performed
        /// </summary>
        public List<InfoList> StatisticPeriodicNumberOfActivities = null;
        /// <summary>
        /// Statistics data on all activities in each period
        /// </summary>
        public SequenceList StatisticsPeriodicActivities;

        /// <summary>
        /// The activity cycled defined for the section
        /// </summary>
        public ActivityCycleStatus ActivityCycleStatus;

        /// <summary>
        /// Period statistics of length done
        /// </summary>
        public List<ValueInfo> StatisticPeriodicLengthDone = null;

        /// <summary>
        /// Period statistics of blasted amount
        /// </summary>
        public List<AmountInfo> StatisticPeriodicBlastedAmount = null;

        /// <summary>
        /// Period statistics for produced kilos
        /// </summary>
        public List<AmountInfo> StatisticProducedKilosPerPeriod;

        /// <summary>
        /// Period statistics of hauled kilos
        /// </summary>
        public List<AmountInfo> StatisticsPeriodicHauledKilos = null;

        /// <summary>
        /// Statitics: the total distances to/from the section for loaders that has loaded at the section
        /// </summary>
        public List<ValueInfo> StatisticsPeriodicHaulDistancesForLoaders = null;

        /// <summary>
        /// Current produced kilos during last update
        /// </summary>
        public long[] StatisticCurrentProducedKilos = new long[2] { 0, 0 };

        /// <summary>
        /// If true, loading to truck is done at the location
        /// </summary>
        public bool LoadingToTruckIsDoneAtLocation;

        /// <summary>
        /// The start state of the face
        /// </summary>
        public StartState StartInfo;

        /// <summary>
        /// Develop with average length - concrete activity and such is skipped
        /// </summary>
        public static bool TestDevelopment = false;

        /// <summary>
        /// Groups that can be used for start delay grouping
        /// </summary>
        public IDGroupList StartDelayGroup = null;

        /// <summary>
        /// Stores the vakue how far into the future the calculation of priority was done
        /// </summary>
        public DateTime EndDateForPrecalculatedPriority;

        public int AssignedAtSerial;

        #endregion

        #region Private class fields

        /// <summary>
        /// A simple activity cycle designed for development, if TestDevelopment = true
        /// </summary>
        static ActivityCycle testDevelopmentCycle = null;

        /// <summary>
        /// Keep track of the length done at this section
        /// </summary>
        private double totalLengthDone = 0;

        /// <summary>
        /// Holds the activity cycle for the section
        /// </summary>
        private ActivityCycle cycle;

        /// <summary>
        /// Start time for an activity cycle
        /// </summary>
        internal double StartTime4ActivityCycle; //statistics

        /// <summary>
        /// Reference to the face at development. The activity cycle is performed on this.
        /// </summary>
        protected DevelopmentLocation CurrentFace = null;

        /// <summary>
        /// The total distance produced at location. There are headers where haulage is only developed
        /// </summary>
        private double productionDistance = 0;

        /// <summary>
        /// Limits which end a face may start from, as read by the Available setter,
        /// CanSectionBeAvailable and MustWaitUntilStart. It differs from
        /// currentDevelopmentDirection, which records the end actually used once a face exists.
        /// </summary>
        private DirectionEnum allowedDevelopmentDirection = DirectionEnum.Both;

        /// <summary>
        /// Keep track of the last section done. Used for calculating priority only every X meters
        /// </summary>
        private double LengthSincePriorityWasCalculated = 0;

        /// <summary>
        /// Statistics 
        /// </summary>
        internal double CurrentLengthDoneForPeriod = 0;

        /// <summary>
        /// Statistics 
        /// </summary>
        internal AmountInfo CurrentBlastedAmount = null;

        /// <summary>
        /// Reference to another Class Data which must be updated with the last Status of Activity
        ///  - IF the section was splitted at loading transport in two sections of development
        /// </summary>
        private ITransferActivity transferObject;

        /// <summary>
        /// Used for looking up the next section to develope
        /// </summary>
        private DevelopmentSectionData NextSectionToDevelopeAfterThis = null;


        #endregion

        #region Method: DevelopmentSectionData(SectionData, Location, Location, double)

        /// <summary>
        /// Marks the new section as a development section; SetType can later switch it between
        /// Development and Shaft while the simulator is stopped.
        /// </summary>
        public DevelopmentSectionData(SectionData sectionData, BaseLocation loc1, BaseLocation loc2, double length)
            : base(sectionData, loc1, loc2, length)
        {
            this.type = SectionTypeEnum.Development;
        }

        /// <summary>
        /// Constructor for deserializing a subclass.
        /// </summary>
        protected DevelopmentSectionData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Method: GetMetersPerDayPriority()

        /// <summary>
        /// Gives the metres still to produce per remaining day up to
        /// EndDateForPrecalculatedPriority; the automatic work modes in
        /// GetObjectToTransferActivityStatus prefer the highest value.
        /// </summary>
        internal double GetMetersPerDayPriority()
        {
            // An end date of DateTime.MaxValue gives the lowest possible priority, so such a
            // section loses every comparison in the automatic modes.
            if (this.EndDateForPrecalculatedPriority == DateTime.MaxValue)
                return Double.MinValue;
            // Example: ProductionDistance 100 and ProductionLengthDone 40 leave 60 to produce;
            // with 20 days left the result is 3.
            double missingLength = this.ProductionDistance - this.ProductionLengthDone;
            double daysLeft = (this.EndDateForPrecalculatedPriority - Simulator.Instance.CurrentSimulationDate).TotalDays;
            // Once the end date is reached or passed, dividing would give an infinite or negative
            // rate, so the highest possible priority is returned instead.
            if (daysLeft <= 0)
                return Double.MaxValue;
            return missingLength / daysLeft;
        }

        #endregion

        #region Method: FaceDone()

        /// <summary>
        /// One cycle is done. Calculate if the section is done and if it is not done, 
        /// create a new face and update the priority
        /// </summary>
        public virtual void FaceDone() //called from development location
        {
            double lengthDone = 0;

            // The time since StartTime4ActivityCycle was set is added to the cycle totals, and the
            // mark is then set to -1.
            TotalActivityCyclesDone += 1;
            TotalActivityCycleTimeDone += Simulator.Instance.CurrentSimulationTime - this.StartTime4ActivityCycle;
            this.StartTime4ActivityCycle = -1;

            MineLayout m = Simulator.Instance.Layout;

            // The advance for this cycle is the drill length done since the face's last reset. A
            // cycle that drilled nothing falls back to the section's DefaultAdvanceLength when it
            // is positive, else to the default of the face's cycle status.
            lengthDone = this.CurrentFace.ActivityCycleStatus.DoneDrillLengthSinceLastReset;
            if (lengthDone == 0)
                if (this.DefaultAdvanceLength > 0)
                    lengthDone = this.DefaultAdvanceLength;
                else
                    lengthDone = this.CurrentFace.ActivityCycleStatus.DefaultAdvanceLength;

            // Copies the face's flag into the private CanCalculatePriority field on each finished
            // cycle.
            this.CanCalculatePriority = this.CurrentFace.CanCalculatePriority;
            double rest = 0;
            // rest is the part of this advance lying past the section end, computed only when the
            // new total comes within MinLengthLimit of Distance. Example: Distance 50, 46 done and
            // an advance of 5 give rest 1; an advance that ends just short of 50 gives a negative
            // value, which is clamped to 0.
            if (this.TotalLengthDone + lengthDone + MineLocation.MinLengthLimit > this.Distance)
            {
                rest = totalLengthDone + lengthDone - Distance;
                if (rest < 0)
                    rest = 0;
            }
            // Goes through the TotalLengthDone setter, which rounds the value, updates period
            // statistics and, once within MinLengthLimit of Distance, clamps to Distance and sets
            // SectionDone. The section can therefore be finished by this line.
            this.TotalLengthDone += lengthDone;

            // The face elevation is interpolated linearly along the section, with the height
            // difference negated when development started at EndLoc. Example: StartLoc at 100,
            // EndLoc at 90, Distance 50 and 25 done give 100 + 0.5 × (-10) = 95 from StartLoc, and
            // 90 + 0.5 × 10 = 95 from EndLoc.
            double lengthZDiff = this.EndLoc.Zelevation - this.StartLoc.Zelevation;
            if (this.StartDevelopmentLoc == this.EndLoc)
                lengthZDiff = -lengthZDiff;
            this.CurrentFace.Zelevation =
                this.StartDevelopmentLoc.Zelevation + totalLengthDone / (double)Distance * lengthZDiff;

            // && binds before ||, so the closest intersection is rechecked in the one cycle whose
            // advance first carries the total past MinimumLTSectionLengthInIntersection, or
            // whenever the section is done. Example with a threshold of 10: 8 before and 4 now
            // gives 12, so it is rechecked, and the next cycle does not recheck.
            if (this.TotalLengthDone >= GeneralSettings.MinimumLTSectionLengthInIntersection &&
                this.TotalLengthDone - lengthDone < GeneralSettings.MinimumLTSectionLengthInIntersection ||
                this.SectionDone)
                if (this.CurrentFace.ClosestValidIntersection != null)
                    m.CheckAndRecalculateClosestValidIntersection(this.CurrentFace.ClosestValidIntersection);

            // With a 3D engine, each vehicle at the face records an event, and while the section
            // is open the pending Append event is set to the new total length.
            if (Simulator.Instance.Does3DEngineExist)
            {
                List<MineVehicleProcess> vehList = Simulator.Instance.Vehicles.GetVehiclesOnLocation(this.CurrentFace);
                for (int i = 0; i < vehList.Count; i++)
                {
                    vehList[i].Add3DEventForVehicleAtLocation(this.CurrentFace);
                }
                if (this.SectionDone == false)
                    Add3DEvent(SimEvent.SimEventEnum.Append, this.TotalLengthDone, this.StartDevelopmentLoc.ID);
            }

            if (this.CurrentFace != null)
            {
                this.StartDevelopmentLoc.FindSection(this.CurrentFace, false, false); // this will add the current section to the CurrentFace
                // Every section attached to the face grows by the advance minus the overshoot, so
                // the part past the section end is not added. Example: an advance of 5 with rest 1
                // adds 4, and with rest 0 the full 5 is added.
                UpdateSectionDistances(this.CurrentFace, (lengthDone > rest ? lengthDone - rest : lengthDone));
            }

            // Reaching Distance ends this face. Only a total reading above Distance hands rest to
            // a following section, chosen by GetObjectToTransferActivityStatus and kept in
            // transferObject for later use.
            if (TotalLengthDone >= this.Distance)
            {
                if (TotalLengthDone > this.Distance)
                {
                    if (this.transferObject == null)
                        this.transferObject = this.GetObjectToTransferActivityStatus(this.CurrentFace.ActivityCycleStatus);
                    if (this.transferObject != null)
                    {
                        // The transfer target is cast to DevelopmentSectionData, so a
                        // TransferObject set from outside must be one. Its face, if it has one, is
                        // made available in the layout.
                        DevelopmentSectionData dsd = (DevelopmentSectionData)this.transferObject;
                        if (dsd.CurrentFace != null)
                            dsd.CurrentFace.AvailableInLayout = true;

                        SequenceObject lastSeqObj = null;
                        // When the remainder is longer than the next section's whole production
                        // distance, the next section takes its StartedTime from this section's
                        // last sequence entry for the first activity type in the cycle.
                        if (dsd.ProductionDistance < rest)
                        {
                            lastSeqObj = this.StatisticsSequence.LastIndexOf(this.Cycle[0].Type);
                            if (lastSeqObj != null)
                                dsd.StartedTime = lastSeqObj.StartTime;
                        }

                        // The remainder continues from the far end, which is EndLoc normally and
                        // StartLoc when development started at EndLoc. UpdateLengthDone then
                        // either finishes the next section or creates its face there.
                        BaseLocation fromLoc = this.EndLoc;
                        if (this.StartDevelopmentLoc == this.EndLoc)
                            fromLoc = this.StartLoc;
                        dsd.UpdateLengthDone(rest, fromLoc);

                        // If the remainder also finished the next section, that section's sequence
                        // statistics receive this section's entries from lastSeqObj onward, read
                        // with GetNext. lastSeqObj is non-null only when the branch above found an
                        // entry.
                        if (dsd.SectionDone == true)
                            while (lastSeqObj != null)
                            {
                                dsd.StatisticsSequence.Add(lastSeqObj);
                                lastSeqObj = this.StatisticsSequence.GetNext();
                            }
                    }
                }
                // With the face reference cleared, CurrentActivityStatusAtFace returns null and a
                // later CreateFace is not blocked by an existing face. The simulator then checks
                // whether the whole run is finished.
                this.CurrentFace = null;
                Simulator.Instance.CheckIfFinished();
            }
            else
            {
                // Priority recalculation is throttled by advanced length. The accumulator is a
                // double, so x / 11 * 11 gives back x, and once at least 11 has built up the
                // accumulator drops to about zero and the face recalculates its priority. For
                // example, 6 + 6 = 12 triggers a recalculation and a reset, while 6 alone does
                // not.
                this.LengthSincePriorityWasCalculated += lengthDone;
                int m2 = 11;
                if ((int)(this.LengthSincePriorityWasCalculated / m2) > 0)
                {
                    this.LengthSincePriorityWasCalculated -= this.LengthSincePriorityWasCalculated / m2 * m2;
                    this.CurrentFace.CalculatePriority();
                }
            }
        }

        #endregion

        #region Method: Verify(MineLayout)

        /// <summary>
        /// Adds section checks after the base checks. A section already marked done skips them.
        /// Errors are gathered in one string, one line per problem, and any error makes the result
        /// false.
        /// </summary>
        public override bool Verify(MineLayout ml, out string error)
        {
            error = "";
            if (base.Verify(ml, out error) == false)
                return false;

            if (this.sectionDone == false)
            {
                // An undeveloped section needs a cycle with at least one activity, and when
                // MustUseFaceProfile is set it also needs a face profile found under FaceID.
                if (this.Cycle == null || this.Cycle.Count == 0)
                    error += "No activities exist for the section!\n";
                else
                    if (this.MustUseFaceProfile == true)
                    {
                        FaceProfile fp = Simulator.Instance.FaceProfiles.FindProfile(this.FaceID);
                        if (fp == null)
                            error += String.Format("The face with ID {0} is not found for section {1}!\n", this.FaceID, this.Name);
                    }
            }
            if (error != "")
                return false;
            return true;
        }

        #endregion

        #region Method: Reset()

        /// <summary>
        /// Resets the section to its first state
        /// </summary>
        public override void Reset()
        {
            // Returns the section to an undeveloped, unavailable state with no fixed direction.
            // Any face is terminated and removed from the layout, and current and periodic
            // statistics are cleared. The backing fields are written directly, so the side effects
            // of the SectionDone and Available setters do not run here.
            base.Reset();

            this.available = false;
            this.sectionDone = false;
            this.currentDevelopmentDirection = DirectionEnum.Both;
            this.StartDevelopmentLoc = null;
            this.StartedTime = -1.0;
            this.FinishTime = -1.0;

            if (this.CurrentFace != null)
            {
                MineLayout ml = Simulator.Instance.Layout;

                if (this.CurrentFace != null)
                {
                    this.CurrentFace.terminate();
                    ml.RemoveLocation(this.CurrentFace);
                }
                this.CurrentFace = null;
            }

            totalLengthDone = 0;

            this.TotalActivityCyclesDone = 0;
            this.TotalActivityCycleTimeDone = 0;

            // The hauled-kilo arrays are zeroed in place for both directions and all three
            // rock-type slots.
            this.StatisticTotalHauledKilos[0, 0] = this.StatisticTotalHauledKilos[1, 0] = 0;
            this.StatisticTotalHauledKilos[0, 1] = this.StatisticTotalHauledKilos[1, 1] = 0;
            this.StatisticTotalHauledKilos[0, 2] = this.StatisticTotalHauledKilos[1, 2] = 0;
            this.StatisticCurrentHauledKilosForCurrentDay[0, 0] = this.StatisticCurrentHauledKilosForCurrentDay[1, 0] = 0;
            this.StatisticCurrentHauledKilosForCurrentDay[0, 1] = this.StatisticCurrentHauledKilosForCurrentDay[1, 1] = 0;
            this.StatisticCurrentHauledKilosForCurrentDay[0, 2] = this.StatisticCurrentHauledKilosForCurrentDay[1, 2] = 0;
            this.StatisticsCurrentHauledKilos[0] = this.StatisticsCurrentHauledKilos[1] = this.StatisticsCurrentHauledKilos[2] = 0;
            this.StatisticCurrentRounds = 0;
            this.StatisticCurrentMeters = 0;
            this.StatisticDateStatistics = new StatisticsList();
            // The per-activity InfoLists are set to null. The Available setter creates them again
            // when it runs for this section with no face.
            this.StatisticWaitTimesForActivities = null;
            this.StatisticNumberOfActivities = null;
            this.StatisticWorkTimesForActivities = null;
            this.StatisticProducedKilosPerPeriod = new List<AmountInfo>();
            this.StatisticCurrentProducedKilos[0] = this.StatisticCurrentProducedKilos[1] = 0;

            // Pending 3D events are discarded so that a new run starts without updates left over
            // from the previous one.
            if (this.SimEvents != null)
                this.SimEvents.Clear();

            if (this.StatisticPeriodicWaitTimesForActivities != null)
                this.StatisticPeriodicWaitTimesForActivities = null;
            this.StatisticPeriodicWorkTimesForActivities = null;
            this.StatisticPeriodicNumberOfActivities = null;

            this.CurrentLengthDoneForPeriod = 0;
            if (this.StatisticPeriodicLengthDone != null)
                this.StatisticPeriodicLengthDone = null;
            if (this.StatisticPeriodicBlastedAmount != null)
                this.StatisticPeriodicBlastedAmount = null;
            if (this.StatisticsPeriodicHauledKilos != null)
                this.StatisticsPeriodicHauledKilos = null;
        }

        #endregion

        #region Method: CollectStatistics()

        /// <summary>
        /// Run at the end of a report period. Each current counter that holds data is stored in its
        /// periodic list under Simulator.Instance.CurrentPeriod, and the counter is then restarted.
        /// Periodic lists are created on first use, so they stay null for sections that never
        /// record data.
        /// </summary>
        public override void CollectStatistics()
        {
            base.CollectStatistics();

            // A period with no produced kilos in either slot adds no entry, but both counters are
            // zeroed either way.
            if (this.StatisticCurrentProducedKilos[0] > 0 || this.StatisticCurrentProducedKilos[1] > 0)
            {
                AmountInfo ai = new AmountInfo(Simulator.Instance.CurrentPeriod,
                    new long[] { this.StatisticCurrentProducedKilos[0], this.StatisticCurrentProducedKilos[1] });
                if (this.StatisticProducedKilosPerPeriod == null)
                    this.StatisticProducedKilosPerPeriod = new List<AmountInfo>();
                this.StatisticProducedKilosPerPeriod.Add(ai);
            }
            this.StatisticCurrentProducedKilos[0] = this.StatisticCurrentProducedKilos[1] = 0;


            // The finished InfoList objects themselves are stored, and fresh ones take their
            // place, so later updates do not reach the stored period data. A list that is still
            // null, as before the section first became available, records nothing.
            if (this.StatisticWaitTimesForActivities != null && StatisticWaitTimesForActivities.Count > 0)
            {
                if (StatisticPeriodicWaitTimesForActivities == null)
                    this.StatisticPeriodicWaitTimesForActivities = new List<InfoList>();
                StatisticWaitTimesForActivities.Period = Simulator.Instance.CurrentPeriod;
                this.StatisticPeriodicWaitTimesForActivities.Add(StatisticWaitTimesForActivities);
                this.StatisticWaitTimesForActivities = new InfoList();
            }

            if (this.StatisticWorkTimesForActivities != null && StatisticWorkTimesForActivities.Count > 0)
            {
                if (StatisticPeriodicWorkTimesForActivities == null)
                    this.StatisticPeriodicWorkTimesForActivities = new List<InfoList>();
                StatisticWorkTimesForActivities.Period = Simulator.Instance.CurrentPeriod;
                this.StatisticPeriodicWorkTimesForActivities.Add(StatisticWorkTimesForActivities);
                this.StatisticWorkTimesForActivities = new InfoList();
            }

            if (this.StatisticNumberOfActivities != null && StatisticNumberOfActivities.Count > 0)
            {
                if (StatisticPeriodicNumberOfActivities == null)
                    this.StatisticPeriodicNumberOfActivities = new List<InfoList>();
                StatisticNumberOfActivities.Period = Simulator.Instance.CurrentPeriod;
                this.StatisticPeriodicNumberOfActivities.Add(StatisticNumberOfActivities);
                this.StatisticNumberOfActivities = new InfoList();
            }

            // Length done in the period is stored as one value and then cleared; a period with no
            // length adds no entry.
            if (this.CurrentLengthDoneForPeriod != 0)
            {
                if (this.StatisticPeriodicLengthDone == null)
                    this.StatisticPeriodicLengthDone = new List<ValueInfo>();
                ValueInfo l = new ValueInfo(Simulator.Instance.CurrentPeriod, this.CurrentLengthDoneForPeriod);
                this.StatisticPeriodicLengthDone.Add(l);
                this.CurrentLengthDoneForPeriod = 0;
            }

            // The three blasted amounts are copied into a new array, and setting the accumulator
            // to null starts the next period empty.
            if (this.CurrentBlastedAmount != null)
            {
                if (this.StatisticPeriodicBlastedAmount == null)
                    this.StatisticPeriodicBlastedAmount = new List<AmountInfo>();
                AmountInfo a = new AmountInfo(Simulator.Instance.CurrentPeriod,
                    new long[] { this.CurrentBlastedAmount.Amount[0], this.CurrentBlastedAmount.Amount[1], this.CurrentBlastedAmount.Amount[2] });
                this.StatisticPeriodicBlastedAmount.Add(a);
                this.CurrentBlastedAmount = null;
            }

            // Only the first two of the three hauled slots decide whether an entry is made; the
            // third is stored with them but cannot trigger an entry alone. The array is replaced
            // rather than zeroed, so the one handed to AmountInfo is not changed here afterwards.
            if (this.StatisticsCurrentHauledKilos[0] > 0 ||
                this.StatisticsCurrentHauledKilos[1] > 0)
            {
                if (this.StatisticsPeriodicHauledKilos == null)
                    this.StatisticsPeriodicHauledKilos = new List<AmountInfo>();
                AmountInfo a = new AmountInfo(Simulator.Instance.CurrentPeriod, this.StatisticsCurrentHauledKilos);
                this.StatisticsPeriodicHauledKilos.Add(a);
                this.StatisticsCurrentHauledKilos = new long[3];
            }

            // The stored value is the accumulated Value divided by the accumulator's Period field.
            // For example, Value 1200 with Period 4 stores 300. Both fields are then zeroed.
            if (this.StatisticsCurrentHaulDistancesForLoaders.Value > 0)
            {
                if (this.StatisticsPeriodicHaulDistancesForLoaders == null)
                    this.StatisticsPeriodicHaulDistancesForLoaders = new List<ValueInfo>();
                ValueInfo v = new ValueInfo(Simulator.Instance.CurrentPeriod,
                    this.StatisticsCurrentHaulDistancesForLoaders.Value / this.StatisticsCurrentHaulDistancesForLoaders.Period);
                this.StatisticsPeriodicHaulDistancesForLoaders.Add(v);
                this.StatisticsCurrentHaulDistancesForLoaders.Value = this.StatisticsCurrentHaulDistancesForLoaders.Period = 0;
            }
        }

        #endregion

        #region Method: CanSectionBeAvailable()

        /// <summary>
        /// Returns true at once for a section that is done or already available. Otherwise the
        /// start date must have been reached, all Triggered dependencies must be done, and an end
        /// it may start from must be available in the layout. treatLocationAsAvailable lets the
        /// caller count one location as open before it is, which is how the far-end searches test
        /// neighbours.
        /// </summary>
        public bool CanSectionBeAvailable(BaseLocation treatLocationAsAvailable)
        {
            if (this.sectionDone == false && this.available == false)
            {
                if (this.TheSectionData.UseStartdate == true && Simulator.Instance.CurrentSimulationDate < this.TheSectionData.StartDate)
                    return false;
                if (this.DependentMasterObjects != null && this.DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Triggered) == false)
                    return false;

                MineLayout m = Simulator.Instance.Layout;
                BaseLocation endLoc = null;

                // With Both, StartLoc is tried first and then EndLoc; either one is enough.
                if (this.AllowedDevelopmentDirection == DirectionEnum.Both)
                {
                    endLoc = this.StartLoc;
                    if (endLoc.AvailableInLayout == true || endLoc == treatLocationAsAvailable)
                        return true;

                    endLoc = this.EndLoc;
                    if (endLoc.AvailableInLayout == true || endLoc == treatLocationAsAvailable)
                        return true;
                }
                else
                {
                    if (this.AllowedDevelopmentDirection == DirectionEnum.FromStartLoc)
                        endLoc = this.StartLoc;
                    else
                        endLoc = this.EndLoc;
                    if (endLoc.AvailableInLayout == true || endLoc == treatLocationAsAvailable)
                        return true;
                }
            }
            else
                return true;
            return false;
        }

        #endregion

        #region Method: GetNextSectionAfterCurrentSection()

        /// <summary>
        /// Finds an undeveloped section to continue with at the far end of this one. A found result
        /// is cached in NextSectionToDevelopeAfterThis and returned on later calls without being
        /// checked again.
        /// </summary>
        public DevelopmentSectionData GetNextSection()
        {
            if (NextSectionToDevelopeAfterThis != null)
            {
                return this.NextSectionToDevelopeAfterThis;
            }
            // The direction is fixed only by CreateFace, so while it is still Both there is no far
            // end to search from.
            if (this.currentDevelopmentDirection == DirectionEnum.Both)
                return null;

            MineLayout m = Simulator.Instance.Layout;
            // The far end is EndLoc when developing from StartLoc and StartLoc otherwise.
            BaseLocation endLoc = this.StartLoc;
            if (this.currentDevelopmentDirection == DirectionEnum.FromStartLoc)
                endLoc = this.EndLoc;

            DevelopmentSectionData ds = null;

            RockProfile rp = null;

            RockProfile rpForSectionToActivate = null;
            // When this section has a rock profile, candidates that also have one must share its
            // rock type.
            if (this.RockProfileID != Guid.Empty)
                rpForSectionToActivate = Simulator.Instance.RockProfiles.FindProfile(this.RockProfileID);


            foreach (KeyValuePair<Guid, List<MineSection>> kv in endLoc.Sections)
            {
                for (int i = 0; i < kv.Value.Count; i++)
                {
                    // A candidate is a development or shaft section other than this one that could
                    // become available with the far end counted as open, is enabled for work, is
                    // not done and has no started face. Sections of these two types are cast
                    // directly to DevelopmentSectionData.
                    if (kv.Value[i].Type == MineSection.SectionTypeEnum.Development ||
                        kv.Value[i].Type == MineSection.SectionTypeEnum.Shaft)
                    {
                        if (kv.Value[i] != this)
                        {
                            ds = (DevelopmentSectionData)kv.Value[i];

                            if (ds.CanSectionBeAvailable(endLoc) == true)
                            {
                                if (ds.EnableForWork == true)
                                {
                                    if (ds.sectionDone == false)
                                    {
                                        if (ds.CurrentFace == null || ds.CurrentFace.Started == false)
                                        {
                                            // The candidate is cached first and kept only if the
                                            // rock types match or either section lacks a rock
                                            // profile. A mismatch clears the cache and the search
                                            // goes on. For example, a section with no rock profile
                                            // takes the first candidate.
                                            this.NextSectionToDevelopeAfterThis = ds;

                                            if (rpForSectionToActivate == null || ds.RockProfileID == Guid.Empty)
                                                return ds;

                                            rp = Simulator.Instance.RockProfiles.FindProfile(ds.RockProfileID);

                                            if (rpForSectionToActivate.Rocktype == rp.Rocktype)
                                                return ds;
                                            else
                                                this.NextSectionToDevelopeAfterThis = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        #region Method: MustWaitUntilStart()

        /// <summary>
        /// Returns true only when the section is not done and its start date lies in the future;
        /// every other path returns false. For a section not yet available whose triggers are done,
        /// it may also set Available to true through the property setter, which can create a face.
        /// </summary>
        public bool MustWaitUntilStart()
        {
            if (this.SectionDone == false)
            {
                if (this.TheSectionData.UseStartdate == true && Simulator.Instance.CurrentSimulationDate < this.TheSectionData.StartDate)
                    return true;
                if (this.DependentMasterObjects != null && this.DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Triggered) == false)
                    return false;

                if (this.Available == true)
                    return false;

                // The sections at the allowed starting end are examined; with Both, StartLoc comes
                // first.
                Dictionary<Guid, List<MineSection>> endLocSections = null;
                MineLayout m = Simulator.Instance.Layout;
                bool sectionFound = false;
                switch (this.AllowedDevelopmentDirection)
                {
                    case DirectionEnum.FromStartLoc:
                        endLocSections = this.StartLoc.Sections;
                        break;
                    case DirectionEnum.FromEndLoc:
                        endLocSections = this.EndLoc.Sections;
                        break;
                    case DirectionEnum.Both:
                        endLocSections = this.StartLoc.Sections;
                        break;
                }
                bool firstLoop = true;
                int loopCount = 0;
                // Counts the sections at that location that have no Route. Exactly one such
                // section is enough to make this section available.
                while (sectionFound == false)
                {
                    loopCount = 0;
                    foreach (KeyValuePair<Guid, List<MineSection>> kv in endLocSections)
                    {
                        for (int i = 0; i < kv.Value.Count; i++)
                        {
                            if (kv.Value[i].Route == null)
                            {
                                loopCount++;
                            }
                        }
                    }
                    if (loopCount == 1)
                    {
                        this.Available = true;
                    }
                    else
                    {
                        // Otherwise, another route-less section that is not a development section,
                        // or is a done one, makes this section available, and both loops stop at
                        // the first such section.
                        foreach (KeyValuePair<Guid, List<MineSection>> kv in endLocSections)
                        {
                            for (int i = 0; i < kv.Value.Count; i++)
                            {
                                if (kv.Value[i] != this)
                                {
                                    if(kv.Value[i].Route == null)
                                    if ((kv.Value[i] is DevelopmentSectionData) == false ||
                                        ((DevelopmentSectionData)kv.Value[i]).SectionDone == true)
                                    {
                                        this.Available = true;
                                        break;
                                    }
                                }
                            }
                            if (this.Available == true)
                                break;
                        }
                    }
                    // With direction Both the loop runs a second time, reading
                    // EndLoc.Sections on the second pass.
                    if (firstLoop == true && this.Available == false && this.AllowedDevelopmentDirection == DirectionEnum.Both)
                        endLocSections = this.EndLoc.Sections;
                    else
                        sectionFound = true;
                    firstLoop = false;
                }//while
            }//if not developed
            return false;
        }

        #endregion

        #region Method: UpdateSectionDistances(BaseLocation, double)

        /// <summary>
        /// Update all sections in the end-location and update distances
        /// </summary>
        /// <param name="loc">Location whose sections are updated</param>
        /// <param name="lengthIncrease">Produced length</param>
        private void UpdateSectionDistances(BaseLocation loc, double lengthIncrease)
        {
            // Every section in loc's table grows by lengthIncrease, whatever its type. Called with
            // the face, this lengthens the sections attached to it.
            MineSection s = null;
            foreach (KeyValuePair<Guid, List<MineSection>> kv in loc.Sections)
            {
                for (int i = 0; i < kv.Value.Count; i++)
                {
                    s = kv.Value[i];
                    s.Distance += lengthIncrease;
                }
            }
        }

        #endregion

        #region Method DependentMasterDone(IDependentMaster, TriggerOnEnum, LinkActionTypeEnum)

        /// <summary>
        /// Handles one finished master dependency. Debug logging happens only when dependency
        /// debugging is on and the debug filter selects this section.
        /// </summary>
        public override void DependentMasterDone(IDependentMaster master, TriggerOnEnum trigger, LinkActionTypeEnum linkActionType)
        {
            base.DependentMasterDone(master, trigger, linkActionType);
            if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None  &&
                (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.Dependencies) != 0 &&
                Simulator.DebugFilters.ShallDebugLocationOrSection(this.ID) == true)
            {
                Simulator._logger.InfoFormat("--Time:{0}; Loc {1} triggered by master {2} on {3}. Undone triggers {4}",
                    Simulator.Instance.CurrentSimulationTime, this.Name, master.ID, linkActionType, DependentMasterObjects.GetNumberOfUndone(linkActionType));
            }
            // Blocked links need no action. Once all Triggered links are done the section becomes
            // available, which may create a face through the Available setter. Once all
            // route-preventing links are done, the section is no longer used for transport and the
            // routes through it are removed from the layout.
            switch (linkActionType)
            {
                case LinkActionTypeEnum.Blocked: return;
                case LinkActionTypeEnum.Triggered:
                    if (this.DependentMasterObjects.IsAllDoneForType(linkActionType) == true)
                        this.Available = true;
                    break;
                case LinkActionTypeEnum.LinksPreventingRoute:
                    if (this.DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.LinksPreventingRoute) == true)
                    {
                        this.CanBeUsedForTransport = false;
                        Simulator.Instance.Layout.RemoveRoutesWithSection(this);
                    }
                    break;
            }
        }

        #endregion

        #region Method: GetObjectToTransferActivityStatus(ActivityCycleStatus)

        /// <summary>
        /// Chooses the section that receives the overshoot and activity status when this face runs
        /// past the section end. Returns null under plugin work mode, when the far end's section
        /// table has a single entry, or when no suitable unstarted section of the same type and
        /// activity cycle GUID exists there.
        /// </summary>
        public ITransferActivity GetObjectToTransferActivityStatus(ActivityCycleStatus actCycle)
        {
            if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin == true)
            {
                return null;
            }

            Dictionary<Guid, List<MineSection>> sectionList = null;
            int i = 0;
            BaseLocation toLoc = null;

            if (this.currentDevelopmentDirection == DirectionEnum.FromStartLoc)
            {
                toLoc = this.EndLoc;
                sectionList = this.EndLoc.Sections;
            }
            else
            {
                toLoc = this.StartLoc;
                sectionList = this.StartLoc.Sections;
            }

            if (sectionList.Count == 1)
                return null; // no section further on, if there is only one

            List<DevelopmentSectionData> dsList = this.GetDevelopmentSectionsAfterThis(toLoc, true, 0);
            if (dsList.Count > 0)
            {
                List<DevelopmentSectionData> resultList = new List<DevelopmentSectionData>(5);
                List<double> sectionPriority = new List<double>(5);

                double lowestvalue;
                bool stop;
                int best;
                for (i = 0; i < dsList.Count; i++)
                {
                    // Only candidates that share this section's activity cycle GUID are kept. Each
                    // one's priority follows the work mode: UserPriority in advanced manual mode,
                    // metres per day in the standard automatic and metres-per-day modes, and 0
                    // otherwise. Priorities are added only when no plugin ID is set.
                    Guid value = dsList[i].Cycle.GUID;
                    if (value.Equals(this.Cycle.GUID) == true)
                    {
                        double maxLength = dsList[i].Distance;
                        resultList.Add(dsList[i]);
                        double tmp = 0;
                        value = Simulator.Instance.Settings.WorkModeInfo.PluginID;
                        if (value.Equals(Guid.Empty))
                        {
                            switch ((WorkModeEnum)Simulator.Instance.Settings.WorkModeInfo.WorkMode)
                            {
                                case WorkModeEnum.WorkmodeAdvancedManual:
                                    tmp = dsList[i].UserPriority;
                                    break;
                                case WorkModeEnum.WorkmodeStandardAutomatic:
                                case WorkModeEnum.WorkmodeMetersPerDay:
                                    tmp = dsList[i].GetMetersPerDayPriority();
                                    break;
                                default:
                                    tmp = 0;
                                    break;
                            }
                            sectionPriority.Add(tmp);
                        }
                    }
                }
                if (resultList.Count > 0)
                {
                    stop = false;
                    // The starting value is MaxValue in manual mode, where the lower value wins,
                    // and MinValue otherwise, where the higher value wins.
                    lowestvalue = Double.MinValue;
                    Guid value = Simulator.Instance.Settings.WorkModeInfo.PluginID;
                    if (value.Equals(Guid.Empty) && Simulator.Instance.Settings.WorkModeInfo.WorkMode == (int)WorkModeEnum.WorkmodeAdvancedManual)
                    {
                        lowestvalue = Double.MaxValue;
                    }

                    // The first candidate from the same SectionData as this section wins outright
                    // and stops the open comparison, although later candidates from that same
                    // SectionData can still replace it by priority. Before that, every candidate
                    // competes by priority. Example in manual mode: UserPriority 3 and 1, neither
                    // from the same SectionData, select index 1. Other work modes, or a set plugin
                    // ID, select index 0.
                    best = -1;
                    for (i = 0; i < resultList.Count; i++)
                        if (!stop && resultList[i].TheSectionData.ID == this.TheSectionData.ID)
                        {
                            lowestvalue = sectionPriority[i];
                            best = i;
                            stop = true;
                        }
                        else if (!stop || stop && resultList[i].TheSectionData.ID == this.TheSectionData.ID)
                        {
                            value = Simulator.Instance.Settings.WorkModeInfo.PluginID;
                            if (value.Equals(Guid.Empty) == true)
                            {
                                switch ((WorkModeEnum)Simulator.Instance.Settings.WorkModeInfo.WorkMode)
                                {
                                    case WorkModeEnum.WorkmodeAdvancedManual:
                                        if (sectionPriority[i] < lowestvalue)
                                        {
                                            lowestvalue = sectionPriority[i];
                                            best = i;
                                        }
                                        break;
                                    case WorkModeEnum.WorkmodeStandardAutomatic:
                                    case WorkModeEnum.WorkmodeMetersPerDay:
                                        // lowestvalue is negative for this
                                        if (sectionPriority[i] > lowestvalue || lowestvalue == Double.MinValue)
                                        {
                                            lowestvalue = sectionPriority[i];
                                            best = i;
                                        }
                                        break;
                                    default:
                                        best = 0;
                                        break;
                                }//switch
                            }
                            else
                                best = 0;
                        }
                    return resultList[best];
                }
            }
            return null;
        }

        #endregion

        #region Method: TransferStatus(ActivityCycleStatus, ActivityStatus)

        /// <summary>
        /// Copies one activity's progress from another face into this section's cycle status, first
        /// creating that status from Cycle at index 0 if needed. Only an activity with the same
        /// type, type id and round settings is updated; otherwise false is returned.
        /// </summary>
        public bool TransferStatus(ActivityCycleStatus cycleStatus, ActivityStatus actStat)
        {
            if (this.ActivityCycleStatus == null)
                this.ActivityCycleStatus = new ActivityCycleStatus(this.Cycle, 0, cycleStatus.LoadingTransportLockMode);

            ActivityStatus a = this.ActivityCycleStatus.FindActivity(actStat.TheActivity.Type, actStat.TheActivity.ActivityTypeID);
            if (a != null && a.TheActivity.EqualsToRoundSettings(actStat.TheActivity) == true)
            {
                a.CurrentInterval = actStat.CurrentInterval;
                // LastDoneAtAccumulatedLength is stored relative to the source's accumulated drill
                // length. For example, last done at 30 with 34 accumulated becomes -4.
                // UpdateLengthDone later adds the carried-over length to the face's accumulated
                // values.
                a.LastDoneAtAccumulatedLength = actStat.LastDoneAtAccumulatedLength -
                    actStat.AccumulatedDrillLength;
                a.DoneRounds = actStat.DoneRounds;
                return true;
            }
            return false;
        }

        #endregion

        #region Method: DoesMoreDevelopmentSectionsExistAfterThis()

        /// <summary>
        /// Uses the same candidate test as GetNextSection at the far end, but without rock-type
        /// matching or caching, and returns true at the first match.
        /// </summary>
        public bool DoesMoreDevelopmentSectionsExistAfterThis()
        {
            if (this.currentDevelopmentDirection == DirectionEnum.Both)
                return false;
            
            MineLayout m = Simulator.Instance.Layout;
            BaseLocation endLoc = this.StartLoc;
            if (this.currentDevelopmentDirection == DirectionEnum.FromStartLoc)
                endLoc = this.EndLoc;

            DevelopmentSectionData ds = null;
            foreach (KeyValuePair<Guid, List<MineSection>> kv in endLoc.Sections)
            {
                for (int i = 0; i < kv.Value.Count; i++)
                {
                    if (kv.Value[i].Type == MineSection.SectionTypeEnum.Development ||
                        kv.Value[i].Type == MineSection.SectionTypeEnum.Shaft)
                    {
                        if (kv.Value[i] != this)
                        {
                            ds = (DevelopmentSectionData)kv.Value[i];

                            if (ds.CanSectionBeAvailable(endLoc) == true)
                            {
                                if (ds.EnableForWork == true)
                                {
                                    if (ds.sectionDone == false)
                                    {
                                        if (ds.CurrentFace == null || ds.CurrentFace.Started == false)
                                            return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        #region Method: UpdateLengthDone(double)

        /// <summary>
        /// Applies a length carried over from a neighbouring section, starting at fromLoc. The
        /// length is rounded to one decimal and capped at Distance. If what then remains is within
        /// MinLengthLimit the section is finished; otherwise a face is created at fromLoc and all
        /// its activities' accumulated lengths move forward by the same amount. Example: Distance
        /// 40 with 3.04 carried over leaves 3.0 done and a new face.
        /// </summary>
        public void UpdateLengthDone(double newLength, BaseLocation fromLoc)
        {
            newLength = Math.Round(newLength, 1);
            if (newLength > this.Distance)
                newLength = this.Distance;

            this.CurrentLengthDoneForPeriod += newLength;
            // This writes the backing field and bypasses the TotalLengthDone setter, so the
            // statistics counters are updated here directly.
            this.totalLengthDone += Math.Round(newLength, 2);

            if ((this.totalLengthDone + MineLocation.MinLengthLimit) >= this.Distance)
            {
                this.totalLengthDone = this.Distance;
                this.SectionDone = true;
            }
            else
            {
                // CreateFace throws unless the section is marked available and fromLoc is
                // available in the layout.
                CreateFace(fromLoc);
                for (int i = 0; i < this.CurrentFace.ActivityCycleStatus.Count; i++)
                {
                    this.CurrentFace.ActivityCycleStatus[i].AccumulatedDrillLength += newLength;
                    this.CurrentFace.ActivityCycleStatus[i].LastDoneAtAccumulatedLength += newLength;
                }
            }

            this.StatisticCurrentMeters += newLength;

        }

        #endregion

        #region Method: GetDevelopmentSectionsAfterThis(endLoc, equalType, sectionState)

        /// <summary>
        /// Lists candidate sections at endLoc for continuing development, and returns an empty list
        /// while the direction is Both and the section is not done. equalType true keeps sections
        /// of this section's own Type, and false keeps every non-Boundary section. sectionState 0
        /// asks for sections without a started face and 1 for sections with one; any other value
        /// yields an empty list.
        /// </summary>
        public List<DevelopmentSectionData> GetDevelopmentSectionsAfterThis(BaseLocation endLoc, bool equalType, byte sectionState)
        {
            List<DevelopmentSectionData> lds = new List<DevelopmentSectionData>();

            if (this.currentDevelopmentDirection != DirectionEnum.Both || this.sectionDone == true)
            {
                if (endLoc.Sections != null)
                {
                    DevelopmentSectionData ds = null;
                    foreach (KeyValuePair<Guid, List<MineSection>> kv in endLoc.Sections)
                    {
                        for (int i = 0; i < kv.Value.Count; i++)
                        {
                            if (kv.Value[i] != this)
                            {
                                if ((equalType == true && kv.Value[i].Type == Type) ||
                                    (equalType == false && kv.Value[i].Type != MineSection.SectionTypeEnum.Boundary))
                                {
                                    ds = (DevelopmentSectionData)kv.Value[i];

                                    if (ds.CanSectionBeAvailable(endLoc) == true)
                                    {
                                        if (ds.EnableForWork == true)
                                        {
                                            if (ds.sectionDone == false)
                                            {
                                                if ((sectionState == 0 &&
                                                    (ds.CurrentFace == null ||
                                                        ds.CurrentFace.Started == false)) ||
                                                    (sectionState == 1 &&
                                                        ds.CurrentFace != null &&
                                                        ds.CurrentFace.Started == true))
                                                {
                                                    lds.Add(kv.Value[i] as DevelopmentSectionData);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return lds;
        }

        #endregion

        #region SetType(SectionTypeEnum)

        /// <summary>
        /// Set the section type, if the simulator is paused. Used for switching between 
        /// development and production
        /// </summary>
        /// <param name="newType">New type</param>
        public void SetType(MineSection.SectionTypeEnum newType)
        {
            // The type changes only while the simulator is stopped and only to Development or
            // Shaft; other values are ignored without an error.
            if (Simulator.Instance.IsInStopMode == true)
            {
                if ((newType == MineSection.SectionTypeEnum.Development ||
                    newType == MineSection.SectionTypeEnum.Shaft))
                    this.type = newType;
            }
        }

        #endregion

        #region Method: RecalculateClosestCrossing()

        /// <summary>
        /// Moves the face's registration to the closest crossing that the layout reports within
        /// MinimumLTSectionLengthInIntersection. Nothing happens without a face, while it has no
        /// current activity, or when the crossing has not changed; otherwise the face leaves the
        /// old intersection before joining the new one.
        /// </summary>
        public void RecalculateClosestCrossing()
        {
            MineLayout m;

            if (this.CurrentFace != null)
            {
                if (this.CurrentFace.CurrentActivityStatus != null)
                {
                    m = Simulator.Instance.Layout;
                    IntersectionStatus ins = m.GetClosestCrossing(this.CurrentFace, GeneralSettings.MinimumLTSectionLengthInIntersection);
                    if (this.CurrentFace.ClosestValidIntersection != ins)
                    {
                        if (this.CurrentFace.ClosestValidIntersection != null)
                            this.CurrentFace.ClosestValidIntersection.RemoveActiveFaceFromIntersection(
                                this.CurrentFace);
                        ins.AddActiveFaceToIntersection(this.CurrentFace);
                        this.CurrentFace.ClosestValidIntersection = ins;
                    }
                }
            }
        }

        #endregion

        #region Method: GetDevelopmentStatusAndCause(out string info)

        /// <summary>
        /// Returns the time the face's current activity was activated and sets info to text naming
        /// the activity and, for loading activities, the likely reason loading or transport is
        /// stalled. A done section, one with StartedTime -1 or one without cycle status returns 0
        /// with info null.
        /// </summary>
        public double GetDevelopmentStatusAndCause(out string info)
        {
            info = null;
            if (this.SectionDone == true || this.StartedTime == -1 || this.ActivityCycleStatus == null)
                return 0;
            double ret = this.CurrentActivityStatusAtFace.ActivatedTime;
            // Special activities are named by their own name and all others by their type.
            if (this.CurrentActivityStatusAtFace.TheActivity.Type == ActivityTypeEnum.SpecialActivity)
                info = this.CurrentActivityStatusAtFace.TheActivity.ActivityName;
            else
                info = this.CurrentActivityStatusAtFace.TheActivity.Type.ToString();

            switch (this.CurrentActivityStatusAtFace.TheActivity.Type)
            {
                case ActivityTypeEnum.Loading:
                    {
                        BaseLocation loc = null;
                        // Destination status 0 means not tested, 1 found at least once and 2 none
                        // found. Status 1 also reports the last destination found, by name, when
                        // it can be looked up.
                        byte toLocStatus = this.CurrentActivityStatusAtFace.LTStatus.TransportDestinationAvailableStatus;
                        switch (toLocStatus)
                        {
                            case 0:
                                info += "\nDestination not tested!";
                                break;

                            case 1:
                                if (this.CurrentFace != null && this.CurrentFace.TransportDestination == null)
                                    info += "\nDestination tested and found once, but has later on been an invalid destination";
                                else
                                    info += "\nDestination tested and ok. The stop is unexpected!";
                                if (this.CurrentActivityStatusAtFace.LTStatus.LastTransportDestinationFound != Guid.Empty)
                                {
                                    loc = Simulator.Instance.Layout.FindLocation(this.CurrentActivityStatusAtFace.LTStatus.LastTransportDestinationFound);
                                    if (loc != null)
                                        info += "\nLast found destination:" + loc.Name;
                                }
                                break;

                            case 2:
                                info += "\nDestination not ok. No destination has been found!";
                                break;
                        }

                        // FoundStatus 1 and 2 add a missing-path or cannot-receive-rock reason; 0
                        // adds nothing.
                        byte status = this.CurrentActivityStatusAtFace.LTStatus.FoundStatus;
                        switch (status)
                        {
                            case 0: break;
                            case 1: info += " No path to a destination is found!"; break;
                            case 2: info += " Destination(s) found, but that/those can't receive rock from this location!"; break;
                        }
                    }
                    break;

                // For combined loading and transport, the same report is built from the cycle's
                // loading-and-transport activity and prefixed with "L&T status:".
                case ActivityTypeEnum.LoadingTransport:
                    if (this.ActivityCycleStatus.LoadingAndTransportActivity != null)
                    {
                        info += "L&T status:";
                        BaseLocation loc = null;
                        byte toLocStatus = this.ActivityCycleStatus.LoadingAndTransportActivity.LTStatus.TransportDestinationAvailableStatus;
                        switch (toLocStatus)
                        {
                            case 0:
                                info += "\nDestination not tested!";
                                break;

                            case 1:
                                if (this.CurrentFace != null && this.CurrentFace.TransportDestination == null)
                                    info += "\nDestination tested and found once, but has later on been an invalid destination";
                                else
                                    info += "\nDestination tested and ok. The stop is unexpected!";
                                if (this.ActivityCycleStatus.LoadingAndTransportActivity.LTStatus.LastTransportDestinationFound != Guid.Empty)
                                {
                                    loc = Simulator.Instance.Layout.FindLocation(this.ActivityCycleStatus.LoadingAndTransportActivity.LTStatus.LastTransportDestinationFound);
                                    if (loc != null)
                                        info += "\nLast found destination:" + loc.Name;
                                }
                                break;

                            case 2:
                                info += "\nDestination not ok. No destination has been found!";
                                break;
                        }

                        byte status = this.ActivityCycleStatus.LoadingAndTransportActivity.LTStatus.FoundStatus;
                        switch (status)
                        {
                            case 0: break;
                            case 1: info += " No path to a destination is found!"; break;
                            case 2: info += " Destination(s) found, but that/those can't receive rock from this location!"; break;
                        }
                    }
                    break;

            }

            return ret;
        }

        #endregion

        #region Method: SetAlreadyDevelopedDistance(Guid fromLocationID, double developedDistance)

        /// <summary>
        /// Records length developed before simulation for each end: slot 0 for StartLoc and slot 1
        /// for any other location ID. The two slots together may not exceed Distance. Example:
        /// Distance 50 with 20 in slot 1 means setting 35 from StartLoc gives 55 and throws. Values
        /// are rounded to two decimals, and ProductionDistance subtracts both slots.
        /// </summary>
        public void SetAlreadyDevelopedDistance(Guid fromLocationID, double developedDistance)
        {
            if (this.DevelopmentStatusInfo == null)
                DevelopmentStatusInfo = new DevelopmentStatus[2];
            developedDistance = Math.Round(developedDistance, 2);
            if (this.StartLoc.ID == fromLocationID)
            { 
                if (developedDistance < 0 || developedDistance + DevelopmentStatusInfo[1].AlreadyDevelopedLength > Distance)
                    throw new Exception("Production distance cannot be below 0 or longer than the total distance of a section!");
                else
                    this.DevelopmentStatusInfo[0].AlreadyDevelopedLength = developedDistance;
            }
            else
            {
                if (developedDistance < 0 || developedDistance + DevelopmentStatusInfo[0].AlreadyDevelopedLength > Distance)
                    throw new Exception("Production distance cannot be below 0 or longer than the total distance of a section!");
                else
                    this.DevelopmentStatusInfo[1].AlreadyDevelopedLength = developedDistance;
            }
        }

        #endregion

        #region Method: CreateFace(BaseLocation)

        /// <summary>
        /// Starts a face at fromLocation. Does nothing for a section disabled for work, and throws
        /// if the section is not available, is already done, or fromLocation is not available in
        /// the layout.
        /// </summary>
        protected virtual void CreateFace(BaseLocation fromLocation)
        {
            if (this.EnableForWork == false)
                return;

            if (this.available == false)
                throw new Exception("A section face cannot be created when the section isn't available!");
            if (this.sectionDone == true)
                throw new Exception("A section face cannot be created when the section is already done!");
            MineLayout m = Simulator.Instance.Layout;
            BaseLocation startLoc = null;
            double currentLength = this.TotalLengthDone;

            startLoc = fromLocation;

            if (startLoc.AvailableInLayout == false)
                throw new Exception("Cannot start development when the start location isn't available!");

            // When the remaining length is within MinLengthLimit, no face is built. Direction and
            // start location are recorded, started dependents are triggered, the section is marked
            // done, and any existing face is deleted together with its sections. This branch is
            // also taken when productionDistance is 0, because TotalLengthDone then reads as
            // Distance.
            if (currentLength >= Distance - MineLocation.MinLengthLimit)
            {
                if (Simulator.Instance.Does3DEngineExist)
                    Add3DEvent(SimEvent.SimEventEnum.NewFace, 0, fromLocation.ID);
                this.currentDevelopmentDirection = (fromLocation.ID == this.StartLoc.ID ? DirectionEnum.FromStartLoc : DirectionEnum.FromEndLoc);
                this.StartDevelopmentLoc = fromLocation;

                this.CheckDependentObjects(TriggerOnEnum.ObjectStarted);
                this.SectionDone = true;

                if (this.CurrentFace != null)
                {
                    // The table is copied before deletion so that changes DeleteSection makes to
                    // the face's Sections do not disturb the loop.
                    Dictionary<Guid, List<MineSection>> kvTemp = new Dictionary<Guid, List<MineSection>>(CurrentFace.Sections);
                    foreach (KeyValuePair<Guid,List<MineSection>> kv in kvTemp)
                        for(int i=0; i<kv.Value.Count; i++)
                            m.DeleteSection(kv.Value[i]);
                    m.RemoveLocation(this.CurrentFace);
                    this.CurrentFace = null;
                }
                return;
            }

            // Writing the same value back goes through the setter, which marks statistics as
            // changed; the length difference is 0, so no statistics are added.
            this.TotalLengthDone = currentLength;

            // Only one face at a time: an existing face is kept and nothing more is done.
            if (this.CurrentFace != null)
                return;
            if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation)
                this.TransportEvents = new TransportEventList();
            // Starts the cycle timing that FaceDone adds to TotalActivityCycleTimeDone.
            this.StartTime4ActivityCycle = Simulator.Instance.CurrentSimulationTime;
            // Fixing the direction here makes the far-end searches (GetNextSection,
            // GetDevelopmentSectionsAfterThis) usable.
            this.currentDevelopmentDirection = (fromLocation.ID == this.StartLoc.ID ? DirectionEnum.FromStartLoc : DirectionEnum.FromEndLoc);

            this.StartDevelopmentLoc = fromLocation;
            // A NewFace event is always buffered, followed by an Append with the current length
            // when development has already progressed, for example after carried-over length.
            if (Simulator.Instance.Does3DEngineExist)
            {
                Add3DEvent(SimEvent.SimEventEnum.NewFace, 0, fromLocation.ID);
                if (this.TotalLengthDone > 0)
                    Add3DEvent(SimEvent.SimEventEnum.Append, TotalLengthDone, this.StartDevelopmentLoc.ID);
            }

            // The cycle status is created once and reused when a face is created again.
            if (this.ActivityCycleStatus == null)
                this.ActivityCycleStatus = CreateActivityStatus(TestDevelopment);

            // CreateDevelopmentLocation reads StartDevelopmentLoc for the face elevation, so
            // StartDevelopmentLoc has to be set before this call.
            DevelopmentLocation loc = this.CreateDevelopmentLocation();
            loc.LoadingTransportLockMode = this.LoadingTransportLockMode;
            loc.Name = this.OriginalName;
            loc.PrioritizedLocationForLTandCleaning = this.PrioritizedLocationForLTandCleaning;
            this.CurrentFace = loc;

            // Every main and waste transport alternative that uses the Towed method requests one
            // slave vehicle.
            ActivityStatus actStat = this.CurrentFace.ActivityCycleStatus.LoadingAndTransportActivity;
            if (actStat != null)
            {
                int alternatives;
                alternatives = actStat.TheActivity.LTInfo.GetAlternatives(RockTypeEnum.Main);
                for (int i = 0; i < alternatives; i++)
                    if (actStat.TheActivity.LTInfo[i, RockTypeEnum.Main].TransportMethod == TransportMethodEnum.Towed)
                        actStat.SetSlaveVehiclesNeeded(i, 1, RockTypeEnum.Main);
                alternatives = actStat.TheActivity.LTInfo.GetAlternatives(RockTypeEnum.Waste);
                for (int i = 0; i < alternatives; i++)
                    if (actStat.TheActivity.LTInfo[i, RockTypeEnum.Waste].TransportMethod == TransportMethodEnum.Towed)
                        actStat.SetSlaveVehiclesNeeded(i, 1, RockTypeEnum.Waste);
            }

            loc.BlastOverride = this.BlastOverride;
            loc.StartDelay = this.StartDelay;

            loc.Area = this.Area;
            loc.UserPriority = this.UserPriority;

            loc.LoadUntilEmptyMode = LoadAmountModeEnum.none;
            loc.LoadingToTruckIsDoneAtLocation = this.LoadingToTruckIsDoneAtLocation;

            // Planned unavailable periods are copied into a status list starting at the current
            // simulation date. If such a period is running now, both the section flag and the face
            // are marked unavailable.
            if (this.PlannedPeriodsNotAvailable != null)
                loc.PlannedPeriodsNotAvailable = new AppointmentStatusList(this.PlannedPeriodsNotAvailable,
                    Simulator.Instance.CurrentSimulationDate, DateTimeKind.Local);

            if (this.PlannedNonAvailablePeriodOngoing == true)
            {
                available = false;
                loc.AvailableForWork = false;
            }

            // The face joins the layout before dependents are triggered and before CreateSection
            // links fromLocation to it with TotalLengthDone as the length. The section's traffic
            // and speed settings are then copied onto that new section.
            m.AddLocation(loc);
            
            this.CheckDependentObjects(TriggerOnEnum.ObjectStarted);

            this.CurrentSectionUnderDevelopment = m.CreateSection(this.TheSectionData, fromLocation, loc, this.TotalLengthDone, Guid.Empty);

            this.CurrentSectionUnderDevelopment.MeetingModeForVehicles = this.MeetingModeForVehicles;
            this.CurrentSectionUnderDevelopment.TrafficStatusShared = this.TrafficStatusShared;
            this.CurrentSectionUnderDevelopment.LightVehicleDisturbance = this.LightVehicleDisturbance;
            this.CurrentSectionUnderDevelopment.SpeedLimitUpAndFlat = this.SpeedLimitUpAndFlat;
            this.CurrentSectionUnderDevelopment.SpeedLimitDown = this.SpeedLimitDown;
            this.CurrentSectionUnderDevelopment.DoubleLanes = this.DoubleLanes;
            this.CurrentSectionUnderDevelopment.RollingResistance = this.RollingResistance;
            this.CurrentSectionUnderDevelopment.OriginalName = this.OriginalName;

            // The face's current activity is cleared before Activate so that the face begins from
            // its cycle status.
            loc.CurrentActivityStatus = null;
            loc.Activate();
        }

        #endregion

        #region Method: RemoveAllRoutesFromLocations(BaseLocation, BaseLocation)

        /// <summary>
        /// Removes every section that has a Route from both locations. The loops run over copies of
        /// the section tables so that removal can change the originals. Any exception ends the
        /// removal and is not passed on to the caller.
        /// </summary>
        private void RemoveAllRoutesFromLocations(BaseLocation loc1, BaseLocation loc2)
        {
            MineLayout ml = Simulator.Instance.Layout;
            int i;
            MineSection s = null;

            try
            {
                Dictionary<Guid, List<MineSection>> kvTemp = new Dictionary<Guid, List<MineSection>>(loc1.Sections);
                foreach (KeyValuePair<Guid, List<MineSection>> kv in kvTemp)
                {
                    for (i = 0; i < kv.Value.Count; i++)
                    {
                        s = kv.Value[i];
                        if (s.Route != null)
                            loc1.RemoveSection(s);
                    }
                }
                kvTemp = new Dictionary<Guid, List<MineSection>>(loc2.Sections);
                foreach (KeyValuePair<Guid, List<MineSection>> kv in kvTemp)
                {
                    for (i = 0; i < kv.Value.Count; i++)
                    {
                        s = kv.Value[i];
                        if (s.Route != null)
                            loc2.RemoveSection(s);
                    }
                }
            }
            catch { }
        }

        #endregion

        #region Method: Add3DEvent(SimEvent.SimEventEnum, double, Guid)

        /// <summary>
        /// Keeps at most one pending event per event type. A repeated type overwrites the data and
        /// location ID of the pending event, whose time stays that of the first call since the last
        /// GetUpdateEvents. Example: two Append calls with 12 and 16 leave one Append carrying 16.
        /// </summary>
        private void Add3DEvent(SimEvent.SimEventEnum eventType, double data, Guid locID)
        {
            SimEvent ev;
            if (Simulator.Instance.Does3DEngineExist == true)
            {
                ev = null;
                ev = this.SimEvents.Find(delegate(SimEvent s) { return s.Event == eventType; });
                if (ev == null)
                {
                    ev = new SimEvent(SimEvent.EventTypeEnum.Update, eventType, this.id, Simulator.Instance.CurrentSimulationTime);
                    this.SimEvents.Add(ev);
                }
                ev.Data = data;
                ev.ID2 = locID;
            }
        }

        #endregion

        #region CreateDevelopmentLocation()

        /// <summary>
        /// Factory for the face, which subclasses can override. The face starts at
        /// StartDevelopmentLoc's elevation.
        /// </summary>
        protected virtual DevelopmentLocation CreateDevelopmentLocation()
        {
            DevelopmentLocation ret = new DevelopmentLocation(this, this.StartInfo);
            ret.Zelevation = this.StartDevelopmentLoc.Zelevation;
            return ret;
        }

        protected virtual ActivityCycleStatus CreateActivityStatus(bool testDevelopmentMode)
        {
            // this must be done to handle the situation where a development section is
            // stopped in an activity at load, after load has been done. At the end of the
            // activity is deemed under the assumption that the start location for development
            // was loaded and therefore has the right zelevation. Thus at initialization
            // a zelevation of the start will be used which is wrong.
            // Thus to solve the problem, the startinfo is forced restartet
            // This can only be caused by events in the stop time, thus under normal runtime situations
            // there will be no problems
            if (this.StartInfo != null && Simulator.Instance.IsSimulationTimeAtStartTime == false)
            {
                this.StartInfo.ActivityProgress = 0;
                this.StartInfo.ActivityIndex = 0;
                this.StartInfo.TimeLeftForActivity = 0;
                this.StartInfo.ActivityStatusData = null;
            }

            // In test development mode the shared test cycle starts at its first activity and the
            // start delay is removed. Otherwise the cycle with modifications starts at StartInfo's
            // activity index. Any saved activity data is then loaded.
            ActivityCycleStatus actCycleStatus = null;
            if (testDevelopmentMode == true)
            {
                actCycleStatus = new ActivityCycleStatus(TestDevelopmentCycle, 0,
                    this.LoadingTransportLockMode);
                this.StartDelay = null;
            }
            else
            {
                actCycleStatus = new ActivityCycleStatus(this.ActivityCycleWithModifications,
                    (this.StartInfo != null ? this.StartInfo.ActivityIndex : 0),
                    this.LoadingTransportLockMode);
            }
            if (this.StartInfo != null && this.StartInfo.ActivityStatusData != null)
                actCycleStatus.LoadState(this.StartInfo.ActivityStatusData);
            return actCycleStatus;
        }

        #endregion

        #region GetCurrentFace()

        internal DevelopmentLocation GetCurrentFace()
        {
            return this.CurrentFace;
        }

        #endregion

        #region Method: AddActivityTimeStatistics(ActivityStatus, double)

        /// <summary>
        /// Time is added under the activity type and type id on every call. The count increases
        /// only when the activity is in phase 1 and AddValue returned an entry.
        /// </summary>
        internal void AddActivityTimeStatistics(ActivityStatus actStat, double time)
        {
            Info inf = this.StatisticsTotalActivityTimes.AddValue((int)actStat.TheActivity.Type, actStat.TheActivity.ActivityTypeID, time);
            if (inf != null && actStat.CurrentPhase == 1)
                inf.Count++;
        }
        #endregion

        #region Property: Available

        /// <summary>
        /// Setting false, or setting true while the section is done or has a face, goes to the base
        /// setter. With no face, the per-activity statistics lists are created first. In stop mode
        /// only the flag is set. In run mode, an undeveloped section whose start date is reached
        /// and whose Triggered dependencies are done gets the flag and a face at the first allowed
        /// end available in the layout, with StartLoc before EndLoc for Both.
        /// </summary>
        public override bool Available
        {
            get { return this.available; }
            set
            {
                if (value == false)
                    base.Available = value;
                else
                    if (this.SectionDone == true)
                        base.Available = value;
                    else
                        if (this.CurrentFace == null)
                        {
                            if (this.StatisticWaitTimesForActivities == null)
                                StatisticWaitTimesForActivities = new InfoList();

                            if (this.StatisticWorkTimesForActivities == null)
                                StatisticWorkTimesForActivities = new InfoList();

                            if (this.StatisticNumberOfActivities == null)
                                StatisticNumberOfActivities = new InfoList();

                            if (Simulator.Instance.IsInStopMode == true)
                                this.available = value;
                            else
                            {
                                if (this.sectionDone == false)
                                {
                                    double millisecBefore = 0;
                                    // millisecBefore holds the seconds until the start date,
                                    // rounded to two decimals; zero or less means the date has
                                    // been reached.
                                    if (this.TheSectionData.UseStartdate == true)
                                        millisecBefore = Math.Round((this.TheSectionData.StartDate - Simulator.Instance.CurrentSimulationDate).TotalSeconds, 2);
                                    if (millisecBefore <= 0)
                                    {
                                        if (this.DependentMasterObjects == null || this.DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Triggered) == true)
                                        {
                                            MineLayout l = Simulator.Instance.Layout;
                                            BaseLocation loc1 = this.StartLoc;
                                            BaseLocation loc2 = this.EndLoc;

                                            switch (this.allowedDevelopmentDirection)
                                            {
                                                case DirectionEnum.Both:
                                                    if (loc1.AvailableInLayout == true)
                                                    {
                                                        this.available = value;
                                                        this.CreateFace(loc1);
                                                    }
                                                    else
                                                        if (loc2.AvailableInLayout == true)
                                                        {
                                                            this.available = value;
                                                            this.CreateFace(loc2);
                                                        }
                                                    break;
                                                case DirectionEnum.FromStartLoc:
                                                    if (loc1.AvailableInLayout == true)
                                                    {
                                                        this.available = value;
                                                        this.CreateFace(loc1);
                                                    }
                                                    break;
                                                case DirectionEnum.FromEndLoc:
                                                    if (loc2.AvailableInLayout == true)
                                                    {
                                                        this.available = value;
                                                        this.CreateFace(loc2);
                                                    }
                                                    break;
                                            }
                                        }
                                    }

                                    bool st;
                                    Guid value2 = Simulator.Instance.Settings.WorkModeInfo.PluginID;
                                    // If the section still could not be made available, has
                                    // dependencies, and no plugin is set, the automatic and
                                    // metres-per-day modes pick the end it would start from:
                                    // StartLoc when it is allowed and available, else EndLoc. The
                                    // layout is then asked for an end date unless TraversalInfo
                                    // shows that end already traversed. When neither end is
                                    // usable, nothing is calculated.
                                    if (this.available == false && value2.Equals(Guid.Empty) &&
                                        ((this.DependentSlaveObjects != null && this.DependentSlaveObjects.Count > 0) ||
                                        (this.DependentMasterObjects != null && this.DependentMasterObjects.Count > 0)))
                                    {
                                        switch ((WorkModeEnum)Simulator.Instance.Settings.WorkModeInfo.WorkMode)
                                        {
                                            case WorkModeEnum.WorkmodeStandardAutomatic:
                                            case WorkModeEnum.WorkmodeMetersPerDay:
                                                st = this.StartLoc.AvailableInLayout;
                                                if (this.StartLoc.AvailableInLayout == true &&
                                                    (this.allowedDevelopmentDirection == DirectionEnum.FromStartLoc ||
                                                     this.allowedDevelopmentDirection == DirectionEnum.Both))
                                                {
                                                    st = true;
                                                }
                                                else if (this.EndLoc.AvailableInLayout == true &&
                                                    (this.allowedDevelopmentDirection == DirectionEnum.FromEndLoc ||
                                                     this.allowedDevelopmentDirection == DirectionEnum.Both))
                                                {
                                                    st = false;
                                                }
                                                else
                                                    break;
                                                if (this.TraversalInfo == null ||
                                                    (st == true && this.TraversalInfo.TraversedFromStartLocation == false) ||
                                                    (st == false && this.TraversalInfo.TraversedFromEndLocation == false))
                                                    Simulator.Instance.Layout.CalculateEndDateForSection(this);
                                                break;
                                            case WorkModeEnum.WorkmodeAdvancedManual:
                                                break;
                                        }
                                    }
                                }//End if section not done
                            }//End if not stop mode
                        } //if no current face
                        else
                            base.Available = value;
            }
        }

        #endregion

        #region Property: SectionDone

        /// <summary>
        /// If true, the section has already been developed and should not be processed
        /// </summary>
        public bool SectionDone
        {
            get { return this.sectionDone; }
            set
            {
                // Setting the value it already has does nothing.
                if (value != this.sectionDone)
                {
                    if (value == false)
                    {
                        // Returning to not done is refused while the simulation runs.
                        if (Simulator.Instance.IsInRunMode == true)
                            throw new Exception("Cannot set a section to NOT done while simulation is started!");
                        this.sectionDone = value;
                    }
                    else // value == true
                    {
                        // The Finish 3D event is buffered only on an actual change from not done
                        // to done.
                        if (Simulator.Instance.Does3DEngineExist && this.sectionDone == false)
                        {
                            if (value == true)
                                Add3DEvent(SimEvent.SimEventEnum.Finish, 0, Guid.Empty);
                        }

                        CurrentSectionUnderDevelopment = null;
                        if (this.StartedTime >= 0)
                            this.FinishTime = Simulator.Instance.CurrentSimulationTime;
                        // sectionDone is updated before dependents are notified, so their
                        // callbacks already read done, and a nested set to true is ignored by the
                        // equality check above.
                        this.sectionDone = value;

                        BaseLocation lastLoc = null;
                        // The far end is StartLoc when developing from EndLoc and EndLoc
                        // otherwise, including while the direction is still Both.
                        if (this.currentDevelopmentDirection == DirectionEnum.FromEndLoc)
                        {
                            lastLoc = this.StartLoc;
                        }
                        else
                        {
                            lastLoc = this.EndLoc;
                        }

                        MineLayout m = Simulator.Instance.Layout;
                        // If the far end was already open and the section carries transport, the
                        // layout is told that a new path exists. Otherwise the far end is opened,
                        // which lets CanSectionBeAvailable accept sections starting there.
                        if (lastLoc.AvailableInLayout == true && CanBeUsedForTransport == true)
                            m.NewPathHasBecomeAvailable();
                        else
                            lastLoc.AvailableInLayout = true;

                        this.CheckDependentObjects(TriggerOnEnum.ObjectDone);

                        // A face still present is marked finished and its vehicles are moved to
                        // StartLoc.
                        if (this.CurrentFace != null)
                        {
                            this.CurrentFace.State = LocationStateEnum.WorkFinished;
                            List<MineVehicleProcess> vList = Simulator.Instance.Vehicles.GetVehiclesOnLocation(this.CurrentFace);
                            if (vList != null)
                                for (int i = 0; i < vList.Count; i++)
                                    vList[i].Transfer(this.StartLoc);
                        }

                        // With a fixed direction and transport allowed, the route sections at the
                        // development start and at the far end are removed.
                        if (currentDevelopmentDirection != DirectionEnum.Both &&
                            this.CanBeUsedForTransport == true)
                        {
                            RemoveAllRoutesFromLocations(this.StartDevelopmentLoc, lastLoc);
                        }

                        // To make sure the locations are updated correctly, we change the meeting mode here.
                        // Otherwise a regenerated simulator may not recalculate the meeting mode
                        this.StartLoc.CalculateMeetingStatus(true);
                        this.EndLoc.CalculateMeetingStatus(true);
                    }
                }
            }
        }

        #endregion

        #region Property: AllowedDevelopmentDirection

        /// <summary>
        /// Defines the allowed development direction of the section. Is DirectionEnum.Both by default
        /// </summary>
        public DirectionEnum AllowedDevelopmentDirection
        {
            get { return allowedDevelopmentDirection; }
            set
            {
                if (Simulator.Instance.IsInRunMode == true)
                    throw new Exception("The development direction cannot be set during simulation!");
                else
                    allowedDevelopmentDirection = value;
            }
        }

        #endregion

        #region Property: TotalLengthDone

        /// <summary>
        /// Defines the total length developed in the section, regardless of single or double development headers
        /// </summary>
        internal double TotalLengthDone
        {
            // A productionDistance of 0 makes the section read as fully developed, whatever
            // totalLengthDone holds.
            get 
            {
                if (this.productionDistance == 0)
                    return this.Distance;
                else
                    return this.totalLengthDone;
            }
            set
            {
                double tmp;

                this.StatisticsChangedDuringCurrentReportPeriod = true;

                // Example with Distance 50 and, for illustration, a limit of 0.2: going from 40 to
                // 49.9 gives a difference of 9.9. Because 49.9 + 0.2 ≥ 50, the total is clamped to
                // 50, the difference is corrected to 10.0 and the section is marked done. Only
                // positive differences are added to statistics.
                tmp = value - this.totalLengthDone;
                totalLengthDone = Math.Round(value, 2);
                if ((this.totalLengthDone + MineLocation.MinLengthLimit) >= this.Distance)
                {
                    tmp -= (this.totalLengthDone - this.Distance);
                    this.totalLengthDone = this.Distance;
                    this.SectionDone = true;
                }
                if (tmp > 0)
                {
                    this.CurrentLengthDoneForPeriod += tmp;
                    this.StatisticCurrentMeters += tmp;
                }
            }
        }

        #endregion

        #region Property: ProductionLengthDone

        /// <summary>
        /// Defines the total length produced in the section, only touches development locations
        /// </summary>
        public double ProductionLengthDone
        {
            // Subtracts the part already developed, Distance minus productionDistance. Example:
            // Distance 50, productionDistance 30 and a total of 35 give 15. The setter adds that
            // part back, so 15 becomes 35, and any value above productionDistance throws.
            get 
            { 
                if (this.productionDistance == 0)
                    return this.Distance;
                else
                    if (this.totalLengthDone == 0)
                        return 0;
                    else
                        return this.totalLengthDone - (Distance - productionDistance); 
            }
            set
            {
                double dist = Distance - this.productionDistance;
                if (value > this.productionDistance)
                    throw new Exception("Cannot set greater production length done than is available!");
                else
                    this.totalLengthDone = value + dist;
            }
        }

        #endregion

        #region Property: ActivityCycle

        /// <summary>
        /// The operator activity cycle for each face step
        /// </summary>
        public ActivityCycle Cycle
        {
            // The cycle can be replaced only while the simulation is not running.
            get { return this.cycle; }
            set
            {
                if (Simulator.Instance.IsInRunMode == true)
                    throw new Exception("Cannot change activity cycle during simulation for a section!");
                else
                    this.cycle = value;
            }
        }

        #endregion

        #region Property: UserPriority

        /// <summary>
        /// Stores the user priority of the section when the WorkMode is WorkModeEnum.WorkmodeAdvancedManual
        /// </summary>
        private int userPriority = 1;
        /// <summary>
        /// In advanced manual mode the lowest value wins in GetObjectToTransferActivityStatus.
        /// </summary>
        public int UserPriority
        {
            get { return this.userPriority; }
            set { this.userPriority = value; }
        }

        #endregion

        #region Property: Area

        public ushort ManualOverridePriority = 0;

        /// <summary>
        /// The area number to be used for picking alternatives delays and blasting times for all locations in the section.
        /// </summary>
        public int Area
        {
            // Passed to each new face and used by GetActivityCycleInfo to look up the maximum
            // drill length.
            get { return this.area; }
            set { this.area = value; }
        }

        private int area = 1;

        #endregion

        #region Property: ProductionDistance

        /// <summary>
        /// Return or set the total or changed distance to development on the section
        /// </summary>
        public double ProductionDistance
        {
            // The getter reads DevelopmentStatusInfo, returning Distance minus both already
            // developed lengths, or Distance when none are recorded. The setter validates and
            // stores into productionDistance, which TotalLengthDone and ProductionLengthDone read
            // instead.
            get 
            { 
                if (this.DevelopmentStatusInfo == null)
                    return this.Distance;
                else
                    return this.Distance - (this.DevelopmentStatusInfo[0].AlreadyDevelopedLength +
                        this.DevelopmentStatusInfo[1].AlreadyDevelopedLength); 
            }
            set
            {
                value = Math.Round(value, 2);
                if (value < 0 || value > Distance)
                    throw new Exception("Production distance cannot be below 0 or longer than the total distance of a section!");
                else
                    this.productionDistance = value;
            }
        }
        #endregion

        #region Property: CurrentCementTypeGUID

        internal Guid CurrentCementTypeGUID = Guid.Empty;

        #endregion

        #region Property: CementAmountPerMeterForCurrentCement

        public int CementAmountPerMeterForCurrentCement
        {
            // Searches CementData in order for CurrentCementTypeGUID and returns that entry's
            // litres per metre; it returns 0 when there is no data or no match.
            get 
            {
                if(this.CementData != null)
                {
                    int i = 0;
                    for(; i < CementData.Length; i++)
                        if (CementData[i].CementGuid.Equals(this.CurrentCementTypeGUID))
                            break;
                    if (i < this.CementData.Length)
                        return CementData[i].LitresPerMeter;
                }
                return 0;
            }
        }

        #endregion

        #region Property: CanCalculatePriority

        /// <summary>
        /// Overwritten from the face on every FaceDone.
        /// </summary>
        private bool CanCalculatePriority = true;

        #endregion

        #region Property: CurrentActivityStatusAtFace

        public ActivityStatus CurrentActivityStatusAtFace
        {
            get
            {
                if (this.CurrentFace != null)
                    return this.CurrentFace.CurrentActivityStatus;
                else
                    return null;
            }
        }

        #endregion

        #region Property: TransferObject

        public ITransferActivity TransferObject
        {
            get { return this.transferObject; }
            set { this.transferObject = value; }
        }

        #endregion

        #region Property: StatisticsDevelopmentFromStartToEnd

        public bool StatisticsDevelopmentFromStartToEnd
        {
            get
            {
                // True only for FromStartLoc; FromEndLoc and the undetermined Both both give
                // false.
                if (this.currentDevelopmentDirection == DirectionEnum.FromStartLoc)
                    return true;
                else
                    return false;
            }
        }

        #endregion

        #region Property: ActivityCycleWithModifications

        public ActivityCycle ActivityCycleWithModifications
        {
            get 
            {
                // When modifications exist, every read builds the cycle again through
                // CreateModifiedActvityCycle.
                if (this.ActivityCycleModifications == null)
                    return this.cycle;
                else
                    return this.ActivityCycleModifications.CreateModifiedActvityCycle(this.Cycle);
            }
        }

        #endregion

        #region Property: IsWaitingForStartDelay

        /// <summary>
        /// Returns true, if the current face is waiting for its start delay
        /// </summary>
        public bool IsWaitingForStartDelay
        {
            get { return this.CurrentFace != null && this.CurrentFace.IsWaitingForStartDelay; }
        }

        #endregion

        #region Property: CurrentDevelopmentDirection

        /// <summary>
        /// Set by CreateFace to the end actually used and set back to Both by Reset, so Both means
        /// no face has been started since the start or the last reset.
        /// </summary>
        private DirectionEnum currentDevelopmentDirection = DirectionEnum.Both;

        public ActivitityModificationList ActivityCycleModifications;

        public BlastOverrideSettings BlastOverride;

        /// <summary>
        /// Returns the current development direction
        /// </summary>
        public DirectionEnum CurrentDevelopmentDirection
        {
            get { return this.currentDevelopmentDirection; }
        }

        #endregion

        #region static Property TestDevelopmentCycle
        static ActivityCycle TestDevelopmentCycle
        {
            get
            {
                // Built on first use and shared by all sections: a single ProductionCycle activity
                // that needs no vehicles. It gets a constant distribution, with all three values
                // set to 60, for each active face profile.
                if (testDevelopmentCycle == null)
                {
                    testDevelopmentCycle = new ActivityCycle(Guid.Empty);
                    Activity a = new Activity(ActivityTypeEnum.ProductionCycle, Guid.Empty);
                    a.AreVehiclesNeeded = false;
                    DistributionInfo dTest = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
                    dTest.ValueList[0] = dTest.ValueList[1] = dTest.ValueList[2] = 60;
                    a.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.AsSet;
                    List<FaceProfile> tmp = ModelDataHolder.DefinedFaceProfiles.FindAll(delegate(FaceProfile f) { return f.Active == true; });
                    if (a.AreVehiclesNeeded == false)
                        if (tmp != null)
                            for (int i = 0; i < tmp.Count; i++)
                                a.ActivityTimes.AddToList(tmp[i].GUID, (DistributionInfo)Cloner.Clone(dTest));
                    testDevelopmentCycle.Activities.Add(a);
                }
                return testDevelopmentCycle;
            }
        }
        #endregion


        public LoadingTransportLockModeEnum LoadingTransportLockMode;

        #region Method: GetUpdateEvents()

        /// <summary>
        /// Returns the collected 3D events and starts a new collection
        /// </summary>
        public List<SimEvent> GetUpdateEvents()
        {
            // Hands the pending list to the caller and starts a new one, so each buffered event is
            // delivered once.
            List<SimEvent> events = this.SimEvents;
            this.SimEvents = new List<SimEvent>();
            return events;
        }

        #endregion

        #region Methods for ISimulationLocationForPlugin

        /// <summary>
        /// Rounds are ProductionDistance divided by the maximum drill length for Area, rounded with
        /// Math.Round's default round-half-to-even rule and at least 1. Example: 47 / 4 = 11.75
        /// gives 12, and 2 / 4 = 0.5 rounds to 0 and becomes 1. A drill length of 0 gives null.
        /// </summary>
        public ActivityCycleInfoForPlugin GetActivityCycleInfo(int startRound, int rounds)
        {
            ActivityCycleInfoForPlugin cycleInfo = null;
            if (this.ActivityCycleWithModifications != null)
            {
                double maxDrillLength = Simulator.Instance.GetMaximumDrillLength(this.Area);
                if (maxDrillLength == 0)
                    return null;
                double numberOfRounds = Math.Round(this.ProductionDistance / maxDrillLength);
                if (numberOfRounds == 0)
                    numberOfRounds = 1;
                cycleInfo = new ActivityCycleInfoForPlugin(this.ActivityCycleWithModifications.Name, (int)numberOfRounds);
            }
            return cycleInfo;
        }

        /// <summary>
        /// Available only while both a cycle status and a face exist; otherwise null is returned.
        /// </summary>
        public ActivityInfoForPlugin GetCurrentActivityInfo()
        {
            if (this.ActivityCycleStatus != null && this.CurrentFace != null)
                return new ActivityInfoForPlugin(this.id, this.ActivityCycleStatus.CurrentActivityIndex, this.CurrentFace.CurrentWorkCyclesDone);
            return null;
        }

        /// <summary>
        /// Looks up the activity by the index in ai within this section's cycle status, and returns
        /// null when there is no status.
        /// </summary>
        public string GetActivityName(ActivityInfoForPlugin ai)
        {
            if (this.ActivityCycleStatus != null)
                return this.ActivityCycleStatus[ai.ActivityIndex].TheActivity.ActivityName;
            return null;
        }

        public string LocationName { get { return this.OriginalName; } }
        #endregion
    }
}
