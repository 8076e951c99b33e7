using System;
using System.IO;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// First step of the Deswik.CAD import: the centreline files, the optional task and dependency files and the length unit. Rock and density attributes are chosen in ImportDeswikStep2.
	/// </summary>
	public class ImportDeswikStep1 : ImportStepControl
	{
		private TextBox textBoxTasks;
		private TextBox textBoxDependencies;

		public ImportDeswikStep1()
		{
			InitializeComponent();
		}

		public override void LoadData()
		{
			ImportData data = Data;
			// Several centreline files are shown separated by ";".
			textBoxFile.Text = data.FileNames != null ? string.Join(";", data.FileNames) : "";
			textBoxTasks.Text = data.TasksFile ?? "";
			textBoxDependencies.Text = data.DependenciesFile ?? "";
			comboBoxUnits.SelectedIndex = data.UnitLength == ImportData.UnitFoot ? 1 : 0;
		}

		public override void SaveData()
		{
			ImportData data = Data;
			data.FileNames = textBoxFile.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			// No tasks file is null: the sections are then applied in this step already.
			data.TasksFile = string.IsNullOrEmpty(textBoxTasks.Text) ? null : textBoxTasks.Text;
			data.DependenciesFile = string.IsNullOrEmpty(textBoxDependencies.Text) ? null : textBoxDependencies.Text;
			data.UnitLength = comboBoxUnits.SelectedIndex == 1 ? ImportData.UnitFoot : ImportData.UnitMeter;
			data.StepCount = 1;
		}

		public override int VerifyData(out string error)
		{
			error = "";
			string[] files = textBoxFile.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			if (files.Length == 0)
				error += "No centreline file is given!\n";
			for (int i = 0; i < files.Length; i++)
				if (!File.Exists(files[i]))
					error += "The file " + files[i] + " does not exist!\n";
			if (!string.IsNullOrEmpty(textBoxTasks.Text) && !File.Exists(textBoxTasks.Text))
				error += "The tasks file does not exist!\n";
			if (!string.IsNullOrEmpty(textBoxDependencies.Text) && !File.Exists(textBoxDependencies.Text))
				error += "The dependencies file does not exist!\n";
			return string.IsNullOrEmpty(error) ? 1 : -1;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.textBoxFile = AddFileRow("Centreline files:", 6, null, true);
			this.textBoxTasks = AddFileRow("Tasks file (optional):", 34);
			this.textBoxDependencies = AddFileRow("Dependencies file (optional):", 62);
			this.comboBoxUnits = AddUnitsRow(90);
			this.Name = "ImportDeswikStep1";
			this.Size = new System.Drawing.Size(448, 120);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
