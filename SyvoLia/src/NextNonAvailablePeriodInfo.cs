namespace SyvoLia.Baseclasses
{
    #region Using Directives
    using System;
    #endregion

    /// <summary>
    /// Contains the information about the next period that an object is not available. Only used when an object is restricted by a calendar.
    /// </summary>
    public class NextNonAvailablePeriodInfo
    {
        /// <summary>
        /// A period.
        /// </summary>
        public DateTime[] NextPeriod;
        /// <summary>
        /// The starttime of the period in seconds since the start of the simulation.
        /// </summary>        
        public double NextNonAvailableStartTime;

        /// <summary>
        /// Assigns a period to this object. Also calculates the NextNonAvailableStartTime using the assigned period.
        /// </summary>
        public void SetNextPeriod(DateTime[] nextPeriod)
        {
            this.NextPeriod = nextPeriod;
            // Requires a non-null array with at least one element; element 0 is the start.
            // Example: a start two days after the simulation start date gives 172800 seconds.
            this.NextNonAvailableStartTime = (NextPeriod[0] - Simulator.Instance.SimulationStartDate).TotalSeconds;
        }
    }
}
