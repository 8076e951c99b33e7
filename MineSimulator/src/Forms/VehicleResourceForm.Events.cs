/*
 * Handles user input and events for a results screen that shows vehicle work and utilization as
 * charts or a table. Radio buttons, check boxes, the vehicle combo box and the mouse wheel set
 * private properties (data type, vehicle mode, grouping, percentage display, non-available time).
 * Each setter acts only when the value actually changes. The setters switch chart visibility and
 * rebuild the table or graph, and most handlers then call ViewResults to redraw. SelectedVehicles
 * is shared state that the vehicle-mode setter and combo handler rebuild, while VehList is
 * reordered by the sort handlers and indexed by a chart double-click.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using DriveDevelopment;
using SyvoLia.Baseclasses;
using SimStat;
using System.Linq;
using log4net;

namespace MineSimulator.Forms
{
	public partial class VehicleResourceForm : MineSimulator.Forms.SubScreenBase
	{
		/// <summary>
		/// Sums travelled distance and work time over SelectedVehicles and averages utilization as
		/// an unweighted mean; for example utilizations 0.5 and 0.7 give 0.6, shown as "60%".
		/// </summary>
		private void PrintGeneralStatistics() 
		{
			
			MineVehicle veh = null;
			double utilization = 0;
			double workTime = 0;
			double distance = 0;
			
			for (int i = 0; i < SelectedVehicles.Count; i++)
			{
				veh = ((MineVehicle)SelectedVehicles[i]);
				distance += veh.StatisticTravelledMeters;
				workTime += veh.WorkTime;
				utilization += veh.StatisticsUtilization;
			}

			utilization = utilization/SelectedVehicles.Count;
			
			// Distance is summed in meters first and converted once to the configured larger unit,
			// so only one rounding happens.
			double distanceInBigUnit = ModelData.Settings.Convert2BigDistanceFromMeters(distance);
			
			// "#,#0.#" adds group separators and keeps at most one decimal; for example 12345.67
			// shows as "12,345.7", with separators taken from the current culture.
			labelDistance.Text = String.Format("{0:#,#0.#}", distanceInBigUnit);
			// WorkTime is divided by 3600 to show whole hours; for example 7200 shows as "2".
			labelWorkHoursValue.Text = String.Format("{0:#,#0}", workTime/3600);
			labelUtilization.Text = String.Format("{0:#,#0}%", utilization*100);
		}

		/// <summary>
		/// Only Ctrl+Alt+E is handled here; every other key leaves e.Handled untouched for the base
		/// screen.
		/// </summary>
		public override void KeyDownPressed(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.E:
					if ((e.Control) && (e.Alt)) 
					{
						CollectSummaryDataToClipbord();
						e.Handled = true;
					}
					break;
			}
		}

		/// <summary>
		/// Builds one accumulator per mine area from vehicles that have exactly one allowed area;
		/// vehicles with null or several areas are skipped. The sorted per-area text is then put on
		/// the clipboard.
		/// </summary>
		private void CollectSummaryDataToClipbord()
		{
			VehicleStatInfo s = null;
			List<TaskTimesForActivePeriod> list = new List<TaskTimesForActivePeriod>();
			TaskTimesForActivePeriod aTask = null;
			double tempVal;
			double tempVal2;
			int i;
			for (i = 0; i < VehList.Count; i++) 
			{
				if (VehList[i].AllowedMineAreas != null && VehList[i].AllowedMineAreas.Length == 1)
				{
					// Looks up an existing accumulator so that all vehicles bound to the same area
					// add into one entry.
					aTask = list.Find(o => o.MineArea == VehList[i].AllowedMineAreas[0]);
					if (aTask == null) 
					{
						aTask = new TaskTimesForActivePeriod(VehList[i].AllowedMineAreas[0]);
						list.Add(aTask);
					}
					
					s = FindVehicleStatistics(VehList[i]);
					for (int j = 0; j < ReportPeriodsAvailable; j++) 
					{
						tempVal = s.GetStatisticsForPeriodInPercentage(ObjectStateEnum.Working, j);
						// Periods with zero working share are skipped entirely, so their idle,
						// traffic and queue shares are not added. For example, work shares 0.4, 0
						// and 0.6 give Periods = 2 and TotalWorkTime = 1.0.
						if (tempVal != 0) 
						{
							aTask.Periods += 1;
							aTask.TotalWorkTime += tempVal;
							tempVal2 = s.GetStatisticsForPeriodInPercentage(ObjectStateEnum.Idle, j);
							aTask.TotalIdleTime += tempVal2;
							tempVal2 = s.GetStatisticsForPeriodInPercentage(VehicleSubStateEnum.InTraffic, j);
							aTask.TotalTrafficTime += tempVal2;
							tempVal2 = s.GetStatisticsForPeriodInPercentage(VehicleSubStateEnum.QueueingLoad, j);
							aTask.TotalQueueTime += tempVal2;
							tempVal2 = s.GetStatisticsForPeriodInPercentage(VehicleSubStateEnum.DestFull, j);
							aTask.TotalDestFull += tempVal2;
						}
					}
				}
			}

			// When no vehicle qualifies, nothing is written and the clipboard keeps its previous
			// contents.
			if (list.Count > 0)
			{
				string txt = "Average idle and work time per vehicle\n";
				// Sorting by MineArea makes the copied text list the areas in a stable order.
				list = list.OrderBy(o => o.MineArea).ToList<TaskTimesForActivePeriod>();
				for (i = 0; i < list.Count; i++) 
				{
					txt += list[i].ToString();
				}
				Clipboard.SetText(txt);
			}
		}

		/// <summary>
		/// The setter changes the Y axis title, shows either the all-work chart or the per-area
		/// chart, and rebuilds the table. It does not call ViewResults, so callers must redraw
		/// afterwards.
		/// </summary>
		DataTypeToShowEnum DataTypeToShow 
		{
			get 
			{
				return dataTypeToShow;
			}
			set 
			{
				if (value != dataTypeToShow)
				{
					dataTypeToShow = value;
					switch (value) 
					{
						case DataTypeToShowEnum.WorkDataAll:
							netChartWorkAtAreas.ChartArea.AxisY.Text = "Work hours";
							netChartVehicleResource.Visible = true;
							netChartWorkAtAreas.Visible = false;
							InitTable();
							break;
						case DataTypeToShowEnum.WorkPerArea:
							netChartWorkAtAreas.ChartArea.AxisY.Text = "Work hours";
							netChartVehicleResource.Visible = false;
							netChartWorkAtAreas.Visible = true;
							InitTable();
							break;
						case DataTypeToShowEnum.BrokenInfo:
							netChartWorkAtAreas.ChartArea.AxisY.Text = "# of occurences";
							netChartVehicleResource.Visible = false;
							netChartWorkAtAreas.Visible = true;
							InitTable();
							break;
					}
				}
			}
		}

		/// <summary>
		/// Each mode rebuilds SelectedVehicles before ViewResults redraws. All copies every result
		/// vehicle, SelectedTypes uses the type list box, and Single takes the combo's current
		/// item.
		/// </summary>
		VehicleModeToShowEnum VehicleModeToShow 
		{
			get 
			{
				return vehicleModeToShow;
			}
			set 
			{
				if (vehicleModeToShow != value)
				{
					vehicleModeToShow = value;
					switch (vehicleModeToShow) 
					{
						case VehicleModeToShowEnum.All:
							SelectedVehicles.Clear();
							SelectedVehicles.AddRange(ModelData.Results.Vehicles);
							// No footer when showing all vehicles
							netChartVehicleResource.Footer.Visible = false;
							// Axis X is labelled with value labels rotated 45 degrees, so many
							// vehicle names fit side by side.
							netChartVehicleResource.ChartArea.AxisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ValueLabels;
							netChartVehicleResource.ChartArea.AxisX.AnnotationRotation = 45;

							netChartWorkAtAreas.Footer.Visible = false;
							netChartWorkAtAreas.ChartArea.AxisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ValueLabels;
							netChartWorkAtAreas.ChartArea.AxisX.AnnotationRotation = 45;
							break;
						case VehicleModeToShowEnum.SelectedTypes:
							listBoxVehicleTypes.Enabled = true;
							netChartVehicleResource.Footer.Visible = false;
							netChartVehicleResource.ChartArea.AxisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ValueLabels;
							netChartVehicleResource.ChartArea.AxisX.AnnotationRotation = 45;

							netChartWorkAtAreas.Footer.Visible = false;
							netChartWorkAtAreas.ChartArea.AxisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ValueLabels;
							netChartWorkAtAreas.ChartArea.AxisX.AnnotationRotation = 45;
							GetSelectedVehicles();
							break;
						case VehicleModeToShowEnum.Single:
							// Single mode needs a valid comboBoxVehicles.SelectedIndex; with -1
							// the Items indexer throws.
							SimDataStorage.VehicleInfo vehInfo = (SimDataStorage.VehicleInfo) comboBoxVehicles.Items[comboBoxVehicles.SelectedIndex];
							SelectedVehicles.Clear();
							SelectedVehicles.Add(vehInfo.theVehicle);
							netChartVehicleResource.Footer.Visible = true;
							netChartVehicleResource.Footer.Text = string.Format("Period (for {0})", vehInfo.Name);
							comboBoxVehicles.Enabled = true;
							PrintChartPeriodCaptions(netChartVehicleResource);
							break;
					}

					ViewResults();
				}
			}
		}

		/// <summary>
		/// Rebuilds both the table and the graph on a change; redrawing is left to the caller.
		/// </summary>
		bool ShowResultsAsPercentage 
		{
			get 
			{
				return showResultsAsPercentage;
			}
			set 
			{
				if (showResultsAsPercentage != value) 
				{
					showResultsAsPercentage = value;
					InitTable();
					InitGraph();
				}
			}
		}

		/// <summary>
		/// The table is rebuilt only when switching to or from Period. For example, EachVehicle to
		/// VehicleType keeps the table, while VehicleType to Period rebuilds it.
		/// </summary>
		GroupByEnum GroupBy 
		{
			get 
			{
				return this.groupBy;
			}
			set 
			{
				if (groupBy != value) 
				{
					GroupByEnum oldGroupBy = this.groupBy;
					this.groupBy = value;
					switch (oldGroupBy) 
					{
						case GroupByEnum.EachVehicle:
						case GroupByEnum.VehicleType:
							if (value == GroupByEnum.Period)
							{
								InitTable();
							}
							break;
						case GroupByEnum.Period:
							InitTable();
							break;
					}
				}
			}
		}


		/// <summary>
		/// This setter, unlike the others, redraws by itself.
		/// </summary>
		bool IncludeNonAvailableTime 
		{
			get 
			{
				return this.includeNonAvailableTime;
			}
			set 
			{
				if (includeNonAvailableTime != value)
				{
					includeNonAvailableTime = value;
					// The static VehicleStatInfo flag is assigned before the rebuild calls, so the
					// table, graph and results all read the new value.
					VehicleStatInfo.IncludeNonAvailableTime = value;
					InitTable();
					InitGraph();
					ViewResults();
				}
			}
		}

		/// <summary>
		/// When SelectedVehicles is null or empty, the label shows "0".
		/// </summary>
		private void PrintTravelledDistance()
		{
			double distance = 0;
			if (SelectedVehicles != null && SelectedVehicles.Count > 0) 
			{
				for (int i = 0; i < SelectedVehicles.Count; i++) 
				{
					distance += ((MineVehicle)SelectedVehicles[i]).StatisticTravelledMeters;
				}
				distance = ModelData.Settings.Convert2BigDistanceFromMeters(distance);
			}
			labelDistance.Text = String.Format("{0:#,#0.#}", distance);
		}

		/// <summary>
		/// Wheel deltas add up so that each full 120 moves one vehicle, and partial amounts carry
		/// over to the next event. For example, +240 moves two vehicles forward, and the index is
		/// held at either end of the list.
		/// </summary>
		private void VehicleResourceForm_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Control control = FindControlAtPoint(this, PointToClient(Cursor.Position));
			if (control == netChartVehicleResource && VehicleModeToShow == VehicleModeToShowEnum.Single) {
				mouseWheelDelta += e.Delta;
				while (mouseWheelDelta >= 120) {
					if (comboBoxVehicles.SelectedIndex + 1 < comboBoxVehicles.Items.Count) {
						// Changing SelectedIndex raises comboBoxVehicles_SelectedIndexChanged,
						// which redraws for the new vehicle.
						comboBoxVehicles.SelectedIndex += 1;
					}
					mouseWheelDelta -= 120;
				}

				while (mouseWheelDelta <= -120) {
					if (comboBoxVehicles.SelectedIndex > 0) {
						comboBoxVehicles.SelectedIndex -= 1;
					}
					mouseWheelDelta += 120;
				}
			}
		}

		private void panelMain2_Resize(object sender, System.EventArgs e)
		{
			Size displaySize = this.splitContainerMain.Panel2.ClientSize;
			Size size = displaySize;

			// Space above radioButtonChart plus a 16-pixel margin is reserved. For example, a
			// panel 400 high with the radio bottom at 40 leaves 344 for the grid.
			size.Height-=(this.radioButtonChart.Bottom+16);
			if (size.Width < 10 || size.Height < 10) 
			{
				this.netFlexGridResourceData.Visible = false;
			}
			this.netFlexGridResourceData.SetMaximumSize(size);
			this.netFlexGridResourceData.OnRowColChanged(0);
			CalculateDistanceBetweenDates();
		}

		private void tableResourceData_AfterResizeColumn(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			this.netFlexGridResourceData.OnRowColChanged(0);
		}

		private void ViewVehiclesChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Acts only in single-vehicle mode, and updates the footer on both charts so the chart
		/// being shown names the vehicle.
		/// </summary>
		private void comboBoxVehicles_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (radioButtonViewSingleVehicle.Checked) 
			{
				SimDataStorage.VehicleInfo vehicle = (SimDataStorage.VehicleInfo) comboBoxVehicles.Items[comboBoxVehicles.SelectedIndex];
				SelectedVehicles.Clear();
				SelectedVehicles.Add(vehicle.theVehicle);
				netChartVehicleResource.Footer.Text = string.Format("Period (for {0})", vehicle.Name);
				netChartWorkAtAreas.Footer.Text = string.Format("Period (for {0})", vehicle.Name);
				ViewResults();
			}
		}


		private void radioButtonTable_CheckedChanged(object sender, EventArgs e)
		{
			switch (DataTypeToShow) 
			{
				case DataTypeToShowEnum.WorkDataAll:
					// Visibility is toggled only when the grid has rows beyond its fixed header
					// rows; otherwise the current view stays.
					if (netFlexGridResourceData.Rows.Count > netFlexGridResourceData.Rows.Fixed) 
					{
						netChartVehicleResource.Visible = radioButtonChart.Checked;
						this.netFlexGridResourceData.Visible = radioButtonTable.Checked;
					}
					break;
				case DataTypeToShowEnum.WorkPerArea:
				case DataTypeToShowEnum.BrokenInfo:
					if (netFlexGridResourceData.Rows.Count > netFlexGridResourceData.Rows.Fixed) 
					{
						netChartWorkAtAreas.Visible = radioButtonChart.Checked;
						this.netFlexGridResourceData.Visible = radioButtonTable.Checked;
					}
					break;
			}
		}

		private void groupBoxPresentation_Resize(object sender, EventArgs e)
		{

		}

		private void radioButtonViewAllVehicles_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonViewAllVehicles.Checked) 
			{
				VehicleModeToShow = VehicleModeToShowEnum.All;
			}
		}

		private void radioButtonShowOnly_CheckedChanged(object sender, EventArgs e)
		{
			// Entering this mode enables the list box through the setter, and leaving it disables
			// the list box here.
			if (radioButtonShowOnly.Checked)
				VehicleModeToShow = VehicleModeToShowEnum.SelectedTypes;
			else 
			{
				listBoxVehicleTypes.Enabled = false;
			}
		}

		private void OnViewSingleVehicle_checkedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonViewSingleVehicle.Checked) 
			{
				VehicleModeToShow = VehicleModeToShowEnum.Single;
			}
			else 
			{
				// The combo box is disabled whenever single-vehicle mode is left.
				this.comboBoxVehicles.Enabled = false;
			}
		}

		private void radioButtonGroupEachVehicle_CheckedChanged(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked) 
			{
				// GroupBy is set before ViewResults so that any table rebuild happens before the
				// redraw.
				GroupBy = GroupByEnum.EachVehicle;
				ViewResults();
			}
		}

		private void radioButtonGroupVehicleType_CheckedChanged(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked) 
			{
				GroupBy = GroupByEnum.VehicleType;
				ViewResults();
			}
		}

		private void radioButtonGroupByPeriod_CheckedChanged(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked) 
			{
				GroupBy = GroupByEnum.Period;
				ViewResults();
			}
		}

		private void DataStorage_NewOutputEvent()
		{	
			object[] parameters = new object[1];
			SubScreenBase.LoadDelegate dataDelegate = new SubScreenBase.LoadDelegate(LoadData);
			try
			{
				// Invoke runs LoadData on the thread that owns the form, with a one-element null
				// argument array. Any exception from Invoke or LoadData is discarded.
				this.Invoke(dataDelegate, parameters);
			}
			catch 
			{
			}
		}

		private void GlobalSettings_AfterUnitSystemChangedEvent()
		{
			// Units are reinitialized first, so the distance is then printed in the new unit.
			InitUnitSystem();
			PrintTravelledDistance();
		}

		private void listBoxVehicleTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			GetSelectedVehicles();
			this.ViewResults();
		}

		private void radioButtonSortName_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonSortName.Checked) 
			{
				SortField = SimDataStorage.FieldTypeEnum.Name;
				VehList.Sort(VehicleListSorter);
				ViewResults();
			}
		}

		private void radioButtonSortUtilization_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonSortUtilization.Checked) 
			{
				SortField = SimDataStorage.FieldTypeEnum.Utilization;
				// Orders by utilization ascending, so the least used vehicle comes first.
				VehList.Sort((veh1, veh2) => veh1.StatisticsUtilization.CompareTo(veh2.StatisticsUtilization));
				ViewResults();
			}
		}

		private void netChartVehicleResource_DoubleClick(object sender, EventArgs e)
		{
			try 
			{
				if (radioButtonViewSingleVehicle.Checked) 
				{
					// Double-clicking in single mode returns to all vehicles.
					radioButtonViewAllVehicles.Checked = true;
				}
				else if (radioButtonViewAllVehicles.Checked) 
				{
					int index = netChartVehicleResource.GetDataIndexFromMousePos();
					// Chart data indexes are offset by one from VehList; for example, chart index
					// 1 maps to VehList[0].
					index--;
					if (index >= 0) 
					{
						MineVehicle veh = VehList[index];
						SimDataStorage.VehicleInfo info = null;
						for (int i = 0; i < comboBoxVehicles.Items.Count; i++) 
						{
							info = (SimDataStorage.VehicleInfo)comboBoxVehicles.Items[i];
							if (info.theVehicle == veh) 
							{
								// The index is selected before the radio button is checked,
								// because the Single-mode setter reads SelectedIndex to pick the
								// vehicle.
								comboBoxVehicles.SelectedIndex = i;
								radioButtonViewSingleVehicle.Checked = true;
								break;
							}
						}
					}
				}
			}
			catch 
			{
			}
		}
		
		private void radioButtonTypeWorkDataAll_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonTypeWorkDataAll.Checked) 
			{
				DataTypeToShow = DataTypeToShowEnum.WorkDataAll;
				// Period grouping with a single vehicle is switched to all vehicles when showing
				// all work data.
				if (GroupBy == GroupByEnum.Period && radioButtonViewSingleVehicle.Checked) 
				{
					radioButtonViewAllVehicles.Checked = true;
				}
				ViewResults();
			}
		}
		
		private void radioButtonWorkTimePerArea_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonWorkTimePerArea.Checked) 
			{
				DataTypeToShow = DataTypeToShowEnum.WorkPerArea;
				ViewResults();
			}
		}
		
		private void radioButtonBrokenInfo_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonBrokenInfo.Checked) 
			{
				DataTypeToShow = DataTypeToShowEnum.BrokenInfo;
				ViewResults();
			}
		}
		
		private void splitContainerMain_Panel2_Resize(object sender, EventArgs e)
		{

		}

		private void VehicleResourceForm_Load(object sender, EventArgs e)
		{
			Size displaySize = this.splitContainerMain.Panel2.ClientSize;
			// Height keeps the chart's top offset plus 8 pixels, and width subtracts the left
			// offset twice for equal side margins.
			displaySize.Height -= (netChartVehicleResource.Top + 8);
			displaySize.Width -= (netChartVehicleResource.Left * 2);
			netChartVehicleResource.Size = displaySize;
			// The grid and both charts share one size and location and sit stacked, with
			// visibility choosing which one shows.
			this.netFlexGridResourceData.Size = netChartWorkAtAreas.Size = netChartVehicleResource.Size;
			this.netFlexGridResourceData.Location = netChartWorkAtAreas.Location = netChartVehicleResource.Location;
			this.netFlexGridResourceData.OnRowColChanged(0);
		}

		private void checkBoxShowTime_CheckedChanged(object sender, EventArgs e)
		{
			// Flips the flag rather than reading Checked, so the display stays in step with the
			// check box only while both start out matching.
			ShowResultsAsPercentage = !ShowResultsAsPercentage;
			ViewResults();
		}

		private void checkBoxIncludeNonAvailableTime_CheckedChanged(object sender, EventArgs e)
		{
			IncludeNonAvailableTime = this.checkBoxIncludeNonAvailableTime.Checked;
		}
	}
}
