using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Extensions;
using PelviNor;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class AnimationFormTests
    {
        // A truck at the dump drives a long drift to its idle place. The animation window is made
        // as MainForm makes it on SimulationReadyEvent (work list of sections, endpoints and
        // vehicles); a move of the run handed to the window (as the manager's animation callback
        // does) reaches its animator, which moves the truck along the drift.
        [Fact]
        public void AnimationWindowMovesTheVehiclesOfTheRun()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            ModelDataHolder model = modelInfo.ModelData;
            model.Settings.PerformIdleAtCurrentLocation = false;
            model.Settings.SimStartDate = new DateTime(2024, 1, 1);
            model.Settings.SimEndDate = model.Settings.SimStartDate.AddHours(1);
            Vertex a = new Vertex(0, 0, 0), b = new Vertex(20000, 0, 0);
            Drifts.Add(model.Layout, a, b);
            LocationData dump = new RecipientLocationData { Name = "dump", Type = BaseLocation.LocationTypeEnum.Recipient };
            LocationData idle = new LocationData { Name = "idle", Type = BaseLocation.LocationTypeEnum.HP };
            dump.GetSpace().SetPosition(a);
            idle.GetSpace().SetPosition(b);
            model.Layout.AddObject(dump);
            model.Layout.AddObject(idle);
            // MainForm made the model's planning screen first; it sets the scene's section defaults.
            Form planning = new Form();
            planning.Controls.Add(new Forms.PlanningForm(model, modelInfo.VisibleItemsLists));
            planning.Show();
            MineVehicle truck = new TruckVehicle(false, Guid.Empty) { Name = "truck", Type = MineVehicle.VehicleTypeEnum.Truck, IdleLocationID = idle.ID, StartSettings = new VehicleStartSettings { StartPositionID = dump.ID } };
            model.Vehicles.Add(truck);
            AnimationForm window = null;
            LayoutData shown = null;
            MovingObject vehicle = new MovingObject(truck.Name);
            SimulationModelManager.SimulationReadyDelegate ready = (simulationID, modelData, lookup) =>
            {
                shown = SimulationModelManager.CreateAnimationLayout(modelData);
                Dictionary<Guid, object> elements = new Dictionary<Guid, object>();
                DriveDevelopment.DevHandler devHandler = new DriveDevelopment.DevHandler(shown);
                foreach (SectionData section in shown.Sections)
                    elements.Add(section.ID, devHandler.InitDevelopment(section, false));
                foreach (Vertex v in shown.GetAllEndpoints())
                {
                    Guid id = lookup.GetLocIDFromVertexID(v.ID);
                    elements.Add(id == Guid.Empty ? v.ID : id, new SimVertexInfo(v, id == Guid.Empty ? null : shown.FindLocation(id)));
                }
                elements.Add(truck.ID, new Transport.Movable(vehicle));
                window = new AnimationForm(false, null);
                window.AddSimulationModel(modelInfo, simulationID, shown, new[] { vehicle }, elements);
                window.Show();
            };
            LookupTable table = new LookupTable();
            table.AddLocations(model.Layout);
            ready(Guid.NewGuid(), model, table);
            // The window opens at the size it was saved with, which the form's auto-scaling would widen.
            Assert.Equal(Convert.ToInt32(SyvoLia.Core.Settings.SettingsRepository.Read("Animation", "WindowWidth", 576)), window.Width);
            // Each item of the four toolbars at the window's bottom lies inside their dock, or behind its toolbar's overflow
            // button there; clicked through the X server, Show top, then Show front turn the animation view.
            Control dock = window.Controls.Find("c1CommandDockTools", true)[0];
            foreach (ToolStrip bar in dock.Controls.OfType<ToolStrip>())
                foreach (ToolStripItem item in bar.Items.Cast<ToolStripItem>().Where(i => i.Available))
                    Assert.True(dock.RectangleToScreen(dock.ClientRectangle).Contains(bar.RectangleToScreen((item.IsOnOverflow ? bar.OverflowButton : item).Bounds)), item.Text);
            ToolStrip show = (ToolStrip)dock.Controls["c1ToolBarShow"];
            foreach (Projection side in new[] { Projection.Top, Projection.Front })
            {
                MainWindow.Click(show, show.Items[side == Projection.Top ? 2 : 0].Bounds);
                MainWindowJobsTests.WaitFor(() => Ribbon3DCommandsTests.Guis(window).Single().ModelView.GetViews()[0].GetProjection() == side);
            }
            window.UpdateAnimation(model.ModelID, new[] { new SimEvent(SimEvent.EventTypeEnum.Truck, SimEvent.SimEventEnum.VehicleMove, truck.ID) { ID2 = dump.ID, ID3 = idle.ID, Data = 5000.0 } });
            Application.DoEvents();
            Assert.Contains(vehicle, shown.GetVehicles());
            Assert.Same(shown.FindVector(a.ID), vehicle.GetSpace().GetPosition());
            Assert.InRange(vehicle.GetSpace().GetTransform()[3], 1, 20000);
            window.Close();
            // Closing the window keeps its view configuration for the model.
            Assert.NotNull(model.UserData[101]);
            planning.Close();
        }

        // The grid's line interval set on the 3D properties' Background grid page of a model's animation
        // window, the window closed and opened again: it applies the view configuration it was closed
        // with, grid settings and all, and logs no warning.
        [Fact]
        public void AnimationWindowOpenedAgainAppliesItsSavedViewConfiguration()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            // MainForm made the model's planning screen first.
            Form planning;
            Ribbon3DCommandsTests.Open(modelInfo, out planning);
            Func<DeveloperGUI> open = () =>
            {
                AnimationForm window = new AnimationForm(false, null);
                window.AddSimulationModel(modelInfo, Guid.NewGuid(), SimulationModelManager.CreateAnimationLayout(modelInfo.ModelData), new MovingObject[0], new Dictionary<Guid, object>());
                window.Show();
                return Ribbon3DCommandsTests.Guis(window).Single();
            };
            DeveloperGUI gui = open();
            gui.TriggerEvent(CommandsAndStates.Setting3DProperties);
            SettingsMultiControl settings = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<SettingsMultiControl>()).Single();
            TreeView pages = settings.Controls.OfType<TreeView>().Single();
            pages.SelectedNode = pages.Nodes.Cast<TreeNode>().Single(n => n.Text == "Background grid");
            settings.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<GridControl>()).Single().Controls[0].Controls.OfType<NumericUpDown>().ElementAt(1).Value = 25;
            ((Button)settings.Controls.Find("buttonAccept", true)[0]).PerformClick();
            gui.FindForm().Close();
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            gui = open();
            Console.SetOut(console);
            Assert.Equal(25, ((Grid)gui.ModelView.ViewFeatureSet[(int)ViewFeatures.GRID]).GetLineInterval());
            Assert.DoesNotContain("Warning", log.ToString());
            gui.FindForm().Close();
            planning.Close();
        }
    }
}
