/*
 * Models a cable bolting rig with the single Cablebolting activity. Work follows the same begin,
 * prepare and perform order as the other vehicles, and it adds drilled meters, face time and a
 * setup each time a new step starts. CheckWork accepts only mode 1 locations, and
 * CalculateWorkTime uses ActivityTimes scaled by the drilled length. Serialization writes only a
 * version key, so loading restores no fields of its own.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class CableBoltVehicle : MineVehicle, ISerializable
    {
        public CableBoltVehicle(bool CreateSimThread, Guid id)
            : base(CreateSimThread, id)
        {
            // Cablebolting is the only activity this vehicle declares.
            PossibleActivities = new ActivityTypeEnum[1] { ActivityTypeEnum.Cablebolting };
        }

        protected CableBoltVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Stays 0 when "cbVer" is missing, because the exception from GetInt32 is swallowed.
            int loaderVer = 0;

            try
            {
                loaderVer = info.GetInt32("cbVer");
            }
            catch { }

            // There is no default case, so any stored version loads without error, and there are
            // no fields to read for any of them.
            switch (loaderVer)
            {
                case 0:
                    break;
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Only the version number is written; this class adds no other saved data.
            info.AddValue("cbVer", 1); //version 1
        }

        protected override void Work()
        {
            this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
            this.WorkLocation.BeginActivity(true, this.ID);
            PerformPreparation(this.WorkLocation.ActivityCycleStatus);
            if (HasStillWork() && PreparationTimeLeft == 0)
            {
                double subActWorkTime = -1;

                // Statistics and the precalculated time are taken only when a new step starts; an
                // ongoing step passes -1 to PerformActivity.
                if (!WorkLocation.CurrentActivityOngoing)
                {
                    // Throws InvalidCastException if the work location is not a
                    // DevelopmentLocation.
                    double metersDrilled = ((DevelopmentLocation)WorkLocation).DrilledLengthNotWorkedAt;
                    StatisticsMetersDeveloped += metersDrilled;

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

                    // Face time and a setup are counted for every new step, including one whose
                    // time is zero.
                    StatisticTotalWorkTimeAtFaces += subActWorkTime;
                    StatisticTotalSetups++; //if activity will be ready here
                }

                WorkLocation.PerformActivity(this, subActWorkTime, this.ID);
            }
        }

        public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
        {
            // The location's mode alone decides the result after the base check: mode 1 gives
            // true, every other mode gives false.
            bool vehicleFit = base.CheckWork(loc, actType, force);

            if (vehicleFit)
            {
                int curMode = loc.CurrentActivityStatus.CurrentMode;

                switch (curMode)
                {
                    case 1: //drilling
                        return true;
                    //no other mode possible for cable bolting vehicles (later modes maybe)
                }

                return false;
            }

            return false;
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
            // Developed meters are cleared after the base reset.
            StatisticsMetersDeveloped = 0;
        }




        /// <summary>
        /// The drilled length and the activity's time per distance scale the general ActivityTimes.
        /// </summary>
        protected override double CalculateWorkTime(MineLocation loc)
        {
            double metersDrilled = ((DevelopmentLocation)loc).DrilledLengthNotWorkedAt;
            return CalculateWorkTimeAtFace(loc, this.ActivityTimes, metersDrilled, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
        }
    }
}
