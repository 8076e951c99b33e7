using System;
using System.Collections.Generic;
using System.Linq;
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
            mine.Loader.TheVehicle.ShiftScheduleGUID = mine.Truck.TheVehicle.ShiftScheduleGUID = mine.Loader.ShiftSchedule.GUID;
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

        /// <summary>
        /// A truck with nothing to do, run a day from midnight through SetupSimulator: in advanced shift mode on a schedule typed as
        /// the shift screen types it (06:00, meal break 10:00, 10:30, 14:00 marked shift end) it takes its meal break and is off
        /// shift 16 h; on a night shift typed as 06:00 marked shift end and 22:00, it works from midnight to 06:00, is off shift
        /// 16 h and works again from 22:00; in easy mode, on the fleet's 10 hours per shift, it works from midnight to 10:00 and
        /// is off shift 14 h.
        /// </summary>
        [Fact]
        public void TruckRunsOnTheShiftTheScreensGiveIt()
        {
            foreach (bool easy in new[] { false, true })
            foreach (bool night in new[] { false, true })
            {
                SmallMine mine = new SmallMine(1) { StartDate = new DateTime(2024, 1, 1) };
                ModelDataHolder model = new ModelDataHolder { Settings = mine.Sim.Settings };
                model.Settings.UseEasyShiftScheduling = easy;
                model.Vehicles.HoursPerShift = 10;
                Shift typed = new Shift(ShiftTypeEnum.Valid, Guid.Empty);
                for (int day = 0; day < 7; day++)
                    if (night)
                    {
                        typed.SetTime(day, 0, new ShiftTimeInfo(6 * 3600, ShiftTimeTypeEnum.ShiftEnd));
                        typed.SetTime(day, 1, new ShiftTimeInfo(22 * 3600, ShiftTimeTypeEnum.Time));
                    }
                    else
                        for (int i = 0; i < 4; i++)
                            typed.SetTime(day, i, new ShiftTimeInfo(new[] { 6, 10, 10.5, 14 }[i] * 3600, i == 3 ? ShiftTimeTypeEnum.ShiftEnd : i == 1 ? ShiftTimeTypeEnum.MealBreak : ShiftTimeTypeEnum.Time));
                ModelDataHolder.DefinedShiftSchedules.Add(typed);
                LocationData hp = new LocationData { Name = "hp", Type = BaseLocation.LocationTypeEnum.HP };
                hp.GetSpace().SetPosition(new Vertex(0, 0, 0));
                model.Layout.AddObject(hp);
                model.Vehicles.Add(new TruckVehicle(false, Guid.Empty) { Name = "truck", Type = MineVehicle.VehicleTypeEnum.Truck, IdleLocationID = hp.ID, ShiftScheduleGUID = typed.GUID });
                model.SetupSimulator(mine.Sim, false);
                mine.Run(1);
                mine.WaitForEnd();
                double[] times = mine.Sim.Vehicles[0].TheVehicle.StatisticsTimePerTimeTypePerPeriod[0].Times;
                Assert.Equal((easy ? 14 : 16) * 3600, times[(int)ObjectStateEnum.OffShift], 3);
                Assert.Equal(easy || night, times[(int)ObjectStateEnum.MealBreak] == 0);
            }
        }

        /// <summary>
        /// The small mine's route from the dump point through the junction to the loading point runs over its two drifts,
        /// not over a drift on from the loading point.
        /// </summary>
        [Fact]
        public void RouteRunsOverTheDriftsItPasses()
        {
            SmallMine mine = new SmallMine(1);
            List<MineSection> drifts = mine.Sim.Layout.FindSections(MineSection.SectionTypeEnum.Development);
            MineLocation beyond = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
            mine.Sim.Layout.AddLocation(beyond);
            MineSection onward = mine.Sim.Layout.CreateDevSection(new SectionData(mine.Sim.Settings), mine.LoadingPoint, beyond, DirectionEnum.OneWay, 500, Guid.Empty);
            Assert.NotNull(mine.Sim.Layout.FindWithCreateRouteBetween(mine.DumpPoint, mine.LoadingPoint, false).Route);
            Assert.Equal(new[] { true, true, false }, drifts.Concat(new[] { onward }).Select(mine.Sim.Layout.IsMemberOfAnyRoute));
        }

        /// <summary>
        /// With a section out, a path over a drift carrying from its end to its start is found from its end, not from its start.
        /// </summary>
        [Fact]
        public void PathRunsOverASectionCarryingFromItsEndToItsStart()
        {
            SmallMine mine = new SmallMine(1);
            MineSection drift = mine.Sim.Layout.FindSections(MineSection.SectionTypeEnum.Development)[1];
            drift.TransportDirection = DirectionEnum.BToA;
            mine.Sim.Layout.NumberOfNonAvailableSection = 1;
            Assert.True(mine.Sim.Layout.DoesPathExistBetweenLocations(drift.EndLoc, drift.StartLoc));
            Assert.False(mine.Sim.Layout.DoesPathExistBetweenLocations(drift.StartLoc, drift.EndLoc));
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
