/*
 * Edits the advanced settings of one or more selected vehicles on a single page, all of them read
 * from and written back to the host control's vehicle list. PrintData fills the fields from the
 * vehicles, showing the first vehicle's values and colouring any field where the vehicles
 * disagree. It also keeps page-held clones of the first vehicle's availability changer, preventive
 * maintenance schedule and work rules, which the edit buttons hand to dialogs. SaveData writes
 * back only fields whose Tag was set by an edit, giving each vehicle its own clone of the shared
 * objects. Clear chooses which sections are visible from the first vehicle's feature flags, and
 * Verify checks the date pair and the automation section.
 */
using System;
using System.Windows.Forms;
using SimCore;
using SyvoLia.Baseclasses;
using Cloner = SyvoLia.Baseclasses.Cloner;
using SimDataStorage.PropertyBoxes;
using MineSimulator.Controls;
using MineSimulator.Dialog_boxes;

namespace MineSimulator.Vehicle_Property_controls
{
    /// <summary>
    /// One instance serves the whole selection, so every field stands for all vehicles in
    /// HostControl.Vehicles rather than for one vehicle.
    /// </summary>
    public class VehicleAdvancedPropertyControl : VehiclePropertyPageBaseControl
    {
        private Panel panelLeft;
        private Panel panelRight;
        private Panel panelTopLeft;
        private Button buttonEditPM;
        private Label label1;
        private Label label3;
        public C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
        private Label labelGeneralVehicleAvailability;
        private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
        private Button buttonGeneralAvailability;
        private Panel panel1;
        private DateTimePicker dateTimePickerEndDate;
        private Label labelEndDate;
        private CheckBox checkBoxUseEndDate;
        private DateTimePicker dateTimePickerStartDate;
        private Label labelStartDate;
        private CheckBox checkBoxUseStartDate;
        private Panel panelWorkRules;
        private Label labelWorkRulesInfo;
        private Button buttonEditWorkRules;
        private Label labelWorkRules;
        private Panel panelRepair;
        private Label labelRepairAtWorkLocationChans;
        private C1.Win.C1Input.C1NumericEdit textBoxChanceToRepairAtWorkLocation;
        private AutonomousControl autonomousControl1;
        /// <summary>
        /// This is the page's working copy of the availability changer. PrintData clones it from
        /// the first vehicle, the button handler may create it, and SaveData clones it again onto
        /// every vehicle when the button's Tag is set.
        /// </summary>
        private GeneralAvailabilityChanger AdvancedGeneralAvailabilityData;
        /// <summary>
        /// This is replaced wholesale by the schedule the dialog returns. It is null when the first
        /// vehicle had none.
        /// </summary>
        private PMScheduleMulti pmScheduleData;
        /// <summary>
        /// The work rules copy follows the same path: it is cloned from the first vehicle, replaced
        /// by the dialog's result, and cloned onto each vehicle on save.
        /// </summary>
        private WorkConstraints workConstraints;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Unlike the tab-name constructor, this one leaves PageType as the base class sets it.
        /// </summary>
        public VehicleAdvancedPropertyControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public VehicleAdvancedPropertyControl(string tabName) : base(tabName)
        {
            // PageType is set before the designer code runs.
            PageType = PageTypeEnum.Advanced;
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Both checks always run, so their messages pile up. When the dates are reversed and the
        /// automation section also fails, error holds the date message followed by the automation
        /// message, each ending in a newline.
        /// </summary>
        public override bool Verify(out string error)
        {
            error = "";
            string subError = null;
            // The picker values are read even when the check boxes are clear. They only matter
            // when both boxes are ticked.
            DateTime start = dateTimePickerStartDate.Value;
            DateTime end = dateTimePickerEndDate.Value;
            // Dates are checked only when both check boxes are ticked. An equal start and end
            // fails as well as a reversed pair, and the time of day is part of the comparison.
            if (checkBoxUseEndDate.Checked && checkBoxUseStartDate.Checked && start >= end)
            {
                error = "Start date cannot be equal or later than the end date!\n";
            }

            // If the automation section fails with an empty message, the error still becomes "\n".
            // That is non-empty, so Verify returns false.
            if (!autonomousControl1.Verify(out subError))
            {
                error += subError + "\n";
            }

            return (string.IsNullOrEmpty(error));
        }

        public override void PrintData()
        {
            EnableEvents = false;
            MineVehicle prev = null;
            MineVehicle next = null;

            // Events are off while the fields are filled, so setting them here does not pass
            // through the change handlers.
            ResetBackgroundColor(null);

            // With no vehicles, the clones keep what a previous call left, and the loop below does
            // not run.
            if (HostControl.Vehicles.Count > 0)
            {
                // Clones are taken so that dialogs edit page copies, and vehicles change only when
                // SaveData writes them back.
                next = HostControl.Vehicles[0];
                if (next.AdvancedGeneralAvailabilityData != null)
                    AdvancedGeneralAvailabilityData = (GeneralAvailabilityChanger)Cloner.Clone(next.AdvancedGeneralAvailabilityData);
                else AdvancedGeneralAvailabilityData = null;
                if (next.PMscheduleData != null)
                    pmScheduleData = (PMScheduleMulti)Cloner.Clone(next.PMscheduleData);
                else pmScheduleData = null;
                if (next.WorkRules != null)
                {
                    workConstraints = (WorkConstraints)Cloner.Clone(next.WorkRules);
                }
                else workConstraints = null;
            }
            // Each vehicle is compared only with the one before it, so a field is coloured when
            // any two neighbours differ, which is the same as the vehicles not all agreeing. The
            // shown value is always the first vehicle's.
            for (int i = 0; i < HostControl.Vehicles.Count; i++)
            {
                // On the first pass prev is null, so only that vehicle's values reach the fields.
                // Later passes only compare values and colour fields.
                next = HostControl.Vehicles[i];
                //VehicleHours
                if (prev == null)
                    textBoxVehicleHours.Value = next.VehicleHours;
                else if (prev.VehicleHours != next.VehicleHours)
                {
                    textBoxVehicleHours.BackColor = MainForm.ColorDifferent;
                }

                //GeneralAvailability
                if (prev == null)
                    textBoxGeneralAvailability.Value = next.GeneralAvailability;
                else if (prev.GeneralAvailability != next.GeneralAvailability)
                {
                    textBoxGeneralAvailability.BackColor = MainForm.ColorDifferent;
                }

                //AdvancedGeneralAvailability
                if (prev == null)
                    PrintAdvancedGeneralAvailability(next.AdvancedGeneralAvailabilityData);

                //UseStartDate
                if (prev == null)
                    checkBoxUseStartDate.Checked = next.UseStartDate;
                else if (prev.UseStartDate != next.UseStartDate)
                {
                    checkBoxUseStartDate.BackColor = MainForm.ColorDifferent;
                }

                //StartDate
                if (prev == null)
                {
                    // Start dates are never compared, so a selection with different start dates
                    // shows the first one without any colour. The end date below works the same
                    // way.
                    dateTimePickerStartDate.Value = next.StartDate;
                }

                //UseEndDate
                if (prev == null)
                    checkBoxUseEndDate.Checked = next.UseEndDate;
                else if (prev.UseEndDate != next.UseEndDate)
                {
                    checkBoxUseEndDate.BackColor = MainForm.ColorDifferent;
                }

                //EndDate
                if (prev == null)
                {
                    // The picker shows the day before the stored end date. A stored end of 10
                    // March appears as 9 March. SaveData adds the day back when it writes the
                    // picker value.
                    dateTimePickerEndDate.Value = next.EndDate.AddDays(-1);
                }

                // Auto mation props
                if (prev == null)
                {
                    // The automation section is loaded from the first vehicle only, and a mixed
                    // selection gets no colouring there.
                    autonomousControl1.LoadData(next.AutomationSettings, HostControl.ModelData);
                }
                
                //work rules
                if (prev == null)
                {
                    // This shows the status of the cloned first-vehicle rules taken above, not
                    // each vehicle's own rules.
                    PrintWorkRulesStatus(workConstraints);
                }
                
                //Chanse to reair
                if (prev == null)
                    textBoxChanceToRepairAtWorkLocation.Value = next.ChansToRepairInWorkShop;
                else if (prev.ChansToRepairInWorkShop != next.ChansToRepairInWorkShop)
                {
                    textBoxChanceToRepairAtWorkLocation.BackColor = MainForm.ColorDifferent;
                }

                // prev advances after every comparison, which makes each check pairwise between
                // neighbours.
                prev = next;
            }
            // ResetTAG runs on the page's controls after the fields are filled and while events
            // are still off.
            ResetTAG(Controls);
            EnableEvents = true;
        }


        public override void SaveData()
        {
            // The base class saves first, and nothing here is written until LoadComplete is true.
            base.SaveData();
            if (LoadComplete)
            {
                string error = null;
                MineVehicle next = null;
                AutomationInfo ai = null;

                // Automation is saved once, before the loop. When the section is not dirty, ai
                // stays null and every vehicle keeps its own settings.
                if (autonomousControl1.Dirty)
                {
                    autonomousControl1.SaveData(out error);
                    // The settings are taken after SaveData, so ai holds the section's saved
                    // state. Each vehicle below then receives its own clone of it.
                    ai = autonomousControl1.AutonomousSettings;
                }

                // A non-null Tag marks a field as edited. Only edited fields are written, so
                // values that differ between vehicles and were not touched stay as they are on
                // each vehicle.
                for (int i = 0; i < HostControl.Vehicles.Count; i++)
                {
                    next = HostControl.Vehicles[i];
                    // VehicleHours
                    if (textBoxVehicleHours.Tag != null)
                    {
                        // Convert.ToInt32 on a double rounds halves to even. For example, 50.5
                        // gives 50 and 51.5 gives 52.
                        next.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);
                    }

                    if (textBoxGeneralAvailability.Tag != null)
                    {
                        // Availability rounds the same way as vehicle hours. The field itself
                        // limits input to 1 through 100.
                        next.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);
                    }

                    // Each vehicle gets a separate clone, so no two vehicles share one schedule
                    // object. A later edit to one vehicle's schedule therefore leaves the others
                    // unchanged.
                    if (buttonEditPM.Tag != null)
                        next.PMscheduleData = (PMScheduleMulti)Cloner.Clone(pmScheduleData);

                    // GeneralAvailability
                    if (buttonGeneralAvailability.Tag != null)
                    {
                        next.AdvancedGeneralAvailabilityData = (GeneralAvailabilityChanger)Cloner.Clone(AdvancedGeneralAvailabilityData);
                    }

                    // WorkingRules

                    if (buttonEditWorkRules.Tag != null)
                    {
                        next.WorkRules = (WorkConstraints)Cloner.Clone(workConstraints);
                    }

                    if (checkBoxUseStartDate.Tag != null)
                    {
                        next.UseStartDate = checkBoxUseStartDate.Checked;
                    }
                    if (dateTimePickerStartDate.Tag != null)
                    {
                        // The picker's full value is stored, including its time of day, which
                        // Verify also compares.
                        next.StartDate = dateTimePickerStartDate.Value;
                    }
                    if (checkBoxUseEndDate.Tag != null)
                    {
                        next.UseEndDate = checkBoxUseEndDate.Checked;
                    }
                    if (dateTimePickerEndDate.Tag != null)
                    {
                        // Adding a day undoes the shift made in PrintData. A picker showing 9
                        // March stores 10 March.
                        next.EndDate = dateTimePickerEndDate.Value.AddDays(1);
                    }
                    // Automation
                    if (ai != null)
                    {
                        next.AutomationSettings = (AutomationInfo)Cloner.Clone(ai);
                    }

                    // Chance to repair in work shop
                    if (textBoxChanceToRepairAtWorkLocation.Tag != null)
                    {
                        // Unlike the other numeric fields, this one reads the displayed Text.
                        // Convert.ToInt32 therefore parses the "##0" formatted string instead of
                        // rounding a double.
                        next.ChansToRepairInWorkShop = Convert.ToInt32(textBoxChanceToRepairAtWorkLocation.Text);
                    }
                }

                // This is cleared only after every vehicle has been written.
                autonomousControl1.Dirty = false;
            }
        }

        public override void Clear()
        {
            base.Clear();
            // With no vehicles, or a null list, the visibility of both sections stays as it was.
            if (HostControl.Vehicles != null && HostControl.Vehicles.Count > 0)
            {
                // Feature flags come from the first vehicle, so a mixed selection is laid out by
                // that vehicle alone.
                SupportedFeaturesEnum features = (HostControl.Vehicles[0].SupportedFeatures);
                // Automation
                // Set automation features
                if ((features & SupportedFeaturesEnum.Autonomous) == 0)
                {
                    // A hidden automation section is not cleared, but Verify and Dirty still ask
                    // it for its state.
                    autonomousControl1.Visible = false;
                }
                else
                {
                    autonomousControl1.Visible = true;
                    autonomousControl1.Clear(ClearEnum.Rows);
                    // The warning depends on the work copy's type, not on the first vehicle.
                    if (HostControl.WorkCopyVehicle.Type == MineVehicle.VehicleTypeEnum.Both)
                    {
                        autonomousControl1.WarningVisible = true;
                    }
                    else
                    {
                        autonomousControl1.WarningVisible = false;
                    }
                }

                // Repair at work location
                if ((features & SupportedFeaturesEnum.RepairInWorkLocation) == 0)
                {
                    // Hiding the repair panel does not stop SaveData from writing the chance value
                    // when its Tag is set.
                    panelRepair.Visible = false;
                }
                else
                {
                    panelRepair.Visible = true;
                }

            }
        }

        public override void ShiftListChanged(ShiftList list)
        {
            base.ShiftListChanged(list);
            // Only the shift part of the automation section is cleared when the shift list
            // changes.
            autonomousControl1.Clear(ClearEnum.Shifts);
        }

        private void SetHeight()
        {
        }

        /// <summary>
        /// Only the button's colour is changed here. The changer object itself is not read further.
        /// </summary>
        private void PrintAdvancedGeneralAvailability(GeneralAvailabilityChanger ga)
        {
            // The button turns green only when the changer is enabled and holds at least one
            // entry.
            if (ga != null && ga.Enable && ga.Count > 0)
            {
                buttonGeneralAvailability.BackColor = System.Drawing.Color.LightGreen;
            }
            else
            {
                // The button returns to the standard system control colour, matching a plain
                // button.
                buttonGeneralAvailability.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
            }
        }

        /// <summary>
        /// A rule set that exists but is not enabled reads the same as having no rules.
        /// </summary>
        private void PrintWorkRulesStatus(SyvoLia.Baseclasses.WorkConstraints wc)
        {
            if (wc != null && wc.Enabled)
            {
                labelWorkRulesInfo.Text = "Work rule exist";
            }
            else
            {
                labelWorkRulesInfo.Text = "No work rules exists";
            }
        }

        /// <summary>
        /// The page counts as dirty when either it or the automation section has unsaved edits.
        /// </summary>
        public override bool Dirty
        {
            get
            {
                // This includes the automation section's own flag, so edits made only there still
                // count as unsaved.
                return base.Dirty || autonomousControl1.Dirty;
            }
        }

        #region event

        private void checkBoxUseStartDate_CheckedChanged(object sender, EventArgs e)
        {
            // The label and the picker follow the check box, so a date can be edited only while
            // its check box is ticked.
            labelStartDate.Enabled = dateTimePickerStartDate.Enabled = checkBoxUseStartDate.Checked;
            ControlValueChanged(sender, e);
        }

        private void checkBoxUseEndDate_CheckedChanged(object sender, EventArgs e)
        {
            // This mirrors the start date handler, enabling the end date label and picker only
            // while the end box is ticked.
            labelEndDate.Enabled = dateTimePickerEndDate.Enabled = checkBoxUseEndDate.Checked;
            ControlValueChanged(sender, e);
        }

        private void buttonGeneralAvailability_Click(object sender, EventArgs e)
        {
            // An empty changer is created so the dialog always has an object to edit. It is kept
            // even if the dialog is cancelled.
            if (AdvancedGeneralAvailabilityData == null)
            {
                AdvancedGeneralAvailabilityData = new GeneralAvailabilityChanger();
            }
            GeneralAvailabilityForm ga = new GeneralAvailabilityForm(AdvancedGeneralAvailabilityData, null);
            // Tag and dirty are set only on OK with changes, so a cancelled dialog writes nothing.
            if (ga.ShowDialog() == DialogResult.OK)
            {
                if (ga.Dirty)
                {
                    // Setting Tag to 1 marks the button for SaveData, which then clones this
                    // changer onto every vehicle.
                    buttonGeneralAvailability.Tag = 1;
                    PrintAdvancedGeneralAvailability(AdvancedGeneralAvailabilityData);
                    // The lower-case dirty field is set here directly, because dialog edits do not
                    // pass through ControlValueChanged.
                    dirty = true;
                }
            }
        }

        private void buttonEditPM_Click(object sender, EventArgs e)
        {
            // pmScheduleData may be null here when the first vehicle had no schedule.
            PMScheduleForm pmScheduleForm = new PMScheduleForm(pmScheduleData, HostControl.ModelData.Settings);
            // This dialog is shown with the page as its owner, unlike the availability and work
            // rule dialogs.
            if (pmScheduleForm.ShowDialog(this) == DialogResult.OK)
            {
                if (pmScheduleForm.Dirty)
                {
                    buttonEditPM.Tag = 1;
                    // The dialog's schedule replaces the page copy, which SaveData then copies to
                    // every vehicle.
                    pmScheduleData = pmScheduleForm.PMSchedule;
                    dirty = true;
                }
            }
        }

        private void OnControlValueChanged(object sender, EventArgs e)
        {
            // The designer connects the numeric boxes' TextChanged events and the date pickers'
            // ValueChanged events to this handler.
            ControlValueChanged(sender, e);
        }

        private void VehicleAdvancedPropertyControl_Resize(object sender, EventArgs e)
        {
            // The left half is kept at half the width. At 496 pixels, the left panel is 248.
            panelLeft.Width = this.ClientSize.Width / 2;
        }

        #endregion

        private void buttonEditWorkRules_Click(object sender, EventArgs e)
        {
            WorkConstraintForm wcf = new WorkConstraintForm(workConstraints);
            if (wcf.ShowDialog() == DialogResult.OK)
            {
                if (wcf.Dirty)
                {
                    // The dialog's WorkRules replaces the page copy, and the status label is
                    // refreshed from it. SaveData copies it to each vehicle.
                    workConstraints = wcf.WorkRules;
                    buttonEditWorkRules.Tag = 1;
                    PrintWorkRulesStatus(workConstraints);
                    dirty = true;
                }
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container is disposed only when disposing is true, and only if it
            // exists.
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
        /// The left panel stacks three top-docked panels: hours and preventive maintenance with
        /// availability, work rules, then repair chance. The right panel fills the remaining width
        /// with the date panel above the automation section. Post-validation limits the repair
        /// chance to 0 through 100, availability to 1 through 100, and hours to zero or more.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelRepair = new System.Windows.Forms.Panel();
            this.textBoxChanceToRepairAtWorkLocation = new C1.Win.C1Input.C1NumericEdit();
            this.labelRepairAtWorkLocationChans = new System.Windows.Forms.Label();
            this.panelWorkRules = new System.Windows.Forms.Panel();
            this.labelWorkRulesInfo = new System.Windows.Forms.Label();
            this.buttonEditWorkRules = new System.Windows.Forms.Button();
            this.labelWorkRules = new System.Windows.Forms.Label();
            this.panelTopLeft = new System.Windows.Forms.Panel();
            this.buttonGeneralAvailability = new System.Windows.Forms.Button();
            this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
            this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxVehicleHours = new C1.Win.C1Input.C1NumericEdit();
            this.buttonEditPM = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panelRight = new System.Windows.Forms.Panel();
            this.autonomousControl1 = new MineSimulator.Controls.AutonomousControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
            this.labelEndDate = new System.Windows.Forms.Label();
            this.checkBoxUseEndDate = new System.Windows.Forms.CheckBox();
            this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.labelStartDate = new System.Windows.Forms.Label();
            this.checkBoxUseStartDate = new System.Windows.Forms.CheckBox();
            this.panelLeft.SuspendLayout();
            this.panelRepair.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxChanceToRepairAtWorkLocation)).BeginInit();
            this.panelWorkRules.SuspendLayout();
            this.panelTopLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
            this.panelRight.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.panelRepair);
            this.panelLeft.Controls.Add(this.panelWorkRules);
            this.panelLeft.Controls.Add(this.panelTopLeft);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(254, 267);
            this.panelLeft.TabIndex = 11;
            // 
            // panelRepair
            // 
            this.panelRepair.Controls.Add(this.textBoxChanceToRepairAtWorkLocation);
            this.panelRepair.Controls.Add(this.labelRepairAtWorkLocationChans);
            this.panelRepair.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRepair.Location = new System.Drawing.Point(0, 145);
            this.panelRepair.Name = "panelRepair";
            this.panelRepair.Size = new System.Drawing.Size(254, 38);
            this.panelRepair.TabIndex = 21;
            // 
            // textBoxChanceToRepairAtWorkLocation
            // 
            this.textBoxChanceToRepairAtWorkLocation.CustomFormat = "##0";
            this.textBoxChanceToRepairAtWorkLocation.DataType = typeof(double);
            this.textBoxChanceToRepairAtWorkLocation.ErrorInfo.CanLoseFocus = true;
            this.textBoxChanceToRepairAtWorkLocation.ErrorInfo.ShowErrorMessage = false;
            this.textBoxChanceToRepairAtWorkLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxChanceToRepairAtWorkLocation.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxChanceToRepairAtWorkLocation.Location = new System.Drawing.Point(173, 10);
            this.textBoxChanceToRepairAtWorkLocation.Name = "textBoxChanceToRepairAtWorkLocation";
            this.textBoxChanceToRepairAtWorkLocation.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, 100, true, true)});
            this.textBoxChanceToRepairAtWorkLocation.Size = new System.Drawing.Size(64, 20);
            this.textBoxChanceToRepairAtWorkLocation.TabIndex = 11;
            this.textBoxChanceToRepairAtWorkLocation.Tag = null;
            this.textBoxChanceToRepairAtWorkLocation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxChanceToRepairAtWorkLocation.Value = 0;
            this.textBoxChanceToRepairAtWorkLocation.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxChanceToRepairAtWorkLocation.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelRepairAtWorkLocationChans
            // 
            this.labelRepairAtWorkLocationChans.Location = new System.Drawing.Point(13, 13);
            this.labelRepairAtWorkLocationChans.Name = "labelRepairAtWorkLocationChans";
            this.labelRepairAtWorkLocationChans.Size = new System.Drawing.Size(136, 16);
            this.labelRepairAtWorkLocationChans.TabIndex = 10;
            this.labelRepairAtWorkLocationChans.Text = "Repair in work shop (%):";
            // 
            // panelWorkRules
            // 
            this.panelWorkRules.Controls.Add(this.labelWorkRulesInfo);
            this.panelWorkRules.Controls.Add(this.buttonEditWorkRules);
            this.panelWorkRules.Controls.Add(this.labelWorkRules);
            this.panelWorkRules.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWorkRules.Location = new System.Drawing.Point(0, 94);
            this.panelWorkRules.Name = "panelWorkRules";
            this.panelWorkRules.Size = new System.Drawing.Size(254, 51);
            this.panelWorkRules.TabIndex = 20;
            // 
            // labelWorkRulesInfo
            // 
            this.labelWorkRulesInfo.Location = new System.Drawing.Point(13, 29);
            this.labelWorkRulesInfo.Name = "labelWorkRulesInfo";
            this.labelWorkRulesInfo.Size = new System.Drawing.Size(141, 22);
            this.labelWorkRulesInfo.TabIndex = 11;
            this.labelWorkRulesInfo.Text = "No work rules exists";
            // 
            // buttonEditWorkRules
            // 
            this.buttonEditWorkRules.Location = new System.Drawing.Point(173, 8);
            this.buttonEditWorkRules.Name = "buttonEditWorkRules";
            this.buttonEditWorkRules.Size = new System.Drawing.Size(64, 23);
            this.buttonEditWorkRules.TabIndex = 0;
            this.buttonEditWorkRules.Text = "Edit...";
            this.buttonEditWorkRules.Click += new System.EventHandler(this.buttonEditWorkRules_Click);
            // 
            // labelWorkRules
            // 
            this.labelWorkRules.Location = new System.Drawing.Point(13, 13);
            this.labelWorkRules.Name = "labelWorkRules";
            this.labelWorkRules.Size = new System.Drawing.Size(136, 16);
            this.labelWorkRules.TabIndex = 9;
            this.labelWorkRules.Text = "Work rules:";
            // 
            // panelTopLeft
            // 
            this.panelTopLeft.Controls.Add(this.buttonGeneralAvailability);
            this.panelTopLeft.Controls.Add(this.textBoxGeneralAvailability);
            this.panelTopLeft.Controls.Add(this.labelGeneralVehicleAvailability);
            this.panelTopLeft.Controls.Add(this.label3);
            this.panelTopLeft.Controls.Add(this.textBoxVehicleHours);
            this.panelTopLeft.Controls.Add(this.buttonEditPM);
            this.panelTopLeft.Controls.Add(this.label1);
            this.panelTopLeft.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopLeft.Location = new System.Drawing.Point(0, 0);
            this.panelTopLeft.Name = "panelTopLeft";
            this.panelTopLeft.Size = new System.Drawing.Size(254, 94);
            this.panelTopLeft.TabIndex = 0;
            // 
            // buttonGeneralAvailability
            // 
            this.buttonGeneralAvailability.Location = new System.Drawing.Point(223, 63);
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
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(153, 64);
            this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
            this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
            this.textBoxGeneralAvailability.Size = new System.Drawing.Size(64, 20);
            this.textBoxGeneralAvailability.TabIndex = 12;
            this.textBoxGeneralAvailability.Tag = null;
            this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxGeneralAvailability.Value = 0;
            this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxGeneralAvailability.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelGeneralVehicleAvailability
            // 
            this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(13, 67);
            this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
            this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 16);
            this.labelGeneralVehicleAvailability.TabIndex = 11;
            this.labelGeneralVehicleAvailability.Text = "Availability for development:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(13, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "Vehicle hours:";
            // 
            // textBoxVehicleHours
            // 
            this.textBoxVehicleHours.Location = new System.Drawing.Point(173, 3);
            this.textBoxVehicleHours.Name = "textBoxVehicleHours";
            this.textBoxVehicleHours.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(0), null, true, true)});
            this.textBoxVehicleHours.Size = new System.Drawing.Size(64, 20);
            this.textBoxVehicleHours.TabIndex = 4;
            this.textBoxVehicleHours.Tag = null;
            this.textBoxVehicleHours.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxVehicleHours.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // buttonEditPM
            // 
            this.buttonEditPM.Location = new System.Drawing.Point(173, 29);
            this.buttonEditPM.Name = "buttonEditPM";
            this.buttonEditPM.Size = new System.Drawing.Size(64, 23);
            this.buttonEditPM.TabIndex = 2;
            this.buttonEditPM.Text = "Edit...";
            this.buttonEditPM.Click += new System.EventHandler(this.buttonEditPM_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Preventive maintenance:";
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.autonomousControl1);
            this.panelRight.Controls.Add(this.panel1);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(254, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(242, 267);
            this.panelRight.TabIndex = 12;
            // 
            // autonomousControl1
            // 
            this.autonomousControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.autonomousControl1.Location = new System.Drawing.Point(0, 94);
            this.autonomousControl1.Name = "autonomousControl1";
            this.autonomousControl1.Size = new System.Drawing.Size(242, 170);
            this.autonomousControl1.TabIndex = 20;
            this.autonomousControl1.WarningVisible = false;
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
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(242, 94);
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
            this.dateTimePickerEndDate.ValueChanged += new System.EventHandler(this.OnControlValueChanged);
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
            this.dateTimePickerStartDate.ValueChanged += new System.EventHandler(this.OnControlValueChanged);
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
            // VehicleAdvancedPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelLeft);
            this.Name = "VehicleAdvancedPropertyControl";
            this.Size = new System.Drawing.Size(496, 267);
            this.Resize += new System.EventHandler(this.VehicleAdvancedPropertyControl_Resize);
            this.panelLeft.ResumeLayout(false);
            this.panelRepair.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxChanceToRepairAtWorkLocation)).EndInit();
            this.panelWorkRules.ResumeLayout(false);
            this.panelTopLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
            this.panelRight.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        } 
        #endregion
    }
}
