/*
 * Implements I3DEngine without drawing anything: each batch of events goes to
 * SimulationModelManager.SendAnimationUpdates, tagged with the simulation ID fixed in the
 * constructor.
 */
using System;
using log4net;
using System.Collections.Generic;
using System.ServiceModel;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace SimDataStorage
{
    public class LayoutEngineForClient : I3DEngine
    {
        Guid SimulationID;
        public LayoutEngineForClient(Guid simulationID)
        {
            SimulationID = simulationID;
        }

        public void UpdateGraphics(List<SimEvent> events)
        {
            SimulationModelManager.SendAnimationUpdates(SimulationID, events);
        }
    }
}
