using System;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class FunctionInfoOther : FunctionInfo
    {
        #region construction
        public FunctionInfoOther(Guid typeID, string name)
            : base(ActivityTypeEnum.User, SubTypeEnum.Both)
        {
            this.TypeID = typeID;
            // A function without a name is filed as Other instead of User.
            if (name == null)
            {
                this.FunctionType = ActivityTypeEnum.Other;
            }
            this.Name = name;
        }

        /// <summary>
        /// Loads the object from stream.
        /// </summary>
        /// <param name="info">serialization info.</param>
        /// <param name="context">Streaming context</param>
        protected FunctionInfoOther(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
        #endregion construction

        #region methods
        /// <summary>
        /// Saves the object to stream.
        /// </summary>
        /// <param name="info">serialization info.</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Method for performing activity.
        /// </summary>
        /// <param name="loc">What location to perform activity at.</param>
        /// <param name="veh">Performer of activity.</param>
        public override void PerformActivity(MineLocation loc, MultiFunctionalVehicle veh)
        {
            loc.BeginActivity(true, veh.ID);
            base.PerformPreparation(veh, loc, loc.ActivityCycleStatus);
            if (veh.HasStillWork() && (PreparationTimeLeft == 0))
            {
                double length = 0.0;
                // Work time and setup statistics are counted only when a new activity starts, not
                // when an ongoing one resumes; a resumed activity is given a length of 0.
                if (!loc.CurrentActivityOngoing)
                {
                    double wantLength = ((DevelopmentLocation)loc).GetDrilledLengthNotWorkedAt(loc.CurrentActivityStatus);
                    // The drilled length is passed in as the amount for the work time calculation.
                    length = veh.CalculateWorkTimeAtFace(loc, ActivityTimes[0], wantLength, true, this.ActivityTimeType);
                    veh.StatisticTotalWorkTimeAtFaces += length;
                    veh.StatisticTotalSetups += 1;
                }

                loc.PerformActivity(veh, length, length, veh.ID, true);
            }
        }

        /// <summary>
        /// Resets all data.
        /// </summary>
        public override void reset()
        {
            base.reset();
        }

        /// <summary>
        /// Checks if work does exists.
        /// </summary>
        /// <param name="veh">Vehicle that wants to work.</param>
        /// <param name="loc">Location the vehicle is wanting to work at.</param>
        /// <param name="force">Must work be performed</param>
        /// <returns>True if it is ok for vehicle to work or false if work does not exists.</returns>
        public override bool CheckWork(MultiFunctionalVehicle veh, MineLocation loc, bool force)
        {
            return base.CheckWork(veh, loc, force);
        }
        #endregion methods
    }
}
