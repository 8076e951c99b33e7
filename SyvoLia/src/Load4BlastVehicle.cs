using System;
using SimCore;
using SimBasics;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This class describes a vehicle that charges blast holes.
    /// </summary>
    [Serializable]
    public class Load4BlastVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// A capacity of -1 means the bin is not modelled and charges are never limited.
        /// </summary>
        private Int32 capacity = -1;
        private Int32 timeToFill = 30 * 60; // Default to 30 minutes.
        private int CurrentCharges = 0;

        /// <summary>
        /// Creates an instance of class Load4BlastVehicle.
        /// </summary>
        /// <param name="CreateSimThread">Indicates whether this vehicle shall create a simulation thread.</param>
        /// <param name="id">The id the vehicle shall have.</param>
        public Load4BlastVehicle(bool CreateSimThread, Guid id)
            : base(CreateSimThread, id)
        {
            PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LoadingBlast };
            CanHaveActivityTimesForProductionDrilling = true;
        }

        /// <summary>
        /// Constructor used when deserializing.
        /// </summary>
        /// <param name="info">Serialization info object</param>
        /// <param name="context">Streaming context.</param>
        protected Load4BlastVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Experimental...
            try
            {
                CanHaveActivityTimesForProductionDrilling = true;
                capacity = info.GetInt32("cvCap");
                timeToFill = info.GetInt32("cvTime2Fill");
            }
            catch
            {
                // Not a problem...
            }
        }

        /// <summary>
        /// This method serializes this object into the provided info object. Used when serializing.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("cvVer", 1);

            // Experimental information connected to capacity
            info.AddValue("cvCap", capacity);
            info.AddValue("cvTime2Fill", timeToFill);
        }

        #region Mining specific methods
        /// <summary>
        /// This method handles all the work of this vehicle.
        /// </summary>
        protected override void Work()
        {
            WorkPhase = WorkPhaseEnum.AtWorkLoc;
            WorkLocation.BeginActivity(true, ID);

            // Perform preparation
            PerformPreparation(WorkLocation.ActivityCycleStatus);
            if (HasStillWork() && PreparationTimeLeft == 0)
            {
                switch (WorkLocation.Cycle.ActivityListType)
                {
                    case ActivityCycle.ActivityListTypeEnum.Development:
                        // Start of one activity
                        double worktime = -1;

                        if (!WorkLocation.CurrentActivityOngoing)
                        {
                            worktime = GetPrecalculatedWorkTime(WorkLocation).WorkTime;

                            // Inhibits the interruption if there is not enough time before shift end, and this activity is normal in sense that it cannot produce ore.
                            if (WorkRules != null)
                                if (WorkRules.MinimumWorkTimeBeforeShiftEnd == Int32.MaxValue &&   // Option selected
                                    worktime > TimeUntilShiftEnd)                         // Not enough time before shift end
                                    WorkLocation.AllowInteruption = false;                // Don't stop.

                            StatisticTotalWorkTimeAtFaces += worktime;
                            StatisticTotalSetups++;
                        }

                        // This is the way to wait. This wait shall stop either when the work phase 
                        // has finished or when the work location is done with its current work.
                        WorkLocation.PerformActivity(this, worktime, ID);

                        // One charge used...
                        if (LastActivityDone.Done)
                            CurrentCharges--;
                        break;
                    case ActivityCycle.ActivityListTypeEnum.Production:
                        double left_charges;
                        // Production charging is done in rounds of up to 100 units, with
                        // Information counting the units done.
                        left_charges = ((IProductionLocation)WorkLocation).DrilledLengthNotWorkedAt;

                        bool production_mode = false;
                        double location_wt = 100;
                        if (WorkLocation.CurrentActivityOngoing)
                        {
                            left_charges -= WorkLocation.CurrentActivityStatus.Information;
                            // A resumed activity first finishes the rest of its current round of
                            // 100.
                            location_wt = 100 - WorkLocation.CurrentActivityStatus.Information % 100;
                            production_mode = true;
                        }
                        else
                            StatisticTotalSetups++;

                        bool b = true;
                        if (left_charges > 0)
                        {
                            while (left_charges != 0 && b != false)
                            {
                                if (location_wt > left_charges)
                                    location_wt = left_charges;
                                // Store blast hole number.
                                WorkLocation.CurrentActivityStatus.Information += location_wt;


                                // Find out how much time will be spent in this round.
                                if (!production_mode)
                                    worktime = CalculateWorkTimeAtProduction(WorkLocation, ActivityTimesForProduction, location_wt, false,
                                        WorkLocation.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                                else
                                    worktime = WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity;
                                // Update the depth count, then sample again. At the last sample we must be done with the
                                // work at this location.
                                left_charges -= location_wt;


                                WorkLocation.PerformActivity(this, worktime, ID, left_charges == 0);

                                // See if something was left from the interruption of this activity
                                if (WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity != 0)
                                {
                                    // After an interruption, the unfinished share of the round is
                                    // removed from Information and the loop stops.
                                    worktime = WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity / worktime;
                                    WorkLocation.CurrentActivityStatus.Information -= location_wt * worktime;
                                    b = false;
                                }

                                // Loop back for more rounds

                                if (production_mode)
                                {
                                    // Only the first, resumed round uses the remaining time; later
                                    // rounds are recalculated.
                                    location_wt = 100;
                                    production_mode = false;
                                }
                            } // while
                        }
                        else
                            WorkLocation.PerformActivity(this, 0, ID, true);
                        break;
                }
            } //if (HasStillWork() ...
        }

        /// <summary>
        /// This method verifies that the instance is ready for simulation.
        /// </summary>
        /// <param name="Error">Error message, describing what's wrong.</param>
        /// <returns>Was the instance OK or not.</returns>
        public override bool Verify(out string Error)
        {
            if (!base.Verify(out Error))
                return false;
            if (Error != "")
                return false;
            return true;
        }

        /// <summary>
        /// This method checks whether a given activity can be done at the given 
        /// worklocation.
        /// </summary>
        /// <param name="loc">Workloation in question.</param>
        /// <param name="actType">Activity type to do.</param>
        /// <param name="force">If force is true the work location will be forced
        /// to do work if possible.</param>
        /// <returns>Whether it can continue to work at the work location.</returns>
        public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
        {
            bool b = base.CheckWork(loc, actType, force);
            // Is there some place with enough charges...
            if (b && capacity != -1 && CurrentCharges <= 0)
                return false;
            return b;
        }

        /// <summary>
        /// This is the work method specific for the som that uses the Fill/Empty concept.
        /// </summary>
        protected override void VehicleSpecificWork()
        {
            // Without a capacity there is no refill, and base maintenance is skipped too.
            if (capacity == -1) // Old value read from input files - should NOT be possible...
                return;

            // Go perform maintenance
            base.VehicleSpecificWork();

            // The bin is counted as full only after the fill time has passed.
            Hold(timeToFill);
            CurrentCharges = capacity;
        }

        /// <summary>
        /// This method resets the instance to a ready state.
        /// </summary>
        public override void reset()
        {
            base.reset();
            CurrentCharges = 0;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Size of charge bin. -1 indicates no value. In that case the standard logic will be used.
        /// </summary>
        public Int32 Capacity
        {
            get { return capacity; }
            set 
            {
                if (value == -1 || value > 0)
                    capacity = value;
                else
                    throw new Exception("Capacity for charger must be above 0 or -1!");
            }
        }

        /// <summary>
        /// Time it takes to fill up the charge bin when starting over.
        /// </summary>
        public Int32 TimeToFill
        {
            get { return timeToFill; }
            set 
            {
                if (value >= 0)
                    timeToFill = value;
                else
                    throw new Exception("Time to fill up for charger must be 0 or above!");
            }
        }
        #endregion

        #region Logic for vehicle specific work
		/// <summary>
		/// This method returns true if the vehicle has no current work. Has to be overridden by child classes that needs to check this.
		/// </summary>
		/// <returns>True if the vehicle has no current work</returns>
        protected override bool IsVehicleSpecificFreeTime
        {
            get { return false; }
        }

        /// <summary>
        /// This method returns true if the vehicle should perform vehicle specific work. Has to be overridden by child classes that needs to check this.
        /// </summary>
        protected override bool ShallPerformVehicleSpecificWork
        {
            get 
            {
                // A refill is triggered only for a limited bin that is empty.
                if (capacity > 0 && CurrentCharges <= 0)
                    return true;

                return false;
            }
        }
        #endregion
    }
}
