using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MineSimulator.Forms;
using PelviNor;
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
            // The dump's receive mode left as the place list gives it (unlimited).
            RecipientLocationData dump = new RecipientLocationData { Name = "dump", Type = BaseLocation.LocationTypeEnum.Recipient, AllowedRockTypeToRecieve = new[] { true, true, false } };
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
            Shift shift = new Shift(ShiftTypeEnum.Valid, Guid.Empty) { Name = "Day" };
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
            AddVehicle(model, MineVehicle.VehicleTypeEnum.Truck, "Truck 2");
        }

        /// <summary>
        /// Adds a vehicle of the type, made as the Vehicles screen's new-vehicle dialog makes it, to the fleet as the fleet
        /// screen adds it (the model's work time distribution, the face profiles, an availability), on the idle place and
        /// shift of the model's last vehicle.
        /// </summary>
        internal static MineVehicle AddVehicle(ModelDataHolder model, MineVehicle.VehicleTypeEnum type, string name)
        {
            MineVehicle first = model.Vehicles.Cast<MineVehicle>().Last();
            MineVehicle vehicle = DataStorage.CreateVehicle(type, name, Guid.NewGuid());
            vehicle.IdleLocationID = first.IdleLocationID;
            vehicle.ShiftScheduleGUID = first.ShiftScheduleGUID;
            vehicle.ActivityTimeType = (DistributionInfo.DistributionEnum)model.Settings.WorkTimeDistributionType;
            vehicle.FaceProfileListChange(ModelDataHolder.DefinedFaceProfiles);
            vehicle.ChangeActiveFaceProfiles(model.ActiveFaceProfiles ?? ModelDataHolder.DefinedFaceProfiles);
            vehicle.MechanicalAvailability = new Availability();
            model.Vehicles.Add(vehicle);
            return vehicle;
        }

        /// <summary>
        /// The hauling model with a 40 m drift from its midway point, of a face profile of its own, to develop through the
        /// cycle (each activity as the Activity cycles screen adds it) and a vehicle of each type added by AddVehicle.
        /// </summary>
        private static ModelDataHolder DevelopmentModel(ActivityTypeEnum[] cycle, params MineVehicle.VehicleTypeEnum[] types)
        {
            ModelDataHolder model = HaulingModel().ModelData;
            FaceProfile face = new FaceProfile(Guid.NewGuid());
            ModelDataHolder.DefinedFaceProfiles.Add(face);
            LocationData end = new LocationData { Name = "face", Type = BaseLocation.LocationTypeEnum.HP };
            end.GetSpace().SetPosition(new Vertex(500, 40, 0));
            model.Layout.AddObject(end);
            SectionData drift = Drifts.Add(model.Layout, model.Layout.Locations.Single(l => l.Name == "hp").GetSpace().GetPosition(), end.GetSpace().GetPosition());
            drift.Name = "heading";
            drift.DevelopmentSection = true;
            drift.FaceProfileGuid = face.GUID;
            drift.ActivityCycle = new ActivityCycle(Guid.Empty);
            foreach (ActivityTypeEnum type in cycle)
                drift.ActivityCycle.AddActivity(new Activity(type));
            foreach (MineVehicle.VehicleTypeEnum type in types)
                AddVehicle(model, type, type.ToString());
            return model;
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
        internal static long HauledOre(ModelDataHolder model)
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

        /// <summary>
        /// Puts the location on the layout at (500, y), on a drift of its own from the crossing "hp".
        /// </summary>
        internal static T OnDrift<T>(ModelDataHolder model, T location, double y) where T : LocationData
        {
            Vertex at = new Vertex(500, y, 0);
            model.Layout.AddGraph(new[] { at });
            location.GetSpace().SetPosition(at);
            model.Layout.AddObject(location);
            Drifts.Add(model.Layout, (Vertex)model.Layout.Locations.Single(l => l.Name == "hp").GetSpace().GetPosition(), at);
            return location;
        }

        /// <summary>
        /// Sends the rock of the activity's first alternative to the location, loader to truck, as the Loading And Transport page sets it.
        /// </summary>
        private static void Send(Activity lt, RockTypeEnum rock, string to, ModelDataHolder model)
        {
            lt.LTInfo[0, rock].TransportMethod = TransportMethodEnum.Loader2Truck;
            lt.LTInfo[0, rock].TransportDestinationID = model.Layout.Locations.Single(l => l.Name == to).ID;
        }

        private static LocationData Result(ModelDataHolder model, string name)
        {
            return model.Results.Layout.Locations.Single(l => l.Name == name);
        }

        // A second dump, the loading point's ore sent to it: the run stopped at its start with "Not a valid truck load location type!".
        [Fact]
        public void SecondDumpTakesTheOre()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            OnDrift(model, new RecipientLocationData { Name = "dump 2" }, 500);
            Send(model.Layout.Locations.OfType<ProductionLocationData>().Single().LoadingAndTransportActivity, RockTypeEnum.Ore, "dump 2", model);
            Assert.True(HauledOre(model) > 0);
        }

        // The truck's end date, as its page sets it, ends it in the first shift (the date counts whole: it stops at 10:00 the day
        // after); the shift end and the next shift start pass it by (the run stopped at 14:00 with "New vehicle state cannot be Off
        // when Current state is Terminated").
        [Fact]
        public void TruckEndsAtItsEndDate()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(1.5);
            MineVehicle truck = model.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck);
            truck.UseEndDate = true;
            truck.EndDate = model.Settings.SimStartDate.AddHours(4).AddDays(-1);
            Assert.Equal(80000, HauledOre(model));
        }

        // The loading point's ore to a loading bay, whose loader fills the truck for the dump: the bay took no ore.
        [Fact]
        public void LoadingBayPassesTheOreOn()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            LoadingBayLocationData bay = OnDrift(model, new LoadingBayLocationData { Name = "bay" }, 500);
            Send(bay.LoadingAndTransportActivity, RockTypeEnum.Ore, "dump", model);
            Send(model.Layout.Locations.OfType<ProductionLocationData>().Single().LoadingAndTransportActivity, RockTypeEnum.Ore, "bay", model);
            HauledOre(model);
            Assert.True(Result(model, "bay").StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore] > 0);
        }

        // A conveyor, its start and end each on a drift of its own, the end passing the rock to the dump: the loading point's
        // ore sent to the start reaches the dump (the run stopped with "Not a valid truck load location type!").
        [Fact]
        public void ConveyorCarriesTheOreToTheDump()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            ConveyorLocationData end = new ConveyorLocationData { Name = "conveyor end" };
            OnDrift(model, new ConveyorLocationData { Name = "conveyor start", EndLocationID = end.ID, LocationMode = ConveyorLocationData.ModeEnum.CONVEYORSTARTLOCATION }, 500);
            OnDrift(model, end, -500).SetTransferToLocationID(model.Layout, model.Layout.Locations.Single(l => l.Name == "dump").ID);
            Send(model.Layout.Locations.OfType<ProductionLocationData>().Single().LoadingAndTransportActivity, RockTypeEnum.Ore, "conveyor start", model);
            HauledOre(model);
            Assert.True(Result(model, "dump").StatisticPeriodicRecievedKilos.Sum(a => a.Amount[(int)RockTypeEnum.Ore]) > 0);
        }

        // The conveyor run of the test above with a second truck, each truck taking 30 min to dump: a truck that finds the
        // conveyor's one dump spot taken does not hang the run (it spun at the spot for good).
        [Fact]
        public void SecondTruckAtTheTakenConveyorDumpSpotDoesNotHangTheRun()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            AddTruck(model);
            ConveyorLocationData end = new ConveyorLocationData { Name = "conveyor end" };
            OnDrift(model, new ConveyorLocationData { Name = "conveyor start", EndLocationID = end.ID, LocationMode = ConveyorLocationData.ModeEnum.CONVEYORSTARTLOCATION }, 500);
            OnDrift(model, end, -500).SetTransferToLocationID(model.Layout, model.Layout.Locations.Single(l => l.Name == "dump").ID);
            Send(model.Layout.Locations.OfType<ProductionLocationData>().Single().LoadingAndTransportActivity, RockTypeEnum.Ore, "conveyor start", model);
            foreach (TruckVehicle truck in model.Vehicles.OfType<TruckVehicle>())
                truck.DumpTimes.Add(new DistributionInfo(DistributionInfo.DistributionEnum.Constant) { ValueList = new double[] { 1800 } });
            Assert.True(HauledOre(model) > 0);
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

        // The truck's availability switched on (Enable in its availability box; its easy availability 75 %, as the fleet screen
        // gives it, a failure after each 30 h of travel), five days run: the truck is broken for a while and less is hauled
        // (nothing broke: the run started no breakdown process).
        [Fact]
        public void TruckWithAvailabilityBreaksDown()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(5);
            long hauled = HauledOre(model);
            model.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck).MechanicalAvailability.Enabled = true;
            Assert.True(HauledOre(model) < hauled);
            MineVehicle truck = model.Results.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck);
            Assert.True(truck.StatisticsTimePerTimeTypePerPeriod.Sum(p => p.Times[(int)ObjectStateEnum.Broken]) > 0);
        }

        // A light vehicle disturbance of 10 min on average every 30 min, all day, as the Disturbances screen saves it, named in
        // the General settings: the truck waits for it on the drifts (it never did).
        [Fact]
        public void TruckWaitsForTheLightVehicleDisturbance()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            LightVehicleDisturbanceConfiguration disturbance = new LightVehicleDisturbanceConfiguration(Guid.Empty, "Traffic");
            disturbance.Add(new LightVehicleDisturbanceInfo(Guid.Empty) { TimeBetweenDisturbancesInSeconds = 1800, TimePerDisturbance = 600 });
            ModelDataHolder.DefinedLightVehicleDisturbances.Add(disturbance);
            model.Settings.LightVehicleDisturbance = disturbance.GUID;
            HauledOre(model);
            MineVehicle truck = model.Results.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck);
            Assert.True(truck.StatisticsSubTimePerTimeTypePerPeriod.Sum(p => p.Times[(int)VehicleSubStateEnum.WaitAtBusyArea]) > 0);
        }

        // A load amount controller (Model options > Controller objects) over the dump and a second dump, switching every 40 t
        // as its properties panel stores it: the dump is closed after its first 40 t and the second opened, so 40 t are hauled
        // where 120 t were (the controller did nothing).
        [Fact]
        public void LoadAmountControllerClosesTheDumpAfterItsAmount()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            LocationData dump = model.Layout.Locations.Single(l => l.Name == "dump");
            RecipientLocationData second = new RecipientLocationData { Name = "dump 2", AllowedRockTypeToRecieve = new[] { true, true, false } };
            second.GetSpace().SetPosition(new Vertex(0, 500, 0));
            model.Layout.AddObject(second);
            Drifts.Add(model.Layout, (Vertex)dump.GetSpace().GetPosition(), (Vertex)second.GetSpace().GetPosition());
            LoadAmountControlObject controller = new LoadAmountControlObject(-1) { Name = "OreLimit", AmountBetweenAvailabilitySwicthInKilos = 40000 };
            controller.ControlledObjects = new List<Guid> { dump.ID, second.ID };
            model.ControllerObjects.Add(controller);
            Assert.Equal(40000, HauledOre(model));
        }

        // Operator costs of 100 an hour all day, every day (Setup global data), chosen for the loader and the truck, which have
        // no vehicle cost: the total cost overview counts each one's operator for the run's 6 hours of its shift (it showed 0).
        [Fact]
        public void OperatorCostsReachTheCostOverview()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            OperatorCost operators = new OperatorCost(Guid.Empty);
            operators.CostData[2, 2] = operators.CostData[5, 2] = operators.CostData[8, 2] = 100;
            ModelDataHolder.DefinedOperatorCosts.Add(operators);
            foreach (MineVehicle vehicle in model.Vehicles)
                vehicle.OperatorCostGUID = operators.GUID;
            HauledOre(model);
            ModelDataHolder.DefinedOperatorCosts.Remove(operators);
            using (TotalCostOverviewForm overview = new TotalCostOverviewForm(model))
                Assert.Equal(1200.ToString("#,##0"), overview.Controls.Find("labelTotalCostValue", true)[0].Text);
        }

        // A heading whose cycle ends with Shotcreting, a drill rig, a charger, a shotcrete vehicle and a concrete vehicle:
        // the sprayer takes each round's shotcreting with the concrete vehicle as its slave and the heading is driven to
        // its end (it stood at round 1: the concrete vehicle was no slave, the sprayer found no dispenser, and the run ended
        // in a NullReferenceException once the face was done). The heading's Shotcrete page gives it a shotcrete type at
        // 100 litres a metre, the sprayer's Times page an hour per 1000 litres, the concrete vehicle's page a tank of limited
        // capacity, filled at a cement station: the concrete vehicle fills and the sprayer works for the litres (no litres
        // reached the face and the sprayer worked 0 h; given litres, the concrete vehicle's refill was never taken and the run
        // did not end).
        [Fact]
        public void ShotcreteFaceAdvancesWithItsConcreteVehicle()
        {
            ModelDataHolder model = DevelopmentModel(new[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.LoadingBlast, ActivityTypeEnum.Blasting, ActivityTypeEnum.Shotcreting },
                MineVehicle.VehicleTypeEnum.Drillrig, MineVehicle.VehicleTypeEnum.Loader4Blast, MineVehicle.VehicleTypeEnum.ShotCrete, MineVehicle.VehicleTypeEnum.Concrete);
            SectionData heading = model.Layout.Sections.Single(s => s.Name == "heading");
            heading.CementData = new[] { new CementInfo(Guid.NewGuid(), 1d) { Chans2Use = 100, LitresPerMeter = 100 } };
            DistributionInfo hour = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
            hour.ValueList[0] = 3600;
            model.Vehicles.OfType<ShotcreteVehicle>().Single().GetActivityTimes(ActivityCategoryEnum.Development, ActivityTypeEnum.Shotcreting, Guid.Empty).ActivityTimes[0].AddToList(heading.FaceProfileGuid, hour);
            model.Vehicles.OfType<ConcreteVehicle>().Single().UnlimitedCapacity = false;
            OnDrift(model, new CementStationData { Name = "cement" }, -500);
            HauledOre(model);
            heading = model.Results.Layout.Sections.Single(s => s.Name == "heading");
            Assert.True(heading.SectionDone && heading.TotalActivityCyclesDone > 1, heading.TotalActivityCyclesDone + " rounds");
            ConcreteVehicle concrete = model.Results.Vehicles.OfType<ConcreteVehicle>().Single();
            Assert.Equal(heading.TotalActivityCyclesDone, concrete.TotalFaces);
            Assert.True(model.Results.Vehicles.OfType<ShotcreteVehicle>().Single().StatisticTotalWorkTimeAtFaces > 0 && concrete.TimesFilled[0] > 0);
        }

        // A cycle of Drilling, ChargingAndBlasting (the Activity cycles screen's charging entry), Blasting and Bolting, the
        // charger an hour a round: the charger charges each round and the heading is driven (the run stopped at the first
        // charge: "Activity type ChargingAndBlasting not implemented in Phases!").
        [Fact]
        public void ChargingAndBlastingIsDoneByTheCharger()
        {
            ModelDataHolder model = DevelopmentModel(new[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.ChargingAndBlasting, ActivityTypeEnum.Blasting, ActivityTypeEnum.Bolting },
                MineVehicle.VehicleTypeEnum.Drillrig, MineVehicle.VehicleTypeEnum.Loader4Blast, MineVehicle.VehicleTypeEnum.BoltDriller);
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(10);
            DistributionInfo hour = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
            hour.ValueList[0] = 3600;
            model.Vehicles.OfType<Load4BlastVehicle>().Single().GetActivityTimes(ActivityCategoryEnum.Development, ActivityTypeEnum.LoadingBlast, Guid.Empty).ActivityTimes[0]
                .AddToList(model.Layout.Sections.Single(s => s.Name == "heading").FaceProfileGuid, hour);
            HauledOre(model);
            SectionData heading = model.Results.Layout.Sections.Single(s => s.Name == "heading");
            Assert.True(heading.SectionDone, heading.TotalActivityCyclesDone + " rounds");
            Assert.Equal(heading.TotalActivityCyclesDone * 3600, model.Results.Vehicles.OfType<Load4BlastVehicle>().Single().StatisticTotalWorkTimeAtFaces);
        }

        // A heading of Continuous Mining and a continuous miner, its buffer of 20 t as its page sets it: the run ends and the
        // miner cuts (the run ended at once in a NullReferenceException, the miner had no load speed list; given one, the
        // miner cut nothing).
        [Fact]
        public void ContinuousMinerCutsItsHeading()
        {
            ModelDataHolder model = DevelopmentModel(new[] { ActivityTypeEnum.ContinuousMining }, MineVehicle.VehicleTypeEnum.ContinuousMiner);
            model.Vehicles.OfType<ContinuousMinerVehicle>().Single().BufferCapacityInKilos = 20000;
            HauledOre(model);
            Assert.True(model.Results.Layout.Sections.Single(s => s.Name == "heading").SectionDone);
            Assert.True(model.Results.Vehicles.OfType<ContinuousMinerVehicle>().Single().StatisticsMetersDeveloped > 0);
        }

        // The development model (drill rig 2 h and 4 m a round, its page allowing Drilling only; charger 1 h; bolter and
        // blasting 15 and 30 min a metre) and a precheck configuration (each activity of the cycle an hour ahead, as the
        // Precheck configurations screen saves it) chosen on the heading's box, run over ten days of 06:00-14:00 shifts: each
        // vehicle waits at the face for its precheck, goes off at a shift end that comes in the wait and takes the wait up
        // again the next shift; the heading is done in its ten rounds (the run stopped at the first shift end in "New vehicle
        // state cannot be Off when Current state is WaitForLocationPrecheck").
        [Fact]
        public void PrecheckedHeadingIsDrivenOverTheShiftEnds()
        {
            ActivityTypeEnum[] work = { ActivityTypeEnum.Drilling, ActivityTypeEnum.LoadingBlast, ActivityTypeEnum.Bolting };
            ModelDataHolder model = DevelopmentModel(new[] { work[0], work[1], ActivityTypeEnum.Blasting, work[2] },
                MineVehicle.VehicleTypeEnum.Drillrig, MineVehicle.VehicleTypeEnum.Loader4Blast, MineVehicle.VehicleTypeEnum.BoltDriller);
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(10);
            SectionData heading = model.Layout.Sections.Single(s => s.Name == "heading");
            Func<double, DistributionInfo> minutes = m => { DistributionInfo d = new DistributionInfo(DistributionInfo.DistributionEnum.Constant); d.ValueList[0] = m * 60; return d; };
            MineVehicle[] fleet = model.Vehicles.Cast<MineVehicle>().Skip(2).ToArray();
            double[] times = { 120, 60, 15 };
            for (int i = 0; i < fleet.Length; i++)
                fleet[i].GetActivityTimes(ActivityCategoryEnum.Development, work[i], Guid.Empty).ActivityTimes[0].AddToList(heading.FaceProfileGuid, minutes(times[i]));
            ((DrillrigVehicle)fleet[0]).AdvanceLength.ValueList[0] = 4;
            fleet[0].AllowedActivities = new List<ActivityTypeEnum> { ActivityTypeEnum.Drilling };
            heading.ActivityCycle[2].UseActivityTime = true;
            heading.ActivityCycle[2].ActivityTimes = new DistributionInfoList(false);
            heading.ActivityCycle[2].ActivityTimes.AddToList(minutes(30));
            ActivityPrecheckInfoList check = new ActivityPrecheckInfoList("Check60", Guid.NewGuid());
            for (int i = 0; i < heading.ActivityCycle.Count; i++)
                check.Add(new ActivityPrecheckInfo(heading.ActivityCycle[i].Type, Guid.Empty) { PrecheckAmount = 3600 });
            ModelDataHolder.DefinedActivityPrecheckInfos.Add(check);
            heading.ActivityPrecheckConfiguration = check.ID;
            try
            {
                HauledOre(model);
            }
            finally
            {
                // The list is the program's one (the Precheck configurations screen's): the other tests find it as they left it.
                ModelDataHolder.DefinedActivityPrecheckInfos.Remove(check);
            }
            heading = model.Results.Layout.Sections.Single(s => s.Name == "heading");
            Assert.True(heading.SectionDone && heading.TotalActivityCyclesDone == 10, heading.TotalActivityCyclesDone + " rounds");
            foreach (MineVehicle vehicle in model.Results.Vehicles.Cast<MineVehicle>().Skip(2))
                Assert.True(vehicle.StatisticsTimePerTimeTypePerPeriod.Sum(p => p.Times[(int)ObjectStateEnum.WaitForLocationPrecheck]) > 0, vehicle.Name);
        }

        // A heading of Drilling, LoadingBlast and Blasting, a multi-functional vehicle whose one function, Drilling (120 min),
        // is set as its Functions dialog's OK and Times page set it, and a charger (1 h): the vehicle drills each round (the
        // run stopped at 0 s: "Index was outside the bounds of the array.", MultiFunctionalVehicleProcess.Init).
        [Fact]
        public void MultiFunctionalVehicleDrillsTheHeading()
        {
            ModelDataHolder model = DevelopmentModel(new[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.LoadingBlast, ActivityTypeEnum.Blasting },
                MineVehicle.VehicleTypeEnum.MultiFunctional, MineVehicle.VehicleTypeEnum.Loader4Blast);
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(10);
            Guid face = model.Layout.Sections.Single(s => s.Name == "heading").FaceProfileGuid;
            MultiFunctionalFunction(model, ActivityTypeEnum.Drilling, FunctionInfo.SubTypeEnum.LoadingAndHaulageUnit, 120 * 60);
            DistributionInfo hour = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
            hour.ValueList[0] = 3600;
            model.Vehicles.Cast<MineVehicle>().Last().GetActivityTimes(ActivityCategoryEnum.Development, ActivityTypeEnum.LoadingBlast, Guid.Empty).ActivityTimes[0].AddToList(face, hour);
            HauledOre(model);
            SectionData heading = model.Results.Layout.Sections.Single(s => s.Name == "heading");
            Assert.True(heading.SectionDone, heading.TotalActivityCyclesDone + " rounds");
            Assert.Equal(heading.TotalActivityCyclesDone * 2 * 3600, model.Results.Vehicles.OfType<MultiFunctionalVehicle>().Single().StatisticTotalWorkTimeAtFaces);
        }

        // A heading of Drilling, LoadingBlast and Blasting, a drill rig (3 m a round) and, with no charger, a multi-functional
        // vehicle whose one function, Loading Blast (sub-function Charging, 1 h a metre), is set as its Functions dialog's OK
        // and Times page set it: the vehicle charges each round as the charging function, its work at faces booked (it charged
        // as a plain function, booking none: the charging process was made for the type Charging, which no function has).
        [Fact]
        public void MultiFunctionalVehicleChargesTheHeading()
        {
            ModelDataHolder model = DevelopmentModel(new[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.LoadingBlast, ActivityTypeEnum.Blasting },
                MineVehicle.VehicleTypeEnum.Drillrig, MineVehicle.VehicleTypeEnum.MultiFunctional);
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(10);
            MultiFunctionalFunction(model, ActivityTypeEnum.LoadingBlast, FunctionInfo.SubTypeEnum.Master, 3600);
            HauledOre(model);
            SectionData heading = model.Results.Layout.Sections.Single(s => s.Name == "heading");
            Assert.True(heading.SectionDone, heading.TotalActivityCyclesDone + " rounds");
            Assert.Equal(heading.TotalActivityCyclesDone * 3 * 3600, model.Results.Vehicles.OfType<MultiFunctionalVehicle>().Single().StatisticTotalWorkTimeAtFaces);
        }

        /// <summary>Gives the model's multi-functional vehicle one function of the type, its time on the heading's face profile,
        /// as the vehicle's Functions dialog's OK and its Times page set them.</summary>
        private static void MultiFunctionalFunction(ModelDataHolder model, ActivityTypeEnum type, FunctionInfo.SubTypeEnum subType, double seconds)
        {
            MultiFunctionalVehicle multi = model.Vehicles.OfType<MultiFunctionalVehicle>().Single();
            FunctionInfo function = multi.Functions.CreateFunction(type, Guid.Empty, type.ToString(), subType);
            multi.Functions.Add(function);
            multi.Functions.CreateDistributionList(ModelDataHolder.DefinedFaceProfiles);
            multi.SetAllowedActivities(new List<SyvoLia.Baseclasses.ActivityInfo> { new SyvoLia.Baseclasses.ActivityInfo(ActivityCategoryEnum.Time, type, Guid.Empty, ObjectTypeEnum.Stochastic) });
            function.ActivityTimes[0].GetDistribution(model.Layout.Sections.Single(s => s.Name == "heading").FaceProfileGuid).ValueList[0] = seconds;
        }

        // The truck unticked in the fleet screen's Active column stays out of the run and books no time; the loader, with no
        // truck in its area, carries the ore to the dump itself (Simulator.GetSlaveVehicleNeeds needs no truck without one).
        [Fact]
        public void InactiveTruckHaulsNothing()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            MineVehicle truck = model.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck);
            truck.IsActive = false;
            HauledOre(model);
            Assert.Empty(truck.StatisticsTimePerTimeTypePerPeriod);
        }

        // The loader's load and dump-to-truck times Normal (30 s, 6 s), seeds typed in General settings: the run ends, the
        // same seeds give the vehicles the same state times again and the default seeds other times (it stopped at the first draw).
        [Fact]
        public void RandomTimesAreDrawnFromTheModelsSeeds()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            AddTruck(model);
            LoaderVehicle loader = model.Vehicles.OfType<LoaderVehicle>().Single();
            loader.LoadTimes.Add(new DistributionInfo(DistributionInfo.DistributionEnum.Normal) { ValueList = new double[] { 30, 6 } });
            loader.DumpTimes2Truck.Add(new DistributionInfo(DistributionInfo.DistributionEnum.Normal) { ValueList = new double[] { 30, 6 } });
            model.Settings.LCGSeed = 12345678;
            model.Settings.MGSeed = 33554433;
            Func<double[]> times = () => { HauledOre(model); return model.Results.Vehicles.Cast<MineVehicle>().SelectMany(v => v.StatisticsTimePerTimeTypePerPeriod.SelectMany(p => p.Times)).ToArray(); };
            double[] first = times();
            Assert.Equal(first, times());
            model.Settings.LCGSeed = model.Settings.MGSeed = 0;
            Assert.NotEqual(first, times());
        }

        // Advanced shift mode, 72 h reported by the day, day 2 off (an exception of type Free on the shift screen, chosen for
        // the shift): the dump receives ore on days 1 and 3 only (the run stopped at its start).
        [Fact]
        public void DayOffInTheShiftsExceptionsIsNotWorked()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddHours(72);
            model.Settings.ReportPeriod = ReportLengthEnum.OneDay;
            ShiftExceptions exceptions = new ShiftExceptions(Guid.NewGuid());
            ShiftExceptionItem dayOff = new ShiftExceptionItem { Type = ShiftExceptionItem.ExceptionTypeEnum.Free };
            dayOff.SetDates(new DateTime(2024, 1, 2), new DateTime(2024, 1, 3));
            exceptions.Add(dayOff);
            ModelDataHolder.DefinedShiftExceptions.Add(exceptions);
            ModelDataHolder.DefinedShiftSchedules.FindShift(model.Vehicles[0].ShiftScheduleGUID).ShiftExceptionGUID = exceptions.GUID;
            HauledOre(model);
            Assert.Equal(new[] { 0, 2 }, model.Results.Layout.Locations.Single(l => l.Name == "dump").StatisticPeriodicRecievedKilos.Select(a => a.Period));
        }

        // A resource pool "Crew" with no crew in it (the resource screen) and the loader needing one of it (its pools box):
        // the loader waits for a crew and nothing is hauled (it hauled as without the pool).
        [Fact]
        public void LoaderWithoutACrewHaulsNothing()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            ResourcePoolData crew = new ResourcePoolData(Guid.Empty) { Name = "Crew" };
            model.ResourcePools.Add(crew);
            model.Vehicles.OfType<LoaderVehicle>().Single().ResourcePools.Add(new ResourcePoolInformation(crew.GUID, 0, 1));
            Assert.Equal(0, HauledOre(model));
        }

        // Both options of Model options > Statistics ticked: Output Layout Statistics shows the hours spent on each drift and
        // the vehicles keep their work time per location (the screen showed only its Date column, and none was kept).
        [Fact]
        public void StatisticsOptionsCollectTheTimePerDriftAndLocation()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            model.Settings.CollectSpentTimeStatisticsPerSection = model.Vehicles.CollectLocationWorkStatistics = true;
            HauledOre(model);
            OutputLayoutStatisticsForm screen = new OutputLayoutStatisticsForm(model);
            screen.LoadData(model);
            C1.Win.C1FlexGrid.C1FlexGrid grid = (C1.Win.C1FlexGrid.C1FlexGrid)screen.Controls.Find("netFlexGridStatistics", true)[0];
            Assert.Equal(new[] { "Date", "drift 0 - 1", "drift 1 - 1" }, Enumerable.Range(0, grid.Cols.Count).Select(c => Convert.ToString(grid[0, c])));
            Assert.All(model.Results.Vehicles.Cast<MineVehicle>(), v => Assert.NotEmpty(v.StatisticsPeriodicWorkTimeAtLocations));
        }

        // The objects of the planning screen's list, each on a drift of its own beside the hauling model, with the settings
        // their boxes offer; each run stopped at its start ("State error at location!!", "Cannot set state NotAvail when
        // simulation is started!" or a NullReferenceException).
        [Fact]
        public void SiloTakesTheOreOnToTheDump()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            SiloLocationData silo = OnDrift(model, new SiloLocationData { Name = "silo" }, 500);
            Send(silo.LoadingAndTransportActivity, RockTypeEnum.Ore, "dump", model);
            Send(model.Layout.Locations.OfType<ProductionLocationData>().Single().LoadingAndTransportActivity, RockTypeEnum.Ore, "silo", model);
            long toSilo = HauledOre(model);
            Assert.True(toSilo > 0 && Result(model, "silo").StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore] == toSilo, toSilo + " kg to the silo");
        }

        [Fact]
        public void ProductionPlanLocationFillsAndIsHauled()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            ProductionPlanLocationData plan = OnDrift(model, new ProductionPlanLocationData { Name = "plan", ProductionMode = ProductionPlanLocationData.ProductionModeEnum.FillLocationDirect }, 500);
            plan.ProductionAmountSettings = new ProductionAmountSettings { AmountToProducePerTurnInKilos = 20000, TimeBetweenProduction = 3600, NumberOfProductionTurns = 4 };
            Send(plan.LoadingAndTransportActivity, RockTypeEnum.Ore, "dump", model);
            HauledOre(model);
            Assert.True(Result(model, "plan").StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore] >= 60000);
        }

        // A Prod.plan as the place list makes it, Production amounts of 20 t chosen on its box, its turns left as the box shows
        // them: it fills once and is done (it showed -1 turns: one fill, and the location never finished). Beside it one left as
        // placed, on its empty production plan (it had none: the run stopped at its start).
        [Fact]
        public void ProductionPlanLocationOfTheBoxsTurnsIsDone()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            OnDrift(model, new ProductionPlanLocationData { Name = "placed" }, -500);
            ProductionPlanLocationData plan = OnDrift(model, new ProductionPlanLocationData { Name = "plan", ProductionMode = ProductionPlanLocationData.ProductionModeEnum.FillLocationDirect }, 500);
            plan.ProductionAmountSettings.AmountToProducePerTurnInKilos = 20000;
            Send(plan.LoadingAndTransportActivity, RockTypeEnum.Ore, "dump", model);
            HauledOre(model);
            LocationData result = Result(model, "plan");
            Assert.True(result.FinishTime > 0 && result.StatisticPeriodicRecievedKilos.Sum(a => a.Amount[(int)RockTypeEnum.Ore]) == 20000, result.FinishTime + " s");
        }

        // The workshop is the place a broken vehicle is sent to (the layout's nearest available workshop): the truck's
        // availability on, five days run, the broken truck travels to the workshop and is repaired there.
        [Fact]
        public void WorkshopIsOpenToTheVehicles()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            OnDrift(model, new WorkshopData { Name = "workshop" }, 500);
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(5);
            model.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck).MechanicalAvailability.Enabled = true;
            HauledOre(model);
            WorkshopLocation workshop = (WorkshopLocation)Simulator.Instance.Layout.FindLocation(BaseLocation.LocationTypeEnum.WorkShop, null, true);
            double travel = workshop.StatisticsTravelTimeToLoc == null ? 0 : workshop.StatisticsTravelTimeToLoc.Sum(v => v.Value);
            MineVehicle truck = model.Results.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck);
            Assert.True(travel > 0 && truck.StatisticsTimePerTimeTypePerPeriod.Sum(p => p.Times[(int)ObjectStateEnum.Broken]) > travel, travel + " s to the workshop");
        }

        // Paste fill by the plant itself (the recipient's Method page, Auto fill; the plant's Auto fill mode and speed).
        [Fact]
        public void BackfillPlantFillsItsRecipient()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            OnDrift(model, new BackfillPlantLocationData { Name = "plant", AutoFillMode = BackfillPlantLocationData.AutoFillModeEnum.NoConcurrency, AutomaticPasteFillSpeed = 20000 }, 500);
            OnDrift(model, new BackfillRecipientLocationData { Name = "stope", AmountToRecieve = 50000, BackfillMethods = new List<BackfillMethodInfo> { new BackfillMethodInfo(BackfillMethodEnum.PasteFill) { AutoFill = true } } }, -500);
            HauledOre(model);
            Assert.Equal(50000, Result(model, "stope").StatisticPeriodicRecievedKilos.Sum(a => a.Amount[(int)RockTypeEnum.Backfill]));
        }

        // Waste fill, the recipient's default method: the loading point's waste sent to it, loader to truck; the truck
        // carries it (the loader carried it all itself, the truck stood idle).
        [Fact]
        public void BackfillRecipientTakesWasteFill()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            OnDrift(model, new BackfillRecipientLocationData { Name = "stope", AmountToRecieve = 50000 }, -500);
            ProductionLocationData load = model.Layout.Locations.OfType<ProductionLocationData>().Single();
            ModelDataHolder.DefinedRockProperties.FindProfile(load.RockToProduceGUID).Rocktype = RockTypeEnum.Waste;
            Send(load.LoadingAndTransportActivity, RockTypeEnum.Waste, "stope", model);
            HauledOre(model);
            LocationData stope = Result(model, "stope");
            Assert.True(stope.StatisticPeriodicRecievedKilos.Sum(a => a.Amount[(int)RockTypeEnum.Waste]) == 50000 && stope.FinishTime > 0);
            MineVehicle truck = model.Results.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck);
            Assert.True(truck.StatisticsTimePerTimeTypePerPeriod.Sum(p => p.Times[(int)ObjectStateEnum.Work]) > 0);
        }

        // The Truck method, the third of the loading point's Loading And Transport page: the loader fills the truck at the
        // loading point (no truck loading location, as the page leaves it), then at the dump chosen as the truck loading
        // location; the truck hauls the ore (the run stopped at its start with "Not a valid truck load location type!"; with
        // the dump the clock stood still once the loading point was emptied, its work taken again and again at one instant).
        [Fact]
        public void TruckMethodHaulsTheOre()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            LoadingTransportInfo lt = model.Layout.Locations.OfType<ProductionLocationData>().Single().LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore];
            lt.TransportMethod = TransportMethodEnum.Truck;
            for (int run = 0; run < 2; run++)
            {
                Assert.True(HauledOre(model) > 0);
                MineVehicle truck = model.Results.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck);
                Assert.True(truck.StatisticsTimePerTimeTypePerPeriod.Sum(p => p.Times[(int)ObjectStateEnum.Work]) > 0);
                lt.TruckLoadingLocationType = DestinationEnum.Location;
                lt.TruckLoadingLocation = model.Layout.Locations.Single(l => l.Name == "dump").ID;
            }
        }

        // The Truck method with a crusher placed after the loading point chosen as its truck loading location: the truck
        // hauls the ore (nothing was hauled, loader and truck idle all the run: the loading point asked for the crusher before
        // the crusher had set itself in the layout, and then waited for a meeting point to come).
        [Fact]
        public void TruckLoadingLocationPlacedAfterTheLoadingPointIsUsed()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            LoadingTransportInfo lt = model.Layout.Locations.OfType<ProductionLocationData>().Single().LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore];
            lt.TransportMethod = TransportMethodEnum.Truck;
            lt.TruckLoadingLocationType = DestinationEnum.Location;
            lt.TruckLoadingLocation = OnDrift(model, new RecipientLocationData { Name = "crusher" }, 500).ID;
            Assert.True(HauledOre(model) > 0);
        }

        [Fact]
        public void CementStationIsOpenForFills()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            OnDrift(model, new CementStationData { Name = "cement" }, 500);
            HauledOre(model);
            Assert.True(((CementStation)Simulator.Instance.Layout.FindLocation(BaseLocation.LocationTypeEnum.CementStation, null, true)).Working);
        }

        // The loading point's waste sent to the top transfer pass, which drops it into its chute (the pass's box names the
        // chute); the chute's Loading And Transport page sends it to the dump. A pass takes no ore (BTP.cs:224).
        [Fact]
        public void TopTransferPassFillsItsChute()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            BTPData chute = OnDrift(model, new BTPData { Name = "chute" }, -500);
            Send(chute.LoadingAndTransportActivity, RockTypeEnum.Waste, "dump", model);
            OnDrift(model, new TopTransferPassData { Name = "pass", EndLocationID = chute.ID }, 500);
            ProductionLocationData load = model.Layout.Locations.OfType<ProductionLocationData>().Single();
            ModelDataHolder.DefinedRockProperties.FindProfile(load.RockToProduceGUID).Rocktype = RockTypeEnum.Waste;
            Send(load.LoadingAndTransportActivity, RockTypeEnum.Waste, "pass", model);
            HauledOre(model);
            Assert.True(Result(model, "chute").StatisticTotalHauledKilos[0, (int)RockTypeEnum.Waste] > 0);
        }

        // The loading point's rock of the backfill type: the production screen's area of it, which produced no ore and no
        // waste and so has no column, is left out of the chart and the Total row is built (the chart's look-up of the area's
        // column threw KeyNotFoundException and the screen stopped before its Total row).
        [Fact]
        public void ProductionScreenTotalsARunOfBackfillOnly()
        {
            ModelDataHolder model = HaulingModel().ModelData;
            ProductionLocationData load = model.Layout.Locations.OfType<ProductionLocationData>().Single();
            ModelDataHolder.DefinedRockProperties.FindProfile(load.RockToProduceGUID).Rocktype = RockTypeEnum.BackFill;
            HauledOre(model);
            OutputProductionStatisticsForm production = new OutputProductionStatisticsForm(model);
            using (Form host = new Form())
            {
                host.Controls.Add(production);
                host.Show();
                production.LoadData(model);
                C1.Win.C1FlexGrid.C1FlexGrid grid = (C1.Win.C1FlexGrid.C1FlexGrid)production.Controls.Find("netFlexGridPeriodicStatistics", true)[0];
                Assert.Equal("Total", grid.Rows[grid.Rows.Count - 1].Caption);
            }
        }
    }
}
