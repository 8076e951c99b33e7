/*
 * Models a scaling vehicle for Scaling and FaceScaling. Work follows the begin, prepare and
 * perform order, takes the precalculated time only when a new step starts, and adds the simulation
 * time spent in PerformActivity to ElectricalTime. CalculateWorkTime uses ActivityTimes for
 * Scaling, with the drilled length, or 0.5 when the activity's ExtraSetting is on, and uses
 * FaceScalingActivityTimes with a length of 1 for FaceScaling. Version 1 saves add the
 * face-scaling times; version 0 saves load without them.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ScalerVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// Used only for FaceScaling; loading a version 0 save leaves it null, and reset() skips it
        /// when null.
        /// </summary>
        public DistributionInfoList FaceScalingActivityTimes;

        public ScalerVehicle(bool CreateSimThread, Guid id)
            : base(CreateSimThread, id)
        {
            // Scaling and FaceScaling are the only activity types this vehicle declares.
            PossibleActivities = new ActivityTypeEnum[2] { ActivityTypeEnum.Scaling, ActivityTypeEnum.FaceScaling};
        }

        protected ScalerVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int loaderVer = 0;

            try
            {
                // Stays 0 when "scVersion" is missing, because the exception from GetInt32 is
                // swallowed.
                loaderVer = info.GetInt32("scVersion");
            }
            catch { }

            switch (loaderVer)
            {
                case 0:
                    break;
                // Only version 1 restores the face-scaling times; versions above 1 stop the load.
                case 1:
                    FaceScalingActivityTimes = (DistributionInfoList)info.GetValue("FaceScalingActivityTimes", typeof(DistributionInfoList));
                    break;
                default:
                    throw new Exception("Not supported version for scaler vehicle class!");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("scVersion", 1); //version 1
            // Written together with version 1, which is the only case that reads it back.
            info.AddValue("FaceScalingActivityTimes", FaceScalingActivityTimes);
        }

        protected override void Work()
        {
            this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
            this.WorkLocation.BeginActivity(true, this.ID);
            PerformPreparation(this.WorkLocation.ActivityCycleStatus);
            if (HasStillWork() && PreparationTimeLeft == 0)
            {
                // Marks simulation time before PerformActivity, so ElectricalTime gains the time
                // the call spans. Example: start at 100 and 160 afterwards adds 60.
                TimeCountStarted = Simulator.Instance.CurrentSimulationTime;
                // Stays 0 rather than -1 when the step is already ongoing, so PerformActivity
                // receives 0 in that case.
                double subActWorkTime = 0;

                if (!(WorkLocation.CurrentActivityOngoing))
                {
                    subActWorkTime = GetPrecalculatedWorkTime(WorkLocation).WorkTime;

                    // With MinimumWorkTimeBeforeShiftEnd at int.MaxValue, a step longer than the
                    // time left in the shift is made uninterruptible.
                    if (WorkRules != null && WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue) //special case since there is only one nominal time per round
                    {
                        if (subActWorkTime > TimeUntilShiftEnd)
                        {
                            WorkLocation.AllowInteruption = false;
                        }
                    }

                    // Counted for every new step, including one whose time is zero.
                    StatisticTotalWorkTimeAtFaces += subActWorkTime;
                    StatisticTotalSetups++; //if activity will be ready here
                }

                WorkLocation.PerformActivity(this, subActWorkTime, this.ID);
                ElectricalTime += Simulator.Instance.CurrentSimulationTime - TimeCountStarted;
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

        public override void reset()
        {
            base.reset();

            if (FaceScalingActivityTimes != null)
            {
                FaceScalingActivityTimes.reset();
            }
        }


        /// <summary>
        /// Reads the activity type and length from the vehicle's WorkLocation; any type other than
        /// Scaling or FaceScaling returns 0.
        /// </summary>
        protected override double CalculateWorkTime(MineLocation loc)
        {
            double workTime = 0;

            switch (WorkLocation.CurrentActivityStatus.TheActivity.Type)
            {
                case ActivityTypeEnum.Scaling:
                    {
                        if (!WorkLocation.CurrentActivityStatus.TheActivity.ExtraSetting)
                        {
                            // Throws InvalidCastException if the work location is not a
                            // DevelopmentLocation.
                            double metersDrilled = ((DevelopmentLocation)WorkLocation).DrilledLengthNotWorkedAt;
                            workTime = CalculateWorkTimeAtFace(WorkLocation, this.ActivityTimes, metersDrilled, false, WorkLocation.CurrentActivityStatus.TheActivity.ActivityTimePerDistance); //Scalar increment is 190/cutlength dvs 1.9m length
                            //works like cutting, adjust the increment step
                        }
                        else //Assumes CurrentMode = 3 -> extra mode for icm (spent half the drilling time on one rig)
                        {
                            // With ExtraSetting on, a fixed length of 0.5 replaces the drilled
                            // length.
                            workTime = CalculateWorkTimeAtFace(WorkLocation, this.ActivityTimes, 0.5, 
                                false, WorkLocation.CurrentActivityStatus.TheActivity.ActivityTimePerDistance); //Scalar increment is 190/cutlength dvs 1.9m length
                        }

                        break;
                    }
                case ActivityTypeEnum.FaceScaling:
                    {
                        // Uses a fixed length of 1 with the face-scaling distributions, which are
                        // null after loading a version 0 save unless set elsewhere.
                        workTime = CalculateWorkTimeAtFace(WorkLocation, this.FaceScalingActivityTimes, 1d, false, WorkLocation.CurrentActivityStatus.TheActivity.ActivityTimePerDistance); //Scalar increment is 190/cutlength dvs 1.9m length
                        //works like cutting, adjust the increment step
                        break;
                    }
            }

            return workTime;
        }
    }
}
