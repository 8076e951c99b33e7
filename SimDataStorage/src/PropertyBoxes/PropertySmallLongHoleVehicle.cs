/*
 * Edits one long hole vehicle in a WinForms user control: the constructor builds the controls,
 * Init hides the resource pool panel when that module is absent, and LoadData copies the vehicle's
 * values into the controls. SaveData checks the drill time grid and only then writes every control
 * back to the vehicle. Change handlers report edits through DirtyCallback, but only while
 * EnableDirtyFlag is true, and LoadData clears that flag. Init, LoadData, ShowAdvancedControls and
 * the allowed activity handler all adjust the control's Height. The dialog buttons edit the
 * resource pools, time performance and availability, and refresh the matching status label or
 * button colour after an OK with changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;

using NETFlexGrid;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Property box for a long hole vehicle.
	/// </summary>
	public class PropertySmallLongHoleVehicle : SimDataStorage.PropertyBoxes.PropertyBox
	{
		#region MemBers

		/// <summary>
		/// The vehicle being edited. The save, fill, refresh and dialog methods all read this
		/// field, not a parameter.
		/// </summary>
		private GraphicLongHoleVehicle ThisVehicle=null;
		/// <summary>
		/// Supplied by the caller and invoked by the preventive maintenance Edit button; this box
		/// does nothing with the result.
		/// </summary>
		private GraphicVehicle.ShowPMPropertiesDelegate PMCallback = null;
		private System.Windows.Forms.Panel panelActivityTimes;
		/// <summary>
		/// Drill time table. LoadData builds it with CreateActivityTimeTable and SaveData reads it
		/// back with SaveActivityTable, both with the LoadTimes type and a 1.0 factor.
		/// </summary>
		public NETFlexGrid.NETFlexGrid netFlexGridDrillActivityTimes;
		private System.Windows.Forms.Label labelProductionActivityTimes;
		private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
		private System.Windows.Forms.Label labelGeneralVehicleAvailability;
		private System.Windows.Forms.Button buttonEditTimeAffection;
		private System.Windows.Forms.Label labelImpactOfMachineWear;
		private System.Windows.Forms.Label labelVehicleHours;
		private C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
		private System.Windows.Forms.Button buttonEditPM;
		private System.Windows.Forms.Label labelPM;
		private System.Windows.Forms.Panel panelResource;
		private System.Windows.Forms.Label labelResourceInfo;
		private System.Windows.Forms.Button buttonResourcePools;
		private System.Windows.Forms.Label labelResourcePool;
		private System.Windows.Forms.Panel panelAdvanced;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
		private System.Windows.Forms.Label labelEndDate;
		private System.Windows.Forms.CheckBox checkBoxUseEndDate;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartDate;
		private System.Windows.Forms.Label labelStartDate;
		private System.Windows.Forms.CheckBox checkBoxUseStartDate;
		private System.Windows.Forms.Panel panelTimePerformance;
		private System.Windows.Forms.Label labelPerformanceInfo;
		private System.Windows.Forms.Button buttonEditTimePerformance;
		private System.Windows.Forms.Label labelTimePerformanceCaption;
		private System.Windows.Forms.Button buttonGeneralAvailability;
		private System.Windows.Forms.Panel panelActivity;
		public System.Windows.Forms.ComboBox comboBoxPreferredActivity;
		private System.Windows.Forms.Label labelPreferredActivity;
		public System.Windows.Forms.ComboBox comboBoxAllowedActivities;
		private System.Windows.Forms.Label labelAllowedActivity;
		/// <summary>
		/// Called by the change handlers to report an edit. It is also handed to the time
		/// performance and availability dialogs.
		/// </summary>
		private DirtyDelegate DirtyCallback = null;
		public C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
		private System.Windows.Forms.Label labelPrepareTime;
		private System.Windows.Forms.Panel panelPreparationTime;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Gates every DirtyCallback call made from a change handler. It is false only while
		/// LoadData runs, so loading values into the controls does not count as an edit.
		/// </summary>
		private bool EnableDirtyFlag = true;

		#endregion

		#region PublicMethods


		public PropertySmallLongHoleVehicle(GraphicLongHoleVehicle veh,DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
		{
		
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			DirtyCallback = dirtyCallback;
			PMCallback = pmCallback;
			
			// Init runs before LoadData, so the resource panel is already hidden and the height
			// already reduced before the grid growth in LoadData is added on top.
			Init();

			// ThisVehicle must be set before LoadData: LoadData and the fill methods it calls read
			// ThisVehicle rather than the veh argument.
			ThisVehicle = veh;
			LoadData(veh);
			// Tool tips are set only once per shared ToolTip; a tip already present on this
			// control means it was done before.
			if(toolTip != null && toolTip.GetToolTip(this) == "")
			{
				SetToolTips(toolTip);
			}
		}

		/// <summary>
		/// Disposes the designer component container when disposing is true, then lets the base
		/// class finish.
		/// </summary>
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

		private void Init()
		{
			if(DataStorage.Instance.ResourcePools == null)
			{
				// if the module is not initialized then we hide that feature
				this.panelResource.Visible = false;  
				this.Height -= panelResource.Height;
			}

			// Replaces the designer caption with a resource text that includes the configured
			// small distance unit.
			labelProductionActivityTimes.Text = string.Format(DataStorageResource.PropertySmallLongHole_ProductionTimes_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
		}


		public override bool SaveData(out string error)
		{
			error = "";
			// When no data was loaded there is nothing to write, and saving reports success.
			if(DataLoaded)
			{
				string err = "";

				// Validation runs before any vehicle field is written, so a table that fails
				// leaves the vehicle untouched and the error text is returned.
				if(!DataStorage.Instance.VerifyActivityTable(netFlexGridDrillActivityTimes,true,out err))
				{
					error += err + "\n";
				}

				if(error != "")
				{
					return false;
				}

				// The box holds minutes while MobilizationTimes holds seconds. Example: 15 min is
				// stored as 900. The integer conversion happens before the multiply, so a fraction
				// of a minute is not kept in seconds.
				ThisVehicle.MobilizationTimes[0] = Convert.ToInt32(this.textBoxPrepareTime.Value)*60;

				// Uses the same activity time type and 1.0 factor that LoadData passed when it
				// built the table.
				DataStorage.Instance.SaveActivityTable(netFlexGridDrillActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.LoadTimes, 1.0, null);

				// Convert.ToInt32 rounds to the nearest integer with halves going to even, so 72.5
				// becomes 72 and 73.5 becomes 74.
				ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);			
				ThisVehicle.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);

				// FillPreferredActivityList always ends with a selection, falling back to index 0,
				// so this index is valid here.
				ActivityTypeInfo aType= (ActivityTypeInfo)comboBoxPreferredActivity.Items[comboBoxPreferredActivity.SelectedIndex];
				ThisVehicle.PreferredActivity = aType.ActivityType;

				aType = (ActivityTypeInfo)comboBoxAllowedActivities.Items[comboBoxAllowedActivities.SelectedIndex];
				// No production is stored as a null list, not a one-item list;
				// FillAllowedActivitiesList reads null back as index 0.
				if(aType.ActivityType == SyvoLia.Baseclasses.ActivityTypeEnum.NoProduction)
				{
					ThisVehicle.AllowedActivities = null;
				}
				else
				{
					System.Collections.Generic.List<SyvoLia.Baseclasses.ActivityTypeEnum> types = new System.Collections.Generic.List<SyvoLia.Baseclasses.ActivityTypeEnum>();
					types.Add(aType.ActivityType);
					ThisVehicle.AllowedActivities = types;
				}

				ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
				// The date is written whether or not its box is checked, so the picked date is
				// kept for a later toggle.
				ThisVehicle.StartDate = dateTimePickerStartDate.Value;

				ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
				// The end date is stored one day past the picked date, so a picked day counts in
				// full up to midnight; LoadData subtracts the day again. Example: picking the 10th
				// stores the 11th at the same time of day.
				ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1.0);

				// Cleared only on this path, after every field has been written.
				ThisVehicle.ModifiedNotSaved=false;
			}
			
			return true;
		}

		/// <summary>
		/// Runs the same grid check as SaveData without writing anything, and unlike SaveData it
		/// does not depend on DataLoaded.
		/// </summary>
		public bool Verify(out string error)
		{
			error = "";
			
			string err = "";
			if(!DataStorage.Instance.VerifyActivityTable(netFlexGridDrillActivityTimes,true,out err))
			{
				error += err + "\n";
			}

			if(error != "")
			{
				return false;
			}
			return true;
		}
		#endregion

		#region PrivateMethods

		#region Load and Save data to Vehicle

		private void LoadData(GraphicLongHoleVehicle veh)
		{
			// Set first so that a later SaveData writes the controls back.
			DataLoaded = true;
			// While loading, setting the controls raises their change events; this flag keeps
			// those events from reporting the vehicle as modified.
			EnableDirtyFlag = false;

			int diff = netFlexGridDrillActivityTimes.Height;

			// #1 TimeActivity
			if(veh.ActivityTimesForProduction == null)
			{
				veh.ActivityTimesForProduction = new SyvoLia.Baseclasses.DistributionInfoList(false);

				// Only a vehicle without activity times gets the distribution type from the global
				// settings; an existing list keeps its own type.
				ThisVehicle.ActivityTimeType = (SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
			}
			DataStorage.Instance.CreateActivityTimeTable(netFlexGridDrillActivityTimes,veh.ActivityTimesForProduction,SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.LoadTimes,true,1.0,false,null);
			// Grows the panel by the gap between the designer height of the grid and the height of
			// all rows the table now holds. Example: 3 rows of 17 px against a 24 px grid adds 27
			// px to the grid limit, the panel and this control.
			diff = netFlexGridDrillActivityTimes.Rows[0].HeightDisplay * netFlexGridDrillActivityTimes.Rows.Count - diff;
			netFlexGridDrillActivityTimes.SetMaximumSize(new Size(netFlexGridDrillActivityTimes.Width + 4,netFlexGridDrillActivityTimes.Height + diff + 4));
			this.panelActivityTimes.Height += diff;
			this.Height += diff;

			netFlexGridDrillActivityTimes.OnRowColChanged();

			// Integer division from seconds to minutes drops any remainder, so 150 s shows as 2
			// min and saving writes back 120 s.
			this.textBoxPrepareTime.Value = veh.MobilizationTimes[0] / 60; // in min

			// Setting the allowed selection raises comboBoxAllowedActivities_SelectedIndexChanged,
			// which fills the preferred list and may hide the drill time panel. This runs after
			// the grid growth above, so hiding the panel subtracts its grown height. Example: a 56
			// px panel grown by 27 px removes 83 px for long hole charging.
			FillAllowedActivitiesList();

			// Assigning Value raises ValueChanged, and the cleared flag keeps that from reporting
			// an edit.
			this.textBoxVehicleHours.Value = veh.VehicleHours;
			this.textBoxGeneralAvailability.Value = veh.GeneralAvailability;


			// Brings the status labels and button colours in line with the loaded vehicle.
			SetResourcePoolInfo();
			SetTimePerformance();
			SetGeneralAvailability();

			// Setting Checked to a new value raises CheckedChanged, which enables the matching
			// label and picker.
			this.checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
			this.dateTimePickerStartDate.Value = ThisVehicle.StartDate;

			this.checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
			// Undoes the extra day added in SaveData so the picker shows the last day the user
			// chose.
			this.dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1.0);

			EnableDirtyFlag = true;
		}

		/// <summary>
		/// A null pool list and an empty one both show the "no pool" text. This replaces the
		/// designer's placeholder caption.
		/// </summary>
		private void SetResourcePoolInfo()
		{
			if(ThisVehicle.ResourcePools != null && 
				ThisVehicle.ResourcePools.Count > 0)
			{
				labelResourceInfo.Text = "Resource pool used";
			}
			else
			{
				labelResourceInfo.Text = "No resource pool used";
			}
		}

		#endregion



		/// <summary>
		/// The tip set on the control itself is what the constructor tests to detect earlier setup,
		/// so it must stay non-empty.
		/// </summary>
		protected void SetToolTips(ToolTip toolTip)
		{
			toolTip.SetToolTip(this,"Water vehicle properties");

			toolTip.SetToolTip(this.netFlexGridDrillActivityTimes, "The work time to drill each meter");
			toolTip.SetToolTip(this.textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");

			toolTip.SetToolTip(this.textBoxPrepareTime, "Preparation time (and demobilization)");

			toolTip.SetToolTip(this.textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
		}



		#region Fill comboboxes methods

		private void FillPreferredActivityList()
		{
			// Depends on the allowed list already having a selection; with SelectedIndex at -1 the
			// item lookup throws.
			ActivityTypeInfo ati = (ActivityTypeInfo)this.comboBoxAllowedActivities.Items[comboBoxAllowedActivities.SelectedIndex];
			SyvoLia.Baseclasses.ActivityTypeEnum oldTypeSelection;

			// first store any current setting, if selected
			if(comboBoxPreferredActivity.SelectedIndex >= 0)
			{
				oldTypeSelection = (((ActivityTypeInfo)comboBoxPreferredActivity.Items[ comboBoxPreferredActivity.SelectedIndex ]).ActivityType);
			}
			else
			{
				// On the first fill nothing is selected yet, so the vehicle's stored preferred
				// activity is the choice to restore.
				oldTypeSelection = ThisVehicle.PreferredActivity;
			}

			comboBoxPreferredActivity.Items.Clear();
			string key = "";

			key = string.Format("Activity_{0}_Name", SyvoLia.Baseclasses.ActivityTypeEnum.NoProduction);
			key = DataStorage.LanguageResource.GetString(key);
			// Always add No production as preferred item if it was selected earlier
			comboBoxPreferredActivity.Items.Add(new ActivityTypeInfo(SyvoLia.Baseclasses.ActivityTypeEnum.NoProduction, Guid.Empty, key));
			// Tests the vehicle's saved value, not the combo's previous choice. A match in the
			// loop below can still move the selection away from index 0.
			if(ThisVehicle.PreferredActivity == SyvoLia.Baseclasses.ActivityTypeEnum.NoProduction)
			{
				comboBoxPreferredActivity.SelectedIndex = 0;
			}

			SyvoLia.Baseclasses.ActivityTypeEnum[] activities = null;

			switch(ati.ActivityType)
			{
				case SyvoLia.Baseclasses.ActivityTypeEnum.NoProduction:
					// With no production allowed, the preferred list offers the enum default and
					// long hole charging next to the No production entry added above.
					activities = new SyvoLia.Baseclasses.ActivityTypeEnum[]{default(SyvoLia.Baseclasses.ActivityTypeEnum), SyvoLia.Baseclasses.ActivityTypeEnum.LongholeCharging};
					break;
				case SyvoLia.Baseclasses.ActivityTypeEnum.LongHoleDrilling:
					activities = new SyvoLia.Baseclasses.ActivityTypeEnum[]{SyvoLia.Baseclasses.ActivityTypeEnum.LongHoleDrilling};
					break;
				case SyvoLia.Baseclasses.ActivityTypeEnum.LongholeCharging:
					activities = new SyvoLia.Baseclasses.ActivityTypeEnum[]{SyvoLia.Baseclasses.ActivityTypeEnum.LongholeCharging};
					break;
				default:
					// Only the three types that FillAllowedActivitiesList adds can arrive here;
					// any other type means the combo was filled elsewhere.
					throw new Exception("The activity " + ati.ActivityType + " isn't supported for the drillrig vehicle!");
			}

			// Each offered type gets a localized name and is selected if it equals the earlier
			// choice. Example: an earlier choice of LongHoleDrilling with the allowed activity
			// switched to charging finds no match, so the selection ends at index 0.
			for(int i=0;i<activities.Length;i++)
			{
				if(activities[i] == SyvoLia.Baseclasses.ActivityTypeEnum.BoltDrilling)
				{
					key = DataStorage.LanguageResource.GetString(string.Format("Activity_{0}_Name", "BoltDrilling"));
				}
				else
				{
					key = DataStorage.LanguageResource.GetString(string.Format("Activity_{0}_Name", activities[i]));
				}

				comboBoxPreferredActivity.Items.Add(new ActivityTypeInfo(activities[i], Guid.Empty, key));
				if(oldTypeSelection ==activities[i])
				{
					comboBoxPreferredActivity.SelectedIndex = comboBoxPreferredActivity.Items.Count -1;
				}
			}			

			// If the old choice is not offered under the new allowed activity, the selection falls
			// back to No production at index 0.
			if(comboBoxPreferredActivity.SelectedIndex < 0)
			{
				// old selection not in list so we are at no production (preferred activity=none)
				comboBoxPreferredActivity.SelectedIndex = 0;
			}
		}

		private void FillAllowedActivitiesList()
		{
			string key = string.Format("Activity_{0}_Name", SyvoLia.Baseclasses.ActivityTypeEnum.NoProduction);
			key = DataStorage.LanguageResource.GetString(key);

			// These are the only three allowed choices. The loop uses its index as the combo
			// index, which matches because the combo holds no items before this call, and LoadData
			// makes the only call.
			SyvoLia.Baseclasses.ActivityTypeEnum[] activities = new SyvoLia.Baseclasses.ActivityTypeEnum[]{SyvoLia.Baseclasses.ActivityTypeEnum.NoProduction, SyvoLia.Baseclasses.ActivityTypeEnum.LongHoleDrilling, SyvoLia.Baseclasses.ActivityTypeEnum.LongholeCharging};

			for(int i=0;i<activities.Length;i++)
			{
				key = DataStorage.LanguageResource.GetString(string.Format("Activity_{0}_Name", activities[i]));

				comboBoxAllowedActivities.Items.Add(new ActivityTypeInfo(activities[i], Guid.Empty, key));
				// Only the first entry of AllowedActivities decides the selection, since SaveData
				// always writes at most one.
				if(ThisVehicle.AllowedActivities != null && ThisVehicle.AllowedActivities[0] == activities[i])
				{
					comboBoxAllowedActivities.SelectedIndex = i;
				}
			}
			// If a list is set but its first entry is none of the three choices, nothing is
			// selected, and code that indexes Items with SelectedIndex would then get -1.
			if(comboBoxAllowedActivities.SelectedIndex < 0 && ThisVehicle.AllowedActivities == null)
			{
				comboBoxAllowedActivities.SelectedIndex = 0;
			}
		}

		#endregion

		public override bool ShowAdvancedControls
		{
			get
			{
				return base.ShowAdvancedControls;
			}
			set
			{
				// Only a change of state resizes, so setting the same value twice does not grow or
				// shrink the control again.
				if(value != this.showAdvancedControls)
				{
					// Example with the designer sizes: 112 px of advanced panel plus 56 px of
					// resource panel gives 168 px added or removed.
					int h = this.panelAdvanced.Height;
					// The resource panel takes part in the height change only when the module
					// exists; otherwise Init has already hidden it and removed its height.
					if(DataStorage.Instance.ResourcePools != null)
					{
						h += panelResource.Height;
						// When the module exists, the resource panel is shown and hidden together
						// with the advanced panel.
						panelResource.Visible = value;
					}
					panelAdvanced.Visible = value;
					if(value)
					{
						this.Height += h;
					}
					else
					{
						this.Height -= h;
					}
					// The base setter runs last, so the stored state changes only after the
					// resize.
					base.ShowAdvancedControls = value;
				}
			}
		}

		#region EventHandlers

		/// <summary>
		/// Shared by the numeric boxes and the preferred activity combo. CellChanged and the
		/// allowed activity handler also call it directly.
		/// </summary>
		private void ControlValueChanged(object sender, EventArgs e)
		{
			if(EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}



		private void netFlexGridActivityTimes_AfterEdit(object sender, RowColEventArgs e)
		{
			if(EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}


		#endregion



		private void buttonEditPM_Click(object sender, System.EventArgs e)
		{
			PMCallback();
		}

		/// <summary>
		/// The dialog receives the vehicle itself. An OK with changes only marks the box dirty, and
		/// no label here is refreshed.
		/// </summary>
		private void buttonEditTimeAffection_Click(object sender, System.EventArgs e)
		{
			TimeAffectionForm aff = new TimeAffectionForm(ThisVehicle);
			if(aff.ShowDialog() == DialogResult.OK && aff.Dirty)
			{
				DirtyCallback();
			}
		}


		private void checkBoxUseStartDate_CheckedChanged(object sender, System.EventArgs e)
		{
			// The chained assignment enables or disables the label and the picker together with
			// the checkbox.
			this.labelStartDate.Enabled = 
				this.dateTimePickerStartDate.Enabled = checkBoxUseStartDate.Checked;

			if(EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}

		private void checkBoxUseEndDate_CheckedChanged(object sender, System.EventArgs e)
		{
			this.labelEndDate.Enabled = 
				this.dateTimePickerEndDate.Enabled = checkBoxUseEndDate.Checked;

			if(EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}

		private void dateTimePickerStartDate_ValueChanged(object sender, System.EventArgs e)
		{
			// Start and end are kept in order: moving one past the other drags the other along.
			// The assignment raises the other handler, which finds the order intact and stops.
			if(dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
			{
				dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
			}

			if(EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}

		/// <summary>
		/// Mirrors the start handler: an end date before the start pulls the start back to it.
		/// </summary>
		private void dateTimePickerEndDate_ValueChanged(object sender, System.EventArgs e)
		{
			if(dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
			{
				dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
			}

			if(EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}

		private void CellChanged(object sender, RowColEventArgs e)
		{ 
			// Row 0 and column 0 hold headers, so only changes in data cells mark the vehicle as
			// modified.
			if(EnableDirtyFlag && e.Row>0 && e.Col >0)
			{
				this.ControlValueChanged(sender,e);
			}
		}

		private void buttonResourcePools_Click(object sender, System.EventArgs e)
		{
			ResourcePoolsForm form = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, this.ThisVehicle.ResourcePools);
			if(form.ShowDialog() == DialogResult.OK && form.Dirty)
			{
				// The vehicle takes the pool list only when the dialog is confirmed with changes;
				// a cancelled dialog leaves the old list in place.
				this.ThisVehicle.ResourcePools = form.ConfiguredList;
				SetResourcePoolInfo();
				DirtyCallback();
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Top-docked panels stack in reverse of the order they are added to this control.
		/// panelPreparationTime, added last, therefore sits at y 0 and panelTimePerformance at y
		/// 406. The seven panel heights add up to 462 px of the 466 px control, which is the base
		/// the Height adjustments elsewhere start from.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallLongHoleVehicle));
			this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
			this.labelPrepareTime = new System.Windows.Forms.Label();
			this.panelPreparationTime = new System.Windows.Forms.Panel();
			this.panelActivityTimes = new System.Windows.Forms.Panel();
			this.netFlexGridDrillActivityTimes = new NETFlexGrid.NETFlexGrid();
			this.labelProductionActivityTimes = new System.Windows.Forms.Label();
			this.panelAdvanced = new System.Windows.Forms.Panel();
			this.buttonGeneralAvailability = new System.Windows.Forms.Button();
			this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
			this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
			this.buttonEditTimeAffection = new System.Windows.Forms.Button();
			this.labelImpactOfMachineWear = new System.Windows.Forms.Label();
			this.labelVehicleHours = new System.Windows.Forms.Label();
			this.textBoxVehicleHours = new C1.Win.C1Input.C1NumericEdit();
			this.buttonEditPM = new System.Windows.Forms.Button();
			this.labelPM = new System.Windows.Forms.Label();
			this.panelResource = new System.Windows.Forms.Panel();
			this.labelResourceInfo = new System.Windows.Forms.Label();
			this.buttonResourcePools = new System.Windows.Forms.Button();
			this.labelResourcePool = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
			this.labelEndDate = new System.Windows.Forms.Label();
			this.checkBoxUseEndDate = new System.Windows.Forms.CheckBox();
			this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
			this.labelStartDate = new System.Windows.Forms.Label();
			this.checkBoxUseStartDate = new System.Windows.Forms.CheckBox();
			this.panelTimePerformance = new System.Windows.Forms.Panel();
			this.labelPerformanceInfo = new System.Windows.Forms.Label();
			this.buttonEditTimePerformance = new System.Windows.Forms.Button();
			this.labelTimePerformanceCaption = new System.Windows.Forms.Label();
			this.panelActivity = new System.Windows.Forms.Panel();
			this.comboBoxPreferredActivity = new System.Windows.Forms.ComboBox();
			this.labelPreferredActivity = new System.Windows.Forms.Label();
			this.comboBoxAllowedActivities = new System.Windows.Forms.ComboBox();
			this.labelAllowedActivity = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
			this.panelPreparationTime.SuspendLayout();
			this.panelActivityTimes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridDrillActivityTimes)).BeginInit();
			this.panelAdvanced.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
			this.panelResource.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelTimePerformance.SuspendLayout();
			this.panelActivity.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxPrepareTime
			// 
			this.textBoxPrepareTime.Location = new System.Drawing.Point(160, 5);
			this.textBoxPrepareTime.Name = "textBoxPrepareTime";
			this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											 new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																																										0,
																																										0,
																																										0,
																																										0}), null, true, true)});
			this.textBoxPrepareTime.Size = new System.Drawing.Size(64, 20);
			this.textBoxPrepareTime.TabIndex = 0;
			this.textBoxPrepareTime.Tag = null;
			this.textBoxPrepareTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxPrepareTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelPrepareTime
			// 
			this.labelPrepareTime.Location = new System.Drawing.Point(0, 8);
			this.labelPrepareTime.Name = "labelPrepareTime";
			this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
			this.labelPrepareTime.TabIndex = 0;
			this.labelPrepareTime.Text = "Preparation time(min):";
			// 
			// panelPreparationTime
			// 
			this.panelPreparationTime.Controls.Add(this.textBoxPrepareTime);
			this.panelPreparationTime.Controls.Add(this.labelPrepareTime);
			this.panelPreparationTime.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelPreparationTime.Location = new System.Drawing.Point(0, 0);
			this.panelPreparationTime.Name = "panelPreparationTime";
			this.panelPreparationTime.Size = new System.Drawing.Size(232, 32);
			this.panelPreparationTime.TabIndex = 4;
			// 
			// panelActivityTimes
			// 
			this.panelActivityTimes.Controls.Add(this.netFlexGridDrillActivityTimes);
			this.panelActivityTimes.Controls.Add(this.labelProductionActivityTimes);
			this.panelActivityTimes.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelActivityTimes.Location = new System.Drawing.Point(0, 88);
			this.panelActivityTimes.Name = "panelActivityTimes";
			this.panelActivityTimes.Size = new System.Drawing.Size(232, 56);
			this.panelActivityTimes.TabIndex = 14;
			// 
			// netFlexGridDrillActivityTimes
			// 
			this.netFlexGridDrillActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridDrillActivityTimes.AutoAdjustSize = false;
			this.netFlexGridDrillActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
			this.netFlexGridDrillActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridDrillActivityTimes.ListenCopyEvents = true;
			this.netFlexGridDrillActivityTimes.Location = new System.Drawing.Point(0, 24);
			this.netFlexGridDrillActivityTimes.Name = "netFlexGridDrillActivityTimes";
			this.netFlexGridDrillActivityTimes.Rows.Count = 2;
			this.netFlexGridDrillActivityTimes.Rows.DefaultSize = 17;
			this.netFlexGridDrillActivityTimes.Size = new System.Drawing.Size(224, 24);
			this.netFlexGridDrillActivityTimes.StyleInfo = resources.GetString("netFlexGridDrillActivityTimes.StyleInfo");
			this.netFlexGridDrillActivityTimes.TabIndex = 0;
			this.netFlexGridDrillActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.CellChanged);
			// 
			// labelProductionActivityTimes
			// 
			this.labelProductionActivityTimes.Location = new System.Drawing.Point(0, 8);
			this.labelProductionActivityTimes.Name = "labelProductionActivityTimes";
			this.labelProductionActivityTimes.Size = new System.Drawing.Size(208, 16);
			this.labelProductionActivityTimes.TabIndex = 0;
			this.labelProductionActivityTimes.Text = "Long hole drill times (s/m):";
			// 
			// panelAdvanced
			// 
			this.panelAdvanced.Controls.Add(this.buttonGeneralAvailability);
			this.panelAdvanced.Controls.Add(this.textBoxGeneralAvailability);
			this.panelAdvanced.Controls.Add(this.labelGeneralVehicleAvailability);
			this.panelAdvanced.Controls.Add(this.buttonEditTimeAffection);
			this.panelAdvanced.Controls.Add(this.labelImpactOfMachineWear);
			this.panelAdvanced.Controls.Add(this.labelVehicleHours);
			this.panelAdvanced.Controls.Add(this.textBoxVehicleHours);
			this.panelAdvanced.Controls.Add(this.buttonEditPM);
			this.panelAdvanced.Controls.Add(this.labelPM);
			this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelAdvanced.Location = new System.Drawing.Point(0, 144);
			this.panelAdvanced.Name = "panelAdvanced";
			this.panelAdvanced.Size = new System.Drawing.Size(232, 112);
			this.panelAdvanced.TabIndex = 17;
			// 
			// buttonGeneralAvailability
			// 
			this.buttonGeneralAvailability.Location = new System.Drawing.Point(206, 79);
			this.buttonGeneralAvailability.Name = "buttonGeneralAvailability";
			this.buttonGeneralAvailability.Size = new System.Drawing.Size(23, 20);
			this.buttonGeneralAvailability.TabIndex = 17;
			this.buttonGeneralAvailability.Text = "...";
			this.buttonGeneralAvailability.UseVisualStyleBackColor = true;
			this.buttonGeneralAvailability.Click += new System.EventHandler(this.buttonGeneralAvailability_Click);
			// 
			// textBoxGeneralAvailability
			// 
			this.textBoxGeneralAvailability.CustomFormat = "##0";
			this.textBoxGeneralAvailability.DataType = typeof(double);
			this.textBoxGeneralAvailability.ErrorInfo.CanLoseFocus = true;
			this.textBoxGeneralAvailability.ErrorInfo.ShowErrorMessage = false;
			this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.textBoxGeneralAvailability.Location = new System.Drawing.Point(136, 79);
			this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
			this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																													 new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
			this.textBoxGeneralAvailability.Size = new System.Drawing.Size(64, 20);
			this.textBoxGeneralAvailability.TabIndex = 3;
			this.textBoxGeneralAvailability.Tag = null;
			this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxGeneralAvailability.Value = 0;
			this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxGeneralAvailability.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelGeneralVehicleAvailability
			// 
			this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(0, 83);
			this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
			this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 16);
			this.labelGeneralVehicleAvailability.TabIndex = 16;
			this.labelGeneralVehicleAvailability.Text = "Availability for development:";
			// 
			// buttonEditTimeAffection
			// 
			this.buttonEditTimeAffection.Location = new System.Drawing.Point(160, 32);
			this.buttonEditTimeAffection.Name = "buttonEditTimeAffection";
			this.buttonEditTimeAffection.Size = new System.Drawing.Size(64, 23);
			this.buttonEditTimeAffection.TabIndex = 1;
			this.buttonEditTimeAffection.Text = "Edit...";
			this.buttonEditTimeAffection.Click += new System.EventHandler(this.buttonEditTimeAffection_Click);
			// 
			// labelImpactOfMachineWear
			// 
			this.labelImpactOfMachineWear.Location = new System.Drawing.Point(0, 35);
			this.labelImpactOfMachineWear.Name = "labelImpactOfMachineWear";
			this.labelImpactOfMachineWear.Size = new System.Drawing.Size(136, 16);
			this.labelImpactOfMachineWear.TabIndex = 13;
			this.labelImpactOfMachineWear.Text = "Impact of machine wear:";
			// 
			// labelVehicleHours
			// 
			this.labelVehicleHours.Location = new System.Drawing.Point(0, 61);
			this.labelVehicleHours.Name = "labelVehicleHours";
			this.labelVehicleHours.Size = new System.Drawing.Size(136, 16);
			this.labelVehicleHours.TabIndex = 12;
			this.labelVehicleHours.Text = "Vehicle hours:";
			// 
			// textBoxVehicleHours
			// 
			this.textBoxVehicleHours.Location = new System.Drawing.Point(160, 56);
			this.textBoxVehicleHours.Name = "textBoxVehicleHours";
			this.textBoxVehicleHours.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											  new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																																										 0,
																																										 0,
																																										 0,
																																										 0}), null, true, true)});
			this.textBoxVehicleHours.Size = new System.Drawing.Size(64, 20);
			this.textBoxVehicleHours.TabIndex = 2;
			this.textBoxVehicleHours.Tag = null;
			this.textBoxVehicleHours.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxVehicleHours.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// buttonEditPM
			// 
			this.buttonEditPM.Location = new System.Drawing.Point(160, 4);
			this.buttonEditPM.Name = "buttonEditPM";
			this.buttonEditPM.Size = new System.Drawing.Size(64, 23);
			this.buttonEditPM.TabIndex = 0;
			this.buttonEditPM.Text = "Edit...";
			this.buttonEditPM.Click += new System.EventHandler(this.buttonEditPM_Click);
			// 
			// labelPM
			// 
			this.labelPM.Location = new System.Drawing.Point(0, 8);
			this.labelPM.Name = "labelPM";
			this.labelPM.Size = new System.Drawing.Size(136, 16);
			this.labelPM.TabIndex = 0;
			this.labelPM.Text = "Preventive maintenance:";
			// 
			// panelResource
			// 
			this.panelResource.Controls.Add(this.labelResourceInfo);
			this.panelResource.Controls.Add(this.buttonResourcePools);
			this.panelResource.Controls.Add(this.labelResourcePool);
			this.panelResource.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelResource.Location = new System.Drawing.Point(0, 256);
			this.panelResource.Name = "panelResource";
			this.panelResource.Size = new System.Drawing.Size(232, 56);
			this.panelResource.TabIndex = 18;
			// 
			// labelResourceInfo
			// 
			this.labelResourceInfo.Location = new System.Drawing.Point(0, 32);
			this.labelResourceInfo.Name = "labelResourceInfo";
			this.labelResourceInfo.Size = new System.Drawing.Size(224, 16);
			this.labelResourceInfo.TabIndex = 11;
			this.labelResourceInfo.Text = "No resource used";
			// 
			// buttonResourcePools
			// 
			this.buttonResourcePools.Location = new System.Drawing.Point(160, 8);
			this.buttonResourcePools.Name = "buttonResourcePools";
			this.buttonResourcePools.Size = new System.Drawing.Size(64, 23);
			this.buttonResourcePools.TabIndex = 0;
			this.buttonResourcePools.Text = "Edit...";
			this.buttonResourcePools.Click += new System.EventHandler(this.buttonResourcePools_Click);
			// 
			// labelResourcePool
			// 
			this.labelResourcePool.Location = new System.Drawing.Point(0, 11);
			this.labelResourcePool.Name = "labelResourcePool";
			this.labelResourcePool.Size = new System.Drawing.Size(136, 16);
			this.labelResourcePool.TabIndex = 9;
			this.labelResourcePool.Text = "Resource pool:";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.dateTimePickerEndDate);
			this.panel1.Controls.Add(this.labelEndDate);
			this.panel1.Controls.Add(this.checkBoxUseEndDate);
			this.panel1.Controls.Add(this.dateTimePickerStartDate);
			this.panel1.Controls.Add(this.labelStartDate);
			this.panel1.Controls.Add(this.checkBoxUseStartDate);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 312);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(232, 94);
			this.panel1.TabIndex = 19;
			// 
			// dateTimePickerEndDate
			// 
			this.dateTimePickerEndDate.Enabled = false;
			this.dateTimePickerEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerEndDate.Location = new System.Drawing.Point(131, 68);
			this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
			this.dateTimePickerEndDate.Size = new System.Drawing.Size(91, 20);
			this.dateTimePickerEndDate.TabIndex = 9;
			this.dateTimePickerEndDate.ValueChanged += new System.EventHandler(this.dateTimePickerEndDate_ValueChanged);
			// 
			// labelEndDate
			// 
			this.labelEndDate.Enabled = false;
			this.labelEndDate.Location = new System.Drawing.Point(19, 68);
			this.labelEndDate.Name = "labelEndDate";
			this.labelEndDate.Size = new System.Drawing.Size(85, 17);
			this.labelEndDate.TabIndex = 8;
			this.labelEndDate.Text = "End date:";
			// 
			// checkBoxUseEndDate
			// 
			this.checkBoxUseEndDate.AutoSize = true;
			this.checkBoxUseEndDate.Location = new System.Drawing.Point(3, 48);
			this.checkBoxUseEndDate.Name = "checkBoxUseEndDate";
			this.checkBoxUseEndDate.Size = new System.Drawing.Size(90, 17);
			this.checkBoxUseEndDate.TabIndex = 7;
			this.checkBoxUseEndDate.Text = "Use end date";
			this.checkBoxUseEndDate.UseVisualStyleBackColor = true;
			this.checkBoxUseEndDate.CheckedChanged += new System.EventHandler(this.checkBoxUseEndDate_CheckedChanged);
			// 
			// dateTimePickerStartDate
			// 
			this.dateTimePickerStartDate.Enabled = false;
			this.dateTimePickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerStartDate.Location = new System.Drawing.Point(131, 26);
			this.dateTimePickerStartDate.Name = "dateTimePickerStartDate";
			this.dateTimePickerStartDate.Size = new System.Drawing.Size(91, 20);
			this.dateTimePickerStartDate.TabIndex = 6;
			this.dateTimePickerStartDate.ValueChanged += new System.EventHandler(this.dateTimePickerStartDate_ValueChanged);
			// 
			// labelStartDate
			// 
			this.labelStartDate.Enabled = false;
			this.labelStartDate.Location = new System.Drawing.Point(19, 26);
			this.labelStartDate.Name = "labelStartDate";
			this.labelStartDate.Size = new System.Drawing.Size(85, 17);
			this.labelStartDate.TabIndex = 5;
			this.labelStartDate.Text = "Start date:";
			// 
			// checkBoxUseStartDate
			// 
			this.checkBoxUseStartDate.AutoSize = true;
			this.checkBoxUseStartDate.Location = new System.Drawing.Point(3, 6);
			this.checkBoxUseStartDate.Name = "checkBoxUseStartDate";
			this.checkBoxUseStartDate.Size = new System.Drawing.Size(92, 17);
			this.checkBoxUseStartDate.TabIndex = 0;
			this.checkBoxUseStartDate.Text = "Use start date";
			this.checkBoxUseStartDate.UseVisualStyleBackColor = true;
			this.checkBoxUseStartDate.CheckedChanged += new System.EventHandler(this.checkBoxUseStartDate_CheckedChanged);
			// 
			// panelTimePerformance
			// 
			this.panelTimePerformance.Controls.Add(this.labelPerformanceInfo);
			this.panelTimePerformance.Controls.Add(this.buttonEditTimePerformance);
			this.panelTimePerformance.Controls.Add(this.labelTimePerformanceCaption);
			this.panelTimePerformance.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTimePerformance.Location = new System.Drawing.Point(0, 406);
			this.panelTimePerformance.Name = "panelTimePerformance";
			this.panelTimePerformance.Size = new System.Drawing.Size(232, 56);
			this.panelTimePerformance.TabIndex = 20;
			// 
			// labelPerformanceInfo
			// 
			this.labelPerformanceInfo.Location = new System.Drawing.Point(0, 32);
			this.labelPerformanceInfo.Name = "labelPerformanceInfo";
			this.labelPerformanceInfo.Size = new System.Drawing.Size(224, 16);
			this.labelPerformanceInfo.TabIndex = 11;
			this.labelPerformanceInfo.Text = "No time performance exist";
			// 
			// buttonEditTimePerformance
			// 
			this.buttonEditTimePerformance.Location = new System.Drawing.Point(160, 8);
			this.buttonEditTimePerformance.Name = "buttonEditTimePerformance";
			this.buttonEditTimePerformance.Size = new System.Drawing.Size(64, 23);
			this.buttonEditTimePerformance.TabIndex = 0;
			this.buttonEditTimePerformance.Text = "Edit...";
			this.buttonEditTimePerformance.Click += new System.EventHandler(this.buttonEditTimePerformance_Click);
			// 
			// labelTimePerformanceCaption
			// 
			this.labelTimePerformanceCaption.Location = new System.Drawing.Point(0, 11);
			this.labelTimePerformanceCaption.Name = "labelTimePerformanceCaption";
			this.labelTimePerformanceCaption.Size = new System.Drawing.Size(136, 16);
			this.labelTimePerformanceCaption.TabIndex = 9;
			this.labelTimePerformanceCaption.Text = "Time performance:";
			// 
			// panelActivity
			// 
			this.panelActivity.Controls.Add(this.comboBoxPreferredActivity);
			this.panelActivity.Controls.Add(this.labelPreferredActivity);
			this.panelActivity.Controls.Add(this.comboBoxAllowedActivities);
			this.panelActivity.Controls.Add(this.labelAllowedActivity);
			this.panelActivity.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelActivity.Location = new System.Drawing.Point(0, 32);
			this.panelActivity.Name = "panelActivity";
			this.panelActivity.Size = new System.Drawing.Size(232, 56);
			this.panelActivity.TabIndex = 21;
			// 
			// comboBoxPreferredActivity
			// 
			this.comboBoxPreferredActivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPreferredActivity.Location = new System.Drawing.Point(112, 29);
			this.comboBoxPreferredActivity.Name = "comboBoxPreferredActivity";
			this.comboBoxPreferredActivity.Size = new System.Drawing.Size(104, 21);
			this.comboBoxPreferredActivity.TabIndex = 1;
			this.comboBoxPreferredActivity.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelPreferredActivity
			// 
			this.labelPreferredActivity.Location = new System.Drawing.Point(0, 32);
			this.labelPreferredActivity.Name = "labelPreferredActivity";
			this.labelPreferredActivity.Size = new System.Drawing.Size(136, 16);
			this.labelPreferredActivity.TabIndex = 0;
			this.labelPreferredActivity.Text = "Preferred activity:";
			// 
			// comboBoxAllowedActivities
			// 
			this.comboBoxAllowedActivities.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAllowedActivities.Location = new System.Drawing.Point(112, 5);
			this.comboBoxAllowedActivities.Name = "comboBoxAllowedActivities";
			this.comboBoxAllowedActivities.Size = new System.Drawing.Size(104, 21);
			this.comboBoxAllowedActivities.TabIndex = 0;
			this.comboBoxAllowedActivities.SelectedIndexChanged += new System.EventHandler(this.comboBoxAllowedActivities_SelectedIndexChanged);
			// 
			// labelAllowedActivity
			// 
			this.labelAllowedActivity.Location = new System.Drawing.Point(0, 8);
			this.labelAllowedActivity.Name = "labelAllowedActivity";
			this.labelAllowedActivity.Size = new System.Drawing.Size(136, 16);
			this.labelAllowedActivity.TabIndex = 0;
			this.labelAllowedActivity.Text = "Allowed activity:";
			// 
			// PropertySmallLongHoleVehicle
			// 
			this.Controls.Add(this.panelTimePerformance);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelResource);
			this.Controls.Add(this.panelAdvanced);
			this.Controls.Add(this.panelActivityTimes);
			this.Controls.Add(this.panelActivity);
			this.Controls.Add(this.panelPreparationTime);
			this.Name = "PropertySmallLongHoleVehicle";
			this.Size = new System.Drawing.Size(232, 466);
			((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
			this.panelPreparationTime.ResumeLayout(false);
			this.panelActivityTimes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridDrillActivityTimes)).EndInit();
			this.panelAdvanced.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
			this.panelResource.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panelTimePerformance.ResumeLayout(false);
			this.panelActivity.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private void buttonEditTimePerformance_Click(object sender, System.EventArgs e)
		{
			// A vehicle without time performance gets a new list only when the dialog returns OK
			// with changes; otherwise the vehicle keeps null.
			SyvoLia.Baseclasses.ChangeList list = ThisVehicle.TimePerformance;
			if(list == null)
			{
				list = new SyvoLia.Baseclasses.ChangeList();
			}


			// The dialog edits the list object passed here. The vehicle is pointed at that list
			// only after an OK with changes.
			TimePerformanceForm form = new TimePerformanceForm(list, TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(DirtyCallback));
			if(form.ShowDialog() == DialogResult.OK && form.Dirty)
			{
				ThisVehicle.TimePerformance = list;
				SetTimePerformance();
			}
		}

		/// <summary>
		/// The status counts as configured only when a list exists, is enabled and has at least one
		/// entry. Any other case shows the default text and button colour.
		/// </summary>
		private void SetTimePerformance()
		{
			if(ThisVehicle.TimePerformance != null && 
				ThisVehicle.TimePerformance.Enable && 
				ThisVehicle.TimePerformance.Count > 0)
			{
				labelPerformanceInfo.Text = "Time performance configured";

				buttonEditTimePerformance.BackColor = System.Drawing.Color.LightGreen;
			}
			else
			{
				labelPerformanceInfo.Text = "No time performance";

				buttonEditTimePerformance.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);

			}
		}

		private void buttonGeneralAvailability_Click(object sender, System.EventArgs e)
		{
			// Same pattern as time performance: a new changer is attached to the vehicle only
			// after a confirmed, changed dialog.
			SyvoLia.Baseclasses.GeneralAvailabilityChanger gen = ThisVehicle.AdvancedGeneralAvailability;
			if(gen == null)
			{
				gen = new SyvoLia.Baseclasses.GeneralAvailabilityChanger();
			}


			GeneralAvailabilityForm form = new GeneralAvailabilityForm(gen, new DirtyDelegate(DirtyCallback));
			if(form.ShowDialog() == DialogResult.OK && form.Dirty)
			{
				ThisVehicle.AdvancedGeneralAvailability = gen;
				SetGeneralAvailability();
			}		
		}


		/// <summary>
		/// Uses the same three-part test as SetTimePerformance, but only colours the button because
		/// this row has no status label.
		/// </summary>
		private void SetGeneralAvailability()
		{
			if(ThisVehicle.AdvancedGeneralAvailability != null && 
				ThisVehicle.AdvancedGeneralAvailability.Enable && 
				ThisVehicle.AdvancedGeneralAvailability.Count > 0)
			{
				buttonGeneralAvailability.BackColor = System.Drawing.Color.LightGreen;
			}
			else
			{
				buttonGeneralAvailability.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
			}		
		}

		private void comboBoxAllowedActivities_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ActivityTypeInfo ati = (ActivityTypeInfo)this.comboBoxAllowedActivities.Items[comboBoxAllowedActivities.SelectedIndex];
			// No production and drilling show the drill time grid, while charging hides it. The
			// control height moves by the panel's current height with each change. Any other type
			// changes nothing here, and FillPreferredActivityList then throws for it.
			switch(ati.ActivityType)
			{
				case SyvoLia.Baseclasses.ActivityTypeEnum.NoProduction:
					// The height changes only when visibility actually flips, so picking two
					// activities that both show the grid does not add its height twice.
					if(!panelActivityTimes.Visible)
					{
						this.Height += panelActivityTimes.Height;
					}
					panelActivityTimes.Visible = true;
					break;
				case SyvoLia.Baseclasses.ActivityTypeEnum.LongHoleDrilling:
					if(!panelActivityTimes.Visible)
					{
						this.Height += panelActivityTimes.Height;
					}
					panelActivityTimes.Visible = true;
					break;
				case SyvoLia.Baseclasses.ActivityTypeEnum.LongholeCharging:
					if(panelActivityTimes.Visible)
					{
						this.Height -= panelActivityTimes.Height;
					}
					panelActivityTimes.Visible = false;
					break;
			}
			// The preferred list depends on the allowed activity, so it is rebuilt after every
			// change of allowed activity.
			FillPreferredActivityList();
			// Reports the edit after the preferred list has been rebuilt. During LoadData the
			// cleared flag suppresses the report.
			ControlValueChanged(sender,e);
		}
		#endregion
	}
}
