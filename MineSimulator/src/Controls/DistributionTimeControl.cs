namespace MineSimulator.Controls
{
    using C1.Win.C1FlexGrid;
    using NETFlexGrid;
    using SimDataStorage;
    using SyvoLia.Baseclasses;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Panel for choosing a duration distribution and editing its parameters in a grid; the host
    /// calls LoadData before showing it and SaveData when committing.
    /// </summary>
    public class DistributionTimeControl : UserControl
    {
        private Container components = null;
        private Label labelTime;
        public NETFlexGrid netFlexGridTime;
        private ComboBox comboBoxDistributionType;
        public bool Dirty;
        private bool EnableEvents;
        protected ModelDataHolder ModelData;
        private bool ControlLoaded;
        public DistributionInfoList Time;
        /// <summary>
        /// Passed to CreateActivityTimeTable and SaveActivityTable; LoadData replaces this default
        /// of 60.
        /// </summary>
        private int TimeFactor = 60;

        public DistributionTimeControl()
        {
            this.InitializeComponent();
            this.FillDistributionTypes();
        }

        private void AutonomousControl_Load(object sender, EventArgs e)
        {
            // Events stay off while PrintData fills the grid, so loading does not mark the panel
            // dirty.
            this.EnableEvents = false;
            this.ControlLoaded = true;
            this.PrintData();
            this.EnableEvents = true;
        }

        private void comboBoxDistributionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 while nothing is selected, so there is no item to cast.
            if (this.comboBoxDistributionType.SelectedIndex >= 0)
            {
                DistributionInfoForPresentation selectedItem =
                    (DistributionInfoForPresentation) this.comboBoxDistributionType.SelectedItem;
                // Reselecting the current type leaves the grid untouched, so entered parameters
                // are kept.
                if (this.Time.DistributionType != selectedItem.DistributionType)
                {
                    this.Dirty = true;
                    this.Time.SetDistributionType(selectedItem.DistributionType);
                    // The grid is rebuilt for the new type, so parameters typed for the old type
                    // are discarded.
                    GridUtil.CreateActivityTimeTable(this.ModelData, this.netFlexGridTime, this.Time,
                        Activity.ActivityTimeTypeEnum.Time, true, this.TimeFactor, false, "Time");
                }
            }
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (this.EnableEvents)
            {
                this.Dirty = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FillDistributionTypes()
        {
            // Combo items follow the enum's declared order, one per type up to Constant (UserDefined
            // needs a plug-in distribution's id, Unknown is no type), labelled with the enum name.
            int[] values =
                (int[]) Enum.GetValues(typeof (DistributionInfo.DistributionEnum));
            for (int i = 0; i <= (int)DistributionInfo.DistributionEnum.Constant; i++)
            {
                this.comboBoxDistributionType.Items.Add(
                    new DistributionInfoForPresentation(
                        (DistributionInfo.DistributionEnum) values[i],
                        ((DistributionInfo.DistributionEnum) values[i]).ToString()));
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof (DistributionTimeControl));
            this.labelTime = new Label();
            this.netFlexGridTime = new NETFlexGrid();
            this.comboBoxDistributionType = new ComboBox();
            this.netFlexGridTime.BeginInit();
            base.SuspendLayout();
            this.labelTime.AutoSize = true;
            this.labelTime.Location = new System.Drawing.Point(-3, 6);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(0x33, 13);
            this.labelTime.TabIndex = 6;
            this.labelTime.Text = "Time (hr):";
            this.netFlexGridTime.AllowSorting = AllowSortingEnum.None;
            this.netFlexGridTime.AllowToolTip = AllowDraggingEnum.None;
            this.netFlexGridTime.AutoAdjustSize = false;
            this.netFlexGridTime.AutoClipboard = true;
            this.netFlexGridTime.ColumnInfo =
                "4,1,0,0,0,85,Columns:0{Width:90;}\t1{Width:44;}\t2{Width:44;}\t3{Width:44;}\t";
            this.netFlexGridTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.netFlexGridTime.KeyActionTab = KeyActionEnum.MoveAcrossOut;
            this.netFlexGridTime.ListenCopyEvents = true;
            this.netFlexGridTime.Location = new System.Drawing.Point(0, 0x16);
            this.netFlexGridTime.Name = "netFlexGridTime";
            this.netFlexGridTime.Rows.Count = 2;
            this.netFlexGridTime.Rows.DefaultSize = 0x13;
            this.netFlexGridTime.Size = new System.Drawing.Size(0xe2, 0x2b);
            this.netFlexGridTime.StyleInfo = manager.GetString("netFlexGridTime.StyleInfo");
            this.netFlexGridTime.TabIndex = 7;
            this.netFlexGridTime.CellChanged += new RowColEventHandler(this.netFlexGridFixTime_CellChanged);
            this.comboBoxDistributionType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxDistributionType.FormattingEnabled = true;
            this.comboBoxDistributionType.Location = new System.Drawing.Point(0x56, 3);
            this.comboBoxDistributionType.Name = "comboBoxDistributionType";
            this.comboBoxDistributionType.Size = new System.Drawing.Size(0x8d, 0x15);
            this.comboBoxDistributionType.TabIndex = 9;
            this.comboBoxDistributionType.SelectedIndexChanged += new EventHandler(this.comboBoxDistributionType_SelectedIndexChanged);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.comboBoxDistributionType);
            base.Controls.Add(this.netFlexGridTime);
            base.Controls.Add(this.labelTime);
            base.Name = "DistributionTimeControl";
            base.Size = new System.Drawing.Size(230, 0x44);
            base.Load += new EventHandler(this.AutonomousControl_Load);
            this.netFlexGridTime.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// A null list is replaced with a new Constant-type list, so Time is never null after this
        /// call.
        /// </summary>
        public void LoadData(ref DistributionInfoList time, ModelDataHolder modelData, int timeFactor)
        {
            this.ModelData = modelData;
            this.TimeFactor = timeFactor;
            this.Time = time;
            if (this.Time == null)
            {
                this.Time = new DistributionInfoList(false);
                this.Time.SetDistributionType(DistributionInfo.DistributionEnum.Constant);
            }
            // Before the Load event this draws nothing; AutonomousControl_Load prints again once
            // ControlLoaded is set.
            this.PrintData();
            // Events are enabled only after printing, so later cell edits mark the panel dirty.
            this.EnableEvents = true;
        }

        private void netFlexGridFixTime_CellChanged(object sender, RowColEventArgs e)
        {
            this.OnControlValueChanged(sender, e);
        }

        private void OnControlValueChanged(object sender, EventArgs e)
        {
            if (this.EnableEvents)
            {
                this.Dirty = true;
            }
        }

        private void PrintData()
        {
            // Skipped until Load has run, because the grid is not ready to be filled before then.
            if (this.ControlLoaded && (this.Time != null))
            {
                GridUtil.CreateActivityTimeTable(this.ModelData, this.netFlexGridTime, this.Time,
                    Activity.ActivityTimeTypeEnum.Time, true, this.TimeFactor, false, "Time");
                // Selecting the type raises SelectedIndexChanged, but the types already match, so
                // the table is not rebuilt.
                this.netFlexGridTime.OnRowColChanged();
                this.SelectDistributionType(this.Time.DistributionType);
            }
        }

        public bool SaveData(out string error)
        {
            error = "";
            // Unchanged data is not written back.
            if (this.Dirty)
            {
                GridUtil.SaveActivityTable(this.ModelData.Settings, this.netFlexGridTime,
                    Activity.ActivityTimeTypeEnum.Time, this.TimeFactor, null);
                // An empty list is dropped to null; LoadData turns null into a fresh Constant list
                // on the next load.
                if (this.Time.Count == 0)
                {
                    this.Time = null;
                }
            }
            // Nothing here sets error, so SaveData returns true.
            if (error == "")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void SelectDistributionType(DistributionInfo.DistributionEnum distributionType)
        {
            DistributionInfoForPresentation item = null;
            for (int i = 0; i < this.comboBoxDistributionType.Items.Count; i++)
            {
                item = (DistributionInfoForPresentation) this.comboBoxDistributionType.Items[i];
                if (item.DistributionType == distributionType)
                {
                    this.comboBoxDistributionType.SelectedIndex = i;
                    return;
                }
            }
        }
    }
}
