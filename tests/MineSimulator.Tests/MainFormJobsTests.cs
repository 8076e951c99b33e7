using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using MineSimulator.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class MainFormJobsTests
    {
        // As the fleet screen's PM button opens the dialog for a vehicle that has no schedule yet:
        // an hour PM typed in its first row is in the schedule OK hands back.
        [Fact]
        public void PMDialogOfANewVehicleTakesAnHourPM()
        {
            // MainForm's constructor sets its resource manager after the licence check; the dialog reads names from it.
            MainForm.rm = (System.Resources.ResourceManager)typeof(MainForm).Assembly.GetType("MineSimulator.MineSim")
                .GetProperty("ResourceManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            MineVehicle truck = DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Truck, "Truck", Guid.NewGuid());
            using (PMScheduleForm form = new PMScheduleForm(truck.PMscheduleData, SimulationModelManager.CreateNewModel(Guid.Empty).Settings))
            {
                form.Show();
                Application.DoEvents();
                C1FlexGrid grid = (C1FlexGrid)form.Controls.Find("pmTable", true)[0];
                string timeWord = grid.Cols[1].ComboList.Split('|')[1];
                foreach (var cell in new[] { Tuple.Create(1, timeWord), Tuple.Create(2, "500"), Tuple.Create(6, "2") })
                {
                    grid.Select(1, cell.Item1);
                    typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyPressEventArgs(cell.Item2[0]) });
                    grid.Editor.Text = cell.Item2;
                    grid.FinishEditing();
                }
                ((Button)form.Controls.Find("OK", true)[0]).PerformClick();
                PreventiveMaintenanceBase pm = form.PMSchedule[0].GetPM(0, false);
                Assert.Equal(PreventiveMaintenanceBase.PMTypeEnum.Time, pm.Type);
                Assert.Equal(500, pm.PeriodLength);
                Assert.Equal(7200, pm.TimeToPerformInSeconds);
            }
        }

        // MainForm_KeyUp hands a key to the planning screen, which gives it to its section list when the focus is
        // there: Delete clears the selected start date.
        [Fact]
        public void DeleteInThePlanningScreensSectionListClearsTheStartDate()
        {
            SimulationModelInfo modelInfo = SimulationTests.HaulingModel();
            PlanningForm planning = new PlanningForm(modelInfo.ModelData, modelInfo.VisibleItemsLists) { Dock = DockStyle.Fill };
            using (Form host = new Form { ClientSize = new System.Drawing.Size(800, 600) })
            {
                host.Controls.Add(planning);
                host.Show();
                // The section list is on the Planning tab (the screen opens on the tab last used).
                ((TabControl)planning.Controls.Find("tabControlDesignMode", true)[0]).SelectedIndex = 1;
                Application.DoEvents();
                C1FlexGrid grid = (C1FlexGrid)planning.Controls.Find("netFlexGridSections", true)[0];
                int col = grid.Cols.Cast<Column>().First(c => c.UserData is FieldInfo && ((FieldInfo)c.UserData).FieldType == FieldTypeEnum.StartDate).SafeIndex;
                grid[grid.Rows.Fixed, col] = new DateTime(2024, 1, 2);
                grid.Select(grid.Rows.Fixed, col);
                grid.Focus();
                Application.DoEvents();
                KeyEventArgs e = new KeyEventArgs(Keys.Delete);
                planning.KeyDownPressed(e);
                Assert.True(e.Handled);
                Assert.Null(grid[grid.Rows.Fixed, col]);
            }
        }
    }
}
