using System.IO;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// The only step of the static structure import: the file whose object model is placed in the drawing.
	/// </summary>
	public class ImportStaticStructureStep1 : ImportStepControl
	{
		private TextBox textBoxFile;

		public ImportStaticStructureStep1()
		{
			InitializeComponent();
		}

		public override void LoadData()
		{
			ImportData data = Data;
			textBoxFile.Text = data.FileNames != null && data.FileNames.Length > 0 ? data.FileNames[0] : "";
		}

		public override void SaveData()
		{
			ImportData data = Data;
			data.FileNames = new string[] { textBoxFile.Text };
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
			this.textBoxFile = AddFileRow("Structure file:", 6);
			this.Name = "ImportStaticStructureStep1";
			this.Size = new System.Drawing.Size(448, 36);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
