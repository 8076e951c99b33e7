/*
 * Shows per-vehicle cost results for a simulation model. LoadData, or ProcessDataRequired for the
 * current model, walks the model's result vehicles and keeps those that have a VehicleCost and at
 * least one positive cost. For each one it adds a grid row, a combo item and a chart axis label,
 * and records the vehicle's position in the full list in ShownVehicles. ShowCosts reads those
 * positions back to write four cost figures and their sum into the grid, add grand totals and feed
 * four stacked chart series. Choosing a combo item fills six detail labels, a currency change
 * rewrites only the captions, and the two radio buttons pick whether the chart or the table is
 * visible.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// Results screen with one row, one chart stack and one combo entry per vehicle that has any
    /// positive cost. The three lists are filled in the same order, so the k-th shown vehicle is
    /// table row Rows.Fixed + k, combo item k and chart x value k + 1.
    /// </summary>
    public class VehicleTotalCostForm : SubScreenBase
    {
        /// <summary>
        /// Outer panel that holds the table, the chart, both radio buttons and the detail panel;
        /// its Resize handler caps the table's size to the room left inside it.
        /// </summary>
        private ExtendedPanel.ExtendedPanel panelVehicleCosts;
        /// <summary>
        /// Inner detail panel that holds the vehicle combo and six caption/value label pairs.
        /// </summary>
        private ExtendedPanel.ExtendedPanel extendedPanel1;
        /// <summary>
        /// Row 0 is the fixed header. Columns 1 to 5 hold the figures and get their captions from
        /// SetCostCaptions, and ShowCosts later adds grand-total rows below the data.
        /// </summary>
        private NETFlexGrid.NETFlexGrid tableTotalCost;
        /// <summary>
        /// This is a direct child of the form, not of a panel, so ShowControls can show it alone
        /// while hiding everything else.
        /// </summary>
        private Label labelNoVehicles;
        /// <summary>
        /// The chart carries four stacked series, filled by ShowCosts with one x value per shown
        /// vehicle.
        /// </summary>
        private NETChart.NETChart netChartTotalCost;
        /// <summary>
        /// The six value labels are written by ShowDetailedVehicleCosts in the order of its label
        /// array, which is value1 to value6.
        /// </summary>
        private Label labelVehicleCostValue1;
        private Label labelVehicleCost1;
        private Label labelVehicleCost2;
        private Label labelVehicleCost3;
        private Label labelVehicleCost5;
        private Label labelVehicleCost4;
        private Label labelVehicleCost6;
        private Label labelVehicleCostValue2;
        private Label labelVehicleCostValue3;
        private Label labelVehicleCostValue5;
        private Label labelVehicleCostValue4;
        private Label labelVehicleCostValue6;
        /// <summary>
        /// This button is checked at design time and the table starts hidden, so the chart is the
        /// view shown first.
        /// </summary>
        private RadioButton radioButtonChart;
        private RadioButton radioButtonTable;
        /// <summary>
        /// This is a drop-down list only, and its items are VehicleInfo objects in the same order
        /// as ShownVehicles.
        /// </summary>
        private ComboBox comboBoxVehicle;
        private Label labelShowCosts4Vehicle;
        private Label labelVehicleCostsCaption;
        /// <summary>
        /// Its text includes the currency, so SetCostCaptions rewrites it on every load and
        /// currency change, while labelVehicleCostsCaption is set once in Init.
        /// </summary>
        private Label labelDetailedVehicleCostCaption;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Holds each shown vehicle's position in ModelData.Results.Vehicles, counted over all
        /// vehicles including skipped ones, so ShowCosts can look the vehicle up again.
        /// </summary>
        private readonly ArrayList ShownVehicles = new ArrayList();

        /// <summary>
        /// Runs InitializeComponent, Init and LoadData in that order, because Init and LoadData
        /// both use controls that InitializeComponent creates.
        /// </summary>
        public VehicleTotalCostForm(ModelDataHolder modelData) : base(FormTypeEnum.OutputVehicleCosts)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // ModelData must be set before Init, because SetCostCaptions reads the currency from
            // it.
            ModelData = modelData;
            // These base-class fields are set before Init and LoadData run, with the values Out
            // and TabPage as they stand.
            subScreenType = SubScreenTypeEnum.Out;
            mode = SubScreenModeEnum.TabPage;

            // Init runs before LoadData. LoadData removes a handler that was never added here,
            // which C# treats as a no-op.
            Init();
            LoadData(modelData);
        }

        /// <summary>
        /// Does one-time setup of colours, header texts, column types, series labels and detail
        /// captions, then runs SetCostCaptions for the captions that include the currency.
        /// </summary>
        void Init()
        {
            formName = MineSim.TotalCostForm_Text;

            BackColor = DataStorage.Instance.BackgroundColor;
            panelVehicleCosts.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // Makes the header row 30 px tall, taller than the 17 px default row size set in
            // InitializeComponent.
            tableTotalCost.Rows[0].Height = 30;
            // Only column 0 gets its header here, because the headers of columns 1 to 5 include
            // the currency and are written in SetCostCaptions.
            tableTotalCost[0, 0] = MineSim.TotalCostForm_TableCol0_Text;

            // Every non-fixed column holds the figures as numbers, shown whole, so Subtotal adds the
            // figures themselves and not their rounded text.
            for (int i = tableTotalCost.Cols.Fixed; i < tableTotalCost.Cols.Count; i++)
            {
                tableTotalCost.Cols[i].DataType = typeof(double);
                tableTotalCost.Cols[i].Format = "#,##0";
            }

            labelVehicleCostsCaption.Text = MineSim.TotalCostForm_groupBoxCost_Text;
            radioButtonChart.Text = MineSim.TotalCostForm_radioButtonChart_Text;
            radioButtonTable.Text = MineSim.TotalCostForm_radioButtonTable_Text;

            // The label indices match the series indices that ShowCosts fills, so series k and its
            // label describe the same cost.
            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[0].Label = MineSim.TotalCostForm_Graphlabel0_Text;
            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[1].Label = MineSim.TotalCostForm_Graphlabel1_Text;
            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[2].Label = MineSim.TotalCostForm_Graphlabel2_Text;
            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[3].Label = MineSim.TotalCostForm_Graphlabel3_Text;

            // These captions carry line breaks; the labels show them on one line.
            labelVehicleCost1.Text = MineSim.VehicleCostForm_costTable_ColSpareEquipment_Text.Replace('\n', ' ');
            labelVehicleCost2.Text = MineSim.VehicleCostForm_costTable_ColSpareElectric_Text.Replace('\n', ' ');
            labelVehicleCost3.Text = MineSim.VehicleCostForm_costTable_ColSpareFuel_Text.Replace('\n', ' ');
            labelVehicleCost4.Text = MineSim.VehicleCostForm_costTable_ColSpareTires_Text.Replace('\n', ' ');
            labelVehicleCost5.Text = MineSim.VehicleCostForm_costTable_ColSpareOther_Text.Replace('\n', ' ');
            labelVehicleCost6.Text = MineSim.VehicleCostForm_costTable_ColMaintLabour_Text.Replace('\n', ' ');

            SetCostCaptions();
        }

        /// <summary>
        /// Each resource text is used as a format string with ModelData.Settings.Currency as its
        /// single argument. The method is called from Init, LoadData, ProcessDataRequired and the
        /// currency-change handler.
        /// </summary>
        private void SetCostCaptions()
        {
            // Every caption that shows the currency is set here, so a currency change only needs
            // this method.
            labelDetailedVehicleCostCaption.Text = string.Format(MineSim.TotalCostForm_GroupboxVehicleCost_Text, ModelData.Settings.Currency);
            netChartTotalCost.ChartArea.AxisY.Text = (string.Format(MineSim.TotalCostForm_GraphYlabel_Text, ModelData.Settings.Currency));
            // These are only header captions. ShowCosts addresses the cells by the column names
            // Cost, Maintenance, Operator, Investment and Total, so those names in the grid's
            // ColumnInfo must stay in step with these positions.
            tableTotalCost[0, 1] = (string.Format(MineSim.TotalCostForm_TableCol1_Text, ModelData.Settings.Currency));
            tableTotalCost[0, 2] = (string.Format(MineSim.TotalCostForm_TableCol2_Text, ModelData.Settings.Currency));
            tableTotalCost[0, 3] = (string.Format(MineSim.TotalCostForm_TableCol3_Text, ModelData.Settings.Currency));
            tableTotalCost[0, 4] = (string.Format(MineSim.TotalCostForm_TableCol4_Text, ModelData.Settings.Currency));
            tableTotalCost[0, 5] = (string.Format(MineSim.TotalCostForm_TableCol5_Text, ModelData.Settings.Currency));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing is true, and the base class
            // always gets its Dispose call.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region public void LoadData(ModelDataHolder modelData)
        /// <summary>
        /// Rebuilds the whole screen on every call: combo, ShownVehicles, grid rows and axis labels
        /// are cleared and filled again from the given model.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            // Detaches from the old model before base.LoadData replaces ModelData, so the old
            // model no longer updates this screen.
            if (ModelData != null)
            {
                ModelData.CurrencyChangedEvent -= GlobalSettings_CurrencyChangedEvent;
            }
            base.LoadData(modelData);

            // Paired with the removal above, so repeated loads leave this screen subscribed once,
            // and only to the current model.
            ModelData.CurrencyChangedEvent += GlobalSettings_CurrencyChangedEvent;

            VehicleList vehicles = null;
            // A model without Results is treated the same as one with no vehicles.
            if (ModelData.Results != null)
            {
                vehicles = ModelData.Results.Vehicles;
            }

            // Both lists are cleared before the early return below, so no stale entries from a
            // previous model survive.
            comboBoxVehicle.Items.Clear();
            ShownVehicles.Clear();
            if (vehicles == null)
            {
                // With no results, every control is hidden and only the "no vehicles" label stays
                // visible.
                ShowControls(this, false);
                return;
            }

            //Initilize Table
            tableTotalCost.Rows.Count = tableTotalCost.Rows.Fixed;
                            
            //initialize series
            netChartTotalCost.ChartArea.AxisX.ValueLabels.Clear();
            int i = 0;
            Row row = null;
            VehicleCost vCost = null;
            foreach (MineVehicle vehicle in vehicles)
            {
                if (vehicle.OutputCost != null)
                {
                    // The cast expects FindCost to return either a VehicleCost or null.
                    vCost = (VehicleCost)vehicle.Costs.FindCost(null, false);

                    // A vehicle with a cost is listed only if one of these four costs is above zero.
                    // If all are zero or negative, it gets no row, no combo item and no chart
                    // label.
                    if(vCost != null && (vCost.SumAllHourCosts > 0 ||
                        vehicle.OutputCost.InvestmentCost > 0 ||
                        vehicle.OutputCost.OperatorCost > 0||
                        vehicle.OutputCost.MaintenanceLabourCost > 0))
                    {
                        // Stores i, the position in the full list, not the row number.
                        ShownVehicles.Add(i);

                        // Because the rows were reset to Rows.Fixed, the k-th shown vehicle lands
                        // at row Rows.Fixed + k, which is where ShowCosts writes its values.
                        row = tableTotalCost.Rows.Add();
                        
                        row[0] = vehicle.Name;
                        
                        // The combo item keeps the vehicle itself, which
                        // comboBoxVehicle_SelectedIndexChanged reads back to fill the detail
                        // labels.
                        comboBoxVehicle.Items.Add(new VehicleInfo(vehicle, null));
                        
                        // The label goes at the row index. With one fixed row this equals the x
                        // value i + 1 used in ShowCosts.
                        netChartTotalCost.ChartArea.AxisX.ValueLabels.Add(row.SafeIndex, vehicle.Name);
                        
                    }
                }
                // Counts every vehicle, shown or not, so the stored index matches the full list.
                i++;
            }
            
            // Lets the grid recompute its size for the new row count, as the resize handlers do
            // after changing its maximum size.
            tableTotalCost.OnRowColChanged(0);
            
            // This case covers models whose Results exist but where no vehicle passes the test.
            if (ShownVehicles.Count == 0)
            {
                ShowControls(this, false);
            }
            else
            {
                ShowControls(this, true);
                // Writes the values into the rows just created; the selection below then fills the
                // detail labels for the first combo item.
                ShowCosts();
                // Setting SelectedIndex to the value it already has raises no
                // SelectedIndexChanged. The handler is called directly so the detail panel shows
                // the new data.
                if (comboBoxVehicle.SelectedIndex == 0)
                {
                    comboBoxVehicle_SelectedIndexChanged(null, null);
                }
                else
                {
                    comboBoxVehicle.SelectedIndex = 0;
                }
            }

            // Runs again after base.LoadData, which may have switched ModelData to a model with
            // another currency.
            SetCostCaptions();
        }
        #endregion

        /// <summary>
        /// Refills the screen the same way as LoadData, but keeps the current model and also skips
        /// vehicles without a VehicleCost.
        /// </summary>
        protected override void ProcessDataRequired()
        {
            // These steps mirror LoadData, except that the model is not replaced and the currency
            // handler is left as it is.
            VehicleList vehicles = null;
            if (ModelData.Results != null)
            {
                vehicles = ModelData.Results.Vehicles;
            }

            comboBoxVehicle.Items.Clear();
            ShownVehicles.Clear();
            if (vehicles == null)
            {
                ShowControls(this, false);
                return;
            }

            //Initilize Table
            tableTotalCost.Rows.Count = tableTotalCost.Rows.Fixed;

            //initialize series
            netChartTotalCost.ChartArea.AxisX.ValueLabels.Clear();
            int i = 0;
            Row row = null;
            VehicleCost vCost = null;
            foreach (MineVehicle vehicle in vehicles)
            {
                if (vehicle.OutputCost != null)
                {
                    vCost = (VehicleCost)vehicle.Costs.FindCost(null, false);
                    // This nested test keeps the same rule as LoadData: a VehicleCost must exist
                    // and at least one of the four costs must be positive.
                    if (vCost != null)
                    {
                        if (vCost.SumAllHourCosts > 0 ||
                            vehicle.OutputCost.InvestmentCost > 0 ||
                            vehicle.OutputCost.OperatorCost > 0 ||
                            vehicle.OutputCost.MaintenanceLabourCost > 0)
                        {
                            ShownVehicles.Add(i);

                            row = tableTotalCost.Rows.Add();

                            row[0] = vehicle.Name;

                            comboBoxVehicle.Items.Add(new VehicleInfo(vehicle, null));

                            netChartTotalCost.ChartArea.AxisX.ValueLabels.Add(row.SafeIndex, vehicle.Name);

                        }
                    }
                    
                }
                i++;
            }

            tableTotalCost.OnRowColChanged(0);

            if (ShownVehicles.Count == 0)
            {
                ShowControls(this, false);
            }
            else
            {
                ShowControls(this, true);
                ShowCosts();
                if (comboBoxVehicle.SelectedIndex == 0)
                {
                    comboBoxVehicle_SelectedIndexChanged(null, null);
                }
                else
                {
                    comboBoxVehicle.SelectedIndex = 0;
                }
            }

            SetCostCaptions();
            // The base step runs only after the grid, chart, combo and captions have been rebuilt.
            base.ProcessDataRequired();
        }
        #region  Helper Methods
        /// <summary>
        /// Writes the per-vehicle values into the rows built by LoadData or ProcessDataRequired. It
        /// only reaches the table and chart code when at least one vehicle is shown, which requires
        /// Results to be set.
        /// </summary>
        private void ShowCosts()
        {
            VehicleList vehicles = ModelData.Results.Vehicles;
            // startRow begins at the first data row and moves down by one per shown vehicle, the
            // same order in which the rows were added.
            int startRow = tableTotalCost.Rows.Fixed;


            if (ShownVehicles.Count == 0)
            {
                tableTotalCost.Visible = false;
                netChartTotalCost.Visible = false;
                return;
            }

            // Each array has one slot per shown vehicle; the index used below, startRow -
            // Rows.Fixed, equals the loop counter k.
            int[] xValues = new int[ShownVehicles.Count];
            int[] yValues0 = new int[ShownVehicles.Count];
            int[] yValues1 = new int[ShownVehicles.Count];
            int[] yValues2 = new int[ShownVehicles.Count];
            int[] yValues3 = new int[ShownVehicles.Count];
        
            int i;
            for (i = 0; i < xValues.Length; i++)
            {
                // For three shown vehicles the x values are 1, 2 and 3, which with one fixed row
                // match the axis labels placed at row indices 1 to 3.
                xValues[i] = i+1;
            }

            // minMax starts at 0, so AxisY.Max is never set below 0.
            int minMax = 0;

            // If an exception occurs inside the loop, the loop stops early; the values filled so
            // far are still totalled and charted below.
            try
            {
                int k;
                int vehiclenr = 0;
                MineVehicle vehicle = null;
                for (k = 0 ; k < ShownVehicles.Count ; k++)
                {
                    // Maps the shown entry back to its position in the full vehicle list.
                    vehiclenr = (int)ShownVehicles[k];
                    vehicle = vehicles[vehiclenr];
                    // Cells are addressed by column name, so reordering the grid columns does not
                    // change where each figure goes.
                    tableTotalCost[startRow, "Cost"] = vehicle.OutputCost.TotalWorkHourCost;
                    tableTotalCost[startRow, "Maintenance"] = vehicle.OutputCost.MaintenanceLabourCost;
                    tableTotalCost[startRow, "Operator"] = vehicle.OutputCost.OperatorCost;
                    tableTotalCost[startRow, "Investment"] = vehicle.OutputCost.InvestmentCost;
                    // Total is the unrounded sum. For example, 1200.4 + 80 + 150 + 400 gives
                    // 1830.4, which the "#,##0" column format shows as 1,830.
                    tableTotalCost[startRow, "Total"] = vehicle.OutputCost.TotalWorkHourCost +
                                                        vehicle.OutputCost.MaintenanceLabourCost +
                                                        vehicle.OutputCost.OperatorCost +
                                                        vehicle.OutputCost.InvestmentCost;
                    // The int casts drop fractions, so the chart can differ from the table by less
                    // than one unit per item.
                    yValues0[startRow - tableTotalCost.Rows.Fixed] = (int)vehicle.OutputCost.TotalWorkHourCost;
                    yValues3[startRow - tableTotalCost.Rows.Fixed] = (int)vehicle.OutputCost.InvestmentCost;
                    yValues1[startRow - tableTotalCost.Rows.Fixed] = (int)vehicle.OutputCost.OperatorCost;
                    yValues2[startRow - tableTotalCost.Rows.Fixed] = (int)vehicle.OutputCost.MaintenanceLabourCost;

                    // Keeps the tallest stacked bar. For example, 1000 + 200 + 300 + 500 gives
                    // 2000, which becomes AxisY.Max so that stack reaches the top of the axis.
                    if (yValues0[startRow - tableTotalCost.Rows.Fixed] +
                        yValues3[startRow - tableTotalCost.Rows.Fixed] +
                        yValues1[startRow - tableTotalCost.Rows.Fixed] +
                        yValues2[startRow - tableTotalCost.Rows.Fixed] > minMax)
                    {
                        minMax = yValues0[startRow - tableTotalCost.Rows.Fixed] +
                                 yValues3[startRow - tableTotalCost.Rows.Fixed] +
                                 yValues1[startRow - tableTotalCost.Rows.Fixed] +
                                 yValues2[startRow - tableTotalCost.Rows.Fixed];
                    }

                    // The row's UserData holds its vehicle.
                    tableTotalCost.Rows[startRow].UserData = vehicle;
                    startRow++;
                }
            }
            catch (Exception)
            {
            }

            // Removes the total row from the previous fill first; otherwise each refresh would add
            // another one.
            tableTotalCost.Subtotal(AggregateEnum.Clear);
            // Column 0 is made the tree column before the grand totals are built.
            tableTotalCost.Tree.Column = 0;
            tableTotalCost.SubtotalPosition = SubtotalPositionEnum.BelowData;
            // With group -1 on both levels, this adds one grand-total row below the data for each
            // of columns 1 to 5.
            tableTotalCost.Subtotal(AggregateEnum.Sum, -1, -1, 1, "Total");
            tableTotalCost.Subtotal(AggregateEnum.Sum, -1, -1, 2, "Total");
            tableTotalCost.Subtotal(AggregateEnum.Sum, -1, -1, 3, "Total");
            tableTotalCost.Subtotal(AggregateEnum.Sum, -1, -1, 4, "Total");
            tableTotalCost.Subtotal(AggregateEnum.Sum, -1, -1, 5, "Total");

            // The x values run from 1 to N, so a maximum of N + 1 leaves half a bar's room on the
            // right.
            netChartTotalCost.ChartArea.AxisX.Max = ShownVehicles.Count + 1;

            // Series order is work hour, maintenance, operator, investment, matching the labels
            // set in Init. Note that the y arrays are numbered differently.
            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(xValues);
            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(yValues0);

            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[1].X.CopyDataIn(xValues);
            // yValues2 holds maintenance labour cost, so series 1 is maintenance.
            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[1].Y.CopyDataIn(yValues2);

            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[2].X.CopyDataIn(xValues);
            // yValues1 holds operator cost, so series 2 is operator.
            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[2].Y.CopyDataIn(yValues1);

            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[3].X.CopyDataIn(xValues);
            // yValues3 holds investment cost, so series 3 is investment.
            netChartTotalCost.ChartGroups.Group0.ChartData.SeriesList[3].Y.CopyDataIn(yValues3);

            netChartTotalCost.ChartArea.AxisY.Max = minMax;

        }

        /// <summary>
        /// Fills the six detail value labels for one vehicle: the first five come from its
        /// HourCostForWorkHours entries and the last from its maintenance labour cost.
        /// </summary>
        private void ShowDetailedVehicleCosts(MineVehicle veh)
        {
            // Each value label sits on the same screen row as the caption label with the same
            // number, so array position k pairs a value with the caption Init gave that row.
            Label[] detailedCostLabels = new Label[] { labelVehicleCostValue1, labelVehicleCostValue2, labelVehicleCostValue3, labelVehicleCostValue4 ,
						                                labelVehicleCostValue5, labelVehicleCostValue6};

            VehicleCost cost = (VehicleCost)veh.Costs.FindCost(null, false);
            // The array holds six labels, so this evaluates to 6 and reads
            // HourCostForWorkHours[0..5], which must hold at least six entries.
            int usedlabelLength = Math.Min(detailedCostLabels.Length, 8);
            for (int i = 0; i < usedlabelLength; i++)
            {
                // The format gives whole numbers with group separators; for example, 12345.6 is
                // shown as 12,346.
                detailedCostLabels[i].Text = String.Format("{0:#,#0}", veh.OutputCost.HourCostForWorkHours[i]);
            }
            // The sixth label is overwritten with the maintenance labour cost, matching the
            // caption given to labelVehicleCost6.
            detailedCostLabels[detailedCostLabels.Length - 1].Text = String.Format("{0:#,#0}", veh.OutputCost.MaintenanceLabourCost);

        }

        /// <summary>
        /// Only direct children are toggled; nested controls keep their own Visible value.
        /// </summary>
        private void ShowControls(Control ctrContainer, bool show)
        {
            foreach (Control ctr in ctrContainer.Controls)
            {
                
                ctr.Visible = show;
            }

            // labelNoVehicles is a direct child too, so it is set after the loop to the opposite
            // of the other controls.
            if (ctrContainer == this)
            {
                labelNoVehicles.Visible = !show;
            }
        }

        #endregion

        private void DataStorage_NewOutputEvent()
        {
            Object[] objParams = new Object[1];
            // Invoke runs LoadData on the UI thread and waits for it. The single argument passed
            // is null.
            this.Invoke(new LoadDelegate(LoadData), objParams);
        }
        #region flexgrid events
        
        /// <summary>
        /// For data rows in column 2, the handler draws the cell and then lays a Button over it at
        /// the cell's exact rectangle. Header and node rows, which include the grand-total rows,
        /// are skipped.
        /// </summary>
        private void tableTotalCost_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Col == 2 && e.Row > 0 && !tableTotalCost.Rows[e.Row].IsNode)
            {
                e.DrawCell();
                Button button = null;
                // Each row's button is created once and kept in the row's UserData, so later
                // redraws reuse it instead of creating a new one.
                if (tableTotalCost.Rows[e.Row].UserData == null)
                {
                    button = new Button();
                    tableTotalCost.Rows[e.Row].UserData = button;
                    button.Text = MineSim.TotalCostForm_TableColDetailed_Text;
                }
                else
                {
                    button = (Button)tableTotalCost.Rows[e.Row].UserData;
                }
                Rectangle rct = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
                button.Location = new Point(rct.Left, rct.Top);
                button.BackColor = SystemColors.Control;
                button.Size = new Size(rct.Width, rct.Height);
                // The Tag stores the column as X and the row as Y; CellButton_Click reads the row
                // back from it.
                button.Tag = new Point(e.Col, e.Row);
                button.Click += new EventHandler(CellButton_Click);

                ((C1FlexGrid)sender).Controls.Add(button);
                // Marks the cell as drawn, because DrawCell above has already painted it.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Uses the row number kept in the button's Tag to fetch the vehicle that ShowCosts stored
        /// in that row's UserData, then shows its detail costs.
        /// </summary>
        private void CellButton_Click(object sender, EventArgs e)
        {
            Point pnt = (Point)((Button)sender).Tag;
            MineVehicle veh = (MineVehicle)tableTotalCost.Rows[pnt.Y].UserData;
            
            ShowDetailedVehicleCosts(veh);
        }
        #endregion flexgrid events

        private void tableTotalCost_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Both views sit at the same location, 16,230 inside the panel, so only one of them may be
        /// visible at a time.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons raise this event on each switch. Reading both Checked states each
            // time leaves exactly one view visible.
            netChartTotalCost.Visible = radioButtonChart.Checked;
            tableTotalCost.Visible = radioButtonTable.Checked;
        }

        private void comboBoxVehicle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Assumes the combo is not empty. LoadData and ProcessDataRequired only select an item
            // after adding at least one.
            VehicleInfo vInfo = (VehicleInfo)comboBoxVehicle.Items[comboBoxVehicle.SelectedIndex];
            ShowDetailedVehicleCosts(vInfo.theVehicle);
        }
        
        private void TotalCostForm_Resize(object sender, EventArgs e)
        {
        }

        private void groupBoxCost_Resize(object sender, EventArgs e)
        {
            // Caps the table so it fits inside the panel, using its left offset as both the side
            // margins and the bottom margin. For a client size of 840x528 with the table at
            // 16,230, the cap is 808 wide and 528 - (230 + 16) = 282 high.
            Size sz = panelVehicleCosts.ClientSize;
            
            Size maxSize = sz;
            maxSize.Height -= tableTotalCost.Location.Y + tableTotalCost.Location.X;
            maxSize.Width -= tableTotalCost.Location.X * 2;
            tableTotalCost.SetMaximumSize(maxSize);
            tableTotalCost.OnRowColChanged(0);
        }

        private void panelVehicleCosts_Resize(object sender, EventArgs e)
        {
            // Only the height is reduced here; the width cap stays at the full client width.
            Size sz = panelVehicleCosts.ClientSize;
            // Caps the table height at what is left below its top, minus an 8 px margin. For
            // example, a client height of 528 and a top of 230 give 290.
            sz.Height -= tableTotalCost.Top + 8;
            tableTotalCost.SetMaximumSize(sz);
            // Makes the grid recompute its size within the new maximum.
            tableTotalCost.OnRowColChanged(0);
            
            
        }

        /// <summary>
        /// Only the captions change; the cost numbers are redrawn on the next load.
        /// </summary>
        private void GlobalSettings_CurrencyChangedEvent()
        {
            SetCostCaptions();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VehicleTotalCostForm));
            this.netChartTotalCost = new NETChart.NETChart();
            this.comboBoxVehicle = new System.Windows.Forms.ComboBox();
            this.labelVehicleCostValue1 = new System.Windows.Forms.Label();
            this.labelVehicleCost1 = new System.Windows.Forms.Label();
            this.labelVehicleCost2 = new System.Windows.Forms.Label();
            this.labelVehicleCost3 = new System.Windows.Forms.Label();
            this.labelVehicleCost5 = new System.Windows.Forms.Label();
            this.labelVehicleCost4 = new System.Windows.Forms.Label();
            this.labelVehicleCost6 = new System.Windows.Forms.Label();
            this.labelVehicleCostValue2 = new System.Windows.Forms.Label();
            this.labelVehicleCostValue3 = new System.Windows.Forms.Label();
            this.labelVehicleCostValue5 = new System.Windows.Forms.Label();
            this.labelVehicleCostValue4 = new System.Windows.Forms.Label();
            this.labelVehicleCostValue6 = new System.Windows.Forms.Label();
            this.labelShowCosts4Vehicle = new System.Windows.Forms.Label();
            this.radioButtonTable = new System.Windows.Forms.RadioButton();
            this.radioButtonChart = new System.Windows.Forms.RadioButton();
            this.labelDetailedVehicleCostCaption = new System.Windows.Forms.Label();
            this.labelVehicleCostsCaption = new System.Windows.Forms.Label();
            this.labelNoVehicles = new System.Windows.Forms.Label();
            this.panelVehicleCosts = new ExtendedPanel.ExtendedPanel();
            this.tableTotalCost = new NETFlexGrid.NETFlexGrid();
            this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
            ((System.ComponentModel.ISupportInitialize)(this.netChartTotalCost)).BeginInit();
            this.panelVehicleCosts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tableTotalCost)).BeginInit();
            this.extendedPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // netChartTotalCost
            // 
            this.netChartTotalCost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.netChartTotalCost.BackColor = System.Drawing.Color.Transparent;
            this.netChartTotalCost.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.netChartTotalCost.Location = new System.Drawing.Point(16, 230);
            this.netChartTotalCost.Name = "netChartTotalCost";
            this.netChartTotalCost.PropBag = resources.GetString("netChartTotalCost.PropBag");
            this.netChartTotalCost.ShowStackedTooltip = true;
            this.netChartTotalCost.ShowType = NETChart.NETChart.ShowTypes.Normal;
            this.netChartTotalCost.Size = new System.Drawing.Size(808, 280);
            this.netChartTotalCost.TabIndex = 8;
            // 
            // comboBoxVehicle
            // 
            this.comboBoxVehicle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVehicle.Location = new System.Drawing.Point(160, 40);
            this.comboBoxVehicle.Name = "comboBoxVehicle";
            this.comboBoxVehicle.Size = new System.Drawing.Size(200, 21);
            this.comboBoxVehicle.TabIndex = 0;
            this.comboBoxVehicle.SelectedIndexChanged += new System.EventHandler(this.comboBoxVehicle_SelectedIndexChanged);
            // 
            // labelVehicleCostValue1
            // 
            this.labelVehicleCostValue1.Location = new System.Drawing.Point(136, 64);
            this.labelVehicleCostValue1.Name = "labelVehicleCostValue1";
            this.labelVehicleCostValue1.Size = new System.Drawing.Size(100, 16);
            this.labelVehicleCostValue1.TabIndex = 11;
            this.labelVehicleCostValue1.Text = "0";
            // 
            // labelVehicleCost1
            // 
            this.labelVehicleCost1.Location = new System.Drawing.Point(16, 64);
            this.labelVehicleCost1.Name = "labelVehicleCost1";
            this.labelVehicleCost1.Size = new System.Drawing.Size(120, 16);
            this.labelVehicleCost1.TabIndex = 10;
            this.labelVehicleCost1.Text = "Vehicle cost 1";
            // 
            // labelVehicleCost2
            // 
            this.labelVehicleCost2.Location = new System.Drawing.Point(16, 80);
            this.labelVehicleCost2.Name = "labelVehicleCost2";
            this.labelVehicleCost2.Size = new System.Drawing.Size(120, 16);
            this.labelVehicleCost2.TabIndex = 10;
            this.labelVehicleCost2.Text = "Vehicle cost 2";
            // 
            // labelVehicleCost3
            // 
            this.labelVehicleCost3.Location = new System.Drawing.Point(16, 96);
            this.labelVehicleCost3.Name = "labelVehicleCost3";
            this.labelVehicleCost3.Size = new System.Drawing.Size(120, 16);
            this.labelVehicleCost3.TabIndex = 10;
            this.labelVehicleCost3.Text = "Vehicle cost 3";
            // 
            // labelVehicleCost5
            // 
            this.labelVehicleCost5.Location = new System.Drawing.Point(16, 128);
            this.labelVehicleCost5.Name = "labelVehicleCost5";
            this.labelVehicleCost5.Size = new System.Drawing.Size(120, 16);
            this.labelVehicleCost5.TabIndex = 10;
            this.labelVehicleCost5.Text = "Vehicle cost 5";
            // 
            // labelVehicleCost4
            // 
            this.labelVehicleCost4.Location = new System.Drawing.Point(16, 112);
            this.labelVehicleCost4.Name = "labelVehicleCost4";
            this.labelVehicleCost4.Size = new System.Drawing.Size(120, 16);
            this.labelVehicleCost4.TabIndex = 10;
            this.labelVehicleCost4.Text = "Vehicle cost 4";
            // 
            // labelVehicleCost6
            // 
            this.labelVehicleCost6.Location = new System.Drawing.Point(240, 64);
            this.labelVehicleCost6.Name = "labelVehicleCost6";
            this.labelVehicleCost6.Size = new System.Drawing.Size(120, 16);
            this.labelVehicleCost6.TabIndex = 10;
            this.labelVehicleCost6.Text = "Vehicle cost 6";
            // 
            // labelVehicleCostValue2
            // 
            this.labelVehicleCostValue2.Location = new System.Drawing.Point(136, 80);
            this.labelVehicleCostValue2.Name = "labelVehicleCostValue2";
            this.labelVehicleCostValue2.Size = new System.Drawing.Size(100, 16);
            this.labelVehicleCostValue2.TabIndex = 11;
            this.labelVehicleCostValue2.Text = "0";
            // 
            // labelVehicleCostValue3
            // 
            this.labelVehicleCostValue3.Location = new System.Drawing.Point(136, 96);
            this.labelVehicleCostValue3.Name = "labelVehicleCostValue3";
            this.labelVehicleCostValue3.Size = new System.Drawing.Size(100, 16);
            this.labelVehicleCostValue3.TabIndex = 11;
            this.labelVehicleCostValue3.Text = "0";
            // 
            // labelVehicleCostValue5
            // 
            this.labelVehicleCostValue5.Location = new System.Drawing.Point(136, 128);
            this.labelVehicleCostValue5.Name = "labelVehicleCostValue5";
            this.labelVehicleCostValue5.Size = new System.Drawing.Size(100, 16);
            this.labelVehicleCostValue5.TabIndex = 11;
            this.labelVehicleCostValue5.Text = "0";
            // 
            // labelVehicleCostValue4
            // 
            this.labelVehicleCostValue4.Location = new System.Drawing.Point(136, 112);
            this.labelVehicleCostValue4.Name = "labelVehicleCostValue4";
            this.labelVehicleCostValue4.Size = new System.Drawing.Size(100, 16);
            this.labelVehicleCostValue4.TabIndex = 11;
            this.labelVehicleCostValue4.Text = "0";
            // 
            // labelVehicleCostValue6
            // 
            this.labelVehicleCostValue6.Location = new System.Drawing.Point(360, 64);
            this.labelVehicleCostValue6.Name = "labelVehicleCostValue6";
            this.labelVehicleCostValue6.Size = new System.Drawing.Size(100, 16);
            this.labelVehicleCostValue6.TabIndex = 11;
            this.labelVehicleCostValue6.Text = "0";
            // 
            // labelShowCosts4Vehicle
            // 
            this.labelShowCosts4Vehicle.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelShowCosts4Vehicle.Location = new System.Drawing.Point(16, 40);
            this.labelShowCosts4Vehicle.Name = "labelShowCosts4Vehicle";
            this.labelShowCosts4Vehicle.Size = new System.Drawing.Size(144, 16);
            this.labelShowCosts4Vehicle.TabIndex = 10;
            this.labelShowCosts4Vehicle.Text = "Show detailed costs for:";
            // 
            // radioButtonTable
            // 
            this.radioButtonTable.Location = new System.Drawing.Point(88, 200);
            this.radioButtonTable.Name = "radioButtonTable";
            this.radioButtonTable.Size = new System.Drawing.Size(56, 24);
            this.radioButtonTable.TabIndex = 1;
            this.radioButtonTable.Text = "Table";
            this.radioButtonTable.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonChart
            // 
            this.radioButtonChart.Checked = true;
            this.radioButtonChart.Location = new System.Drawing.Point(16, 200);
            this.radioButtonChart.Name = "radioButtonChart";
            this.radioButtonChart.Size = new System.Drawing.Size(56, 24);
            this.radioButtonChart.TabIndex = 0;
            this.radioButtonChart.TabStop = true;
            this.radioButtonChart.Text = "Chart";
            this.radioButtonChart.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // labelDetailedVehicleCostCaption
            // 
            this.labelDetailedVehicleCostCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDetailedVehicleCostCaption.Location = new System.Drawing.Point(16, 16);
            this.labelDetailedVehicleCostCaption.Name = "labelDetailedVehicleCostCaption";
            this.labelDetailedVehicleCostCaption.Size = new System.Drawing.Size(216, 16);
            this.labelDetailedVehicleCostCaption.TabIndex = 1;
            this.labelDetailedVehicleCostCaption.Text = "Detailed vehicle cost";
            // 
            // labelVehicleCostsCaption
            // 
            this.labelVehicleCostsCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVehicleCostsCaption.Location = new System.Drawing.Point(16, 16);
            this.labelVehicleCostsCaption.Name = "labelVehicleCostsCaption";
            this.labelVehicleCostsCaption.Size = new System.Drawing.Size(216, 16);
            this.labelVehicleCostsCaption.TabIndex = 1;
            this.labelVehicleCostsCaption.Text = "Vehicle cost";
            // 
            // labelNoVehicles
            // 
            this.labelNoVehicles.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNoVehicles.Location = new System.Drawing.Point(16, 16);
            this.labelNoVehicles.Name = "labelNoVehicles";
            this.labelNoVehicles.Size = new System.Drawing.Size(280, 23);
            this.labelNoVehicles.TabIndex = 14;
            this.labelNoVehicles.Text = "No vehicles with any cost exist!";
            // 
            // panelVehicleCosts
            // 
            this.panelVehicleCosts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelVehicleCosts.BorderColor = System.Drawing.Color.Gray;
            this.panelVehicleCosts.CaptionColorOne = System.Drawing.Color.White;
            this.panelVehicleCosts.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelVehicleCosts.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelVehicleCosts.CaptionTextColor = System.Drawing.Color.Black;
            this.panelVehicleCosts.Controls.Add(this.tableTotalCost);
            this.panelVehicleCosts.Controls.Add(this.extendedPanel1);
            this.panelVehicleCosts.Controls.Add(this.radioButtonTable);
            this.panelVehicleCosts.Controls.Add(this.radioButtonChart);
            this.panelVehicleCosts.Controls.Add(this.netChartTotalCost);
            this.panelVehicleCosts.Controls.Add(this.labelVehicleCostsCaption);
            this.panelVehicleCosts.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelVehicleCosts.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelVehicleCosts.Location = new System.Drawing.Point(16, 16);
            this.panelVehicleCosts.Name = "panelVehicleCosts";
            this.panelVehicleCosts.ShowCaption = false;
            this.panelVehicleCosts.Size = new System.Drawing.Size(840, 528);
            this.panelVehicleCosts.TabIndex = 15;
            this.panelVehicleCosts.Resize += new System.EventHandler(this.panelVehicleCosts_Resize);
            // 
            // tableTotalCost
            // 
            this.tableTotalCost.AllowEditing = false;
            this.tableTotalCost.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.tableTotalCost.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.tableTotalCost.AutoAdjustSize = false;
            this.tableTotalCost.ColumnInfo = resources.GetString("tableTotalCost.ColumnInfo");
            this.tableTotalCost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableTotalCost.Location = new System.Drawing.Point(16, 230);
            this.tableTotalCost.Name = "tableTotalCost";
            this.tableTotalCost.Rows.Count = 2;
            this.tableTotalCost.Rows.DefaultSize = 17;
            this.tableTotalCost.Size = new System.Drawing.Size(529, 280);
            this.tableTotalCost.StyleInfo = resources.GetString("tableTotalCost.StyleInfo");
            this.tableTotalCost.TabIndex = 12;
            this.tableTotalCost.Visible = false;
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanel1.Controls.Add(this.labelVehicleCostValue2);
            this.extendedPanel1.Controls.Add(this.labelVehicleCostValue3);
            this.extendedPanel1.Controls.Add(this.labelVehicleCostValue5);
            this.extendedPanel1.Controls.Add(this.labelVehicleCostValue4);
            this.extendedPanel1.Controls.Add(this.labelVehicleCostValue6);
            this.extendedPanel1.Controls.Add(this.labelShowCosts4Vehicle);
            this.extendedPanel1.Controls.Add(this.labelDetailedVehicleCostCaption);
            this.extendedPanel1.Controls.Add(this.labelVehicleCostValue1);
            this.extendedPanel1.Controls.Add(this.labelVehicleCost1);
            this.extendedPanel1.Controls.Add(this.labelVehicleCost2);
            this.extendedPanel1.Controls.Add(this.labelVehicleCost3);
            this.extendedPanel1.Controls.Add(this.labelVehicleCost5);
            this.extendedPanel1.Controls.Add(this.comboBoxVehicle);
            this.extendedPanel1.Controls.Add(this.labelVehicleCost4);
            this.extendedPanel1.Controls.Add(this.labelVehicleCost6);
            this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanel1.Location = new System.Drawing.Point(16, 40);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.ShowCaption = false;
            this.extendedPanel1.Size = new System.Drawing.Size(472, 152);
            this.extendedPanel1.TabIndex = 11;
            // 
            // VehicleTotalCostForm
            // 
            this.Controls.Add(this.labelNoVehicles);
            this.Controls.Add(this.panelVehicleCosts);
            this.Name = "VehicleTotalCostForm";
            this.Size = new System.Drawing.Size(872, 558);
            this.Resize += new System.EventHandler(this.TotalCostForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.netChartTotalCost)).EndInit();
            this.panelVehicleCosts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tableTotalCost)).EndInit();
            this.extendedPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
