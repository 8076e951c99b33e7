using System;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;
using Xunit;

namespace SyvoLia.Tests
{
    public class DevelopmentTests
    {
        /// <summary>
        /// A 40 m drift to be developed from a junction, with a drilling cycle and a drill rig, held as the
        /// program holds it and handed to the simulator through SetupSimulator; one day under each work mode
        /// the general settings offer (0 to 4).
        /// </summary>
        [Theory]
        [InlineData(WorkModeEnum.HighPrio)]
        [InlineData(WorkModeEnum.Closest)]
        [InlineData(WorkModeEnum.UserPrio)]
        [InlineData(WorkModeEnum.Longest)]
        [InlineData(WorkModeEnum.HighPrio2)]
        public void DriftFaceAdvancesByRoundsUnderEachWorkMode(WorkModeEnum mode)
        {
            SmallMine mine = new SmallMine(1);
            ModelDataHolder model = new ModelDataHolder();
            ModelDataHolder.DefinedFaceProfiles.Clear();
            FaceProfile face = new FaceProfile(Guid.Empty);
            ModelDataHolder.DefinedFaceProfiles.Add(face);
            LocationData junction = new LocationData { Name = "junction", Type = BaseLocation.LocationTypeEnum.HP };
            LocationData end = new LocationData { Name = "end", Type = BaseLocation.LocationTypeEnum.HP };
            Vertex a = new Vertex(0, 0, 0), b = new Vertex(40, 0, 0);
            junction.GetSpace().SetPosition(a);
            end.GetSpace().SetPosition(b);
            model.Layout.AddObject(junction);
            model.Layout.AddObject(end);
            SectionData drift = new SectionData { Name = "drift", DevelopmentSection = true, FaceProfileGuid = face.GUID };
            drift.SetGraph(new Graph[] { a, new Edge(a, b), b });
            drift.ActivityCycle = new ActivityCycle(Guid.Empty);
            drift.ActivityCycle.AddActivity(new Activity(ActivityTypeEnum.Drilling, Guid.Empty));
            model.Layout.AddSection(drift);
            MineVehicle drill = new DrillrigVehicle(false, Guid.Empty) { Name = "drill", Type = MineVehicle.VehicleTypeEnum.Drillrig, IdleLocationID = junction.ID };
            drill.ShiftSchedule = mine.Loader.ShiftSchedule;
            model.Vehicles.Add(drill);
            model.Settings = mine.Sim.Settings;
            model.Settings.WorkModeInfo.WorkMode = (int)mode;

            model.SetupSimulator(mine.Sim, false);
            DevelopmentSectionData dev = Assert.IsType<DevelopmentSectionData>(mine.Sim.Layout.FindSections(MineSection.SectionTypeEnum.Development).Single());
            mine.Run(1);
            mine.WaitForEnd();

            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            Assert.True(dev.TotalActivityCyclesDone >= 2, "rounds " + dev.TotalActivityCyclesDone);
            // Each round's drilled length is added to the drift.
            Assert.InRange(dev.ProductionLengthDone, dev.TotalActivityCyclesDone, 40);
        }
    }
}
