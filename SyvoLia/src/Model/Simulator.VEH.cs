namespace SyvoLia.Baseclasses
{
    public partial class Simulator
    {
        /// <summary>
        /// True when the debug level is switched on in SimulationDebugLevel.
        /// </summary>
        public static bool IsInSimulationDebugLevel(SimulationDebugLevelEnum level)
        {
            return (SimulationDebugLevel & level) != 0;
        }
    }
}
