/*
 * Edits a GraphicWaterVehicle through a stack of docked panels: preparation and fill times, two
 * activity time grids, vehicle hours, availability, start and end dates, and lists edited in modal
 * dialogs. The constructor runs InitializeComponent, then Init, then LoadData, which copies
 * vehicle values into the controls with EnableDirtyFlag off so that loading raises no
 * DirtyCallback. After loading, control events call DirtyCallback, and SaveData verifies both
 * grids before writing values back to the same vehicle. Each time a panel is shown or hidden,
 * Height changes by that panel's height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


using C1.Win.C1Input;
using NETFlexGrid;

using SimBasics;
using SyvoLia.Baseclasses;
using MineSimulator.Dialog_boxes;
using System.Data;
using C1.Win.C1FlexGrid;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Summary description for PropertySmallWaterVehicle.
    /// </summary>
    public class PropertySmallWaterVehicle : PropertyBox
    {
        /// <summary>
        /// The vehicle being edited. SaveData writes into it, and the dialog handlers replace its
        /// lists. Because LoadData and its helpers read it, it must be assigned before LoadData
        /// runs.
        /// </summary>
        private GraphicWaterVehicle ThisVehicle;
        /// <summary>
        /// Called by the preventive maintenance button. The panel does no PM editing of its own and
        /// raises no dirty notice for it.
        /// </summary>
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
        /// <summary>
        /// Holds the unlimited capacity check box and the fill time label and input.
        /// checkBoxUnlimitedCapacity_CheckedChanged enables and disables the fill time pair
        /// together.
        /// </summary>
        private System.Windows.Forms.Panel panelCementProperties;
        private System.Windows.Forms.CheckBox checkBoxUnlimitedCapacity;
        private System.Windows.Forms.Label labelFillTime;
        private C1.Win.C1Input.C1NumericEdit textBoxFillTime;
        private System.Windows.Forms.Panel panelActivityTimes;
        /// <summary>
        /// Filled by CreateActivityTimeTable in LoadData and read back by VerifyActivityTable and
        /// SaveActivityTable in SaveData. Its CellChanged event goes to CellChanged.
        /// </summary>
        public NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
        private System.Windows.Forms.Label labelActivityTimes;
        private System.Windows.Forms.Panel panelWaterCleaning;
        /// <summary>
        /// Handled the same way as netFlexGridActivityTimes, but with the vehicle's
        /// WaterCleaningActivityTimes as its source.
        /// </summary>
        public NETFlexGrid.NETFlexGrid netFlexGridWaterCleaning;
        private System.Windows.Forms.Label labelWaterCleaning;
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
        /// <summary>
        /// Holds the start and end date check boxes, labels and pickers. Each check box enables its
        /// own label and picker.
        /// </summary>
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
        private System.Windows.Forms.Panel panelWorkRules;
        private System.Windows.Forms.Label labelWorkRulesInfo;
        private System.Windows.Forms.Button buttonEditWorkRules;
        private System.Windows.Forms.Label labelWorkRules;
        /// <summary>
        /// Raised for user edits while EnableDirtyFlag is true. It is also passed to
        /// TimePerformanceForm and GeneralAvailabilityForm.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        public C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
        private System.Windows.Forms.Label labelPrepareTime;
        private System.Windows.Forms.Panel panelPreparationTime;
        private System.ComponentModel.Container components = null;
        private bool EnableDirtyFlag = true; // when loaded this is false to not set dirty flag

        /// <summary>
        /// Constructor
        /// </summary>
        public PropertySmallWaterVehicle(GraphicWaterVehicle veh, DirtyDelegate dirtyCallback, System.Windows.Forms.ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The callbacks are stored and Init runs before LoadData. Init may shrink Height, and
            // LoadData then grows it by the grid differences, so both adjustments stack on the
            // designer size of 592.
            DirtyCallback = dirtyCallback;
            PMCallback = pmCallback;
            Init();

            // ThisVehicle has to be assigned before LoadData runs, because LoadData and the
            // helpers it calls (SetResourcePoolInfo, SetTimePerformance, SetGeneralAvailability,
            // CheckWorkRules) read ThisVehicle rather than the veh argument.
            ThisVehicle = veh;
            LoadData(veh);

            // set tooltips
            if (toolTip != null && toolTip.GetToolTip(this) == "") // this also checks if the child items are empty
            {
                // When this control already has tooltip text, SetToolTips is skipped and the
                // existing texts stay as they are.
                SetToolTips(toolTip);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only on an explicit Dispose. The base class is
            // disposed in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads only global DataStorage settings and no vehicle data, so it can run before
        /// ThisVehicle is assigned.
        /// </summary>
        private void Init()
        {                      
            // update size of dialog to fit active controls
            if (DataStorage.Instance.ResourcePools == null)
            {
                panelResource.Visible = false; 
                // Hiding the resource panel alone would leave an empty gap, so the box is
                // shortened by the panel's height.
                Height -= panelResource.Height;
            }

            // The work rule panel stays docked but hidden, so Height is not reduced for it.
            if (!DataStorage.Instance.TESTNEWSHIFT) panelWorkRules.Visible = false;      
        }

        /// <summary>
        /// Verifies first, then writes: times shown in minutes are turned back into seconds, and
        /// the end date is shifted forward one day. Returns false with the collected messages when
        /// a grid fails; otherwise returns true.
        /// </summary>
        public override bool SaveData(out string error)
        {
            // When no data has been loaded, the method writes nothing and still reports success
            // with an empty error.
            error = "";
            if (DataLoaded)
            {
                string singleError = "";
                // Both grids are checked even when the first one fails, so a single save reports
                // every table's messages at once.
                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out singleError))
                    error += singleError + "\n";                                
                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridWaterCleaning, true, out singleError))
                    error += singleError + "\n";                

                // If either table fails verification, nothing is written to the vehicle. The
                // messages from both tables are returned together, one per line.
                if (error != "") return false;

                // Minutes from the control are converted back to seconds, so a 90 minute entry is
                // stored as 5400. Only index 0 is written here.
                ThisVehicle.MobilizationTimes[0] = Convert.ToInt32(textBoxPrepareTime.Value) * 60; // only prepare time i set, demobilization will come later
                // Both grids are saved with the same 60d factor that LoadData passed to
                // CreateActivityTimeTable, so the minute display and the stored values use one
                // scale.
                DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes, ActivityTimeTypeEnum.ActivityTime, 60d, null);
                DataStorage.Instance.SaveActivityTable(netFlexGridWaterCleaning, ActivityTimeTypeEnum.ActivityTime, 60d, null);
                
                // The vehicle hours control accepts 0 and up with no upper limit.
                ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);
                // Convert.ToInt32 on the double value rounds to the nearest whole number, with
                // halves going to even. The control only accepts 1 to 100.
                ThisVehicle.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);
                ThisVehicle.UnlimitedWaterCapacity = checkBoxUnlimitedCapacity.Checked;
                // Fill time uses the same minute-to-second conversion as the preparation time.
                ThisVehicle.FillTimeInSeconds = Convert.ToInt32(textBoxFillTime.Value) * 60;
                // The start date is written even while UseStartDate is false, so a date picked
                // earlier is kept when the box is checked again later.
                ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
                ThisVehicle.StartDate = dateTimePickerStartDate.Value;
                ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
                // need to change the end date by 1 day to get the same end time as in GUI. 
                // set to midnight (00:00) and get the previous day as the last available time, example: if end date is monday, then it's available till monday 00:00. 
                // adding the day to get to tuesday 00:00 -> available until monday 23:59
                ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1);
                // Clearing this flag after the values are written marks the vehicle as matching
                // the panel again.
                ThisVehicle.ModifiedNotSaved = false; // started all time counter from 0
            }

            return true;        
        }

        /// <summary>
        /// Does not save data, just verifies that data is ok and returns true if so.
        /// Could be used for instant updates in another control.
        /// </summary>
        /// <returns>True if data is ok, the error message is returned in error</returns>
        public bool Verify(out string error)
        {
            error = "";
            string singleError = "";

            if (!DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out singleError))
                error += singleError + "\n";            

            if (error != "") return false;

            return true;
        }

        /// <summary>
        /// The order matters: the grids are filled and resized first, then plain values are set,
        /// then helper labels are set, and dirty notices are turned back on last. Any control set
        /// before EnableDirtyFlag is cleared would call DirtyCallback during loading.
        /// </summary>
        private void LoadData(GraphicWaterVehicle veh)
        {
            // Setting this flag is what makes SaveData write values. Without it, SaveData returns
            // true and writes nothing.
            DataLoaded = true;
            // Dirty notifications stay off while controls are filled, so loading never marks the
            // model changed. They are turned back on at the end of LoadData.
            EnableDirtyFlag = false;

            // Remember the designer height of the grid (24) so the panel and the control can be
            // grown by exactly the extra rows the table needs.
            int diff = netFlexGridActivityTimes.Height;
            // The grid's row count after this call sets how much the grid, the panel and the whole
            // box grow.
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes, veh.ActivityTimes, ActivityTimeTypeEnum.ActivityTime, true, 60d, false, null);
            // The growth is the row height times the row count, minus the old height. For example,
            // 3 rows of 17 px give 51 - 24 = 27 px added to the grid limit, the panel and the
            // whole property box.
            diff = (netFlexGridActivityTimes.Rows[0].HeightDisplay * netFlexGridActivityTimes.Rows.Count) - diff;
            // The extra 4 px in each direction leave room for the grid border, so the last row and
            // column are not clipped.
            netFlexGridActivityTimes.SetMaximumSize(new System.Drawing.Size(netFlexGridActivityTimes.Width + 4, netFlexGridActivityTimes.Height + diff + 4));
            panelActivityTimes.Height += diff;
            Height += diff;
            netFlexGridActivityTimes.OnRowColChanged();            

            // The cleaning grid is measured against its own starting height, because the two
            // tables may have different row counts.
            diff = netFlexGridWaterCleaning.Height;
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridWaterCleaning, veh.WaterCleaningActivityTimes, ActivityTimeTypeEnum.ActivityTime, true, 60d, false, null);
            diff = (netFlexGridWaterCleaning.Rows[0].HeightDisplay * netFlexGridWaterCleaning.Rows.Count) - diff;
            netFlexGridWaterCleaning.SetMaximumSize(new System.Drawing.Size(netFlexGridWaterCleaning.Width + 4, netFlexGridWaterCleaning.Height + diff + 4));
            panelWaterCleaning.Height += diff;
            Height += diff;
            netFlexGridWaterCleaning.OnRowColChanged();

            // Times are stored in seconds and shown in whole minutes. 5400 s shows as 90. Integer
            // division drops the remainder, so 90 s shows as 1 and is saved back as 60 s.
            textBoxPrepareTime.Value = veh.MobilizationTimes[0] / 60; // only one value is in use in this machine
            // Vehicle hours and availability are copied as they are, with no unit conversion.
            textBoxVehicleHours.Value = veh.VehicleHours;
            textBoxGeneralAvailability.Value = veh.GeneralAvailability;
            checkBoxUnlimitedCapacity.Checked = veh.UnlimitedWaterCapacity;
            // The handler is called directly because setting Checked to the value it already has
            // raises no CheckedChanged event. This keeps the fill time controls enabled or
            // disabled to match the loaded flag. EnableDirtyFlag is false at this point, so the
            // call does not mark the model changed.
            checkBoxUnlimitedCapacity_CheckedChanged(checkBoxUnlimitedCapacity, null);
            // Fill time uses the same whole-minute truncation as the preparation time. For
            // example, 150 s shows as 2 and is saved back as 120 s.
            textBoxFillTime.Value = veh.FillTimeInSeconds / 60;
            SetResourcePoolInfo();
            SetTimePerformance();
            SetGeneralAvailability();

            // The date pickers start disabled and their check boxes unchecked. A loaded false
            // therefore raises no CheckedChanged, and the pickers stay disabled as they should. A
            // loaded true fires the handler, which enables them.
            checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
            // Setting the start picker runs its ValueChanged handler, which can raise the end
            // picker. The end value set next still takes effect. If the stored end minus one day
            // falls before the stored start, the end handler then pulls the start picker down to
            // match.
            dateTimePickerStartDate.Value = ThisVehicle.StartDate;            
            checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
            // needs to -1 day for the control, but this should be what the user sees (and saved it in +1 day for the same time)
            dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1);

            // check work rules
            CheckWorkRules();

            // From here on, every control event counts as a user edit.
            EnableDirtyFlag = true;
        }

        /// <summary>
        /// A null list and an empty list both show the no-pool text. Loading replaces the label's
        /// initial text.
        /// </summary>
        private void SetResourcePoolInfo()
        {
            if (ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)            
                labelResourceInfo.Text = "Resource pool used";                        
            else
                labelResourceInfo.Text = "No resource pool used";
        }

        /// <summary>
        /// Tooltips that are shared for all child items
        /// </summary>
        protected void SetToolTips(System.Windows.Forms.ToolTip toolTip)
        {
            toolTip.SetToolTip(this, "Water vehicle properties");
            toolTip.SetToolTip(netFlexGridActivityTimes, "The work time to water at one face (for all available face profiles)");
            toolTip.SetToolTip(netFlexGridWaterCleaning, "The work time to clean at one face (for all available face profiles)");
            toolTip.SetToolTip(checkBoxUnlimitedCapacity, "If checked, the vehicle doesn't need to refill water.");
            toolTip.SetToolTip(textBoxFillTime, "The fill time it takes to refill the vehicle. Only used when its set to not unlimited capacity.");
            toolTip.SetToolTip(textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
            toolTip.SetToolTip(textBoxPrepareTime, "Preparation time (and demobilization)");
            toolTip.SetToolTip(textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
        }

        /// <summary>
        /// Toggles panelAdvanced, plus panelResource when resource pools exist, and changes Height
        /// by the same amount so the docked panels below move up or down.
        /// </summary>
        public override bool ShowAdvancedControls
        {
            get
            {
                return base.ShowAdvancedControls;
            }
            set
            {
                // Resizing only when the value really changes keeps repeated sets of the same
                // value from growing or shrinking the box each time.
                if (value != showAdvancedControls)
                {
                    // The resource panel only counts toward the size change when pools exist. When
                    // they don't, Init has already hidden it and removed its height, so adding it
                    // here would resize the box twice.
                    int diff = panelAdvanced.Height;
                    if (DataStorage.Instance.ResourcePools != null)
                    {
                        diff += panelResource.Height;
                        panelResource.Visible = value;
                    }
                    panelAdvanced.Visible = value;
                    // For example, with pools present the box grows or shrinks by 112 + 56 = 168
                    // px. Without pools it changes by 112 px only.
                    if (value)
                        Height += diff;
                    else
                        Height -= diff;
                    // The base value is updated after resizing, so the next set compares against
                    // the new state.
                    base.ShowAdvancedControls = value;
                }
            }
        }

        /// <summary>
        /// Shared ValueChanged handler for the numeric inputs. Its EnableDirtyFlag check is what
        /// stops LoadData from marking the model changed.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        private void netFlexGridActivityTimes_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        private void buttonEditPM_Click(object sender, EventArgs e)
        {
            PMCallback();
        }

        private void buttonEditTimeAffection_Click(object sender, EventArgs e)
        {
            // The form is given the vehicle itself, not a copy of the values.
            TimeAffectionForm taf = new TimeAffectionForm(ThisVehicle);
            if (taf.ShowDialog() == DialogResult.OK)
            {
                // The form fills its values in directly, so only the dirty flag needs raising
                // here.
                if (taf.Dirty)
                    DirtyCallback(); // fills value in control don't need to evaluate taf.ChangeList                
            }
        }

        /// <summary>
        /// Also called directly from LoadData with a null EventArgs. It uses neither sender nor e
        /// apart from passing them on.
        /// </summary>
        private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, EventArgs e)
        {
            ControlValueChanged(sender, e);
            // Fill time is only used when the vehicle must refill, so its label and input are
            // disabled while capacity is unlimited.
            labelFillTime.Enabled = textBoxFillTime.Enabled = !checkBoxUnlimitedCapacity.Checked;
        }

        /// <summary>
        /// The label and picker follow the check box. The dirty notice is raised only after loading
        /// has finished.
        /// </summary>
        private void checkBoxUseStartDate_CheckedChanged(object sender, EventArgs e)
        {
            labelStartDate.Enabled = dateTimePickerStartDate.Enabled = checkBoxUseStartDate.Checked;
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        private void checkBoxUseEndDate_CheckedChanged(object sender, EventArgs e)
        {
            labelEndDate.Enabled = dateTimePickerEndDate.Enabled = checkBoxUseEndDate.Checked;
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        /// <summary>
        /// For example, picking a start of the 10th while the end shows the 8th moves the end to
        /// the 10th. Setting it that way runs the end handler, which finds start equal to end and
        /// changes nothing more.
        /// </summary>
        private void dateTimePickerStartDate_ValueChanged(object sender, EventArgs e)
        {
            // so that end time isn't lower than start time.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
                dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        /// <summary>
        /// The reverse of the start rule: an end date earlier than the start drags the start date
        /// down to it.
        /// </summary>
        private void dateTimePickerEndDate_ValueChanged(object sender, EventArgs e)
        {
            // so that end time isn't lower than start time.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
                dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
            if (EnableDirtyFlag)
                DirtyCallback();
        }        

        /// <summary>
        /// Both grids send their CellChanged events here.
        /// </summary>
        private void CellChanged(object sender, RowColEventArgs e)
        {
            // Row 0 and column 0 are the heading row and column of the grids, so changes there are
            // not user data and do not mark the model changed.
            if (EnableDirtyFlag && e.Row > 0 && e.Col > 0)
            {                
                ControlValueChanged(sender, e);
            }
        }

        private void buttonResourcePools_Click(object sender, EventArgs e)
        {
            // The form receives the graphic model and the vehicle's current pool list. An OK
            // result without changes leaves the vehicle and label untouched.
            ResourcePoolsForm rpf = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
            if (rpf.ShowDialog() == DialogResult.OK)
            {                
                if (rpf.Dirty)
                {
                    // The configured list replaces the vehicle's pools only when the dialog
                    // reports a change.
                    ThisVehicle.ResourcePools = rpf.ConfiguredList;
                    DirtyCallback();
                    // The label is refreshed after the new list is assigned, because
                    // SetResourcePoolInfo reads ThisVehicle.
                    SetResourcePoolInfo();
                }
            }
        }               
        
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallWaterVehicle));
            this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelPrepareTime = new System.Windows.Forms.Label();
            this.panelPreparationTime = new System.Windows.Forms.Panel();
            this.panelCementProperties = new System.Windows.Forms.Panel();
            this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
            this.labelFillTime = new System.Windows.Forms.Label();
            this.textBoxFillTime = new C1.Win.C1Input.C1NumericEdit();
            this.panelActivityTimes = new System.Windows.Forms.Panel();
            this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.labelActivityTimes = new System.Windows.Forms.Label();
            this.panelWaterCleaning = new System.Windows.Forms.Panel();
            this.netFlexGridWaterCleaning = new NETFlexGrid.NETFlexGrid();
            this.labelWaterCleaning = new System.Windows.Forms.Label();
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
            this.panelWorkRules = new System.Windows.Forms.Panel();
            this.labelWorkRulesInfo = new System.Windows.Forms.Label();
            this.buttonEditWorkRules = new System.Windows.Forms.Button();
            this.labelWorkRules = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            this.panelPreparationTime.SuspendLayout();
            this.panelCementProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFillTime)).BeginInit();
            this.panelActivityTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            this.panelWaterCleaning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridWaterCleaning)).BeginInit();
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
            this.textBoxPrepareTime.Location = new System.Drawing.Point(160, 5);
            this.textBoxPrepareTime.Name = "textBoxPrepareTime";
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        0, 0, 0, 0}), null, true, true)});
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
            // panelCementProperties
            // 
            this.panelCementProperties.Controls.Add(this.checkBoxUnlimitedCapacity);
            this.panelCementProperties.Controls.Add(this.labelFillTime);
            this.panelCementProperties.Controls.Add(this.textBoxFillTime);
            this.panelCementProperties.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCementProperties.Location = new System.Drawing.Point(0, 32);
            this.panelCementProperties.Name = "panelCementProperties";
            this.panelCementProperties.Size = new System.Drawing.Size(232, 56);
            this.panelCementProperties.TabIndex = 13;
            // 
            // checkBoxUnlimitedCapacity
            // 
            this.checkBoxUnlimitedCapacity.Location = new System.Drawing.Point(0, 8);
            this.checkBoxUnlimitedCapacity.Name = "checkBoxUnlimitedCapacity";
            this.checkBoxUnlimitedCapacity.Size = new System.Drawing.Size(136, 16);
            this.checkBoxUnlimitedCapacity.TabIndex = 0;
            this.checkBoxUnlimitedCapacity.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacity_CheckedChanged);
            // 
            // labelFillTime
            // 
            this.labelFillTime.Enabled = false;
            this.labelFillTime.Location = new System.Drawing.Point(16, 35);
            this.labelFillTime.Name = "labelFillTime";
            this.labelFillTime.Size = new System.Drawing.Size(136, 16);
            this.labelFillTime.TabIndex = 0;
            this.labelFillTime.Text = "Fill time (min):";
            // 
            // textBoxFillTime
            // 
            this.textBoxFillTime.DataType = typeof(double);
            this.textBoxFillTime.Enabled = false;
            this.textBoxFillTime.Location = new System.Drawing.Point(160, 32);
            this.textBoxFillTime.Name = "textBoxFillTime";
            this.textBoxFillTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, true, true)});
            this.textBoxFillTime.Size = new System.Drawing.Size(64, 20);
            this.textBoxFillTime.TabIndex = 1;
            this.textBoxFillTime.Tag = null;
            this.textBoxFillTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxFillTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelActivityTimes
            // 
            this.panelActivityTimes.Controls.Add(this.netFlexGridActivityTimes);
            this.panelActivityTimes.Controls.Add(this.labelActivityTimes);
            this.panelActivityTimes.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActivityTimes.Location = new System.Drawing.Point(0, 88);
            this.panelActivityTimes.Name = "panelActivityTimes";
            this.panelActivityTimes.Size = new System.Drawing.Size(232, 56);
            this.panelActivityTimes.TabIndex = 14;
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
            this.netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.CellChanged);
            // 
            // labelActivityTimes
            // 
            this.labelActivityTimes.Location = new System.Drawing.Point(0, 8);
            this.labelActivityTimes.Name = "labelActivityTimes";
            this.labelActivityTimes.Size = new System.Drawing.Size(208, 16);
            this.labelActivityTimes.TabIndex = 0;
            this.labelActivityTimes.Text = "Washing activity times (min):";
            // 
            // panelWaterCleaning
            // 
            this.panelWaterCleaning.Controls.Add(this.netFlexGridWaterCleaning);
            this.panelWaterCleaning.Controls.Add(this.labelWaterCleaning);
            this.panelWaterCleaning.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWaterCleaning.Location = new System.Drawing.Point(0, 144);
            this.panelWaterCleaning.Name = "panelWaterCleaning";
            this.panelWaterCleaning.Size = new System.Drawing.Size(232, 56);
            this.panelWaterCleaning.TabIndex = 16;
            // 
            // netFlexGridWaterCleaning
            // 
            this.netFlexGridWaterCleaning.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridWaterCleaning.AutoAdjustSize = false;
            this.netFlexGridWaterCleaning.AutoClipboard = true;
            this.netFlexGridWaterCleaning.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridWaterCleaning.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridWaterCleaning.ListenCopyEvents = true;
            this.netFlexGridWaterCleaning.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridWaterCleaning.Name = "netFlexGridWaterCleaning";
            this.netFlexGridWaterCleaning.Rows.Count = 2;
            this.netFlexGridWaterCleaning.Rows.DefaultSize = 17;
            this.netFlexGridWaterCleaning.Size = new System.Drawing.Size(224, 24);
            this.netFlexGridWaterCleaning.StyleInfo = resources.GetString("netFlexGridWaterCleaning.StyleInfo");
            this.netFlexGridWaterCleaning.TabIndex = 0;
            this.netFlexGridWaterCleaning.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.CellChanged);
            // 
            // labelWaterCleaning
            // 
            this.labelWaterCleaning.Location = new System.Drawing.Point(0, 8);
            this.labelWaterCleaning.Name = "labelWaterCleaning";
            this.labelWaterCleaning.Size = new System.Drawing.Size(208, 16);
            this.labelWaterCleaning.TabIndex = 0;
            this.labelWaterCleaning.Text = "Water cleaning activity times (min):";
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
            this.panelAdvanced.Location = new System.Drawing.Point(0, 200);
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
            this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
                        0, 0, 0, 0}), null, true, true)});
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
            this.panelResource.Location = new System.Drawing.Point(0, 312);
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
            this.panel1.Location = new System.Drawing.Point(0, 368);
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
            this.panelTimePerformance.Location = new System.Drawing.Point(0, 462);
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
            // panelWorkRules
            // 
            this.panelWorkRules.Controls.Add(this.labelWorkRulesInfo);
            this.panelWorkRules.Controls.Add(this.buttonEditWorkRules);
            this.panelWorkRules.Controls.Add(this.labelWorkRules);
            this.panelWorkRules.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWorkRules.Location = new System.Drawing.Point(0, 518);
            this.panelWorkRules.Name = "panelWorkRules";
            this.panelWorkRules.Size = new System.Drawing.Size(232, 51);
            this.panelWorkRules.TabIndex = 21;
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
            // PropertySmallWaterVehicle
            // 
            this.Controls.Add(this.panelWorkRules);
            this.Controls.Add(this.panelTimePerformance);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelResource);
            this.Controls.Add(this.panelAdvanced);
            this.Controls.Add(this.panelWaterCleaning);
            this.Controls.Add(this.panelActivityTimes);
            this.Controls.Add(this.panelCementProperties);
            this.Controls.Add(this.panelPreparationTime);
            this.Name = "PropertySmallWaterVehicle";
            this.Size = new System.Drawing.Size(232, 592);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            this.panelPreparationTime.ResumeLayout(false);
            this.panelCementProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFillTime)).EndInit();
            this.panelActivityTimes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            this.panelWaterCleaning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridWaterCleaning)).EndInit();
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
        /// Nothing is assigned when the dialog is cancelled or unchanged. The label is then left as
        /// it was.
        /// </summary>
        private void buttonEditTimePerformance_Click(object sender, EventArgs e)
        {
            // The form edits this list. When the vehicle has none, a new list is created, and it
            // is only attached to the vehicle if the dialog returns OK with changes.
            ChangeList newList = ThisVehicle.TimePerformance;
            if (newList == null)
                newList = new ChangeList();

            TimePerformanceForm tm = new TimePerformanceForm(newList, TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(DirtyCallback));
            if (tm.ShowDialog() == DialogResult.OK && tm.Dirty)
            {
                // When the vehicle already had a list, this assigns the same object again. When it
                // had none, the new list becomes the vehicle's list.
                ThisVehicle.TimePerformance = newList;
                SetTimePerformance(); // update label text
            }
        }

        /// <summary>
        /// A list that is not enabled or is empty shows the plain button colour and the
        /// no-performance text. This replaces the label's initial text on load.
        /// </summary>
        private void SetTimePerformance()
        {
            // The button is highlighted only when a list exists, is enabled and holds at least one
            // entry. A disabled or empty list shows as no time performance.
            if (ThisVehicle.TimePerformance != null && ThisVehicle.TimePerformance.Enable && ThisVehicle.TimePerformance.Count > 0)
            {
                labelPerformanceInfo.Text = "Time performance configured";
                buttonEditTimePerformance.BackColor = System.Drawing.Color.LightGreen;
            }
            else
            {
                labelPerformanceInfo.Text = "No time performance";
                buttonEditTimePerformance.BackColor = System.Drawing.SystemColors.Control;
            }
        }

        private void buttonGeneralAvailability_Click(object sender, EventArgs e)
        {
            // The same pattern as time performance: a new changer is only attached to the vehicle
            // when the dialog is accepted with changes.
            GeneralAvailabilityChanger newList = ThisVehicle.AdvancedGeneralAvailability;
            if (newList == null)
                newList = new GeneralAvailabilityChanger();

            // The form edits newList in place. The result is read from that list, not from the
            // form.
            GeneralAvailabilityForm tm = new GeneralAvailabilityForm(newList, new DirtyDelegate(DirtyCallback));
            if (tm.ShowDialog() == DialogResult.OK && tm.Dirty)
            {
                ThisVehicle.AdvancedGeneralAvailability = newList;
                SetGeneralAvailability(); // update color if anything is set
            }
        }

        private void SetGeneralAvailability()
        {
            // The colour signals an active setting only when the changer is enabled and has
            // entries.
            if (ThisVehicle.AdvancedGeneralAvailability != null && ThisVehicle.AdvancedGeneralAvailability.Enable && ThisVehicle.AdvancedGeneralAvailability.Count > 0)            
                buttonGeneralAvailability.BackColor = System.Drawing.Color.LightGreen;            
            else            
                buttonGeneralAvailability.BackColor = System.Drawing.SystemColors.Control;            
        }

        private void buttonEditWorkRules_Click(object sender, EventArgs e)
        {
            // The form is given the vehicle's current rules, which may be null. The result is read
            // from its WorkRules property.
            WorkConstraintForm workRuleForm = new WorkConstraintForm(ThisVehicle.WorkRules);
            if (workRuleForm.ShowDialog() == DialogResult.OK && workRuleForm.Dirty)
            {
                // Work rules are replaced with the form's result, and the model is marked changed
                // here because this dialog does not receive the dirty callback.
                ThisVehicle.WorkRules = workRuleForm.WorkRules;
                DirtyCallback();
                // The label is refreshed after the new rules are assigned, because CheckWorkRules
                // reads ThisVehicle.
                CheckWorkRules(); // update info text
            }
        }

        private void CheckWorkRules()
        {
            // Rules that exist but are disabled are reported the same as no rules.
            if (ThisVehicle.WorkRules != null && ThisVehicle.WorkRules.Enabled)
            {
                // Loading replaces the label's initial text in both branches.
                labelWorkRulesInfo.Text = "Work rule exist";
            }
            else
            {
                labelWorkRulesInfo.Text = "No work rules exists";
            }
        }
    } // end class PropertySmallWaterVehicle
} // end namespace SimDataStorage.PropertyBoxes
