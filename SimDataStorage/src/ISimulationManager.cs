/*
 * Defines the service contract that a simulation client calls on the server to report status
 * changes, periodic result data, simulation time and animation events. A test operation returns a
 * string.
 */
using System;
using System.ServiceModel;
using SyvoLia.Baseclasses;


namespace SimDataStorage
{
    /// <summary>
    /// A required session ties each client connection to one session. The callback contract lets
    /// the server call that client back over the same channel.
    /// </summary>
    [ServiceContract(Namespace = "http://simulationservice.example/SimulationManager", SessionMode = SessionMode.Required, CallbackContract = typeof(ISimulationManagerCallback))]
    public interface ISimulationManager
    {
        [OperationContract]
        void StatusChanged(Guid simulationID, ClientStatusEnum status, String message, DateTime currentSimulationTime);

        /// <summary>
        /// Periodic results travel as an opaque byte array tagged with the period number.
        /// </summary>
        [OperationContract]
        void NewPeriodicData(Guid simulationID, int period, byte[] data);

        [OperationContract]
        String GetTest();

        [OperationContract]
        void SetCurrentSimulationTime(Guid simulationID, double time);

        [OperationContract]
        void UpdateAnimation(Guid simulationID, SimEvent[] events);
    }

}
