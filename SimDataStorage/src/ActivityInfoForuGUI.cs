/*
 * Wraps an Activity so a list control can show a label: the name given to the constructor if there
 * is one, otherwise the activity's own name.
 */
using System;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// This class helps showing the Activity in a drop-down list
    /// </summary>
    public class ActivityInfoForuGUI
    {
        public Activity Activity;
        public bool Extra;
        /// <summary>
        /// Stays null when built with the one-argument constructor, so ToString builds the label
        /// from the activity.
        /// </summary>
        private string Name;

        public ActivityInfoForuGUI(Activity ga)
        {
            Activity = ga;
        }


        public ActivityInfoForuGUI(Activity ga, string name)
        {
            Activity = ga;
            Name = name;
        }

        public override string ToString()
        {
            if (Name == null)
            {
                // OldAverage activities get a " (User)" suffix, so an activity named Drill shows
                // as "Drill (User)".
                if (Activity.Type == ActivityTypeEnum.OldAverage)
                    return (Activity.ActivityName + " (User)");
                else
                    return Activity.ActivityName;
            }
            return Name;
        }
    }
}
