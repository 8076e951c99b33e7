using System;

namespace SyvoLia.Baseclasses
{
    public partial class MineVehicle
    {
        /// <summary>
        /// Names of the animation states the simulation reports for trucks and loaders, in the order of their values.
        /// </summary>
        public string[] AnimationStateList
        {
            get { return Type == VehicleTypeEnum.Truck || Type == VehicleTypeEnum.Loader ? new string[] { "Default", "FullyLoaded", "Broken", "NotWorking", "Loading", "Dumping" } : null; }
        }

        /// <summary>
        /// A deep copy of the vehicle (serialization round trip), with the same identifiers.
        /// </summary>
        public MineVehicle Clone()
        {
            return (MineVehicle)Cloner.Clone(this);
        }

        /// <summary>
        /// The point the given distance from one vertex towards the other, on the straight line between them.
        /// </summary>
        public double[] GetPosition(Vertex from, Vertex to, double distance)
        {
            double[] a = from.Coord, b = to.Coord, point = new double[3];
            double length = Math.Sqrt((b[0] - a[0]) * (b[0] - a[0]) + (b[1] - a[1]) * (b[1] - a[1]) + (b[2] - a[2]) * (b[2] - a[2]));
            for (int i = 0; i < 3; i++)
                point[i] = length == 0 ? a[i] : a[i] + (b[i] - a[i]) * distance / length;
            return point;
        }

        /// <summary>
        /// The distribution type of the vehicle's activity times (Unknown for a vehicle without them); setting it retypes
        /// the production times too.
        /// </summary>
        public virtual DistributionInfo.DistributionEnum ActivityTimeType
        {
            get { return ActivityTimes == null ? DistributionInfo.DistributionEnum.Unknown : ActivityTimes.DistributionType; }
            set
            {
                if (ActivityTimes != null)
                    ActivityTimes.SetDistributionType(value);
                if (ActivityTimesForProduction != null)
                    ActivityTimesForProduction.SetDistributionType(value);
            }
        }

        /// <summary>
        /// Brings the face profile entries of the activity times in line with the defined profiles: entries of
        /// profiles no longer defined are dropped, a new profile gets an entry of the list's distribution type.
        /// </summary>
        public void FaceProfileListChange(FaceProfileList defined)
        {
            foreach (DistributionInfoList times in new DistributionInfoList[] { ActivityTimes, ActivityTimesForProduction })
            {
                if (times == null || !times.UseFaceProfiles)
                    continue;
                foreach (int id in times.GetFaceProfiles() ?? new int[0])
                    if (!defined.Exists(p => p.ID == id))
                        times.Remove4Face(id);
                foreach (FaceProfile profile in defined)
                    if (!times.FaceProfileExist(profile.ID))
                        times.Add(profile.ID, profile.GUID, new DistributionInfo(times.DistributionType));
            }
        }

        /// <summary>
        /// Marks the face profile entries of the activity times active or not as the given profiles are.
        /// </summary>
        public void ChangeActiveFaceProfiles(FaceProfileList active)
        {
            foreach (FaceProfile profile in active)
            {
                if (ActivityTimes != null)
                    ActivityTimes.SetActiveState(profile.ID, profile.Active);
                if (ActivityTimesForProduction != null)
                    ActivityTimesForProduction.SetActiveState(profile.ID, profile.Active);
            }
        }
    }
}
