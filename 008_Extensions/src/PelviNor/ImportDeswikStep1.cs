using System;
using System.IO;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// First step of the Deswik.CAD import: the centreline files, the optional task and dependency files and the length unit. Rock and density attributes are chosen in ImportDeswikStep2.
	/// </summary>
	public class ImportDeswikStep1 : UserControl, IimportStep, IImportExportStep
	{
		private ImportData ImportDataInfo;
		private ImportExportDataHolder ImportInfo;
		private Label labelFile;
		private TextBox textBoxFile;
		private Button buttonFile;
		private Label labelTasks;
		private TextBox textBoxTasks;
		private Button buttonTasks;
		private Label labelDependencies;
		private TextBox textBoxDependencies;
		private Button buttonDependencies;
		private Label labelUnits;
		private ComboBox comboBoxUnits;

		public ImportDeswikStep1()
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
			// Several centreline files are shown separated by ";".
			textBoxFile.Text = data.FileNames != null ? string.Join(";", data.FileNames) : "";
			textBoxTasks.Text = data.TasksFile ?? "";
			textBoxDependencies.Text = data.DependenciesFile ?? "";
			comboBoxUnits.SelectedIndex = data.UnitLength == ImportData.UnitFoot ? 1 : 0;
		}

		public void SaveData()
		{
			ImportData data = Data;
			data.FileNames = textBoxFile.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			// No tasks file is null: the sections are then applied in this step already.
			data.TasksFile = string.IsNullOrEmpty(textBoxTasks.Text) ? null : textBoxTasks.Text;
			data.DependenciesFile = string.IsNullOrEmpty(textBoxDependencies.Text) ? null : textBoxDependencies.Text;
			data.UnitLength = comboBoxUnits.SelectedIndex == 1 ? ImportData.UnitFoot : ImportData.UnitMeter;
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

		private void buttonFile_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = ImportData.FileFilterOf(Data.DataType);
			dlg.Multiselect = true;
			if (dlg.ShowDialog() == DialogResult.OK)
				textBoxFile.Text = string.Join(";", dlg.FileNames);
		}

		private void buttonTasks_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = ImportData.FileFilterOf(Data.DataType);
			if (dlg.ShowDialog() == DialogResult.OK)
				textBoxTasks.Text = dlg.FileName;
		}

		private void buttonDependencies_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = ImportData.FileFilterOf(Data.DataType);
			if (dlg.ShowDialog() == DialogResult.OK)
				textBoxDependencies.Text = dlg.FileName;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.labelFile = new Label();
			this.labelFile.AutoSize = true;
			this.labelFile.Location = new System.Drawing.Point(6, 9);
			this.labelFile.Text = "Centreline files:";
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
			this.labelTasks = new Label();
			this.labelTasks.AutoSize = true;
			this.labelTasks.Location = new System.Drawing.Point(6, 37);
			this.labelTasks.Text = "Tasks file (optional):";
			this.Controls.Add(this.labelTasks);
			this.textBoxTasks = new TextBox();
			this.textBoxTasks.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxTasks.Location = new System.Drawing.Point(150, 34);
			this.textBoxTasks.Size = new System.Drawing.Size(256, 20);
			this.Controls.Add(this.textBoxTasks);
			this.buttonTasks = new Button();
			this.buttonTasks.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonTasks.Location = new System.Drawing.Point(412, 33);
			this.buttonTasks.Size = new System.Drawing.Size(30, 22);
			this.buttonTasks.Text = "...";
			this.buttonTasks.Click += new EventHandler(this.buttonTasks_Click);
			this.Controls.Add(this.buttonTasks);
			this.labelDependencies = new Label();
			this.labelDependencies.AutoSize = true;
			this.labelDependencies.Location = new System.Drawing.Point(6, 65);
			this.labelDependencies.Text = "Dependencies file (optional):";
			this.Controls.Add(this.labelDependencies);
			this.textBoxDependencies = new TextBox();
			this.textBoxDependencies.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxDependencies.Location = new System.Drawing.Point(150, 62);
			this.textBoxDependencies.Size = new System.Drawing.Size(256, 20);
			this.Controls.Add(this.textBoxDependencies);
			this.buttonDependencies = new Button();
			this.buttonDependencies.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonDependencies.Location = new System.Drawing.Point(412, 61);
			this.buttonDependencies.Size = new System.Drawing.Size(30, 22);
			this.buttonDependencies.Text = "...";
			this.buttonDependencies.Click += new EventHandler(this.buttonDependencies_Click);
			this.Controls.Add(this.buttonDependencies);
			this.labelUnits = new Label();
			this.labelUnits.AutoSize = true;
			this.labelUnits.Location = new System.Drawing.Point(6, 93);
			this.labelUnits.Text = "Length unit:";
			this.Controls.Add(this.labelUnits);
			this.comboBoxUnits = new ComboBox();
			this.comboBoxUnits.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxUnits.Items.AddRange(new object[] { "meters", "feet" });
			this.comboBoxUnits.Location = new System.Drawing.Point(150, 90);
			this.comboBoxUnits.Size = new System.Drawing.Size(100, 21);
			this.Controls.Add(this.comboBoxUnits);
			this.Name = "ImportDeswikStep1";
			this.Size = new System.Drawing.Size(448, 120);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
