using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using MineSimulator.Controls;
using MineSimulator.Forms;
using MineSimulator.Vehicle_Property_controls;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class VehicleTimesTests : IDisposable
    {
        private readonly ScratchDatabase db = new ScratchDatabase();

        public void Dispose()
        {
            db.Dispose();
        }

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        // A face profile defined before the model was made, two drill rigs added to the model's fleet; the Times
        // page open, the first rig chosen, its drilling time typed into the face profile's row (150 min), the screen
        // saved as MainForm saves it: the rig's process draws the drilling time from the rig's ActivityTimes (a new
        // model held no face profile active, and the page had no row for it).
        [Fact]
        public void DrillingTimeTypedOnTheFleetScreenIsTheOneTheDrillRigDraws()
        {
            FaceProfile face = new FaceProfile(Guid.Empty);
            ModelDataHolder.DefinedFaceProfiles.Add(face);
            VehicleList defined = ModelDataHolder.DefinedVehicles;
            ModelDataHolder.DefinedVehicles = new VehicleList { DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Drillrig, "Drill", Guid.Empty) };
            try
            {
                ModelDataHolder model = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model").ModelData;
                FleetForm screen = new FleetForm(model, model.Settings.UseEasyShiftScheduling, model.Settings.UseEasyAvailability, name => { });
                using (Form host = new Form { ClientSize = new System.Drawing.Size(1200, 800) })
                {
                    screen.Dock = DockStyle.Fill;
                    host.Controls.Add(screen);
                    host.Show();
                    Application.DoEvents();
                    using (Timer timer = new Timer { Interval = 50 })
                    {
                        timer.Tick += (s, e) =>
                        {
                            AddVehicles dialog = Application.OpenForms.OfType<AddVehicles>().FirstOrDefault();
                            if (dialog != null)
                            {
                                timer.Stop();
                                Descendants(dialog).OfType<DataGridView>().First().Rows[0].Cells[1].Value = 2;
                                dialog.AcceptButton.PerformClick();
                            }
                        };
                        timer.Start();
                        ((Button)screen.Controls.Find("buttonAdd", true)[0]).PerformClick();
                    }
                    C1FlexGridBase vehicles = (C1FlexGridBase)screen.Controls.Find("machineTable", true)[0];
                    Choose(vehicles, 2);
                    TabControl pages = Descendants(screen).OfType<C1.Win.C1Command.C1DockingTab>().Single();
                    pages.SelectedIndex = pages.TabPages.Cast<TabPage>().ToList().FindIndex(p => p.Text == "Times");
                    Application.DoEvents();
                    Choose(vehicles, 1);
                    // The drilling time grid (the rig's first activity) has a row for the face profile.
                    NETFlexGrid.NETFlexGrid grid = (NETFlexGrid.NETFlexGrid)Descendants(Descendants(screen).OfType<VehicleActivityTimesPropertyControl>().Single())
                        .OfType<ActivityTimesControl>().First().Controls.Find("netFlexGridTimes", true)[0];
                    Assert.Equal(2, grid.Rows.Count);
                    for (int col = 1; col < grid.Cols.Count; col++)
                    {
                        grid.Select(1, col);
                        typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyPressEventArgs('1') });
                        grid.Editor.Text = "150";
                        grid.FinishEditing();
                    }
                    string error;
                    Assert.True(screen.Verify(out error), error);
                    screen.SaveData();
                }
                DrillrigVehicle drill = (DrillrigVehicle)model.Vehicles[0];
                Assert.All(drill.ActivityTimes.GetDistribution(face.GUID).ValueList, v => Assert.Equal(150 * 60, v));
            }
            finally
            {
                ModelDataHolder.DefinedVehicles = defined;
                ModelDataHolder.DefinedFaceProfiles.Remove(face);
            }
        }

        /// <summary>
        /// Chooses the vehicle in the row as a click on it does.
        /// </summary>
        internal static void Choose(C1FlexGridBase vehicles, int row)
        {
            for (int i = vehicles.Rows.Fixed; i < vehicles.Rows.Count; i++)
                vehicles.Rows[i].Selected = i == row;
            vehicles.Row = row;
            Application.DoEvents();
        }
    }
}
