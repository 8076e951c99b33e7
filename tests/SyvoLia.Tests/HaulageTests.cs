using System;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;
using Xunit;

namespace SyvoLia.Tests
{
    public class HaulageTests
    {
        /// <summary>
        /// A stope producing 20 t an hour, a junction and a crusher, one loader and two trucks, held as the
        /// program holds it and run for an 8 h shift through SetupSimulator.
        /// </summary>
        [Fact]
        public void StopeTonnesReachTheCrusherOverSeveralLoadsAndTheVehiclesRunTheirEngines()
        {
            SmallMine mine = new SmallMine(1.0 / 3);
            ProductionLocationData stopeData = new ProductionLocationData { Name = "stope", RockToProduceGUID = ModelDataHolder.DefinedRockProperties[0].GUID, UnlimitedProduction = false, AmountPerTimeInKilos = 20000 };
            RecipientLocationData crusherData = SetUp(mine, new[] { stopeData }, new[] { new Vertex(1000, 0, 0) },
                mine.Loader.TheVehicle, mine.Truck.TheVehicle, new TruckVehicle(false, Guid.Empty) { Name = "truck 2", Type = MineVehicle.VehicleTypeEnum.Truck });
            RecipientLocation crusher = (RecipientLocation)mine.Sim.Layout.FindLocation(crusherData.ID);
            mine.CollectStatisticsAt(4 * 3600);
            mine.Run(1.0 / 3);
            mine.WaitForEnd();

            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            long received = crusher.StatisticTotalRecievedKilos[(int)RockTypeEnum.Ore];
            ProductionLocation stope = (ProductionLocation)mine.Sim.Layout.FindLocation(stopeData.ID);
            // The stope's first hour gives four truck loads; later hours' tonnes follow.
            Assert.True(received >= 20 * mine.Truck.TrammingCapacity, "received " + received);
            Assert.True(received <= 8 * 20000, "received " + received);
            // Every tonne hauled from the stope reaches the crusher, but for what is still in the loader's
            // bucket or in a truck when the shift ends (a bucket kept while the stope was empty included).
            long underway = stope.RockInLoaderBucket.Amount + mine.Sim.Vehicles.OfType<TruckVehicleProcess>().Sum(t => t.CurrentAmount);
            Assert.Equal(stope.StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore], received + underway);
            // Engine hours: the time each vehicle moved or worked, within the 8 h shift.
            foreach (MineVehicleProcess vp in mine.Sim.Vehicles)
                Assert.InRange(vp.CurrentEngineOperatingSeconds, 600, 8 * 3600);
            // The stope's 20 t an hour keep the trucks working in the shift's second half as in its first (a quarter
            // of their time or so: the two trucks could carry about four times that).
            double[] work = Enumerable.Range(0, 2).Select(p => mine.Sim.Vehicles.OfType<TruckVehicleProcess>()
                .Sum(t => t.TheVehicle.StatisticsTimePerTimeTypePerPeriod[p].Times[(int)ObjectStateEnum.Work])).ToArray();
            Assert.InRange(work[0], 0.15 * 2 * 4 * 3600, 0.4 * 2 * 4 * 3600);
            Assert.InRange(work[1], 0.8 * work[0], 1.25 * work[0]);
        }

        /// <summary>
        /// The same stope, loader and trucks run for three days with daily report periods: the crusher receives ore
        /// on each day's shift, not on the first only, and the stope's 20 t an hour make 480 t in each day.
        /// </summary>
        [Fact]
        public void StopeTonnesReachTheCrusherOnEachDayOfARunOfSeveralDays()
        {
            SmallMine mine = new SmallMine(3);
            mine.Sim.Settings.ReportPeriod = ReportLengthEnum.OneDay;
            ProductionLocationData stopeData = new ProductionLocationData { Name = "stope", RockToProduceGUID = ModelDataHolder.DefinedRockProperties[0].GUID, UnlimitedProduction = false, AmountPerTimeInKilos = 20000 };
            RecipientLocationData crusherData = SetUp(mine, new[] { stopeData }, new[] { new Vertex(1000, 0, 0) },
                mine.Loader.TheVehicle, mine.Truck.TheVehicle, new TruckVehicle(false, Guid.Empty) { Name = "truck 2", Type = MineVehicle.VehicleTypeEnum.Truck });
            mine.Run(3);
            mine.WaitForEnd();

            RecipientLocation crusher = (RecipientLocation)mine.Sim.Layout.FindLocation(crusherData.ID);
            Assert.Equal(new[] { 0, 1, 2 }, crusher.StatisticPeriodicRecievedKilos.Select(a => a.Period));
            Assert.Equal(new[] { 480000L, 480000L, 480000L }, ((MineLocation)mine.Sim.Layout.FindLocation(stopeData.ID)).StatisticPeriodicRecievedKilos.Select(a => a.Amount[0]));
        }

        /// <summary>
        /// A loader set to prioritize faces loads at the stope marked prioritized, though the other stope comes
        /// first in the layout (the work list keeps loaders and trucks by their vehicle type).
        /// </summary>
        [Fact]
        public void LoaderThatPrioritizesFacesLoadsAtThePrioritizedStope()
        {
            SmallMine mine = new SmallMine(1.0 / 12);
            ProductionLocationData[] stopes = Enumerable.Range(0, 2).Select(i => new ProductionLocationData { Name = "stope " + i, RockToProduceGUID = ModelDataHolder.DefinedRockProperties[0].GUID, UnlimitedProduction = true, PrioritizedLocation = i == 1 }).ToArray();
            ((LoaderVehicle)mine.Loader.TheVehicle).PrioritizeFaces = true;
            SetUp(mine, stopes, new[] { new Vertex(1000, 0, 0), new Vertex(500, 500, 0) }, mine.Loader.TheVehicle, mine.Truck.TheVehicle);
            mine.Run(1.0 / 12);
            mine.WaitForEnd();

            long[] hauled = stopes.Select(s => ((ProductionLocation)mine.Sim.Layout.FindLocation(s.ID)).StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore]).ToArray();
            Assert.Equal(0, hauled[0]);
            Assert.True(hauled[1] >= 4 * mine.Truck.TrammingCapacity, "hauled " + hauled[1]);
        }

        /// <summary>
        /// An unlimited stope set to always look for new work when done: its loader looks for trucks anew after each
        /// load and the trucks leave it when they have dumped, so both trucks keep hauling to the shift's end only
        /// when a truck that comes free finds the loader still waiting for more trucks.
        /// </summary>
        [Fact]
        public void BothTrucksHaulToTheShiftsEndFromAStopeThatLooksForNewWorkWhenDone()
        {
            SmallMine mine = new SmallMine(1.0 / 3);
            ProductionLocationData stopeData = new ProductionLocationData { Name = "stope", RockToProduceGUID = ModelDataHolder.DefinedRockProperties[0].GUID, UnlimitedProduction = true, CheckForNewWorkWhenDone = true };
            SetUp(mine, new[] { stopeData }, new[] { new Vertex(1000, 0, 0) },
                mine.Loader.TheVehicle, mine.Truck.TheVehicle, new TruckVehicle(false, Guid.Empty) { Name = "truck 2", Type = MineVehicle.VehicleTypeEnum.Truck });
            mine.CollectStatisticsAt(4 * 3600);
            mine.Run(1.0 / 3);
            mine.WaitForEnd();

            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            // Loads each truck carried in the shift's second half (about 30 each; it stopped after one load each).
            foreach (TruckVehicle truck in mine.Sim.Vehicles.OfType<TruckVehicleProcess>().Select(t => (TruckVehicle)t.TheVehicle))
                Assert.True(truck.StatisticsRunTurns[1][(int)RockTypeEnum.Ore] >= 10, truck.Name + ": " + truck.StatisticsRunTurns[1][(int)RockTypeEnum.Ore]);
        }

        /// <summary>
        /// An unlimited stope's ore hauled to a conveyor of 10 t that empties 3.6 t an hour onto its end, which passes it on to
        /// the crusher: in the 8 h shift the crusher gets no more than 3.6 t an hour (it got near five times that: chunks cut for
        /// 300 s went out each 60 s, the general settings' period).
        /// </summary>
        [Fact]
        public void ConveyorPassesTheOreOnAtItsEmptySpeed()
        {
            SmallMine mine = new SmallMine(1.0 / 3);
            ConveyorLocationData end = new ConveyorLocationData { Name = "conveyor end" };
            ConveyorLocationData start = new ConveyorLocationData { Name = "conveyor start", EndLocationID = end.ID, LocationMode = ConveyorLocationData.ModeEnum.CONVEYORSTARTLOCATION,
                UnlimitedCapacity = false, MaximumCapacityKilo = 10000, EmptySpeedInKilosPerHour = 3600 };
            ProductionLocationData stopeData = new ProductionLocationData { Name = "stope", RockToProduceGUID = ModelDataHolder.DefinedRockProperties[0].GUID, UnlimitedProduction = true };
            stopeData.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID = start.ID;
            RecipientLocationData crusherData = SetUp(mine, new LocationData[] { stopeData, start, end }, new[] { new Vertex(1000, 0, 0), new Vertex(500, 500, 0), new Vertex(500, -500, 0) },
                mine.Loader.TheVehicle, mine.Truck.TheVehicle);
            end.SetTransferToLocationID(null, crusherData.ID);
            mine.Run(1.0 / 3);
            mine.WaitForEnd();

            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            Assert.InRange(((RecipientLocation)mine.Sim.Layout.FindLocation(crusherData.ID)).StatisticTotalRecievedKilos[(int)RockTypeEnum.Ore], 20000, 8 * 3600);
        }

        /// <summary>
        /// A crusher, a junction 500 m from it and the stopes and other places (each at its point, reached from the
        /// junction; a stope hauled from by loader to truck to the crusher unless sent elsewhere), the vehicles on the
        /// small mine's shift, held as the program holds them and set up through SetupSimulator.
        /// </summary>
        private static RecipientLocationData SetUp(SmallMine mine, LocationData[] stopes, Vertex[] stopeAt, params MineVehicle[] vehicles)
        {
            ModelDataHolder model = new ModelDataHolder();
            RecipientLocationData crusherData = new RecipientLocationData { Name = "crusher", AllowAmountMode = RecipientLocationData.AllowEnum.Consumer, AllowedRockTypeToRecieve = new[] { true, true, false } };
            LocationData[] at = new LocationData[] { crusherData, new LocationData { Name = "junction", Type = BaseLocation.LocationTypeEnum.HP } }.Concat(stopes).ToArray();
            Vertex[] vertices = new[] { new Vertex(0, 0, 0), new Vertex(500, 0, 0) }.Concat(stopeAt).ToArray();
            foreach (ProductionLocationData stopeData in stopes.OfType<ProductionLocationData>())
            {
                stopeData.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportMethod = TransportMethodEnum.Loader2Truck;
                if (stopeData.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID == Guid.Empty)
                    stopeData.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID = crusherData.ID;
            }
            for (int i = 0; i < at.Length; i++)
            {
                at[i].GetSpace().SetPosition(vertices[i]);
                model.Layout.AddObject(at[i]);
            }
            for (int i = 1; i < at.Length; i++)
            {
                Vertex from = vertices[i == 1 ? 0 : 1];
                SectionData drift = new SectionData();
                drift.SetGraph(new Graph[] { from, new Edge(from, vertices[i]), vertices[i] });
                model.Layout.AddSection(drift);
            }
            foreach (MineVehicle v in vehicles)
            {
                v.IdleLocationID = crusherData.ID;
                v.ShiftScheduleGUID = mine.Loader.ShiftSchedule.GUID;
                model.Vehicles.Add(v);
            }
            model.Settings = mine.Sim.Settings;
            model.SetupSimulator(mine.Sim, false);
            return crusherData;
        }
    }
}
