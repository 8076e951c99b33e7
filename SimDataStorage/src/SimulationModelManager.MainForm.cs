using System;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public static partial class SimulationModelManager
    {
        public delegate void SimulationReadyDelegate(Guid simulationID, ModelDataHolder modelData, LookupTable locationLookupTable);

        /// <summary>
        /// Raised when a run in this program is set up, before it starts; the animation window opens on it.
        /// </summary>
        public static event SimulationReadyDelegate SimulationReadyEvent;

        private static void RaiseSimulationReady(SimulationInfo si)
        {
            si.LocationTable.AddLocations(si.ModelData.Layout);
            SimulationReadyEvent?.Invoke(si.SimulationID, si.ModelData, si.LocationTable);
        }
    }
}
