/*
 * Edits the settings of one GraphicOtherVehicle inside a property dialog: display colour, an
 * activity-time grid, preparation time, vehicle hours, availability, optional start and end dates,
 * resource pools, time performance and work rules. The constructor builds the controls, Init hides
 * panels according to global DataStorage state, LoadData copies the vehicle's values into the
 * controls and SaveData copies them back. Value-change handlers report edits through
 * DirtyCallback, gated by EnableDirtyFlag so that filling the controls is not counted as an edit.
 * The sub-dialog buttons write their results to the vehicle as soon as a dialog is confirmed with
 * changes, while colour, numbers and dates wait for SaveData. Because the panels are docked to the
 * top, the control's own height is adjusted whenever a panel is hidden or shown or the grid grows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;

using NETFlexGrid;
using SyvoLia.Baseclasses;
using MineSimulator.Dialog_boxes;
using DriveDevelopment;
using static SyvoLia.Baseclasses.Activity;




namespace SimDataStorage.PropertyBoxes
{
   /// <summary>
    /// PropertySmallOther is one of the property control to be used in the ShapeProperty dialog.
    /// They modifies the different vehicle properties, such as the time aspects like PM 
    /// and vehicle availability but also how to show on the p2 drawing, like the color.
    /// </summary>  
    public class PropertySmallOther : PropertyBox
    { 
        /// <summary>
        /// To save us from the cast
        /// </summary>
        private GraphicOtherVehicle ThisVehicle = null;
        /// <summary>
        /// Called by the PM edit button; the PM data is edited in whatever this delegate opens, not
        /// in this control.
        /// </summary>
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback = null;
        /// <summary>
        /// Called without a null check by the change handlers and by the dialog buttons, so it must
        /// be supplied whenever dirty reporting can fire.
        /// </summary>
        private DirtyDelegate DirtyCallback = null;
#region controls
        private Panel panelPreparation;
        private Label labelPrepareTime;
		/// <summary>
		/// Shows the first mobilization time in whole minutes, while the vehicle keeps it in
		/// seconds.
		/// </summary>
		public C1NumericEdit textBoxPrepareTime;
        private Panel panelAdvanced;
        private C1NumericEdit textBoxGeneralAvailability;
        private Label labelGeneralVehicleAvailability;
        private Button buttonEditTimeAffection;
        private Label label2;
        private Label label3;
        private C1NumericEdit textBoxVehicleHours;
        private Label label1;
        private Button buttonEditPM;
        private Panel panelResource;
        private Label labelResourceInfo;
        private Button buttonResourcePools;
        private Label labelResourcePool;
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

        private System.ComponentModel.Container components = null;
        #endregion 
        private Panel panelActivityTimes1;
        private System.Windows.Forms.Label labelActivityTimes;
        /// <summary>
        /// Filled by CreateActivityTimeTable in LoadData and read back by VerifyActivityTable and
        /// SaveActivityTable in SaveData.
        /// </summary>
        public NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
		private System.Windows.Forms.Panel panelWorkRules;
        private Label labelWorkRulesInfo;
        private Button buttonEditWorkRules;
		private Label labelWorkRules;

        /// <summary>
        /// Working copy of the colour, set from the vehicle in LoadData and changed by the colour
        /// dialog.
        /// </summary>
        private Color VehicleColor; 

        /// <summary>
        /// Checked by the value-change handlers before they call DirtyCallback; the pool, work rule
        /// and time affection buttons call DirtyCallback without checking it.
        /// </summary>
        private bool EnableDirtyFlag = true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="veh"></param>
        public PropertySmallOther(GraphicOtherVehicle veh, DirtyDelegate dirtyCallback, 
            ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
        {
            // Dirty reporting stays off while the designer controls are built and initialised, so
            // their change events do not mark the vehicle as modified.
            EnableDirtyFlag = false;

            // Must come before Init and LoadData, which read panel heights and fill controls
            // created here.
            InitializeComponent();
            DirtyCallback = dirtyCallback;
            PMCallback = pmCallback;
            // Runs before ThisVehicle is set, so it can use only global DataStorage state, which
            // is all it reads.
            Init(); 

            // ThisVehicle must be set before LoadData, because the helpers LoadData calls read
            // ThisVehicle rather than the veh argument.
            ThisVehicle = veh;
            EnableDirtyFlag = true;

            // LoadData turns dirty reporting off again and back on at its end, so filling the
            // controls does not report changes.
            LoadData(veh);
            // Tool tips are set only when none is yet registered for this control on the shared
            // ToolTip.
            if (toolTip != null && toolTip.GetToolTip(this) == "")
            {
                SetToolTips(toolTip);
            }
        }
        
        /// <summary>
        /// Releases the designer component container on an explicit dispose, then lets the base
        /// class release the control and its child controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// To init some additional objects
        /// </summary>
        private void Init()
        {
            // Without global resource pools the resource panel is hidden and its height removed
            // from this control, so the docked panels below move up.
            if (DataStorage.Instance.ResourcePools == null)
            {
                panelResource.Visible = false;
                this.Height -= panelResource.Height;
            }

            // Work rules are shown only when TESTNEWSHIFT is set.
            if (DataStorage.Instance.TESTNEWSHIFT == false)
            {
                this.panelWorkRules.Visible = false;
            }
        }

        /// <summary>
        /// Saves data to linked object
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public override bool SaveData(out string error)
        {
            error = "";

            // Nothing is written back unless LoadData has filled the controls.
            if (DataLoaded)
            {
                
				string IncorrectIndata;
				// A failed check only adds a line to error; the rest of the save still runs and
				// true is returned.
				if (!DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out IncorrectIndata))
                    error += IncorrectIndata + "\n";

                // The colour comes from the working copy, which holds the last colour confirmed in
                // the dialog.
                ThisVehicle.VehicleColor = VehicleColor;

                // The 60 matches the factor passed to CreateActivityTimeTable in LoadData, so grid
                // minutes and stored times use the same scale.
                DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes, ActivityTimeTypeEnum.Null, 60, null);

                // Convert.ToInt32 rounds a fractional value to the nearest integer, with halves
                // going to the even number, so 2.5 is stored as 2 and 3.5 as 4.
                ThisVehicle.VehicleHours = System.Convert.ToInt32(textBoxVehicleHours.Value);
                // The edit box's validation interval allows 1 to 100, and its custom format shows
                // whole numbers.
                ThisVehicle.GeneralAvailability = System.Convert.ToInt32(textBoxGeneralAvailability.Value);
                // Only the first mobilization time is edited here; other entries of the array are
                // left as they are.
                ThisVehicle.MobilizationTimes[0] = System.Convert.ToInt32(textBoxPrepareTime.Value) * 60; // transform minutes into seconds

				// Both dates are copied whatever the check boxes say; the check box states go into
				// UseStartDate and UseEndDate beside them.
				ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
				ThisVehicle.StartDate = dateTimePickerStartDate.Value;
				ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
				// Adds back the day removed in LoadData, so the stored end date lies one day past
				// the date picked in the panel.
				ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1);

				ThisVehicle.ModifiedNotSaved = false;					
            }

            // The result is true on every path, including when nothing was loaded, so problems
            // reach the caller only through error.
            return true;
        }

        
        /// <summary>
        /// Load data from linked object to GUI
        /// </summary>
        /// <param name="veh"></param>
        private void LoadData(GraphicOtherVehicle veh)
        {        
            // Set before anything else, so from here on SaveData writes the controls back to the
            // vehicle.
            DataLoaded = true;
            EnableDirtyFlag = false;

            VehicleColor = veh.VehicleColor; 
            // The button image shows the same colour as the working copy.
            this.DrawButtonIcon(buttonColor, veh.VehicleColor);


            // The grid's designer height is captured first so the difference to its filled height
            // (row height times row count) can be added to the grid, its panel and this control.
            // Example: 5 rows of 17 px against a 24 px grid gives 85 - 24 = 61 px extra.
            int singleGridHeightChange = netFlexGridActivityTimes.Height;

            // Rebuilds the grid rows from the vehicle's activity times with the minutes factor of
            // 60; the row count it leaves drives the height change below.
            DataStorage.Instance.CreateActivityTimeTable(this.netFlexGridActivityTimes, veh.ActivityTimes, ActivityTimeTypeEnum.Null, true, 60, false, null);

            // Assumes at least one row; Rows[0] is read to get the row height.
            singleGridHeightChange = netFlexGridActivityTimes.Rows[0].HeightDisplay  * netFlexGridActivityTimes.Rows.Count - singleGridHeightChange;
            
            // The size limit allows for the grown grid plus a 4 px margin; with a 224x24 grid and
            // a change of 61 px, the limit becomes 228x89.
            netFlexGridActivityTimes.SetMaximumSize(new System.Drawing.Size(netFlexGridActivityTimes.Width + 4 , netFlexGridActivityTimes.Height + singleGridHeightChange + 4));
            panelActivityTimes1.Height += singleGridHeightChange;
            this.Height += singleGridHeightChange;
            // Lets the grid react to its new size and content after the table is rebuilt.
            netFlexGridActivityTimes.OnRowColChanged();

            // Any change events these assignments raise are ignored, because EnableDirtyFlag is
            // false at this point.
            textBoxVehicleHours.Value = veh.VehicleHours;
            textBoxGeneralAvailability.Value = veh.GeneralAvailability;
            // Mobilization time is held in seconds and shown in whole minutes. The division is
            // integer division, so seconds are truncated before Floor; 150 s shows as 2 min and
            // saves back as 120 s.
            textBoxPrepareTime.Value = System.Convert.ToInt32(System.Math.Floor((double)(veh.MobilizationTimes[0]/60)));


            // Refresh the pool label, the time performance label and button, and the availability
            // button from the vehicle's current state.
            SetResourcePoolInfo(); 
            SetTimePerformance();
            SetGeneralAvailability(); 
			// Setting Checked fires CheckedChanged only when the value changes; the designer
			// starts both boxes unticked with their pickers disabled, so a vehicle with the flag
			// off leaves them disabled.
			this.checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
			// The picker handlers clamp each other, so setting the start date can push the end
			// picker forward. The end value set next then applies, and if it lies before the start
			// date it pulls the start picker back to it.
			this.dateTimePickerStartDate.Value = ThisVehicle.StartDate;
			this.checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
			// The stored end date is one day past the date shown, so the picker shows the last
			// included day; SaveData adds the day back. Keep both sides in step or the end date
			// drifts by a day on every load and save.
			this.dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1);

			// Sets the work rule label from the vehicle's current rules.
			CheckWorkRules();

            EnableDirtyFlag = true;
        } // LoadData

        /// <summary>
        /// Shows only whether the vehicle has any pool at all; a null list and an empty list both
        /// read as no pool.
        /// </summary>
        private void SetResourcePoolInfo()
        {
            if (ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)
            {
                labelResourceInfo.Text = "Resource pool used";
            }
            else
            {
                labelResourceInfo.Text = "No resource pool used";
            }
        }

        /// <summary>
        /// Sets tool tip
        /// </summary>
        /// <param name="toolTip"></param>
        protected void SetToolTips(ToolTip toolTip)
        {
            toolTip.SetToolTip(this, "Other vehicle type properties");
            
            toolTip.SetToolTip(textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
            toolTip.SetToolTip(textBoxPrepareTime, "Preparation time (and demobilization)");
            toolTip.SetToolTip(textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");

        }

        private void DrawButtonIcon(Button btn, Color col)
        {
            Bitmap bitmap;             
            // A 16x16 bitmap filled with the colour is used as the button image; it is replaced on
            // each colour change.
            bitmap = new Bitmap(16, 16);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            using(Brush brush = new SolidBrush(col))
            {
                // With width and height 15, FillRectangle covers pixels 0 to 14, so the last row
                // and column of the 16x16 bitmap stay unpainted.
                graphics.FillRectangle(brush, 0, 0, 15, 15);
            }
            btn.Image = bitmap;
            btn.Refresh(); 
        }

        /// <summary>
        /// Returns true only when the user confirms the dialog; col is changed only then.
        /// </summary>
        private bool ChangeColor(ref Color col)
        {
            // The dialog opens preset to the current colour.
            ColorDialog cd = new ColorDialog();
            cd.Color = col; 
            if(cd.ShowDialog() == DialogResult.OK)
            {
                col = cd.Color; 
                // Reports dirty here with null arguments; buttonColor_Click calls
                // ControlValueChanged again after a confirmed choice, so one colour change reports
                // dirty twice.
                ControlValueChanged(null, null); 
                return true; 
            }
            return false; 
        }

        /// <summary>
        /// Shows or hides advanced controls in the panel
        /// </summary>
        public override bool ShowAdvancedControls
        {
            get
            {
                // Reads the stored state from the base class, which the setter below updates
                // through the base setter.
                return base.ShowAdvancedControls;
            }
            set
            {
                // Nothing happens when the value is unchanged, so the height is never added or
                // removed twice.
                if (value != showAdvancedControls)
                {
                    // The height change covers the advanced panel plus, when global resource pools
                    // exist, the resource panel, which is shown and hidden with it.
                    int heightChange = panelAdvanced.Height;

                    if (DataStorage.Instance.ResourcePools != null)
                    {
                        heightChange += panelResource.Height;
                        panelResource.Visible = value;
                    }

                    panelAdvanced.Visible = value;
                    

                    // Example with global pools present: hiding removes 120 + 56 = 176 px of
                    // designer height, and showing adds the same amount back.
                    if (value)
                    {
                        this.Height += heightChange;
                    }
                    else
                    {
                        this.Height -= heightChange;
                    }
                    base.ShowAdvancedControls = value;
                }


            }
        }

        #region event handlers
        /// <summary>
        /// Shared handler for the numeric edits' change events and for a confirmed colour choice.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // Change events raised while loading are ignored through EnableDirtyFlag.
            if(this.EnableDirtyFlag)
            {
                DirtyCallback(); 
            }
        }

        /// <summary>
        /// Reports a finished grid edit in the same way as the value-change handlers.
        /// </summary>
        private void netFlexGridActivityTimes_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if(this.EnableDirtyFlag)
            {
                DirtyCallback(); 
            }
        }

        /// <summary>
        /// Only hands PM editing to the delegate; no dirty report is made here.
        /// </summary>
        private void buttonEditPM_Click(object sender, System.EventArgs e)
        {
            PMCallback();
        }


#endregion

        /// <summary>
        /// The chained assignment enables or disables the label and the picker together, following
        /// the check box state.
        /// </summary>
        private void checkBoxUseStartDate_CheckedChanged(object sender, System.EventArgs e)
		{
			this.labelStartDate.Enabled = this.dateTimePickerStartDate.Enabled = this.checkBoxUseStartDate.Checked;
            if(this.EnableDirtyFlag)
            {
                DirtyCallback(); 
            }
		}

		/// <summary>
		/// Same rule as the start date check box, applied to the end date label and picker.
		/// </summary>
		private void checkBoxUseEndDate_CheckedChanged(object sender, System.EventArgs e)
		{
            this.labelEndDate.Enabled = this.dateTimePickerEndDate.Enabled = this.checkBoxUseEndDate.Checked;
            if(this.EnableDirtyFlag)
            {
                DirtyCallback(); 
            }
		}

		private void dateTimePickerStartDate_ValueChanged(object sender, System.EventArgs e)
		{
			// Keeps the start date no later than the end date. Setting the other picker fires its
			// own handler, whose check then fails, so the two handlers do not loop.
			if(dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
				dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
            if(this.EnableDirtyFlag)
            {
                DirtyCallback();
            }

		}

		private void dateTimePickerEndDate_ValueChanged(object sender, System.EventArgs e)
		{
			// Mirror of the start date rule: the start date is pulled back so it never passes the
			// end date.
			if(dateTimePickerEndDate.Value < dateTimePickerStartDate.Value)
				dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
            if(this.EnableDirtyFlag)
            {
                DirtyCallback();
            }
		}

		/// <summary>
		/// The form receives the vehicle object itself. This handler only reports dirty, and only
		/// when the form returns OK with Dirty set.
		/// </summary>
		private void buttonEditTimeAffection_Click(object sender, System.EventArgs e)
		{
			TimeAffectionForm Affection=new TimeAffectionForm(this.ThisVehicle);
			if(Affection.ShowDialog()==DialogResult.OK)
			{
				if(Affection.Dirty)
					this.DirtyCallback();
			}
			
		}

		/// <summary>
		/// The dialog is given the graphic model and the vehicle's current pool list.
		/// </summary>
		private void buttonResourcePools_Click(object sender, System.EventArgs e)
		{
			ResourcePoolsForm Pools = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);

			if(Pools.ShowDialog()== DialogResult.OK)
			{
				if(Pools.Dirty)
				{  
					// The configured list replaces the vehicle's pools straight away, not at
					// SaveData.
					ThisVehicle.ResourcePools = Pools.ConfiguredList;
					this.DirtyCallback(); 
					this.SetResourcePoolInfo(); 
				}
			}
			
			
		}
		/// <summary>
		/// Change color on button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonColor_Click(object sender, System.EventArgs e)
		{
			// VehicleColor is copied to the vehicle only in SaveData, so cancelling the panel
			// keeps the old colour.
			if(ChangeColor(ref VehicleColor))
			{
				DrawButtonIcon((Button)sender, VehicleColor);
				ControlValueChanged(sender, e);
			}
		}

		/// <summary>
		/// Wired to the grid's CellChanged event, so cell changes made while loading are ignored
		/// through EnableDirtyFlag.
		/// </summary>
		private void GridValueChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
            if (this.EnableDirtyFlag)
            {
                DirtyCallback();
            }
		}


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallOther));
			this.panelPreparation = new System.Windows.Forms.Panel();
			this.buttonColor = new System.Windows.Forms.Button();
			this.labelPrepareTime = new System.Windows.Forms.Label();
			this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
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
			this.panelActivityTimes1 = new System.Windows.Forms.Panel();
			this.labelActivityTimes = new System.Windows.Forms.Label();
            this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
			this.panelWorkRules = new System.Windows.Forms.Panel();
			this.labelWorkRulesInfo = new System.Windows.Forms.Label();
			this.buttonEditWorkRules = new System.Windows.Forms.Button();
			this.labelWorkRules = new System.Windows.Forms.Label();
			this.panelPreparation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
			this.panelAdvanced.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
			this.panelResource.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelTimePerformance.SuspendLayout();
			this.panelActivityTimes1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
			this.panelWorkRules.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelPreparation
			// 
			this.panelPreparation.Controls.Add(this.buttonColor);
			this.panelPreparation.Controls.Add(this.labelPrepareTime);
			this.panelPreparation.Controls.Add(this.textBoxPrepareTime);
			this.panelPreparation.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelPreparation.Location = new System.Drawing.Point(0, 0);
			this.panelPreparation.Name = "panelPreparation";
			this.panelPreparation.Size = new System.Drawing.Size(232, 40);
			this.panelPreparation.TabIndex = 17;
			// 
			// buttonColor
			// 
			this.buttonColor.Location = new System.Drawing.Point(206, 6);
			this.buttonColor.Name = "buttonColor";
			this.buttonColor.Size = new System.Drawing.Size(24, 23);
			this.buttonColor.TabIndex = 45;
			this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// labelPrepareTime
			// 
			this.labelPrepareTime.Location = new System.Drawing.Point(0, 11);
			this.labelPrepareTime.Name = "labelPrepareTime";
			this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
			this.labelPrepareTime.TabIndex = 0;
			this.labelPrepareTime.Text = "Preparation time(min):";
			// 
			// textBoxPrepareTime
			// 
			this.textBoxPrepareTime.Location = new System.Drawing.Point(136, 8);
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
			this.textBoxPrepareTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxPrepareTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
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
			this.panelAdvanced.Location = new System.Drawing.Point(0, 96);
			this.panelAdvanced.Name = "panelAdvanced";
			this.panelAdvanced.Size = new System.Drawing.Size(232, 120);
			this.panelAdvanced.TabIndex = 18;
			// 
			// buttonGeneralAvailability
			// 
			this.buttonGeneralAvailability.Location = new System.Drawing.Point(206, 87);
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
			this.textBoxGeneralAvailability.Location = new System.Drawing.Point(136, 87);
			this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
			this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																													  new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
			this.textBoxGeneralAvailability.Size = new System.Drawing.Size(64, 20);
			this.textBoxGeneralAvailability.TabIndex = 3;
			this.textBoxGeneralAvailability.Tag = null;
			this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxGeneralAvailability.Value = 0;
			this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxGeneralAvailability.TextChanged += new System.EventHandler(this.ControlValueChanged);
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
			this.buttonEditTimeAffection.Location = new System.Drawing.Point(168, 34);
			this.buttonEditTimeAffection.Name = "buttonEditTimeAffection";
			this.buttonEditTimeAffection.Size = new System.Drawing.Size(64, 24);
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
			this.label3.Location = new System.Drawing.Point(0, 67);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 16);
			this.label3.TabIndex = 12;
			this.label3.Text = "Vehicle hours:";
			// 
			// textBoxVehicleHours
			// 
			this.textBoxVehicleHours.Location = new System.Drawing.Point(168, 64);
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
			this.textBoxVehicleHours.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxVehicleHours.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Preventive maintenance:";
			// 
			// buttonEditPM
			// 
			this.buttonEditPM.Location = new System.Drawing.Point(168, 8);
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
			this.panelResource.Location = new System.Drawing.Point(0, 216);
			this.panelResource.Name = "panelResource";
			this.panelResource.Size = new System.Drawing.Size(232, 56);
			this.panelResource.TabIndex = 19;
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
			this.panel1.Location = new System.Drawing.Point(0, 272);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(232, 94);
			this.panel1.TabIndex = 20;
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
			this.panelTimePerformance.Location = new System.Drawing.Point(0, 366);
			this.panelTimePerformance.Name = "panelTimePerformance";
			this.panelTimePerformance.Size = new System.Drawing.Size(232, 56);
			this.panelTimePerformance.TabIndex = 21;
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
			// panelActivityTimes1
			// 
			this.panelActivityTimes1.Controls.Add(this.labelActivityTimes);
			this.panelActivityTimes1.Controls.Add(this.netFlexGridActivityTimes);
			this.panelActivityTimes1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelActivityTimes1.Location = new System.Drawing.Point(0, 40);
			this.panelActivityTimes1.Name = "panelActivityTimes1";
			this.panelActivityTimes1.Size = new System.Drawing.Size(232, 56);
			this.panelActivityTimes1.TabIndex = 22;
			// 
			// labelActivityTimes
			// 
			this.labelActivityTimes.Location = new System.Drawing.Point(0, 8);
			this.labelActivityTimes.Name = "labelActivityTimes";
			this.labelActivityTimes.Size = new System.Drawing.Size(208, 16);
			this.labelActivityTimes.TabIndex = 0;
			this.labelActivityTimes.Text = "Blast activity times (min):";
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
			this.netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
			// 
			// panelWorkRules
			// 
			this.panelWorkRules.Controls.Add(this.labelWorkRulesInfo);
			this.panelWorkRules.Controls.Add(this.buttonEditWorkRules);
			this.panelWorkRules.Controls.Add(this.labelWorkRules);
			this.panelWorkRules.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelWorkRules.Location = new System.Drawing.Point(0, 422);
			this.panelWorkRules.Name = "panelWorkRules";
			this.panelWorkRules.Size = new System.Drawing.Size(232, 51);
			this.panelWorkRules.TabIndex = 23;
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
			// PropertySmallOther
			// 
			this.Controls.Add(this.panelWorkRules);
			this.Controls.Add(this.panelTimePerformance);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelResource);
			this.Controls.Add(this.panelAdvanced);
			this.Controls.Add(this.panelActivityTimes1);
			this.Controls.Add(this.panelPreparation);
			this.Name = "PropertySmallOther";
			this.Size = new System.Drawing.Size(232, 475);
			this.panelPreparation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
			this.panelAdvanced.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
			this.panelResource.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panelTimePerformance.ResumeLayout(false);
			this.panelActivityTimes1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
			this.panelWorkRules.ResumeLayout(false);
			this.ResumeLayout(false);

		}

        private void buttonEditTimePerformance_Click(object sender, System.EventArgs e)
        {
            // When the vehicle has no time performance yet, a new list is edited and stored on the
            // vehicle only if the dialog is confirmed and reports changes.
            ChangeList changer = ThisVehicle.TimePerformance; 
            if(changer == null)
            {
                changer = new ChangeList(); 
            }
   
            // The form also receives DirtyCallback, wrapped in a new DirtyDelegate.
            TimePerformanceForm performanceForm = new TimePerformanceForm(changer, TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(this.DirtyCallback));
            if(performanceForm.ShowDialog() == DialogResult.OK)
            {
                if(performanceForm.Dirty)
                {
                    // When the vehicle already had a list, this assigns the same object back; only
                    // a newly created list changes the reference.
                    ThisVehicle.TimePerformance = changer; 
                    // Refreshes the label and the button colour after the change.
                    SetTimePerformance(); 
                }
            }
        }

        private void SetTimePerformance()
        {
            // Counts as configured only when the list exists, is enabled and holds at least one
            // entry.
            if(ThisVehicle.TimePerformance != null && ThisVehicle.TimePerformance.Enable && ThisVehicle.TimePerformance.Count > 0)
            {
                this.labelPerformanceInfo.Text = "Time performance configured"; 
                // LightGreen marks the edit button as configured, and the else branch returns it
                // to the system control colour.
                this.buttonEditTimePerformance.BackColor = Color.LightGreen; 
            }
            else
            {
                this.labelPerformanceInfo.Text = "No time performance"; 
                this.buttonEditTimePerformance.BackColor = Color.FromKnownColor(KnownColor.Control); 
            }
        }

        private void buttonGeneralAvailability_Click(object sender, System.EventArgs e)
        {
            // Same pattern as time performance: a new changer is assigned to the vehicle only on a
            // confirmed, dirty dialog.
            GeneralAvailabilityChanger changer = ThisVehicle.AdvancedGeneralAvailability; 
            if(changer == null)
            {
                changer = new GeneralAvailabilityChanger();
            }

            // Hands the delegate to the form in the same way as the time performance form.
            GeneralAvailabilityForm availabilityForm = new GeneralAvailabilityForm(changer, new DirtyDelegate(this.DirtyCallback));
            if(availabilityForm.ShowDialog() == DialogResult.OK)
            {
                if(availabilityForm.Dirty)
                {
                    // As with time performance, an existing changer is assigned back as the same
                    // object.
                    ThisVehicle.AdvancedGeneralAvailability = changer; 
                    SetGeneralAvailability(); 
                }
            }
        }

        private void SetGeneralAvailability()
        {
            // The button is highlighted only when the changer exists, is enabled and holds at
            // least one entry.
            if(ThisVehicle.AdvancedGeneralAvailability != null && ThisVehicle.AdvancedGeneralAvailability.Enable && ThisVehicle.AdvancedGeneralAvailability.Count > 0)
            {
                this.buttonGeneralAvailability.BackColor = Color.LightGreen; 
            }
            else
            {
                this.buttonGeneralAvailability.BackColor = Color.FromKnownColor(KnownColor.Control); 
            }
        }


        private void buttonEditWorkRules_Click(object sender, System.EventArgs e)
        {
            // The form receives the vehicle's current WorkRules, which can be null when none are
            // set.
            WorkConstraintForm changer = new WorkConstraintForm(ThisVehicle.WorkRules);

            if(changer.ShowDialog() == DialogResult.OK)
            {
                if(changer.Dirty)
                {
                    // Work rules are assigned at once and reported dirty, then the info label is
                    // refreshed.
                    ThisVehicle.WorkRules = changer.WorkRules;
                    this.DirtyCallback(); 
                    // Refreshes the label from the rules just assigned.
                    CheckWorkRules();

                }
            }
        }

        /// <summary>
        /// Called from LoadData and after a work rule edit that is confirmed with changes.
        /// </summary>
        private void CheckWorkRules()
        {
			// A rule set that exists but is disabled is shown as no work rules.
			if(ThisVehicle.WorkRules != null && ThisVehicle.WorkRules.Enabled)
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
