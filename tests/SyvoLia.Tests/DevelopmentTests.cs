using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;
using Xunit;

namespace SyvoLia.Tests
{
    public class DevelopmentTests
    {
        /// <summary>
        /// The face: a 40 m drift to be developed from a junction with the cycle Drilling,
        /// LoadingBlast, Blasting, Bolting, a drill rig (drilling only, 4 m rounds in 2 h), a charger (1 h a
        /// round), a blaster's vehicle (an Other vehicle, 10 min a round: the cycle asks a vehicle for each
        /// activity) and a bolter (15 min a metre), their times set as the vehicle screen sets them, held as
        /// the program holds it and handed to the simulator through SetupSimulator; run until the drift is
        /// done under each work mode the general settings offer (0 to 4).
        /// </summary>
        [Theory]
        [InlineData(WorkModeEnum.HighPrio)]
        [InlineData(WorkModeEnum.Closest)]
        [InlineData(WorkModeEnum.UserPrio)]
        [InlineData(WorkModeEnum.Longest)]
        [InlineData(WorkModeEnum.HighPrio2)]
        public void FaceAdvancesByRoundsThroughItsCycleToTheDriftsEndUnderEachWorkMode(WorkModeEnum mode)
        {
            SmallMine mine = new SmallMine(20);
            ModelDataHolder model = DevelopmentModel(mine);
            model.Settings.WorkModeInfo.WorkMode = (int)mode;
            DevelopmentSectionData dev = Run(mine, model, 20);
            MineVehicle drill = model.Vehicles[0], charger = model.Vehicles[1], bolter = model.Vehicles[2];

            Assert.True(dev.SectionDone);
            // Ten rounds of 4 m, each through the whole cycle, each activity by its own vehicle in its own time.
            Assert.Equal(10, dev.TotalActivityCyclesDone);
            Assert.Equal(40, dev.ProductionLengthDone, 3);
            Assert.Equal(40, drill.StatisticsMetersDeveloped, 3);
            Assert.Equal(10, drill.StatisticsNumberOfRounds);
            Assert.Equal(10 * 120 * 60, drill.StatisticTotalWorkTimeAtFaces, 3);
            Assert.Equal(10 * 60 * 60, charger.StatisticTotalWorkTimeAtFaces, 3);
            Assert.Equal(40 * 15 * 60, bolter.StatisticTotalWorkTimeAtFaces, 3);
        }

        /// <summary>
        /// A drill rig drilling a 4 m drift in one round of 3 h, on a shift from 06:00 to 14:00 with a meal break from 07:00
        /// to 08:00, run to 09:30, once with "Can work autonomous" unticked and once ticked as the fleet vehicle's Advanced
        /// page sets it (AutomationSettings.Enable, no automation shift): unticked, the rig stops drilling through the break
        /// and the round is not done by 09:30; ticked, it drills on through the break, which its statistics show as the
        /// sub-state OnBreakAutomation for the break's hour, and the round is done. The same with an automation shift from
        /// 05:00 to 12:00 chosen on the page, which is on when the run starts.
        /// </summary>
        [Fact]
        public void DrillRigTickedToWorkAutonomousDrillsOnThroughTheShiftBreak()
        {
            foreach (bool automationShift in new[] { false, true })
            foreach (bool ticked in new[] { false, true })
            {
                SmallMine mine = new SmallMine(3.5 / 24);
                ModelDataHolder model = new ModelDataHolder();
                ModelDataHolder.DefinedFaceProfiles.Clear();
                FaceProfile face = new FaceProfile(Guid.Empty);
                ModelDataHolder.DefinedFaceProfiles.Add(face);
                LocationData junction = Drift(model, face, null, 4, ActivityTypeEnum.Drilling);
                DrillrigVehicle drill = new DrillrigVehicle(false, Guid.Empty) { Name = "drill", Type = MineVehicle.VehicleTypeEnum.Drillrig, IdleLocationID = junction.ID };
                SetMinutes(drill, ActivityTypeEnum.Drilling, face, 180);
                drill.AdvanceLength.ValueList[0] = 4;
                drill.AllowedActivities = new List<ActivityTypeEnum> { ActivityTypeEnum.Drilling };
                drill.AutomationSettings.Enable = ticked;
                if (automationShift)
                {
                    Shift automation = new Shift(ShiftTypeEnum.Adjusted, Guid.Empty);
                    for (int day = 0; day < 7; day++)
                    {
                        automation.SetTime(day, 0, new ShiftTimeInfo(5 * 3600, ShiftTimeTypeEnum.Start));
                        automation.SetTime(day, 1, new ShiftTimeInfo(12 * 3600, ShiftTimeTypeEnum.ShiftEnd));
                    }
                    ModelDataHolder.DefinedShiftSchedules.Add(automation);
                    drill.AutomationSettings.ShiftID = automation.GUID;
                }
                Shift shift = new Shift(ShiftTypeEnum.Adjusted, Guid.Empty);
                for (int day = 0; day < 7; day++)
                {
                    shift.SetTime(day, 0, new ShiftTimeInfo(6 * 3600, ShiftTimeTypeEnum.Start));
                    shift.SetTime(day, 1, new ShiftTimeInfo(7 * 3600, ShiftTimeTypeEnum.MealBreak));
                    shift.SetTime(day, 2, new ShiftTimeInfo(8 * 3600, ShiftTimeTypeEnum.Start));
                    shift.SetTime(day, 3, new ShiftTimeInfo(14 * 3600, ShiftTimeTypeEnum.ShiftEnd));
                }
                ModelDataHolder.DefinedShiftSchedules.Add(shift);
                drill.ShiftScheduleGUID = shift.GUID;
                model.Vehicles.Add(drill);
                model.Settings = mine.Sim.Settings;
                model.SetupSimulator(mine.Sim, false);
                DevelopmentSectionData dev = Assert.IsType<DevelopmentSectionData>(mine.Sim.Layout.FindSections(MineSection.SectionTypeEnum.Development).Single());
                mine.Run(3.5 / 24);
                mine.WaitForEnd();

                Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
                Assert.Equal(ticked ? 1 : 0, dev.TotalActivityCyclesDone);
                Assert.Equal(ticked ? 3600 : 0, drill.StatisticsSubTimePerTimeTypePerPeriod.Sum(p => p.Times[(int)VehicleSubStateEnum.OnBreakAutomation]), 3);
            }
        }

        /// <summary>
        /// The drift's start date ticked on its Development page, three days after the run's start: its face starts then
        /// and is done in ten rounds of 4 m within the ten days (the run stopped at its start).
        /// </summary>
        [Fact]
        public void DriftsFaceStartsAtItsStartDate()
        {
            SmallMine mine = new SmallMine(10);
            ModelDataHolder model = DevelopmentModel(mine);
            model.Layout.Sections[0].UseStartdate = true;
            model.Layout.Sections[0].StartDate = mine.StartDate.AddDays(3);
            DevelopmentSectionData dev = Run(mine, model, 10);
            Assert.Equal(3 * 86400, dev.StartedTime);
            Assert.Equal(10, dev.TotalActivityCyclesDone);
            Assert.Equal(40, dev.ProductionLengthDone, 3);
        }

        /// <summary>
        /// An advanced bolter's round of 4 bolts on 1.5 m: three holes started, the first one bolted; the next hole
        /// handed out is a new one, not the third still in progress.
        /// </summary>
        [Fact]
        public void AdvancedBoltRoundHandsOutNoHoleStillInProgress()
        {
            AdvancedBoltActivity bolt = new AdvancedBoltActivity();
            bolt.TotalLength = 1.5;
            int phase;
            for (int i = 0; i < 3; i++)
                bolt.ReserveHole(bolt.GetNextHoleNumber(out phase), 0);
            bolt.HoleDone(0);
            Assert.Equal(3, bolt.GetNextHoleNumber(out phase));
        }

        /// <summary>
        /// Looking ahead from the middle of a fresh cycle finds the activity that is always done by chance.
        /// </summary>
        [Fact]
        public void LookAheadFromTheMiddleFindsTheActivityDoneByChance()
        {
            ActivityCycleStatus.ResetChanceStream(11, 13);
            ActivityCycle cycle = new ActivityCycle(Guid.Empty);
            cycle.AddActivity(new Activity(ActivityTypeEnum.Drilling, Guid.Empty));
            cycle.AddActivity(new Activity(ActivityTypeEnum.LoadingBlast, Guid.Empty));
            cycle.AddActivity(new Activity(ActivityTypeEnum.Shotcreting, Guid.Empty) { IntervalType = Activity.IntervalTypeEnum.Probability, Chans2PerformActivity = 100 });
            ActivityCycleStatus status = new ActivityCycleStatus(cycle, 0);
            bool wrapped;
            Assert.Same(status[2], status.NextActivityFromIndex(1, 0, out wrapped));
        }

        /// <summary>
        /// The drift done, a plugin asking for its current activity gets none.
        /// </summary>
        [Fact]
        public void DoneDriftGivesThePluginNoCurrentActivity()
        {
            SmallMine mine = new SmallMine(20);
            ModelDataHolder model = DevelopmentModel(mine);
            DevelopmentSectionData dev = Run(mine, model, 20);
            Assert.True(dev.SectionDone);
            Assert.Null(dev.GetCurrentActivityInfo());
        }

        /// <summary>
        /// A max drill length of 2 m on the drift's Development page: the 4 m drill rig drills 2 m rounds, twenty of them.
        /// </summary>
        [Fact]
        public void MaxDrillLengthOfTheDriftLimitsEachRound()
        {
            SmallMine mine = new SmallMine(10);
            ModelDataHolder model = DevelopmentModel(mine);
            model.Layout.Sections[0].MaxDrillLength = 2;
            DevelopmentSectionData dev = Run(mine, model, 10);
            Assert.Equal(20, dev.TotalActivityCyclesDone);
            Assert.Equal(40, dev.ProductionLengthDone, 3);
        }

        /// <summary>
        /// A blast time of 12:00 on the general settings' blast times page, which stores it in seconds after midnight: each
        /// round is blasted at noon, so a run of two days from 06:00 does two rounds.
        /// </summary>
        [Fact]
        public void FaceIsBlastedAtTheBlastTimeOfTheDay()
        {
            SmallMine mine = new SmallMine(2);
            ModelDataHolder model = DevelopmentModel(mine);
            GeneralSettings.BlastTimes.SetBlastTimes(new[] { new BlastInfo("12:00", null) });
            try
            {
                DevelopmentSectionData dev = Run(mine, model, 2);
                Assert.Equal(2, dev.TotalActivityCyclesDone);
            }
            finally
            {
                GeneralSettings.BlastTimes.SetBlastTimes(null);
            }
        }

        /// <summary>
        /// A start delay of 72 h (constant, in seconds) on the drift's Development page: drilling starts 72 h into the run.
        /// </summary>
        [Fact]
        public void StartDelayOfTheDriftHoldsItsFace()
        {
            SmallMine mine = new SmallMine(10);
            ModelDataHolder model = DevelopmentModel(mine);
            DistributionInfo delay = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
            delay.ValueList[0] = 72 * 3600;
            model.Layout.Sections[0].StartDelay = new DistributionInfoList(false);
            model.Layout.Sections[0].StartDelay.AddToList(delay);
            DevelopmentSectionData dev = Run(mine, model, 10);
            Assert.Equal(72 * 3600, dev.StartedTime);
            Assert.Equal(10, dev.TotalActivityCyclesDone);
        }

        /// <summary>
        /// The drift in Mine Area 2 on its Development page and an area availability of area 2 (constant: in service for
        /// the run's first hour, then out for 30 days): the face stops in its first round, whose drilling under way is
        /// finished; the charger never comes.
        /// </summary>
        [Fact]
        public void FaceStopsWhileItsAreaIsOut()
        {
            SmallMine mine = new SmallMine(10);
            ModelDataHolder model = DevelopmentModel(mine);
            model.Layout.Sections[0].Area = 2;
            AreaAvailabilityInfo area = new AreaAvailabilityInfo { Areas = new List<int> { 2 } };
            DistributionInfo mtbf = new DistributionInfo(DistributionInfo.DistributionEnum.Constant), mttr = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
            mtbf.ValueList[0] = 3600;
            mttr.ValueList[0] = 30 * 86400;
            area.Mtbf.AddToList(mtbf);
            area.Mttr.AddToList(mttr);
            model.AreaAvailabilities.Add(area);
            DevelopmentSectionData dev = Run(mine, model, 10);
            Assert.Equal(2, dev.Area);
            Assert.Equal(0, dev.TotalActivityCyclesDone);
            Assert.Equal(0, model.Vehicles[1].StatisticTotalWorkTimeAtFaces, 3);
        }

        /// <summary>
        /// 8 m done at start typed in the drift's segment row of the planning list, and Randomize start activities (the
        /// ribbon) clicked until it draws an activity after drilling: the face starts at that activity and 8 m in, so the
        /// drift is done after that round and eight drilled ones.
        /// </summary>
        [Fact]
        public void FaceStartsAtItsLengthDoneAndItsRandomStartActivity()
        {
            SmallMine mine = new SmallMine(10);
            ModelDataHolder model = DevelopmentModel(mine);
            SectionData segment = model.Layout.Sections[0].GetSegmentList().Single();
            segment.MetersDoneAtStart = 8;
            do
                model.Layout.SetRandomStartActivity();
            while (segment.StartInfo.ActivityIndex == 0);
            DevelopmentSectionData dev = Run(mine, model, 10);
            Assert.Equal(9, dev.TotalActivityCyclesDone);
            Assert.Equal(8, model.Vehicles[0].StatisticsNumberOfRounds);
            Assert.Equal(40, dev.ProductionLengthDone, 3);
        }

        /// <summary>
        /// A new drill bit (500 m life, ground every 100 m) is in good condition for a 20 m hole: no change, no grinding.
        /// </summary>
        [Fact]
        public void NewDrillBitIsGoodForItsFirstHole()
        {
            MaterialDrillInfo bit = new MaterialDrillInfo(1, MaterialInfo.MaterialType.Drill) { LifeLengthDRM = 500, GrindingInterval = 100 };
            Assert.Equal(0, bit.CheckStatus(20));
        }

        /// <summary>
        /// Low-priority faces blocked at intersections (a feature a plugin sets) and two drifts from the junction, each
        /// with a crew of its own: with both faces under way the junction holds back neither, and both drifts are done.
        /// </summary>
        [Fact]
        public void TwoDriftsFromOneJunctionAreDoneWithLowPriorityFacesBlockedAtIntersections()
        {
            SmallMine mine = new SmallMine(10);
            mine.Sim.SimulationSettings.Features.BlockLowPriorityFacesAtIntersections = true;
            DevelopmentModel(mine, 2).SetupSimulator(mine.Sim, false);
            mine.Run(10);
            mine.WaitForEnd();
            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            Assert.Equal(new[] { 10, 10 }, mine.Sim.Layout.FindSections(MineSection.SectionTypeEnum.Development).Cast<DevelopmentSectionData>().Select(dev => dev.TotalActivityCyclesDone));
        }

        /// <summary>
        /// The development model of the first test: its drift is the layout's section, its vehicles the drill rig,
        /// charger, bolter and blaster in that order, on the small mine's shift; with more drifts, each from the same
        /// junction with a crew of its own.
        /// </summary>
        private static ModelDataHolder DevelopmentModel(SmallMine mine, int drifts = 1)
        {
            ModelDataHolder model = new ModelDataHolder();
            ModelDataHolder.DefinedFaceProfiles.Clear();
            FaceProfile face = new FaceProfile(Guid.Empty);
            ModelDataHolder.DefinedFaceProfiles.Add(face);
            LocationData junction = null;
            for (int crew = 0; crew < drifts; crew++)
            {
                junction = Drift(model, face, junction, 40, ActivityTypeEnum.Drilling, ActivityTypeEnum.LoadingBlast, ActivityTypeEnum.Blasting, ActivityTypeEnum.Bolting);
                DrillrigVehicle drill = new DrillrigVehicle(false, Guid.Empty) { Name = "drill", Type = MineVehicle.VehicleTypeEnum.Drillrig };
                SetMinutes(drill, ActivityTypeEnum.Drilling, face, 120);
                drill.AdvanceLength.ValueList[0] = 4;
                drill.AllowedActivities = new List<ActivityTypeEnum> { ActivityTypeEnum.Drilling };
                MineVehicle charger = new Load4BlastVehicle(false, Guid.Empty) { Name = "charger", Type = MineVehicle.VehicleTypeEnum.Loader4Blast };
                SetMinutes(charger, ActivityTypeEnum.LoadingBlast, face, 60);
                MineVehicle bolter = new BoltVehicle(false, Guid.Empty) { Name = "bolter", Type = MineVehicle.VehicleTypeEnum.BoltDriller };
                SetMinutes(bolter, ActivityTypeEnum.Bolting, face, 15);
                MineVehicle blaster = new OtherVehicle(false, Guid.Empty) { Name = "blaster", Type = MineVehicle.VehicleTypeEnum.Other };
                SetMinutes(blaster, ActivityTypeEnum.Blasting, face, 10);
                foreach (MineVehicle v in new[] { drill, charger, bolter, blaster })
                {
                    v.IdleLocationID = junction.ID;
                    v.ShiftScheduleGUID = mine.Loader.ShiftSchedule.GUID;
                    model.Vehicles.Add(v);
                }
            }
            model.Settings = mine.Sim.Settings;
            return model;
        }

        /// <summary>
        /// Hands the model to the simulator through SetupSimulator, runs it for the days to its end and gives back the
        /// drift's development section.
        /// </summary>
        private static DevelopmentSectionData Run(SmallMine mine, ModelDataHolder model, double days)
        {
            model.SetupSimulator(mine.Sim, false);
            DevelopmentSectionData dev = Assert.IsType<DevelopmentSectionData>(mine.Sim.Layout.FindSections(MineSection.SectionTypeEnum.Development).Single());
            mine.Run(days);
            mine.WaitForEnd();
            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            return dev;
        }

        /// <summary>
        /// The development model (drilling 2 h, charging 1 h, the vehicles at the junction) and the precheck
        /// configuration "Check60" (LoadingBlast 60 min ahead, as the Precheck configurations screen saves it) chosen for the
        /// drift, run until the drift is done: each round the charger is sent to the face an hour ahead and waits there the
        /// drilling's last hour, then charges; the drift is done in its ten rounds.
        /// </summary>
        [Fact]
        public void PrecheckSendsTheChargerToTheFaceAnHourAhead()
        {
            SmallMine mine = new SmallMine(10);
            ModelDataHolder model = DevelopmentModel(mine);
            ActivityPrecheckInfoList check = new ActivityPrecheckInfoList("Check60", Guid.Empty) { new ActivityPrecheckInfo(ActivityTypeEnum.LoadingBlast, Guid.Empty) { PrecheckAmount = 3600 } };
            ModelDataHolder.DefinedActivityPrecheckInfos.Add(check);
            model.Layout.Sections[0].ActivityPrecheckConfiguration = check.ID;
            DevelopmentSectionData dev = Run(mine, model, 10);
            Assert.Equal(10, dev.TotalActivityCyclesDone);
            Assert.Equal(40, dev.ProductionLengthDone, 3);
            Assert.Equal(10 * 3600, model.Vehicles[1].StatisticsTimePerTimeTypePerPeriod[0].Times[(int)ObjectStateEnum.WaitForLocationPrecheck], 0);
        }

        /// <summary>
        /// A drift of the length from a junction to its end, in the face profile, to be developed through a cycle of the
        /// activities, each needing a vehicle, laid into the model; gives back the junction. A new junction's drift runs
        /// east, a drift from the junction given north.
        /// </summary>
        private static LocationData Drift(ModelDataHolder model, FaceProfile face, LocationData junction, double length, params ActivityTypeEnum[] cycle)
        {
            LocationData end = new LocationData { Name = "end", Type = BaseLocation.LocationTypeEnum.HP };
            Vertex a = junction == null ? new Vertex(0, 0, 0) : junction.GetSpace().GetPosition(), b = junction == null ? new Vertex(length, 0, 0) : new Vertex(0, length, 0);
            if (junction == null)
            {
                junction = new LocationData { Name = "junction", Type = BaseLocation.LocationTypeEnum.HP };
                junction.GetSpace().SetPosition(a);
                model.Layout.AddObject(junction);
            }
            end.GetSpace().SetPosition(b);
            model.Layout.AddObject(end);
            SectionData drift = new SectionData { Name = "drift", DevelopmentSection = true, FaceProfileGuid = face.GUID };
            Edge edge = new Edge(a, b);
            // Its ends know it, as the editor leaves a drift.
            a.Connections.Add(edge);
            b.Connections.Add(edge);
            drift.SetGraph(new Graph[] { a, edge, b });
            drift.ActivityCycle = new ActivityCycle(Guid.Empty);
            foreach (ActivityTypeEnum type in cycle)
                drift.ActivityCycle.AddActivity(new Activity(type, Guid.Empty) { VehicleNeeded = true });
            model.Layout.AddSection(drift);
            return junction;
        }

        /// <summary>
        /// One constant time in seconds for the face profile, put where the vehicle screen's time grid
        /// puts it: into the first time list of the activity that the vehicle gives its time page.
        /// </summary>
        private static void SetMinutes(MineVehicle vehicle, ActivityTypeEnum type, FaceProfile face, double minutes)
        {
            DistributionInfo constant = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
            constant.ValueList[0] = minutes * 60;
            vehicle.GetActivityTimes(ActivityCategoryEnum.Development, type, Guid.Empty).ActivityTimes[0].AddToList(face.GUID, constant);
        }
    }
}
