/*
 * Runs cable bolting as a single-vehicle function (subtype Both), storing only base data when
 * serialized. PerformActivity begins the activity and runs preparation; once preparation is
 * finished and work remains, a new activity gets a work time from the drilled length not yet
 * worked, which feeds the statistics and the location's PerformActivity.
 */
using System;
using System.Runtime.Serialization;
using SimCore;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class FunctionInfoCableBolting: FunctionInfo
    {
        public FunctionInfoCableBolting()
            : base(ActivityTypeEnum.Cablebolting, FunctionInfo.SubTypeEnum.Both)
        {
        }

        protected FunctionInfoCableBolting(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {  
        }

        /// <summary>
        /// Adds no fields of its own, so only the base class data is written.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        public override void PerformActivity(MineLocation loc, MultiFunctionalVehicle veh)
        {
            loc.BeginActivity(true, veh.ID);
            this.PerformPreparation(veh, loc, loc.ActivityCycleStatus);
            // Ends after preparation unless its time is used up and the vehicle still has work.
            if (veh.HasStillWork() && PreparationTimeLeft == 0)
            {
                // Stays -1 while the activity is already running; it is passed to the location as
                // is.
                double processTime = -1;
                if (!loc.CurrentActivityOngoing)
                {
                    double lenToPerform = ((DevelopmentLocation)loc).GetDrilledLengthNotWorkedAt(loc.CurrentActivityStatus);
                    Activity tracTyp = loc.CurrentActivityStatus.TheActivity;
                    // Unlike the other activities, this passes false as the fourth argument, and
                    // it never checks the mode or activity type.
                    processTime = veh.CalculateWorkTimeAtFace(loc, this.ActivityTimes[0], lenToPerform, false, this.ActivityTimeType);
                    veh.StatisticTotalWorkTimeAtFaces += processTime;
                    // Statistics grow only when a new activity starts, not when an ongoing one
                    // resumes.
                    this.StatisticTotalFaces++;
                }
                loc.PerformActivity(veh, processTime, processTime, veh.ID, true);
            }
        }

        public override void reset()
        {
            base.reset();
        }
    }
}
