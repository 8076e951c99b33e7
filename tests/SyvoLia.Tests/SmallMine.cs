using System;
using System.Collections.Generic;
using System.Threading;
using SimCore;
using SyvoLia.Baseclasses;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyvoLia.Tests
{
    /// <summary>
    /// A small mine filled into the Simulator as the program does: a dump point and a loading
    /// point joined by two sections, a loader and a truck on one shift schedule.
    /// </summary>
    public class SmallMine
    {
        public readonly Simulator Sim = Simulator.Instance;
        public readonly List<string> Errors = new List<string>();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public SimulationFinishStateEnum Result = SimulationFinishStateEnum.Error;
        public RecipientLocation DumpPoint;
        public ProductionLocation LoadingPoint;
        public LoaderVehicleProcess Loader;
        public TruckVehicleProcess Truck;
        public DateTime StartDate = new DateTime(2024, 1, 1);

        public SmallMine(double days)
        {
            CThread.ErrorCallback = ex => { lock (Errors) Errors.Add(ex.ToString()); };
            Simulator.Initialize();
            Sim.Reset(11, 13);
            Sim.Settings = new GeneralSettings();
            Sim.SimulationSettings = new SimulationSettings();
            Sim.FaceProfiles = new FaceProfileList();
            Sim.FaceProfiles.Add(new FaceProfile(Guid.Empty));
            Guid face = Sim.FaceProfiles[0].GUID;

            RockProfile ore = new RockProfile(1);
            ModelDataHolder.DefinedRockProperties.Clear();
            ModelDataHolder.DefinedRockProperties.Add(ore);

            Sim.Layout = new MineLayout();
            DumpPoint = new RecipientLocation(new RecipientLocationData { AllowAmountMode = RecipientLocationData.AllowEnum.Consumer });
            DumpPoint.AllowedRockTypeToRecieve = new[] { true, true, false };
            MineLocation hp = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
            LoadingPoint = new ProductionLocation(new ProductionLocationData { RockToProduceGUID = ore.GUID });
            LoadingPoint.LoadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTruck, Guid.Empty);
            LoadingTransportInfo haul = LoadingPoint.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore];
            haul.TransportMethod = TransportMethodEnum.Loader2Truck;
            haul.TransportDestinationID = DumpPoint.ID;
            Sim.Layout.AddLocation(DumpPoint);
            Sim.Layout.AddLocation(hp);
            Sim.Layout.AddLocation(LoadingPoint);
            Sim.Layout.CreateDevSection(new SectionData(Sim.Settings), DumpPoint, hp, DirectionEnum.OneWay, 500, Guid.Empty).SectionDone = true;
            Sim.Layout.CreateDevSection(new SectionData(Sim.Settings), hp, LoadingPoint, DirectionEnum.OneWay, 500, Guid.Empty).SectionDone = true;

            Loader = new LoaderVehicleProcess(false, new LoaderVehicle(false, Guid.Empty) { Name = "loader", Type = MineVehicle.VehicleTypeEnum.LoadHaulDump });
            Truck = new TruckVehicleProcess(false, new TruckVehicle(false, Guid.Empty) { Name = "truck", Type = MineVehicle.VehicleTypeEnum.Truck });
            Loader.TheVehicle.IdleLocationID = Truck.TheVehicle.IdleLocationID = DumpPoint.ID;
            Sim.Vehicles = new VehicleListProcess();
            Sim.Vehicles.Add(Loader);
            Sim.Vehicles.Add(Truck);
            Shift shift = new Shift(ShiftTypeEnum.Adjusted, Guid.Empty);
            for (int day = 0; day < 7; day++)
            {
                shift.SetTime(day, 0, new ShiftTimeInfo(6 * 3600, ShiftTimeTypeEnum.Start));
                shift.SetTime(day, 1, new ShiftTimeInfo(14 * 3600, ShiftTimeTypeEnum.ShiftEnd));
            }
            foreach (MineVehicleProcess vp in Sim.Vehicles)
                vp.AssignShiftSchedule(shift);
        }

        public void Run(double days)
        {
            Assert.True(Sim.Start(StartDate, StartDate.AddDays(days), (s, id, msg) => { Result = s; Done.Set(); }, true, Guid.NewGuid()));
        }

        public void WaitForEnd()
        {
            Assert.True(Done.WaitOne(TimeSpan.FromSeconds(20)), "the run did not end at " + Sim.CurrentSimulationTime + " in " + Sim.State + " queue " + CGlobal.ReadyQueue.Count + " current " + CProcess.Current + " running " + Scheduler.simulationRunning() + "; errors: " + string.Join("\n", Errors));
            Assert.Empty(Errors);
        }
    }

    public class SimulationRunTests
    {
        [Fact]
        public void RunsFromStartToItsEnd()
        {
            SmallMine mine = new SmallMine(2);
            List<string> states = new List<string>();
            Simulator.SimulationStateChangedDelegate seen = (s, id, msg) => states.Add(s + "@" + mine.Sim.CurrentSimulationTime);
            Simulator.SimulationStateChangedEvent += seen;
            mine.Run(2);
            mine.WaitForEnd();
            Simulator.SimulationStateChangedEvent -= seen;
            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            Assert.Equal(new[] { "Run@0", "Running@0", "ReadyForRestart@172800" }, states);
        }
    }
}
