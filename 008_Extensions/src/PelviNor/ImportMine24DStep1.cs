using System.IO;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// The only step of the Mine2-4D import: the file, its length unit and whether its task dependencies are read.
	/// </summary>
	public class ImportMine24DStep1 : ImportStepControl
	{
		private TextBox textBoxFile;
		private ComboBox comboBoxUnits;
		private CheckBox checkBoxDependencies;

		public ImportMine24DStep1()
		{
			InitializeComponent();
		}

		public override void LoadData()
		{
			ImportData data = Data;
			textBoxFile.Text = data.FileNames != null && data.FileNames.Length > 0 ? data.FileNames[0] : "";
			comboBoxUnits.SelectedIndex = data.UnitLength == ImportData.UnitFoot ? 1 : 0;
			checkBoxDependencies.Checked = data.ReadDependencies;
		}

		public override void SaveData()
		{
			ImportData data = Data;
			data.FileNames = new string[] { textBoxFile.Text };
			data.UnitLength = comboBoxUnits.SelectedIndex == 1 ? ImportData.UnitFoot : ImportData.UnitMeter;
			data.ReadDependencies = checkBoxDependencies.Checked;
			data.StepCount = 1;
		}

		public override int VerifyData(out string error)
		{
			error = "";
			if (!File.Exists(textBoxFile.Text))
				error += "The file does not exist!\n";
			return string.IsNullOrEmpty(error) ? 1 : -1;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.textBoxFile = AddFileRow("Drawing file:", 6);
			this.comboBoxUnits = AddUnitsRow(34);
			this.checkBoxDependencies = new CheckBox();
			this.checkBoxDependencies.AutoSize = true;
			this.checkBoxDependencies.Location = new System.Drawing.Point(6, 62);
			this.checkBoxDependencies.Text = "Read task dependencies";
			this.Controls.Add(this.checkBoxDependencies);
			this.Name = "ImportMine24DStep1";
			this.Size = new System.Drawing.Size(448, 88);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
