using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Extensions;
using PelviNor;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

// The screens share the program's statics (the simulator, the model manager, the planning lists'
// sort thread): the tests of this assembly run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MineSimulator.Tests
{
    public class AnimationFormTests
    {
        // A truck at the dump drives a long drift to its idle place. On SimulationReadyEvent the
        // animation window is made as MainForm makes it (work list of sections, endpoints and
        // vehicles); the run's updates reach its animator, which moves the truck along the drift.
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
            ManualResetEvent done = new ManualResetEvent(false);
            SimulationModelManager.SimulationReadyEvent += ready;
            string error;
            Guid started = SimulationModelManager.StartSimulation(model, null, (s, id, client, msg) => done.Set(), new SimulationStartInfo(false, false, Guid.Empty, true), out error);
            SimulationModelManager.SimulationReadyEvent -= ready;
            Assert.True(model.ModelID == started, error);
            for (int i = 0; i < 500 && !done.WaitOne(0); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(window.Visible && done.WaitOne(0));
            Assert.Contains(vehicle, shown.GetVehicles());
            Assert.Same(shown.FindVector(a.ID), vehicle.GetSpace().GetPosition());
            Assert.InRange(vehicle.GetSpace().GetTransform()[3], 1, 20000);
            window.Close();
            planning.Close();
            SimulationModelManager.ClearAll();
        }
    }
}
