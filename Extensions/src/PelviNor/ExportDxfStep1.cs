/*
 * A wizard page for choosing where a DXF export is saved. It receives its ImportData either
 * directly through Initialize or through an ImportExportDataHolder passed to InitializeData, and
 * LoadData and SaveData read whichever source was set, preferring the direct one. LoadData fills
 * the path box from the first file name, hides the selection and line-format controls and shows a
 * warning when the layout is empty. SaveData writes the box text back as a one-entry file list,
 * and VerifyData checks that the file exists.
 */
using System;
using System.Windows.Forms;

namespace PelviNor
{
	public class ExportDxfStep1 :
		UserControl,
		IimportStep,
		SyvoLia.Baseclasses.IImportExportStep
	{
		/// <summary>
		/// Gets the import info for the files.
		/// </summary>
		public void Initialize(ImportData importData)
		{
			ImportDataInfo = importData;
		}

		ImportData ImportDataInfo;


		#region IImportExportStep Members

		public void InitializeData(SyvoLia.Baseclasses.ImportExportDataHolder info)
		{
			this.ImportInfo = info;
			// When Initialize ran first, its data is put into the holder so that both sources
			// refer to the same object.
			if (ImportDataInfo != null)
				info.UserData = ImportDataInfo;
		}

		SyvoLia.Baseclasses.ImportExportDataHolder ImportInfo;

		public void LoadData()
		{
			ImportData data;
			/* The data is either set using Initialize or InitializeData,
			 * hence the two methods, same with Save and Verify */

			if (ImportDataInfo != null) /* this is Refinery */
				data = ImportDataInfo;
			else	/* this is Simlink */
				data = (ImportData)ImportInfo.UserData;

			/* Set the textBoxes */
			string fileName = "";
			// Only the first file name is shown; a null or empty list leaves the box blank.
			if (data.FileNames != null && data.FileNames.Length > 0)
				fileName = data.FileNames[0];

			textBoxCentrelineFile.Text = fileName;

			/* SimLink does not have support for importing selections, so this checkbox is dummified */
			checkBoxSelected.Visible = false;
			panelLineFormat.Visible	 = false;
			// The warning panel is shown only when the current layout is empty.
			panelWarning.Visible = data.IsCurrentLayoutEmpty;

		}

		public void SaveData()
		{
			ImportData data;
			if (ImportDataInfo != null) /* this is Refinery */
				data = ImportDataInfo;
			else	/* this is Simlink */
				data = (ImportData)ImportInfo.UserData;

			// Replaces any earlier list with exactly one entry, the box text, even when that text
			// is empty.
			data.FileNames = new string[1] { this.textBoxCentrelineFile.Text };
			data.StepCount = 1;
		}

		public bool Verify(out string error)
		{
			error = "";
			string centrelineFileName = this.textBoxCentrelineFile.Text;

			bool fileExists = System.IO.File.Exists(centrelineFileName);
			if(string.IsNullOrEmpty(error))
				return true;
            else
				return false;
		}

		public int VerifyData(out string error)
		{
			error = "";
			string centrelineFileName = this.textBoxCentrelineFile.Text;

			// An empty or unreadable path makes File.Exists return false, so it is reported as a
			// missing file.
			bool fileExists = System.IO.File.Exists(centrelineFileName);
			if (!fileExists) error += "Centre line file does not exist!\n";

			// Each problem adds one line to error, so any non-empty error returns -1.
			if (string.IsNullOrEmpty(error)) return 1; // next step
            else return -1;

		}

		#endregion

		public ExportDxfStep1()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer components are released only on an explicit Dispose call, not during
			// finalization.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void buttonCentrelineFile_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.SaveFileDialog dlg = new SaveFileDialog();
			// The dialog filter is taken from the AutoCAD DXF format of ImportData.
			dlg.Filter = PelviNor.ImportData.FileFilterOf(PelviNor.ImportData.Format.AutoCADdxf);
			// Cancelling the dialog leaves the current path unchanged.
			bool result = (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK);
			if (result) //user provided some file
				this.textBoxCentrelineFile.Text = dlg.FileName;
		}

		#region Designer

		#region Designer Variables

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ExtendedPanel.ExtendedPanel extendedPanelFile;
		private System.Windows.Forms.Button buttonCentrelineFile;
		private System.Windows.Forms.TextBox textBoxCentrelineFile;
		private System.Windows.Forms.Label labelCentrelineFile;
		private System.Windows.Forms.Panel panelLineFormat;
		private System.Windows.Forms.RadioButton radioButtonPolyLine;
		private System.Windows.Forms.RadioButton radioButtonLines;
		private System.Windows.Forms.CheckBox checkBoxSelected;
		private System.Windows.Forms.Panel panelWarning;
		private System.Windows.Forms.Label labelWarning;
		private System.Windows.Forms.PictureBox pictureBoxWarning;
		#endregion

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.extendedPanelFile = new ExtendedPanel.ExtendedPanel();
			this.buttonCentrelineFile = new System.Windows.Forms.Button();
			this.textBoxCentrelineFile = new System.Windows.Forms.TextBox();
			this.labelCentrelineFile = new System.Windows.Forms.Label();
			this.radioButtonLines = new System.Windows.Forms.RadioButton();
			this.radioButtonPolyLine = new System.Windows.Forms.RadioButton();
			this.checkBoxSelected = new System.Windows.Forms.CheckBox();
			this.panelLineFormat = new System.Windows.Forms.Panel();
			this.panelWarning = new System.Windows.Forms.Panel();
			this.labelWarning = new System.Windows.Forms.Label();
			this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
			this.extendedPanelFile.SuspendLayout();
			this.panelLineFormat.SuspendLayout();
			this.panelWarning.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
			this.SuspendLayout();
			// 
			// extendedPanelFile
			// 
			this.extendedPanelFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.extendedPanelFile.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelFile.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelFile.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.extendedPanelFile.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanelFile.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelFile.Controls.Add(this.panelWarning);
			this.extendedPanelFile.Controls.Add(this.panelLineFormat);
			this.extendedPanelFile.Controls.Add(this.buttonCentrelineFile);
			this.extendedPanelFile.Controls.Add(this.textBoxCentrelineFile);
			this.extendedPanelFile.Controls.Add(this.labelCentrelineFile);
			this.extendedPanelFile.Controls.Add(this.checkBoxSelected);
			this.extendedPanelFile.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelFile.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelFile.Location = new System.Drawing.Point(4, 4);
			this.extendedPanelFile.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.extendedPanelFile.Name = "extendedPanelFile";
			this.extendedPanelFile.ShowCaption = false;
			this.extendedPanelFile.Size = new System.Drawing.Size(575, 353);
			this.extendedPanelFile.TabIndex = 26;
			// 
			// buttonCentrelineFile
			// 
			this.buttonCentrelineFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCentrelineFile.AutoSize = true;
			this.buttonCentrelineFile.Location = new System.Drawing.Point(517, 38);
			this.buttonCentrelineFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.buttonCentrelineFile.Name = "buttonCentrelineFile";
			this.buttonCentrelineFile.Size = new System.Drawing.Size(40, 33);
			this.buttonCentrelineFile.TabIndex = 28;
			this.buttonCentrelineFile.Text = "...";
			this.buttonCentrelineFile.UseVisualStyleBackColor = true;
			this.buttonCentrelineFile.Click += new System.EventHandler(this.buttonCentrelineFile_Click);
			// 
			// textBoxCentrelineFile
			// 
			this.textBoxCentrelineFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxCentrelineFile.Location = new System.Drawing.Point(20, 42);
			this.textBoxCentrelineFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.textBoxCentrelineFile.Name = "textBoxCentrelineFile";
			this.textBoxCentrelineFile.Size = new System.Drawing.Size(496, 22);
			this.textBoxCentrelineFile.TabIndex = 27;
			// 
			// labelCentrelineFile
			// 
			this.labelCentrelineFile.AutoSize = true;
			this.labelCentrelineFile.Location = new System.Drawing.Point(17, 18);
			this.labelCentrelineFile.Name = "labelCentrelineFile";
			this.labelCentrelineFile.Size = new System.Drawing.Size(324, 17);
			this.labelCentrelineFile.TabIndex = 26;
			this.labelCentrelineFile.Text = "Select where to save the centreline drawing model";
			// 
			// radioButtonLines
			// 
			this.radioButtonLines.AutoSize = true;
			this.radioButtonLines.Location = new System.Drawing.Point(14, 3);
			this.radioButtonLines.Name = "radioButtonLines";
			this.radioButtonLines.Size = new System.Drawing.Size(209, 21);
			this.radioButtonLines.TabIndex = 29;
			this.radioButtonLines.TabStop = true;
			this.radioButtonLines.Text = "Saving in the dxf Line-format";
			this.radioButtonLines.UseVisualStyleBackColor = true;
			// 
			// radioButtonPolyLine
			// 
			this.radioButtonPolyLine.AutoSize = true;
			this.radioButtonPolyLine.Location = new System.Drawing.Point(14, 30);
			this.radioButtonPolyLine.Name = "radioButtonPolyLine";
			this.radioButtonPolyLine.Size = new System.Drawing.Size(236, 21);
			this.radioButtonPolyLine.TabIndex = 30;
			this.radioButtonPolyLine.TabStop = true;
			this.radioButtonPolyLine.Text = "Saving in the dxf PolyLine-format";
			this.radioButtonPolyLine.UseVisualStyleBackColor = true;
			// 
			// checkBoxSelected
			// 
			this.checkBoxSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxSelected.Location = new System.Drawing.Point(17, 73);
			this.checkBoxSelected.Margin = new System.Windows.Forms.Padding(4);
			this.checkBoxSelected.Name = "checkBoxSelected";
			this.checkBoxSelected.Size = new System.Drawing.Size(553, 39);
			this.checkBoxSelected.TabIndex = 23;
			this.checkBoxSelected.Text = "Save selected sections/lines only";
			this.checkBoxSelected.UseVisualStyleBackColor = true;
			// 
			// panelLineFormat
			// 
			this.panelLineFormat.Controls.Add(this.radioButtonLines);
			this.panelLineFormat.Controls.Add(this.radioButtonPolyLine);
			this.panelLineFormat.Location = new System.Drawing.Point(3, 119);
			this.panelLineFormat.Name = "panelLineFormat";
			this.panelLineFormat.Size = new System.Drawing.Size(569, 57);
			this.panelLineFormat.TabIndex = 31;
			// 
			// panelWarning
			// 
			this.panelWarning.Controls.Add(this.labelWarning);
			this.panelWarning.Controls.Add(this.pictureBoxWarning);
			this.panelWarning.Location = new System.Drawing.Point(21, 203);
			this.panelWarning.Margin = new System.Windows.Forms.Padding(4);
			this.panelWarning.Name = "panelWarning";
			this.panelWarning.Size = new System.Drawing.Size(536, 70);
			this.panelWarning.TabIndex = 32;
			// 
			// labelWarning
			// 
			this.labelWarning.AutoSize = true;
			this.labelWarning.Location = new System.Drawing.Point(80, 21);
			this.labelWarning.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelWarning.Name = "labelWarning";
			this.labelWarning.Size = new System.Drawing.Size(432, 17);
			this.labelWarning.TabIndex = 1;
			this.labelWarning.Text = "The drawing model is empty and will produce a file without any lines";
			// 
			// pictureBoxWarning
			// 
			this.pictureBoxWarning.Image = global::SimLink.Properties.Resources.Warning;
			this.pictureBoxWarning.InitialImage = global::SimLink.Properties.Resources.Warning;
			this.pictureBoxWarning.Location = new System.Drawing.Point(4, 4);
			this.pictureBoxWarning.Margin = new System.Windows.Forms.Padding(4);
			this.pictureBoxWarning.Name = "pictureBoxWarning";
			this.pictureBoxWarning.Size = new System.Drawing.Size(68, 62);
			this.pictureBoxWarning.TabIndex = 0;
			this.pictureBoxWarning.TabStop = false;
			// 
			// ExportDxfStep1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.extendedPanelFile);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "ExportDxfStep1";
			this.Size = new System.Drawing.Size(587, 361);
			this.extendedPanelFile.ResumeLayout(false);
			this.extendedPanelFile.PerformLayout();
			this.panelLineFormat.ResumeLayout(false);
			this.panelLineFormat.PerformLayout();
			this.panelWarning.ResumeLayout(false);
			this.panelWarning.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
			this.ResumeLayout(false);

		}

        #endregion
        #endregion

    }
}
