using System.IO;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// First step of the AutoCAD dxf import: the file to read and its length unit. The layers are chosen in ImportDxfStep2.
	/// </summary>
	public class ImportDxfStep1 : ImportStepControl
	{
		private TextBox textBoxFile;
		private ComboBox comboBoxUnits;

		public ImportDxfStep1()
		{
			InitializeComponent();
		}

		public override void LoadData()
		{
			ImportData data = Data;
			textBoxFile.Text = data.FileNames != null && data.FileNames.Length > 0 ? data.FileNames[0] : "";
			comboBoxUnits.SelectedIndex = data.UnitLength == ImportData.UnitFoot ? 1 : 0;
		}

		public override void SaveData()
		{
			ImportData data = Data;
			data.FileNames = new string[] { textBoxFile.Text };
			data.UnitLength = comboBoxUnits.SelectedIndex == 1 ? ImportData.UnitFoot : ImportData.UnitMeter;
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
			this.Name = "ImportDxfStep1";
			this.Size = new System.Drawing.Size(448, 64);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
