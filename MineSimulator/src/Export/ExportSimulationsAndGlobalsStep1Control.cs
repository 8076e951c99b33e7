/*
 * Collects the settings for exporting simulations and global data to a .sef file: the target path,
 * which simulations to include, and which kinds of global data. The grid is filled only by the
 * constructor that takes a HistoryList, and each row carries its History object for SaveData to
 * read back. Load adds a strip of check boxes for the global data types below the simulation
 * panel. InitializeData must supply the holder before SaveData runs; SaveData replaces the
 * holder's UserData with a new SimulationsAndGlobalsInfo built from the current controls.
 */
using System.Windows.Forms;

using System.Collections.Generic;
using NETFlexGrid;
using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;
using SimDataStorage;
using SimBasics;

namespace MineSimulator.Export
{
	/// <summary>
	/// ExportSimulationsAndGlobalsStep1Control
	/// </summary>
	public partial class ExportSimulationsAndGlobalsStep1Control : UserControl, IImportExportStep
	{
		private ImportExportDataHolder exportInfo;

		/// <summary>
		/// Constructor
		/// </summary>
		public ExportSimulationsAndGlobalsStep1Control()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ExportSimulationsAndGlobalsStep1Control( HistoryList histList )
		{
			// InitializeComponent must run first so the grid exists before rows are added.
			InitializeComponent();
			FillTable( histList );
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

		}

		/// <summary>
		/// Verify - check that data is valid
		/// </summary>
		public bool Verify( out string error )
		{
			error = null;

			// Only a path that GetFullPath rejects fails; whether the file or its folder exists is
			// not checked.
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

		/// <summary>
		/// Save data
		/// </summary>
		public void SaveData()
		{
			// A new object is made on every call, so earlier choices in UserData are replaced, not
			// merged.
			SimulationsAndGlobalsInfo simAndGlobalsInfo = new SimulationsAndGlobalsInfo();
			exportInfo.UserData = simAndGlobalsInfo;

			exportInfo.FileName = textBoxExportFile.Text;

			// With "No simulation" checked neither branch runs, and SimulationToSave keeps the
			// value the new object was built with.
			if ( radioButtonCurrentSimulation.Checked )
				simAndGlobalsInfo.SimulationToSave = SimulationsAndGlobalsInfo.SimulationToSaveEnum.Current;
			else if ( radioButtonSelectedSimulations.Checked )
			{
				simAndGlobalsInfo.SimulationToSave = SimulationsAndGlobalsInfo.SimulationToSaveEnum.List;

				History sim = null;
				// Row 0 is the grid's header row; column 0 holds each row's tick, and a null cell
				// counts as unticked.
				for ( int i = 1; i < netFlexGridSimulations.Rows.Count; i++ )
				{
					if ( netFlexGridSimulations[i, 0] != null && (bool)netFlexGridSimulations[i, 0] )
					{
						// The History stored by FillTable supplies the SaveID that identifies the
						// simulation.
						sim = ( History ) netFlexGridSimulations.Rows[i].UserData;
						simAndGlobalsInfo.SelectedSimulations.Add( sim.SaveID );
					}
				}
			}

			// Each ticked box adds the GlobalsDataEnum kept in its Tag; before Load has run the
			// list is empty, so no globals are added.
			foreach ( CheckBox chk in checkBoxes )
				if ( chk.Checked )
					simAndGlobalsInfo.SelectedGlobalsToExport.Add( ( GlobalsDataEnum ) chk.Tag );
		}

		#endregion

		#region Private methods

		private void FillTable( HistoryList list )
		{
			Row newRow = null;
			for ( int i = 0; i < list.Count; i++ )
			{
				// Entries with a negative SaveID get no row, so they can never be chosen for
				// export.
				if ( list[i].SaveID < 0 )
					continue;

				newRow = netFlexGridSimulations.Rows.Add();
				// These keys must match the column names in the grid's column layout.
				newRow["SimulationName"] = list[i].Savename;
				newRow["Mine"] = list[i].Mine;
				newRow["Modified"] = list[i].LastModified;
				newRow.UserData = list[i];
			}
		}

		private void PrintData()
		{
			if ( loadComplete )
			{

			}
		}

		#endregion

		#region Member data

		private bool loadComplete;

		private List<CheckBox> checkBoxes = new List<CheckBox>( 5 );

		#endregion

		#region Event handlers

		private void buttonSelectFile_Click( object sender, System.EventArgs e )
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "SyvoLia export format (*.sef)|*.sef";
			saveFileDialog.DefaultExt = "*.sef";
			if ( saveFileDialog.ShowDialog() == DialogResult.OK )
				textBoxExportFile.Text = saveFileDialog.FileName;
		}

		private void ExportResultsStep1Control_Load( object sender, System.EventArgs e )
		{
			loadComplete = true;

			// One check box per kind of global data the export file holds, in a strip below the
			// simulations.
			FlowLayoutPanel panelGlobals = new FlowLayoutPanel();
			// The strip takes the bottom 96 px of the control, and the simulation panel shrinks by
			// 100 px to make room. At the designer size the strip starts at 290 - 100 = 190, and
			// the panel goes from 236 to 136 px tall.
			panelGlobals.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			panelGlobals.AutoScroll = true;
			panelGlobals.SetBounds( panelSimulations.Left, Height - 100, panelSimulations.Width, 96 );
			panelSimulations.Height -= 100;
			// The loop steps through every integer value from Vehicles to UserDefinedActivities
			// inclusive.
			for ( GlobalsDataEnum type = GlobalsDataEnum.Vehicles; type <= GlobalsDataEnum.UserDefinedActivities; type++ )
			{
				CheckBox chk = new CheckBox();
				chk.AutoSize = true;
				// Each label comes from the resource key Globals_<value name>_Text.
				chk.Text = MainForm.rm.GetString( string.Format( "Globals_{0}_Text", type ) );
				chk.Tag = type;
				panelGlobals.Controls.Add( chk );
				checkBoxes.Add( chk );
			}
			Controls.Add( panelGlobals );

			this.PrintData();
		}

		private void radioButtonSelectedSimulations_CheckedChanged( object sender, System.EventArgs e )
		{
			netFlexGridSimulations.AllowEditing = radioButtonSelectedSimulations.Checked;
		}

		private void radioButtonSelectedSimulations_CheckedChanged_1( object sender, System.EventArgs e )
		{
			// The radio buttons share the panel, so this fires both when "Selected simulations" is
			// picked and when another choice clears it. The grid and both buttons are enabled only
			// while it is checked.
			netFlexGridSimulations.Enabled = buttonSelectAll.Enabled = buttonSelectNone.Enabled =
				radioButtonSelectedSimulations.Checked;
		}

		private void buttonSelectAll_Click( object sender, System.EventArgs e )
		{
			// Starting at Rows.Fixed skips the header row; only column 0, the tick column, is
			// changed.
			for ( int i = netFlexGridSimulations.Rows.Fixed; i < netFlexGridSimulations.Rows.Count; i++ )
				netFlexGridSimulations[i, 0] = true;
		}

		private void buttonSelectNone_Click( object sender, System.EventArgs e )
		{
			for ( int i = netFlexGridSimulations.Rows.Fixed; i < netFlexGridSimulations.Rows.Count; i++ )
				netFlexGridSimulations[i, 0] = false;
		}

		#endregion
	}
}
