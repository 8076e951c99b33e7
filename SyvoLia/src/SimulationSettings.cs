namespace SyvoLia.Baseclasses
{
    #region Using Directives
    using Baseclasses;
    using SimCore;
    #endregion

    /// <summary>
    /// Contains the simulation settings.
    /// </summary>
    public class SimulationSettings
    {
        /// <summary>
        /// Backing field kept separate from the property so the flag can be set directly; it is
        /// false unless set.
        /// </summary>
        private bool simulateUntilFinished;

        /// <summary>
        /// When true, the simulation will continue after the simulation end time until there are no vehicles working anymore.
        /// </summary>
        public bool SimulateUntilFinished { 
            // Reads only the stored flag; nothing here stops the simulation, callers must check it
            // after the end time.
            get { return simulateUntilFinished; }
            set { simulateUntilFinished = value; }
        }
        /// <summary>
        /// The report length setting. Determines how many reporting periods will be included in the simulation report.
        /// </summary>
        public ReportLengthEnum ReportLength = ReportLengthEnum.OneWeek;
        /// <summary>
        /// Contains all the simulation features the user wants to have.
        /// </summary>
        public SimulationFeatures Features = new SimulationFeatures();
    }
}
