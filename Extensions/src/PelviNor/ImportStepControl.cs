using System;
using System.IO;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// What the import wizard steps share: the import info they fill and the rows of their layout.
	/// </summary>
	public abstract class ImportStepControl : UserControl, IimportStep, IImportExportStep
	{
		private ImportData ImportDataInfo;
		private ImportExportDataHolder ImportInfo;
		protected TextBox textBoxFile;
		protected ComboBox comboBoxUnits;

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

		protected ImportData Data
		{
			get { return ImportDataInfo != null ? ImportDataInfo : (ImportData)ImportInfo.UserData; }
		}

		/// <summary>
		/// Shows the file and, where the step has one, the length unit.
		/// </summary>
		public virtual void LoadData()
		{
			ImportData data = Data;
			textBoxFile.Text = data.FileNames != null && data.FileNames.Length > 0 ? data.FileNames[0] : "";
			if (comboBoxUnits != null)
				comboBoxUnits.SelectedIndex = data.UnitLength == ImportData.UnitFoot ? 1 : 0;
		}

		public virtual void SaveData()
		{
			ImportData data = Data;
			data.FileNames = new string[] { textBoxFile.Text };
			if (comboBoxUnits != null)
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
		public virtual int VerifyData(out string error)
		{
			error = "";
			if (!File.Exists(textBoxFile.Text))
				error += "The file does not exist!\n";
			return string.IsNullOrEmpty(error) ? 1 : -1;
		}

		/// <summary>
		/// Adds a label at the left of the row at y.
		/// </summary>
		protected void AddLabel(string text, int y)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new System.Drawing.Point(6, y + 3);
			label.Text = text;
			this.Controls.Add(label);
		}

		/// <summary>
		/// Adds a labelled file box with a "..." button that browses for files of the format (the import's own when null).
		/// </summary>
		protected TextBox AddFileRow(string text, int y, ImportData.Format? format = null, bool multiselect = false)
		{
			AddLabel(text, y);
			TextBox textBox = new TextBox();
			textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textBox.Location = new System.Drawing.Point(150, y);
			textBox.Size = new System.Drawing.Size(256, 20);
			this.Controls.Add(textBox);
			Button button = new Button();
			button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			button.Location = new System.Drawing.Point(412, y - 1);
			button.Size = new System.Drawing.Size(30, 22);
			button.Text = "...";
			button.Click += delegate(object sender, EventArgs e)
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = ImportData.FileFilterOf(format ?? Data.DataType);
				dlg.Multiselect = multiselect;
				if (dlg.ShowDialog() == DialogResult.OK)
					textBox.Text = string.Join(";", dlg.FileNames);
			};
			this.Controls.Add(button);
			return textBox;
		}

		/// <summary>
		/// Adds the length unit row: meters or feet.
		/// </summary>
		protected ComboBox AddUnitsRow(int y)
		{
			AddLabel("Length unit:", y);
			ComboBox comboBox = new ComboBox();
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox.Items.AddRange(new object[] { "meters", "feet" });
			comboBox.Location = new System.Drawing.Point(150, y);
			comboBox.Size = new System.Drawing.Size(100, 21);
			this.Controls.Add(comboBox);
			return comboBox;
		}
	}
}
