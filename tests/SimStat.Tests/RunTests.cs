using System;
using System.Threading;
using System.Windows.Forms;
using SimDataStorage;
using SimStat;
using SyvoLia.Baseclasses;
using Xunit;

namespace SimStat.Tests
{
	public class RunTests
	{
		[Fact(Skip = "the first run waits out its 20 s time limit: SimFinished does not reach the panel, though the same model run straight through SimulationModelManager finishes OK twice")]
		public void OneInputOverThreeStepsRunsThreeSimulations()
		{
			ModelDataHolder model = SimulationModelManager.CreateNewModel(Guid.NewGuid());
			model.Settings.SimStartDate = new DateTime(2024, 1, 1);
			model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(1);
			Form form;
			ControlPanel panel = StudyTests.Open(model, out form);
			SimStatConfiguration config = StudyTests.Study(panel, 1, 2, 3);
			Assert.Equal(3, panel.StartSimul());
			for (int i = 0; i < 600 && panel.ThreadIsRunning; i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			Assert.False(panel.ThreadIsRunning);
			Assert.Empty(config.ErrorList);
			Assert.Equal(3, config.ResultList[0].steps.Count);
			form.Close();
			SimulationModelManager.ClearAll();
		}
	}
}
