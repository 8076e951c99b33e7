/*
 * Shows per-report-period statistics for mine development as a grid with one row per period and a
 * chart of developed distance and active faces. LoadData removes any earlier Total row and adds
 * one grid row per period through BaseForm.AddPeriod. For each period it computes a
 * StatisticsData4DevAndProd into PeriodicStatisticForDevelopment, then fills the grid, inserting
 * per-area columns tagged with ColumnInfo, and draws the chart before appending a fresh Total row.
 * Row 1 of each per-area column shows a check box; clicking it toggles ColumnInfo.Active, which
 * decides which areas the chart sums. Clear resets the statistics, rows and per-area columns so
 * the next load starts empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1Chart;

using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;

namespace MineSimulator.Forms
{
	/// <summary>
	/// Summary description for DevelopmentOverviewStatisticsControl.
	/// </summary>
	public class DevelopmentOverviewStatisticsControl : MineSimulator.Forms.SubFormBaseControl
	{
		/// <summary>
		/// Development subsections of the result layout, re-read by every
		/// CalculateDevelopmentResultForPeriod call and set to null by Clear.
		/// </summary>
		private System.Collections.Generic.List<SectionData> DevelopmentSections = null;
		/// <summary>
		/// One entry per calculated period, appended in calculation order; entry i belongs to grid
		/// row Rows.Fixed + i, which PrintPeriodicStatistics and the double-click handler both
		/// depend on. Only Clear empties it, so repeated loads keep appending.
		/// </summary>
		List<StatisticsData4DevAndProd> PeriodicStatisticForDevelopment = new List<StatisticsData4DevAndProd>();
		/// <summary>
		/// Grid size captured at the end of Initialize.
		/// </summary>
		private Size maxSize = System.Drawing.Size.Empty;
		/// <summary>
		/// Truck vehicles whose ton-km are summed per period; built lazily by
		/// CheckAndCreateTonKmVehicles and reset to null by Clear so a new result set rebuilds it.
		/// </summary>
		private List<MineVehicle> TonkmVehicles = null;

		/// <summary>
		/// Tells PrintSummaryRow that a Total row exists and must be removed before rows are added
		/// or totals are rebuilt.
		/// </summary>
		private bool SummaryRowAddedForDevelopmentStatistics = false;
		private System.ComponentModel.IContainer components;
	
		private NETFlexGrid.NETFlexGrid netFlexGridPeriodicStatistics;
		private NETChart.NETChart netChartStatistics;

		public DevelopmentOverviewStatisticsControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Sets unit-dependent captions and adds the Blasts column. Blasts has no UserData, so
		/// Clear keeps it and the per-area column scans ignore it.
		/// </summary>
		public override void Initialize(MineSimulator.Forms.SubScreenBase baseForm)
		{
			base.Initialize(baseForm);

			// Column 1 holds the total developed distance, which PrintPeriodicStatistics writes in
			// small distance units.
			netFlexGridPeriodicStatistics.Cols[1].Caption = String.Format(MineSim.OutputPeriodicStatisticsForm_DevDistance_Text,this.BaseForm.ModelData.Settings.SmallDistanceUnitString);

			// Caption is "T" followed by the big distance unit string.
			netFlexGridPeriodicStatistics.Cols["TonKm"].Caption = String.Format("T{0}", this.BaseForm.ModelData.Settings.BigDistanceUnitString);

			// 2010-11-26 Added num of blasts per period. Add custom column
			Column col = netFlexGridPeriodicStatistics.Cols.Add();
			col.Name = "Blasts";
			col.Caption = "Blasts";

			// The chart's Y axis uses the same unit caption as the developed distance column.
			netChartStatistics.ChartArea.AxisY.Text = String.Format(MineSim.OutputPeriodicStatisticsForm_DevDistance_Text,this.BaseForm.ModelData.Settings.SmallDistanceUnitString);

			this.maxSize = netFlexGridPeriodicStatistics.Size;
		}

		/// <summary>
		/// Resets everything LoadData builds, so the next LoadData recalculates from scratch.
		/// </summary>
		public override void Clear()
		{
			this.DevelopmentSections = null;
			this.TonkmVehicles = null;
			this.PeriodicStatisticForDevelopment.Clear();

			this.netChartStatistics.ChartArea.AxisX.ValueLabels.Clear();
			// Two rows keeps only the fixed header rows, dropping all period rows and any Total
			// row.
			this.netFlexGridPeriodicStatistics.Rows.Count = 2;
			SummaryRowAddedForDevelopmentStatistics = false;

			// Removes the per-area columns, which are the only columns given UserData (a
			// ColumnInfo) by PrintPeriodicStatistics.
			for (int i = 1; i < this.netFlexGridPeriodicStatistics.Cols.Count; i++)
			{
				if (this.netFlexGridPeriodicStatistics.Cols[i].UserData != null)
				{
					// Decrementing i after removal re-checks the same index, because the next
					// column has shifted into it; without it adjacent per-area columns would be
					// skipped.
					this.netFlexGridPeriodicStatistics.Cols.Remove(i--);
				}
			}
		}

		/// <summary>
		/// Adds grid rows and statistics for a range of report periods and redraws grid, chart and
		/// total. Does nothing without results or with an empty range.
		/// </summary>
		public override void LoadData(int startPeriod, int endPeriod)
		{
			if (this.ModelData.Results != null)
			{
				// -1 means every period: with ReportPeriods = 5 the range becomes 0..4.
				if (startPeriod == -1)
				{
					endPeriod = this.ModelData.Results.ReportPeriods - 1;
					startPeriod = 0;
				}

				if (startPeriod > endPeriod || endPeriod < 0)
				{
					// Do nothing! 
				}
				else
				{
					// The truck list must exist before CalculateDevelopmentResultForPeriod, which
					// sums ton-km from it.
					CheckAndCreateTonKmVehicles();

					int period;
					Row asRow = null;
					// Removes the old Total row so new period rows follow the last data row
					// instead of the total.
					PrintSummaryRow(this.netFlexGridPeriodicStatistics, true); 

					for (period = startPeriod; period <= endPeriod; period++)
					{
						if (asRow == null)
						{
							asRow = (Row) this.BaseForm.AddPeriod(this.netFlexGridPeriodicStatistics, this.netChartStatistics,
                                true, period, 1);
						}
						else
						{
                            this.BaseForm.AddPeriod(this.netFlexGridPeriodicStatistics, this.netChartStatistics,
                                true, period, 1);
						}
						// Appends this period's statistics in the same order as the rows just
						// added, keeping list index and data row in step.
						CalculateDevelopmentResultForPeriod(period);
					}
					SetSizes();
					// Rewrites every data row from list index 0, starting at the first non-fixed
					// row.
					PrintPeriodicStatistics(this.PeriodicStatisticForDevelopment, 0, this.netFlexGridPeriodicStatistics.Rows.Fixed);
					PrintChartForDevelopment(this.PeriodicStatisticForDevelopment, 0);

					// Rebuilds the Total row at the bottom once all values are in place.
					PrintSummaryRow(this.netFlexGridPeriodicStatistics, false); 

					BaseForm.AdjustChartAxisLabels(this.netChartStatistics);

				}
			}
		}

		/// <summary>
		/// Only ExportResultsToExcel is handled; any other export type returns true without
		/// writing. Returns false when a clipboard error was collected.
		/// </summary>
		public override bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error)
		{
			error = null;

			switch (exportInfo.ExportType)
			{
				case ExportToExcelInfo.ExportTypeEnum.ExportResultsToExcel:
                    Point ptStart = Point.Empty;
					string errMsg = null;
					C1.C1Excel.C1XLBook book = ((C1.C1Excel.C1XLBook)fileObject);
					C1.C1Excel.XLSheet sheet = null;
            
					// Reuses the sheet named after the form if the book already has one, otherwise
					// adds it.
					if (book.Sheets.Contains(this.BaseForm.FormName))
					{
						sheet = book.Sheets[this.BaseForm.FormName];
					}
					else
					{
						sheet = book.Sheets.Add(this.BaseForm.FormName);
					}

					C1.C1Excel.XLCellRange busArea = null;
					C1.C1Excel.XLStyle xlStyle = new C1.C1Excel.XLStyle(sheet.Book);

					// only integer values so far
					xlStyle.Format = C1.C1Excel.XLStyle.FormatDotNetToXL("N0");

					xlStyle.BackColor = exportInfo.BackColor;
					
					// Selects from row 1 (the header row carrying captions) and column 1 to the
					// bottom-right cell, leaving out column 0.
					CellRange cr = netFlexGridPeriodicStatistics.GetCellRange(1, 1, 
						 netFlexGridPeriodicStatistics.Rows.Count - 1, 
						 netFlexGridPeriodicStatistics.Cols.Count - 1);
					netFlexGridPeriodicStatistics.Select(cr);

					// The grid is copied through the clipboard; on failure the error names the
					// window holding the clipboard, if any.
					if(!netFlexGridPeriodicStatistics.CopyWithHeaders(out errMsg))
					{
						string owner = ClipboardUtil.GetOpenClipboardWindowText();
						error += String.Format("Clipboard error:{0}. Lock from:{1}\n", 
							errMsg, (owner == null ? "None" : owner));
					}
					else
					{
						// copy from clipboard to excel
						ptStart = BaseForm.PasteData(sheet, 1, 0, null, true);
						// The point returned by PasteData is used as the last row (Y) and last
						// column (X) of the pasted block, which starts at row 1, column 0.
						busArea = new C1.C1Excel.XLCellRange(sheet, 1, 
							ptStart.Y, 0, ptStart.X);
						busArea.Style = xlStyle;
					}

					// add header
					busArea = new C1.C1Excel.XLCellRange(sheet, 0, 0, 0, ptStart.X);
					sheet.MergedCells.Add(busArea);
					busArea.Style = exportInfo.StyleCaption;
					sheet[0,0].Value = "New setup";

					BaseForm.AutoSizeColumns(sheet, 0, ptStart.X );

					break;

				default:
					break;
			}

			if (String.IsNullOrEmpty(error))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Shows the configured currency in the Costs caption.
		/// </summary>
		public override void RefreshCaptions()
		{
			this.netFlexGridPeriodicStatistics.Cols["Costs"].Caption 
				= string.Format(MineSim.OutputPeriodicStatisticsForm_TotalCosts_Text, this.ModelData.Settings.Currency);
		}

		/// <summary>
		/// Clears the statistics list and recalculates every available report period. A period that
		/// throws has its message written to the console and the loop goes on with the next one.
		/// </summary>
		private void CalculateResults()
		{
			LayoutData layoutData = null;

			this.PeriodicStatisticForDevelopment.Clear();

			if (this.BaseForm.ModelData.Results != null)
			{
				layoutData = this.BaseForm.ModelData.Results.Layout;
			}

			if (layoutData != null)
			{
				DateTime vehicleStartDate = DateTime.MinValue;
                // This local list shadows the field and is only tested for null here.
                List<SectionData> DevelopmentSections = layoutData.FindDevelopmentSubSections();
                if (DevelopmentSections != null)
				{
					for (int i = 0; i < this.BaseForm.ReportPeriodsAvailable; i++)
					{
						try
						{
							CalculateDevelopmentResultForPeriod(i);
						}
						catch (Exception x)
						{
							Console.WriteLine(x.Message);
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes an existing Total row, then, unless removeOnly is set, sums each column into a
		/// new Total row at the bottom.
		/// </summary>
		private void PrintSummaryRow(C1.Win.C1FlexGrid.C1FlexGrid grid, bool removeOnly)
		{
			if (SummaryRowAddedForDevelopmentStatistics)
			{
				// Scans from the bottom for the row tagged "Total" in UserData; rows 0 to 2 are
				// not examined.
				for (int i = grid.Rows.Count - 1; i > 2; i--)
				{
					if (grid.Rows[i].UserData != null && grid.Rows[i].UserData is string)
					{
						try
						{
							string s = (string)grid.Rows[i].UserData;
							if (s == "Total")
							{
								grid.Rows.Remove(i);
								break;
							}
						}
						catch
						{
						}
					}
				}
				SummaryRowAddedForDevelopmentStatistics = false;
			}
			if (removeOnly)
			{
				return;
			}
			// A total is built only when at least one data row exists below the two fixed rows.
			if (this.netFlexGridPeriodicStatistics.Rows.Count > 2)
			{
                ColumnInfo ci = null;
				for (int col = 1; col < this.netFlexGridPeriodicStatistics.Cols.Count; col++)
				{
                    if(this.netFlexGridPeriodicStatistics.Cols[col].UserData != null)
                    {
						ci = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[col].UserData;
						// Per-area columns whose ColumnInfo.Value is 0 are left out of the total.
						if(ci.Value == 0)
						{
							// ignore 
							continue;
						}
                    }


					if (this.netFlexGridPeriodicStatistics.Cols[col].Name != "AverageHeaders")
					{
						// skip column with number of headings, only meaningful per section
						this.netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Sum,
							-1, -1, col, "Total");
					}
				}

				// If the total row was not placed last, it sits at row 2, the first row after the
				// fixed rows, and is moved to the bottom.
				if (this.netFlexGridPeriodicStatistics.Rows[this.netFlexGridPeriodicStatistics.Rows.Count - 1].Caption != "Total")
				{
					this.netFlexGridPeriodicStatistics.Rows.Move(2, this.netFlexGridPeriodicStatistics.Rows.Count - 1);	// move Total row fromthe end to first
					this.netFlexGridPeriodicStatistics.Rows[this.netFlexGridPeriodicStatistics.Rows.Count - 1].Caption = "Total";
				}
				// Tagging the row lets the next PrintSummaryRow call find and remove it.
				this.netFlexGridPeriodicStatistics.Rows[this.netFlexGridPeriodicStatistics.Rows.Count - 1].UserData = "Total";

				this.netFlexGridPeriodicStatistics.AutoSizeCols();
				
				this.netFlexGridPeriodicStatistics.OnRowColChanged(0);
			}
			SummaryRowAddedForDevelopmentStatistics = true;
		}

		/// <summary>
		/// Writes statistics entries from startPeriod on into grid rows from startRowIndex on,
		/// adding per-area columns as new areas appear, then redraws the chart. An empty list hides
		/// the chart instead.
		/// </summary>
		private void PrintPeriodicStatistics(List<StatisticsData4DevAndProd> periodicStatistic, int startPeriod, int startRowIndex)
		{
			AreaInfoForStatistics infoPerArea = null;

			if (periodicStatistic.Count > 0)
			{
				int j;
				int i;
				StatisticsData4DevAndProd statistic4Prod = null;
				Row aRow = null;
				Column col = null;
                ColumnInfo columnInfo = null;
                // 2010-11-26/2010-11-29 --Added number of blasts
                ValueInfo blastCountInfo = null;

				for (int period = startPeriod; period < periodicStatistic.Count; period++)
				{
					// Entry period goes to row startRowIndex + (period - startPeriod), so list and
					// rows must match one to one.
					aRow = this.netFlexGridPeriodicStatistics.Rows[startRowIndex + period - startPeriod];
					statistic4Prod = periodicStatistic[period];

					// 2010-01-14/2010-01-28 Output small units instead of meters
					aRow[1] = BaseForm.ModelData.Settings.Convert2SmallDistanceFromMeters(statistic4Prod.TotalAmount);

					for (i = 0; i < statistic4Prod.AmountPerArea.Count; i++)
					{
						infoPerArea = statistic4Prod.AmountPerArea[i];
						// Areas with no positive distance get no value and create no column.
						if (infoPerArea.Val > 0)
						{
							col = null;
							// I don't know how fast FindCol is so I just find it myself ...
							for (j = 1; j < this.netFlexGridPeriodicStatistics.Cols.Count; j++)
							{
                                // 2011-08-25 Check for number of faces at end of period
                                columnInfo = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[j].UserData;
                                // Matches columns by info type, so face columns are skipped while
                                // developed-distance columns are searched.
                                if (columnInfo != null && columnInfo.Value == (int)infoPerArea.InfoType)
                                {
                                    if (columnInfo.MineArea == infoPerArea.Area)
                                    {
                                        col = this.netFlexGridPeriodicStatistics.Cols[j];
                                        break;
                                    }
                                    // Columns of one type stay sorted by area: a new area is
                                    // inserted before the first column with a larger area. With
                                    // area 3 added first and area 1 later, the order ends as 1, 3.
                                    if (columnInfo.MineArea > infoPerArea.Area)
                                    {
                                        // insert small->big before
                                        col = this.netFlexGridPeriodicStatistics.Cols.Insert(j);
                                        col.Format = "N0";
                                        col.UserData = new ColumnInfo(infoPerArea.Area, (int)infoPerArea.InfoType);
										col.Caption = String.Format("Area {0}", infoPerArea.Area);
										break;
									}
								}
							}
							if (col == null)
							{
								// small->big after "Costs"
                                col = this.netFlexGridPeriodicStatistics.Cols.Insert(this.netFlexGridPeriodicStatistics.Cols["Costs"].SafeIndex);
								col.Format = "N0";	// only integer values for distances
								col.UserData = new ColumnInfo(infoPerArea.Area, (int)infoPerArea.InfoType);
								col.Caption = String.Format("Area {0}", infoPerArea.Area);
							}

							// 2010-01-14/2010-01-28 Output small units instead of meters
							aRow[col.SafeIndex] = (int)BaseForm.ModelData.Settings.Convert2SmallDistanceFromMeters(infoPerArea.Val);		// No decimals
						}
					}

					// AverageHeaders = Number of main faces in a section during a year
					if (statistic4Prod.AverageHeadings.Count == 0)
					{
						aRow["AverageHeaders"] = 0;
					}
					else
					{
						// The AverageHeaders column shows the all-area value; per-area face
						// columns are searched from its index onward.
						aRow["AverageHeaders"] = statistic4Prod.AverageHeadingsForAllAreas;

						int startIndex = this.netFlexGridPeriodicStatistics.Cols["AverageHeaders"].SafeIndex;

						for (i = 0; i < statistic4Prod.AverageHeadings.Count; i++)
						{
							infoPerArea = statistic4Prod.AverageHeadings[i];
							if (infoPerArea.Val > 0)
							{
								col = null;
								// I don't know how fast FindCol is so I just find it myself ...
								for (j = startIndex; j < this.netFlexGridPeriodicStatistics.Cols.Count; j++)
								{
									// 2011-08-25 Check for number of faces at end of period
									columnInfo = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[j].UserData;
									if (columnInfo != null && columnInfo.Value == (int)infoPerArea.InfoType)
									{
										if (columnInfo.MineArea == infoPerArea.Area)
										{
											col = this.netFlexGridPeriodicStatistics.Cols[j];
											break;
										}
										if (columnInfo.MineArea > infoPerArea.Area)
										{
											// insert small->big before
											col = this.netFlexGridPeriodicStatistics.Cols.Insert(j);
											col.Format = "N0";
											col.UserData = new ColumnInfo(infoPerArea.Area, (int)infoPerArea.InfoType);
											col.Caption = String.Format("Area {0}", infoPerArea.Area);
											break;
										}
									}
								}
								if (col == null)
								{
									// small->big before "TonKm"
                                    col = this.netFlexGridPeriodicStatistics.Cols.Insert(this.netFlexGridPeriodicStatistics.Cols["TonKm"].SafeIndex);
									col.Format = "N0";
									col.UserData = new ColumnInfo(infoPerArea.Area, (int)infoPerArea.InfoType);
									col.Caption = String.Format("Area {0}", infoPerArea.Area);
								}

								aRow[col.SafeIndex] = infoPerArea.Val;
							}
						}
					}

					aRow["Costs"] = statistic4Prod.TotalCost;

					int index = this.netFlexGridPeriodicStatistics.Cols["Tonkm"].SafeIndex;
					// Ton-km are converted from metric tonne-kilometres to the configured unit.
					aRow[index] = BaseForm.ModelData.Settings.Convert2TonneDistanceFromMetricTonneKm(statistic4Prod.TonKm);

                    // 2010-10-18/2010-11-29 Added numer of blasts per period
                    if (BaseForm.ModelData.Results.Layout.StatisticsBlastsPerPeriod != null)
                    {
                        // The row's UserData is used as its report period number to look up that
                        // period's blast count; no match leaves Blasts empty.
                        int reportPeriod = (int)aRow.UserData;
                        blastCountInfo = BaseForm.ModelData.Results.Layout.StatisticsBlastsPerPeriod.Find(v => v.Period == reportPeriod);
                        if (blastCountInfo != null)
                        {
                            aRow["Blasts"] = blastCountInfo.Value;
                        }
                    }

				}
				PrintChartForDevelopment(periodicStatistic, startPeriod);
			}
			else
			{
				this.netChartStatistics.Visible = false;
			}

		}

		/// <summary>
		/// Fills chart group 0 with summed developed distance and group 1 with summed faces,
		/// counting only areas whose grid column is checked as active.
		/// </summary>
		private void PrintChartForDevelopment(List<StatisticsData4DevAndProd> periodicStatistic, int startPeriod)
		{
			// includes StartPeriod...
			int lengthChartArray = periodicStatistic.Count - startPeriod;
			// Array length counts entries from startPeriod on: Count = 4 and startPeriod = 2 give
			// 2 points.
			int[] chartXAxisForDevelopment = new int[lengthChartArray];
			double[] chartDevelopedDistanceForDevelopment = new double[lengthChartArray];
			double[] chartNumOfFacesForDevelopment = new double[lengthChartArray];

			this.netChartStatistics.SuspendLayout();

			if (periodicStatistic.Count > 0)
			{
				for (int i = startPeriod; i < periodicStatistic.Count; i++)
				{
					// X values are 1-based period numbers, so the example gives X = {3, 4}.
					chartXAxisForDevelopment[i - startPeriod] = i + 1; 
				}

				// add all kind of subtotal values to chart, depending on what the user has setup
				//
				ColumnInfo cInfo = null;
				// here the key is Area;
                Dictionary<int, bool> developmentDistanceConsidered = new Dictionary<int, bool>();
                Dictionary<int, bool> facesConsidered = new Dictionary<int,bool>();
				// take all column headers for num of different infos
				for (int i = 1; i < this.netFlexGridPeriodicStatistics.Cols.Count; i++)
				{
					if (this.netFlexGridPeriodicStatistics.Cols[i].UserData != null)
					{
						cInfo = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[i].UserData;
						switch ((AreaInfoForStatistics.InfoTypeEnum)cInfo.Value)
						{
							case AreaInfoForStatistics.InfoTypeEnum.DevelopedDistance:
                                developmentDistanceConsidered.Add(cInfo.MineArea, cInfo.Active);
								break;
							case AreaInfoForStatistics.InfoTypeEnum.Faces:
								facesConsidered.Add(cInfo.MineArea, cInfo.Active);
								break;
							default:
								// skip, other InfoTypes are not relevant here...
								break;
						}
					}
				}
				for (int i = startPeriod; i < periodicStatistic.Count; i++)
				{
					for (int areaIx = 0; areaIx < periodicStatistic[i].AmountPerArea.Count; areaIx++)
					{
						// add value if user consider total for this type of info...
						bool considered;
						if(developmentDistanceConsidered.TryGetValue(periodicStatistic[i].AmountPerArea[areaIx].Area, out considered) && considered)
						{
							// Raw Val values are summed here, not the small-unit values shown in
							// the grid.
							chartDevelopedDistanceForDevelopment[i - startPeriod] += periodicStatistic[i].AmountPerArea[areaIx].Val;
						}
					}
					for (int areaIx = 0; areaIx < periodicStatistic[i].AverageHeadings.Count; areaIx++)
					{
						// add value if user consider total for this type of info...
						if (facesConsidered[periodicStatistic[i].AverageHeadings[areaIx].Area] == true)
						{
							chartNumOfFacesForDevelopment[i - startPeriod] += periodicStatistic[i].AverageHeadings[areaIx].Val;
						}
					}
				}
				//
				// end of validation...

				this.netChartStatistics.Visible = true;

				// With a later start period the new points are appended to the existing series;
				// the X maximum becomes point count + startPeriod + 0.2, e.g. 2 points from period
				// 3 gives 5.2.
				if ((startPeriod > 0))
				{
					for (int i = 0; i < chartXAxisForDevelopment.Length; i++)
					{
						this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].X.Add(chartXAxisForDevelopment[i]);
						this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Y.Add(chartDevelopedDistanceForDevelopment[i]);

						this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].X.Add(chartXAxisForDevelopment[i]);
						this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Y.Add(chartNumOfFacesForDevelopment[i]);
					}
					this.netChartStatistics.ChartArea.AxisX.Max = chartXAxisForDevelopment.Length + startPeriod + 0.2;
				}
				else
				{
					// From period 0 the series data is replaced entirely, and the X maximum is the
					// point count plus 0.2, e.g. 5 periods give 5.2, leaving a small margin after
					// the last point.
					this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(chartXAxisForDevelopment);
					this.netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(chartDevelopedDistanceForDevelopment);

					this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].X.CopyDataIn(chartXAxisForDevelopment);
					this.netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Y.CopyDataIn(chartNumOfFacesForDevelopment);

					// 2010-10-25 Do not clear previous values if we make another call here, only setup for a new zero based axis
					this.netChartStatistics.ChartArea.AxisX.Max = chartXAxisForDevelopment.Length + 0.2;
				}   
			}
			else
			{
				this.netChartStatistics.Visible = false;
			}

			this.netChartStatistics.ResumeLayout();
		}

		/// <summary>
		/// Computes one period's statistics and appends them to PeriodicStatisticForDevelopment:
		/// developed distance per area, vehicle cost, heading counts per area and truck ton-km.
		/// </summary>
		private void CalculateDevelopmentResultForPeriod(int period)
		{
			LayoutData layoutData = this.ModelData.Results.Layout;
			DateTime periodStartDate;
			DateTime periodEndDate; 
			StatisticsData4DevAndProd periodicStatisticForDevelopment = null;
			SectionData subSection = null;
			double amount;
			int phIx;
			int n = 0;
			double numberOfDays;
			AreaInfoForStatistics amountPerArea = null;

			periodStartDate = this.ModelData.Results.PeriodStartDates[period];
			// A period ends at the next period's start date; the last period ends at the
			// simulation end date.
			if (this.ModelData.Results.PeriodStartDates.Count > (period + 1))
			{
				periodEndDate = this.ModelData.Results.PeriodStartDates[period + 1];
			}
			else
			{
				periodEndDate = this.ModelData.Results.Settings.SimEndDate;
			}
			periodicStatisticForDevelopment = new StatisticsData4DevAndProd(periodStartDate, periodEndDate);
			// The entry is added before it is filled, so it stays in the list even if a later step
			// throws.
			this.PeriodicStatisticForDevelopment.Add(periodicStatisticForDevelopment);

			ActiveFacesAtReportPeriodInfo activeFacesAtReportPeriodInfo = null;
			if (this.ModelData.Results.Layout.ActiveFacesAtEndOfReportPeriods != null)
			{
				activeFacesAtReportPeriodInfo = this.ModelData.Results.Layout.ActiveFacesAtEndOfReportPeriods.Find(delegate(ActiveFacesAtReportPeriodInfo a)
					{
						return a.ReportPeriod == period;
					});
			}
			if (activeFacesAtReportPeriodInfo != null)
			{
				// Keeps the face IDs active at period end for the double-click dialog.
				periodicStatisticForDevelopment.ActiveFaceIDsAtEndOfPeriod = activeFacesAtReportPeriodInfo.ActiveFaceIDs;
			}


			// development statistics
			this.DevelopmentSections = layoutData.FindDevelopmentSubSections();
			if (this.DevelopmentSections == null)
			{
				this.DevelopmentSections = new List<SectionData>();
			}
			for (int i = 0; i < this.DevelopmentSections.Count; i++)
			{
				subSection = this.DevelopmentSections[i];
				if (subSection.StatisticPeriodicLengthDone != null)
				{
					amount = 0.0;

					// Finds the first entry whose Period is at least the requested one; this
					// relies on the entries being ordered by Period.
					for (n = 0; n < subSection.StatisticPeriodicLengthDone.Count; n++)
					{
						if (subSection.StatisticPeriodicLengthDone[n].Period >= period)
						{
							break;
						}
					}
					// Only an exact period match counts: with entry periods {0, 2, 3} and period 1
					// the search stops at period 2 and adds nothing.
					if (n < subSection.StatisticPeriodicLengthDone.Count
						&& subSection.StatisticPeriodicLengthDone[n].Period == period)
					{
						amount = subSection.StatisticPeriodicLengthDone[n].Value;
						periodicStatisticForDevelopment.TotalAmount += amount;

						// Distances of subsections in the same area are merged into one per-area
						// entry.
						amountPerArea = periodicStatisticForDevelopment.FindAreaInfoForAmount(subSection.Area);
						if (amountPerArea == null)
						{
							amountPerArea = new AreaInfoForStatistics(subSection.Area, amount, AreaInfoForStatistics.InfoTypeEnum.DevelopedDistance);
							periodicStatisticForDevelopment.AmountPerArea.Add(amountPerArea);
						}
						else
						{
							amountPerArea.Val += amount;
						}
					}
				}
			}

			if (this.ModelData.Results.Vehicles != null)
			{
				for (int i = 0; i < this.ModelData.Results.Vehicles.Count; i++)
				{
					// Vehicles whose cost array does not reach this period add nothing.
					if (this.ModelData.Results.Vehicles[i].OutputCost.PeriodicTotalCost != null
						&& this.ModelData.Results.Vehicles[i].OutputCost.PeriodicTotalCost.Length > period)
					{
						periodicStatisticForDevelopment.TotalCost += this.ModelData.Results.Vehicles[i].OutputCost.PeriodicTotalCost[period];
					}
				}
			}

            if (this.ModelData.Results.Layout.StatisticDateStatistics != null)
			{
				double[] searchIntervall;
				List<StatisticInfo> statistics;
                // Period bounds are expressed as seconds since simulation start, the units the
                // statistics search takes.
                searchIntervall = new double[]{(periodStartDate - this.ModelData.Results.Settings.SimStartDate).TotalSeconds,
                    (periodEndDate - this.ModelData.Results.Settings.SimStartDate).TotalSeconds};

				numberOfDays = (searchIntervall[1] - searchIntervall[0]) / Simulator.SecondsPerDay;
				// Collects NoOfHeadings statistics inside the interval; Int32.MinValue is passed
				// as the subtype argument.
				statistics = this.ModelData.Results.Layout.StatisticDateStatistics.FindStatistics(searchIntervall[0], searchIntervall[1],
					StatisticInfo.StatTypeEnum.NoOfHeadings, Int32.MinValue);
				if(statistics != null)
				{
					for (int j = 0; j < statistics.Count; j++)
					{
						if (statistics[j].Data > 0.0)
						{
							// The statistic's SubType is used as the area key, summing entries of
							// the same area.
							amountPerArea = periodicStatisticForDevelopment.FindAreaInfoForAverageHeadings(statistics[j].SubType);
							if (amountPerArea == null)
							{
								amountPerArea = new AreaInfoForStatistics(statistics[j].SubType, statistics[j].Data, AreaInfoForStatistics.InfoTypeEnum.Faces);
								periodicStatisticForDevelopment.AverageHeadings.Add(amountPerArea);
							}
							else
							{
								amountPerArea.Val += statistics[j].Data;
							}
						}
					}
					periodicStatisticForDevelopment.AverageHeadings.OrderBy(o => o.Area);
					for (int i = 0; i < periodicStatisticForDevelopment.AverageHeadings.Count; i++)
					{
						// Each area's sum is divided by the entry's TotalDaysInPeriod; a sum of 60
						// over 30 gives 2.
						periodicStatisticForDevelopment.AverageHeadings[i].Val /= periodicStatisticForDevelopment.TotalDaysInPeriod;
					}
				}
			}

			// tonKm
			double tonKm = 0;
			// A null truck list gives zero ton-km; trucks whose list does not reach this period
			// are skipped.
			for (int i = 0; this.TonkmVehicles != null && i < this.TonkmVehicles.Count; i++)
			{
				if (this.TonkmVehicles[i].Type == MineVehicle.VehicleTypeEnum.Truck 
					&& ((TruckVehicle)this.TonkmVehicles[i]).StatisticTonKmPerPeriod.Count > period)
				{
					tonKm += ((TruckVehicle)this.TonkmVehicles[i]).StatisticTonKmPerPeriod[period];
				}
			}
			periodicStatisticForDevelopment.TonKm = tonKm;
		}

		/// <summary>
		/// Builds the truck list only once; it stays null while results or vehicles are missing, so
		/// a later call tries again.
		/// </summary>
		private void CheckAndCreateTonKmVehicles()
		{
			if (TonkmVehicles == null)
			{
				if (this.ModelData.Results != null && this.ModelData.Results.Vehicles != null)
				{
					TonkmVehicles = new List<MineVehicle>();
					for (int i = 0; i < this.ModelData.Results.Vehicles.Count; i++)
					{
						if (this.ModelData.Results.Vehicles[i].Type == MineVehicle.VehicleTypeEnum.Truck)
						{
							TonkmVehicles.Add(this.ModelData.Results.Vehicles[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Grid gets at most half the remaining height; the chart fills the rest below it.
		/// </summary>
		private void SetSizes()
		{
			Size sz = this.ClientSize;
			sz.Height -= this.netFlexGridPeriodicStatistics.Top + 16;
			// To have a grid that is half the form height
			sz.Height /= 2;
			sz.Width -= 2 * this.netFlexGridPeriodicStatistics.Left;
			this.netFlexGridPeriodicStatistics.SetMaximumSize(sz);
			this.netFlexGridPeriodicStatistics.OnRowColChanged(0);

			// Chart starts 8 pixels below the grid and ends 16 pixels above the control's bottom
			// edge.
			this.netChartStatistics.Top = this.netFlexGridPeriodicStatistics.Bottom + 8;
			this.netChartStatistics.Height = this.Height - this.netChartStatistics.Top - 16;
		}

		/// <summary>
		/// Draws a check box over header row 1 of each per-area column to show whether it counts in
		/// the chart.
		/// </summary>
		private void netFlexGridPeriodicStatistics_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
		{
			// Show active/not active for added columns
			if (e.Row == 1)
			{
				// Draws the normal cell first so the box sits on top of the usual background and
				// text.
				e.DrawCell();
				object userData = this.netFlexGridPeriodicStatistics.Cols[e.Col].UserData;
				if (userData != null)
				{
					ColumnInfo ci = (ColumnInfo)userData;
                    Rectangle rc = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
					int left = rc.Left;
                    // try: always align center
					if (rc.Width > 12)
					{
						// Centres the 12-pixel box in cells wider than 12: left 100, width 80
						// gives 100 + 40 - 6 = 134; narrower cells put it at the left edge.
						left = rc.Left + rc.Width / 2 - 6;
					}
					ControlPaint.DrawCheckBox(e.Graphics, left, rc.Top + 1, 12, 12, (ci.Active ? ButtonState.Checked : ButtonState.Normal));
					// Marks the cell drawn so the grid does not paint over the box.
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Clicking row 1 of a per-area column toggles whether that area is summed in the chart;
		/// any mouse button triggers it.
		/// </summary>
		private void netFlexGridPeriodicStatistics_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.netFlexGridPeriodicStatistics.MouseRow == 1)
			{
				object userData = this.netFlexGridPeriodicStatistics.Cols[this.netFlexGridPeriodicStatistics.MouseCol].UserData;
				if (userData != null)
				{
					ColumnInfo ci = (ColumnInfo)userData;
					ci.Active = !ci.Active;
					this.netFlexGridPeriodicStatistics.Refresh();

					// And refresh chart - partially based on PrintPeriodicStatistics and PrintChartForDevelopment
					PrintChartForDevelopment(this.PeriodicStatisticForDevelopment, 0);
				}
			}
		}


		/// <summary>
		/// Double-clicking a period caption in column 0 opens a dialog listing the faces active at
		/// the end of that period. Any exception is swallowed; the Total row's string UserData
		/// fails the int cast and ends up there, so nothing opens.
		/// </summary>
		private void netFlexGridPeriodicStatistics_DoubleClick(object sender, EventArgs e)
		{
            int mouseRow = this.netFlexGridPeriodicStatistics.MouseRow;
            try
            {
                if (this.netFlexGridPeriodicStatistics.MouseCol == 0
                    && mouseRow >= this.netFlexGridPeriodicStatistics.Rows.Fixed
                    && mouseRow < this.netFlexGridPeriodicStatistics.Rows.Count)
                {
                    // Row UserData holds the period number. The row position after the fixed
                    // rows is the index into PeriodicStatisticForDevelopment.
                    int period = (int)this.netFlexGridPeriodicStatistics.Rows[mouseRow].UserData;
                    StatisticsData4DevAndProd stats = this.PeriodicStatisticForDevelopment[mouseRow - this.netFlexGridPeriodicStatistics.Rows.Fixed];

                    List<SectionData> sections = new List<SectionData>();
                    if (stats.ActiveFaceIDsAtEndOfPeriod != null)
                    {
                        SectionData sectData = null;
                        for (int i = 0; i < stats.ActiveFaceIDsAtEndOfPeriod.Count; i++)
                        {
                            // Face IDs that no longer resolve to a subsection are skipped; the
                            // dialog opens only if at least one remains.
                            sectData = ModelData.Results.Layout.FindSubSection(stats.ActiveFaceIDsAtEndOfPeriod[i]);
                            if (sectData != null)
                            {
                                sections.Add(sectData);
                            }
                        }
                        if (sections.Count > 0)
                        {
                            string title = String.Format("Active headings at {0}",
                                ((period == this.ModelData.Results.ReportPeriods - 1) ? this.ModelData.Results.Settings.SimEndDate : this.ModelData.Results.PeriodStartDates[period + 1]));
                            MineSimulator.Dialog_boxes.ActiveHeadingsForm ahForm
                                = new Dialog_boxes.ActiveHeadingsForm(title, this.ModelData, sections);
                            ahForm.ShowDialog(this);
                        }
                    }
                }
            }
            catch
            {
            }
		}

		/// <summary>
		/// Re-lays out grid and chart on every resize; axis labels are adjusted only once BaseForm
		/// is set, since Resize can fire before Initialize.
		/// </summary>
		private void DevelopmentOverviewStatisticsControl_Resize(object sender, EventArgs e)
		{
			SetSizes();
			if ((this.BaseForm != null) && (this.netChartStatistics != null))
			{
				this.BaseForm.AdjustChartAxisLabels(this.netChartStatistics);
			}
		}


		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevelopmentOverviewStatisticsControl));
			this.netFlexGridPeriodicStatistics = new NETFlexGrid.NETFlexGrid();
			this.netChartStatistics = new NETChart.NETChart();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).BeginInit();
			this.SuspendLayout();
			this.netFlexGridPeriodicStatistics.AllowEditing = false;
			this.netFlexGridPeriodicStatistics.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridPeriodicStatistics.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridPeriodicStatistics.AutoAdjustSize = false;
			this.netFlexGridPeriodicStatistics.AutoClipboard = true;
			this.netFlexGridPeriodicStatistics.ColumnInfo = resources.GetString("netFlexGridPeriodicStatistics.ColumnInfo");
			this.netFlexGridPeriodicStatistics.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.netFlexGridPeriodicStatistics.EnableContextMenu = true;
			this.netFlexGridPeriodicStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netFlexGridPeriodicStatistics.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridPeriodicStatistics.Location = new System.Drawing.Point(0, 0);
			this.netFlexGridPeriodicStatistics.Name = "netFlexGridPeriodicStatistics";
			this.netFlexGridPeriodicStatistics.Rows.Count = 2;
			this.netFlexGridPeriodicStatistics.Rows.DefaultSize = 19;
			this.netFlexGridPeriodicStatistics.Rows.Fixed = 2;
			this.netFlexGridPeriodicStatistics.Size = new System.Drawing.Size(972, 205);
			this.netFlexGridPeriodicStatistics.StyleInfo = resources.GetString("netFlexGridPeriodicStatistics.StyleInfo");
			this.netFlexGridPeriodicStatistics.TabIndex = 18;
			this.netFlexGridPeriodicStatistics.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridPeriodicStatistics_OwnerDrawCell);
			this.netFlexGridPeriodicStatistics.DoubleClick += new System.EventHandler(this.netFlexGridPeriodicStatistics_DoubleClick);
			this.netFlexGridPeriodicStatistics.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridPeriodicStatistics_MouseUp);
			this.netChartStatistics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.netChartStatistics.BackColor = System.Drawing.Color.Transparent;
			this.netChartStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netChartStatistics.Location = new System.Drawing.Point(0, 211);
			this.netChartStatistics.Name = "netChartStatistics";
			this.netChartStatistics.PropBag = resources.GetString("netChartStatistics.PropBag");
			this.netChartStatistics.ShowStackedTooltip = false;
			this.netChartStatistics.ShowType = NETChart.NETChart.ShowTypes.All;
			this.netChartStatistics.Size = new System.Drawing.Size(970, 191);
			this.netChartStatistics.TabIndex = 19;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.netFlexGridPeriodicStatistics);
			this.Controls.Add(this.netChartStatistics);
			this.Name = "DevelopmentOverviewStatisticsControl";
			this.Size = new System.Drawing.Size(973, 405);
			this.Resize += new System.EventHandler(this.DevelopmentOverviewStatisticsControl_Resize);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
