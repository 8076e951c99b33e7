namespace SyvoLia.Baseclasses
{
    public partial class Activity
    {
        /// <summary>
        /// The distribution type of the activity times. Setting it creates the times list, except for a
        /// vehicle activity that uses no activity time, and retypes the production times too.
        /// </summary>
        public DistributionInfo.DistributionEnum ActivityTimeType
        {
            get { return ActivityTimes.DistributionType; }
            set
            {
                if (ActivityTimes == null)
                {
                    if (VehicleNeeded && !UseActivityTime)
                        return;
                    ActivityTimes = new DistributionInfoList(true);
                }
                ActivityTimes.SetDistributionType(value);
                if (ActivityTimesForProduction != null)
                    ActivityTimesForProduction.SetDistributionType(value);
            }
        }

        /// <summary>
        /// Marks the face profile entries of the activity times active or not as the given profiles are
        /// (null: the model's, every defined profile active).
        /// </summary>
        public void SetActiveFaceProfiles(FaceProfileList activeFaceStates)
        {
            if (ActivityTimes != null)
                foreach (FaceProfile profile in activeFaceStates ?? ModelDataHolder.DefinedFaceProfiles)
                    ActivityTimes.SetActiveState(profile.ID, profile.Active);
        }
    }
}
