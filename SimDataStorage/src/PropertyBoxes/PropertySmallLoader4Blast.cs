/*
 * Shows and edits the settings of one loader vehicle in a WinForms panel, copying values from a
 * GraphicLoader4Blast into its controls and writing them back in SaveData. The constructor builds
 * the controls, stores the dirty and PM callbacks, hides panels the license or data store does not
 * support, and then loads the vehicle. EnableDirtyFlag is cleared during loading, so controls
 * filled by code do not report an edit through the dirty callback. Times are entered in minutes
 * and stored as the entered value times 60. Buttons open dialogs for maintenance, wear, resource
 * pools, time performance, availability and work rules, and each dialog calls the dirty callback
 * when its edit is accepted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using C1.Win.C1Input;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;
using MineSimulator.Dialog_boxes;
using NETFlexGrid;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// A special set of properties, specific for the small loader4 blast (no spheres).
	/// </summary>
	public class PropertySmallLoader4Blast : PropertyBox
	{
		/// <summary>
		/// The loader this property box belongs to
		/// </summary>
		private GraphicLoader4Blast ThisVehicle;

		/// <summary>
		/// Delegate for the PM button handler
		/// </summary>
		private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;

		/// <summary>
		/// Delegate for som which handles the dirty flag
		/// </summary>
		private DirtyDelegate DirtyCallback;

		/// <summary>
		/// Preparation, demobilization time
		/// </summary>
		public C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;

		/// <summary>
		/// Just a label
		/// </summary>
		private System.Windows.Forms.Label labelPrepareTime;

		/// <summary>
		/// Preparation
		/// </summary>
		private System.Windows.Forms.Panel panelPreparation;

		/// <summary>
		/// Activity times
		/// </summary>
		private System.Windows.Forms.Panel panelActivityTimes;

		/// <summary>
		/// Just a label
		/// </summary>
		private System.Windows.Forms.Label labelActivityTimes;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonEditPM;
		private System.Windows.Forms.Button buttonEditTimeAffection;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
		private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
		private System.Windows.Forms.Label labelGeneralVehicleAvailability;
		/// <summary>
		/// When checked, SaveData stores Capacity as -1, and the capacity and fill-time inputs with
		/// their labels are disabled.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxUnlimitedCapacity;
		private System.Windows.Forms.Label labelCapacity;

		/// <summary>
		/// Number of charges; SaveData reads it only while the unlimited box is unchecked, and it
		/// shows 1 whenever the vehicle's capacity is -1.
		/// </summary>
		public C1.Win.C1Input.C1NumericEdit textBoxCapacity;
		private System.Windows.Forms.Label labelTimeToFill;

		/// <summary>
		/// Fill-up time in minutes; SaveData stores it times 60 in TimeToFill, and LoadData divides
		/// the stored value by 60.
		/// </summary>
		public C1.Win.C1Input.C1NumericEdit textBoxTimeToFill;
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
		/// <summary>
		/// Container for time performance
		/// </summary>
		private System.Windows.Forms.Panel panelTimePerformance;
		private System.Windows.Forms.Label labelPerformanceInfo;
		private System.Windows.Forms.Button buttonEditTimePerformance;
		private System.Windows.Forms.Label labelTimePerformanceCaption;
		private System.Windows.Forms.Button buttonGeneralAvailability;
		/// <summary>
		/// Change the color of the vehicle here
		/// </summary>
		private Button buttonColor;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Holds the production activity grid; Init hides it and takes its height off the panel
		/// when the license lacks the Production flag.
		/// </summary>
		private Panel panelProductionDrillTimes;
		/// <summary>
		/// Production activity times, built and saved with a factor of 1.0, unlike the general
		/// grid's factor of 60.
		/// </summary>
		public NETFlexGrid.NETFlexGrid netFlexGridDrillActivityTimes;
		private Label labelProductionActivityTimes;

		private Panel panelWorkRules;

		private Label labelWorkRulesInfo;
		private Button buttonEditWorkRules;
		private Label labelWorkRules;

		/// <summary>
		/// A local color (changed with the button)
		/// </summary>
		private Color VehicleColor;
		/// <summary>
		/// General activity times, built and saved with a factor of 60 as the Advanced activity
		/// type.
		/// </summary>
		public NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;

		/// <summary>
		/// Flag which decides if the dirty routine should be called when editing the fields. This is turned off during loading.
		/// </summary>
		private bool EnableDirtyFlag = true;

		/// <summary>
		/// Creates the property for this vehicle type. These will be recreated for each new vehicle selected, so there is very
		/// few local variables that need to be saved, most information is taken from the Vehicle object.
		/// This is a small panel containing the small properties.
		/// </summary>
		/// <param name="veh">The vehicle which own this propert box</param>
		/// <param name="dirtyCallback">The delegate in the parent's object to call if a local dirty flag is set</param>
		/// <param name="toolTip">If this should be shown, null if the tooltip class shouldn't be updated</param>
		/// <param name="pmCallback">The callback for the pm button</param>
		public PropertySmallLoader4Blast(GraphicLoader4Blast veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback, LicenseEnum license)
		{
			// Must run first, because Init and LoadData read and resize the controls it creates.
			InitializeComponent();

			DirtyCallback = dirtyCallback;
			PMCallback = pmCallback;

			// Init runs before LoadData, so the heights of hidden panels are subtracted before
			// LoadData adds the growth of the grids.
			Init(license);

			// ThisVehicle must be set before LoadData, because the helpers LoadData calls and the
			// unlimited-capacity handler read ThisVehicle, not the argument.
			ThisVehicle = veh;
			LoadData(veh);
			// GetToolTip returns an empty string when no tip is set for this control yet, so the
			// tips are set only once per ToolTip object.
			if (toolTip != null && toolTip.GetToolTip(this) == "")
				SetToolTips(toolTip);
		}
		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Hides the resource, production activity time and work rule panels when they are not available
		/// </summary>
		private void Init(LicenseEnum license)
		{
			// Without resource pools the panel is hidden and the control shrinks by its height,
			// for example 602 - 56 = 546 pixels.
			if (DataStorage.Instance.ResourcePools == null)
			{
				panelResource.Visible = false;
				this.Height -= panelResource.Height;
			}

			// The Production bit must be set in the license flags; otherwise the production grid
			// is hidden.
			if ((license & LicenseEnum.Production) != LicenseEnum.Production)
			{
				panelProductionDrillTimes.Visible = false;
				this.Height -= panelProductionDrillTimes.Height;
			}

			// The work rules panel stays visible only when TESTNEWSHIFT is set.
			if (!DataStorage.Instance.TESTNEWSHIFT)
				panelWorkRules.Visible = false;
		}

		/// <summary>
		/// Returns true without changing the vehicle if no data has been loaded.
		/// </summary>
		public override bool SaveData(out string error)
		{
			error = "";
			if (DataLoaded)
			{
				// The bool result is not used; any message this check writes into error still
				// stops the save below.
				DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out error); 

				string loadErr;
				// Errors from the production grid are added after those of the general grid, each
				// ending with a newline.
				if (!DataStorage.Instance.VerifyActivityTable(netFlexGridDrillActivityTimes, true, out loadErr))
					error += loadErr + "\n";

				// No vehicle field is written unless both grids pass verification.
				if (error != "")
					return false;


				ThisVehicle.VehicleColor = VehicleColor;

				ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);
				ThisVehicle.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);

				// Only the first mobilization time is edited here; 5 minutes is stored as 300.
				ThisVehicle.MobilizationTimes[0] = Convert.ToInt32(textBoxPrepareTime.Value) * 60;

				// -1 is the value that marks unlimited capacity.
				if (checkBoxUnlimitedCapacity.Checked)
					ThisVehicle.Capacity = -1;
				else
					ThisVehicle.Capacity = Convert.ToInt32(textBoxCapacity.Value);

				// 10 minutes entered is stored as 600.
				ThisVehicle.TimeToFill = Convert.ToInt32(textBoxTimeToFill.Value) * 60;

				// The factors 60 and 1.0 match those LoadData passes to CreateActivityTimeTable
				// for the same grids.
				DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes, ActivityTimeTypeEnum.Advanced, 1.0 * 60.0, null);
				DataStorage.Instance.SaveActivityTable(netFlexGridDrillActivityTimes, ActivityTimeTypeEnum.Production, 1.0, null);

				ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
				ThisVehicle.StartDate = dateTimePickerStartDate.Value;

				ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
				// The end date is stored one day after the picked date, and LoadData subtracts
				// that day again: picking the 10th stores the 11th and shows the 10th on reload.
				ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1);

				ThisVehicle.ModifiedNotSaved = false;
			}
			return true;
		}

		/// <summary>
		/// Returns true with an empty error; grid checking is done in SaveData.
		/// </summary>
		public override bool Verify(out string error)
		{
			error = "";
			if (DataLoaded)
			{
			}
			if (error != "")
				return false;
			return true;
		}

		/// <summary>
		/// Setting DataLoaded lets SaveData write back later, and EnableDirtyFlag stays off until
		/// the end so filling the controls does not mark the vehicle dirty.
		/// </summary>
		private void LoadData(GraphicLoader4Blast veh)
		{
			DataLoaded = true;
			EnableDirtyFlag = false;

			VehicleColor = veh.VehicleColor;
			DrawButtonIcon(buttonColor, veh.VehicleColor);

			textBoxPrepareTime.Value = veh.MobilizationTimes[0] / 60;
			// The checkbox is set before the capacity value because its handler resets the box to
			// 1; with the real value set afterwards, a capacity of 7 stays 7.
			checkBoxUnlimitedCapacity.Checked = veh.Capacity == -1;
			if (veh.Capacity == -1)
				textBoxCapacity.Value = 1;
			else
				textBoxCapacity.Value = veh.Capacity;

			textBoxTimeToFill.Value = veh.TimeToFill / 60;
			
			// The grid is resized to fit its rows: with 17-pixel rows, 4 rows and an old height of
			// 24, it grows by 68 - 24 = 44 pixels, and its panel and this control grow by the same
			// amount.
			int oldHeight = netFlexGridActivityTimes.Height;
			DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes, veh.ActivityTimes, ActivityTimeTypeEnum.Advanced, true, 1.0 * 60.0, false, null);
			int newHeight = (netFlexGridActivityTimes.Rows[0].HeightDisplay * netFlexGridActivityTimes.Rows.Count) - oldHeight;
			netFlexGridActivityTimes.SetMaximumSize(new Size(netFlexGridActivityTimes.Width + 4, netFlexGridActivityTimes.Height + newHeight + 4));
			panelActivityTimes.Height = panelActivityTimes.Height + newHeight;
			this.Height = this.Height + newHeight;
			netFlexGridActivityTimes.OnRowColChanged();

			oldHeight = netFlexGridDrillActivityTimes.Height;
			// A vehicle with no production times gets an empty list and the work time distribution
			// type from the settings, so loading can change the vehicle.
			if (veh.ActivityTimesForProduction == null)
			{
				veh.ActivityTimesForProduction = new DistributionInfoList(false);
				veh.ActivityTimeType = (DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
			}
			DataStorage.Instance.CreateActivityTimeTable(netFlexGridDrillActivityTimes, veh.ActivityTimesForProduction, ActivityTimeTypeEnum.Production, true, 1.0, false, null);

			// Same resizing as for the general grid, measured from the production grid's own
			// height before it was filled.
			newHeight = (netFlexGridDrillActivityTimes.Rows[0].HeightDisplay * netFlexGridDrillActivityTimes.Rows.Count) - oldHeight;
			netFlexGridDrillActivityTimes.SetMaximumSize(new Size(netFlexGridDrillActivityTimes.Width + 4, netFlexGridDrillActivityTimes.Height + newHeight + 4));
			panelProductionDrillTimes.Height = panelProductionDrillTimes.Height + newHeight;
			this.Height = this.Height + newHeight;

			netFlexGridDrillActivityTimes.OnRowColChanged();
			textBoxVehicleHours.Value = veh.VehicleHours;
			textBoxGeneralAvailability.Value = veh.GeneralAvailability;
			SetResourcePoolInfo();
			SetTimePerformance();
			SetGeneralAvailability();
			// Start is set before end; the date handlers then move the other picker if the start
			// would come after the end.
			checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
			dateTimePickerStartDate.Value = ThisVehicle.StartDate;
			checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
			// Shown one day earlier than stored, undoing the day SaveData adds.
			dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1);
			CheckWorkRules();

			// From here on, edits made by the user report through the dirty callback.
			EnableDirtyFlag = true;
		}

		/// <summary>
		/// Shows "No resource pool used" both when the list is null and when it is empty.
		/// </summary>
		private void SetResourcePoolInfo()
		{
			if (ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)
				labelResourceInfo.Text = "Resource pool used";
			else
				labelResourceInfo.Text = "No resource pool used";
		}

		/// <summary>
		/// Setting up tool tips for the property fields
		/// </summary>
		/// <param name="toolTip">the object to set</param>
		protected void SetToolTips(ToolTip toolTip)
		{
			toolTip.SetToolTip(this, "Charger properties");
			toolTip.SetToolTip(netFlexGridActivityTimes, "The work time to charge one face (for all available faces)");
			toolTip.SetToolTip(textBoxCapacity, "The capacity for the vehicle (how many charges it can hold until it needs to be refilled).");
			toolTip.SetToolTip(textBoxTimeToFill, "The time it takes to fill up available charges for the vehicle. When filled up, it can change the set number of charges until it needs to fill up again.");
			toolTip.SetToolTip(checkBoxUnlimitedCapacity, "Check this if the vehicle shall have unlimited number of charges (it never has to refill)");
			toolTip.SetToolTip(textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
			toolTip.SetToolTip(textBoxPrepareTime, "Preparation time (and demobilization)");
			toolTip.SetToolTip(textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
		}

		/// <summary>
		///  Draws an icon of the given button
		/// </summary>
		/// <param name="btn">The button to draw on</param>
		/// <param name="col">The color to use</param>
		private void DrawButtonIcon(Button btn, Color col)
		{
			// Fills a 15 by 15 square from the corner of a 16 by 16 bitmap and puts it on the
			// button as a colour swatch.
			Bitmap bmp = new Bitmap(16, 16);
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
			using (Brush b = new SolidBrush(col))
			{
				g.FillRectangle(b, 0, 0, 15, 15);
			}
			btn.Image = bmp;
			btn.Refresh();
		}

		/// <summary>
		///  Changes the color, or set of color, that should be able to change
		/// </summary>
		/// <param name="col">The colour to change to, returned as a new colour</param>
		/// <returns>True means that a new colour was selected</returns>
		private bool ChangeColor(ref Color col)
		{
			// On OK the new colour is returned through col and the dirty routine is called; on
			// cancel col keeps its old value.
			ColorDialog dlg = new ColorDialog();
			dlg.Color = col;
			DialogResult result = dlg.ShowDialog();
			if (result == DialogResult.OK)
			{
				col = dlg.Color;
				ControlValueChanged(null, null);
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Showing or hiding advanced controls also toggles the resource panel when pools exist, so
		/// the height changes by both panels, for example 112 + 56 = 168 pixels.
		/// </summary>
		public override bool ShowAdvancedControls
		{
			get
			{
				return base.ShowAdvancedControls;
			}

			set
			{
				// Nothing happens when the value equals the current state, so the height is never
				// added or removed twice.
				if (value != showAdvancedControls)
				{
					int oldHeight = panelAdvanced.Height;
					if (DataStorage.Instance.ResourcePools != null)
					{
						oldHeight += panelResource.Height;
						panelResource.Visible = value;
					}
					panelAdvanced.Visible = value;
					if (value)
						Height += oldHeight;
					else
						Height -= oldHeight;
					base.ShowAdvancedControls = value;
				}
			}
		}

		/// <summary>
		/// if something changes within the panel, this code is called in order to signal to the outside owner that something has changed and needs to be saved
		/// </summary>
		/// <param name="sender">unused</param>
		/// <param name="e">unused</param>
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			// Shared ValueChanged handler of the numeric inputs; it does nothing while
			// EnableDirtyFlag is off during loading.
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		/// <summary>
		/// Both grids send CellChanged here.
		/// </summary>
		private void netFlexGridActivityTimes_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		private void checkBoxUseStartDate_CheckedChanged(object sender, System.EventArgs e)
		{
			// The start label and picker are enabled only while the checkbox is checked.
			labelStartDate.Enabled = dateTimePickerStartDate.Enabled = checkBoxUseStartDate.Checked;
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		private void checkBoxUseEndDate_CheckedChanged(object sender, System.EventArgs e)
		{
			labelEndDate.Enabled = dateTimePickerEndDate.Enabled = checkBoxUseEndDate.Checked;
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		private void dateTimePickerStartDate_ValueChanged(object sender, System.EventArgs e)
		{
			// Keeps start on or before end by moving the end date forward.
			if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
				dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		private void dateTimePickerEndDate_ValueChanged(object sender, System.EventArgs e)
		{
			// Keeps start on or before end by moving the start date back.
			if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
				dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		/// <summary>
		/// Calls the callback routine in the vehicle, which will open an window with the preventive maintenance
		/// properties.
		/// </summary>
		/// <param name="sender">Not used</param>
		/// <param name="e">Not used</param>
		private void buttonEditPM_Click(object sender, System.EventArgs e)
		{
			// The vehicle's PM dialog is opened through the delegate passed to the constructor.
			PMCallback();
		}

		private void buttonEditTimeAffection_Click(object sender, System.EventArgs e)
		{
			// The wear dialog gets the vehicle itself; the dirty callback runs only on OK with a
			// reported change.
			TimeAffectionForm form = new TimeAffectionForm(ThisVehicle);
			if (form.ShowDialog() == DialogResult.OK && form.Dirty)
				DirtyCallback();
		}

		/// <summary>
		/// Checking the box writes -1 to the vehicle at once, before SaveData; in both states the
		/// capacity box is set to 1.
		/// </summary>
		private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				bool enable = checkBoxUnlimitedCapacity.Checked;
				if (enable)
				{
					ThisVehicle.Capacity = -1;
					textBoxCapacity.Value = 1;
				}
				textBoxCapacity.Enabled = !enable;
				textBoxTimeToFill.Enabled = !enable;
				labelCapacity.Enabled = !enable;
				labelTimeToFill.Enabled = !enable;
				if (!enable)
					textBoxCapacity.Value = 1;
			}
			catch (Exception exc)
			{
				// Any exception in this handler is written to the console and not passed on.
				Console.WriteLine(exc.Message);
			}
		}

		/// <summary>
		/// Open the form for resource pools and handle changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonResourcePools_Click(object sender, EventArgs e)
		{
			// Pools are stored only when the dialog returns OK and reports a change. The dirty
			// callback is made here.
			ResourcePoolsForm form = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
			if (form.ShowDialog() == DialogResult.OK && form.Dirty)
			{
				ThisVehicle.ResourcePools = form.ConfiguredList;
				DirtyCallback();
				// Refreshes the label so it shows whether the new list has pools.
				SetResourcePoolInfo();
			}
		}

		/// <summary>
		/// Button pressed, changing the colour of the vehicle
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonColor_Click(object sender, EventArgs e)
		{
			// Only the local colour changes here; the vehicle gets it in SaveData, and the dirty
			// routine is called both inside ChangeColor and on the next line.
			if (ChangeColor(ref VehicleColor))
			{
				DrawButtonIcon((Button)sender, VehicleColor);
				ControlValueChanged(sender, e);
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallLoader4Blast));
            this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelPrepareTime = new System.Windows.Forms.Label();
            this.panelPreparation = new System.Windows.Forms.Panel();
            this.buttonColor = new System.Windows.Forms.Button();
            this.textBoxCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
            this.labelCapacity = new System.Windows.Forms.Label();
            this.labelTimeToFill = new System.Windows.Forms.Label();
            this.textBoxTimeToFill = new C1.Win.C1Input.C1NumericEdit();
            this.panelActivityTimes = new System.Windows.Forms.Panel();
            this.labelActivityTimes = new System.Windows.Forms.Label();
            this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.buttonGeneralAvailability = new System.Windows.Forms.Button();
            this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
            this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
            this.buttonEditTimeAffection = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxVehicleHours = new C1.Win.C1Input.C1NumericEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonEditPM = new System.Windows.Forms.Button();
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
            this.panelProductionDrillTimes = new System.Windows.Forms.Panel();
            this.netFlexGridDrillActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.labelProductionActivityTimes = new System.Windows.Forms.Label();
            this.panelWorkRules = new System.Windows.Forms.Panel();
            this.labelWorkRulesInfo = new System.Windows.Forms.Label();
            this.buttonEditWorkRules = new System.Windows.Forms.Button();
            this.labelWorkRules = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            this.panelPreparation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeToFill)).BeginInit();
            this.panelActivityTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            this.panelAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
            this.panelResource.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelTimePerformance.SuspendLayout();
            this.panelProductionDrillTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridDrillActivityTimes)).BeginInit();
            this.panelWorkRules.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.Location = new System.Drawing.Point(133, 3);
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
            this.textBoxPrepareTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxPrepareTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelPrepareTime
            // 
            this.labelPrepareTime.Location = new System.Drawing.Point(0, 8);
            this.labelPrepareTime.Name = "labelPrepareTime";
            this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
            this.labelPrepareTime.TabIndex = 3;
            this.labelPrepareTime.Text = "Preparation time(min):";
            // 
            // panelPreparation
            // 
            this.panelPreparation.Controls.Add(this.buttonColor);
            this.panelPreparation.Controls.Add(this.textBoxCapacity);
            this.panelPreparation.Controls.Add(this.checkBoxUnlimitedCapacity);
            this.panelPreparation.Controls.Add(this.textBoxPrepareTime);
            this.panelPreparation.Controls.Add(this.labelPrepareTime);
            this.panelPreparation.Controls.Add(this.labelCapacity);
            this.panelPreparation.Controls.Add(this.labelTimeToFill);
            this.panelPreparation.Controls.Add(this.textBoxTimeToFill);
            this.panelPreparation.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreparation.Location = new System.Drawing.Point(0, 0);
            this.panelPreparation.Name = "panelPreparation";
            this.panelPreparation.Size = new System.Drawing.Size(232, 104);
            this.panelPreparation.TabIndex = 8;
            // 
            // buttonColor
            // 
            this.buttonColor.Location = new System.Drawing.Point(204, 1);
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new System.Drawing.Size(24, 23);
            this.buttonColor.TabIndex = 45;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // textBoxCapacity
            // 
            this.textBoxCapacity.DataType = typeof(int);
            this.textBoxCapacity.Enabled = false;
            this.textBoxCapacity.Location = new System.Drawing.Point(152, 51);
            this.textBoxCapacity.Name = "textBoxCapacity";
            this.textBoxCapacity.Size = new System.Drawing.Size(64, 20);
            this.textBoxCapacity.TabIndex = 2;
            this.textBoxCapacity.Tag = null;
            this.textBoxCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxCapacity.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUnlimitedCapacity
            // 
            this.checkBoxUnlimitedCapacity.Checked = true;
            this.checkBoxUnlimitedCapacity.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUnlimitedCapacity.Location = new System.Drawing.Point(8, 32);
            this.checkBoxUnlimitedCapacity.Name = "checkBoxUnlimitedCapacity";
            this.checkBoxUnlimitedCapacity.Size = new System.Drawing.Size(144, 16);
            this.checkBoxUnlimitedCapacity.TabIndex = 1;
            this.checkBoxUnlimitedCapacity.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacity_CheckedChanged);
            // 
            // labelCapacity
            // 
            this.labelCapacity.Enabled = false;
            this.labelCapacity.Location = new System.Drawing.Point(32, 56);
            this.labelCapacity.Name = "labelCapacity";
            this.labelCapacity.Size = new System.Drawing.Size(120, 16);
            this.labelCapacity.TabIndex = 3;
            this.labelCapacity.Text = "Capacity (charges):";
            // 
            // labelTimeToFill
            // 
            this.labelTimeToFill.Enabled = false;
            this.labelTimeToFill.Location = new System.Drawing.Point(32, 80);
            this.labelTimeToFill.Name = "labelTimeToFill";
            this.labelTimeToFill.Size = new System.Drawing.Size(120, 16);
            this.labelTimeToFill.TabIndex = 3;
            this.labelTimeToFill.Text = "Fillup time(min):";
            // 
            // textBoxTimeToFill
            // 
            this.textBoxTimeToFill.DataType = typeof(int);
            this.textBoxTimeToFill.Enabled = false;
            this.textBoxTimeToFill.Location = new System.Drawing.Point(152, 76);
            this.textBoxTimeToFill.Name = "textBoxTimeToFill";
            this.textBoxTimeToFill.Size = new System.Drawing.Size(64, 20);
            this.textBoxTimeToFill.TabIndex = 3;
            this.textBoxTimeToFill.Tag = null;
            this.textBoxTimeToFill.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxTimeToFill.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelActivityTimes
            // 
            this.panelActivityTimes.Controls.Add(this.labelActivityTimes);
            this.panelActivityTimes.Controls.Add(this.netFlexGridActivityTimes);
            this.panelActivityTimes.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActivityTimes.Location = new System.Drawing.Point(0, 104);
            this.panelActivityTimes.Name = "panelActivityTimes";
            this.panelActivityTimes.Size = new System.Drawing.Size(232, 56);
            this.panelActivityTimes.TabIndex = 10;
            // 
            // labelActivityTimes
            // 
            this.labelActivityTimes.Location = new System.Drawing.Point(0, 8);
            this.labelActivityTimes.Name = "labelActivityTimes";
            this.labelActivityTimes.Size = new System.Drawing.Size(128, 16);
            this.labelActivityTimes.TabIndex = 7;
            this.labelActivityTimes.Text = "Activity times (min):";
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityTimes.AutoAdjustSize = false;
            this.netFlexGridActivityTimes.AutoClipboard = true;
            this.netFlexGridActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.netFlexGridActivityTimes.ListenCopyEvents = true;
            this.netFlexGridActivityTimes.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridActivityTimes.Name = "netFlexGridActivityTimes";
            this.netFlexGridActivityTimes.Rows.Count = 2;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridActivityTimes.Size = new System.Drawing.Size(224, 24);
            this.netFlexGridActivityTimes.StyleInfo = resources.GetString("netFlexGridActivityTimes.StyleInfo");
            this.netFlexGridActivityTimes.TabIndex = 0;
            this.netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityTimes_AfterEdit);
            // 
            // panelAdvanced
            // 
            this.panelAdvanced.Controls.Add(this.buttonGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.textBoxGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.labelGeneralVehicleAvailability);
            this.panelAdvanced.Controls.Add(this.buttonEditTimeAffection);
            this.panelAdvanced.Controls.Add(this.label2);
            this.panelAdvanced.Controls.Add(this.label3);
            this.panelAdvanced.Controls.Add(this.textBoxVehicleHours);
            this.panelAdvanced.Controls.Add(this.label1);
            this.panelAdvanced.Controls.Add(this.buttonEditPM);
            this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAdvanced.Location = new System.Drawing.Point(0, 216);
            this.panelAdvanced.Name = "panelAdvanced";
            this.panelAdvanced.Size = new System.Drawing.Size(232, 112);
            this.panelAdvanced.TabIndex = 11;
            // 
            // buttonGeneralAvailability
            // 
            this.buttonGeneralAvailability.Location = new System.Drawing.Point(206, 87);
            this.buttonGeneralAvailability.Name = "buttonGeneralAvailability";
            this.buttonGeneralAvailability.Size = new System.Drawing.Size(23, 20);
            this.buttonGeneralAvailability.TabIndex = 13;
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
            this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.Custom;
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(142, 87);
            this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
            this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
            this.textBoxGeneralAvailability.Size = new System.Drawing.Size(64, 20);
            this.textBoxGeneralAvailability.TabIndex = 3;
            this.textBoxGeneralAvailability.Tag = null;
            this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxGeneralAvailability.Value = 0;
            this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxGeneralAvailability.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelGeneralVehicleAvailability
            // 
            this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(0, 91);
            this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
            this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 16);
            this.labelGeneralVehicleAvailability.TabIndex = 12;
            this.labelGeneralVehicleAvailability.Text = "Availability for development:";
            // 
            // buttonEditTimeAffection
            // 
            this.buttonEditTimeAffection.Location = new System.Drawing.Point(160, 36);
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
            this.label2.TabIndex = 9;
            this.label2.Text = "Impact of machine wear:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 16);
            this.label3.TabIndex = 8;
            this.label3.Text = "Vehicle hours:";
            // 
            // textBoxVehicleHours
            // 
            this.textBoxVehicleHours.Location = new System.Drawing.Point(160, 64);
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
            this.textBoxVehicleHours.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxVehicleHours.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Preventive maintenance:";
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
            // panelResource
            // 
            this.panelResource.Controls.Add(this.labelResourceInfo);
            this.panelResource.Controls.Add(this.buttonResourcePools);
            this.panelResource.Controls.Add(this.labelResourcePool);
            this.panelResource.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelResource.Location = new System.Drawing.Point(0, 328);
            this.panelResource.Name = "panelResource";
            this.panelResource.Size = new System.Drawing.Size(232, 56);
            this.panelResource.TabIndex = 16;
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
            this.panel1.Location = new System.Drawing.Point(0, 384);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(232, 94);
            this.panel1.TabIndex = 17;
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
            this.panelTimePerformance.Location = new System.Drawing.Point(0, 478);
            this.panelTimePerformance.Name = "panelTimePerformance";
            this.panelTimePerformance.Size = new System.Drawing.Size(232, 56);
            this.panelTimePerformance.TabIndex = 18;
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
            // panelProductionDrillTimes
            // 
            this.panelProductionDrillTimes.Controls.Add(this.netFlexGridDrillActivityTimes);
            this.panelProductionDrillTimes.Controls.Add(this.labelProductionActivityTimes);
            this.panelProductionDrillTimes.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelProductionDrillTimes.Location = new System.Drawing.Point(0, 160);
            this.panelProductionDrillTimes.Name = "panelProductionDrillTimes";
            this.panelProductionDrillTimes.Size = new System.Drawing.Size(232, 56);
            this.panelProductionDrillTimes.TabIndex = 19;
            // 
            // netFlexGridDrillActivityTimes
            // 
            this.netFlexGridDrillActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridDrillActivityTimes.AutoAdjustSize = false;
            this.netFlexGridDrillActivityTimes.AutoClipboard = true;
            this.netFlexGridDrillActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridDrillActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.netFlexGridDrillActivityTimes.ListenCopyEvents = true;
            this.netFlexGridDrillActivityTimes.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridDrillActivityTimes.Name = "netFlexGridDrillActivityTimes";
            this.netFlexGridDrillActivityTimes.Rows.Count = 2;
            this.netFlexGridDrillActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridDrillActivityTimes.Size = new System.Drawing.Size(224, 24);
            this.netFlexGridDrillActivityTimes.StyleInfo = resources.GetString("netFlexGridDrillActivityTimes.StyleInfo");
            this.netFlexGridDrillActivityTimes.TabIndex = 0;
            this.netFlexGridDrillActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityTimes_AfterEdit);
            // 
            // labelProductionActivityTimes
            // 
            this.labelProductionActivityTimes.Location = new System.Drawing.Point(0, 8);
            this.labelProductionActivityTimes.Name = "labelProductionActivityTimes";
            this.labelProductionActivityTimes.Size = new System.Drawing.Size(208, 16);
            this.labelProductionActivityTimes.TabIndex = 0;
            this.labelProductionActivityTimes.Text = "Production activity times (s/m):";
            // 
            // panelWorkRules
            // 
            this.panelWorkRules.Controls.Add(this.labelWorkRulesInfo);
            this.panelWorkRules.Controls.Add(this.buttonEditWorkRules);
            this.panelWorkRules.Controls.Add(this.labelWorkRules);
            this.panelWorkRules.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWorkRules.Location = new System.Drawing.Point(0, 534);
            this.panelWorkRules.Name = "panelWorkRules";
            this.panelWorkRules.Size = new System.Drawing.Size(232, 51);
            this.panelWorkRules.TabIndex = 20;
            // 
            // labelWorkRulesInfo
            // 
            this.labelWorkRulesInfo.Location = new System.Drawing.Point(0, 32);
            this.labelWorkRulesInfo.Name = "labelWorkRulesInfo";
            this.labelWorkRulesInfo.Size = new System.Drawing.Size(224, 16);
            this.labelWorkRulesInfo.TabIndex = 11;
            this.labelWorkRulesInfo.Text = "No work rules exists";
            // 
            // buttonEditWorkRules
            // 
            this.buttonEditWorkRules.Location = new System.Drawing.Point(160, 8);
            this.buttonEditWorkRules.Name = "buttonEditWorkRules";
            this.buttonEditWorkRules.Size = new System.Drawing.Size(64, 23);
            this.buttonEditWorkRules.TabIndex = 0;
            this.buttonEditWorkRules.Text = "Edit...";
            this.buttonEditWorkRules.Click += new System.EventHandler(this.buttonEditWorkRules_Click);
            // 
            // labelWorkRules
            // 
            this.labelWorkRules.Location = new System.Drawing.Point(0, 11);
            this.labelWorkRules.Name = "labelWorkRules";
            this.labelWorkRules.Size = new System.Drawing.Size(136, 16);
            this.labelWorkRules.TabIndex = 9;
            this.labelWorkRules.Text = "Work rules:";
            // 
            // PropertySmallLoader4Blast
            // 
            this.Controls.Add(this.panelWorkRules);
            this.Controls.Add(this.panelTimePerformance);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelResource);
            this.Controls.Add(this.panelAdvanced);
            this.Controls.Add(this.panelProductionDrillTimes);
            this.Controls.Add(this.panelActivityTimes);
            this.Controls.Add(this.panelPreparation);
            this.Name = "PropertySmallLoader4Blast";
            this.Size = new System.Drawing.Size(232, 602);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            this.panelPreparation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeToFill)).EndInit();
            this.panelActivityTimes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            this.panelAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
            this.panelResource.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelTimePerformance.ResumeLayout(false);
            this.panelProductionDrillTimes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridDrillActivityTimes)).EndInit();
            this.panelWorkRules.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Open a window and edit the performance curve for this vehicle.
		/// </summary>
		/// <param name="sender">Not used</param>
		/// <param name="e">Not used</param>
		private void buttonEditTimePerformance_Click(object sender, System.EventArgs e)
		{
			// A vehicle without time performance gets a new ChangeList for the dialog, which is
			// kept only if the dialog returns OK and reports a change.
			ChangeList changer = ThisVehicle.TimePerformance;
			if (changer == null)
				changer = new ChangeList();
			// Show a form, allowing editing only values
			TimePerformanceForm form = new TimePerformanceForm(changer, TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(DirtyCallback));
			if (form.ShowDialog() == DialogResult.OK && form.Dirty)
			{
				// Saving the result gotten back
				ThisVehicle.TimePerformance = changer;
				SetTimePerformance();
			}
		}

		/// <summary>
		/// Sets the infotext based on if this vehicle has time performance or not.
		/// </summary>
		private void SetTimePerformance()
		{
			// The button turns light green only when the list exists, is enabled and has entries.
			if (ThisVehicle.TimePerformance != null && ThisVehicle.TimePerformance.Enable && ThisVehicle.TimePerformance.Count > 0)
			{
				labelPerformanceInfo.Text = "Time performance configured";
                buttonEditTimePerformance.BackColor = Color.LightGreen;
            }
			else
            {
				labelPerformanceInfo.Text = "No time performance";
                buttonEditTimePerformance.BackColor = System.Drawing.SystemColors.Control;
            }
		}

        /// <summary>
        /// Opens the form to change which general availability that are used for this loader
        /// </summary>
        private void buttonGeneralAvailability_Click(object sender, EventArgs e)
        {
            // Same pattern as time performance: a new changer is created when none exists and is
            // assigned to the vehicle only on OK with a change.
            GeneralAvailabilityChanger changer = ThisVehicle.AdvancedGeneralAvailability;
            if (changer == null)
                changer = new GeneralAvailabilityChanger();

            GeneralAvailabilityForm form = new GeneralAvailabilityForm(changer, new DirtyDelegate(DirtyCallback));
            if (form.ShowDialog() == DialogResult.OK && form.Dirty)
            {
                ThisVehicle.AdvancedGeneralAvailability = changer;
                SetGeneralAvailability();
            }
        }

        /// <summary>
        /// Based on if this loader has general availability set it in this window to show its existance
        /// </summary>
        private void SetGeneralAvailability()
        {
            // Light green marks an enabled, non-empty availability list; otherwise the button gets
            // the default control colour.
            if (ThisVehicle.AdvancedGeneralAvailability != null && ThisVehicle.AdvancedGeneralAvailability.Enable && ThisVehicle.AdvancedGeneralAvailability.Count > 0)
                buttonGeneralAvailability.BackColor = Color.LightGreen;
            else
                buttonGeneralAvailability.BackColor = System.Drawing.SystemColors.Control;
        }

		/// <summary>
		/// The rules returned by the dialog replace the vehicle's rules only on OK with a change,
		/// followed by the dirty callback and a label refresh.
		/// </summary>
		private void buttonEditWorkRules_Click(object sender, EventArgs e)
		{
			WorkConstraintForm form = new WorkConstraintForm(ThisVehicle.WorkRules);
			if ((form.ShowDialog() == DialogResult.OK) && form.Dirty)
			{
				ThisVehicle.WorkRules = form.WorkRules;
				DirtyCallback();
				CheckWorkRules();
			}
		}

		private void CheckWorkRules()
		{
			// Null rules and disabled rules both show "No work rules exists".
			if (ThisVehicle.WorkRules != null && ThisVehicle.WorkRules.Enabled)
				labelWorkRulesInfo.Text = "Work rule exist";
			else
				labelWorkRulesInfo.Text = "No work rules exists";
		}
	}
}
