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
            ModelDataHolder model = new ModelDataHolder();
            RecipientLocationData crusherData = new RecipientLocationData { Name = "crusher", AllowAmountMode = RecipientLocationData.AllowEnum.Consumer, AllowedRockTypeToRecieve = new[] { true, true, false } };
            ProductionLocationData stopeData = new ProductionLocationData { Name = "stope", RockToProduceGUID = ModelDataHolder.DefinedRockProperties[0].GUID, UnlimitedProduction = false, AmountPerTimeInKilos = 20000 };
            stopeData.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportMethod = TransportMethodEnum.Loader2Truck;
            stopeData.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID = crusherData.ID;
            LocationData[] at = { crusherData, new LocationData { Name = "junction", Type = BaseLocation.LocationTypeEnum.HP }, stopeData };
            Vertex[] vertices = { new Vertex(0, 0, 0), new Vertex(500, 0, 0), new Vertex(1000, 0, 0) };
            for (int i = 0; i < at.Length; i++)
            {
                at[i].GetSpace().SetPosition(vertices[i]);
                model.Layout.AddObject(at[i]);
            }
            for (int i = 0; i < 2; i++)
            {
                SectionData drift = new SectionData();
                drift.SetGraph(new Graph[] { vertices[i], new Edge(vertices[i], vertices[i + 1]), vertices[i + 1] });
                model.Layout.AddSection(drift);
            }
            foreach (MineVehicle v in new[] { mine.Loader.TheVehicle, mine.Truck.TheVehicle, new TruckVehicle(false, Guid.Empty) { Name = "truck 2", Type = MineVehicle.VehicleTypeEnum.Truck } })
            {
                v.IdleLocationID = crusherData.ID;
                v.ShiftSchedule = mine.Loader.ShiftSchedule;
                model.Vehicles.Add(v);
            }
            model.Settings = mine.Sim.Settings;

            model.SetupSimulator(mine.Sim, false);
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
    }
}
