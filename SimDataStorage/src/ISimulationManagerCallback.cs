/*
 * Defines the operations the server can call back on a connected client: change its state, read
 * its current state, set the animation interval and probe whether it is alive or paused.
 */
using System;
using System.ServiceModel;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public interface ISimulationManagerCallback
    {
        [OperationContract]
        void SetState(ClientStatusEnum newState, bool pauseAtNextReportInterval);

        [OperationContract]
        StartStateSettings GetCurrentSimulationState();

        [OperationContract]
        void SetAnimationUpdateInterval(double interval);

        /// <summary>
        /// Polled by the server's ClientPoll loop. A false result or an exception counts as a
        /// failure.
        /// </summary>
        [OperationContract]
        bool IsAlive();

        [OperationContract]
        bool IsSimulationPausedAtReportIntervalTime(Guid modelID);




    }
}
