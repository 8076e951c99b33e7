using System;
using System.IO;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// First step of the block model import: the Deswik.CAD block file and, if wanted, a dot plot spreadsheet read with it.
	/// </summary>
	public class ImportBlockModelStep1 : UserControl, IimportStep, IImportExportStep
	{
		private ImportData ImportDataInfo;
		private ImportExportDataHolder ImportInfo;
		private Label labelFile;
		private TextBox textBoxFile;
		private Button buttonFile;
		private Label labelDotPlot;
		private TextBox textBoxDotPlot;
		private Button buttonDotPlot;

		public ImportBlockModelStep1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets the import info when the drawing control starts the wizard.
		/// </summary>
		public void Initialize(ImportData importData)
		{
			ImportDataInfo = importData;
		}

		#region IImportExportStep Members

		public void InitializeData(ImportExportDataHolder info)
		{
			ImportInfo = info;
			// The first step hands its import info on to the later steps through the holder.
			if (ImportDataInfo != null)
				info.UserData = ImportDataInfo;
		}

		private ImportData Data
		{
			get { return ImportDataInfo != null ? ImportDataInfo : (ImportData)ImportInfo.UserData; }
		}

		public void LoadData()
		{
			ImportData data = Data;
			textBoxFile.Text = data.FileNames != null && data.FileNames.Length > 0 ? data.FileNames[0] : "";
			textBoxDotPlot.Text = data.FileNames != null && data.FileNames.Length > 1 ? data.FileNames[1] : "";
		}

		public void SaveData()
		{
			ImportData data = Data;
			// A second file name is the dot plot; the block model import reads it when present.
			data.FileNames = string.IsNullOrEmpty(textBoxDotPlot.Text) ? new string[] { textBoxFile.Text } : new string[] { textBoxFile.Text, textBoxDotPlot.Text };
			data.StepCount = 1;
		}

		public bool Verify(out string error)
		{
			return VerifyData(out error) == 1;
		}

		#endregion

		/// <summary>
		/// 1 when the step can go on, -1 with the reason in error otherwise.
		/// </summary>
		public int VerifyData(out string error)
		{
			error = "";
			if (!File.Exists(textBoxFile.Text))
				error += "The file does not exist!\n";
			if (!string.IsNullOrEmpty(textBoxDotPlot.Text) && !File.Exists(textBoxDotPlot.Text))
				error += "The dot plot file does not exist!\n";
			return string.IsNullOrEmpty(error) ? 1 : -1;
		}

		private void buttonFile_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = ImportData.FileFilterOf(Data.DataType);
			if (dlg.ShowDialog() == DialogResult.OK)
				textBoxFile.Text = dlg.FileName;
		}

		private void buttonDotPlot_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = ImportData.FileFilterOf(ImportData.Format.DotPlot);
			if (dlg.ShowDialog() == DialogResult.OK)
				textBoxDotPlot.Text = dlg.FileName;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.labelFile = new Label();
			this.labelFile.AutoSize = true;
			this.labelFile.Location = new System.Drawing.Point(6, 9);
			this.labelFile.Text = "Block model file:";
			this.Controls.Add(this.labelFile);
			this.textBoxFile = new TextBox();
			this.textBoxFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxFile.Location = new System.Drawing.Point(150, 6);
			this.textBoxFile.Size = new System.Drawing.Size(256, 20);
			this.Controls.Add(this.textBoxFile);
			this.buttonFile = new Button();
			this.buttonFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonFile.Location = new System.Drawing.Point(412, 5);
			this.buttonFile.Size = new System.Drawing.Size(30, 22);
			this.buttonFile.Text = "...";
			this.buttonFile.Click += new EventHandler(this.buttonFile_Click);
			this.Controls.Add(this.buttonFile);
			this.labelDotPlot = new Label();
			this.labelDotPlot.AutoSize = true;
			this.labelDotPlot.Location = new System.Drawing.Point(6, 37);
			this.labelDotPlot.Text = "Dot plot file (optional):";
			this.Controls.Add(this.labelDotPlot);
			this.textBoxDotPlot = new TextBox();
			this.textBoxDotPlot.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxDotPlot.Location = new System.Drawing.Point(150, 34);
			this.textBoxDotPlot.Size = new System.Drawing.Size(256, 20);
			this.Controls.Add(this.textBoxDotPlot);
			this.buttonDotPlot = new Button();
			this.buttonDotPlot.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonDotPlot.Location = new System.Drawing.Point(412, 33);
			this.buttonDotPlot.Size = new System.Drawing.Size(30, 22);
			this.buttonDotPlot.Text = "...";
			this.buttonDotPlot.Click += new EventHandler(this.buttonDotPlot_Click);
			this.Controls.Add(this.buttonDotPlot);
			this.Name = "ImportBlockModelStep1";
			this.Size = new System.Drawing.Size(448, 64);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
