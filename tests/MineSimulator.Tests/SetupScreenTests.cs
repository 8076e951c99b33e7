using System;
using System.Linq;
using System.Windows.Forms;
using MineSimulator.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    // The setup screens as MainForm's CreateSetupForm makes them on a new model, their save
    // callbacks setting the global lists (the database write left out); an item added with New
    // reaches the list when MainForm's SaveDirtyForms saves the screen.
    public class SetupScreenTests
    {
        private static readonly ModelDataHolder Model = NewModel();

        private static ModelDataHolder NewModel()
        {
            // The resources MainForm's constructor hands on to the dialogs after the licence check.
            MainForm.rm = (System.Resources.ResourceManager)typeof(MainForm).Assembly.GetType("MineSimulator.MineSim")
                .GetProperty("ResourceManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            return new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model").ModelData;
        }

        [Fact]
        public void VehiclesScreenAddsAVehicle()
        {
            Run(new MachineForm(Model, list => ModelDataHolder.DefinedVehicles = list));
            Assert.Contains(ModelDataHolder.DefinedVehicles.Cast<MineVehicle>(), v => v.Name == "T1");
        }

        // Each vehicle type gets its own property box (the first in the list, Bolter, gets the
        // common one above).
        [Theory]
        [InlineData("Face drill rig")]
        [InlineData("Loader")]
        [InlineData("Truck")]
        [InlineData("Multi functional vehicle")]
        [InlineData("Continuous miner")]
        public void VehiclesScreenAddsAVehicleOfType(string type)
        {
            VehicleList saved = null;
            Run(new MachineForm(Model, list => saved = list), null, type);
            Assert.Equal(type, MineVehicle.GetTypeName(saved.Cast<MineVehicle>().Last().Type));
        }

        // A speed typed with a fraction is kept when the vehicle is shown again and another of
        // its values is edited.
        [Fact]
        public void VehiclesScreenKeepsAFractionalSpeed()
        {
            VehicleList saved = null;
            Run(new MachineForm(Model, list => saved = list), screen =>
            {
                ((C1.Win.C1Input.C1NumericEdit)screen.Controls.Find("textBoxSpeedUp", true)[0]).Value = 17.5;
                TreeView tree = (TreeView)screen.Controls.Find("treeViewVehicles", true)[0];
                TreeNode node = tree.SelectedNode;
                tree.SelectedNode = node.Parent;
                tree.SelectedNode = node;
                Application.DoEvents();
                // Another value is edited on the vehicle shown again.
                ((C1.Win.C1Input.C1NumericEdit)screen.Controls.Find("textBoxDeceleration", true)[0]).Value = 1.5;
            }, "Charger");
            MineVehicle veh = saved.Cast<MineVehicle>().Last(v => v.Name == "Charger");
            Assert.Equal(17.5, Model.Settings.ConvertFromMetersPerSecond(veh.SpeedUp), 6);
        }

        [Fact]
        public void FaceProfilesScreenAddsAProfile()
        {
            // The area typed for the new profile is still in its box when the model is saved.
            Run(new FaceProfileForm(Model, (list, active) => { ModelDataHolder.DefinedFaceProfiles = list; Model.ActiveFaceProfiles = active; }),
                screen => ((C1.Win.C1Input.C1TextBox)screen.Controls.Find("textBoxArea", true)[0]).Value = 33.0);
            Assert.Equal(33.0, ModelDataHolder.DefinedFaceProfiles.Last(f => f.Name == "T1").Area);
        }

        // With every profile active the model is handed null (all of them); Clear selection hands
        // it an empty list (none).
        [Fact]
        public void FaceProfilesActiveInTheModel()
        {
            FaceProfileList active = new FaceProfileList();
            Run(new FaceProfileForm(Model, (list, a) => active = a));
            Assert.Null(active);
            Run(new FaceProfileForm(Model, (list, a) => active = a), screen => ((Button)screen.Controls.Find("buttonClearSelection", true)[0]).PerformClick());
            Assert.Empty(active);
        }

        [Fact]
        public void ActivityCyclesScreenAddsACycle()
        {
            ActivityCycle available = new ActivityCycle(0);
            foreach (ActivityTypeEnum type in Enum.GetValues(typeof(ActivityTypeEnum)).Cast<ActivityTypeEnum>().Distinct())
                if (type != ActivityTypeEnum.User)
                    available.AddActivity(new Activity(type));
            Run(new ActivityForm(Model, available, ModelDataHolder.UserDefinedActivities,
                (list, userDefined, updateLocal) => { ModelDataHolder.DefinedActivityCycles = list; ModelDataHolder.UserDefinedActivities = userDefined; }),
                screen =>
                {
                    ((ListBox)screen.Controls.Find("listBoxAvailableActivities", true)[0]).SelectedIndex = 0;
                    ((Button)screen.Controls.Find("buttonAdd2Cycle", true)[0]).PerformClick();
                });
            Assert.Equal(1, ModelDataHolder.DefinedActivityCycles.Cast<ActivityCycle>().Single(c => c.Name == "T1").Count);
        }

        [Fact]
        public void ShiftSchedulesScreenAddsASchedule()
        {
            // Monday's first shift runs from 6 to 14:30.
            Run(new ShiftScheduleForm(Model, list => ModelDataHolder.DefinedShiftSchedules = list, list => ModelDataHolder.DefinedShiftExceptions = list),
                screen => { Grid(screen, "netFlexGridShiftData")[1, 1] = "6"; Grid(screen, "netFlexGridShiftData")[1, 2] = "14:30"; });
            Shift shift = ModelDataHolder.DefinedShiftSchedules.Cast<Shift>().Single(s => s.Name == "T1");
            Assert.Equal(new[] { 6 * 3600.0, 14.5 * 3600 }, new[] { shift.GetTimeInfo(0, 0).ShiftTimeInSeconds, shift.GetTimeInfo(0, 1).ShiftTimeInSeconds });
        }

        [Fact]
        public void RockPropertiesScreenAddsAProfile()
        {
            Run(new RockProfileForm(Model, (list, subTypes) => { ModelDataHolder.DefinedRockProperties = list; ModelDataHolder.DefinedRockSubTypes = subTypes; },
                ModelDataHolder.DefinedRockSubTypes));
            RockProfile rock = ModelDataHolder.DefinedRockProperties.Cast<RockProfile>().Single(r => r.Name == "T1");
            // One affection per activity type (the type enum's aliases are not counted twice).
            Assert.Equal(rock.Affection.Select(i => i.ActivityType).Distinct().Count(), rock.Affection.Length);
        }

        [Fact]
        public void OperatorCostsScreenAddsACost()
        {
            // The second period of the first day type starts at 7:45 and costs 120.
            Run(new OperatorCostForm(Model, list => ModelDataHolder.DefinedOperatorCosts = list),
                screen => { Grid(screen, "netFlexGridCosts")[2, 1] = "7:45"; Grid(screen, "netFlexGridCosts")[2, 3] = "120"; });
            OperatorCost cost = ModelDataHolder.DefinedOperatorCosts.Cast<OperatorCost>().Single(c => c.Name == "T1");
            Assert.Equal(new[] { 7.75, 7.75, 120 }, new[] { cost.CostData[0, 1], cost.CostData[1, 0], cost.CostData[1, 2] });
        }

        // A time is typed as whole hours, decimal hours (or h:mm, above); an hour past 24 is
        // refused and the period keeps its time.
        [Theory]
        [InlineData("8", 8.0)]
        [InlineData("7.5", 7.5)]
        [InlineData("25", 0.0)]
        public void OperatorCostTimeInput(string typed, double hours)
        {
            OperatorCostList saved = null;
            Run(new OperatorCostForm(Model, list => saved = list), screen => Grid(screen, "netFlexGridCosts")[2, 1] = typed);
            Assert.Equal(hours, saved.Cast<OperatorCost>().Last().CostData[1, 0]);
        }

        // Shows the screen, presses New, answers the name dialog with "T1" (a new vehicle: its type,
        // named by it), makes the edit and saves the (dirty) screen as MainForm's SaveDirtyForms
        // does: Verify, then SaveData.
        private static void Run(SubScreenBase screen, Action<SubScreenBase> edit = null, string vehicleType = null)
        {
            using (Form host = new Form { ClientSize = new System.Drawing.Size(1000, 700) })
            {
                screen.Dock = DockStyle.Fill;
                host.Controls.Add(screen);
                host.Show();
                Application.DoEvents();
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => (f is InputForm || f is NewMachine) && f.Visible);
                    if (form == null)
                        return;
                    Application.Idle -= idle;
                    form.Controls.Find(form is InputForm ? "textBoxAnswer" : "textBoxMake", true)[0].Text = vehicleType ?? "T1";
                    if (vehicleType != null)
                    {
                        ComboBox types = (ComboBox)form.Controls.Find("comboBoxType", true)[0];
                        types.SelectedIndex = types.FindStringExact(vehicleType);
                    }
                    ((Button)form.AcceptButton).PerformClick();
                };
                Application.Idle += idle;
                ((Button)screen.Controls.Find("buttonNew", true)[0]).PerformClick();
                Application.Idle -= idle;
                Assert.True(screen.Dirty);
                edit?.Invoke(screen);
                string error;
                screen.Verify(out error);
                screen.SaveData();
            }
        }

        private static C1.Win.C1FlexGrid.C1FlexGridBase Grid(Control screen, string name)
        {
            return (C1.Win.C1FlexGrid.C1FlexGridBase)screen.Controls.Find(name, true)[0];
        }
    }
}
