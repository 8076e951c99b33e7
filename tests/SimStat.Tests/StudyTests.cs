/*
 * Builds a ControlPanel on a shown form and gives it a study of one input and one output, then
 * checks the error codes StartSimul returns, saving and loading studies through .smf files and
 * streams, refusal of a foreign object type in a file, and adding and deleting steps in the study
 * tree. Open and Study are shared with the run tests. Study makes its configuration the panel's
 * static selection, which is shared by every panel; test parallelization is turned off for the
 * assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SimBasics;
using SimDataStorage;
using SimStat;
using SyvoLia.Baseclasses;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimStat.Tests
{
	public class StudyTests
	{
		// The panel on a shown form, as the SimStat sub-screen holds it, with a model loaded.
		internal static ControlPanel Open(ModelDataHolder model, out Form form)
		{
			ControlPanel panel = new ControlPanel();
			panel.Dock = DockStyle.Fill;
			form = new Form { ClientSize = new System.Drawing.Size(640, 480) };
			form.Controls.Add(panel);
			form.Show();
			Application.DoEvents();
			// The model is loaded only after the form is shown; Open(null, ...) leaves the panel
			// without a model.
			panel.LoadData(model);
			return panel;
		}

		// A configuration of one input with the given values and one output, selected.
		internal static SimStatConfiguration Study(ControlPanel panel, params int[] values)
		{
			SimStatConfiguration config = new SimStatConfiguration();
			config.Name = "study";
			config.AutoCombine = true;
			config.timeLimit = 20;
			// A MaxStep of 10 allows the three values most tests use.
			config.MaxStep = 10;
			InDataItem input = new InDataItem();
			input.name = "trucks";
			input.InfoType = InfoEnum.BasicInt;
			input.coord = new List<CommonInfo>();
			foreach (int v in values)
				input.list.Add(v);
			config.ParamList.Add(input);
			OutDataItem output = new OutDataItem("tons", 1);
			output.coord = new List<CommonInfo>();
			config.ResultList.Add(output);
			panel.ConfigurationList.Add(config);
			// Static, so the selection made here carries over to later panels.
			ControlPanel.SelectedConfiguration = config;
			return config;
		}

		[Fact]
		public void ChecksFollowRunAllsErrorCodes()
		{
			Form form;
			ControlPanel panel = Open(null, out form);
			SimStatConfiguration config = Study(panel, 1, 2, 3);
			// No model loaded gives -6.
			Assert.Equal(-6, panel.StartSimul());
			panel.LoadData(new ModelDataHolder());
			config.MaxStep = 2;
			// With a model, a MaxStep of 2 against three values gives -5.
			Assert.Equal(-5, panel.StartSimul());
			config.ParamList[0].list.Clear();
			// No values gives -4, as a MaxStep of 2 is no longer exceeded.
			Assert.Equal(-4, panel.StartSimul());
			config.ResultList.Clear();
			// With both inputs and outputs emptied, -2 is returned, so the output check comes
			// before the check on the values.
			Assert.Equal(-2, panel.StartSimul());
			Assert.False(panel.ThreadIsRunning);
			form.Close();
		}

		[Fact]
		public void StudySavedToSmfLoadsBack()
		{
			Form form;
			ModelDataHolder model = new ModelDataHolder();
			ControlPanel panel = Open(model, out form);
			SimStatConfiguration config = Study(panel, 1, 2, 3);
			config.Fails = 2;
			panel.SimID = 7;
			string file = Path.Combine(Path.GetTempPath(), "simstat-test.smf");
			using (FileStream str = new FileStream(file, FileMode.Create))
				Assert.True(panel.SaveToStream(str, 0));
			form.Close();

			panel = Open(model, out form);
			// A result of 0 means the file loaded.
			Assert.Equal(0, panel.LoadFromFile(file));
			Assert.Equal(1, panel.GetConfigCount());
			SimStatConfiguration back = panel.ConfigurationList[0];
			// The loaded configuration takes the file path as its name.
			Assert.Equal(file, back.Name);
			Assert.True(back.AutoCombine);
			Assert.Equal(20, back.timeLimit);
			Assert.Equal(2, back.Fails);
			Assert.Equal(10, back.MaxStep);
			Assert.Equal(7, panel.SimID);
			Assert.Equal("trucks", back.ParamList[0].name);
			Assert.Equal(new ArrayList { 1, 2, 3 }, back.ParamList[0].list);
			Assert.Equal("tons", back.ResultList[0].name);
			File.Delete(file);
			form.Close();
		}

		// A model file holding an object of a type from outside the program is refused.
		[Fact]
		public void ForeignTypeInAModelFileIsRefused()
		{
			string file = Path.Combine(Path.GetTempPath(), "simstat-foreign.smf");
			using (FileStream str = new FileStream(file, FileMode.Create))
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(str, new System.Text.StringBuilder("ASTAT v.04"));
			Assert.Throws<System.Runtime.Serialization.SerializationException>(() => new ControlPanel().LoadFromFile(file));
			File.Delete(file);
		}

		// A study loaded from a file can be saved again, as the loading keeps the model.
		[Fact]
		public void StudyLoadedFromAFileSavesAgain()
		{
			Form form;
			ControlPanel panel = Open(new ModelDataHolder(), out form);
			Study(panel, 1, 2);
			panel.SimID = 7;
			MemoryStream saved = new MemoryStream();
			Assert.True(panel.SaveToStream(saved, 0));
			// Rewinds the stream so the load reads from the start of what was saved.
			saved.Position = 0;
			Assert.Equal(0, panel.LoadFromStream("study.smf", saved));
			// Saving again must still succeed, which needs the model kept through the load.
			Assert.True(panel.SaveToStream(new MemoryStream(), 1));
			form.Close();
		}

		// Each new step adds one step node and one step of inputs.
		[Fact]
		public void NewStepAddsOneStepToTheTreeAndTheStudy()
		{
			Form form;
			ControlPanel panel = Open(new ModelDataHolder(), out form);
			SimStatConfiguration config = new SimStatConfiguration { Name = "steps", AutoCombine = false, Steps = new List<InDataList>() };
			panel.ConfigurationList.Add(config);
			TreeView tree = (TreeView)panel.Controls.Find("treeSelClasses", true)[0];
			config.CreateTreeItem(config, tree);
			// The new-step handler adds to the node that is selected.
			tree.SelectedNode = config.instepNode;
			// The menu handlers are private, so they are reached through reflection and called
			// with a null sender.
			MethodInfo newStep = typeof(ControlPanel).GetMethod("newStepToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance);
			newStep.Invoke(panel, new object[] { null, EventArgs.Empty });
			newStep.Invoke(panel, new object[] { null, EventArgs.Empty });
			Assert.Equal(2, config.Steps.Count);
			Assert.Equal(2, config.instepNode.Nodes.Count);
			// Deleting one renumbers the steps node, not the inputs node above it.
			string inputs = config.inNode.Text;
			// Deletes the first of the two steps.
			tree.SelectedNode = config.instepNode.Nodes[0];
			typeof(ControlPanel).GetMethod("deleteStepToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { null, EventArgs.Empty });
			Assert.Equal(inputs, config.inNode.Text);
			// One step is left, and the count shows in the steps node's text.
			Assert.Equal("Steps {1}", config.instepNode.Text);
			form.Close();
		}
	}
}
