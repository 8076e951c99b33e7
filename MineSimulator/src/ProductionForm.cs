/*
 * Shows and edits two period-by-location tonnage grids: the production plans of mine locations and
 * the request schedules of limited recipient locations. LoadData rebuilds both grids with events
 * turned off. Each location gets an ore/waste column pair tagged with a UserDataInfo, and
 * AddPeriods merges its periods into shared date-tagged rows. PrintPlan then fills the amounts,
 * Sumarize writes row totals into the last two columns, and Subtotal adds column totals below the
 * data. User edits pass through the CellChanged handlers, which store the value in kilos in the
 * plan for that row's period and refresh the totals. EnableEvents must stay off while code writes
 * cells, or those writes would be handled as edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SimDataStorage;
using SyvoLia.Base;
using SyvoLia.Baseclasses;
using SyvoLia.CoreClasses;
using SyvoLia.Graphics.Base;
using SyvoLia.MessageClasses;
using Control = System.Windows.Forms.Control;
using log4net;

namespace MineSimulator
{
    /// <summary>
    /// Column layout shared by both grids: column 0 holds the period captions, then one ore/waste
    /// pair per location, then two total columns at the end.
    /// </summary>
    public class ProductionForm : SubScreenBase
    {
        private ExtendedPanel.ExtendedPanel panelMain;
        private Label labelProductionCaption;
        private Panel panelRecipients;
        private Label labelReceivePlans;
        private NETFlexGrid.NETFlexGrid netFlexGridReceivePlans;
        private Panel panelProduction;
        /// <summary>
        /// Mine locations in the same order as their column pairs in haulTable; rebuilt on every
        /// load.
        /// </summary>
        private List<ProductionPlanLocationData> ProdLocs;
        /// <summary>
        /// Recipients that got a column pair; those without a limited request schedule are removed
        /// while the grid is built, so visibility and SetPanelSizes use the filtered count.
        /// </summary>
        private List<RecipientLocationData> RecipientLocations;
        private NETFlexGrid.NETFlexGrid haulTable;
        private Button buttonImport;
        /// <summary>
        /// Message shown in place of a grid; both Print methods set its visibility, and
        /// PrintReceiveLocations runs last in LoadData, so its setting wins.
        /// </summary>
        private Label labelInfinite;
        private Label labelCaption;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Caption given to every subtotal row created by Subtotal.
        /// </summary>
        private String sumTotalText = "Total tonnes";

        /// <summary>
        /// InitializeComponent must run first because Init and LoadData write into the grids it
        /// creates.
        /// </summary>
        public ProductionForm(ModelDataHolder modelData)
            : base(FormTypeEnum.Production)
        {
            // One off controls initialization

            InitializeComponent();

            mode = SubScreenModeEnum.Single;

            Init();

            LoadData(modelData);
            // The spill merging from the designer is applied again after LoadData has rebuilt the
            // columns, together with merging on header row 0.
            haulTable.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this.haulTable.Rows[0].AllowMerging = true;
        }

        private void Init()
        {
            Text = MineSim.ProductionForm_MainCaption_Text;

            InitGrid(haulTable);
            InitGrid(netFlexGridReceivePlans);
        }

        /// <summary>
        /// The indexer is [row, col], so column 0 reads Face over Period. Columns 1 and 2 become
        /// the read-only Total Ore and Total Waste pair; default width 70 applies until location
        /// columns are set to 50.
        /// </summary>
        private void InitGrid(NETFlexGrid.NETFlexGrid grid)
        {
            grid.Cols.DefaultSize = 70;

            grid[0, 0] = "Face";
            grid[1, 0] = "Period";

            grid.AutoSizeCol(0);

            grid.Rows[0].AllowMerging = true;

            // Caption writes the column's text into header row 0, above the Ore/Waste text in row
            // 1.
            grid.Cols[1].Caption = "Total";
            grid[1, 1] = "Ore";
            grid[1, 2] = "Waste";
            grid.Cols[2].Caption = "Total";
            grid.Cols[1].Style = grid.Styles.Fixed;
            grid.Cols[1].AllowEditing = false;

            grid.Cols[2].Style = grid.Styles.Fixed;
            grid.Cols[2].AllowEditing = false;
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        /// Cell edits are pushed into the plan objects inside the CellChanged handlers; this
        /// override adds nothing to the base save.
        /// </summary>
        public override void SaveData()
        {
            base.SaveData();
        }

        /// <summary>
        /// Keeps EnableEvents off while both grids are rebuilt so the CellChanged handlers ignore
        /// every programmatic write; if it is not restored at the end, user edits no longer reach
        /// the plans.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            EnableEvents = false;

            base.LoadData(modelData);

            PrintProductionLocations();
            
            PrintReceiveLocations();

            // Runs after both grids are filled because the split depends on how many recipients
            // survived filtering.
            SetPanelSizes();

            EnableEvents = true;
        }

        private void PrintProductionLocations()
        {
            // ConvertAll casts every mine location through LocConverter; a location of another
            // type throws InvalidCastException.
            ProdLocs = ModelData.Layout.FindLocations(LocationEnum.LOC_TYPE_MINE).ConvertAll<ProductionPlanLocationData>(LocConverter);

            haulTable.SuspendLayout();

            // Clear wipes contents and styles but keeps the column count, so the header text of
            // the two trailing total columns is written again below.
            haulTable.Clear(C1.Win.C1FlexGrid.ClearFlags.All);

            haulTable.Cols[haulTable.Cols.Count - 1].Caption = "Total";
            haulTable.Cols[haulTable.Cols.Count - 2].Caption = "Total";
            haulTable[1, haulTable.Cols.Count - 1] = "Waste";
            haulTable[1, haulTable.Cols.Count - 2] = "Ore";

            if ((ProdLocs.Count > 0))
            {
                haulTable.Visible = true;
                labelInfinite.Visible = false;

                if (haulTable.Cols.Count > 3)
                {
                    // Columns from an earlier load are removed, leaving column 0 and the two total
                    // columns, so new pairs always start at column 1.
                    haulTable.Cols.RemoveRange(1, haulTable.Cols.Count - 3);
                }

                // Two columns per location go in at index 1, ahead of the totals; with 2 locations
                // the 3-column grid becomes 7 columns: 1-2 and 3-4 for the locations, 5-6 for the
                // totals.
                haulTable.Cols.InsertRange(1, ProdLocs.Count*2);

                // column to put data into
                int ii = 1;

                // The subtotal tree is drawn in column 0, the period caption column.
                haulTable.Tree.Column = 0;

                C1.Win.C1FlexGrid.Row LastRow = null;

                C1.Win.C1FlexGrid.CellRange range;
                // One highlight style is created per call and shared by every location's in-plan
                // range.
                C1.Win.C1FlexGrid.CellStyle greenStyle = haulTable.Styles.Add(null, "Normal");
                greenStyle.BackColor = Color.LightGreen;

                // fill new columns
                foreach (ProductionPlanLocationData _loc in ProdLocs)
                {
                    // Add the plan periods
                    LastRow = AddPeriods(haulTable, _loc.ProdPlan);

                    // Set data type to numbers
                    haulTable.Cols[ii].DataType = typeof (Int32);
                    haulTable.Cols[ii + 1].DataType = typeof (Int32);

                    haulTable.Cols[ii].Width = 50;
                    haulTable.Cols[ii + 1].Width = 50;

                    haulTable.Cols[ii].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
                    haulTable.Cols[ii + 1].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;

                    // Column names
                    haulTable.Cols[ii].Caption = _loc.Name;
                    haulTable.Cols[ii + 1].Caption = _loc.Name;
                    // UserData ties each column to its location and rock type for the CellChanged
                    // handler; the total columns carry none, so edits there are not stored.
                    haulTable.Cols[ii].UserData = new UserDataInfo(_loc, (int) RockTypeEnum.ORE);
                    haulTable.Cols[ii + 1].UserData = new UserDataInfo(_loc, (int) RockTypeEnum.WASTE);

                    haulTable[1, ii] = "Ore";
                    haulTable[1, ii + 1] = "Waste";

                    // Print amounts
                    PrintPlan(haulTable, ii, _loc.ProdPlan);

                    // AddPeriods returns the row of the plan's first period, so the highlight runs
                    // from there down PeriodsBetweenStartAndEnd rows across both columns of the
                    // pair.
                    range = haulTable.GetCellRange(LastRow.SafeIndex, ii, LastRow.SafeIndex + _loc.ProdPlan.PeriodsBetweenStartAndEnd - 1, ii + 1);
                    range.Style = greenStyle;

                    // ii always points to the ore column of the next pair.
                    ii += 2;
                }

                // Sum all columns (with grouping action)
                for (int icol = haulTable.Cols.Fixed; icol < haulTable.Cols.Count; icol++)
                {
                    // group -1 gives a grand total over each column, placed below the data as set
                    // by SubtotalPosition.
                    haulTable.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, -1, -1, icol, sumTotalText);
                }

                // Sum all rows (no grouping action)
                for (int irow = haulTable.Rows.Fixed; irow < haulTable.Rows.Count - 1; irow++)
                {
                    // Stops before the last row, the totals row placed below the data, so only the
                    // rows above it get row totals.
                    Sumarize(haulTable, irow);
                }

                haulTable.AutoSizeCols(0);

                haulTable.OnRowColChanged();
                // The totals row is locked here; BeforeEdit only blocks the header rows, column 0
                // and the total columns.
                haulTable.Rows[haulTable.Rows.Count - 1].AllowEditing = false;

                // Called directly because the columns and widths changed; sender and args are not
                // used.
                HaulForm_Resize(null, null);
            }
            else
            {
                labelInfinite.Text = MainForm.rm.GetString("HaulForm_NoProductionLocation_Text");

                haulTable.Visible = false;
                labelInfinite.Visible = true;
            }

            haulTable.ResumeLayout();
        }
        /// <summary>
        /// Same layout as the production grid, built from request schedules; only recipients in
        /// LIMITED mode that have a schedule get columns.
        /// </summary>
        private void PrintReceiveLocations()
        {
            RecipientLocations = ModelData.Layout.FindLocations(LocationEnum.LOC_TYPE_RECIPIENT).ConvertAll<RecipientLocationData>(ReceiveLocConverter);

            netFlexGridReceivePlans.SuspendLayout();

            netFlexGridReceivePlans.Clear(C1.Win.C1FlexGrid.ClearFlags.All);

            netFlexGridReceivePlans.Cols[netFlexGridReceivePlans.Cols.Count - 1].Caption = "Total";
            netFlexGridReceivePlans.Cols[netFlexGridReceivePlans.Cols.Count - 2].Caption = "Total";
            netFlexGridReceivePlans[1, netFlexGridReceivePlans.Cols.Count - 1] = "Waste";
            netFlexGridReceivePlans[1, netFlexGridReceivePlans.Cols.Count - 2] = "Ore";

            if ((RecipientLocations.Count > 0))
            {
                if (netFlexGridReceivePlans.Cols.Count > 3)
                {
                    // No columns are inserted up front here; each qualifying recipient inserts its
                    // own pair just before the totals.
                    netFlexGridReceivePlans.Cols.RemoveRange(1, netFlexGridReceivePlans.Cols.Count - 3);
                }

                // column to put data into
                int index = 1;

                netFlexGridReceivePlans.Tree.Column = 0;

                C1.Win.C1FlexGrid.Row LastRow = null;

                C1.Win.C1FlexGrid.CellRange range;
                C1.Win.C1FlexGrid.CellStyle greenStyle = netFlexGridReceivePlans.Styles.Add(null, "Normal");
                greenStyle.BackColor = Color.LightGreen;

                RecipientLocationData _loc = null;

                // Fill new columns
                for (int nn = 0; nn < RecipientLocations.Count; nn++)
                {
                    _loc = RecipientLocations[nn];

                    // Add column only if there is a allowed amount
                    if (_loc.AllowAmountMode == RecipientLocationData.AllowEnum.LIMITED &&  _loc.RequestSchedule != null)
                    {
                        // Add columns and data for this location
                        netFlexGridReceivePlans.Cols.InsertRange(netFlexGridReceivePlans.Cols.Count - 2, 2);

                        LastRow = AddPeriods(netFlexGridReceivePlans, _loc.RequestSchedule);

                        // Set data type to numbers
                        netFlexGridReceivePlans.Cols[index].DataType = typeof (Int32);
                        netFlexGridReceivePlans.Cols[index + 1].DataType = typeof (Int32);

                        netFlexGridReceivePlans.Cols[index].Width = 50;
                        netFlexGridReceivePlans.Cols[index + 1].Width = 50;

                        netFlexGridReceivePlans.Cols[index].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
                        netFlexGridReceivePlans.Cols[index + 1].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;

                        netFlexGridReceivePlans.Cols[index].Caption = _loc.Name;
                        netFlexGridReceivePlans.Cols[index + 1].Caption = _loc.Name;
                        netFlexGridReceivePlans.Cols[index].UserData = new UserDataInfo(_loc, (int) RockTypeEnum.ORE);
                        netFlexGridReceivePlans.Cols[index + 1].UserData = new UserDataInfo(_loc, (int) RockTypeEnum.WASTE);

                        netFlexGridReceivePlans[1, index] = "Ore";
                        netFlexGridReceivePlans[1, index + 1] = "Waste";

                        // Print data
                        PrintPlan(netFlexGridReceivePlans, index, _loc.RequestSchedule);

                        range = netFlexGridReceivePlans.GetCellRange(LastRow.SafeIndex, index, LastRow.SafeIndex + _loc.RequestSchedule.PeriodsBetweenStartAndEnd - 1, index + 1);
                        range.Style = greenStyle;

                        index += 2;
                    }
                    else
                    {
                        // Stepping nn back re-examines the element that slid into this slot, so no
                        // recipient is skipped.
                        RecipientLocations.RemoveAt(nn);
                        nn--;
                    }
                }

                // Sum all columns (with grouping action)
                for (int icol = netFlexGridReceivePlans.Cols.Fixed; icol < netFlexGridReceivePlans.Cols.Count; icol++)
                {
                    netFlexGridReceivePlans.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, -1, -1, icol, sumTotalText);
                }

                // Sum all rows (no grouping action)
                for (int irow = netFlexGridReceivePlans.Rows.Fixed; irow < netFlexGridReceivePlans.Rows.Count - 1; irow++)
                {
                    Sumarize(netFlexGridReceivePlans, irow);
                }

                netFlexGridReceivePlans.AutoSizeCols(0);

                netFlexGridReceivePlans.OnRowColChanged();
                netFlexGridReceivePlans.Rows[netFlexGridReceivePlans.Rows.Count - 1].AllowEditing = false;

                HaulForm_Resize(null, null);
            }
            else
            {
                labelInfinite.Text = MainForm.rm.GetString("HaulForm_NoProductionLocation_Text");
            }

            // Uses the filtered count, so the grid is hidden when every recipient was removed;
            // labelInfinite's text is only set when the unfiltered list was empty.
            if ((RecipientLocations.Count > 0))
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

        /// <summary>
        /// Ensures one date-tagged row per plan period, reusing rows added for earlier locations
        /// and inserting missing ones in date order. Returns the row of the plan's first period;
        /// rows are matched by their UserData, a DateTime[] of period start and end.
        /// </summary>
        private C1.Win.C1FlexGrid.Row AddPeriods(NETFlexGrid.NETFlexGrid grid, ProductionPlanData prodPlan)
        {
            DateTime[] times = null;
            C1.Win.C1FlexGrid.Row row = null;
            DateTime start;
            DateTime end;

            // Ensure end date has been created for the plan
            if (prodPlan.Enddate.TimeOfDay.TotalHours != 0)
            {
                prodPlan.SetProductionPeriod(prodPlan.Startdate, prodPlan.Enddate);
            }

            start = prodPlan.Startdate;
            // AddPeriodRowIfMissing overwrites end before comparing it, so this initial value is
            // never used.
            end = DateTime.Today;

            // Find plan start date in grid
            int irow;
            // Rows without UserData are skipped. The first row starting at or after the plan start
            // decides: an equal start reuses that row, and a later start inserts the first period
            // just before it.
            for (irow = grid.Rows.Fixed; irow < grid.Rows.Count; irow++)
            {
                if (grid.Rows[irow].UserData != null)
                {
                    times = (DateTime[]) grid.Rows[irow].UserData;

                    if (times[0] == start)
                    {
                        // Start date found
                        row = grid.Rows[irow];
                        break;
                    }
                    else if (times[0] > start)
                    {
                        // Start date missing, insert it and break
                        row = AddPeriodRowIfMissing(grid, irow, ref start, ref end, prodPlan.IntervalLength);
                        break;
                    }
                }
            }

            // Fill in missing periods
            int index = 0;

            // No row starts at or after the plan start, so the first period is appended at irow,
            // which equals Rows.Count here.
            if (row == null)
            {
                row = AddPeriodRowIfMissing(grid, irow, ref start, ref end, prodPlan.IntervalLength);
                index = row.SafeIndex + 1;
            }
            else
            {
                // A found row has not advanced start, so the loop below visits that row again and
                // moves start on; an inserted row has already advanced start.
                index = start == prodPlan.Startdate ? row.SafeIndex : row.SafeIndex + 1;
            }

            // Example: a monthly plan from 1 Jan to 1 Apr on an empty grid appends Jan above, then
            // this loop adds Feb and Mar and stops when start reaches 1 Apr.
            while (start < prodPlan.Enddate)
            {
                AddPeriodRowIfMissing(grid, index, ref start, ref end, prodPlan.IntervalLength);
                index++;
            }

            // Set grid styles
            var fixedstyle2 = grid.Styles["Fixed2"];
            // Gives the trailing total columns the Fixed2 style; this repeats for every location
            // with the same result.
            grid.Cols[grid.Cols.Count - 1].Style = fixedstyle2;
            grid.Cols[grid.Cols.Count - 2].Style = fixedstyle2;

            return row;
        }

        /// <summary>
        /// Insert new row for specified start date if it is not one already
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="atIndex"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="periodLength"></param>
        private C1.Win.C1FlexGrid.Row AddPeriodRowIfMissing(NETFlexGrid.NETFlexGrid grid, int atIndex, ref DateTime start, ref DateTime end, ReportLengthEnum periodLength)
        {
            C1.Win.C1FlexGrid.Row row = null;

            // end is the next period start from SimulationModelManager; an existing row is reused
            // only when both its stored start and end match.
            end = SimulationModelManager.GetNextPeriodStartDate(start, periodLength);

            // atIndex equal to Rows.Count means append; a row that does exist there is read as a
            // DateTime[] through its UserData.
            if (atIndex < grid.Rows.Count)
            {
                row = grid.Rows[atIndex];
                DateTime[] times = (DateTime[])row.UserData;

                if (times[0] != start || times[1] != end)
                {
                    row = null;
                }
            }

            if (row == null)
            {
                // The new row carries start and end in UserData, which AddPeriods, PrintPlan,
                // PrintPlanEntry and the CellChanged handlers read back.
                row = grid.Rows.Insert(atIndex);
                row.UserData = new DateTime[] { start, end };
                row.Caption = DateUtil.GetPeriodCaption(periodLength, start);
            }
            
            // Calculate start and end dates for next row.
            
            switch (periodLength)
            {
                // Moves start on one period for the caller; end moves too, but the next call
                // recomputes it before use. Any other period length throws.
                case ReportLengthEnum.E_RES_Weekly:   start = start.AddDays(7);     end = start.AddDays(7);  break;   // Weekly
                case ReportLengthEnum.E_RES_Daily:    start = start.AddDays(1);     end = start.AddDays(1);  break;   // Daily
                case ReportLengthEnum.E_RES_Monthly:  start = start.AddMonths(1);   end = start.AddMonths(1); break;   // Monthly
                case ReportLengthEnum.E_RES_Quarterly:start = start.AddMonths(3);   end = start.AddMonths(3); break;   // Quarterly
                case ReportLengthEnum.E_RES_Annually: start = start.AddMonths(12);  end = start.AddMonths(12);break;    // Annually
                default: throw new Exception("Time length resolution out of bounds!");
            }

            return row;
        }

		/// <summary>
		/// Ore columns are the odd ones from 1, each followed by its waste column, and empty cells
		/// count as 0. The last two columns receive the sums; with 7 columns, 1 and 3 sum into 5
		/// and 2 and 4 into 6.
		/// </summary>
		private void Sumarize(NETFlexGrid.NETFlexGrid grid, int row)
		{
			int sumWaste = 0;
			int sumOre = 0;
			for (int i = 1; i < grid.Cols.Count - 2; i++, i++)
			{
				if (grid[row, i] != null)
					sumOre += Convert.ToInt32(grid[row, i]);
				if (grid[row, i + 1] != null)
					sumWaste += Convert.ToInt32(grid[row, i+1]);
			}

            grid[row, grid.Cols.Count-2] = sumOre;
            grid[row, grid.Cols.Count - 1] = sumWaste;

            // Both total columns are subtotaled again so the totals row matches the new row sums.
            grid.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, -1, -1, grid.Cols.Count - 1, sumTotalText);		// Vertical sum
		    grid.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, -1, -1, grid.Cols.Count - 2, sumTotalText);		// Vertical sum
		}

        // Print plan data
        private void PrintPlan(NETFlexGrid.NETFlexGrid grid, int colIndex, ProductionPlanData prodPlan)
        {
            // For each period row inside [Startdate, Enddate), searches ProductionPlanAmounts
            // linearly for the interval starting on that date. Writes Production[0] to the ore
            // column and [1] to the waste column in tonnes, cast to int so fractions drop; rows
            // with no interval stay empty.
            IntervalInfo inInfo = null;

            // Print ore amounts
            DateTime[] times = null;
            for (int irow = grid.Rows.Fixed; irow < grid.Rows.Count; irow++)
            {
                if (grid.Rows[irow].UserData != null)
                {
                    times = (DateTime[]) grid.Rows[irow].UserData;

                    if (prodPlan.Startdate <= times[0] && prodPlan.Enddate > times[0])
                    {
                        int idx;
                        for (idx = 0; idx < prodPlan.ProductionPlanAmounts.Count; idx++)
                        {
                            inInfo = prodPlan.ProductionPlanAmounts[idx];
                            if (inInfo.Startdate == times[0])
                            {
                                grid[irow, colIndex] = (int) ModelData.Settings.Convert2TonneFromKilos(inInfo.Production[0]);
                                grid[irow, colIndex + 1] = (int) ModelData.Settings.Convert2TonneFromKilos(inInfo.Production[1]);
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Print data entry
        private void PrintPlanEntry(NETFlexGrid.NETFlexGrid grid, int colIndex, int atRow, ProductionPlanData plan)
        {
            // Rewrites one row's cells from the stored plan, but only when
            // GetProductionDataForPeriod returns an interval with exactly that row's start and
            // end; otherwise the cells are left as they are.
            IntervalInfo info = null;
            // Print ore amounts
            DateTime[] times = null;

            if (grid.Rows[atRow].UserData != null)
            {
                times = (DateTime[]) grid.Rows[atRow].UserData;

                info = plan.GetProductionDataForPeriod(times[0]);

                if (info != null && info.Startdate == times[0] && info.Enddate == times[1])
                {
                    grid[atRow, colIndex] = (int)ModelData.Settings.Convert2TonneFromKilos(info.Production[(int)RockTypeEnum.ORE]);
                    grid[atRow, colIndex + 1] = (int)ModelData.Settings.Convert2TonneFromKilos(info.Production[(int)RockTypeEnum.WASTE]);
                }
            }
        }


        /// <summary>
        /// Plain cast used by ConvertAll; a location of another type throws InvalidCastException,
        /// as does ReceiveLocConverter below.
        /// </summary>
        private static ProductionPlanLocationData LocConverter(LocationData loc)
        {
            return (ProductionPlanLocationData) loc;
        }

        private static RecipientLocationData ReceiveLocConverter(LocationData loc)
        {
            return (RecipientLocationData)loc;
        }

        /// <summary>
        /// panelRecipients is docked Fill under the top-docked panelProduction, so this height
        /// splits the space. The production panel gets the full height when no recipient has
        /// columns and half otherwise, so 432 gives 216. The height change raises
        /// panelProduction_Resize.
        /// </summary>
        private void SetPanelSizes()
        {
            Size size = panelMain.ClientSize;
            Size minSize = size;
            Size maxSize = size;

            if (this.RecipientLocations == null || this.RecipientLocations.Count == 0)
            {
                maxSize.Height = 0;
            }
            else
            {
                minSize.Height /= 2;
            }

            this.panelProduction.Height = minSize.Height;
        }

        /// <summary>
        /// Limits haulTable to panelMain's client area, less its left margin on both sides and its
        /// top offset plus 8; a 930x432 client with the table at (17,46) gives 896x378.
        /// </summary>
        private void HaulForm_Resize(object sender, EventArgs e)
        {
			// Make haulage table fill the whole space available
			Size size = panelMain.ClientSize;
            size.Width -= haulTable.Left *2;
			size.Height -= haulTable.Top + 8;
			haulTable.SetMaximumSize(size);
			haulTable.OnRowColChanged();
        }

        // Plan data changed by user
        private void haulTable_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Only user edits in data cells are handled. EnableEvents is cleared while this
            // handler writes cells so its own changes do not re-enter, then set again.
            if (EnableEvents && e.Row >= haulTable.Rows.Fixed && e.Col >= haulTable.Cols.Fixed)
            {
                EnableEvents = false;

                if (haulTable.Cols[e.Col].UserData != null)
                {
                    // Row UserData holds the period's [start, end], and column UserData gives the
                    // location and rock type.
                    DateTime[] times = (DateTime[])haulTable.Rows[e.Row].UserData;
                    UserDataInfo info = (UserDataInfo)haulTable.Cols[e.Col].UserData;
                    ProductionPlanLocationData loc = (ProductionPlanLocationData)info.TheObject;

                    // Verify date within plan
                    if (times[0] >= loc.ProdPlan.Startdate && times[1] <= loc.ProdPlan.Enddate)
                    {
                        long lvalue = 0;

                        try
                        {
                            // Convert.ToInt64 returns 0 for a cleared cell. Text that is not a
                            // number throws, and the catch writes the stored values back through
                            // PrintPlanEntry.
                            lvalue = Convert.ToInt64(haulTable[e.Row, e.Col]);

                            // The tonnes are stored as kilos for that period and rock type; totals
                            // are refreshed and the form marked dirty only when
                            // SetProductionDataForPeriod returns true.
                            if (loc.ProdPlan.SetProductionDataForPeriod(times, (RockTypeEnum)info.ExtraInfo, (long)ModelData.Settings.Convert2KilosFromTonnes(lvalue)))
                            {
                                Sumarize(haulTable, e.Row);
                                haulTable.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, -1, -1, e.Col, sumTotalText);

                                haulTable.Rows[haulTable.Rows.Count - 1].AllowEditing = false;

                                dirty = true;
                            }
                        }
                        catch
                        {
                            PrintPlanEntry(haulTable, e.Col, e.Row, loc.ProdPlan);
                        }
                    }
                    else
                    {
                        // A period outside this location's plan is cleared instead of stored.
                        haulTable[e.Row, e.Col] = null;
                    }
                }

                EnableEvents = true;
            }
        }

        // Only plan cells may be edited
        private void haulTable_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Blocks the header rows, column 0 and the two trailing total columns; the totals row
            // is locked separately through AllowEditing.
            if (e.Row < haulTable.Rows.Fixed || e.Col < haulTable.Cols.Fixed || e.Col >= haulTable.Cols.Count - 2)
            {
                e.Cancel = true;
            }
        }

		/// <summary>
		/// Tag kept in a column's UserData: TheObject is the location and ExtraInfo is the
		/// RockTypeEnum value as an int, cast back in the CellChanged handlers.
		/// </summary>
		private class UserDataInfo
        {
			public UserDataInfo(object obj, int extraInfo)
			{
				TheObject = obj;
				ExtraInfo = extraInfo;
			}

			public object TheObject;
            public int ExtraInfo;
        }

        #region Designer code

        /// <summary>
        /// haulTable sits inside panelProduction, docked to the top, and the receive grid inside
        /// panelRecipients fills the rest of panelMain. Both grids have two fixed header rows,
        /// subtotals below the data and the edit handlers wired. The import button is created
        /// hidden.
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

        #endregion

        /// <summary>
        /// Splits the two panels again whenever panelMain changes size.
        /// </summary>
        private void panelMain_Resize(object sender, EventArgs e)
        {
            SetPanelSizes();
        }

        private void panelProduction_Resize(object sender, EventArgs e)
        {
            // Same sizing rule as HaulForm_Resize, measured from panelProduction's client area
            // instead.
            Size clientSize = this.panelProduction.ClientSize;

            clientSize = new Size(clientSize.Width - haulTable.Left * 2, clientSize.Height - haulTable.Top - 8);
            haulTable.SetMaximumSize(clientSize);
            haulTable.OnRowColChanged();
        }

        private void panelRecipients_Resize(object sender, EventArgs e)
        {
            // Mirror of panelProduction_Resize for the receive grid.
            Size clientSize = this.panelRecipients.ClientSize;

            clientSize = new Size(clientSize.Width - 2 * this.netFlexGridReceivePlans.Left, clientSize.Height - this.netFlexGridReceivePlans.Top - 8);
            this.netFlexGridReceivePlans.SetMaximumSize(clientSize);
            this.netFlexGridReceivePlans.OnRowColChanged();
        }

        /// <summary>
        /// Mirror of haulTable_CellChanged for recipient request schedules. A valid entry is stored
        /// in kilos in the location's RequestSchedule, an unparsable one is restored from it, and a
        /// period outside the schedule is cleared.
        /// </summary>
        private void netFlexGridReceivePlans_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (EnableEvents && e.Row >= netFlexGridReceivePlans.Rows.Fixed && e.Col >= netFlexGridReceivePlans.Cols.Fixed)
            {
                EnableEvents = false;

                if (netFlexGridReceivePlans.Cols[e.Col].UserData != null)
                {
                    DateTime[] times = (DateTime[])netFlexGridReceivePlans.Rows[e.Row].UserData;
                    UserDataInfo info = (UserDataInfo)netFlexGridReceivePlans.Cols[e.Col].UserData;
                    RecipientLocationData loc = (RecipientLocationData)info.TheObject;

                    // Verify date within plan
                    if (times[0] >= loc.RequestSchedule.Startdate && times[1] <= loc.RequestSchedule.Enddate)
                    {
                        long longValue = 0;

                        try
                        {
                            longValue = Convert.ToInt64(netFlexGridReceivePlans[e.Row, e.Col]);

                            if (loc.RequestSchedule.SetProductionDataForPeriod(times, (RockTypeEnum)info.ExtraInfo, (long)ModelData.Settings.Convert2KilosFromTonnes(longValue)))
                            {
                                Sumarize(netFlexGridReceivePlans, e.Row);
                                netFlexGridReceivePlans.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Sum, -1, -1, e.Col, sumTotalText);      // Vertical sum

                                netFlexGridReceivePlans.Rows[netFlexGridReceivePlans.Rows.Count - 1].AllowEditing = false;

                                dirty = true;
                            }
                        }
                        catch
                        {
                            PrintPlanEntry(netFlexGridReceivePlans, e.Col, e.Row, loc.RequestSchedule);
                        }
                    }
                    else
                    {
                        netFlexGridReceivePlans[e.Row, e.Col] = null;
                    }
                }

                EnableEvents = true;
            }
        }

        /// <summary>
        /// Same edit limits as haulTable_BeforeEdit.
        /// </summary>
        private void netFlexGridReceivePlans_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Row < netFlexGridReceivePlans.Rows.Fixed || e.Col < netFlexGridReceivePlans.Cols.Fixed || e.Col >= netFlexGridReceivePlans.Cols.Count - 2)
            {
                e.Cancel = true;
            }
        }
    }
}
