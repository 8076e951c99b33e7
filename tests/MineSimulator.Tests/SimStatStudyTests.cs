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
        /// <summary>The model's SimStat sub-screen shown in the host; gives back its control panel.</summary>
        private static ControlPanel Show(SimulationModelInfo modelInfo, Form host)
        {
            SimStatForm screen = new SimStatForm(modelInfo.ModelData);
            screen.Dock = DockStyle.Fill;
            host.Controls.Add(screen);
            host.Show();
            Application.DoEvents();
            return screen.Controls.OfType<ControlPanel>().Single();
        }

        // The SimStat sub-screen of the hauling model runs a study of its days (3, 1, 2) with the
        // simulated hours and the truck's engine hours as outputs: three runs of the same model.
        [Fact]
        public void StudyOfThreeDaysGivesEachRunItsHoursAndEngineHours()
        {
            SimulationModelInfo modelInfo = SimulationTests.HaulingModel();
            using (Form host = new Form())
            {
                ControlPanel panel = Show(modelInfo, host);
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

        /// <summary>
        /// A study of the model's days 1, 2 and 3 with its results, engine hours 3.97, 12.03 and 12.16, in the panel's
        /// tree.
        /// </summary>
        private static SimStatConfiguration DaysStudy(ControlPanel panel)
        {
            TreeView tree = (TreeView)panel.Controls.Find("treeSelClasses", true)[0];
            CommonInfo run = DataStorage.Instance.GetStructure(new List<CommonInfo>(), 0, ReportType.CompleteOptimization)[0];
            SimStatConfiguration study = new SimStatConfiguration { Name = "days" };
            InDataItem days = new InDataItem { name = "days", InfoType = InfoEnum.BasicInt, coord = new List<CommonInfo> { run, run.SubItems[0] } };
            days.list.AddRange(new[] { 1, 2, 3 });
            study.ParamList.Add(days);
            OutDataItem engine = new OutDataItem("engine hours", 1);
            engine.steps.AddRange(new[] { 3.97, 12.03, 12.16 });
            study.ResultList.Add(engine);
            study.CreateTreeItem(study, tree);
            panel.ConfigurationList.Add(study);
            tree.ExpandAll();
            return study;
        }

        /// <summary>Show Steps as a double-click on the study's Results node shows it; act works on it, then it is closed.</summary>
        private static void ShowSteps(ControlPanel panel, SimStatConfiguration study, Action<StepsForm> act)
        {
            TreeView tree = (TreeView)panel.Controls.Find("treeSelClasses", true)[0];
            bool shown = false;
            GuidesTests.Answering(() =>
            {
                MainWindow.Click(tree, study.resultNode.Bounds);
                MainWindow.Click(tree, study.resultNode.Bounds);
                for (int i = 0; i < 100 && !shown; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }, f => f is StepsForm, steps =>
            {
                act((StepsForm)steps);
                shown = true;
                steps.Close();
            });
        }

        // A study with results: a double-click on its Results node shows a row per run with the
        // run's days and engine hours; View > Show Results hides the outputs and shows them again.
        [Fact]
        public void ResultsNodeShowsEachRunsInputAndOutputs()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            using (Form host = new Form { ClientSize = new System.Drawing.Size(800, 600) })
            {
                ControlPanel panel = Show(modelInfo, host);
                List<string> shown = new List<string>();
                ShowSteps(panel, DaysStudy(panel), steps =>
                {
                    C1.Win.C1FlexGrid.C1FlexGridBase grid = (C1.Win.C1FlexGrid.C1FlexGridBase)steps.Controls.Find("dtSteps", true)[0];
                    Func<string> rows = () => string.Join(" | ", Enumerable.Range(0, grid.Rows.Count).Select(r => string.Join(";", Enumerable.Range(0, grid.Cols.Count).Select(c => grid[r, c]))));
                    shown.Add(rows());
                    steps.Menu.MenuItems[2].MenuItems[0].PerformClick();
                    shown.Add(rows());
                    steps.Menu.MenuItems[2].MenuItems[0].PerformClick();
                    shown.Add(rows());
                });
                Assert.Equal(new[]
                {
                    "; ;days;engine hours;Result | Step 1;False;1;3.97;1 | Step 2;False;2;12.03;2 | Step 3;False;3;12.16;3",
                    "; ;days | Step 1;False;1 | Step 2;False;2 | Step 3;False;3",
                    "; ;days;engine hours;Result | Step 1;False;1;3.97;1 | Step 2;False;2;12.03;2 | Step 3;False;3;12.16;3",
                }, shown);
            }
            SimulationModelManager.ClearAll();
        }

        // In Show Steps, steps 1 and 3 ticked (Edit > Select / unselect on each) and File > Save Result under the name
        // "days": the wait window closes, both runs are saved simulations, numbered, and the second opens with its 3
        // days; the study can run again.
        [Fact]
        public void SaveResultSavesEachTickedRunWithItsInput()
        {
            using (ScratchDatabase db = new ScratchDatabase())
            using (Form host = new Form { ClientSize = new System.Drawing.Size(800, 600) })
            {
                SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
                ControlPanel panel = Show(modelInfo, host);
                ShowSteps(panel, DaysStudy(panel), steps =>
                {
                    C1.Win.C1FlexGrid.C1FlexGridBase grid = (C1.Win.C1FlexGrid.C1FlexGridBase)steps.Controls.Find("dtSteps", true)[0];
                    foreach (int row in new[] { 1, 3 })
                    {
                        grid.Row = row;
                        steps.Menu.MenuItems[1].MenuItems[5].PerformClick();
                    }
                    GuidesTests.Answering(() => steps.Menu.MenuItems[0].MenuItems[0].PerformClick(), f => f is NameForm, name =>
                    {
                        ((TextBox)MainWindow.Get(name, "textName")).Text = "days";
                        ((Button)name.AcceptButton).PerformClick();
                    });
                    for (int i = 0; i < 600 && panel.ThreadIsRunning; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                    Assert.False(panel.ThreadIsRunning);
                    Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is MessageForm && f.Visible);
                });
                History[] saved = DataStorage.Instance.GetHistory(false).OrderBy(h => h.Savename).ToArray();
                Assert.Equal(new[] { "days0", "days1" }, saved.Select(h => h.Savename));
                object outArg;
                string error;
                Assert.True(DataStorage.Instance.OpenData(db, new object[] { saved[1] }, out outArg, out error), error);
                SyvoLia.Baseclasses.GeneralSettings settings = ((SyvoLia.Baseclasses.ModelDataHolder)outArg).Settings;
                Assert.Equal(3, (settings.SimEndDate - settings.SimStartDate).TotalDays);
            }
            SimulationModelManager.ClearAll();
        }
    }
}
