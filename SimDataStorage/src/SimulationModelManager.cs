/*
 * Declares nested types of the static SimulationModelManager: a holder pairing a model ID with
 * animation events, enums for simulation mode and statistics level, and delegate signatures for
 * server communication failures, report-period data, animation updates and simulation state
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.ServiceModel;
using log4net;
using SyvoLia.Baseclasses;
using SyvoLia;

namespace SimDataStorage
{
    public static partial class SimulationModelManager
    {
        class AnimationEventInfo
        {
            public List<SimEvent> SimEvents;
            public Guid ModelID;

            public AnimationEventInfo(Guid modelID, SimEvent[] simEvents)
            {
                // The List constructor copies the array's elements, so changing SimEvents later
                // does not change the caller's array.
                SimEvents = new List<SimEvent>(simEvents);
                ModelID = modelID;
            }
        } 
        /// <summary>
        /// The last three names are aliases: OneSimulationOfSeveralModels equals SingleSimulation
        /// (0), SeveralSimulationsOfSeveralModels equals MultipleSimulations (1), and
        /// CapableOfDistributed equals MultipleSimulationsWithPeriodicUpdates (2).
        /// </summary>
        public enum SimulationModeEnum
        {
            SingleSimulation,
            MultipleSimulations,
            MultipleSimulationsWithPeriodicUpdates,
            OneSimulationOfSeveralModels = SingleSimulation,
            SeveralSimulationsOfSeveralModels = MultipleSimulations,
            CapableOfDistributed = MultipleSimulationsWithPeriodicUpdates
        };

        public enum StatisticCollectLevelEnum
        {
            None,
            Basic,
            Ext1

        }


        public delegate void CommunicationToServerFailedDelegate(string error);
        public delegate void ReportPeriodDataAvailableDelegate(int period, Guid modelID);
        public delegate void UpdateAnimationDelegate(Guid modelID, List<SimEvent> events);

        public delegate void SimulationStateDelegate(Guid simulationID, ClientStatusEnum state, DateTime currentSimulationTime, bool runningRemotely);
    }
}
