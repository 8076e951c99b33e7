/*
 * Runs a study of one input with three values on a fresh one-day model through the panel's worker
 * thread, then checks that each of the three simulations gave one result value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using SimBasics;
using SimDataStorage;
using SimStat;
using SyvoLia.Baseclasses;
using Xunit;

namespace SimStat.Tests
{
	public class RunTests
	{
		[Fact]
		public void OneInputOverThreeStepsRunsThreeSimulations()
		{
			ModelDataHolder model = SimulationModelManager.CreateNewModel(Guid.NewGuid());
			model.Settings.SimStartDate = new DateTime(2024, 1, 1);
			model.Settings.SimEndDate = model.Settings.SimStartDate.AddDays(1);
			Form form;
			ControlPanel panel = StudyTests.Open(model, out form);
			SimStatConfiguration config = StudyTests.Study(panel, 2, 1, 3);
			// The first structure item of a complete-optimization report; its first two sub-items
			// serve as the input's and the output's coordinates.
			CommonInfo run = DataStorage.Instance.GetStructure(new List<CommonInfo>(), 0, ReportType.CompleteOptimization)[0];
			config.ParamList[0].coord.AddRange(new[] { run, run.SubItems[0] });
			config.ResultList[0].coord.AddRange(new[] { run, run.SubItems[1] });
			Assert.Equal(3, panel.StartSimul());
			// Polls at most 600 times at 50 ms, about 30 s, pumping messages so work posted back
			// to the UI thread can run.
			for (int i = 0; i < 600 && panel.ThreadIsRunning; i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			Assert.False(panel.ThreadIsRunning);
			Assert.Empty(config.ErrorList);
			Assert.Equal(new ArrayList { 48.0, 24.0, 72.0 }, config.ResultList[0].steps);
			form.Close();
			SimulationModelManager.ClearAll();
		}
	}
}
