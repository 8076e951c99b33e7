using System;

namespace SyvoLia.Baseclasses
{
    public partial class OutputData
    {
        /// <summary>
        /// The resource pools as the run left them, each resource with its state times per report period.
        /// </summary>
        public ResourcePoolDataList ResourceStatistics;

        /// <summary>
        /// The results of the run the simulator has just ended for the model: copies of its settings, layout,
        /// vehicles and resource pools that hold what the run's locations, sections, vehicles and resources
        /// counted, over the dates the run covered (it reached simulatedSeconds).
        /// </summary>
        public static OutputData FromSimulation(ModelDataHolder model, Simulator sim, double simulatedSeconds)
        {
            OutputData results = new OutputData();
            results.Settings = (GeneralSettings)Cloner.Clone(model.Settings);
            // The settings' serialized form leaves the start date out.
            results.Settings.SimStartDate = model.Settings.SimStartDate;
            DateTime reached = results.Settings.SimStartDate.AddSeconds(simulatedSeconds);
            if (simulatedSeconds > 0 && (results.Settings.SimulateUntilFinished || reached < results.Settings.SimEndDate))
                results.Settings.SimEndDate = reached;
            results.ReportLength = results.Settings.ReportPeriod;
            for (DateTime start = results.Settings.SimStartDate; start < results.Settings.SimEndDate; start = DateUtil.GetPeriodDates(start, 1, results.ReportLength)[0])
                results.PeriodStartDates.Add(start);
            results.ReportPeriods = results.PeriodStartDates.Count;
            results.LoadingTransportStatPeriods = LoadingTransportStatCollector.CurrentStatCollectorPeriod;
            results.LoadingTransportStatInfo = model.LoadingTransportStatInfo;

            results.Layout = model.Layout.Clone();
            if (sim.Layout != null)
                results.Layout.CopyStatisticsFromSimulation(sim.Layout);
            results.ResourceStatistics = (ResourcePoolDataList)Cloner.Clone(model.ResourcePools);

            // The copy is serialized: a saved or opened model's vehicles were last written without their figures.
            foreach (MineVehicle veh in model.Vehicles)
                veh.SaveOutputData = true;
            results.Vehicles = (VehicleList)Cloner.Clone(model.Vehicles);
            for (int i = results.Vehicles.Count - 1; i >= 0; i--)
                if (!results.Vehicles[i].IsActive)
                    results.Vehicles.RemoveAt(i);
            // The run works a drift as a whole, and the screens read a drift of one segment as that segment, which takes the
            // drift's figures (SectionData.CopyStatisticsFromSimSection): the vehicles' times at the drift go to the segment.
            foreach (MineVehicle veh in results.Vehicles)
                foreach (WorkAtLocationStatisticsForPeriod period in veh.StatisticsPeriodicWorkTimeAtSections ?? new WorkAtLocationStatisticsList())
                    foreach (WorkAtLocationInfo work in period.WorkAtLocationsStatistics)
                    {
                        SectionData drift = results.Layout.Sections.Find(s => s.GUID == work.LocationID);
                        if (drift != null && drift.GetSegmentList().Count == 1)
                            work.LocationID = drift.GetSegmentList()[0].GUID;
                    }
            SimulationResultsInfo info = new SimulationResultsInfo(results.Settings.SimStartDate, results.Settings.SimEndDate,
                results.Settings.UseEasyShiftScheduling, results.ReportLength, results.Vehicles.ShiftsPerWeek,
                results.Vehicles.HoursPerShift, results.Vehicles.GeneralAvailability);
            results.Vehicles.CalculateOutputCosts(results.Settings.SimStartDate, results.Settings.SimEndDate,
                (results.Settings.SimEndDate - results.Settings.SimStartDate).TotalDays / 365.0, info,
                ModelDataHolder.DefinedOperatorCosts, ModelDataHolder.DefinedShiftSchedules, ModelDataHolder.DefinedShiftExceptions);
            results.Vehicles.CalculateStatistics();
            return results;
        }
    }
}
