/*
 * Draws each simulated vehicle's recorded states as bars on a Gantt chart, with one row per
 * vehicle. Initialize connects the chart's own mouse handlers to its events. LoadData resets the
 * visible window to the whole simulation and then calls PrintObjects, which turns each state's
 * start and duration in seconds into dates counted from SimStartDate and adds that vehicle's row
 * and bars. The two small buttons move ToDate while FromDate stays fixed, then repaint. Nothing is
 * drawn while ModelData.Results is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;
using MineSimulator.Output_forms;
using C1.Win.C1FlexGrid; 

namespace MineSimulator.Output_forms
{
	public class VehicleWorkSequenceControl : Forms.SubFormBaseControl
	{
        private IContainer components;
        private GanttChart ganttChart2;
        private System.Windows.Forms.Button buttonIncTimeScale;
        private System.Windows.Forms.Button buttonDecTimeScale;

		public VehicleWorkSequenceControl()
		{
            InitializeComponent();
        }

		/// <summary>
		/// The base is initialized before the colour and handlers are set. Calling this method
		/// again would subscribe the same chart handlers a second time.
		/// </summary>
		public override void Initialize(Forms.SubScreenBase baseForm)
		{
            base.Initialize(baseForm);

		    this.BackColor = DataStorage.Instance.FrameBackgroundColor;


            ganttChart2.MouseMove += ganttChart2.GanttChart_MouseMove;
            ganttChart2.MouseDragged += ganttChart2.GanttChart_MouseDragged;
            ganttChart2.MouseLeave += ganttChart2.GanttChart_MouseLeave;
        }

		public override void Clear()
        {
            ganttChart2.Clear();
		}

		public override void LoadData(int startPeriod, int endPeriod)
		{
            if (ModelData.Results != null)
            {
                // A startPeriod of -1 selects every report period, so 10 ReportPeriods gives the
                // range 0 to 9.
                if (startPeriod == -1)
                {
                    endPeriod = ModelData.Results.ReportPeriods - 1;
                    startPeriod = 0;
                }

                // Each load resets both the visible window (FromDate/ToDate) and the chart range
                // (StartDate/EndDate) to the full run, which discards any earlier zoom.
                ganttChart2.FromDate = ganttChart2.StartDate = ModelData.Results.Settings.SimStartDate;
                ganttChart2.ToDate = ganttChart2.EndDate = ModelData.Results.Settings.SimEndDate;
                

                PrintObjects();
                RefreshCaptions();
            }
        }

		public override bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error)
		{
            error = "";            

            ExportToExcelInfo.ExportTypeEnum type = exportInfo.ExportType;

            // error was set to empty just above, so this branch runs and the method returns true.
            if (string.IsNullOrEmpty(error))
            {
                return true;
            }

            return false;
        }

        public override void RefreshCaptions()
		{
            
        }

		private void VehicleWorkSequenceControl_Resize(object sender, EventArgs e)
        {
            
        }

        private void PrintObjects()
		{
            MineVehicle vehicle = null;
            if (ModelData.Results != null && ModelData.Results.Layout != null)
            {
                var vehicleList = ModelData.Results.Vehicles;

                BarInformation barInfo;
                var barList = new List<BarInformation>();

                // iVehicle is both the row value and the bar index, which ties each bar to its
                // vehicle's row.
                for (int iVehicle = 0; iVehicle < vehicleList.Count; iVehicle++)
                {
                    vehicle = vehicleList[iVehicle];

                    // One list is reused for every vehicle and emptied here, so bars from the
                    // previous vehicle are not added again.
                    barList.Clear();

                    if (vehicle.StatisticsVehicleStates != null && vehicle.StatisticsVehicleStates.Count > 0)
                    {
                        foreach (var item in vehicle.StatisticsVehicleStates)
                        {
                            // StartTime and Duration are offsets in seconds. For example,
                            // StartTime 3600 and Duration 600 give a bar from 1:00 to 1:10 after
                            // the simulation start.
                            DateTime startDate = ModelData.Results.Settings.SimStartDate.AddSeconds(item.StartTime);
                            DateTime endDate = startDate.AddSeconds(item.Duration);

                            // States past the colour table's end reuse its colours from the start.
                            barList.Add(new BarInformation(startDate, endDate, MainForm.VehicleActivityColors[((int)item.Type) % MainForm.VehicleActivityColors.Length], Color.Khaki, iVehicle, item.Type.ToString()));

                        }


                        // A row is added only for a vehicle that has states. The row is added
                        // after its bars are built and before they go into the chart.
                        ganttChart2.AddRow(vehicle.Name, iVehicle);


                          
                        for (int i = 0; i < barList.Count; i++)
                        {
                            barInfo = barList[i];
                            ganttChart2.AddChartBar(barInfo, barInfo.FromTime, barInfo.ToTime, barInfo.Color, barInfo.HoverColor,
                            barInfo.Index);
                        }   
                    }
                }
            }
		}

        /// <summary>
        /// In InitializeComponent this handler is wired to the button labelled "+". It halves the
        /// window from FromDate, so 48 h becomes 24 h. There is no lower limit, and each click
        /// halves the window again.
        /// </summary>
        private void buttonIncTimeScale_Click(object sender, EventArgs e)
        {
            TimeSpan duration = ganttChart2.ToDate - ganttChart2.FromDate;
            double durationInSeconds = duration.TotalSeconds / 2;

            DateTime newEndDate = ganttChart2.FromDate.AddSeconds(durationInSeconds);

            ganttChart2.ToDate = newEndDate;
            ganttChart2.PaintChart();
        }

        /// <summary>
        /// In InitializeComponent this handler is wired to the button labelled "-".
        /// </summary>
        private void buttonDecTimeScale_Click(object sender, EventArgs e)
        {
            // Zooms out from FromDate, so a 24 h window becomes 48 h, but never past SimEndDate.
            // The SimEndDate limit applies only once ModelData.Results is loaded.
            TimeSpan duration = ganttChart2.ToDate - ganttChart2.FromDate;
            double durationInSeconds = duration.TotalSeconds * 2;

            DateTime newEndDate = ganttChart2.FromDate.AddSeconds(durationInSeconds);
            if (ModelData.Results != null && newEndDate > ModelData.Results.Settings.SimEndDate)
            {
                newEndDate = ModelData.Results.Settings.SimEndDate;
            }

            ganttChart2.ToDate = newEndDate;
            ganttChart2.PaintChart();
        }

        #region VISUAL STUDIO VIRTUAL FUNCTIONS

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is not assigned in InitializeComponent, so this null check keeps
                // Dispose from throwing.
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        //required by the Visual Studio designer
        // use the Visual Studio designer to modify this method
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VehicleWorkSequenceControl));
            this.ganttChart2 = new GanttChart();
            this.buttonIncTimeScale = new System.Windows.Forms.Button();
            this.buttonDecTimeScale = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ganttChart2
            // 
            this.ganttChart2.AllowChange = false;
            this.ganttChart2.AllowEditBarWithMouse = false;
            this.ganttChart2.AllowManualEditBar = false;
            this.ganttChart2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.ganttChart2.DateFont = new System.Drawing.Font("Arial", 8F);
            this.ganttChart2.EndDate = new System.DateTime(((long)(0)));
            this.ganttChart2.FromDate = new System.DateTime(2017, 7, 5, 0, 0, 0, 0);
            this.ganttChart2.Location = new System.Drawing.Point(0, 52);
            this.ganttChart2.MouseOverColumnDate = new System.DateTime(((long)(0)));
            this.ganttChart2.MouseOverRowText = "";
            this.ganttChart2.MouseOverRowValue = null;
            this.ganttChart2.Name = "ganttChart2";
            this.ganttChart2.RowFont = new System.Drawing.Font("Arial", 8F);
            this.ganttChart2.Size = new System.Drawing.Size(729, 352);
            this.ganttChart2.StartDate = new System.DateTime(((long)(0)));
            this.ganttChart2.TabIndex = 2;
            this.ganttChart2.TimeFont = new System.Drawing.Font("Arial", 8F);
            this.ganttChart2.ToDate = new System.DateTime(2017, 7, 7, 0, 0, 0, 0);
            this.ganttChart2.ToolTipText = (List<string>)resources.GetObject("ganttChart2.ToolTipText");
            this.ganttChart2.ToolTipTextTitle = "";
            // 
            // buttonIncTimeScale
            // 
            this.buttonIncTimeScale.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            this.buttonIncTimeScale.Location = new System.Drawing.Point(681, 23);
            this.buttonIncTimeScale.Name = "buttonIncTimeScale";
            this.buttonIncTimeScale.Size = new System.Drawing.Size(24, 23);
            this.buttonIncTimeScale.TabIndex = 12;
            this.buttonIncTimeScale.Text = "-";
            this.buttonIncTimeScale.Click += new System.EventHandler(this.buttonDecTimeScale_Click);
            // 
            // buttonDecTimeScale
            // 
            this.buttonDecTimeScale.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            this.buttonDecTimeScale.Location = new System.Drawing.Point(705, 23);
            this.buttonDecTimeScale.Name = "buttonDecTimeScale";
            this.buttonDecTimeScale.Size = new System.Drawing.Size(24, 23);
            this.buttonDecTimeScale.TabIndex = 13;
            this.buttonDecTimeScale.Text = "+";
            this.buttonDecTimeScale.Click += new System.EventHandler(this.buttonIncTimeScale_Click);
            // 
            // VehicleWorkSequenceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ganttChart2);
            this.Controls.Add(this.buttonIncTimeScale);
            this.Controls.Add(this.buttonDecTimeScale);
            this.Name = "VehicleWorkSequenceControl";
            this.Size = new System.Drawing.Size(744, 407);
            this.Resize += new System.EventHandler(this.VehicleWorkSequenceControl_Resize);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
