/*
 * Models a bolting rig that does the two-mode Bolting activity (mode 1 drilling, mode 2 bolting)
 * and Meshing, and accepts or refuses work according to its ActivityFeatures setting. Work runs at
 * the location in a fixed order: begin the activity, do preparation, then, only when a new step
 * starts, take the precalculated time, update statistics by mode, and hand the time to
 * PerformActivity. CalculateWorkTime picks the distribution list by mode: ActivityTimes for
 * drilling, BoltActivityTimes for bolting and MeshActivityTimes for meshing.
 * DevelopmentActivityTimes reads or replaces the same fields. Saves are written as version 3, and
 * the load constructor reads versions 0 to 3.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class BoltVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// Nested enum with the same name as SyvoLia.ActivityFeaturesEnum. Saves of version 0 and 1
        /// hold their value as this nested type, so it must stay for those files to load.
        /// </summary>
        private enum ActivityFeaturesEnum { Bolting, DrillingAndBolting, All };
        /// <summary>
        /// Time distributions for the bolting step: mode 2 in CalculateWorkTime and phase 1 in
        /// DevelopmentActivityTimes. Saved under "BoltActivityTimes" and reset by reset().
        /// </summary>
        public DistributionInfoList BoltActivityTimes;
        /// <summary>
        /// Time distributions for Meshing, saved under the key "bvWIR"; only version 3 saves
        /// restore it, so loading an older save leaves it null.
        /// </summary>
        public DistributionInfoList MeshActivityTimes;
        /// <summary>
        /// Drilling, bolting and meshing times of the face activities (BoltAndSprayconcreteFace phases 1 and 2, SprayboltFace).
        /// </summary>
        public DistributionInfoList FaceBoltDrillActivityTimes { get { return ActivityTimesOf(ActivityTypeEnum.BoltAndSprayconcreteFace, 0); } }
        public DistributionInfoList FaceBoltActivityTimes { get { return ActivityTimesOf(ActivityTypeEnum.BoltAndSprayconcreteFace, 1); } }
        public DistributionInfoList FaceMeshActivityTimes { get { return ActivityTimesOf(ActivityTypeEnum.SprayboltFace, 0); } }
        /// <summary>
        /// Gates CheckWork and CanVehiclePerformActivity; loading falls back to All whenever the
        /// stored number is not a defined member.
        /// </summary>
        public SyvoLia.Baseclasses.ActivityFeaturesEnum ActivityFeatures = SyvoLia.Baseclasses.ActivityFeaturesEnum.All;
        /// <summary>
        /// What the bolting itself covers: bore hole and bolt, bolt only or bore hole only.
        /// </summary>
        public SyvoLia.Baseclasses.ActivityFeaturesEnum BoltFeatures = SyvoLia.Baseclasses.ActivityFeaturesEnum.BoltBoreHole;

        public BoltVehicle(bool CreateSimThread, Guid id)
            : base(CreateSimThread, id)
        {
            // Bolting and Meshing are the only activity types this vehicle declares.
            PossibleActivities = new ActivityTypeEnum[2] { ActivityTypeEnum.Bolting, ActivityTypeEnum.Meshing };
        }

        protected BoltVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Stays 0 when "bvVersion" is absent, because GetInt32 throws for a missing key and
            // the empty catch swallows that, so saves without a version key are read as version 0.
            int loaderVer = 0;

            try
            {
                loaderVer = info.GetInt32("bvVersion");
            }
            catch { }

            // Assigned again on load, so the list holds Bolting and Meshing whatever the base
            // constructor restored.
            this.PossibleActivities = new ActivityTypeEnum[2] { ActivityTypeEnum.Bolting, ActivityTypeEnum.Meshing };

            switch (loaderVer)
            {
                case 0:
                    {
                        // Versions 0 and 1 stored the nested enum. The double cast maps by
                        // underlying number, not by name: a stored nested All (number 2) becomes
                        // the outer member numbered 2, and the IsDefined check below turns any
                        // number with no outer member into All.
                        object o = info.GetValue("ActivityFeatures", typeof(ActivityFeaturesEnum));
                        ActivityFeatures = (SyvoLia.Baseclasses.ActivityFeaturesEnum)(ActivityFeaturesEnum)o;

                        if (!Enum.IsDefined(typeof(SyvoLia.Baseclasses.ActivityFeaturesEnum), ActivityFeatures))
                        {
                            ActivityFeatures = SyvoLia.Baseclasses.ActivityFeaturesEnum.All;
                        }

                        BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));

                    // Version 0 only: if the first allowed activity is Cablebolting, the whole
                    // allowed list is dropped to null.
                    if (allowedActivities != null && this.allowedActivities[0] == ActivityTypeEnum.Cablebolting) //remove old stuff
                        {
                            allowedActivities = null;
                        }

                        break;
                    }
                case 1:
                    {
                        object o = info.GetValue("ActivityFeatures", typeof(ActivityFeaturesEnum));
                        ActivityFeatures = (SyvoLia.Baseclasses.ActivityFeaturesEnum)(ActivityFeaturesEnum)o;

                        if (!Enum.IsDefined(typeof(SyvoLia.Baseclasses.ActivityFeaturesEnum), ActivityFeatures))
                        {
                            ActivityFeatures = SyvoLia.Baseclasses.ActivityFeaturesEnum.All;
                        }

                        BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                        break;
                    }
                case 2:
                    // From version 2 on, the value is stored as the namespace-level enum, so no
                    // number translation is needed.
                    ActivityFeatures = (SyvoLia.Baseclasses.ActivityFeaturesEnum)info.GetValue("ActivityFeatures", typeof(SyvoLia.Baseclasses.ActivityFeaturesEnum));

                    if (!Enum.IsDefined(typeof(SyvoLia.Baseclasses.ActivityFeaturesEnum), ActivityFeatures))
                    {
                        ActivityFeatures = SyvoLia.Baseclasses.ActivityFeaturesEnum.All;
                    }

                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    break;
                case 3:
                    ActivityFeatures = (SyvoLia.Baseclasses.ActivityFeaturesEnum)info.GetValue("ActivityFeatures", typeof(SyvoLia.Baseclasses.ActivityFeaturesEnum));

                    if (!Enum.IsDefined(typeof(SyvoLia.Baseclasses.ActivityFeaturesEnum), ActivityFeatures))
                    {
                        ActivityFeatures = SyvoLia.Baseclasses.ActivityFeaturesEnum.All;
                    }

                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    // Only version 3 carries the meshing times; versions 0 to 2 leave
                    // MeshActivityTimes null.
                    MeshActivityTimes = (DistributionInfoList)info.GetValue("bvWIR", typeof(DistributionInfoList));
                    break;
                default:
                    // Versions above 3 cannot be read and stop the load.
                    throw new Exception("Not supported version for bolt vehicle class!");
            }
            // The Bolt page's feature; a bolter saved before it was written keeps the default.
            foreach (SerializationEntry entry in info)
                if (entry.Name == "bvBF")
                    BoltFeatures = (SyvoLia.Baseclasses.ActivityFeaturesEnum)entry.Value;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The number written here must match the highest case the load constructor handles.
            // New keys need a higher version and a matching case.
            info.AddValue("bvVersion", 3); //version 3
            info.AddValue("ActivityFeatures", ActivityFeatures);
            info.AddValue("BoltActivityTimes", BoltActivityTimes);
            info.AddValue("bvWIR", MeshActivityTimes);
            info.AddValue("bvBF", BoltFeatures);
        }

        protected override void Work()
        {
            // Read at entry. In bolting mode 2 it decides whether the step counts as a completed
            // setup.
            MobilizeEnum mobState = NextMobilizeEvent;
            this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
            this.WorkLocation.BeginActivity(true, this.ID);

            PerformPreparation(this.WorkLocation.ActivityCycleStatus);
            // Nothing happens at the face until work remains and preparation time has run down to
            // exactly zero.
            if (HasStillWork() && PreparationTimeLeft == 0)
            {
                // Stays -1 when the step is already ongoing, so PerformActivity then gets -1
                // instead of a fresh time.
                double subActWorkTime = -1;

                if (!WorkLocation.CurrentActivityOngoing)
                {
                    subActWorkTime = GetPrecalculatedWorkTime(WorkLocation).WorkTime;

                    // With MinimumWorkTimeBeforeShiftEnd at int.MaxValue, a step longer than the
                    // rest of the shift cannot be interrupted. Example: 300 of work with 120 left
                    // sets AllowInteruption to false, while 100 with 120 left leaves it unchanged.
                    if (WorkRules != null && WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue) //special case since there is only one nominal time per round
                    {
                        if (subActWorkTime > TimeUntilShiftEnd)
                        {
                            WorkLocation.AllowInteruption = false;
                        }
                    }

                    // Throws InvalidCastException if the work location is not a
                    // DevelopmentLocation.
                    double metersDrilled = ((DevelopmentLocation)WorkLocation).DrilledLengthNotWorkedAt;
                    ActivityStatus status = WorkLocation.CurrentActivityStatus; //This is that status that was complete

                    bool reportActivityAsComplete = true;

                    switch (status.TheActivity.Type)
                    {
                        case ActivityTypeEnum.Bolting:

                            switch (status.CurrentMode)
                            {
                                // Drilling adds the undrilled-into length to the developed meters
                                // and counts rounds. DoneRounds 0 counts as one round, while
                                // DoneRounds 3 adds 3.
                                case 1: //drilling
                                    {
                                        StatisticsMetersDeveloped += metersDrilled;

                                        //Increase by total rounds, or one if that cannot be decided
                                        if (this.WorkLocation.CurrentActivityStatus.DoneRounds == 0)
                                        {
                                            this.StatisticsNumberOfRounds++;
                                        }
                                        else
                                        {
                                            this.StatisticsNumberOfRounds += this.WorkLocation.CurrentActivityStatus.DoneRounds;
                                        }

                                        break;
                                    }
                                case 2: //bolting
                                    {
                                        // A bolting step with no pending mobilize event is still
                                        // timed, but it does not count as a setup.
                                        if (mobState == MobilizeEnum.None)
                                        {
                                            reportActivityAsComplete = false;
                                        }

                                        break;
                                    }
                            }

                            break;
                        case ActivityTypeEnum.Meshing:
                            //nothing to carry out here since nothing is connected to the activity
                            break;
                    }

                    // A zero time adds nothing to face time or setups; any nonzero time is added
                    // to face time.
                    if (subActWorkTime != 0)
                    {
                        StatisticTotalWorkTimeAtFaces += subActWorkTime;

                        if (reportActivityAsComplete)
                        {
                            StatisticTotalSetups++; //if activity will be ready here
                        }
                    }
                }

                // Called on every pass, whether or not a new time was computed above.
                WorkLocation.PerformActivity(this, subActWorkTime, this.ID);
            }
        }


        public override bool Verify(out string Error)
        {
            // A null Error also ends as false, since null differs from the empty string.
            bool verified = base.Verify(out Error);
            if (!verified)
            {
                return false;
            }

            if (Error != "")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// After the base check passes, the decision depends on the location's current activity
        /// type and mode. Drilling needs All, or DrillingAndBolting with actType Any or Bolting.
        /// Bolting also accepts the Bolting feature. Meshing needs All, or Wiring with actType Any
        /// or Meshing. Example: with the Bolting feature, mode 1 gives false and mode 2 with
        /// actType Any gives true. Other activity types or modes give false.
        /// </summary>
        public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
        {
            bool vehicleFit = base.CheckWork(loc, actType, force);

            if (vehicleFit)
            {
                switch (loc.CurrentActivityStatus.TheActivity.Type)
                {
                    case ActivityTypeEnum.Bolting:
                        {
                            int curMode = loc.CurrentActivityStatus.CurrentMode;

                            switch (curMode)
                            {
                                case 1: //drilling
                                    if (ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.All || ((actType == ActivityTypeEnum.Any ||
                                        actType == ActivityTypeEnum.Bolting) && ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.DrillingAndBolting))
                                    {
                                        return true;
                                    }
                                    break;
                                case 2: //bolting
                                    if (ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.All || ((actType == ActivityTypeEnum.Any ||
                                        actType == ActivityTypeEnum.Bolting) && (ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.Bolting ||
                                        ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.DrillingAndBolting)))
                                    {
                                        return true;
                                    }
                                    break;
                            }

                            break;
                        }
                    case ActivityTypeEnum.Meshing:
                        if (ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.All || ((actType == ActivityTypeEnum.Any ||
                            actType == ActivityTypeEnum.Meshing) && ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.Wiring))
                        {
                            return true;
                        }

                        break;
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// Bolting draws the drilling phase from ActivityTimes and the bolting phase from its own
        /// field, as does meshing.
        /// </summary>
        internal override DistributionInfoList DevelopmentActivityTimes(ActivityTypeEnum type, int phase, DistributionInfoList times)
        {
            // A null times argument reads the field; a non-null one replaces it and returns it.
            // Bolting phase 0 and every other type fall through to the base.
            if (type == ActivityTypeEnum.Bolting && phase == 1)
                return times == null ? BoltActivityTimes : (BoltActivityTimes = times);
            if (type == ActivityTypeEnum.Meshing)
                return times == null ? MeshActivityTimes : (MeshActivityTimes = times);
            return base.DevelopmentActivityTimes(type, phase, times);
        }

        public override void reset()
        {
            base.reset();

            // Only the bolting distributions are reset here, after the base reset.
            BoltActivityTimes?.reset();
        }

        /// <summary>
        /// Phase 0 is allowed for All and DrillingAndBolting, and phase 1 for All, Bolting and
        /// DrillingAndBolting; any other phase needs All. Example: Bolting at phase 0 gives false,
        /// and Wiring gives false for every phase. If the base refuses, that false is returned
        /// unchanged.
        /// </summary>
        public override bool CanVehiclePerformActivity(int area, Activity act, ObjectTypeEnum master, int ActivityPhase, bool production) //not for meshing things
        {
            bool process = base.CanVehiclePerformActivity(area, act, master, ActivityPhase, production);
            
            if (process)
            {
                if (ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.All)
                {
                    return true;
                }
                else if (ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.DrillingAndBolting)
                {
                    if (ActivityPhase == 0)
                    {
                        return true;
                    }
                }

                if (ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.Bolting || ActivityFeatures == SyvoLia.Baseclasses.ActivityFeaturesEnum.DrillingAndBolting)
                {
                    if (ActivityPhase == 1)
                    {
                        return true;
                    }
                }

                return false;
            }

            return process;
        }

        protected override double CalculateWorkTime(MineLocation loc)
        {
            // The length passed to every face calculation below; the cast throws for
            // non-development locations.
            double metersDrilled = ((DevelopmentLocation)loc).DrilledLengthNotWorkedAt;

            double workTime = 0; //activity time
            ActivityStatus status = loc.CurrentActivityStatus; //This is that status that was complete

            // Only Bolting modes 1 and 2 and Meshing set a time; any other type or mode returns 0.
            switch (status.TheActivity.Type)
            {
                case ActivityTypeEnum.Bolting:
                    {
                        switch (status.CurrentMode)
                        {
                            case 1: //drilling
                                {
                                    // Drilling uses the vehicle's general ActivityTimes, with the
                                    // current activity's time per distance.
                                    workTime = CalculateWorkTimeAtFace(loc, this.ActivityTimes, metersDrilled, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                                    break;
                                }
                            case 2: //bolting
                                {
                                    workTime = CalculateWorkTimeAtFace(loc, this.BoltActivityTimes, metersDrilled, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                                    break;
                                }
                        }

                        break;
                    }
                case ActivityTypeEnum.Meshing:
                    {
                        workTime = CalculateWorkTimeAtFace(loc, this.MeshActivityTimes, metersDrilled, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                        break;
                    }
            }

            return workTime;
        }
    }
}
