/*
 * Builds a per-location table and chart of loading cost, throughput and work time from the results
 * of a finished simulation model. LoadData re-subscribes to the model's unit and currency events,
 * empties the grid and chart, and sets the cost caption. ProcessDataRequired does the main work.
 * It gets the layout's locations, and CalculateCostsPerLocation drops those without data while
 * filling WorkCostInfoForLocations with each location's summed load/crush time and cost over all
 * vehicles. PrintLocationStatistics then writes one grid row per location in that dictionary, and
 * one chart point per non-Master location. A change of unit system reruns Init and LoadData, and
 * resizing splits the panel between the grid and the chart.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SimDataStorage;
using DriveDevelopment;
using NETChart;
using NETFlexGrid;
using SyvoLia.Baseclasses;
using MineSimulator.Forms;

#endregion

namespace MineSimulator
{
    /// <summary>
    /// Output sub screen showing loading and transport cost statistics per location.
    /// </summary>
    public class OutputLoadingTransportStatistics2Form : SubScreenBase
    {
        private Panel panelLTGraph;
        private Label labelVehicleStatisticsCaption;
        private NETChart.NETChart netChartStatistics;
        private NETFlexGrid.NETFlexGrid netFlexGridVehicles;
        private ExtendedPanel.ExtendedPanel panelMain2;
        private short[] X;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Keyed by location ID and shared between CalculateCostAndTime, which fills it, and
        /// PrintLocationStatistics, which reads it; it is emptied on every LoadData and at the
        /// start of each cost pass.
        /// </summary>
        Dictionary<Guid, WorkAndCostInfo> WorkCostInfoForLocations = new Dictionary<Guid,WorkAndCostInfo>();

        private Size maxSize = Size.Empty;
               
        #region Constructor, Destructor, Init

        public OutputLoadingTransportStatistics2Form(ModelDataHolder modelData) : base(FormTypeEnum.LTStatistics2)
        {
            // Controls must exist before Init styles them and LoadData resizes the grid and hides
            // the chart.
            InitializeComponent();
            subScreenType = SubScreenTypeEnum.Out;
            mode = SubScreenModeEnum.TabPage;
            Init();
            LoadData(modelData);
        }

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Without removing these handlers, the model would keep a reference to this screen
                // and keep calling its handlers after its controls are disposed.
                if (ModelData != null)
                {
                    ModelData.AfterUnitSystemChangedEvent -= GlobalSettings_AfterUnitSystemChangedEvent;
                    ModelData.CurrencyChangedEvent -= GlobalSettings_CurrencyChangedEvent;
                }
          
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Initialize the form caption, colors and the grid and chart look.
        /// </summary>
        private void Init()
        {
            formName = MineSim.OutputLoadingTransportStatisticsForm_Text;

            //Init look
            BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            panelMain2.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

            // Spill merging, together with merging allowed on header row 0, lets header text run
            // into empty neighbouring cells.
            netFlexGridVehicles.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            netFlexGridVehicles.Rows[0].AllowMerging = true;

            netChartStatistics.ChartArea.AxisX.AnnotationRotation = 45;
        }

        /// <summary>
        /// Loads/ initialize data for form from modeldata
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            // Unhook the events
            if (ModelData!=null)
            {
                // The old model is unhooked before base.LoadData so that handlers neither stay on
                // a replaced model nor get added twice when the same model is loaded again.
                ModelData.AfterUnitSystemChangedEvent-=GlobalSettings_AfterUnitSystemChangedEvent;
                ModelData.CurrencyChangedEvent-=GlobalSettings_CurrencyChangedEvent;
            }

            base.LoadData(modelData);

            // Hook the event after get new model
            ModelData.CurrencyChangedEvent+=GlobalSettings_CurrencyChangedEvent;
            // ModelData is read after base.LoadData, so the handlers attach to whatever model that
            // call leaves in place.
            ModelData.AfterUnitSystemChangedEvent+=GlobalSettings_AfterUnitSystemChangedEvent;

            try
            {
                // Clear grid and chart
                netFlexGridVehicles.Cols.Count = 1;
                // Leaves only the Location column and the two fixed rows set in the designer; the
                // chart stays hidden until PrintLocationStatistics makes it visible.
                netFlexGridVehicles.Rows.Count = 2;
                netChartStatistics.Visible = false;
                WorkCostInfoForLocations.Clear();
            }
            catch (Exception e)
            {
                try
                {
                    StreamWriter errorFile = new StreamWriter("c:\\fel.txt", false);
                    errorFile.WriteLine(e.Source);
                    errorFile.WriteLine(e.InnerException != null ? e.InnerException.Message : string.Empty);
                    errorFile.WriteLine(e.Message);
                    errorFile.WriteLine(e.TargetSite);
                    errorFile.WriteLine(e.StackTrace);
                    errorFile.Close();
                }
                catch {}
            }

            // Set cost captions
            SetCostCaptions();
        }
        #endregion

        /// <summary>
        /// Calculates the location statistics values and inserts them into the grid.
        /// </summary>
        protected override void ProcessDataRequired()
        {
            List<LocationData> locList;
            try
            {
                locList = ModelData.Results.Layout.GetLocations();
             
                // CalculateCostsPerLocation removes entries from locList in place, so the printing
                // step sees only locations that produced cost data.
                CalculateCostsPerLocation(locList);
                PrintLocationStatistics(locList, WorkCostInfoForLocations);
            }
            catch (Exception e)
            {
                // Errors are only written to the console, and base.ProcessDataRequired still runs
                // afterwards.
                Console.WriteLine(e.Message);
            }

            base.ProcessDataRequired();
        }

        private void CalculateCostsPerLocation(List<LocationData> locList)
        {
            VehicleList vList = null;
            // If Results or its Vehicles are null, the dictionary is not cleared and locList is
            // left as it was.
            if (ModelData.Results != null)
            {
                vList = ModelData.Results.Vehicles;
            }
            if (vList != null)
            {
                LayoutData layout = ModelData.Results.Layout;

                // Clear prev. data
                WorkCostInfoForLocations.Clear();

                int i, j, k;
                bool hasData = false;

                for (i = 0; i < locList.Count; i++)
                {
                    hasData = false;
                    // Master locations always count as having data, whatever their hauled kilos.
                    if (locList[i].Type == BaseLocation.LocationTypeEnum.Master)
                    {
                        hasData = true;
                    }
                    else
                    {
                        for (j = 0; j < locList[i].StatisticTotalHauledKilos.GetLength(0); j++)
                        {
                            for (k = 0; k < locList[i].StatisticTotalHauledKilos.GetLength(1); k++)
                            {
                                if (locList[i].StatisticTotalHauledKilos[j, k] != 0)
                                {
                                    hasData = true;
                                    // Setting j to int.MaxValue - 1 makes the outer loop's j++
                                    // reach int.MaxValue, which fails the bound check, so one
                                    // break leaves both loops.
                                    j = int.MaxValue - 1;
                                    break;
                                }
                            }
                        }
                    }

                    if (hasData)
                    {
                        if (!CalculateCostAndTime(locList[i], this.WorkCostInfoForLocations))
                        {
                            // Decrementing i keeps the scan on the element that shifts into this
                            // index; removing index 3 sets i to 2, and the loop's increment
                            // returns to 3, which now holds the former index 4.
                            locList.RemoveAt(i--);
                        }
                    }
                    else
                    {
                        locList.RemoveAt(i--);
                    }
                }
            }
        }

        /// <summary>
        /// Running totals for one location: load/crush seconds and money cost, summed over
        /// vehicles.
        /// </summary>
        class WorkAndCostInfo
        {
            public double WorkTimeInSeconds;
            public double Cost;
        }

        /// <summary>
        /// Reuses or creates the dictionary entry for loc, adds every vehicle's load/crush work
        /// there, and removes the entry and returns false when no vehicle worked at the location.
        /// </summary>
        private bool CalculateCostAndTime(LocationData loc, Dictionary<Guid, WorkAndCostInfo> workCostInfoForLocations)
        {
            int i;
            WorkAndCostInfo wAndCI = null;

            if (WorkCostInfoForLocations.ContainsKey(loc.ID))
            {
                wAndCI = WorkCostInfoForLocations[loc.ID];
            }
            else
            {
                wAndCI = new WorkAndCostInfo();
                WorkCostInfoForLocations.Add(loc.ID, wAndCI);
            }

            VehicleList vList = ModelData.Results.Vehicles;
            VehicleCost tempVC = null;
            MineVehicle veh = null;
            WorkAtLocationInfo wALI = null;
            bool containsLocation = false;

            for (i = 0; i < vList.Count; i++)
            {
                veh = vList[i];

                if (veh.WorkTimeAtLocations != null)
                {
                    // The vehicle's cost record is fetched for every vehicle with work data, but
                    // it is used only when that vehicle did load/crush work at this location.
                    tempVC = (VehicleCost)veh.Costs.FindCost(null, false);

                    wALI = veh.WorkTimeAtLocations.Find(loc.ID, WorkAtLocationInfo.WorkTypeEnum.LoadOrCrush);
                    if (wALI != null)
                    {
                        containsLocation = true;
                        wAndCI.WorkTimeInSeconds += wALI.WorkTime;
                        // Hourly rates are scaled by work seconds over 3600; for example, 1800 s
                        // at a 100 hourly sum plus 20 maintenance gives 50 + 10 = 60.
                        wAndCI.Cost += tempVC.SumHourCostsNoMaintenance * wALI.WorkTime / 3600.0;
                        wAndCI.Cost += (tempVC.MaintenanceCost * wALI.WorkTime / 3600.0);
                        // Operator cost is split by this location's share of the vehicle's total
                        // work time; 1800 s of a 7200 s total against an operator cost of 400 adds
                        // 100.
                        wAndCI.Cost += ((wALI.WorkTime / veh.WorkTime) * veh.OutputCost.OperatorCost);
                    }
                }
            }
            if (!containsLocation)
            {
                WorkCostInfoForLocations.Remove(loc.ID);

                return false;
            }

            return true;
        }

        enum ColumnTypeEnum
        {
            Full,
            Empty, Empty2,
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

        enum WhatToPrintForVehicleEnum { DumpAmount, HauledAmount };
        enum WhatToPrintForLocationEnum { FillGrade }

        /// <summary>
        /// Print statistics about locations.
        /// </summary>
        /// <param name="locList">
        /// Locations to print.
        /// </param>
        /// <param name="workCostInfoForLocations">
        /// Work time and cost per location id.
        /// </param>
        private void PrintLocationStatistics(List<LocationData> locList, Dictionary<Guid, WorkAndCostInfo> workCostInfoForLocations)
        {
            // Delete all rows from grid
            netFlexGridVehicles.Rows.Count = 1;

            // Column 0 holds the location caption from the designer; columns 1 to 4 hold cost per
            // tonne, tonnes per hour, work hours and tonnes per day.
            netFlexGridVehicles.Cols.Count = 5;
            
            netFlexGridVehicles.Cols[1].DataType = typeof (double);
            netFlexGridVehicles.Cols[1].Caption = string.Format("Cost/ton ({0})", ModelData.Settings.Currency);
            netFlexGridVehicles.Cols[1].Format = "N1";

            netFlexGridVehicles.Cols[2].DataType = typeof(double);
            netFlexGridVehicles.Cols[2].Caption = "Ton/h";
            netFlexGridVehicles.Cols[2].Format = "N1";

            netFlexGridVehicles.Cols[3].DataType = typeof(double);
            netFlexGridVehicles.Cols[3].Caption = "Work (h)";
            netFlexGridVehicles.Cols[3].Format = "N1";

            netFlexGridVehicles.Cols[4].DataType = typeof(int);
            netFlexGridVehicles.Cols[4].Caption = "Ton/day";
            netFlexGridVehicles.Cols[4].Format = "N0";

            netFlexGridVehicles.AutoSizeCols();


            netChartStatistics.ChartArea.AxisX.ValueLabels.Clear();

            C1.Win.C1FlexGrid.Row r = null;
            VehicleList infoVehicleList = new VehicleList();

            int i, j, k;

            WorkAndCostInfo wAndCI = null;

            // The arrays are sized for the whole list and trimmed to counter after the loop,
            // because Master rows add no chart point.
            int[] xVal = new int[locList.Count];
            double[] yVal1 = new double[locList.Count];
            double[] yVal2 = new double[locList.Count];

            netChartStatistics.Visible = true;

            long totalHauledOre = 0;

            if (locList != null)
            {
                double days = 0;
                int counter = 0;
                // The simulation length in seconds stands in as the end time for locations whose
                // FinishTime is negative.
                double simDurInSec = (ModelData.Results.Settings.SimEndDate - ModelData.Results.Settings.SimStartDate).TotalSeconds;

                for (i = 0; i < locList.Count; i++)
                {
                    if (workCostInfoForLocations.ContainsKey(locList[i].ID))
                    {
                        totalHauledOre = 0;
                        r = netFlexGridVehicles.Rows.Add();
                        wAndCI = workCostInfoForLocations[locList[i].ID];

                        r.Caption = locList[i].Name;

                        // Work hours are written for every row, Master rows included; those rows
                        // get no other values.
                        r[3] = wAndCI.WorkTimeInSeconds / 3600.0;
                        
                        if (locList[i].StatisticTotalHauledKilos != null && locList[i].Type != BaseLocation.LocationTypeEnum.Master)
                        {
                            for (j = 0; j < locList[i].StatisticTotalHauledKilos.GetLength(0); j++)
                            {
                                for (k = 0; k < locList[i].StatisticTotalHauledKilos.GetLength(1); k++)
                                {
                                    // Adds every cell of the two-dimensional hauled-kilos array
                                    // into one total for the location.
                                    totalHauledOre += locList[i].StatisticTotalHauledKilos[j, k];
                                }

                            }
                            // Cost is divided by tonnes; for example, a cost of 160 over 20 t
                            // gives 8 per tonne.
                            r[1] = wAndCI.Cost / ModelData.Settings.Convert2TonneFromKilos(totalHauledOre);
                            r[2] = ModelData.Settings.Convert2TonneFromKilos(totalHauledOre) / (wAndCI.WorkTimeInSeconds / 3600.0);

                            // Seconds are converted to days by dividing by 86400; a location
                            // started at 0 and finished at 172800 s spans 2 days.
                            days = ((locList[i].FinishTime >= 0.0f ? locList[i].FinishTime : simDurInSec) - locList[i].StartedTime) / (60 * 60 * 24);

                            // Tonnes per day are rounded to a whole number, matching the column's
                            // int type and N0 format.
                            r[4] = Math.Round(ModelData.Settings.Convert2TonneFromKilos(totalHauledOre) / days, 0);

                            // Chart points sit at x = 1, 2, … and are labelled with the location
                            // names, so the x axis reads as locations rather than numbers.
                            netChartStatistics.ChartArea.AxisX.ValueLabels.Add(counter + 1, locList[i].Name);
                            xVal[counter] = counter + 1;
                            yVal1[counter] = wAndCI.Cost / ModelData.Settings.Convert2TonneFromKilos(totalHauledOre);
                            yVal2[counter] = ModelData.Settings.Convert2TonneFromKilos(totalHauledOre) / (wAndCI.WorkTimeInSeconds / 3600.0);
                            counter++;
                        }
                    }
                }
                Array.Resize(ref xVal, counter);
                Array.Resize(ref yVal1, counter);
                Array.Resize(ref yVal2, counter);
                // Group0 gets cost per tonne and Group1 gets tonnes per hour, both using the same
                // x positions.
                netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn(xVal);
                netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn(yVal1);

                netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].X.CopyDataIn(xVal);
                netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[0].Y.CopyDataIn(yVal2);
            }
        }

        #region WorkWithUnits

        /// <summary>
        /// Update the chart with current cost caption.
        /// </summary>
        private void SetCostCaptions()
        {
            // Only the chart axis is updated here; the grid's currency caption changes only when
            // PrintLocationStatistics runs again.
            netChartStatistics.ChartArea.AxisY.Text = String.Format("Cost/ton ({0})", ModelData.Settings.Currency);
        }
        #endregion
     
        #region Event Handlers

        /// <summary>
        /// Event triggered when a simulation has output new data (in online mode).
        /// </summary>
        private void DataStorage_NewOutputEvent()
        {
            try
            {
                object[] invokeParam = new object[1];
                LoadDelegate loadData = new LoadDelegate(LoadData);
                // Invoke runs LoadData on the thread that owns this control; any failure is only
                // logged to the console.
                this.Invoke(loadData, invokeParam);
            }
            catch { Console.WriteLine("Error in invoke for periodic statistics"); }
        }

        private void GlobalSettings_AfterUnitSystemChangedEvent()
        {
            // Init reapplies the look before LoadData clears the grid and refreshes the captions.
            Init();
            LoadData(ModelData);
        }
    
        private void panelMain_Resize(object sender, EventArgs e)
        {
            // The grid gets half the height below its top minus an 8 px margin, and the chart
            // panel takes the other half directly under it; with a client height of 488 and a grid
            // top of 40, each gets 220 and the chart starts at 260.
            Size result = panelMain2.ClientSize;
            result.Height -= netFlexGridVehicles.Top + 8;
            
            result.Height /= 2;
            result.Width -= 16;
          
            netFlexGridVehicles.SetMaximumSize(result);
            netFlexGridVehicles.OnRowColChanged();

            panelLTGraph.Top = result.Height + netFlexGridVehicles.Top;
            panelLTGraph.Height = result.Height;
        }

        private void GlobalSettings_CurrencyChangedEvent()
        {
            // A currency change needs only the caption refresh; the cost values themselves are not
            // recalculated here.
            SetCostCaptions();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputLoadingTransportStatistics2Form));
            this.labelVehicleStatisticsCaption = new System.Windows.Forms.Label();
            this.panelMain2 = new ExtendedPanel.ExtendedPanel();
            this.panelLTGraph = new System.Windows.Forms.Panel();
            this.netChartStatistics = new NETChart.NETChart();
            this.netFlexGridVehicles = new NETFlexGrid.NETFlexGrid();
            this.panelMain2.SuspendLayout();
            this.panelLTGraph.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridVehicles)).BeginInit();
            this.SuspendLayout();
            // 
            // labelVehicleStatisticsCaption
            // 
            this.labelVehicleStatisticsCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVehicleStatisticsCaption.Location = new System.Drawing.Point(16, 16);
            this.labelVehicleStatisticsCaption.Name = "labelVehicleStatisticsCaption";
            this.labelVehicleStatisticsCaption.Size = new System.Drawing.Size(280, 16);
            this.labelVehicleStatisticsCaption.TabIndex = 12;
            this.labelVehicleStatisticsCaption.Text = "Loading and Transport statistics";
            // 
            // panelMain2
            // 
            this.panelMain2.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.panelMain2.BorderColor = System.Drawing.Color.Gray;
            this.panelMain2.CaptionColorOne = System.Drawing.Color.White;
            this.panelMain2.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.panelMain2.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain2.CaptionTextColor = System.Drawing.Color.Black;
            this.panelMain2.Controls.Add(this.panelLTGraph);
            this.panelMain2.Controls.Add(this.netFlexGridVehicles);
            this.panelMain2.Controls.Add(this.labelVehicleStatisticsCaption);
            this.panelMain2.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelMain2.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelMain2.Location = new System.Drawing.Point(16, 16);
            this.panelMain2.Name = "panelMain2";
            this.panelMain2.ShowCaption = false;
            this.panelMain2.Size = new System.Drawing.Size(1000, 488);
            this.panelMain2.TabIndex = 15;
            this.panelMain2.Resize += new System.EventHandler(this.panelMain_Resize);
            // 
            // panelLTGraph
            // 
            this.panelLTGraph.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.panelLTGraph.Controls.Add(this.netChartStatistics);
            this.panelLTGraph.Location = new System.Drawing.Point(16, 263);
            this.panelLTGraph.Name = "panelLTGraph";
            this.panelLTGraph.Size = new System.Drawing.Size(968, 225);
            this.panelLTGraph.TabIndex = 23;
            // 
            // netChartStatistics
            // 
            this.netChartStatistics.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.netChartStatistics.Cursor = System.Windows.Forms.Cursors.Cross;
            this.netChartStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netChartStatistics.Location = new System.Drawing.Point(11, 11);
            this.netChartStatistics.Name = "netChartStatistics";
            this.netChartStatistics.PropBag = resources.GetString("netChartStatistics.PropBag");
            this.netChartStatistics.ShowStackedTooltip = false;
            this.netChartStatistics.ShowType = NETChart.NETChart.ShowTypes.Default;
            this.netChartStatistics.Size = new System.Drawing.Size(954, 211);
            this.netChartStatistics.TabIndex = 1;
            // 
            // netFlexGridVehicles
            // 
            this.netFlexGridVehicles.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridVehicles.AllowEditing = false;
            this.netFlexGridVehicles.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridVehicles.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridVehicles.AutoAdjustSize = false;
            this.netFlexGridVehicles.AutoClipboard = true;
            this.netFlexGridVehicles.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:112;Name:\"Location\";Caption:\"Location\";}\t";
            this.netFlexGridVehicles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridVehicles.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridVehicles.Location = new System.Drawing.Point(16, 40);
            this.netFlexGridVehicles.Name = "netFlexGridVehicles";
            this.netFlexGridVehicles.Rows.Count = 2;
            this.netFlexGridVehicles.Rows.DefaultSize = 19;
            this.netFlexGridVehicles.Rows.Fixed = 2;
            this.netFlexGridVehicles.Size = new System.Drawing.Size(965, 217);
            this.netFlexGridVehicles.StyleInfo = resources.GetString("netFlexGridVehicles.StyleInfo");
            this.netFlexGridVehicles.TabIndex = 0;
            // 
            // OutputLoadingTransportStatistics2Form
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "OutputLoadingTransportStatistics2Form";
            this.Size = new System.Drawing.Size(1024, 520);
            this.panelMain2.ResumeLayout(false);
            this.panelLTGraph.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridVehicles)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion 

        #endregion Event Handlers
    }
}
