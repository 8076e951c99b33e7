using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Extensions;
using MineSimulator.Forms;
using PelviNor;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class LayoutViewFormTests
    {
        // As MainForm's Ctrl+Alt+N makes it: the viewer shows a copy of the model's layout, and the
        // sub-screens' layout-modified callback (its Refresh) shows a section added since.
        [Fact]
        public void LayoutViewShowsTheModelsLayout()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            LayoutData layout = modelInfo.ModelData.Layout;
            Vertex a = new Vertex(0, 0, 0), b = new Vertex(100, 0, 0);
            Drifts.Add(layout, a, b);
            // MainForm made the model's planning screen first; its object templates are in the scene.
            Form planning = new Form();
            planning.Controls.Add(new PlanningForm(modelInfo.ModelData, modelInfo.VisibleItemsLists));
            planning.Show();
            LayoutViewForm viewer = new LayoutViewForm();
            viewer.LoadData(modelInfo.ModelData);
            viewer.Show();
            DeveloperGUI gui = viewer.Controls.OfType<DeveloperGUI>().Single();
            Assert.Equal(1, Shown(gui, 1).SectionCount);
            Assert.NotSame(layout, gui.ModelContent);
            Drifts.Add(layout, b, new Vertex(100, 100, 0));
            viewer.Refresh();
            Assert.Equal(2, Shown(gui, 2).SectionCount);
            viewer.Close();
            planning.Close();
        }

        private static SceneGraph Shown(DeveloperGUI gui, int sections)
        {
            for (int i = 0; i < 200 && gui.ModelContent.SectionCount != sections; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return gui.ModelContent;
        }
    }
}
