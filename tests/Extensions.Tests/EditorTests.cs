using System.Reflection;
using System.Windows.Forms;
using Extensions;
using PelviNor;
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
	}
}
