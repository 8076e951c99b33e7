/*
 * Builds a per-period report of minerals hauled in a mine simulation and shows it either as a line
 * chart or as a table. LoadData and ProcessDataRequired fetch the statistics from the results
 * layout, write one caption per report period, and refill the area and mineral-type lists.
 * ViewResult then rebuilds the chart series and grid columns from MineralStatisticsList, X and
 * ExistingMineAreas, using the current filter and grouping choices. The selection and radio-button
 * handlers call ViewResult again. Setting the first mineral type as selected is also what triggers
 * the first ViewResult after a load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using NETChart;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// A sub-screen tab page that turns mineral statistics into two parallel views: an
    /// amount-per-period line and a value-per-period line for each mineral, or each mineral and
    /// area pair. The same numbers fill table columns that end in a summed Total row.
    /// </summary>
    public class OutputMineralStatisticsForm : SubScreenBase
    {
        #region Defines

        public const int SCHEDULED = 0;
        public const int ACTIVE = 1;
        public const int WORK = 2;

        private enum SortEnum
        {
            Name,
            Utilization
        }

        #endregion

        #region Variables

        /// <summary>
        /// Palette used for the chart series, indexed by series position modulo its length. For
        /// example, the seventh amount series wraps back to Orange.
        /// </summary>
        private readonly Color[] DefinedColors = new Color[] { 
            Color.Orange, Color.Red, Color.Blue, Color.DarkCyan, Color.Green, Color.GreenYellow };

        private Label labelMineralTypeFilterCaption;
        private ListBox listBoxMineralTypes;
        private NETChart.NETChart netChartMineralsHauled;
        private List<MineralInfoForLocation> MineralStatisticsList;
        /// <summary>
        /// X coordinates 1..ReportPeriods shared by every chart series. PrintPeriodCaptions fills
        /// this array, so it must run before ViewResult copies it into a series.
        /// </summary>
        private int[] X;
        /// <summary>
        /// Area numbers returned by GetMineralAmounts. FillAreas sorts this same list in place, so
        /// ViewResult walks the areas in ascending order.
        /// </summary>
        private List<int> ExistingMineAreas;
        /// <summary>
        /// True while the last grid row is the summed Total row. ViewResult removes that row before
        /// rebuilding, and PrintPeriodCaptions resets the flag because it truncates the rows.
        /// </summary>
        private bool TotalCreated = false;
        /// <summary>
        /// Label step for the chart X axis: only every Nth period gets a caption. It is computed in
        /// CalculateDistanceBetweenDates.
        /// </summary>
        private int PrintEachNDate = 1;
        private Label labelGroupCation;
        private RadioButton radioButtonShowOnly;
        private ListBox listBoxAreas;
        private RadioButton radioButtonGroupEachMineralType;
        private RadioButton radioButtonGroupMineArea;
        private NETFlexGrid.NETFlexGrid netFlexGridMineralsHauled;
        private RadioButton radioButtonViewAllVehicles;
        private RadioButton radioButtonChart;
        private RadioButton radioButtonTable;
        private Label labelViewModeCaption;
        private Panel panelMain2;
        private Label labelPresentationCaption;
        private IContainer components;
        private ExtendedPanel.ExtendedPanel panelViewMode;
        private ExtendedPanel.ExtendedPanel panelPresentation;
        private ExtendedPanel.ExtendedPanel panelGroupBy;

        #endregion

        /// <summary>
        /// ModelData must be assigned before Init, because Init ends in InitUnitSystem, which reads
        /// ModelData.Settings.
        /// </summary>
        public OutputMineralStatisticsForm(ModelDataHolder modelData)
            : base(FormTypeEnum.OutputMineralForm)
        {
            InitializeComponent();
            ModelData = modelData;
            subScreenType = SubScreenTypeEnum.Out;
            mode = SubScreenModeEnum.TabPage;

            Init();
            LoadData(modelData);
        } // end OutputMineralStatisticsForm

        private void Init()
        {
            BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            panelMain2.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            panelPresentation.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

            // Lets equal adjacent cells in header row 0 merge across columns.
            netFlexGridMineralsHauled.AllowMergingFixed = AllowMergingEnum.FixedOnly;
            netFlexGridMineralsHauled.Rows[0].AllowMerging = true;

            netChartMineralsHauled.Header.Text = MineSim.OutputMineralsForm_Chart_Header_Text;

            formName = MineSim.OutputOutputMineralsForm_Text;
            InitUnitSystem();
        }

        #region " Overrides "

        private void InitUnitSystem()
        {
            // Y2 carries the money series of Group1 and Y carries the amount series of Group0, so
            // each axis title names its own unit.
            netChartMineralsHauled.ChartArea.AxisY2.Text
                = string.Format("Value ({0})", ModelData.Settings.Currency);
            netChartMineralsHauled.ChartArea.AxisY.Text
                = string.Format("Amount ({0})", ModelData.Settings.SmallWeightString);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Detaches the unit-change handler from the previous holder before base.LoadData replaces
        /// it. Without this, a reload would leave the form subscribed to the old holder, or
        /// subscribed twice to the same one. ViewResult is not called directly here.
        /// FillMineralTypes moves the selection from -1 (set by Clear) to 0, which raises
        /// SelectedIndexChanged and redraws.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            // Remove previous eventhandlers
            if (ModelData != null)
            {
                ModelData.AfterUnitSystemChangedEvent -= GlobalSettings_AfterUnitSystemChangedEvent;
            }
            base.LoadData(modelData);
            ModelData.AfterUnitSystemChangedEvent += GlobalSettings_AfterUnitSystemChangedEvent;

            Clear();

            if ((ModelData.Results != null) && (ModelData.Results.Settings != null))
            {
                // Must run before PrintPeriodCaptions, which uses the resulting PrintEachNDate to
                // decide which axis labels to add.
                CalculateDistanceBetweenDates();
                ExistingMineAreas = null;

                // Calculate mineral total amounts for each week and location
                // and get all locations where minerals are hauled from
                if (ModelData.Results.Layout != null)
                {
                    // The out parameter receives the list of areas that appear in the statistics.
                    // That list then feeds both FillAreas and the grouping in ViewResult.
                    MineralStatisticsList = ModelData.Results.Layout.GetMineralAmounts(ModelData, -1, -1, out ExistingMineAreas);
                }

                PrintPeriodCaptions();

                FillAreas(ExistingMineAreas);

                FillMineralTypes();
            }
        }

        /// <summary>
        /// Rebuilds the mineral list, and so resets its selection, only when
        /// UnprocessedDataFromPeriod is zero; otherwise the current filter is kept. Unlike
        /// LoadData, this path calls ViewResult explicitly. Any exception is written to the
        /// console, and base.ProcessDataRequired still runs.
        /// </summary>
        protected override void ProcessDataRequired()
        {
            try
            {
                if (UnprocessedDataFromPeriod == 0)
                {
                    FillMineralTypes();
                }

                ExistingMineAreas = null;

                // Calculate mineral total amounts for each week and location
                // and get all locations where minerals are hauled from
                if (ModelData.Results.Layout != null)
                {
                    MineralStatisticsList = ModelData.Results.Layout.GetMineralAmounts(ModelData, -1, -1, out ExistingMineAreas);
                }


                PrintPeriodCaptions();

                FillAreas(ExistingMineAreas);
                ViewResult();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            base.ProcessDataRequired();
        }

        #endregion // Overrides

        #region " Private methods "

        /// <summary>
        /// Rebuilds both views from scratch. For each defined mineral that passes the type filter,
        /// and for each area slot, it sums amounts and values per period into two arrays. If
        /// anything was found, it adds a table column pair and a chart series pair. Rows are 0 for
        /// the name, 1 for the area label and i+2 for period i.
        /// </summary>
        private void ViewResult()
        {
            var maxValue = 0d;
            try
            {
                // Leaves the chart and grid untouched when there is no data. The return also skips
                // the axis scaling and totals at the end of the method.
                if (MineralStatisticsList == null || MineralStatisticsList.Count == 0)
                {
                    // No data available
                    return;
                }

                netChartMineralsHauled.Visible = (MineralStatisticsList.Count > 0) && radioButtonChart.Checked;
                netFlexGridMineralsHauled.Visible = (MineralStatisticsList.Count > 0) && radioButtonTable.Checked;

                // The Total row from the last run would otherwise be counted as a period row, and
                // then summed into the next total.
                if (TotalCreated)
                {
                    // Remove previous total row
                    netFlexGridMineralsHauled.Rows.Remove(netFlexGridMineralsHauled.Rows.Count - 1);
                    TotalCreated = false;
                }

                var reportLength = ModelData.Results.ReportLength;
                Column c = null;
                Column d = null;
                var colIndex = 0;
                C1.Win.C1Chart.ChartDataSeries sequrenceWeight = null;
                List<int> mineAreas = null;
                ListItemInfo areaItem = null;

                // Check if all areas should be shown or if 
                // a selected number of areas should be visible
                if (radioButtonShowOnly.Checked)
                {
                    // Only some mine areas should be visible
                    mineAreas = new List<int>();
                    for (int i = 0; i < listBoxAreas.SelectedIndices.Count; i++)
                    {
                        areaItem = (ListItemInfo)listBoxAreas.SelectedItems[i];
                        mineAreas.Add(areaItem.ID);
                    }
                }

                // Check if data should be grouped on mineral type or area
                var areaCount = ExistingMineAreas.Count;
                if (radioButtonGroupEachMineralType.Checked)
                {
                    areaCount = 1;
                }
                else if (radioButtonGroupMineArea.Checked)
                {
                    if (radioButtonShowOnly.Checked)
                    {
                        if (mineAreas == null)
                        {
                            areaCount = 0;
                        }
                        else
                        {
                            areaCount = mineAreas.Count;
                        }
                    }
                    else
                    {
                        mineAreas = ExistingMineAreas;
                    }
                }

                // Create list with selected mineral type ID
                List<Guid> selectedMineralList = null;
                // A null list means no type filter. Any selected item whose ID is -1 drops the
                // filter entirely, even if other items were already added.
                for (var i = 0; i < listBoxMineralTypes.SelectedItems.Count; i++)
                {
                    areaItem = (ListItemInfo)listBoxMineralTypes.SelectedItems[i];
                    if (areaItem.ID == -1)
                    {
                        // None mineral type filter
                        selectedMineralList = null;
                        break;
                    }
                    if (selectedMineralList == null)
                    {
                        selectedMineralList = new List<Guid>();
                    }
                    selectedMineralList.Add(areaItem.GUID);
                }

                var sequrenceList = new List<double[]>();
                var mineArea = -1;
                MineralInfoForLocation mineStat = null;
                MineralStatInfo mineralStatInfo = null;
                netChartMineralsHauled.SuspendLayout();
                netChartMineralsHauled.ChartGroups.Group0.ChartData.SeriesList.Clear();
                netChartMineralsHauled.ChartGroups.Group1.ChartData.SeriesList.Clear();
                // Keeps only the fixed caption column, so every data column is recreated on each
                // call.
                netFlexGridMineralsHauled.Cols.Count = 1;

                var isEmpty = true;
                string seriesName = null;
                // mineArea stays -1 when grouping by mineral type, so the per-area check further
                // down never excludes anything in that mode.
                for (var j = 0; j < ModelDataHolder.DefinedMinerals.Count; j++)
                {
                    if ((selectedMineralList == null) || (selectedMineralList.Contains(ModelDataHolder.DefinedMinerals[j].GUID)))
                    {
                        for (var currArea = 0; currArea < areaCount; currArea++)
                        {
                            // Show result for a specific mine area
                            // (or all mine areas if all areas are to be shown)

                            isEmpty = true;
                            // Group by mine area/mineral type
                            if (radioButtonGroupMineArea.Checked)
                            {
                                // Group mineral types by mine area
                                mineArea = mineAreas[currArea];
                                seriesName = $"{ModelDataHolder.DefinedMinerals[j].Name} - Area {mineArea}";
                            }
                            else
                            {
                                // Group by mineral type (= "Each mineral type")
                                seriesName = ModelDataHolder.DefinedMinerals[j].Name;
                            }

                            // Index 0 holds amounts in the small weight unit and index 1 holds
                            // money values. The list is cleared after each mineral and area slot,
                            // so these two indices always belong to the current pair.
                            sequrenceList.Add(new double[ModelData.Results.ReportPeriods]);
                            sequrenceList.Add(new double[ModelData.Results.ReportPeriods]);

                            // Scans the whole statistics list once per period and keeps entries
                            // for period i. It applies the area filter, then the single-area
                            // match.
                            for (int i = 0; i < ModelData.Results.ReportPeriods; i++)
                            {
                                for (int k = 0; k < MineralStatisticsList.Count; k++)
                                {
                                    mineStat = MineralStatisticsList[k];

                                    if (mineStat.Period != i)
                                    {
                                        continue;
                                    }

                                    if ((mineAreas != null) && (!mineAreas.Contains(mineStat.MineArea)))
                                    {
                                        continue;
                                    }

                                    if ((mineArea != -1) && (mineArea != mineStat.MineArea))
                                    {
                                        continue;
                                    }

                                    mineralStatInfo =
                                        mineStat.Minerals.Find(
                                            m => m.MineralID.Equals(ModelDataHolder.DefinedMinerals[j].GUID));

                                    if (mineralStatInfo != null)
                                    {
                                        // Example: 2500 g gives 2.5 kg, which is converted to the
                                        // small weight unit. At a ValuePerKiloInSetCurrency of 4,
                                        // the value row gets 2.5 × 4 = 10.
                                        sequrenceList[0][i] += ModelData.Settings.Convert2SmallWeightFromKilos(
                                            mineralStatInfo.TotalAmountInGrams / 1000d);
                                        sequrenceList[1][i] += mineralStatInfo.TotalAmountInGrams / 1000d * 
                                            ModelDataHolder.DefinedMinerals[j].ValuePerKiloInSetCurrency;
                                        isEmpty = false;
                                    }
                                }
                            }

                            // A mineral and area pair with no matching entries in any period gets
                            // neither a column nor a series.
                            if (!isEmpty)
                            {
                                // colIndex stays 0, so each amount column is inserted right after
                                // the fixed column while value columns are appended at the end.
                                // With minerals A then B, the order is B amount, A amount, A
                                // value, B value.
                                c = netFlexGridMineralsHauled.Cols.Insert(netFlexGridMineralsHauled.Cols.Fixed + colIndex);
                                c.DataType = typeof (double);
                                c.Format = "N1";

                                d = netFlexGridMineralsHauled.Cols.Add();
                                d.DataType = typeof (double);
                                d.Format = "N1";

                                c[0] = string.Format("{0} amount ({1})", ModelDataHolder.DefinedMinerals[j].Name,
                                    ModelData.Settings.SmallWeightString);
                                d[0] = ModelDataHolder.DefinedMinerals[j].Name + " value";

                                // Group by mineral type
                                if (radioButtonGroupEachMineralType.Checked)
                                {
                                    c[1] = d[1] = "All areas";
                                }
                                else if (mineAreas != null)
                                {
                                    c[1] = d[1] = "Area " + mineAreas[currArea];
                                }
                                else
                                {
                                    c[1] = d[1] = "--";
                                }

                                for (var i = 0; i < sequrenceList[0].Length; i++)
                                {
                                    switch (ModelDataHolder.DefinedMinerals[j].MeasurementType)
                                    {
                                        case MineralInfo.MeasurementTypeEnum.Weight:
                                            c[i + 2] = sequrenceList[0][i];
                                            break;
                                        case MineralInfo.MeasurementTypeEnum.Volume:
                                            c[i + 2] = sequrenceList[0][i];
                                            break;
                                    }

                                    d[i + 2] = sequrenceList[1][i];

                                    if (sequrenceList[1][i] > maxValue)
                                    {
                                        maxValue = sequrenceList[1][i];
                                    }
                                }
                                netFlexGridMineralsHauled.AutoSizeCol(0);

                                if (sequrenceList[0].Length > 0)
                                {
                                    sequrenceWeight =
                                        netChartMineralsHauled.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries
                                            ();
                                    sequrenceWeight.Label = seriesName;
                                    // The colour index is the Group0 count minus one after adding.
                                    // For example, the third pair uses index 2, which is Blue.
                                    sequrenceWeight.LineStyle.Color =
                                        DefinedColors[
                                            (netChartMineralsHauled.ChartGroups.Group0.ChartData.SeriesList.Count -
                                                1)%DefinedColors.Length];
                                    sequrenceWeight.X.CopyDataIn(X);
                                    sequrenceWeight.Y.CopyDataIn(sequrenceList[0]);

                                    sequrenceWeight =
                                        netChartMineralsHauled.ChartGroups.Group1.ChartData.SeriesList.AddNewSeries
                                            ();
                                    sequrenceWeight.Label = seriesName + " value";
                                    // Uses the Group0 count too, so the dotted value series takes
                                    // the same colour as its amount partner.
                                    sequrenceWeight.LineStyle.Color =
                                        DefinedColors[
                                            (netChartMineralsHauled.ChartGroups.Group0.ChartData.SeriesList.Count -
                                                1)%DefinedColors.Length];
                                    sequrenceWeight.LineStyle.Pattern = C1.Win.C1Chart.LinePatternEnum.Dot;
                                    sequrenceWeight.X.CopyDataIn(X);
                                    sequrenceWeight.Y.CopyDataIn(sequrenceList[1]);

                                    netChartMineralsHauled.ChartArea.AxisY2.Min = 0;
                                }
                            }
                            sequrenceList.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            netFlexGridMineralsHauled.OnRowColChanged(0);
            // Leaves 10 % headroom above the largest value. For example, a peak of 200 gives a Y2
            // maximum of 220.
            netChartMineralsHauled.ChartArea.AxisY2.Max = maxValue * 1.1;
            netChartMineralsHauled.ResumeLayout();
            // More than the two fixed rows means at least one period row exists to total.
            if (netFlexGridMineralsHauled.Rows.Count > 2)
            {
                for (int i = 1; i < netFlexGridMineralsHauled.Cols.Count; i++)
                {
                    // Sum with group -1 adds one grand-total row. It is inserted at row 2, just
                    // below the headers, and then moved to the bottom and captioned.
                    netFlexGridMineralsHauled.Subtotal(AggregateEnum.Sum, -1, -1, i, "Total");
                    TotalCreated = true;
                }
                netFlexGridMineralsHauled.Rows.Move(2, netFlexGridMineralsHauled.Rows.Count - 1);
                netFlexGridMineralsHauled.Rows[netFlexGridMineralsHauled.Rows.Count - 1].Caption = "Total";

            }
        }

        /// <summary>
        /// Sorts the caller's list in place; a null list leaves the area box empty. Each item's ID
        /// is the area number, which ViewResult reads back for Show only.
        /// </summary>
        private void FillAreas(List<int> mineAreas)
        {
            listBoxAreas.Items.Clear();
            ListItemInfo itemInfo = null;
            if (mineAreas != null)
            {
                mineAreas.Sort();

                for (int i = 0; i < mineAreas.Count; i++)
                {
                    itemInfo = new ListItemInfo(mineAreas[i], "Area " + mineAreas[i]);
                    listBoxAreas.Items.Add(itemInfo);
                }
            }
        }

        /// <summary>
        /// Selecting index 0 raises SelectedIndexChanged, so by default only the first defined
        /// mineral is shown.
        /// </summary>
        private void FillMineralTypes()
        {
            listBoxMineralTypes.Items.Clear();
            if (ModelDataHolder.DefinedMinerals != null)
            {
                for (int i = 0; i < ModelDataHolder.DefinedMinerals.Count; i++)
                {
                    listBoxMineralTypes.Items.Add(
                        new ListItemInfo(ModelDataHolder.DefinedMinerals[i].GUID, ModelDataHolder.DefinedMinerals[i].Name));
                }
            }

            if (listBoxMineralTypes.Items.Count > 0)
            {
                listBoxMineralTypes.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Setting Rows.Count to 2 keeps only the two fixed header rows. That drops old period rows
        /// and any Total row, which is why TotalCreated is cleared. Example with PrintEachNDate 3:
        /// labels go to periods 0, 3 and 6 at x = 1, 4 and 7, which match X.
        /// </summary>
        private void PrintPeriodCaptions()
        {
            netChartMineralsHauled.ChartArea.AxisX.ValueLabels.Clear();
            netFlexGridMineralsHauled.Rows.Count = 2;
            TotalCreated = false;

            DateTime valueDate;
            int j;
            string valueDescr = null;
            X = new int[ModelData.Results.ReportPeriods];
            Row r = null;
            for (j = 0; j < ModelData.Results.ReportPeriods; j++)
            {
                valueDate = ModelData.Results.PeriodStartDates[j];
                valueDescr = DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, valueDate,
                                                       MainForm.culture);
                if (j % PrintEachNDate == 0)
                {
                    netChartMineralsHauled.ChartArea.AxisX.ValueLabels.Add(j + 1, valueDescr);
                }
                r = netFlexGridMineralsHauled.Rows.Add();
                r.Caption = valueDescr;
                X[j] = j + 1;
            }
        }

        /// <summary>
        /// Splits the chart area width evenly across periods. It then raises the step until step ×
        /// slot width reaches the height of a sample caption plus 1. Example: 600 px over 100
        /// periods gives 6 px per slot; with a 14 px caption, step 2 gives 12 and step 3 gives 18,
        /// so the result is 3.
        /// </summary>
        private void CalculateDistanceBetweenDates()
        {
            int w = netChartMineralsHauled.ChartArea.Size.Width;

            if (w > 0)
            {
                double calcW = w;
                if ((ModelData.Results != null) && (ModelData.Results.Settings != null))
                {
                    calcW /= ModelData.Results.ReportPeriods;
                    System.Drawing.Graphics gfx = CreateGraphics();
                    SizeF size = gfx.MeasureString("Test", netChartMineralsHauled.ChartArea.AxisX.Font);
                    size.Height += 1; // Add some extra space between captions

                    // Without results or settings while the width is positive, the previous step
                    // is kept.
                    PrintEachNDate = 1;
                    while (calcW*PrintEachNDate < size.Height)
                    {
                        PrintEachNDate++;
                    }
                }
            }
            else
            {
                PrintEachNDate = 1;
            }
        }

        private void Clear()
        {
            netFlexGridMineralsHauled.Clear();
            // Resetting to -1 guarantees that the later selection of index 0 is a change and
            // raises the redraw.
            listBoxMineralTypes.SelectedIndex = -1;
            netChartMineralsHauled.ChartGroups.Group0.ChartData.SeriesList.Clear();
            netChartMineralsHauled.ChartGroups.Group1.ChartData.SeriesList.Clear();
        }

        /// <summary>
        /// Keeps the grid inside the presentation panel with margins taken from its own position.
        /// The left X offset is applied on both sides, and the top gets Y while the bottom gets X.
        /// Example: 904×512 with the grid at (16,224) gives 872×272.
        /// </summary>
        private void panelMain2_Resize(object sender, EventArgs e)
        {
            Size s = panelPresentation.ClientSize;
            Size maxSize = s;
            maxSize.Width -= (netFlexGridMineralsHauled.Location.X * 2);
            maxSize.Height -= (netFlexGridMineralsHauled.Location.Y + netFlexGridMineralsHauled.Location.X);

            // A grid squeezed below 10 px in either direction is hidden, even in table mode.
            if ((maxSize.Width < 10) || (maxSize.Height < 10))
            {
                netFlexGridMineralsHauled.Visible = false;
            }
            else if (radioButtonTable.Checked)
            {
                netFlexGridMineralsHauled.Visible = true;
            }
            netFlexGridMineralsHauled.SetMaximumSize(maxSize);

            netFlexGridMineralsHauled.OnRowColChanged(0);
            // Only updates PrintEachNDate; the axis labels change on the next PrintPeriodCaptions.
            CalculateDistanceBetweenDates();
        }

        private void tableResourceData_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            netFlexGridMineralsHauled.OnRowColChanged(0);
        }

        private void ViewVehiclesChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both the Chart and Table buttons share this handler. It only swaps visibility once data
        /// rows exist, with no recalculation.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (netFlexGridMineralsHauled.Rows.Count > netFlexGridMineralsHauled.Rows.Fixed)
            {
                netChartMineralsHauled.Visible = radioButtonChart.Checked;
                netFlexGridMineralsHauled.Visible = radioButtonTable.Checked;
            }
        }

        private void groupBoxPresentation_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Within the mine-area filter group this button, captioned All minerals, is the all-areas
        /// option. Unchecking also raises CheckedChanged, so acting only when checked redraws once
        /// per switch.
        /// </summary>
        private void radioButtonViewAllVehicles_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonViewAllVehicles.Checked)
            {
                netChartMineralsHauled.Footer.Visible = false;
                netChartMineralsHauled.ChartArea.AxisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ValueLabels;

                ViewResult();
            }
        }

        /// <summary>
        /// The area list is only usable in Show only mode. Unchecking merely disables it, and the
        /// other button's handler does the redraw.
        /// </summary>
        private void radioButtonShowOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonShowOnly.Checked)
            {
                netChartMineralsHauled.Footer.Visible = false;
                listBoxAreas.Enabled = true;
                netChartMineralsHauled.ChartArea.AxisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ValueLabels;
                ViewResult();
            }
            else
            {
                listBoxAreas.Enabled = false;
            }
        }
        
        #endregion // Private methods

        #region Event Handlers

        /// <summary>
        /// Runs LoadData through Invoke on the control's thread. The single element of o, which is
        /// null, becomes LoadData's argument. Any exception from Invoke is discarded.
        /// </summary>
        private void DataStorage_NewOutputEvent()
        {
            object[] o = new object[1];
            LoadDelegate ld = LoadData;
            try
            {
                Invoke(ld, o);
            }
            catch
            {
            }
        }

        private void GlobalSettings_AfterUnitSystemChangedEvent()
        {
            InitUnitSystem();
        } // end GlobalSettings_AfterUnitSystemChangedEvent

        /// <summary>
        /// Multi-select box, so each selection change rebuilds both views.
        /// </summary>
        private void listBoxAreas_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewResult();
        }

        private void listBoxMineralTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxMineralTypes.SelectedIndex >= 0)
            {
                MineralInfo currMineral = null;
                ListItemInfo item = (ListItemInfo)listBoxMineralTypes.SelectedItem;
                currMineral = ModelDataHolder.DefinedMinerals.Find(item.GUID);
            }
            ViewResult();
        }

        /// <summary>
        /// As with the area filter buttons, only the newly checked button redraws, so a switch
        /// between the two grouping buttons rebuilds once.
        /// </summary>
        private void radioButtonGroupEachMineralType_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                ViewResult();
            }
        }

        private void radioButtonGroupMineArea_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                ViewResult();
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// The grid and chart share one location and size and are shown alternately. The grid
        /// starts hidden, with Chart, All minerals and Each mineral type checked. The grid's two
        /// fixed rows match the header rows that ViewResult writes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputMineralStatisticsForm));
            this.netFlexGridMineralsHauled = new NETFlexGrid.NETFlexGrid();
            this.radioButtonViewAllVehicles = new System.Windows.Forms.RadioButton();
            this.radioButtonTable = new System.Windows.Forms.RadioButton();
            this.radioButtonChart = new System.Windows.Forms.RadioButton();
            this.listBoxAreas = new System.Windows.Forms.ListBox();
            this.labelViewModeCaption = new System.Windows.Forms.Label();
            this.radioButtonShowOnly = new System.Windows.Forms.RadioButton();
            this.panelMain2 = new System.Windows.Forms.Panel();
            this.panelPresentation = new ExtendedPanel.ExtendedPanel();
            this.labelPresentationCaption = new System.Windows.Forms.Label();
            this.panelViewMode = new ExtendedPanel.ExtendedPanel();
            this.labelMineralTypeFilterCaption = new System.Windows.Forms.Label();
            this.listBoxMineralTypes = new System.Windows.Forms.ListBox();
            this.panelGroupBy = new ExtendedPanel.ExtendedPanel();
            this.radioButtonGroupMineArea = new System.Windows.Forms.RadioButton();
            this.radioButtonGroupEachMineralType = new System.Windows.Forms.RadioButton();
            this.labelGroupCation = new System.Windows.Forms.Label();
            this.netChartMineralsHauled = new NETChart.NETChart();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMineralsHauled)).BeginInit();
            this.panelMain2.SuspendLayout();
            this.panelPresentation.SuspendLayout();
            this.panelViewMode.SuspendLayout();
            this.panelGroupBy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netChartMineralsHauled)).BeginInit();
            this.SuspendLayout();
            // 
            // netFlexGridMineralsHauled
            // 
            this.netFlexGridMineralsHauled.AllowEditing = false;
            this.netFlexGridMineralsHauled.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridMineralsHauled.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMineralsHauled.AutoAdjustSize = false;
            this.netFlexGridMineralsHauled.AutoClipboard = true;
            this.netFlexGridMineralsHauled.ColumnInfo = "1,1,0,0,0,100,Columns:0{Width:97;}\t";
            this.netFlexGridMineralsHauled.EnableContextMenu = true;
            this.netFlexGridMineralsHauled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridMineralsHauled.Location = new System.Drawing.Point(16, 224);
            this.netFlexGridMineralsHauled.Name = "netFlexGridMineralsHauled";
            this.netFlexGridMineralsHauled.Rows.Count = 5;
            this.netFlexGridMineralsHauled.Rows.DefaultSize = 19;
            this.netFlexGridMineralsHauled.Rows.Fixed = 2;
            this.netFlexGridMineralsHauled.Size = new System.Drawing.Size(885, 284);
            this.netFlexGridMineralsHauled.StyleInfo = ((string)(resources.GetObject("netFlexGridMineralsHauled.StyleInfo")));
            this.netFlexGridMineralsHauled.TabIndex = 4;
            this.netFlexGridMineralsHauled.Visible = false;
            this.netFlexGridMineralsHauled.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.tableResourceData_AfterResizeColumn);
            // 
            // radioButtonViewAllVehicles
            // 
            this.radioButtonViewAllVehicles.Checked = true;
            this.radioButtonViewAllVehicles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonViewAllVehicles.Location = new System.Drawing.Point(16, 32);
            this.radioButtonViewAllVehicles.Name = "radioButtonViewAllVehicles";
            this.radioButtonViewAllVehicles.Size = new System.Drawing.Size(104, 24);
            this.radioButtonViewAllVehicles.TabIndex = 0;
            this.radioButtonViewAllVehicles.TabStop = true;
            this.radioButtonViewAllVehicles.Text = "All minerals";
            this.radioButtonViewAllVehicles.CheckedChanged += new System.EventHandler(this.radioButtonViewAllVehicles_CheckedChanged);
            // 
            // radioButtonTable
            // 
            this.radioButtonTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonTable.Location = new System.Drawing.Point(88, 192);
            this.radioButtonTable.Name = "radioButtonTable";
            this.radioButtonTable.Size = new System.Drawing.Size(104, 24);
            this.radioButtonTable.TabIndex = 1;
            this.radioButtonTable.Text = "Table";
            this.radioButtonTable.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonChart
            // 
            this.radioButtonChart.Checked = true;
            this.radioButtonChart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonChart.Location = new System.Drawing.Point(24, 192);
            this.radioButtonChart.Name = "radioButtonChart";
            this.radioButtonChart.Size = new System.Drawing.Size(64, 24);
            this.radioButtonChart.TabIndex = 0;
            this.radioButtonChart.TabStop = true;
            this.radioButtonChart.Text = "Chart";
            this.radioButtonChart.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // listBoxAreas
            // 
            this.listBoxAreas.Enabled = false;
            this.listBoxAreas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBoxAreas.Location = new System.Drawing.Point(120, 56);
            this.listBoxAreas.Name = "listBoxAreas";
            this.listBoxAreas.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAreas.Size = new System.Drawing.Size(144, 82);
            this.listBoxAreas.TabIndex = 2;
            this.listBoxAreas.SelectedIndexChanged += new System.EventHandler(this.listBoxAreas_SelectedIndexChanged);
            // 
            // labelViewModeCaption
            // 
            this.labelViewModeCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelViewModeCaption.Location = new System.Drawing.Point(16, 16);
            this.labelViewModeCaption.Name = "labelViewModeCaption";
            this.labelViewModeCaption.Size = new System.Drawing.Size(124, 16);
            this.labelViewModeCaption.TabIndex = 1;
            this.labelViewModeCaption.Text = "Mine area filters";
            // 
            // radioButtonShowOnly
            // 
            this.radioButtonShowOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonShowOnly.Location = new System.Drawing.Point(16, 56);
            this.radioButtonShowOnly.Name = "radioButtonShowOnly";
            this.radioButtonShowOnly.Size = new System.Drawing.Size(104, 24);
            this.radioButtonShowOnly.TabIndex = 1;
            this.radioButtonShowOnly.Text = "Show only:";
            this.radioButtonShowOnly.CheckedChanged += new System.EventHandler(this.radioButtonShowOnly_CheckedChanged);
            // 
            // panelMain2
            // 
            this.panelMain2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain2.Controls.Add(this.panelPresentation);
            this.panelMain2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain2.Location = new System.Drawing.Point(0, 0);
            this.panelMain2.Name = "panelMain2";
            this.panelMain2.Padding = new System.Windows.Forms.Padding(15);
            this.panelMain2.Size = new System.Drawing.Size(936, 542);
            this.panelMain2.TabIndex = 0;
            this.panelMain2.Resize += new System.EventHandler(this.panelMain2_Resize);
            // 
            // panelPresentation
            // 
            this.panelPresentation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPresentation.BorderColor = System.Drawing.Color.Gray;
            this.panelPresentation.CaptionColorOne = System.Drawing.Color.White;
            this.panelPresentation.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelPresentation.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelPresentation.CaptionTextColor = System.Drawing.Color.Black;
            this.panelPresentation.Controls.Add(this.radioButtonChart);
            this.panelPresentation.Controls.Add(this.labelPresentationCaption);
            this.panelPresentation.Controls.Add(this.radioButtonTable);
            this.panelPresentation.Controls.Add(this.panelViewMode);
            this.panelPresentation.Controls.Add(this.panelGroupBy);
            this.panelPresentation.Controls.Add(this.netChartMineralsHauled);
            this.panelPresentation.Controls.Add(this.netFlexGridMineralsHauled);
            this.panelPresentation.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelPresentation.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelPresentation.Location = new System.Drawing.Point(16, 16);
            this.panelPresentation.Name = "panelPresentation";
            this.panelPresentation.ShowCaption = false;
            this.panelPresentation.Size = new System.Drawing.Size(904, 512);
            this.panelPresentation.TabIndex = 14;
            this.panelPresentation.Resize += new System.EventHandler(this.groupBoxPresentation_Resize);
            // 
            // labelPresentationCaption
            // 
            this.labelPresentationCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPresentationCaption.Location = new System.Drawing.Point(16, 16);
            this.labelPresentationCaption.Name = "labelPresentationCaption";
            this.labelPresentationCaption.Size = new System.Drawing.Size(168, 16);
            this.labelPresentationCaption.TabIndex = 1;
            this.labelPresentationCaption.Text = "Mineral statistics";
            // 
            // panelViewMode
            // 
            this.panelViewMode.BorderColor = System.Drawing.Color.Gray;
            this.panelViewMode.CaptionColorOne = System.Drawing.Color.White;
            this.panelViewMode.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelViewMode.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelViewMode.CaptionTextColor = System.Drawing.Color.Black;
            this.panelViewMode.Controls.Add(this.labelMineralTypeFilterCaption);
            this.panelViewMode.Controls.Add(this.radioButtonViewAllVehicles);
            this.panelViewMode.Controls.Add(this.listBoxMineralTypes);
            this.panelViewMode.Controls.Add(this.listBoxAreas);
            this.panelViewMode.Controls.Add(this.labelViewModeCaption);
            this.panelViewMode.Controls.Add(this.radioButtonShowOnly);
            this.panelViewMode.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelViewMode.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelViewMode.Location = new System.Drawing.Point(16, 40);
            this.panelViewMode.Name = "panelViewMode";
            this.panelViewMode.ShowCaption = false;
            this.panelViewMode.Size = new System.Drawing.Size(451, 144);
            this.panelViewMode.TabIndex = 14;
            // 
            // labelMineralTypeFilterCaption
            // 
            this.labelMineralTypeFilterCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMineralTypeFilterCaption.Location = new System.Drawing.Point(272, 16);
            this.labelMineralTypeFilterCaption.Name = "labelMineralTypeFilterCaption";
            this.labelMineralTypeFilterCaption.Size = new System.Drawing.Size(144, 16);
            this.labelMineralTypeFilterCaption.TabIndex = 5;
            this.labelMineralTypeFilterCaption.Text = "Mineral type filters";
            // 
            // listBoxMineralTypes
            // 
            this.listBoxMineralTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBoxMineralTypes.Location = new System.Drawing.Point(275, 43);
            this.listBoxMineralTypes.Name = "listBoxMineralTypes";
            this.listBoxMineralTypes.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxMineralTypes.Size = new System.Drawing.Size(144, 95);
            this.listBoxMineralTypes.TabIndex = 2;
            this.listBoxMineralTypes.SelectedIndexChanged += new System.EventHandler(this.listBoxMineralTypes_SelectedIndexChanged);
            // 
            // panelGroupBy
            // 
            this.panelGroupBy.BorderColor = System.Drawing.Color.Gray;
            this.panelGroupBy.CaptionColorOne = System.Drawing.Color.White;
            this.panelGroupBy.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelGroupBy.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelGroupBy.CaptionTextColor = System.Drawing.Color.Black;
            this.panelGroupBy.Controls.Add(this.radioButtonGroupMineArea);
            this.panelGroupBy.Controls.Add(this.radioButtonGroupEachMineralType);
            this.panelGroupBy.Controls.Add(this.labelGroupCation);
            this.panelGroupBy.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelGroupBy.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelGroupBy.Location = new System.Drawing.Point(473, 40);
            this.panelGroupBy.Name = "panelGroupBy";
            this.panelGroupBy.ShowCaption = false;
            this.panelGroupBy.Size = new System.Drawing.Size(144, 144);
            this.panelGroupBy.TabIndex = 14;
            // 
            // radioButtonGroupMineArea
            // 
            this.radioButtonGroupMineArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonGroupMineArea.Location = new System.Drawing.Point(16, 64);
            this.radioButtonGroupMineArea.Name = "radioButtonGroupMineArea";
            this.radioButtonGroupMineArea.Size = new System.Drawing.Size(104, 24);
            this.radioButtonGroupMineArea.TabIndex = 2;
            this.radioButtonGroupMineArea.Text = "Mine area";
            this.radioButtonGroupMineArea.CheckedChanged += new System.EventHandler(this.radioButtonGroupMineArea_CheckedChanged);
            // 
            // radioButtonGroupEachMineralType
            // 
            this.radioButtonGroupEachMineralType.Checked = true;
            this.radioButtonGroupEachMineralType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonGroupEachMineralType.Location = new System.Drawing.Point(16, 40);
            this.radioButtonGroupEachMineralType.Name = "radioButtonGroupEachMineralType";
            this.radioButtonGroupEachMineralType.Size = new System.Drawing.Size(120, 24);
            this.radioButtonGroupEachMineralType.TabIndex = 2;
            this.radioButtonGroupEachMineralType.TabStop = true;
            this.radioButtonGroupEachMineralType.Text = "Each mineral type";
            this.radioButtonGroupEachMineralType.CheckedChanged += new System.EventHandler(this.radioButtonGroupEachMineralType_CheckedChanged);
            // 
            // labelGroupCation
            // 
            this.labelGroupCation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGroupCation.Location = new System.Drawing.Point(16, 16);
            this.labelGroupCation.Name = "labelGroupCation";
            this.labelGroupCation.Size = new System.Drawing.Size(120, 16);
            this.labelGroupCation.TabIndex = 1;
            this.labelGroupCation.Text = "Group by";
            // 
            // netChartMineralsHauled
            // 
            this.netChartMineralsHauled.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.netChartMineralsHauled.Cursor = System.Windows.Forms.Cursors.Cross;
            this.netChartMineralsHauled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netChartMineralsHauled.Location = new System.Drawing.Point(16, 224);
            this.netChartMineralsHauled.Name = "netChartMineralsHauled";
            this.netChartMineralsHauled.PropBag = ((string)(resources.GetObject("netChartMineralsHauled.PropBag")));
            this.netChartMineralsHauled.ShowStackedTooltip = true;
            this.netChartMineralsHauled.ShowType = NETChart.NETChart.ShowTypes.LineSymbol2D;
            this.netChartMineralsHauled.Size = new System.Drawing.Size(885, 284);
            this.netChartMineralsHauled.TabIndex = 15;
            // 
            // OutputMineralStatisticsForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "OutputMineralStatisticsForm";
            this.Size = new System.Drawing.Size(936, 542);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMineralsHauled)).EndInit();
            this.panelMain2.ResumeLayout(false);
            this.panelPresentation.ResumeLayout(false);
            this.panelViewMode.ResumeLayout(false);
            this.panelGroupBy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netChartMineralsHauled)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
