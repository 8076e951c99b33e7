using System;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public partial class ActivityCycleInformation
    {
        public double TotalDrillMeters;
        public long   TotalProductionKilos;
        public ActivityCycle Cycle;
        public double TotalProductionLength;
        public double Burden;
        public Guid RockToProduce = Guid.Empty;

        /// <summary>
        /// Returns the meters to drill in the given turn. An activity's own percentages take
        /// precedence over the cycle's.
        /// </summary>
        public double GetDrillMetersForTurn(int turn, Activity currentActivity)
        {
            int[] percentages = Cycle.AmountPerTurnInPercent; // turns for drilling
            if (currentActivity != null && currentActivity.AmountPerTurnInPercent != null)
                percentages = currentActivity.AmountPerTurnInPercent; // if activity has overriden cycle information revert to it.

            // With no percentages, all meters fall in turn 0 and later turns get none.
            if (turn < 0 || (percentages != null && turn >= percentages.Length) || (percentages == null && turn > 0))
                return 0;

            if (percentages == null)
                return this.TotalDrillMeters;
            
            double drillMetersThisTurn = percentages[turn] * TotalDrillMeters; // get number of meters to drill for this turn
            // Percentages are whole numbers 0 to 100; 25 of 80 m gives 20 m.
            drillMetersThisTurn /= 100; // divide with whole number since procent is [0,100]

            return drillMetersThisTurn;
        }


        public int TotalDrillMetersPerSetup
        {
            // Meters divided by the number of setups (length / burden), rounded up. 100 m over 12
            // m length at 3 m burden is 100/4 = 25. A zero Burden or zero length gives infinity or
            // NaN before the cast.
            get { return (int)Math.Ceiling(this.TotalDrillMeters / (this.TotalProductionLength / this.Burden)); }
        }

        /// <summary>
        /// Same amounts, the same cycle (by reference) and the same rock profile GUID.
        /// </summary>
        public bool IsEqual(ActivityCycleInformation other)
        {
            return other != null && TotalDrillMeters == other.TotalDrillMeters && TotalProductionKilos == other.TotalProductionKilos
                && Cycle == other.Cycle && TotalProductionLength == other.TotalProductionLength && Burden == other.Burden && RockToProduce == other.RockToProduce;
        }
    }
}
