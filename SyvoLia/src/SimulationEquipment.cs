/*
 * Describes one function that a multi-functional vehicle performs in the mine and runs its
 * time-consuming steps inside the simulation. FunctionInfo holds per-function time distributions
 * and mobilization times. Its CheckWork decides whether a vehicle may work at a location, and its
 * PerformPreparation waits out a mobilization step that can be interrupted and later resumed.
 * FunctionInfoDrilling and FunctionInfoCharging override PerformActivity: each begins the
 * activity, finishes any pending preparation, then computes a work time and hands it to the
 * location's PerformActivity. Each class serializes under its own version key, and the subclasses
 * chain to the base so both sets of keys share one SerializationInfo.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SimBasics;
using SimCore;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// To be able to support different types of vehicles SyvoLia has a concept called function classes.
    /// Each vehicle can have different functions, in this case they can perform compressed rock charging
    /// as well as drilling, for a loader it could be loading.
    /// A functional vehicle can be served by other vehicles if it is configured like that.
    /// This function is also responsible for time distribution of different parts of the activity
    /// it needs to perform, such as drilling and mobilization.
    /// </summary>
    [Serializable]
    public class FunctionInfo : ISerializable
    {
        /// <summary>
        /// Functions can be of a subtype, for example we can have a loader as master and a helper vehicle
        /// as a slave with specific activities
        /// </summary>
        public enum SubTypeEnum
        {
            Master,
            Slave,
            Both,
            SHOTCRETE,
            MECHANICAL_SHOTCRETE,
            MECHANICAL_BOLTING,
            CrownBolting,
            SideBolting,
            ShotCrete,
            Cement,
            Other,
            LoadingAndHaulageUnit,
            MIXED,
            DEVELOPMENT,
            PRODUCTION,
            Unknown
        };
        /// <summary>
        /// Time for activities, in seconds
        /// </summary>
        public DistributionInfoList[] ActivityTimes = null;

        /// <summary>
        /// Mobilization seconds still to wait after an interrupted preparation. A value above zero
        /// makes the subclasses skip the work step.
        /// </summary>
        protected double PreparationTimeLeft;

        /// <summary>
        /// Count of faces at which a work time was computed; the drilling and charging subclasses
        /// increment it.
        /// </summary>
        public int StatisticTotalFaces = 0;

        public Guid TypeID;
        public string Name;

        /// <summary>
        /// Constructor
        /// </summary>
        public FunctionInfo(ActivityTypeEnum functionType, SubTypeEnum subType)
        {
            // The activity type decides how many distribution lists are needed.
            // Activity.SubFunctionInfo supplies the count and the flags, and without a preparation
            // item exactly one list is created. Each list receives the non-manager flag.
            FunctionType = functionType;

            bool hasPrepItem = false;
            bool nonManager = true;

            int nrOfFunctions = Activity.SubFunctionInfo(FunctionType, out hasPrepItem, out nonManager);

            SubFunctions = subType;

            if (hasPrepItem == false)
            {
                nrOfFunctions = 1;
            }

            ActivityTimes = new DistributionInfoList[nrOfFunctions];

            for (int index = 0; index < nrOfFunctions; index++)
            {
                ActivityTimes[index] = new DistributionInfoList(nonManager);
            }
            // Field initializers have already set both time types to PerMeter, so only the listed
            // activity types change them. Loading transport, long-hole drilling, grouting and
            // every other type keep the defaults.
            switch (functionType)
            {
                case ActivityTypeEnum.Drilling:
                case ActivityTypeEnum.LoadingBlast:
                case ActivityTypeEnum.FaceCleaning:
                case ActivityTypeEnum.FaceScaling:
                case ActivityTypeEnum.Washing:
                case ActivityTypeEnum.WaterCleaning:
                    ActivityTimeType = Activity.ActivityTimeTypeEnum.AsSet;
                    ProductionActivityTimeType = Activity.ActivityTimeTypeEnum.PerMeter;
                    break;

                case ActivityTypeEnum.Shotcreting:
                    ActivityTimeType = Activity.ActivityTimeTypeEnum.PerCubicMeter;
                    break;

                case ActivityTypeEnum.Blasting:
                    ProductionActivityTimeType = Activity.ActivityTimeTypeEnum.AsSet;
                    break;

                case ActivityTypeEnum.LoadingTransport:
                case ActivityTypeEnum.LongHoleDrilling:
                case ActivityTypeEnum.Grouting:
                    break;

                default:
                    break;
            }
        }

        public ActivityTypeEnum FunctionType = ActivityTypeEnum.Any;
        public SubTypeEnum SubFunctions = SubTypeEnum.Both;

        /// <summary>
        /// Indexed by casting MobilizeEnum values, so it holds an entry for every value.
        /// </summary>
        public int[] MobilizationTimes = new int[Enum.GetValues(typeof(MobilizeEnum)).Length];

        public Activity.ActivityTimeTypeEnum ActivityTimeType = Activity.ActivityTimeTypeEnum.PerMeter;

        /// <summary>
        /// Null for newly built functions and for data saved before version 2; FunctionInfoCharging
        /// checks for null before indexing it.
        /// </summary>
        public List<DistributionInfoList> ProductionActivityTimes = null;
        public Activity.ActivityTimeTypeEnum ProductionActivityTimeType = Activity.ActivityTimeTypeEnum.PerMeter;

        #region ISerializable

        /// <summary>
        /// Constructor for this vehicle type
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FunctionInfo(SerializationInfo info, StreamingContext context)
        {
            // A stream written without fiVersion makes GetInt32 throw. The exception is swallowed,
            // so the data is read as version 0, which has the same layout as version 1.
            int ver = 0;

            try
            {
                ver = info.GetInt32("fiVersion");
            }
            catch { }

            switch (ver)
            {
                // Caused by error in implementing versioning...
                case 0:
                case 1:
                    FunctionType = (ActivityTypeEnum)info.GetValue("FunctionType",
                        typeof(ActivityTypeEnum));

                    SubFunctions = (SubTypeEnum)info.GetValue("SubFunctions",
                        typeof(SubTypeEnum));

                    ActivityTimes = (DistributionInfoList[])info.GetValue("ActivityTimes",
                        typeof(DistributionInfoList[]));
                   
                    MobilizationTimes = (int[])info.GetValue("MobilizationTimes", typeof(int[]));

                    StatisticTotalFaces = info.GetInt32("StatisticTotalFaces");

                    ActivityTimeType = (Activity.ActivityTimeTypeEnum)info.GetValue("ActivityTimeType",
                        typeof(Activity.ActivityTimeTypeEnum));

                    // Versions before 3 stored TypeID as an int, which Activity.OldTypeID maps to
                    // a Guid for the function type.
                    TypeID = Activity.OldTypeID(FunctionType, info.GetInt32("TypeID"));
                    Name = info.GetString("Name");

                    break;
                case 2:
                case 3:
                    FunctionType = (ActivityTypeEnum)info.GetValue("FunctionType",
                        typeof(ActivityTypeEnum));

                    SubFunctions = (SubTypeEnum)info.GetValue("SubFunctions",
                        typeof(SubTypeEnum));

                    ActivityTimes = (DistributionInfoList[])info.GetValue("ActivityTimes",
                        typeof(DistributionInfoList[]));

                    MobilizationTimes = (int[])info.GetValue("MobilizationTimes", typeof(int[]));

                    StatisticTotalFaces = info.GetInt32("StatisticTotalFaces");

                    ActivityTimeType = (Activity.ActivityTimeTypeEnum)info.GetValue("ActivityTimeType",
                        typeof(Activity.ActivityTimeTypeEnum));

                    TypeID = ver < 3 ? Activity.OldTypeID(FunctionType, info.GetInt32("TypeID")) : (Guid)info.GetValue("TypeID", typeof(Guid));
                    Name = info.GetString("Name");
                    // Production times exist from version 2 on; older data leaves this list null.
                    ProductionActivityTimes = (List<DistributionInfoList>)info.GetValue("fPAT", typeof(List<DistributionInfoList>));
                    break;

                default:
                    throw new Exception("Not supported version for multi functional list class!");
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes version 3, with TypeID as a Guid and the production list under the key fPAT.
            info.AddValue("fiVersion", 3);
            info.AddValue("FunctionType", FunctionType);

            info.AddValue("SubFunctions", SubFunctions);

            info.AddValue("ActivityTimes", ActivityTimes);
            info.AddValue("MobilizationTimes", MobilizationTimes);
            info.AddValue("StatisticTotalFaces", StatisticTotalFaces);

            info.AddValue("ActivityTimeType", ActivityTimeType);
            info.AddValue("TypeID", TypeID);
            info.AddValue("Name", Name);
            info.AddValue("fPAT", ProductionActivityTimes);
        }

        #endregion
        /// <summary>
        /// The mobilization step pending for this function; None means no preparation is due. It is
        /// kept across calls so that an interrupted preparation can resume.
        /// </summary>
        internal MobilizeEnum NextMobilizeEvent;

        /// <summary>
        /// Perform preparation for the next activity
        /// </summary>
        /// <param name="p"></param>
        /// <param name="atLoc"></param>
        /// <param name="actStat"></param>
        /// <returns></returns>
        public MobilizeEnum PerformPreparation(CProcess p, MineLocation atLoc,
            ActivityCycleStatus actStat)
        {
            // A new location with nothing pending triggers the Prepare step; at the same location,
            // whatever step is pending is kept.
            if (atLoc != PreparedAtLocation && (NextMobilizeEvent == MobilizeEnum.None))
            {
                NextMobilizeEvent = MobilizeEnum.Prepare;
            }

            // A nonzero ActivityProgress at start means work is already in progress at the
            // location, so mobilization is skipped entirely.
            if (atLoc.StartInfo != null && atLoc.StartInfo.ActivityProgress != 0)
            {
                NextMobilizeEvent = MobilizeEnum.None;
            }
            // A drill-site mobilization with no time of its own gets a quarter of the entry at
            // index 0 and keeps that value for later calls. Example: 1200 at index 0 gives 300.
            if (NextMobilizeEvent == MobilizeEnum.DrillsiteMobilization &&
                MobilizationTimes[(int)NextMobilizeEvent] == 0)
            {
                MobilizationTimes[(int)NextMobilizeEvent] = (int)(0.25 * MobilizationTimes[0]);
            }
            // No step, or a zero-length step, finishes preparation at once. The location is
            // recorded as prepared and the handled step is returned.
            if (NextMobilizeEvent == MobilizeEnum.None || MobilizationTimes[(int)NextMobilizeEvent] == 0)
            {
                MobilizeEnum r = NextMobilizeEvent;

                NextMobilizeEvent = MobilizeEnum.None;

                PreparedAtLocation = atLoc;
                PreparationTimeLeft = 0;

                return r;
            }

            PreparationOngoing = true;

            // During the hold, the cycle status records the time from which the activity can be
            // aborted; -1 after the wait clears it.
            actStat.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;

            PreparedAtLocation = atLoc;

            double start = Scheduler.scheduler().CurrentTime();

            double timeToWait = 0;

            // The remainder of an interrupted preparation is resumed instead of restarting the
            // full time.
            if (PreparationTimeLeft > 0)
            {
                timeToWait = PreparationTimeLeft;
            }
            else
            {
                timeToWait = MobilizationTimes[(int)NextMobilizeEvent];
            }

            PreparationTimeLeft = timeToWait;

            p.Hold(timeToWait);

            actStat.CanAbortAtThisTime = -1;

            // Measuring elapsed scheduler time shows whether the hold ran its full length.
            // Example: a 600-second step that stops after 200 seconds leaves 400, which the next
            // call waits instead.
            double end = Scheduler.scheduler().CurrentTime();

            timeToWait -= (end - start);

            // Rounding to two decimals absorbs small floating-point differences, so a complete
            // hold yields exactly zero.
            timeToWait = Math.Round(timeToWait, 2);

            PreparationTimeLeft = timeToWait;

            // More elapsed time than was planned is treated as an error.
            if (PreparationTimeLeft < 0)
            {
                throw new Exception("Preparation Time Left is below zero!!");
            }

            MobilizeEnum r2 = NextMobilizeEvent;

            // The step is cleared only when it is fully done. Otherwise it stays pending, and the
            // returned value still names it.
            if (PreparationTimeLeft == 0)
            {
                NextMobilizeEvent = MobilizeEnum.None;
            }

            PreparationOngoing = false;

            atLoc.ActivityCycleStatus.TimeLeft4CurrentActivity = 0;

            return r2;
        }

        /// <summary>
        /// True only during the hold in PerformPreparation; StopActivity checks it to decide
        /// whether to reactivate the vehicle.
        /// </summary>
        protected bool PreparationOngoing = false;

        /// <summary>
        /// Reset
        /// </summary>
        public virtual void reset()
        {
            // Clears the interrupted-preparation state and resets every activity time list.
            PreparationOngoing = false;
            PreparationTimeLeft = 0;
            for (int i = 0; i < ActivityTimes.Length; i++)
            {
                ActivityTimes[i].reset();
            }
        }

        /// <summary>
        /// The location where the last preparation ran; comparing against it decides whether a
        /// location needs a new Prepare step.
        /// </summary>
        private BaseLocation PreparedAtLocation = null;

        /// <summary>
        /// Perform activity
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="veh"></param>
        public virtual void PerformActivity(MineLocation loc, MultiFunctionalVehicle veh)
        {
            // Add a timer in order for a function to be performed

            loc.PerformActivity(veh, 0, 0, veh.ID, true);
        }

        /// <summary>
        /// Check work
        /// </summary>
        /// <param name="veh"></param>
        /// <param name="loc"></param>
        /// <param name="force"></param>
        /// <returns></returns>
        public virtual bool CheckWork(MultiFunctionalVehicle veh, MineLocation loc, bool force)
        {
            // A vehicle already performing the location's current activity is not offered the same
            // work again.
            if (loc != null)
            {
                if (loc.CurrentActivityStatus != null && loc.CurrentActivityStatus.ActivityPerformer == veh)
                {
                    return false;
                }
            }
            // Entries of type Lock are skipped. The first entry of any other type decides on its
            // own: if it is this location, the entry is removed and work is allowed; otherwise
            // work is refused without checking further entries.
            if (veh.LockedLocations.Count > 0)
            {
                for (int i = 0; i < veh.LockedLocations.Count; i++)
                {
                    if (veh.LockedLocations[i].LockType == LockedLocationInfo.LockTypeEnum.Lock)
                        continue;

                    if (veh.LockedLocations[i].loc == loc)
                    {
                        veh.LockedLocations.RemoveLockedLocation(veh.LockedLocations[i].loc);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // With no deciding entry, work is allowed at any location not yet Done that the
            // vehicle can serve for this function type.
            if (loc.State != LocationStateEnum.Done &&
                veh.CanVehicleWorkAtLocation(loc, FunctionType, null, false))
            {
                return true;
            }
            return false;
        }

        public virtual void FunctionSpecificWork(MultiFunctionalVehicle veh)
        {
        }

        public virtual void Terminate()
        {
        }

        /// <summary>
        /// The release flag is stored on the vehicle first. During preparation, the vehicle is
        /// reactivated, and the location's activity is stopped if it is the vehicle's last one.
        /// Outside preparation, the activity is stopped only when LockedBy is null.
        /// </summary>
        public virtual void StopActivity(bool releaseLocationLock, MultiFunctionalVehicle veh)
        {
            veh.ReleaseLocationLock = releaseLocationLock;

            if (PreparationOngoing)
            {
                veh.ReActivate();
                if (veh.WorkLocation.CurrentActivityStatus == veh.LastActivityDone)
                    veh.WorkLocation.StopActivity(releaseLocationLock, veh.ID, true);
            }
            else if (veh.WorkLocation.CurrentActivityStatus == veh.LastActivityDone && veh.LockedBy == null)
            {
                veh.WorkLocation.StopActivity(releaseLocationLock, veh.ID, false);
            }
        }

        public virtual void CurrentActivityDone()
        {
            // The drilling function hooks this up as the activity-phase callback, so each finished
            // phase requires a Prepare step before the next.
            NextMobilizeEvent = MobilizeEnum.Prepare;
        }
    }

    /// <summary>
    /// A drilling function
    /// </summary>
    [Serializable]
    public class FunctionInfoDrilling : FunctionInfo, ISerializable
    {
        /// <summary>
        /// Standard length per round. Work time from the distribution is scaled down when less than
        /// this can be drilled, and the drilled length feeds the meters statistics.
        /// </summary>
        public double DrillLength = 5.0;
        public double StatisticsMetersDeveloped = 0;

        public FunctionInfoDrilling()
            : base(ActivityTypeEnum.Drilling, SubTypeEnum.Both)
        {
        }

        #region ISerializable Members

        /// <summary>
        /// Constructor for this vehicle type
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FunctionInfoDrilling(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing fidVersion reads as 0 and is handled like version 1, in the same way as
            // the base constructor.
            int ver = 0;

            try
            {
                ver = info.GetInt32("fidVersion");
            }
            catch { }

            switch (ver)
            {
                // Caused by error in implementing versioning...
                case 0:
                case 1:
                    DrillLength = info.GetDouble("DrillLength");
                    StatisticsMetersDeveloped = info.GetDouble("StatisticsMetersDeveloped");
                    break;
                default:
                    throw new System.Exception("Not supported version for multi functional list class!");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base keys are written first; the subclass keys use distinct names, so both share one
            // SerializationInfo.
            base.GetObjectData(info, context);

            info.AddValue("fidVersion", 1);
            info.AddValue("DrillLength", DrillLength);

            info.AddValue("StatisticsMetersDeveloped", StatisticsMetersDeveloped);
        }

        #endregion

        /// <summary>
        /// Perform drilling
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="veh"></param>
        public override void PerformActivity(MineLocation loc, MultiFunctionalVehicle veh)
        {
            // Preparation must be fully done before any drilling. With time left, the method
            // returns, and a later call resumes preparation.
            loc.BeginActivity(true, veh.ID);

            MobilizeEnum re = PerformPreparation(veh, loc, loc.ActivityCycleStatus);
            if (veh.HasStillWork() == true && PreparationTimeLeft == 0)
            {
                double start = Simulator.Instance.CurrentSimulationTime;
                double timeToWait = 0;

                // The location's current activity type must match this function's type.
                if (loc.CurrentActivityStatus.TheActivity.Type != this.FunctionType)
                {
                    throw new Exception("Error in function. Cannot perform activity!");
                }

                // A work time is computed only for a fresh start. For an activity already ongoing,
                // timeToWait stays 0 when it is passed on.
                if (loc.CurrentActivityOngoing == false)
                {
                    ActivityStatus act = loc.CurrentActivityStatus;

                    act.ActivityPhaseDoneCallback = CurrentActivityDone;

                    DevelopmentLocation dloc = (DevelopmentLocation)loc;

                    int profileIndex;
                    Simulator.Instance.FaceProfiles.FindProfile(dloc.FaceID, out profileIndex);

                    DistributionInfo di = null;

                    // The base time is sampled from the distribution list for this face; a face
                    // without one is an error.
                    di = ActivityTimes[0].GetDistribution(dloc.FaceID);

                    if (di == null)
                    {
                        throw new Exception("Cannot find the correct activity work time for the face!");
                    }

                    timeToWait = di.GetNextValue();

                    double distLeft = 0;

                    // A full round is drilled when enough length is left in the section, or when a
                    // next section exists to run into; otherwise only what remains is drilled. A
                    // section's MaxDrillLength, when set, caps the result.
                    distLeft = dloc.ThisSection.ProductionDistance -
                        dloc.ThisSection.ProductionLengthDone;

                    if (DrillLength < distLeft)
                    {
                        distLeft = DrillLength;
                    }
                    else if (DrillLength > distLeft)
                    {
                        DevelopmentSectionData ds = dloc.ThisSection.GetNextSection();

                        if (ds != null)
                        {
                            distLeft = DrillLength;
                        }
                    }
                    if (dloc.ThisSection.MaxDrillLength > 0 && dloc.ThisSection.MaxDrillLength < distLeft)
                    {
                        distLeft = dloc.ThisSection.MaxDrillLength;
                    }
                    // The drilled length is kept on the activity status and later added to the
                    // meters statistics.
                    loc.CurrentActivityStatus.Information = distLeft;

                    // Time scales with length. Example: DrillLength 5 with 2 left and no next
                    // section gives distLeft 2 and 40% of the sampled time.
                    if (distLeft < DrillLength)
                        timeToWait *= distLeft / DrillLength;

                    if (dloc.StartInfo != null)
                    {
                        if (dloc.StartInfo.ActivityProgress != 0)
                        {
                            // A partly done face needs only the rest of the time: progress 30
                            // keeps 70%.
                            timeToWait = timeToWait * (100 - dloc.StartInfo.ActivityProgress) / 100.0;

                        }
                    }

                    RockProfile rp = null;

                    if (Simulator.Instance.RockProfiles != null)
                    {
                        rp = Simulator.Instance.RockProfiles.FindProfile(loc.RockProfileID);
                    }

                    // The rock profile and operating-time affections each scale the time by one
                    // plus their value, so an affection of 0.2 adds 20%.
                    if (rp != null)
                        timeToWait *= (1 + rp.GetAffectionValue(veh.LastActivityDone.TheActivity.Type,
                            veh.LastActivityDone.TheActivity.ActivityTypeID));

                    timeToWait *= (1 + veh.TimeAffectionInfo.GetAffection(veh.CurrentOperatingSeconds));

                    veh.StatisticTotalWorkTimeAtFaces += timeToWait;
                    StatisticTotalFaces++;
                }

                loc.PerformActivity(veh, timeToWait, timeToWait, veh.ID, true);

                // Meters count only when the activity finished and it was a drilling activity.
                if (veh.LastActivityDone.ActivityFinished)
                {
                    if (veh.LastActivityDone.TheActivity.Type == ActivityTypeEnum.Drilling)
                    {
                        StatisticsMetersDeveloped += veh.LastActivityDone.Information;
                        veh.StatisticsMetersDeveloped += veh.LastActivityDone.Information;
                    }
                }

                // Electrical time covers the simulated time from the end of preparation to the end
                // of the activity call.
                veh.ElectricalTime += Simulator.Instance.CurrentSimulationTime - start;
            }
        }

        public override void reset()
        {
            base.reset();
            StatisticsMetersDeveloped = 0;
        }

        public override bool CheckWork(MultiFunctionalVehicle veh, MineLocation loc, bool force)
        {
            // The vehicle is made master before the shared checks run.
            veh.SetMaster(ObjectTypeEnum.Master);
            return base.CheckWork(veh, loc, force);
        }
    }

    /// <summary>
    /// A charging function
    /// </summary>
    [Serializable]
    public class FunctionInfoCharging : FunctionInfo, ISerializable
    {
        /// <summary>
        /// A capacity of -1 means unlimited, according to the Capacity property; the fill time
        /// defaults to 1800.
        /// </summary>
        private int timeToFill = 1800;
        private int capacity = -1;

        public FunctionInfoCharging()
            : base(ActivityTypeEnum.LoadingBlast, SubTypeEnum.Both)
        {
        }

        #region ISerializable Members

        /// <summary>
        /// Constructor for this vehicle type
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FunctionInfoCharging(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

            // A missing ficVersion reads as 0 and is handled like version 1.
            int ver = 0;

            try
            {
                ver = info.GetInt32("ficVersion");
            }
            catch { }

            switch (ver)
            {
                // Caused by error in implementing versioning...
                case 0:
                case 1:
                    timeToFill = info.GetInt32("timeToFill");
                    capacity = info.GetInt32("capacity");

                    break;
                default:
                    throw new Exception("Not supported version for multi functional list class!");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("ficVersion", 1);

            info.AddValue("timeToFill", timeToFill);
            info.AddValue("capacity", capacity);
        }

        #endregion

        /// <summary>
        /// Perform upload
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="veh"></param>
        public override void PerformActivity(MineLocation loc, MultiFunctionalVehicle veh)
        {
            loc.BeginActivity(true, veh.ID);
            MobilizeEnum re = PerformPreparation(veh, loc, loc.ActivityCycleStatus);

            if (veh.HasStillWork() == true && PreparationTimeLeft == 0)
            {
                double timeToWait = -1;

                // On a fresh start, the work time depends on the cycle type. Development faces use
                // the first activity time list and ActivityTimeType. Production locations use the
                // drilled length not yet worked at, together with the production list when one
                // exists. Other cycle types keep -1.
                if (loc.CurrentActivityOngoing == false)
                {
                    switch (loc.Cycle.ActivityListType)
                    {
                        case ActivityCycle.ActivityListTypeEnum.Development:
                            timeToWait = veh.CalculateWorkTimeAtFace(loc,
                                ActivityTimes[0], 1, true, ActivityTimeType);
                            break;

                        case ActivityCycle.ActivityListTypeEnum.Production:
                            double extraLength = ((IProductionLocation)veh.WorkLocation).DrilledLengthNotWorkedAt;

                            timeToWait = veh.CalculateWorkTimeAtProduction(loc, (ProductionActivityTimes == null) ? null : ProductionActivityTimes[0],
                                extraLength, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                            break;
                    }

                    veh.StatisticTotalWorkTimeAtFaces += timeToWait;
                    StatisticTotalFaces++;
                }
                loc.PerformActivity(veh, timeToWait, timeToWait, veh.ID, true);

                // Each finished charging activity uses up one charge.
                if (veh.LastActivityDone.ActivityFinished)
                    CurrentCharges--;
            }
        }

        public override bool CheckWork(MultiFunctionalVehicle veh, MineLocation loc, bool force)
        {
            veh.SetMaster(ObjectTypeEnum.Master);
            bool b = base.CheckWork(veh, loc, force);

            if (b == true)
            {
                // With limited capacity, no work is accepted once the charge count is zero or
                // below; unlimited capacity skips this check.
                if (capacity != -1)
                {
                    if (CurrentCharges <= 0)
                        return false;
                }
            }
            return b;
        }

        /// <summary>
        /// Charges available to deliver; reset sets the count to 0.
        /// </summary>
        int CurrentCharges = 0;

        public override void reset()
        {
            base.reset();

            CurrentCharges = 0;
        }

        /// <summary>
        /// The number of charges that can be delivered (-1 means unlimited)
        /// </summary>
        public int Capacity
        {
            get
            {
                return capacity;
            }
            set
            {
                // Zero, and negative values other than -1, are rejected.
                if (value == -1 || value > 0)
                    capacity = value;
                else
                    throw new Exception("Capacity for charger function must be above 0 or -1!");
            }
        }

        /// <summary>
        /// The time it takes to fill the charger with charges (when a unlimited capacity)
        /// </summary>
        public int TimeToFill
        {
            get
            {
                return timeToFill;
            }
            set
            {
                // Negative fill times are rejected; zero is allowed.
                if (value < 0)
                    throw new Exception("Time to fill up for charger must be 0 or above!");

                timeToFill = value;
            }
        }
    }
}
