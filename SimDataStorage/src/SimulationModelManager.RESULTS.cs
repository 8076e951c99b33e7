using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public static partial class SimulationModelManager
    {
        /// <summary>
        /// Drops the figures an earlier run booked into the model's own pools, locations and vehicles,
        /// so the results of the next run hold only its own.
        /// </summary>
        static void ClearRunFigures(ModelDataHolder modelData)
        {
            modelData.ResourcePools.reset();
            foreach (LocationData loc in modelData.Layout.Locations)
                loc.StatisticsTimePerTimeTypePerPeriod = null;
            foreach (MineVehicle veh in modelData.Vehicles)
            {
                // The start condition empties the period lists of the vehicle's kind (a loader's loaded amounts and turns ...).
                veh.reset();
                veh.StatisticsTimePerTimeTypePerPeriod = new TimeStatisticsInfoList();
                veh.StatisticsSubTimePerTimeTypePerPeriod = new TimeStatisticsInfoList();
                veh.StatisticsPeriodicWorkTimeAtLocations = veh.StatisticsPeriodicWorkTimeAtSections = null;
                veh.StatisticPeriodicTravelledDistance = null;
                veh.StatisticsPeriodicBrokenInfo = null;
            }
        }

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
