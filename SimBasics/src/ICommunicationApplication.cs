using System;
using System.Collections.Generic;


namespace SimBasics
{
    /// <summary>
    /// Lets a program without a GUI list the stored simulations, open one and run it.
    /// </summary>
    public interface ICommunicationApplication
    {
        /// <summary>
        /// A list of the existing simulations that may be ran in the current connection
        /// </summary>
        List<DataConfiguration> GetConfigurations();

        /// <summary>
        /// Opens the database from a configuration so that the simulation can be started directly.
        /// </summary>
        /// <param name="conf">The database configuration obtained from the GetConfigurations method</param>
        /// <param name="error">An error if any occurred</param>
        /// <returns>True if the configuration could be opened.</returns>
        bool OpenData(DataConfiguration conf, out string error);

        /// <summary>
        /// Begin to run the currently loaded database
        /// </summary>
        /// <param name="AddonPackage">Simulation specific output</param>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        /// <param name="callback">Delegate to the caller</param>
        /// <param name="error">Output error</param>
        bool RunSimulation(string AddonPackage,DateTime start ,DateTime end, SimulationFinishedDelegate callback, out string error);
    }

}
