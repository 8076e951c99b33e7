using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using MineSimulator.Export;
using MineSimulator.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    /// <summary>
    /// The main window with one model (a loading point, a junction and a dump joined by two drifts, a production plan
    /// location, a loader and two trucks with an hour cost and an investment each, the dump's detailed amount statistics
    /// and the vehicles' work times per location on), run as MainForm.StartSimulation runs it; at its end the window has
    /// loaded the results into its output screens.
    /// </summary>
    public class RunInMainWindow : IDisposable
    {
        internal readonly ScratchDatabase Db = new ScratchDatabase();
        internal readonly MainForm Window;
        internal readonly SimulationModelInfo Model;

        public RunInMainWindow() : this(true)
        {
        }

        /// <param name="useProduction">False as the Start button runs the model with animation on: the run leaves the plan location out.</param>
        internal RunInMainWindow(bool useProduction) : this(useProduction, HaulageWithCosts)
        {
        }

        /// <param name="model">Builds the model run, once the window stands.</param>
        internal RunInMainWindow(bool useProduction, Func<SimulationModelInfo> model)
        {
            Window = MainWindow.Create();
            Model = model();
            DateTime start = Model.ModelData.Settings.SimStartDate, end = Model.ModelData.Settings.SimEndDate;
            MainWindow.Call(Window, "AddSimulationModel", Model);
            // The general settings screen shows the dates by the day; the run's hours as typed there.
            Model.ModelData.Settings.SimStartDate = start;
            Model.ModelData.Settings.SimEndDate = end;
            ManualResetEvent done = new ManualResetEvent(false);
            SimulationModelManager.SimulationFinishedDelegate finished = (state, id, onClient, error) =>
            {
                MainWindow.Call(Window, "SimulationFinished", state, id, onClient, error);
                done.Set();
            };
            string msg;
            if (SimulationModelManager.StartSimulation(Model.ModelData, (total, step, text) => { }, finished,
                new SimulationStartInfo(useProduction, false, Guid.Empty, true), out msg) == Guid.Empty)
                throw new InvalidOperationException(msg);
            MainWindow.Call(Window, "CreateOutputForms", Model);
            MainWindowJobsTests.WaitFor(() => done.WaitOne(0));
            // The end came from the simulator's thread: the window loads the results on its own.
            for (int i = 0; i < 20; i++)
                Application.DoEvents();
        }

        /// <summary>
        /// The haulage model with a second truck, the costs, statistics and plan location said above.
        /// </summary>
        private static SimulationModelInfo HaulageWithCosts()
        {
            SimulationModelInfo modelInfo = SimulationTests.HaulingModel();
            ModelDataHolder model = modelInfo.ModelData;
            SimulationTests.AddTruck(model);
            AddCosts(model);
            // As set in the detailed amount statistics dialog (hourly, the whole run) and the dump's property box.
            model.LoadingTransportStatInfo = new LoadingTransportStatCollectorInfo { Enabled = true, RunAlways = true, TimeBetweenMeasure = 3600 };
            LTStatisticSettings dumpStatistics = model.Layout.Locations.Single(l => l.Name == "dump").LTSettings;
            dumpStatistics.Enable = dumpStatistics.ReceivedAmount = true;
            // As ticked in Model options > Statistics: the vehicles' work times per location.
            model.Vehicles.CollectLocationWorkStatistics = true;
            // A production plan location as the planning screen places it, with a plan of 40 t ore a day set in its box.
            DateTime day = model.Settings.SimStartDate.Date;
            ProductionPlanLocationData plan = new ProductionPlanLocationData { Name = "Prod.plan", ProdPlan = new ProductionPlanData { IntervalLength = ReportLengthEnum.OneDay, Startdate = day, Enddate = day } };
            plan.ProdPlan.RockTypesInProductionPlan = new List<RockTypeInfo> { new RockTypeInfo(RockTypeEnum.Ore) { ProductionData = new List<long> { 40000 } } };
            Vertex point = new Vertex(500, 100, 0);
            plan.GetSpace().SetPosition(point);
            model.Layout.AddGraph(new[] { point });
            model.Layout.AddObject(plan);
            // Cu in percent on the minerals screen, 2 % of the loading point's rock (its grades as the model holds them).
            MineralInfo copper = new MineralInfo(-1) { Name = "Cu", MeasurementType = MineralInfo.MeasurementTypeEnum.Percent };
            ModelDataHolder.DefinedMinerals.Add(copper);
            model.Layout.Locations.Single(l => l.Name == "load").MineralAmounts = new MineralAmountList { new MineralAmount(copper.GUID, 2) };
            return modelInfo;
        }

        /// <summary>
        /// Each vehicle's cost as typed on the vehicle cost screen: 100 an hour for fuel, 3 650 000 invested and written off in a year.
        /// </summary>
        internal static void AddCosts(ModelDataHolder model)
        {
            foreach (MineVehicle vehicle in model.Vehicles)
            {
                VehicleCost cost = new VehicleCost(-1) { InvestmentCost = 3650000 };
                cost.SetHourCost(VehicleCost.CostGroupEnum.DieselHours, VehicleCost.CostTypeEnum.Fuel, 100);
                vehicle.Costs.SetCost(null, cost);
            }
        }

        internal T Screen<T>() where T : SubScreenBase
        {
            return Model.SubScreensForSimulation.OfType<T>().Single();
        }

        public void Dispose()
        {
            // The window no longer hears the runs of the tests after it.
            Simulator.SimulationStateChangedEvent -= (Simulator.SimulationStateChangedDelegate)
                Delegate.CreateDelegate(typeof(Simulator.SimulationStateChangedDelegate), Window, "Simulator_SimulationStateChangedEvent");
            SimulationModelManager.SimulationReadyEvent -= (SimulationModelManager.SimulationReadyDelegate)
                Delegate.CreateDelegate(typeof(SimulationModelManager.SimulationReadyDelegate), Window, "SimulationReadyEvent");
            Window.Dispose();
            // Cu leaves the shared list of minerals, which the minerals setup screen test lists whole.
            ModelDataHolder.DefinedMinerals.RemoveAll(m => m.Name == "Cu");
            // The window's Load left an ambient transaction on this thread, in which the next test's database cannot be opened.
            Type.GetType("System.Transactions.Transaction, System.Transactions, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089")
                .GetProperty("Current").SetValue(null, null);
            Db.Dispose();
        }
    }

    public class OutputScreensTests : IClassFixture<RunInMainWindow>
    {
        private readonly RunInMainWindow run;

        public OutputScreensTests(RunInMainWindow run)
        {
            this.run = run;
        }

        internal static C1FlexGrid Grid(Control screen, string name)
        {
            return (C1FlexGrid)screen.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The numbers of a grid column under the column header whose caption holds the given text (row 0 names the location).
        /// </summary>
        private static double[] Column(C1FlexGrid grid, string location, string caption)
        {
            int col = Enumerable.Range(0, grid.Cols.Count).First(c => Convert.ToString(grid[0, c]) == location && Convert.ToString(grid[1, c]).Contains(caption));
            return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => Convert.ToDouble(grid[r, col] ?? 0)).ToArray();
        }

        // Each output screen CreateOutputForms makes stands in a tab of the main window, captioned with its name.
        [Fact]
        public void EachOutputScreenHasACaptionedTab()
        {
            List<SubScreenBase> screens = run.Model.SubScreensForSimulation.Where(s => s.SubScreenType == SubScreenBase.SubScreenTypeEnum.Out).ToList();
            Assert.Equal(18, screens.Count);
            foreach (SubScreenBase screen in screens)
            {
                C1.Win.C1Command.C1DockingTabPage tab = Assert.IsType<C1.Win.C1Command.C1DockingTabPage>(screen.Parent);
                Assert.False(string.IsNullOrEmpty(tab.Text), screen.GetType().Name);
            }
        }

        // Locations: the dump received what the loading point produced and the trucks carried.
        [Fact]
        public void LocationStatisticsShowTheTonnesReceivedAndProduced()
        {
            C1FlexGrid grid = Grid(run.Screen<OutputLocationStatisticsForm>(), "netFlexGridPeriodicStatistics");
            Assert.True(Column(grid, "dump", "Rec.ore").Last() > 0);
            Assert.True(Column(grid, "load", "Prod.ore").Last() >= Column(grid, "dump", "Rec.ore").Last());
        }

        // The loading point's 20 t an hour for the run's 6 hours, from the batch at its start to the last before its end.
        [Fact]
        public void ProductionPerLocationShowsTheLoadingPointsTonnes()
        {
            C1FlexGrid grid = Grid(run.Screen<OutputProductionLocationStatisticsForm>(), "netFlexGridPeriodicStatistics");
            Assert.Equal(120, Column(grid, "load", "Prod.ore").Last());
            Assert.Equal(120, Column(Grid(run.Screen<OutputLocationStatisticsForm>(), "netFlexGridPeriodicStatistics"), "load", "Prod.ore").Last());
        }

        // Production, planned against hauled: the hauled ore of the period and in the summary is what the dump received.
        [Fact]
        public void ProductionShowsTheHauledTonnes()
        {
            OutputProduction screen = run.Screen<OutputProduction>();
            double received = Column(Grid(run.Screen<OutputLocationStatisticsForm>(), "netFlexGridPeriodicStatistics"), "dump", "Rec.ore").Last();
            C1FlexGrid table = Grid(screen, "Productiontable");
            Assert.Equal(received, Convert.ToDouble(table[table.Rows.Count - 1, "OutputOre"]));
            Assert.Equal(received, Convert.ToDouble(screen.Controls.Find("labelOutputValue", true)[0].Text));
            Assert.Equal("Hauled (ton)", screen.Controls.Find("labelOutput", true)[0].Text);
        }

        // Production, planned against hauled: the run with a plan location ends, and its plan of 40 t ore a day counts a
        // quarter for the run's 6 hours.
        [Fact]
        public void ProductionShowsThePlannedTonnes()
        {
            Assert.Equal("10", Grid(run.Screen<OutputProduction>(), "Productiontable")[2, "PlannedOre"]);
        }

        // Vehicle costs: each vehicle's investment for the run's 6 hours of a year's write-off, and a cost of its work hours;
        // the Total row sums them.
        [Fact]
        public void VehicleCostsShowTheInvestmentOfTheRunsHours()
        {
            C1FlexGrid table = Grid(run.Screen<VehicleTotalCostForm>(), "tableTotalCost");
            string[] names = run.Model.ModelData.Vehicles.Cast<MineVehicle>().Select(v => v.Name).ToArray();
            for (int r = table.Rows.Fixed; r < table.Rows.Fixed + names.Length; r++)
            {
                Assert.Equal(names[r - table.Rows.Fixed], table[r, 0]);
                Assert.Equal(2500, Convert.ToDouble(table[r, "Investment"]));
                Assert.True(Convert.ToDouble(table[r, "Cost"]) > 0, "work-hour cost of " + names[r - table.Rows.Fixed]);
            }
            // The Total row adds up the vehicles' figures.
            int total = table.Rows.Fixed + names.Length;
            Assert.Equal("Total", table[total, 0]);
            Assert.Equal(names.Length * 2500, Convert.ToDouble(table[total, "Investment"]));
            Assert.Equal(Enumerable.Range(table.Rows.Fixed, names.Length).Sum(r => Convert.ToDouble(table[r, "Total"])), Convert.ToDouble(table[total, "Total"]));
        }

        // The periodic statistics and production statistics screens show the run's total cost (the vehicles' total, in
        // whole numbers; the vehicle cost screen's Total row adds up the vehicles' totals, not their rounded rows) and the
        // trucks' ton km.
        [Fact]
        public void PeriodicStatisticsShowTheTotalCosts()
        {
            C1FlexGrid vehicles = Grid(run.Screen<VehicleTotalCostForm>(), "tableTotalCost");
            double total = Convert.ToDouble(vehicles[vehicles.Rows.Count - 1, "Total"]);
            Assert.True(total > 0);
            Assert.Equal(run.Model.ModelData.Results.Vehicles.Cast<MineVehicle>().Sum(v => v.OutputCost.TotalCostWithWorkHour), total, 6);
            foreach (SubScreenBase screen in new SubScreenBase[] { run.Screen<OutputStatisticsForm>(), run.Screen<OutputProductionStatisticsForm>() })
            {
                C1FlexGrid grid = Grid(screen, "netFlexGridPeriodicStatistics");
                Assert.Equal(total.ToString("f0"), grid.GetDataDisplay(2, grid.Cols["Costs"].SafeIndex));
            }
            // The trucks' loads over their hauls.
            double tonKm = Convert.ToDouble(Grid(run.Screen<OutputStatisticsForm>(), "netFlexGridPeriodicStatistics")[2, "TonKm"]);
            Assert.True(tonKm > 0);
            Assert.Equal(tonKm, Convert.ToDouble(Grid(run.Screen<OutputProductionStatisticsForm>(), "netFlexGridPeriodicStatistics")[2, "TonKm"]));
        }

        // Output Minerals: the Cu of the ore hauled from the loading point, 2 % of it (no mineral was listed).
        [Fact]
        public void MineralsShowTheCopperOfTheHauledOre()
        {
            C1FlexGrid grid = Grid(run.Screen<OutputMineralStatisticsForm>(), "netFlexGridMineralsHauled");
            int copper = Enumerable.Range(0, grid.Cols.Count).Single(c => Convert.ToString(grid[0, c]) == "Cu amount (kg)");
            long hauled = run.Model.ModelData.Results.Layout.Locations.Single(l => l.Name == "load").StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore];
            Assert.True(hauled > 0);
            Assert.Equal(hauled * 0.02, Convert.ToDouble(grid[grid.Rows.Fixed, copper]), 6);
        }

        // The location sequence lists the loading point worked in the run, from the run's first day.
        [Fact]
        public void LocationSequenceListsTheLoadingPoint()
        {
            C1FlexGrid grid = Grid(run.Screen<OutputLocationSequenceForm>(), "netFlexGridSections");
            int row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => Convert.ToString(grid[r, 0]).StartsWith("load"));
            Assert.Equal(run.Model.ModelData.Settings.SimStartDate.ToShortDateString(), grid[row, "Start date"]);
        }

        // The vehicle group lists of the sequence tabs: each of the program's types once, by its name.
        [Fact]
        public void SequenceTabsListTheVehicleTypes()
        {
            string[] types = Enumerable.Range(0, 16).Select(t => MineVehicle.GetTypeName((MineVehicle.VehicleTypeEnum)t)).ToArray();
            foreach (Control screen in new Control[] { run.Screen<Output_forms.OutputSequenceForm>(), run.Screen<OutputLocationSequenceForm>() })
                Assert.Equal(types, ((ComboBox)screen.Controls.Find("comboBoxVehicleGroup", true)[0]).Items.Cast<object>().Select(Convert.ToString));
        }

        // Loading and transport: a column group for each vehicle of the run.
        [Fact]
        public void LoadingTransportListsTheRunsVehicles()
        {
            C1FlexGrid grid = Grid(run.Screen<OutputLoadingTransportStatisticsForm>(), "netFlexGridVehicleAmounts");
            IEnumerable<string> captions = Enumerable.Range(0, grid.Cols.Count).Select(c => Convert.ToString(grid[0, c]));
            Assert.Equal(run.Model.ModelData.Vehicles.Cast<MineVehicle>().Select(v => v.Name), captions.Skip(1).Distinct());
        }

        // Loading and transport, as chosen in the screen's list: the cost statistics list the loading point with the hours the
        // loader and the trucks worked there (no row before: the screen asked for the time under a name the run never filed,
        // and its chart had no series to show a row in), the detailed statistics list the dump (whose amounts they collected)
        // with what it received.
        [Fact]
        public void LoadingTransportViewsListTheirLocations()
        {
            OutputLoadingTransportStatisticsForm screen = run.Screen<OutputLoadingTransportStatisticsForm>();
            ComboBox choice = (ComboBox)screen.Controls.Find("comboBoxStatisticsType", true)[0];
            choice.SelectedIndex = choice.FindStringExact("Cost statistics");
            C1FlexGrid costs = Grid(screen, "netFlexGridLocationCosts");
            Assert.Equal(new object[] { "Ton/h", "load" }, new[] { costs[0, 2], costs[1, 0] });
            Assert.True(Convert.ToDouble(costs[1, 3]) > 0);
            choice.SelectedIndex = choice.FindStringExact("Detailed Loading & Transport statistics");
            C1FlexGrid detailed = (C1FlexGrid)((Control)MainWindow.Get(screen, "LoadingTransportDetailedStatistics")).Controls[0];
            double received = Column(Grid(run.Screen<OutputLocationStatisticsForm>(), "netFlexGridPeriodicStatistics"), "dump", "Rec.ore").Last();
            Assert.StartsWith("dump ore", (string)detailed[0, 1]);
            Assert.Equal(received, Convert.ToDouble(detailed[1, 1]), 1);
        }

        // The results carry each vehicle's state and sub-state times of the run's report period, its 6 hours in all;
        // the vehicle resources screen lists each vehicle with its share of them, some of it in work.
        [Fact]
        public void ResultsHoldTheVehiclesPeriodTimes()
        {
            foreach (MineVehicle vehicle in run.Model.ModelData.Results.Vehicles)
            {
                TimeStatisticsInfo times = Assert.Single(vehicle.StatisticsTimePerTimeTypePerPeriod);
                Assert.Equal(0, times.Period);
                Assert.Equal(6 * 3600, times.Times.Sum(), 3);
                Assert.Equal(0, Assert.Single(vehicle.StatisticsSubTimePerTimeTypePerPeriod).Period);
            }
            C1FlexGrid grid = Grid(run.Screen<VehicleResourceForm>(), "netFlexGridResourceData");
            int waitingAtFace = grid.Cols["WaitingAtFace"].SafeIndex;
            Assert.Equal(run.Model.ModelData.Vehicles.Cast<MineVehicle>().Select(v => v.Name).OrderBy(n => n),
                Enumerable.Range(grid.Rows.Fixed, 3).Select(r => (string)grid[r, 0]).OrderBy(n => n));
            for (int r = grid.Rows.Fixed; r < grid.Rows.Fixed + 3; r++)
            {
                Assert.True(Convert.ToDouble(grid[r, "Work"]) > 0);
                Assert.Equal(1, Enumerable.Range(1, waitingAtFace).Sum(c => Convert.ToDouble(grid[r, c])), 6);
            }
        }

        // The total cost overview shows each vehicle's travel time, a part of its work hours.
        [Fact]
        public void TotalCostOverviewShowsTheTravelTimes()
        {
            C1FlexGrid summary = Grid(run.Screen<TotalCostOverviewForm>(), "netFlexGridVehicleSummary");
            for (int r = summary.Rows.Fixed; r < summary.Rows.Count; r++)
                Assert.InRange(Convert.ToDouble(summary[r, "DieselHours"]), 0.001, Convert.ToDouble(summary[r, "WorkHours"]));
        }

        /// <summary>
        /// Goes through the export guide's results step into the file with the data boxes whose tags are of the given kinds checked.
        /// </summary>
        private List<string> Export(string file, params Type[] tagTypes)
        {
            List<string> messages = new List<string>();
            using (Form parentForm = new Form())
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        messages.Add(box.Text);
                        box.Close();
                    }
                };
                closer.Start();
                ExportWizardControl wizard = new ExportWizardControl();
                parentForm.Controls.Add(wizard);
                // The ribbon's Export button offers this format with the window's own steps (behind a licence feature).
                wizard.AddExportFormat(new ImportExportFormat("Export the results", "", (byte)ImportExportFormat.ComplexityEnum.Easy,
                    (byte)ImportExportFormat.PopularityEnum.Medium, new List<int>(),
                    (CreateStepControlDelegate)Delegate.CreateDelegate(typeof(CreateStepControlDelegate), run.Window, "CreateExportStepGui"),
                    (PerformStepDelegate)Delegate.CreateDelegate(typeof(PerformStepDelegate), run.Window, "PerformExport")));
                parentForm.Show();
                Button next = wizard.Controls.OfType<Button>().First(b => b.Text == "Next >");
                next.PerformClick();
                Application.DoEvents();
                Control step = wizard.Controls.OfType<Panel>().Single().Controls[0];
                step.Controls.Find("textBoxExportFile", true)[0].Text = file;
                foreach (CheckBox box in step.Controls.OfType<CheckBox>().Where(b => tagTypes.Any(t => t.IsInstanceOfType(b.Tag))))
                    typeof(CheckBox).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
                next.PerformClick();
                Application.DoEvents();
            }
            return messages;
        }

        // The export guide's results step writes a book whose Total Cost Overview sheet lists each vehicle with the
        // distance it travelled in the run, and no cell of any sheet starts with a line break; a second export into the
        // same file, with the detailed loading/transport statistics, writes the sheets again and adds the dump's hourly
        // amounts, up to the run's end.
        [Fact]
        public void ResultsExportWritesTheRunsFigures()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            List<string> messages = Export(file, typeof(SubScreenBase.FormTypeEnum));
            Assert.True(File.Exists(file), string.Join("; ", messages));
            messages = Export(file, typeof(SubScreenBase.FormTypeEnum), typeof(DataInfoToExport.DataEnum));
            NPOI.XSSF.UserModel.XSSFWorkbook book = new NPOI.XSSF.UserModel.XSSFWorkbook(file);
            File.Delete(file);
            NPOI.SS.UserModel.ISheet sheet = book.GetSheet(run.Screen<TotalCostOverviewForm>().FormName);
            C1FlexGrid summary = Grid(run.Screen<TotalCostOverviewForm>(), "netFlexGridVehicleSummary");
            int distance = summary.Cols["TravelledDistance"].SafeIndex;
            List<string> written = new List<string>();
            for (int r = summary.Rows.Fixed; r < summary.Rows.Count; r++)
            {
                NPOI.SS.UserModel.IRow row = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow)
                    .Single(x => x != null && x.Cells.Any(c => c.ToString() == (string)summary[r, "Vehicle"]));
                written.Add(row.GetCell(distance).ToString());
                Assert.Equal(summary.GetDataDisplay(r, distance), written.Last());
            }
            Assert.Equal(3, written.Count);
            Assert.Contains(written, d => double.Parse(d) > 0);
            // The dump's hourly amounts up to the run's end, the last hour too: all it received.
            NPOI.SS.UserModel.ISheet amounts = book.GetSheet("dump Amount");
            Assert.True(amounts?.LastRowNum >= 2, string.Join("; ", messages));
            Assert.Equal(run.Model.ModelData.Results.Settings.SimEndDate.ToString(), amounts.GetRow(amounts.LastRowNum).GetCell(4).ToString());
            Assert.Equal(Column(Grid(run.Screen<OutputLocationStatisticsForm>(), "netFlexGridPeriodicStatistics"), "dump", "Rec.ore").Last(),
                Enumerable.Range(2, amounts.LastRowNum - 1).Sum(r => amounts.GetRow(r).GetCell(5).NumericCellValue), 1);
            for (int i = 0; i < book.NumberOfSheets; i++)
                foreach (NPOI.SS.UserModel.IRow row in book.GetSheetAt(i))
                    Assert.DoesNotContain(row.Cells, c => c.ToString().StartsWith("\n"));
        }
    }

    /// <summary>
    /// The shared run's model run with animation on, as the window is built (MainForm.StartSimulation's useProduction false).
    /// </summary>
    public class AnimatedRunInMainWindow : RunInMainWindow
    {
        public AnimatedRunInMainWindow() : base(false)
        {
        }
    }

    public class AnimatedRunOutputScreensTests : IClassFixture<AnimatedRunInMainWindow>
    {
        private readonly RunInMainWindow run;

        public AnimatedRunOutputScreensTests(AnimatedRunInMainWindow run)
        {
            this.run = run;
        }

        // Loading and transport's cost statistics, chosen in the screen's list, open with their columns though the run
        // left the model's plan location out.
        [Fact]
        public void CostStatisticsOpenWithThePlanLocationLeftOutOfTheRun()
        {
            OutputLoadingTransportStatisticsForm screen = run.Screen<OutputLoadingTransportStatisticsForm>();
            ComboBox choice = (ComboBox)screen.Controls.Find("comboBoxStatisticsType", true)[0];
            choice.SelectedIndex = choice.FindStringExact("Cost statistics");
            Assert.Equal("Ton/h", ((C1FlexGrid)screen.Controls.Find("netFlexGridLocationCosts", true)[0])[0, 2]);
        }
    }

    /// <summary>
    /// The development model in the main window: a 40 m drift of ore (2 000 kg/m3, chosen on its box) from a junction,
    /// developed by the cycle Drilling, LoadingBlast, Blasting, Bolting with a drill rig limited to drilling (4 m rounds in
    /// 2 h), a charger (1 h a round) and a bolter (15 min a metre), each with the haulage model's costs and 10 kWh an hour of
    /// electricity (its Special page), on the fleet's easy shifts, 10 days in daily report periods.
    /// </summary>
    public class DevelopmentRunInMainWindow : RunInMainWindow
    {
        public DevelopmentRunInMainWindow() : base(true, DevelopmentModel)
        {
        }

        private static SimulationModelInfo DevelopmentModel()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            ModelDataHolder model = modelInfo.ModelData;
            FaceProfile face = new FaceProfile(Guid.Empty);
            ModelDataHolder.DefinedFaceProfiles.Add(face);
            LocationData junction = new LocationData { Name = "junction", Type = BaseLocation.LocationTypeEnum.HP };
            LocationData end = new LocationData { Name = "end", Type = BaseLocation.LocationTypeEnum.HP };
            junction.GetSpace().SetPosition(new Vertex(0, 0, 0));
            end.GetSpace().SetPosition(new Vertex(40, 0, 0));
            model.Layout.AddObject(junction);
            model.Layout.AddObject(end);
            SectionData drift = Drifts.Add(model.Layout, (Vertex)junction.GetSpace().GetPosition(), (Vertex)end.GetSpace().GetPosition());
            drift.Name = "drift";
            drift.DevelopmentSection = true;
            drift.FaceProfileGuid = face.GUID;
            drift.ActivityCycle = new ActivityCycle(Guid.Empty);
            RockProfile ore = new RockProfile(-1) { Rocktype = RockTypeEnum.Ore, Density = 2000 };
            ModelDataHolder.DefinedRockProperties.Add(ore);
            drift.RockPropertyGUID = ore.GUID;
            foreach (ActivityTypeEnum type in new[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.LoadingBlast, ActivityTypeEnum.Blasting, ActivityTypeEnum.Bolting })
                drift.ActivityCycle.AddActivity(new Activity(type, Guid.Empty));
            foreach (var work in new[] { Tuple.Create(MineVehicle.VehicleTypeEnum.Drillrig, ActivityTypeEnum.Drilling, 120.0),
                Tuple.Create(MineVehicle.VehicleTypeEnum.Loader4Blast, ActivityTypeEnum.LoadingBlast, 60.0), Tuple.Create(MineVehicle.VehicleTypeEnum.BoltDriller, ActivityTypeEnum.Bolting, 15.0) })
            {
                MineVehicle vehicle = DataStorage.CreateVehicle(work.Item1, work.Item1.ToString(), Guid.NewGuid());
                vehicle.IdleLocationID = junction.ID;
                vehicle.MechanicalAvailability = new Availability();
                DistributionInfo minutes = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
                minutes.ValueList[0] = work.Item3 * 60;
                vehicle.GetActivityTimes(ActivityCategoryEnum.Development, work.Item2, Guid.Empty).ActivityTimes[0].AddToList(face.GUID, minutes);
                vehicle.AllowedActivities = new List<ActivityTypeEnum> { work.Item2 };
                vehicle.Consumables = new ConsumablesValues { ElectricityConsumptionPerWorkHour = 10 };
                model.Vehicles.Add(vehicle);
            }
            AddCosts(model);
            ((DrillrigVehicle)model.Vehicles[0]).AdvanceLength.ValueList[0] = 4;
            model.Settings.ReportPeriod = ReportLengthEnum.OneDay;
            model.Settings.SimStartDate = new DateTime(2024, 1, 1);
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(10);
            return modelInfo;
        }
    }

    public class DevelopmentOutputScreensTests : IClassFixture<DevelopmentRunInMainWindow>
    {
        private readonly RunInMainWindow run;

        public DevelopmentOutputScreensTests(DevelopmentRunInMainWindow run)
        {
            this.run = run;
        }

        // The periodic statistics show the 40 m developed by the day (two rounds of 4 m a day, one on the first and the last),
        // and the cost overview the run's 304 000 over them, 7 600 a metre (0 m and "Infinity" before).
        [Fact]
        public void PeriodicStatisticsAndCostOverviewShowTheMetresDeveloped()
        {
            C1FlexGrid grid = OutputScreensTests.Grid(run.Screen<OutputStatisticsForm>(), "netFlexGridPeriodicStatistics");
            int metres = Enumerable.Range(0, grid.Cols.Count).First(c => Convert.ToString(grid[0, c]) == "Dev Distance");
            Assert.Equal(new double[] { 4, 8, 8, 8, 8, 4, 0, 0, 0, 0, 40 },
                Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => Convert.ToDouble(grid[r, metres])));
            Control overview = run.Screen<TotalCostOverviewForm>();
            Assert.Equal(304000.ToString("#,##0"), overview.Controls.Find("labelTotalCostValue", true)[0].Text);
            Assert.Equal(7600.ToString("#,##0"), overview.Controls.Find("labelTotalCostPerDistanceDoneAllCostsValue", true)[0].Text);
        }

        // The production statistics show 200 t of blasted ore a round (25 m2 x 4 m x 2 t/m3), 400 t a day, 2 000 t (0 t of ore
        // and 440 t of waste a day before: the run's drift had no rock); the vehicle statistics the vehicles' 8 hours a day at
        // the drift at 10 kWh an hour (nothing before); Output Sequence the vehicles' hour cost of those 40 hours over the 40 m,
        // 100 a metre ("NaN" before, 0 with the hour costs dropped).
        [Fact]
        public void OutputScreensShowTheBlastedOreTheVehiclesConsumablesAndTheCostPerMetre()
        {
            OutputProductionStatisticsForm production = run.Screen<OutputProductionStatisticsForm>();
            ComboBox choice = (ComboBox)production.Controls.Find("comboBoxStatisticsType", true)[0];
            choice.SelectedIndex = choice.FindStringExact("Blasted amount");
            C1FlexGrid grid = OutputScreensTests.Grid(production, "netFlexGridPeriodicStatistics");
            Assert.Equal("Blasted Ore", grid[0, 1]);
            Assert.Equal(new double[] { 400, 400, 400, 400, 400, 0, 0, 0, 0, 0, 2000 },
                Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => Convert.ToDouble(grid[r, 1] ?? 0)));
            grid = OutputScreensTests.Grid(run.Screen<OutputVehicleStatisticsForm>(), "netFlexGridPeriodicStatistics");
            Assert.Equal("Electricity (kWh)", grid[0, 1]);
            Assert.Equal(new double[] { 80, 80, 80, 80, 80, 0 }, Enumerable.Range(grid.Rows.Fixed, 6).Select(r => Math.Round(Convert.ToDouble(grid[r, 1]))));
            Assert.Equal(400, Convert.ToDouble(grid[grid.Rows.Count - 1, 1]), 1);
            Assert.Equal("100", OutputScreensTests.Grid(run.Screen<Output_forms.OutputSequenceForm>(), "netFlexGridSections")[1, "CostPerMeter"]);
        }

        // The sequence grid with a drift's row over its segment's (20 m done, started at the run's start), as a drift of
        // segments is shown: the drift starts on its segment's day (before: the segment's date as shown could not be read, and
        // the grid threw). After the unit system is changed on the general settings screen, the drift's Done is its segments'
        // sum, 66 ft (86 before: the drift's old total in metres was summed in with them).
        [Fact]
        public void DriftsDoneAfterAUnitChangeIsItsSegmentsSum()
        {
            ModelDataHolder model = run.Model.ModelData;
            SectionData segment = new SectionData(model.Settings) { ProductionLengthDone = 20, StartedTime = 0, StatisticsSequence = new SequenceStatistic() };
            segment.StatisticsSequence.Add(new SequenceObject());
            EntryInfo drift = new EntryInfo(Guid.Empty, Guid.NewGuid(), new SectionData(model.Settings));
            drift.Add(new EntryInfo(segment.ID, drift.BigID, segment));
            using (SequenceControlFrame frame = new SequenceControlFrame())
            {
                frame.SetObjects2Print(model, new ObjectInfoList { drift }, true);
                Assert.Equal(model.Results.Settings.SimStartDate.Date, OutputScreensTests.Grid(frame, "netFlexGridSections")[1, "Start date"]);
                model.Settings.Unit = GeneralSettings.UnitEnum.Imperial;
                model.TriggerAfterUnitChangedEvent();
                try
                {
                    Assert.Equal("66", OutputScreensTests.Grid(frame, "netFlexGridSections")[1, "Done"]);
                }
                finally
                {
                    model.Settings.Unit = GeneralSettings.UnitEnum.Metric;
                    model.AfterUnitSystemChangedEvent -= (ModelDataHolder.UnitSystemDelegate)
                        Delegate.CreateDelegate(typeof(ModelDataHolder.UnitSystemDelegate), frame, "GlobalSettings_AfterUnitSystemChangedEvent");
                    model.TriggerAfterUnitChangedEvent();
                }
            }
        }

        // The vehicle statistics: one row a day under the two header rows (row 1 names each column's area, no period's
        // figure), then the Total row (before: the days twice over, the first day's figures in the header row).
        [Fact]
        public void VehicleStatisticsShowOneRowADayUnderTheAreaHeaders()
        {
            C1FlexGrid grid = OutputScreensTests.Grid(run.Screen<OutputVehicleStatisticsForm>(), "netFlexGridPeriodicStatistics");
            Assert.True(grid.Cols.Count > 1);
            for (int c = 1; c < grid.Cols.Count; c++)
                Assert.StartsWith("Area", Convert.ToString(grid[1, c]));
            Assert.Equal(grid.Rows.Fixed + 10 + 1, grid.Rows.Count);
            Assert.Equal("Total", grid.Rows[grid.Rows.Count - 1].Caption);
        }

        // Haulage distances per section, loaded from the third of five days after a Clear: each day's distance of the
        // drift's segment stands under that day's column, and a day with no distance stays empty.
        [Fact]
        public void HaulageDistancesFromALaterPeriodStandUnderTheirDays()
        {
            ModelDataHolder model = SimulationModelManager.CreateNewModel(Guid.Empty);
            SectionData drift = Drifts.Add(model.Layout, new Vertex(0, 0, 0), new Vertex(40, 0, 0));
            drift.Name = "drift";
            SectionData segment = (SectionData)drift.ResetSegments()[0];
            segment.Name = "segment";
            segment.DevelopmentSection = true;
            segment.StatisticsPeriodicHaulDistancesForLoaders = Enumerable.Range(0, 5).Where(p => p != 3).Select(p => new ValueInfo(p, 100 * (p + 1))).ToList();
            model.Layout.AddSection(segment);
            model.Results = new OutputData { Settings = model.Settings, Layout = model.Layout, ReportLength = ReportLengthEnum.OneDay, ReportPeriods = 5,
                PeriodStartDates = Enumerable.Range(0, 5).Select(d => new DateTime(2024, 1, 1).AddDays(d)).ToList() };
            using (OutputStatisticsForm screen = new OutputStatisticsForm(model))
            using (DevelopmentHaulageDistancesPerSectionStatisticsControl view = new DevelopmentHaulageDistancesPerSectionStatisticsControl())
            {
                view.Initialize(screen);
                view.Clear();
                view.LoadData(2, 4);
                C1FlexGrid grid = OutputScreensTests.Grid(view, "netFlexGridHaulageDistancesPerSection");
                Row row = grid.Rows.Cast<Row>().Single(r => Convert.ToString(r[0]) == "segment");
                Assert.Equal(new[] { 300.0, 0, 500 }.Select(model.Settings.Convert2SmallDistanceFromMeters),
                    Enumerable.Range(grid.Cols.Fixed, 3).Select(c => Convert.ToDouble(row[c])));
            }
        }
    }
}
