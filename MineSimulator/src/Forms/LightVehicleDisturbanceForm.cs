/*
 * A sub-screen for editing light vehicle disturbance configurations: a sorted list box of named
 * configurations and a grid of time intervals (start, end, frequency, duration, weekdays) for the
 * selected one. LoadData works on a clone of the model's list, and SaveData hands that clone to
 * the save callback given to the constructor. Grid edits only mark the shown configuration dirty
 * through ControlValueChanged. SaveConfiguration copies the grid back into the configuration, and
 * it runs before the selection changes and before Verify, SaveData, New and Rename. While the form
 * writes to the grid itself, EnableEvents is off so those writes do not count as edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using CodeSupport;
using MineSimulator;
using SimCore;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
	/// <summary>
	/// Summary description for LightVehicleDisturbanceForm.
	/// </summary>
	public class LightVehicleDisturbanceForm : SubScreenBase
	{
		#region Private Variables 

		/// <summary>
		/// Either a clone of the model's list or null when the model has none; buttonNew creates it
		/// on demand. The list box holds the same configuration objects, so changes made through
		/// list items land here.
		/// </summary>
		private LightVehicleDisturbanceConfigurationList Configurations;

		/// <summary>
		/// Format string with a {0} slot for the configuration name, loaded in Init and used for
		/// the group box caption.
		/// </summary>
		private string ConfigurationPropertiesCaption	= "";
		
		/// <summary>
		/// List box index of the configuration currently printed in the grid, or -1.
		/// SaveConfiguration writes into Items[SelectedIndex], and the selection handler uses it to
		/// revert a change.
		/// </summary>
		private int SelectedIndex = -1;
		/// <summary>
		/// While false, SaveConfiguration copies nothing and returns true; it is cleared only
		/// briefly while the selection handler reverts the list box.
		/// </summary>
		private bool ShallSaveConfiguration = true;
		/// <summary>
		/// True while the grid holds edits not yet copied into the shown configuration; set through
		/// CurrentConfigurationDirty.
		/// </summary>
		private bool currentConfigurationDirty = false;
		private System.Windows.Forms.ErrorProvider errorProviderFillFactor;

		/// <summary>
		/// Mirror method for the method used to save light vehicle disturbance data.
		/// </summary>
		public delegate void SaveLightVehicleDisturbanceDelegate(LightVehicleDisturbanceConfigurationList list);
		/// <summary>
		/// Assigned once in the constructor and never null afterwards, so SaveData calls it without
		/// a check.
		/// </summary>
		private SaveLightVehicleDisturbanceDelegate SaveLightVehicleDisturbanceCallback;

		#endregion
		private System.Windows.Forms.Button buttonAddNewTime;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonRename;
		private System.Windows.Forms.Label labelInfotext;
		private System.Windows.Forms.GroupBox groupBoxProperties;
		private System.Windows.Forms.ListBox listBoxConfigurations;
		private System.Windows.Forms.Label labelConfigurationName;
		private System.Windows.Forms.Label labelConfigurations;
		/// <summary>
		/// Row 0 is the header; data columns are 0 (start), 1 (end), "Frequency", "Duration" and
		/// "Weekdays", and column 5 carries each row's remove button. Every data row's UserData is
		/// a RowInfo.
		/// </summary>
		private NETFlexGrid.NETFlexGrid netFlexGridDisturbanceData;
		private System.Windows.Forms.Label labelDisturbanceData;
		private System.Windows.Forms.Label labelConfigurationNameCaption;
		private System.Windows.Forms.Button buttonUseAsDefault;
		private ExtendedPanel.ExtendedPanel panelControls;

		private System.ComponentModel.IContainer components;


		#region Constructor + Dispose

		/// <summary>
		/// Creates a new instance of the light vehicle disturbance form.
		/// <param name="modelData">Where the model's configurations are stored.</param>
		/// <param name="list">The possible configurations.</param>
		/// <param name="callback">A callback method to save the configuration.</param>
		/// </summary>
		public LightVehicleDisturbanceForm(ModelDataHolder modelData, LightVehicleDisturbanceConfigurationList list, SaveLightVehicleDisturbanceDelegate callback)
			: base(FormTypeEnum.LightVehicleDisturbance)
		{
			
			// Controls must exist before Init configures them. LoadData must follow Init, because
			// selecting the first item prints into the Weekdays column and the caption that Init
			// sets up.
			InitializeComponent();

			//set the callback
			if (callback == null)
			{
				// Thrown before Init and LoadData, so no instance exists without a callback.
				throw new Exception("The save callback for the light vehicle disturbance form cannot be null!");
			}
			else
			{
				this.SaveLightVehicleDisturbanceCallback = callback;
			}

			Init();
			LoadData(modelData);
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		

		/// <summary>
		/// Initializes non generated code.
		/// </summary>
		private void Init()
		{
			// With feature 10 the screen is read-only: the editing buttons are hidden and grid
			// editing is disabled. PrintLightVehicleDisturbanceInfo also skips the per-row remove
			// buttons in that case.
			if( CodeUtil.HasFeature(10) )
			{
				this.buttonNew.Visible = this.buttonRemove.Visible = this.buttonRename.Visible = false;
				this.netFlexGridDisturbanceData.AllowEditing = false;
				buttonUseAsDefault.Visible = false;
				this.buttonAddNewTime.Visible = false;
			}

			formName = MineSim.LightVehicleDisturbanceForm_MainCaption_Text;
			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;

			ConfigurationPropertiesCaption = MineSim.LightVehicleDisturbanceForm_ConfigurationPropertiesCaption_Text;
			// Starts with the info text instead of the property controls until a configuration is
			// selected.
			ShowPropertyControls(false);

			//init stuff for validate dayofweek on grid "days" on LightVehicleDisturbanceConfiguration
			WeekdaysControl control = new WeekdaysControl();
			WeekdaysEditor editor = new WeekdaysEditor(control);

			Column col = null;
			col = netFlexGridDisturbanceData.Cols["Weekdays"];		
			col.DataType = typeof(List<DayOfWeek>);
			col.Editor = new UITypeEditorControl(editor, false);
		}

		#endregion
		#region LoadData + Verify methods

		/// <summary>
		/// Overloaded to print the model's configurations.
		/// <see cref="LightVehicleDisturbanceConfigurationList"/>.
		/// </summary>
		/// <param name="modelData"></param>
		public override void LoadData(ModelDataHolder modelData)
		{
			base.LoadData (modelData);
			// Because Configurations is a copy, nothing on this form writes to the model's list
			// directly; only the callback in SaveData passes changes on.
			if (ModelDataHolder.DefinedLightVehicleDisturbances != null)
			{
				//need to clone, else extremely weird behaviour with merged grid (ex. on background simulations)
				Configurations = (LightVehicleDisturbanceConfigurationList) SyvoLia.Baseclasses.Cloner.Clone(ModelDataHolder.DefinedLightVehicleDisturbances);
				FillConfigurations(this.Configurations);
			}
			else
			{
				Configurations = null;
				listBoxConfigurations.Items.Clear();
			}
			// Reloading discards any pending edits, so both flags start clean.
			this.CurrentConfigurationDirty	= false;
			this.dirty						= false;

	
			// Selecting the first item in the box's sorted order raises SelectedIndexChanged,
			// which prints that configuration into the grid.
			if( listBoxConfigurations.Items.Count > 0 )
			{
				listBoxConfigurations.SelectedIndex = 0;
			}

			this.EnableEvents = true;
		}

		/// <summary>
		/// Verifies the form and its data.
		/// </summary>
		/// <param name="Error"></param>
		/// <returns></returns>
		public override bool Verify(out string Error)
		{
			Error = "";
			string error = "";
			try
			{
				// Pending grid edits are copied first so each configuration is checked with what
				// the grid shows; an unreadable time stops the check at once.
				if( CurrentConfigurationDirty )
				{
					if( !SaveConfiguration(out error) )
					{
						Error += "Error when saving current configuration:" + error;
						return false;
					}
				}
				LightVehicleDisturbanceConfiguration currentConfiguration = null;

				

				// Items are checked in list box order, and their messages are appended without a
				// separator.
				for( int i = 0; i < listBoxConfigurations.Items.Count; i++ )
				{
					currentConfiguration = (LightVehicleDisturbanceConfiguration) listBoxConfigurations.Items[i];
					if( !currentConfiguration.Verify(out error) )
					{
						Error += error;
					}
				}

				
			}
			catch( Exception ex )
			{
				// Any exception, including a non-numeric frequency or duration from
				// SaveConfiguration, ends up as error text, so Verify returns false.
				Error += "Error in verify for light vehicle disturbances form:" + ex.Message;
			}

			if( Error == "" )
				return true;
			else 
				return false;
		}
		/// <summary>
		/// Overrides <see cref="SubScreenBase.SaveData()"/> in order to call the save callback.
		/// </summary>
		public override void SaveData()
		{
			// The cloned list goes to the callback. Until then the model's own list is untouched.
			// Grid edits of the shown configuration are copied into it first; otherwise only a
			// change of selection or Verify would do so.
			string error;
			if( CurrentConfigurationDirty )
				SaveConfiguration(out error);
			base.SaveData ();

			//call it.
			this.SaveLightVehicleDisturbanceCallback(Configurations);
		}


		#endregion
		#region Control show/enabled methods

		/// <summary>
		/// Controls which controls are visible, depending on if a configuration has been chosen or not.
		/// <paramref name="show">True: shows the controls for value assignments, false hides them.</paramref>
		/// </summary>
		private void ShowPropertyControls(bool show)
		{
			this.labelConfigurationNameCaption.Visible	= show;
			this.labelConfigurationName.Visible			= show;
			this.labelDisturbanceData.Visible = show;
			this.netFlexGridDisturbanceData.Visible = show;

	
			// The "no configuration selected" text is visible exactly when the property controls
			// are hidden.
			labelInfotext.Visible							= !show;
		}
	
		#endregion

		
		#region Printing / Filling methods

		/// <summary>
		/// Fills up the list of possible configurations.
		/// </summary>
		/// <param name="list"></param>
		private void FillConfigurations(List<LightVehicleDisturbanceConfiguration> list)
		{
			// The items are the configuration objects themselves. The box is sorted, so item order
			// can differ from list order; other methods therefore read Items[i], not list[i].
			listBoxConfigurations.Items.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				listBoxConfigurations.Items.Add(list[i]);
			}
		}

		/// <summary>
		/// Saves the current configuration's settings.
		/// </summary>
		/// <param name="error">Returns an empty string if successfull, else the error message.</param>
		/// <returns>True if successfull, false otherwise.</returns>
		private bool SaveConfiguration(out string error)
		{
			error = "";
	
			// Skipped entirely when ShallSaveConfiguration is false; error stays empty and the
			// method reports success.
			if( ShallSaveConfiguration )
			{
				// Uses the SelectedIndex field rather than the list box's selection, because
				// during a selection change the box already points at the newly chosen item while
				// the grid still shows the old one.
				LightVehicleDisturbanceConfiguration currentConfiguration	= (LightVehicleDisturbanceConfiguration) listBoxConfigurations.Items[SelectedIndex];
				LightVehicleDisturbanceInfo currentLvd = null;
				object rowObject = null;

				// The configuration is emptied and rebuilt from the grid rows in order, so rows
				// removed from the grid drop out of it here.
				currentConfiguration.Clear();
				for(int row = 1; row < netFlexGridDisturbanceData.Rows.Count; row++ )
				{
					// The row's existing info object is reused, so its identity survives the
					// rebuild; a row without one gets a new info with Guid.Empty.
					rowObject = ((RowInfo) netFlexGridDisturbanceData.Rows[row].UserData).TheObject;
					if (rowObject != null)
						currentLvd = (LightVehicleDisturbanceInfo) rowObject;
					else
						currentLvd = new LightVehicleDisturbanceInfo(Guid.Empty);

					string marker = Convert.ToString(netFlexGridDisturbanceData[row,0]);
					DateTime dateTime;
					// The start time becomes seconds since midnight, e.g. "06:30" gives 23400. On
					// failure the row keeps its previous start value and only the message is
					// recorded.
					if (DateTime.TryParse(Convert.ToString(netFlexGridDisturbanceData[row,0]), out dateTime))
					{
						currentLvd.StartTime = dateTime.TimeOfDay.TotalSeconds;
					}
					else
					{
						// The loop continues after an error, so a later failure replaces this
						// message and only the last one is returned.
						error = "Could not interpret start time!";
					}
					marker = Convert.ToString(netFlexGridDisturbanceData[row,1]);
					// "24:00" is not a parsable time, so it is mapped to 86400, the end of the
					// day. PrintLightVehicleDisturbanceInfo writes "24:00" for such ends, so the
					// value round-trips.
					if (marker == "24:00")
					{
						marker = "00:00";
						currentLvd.EndTime = 60 * 60 * 24;
					}
					else if (DateTime.TryParse(marker, out dateTime))
					{
						currentLvd.EndTime = dateTime.TimeOfDay.TotalSeconds;
					}
					else
					{
						error = "Could not interpret end time!";
					}
					// Convert.ToInt32 throws a FormatException on non-numeric text, and the
					// exception reaches the caller; Verify and the selection handler catch it.
					currentLvd.TimeBetweenDisturbancesInSeconds = Convert.ToInt32(netFlexGridDisturbanceData[row,"Frequency"]);
					currentLvd.TimePerDisturbance				= Convert.ToInt32(netFlexGridDisturbanceData[row,"Duration"]);
					currentLvd.ValidDays = (WeekdaysList) netFlexGridDisturbanceData[row, "Weekdays"];

					currentConfiguration.Add(currentLvd);
				}

				// The form stays dirty after the grid is copied into the configuration, because
				// the list still has to reach the model through SaveData. A time that could not be
				// read keeps the configuration dirty, so the grid is read again on the next try.
				CurrentConfigurationDirty	= error != "";
				dirty						= true;
			}

			if( error == "" )
				return true;
			else
				return false;
		}

		/// <summary>
		/// Prints a configuration's properties to the form.
		/// </summary>
		/// <param name="config">The configuration to print.</param>
		private void PrintConfigurationProperties(LightVehicleDisturbanceConfiguration config)
		{
			// Printing is display only, so a form that was clean before stays clean afterwards.
			bool prevDirty = this.dirty;
			this.groupBoxProperties.Text				= string.Format(ConfigurationPropertiesCaption, config.Name);
			this.labelConfigurationName.Text			= config.Name;

			// Keeping only the header row drops the previous configuration's data rows.
			netFlexGridDisturbanceData.Rows.Count = 1;
			
			try 
			{
				Row prevRow=null;
				// prevRow stays null, so each info is appended as a new row.
				for (int i = 0; i < config.Count; i++)
				{
					LightVehicleDisturbanceInfo lvd = config[i];
					PrintLightVehicleDisturbanceInfo(lvd, prevRow);
				}
				
			}
			catch( Exception ex )
			{
				// An exception ends the loop, leaving only the rows printed so far, and is written
				// to the console.
				System.Console.WriteLine(ex.Message);
			}

			CurrentConfigurationDirty		= false;
			if( prevDirty == false )
				this.dirty						= false;

		}


		/// <summary>
		/// With a null row, appends a grid row carrying a new RowInfo, sizes the grid and, unless
		/// feature 10 is set, adds a remove button; with an existing row it only replaces that
		/// row's object. It then writes the info's values into the cells.
		/// </summary>
		private void PrintLightVehicleDisturbanceInfo(LightVehicleDisturbanceInfo lvd, Row row)
		{
			// Turned off so the cell writes below do not count as user edits; it is switched back
			// on at the end regardless of its earlier value.
			this.EnableEvents = false;
			if (row == null)
			{
				int defaultHeight = this.netFlexGridDisturbanceData.Height;

				row = netFlexGridDisturbanceData.Rows.Add();

				// The grid height is capped at the room left in the panel below the grid (minus 4)
				// and at the last row's bottom plus 10. E.g. with a panel client height of 328 and
				// a grid top of 64, the room is 260; if the last row ends at 51, the height
				// becomes 61.
				int fgHeight = this.panelControls.ClientSize.Height - netFlexGridDisturbanceData.Top - 4;
				if( fgHeight > netFlexGridDisturbanceData.Rows[netFlexGridDisturbanceData.Rows.Count-1].Bottom + 10 )
				{
					fgHeight = netFlexGridDisturbanceData.Rows[netFlexGridDisturbanceData.Rows.Count-1].Bottom + 10;
				}

				this.netFlexGridDisturbanceData.SetMaximumSize(new Size(this.panelControls.Width-16, fgHeight));
				this.netFlexGridDisturbanceData.OnRowColChanged(0);

				RowInfo rinfo = new RowInfo(lvd);
		
				if( !CodeUtil.HasFeature(10) )
				{
					rinfo.RemoveButton = new System.Windows.Forms.Button();
					rinfo.RemoveButton.Text		= "";
					// The button is laid over the new row's column-5 cell, and its Tag records (5,
					// row index); cellButton_Click reads the row from Tag.Y.
					Rectangle cellRect = this.netFlexGridDisturbanceData.GetCellRect(row.SafeIndex, 5, false);
					rinfo.RemoveButton.Location = new System.Drawing.Point(cellRect.Left, cellRect.Top);
					rinfo.RemoveButton.BackColor = System.Drawing.SystemColors.Control;
					rinfo.RemoveButton.Size = new System.Drawing.Size(cellRect.Width, cellRect.Height);
					rinfo.RemoveButton.Tag = new Point(5, row.SafeIndex);

					rinfo.RemoveButton.Image								= MineSim.deleteico;
					rinfo.RemoveButton.Click += new EventHandler(this.cellButton_Click);
					this.netFlexGridDisturbanceData.Controls.Add (rinfo.RemoveButton);	
				}

				// SaveConfiguration and cellButton_Click cast UserData to RowInfo, so each data
				// row needs one.
				row.UserData = rinfo;
			}
			else
			{
				RowInfo rinfo = (RowInfo) row.UserData;
				rinfo.TheObject		= lvd;
			}
		
			// Times are shown as today's date plus the stored seconds, formatted with the current
			// culture's short time pattern.
			DateTime today = DateTime.Today;
			
			row["Frequency"] = lvd.TimeBetweenDisturbancesInSeconds;
			row["Duration"] = lvd.TimePerDisturbance;
			// A missing day list is replaced on the info object itself, so the cell and the object
			// share the same list.
			if (lvd.ValidDays == null)
			{
				lvd.ValidDays = new WeekdaysList();
			}
			row["Weekdays"] = lvd.ValidDays;
			row[0] = today.AddSeconds(lvd.StartTime).ToShortTimeString();
			today = today.AddSeconds(lvd.EndTime);
			// An end of 86400 lands on the next midnight, giving a time of day of 0, and is shown
			// as "24:00". An end of 0 also prints as "24:00" and is read back as 86400.
			if (today.TimeOfDay.TotalSeconds == 0)
			{
				row[1] = "24:00";
			}
			else
			{
				row[1] = today.ToShortTimeString();
			}

			ControlValueChanged(this.netFlexGridDisturbanceData, null);

			this.EnableEvents = true;
		}
	
		#endregion

		/// <summary>
		/// Setting true also marks the whole form dirty; setting false leaves the form's flag
		/// untouched, because the edits may still need to reach the model.
		/// </summary>
		private bool CurrentConfigurationDirty 
		{ 
			get 
			{
				return currentConfigurationDirty;
			} 
			set 
			{ 
				if (value)
					dirty = true;

				currentConfigurationDirty = value; 
			}
		}
		#region Events (GUI)
		private void listBoxRockProfiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// An index of -1 means nothing is selected, and the property controls and the default
			// button are then hidden or disabled.
			bool enableGroupBoxes = listBoxConfigurations.SelectedIndex >= 0;
			this.buttonUseAsDefault.Enabled = enableGroupBoxes;
			this.ShowPropertyControls(enableGroupBoxes);

			// Works only on a real change. Re-entering while the selection is reverted finds the
			// index equal to the field and skips this block.
			if( listBoxConfigurations.SelectedIndex >= 0 && listBoxConfigurations.SelectedIndex !=  SelectedIndex)
			{
				string error;
				try
				{
					// The edits belong to the previously shown configuration, which
					// SaveConfiguration finds through the not-yet-updated SelectedIndex field.
					if( CurrentConfigurationDirty )
					{
						error = "";
						if( !SaveConfiguration(out error) )
						{
							MessageBox.Show("Error when saving current configuration:" + error, "Configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error );
							// Resetting the selection re-enters this handler with the old index.
							// The dirty grid stays on screen so the user can correct the time.
							listBoxConfigurations.SelectedIndex = SelectedIndex;
							return;
						}
					}
				}
				catch
				{
					// After an exception the selection is reverted with saving switched off, so
					// the grid is not read again during the revert.
					ShallSaveConfiguration = false;
					listBoxConfigurations.SelectedIndex = SelectedIndex;
					ShallSaveConfiguration = true;
					return;
					
				}

				LightVehicleDisturbanceConfiguration currentConfiguration = (LightVehicleDisturbanceConfiguration) listBoxConfigurations.Items[listBoxConfigurations.SelectedIndex];
				// The grid is reprinted only when no unsaved edits remain, so a still-dirty grid
				// is never overwritten.
				if( !CurrentConfigurationDirty )
					PrintConfigurationProperties(currentConfiguration);
			}
			// Updated last so that, up to this point, SaveConfiguration still addresses the
			// configuration shown before the change.
			this.SelectedIndex = listBoxConfigurations.SelectedIndex;

			//enable the remove and rename buttons only if an item is selected
			this.buttonRemove.Enabled = this.buttonRename.Enabled = enableGroupBoxes;
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			//ask user for name
			LightVehicleDisturbanceConfiguration newConfiguration = new LightVehicleDisturbanceConfiguration(Guid.Empty, "New configuration");
			bool Good = true;
			DialogResult result = DialogResult.Cancel;
			InputForm form = new InputForm(newConfiguration.Name, "Enter a new name for the configuration.", 
				"Light vehicle disturbance configuration name", InputForm.InputModeEnum.Normal);
			// The same dialog is shown again until the user cancels or gives a name that CHelper
			// accepts.
			do 
			{
				Good = true;
				result = form.ShowDialog(this);
				if( result == DialogResult.OK )
				{
					if( !CHelper.Instance.CheckString(form.Answer) )
					{
						MessageBox.Show(string.Format("The name {0} isn't a valid configuration name!", form.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						Good = false;
					}
				}
			} 
			while( !Good );

			if( result == DialogResult.OK )
			{
				// Grid edits of the shown configuration are saved first: under Mono, adding to the
				// sorted list raises SelectedIndexChanged with -1, which drops the previous index.
				string error;
				if( CurrentConfigurationDirty && !SaveConfiguration(out error) )
				{
					MessageBox.Show("Error when saving current configuration:" + error, "Configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error );
					return;
				}
				int prevIndex = listBoxConfigurations.SelectedIndex;

				newConfiguration.Name = form.Answer;
				if (Configurations == null)
				{
					Configurations				= new LightVehicleDisturbanceConfigurationList();
				}
				// The new object goes into both Configurations and the list box, so later edits
				// reach both.
				Configurations.Add(newConfiguration);

				// In the sorted box, Add returns the item's sorted position rather than the last
				// index.
				int listIndex = listBoxConfigurations.Items.Add(newConfiguration);
				// When the new item lands at the old index, the configuration is printed here
				// directly instead of relying on the selection handler.
				if( prevIndex != listIndex )
				{
					listBoxConfigurations.SelectedIndex = listIndex;
				}
				else
				{
					listBoxConfigurations.SelectedIndex = listIndex;
					PrintConfigurationProperties(newConfiguration);
				}
				this.dirty							= true;

			}
		}

		private void buttonRename_Click(object sender, System.EventArgs e)
		{
			//save the current configuration.
			LightVehicleDisturbanceConfiguration conf = (LightVehicleDisturbanceConfiguration) listBoxConfigurations.Items[listBoxConfigurations.SelectedIndex];

			string error = "";
			// Edits are flushed first because PrintConfigurationProperties rebuilds the grid from
			// the configuration.
			if( CurrentConfigurationDirty )
			{
				if( !SaveConfiguration(out error) )
				{
					MessageBox.Show("Error when saving current configuration:" + error, "Configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error );
					return;
				}
			}
			InputForm form = new InputForm(conf.Name, "Enter a new name for the configuration.", 
				"Light vehicle dirturbance configuration name", InputForm.InputModeEnum.Normal);
			if (form.ShowDialog(this) == DialogResult.OK)
			{
				// Unlike New, an invalid name simply ends the rename without asking again.
				if( !CHelper.Instance.CheckString(form.Answer) )
				{
					MessageBox.Show(string.Format("The name {0} isn't a valid configuration name!", form.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				conf.Name = form.Answer;
				// Repaints the list box so the item shows its new name.
				this.listBoxConfigurations.Refresh();
				this.PrintConfigurationProperties(conf);
				this.dirty					= true;
			}	
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			//ask if sure
			LightVehicleDisturbanceConfiguration configuration = (LightVehicleDisturbanceConfiguration) listBoxConfigurations.Items[listBoxConfigurations.SelectedIndex];
			string message = string.Format("Do you want to remove the configuration {0}?\nThis will affect all simulation which uses this configuration!", configuration.Name);
			if( MessageBox.Show(message, "Remove configuration", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes )
			{
				// The same object is taken out of both the list and the list box.
				Configurations.Remove(configuration);
				listBoxConfigurations.Items.RemoveAt(listBoxConfigurations.SelectedIndex);
				// The grid's unsaved edits belonged to the removed configuration.
				this.CurrentConfigurationDirty		= false;
				this.dirty							= true;
			}
		}	

		private void netFlexGridAffection_Resize(object sender, System.EventArgs e)
		{
			netFlexGridDisturbanceData.OnRowColChanged(0);
		}
		#endregion
		#region Validating Events + CellChanged

		/// <summary>
		/// The single place where user edits set both dirty flags. It does nothing while
		/// EnableEvents is false, so the form's own grid writes are ignored.
		/// </summary>
		protected override void ControlValueChanged()
		{
			if (EnableEvents)
			{
				this.CurrentConfigurationDirty	= true;
				dirty = true;
			}
		}

		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			ControlValueChanged();
		}

		private void netFlexGridDisturbanceData_CellChanged(object sender, RowColEventArgs e)
		{
		    ControlValueChanged(sender, e);
		}

		/// <summary>
		/// Starting an edit already marks the configuration dirty, even if the value ends up
		/// unchanged.
		/// </summary>
		private void netFlexGridDisturbanceData_StartEdit(object sender, RowColEventArgs e)
		{
			ControlValueChanged(sender, e);
		}
		#endregion
		#region Add and remove timing intervals

		private void buttonAddNewTime_Click(object sender, System.EventArgs e)
		{
			Row row = null;
			// The new info enters the configuration only when SaveConfiguration next reads the
			// grid.
			LightVehicleDisturbanceInfo lvd = new LightVehicleDisturbanceInfo(Guid.Empty);
			PrintLightVehicleDisturbanceInfo(lvd, row);
			// Needed because printing suppressed events, so the appended row has not yet marked
			// anything dirty.
			this.ControlValueChanged();
		}

		private void cellButton_Click(object sender, System.EventArgs e)
		{
			// Only the Y part of the Tag, the grid row index, is used here.
			Point p = (Point) ((System.Windows.Forms.Button) sender).Tag;
			int row = p.Y;

			LightVehicleDisturbanceInfo lvd = (LightVehicleDisturbanceInfo) ((RowInfo) this.netFlexGridDisturbanceData.Rows[row].UserData).TheObject;

			if (System.Windows.Forms.MessageBox.Show(string.Format("Are you sure you want to remove the info at row {0}?", row), "Remove time info", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				int heightBefore = this.netFlexGridDisturbanceData.Height;
				
				// Rows below shift up by one, so the loop re-tags their buttons with their new
				// indices and moves the buttons to their new cells.
				netFlexGridDisturbanceData.Rows.Remove(row);
				netFlexGridDisturbanceData.Controls.Remove((System.Windows.Forms.Button) sender);

				for (int r = row; r < netFlexGridDisturbanceData.Rows.Count; r++)
				{
					RowInfo info = (RowInfo) netFlexGridDisturbanceData.Rows[r].UserData;
					info.RemoveButton.Tag = new Point(3, r);
					Rectangle cellRect = this.netFlexGridDisturbanceData.GetCellRect(r, 5, false);
					info.RemoveButton.Location = new System.Drawing.Point(cellRect.Left, cellRect.Top);
				}
				// Marks the configuration dirty; the removed info leaves it when SaveConfiguration
				// rebuilds it from the remaining rows.
				this.ControlValueChanged(this.netFlexGridDisturbanceData, e);
				this.netFlexGridDisturbanceData.OnRowColChanged(0);
				int heightAfter = this.netFlexGridDisturbanceData.Height;
				int heightChange = heightAfter - heightBefore;
			}
		}
		#endregion

		#region InitializeComponent

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LightVehicleDisturbanceForm));
			this.buttonUseAsDefault = new System.Windows.Forms.Button();
			this.listBoxConfigurations = new System.Windows.Forms.ListBox();
			this.groupBoxProperties = new System.Windows.Forms.GroupBox();
			this.buttonAddNewTime = new System.Windows.Forms.Button();
			this.labelDisturbanceData = new System.Windows.Forms.Label();
			this.netFlexGridDisturbanceData = new NETFlexGrid.NETFlexGrid();
			this.labelConfigurationName = new System.Windows.Forms.Label();
			this.labelConfigurationNameCaption = new System.Windows.Forms.Label();
			this.labelInfotext = new System.Windows.Forms.Label();
			this.errorProviderFillFactor = new System.Windows.Forms.ErrorProvider(this.components);
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonRename = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.labelConfigurations = new System.Windows.Forms.Label();
			this.panelControls = new ExtendedPanel.ExtendedPanel();
			this.groupBoxProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridDisturbanceData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderFillFactor)).BeginInit();
			this.panelControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonUseAsDefault
			// 
			this.buttonUseAsDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonUseAsDefault.BackColor = System.Drawing.Color.Transparent;
			this.buttonUseAsDefault.Enabled = false;
			this.buttonUseAsDefault.Location = new System.Drawing.Point(80, 288);
			this.buttonUseAsDefault.Name = "buttonUseAsDefault";
			this.buttonUseAsDefault.Size = new System.Drawing.Size(120, 23);
			this.buttonUseAsDefault.TabIndex = 4;
			this.buttonUseAsDefault.Text = "Use as default";
			this.buttonUseAsDefault.UseVisualStyleBackColor = false;
			this.buttonUseAsDefault.Visible = false;
			// 
			// listBoxConfigurations
			// 
			this.listBoxConfigurations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.listBoxConfigurations.Location = new System.Drawing.Point(80, 40);
			this.listBoxConfigurations.Name = "listBoxConfigurations";
			this.listBoxConfigurations.Size = new System.Drawing.Size(120, 225);
			this.listBoxConfigurations.Sorted = true;
			this.listBoxConfigurations.TabIndex = 3;
			this.listBoxConfigurations.SelectedIndexChanged += new System.EventHandler(this.listBoxRockProfiles_SelectedIndexChanged);
			// 
			// groupBoxProperties
			// 
			this.groupBoxProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxProperties.Controls.Add(this.buttonAddNewTime);
			this.groupBoxProperties.Controls.Add(this.labelDisturbanceData);
			this.groupBoxProperties.Controls.Add(this.netFlexGridDisturbanceData);
			this.groupBoxProperties.Controls.Add(this.labelConfigurationName);
			this.groupBoxProperties.Controls.Add(this.labelConfigurationNameCaption);
			this.groupBoxProperties.Controls.Add(this.labelInfotext);
			this.groupBoxProperties.Location = new System.Drawing.Point(208, 32);
			this.groupBoxProperties.Name = "groupBoxProperties";
			this.groupBoxProperties.Size = new System.Drawing.Size(532, 288);
			this.groupBoxProperties.TabIndex = 4;
			this.groupBoxProperties.TabStop = false;
			this.groupBoxProperties.Text = "Configuration properties";
			// 
			// buttonAddNewTime
			// 
			this.buttonAddNewTime.Location = new System.Drawing.Point(305, 38);
			this.buttonAddNewTime.Name = "buttonAddNewTime";
			this.buttonAddNewTime.Size = new System.Drawing.Size(64, 23);
			this.buttonAddNewTime.TabIndex = 5;
			this.buttonAddNewTime.Text = "New time";
			this.buttonAddNewTime.Click += new System.EventHandler(this.buttonAddNewTime_Click);
			// 
			// labelDisturbanceData
			// 
			this.labelDisturbanceData.Location = new System.Drawing.Point(8, 45);
			this.labelDisturbanceData.Name = "labelDisturbanceData";
			this.labelDisturbanceData.Size = new System.Drawing.Size(216, 16);
			this.labelDisturbanceData.TabIndex = 2;
			this.labelDisturbanceData.Text = "Configuration disturbances";
			// 
			// netFlexGridDisturbanceData
			// 
			this.netFlexGridDisturbanceData.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridDisturbanceData.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridDisturbanceData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridDisturbanceData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.netFlexGridDisturbanceData.AutoAdjustSize = false;
			this.netFlexGridDisturbanceData.AutoClipboard = true;
			this.netFlexGridDisturbanceData.ColumnInfo = ((string)(resources.GetObject("netFlexGridDisturbanceData.ColumnInfo")));
			this.netFlexGridDisturbanceData.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridDisturbanceData.Location = new System.Drawing.Point(11, 64);
			this.netFlexGridDisturbanceData.Name = "netFlexGridDisturbanceData";
			this.netFlexGridDisturbanceData.Rows.Count = 2;
			this.netFlexGridDisturbanceData.Rows.DefaultSize = 17;
			this.netFlexGridDisturbanceData.Size = new System.Drawing.Size(515, 215);
			this.netFlexGridDisturbanceData.StyleInfo = ((string)(resources.GetObject("netFlexGridDisturbanceData.StyleInfo")));
			this.netFlexGridDisturbanceData.TabIndex = 5;
			this.netFlexGridDisturbanceData.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDisturbanceData_StartEdit);
			this.netFlexGridDisturbanceData.Resize += new System.EventHandler(this.netFlexGridAffection_Resize);
			this.netFlexGridDisturbanceData.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDisturbanceData_CellChanged);
			// 
			// labelConfigurationName
			// 
			this.labelConfigurationName.Location = new System.Drawing.Point(112, 24);
			this.labelConfigurationName.Name = "labelConfigurationName";
			this.labelConfigurationName.Size = new System.Drawing.Size(100, 16);
			this.labelConfigurationName.TabIndex = 2;
			this.labelConfigurationName.Text = "Configuration name";
			// 
			// labelConfigurationNameCaption
			// 
			this.labelConfigurationNameCaption.Location = new System.Drawing.Point(8, 24);
			this.labelConfigurationNameCaption.Name = "labelConfigurationNameCaption";
			this.labelConfigurationNameCaption.Size = new System.Drawing.Size(88, 16);
			this.labelConfigurationNameCaption.TabIndex = 2;
			this.labelConfigurationNameCaption.Text = "Name:";
			// 
			// labelInfotext
			// 
			this.labelInfotext.Location = new System.Drawing.Point(48, 16);
			this.labelInfotext.Name = "labelInfotext";
			this.labelInfotext.Size = new System.Drawing.Size(200, 64);
			this.labelInfotext.TabIndex = 2;
			this.labelInfotext.Text = "No configuration selected";
			this.labelInfotext.Visible = false;
			// 
			// errorProviderFillFactor
			// 
			this.errorProviderFillFactor.ContainerControl = this;
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(8, 40);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(64, 23);
			this.buttonNew.TabIndex = 0;
			this.buttonNew.Text = "New";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// buttonRename
			// 
			this.buttonRename.Enabled = false;
			this.buttonRename.Location = new System.Drawing.Point(8, 72);
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.Size = new System.Drawing.Size(64, 23);
			this.buttonRename.TabIndex = 1;
			this.buttonRename.Text = "Rename...";
			this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Enabled = false;
			this.buttonRemove.Location = new System.Drawing.Point(8, 104);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(64, 23);
			this.buttonRemove.TabIndex = 2;
			this.buttonRemove.Text = "Remove...";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// labelConfigurations
			// 
			this.labelConfigurations.Location = new System.Drawing.Point(80, 16);
			this.labelConfigurations.Name = "labelConfigurations";
			this.labelConfigurations.Size = new System.Drawing.Size(100, 16);
			this.labelConfigurations.TabIndex = 2;
			this.labelConfigurations.Text = "Configurations";
			// 
			// panelControls
			// 
			this.panelControls.BorderColor = System.Drawing.Color.Gray;
			this.panelControls.CaptionColorOne = System.Drawing.Color.White;
			this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
			this.panelControls.Controls.Add(this.buttonUseAsDefault);
			this.panelControls.Controls.Add(this.buttonRename);
			this.panelControls.Controls.Add(this.listBoxConfigurations);
			this.panelControls.Controls.Add(this.buttonRemove);
			this.panelControls.Controls.Add(this.labelConfigurations);
			this.panelControls.Controls.Add(this.groupBoxProperties);
			this.panelControls.Controls.Add(this.buttonNew);
			this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelControls.Location = new System.Drawing.Point(8, 8);
			this.panelControls.Name = "panelControls";
			this.panelControls.ShowCaption = false;
			this.panelControls.Size = new System.Drawing.Size(748, 328);
			this.panelControls.TabIndex = 1;
			// 
			// LightVehicleDisturbanceForm
			// 
			this.Controls.Add(this.panelControls);
			this.Name = "LightVehicleDisturbanceForm";
			this.Size = new System.Drawing.Size(764, 344);
			this.groupBoxProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridDisturbanceData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderFillFactor)).EndInit();
			this.panelControls.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
