/*
 * Lets the user pick an Excel file and tick which data types to export, and keeps the choice in
 * the shared ImportExportDataHolder. The host calls InitializeData first. SaveData copies only the
 * file name; the data-type choice is written into the holder's UserData as a DataToExportInfo each
 * time a box is clicked. On Load the check boxes are built, then PrintData ticks those already
 * listed in UserData, and LoadData runs the same tick pass.
 */
using System.Windows.Forms;

using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace MineSimulator.Export
{
	/// <summary>
	/// ExportInputsToExcelStep1Control
	/// </summary>
	public partial class ExportInputsToExcelStep1Control : UserControl, IImportExportStep
	{
		private ImportExportDataHolder exportInfo;

		/// <summary>
		/// Constructor
		/// </summary>
		public ExportInputsToExcelStep1Control()
		{
			InitializeComponent();
		}

		#region Implementation of IImportExportStep

		/// <summary>
		/// InitializeData
		/// </summary>
		public void InitializeData(ImportExportDataHolder exportInfo)
		{
			this.exportInfo = exportInfo;
		}

		/// <summary>
		/// LoadData
		/// </summary>
		public void LoadData()
		{
			PrintData();		
		}

		/// <summary>
		/// Save data
		/// </summary>
		public void SaveData()
		{
			exportInfo.FileName = textBoxExportFile.Text;
		}

		/// <summary>
		/// Verify - check that data is valid
		/// </summary>
		public bool Verify( out string error )
		{
			error = null;

			// GetFullPath is used only as a check: a path it rejects throws, the catch turns that
			// into the error text, and the returned path is discarded.
			try
			{
				System.IO.Path.GetFullPath( textBoxExportFile.Text );
			}
			catch
			{
				error = "The supplied file name is not valid!";
			}

			if ( string.IsNullOrEmpty(error ) )
				return true;
			else
				return false;
		}

		#endregion

		#region Private methods

		private void PrintData()
		{
			// Before Load has built the check boxes there is nothing to tick, so this does
			// nothing.
			if ( loadComplete )
			{
				CheckBox checkBox = null;

				if (exportInfo.UserData != null)
				{
					var dte = (DataToExportInfo) exportInfo.UserData;

					if ( dte.DataTypesToExport != null )
						for ( int i = 0; i < dte.DataTypesToExport.Count; i++ )
						{
							// Each saved type is matched to its box through the enum stored in the
							// box's Tag.
							checkBox = checkBoxes.Find(c => (DataInfoToExport.DataEnum)c.Tag == dte.DataTypesToExport[i].DataType);
							checkBox.Checked = true;
						}
				}

				// Clicks are acted on again only after the saved selection has been shown.
				EnableEvents = true;
		  }
		}

		#endregion

		#region Member data

		private bool loadComplete;

		private List<CheckBox> checkBoxes = new List<CheckBox>( 5 );

		private bool EnableEvents;

		#endregion

		#region Event handlers

		private void buttonSelectFile_Click( object sender, System.EventArgs e )
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Excel file formats|*.xls;*.xlsx";
			saveFileDialog.DefaultExt = "*.xlsx";
			if ( saveFileDialog.ShowDialog() == DialogResult.OK )
				textBoxExportFile.Text = saveFileDialog.FileName;
		}

		private void ExportResultsStep1Control_Load( object sender, System.EventArgs e )
		{
			loadComplete = true;

			DataInfoToExport.DataEnum[] dataTypes = { DataInfoToExport.DataEnum.GlobalData, DataInfoToExport.DataEnum.VehicleData };
			CheckBox chk = null;
			// Boxes are stacked 20 px apart, starting 4 px below the label; with the designer's
			// label (top 51, height 13) the tops are 68 and 88.
			int chkTop = labelDataToExport.Bottom + 4;
			int chkLeft = textBoxExportFile.Left;

			EnableEvents = true;

			for ( int i = 0; i < dataTypes.Length; i++ )
			{
				chk = new CheckBox();
				// At the designer width of 495 this gives 495 - 76 - 8 = 411 px.
				chk.Width = Width - ( chkLeft ) - 8;
				chk.Text = dataTypes[i].ToString();
				chk.Tag = dataTypes[i];
				chk.Click += OnDataToExportClick;
				chk.Location = new System.Drawing.Point( labelDataToExport.Left, chkTop );
				chkTop += 20;
				
				Controls.Add( chk );
				checkBoxes.Add( chk );
			}

			// Clicks stay ignored until PrintData has applied the saved selection.
			EnableEvents = false;

			PrintData();
		}

		private void OnDataToExportClick( object sender, System.EventArgs e )
		{
			if (EnableEvents)
			{
				var cb = (CheckBox) sender;
				var type = (DataInfoToExport.DataEnum) cb.Tag;
				DataToExportInfo export = null;

				// The holder's UserData and its list are created on the first click that needs
				// them.
				if (exportInfo.UserData == null)
				{
					export = new DataToExportInfo();
					exportInfo.UserData = export;
				}
				else
					export = (DataToExportInfo) exportInfo.UserData;

				if (export.DataTypesToExport == null)
					export.DataTypesToExport = new List<DataInfoToExport>();

				// Checking appends an entry for the box's type; unchecking removes the first entry
				// of that type and does nothing if none is found.
				if (cb.Checked)
				{
					var info = new DataInfoToExport(type);
					export.DataTypesToExport.Add(info);
				}
				else
				{
					int i = export.DataTypesToExport.FindIndex(d => d.DataType == type);

					if (i >= 0)
						export.DataTypesToExport.RemoveAt(i);
				}
			}
		}

		#endregion
	}
}
