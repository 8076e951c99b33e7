/*
 * Bolting handler that adds bolt time distributions and a feature setting to FunctionInfo,
 * serialized under its own version number. PerformActivity uses the same gate as the other
 * activities: open the activity, prepare, and time work only when the vehicle still has work and
 * preparation is used up. The location's current phase picks which of the first two activity time
 * distributions applies. CheckWork uses the function's sub-type to limit which phase it may serve.
 */
using System;
using System.Runtime.Serialization;
using SimCore;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class FunctionInfoBolting : FunctionInfo, ISerializable
    {
        /// <summary>
        /// Stored and restored by serialization; PerformActivity times work from ActivityTimes
        /// instead.
        /// </summary>
        public DistributionInfoList BoltActivityTimes;

        public ActivityFeaturesEnum ActivityFeatures = ActivityFeaturesEnum.All;

        public FunctionInfoBolting(FunctionInfo.SubTypeEnum subType)
            : base(ActivityTypeEnum.Bolting, subType)
        {
        }

        protected FunctionInfoBolting(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A stream without fibVersion makes GetInt32 throw, and the empty catch leaves version
            // at 0. Version 0 then reads the same fields as version 1, and any other version
            // aborts deserialization with an exception.
            int version = 0;
            try
            {
                version = info.GetInt32("fibVersion");
            }
            catch
            {
            }
            switch (version)
            {
                case 0:
                case 1:
                    ActivityFeatures = (ActivityFeaturesEnum)info.GetValue("ActivityFeatures", typeof(ActivityFeaturesEnum));
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    break;
                default:
                    throw new Exception("Not supported version for multi functional list class!");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Must stay among the versions the deserialization constructor accepts, or streams
            // written here could not be read back by it.
            info.AddValue("fibVersion", 1);
            info.AddValue("ActivityFeatures", ActivityFeatures);
            info.AddValue("BoltActivityTimes", BoltActivityTimes);
        }

        public override void PerformActivity(MineLocation loc, MultiFunctionalVehicle veh)
        {
            loc.BeginActivity(true, veh.ID);
            this.PerformPreparation(veh, loc, loc.ActivityCycleStatus);
            if (veh.HasStillWork() && PreparationTimeLeft == 0)
            {
                // Keeps -1 when the phase is neither 1 nor 2, or when the activity is not of type
                // Bolting.
                double processTime = -1;
                if (!loc.CurrentActivityOngoing)
                {
                    // The cast requires loc to be a DevelopmentLocation; the drilled length not
                    // yet worked scales the phase's time.
                    double lenToPerform = ((DevelopmentLocation)loc).GetDrilledLengthNotWorkedAt(loc.CurrentActivityStatus);
                    // Phase 1 uses ActivityTimes[0] and phase 2 uses ActivityTimes[1]. For
                    // example, phase 2 of a bolting activity is timed from the second
                    // distribution.
                    switch (loc.CurrentActivityStatus.CurrentPhase)
                    {
                        case 1:
                            if (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Bolting)
                            {
                                processTime = veh.CalculateWorkTimeAtFace(loc, this.ActivityTimes[0], lenToPerform, true, this.ActivityTimeType);
                            }
                            break;
                        case 2:
                            if (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Bolting)
                            {
                                processTime = veh.CalculateWorkTimeAtFace(loc, this.ActivityTimes[1], lenToPerform, true, this.ActivityTimeType);
                            }
                            break;
                        default:
                            break;
                    }
                    // Runs only when the activity is not already ongoing, so resumed calls add no
                    // time and count no face.
                    veh.StatisticTotalWorkTimeAtFaces += processTime;
                    ++this.StatisticTotalFaces;
                }
                loc.PerformActivity(veh, processTime, processTime, veh.ID, true);
            }
        }

        public override bool CheckWork(MultiFunctionalVehicle veh, MineLocation loc, bool force)
        {
            // The base check must pass first; a false result is returned unchanged.
            bool result = base.CheckWork(veh, loc, force);
            if (result)
            {
                // Maps phase to role: Master serves phase 1, Slave serves phase 2, and Both serves
                // either. Any other phase, or a role mismatch, yields false.
                switch (loc.CurrentActivityStatus.CurrentPhase)
                {
                    case 1:
                        if (this.SubFunctions == SubTypeEnum.Both || this.SubFunctions == SubTypeEnum.Master)
                            return true;
                        break;
                    case 2:
                        if (this.SubFunctions == SubTypeEnum.Both || this.SubFunctions == SubTypeEnum.Slave)
                            return true;
                        break;
                    default:
                        break;
                }
                return false;
            }
            return result;
        }

        public override void reset()
        {
            base.reset();
        }
    }
}
