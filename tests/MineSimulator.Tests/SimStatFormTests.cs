/*
 * A new model is hosted in a SimStatForm that fills a shown Form, and the test then expects
 * exactly one visible direct ControlPanel child and DataStorage's SimStatModel to be that same
 * model object.
 */
using System.Linq;
using System.Windows.Forms;
using MineSimulator.Forms;
using SimDataStorage;
using Xunit;

namespace MineSimulator.Tests
{
    public class SimStatFormTests
    {
        [Fact]
        public void SimStatScreenHoldsTheControlPanelOfItsModel()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(System.Guid.Empty), "New model");
            using (Form host = new Form())
            {
                SimStatForm screen = new SimStatForm(modelInfo.ModelData);
                screen.Dock = DockStyle.Fill;
                host.Controls.Add(screen);
                host.Show();
                // Visible reads false while the parent form is hidden, so the host is shown and
                // pending messages are processed before checking it.
                Application.DoEvents();
                SimStat.ControlPanel panel = Assert.Single(screen.Controls.OfType<SimStat.ControlPanel>());
                Assert.True(panel.Visible);
                Assert.Same(modelInfo.ModelData, DataStorage.Instance.SimStatModel);
            }
        }
    }
}
