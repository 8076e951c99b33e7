using System;
using System.Threading;
using SimCore;
using SyvoLia.Baseclasses;
using Xunit;

namespace SyvoLia.Tests
{
    /// <summary>
    /// A small model held as the program holds it (ModelDataHolder with LayoutData, LocationData,
    /// SectionData and vehicles) and handed to the simulator through SetupSimulator.
    /// </summary>
    public class ModelSetupTests
    {
        private static SectionData Drift(Vertex from, Vertex to)
        {
            SectionData sd = new SectionData();
            sd.SetGraph(new Graph[] { from, new Edge(from, to), to });
            return sd;
        }

        [Fact]
        public void ModelSetUpLikeTheProgramRunsAndTheTruckHauls()
        {
            SmallMine mine = new SmallMine(0.25);
            ModelDataHolder model = new ModelDataHolder();
            Vertex dumpAt = new Vertex(0, 0, 0), hpAt = new Vertex(500, 0, 0), loadAt = new Vertex(1000, 0, 0);
            RecipientLocationData dumpData = new RecipientLocationData { Name = "dump", Type = BaseLocation.LocationTypeEnum.Recipient, AllowAmountMode = RecipientLocationData.AllowEnum.Consumer, AllowedRockTypeToRecieve = new[] { true, true, false } };
            ProductionLocationData loadData = new ProductionLocationData { Name = "load", Type = BaseLocation.LocationTypeEnum.Production, RockToProduceGUID = ModelDataHolder.DefinedRockProperties[0].GUID };
            // The loading and transport property page edits the data's activity in place.
            loadData.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportMethod = TransportMethodEnum.Loader2Truck;
            loadData.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID = dumpData.ID;
            LocationData[] at = { dumpData, new LocationData { Name = "hp", Type = BaseLocation.LocationTypeEnum.HP }, loadData };
            Vertex[] vertices = { dumpAt, hpAt, loadAt };
            for (int i = 0; i < at.Length; i++)
            {
                at[i].GetSpace().SetPosition(vertices[i]);
                model.Layout.AddObject(at[i]);
            }
            model.Layout.AddSection(Drift(dumpAt, hpAt));
            model.Layout.AddSection(Drift(hpAt, loadAt));
            model.Vehicles.Add(mine.Loader.TheVehicle);
            model.Vehicles.Add(mine.Truck.TheVehicle);
            mine.Loader.TheVehicle.ShiftSchedule = mine.Truck.TheVehicle.ShiftSchedule = mine.Loader.ShiftSchedule;
            model.Settings = mine.Sim.Settings;

            model.SetupSimulator(mine.Sim, false);

            RecipientLocation dump = Assert.IsType<RecipientLocation>(Assert.Single(mine.Sim.Layout.FindLocations(BaseLocation.LocationTypeEnum.Recipient)));
            ProductionLocation load = Assert.IsType<ProductionLocation>(Assert.Single(mine.Sim.Layout.FindLocations(BaseLocation.LocationTypeEnum.Production)));
            Assert.IsType<LoaderVehicleProcess>(mine.Sim.Vehicles[0]);
            TruckVehicleProcess truck = Assert.IsType<TruckVehicleProcess>(mine.Sim.Vehicles[1]);
            Assert.Equal(dumpData.ID, load.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID);
            mine.Run(0.25);
            mine.WaitForEnd();
            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            Assert.True(dump.StatisticTotalRecievedKilos[(int)RockTypeEnum.Ore] >= 20 * truck.TrammingCapacity, "received " + dump.StatisticTotalRecievedKilos[(int)RockTypeEnum.Ore]);
        }

        [Fact]
        public void LoadersAndChargersGetTheirOwnProcesses()
        {
            Simulator.Initialize();
            ModelDataHolder model = new ModelDataHolder();
            // The types the vehicle screens give (GraphicLoaderVehicle, FleetForm).
            model.Vehicles.Add(new LoaderVehicle(false, Guid.Empty) { Name = "lhd", Type = MineVehicle.VehicleTypeEnum.Loader });
            model.Vehicles.Add(new Load4BlastVehicle(false, Guid.Empty) { Name = "charger", Type = MineVehicle.VehicleTypeEnum.Loader4Blast });
            model.SetupSimulator(Simulator.Instance, false);
            Assert.IsType<LoaderVehicleProcess>(Simulator.Instance.Vehicles[0]);
            Assert.IsType<Load4BlastVehicleProcess>(Simulator.Instance.Vehicles[1]);
        }
    }
}
