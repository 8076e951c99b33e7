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
        public MineLocation DumpPoint, LoadingPoint;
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

            Sim.Layout = new MineLayout();
            DumpPoint = new MineLocation(BaseLocation.LocationTypeEnum.Recipient, new RecipientLocationData(), false);
            MineLocation hp = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
            LoadingPoint = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
            Sim.Layout.AddLocation(DumpPoint);
            Sim.Layout.AddLocation(hp);
            Sim.Layout.AddLocation(LoadingPoint);
            AddSection(DumpPoint, hp, 100, face);
            AddSection(hp, LoadingPoint, 100, face);

            Loader = new LoaderVehicleProcess(false, new LoaderVehicle(false, Guid.Empty) { Name = "loader" });
            Truck = new TruckVehicleProcess(false, new TruckVehicle(false, Guid.Empty) { Name = "truck" });
            Sim.Vehicles = new VehicleListProcess();
            Sim.Vehicles.Add(Loader);
            Sim.Vehicles.Add(Truck);
            Shift shift = new Shift(ShiftTypeEnum.Adjusted, Guid.Empty);
            for (int day = 0; day < 7; day++)
            {
                shift.SetTime(day, 0, new ShiftTimeInfo(6, ShiftTimeTypeEnum.OnShift));
                shift.SetTime(day, 1, new ShiftTimeInfo(14, ShiftTimeTypeEnum.OnBreak));
            }
            foreach (MineVehicleProcess vp in Sim.Vehicles)
                vp.AssignShiftSchedule(shift);
        }

        private void AddSection(BaseLocation from, BaseLocation to, double length, Guid face)
        {
            ActivityCycle cycle = new ActivityCycle(Guid.Empty);
            Activity act = new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);
            act.LTInfo[0, 0].TransportMethod = TransportMethodEnum.Simple;
            act.LTInfo[0, 0].TransportDestinationID = DumpPoint.ID;
            cycle.AddActivity(act);
            DevelopmentSectionData sect = Sim.Layout.CreateDevSection(new SectionData(Sim.Settings), from, to, DirectionEnum.Right, length, Guid.Empty);
            sect.Cycle = cycle;
            sect.FaceID = face;
            sect.SectionDone = false;
        }

        public void Run(double days)
        {
            Assert.True(Sim.Start(StartDate, StartDate.AddDays(days), (s, id, msg) => { Result = s; Done.Set(); }, true, Guid.NewGuid()));
        }

        public void WaitForEnd()
        {
            Assert.True(Done.WaitOne(TimeSpan.FromSeconds(20)), "the run did not end at " + Sim.CurrentSimulationTime + " in " + Sim.State + "; errors: " + string.Join("\n", Errors));
            Assert.Empty(Errors);
        }
    }

    public class SimulationRunTests
    {
        [Fact]
        public void RunsFromStartToItsEnd()
        {
            SmallMine mine = new SmallMine(2);
            mine.Run(2);
            mine.WaitForEnd();
            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            Assert.Equal(2 * 86400.0, mine.Sim.CurrentSimulationTime);
        }
    }
}
