/*
 * A WinForms property panel that shows and edits an advanced long hole drill rig's maximum rod
 * length, its set-up and tear-down times, and the penetration rate of each drill bit in use. The
 * constructor builds the controls, sets captions, stores the vehicle and loads its values while
 * dirty reporting is paused. Grid edits are written straight into the vehicle as they happen,
 * while the rod length reaches the vehicle only when SaveData runs. EnableDirtyFlag is the shared
 * gate that decides whether a change calls DirtyCallback; loading and some restores turn it off so
 * their own writes are not reported as user edits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Win32;

using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;

using GraphicVehicle = SimDataStorage.GraphicVehicle;
namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Small property panel for an advanced long hole drillrig.
    /// </summary>
    public class PropertySmallAdvancedLongHole : PropertyBox
    {
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
        private DirtyDelegate DirtyCallback;
        private System.Windows.Forms.Label labelMaximumRodLength;
        private NETFlexGrid.NETFlexGrid netFlexGridMobilization;
        private System.Windows.Forms.Label labelMobilization;
        private System.Windows.Forms.Label labelPenetrationRate;
        private NETFlexGrid.NETFlexGrid netFlexGridPenetrationRate;
        private ToolTip toolTip;
        private System.Windows.Forms.ComboBox comboBoxMaximumRodLength;
        /// <summary>
        /// Gate read by every change handler; it is false only during LoadData and while a rejected
        /// mobilization value is restored.
        /// </summary>
        private bool EnableDirtyFlag = true;

        /// <summary>
        /// Vehicle being edited; the grid handlers write into its MobilizationTimes and
        /// PenetrationRates objects at once, not on save.
        /// </summary>
        AdvancedGraphicLongHoleVehicle ThisVehicle;
        private System.Windows.Forms.Panel panelTop;
        private System.ComponentModel.IContainer components;
        public PropertySmallAdvancedLongHole(AdvancedGraphicLongHoleVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
        {
            InitializeComponent();

            this.DirtyCallback = dirtyCallback;
            this.PMCallback = pmCallback;
            // Init must run after InitializeComponent, because it writes captions into controls
            // and grid rows that InitializeComponent creates.
            Init();
            // ThisVehicle has to be set before LoadData, since FillPenetrationRates and SaveData
            // read this field rather than the parameter.
            this.ThisVehicle = veh;
            LoadData(veh);
            // Tool tips are set only when none is set on this control yet, so a shared ToolTip is
            // not overwritten.
            if (toolTip != null)
                if (toolTip.GetToolTip(this) == "")
                    SetToolTips(toolTip);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Init()
        {
            // The label always shows "mm", while the combo's tool tip uses the unit string from
            // the settings.
            this.labelMaximumRodLength.Text = string.Format(DataStorageResource.Label_MaximumRodLength_Text, "mm");
            // Row 0 is the header, so the grid's three rows give two value rows: row 1 for set-up
            // and row 2 for tear-down.
            this.netFlexGridMobilization.Rows[1].Caption = DataStorageResource.Label_Prepare_Text;
            this.netFlexGridMobilization.Rows[2].Caption = DataStorageResource.Label_Demobilize_Text;
        }

        /// <summary>
        /// Only the rod length is written here; mobilization times and penetration rates were
        /// already stored by the cell handlers.
        /// </summary>
        public override bool SaveData(out string error)
        {
            error = "";
            if (DataLoaded == true)
            {
                // These values must stay in the same order as the combo items, since SelectedIndex
                // is used directly as the array index.
                double[] Values = { 1.22, 1.525, 1.83 };
                ThisVehicle.MaximumRodLength = Values[this.comboBoxMaximumRodLength.SelectedIndex];
                // Marks the vehicle as saved once the rod length has been copied back.
                ThisVehicle.ModifiedNotSaved = false;
            }
            // This always returns true with an empty error, and the rod length is written only
            // after LoadData has run.
            return true; ;
        }

        private void LoadData(AdvancedGraphicLongHoleVehicle veh)
        {
            // SaveData writes the rod length only after this flag is set.
            DataLoaded = true;
            // Dirty reporting is switched off while the controls are filled, so loading does not
            // mark the vehicle as changed.
            EnableDirtyFlag = false;

            // The combo's three items (1220, 1525, 1830 mm) map by index to 1.22, 1.525 and 1.83;
            // any stored length that is not exactly 1.22 or 1.525 falls to index 2, so saving
            // turns it into 1.83.
            if (veh.MaximumRodLength == 1.22)
                this.comboBoxMaximumRodLength.SelectedIndex = 0;
            else if (veh.MaximumRodLength == 1.525)
                this.comboBoxMaximumRodLength.SelectedIndex = 1;
            else
                this.comboBoxMaximumRodLength.SelectedIndex = 2;

            // MobilizationTimes is kept in seconds and shown in whole minutes; slot 0 is set-up
            // and slot 3 is tear-down. Truncation means 150 seconds shows as 2.
            this.netFlexGridMobilization[1, 1] = (int)(veh.MobilizationTimes[0] / 60);
            this.netFlexGridMobilization[2, 1] = (int)(veh.MobilizationTimes[3] / 60);

            // Runs while dirty reporting is still off, so adding rows and setting their cells does
            // not report a change.
            FillPenetrationRates();
            // From here on, edits by the user call DirtyCallback.
            EnableDirtyFlag = true;
        }

        private void FillPenetrationRates()
        {
            // With no rates the loop is skipped, but the resize below still runs against the
            // header row alone.
            if (this.ThisVehicle.PenetrationRates.Count > 0)
            {
                C1.Win.C1FlexGrid.Row pRow = null;
                PenetrationRateInfo origPRate = null;
                GraphicMaterialInfo pDrill = null;

                for (int i = 0; i < this.ThisVehicle.PenetrationRates.Count; i++)
                {
                    origPRate = this.ThisVehicle.PenetrationRates[i];
                    // Only drill bits that appear in the layout's consumables get a row; other
                    // rates stay on the vehicle but cannot be edited here.
                    if (GraphicLayout.UniqueConsumablesUsed != null)
                        if (GraphicLayout.UniqueConsumablesUsed.Contains(origPRate.DrillBitID))
                        {
                            pRow = this.netFlexGridPenetrationRate.Rows.Add();
                            // The bit's material record supplies the name shown in the DrillBit
                            // column.
                            pDrill = DataStorage.Instance.DefinedMaterials.FindMaterial(origPRate.DrillBitID);
                            // The row keeps the rate object itself, so cell edits write straight
                            // back to the vehicle.
                            pRow.UserData = origPRate;

                            pRow["DrillBit"] = pDrill.Name;
                            // DrillRate is stored per second and shown per minute, so 0.5 shows as
                            // 30.
                            pRow["PenetrationRate"] = origPRate.DrillRate * 60;
                        }
                }
            }

            // The grid grows to fit its rows, and the panel and control grow by the same
            // difference, so a grid with only the header row adds nothing.
            int originalHeight = this.netFlexGridPenetrationRate.Height;

            // The new maximum height is the last row's bottom plus 6 pixels of margin.
            this.netFlexGridPenetrationRate.SetMaximumSize(new Size(this.netFlexGridPenetrationRate.Width,
                this.netFlexGridPenetrationRate.Rows[this.netFlexGridPenetrationRate.Rows.Count - 1].Bottom + 6));

            // The grid's Height is read again after this call to work out how much it grew.
            this.netFlexGridPenetrationRate.OnRowColChanged();

            // originalHeight now holds the growth; for example a grid going from 24 to 60 pixels
            // adds 36 to both the panel and the control.
            originalHeight = this.netFlexGridPenetrationRate.Height - originalHeight;

            this.panelTop.Height += originalHeight;
            this.Height += originalHeight;
        }

        protected void SetToolTips(ToolTip toolTip)
        {
            // This text is a fixed English string, unlike the other tips, which come from
            // resources.
            toolTip.SetToolTip(this, "Long hole drillrig properties");
            toolTip.SetToolTip(this.comboBoxMaximumRodLength, string.Format(DataStorageResource.Label_MaximumRodLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString));
            toolTip.SetToolTip(this.netFlexGridMobilization, DataStorageResource.netFlexGridMobilization_Tooltip_Text);
            toolTip.SetToolTip(this.netFlexGridPenetrationRate, DataStorageResource.netFlexGridPenetrationRate_Tooltip_Text);
        }
        #region Events
        /// <summary>
        /// Shared by the combo's SelectedIndexChanged and both cell handlers, so one gate covers
        /// every kind of edit.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
           if (this.EnableDirtyFlag == true)
                DirtyCallback();
        }

        private void buttonEditPM_Click(object sender, System.EventArgs e)
        {
            // Hands the request to the callback passed into the constructor.
            PMCallback();
        }

        /// <summary>
        /// Uses the same gate as ControlValueChanged.
        /// </summary>
        private void GridValueChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (this.EnableDirtyFlag == true)
                DirtyCallback();
        }

        private void buttonEditTimeAffection_Click(object sender, System.EventArgs e)
        {
            // The dialog works on the vehicle directly; a change is reported only when it closes
            // with OK and says it is dirty.
            TimeAffectionForm tF = new TimeAffectionForm(this.ThisVehicle);
            if (tF.ShowDialog() == DialogResult.OK)
                if (tF.Dirty == true)
                    DirtyCallback();
        }

        /// <summary>
        /// Converts minutes typed in the grid into seconds on the vehicle, or puts the stored value
        /// back when the entry is rejected.
        /// </summary>
        private void netFlexGridMobilization_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Row 0 and column 0 hold captions, so only value cells are handled.
            if (e.Col > 0 && e.Row > 0 && EnableDirtyFlag == true)
                try
                {
                    // Text that does not convert throws and falls into the catch; an entry of 5 is
                    // stored as 300 seconds.
                    int Value = Convert.ToInt32(this.netFlexGridMobilization[e.Row, e.Col]);
                    if (Value < 0)
                        throw new Exception("Cannot be below 0!");
                    // Row 1 maps to slot 0 and any other value row (row 2) maps to slot 3, the
                    // same slots LoadData reads.
                    if (e.Row == 1)
                        this.ThisVehicle.MobilizationTimes[0] = Value * 60;
                    else
                        this.ThisVehicle.MobilizationTimes[3] = Value * 60;

                    // Reports the edit, since EnableDirtyFlag was already checked to be true.
                    ControlValueChanged(sender, null);
                }
                catch
                {
                    // Dirty reporting is off while the old value is written back, so the restore
                    // does not re-enter this handler as a new edit.
                    this.EnableDirtyFlag = false;
                    // Shows the value still in the vehicle, truncated to whole minutes as on load.
                    if (e.Row == 1)
                        this.netFlexGridMobilization[e.Row, e.Col] = (int)(this.ThisVehicle.MobilizationTimes[0] / 60);
                    else
                        this.netFlexGridMobilization[e.Row, e.Col] = (int)(this.ThisVehicle.MobilizationTimes[3] / 60);
                    this.EnableDirtyFlag = true;
                }
        }

        /// <summary>
        /// Converts a rate typed in metres per minute into the per-second value on the row's
        /// PenetrationRateInfo.
        /// </summary>
        private void netFlexGridPenetrationRate_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (this.EnableDirtyFlag == false)
                return;
            if (e.Row <= 0 || e.Col <= 0)
                return;

            // UserData is the rate object attached by FillPenetrationRates, so the edit changes
            // the vehicle's own entry.
            PenetrationRateInfo pRate = (PenetrationRateInfo)this.netFlexGridPenetrationRate.Rows[e.Row].UserData;
            try
            {
                // For example, 45 entered becomes a DrillRate of 0.75.
                double eVal = Convert.ToDouble(this.netFlexGridPenetrationRate[e.Row, e.Col]);
                if (eVal < 0)
                    throw new Exception("Cannot be below 0!");

                // Entered metres per minute are stored per second.
                pRate.DrillRate = eVal / 60;
                ControlValueChanged(sender, null);
            }
            catch
            {
                // A bad entry restores the stored rate in metres per minute; dirty reporting stays
                // on here, so the restore raises this handler again with a valid value.
                this.netFlexGridPenetrationRate[e.Row, e.Col] = pRate.DrillRate * 60;
                return;
            }
        }
        #endregion
        #region Kod
        /// <summary>
        /// Builds the panel's controls; the column names DrillBit and PenetrationRate set here are
        /// the keys FillPenetrationRates writes to, and the penetration grid starts with only its
        /// header row at 24 pixels high, the size FillPenetrationRates grows it from.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallAdvancedLongHole));
            this.labelMaximumRodLength = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.comboBoxMaximumRodLength = new System.Windows.Forms.ComboBox();
            this.labelPenetrationRate = new System.Windows.Forms.Label();
            this.netFlexGridPenetrationRate = new NETFlexGrid.NETFlexGrid();
            this.netFlexGridMobilization = new NETFlexGrid.NETFlexGrid();
            this.labelMobilization = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMaximumRodLength
            // 
            this.labelMaximumRodLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMaximumRodLength.Location = new System.Drawing.Point(0, 11);
            this.labelMaximumRodLength.Name = "labelMaximumRodLength";
            this.labelMaximumRodLength.Size = new System.Drawing.Size(160, 16);
            this.labelMaximumRodLength.TabIndex = 0;
            this.labelMaximumRodLength.Text = "Max rod length(mm):";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.comboBoxMaximumRodLength);
            this.panelTop.Controls.Add(this.labelPenetrationRate);
            this.panelTop.Controls.Add(this.netFlexGridPenetrationRate);
            this.panelTop.Controls.Add(this.netFlexGridMobilization);
            this.panelTop.Controls.Add(this.labelMobilization);
            this.panelTop.Controls.Add(this.labelMaximumRodLength);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(232, 168);
            this.panelTop.TabIndex = 5;
            // 
            // comboBoxMaximumRodLength
            // 
            this.comboBoxMaximumRodLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaximumRodLength.Items.AddRange(new object[] {
            "1220",
            "1525",
            "1830"});
            this.comboBoxMaximumRodLength.Location = new System.Drawing.Point(152, 8);
            this.comboBoxMaximumRodLength.Name = "comboBoxMaximumRodLength";
            this.comboBoxMaximumRodLength.Size = new System.Drawing.Size(80, 21);
            this.comboBoxMaximumRodLength.TabIndex = 0;
            this.comboBoxMaximumRodLength.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelPenetrationRate
            // 
            this.labelPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPenetrationRate.Location = new System.Drawing.Point(0, 120);
            this.labelPenetrationRate.Name = "labelPenetrationRate";
            this.labelPenetrationRate.Size = new System.Drawing.Size(100, 16);
            this.labelPenetrationRate.TabIndex = 23;
            this.labelPenetrationRate.Text = "Penetration rates";
            // 
            // netFlexGridPenetrationRate
            // 
            this.netFlexGridPenetrationRate.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridPenetrationRate.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridPenetrationRate.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridPenetrationRate.AutoAdjustSize = false;
            this.netFlexGridPenetrationRate.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:98;Name:\"DrillBit\";Caption:\"Drill bit\";}\t1{Width:86;" +
                "Name:\"PenetrationRate\";Caption:\"Rate (m/min)\";Style:\"Format:\"\"F2\"\";DataType:Sys" +
                "tem.Double;\";}\t";
            this.netFlexGridPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridPenetrationRate.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridPenetrationRate.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.netFlexGridPenetrationRate.Location = new System.Drawing.Point(0, 136);
            this.netFlexGridPenetrationRate.Name = "netFlexGridPenetrationRate";
            this.netFlexGridPenetrationRate.Rows.Count = 1;
            this.netFlexGridPenetrationRate.Rows.DefaultSize = 18;
            this.netFlexGridPenetrationRate.Size = new System.Drawing.Size(216, 24);
            this.netFlexGridPenetrationRate.StyleInfo = resources.GetString("netFlexGridPenetrationRate.StyleInfo");
            this.netFlexGridPenetrationRate.TabIndex = 2;
            this.netFlexGridPenetrationRate.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPenetrationRate_CellChanged);
            // 
            // netFlexGridMobilization
            // 
            this.netFlexGridMobilization.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridMobilization.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridMobilization.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMobilization.AutoAdjustSize = false;
            this.netFlexGridMobilization.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:163;Name:\"Type\";Caption:\"Data\";}\t1{Width:65;Name:\"Va" +
                "lue\";Caption:\"Time\";Style:\"DataType:System.Int32;TextAlign:RightCenter;ImageAlign:" +
                "CenterCenter;\";}\t";
            this.netFlexGridMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridMobilization.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridMobilization.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.netFlexGridMobilization.Location = new System.Drawing.Point(0, 56);
            this.netFlexGridMobilization.Name = "netFlexGridMobilization";
            this.netFlexGridMobilization.Rows.Count = 3;
            this.netFlexGridMobilization.Rows.DefaultSize = 18;
            this.netFlexGridMobilization.Size = new System.Drawing.Size(232, 58);
            this.netFlexGridMobilization.StyleInfo = resources.GetString("netFlexGridMobilization.StyleInfo");
            this.netFlexGridMobilization.TabIndex = 1;
            this.netFlexGridMobilization.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMobilization_CellChanged);
            // 
            // labelMobilization
            // 
            this.labelMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMobilization.Location = new System.Drawing.Point(0, 40);
            this.labelMobilization.Name = "labelMobilization";
            this.labelMobilization.Size = new System.Drawing.Size(136, 16);
            this.labelMobilization.TabIndex = 17;
            this.labelMobilization.Text = "Mob / demobilization";
            // 
            // PropertySmallAdvancedLongHole
            // 
            this.Controls.Add(this.panelTop);
            this.Name = "PropertySmallAdvancedLongHole";
            this.Size = new System.Drawing.Size(232, 168);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
