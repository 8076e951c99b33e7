/*
 * Edits the model's operator resource pools: a list box picks a pool, and the property group shows
 * its shift mode, easy-shift figures or defined shift, extra pool, operator cost, and a grid with
 * one row per resource and one checkbox column per activity. Values in the property controls are
 * copied into the selected pool by SaveResourcePoolData, either when another pool is selected or
 * when SaveData runs. Grid cells and the extra-pool and operator-cost combo boxes write to the
 * model objects as soon as they change. EnableEvents is cleared around programmatic fills so that
 * handlers ignore them. MeSendingEvent stops the form from reloading when it changes the pool list
 * itself, and shift schedule and operator cost list changes refresh the combo boxes and the grid's
 * shift column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using C1.Win.C1FlexGrid;
using SimLink;
using SimStat;
using System.Windows.Forms;
using SimCore;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
	/// <summary>
	/// Sub screen for editing the operator resource pools.
	/// </summary>
	public class ResourceForm : SubScreenBase
	{
		#region Member variables

		// The currently selected pool.
		private ResourcePoolData LastSelectedResourcePool = null;
		
		// Indicates whether the currently selected pool is dirty or not.
		// Specifically, this is used to indicate if the the rightmost properties part is dirty.
		private bool CurrentPoolDirty;
				
		// Stores a Hashtable mapping shift guids to shift names.
		// It's filled by the FillShiftList method.
		private Hashtable ShiftTable;

		private System.Windows.Forms.ComboBox comboBoxOperatorCost;
		private System.Windows.Forms.Label labelOperatorCost;
		private System.Windows.Forms.Label labelEasyCost;
		/// <summary>
		/// Holds the easy-shift cost per hour as an int; the designer limits it to values of 0 or
		/// more, and SaveResourcePoolData stores it with Convert.ToInt32.
		/// </summary>
		private C1.Win.C1Input.C1NumericEdit textBoxEasyCost;

		// Indicates whether this form is sending a ResourcePoolListChangedEvent or not.
		// Must be set while sending, as events are received when calling
		// the ResourcePools setter method.
		private bool MeSendingEvent = false;

		#endregion
		
		#region UI Member variables

		private System.Windows.Forms.Label labelUtilization;
		private C1.Win.C1Input.C1NumericEdit textBoxShiftUtilization;
		private System.Windows.Forms.ComboBox comboBoxExtraResourcePool;
		private System.Windows.Forms.Label labelExtraResourcePool;
		private System.Windows.Forms.RadioButton radioButtonResourceSchedule;
		private System.Windows.Forms.RadioButton radioButtonPoolSchedule;
		private System.Windows.Forms.RadioButton radioButtonAlwaysRun;
		private System.Windows.Forms.Button buttonRemoveResource;
		private System.Windows.Forms.Button buttonNewResource;
		private System.Windows.Forms.Label labelResourcesCaption;
		private ExtendedPanel.ExtendedPanel panelResources;
		private System.Windows.Forms.Button buttonRename;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Label labelResourcePools;
		private System.Windows.Forms.GroupBox groupBoxProperties;
		private System.Windows.Forms.Label labelInfotext;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.ListBox listBoxResourcePools;
		private NETFlexGrid.NETFlexGrid netFlexGridResources;
		private System.Windows.Forms.Label labelListCaption;
		private ExtendedPanel.ExtendedPanel panelShiftScheduleInfo;
		private System.Windows.Forms.Label labelShiftsPerWeek;
		private C1.Win.C1Input.C1NumericEdit textBoxShiftsPerWeek;
		private System.Windows.Forms.Label labelHoursPerShift;
		private System.Windows.Forms.Label labelShiftScheduleInfoCaption;
		private C1.Win.C1Input.C1NumericEdit textBoxHoursPerShift;
		private System.Windows.Forms.Label labelShift;
		private System.Windows.Forms.ComboBox comboBoxShifts;
		private System.ComponentModel.IContainer components;

		#endregion

		#region ShiftInfo local class
		
		/// <summary>
		/// For internal use only.
		/// The purpose of this class is to handle the "None" caption
		/// in the shift comboboxes.
		/// </summary>
		public class ShiftInfo
		{
			/// <summary>
			/// Null stands for the "None" entry, which always sits at index 0 of comboBoxShifts
			/// after FillShiftList.
			/// </summary>
			private SyvoLia.Baseclasses.Shift Shift;
			public ShiftInfo(SyvoLia.Baseclasses.Shift shift)
			{
				Shift = shift;
			}
			
			/// <summary>
			/// Gives Guid.Empty for the "None" entry, so storing the selection of "None" clears the
			/// pool's shift the same way as having no selection at all.
			/// </summary>
			public Guid GUID
			{
				get
				{
					if(Shift==null)
						return System.Guid.Empty;
					else
						return Shift.GUID;
				}
			}

			/// <summary>
			/// The ComboBox displays this text, so a null shift shows as "None" rather than an
			/// empty line.
			/// </summary>
			public override string ToString()
			{
				if(Shift==null)
					return "None";
				else
					return Shift.Name;
			}
		}

		#endregion
		
		#region Delegates

		public delegate void OpenShiftsDelegate();
		public delegate void OpenOperatorCostsDelegate();


		#endregion

		#region Print category column enum

		/// <summary>
		/// Values are used as grid column indexes; PrintOneResource writes the resource name
		/// through OperatorCost, which is column 0.
		/// </summary>
		private enum PrintEnum
		{
			OperatorCost = 0,
			ShiftInfo = 1,
			MineArea = 2,
			Availability = 3,
		}
		#endregion

		#region *** Public methods ***

		/// <summary>
		/// Constructor, sets the formName, inits some C1 objects
		/// and subscribes to some SimShiftSchedule events in DataStorage.
		/// </summary>
		public ResourceForm(ModelDataHolder modelData) : base(SubScreenBase.FormTypeEnum.Operators)
		{
			// Designer controls must exist before Init styles them and LoadData fills them.
			InitializeComponent();
			mode = SubScreenModeEnum.TabPage;
			// ModelData is set before Init because Init reads ModelData.Settings.Currency for the
			// cost caption.
			this.ModelData = modelData;

			// Subscribe to shift schedule changes in DataStorage.
			ModelDataHolder.ShiftScheduleListChangedEvent += new ModelDataHolder.ShiftScheduleListChangedDelegate(DataStorage_ShiftScheduleListChangedEvent);
			// Subscribe to operator cost list changes in DataStorage.
			ModelDataHolder.OperatorCostListChangedEvent += new ModelDataHolder.OperatorCostListChangedDelegate(DataStorage_OperatorCostListChangedEvent);
			// Init builds the grid columns and styles once; LoadData can run again later and only
			// refills lists and rows.
			Init();
			this.LoadData(modelData);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void Init()
		{
			// Events stay off during setup so that control changes made here do not mark the form
			// dirty.
			this.EnableEvents = false;
			this.formName = MineSim.ResourceForm_MainCaption_Text;

			// Colors
			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelResources.BackColor = DataStorage.Instance.FrameBackgroundColor;
			this.groupBoxProperties.BackColor = DataStorage.Instance.FrameBackgroundColor;

			NoneWord = MineSim.General_NoneWord;

			this.labelResourcePools.Text = MineSim.ResourceForm_labelResourcePools_Text;

			// Create new cell style for the fixed cell in the flex grid, to be able to change the
			// style of the cells.
			CellStyle style = this.netFlexGridResources.Styles.Add("FixedVerticalText", this.netFlexGridResources.Styles.Fixed);
			// This style is applied to the activity names in fixed row 1 so that the narrow
			// columns show their captions running downward.
			style.TextDirection = TextDirectionEnum.Down;
			// Style marking activity cells that cannot be edited in a row allowing all tasks.
			this.netFlexGridResources.Styles.Add("Blocked", this.netFlexGridResources.Styles.Normal);

			// Set output mode according to if easy or defined shifts should be used.
			ChangeShiftMode(UseEasyShifts);

			ActivityTypeEnum[] activityTypes = new ActivityTypeEnum[]
			{
				ActivityTypeEnum.AllowedTasks,
				ActivityTypeEnum.Operational,
				ActivityTypeEnum.BlastDrilling,
				ActivityTypeEnum.DumpDrilling,
				ActivityTypeEnum.Loading,
				ActivityTypeEnum.Transporting,
				ActivityTypeEnum.Tramming,
				ActivityTypeEnum.FillBlastHoles,
				ActivityTypeEnum.Fueling,
				ActivityTypeEnum.RepairBelt,
				ActivityTypeEnum.Refuel,
				ActivityTypeEnum.Maintenance,
				ActivityTypeEnum.Availability,
				ActivityTypeEnum.ReserveBay,
				ActivityTypeEnum.Breakdown,
				ActivityTypeEnum.Preventive,
				ActivityTypeEnum.Access,
				ActivityTypeEnum.Dumping,
				ActivityTypeEnum.DumpService,
				ActivityTypeEnum.Delay
			};

			C1.Win.C1FlexGrid.Column col = null;
			System.Drawing.Graphics g = this.CreateGraphics();
			int width = (int)(g.MeasureString(Convert.ToString("test"), this.netFlexGridResources.Font).Height+2);

			// Set the minimum column width
			width = 30;

			// Pre-create columns
			for(int i=0; i<activityTypes.Length; i++)
			{
				// Availability gets no checkbox column; every other entry in the array becomes one
				// Boolean column, with AllowedTasks first.
				if(activityTypes[i] != ActivityTypeEnum.Availability)
				{
					col = this.netFlexGridResources.Cols.Add();
					col.DataType = typeof(System.Boolean);
					// Every activity column has the same caption in row 0, so the merging enabled
					// below joins them into one header spanning all activity columns.
					col[0] = "Allowed tasks";
					((RowCol) col).UserData = new ActivityTypeInfo(activityTypes[i], Guid.Empty, null);
					// Built-in activities carry Guid.Empty as their ID in UserData.
					// PrintOneResource and CellChanged match a column to an activity by both type
					// and ID, so a user-defined activity with the same type as a built-in one is
					// still told apart.
					col[1] = MainForm.rm.GetString(string.Format("Activity_{0}_Name", activityTypes[i]));
					
					//Resize the colum according to message width
					col.Width = width;
				}
			}
			
			// Post-create columns from information about user defined activities
			if(ModelDataHolder.UserDefinedActivities!=null)
			{
				// User-defined activities are appended after the built-in ones and take their
				// caption from ActivityName rather than from the resource file.
				for(int i=0; i<ModelDataHolder.UserDefinedActivities.Count; i++)
				{
					col = this.netFlexGridResources.Cols.Add();
					col.DataType = typeof(System.Boolean);
					col[0] = "Allowed tasks";
					((RowCol) col).UserData = new ActivityTypeInfo(ModelDataHolder.UserDefinedActivities[i].Type, ModelDataHolder.UserDefinedActivities[i].ActivityTypeID, ModelDataHolder.UserDefinedActivities[i].ActivityName); 
					col[1] = ModelDataHolder.UserDefinedActivities[i].ActivityName;
					
					//Resize the colum according to message width
					col.Width = width;
				}
			}

			this.netFlexGridResources.AllowMerging = AllowMergingEnum.FixedOnly;

			// With FixedOnly merging, only fixed cells merge, so header row 0 joins while data
			// rows keep separate checkboxes.
			this.netFlexGridResources.Rows[0].AllowMerging = true;
			// Applies the vertical text style to row 1 from column 2 to the last column; row 1 is
			// then raised to 100 pixels so the turned captions fit.
			CellRange cr = this.netFlexGridResources.GetCellRange(1, 2, 1, this.netFlexGridResources.Cols.Count-1);
			cr.Style = style;
			this.netFlexGridResources.Rows[1].Height = 100;
			// Column 1 holds shift GUIDs, and FillShiftList later gives it a DataMap that shows
			// the shift name for each GUID.
			this.netFlexGridResources.Cols[1].DataType = typeof(Guid);

			this.netFlexGridResources.SetMaximumSize(new Size(this.netFlexGridResources.Width, this.netFlexGridResources.Height+100));

			netFlexGridResources.OnRowColChanged(0);

			// Captions
			this.labelShiftScheduleInfoCaption.Text = MineSim.FleetForm_GroupBoxShiftInfo_Text;
			this.labelHoursPerShift.Text = MineSim.FleetForm_LabelHoursPerShift_Text;
			this.labelShiftsPerWeek.Text = MineSim.FleetForm_LabelShiftsPerWeek_Text;
			// The currency from the model settings is put into the cost caption format, so
			// ModelData must already be set here.
			this.labelEasyCost.Text = String.Format(MineSim.OCostForm_CostCaption_Text, this.ModelData.Settings.Currency);

			// Tooltips
			this.toolTip.SetToolTip(this.buttonNew, MineSim.ResourceForm_buttonNew_Tooltip_Text);
			this.toolTip.SetToolTip(this.buttonRemove, MineSim.ResourceForm_buttonRemove_Tooltip_Text);
			this.toolTip.SetToolTip(this.buttonRename, MineSim.ResourceForm_buttonRename_Tooltip_Text);
			this.toolTip.SetToolTip(this.netFlexGridResources, MineSim.ResourceForm_netFlexGridResources_Tooltip_Text);
			this.toolTip.SetToolTip(this.comboBoxShifts, MineSim.ResourceForm_comboBoxShifts_Tooltip_Text);
			this.toolTip.SetToolTip(this.buttonNewResource, MineSim.ResourceForm_buttonNewResource_Tooltip_Text);
			this.toolTip.SetToolTip(this.buttonRemoveResource, MineSim.ResourceForm_buttonRemoveResource_Tooltip_Text);
			this.toolTip.SetToolTip(this.textBoxShiftsPerWeek, MineSim.FleetForm_textBoxShiftsPerWeek_Tooltip_Text);
			this.toolTip.SetToolTip(this.textBoxHoursPerShift, MineSim.FleetForm_textBoxHoursPerShift_Tooltip_Text);
			
			this.EnableEvents = true;
		}

		/// <summary>
		/// Loads the data from the specified GlobalSettings and fills
		/// the lists etc.
		/// </summary>
		/// <param name="modelData"></param>
		public override void LoadData(ModelDataHolder modelData)
		{
			// On the first call from the constructor, ModelData is already set, so
			// UnSubscribeEvents removes handlers that were never added; removing a delegate that
			// is not subscribed does nothing in C#.
			if (ModelData != null)
				UnSubscribeEvents();

			base.LoadData (modelData);

			// Instance events are re-subscribed on whatever ModelData holds after base.LoadData,
			// so a model swap moves the handlers to the new model.
			this.SubscribeEvents();

			this.EnableEvents = false;

			// Applies the model's easy/defined shift setting, replacing the default of true that
			// Init used.
			ChangeShiftMode(this.ModelData.Settings.UseEasyShiftScheduling);

			// The shift list is filled before the pools so that the grid's shift column already
			// has its DataMap when rows are printed.
			this.FillShiftList();
			this.FillResourcePools();
			this.FillOperatorCostList();

			this.EnableEvents = true;

			// Filling lists does not count as an edit, so the form starts out clean.
			this.dirty = false;
		}
		
		/// <summary>
		/// Calls the method to save the currently selected resource pool.
		/// </summary>
		public override void SaveData()
		{
			base.SaveData ();

			if(LastSelectedResourcePool!=null)
			{
				string error = "";

				// Moving focus to buttonNew first makes any property editor that still has focus
				// lose it before its value is read.
				buttonNew.Focus();
				
				if (!Verify(LastSelectedResourcePool, out error))
				{
					MessageBox.Show(error, "Resource pool properties", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
					// Keeps the form dirty so the failed save is not treated as done; the invalid
					// values stay in the controls.
					this.dirty = true;
					return;
				}

				SaveResourcePoolData(LastSelectedResourcePool);
			}
		}

		public override void OnFormClosing()
		{
			base.OnFormClosing();
			UnSubscribeEvents();
		}

		#endregion

		#region  *** Private methods ***

		private void SubscribeEvents()
		{
			// Subscribe to shift schedule mode changes in current GlobalSettings.
			this.ModelData.ShiftScheduleModeEvent +=new ModelDataHolder.ShiftScheduleMode(GlobalSettings_ShiftScheduleModeEvent);
			this.ModelData.ResourcePoolListChangedEvent +=new ModelDataHolder.ResourcePoolListChangedDelegate(DataStorage_ResourcePoolListChangedEvent);
		}

		private void UnSubscribeEvents()
		{
			this.ModelData.ShiftScheduleModeEvent -=new ModelDataHolder.ShiftScheduleMode(GlobalSettings_ShiftScheduleModeEvent);
			this.ModelData.ResourcePoolListChangedEvent -= new ModelDataHolder.ResourcePoolListChangedDelegate(DataStorage_ResourcePoolListChangedEvent);
		}

		/// <summary>
		/// Show or hide the rightmost properties controls.
		/// </summary>
		/// <param name="show"></param>
		private void ShowPropertyControls(bool show)
		{
			this.radioButtonAlwaysRun.Visible = this.radioButtonPoolSchedule.Visible = this.radioButtonResourceSchedule.Visible = show;
			this.labelListCaption.Visible = show;
			this.panelShiftScheduleInfo.Visible = show;
			this.netFlexGridResources.Visible = show;
			this.buttonNewResource.Visible = show;
			this.buttonRemoveResource.Visible = show;
			this.labelExtraResourcePool.Visible = show;
			this.comboBoxExtraResourcePool.Visible = show;
			this.labelOperatorCost.Visible = show;
			this.comboBoxOperatorCost.Visible = show;

			this.labelInfotext.Visible = !show;
		}

		/// <summary>
		/// Checks that a pool is valid.
		/// </summary>
		/// <param name="pool"></param>
		/// <returns></returns>
		private bool Verify(ResourcePoolData pool, out string error)
		{
			error = "";
			// Reads the values shown in the controls, not those stored in the pool. For example, 8
			// hours times 21 shifts gives 168 and passes, while 8.5 times 20 gives 170 and fails.
			// The designer limits hours per shift to 0–99.9, but it sets no limit on shifts per
			// week.
			double hoursPerShift = (double) this.textBoxHoursPerShift.Value;
			int shiftsPerWeek = (int) this.textBoxShiftsPerWeek.Value;
			if ((hoursPerShift * shiftsPerWeek) > 168)
				error += "The total shift time during a week cannot exceed 168 hours!\n";

			if(error!="")
				return false;

			return true;
		}

		/// <summary>
		/// Saves the data in the property controls to the provided ResourcePoolData. 
		/// </summary>
		/// <param name="pool"></param>
		private void SaveResourcePoolData(ResourcePoolData pool)
		{
			// The radio buttons map one to one to ShiftModeEnum; when neither of the first two is
			// checked, the mode falls back to ResourceSchedule.
			if(this.radioButtonAlwaysRun.Checked)
				pool.ShiftMode = ResourcePoolData.ShiftModeEnum.AlwaysActive;
			else if(this.radioButtonPoolSchedule.Checked)
				pool.ShiftMode = ResourcePoolData.ShiftModeEnum.PoolSchedule;
			else
				pool.ShiftMode = ResourcePoolData.ShiftModeEnum.ResourceSchedule;

			double hoursPerShift = (double) this.textBoxHoursPerShift.Value;
			int shiftsPerWeek =(int) this.textBoxShiftsPerWeek.Value;
			pool.EasyShiftsPerWeek = shiftsPerWeek;
			pool.EasyHoursPerShift = hoursPerShift;			
			// Utilization and cost are stored as whole numbers through Convert.ToInt32, so any
			// fraction in the editor is rounded.
			pool.EasyShiftUtilization = Convert.ToInt32(this.textBoxShiftUtilization.Value);
			pool.EasyCost = Convert.ToInt32(this.textBoxEasyCost.Value);

			// No selection can happen after FillShiftList clears the items and finds no match; the
			// pool then gets Guid.Empty, just as with "None".
			if (this.comboBoxShifts.SelectedIndex < 0)
			{
				pool.ShiftGuid = Guid.Empty;
			}
			else
			{
				ResourceForm.ShiftInfo shiftInfo = (ResourceForm.ShiftInfo) this.comboBoxShifts.Items[this.comboBoxShifts.SelectedIndex];
				pool.ShiftGuid = shiftInfo.GUID;
			}
		}

		/// <summary>
		/// Prints the information from the given resource pool to the property controls.
		/// </summary>
		/// <param name="pool"></param>
		private void PrintResourcePoolInformation(ResourcePoolInfo pool)
		{
			// Turns off the guarded handlers while the pool's values are copied into the controls.
			// ControlValueChanged, which is wired to the numeric editors and the shift combo, has
			// no EnableEvents check. Because of that, these assignments still call SetDirty once
			// LastSelectedResourcePool is set.
			this.EnableEvents = false;
			ResourcePoolData data = pool.Pool;
						
			switch(data.ShiftMode)
			{
				case ResourcePoolData.ShiftModeEnum.AlwaysActive:
					radioButtonAlwaysRun.Checked = true;
					break;
				case ResourcePoolData.ShiftModeEnum.PoolSchedule:
					radioButtonPoolSchedule.Checked = true;
					break;
				case ResourcePoolData.ShiftModeEnum.ResourceSchedule:
					radioButtonResourceSchedule.Checked = true;
					break;
			}
			
			this.textBoxHoursPerShift.Value = pool.Pool.EasyHoursPerShift;
			this.textBoxShiftsPerWeek.Value = pool.Pool.EasyShiftsPerWeek;
			this.textBoxShiftUtilization.Value = pool.Pool.EasyShiftUtilization;
			this.textBoxEasyCost.Value = pool.Pool.EasyCost;
			
			ShiftInfo shiftInfo = null;
			// The shift combo item is picked by GUID. If the pool's shift is not in the list, the
			// current selection is left unchanged.
			for(int i=0; i < this.comboBoxShifts.Items.Count; i++)
			{
				shiftInfo = (ShiftInfo) this.comboBoxShifts.Items[i];
				Guid shiftGuid = pool.Pool.ShiftGuid;
				if (shiftGuid.Equals(shiftInfo.GUID))
				{
					this.comboBoxShifts.SelectedIndex = i;
					break;
				}
			}

			ListItemInfo operatorCost = null;
			// Operator cost is picked by GUID in the same way; if there is no match, the selection
			// left by FillOperatorCostList stays.
			for(int i=0; i < this.comboBoxOperatorCost.Items.Count; i++)
			{
				operatorCost = (ListItemInfo) this.comboBoxOperatorCost.Items[i];
				if (pool.Pool.OperatorCostGuid.Equals(operatorCost.GUID))
				{
					this.comboBoxOperatorCost.SelectedIndex = i;
					break;
				}
			}

			// PrintResources reads LastSelectedResourcePool, so callers must set that field to
			// this pool before printing. PrintResources and FillExtraResourcePools each set
			// EnableEvents back to true when they finish.
			PrintResources(null);
			FillExtraResourcePools(pool.Pool);
			this.EnableEvents = true;
		}

		private void PrintResources(ResourceInfoData res)
		{
			EnableEvents = false;
			if(res == null)
			{
				// Cutting the row count to 2 keeps only the two fixed header rows (the designer
				// sets Rows.Fixed to 2). The selected pool's resources are then added again in
				// pool order, so data row i + Fixed matches resource i.
				this.netFlexGridResources.Rows.Count = 2;
				ResourceInfoData ri = null;
				for(int i = 0;i<this.LastSelectedResourcePool.Count;i++)
				{
					ri = this.LastSelectedResourcePool[i];
					PrintOneResource(ri, null);
				}
			}
			else
				PrintOneResource(res, null);

			EnableEvents = true;
		}

		private void PrintOneResource(ResourceInfoData ri, C1.Win.C1FlexGrid.Row row)
			
		{
			Shift sm = null;

			// A null row adds a new row at the end; a row that is passed in is overwritten in
			// place, as DataStorage_ShiftScheduleListChangedEvent does.
			if(row == null)
				row = this.netFlexGridResources.Rows.Add();
			

			// The row keeps a reference to its resource, which CellChanged and
			// buttonRemoveResource_Click use to find the object to change.
			row.UserData = ri;
			row[(int)PrintEnum.OperatorCost] = ri.Name;
			
			// A shift GUID that no longer matches a defined shift is shown as Guid.Empty, which
			// the DataMap shows as the None word.
			sm = ModelDataHolder.DefinedShiftSchedules.FindShift(ri.ShiftGuid);
			if(sm != null)
				row[1] = sm.GUID;
			else
				row[1] = Guid.Empty;
			
			row[2] = ri.Availability;

			// A null or empty activity list means the resource may do every task. In that case
			// only the AllowedTasks checkbox in column 3 is checked, and the columns after it are
			// blocked.
			if(ri.PossibleActivities == null || ri.PossibleActivities.Count == 0)
			{
				row[3] = true;
				SetColumnBlock(row, true);
			}
			else
			{
				for(int i = 0; i < ri.PossibleActivities.Count; i++)
				{
					ActivityTypeInfo acInfo;
					int j;
					// The activity columns start at column 3
					for(j = 3; j < this.netFlexGridResources.Cols.Count; j++)
					{
						acInfo = (ActivityTypeInfo) this.netFlexGridResources.Cols[j].UserData; 
						if(acInfo.ActivityType == ri.PossibleActivities[i].ActivityType && acInfo.ActivityTypeID == ri.PossibleActivities[i].ActivityTypeID)
							break;
					}
					row[j] = true;
				}
			}
		}

		/// <summary>
		/// Starts at column 4, the first column after AllowedTasks. The Blocked style is set on
		/// the cells of the given row only, and BeforeEdit cancels edits on those cells.
		/// </summary>
		private void SetColumnBlock(Row row, bool setBlock)
		{
			// SafeIndex gives the row's current position in the grid, so the style range follows
			// the row even after rows above it were removed.
			int r = row.SafeIndex;
			// Disable the rest of the colums under availability
			CellRange range = this.netFlexGridResources.GetCellRange(r, 4, r, netFlexGridResources.Cols.Count-1);
			// Clearing the style with null returns the cells to the default style, so BeforeEdit
			// allows editing them again.
			range.Style = setBlock ? this.netFlexGridResources.Styles["Blocked"] : null;
		}
		
		/// <summary>
		/// Changes the ui components to reflect the change to the user.
		/// </summary>
		/// <param name="UseEasyShiftScheduling"></param>
		private void ChangeShiftMode(bool UseEasyShiftScheduling)
		{
			// The stored flag lets Init reapply the current mode. In easy mode the numeric fields
			// are shown and the shift combo is hidden; otherwise the shift combo is shown and the
			// numeric fields are hidden.
			UseEasyShifts = UseEasyShiftScheduling;

			this.labelShiftsPerWeek.Visible = this.textBoxShiftsPerWeek.Visible = UseEasyShifts;
			this.labelHoursPerShift.Visible = this.textBoxHoursPerShift.Visible = UseEasyShifts;
			this.labelUtilization.Visible = this.textBoxShiftUtilization.Visible = UseEasyShifts;
			this.labelEasyCost.Visible = this.textBoxEasyCost.Visible = UseEasyShifts;

			
			this.labelShift.Visible = this.comboBoxShifts.Visible = !UseEasyShifts;
		}


		private void RemoveResourcePool(ResourcePoolInfo pool)
		{
			// Removes the list entry at the current selection, so the caller must have that same
			// pool selected.
			listBoxResourcePools.Items.RemoveAt(listBoxResourcePools.SelectedIndex);
			this.ModelData.ResourcePools.Remove(pool.Pool);
			// An empty list is replaced by null; FillResourcePools and buttonNew_Click both handle
			// a null ResourcePools.
			if (ModelData.ResourcePools.Count == 0)
				ModelData.ResourcePools = null;
			this.dirty = true;
		}

		private void SetDirty()
		{
			// Edits count only while a pool is selected, so changes made while no pool is shown
			// leave both dirty flags unchanged.
			if(LastSelectedResourcePool!=null)
			{
				this.CurrentPoolDirty = true;
				this.dirty = true;
			}
		}


		#endregion

		#region *** Control event handlers ***

		private bool UseEasyShifts = true;

		private void FillResourcePools()
		{
            listBoxResourcePools.SuspendLayout();
			listBoxResourcePools.Items.Clear();
			// The property controls stay hidden until a pool is selected in the list.
			ShowPropertyControls(false);
			if(this.ModelData.ResourcePools != null)
			{
				foreach(ResourcePoolData pool in this.ModelData.ResourcePools)
				{
					listBoxResourcePools.Items.Add(new ResourcePoolInfo(pool));
				}
			}
			listBoxResourcePools.ResumeLayout();
		}

		private String NoneWord = "";

		/// <summary>
		/// Fills or re-fills the shift list combobox.
		/// </summary>
		private void FillShiftList()
		{
			ShiftInfo originalShiftSelection = null;
			ShiftInfo gssInfo = null;
			ShiftTable = new Hashtable();

			// ShiftTable maps each GUID to its display name and becomes the DataMap of grid column
			// 1. Guid.Empty maps to the None word, so resources without a shift show that word.
			ShiftTable.Add (System.Guid.Empty, NoneWord);
			
			// Save original shift selected. We want to reselect it after the re-filling
			if (comboBoxShifts.SelectedIndex >= 0)
				originalShiftSelection = (ShiftInfo) comboBoxShifts.Items[comboBoxShifts.SelectedIndex];

			comboBoxShifts.Items.Clear();
			gssInfo = new ShiftInfo(null);
			comboBoxShifts.Items.Add(gssInfo);

			// Did it use to be the None selection? Then reselect it.
			if (originalShiftSelection == null || 
				originalShiftSelection.GUID == System.Guid.Empty)
				comboBoxShifts.SelectedIndex = 0;

			if(ModelDataHolder.DefinedShiftSchedules!=null)
			{
				for(int i = 0;i<ModelDataHolder.DefinedShiftSchedules.Count;i++)
				{
					// Hashtable.Add throws ArgumentException on a duplicate key, so each defined
					// shift must have a distinct GUID.
					ShiftTable.Add (ModelDataHolder.DefinedShiftSchedules[i].GUID, ModelDataHolder.DefinedShiftSchedules[i].Name);

					comboBoxShifts.Items.Add(
						new ShiftInfo(ModelDataHolder.DefinedShiftSchedules[i]));

					// Did it use to be this item? Then reselect it.
					if (originalShiftSelection != null && 
						ModelDataHolder.DefinedShiftSchedules[i].GUID == originalShiftSelection.GUID)
						comboBoxShifts.SelectedIndex = i+1;
				}

				// If the old shift no longer exists, selection falls back to None. When
				// DefinedShiftSchedules is null, this step does not run, and a previously chosen
				// shift leaves the combo with no selection.
				if (comboBoxShifts.SelectedIndex < 0)
					comboBoxShifts.SelectedIndex = 0;
				
			}

			netFlexGridResources.Cols[1].DataMap = ShiftTable;
		}

		private void FillExtraResourcePools(ResourcePoolData notThis)
		{
			this.EnableEvents = false;

			this.comboBoxExtraResourcePool.Items.Clear();
			int index = 0;
			// A ResourcePoolInfo wrapping null is the "no extra pool" entry at index 0, chosen
			// when the pool's ExtraResourcePoolGUID is Guid.Empty.
			comboBoxExtraResourcePool.Items.Add(new ResourcePoolInfo(null));

			if(notThis.ExtraResourcePoolGUID.Equals(System.Guid.Empty))
			{
				this.comboBoxExtraResourcePool.SelectedIndex = 0;
			}

			for(int i = 0;i<this.ModelData.ResourcePools.Count;i++)
			{
				// The pool being edited is left out so it cannot name itself as its own extra
				// pool. index counts only the added items: with pools A, B, C and notThis = B
				// whose extra pool is C, the items are None, A (1), C (2), and index 2 is
				// selected.
				if(!ModelData.ResourcePools[i].GUID.Equals(notThis.GUID))
				{
					index += 1;
					this.comboBoxExtraResourcePool.Items.Add(new ResourcePoolInfo(ModelData.ResourcePools[i]));
					if(notThis.ExtraResourcePoolGUID.Equals(ModelData.ResourcePools[i].GUID))
					{
						this.comboBoxExtraResourcePool.SelectedIndex = index;
					}
				}
			}
			this.EnableEvents = true;
		}

		/// <summary>
		/// Fills or re-fills the operator cost combobox.
		/// </summary>
		private void FillOperatorCostList()
		{
			// Selection is remembered before Items.Clear; on first load it is null, so the default
			// at the end chooses the None entry.
			ListItemInfo originalSelection = (ListItemInfo) this.comboBoxOperatorCost.SelectedItem;
			ListItemInfo oInfo = null;

			comboBoxOperatorCost.Items.Clear();
			oInfo = new ListItemInfo(Guid.Empty, MineSim.General_NoneWord);
			comboBoxOperatorCost.Items.Add(oInfo);
			
			// Did it use to be the None selection? Then reselect it.
			if (originalSelection != null && 
				oInfo.GUID.Equals(originalSelection.GUID))
				comboBoxOperatorCost.SelectedIndex = 0;

			for(int i = 0;i<ModelDataHolder.DefinedOperatorCosts.Count;i++)
			{
				oInfo = new ListItemInfo(ModelDataHolder.DefinedOperatorCosts[i].GUID,
										 ModelDataHolder.DefinedOperatorCosts[i].Name);
				this.comboBoxOperatorCost.Items.Add(oInfo);

				// Did it use to be this item? Then reselect it.
				if (originalSelection != null && 
					oInfo.GUID.Equals(originalSelection.GUID))
					this.comboBoxOperatorCost.SelectedIndex = i+1;
			}
			
			// Set the default element to the first one.
			if (comboBoxOperatorCost.SelectedIndex < 0)
				comboBoxOperatorCost.SelectedIndex = 0;

		}

		/// <summary>
		/// Creates a new ResourcePoolInfo in the GlobalSettings.
		/// </summary>
		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			ResourcePoolData rpd = new ResourcePoolData(Guid.Empty);

			#region InputForm for navn

			bool repeat = true;
			DialogResult dr = DialogResult.Cancel;

			InputForm input = new InputForm(rpd.Name, "Enter a new name for the resource pool.", "Resource pool name", InputForm.InputModeEnum.Normal);
			do
			{
				// repeat is set to false only after an invalid name is entered, which shows the
				// dialog again. Cancel, or OK with a valid name, ends the loop.
				repeat = true;
				dr = input.ShowDialog(this);
				if (dr == System.Windows.Forms.DialogResult.OK && 
					!CHelper.Instance.CheckString(input.Answer))
				{
					MessageBox.Show(String.Format("The name {0} isn't a valid resource pool name!", input.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					repeat = false;
				}
			} while (!repeat);
			
			#endregion
			
			if(dr == System.Windows.Forms.DialogResult.OK)
			{
				// Set while ResourcePools is changed so that
				// DataStorage_ResourcePoolListChangedEvent does not reload the form and drop the
				// new pool.
				this.MeSendingEvent = true;
				rpd.Name = input.Answer;
				if(this.ModelData.ResourcePools == null)
				{
					this.ModelData.ResourcePools = new ResourcePoolDataList();
				}
				this.ModelData.ResourcePools.Add(rpd);

				ResourcePoolInfo rpi = new ResourcePoolInfo(rpd);
				int i = this.listBoxResourcePools.Items.Add(rpi);

				// NewResource runs before the pool is selected, so whatever it adds is printed
				// when the selection change rebuilds the grid.
				rpd.NewResource();

				// Setting the selection runs listBoxResourcePools_SelectedIndexChanged. That
				// handler verifies and saves the previously selected pool and then shows the new
				// one.
				listBoxResourcePools.SelectedIndex = i;

				dirty = true;
				this.MeSendingEvent = false;
			}
			return;
		}

		private void buttonRename_Click(object sender, System.EventArgs e)
		{
			ResourcePoolInfo si = (ResourcePoolInfo) this.listBoxResourcePools.Items[this.listBoxResourcePools.SelectedIndex]; 
			
			if (this.CurrentPoolDirty)
			{
				// Pending property edits are saved first, because PrintResourcePoolInformation
				// below reloads the controls from the pool and would otherwise overwrite them.
				SaveResourcePoolData(si.Pool);
			}
			
			InputForm input = new InputForm(si.Name, "Enter a new name for the resource pool.", "Resource pool name", InputForm.InputModeEnum.Normal);

			if(input.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				// Unlike buttonNew_Click, an invalid name ends the rename after the message,
				// without asking again.
				if(!CHelper.Instance.CheckString(input.Answer))
				{
					MessageBox.Show(String.Format("The name {0} isn't a valid resource pool name!", input.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				si.Name = input.Answer;
				// Refresh redraws the list box so the entry shows its new name.
				this.listBoxResourcePools.Refresh();

				PrintResourcePoolInformation(si);
				this.listBoxResourcePools.Update();

				dirty = true;
			}
			return;
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			ResourcePoolInfo si = (ResourcePoolInfo) this.listBoxResourcePools.Items[this.listBoxResourcePools.SelectedIndex]; 
			string text = string.Format("Are you sure you want to delete the {0} from the list of resource pools?",si.Pool.Name);
			if(System.Windows.Forms.MessageBox.Show(text, "Remove resource pool", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// RemoveResourcePool removes the entry at the list's selected index, which is the
				// pool si was read from.
				this.RemoveResourcePool(si);
				dirty = true;
			}
		}

		/// <summary>
		/// The shift schedule mode has been changed in GlobalSettings. 
		/// Change the UI to reflect this new reality.
		/// </summary>
		/// <param name="UseEasyShiftScheduling"></param>
		private void GlobalSettings_ShiftScheduleModeEvent(bool UseEasyShiftScheduling)
		{
			ChangeShiftMode(UseEasyShiftScheduling);
		}

		/// <summary>
		/// The shift schedule name has been changed. 
		/// </summary>
		/// <param name="gss"></param>
		private void GraphicShiftSchedule_ShiftScheduleNameChangedEvent(SyvoLia.Baseclasses.Shift gss)
		{
		}

		private void panelResources_Resize(object sender, System.EventArgs e)
		{

		}

		private void buttonNewResource_Click(object sender, System.EventArgs e)
		{
			this.SetDirty();
			// Requires a selected pool; the button is visible only while the property controls are
			// shown for a selected pool.
			ResourceInfoData ri = this.LastSelectedResourcePool.NewResource();
			PrintResources(ri);
		}

		private void buttonRemoveResource_Click(object sender, System.EventArgs e)
		{
			// The current grid row must be a data row. RowColChange enables this button only when
			// Row is at or past the fixed rows.
			ResourceInfoData ri = (ResourceInfoData) this.netFlexGridResources.Rows[this.netFlexGridResources.Row].UserData;
			string text = string.Format("Do you want to delete {0} from the list or available resources?",ri.Name);
			// The default button is the second one (No), so pressing Enter does not delete the
			// resource.
			if(System.Windows.Forms.MessageBox.Show(text, "Remove resource", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				this.SetDirty();
				// The resource is removed from the pool before its grid row, so the remaining rows
				// stay in the same order as the pool.
				this.LastSelectedResourcePool.RemoveResource(ri);
				this.netFlexGridResources.Rows.Remove(this.netFlexGridResources.Row);
				this.netFlexGridResources.OnRowColChanged(0);
			}
			return;
		}

		/// <summary>
		/// Handle the changes per cell.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void netFlexGridResources_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if(EnableEvents)
			{
				// Cells in the header rows and fixed columns are skipped; only data cells change
				// the resource.
				if(e.Row >= this.netFlexGridResources.Rows.Fixed && e.Col >= this.netFlexGridResources.Cols.Fixed)
				{
					SetDirty();
					ResourceInfoData ri = (ResourceInfoData) this.netFlexGridResources.Rows[e.Row].UserData;
					
					switch(this.netFlexGridResources.Cols[e.Col].Name)
					{
						case "Resource":
						break;
						case "ShiftSchedule":
						{
							// Through the DataMap, the cell holds the shift GUID; its string form
							// is parsed back into a Guid for the resource.
							string s = Convert.ToString(this.netFlexGridResources[e.Row, e.Col]);
							Guid newGuid = new Guid(s);
							ri.ShiftGuid = newGuid;
							break;
						}
						case "Availability":
							try
							{
								// A value that cannot be converted to an int is rejected: the old
								// availability is written back with events off, so this handler
								// does not run again for that write.
								int availability = Convert.ToInt32(this.netFlexGridResources[e.Row, e.Col]);
								ri.Availability = availability;
							}
							catch
							{
								EnableEvents = false;
								this.netFlexGridResources[e.Row, e.Col] = ri.Availability;
								EnableEvents = true;
							}
							break;
						default:
						{
							ActivityTypeInfo acInfo = (ActivityTypeInfo) this.netFlexGridResources.Cols[e.Col].UserData;
							bool selected = Convert.ToBoolean(this.netFlexGridResources[e.Row, e.Col]);
							if(selected)
							{
								// Checking AllowedTasks sets the list of possible activities to
								// null, which PrintOneResource treats as "all tasks". The other
								// activity cells are then blocked, although their checkmarks stay
								// in place.
								if(acInfo.ActivityType == ActivityTypeEnum.AllowedTasks)
								{
									ri.PossibleActivities = null;
									SetColumnBlock(this.netFlexGridResources.Rows[e.Row], true);
								}
								else
									ri.AddPossibleActivity(acInfo.ActivityType, acInfo.ActivityTypeID);
							}
							else
							{
								ActivityTypeInfo dActInfo;
								ri.RemovePossibleAct(acInfo.ActivityType, acInfo.ActivityTypeID);
								// Unchecking AllowedTasks rebuilds the list from the checkboxes
								// that are still ticked. For example, if Loading and Dumping were
								// ticked before AllowedTasks was checked, unchecking it adds those
								// two back. Column 3 is now false, so AllowedTasks itself is not
								// added.
								if(acInfo.ActivityType == ActivityTypeEnum.AllowedTasks)
								{
									SetColumnBlock(this.netFlexGridResources.Rows[e.Row], false);
									for(int i = 3; i < this.netFlexGridResources.Cols.Count; i++)
									{
										selected = Convert.ToBoolean(this.netFlexGridResources[e.Row, i]);
										if(selected)
										{
											dActInfo = (ActivityTypeInfo) this.netFlexGridResources.Cols[i].UserData;
											ri.AddPossibleActivity(dActInfo.ActivityType, dActInfo.ActivityTypeID);
										}
									}
								}
								
							}
							break;
						}
					}
				}
			}
		} // End of netFlexGridResources_CellChanged

		private void DataStorage_ShiftScheduleListChangedEvent(ShiftList list)
		{
			ResourceInfoData ri;
			if(this.LastSelectedResourcePool!=null)
			{
				for(int i = 0;i<this.LastSelectedResourcePool.Count;i++)
				{
					// Data row i + Fixed holds resource i, because PrintResources adds rows in
					// pool order.
					ri =  this.LastSelectedResourcePool[i];
					// Each resource first checks its shift against the new list, and its row is
					// then printed again so column 1 shows the result.
					ri.CheckShiftSchedule(list);
					PrintOneResource(ri, this.netFlexGridResources.Rows[i + this.netFlexGridResources.Rows.Fixed]);
				}
			}
			// FillShiftList runs last and rebuilds the combo and the DataMap, so the grid shows
			// the new shift names.
			FillShiftList();
		}

		private void netFlexGridResources_RowColChange(object sender, System.EventArgs e)
		{
			
			// The remove button is enabled only when the current row is a data row and not one of
			// the two header rows.
			if(this.netFlexGridResources.Row >= this.netFlexGridResources.Rows.Fixed)
			{
				this.buttonRemoveResource.Enabled = true;
			}
			else
				this.buttonRemoveResource.Enabled = false;
		}

		private void groupBoxProperties_Resize(object sender, System.EventArgs e)
		{
			System.Drawing.Size max = new System.Drawing.Size(10, 10);
			System.Drawing.Size s = this.groupBoxProperties.ClientSize;
			max.Width = s.Width - 16;
			// The grid may fill the space below the shift panel with a 16-pixel margin. For
			// example, with the panel's bottom at 68 + 121 = 189 and a client height of 330, the
			// maximum height is 330 - 189 - 16 = 125.
			max.Height = this.groupBoxProperties.ClientSize.Height - this.panelShiftScheduleInfo.Bottom - 16;
			this.netFlexGridResources.SetMaximumSize(max);
			this.netFlexGridResources.OnRowColChanged(0);
		}

		private void listBoxResourcePools_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool en = this.listBoxResourcePools.SelectedIndex >= 0;
			ShowPropertyControls(en);
			if(en)
			{
				ResourcePoolInfo pool;
				pool = (ResourcePoolInfo) this.listBoxResourcePools.Items[this.listBoxResourcePools.SelectedIndex];
				// Picking the pool already shown does nothing more, which also stops the revert
				// below from printing again.
				if(pool.Pool != this.LastSelectedResourcePool)
				{
					if(this.LastSelectedResourcePool!=null && this.CurrentPoolDirty)
					{
						string error = "";

						if (!Verify(this.LastSelectedResourcePool, out error))
						{
							MessageBox.Show(error, "Resource pool properties", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
							// Puts back the previous selection by name. This runs the handler
							// again, where the pool already matches LastSelectedResourcePool, so
							// nothing is saved or printed again.
							listBoxResourcePools.SelectedIndex = listBoxResourcePools.FindStringExact(LastSelectedResourcePool.Name);
							return;
						}

						SaveResourcePoolData(this.LastSelectedResourcePool);
					}

					// The field must be set before PrintResourcePoolInformation, because
					// PrintResources reads it to fill the grid.
					this.LastSelectedResourcePool = pool.Pool;
					this.PrintResourcePoolInformation(pool);
					this.groupBoxProperties.Text = String.Format("{0} properties", LastSelectedResourcePool.Name);
				}
			}
			this.buttonRemove.Enabled = this.buttonRename.Enabled = en;
		}

		private void netFlexGridResources_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Disable editing in the fixed cells
			CellStyle cs = this.netFlexGridResources.GetCellStyle(e.Row, e.Col);
			// Edits are cancelled on cells whose style is the grid's Fixed or Blocked style.
			if(cs!=null && (cs.Equals(this.netFlexGridResources.Styles.Fixed) || cs.Equals(this.netFlexGridResources.Styles["Blocked"])))
			{
				e.Cancel=true;
			}
		}

		private void DataStorage_ResourcePoolListChangedEvent(ResourcePoolDataList list)
		{
			// Changes made by this form itself are ignored; a change from elsewhere clears the
			// selection and reloads all lists.
			if(!this.MeSendingEvent)
			{
				this.LastSelectedResourcePool = null;
				// Control.Invoke runs LoadData on the thread that owns this form.
				this.Invoke(new ResourceForm.LoadDelegate(LoadData), new System.Object[] { ModelData });
			}
		}

		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			SetDirty();
			ControlValueChanged();
		}

		private void radioButtonAlwaysRun_CheckedChanged(object sender, System.EventArgs e)
		{
			if(EnableEvents)
				SetDirty();
		}

		private void radioButtonPoolSchedule_CheckedChanged(object sender, System.EventArgs e)
		{
			// The shift panel can be edited only when the pool's own schedule is chosen; in the
			// other modes its values stay visible but locked.
			this.panelShiftScheduleInfo.Enabled = this.radioButtonPoolSchedule.Checked;
			if(EnableEvents)
				SetDirty();
		}

		private void radioButtonResourceSchedule_CheckedChanged(object sender, System.EventArgs e)
		{
			if(EnableEvents)
				SetDirty();
			// Grid column 1 (the per-resource shift) can be edited only in the mode that uses each
			// operator's own schedule.
			if(!radioButtonResourceSchedule.Checked)
			{
				netFlexGridResources.Cols[1].AllowEditing = false;
			}
			else
			{
				netFlexGridResources.Cols[1].AllowEditing = true;
			}
		}

		private void comboBoxExtraResourcePool_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(EnableEvents)
			{
				ResourcePoolInfo pool;
				pool = (ResourcePoolInfo) this.listBoxResourcePools.Items[this.listBoxResourcePools.SelectedIndex];
				ResourcePoolInfo exPool = (ResourcePoolInfo) comboBoxExtraResourcePool.Items[comboBoxExtraResourcePool.SelectedIndex];
				// Unlike the other property controls, the extra pool is written to the pool
				// immediately, not through SaveResourcePoolData.
				pool.Pool.ExtraResourcePoolGUID = exPool.GUID;

				SetDirty();
				ControlValueChanged();
			}
		}

		private void comboBoxOperatorCost_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(EnableEvents)
			{
				ResourcePoolInfo pool;
				pool = (ResourcePoolInfo) this.listBoxResourcePools.Items[this.listBoxResourcePools.SelectedIndex];
				ListItemInfo opCost = (ListItemInfo) comboBoxOperatorCost.Items[comboBoxOperatorCost.SelectedIndex];
				// The operator cost is also written to the pool immediately when the selection
				// changes.
				pool.Pool.OperatorCostGuid = opCost.GUID;

				SetDirty();
				ControlValueChanged();
			}
		}

		private void DataStorage_OperatorCostListChangedEvent(OperatorCostList list)
		{
			// Events are turned off so that selecting an item again during the refill does not
			// write an operator cost into the selected pool.
			EnableEvents = false;
			FillOperatorCostList();
			EnableEvents = true; 

		}


		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceForm));
			this.labelResourcesCaption = new System.Windows.Forms.Label();
			this.panelResources = new ExtendedPanel.ExtendedPanel();
			this.buttonRename = new System.Windows.Forms.Button();
			this.listBoxResourcePools = new System.Windows.Forms.ListBox();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.labelResourcePools = new System.Windows.Forms.Label();
			this.groupBoxProperties = new System.Windows.Forms.GroupBox();
			this.comboBoxOperatorCost = new System.Windows.Forms.ComboBox();
			this.labelOperatorCost = new System.Windows.Forms.Label();
			this.radioButtonResourceSchedule = new System.Windows.Forms.RadioButton();
			this.radioButtonPoolSchedule = new System.Windows.Forms.RadioButton();
			this.radioButtonAlwaysRun = new System.Windows.Forms.RadioButton();
			this.comboBoxExtraResourcePool = new System.Windows.Forms.ComboBox();
			this.labelExtraResourcePool = new System.Windows.Forms.Label();
			this.panelShiftScheduleInfo = new ExtendedPanel.ExtendedPanel();
			this.labelEasyCost = new System.Windows.Forms.Label();
			this.textBoxEasyCost = new C1.Win.C1Input.C1NumericEdit();
			this.labelUtilization = new System.Windows.Forms.Label();
			this.textBoxShiftUtilization = new C1.Win.C1Input.C1NumericEdit();
			this.labelShift = new System.Windows.Forms.Label();
			this.comboBoxShifts = new System.Windows.Forms.ComboBox();
			this.labelShiftsPerWeek = new System.Windows.Forms.Label();
			this.textBoxShiftsPerWeek = new C1.Win.C1Input.C1NumericEdit();
			this.labelHoursPerShift = new System.Windows.Forms.Label();
			this.labelShiftScheduleInfoCaption = new System.Windows.Forms.Label();
			this.textBoxHoursPerShift = new C1.Win.C1Input.C1NumericEdit();
			this.netFlexGridResources = new NETFlexGrid.NETFlexGrid();
			this.labelListCaption = new System.Windows.Forms.Label();
			this.labelInfotext = new System.Windows.Forms.Label();
			this.buttonRemoveResource = new System.Windows.Forms.Button();
			this.buttonNewResource = new System.Windows.Forms.Button();
			this.buttonNew = new System.Windows.Forms.Button();
			this.panelResources.SuspendLayout();
			this.groupBoxProperties.SuspendLayout();
			this.panelShiftScheduleInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxEasyCost)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxShiftUtilization)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxShiftsPerWeek)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxHoursPerShift)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridResources)).BeginInit();
			this.SuspendLayout();
			// 
			// labelResourcesCaption
			// 
			this.labelResourcesCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelResourcesCaption.Location = new System.Drawing.Point(16, 16);
			this.labelResourcesCaption.Name = "labelResourcesCaption";
			this.labelResourcesCaption.Size = new System.Drawing.Size(152, 16);
			this.labelResourcesCaption.TabIndex = 0;
			this.labelResourcesCaption.Text = "Operator pools";
			// 
			// panelResources
			// 
			this.panelResources.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.panelResources.BackColor = System.Drawing.SystemColors.Control;
			this.panelResources.BorderColor = System.Drawing.Color.Gray;
			this.panelResources.CaptionColorOne = System.Drawing.Color.White;
			this.panelResources.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelResources.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelResources.CaptionTextColor = System.Drawing.Color.Black;
			this.panelResources.Controls.Add(this.buttonRename);
			this.panelResources.Controls.Add(this.listBoxResourcePools);
			this.panelResources.Controls.Add(this.buttonRemove);
			this.panelResources.Controls.Add(this.labelResourcePools);
			this.panelResources.Controls.Add(this.groupBoxProperties);
			this.panelResources.Controls.Add(this.buttonNew);
			this.panelResources.Controls.Add(this.labelResourcesCaption);
			this.panelResources.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelResources.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelResources.Location = new System.Drawing.Point(16, 16);
			this.panelResources.Name = "panelResources";
			this.panelResources.ShowCaption = false;
			this.panelResources.Size = new System.Drawing.Size(594, 395);
			this.panelResources.TabIndex = 15;
			this.panelResources.Resize += new System.EventHandler(this.panelResources_Resize);
			// 
			// buttonRename
			// 
			this.buttonRename.Enabled = false;
			this.buttonRename.Location = new System.Drawing.Point(16, 96);
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.Size = new System.Drawing.Size(64, 23);
			this.buttonRename.TabIndex = 1;
			this.buttonRename.Text = "Rename...";
			this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
			// 
			// listBoxResourcePools
			// 
			this.listBoxResourcePools.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.listBoxResourcePools.Location = new System.Drawing.Point(88, 56);
			this.listBoxResourcePools.Name = "listBoxResourcePools";
			this.listBoxResourcePools.Size = new System.Drawing.Size(120, 303);
			this.listBoxResourcePools.TabIndex = 3;
			this.listBoxResourcePools.SelectedIndexChanged += new System.EventHandler(this.listBoxResourcePools_SelectedIndexChanged);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Enabled = false;
			this.buttonRemove.Location = new System.Drawing.Point(16, 128);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(64, 23);
			this.buttonRemove.TabIndex = 2;
			this.buttonRemove.Text = "Remove...";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// labelResourcePools
			// 
			this.labelResourcePools.Location = new System.Drawing.Point(88, 40);
			this.labelResourcePools.Name = "labelResourcePools";
			this.labelResourcePools.Size = new System.Drawing.Size(100, 16);
			this.labelResourcePools.TabIndex = 10;
			this.labelResourcePools.Text = "Operator pools";
			// 
			// groupBoxProperties
			// 
			this.groupBoxProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxProperties.Controls.Add(this.comboBoxOperatorCost);
			this.groupBoxProperties.Controls.Add(this.labelOperatorCost);
			this.groupBoxProperties.Controls.Add(this.radioButtonResourceSchedule);
			this.groupBoxProperties.Controls.Add(this.radioButtonPoolSchedule);
			this.groupBoxProperties.Controls.Add(this.radioButtonAlwaysRun);
			this.groupBoxProperties.Controls.Add(this.comboBoxExtraResourcePool);
			this.groupBoxProperties.Controls.Add(this.labelExtraResourcePool);
			this.groupBoxProperties.Controls.Add(this.panelShiftScheduleInfo);
			this.groupBoxProperties.Controls.Add(this.netFlexGridResources);
			this.groupBoxProperties.Controls.Add(this.labelListCaption);
			this.groupBoxProperties.Controls.Add(this.labelInfotext);
			this.groupBoxProperties.Controls.Add(this.buttonRemoveResource);
			this.groupBoxProperties.Controls.Add(this.buttonNewResource);
			this.groupBoxProperties.Location = new System.Drawing.Point(216, 48);
			this.groupBoxProperties.Name = "groupBoxProperties";
			this.groupBoxProperties.Size = new System.Drawing.Size(375, 344);
			this.groupBoxProperties.TabIndex = 12;
			this.groupBoxProperties.TabStop = false;
			this.groupBoxProperties.Text = "Operator properties";
			this.groupBoxProperties.Resize += new System.EventHandler(this.groupBoxProperties_Resize);
			// 
			// comboBoxOperatorCost
			// 
			this.comboBoxOperatorCost.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxOperatorCost.Location = new System.Drawing.Point(120, 252);
			this.comboBoxOperatorCost.Name = "comboBoxOperatorCost";
			this.comboBoxOperatorCost.Size = new System.Drawing.Size(170, 21);
			this.comboBoxOperatorCost.TabIndex = 23;
			this.comboBoxOperatorCost.SelectedIndexChanged += new System.EventHandler(this.comboBoxOperatorCost_SelectedIndexChanged);
			// 
			// labelOperatorCost
			// 
			this.labelOperatorCost.Location = new System.Drawing.Point(16, 255);
			this.labelOperatorCost.Name = "labelOperatorCost";
			this.labelOperatorCost.Size = new System.Drawing.Size(112, 17);
			this.labelOperatorCost.TabIndex = 24;
			this.labelOperatorCost.Text = "Operator cost:";
			// 
			// radioButtonResourceSchedule
			// 
			this.radioButtonResourceSchedule.AutoSize = true;
			this.radioButtonResourceSchedule.Location = new System.Drawing.Point(16, 195);
			this.radioButtonResourceSchedule.Name = "radioButtonResourceSchedule";
			this.radioButtonResourceSchedule.Size = new System.Drawing.Size(144, 17);
			this.radioButtonResourceSchedule.TabIndex = 20;
			this.radioButtonResourceSchedule.TabStop = true;
			this.radioButtonResourceSchedule.Text = "Use operator\'s schedules";
			this.radioButtonResourceSchedule.UseVisualStyleBackColor = true;
			this.radioButtonResourceSchedule.CheckedChanged += new System.EventHandler(this.radioButtonResourceSchedule_CheckedChanged);
			// 
			// radioButtonPoolSchedule
			// 
			this.radioButtonPoolSchedule.AutoSize = true;
			this.radioButtonPoolSchedule.Location = new System.Drawing.Point(16, 45);
			this.radioButtonPoolSchedule.Name = "radioButtonPoolSchedule";
			this.radioButtonPoolSchedule.Size = new System.Drawing.Size(120, 17);
			this.radioButtonPoolSchedule.TabIndex = 20;
			this.radioButtonPoolSchedule.TabStop = true;
			this.radioButtonPoolSchedule.Text = "Use pool\'s schedule";
			this.radioButtonPoolSchedule.UseVisualStyleBackColor = true;
			this.radioButtonPoolSchedule.CheckedChanged += new System.EventHandler(this.radioButtonPoolSchedule_CheckedChanged);
			// 
			// radioButtonAlwaysRun
			// 
			this.radioButtonAlwaysRun.AutoSize = true;
			this.radioButtonAlwaysRun.Location = new System.Drawing.Point(16, 22);
			this.radioButtonAlwaysRun.Name = "radioButtonAlwaysRun";
			this.radioButtonAlwaysRun.Size = new System.Drawing.Size(76, 17);
			this.radioButtonAlwaysRun.TabIndex = 20;
			this.radioButtonAlwaysRun.TabStop = true;
			this.radioButtonAlwaysRun.Text = "Always run";
			this.radioButtonAlwaysRun.UseVisualStyleBackColor = true;
			this.radioButtonAlwaysRun.CheckedChanged += new System.EventHandler(this.radioButtonAlwaysRun_CheckedChanged);
			// 
			// comboBoxExtraResourcePool
			// 
			this.comboBoxExtraResourcePool.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxExtraResourcePool.Location = new System.Drawing.Point(120, 225);
			this.comboBoxExtraResourcePool.Name = "comboBoxExtraResourcePool";
			this.comboBoxExtraResourcePool.Size = new System.Drawing.Size(170, 21);
			this.comboBoxExtraResourcePool.TabIndex = 18;
			this.comboBoxExtraResourcePool.SelectedIndexChanged += new System.EventHandler(this.comboBoxExtraResourcePool_SelectedIndexChanged);
			// 
			// labelExtraResourcePool
			// 
			this.labelExtraResourcePool.Location = new System.Drawing.Point(16, 227);
			this.labelExtraResourcePool.Name = "labelExtraResourcePool";
			this.labelExtraResourcePool.Size = new System.Drawing.Size(112, 17);
			this.labelExtraResourcePool.TabIndex = 19;
			this.labelExtraResourcePool.Text = "Extra operator pool:";
			// 
			// panelShiftScheduleInfo
			// 
			this.panelShiftScheduleInfo.BorderColor = System.Drawing.Color.Gray;
			this.panelShiftScheduleInfo.CaptionColorOne = System.Drawing.Color.White;
			this.panelShiftScheduleInfo.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelShiftScheduleInfo.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelShiftScheduleInfo.CaptionTextColor = System.Drawing.Color.Black;
			this.panelShiftScheduleInfo.Controls.Add(this.labelEasyCost);
			this.panelShiftScheduleInfo.Controls.Add(this.textBoxEasyCost);
			this.panelShiftScheduleInfo.Controls.Add(this.labelUtilization);
			this.panelShiftScheduleInfo.Controls.Add(this.textBoxShiftUtilization);
			this.panelShiftScheduleInfo.Controls.Add(this.labelShift);
			this.panelShiftScheduleInfo.Controls.Add(this.comboBoxShifts);
			this.panelShiftScheduleInfo.Controls.Add(this.labelShiftsPerWeek);
			this.panelShiftScheduleInfo.Controls.Add(this.textBoxShiftsPerWeek);
			this.panelShiftScheduleInfo.Controls.Add(this.labelHoursPerShift);
			this.panelShiftScheduleInfo.Controls.Add(this.labelShiftScheduleInfoCaption);
			this.panelShiftScheduleInfo.Controls.Add(this.textBoxHoursPerShift);
			this.panelShiftScheduleInfo.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelShiftScheduleInfo.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelShiftScheduleInfo.Enabled = false;
			this.panelShiftScheduleInfo.Location = new System.Drawing.Point(16, 68);
			this.panelShiftScheduleInfo.Name = "panelShiftScheduleInfo";
			this.panelShiftScheduleInfo.ShowCaption = false;
			this.panelShiftScheduleInfo.Size = new System.Drawing.Size(216, 121);
			this.panelShiftScheduleInfo.TabIndex = 17;
			this.panelShiftScheduleInfo.Visible = false;
			// 
			// labelEasyCost
			// 
			this.labelEasyCost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelEasyCost.Location = new System.Drawing.Point(16, 98);
			this.labelEasyCost.Name = "labelEasyCost";
			this.labelEasyCost.Size = new System.Drawing.Size(96, 16);
			this.labelEasyCost.TabIndex = 11;
			this.labelEasyCost.Text = "Cost (SEK/h):";
			// 
			// textBoxEasyCost
			// 
			this.textBoxEasyCost.CustomFormat = "#0";
			this.textBoxEasyCost.DataType = typeof(int);
			this.textBoxEasyCost.ErrorInfo.CanLoseFocus = true;
			this.textBoxEasyCost.ErrorInfo.ShowErrorMessage = false;
			this.textBoxEasyCost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxEasyCost.FormatType = C1.Win.C1Input.FormatTypeEnum.StandardNumber;
			this.textBoxEasyCost.Location = new System.Drawing.Point(118, 94);
			this.textBoxEasyCost.Name = "textBoxEasyCost";
			this.textBoxEasyCost.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxEasyCost.Size = new System.Drawing.Size(90, 20);
			this.textBoxEasyCost.TabIndex = 10;
			this.textBoxEasyCost.Tag = null;
			this.textBoxEasyCost.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxEasyCost.Value = 0;
			this.textBoxEasyCost.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxEasyCost.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelUtilization
			// 
			this.labelUtilization.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelUtilization.Location = new System.Drawing.Point(16, 76);
			this.labelUtilization.Name = "labelUtilization";
			this.labelUtilization.Size = new System.Drawing.Size(96, 16);
			this.labelUtilization.TabIndex = 7;
			this.labelUtilization.Text = "Utilization (%):";
			// 
			// textBoxShiftUtilization
			// 
			this.textBoxShiftUtilization.CustomFormat = "#0";
			this.textBoxShiftUtilization.DataType = typeof(int);
			this.textBoxShiftUtilization.ErrorInfo.CanLoseFocus = true;
			this.textBoxShiftUtilization.ErrorInfo.ShowErrorMessage = false;
			this.textBoxShiftUtilization.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxShiftUtilization.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.textBoxShiftUtilization.Location = new System.Drawing.Point(152, 72);
			this.textBoxShiftUtilization.Name = "textBoxShiftUtilization";
			this.textBoxShiftUtilization.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                      new C1.Win.C1Input.ValueInterval(1L, 100L, true, true)});
			this.textBoxShiftUtilization.Size = new System.Drawing.Size(56, 20);
			this.textBoxShiftUtilization.TabIndex = 3;
			this.textBoxShiftUtilization.Tag = null;
			this.textBoxShiftUtilization.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxShiftUtilization.Value = 0;
			this.textBoxShiftUtilization.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxShiftUtilization.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelShift
			// 
			this.labelShift.Location = new System.Drawing.Point(16, 44);
			this.labelShift.Name = "labelShift";
			this.labelShift.Size = new System.Drawing.Size(88, 16);
			this.labelShift.TabIndex = 5;
			this.labelShift.Text = "Shift:";
			// 
			// comboBoxShifts
			// 
			this.comboBoxShifts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxShifts.Location = new System.Drawing.Point(104, 40);
			this.comboBoxShifts.Name = "comboBoxShifts";
			this.comboBoxShifts.Size = new System.Drawing.Size(96, 21);
			this.comboBoxShifts.TabIndex = 0;
			this.comboBoxShifts.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelShiftsPerWeek
			// 
			this.labelShiftsPerWeek.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelShiftsPerWeek.Location = new System.Drawing.Point(16, 56);
			this.labelShiftsPerWeek.Name = "labelShiftsPerWeek";
			this.labelShiftsPerWeek.Size = new System.Drawing.Size(96, 16);
			this.labelShiftsPerWeek.TabIndex = 0;
			this.labelShiftsPerWeek.Text = "Shifts / Wk:";
			// 
			// textBoxShiftsPerWeek
			// 
			this.textBoxShiftsPerWeek.CustomFormat = "#0";
			this.textBoxShiftsPerWeek.DataType = typeof(int);
			this.textBoxShiftsPerWeek.ErrorInfo.CanLoseFocus = true;
			this.textBoxShiftsPerWeek.ErrorInfo.ShowErrorMessage = false;
			this.textBoxShiftsPerWeek.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxShiftsPerWeek.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.textBoxShiftsPerWeek.Location = new System.Drawing.Point(152, 52);
			this.textBoxShiftsPerWeek.Name = "textBoxShiftsPerWeek";
			this.textBoxShiftsPerWeek.Size = new System.Drawing.Size(56, 20);
			this.textBoxShiftsPerWeek.TabIndex = 2;
			this.textBoxShiftsPerWeek.Tag = null;
			this.textBoxShiftsPerWeek.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxShiftsPerWeek.Value = 0;
			this.textBoxShiftsPerWeek.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxShiftsPerWeek.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelHoursPerShift
			// 
			this.labelHoursPerShift.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelHoursPerShift.Location = new System.Drawing.Point(16, 37);
			this.labelHoursPerShift.Name = "labelHoursPerShift";
			this.labelHoursPerShift.Size = new System.Drawing.Size(96, 16);
			this.labelHoursPerShift.TabIndex = 0;
			this.labelHoursPerShift.Text = "Hours / Shift:";
			// 
			// labelShiftScheduleInfoCaption
			// 
			this.labelShiftScheduleInfoCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelShiftScheduleInfoCaption.Location = new System.Drawing.Point(16, 16);
			this.labelShiftScheduleInfoCaption.Name = "labelShiftScheduleInfoCaption";
			this.labelShiftScheduleInfoCaption.Size = new System.Drawing.Size(184, 16);
			this.labelShiftScheduleInfoCaption.TabIndex = 0;
			this.labelShiftScheduleInfoCaption.Text = "Shift schedule info";
			// 
			// textBoxHoursPerShift
			// 
			this.textBoxHoursPerShift.CustomFormat = "#0.#";
			this.textBoxHoursPerShift.DataType = typeof(double);
			this.textBoxHoursPerShift.ErrorInfo.CanLoseFocus = true;
			this.textBoxHoursPerShift.ErrorInfo.ShowErrorMessage = false;
			this.textBoxHoursPerShift.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxHoursPerShift.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.textBoxHoursPerShift.Location = new System.Drawing.Point(152, 32);
			this.textBoxHoursPerShift.Name = "textBoxHoursPerShift";
			this.textBoxHoursPerShift.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                      new C1.Win.C1Input.ValueInterval(0, 99.9, true, true)});
			this.textBoxHoursPerShift.Size = new System.Drawing.Size(56, 20);
			this.textBoxHoursPerShift.TabIndex = 1;
			this.textBoxHoursPerShift.Tag = null;
			this.textBoxHoursPerShift.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxHoursPerShift.Value = 0;
			this.textBoxHoursPerShift.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxHoursPerShift.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// netFlexGridResources
			// 
			this.netFlexGridResources.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridResources.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridResources.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridResources.AutoAdjustSize = false;
			this.netFlexGridResources.AutoClipboard = true;
			this.netFlexGridResources.ColumnInfo = resources.GetString("netFlexGridResources.ColumnInfo");
			this.netFlexGridResources.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridResources.Location = new System.Drawing.Point(16, 298);
			this.netFlexGridResources.Name = "netFlexGridResources";
			this.netFlexGridResources.Rows.Count = 2;
			this.netFlexGridResources.Rows.DefaultSize = 17;
			this.netFlexGridResources.Rows.Fixed = 2;
			this.netFlexGridResources.Size = new System.Drawing.Size(353, 38);
			this.netFlexGridResources.StyleInfo = resources.GetString("netFlexGridResources.StyleInfo");
			this.netFlexGridResources.TabIndex = 1;
			this.netFlexGridResources.Visible = false;
			this.netFlexGridResources.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridResources_BeforeEdit);
			this.netFlexGridResources.RowColChange += new System.EventHandler(this.netFlexGridResources_RowColChange);
			this.netFlexGridResources.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridResources_CellChanged);
			// 
			// labelListCaption
			// 
			this.labelListCaption.Location = new System.Drawing.Point(16, 279);
			this.labelListCaption.Name = "labelListCaption";
			this.labelListCaption.Size = new System.Drawing.Size(88, 16);
			this.labelListCaption.TabIndex = 2;
			this.labelListCaption.Text = "Operators";
			this.labelListCaption.Visible = false;
			// 
			// labelInfotext
			// 
			this.labelInfotext.Location = new System.Drawing.Point(48, 16);
			this.labelInfotext.Name = "labelInfotext";
			this.labelInfotext.Size = new System.Drawing.Size(200, 64);
			this.labelInfotext.TabIndex = 2;
			this.labelInfotext.Text = "No operator pool selected";
			this.labelInfotext.Visible = false;
			// 
			// buttonRemoveResource
			// 
			this.buttonRemoveResource.Enabled = false;
			this.buttonRemoveResource.Location = new System.Drawing.Point(264, 80);
			this.buttonRemoveResource.Name = "buttonRemoveResource";
			this.buttonRemoveResource.Size = new System.Drawing.Size(64, 23);
			this.buttonRemoveResource.TabIndex = 3;
			this.buttonRemoveResource.Text = "Remove...";
			this.buttonRemoveResource.Visible = false;
			this.buttonRemoveResource.Click += new System.EventHandler(this.buttonRemoveResource_Click);
			// 
			// buttonNewResource
			// 
			this.buttonNewResource.Location = new System.Drawing.Point(264, 48);
			this.buttonNewResource.Name = "buttonNewResource";
			this.buttonNewResource.Size = new System.Drawing.Size(64, 23);
			this.buttonNewResource.TabIndex = 2;
			this.buttonNewResource.Text = "New";
			this.buttonNewResource.Visible = false;
			this.buttonNewResource.Click += new System.EventHandler(this.buttonNewResource_Click);
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(16, 64);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(64, 23);
			this.buttonNew.TabIndex = 0;
			this.buttonNew.Text = "New";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// ResourceForm
			// 
			this.Controls.Add(this.panelResources);
			this.Name = "ResourceForm";
			this.Size = new System.Drawing.Size(626, 427);
			this.panelResources.ResumeLayout(false);
			this.groupBoxProperties.ResumeLayout(false);
			this.groupBoxProperties.PerformLayout();
			this.panelShiftScheduleInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxEasyCost)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxShiftUtilization)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxShiftsPerWeek)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxHoursPerShift)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridResources)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
