using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MineSimulator.Forms;
using SimBasics;
using SimDataStorage;
using SimStat;
using Xunit;

namespace MineSimulator.Tests
{
    public class SimStatStudyTests
    {
        // The SimStat sub-screen of the hauling model runs a study of its days (3, 1, 2) with the
        // simulated hours and the truck's engine hours as outputs: three runs of the same model.
        [Fact]
        public void StudyOfThreeDaysGivesEachRunItsHoursAndEngineHours()
        {
            SimulationModelInfo modelInfo = SimulationTests.HaulingModel();
            using (Form host = new Form())
            {
                SimStatForm screen = new SimStatForm(modelInfo.ModelData);
                screen.Dock = DockStyle.Fill;
                host.Controls.Add(screen);
                host.Show();
                Application.DoEvents();
                ControlPanel panel = screen.Controls.OfType<ControlPanel>().Single();
                CommonInfoList tree = DataStorage.Instance.GetStructure(new List<CommonInfo>(), 0, ReportType.CompleteOptimization);
                Guid truckID = modelInfo.ModelData.Vehicles.Cast<SyvoLia.Baseclasses.MineVehicle>().Single(v => v.Type == SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.Truck).ID;
                CommonInfo run = tree[0], truck = tree.Single(c => c.GUID == truckID);
                SimStatConfiguration study = new SimStatConfiguration { Name = "days", AutoCombine = true, timeLimit = 60, MaxStep = 10 };
                InDataItem days = new InDataItem { name = "days", InfoType = InfoEnum.BasicInt, coord = new List<CommonInfo> { run, run.SubItems[0] } };
                days.list.AddRange(new[] { 3, 1, 2 });
                study.ParamList.Add(days);
                study.ResultList.Add(new OutDataItem("hours", 1) { coord = new List<CommonInfo> { run, run.SubItems[1] } });
                study.ResultList.Add(new OutDataItem("engine hours", 2) { coord = new List<CommonInfo> { truck, truck.SubItems[0] } });
                panel.ConfigurationList.Add(study);
                ControlPanel.SelectedConfiguration = study;

                Assert.Equal(3, panel.StartSimul());
                for (int i = 0; i < 2400 && panel.ThreadIsRunning; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.False(panel.ThreadIsRunning);
                Assert.Empty(study.ErrorList);
                // The runs start at 06:00 and end the given days later.
                Assert.Equal(new object[] { 72.0, 24.0, 48.0 }, study.ResultList[0].steps.Cast<object>().ToArray());
                double[] engine = study.ResultList[1].steps.Cast<double>().ToArray();
                // The truck works its day shift each day of a run: more days, more engine hours.
                Assert.True(engine[1] > 1 && engine[2] > engine[1] && engine[0] > engine[2], string.Join(", ", engine));
            }
            SimulationModelManager.ClearAll();
        }
    }
}
