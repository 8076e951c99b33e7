using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using MineSimulator.Forms;
using SimBasics;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    /// <summary>
    /// The setup screens opened from their ribbon buttons on the main window (built behind the licence check), edited as a
    /// user edits them and saved as MainForm saves a model's screens (SaveDirtyForms).
    /// </summary>
    public class SetupScreensJobsTests : IDisposable
    {
        private readonly ScratchDatabase db = new ScratchDatabase();
        private readonly MainForm window;

        public SetupScreensJobsTests()
        {
            window = MainWindow.Create();
        }

        public void Dispose()
        {
            window.Dispose();
            db.Dispose();
            // The shift exceptions are shared by all models: an exception to a schedule of this test would be labelled in the next.
            ModelDataHolder.DefinedShiftExceptions = new ShiftExceptionsList();
        }

        private SimulationModelInfo Model => (SimulationModelInfo)MainWindow.Get(window, "CurrentModel");

        /// <summary>Presses the ribbon button and gives back the screen it shows.</summary>
        private T Open<T>(string ribbonButton) where T : SubScreenBase
        {
            MainWindow.Call(window, ribbonButton + "_Click", null, EventArgs.Empty);
            Application.DoEvents();
            return Model.SubScreensForSimulation.OfType<T>().Single();
        }

        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];

        /// <summary>Defines a vehicle of the type and make with the Vehicles screen's New dialog.</summary>
        private static void DefineVehicle(MachineForm screen, string make, string type)
        {
            Click<NewMachine>(screen, "buttonNew", d =>
            {
                Find<TextBox>(d, "textBoxMake").Text = make;
                ComboBox types = Find<ComboBox>(d, "comboBoxType");
                types.SelectedIndex = types.FindStringExact(type);
                ((Button)d.AcceptButton).PerformClick();
            });
        }

        /// <summary>Clicks the button; the first open form of type TDialog is answered by answer (which may press its button).</summary>
        private static void Click<TDialog>(Control screen, string button, Action<TDialog> answer) where TDialog : Form
        {
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    TDialog dialog = Application.OpenForms.OfType<TDialog>().FirstOrDefault(f => f.Visible);
                    if (dialog != null)
                    {
                        timer.Stop();
                        answer(dialog);
                    }
                };
                timer.Start();
                Find<Button>(screen, button).PerformClick();
            }
        }

        /// <summary>Saves the model's screens as MainForm does; each message the program's box shows is closed and given back.</summary>
        private string[] SaveDirtyForms() => Messages(() => MainWindow.Call(window, "SaveDirtyForms", Model));

        /// <summary>Runs the action; each message the program's box or a MessageBox shows meanwhile is closed and given back.</summary>
        private static string[] Messages(Action action)
        {
            List<string> messages = new List<string>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f is MessageDialog || f.GetType().Name == "MessageBoxForm")).ToList())
                    {
                        messages.Add(dialog is MessageDialog ? Find<Label>(dialog, "labelText").Text : (string)MainWindow.Get(dialog, "msgbox_text"));
                        dialog.Close();
                    }
                };
                timer.Start();
                action();
            }
            return messages.ToArray();
        }

        /// <summary>Clicks the screen's Remove button; the removal's question is answered Yes.</summary>
        private static void RemoveAnsweringYes(Control screen)
        {
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                    if (box != null)
                    {
                        timer.Stop();
                        box.DialogResult = DialogResult.Yes;
                    }
                };
                timer.Start();
                Find<Button>(screen, "buttonRemove").PerformClick();
            }
        }

        private static void ClickNew(Control screen, string name) =>
            Click<InputForm>(screen, "buttonNew", d => { Find<Control>(d, "textBoxAnswer").Text = name; ((Button)d.AcceptButton).PerformClick(); });

        // A loader and a truck added through the new-vehicle dialog are saved and come back when the database is opened again.
        [Fact]
        public void NewLoaderAndTruckAreSavedAndReadBack()
        {
            MachineForm screen = Open<MachineForm>("ribbonButtonVehicles");
            foreach (string type in new[] { "Loader", "Truck" })
                DefineVehicle(screen, "My " + type, type);
            Assert.Empty(SaveDirtyForms());
            Reopen();
            Assert.Equal(new[] { "Loader", "Truck" }, ModelDataHolder.DefinedVehicles.Cast<MineVehicle>().Where(v => v.Name.StartsWith("My "))
                .Select(v => MineVehicle.GetTypeName(v.Type)).OrderBy(n => n));
        }

        // A multi-functional vehicle saved, then its Functions... button on the Vehicles screen opens its dialog, Drilling and
        // Loading Blast (listed once) ticked and OK (on the screen) pressed while it is still selected are the functions the
        // saved vehicle keeps (the dialog threw a NullReferenceException on LoadingTransport, whose two sub-functions have no
        // names; then it listed every type; then the screen counted as unchanged, so Save did not write its box: none).
        [Fact]
        public void MultiFunctionalVehicleKeepsTheFunctionTickedInItsDialog()
        {
            MachineForm screen = Open<MachineForm>("ribbonButtonVehicles");
            DefineVehicle(screen, "MF", "Multi functional vehicle");
            Assert.Empty(SaveDirtyForms());
            bool okOnScreen = false;
            Click<Vehicle_Property_controls.FunctionsForm>(screen, "buttonFunctions", d =>
            {
                foreach (string function in new[] { "Drilling", "Loading Blast" })
                    Find<Control>(d, "panelMain").Controls.OfType<CheckBox>().Single(b => b.Text == function).Checked = true;
                Button ok = Find<Button>(d, "buttonOK");
                okOnScreen = Screen.FromControl(d).Bounds.Contains(ok.RectangleToScreen(ok.ClientRectangle));
                ok.PerformClick();
            });
            Assert.True(okOnScreen);
            Assert.Empty(SaveDirtyForms());
            Assert.Equal(new[] { ActivityTypeEnum.Drilling, ActivityTypeEnum.LoadingBlast },
                ModelDataHolder.DefinedVehicles.OfType<MultiFunctionalVehicle>().Single().Functions.Cast<FunctionInfo>().Select(f => f.FunctionType).ToArray());
        }

        // Two cycles, each with an activity, are saved to the database and come back when it is opened again.
        [Fact]
        public void TwoActivityCyclesAreSavedAndReadBack()
        {
            ActivityForm screen = Open<ActivityForm>("ribbonButtonActivityCycles");
            foreach (string name in new[] { "Cycle A", "Cycle B" })
            {
                ClickNew(screen, name);
                Find<ListBox>(screen, "listBoxAvailableActivities").SelectedIndex = 0;
                Find<Button>(screen, "buttonAdd2Cycle").PerformClick();
            }
            Assert.Empty(SaveDirtyForms());
            Reopen();
            Assert.Equal(new[] { 1, 1 }, new[] { "Cycle A", "Cycle B" }.Select(n => ModelDataHolder.DefinedActivityCycles.Cast<ActivityCycle>().Single(c => c.Name == n).Count));
        }

        // The Activity cycles screen offers each development activity under its type's name, and a cycle's row reads so (each
        // of the 19 read "New activity").
        [Fact]
        public void AvailableActivitiesAreNamedByTheirTypes()
        {
            ActivityForm screen = Open<ActivityForm>("ribbonButtonActivityCycles");
            ClickNew(screen, "Cycle A");
            ListBox available = Find<ListBox>(screen, "listBoxAvailableActivities");
            string[] offered = available.Items.Cast<object>().Select(Convert.ToString).ToArray();
            available.SelectedIndex = Array.IndexOf(offered, "Loading Blast");
            Find<Button>(screen, "buttonAdd2Cycle").PerformClick();
            Assert.Equal(19, offered.Distinct().Count());
            Assert.Contains("Drilling", offered);
            Assert.Equal("Loading Blast", Find<ListView>(screen, "listBoxActivitiesInCycle").Items[0].Text);
        }

        // New pressed over an item whose edit is still in the screen keeps the edit and selects the new item, whose edit is
        // kept too; the screens save without an error (face profiles, rock properties, shift schedules, operator costs).
        [Fact]
        public void NewOverAnEditedItemKeepsTheEdit()
        {
            string[] names = { "A", "B" };
            FaceProfileForm faces = Open<FaceProfileForm>("ribbonButtonFaceProfiles");
            foreach (string name in names)
            {
                ClickNew(faces, "Face " + name);
                TypeInto(Find<C1.Win.C1Input.C1TextBox>(faces, "textBoxArea"), name == "B" ? "33" : "22");
            }
            RockProfileForm rocks = Open<RockProfileForm>("ribbonButtonRockProperties");
            foreach (string name in names)
            {
                ClickNew(rocks, "Rock " + name);
                TypeInto(Find<C1.Win.C1Input.C1TextBox>(rocks, "textBoxFillFactorBucket"), name == "B" ? "77" : "66");
            }
            ShiftScheduleForm shifts = Open<ShiftScheduleForm>("ribbonButtonShiftSchedules");
            C1FlexGrid shiftTimes = Find<C1FlexGrid>(shifts, "netFlexGridShiftData");
            foreach (string name in names)
            {
                ClickNew(shifts, "Shift " + name);
                TypeInto(Find<C1.Win.C1Input.C1TextBox>(shifts, "textBoxShiftBreakVariation"), name == "B" ? "7" : "6");
                Type(shiftTimes, shiftTimes.Rows.Fixed, shiftTimes.Cols.Fixed, "6:00");
                Type(shiftTimes, shiftTimes.Rows.Fixed, shiftTimes.Cols.Fixed + 1, "14:00");
            }
            OperatorCostForm costs = Open<OperatorCostForm>("ribbonButtonOperatorCosts");
            C1FlexGrid costGrid = Find<C1FlexGrid>(costs, "netFlexGridCosts");
            foreach (string name in names)
            {
                ClickNew(costs, "Cost " + name);
                Type(costGrid, costGrid.Rows.Fixed, costGrid.Cols["Cost"].SafeIndex, name == "B" ? "55" : "44");
            }
            Assert.Empty(SaveDirtyForms());
            Assert.Equal(new[] { 22.0, 33.0 }, new[] { "A", "B" }.Select(n => ModelDataHolder.DefinedFaceProfiles.Single(f => f.Name == "Face " + n).Area));
            Assert.Equal(new[] { 66, 77 }, new[] { "A", "B" }.Select(n => ModelDataHolder.DefinedRockProperties.Cast<RockProfile>().Single(r => r.Name == "Rock " + n).GetFillFactor(true)));
            Assert.Equal(new[] { 360, 420 }, new[] { "A", "B" }.Select(n => ModelDataHolder.DefinedShiftSchedules.Single(s => s.Name == "Shift " + n).MealBreakVariation));
            Assert.Equal(new[] { 44.0, 55.0 }, new[] { "A", "B" }.Select(n => ModelDataHolder.DefinedOperatorCosts.Cast<OperatorCost>().Single(c => c.Name == "Cost " + n).CostData[0, 2]));
        }

        // The shift and operator cost screens' time grids stand in their screens, large enough to show their first day,
        // once a new item shows them.
        [Fact]
        public void TimeGridsStandInTheirScreens()
        {
            SubScreenBase shifts = Open<ShiftScheduleForm>("ribbonButtonShiftSchedules");
            ClickNew(shifts, "Shift A");
            SubScreenBase costs = Open<OperatorCostForm>("ribbonButtonOperatorCosts");
            ClickNew(costs, "Cost A");
            Application.DoEvents();
            foreach (C1FlexGrid grid in new[] { Find<C1FlexGrid>(shifts, "netFlexGridShiftData"), Find<C1FlexGrid>(costs, "netFlexGridCosts") })
            {
                Assert.True(grid.Parent.RectangleToScreen(grid.Bounds).Contains(grid.RectangleToScreen(grid.ClientRectangle)), grid.Name);
                Assert.True(grid.ClientSize.Height > grid.Rows[grid.Rows.Fixed].Bottom, grid.Name);
            }
        }

        // Two disturbance configurations, each with a window, are listed by their names, saved and read back; the days picked
        // in a window's Weekdays drop-down, which shows every day and closes on a click outside it, show in its cell and are
        // read back. A third, removed with its new window unsaved, leaves the other two as they were.
        [Fact]
        public void TwoDisturbanceConfigurationsAreSavedAndReadBack()
        {
            LightVehicleDisturbanceForm screen = Open<LightVehicleDisturbanceForm>("ribbonButtonDisturbances");
            C1FlexGrid windows = Find<C1FlexGrid>(screen, "netFlexGridDisturbanceData");
            foreach (string name in new[] { "Config A", "Config B" })
            {
                ClickNew(screen, name);
                Find<Button>(screen, "buttonAddNewTime").PerformClick();
                Type(windows, 1, windows.Cols["Frequency"].SafeIndex, name == "Config B" ? "600" : "900");
            }
            PickDays(windows, 1, DayOfWeek.Monday, DayOfWeek.Wednesday);
            Assert.Equal("Mon,Wed", windows.GetDataDisplay(1, windows.Cols["Weekdays"].SafeIndex));
            ClickNew(screen, "Config C");
            Find<Button>(screen, "buttonAddNewTime").PerformClick();
            RemoveAnsweringYes(screen);
            ListBox list = Find<ListBox>(screen, "listBoxConfigurations");
            Assert.Equal(new[] { "Config A", "Config B" }, list.Items.Cast<object>().Select(list.GetItemText));
            Assert.Empty(SaveDirtyForms());
            Reopen();
            Assert.Equal(new[] { 900.0, 600.0 }, new[] { "Config A", "Config B" }
                .Select(n => ModelDataHolder.DefinedLightVehicleDisturbances.Single(c => c.Name == n).Single().TimeBetweenDisturbancesInSeconds));
            Assert.Equal(new[] { "Monday", "Wednesday" }, ModelDataHolder.DefinedLightVehicleDisturbances.Single(c => c.Name == "Config B").Single().ValidDays.Select(d => d.ToString()));
        }

        // Add on the fleet after the face profiles screen was saved with every profile active (the model's active list
        // null) adds the vehicle, whose Type cell names its defined vehicle.
        [Fact]
        public void FleetAddsAVehicleAfterTheFaceProfilesWereSaved()
        {
            ClickNew(Open<FaceProfileForm>("ribbonButtonFaceProfiles"), "Face A");
            DefineVehicle(Open<MachineForm>("ribbonButtonVehicles"), "Hauler", "Truck");
            Assert.Empty(SaveDirtyForms());
            Assert.Null(Model.ModelData.ActiveFaceProfiles);
            Click<AddVehicles>(Tab<FleetForm>(), "buttonAdd", d =>
            {
                d.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<DataGridView>()).Single().Rows[0].Cells[1].Value = 1;
                ((Button)d.AcceptButton).PerformClick();
            });
            Assert.Equal(new[] { "Hauler-1" }, Model.ModelData.Vehicles.Cast<MineVehicle>().Select(v => v.Name));
            C1FlexGrid machines = Find<C1FlexGrid>(Tab<FleetForm>(), "machineTable");
            Assert.Equal("Truck (Hauler)", machines[machines.Rows.Fixed, "Type"]);
        }

        // Two face profiles made on a new model (both active) and a drill rig added to the fleet: the rig's Times page has a row
        // for each in its drilling time grid ("Failed to compare two elements in the array" left it none), and a time typed for
        // each (F1 120 min, F2 150 min) is the rig's for its own profile when the screens are saved (before a run had set the
        // simulator's face profiles both went in under ID -1, so F2's replaced F1's: one entry, under F1's GUID, of 150 min).
        [Fact]
        public void FleetTimesPageKeepsATimeForEachFaceProfile()
        {
            FaceProfileList defined = ModelDataHolder.DefinedFaceProfiles;
            try
            {
                ClickNew(Open<FaceProfileForm>("ribbonButtonFaceProfiles"), "F1");
                ClickNew(Open<FaceProfileForm>("ribbonButtonFaceProfiles"), "F2");
                DefineVehicle(Open<MachineForm>("ribbonButtonVehicles"), "Rig", "Face drill rig");
                Assert.Empty(SaveDirtyForms());
                Click<AddVehicles>(Tab<FleetForm>(), "buttonAdd", d =>
                {
                    d.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<DataGridView>()).Single().Rows[0].Cells[1].Value = 2;
                    ((Button)d.AcceptButton).PerformClick();
                });
                C1FlexGrid machines = Find<C1FlexGrid>(Tab<FleetForm>(), "machineTable");
                Control page = FleetVehiclePage("Times");
                Assert.Empty(Messages(() => VehicleTimesTests.Choose(machines, 2)));
                C1FlexGrid drilling = Find<C1FlexGrid>(page, "netFlexGridTimes");
                Assert.Equal(new object[] { "F1", "F2" }, Enumerable.Range(drilling.Rows.Fixed, drilling.Rows.Count - drilling.Rows.Fixed).Select(r => drilling[r, 0]));
                Type(drilling, drilling.Rows.Fixed, 1, "120");
                Type(drilling, drilling.Rows.Fixed + 1, 1, "150");
                Assert.Empty(SaveDirtyForms());
                MineVehicle rig = Model.ModelData.Vehicles.Cast<MineVehicle>().Single(v => Equals(v.Name, machines[2, "VehicleName"]));
                Assert.Equal(new double?[] { 120 * 60, 150 * 60 }, new[] { "F1", "F2" }
                    .Select(n => rig.ActivityTimes.GetDistribution(ModelDataHolder.DefinedFaceProfiles.Single(p => p.Name == n).GUID)?.ValueList[0]));
            }
            finally
            {
                ModelDataHolder.DefinedFaceProfiles = defined;
            }
        }

        // A loader and a truck added to the fleet from their defined vehicles, their investment and fuel costs typed on the
        // vehicle cost screen and saved from the ribbon: the screen of the model opened again shows them.
        [Fact]
        public void FleetVehicleCostsAreSavedAndReadBack()
        {
            foreach (string type in new[] { "Loader", "Truck" })
                DefineVehicle(Open<MachineForm>("ribbonButtonVehicles"), type == "Loader" ? "LHD-1" : "TRK-1", type);
            Assert.Empty(SaveDirtyForms());
            object outArg;
            string error;
            Assert.True(DataStorage.Instance.SaveData(db, new object[] { Model.ModelData, new History(-1, "Costs", "Mine", "User", DateTime.Today), false, false }, out outArg, out error), error);
            OpenSaved();
            Click<AddVehicles>(Tab<FleetForm>(), "buttonAdd", d =>
            {
                foreach (DataGridViewRow row in d.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<DataGridView>()).Single().Rows)
                    row.Cells[1].Value = 1;
                ((Button)d.AcceptButton).PerformClick();
            });
            string[] names = { "LHD-1-1", "TRK-1-1" };
            C1FlexGrid costs = Find<C1FlexGrid>(Tab<VehicleCostForm>(), "netFlexGridCosts");
            Func<string, int> row = name => Enumerable.Range(costs.Rows.Fixed, costs.Rows.Count - costs.Rows.Fixed).Single(r => Equals(costs[r, "VehicleName"], name));
            foreach (string name in names)
            {
                Type(costs, row(name), costs.Cols["InvCost"].SafeIndex, name == "LHD-1-1" ? "500000" : "750000");
                Type(costs, row(name), costs.Cols["Fuel"].SafeIndex, name == "LHD-1-1" ? "40" : "55");
            }
            Assert.Empty(Messages(() => MainWindow.Call(window, "ribbonButtonSave_Click", null, EventArgs.Empty)));
            OpenSaved();
            costs = Find<C1FlexGrid>(Tab<VehicleCostForm>(), "netFlexGridCosts");
            Assert.Equal(new[] { "500000/40", "750000/55" }, names.Select(n => costs[row(n), "InvCost"] + "/" + costs[row(n), "Fuel"]));
        }

        // Normal chosen as the general settings' work time distribution, advanced shift schedules and availability and the search
        // for the closest vehicle ticked, the third work mode chosen and an LG seed typed, saved from the ribbon, are what the
        // screen of the model opened again shows, after the search and the seed, which all models share, went back to a new
        // start's. So is a value set on each page of the Model options dialog its Edit button opens, OK'd: time data collected
        // during travel; area 1's availability, constant MTBF 100 h and MTTR 2 h, enabled; the middle CM work option, idling
        // away from the current location, the development sequence tested, locations not released during breaks and the
        // shortest distance searched; a 5 minute activity switch time; 3 trucks at most, switched instantly, and a 20 s
        // penalty; the second meeting mode, the rolling resistance (3 %) passed on the way.
        [Fact]
        public void GeneralSettingsAreSavedAndReadBack()
        {
            object outArg;
            string error;
            Assert.True(DataStorage.Instance.SaveData(db, new object[] { Model.ModelData, new History(-1, "Settings", "Mine", "User", DateTime.Today), false, false }, out outArg, out error), error);
            OpenSaved();
            GeneralSettingsForm screen = Tab<GeneralSettingsForm>();
            ComboBox types = Find<ComboBox>(screen, "comboBoxWorkTimeDistribution");
            types.SelectedIndex = types.FindStringExact("Normal");
            string[] boxes = { "checkBoxUseAdvancedShiftScheduling", "checkBoxUseAdvancedAvailability", "checkBoxSearchForClosestVehicle" };
            foreach (string box in boxes)
                Find<CheckBox>(screen, box).Checked = true;
            Find<ComboBox>(screen, "comboBoxWorkMode").SelectedIndex = 2;
            Find<C1.Win.C1Input.C1NumericEdit>(screen, "textBoxLGSeed").Value = 12345;
            string[] refused = null;
            Click<Dialog_boxes.OptionDialog>(screen, "buttonEditModelOptions", d =>
            {
                Find<CheckBox>(OptionsPage(d, "Statistics"), "checkBoxCollectTimeDataDuringTravel").Checked = true;
                Control page = OptionsPage(d, "Area availability");
                foreach (ComboBox distributions in new[] { Find<ComboBox>(page, "comboBoxDistributionMtbf"), Find<ComboBox>(page, "comboBoxDistributionMttr") })
                    distributions.SelectedIndex = distributions.FindStringExact("Constant");
                C1FlexGrid areas = Find<C1FlexGrid>(page, "netFlexGridAreaAvailabilities");
                Type(areas, 2, areas.Cols["MineArea"].SafeIndex, "1");
                Type(areas, 2, 2, "100");
                Type(areas, 2, 3, "2");
                MainWindow.Click(areas, areas.GetCellRect(2, areas.Cols["Enable"].SafeIndex));
                MainWindowJobsTests.WaitFor(() => Equals(areas[2, "Enable"], true));
                page = OptionsPage(d, "Sim. logic");
                Find<TrackBar>(page, "trackBarWorkOptionWhenAlone").Value = 1;
                Find<CheckBox>(page, "checkBoxPerformIdleAtCurrentLocation").Checked = false;
                Find<CheckBox>(page, "checkBoxTestDevelopmentSequence").Checked = true;
                Find<ComboBox>(page, "comboBoxLockMode").SelectedIndex = 1;
                Find<CheckBox>(page, "checkBoxSearchShortestDistanceWithinSamePriority").Checked = true;
                page = OptionsPage(d, "Sim. logic2");
                Find<CheckBox>(page, "checkBoxEnableActivitySwitchTime").Checked = true;
                Type(Find<C1FlexGrid>(page, "netFlexGridTime"), 1, 1, "5");
                page = OptionsPage(d, "Truck settings");
                Find<CheckBox>(page, "checkBoxUnlimitedTrucksPerLocation").Checked = false;
                TypeInto(Find<C1.Win.C1Input.C1NumericEdit>(page, "textBoxMaximumTrucksToAssign"), "3");
                Find<CheckBox>(page, "checkBoxTruckSwitchIsInstant").Checked = true;
                TypeInto(Find<C1.Win.C1Input.C1NumericEdit>(page, "textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed"), "20");
                page = OptionsPage(d, "Haulway settings");
                Find<Control>(page, "textBoxRolling").Focus();
                Find<ComboBox>(page, "comboBoxMeetingModeForVehicles").Focus();
                Find<ComboBox>(page, "comboBoxMeetingModeForVehicles").SelectedIndex = 1;
                refused = Messages(() => ((Button)d.AcceptButton).PerformClick());
                // A page that refuses OK keeps the dialog open: it is cancelled, and the test fails on the page's message.
                if (d.DialogResult != DialogResult.OK)
                    d.DialogResult = DialogResult.Cancel;
            });
            Assert.Empty(refused);
            Assert.Empty(Messages(() => MainWindow.Call(window, "ribbonButtonSave_Click", null, EventArgs.Empty)));
            GeneralSettings.SearchForBestVehicle = false;
            SimCore.CDistribution.LCGSeed = 0;
            OpenSaved();
            screen = Tab<GeneralSettingsForm>();
            Assert.Equal("Normal", Find<ComboBox>(screen, "comboBoxWorkTimeDistribution").Text);
            Assert.All(boxes, box => Assert.True(Find<CheckBox>(screen, box).Checked, box));
            Assert.Equal(2, Find<ComboBox>(screen, "comboBoxWorkMode").SelectedIndex);
            Assert.Equal(12345L, Convert.ToInt64(Find<C1.Win.C1Input.C1NumericEdit>(screen, "textBoxLGSeed").Value));
            string shown = null;
            Click<Dialog_boxes.OptionDialog>(screen, "buttonEditModelOptions", d =>
            {
                Control logic = OptionsPage(d, "Sim. logic"), truck = OptionsPage(d, "Truck settings");
                C1FlexGrid areas = Find<C1FlexGrid>(OptionsPage(d, "Area availability"), "netFlexGridAreaAvailabilities");
                shown = string.Join(" ", Find<CheckBox>(OptionsPage(d, "Statistics"), "checkBoxCollectTimeDataDuringTravel").Checked,
                    areas[2, "Enable"], areas[2, "MineArea"], areas[2, 2], areas[2, 3], Find<TrackBar>(logic, "trackBarWorkOptionWhenAlone").Value,
                    Find<CheckBox>(logic, "checkBoxPerformIdleAtCurrentLocation").Checked, Find<CheckBox>(logic, "checkBoxTestDevelopmentSequence").Checked,
                    Find<ComboBox>(logic, "comboBoxLockMode").SelectedIndex, Find<CheckBox>(logic, "checkBoxSearchShortestDistanceWithinSamePriority").Checked,
                    Find<CheckBox>(OptionsPage(d, "Sim. logic2"), "checkBoxEnableActivitySwitchTime").Checked, Find<C1FlexGrid>(OptionsPage(d, "Sim. logic2"), "netFlexGridTime")[1, 1],
                    Find<CheckBox>(truck, "checkBoxUnlimitedTrucksPerLocation").Checked, Find<C1.Win.C1Input.C1NumericEdit>(truck, "textBoxMaximumTrucksToAssign").Value,
                    Find<CheckBox>(truck, "checkBoxTruckSwitchIsInstant").Checked, Find<C1.Win.C1Input.C1NumericEdit>(truck, "textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed").Value,
                    Find<ComboBox>(OptionsPage(d, "Haulway settings"), "comboBoxMeetingModeForVehicles").SelectedIndex, Find<Control>(OptionsPage(d, "Haulway settings"), "textBoxRolling").Text);
                ((Button)d.CancelButton).PerformClick();
            });
            Assert.Equal("True True 1 100 2 1 False True 1 True True 5 False 3 True 20 1 3 %", shown);
            GeneralSettings.SearchForBestVehicle = false;
            SimCore.CDistribution.LCGSeed = 0;
        }

        // An exponential activity switch time (its one value, 5 minutes) typed on the options' Sim. logic2 page is taken on OK.
        [Fact]
        public void ExponentialActivitySwitchTimeIsTakenOnOK()
        {
            string[] refused = null;
            Click<Dialog_boxes.OptionDialog>(Tab<GeneralSettingsForm>(), "buttonEditModelOptions", d =>
            {
                Control page = OptionsPage(d, "Sim. logic2");
                Find<CheckBox>(page, "checkBoxEnableActivitySwitchTime").Checked = true;
                ComboBox types = Find<ComboBox>(page, "comboBoxDistributionType");
                types.SelectedIndex = types.FindStringExact("Exponential");
                Type(Find<C1FlexGrid>(page, "netFlexGridTime"), 1, 1, "5");
                refused = Messages(() => ((Button)d.AcceptButton).PerformClick());
                if (d.DialogResult != DialogResult.OK)
                    d.DialogResult = DialogResult.Cancel;
            });
            Assert.Empty(refused);
            Assert.Equal(new[] { 300.0 }, Model.ModelData.Settings.ActivitySwitchTimeForVehicles.FindDistribution(DistributionInfo.DistributionEnum.Exponential).ValueList);
        }

        // The general settings' Report period list names each report period once.
        [Fact]
        public void ReportPeriodListShowsEachPeriodOnce()
        {
            ComboBox periods = Find<ComboBox>(Tab<GeneralSettingsForm>(), "comboBoxReportLength");
            Assert.Equal(new[] { "One Day", "One Week", "One Month", "Three Month", "One Year" }, periods.Items.Cast<object>().Select(periods.GetItemText));
        }

        // A truck added to the fleet of a saved model, "Can work autonomous" ticked on its Advanced page and its extra repair
        // time made Normal, 30 and 5 minutes, saved from the ribbon: the page of the model opened again shows them.
        [Fact]
        public void AutonomousSettingsAreSavedAndReadBack()
        {
            DefineVehicle(Open<MachineForm>("ribbonButtonVehicles"), "TRK-1", "Truck");
            Assert.Empty(SaveDirtyForms());
            object outArg;
            string error;
            Assert.True(DataStorage.Instance.SaveData(db, new object[] { Model.ModelData, new History(-1, "Autonomous", "Mine", "User", DateTime.Today), false, false }, out outArg, out error), error);
            OpenSaved();
            Click<AddVehicles>(Tab<FleetForm>(), "buttonAdd", d =>
            {
                d.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<DataGridView>()).Single().Rows[0].Cells[1].Value = 1;
                ((Button)d.AcceptButton).PerformClick();
            });
            Control autonomous = FleetVehiclePage("Advanced");
            Find<CheckBox>(autonomous, "checkBoxAutonomous").Checked = true;
            ComboBox distributions = Find<ComboBox>(autonomous, "comboBoxDistributionType");
            distributions.SelectedIndex = distributions.FindStringExact("Normal");
            C1FlexGrid time = Find<C1FlexGrid>(autonomous, "netFlexGridFixTime");
            Type(time, 1, 1, "30");
            Type(time, 1, 2, "5");
            Assert.Empty(Messages(() => MainWindow.Call(window, "ribbonButtonSave_Click", null, EventArgs.Empty)));
            OpenSaved();
            autonomous = FleetVehiclePage("Advanced");
            time = Find<C1FlexGrid>(autonomous, "netFlexGridFixTime");
            Assert.True(Find<CheckBox>(autonomous, "checkBoxAutonomous").Checked);
            Assert.Equal("Normal", Find<ComboBox>(autonomous, "comboBoxDistributionType").Text);
            Assert.Equal("30/5", time[1, 1] + "/" + time[1, 2]);
        }

        // The Preferred activity list on a fleet loader's General page names each activity it offers.
        [Fact]
        public void PreferredActivityListNamesTheActivities()
        {
            DefineVehicle(Open<MachineForm>("ribbonButtonVehicles"), "LHD-1", "Loader");
            Assert.Empty(SaveDirtyForms());
            Click<AddVehicles>(Tab<FleetForm>(), "buttonAdd", d =>
            {
                d.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<DataGridView>()).Single().Rows[0].Cells[1].Value = 1;
                ((Button)d.AcceptButton).PerformClick();
            });
            ComboBox preferred = Find<ComboBox>(FleetVehiclePage("General"), "comboBoxPreferredActivity");
            Assert.Equal(new[] { "NoActivity", "LoadingTransport", "FaceCleaning", "Cleaning" }, preferred.Items.Cast<object>().Select(preferred.GetItemText));
        }

        // A loader, a truck and a continuous miner added to the fleet from their defined vehicles: each one chosen, its General
        // page names the allowed activities beside their check boxes.
        [Fact]
        public void FleetVehicleGeneralPageNamesItsActivities()
        {
            foreach (string type in new[] { "Loader", "Truck", "Continuous miner" })
                DefineVehicle(Open<MachineForm>("ribbonButtonVehicles"), type == "Loader" ? "LHD-1" : type == "Truck" ? "TRK-1" : "CM-1", type);
            Assert.Empty(SaveDirtyForms());
            FleetForm fleet = Tab<FleetForm>();
            Click<AddVehicles>(fleet, "buttonAdd", d =>
            {
                foreach (DataGridViewRow row in d.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<DataGridView>()).Single().Rows)
                    row.Cells[1].Value = 1;
                ((Button)d.AcceptButton).PerformClick();
            });
            C1FlexGrid machines = Find<C1FlexGrid>(fleet, "machineTable");
            foreach (string name in new[] { "TRK-1-1", "LHD-1-1", "CM-1-1" })
            {
                VehicleTimesTests.Choose(machines, Enumerable.Range(machines.Rows.Fixed, machines.Rows.Count - machines.Rows.Fixed).Single(r => Equals(machines[r, "VehicleName"], name)));
                Assert.Equal(name == "LHD-1-1" ? new[] { "All", "Loading Transport", "Face Cleaning", "Cleaning" } : name == "TRK-1-1" ? new[] { "All", "Loading Transport", "Backfill" }
                    : new[] { "All", "Continuous Mining", "Loading Transport", "Bolting", "Meshing", "Shotcreting" },
                    Find<Controls.AllowedActivitiesControl>(fleet, "allowedActivitiesControlDevelopment").Controls.OfType<CheckBox>().Select(b => b.Text));
            }
        }

        // A continuous miner and a truck added to the fleet; the miner's own page (CM) open, the truck chosen: its own page
        // (Truck) is selected and shown, its Tramming Capacity box on it (the page stayed hidden, empty under its header).
        [Fact]
        public void FleetShowsTheOwnPageOfTheVehicleChosenNext()
        {
            foreach (string type in new[] { "Continuous miner", "Truck" })
                DefineVehicle(Open<MachineForm>("ribbonButtonVehicles"), type == "Truck" ? "TRK-1" : "CM-1", type);
            Assert.Empty(SaveDirtyForms());
            Click<AddVehicles>(Tab<FleetForm>(), "buttonAdd", d =>
            {
                foreach (DataGridViewRow row in d.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<DataGridView>()).Single().Rows)
                    row.Cells[1].Value = 1;
                ((Button)d.AcceptButton).PerformClick();
            });
            Assert.Equal("CM", FleetVehiclePage("CM").Text);
            C1FlexGrid machines = Find<C1FlexGrid>(Tab<FleetForm>(), "machineTable");
            VehicleTimesTests.Choose(machines, Enumerable.Range(machines.Rows.Fixed, machines.Rows.Count - machines.Rows.Fixed).Single(r => Equals(machines[r, "VehicleName"], "TRK-1-1")));
            TabPage page = Find<TabControl>(Tab<FleetForm>(), "c1DockingTab1").SelectedTab;
            Control capacity = Find<Control>(page, "textBoxTrammingCapacity");
            Assert.Equal("Truck", page.Text);
            Assert.True(capacity.Visible, "the Truck page is not shown");
            Assert.True(page.RectangleToScreen(page.ClientRectangle).Contains(capacity.RectangleToScreen(capacity.ClientRectangle)));
        }

        // "abc" typed as a mineral's value is reported when the model's screens are saved; the screen opened after it is still saved.
        [Fact]
        public void BadMineralValueIsReported()
        {
            MineralForm minerals = Open<MineralForm>("ribbonButtonMinerals");
            AttributeForm attributes = Open<AttributeForm>("ribbonButtonAttributes");
            C1FlexGrid grid = Find<C1FlexGrid>(minerals, "netFlexGridMinerals");
            Type(grid, grid.Rows.Count - 1, 0, "Gold");
            Type(grid, 1, 2, "abc");
            ClickNew(attributes, "Zone");
            string message = Assert.Single(SaveDirtyForms());
            Assert.Contains("At row 2, the mineral value is invalid", message);
            Assert.Contains(ModelDataHolder.DefinedAttributes.Cast<AttributeDefinition>(), a => a.Name == "Zone");
        }

        // A haul model opened; a seed, a vehicle name, an investment cost and a drift's material cost typed into the general
        // settings, fleet, vehicle cost and material cost screens and saved from the ribbon are in the model and in the model
        // opened again.
        [Fact]
        public void SubScreenEditsReachTheModelAndTheSavedModel()
        {
            MaterialInfo wagon = new MaterialInfo(Guid.NewGuid(), MaterialInfo.MaterialType.transportMaterial) { Name = "Wagon" };
            ModelDataHolder.DefinedMaterials.Add(wagon);
            try
            {
                EditSubScreens(wagon);
            }
            finally
            {
                ModelDataHolder.DefinedMaterials.Remove(wagon);
            }
        }

        private void EditSubScreens(MaterialInfo wagon)
        {
            SimulationModelInfo haul = SimulationTests.HaulingModel();
            object outArg;
            string error;
            Assert.True(DataStorage.Instance.SaveData(db, new object[] { haul.ModelData, new History(-1, "Haulage", "Mine", "User", DateTime.Today), false, false }, out outArg, out error), error);
            OpenSaved();

            GeneralSettingsForm general = Tab<GeneralSettingsForm>();
            TypeInto(Find<C1.Win.C1Input.C1TextBox>(general, "textBoxMCGSeed"), "4711");
            FleetForm fleet = Tab<FleetForm>();
            C1FlexGrid machines = Find<C1FlexGrid>(fleet, "machineTable");
            string truck = Model.ModelData.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck).Name;
            int truckRow = Enumerable.Range(machines.Rows.Fixed, machines.Rows.Count - machines.Rows.Fixed).Single(r => Equals(machines[r, "VehicleName"], truck));
            Type(machines, truckRow, machines.Cols["VehicleName"].SafeIndex, "Hauler");
            VehicleCostForm vehicleCosts = Tab<VehicleCostForm>();
            C1FlexGrid costs = Find<C1FlexGrid>(vehicleCosts, "netFlexGridCosts");
            int costRow = Enumerable.Range(costs.Rows.Fixed, costs.Rows.Count - costs.Rows.Fixed).Single(r => Equals(costs[r, "VehicleName"], "Hauler"));
            Type(costs, costRow, costs.Cols["InvCost"].SafeIndex, "500000");
            MaterialCostForm materialCosts = Tab<MaterialCostForm>();
            C1FlexGrid perDrift = Find<C1FlexGrid>(materialCosts, "netFlexGridCosts");
            Type(perDrift, perDrift.Rows.Count - 1, perDrift.Cols.Count - 1, "12");
            string driftName = ((SectionData)perDrift.Cols[perDrift.Cols.Count - 1].UserData).Name;

            Assert.Empty(Messages(() => MainWindow.Call(window, "ribbonButtonSave_Click", null, EventArgs.Empty)));
            foreach (ModelDataHolder model in new[] { Model.ModelData, OpenSaved().ModelData })
            {
                Assert.Equal(4711, model.Settings.MGSeed);
                MineVehicle hauler = model.Vehicles.Cast<MineVehicle>().Single(v => v.Type == MineVehicle.VehicleTypeEnum.Truck);
                Assert.Equal("Hauler", hauler.Name);
                Assert.Equal(500000, ((VehicleCost)hauler.Costs.FindCost(null, false)).InvestmentCost);
                SectionData drift = model.Layout.GetSections().Cast<SectionData>().Single(d => d.Name == driftName);
                Assert.Equal(12, Convert.ToDouble(drift.MaterialCosts.FindMaterial(wagon.GUID).Cost.FindCost(null, true)), 6);
            }
        }

        // An operator cost whose second period starts at 7:45, saved with the model from the ribbon, reads 07:45 on the
        // screen of the model opened again, once chosen in its list (the screen shows the first cost by name).
        [Fact]
        public void OperatorCostTimeIsSavedAndReadBack()
        {
            object outArg;
            string error;
            Assert.True(DataStorage.Instance.SaveData(db, new object[] { Model.ModelData, new History(-1, "Costs", "Mine", "User", DateTime.Today), false, false }, out outArg, out error), error);
            OpenSaved();
            OperatorCostForm screen = Open<OperatorCostForm>("ribbonButtonOperatorCosts");
            ClickNew(screen, "Night");
            Type(Find<C1FlexGrid>(screen, "netFlexGridCosts"), 2, 1, "7:45");
            Assert.Empty(Messages(() => MainWindow.Call(window, "ribbonButtonSave_Click", null, EventArgs.Empty)));
            OpenSaved();
            screen = Open<OperatorCostForm>("ribbonButtonOperatorCosts");
            ListBox list = Find<ListBox>(screen, "listBoxOperatorCosts");
            list.SelectedIndex = list.FindStringExact("Night");
            Assert.Equal("07:45", Find<C1FlexGrid>(screen, "netFlexGridCosts")[2, "StartTime"]);
        }

        // Two operator costs made on the screen, a period time typed for the second and that cost then removed: the first is
        // chosen and saved without a message, the removed one gone (before: the removed cost's edit stayed pending, the choice
        // snapped back and the save failed).
        [Fact]
        public void OperatorCostRemovedWithAnEditLeavesTheOtherSaved()
        {
            OperatorCostForm screen = Open<OperatorCostForm>("ribbonButtonOperatorCosts");
            ClickNew(screen, "Kept");
            ClickNew(screen, "Gone");
            ListBox list = Find<ListBox>(screen, "listBoxOperatorCosts");
            list.SelectedIndex = list.FindStringExact("Gone");
            Type(Find<C1FlexGrid>(screen, "netFlexGridCosts"), 2, 1, "7:45");
            RemoveAnsweringYes(screen);
            list.SelectedIndex = list.FindStringExact("Kept");
            Assert.Equal(list.FindStringExact("Kept"), list.SelectedIndex);
            Assert.Empty(SaveDirtyForms());
            Assert.Contains(ModelDataHolder.DefinedOperatorCosts.Cast<OperatorCost>(), c => c.Name == "Kept");
            Assert.DoesNotContain(ModelDataHolder.DefinedOperatorCosts.Cast<OperatorCost>(), c => c.Name == "Gone");
        }

        // As above on the rock properties screen: a profile removed with an edit in the screen, the other one is then chosen and
        // saved without a message, the removed one gone (before: the removed profile's edit stayed pending, the choice snapped
        // back and the save failed).
        [Fact]
        public void RockProfileRemovedWithAnEditLeavesTheOtherSaved()
        {
            RockProfileForm screen = Open<RockProfileForm>("ribbonButtonRockProperties");
            ClickNew(screen, "Kept");
            ClickNew(screen, "Gone");
            ListBox list = Find<ListBox>(screen, "listBoxRockProfiles");
            list.SelectedIndex = list.FindStringExact("Gone");
            TypeInto(Find<C1.Win.C1Input.C1TextBox>(screen, "textBoxFillFactorBucket"), "66");
            RemoveAnsweringYes(screen);
            list.SelectedIndex = list.FindStringExact("Kept");
            Assert.Equal(list.FindStringExact("Kept"), list.SelectedIndex);
            Assert.Empty(SaveDirtyForms());
            Assert.Contains(ModelDataHolder.DefinedRockProperties.Cast<RockProfile>(), r => r.Name == "Kept");
            Assert.DoesNotContain(ModelDataHolder.DefinedRockProperties.Cast<RockProfile>(), r => r.Name == "Gone");
        }

        // A rolling shift made on the shift screen of the haul model, a week of its Day shift (06-14) and a week of Short (06-08),
        // given to the vehicles: over 14 days the dump receives 310-315 t a day in the first week, 75-80 t in the second (the
        // run stopped at its start).
        [Fact]
        public void RollingShiftWorksItsWeeksInTurn()
        {
            ModelDataHolder model = Haulage();
            ShiftScheduleForm screen = Open<ShiftScheduleForm>("ribbonButtonShiftSchedules");
            Click<InputForm>(screen, "buttonNewRolling", d => { Find<Control>(d, "textBoxAnswer").Text = "Roll"; ((Button)d.AcceptButton).PerformClick(); });
            ListBox available = Find<ListBox>(screen, "listBoxAvailableShifts");
            foreach (string name in new[] { "Day", "Short" })
            {
                available.SelectedIndex = available.FindStringExact(name);
                Find<Button>(screen, "buttonAddRollingShift").PerformClick();
            }
            Assert.Empty(SaveDirtyForms());
            foreach (MineVehicle vehicle in model.Vehicles)
                vehicle.ShiftScheduleGUID = ModelDataHolder.DefinedShiftSchedules.Single(s => s.Name == "Roll").GUID;
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(14);
            Assert.Empty(Run());
            long[] days = DumpedPerDay(model);
            Assert.All(days.Skip(1).Take(6), t => Assert.InRange(t, 310000, 315000));
            Assert.All(days.Skip(7), t => Assert.InRange(t, 75000, 80000));
            // Saved, it is a schedule an exception can name (its label looked in the list the screen opened with: "Cannot add
            // shift exception").
            ListBox schedules = Find<ListBox>(screen, "listBoxShiftSchedules");
            schedules.SelectedIndex = schedules.FindStringExact("Day");
            Click<InputForm>(screen, "buttonNewDefinedException", d => { Find<Control>(d, "textBoxAnswer").Text = "Rolled"; ((Button)d.AcceptButton).PerformClick(); });
            Assert.Empty(Messages(() => Click<ShiftExceptionForm>(screen, "buttonNewException", d =>
            {
                ((ComboBox)MainWindow.Get(d, "comboBoxType")).SelectedItem = ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule;
                ComboBox shifts = (ComboBox)MainWindow.Get(d, "comboBoxShift");
                shifts.SelectedItem = shifts.Items.Cast<Shift>().Single(s => s.Name == "Roll");
                ((Button)d.AcceptButton).PerformClick();
            })));
        }

        // The shift exception box offers the kinds the run takes, Free and OtherSchedule; day 2 of the haul model's Day shift
        // under the Short schedule (an exception list chosen for the shift) is listed and worked as Short, over 72 h (the box
        // offered nine kinds; adding one but Free threw "Cannot add shift exception...", and the day was worked as Day).
        [Fact]
        public void OtherScheduleExceptionIsListedAndWorked()
        {
            ModelDataHolder model = Haulage();
            ShiftScheduleForm screen = Open<ShiftScheduleForm>("ribbonButtonShiftSchedules");
            ListBox schedules = Find<ListBox>(screen, "listBoxShiftSchedules");
            schedules.SelectedIndex = schedules.FindStringExact("Day");
            Click<InputForm>(screen, "buttonNewDefinedException", d => { Find<Control>(d, "textBoxAnswer").Text = "Short day"; ((Button)d.AcceptButton).PerformClick(); });
            object[] offered = null;
            Assert.Empty(Messages(() => Click<ShiftExceptionForm>(screen, "buttonNewException", d =>
            {
                ComboBox types = (ComboBox)MainWindow.Get(d, "comboBoxType"), shifts = (ComboBox)MainWindow.Get(d, "comboBoxShift");
                offered = types.Items.Cast<object>().ToArray();
                types.SelectedItem = ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule;
                ((DateTimePicker)MainWindow.Get(d, "dateTimePickerStart")).Value = new DateTime(2024, 1, 2);
                ((DateTimePicker)MainWindow.Get(d, "dateTimePickerEnd")).Value = new DateTime(2024, 1, 3);
                shifts.SelectedItem = shifts.Items.Cast<Shift>().Single(s => s.Name == "Short");
                ((Button)d.AcceptButton).PerformClick();
            })));
            Assert.Equal(new object[] { ShiftExceptionItem.ExceptionTypeEnum.Free, ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule }, offered);
            Assert.Single(Find<ListBox>(screen, "listBoxExceptions").Items);
            ComboBox lists = Find<ComboBox>(screen, "comboBoxShiftException");
            lists.SelectedIndex = lists.FindStringExact("Short day");
            Assert.Empty(SaveDirtyForms());
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddHours(72);
            Assert.Empty(Run());
            Assert.InRange(DumpedPerDay(model)[1], 75000, 80000);
        }

        // The shift exception box names each shift schedule it offers as the exception list does (it showed the type's name,
        // "SyvoLia.Baseclasses.Shift", for each: its Format handler never ran).
        [Fact]
        public void ExceptionBoxNamesTheShiftSchedules()
        {
            Haulage();
            string[] shown = null;
            Click<ShiftExceptionForm>(Open<ShiftScheduleForm>("ribbonButtonShiftSchedules"), "buttonNewException", d =>
            {
                ComboBox shifts = (ComboBox)MainWindow.Get(d, "comboBoxShift");
                shown = shifts.Items.Cast<object>().Select(shifts.GetItemText).ToArray();
                d.Close();
            });
            Assert.Equal(new[] { "Shift schedule Short", "Shift schedule Day" }, shown);
        }

        // A time of day pasted into the shift grid as hours and minutes is kept in seconds: 14:30 on Monday's shift end of the
        // Day schedule is 52200 s (an afternoon time was skipped by the 12-hour pattern, 06:30 kept as 6 s).
        [Fact]
        public void PastedClockTimeIsKeptInSeconds()
        {
            Haulage();
            ShiftScheduleForm screen = Open<ShiftScheduleForm>("ribbonButtonShiftSchedules");
            ListBox schedules = Find<ListBox>(screen, "listBoxShiftSchedules");
            schedules.SelectedIndex = schedules.FindStringExact("Day");
            C1FlexGrid grid = Find<C1FlexGrid>(screen, "netFlexGridShiftData");
            grid.Select(grid.Rows.Fixed, grid.Cols.Fixed + 1);
            Clipboard.SetText("14:30");
            MainWindow.Call(screen, "Paste");
            Assert.Equal(14.5 * 3600, ((Shift)MainWindow.Get(screen, "SelectedShift")).GetTimeInfo(0, 1).ShiftTimeInSeconds);
        }

        /// <summary>The haul model of SimulationTests as the current model, as New gives a model and the user draws it, reported
        /// by the day; its Day shift schedule and a second, Short (06-08 each day), are the only ones defined.</summary>
        private ModelDataHolder Haulage()
        {
            ModelDataHolder.DefinedShiftSchedules = new ShiftList();
            Shift shortShift = new Shift(ShiftTypeEnum.Valid, Guid.Empty) { Name = "Short" };
            for (int day = 0; day < 7; day++)
            {
                shortShift.SetTime(day, 0, new ShiftTimeInfo(6 * 3600, ShiftTimeTypeEnum.Start));
                shortShift.SetTime(day, 1, new ShiftTimeInfo(8 * 3600, ShiftTimeTypeEnum.ShiftEnd));
            }
            ModelDataHolder.DefinedShiftSchedules.Add(shortShift);
            MainWindow.Call(window, "AddSimulationModel", SimulationTests.HaulingModel());
            Model.ModelData.Settings.ReportPeriod = ReportLengthEnum.OneDay;
            return Model.ModelData;
        }

        /// <summary>Runs the current model behind the licence check until the window unlocks it; each message shown meanwhile
        /// is closed and given back.</summary>
        private string[] Run() => Messages(() =>
        {
            MainWindowJobsTests.RunBehindTheLicenceCheck(window, Model);
            MainWindowJobsTests.WaitFor(() => Model.InterfaceLocked == LockTypeEnum.None);
        });

        /// <summary>The ore the dump received on each day of the run.</summary>
        private static long[] DumpedPerDay(ModelDataHolder model) =>
            model.Results.Layout.Locations.Single(l => l.Name == "dump").StatisticPeriodicRecievedKilos.Select(a => a.Amount[(int)RockTypeEnum.Ore]).ToArray();

        /// <summary>Clicks the current model's tab of the screen type and gives back the screen.</summary>
        private T Tab<T>() where T : SubScreenBase
        {
            T screen = Model.SubScreensForSimulation.OfType<T>().Single();
            C1.Win.C1Command.C1DockingTab tabs = (C1.Win.C1Command.C1DockingTab)MainWindow.Get(window, "c1DockingTab1");
            tabs.SelectedIndex = tabs.TabPages.Cast<C1.Win.C1Command.C1DockingTabPage>().ToList().FindIndex(p => screen.FormType.Equals(p.Tag));
            Application.DoEvents();
            Assert.True(screen.Visible, typeof(T).Name);
            return screen;
        }

        /// <summary>Chooses the fleet's first vehicle as a click on its row does and shows the vehicle's page of that name.</summary>
        private Control FleetVehiclePage(string name)
        {
            C1FlexGrid machines = Find<C1FlexGrid>(Tab<FleetForm>(), "machineTable");
            machines.Rows[machines.Rows.Fixed].Selected = true;
            machines.Select(machines.Rows.Fixed, machines.Cols["VehicleName"].SafeIndex);
            Application.DoEvents();
            TabControl pages = Find<TabControl>(Tab<FleetForm>(), "c1DockingTab1");
            pages.SelectedIndex = pages.TabPages.Cast<TabPage>().ToList().FindIndex(p => p.Text == name);
            Application.DoEvents();
            return pages.SelectedTab;
        }

        /// <summary>Shows the Model options dialog's page of that name, as a click on its tab does.</summary>
        private static Control OptionsPage(Form dialog, string name)
        {
            TabControl pages = dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<TabControl>()).Single();
            pages.SelectedIndex = pages.TabPages.Cast<TabPage>().ToList().FindIndex(p => p.Text == name);
            Application.DoEvents();
            return pages.SelectedTab;
        }

        /// <summary>Opens the saved model as LoadDialog opens the history chosen in its file dialog, and gives back the current model.</summary>
        private SimulationModelInfo OpenSaved()
        {
            History history = DataStorage.Instance.GetHistory(false).Cast<History>().Single();
            object outArg;
            string error;
            Assert.True(DataStorage.Instance.OpenData(db, new object[] { history }, out outArg, out error), error);
            MainWindow.Call(window, "AddSimulationModel", new SimulationModelInfo((ModelDataHolder)outArg, history.Savename) { SaveInfo = history });
            Application.DoEvents();
            return Model;
        }

        /// <summary>Types text into a box and presses Enter, as a user does.</summary>
        private static void TypeInto(C1.Win.C1Input.C1TextBox box, string text)
        {
            box.Focus();
            box.Text = text;
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        /// <summary>Types text into a grid cell, as a key press there starts the edit.</summary>
        private static void Type(C1FlexGrid grid, int row, int col, string text)
        {
            grid.Select(row, col);
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyPressEventArgs(text[0]) });
            grid.Editor.Text = text;
            grid.FinishEditing();
        }

        /// <summary>Opens the row's Weekdays drop-down as a key press there does, leaves only the days' boxes checked and closes it
        /// with a click on the column's header, as the X server hands on a user's click; every day's box shows whole in it. A
        /// drop-down the click leaves open is closed after two seconds and fails the test.</summary>
        private static void PickDays(C1FlexGrid grid, int row, params DayOfWeek[] days)
        {
            int ticks = 0;
            bool whole = false;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Control control = (Control)MainWindow.Get(MainWindow.Get(grid.Cols["Weekdays"].Editor, "editor"), "WeekdayControl");
                    if (!(control.Parent is ToolStripDropDown dropDown))
                        return;
                    if (++ticks == 40)
                        dropDown.Close();
                    if (ticks > 1)
                        return;
                    whole = control.Controls.OfType<CheckBox>().All(b => dropDown.RectangleToScreen(dropDown.ClientRectangle).Contains(b.RectangleToScreen(b.ClientRectangle)));
                    foreach (CheckBox box in control.Controls.OfType<CheckBox>())
                        box.Checked = days.Contains((DayOfWeek)((box.Name.Last() - '0') % 7));
                    MainWindow.Click(grid, grid.GetCellRect(0, grid.Cols["Weekdays"].SafeIndex));
                };
                timer.Start();
                grid.Select(row, grid.Cols["Weekdays"].SafeIndex);
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyPressEventArgs(' ') });
                Application.DoEvents();
            }
            Assert.True(whole, "a day's box lies outside the drop-down");
            Assert.InRange(ticks, 1, 39);
        }

        private static void Reopen()
        {
            DataStorage.DatabaseSettings settings = DataStorage.CurrentDataBase;
            ModelDataHolder.DefinedVehicles = new VehicleList();
            ModelDataHolder.DefinedActivityCycles = new ActivityCycleList();
            string error;
            Assert.True(DataStorage.Instance.SetDatabase(settings, true, out error), error);
        }
    }
}
