/*
 * Shows and edits one scaler vehicle's settings in a panel of docked sections. The constructor
 * builds the controls, hides optional sections in Init, then LoadData copies the vehicle's values
 * into them while dirty notifications are held back. Later user edits call DirtyCallback. SaveData
 * checks both activity grids and writes the panel values back to the vehicle only if both pass.
 * Resource pools, time performance, general availability and work rules are attached to the
 * vehicle as soon as their dialogs are accepted with changes. The control's height is kept equal
 * to the heights of its visible docked sections as grids grow and sections are shown or hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using MineSimulator.Dialog_boxes;
using SimDataStorage;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Summary description for PropertySmallScalerVehicle.
	/// </summary>
	public class PropertySmallScalerVehicle : PropertyBox
	{
		/// <summary>
		/// Vehicle read by every helper and written by SaveData and the dialog handlers; it is set
		/// once in the constructor.
		/// </summary>
		private GraphicScalerVehicle ThisVehicle;
        /// <summary>
        /// Supplied by the owner and called unchanged by the preventive maintenance Edit button;
        /// this panel does no dirty tracking of its own for it.
        /// </summary>
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
		/// <summary>
		/// Owner's dirty notification, called by every edit handler, but only through an
		/// EnableDirtyFlag check in the value and grid handlers.
		/// </summary>
		private DirtyDelegate DirtyCallback;
		public NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
		public C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
		private System.Windows.Forms.Label labelPrepareTime;
		private System.Windows.Forms.Label labelActivityTimes;
		private System.Windows.Forms.Panel panelPreparationTime;
		private System.Windows.Forms.Panel panelActivityTimes;
		private System.Windows.Forms.Panel panelActivityTimes2;
		public NETFlexGrid.NETFlexGrid netFlexGridActivityTimes2;
		private System.Windows.Forms.Label labelActivityTimes2;
		private System.Windows.Forms.Button buttonEditPM;
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonEditTimeAffection;
		private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
		private C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
		private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
		private System.Windows.Forms.Label labelGeneralVehicleAvailability;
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
		private System.Windows.Forms.Button buttonColor;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panelWorkRules;
		private System.Windows.Forms.Label labelWorkRulesInfo;
		private System.Windows.Forms.Button buttonEditWorkRules;
		private System.Windows.Forms.Label labelWorkRules;

		/// <summary>
		/// Working copy of the colour edited by the colour button; it reaches the vehicle only when
		/// SaveData runs.
		/// </summary>
		private Color VehicleColor;

		/// <summary>
		/// Starts true, is false only while LoadData fills the controls, and gates the dirty calls
		/// in the value, check box, date and grid handlers.
		/// </summary>
		private bool EnableDirtyFlag = true;

		/// <summary>
		/// The toolTip may be null, in which case no tool tips are set.
		/// </summary>
		public PropertySmallScalerVehicle(GraphicScalerVehicle veh, DirtyDelegate dirtyCallback, System.Windows.Forms.ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			DirtyCallback = dirtyCallback;
			PMCallback = pmCallback;

			// Init runs first because it may shrink the control, and LoadData then adds grid
			// heights to that value.
			Init();
			// ThisVehicle must be set before LoadData, since the resource, date and work-rule
			// helpers read it rather than the argument.
			ThisVehicle = veh;
			LoadData(veh);

			if (toolTip != null)
			{
				// Tool tips are added only once per control, when none is set on this panel yet.
				if (toolTip.GetToolTip(this) == "")
				{
					SetToolTips(toolTip);
				}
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
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Called once, from the constructor, before any vehicle data is loaded.
		/// </summary>
		private void Init()
		{
			// With no resource pools the panel is hidden and the control shortened by its height;
			// ShowAdvancedControls relies on the same null check to keep heights in step.
			if (DataStorage.Instance.ResourcePools == null)
			{
				panelResource.Visible = false;
				this.Height -= this.panelResource.Height;
			}

			// The caption is built from a resource format and the current small distance unit,
			// replacing the fixed designer text.
			labelActivityTimes.Text = 
				string.Format(DataStorageResource.Label_ScalingActivityTimes_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);

			// The work rules panel is only shown when TESTNEWSHIFT is set; its height is not taken
			// off here.
			if (DataStorage.Instance.TESTNEWSHIFT == false)
			{
				panelWorkRules.Visible = false;
			}
		}

		/// <summary>
		/// Returns true with an empty error when no data was loaded, and false with
		/// newline-separated messages when either grid fails.
		/// </summary>
		public override bool SaveData(out string error)
		{		
			error = "";
			if (DataLoaded)
			{
				string tmpError;
				// Both tables are checked and all messages collected before anything is written,
				// so a failure in either leaves the vehicle unchanged and reports both errors at
				// once.
				bool verified = DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out tmpError);
				if (verified == false)
				{
					// Each message ends with a newline, so two failures give "A\nB\n".
					error += tmpError + '\n';
				}

				verified = DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes2, true, out tmpError);
				if (verified == false)
				{
					error += tmpError + '\n';
				}

				// Nothing is saved if either table failed; the caller gets the combined message.
				if (error != "")
				{
					return false;
				}

				ThisVehicle.VehicleColor = this.VehicleColor;
				// The field is edited in minutes and stored in seconds, so 5 min is saved as 300;
				// only index 0 of MobilizationTimes is edited here.
				ThisVehicle.MobilizationTimes[0] = Convert.ToInt32(textBoxPrepareTime.Value) * 60;

				// The grids were built with the same scale factor 60 in LoadData; the factor must
				// match on both sides or the table values shift by that ratio.
				DataStorage.Instance.SaveActivityTable(this.netFlexGridActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.workTime, 60, null);
				DataStorage.Instance.SaveActivityTable(this.netFlexGridActivityTimes2, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.levelTime, 60, null);

				// Convert.ToInt32 rounds rather than truncating, so a double availability of 72.5
				// is stored as 72 and 72.6 as 73.
				ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);
				ThisVehicle.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);
				// Start and end dates are saved from the pickers even when their Use check box is
				// off, so the last picked date is kept for later.
				ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
				ThisVehicle.StartDate = dateTimePickerStartDate.Value;
				ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
				// The end-date picker shows the last included day, while the vehicle stores the
				// exclusive day after it; LoadData subtracts the day again. Example: picking 10
				// March stores 11 March.
				ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1.0);

				// Runs only after every value has been written; if no data was loaded the method
				// returns true without touching the vehicle.
				ThisVehicle.ModifiedNotSaved = false;
			}
			return true;
		}

		/// <summary>
		/// Returns true with an empty error when no data has been loaded.
		/// </summary>
		public override bool Verify(out string error)
		{
			error = "";
			if (DataLoaded)
			{
				string tmpError;
				bool verified = DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out tmpError);
				if (verified == false)
				{
					error += tmpError + '\n';
				}

				verified = DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes2, true, out tmpError);
				if (verified == false)
				{
					error += tmpError + '\n';
				}            
			}

			// Same table checks as SaveData but writes nothing, so the caller can validate before
			// saving.
			if (error != "")
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// DataLoaded is set first so that SaveData and Verify act on this panel from now on.
		/// </summary>
		private void LoadData(GraphicScalerVehicle veh)
		{
			this.DataLoaded = true;
			// Dirty notifications are held back while controls are filled, because setting values
			// fires ValueChanged and CheckedChanged, and loading is not a user edit. It must be
			// turned back on at the end.
			this.EnableDirtyFlag = false;
            
			this.VehicleColor = veh.VehicleColor;
			// The colour button's icon is painted from the vehicle's colour so that it matches
			// VehicleColor.
			DrawButtonIcon(buttonColor, veh.VehicleColor);


			//Activity times

			int orgHeight = this.netFlexGridActivityTimes.Height;

			DataStorage.Instance.CreateActivityTimeTable(this.netFlexGridActivityTimes, veh.ActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.workTime, true, 60, false, null);
			// Grows the grid so every row shows without scrolling. Example: 5 rows at 17 px
			// against a 24 px grid gives 85 - 24 = 61 px, added to the grid, its panel and this
			// control so the docked panels below move down.
			int fixHeight = this.netFlexGridActivityTimes.Rows[0].HeightDisplay * this.netFlexGridActivityTimes.Rows.Count - orgHeight;
			// The extra 4 px leaves room for the grid border.
			this.netFlexGridActivityTimes.SetMaximumSize(new Size(this.netFlexGridActivityTimes.Width + 4, this.netFlexGridActivityTimes.Height + fixHeight + 4)); 
			this.panelActivityTimes.Height += fixHeight;
			this.Height += fixHeight;
			// Run after resizing so the grid refreshes for its new rows and size.
			netFlexGridActivityTimes.OnRowColChanged();

			// The second grid gets the same treatment for face scaling times, and its growth is
			// added to this control's height on top of the first grid's.
			orgHeight = this.netFlexGridActivityTimes2.Height;

			// levelTime and scale 60 here match the SaveActivityTable call for this grid.
			DataStorage.Instance.CreateActivityTimeTable(this.netFlexGridActivityTimes2, veh.FaceScalingActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.levelTime, true, 60, false, null);
			fixHeight = this.netFlexGridActivityTimes2.Rows[0].HeightDisplay * this.netFlexGridActivityTimes2.Rows.Count - orgHeight;
			this.netFlexGridActivityTimes2.SetMaximumSize(new Size(this.netFlexGridActivityTimes2.Width + 4, this.netFlexGridActivityTimes2.Height + fixHeight + 4)); 
			this.panelActivityTimes2.Height += fixHeight;
			this.Height += fixHeight;
			netFlexGridActivityTimes2.OnRowColChanged();

			// Seconds are shown as whole minutes by integer division, so 330 s loads as 5 and is
			// saved back as 300 if untouched.
			this.textBoxPrepareTime.Value = veh.MobilizationTimes[0] / 60;
			// Setting these values fires ValueChanged, which ControlValueChanged ignores while
			// EnableDirtyFlag is false.
			this.textBoxVehicleHours.Value = veh.VehicleHours;
			this.textBoxGeneralAvailability.Value = veh.GeneralAvailability;

			// These only set label text and button colours from the vehicle's current state, and
			// each is called again after its dialog changes that state.
			SetResourcePoolInfo();
			SetTimePerformance();
			SetGeneralAvailability();

			// CheckedChanged still runs while loading, so the date labels and pickers are enabled
			// to match. If the stored value is false, nothing fires and the designer's disabled
			// state stays.
			this.checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
			// The order matters: the start date is set first and the end date last. If the stored
			// end is 5 March (shown as 4 March) and the start is 10 March, the end picker's
			// handler then pulls the start picker back to 4 March.
			this.dateTimePickerStartDate.Value = ThisVehicle.StartDate;
			this.checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
			// Stored end date is exclusive, so one day is taken off to show the last included day;
			// SaveData adds it back, so both sides must change together.
			this.dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1.0);

			CheckWorkRules();

			this.EnableDirtyFlag = true;
		}

		/// <summary>
		/// A null list and an empty list both give the "No resource pool used" text.
		/// </summary>
		private void SetResourcePoolInfo()
		{
			if (ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)
			{
				this.labelResourceInfo.Text = "Resource pool used";
			}
			else
			{
				this.labelResourceInfo.Text = "No resource pool used";
			}
		}

		/// <summary>
		/// Runs once, from the constructor, for the main controls only; the buttons and date
		/// pickers get no tool tip.
		/// </summary>
		protected void SetToolTips(System.Windows.Forms.ToolTip toolTip)
		{
			toolTip.SetToolTip(this, "Scaler vehicle properties");
			toolTip.SetToolTip(netFlexGridActivityTimes, "The work time to scale at one face (for all available face profiles)");
			toolTip.SetToolTip(netFlexGridActivityTimes2, "The work time to scale a face (for all available face profiles)");
			toolTip.SetToolTip(textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
			toolTip.SetToolTip(textBoxPrepareTime, "Preparation time (and demobilization)");
			toolTip.SetToolTip(textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");

		}

		private void DrawButtonIcon(Button btn, Color col)
		{
			Bitmap bmap = new Bitmap(16, 16);
			// The bitmap is not disposed here because the button keeps it as its image; filling 15
			// by 15 leaves a one-pixel edge on a 16 by 16 icon.
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmap);
			using (Brush brush = new SolidBrush(col))
			{
				g.FillRectangle(brush, 0, 0, 15, 15);
			}
			btn.Image = bmap;
			btn.Refresh();
		}

		/// <summary>
		/// On OK the chosen colour replaces col and true is returned; on cancel col is left as it
		/// was and false is returned.
		/// </summary>
		private bool ChangeColor(ref Color col)
		{
			// The dialog opens on the current colour, so OK without a change still counts as a
			// change.
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = col;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				col = colorDialog.Color;
				// Called with null sender; buttonColor_Click also raises the dirty callback, so a
				// colour change reports dirty twice.
				ControlValueChanged(null, null);
				return true;
			}

			return false;
		}


		/// <summary>
		/// Works against the base field showAdvancedControls, which the base setter updates only at
		/// the end.
		/// </summary>
		public override bool ShowAdvancedControls
		{
			get { return base.ShowAdvancedControls; }
			set 
			{ 
				if (value != this.showAdvancedControls)
				{
					// Panel heights are added or removed together with visibility, so the control
					// height stays equal to the sum of visible docked panels. Nothing happens if
					// the value is unchanged, which keeps the height from being adjusted twice.
					int heightDiff = this.panelAdvanced.Height;
                    
					// The resource panel is only counted when pools exist, matching Init which
					// already removed its height otherwise.
					if (DataStorage.Instance.ResourcePools != null)
					{
						heightDiff += this.panelResource.Height;
						// With no pools the resource panel stays hidden whatever the value, and
						// its height is left out of heightDiff.
						this.panelResource.Visible = value;
					}

					this.panelAdvanced.Visible = value;
                                        
					if (value)
					{		
						this.Height += heightDiff;
					}
					else
					{
						this.Height -= heightDiff;
					}
					
					// Called last, after the heights are adjusted, so the comparison above sees
					// the old value until the whole change is done.
					base.ShowAdvancedControls = value;
				}
			}
		}

		/// <summary>
		/// Shared ValueChanged handler for the preparation time, vehicle hours and availability
		/// fields, and also called directly for colour changes.
		/// </summary>
		private void ControlValueChanged(object sender, EventArgs e)
		{
			if (EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}

		/// <summary>
		/// Wired to both AfterEdit and CellChanged of both grids. CellChanged also fires while
		/// CreateActivityTimeTable fills the grids, which the flag check keeps from counting as
		/// edits.
		/// </summary>
		private void netFlexGridActivityTimes_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}

		private void buttonEditPM_Click(object sender, System.EventArgs e)
		{
			PMCallback();
		}


		/// <summary>
		/// The chained assignment enables or disables both the label and the picker to match the
		/// check box.
		/// </summary>
		private void checkBoxUseStartDate_CheckedChanged(object sender, System.EventArgs e)
		{
			this.labelStartDate.Enabled = this.dateTimePickerStartDate.Enabled = checkBoxUseStartDate.Checked;
			if (EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}

		private void checkBoxUseEndDate_CheckedChanged(object sender, System.EventArgs e)
		{
			this.labelEndDate.Enabled = this.dateTimePickerEndDate.Enabled = checkBoxUseEndDate.Checked;
			if (EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}


		private void dateTimePickerStartDate_ValueChanged(object sender, System.EventArgs e)
		{
			// Start and end are kept ordered by pulling the other picker along; that change raises
			// the other handler, which then finds them ordered and stops.
			if (this.dateTimePickerStartDate.Value > this.dateTimePickerEndDate.Value)
			{
				this.dateTimePickerEndDate.Value = this.dateTimePickerStartDate.Value;
			}
			if (EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}

		/// <summary>
		/// Mirror of the start handler: an end date earlier than the start pulls the start picker
		/// back to it.
		/// </summary>
		private void dateTimePickerEndDate_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.dateTimePickerStartDate.Value > this.dateTimePickerEndDate.Value)
			{
				this.dateTimePickerStartDate.Value = this.dateTimePickerEndDate.Value;
			}
			if (EnableDirtyFlag)
			{
				DirtyCallback();
			}
		}

		/// <summary>
		/// The dialog is given the vehicle itself; this handler only reports dirty when it closes
		/// with OK and Dirty, and it refreshes no label.
		/// </summary>
		private void buttonEditTimeAffection_Click(object sender, System.EventArgs e)
		{
			TimeAffectionForm tmf = new TimeAffectionForm(this.ThisVehicle);
			if (tmf.ShowDialog() == DialogResult.OK && tmf.Dirty)
			{
				DirtyCallback();
			}
		}


		private void buttonResourcePools_Click(object sender, System.EventArgs e)
		{
			// The dialog gets the whole graphic model and the vehicle's current pool list.
			ResourcePoolsForm rpf = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, this.ThisVehicle.ResourcePools);
			if (rpf.ShowDialog() == DialogResult.OK)
			{
				if (rpf.Dirty)
				{
					// The pool list is replaced on the vehicle at once, before SaveData, and the
					// dirty callback is raised here.
					ThisVehicle.ResourcePools = rpf.ConfiguredList;
					this.DirtyCallback();
					SetResourcePoolInfo();
				}
			}
		}

		/// <summary>
		/// Only buttonColor is wired to this handler, so the cast of sender to Button matches.
		/// </summary>
		private void buttonColor_Click(object sender, System.EventArgs e)
		{
			if (ChangeColor(ref this.VehicleColor))
			{
				DrawButtonIcon((Button)sender, VehicleColor);

				this.ControlValueChanged(sender, e);
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallScalerVehicle));
			this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
			this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
			this.labelPrepareTime = new System.Windows.Forms.Label();
			this.labelActivityTimes = new System.Windows.Forms.Label();
			this.panelPreparationTime = new System.Windows.Forms.Panel();
			this.buttonColor = new System.Windows.Forms.Button();
			this.panelActivityTimes = new System.Windows.Forms.Panel();
			this.panelActivityTimes2 = new System.Windows.Forms.Panel();
			this.netFlexGridActivityTimes2 = new NETFlexGrid.NETFlexGrid();
			this.labelActivityTimes2 = new System.Windows.Forms.Label();
			this.panelAdvanced = new System.Windows.Forms.Panel();
			this.buttonGeneralAvailability = new System.Windows.Forms.Button();
			this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
			this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
			this.buttonEditTimeAffection = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxVehicleHours = new C1.Win.C1Input.C1NumericEdit();
			this.buttonEditPM = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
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
			this.panelWorkRules = new System.Windows.Forms.Panel();
			this.labelWorkRulesInfo = new System.Windows.Forms.Label();
			this.buttonEditWorkRules = new System.Windows.Forms.Button();
			this.labelWorkRules = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
			this.panelPreparationTime.SuspendLayout();
			this.panelActivityTimes.SuspendLayout();
			this.panelActivityTimes2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes2)).BeginInit();
			this.panelAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
			this.panelResource.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelTimePerformance.SuspendLayout();
			this.panelWorkRules.SuspendLayout();
			this.SuspendLayout();
			// 
			// netFlexGridActivityTimes
			// 
			this.netFlexGridActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridActivityTimes.AutoAdjustSize = false;
			this.netFlexGridActivityTimes.AutoClipboard = true;
			this.netFlexGridActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
			this.netFlexGridActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridActivityTimes.ListenCopyEvents = true;
			this.netFlexGridActivityTimes.Location = new System.Drawing.Point(0, 24);
			this.netFlexGridActivityTimes.Name = "netFlexGridActivityTimes";
			this.netFlexGridActivityTimes.Rows.Count = 2;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
			this.netFlexGridActivityTimes.Size = new System.Drawing.Size(224, 24);
			this.netFlexGridActivityTimes.StyleInfo = resources.GetString("netFlexGridActivityTimes.StyleInfo");
			this.netFlexGridActivityTimes.TabIndex = 0;
			this.netFlexGridActivityTimes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityTimes_AfterEdit);
			this.netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityTimes_AfterEdit);
			// 
			// textBoxPrepareTime
			// 
			this.textBoxPrepareTime.Location = new System.Drawing.Point(121, 5);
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
			// labelActivityTimes
			// 
			this.labelActivityTimes.Location = new System.Drawing.Point(0, 8);
			this.labelActivityTimes.Name = "labelActivityTimes";
			this.labelActivityTimes.Size = new System.Drawing.Size(208, 16);
			this.labelActivityTimes.TabIndex = 0;
			this.labelActivityTimes.Text = "Scaler activity times (min/length meter):";
			// 
			// panelPreparationTime
			// 
			this.panelPreparationTime.Controls.Add(this.buttonColor);
			this.panelPreparationTime.Controls.Add(this.textBoxPrepareTime);
			this.panelPreparationTime.Controls.Add(this.labelPrepareTime);
			this.panelPreparationTime.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelPreparationTime.Location = new System.Drawing.Point(0, 0);
			this.panelPreparationTime.Name = "panelPreparationTime";
			this.panelPreparationTime.Size = new System.Drawing.Size(232, 32);
			this.panelPreparationTime.TabIndex = 4;
			// 
			// buttonColor
			// 
			this.buttonColor.Location = new System.Drawing.Point(205, 3);
			this.buttonColor.Name = "buttonColor";
			this.buttonColor.Size = new System.Drawing.Size(24, 23);
			this.buttonColor.TabIndex = 45;
			this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// panelActivityTimes
			// 
			this.panelActivityTimes.Controls.Add(this.netFlexGridActivityTimes);
			this.panelActivityTimes.Controls.Add(this.labelActivityTimes);
			this.panelActivityTimes.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelActivityTimes.Location = new System.Drawing.Point(0, 32);
			this.panelActivityTimes.Name = "panelActivityTimes";
			this.panelActivityTimes.Size = new System.Drawing.Size(232, 56);
			this.panelActivityTimes.TabIndex = 5;
			// 
			// panelActivityTimes2
			// 
			this.panelActivityTimes2.Controls.Add(this.netFlexGridActivityTimes2);
			this.panelActivityTimes2.Controls.Add(this.labelActivityTimes2);
			this.panelActivityTimes2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelActivityTimes2.Location = new System.Drawing.Point(0, 88);
			this.panelActivityTimes2.Name = "panelActivityTimes2";
			this.panelActivityTimes2.Size = new System.Drawing.Size(232, 56);
			this.panelActivityTimes2.TabIndex = 7;
			// 
			// netFlexGridActivityTimes2
			// 
			this.netFlexGridActivityTimes2.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridActivityTimes2.AutoAdjustSize = false;
			this.netFlexGridActivityTimes2.AutoClipboard = true;
			this.netFlexGridActivityTimes2.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
			this.netFlexGridActivityTimes2.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridActivityTimes2.ListenCopyEvents = true;
			this.netFlexGridActivityTimes2.Location = new System.Drawing.Point(0, 24);
			this.netFlexGridActivityTimes2.Name = "netFlexGridActivityTimes2";
			this.netFlexGridActivityTimes2.Rows.Count = 2;
            this.netFlexGridActivityTimes2.Rows.DefaultSize = 17;
			this.netFlexGridActivityTimes2.Size = new System.Drawing.Size(224, 24);
			this.netFlexGridActivityTimes2.StyleInfo = resources.GetString("netFlexGridActivityTimes2.StyleInfo");
			this.netFlexGridActivityTimes2.TabIndex = 0;
			this.netFlexGridActivityTimes2.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityTimes_AfterEdit);
			this.netFlexGridActivityTimes2.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityTimes_AfterEdit);
			// 
			// labelActivityTimes2
			// 
			this.labelActivityTimes2.Location = new System.Drawing.Point(0, 8);
			this.labelActivityTimes2.Name = "labelActivityTimes2";
			this.labelActivityTimes2.Size = new System.Drawing.Size(208, 16);
			this.labelActivityTimes2.TabIndex = 0;
			this.labelActivityTimes2.Text = "Face scaling activity times (min):";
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
			this.panelAdvanced.Controls.Add(this.buttonEditPM);
			this.panelAdvanced.Controls.Add(this.label1);
			this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelAdvanced.Location = new System.Drawing.Point(0, 144);
			this.panelAdvanced.Name = "panelAdvanced";
			this.panelAdvanced.Size = new System.Drawing.Size(232, 112);
			this.panelAdvanced.TabIndex = 8;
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
			this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.textBoxGeneralAvailability.Location = new System.Drawing.Point(141, 79);
			this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
            this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
			this.textBoxGeneralAvailability.Size = new System.Drawing.Size(59, 20);
			this.textBoxGeneralAvailability.TabIndex = 3;
			this.textBoxGeneralAvailability.Tag = null;
			this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxGeneralAvailability.Value = 0;
			this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxGeneralAvailability.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelGeneralVehicleAvailability
			// 
			this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 35);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 16);
			this.label2.TabIndex = 13;
			this.label2.Text = "Impact of machine wear:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 61);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 16);
            this.label3.TabIndex = 12;
			this.label3.Text = "Vehicle hours:";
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
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Preventive maintenance:";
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
			this.panel1.Location = new System.Drawing.Point(0, 312);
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
			this.panelTimePerformance.Location = new System.Drawing.Point(0, 406);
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
			// panelWorkRules
			// 
			this.panelWorkRules.Controls.Add(this.labelWorkRulesInfo);
			this.panelWorkRules.Controls.Add(this.buttonEditWorkRules);
			this.panelWorkRules.Controls.Add(this.labelWorkRules);
			this.panelWorkRules.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelWorkRules.Location = new System.Drawing.Point(0, 462);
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
			// PropertySmallScalerVehicle
			// 
			this.Controls.Add(this.panelWorkRules);
			this.Controls.Add(this.panelTimePerformance);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelResource);
			this.Controls.Add(this.panelAdvanced);
			this.Controls.Add(this.panelActivityTimes2);
			this.Controls.Add(this.panelActivityTimes);
			this.Controls.Add(this.panelPreparationTime);
			this.Name = "PropertySmallScalerVehicle";
			this.Size = new System.Drawing.Size(232, 559);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
			this.panelPreparationTime.ResumeLayout(false);
			this.panelActivityTimes.ResumeLayout(false);
			this.panelActivityTimes2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes2)).EndInit();
			this.panelAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
			this.panelResource.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panelTimePerformance.ResumeLayout(false);
			this.panelWorkRules.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The owner's dirty callback is passed to the dialog, so it can report changes itself
		/// while open.
		/// </summary>
		private void buttonEditTimePerformance_Click(object sender, System.EventArgs e)
		{
			// A new list is used when none exists and is only attached to the vehicle if the
			// dialog returns OK and reports changes, so cancelling leaves the vehicle's value
			// null.
			ChangeList changes = ThisVehicle.TimePerformance;
			if (changes == null)
			{
				changes = new ChangeList();
			}

			TimePerformanceForm timePerformanceForm = new TimePerformanceForm(changes, TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(DirtyCallback));
			if (timePerformanceForm.ShowDialog() == DialogResult.OK && timePerformanceForm.Dirty)
			{
				// The label and button colour are refreshed only after the list is attached,
				// because SetTimePerformance reads the vehicle.
				this.ThisVehicle.TimePerformance = changes;
				SetTimePerformance();
			}
		}

		/// <summary>
		/// Green marks a button with active settings; otherwise the default control colour is put
		/// back. At load this also replaces the designer's caption text.
		/// </summary>
		private void SetTimePerformance()
		{
			// Shown as configured only when the list exists, is enabled and has at least one
			// entry.
			if (this.ThisVehicle.TimePerformance != null && this.ThisVehicle.TimePerformance.Enable && this.ThisVehicle.TimePerformance.Count > 0)
			{
				this.labelPerformanceInfo.Text = "Time performance configured";
				this.buttonEditTimePerformance.BackColor = Color.LightGreen;
			}
			else
			{
				this.labelPerformanceInfo.Text = "No time performance";
				this.buttonEditTimePerformance.BackColor = Color.FromKnownColor(KnownColor.Control);
			}
		}

		/// <summary>
		/// Shares the same flow as the time performance button but passes no data type to its form.
		/// </summary>
		private void buttonGeneralAvailability_Click(object sender, System.EventArgs e)
		{
			// As with time performance, a fresh changer is attached only when the dialog is
			// accepted with changes.
			GeneralAvailabilityChanger changes = ThisVehicle.AdvancedGeneralAvailability;
			if (changes == null)
			{
				changes = new GeneralAvailabilityChanger();
			}

			// The dialog is also given the owner's dirty callback.
			GeneralAvailabilityForm generalAvailabilityForm = new GeneralAvailabilityForm(changes, new DirtyDelegate(DirtyCallback));
			if (generalAvailabilityForm.ShowDialog() == DialogResult.OK && generalAvailabilityForm.Dirty)
			{
				this.ThisVehicle.AdvancedGeneralAvailability = changes;
				SetGeneralAvailability();
			}
		}

		/// <summary>
		/// Changes only the button colour; no text label shows the availability state.
		/// </summary>
		private void SetGeneralAvailability()
		{
			if (this.ThisVehicle.AdvancedGeneralAvailability != null && this.ThisVehicle.AdvancedGeneralAvailability.Enable && this.ThisVehicle.AdvancedGeneralAvailability.Count > 0)
			{
				this.buttonGeneralAvailability.BackColor = Color.LightGreen;
			}
			else
			{
				this.buttonGeneralAvailability.BackColor = Color.FromKnownColor(KnownColor.Control);
			}
		}

		/// <summary>
		/// The vehicle's current rules are passed as they are, which may be null.
		/// </summary>
		private void buttonEditWorkRules_Click(object sender, System.EventArgs e)
		{
			WorkConstraintForm wcf = new WorkConstraintForm(this.ThisVehicle.WorkRules);
			if (wcf.ShowDialog() == DialogResult.OK && wcf.Dirty)
			{
				// Work rules are written to the vehicle right away, not in SaveData.
				this.ThisVehicle.WorkRules = wcf.WorkRules;
				this.DirtyCallback();
				CheckWorkRules();
			}
		}

		/// <summary>
		/// Only Enabled is checked, so enabled rules with no entries still show "Work rule exist".
		/// </summary>
		private void CheckWorkRules()
		{
			if (this.ThisVehicle.WorkRules != null && this.ThisVehicle.WorkRules.Enabled)
			{
				this.labelWorkRulesInfo.Text = "Work rule exist";
			}
			else
			{
				this.labelWorkRulesInfo.Text = "No work rules exists";
			}
		}
	}
}
