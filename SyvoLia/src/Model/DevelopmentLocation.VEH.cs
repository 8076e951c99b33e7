namespace SyvoLia.Baseclasses
{
    public partial class DevelopmentLocation
    {
        /// <summary>
        /// The number of the face profile, -1 when it is not found.
        /// </summary>
        public int FaceID
        {
            get
            {
                FaceProfile profile = Simulator.Instance.FaceProfiles.FindProfile(FaceProfileID);
                return profile == null ? -1 : profile.ID;
            }
        }

        /// <summary>
        /// Drilled length not yet worked at by the current activity.
        /// </summary>
        public double DrilledLengthNotWorkedAt
        {
            get { return GetDrilledLengthNotWorkedAt(currentActivityStatus); }
        }
    }
}
