/*
 * A WinForms panel that edits autonomous-operation settings: an on/off checkbox, a shift schedule,
 * the chance of extra repair time, and a distribution table for that time. LoadData clones the
 * caller's AutomationInfo into AutonomousSettings. PrintData copies it into the controls, but only
 * once the Load event has set ControlLoaded. Change events set Dirty only while EnableEvents is
 * true, and LoadData and the Load handler clear or suppress it so that filling the controls does
 * not count as an edit. SaveData writes the controls back into AutonomousSettings only when Dirty,
 * after the grid passes GridUtil's check; Verify runs that check alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
    /// <summary>
    /// This panel edits a copy of AutomationInfo. Call LoadData, then Verify or SaveData, and read
    /// AutonomousSettings afterwards.
    /// </summary>
    public class AutonomousControl : UserControl
    {
        /// <summary>
        /// Gates Dirty. It is false from construction until LoadData or the Load handler finishes,
        /// so change events raised while the constructor and PrintData fill the controls are
        /// ignored.
        /// </summary>
        private bool EnableEvents;
        public AutonomousControl()
        {
            // InitializeComponent must run first, because Init fills combo boxes and sets a
            // tooltip on controls that it creates.
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            FillDistributionTypes();
            // Runs while EnableEvents is still false, so the selection it makes here does not mark
            // the panel dirty.
            FillShiftList();
            toolTip1.SetToolTip(this.pictureBox1, "This does not apply to loading & transport activity!");
        }

        /// <summary>
        /// Set by the change handlers once EnableEvents is true. While it is false, SaveData and
        /// Verify only return true.
        /// </summary>
        public bool Dirty;
        /// <summary>
        /// The working copy; callers read the result here after SaveData returns true.
        /// </summary>
        public AutomationInfo AutonomousSettings;

        /// <summary>
        /// Kept only to be passed into GridFillInfo when the grid is filled.
        /// </summary>
        protected ModelDataHolder ModelData;

        /// <summary>
        /// Cloning keeps edits away from the caller's object; a null argument gives default
        /// settings instead.
        /// </summary>
        public void LoadData(AutomationInfo autonomousSettings, ModelDataHolder modelData)
        {
            ModelData = modelData;
            if (autonomousSettings != null)
                AutonomousSettings = (AutomationInfo)Cloner.Clone(autonomousSettings);
            else AutonomousSettings = new AutomationInfo();
            // A null table is replaced so that PrintData and the type combo handler can read its
            // DistributionType without a null check.
            if (AutonomousSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation == null)
            {
                AutonomousSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation = new DistributionInfoList(default(ValueBasisEnum), false);
                AutonomousSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation.DistributionType = DistributionInfo.DistributionEnum.Constant;
            }
            PrintData();
            // This is reset after PrintData, because filling the controls can raise change events
            // that set Dirty.
            Dirty = false;
            // Any control change after this point sets Dirty.
            EnableEvents = true;
        }        

        /// <summary>
        /// Returns false with error set only when the grid fails its check; otherwise error stays
        /// empty and the result is true.
        /// </summary>
        public bool SaveData(out string error)
        {
            error = "";
            // If nothing was edited, this returns true and AutonomousSettings keeps exactly what
            // LoadData gave it.
            if (Dirty)
            {
                string err = null;
                // The table is checked before any field is written, so a failed save leaves
                // AutonomousSettings untouched.
                if (!GridUtil.VerifyGridForSingleDistribution(netFlexGridFixTime, false, out err))
                {
                    error += "Error in extra repair time table:" + err; return false;
                }
                AutonomousSettings.Enable = checkBoxAutonomous.Checked;
                // The numeric box holds a fraction from 0 to 1, which is stored as a whole percent
                // in a byte. Math.Round rounds halves to even, so 0.125 gives 12.5 and then 12,
                // while 0.375 gives 38.
                AutonomousSettings.ChanceForExtraRepairTime = (byte)Math.Round(Convert.ToDouble(textBoxChanceForExtraRepairTime.Value) * 100);
                GridUtil.SaveGrid(netFlexGridFixTime, null);
                // An empty table is saved as null. LoadData turns a null back into a fresh list
                // with the AlleAktiviteten type.
                if (AutonomousSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation.Count == 0)
                    AutonomousSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation = null;
                // The cast needs a selection, which FillShiftList always sets when the list is not
                // empty.
                ShiftScheduleInfo si = (ShiftScheduleInfo)comboBoxShiftSchedule.SelectedItem;
                // Written even when the enable box is unchecked, like every other field here.
                AutonomousSettings.ShiftID = si.GUID;
            }
            if (error.Equals(""))
                return true;
            else return false;
        }

        /// <summary>
        /// Runs the same grid check as SaveData but writes nothing, so errors can be reported
        /// before saving. When nothing was edited it returns true at once.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            if (Dirty)
            {
                string err = null;
                if (!GridUtil.VerifyGridForSingleDistribution(netFlexGridFixTime, false, out err))
                {
                    error += "Error in extra repair time table:" + err; return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Either clears the grid's data rows or rebuilds the shift list. Events are off meanwhile
        /// so neither counts as an edit, and EnableEvents ends true whatever it was before.
        /// </summary>
        public void Clear(ClearEnum what)
        {
            EnableEvents = false;
            switch (what)
            {
                case ClearEnum.Rows:
                    // Row 0 is the fixed header, so only the data rows are cleared.
                    netFlexGridFixTime.Rows.Count = 1;
                    break;
                case ClearEnum.Shifts:
                    FillShiftList();
                    break;
            }
            EnableEvents = true;
        }

        /// <summary>
        /// Rebuilds the combo from the static ModelDataHolder.DefinedShiftSchedules list, wrapping
        /// each schedule in a ShiftScheduleInfo after a first shared entry built from the
        /// General_Always_Word text.
        /// </summary>
        private void FillShiftList()
        {
            // The old selection is saved before the list is cleared, so the same schedule can be
            // selected again by GUID. If none matches, the first entry is used.
            ShiftScheduleInfo previous = (ShiftScheduleInfo)comboBoxShiftSchedule.SelectedItem;
            comboBoxShiftSchedule.Items.Clear();
            int idx = -1; //index first item
            idx = comboBoxShiftSchedule.Items.Add(new ShiftScheduleInfo(null, MineSim.General_Always_Word));
            // A previous GUID of Guid.Empty selects this first entry.
            if (previous != null && previous.GUID.Equals(Guid.Empty))
                comboBoxShiftSchedule.SelectedIndex = idx;
            // With no defined schedules the list holds only the first entry, which the final check
            // then selects.
            if (ModelDataHolder.DefinedShiftSchedules != null)
                for (int i = 0; i < ModelDataHolder.DefinedShiftSchedules.Count; i++)
                {
                    idx = comboBoxShiftSchedule.Items.Add(new ShiftScheduleInfo(ModelDataHolder.DefinedShiftSchedules[i], null));
                    if (previous != null && previous.GUID.Equals(ModelDataHolder.DefinedShiftSchedules[i].GUID))
                        comboBoxShiftSchedule.SelectedIndex = idx;
                }
            // Covers the first call from the constructor, when nothing was selected before, and a
            // previous schedule that no longer exists.
            if (comboBoxShiftSchedule.SelectedIndex < 0)
                comboBoxShiftSchedule.SelectedIndex = 0;
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
                Dirty = true;
        }

        /// <summary>
        /// Walks the enum values by position from 0 to UserDefined's integer value, skipping
        /// UserDefined itself, and adds each as a presentation item that pairs the value with its
        /// name.
        /// </summary>
        private void FillDistributionTypes()
        {
            Array arr = System.Enum.GetValues(typeof(DistributionInfo.DistributionEnum));
            // The program's types run from 0 to UserDefined; Unknown after them is no type.
            for (int i = 0; i <= (int)DistributionInfo.DistributionEnum.UserDefined; i++)
                if ((int)arr.GetValue(i) != (int)DistributionInfo.DistributionEnum.UserDefined)
                    this.comboBoxDistributionType.Items.Add(new DistributionInfoForPresentation((DistributionInfo.DistributionEnum)arr.GetValue(i),
                        ((DistributionInfo.DistributionEnum)arr.GetValue(i)).ToString()));
        }

        /// <summary>
        /// Selects the first combo item with the given type. A type not in the list, such as
        /// UserDefined, leaves the current selection unchanged.
        /// </summary>
        private void SelectDistributionType(DistributionInfo.DistributionEnum distributionType)
        {
            DistributionInfoForPresentation di;
            for (int i = 0; i < comboBoxDistributionType.Items.Count; i++)
            {
                di = (DistributionInfoForPresentation)this.comboBoxDistributionType.Items[i];
                if (di.DistributionType == distributionType)
                {
                    this.comboBoxDistributionType.SelectedIndex = i;
                    break;
                }
            }
        }

        private void SelectShiftSchedule(Guid shiftID)
        {
            int cnt = 0;
            foreach (ShiftScheduleInfo item in comboBoxShiftSchedule.Items)
            {
                // If no item has this GUID, the current selection stays as it is.
                if (item.GUID.Equals(shiftID))
                {
                    comboBoxShiftSchedule.SelectedIndex = cnt;
                    break;
                }
                cnt++;
            }
        }
        
        /// <summary>
        /// Setting the checkbox here runs its handler, which enables or disables the other inputs
        /// to match Enable.
        /// </summary>
        private void PrintData()
        {
            // Before the Load event this does nothing, so LoadData on a control not yet shown only
            // stores the data. AutonomousControl_Load prints it later.
            if (ControlLoaded && AutonomousSettings != null)
            {
                checkBoxAutonomous.Checked = AutonomousSettings.Enable;
                // This reverses the save step: a stored 40 becomes 0.4, which the P0 format shows
                // as 40%.
                textBoxChanceForExtraRepairTime.Value = AutonomousSettings.ChanceForExtraRepairTime / 100d;
                GridFillInfo fi = new GridFillInfo(ModelData, AutonomousSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation, 60.0, false);
                GridUtil.FillGrid(fi, this.netFlexGridFixTime, false, "Fix time");
                netFlexGridFixTime.OnRowColChanged(0);
                SelectDistributionType(AutonomousSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation.DistributionType);
                SelectShiftSchedule(AutonomousSettings.ShiftID);
                // The grid is capped at the control's width less its left offset and 4, and at one
                // row height per row plus 10.
                netFlexGridFixTime.SetMaximumSize(new Size(Width - netFlexGridFixTime.Left - 4, this.netFlexGridFixTime.Rows[0].HeightDisplay * netFlexGridFixTime.Rows.Count + 10));
                netFlexGridFixTime.OnRowColChanged(0);
            }
        }

        /// <summary>
        /// Shows or hides the warning icon whose tooltip, set in Init, says the settings do not
        /// apply to loading and transport.
        /// </summary>
        public bool WarningVisible
        {
            get
            {
                return pictureBox1.Visible;
            }
            set
            {
                this.pictureBox1.Visible = value;
            }
        }

        private void netFlexGridFixTime_CellChanged(object sender, RowColEventArgs e)
        {
            OnControlValueChanged(sender, e);
        }

        /// <summary>
        /// Changing the type discards the grid's rows and rebuilds the grid empty for the new type.
        /// It marks the panel dirty because the stored type on AutonomousSettings is changed right
        /// away rather than in SaveData.
        /// </summary>
        private void comboBoxDistributionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxDistributionType.SelectedIndex >= 0)
            {
                DistributionInfoForPresentation di = (DistributionInfoForPresentation)comboBoxDistributionType.SelectedItem;
                // The grid is refilled only when the type really changes. Selecting the stored
                // type in PrintData therefore keeps the loaded rows.
                if (AutonomousSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation.DistributionType != di.DistributionType)
                {
                    OnControlValueChanged(sender, e);
                    GridFillInfo fi = new GridFillInfo(ModelData, AutonomousSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation, 60.0, false);
                    AutonomousSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation.DistributionType = di.DistributionType;
                    // Only the header row is kept.
                    this.netFlexGridFixTime.Rows.Count = 1;
                    // This static default must be set before FillGrid, which rebuilds the now
                    // empty grid for the new type.
                    GridFillInfo.DefaultDistribution = di.DistributionType;
                    GridUtil.FillGrid(fi, netFlexGridFixTime, false, "Fix time");
                }
            }
        }

        /// <summary>
        /// Also fires while FillShiftList and SelectShiftSchedule set the selection; EnableEvents
        /// decides whether that counts as an edit.
        /// </summary>
        private void comboBoxShiftSchedule_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnControlValueChanged(sender, e);
        }

        private void checkBoxAutonomous_CheckedChanged(object sender, EventArgs e)
        {
            // Every other input follows the checkbox. They start disabled and stay so when Enable
            // is false, because setting Checked to false raises no change.
            labelExtraRepairTime.Enabled = labelTimeToFix.Enabled = comboBoxDistributionType.Enabled = netFlexGridFixTime.Enabled = checkBoxAutonomous.Checked;
            labelChanceForExtraRepairTime.Enabled = textBoxChanceForExtraRepairTime.Enabled = labelShift.Enabled = comboBoxShiftSchedule.Enabled = checkBoxAutonomous.Checked;
            OnControlValueChanged(sender, e);
        }

        /// <summary>
        /// Called by the handlers wired in InitializeComponent. While EnableEvents is false the
        /// change is dropped and is not recorded for later.
        /// </summary>
        private void OnControlValueChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
                Dirty = true;
        }

        /// <summary>
        /// Set once by the Load handler; until then PrintData does nothing.
        /// </summary>
        bool ControlLoaded = false;
        private void AutonomousControl_Load(object sender, EventArgs e)
        {
            // Events stay off while the controls are filled, so loading does not count as a user
            // edit.
            EnableEvents = false;
            ControlLoaded = true;
            PrintData();
            EnableEvents = true;
        }

        /// <summary>
        /// Any text edit in the chance box marks the panel dirty.
        /// </summary>
        private void textBoxChanceForExtraRepairTime_TextChanged(object sender, EventArgs e)
        {
            OnControlValueChanged(sender, e);
        }

        /// <summary>
        /// Disposes the designer's components container, which holds the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: every input except the enable checkbox starts disabled, the warning
        /// icon starts hidden, and the chance box accepts values from 0 to 1 shown in the P0
        /// percent format.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutonomousControl));
            this.labelExtraRepairTime = new System.Windows.Forms.Label();
            this.labelTimeToFix = new System.Windows.Forms.Label();
            this.netFlexGridFixTime = new NETFlexGrid.NETFlexGrid();
            this.comboBoxDistributionType = new System.Windows.Forms.ComboBox();
            this.checkBoxAutonomous = new System.Windows.Forms.CheckBox();
            this.comboBoxShiftSchedule = new System.Windows.Forms.ComboBox();
            this.labelShift = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelChanceForExtraRepairTime = new System.Windows.Forms.Label();
            this.textBoxChanceForExtraRepairTime = new C1.Win.C1Input.C1NumericEdit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridFixTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxChanceForExtraRepairTime)).BeginInit();
            this.SuspendLayout();
            // 
            // labelExtraRepairTime
            // 
            this.labelExtraRepairTime.AutoSize = true;
            this.labelExtraRepairTime.Enabled = false;
            this.labelExtraRepairTime.Location = new System.Drawing.Point(16, 83);
            this.labelExtraRepairTime.Name = "labelExtraRepairTime";
            this.labelExtraRepairTime.Size = new System.Drawing.Size(193, 13);
            this.labelExtraRepairTime.TabIndex = 1;
            this.labelExtraRepairTime.Text = "Extra repair time during autonomous op:";
            // 
            // labelTimeToFix
            // 
            this.labelTimeToFix.AutoSize = true;
            this.labelTimeToFix.Enabled = false;
            this.labelTimeToFix.Location = new System.Drawing.Point(16, 102);
            this.labelTimeToFix.Name = "labelTimeToFix";
            this.labelTimeToFix.Size = new System.Drawing.Size(83, 13);
            this.labelTimeToFix.TabIndex = 6;
            this.labelTimeToFix.Text = "Time to fix (min):";
            // 
            // netFlexGridFixTime
            // 
            this.netFlexGridFixTime.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridFixTime.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridFixTime.AutoAdjustSize = false;
            this.netFlexGridFixTime.AutoClipboard = true;
            this.netFlexGridFixTime.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridFixTime.EnableContextMenu = true;
            this.netFlexGridFixTime.Enabled = false;
            this.netFlexGridFixTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridFixTime.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridFixTime.Location = new System.Drawing.Point(19, 120);
            this.netFlexGridFixTime.Name = "netFlexGridFixTime";
            this.netFlexGridFixTime.Rows.Count = 1;
            this.netFlexGridFixTime.Rows.DefaultSize = 19;
            this.netFlexGridFixTime.Size = new System.Drawing.Size(204, 23);
            this.netFlexGridFixTime.StyleInfo = resources.GetString("netFlexGridFixTime.StyleInfo");
            this.netFlexGridFixTime.TabIndex = 7;
            this.netFlexGridFixTime.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridFixTime_CellChanged);
            // 
            // comboBoxDistributionType
            // 
            this.comboBoxDistributionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDistributionType.Enabled = false;
            this.comboBoxDistributionType.FormattingEnabled = true;
            this.comboBoxDistributionType.Location = new System.Drawing.Point(105, 99);
            this.comboBoxDistributionType.Name = "comboBoxDistributionType";
            this.comboBoxDistributionType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDistributionType.TabIndex = 9;
            this.comboBoxDistributionType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDistributionType_SelectedIndexChanged);
            // 
            // checkBoxAutonomous
            // 
            this.checkBoxAutonomous.AutoSize = true;
            this.checkBoxAutonomous.Location = new System.Drawing.Point(6, 3);
            this.checkBoxAutonomous.Name = "checkBoxAutonomous";
            this.checkBoxAutonomous.Size = new System.Drawing.Size(132, 17);
            this.checkBoxAutonomous.TabIndex = 10;
            this.checkBoxAutonomous.Text = "Can work autonomous";
            this.checkBoxAutonomous.UseVisualStyleBackColor = true;
            this.checkBoxAutonomous.CheckedChanged += new System.EventHandler(this.checkBoxAutonomous_CheckedChanged);
            // 
            // comboBoxShiftSchedule
            // 
            this.comboBoxShiftSchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShiftSchedule.Enabled = false;
            this.comboBoxShiftSchedule.FormattingEnabled = true;
            this.comboBoxShiftSchedule.Location = new System.Drawing.Point(105, 27);
            this.comboBoxShiftSchedule.Name = "comboBoxShiftSchedule";
            this.comboBoxShiftSchedule.Size = new System.Drawing.Size(121, 21);
            this.comboBoxShiftSchedule.TabIndex = 12;
            this.comboBoxShiftSchedule.SelectedIndexChanged += new System.EventHandler(this.comboBoxShiftSchedule_SelectedIndexChanged);
            // 
            // labelShift
            // 
            this.labelShift.AutoSize = true;
            this.labelShift.Enabled = false;
            this.labelShift.Location = new System.Drawing.Point(16, 30);
            this.labelShift.Name = "labelShift";
            this.labelShift.Size = new System.Drawing.Size(72, 13);
            this.labelShift.TabIndex = 11;
            this.labelShift.Text = "Active during:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = MineSim.Warning;
            this.pictureBox1.Location = new System.Drawing.Point(203, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(20, 19);
            this.pictureBox1.TabIndex = 13;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // labelChanceForExtraRepairTime
            // 
            this.labelChanceForExtraRepairTime.AutoSize = true;
            this.labelChanceForExtraRepairTime.Enabled = false;
            this.labelChanceForExtraRepairTime.Location = new System.Drawing.Point(16, 64);
            this.labelChanceForExtraRepairTime.Name = "labelChanceForExtraRepairTime";
            this.labelChanceForExtraRepairTime.Size = new System.Drawing.Size(139, 13);
            this.labelChanceForExtraRepairTime.TabIndex = 14;
            this.labelChanceForExtraRepairTime.Text = "Chance for extra repair time:";
            // 
            // textBoxChanceForExtraRepairTime
            // 
            this.textBoxChanceForExtraRepairTime.DisplayFormat.CustomFormat = "P0";
            this.textBoxChanceForExtraRepairTime.DisplayFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxChanceForExtraRepairTime.DisplayFormat.Inherit = C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull | C1.Win.C1Input.FormatInfoInheritFlags.TrimStart | C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd;
            this.textBoxChanceForExtraRepairTime.EditFormat.CustomFormat = "P0";
            this.textBoxChanceForExtraRepairTime.EditFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxChanceForExtraRepairTime.EditFormat.Inherit = C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull | C1.Win.C1Input.FormatInfoInheritFlags.TrimStart | C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd;
            this.textBoxChanceForExtraRepairTime.Enabled = false;
            this.textBoxChanceForExtraRepairTime.FormatType = C1.Win.C1Input.FormatTypeEnum.StandardNumber;
            this.textBoxChanceForExtraRepairTime.Location = new System.Drawing.Point(161, 61);
            this.textBoxChanceForExtraRepairTime.Name = "textBoxChanceForExtraRepairTime";
            this.textBoxChanceForExtraRepairTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), new decimal(new int[] { 1, 0, 0, 0 }), true, true)});
            this.textBoxChanceForExtraRepairTime.Size = new System.Drawing.Size(62, 20);
            this.textBoxChanceForExtraRepairTime.TabIndex = 15;
            this.textBoxChanceForExtraRepairTime.Tag = null;
            this.textBoxChanceForExtraRepairTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxChanceForExtraRepairTime.TextChanged += new System.EventHandler(this.textBoxChanceForExtraRepairTime_TextChanged);
            // 
            // AutonomousControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxChanceForExtraRepairTime);
            this.Controls.Add(this.labelChanceForExtraRepairTime);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.comboBoxShiftSchedule);
            this.Controls.Add(this.labelShift);
            this.Controls.Add(this.checkBoxAutonomous);
            this.Controls.Add(this.comboBoxDistributionType);
            this.Controls.Add(this.netFlexGridFixTime);
            this.Controls.Add(this.labelTimeToFix);
            this.Controls.Add(this.labelExtraRepairTime);
            this.Name = "AutonomousControl";
            this.Size = new System.Drawing.Size(230, 173);
            this.Load += new System.EventHandler(this.AutonomousControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridFixTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxChanceForExtraRepairTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelExtraRepairTime;
        private System.Windows.Forms.Label labelTimeToFix;
        /// <summary>
        /// Public, so code outside the panel can reach the grid directly.
        /// </summary>
        public NETFlexGrid.NETFlexGrid netFlexGridFixTime;
        private System.Windows.Forms.ComboBox comboBoxDistributionType;
        private System.Windows.Forms.CheckBox checkBoxAutonomous;
        private System.Windows.Forms.ComboBox comboBoxShiftSchedule;
        private System.Windows.Forms.Label labelShift;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelChanceForExtraRepairTime;
        private C1.Win.C1Input.C1NumericEdit textBoxChanceForExtraRepairTime;
    }
}
