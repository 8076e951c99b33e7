namespace SyvoLia.Baseclasses
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Defines an other vehicle with the ability to be allocated to all types of work activities.
    /// </summary>
    [Serializable]
    public class OtherVehicle : MineVehicle, ISerializable
    {
        #region ================ Variables
        /// <summary>
        /// Activity times per distance per the activity types this vehicle can perform (that can have it).
        /// </summary>
        public List<ActivityTimeInfo> ActivityTimesPerType;
        /// <summary>
        /// Times of the Other activity: <see cref="MineVehicle.ActivityTimes"/>, from which
        /// CalculateWorkTime times every development activity of the vehicle.
        /// </summary>
        public DistributionInfoList OtherActivityTimes { get { return ActivityTimes; } }
        #endregion ================ Variables

        #region ================ Methods

        #region -------- Initialization & De-initialization

        /// <summary>
        /// Constructor for OtherVehicle.
        /// </summary>
        /// <param name="CreateSimThread">If to create a silmula thread for the process</param>
        /// <param name="id">The ID of the class</param>
        public OtherVehicle(bool CreateSimThread, Guid id)
            : base(CreateSimThread, id)
        {
            // Default setting, defines the activities the vehicle can perform.

            this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Other, 
                ActivityTypeEnum.Blasting, ActivityTypeEnum.User};
        }

        #endregion // INITIALIZATION & DE-INITIALIZATION

        #region -------- Serializing

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        protected OtherVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Serialization of class parameters.
        /// </summary>
        /// <param name="info">Contains the serialized data.</param>
        /// <param name="context">Serialization information.</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.Infrastructure)]
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Serialize also base classes stuff.
            base.GetObjectData(info, context);
        }

        #endregion // SERIALIZING

        #region -------- General

        /// <summary>
        /// Work at a location.
        /// </summary>
        override protected void Work()
        {
            // Set before any location call so code run during BeginActivity and the preparation
            // already sees the vehicle as at the work location.
            this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
            this.WorkLocation.BeginActivity(true, this.ID);
            this.PerformPreparation(this.WorkLocation.ActivityCycleStatus);

            // Work only if we have not arrived to the shift end and the work has not been interrupted.
            if (this.HasStillWork() && this.PreparationTimeLeft == 0.0)
            {
                // -1 is passed on unchanged when a development activity is already ongoing, so
                // PerformActivity gets no new time from this vehicle.
                double BlastingTime = -1;

                switch (this.WorkLocation.Cycle.ActivityListType)
                {
                    case ActivityCycle.ActivityListTypeEnum.Development:
                        if (!this.WorkLocation.CurrentActivityOngoing)
                        {
                            // The precalculated time is reused here rather than recalculated, so
                            // the value checked against the shift end matches the value handed to
                            // PerformActivity.
                            BlastingTime = this.GetPrecalculatedWorkTime(this.WorkLocation).WorkTime;
                            // If not enough time to finish the activity before the shift end, don't allow interupting.
                            if (this.WorkRules != null && this.WorkRules.MinimumWorkTimeBeforeShiftEnd == Int32.MaxValue && BlastingTime > this.TimeUntilShiftEnd)
                            {
                                // Only blocks interruption when the rules ask for the whole
                                // activity to fit; a MinimumWorkTimeBeforeShiftEnd of
                                // Int32.MaxValue marks that setting.
                                this.WorkLocation.AllowInteruption = false;
                            }
                        }

                        this.WorkLocation.PerformActivity(this, BlastingTime, this.ID);
                        break;
                    case ActivityCycle.ActivityListTypeEnum.Production:
                        if (!this.WorkLocation.CurrentActivityOngoing)
                        {
                            // The cast assumes every location with a production cycle implements
                            // IProductionLocation; any other type throws InvalidCastException
                            // here.
                            double DrilledMetersLeft = ((IProductionLocation)this.WorkLocation).DrilledLengthNotWorkedAt;

                            // The time tables come from the current activity, not from this
                            // vehicle, so production time for this vehicle depends entirely on the
                            // activity setup.
                            BlastingTime = this.CalculateWorkTimeAtProduction(this.WorkLocation,
                                this.WorkLocation.CurrentActivityStatus.TheActivity.ActivityTimesForProduction, DrilledMetersLeft,
                                false, this.WorkLocation.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                        }

                        // Unlike the development branch, production passes true as the last
                        // argument.
                        this.WorkLocation.PerformActivity(this, BlastingTime, this.ID, true);
                        break;
                }
            }
        }

        /// <summary>
        /// Make the verification of the object.
        /// </summary>
        /// <param name="Error">[out] Error message in case of verification failure</param>
        /// <returns>If verification successful.</returns>
        override public bool Verify(out string Error)
        {
            if (!base.Verify(out Error))
            {
                return false;
            }

            // Any text left in Error by the base check still counts as a failure even when the
            // base returned true.
            if (Error != "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Checks if the vehicle can work the given location.
        /// </summary>
        /// <param name="loc">The location to check.</param>
        /// <param name="actType">The activity to be checked.</param>
        /// <param name="force">If to force the work check.</param>
        /// <returns>If can work the location.</returns>
        override public bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
        {
            bool WorkApproved = base.CheckWork(loc, actType, force);

            // Check if we are enabled to work the location.
            if (WorkApproved)
            {
                // A null AllowedPerformerIDs means no restriction; a list limits the work to the
                // vehicles whose ID it contains.
                if (loc.CurrentActivityStatus.TheActivity.AllowedPerformerIDs == null ||
                    loc.CurrentActivityStatus.TheActivity.AllowedPerformerIDs.Contains(this.ID))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Calculates worktime to be used before event and loading to sequence clock on face.
        /// </summary>
        /// <param name="loc">Location of calculation.</param>
        /// <returns>Blasting time for given location if defined, otherwise 0.0</returns>
        override protected double CalculateWorkTime(MineLocation loc)
        {
            switch (loc.Cycle.ActivityListType)
            {
                case ActivityCycle.ActivityListTypeEnum.Development:
                    double Length;
                    double BlastingTime = 0.0;

                    // An ongoing activity keeps its earlier time, so 0.0 is returned for it.
                    if (!loc.CurrentActivityOngoing)
                    {
                        // The cast assumes a development cycle always runs on a
                        // DevelopmentLocation; another type throws InvalidCastException.
                        Length = ((DevelopmentLocation)loc).DrilledLengthNotWorkedAt;

                        // Get the activity type depending if it is optional or required activity
                        ActivityTypeEnum CurrentActivityType = loc.CurrentActivityStatus.TheActivity.Type;

                        // Both branches make the same call, so Blasting and other types are timed
                        // alike with this vehicle's ActivityTimes.
                        if (CurrentActivityType == ActivityTypeEnum.Blasting)
                        {
                            BlastingTime = this.CalculateWorkTimeAtFace(loc, this.ActivityTimes, Length, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                        }
                        else
                        {
                            BlastingTime = this.CalculateWorkTimeAtFace(loc, this.ActivityTimes, Length, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                        }
                    }
                    
                    return BlastingTime;
                case ActivityCycle.ActivityListTypeEnum.Production:
                    double MetersLeft;
                    BlastingTime = 0.0;

                    if (!loc.CurrentActivityOngoing)
                    {
                        MetersLeft = ((IProductionLocation)loc).DrilledLengthNotWorkedAt; // Meters not worked yet from current drilling round.
                        // Reads the time tables from loc, so the result depends only on the
                        // given location.
                        BlastingTime = this.CalculateWorkTimeAtProduction(loc, loc.CurrentActivityStatus.TheActivity.ActivityTimesForProduction,
                            MetersLeft, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                    }

                    return BlastingTime;
                // Cycles other than development and production get no work time from this vehicle.
                default:
                    // Default is 0.0;
                    return 0.0;
            }
        }

        #endregion // GENERAL
        #endregion // METHODS

        #region >>>>>>>>> Nested Classes <<<<<<<<<

        /// <summary>
        /// Activity time information.
        /// </summary>
        public class ActivityTimeInfo
        {
            /// <summary>
            /// Distribution info for the activity.
            /// </summary>
            private DistributionInfoList ActivityTimes;

            /// <summary>
            /// The ID of the activity type these times belong.
            /// </summary>
            private int TypeID;
        }

        #endregion // Nested Classes
    }
}
