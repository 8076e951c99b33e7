using System.IO;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// First step of the block model import: the Deswik.CAD block file and, if wanted, a dot plot spreadsheet read with it.
	/// </summary>
	public class ImportBlockModelStep1 : ImportStepControl
	{
		private TextBox textBoxDotPlot;

		public ImportBlockModelStep1()
		{
			InitializeComponent();
		}

		public override void LoadData()
		{
			base.LoadData();
			ImportData data = Data;
			textBoxDotPlot.Text = data.FileNames != null && data.FileNames.Length > 1 ? data.FileNames[1] : "";
		}

		public override void SaveData()
		{
			base.SaveData();
			// A second file name is the dot plot; the block model import reads it when present.
			if (!string.IsNullOrEmpty(textBoxDotPlot.Text))
				Data.FileNames = new string[] { textBoxFile.Text, textBoxDotPlot.Text };
		}

		public override int VerifyData(out string error)
		{
			base.VerifyData(out error);
			if (!string.IsNullOrEmpty(textBoxDotPlot.Text) && !File.Exists(textBoxDotPlot.Text))
				error += "The dot plot file does not exist!\n";
			return string.IsNullOrEmpty(error) ? 1 : -1;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.textBoxFile = AddFileRow("Block model file:", 6);
			this.textBoxDotPlot = AddFileRow("Dot plot file (optional):", 34, ImportData.Format.DotPlot);
			this.Name = "ImportBlockModelStep1";
			this.Size = new System.Drawing.Size(448, 64);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
