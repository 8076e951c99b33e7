/*
 * Fills the vehicle time-usage chart and grid from per-vehicle simulation statistics, showing one
 * entry per vehicle or one per vehicle type. ViewVehicleResult builds two tables, indexed first by
 * state and then by vehicle or group. One holds service-state times such as Work, Idle and repair
 * waits; the other holds travel and wait sub-state times. Values are in hours or as percentages.
 * The same arrays feed the grid rows, the chart series and the X-axis labels, so all three must
 * keep one vehicle or group order. Grouped mode keeps that order by numbering groups as their type
 * first appears in the list and by resetting the checkIfDone flags before each pass that must
 * visit every group once.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using SyvoLia.Baseclasses;
using NETChart;
using NETFlexGrid;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;

// This class shows various statistics from system simulation

namespace MineSimulator.Forms
{
    public partial class VehicleResourceForm : SubScreenBase
    {
        /// <summary>
        /// Writes statistics for the vehicles in list to netChartVehicleResource and
        /// netFlexGridResourceData. EntriesIn1Period is the position in TotalSumForEachTimeType
        /// where the sub-state totals start; if it is zero or negative, the chart and grid are
        /// cleared instead of filled.
        /// </summary>
        private void ViewVehicleResult(VehicleList list, int EntriesIn1Period)
        {
            // With no vehicles, everything is hidden and emptied and the method returns before any
            // statistics are read.
            if (list.Count == 0)
            {
                netChartVehicleResource.Visible = false;
                netChartVehicleResource.ChartGroups.Group0.ChartData.SeriesList.Clear();
                netChartVehicleResource.ChartGroups.Group1.ChartData.SeriesList.Clear();

                netChartWorkAtAreas.ChartGroups.Group0.ChartData.SeriesList.Clear();
                netChartWorkAtAreas.ChartGroups.Group1.ChartData.SeriesList.Clear();

                netFlexGrid1.Visible = false;
                // Setting the row count to the fixed-row count drops every data row and keeps the
                // header.
                netFlexGrid1.Rows.Count = netFlexGrid1.Rows.Fixed;
                netFlexGridResourceData.Rows.Count = netFlexGridResourceData.Rows.Fixed;

                labelDistance.Text = "";
                labelUtilization.Text = "";
                return;
            }
            int i;
            int nLast;
            int[] index;
            double[][] serviceTime;
            // One array per sub-state type; each is allocated inside the EntriesIn1Period branch.
            double[][] overheadTime = new double[MineVehicle.NumberOfSubTimeStatisticTypes][];
            double ymax = 0.0;
            MineVehicle vehicle = null;
            VehicleStatInfo vehicleStat = null;
            List<int> serviceTimestatIndex = null;
            // The position of each state in this list is also its serviceTime row and its chart
            // series in Group1. The grid code below relies on the fixed order Work=0 …
            // WaitingAtFace=10, with NonAvailable=11 only when includeNonAvailableTime is set.
            if (includeNonAvailableTime)
            {
                serviceTimestatIndex = new List<int> { (int)ObjectStateEnum.Work, (int)ObjectStateEnum.Idle, (int)ObjectStateEnum.Mealbreak, (int)ObjectStateEnum.Downtime,
                                (int)ObjectStateEnum.PM, (int)ObjectStateEnum.VehicleSpecific, (int)ObjectStateEnum.Resource, (int)ObjectStateEnum.Boulder, (int)ObjectStateEnum.WaitForRepair,
                                (int)ObjectStateEnum.ActivitySwitchTime, (int)ObjectStateEnum.WaitingAtFace,(int)ObjectStateEnum.NonAvailable };
            }
            else
            {
                serviceTimestatIndex = new List<int>{(int)ObjectStateEnum.Work, (int)ObjectStateEnum.Idle, (int)ObjectStateEnum.Mealbreak, (int)ObjectStateEnum.Downtime,
                            (int)ObjectStateEnum.PM, (int)ObjectStateEnum.VehicleSpecific, (int)ObjectStateEnum.Resource, (int)ObjectStateEnum.Boulder, (int)ObjectStateEnum.WaitForRepair,
                            (int)ObjectStateEnum.ActivitySwitchTime, (int)ObjectStateEnum.WaitingAtFace };
            }
            // Number of chart and grid entries: the vehicle count by default, replaced by the
            // number of distinct types when grouping by type.
            int nVehicles = list.Count;
            int[] vehicleToGroupIndex = null;
            int[] groupCount = null;
            int[] checkIfDone = null;

            // Check if we should include groups
            switch (GroupBy)
            {
                case GroupByEnum.VehicleType:
                    // groupCount and groupTypeToNewIndex are sized by the number of enum values
                    // and indexed by each type's integer value.
                    Array typeValues = Enum.GetValues(typeof(MineVehicle.VehicleTypeEnum));
                    MineVehicle.VehicleTypeEnum[] arrayOfTypes = new MineVehicle.VehicleTypeEnum[typeValues.Length];
                    typeValues.CopyTo(arrayOfTypes, 0);
                    groupCount = new int[arrayOfTypes.Length];
                    int[] groupTypeToNewIndex = new int[arrayOfTypes.Length];

                    // List of indeces to which group each vehicle should go
                    vehicleToGroupIndex = new int[list.Count];
                    nVehicles = 0;
                    int nGroup = 0;
                    // Group numbers follow the order in which types first appear. For types A, B,
                    // A this gives groupCount[A]=2, groupCount[B]=1, A→0, B→1, vehicleToGroupIndex
                    // = [0,1,0] and nVehicles=2.
                    for (i = 0; i < list.Count; i++)
                    {
                        groupCount[(int)list[i].Type]++;
                        if (groupCount[(int)list[i].Type] == 1)  // We have encountered a new type for the first time
                        {
                            groupTypeToNewIndex[(int)list[i].Type] = nGroup++;
                            nVehicles++;
                        }
                        vehicleToGroupIndex[i] = groupTypeToNewIndex[(int)list[i].Type];
                    }
                    // Per-group "already handled" flags, reallocated before each pass that must
                    // touch every group exactly once.
                    checkIfDone = new int[groupCount.Length];
                    break;
            }

            index = new int[nVehicles];
            serviceTime = new double[serviceTimestatIndex.Count][];
            // X positions run from 1 to nVehicles, which leaves room at 0 and at index.Length + 1
            // for the axis margins set below.
            for (i = 0; i < index.Length; i++)
            {
                index[i] = i + 1;
            }

            PrintGeneralStatistics();

            // Suspend all graphics before updating data
            netChartVehicleResource.SuspendLayout();

            if (ShowResultsAsPercentage)
            {
                // Percentage values are plotted against a secondary axis capped at 1.1, which
                // leaves 0.1 of headroom above 1.0.
                netChartVehicleResource.ChartArea.AxisY2.Max = 1.1;
            }

            netChartVehicleResource.ChartArea.AxisX.Max = index.Length + 1;

            if (EntriesIn1Period > 0)
            {
                // Fills one serviceTime row per service state, then normalises it before moving to
                // the next state.
                for (int j = 0; j < serviceTimestatIndex.Count; j++)
                {
                    serviceTime[j] = new double[nVehicles];
                    for (i = 0; i < serviceTime[j].Length; i++)
                    {
                        // Vehicles with no statistics found keep this zero, in both modes.
                        serviceTime[j][i] = 0.0;  // Initialize all values to zero
                    }
                    for (i = 0; i < list.Count; i++)
                    {
                        vehicleStat = FindVehicleStatistics(list[i]);
                        if (vehicleStat != null)
                        {
                            if (ShowResultsAsPercentage)
                            {
                                switch (GroupBy)
                                {
                                    case GroupByEnum.EachVehicle:
                                        serviceTime[j][i] = vehicleStat.GetStatisticsSummaryInPercentage((ObjectStateEnum)serviceTimestatIndex[j]);
                                        break;
                                    case GroupByEnum.VehicleType:
                                        // NaN percentages are skipped so that a single vehicle
                                        // without data does not turn its whole group sum into NaN.
                                        if (!double.IsNaN(vehicleStat.GetStatisticsSummaryInPercentage((ObjectStateEnum)serviceTimestatIndex[j])))
                                            serviceTime[j][vehicleToGroupIndex[i]] += vehicleStat.GetStatisticsSummaryInPercentage((ObjectStateEnum)serviceTimestatIndex[j]);
                                        break;
                                }
                            }
                            else
                            {    // not ShowResultsAsPercentage
                                switch (GroupBy)
                                {
                                    case GroupByEnum.EachVehicle:
                                        // Dividing the accumulated total by 3600 converts seconds
                                        // to hours.
                                        serviceTime[j][i] = vehicleStat.TotalSumForEachTimeType[serviceTimestatIndex[j]] / 3600.0;
                                        break;
                                    case GroupByEnum.VehicleType:
                                        // In hour mode group values are plain sums across the
                                        // group's vehicles, with no averaging.
                                        serviceTime[j][vehicleToGroupIndex[i]] += vehicleStat.TotalSumForEachTimeType[serviceTimestatIndex[j]] / 3600.0;
                                        break;
                                }
                            }
                        }
                    }

                    // The flag reset below allocates only when checkIfDone already exists, that
                    // is, in type grouping. The flags then make each group divide just once, so a
                    // group with values 0.5, 0.6 and 0.7 sums to 1.8 and becomes 0.6.
                    if (radioButtonGroupVehicleType.Checked && ShowResultsAsPercentage)
                    {   // Divide by number of resources per group to get relative size normalized by 100%
                        if (checkIfDone != null)
                            checkIfDone = new int[nVehicles];
                        for (int k = 0; k < list.Count; k++)
                        {
                            if (checkIfDone[vehicleToGroupIndex[k]] == 0)
                            {
                                checkIfDone[vehicleToGroupIndex[k]] = 1;
                                serviceTime[j][vehicleToGroupIndex[k]] /= groupCount[(int)list[k].Type];
                            }
                        }
                    }
                }
                // ymax is the largest sub-state percentage seen; it sets the primary Y-axis
                // maximum further down.
                ymax = 0.0;

                // Get time statistics for each time type for each vehicle
                for (int j = 0; j < MineVehicle.NumberOfSubTimeStatisticTypes; j++)
                {
                    overheadTime[j] = new double[nVehicles];
                    for (i = 0; i < list.Count; i++)
                    {
                        vehicle = list[i];
                        vehicleStat = FindVehicleStatistics(list[i]);
                        if (vehicleStat != null)
                        {
                            if (ShowResultsAsPercentage)
                            {
                                switch (GroupBy)
                                {
                                    case GroupByEnum.EachVehicle:
                                        overheadTime[j][i] = vehicleStat.GetStatisticsSummaryInPercentage((VehicleSubStateEnum)(j + 1));
                                        if (overheadTime[j][i] > ymax)
                                            ymax = overheadTime[j][i];
                                        break;
                                    case GroupByEnum.VehicleType:
                                        if (!double.IsNaN(vehicleStat.GetStatisticsSummaryInPercentage((VehicleSubStateEnum)(j + 1))))
                                            overheadTime[j][vehicleToGroupIndex[i]] += vehicleStat.GetStatisticsSummaryInPercentage((VehicleSubStateEnum)(j + 1));
                                        // In type mode ymax is compared with the running group
                                        // sum, before the averaging below divides it.
                                        if (overheadTime[j][vehicleToGroupIndex[i]] > ymax)
                                            ymax = overheadTime[j][vehicleToGroupIndex[i]];
                                        break;
                                }
                            }
                            else
                            {   // not ShowResultsAsPercentage
                                switch (GroupBy)
                                {
                                    case GroupByEnum.EachVehicle:
                                        overheadTime[j][i] = vehicleStat.TotalSumForEachTimeType[EntriesIn1Period + j] / 3600.0;
                                        break;
                                    case GroupByEnum.VehicleType:
                                        overheadTime[j][vehicleToGroupIndex[i]] += vehicleStat.TotalSumForEachTimeType[EntriesIn1Period + j] / 3600.0;
                                        break;
                                }
                            }
                        }
                    }
                    // The same per-group averaging as for service states, using freshly zeroed
                    // flags for each sub-state.
                    if (radioButtonGroupVehicleType.Checked && ShowResultsAsPercentage)
                    {   // Compute average (will be a smaller sum, but size should be displayed relative to 100% after aggregated)
                        nLast = 0;
                        checkIfDone = new int[nVehicles];
                        for (i = 0; i < list.Count; i++)
                        {
                            if (checkIfDone[vehicleToGroupIndex[i]] == 0)
                            {
                                checkIfDone[vehicleToGroupIndex[i]] = 1;
                                overheadTime[j][vehicleToGroupIndex[i]] /= groupCount[(int)list[i].Type];
                                nLast++;
                            }
                        }
                    }
                }

                // Dropping to the fixed rows first also removes any Total subtotal row left from
                // an earlier call, before resizing.
                netFlexGridResourceData.Rows.Count = netFlexGridResourceData.Rows.Fixed;
                // nVehicles + 1 leaves room for one row per vehicle or group below a single fixed
                // header row, starting at firstrow.
                netFlexGridResourceData.Rows.Count = (nVehicles + 1);
                int firstrow = netFlexGridResourceData.Rows.Fixed;

                // The flags are cleared again because the row loop below uses them to emit each
                // group once.
                if (checkIfDone != null)
                    checkIfDone = new int[nVehicles];

                // j1 scans the vehicle list across every iteration of the outer loop. For each
                // grid row it moves ahead to the next vehicle whose group is not yet written, so
                // rows come out in first-appearance order, matching the group indices.
                int j1 = 0;
                for (i = 0; i < nVehicles; i++)
                {
                    switch (GroupBy)
                    {
                        case GroupByEnum.EachVehicle:
                            vehicle = list[i];
                            // Columns are addressed by name, so the grid must define every named
                            // column; NonAvailable is written only when that state was included
                            // above.
                            netFlexGridResourceData[firstrow + i, 0] = vehicle.Name;
                            netFlexGridResourceData[firstrow + i, "Work"] = serviceTime[0][i];
                            netFlexGridResourceData[firstrow + i,  "Idle"] = serviceTime[1][i];
                            netFlexGridResourceData[firstrow + i, "Mealbreak"] = serviceTime[2][i];
                            netFlexGridResourceData[firstrow + i, "Downtime"] = serviceTime[3][i];
                            netFlexGridResourceData[firstrow + i, "PM"] = serviceTime[4][i];
                            netFlexGridResourceData[firstrow + i, "VehicleSpecific"] = serviceTime[5][i];
                            netFlexGridResourceData[firstrow + i, "Resource"] = serviceTime[6][i];
                            netFlexGridResourceData[firstrow + i, "Boulder"] = serviceTime[7][i];
                            netFlexGridResourceData[firstrow + i, "WaitForRepair"] = serviceTime[8][i];
                            netFlexGridResourceData[firstrow + i, "ActivitySwitchTime"] = serviceTime[9][i];
                            netFlexGridResourceData[firstrow + i, "WaitingAtFace"] = serviceTime[10][i];
                            if (includeNonAvailableTime)
                                netFlexGridResourceData[firstrow + i, "NonAvailable"] = serviceTime[11][i];
                            netFlexGridResourceData[firstrow + i, "TrafficTime"] = overheadTime[0][i];
                            netFlexGridResourceData[firstrow + i, "WaitTime"] = overheadTime[1][i];
                            netFlexGridResourceData[firstrow + i, "TravelTime"] = overheadTime[2][i];
                            netFlexGridResourceData[firstrow + i, "OtherWait"] = overheadTime[3][i];
                            netFlexGridResourceData[firstrow + i, "DestFull"] = overheadTime[4][i];
                            netFlexGridResourceData[firstrow + i, "AutonomousWorkTimeOutsideShift"] = overheadTime[5][i];
                            break;
                        case GroupByEnum.VehicleType:
                            // With types A, B, A, row 0 is written from vehicle 0 (group 0), and
                            // row 1 from vehicle 1 (group 1). Vehicle 2 is never reached, because
                            // its group is already flagged.
                            while (j1 < list.Count)
                            {
                                if (checkIfDone[vehicleToGroupIndex[j1]] == 0)
                                {
                                    checkIfDone[vehicleToGroupIndex[j1]] = 1;
                                    netFlexGridResourceData[firstrow + i, 0] = MineVehicle.GetTypeName(list[j1].Type);
                                    netFlexGridResourceData[firstrow + i, "Work"] = serviceTime[0][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "Idle"] = serviceTime[1][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "Mealbreak"] = serviceTime[2][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "Downtime"] = serviceTime[3][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "PM"] = serviceTime[4][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "VehicleSpecific"] = serviceTime[5][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "Resource"] = serviceTime[6][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "Boulder"] = serviceTime[7][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "WaitForRepair"] = serviceTime[8][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "ActivitySwitchTime"] = serviceTime[9][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "WaitingAtFace"] = serviceTime[10][vehicleToGroupIndex[j1]];
                                    if (includeNonAvailableTime)
                                        netFlexGridResourceData[firstrow + i, "NonAvailable"] = serviceTime[11][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "TrafficTime"] = overheadTime[0][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "WaitTime"] = overheadTime[1][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "TravelTime"] = overheadTime[2][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "OtherWait"] = overheadTime[3][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "DestFull"] = overheadTime[4][vehicleToGroupIndex[j1]];
                                    netFlexGridResourceData[firstrow + i, "AutonomousWorkTimeOutsideShift"] = overheadTime[5][vehicleToGroupIndex[j1]];
                                    // Advances past the vehicle just written so the next row
                                    // starts its search after it.
                                    j1++;
                                    break;
                                }
                                j1++;
                            }
                            break;
                    }
                }
                netFlexGridResourceData.AutoSizeCols(0);
                netFlexGridResourceData.OnRowColChanged(0);

                // The chart groups must already hold at least as many series as there are service
                // states and sub-states; series are matched to arrays by position.
                if (index.Length > 0)
                {
                    for (i = 0; i < serviceTimestatIndex.Count; i++)
                    {
                        netChartVehicleResource.ChartGroups.Group1.ChartData.SeriesList[i].X.CopyDataIn(index);
                        netChartVehicleResource.ChartGroups.Group1.ChartData.SeriesList[i].Y.CopyDataIn(serviceTime[i]);
                    }
                    for (i = 0; i < overheadTime.Length; i++)
                    {
                        netChartVehicleResource.ChartGroups.Group0.ChartData.SeriesList[i].X.CopyDataIn(index);
                        netChartVehicleResource.ChartGroups.Group0.ChartData.SeriesList[i].Y.CopyDataIn(overheadTime[i]);
                    }
                }
                // Totals are added only for hour values; column 0 holds names, so the sum starts
                // at column 1 and is placed as a grand-total row below the data.
                if (!ShowResultsAsPercentage)
                {
                    // Add footer to flexgrid
                    netFlexGridResourceData.SubtotalPosition = SubtotalPositionEnum.BelowData;
                    for (i = 1; i < netFlexGridResourceData.Cols.Count; i++)
                    {
                        netFlexGridResourceData.Subtotal(AggregateEnum.Sum, -1, -1, i, "Total");
                    }
                }
            }
            else
            {
                // Without a valid EntriesIn1Period, every series is emptied and the grid cleared;
                // ymax stays 0, so a percentage axis ends at 0.1.
                for (i = 0; i < netChartVehicleResource.ChartGroups.Group0.ChartData.SeriesList.Count; i++)
                {
                    netChartVehicleResource.ChartGroups.Group0.ChartData.SeriesList[i].X.Clear();
                    netChartVehicleResource.ChartGroups.Group0.ChartData.SeriesList[i].Y.Clear();
                }
                for (i = 0; i < netChartVehicleResource.ChartGroups.Group1.ChartData.SeriesList.Count; i++)
                {
                    netChartVehicleResource.ChartGroups.Group1.ChartData.SeriesList[i].X.Clear();
                    netChartVehicleResource.ChartGroups.Group1.ChartData.SeriesList[i].Y.Clear();
                }
                netFlexGridResourceData.Clear();
            }
            if (ShowResultsAsPercentage)
            {
                // The primary axis gets 0.1 of headroom above the largest sub-state percentage.
                netChartVehicleResource.ChartArea.AxisY.Max = ymax + 0.1;
                netChartVehicleResource.ChartArea.AxisY.Min = 0.0;
            }

            // Clear the X axis of the service and overhead charts and set new
            netChartVehicleResource.ChartArea.AxisX.ValueLabels.Clear();
            netChartVehicleResource.ChartArea.AxisX.Text = "";

            // Axis labels sit at the same 1-based X positions as the plotted index values.
            switch (GroupBy)
            {
                case GroupByEnum.EachVehicle:
                    for (i = 0; i < list.Count; i++)
                    {
                        vehicle = list[i];
                        netChartVehicleResource.ChartArea.AxisX.ValueLabels.Add(i + 1, vehicle.Name);
                    }
                    break;
                case GroupByEnum.VehicleType:
                    // Flags are reset once more so the labels follow the same first-appearance
                    // group order as the grid rows and the series data.
                    if (checkIfDone != null)
                        checkIfDone = new int[nVehicles];
                    int j2 = 0;
                    for (i = 0; i < list.Count; i++)
                    {
                        if (checkIfDone[vehicleToGroupIndex[i]] == 0)
                        {
                            checkIfDone[vehicleToGroupIndex[i]] = 1;
                            netChartVehicleResource.ChartArea.AxisX.ValueLabels.Add(j2 + 1, MineVehicle.GetTypeName(list[i].Type));
                            j2++;
                        }
                    }
                    break;
            }
            // Ends the layout suspension begun before the chart data was changed.
            netChartVehicleResource.ResumeLayout();
        }
    }
}
