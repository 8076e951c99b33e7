/*
 * End-to-end tests run a small mine model through full runs of the shared Simulator singleton. The
 * SmallMine constructor resets the simulator and fills it with a layout, a loader, a truck and a
 * shift. A test may then arm timed actions with At or CollectStatisticsAt, calls Run, and blocks
 * in WaitForEnd until the finish callback passed to Start sets Done. Every SmallMine uses the same
 * singleton, the same static error callback and the same static model lists, so the assembly
 * attribute turns test parallelization off. Errors raised in process threads collect in Errors,
 * and WaitForEnd counts a run as passing only when that list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SimCore;
using SyvoLia.Baseclasses;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyvoLia.Tests
{
    /// <summary>
    /// A small mine filled into the Simulator as the program does: a dump point and a loading
    /// point joined by two sections, a loader and a truck on one shift schedule (06:00 to 14:00;
    /// runs start at 06:00).
    /// </summary>
    public class SmallMine
    {
        public readonly Simulator Sim = Simulator.Instance;
        /// <summary>
        /// Filled from CThread.ErrorCallback, under a lock because process threads add to it. The
        /// failure tests expect exactly one entry.
        /// </summary>
        public readonly List<string> Errors = new List<string>();
        /// <summary>
        /// Set by the finish callback that Run hands to Start. WaitForEnd waits on it, and the
        /// failure tests wait on it directly.
        /// </summary>
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        /// <summary>
        /// Stays Error until the finish callback writes the run's real outcome.
        /// </summary>
        public SimulationFinishStateEnum Result = SimulationFinishStateEnum.Error;
        public string Message;
        public RecipientLocation DumpPoint;
        public ProductionLocation LoadingPoint;
        public LoaderVehicleProcess Loader;
        public TruckVehicleProcess Truck;
        /// <summary>
        /// Monday 1 January 2024 at 06:00, the same second as the shift start below, so each run
        /// begins inside the shift.
        /// </summary>
        public DateTime StartDate = new DateTime(2024, 1, 1, 6, 0, 0);
        /// <summary>
        /// Both values stay -1 until the CollectStatisticsAt action runs.
        /// </summary>
        public double CollectedAt = -1;
        public long ReceivedAtCollect = -1;

        public SmallMine(double days)
        {
            // The callback is static, so each new SmallMine replaces it, and later errors go to
            // the newest mine's list.
            CThread.ErrorCallback = ex => { lock (Errors) Errors.Add(ex.ToString()); };
            Simulator.Initialize();
            Sim.Reset(11, 13);
            Sim.Settings = new GeneralSettings();
            Sim.SimulationSettings = new SimulationSettings();
            Sim.FaceProfiles = new FaceProfileList();
            Sim.FaceProfiles.Add(new FaceProfile(Guid.Empty));
            Guid face = Sim.FaceProfiles[0].GUID;

            RockProfile ore = new RockProfile(1);
            // The defined rock list is static and outlives each SmallMine; clearing it first keeps
            // ore the only defined rock in every construction.
            ModelDataHolder.DefinedRockProperties.Clear();
            ModelDataHolder.DefinedRockProperties.Add(ore);

            Sim.Layout = new MineLayout();
            // The dump point accepts the first two slots of the allowed rock type array and
            // refuses the third. Received reads its ore slot.
            DumpPoint = new RecipientLocation(new RecipientLocationData { AllowAmountMode = RecipientLocationData.AllowEnum.Consumer });
            DumpPoint.AllowedRockTypeToRecieve = new[] { true, true, false };
            MineLocation hp = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
            LoadingPoint = new ProductionLocation(new ProductionLocationData { RockToProduceGUID = ore.GUID });
            LoadingPoint.LoadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);
            // The ore entry of the activity's first LTInfo slot. Loader2Truck with the dump point
            // as destination makes the loader fill the truck and the truck haul there. Several
            // tests point TransportDestinationID elsewhere.
            LoadingTransportInfo haul = LoadingPoint.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore];
            haul.TransportMethod = TransportMethodEnum.Loader2Truck;
            haul.TransportDestinationID = DumpPoint.ID;
            Sim.Layout.AddLocation(DumpPoint);
            Sim.Layout.AddLocation(hp);
            Sim.Layout.AddLocation(LoadingPoint);
            // Two one-way sections of 500 each run from the dump point to the HP location and from
            // there to the loading point. SectionDone marks each one as finished.
            Sim.Layout.CreateDevSection(new SectionData(Sim.Settings), DumpPoint, hp, DirectionEnum.OneWay, 500, Guid.Empty).SectionDone = true;
            Sim.Layout.CreateDevSection(new SectionData(Sim.Settings), hp, LoadingPoint, DirectionEnum.OneWay, 500, Guid.Empty).SectionDone = true;

            Loader = new LoaderVehicleProcess(false, new LoaderVehicle(false, Guid.Empty) { Name = "loader", Type = MineVehicle.VehicleTypeEnum.Loader });
            Truck = new TruckVehicleProcess(false, new TruckVehicle(false, Guid.Empty) { Name = "truck", Type = MineVehicle.VehicleTypeEnum.Truck });
            // Both vehicles idle at the dump point.
            Loader.TheVehicle.IdleLocationID = Truck.TheVehicle.IdleLocationID = DumpPoint.ID;
            Sim.Vehicles = new VehicleListProcess();
            Sim.Vehicles.Add(Loader);
            Sim.Vehicles.Add(Truck);
            Shift shift = new Shift(ShiftTypeEnum.Adjusted, Guid.Empty);
            // Each of the seven weekdays gets a start at 6 * 3600 = 21600 s and a shift end at 14
            // * 3600 = 50400 s. That is eight hours, so a run of 0.25 days (21600 s) lies wholly
            // inside one shift.
            for (int day = 0; day < 7; day++)
            {
                shift.SetTime(day, 0, new ShiftTimeInfo(6 * 3600, ShiftTimeTypeEnum.Start));
                shift.SetTime(day, 1, new ShiftTimeInfo(14 * 3600, ShiftTimeTypeEnum.ShiftEnd));
            }
            foreach (MineVehicleProcess vp in Sim.Vehicles)
                vp.AssignShiftSchedule(shift);
            // A model's vehicles name the shift as the shift and fleet screens set it: a defined schedule, in advanced shift mode.
            ModelDataHolder.DefinedShiftSchedules.Add(shift);
            Sim.Settings.UseEasyShiftScheduling = false;
        }

        /// <summary>
        /// Closes the vehicles' statistics period at the given simulated second, as a report period does.
        /// </summary>
        public void CollectStatisticsAt(double seconds)
        {
            // Time and Received are recorded before the vehicles' statistics close.
            // LoaderFillsTheTruckThatHaulsToTheDumpPoint compares the kilos received at that
            // moment with the truck turns counted in the closed period.
            At(seconds, () => { CollectedAt = Sim.CurrentSimulationTime; ReceivedAtCollect = Received; foreach (MineVehicleProcess vp in Sim.Vehicles) vp.CollectStatistics(); });
        }

        /// <summary>
        /// Does the action in the run at the given simulated second.
        /// </summary>
        public void At(double seconds, Action action)
        {
            // arm starts as null so the lambda can refer to itself when it unsubscribes.
            Simulator.SimulationStateChangedDelegate arm = null;
            arm = (s, id, msg) =>
            {
                // The time event is added at the first Running state change, after Start has set
                // the run up. Running is reported at time 0, so seconds counts from the run's
                // start.
                if (s != SimulationStateEnum.Running)
                    return;
                // Unsubscribing first keeps a later Running, such as the one after a pause
                // resumes, from scheduling the action a second time.
                Simulator.SimulationStateChangedEvent -= arm;
                Sim.AddTimeEvent(Guid.NewGuid(), 1, null, u => action(), seconds);
            };
            Simulator.SimulationStateChangedEvent += arm;
        }

        /// <summary>
        /// The vehicle's state times of the period CollectStatisticsAt closed (the run's end closes the next one).
        /// </summary>
        public double[] StateTimes(MineVehicleProcess vehicle)
        {
            // Precondition: CollectStatisticsAt was called exactly once. That gives two periods,
            // the one it closed and the one the run's end closes, and the first is returned.
            Assert.Equal(2, vehicle.TheVehicle.StatisticsTimePerTimeTypePerPeriod.Count);
            return vehicle.TheVehicle.StatisticsTimePerTimeTypePerPeriod[0].Times;
        }

        /// <summary>
        /// The ore column of the first row of the loading point's hauled kilos.
        /// </summary>
        public long Hauled { get { return LoadingPoint.StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore]; } }

        public long Received { get { return DumpPoint.StatisticTotalRecievedKilos[(int)RockTypeEnum.Ore]; } }

        public void Run(double days)
        {
            // Start returns true when the run is accepted. The callback stores the finish state
            // and message, then releases Done.
            Assert.True(Sim.Start(StartDate, StartDate.AddDays(days), (s, id, msg) => { Result = s; Message = msg; Done.Set(); }, true, Guid.NewGuid()));
        }

        public void WaitForEnd()
        {
            // Waits at most 20 s of wall time. On a hang, the message reports the simulated time,
            // the state, the ready queue, the current process and the scheduler flag, followed by
            // any collected errors.
            Assert.True(Done.WaitOne(TimeSpan.FromSeconds(20)), "the run did not end at " + Sim.CurrentSimulationTime + " in " + Sim.State + " queue " + CGlobal.ReadyQueue.Count + " current " + CProcess.Current + " running " + Scheduler.simulationRunning() + "; errors: " + string.Join("\n", Errors));
            Assert.Empty(Errors);
        }
    }

    public class SimulationRunTests
    {
        [Fact]
        public void RunsFromStartToItsEnd()
        {
            // Two days end at 2 * 86400 = 172800 s, the time expected with ReadyForRestart below.
            SmallMine mine = new SmallMine(2);
            List<string> states = new List<string>();
            // Records each state change together with the simulated time at which it is reported.
            Simulator.SimulationStateChangedDelegate seen = (s, id, msg) => states.Add(s + "@" + mine.Sim.CurrentSimulationTime);
            Simulator.SimulationStateChangedEvent += seen;
            mine.Run(2);
            mine.WaitForEnd();
            Simulator.SimulationStateChangedEvent -= seen;
            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            Assert.Equal(new[] { "Run@0", "Running@0", "ReadyForRestart@172800" }, states);
        }

        // A process site (a crusher) takes the loading point's ore and passes it on to the dump point.
        [Fact]
        public void ProcessSiteTakesTheHaulAndPassesItOn()
        {
            SmallMine mine = new SmallMine(0.25);
            // The crusher lists the dump point twice as its output location. Its input and output
            // easy amounts are 100 at [0, 0].
            ProcessLocationData data = new ProcessLocationData { Name = "crusher", OutputLocationIDs = new[] { mine.DumpPoint.ID, mine.DumpPoint.ID } };
            data.InputRock.RockEasyAmounts[0, 0] = 100;
            data.OutputRock.RockEasyAmounts[0, 0] = 100;
            ProcessLocation crusher = new ProcessLocation(data) { AllowedRockTypeToRecieve = new[] { true, true, false } };
            mine.Sim.Layout.AddLocation(crusher);
            mine.Sim.Layout.CreateDevSection(new SectionData(mine.Sim.Settings), mine.DumpPoint, crusher, DirectionEnum.OneWay, 100, Guid.Empty).SectionDone = true;
            // The loading point's ore now goes to the crusher instead of the dump point.
            mine.LoadingPoint.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID = crusher.ID;
            mine.Run(0.25);
            mine.WaitForEnd();
            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            long crushed = crusher.StatisticTotalRecievedKilos[(int)RockTypeEnum.Ore];
            // The crusher got some ore but no more than was hauled. The dump point got exactly
            // what the crusher got, so all of it was passed on by the run's end.
            Assert.InRange(crushed, 1, mine.Hauled);
            Assert.Equal(crushed, mine.Received);
        }

        // A loading bay that holds one truck load and moves its rock on to the dump point without vehicles takes the
        // loading point's haul load after load: each load fills it, and each move empties it for the next.
        [Fact]
        public void LoadingBayOfOneTruckLoadTakesLoadAfterLoad()
        {
            SmallMine mine = new SmallMine(0.25);
            // The bay's capacity is one truck load, and VehicleNeeded false lets it move rock on
            // without vehicles.
            LoadingBayLocationData data = new LoadingBayLocationData { Name = "bay", UnlimitedCapacity = false, MaximumCapacityKilo = mine.Truck.TrammingCapacity };
            data.LoadingAndTransportActivity.VehicleNeeded = false;
            data.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID = mine.DumpPoint.ID;
            LoadingBayLocation bay = new LoadingBayLocation(data) { AllowedRockTypeToRecieve = new[] { true, true, false } };
            mine.Sim.Layout.AddLocation(bay);
            mine.Sim.Layout.CreateDevSection(new SectionData(mine.Sim.Settings), mine.DumpPoint, bay, DirectionEnum.OneWay, 100, Guid.Empty).SectionDone = true;
            mine.LoadingPoint.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID = bay.ID;
            mine.Run(0.25);
            mine.WaitForEnd();
            // Twenty or more truck loads at the dump point in six hours can only arrive if the bay
            // was emptied again and again; a bay that filled once and stayed full would stop at
            // one load.
            Assert.True(mine.Received >= 20 * mine.Truck.TrammingCapacity, "received " + mine.Received);
        }

        [Fact]
        public void LoaderFillsTheTruckThatHaulsToTheDumpPoint()
        {
            SmallMine mine = new SmallMine(0.25);
            mine.CollectStatisticsAt(5 * 3600);
            mine.Run(0.25);
            mine.WaitForEnd();
            int bucket = mine.Loader.TrammingCapacity;
            // The loader hauls in whole buckets, so the hauled kilos are a multiple of its
            // capacity.
            Assert.Equal(0, mine.Hauled % bucket);
            // Ore hauled but not yet received can sit only in the loader or the truck, so the gap
            // is at most one bucket plus one truck load.
            Assert.InRange(mine.Hauled - mine.Received, 0, bucket + mine.Truck.TrammingCapacity);
            Assert.Equal(5 * 3600, mine.CollectedAt);
            int loads = ((TruckVehicle)mine.Truck.TheVehicle).StatisticsRunTurns[0][(int)RockTypeEnum.Ore];
            Assert.True(loads >= 20, "truck loads " + loads);
            // Each truck turn counted in period 0 delivered a full load: turns × truck capacity
            // equals the kilos received at the collect.
            Assert.Equal(loads * (long)mine.Truck.TrammingCapacity, mine.ReceivedAtCollect);
            double[] loader = mine.StateTimes(mine.Loader), truck = mine.StateTimes(mine.Truck);
            // Both vehicles' state times for the closed period add up to the 18000 s it covered.
            // The truck spends all of it in Work.
            Assert.Equal(5 * 3600, loader.Sum(), 3);
            Assert.Equal(5 * 3600, truck.Sum(), 3);
            Assert.Equal(5 * 3600, truck[(int)ObjectStateEnum.Work], 3);
        }

        [Fact]
        public void PausedRunKeepsItsTimeAndContinuesToItsEnd()
        {
            SmallMine mine = new SmallMine(0.25);
            ManualResetEvent paused = new ManualResetEvent(false);
            List<SimulationStateEnum> states = new List<SimulationStateEnum>();
            Simulator.SimulationStateChangedDelegate seen = (s, id, msg) =>
            {
                states.Add(s);
                // The second state seen is the first Running (after Run). Checking the count keeps
                // the Running that follows the resume from queuing another pause at 3600 s.
                if (s == SimulationStateEnum.Running && states.Count == 2)
                    mine.Sim.AddTimeEvent(Guid.NewGuid(), 2, null, u => mine.Sim.Pause(), 3600);
                if (s == SimulationStateEnum.Paused)
                    paused.Set();
            };
            Simulator.SimulationStateChangedEvent += seen;
            mine.Run(0.25);
            Assert.True(paused.WaitOne(TimeSpan.FromSeconds(20)));
            // Simulated time stays at 3600 s and the hauled kilos stay fixed over 300 ms of wall
            // time, and Done is not set: a paused run does not advance.
            Assert.Equal(3600, mine.Sim.CurrentSimulationTime);
            long hauled = mine.Hauled;
            Thread.Sleep(300);
            Assert.Equal(3600, mine.Sim.CurrentSimulationTime);
            Assert.Equal(hauled, mine.Hauled);
            Assert.False(mine.Done.WaitOne(0));
            // Start without arguments resumes the paused run at its current time.
            Assert.True(mine.Sim.Start());
            mine.WaitForEnd();
            Simulator.SimulationStateChangedEvent -= seen;
            Assert.Equal(SimulationFinishStateEnum.Ok, mine.Result);
            Assert.Equal("Run,Running,Paused,Running,ReadyForRestart", string.Join(",", states));
            Assert.True(mine.Hauled > hauled);
        }

        /// <summary>
        /// A weekly production plan of 700 kg a week, taken up by a run that starts at 06:00 (a plan from midnight, or
        /// a flexible plan whose weeks start then): 100 kg go out on each day, at the start and at each later midnight.
        /// </summary>
        [Theory]
        [InlineData(PeriodTypeEnum.Repeating)]
        [InlineData(PeriodTypeEnum.Flexible)]
        public void WeeklyProductionPlanFromSixSendsADaysAmountEachDay(PeriodTypeEnum periodType)
        {
            SmallMine mine = new SmallMine(8);
            mine.Sim.RockProfiles = new RockProfileList();
            // The plan starts at midnight of the start day and lasts 13 days, in two weekly
            // intervals of 700 kg each, so 700 / 7 = 100 kg a day.
            ProductionPlanData plan = new ProductionPlanData { Startdate = mine.StartDate.Date, Enddate = mine.StartDate.Date.AddDays(13), IntervalLength = ReportLengthEnum.OneWeek, PeriodType = periodType };
            plan.RockTypesInProductionPlan.Add(new RockTypeInfo(RockTypeEnum.Ore) { ProductionData = new List<long> { 700, 700 } });
            List<string> sent = new List<string>();
            ProductionPlanProcess process = new ProductionPlanProcess(plan);
            // The day is the whole days between the current simulated date and midnight of the
            // start day.
            process.Callback = (type, amount, rp, rock) => { if (type == ProductionPlanProcess.SignalType.NewAmount) sent.Add("day " + (mine.Sim.CurrentSimulationDate - mine.StartDate.Date).Days + ": " + amount); };
            Simulator.SimulationStateChangedDelegate arm = null;
            arm = (s, id, msg) =>
            {
                if (s != SimulationStateEnum.Running)
                    return;
                Simulator.SimulationStateChangedEvent -= arm;
                // The process is re-enabled and activated at the first Running, the same
                // self-unsubscribing pattern that At uses.
                process.UnTerminate();
                process.Activate();
            };
            Simulator.SimulationStateChangedEvent += arm;
            mine.Run(8);
            mine.WaitForEnd();
            // Nine sends, days 0 to 8: one at the 06:00 start and one at each midnight from day 1
            // to day 8. The run ends at 06:00 on day 8, after that day's midnight.
            Assert.Equal(Enumerable.Range(0, 9).Select(day => "day " + day + ": 100"), sent);
        }

        /// <summary>
        /// A shift from 06:00 to 14:00 with a meal break from 10:00 to 10:30: at 07:00 the early shift end is 6.5 working
        /// hours away, the early break 3 hours.
        /// </summary>
        [Fact]
        public void TimeUntilTheEarlyShiftEndCountsToTheShiftEndNotToTheBreak()
        {
            SmallMine mine = new SmallMine(0.25);
            Shift shift = new Shift(ShiftTypeEnum.Adjusted, Guid.Empty);
            // Four times each day: start at 6, meal break at 10, start again at 10.5 and shift end
            // at 14, each hour times 3600 s.
            for (int day = 0; day < 7; day++)
                for (int i = 0; i < 4; i++)
                    shift.SetTime(day, i, new ShiftTimeInfo(new[] { 6, 10, 10.5, 14 }[i] * 3600, new[] { ShiftTimeTypeEnum.Start, ShiftTimeTypeEnum.MealBreak, ShiftTimeTypeEnum.Start, ShiftTimeTypeEnum.ShiftEnd }[i]));
            // Only the truck gets this shift, replacing the one the constructor assigned.
            mine.Truck.AssignShiftSchedule(shift);
            double toEnd = -1, toBreak = -1;
            mine.At(3600, () => { toEnd = mine.Truck.TimeUntilNextEarlyShiftEnd; toBreak = mine.Truck.TimeUntilNextEarlyBreak; });
            mine.Run(0.25);
            mine.WaitForEnd();
            // At 07:00 the break at 10:00 is 3 h away. The shift end at 14:00 is 7 h away, less
            // the 0.5 h break, giving 6.5 working hours.
            Assert.Equal(3 * 3600, toBreak);
            Assert.Equal(6.5 * 3600, toEnd);
        }

        /// <summary>
        /// A calendar PM due on Mondays at 08:00 (the run starts Monday 06:00), halted on the first Tuesday and started
        /// again on the second Thursday: the Monday it missed is passed over and it falls due on the next Monday at 08:00.
        /// </summary>
        [Fact]
        public void CalendarPMStartedAgainAfterAHaltFallsDueOnItsDay()
        {
            SmallMine mine = new SmallMine(15);
            List<PreventiveMaintenanceBase> pms = new List<PreventiveMaintenanceBase> { new PreventiveMaintenanceBase { Type = PreventiveMaintenanceBase.PMTypeEnum.Calendar, StartTime = 8 } };
            List<double> due = new List<double>();
            PreventiveMaintenanceCalendar calendar = null;
            // The calendar is built at 07:00 Monday with that time as its start date. The PM's
            // StartTime 8 makes it fall due at 08:00, 2 × 3600 s after the 06:00 start.
            mine.At(3600, () => { calendar = new PreventiveMaintenanceCalendar(pms, (i, limit) => due.Add(mine.Sim.CurrentSimulationTime), mine.StartDate.AddHours(1)); calendar.Activate(); });
            // Halted at 86400 s, 06:00 Tuesday.
            mine.At(86400, () => calendar.Halt());
            // Restarted at day 10, Thursday 11 January at 06:00. Monday day 7 is already past, so
            // the next due time is day 14 at 08:00, 14 × 86400 + 7200 s. The 15-day run ends
            // before day 21.
            mine.At(10 * 86400, () => calendar.StartPM(pms));
            mine.Run(15);
            mine.WaitForEnd();
            Assert.Equal(new[] { 2 * 3600.0, 14 * 86400 + 2 * 3600.0 }, due);
        }

        [Fact]
        public void FailingProcessEndsTheRunWithError()
        {
            SmallMine mine = new SmallMine(0.25);
            Simulator.SimulationStateChangedDelegate arm = null;
            arm = (s, id, msg) =>
            {
                if (s != SimulationStateEnum.Running)
                    return;
                Simulator.SimulationStateChangedEvent -= arm;
                // A plain process started beside the mine: it holds for an hour of simulated time
                // and then throws.
                new FailingProcess().Activate();
            };
            Simulator.SimulationStateChangedEvent += arm;
            mine.Run(0.25);
            Assert.True(mine.Done.WaitOne(TimeSpan.FromSeconds(20)), "the run did not end");
            Assert.Equal(SimulationFinishStateEnum.Error, mine.Result);
            Assert.Contains("process failed", Assert.Single(mine.Errors));
            // The mine hauled before the failure and stopped around the hour. 3600 / 200 = 18 in
            // integer division, so the bound is 18 loader buckets.
            Assert.InRange(mine.Hauled, 1, 3600 / 200 * mine.Loader.TrammingCapacity);
        }

        private class FailingProcess : CProcess
        {
            public override void Body()
            {
                // Hold advances this process 3600 simulated seconds before the exception.
                Hold(3600);
                throw new InvalidOperationException("process failed");
            }
        }

        /// <summary>
        /// A run of three vehicles, the first a truck that throws an hour in, ends as Error with the truck's message and
        /// leaves the simulator ready for the next run, run after run (the teardown's thread timing varies).
        /// </summary>
        [Fact]
        public void FailingVehicleEndsTheRunWithItsError()
        {
            for (int run = 0; run < 20; run++)
            {
                SmallMine mine = new SmallMine(0.25);
                // The failing truck goes in first, ahead of the loader and the truck.
                mine.Sim.Vehicles.Insert(0, new FailingTruck(mine.DumpPoint.ID));
                mine.Run(0.25);
                Assert.True(mine.Done.WaitOne(TimeSpan.FromSeconds(20)), "the run did not end");
                Assert.Equal(SimulationFinishStateEnum.Error, mine.Result);
                // The run's message is the exception's message. After each run the state must be
                // ReadyForRestart, and the next iteration's SmallMine reuses that simulator.
                Assert.Equal("truck failed", mine.Message);
                Assert.Contains("truck failed", Assert.Single(mine.Errors));
                Assert.Equal(SimulationStateEnum.ReadyForRestart, mine.Sim.State);
            }
        }

        private class FailingTruck : TruckVehicleProcess
        {
            public FailingTruck(Guid idleAt)
                : base(false, new TruckVehicle(false, Guid.Empty) { Name = "failing", Type = MineVehicle.VehicleTypeEnum.Truck, IdleLocationID = idleAt })
            {
            }

            protected override bool Init()
            {
                // Init holds an hour and then throws, so the vehicle fails inside its own start-up
                // step.
                Hold(3600);
                throw new InvalidOperationException("truck failed");
            }
        }

        [Fact]
        public void LoaderBreakdownsTakeRepairTimeAndTonnes()
        {
            // A run without breakdowns gives the hauled kilos to compare against.
            SmallMine healthy = new SmallMine(0.25);
            healthy.Run(0.25);
            healthy.WaitForEnd();

            SmallMine mine = new SmallMine(0.25);
            Availability breakdowns = new Availability();
            breakdowns[0] = new AvailabilityData(-1, 1000, 500, 0);
            breakdowns.TestMode = true;
            breakdowns.UseEasyAvailability = false;
            breakdowns.Enabled = true;
            mine.Loader.TheVehicle.MechanicalAvailability = breakdowns;
            mine.Loader.MTBFEnabled = true;
            mine.CollectStatisticsAt(5 * 3600);
            mine.Run(0.25);
            mine.WaitForEnd();
            double[] loader = mine.StateTimes(mine.Loader);
            double broken = loader[(int)ObjectStateEnum.Broken], work = loader[(int)ObjectStateEnum.Work];
            // The loader spends all 18000 s of the closed period either working or broken.
            Assert.Equal(5 * 3600, broken + work, 3);
            // A repair of 500 s after each 1000 s of work: about a third of the time broken.
            Assert.InRange(broken / (broken + work), 0.25, 0.4);
            // Breakdowns cost tonnes: the hauled kilos fall below the healthy run's but stay above
            // zero.
            Assert.InRange(mine.Hauled, 1, healthy.Hauled - 1);
        }
    }
}
