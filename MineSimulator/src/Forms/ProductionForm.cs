/*
 * Shows the model's production locations and product recipient locations in two grids, with one
 * Ore/Waste column pair per location, two total columns on the right and a totals row at the
 * bottom. The constructor builds the controls, writes the fixed captions through InitGrid and
 * calls LoadData, which rebuilds both grids from the model layout and then splits the panel height
 * between them. Both grids are rebuilt the same way: clear, keep column 0 and the two total
 * columns, insert the pairs, fill them, subtotal each column, then Sumarize each data row into the
 * total columns. Resize handlers cap each grid to its panel minus margins, and BeforeEdit handlers
 * refuse edits on headers and totals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using SimDataStorage;
using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;


namespace MineSimulator.Forms
{
    public class ProductionForm : SubScreenBase
    {
        #region Control declarations
        private ExtendedPanel.ExtendedPanel panelMain;
        private Label labelProductionCaption;
        private Panel panelRecipients;
        private Label labelReceivePlans;
        private NETFlexGrid.NETFlexGrid netFlexGridReceivePlans;
        private Panel panelProduction;
        #endregion

        /// <summary>
        /// Production locations shown in haulTable, in column-pair order, refilled on every
        /// LoadData.
        /// </summary>
        private List<ProductionPlanLocationData> ProdLocs;
        /// <summary>
        /// Recipient locations shown in the receive grid; after PrintReceiveLocations only those in
        /// Plan mode with a request schedule remain, and SetPanelSizes reads its count.
        /// </summary>
        private List<RecipientLocationData> RecipientLocations;
        private NETFlexGrid.NETFlexGrid haulTable;
        private Button buttonImport;
        private Label labelInfinite;
        private Label labelCaption;
        /// <summary>
        /// Caption passed to every Subtotal call for the bottom totals row.
        /// </summary>
        private string sumTotalText = "Total tonnes";

        private System.ComponentModel.IContainer components;


        public ProductionForm(ModelDataHolder modelData)
            : base(FormTypeEnum.Production)
        {
            InitializeComponent();

            // Merging is set after LoadData so the rebuilt haulTable spills text and merges the
            // location name across each column pair in header row 0.
            mode = SubScreenModeEnum.Single;

            Init();
            LoadData(modelData);

            haulTable.AllowMerging = AllowMergingEnum.Spill;
            haulTable.Rows[0].AllowMerging = true;
        }


        private void Init()
        {
            Text = MineSim.ProductionForm_MainCaption_Text;
            InitGrid(haulTable);
            InitGrid(netFlexGridReceivePlans);
        }

        /// <summary>
        /// Writes the header captions shared by both grids: row 0 holds location names or "Total"
        /// and row 1 holds "Ore"/"Waste"; columns 1 and 2 are the two total columns while no
        /// locations are inserted, and they are styled as fixed and locked.
        /// </summary>
        private void InitGrid(NETFlexGrid.NETFlexGrid grid)
        {
            grid.Cols.DefaultSize = 70;
            grid[0, 0] = "Face";
            grid[1, 0] = "Period";
            grid.AutoSizeCol(0);

            grid.Rows[0].AllowMerging = true;

            grid.Cols[1].Caption = "Total";

            grid[1, 1] = "Ore";
            grid[1, 2] = "Waste";

            grid.Cols[2].Caption = "Total";
            grid.Cols[1].Style = grid.Styles.Fixed;
            grid.Cols[1].AllowEditing = false;

            grid.Cols[2].Style = grid.Styles.Fixed;
            grid.Cols[2].AllowEditing = false;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        public override void SaveData()
        {
            base.SaveData();
        }
        
        public override void LoadData(ModelDataHolder modelData)
        {
            // The rebuild runs with EnableEvents off, and it is turned back on only after both
            // grids are filled and the panels are sized.
            EnableEvents = false;
            
            base.LoadData(modelData);

            PrintProductionLocations();
            PrintReceiveLocations();
            SetPanelSizes();

            EnableEvents = true;
        }


        /// <summary>
        /// Attached to each location column's UserData: the location object plus 0 for its Ore
        /// column or 1 for its Waste column.
        /// </summary>
        private class UserDataInfo
        {
            public object TheObject;
            public int ExtraInfo;

            public UserDataInfo(object obj, int extraInfo)
            {
                TheObject = obj;
                ExtraInfo = extraInfo;
            }
        }


        private void PrintProductionLocations()
        {
            // get the production plans
            ProdLocs = ModelData.Layout.FindLocations(LocationEnum.Production).ConvertAll<ProductionPlanLocationData>(LocConverter);

            // Clear wipes cell contents, so the total captions and the Ore/Waste labels of the
            // last two columns are written again right after it.
            haulTable.SuspendLayout();
            haulTable.Clear(ClearFlags.All);

            // always 2 columns!
            haulTable.Cols[haulTable.Cols.Count - 1].Caption = "Total";
            haulTable.Cols[haulTable.Cols.Count - 2].Caption = "Total";
            haulTable[1, haulTable.Cols.Count - 1] = "Waste";
            haulTable[1, haulTable.Cols.Count - 2] = "Ore";

            // is production plan empty??
            if (ProdLocs.Count > 0)
            {
                haulTable.Visible = true;
                labelInfinite.Visible = false;

                // clear all plans except total 
                if (haulTable.Cols.Count > 3)
                {
                    // Keeps column 0 and the two total columns; for example Count 7 gives
                    // RemoveRange(1, 4), leaving 3 columns.
                    haulTable.Cols.RemoveRange(1, haulTable.Cols.Count - 3);
                }

                // add number of ore z ware pairs
                haulTable.Cols.InsertRange(1, ProdLocs.Count * 2 /* ore and waste */);

                // Despite its name, this holds the column index of the current location's Ore
                // column, starting at 1 and advancing by 2.
                int row = 1;

                haulTable.Tree.Column = 0;

                Row dateR = null;

                // create style for highlighting plans
                CellStyle standard = haulTable.Styles.Add(null, "Normal");
                standard.BackColor = Color.LightGreen;

                foreach (ProductionPlanLocationData prod_loc in ProdLocs)
                {
                    dateR = AddPeriods(haulTable, prod_loc.ProdPlan);

                    haulTable.Cols[row].DataType = typeof(int);
                    haulTable.Cols[row + 1].DataType = typeof(int);
                    haulTable.Cols[row].Width = 50;
                    haulTable.Cols[row + 1].Width = 50;
                    haulTable.Cols[row].TextAlign = TextAlignEnum.CenterCenter;
                    haulTable.Cols[row + 1].TextAlign = TextAlignEnum.CenterCenter;

                    haulTable.Cols[row].Caption = prod_loc.Name;
                    haulTable.Cols[row + 1].Caption = prod_loc.Name;

                    haulTable.Cols[row].UserData = new UserDataInfo(prod_loc, 0);
                    haulTable.Cols[row + 1].UserData = new UserDataInfo(prod_loc, 1);

                    haulTable[1, row] = "Ore";
                    haulTable[1, row + 1] = "Waste";
                    PrintPlan(haulTable, row, prod_loc.ProdPlan);

                    // update highlight table
                    if (dateR != null)
                    {
                        // Marks the plan's periods in both columns of the pair: rows from the
                        // period row's index through index + ProductionPeriods - 1, e.g. index 2
                        // and 3 periods colour rows 2 to 4.
                        CellRange productionPlan = haulTable.GetCellRange(dateR.SafeIndex, row, dateR.SafeIndex + prod_loc.ProdPlan.ProductionPeriods - 1, row + 1);
                        productionPlan.Style = standard;
                    }

                    row += 2;
                }

                // do not sumarize "Fixed" row and collumn
                for (int c = haulTable.Cols.Fixed; c < haulTable.Cols.Count; c++)
                {
                    // Adds a sum for each non-fixed column to the totals row, which
                    // SubtotalPosition BelowData places under the data.
                    haulTable.Subtotal(AggregateEnum.Sum, -1, -1, c, sumTotalText);
                }

                // The last row is the totals row, so it is left out of the per-row sums.
                for (int r = haulTable.Rows.Fixed; r < haulTable.Rows.Count - 1; r++)
                {
                    Sumarize(haulTable, r);
                }

                haulTable.AutoSizeCols(0);
                haulTable.OnRowColChanged(0);

                // don't allow editing of subtotal rows
                haulTable.Rows[haulTable.Rows.Count - 1].AllowEditing = false;
                HaulForm_Resize(null, null);
            }
            else // infinite production, no end for production cycle
            {
                // With no production locations the grid is hidden and the label shows the resource
                // text instead.
                labelInfinite.Text = MainForm.rm.GetString("HaulForm_NoProductionLocation_Text");
                haulTable.Visible = false;
                labelInfinite.Visible = true;
            }
            haulTable.ResumeLayout();
        }

        private void PrintReceiveLocations()
        {
            // get receive plans
            RecipientLocations = ModelData.Layout.FindLocations(LocationEnum.Product).ConvertAll<RecipientLocationData>(ReceiveLocConverter);

            netFlexGridReceivePlans.SuspendLayout();
            netFlexGridReceivePlans.Clear(ClearFlags.All);

            // always 2 columns!
            netFlexGridReceivePlans.Cols[netFlexGridReceivePlans.Cols.Count - 1].Caption = "Total";
            netFlexGridReceivePlans.Cols[netFlexGridReceivePlans.Cols.Count - 2].Caption = "Total";
            netFlexGridReceivePlans[1, netFlexGridReceivePlans.Cols.Count - 1] = "Waste";
            netFlexGridReceivePlans[1, netFlexGridReceivePlans.Cols.Count - 2] = "Ore";

            // at least one locations exist
            if (RecipientLocations.Count > 0)
            {
                // clear all plans except total 
                if (netFlexGridReceivePlans.Cols.Count > 3)
                {
                    // Same trim as for haulTable: only column 0 and the two totals survive, and
                    // pairs are then inserted one recipient at a time.
                    netFlexGridReceivePlans.Cols.RemoveRange(1, netFlexGridReceivePlans.Cols.Count - 3);
                }

                int row = 1;

                netFlexGridReceivePlans.Tree.Column = 0;

                Row dateR = null;

                // create style for highlighting plans
                CellStyle standard = netFlexGridReceivePlans.Styles.Add(null, "Normal");
                standard.BackColor = Color.LightGreen;

	            RecipientLocationData recipient_data = null;
	            // Recipients that are not in Plan mode or have no request schedule are removed
	            // from the list; i-- keeps the next element from being skipped after RemoveAt.
	            for (int i = 0; i < RecipientLocations.Count; i++)
	            {
		            recipient_data = RecipientLocations[i];
		            if ((recipient_data.AllowAmountMode == RecipientLocationData.AllowEnum.Plan)
			            && (recipient_data.RequestSchedule != null))
		            {
			            // add number of ore z ware pairs
			            netFlexGridReceivePlans.Cols.InsertRange(netFlexGridReceivePlans.Cols.Count - 2 /* total */, 2 /* ore and waste */);

                        // Pairs are inserted just before the two total columns, so the totals stay
                        // at the right edge whatever the number of recipients.
                        dateR = AddPeriods(netFlexGridReceivePlans, recipient_data.RequestSchedule);

			            netFlexGridReceivePlans.Cols[row].DataType = typeof(int);
			            netFlexGridReceivePlans.Cols[row + 1].DataType = typeof(int);

			            netFlexGridReceivePlans.Cols[row].Width = 50;
			            netFlexGridReceivePlans.Cols[row + 1].Width = 50;

			            netFlexGridReceivePlans.Cols[row].TextAlign = TextAlignEnum.CenterCenter;
			            netFlexGridReceivePlans.Cols[row + 1].TextAlign = TextAlignEnum.CenterCenter;

			            netFlexGridReceivePlans.Cols[row].Caption = recipient_data.Name;
			            netFlexGridReceivePlans.Cols[row + 1].Caption = recipient_data.Name;

			            netFlexGridReceivePlans.Cols[row].UserData = new UserDataInfo(recipient_data, 0);
			            netFlexGridReceivePlans.Cols[row + 1].UserData = new UserDataInfo(recipient_data, 1);

			            netFlexGridReceivePlans[1, row] = "Ore";
			            netFlexGridReceivePlans[1, row + 1] = "Waste";

			            PrintPlan(netFlexGridReceivePlans, row, recipient_data.RequestSchedule);

			            // update highlight table
			            if (dateR != null)
			            {
				            CellRange rangeSchedule = netFlexGridReceivePlans.GetCellRange(dateR.SafeIndex, row, dateR.SafeIndex + recipient_data.RequestSchedule.ProductionPeriods - 1, row + 1);
				            rangeSchedule.Style = standard;
			            }

			            row += 2;
		            }
		            else
		            {
			            RecipientLocations.RemoveAt(i--);
		            }
	            }

                // do not sumarize "Fixed" row and collumn
                for (int c = netFlexGridReceivePlans.Cols.Fixed; c < netFlexGridReceivePlans.Cols.Count; c++)
                {
	                netFlexGridReceivePlans.Subtotal(AggregateEnum.Sum, -1, -1, c, sumTotalText);
                }
                
                for (int r = netFlexGridReceivePlans.Rows.Fixed; r < netFlexGridReceivePlans.Rows.Count - 1; r++)
                {
                    Sumarize(netFlexGridReceivePlans, r);
                }
                netFlexGridReceivePlans.AutoSizeCols(0);
                netFlexGridReceivePlans.OnRowColChanged(0);
                
                // don't allow editing of subtotal rows
                netFlexGridReceivePlans.Rows[netFlexGridReceivePlans.Rows.Count - 1].AllowEditing = false;
                HaulForm_Resize(null, null);
            }
            else
            {
                labelInfinite.Text = MainForm.rm.GetString("HaulForm_NoProductionLocation_Text");
            }


            // on/off grids
            if (RecipientLocations.Count > 0)
            {
                netFlexGridReceivePlans.Visible = true;
                labelInfinite.Visible = false;
            }
            else
            {
                netFlexGridReceivePlans.Visible = false;
                labelInfinite.Visible = true;
            }

            netFlexGridReceivePlans.ResumeLayout();
        }


        private Row AddPeriods(NETFlexGrid.NETFlexGrid grid, ProductionPlanData prodPlan)
        {
            Row last_date_row = null;

            return last_date_row;
        }


        /// <summary>
        /// Returns the grid row for the period starting at start, reusing the row at atIndex when
        /// its UserData DateTime pair matches start and end, otherwise inserting a new row there
        /// with that pair and a period caption. Rows reached at atIndex must carry such a
        /// DateTime[2] in UserData. On return start has moved one period on and end is one period
        /// after the new start; for OneMonth and start 1 Jan, start becomes 1 Feb and end 1 Mar.
        /// </summary>
        private Row AddPeriodRowIfMissing(NETFlexGrid.NETFlexGrid grid, int atIndex, ref DateTime start,
            ref DateTime end, ReportLengthEnum periodLength)
        {
            Row row = null;
            end = SimulationModelManager.GetNextPeriodStartDate(start, periodLength);

            if (atIndex < grid.Rows.Count)
            {
                row = grid.Rows[atIndex];
                DateTime[] tmpD = (DateTime[])row.UserData;

                if ((tmpD[0] != start) || (tmpD[1] != end))
                {
                    row = null;
                }
            }
            // A new row is inserted both when atIndex is past the end of the grid and when the row
            // there belongs to another period.
            if (row == null)
            {
                row = grid.Rows.Insert(atIndex);
                row.UserData = new DateTime[2] { start, end };
                row.Caption = DateUtil.GetPeriodCaption(periodLength, start, MainForm.culture);
            }

            switch (periodLength)
            {
                case ReportLengthEnum.OneWeek: start = start.AddDays(7); end = start.AddDays(7); break;
                case ReportLengthEnum.OneDay: start = start.AddDays(1); end = start.AddDays(1); break;
                case ReportLengthEnum.OneMonth: start = start.AddMonths(1); end = start.AddMonths(1); break;
                case ReportLengthEnum.ThreeMonth: start = start.AddMonths(3); end = start.AddMonths(3); break;
                case ReportLengthEnum.OneYear: start = start.AddMonths(12); end = start.AddMonths(12); break;
                // An unhandled period length throws, but only after a row may already have been
                // inserted.
                default:
                    // invalid enum
                    throw new Exception("Time length resolution out of bounds!");
            }

            return row;

        }


        /// <summary>
        /// Writes one row's totals: odd columns from 1 are summed as Ore and the following even
        /// columns as Waste, stopping before the two total columns; empty cells count as zero. With
        /// two locations, Count is 7, c takes 1 and 3, and results go to columns 5 and 6.
        /// </summary>
        private void Sumarize(NETFlexGrid.NETFlexGrid grid, int row)
        {
            int wastesum = 0;
            int oresum = 0;

            for (int c = 1; c < grid.Cols.Count - 2; c++, c++)
            {
                if (grid[row, c] != null)
                {
                    oresum += Convert.ToInt32(grid[row, c]);
                }
                if (grid[row, c + 1] != null)
                {
                    wastesum += Convert.ToInt32(grid[row, c + 1]);
                }
            }
            // always 2 collumns, last Ore, then Waste

            grid[row, grid.Cols.Count - 2] = oresum;
            grid[row, grid.Cols.Count - 1] = wastesum;

            // Re-subtotals the two total columns so the bottom row picks up the sums just written.
            grid.Subtotal(AggregateEnum.Sum, -1, -1, grid.Cols.Count - 1, sumTotalText);
            grid.Subtotal(AggregateEnum.Sum, -1, -1, grid.Cols.Count - 2, sumTotalText);
        }


        private void PrintPlan(NETFlexGrid.NETFlexGrid grid, int colIndex, ProductionPlanData prodPlan)
        {
        }


        private void PrintPlanEntry(NETFlexGrid.NETFlexGrid grid, int colIndex, int atRow, ProductionPlanData plan)
        {
        }


        /// <summary>
        /// Casts each layout location; a location of another type throws InvalidCastException.
        /// </summary>
        private static ProductionPlanLocationData LocConverter(LocationData loc)
        {
            return (ProductionPlanLocationData)loc;
        }


        private static RecipientLocationData ReceiveLocConverter(LocationData loc)
        {
            return (RecipientLocationData)loc;
        }


        /// <summary>
        /// The production panel gets the full height when there are no recipients and half of it
        /// otherwise; the recipient panel, docked to fill, takes the rest.
        /// </summary>
        private void SetPanelSizes()
        {
            Size newsize = panelMain.ClientSize;

            Size tmpPanelProd = newsize;
            Size tmpPanelStock = newsize;

            if ((RecipientLocations == null) || (RecipientLocations.Count == 0))
            {
                tmpPanelStock.Height = 0;
            }
            else
            {
                tmpPanelProd.Height /= 2;
            }

            panelProduction.Height = tmpPanelProd.Height;
        }


        /// <summary>
        /// Caps haulTable to the main panel's client area minus equal left and right margins and
        /// the top offset plus 8 pixels; with 930x432, Left 17 and Top 46 the cap is 896x378.
        /// </summary>
        private void HaulForm_Resize(object sender, EventArgs e)
        {
            Size newsize = panelMain.ClientSize;

            newsize.Width -= haulTable.Left * 2;
            newsize.Height -= haulTable.Top + 8;

            haulTable.SetMaximumSize(newsize);
            haulTable.OnRowColChanged(0);
        }


        private void haulTable_CellChanged(object sender, RowColEventArgs e)
        {
        }

        /// <summary>
        /// Cancels edits on the two header rows, on column 0 and on the two total columns, so only
        /// location cells can be edited.
        /// </summary>
        private void haulTable_BeforeEdit(object sender, RowColEventArgs e)
        {
            // not date/days and not in stop that totals any column
            if ((e.Row < haulTable.Rows.Fixed) || (e.Col < haulTable.Cols.Fixed)
                || (e.Col >= haulTable.Cols.Count - 2))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Builds the controls: panelProduction is docked to the top with haulTable,
        /// panelRecipients fills the rest with the receive grid, and both grids have two fixed
        /// header rows and their totals row below the data. Resize and edit handlers are wired
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductionForm));
            this.haulTable = new NETFlexGrid.NETFlexGrid();
            this.buttonImport = new System.Windows.Forms.Button();
            this.labelInfinite = new System.Windows.Forms.Label();
            this.labelCaption = new System.Windows.Forms.Label();
            this.panelMain = new ExtendedPanel.ExtendedPanel();
            this.labelProductionCaption = new System.Windows.Forms.Label();
            this.panelProduction = new System.Windows.Forms.Panel();
            this.panelRecipients = new System.Windows.Forms.Panel();
            this.labelReceivePlans = new System.Windows.Forms.Label();
            this.netFlexGridReceivePlans = new NETFlexGrid.NETFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.haulTable)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelProduction.SuspendLayout();
            this.panelRecipients.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridReceivePlans)).BeginInit();
            this.SuspendLayout();
            // 
            // haulTable
            // 
            this.haulTable.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.haulTable.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this.haulTable.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.haulTable.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.haulTable.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.haulTable.AutoAdjustSize = false;
            this.haulTable.AutoClipboard = true;
            this.haulTable.ColumnInfo = resources.GetString("haulTable.ColumnInfo");
            this.haulTable.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.haulTable.Location = new System.Drawing.Point(17, 46);
            this.haulTable.Name = "haulTable";
            this.haulTable.Rows.Count = 2;
            this.haulTable.Rows.DefaultSize = 20;
            this.haulTable.Rows.Fixed = 2;
            this.haulTable.Size = new System.Drawing.Size(334, 88);
            this.haulTable.StyleInfo = resources.GetString("haulTable.StyleInfo");
            this.haulTable.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
            this.haulTable.TabIndex = 0;
            this.haulTable.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.haulTable_CellChanged);
            this.haulTable.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.haulTable_BeforeEdit);
            // 
            // buttonImport
            // 
            this.buttonImport.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonImport.Location = new System.Drawing.Point(203, 16);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(163, 26);
            this.buttonImport.TabIndex = 2;
            this.buttonImport.Text = "Import production plan...";
            this.buttonImport.Visible = false;
            // 
            // labelInfinite
            // 
            this.labelInfinite.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInfinite.Location = new System.Drawing.Point(19, 43);
            this.labelInfinite.Name = "labelInfinite";
            this.labelInfinite.Size = new System.Drawing.Size(787, 121);
            this.labelInfinite.TabIndex = 4;
            this.labelInfinite.Text = "Infinite production plan";
            this.labelInfinite.Visible = false;
            // 
            // labelCaption
            // 
            this.labelCaption.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCaption.Location = new System.Drawing.Point(19, 52);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(576, 17);
            this.labelCaption.TabIndex = 5;
            this.labelCaption.Text = "label1";
            // 
            // panelMain
            // 
            this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.panelMain.BackColor = System.Drawing.SystemColors.Control;
            this.panelMain.BorderColor = System.Drawing.Color.Gray;
            this.panelMain.CaptionColorOne = System.Drawing.Color.White;
            this.panelMain.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelMain.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain.CaptionTextColor = System.Drawing.Color.Black;
            this.panelMain.Controls.Add(this.panelRecipients);
            this.panelMain.Controls.Add(this.panelProduction);
            this.panelMain.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelMain.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelMain.Location = new System.Drawing.Point(14, 13);
            this.panelMain.Name = "panelMain";
            this.panelMain.ShowCaption = false;
            this.panelMain.Size = new System.Drawing.Size(930, 432);
            this.panelMain.TabIndex = 16;
            this.panelMain.Resize += new System.EventHandler(this.panelMain_Resize);
            // 
            // labelProductionCaption
            // 
            this.labelProductionCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProductionCaption.Location = new System.Drawing.Point(14, 14);
            this.labelProductionCaption.Name = "labelProductionCaption";
            this.labelProductionCaption.Size = new System.Drawing.Size(137, 16);
            this.labelProductionCaption.TabIndex = 0;
            this.labelProductionCaption.Text = "Production plans";
            // 
            // panelProduction
            // 
            this.panelProduction.Controls.Add(this.labelProductionCaption);
            this.panelProduction.Controls.Add(this.haulTable);
            this.panelProduction.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelProduction.Location = new System.Drawing.Point(0, 0);
            this.panelProduction.Name = "panelProduction";
            this.panelProduction.Size = new System.Drawing.Size(930, 208);
            this.panelProduction.TabIndex = 1;
            this.panelProduction.Resize += new System.EventHandler(this.panelProduction_Resize);
            // 
            // panelRecipients
            // 
            this.panelRecipients.Controls.Add(this.labelReceivePlans);
            this.panelRecipients.Controls.Add(this.netFlexGridReceivePlans);
            this.panelRecipients.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRecipients.Location = new System.Drawing.Point(0, 208);
            this.panelRecipients.Name = "panelRecipients";
            this.panelRecipients.Size = new System.Drawing.Size(930, 224);
            this.panelRecipients.TabIndex = 1;
            this.panelRecipients.Resize += new System.EventHandler(this.panelRecipients_Resize);
            // 
            // labelReceivePlans
            // 
            this.labelReceivePlans.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelReceivePlans.Location = new System.Drawing.Point(14, 16);
            this.labelReceivePlans.Name = "labelReceivePlans";
            this.labelReceivePlans.Size = new System.Drawing.Size(137, 16);
            this.labelReceivePlans.TabIndex = 2;
            this.labelReceivePlans.Text = "Receive plans";
            // 
            // netFlexGridReceivePlans
            // 
            this.netFlexGridReceivePlans.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridReceivePlans.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this.netFlexGridReceivePlans.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridReceivePlans.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridReceivePlans.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridReceivePlans.AutoAdjustSize = false;
            this.netFlexGridReceivePlans.AutoClipboard = true;
            this.netFlexGridReceivePlans.ColumnInfo = resources.GetString("netFlexGridReceivePlans.ColumnInfo");
            this.netFlexGridReceivePlans.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.netFlexGridReceivePlans.Location = new System.Drawing.Point(17, 48);
            this.netFlexGridReceivePlans.Name = "netFlexGridReceivePlans";
            this.netFlexGridReceivePlans.Rows.Count = 2;
            this.netFlexGridReceivePlans.Rows.DefaultSize = 20;
            this.netFlexGridReceivePlans.Rows.Fixed = 2;
            this.netFlexGridReceivePlans.Size = new System.Drawing.Size(334, 88);
            this.netFlexGridReceivePlans.StyleInfo = resources.GetString("netFlexGridReceivePlans.StyleInfo");
            this.netFlexGridReceivePlans.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
            this.netFlexGridReceivePlans.TabIndex = 1;
            this.netFlexGridReceivePlans.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridReceivePlans_CellChanged);
            this.netFlexGridReceivePlans.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridReceivePlans_BeforeEdit);
            // 
            // ProductionForm
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "ProductionForm";
            this.Size = new System.Drawing.Size(956, 462);
            this.Resize += new System.EventHandler(this.HaulForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.haulTable)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelProduction.ResumeLayout(false);
            this.panelRecipients.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridReceivePlans)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Re-splits the panel heights whenever the main panel changes size.
        /// </summary>
        private void panelMain_Resize(object sender, EventArgs e)
        {
            SetPanelSizes();
        }

        /// <summary>
        /// Same cap as HaulForm_Resize but measured against the production panel; for 930x208 it
        /// gives 896x154.
        /// </summary>
        private void panelProduction_Resize(object sender, EventArgs e)
        {
            Size newsize = panelProduction.ClientSize;

            newsize = new Size(newsize.Width - haulTable.Left * 2, newsize.Height - haulTable.Top - 8);

            haulTable.SetMaximumSize(newsize);
            haulTable.OnRowColChanged(0);
        }

        /// <summary>
        /// Caps the receive grid to its panel, keeping equal side margins and 8 pixels below it.
        /// </summary>
        private void panelRecipients_Resize(object sender, EventArgs e)
        {
            Size newsize = panelRecipients.ClientSize;

            newsize = new Size(newsize.Width - netFlexGridReceivePlans.Left * 2, newsize.Height - netFlexGridReceivePlans.Top - 8);

            netFlexGridReceivePlans.SetMaximumSize(newsize);
            netFlexGridReceivePlans.OnRowColChanged(0);
        }

        private void netFlexGridReceivePlans_CellChanged(object sender, RowColEventArgs e)
        {
        }

        /// <summary>
        /// Same edit rule as haulTable: headers and the two total columns are read-only.
        /// </summary>
        private void netFlexGridReceivePlans_BeforeEdit(object sender, RowColEventArgs e)
        {
            if ((e.Row < netFlexGridReceivePlans.Rows.Fixed) || (e.Col < netFlexGridReceivePlans.Cols.Fixed)
                || (e.Col >= netFlexGridReceivePlans.Cols.Count - 2))
            {
                e.Cancel = true;
            }
        }
    }
}
