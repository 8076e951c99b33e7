using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Command;
using Extensions;
using MineSimulator.Forms;
using MineSimulator.Property_boxes;
using PelviNor;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class PropertyBoxTests : IDisposable
    {
        private readonly ScratchDatabase db = new ScratchDatabase();
        private readonly MainForm main = MainWindow.Create();
        private readonly ModelDataHolder model;
        private readonly PlanningForm planning;

        public PropertyBoxTests()
        {
            SimulationModelInfo modelInfo = (SimulationModelInfo)MainWindow.Get(main, "CurrentModel");
            model = modelInfo.ModelData;
            planning = (PlanningForm)modelInfo.SubScreensForSimulation.Single(s => s is PlanningForm);
            // The planning screen's tab is shown, as the user opens it.
            C1DockingTab tabs = (C1DockingTab)MainWindow.Get(main, "c1DockingTab1");
            tabs.SelectedIndex = tabs.TabPages.Cast<C1DockingTabPage>().ToList().FindIndex(p => SubScreenBase.FormTypeEnum.Planning.Equals(p.Tag));
            Application.DoEvents();
        }

        public void Dispose()
        {
            main.Dispose();
            db.Dispose();
        }

        /// <summary>
        /// Runs the job that opens a property box, makes the edit on it and presses OK; gives back the box's caption
        /// and name box, and the texts of the message boxes shown.
        /// </summary>
        private static string Box(Action open, Action<Form> edit)
        {
            return Box(open, f => f is PropertyForm, edit);
        }

        private static string Box(Action open, Func<Form, bool> match, Action<Form> edit)
        {
            string shown = null;
            List<string> messages = GuidesTests.Answering(open, match, f =>
            {
                Control[] name = f.Controls.Find("textBoxName", true);
                shown = f.Text + (name.Length > 0 ? ": " + name[0].Text : "");
                // The box is moved to the screen's corner, as a user drags it: a box as wide as the screen stands partly off it
                // where the program places it, and a click through the X server off the screen is lost.
                f.Location = Point.Empty;
                edit(f);
                // OK is clicked: the focus moves to it.
                Button ok = (Button)f.Controls.Find("buttonOK", true)[0];
                ok.Focus();
                Application.DoEvents();
                ok.PerformClick();
                // A box whose OK is refused is closed: the test fails on its values, it does not wait.
                if (f.DialogResult == DialogResult.None)
                    f.Close();
            });
            return string.Join("; ", new[] { shown }.Concat(messages));
        }

        /// <summary>
        /// Types the text into the box as a user does: the box has the focus while its text changes.
        /// </summary>
        private static void Type(Control box, string text)
        {
            box.Focus();
            Application.DoEvents();
            (box.Controls.OfType<TextBox>().SingleOrDefault() ?? box).Text = text;
        }

        /// <summary>
        /// Takes each step as a user does, letting the window handle it before the next.
        /// </summary>
        private static void Steps(params Action[] steps)
        {
            foreach (Action step in steps)
            {
                step();
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        // The planning screen's ShowObjectProperties opens the box of each kind of location on it; an edit on the box
        // reaches the location on OK. The silo box's loading and transport page is captioned so.
        [Fact]
        public void LocationBoxesOpenOnTheirLocationAndTakeAnEdit()
        {
            RecipientLocationData dump = new RecipientLocationData { Name = "dump" };
            WorkshopData workshop = new WorkshopData { Name = "workshop" };
            MeetingLocationData meeting = new MeetingLocationData { Name = "meeting" };
            ConveyorLocationData conveyor = new ConveyorLocationData { Name = "conveyor" };
            ProductionPlanLocationData plan = new ProductionPlanLocationData { Name = "plan" };
            SiloLocationData silo = new SiloLocationData { Name = "silo" };
            CementStationData cement = new CementStationData { Name = "cement station" };
            TopTransferPassData ttp = new TopTransferPassData { Name = "top transfer pass" };
            LoadingBayLocationData bay = new LoadingBayLocationData { Name = "loading bay" };
            BackfillPlantLocationData plant = new BackfillPlantLocationData { Name = "backfill plant" };
            BackfillRecipientLocationData backfill = new BackfillRecipientLocationData { Name = "backfill recipient" };
            string[] siloPages = null;
            var cases = new[]
            {
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(dump, box => Toggle(box, "checkBoxUnlimitedCrusherSpeed"), () => !dump.UnlimitedCrusherSpeed),
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(workshop, box => Toggle(box, "checkBoxUseStartDelay"), () => workshop.UseStartDelay),
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(meeting, box => Type(Show(box, "textBoxMineArea"), "7"), () => meeting.Area == 7),
                // The conveyor made an end location, whose speed is then typed.
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(conveyor, box =>
                {
                    ComboBox type = (ComboBox)Show(box, "comboBoxLocationType");
                    type.SelectedIndex = type.Items.Count - 1;
                    Type(box.Controls.Find("textBoxSpeed", true)[0], "7");
                }, () => conveyor.LocationMode == ConveyorLocationData.ModeEnum.CONVEYORENDLOCATION && conveyor.SpeedInMetersPerSecond == 7),
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(plan, box => Toggle(box, "checkBoxUseBlastSchedule"), () => plan.ProductionAmountSettings.UseBlastSchedule),
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(silo, box =>
                {
                    siloPages = Find<TabControl>(box, "tabControlMain").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                    Type(Show(box, "textBoxTimeUntilOperational"), "2");
                }, () => silo.StartDelay.GetDistribution(Guid.Empty).ValueList[0] == 7200),
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(cement, box => Toggle(box, "checkBoxAlwaysWorking"), () => !cement.WorkAlways),
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(ttp, box => Type(Show(box, "textBoxMineArea"), "7"), () => ttp.Area == 7),
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(bay, box => Type(Show(box, "textBoxMineArea"), "7"), () => bay.Area == 7),
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(plant, box => Type(Show(box, "textBoxMineArea"), "7"), () => plant.Area == 7),
                Tuple.Create<LocationData, Action<Form>, Func<bool>>(backfill, box => Toggle(box, "checkBoxUseStartDelay"), () => backfill.UseStartDelay),
            };
            for (int i = 0; i < cases.Length; i++)
            {
                LocationData location = cases[i].Item1;
                Vertex at = new Vertex(100 * i, 0, 0);
                model.Layout.AddGraph(new[] { at });
                location.GetSpace().SetPosition(at);
                model.Layout.AddObject(location);
                string shown = Box(() => MainWindow.Call(planning, "ShowObjectProperties", new List<LocationData> { location }), cases[i].Item2);
                Assert.EndsWith("(1 locations selected): " + location.Name, shown);
                Assert.True(cases[i].Item3(), shown);
            }
            Assert.Contains("Loading And Transport", siloPages);
        }

        // A cement station with a fill-speed row: the row's remove button on its box asks before it removes the row
        // (loading the box cleared the button's row and the click threw before).
        [Fact]
        public void CementStationsFillSpeedRowAsksBeforeItIsRemoved()
        {
            CementStationData cement = new CementStationData { Name = "cement station", UseUnlimitedFillSpeed = false, CementInfo = new[] { new CementInfo(Guid.Empty, 1.0) } };
            Vertex at = new Vertex(0, 0, 0);
            model.Layout.AddGraph(new[] { at });
            cement.GetSpace().SetPosition(at);
            model.Layout.AddObject(cement);
            string shown = Box(() => MainWindow.Call(planning, "ShowObjectProperties", new List<LocationData> { cement }),
                box => Find<C1FlexGrid>(box, "netFlexGridFillTimes").Controls.OfType<Button>().Single().PerformClick());
            Assert.Contains("remove the info at row 1?", shown);
        }

        // A minerals grid of three rows, the first row's remove button answered Yes: the buttons of the rows left move up
        // with their rows (they stayed where they were, each over the row below its own).
        [Fact]
        public void MineralRowsButtonsMoveUpWithTheirRows()
        {
            MineralsControl minerals = new MineralsControl();
            minerals.LoadData(model.Settings, new MineralAmountList { new MineralAmount(Guid.Empty, 0), new MineralAmount(Guid.Empty, 0), new MineralAmount(Guid.Empty, 0) }, false);
            C1FlexGrid grid = RemoveFirstMineralRow(minerals);
            Assert.Equal(2, grid.Controls.OfType<Button>().Count());
            foreach (Button button in grid.Controls.OfType<Button>())
                Assert.Equal(grid.GetCellRect(((Point)button.Tag).Y, 3, false).Location, button.Location);
        }

        /// <summary>
        /// Clicks the remove button of the minerals grid's first row and answers Yes; returns the grid.
        /// </summary>
        private static C1FlexGrid RemoveFirstMineralRow(MineralsControl minerals)
        {
            C1FlexGrid grid = (C1FlexGrid)minerals.Controls.Find("netFlexGridMinerals", true)[0];
            Button first = grid.Controls.OfType<Button>().Single(b => ((Point)b.Tag).Y == grid.Rows.Fixed);
            System.Type messageBox = typeof(MessageBox).GetNestedType("MessageBoxForm", System.Reflection.BindingFlags.NonPublic);
            using (Timer yes = new Timer { Interval = 100 })
            {
                yes.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(messageBox.IsInstanceOfType).ToList()
                    .ForEach(f => f.Controls.OfType<Button>().Single(b => b.Text == "Yes").PerformClick());
                yes.Start();
                MainWindow.Call(minerals, "cellButton_Click", first, EventArgs.Empty);
            }
            return grid;
        }

        // A minerals grid, an amount typed on the new row before its mineral is picked, then the mineral picked: the row shows
        // the mineral's unit (the amount's lookup of the unpicked mineral threw a NullReferenceException and left the grid's
        // events off).
        [Fact]
        public void AmountTypedBeforeTheMineralLeavesTheGridWorking()
        {
            MineralInfo zinc = new MineralInfo(-1) { Name = "Zn", MeasurementType = MineralInfo.MeasurementTypeEnum.Percent };
            ModelDataHolder.DefinedMinerals.Add(zinc);
            try
            {
                MineralsControl minerals = new MineralsControl();
                minerals.LoadData(model.Settings, null, false);
                C1FlexGrid grid = (C1FlexGrid)minerals.Controls.Find("netFlexGridMinerals", true)[0];
                grid.Select(1, 1);
                typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { new KeyPressEventArgs('2') });
                grid.Editor.Text = "2";
                grid.FinishEditing();
                grid[1, 0] = zinc.GUID;
                Assert.Equal("%", grid[1, 2]);
            }
            finally
            {
                ModelDataHolder.DefinedMinerals.Remove(zinc);
            }
        }

        // Two production main locations, each with its own secondary location, saved on one box: each secondary takes its
        // own main's name (the secondary chosen in the box's list took each main's name in turn, the other kept its own).
        [Fact]
        public void EachMainsSecondaryTakesItsMainsName()
        {
            SlaveLocationData[] secondaries = { new SlaveLocationData { Name = "s1", LocationSpecificType = LocationEnum.Slave }, new SlaveLocationData { Name = "s2", LocationSpecificType = LocationEnum.Slave } };
            MasterLocationData[] mains = { new MasterLocationData { Name = "m1", LocationSpecificType = LocationEnum.Master, SlaveLocationID = secondaries[0].ID },
                new MasterLocationData { Name = "m2", LocationSpecificType = LocationEnum.Master, SlaveLocationID = secondaries[1].ID } };
            foreach (LocationData location in secondaries.Concat<LocationData>(mains))
            {
                Vertex at = new Vertex(100 * model.Layout.Locations.Count, 0, 0);
                model.Layout.AddGraph(new[] { at });
                location.GetSpace().SetPosition(at);
                model.Layout.AddObject(location);
            }
            VCRGeneral page = new VCRGeneral(mains.ToList<LocationData>(), model);
            string error;
            Assert.True(page.SaveData(out error), error);
            Assert.StartsWith("m1 ", secondaries[0].Name);
            Assert.StartsWith("m2 ", secondaries[1].Name);
        }

        // A dump copied on its box (Copy) and pasted on the box of two other dumps (Paste): after OK both dumps have the
        // copied dump's limited buffer capacity.
        [Fact]
        public void PastedDumpCapacityReachesEverySelectedDump()
        {
            RecipientLocationData copied = new RecipientLocationData { Name = "copied", UnlimitedCapacity = false, MaximumCapacityKilo = 5000000 };
            RecipientLocationData first = new RecipientLocationData { Name = "first", UnlimitedCapacity = true, MaximumCapacityKilo = 10000000 };
            RecipientLocationData second = new RecipientLocationData { Name = "second", UnlimitedCapacity = true, MaximumCapacityKilo = 10000000 };
            foreach (LocationData location in new LocationData[] { copied, first, second })
            {
                Vertex at = new Vertex(100 * model.Layout.Locations.Count, 0, 0);
                model.Layout.AddGraph(new[] { at });
                location.GetSpace().SetPosition(at);
                model.Layout.AddObject(location);
            }
            Box(() => MainWindow.Call(planning, "ShowObjectProperties", new List<LocationData> { copied }), box => Find<Button>(box, "buttonCopy").PerformClick());
            Box(() => MainWindow.Call(planning, "ShowObjectProperties", new List<LocationData> { first, second }), box => Find<Button>(box, "buttonPaste").PerformClick());
            foreach (RecipientLocationData dump in new[] { first, second })
                Assert.True(!dump.UnlimitedCapacity && dump.MaximumCapacityKilo == 5000000, dump.Name + ": " + dump.MaximumCapacityKilo);
        }

        // A new loading point's Loading And Transport page shows each rock's transport method and destination lists; the
        // method (Loader2Truck, the second of the list: the list offered Loader and Truck) and the dump chosen in the ore row's
        // first alternative are the loading point's for ore after OK.
        [Fact]
        public void LoadingPointsOreDestinationIsChosenOnItsPage()
        {
            RecipientLocationData dump = new RecipientLocationData { Name = "dump" };
            ProductionLocationData load = new ProductionLocationData { Name = "load" };
            foreach (LocationData location in new LocationData[] { dump, load })
            {
                Vertex at = new Vertex(100 * model.Layout.Locations.Count, 0, 0);
                model.Layout.AddGraph(new[] { at });
                location.GetSpace().SetPosition(at);
                model.Layout.AddObject(location);
            }
            Box(() => MainWindow.Call(planning, "ShowObjectProperties", new List<LocationData> { load }), box =>
            {
                Show(box, "activityLoadAndTransport");
                Control ore = box.Controls.Find("labelRockType", true).Where(l => l.Text == RockTypeEnum.Ore.ToString())
                    .Select(l => Ancestors(l).OfType<ActivityProperties.LoadingTransportRockTypeControl>().First()).SingleOrDefault();
                // Without the rows there is nothing to choose; OK closes the box.
                if (ore == null)
                    return;
                Control first = ore.Controls.OfType<ActivityProperties.LoadingTransportAlternativeControl>().OrderBy(a => a.Top).First();
                ComboBox method = (ComboBox)first.Controls.Find("comboBoxMethod", true)[0];
                Steps(() => MainWindow.Click(method, method.ClientRectangle), () => MainWindow.Key("Down"), () => MainWindow.Key("Return"));
                ComboBox destination = (ComboBox)first.Controls.Find("comboBoxDestination", true)[0];
                destination.Focus();
                destination.SelectedIndex = destination.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("dump");
            });
            Assert.Equal(dump.ID, load.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID);
            Assert.Equal(TransportMethodEnum.Loader2Truck, load.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportMethod);
        }

        // The Truck method chosen on the loading point's page, its row's '>' button opens "Destination properties" showing its
        // one-truck work mode (a mode without a text, on which Mono's combo box threw: the box never opened), where the dump
        // is chosen as the truck loading location; after OK the run hauls the ore. Mono hands a window's exceptions to
        // Application.ThreadException; without a handler the windows went and the box's loop never ended.
        [Fact]
        public void TruckLoadingLocationIsChosenInTheDestinationBox()
        {
            SimulationModelInfo modelInfo = SimulationTests.HaulingModel();
            MainWindow.Call(main, "AddSimulationModel", modelInfo);
            ProductionLocationData load = modelInfo.ModelData.Layout.Locations.OfType<ProductionLocationData>().Single();
            List<string> shown = new List<string>();
            System.Threading.ThreadExceptionEventHandler thrown = (s, e) => shown.Add(e.Exception.Message);
            Application.ThreadException += thrown;
            Box(() => MainWindow.Call(modelInfo.SubScreensForSimulation.OfType<PlanningForm>().Single(), "ShowObjectProperties", new List<LocationData> { load }), box =>
            {
                Control row = Show(box, "activityLoadAndTransport").Controls.Find("buttonMoreOptions", true).Select(b => Ancestors(b).OfType<ActivityProperties.LoadingTransportAlternativeControl>().First()).OrderBy(a => a.Top).First();
                ComboBox method = (ComboBox)row.Controls.Find("comboBoxMethod", true)[0];
                Button more = (Button)row.Controls.Find("buttonMoreOptions", true)[0];
                Steps(() => MainWindow.Click(method, method.ClientRectangle), () => MainWindow.Key("Down"), () => MainWindow.Key("Return"));
                GuidesTests.Answering(() => Steps(() => MainWindow.Click(more, more.ClientRectangle)), f => f is Dialog_boxes.LTsettingsForm, dialog =>
                {
                    shown.Add(Find<ComboBox>(dialog, "comboBoxLoaderToTruckWorkMode").Text);
                    ComboBox at = Find<ComboBox>(dialog, "comboBoxTruckLoadingLocation");
                    at.SelectedIndex = at.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("dump");
                    Find<Button>(dialog, "buttonOK").PerformClick();
                });
            });
            Application.ThreadException -= thrown;
            Assert.Equal(new[] { "One loader per location and truck" }, shown);
            LoadingTransportInfo lt = load.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore];
            Assert.Equal(TransportMethodEnum.Truck, lt.TransportMethod);
            Assert.Equal(DestinationEnum.Location, lt.TruckLoadingLocationType);
            // The window closed first: its handlers of the run's state events wait for its thread, which waits for the run.
            main.Dispose();
            Assert.True(SimulationTests.HauledOre(modelInfo.ModelData) > 0);
        }

        // The backfill recipient's box: "Use start delay" ticked shows its start delay, 3 h typed into it reaches the
        // location on OK and comes back with the model saved and opened again.
        [Fact]
        public void BackfillRecipientsStartDelayIsEditedSavedAndReadBack()
        {
            BackfillRecipientLocationData backfill = new BackfillRecipientLocationData { Name = "backfill recipient" };
            Vertex at = new Vertex(0, 0, 0);
            model.Layout.AddGraph(new[] { at });
            backfill.GetSpace().SetPosition(at);
            model.Layout.AddObject(backfill);
            string shown = null;
            Box(() => MainWindow.Call(planning, "ShowObjectProperties", new List<LocationData> { backfill }), box =>
            {
                Toggle(box, "checkBoxUseStartDelay");
                C1FlexGrid delay = Find<C1FlexGrid>(box, "netFlexGridStartDelay");
                // Without the grid there is nothing to type into; OK closes the box and shown stays null.
                if (!delay.Visible)
                    return;
                Steps(() => MainWindow.Click(delay, delay.GetCellRect(1, 1)), () => MainWindow.Key("3"), () => MainWindow.Key("Return"));
                shown = delay.GetDataDisplay(1, 0) + ": " + delay.GetDataDisplay(1, 1);
            });
            Assert.Equal("Time: 3", shown);
            object outArg;
            string error;
            Assert.True(DataStorage.Instance.SaveData(db, new object[] { model, new SimBasics.History(-1, "Backfill", "Mine", "User", DateTime.Today), false, false }, out outArg, out error), error);
            Assert.True(DataStorage.Instance.OpenData(db, new object[] { DataStorage.Instance.GetHistory(false).Cast<SimBasics.History>().Single() }, out outArg, out error), error);
            BackfillRecipientLocationData opened = ((ModelDataHolder)outArg).Layout.Locations.OfType<BackfillRecipientLocationData>().Single();
            Assert.True(opened.UseStartDelay);
            Assert.Equal(new[] { 3 * 3600.0 }, opened.StartDelay.GetDistribution(Guid.Empty).ValueList);
        }

        // The box of a loading point that produces by a plan (the plain loading point's box has no dependency pages), its
        // Depends On page: the drift chosen in the first row's Object cell and 2 typed as its delay (h) are put on the
        // location by OK, End to start. The page threw "No column named DependObject" when shown.
        [Fact]
        public void DependsOnPageOfAPlanLoadingPointTakesADependency()
        {
            ProductionPlanLocationData plan = new ProductionPlanLocationData { Name = "plan" };
            Vertex at = new Vertex(0, 0, 0);
            model.Layout.AddGraph(new[] { at });
            plan.GetSpace().SetPosition(at);
            model.Layout.AddObject(plan);
            SectionData drift = new SectionData(model.Settings) { Name = "drift" };
            model.Layout.AddSection(drift);
            Box(() => MainWindow.Call(planning, "ShowObjectProperties", new List<LocationData> { plan }), box =>
            {
                TabControl pages = Find<TabControl>(box, "tabControlMain");
                pages.SelectedTab = pages.TabPages.Cast<TabPage>().Single(p => p.Text == "Depends On");
                C1FlexGrid grid = (C1FlexGrid)pages.SelectedTab.Controls.Find("netFlexGridDependsOn", true)[0];
                Steps(() => MainWindow.Click(grid, grid.GetCellRect(1, 1)), () => MainWindow.Click(grid, grid.GetCellRect(1, 1)),
                    () => MainWindow.Key("Down"), () => MainWindow.Key("Return"), () => MainWindow.Click(grid, grid.GetCellRect(1, 3)), () => MainWindow.Key("2"),
                    () => MainWindow.Key("Return"));
            });
            DependentObject dependency = Assert.Single(plan.DependentMasters);
            Assert.Same(drift, model.Layout.FindSection(dependency.DependentID));
            Assert.Equal(DependentObject.LinkTypeEnum.FromEnd, dependency.LinkType);
            Assert.Equal(7200, dependency.TimeFromEvent);
        }

        // The recipient's box, Recipient receive schema page, Edit... (a button the page keeps hidden): in the receive
        // configurations dialog a configuration is named in the new row, and its active time cell's drop-down lists each
        // distribution type once, takes Normal (Up twice from Uniform, Enter: its two value columns), then the type after
        // Uniform (Down three times, Enter) and a value typed (Enter ends it; the drop-down stays open); Enter closes it.
        // The dialog's OK is clicked and the box's OK puts the configuration on the location.
        [Fact]
        public void ReceiveConfigurationWithAnActiveTimeReachesTheRecipient()
        {
            RecipientLocationData dump = new RecipientLocationData { Name = "dump" };
            Vertex at = new Vertex(0, 0, 0);
            model.Layout.AddGraph(new[] { at });
            dump.GetSpace().SetPosition(at);
            model.Layout.AddObject(dump);
            bool open = false;
            string display = null;
            string[] listed = null, normal = null;
            List<string> messages = null;
            string shown = Box(() => MainWindow.Call(planning, "ShowObjectProperties", new List<LocationData> { dump }), box =>
            {
                PropertyTab page = Ancestors(Show(box, "buttonEditReceiveConfigurations")).OfType<PropertyTab>().First();
                messages = GuidesTests.Answering(() => MainWindow.Call(page, "buttonEditReceiveConfigurations_Click", null, EventArgs.Empty),
                    f => f is Dialog_boxes.ReceiveConfigurationsForm, dialog =>
                {
                    C1FlexGrid grid = Find<C1FlexGrid>(dialog, "netFlexGridConfigurations");
                    int time = grid.Cols["TimeSettings"].SafeIndex;
                    Func<Control> dropDown = () => (Control)MainWindow.Get(MainWindow.Get(grid.Cols["TimeSettings"].Editor, "editor"), "DistrControl");
                    Func<Control> types = () => dropDown().Controls.Find("comboBoxDistributionType", false)[0];
                    Func<C1FlexGrid> values = () => (C1FlexGrid)dropDown().Controls.Find("netFlexGridTime", false)[0];
                    Queue<Action> steps = new Queue<Action>(new Action[]
                    {
                        () => MainWindow.Click(grid, grid.GetCellRect(1, grid.Cols["Name"].SafeIndex)), () => MainWindow.Key("a"), () => MainWindow.Key("Return"),
                        () => MainWindow.Click(grid, grid.GetCellRect(1, time)), () => MainWindow.Key("space"),
                        () => MainWindow.Click(types(), new Rectangle(types().Width - 10, 0, 10, types().Height)), () => MainWindow.Key("Up"), () => MainWindow.Key("Up"), () => MainWindow.Key("Return"),
                        () => { listed = ((ComboBox)types()).Items.Cast<object>().Select(Convert.ToString).ToArray(); normal = values().Cols.Cast<Column>().Skip(1).Select(c => c.Caption).ToArray(); },
                        () => MainWindow.Click(types(), new Rectangle(types().Width - 10, 0, 10, types().Height)), () => MainWindow.Key("Down"), () => MainWindow.Key("Down"), () => MainWindow.Key("Down"), () => MainWindow.Key("Return"),
                        () => MainWindow.Click(values(), values().GetCellRect(1, 1)), () => MainWindow.Key("7"), () => MainWindow.Key("Return"),
                        () => { open = dropDown().Visible; MainWindow.Key("Return"); },
                        () => { display = grid.GetDataDisplay(1, time); MainWindow.Click((Control)dialog.AcceptButton, ((Control)dialog.AcceptButton).ClientRectangle); },
                    });
                    Timer timer = new Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        if (steps.Count == 0 || !dialog.Visible)
                            timer.Dispose();
                        else
                            steps.Dequeue()();
                    };
                    timer.Start();
                });
            });
            Assert.EndsWith(": dump", shown);
            Assert.Empty(messages);
            ReceiveConfiguration configuration = dump.ReceiveSettings.ReceiveConfigurations.Single();
            DistributionInfo activeTime = configuration.ActiveTime.GetDistribution(Guid.Empty);
            Assert.Equal("a", configuration.Name);
            Assert.True(open);
            Assert.Equal(new[] { "Triangular", "LogNormal", "Normal", "Exponential", "Uniform", "Constant" }, listed);
            Assert.Equal(new[] { "Mean", "distr" }, normal);
            Assert.Equal(DistributionInfo.DistributionEnum.Constant, activeTime.DistributionType);
            Assert.Equal(new[] { 420.0 }, activeTime.ValueList);
            Assert.Equal(activeTime.DistributionType + " (7)", display);
        }

        /// <summary>
        /// Shows the page of the box that holds the named control.
        /// </summary>
        private static Control Show(Form box, string name)
        {
            Control control = box.Controls.Find(name, true)[0];
            ((TabControl)box.Controls.Find("tabControlMain", true)[0]).SelectedTab = (TabPage)Ancestors(control).First(c => c is TabPage);
            Application.DoEvents();
            return control;
        }

        private static void Toggle(Form box, string name)
        {
            ((CheckBox)Show(box, name)).Checked ^= true;
        }

        private static IEnumerable<Control> Ancestors(Control control)
        {
            for (Control c = control.Parent; c != null; c = c.Parent)
                yield return c;
        }

        // A drift drawn in the planning screen's editor, opened from its section list (Properties): a rolling
        // resistance typed on its General page and a choice on its Development page reach the section on OK.
        [Fact]
        public void DriftBoxTakesTheValuesOfEachPage()
        {
            DeveloperGUI gui = Descendants(planning).OfType<DeveloperGUI>().First();
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            listener.ActionPerformed(CommandsAndStates.DrawLines);
            foreach (int x in new[] { 100, 200 })
            {
                listener.MouseMoved(view, new MouseEventArgs(MouseButtons.None, 0, x, 100, 0));
                listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, x, 100, 0));
                listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, x, 100, 0));
            }
            listener.ActionPerformed(CommandsAndStates.ObjectSelect);
            SectionData drift = model.Layout.Sections.Single();
            drift.DevelopmentSection = true;
            ((TabControl)planning.Controls.Find("tabControlDesignMode", true)[0]).SelectedIndex = 1;
            Application.DoEvents();
            PlanningPart list = (PlanningPart)MainWindow.Get(planning, "planningPart2");
            C1FlexGrid grid = (C1FlexGrid)list.Controls.Find("netFlexGridSections", true)[0];
            grid.Rows.Cast<Row>().First(r => r.UserData is ItemInfoNode && ((ItemInfoNode)r.UserData).IsMainObject).Selected = true;
            string shown = Box(() => MainWindow.Call(list, "cProperties_Click", null, null), box =>
            {
                TabControl pages = (TabControl)box.Controls.Find("tabControlMain", true)[0];
                // The first box of the General page, typed in.
                NumericUpDown rollingResistance = Descendants(pages.TabPages[0]).OfType<NumericUpDown>().First();
                Type(rollingResistance, "7.03");
                pages.SelectedIndex = 1;
                Application.DoEvents();
                Find<CheckBox>(box, "checkBoxPrioritizedFace").Checked ^= true;
            });
            Assert.StartsWith("Section properties (1 sections selected)", shown);
            Assert.Equal(7.03, drift.RollingResistance);
            Assert.True(drift.PrioritizedLocationForLTandCleaning);
        }

        // A drift's Development page opened on it and its segment, the segment listed first: a choice there reaches the drift
        // when the page saves (it went only to a copy of the drift).
        [Fact]
        public void DevelopmentPageEditReachesTheDriftListedAfterItsSegment()
        {
            SectionData drift = Drifts.Add(model.Layout, new Vertex(0, 0, 0), new Vertex(100, 0, 0));
            drift.DevelopmentSection = true;
            SectionData segment = drift.GetSegmentList().Single();
            SectionDevelopment page = new SectionDevelopment(new List<SectionData> { segment, drift }, model);
            MainWindow.Call(page, "SectionDevelopment_Load", null, EventArgs.Empty);
            ((CheckBox)page.Controls.Find("checkBoxPrioritizedFace", true)[0]).Checked ^= true;
            string error;
            Assert.True(page.SaveData(out error), error);
            Assert.True(drift.PrioritizedLocationForLTandCleaning);
        }

        // A cycle made on the Activity cycles screen (New "Dev15", an activity, the screens saved as MainForm saves them) is
        // listed on a development drift's Development page and, chosen there, is the drift's cycle after OK (the page
        // listed only cycles of a list type no screen makes: the list was empty).
        [Fact]
        public void DevelopmentPageListsTheCyclesOfTheActivityCyclesScreen()
        {
            NewCycle("Dev15");
            MainWindow.Call(main, "SaveDirtyForms", MainWindow.Get(main, "CurrentModel"));
            SectionData drift = new SectionData(model.Settings) { Name = "drift", DevelopmentSection = true };
            model.Layout.AddSection(drift);
            string[] listed = null;
            Box(() => MainWindow.Call(planning, "ShowSectionProperties", new List<SectionData> { drift }), box =>
            {
                Find<TabControl>(box, "tabControlMain").SelectedIndex = 1;
                Application.DoEvents();
                ComboBox cycle = Find<ComboBox>(box, "comboBoxActivityCycle");
                listed = cycle.Items.Cast<object>().Select(Convert.ToString).ToArray();
                cycle.SelectedIndex = Array.IndexOf(listed, "Dev15");
            });
            Assert.Contains("Dev15", listed);
            Assert.Equal("Dev15", drift.ActivityCycle.Name);
        }

        // A development drift whose cycle holds Shotcreting, its box's Development page with the cycle shown: the Shotcrete
        // grid's columns are captioned, and New, then 0.1 (m³ a metre) typed into the new row's amount and Return give the
        // drift 100 litres a metre on OK (the grid had the stand-in's ten uncaptioned columns, the first fixed, and the
        // amount stayed 0).
        [Fact]
        public void ShotcreteGridTakesTheTypedAmount()
        {
            SectionData drift = new SectionData(model.Settings) { Name = "drift", DevelopmentSection = true, ActivityCycle = new ActivityCycle(Guid.Empty) };
            drift.ActivityCycle.AddActivity(new Activity(ActivityTypeEnum.Shotcreting));
            model.Layout.AddSection(drift);
            string[] captions = null;
            Box(() => MainWindow.Call(planning, "ShowSectionProperties", new List<SectionData> { drift }), box =>
            {
                Find<TabControl>(box, "tabControlMain").SelectedIndex = 1;
                Application.DoEvents();
                Find<CheckBox>(box, "checkBoxShowActivityCycle").Checked = true;
                C1FlexGrid grid = Find<C1FlexGrid>(box, "netFlexGridCement");
                captions = grid.Cols.Cast<Column>().Select(c => c.Caption ?? "").ToArray();
                Steps(() => Find<Button>(box, "buttonNew").PerformClick(), () => MainWindow.Click(grid, grid.GetCellRect(1, 2)), () => MainWindow.Key("0"),
                    () => MainWindow.Key("period"), () => MainWindow.Key("1"), () => MainWindow.Key("Return"));
            });
            Assert.Equal(new[] { "Type", "Application (%)", "Amount", "" }, captions);
            Assert.Equal(100, Assert.Single(drift.CementData).LitresPerMeter);
        }

        // A drift drawn in the planning screen's editor, chosen with Select section and a click: the editor's
        // Properties button opens its box.
        [Fact]
        public void PropertiesButtonOpensTheChosenDriftsBox()
        {
            DeveloperGUI gui = Descendants(planning).OfType<DeveloperGUI>().First();
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            listener.ActionPerformed(CommandsAndStates.DrawLines);
            foreach (int x in new[] { 100, 200 })
                PlanningDeleteTests.Click(listener, view, x);
            ToolStripItem[] buttons = ((ToolStrip)gui.Controls.Find("c1ToolBarTop", true)[0]).Items.Cast<ToolStripItem>().ToArray();
            buttons.Single(b => b.Text == "Select section").PerformClick();
            PlanningDeleteTests.Click(listener, view, 150);
            string shown = Box(() => buttons.Single(b => b.Text == "Properties").PerformClick(), box => { });
            Assert.StartsWith("Section properties (1 sections selected)", shown);
        }

        // A production plan location's plan is edited from its box (Production plan): a date exception added in the
        // plan dialog is in the location's plan when both are closed with OK.
        [Fact]
        public void ProductionPlanOfAPlanLocationTakesAnEdit()
        {
            ProductionPlanLocationData plan = new ProductionPlanLocationData { Name = "plan" };
            Vertex at = new Vertex(0, 0, 0);
            model.Layout.AddGraph(new[] { at });
            plan.GetSpace().SetPosition(at);
            model.Layout.AddObject(plan);
            List<string> planMessages = null;
            string shown = Box(() => MainWindow.Call(planning, "ShowObjectProperties", new List<LocationData> { plan }), box =>
            {
                ((RadioButton)Show(box, "radioButtonProductionPlan")).Checked = true;
                planMessages = GuidesTests.Answering(() => Find<Button>(box, "buttonProductionPlan").PerformClick(), f => f is Dialog_boxes.ProductionPlanForm, f =>
                {
                    Find<TabControl>(f, "tabControl1").SelectedTab = Find<TabPage>(f, "tabPageExceptions");
                    Application.DoEvents();
                    Find<Button>(f, "buttonAddException").PerformClick();
                    Find<Button>(f, "buttonOK").PerformClick();
                });
            });
            Assert.EndsWith(": plan", shown);
            Assert.Empty(planMessages);
            Assert.Equal(ProductionPlanLocationData.ProductionModeEnum.UseProductionPlan, plan.ProductionMode);
            Assert.Single(plan.ProdPlan.DateExceptions);
        }

        // A processing site that sends its ore and its waste to the dump: its box lists the dump as each destination, and
        // OK with an area typed keeps them (the box showed none and OK wrote empty destinations before).
        [Fact]
        public void ProcessSitesDestinationsAreKeptByItsBox()
        {
            RecipientLocationData dump = new RecipientLocationData { Name = "dump" };
            // Its kind as a stored model holds it.
            ProcessLocationData process = new ProcessLocationData { Name = "crusher", LocationSpecificType = LocationEnum.ProcessLocation, OutputLocationIDs = new[] { dump.ID, dump.ID } };
            foreach (LocationData location in new LocationData[] { dump, process })
            {
                Vertex at = new Vertex(100 * model.Layout.Locations.Count, 0, 0);
                model.Layout.AddGraph(new[] { at });
                location.GetSpace().SetPosition(at);
                model.Layout.AddObject(location);
            }
            string[] listed = null;
            Box(() => MainWindow.Call(planning, "ShowObjectProperties", new List<LocationData> { process }), f => f is Dialog_boxes.PropertyProcessLocation, box =>
            {
                C1FlexGrid destinations = Find<C1FlexGrid>(box, "netFlexGridOutputLocations");
                listed = Enumerable.Range(1, destinations.Rows.Count - 1).Select(r => Convert.ToString(destinations[r, 1])).ToArray();
                Type(Find<Control>(box, "textBoxMineArea"), "7");
            });
            Assert.Equal(7, process.Area);
            Assert.Equal(new[] { dump.ID, dump.ID }, process.OutputLocationIDs);
            Assert.Equal(2, listed.Count(d => d.StartsWith("dump")));
        }

        /// <summary>
        /// The activity cycles screen from its ribbon button, with a new cycle of the name holding the first activity offered.
        /// </summary>
        private ActivityForm NewCycle(string name)
        {
            MainWindow.Call(main, "ribbonButtonActivityCycles_Click", null, EventArgs.Empty);
            SimulationModelInfo modelInfo = (SimulationModelInfo)MainWindow.Get(main, "CurrentModel");
            ActivityForm cycles = (ActivityForm)modelInfo.SubScreensForSimulation.Single(s => s is ActivityForm);
            Application.DoEvents();
            GuidesTests.Answering(() => ((Button)cycles.Controls.Find("buttonNew", true)[0]).PerformClick(), f => f is InputForm, f =>
            {
                f.Controls.Find("textBoxAnswer", true)[0].Text = name;
                ((Button)f.AcceptButton).PerformClick();
            });
            ((ListBox)cycles.Controls.Find("listBoxAvailableActivities", true)[0]).SelectedIndex = 0;
            ((Button)cycles.Controls.Find("buttonAdd2Cycle", true)[0]).PerformClick();
            return cycles;
        }

        // The activity cycles screen (from its ribbon button) opens an activity's properties (Properties); the activity
        // set to need no vehicle is so in the cycle after OK.
        [Fact]
        public void ActivityPropertiesTakeAnEdit()
        {
            ActivityForm cycles = NewCycle("T1");
            ListView inCycle = (ListView)cycles.Controls.Find("listBoxActivitiesInCycle", true)[0];
            inCycle.Items[0].Selected = true;
            Application.DoEvents();
            string shown = Box(() => ((Button)cycles.Controls.Find("buttonProperties", true)[0]).PerformClick(), f => f is ActivityProperties.ActivityPropertiesForm,
                box =>
                {
                    Assert.True(Find<RadioButton>(box, "radioButtonNeedVehicle").Checked);
                    Find<RadioButton>(box, "radioButtonDontNeedVehicle").Checked = true;
                });
            ActivityCycle cycle = (ActivityCycle)MainWindow.Get(cycles, "CurrentCycle");
            Assert.EndsWith(cycle[0].ActivityName + " properties", shown);
            Assert.False(cycle[0].AreVehiclesNeeded);
        }

        // The same edit, closed with Cancel and kept by answering Yes to the save prompt (each prompt is answered Yes), is
        // in the cycle as after OK.
        [Fact]
        public void ActivityPropertiesKeepAnEditSavedAtCancel()
        {
            ActivityForm cycles = NewCycle("T1");
            ListView inCycle = (ListView)cycles.Controls.Find("listBoxActivitiesInCycle", true)[0];
            inCycle.Items[0].Selected = true;
            Application.DoEvents();
            System.Type messageBox = typeof(MessageBox).GetNestedType("MessageBoxForm", System.Reflection.BindingFlags.NonPublic);
            bool edited = false;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Visible && (messageBox.IsInstanceOfType(o) || (!edited && o is ActivityProperties.ActivityPropertiesForm)));
                    if (f == null)
                        return;
                    if (messageBox.IsInstanceOfType(f))
                    {
                        f.BeginInvoke((Action)(() => f.Controls.OfType<Button>().Single(b => b.Text == "Yes").PerformClick()));
                        return;
                    }
                    edited = true;
                    Find<RadioButton>(f, "radioButtonDontNeedVehicle").Checked = true;
                    f.BeginInvoke((Action)(() => Find<Button>(f, "buttonCancel").PerformClick()));
                };
                timer.Start();
                ((Button)cycles.Controls.Find("buttonProperties", true)[0]).PerformClick();
            }
            ActivityCycle cycle = (ActivityCycle)MainWindow.Get(cycles, "CurrentCycle");
            Assert.True(edited);
            Assert.False(cycle[0].AreVehiclesNeeded);
        }

        // The fleet screen shows the property control of the vehicle selected in its table, for each vehicle type the
        // new-vehicle dialog makes; a preparation time typed on its General page reaches the vehicle when the screen
        // is saved.
        [Fact]
        public void FleetVehiclePropertiesOfEachTypeTakeAnEdit()
        {
            SimulationModelInfo modelInfo = (SimulationModelInfo)MainWindow.Get(main, "CurrentModel");
            FleetForm fleet = (FleetForm)modelInfo.SubScreensForSimulation.Single(s => s is FleetForm);
            C1DockingTab tabs = (C1DockingTab)MainWindow.Get(main, "c1DockingTab1");
            tabs.SelectedIndex = tabs.TabPages.Cast<C1DockingTabPage>().ToList().FindIndex(p => SubScreenBase.FormTypeEnum.Fleet.Equals(p.Tag));
            List<MineVehicle> vehicles = new List<MineVehicle>();
            foreach (MineVehicle.VehicleTypeEnum type in Enum.GetValues(typeof(MineVehicle.VehicleTypeEnum)).Cast<MineVehicle.VehicleTypeEnum>().Distinct())
            {
                try
                {
                    vehicles.Add(DataStorage.CreateVehicle(type, MineVehicle.GetTypeName(type), Guid.NewGuid()));
                }
                catch (Exception)
                {
                    // A type the new-vehicle dialog does not make.
                }
            }
            foreach (MineVehicle vehicle in vehicles)
            {
                // As the fleet screen adds a vehicle.
                vehicle.MechanicalAvailability = new Availability();
                model.Vehicles.Add(vehicle);
            }
            fleet.LoadData(model);
            Application.DoEvents();
            C1FlexGrid table = (C1FlexGrid)fleet.Controls.Find("machineTable", true)[0];
            foreach (MineVehicle vehicle in vehicles)
            {
                // The vehicle's row is clicked: it alone is selected and becomes the current row.
                Row row = table.Rows.Cast<Row>().First(r => r.UserData is FleetForm.UserDataInfo && ((FleetForm.UserDataInfo)r.UserData).Vehicle == vehicle);
                foreach (Row r in table.Rows)
                    r.Selected = r == row;
                table.Select(row.SafeIndex, table.Cols.Fixed);
                Application.DoEvents();
                Control prepareTime = fleet.Controls.Find("textBoxPrepareTime", true).Single();
                ((TabControl)Ancestors(prepareTime).First(c => c is TabControl)).SelectedTab = (TabPage)Ancestors(prepareTime).First(c => c is TabPage);
                Type(prepareTime, "15");
                fleet.SaveData();
                Assert.True(15 * 60 == vehicle.GetMobilizationTime(MobilizeEnum.InitializationJobSite), vehicle.Name);
            }
            Assert.Equal(15, vehicles.Count);
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c))
                    yield return d;
            }
        }

        // A minerals grid of Zn and Pb whose Zn row is removed (Yes), nothing else edited: saving gives Pb (the save read the
        // rows only after a cell edit, so it gave none and the location lost all its minerals).
        [Fact]
        public void MineralRowRemovedWithoutAnEditLeavesTheOtherSaved()
        {
            MineralInfo zinc = new MineralInfo(-1) { Name = "Zn", MeasurementType = MineralInfo.MeasurementTypeEnum.Percent };
            MineralInfo lead = new MineralInfo(-1) { Name = "Pb", MeasurementType = MineralInfo.MeasurementTypeEnum.Percent };
            ModelDataHolder.DefinedMinerals.Add(zinc);
            ModelDataHolder.DefinedMinerals.Add(lead);
            try
            {
                MineralsControl minerals = new MineralsControl();
                minerals.LoadData(model.Settings, new MineralAmountList { new MineralAmount(zinc.GUID, 2), new MineralAmount(lead.GUID, 3) }, false);
                RemoveFirstMineralRow(minerals);
                string error;
                MineralAmountList saved = minerals.SaveData(out error);
                Assert.NotNull(saved);
                Assert.Equal(lead.GUID, Assert.Single(saved).MineralID);
            }
            finally
            {
                ModelDataHolder.DefinedMinerals.Remove(zinc);
                ModelDataHolder.DefinedMinerals.Remove(lead);
            }
        }

        // Two production main locations, the first with backfill on, the second without; VCR checked on their box and saved:
        // both take VCR and each keeps its own backfill (the second took the first's backfill too).
        [Fact]
        public void VcrCheckedKeepsEachMainsBackfill()
        {
            MasterLocationData[] mains = { new MasterLocationData { Name = "m1", LocationSpecificType = LocationEnum.Master, ActiveProductionModules = (int)ProductionTypeEnum.Backfill },
                new MasterLocationData { Name = "m2", LocationSpecificType = LocationEnum.Master } };
            foreach (LocationData location in mains)
            {
                Vertex at = new Vertex(100 * model.Layout.Locations.Count, 0, 0);
                model.Layout.AddGraph(new[] { at });
                location.GetSpace().SetPosition(at);
                model.Layout.AddObject(location);
            }
            VCRGeneral page = new VCRGeneral(mains.ToList<LocationData>(), model);
            ((CheckBox)page.Controls.Find("checkBoxVCR", true)[0]).Checked = true;
            string error;
            Assert.True(page.SaveData(out error), error);
            Assert.Equal(new[] { (int)ProductionTypeEnum.VCR | (int)ProductionTypeEnum.Backfill, (int)ProductionTypeEnum.VCR }, mains.Select(m => m.ActiveProductionModules));
        }
    }
}
