using System;
using System.Collections.Generic;

namespace SimDataStorage
{
    /// <summary>
    /// What an export file shall hold: the global data kinds chosen and which simulations.
    /// </summary>
    public class SimulationsAndGlobalsInfo
    {
        /// <summary>
        /// Written into the export file; the import reads All/Some for the values the export wrote as
        /// CurrentCycle/OnlyLastSimulation.
        /// </summary>
        public enum SimulationToSaveEnum
        {
            None,
            CurrentCycle,
            OnlyLastSimulation,
            All = CurrentCycle,
            Current = CurrentCycle,
            HasModelFileData = CurrentCycle,
            Some = OnlyLastSimulation,
            List = OnlyLastSimulation
        }

        public SimulationToSaveEnum SimulationToSave = SimulationToSaveEnum.None;
        /// <summary>
        /// Save IDs of the simulations chosen from the history.
        /// </summary>
        public List<int> SelectedSimulations = new List<int>();
        public List<GlobalsDataEnum> SelectedGlobalsToExport = new List<GlobalsDataEnum>();
    }
}
