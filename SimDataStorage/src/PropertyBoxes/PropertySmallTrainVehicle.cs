/*
 * A WinForms property panel that shows and edits the settings of one train vehicle. The
 * constructor builds the controls, stores the dirty and PM callbacks, and LoadData copies the
 * vehicle's values into the controls while dirty notifications are switched off. After that, edits
 * reach the dirty callback through shared change handlers. SaveData checks the load/dump grid
 * through DataStorage and, only if no message comes back, writes every control back to the vehicle
 * with unit conversions. The resource pool, time schedule and machine wear dialogs change the
 * vehicle directly instead of waiting for SaveData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NETFlexGrid;
using C1.Win.C1Input;
using C1.Win.C1FlexGrid;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimBasics;
using PelviNor;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Summary description for PropertySmallTrainVehicle.
	/// </summary>
	public class PropertySmallTrainVehicle : PropertyBox
	{
		#region fields

		/// <summary>
		/// The vehicle being edited, set in the constructor and read by SaveData, LoadData and the
		/// dialog handlers.
		/// </summary>
		private GraphicTrainVehicle ThisVehicle;
		/// <summary>
		/// Invoked by the preventive maintenance button, because this panel has no maintenance
		/// editor of its own.
		/// </summary>
		private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
		/// <summary>
		/// Reports a change to the owner. The change handlers call it only while EnableDirtyFlag is
		/// true, but the dialog handlers call it unconditionally.
		/// </summary>
		private DirtyDelegate DirtyCallback;
		/// <summary>
		/// Working copy of the colour. The colour button changes only this copy, and SaveData
		/// copies it to the vehicle.
		/// </summary>
		private Color VehicleColor;
		private C1NumericEdit textBoxWaitTimeIfNotFilled;
		private Label labelWaitTimeIfNotFilled;
		private C1NumericEdit textBoxMinimumFillGrade;
		private Label labelMinimumFillGrade;
		private CheckBox checkBoxPrioritizeMaximumLoad;
		private CheckBox checkBoxEnableLTStatistics;
		private Panel panelAdvanced;
		private Panel panelResource;
		private Label labelResourceInfo;
		private Button buttonResourcePools;
		private Label labelResourcePool;
		private Label labelWorkQueue;
		private ComboBox comboBoxControlObject;
		private Panel panel1;
		private DateTimePicker dateTimePickerEndDate;
		private Label labelEndDate;
		private CheckBox checkBoxUseEndDate;
		private DateTimePicker dateTimePickerStartDate;
		private Label labelStartDate;
		private CheckBox checkBoxUseStartDate;
		private Button buttonColor;
		public C1NumericEdit textBoxTrammingCapacity;
		private Label labelTrammingCapacity;
		private Panel panelTop;
		private Panel panelActivityTimes1;
		private Label labelActivityTimes;
		private Button buttonEditPM;
		private Label label1;
		public NETFlexGrid.NETFlexGrid netFlexGridLoadDumpTimes;
		private Button buttonEditTimeAffection;
		private Label label2;
		private Label label3;
		private C1NumericEdit textBoxVehicleHours;
		private C1NumericEdit textBoxGeneralAvailability;
		private Label labelGeneralVehicleAvailability;
		private CheckBox checkBoxUseFillFactor;
		public C1NumericEdit textBoxWagons;
		private Label labelWagons;
		private Button buttonTimeSchedule;
		private Label label4;
		private Label labelIdleLocation;
		private ComboBox comboBoxIdleLocation;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// False only while LoadData fills the controls, and true at every other time.
		/// </summary>
		private bool EnableDirtyFlag=true;

		#endregion fields

		#region construction and finalization

		public PropertySmallTrainVehicle(GraphicTrainVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
		{
			// The controls must exist before LoadData writes values into them.
			InitializeComponent();

			DirtyCallback=dirtyCallback;
			PMCallback=pmCallback;
			Init();

			// This must be assigned before LoadData, because LoadData reads ThisVehicle rather
			// than its parameter for the resource pool label and the dates.
			ThisVehicle=veh;

			LoadData(veh);

			// Tooltips are set only once per ToolTip instance. A non-empty text for this panel
			// means it has already been set up.
			if ( toolTip != null && toolTip.GetToolTip(this)=="") 
			{
				SetToolTips(toolTip);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void Init()
		{
		}

		#endregion construction and finalization

		#region public methods

		#region overriden methods

		/// <summary>
		/// Overrides method to be able to save data.
		/// </summary>
		/// <param name="error">Return an error string if an error or warning occurs.</param>
		/// <returns>False if an error (the saving will not be performed).</returns>
		public override bool SaveData(out string error)
		{
			error="";

			// DataLoaded is set by LoadData. If it is false, nothing is checked or written and the
			// method still returns true.
			if ( DataLoaded ) 
			{
				string err1="";
				// The activity table is checked in non-strict mode here, and any message returned
				// blocks the whole save. Verify calls the same check with true instead.
				if (! DataStorage.Instance.VerifyActivityTable(netFlexGridLoadDumpTimes, false, out err1))
				{
					error=error + err1 + "\n";
				}

				// Nothing is written to the vehicle unless every check above passed, so a failed
				// save leaves the vehicle unchanged.
				if (error!="") return false;

				ThisVehicle.VehicleColor=VehicleColor;

				// The box holds the display weight unit and the vehicle stores whole kilograms.
				// The int cast drops any fractional kilogram.
				ThisVehicle.TrammingCapacityPerWagon=(int)DataStorage.Instance.Settings.Convert2KilosFromSmallWeight(Convert.ToDouble(textBoxTrammingCapacity.Value));
				// Convert.ToInt32 rounds the numeric value to the nearest integer, with halves
				// going to the even one, so 2.5 wagons becomes 2.
				ThisVehicle.Wagons=Convert.ToInt32(textBoxWagons.Value);
				ThisVehicle.UseFillFactor=checkBoxUseFillFactor.Checked;

				// This runs only after the non-strict check above has returned no message. It
				// passes the Amount time type and a factor of 1.0.
				DataStorage.Instance.SaveActivityTable(netFlexGridLoadDumpTimes, ActivityTimeTypeEnum.Amount, 1.0, null);
				
				ThisVehicle.VehicleHours=Convert.ToInt32(textBoxVehicleHours.Value);
				// The availability box limits input to 1 to 100 and displays whole numbers, so
				// this stores a whole percentage.
				ThisVehicle.GeneralAvailability=Convert.ToInt32(textBoxGeneralAvailability.Value);

				// Item 0 is the placeholder entry with no location added by LoadData. This cast
				// relies on every item being a LocationInfo, and SelectedIndex would be -1 if
				// nothing was ever selected.
				if ( comboBoxIdleLocation.SelectedIndex >= 0 )
				{
					LocationInfo li=(LocationInfo)comboBoxIdleLocation.Items[comboBoxIdleLocation.SelectedIndex];
					ThisVehicle.IdleLocationID=li.LocID;
				}

				// The box is in hours and the vehicle stores whole seconds. For example, 1.5 h
				// becomes 5400 s, and any fraction of a second is truncated by the int cast.
				ThisVehicle.WaitTimeIfNotFull=(int)(Convert.ToDouble(textBoxWaitTimeIfNotFilled.Value)*3600);

				// The box accepts 0 to 100, and the value is rounded to a whole percent here.
				ThisVehicle.MinimumFillGrade=Convert.ToInt32(textBoxMinimumFillGrade.Value);
				ThisVehicle.PrioritizeMaximumLoad=checkBoxPrioritizeMaximumLoad.Checked;

				ThisVehicle.LTSettings.Enable=checkBoxEnableLTStatistics.Checked;
				// Turning statistics on also forces the dump and hauled amounts on. Turning them
				// off leaves those flags as they were.
				if ( checkBoxEnableLTStatistics.Checked ) 
				{
					ThisVehicle.LTSettings.DumpAmount=true;
					ThisVehicle.LTSettings.HauledAmount=true;
				}

				// Item 0 is the empty ControlObjectInfo, which stands for no work queue. When the
				// stored GUID matches no listed queue, nothing is selected and SelectedIndex is
				// -1.
				if ( comboBoxControlObject.SelectedIndex >= 0 )
				{
					ControlObjectInfo coi=(ControlObjectInfo)comboBoxControlObject.Items[comboBoxControlObject.SelectedIndex];
					ThisVehicle.WorkQueueGUID=coi.GUID;
				}

				ThisVehicle.UseStartDate=checkBoxUseStartDate.Checked;
				// The start date is stored even when the use-start-date box is unchecked, so it is
				// kept for a later re-enable.
				ThisVehicle.StartDate=dateTimePickerStartDate.Value;

				ThisVehicle.UseEndDate=checkBoxUseEndDate.Checked;
				// The picker shows an inclusive last day, but the stored end date is the day after
				// it. For example, picking the 10th stores the 11th. LoadData subtracts the day
				// again, so the two conversions must stay paired.
				ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1);
				
				// This is cleared only after every field has been written, and only on the
				// successful path.
				ThisVehicle.ModifiedNotSaved=false;
			}

			return true;
		}

		public override bool Verify(out string error)
		{
			error="";
			// If nothing was loaded, error stays empty and the method returns true.
			if ( DataLoaded ) 
			{
				// Strict mode, unlike SaveData. Any text returned in error makes Verify fail.
				DataStorage.Instance.VerifyActivityTable(netFlexGridLoadDumpTimes, true, out error);
			}
			if (error!="") return false;

			return true;
		}

		#endregion overriden methods

		#endregion public methods

		#region private methods

		private void LoadData(GraphicTrainVehicle veh)
		{
			// This is set first, so SaveData treats the panel as loaded even though the controls
			// are filled below.
			DataLoaded=true;
			// Setting the controls below raises their change events. Dirty notifications are
			// suppressed until loading ends, so that merely opening the panel does not mark the
			// vehicle as modified.
			EnableDirtyFlag=false;
			
			VehicleColor=veh.VehicleColor;
			DrawButtonIcon(buttonColor, veh.VehicleColor);
			
			textBoxTrammingCapacity.Value=DataStorage.Instance.Settings.Convert2SmallWeightFromKilos(veh.TrammingCapacityPerWagon);
			textBoxWagons.Value=veh.Wagons;

			checkBoxUseFillFactor.Checked=veh.UseFillFactor;
			
			DistributionInfoList dil = veh.LoadTimes;
			int i=0;

			i=0;

			int i3;

			//columns:
			string[] cc=DataStorage.Instance.ValueCaptions;
			// Column 0 holds the row captions, so there is one value column per caption after it.
			netFlexGridLoadDumpTimes.Cols.Count=cc.Length+1;				
			for(i=0;i<cc.Length;i++)				
			{
				netFlexGridLoadDumpTimes.Cols[i+1].Caption=cc[i];
				netFlexGridLoadDumpTimes.Cols[i+1].Width=40;
			}

			DistributionInfo[] di = null;
			// The same DistributionInfoList variable is reused for the dump times further down.
			di=dil.GetAllDistributions(false);

			// Each pass overwrites the same grid row, so only the values of the last distribution
			// in the list remain visible, while the row's UserData always stays the first
			// distribution. If the list is empty, the row keeps no data.
			for(i3=0; i3<di.Length; i3++) 
			{
				netFlexGridLoadDumpTimes.Rows[1].UserData=di[0];
				netFlexGridLoadDumpTimes.Rows[1].Caption="Load time";
				for(i = 1; i < netFlexGridLoadDumpTimes.Cols.Count; i++) 
				{
					// The format keeps at most two decimals and at least one integer digit. For
					// example, 12.345 shows as 12.35, 0.5 as 0.5 and 3 as 3.
					netFlexGridLoadDumpTimes[1, i] = String.Format("{0:#0.##}", di[i3].ValueList[i-1]);
				}
			}


			dil=veh.DumpTimes;
			di=dil.GetAllDistributions(false);

			for(i3=0; i3<di.Length; i3++) 
			{
				// Same pattern as the load row above, writing into grid row 2.
				netFlexGridLoadDumpTimes.Rows[2].UserData=di[0];
				netFlexGridLoadDumpTimes.Rows[2].Caption="Dump time";
				for(i = 1; i < netFlexGridLoadDumpTimes.Cols.Count; i++) 
				{
					netFlexGridLoadDumpTimes[2, i] = String.Format("{0:#0.##}", di[i3].ValueList[i-1]);
				}
			}

			netFlexGridLoadDumpTimes.OnRowColChanged();
			// The panel is initially sized to end at the advanced section. ShowAdvancedControls
			// later adds or removes the optional panels' heights from this.
			this.Height=panelAdvanced.Location.Y+panelAdvanced.Height;

			textBoxVehicleHours.Value=veh.VehicleHours;
			textBoxGeneralAvailability.Value=veh.GeneralAvailability;

			// This can be null, which the check below handles by offering only the placeholder.
			List<LocationData> locs=DataStorage.Instance.Layout.GetIdleLocations();

			// The placeholder has no location data. SaveData stores its LocID when it is selected.
			LocationInfo li1=new LocationInfo(null, DestinationEnum.DUMP);
			comboBoxIdleLocation.Items.Add(li1);
			// The placeholder is selected only for an empty ID. An ID that is not among the idle
			// locations leaves the combo box without a selection.
			if ( veh.IdleLocationID == Guid.Empty ) comboBoxIdleLocation.SelectedIndex=0;

			if ( locs != null ) 
			{
				for ( i = 0; i < locs.Count; i++ ) 
				{
					comboBoxIdleLocation.Items.Add(new LocationInfo(locs[i], DestinationEnum.DUMP));
					// The offset of 1 accounts for the placeholder item at index 0.
					if ( veh.IdleLocationID == locs[i].ID ) comboBoxIdleLocation.SelectedIndex=i+1;
				}
			}

			// Stored seconds are turned back into hours for display. For example, 5400 becomes
			// 1.5.
			textBoxWaitTimeIfNotFilled.Value=veh.WaitTimeIfNotFull/3600.0;
			textBoxMinimumFillGrade.Value=veh.MinimumFillGrade;
			checkBoxPrioritizeMaximumLoad.Checked=veh.PrioritizeMaximumLoad;

			checkBoxEnableLTStatistics.Checked=veh.LTSettings.Enable;

			// The empty entry is added before any queue, so it always sits at index 0.
			comboBoxControlObject.Items.Add(new ControlObjectInfo(null));
			if ( veh.WorkQueueGUID == Guid.Empty )
			{
				comboBoxControlObject.SelectedIndex=0;
			}

			IControlObject co;
			int ind;
			if ( DataStorage.Instance.DefinedControllerObjects != null ) 
			{
				co=null;
				// The index counts only the work-queue objects actually added, starting after the
				// empty entry. It is therefore separate from the loop index over all controller
				// objects.
				ind=1;
				for ( i = 0; i < DataStorage.Instance.DefinedControllerObjects.Count; i++ ) 
				{
					co=(IControlObject)DataStorage.Instance.DefinedControllerObjects[i];
					if ( co is GraphicWorkQueueControlObject )
					{
						// For example, if the controller objects are two other objects followed by
						// a work queue, the queue is at loop index 2 but at combo index 1.
						comboBoxControlObject.Items.Add(new ControlObjectInfo(co));
						if ( co.GUID.Equals(veh.WorkQueueGUID) )									
						{
							comboBoxControlObject.SelectedIndex=ind;
						}
						ind++;
					}
				}
			}
			
			// This runs after ThisVehicle has been assigned in the constructor, which it depends
			// on.
			SetResourcePoolInfo();

			// Setting Checked raises CheckedChanged, which enables or disables the matching label
			// and picker even though the dirty call is suppressed.
			checkBoxUseStartDate.Checked=ThisVehicle.UseStartDate;
			// The start date is set before the end date. If it is later than the picker's current
			// end, the start handler pushes the end forward, and the next line then sets the real
			// end.
			dateTimePickerStartDate.Value=ThisVehicle.StartDate;

			checkBoxUseEndDate.Checked=ThisVehicle.UseEndDate;
			// This reverses the extra day added in SaveData, so the picker shows the last active
			// day rather than the stored exclusive end.
			dateTimePickerEndDate.Value=ThisVehicle.EndDate.AddDays(-1);

			// From here on, every control change reaches DirtyCallback.
			EnableDirtyFlag=true;
		}

		private void SetResourcePoolInfo()
		{
			// A null list and an empty list both count as no pool.
			if ( ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count>0 ) 
			{
				labelResourceInfo.Text="Resource pool used";
			}
			else
			{
				labelResourceInfo.Text="No resource pool used";
			}
		}

		protected void SetToolTips(ToolTip toolTip)
		{
			toolTip.SetToolTip(this,"Train properties");
			toolTip.SetToolTip(textBoxMinimumFillGrade, "The required fill grade that must exist at the work location until the train takes work. If 100%, it must exist the full train's capacity at the work location.");
			toolTip.SetToolTip(textBoxTrammingCapacity, "The capacity per wagon.");
			toolTip.SetToolTip(textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
			toolTip.SetToolTip(textBoxWagons, "The number of wagons for the train.");
			toolTip.SetToolTip(textBoxWaitTimeIfNotFilled, "The amount of time the vehicle shall wait at a work location if the train is not filled completely. Only valid when the vehicle has already got work at a location.");
			toolTip.SetToolTip(netFlexGridLoadDumpTimes, "The load and dump times. The load times are per wagon.");
			toolTip.SetToolTip(textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
		}

		/// <summary>
		/// A new 16 by 16 bitmap replaces the button image. FillRectangle with width and height 15
		/// covers pixels 0 to 14, so the last column and row keep the bitmap's initial transparent
		/// pixels.
		/// </summary>
		private void DrawButtonIcon(Button btn, Color col)
		{
			Bitmap bmp;
			System.Drawing.Graphics g1;
			bmp = new Bitmap(16, 16);
			g1 = System.Drawing.Graphics.FromImage(bmp);
			Brush b;
			b=new SolidBrush(col);
			g1.FillRectangle(b, 0, 0, 15, 15);
			b.Dispose();
			btn.Image=bmp;
			btn.Refresh();
		}

		/// <summary>
		/// The col argument is changed only when the dialog returns OK, and the return value
		/// reports that. On cancel, col keeps its value and the method returns false.
		/// </summary>
		private bool ChangeColor(ref Color col)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color=col;
			if ( dlg.ShowDialog() == DialogResult.OK )
			{
				col=dlg.Color;
				// ControlValueChanged is called here and again by buttonColor_Click, so a single
				// colour change notifies the dirty callback twice.
				ControlValueChanged(null, null);
				return true;
			}
			return false;
		}

		#endregion private methods

		#region properties

		/// <summary>
		/// Setting this shows or hides the advanced panel, and the resource panel when global pools
		/// exist, and resizes this control by their heights.
		/// </summary>
		public override bool ShowAdvancedControls 
		{
			get 
			{
				return base.ShowAdvancedControls;
			}
			set 
			{
				// The height is adjusted only on an actual change, because toggling to the same
				// value would shift the height twice. The resource panel is counted only when
				// global resource pools exist, matching when its visibility is toggled.
				if ( value != showAdvancedControls )
				{
					// With the designer heights, turning the sections on adds 280 pixels, or 280 +
					// 56 = 336 when DataStorage has resource pools. Turning them off subtracts the
					// same amount.
					int i=panelAdvanced.Height;				
					if ( DataStorage.Instance.ResourcePools != null ) 
					{
						i+=panelResource.Height;
						panelResource.Visible=value;
					}
					panelAdvanced.Visible=value;
					if ( value ) 
					{
						this.Height+=i;
					}
					else
					{
						this.Height-=i;
					}

					// The base setter runs last, so showAdvancedControls still holds the old value
					// during the comparison and resize above.
					base.ShowAdvancedControls=value;
				}
			}
		}

		#endregion properties

		#region event handling

		/// <summary>
		/// Shared by the numeric boxes, check boxes and combo boxes, and also called directly with
		/// null arguments by the colour code.
		/// </summary>
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			if ( EnableDirtyFlag) DirtyCallback();
		}

		/// <summary>
		/// No dirty notification is raised here. Any change made through this callback has to be
		/// reported by the callback's owner.
		/// </summary>
		private void buttonEditPM_Click(object sender, System.EventArgs e)
		{
			PMCallback();
		}

		/// <summary>
		/// This is wired to both AfterEdit and CellChanged, so one user edit can raise the dirty
		/// callback twice. The cell writes in LoadData also raise it, but they are suppressed
		/// there.
		/// </summary>
		private void GridValueChanged(object sender, RowColEventArgs e)
		{
			if ( EnableDirtyFlag) DirtyCallback();
		}
		
		private void buttonEditTimeAffection_Click(object sender, System.EventArgs e)
		{
			// The form receives the vehicle itself, and the panel is marked dirty only when the
			// form is closed with OK and reports a change.
			TimeAffectionForm frm = new TimeAffectionForm(ThisVehicle);
			DialogResult dres=frm.ShowDialog();
			if ( dres == DialogResult.OK ) 
			{
				if ( frm.Dirty ) DirtyCallback();
			}
		}

		private void buttonResourcePools_Click(object sender, System.EventArgs e)
		{
			ResourcePoolsForm frm = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
			DialogResult res=frm.ShowDialog();
			if ( res == DialogResult.OK && frm.Dirty ) 
			{
				// The configured list replaces the vehicle's pools immediately, without waiting
				// for SaveData, and the dirty callback is raised here.
				ThisVehicle.ResourcePools=frm.ConfiguredList;
				DirtyCallback();
				SetResourcePoolInfo();
			}
		}

		private void checkBoxUseStartDate_CheckedChanged(object sender, System.EventArgs e)
		{
			// This chained assignment enables or disables the label and the picker together.
			labelStartDate.Enabled=
			dateTimePickerStartDate.Enabled=checkBoxUseStartDate.Checked;

			if ( EnableDirtyFlag ) DirtyCallback();
		}

		private void checkBoxUseEndDate_CheckedChanged(object sender, System.EventArgs e)
		{
			labelEndDate.Enabled=
			dateTimePickerEndDate.Enabled=checkBoxUseEndDate.Checked;

			if ( EnableDirtyFlag ) DirtyCallback();
		}

		private void dateTimePickerStartDate_ValueChanged(object sender, System.EventArgs e)
		{
			// The two pickers are kept so that start is never after end. Changing one moves the
			// other, which raises that control's own ValueChanged.
			if ( dateTimePickerStartDate.Value > dateTimePickerEndDate.Value ) 
			{
				dateTimePickerEndDate.Value=dateTimePickerStartDate.Value;
			}
			if ( EnableDirtyFlag ) DirtyCallback();
		}

		private void dateTimePickerEndDate_ValueChanged(object sender, System.EventArgs e)
		{
			// Mirror of the start handler. Here the start date is pulled back to the end date when
			// the end moves before it.
			if ( dateTimePickerStartDate.Value > dateTimePickerEndDate.Value ) 
			{
				dateTimePickerStartDate.Value=dateTimePickerEndDate.Value;
			}
			if ( EnableDirtyFlag ) DirtyCallback();
		}

		private void buttonTimeSchedule_Click(object sender, System.EventArgs e)
		{
			if ( ThisVehicle.WorkTimeSchedule == null ) 
			{
				// A schedule is created on first edit so the form always has an object to modify.
				// The form edits the vehicle's schedule directly.
				ThisVehicle.WorkTimeSchedule = new TimeSchedule();
			}
			TimeScheduleForm frm = new TimeScheduleForm(ThisVehicle.WorkTimeSchedule);
			DialogResult res=frm.ShowDialog();
			// Any OK result marks the panel dirty, whether or not the schedule was actually
			// changed.
			if ( res == DialogResult.OK ) DirtyCallback();
		}

		private void buttonColor_Click(object sender, System.EventArgs e)
		{
			if ( ChangeColor(ref VehicleColor) ) 
			{
				// The sender is buttonColor, the only control wired to this handler, so the cast
				// holds.
				DrawButtonIcon((Button)sender, VehicleColor);
				ControlValueChanged(sender, e);
			}
		}

		#endregion event handling

		#region Windows.Forms code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallTrainVehicle));
			this.textBoxTrammingCapacity = new C1.Win.C1Input.C1NumericEdit();
			this.labelTrammingCapacity = new System.Windows.Forms.Label();
			this.panelTop = new System.Windows.Forms.Panel();
			this.buttonColor = new System.Windows.Forms.Button();
			this.textBoxWagons = new C1.Win.C1Input.C1NumericEdit();
			this.labelWagons = new System.Windows.Forms.Label();
			this.checkBoxUseFillFactor = new System.Windows.Forms.CheckBox();
			this.panelActivityTimes1 = new System.Windows.Forms.Panel();
			this.labelActivityTimes = new System.Windows.Forms.Label();
			this.netFlexGridLoadDumpTimes = new NETFlexGrid.NETFlexGrid();
			this.panelAdvanced = new System.Windows.Forms.Panel();
			this.comboBoxControlObject = new System.Windows.Forms.ComboBox();
			this.labelWorkQueue = new System.Windows.Forms.Label();
			this.checkBoxEnableLTStatistics = new System.Windows.Forms.CheckBox();
			this.checkBoxPrioritizeMaximumLoad = new System.Windows.Forms.CheckBox();
			this.textBoxMinimumFillGrade = new C1.Win.C1Input.C1NumericEdit();
			this.labelMinimumFillGrade = new System.Windows.Forms.Label();
			this.textBoxWaitTimeIfNotFilled = new C1.Win.C1Input.C1NumericEdit();
			this.labelWaitTimeIfNotFilled = new System.Windows.Forms.Label();
			this.comboBoxIdleLocation = new System.Windows.Forms.ComboBox();
			this.buttonTimeSchedule = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
			this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
			this.buttonEditTimeAffection = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxVehicleHours = new C1.Win.C1Input.C1NumericEdit();
			this.buttonEditPM = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.labelIdleLocation = new System.Windows.Forms.Label();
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
			((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacity)).BeginInit();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxWagons)).BeginInit();
			this.panelActivityTimes1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridLoadDumpTimes)).BeginInit();
			this.panelAdvanced.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMinimumFillGrade)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxWaitTimeIfNotFilled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
			this.panelResource.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxTrammingCapacity
			// 
			this.textBoxTrammingCapacity.Location = new System.Drawing.Point(152, 8);
			this.textBoxTrammingCapacity.Name = "textBoxTrammingCapacity";
			this.textBoxTrammingCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												   new C1.Win.C1Input.ValueInterval(new decimal(1), null, true, true)});
			this.textBoxTrammingCapacity.Size = new System.Drawing.Size(72, 20);
			this.textBoxTrammingCapacity.TabIndex = 0;
			this.textBoxTrammingCapacity.Tag = null;
			this.textBoxTrammingCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxTrammingCapacity.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelTrammingCapacity
			// 
			this.labelTrammingCapacity.Location = new System.Drawing.Point(0, 10);
			this.labelTrammingCapacity.Name = "labelTrammingCapacity";
			this.labelTrammingCapacity.Size = new System.Drawing.Size(168, 16);
			this.labelTrammingCapacity.TabIndex = 0;
			this.labelTrammingCapacity.Text = "Tramming capacity/wagon (kg):";
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.buttonColor);
			this.panelTop.Controls.Add(this.textBoxWagons);
			this.panelTop.Controls.Add(this.labelWagons);
			this.panelTop.Controls.Add(this.checkBoxUseFillFactor);
			this.panelTop.Controls.Add(this.textBoxTrammingCapacity);
			this.panelTop.Controls.Add(this.labelTrammingCapacity);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(232, 80);
			this.panelTop.TabIndex = 7;
			// 
			// buttonColor
			// 
			this.buttonColor.Location = new System.Drawing.Point(201, 52);
			this.buttonColor.Name = "buttonColor";
			this.buttonColor.Size = new System.Drawing.Size(24, 23);
			this.buttonColor.TabIndex = 45;
			this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// textBoxWagons
			// 
			this.textBoxWagons.Location = new System.Drawing.Point(152, 30);
			this.textBoxWagons.Name = "textBoxWagons";
			this.textBoxWagons.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											new C1.Win.C1Input.ValueInterval(new decimal(1), null, true, true)});
			this.textBoxWagons.Size = new System.Drawing.Size(72, 20);
			this.textBoxWagons.TabIndex = 1;
			this.textBoxWagons.Tag = null;
			this.textBoxWagons.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxWagons.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelWagons
			// 
			this.labelWagons.Location = new System.Drawing.Point(4, 33);
			this.labelWagons.Name = "labelWagons";
			this.labelWagons.Size = new System.Drawing.Size(168, 16);
			this.labelWagons.TabIndex = 3;
			this.labelWagons.Text = "Wagons:";
			// 
			// checkBoxUseFillFactor
			// 
			this.checkBoxUseFillFactor.Location = new System.Drawing.Point(0, 56);
			this.checkBoxUseFillFactor.Name = "checkBoxUseFillFactor";
			this.checkBoxUseFillFactor.Size = new System.Drawing.Size(176, 16);
			this.checkBoxUseFillFactor.TabIndex = 2;
			this.checkBoxUseFillFactor.Text = "Use fill factor";
			this.checkBoxUseFillFactor.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// panelActivityTimes1
			// 
			this.panelActivityTimes1.Controls.Add(this.labelActivityTimes);
			this.panelActivityTimes1.Controls.Add(this.netFlexGridLoadDumpTimes);
			this.panelActivityTimes1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelActivityTimes1.Location = new System.Drawing.Point(0, 80);
			this.panelActivityTimes1.Name = "panelActivityTimes1";
			this.panelActivityTimes1.Size = new System.Drawing.Size(232, 88);
			this.panelActivityTimes1.TabIndex = 13;
			// 
			// labelActivityTimes
			// 
			this.labelActivityTimes.Location = new System.Drawing.Point(0, 8);
			this.labelActivityTimes.Name = "labelActivityTimes";
			this.labelActivityTimes.Size = new System.Drawing.Size(208, 16);
			this.labelActivityTimes.TabIndex = 0;
			this.labelActivityTimes.Text = "Load&dump times (sec):";
			// 
			// netFlexGridLoadDumpTimes
			// 
			this.netFlexGridLoadDumpTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridLoadDumpTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridLoadDumpTimes.AutoAdjustSize = false;
			this.netFlexGridLoadDumpTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
			this.netFlexGridLoadDumpTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridLoadDumpTimes.Location = new System.Drawing.Point(0, 24);
			this.netFlexGridLoadDumpTimes.Name = "netFlexGridLoadDumpTimes";
			this.netFlexGridLoadDumpTimes.Rows.Count = 3;
			this.netFlexGridLoadDumpTimes.Rows.DefaultSize = 17;
			this.netFlexGridLoadDumpTimes.Size = new System.Drawing.Size(204, 55);
			this.netFlexGridLoadDumpTimes.StyleInfo = resources.GetString("netFlexGridLoadDumpTimes.StyleInfo");
			this.netFlexGridLoadDumpTimes.TabIndex = 0;
			this.netFlexGridLoadDumpTimes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
			this.netFlexGridLoadDumpTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
			// 
			// panelAdvanced
			// 
			this.panelAdvanced.Controls.Add(this.comboBoxControlObject);
			this.panelAdvanced.Controls.Add(this.labelWorkQueue);
			this.panelAdvanced.Controls.Add(this.checkBoxEnableLTStatistics);
			this.panelAdvanced.Controls.Add(this.checkBoxPrioritizeMaximumLoad);
			this.panelAdvanced.Controls.Add(this.textBoxMinimumFillGrade);
			this.panelAdvanced.Controls.Add(this.labelMinimumFillGrade);
			this.panelAdvanced.Controls.Add(this.textBoxWaitTimeIfNotFilled);
			this.panelAdvanced.Controls.Add(this.labelWaitTimeIfNotFilled);
			this.panelAdvanced.Controls.Add(this.comboBoxIdleLocation);
			this.panelAdvanced.Controls.Add(this.buttonTimeSchedule);
			this.panelAdvanced.Controls.Add(this.label4);
			this.panelAdvanced.Controls.Add(this.textBoxGeneralAvailability);
			this.panelAdvanced.Controls.Add(this.labelGeneralVehicleAvailability);
			this.panelAdvanced.Controls.Add(this.buttonEditTimeAffection);
			this.panelAdvanced.Controls.Add(this.label2);
			this.panelAdvanced.Controls.Add(this.label3);
			this.panelAdvanced.Controls.Add(this.textBoxVehicleHours);
			this.panelAdvanced.Controls.Add(this.buttonEditPM);
			this.panelAdvanced.Controls.Add(this.label1);
			this.panelAdvanced.Controls.Add(this.labelIdleLocation);
			this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelAdvanced.Location = new System.Drawing.Point(0, 168);
			this.panelAdvanced.Name = "panelAdvanced";
			this.panelAdvanced.Size = new System.Drawing.Size(232, 280);
			this.panelAdvanced.TabIndex = 16;
			// 
			// comboBoxControlObject
			// 
			this.comboBoxControlObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxControlObject.Location = new System.Drawing.Point(104, 252);
			this.comboBoxControlObject.Name = "comboBoxControlObject";
			this.comboBoxControlObject.Size = new System.Drawing.Size(121, 21);
			this.comboBoxControlObject.TabIndex = 10;
			this.comboBoxControlObject.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelWorkQueue
			// 
			this.labelWorkQueue.Location = new System.Drawing.Point(0, 256);
			this.labelWorkQueue.Name = "labelWorkQueue";
			this.labelWorkQueue.Size = new System.Drawing.Size(136, 16);
			this.labelWorkQueue.TabIndex = 26;
			this.labelWorkQueue.Text = "Use work queue:";
			// 
			// checkBoxEnableLTStatistics
			// 
			this.checkBoxEnableLTStatistics.Location = new System.Drawing.Point(0, 232);
			this.checkBoxEnableLTStatistics.Name = "checkBoxEnableLTStatistics";
			this.checkBoxEnableLTStatistics.Size = new System.Drawing.Size(176, 16);
			this.checkBoxEnableLTStatistics.TabIndex = 9;
			this.checkBoxEnableLTStatistics.Text = "Enable L&&T statistics";
			this.checkBoxEnableLTStatistics.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// checkBoxPrioritizeMaximumLoad
			// 
			this.checkBoxPrioritizeMaximumLoad.Location = new System.Drawing.Point(0, 208);
			this.checkBoxPrioritizeMaximumLoad.Name = "checkBoxPrioritizeMaximumLoad";
			this.checkBoxPrioritizeMaximumLoad.Size = new System.Drawing.Size(176, 16);
			this.checkBoxPrioritizeMaximumLoad.TabIndex = 8;
			this.checkBoxPrioritizeMaximumLoad.Text = "Prio maximum load";
			this.checkBoxPrioritizeMaximumLoad.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxMinimumFillGrade
			// 
			this.textBoxMinimumFillGrade.DataType = typeof(double);
			this.textBoxMinimumFillGrade.ErrorInfo.CanLoseFocus = true;
			this.textBoxMinimumFillGrade.ErrorInfo.ShowErrorMessage = false;
			this.textBoxMinimumFillGrade.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxMinimumFillGrade.Location = new System.Drawing.Point(160, 184);
			this.textBoxMinimumFillGrade.Name = "textBoxMinimumFillGrade";
			this.textBoxMinimumFillGrade.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												  new C1.Win.C1Input.ValueInterval(0, 100, true, true)});
			this.textBoxMinimumFillGrade.Size = new System.Drawing.Size(64, 20);
			this.textBoxMinimumFillGrade.TabIndex = 7;
			this.textBoxMinimumFillGrade.Tag = null;
			this.textBoxMinimumFillGrade.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMinimumFillGrade.Value = 0;
			this.textBoxMinimumFillGrade.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxMinimumFillGrade.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelMinimumFillGrade
			// 
			this.labelMinimumFillGrade.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMinimumFillGrade.Location = new System.Drawing.Point(0, 188);
			this.labelMinimumFillGrade.Name = "labelMinimumFillGrade";
			this.labelMinimumFillGrade.Size = new System.Drawing.Size(160, 16);
			this.labelMinimumFillGrade.TabIndex = 22;
			this.labelMinimumFillGrade.Text = "Minimum fill grade (%):";
			// 
			// textBoxWaitTimeIfNotFilled
			// 
			this.textBoxWaitTimeIfNotFilled.DataType = typeof(double);
			this.textBoxWaitTimeIfNotFilled.ErrorInfo.CanLoseFocus = true;
			this.textBoxWaitTimeIfNotFilled.ErrorInfo.ShowErrorMessage = false;
			this.textBoxWaitTimeIfNotFilled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxWaitTimeIfNotFilled.Location = new System.Drawing.Point(160, 160);
			this.textBoxWaitTimeIfNotFilled.Name = "textBoxWaitTimeIfNotFilled";
			this.textBoxWaitTimeIfNotFilled.Size = new System.Drawing.Size(64, 20);
			this.textBoxWaitTimeIfNotFilled.TabIndex = 6;
			this.textBoxWaitTimeIfNotFilled.Tag = null;
			this.textBoxWaitTimeIfNotFilled.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxWaitTimeIfNotFilled.Value = 0;
			this.textBoxWaitTimeIfNotFilled.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxWaitTimeIfNotFilled.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelWaitTimeIfNotFilled
			// 
			this.labelWaitTimeIfNotFilled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelWaitTimeIfNotFilled.Location = new System.Drawing.Point(0, 163);
			this.labelWaitTimeIfNotFilled.Name = "labelWaitTimeIfNotFilled";
			this.labelWaitTimeIfNotFilled.Size = new System.Drawing.Size(160, 16);
			this.labelWaitTimeIfNotFilled.TabIndex = 20;
			this.labelWaitTimeIfNotFilled.Text = "Wait time if not filled (h):";
			// 
			// comboBoxIdleLocation
			// 
			this.comboBoxIdleLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxIdleLocation.Location = new System.Drawing.Point(104, 136);
			this.comboBoxIdleLocation.Name = "comboBoxIdleLocation";
			this.comboBoxIdleLocation.Size = new System.Drawing.Size(121, 21);
			this.comboBoxIdleLocation.TabIndex = 5;
			this.comboBoxIdleLocation.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// buttonTimeSchedule
			// 
			this.buttonTimeSchedule.Location = new System.Drawing.Point(160, 112);
			this.buttonTimeSchedule.Name = "buttonTimeSchedule";
			this.buttonTimeSchedule.Size = new System.Drawing.Size(64, 23);
			this.buttonTimeSchedule.TabIndex = 4;
			this.buttonTimeSchedule.Text = "Edit...";
			this.buttonTimeSchedule.Click += new System.EventHandler(this.buttonTimeSchedule_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 115);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(136, 16);
			this.label4.TabIndex = 18;
			this.label4.Text = "Time schedule:";
			// 
			// textBoxGeneralAvailability
			// 
			this.textBoxGeneralAvailability.CustomFormat = "##0";
			this.textBoxGeneralAvailability.DataType = typeof(double);
			this.textBoxGeneralAvailability.ErrorInfo.CanLoseFocus = true;
			this.textBoxGeneralAvailability.ErrorInfo.ShowErrorMessage = false;
			this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxGeneralAvailability.Location = new System.Drawing.Point(160, 88);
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
			this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(0, 91);
			this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
			this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 16);
			this.labelGeneralVehicleAvailability.TabIndex = 16;
			this.labelGeneralVehicleAvailability.Text = "Availability for development:";
			// 
			// buttonEditTimeAffection
			// 
			this.buttonEditTimeAffection.Location = new System.Drawing.Point(160, 35);
			this.buttonEditTimeAffection.Name = "buttonEditTimeAffection";
			this.buttonEditTimeAffection.Size = new System.Drawing.Size(64, 23);
			this.buttonEditTimeAffection.TabIndex = 1;
			this.buttonEditTimeAffection.Text = "Edit...";
			this.buttonEditTimeAffection.Click += new System.EventHandler(this.buttonEditTimeAffection_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 16);
			this.label2.TabIndex = 13;
			this.label2.Text = "Impact of machine wear:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 65);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 16);
			this.label3.TabIndex = 12;
			this.label3.Text = "Vehicle hours:";
			// 
			// textBoxVehicleHours
			// 
			this.textBoxVehicleHours.Location = new System.Drawing.Point(160, 61);
			this.textBoxVehicleHours.Name = "textBoxVehicleHours";
			this.textBoxVehicleHours.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											   new C1.Win.C1Input.ValueInterval(new decimal(0), null, true, true)});
			this.textBoxVehicleHours.Size = new System.Drawing.Size(64, 20);
			this.textBoxVehicleHours.TabIndex = 2;
			this.textBoxVehicleHours.Tag = null;
			this.textBoxVehicleHours.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxVehicleHours.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// buttonEditPM
			// 
			this.buttonEditPM.Location = new System.Drawing.Point(160, 8);
			this.buttonEditPM.Name = "buttonEditPM";
			this.buttonEditPM.Size = new System.Drawing.Size(64, 23);
			this.buttonEditPM.TabIndex = 0;
			this.buttonEditPM.Text = "Edit...";
			this.buttonEditPM.Click += new System.EventHandler(this.buttonEditPM_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Preventive maintenance:";
			// 
			// labelIdleLocation
			// 
			this.labelIdleLocation.Location = new System.Drawing.Point(0, 141);
			this.labelIdleLocation.Name = "labelIdleLocation";
			this.labelIdleLocation.Size = new System.Drawing.Size(136, 16);
			this.labelIdleLocation.TabIndex = 18;
			this.labelIdleLocation.Text = "Idle location:";
			// 
			// panelResource
			// 
			this.panelResource.Controls.Add(this.labelResourceInfo);
			this.panelResource.Controls.Add(this.buttonResourcePools);
			this.panelResource.Controls.Add(this.labelResourcePool);
			this.panelResource.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelResource.Location = new System.Drawing.Point(0, 448);
			this.panelResource.Name = "panelResource";
			this.panelResource.Size = new System.Drawing.Size(232, 56);
			this.panelResource.TabIndex = 17;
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
			this.panel1.Location = new System.Drawing.Point(0, 504);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(232, 94);
			this.panel1.TabIndex = 18;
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
			// PropertySmallTrainVehicle
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelResource);
			this.Controls.Add(this.panelAdvanced);
			this.Controls.Add(this.panelActivityTimes1);
			this.Controls.Add(this.panelTop);
			this.Name = "PropertySmallTrainVehicle";
			this.Size = new System.Drawing.Size(232, 598);
			((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacity)).EndInit();
			this.panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxWagons)).EndInit();
			this.panelActivityTimes1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridLoadDumpTimes)).EndInit();
			this.panelAdvanced.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxMinimumFillGrade)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxWaitTimeIfNotFilled)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
			this.panelResource.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion Windows.Forms code
	}
}
