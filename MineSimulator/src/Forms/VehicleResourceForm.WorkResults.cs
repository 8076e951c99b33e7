/*
 * Fills the vehicle resource screen's table and charts with simulation results for the chosen
 * vehicles. ViewResults picks a view from DataTypeToShow. The work-data view hands whole vehicle
 * lists to other routines, and lays out one vehicle itself with one grid row and one chart point
 * per report period. The work-per-area view turns each vehicle's work time per mine area into one
 * chart series and one table row per area. Both views read per-vehicle statistics through
 * FindVehicleStatistics, write into netFlexGridResourceData, and finish by showing either the grid
 * or a chart depending on radioButtonTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Forms
{
    public partial class VehicleResourceForm : SubScreenBase
    {
        /// <summary>
        /// Builds the per-area work chart and table with one X slot per vehicle or, under type
        /// grouping, one per distinct vehicle type. Areas are found in repeated passes over the
        /// list. Each pass adds at most one area as a new data series, and passes continue until no
        /// vehicle reports another area.
        /// </summary>
        void ViewVehicleWorkTimePerAreaResult(VehicleList list)
        {
            // With no vehicles, the area chart and netFlexGrid1 are hidden and the distance and
            // utilization labels are cleared; netFlexGridResourceData is left as it was.
            if (list.Count == 0)
            {
                netChartWorkAtAreas.Visible = false;
                netFlexGrid1.Visible = false;
                labelDistance.Text = "";
                labelUtilization.Text = "";
                return;
            }

            // Period grouping has its own layout and is handed off whole.
            if (GroupBy == GroupByEnum.Period)
            {
                ViewWorkPerAreaPerPeriodResults(list);
                return;
            }

            int[] vehicleID = null;
            double[] valueSerie = null;
            List<DataSerieInfo> dataSeries = new List<DataSerieInfo>();
            SyvoLia.Baseclasses.MineVehicle vehicle = null;
            VehicleStatInfo vI;

            // By default each vehicle is its own series slot; the type branch below shrinks this
            // to the number of distinct types.
            int numberOfSeries = list.Count;
            int[] typeAvailable = null, typeCounter = null, vehiclePosInTypeCounter = null;

            #region row definitions
            DataSerieInfo ds;
            // vehicleID is filled only in this branch; later code reads it whenever GroupBy is
            // VehicleType.
            if (radioButtonGroupVehicleType.Checked)
            {
                Array vTypes = Enum.GetValues(typeof(MineVehicle.VehicleTypeEnum));
                MineVehicle.VehicleTypeEnum[] vehicleTypes = new MineVehicle.VehicleTypeEnum[vTypes.Length];
                vTypes.CopyTo(vehicleTypes, 0);
                // typeCounter is indexed by (int)Type, so each type's value must be below the
                // number of enum values.
                typeCounter = new int[vehicleTypes.Length];
                vehiclePosInTypeCounter = new int[vehicleTypes.Length];
                vehicleID = new int[list.Count];
                numberOfSeries = 0;
                int nextPos = 0;
                // Slots go to types in order of first appearance. Example: types Loader, Truck,
                // Loader give Loader slot 0 and Truck slot 1, so vehicleID = [0, 1, 0] and
                // numberOfSeries = 2.
                for (int i = 0; i < list.Count; i++)
                {
                    typeCounter[(int)list[i].Type]++;
                    // A count of 1 means this type is seen for the first time, so it claims the
                    // next free slot.
                    if (typeCounter[(int)list[i].Type] == 1)
                    {
                        vehiclePosInTypeCounter[(int)list[i].Type] = nextPos++;
                        numberOfSeries++;
                    }
                    vehicleID[i] = vehiclePosInTypeCounter[(int)list[i].Type];
                }
                typeAvailable = new int[typeCounter.Length];
            }

            // vehicleIndex holds the 1-based X positions 1..numberOfSeries, which every chart
            // series shares.
            int[] vehicleIndex = new int[numberOfSeries];
            valueSerie = new double[numberOfSeries];
        
            for (int i = 0; i < vehicleIndex.Length; i++)
                vehicleIndex[i] = i + 1;

            #endregion
            PrintGeneralStatistics();

            netChartWorkAtAreas.SuspendLayout();
            // One unit past the last slot leaves a margin at the right: 3 slots give AxisX.Max =
            // 4.
            netChartWorkAtAreas.ChartArea.AxisX.Max = Convert.ToDouble(vehicleIndex.Length + 1);

            netFlexGridResourceData.BeginUpdate();
            // The table is cut back to its header row and header column. Data columns are then
            // added, one per vehicle or type slot, in slot order.
            netFlexGridResourceData.Rows.Count = 1;
            netFlexGridResourceData.Cols.Count = 1;
            C1.Win.C1FlexGrid.Column col = null;
            C1.Win.C1FlexGrid.Row row = null;
            // Every series slot gets its column up front, so slot j always maps to column j + 1.
            for (int i = 0; i < list.Count; i++)
            {
                if (GroupBy == GroupByEnum.EachVehicle)
                {
                    col = netFlexGridResourceData.Cols.Add();
                    // The vehicle's Guid in UserData lets the area loop below find this column
                    // again.
                    col.UserData = list[i].ID;
                    col[0] = list[i].Name;
                    col.Format = "N1";
                }
                else if (GroupBy == GroupByEnum.VehicleType && vehicleID != null && vehicleID[i] == netFlexGridResourceData.Cols.Count - 1)
                {
                    // A type column is added only when the vehicle's slot equals the slot of the
                    // next column, Cols.Count - 1. That holds just for the first vehicle of each
                    // type: with vehicleID [0, 1, 0], vehicles 0 and 1 add columns and vehicle 2
                    // adds none.
                    col = netFlexGridResourceData.Cols.Add();
                    col.UserData = (int)list[i].Type;
                    col[0] = MineVehicle.GetTypeName(list[i].Type);
                    col.Format = "N1";
                }
            }

            List<String> legendList = new List<String>();
            int currAreaIndex;
            int stop;
            currAreaIndex = -1;
            DataSerieInfo dataSerieInfo = null;

            // netFlexGrid1 is only resized here, to a header row and one column per slot plus the
            // header column.
            netFlexGrid1.Cols.Count = numberOfSeries + 1;
            netFlexGrid1.Rows.Count = 1;
            // The statistics entries are reset before the area walk below, which asks each
            // vehicle's WorkTimePerAreaStatus for its next area and marks areas as handled.
            for (int i = 0; i < VehStatList.Count; i++)
                VehStatList[i].Reset();
            // Starts true only so the loop is entered. Each pass clears it and sets it again only
            // when some vehicle yields a new area.
            bool addedMoreMineAreasThisRun = true;
            double areaWorkTime = 0;
            double maxValue = 0;
            // nextArea keeps its value across vehicles and passes; it is reassigned only when a
            // vehicle is asked for its next area.
            int nextArea = -1;
            do
            {
                addedMoreMineAreasThisRun = false;

                for (int i = 0; i < list.Count; i++)
                {
                    vI = FindVehicleStatistics( list[i]);
                    // Vehicles without per-area statistics add nothing and never pick an area.
                    if (vI.WorkTimePerAreaAndPeriodStatistics != null && vI.WorkTimePerAreaAndPeriodStatistics.Count > 0)
                    {
                        // The first vehicle in the pass that has statistics and a next area picks
                        // the pass's area. After that, later vehicles in the same pass only add
                        // their own time for it.
                        if (currAreaIndex < 0)
                        {                            
                            nextArea = vI.WorkTimePerAreaStatus.GetNextMineArea(vI.WorkTimePerAreaAndPeriodStatistics.MineAreas);
                            if (nextArea >= 0)
                            {
                                addedMoreMineAreasThisRun = true;
                                currAreaIndex = nextArea;

                                // The series gets one value per slot. The additions below go into
                                // valueSerie, which is taken from the new series' SerieData.
                                dataSerieInfo = new DataSerieInfo(0, currAreaIndex,  numberOfSeries);
                                valueSerie = dataSerieInfo.SerieData;
                                dataSeries.Add(dataSerieInfo);
                                legendList.Add(string.Format("Work time (Area {0})", currAreaIndex));
                            }
                        }

                        if (currAreaIndex >= 0)
                        {
                            // The vehicle's total work time in the pass's area, summed over all
                            // periods by the statistics object.
                            areaWorkTime = vI.WorkTimePerAreaAndPeriodStatistics.GetTotalWorkTimeForArea(currAreaIndex);

                            if (nextArea >= 0)
                            {
                                // Each vehicle that reaches here marks the pass's area on its own
                                // status, whether or not it had any work there.
                                vI.WorkTimePerAreaStatus.HandleMineArea(currAreaIndex);

                                switch (GroupBy)
                                {
                                    case GroupByEnum.EachVehicle:
                                        // Converts to hours per vehicle slot: 7200 seconds of work
                                        // in the area adds 2.0.
                                        valueSerie[i] += areaWorkTime / 3600;
                                        break;
                                    case GroupByEnum.VehicleType:
                                        // Vehicles of one type share a slot, so their hours add
                                        // up: two trucks with 1.5 and 2.0 hours give 3.5.
                                        valueSerie[vehicleID[i]] += areaWorkTime / 3600;
                                        break;
                                }
                            }

                            // This lookup only makes sure a column exists for the vehicle or type.
                            // Values are written to the grid later, row by row, from the collected
                            // series.
                            switch (GroupBy)
                            {
                                case GroupByEnum.EachVehicle:
                                    for (stop = 1; stop < netFlexGridResourceData.Cols.Count; stop++)
                                    {
                                        // In this mode UserData holds the vehicle Guid, as set
                                        // when the columns were added above.
                                        if ((System.Guid)netFlexGridResourceData.Cols[stop].UserData == list[i].ID)
                                            break;
                                    }
                                    if (stop < netFlexGridResourceData.Cols.Count)
                                        col = netFlexGridResourceData.Cols[stop];
                                    else
                                    {
                                        col = netFlexGridResourceData.Cols.Add();
                                        col.UserData = list[i].ID;
                                        col[0] = list[i].Name;
                                        col.Format = "N1";
                                    }
                                    break;
                                case GroupByEnum.VehicleType:
                                    for (stop = 1; stop < netFlexGridResourceData.Cols.Count; stop++)
                                    {
                                        // In type mode UserData holds the vehicle type as an int.
                                        if ((int)netFlexGridResourceData.Cols[stop].UserData == (int)list[i].Type)
                                            break;
                                    }
                                    if (stop >= netFlexGridResourceData.Cols.Count)
                                    {
                                        col = netFlexGridResourceData.Cols.Add();
                                        col.UserData = (int)list[i].Type;
                                        col[0] = MineVehicle.GetTypeName(list[i].Type);
                                        col.Format = "N1";
                                    }
                                    break;
                            }
                        }
                    }
                }
                // Cleared so the next pass asks the vehicles again for a new area. The loop ends
                // after a pass in which no vehicle returned one.
                currAreaIndex = -1; 
            } while (addedMoreMineAreasThisRun);

            // Old X labels are removed so that labels from an earlier grouping do not remain.
            netChartWorkAtAreas.ChartArea.AxisX.ValueLabels.Clear();
            netChartWorkAtAreas.ChartArea.AxisX.Text = "";
            switch (GroupBy)
            {
                case GroupByEnum.EachVehicle:
                    for (int i = 0; i < list.Count; i++)
                    {
                        vehicle = list[i];
                        // Label position i + 1 matches the 1-based X values in vehicleIndex.
                        netChartWorkAtAreas.ChartArea.AxisX.ValueLabels.Add(i + 1, vehicle.Name);
                    }
                    break;
                case GroupByEnum.VehicleType:
                    // typeAvailable is reallocated to one flag per slot before labelling.
                    if(typeAvailable != null)
                        typeAvailable = new int[numberOfSeries];
                    int counter = 0;
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Slots were handed out in first-appearance order, so counter reaches each
                        // new type exactly when that type's slot does. Label counter + 1 therefore
                        // sits over its slot: with [0, 1, 0], labels 1 and 2 go to Loader and
                        // Truck.
                        if (typeAvailable[vehicleID[i]] == 0)
                        {
                            typeAvailable[vehicleID[i]] = 1;
                            netChartWorkAtAreas.ChartArea.AxisX.ValueLabels.Add(counter + 1, SyvoLia.Baseclasses.MineVehicle.GetTypeName(list[i].Type));
                            counter++;
                        }
                    }
                    break;
            }

            double yMaxVal = 0;
            // Old series are cleared so that every area series below is rebuilt from this run's
            // data.
            netChartWorkAtAreas.ChartGroups.Group0.ChartData.SeriesList.Clear();
            if (vehicleIndex.Length > 0)
            {
                ChartDataSeries cds = null;
                for (int i = 0; i < dataSeries.Count; i++)
                {
                    cds = netChartWorkAtAreas.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
                    cds.Label = legendList[i];
                    cds.X.CopyDataIn(vehicleIndex);
                    cds.Y.CopyDataIn(dataSeries[i].SerieData);

                    // Picks the largest value in the series. At least one value exists, because
                    // numberOfSeries is positive once the list is non-empty.
                    double aMaxVal = dataSeries[i].SerieData.OrderByDescending(x => x).First();
                    if (aMaxVal > yMaxVal)
                        yMaxVal = aMaxVal;
                }
            }

            // Ten percent headroom above the tallest bar: a maximum of 20 hours gives AxisY.Max =
            // 22.
            yMaxVal = yMaxVal * 1.1d;
            netChartWorkAtAreas.ChartArea.AxisY.Max =  yMaxVal;

            // The sort runs after the chart series were created, so only the table rows follow
            // WorkID order. Chart series and legend keep the order in which areas were found.
            dataSeries.Sort(delegate(DataSerieInfo d1, DataSerieInfo d2)
            {
                return d1.WorkID - d2.WorkID;
            }
            );
            
            for(int i = 0; i < dataSeries.Count; i++)
            {
                ds = dataSeries[i];
                row = netFlexGridResourceData.Rows.Add();
                // Each row is one area; its caption shows the WorkID.
                row.Caption = string.Format("Area {0}", ds.WorkID);
                for (int j = 0; j < ds.SerieData.Length; j++)
                {
                    // Slot j goes to column j + 1 because column 0 is the header column.
                    row[j + 1] = ds.SerieData[j];
                }
            }
            // Closes the BeginUpdate and SuspendLayout made before the table and chart were
            // rebuilt.
            netFlexGridResourceData.EndUpdate();
            netChartWorkAtAreas.ResumeLayout();
        }

        /// <summary>
        /// Dispatches on DataTypeToShow; any other value leaves the display unchanged.
        /// </summary>
        void ViewResults()
        {
            switch (DataTypeToShow)
            {
                case DataTypeToShowEnum.WorkDataAll:
                    ViewWorkDataResults();
                    break;
                case DataTypeToShowEnum.WorkPerArea:
                    ViewWorkPerAreaResults();
                    break;
                case DataTypeToShowEnum.BrokenInfo:
                    ViewBrokenInfoResults();
                    break;
            }
        }

        /// <summary>
        /// Shows state times for the vehicles in view. Whole lists are passed to ViewPeriodicData
        /// or ViewVehicleResult. Only single-vehicle mode is laid out here, with one grid row and
        /// one chart point per report period. Any exception is written to the console and
        /// swallowed.
        /// </summary>
        void ViewWorkDataResults()
        {
            try
            {
                if (VehList == null)
                    return;

                VehicleStatInfo vI;
                SyvoLia.Baseclasses.MineVehicle vehicle = null;
                List<int> statesToView;
                // The two lists differ only in NonAvailable. Their order decides which Group1
                // chart series each state fills, so Group1 needs at least as many series as the
                // list has entries, 12 or 11.
                if (includeNonAvailableTime)
                    statesToView  = new List<int>() { 
                        (int)ObjectStateEnum.Work, (int)ObjectStateEnum.Idle, (int)ObjectStateEnum.Mealbreak, 
                        (int)ObjectStateEnum.Downtime, (int)ObjectStateEnum.PlannedMaintenance, (int)ObjectStateEnum.VehicleSpecific,
                        (int)ObjectStateEnum.Resource, (int)ObjectStateEnum.Boulder,
                        (int)ObjectStateEnum.WaitForRepair, (int)ObjectStateEnum.ActivitySwitchTime, 
                        (int)ObjectStateEnum.WaitingAtFace, (int)ObjectStateEnum.NonAvailable
                    };
                else
                    statesToView = new List<int>() { 
                        (int)ObjectStateEnum.Work, (int)ObjectStateEnum.Idle, (int)ObjectStateEnum.Mealbreak, 
                        (int)ObjectStateEnum.Downtime, (int)ObjectStateEnum.PlannedMaintenance, (int)ObjectStateEnum.VehicleSpecific,
                        (int)ObjectStateEnum.Resource, (int)ObjectStateEnum.Boulder,
                        (int)ObjectStateEnum.WaitForRepair, (int)ObjectStateEnum.ActivitySwitchTime, 
                        (int)ObjectStateEnum.WaitingAtFace
                    };

                // Besides counting the main time types, this is the offset in each Statistics row
                // where sub-state values start, at nrSubStates + 0 through nrSubStates + 5.
                int nrSubStates = MineVehicle.NumberOfTimeStatisticTypes;

                int[] xData;
                double[][] vehicleTimeYData;
                double[][] vehicleTimeSubStateYData;
                double yMaxVal = 0;
                // The chart is visible only when there are vehicles; the final table or chart
                // choice below may override this.
                netChartVehicleResource.Visible = VehList.Count > 0;
                switch (vehicleModeToShow)
                {
                    case VehicleModeToShowEnum.All:
                        switch (GroupBy)
                        {
                            case GroupByEnum.Period:
                                ViewPeriodicData(VehList);
                                break;

                            default:
                                ViewVehicleResult(VehList, nrSubStates);
                       

                                break;
                        }
                        break;
                    case VehicleModeToShowEnum.SelectedTypes:
                        ViewVehicleResult(SelectedVehicles, nrSubStates);


                        break;
                    case VehicleModeToShowEnum.Single:
                        int index = comboBoxVehicles.SelectedIndex;
                        // The selected item must be a VehicleInfo. A SelectedIndex of -1 throws
                        // here and ends in the catch below.
                        vehicle = ((VehicleInfo)comboBoxVehicles.Items[comboBoxVehicles.SelectedIndex]).theVehicle;
                        vI = FindVehicleStatistics(vehicle);
                        // With no period data, every control on the form is hidden. The method
                        // then returns before the table-or-chart choice at the end.
                        if (vehicle.StatisticsTimePerTimeTypePerPeriod.Count == 0)
                        {
                            foreach (Control control in this.Controls)
                                control.Visible = false;
                            return;
                        }
                        else
                            PrintGeneralStatistics();

                        

                        // Every chart array has one entry per period of this vehicle, one array
                        // per main state and per sub-state.
                        xData = new int[vehicle.StatisticsTimePerTimeTypePerPeriod.Count];
                        vehicleTimeYData = new double[statesToView.Count][];
                        vehicleTimeSubStateYData = new double[MineVehicle.NumberOfSubTimeStatisticTypes][];

                        for (int i = 0; i < vehicleTimeYData.Length; i++)
                            vehicleTimeYData[i] = new double[vehicle.StatisticsTimePerTimeTypePerPeriod.Count];
                        for (int i = 0; i < vehicleTimeSubStateYData.Length; i++)
                            vehicleTimeSubStateYData[i] = new double[vehicle.StatisticsTimePerTimeTypePerPeriod.Count];
                        // The row count comes from ReportPeriodsAvailable, while the loop runs
                        // over this vehicle's period count. Writes at i + stopIndex stay in range
                        // only while that count fits the rows.
                        netFlexGridResourceData.Rows.Count = ReportPeriodsAvailable + 1;
                        // Data rows start right after the fixed header rows.
                        int stopIndex = netFlexGridResourceData.Rows.Fixed;

                        DateTime tmpDateTime;
                        string tmpStr = null;
                        if(nrSubStates > 0)
                        {
                            yMaxVal = 0;
                            for (int i = 0; i < vehicle.StatisticsTimePerTimeTypePerPeriod.Count; i++)
                            {

                                tmpDateTime = ModelData.Results.PeriodStartDates[i];
                                tmpStr = SyvoLia.Baseclasses.DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, tmpDateTime, MainForm.culture);
                                // Column 0 gets the period caption, built from the period's start
                                // date, the report length and the main culture.
                                netFlexGridResourceData[i + stopIndex, 0] = tmpStr;
                                if(ShowResultsAsPercentage)
                                {
                                    // Grid columns are addressed by name, so a column with each of
                                    // these names must exist in the grid.
                                    netFlexGridResourceData[i + stopIndex, "Work"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.Work, i);
                                    netFlexGridResourceData[i + stopIndex, "Idle"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.Idle, i);
                                    netFlexGridResourceData[i + stopIndex, "Mealbreak"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.Mealbreak, i);
                                    netFlexGridResourceData[i + stopIndex, "Downtime"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.Downtime, i);
                                    netFlexGridResourceData[i + stopIndex, "PM"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.PlannedMaintenance, i);
                                    netFlexGridResourceData[i + stopIndex, "VehicleSpecific"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.VehicleSpecific, i);
                                    netFlexGridResourceData[i + stopIndex, "Resource"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.Resource, i);
                                    netFlexGridResourceData[i + stopIndex, "Boulder"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.Boulder, i);
                                    netFlexGridResourceData[stopIndex + i, "WaitForRepair"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.WaitForRepair, i);
                                    netFlexGridResourceData[stopIndex + i, "ActivitySwitchTime"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.ActivitySwitchTime, i);
                                    netFlexGridResourceData[stopIndex + i, "WaitingAtFace"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.WaitingAtFace, i);
                                    if (includeNonAvailableTime)
                                        netFlexGridResourceData[stopIndex + i, "NonAvailable"] = vI.GetStatisticsForPeriodInPercentage(ObjectStateEnum.NonAvailable, i);
                                    
                                    // Sub-state percentages are requested through the
                                    // VehicleSubStateEnum overload rather than by row index.
                                    netFlexGridResourceData[stopIndex + i, "TrafficTime"] = vI.GetStatisticsForPeriodInPercentage(VehicleSubStateEnum.TrafficTime, i);
                                    netFlexGridResourceData[stopIndex + i, "WaitTime"] = vI.GetStatisticsForPeriodInPercentage(VehicleSubStateEnum.WaitTime, i);
                                    netFlexGridResourceData[stopIndex + i, "TravelTime"] = vI.GetStatisticsForPeriodInPercentage(VehicleSubStateEnum.TravelTime, i);
                                    netFlexGridResourceData[stopIndex + i, "OtherWait"] = vI.GetStatisticsForPeriodInPercentage(VehicleSubStateEnum.OtherWait, i);
                                    netFlexGridResourceData[stopIndex + i, "DestFull"] = vI.GetStatisticsForPeriodInPercentage(VehicleSubStateEnum.DestFull, i);
                                    netFlexGridResourceData[stopIndex + i, "AutonomousWorkTimeOutsideShift"] = vI.GetStatisticsForPeriodInPercentage(VehicleSubStateEnum.AutonomousWorkTimeOutsideShift, i);
                                }
                                else
                                {
                                    // In hours mode the raw value for period i and the state is
                                    // divided by 3600: 5400 shows as 1.5.
                                    netFlexGridResourceData[i + stopIndex, "Work"] = vI.Statistics[i][(int)ObjectStateEnum.Work] / 3600;
                                    netFlexGridResourceData[i + stopIndex, "Idle"] = vI.Statistics[i][(int)ObjectStateEnum.Idle] / 3600;
                                    netFlexGridResourceData[i + stopIndex, "Mealbreak"] = vI.Statistics[i][(int)ObjectStateEnum.Mealbreak] / 3600;
                                    netFlexGridResourceData[i + stopIndex, "Downtime"] = vI.Statistics[i][(int)ObjectStateEnum.Downtime] / 3600;
                                    netFlexGridResourceData[i + stopIndex, "PM"] = vI.Statistics[i][(int)ObjectStateEnum.PlannedMaintenance] / 3600;
                                    netFlexGridResourceData[i + stopIndex, "VehicleSpecific"] = vI.Statistics[i][(int)ObjectStateEnum.VehicleSpecific] / 3600;
                                    netFlexGridResourceData[i + stopIndex, "Resource"] = vI.Statistics[i][(int)ObjectStateEnum.Resource] / 3600;
                                    netFlexGridResourceData[i + stopIndex, "Boulder"] = vI.Statistics[i][(int)ObjectStateEnum.Boulder] / 3600;
                                    netFlexGridResourceData[stopIndex + i, "WaitForRepair"] = vI.Statistics[i][(int)ObjectStateEnum.WaitForRepair] / 3600;
                                    netFlexGridResourceData[stopIndex + i, "ActivitySwitchTime"] = vI.Statistics[i][(int)ObjectStateEnum.ActivitySwitchTime] / 3600;
                                    netFlexGridResourceData[stopIndex + i, "WaitingAtFace"] = vI.Statistics[i][(int)ObjectStateEnum.WaitingAtFace] / 3600;
                                    if (includeNonAvailableTime)
                                        netFlexGridResourceData[stopIndex + i, "NonAvailable"] = vI.Statistics[i][(int)ObjectStateEnum.NonAvailable] / 3600;

                                    netFlexGridResourceData[stopIndex + i, "TrafficTime"] = vI.Statistics[i][nrSubStates] / 3600; // Traffic Time
                                    netFlexGridResourceData[stopIndex + i, "WaitTime"] = vI.Statistics[i][nrSubStates + 1] / 3600; // Wait Time
                                    netFlexGridResourceData[stopIndex + i, "TravelTime"] = vI.Statistics[i][nrSubStates + 2] / 3600; // Travel Time
                                    netFlexGridResourceData[stopIndex + i, "OtherWait"] = vI.Statistics[i][nrSubStates + 3] / 3600; // Other wait
                                    netFlexGridResourceData[stopIndex + i, "DestFull"] = vI.Statistics[i][nrSubStates + 4] / 3600; // DestFull
                                    netFlexGridResourceData[stopIndex + i, "AutonomousWorkTimeOutsideShift"] = vI.Statistics[i][nrSubStates + 5] / 3600; // AutonomousWorkTimeOutsideShift
                                }
                                
                                // Periods are plotted at X = 1..n, matching the 1-based axis set
                                // below.
                                xData[i] = i + 1;
                                if (ShowResultsAsPercentage)
                                {
                                    for (int j = 0; j < statesToView.Count; j++)
                                    {
                                        // Series j receives the state at position j of
                                        // statesToView, which keeps the chart order tied to that
                                        // list.
                                        vehicleTimeYData[j][i] = vI.GetStatisticsForPeriodInPercentage((ObjectStateEnum)statesToView[j], i);
                                    }
                                    for (int j = 0; j < MineVehicle.NumberOfSubTimeStatisticTypes; j++)
                                    {
                                        // Here sub-states are taken as enum values j + 1. Hours
                                        // mode below reads them from row index nrSubStates + j.
                                        vehicleTimeSubStateYData[j][i] = vI.GetStatisticsForPeriodInPercentage((VehicleSubStateEnum)(j + 1), i);
                                        // Only sub-state percentages feed yMaxVal, and yMaxVal is
                                        // applied to AxisY only in percentage mode.
                                        if (vehicleTimeSubStateYData[j][i] > yMaxVal)
                                            yMaxVal = vehicleTimeSubStateYData[j][i];
                                    }
                                    
                                }
                                else
                                {
                                    for (int j = 0; j < statesToView.Count; j++)
                                    {
                                        vehicleTimeYData[j][i] = (vI.Statistics[i][statesToView[j]] / 3600);
                                    }
                                    for (int j = 0; j < MineVehicle.NumberOfSubTimeStatisticTypes; j++)
                                    {
                                        // Sub-state hours come straight from the row, after the
                                        // main time types.
                                        vehicleTimeSubStateYData[j][i] = (vI.Statistics[i][nrSubStates + j] / 3600);
                                    }
                                }
                            }

                            // Column 0 is sized to fit the period captions.
                            netFlexGridResourceData.AutoSizeCol(0);
                            netFlexGridResourceData.OnRowColChanged(0);
                            netChartVehicleResource.SuspendLayout();                      
                            
                            if (xData.Length > 0)
                            {
                                // Series are filled by index, so they must already exist in both
                                // chart groups: Group1 holds the main states in statesToView
                                // order, and Group0 holds the sub-states.
                                for (int i = 0; i < statesToView.Count; i++)
                                {
                                    netChartVehicleResource.ChartGroups.Group1.ChartData.SeriesList[i].X.CopyDataIn(xData);
                                    netChartVehicleResource.ChartGroups.Group1.ChartData.SeriesList[i].Y.CopyDataIn(vehicleTimeYData[i]);
                                }
                                for (int i = 0; i < vehicleTimeSubStateYData.Length; i++)
                                {
                                    netChartVehicleResource.ChartGroups.Group0.ChartData.SeriesList[i].X.CopyDataIn(xData);
                                    netChartVehicleResource.ChartGroups.Group0.ChartData.SeriesList[i].Y.CopyDataIn(vehicleTimeSubStateYData[i]);
                                }
                            }
                        }
                        if (ShowResultsAsPercentage)
                        {
                            // In percentage mode AxisY2 is fixed at 1.1 and AxisY at the largest
                            // sub-state value. In hours mode neither maximum is set here.
                            netChartVehicleResource.ChartArea.AxisY2.Max = 1.1d;
                            netChartVehicleResource.ChartArea.AxisY.Max = yMaxVal;
                        }
                        // One unit past the last period leaves a margin: 12 periods give AxisX.Max
                        // = 13.
                        netChartVehicleResource.ChartArea.AxisX.Max = Convert.ToDouble(xData.Length + 1);

                        // The Y axis always starts at zero, whatever the mode.
                        netChartVehicleResource.ChartArea.AxisY.Min = 0d;
                        netChartVehicleResource.ResumeLayout();
                        break;
                }

                // The table or the chart is shown according to radioButtonTable, and in either
                // case only when SelectedVehicles has entries. Single mode does not change that
                // list in this method.
                if (radioButtonTable.Checked)
                {
                    netFlexGridResourceData.Visible =  SelectedVehicles.Count > 0;
                    netChartVehicleResource.Visible = false;
                }
                else
                {
                    netFlexGridResourceData.Visible = false;
                    netChartVehicleResource.Visible = SelectedVehicles.Count > 0;
                }
            }
            catch(Exception e)
            {
                // Errors are only written to the console; the grid and charts keep whatever state
                // they had reached.
                Console.WriteLine(e.Message);
            }
            return;
        }
        /// <summary>
        /// Shows work time per mine area for all vehicles, for the selected ones, or for the one
        /// picked in the combo box, then shows either the table or the area chart. Any exception is
        /// written to the console and swallowed.
        /// </summary>
        void ViewWorkPerAreaResults()
        {
            try
            {
                if (VehList == null)
                    return;

                SyvoLia.Baseclasses.MineVehicle vehicle = null;
                // The area chart starts visible only when there are vehicles; the choice below
                // decides the final visibility.
                netChartWorkAtAreas.Visible = VehList.Count != 0;
                switch (vehicleModeToShow)
                {
                    case VehicleModeToShowEnum.All:
                        ViewVehicleWorkTimePerAreaResult(VehList);
                        break;
                    case VehicleModeToShowEnum.SelectedTypes:
                        ViewVehicleWorkTimePerAreaResult(SelectedVehicles);
                        break;
                    case VehicleModeToShowEnum.Single:
                        int index = comboBoxVehicles.SelectedIndex;
                        vehicle = ((VehicleInfo)comboBoxVehicles.Items[comboBoxVehicles.SelectedIndex]).theVehicle;
                        // Single mode replaces SelectedVehicles with just this vehicle, so the
                        // visibility check below sees a count of one. Any other view that reads
                        // SelectedVehicles afterwards also sees this change.
                        SelectedVehicles.Clear();
                        SelectedVehicles.Add(vehicle);
                        ViewVehicleWorkTimePerAreaResult(SelectedVehicles);
                        break;
                }

                // Only one of table and area chart stays visible, and only when SelectedVehicles
                // is not empty.
                if (radioButtonTable.Checked)
                {
                    netFlexGridResourceData.Visible = SelectedVehicles.Count > 0;
                    netChartWorkAtAreas.Visible = false;
                }
                else
                {
                    netFlexGridResourceData.Visible = false;
                    netChartWorkAtAreas.Visible = SelectedVehicles.Count > 0;
                }                
             }
            catch(Exception e)
            {
                // Errors are only written to the console; the display keeps whatever state it had
                // reached.
                Console.WriteLine(e.Message);
            }
            return;
        }
    }
}
