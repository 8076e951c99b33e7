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
		private static DeveloperGUI Open(out Form form)
		{
			DeveloperGUI gui = new DeveloperGUI();
			gui.Dock = DockStyle.Fill;
			form = new Form { ClientSize = new System.Drawing.Size(640, 480) };
			form.Controls.Add(gui);
			form.Show();
			Application.DoEvents();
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
	
		// Two lines a-b and b-c drawn with DrawLines and left clicks in the top view.
		private static SceneGraph Draw(DeveloperGUI gui)
		{
			ViewPanel view = gui.ModelView.GetViews()[0];
			CommandListener listener = (CommandListener)gui.ModelView.GetListener();
			listener.ActionPerformed(CommandsAndStates.DrawLines);
			int[][] clicks = { new[] { 100, 100 }, new[] { 200, 100 }, new[] { 200, 100 }, new[] { 200, 200 } };
			foreach (int[] c in clicks)
			{
				listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, c[0], c[1], 0));
				listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, c[0], c[1], 0));
			}
			return gui.ModelContent;
		}

		[Fact]
		public void DrawingSavedAndOpenedBack()
		{
			Form form;
			DeveloperGUI gui = Open(out form);
			int count = Draw(gui).GetGraph().Count;
			byte[] data = gui.GetManager().Save().ToArray();
			gui.GetManager().Load(new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(new System.IO.MemoryStream(data)));
			Assert.Equal(count, gui.ModelContent.GetGraph().Count);
			form.Close();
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
			// A section is only joined to routes already stored at its ends, never stored itself.
			Assert.Empty(sim.getRoutesAt(c));
		}
	}
}
