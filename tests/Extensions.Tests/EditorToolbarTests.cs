using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Command;
using Extensions;
using PelviNor;
using SyvoLia.Baseclasses;
using Xunit;

// The editor's windows, its tools' registry and the import licence flags are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Extensions.Tests
{
	public class EditorToolbarTests
	{
		// A click on the editor's toolbar button of this command text, as the user clicks it; the button.
		private static ToolStripItem Press(Control parent, string text)
		{
			foreach (Control c in parent.Controls)
			{
				C1ToolBar bar = c as C1ToolBar;
				ToolStripItem[] buttons = bar == null ? new ToolStripItem[0] : bar.Items.Cast<ToolStripItem>().Where(i => !(i is ToolStripSeparator)).ToArray();
				for (int i = 0; i < buttons.Length; i++)
					if (bar.CommandLinks[i].Command.Text == text)
					{
						buttons[i].PerformClick();
						return buttons[i];
					}
				ToolStripItem found = Press(c, text);
				if (found != null)
					return found;
			}
			return null;
		}

		// A form of the editor's that holds a control of this type.
		private static T Window<T>() where T : Control
		{
			return Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<T>()).Single();
		}

		// The pointer moves to (x, y) of the first view and presses and releases a button there.
		private static void Click(DeveloperGUI gui, MouseButtons button, int x, int y)
		{
			ViewPanel view = gui.ModelView.GetViews()[0];
			CommandListener listener = (CommandListener)gui.ModelView.GetListener();
			listener.MouseMoved(view, new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
			listener.MousePressed(view, new MouseEventArgs(button, 1, x, y, 0));
			listener.MouseReleased(view, new MouseEventArgs(button, 1, x, y, 0));
		}

		[Fact]
		public void DrawLineButtonDrawsASection()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			Press(gui, "Draw line");
			Click(gui, MouseButtons.Left, 100, 300);
			Click(gui, MouseButtons.Left, 300, 300);
			Assert.Equal(1, gui.ModelContent.SectionCount);
			form.Close();
		}

		// A middle click without dragging, as while drawing: Draw line stays the command and the next clicks draw.
		[Fact]
		public void MiddleClickKeepsTheDrawingCommand()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			Press(gui, "Draw line");
			Click(gui, MouseButtons.Middle, 200, 200);
			Click(gui, MouseButtons.Left, 100, 300);
			Click(gui, MouseButtons.Left, 300, 300);
			Assert.Equal(1, gui.ModelContent.SectionCount);
			form.Close();
		}

		// View layout, Draw line, Section profile and 3D properties (the commands their buttons send)
		// open their window again after it was closed with its close box.
		[Fact]
		public void WindowsOpenAgainAfterClosing()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			foreach (Tuple<CommandsAndStates, Type> window in new[] { Tuple.Create(CommandsAndStates.SessionClear, typeof(ViewLayoutControl)),
				Tuple.Create(CommandsAndStates.ObjectDraw, typeof(PositionControl)), Tuple.Create(CommandsAndStates.SectionGraphicsMenu, typeof(SectionGraphicsControl)),
				Tuple.Create(CommandsAndStates.Setting3DProperties, typeof(SettingsMultiControl)) })
				for (int i = 0; i < 2; i++)
				{
					gui.TriggerEvent(window.Item1);
					Assert.Single(form.OwnedForms, f => f.Controls.Cast<Control>().Any(window.Item2.IsInstanceOfType)).Close();
				}
			form.Close();
		}

		// With the drawing tools open, Manual attachment opens the gaps window.
		[Fact]
		public void AttachOpensWhileDrawingToolsAreOpen()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			gui.TriggerEvent(CommandsAndStates.OpenDrawingTools);
			gui.TriggerEvent(CommandsAndStates.OpenManualAttachment);
			Assert.Single(form.OwnedForms, f => f.Controls.OfType<AttachControl>().Any());
			form.Close();
		}

		// Insert point, a click on a drift and the right button: the drift gets a point there.
		[Fact]
		public void InsertPointSplitsTheDrift()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			SceneGraph scene = EditorTests.Draw(gui);
			Press(gui, "Insert point");
			Click(gui, MouseButtons.Left, 150, 100);
			Click(gui, MouseButtons.Right, 150, 100);
			Assert.Equal(3, scene.GetGraph().Count(g => g.Value is Edge));
			Assert.Equal(4, scene.Points.Count);
			form.Close();
		}

		// In discrete zoom a left click zooms in by a step, a right click out by as much; a wheel notch
		// forward zooms in by the same step, a notch back out by as much.
		[Fact]
		public void DiscreteZoomAndWheelStepInAndOut()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			ViewPanel view = gui.ModelView.GetViews()[0];
			double zoom = view.GetScale();
			Press(gui, "Discrete zoom in/out");
			Click(gui, MouseButtons.Left, 200, 200);
			Assert.Equal(zoom * Math.Exp(0.1), view.GetScale(), 6);
			Click(gui, MouseButtons.Right, 200, 200);
			Assert.Equal(zoom, view.GetScale(), 6);
			CommandListener listener = (CommandListener)gui.ModelView.GetListener();
			listener.MouseWheel(view, new MouseEventArgs(MouseButtons.None, 0, 200, 200, 120));
			Assert.Equal(zoom * Math.Exp(0.1), view.GetScale(), 6);
			listener.MouseWheel(view, new MouseEventArgs(MouseButtons.None, 0, 200, 200, -120));
			Assert.Equal(zoom, view.GetScale(), 6);
			form.Close();
		}

		// Snap to point, Snap to sections and Show/hide progressbar for locations each switch their
		// feature of the view on and off again; the button shows it.
		[Fact]
		public void ToggleButtonsSwitchTheirFeatureOnAndOff()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			ViewPanel view = gui.ModelView.GetViews()[0];
			foreach (Tuple<string, ViewFeatures> toggle in new[] { Tuple.Create("Snap to point", ViewFeatures.Snap),
				Tuple.Create("Snap to sections", ViewFeatures.Snap), Tuple.Create("Show/hide progressbar for locations", ViewFeatures.Location) })
			{
				ViewGraphics feature = view.GetGraphics(toggle.Item2);
				ToolStripButton button = (ToolStripButton)Press(gui, toggle.Item1);
				Assert.True(button.Checked && feature.IsVisible(), toggle.Item1);
				Press(gui, toggle.Item1);
				Assert.False(button.Checked || feature.IsVisible(), toggle.Item1);
			}
			form.Close();
		}

		// Select line (the Lines/Points level): a click on a vertex picks it and a drag round two
		// picks both; Show distance (as its menu item sends it) measures between them.
		[Fact]
		public void PickedPointsAreMeasured()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			Edge ab = EditorTests.Draw(gui).Lines[0];
			Press(gui, "Select line");
			Click(gui, MouseButtons.Left, 100, 100);
			Assert.Equal(new[] { ab.Begin }, gui.ModelContent.GetSelection().Points);
			ViewPanel view = gui.ModelView.GetViews()[0];
			CommandListener listener = (CommandListener)gui.ModelView.GetListener();
			listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, 60, 60, 0));
			listener.MouseMoved(view, new MouseEventArgs(MouseButtons.Left, 0, 240, 130, 0));
			listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, 240, 130, 0));
			Assert.Equal(2, gui.ModelContent.GetSelection().Points.Count);
			gui.TriggerEvent(CommandsAndStates.ObjectDistance);
			Assert.Contains(Window<DistanceControl>().Controls[0].Controls.OfType<Label>(), l => l.Text == string.Format("Straight: {0:0.00} m", ab.Length));
			Window<DistanceControl>().FindForm().Close();
			form.Close();
		}

		// 3D File > Import... (its command sends SessionOpen) reads the chosen drawing file into the editor.
		[Fact]
		public void ImportMenuReadsADrawing()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			EditorTests.Draw(gui);
			string file = System.IO.Path.GetTempFileName() + ".dxf";
			EditorTests.RunWizard(gui.ManageTool(ManageToolInfo.DefinedTools.ExportDesign, ManageToolInfo.Action.SupportedFormatInfo).ExportFormats[0], file);
			form.Close();
			gui = EditorTests.Open(out form);
			System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
			answer.Tick += (s, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Open");
				if (dialog == null)
					return;
				answer.Stop();
				dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
				dialog.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
			};
			answer.Start();
			gui.TriggerEvent(CommandsAndStates.SessionOpen);
			answer.Dispose();
			Assert.Equal(2, gui.ModelContent.GetGraph().Count(g => g.Value is Edge));
			form.Close();
		}

		// A drag with Translate moves the scene with the pointer, by the whole drag once.
		[Fact]
		public void TranslateDragPansTheView()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			ViewPanel view = gui.ModelView.GetViews()[0];
			CommandListener listener = (CommandListener)gui.ModelView.GetListener();
			int[] before = view.Project(0, 0, 0);
			Press(gui, "Translate");
			listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
			foreach (int x in new[] { 150, 200 })
				listener.MouseMoved(view, new MouseEventArgs(MouseButtons.Left, 0, x, 120, 0));
			listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, 200, 120, 0));
			Assert.Equal(new[] { before[0] + 100, before[1] - 20 }, view.Project(0, 0, 0));
			form.Close();
		}

		// The view paints the scene's drifts: the drawn line's pixels are no longer the background.
		[Fact]
		public void ViewDrawsTheDrifts()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			Edge ab = EditorTests.Draw(gui).Lines[0];
			ViewPanel view = gui.ModelView.GetViews()[0];
			int[] middle = view.Project((ab.Begin.Coord[0] + ab.End.Coord[0]) / 2, (ab.Begin.Coord[1] + ab.End.Coord[1]) / 2, ab.Begin.Coord[2]);
			using (Bitmap image = new Bitmap(view.Width, view.Height))
			{
				view.DrawToBitmap(image, new Rectangle(Point.Empty, view.Size));
				Assert.NotEqual(view.GetBackground().ToArgb(), image.GetPixel(middle[0], view.Height - middle[1]).ToArgb());
				Assert.Equal(view.GetBackground().ToArgb(), image.GetPixel(middle[0], view.Height - middle[1] - 20).ToArgb());
			}
			form.Close();
		}

		// The import wizard's static structure format reads a drawing as a background picture.
		[Fact]
		public void PictureImportAddsAnImage()
		{
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			EditorTests.Draw(gui);
			string file = System.IO.Path.GetTempFileName() + ".dxf";
			EditorTests.RunWizard(gui.ManageTool(ManageToolInfo.DefinedTools.ExportDesign, ManageToolInfo.Action.SupportedFormatInfo).ExportFormats[0], file);
			form.Close();
			gui = EditorTests.Open(out form);
			ImportExportFormat picture = gui.ManageTool(ManageToolInfo.DefinedTools.DXFDrawingImport, ManageToolInfo.Action.SupportedFormatInfo).ImportFormats
				.Single(f => f.ID == (int)ImportData.Format.StaticStructure);
			EditorTests.RunWizard(picture, file);
			MovingObject image = (MovingObject)Assert.Single(gui.ModelContent.GetImages().Cast<object>());
			Assert.NotEmpty(image.GetGraph());
			form.Close();
		}

		// A Deswik.CAD file of two polylines, imported as the wizard does once the licence allows it,
		// gives a section each.
		[Fact]
		public void DeswikFileOfTwoPolylinesGivesTwoSections()
		{
			string file = System.IO.Path.GetTempFileName() + ".xml";
			System.IO.File.WriteAllText(file, "<Polylines><PolylineCount>2</PolylineCount>"
				+ Polyline(0, 0, 40, 0) + Polyline(40, 0, 40, 25) + "</Polylines>");
			Form form;
			DeveloperGUI gui = EditorTests.Open(out form);
			AdvancedFeatures.EnableDCADImport = true;
			try
			{
				EditorTests.RunWizard(gui.ManageTool(ManageToolInfo.DefinedTools.DXFDrawingImport, ManageToolInfo.Action.SupportedFormatInfo).ImportFormats
					.Single(f => f.ID == (int)ImportData.Format.DeswikCADxml), file);
			}
			finally
			{
				AdvancedFeatures.EnableDCADImport = false;
			}
			Assert.Equal(2, gui.ModelContent.SectionCount);
			Assert.Equal(2, gui.ModelContent.GetGraph().Count(g => g.Value is Edge));
			form.Close();
		}

		// The Deswik import's attribute step, its choices left as offered, reports the step done.
		[Fact]
		public void DeswikAttributeStepReportsDone()
		{
			ImportDeswikStep2 step = new ImportDeswikStep2();
			step.Initialize(new ImportData(ImportData.Format.DeswikCADxml, true));
			step.InitializeData(new ImportExportDataHolder());
			step.LoadData();
			string error;
			Assert.Equal(1, step.VerifyData(out error));
		}

		private static string Polyline(double x1, double y1, double x2, double y2)
		{
			return "<Polyline><VertexList><VertexCount>2</VertexCount>"
				+ string.Format("<Vertex><X>{0}</X><Y>{1}</Y><Z>0</Z></Vertex><Vertex><X>{2}</X><Y>{3}</Y><Z>0</Z></Vertex>", x1, y1, x2, y2)
				+ "</VertexList></Polyline>";
		}
	}
}
