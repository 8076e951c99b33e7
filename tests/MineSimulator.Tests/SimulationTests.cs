using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MineSimulator.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class SimulationTests
    {
        /// <summary>
        /// A new model with a dump point and a loading point joined by two drifts, a loader and a truck on a day shift.
        /// </summary>
        internal static SimulationModelInfo HaulingModel()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            ModelDataHolder model = modelInfo.ModelData;
            // A rock of its own: the first of the shared list may be one a test run before left there (a 66 % bucket fill
            // factor, with which the run hauls otherwise).
            RockProfile rock = new RockProfile(1);
            ModelDataHolder.DefinedRockProperties.Add(rock);
            RecipientLocationData dump = new RecipientLocationData { Name = "dump", Type = BaseLocation.LocationTypeEnum.Recipient, AllowAmountMode = RecipientLocationData.AllowEnum.Consumer, AllowedRockTypeToRecieve = new[] { true, true, false } };
            ProductionLocationData load = new ProductionLocationData { Name = "load", RockToProduceGUID = rock.GUID, UnlimitedProduction = false, AmountPerTimeInKilos = 20000 };
            load.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportMethod = TransportMethodEnum.Loader2Truck;
            load.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID = dump.ID;
            LocationData[] at = { dump, new LocationData { Name = "hp", Type = BaseLocation.LocationTypeEnum.HP }, load };
            Vertex[] vertices = { new Vertex(0, 0, 0), new Vertex(500, 0, 0), new Vertex(1000, 0, 0) };
            for (int i = 0; i < at.Length; i++)
            {
                at[i].GetSpace().SetPosition(vertices[i]);
                model.Layout.AddObject(at[i]);
            }
            model.Layout.AddGraph(vertices);
            for (int i = 0; i < 2; i++)
            {
                SectionData drift = new SectionData(model.Settings) { Name = "drift " + i };
                Edge edge = new Edge(vertices[i], vertices[i + 1]);
                // Its ends know it, as the editor leaves a drift.
                vertices[i].Connections.Add(edge);
                vertices[i + 1].Connections.Add(edge);
                model.Layout.AddGraph(edge);
                drift.SetGraph(new Graph[0]);
                drift.AddGraphElement(edge);
                model.Layout.AddSection(drift);
            }
            Shift shift = new Shift(ShiftTypeEnum.Adjusted, Guid.Empty) { Name = "Day" };
            for (int day = 0; day < 7; day++)
            {
                shift.SetTime(day, 0, new ShiftTimeInfo(6 * 3600, ShiftTimeTypeEnum.Start));
                shift.SetTime(day, 1, new ShiftTimeInfo(14 * 3600, ShiftTimeTypeEnum.ShiftEnd));
            }
            // As the shift screen defines it and the fleet screen gives it to each vehicle, in advanced shift mode.
            ModelDataHolder.DefinedShiftSchedules.Add(shift);
            model.Settings.UseEasyShiftScheduling = false;
            foreach (MineVehicle.VehicleTypeEnum type in new[] { MineVehicle.VehicleTypeEnum.Loader, MineVehicle.VehicleTypeEnum.Truck })
            {
                MineVehicle vehicle = DataStorage.CreateVehicle(type, type.ToString(), Guid.NewGuid());
                vehicle.IdleLocationID = dump.ID;
                vehicle.ShiftScheduleGUID = shift.GUID;
                // As the fleet screen adds a vehicle.
                vehicle.MechanicalAvailability = new Availability();
                model.Vehicles.Add(vehicle);
            }
            model.Settings.SimStartDate = new DateTime(2024, 1, 1, 6, 0, 0);
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddHours(6);
            return modelInfo;
        }

        /// <summary>
        /// Adds "Truck 2" to the fleet, on the idle place and shift of the model's last vehicle.
        /// </summary>
        internal static void AddTruck(ModelDataHolder model)
        {
            MineVehicle first = model.Vehicles.Cast<MineVehicle>().Last();
            MineVehicle truck = DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Truck, "Truck 2", Guid.NewGuid());
            truck.IdleLocationID = first.IdleLocationID;
            truck.ShiftScheduleGUID = first.ShiftScheduleGUID;
            truck.MechanicalAvailability = new Availability();
            model.Vehicles.Add(truck);
        }

        // Started as MainForm.StartSimulation starts it, with the output screens of CreateOutputForms;
        // at the end they load the model's results as SimulationFinished has LoadNewResults do.
        [Fact]
        public void RunReachesItsEndAndTheOutputScreensShowTheTonnes()
        {
            SimulationModelInfo modelInfo = HaulingModel();
            ManualResetEvent done = new ManualResetEvent(false);
            SimulationFinishStateEnum result = SimulationFinishStateEnum.Error;
            string msg;
            Guid id = SimulationModelManager.StartSimulation(modelInfo.ModelData, (total, step, text) => { },
                (state, simID, onClient, error) => { result = state; done.Set(); }, new SimulationStartInfo(true, false, Guid.Empty, true), out msg);
            Assert.True(modelInfo.ModelData.ModelID == id, msg);
            ModelDataHolder model = modelInfo.ModelData;
            OutputProductionStatisticsForm production = new OutputProductionStatisticsForm(model);
            SubScreenBase[] screens = { new OutputStatisticsForm(model), new OutputVehicleStatisticsForm(model), production,
                new OutputLayoutStatisticsForm(model), new OutputProduction(model), new TotalCostOverviewForm(model) };
            using (Form host = new Form())
            {
                host.Controls.AddRange(screens);
                host.Show();
                Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)), "the run did not end");
                Assert.Equal(SimulationFinishStateEnum.OK, result);
                foreach (SubScreenBase screen in screens)
                    screen.LoadData(model);
                Application.DoEvents();
                C1.Win.C1FlexGrid.C1FlexGrid grid = (C1.Win.C1FlexGrid.C1FlexGrid)production.Controls.Find("netFlexGridPeriodicStatistics", true)[0];
                Assert.True(Convert.ToDouble(grid[grid.Rows.Fixed, 1]) > 0, "production " + grid[grid.Rows.Fixed, 1]);
                // The production screen finds the dump among the results' locations and shows its figures.
                Assert.False(screens[4].Controls.Find("labelNoData", true)[0].Visible);
            }
        }

        /// <summary>
        /// Runs the model as MainForm.StartSimulation starts it and gives the ore hauled from its loading point.
        /// </summary>
        private static long HauledOre(ModelDataHolder model)
        {
            ManualResetEvent done = new ManualResetEvent(false);
            SimulationFinishStateEnum result = SimulationFinishStateEnum.Error;
            string msg;
            Assert.True(SimulationModelManager.StartSimulation(model, (total, step, text) => { }, (state, simID, onClient, error) => { result = state; done.Set(); },
                new SimulationStartInfo(true, false, Guid.Empty, true), out msg) == model.ModelID, msg);
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)), "the run did not end");
            Assert.Equal(SimulationFinishStateEnum.OK, result);
            return model.Results.Layout.Locations.Single(l => l.Name == "load").StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore];
        }

        // Vehicle logging with a Vehicle Pos field, started as MainForm.StartSimulation starts it: each minute the truck's line
        // gives its coordinates, which follow it between the dump (x 0) and the loading point (x 1000).
        [Fact]
        public void VehicleLogFollowsTheTruck()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            LogSettings settings = new LogSettings { BasePath = Path.GetTempPath() };
            LogConfiguration log = new LogConfiguration(Guid.Empty) { Filename = model.ModelID + ".log", TimeBetweenLogging = 60 };
            log.LogFields.Add(new LogField(LogField.LogFieldTypeEnum.VehicleName));
            log.LogFields.Add(new LogField(LogField.LogFieldTypeEnum.VehiclePos));
            settings.Configurations.Add(log);
            LogHandler logger = new LogHandler(model, settings);
            string msg;
            Assert.True(logger.StartLogging(out msg), msg);
            HauledOre(model);
            logger.StopLogging();
            // As MainForm.StartSimulation leaves the next run without logging.
            Simulator.Instance.SetLogging(null, null);
            string file = Path.Combine(settings.BasePath, log.Filename);
            double[] x = File.ReadAllLines(file).Where(l => l.StartsWith("Truck")).Select(l => double.Parse(l.Split('\t')[1])).ToArray();
            File.Delete(file);
            Assert.Contains(0.0, x);
            Assert.Contains(1000.0, x);
            Assert.Contains(x, v => v > 0 && v < 1000);
        }

        // An enabled availability of area 0, where the vehicles work, as the Model options' Area availability page sets it
        // (constant, hours stored in seconds): out of service from the run's first hour to its fourth and from its fifth to
        // its end. The same model run again without it starts with the area in service.
        [Fact]
        public void AreaOutOfServiceGetsLessHauled()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            AreaAvailabilityInfo area = new AreaAvailabilityInfo { Areas = new List<int> { 0 } };
            DistributionInfo mtbf = new DistributionInfo(DistributionInfo.DistributionEnum.Constant), mttr = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
            mtbf.ValueList[0] = 3600;
            mttr.ValueList[0] = 3 * 3600;
            area.Mtbf.AddToList(mtbf);
            area.Mttr.AddToList(mttr);
            model.AreaAvailabilities.Add(area);
            long left = HauledOre(model);
            model.AreaAvailabilities.Clear();
            long hauled = HauledOre(model);
            Assert.True(left > 0 && left < hauled, left + " of " + hauled);
        }

        // A second truck, and the loading point producing 15 t every hour: each batch that arrives at the emptied point gets
        // the free loader to it again, so the ore is hauled on through the run (it stopped at 30 t after two hours).
        [Fact]
        public void LimitedProductionIsHauledOnWithTwoTrucks()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            AddTruck(model);
            model.Layout.Locations.OfType<ProductionLocationData>().Single().AmountPerTimeInKilos = 15000;
            long hauled = HauledOre(model);
            Assert.True(hauled >= 75000, hauled.ToString());
        }

        // The loading point left unlimited, as its box makes it: the loader fills a second truck while the first is on its
        // way, so more is hauled than with one truck (the second stood free all the run).
        [Fact]
        public void SecondTruckHaulsFromAnUnlimitedLoadingPoint()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            model.Layout.Locations.OfType<ProductionLocationData>().Single().UnlimitedProduction = true;
            long oneTruck = HauledOre(model);
            AddTruck(model);
            long twoTrucks = HauledOre(model);
            Assert.True(twoTrucks > oneTruck * 3 / 2, oneTruck + " with one truck, " + twoTrucks + " with two");
        }

        // Loader, the method a new loading point holds: the loader carries the ore to the dump itself (the run stood still at its start).
        [Fact]
        public void LoaderCarriesTheOreItself()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            model.Layout.Locations.OfType<ProductionLocationData>().Single().LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportMethod = TransportMethodEnum.Loader;
            Assert.True(HauledOre(model) > 0);
        }

        // The truck unticked in the fleet screen's Active column: the loader has no truck to fill.
        [Fact]
        public void InactiveTruckHaulsNothing()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            model.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck).IsActive = false;
            Assert.Equal(0, HauledOre(model));
        }
    }
}
