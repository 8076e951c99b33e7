/*
 * Turns per-vehicle statistics into a grid table and a chart for the vehicle resource screen, and
 * keeps the vehicle and vehicle-type pickers in step with the current vehicle list. The
 * parameterless ViewBrokenInfoResults picks a vehicle set from the chosen mode and hands it to the
 * list overload. That overload fills a DataSerieInfo per row, then copies those values into grid
 * cells and into one chart series per statistic. The period helpers build grid row captions and
 * chart X labels from ModelData.Results.PeriodStartDates. CalculateDistanceBetweenDates sets
 * PrintEachNDate, which AddPeriodForChart then uses to thin the period labels.
 */
namespace MineSimulator.Forms
{
    using System;
	using System.Linq;
	using NETFlexGrid;
	using System.Collections;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Printing;    
	using SyvoLia.Baseclasses;
	using SimDataStorage;
	using System.Collections.Generic;
	using C1.Win.C1FlexGrid;
	using C1.Win.C1Chart;
	using RowColCollection = C1.Win.C1FlexGrid.RowColCollection;

    public partial class VehicleResourceForm : SubScreenBase
    {
        #region Chart

		/// <summary>
		/// Fills the chart with info of the broken info of given vehicles
		/// </summary>
		private void ViewBrokenInfoResults()
		{
			try 
			{
				// With no vehicle list, the grid and chart keep whatever they showed before.
				if (null == this.VehList)
				{
					return;	// Nothing to see
				}

				MineVehicle CurrentVehicle = null;

				netChartWorkAtAreas.Visible = this.VehList.Count > 0;
				// In each mode the vehicles are passed to the list overload, which fills the grid
				// and chart; the visibility block below then decides which of the two is shown.
				switch (this.vehicleModeToShow)
				{
					case VehicleModeToShowEnum.All:
						this.ViewBrokenInfoResults(this.VehList); 
						break;
					case VehicleModeToShowEnum.SelectedTypes: 
						this.ViewBrokenInfoResults(this.SelectedVehicles);
						break;
					case VehicleModeToShowEnum.Single: 
						// The combo holds VehicleInfo wrappers, so the vehicle itself is read from
						// theVehicle.
						int vehicleID = this.comboBoxVehicles.SelectedIndex;
						CurrentVehicle = ((VehicleInfo)comboBoxVehicles.Items[comboBoxVehicles.SelectedIndex]).theVehicle;
						// In single mode SelectedVehicles is replaced by the one combo vehicle, so
						// the visibility test below sees exactly one vehicle.
						this.SelectedVehicles.Clear();
						this.SelectedVehicles.Add(CurrentVehicle);
						this.ViewBrokenInfoResults(this.SelectedVehicles);
						break;
				}
				// The table radio button picks grid or chart, and the chosen view is only shown
				// when SelectedVehicles is not empty.
				if (this.radioButtonTable.Checked)
				{
					netFlexGridResourceData.Visible = this.SelectedVehicles.Count > 0;
					this.netChartWorkAtAreas.Visible = false;
				}
				else
				{
					this.netFlexGridResourceData.Visible = false;
					this.netChartWorkAtAreas.Visible = this.SelectedVehicles.Count > 0;
				}

				return;
			}
			catch (Exception err) // could be an exception if this form has not been opened and somebody tries to put info in it
			{
				Console.WriteLine(err.Message);
                return;
			}
		}

		/// The method shows chart results for several vehicles in a list. Work time is grouped by mine areas
		/// The grid will show information about area nr and the time spent in the area during each period
		private void ViewWorkPerAreaPerPeriodResults(VehicleList list)
		{
			// An empty list clears the distance and utilization labels and hides the views before
			// any grid work starts.
			if (list.Count == 0)
			{
				this.netChartWorkAtAreas.Visible = false;
				this.netFlexGrid1.Visible = false;
				this.labelDistance.Text = "";
				this.labelUtilization.Text = "";
				return;			
			}

            // Filled further down with 1..ReportPeriodsAvailable and used as the X values shared
            // by every area series.
            int[] allPeriods = new int[this.ReportPeriodsAvailable];
            
            List<DataSerieInfo> DataSeriePerArea = new List<DataSerieInfo>(); // N series currently, means that there is one graph per area
            Row row = null;
            List<string> areaNamesForDataSerie = new List<string>();
            int AreaCol;
            Column col;
            DataSerieInfo areaHolder;

            PeriodInfo<List<WorkTimeAtMineArea>> WorkAtAreaBetweenStartAndEndPeriods;
            List<WorkTimeAtMineArea> workInfo = null;
            VehicleStatInfo veh_info;

            List<WorkTimeAtMineArea> wtaList = new List<WorkTimeAtMineArea>(10);
            // Cutting the grid back to its single fixed row and column drops the rows and area
            // columns of any earlier call, so columns are rebuilt from scratch here.
            this.netFlexGridResourceData.Rows.Count = 1;
            this.netFlexGridResourceData.Cols.Count = 1;

            netFlexGridResourceData.BeginUpdate();

            for (int i = 0; i < ReportPeriodsAvailable; i++)
            {
                // The grid gets one row per period, and its caption is later reused as the chart's
                // X label.
                row = AddPeriodForGrid(i);
                // wtaList holds per-area totals for the current period only, so it is emptied
                // before each period.
                wtaList.Clear();
                for (int j = 0; j < list.Count; j++)
                {
                    veh_info = FindVehicleStatistics(list[j]);
                    WorkTimePerMineAreaAndPeriodList infoList = veh_info.WorkTimePerAreaAndPeriodStatistics;
                    // Period numbers in the statistics start at 1 while i starts at 0, hence the i
                    // + 1 match.
                    WorkAtAreaBetweenStartAndEndPeriods = infoList.Find(tempper => tempper.Period == i + 1);
                    if (WorkAtAreaBetweenStartAndEndPeriods != null)
                    {
                        workInfo = WorkAtAreaBetweenStartAndEndPeriods.Data;
                        if (workInfo != null)
                        {
                            for (int k = 0; k < workInfo.Count; k++)
                            {
                                // Time in the same area is summed across vehicles; for example,
                                // 1800 s for one vehicle plus 5400 s for another in area 3 gives
                                // 7200 s, shown as 2.0 h.
                                WorkTimeAtMineArea wtaFound = wtaList.Find(work => work.Area == workInfo[k].Area);
                                if (wtaFound == null)
                                {
                                    wtaFound = new WorkTimeAtMineArea(workInfo[k].Area);
                                    wtaList.Add(wtaFound);
                                }
                                wtaFound.WorkTime += workInfo[k].WorkTime;
                            }
                        }
                    }
                }

                for (int j = 0; j < wtaList.Count; j++)
                {
                    // Area columns are found through the area number stored in each column's
                    // UserData, and the search starts after the fixed columns.
                    AreaCol = this.netFlexGridResourceData.Cols.Fixed;
                    // Assumes that the col is not found
                    for (; AreaCol < this.netFlexGridResourceData.Cols.Count && (int)this.netFlexGridResourceData.Cols[AreaCol].UserData != wtaList[j].Area; ++AreaCol)
                    {
                    }

                    // If the col corresponding to the area is not found
                    if (AreaCol >= this.netFlexGridResourceData.Cols.Count)
                    {
                        // Create a new Col for the grid
                        col = this.netFlexGridResourceData.Cols.Add();
                        // A column is added the first time an area shows up in any period, so the
                        // column order follows first appearance.
                        col.Caption = "Area " + wtaList[j].Area;
                        areaNamesForDataSerie.Add("Work time (Area " + wtaList[j].Area + ")");
                        //Notes about UserData
                        // Working times are stored in "Area" value found in userData
                        // Could be used to collect cols of specific area like in this code
                        // and to fetch visited areas per period by looking at cells with "Time"
                        col.UserData = wtaList[j].Area;
                        // Cells show hours with one decimal place.
                        col.Format = "N1";
                        // SafeIndex is the position of the new column, so the value below goes
                        // into it.
                        AreaCol = col.SafeIndex;
                        // Add info also for DataSerie
                        areaHolder = new DataSerieInfo(wtaList[j].Area, 0, ReportPeriodsAvailable);
                        // DataSeriePerArea is appended in the same order as the area columns and
                        // areaNamesForDataSerie, which the plotting loop relies on when it pairs
                        // labels with series by index.
                        DataSeriePerArea.Add(areaHolder);
                    }
                    else
                    {
                        // A column already exists only because the branch above created it, so a
                        // series with this area's OptionalID is in the list.
                        areaHolder = DataSeriePerArea.Find(aloc => aloc.OptionalID == wtaList[j].Area);
                    }

                    // Put visit time in grid
                    row[AreaCol] = wtaList[j].WorkTime / 3600.0;

                    // Put visit time in graph
                    areaHolder.SerieData[i] = wtaList[j].WorkTime / 3600.0;
                }
            }

            // Now plot the series available
            this.netChartWorkAtAreas.ChartGroups.Group0.ChartData.SeriesList.Clear();

            // maxValue holds the tallest value across all series and sets the Y axis top.
            double maxValue = 0;
            if (allPeriods.Length > 0)
            {
                this.netChartWorkAtAreas.ChartArea.AxisX.ValueLabels.Clear();
                this.netChartWorkAtAreas.ChartArea.AxisX.AutoMax = true;
                for (int i = 0; i < allPeriods.Length; i++)
                {
                    // X values start at 1, matching ValueLabels positions and the grid row numbers
                    // that sit below the fixed row.
                    allPeriods[i] = i + 1;
                    this.netChartWorkAtAreas.ChartArea.AxisX.ValueLabels.Add(i + 1, this.netFlexGridResourceData.Rows[i + 1].Caption);
                }

                ChartDataSeries series = null;
                for (int i = 0; i < DataSeriePerArea.Count; i++)
                {
                    series = netChartWorkAtAreas.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
                    series.Label = areaNamesForDataSerie[i];
                    // Every area series shares the same X values, one per period.
                    series.X.CopyDataIn(allPeriods);
                    series.Y.CopyDataIn(DataSeriePerArea[i].SerieData);

                    // Sorting descending and taking the first item yields the series maximum.
                    double tempMax = DataSeriePerArea[i].SerieData.OrderByDescending(x => x).First(); //to find max value
                    if (tempMax > maxValue)
                    {
                        maxValue = tempMax;
                    }
                }
            }

            // Ten percent headroom above the tallest bar; a peak of 20 h gives a Y axis maximum of
            // 22.
            maxValue = maxValue * 1.1;
            this.netChartWorkAtAreas.ChartArea.AxisY.Max = maxValue;
            netFlexGridResourceData.EndUpdate();
        }

		/// <summary>
		/// The method shows chart results for a list of MineVehicles.
		/// </summary>
		/// <param name="list"></param>
		private void ViewBrokenInfoResults(VehicleList list)
		{
			// Same early exit as the per-area view: an empty list clears both labels and returns.
			if (list.Count == 0)
			{
				this.netChartWorkAtAreas.Visible = false;
				this.netFlexGrid1.Visible = false;
				this.labelDistance.Text = "";
				this.labelUtilization.Text = "";
				return;			
			}

            List<int> allItems = new List<int>();
            List<DataSerieInfo> DataSeriePerVehicle = new List<DataSerieInfo>();
            DataSerieInfo tempSerieHolder;
            this.netFlexGridResourceData.BeginUpdate();
            // Only the rows are reset; the existing data columns are kept and renamed below.
            this.netFlexGridResourceData.Rows.Count = 1; // At beginning only fixed row is shown
            Row row = null;

            int vehicleIndex;
            VehicleStatInfo veh_info;

            // The order here decides both the column order in the grid and the index j into each
            // SerieData, and it must stay aligned with usedColumnsCaption.
            VehicleStatInfo.StatisticsTypeEnum[]  usedStatistics = new VehicleStatInfo.StatisticsTypeEnum[]
                { VehicleStatInfo.StatisticsTypeEnum.MajorBreakDowns,
                    VehicleStatInfo.StatisticsTypeEnum.MajorBreakTime,
                    VehicleStatInfo.StatisticsTypeEnum.MinorBreakDown, 
                    VehicleStatInfo.StatisticsTypeEnum.MinorBreakTime, 
                    VehicleStatInfo.StatisticsTypeEnum.WaitTimeForMechanic,
                    VehicleStatInfo.StatisticsTypeEnum.BrokenDuringAutonomousWork
                };
                       
            VehicleStatInfo.StatisticsTypeEnum tempStatisticsTypeHolder;

            // Captions match usedStatistics by position; the entries marked (h) are the time
            // statistics that get divided by 3600.
            List<string> usedColumnsCaption = new List<string>();
            usedColumnsCaption.Add("#Major faults");
            usedColumnsCaption.Add("Major broken time (h)");
            usedColumnsCaption.Add("#Micro faults");
            usedColumnsCaption.Add("Micro broken time (h)");
            usedColumnsCaption.Add("Wait for mechanic (h)");
            usedColumnsCaption.Add("#broken (automation)");

            //Add caption for grid
            for (int i = 0; i < usedColumnsCaption.Count; i++)
            {
                // Captions go into columns that already exist, so the grid needs at least
                // Cols.Fixed + 6 columns.
                this.netFlexGridResourceData.Cols[i + this.netFlexGridResourceData.Cols.Fixed].Caption = usedColumnsCaption[i];
            }

            VehicleStatInfo veh = null;
            this.netChartWorkAtAreas.ChartArea.AxisX.ValueLabels.Clear();
            this.netFlexGridResourceData.AutoSizeCol(1);
            // Add rows  to grid and data to graph
            switch (this.groupBy)
            {
                // One row and one X position for each vehicle, with X values running
                // 1..list.Count.
                case GroupByEnum.EachVehicle:
                    for (vehicleIndex = 0; vehicleIndex < list.Count; vehicleIndex++)
                    {
                        row = this.netFlexGridResourceData.Rows.Add();

                        row.Caption = list[vehicleIndex].Name;
                        allItems.Add(vehicleIndex + 1);
                        this.netChartWorkAtAreas.ChartArea.AxisX.ValueLabels.Add(vehicleIndex + 1, list[vehicleIndex].Name);
                        tempSerieHolder = new DataSerieInfo(list[vehicleIndex].ID, 0, usedStatistics.Length);
                        DataSeriePerVehicle.Add(tempSerieHolder);
                        veh = FindVehicleStatistics(list[vehicleIndex]);
                        for (int j = 0; j < usedStatistics.Length; j++)
                        {
                            // Total for all periods at index -1. Otherwise give extract period number
                            tempSerieHolder.SerieData[j] += veh.GetStatistics(usedStatistics[j], -1); 
                        }

                        // Change manual work to hours instead of seconds
                        for (int j = 0; j < usedStatistics.Length; j++)
                        {
                            tempStatisticsTypeHolder = usedStatistics[j];
                            switch (tempStatisticsTypeHolder)
                            {
                                case VehicleStatInfo.StatisticsTypeEnum.MajorBreakTime:
                                case VehicleStatInfo.StatisticsTypeEnum.MinorBreakTime:
                                case VehicleStatInfo.StatisticsTypeEnum.WaitTimeForMechanic:
                                    // Break and wait times arrive in seconds and are turned into
                                    // hours; 5400 s becomes 1.5 h. Fault counts are left as they
                                    // are.
                                    tempSerieHolder.SerieData[j] /= 3600.0; 
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                case GroupByEnum.Period:
                    // Period labels are written onto the chart here, and the loop below adds a
                    // label for every period as well.
                    PrintChartPeriodCaptions(this.netChartWorkAtAreas);
                    
                    allItems.Capacity = ReportPeriodsAvailable;
                    for (int current_period = 0; current_period < ReportPeriodsAvailable; current_period++)
                    {
                        // The return value is not needed because the fill loop further down finds
                        // rows by index.
                        AddPeriodForGrid(current_period);
                        allItems.Add(current_period + 1);
                        this.netChartWorkAtAreas.ChartArea.AxisX.ValueLabels.Add(current_period + 1, this.netFlexGridResourceData.Rows[current_period + 1].Caption);
                        // Here the series ID is the zero-based period index.
                        tempSerieHolder = new DataSerieInfo(current_period, 0, usedStatistics.Length);
                        DataSeriePerVehicle.Add(tempSerieHolder);

                        for (int j = 0; j < usedStatistics.Length; j++)
                        {
                            for (vehicleIndex = 0; vehicleIndex < list.Count; vehicleIndex++)
                            {
                                veh_info = FindVehicleStatistics(list[vehicleIndex]);
                                
                                tempStatisticsTypeHolder = usedStatistics[j];
                                switch (tempStatisticsTypeHolder)
                                {
                                    case VehicleStatInfo.StatisticsTypeEnum.MajorBreakTime:
                                    case VehicleStatInfo.StatisticsTypeEnum.MinorBreakTime:
                                    case VehicleStatInfo.StatisticsTypeEnum.WaitTimeForMechanic:
                                        // Per-period values are summed over all vehicles and time
                                        // values are turned into hours while adding, so no
                                        // separate pass is needed afterwards.
                                        tempSerieHolder.SerieData[j] += veh_info.GetStatistics(usedStatistics[j], current_period) / 3600.0;
                                        break;
                                    default:
                                        // Counts are summed unchanged.
                                        tempSerieHolder.SerieData[j] += veh_info.GetStatistics(usedStatistics[j], current_period);                                        

                                        break;
                                }
                            }
                        }
                    }
                    break;
                case GroupByEnum.VehicleType:
                    // typesAdded makes sure each vehicle type gets just one row and one series,
                    // whatever the order of the list.
                    allItems.Capacity = list.Count;
                    Dictionary<MineVehicle.VehicleTypeEnum, bool> typesAdded = new Dictionary<MineVehicle.VehicleTypeEnum,bool>();

                    for (vehicleIndex = 0; vehicleIndex < list.Count; vehicleIndex++)
                    {
                        if (!typesAdded.ContainsKey(list[vehicleIndex].Type)) // If type not previously added
                        {
                            typesAdded.Add(list[vehicleIndex].Type, true);

                            // Create new serie
                            tempSerieHolder = new DataSerieInfo((int)list[vehicleIndex].Type, 0, usedStatistics.Length);
                            DataSeriePerVehicle.Add(tempSerieHolder);

                            // We are adding a result for new vehicle type
                            row = this.netFlexGridResourceData.Rows.Add();
                            row.Caption = MineVehicle.GetTypeName(list[vehicleIndex].Type);
                            // The X position is the 1-based row number of this type, since the
                            // series was just appended.
                            allItems.Add(DataSeriePerVehicle.Count);
                            this.netChartWorkAtAreas.ChartArea.AxisX.ValueLabels.Add(DataSeriePerVehicle.Count, row.Caption);
                            
                            // Find all vehicles with such type. This takes some time, but doesn't matter
                            for (int j = vehicleIndex; j < list.Count; j++)
                            {
                                if (list[j].Type == list[vehicleIndex].Type)
                                {
                                    veh_info = FindVehicleStatistics(list[j]);

                                    for (int stats = 0; stats < usedStatistics.Length; stats++)
                                    {
                                        // Totals across all periods for every vehicle of this
                                        // type.
                                        tempSerieHolder.SerieData[stats] += veh_info.GetStatistics(usedStatistics[stats], -1); // Periods are not used at all
                                    }
                                }
                            }

                            // Change manual work to hours instead of seconds
                            for (int j = 0; j < usedStatistics.Length; j++)
                            {
                                // The time statistics are turned into hours only after all
                                // vehicles of the type have been summed.
                                switch (usedStatistics[j])
                                {
                                    case VehicleStatInfo.StatisticsTypeEnum.MajorBreakTime:
                                    case VehicleStatInfo.StatisticsTypeEnum.MinorBreakTime:
                                    case VehicleStatInfo.StatisticsTypeEnum.WaitTimeForMechanic:
                                        tempSerieHolder.SerieData[j] /= 3600.0; 
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    break;
            }

            this.netChartWorkAtAreas.ChartGroups.Group0.ChartData.SeriesList.Clear();
            double maxValue = 0;
            double tempMax;
            // allItems is empty only when no rows were added, and in that case both grid and chart
            // stay empty and the axis maximum ends at 0.
            if (allItems.Count > 0)
            {
                this.netChartWorkAtAreas.ChartArea.AxisX.AutoMax = true;

                ChartDataSeries series = null;
                for (int i = 0; i < DataSeriePerVehicle.Count; i++)
                {
                    tempSerieHolder = DataSeriePerVehicle[i];
                    // Data rows begin after the fixed rows, and SerieData[j] goes into the j-th
                    // data column to match the captions set above.
                    row = this.netFlexGridResourceData.Rows[i + this.netFlexGridResourceData.Rows.Fixed];
                    for (int j = 0; j < tempSerieHolder.SerieData.Length; j++)
                    {
                        row[this.netFlexGridResourceData.Cols.Fixed + j] = tempSerieHolder.SerieData[j];
                    }
                }

                double[] serie;
                // The data is turned around for the chart: one series per statistic, with one
                // point per row item.
                for (int i = 0; i < usedStatistics.Length; i++)
                {
                    // serie[j] is statistic i of row j, so with three vehicles each series has
                    // three points at X 1, 2, 3.
                    serie = new double[DataSeriePerVehicle.Count];
                    for (int j = 0; j < DataSeriePerVehicle.Count; j++)
                    {
                        serie[j] = DataSeriePerVehicle[j].SerieData[i];
                    }

                    series = netChartWorkAtAreas.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
                    series.Label = usedColumnsCaption[i];
                    series.X.CopyDataIn(allItems.ToArray());
                    series.Y.CopyDataIn(serie);

                    // The tallest value over all statistics sets the Y axis, so fault counts and
                    // hours share one scale.
                    tempMax = serie.OrderByDescending(o => o).First(); //to find max value
                    if (tempMax > maxValue) 
                    {
                        maxValue = tempMax;
                    }
                }          
            }

            // Ten percent headroom above the highest point, as in the per-area view.
            maxValue = maxValue * 1.1;
            this.netChartWorkAtAreas.ChartArea.AxisY.Max = maxValue;
            this.netFlexGridResourceData.AutoSizeCols();
            netFlexGridResourceData.OnRowColChanged(0);
            this.netFlexGridResourceData.EndUpdate();
        }

        /// <summary>
        /// Shows info from periods
        /// </summary>
        /// <param name="list"></param>
        private void ViewPeriodicData(VehicleList list)
        {
            // The grid is cut back to its fixed row, then gets one row per period with the fleet's
            // summed travelled distance in column 1.
            this.netFlexGridResourceData.Rows.Count = 1;
            Row row = null;
            double sum = 0;
            ValueInfo tempInfo = null;
            for (int current_period = 0; current_period < ReportPeriodsAvailable; current_period++)
            {
                row = AddPeriodForGrid(current_period);
                sum = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    // Period numbers in the data start at 1, so current_period + 1 is matched; a
                    // vehicle with no entry for the period adds nothing.
                    tempInfo = list[i].StatisticPeriodicTravelledDistance.Find(per => per.Period == current_period + 1);
                    if (tempInfo != null)
                    {
                        sum += tempInfo.Value;
                    }
                }
                // The metre total is changed to the settings' large distance unit and truncated to
                // a whole number.
                row[1] = (int)ModelData.Settings.Convert2BigDistanceFromMeters(sum);
            }
        }
        #endregion Chart

        #region Resource table
        
		/// <summary>
		/// Rebuilds the vehicle combo and the type list from VehList and keeps the user's earlier
		/// choices where it can: type selections are matched by Type, and the vehicle selection by
		/// DBID.
		/// </summary>
		private void FillVehicles()
		{
			// The selection is saved before the combo items are cleared, since clearing loses it.
			VehicleInfo selectedVeh = null;
			if (this.comboBoxVehicles.SelectedIndex >= 0)
			{
				selectedVeh = (VehicleInfo) this.comboBoxVehicles.Items[this.comboBoxVehicles.SelectedIndex];
			}

			VehicleInfo veh = null;
			this.comboBoxVehicles.Items.Clear();
			if (null != this.VehList)
			{
				this.radioButtonViewSingleVehicle.Enabled = this.radioButtonShowOnly.Enabled = true;
				for (int i = 0; i < this.VehList.Count; i++)
				{
					veh = new VehicleInfo(this.VehList[i], null);
					this.comboBoxVehicles.Items.Add(veh);
				}
                // The single-vehicle and show-only options stay enabled only when the list has at
                // least one vehicle.
                this.radioButtonShowOnly.Enabled = radioButtonViewSingleVehicle.Enabled = (VehList.Count == 0) ? false : true;

				// Store previously selected types
				ArrayList previouslySelected = new ArrayList();
				for (int i = 0; i < this.listBoxVehicleTypes.Items.Count; i++)
				{
					if (this.listBoxVehicleTypes.GetSelected(i))
					{
						previouslySelected.Add(this.listBoxVehicleTypes.Items[i]);
					}
				}
				this.listBoxVehicleTypes.Items.Clear();

				TypeInfo type = null;
                // Types are listed from enum value 0 through ContinuousMiner, skipping Stationary.
                int typesCount = (int)MineVehicle.VehicleTypeEnum.ContinuousMiner + 1;
                int currentIndex = 0;
                for (int i = 0; i < typesCount; i++)
                {
                    // Because Stationary is skipped, the list box index currentIndex can fall
                    // behind the enum value i, so selection uses currentIndex.
                    if(i != (int) MineVehicle.VehicleTypeEnum.Stationary)
                    {
                        type = new TypeInfo((MineVehicle.VehicleTypeEnum)i);
                        this.listBoxVehicleTypes.Items.Add(type);
                        int j = 0;
                        for (; j < previouslySelected.Count && type.Type != ((TypeInfo)previouslySelected[j]).Type; j++)
                        {
                        }
                        if (j < previouslySelected.Count)
                        {
                            this.listBoxVehicleTypes.SetSelected(currentIndex, true);
                            // A match is removed so it is not checked again against later types.
                            previouslySelected.RemoveAt(j);
                        }
                        currentIndex++;
                    }
				}

				// Reselect the previously selected one
				if (null != selectedVeh)
				{
					veh = null;
					for (int i = 0; i < this.comboBoxVehicles.Items.Count; i++)
					{
						veh = (VehicleInfo) this.comboBoxVehicles.Items[i];
						// Vehicles are matched by DBID because the combo now holds new VehicleInfo
						// objects.
						if (veh.theVehicle.DBID == selectedVeh.theVehicle.DBID)
						{
							this.comboBoxVehicles.SelectedIndex = i;
							// Returning here skips the fallback that would select the first
							// vehicle.
							return;
						}
					}
				}

				// With no earlier selection, or one that no longer exists, the first vehicle is
				// selected.
				if (this.comboBoxVehicles.Items.Count > 0)
				{
					this.comboBoxVehicles.SelectedIndex = 0;
				}
			}
			else
			{
				this.radioButtonViewSingleVehicle.Enabled = this.radioButtonShowOnly.Enabled = false;
			}
		}
		#endregion Resource table
		#region Utility

		private void PrintChartPeriodCaptions(NETChart.NETChart chart)
		{
			// Existing labels are cleared first so that repeated calls do not build up labels.
			chart.ChartArea.AxisX.ValueLabels.Clear();
			// Add captions to each period
			for (int i = 0; i < this.ReportPeriodsAvailable; i++)
			{
				this.AddPeriodForChart(chart, i);
			}
		}

		private void AddPeriodForChart(NETChart.NETChart chart, int period)
		{
			System.DateTime currentPeriodStart;
			currentPeriodStart = ModelData.Results.PeriodStartDates[period];

			// Put only labels counting PrintEachNDate
			if (period % this.PrintEachNDate == 0)
			{
				string caption = SyvoLia.Baseclasses.DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, currentPeriodStart, MainForm.culture);
				// X positions start at 1, matching the X values used by the chart series.
				chart.ChartArea.AxisX.ValueLabels.Add(period + 1, caption);
			}
		}

		/// <summary>
		/// Appends a grid row captioned with the period's start date, formatted for the report
		/// length and culture, and returns it so callers can fill cells.
		/// </summary>
		private C1.Win.C1FlexGrid.Row AddPeriodForGrid(int period)
		{
			Row r = this.netFlexGridResourceData.Rows.Add();
			System.DateTime theDay;
			theDay = ModelData.Results.PeriodStartDates[period];
			
			string caption = null;
			caption = SyvoLia.Baseclasses.DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, theDay, MainForm.culture);
			r.Caption = caption;
			
			return r;
		}

		/// <summary>
		/// Calculates how often a period caption is printed on the X axis
		/// so that the captions fit the available chart width
		/// </summary>
		private void CalculateDistanceBetweenDates()
		{
			double amountOfXAxisSpace_px;
			// The width comes from the vehicle resource chart, and the result also sets label
			// spacing on the other chart through PrintEachNDate.
			amountOfXAxisSpace_px = this.netChartVehicleResource.ChartArea.Size.Width;
			// When the width is zero or less, every period is labelled.
			if (amountOfXAxisSpace_px > 0)
			{
				double resolutionForEachPeriodInPixels;

				resolutionForEachPeriodInPixels = amountOfXAxisSpace_px;
				if (null != ModelData.Results)
				{
					if (null != ModelData.Results.Settings)
					{
						// Pixels per period: a 600 px wide area with 300 periods gives 2 px each.
						resolutionForEachPeriodInPixels /= this.ReportPeriodsAvailable;

                        // Measure caption sizes
                        System.Drawing.Graphics sample_graph = this.CreateGraphics();
                        SizeF caption_size = sample_graph.MeasureString("Test", this.netChartVehicleResource.ChartArea.AxisX.Font);
                        // One extra pixel keeps neighbouring labels from touching.
                        caption_size.Height += 1.0f;

                        PrintEachNDate = 1;
                        // The step grows until N periods cover the text height; at 2 px per period
                        // and a height of 15 px, N ends at 8 because 2 × 8 = 16.
                        while (resolutionForEachPeriodInPixels * PrintEachNDate < caption_size.Height)
                        {
                            PrintEachNDate++;
                        }
					}
				}
			}
			else
			{
				PrintEachNDate = 1;
			}

		}

		/// <summary>
		/// Sorts vehicles
		/// </summary>
		/// <param name="veh1"></param>
		/// <param name="veh2"></param>
		/// <returns></returns>
		private int VehicleListSorter(MineVehicle veh1, MineVehicle veh2)
		{
			// Acts as a Comparison for the list sort; sort fields other than Name and Utilization
			// return 0, so those vehicles count as equal.
			switch (this.SortField)
			{
				case FieldTypeEnum.Name:
					return veh1.Name.CompareTo(veh2.Name);
				case FieldTypeEnum.Utilization:
					return veh1.StatisticsUtilization.CompareTo(veh2.StatisticsUtilization);
			}
			return 0;
		}

		void GetSelectedVehicles()
		{
			TypeInfo type = null;
			// Fills SelectedVehicles from one of three modes: chosen types, every vehicle in the
			// results, or the single combo vehicle.
			if (this.radioButtonShowOnly.Checked)
			{
				// The list is cleared only when at least one type is selected; with none selected
				// the loop below adds nothing and the previous selection stays.
				if (this.listBoxVehicleTypes.SelectedItems.Count > 0)
				{
					this.SelectedVehicles.Clear();
				}

				for (int i = 0; i < this.listBoxVehicleTypes.Items.Count; i++)
				{
					if (this.listBoxVehicleTypes.GetSelected(i))
					{
						type = (TypeInfo)this.listBoxVehicleTypes.Items[i];
						int j = 0;
						for (j = 0; j < this.VehList.Count; j++)
						{
							if (this.VehList[j].Type == type.Type)
							{
								// Every vehicle of each selected type is added, in VehList order.
								this.SelectedVehicles.Add(this.VehList[j]);
							}
						}
					}
				}
			}
			else if (this.radioButtonViewAllVehicles.Checked)
			{
				// All mode reads from ModelData.Results.Vehicles, not from VehList.
				if (null != ModelData.Results.Vehicles)
				{
					this.SelectedVehicles.Clear();
					this.SelectedVehicles.AddRange(ModelData.Results.Vehicles);
				}
			}
			else
			{
				// With no combo selection, SelectedVehicles is left unchanged.
				if (this.comboBoxVehicles.SelectedIndex >= 0)
				{
					this.SelectedVehicles.Clear();
					VehicleInfo veh = (VehicleInfo)this.comboBoxVehicles.Items[this.comboBoxVehicles.SelectedIndex];
					this.SelectedVehicles.Add(veh.theVehicle);
				}
			}
		}
		#endregion Utility
	}
}
