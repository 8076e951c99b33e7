/*
 * Wraps one activity cycle from the model data and looks up its rock profile. It then turns the
 * cycle's per-turn percentages into drill meters for a given turn and derives the drill meters per
 * setup.
 */
using System;
using SimCore;
using SyvoLia.Baseclasses;
namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ActivityCycleInformationStatus
    {
        #region Variables
        public ActivityCycleInformation ActivityCycleData;
        public RockProfile RockToProduce;
        #endregion Variables
        #region Constructor

        public ActivityCycleInformationStatus(ActivityCycleInformation cycleData)
        {
            ActivityCycleData = cycleData;

            // Here we search for the profile of the data set.
            RockProfile profile = ModelDataHolder.DefinedRockProperties.FindProfile(cycleData.RockToProduce);

            // When no defined profile matches, RockToProduce stays null, so readers of it must
            // handle a missing profile.
            if (profile != null)
            {
                RockToProduce = profile;
            }
        }
        #endregion Constructor

        /// <summary>
        /// An activity's own percentage array replaces the cycle's when present. Turns outside the
        /// array get 0. With no array at all, turn 0 gets the whole TotalDrillMeters and later
        /// turns get 0. Example: 25 percent at turn 1 of 400 meters gives 25 * 400 / 100 = 100.
        /// </summary>
        public double GetDrillMetersForTurn(int turn, Activity currentActivity)
        {
            int[] useForAmount = this.ActivityCycleData.Cycle.AmountPerTurnInPercent;
            if (currentActivity != null)
            {
                if (currentActivity.AmountPerTurnInPercent != null) useForAmount = currentActivity.AmountPerTurnInPercent;
            }
            if ((turn < 0) ||
                (useForAmount != null && turn >= useForAmount.Length) ||
                (useForAmount == null && turn > 0))
            {
                return 0;
            }

            if (useForAmount == null)
            {
                return ActivityCycleData.TotalDrillMeters;
            }

            double tmp = useForAmount[turn] * ActivityCycleData.TotalDrillMeters;
            tmp /= 100.0;
            return tmp;
        }



        /// <summary>
        /// Drillmeters per setup
        /// </summary>
        public int TotalDrillMetersPerSetup
        {
            get
            {
                // The number of setups is production length over burden, and the drill meters are
                // spread over them with any fraction rounded up. Example: 400 meters with length
                // 24 and burden 3 gives 400 / 8 = 50.
                return (int)Math.Ceiling(this.ActivityCycleData.TotalDrillMeters / (this.ActivityCycleData.TotalProductionLength / this.ActivityCycleData.Burden));
            }
        }
    }
}
