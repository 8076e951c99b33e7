namespace SyvoLia.Baseclasses
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Defines a movable water vehicle.
    /// </summary>
    [Serializable]
    public class WaterVehicle : MineVehicle, ISerializable
    {
        #region ================ Variables
        #region ---------------- Properties

        /// <summary>
        /// Water cleaning activity times.
        /// </summary>
        public DistributionInfoList WaterCleaningActivityTimes;

        /// <summary>
        /// Kept in whole seconds and passed directly to Hold when the tank is filled.
        /// </summary>
        private int fillTimeInSeconds;
        public int FillTimeInSeconds
        {
            get
            {
                return this.fillTimeInSeconds;
            }
            set
            {
                // Negative fill times are rejected with an exception; 0 is allowed and makes
                // filling take no time.
                if (value < 0)
                {
                    throw new Exception("Fill time must be 0 or above!");
                }

                this.fillTimeInSeconds = value;
            }
        }

        /// <summary>
        /// If the water capacity of the vehicle is unlimited.
        /// </summary>
        public bool UnlimitedWaterCapacity = true;

        #endregion // Properties

        /// <summary>
        /// If the water vehicle is filled with water or not.
        /// </summary>
        private bool Filled;
        #endregion // VARIABLES

        #region ================ METHODS

        #region -------- Initialization & De-Initialization

        /// <summary>
        /// Constructor for WaterVehicle.
        /// </summary>
        /// <param name="CreateSimThread">If to create a silmula thread for the process</param>
        /// <param name="id">The ID of the class</param>
        public WaterVehicle(bool CreateSimThread, Guid id)
            : base(CreateSimThread, id)
        {
            // Default setting, defines the activities the vehicle can perform.

            this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Washing, ActivityTypeEnum.WaterCleaning };
        }

        #endregion // DE-INITIALIZATION & INITIALIZATION

        #region -------- Serializing

        /// <summary>
        /// Current version number.
        /// </summary>
        private const int objectVersionNumber = 1;

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        protected WaterVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Check version integer
            int ver = 0;
            // A missing version key leaves ver at 0, which is then rejected below, so only data
            // written as version 1 loads.
            try
            {
                ver = info.GetInt32("wvVersion");
            }
            catch
            {
                // Default will be version 0
            }

            if (ver == 1)
            {
                try
                {
                    // A missing or bad entry is swallowed, so the fields read before it keep their
                    // loaded values and the rest keep their defaults.
                    this.fillTimeInSeconds = info.GetInt32("wvFill");
                    this.WaterCleaningActivityTimes = (DistributionInfoList)info.GetValue("WCTimes", typeof(DistributionInfoList));
                    this.UnlimitedWaterCapacity = info.GetBoolean("wvUnlimited");
                }
                catch
                {
                    // Ignore if version 0
                }
            }
            else
            {
                throw new Exception("Not supported version for water vehicle class!");
            }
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

            // The keys written here must match those read in the deserialization constructor;
            // renaming one breaks loading of saved data.
            info.AddValue("wvVersion", objectVersionNumber);
            info.AddValue("wvFill", this.fillTimeInSeconds);
            info.AddValue("WCTimes", this.WaterCleaningActivityTimes);
            info.AddValue("wvUnlimited", this.UnlimitedWaterCapacity);
        }

        #endregion // SERIALIZING

        #region -------- General

        /// <summary>
        /// Work at a location.
        /// </summary>
        override protected void Work()
        {
            this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
            this.WorkLocation.BeginActivity(true, this.ID);
            this.PerformPreparation(this.WorkLocation.ActivityCycleStatus);

            // Work only if we have not arrived to the shift end and the work has not been interrupted.
            if (this.HasStillWork() && this.PreparationTimeLeft == 0.0)
            {
                // Marks the start of the work time count before the activity runs.
                this.TimeCountStarted = Simulator.Instance.CurrentSimulationTime;

                double WorkTime = 0.0;

                if (this.WorkLocation.CurrentActivityOngoing == false)
                {
                    // Only a new activity gets a time and adds to the statistics; resuming an
                    // ongoing one passes 0.0, so time and setups are not counted twice.
                    WorkTime = this.GetPrecalculatedWorkTime(this.WorkLocation).WorkTime;

                    // If not enough time to finish the activity before the shift end, don't allow interupting.
                    if (this.WorkRules != null && this.WorkRules.MinimumWorkTimeBeforeShiftEnd == Int32.MaxValue && WorkTime > this.TimeUntilShiftEnd)
                    {
                        this.WorkLocation.AllowInteruption = false;
                    }

                    this.StatisticTotalWorkTimeAtFaces = this.StatisticTotalWorkTimeAtFaces + WorkTime;
                    this.StatisticTotalSetups = this.StatisticTotalSetups + 1;
                }

                this.WorkLocation.PerformActivity(this, WorkTime, this.ID);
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
        /// Reset the water vehicles status to the stage it would be on simulation beginning.
        /// </summary>
        override public void reset()
        {
            base.reset();
            // The tank starts empty, so a limited-capacity vehicle has to fill before its first
            // work.
            this.Filled = false;

            if (this.WaterCleaningActivityTimes != null)
            {
                this.WaterCleaningActivityTimes.reset();
            }
        }

        /// <summary>
        /// Fill water from specific location.
        /// </summary>
        override protected void VehicleSpecificWork()
        {
            // Filling water takes time, wait!!!
            this.Hold(this.fillTimeInSeconds);
            // Marked filled only after the hold, once the fill time has passed.
            this.Filled = true;
        }

        /// <summary>
        /// Perform something after the work day and the moving. Before any service and refueling.
        /// </summary>
        override protected void PerformAfterWork()
        {
            // If the water tank is not filled: with unlimited capacity it is filled at once, else the vehicle is out of water.
            if (this.Filled == false)
            {
                // With unlimited capacity the tank is filled at once with no time cost; otherwise
                // the vehicle goes out of operation.
                if (this.UnlimitedWaterCapacity == true)
                {
                    this.Filled = true;
                }
                else
                {
                    this.ChangeState(ObjectStateEnum.STATEOUTOFOPERATION, false);
                }
            }
        }

        /// <summary>
        /// Calculates worktime to be used before event and loading to sequence clock on face.
        /// </summary>
        /// <param name="loc">Location of calculation.</param>
        /// <returns>Setup time for given location if defined, otherwise 0.0</returns>
        override protected double CalculateWorkTime(MineLocation loc)
        {
            double WorkTime = 0.0;

            // Get the activity type depending if it is optional or required activity
            ActivityTypeEnum CurrentActivityType = loc.CurrentActivityStatus.TheActivity.Type;

            switch (CurrentActivityType)
            {
                case ActivityTypeEnum.Washing:
                    // A length of 1 is passed, so distance does not scale the washing time.
                    WorkTime = this.CalculateWorkTimeAtFace(loc, this.ActivityTimes, 1, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                    break;
                case ActivityTypeEnum.WaterCleaning:
                    // Water cleaning uses its own table; if WaterCleaningActivityTimes is unset,
                    // the result depends on how CalculateWorkTimeAtFace treats null.
                    WorkTime = this.CalculateWorkTimeAtFace(loc, this.WaterCleaningActivityTimes, 1, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                    break;
            }

            // Activity types other than Washing and WaterCleaning give 0.0.
            return WorkTime;
        }

        #endregion // GENERAL
        #endregion // METHODS

        protected override bool IsVehicleSpecificFreeTime
        {
            get
            {
                return false; // false = doesn't really have ones.
            }
        }

        protected override bool ShallPerformVehicleSpecificWork
        {
            get
            {
                // A fill is needed only when capacity is limited and the tank is empty.
                if (this.UnlimitedWaterCapacity == true || this.Filled == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        protected override void CurrentActivityDone()
        {
            base.CurrentActivityDone();

            // These vehicles are not anymore filled -> need fill also after currently executed activity is done.
            if (!this.UnlimitedWaterCapacity)
            {
                // Each finished activity uses up the tank of a limited-capacity vehicle, so it
                // must fill again before the next one.
                this.Filled = false;
            }
        }
    }
}
