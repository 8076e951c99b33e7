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
            Run(new MachineForm(Model, list => ModelDataHolder.DefinedVehicles = list), typeof(NewMachine), "textBoxMake", "IDOK");
            Assert.Contains(ModelDataHolder.DefinedVehicles.Cast<MineVehicle>(), v => v.Name == "T1");
        }

        [Fact]
        public void FaceProfilesScreenAddsAProfile()
        {
            Run(new FaceProfileForm(Model, (list, active) => { ModelDataHolder.DefinedFaceProfiles = list; Model.ActiveFaceProfiles = active; }));
            Assert.Contains(ModelDataHolder.DefinedFaceProfiles, f => f.Name == "T1");
        }

        [Fact]
        public void ActivityCyclesScreenAddsACycle()
        {
            ActivityCycle available = new ActivityCycle(0);
            foreach (ActivityTypeEnum type in Enum.GetValues(typeof(ActivityTypeEnum)))
                if (type != ActivityTypeEnum.User)
                    available.AddActivity(new Activity(type));
            Run(new ActivityForm(Model, available, ModelDataHolder.UserDefinedActivities,
                (list, userDefined, updateLocal) => { ModelDataHolder.DefinedActivityCycles = list; ModelDataHolder.UserDefinedActivities = userDefined; }));
            Assert.Contains(ModelDataHolder.DefinedActivityCycles.Cast<ActivityCycle>(), c => c.Name == "T1");
        }

        [Fact]
        public void ShiftSchedulesScreenAddsASchedule()
        {
            Run(new ShiftScheduleForm(Model, list => ModelDataHolder.DefinedShiftSchedules = list, list => ModelDataHolder.DefinedShiftExceptions = list));
            Assert.Contains(ModelDataHolder.DefinedShiftSchedules.Cast<Shift>(), s => s.Name == "T1");
        }

        [Fact]
        public void RockPropertiesScreenAddsAProfile()
        {
            Run(new RockProfileForm(Model, (list, subTypes) => { ModelDataHolder.DefinedRockProperties = list; ModelDataHolder.DefinedRockSubTypes = subTypes; },
                ModelDataHolder.DefinedRockSubTypes));
            Assert.Contains(ModelDataHolder.DefinedRockProperties.Cast<RockProfile>(), r => r.Name == "T1");
        }

        [Fact]
        public void OperatorCostsScreenAddsACost()
        {
            Run(new OperatorCostForm(Model, list => ModelDataHolder.DefinedOperatorCosts = list));
            Assert.Contains(ModelDataHolder.DefinedOperatorCosts.Cast<OperatorCost>(), c => c.Name == "T1");
        }

        // Shows the screen, presses New, answers the name dialog with "T1" and saves the screen.
        private static void Run(SubScreenBase screen, Type dialog = null, string box = "textBoxAnswer", string ok = "buttonOK")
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
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType() == (dialog ?? typeof(InputForm)) && f.Visible);
                    if (form == null)
                        return;
                    Application.Idle -= idle;
                    form.Controls.Find(box, true)[0].Text = "T1";
                    ((Button)form.Controls.Find(ok, true)[0]).PerformClick();
                };
                Application.Idle += idle;
                ((Button)screen.Controls.Find("buttonNew", true)[0]).PerformClick();
                Application.Idle -= idle;
                Assert.True(screen.Dirty);
                screen.SaveData();
            }
        }
    }
}
