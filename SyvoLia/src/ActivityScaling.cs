/*
 * Serializable handlers for scaling and face scaling that a vehicle runs at a mine location
 * through PerformActivity. Each call opens the activity on the location and runs preparation. Work
 * is timed only once the vehicle still has work and no preparation time is left. That time updates
 * the vehicle's statistics and is handed to the location, and the simulation time spent in that
 * hand-off is added to the vehicle's electrical time.
 */
using System;
using SimCore;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class FunctionInfoScaling : FunctionInfo
    {
        public FunctionInfoScaling()
            : base(ActivityTypeEnum.Scaling, FunctionInfo.SubTypeEnum.Both)
        {
        }

        protected FunctionInfoScaling(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        public override void PerformActivity(MineLocation loc, MultiFunctionalVehicle veh)
        {
            loc.BeginActivity(true, veh.ID);
            this.PerformPreparation(veh, loc, loc.ActivityCycleStatus);
            // Preparation must be used up before any work is timed; otherwise this call only
            // prepares.
            if (veh.HasStillWork() && PreparationTimeLeft == 0)
            {
                double t1 = Simulator.Instance.CurrentSimulationTime;
                double processTime = 0;
                // Work time and the setup count are produced only when the activity is not already
                // running; for an ongoing activity processTime stays 0 and is still passed on to
                // the location.
                if (!loc.CurrentActivityOngoing)
                {
                    if (!loc.CurrentActivityStatus.TheActivity.ExtraSetting)
                    {
                        // The cast requires loc to be a DevelopmentLocation, else an
                        // InvalidCastException is thrown.
                        double lenToPerform = ((DevelopmentLocation)loc).GetDrilledLengthNotWorkedAt(loc.CurrentActivityStatus);
                        processTime = veh.CalculateWorkTimeAtFace(loc, this.ActivityTimes[0], lenToPerform, true, this.ActivityTimeType);
                    }
                    else
                    {
                        // With ExtraSetting, a fixed length of 0.5 replaces the drilled length.
                        processTime = veh.CalculateWorkTimeAtFace(loc, this.ActivityTimes[0], 0.5, true, this.ActivityTimeType);
                    }
                    veh.StatisticTotalWorkTimeAtFaces += processTime;
                    veh.StatisticTotalSetups++;
                }
                loc.PerformActivity(veh, processTime, processTime, veh.ID, true);
                // Adds the simulation time that passes across loc.PerformActivity to the vehicle's
                // electrical time.
                veh.ElectricalTime += Simulator.Instance.CurrentSimulationTime - t1;
            }
        }

        public override void reset()
        {
            base.reset();
        }
    }

    [Serializable()]
    public class FunctionInfoFaceScaling : FunctionInfo
    {
        public FunctionInfoFaceScaling()
            : base(ActivityTypeEnum.FaceScaling, FunctionInfo.SubTypeEnum.Both)
        {
        }

        protected FunctionInfoFaceScaling(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        public override void PerformActivity(MineLocation loc, MultiFunctionalVehicle veh)
        {
            loc.BeginActivity(true, veh.ID);
            this.PerformPreparation(veh, loc, loc.ActivityCycleStatus);
            if (veh.HasStillWork() && PreparationTimeLeft == 0)
            {
                double t1 = Simulator.Instance.CurrentSimulationTime;
                double processTime = 0;
                // Unlike scaling, face scaling uses a fixed length of 1 and skips the ongoing
                // check, so each call past the gate counts one face on this function.
                processTime = veh.CalculateWorkTimeAtFace(loc, this.ActivityTimes[0], 1, true, this.ActivityTimeType);
                veh.StatisticTotalWorkTimeAtFaces += processTime;
                this.StatisticTotalFaces++;
                loc.PerformActivity(veh, processTime, processTime, veh.ID, true);
                veh.ElectricalTime += Simulator.Instance.CurrentSimulationTime - t1;
            }
        }

        public override void reset()
        {
            base.reset();
        }
    }
}
