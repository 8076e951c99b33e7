/*
 * A WinForms property panel shows a cable-bolting vehicle's set-up and tear-down times and its
 * penetration rate for each drill bit, in two flex grids. The constructor builds the controls and
 * sets the row captions. It then loads the vehicle's values with EnableDirtyFlag off, so filling
 * the grids does not count as an edit. After that, each CellChanged handler checks the typed value
 * and converts it from the grid's per-minute units to the vehicle's per-second units. It writes
 * the result straight into the vehicle and reports the change through the dirty callback, and a
 * rejected entry is replaced by the stored value.
 */
using C1.Win.C1FlexGrid;
using NETFlexGrid;
using SimBasics;
using SyvoLia.Baseclasses;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes
{
    public class PropertySmallAdvancedCableBolter : PropertyBox
    {
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
        /// <summary>
        /// Called by ControlValueChanged, GridValueChanged and the time-affection dialog handler to
        /// report that an edit changed the vehicle.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        private NETFlexGrid.NETFlexGrid netFlexGridMobilization;
        private Label labelMobilization;
        private Label labelPenetrationRate;
        private NETFlexGrid.NETFlexGrid netFlexGridPenetrationRate;
        private ToolTip toolTip;
        /// <summary>
        /// The vehicle whose MobilizationTimes and PenetrationRates entries the cell handlers
        /// change in place.
        /// </summary>
        private AdvancedGraphicCableBoltVehicle ThisVehicle;
        /// <summary>
        /// Kept false only while this class writes cells itself, during loading or when restoring a
        /// rejected mobilization value, so those writes are not taken as user edits.
        /// </summary>
        private bool EnableDirtyFlag = true;
        private Panel panelTop;
        private IContainer components;

        public PropertySmallAdvancedCableBolter(AdvancedGraphicCableBoltVehicle veh,
            DirtyDelegate dirtyCallback, ToolTip toolTip,
            GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
        {
            InitializeComponent();
            DirtyCallback = dirtyCallback;
            PMCallback = pmCallback;
            // Init runs before LoadData so row captions exist before the values are filled in.
            Init();
            // This must be assigned before LoadData, because FillPenetrationRates reads the rates
            // through this field rather than through the parameter.
            ThisVehicle = veh;
            LoadData(veh);
        }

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
            // Row 0 is the header, and the grid is built with three rows, so only rows 1 and 2
            // carry values.
            netFlexGridMobilization.Rows[1].Caption = DataStorageResource.Label_Prepare_Text;
            netFlexGridMobilization.Rows[2].Caption = DataStorageResource.Label_Demobilize_Text;
        }

        /// <summary>
        /// Always returns true with an empty error, and nothing here can fail.
        /// </summary>
        public override bool SaveData(out string error)
        {
            error = "";
            // Saving only clears the unsaved mark; edits were already written into the vehicle as
            // each cell changed.
            if (DataLoaded)
            {
                ThisVehicle.ModifiedNotSaved = false;
            }
            return true;
        }

        private void LoadData(AdvancedGraphicCableBoltVehicle veh)
        {
            DataLoaded = true;
            // Writing cells below raises CellChanged; with the flag off those handlers neither
            // mark the scenario dirty nor write back into the vehicle.
            EnableDirtyFlag = false;

            // MobilizationTimes holds seconds, so integer division truncates, for example 150
            // seconds shows as 2 minutes.
            netFlexGridMobilization[1, 1] = veh.MobilizationTimes[0] / 60;
            // Tear-down is read from slot 3, and the other slots are neither shown nor edited by
            // this panel.
            netFlexGridMobilization[2, 1] = veh.MobilizationTimes[3] / 60;

            FillPenetrationRates();
            EnableDirtyFlag = true;
        }

        private void FillPenetrationRates()
        {
            Row row = null;
            PenetrationRateInfo info = null;
            GraphicMaterialInfo mat = null;
            for (int i = 0; i < ThisVehicle.PenetrationRates.Count; i++)
            {
                info = (PenetrationRateInfo)ThisVehicle.PenetrationRates[i];
                // Only drill bits used in the current layout get a row; with no consumables list,
                // the grid keeps only its header row.
                if (GraphicLayout.UniqueConsumablesUsed != null &&
                    GraphicLayout.UniqueConsumablesUsed.Contains(info.DrillBitID))
                {
                    row = netFlexGridPenetrationRate.Rows.Add();
                    mat = DataStorage.Instance.DefinedMaterials.FindMaterial(info.DrillBitID);
                    // UserData ties each row to its rate object so edits write straight into that
                    // entry regardless of row order.
                    row.UserData = info;
                    row["DrillBit"] = mat.Name;
                    // The rate is shown per minute under the grid's two-decimal format; for
                    // example, a stored 0.02 shows as 1.20.
                    row["PenetrationRate"] = info.DrillRate * 60;
                }
            }
            // The grid is sized to end just below its last row, and the same height difference is
            // added to the panel and the control so nothing is clipped.
            int originalGridHeight = netFlexGridPenetrationRate.Height;
            netFlexGridPenetrationRate.SetMaximumSize(new Size(netFlexGridPenetrationRate.Width,
                netFlexGridPenetrationRate.Rows[netFlexGridPenetrationRate.Rows.Count - 1].Bottom + 6));
            netFlexGridPenetrationRate.OnRowColChanged();
            // The variable is reused to hold the growth, so a grid going from 24 to 60 pixels adds
            // 36 to both the panel and the control.
            originalGridHeight = netFlexGridPenetrationRate.Height - originalGridHeight;
            panelTop.Height += originalGridHeight;
            Height += originalGridHeight;
        }

        protected void SetToolTips(ToolTip toolTip)
        {
            toolTip.SetToolTip(this, "Cable bolter properties");
            toolTip.SetToolTip(netFlexGridMobilization, DataStorageResource.netFlexGridMobilization_Tooltip_Text);
            toolTip.SetToolTip(netFlexGridPenetrationRate, DataStorageResource.netFlexGridPenetrationRate_Tooltip_Text);
        }

        /// <summary>
        /// Shared by both CellChanged handlers after a successful write.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (EnableDirtyFlag)
            {
                DirtyCallback.Invoke();
            }
        }

        private void buttonEditPM_Click(object sender, EventArgs e)
        {
            PMCallback.Invoke();
        }

        private void GridValueChanged(object sender, RowColEventArgs e)
        {
            if (EnableDirtyFlag)
            {
                DirtyCallback.Invoke();
            }
        }

        /// <summary>
        /// The dialog edits the vehicle itself, and the panel reports a change only when the user
        /// confirms with OK and the dialog says something changed; EnableDirtyFlag is not checked
        /// on this path.
        /// </summary>
        private void buttonEditTimeAffection_Click(object sender, EventArgs e)
        {
            TimeAffectionForm dlg = new TimeAffectionForm(ThisVehicle);
            if (dlg.ShowDialog() == DialogResult.OK && dlg.Dirty)
            {
                DirtyCallback.Invoke();
            }
        }

        private void netFlexGridMobilization_CellChanged(object sender, RowColEventArgs e)
        {
            // Row 0 and column 0 are the header and caption cells and are never edited as values.
            if (e.Col > 0 && e.Row > 0 && EnableDirtyFlag)
            {
                try
                {
                    // A null cell value converts to 0 and is accepted as zero minutes.
                    int value = Convert.ToInt32(netFlexGridMobilization[e.Row, e.Col]);
                    if (value < 0) { throw new Exception("Cannot be below 0!"); }
                    // Row 1 is set-up, stored in slot 0; any other data row is tear-down, stored
                    // in slot 3.
                    if (e.Row == 1)
                    {
                        // The grid shows minutes but MobilizationTimes stores seconds, so 5
                        // entered becomes 300; the load path divides by 60 to round-trip.
                        ThisVehicle.MobilizationTimes[0] = value * 60;
                    }
                    else
                    {
                        ThisVehicle.MobilizationTimes[3] = value * 60;
                    }
                    ControlValueChanged(sender, null);
                }
                catch
                {
                    // Any conversion failure or negative value lands here and restores the stored
                    // value, so the vehicle keeps its last valid time.
                    EnableDirtyFlag = false;
                    // The restore uses the same row-to-slot mapping as the write above.
                    if (e.Row == 1)
                    {
                        netFlexGridMobilization[e.Row, e.Col] = ThisVehicle.MobilizationTimes[0] / 60;
                    }
                    else
                    {
                        netFlexGridMobilization[e.Row, e.Col] = ThisVehicle.MobilizationTimes[3] / 60;
                    }

                    EnableDirtyFlag = true;
                }
            }
        }

        private void netFlexGridPenetrationRate_CellChanged(object sender, RowColEventArgs e)
        {
            if (EnableDirtyFlag && e.Row > 0 && e.Col > 0)
            {
                // The rate entry is fetched before the try block so that the catch can restore the
                // cell from the same entry.
                PenetrationRateInfo info = (PenetrationRateInfo)netFlexGridPenetrationRate.Rows[e.Row].UserData;
                try
                {
                    double value = Convert.ToDouble(netFlexGridPenetrationRate[e.Row, e.Col]);
                    if (value < 0) { throw new Exception("Cannot be below 0!"); }

                    // DrillRate is stored per second while the grid shows metres per minute, so
                    // 1.2 entered becomes 0.02.
                    info.DrillRate = value / 60d;
                    ControlValueChanged(sender, null);
                }
                catch
                {
                    // The flag stays on here, so this write raises CellChanged again and runs the
                    // normal path with the restored value.
                    netFlexGridPenetrationRate[e.Row, e.Col] = info.DrillRate * 60;
                }
            }
        }

        /// <summary>
        /// In the designer layout, the penetration grid starts with only its header row and a
        /// height of 24, and FillPenetrationRates later enlarges it. The column names DrillBit and
        /// PenetrationRate set here are the keys FillPenetrationRates uses when filling each row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallAdvancedCableBolter));
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelMobilization = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelPenetrationRate = new System.Windows.Forms.Label();
            this.netFlexGridPenetrationRate = new NETFlexGrid.NETFlexGrid();
            this.netFlexGridMobilization = new NETFlexGrid.NETFlexGrid();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).BeginInit();
            this.SuspendLayout();

            this.panelTop.Controls.Add(this.labelPenetrationRate);
            this.panelTop.Controls.Add(this.netFlexGridPenetrationRate);
            this.panelTop.Controls.Add(this.netFlexGridMobilization);
            this.panelTop.Controls.Add(this.labelMobilization);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(232, 136);
            this.panelTop.TabIndex = 5;

            this.labelPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPenetrationRate.Location = new System.Drawing.Point(0, 88);
            this.labelPenetrationRate.Name = "labelPenetrationRate";
            this.labelPenetrationRate.Size = new System.Drawing.Size(100, 16);
            this.labelPenetrationRate.TabIndex = 23;
            this.labelPenetrationRate.Text = "Penetration rates";
            
            this.netFlexGridPenetrationRate.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridPenetrationRate.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridPenetrationRate.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridPenetrationRate.AutoAdjustSize = false;
            this.netFlexGridPenetrationRate.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:98;Name:\"DrillBit\";Caption:\"Drill bit\";}\t1{Width:82" +
    ";Name:\"PenetrationRate\";Caption:\"Rate (m/min)\";Style:\"Format:\"\"F2\"\";DataType:" +
    "System.Double;\";}\t";
            this.netFlexGridPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridPenetrationRate.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridPenetrationRate.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridPenetrationRate.Location = new System.Drawing.Point(0, 104);
            this.netFlexGridPenetrationRate.Name = "netFlexGridPenetrationRate";
            this.netFlexGridPenetrationRate.Rows.Count = 1;
            this.netFlexGridPenetrationRate.Rows.DefaultSize = 18;
            this.netFlexGridPenetrationRate.Size = new System.Drawing.Size(216, 24);
            this.netFlexGridPenetrationRate.StyleInfo = resources.GetString("netFlexGridPenetrationRate.StyleInfo");
            this.netFlexGridPenetrationRate.TabIndex = 1;
            this.netFlexGridPenetrationRate.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPenetrationRate_CellChanged);

            this.netFlexGridMobilization.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridMobilization.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridMobilization.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMobilization.AutoAdjustSize = false;
            this.netFlexGridMobilization.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:163;Name:\"Type\";Caption:\"Data\";}\t1{Width:65;Name:\"V" +
    "alue\";Caption:\"Time\";Style:\"DataType:System.Int32;TextAlign:RightCenter;ImageAlign:C" +
    "enterCenter;\";}\t";
            this.netFlexGridMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridMobilization.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridMobilization.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridMobilization.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridMobilization.Name = "netFlexGridMobilization";
            this.netFlexGridMobilization.Rows.Count = 3;
            this.netFlexGridMobilization.Rows.DefaultSize = 18;
            this.netFlexGridMobilization.Size = new System.Drawing.Size(232, 58);
            this.netFlexGridMobilization.StyleInfo = resources.GetString("netFlexGridMobilization.StyleInfo");
            this.netFlexGridMobilization.TabIndex = 0;
            this.netFlexGridMobilization.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMobilization_CellChanged);

            this.labelMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMobilization.Location = new System.Drawing.Point(0, 8);
            this.labelMobilization.Name = "labelMobilization";
            this.labelMobilization.Size = new System.Drawing.Size(136, 16);
            this.labelMobilization.TabIndex = 15;
            this.labelMobilization.Text = "Mob / demobilization";
            this.Controls.Add(this.panelTop);
            this.Name = "PropertySmallAdvancedCableBolter";
            this.Size = new System.Drawing.Size(232, 136);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
