using System;

namespace SyvoLia.Baseclasses
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// A vehicle whose abilities come from its list of functions; each activity type and ID is
    /// handled by the matching function.
    /// </summary>
    [Serializable]
    public partial class MultiFunctionalVehicle : MineVehicle, ISerializable, IConcreteVehicle, IShotcreteVehicle
    {
        #region ================ Variables

        private FunctionInfo currentFunction;
        public FunctionList Functions = new FunctionList();

        #endregion // VARIABLES

        #region ================ Methods

        #region -------- Initialization & De-initialization

        /// <summary>
        /// Constructor for MultiFunctionalVehicle.
        /// </summary>
        /// <param name="CreateSimThread">If to create a silmula thread for the process</param>
        /// <param name="id">The ID of the class</param>
        public MultiFunctionalVehicle(bool CreateSimThread, Guid id)
            : base(CreateSimThread, id)
        {
            // Empty setting -> set per function separatedly on creation phase!
            this.PossibleActivities = null;
        }

        #endregion // INITIALIZATION & DE-INITIALIZATION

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
        protected MultiFunctionalVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Check version integer
            int ver = 0;
            try
            {
                ver = info.GetInt32("mfVersion");
            }
            catch
            {
                // Default will be version 0
            }

            if (ver == 1)
            {
                try
                {
                    // A missing entry keeps the empty FunctionList from the field initializer.
                    this.Functions = (FunctionList)info.GetValue("mfFunctions", typeof(FunctionList));
                }
                catch
                {
                    // Ignore if version 0
                }
            }
            else
            {
                throw new Exception("Not supported version for multi functional vehicle class!");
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

            info.AddValue("mfVersion", objectVersionNumber);
            info.AddValue("mfFunctions", this.Functions);
        }

        #endregion // SERIALIZING

        #region -------- General

        /// <summary>
        /// Work at a location.
        /// </summary>
        override protected void Work()
        {
            this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
            // No null check here, unlike CheckWork and StopActivity; a location whose activity has
            // no matching function throws NullReferenceException.
            this.currentFunction = this.Functions.GetFunction(this.WorkLocation.CurrentActivityStatus.TheActivity.Type, 
                this.WorkLocation.CurrentActivityStatus.TheActivity.ActivityTypeID);

            // The mobilize event is handed to the function and read back afterwards so that
            // scheduling done by the function goes back to the vehicle.
            this.currentFunction.NextMobilizeEvent = this.NextMobilizeEvent;
            this.currentFunction.PerformActivity(this.WorkLocation, this);
            this.NextMobilizeEvent = this.currentFunction.NextMobilizeEvent;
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

            // At least one function must be defined!
            if (this.PossibleActivities == null)
            {
                // Checks only for null; an empty array set by SetAllowedActivities passes.
                Error += "The multi functional vehicle must have at least one possible function!\n";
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
        /// Reset the machine status to the stage it would be on simulation beginning.
        /// </summary>
        override public void reset()
        {
            base.reset();
            if (this.Functions != null)
            {
                // Functions keep their own simulation state, so each must be reset along with the
                // vehicle.
                for (int i = 0; i < this.Functions.Count; i++)
                {
                    this.Functions[i].reset();
                }
            }
        }

        /// <summary>
        /// Set the allowed activities for the vehicle.
        /// NOTE: Avoid (if possible) using ActivityTypeEnum.User to add any
        /// specific user defined activity type for this class. Instead state it 
        /// explicitly on design time by code if possible.
        /// </summary>
        /// <param name="actList">Allowed activity list</param>
        [MineActivityTypeFilter(ActivityTypeEnum.EquipmentMaintenance)]
        [MineActivityTypeFilter(ActivityTypeEnum.MeshInst)]
        [MineActivityTypeFilter(ActivityTypeEnum.Mucking)]
        [MineActivityTypeFilter(ActivityTypeEnum.Refueling)]
        [MineActivityTypeFilter(ActivityTypeEnum.Setup)]
        [MineActivityTypeFilter(ActivityTypeEnum.Service)]
        [MineActivityTypeFilter(ActivityTypeEnum.Watering)]
        [MineActivityTypeFilter(ActivityTypeEnum.Travel)]
        [MineActivityTypeFilter(ActivityTypeEnum.User)]
        [MineActivityTypeFilter(ActivityTypeEnum.Rehab)]
        public void SetAllowedActivities(ArrayList actList)
        {
            // Should pick all the possible activities defined for the funtions defined for this object.
            this.PossibleActivities = new ActivityTypeEnum[actList.Count];
            // Every element of actList must be an ActivityTypeEnum, or CopyTo throws.
            actList.CopyTo(this.PossibleActivities);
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
            FunctionInfo Function = this.Functions.GetFunction(loc.CurrentActivityStatus.TheActivity.Type, loc.CurrentActivityStatus.TheActivity.ActivityTypeID);

            if (Function != null)
            {
                // The function decides alone; the base CheckWork is not called for this vehicle.
                return Function.CheckWork(this, loc, force);
            }

            return false;
        }

        /// <summary>
        /// Set the vehicle to be slave to the given vehicle.
        /// </summary>
        /// <param name="master">The master vehicle of the current object.</param>
        [MineOptionalFeature("MultiFunctionalVehicle:Functions", true, true)]
        public void SetMaster(ObjectTypeEnum master)
        {
            this.MasterVehicle = master;
        }

        /// <summary>
        /// True when a function performs the activity and the vehicle works as the given master or slave.
        /// </summary>
        public bool HasFunction(ActivityTypeEnum actType, ObjectTypeEnum master, Guid typeID)
        {
            return (master == ObjectTypeEnum.Both || master == this.MasterVehicle) && this.Functions.CanPerformActivity(actType, Guid.Empty);
        }

        override public void terminate()
        {
            // Terminate the functions also.
            this.Functions.Terminate();
            // Terminate this class.
            base.terminate(); 
        }

        override public void StopActivity(bool releaseLocationLock)
        {
            // Looks up the function again instead of relying on currentFunction, since the
            // location's activity may have changed since Work.
            this.currentFunction = this.Functions.GetFunction(this.WorkLocation.CurrentActivityStatus.TheActivity.Type,
                this.WorkLocation.CurrentActivityStatus.TheActivity.ActivityTypeID);

            if (this.currentFunction != null)
            {
                this.currentFunction.StopActivity(releaseLocationLock, this);
            }
        }

        #endregion // GENERAL
        #endregion // METHODS

        #region -------- Nested Classes
        #endregion // Nested Classes

        protected override void Init()
        {
            base.Init();

            for (int i = 0; i < this.Functions.Count; i++)
            {
                // Index 1 of every function's MobilizationTimes is cleared at each Init; each list
                // must have at least two entries, or this throws.
                this.Functions[i].MobilizationTimes[1] = 0;
            }
        }

        protected override void VehicleSpecificWork()
        {
            // everything is done inthe PerformActivity call.
        }

        private FunctionInfo CurrentFunction
        {
            get
            {
                return this.currentFunction;
            }
            set
            {
                // Changing the function through this property resets the previous one first.
                if (this.currentFunction != null)
                {
                    this.currentFunction.reset();
                }

                this.currentFunction = value;
            }
        }

        protected override void CurrentActivityDone()
        {
            // Does not call the base version; the current function handles completion.
            // currentFunction must have been set by Work, or this throws.
            this.currentFunction.CurrentActivityDone();
        }

        protected override bool IsVehicleSpecificFreeTime
        {
            get
            {
                return false;
            }
        }

        protected override bool ShallPerformVehicleSpecificWork
        {
            get
            {
                return false;
            }
        }

        #region " IShotcreteVehicle Members "

        public bool UnlimitedCapacity
        {
            get
            {
                // Only the shotcrete function with activity type ID 0 is checked; with none,
                // capacity is reported as unlimited.
                FunctionInfo func = this.Functions.GetFunction(ActivityTypeEnum.Shotcreting, Guid.Empty);
                if (func == null)
                {
                    return true;
                }

                return ((FunctionInfoShotcrete)func).UnlimitedCapacity;
            }
            set
            {
                FunctionInfo func = this.Functions.GetFunction(ActivityTypeEnum.Shotcreting, Guid.Empty);
                if (func != null)
                {
                    ((FunctionInfoShotcrete)func).UnlimitedCapacity = value;
                }
            }
        }
        public int CurrentLitres
        {
            get
            {
                FunctionInfo func = this.Functions.GetFunction(ActivityTypeEnum.Shotcreting, Guid.Empty);
                if (func != null)
                {
                    return ((FunctionInfoShotcrete)func).CurrentLitres;
                }

                // With no shotcrete function, int.MaxValue is reported so that callers never see
                // the vehicle as running short.
                return int.MaxValue;
            }
        }
        #endregion
    }
}
