namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Contains some calculated simulation time related data.
    /// </summary>
    public class SimulationStateData
    {
        /// <summary>
        /// The current time in the simulation. This is the number of seconds past since the start of the simulation.
        /// </summary>
        public double CurrentSimulationTime;
        /// <summary>
        /// The current period number that is being reported.
        /// </summary>
        public int    CurrentReportPeriod;
    }
}
