using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using Extensions;
using MineSimulator.Forms;
using PelviNor;
using SimDataStorage;
using Xunit;

namespace MineSimulator.Tests
{
    public class Ribbon3DCommandsTests
    {
        // The planning screen's Visualization group, as MainForm's ShowMenusFor3D puts it on the Start
        // tab: pressing Show axis, Show direction and White background changes the editor's view.
        [Fact]
        public void VisualizationButtonsChangeTheLayoutView()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            PlanningForm planning = new PlanningForm(modelInfo.ModelData, modelInfo.VisibleItemsLists) { Dock = DockStyle.Fill };
            Form form = new Form { ClientSize = new Size(800, 600) };
            form.Controls.Add(planning);
            form.Show();
            Application.DoEvents();
            RibbonGroup group = planning.GetCommandsFor3D(PlanningForm.MenuType.Visualization);
            ViewPanel view = Guis(planning).First().ModelView.GetViews()[0];
            foreach (string button in new[] { "Show axis", "Show direction", "White background" })
                Press(group.Items.OfType<RibbonToggleButton>().Single(b => b.Text == button));
            Assert.True(view.GetGraphics(ViewFeatures.Axis).IsVisible());
            Assert.True(view.GetGraphics(ViewFeatures.SECTIONDIRECTION).IsVisible());
            Assert.Equal(Color.White.ToArgb(), view.GetBackground().ToArgb());
            Press(group.Items.OfType<RibbonToggleButton>().Single(b => b.Text == "Show axis"));
            Assert.False(view.GetGraphics(ViewFeatures.Axis).IsVisible());
            form.Close();
        }

        // A click on a toggle button: it flips, then raises Click.
        private static void Press(RibbonToggleButton button)
        {
            button.Pressed = !button.Pressed;
            typeof(RibbonButton).GetMethod("PerformClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(button, null);
        }

        private static System.Collections.Generic.IEnumerable<DeveloperGUI> Guis(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is DeveloperGUI)
                    yield return (DeveloperGUI)c;
                foreach (DeveloperGUI gui in Guis(c))
                    yield return gui;
            }
        }
    }
}
