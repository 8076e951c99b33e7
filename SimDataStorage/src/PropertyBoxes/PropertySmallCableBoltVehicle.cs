/*
 * A property panel for a cable bolting vehicle, built on WinForms. The constructor builds the
 * controls and fits the panel to the global settings. It then copies the vehicle's colour,
 * mobilization time, activity table, hours, availability, dates and status labels into them.
 * Changed events call DirtyCallback except while LoadData has EnableDirtyFlag off. SaveData
 * verifies the activity table and writes the plain fields back to the vehicle. Resource pools,
 * time performance, general availability and work rules are instead assigned by their own dialogs
 * when those report a change. Init, LoadData and ShowAdvancedControls each add or subtract panel
 * heights from Height, so those three must agree on which panels count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SimCore;
using SyvoLia.Baseclasses;
using MineSimulator.Dialog_boxes;


namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// DataLoaded and the showAdvancedControls state come from the PropertyBox base; this class
	/// sets DataLoaded in LoadData and checks it before saving or verifying.
	/// </summary>
	public class PropertySmallCableBoltVehicle : SimDataStorage.PropertyBoxes.PropertyBox
	{
		/// <summary>
		/// Called with no arguments by the maintenance Edit button; this panel opens no maintenance
		/// editor of its own.
		/// </summary>
		private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
		/// <summary>
		/// Called on every value change while EnableDirtyFlag is true, and also handed to the time
		/// performance and availability forms so they can flag changes themselves.
		/// </summary>
		private SimDataStorage.DirtyDelegate DirtyCallback;
		/// <summary>
		/// The vehicle being edited. The save path and every edit dialog read and write through
		/// this field.
		/// </summary>
		private GraphicCableBoltVehicle ThisVehicle;
        /// <summary>
        /// Taken from Height in Init before the resource panel is removed, then raised by the
        /// activity grid growth in LoadData.
        /// </summary>
        int OriginalHeight = 0;
        private Panel panelWorkRules;
        private Label labelWorkRulesInfo;
        private Button buttonEditWorkRules;
        private Label labelWorkRules;
        /// <summary>
        /// Working copy of the colour. The colour dialog changes only this field, and SaveData
        /// copies it to the vehicle.
        /// </summary>
        private System.Drawing.Color VehicleColor;
        private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
        private Label labelGeneralVehicleAvailability;
        private Panel panelResource;
        private Label labelResourceInfo;
        private Button buttonResourcePools;
        private Label labelResourcePool;
        private Panel panelAdvanced;
        private Panel panel1;
        private DateTimePicker dateTimePickerEndDate;
        private Label labelEndDate;
        private CheckBox checkBoxUseEndDate;
        private DateTimePicker dateTimePickerStartDate;
        private Label labelStartDate;
        private CheckBox checkBoxUseStartDate;
        private Panel panelTimePerformance;
        private Label labelPerformanceInfo;
        private Button buttonEditTimePerformance;
        private Label labelTimePerformanceCaption;
        private Button buttonGeneralAvailability;
        private Button buttonColor;
        private Button buttonEditTimeAffection;
        private Label label2;
        private Label label3;
        private C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
		private C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
		private Label labelPrepareTime;
		private Panel panelTop;
        /// <summary>
        /// False only between the start and end of LoadData, so values set by code do not mark the
        /// vehicle as modified.
        /// </summary>
        private bool EnableDirtyFlag = true;
        private Panel panelActivityTimes1;
		private Label labelActivityTimes;
        private NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
        private Button buttonEditPM;
        private Label label1;
        private System.ComponentModel.Container components = null;

		public PropertySmallCableBoltVehicle(GraphicCableBoltVehicle veh, SimDataStorage.DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
		{
			// The designer controls must exist before Init, because Init reads their heights and
			// sets the label text.
			InitializeComponent();
			this.DirtyCallback = dirtyCallback;
            this.PMCallback = pmCallback;
            // Init runs before ThisVehicle is set, so it may only read global settings, not the
            // vehicle.
            this.Init();
            // ThisVehicle must be assigned before LoadData, which reads the dates and work rules
            // through it rather than through veh.
            this.ThisVehicle = veh;
            this.LoadData(veh);
            // Tool tips are only set when this control has none yet on the given ToolTip, so a
            // shared ToolTip is not filled twice.
            if (toolTip != null && toolTip.GetToolTip(this) == "") SetToolTips(toolTip);
		}
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
        /// <summary>
        /// Fits the panel to the global settings before any vehicle is loaded.
        /// </summary>
        private void Init()
        {
            OriginalHeight = this.Height;
            // Without global resource pools the resource panel is hidden and its height removed,
            // so the panel does not keep an empty gap.
            if (DataStorage.Instance.ResourcePools == null)
            {
                panelResource.Visible = false;
                Height -= panelResource.Height;
            }
            // The label text comes from a resource format filled with the configured small
            // distance unit. It replaces the designer text.
            labelActivityTimes.Text = string.Format(DataStorageResource.Label_CableBoltActivityTimes_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
            // Only visibility changes here; Height is not reduced for this panel.
            if (DataStorage.Instance.TESTNEWSHIFT == false)
                this.panelWorkRules.Visible = false;
        }
        /// <summary>
        /// Returns true without writing anything when no data has been loaded.
        /// </summary>
        public override bool SaveData(out string error)
        {
            error = "";
            if (DataLoaded)
            {
                string err = "";
                if (!DataStorage.Instance.VerifyActivityTable(this.netFlexGridActivityTimes, true, out err))
                    error += err + "\n";
                // Nothing is written to the vehicle when the activity table fails verification, so
                // a failed save leaves the vehicle as it was.
                if (error != "") return false;
                this.ThisVehicle.VehicleColor = VehicleColor;
                // The box holds whole minutes; the vehicle stores seconds, e.g. 5 min is stored as
                // 300. LoadData divides by 60 with integer division, so seconds that are not whole
                // minutes are dropped on display.
                ThisVehicle.MobilizationTimes[0] = System.Convert.ToInt32(this.textBoxPrepareTime.Value) * 60; // min to sec
                // The 60 matches the factor given to CreateActivityTimeTable in LoadData, so table
                // values convert the same way in both directions.
                DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.Simple, 60, null);
                // Convert.ToInt32 rounds a fractional value to the nearest whole number, with
                // halves going to even, e.g. 12.5 becomes 12.
                ThisVehicle.VehicleHours = System.Convert.ToInt32(textBoxVehicleHours.Value);
                // The box accepts 1 to 100 through its post validation and shows whole numbers.
                // Its value is rounded the same way as the hours.
                ThisVehicle.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);
                ThisVehicle.UseStartDate = this.checkBoxUseStartDate.Checked;
                // The start date is stored even when its checkbox is cleared, so the picked date
                // survives turning the option off and on.
                ThisVehicle.StartDate = this.dateTimePickerStartDate.Value;
                ThisVehicle.UseEndDate = this.checkBoxUseEndDate.Checked;
                // Adds back the day removed in LoadData, so a picked last day of 10 March is
                // stored as 11 March.
                ThisVehicle.EndDate = this.dateTimePickerEndDate.Value.AddDays(1);
                // Only cleared after every field is written, so the vehicle is marked saved only
                // once its data matches the panel.
                ThisVehicle.ModifiedNotSaved = false;
            }
            return true;
        }
        /// <summary>
        /// Returns false if one or more data is missing and writes error message
        /// </summary>
        /// <returns>True if the data is valid</returns>
        public override bool Verify(out string error)
        {
            error = "";
            // Before LoadData has run there is nothing to verify and the panel reports valid.
            if (DataLoaded)
            {
                // VerifyActivityTable writes its message straight into error; a non-empty message
                // is what makes the result false.
                DataStorage.Instance.VerifyActivityTable(this.netFlexGridActivityTimes, true, out error);
            }
            if (error != "") return false;
            return true;
        }
		private void LoadData(GraphicCableBoltVehicle veh)
		{   // load data
            this.DataLoaded = true;
            // While loading, every value set below fires its changed event; with this flag false
            // those handlers skip DirtyCallback, so opening the panel does not mark the vehicle as
            // unsaved. It must be set back to true at the end or later edits are not flagged.
            EnableDirtyFlag = false; // to trick the "veto" checking
            // The colour goes into the working field, not straight to the vehicle, so only
            // SaveData commits it.
            this.VehicleColor = veh.VehicleColor;
            DrawButtonIcon(buttonColor, veh.VehicleColor);
            int extra = netFlexGridActivityTimes.Height;
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes, veh.ActivityTimes, 
                SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.Simple, true, 60, false, null);
            // Grows the panel to fit every row the table created: rows times displayed row height,
            // minus the designer height captured before the table was built. E.g. 3 rows of 17
            // against a 24 high grid gives 51 - 24 = 27 extra pixels.
            extra = this.netFlexGridActivityTimes.Rows[0].HeightDisplay * this.netFlexGridActivityTimes.Rows.Count - extra;
            // Lets the grid grow to its new row total, plus a 4 pixel margin in width and height.
            this.netFlexGridActivityTimes.SetMaximumSize(new System.Drawing.Size(this.netFlexGridActivityTimes.Width + 4, this.netFlexGridActivityTimes.Height + extra + 4));
            this.panelActivityTimes1.Height += extra;
            this.Height += extra;
            // OriginalHeight includes the grid growth so it stays the panel's full height after
            // the activity rows are added.
            OriginalHeight += extra;
            netFlexGridActivityTimes.OnRowColChanged();

            textBoxPrepareTime.Value = veh.MobilizationTimes[0] / 60; // convert to minutes
            textBoxVehicleHours.Value = veh.VehicleHours;
            textBoxGeneralAvailability.Value = veh.GeneralAvailability;
            // These refresh the info labels and the green button colours from the vehicle's
            // current pools, performance and availability.
            SetResourcePoolInfo();
            SetTimePerformance();
            SetGeneralAvailability();
            // Setting Checked raises CheckedChanged, which enables or disables the matching label
            // and picker; its dirty call is suppressed here.
            checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
            // The start date is set before the end date. If the stored start is later than the end
            // picker's current value, the start handler first pushes the end picker forward. The
            // next line then overwrites the end picker with the real end date.
            dateTimePickerStartDate.Value = ThisVehicle.StartDate;
            checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
            // The end picker shows the stored end date minus one day; SaveData adds the day back,
            // so the picker holds the last inclusive day while the vehicle stores the exclusive
            // boundary. E.g. stored 11 March shows 10 March. Change both sides together or the
            // date drifts by a day on every load and save.
            dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1);
            this.CheckWorkRules();
            EnableDirtyFlag = true; // end veto trick
		}

        /// <summary>
        /// Both a null list and an empty list show the text for no pool.
        /// </summary>
        private void SetResourcePoolInfo()
        {
            if (ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)
                labelResourceInfo.Text = "Resource pool used";
            else
                labelResourceInfo.Text = "No resource pool used";
        }

		/// <summary>
		/// Fills the tips for the panel itself and for the three numeric boxes only.
		/// </summary>
		protected void SetToolTips(ToolTip toolTip)
		{
			toolTip.SetToolTip(this, "Cable bolter properties");
			toolTip.SetToolTip(this.textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
            toolTip.SetToolTip(this.textBoxPrepareTime, "Preparation time (and demobilization)");
            toolTip.SetToolTip(this.textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
		}

        /// <summary>
        /// Paints a 16 by 16 bitmap of the colour as the button image so the button shows the
        /// current vehicle colour.
        /// </summary>
        private void DrawButtonIcon(Button btn, Color col)
        {
            // The 16 by 16 bitmap is filled 15 by 15 from the origin, so its right column and
            // bottom row keep the bitmap's initial transparent colour.
            Bitmap b = new Bitmap(16, 16);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);
            using (Brush brush = new System.Drawing.SolidBrush(col))
            {
                g.FillRectangle(brush, 0, 0, 15, 15);
            }
            btn.Image = b;
            btn.Refresh();
        }

        /// <summary>
        /// Returns true only when the dialog is confirmed; cancelling leaves col unchanged.
        /// </summary>
        private bool ChangeColor(ref Color col)
        {
            ColorDialog dia = new ColorDialog();
            dia.Color = col;
            if (dia.ShowDialog() == DialogResult.OK)
            {
                col = dia.Color;
                // buttonColor_Click also calls ControlValueChanged after this returns true. A
                // confirmed pick therefore calls DirtyCallback twice when EnableDirtyFlag is true.
                ControlValueChanged(null,null);
                return true;
            }
            return false;
        }
        #region Properties
        /// <summary>
        /// Shows or hides the advanced panel and, when pools exist, the resource panel, changing
        /// Height by their combined height. For example, 112 + 56 = 168 pixels with pools and 112
        /// without.
        /// </summary>
        public override bool ShowAdvancedControls
        {
            set
            {
                // Height is only changed when the state actually flips, so setting the same value
                // twice does not grow or shrink the panel twice.
                if (value != showAdvancedControls)
                {
                    int diff = panelAdvanced.Height;
                    // The resource panel counts toward the height only when pools exist, matching
                    // Init, which already hid it and removed its height otherwise.
                    if (DataStorage.Instance.ResourcePools != null)
                    {
                        diff += panelResource.Height;
                        this.panelResource.Visible = value;
                    }
                    panelAdvanced.Visible = value;
                    if (value == true) Height += diff; else Height -= diff;
                    base.ShowAdvancedControls = value;
                }
            }
            get
            {
                return base.ShowAdvancedControls;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Shared handler for the numeric boxes. It ignores its arguments, which lets ChangeColor
        /// pass nulls.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (this.EnableDirtyFlag) this.DirtyCallback();
        }
        /// <summary>
        /// Makes no dirty call itself; any marking is left to PMCallback.
        /// </summary>
        private void buttonEditPM_Click(object sender, EventArgs e)
        {
            PMCallback();
        }
        /// <summary>
        /// Wired to both AfterEdit and CellChanged, so one grid edit can call DirtyCallback more
        /// than once.
        /// </summary>
        private void GridValueChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (this.EnableDirtyFlag) this.DirtyCallback();
        }
        /// <summary>
        /// The form receives the vehicle itself. The panel only flags dirty when the form closes
        /// with OK and reports a change.
        /// </summary>
        private void buttonEditTimeAffection_Click(object sender, EventArgs e)
        {
            TimeAffectionForm f = new TimeAffectionForm(ThisVehicle);
            if (f.ShowDialog() == DialogResult.OK)
            {
                if (f.Dirty) DirtyCallback();
            }	
        }

        /// <summary>
        /// The checkbox enables both the start label and the start picker, so a cleared box greys
        /// out the date.
        /// </summary>
        private void checkBoxUseStartDate_CheckedChanged(object sender, EventArgs e)
        {
            this.labelStartDate.Enabled = this.dateTimePickerStartDate.Enabled = this.checkBoxUseStartDate.Checked;
            if (this.EnableDirtyFlag) this.DirtyCallback();
        }

        private void checkBoxUseEndDate_CheckedChanged(object sender, EventArgs e)
        {
            this.labelEndDate.Enabled = this.dateTimePickerEndDate.Enabled = this.checkBoxUseEndDate.Checked;
            if (this.EnableDirtyFlag) this.DirtyCallback();
        }

        private void dateTimePickerStartDate_ValueChanged(object sender, EventArgs e)
        {
            // Keeps start no later than end by moving the other picker; that change raises the
            // other handler, whose check then finds the order valid and stops.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
                this.dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
            if (this.EnableDirtyFlag) this.DirtyCallback();
        }

        /// <summary>
        /// Mirrors the start handler: a new end date earlier than the start pulls the start back to
        /// it.
        /// </summary>
        private void dateTimePickerEndDate_ValueChanged(object sender, EventArgs e)
        {
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
                this.dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
            if (this.EnableDirtyFlag) this.DirtyCallback();
        }

        /// <summary>
        /// The sender is cast to Button, so this handler may only be wired to a button.
        /// </summary>
        private void buttonColor_Click(object sender, EventArgs e)
        {
            if (ChangeColor(ref this.VehicleColor))
            {
                DrawButtonIcon((Button)sender, this.VehicleColor);
                this.ControlValueChanged(sender, e);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallCableBoltVehicle));
            this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelPrepareTime = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.buttonColor = new System.Windows.Forms.Button();
            this.panelActivityTimes1 = new System.Windows.Forms.Panel();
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
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            this.panelTop.SuspendLayout();
            this.panelActivityTimes1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            this.panelAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
            this.panelResource.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelTimePerformance.SuspendLayout();
            this.panelWorkRules.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.Location = new System.Drawing.Point(121, 4);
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
            // panelTop
            // 
            this.panelTop.Controls.Add(this.buttonColor);
            this.panelTop.Controls.Add(this.textBoxPrepareTime);
            this.panelTop.Controls.Add(this.labelPrepareTime);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(232, 32);
            this.panelTop.TabIndex = 4;
            // 
            // buttonColor
            // 
            this.buttonColor.Location = new System.Drawing.Point(205, 3);
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new System.Drawing.Size(24, 23);
            this.buttonColor.TabIndex = 45;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // panelActivityTimes1
            // 
            this.panelActivityTimes1.Controls.Add(this.labelActivityTimes);
            this.panelActivityTimes1.Controls.Add(this.netFlexGridActivityTimes);
            this.panelActivityTimes1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActivityTimes1.Location = new System.Drawing.Point(0, 32);
            this.panelActivityTimes1.Name = "panelActivityTimes1";
            this.panelActivityTimes1.Size = new System.Drawing.Size(232, 56);
            this.panelActivityTimes1.TabIndex = 11;
            // 
            // labelActivityTimes
            // 
            this.labelActivityTimes.Location = new System.Drawing.Point(0, 8);
            this.labelActivityTimes.Name = "labelActivityTimes";
            this.labelActivityTimes.Size = new System.Drawing.Size(232, 16);
            this.labelActivityTimes.TabIndex = 0;
            this.labelActivityTimes.Text = "Cable bolting activity times (min / length meter):";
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
            this.netFlexGridActivityTimes.StyleInfo = ((string)(resources.GetObject("netFlexGridActivityTimes.StyleInfo")));
            this.netFlexGridActivityTimes.TabIndex = 0;
            this.netFlexGridActivityTimes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            this.netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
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
            this.panelAdvanced.Location = new System.Drawing.Point(0, 88);
            this.panelAdvanced.Name = "panelAdvanced";
            this.panelAdvanced.Size = new System.Drawing.Size(232, 112);
            this.panelAdvanced.TabIndex = 14;
            // 
            // buttonGeneralAvailability
            // 
            this.buttonGeneralAvailability.Location = new System.Drawing.Point(206, 86);
            this.buttonGeneralAvailability.Name = "buttonGeneralAvailability";
            this.buttonGeneralAvailability.Size = new System.Drawing.Size(23, 20);
            this.buttonGeneralAvailability.TabIndex = 11;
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
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(141, 86);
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
            this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(0, 91);
            this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
            this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 16);
            this.labelGeneralVehicleAvailability.TabIndex = 10;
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
            this.label2.TabIndex = 5;
            this.label2.Text = "Impact of machine wear:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "Vehicle hours:";
            // 
            // textBoxVehicleHours
            // 
            this.textBoxVehicleHours.Location = new System.Drawing.Point(160, 61);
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
            this.buttonEditPM.Location = new System.Drawing.Point(160, 5);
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
            this.panelResource.Location = new System.Drawing.Point(0, 200);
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
            this.panel1.Location = new System.Drawing.Point(0, 256);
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
            this.panelTimePerformance.Location = new System.Drawing.Point(0, 350);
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
            this.panelWorkRules.Location = new System.Drawing.Point(0, 406);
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
            // PropertySmallCableBoltVehicle
            // 
            this.Controls.Add(this.panelWorkRules);
            this.Controls.Add(this.panelTimePerformance);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelResource);
            this.Controls.Add(this.panelAdvanced);
            this.Controls.Add(this.panelActivityTimes1);
            this.Controls.Add(this.panelTop);
            this.Name = "PropertySmallCableBoltVehicle";
            this.Size = new System.Drawing.Size(232, 489);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelActivityTimes1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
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

        private void buttonResourcePools_Click(object sender, EventArgs e)
        {
            // The form receives the model and the vehicle's current pool list and returns the
            // edited list in ConfiguredList.
            ResourcePoolsForm f = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, this.ThisVehicle.ResourcePools);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The pools are written to the vehicle at once, not in SaveData, and the panel is
                // flagged dirty.
                if (f.Dirty) { ThisVehicle.ResourcePools = f.ConfiguredList; this.DirtyCallback(); SetResourcePoolInfo(); }
            }
        }

        private void buttonEditTimePerformance_Click(object sender, EventArgs e)
        {
            // A new ChangeList is only stored on the vehicle when the form reports a change, so
            // cancelling leaves a null performance null.
            SyvoLia.Baseclasses.ChangeList tp = ThisVehicle.TimePerformance;
            if (tp == null)
                tp = new SyvoLia.Baseclasses.ChangeList();
            // The form gets the dirty callback wrapped in a new delegate, so it can flag the panel
            // while it is open.
            TimePerformanceForm f = new TimePerformanceForm(tp, TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(this.DirtyCallback));
            if (f.ShowDialog() == DialogResult.OK)
                if (f.Dirty) { ThisVehicle.TimePerformance = tp; this.SetTimePerformance(); }
        }
        /// <summary>
        /// Also called from LoadData, so the label and button colour match the vehicle when the
        /// panel opens.
        /// </summary>
        private void SetTimePerformance()
        {
            // The green button marks a configured performance; it needs an enabled list with at
            // least one entry.
            if (ThisVehicle.TimePerformance != null && ThisVehicle.TimePerformance.Enable && ThisVehicle.TimePerformance.Count > 0)
            {
                labelPerformanceInfo.Text = "Time performance configured";
                buttonEditTimePerformance.BackColor = System.Drawing.Color.LightGreen;
            }
            else
            {
                labelPerformanceInfo.Text = "No time performance";
                buttonEditTimePerformance.BackColor = System.Drawing .Color.FromKnownColor( KnownColor.Control);
            }
        }

        private void buttonGeneralAvailability_Click(object sender, EventArgs e)
        {
            // As with time performance, a new changer is only kept when the form reports a change.
            SyvoLia.Baseclasses.GeneralAvailabilityChanger change = ThisVehicle.AdvancedGeneralAvailability;
            if (change == null)
                change = new SyvoLia.Baseclasses.GeneralAvailabilityChanger();
            // The form edits the changer object it is given; the panel adds no dirty call of its
            // own here.
            GeneralAvailabilityForm f = new GeneralAvailabilityForm(change, new DirtyDelegate(this.DirtyCallback));
            if (f.ShowDialog() == DialogResult.OK)
                if (f.Dirty) { ThisVehicle.AdvancedGeneralAvailability = change; this.SetGeneralAvailability(); }
        }
        /// <summary>
        /// The availability button turns green only for a changer that exists, is enabled and has
        /// at least one entry. Otherwise it goes back to the system control colour.
        /// </summary>
        private void SetGeneralAvailability()
        {
            if (ThisVehicle.AdvancedGeneralAvailability != null && ThisVehicle.AdvancedGeneralAvailability.Enable
                && ThisVehicle.AdvancedGeneralAvailability.Count > 0)
            { buttonGeneralAvailability.BackColor = System.Drawing.Color.LightGreen; }
            else { buttonGeneralAvailability.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.Control); }
        }

        private void buttonEditWorkRules_Click(object sender, EventArgs e)
        {
            // Work rules are written to the vehicle immediately and the panel is flagged dirty;
            // the info label is refreshed afterwards.
            WorkConstraintForm f = new WorkConstraintForm(ThisVehicle.WorkRules);
            if (f.ShowDialog() == DialogResult.OK)
                if (f.Dirty) { ThisVehicle.WorkRules = f.WorkRules; this.DirtyCallback(); CheckWorkRules(); }
        }
        /// <summary>
        /// Unlike the performance and availability checks, this one looks only at whether the rules
        /// exist and are enabled, not at a count.
        /// </summary>
        private void CheckWorkRules()
        {
            if (this.ThisVehicle.WorkRules != null && ThisVehicle.WorkRules.Enabled)
                this.labelWorkRulesInfo.Text = "Work rule exist";
            else
                this.labelWorkRulesInfo.Text = "No work rules exists";
        }
    }
}
