using System;
using System.IO;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// The only step of the static structure import: the file whose object model is placed in the drawing.
	/// </summary>
	public class ImportStaticStructureStep1 : UserControl, IimportStep, IImportExportStep
	{
		private ImportData ImportDataInfo;
		private ImportExportDataHolder ImportInfo;
		private Label labelFile;
		private TextBox textBoxFile;
		private Button buttonFile;

		public ImportStaticStructureStep1()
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
		}

		public void SaveData()
		{
			ImportData data = Data;
			data.FileNames = new string[] { textBoxFile.Text };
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
			return string.IsNullOrEmpty(error) ? 1 : -1;
		}

		private void buttonFile_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = ImportData.FileFilterOf(Data.DataType);
			if (dlg.ShowDialog() == DialogResult.OK)
				textBoxFile.Text = dlg.FileName;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.labelFile = new Label();
			this.labelFile.AutoSize = true;
			this.labelFile.Location = new System.Drawing.Point(6, 9);
			this.labelFile.Text = "Structure file:";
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
			this.Name = "ImportStaticStructureStep1";
			this.Size = new System.Drawing.Size(448, 36);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
