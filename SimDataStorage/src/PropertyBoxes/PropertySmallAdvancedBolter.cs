/*
 * Shows a bolter vehicle's mobilization and demobilization times and its per-drill-bit penetration
 * rates in two grids, and writes cell edits straight back to the vehicle. The constructor builds
 * the controls, sets row captions, then loads the vehicle. Times are shown as the stored value
 * divided by 60, and rates are shown in m/min while stored in m/s. Each accepted edit calls the
 * dirty callback, and a rejected edit restores the cell from the vehicle. EnableDirtyFlag is
 * cleared whenever code writes cells itself, so the change handlers ignore those writes.
 */
#region Using Directives

using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using C1.Win.C1Input;
using SyvoLia.Baseclasses;
using log4net;
using C1.Win.C1FlexGrid;

#endregion Using Directives

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Advanced bolter property UI
    /// </summary>
    public class PropertySmallAdvancedBolter : PropertyBox
    {
        #region Fields
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
        /// <summary>
        /// Called whenever an edit changes the vehicle, including after the time affection dialog
        /// reports a change.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        private NETFlexGrid.NETFlexGrid netFlexGridMobilization;
        private System.Windows.Forms.Label labelMobilization;
        private System.Windows.Forms.Label labelPenetrationRate;
        private NETFlexGrid.NETFlexGrid netFlexGridPenetrationRate;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Edited in place by the cell handlers, so SaveData has nothing left to copy.
        /// </summary>
        private AdvancedGraphicBoltVehicle ThisVehicle;
        private System.Windows.Forms.Panel panelTop;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// While false, cell-change handlers neither validate nor report dirty, which keeps
        /// programmatic cell writes from looping or marking the vehicle changed.
        /// </summary>
        private bool EnableDirtyFlag = true;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// The order is required: InitializeComponent creates the grids that Init captions, and
        /// ThisVehicle must be assigned before LoadData because FillPenetrationRates reads the
        /// field, not the parameter.
        /// </summary>
        public PropertySmallAdvancedBolter(AdvancedGraphicBoltVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
            : base()
        {
            InitializeComponent();

            DirtyCallback = dirtyCallback;
            PMCallback    = pmCallback;

            Init();

            ThisVehicle = veh;
            LoadData(veh);
                 
            // Tooltips are registered only when the given ToolTip has no text yet for this
            // control.
            if (toolTip != null)
            {
                // Only set the tool tips once
                if (toolTip.GetToolTip((Control)this) == "")
                    SetToolTips(toolTip);
            }
        }
        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Static multi-language text 
        /// </summary>
        private void Init()
        {
            // Row 0 is the header, which the cell handlers skip, so rows 1 and 2 hold mobilization
            // and demobilization.
            netFlexGridMobilization.Rows[1].Caption     = DataStorageResource.Label_Prepare_Text;
            netFlexGridMobilization.Rows[2].Caption     = DataStorageResource.Label_Demobilize_Text;
        }
       
        /// <summary>
        /// Save GUI entries to vehicle.
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public override bool SaveData(out string error)
        {
            // Edits were already applied by the cell handlers, so saving only clears the unsaved
            // marker, and it always succeeds with an empty error.
            error = "";
            if (DataLoaded) ThisVehicle.ModifiedNotSaved = false;
            return true;
        }
        #endregion Overrides

        #region Methods

        /// <summary>
        /// Load data from veh to UI
        /// </summary>
        /// <param name="veh"></param>
        private void LoadData(AdvancedGraphicBoltVehicle veh)
        {
            DataLoaded = true;
            // Suppresses dirty reporting while the grids are filled, so loading does not look like
            // a user edit.
            this.EnableDirtyFlag = false;

            // Example: a stored value of 1800 is shown as 30.
            netFlexGridMobilization[1, 1]   = veh.MobilizationTimes[0] / 60; //Mobilization is item 0
            netFlexGridMobilization[2, 1]   = veh.MobilizationTimes[3] / 60; //Demobilization is item 3
            
            //Reload all bits
            FillPenetrationRates();

            this.EnableDirtyFlag = true;
        }

        /// <summary>
        /// Fill penetration bit rate table with data.
        /// </summary>
        private void FillPenetrationRates()
        {
            Row theRow = null;
            PenetrationRateInfo pri = null;
            GraphicMaterialInfo gmi = null;

            // A row is added only for bits found in GraphicLayout.UniqueConsumablesUsed; when that
            // set is null, no rows are added and only the header remains.
            if (ThisVehicle.PenetrationRates.Count > 0)
            {
                for (int i = 0; i < ThisVehicle.PenetrationRates.Count; i++)
                {
                    pri = ThisVehicle.PenetrationRates[i];
                    if ((GraphicLayout.UniqueConsumablesUsed != null) && (GraphicLayout.UniqueConsumablesUsed.Contains(pri.DrillBitID)))
                    {
                        theRow = netFlexGridPenetrationRate.Rows.Add();
                        gmi = DataStorage.Instance.DefinedMaterials.FindMaterial(pri.DrillBitID);                        
                        // The row keeps its PenetrationRateInfo so the cell handler can write
                        // edits back to the same object.
                        theRow.UserData = pri;
                        theRow["DrillBit"]          = gmi.Name;
                        // Example: a stored rate of 0.05 m/s is shown as 3.00 m/min.
                        theRow["PenetrationRate"]   = pri.DrillRate * 60; //Convert to m/min
                    }
                }
            }

            // resize, due to add more row
            int offset = netFlexGridPenetrationRate.Height;
            // Caps the grid height at the bottom of the last row plus 6 pixels, then lets the grid
            // resize. With no bit rows, the last row is the header.
            netFlexGridPenetrationRate.SetMaximumSize(new System.Drawing.Size(netFlexGridPenetrationRate.Width, netFlexGridPenetrationRate.Rows[netFlexGridPenetrationRate.Rows.Count - 1].Bottom + 6));
            netFlexGridPenetrationRate.OnRowColChanged();
            // The grid's change in height is added to both the panel and the control. Example: if
            // the grid grows from 24 to 60, both get 36 pixels taller.
            offset = netFlexGridPenetrationRate.Height - offset;            
            panelTop.Height += offset;
            this.Height += offset;
        }
  
        /// <summary>
        /// Refesh tooltip of the entire UI
        /// </summary>
        /// <param name="toolTip"></param>
        protected void SetToolTips(ToolTip toolTip)
        {
            toolTip.SetToolTip((Control)this, "Bolter properties");
            toolTip.SetToolTip(netFlexGridMobilization, DataStorageResource.netFlexGridMobilization_Tooltip_Text);
            toolTip.SetToolTip(netFlexGridPenetrationRate, DataStorageResource.netFlexGridPenetrationRate_Tooltip_Text);
        }
        #endregion Methods

        #region Event Handlers

        /// <summary>
        /// If cotrol is check, dirty flag is 'true'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Shared by both cell handlers, which pass null event args once a value is accepted.
            if (this.EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        /// <summary>
        /// Open property maintenance dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEditPM_Click(object sender, EventArgs e)
        {
            PMCallback();
        }
        
        /// <summary>
        /// When value in cell of bit table, is check to dirty flag.
        /// This will be applied to all cell in the table
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridValueChanged(object sender, RowColEventArgs e)
        {
            // Uses the same guard as ControlValueChanged, so cell writes made during loading or
            // reverting are not reported.
            if (this.EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        /// <summary>
        /// Open time affection window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEditTimeAffection_Click(object sender, EventArgs e)
        {
            // The dialog works on the vehicle directly. The change is reported only when the user
            // confirms with OK and the dialog marks itself dirty.
            TimeAffectionForm taf = new TimeAffectionForm(ThisVehicle);
            if (taf.ShowDialog() == DialogResult.OK && taf.Dirty)
            {
                DirtyCallback();
            }
        }

        /// <summary>
        /// Check bolter specific values, inclduing:
        /// Mobilization
        /// Demobilization
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void netFlexGridMobilization_CellChanged(object sender, RowColEventArgs e)
        {
            // Row 0 and column 0 are the header and captions, so edits there are ignored.
            if (e.Col > 0 && e.Row > 0)
            {
                if (this.EnableDirtyFlag)
                {
                    try
                    {
                        // A value that cannot be converted throws here, and a negative value is
                        // thrown below, so both reach the revert path. Example: entering 45 stores
                        // 2700.
                        int val = Convert.ToInt32(netFlexGridMobilization[e.Row, e.Col]);
                        if (val < 0)
                        {
                            throw new Exception("Cannot be below 0!");
                        }

                        // Only rows 1 and 2 pass the check above, so the else branch is
                        // demobilization.
                        if (e.Row == 1)
                        {
                            ThisVehicle.MobilizationTimes[0] = val * 60; //Mobilization is item 0
                        }
                        else
                        {
                            ThisVehicle.MobilizationTimes[3] = val * 60; //Demobilization is item 3
                        }
                        ControlValueChanged(sender, null);
                    }
                    catch
                    {
                        // Writing the cell raises CellChanged again. Clearing the flag first makes
                        // that nested call return immediately.
                        this.EnableDirtyFlag = false;

                        if (e.Row == 1)
                        {
                            netFlexGridMobilization[e.Row, e.Col] = ThisVehicle.MobilizationTimes[0] / 60; //Mobilization is item 0
                        }
                        else
                        {
                            netFlexGridMobilization[e.Row, e.Col] = ThisVehicle.MobilizationTimes[3] / 60; //Demobilization is item 3
                        }

                        this.EnableDirtyFlag = true;
                    }
                }
            }
        }

        /// <summary>
        /// Check bit table, for when they are changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void netFlexGridPenetrationRate_CellChanged(object sender, RowColEventArgs e)
        {
            if (this.EnableDirtyFlag)
            {
                if (e.Row > 0 && e.Col > 0) //First Row and Coumn are header
                {
                    // Set from the row's UserData in FillPenetrationRates, so the catch block can
                    // restore the last accepted rate.
                    PenetrationRateInfo pri = (PenetrationRateInfo)netFlexGridPenetrationRate.Rows[e.Row].UserData;                    
                    try
                    {
                        double val = Convert.ToDouble(netFlexGridPenetrationRate[e.Row, e.Col]);
                        if (val < 0)
                        {
                            throw new Exception("Cannot be below 0!");
                        }

                        // Example: entering 3 m/min stores 0.05 m/s.
                        pri.DrillRate = val / 60.0; //Convert m/min to m/s
                        ControlValueChanged(sender, null);
                    }
                    catch
                    {
                        // Restoring the cell re-enters this handler, which the cleared flag turns
                        // into a no-op.
                        this.EnableDirtyFlag = false;
                        netFlexGridPenetrationRate[e.Row, e.Col] = pri.DrillRate * 60; //Convert to m/min
                        this.EnableDirtyFlag = true;
                    }
                }
            }
        }
       
        #endregion Event Handlers

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallAdvancedBolter));
            this.panelTop = new System.Windows.Forms.Panel();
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
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelPenetrationRate);
            this.panelTop.Controls.Add(this.netFlexGridPenetrationRate);
            this.panelTop.Controls.Add(this.netFlexGridMobilization);
            this.panelTop.Controls.Add(this.labelMobilization);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(232, 136);
            this.panelTop.TabIndex = 5;
            // 
            // labelPenetrationRate
            // 
            this.labelPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPenetrationRate.Location = new System.Drawing.Point(0, 88);
            this.labelPenetrationRate.Name = "labelPenetrationRate";
            this.labelPenetrationRate.Size = new System.Drawing.Size(100, 16);
            this.labelPenetrationRate.TabIndex = 21;
            this.labelPenetrationRate.Text = "Penetration rates";
            // 
            // netFlexGridPenetrationRate
            // 
            this.netFlexGridPenetrationRate.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridPenetrationRate.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridPenetrationRate.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridPenetrationRate.AutoAdjustSize = false;
            this.netFlexGridPenetrationRate.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:98;Name:\"DrillBit\";Caption:\"Drill bit\";}\t1{Width:83;Name:\"PenetrationRate\";Caption:\"Rate (m/min)\";Style:\"Format:\"\"F2\"\";DataType:System.Double;\";}\t";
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
            // 
            // netFlexGridMobilization
            // 
            this.netFlexGridMobilization.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridMobilization.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridMobilization.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMobilization.AutoAdjustSize = false;
            this.netFlexGridMobilization.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:163;Name:\"Type\";Caption:\"Data\";}\t1{Width:65;Name:\"Value\";Caption:\"Time\";Style:\"DataType:System.Int32;TextAlign:RightCenter;ImageAlign:CenterCenter;\";}\t";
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
            // 
            // labelMobilization
            // 
            this.labelMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMobilization.Location = new System.Drawing.Point(0, 8);
            this.labelMobilization.Name = "labelMobilization";
            this.labelMobilization.Size = new System.Drawing.Size(136, 16);
            this.labelMobilization.TabIndex = 13;
            this.labelMobilization.Text = "Mob / demobilization";
            // 
            // PropertySmallAdvancedBolter
            // 
            this.Controls.Add(this.panelTop);
            this.Name = "PropertySmallAdvancedBolter";
            this.Size = new System.Drawing.Size(232, 136);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion Component Designer generated code
    }
}
