/*
 * Shows a summary tab of simulation results: cost and production totals, a per-vehicle table and a
 * table of activity wait times summed over development faces. LoadData and ProcessDataRequired run
 * the same chain. CalculateResults fills the private totals from ModelData.Results, PrintData
 * formats them into labels and rebuilds the vehicle grid, and PrintActivityWaitTimes rebuilds the
 * wait-time grid and stacks the vehicle panel beneath it. Weights and distances are kept in kilos
 * and meters and converted to display units only while printing, so a unit-system change just
 * reprints. SetPanelSize fits the vehicle grid to the room left below its panel, and ExportData
 * writes both grids into one Excel sheet through the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NETFlexGrid;
using WeifenLuo.WinFormsUI.Docking;
using SimDataStorage;

using SyvoLia.Baseclasses;
using C1.C1Excel;
using C1.Win.C1FlexGrid;

namespace MineSimulator.Forms
{
	/// <summary>
	/// Total cost overview form
	/// </summary>
	public class TotalCostOverviewForm : SubScreenBase
	{
		#region variables
        /// <summary>The total vehicle cost</summary>
		private double TotalVehicleCost;

		/// <summary>The total vehicle cost excluding investment</summary>
		private double TotalVehicleCostNotInvestment;

		/// <summary>The total material cost</summary>
		private double TotalMaterialCost;

		/// <summary>The total work hours</summary>
		private double TotalWorkHours;

		/// <summary>The total ore hauled kilo</summary>
		private double TotalOreHauledKilos;

		/// <summary>The total waste hauled kilo</summary>
		private double TotalWasteHauledKilos;

		/// <summary>The total meters done</summary>
		private double TotalMetersDone;

        /// <summary>The rounds done</summary>
		private int RoundsDone;

		/// <summary>Original control size</summary>
		private System.Drawing.Size OriginalTableSize = Size.Empty;

		/// <summary>
		/// minimum designed height for the two panels (cost and production summary)
		/// </summary>
		private int MinimumPanelHeight;
		#endregion variables

		#region controls
		/// <summary>The LabelRoundsDoneValue</summary>
		private System.Windows.Forms.Label labelRoundsDoneValue;
		/// <summary>The label LabelRoundsDone</summary>
		private System.Windows.Forms.Label labelRoundsDone;
		/// <summary>the PanelVehicleSummary</summary>
		private ExtendedPanel.ExtendedPanel panelVehicleSummary;
        /// <summary>ActivityWaitTimes panel</summary>
		private ExtendedPanel.ExtendedPanel panelActivityWaitTimes;
		/// <summary>The label for activity wait times</summary>
		private System.Windows.Forms.Label labelActivityWaitTimesCaption;
		/// <summary>The wait times grid control</summary>
		private NETFlexGrid.NETFlexGrid netFlexGridWaitTimes;
		/// <summary>Unused label</summary>
		private System.Windows.Forms.Label label1;
		/// <summary>Unused label</summary>
		private System.Windows.Forms.Label label2;
		/// <summary>Unused label</summary>
		private System.Windows.Forms.Label label3;
		/// <summary>Unused label</summary>
		private System.Windows.Forms.Label label4;
		/// <summary>The cost summary panel</summary>
		private ExtendedPanel.ExtendedPanel panelCostSummary;
		/// <summary>The LabelTotalVehicleCostValue</summary>
		private System.Windows.Forms.Label labelTotalVehicleCostValue;
		/// <summary>The LabelTotalVehicleCost</summary>
		private System.Windows.Forms.Label labelTotalVehicleCost;
		/// <summary>The label LabelTotalVehicleCostExclInvestment</summary>
		private System.Windows.Forms.Label labelTotalVehicleCostExclInvestment;
		/// <summary>The label LabelTotalVehicleCostExclInvestmentValue</summary>
		private System.Windows.Forms.Label labelTotalVehicleCostExclInvestmentValue;
		/// <summary>The  LabelTotalCost</summary>
		private System.Windows.Forms.Label labelTotalCost;
		/// <summary>The  LabelTotalCostValue</summary>
		private System.Windows.Forms.Label labelTotalCostValue;
		/// <summary>The  LabelTotalMaterialCostValue</summary>
		private System.Windows.Forms.Label labelTotalMaterialCostValue;
		/// <summary>The LabelTotalMaterialCost</summary>
		private System.Windows.Forms.Label labelTotalMaterialCost;
		/// <summary>The LabelTotalWasteHauledFromFaces</summary>
		private System.Windows.Forms.Label labelTotalWasteHauledFromFaces;
		/// <summary>The LabelTotalWasteHauledFromFacesValue</summary>
		private System.Windows.Forms.Label labelTotalWasteHauledFromFacesValue;
		/// <summary>The LabelTotalOreHauledFromFaces</summary>
		private System.Windows.Forms.Label labelTotalOreHauledFromFaces;
		/// <summary>The LabelTotalOreHauledFromFacesValue</summary>
		private System.Windows.Forms.Label labelTotalOreHauledFromFacesValue;
		/// <summary>Summary panel for production</summary>
		private ExtendedPanel.ExtendedPanel panelProductionSummary;
		/// <summary>Label for production summary</summary>
		private System.Windows.Forms.Label labelProductionSummaryCaption;
		/// <summary>Label for vehicle summary</summary>
		private System.Windows.Forms.Label labelVehicleSummaryCaption;
		/// <summary>Grid for vehicle summary</summary>
		private NETFlexGrid.NETFlexGrid netFlexGridVehicleSummary;
        /// <summary>The label LabelTotalVehicleHours</summary>
		private System.Windows.Forms.Label labelTotalVehicleHours;
		/// <summary>The label LabelTotalCostPerVehicleHour</summary>
		private System.Windows.Forms.Label labelTotalCostPerVehicleHour;
		/// <summary>The label LabelTotalVehicleHoursValue</summary>
		private System.Windows.Forms.Label labelTotalVehicleHoursValue;
		/// <summary>The label LabelTotalCostPerVehicleHourValue</summary>
		private System.Windows.Forms.Label labelTotalCostPerVehicleHourValue;
		/// <summary>The label LabelTotalSummaryCaption</summary>
		private System.Windows.Forms.Label labelTotalSummaryCaption;
		/// <summary>The  LabelTotalDistanceDone</summary>
		private System.Windows.Forms.Label labelTotalDistanceDone;
		/// <summary>The label LabelTotalCostPerDistanceDoneAllCosts</summary>
		private System.Windows.Forms.Label labelTotalCostPerDistanceDoneAllCosts;
		/// <summary>The  LabelTotalDistanceDoneValue</summary>
		private System.Windows.Forms.Label labelTotalDistanceDoneValue;
		/// <summary>The  label LabelTotalCostPerDistanceDoneAllCostsValue</summary>
		private System.Windows.Forms.Label labelTotalCostPerDistanceDoneAllCostsValue;
		/// <summary>Required designer variable</summary>
		private System.ComponentModel.IContainer components;
		#endregion
		/// <summary>
		/// Initializes a new instance of <see cref="TotalCostOverviewForm"/>.
		/// </summary>
		/// <param name="modelData">The ModelData.</param>
		public TotalCostOverviewForm(ModelDataHolder modelData) : base(FormTypeEnum.Summary)
		{
			// InitializeComponent must run first because Init and LoadData write into the
			// designer-created controls, and ModelData is assigned next because Init reads its
			// unit strings.
			InitializeComponent();

			ModelData = modelData;

			//Define this screen
			this.subScreenType = SubScreenTypeEnum.Out;
			this.mode = SubScreenModeEnum.TabPage;
			// Captions and colours are set before the first data load so PrintData writes into a
			// fully configured grid.
			Init();
			//Force load of data
			LoadData(modelData);

			// Height spanned by the cost and production panels as laid out by the designer: 232 +
			// 136 − 16 = 352 with the designer values.
			MinimumPanelHeight = panelProductionSummary.Bottom - panelCostSummary.Top;

			// Later calls to SetPanelSize cap the vehicle grid at this stored width.
			OriginalTableSize = this.netFlexGridVehicleSummary.Size;
		}

		/// <summary>
		///  Releases the unmanaged resources used by this component and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">When true, releases both managed and unmanaged resources; when false, releases only managed resources.</param>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose; with disposing false
			// the call goes straight to the base.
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
		/// Applies colours from DataStorage and writes every unit-dependent caption; it is rerun
		/// after a unit-system change, so any caption that embeds a unit string belongs here rather
		/// than in the designer.
		/// </summary>
		private void Init()
		{
			this.formName = MineSim.TotalCostOverviewForm_Text;
			this.BackColor = DataStorage.Instance.BackgroundColor;

			panelCostSummary.BackColor = DataStorage.Instance.FrameBackgroundColor;
			panelProductionSummary.BackColor = DataStorage.Instance.FrameBackgroundColor;
			panelVehicleSummary.BackColor = DataStorage.Instance.FrameBackgroundColor;
			panelActivityWaitTimes.BackColor = DataStorage.Instance.FrameBackgroundColor;

			this.labelTotalSummaryCaption.Text = MineSim.TotalCostForm_GroupboxSummary_Text;
			// The distance, ore and waste captions take the current unit names as a format
			// argument, replacing the fixed designer text.
			this.labelTotalDistanceDone.Text = string.Format(MineSim.TotalCostForm_labelTotalDistanceDone_Text, ModelData.Settings.SmallDistanceUnitString);
			this.labelTotalVehicleHours.Text = MineSim.TotalCostForm_TotalVehicleHours_Text;
			this.labelTotalOreHauledFromFaces.Text = string.Format(MineSim.TotalCostForm_labelTotalOreHauledFromFaces_Text, ModelData.Settings.WeightUnitStringTonne);
			this.labelTotalWasteHauledFromFaces.Text = string.Format(MineSim.TotalCostForm_labelTotalWasteHauledFromFaces_Text, ModelData.Settings.WeightUnitStringTonne);

			(netFlexGridVehicleSummary.Cols["TravelledDistance"]).Caption = string.Format(MineSim.TotalCostForm_labelTravelledDistance_Text, ModelData.Settings.BigDistanceUnitString);
			(netFlexGridVehicleSummary.Cols["DevMeters"]).Caption = string.Format(MineSim.TotalCostForm_Col_DevMeter_Text, ModelData.Settings.SmallDistanceUnitString);
			// Header row 0 is made 30 pixels tall so the two-line captions with an embedded
			// newline below fit.
			netFlexGridVehicleSummary.Rows[0].Height = 30;
			(netFlexGridVehicleSummary.Cols["DieselHours"]).Caption = "Travel\ntime (h)";
			(netFlexGridVehicleSummary.Cols["AverageTimePerFace"]).Caption = "Avg\nh/face";

			toolTip.SetToolTip(netFlexGridWaitTimes, MineSim.OutputResourceForm_tableWaitTimes_Tooltip_Text);
		}

        /// <summary>
		/// Load new model data
		/// </summary>
		/// <param name="modelData">Holds data for current model</param>
		public override void LoadData(SyvoLia.Baseclasses.ModelDataHolder modelData)
		{
			// Unsubscribe first because BaseScreen holds only weak references
			if (ModelData != null)
			{
				// Removing the handlers before base.LoadData swaps ModelData stops the old holder
				// from still calling this form, and together with the re-add below it keeps
				// repeated loads on the same holder from stacking duplicate handlers; removing a
				// handler that was never added does nothing.
				ModelData.CurrencyChangedEvent -= new SyvoLia.Baseclasses.ModelDataHolder.CurrencyDelegate(GlobalSettings_CurrencyChangedEvent);
				ModelData.AfterUnitSystemChangedEvent -= new SyvoLia.Baseclasses.ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
			}

			// base.LoadData replaces ModelData with the new holder, so subscribing after it
			// attaches the handlers to the new one.
			base.LoadData(modelData);
			ModelData.CurrencyChangedEvent += new SyvoLia.Baseclasses.ModelDataHolder.CurrencyDelegate(GlobalSettings_CurrencyChangedEvent);
			ModelData.AfterUnitSystemChangedEvent += new SyvoLia.Baseclasses.ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);

			// Without results the grids and totals keep whatever they held before.
			if (ModelData.Results != null && ModelData.Results.Settings != null)
			{
				CalculateResults();
				PrintData();
				PrintCycleTimes();
				PrintActivityWaitTimes();
			}
			// Runs even without results so the cost captions always show the current currency.
			SetCostCaptions();
		}

		/// <summary>
		/// Export form results to excel sheet
		/// </summary>
		/// <param name="exportInfo">Export info, contains nessessary info for export</param>
		/// <param name="fileName">File name of the excel book</param>
		/// <param name="fileObject">The open C1 excel book to export to</param>
		/// <param name="error">Error message</param>
		/// <returns>True if export was succesful</returns>
		public override bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error)
		{
			// Collects messages from both clipboard copies; the method returns true only when this
			// stays empty, which is also the case for any export type other than
			// ExportResultsToExcel, where nothing is written.
			error = "";

			switch (exportInfo.ExportType)
			{
				case ExportToExcelInfo.ExportTypeEnum.ExportResultsToExcel:
					Point vehicleSummaryStart = Point.Empty, 	// first table
                        vehicleSummaryEnd = Point.Empty;		// second table

					string errMess = null;
					XLSheet sheet = null;
					C1XLBook book = (C1XLBook)fileObject;

					// Reuses a sheet named after the form if the book already has one, so a second
					// export writes over the same cells.
					if (book.Sheets.Contains(this.formName))
					{
						sheet = book.Sheets[this.formName];
					}
					else
					{
						sheet = book.Sheets.Add(this.formName);
					}

					// Last column index of the vehicle grid; it sets the width of every caption
					// merge, styled range and the column autosize for both tables.
					int columnCount = netFlexGridVehicleSummary.Cols.Count - 1;
					XLCellRange mergedRange = null;
					bool success = true;

					// One background style built on this book is shared by both pasted tables.
					XLStyle backGroundStyle = new XLStyle(sheet.Book);
					backGroundStyle.BackColor = exportInfo.BackColor;

					// The wait-time rows are sorted by activity name for the export and re-sorted
					// by wait time, largest first, after the copy, which is the order
					// PrintActivityWaitTimes shows.
					netFlexGridWaitTimes.Cols[0].Sort = SortFlags.Ascending;
					netFlexGridWaitTimes.Sort(SortFlags.Ascending, 0);

					// --- copy wait times data
					CellRange copyRange = netFlexGridWaitTimes.GetCellRange(1, 1,
						netFlexGridWaitTimes.Rows.Count - 1,
						netFlexGridWaitTimes.Cols.Count - 1);
					netFlexGridWaitTimes.Select(copyRange);
					// The copy goes through the clipboard, so on failure the message names the
					// window reported as holding it.
					if (netFlexGridWaitTimes.CopyWithHeaders(out errMess) == false)
					{
						string openClipboardWindow = ClipboardUtil.GetOpenClipboardWindowText();
						error += string.Format("Clipboard error:{0}. Lock from:{1}\n", errMess,
							openClipboardWindow == null ? "None" : openClipboardWindow);
						success = false;
					}
					else
					{
						// The wait-time table is pasted from sheet row 2, under the two caption
						// rows; the returned point's Y is treated as the last sheet row written.
						vehicleSummaryStart = PasteData(sheet, 2, 0, null, true);

						// Colours the pasted block from row 2 down to that last row across all
						// columns.
						XLCellRange range = new XLCellRange(sheet, 2, vehicleSummaryStart.Y, 0, columnCount);
						range.Style = backGroundStyle;
					}

					netFlexGridWaitTimes.Sort(SortFlags.Descending, 1);

					// If the first copy failed, the captions and the vehicle table are skipped,
					// but the columns are still autosized.
					if (success == true)
					{
						// --- Summary Caption
						mergedRange = new XLCellRange(sheet, 0, 0, 0, columnCount);
						sheet.MergedCells.Add(mergedRange);
						mergedRange.Style = exportInfo.StyleCaption;
						// Rows 0 and 1 hold captions merged across all columns.
						sheet[0, 0].Value = "New setup";

						// --- Activity wait times Caption
						mergedRange = new XLCellRange(sheet, 1, 1, 0, columnCount);
						sheet.MergedCells.Add(mergedRange);
						mergedRange.Style = exportInfo.StyleCaption2;
						sheet[1, 0].Value = "Activity wait times";

						// Remembers where the wait-time table ends so the vehicle table can be
						// placed below it.
						vehicleSummaryEnd = vehicleSummaryStart;

						// --- copy vehicle summary data
						copyRange = netFlexGridVehicleSummary.GetCellRange(1, 1,
							netFlexGridVehicleSummary.Rows.Count - 1,
							netFlexGridVehicleSummary.Cols.Count - 1);
						netFlexGridVehicleSummary.Select(copyRange);
						if (netFlexGridVehicleSummary.CopyWithHeaders(out errMess) == false)
						{
							string openClipboardWindow = ClipboardUtil.GetOpenClipboardWindowText();
							error += string.Format("Clipboard error:{0}. Lock from:{1}\n", errMess,
								openClipboardWindow == null ? "None" : openClipboardWindow);
							success = false;
						}
						else
						{
							// The vehicle table starts three rows below the wait table, leaving a
							// blank row and a "Vehicle summary" row between them; if the wait
							// table ends on row 8, row 9 is blank, row 10 holds the caption and
							// the table starts on row 11.
							vehicleSummaryStart =
								PasteData(sheet, vehicleSummaryEnd.Y + 3, 0, null, true);

							mergedRange = new XLCellRange(sheet, vehicleSummaryEnd.Y + 3, vehicleSummaryStart.Y, 0, columnCount);
							mergedRange.Style = backGroundStyle;
						}
					}

					if (success == true)
					{
						// --- Summary Caption
						mergedRange = new XLCellRange(sheet, vehicleSummaryEnd.Y + 1, vehicleSummaryEnd.Y + 1, 0, columnCount);
						sheet.MergedCells.Add(mergedRange);
						mergedRange.Style = exportInfo.StyleCaption;
						// The spacer row gets the caption style but no text.
						sheet[vehicleSummaryEnd.Y + 1, 0].Value = "";

						// --- Vehicle summary Caption
						mergedRange = new XLCellRange(sheet, vehicleSummaryEnd.Y + 2, vehicleSummaryEnd.Y + 2, 0, columnCount);
						sheet.MergedCells.Add(mergedRange);
						mergedRange.Style = exportInfo.StyleCaption2;
						sheet[vehicleSummaryEnd.Y + 2, 0].Value = "Vehicle summary";

						// From here vehicleSummaryEnd holds the last row of the vehicle table.
						vehicleSummaryEnd = vehicleSummaryStart;
					}

					// Resize columns to match largest text width
					AutoSizeColumns(sheet, 0, columnCount);
					break;
			}

			if (string.IsNullOrEmpty(error))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Called when this screens data should be updated to match the model data.
		/// This is automatically called from LoadData() but call it manually if
		/// something in the model data changes.
		/// </summary>
		protected override void ProcessDataRequired()
		{
			// Same recalculation as LoadData, but any exception is only written to the console so
			// base.ProcessDataRequired still runs.
			try
            {
		        CalculateResults();
		        PrintData();
				PrintCycleTimes();
				PrintActivityWaitTimes();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
			base.ProcessDataRequired();
		}

		/// <summary>
		/// Calculate some results data from current simulation
		/// </summary>
		private void CalculateResults()
		{
			// Everything below is skipped when there are no results, leaving the previous totals
			// in place.
			if (ModelData.Results != null && ModelData.Results.Settings != null)
			{
				VehicleList vehicleList = ModelData.Results.Vehicles;

				// Totals are reset so repeated calls do not accumulate; TotalMaterialCost is reset
				// separately before its own loop.
				TotalVehicleCost = 0.0;
				TotalVehicleCostNotInvestment = 0.0;
				TotalWorkHours = 0.0;
				TotalMetersDone = 0.0;
				TotalOreHauledKilos = 0;
				TotalWasteHauledKilos = 0;
				RoundsDone = 0;
				//Go through vehicle list
				if (vehicleList == null)
					return;

				int i;
				for (i = 0; i < vehicleList.Count; i++)
				{
					// Vehicles without OutputCost add nothing to any cost or hour total.
					if (vehicleList[i].OutputCost != null)
					{
						// TotalVehicleCost takes each vehicle's full total, while the figure
						// without investment adds only operator, maintenance labour and work hour
						// cost.
						TotalVehicleCost += vehicleList[i].OutputCost.TotalCostWithWorkHour;

						// skall ej inkludera Investment
						TotalVehicleCostNotInvestment += vehicleList[i].OutputCost.OperatorCost;
						TotalVehicleCostNotInvestment += vehicleList[i].OutputCost.MaintenanceLabourCost;
						TotalVehicleCostNotInvestment += vehicleList[i].OutputCost.TotalWorkHourCost;

						TotalWorkHours += vehicleList[i].OutputCost.TotalWorkHours;
					}
				}

				// The development subsections found here feed the meters, hauled weights, rounds
				// and material cost.
				List<SectionData> faceList = ModelData.Results.Layout.FindDevelopmentSubSections();
				SectionData currentSection = null;
				int j;
				if (faceList != null)
				{
					for (i = 0; i < faceList.Count; i++)
					{
						currentSection = faceList[i];
						//Ore/waste kilos, meters done and rounds
						ValueInfo info;

                        if (currentSection.StatisticPeriodicLengthDone != null)
                        {
                            // Meters done is the sum over every period entry of the face's length
                            // statistic.
                            for (j = 0; j < currentSection.StatisticPeriodicLengthDone.Count;j++ )
							{
                                info = currentSection.StatisticPeriodicLengthDone[j];
                                TotalMetersDone += info.Value;
							}
                        }

						if (currentSection.StatisticTotalHauledKilos != null)
						{
                            // The second index selects ore (0) or waste (1), and both first-index
                            // rows are added, so ore = [0,0] + [1,0] and waste = [0,1] + [1,1].
                            TotalOreHauledKilos += currentSection.StatisticTotalHauledKilos[0, 0] + currentSection.StatisticTotalHauledKilos[1, 0];
							TotalWasteHauledKilos += currentSection.StatisticTotalHauledKilos[0, 1] + currentSection.StatisticTotalHauledKilos[1, 1];
						}

						// RoundsDone counts completed activity cycles on all faces.
						RoundsDone += currentSection.TotalActivityCyclesDone;
					}
				}

				// Material cost
				TotalMaterialCost = 0.0;
				double lengthdone = 0.0;
				double totalLengthDone = 0.0;
				try
				{
					if(faceList != null)
					for (i = 0; i < faceList.Count; i++)
					{
						currentSection = faceList[i];
						// Only faces with a positive ProductionLengthDone add material cost.
						if (currentSection.ProductionLengthDone > 0)
						{
							// Length made during the run is production length minus what was
							// already done at start, e.g. 120 − 20 = 100.
							lengthdone = currentSection.ProductionLengthDone - currentSection.MetersDoneAtStart;;
							totalLengthDone += lengthdone;
							
							// The parent section's material TotalCost is applied per unit of that
							// length: with a TotalCost of 500 and 100 made, the face adds 50,000.
							TotalMaterialCost += ((SectionData)currentSection.Parent).MaterialCosts.TotalCost * lengthdone;
						}
					}
				}
				catch (Exception e)
				{
					// Any exception, for instance from the Parent cast, ends the loop and keeps
					// the material cost summed so far.
					Console.WriteLine(e.Message);
				}
			}
		}

		/// <summary>
		/// Print grid data for vehicle summary
		/// </summary>
		private void PrintData()
		{
			// Hauled weights are stored in kilos and converted to tonnes only for display.
			double oreHauledFromFaces = ModelData.Settings.Convert2TonneFromKilos(TotalOreHauledKilos);
			double wasteHauledFromFaces = ModelData.Settings.Convert2TonneFromKilos(TotalWasteHauledKilos);

			// "#,##0" rounds to a whole number with group separators, so 1234567.8 shows as
			// 1,234,568, with the separator taken from the current culture.
			labelTotalCostValue.Text = string.Format("{0:#,##0}", TotalVehicleCost + TotalMaterialCost);
			labelTotalVehicleCostValue.Text = string.Format("{0:#,##0}", TotalVehicleCost);
			labelTotalVehicleCostExclInvestmentValue.Text = string.Format("{0:#,##0}", TotalVehicleCostNotInvestment);

			labelTotalDistanceDoneValue.Text = string.Format("{0:#,##0}", ModelData.Settings.Convert2SmallDistanceFromMeters(TotalMetersDone));
			// Cost per distance divides all costs, vehicle plus material, by the distance in the
			// small distance unit.
			labelTotalCostPerDistanceDoneAllCostsValue.Text = string.Format("{0:#,##0}", (TotalVehicleCost + TotalMaterialCost) / ModelData.Settings.Convert2SmallDistanceFromMeters(TotalMetersDone));
			
			labelTotalOreHauledFromFacesValue.Text = string.Format("{0:#,##0}", oreHauledFromFaces);
			labelTotalWasteHauledFromFacesValue.Text = string.Format("{0:#,##0}", wasteHauledFromFaces);
			
			labelTotalVehicleHoursValue.Text = string.Format("{0:#,##0}", TotalWorkHours);
			// Cost per vehicle hour uses vehicle cost only, without material cost.
			labelTotalCostPerVehicleHourValue.Text = string.Format("{0:#,##0}", TotalVehicleCost / TotalWorkHours);
			labelTotalMaterialCostValue.Text = string.Format("{0:#,##0}", TotalMaterialCost);

			labelRoundsDoneValue.Text = string.Format("{0:#,##0}", RoundsDone);

			// Print vehicle data
			// Clear all rows
			netFlexGridVehicleSummary.Rows.Count = 1;

			Row row = null;
            MineVehicle currentVehicle = null;
			double d;

			if(ModelData.Results != null && ModelData.Results.Vehicles != null)
			{
				//Fill/Sort vehicle name
				int i = 0, j;
				// Vehicles are copied into a new list and sorted by name, so grid rows are
				// alphabetical without reordering the results list.
				List<MineVehicle> vehicelList = new List<MineVehicle>(System.Linq.Enumerable.Cast<MineVehicle>(ModelData.Results.Vehicles));
				vehicelList.Sort(delegate(MineVehicle veh1, MineVehicle veh2)
				{
					return veh1.Name.CompareTo(veh2.Name);
				});

				for (i = 0; i < vehicelList.Count; i++)
				{
					currentVehicle = vehicelList[i];
					row = netFlexGridVehicleSummary.Rows.Add();

					row["Vehicle"] = currentVehicle.Name;
					row["TravelledDistance"] = ModelData.Settings.Convert2BigDistanceFromMeters(currentVehicle.StatisticTravelledMeters);
					// WorkTime is divided by 3600 to show hours.
					row["WorkHours"] = currentVehicle.WorkTime / 3600;
					d = 0;
					// Action time is summed over every statistics period before the same division
					// by 3600.
					for (j = 0; j < currentVehicle.StatisticsSubTimePerTimeTypePerPeriod.Count; j++)
					{
						d += currentVehicle.StatisticsSubTimePerTimeTypePerPeriod[j].GetTimeForType((int)TimeStatisticsInfo.TimeTypeEnum.Action);
					}

					// in hours
					row["DieselHours"] = d / 3600;
					// Utilization is multiplied by 100 for display as a percentage.
					row["Utilization"] = currentVehicle.StatisticsUtilization * 100;

					// Zero counts leave their cells empty rather than showing 0.
					if(currentVehicle.StatisticsMetersDeveloped != 0)
					{
						row["DevMeters"] = ModelData.Settings.Convert2SmallDistanceFromMeters(currentVehicle.StatisticsMetersDeveloped);
					}

					if(currentVehicle.StatisticTotalSetups != 0)
						row["NumberOfSetups"] = currentVehicle.StatisticTotalSetups;

					if(currentVehicle.StatisticsNumberOfRounds != 0)
						row["Rounds"] = currentVehicle.StatisticsNumberOfRounds;
					
					// Average hours per face is total work time at faces divided by the number of
					// setups and by 3600, e.g. 36,000 over 4 setups gives 2.5; the guard keeps the
					// division from running with no setups.
					if(currentVehicle.StatisticTotalSetups > 0)
						row["AverageTimePerFace"] = currentVehicle.StatisticTotalWorkTimeAtFaces / currentVehicle.StatisticTotalSetups / 3600;
				}
			}

			// Runs after the rows are added so the grid is sized to its new content.
			SetPanelSize();
		}

		/// <summary>
		/// Set panel size to match end of table
		/// </summary>
        private void SetPanelSize()
        {
            // bottom of panel 
            int bottomPosition = this.Bottom - panelVehicleSummary.Location.Y - 8;

            // size -> vehicleSummaryBottomPosition - table top position
            int maxGridHeight = bottomPosition - netFlexGridVehicleSummary.Location.Y - 8;

            // The grid may grow only into the room between its top and the form's bottom, with 8
            // pixels of margin at each step: with the form Bottom at 376, the panel at Y 96 and
            // the grid at Y 40, the cap is 376 − 96 − 8 − 40 − 8 = 224.
            netFlexGridVehicleSummary.SetMaximumSize(new Size(OriginalTableSize.Width, maxGridHeight));
            netFlexGridVehicleSummary.OnRowColChanged(0);

            // The panel is then resized to end 8 pixels below the grid.
            panelVehicleSummary.Height = netFlexGridVehicleSummary.Bottom + 8;
        }

		/// <summary>
		/// Print grid data cycle times
		/// </summary>
		public void PrintCycleTimes()
		{
		}

		/// <summary>
		/// Print grid data activity wait times
		/// </summary>
		private void PrintActivityWaitTimes()
		{
            LayoutData layoutData = ModelData.Results.Layout;
			// When the layout is missing no rows are rebuilt, but the grid and panels below are
			// still resized.
			if(layoutData != null)
			{
                List<SyvoLia.Baseclasses.SectionData> faceList = layoutData.FindDevelopmentSubSections();

				//Clear Grid
				netFlexGridWaitTimes.Rows.Count = 1;
                
				Row row = null;
				int typeID, 
					i, j;
				ActivityTimeInfo atInfo = null;
				Activity activity = null;
                SyvoLia.Baseclasses.SectionData currentSection = null;
                List<ActivityTimeInfo> allWaitTimes;
                InfoList waitTimes = null;
			
				if(faceList != null)
				{
					// Holds one entry per distinct pair of activity category and ID, summed across
					// all faces and periods.
					allWaitTimes = new List<ActivityTimeInfo>();

					// put all actvities into a list
					for (i = 0; i < faceList.Count; i++)
					{
						currentSection = faceList[i];

                        if (currentSection.StatisticPeriodicWaitTimesForActivities != null)
                        {
                            for (j = 0; j < currentSection.StatisticPeriodicWaitTimesForActivities.Count; j++)
                            {
                                waitTimes = currentSection.StatisticPeriodicWaitTimesForActivities[j];
                                int act = 0;
                                while (waitTimes != null && act < waitTimes.Count)
                                {
                                    // Linear search for an existing entry with the same category
                                    // and ID; the first occurrence creates it with zero time.
                                    atInfo = allWaitTimes.Find((SimDataStorage.ActivityTimeInfo aw) =>
                                       aw.ActivityType == waitTimes[act].Category &&
                                       aw.ActivityTypeID == waitTimes[act].ID);

                                    if (atInfo == null)
                                    {
                                        atInfo = new ActivityTimeInfo(waitTimes[act].Category, waitTimes[act].ID, 0);
                                        allWaitTimes.Add(atInfo);
                                    }

                                    // Values are added as they are and divided by 3600 only when
                                    // printed.
                                    atInfo.TotalTime += waitTimes[act].Value;
                                    act++;

                                }
                            }
                        }
					}

					// Sorted so the longest total wait comes first.
					allWaitTimes.Sort(delegate(ActivityTimeInfo ati1, ActivityTimeInfo ati2)
					{
						return (int)(ati2.TotalTime - ati1.TotalTime);
					});

					for (i = 0; i < allWaitTimes.Count; i++)
					{
						atInfo = allWaitTimes[i];
						row = netFlexGridWaitTimes.Rows.Add();

						typeID = atInfo.ActivityType;
						// User-defined cycles take their name from the user-defined activity list;
						// all other types use a resource string built as Activity_<enum
						// name>_Name.
						if (typeID == (int)ActivityTypeEnum.UserDefinedCycle)
						{
							activity = ModelDataHolder.UserDefinedActivities.FindActivity((ActivityTypeEnum)atInfo.ActivityType, atInfo.ActivityTypeID);

							row.Caption= activity.ActivityName;
						}
						else
						{
							row.Caption = MainForm.rm.GetString(string.Format("Activity_{0}_Name", ((ActivityTypeEnum)atInfo.ActivityType).ToString()));
						}

						// Zero totals leave the cell empty; others are shown in hours rounded by
						// Math.Round, which rounds halves to even, so 9,000 (2.5 h) shows as 2 and
						// 5,400 (1.5 h) also as 2.
						if(allWaitTimes[i].TotalTime > 0)
							row["WaitTime"] = string.Format("{0:#,0}", System.Math.Round(allWaitTimes[i].TotalTime / 3600));
					}
				}
			}

			int oldHeight = netFlexGridWaitTimes.Height;

			// The bottom of the last row, the header when the grid is empty, is the height the
			// grid needs.
			int newHeight = netFlexGridWaitTimes.Rows[netFlexGridWaitTimes.Rows.Count - 1].Bottom;

			// Width is capped at the panel width minus the grid's left offset on both sides, e.g.
			// 600 − 2 × 16 = 568, and height at the content plus 10.
			netFlexGridWaitTimes.SetMaximumSize(new Size(panelActivityWaitTimes.Width - netFlexGridWaitTimes.Left * 2, newHeight + 10));
			netFlexGridWaitTimes.OnRowColChanged(0);

			oldHeight = netFlexGridWaitTimes.Height - oldHeight;

			// The wait panel fits its grid and the vehicle panel is moved to start 8 pixels below
			// it, after which SetPanelSize refits the vehicle grid to the space that remains.
			panelActivityWaitTimes.Height = netFlexGridWaitTimes.Bottom + 8;

			panelVehicleSummary.Top = panelActivityWaitTimes.Bottom + 8;

			SetPanelSize();
		}

		/// <summary>
		/// Updates all captions with the current cost unit
		/// </summary>
		private void SetCostCaptions()
		{
			// Every cost caption takes the current currency as its format argument; the distance
			// cost caption also takes the small distance unit.
			labelTotalCost.Text = string.Format(MineSim.TotalCostForm_labelTotalCost_Text, ModelData.Settings.Currency);
			labelTotalVehicleCost.Text = string.Format(MineSim.TotalCostForm_TotalVehicleCost_Text, ModelData.Settings.Currency);

			labelTotalVehicleCostExclInvestment.Text = string.Format(MineSim.TotalCostForm_TotalVehicleCostExclInvestment_Text, ModelData.Settings.Currency);

			labelTotalMaterialCost.Text = string.Format(MineSim.TotalCostForm_labelTotalMaterialCost_Text, ModelData.Settings.Currency);
			labelTotalCostPerDistanceDoneAllCosts.Text = string.Format(MineSim.TotalCostForm_labelTotalCostPerDistanceDoneAllCosts_Text, ModelData.Settings.SmallDistanceUnitString, ModelData.Settings.Currency);

			labelTotalCostPerVehicleHour.Text = string.Format(MineSim.TotalCostForm_TotalCostPerVehicleHour_Text, ModelData.Settings.Currency);
		}

		/// <summary>
		/// Output data event
		/// </summary>
		private void DataStorage_NewOutputEvent()
		{
            try
            {
                // Invoke runs LoadData on the thread that owns the form and waits for it; the
                // single argument slot is left null.
                object[] args = new object[1];
                LoadDelegate dlg = new LoadDelegate(LoadData);
                this.Invoke(dlg, args);
            }
            catch (Exception e)
            {
                Console.WriteLine("error in total cost form!" + e.Message);
            }
		}

		/// <summary>
		/// New colors or new language. Resetup the captions for both language and the new number format
		/// </summary>
		private void GlobalSettings_AfterUnitSystemChangedEvent()
		{
			// Totals stay in base units, so a unit change needs no recalculation: Init rewrites
			// the unit captions and PrintData reformats the values with the new conversions.
			Init();
			PrintData();
			SetCostCaptions();
		}

		/// <summary>
		/// Currency changed event
		/// </summary>
		private void GlobalSettings_CurrencyChangedEvent()
		{
			// Only captions carry the currency, so no values are recomputed.
			SetCostCaptions();
		}

		//------------------------------
		//	GUI event handlers
		//------------------------------

		private void TotalCostOverviewForm_Resize(object sender, System.EventArgs e)
		{
			// Refits the vehicle grid to the form's new bottom edge.
			SetPanelSize();
		}

		private void panelVehicleSummary_Resize(object sender, System.EventArgs e)
		{
			int panelWidth = panelVehicleSummary.Width;
			int tableLeftOffset = netFlexGridVehicleSummary.Left;
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TotalCostOverviewForm));
            this.labelTotalVehicleCostValue = new System.Windows.Forms.Label();
            this.labelTotalVehicleCost = new System.Windows.Forms.Label();
            this.labelTotalVehicleCostExclInvestment = new System.Windows.Forms.Label();
            this.labelTotalDistanceDone = new System.Windows.Forms.Label();
            this.labelTotalCostPerDistanceDoneAllCosts = new System.Windows.Forms.Label();
            this.labelTotalVehicleHours = new System.Windows.Forms.Label();
            this.labelTotalCostPerVehicleHour = new System.Windows.Forms.Label();
            this.labelTotalVehicleCostExclInvestmentValue = new System.Windows.Forms.Label();
            this.labelTotalDistanceDoneValue = new System.Windows.Forms.Label();
            this.labelTotalCostPerDistanceDoneAllCostsValue = new System.Windows.Forms.Label();
            this.labelTotalVehicleHoursValue = new System.Windows.Forms.Label();
            this.labelTotalCostPerVehicleHourValue = new System.Windows.Forms.Label();
            this.labelTotalSummaryCaption = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panelCostSummary = new ExtendedPanel.ExtendedPanel();
            this.labelTotalCostValue = new System.Windows.Forms.Label();
            this.labelTotalMaterialCostValue = new System.Windows.Forms.Label();
            this.labelTotalCost = new System.Windows.Forms.Label();
            this.labelTotalMaterialCost = new System.Windows.Forms.Label();
            this.labelTotalWasteHauledFromFaces = new System.Windows.Forms.Label();
            this.labelTotalWasteHauledFromFacesValue = new System.Windows.Forms.Label();
            this.labelTotalOreHauledFromFaces = new System.Windows.Forms.Label();
            this.labelTotalOreHauledFromFacesValue = new System.Windows.Forms.Label();
            this.panelProductionSummary = new ExtendedPanel.ExtendedPanel();
            this.labelRoundsDoneValue = new System.Windows.Forms.Label();
            this.labelRoundsDone = new System.Windows.Forms.Label();
            this.labelProductionSummaryCaption = new System.Windows.Forms.Label();
            this.netFlexGridVehicleSummary = new NETFlexGrid.NETFlexGrid();
            this.labelVehicleSummaryCaption = new System.Windows.Forms.Label();
            this.panelVehicleSummary = new ExtendedPanel.ExtendedPanel();
            this.panelActivityWaitTimes = new ExtendedPanel.ExtendedPanel();
            this.netFlexGridWaitTimes = new NETFlexGrid.NETFlexGrid();
            this.labelActivityWaitTimesCaption = new System.Windows.Forms.Label();
            this.panelCostSummary.SuspendLayout();
            this.panelProductionSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridVehicleSummary)).BeginInit();
            this.panelVehicleSummary.SuspendLayout();
            this.panelActivityWaitTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridWaitTimes)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTotalVehicleCostValue
            // 
            this.labelTotalVehicleCostValue.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalVehicleCostValue.Location = new System.Drawing.Point(281, 64);
            this.labelTotalVehicleCostValue.Name = "labelTotalVehicleCostValue";
            this.labelTotalVehicleCostValue.Size = new System.Drawing.Size(96, 16);
            this.labelTotalVehicleCostValue.TabIndex = 11;
            this.labelTotalVehicleCostValue.Text = "0";
            this.labelTotalVehicleCostValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTotalVehicleCost
            // 
            this.labelTotalVehicleCost.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalVehicleCost.Location = new System.Drawing.Point(16, 64);
            this.labelTotalVehicleCost.Name = "labelTotalVehicleCost";
            this.labelTotalVehicleCost.Size = new System.Drawing.Size(352, 16);
            this.labelTotalVehicleCost.TabIndex = 10;
            this.labelTotalVehicleCost.Text = "Total vehicle cost inc Investment(SEK):";
            // 
            // labelTotalVehicleCostExclInvestment
            // 
            this.labelTotalVehicleCostExclInvestment.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalVehicleCostExclInvestment.Location = new System.Drawing.Point(16, 88);
            this.labelTotalVehicleCostExclInvestment.Name = "labelTotalVehicleCostExclInvestment";
            this.labelTotalVehicleCostExclInvestment.Size = new System.Drawing.Size(352, 16);
            this.labelTotalVehicleCostExclInvestment.TabIndex = 10;
            this.labelTotalVehicleCostExclInvestment.Text = "Total operational cost inc operator(SEK):";
            // 
            // labelTotalDistanceDone
            // 
            this.labelTotalDistanceDone.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalDistanceDone.Location = new System.Drawing.Point(16, 40);
            this.labelTotalDistanceDone.Name = "labelTotalDistanceDone";
            this.labelTotalDistanceDone.Size = new System.Drawing.Size(310, 16);
            this.labelTotalDistanceDone.TabIndex = 10;
            this.labelTotalDistanceDone.Text = "Total distance done (m):";
            // 
            // labelTotalCostPerDistanceDoneAllCosts
            // 
            this.labelTotalCostPerDistanceDoneAllCosts.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalCostPerDistanceDoneAllCosts.Location = new System.Drawing.Point(16, 136);
            this.labelTotalCostPerDistanceDoneAllCosts.Name = "labelTotalCostPerDistanceDoneAllCosts";
            this.labelTotalCostPerDistanceDoneAllCosts.Size = new System.Drawing.Size(352, 16);
            this.labelTotalCostPerDistanceDoneAllCosts.TabIndex = 10;
            this.labelTotalCostPerDistanceDoneAllCosts.Text = "Total cost / meters done (all costs) (SEK):";
            // 
            // labelTotalVehicleHours
            // 
            this.labelTotalVehicleHours.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalVehicleHours.Location = new System.Drawing.Point(16, 160);
            this.labelTotalVehicleHours.Name = "labelTotalVehicleHours";
            this.labelTotalVehicleHours.Size = new System.Drawing.Size(352, 16);
            this.labelTotalVehicleHours.TabIndex = 10;
            this.labelTotalVehicleHours.Text = "Total vehicle hours (effective time):";
            // 
            // labelTotalCostPerVehicleHour
            // 
            this.labelTotalCostPerVehicleHour.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalCostPerVehicleHour.Location = new System.Drawing.Point(16, 184);
            this.labelTotalCostPerVehicleHour.Name = "labelTotalCostPerVehicleHour";
            this.labelTotalCostPerVehicleHour.Size = new System.Drawing.Size(352, 16);
            this.labelTotalCostPerVehicleHour.TabIndex = 10;
            this.labelTotalCostPerVehicleHour.Text = "Total cost / vehicle hour (effective time) (SEK):";
            // 
            // labelTotalVehicleCostExclInvestmentValue
            // 
            this.labelTotalVehicleCostExclInvestmentValue.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalVehicleCostExclInvestmentValue.Location = new System.Drawing.Point(281, 88);
            this.labelTotalVehicleCostExclInvestmentValue.Name = "labelTotalVehicleCostExclInvestmentValue";
            this.labelTotalVehicleCostExclInvestmentValue.Size = new System.Drawing.Size(96, 16);
            this.labelTotalVehicleCostExclInvestmentValue.TabIndex = 11;
            this.labelTotalVehicleCostExclInvestmentValue.Text = "0";
            this.labelTotalVehicleCostExclInvestmentValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTotalDistanceDoneValue
            // 
            this.labelTotalDistanceDoneValue.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalDistanceDoneValue.Location = new System.Drawing.Point(281, 40);
            this.labelTotalDistanceDoneValue.Name = "labelTotalDistanceDoneValue";
            this.labelTotalDistanceDoneValue.Size = new System.Drawing.Size(96, 16);
            this.labelTotalDistanceDoneValue.TabIndex = 11;
            this.labelTotalDistanceDoneValue.Text = "0";
            this.labelTotalDistanceDoneValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTotalCostPerDistanceDoneAllCostsValue
            // 
            this.labelTotalCostPerDistanceDoneAllCostsValue.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalCostPerDistanceDoneAllCostsValue.Location = new System.Drawing.Point(281, 136);
            this.labelTotalCostPerDistanceDoneAllCostsValue.Name = "labelTotalCostPerDistanceDoneAllCostsValue";
            this.labelTotalCostPerDistanceDoneAllCostsValue.Size = new System.Drawing.Size(96, 16);
            this.labelTotalCostPerDistanceDoneAllCostsValue.TabIndex = 11;
            this.labelTotalCostPerDistanceDoneAllCostsValue.Text = "0";
            this.labelTotalCostPerDistanceDoneAllCostsValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTotalVehicleHoursValue
            // 
            this.labelTotalVehicleHoursValue.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalVehicleHoursValue.Location = new System.Drawing.Point(281, 160);
            this.labelTotalVehicleHoursValue.Name = "labelTotalVehicleHoursValue";
            this.labelTotalVehicleHoursValue.Size = new System.Drawing.Size(96, 16);
            this.labelTotalVehicleHoursValue.TabIndex = 11;
            this.labelTotalVehicleHoursValue.Text = "0";
            this.labelTotalVehicleHoursValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTotalCostPerVehicleHourValue
            // 
            this.labelTotalCostPerVehicleHourValue.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalCostPerVehicleHourValue.Location = new System.Drawing.Point(281, 184);
            this.labelTotalCostPerVehicleHourValue.Name = "labelTotalCostPerVehicleHourValue";
            this.labelTotalCostPerVehicleHourValue.Size = new System.Drawing.Size(96, 16);
            this.labelTotalCostPerVehicleHourValue.TabIndex = 11;
            this.labelTotalCostPerVehicleHourValue.Text = "0";
            this.labelTotalCostPerVehicleHourValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTotalSummaryCaption
            // 
            this.labelTotalSummaryCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTotalSummaryCaption.Location = new System.Drawing.Point(16, 16);
            this.labelTotalSummaryCaption.Name = "labelTotalSummaryCaption";
            this.labelTotalSummaryCaption.Size = new System.Drawing.Size(176, 16);
            this.labelTotalSummaryCaption.TabIndex = 12;
            this.labelTotalSummaryCaption.Text = "Cost summary";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 23);
            this.label3.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 23);
            this.label4.TabIndex = 0;
            // 
            // panelCostSummary
            // 
            this.panelCostSummary.BorderColor = System.Drawing.Color.Gray;
            this.panelCostSummary.CaptionColorOne = System.Drawing.Color.White;
            this.panelCostSummary.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelCostSummary.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelCostSummary.CaptionTextColor = System.Drawing.Color.Black;
            this.panelCostSummary.Controls.Add(this.labelTotalCostValue);
            this.panelCostSummary.Controls.Add(this.labelTotalVehicleCostValue);
            this.panelCostSummary.Controls.Add(this.labelTotalCostPerDistanceDoneAllCostsValue);
            this.panelCostSummary.Controls.Add(this.labelTotalVehicleCostExclInvestmentValue);
            this.panelCostSummary.Controls.Add(this.labelTotalSummaryCaption);
            this.panelCostSummary.Controls.Add(this.labelTotalVehicleHoursValue);
            this.panelCostSummary.Controls.Add(this.labelTotalCostPerVehicleHourValue);
            this.panelCostSummary.Controls.Add(this.labelTotalMaterialCostValue);
            this.panelCostSummary.Controls.Add(this.labelTotalVehicleCost);
            this.panelCostSummary.Controls.Add(this.labelTotalVehicleCostExclInvestment);
            this.panelCostSummary.Controls.Add(this.labelTotalCostPerDistanceDoneAllCosts);
            this.panelCostSummary.Controls.Add(this.labelTotalVehicleHours);
            this.panelCostSummary.Controls.Add(this.labelTotalCostPerVehicleHour);
            this.panelCostSummary.Controls.Add(this.labelTotalCost);
            this.panelCostSummary.Controls.Add(this.labelTotalMaterialCost);
            this.panelCostSummary.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelCostSummary.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelCostSummary.Location = new System.Drawing.Point(16, 16);
            this.panelCostSummary.Name = "panelCostSummary";
            this.panelCostSummary.ShowCaption = false;
            this.panelCostSummary.Size = new System.Drawing.Size(387, 208);
            this.panelCostSummary.TabIndex = 0;
            // 
            // labelTotalCostValue
            // 
            this.labelTotalCostValue.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalCostValue.Location = new System.Drawing.Point(281, 40);
            this.labelTotalCostValue.Name = "labelTotalCostValue";
            this.labelTotalCostValue.Size = new System.Drawing.Size(96, 16);
            this.labelTotalCostValue.TabIndex = 11;
            this.labelTotalCostValue.Text = "0";
            this.labelTotalCostValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTotalMaterialCostValue
            // 
            this.labelTotalMaterialCostValue.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalMaterialCostValue.Location = new System.Drawing.Point(281, 112);
            this.labelTotalMaterialCostValue.Name = "labelTotalMaterialCostValue";
            this.labelTotalMaterialCostValue.Size = new System.Drawing.Size(96, 16);
            this.labelTotalMaterialCostValue.TabIndex = 11;
            this.labelTotalMaterialCostValue.Text = "0";
            this.labelTotalMaterialCostValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTotalCost
            // 
            this.labelTotalCost.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalCost.Location = new System.Drawing.Point(16, 40);
            this.labelTotalCost.Name = "labelTotalCost";
            this.labelTotalCost.Size = new System.Drawing.Size(352, 16);
            this.labelTotalCost.TabIndex = 10;
            this.labelTotalCost.Text = "Total cost (SEK):";
            // 
            // labelTotalMaterialCost
            // 
            this.labelTotalMaterialCost.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalMaterialCost.Location = new System.Drawing.Point(16, 112);
            this.labelTotalMaterialCost.Name = "labelTotalMaterialCost";
            this.labelTotalMaterialCost.Size = new System.Drawing.Size(352, 16);
            this.labelTotalMaterialCost.TabIndex = 10;
            this.labelTotalMaterialCost.Text = "Total material cost (SEK):";
            // 
            // labelTotalWasteHauledFromFaces
            // 
            this.labelTotalWasteHauledFromFaces.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalWasteHauledFromFaces.Location = new System.Drawing.Point(16, 88);
            this.labelTotalWasteHauledFromFaces.Name = "labelTotalWasteHauledFromFaces";
            this.labelTotalWasteHauledFromFaces.Size = new System.Drawing.Size(310, 16);
            this.labelTotalWasteHauledFromFaces.TabIndex = 10;
            this.labelTotalWasteHauledFromFaces.Text = "Total waste hauled from faces (SEK):";
            // 
            // labelTotalWasteHauledFromFacesValue
            // 
            this.labelTotalWasteHauledFromFacesValue.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalWasteHauledFromFacesValue.Location = new System.Drawing.Point(281, 88);
            this.labelTotalWasteHauledFromFacesValue.Name = "labelTotalWasteHauledFromFacesValue";
            this.labelTotalWasteHauledFromFacesValue.Size = new System.Drawing.Size(96, 16);
            this.labelTotalWasteHauledFromFacesValue.TabIndex = 11;
            this.labelTotalWasteHauledFromFacesValue.Text = "0";
            this.labelTotalWasteHauledFromFacesValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTotalOreHauledFromFaces
            // 
            this.labelTotalOreHauledFromFaces.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalOreHauledFromFaces.Location = new System.Drawing.Point(16, 64);
            this.labelTotalOreHauledFromFaces.Name = "labelTotalOreHauledFromFaces";
            this.labelTotalOreHauledFromFaces.Size = new System.Drawing.Size(310, 16);
            this.labelTotalOreHauledFromFaces.TabIndex = 10;
            this.labelTotalOreHauledFromFaces.Text = "Total ore hauled from faces (SEK):";
            // 
            // labelTotalOreHauledFromFacesValue
            // 
            this.labelTotalOreHauledFromFacesValue.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalOreHauledFromFacesValue.Location = new System.Drawing.Point(281, 64);
            this.labelTotalOreHauledFromFacesValue.Name = "labelTotalOreHauledFromFacesValue";
            this.labelTotalOreHauledFromFacesValue.Size = new System.Drawing.Size(96, 16);
            this.labelTotalOreHauledFromFacesValue.TabIndex = 11;
            this.labelTotalOreHauledFromFacesValue.Text = "0";
            this.labelTotalOreHauledFromFacesValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panelProductionSummary
            // 
            this.panelProductionSummary.BorderColor = System.Drawing.Color.Gray;
            this.panelProductionSummary.CaptionColorOne = System.Drawing.Color.White;
            this.panelProductionSummary.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelProductionSummary.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelProductionSummary.CaptionTextColor = System.Drawing.Color.Black;
            this.panelProductionSummary.Controls.Add(this.labelTotalOreHauledFromFacesValue);
            this.panelProductionSummary.Controls.Add(this.labelRoundsDoneValue);
            this.panelProductionSummary.Controls.Add(this.labelRoundsDone);
            this.panelProductionSummary.Controls.Add(this.labelTotalWasteHauledFromFacesValue);
            this.panelProductionSummary.Controls.Add(this.labelTotalDistanceDoneValue);
            this.panelProductionSummary.Controls.Add(this.labelProductionSummaryCaption);
            this.panelProductionSummary.Controls.Add(this.labelTotalWasteHauledFromFaces);
            this.panelProductionSummary.Controls.Add(this.labelTotalOreHauledFromFaces);
            this.panelProductionSummary.Controls.Add(this.labelTotalDistanceDone);
            this.panelProductionSummary.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelProductionSummary.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelProductionSummary.Location = new System.Drawing.Point(16, 232);
            this.panelProductionSummary.Name = "panelProductionSummary";
            this.panelProductionSummary.ShowCaption = false;
            this.panelProductionSummary.Size = new System.Drawing.Size(387, 136);
            this.panelProductionSummary.TabIndex = 0;
            // 
            // labelRoundsDoneValue
            // 
            this.labelRoundsDoneValue.BackColor = System.Drawing.Color.Transparent;
            this.labelRoundsDoneValue.Location = new System.Drawing.Point(281, 112);
            this.labelRoundsDoneValue.Name = "labelRoundsDoneValue";
            this.labelRoundsDoneValue.Size = new System.Drawing.Size(96, 16);
            this.labelRoundsDoneValue.TabIndex = 15;
            this.labelRoundsDoneValue.Text = "0";
            this.labelRoundsDoneValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelRoundsDone
            // 
            this.labelRoundsDone.BackColor = System.Drawing.Color.Transparent;
            this.labelRoundsDone.Location = new System.Drawing.Point(16, 112);
            this.labelRoundsDone.Name = "labelRoundsDone";
            this.labelRoundsDone.Size = new System.Drawing.Size(310, 16);
            this.labelRoundsDone.TabIndex = 14;
            this.labelRoundsDone.Text = "Total rounds done:";
            // 
            // labelProductionSummaryCaption
            // 
            this.labelProductionSummaryCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProductionSummaryCaption.Location = new System.Drawing.Point(16, 16);
            this.labelProductionSummaryCaption.Name = "labelProductionSummaryCaption";
            this.labelProductionSummaryCaption.Size = new System.Drawing.Size(176, 16);
            this.labelProductionSummaryCaption.TabIndex = 12;
            this.labelProductionSummaryCaption.Text = "Production summary";
            // 
            // netFlexGridVehicleSummary
            // 
            this.netFlexGridVehicleSummary.AllowEditing = false;
            this.netFlexGridVehicleSummary.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridVehicleSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
                                                                                                                                                      this.netFlexGridVehicleSummary.AutoAdjustSize = false;
            this.netFlexGridVehicleSummary.AutoClipboard = true;
            this.netFlexGridVehicleSummary.ColumnInfo = resources.GetString("netFlexGridVehicleSummary.ColumnInfo");
            this.netFlexGridVehicleSummary.EnableContextMenu = true;
            this.netFlexGridVehicleSummary.ExtendLastCol = true;
            this.netFlexGridVehicleSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridVehicleSummary.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridVehicleSummary.Location = new System.Drawing.Point(8, 40);
            this.netFlexGridVehicleSummary.Name = "netFlexGridVehicleSummary";
            this.netFlexGridVehicleSummary.Rows.Count = 2;
            this.netFlexGridVehicleSummary.Rows.DefaultSize = 19;
            this.netFlexGridVehicleSummary.Size = new System.Drawing.Size(581, 40);
            this.netFlexGridVehicleSummary.StyleInfo = resources.GetString("netFlexGridVehicleSummary.StyleInfo");
            this.netFlexGridVehicleSummary.TabIndex = 0;
            // 
            // labelVehicleSummaryCaption
            // 
            this.labelVehicleSummaryCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVehicleSummaryCaption.Location = new System.Drawing.Point(16, 16);
            this.labelVehicleSummaryCaption.Name = "labelVehicleSummaryCaption";
            this.labelVehicleSummaryCaption.Size = new System.Drawing.Size(176, 16);
            this.labelVehicleSummaryCaption.TabIndex = 12;
            this.labelVehicleSummaryCaption.Text = "Vehicle summary";
            // 
            // panelVehicleSummary
            // 
            this.panelVehicleSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
                                                                                                                                                      this.panelVehicleSummary.BorderColor = System.Drawing.Color.Gray;
            this.panelVehicleSummary.CaptionColorOne = System.Drawing.Color.White;
            this.panelVehicleSummary.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelVehicleSummary.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelVehicleSummary.CaptionTextColor = System.Drawing.Color.Black;
            this.panelVehicleSummary.Controls.Add(this.labelVehicleSummaryCaption);
            this.panelVehicleSummary.Controls.Add(this.netFlexGridVehicleSummary);
            this.panelVehicleSummary.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelVehicleSummary.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelVehicleSummary.Location = new System.Drawing.Point(409, 96);
            this.panelVehicleSummary.Name = "panelVehicleSummary";
            this.panelVehicleSummary.ShowCaption = false;
            this.panelVehicleSummary.Size = new System.Drawing.Size(600, 88);
            this.panelVehicleSummary.TabIndex = 13;
            this.panelVehicleSummary.Resize += new System.EventHandler(this.panelVehicleSummary_Resize);
            // 
            // panelActivityWaitTimes
            // 
            this.panelActivityWaitTimes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
                                                                                                                                                      this.panelActivityWaitTimes.BorderColor = System.Drawing.Color.Gray;
            this.panelActivityWaitTimes.CaptionColorOne = System.Drawing.Color.White;
            this.panelActivityWaitTimes.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelActivityWaitTimes.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelActivityWaitTimes.CaptionTextColor = System.Drawing.Color.Black;
            this.panelActivityWaitTimes.Controls.Add(this.netFlexGridWaitTimes);
            this.panelActivityWaitTimes.Controls.Add(this.labelActivityWaitTimesCaption);
            this.panelActivityWaitTimes.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelActivityWaitTimes.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelActivityWaitTimes.Location = new System.Drawing.Point(409, 16);
            this.panelActivityWaitTimes.Name = "panelActivityWaitTimes";
            this.panelActivityWaitTimes.ShowCaption = false;
            this.panelActivityWaitTimes.Size = new System.Drawing.Size(600, 72);
            this.panelActivityWaitTimes.TabIndex = 14;
            // 
            // netFlexGridWaitTimes
            // 
            this.netFlexGridWaitTimes.AllowEditing = false;
            this.netFlexGridWaitTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridWaitTimes.AutoAdjustSize = false;
            this.netFlexGridWaitTimes.AutoClipboard = true;
            this.netFlexGridWaitTimes.ColumnInfo = "2,1,0,0,0,85,Columns:0{Width:123;Name:\"ActivityType\";Caption:\"Activity type\";}\t1{N" +
                "ame:\"WaitTime\";Caption:\"Wait time (h)\";Style:\"DataType:System.Int32;TextAlign" +
                ":GeneralCenter;\";}\t";
            this.netFlexGridWaitTimes.EnableContextMenu = true;
            this.netFlexGridWaitTimes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridWaitTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridWaitTimes.Location = new System.Drawing.Point(16, 40);
            this.netFlexGridWaitTimes.Name = "netFlexGridWaitTimes";
            this.netFlexGridWaitTimes.Rows.Count = 1;
            this.netFlexGridWaitTimes.Rows.DefaultSize = 19;
            this.netFlexGridWaitTimes.Size = new System.Drawing.Size(212, 21);
            this.netFlexGridWaitTimes.StyleInfo = resources.GetString("netFlexGridWaitTimes.StyleInfo");
            this.netFlexGridWaitTimes.TabIndex = 0;
            this.netFlexGridWaitTimes.BeforeMouseDown += new C1.Win.C1FlexGrid.BeforeMouseDownEventHandler(this.netFlexGridWaitTimes_BeforeMouseDown);
            // 
            // labelActivityWaitTimesCaption
            // 
            this.labelActivityWaitTimesCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelActivityWaitTimesCaption.Location = new System.Drawing.Point(16, 16);
            this.labelActivityWaitTimesCaption.Name = "labelActivityWaitTimesCaption";
            this.labelActivityWaitTimesCaption.Size = new System.Drawing.Size(176, 16);
            this.labelActivityWaitTimesCaption.TabIndex = 12;
            this.labelActivityWaitTimesCaption.Text = "Activity wait times";
            // 
            // TotalCostOverviewForm
            // 
            this.Controls.Add(this.panelCostSummary);
            this.Controls.Add(this.panelProductionSummary);
            this.Controls.Add(this.panelVehicleSummary);
            this.Controls.Add(this.panelActivityWaitTimes);
            this.Name = "TotalCostOverviewForm";
            this.Size = new System.Drawing.Size(1019, 376);
            this.Resize += new System.EventHandler(this.TotalCostOverviewForm_Resize);
            this.panelCostSummary.ResumeLayout(false);
            this.panelProductionSummary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridVehicleSummary)).EndInit();
            this.panelVehicleSummary.ResumeLayout(false);
            this.panelActivityWaitTimes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridWaitTimes)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clicking the top-left header cell toggles the activity column between ascending and
		/// descending sort, and cancelling the event keeps the grid from running its own mouse-down
		/// handling; ExportData leaves this column flagged Ascending, so the next click after an
		/// export sorts descending.
		/// </summary>
		private void netFlexGridWaitTimes_BeforeMouseDown(object sender, C1.Win.C1FlexGrid.BeforeMouseDownEventArgs e)
		{
			int mouseRow = netFlexGridWaitTimes.MouseRow, mouseCol = netFlexGridWaitTimes.MouseCol;
				
			if (mouseRow == 0 && mouseCol == 0)
			{
				SortFlags currentSort = netFlexGridWaitTimes.Cols[0].Sort;
				// Any flag value without Ascending, including none, switches to Ascending.
				currentSort = (currentSort & SortFlags.Ascending) == SortFlags.Ascending ?
					 SortFlags.Descending : SortFlags.Ascending;

				netFlexGridWaitTimes.Cols[0].Sort = currentSort;
				netFlexGridWaitTimes.Sort(currentSort, mouseCol);
				e.Cancel = true;
			}			
		}
	}
}
