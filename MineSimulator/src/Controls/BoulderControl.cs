/*
 * A designer-built panel that edits boulder settings: the risk of a boulder, whether it is counted
 * per fetch or per tonnage, whether it is fixed automatically, and a time-to-fix distribution
 * table. LoadData clones the caller's BoulderInfo into BoulderData, gives it an empty TimeToFix
 * list if it lacks one, and prints it into the controls with events off. Change handlers set Dirty
 * only once EnableEvents is true. SaveData writes the controls back into BoulderData only when
 * Dirty, and only after the grid passes GridUtil's check.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
    /// <summary>
    /// This panel edits a copy of BoulderInfo. Call LoadData, then SaveData, and read
    /// BoulderData afterwards.
    /// </summary>
    public class BoulderControl : UserControl
    {
        /// <summary>
        /// False from construction through PrintData in LoadData, so filling the controls does not
        /// set Dirty.
        /// </summary>
        private bool EnableEvents;
        public bool Dirty;
        /// <summary>
        /// The working copy; read it after SaveData returns true.
        /// </summary>
        public BoulderInfo BoulderData;

        protected ModelDataHolder ModelData;

        public BoulderControl()
        {
            InitializeComponent();
            FillDistributionTypes();
        }

        /// <summary>
        /// Unlike AutonomousControl, this prints the data at once, with no wait for the Load event.
        /// </summary>
        public void LoadData(BoulderInfo boulderData, ModelDataHolder modelData)
        {
            ModelData = modelData;
            if (boulderData != null)
                BoulderData = (BoulderInfo)Cloner.Clone(boulderData);
            else BoulderData = new BoulderInfo(false);
            if (BoulderData.TimeToFix == null)
                BoulderData.TimeToFix = new DistributionInfoList();
            EnableEvents = false;
            PrintData();
            Dirty = false;
            EnableEvents = true;
        }

        public bool SaveData(out string error)
        {
            error = "";
            if (Dirty)
            {
                string err = null;
                // The table is checked before any field is written, so a failed save leaves
                // BoulderData untouched.
                if (!GridUtil.VerifyGridForSingleDistribution(netFlexGridFixTime, false, out err))
                {
                    error += "Error in time to fix table:" + err; return false;
                }
                BoulderData.BoulderAtFetch = checkBoxBoulderAtFetch.Checked;
                BoulderData.AutomaticallyFixed = checkBoxAutomaticallyFixed.Checked;
                // Stored as entered, with no percent conversion.
                BoulderData.RiskOfBoulder = Convert.ToDouble(textBoxRiskOfBoulder.Value);
                GridUtil.SaveGrid(netFlexGridFixTime, null);
            }
            // Also reached with Dirty false, so an unedited panel always saves successfully.
            return true;
        }

        private void FillDistributionTypes()
        {
            foreach (DistributionInfo.DistributionEnum type in System.Enum.GetValues(typeof(DistributionInfo.DistributionEnum)))
                // The types up to Constant (UserDefined needs a plug-in distribution's id, Unknown is no type).
                if (type <= DistributionInfo.DistributionEnum.Constant)
                    this.comboBoxDistributionType.Items.Add(type);
        }

        private void PrintData()
        {
            checkBoxBoulderAtFetch.Checked = BoulderData.BoulderAtFetch;
            checkBoxAutomaticallyFixed.Checked = BoulderData.AutomaticallyFixed;
            textBoxRiskOfBoulder.Value = BoulderData.RiskOfBoulder;
            GridFillInfo fi = new GridFillInfo(ModelData, BoulderData.TimeToFix, 60.0, false);
            GridUtil.FillGrid(fi, this.netFlexGridFixTime, false, "Fix time");
            // The items are the boxed enum values, so setting SelectedItem to the stored type
            // finds the matching item by value. The handler then sees an unchanged type.
            comboBoxDistributionType.SelectedItem = BoulderData.TimeToFix.DistributionType;
        }

        private void comboBoxDistributionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The null test covers selection changes before LoadData has created BoulderData.
            if (comboBoxDistributionType.SelectedIndex >= 0 && BoulderData != null)
            {
                DistributionInfo.DistributionEnum type = (DistributionInfo.DistributionEnum)comboBoxDistributionType.SelectedItem;
                // The grid is refilled only when the type really changes, so PrintData keeps the
                // loaded rows.
                if (BoulderData.TimeToFix.DistributionType != type)
                {
                    // Dirty is set because the type is written straight into BoulderData, before
                    // SaveData runs.
                    OnControlValueChanged(sender, e);
                    BoulderData.TimeToFix.DistributionType = type;
                    this.netFlexGridFixTime.Rows.Count = 1;
                    // Set before FillGrid, which rebuilds the emptied grid for the new type.
                    GridFillInfo.DefaultDistribution = type;
                    GridUtil.FillGrid(new GridFillInfo(ModelData, BoulderData.TimeToFix, 60.0, false), netFlexGridFixTime, false, "Fix time");
                }
            }
        }

        /// <summary>
        /// The designer leaves these inputs enabled, and loading false raises no change, so they
        /// stay enabled unless the box is checked.
        /// </summary>
        private void checkBoxAutomaticallyFixed_CheckedChanged(object sender, EventArgs e)
        {
            // Time to fix applies only when the boulder is not fixed automatically.
            labelTimeToFix.Enabled = comboBoxDistributionType.Enabled = netFlexGridFixTime.Enabled = !checkBoxAutomaticallyFixed.Checked;
            OnControlValueChanged(sender, e);
        }

        private void OnControlValueChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
                Dirty = true;
        }

        private void netFlexGridFixTime_CellChanged(object sender, RowColEventArgs e)
        {
            OnControlValueChanged(sender, e);
        }

        /// <summary>
        /// Disposes the components container, which stays null here because the designer code
        /// creates none.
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
        /// Designer layout: the risk box takes doubles, the risk box and the per-fetch checkbox
        /// share OnControlValueChanged as their handler, and the grid starts with only its header
        /// row.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxBoulderAtFetch = new System.Windows.Forms.CheckBox();
            this.checkBoxAutomaticallyFixed = new System.Windows.Forms.CheckBox();
            this.labelRiskOfBoulder = new System.Windows.Forms.Label();
            this.textBoxRiskOfBoulder = new C1.Win.C1Input.C1NumericEdit();
            this.labelTimeToFix = new System.Windows.Forms.Label();
            this.comboBoxDistributionType = new System.Windows.Forms.ComboBox();
            this.netFlexGridFixTime = new NETFlexGrid.NETFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxRiskOfBoulder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridFixTime)).BeginInit();
            this.SuspendLayout();
            // 
            // labelRiskOfBoulder
            // 
            this.labelRiskOfBoulder.AutoSize = true;
            this.labelRiskOfBoulder.Location = new System.Drawing.Point(3, 6);
            this.labelRiskOfBoulder.Name = "labelRiskOfBoulder";
            this.labelRiskOfBoulder.Text = "Risk of boulder (%):";
            // 
            // textBoxRiskOfBoulder
            // 
            this.textBoxRiskOfBoulder.DataType = typeof(double);
            this.textBoxRiskOfBoulder.Location = new System.Drawing.Point(105, 3);
            this.textBoxRiskOfBoulder.Name = "textBoxRiskOfBoulder";
            this.textBoxRiskOfBoulder.Size = new System.Drawing.Size(62, 20);
            this.textBoxRiskOfBoulder.TabIndex = 0;
            this.textBoxRiskOfBoulder.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxRiskOfBoulder.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // checkBoxBoulderAtFetch
            // 
            this.checkBoxBoulderAtFetch.AutoSize = true;
            this.checkBoxBoulderAtFetch.Location = new System.Drawing.Point(6, 29);
            this.checkBoxBoulderAtFetch.Name = "checkBoxBoulderAtFetch";
            this.checkBoxBoulderAtFetch.TabIndex = 1;
            this.checkBoxBoulderAtFetch.Text = "Risk per fetch (else per tonnage)";
            this.checkBoxBoulderAtFetch.CheckedChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // checkBoxAutomaticallyFixed
            // 
            this.checkBoxAutomaticallyFixed.AutoSize = true;
            this.checkBoxAutomaticallyFixed.Location = new System.Drawing.Point(6, 52);
            this.checkBoxAutomaticallyFixed.Name = "checkBoxAutomaticallyFixed";
            this.checkBoxAutomaticallyFixed.TabIndex = 2;
            this.checkBoxAutomaticallyFixed.Text = "Fixed automatically";
            this.checkBoxAutomaticallyFixed.CheckedChanged += new System.EventHandler(this.checkBoxAutomaticallyFixed_CheckedChanged);
            // 
            // labelTimeToFix
            // 
            this.labelTimeToFix.AutoSize = true;
            this.labelTimeToFix.Location = new System.Drawing.Point(3, 78);
            this.labelTimeToFix.Name = "labelTimeToFix";
            this.labelTimeToFix.Text = "Time to fix (min):";
            // 
            // comboBoxDistributionType
            // 
            this.comboBoxDistributionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDistributionType.Location = new System.Drawing.Point(105, 75);
            this.comboBoxDistributionType.Name = "comboBoxDistributionType";
            this.comboBoxDistributionType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDistributionType.TabIndex = 3;
            this.comboBoxDistributionType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDistributionType_SelectedIndexChanged);
            // 
            // netFlexGridFixTime
            // 
            this.netFlexGridFixTime.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridFixTime.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridFixTime.Location = new System.Drawing.Point(6, 100);
            this.netFlexGridFixTime.Name = "netFlexGridFixTime";
            this.netFlexGridFixTime.Rows.Count = 1;
            this.netFlexGridFixTime.Size = new System.Drawing.Size(220, 40);
            this.netFlexGridFixTime.TabIndex = 4;
            this.netFlexGridFixTime.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridFixTime_CellChanged);
            // 
            // BoulderControl
            // 
            this.Controls.Add(this.labelRiskOfBoulder);
            this.Controls.Add(this.textBoxRiskOfBoulder);
            this.Controls.Add(this.checkBoxBoulderAtFetch);
            this.Controls.Add(this.checkBoxAutomaticallyFixed);
            this.Controls.Add(this.labelTimeToFix);
            this.Controls.Add(this.comboBoxDistributionType);
            this.Controls.Add(this.netFlexGridFixTime);
            this.Name = "BoulderControl";
            this.Size = new System.Drawing.Size(304, 150);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxRiskOfBoulder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridFixTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox checkBoxBoulderAtFetch;
        private System.Windows.Forms.CheckBox checkBoxAutomaticallyFixed;
        private System.Windows.Forms.Label labelRiskOfBoulder;
        private C1.Win.C1Input.C1NumericEdit textBoxRiskOfBoulder;
        private System.Windows.Forms.Label labelTimeToFix;
        private System.Windows.Forms.ComboBox comboBoxDistributionType;
        private NETFlexGrid.NETFlexGrid netFlexGridFixTime;
    }
}
