using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public static partial class SimulationModelManager
    {
        /// <summary>
        /// Gives the model the results of the run the simulator has ended for it; a run that ended in error
        /// leaves the results it had.
        /// </summary>
        static void TakeResults(SimulationInfo si, SimulationFinishStateEnum simState)
        {
            if (simState != SimulationFinishStateEnum.OK || si.SimulationRunningRemotely)
                return;
            try
            {
                si.ModelData.Results = OutputData.FromSimulation(si.ModelData, Simulator.Instance, si.CurrentStatus.CurrentSimulationTime);
            }
            catch (System.Exception ex)
            {
                Logger.ErrorFormat("Results of model {0} could not be taken: {1}", si.ModelData.ModelID, ex.Message);
            }
        }
    }
}
