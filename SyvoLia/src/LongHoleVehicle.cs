using System;

namespace SyvoLia.Baseclasses
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Defines an long hole drilling vehicle.
    /// </summary>
    [Serializable]
    public class LongHoleVehicle : MineVehicle, ISerializable
    {
        #region ================ METHODS

        #region -------- Initialization & De-Initialization

        /// <summary>
        /// Constructor for LongHoleVehicle.
        /// </summary>
        /// <param name="CreateSimThread">If to create a silmula thread for the process</param>
        /// <param name="id">The ID of the class</param>
        public LongHoleVehicle(bool CreateSimThread, Guid id)
            : base(CreateSimThread, id)
        {
            // Default setting, defines the activities the vehicle can perform.
            this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LongHoleDrilling, ActivityTypeEnum.Redrill };

            // Lets this vehicle hold time tables for production drilling, which Work reads as
            // ActivityTimesForProduction.
            this.CanHaveActivityTimesForProductionDrilling = true;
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
        protected LongHoleVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Default setting, defines the activities the vehicle can perform.
            this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LongHoleDrilling, ActivityTypeEnum.Redrill };

            // Set again on load so that loaded vehicles have the same abilities as newly built
            // ones.
            this.CanHaveActivityTimesForProductionDrilling = true;

            // Check version integer
            int ver = 0;
            try
            {
                ver = info.GetInt32("lhVer");
            }
            catch
            {
                // Default will be version 0
            }

            // Version 1 adds no fields of its own; the check only rejects data that has no version
            // key or a different version.
            if (ver == 1)
            {
            }
            else
            {
                throw new Exception("Not supported version for long hole drill rig vehicle class!");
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
            //Set serialized parameters
            info.AddValue("lhVer", objectVersionNumber);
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
                this.TimeCountStarted = Simulator.Instance.CurrentSimulationTime;

                double TimeToWork = 0.0;
                double MetersToBeDone;

                switch (this.WorkLocation.CurrentActivityStatus.TheActivity.Type)
                {
                    case ActivityTypeEnum.LongHoleDrilling:
                        // Meters left are counted from the point of the last finished round, e.g.
                        // 450 total and 200 last done gives 250.
                        MetersToBeDone = ((MasterLocation)this.WorkLocation).TotalDrilledMetersWithCurrentRound - this.WorkLocation.CurrentActivityStatus.LastDoneAtAccumulatedLength;

                        // A case ongoing drilling operation is interrupted must be added to the calculation.
                        bool OneMoreHole = false; // Controlls the calculation of the additional drilling hole.
                        // Holes are drilled in pieces of at most 100 meters, the last piece being
                        // shorter.
                        double ActualHoleLength = 100.0;

                        if (this.WorkLocation.CurrentActivityOngoing)
                        {
                            MetersToBeDone = MetersToBeDone - this.WorkLocation.CurrentActivityStatus.Information;
                            // Resumes the hole that was cut off, e.g. 130 meters already in
                            // Information gives 100 - 30 = 70 meters for the current hole.
                            ActualHoleLength = 100.0 - (this.WorkLocation.CurrentActivityStatus.Information % 100.0);
                            OneMoreHole = true;
                        }

                        bool FirstTime = true;

                        // Continues until nothing is left or the drilling is interrupted;
                        // FirstTime becomes false only on interruption.
                        while ((MetersToBeDone != 0) && FirstTime != false)
                        {
                            if (ActualHoleLength > MetersToBeDone)
                            {
                                ActualHoleLength = MetersToBeDone;
                            }

                            this.WorkLocation.CurrentActivityStatus.Information = this.WorkLocation.CurrentActivityStatus.Information + ActualHoleLength;

                            if (OneMoreHole == false)
                            {
                                TimeToWork = this.CalculateWorkTimeAtProduction(this.WorkLocation, this.ActivityTimesForProduction, ActualHoleLength, false, this.WorkLocation.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                            }
                            else
                            {
                                // The resumed hole keeps its remaining time from before, with no
                                // new calculation.
                                TimeToWork = this.WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity; // Use the ongoing activity ActivityStatus.TimeLeft for the first calculation.
                            }

                            MetersToBeDone = MetersToBeDone - ActualHoleLength;
                            // The last hole is passed true, so only that call finishes the
                            // activity.
                            this.WorkLocation.PerformActivity(this, TimeToWork, this.ID, ((MetersToBeDone == 0) ? true : false)); // If not forced
                            // Check if interupted inbetween.
                            if (this.WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity != 0)
                            {
                                // Share of the hole left undone.
                                double ShareLeft = this.WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity / TimeToWork;
                                // In case interrupted inbetween, only the done part of the hole is counted as drilled.
                                this.WorkLocation.CurrentActivityStatus.Information = this.WorkLocation.CurrentActivityStatus.Information - ActualHoleLength * ShareLeft;
                                // Scaled by the share left; e.g. 40 of 100 seconds left on a
                                // 100-meter hole leaves 60 meters counted as drilled.
                                ActualHoleLength = ActualHoleLength - ActualHoleLength * ShareLeft; // Set meters
                                FirstTime = false;
                            }

                            this.WorkLocation.CurrentDrilledMeters = this.WorkLocation.CurrentDrilledMeters + ActualHoleLength;

                            if (OneMoreHole == true)
                            {
                                // After the resumed hole, the following holes go back to full
                                // 100-meter pieces.
                                ActualHoleLength = 100.0;
                                OneMoreHole = false;
                            }
                        }
                        break;
                    case ActivityTypeEnum.Redrill:
                        TimeToWork = 0.0;
                        MetersToBeDone = ((MasterLocation)this.WorkLocation).TotalDrilledMetersWithCurrentRound - this.WorkLocation.CurrentActivityStatus.LastDoneAtAccumulatedLength;

                        TimeToWork = this.CalculateWorkTimeAtProduction(this.WorkLocation, this.ActivityTimesForProduction, MetersToBeDone, false, this.WorkLocation.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                        this.WorkLocation.PerformActivity(this, TimeToWork, this.ID, true); 
                        break;
                }

                // The statistics add only the time of the last hole, and one setup for each call
                // to Work.
                this.StatisticTotalWorkTimeAtFaces = this.StatisticTotalWorkTimeAtFaces + TimeToWork;
                this.StatisticTotalSetups = this.StatisticTotalSetups + 1;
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
        /// Reset the long hole vehicles status to the stage it would be on simulation beginning.
        /// </summary>
        override public void reset()
        {
            base.reset();
        }

        #region -------- MineModelManagement

        /// <summary>
        /// Checks if the vehicle can handle the activity given.
        /// </summary>
        /// <param name="area">Location for working "-1" if no constraints</param>
        /// <param name="act">Activity to check</param>
        /// <param name="master">The master of the vehicle</param>
        /// <param name="ActivityPhase">The phase of activity to be checked.</param>
        /// <param name="production">If production drilling capabilities wanted to be checked.</param>
        /// <returns>If can perform the activity.</returns>
        override public bool CanVehiclePerformActivity(int area, Activity act, ObjectTypeEnum master, int ActivityPhase, bool production)
        {
            bool CanPerformActivity = base.CanVehiclePerformActivity(area, act, master, ActivityPhase, production);
            // The base check is accepted only for production drilling; without production this
            // vehicle never qualifies.
            if(CanPerformActivity && !production)
            {
                CanPerformActivity = false;
            }
            return CanPerformActivity;
        }

        #endregion // MineModelManagement

        #endregion // GENERAL
        #endregion // METHODS

        #region -------- Nested Classes
        #endregion // Nested Classes
    }
}
