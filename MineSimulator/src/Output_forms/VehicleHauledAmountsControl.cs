/*
 * Fills a grid with per-period hauling statistics for each train, truck and loader in the
 * simulation results, with one block of adjacent columns per vehicle and one row per report
 * period, and then appends a row of column totals. LoadData adds the period rows through the
 * owning screen and then calls PrintVehicleData. PrintVehicleData walks the vehicles in name order
 * and asks FindOrInsertColumnForVehicle for each vehicle's column block, creating it in
 * alphabetical position if needed, before writing values at fixed offsets from the block's first
 * column. PrintSummaryRow then replaces any earlier total row, using SummaryRowAdded and a "Total"
 * row tag to find it. Clear drops the vehicle columns so the next load rebuilds them.
 */
using C1.Win.C1FlexGrid;
using MineSimulator.Forms;
using NETFlexGrid;
using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace MineSimulator.Output_forms
{
	/// <summary>
	/// Control containing data grid for vehicle amounts/hour
	/// </summary>
	public class VehicleHauledAmountsControl : SubFormBaseControl
	{
		/// <summary>
		/// Set once PrintSummaryRow has run and reset by Clear; while true, PrintSummaryRow first
		/// searches for and removes the previous "Total" row.
		/// </summary>
		private bool SummaryRowAdded;

		// Initialisation
		//---------------
		public VehicleHauledAmountsControl()
		{
            // Builds the grid with two fixed header rows; Initialize must still be called
            // afterwards to turn on header merging.
            InitializeComponent();
		}

		#region SubFormBaseControl Members

		/// <summary>
		/// Give screen a reference to the existing screen that created it.
		/// </summary>
		/// <param name="baseForm">Screen that created this control.</param>
		public override void Initialize(SubScreenBase baseForm)
	    {
            base.Initialize(baseForm);
			// Merging only fixed cells, and only row 0 below, lets the vehicle name that every
			// column of a block carries in row 0 merge into one header over that block.
			netFlexGridVehicleAmounts.AllowMerging = AllowMergingEnum.FixedOnly;
            netFlexGridVehicleAmounts.Rows[0].AllowMerging = true;
		}

        /// <summary>
        /// Clear all information on form
        /// </summary>
		public override void Clear()
		{
			// Keeps only fixed column 0 and removes every vehicle column; rows are left in place.
			netFlexGridVehicleAmounts.Cols.Count = 1;
			this.SummaryRowAdded = false;
		}

		/// <summary>
		/// Load data for grid
		/// </summary>
		/// <param name="startPeriod">Start period for grid</param>
		/// <param name="endPeriod">End period for grid</param>
		public override void LoadData(int startPeriod, int endPeriod)
		{

            if (ModelData.Results != null)
            {
                if (startPeriod == -1)
                {
                    // A start of -1 selects every report period, e.g. ReportPeriods = 12 gives
                    // periods 0 to 11.
                    endPeriod = ModelData.Results.ReportPeriods - 1;
                    startPeriod = 0;
                }
                if (netFlexGridVehicleAmounts.Rows.Count > 1)
                {
                    // Row 1 holds the per-column headers, several of which contain a line break
                    // such as "Runs\n(ore)", so it needs a taller height than the default.
                    netFlexGridVehicleAmounts.Rows[1].HeightDisplay = 30;
                }
                // An empty range, such as endPeriod = -1 when there are no report periods, adds no
                // rows and writes no data.
                if (startPeriod <= endPeriod && endPeriod >= 0)
                {
                    int period;
                    // Add all periods as headers and sort periods in the form label
                    // Period labels can not be sorted as they are in 2 rows
                    Row periodRow = null;
                    for (period = startPeriod; period <= endPeriod; period++)
                    {
                        if (periodRow == null)
                        {
                            periodRow = (Row)BaseForm.AddPeriod(netFlexGridVehicleAmounts, null, true, period, 1);
                        }
                        else
                        {
                            BaseForm.AddPeriod(netFlexGridVehicleAmounts, null, true, period, 1);
                        }
                    }
                    
                    // Print vehicle data
                    PrintVehicleData(startPeriod, netFlexGridVehicleAmounts.Rows.Fixed + startPeriod);
                }
            }
		}


		/// <summary>
		/// Writes the values of each period into row startRowIndex + period - startPeriod; since
		/// LoadData passes Rows.Fixed + startPeriod, period p lands in row Fixed + p, e.g. with two
		/// fixed rows period 3 is row 5.
		/// </summary>
		private void PrintVehicleData(int startPeriod, int startRowIndex)
		{
			Column column = null;
            TrainVehicle train = null;
            TruckVehicle truckVeh = null;
            LoaderVehicle loaderVeh = null;
			if (ModelData.Results != null && ModelData.Results.Vehicles != null)
			{
				// Create a sorted vehicle list, this prevents vehicle order to
				// be changed when res-simulating subsequent
				int i;
				// Works on a copy so that sorting leaves the order of ModelData.Results.Vehicles
				// untouched.
				VehicleList vehicles = new VehicleList();
				for (i = 0; i < ModelData.Results.Vehicles.Count; i++)
				{
					vehicles.Add(ModelData.Results.Vehicles[i]);
				}
				// Name order matches the alphabetical order FindOrInsertColumnForVehicle uses to
				// place new column blocks.
				vehicles.Sort(	
					new Comparison< MineVehicle>(
					delegate( MineVehicle veh1, MineVehicle veh2){ 
						return veh1.Name.CompareTo(veh2.Name);} ) );
				
				bool hasVehicles = false;
				int indexLoaded;
				double tonnes;
                // Offsets 0 to 6 from here must match the column list built for the same vehicle
                // type in FindOrInsertColumnForVehicle.
                int columnIndex = 0;
				for (i = 0; i < vehicles.Count; i++)
				{
					switch(vehicles[i].Type)
					{
						case MineVehicle.VehicleTypeEnum.Train:   
							//------- TRAINS
							hasVehicles = true;
							train = (TrainVehicle)vehicles[i];
							column = FindOrInsertColumnForVehicle(train);
                            columnIndex = column.SafeIndex;
							// Each loop runs from startPeriod to the end of that statistics list
							// rather than to endPeriod; entries 0, 1 and 2 fill the Full, Empty
							// and Empty2 columns.
							for (int period= startPeriod; period < train.StatisticsTimesFullEmpty.Count; period++)
							{
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex] = train.StatisticsTimesFullEmpty[period][0];
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+1] = train.StatisticsTimesFullEmpty[period][1];
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+2] = train.StatisticsTimesFullEmpty[period][2];
								
							}	
							// StatisticsRunTurns is indexed with the bound of
							// StatisticsCancelledTurns, so both lists must have at least that many
							// entries.
							for (int period= startPeriod; period < train.StatisticsCancelledTurns.Count; period++)
							{
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+3] = train.StatisticsCancelledTurns[period];
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+4] = train.StatisticsRunTurns[period];
							}		
							for (int period= startPeriod; period < train.StatisticsLoadedAmount.Count; period++)
							{
								tonnes = train.StatisticsLoadedAmount[period];
                                tonnes = ModelData.Settings.Convert2TonneFromKilos(tonnes);
								// The cast truncates the total, e.g. 1234.9 tonnes shows as 1234,
								// while the per-run column below keeps the fraction.
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+5] = (int)tonnes;
								// A period without runs shows 0, because dividing a double by zero
								// would give infinity or NaN instead of throwing.
								if (train.StatisticsRunTurns[period] == 0)
								{
									netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex + 6] = 0;
                                }
                                else
                                {
									netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+6] = tonnes/train.StatisticsRunTurns[period];
                                }
							}
							break;
						case MineVehicle.VehicleTypeEnum.Truck:
							//------- TRUCKS
							hasVehicles = true;
							truckVeh = (TruckVehicle)vehicles[i];
							column = FindOrInsertColumnForVehicle(truckVeh);
                            columnIndex = column.SafeIndex;
							for (int period= startPeriod; period < truckVeh.StatisticsLoadedAmount.Count; period++)
							{
								// The total is the sum of all three loaded categories; index 0 is
								// reported as ore, 1 as waste and 2 as backfill.
								tonnes = truckVeh.StatisticsLoadedAmount[period][0] + 
									truckVeh.StatisticsLoadedAmount[period][1] + 
									truckVeh.StatisticsLoadedAmount[period][2];
								tonnes = ModelData.Settings.Convert2TonneFromKilos(tonnes);
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex] = (int)tonnes;
								// Per-run ore amount, e.g. 120 tonnes over 8 ore runs shows 15.0
								// in the N1 format; zero runs shows 0.
								if (truckVeh.StatisticsRunTurns[period][0] == 0)
								{
                                    netFlexGridVehicleAmounts[startRowIndex + period - startPeriod, columnIndex + 1] = 0; 
								}
                                else
                                {
                                    tonnes = truckVeh.StatisticsLoadedAmount[period][0]; 
                                    tonnes = ModelData.Settings.Convert2TonneFromKilos(tonnes);
									netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+1] = 
										tonnes/truckVeh.StatisticsRunTurns[period][0];
                                }
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+2] = truckVeh.StatisticsRunTurns[period][0];
							}	
							// Second pass fills the waste columns at offsets 3 and 4 in the same
							// way as the ore columns.
							for (int period= startPeriod; period < truckVeh.StatisticsLoadedAmount.Count; period++)
							{
								if (truckVeh.StatisticsRunTurns[period][1] == 0)
								{
									netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex + 3] = 0;
								}
                                else
                                {
                                    tonnes = truckVeh.StatisticsLoadedAmount[period][1];
                                    tonnes = ModelData.Settings.Convert2TonneFromKilos(tonnes);
									netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+3] = 
										tonnes/truckVeh.StatisticsRunTurns[period][1];
								}
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+4] = truckVeh.StatisticsRunTurns[period][1];
							}
                            // Check if there is any backfill to report
                            for (indexLoaded = 0; indexLoaded < truckVeh.StatisticsLoadedAmount.Count; indexLoaded++)
                            {
                                if (truckVeh.StatisticsLoadedAmount[indexLoaded][2] != 0) break;
                            }
                            // Backfill columns at offsets 5 and 6 exist only when some period,
                            // counted from 0, has a non-zero backfill amount; this test must stay
                            // identical to the one in FindOrInsertColumnForVehicle so the writes
                            // hit this vehicle's own columns.
                            if (indexLoaded < truckVeh.StatisticsLoadedAmount.Count)
                            {
                                for (int period = startPeriod; period < truckVeh.StatisticsLoadedAmount.Count; period++)
                                {
                                    if (truckVeh.StatisticsRunTurns[period][2] == 0)
                                    {
                                        netFlexGridVehicleAmounts[startRowIndex + period - startPeriod, columnIndex + 5] = 0;
                                    }
                                    else
                                    {
                                        tonnes = truckVeh.StatisticsLoadedAmount[period][2];
                                        tonnes = ModelData.Settings.Convert2TonneFromKilos(tonnes);
                                        netFlexGridVehicleAmounts[startRowIndex + period - startPeriod, columnIndex + 5] =
                                            tonnes / truckVeh.StatisticsRunTurns[period][2];
                                    }
                                    netFlexGridVehicleAmounts[startRowIndex + period - startPeriod, columnIndex + 6] = truckVeh.StatisticsRunTurns[period][2];
                                }
                            }
						    break;
						case MineVehicle.VehicleTypeEnum.Loader:
							//------- LOADERS
							hasVehicles = true;
							loaderVeh = (LoaderVehicle)vehicles[i];
							
							column = FindOrInsertColumnForVehicle(loaderVeh);
                            columnIndex = column.SafeIndex;	
							for (int period= startPeriod; period < loaderVeh.StatisticsLoadedAmount.Count; period++)
							{
								// Loaders have no backfill category, so the total sums only
								// entries 0 and 1 and their block has five columns.
								tonnes = loaderVeh.StatisticsLoadedAmount[period][0] + 
									loaderVeh.StatisticsLoadedAmount[period][1];
								tonnes = ModelData.Settings.Convert2TonneFromKilos(tonnes);
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex] = (int)tonnes;
								if (loaderVeh.StatisticsRunTurns[period][0] == 0)
								{
									netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex + 1] = 0;
								}
                                else
                                {
                                    tonnes = loaderVeh.StatisticsLoadedAmount[period][0];
                                    tonnes = ModelData.Settings.Convert2TonneFromKilos(tonnes);
									netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+1] = 
										tonnes/loaderVeh.StatisticsRunTurns[period][0];
								}
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+2] = loaderVeh.StatisticsRunTurns[period][0];
							}	
							for (int period= startPeriod; period < loaderVeh.StatisticsLoadedAmount.Count; period++)
							{
								if (loaderVeh.StatisticsRunTurns[period][1] == 0)
								{
									netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex + 3] = 0;
								}
                                else
                                {
                                    tonnes = loaderVeh.StatisticsLoadedAmount[period][1];
                                    tonnes = ModelData.Settings.Convert2TonneFromKilos(tonnes);
									netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+3] = 
										tonnes/loaderVeh.StatisticsRunTurns[period][1];
								}
								netFlexGridVehicleAmounts[startRowIndex+period- startPeriod, columnIndex+4] = loaderVeh.StatisticsRunTurns[period][1];
							}
							break;
					}
				}
				// With no train, truck or loader in the results the grid is hidden and no total
				// row is added.
				if ( !hasVehicles )
				{
                    netFlexGridVehicleAmounts.Visible = false;
					return;
				}
				PrintSummaryRow();
			}
		}

		/// <summary>
		/// Returns the leftmost column of the vehicle's block, found by ID, or inserts a new block
		/// at the first column whose name sorts after the vehicle's name and returns its first
		/// column.
		/// </summary>
		private Column FindOrInsertColumnForVehicle(MineVehicle veh)
		{
			ColumnInfo info = null;
            Column first = null;
			
			// Find position for this column by ID
			int column;
			for (column = netFlexGridVehicleAmounts.Cols.Fixed; column < netFlexGridVehicleAmounts.Cols.Count; column++)
			{
				// The cast requires every non-fixed column to carry a ColumnInfo, which holds as
				// long as vehicle columns are only added by this method.
				info = (ColumnInfo)netFlexGridVehicleAmounts.Cols[column].UserData;
				if (info.ObjectID == veh.ID)
				{
                    first = netFlexGridVehicleAmounts.Cols[column];
					break;
				}
				// Because blocks are kept in name order, the first larger name marks the insertion
				// point; if none is found, column ends at Cols.Count and the block is appended.
				// For example, "Train C" goes before "Truck B", since "Tru" sorts after "Tra".
				if (info.Name.CompareTo(veh.Name) > 0)
				{
					break;
				}
			}
			if (first == null)
			{
				// The order of this list sets the column offsets that PrintVehicleData writes to.
				List<ColumnTypeEnum> cols = new List<ColumnTypeEnum>();
				int index;
				switch (veh.Type)
				{
					case MineVehicle.VehicleTypeEnum.Train:
						cols.Add(ColumnTypeEnum.Full);
						cols.Add(ColumnTypeEnum.Empty);
						cols.Add(ColumnTypeEnum.Empty2);
						cols.Add(ColumnTypeEnum.CancelledTurns);
						cols.Add(ColumnTypeEnum.RunTurns);
						cols.Add(ColumnTypeEnum.TotalAmount);
						cols.Add(ColumnTypeEnum.AmountPerTurn);
						break;
					case MineVehicle.VehicleTypeEnum.Truck:
                        TruckVehicle truckVeh = (TruckVehicle)veh;
						cols.Add(ColumnTypeEnum.TotalAmount);
                        cols.Add(ColumnTypeEnum.AmountPerTurnOre);
                        cols.Add(ColumnTypeEnum.RunTurnsOre);
                        cols.Add(ColumnTypeEnum.AmountPerTurnWaste);
                        cols.Add(ColumnTypeEnum.RunTurnsWaste);

                        // Check if there is any backfill to report
                        for (index = 0; index < truckVeh.StatisticsLoadedAmount.Count; index++)
                        {
                            if (truckVeh.StatisticsLoadedAmount[index][2] != 0) break;
                        }
                        if (index < truckVeh.StatisticsLoadedAmount.Count)
                        {
                            cols.Add(ColumnTypeEnum.AmountPerTurnBackfill);
                            cols.Add(ColumnTypeEnum.RunTurnsBackfill);
                        }
						break;
					case MineVehicle.VehicleTypeEnum.Loader:
						cols.Add(ColumnTypeEnum.TotalAmount);
                        cols.Add(ColumnTypeEnum.AmountPerTurnOre);
                        cols.Add(ColumnTypeEnum.RunTurnsOre);
                        cols.Add(ColumnTypeEnum.AmountPerTurnWaste);
                        cols.Add(ColumnTypeEnum.RunTurnsWaste);
						break;
				}
				// An unhandled vehicle type leaves the list empty, so nothing is inserted and null
				// is returned.
				if (cols.Count > 0)
				{
                    Column col = null;
					for (index = 0; index < cols.Count; index++)
					{
						// Inserting at column + index keeps the block contiguous and in list
						// order.
						col = netFlexGridVehicleAmounts.Cols.Insert(column + index);
						// The ID stored here is what later calls match on, and the name is what
						// the alphabetical placement compares against.
						col.UserData = new ColumnInfo(veh.ID, veh.Name);
						col.Caption = veh.Name;
                        // Only the per-run amounts are doubles; totals, counts and times are
                        // integers.
                        col.DataType = (cols[index] == ColumnTypeEnum.AmountPerTurn || cols[index] == ColumnTypeEnum.AmountPerTurnOre || cols[index] == ColumnTypeEnum.AmountPerTurnWaste || cols[index] == ColumnTypeEnum.AmountPerTurnBackfill) ? typeof(Double) : typeof(Int32);
						// Set correct header
						switch (cols[index])
						{
							case ColumnTypeEnum.TotalAmount:
								// Row 1 gets the column's own header, below the vehicle name
								// placed in row 0 by Caption.
								col[1] = "Amount (ton)";
								break;
							case ColumnTypeEnum.Full:
								col[1] = "Full";
								break;
							case ColumnTypeEnum.Empty:
								col[1] = "Empty";
								break;
							case ColumnTypeEnum.Empty2:
								col[1] = "Empty2";
								break;
							case ColumnTypeEnum.CancelledTurns:
								col[1] = "Cancelled\nturns";
								break;
							case ColumnTypeEnum.RunTurns:
								col[1] = "Runs";
								break;
                            case ColumnTypeEnum.RunTurnsOre:
                                col[1] = "Runs\n(ore)";
                                break;
                            case ColumnTypeEnum.RunTurnsWaste:
                                col[1] = "Runs\n(waste)";
                                break;
                            case ColumnTypeEnum.RunTurnsBackfill:
                                col[1] = "Runs\n(backfill)";
                                break;
                            case ColumnTypeEnum.TotalAmountOre:
                                col[1] = "Tot amount";
								break;
							case ColumnTypeEnum.AmountPerTurn:
								col[1] = "Amount\n" + 
									"per turn";
								col.Format = "N1";
								break;
							case ColumnTypeEnum.AmountPerTurnWaste:
								col[1] = "Ton/turn\n(waste)";
								col.Format = "N1";
								break;
							case ColumnTypeEnum.AmountPerTurnOre:
								col[1] = "Ton/turn\n(ore)";
								col.Format = "N1";
								break;
                            case ColumnTypeEnum.AmountPerTurnBackfill:
                                col[1] = "Ton/turn\n(backfill)";
                                col.Format = "N1";
                                break;
                        }
						// These return values are used when inserting period columns
						if (index == 0)
						{
							// Callers add fixed offsets to this column's index, so it must be the
							// block's leftmost column.
							first = col;
						}
					}
				}
			}
			return first;
		}
        /// <summary>
        /// Kinds of vehicle column; each value decides the column's data type, its header text and
        /// its number format.
        /// </summary>
        private enum ColumnTypeEnum
        {
            Full,
            Empty,
            Empty2,
            CancelledTurns,
            TotalAmount,
            AmountPerTurn,
            RunTurns,
            TotalAmountOre,
            AmountPerTurnOre,
            RunTurnsOre,
            TotalAmountWaste,
            AmountPerTurnWaste,
            RunTurnsWaste,
            TotalAmountBackfill,
            AmountPerTurnBackfill,
            RunTurnsBackfill
        }

		
		/// <summary>
		/// Adds one "Total" row below the data with the sum of every vehicle column, replacing the
		/// total row from an earlier call.
		/// </summary>
		private void PrintSummaryRow()
		{
			if (SummaryRowAdded)
			{
				// Scans upward from the last row and stops above row 2, so the two fixed rows and
				// row 2 are never examined.
				for (int row = netFlexGridVehicleAmounts.Rows.Count -1; row > 2; row--)
				{
					if (netFlexGridVehicleAmounts.Rows[row].UserData != null)
					{
						// The try block skips rows whose UserData is not a string, where the cast
						// would throw.
						try
						{
							string userData = (string)netFlexGridVehicleAmounts.Rows[row].UserData;
							if (userData == "Total")
							{
								netFlexGridVehicleAmounts.Rows.Remove(row);
								break;
							}
						}
						catch{}
					}
				}
			}
			// More than two rows means there are data rows beyond the two fixed header rows.
			if (netFlexGridVehicleAmounts.Rows.Count > 2)
			{
				// Removes existing subtotal rows before new ones are added.
				netFlexGridVehicleAmounts.Subtotal(AggregateEnum.Clear);
				netFlexGridVehicleAmounts.SubtotalPosition = SubtotalPositionEnum.BelowData;
				for (int column = 1; column < netFlexGridVehicleAmounts.Cols.Count; column ++)
				{
					// A group-on of -1 produces a single grand total over all rows for each
					// column; column 0 is skipped because it holds the row labels.
					netFlexGridVehicleAmounts.Subtotal(AggregateEnum.Sum, -1, -1, column, "Total"); 
				}
				// Tags the new total row so the next call can find and remove it.
				netFlexGridVehicleAmounts.Rows[netFlexGridVehicleAmounts.Rows.Count -1].UserData = "Total";
				netFlexGridVehicleAmounts.Visible = true;
				netFlexGridVehicleAmounts.AutoSizeCols();
				netFlexGridVehicleAmounts.OnRowColChanged(0);
			}
            // Set even when no total row was added, so the next call still runs the removal scan,
            // which then finds nothing to remove.
            this.SummaryRowAdded = true;
		}
		

		/// <summary>
		/// Limits the grid to half the space below its top edge, e.g. a 469 by 198 client area with
		/// the grid at top 0 gives a maximum of 453 by 95.
		/// </summary>
		private void VehicleHauledAmountsControl_Resize(object sender, System.EventArgs e)
		{			
			// Adjust maximum sizes of flexgrid table
			Size maximumSize = this.ClientSize;
			// Take account for necessary padding 
			maximumSize.Height -= (this.netFlexGridVehicleAmounts.Top + 8);
			// Size -> divide by 2 to prevent to much scrolling
			maximumSize.Height = maximumSize.Height/2;
			maximumSize.Width -= 16;
			this.netFlexGridVehicleAmounts.SetMaximumSize(maximumSize);
			netFlexGridVehicleAmounts.OnRowColChanged(0);
		}
		#endregion

		#region Component Designer generated code

        /// <summary>
        /// Disposes the designer container and the components it holds only when called from
        /// Dispose, not from the finalizer.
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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(VehicleHauledAmountsControl));
            this.netFlexGridVehicleAmounts = new NETFlexGrid.NETFlexGrid();
            ((global::System.ComponentModel.ISupportInitialize)(this.netFlexGridVehicleAmounts)).BeginInit();
            this.SuspendLayout();
            // 
            // netFlexGridVehicleAmounts
            // 
            this.netFlexGridVehicleAmounts.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridVehicleAmounts.AllowEditing = false;
            this.netFlexGridVehicleAmounts.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridVehicleAmounts.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridVehicleAmounts.AutoAdjustSize = false;
            this.netFlexGridVehicleAmounts.AutoClipboard = true;
            this.netFlexGridVehicleAmounts.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:112;Name:\"Vehicles\";Caption:\"Vehicle\";}\t";
            this.netFlexGridVehicleAmounts.EnableContextMenu = true;
            this.netFlexGridVehicleAmounts.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point);
            this.netFlexGridVehicleAmounts.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridVehicleAmounts.Location = new global::System.Drawing.Point(3, 0);
            this.netFlexGridVehicleAmounts.Name = "netFlexGridVehicleAmounts";
            this.netFlexGridVehicleAmounts.Rows.Count = 2;
            this.netFlexGridVehicleAmounts.Rows.DefaultSize = 19;
            this.netFlexGridVehicleAmounts.Rows.Fixed = 2;
            this.netFlexGridVehicleAmounts.Size = new global::System.Drawing.Size(461, 194);
            this.netFlexGridVehicleAmounts.StyleInfo = resources.GetString("netFlexGridVehicleAmounts.StyleInfo");
            this.netFlexGridVehicleAmounts.TabIndex = 1;
            // 
            // VehicleHauledAmountsControl
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.netFlexGridVehicleAmounts);
            this.Name = "VehicleHauledAmountsControl";
            this.Size = new global::System.Drawing.Size(469, 198);
            this.Resize += new global::System.EventHandler(this.VehicleHauledAmountsControl_Resize);
            ((global::System.ComponentModel.ISupportInitialize)(this.netFlexGridVehicleAmounts)).EndInit();
            this.ResumeLayout(false);

        }

        private global::System.ComponentModel.IContainer components;
        /// <summary>
        /// Two fixed rows, with vehicle names in row 0 and column headers in row 1, and one fixed
        /// label column.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridVehicleAmounts;
		#endregion
    }
}
