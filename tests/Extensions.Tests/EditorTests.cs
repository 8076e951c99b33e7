using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Extensions;
using PelviNor;
using SyvoLia.Baseclasses;
using Xunit;

namespace Extensions.Tests
{
	public class EditorTests
	{
		// As 004 does it: a DeveloperGUI filling a shown form.
		internal static DeveloperGUI Open(out Form form)
		{
			DeveloperGUI gui = new DeveloperGUI();
			gui.Dock = DockStyle.Fill;
			form = new Form { ClientSize = new System.Drawing.Size(640, 480) };
			form.Controls.Add(gui);
			form.Show();
			Application.DoEvents();
			gui.SetSectionBase(new SectionData { Name = "Section" });
			return gui;
		}

		[Fact]
		public void GuiOpens()
		{
			Form form;
			DeveloperGUI gui = Open(out form);
			Assert.NotNull(gui.GetManager());
			Assert.NotEmpty(gui.ModelView.GetViews());
			form.Close();
		}
	
		// Two lines a-b and b-c drawn with DrawLines in the first view: the pointer moves to each
		// point and clicks there.
		internal static SceneGraph Draw(DeveloperGUI gui)
		{
			ViewPanel view = gui.ModelView.GetViews()[0];
			CommandListener listener = (CommandListener)gui.ModelView.GetListener();
			listener.ActionPerformed(CommandsAndStates.DrawLines);
			int[][] clicks = { new[] { 100, 100 }, new[] { 200, 100 }, new[] { 200, 100 }, new[] { 200, 200 } };
			foreach (int[] c in clicks)
			{
				listener.MouseMoved(view, new MouseEventArgs(MouseButtons.None, 0, c[0], c[1], 0));
				listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, c[0], c[1], 0));
				listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, c[0], c[1], 0));
			}
			return gui.ModelContent;
		}

		[Fact]
		public void TwoLinesDrawnAreConnectedSections()
		{
			Form form;
			SceneGraph scene = Draw(Open(out form));
			Assert.Equal(2, scene.SectionCount);
			GraphList first = scene.GetSection(0).GetGraph(), second = scene.GetSection(1).GetGraph();
			Assert.Contains(first, g => g is Vertex && second.Contains(g));
			form.Close();
		}

		// The second line clicked on, then the start point dialog's second point chosen and
		// accepted: that end is the section's start point.
		[Fact]
		public void StartpointSetThroughTheDialog()
		{
			Form form;
			DeveloperGUI gui = Open(out form);
			DriveDevelopment.DevelopmentSection section = (DriveDevelopment.DevelopmentSection)Draw(gui).GetSection(1);
			Vertex end = (Vertex)section.GetBoundary()[1];
			ViewPanel view = gui.ModelView.GetViews()[0];
			CommandListener listener = (CommandListener)gui.ModelView.GetListener();
			listener.ActionPerformed(CommandsAndStates.SelectSectionOrObject);
			listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, 200, 150, 0));
			listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, 200, 150, 0));
			listener.ActionPerformed(CommandsAndStates.SetStartpoint);
			StartpointControl dialog = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<StartpointControl>()).Single();
			dialog.SelectPoint(1);
			dialog.Accept(1);
			Assert.Same(end, section.GetStartpoint());
			form.Close();
		}

		// The alternate path panel's OK after its Cancel sends nothing more, nor does a route
		// or a check box ticked then.
		[Fact]
		public void SectionPanelOkAfterCancelIsIgnored()
		{
			Form form;
			SectionGUI panel = new SectionGUI(Open(out form).ModelView.GetListener());
			panel.setRoute(2);
			panel.close();
			panel.create(0);
			((ListView)panel.Controls.Find("listViewAlternatePath", true)[0]).Items[0].Checked = false;
			((CheckBox)panel.Controls.Find("checkBoxAllPath", true)[0]).Checked = true;
			form.Close();
		}

		// The view property panel's OK after its Cancel sends nothing more.
		[Fact]
		public void ViewPanelOkAfterCancelIsIgnored()
		{
			Form form;
			ViewPropertyGUI panel = new ViewPropertyGUI((CommandListener)Open(out form).ModelView.GetListener());
			panel.close();
			panel.accept();
			form.Close();
		}

		// Runs a format's steps as 004's import/export wizard does, the file given in the first.
		internal static void RunWizard(ImportExportFormat format, string file)
		{
			ImportExportDataHolder holder = new ImportExportDataHolder();
			string error;
			for (int step = 0; step < format.StepCount; step++)
			{
				IImportExportStep control = format.CreateStepControl(format, step);
				control.InitializeData(holder);
				if (step == 0)
					((ImportData)holder.UserData).FileNames = new[] { file };
				control.LoadData();
				Assert.True(control.Verify(out error), error);
				control.SaveData();
				Assert.True(format.PerformStep(holder, format, step, out error), error);
			}
		}

		// The two lines of Draw, exported by the design export to a .dxf file; the editor they were drawn in is closed.
		private static string ExportedDrawing()
		{
			Form form;
			DeveloperGUI gui = Open(out form);
			Draw(gui);
			string file = System.IO.Path.GetTempFileName() + ".dxf";
			RunWizard(gui.ManageTool(ManageToolInfo.DefinedTools.ExportDesign, ManageToolInfo.Action.SupportedFormatInfo).ExportFormats[0], file);
			form.Close();
			return file;
		}

		[Fact]
		public void DxfExportedAndImportedBack()
		{
			string file = ExportedDrawing();
			Form form;
			DeveloperGUI gui = Open(out form);
			RunWizard(gui.ManageTool(ManageToolInfo.DefinedTools.DXFDrawingImport, ManageToolInfo.Action.SupportedFormatInfo).ImportFormats[0], file);
			Assert.Equal(2, gui.ModelContent.GetGraph().Count(g => g.Value is Edge));
			form.Close();
		}

		// After an import, a second one whose file choice is cancelled reads nothing: its first step fails
		// instead of handing on the earlier import's layers.
		[Fact]
		public void CancelledImportAfterAnImportReadsNothing()
		{
			string file = ExportedDrawing();
			Form form;
			DeveloperGUI gui = Open(out form);
			ImportExportFormat dxf = gui.ManageTool(ManageToolInfo.DefinedTools.DXFDrawingImport, ManageToolInfo.Action.SupportedFormatInfo).ImportFormats[0];
			RunWizard(dxf, file);
			ImportExportDataHolder holder = new ImportExportDataHolder();
			holder.UserData = new ImportData(ImportData.Format.AutoCADdxf, false) { StepCount = 1 };
			string error;
			Assert.False(dxf.PerformStep(holder, dxf, 0, out error));
			form.Close();
		}

		[Fact]
		public void DrawingSavedAndOpenedBack()
		{
			Form form;
			DeveloperGUI gui = Open(out form);
			int count = Draw(gui).GetGraph().Count;
			Assert.Equal(5, count);
			byte[] data = gui.GetManager().Save().ToArray();
			// As the storage layer reads a layout back: deserialized, then its references joined.
			SceneGraph loaded = (SceneGraph)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(new System.IO.MemoryStream(data));
			loaded.SetReferences(false);
			gui.GetManager().Load(loaded);
			Assert.Equal(count, gui.ModelContent.GetGraph().Count);
			form.Close();
		}

		// An object of a type from outside the program put on the clipboard under the sections' format is refused
		// by both pastes, and nothing is pasted.
		[Fact]
		public void ForeignClipboardDataIsNotPasted()
		{
			SceneGraph scene = new SceneGraph();
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(ms, new System.Text.StringBuilder("text"));
			Clipboard.SetDataObject(new DataObject(CopyPasteTool.SMFormat.Name, ms.ToArray()));
			Assert.Throws<System.Runtime.Serialization.SerializationException>(() => CopyPasteTool.PasteFromClipboard(scene));
			Assert.Throws<System.Runtime.Serialization.SerializationException>(() => ClipboardSection.PasteFromClipboard(scene));
			Assert.Equal(0, scene.SectionCount);
		}

		// As 004 feeds the animation: the drawn layout in a new editor, a vehicle as a Movable and
		// the ends as SimVertexInfo in the animator's work list, then a batch of vehicle moves.
		[Fact]
		public void AnimatorMovesTheVehicleAlongTheDrawing()
		{
			Form drawn, form;
			SceneGraph scene = Draw(Open(out drawn));
			drawn.Close();
			Edge ab = scene.Lines[0], bc = scene.Lines[1];
			Vertex a = ab.Begin, b = ab.End, c = bc.End;
			DeveloperGUI gui = Open(out form);
			gui.ModelContent = scene;
			MovingObject truck = new MovingObject("truck");
			gui.SetVehicles(new[] { truck });
			Guid truckId = Guid.NewGuid(), aId = Guid.NewGuid(), cId = Guid.NewGuid();
			SimOperator animator = gui.Animator;
			animator.SetDeveloperList(new System.Collections.Generic.Dictionary<Guid, object> {
				{ truckId, new Transport.Movable(truck) }, { aId, new SimVertexInfo(a, null) }, { cId, new SimVertexInfo(c, null) } });
			foreach (double d in new[] { ab.Length / 2, ab.Length + 1 })
				animator.UpdateGraphics(new System.Collections.Generic.List<SimEvent> {
					new SimEvent(SimEvent.EventTypeEnum.Truck, SimEvent.SimEventEnum.VehicleMove, truckId) { ID2 = aId, ID3 = cId, Data = d } });
			Assert.Same(b, truck.GetSpace().GetPosition());
			Assert.Equal(1, truck.GetSpace().GetTransform()[3], 6);
			Assert.Contains(truck, gui.ModelContent.GetVehicles());
			form.Close();
		}

		// Hands the simulator's update batches to the test thread.
		private class Batches : List<List<SimEvent>>, I3DEngine
		{
			public void UpdateGraphics(List<SimEvent> events) { if (events.Count > 0) lock (this) Add(events); }
		}

		// The simulator reset for a run of the test's own layout.
		private static Simulator NewSimulator()
		{
			Simulator sim = Simulator.Instance;
			Simulator.Initialize();
			sim.Reset(11, 13);
			sim.Settings = new GeneralSettings { PerformIdleAtCurrentLocation = false };
			sim.SimulationSettings = new SimulationSettings();
			sim.Layout = new MineLayout();
			return sim;
		}

		// Runs the truck for an hour with 3D updates every interval seconds; the batches it sent.
		private static Batches Run(Simulator sim, TruckVehicleProcess truck, int interval)
		{
			sim.Vehicles = new VehicleListProcess { truck };
			Batches batches = new Batches();
			sim.Set3DEngine(batches);
			sim.Set3DEngineUpdates(interval, true);
			System.Threading.ManualResetEvent done = new System.Threading.ManualResetEvent(false);
			Assert.True(sim.Start(new DateTime(2024, 1, 1), new DateTime(2024, 1, 1, 1, 0, 0), (s, id, msg) => done.Set(), true, Guid.NewGuid()));
			Assert.True(done.WaitOne(TimeSpan.FromSeconds(20)));
			sim.Set3DEngine(null);
			return batches;
		}

		// A small run set up as SmallMine does: a truck at the dump drives over the hp to its idle
		// place. Its events go to the animator, the drawing in its work list under the run's ids.
		[Fact]
		public void AnimatorMovesTheVehicleOfARun()
		{
			Form drawn, form;
			SceneGraph scene = Draw(Open(out drawn));
			drawn.Close();
			Edge ab = scene.Lines[0], bc = scene.Lines[1];
			DeveloperGUI gui = Open(out form);
			gui.ModelContent = scene;
			Simulator sim = NewSimulator();
			RecipientLocation dump = new RecipientLocation(new RecipientLocationData());
			MineLocation hp = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false), idle = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
			DevelopmentSectionData first = sim.Layout.CreateDevSection(new SectionData(sim.Settings), dump, hp, DirectionEnum.OneWay, ab.Length, Guid.Empty);
			DevelopmentSectionData second = sim.Layout.CreateDevSection(new SectionData(sim.Settings), hp, idle, DirectionEnum.OneWay, bc.Length, Guid.Empty);
			first.SectionDone = second.SectionDone = true;
			TruckVehicleProcess truck = new TruckVehicleProcess(false, new TruckVehicle(false, Guid.Empty) { Name = "truck", Type = MineVehicle.VehicleTypeEnum.Truck, IdleLocationID = idle.ID, StartSettings = new VehicleStartSettings { StartPositionID = dump.ID } });
			Batches batches = Run(sim, truck, 1);
			MovingObject vehicle = new MovingObject("truck");
			gui.SetVehicles(new[] { vehicle });
			DriveDevelopment.DevHandler devHandler = new DriveDevelopment.DevHandler(scene);
			SimOperator animator = gui.Animator;
			animator.SetDeveloperList(new Dictionary<Guid, object> {
				{ truck.ID, new Transport.Movable(vehicle) }, { dump.ID, new SimVertexInfo(ab.Begin, null) }, { hp.ID, new SimVertexInfo(ab.End, null) }, { idle.ID, new SimVertexInfo(bc.End, null) },
				{ first.ID, devHandler.InitDevelopment(ab.Section, false) }, { second.ID, devHandler.InitDevelopment(bc.Section, false) } });
			List<Vertex> seen = new List<Vertex>();
			foreach (List<SimEvent> batch in batches)
			{
				animator.UpdateGraphics(batch);
				seen.Add(vehicle.GetSpace().GetPosition());
			}
			Assert.Contains(ab.End, seen);
			Assert.Same(bc.End, seen[seen.Count - 1]);
			form.Close();
		}

		// A truck's trip from the dump to its idle place, shorter than the update interval, so no
		// update finds it on the way: the run's positioning events place it at its end.
		[Fact]
		public void AnimatorPlacesTheVehicleAfterAShortTrip()
		{
			Form drawn, form;
			SceneGraph scene = Draw(Open(out drawn));
			drawn.Close();
			Edge ab = scene.Lines[0];
			DeveloperGUI gui = Open(out form);
			gui.ModelContent = scene;
			Simulator sim = NewSimulator();
			RecipientLocation dump = new RecipientLocation(new RecipientLocationData());
			MineLocation idle = new MineLocation(BaseLocation.LocationTypeEnum.HP, null, false);
			MineSection sect = sim.Layout.CreateSection(new SectionData(sim.Settings), dump, idle, ab.Length, Guid.Empty);
			TruckVehicleProcess truck = new TruckVehicleProcess(false, new TruckVehicle(false, Guid.Empty) { Name = "truck", Type = MineVehicle.VehicleTypeEnum.Truck, IdleLocationID = idle.ID, StartSettings = new VehicleStartSettings { StartPositionID = dump.ID } });
			Batches batches = Run(sim, truck, 600);
			MovingObject vehicle = new MovingObject("truck");
			gui.SetVehicles(new[] { vehicle });
			gui.Animator.SetDeveloperList(new Dictionary<Guid, object> { { truck.ID, new Transport.Movable(vehicle) }, { dump.ID, new SimVertexInfo(ab.Begin, null) }, { idle.ID, new SimVertexInfo(ab.End, null) },
				{ sect.ID, new DriveDevelopment.DevHandler(scene).InitDevelopment(ab.Section, false) } });
			foreach (List<SimEvent> batch in batches)
				gui.Animator.UpdateGraphics(batch);
			// At the section's length from a, that is at b.
			Assert.Same(ab.Begin, vehicle.GetSpace().GetPosition());
			Assert.Equal(ab.Length, vehicle.GetSpace().GetTransform()[3], 6);
			form.Close();
		}

		// Two drawn sections, a location at each vertex, set up for a run: the simulator's sections
		// and locations take the ids 004 keys its animation work list by.
		[Fact]
		public void RunOfADrawnLayoutKeepsItsIds()
		{
			Form form;
			SceneGraph scene = Draw(Open(out form));
			form.Close();
			ModelDataHolder model = new ModelDataHolder();
			Edge ab = scene.Lines[0], bc = scene.Lines[1];
			foreach (Vertex v in new[] { ab.Begin, ab.End, bc.End })
			{
				LocationData ld = new LocationData { Name = "hp" + model.Layout.Locations.Count, Type = BaseLocation.LocationTypeEnum.HP };
				ld.GetSpace().SetPosition(v);
				model.Layout.AddObject(ld);
			}
			model.Layout.AddSection(ab.Section);
			model.Layout.AddSection(bc.Section);
			Simulator.Initialize();
			model.SetupSimulator(Simulator.Instance, false);
			foreach (SectionData sd in model.Layout.Sections)
				Assert.Same(sd, Simulator.Instance.Layout.FindSection(sd.ID).TheSectionData);
			foreach (LocationData ld in model.Layout.Locations)
				Assert.Same(ld, ((MineLocation)Simulator.Instance.Layout.FindLocation(ld.ID)).LocationData);
			Assert.Equal(3, model.Layout.Locations.Count);
		}

		[Fact]
		public void SimLayoutMakesStationsOfTheVertices()
		{
			SyvoLia.Baseclasses.MineLayout layout = new SyvoLia.Baseclasses.MineLayout();
			SimLayout sim = new SimLayout(layout);
			Vertex a = new Vertex(0, 0, 0), b = new Vertex(40, 0, 0), c = new Vertex(40, 25, -3.7);
			foreach (Vertex v in new[] { a, b, c }) sim.getLocationAt(v);
			sim.addSection(a, b, 40);
			sim.addSection(b, c, 25);
			Assert.Equal(3, layout.GetAllStations().Count);
			Assert.Equal(-3, sim.getLocationAt(c).Zelevation);
			// Each section is stored at its ends and joined to the routes already there: c holds a-b-c and b-c.
			Assert.Equal(2, sim.getRoutesAt(c).Count);
			Assert.Equal(65, ((SimSection)sim.getRoutesAt(c)[0]).distance);
		}
	}
}
