namespace SimDataStorage
{
    public class ActivityInfo
    {
        public IActivity Activity;
        public bool Extra; //does the activity have extra settings?
        string Name;

        public ActivityInfo(IActivity ga)
        {
            Activity = ga;
        }
        public ActivityInfo(IActivity ga, string name)
        {
            Activity = ga;
            Name = name;
        }

        #region overrides
        public override string ToString()
        {
            // An explicit name takes priority; otherwise the activity name is used, with " (User)"
            // added for user-defined activities.
            if (Name == null)
            {
                if (Activity.Type == SyvoLia.Baseclasses.ActivityTypeEnum.User)
                {
                    return Activity.ActivityName + " (User)";
                }
                return Activity.ActivityName;
            }
            return Name;
        }
        #endregion

    }
}
