/*
 * A Windows Forms sub-screen that shows how simulated operators, grouped into resource pools,
 * split their time between activities, as a stacked bar chart or as a table. LoadData drives the
 * refresh in a fixed order. CalculateData first turns each resource's per-period activity times
 * from ModelData.Results into the four array fields. FillResources then rebuilds the pool list and
 * resource combo box. ViewResult reads those arrays and the radio-button state, and either calls
 * ViewResourceResult for all pools or a selected subset, or draws one resource per period itself.
 * The radio buttons, list box and combo box re-run ViewResult when their selection changes, so the
 * arrays must be filled before any of those handlers fire.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using C1.Win.C1Chart;
using NETFlexGrid;
using SyvoLia.Baseclasses;
using SimDataStorage;
using NETChart;

namespace MineSimulator.Forms
{
	/// <summary>
	/// Summary description for OutputResourceForm.
	/// </summary>
	public class OutputResourceForm : SubScreenBase
	{
		#region Fields

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButtonGroupEachPool;
		private System.Windows.Forms.RadioButton radioButtonGroupResource;

		private ExtendedPanel.ExtendedPanel panelViewMode;
		private ExtendedPanel.ExtendedPanel extendedPanel2;
		private ExtendedPanel.ExtendedPanel panelPresentation;
		private ExtendedPanel.ExtendedPanel panelGroupBy;
		private System.Windows.Forms.Label labelWorkHours;
		private System.Windows.Forms.Label labelWorkHoursValue;
		private System.Windows.Forms.Label labelUtilizationCaption;
		private System.Windows.Forms.Label labelUtilization;
		private System.Windows.Forms.RadioButton radioButtonShowOnly;

		private System.Windows.Forms.ListBox listBoxResourcePools;
		private NETChart.NETChart netChartResource;
		private NETFlexGrid.NETFlexGrid tableResourceData;
		private System.Windows.Forms.ComboBox comboBoxResources;
		
		private System.Windows.Forms.RadioButton radioButtonViewSingleResource;
		private System.Windows.Forms.RadioButton radioButtonViewAll;
		private System.Windows.Forms.RadioButton radioButtonChart;

		private System.Windows.Forms.RadioButton radioButtonTable;
		
		private System.Windows.Forms.Label labelViewModeCaption;
		private System.Windows.Forms.Panel panelMain2;

		private System.Windows.Forms.Label labelPresentationCaption;

		public const int SCHEDULED		= 0;
		public const int ACTIVE		= 1;
		public const int WORK			= 2;
		/// <summary>
		/// Indexed [pool, resource, period, activity]; holds each activity's raw time, or 0 for
		/// every activity in a period whose counted total (TotalTimes slot 0) is 0.
		/// </summary>
		private double[,,,]		ResourceStatistics;
		/// <summary>
		/// Indexed [pool, resource, period, slot]. Slot 0 sums every activity except NotScheduled
		/// and Blocked; slot 1 further drops Idle, Mealbreak and Downtime; slot 2 is the Work time
		/// alone.
		/// </summary>
		private double[,,,]		TotalTimes;
		/// <summary>
		/// Resource count of each pool, indexed by the pool's position in
		/// Results.ResourceStatistics rather than by any display order.
		/// </summary>
		private int[]			ResourcesInEachPool;
		/// <summary>
		/// Indexed [pool, resource, activity]; each activity's time summed over all periods and
		/// divided by the resource's counted total, i.e. a share between 0 and 1.
		/// </summary>
		private double[,,]		ResourceStatisticsSummary;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;		
		#endregion Fields

		#region Methods
		
		/// <summary>
		/// Initializes a new instance of the <see cref="OutputResourceForm"/> class.
		/// </summary>
		/// <param name="modelData">The model data.</param>
		public OutputResourceForm(ModelDataHolder modelData) : base(SubScreenBase.FormTypeEnum.OutputOperators)
		{
			// Must run before Init, which configures the grid and chart that InitializeComponent
			// creates.
			InitializeComponent();

			this.ModelData = modelData;
			this.subScreenType = SubScreenBase.SubScreenTypeEnum.Out;
			this.mode = SubScreenBase.SubScreenModeEnum.TabPage;

			this.Init();
		}

		/// <summary>
		/// Sets colours, the table's header captions with a "%" unit, and a stacked bar chart with
		/// exactly four series whose positions 0 to 3 later receive resourceData[0] to
		/// resourceData[3].
		/// </summary>
		private void Init()
		{
			this.BackColor = DataStorage.Instance.BackgroundColor ;
			this.panelMain2.BackColor = DataStorage.Instance.BackgroundColor ;

			panelPresentation.BackColor = DataStorage.Instance.FrameBackgroundColor ;
			netChartResource.BackColor = DataStorage.Instance.FrameBackgroundColor ;

			this.tableResourceData.Rows[0].Height = 30;
			string unit = "%";
			this.tableResourceData[0, 0] = MineSim.OutputResourceForm_Tablecol0_Text;
			this.tableResourceData[0, 1] = String.Format(MineSim.OutputResourceForm_WorkCaption_Text, unit);
			this.tableResourceData[0, 2] = String.Format(MineSim.OutputResourceForm_IdleCaption_Text, unit);
			this.tableResourceData[0, 3] = String.Format(MineSim.OutputResourceForm_BreaksCaption_Text, unit);
			this.tableResourceData[0, 4] = String.Format(MineSim.OutputResourceForm_DowntimeCaption_Text, unit);

			this.netChartResource.Header.Text = MineSim.OutputResourceForm_ResourceChart_Header_Text;

			this.formName = MineSim.OutputResourceForm_Text;

			int i;

			// This first array is replaced before it is read; only the first four entries of the
			// second array colour the series.
			Color[] colors = {	Color.Firebrick,
								  Color.DarkGray,
								  Color.BlueViolet,
								  Color.ForestGreen };

			this.netChartResource.ChartGroups.Group0.ChartData.SeriesList.Clear();
			colors = new Color[] { Color.FromArgb(243, 208, 0), Color.FromArgb(194, 222, 239), Color.FromArgb(0, 153, 204), Color.FromArgb(0, 0, 0), Color.FromArgb(205, 207, 209), Color.FromArgb(150, 150, 154), Color.FromArgb(24, 216, 105) };
			this.netChartResource.ChartGroups.Group0.ChartData.SeriesList.Clear();
			// Stacking the four shares of one bar lets them add up to about 1, which is why the Y
			// axis runs to 1.1 for headroom.
			this.netChartResource.ChartGroups.Group0.Stacked = true;
			this.netChartResource.ChartGroups.Group0.ChartType =  Chart2DTypeEnum.Bar;
			this.netChartResource.ChartArea.AxisY.Min = 0;
			this.netChartResource.ChartArea.AxisY.Max = 1.1;
			// Four series match the four entries of the index arrays in the view methods; changing
			// one count without the other leaves series unfed or overruns SeriesList.
			for (i = 0; i < 4; i++)
			{
				this.netChartResource.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();
				// Labels come from resource keys built per series, e.g.
				// OutputResourceForm_GraphSerie2_0_Label_Text for i = 2.
				this.netChartResource.ChartGroups.Group0.ChartData.SeriesList[i].Label =
					MainForm.rm.GetString(String.Format("OutputResourceForm_GraphSerie{0}_0_Label_Text", i));
				this.netChartResource.ChartGroups.Group0.ChartData.SeriesList[i].LineStyle.Color = colors[i];
			}
			this.netChartResource.ChartArea.AxisY.Compass = CompassEnum.West;
			this.netChartResource.ChartArea.AxisY.Text = "Activity (%)";
			this.InitUnitSystem();
		}

		/// <summary>
		/// Empty, so a unit-system change currently leaves the display untouched.
		/// </summary>
		private void InitUnitSystem()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="modelData">The model data.</param>
		public override void LoadData(ModelDataHolder modelData)
		{
			
			// The handler is removed from the holder held before base.LoadData and re-added to
			// this.ModelData afterwards, so repeated loads do not attach it twice to the same
			// holder.
			if (ModelData != null) ModelData.AfterUnitSystemChangedEvent -=new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
			
			base.LoadData(modelData);
			
			this.ModelData.AfterUnitSystemChangedEvent +=new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
		
			// The order matters: CalculateData fills the arrays and per-resource totals,
			// FillResources needs the statistics to build the selectors, and ViewResult reads
			// both.
			if (this.ModelData.Results != null && ModelData.Results.Settings != null)
			{
				this.CalculateData();
				this.FillResources();
		
				this.ViewResult();
			}
		}

		
		/// <summary>
		/// Draws one bar and table row per pool (averaging its resources) or per resource,
		/// depending on the group-by buttons. EntriesIn1Period is the number of activity entries
		/// per period; when it is 0 only the labels and axes are refreshed.
		/// </summary>
		private void ViewResourceResult(ResourcePoolDataList list, int EntriesIn1Period)
		{
			// An empty list hides the chart and blanks utilization but leaves the table and
			// work-hour label as they were.
			if (list.Count == 0)
			{
				netChartResource.Visible = false;
				this.labelUtilization.Text = "";
				return;
			}

			int poolNumber = 0;

			int i;
			int j;
			int k;

			// Picks which activity columns feed the four series; position k ends up in table
			// column Work, Idle, Mealbreak or Downtime in that order.
			int[] index = new int[] { 4, 1, 2, 6 };

			// Despite its name this counts bars/rows: for pools of 3 and 2 resources it is 5 in
			// per-resource mode and 2 in per-pool mode.
			int periods = 0;

			if (radioButtonGroupResource.Checked)
			{
				periods = 0;
				for (i = 0; i < list.Count; i++)
					periods += list[i].Count;
			}
			else 
			{
				periods = list.Count;
			}

			int[] periodNumbers = new int[periods];
			double[][] resourceData = new double[index.Length][];

			for (i = 0; i < periodNumbers.Length; i++)
			{
				periodNumbers[i] = i + 1;
			}

			ResourcePoolData pool = null;

			// Work time is summed over the pools, but utilization is a plain mean of pool values,
			// unweighted by pool size: pools at 0.8 and 0.6 show 70%.
			double totalWorkTime = 0;
			double totalUt = 0;
			for (i = 0; i < list.Count; i++)
			{
				pool = list[i];
				totalWorkTime += pool.WorkTime;
				totalUt += pool.StatisticUtilization;
			}
			totalUt /= list.Count;
			// Dividing by 3600 turns the summed time into hours, shown with group separators and
			// no decimals.
			this.labelWorkHoursValue.Text = String.Format("{0:#,#0}", totalWorkTime / 3600);
			this.labelUtilization.Text = String.Format("{0:#,#0}%", totalUt * 100);

			this.netChartResource.SuspendLayout();

			netChartResource.ChartArea.AxisY.Max = 1.1;
			// One past the last bar so the final bar is not drawn on the axis edge.
			netChartResource.ChartArea.AxisX.Max = periodNumbers.Length + 1;

			int row = 0;

			if (EntriesIn1Period > 0)
			{
				for (k = 0; k < index.Length; k++)
				{
					resourceData[k] = new double[periods];
				}

				for (i = 0; i < list.Count; i++)
				{
					// The shown list may be a subset in selection order, so each pool is mapped
					// back to its position in the full statistics list that indexes the arrays.
					poolNumber = this.ModelData.Results.ResourceStatistics.IndexOf(list[i]);
					for (j = 0; j < ResourcesInEachPool[poolNumber]; j++)
					{
						for (k = 0; k < index.Length; k++)
						{
							if (radioButtonGroupEachPool.Checked)
							{
								// Per-pool mode sums every resource into slot i and divides by the
								// pool's resource count below, giving the pool mean.
								resourceData[k][i] += ResourceStatisticsSummary[poolNumber, j, index[k]];
							}
							else
							{
								// Per-resource mode gives each resource its own slot, advanced by
								// row across all pools.
								resourceData[k][row] += ResourceStatisticsSummary[poolNumber, j, index[k]];
							}
						}
						row++;
					}
					if (radioButtonGroupEachPool.Checked)
					{
						for (k = 0; k < index.Length; k++)
						{
							resourceData[k][i] /= ResourcesInEachPool[poolNumber];
						}
					}

				}

				// One row per bar plus the header row.
				this.tableResourceData.Rows.Count = periods + 1;
				// Data rows start after the fixed rows, so d offsets every row index.
				int d = this.tableResourceData.Rows.Fixed;

				k = 0;
				row = 0;
				for (i = 0; i < list.Count; i++)
				{
					poolNumber = this.ModelData.Results.ResourceStatistics.IndexOf(list[i]);
					for (j = 0; j < ResourcesInEachPool[poolNumber]; j++)
					{
						if (radioButtonGroupEachPool.Checked)
						{
							// Resource pool group
							pool = list[i];
							this.tableResourceData[d + i, 0] = pool.Name;
							this.tableResourceData[d + i, "Work"] = resourceData[0][i];
							this.tableResourceData[d + i, "Idle"] = resourceData[1][i];
							this.tableResourceData[d + i, "Mealbreak"] = resourceData[2][i];
							this.tableResourceData[d + i, "Downtime"] = resourceData[3][i];
						}
						else
						{
							// One row for each resource
							this.tableResourceData[d + row, 0] = String.Format("{0}-{1}", list[i].Name, j + 1);
							this.tableResourceData[d + row, "Work"]		= resourceData[0][row];
							this.tableResourceData[d + row, "Idle"]		= resourceData[1][row];
							this.tableResourceData[d + row, "Mealbreak"]	= resourceData[2][row];
							this.tableResourceData[d + row, "Downtime"]	= resourceData[3][row];
							row++;
						}
					}
				}
				// Fits the first column to the longest pool or resource name.
				this.tableResourceData.AutoSizeCol(0);
				this.tableResourceData.OnRowColChanged(0);

				if (periodNumbers.Length > 0)
				{
					for (i = 0; i < index.Length; i++)
					{
						this.netChartResource.ChartGroups.Group0.ChartData.SeriesList[i].X.CopyDataIn(periodNumbers);
						this.netChartResource.ChartGroups.Group0.ChartData.SeriesList[i].Y.CopyDataIn(resourceData[i]);
					}
				}
			}

			// Value labels are rebuilt at positions 1..n so they sit under the bars placed at
			// periodNumbers.
			this.netChartResource.ChartArea.AxisX.ValueLabels.Clear();
			this.netChartResource.ChartArea.AxisX.Text = "";
			if (radioButtonGroupEachPool.Checked)
			{
				for (i = 0; i < list.Count; i++)
				{
					pool = list[i];
					this.netChartResource.ChartArea.AxisX.ValueLabels.Add(i + 1, pool.Name);
				}
			}
			else
			{
				row = 0;
				for (i = 0; i < list.Count; i++)
				{
					poolNumber = this.ModelData.Results.ResourceStatistics.IndexOf(list[i]);
					for (j = 0; j < ResourcesInEachPool[poolNumber]; j++)
					{
						// Resource labels take the form "Name-n" with n counted from 1 inside each
						// pool, matching the table rows.
						this.netChartResource.ChartArea.AxisX.ValueLabels.Add(row + 1, String.Format("{0}-{1}", list[i].Name, j + 1));
						row++;
					}
				}
			}
			this.netChartResource.ResumeLayout();
		}

		/// <summary>
		/// For every pool, resource and period it fills TotalTimes and ResourceStatistics. It also
		/// sets resource TotalWorkTime and StatisticUtilization, pool StatisticUtilization, and the
		/// per-resource shares in ResourceStatisticsSummary.
		/// </summary>
		private void CalculateData()
		{
			int i;
			int j;
			int k;
			int n;

			int poolCount = 0;
			int resourceCount = 0;

			ResourcePoolDataList statList = this.ModelData.Results.ResourceStatistics; 
			// Without statistics the arrays from a previous run are kept.
			if (statList == null)
			{
				return;
			}

			int maxPoolResources = 0;
			if (statList.Count > 0)
			{
				// Arrays are sized by the largest pool, so slots past a smaller pool's last
				// resource stay 0.
				ResourcesInEachPool = new int[statList.Count];
				maxPoolResources = 0;
				for (i = 0; i < statList.Count; i++)
				{
					ResourcesInEachPool[i] = statList[i].Count;
					if (statList[i].Count > maxPoolResources)
					{
						maxPoolResources = statList[i].Count;
					}
				}

				// poolCount here is the first pool's number of statistic periods, and
				// resourceCount its entries per period; all pools are sized from the first one.
				poolCount = statList[0].StatisticPeriods;

				if (poolCount == 0)
				{
					resourceCount = 0;
				}
				else 
				{
					resourceCount = statList[0].StatisticCountEachPeriod;
					ResourceStatisticsSummary = new double[statList.Count, maxPoolResources, resourceCount];
				}
			}


			// The else branch clears only ResourceStatistics; TotalTimes and the summary keep
			// earlier contents.
			if (statList.Count > 0 && poolCount > 0)
			{
				ResourcePoolData pool = null;
				ResourceInfoData resource = null;

				// Despite its name this accumulates per-activity sums over periods; the division
				// by total time happens when the summary is written.
				double[] avg = new double[resourceCount];
				
				ResourceStatistics = new double[statList.Count, maxPoolResources, poolCount, resourceCount];
				TotalTimes = new double[statList.Count, maxPoolResources, poolCount, 3];

				for (i = 0; i < statList.Count; i++)
				{
					pool = statList[i];
					// Used as an accumulator of slot-1 time for the whole pool, then replaced
					// after the resource loop by a ratio.
					pool.StatisticUtilization = 0;

					double totalTotalIdle = 0;
					double totalUtilization = 0;
					double totalWorkTime = 0;

					double totalTime = 0;

					for (j = 0; j < pool.Count; j++)
					{
						resource = pool[j];
						// These reset per resource, while totalTotalIdle keeps summing across the
						// pool.
						totalUtilization = totalWorkTime = totalTime = 0;
						for (n = 0; n < resourceCount; n++)
						{
							avg[n] = 0;
						}

						for (k = 0; k < poolCount; k++)
						{
							for (n = 0; n < resourceCount; n++)
							{
								// In C# a continue inside a switch moves on to the next n, so
								// NotScheduled and Blocked never enter slot 0.
								switch ((ResourceActivity)n)
								{
									case ResourceActivity.NotScheduled:
										continue;
									case ResourceActivity.Blocked:
										continue;
								}
								TotalTimes[i, j, k, 0] += resource.StatisticResourceList[k][n];
								// Idle, Mealbreak and Downtime count toward slot 0 but are skipped
								// for slot 1.
								switch ((ResourceActivity)n)
								{
									case ResourceActivity.Idle:
									case ResourceActivity.Mealbreak:
									case ResourceActivity.Downtime:
										continue;
									default:
										TotalTimes[i, j, k, 1] += resource.StatisticResourceList[k][n];
										break;
								}
							}
							TotalTimes[i, j, k, 2] = resource.StatisticResourceList[k][(int)ResourceActivity.Work];
							for (n = 0; n < resourceCount; n++)
							{
								switch ((ResourceActivity)n)
								{
									case ResourceActivity.NotScheduled:
										continue;
									case ResourceActivity.Blocked:
										continue;
								}
								// Entries skipped above stay 0, so NotScheduled and Blocked add
								// nothing to avg or the stored statistics.
								if (TotalTimes[i, j, k, 0] == 0)
								{
									ResourceStatistics[i, j, k, n] = 0;
								}
								else
								{
									ResourceStatistics[i, j, k, n] = resource.StatisticResourceList[k][n];
								}
								avg[n] += ResourceStatistics[i, j, k, n];
							}
							pool.StatisticUtilization += TotalTimes[i, j, k, 1];
							totalUtilization  += TotalTimes[i, j, k, 1];

							totalWorkTime += TotalTimes[i, j, k, 2];
							
							totalTotalIdle	  += TotalTimes[i, j, k, 2];
							totalTime += TotalTimes[i, j, k, 0];
							// Rewritten each period, so after the loop it is the resource's Work
							// time summed over all periods.
							resource.TotalWorkTime = totalWorkTime;

						}
						// Work divided by slot-1 time: 6 hours of work out of 8 counted in slot 1
						// gives 0.75; being double division, a zero total gives NaN or infinity
						// rather than an exception.
						resource.StatisticUtilization = resource.TotalWorkTime / totalUtilization;

						for (n = 0; n < resourceCount; n++)
						{
							// An activity totalling 2 hours out of 10 counted hours gives 0.2.
							ResourceStatisticsSummary[i, j, n]		= avg[n] / totalTime;
						}
					}
					// totalTotalIdle actually holds the pool's summed Work time, so the pool ratio
					// is Work over slot-1 time across all its resources.
					pool.StatisticUtilization = totalTotalIdle / pool.StatisticUtilization;

				}
			}
			else
			{
				ResourceStatistics = null;
			}
			return;
		}

		/// <summary>
		/// Chooses view 0 (all pools), 1 (selected pools) or 2 (single resource) from the radio
		/// buttons, draws it, then shows either the table or the chart.
		/// </summary>
		private void ViewResult()
		{
			try
			{
				int view = 0;

				if (this.radioButtonShowOnly.Checked)
				{
					view = 1;
				}
				else if (this.radioButtonViewSingleResource.Checked)
				{
					view = 2;
				}

				ResourcePoolDataList pools = this.ModelData.Results.ResourceStatistics;
				if (pools == null)
				{
					return;
				}

				int[] index = new int[] { 4, 1, 2, 6 };

				int	statPeriods = 0;
				// Passed on as the activity count per period; it stays 0 when there are no pools
				// or no periods.
				if (pools.Count > 0 && pools[0].StatisticPeriods > 0)
				{
					statPeriods = pools[0].StatisticCountEachPeriod;
				}

				netChartResource.Visible = pools.Count > 0 ;
				int poolCount = 0;
				int i;
				int j;

				switch (view)
				{
						// View data for all resources
					case 0:
						this.netChartResource.ChartArea.AxisX.AnnotationRotation = 45;
						this.ViewResourceResult(pools, statPeriods);

						poolCount = pools.Count;
						break;
						// Ungroup data and view it
					case 1:
						// The subset follows the list box's selection order.
						ResourcePoolDataList showPool = new ResourcePoolDataList();
						poolCount = this.listBoxResourcePools.SelectedItems.Count;
						for (j = 0; j < poolCount; j++)
						{
							showPool.Add(((ResourcePoolInfo)this.listBoxResourcePools.SelectedItems[j]).Pool);
						}
						this.netChartResource.ChartArea.AxisX.AnnotationRotation = 45;
						this.ViewResourceResult(showPool, statPeriods);
						break;

						// View data for a single resource
					case 2:
						this.netChartResource.ChartArea.AxisX.AnnotationRotation = 45;

						poolCount  = 1;
						int poolIndex = -1;
						// Requires a selected combo item; with SelectedIndex at -1 the indexer
						// throws and the catch below ends the refresh.
						ResourceListInfo listInfo = (ResourceListInfo)this.comboBoxResources.Items[this.comboBoxResources.SelectedIndex];
						ResourcePoolData pool = this.ModelData.ResourcePools.FindPool(listInfo.PoolGuid);
						int x;
						// Finds the resource's position in its pool by GUID; if absent x ends at
						// pool.Count.
						for (x = 0; x < pool.Count; x++)
						{
							if (pool[x].GUID.Equals(listInfo.Resource.GUID)) break;
						}
						int resourceNumber = x;
						ResourceInfoData resource = listInfo.Resource;

						labelWorkHoursValue.Text = String.Format("{0:#,#0}", listInfo.Resource.TotalWorkTime / 3600);
						labelUtilization.Text = String.Format("{0:#,#0}%", listInfo.Resource.StatisticUtilization * 100);

						// See if we have statistics from this pool
						for (x = 0; x < this.listBoxResourcePools.Items.Count; x++)
						{
							if (((ResourcePoolInfo)this.listBoxResourcePools.Items[x]).GUID.Equals(listInfo.PoolGuid))
							{
								poolIndex = pools.IndexOf(((ResourcePoolInfo)this.listBoxResourcePools.Items[x]).Pool);
								break;
							}
						}
						string Period = null;
						int[] periodNumbers = new int[resource.StatisticResourceList.Count];
						double[][] resourceData = new double[index.Length][];

						for (i = 0; i < resourceData.Length; i++)
						{
							resourceData[i] = new double[resource.StatisticResourceList.Count];
						}

						// One row per report period plus the header.
						this.tableResourceData.Rows.Count = ModelData.Results.ReportPeriods + 1;
						int d = this.tableResourceData.Rows.Fixed;

						if (statPeriods > 0)
						{
							for (i = 0; i < resource.StatisticResourceList.Count; i++)
							{
								Period = DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, ModelData.Results.PeriodStartDates[i], MainForm.culture);

								this.tableResourceData[i + d, 0] = Period;
								// A zero counted total is replaced by 1 to keep the division
								// defined; the stored statistics are 0 then, so the shares show 0.
								// For 3 hours of work in 12 counted hours Work shows 0.25.
								double periodTotal = TotalTimes[poolIndex, resourceNumber, i, 0] == 0 ? 1 : TotalTimes[poolIndex, resourceNumber, i, 0];
								this.tableResourceData[i + d, "Work"] = ResourceStatistics[poolIndex, resourceNumber, i, 4] / periodTotal;
								this.tableResourceData[i + d, "Idle"]		= ResourceStatistics[poolIndex, resourceNumber, i, 1] / periodTotal;
								this.tableResourceData[i + d, "Mealbreak"]	= ResourceStatistics[poolIndex, resourceNumber, i, (int)ResourceActivity.Mealbreak] / periodTotal;
								this.tableResourceData[i + d, "Downtime"]	= ResourceStatistics[poolIndex, resourceNumber, i, (int)ResourceActivity.Downtime] / periodTotal;
						
								periodNumbers[i] = i + 1;

								for (j = 0; j < index.Length; j++)
								{
									resourceData[j][i] = ResourceStatistics[poolIndex, resourceNumber, i, index[j]] / periodTotal;
								}
							}
							this.tableResourceData.AutoSizeCol(0);
							this.tableResourceData.OnRowColChanged(0);
							this.netChartResource.SuspendLayout();
							if (periodNumbers.Length > 0)
							{
								for (i = 0; i < index.Length; i++)
								{
									this.netChartResource.ChartGroups.Group0.ChartData.SeriesList[i].X.CopyDataIn(periodNumbers);
									this.netChartResource.ChartGroups.Group0.ChartData.SeriesList[i].Y.CopyDataIn(resourceData[i]);
								}
							}

						}
						this.netChartResource.ChartArea.AxisY2.Max = 1.1;
						this.netChartResource.ChartArea.AxisX.Max = (periodNumbers.Length + 1);
						this.netChartResource.ResumeLayout();
						break;
				}

				// A view with nothing to show (poolCount 0, e.g. no pools selected) hides both the
				// table and the chart.
				if (this.radioButtonTable.Checked)
				{
					this.tableResourceData.Visible = poolCount > 0;
					this.netChartResource.Visible = false;
				}
				else
				{
					this.tableResourceData.Visible = false;
					this.netChartResource.Visible = poolCount > 0;
				}

			}
			catch (Exception e)
			{
				// Any exception ends the refresh with only its message written to the console, so
				// the display may be partly updated.
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Rebuilds the pool list box and the resource combo box from the statistics, sorted by
		/// pool name, and re-selects earlier choices by GUID.
		/// </summary>
		private void FillResources()
		{
			ResourceListInfo listInfo = null;
			
			// The selected resource is captured before the combo box is cleared so it can be
			// restored below.
			if (this.comboBoxResources.SelectedIndex >= 0)
			{
				listInfo = (ResourceListInfo)this.comboBoxResources.Items[this.comboBoxResources.SelectedIndex];
			}

			ResourcePoolInfo poolInfo = null;
			ResourceListInfo resourceInfo = null;

			if (this.ModelData.Results.ResourceStatistics != null)
			{
				//Get and sort all resource pools
				List<ResourcePoolData> pools = new List<ResourcePoolData>();
				for (int i = 0; i < this.ModelData.Results.ResourceStatistics.Count; i++) pools.Add(ModelData.Results.ResourceStatistics[i]);
				// Sorting uses Name.CompareTo, so pools appear alphabetically in both controls.
				pools.Sort(delegate(ResourcePoolData rpd1, ResourcePoolData rpd2)
				{
					 return rpd1.Name.CompareTo(rpd2.Name);
				});
				
				//enable the two boxes that hold individual resources
				this.radioButtonViewSingleResource.Enabled = this.radioButtonShowOnly.Enabled = true;

				//Check which pools the user have checked 
				List<ResourcePoolInfo> infos = new List<ResourcePoolInfo>();
				// Selected pools are collected before the list is cleared, since clearing loses
				// the selection.
				for (int i = 0; i < this.listBoxResourcePools.Items.Count; i++ )
				{
					if (this.listBoxResourcePools.GetSelected(i))
					{
						infos.Add((ResourcePoolInfo)this.listBoxResourcePools.Items[i]);
					}
				}
			
				//Then clear the two listboxes with pools and resources
				this.comboBoxResources.Items.Clear();
				this.listBoxResourcePools.Items.Clear();
				
				//We need a counter for the pools as we add them to the listbox pools
				int poolCounter = 0;

				//For each pool
				for (int i = 0; i < pools.Count; i++ )
				{
					//For each resource in the pool
					for (int j = 0; j < pools[i].Count; j++ )
					{
						// Each resource carries its 1-based number within its pool.
						resourceInfo = new ResourceListInfo(pools[i][j],pools[i],j+1 ); 
						this.comboBoxResources.Items.Add(resourceInfo);
						//Add the resource to the combobox

					}
					//add the pool to the pools listbox
					poolInfo = new ResourcePoolInfo(pools[i]);
					this.listBoxResourcePools.Items.Add(poolInfo);
					
					// if this pool was checked before, check this one too
					for (int j = 0; j < infos.Count; j++)
					{
						if (poolInfo.GUID.Equals(infos[j].GUID))
						{
							this.listBoxResourcePools.SetSelected(poolCounter,true);
							// A matched entry is removed so each earlier selection is restored at
							// most once.
							infos.RemoveAt(j);
							break;
						}
					}
					
					//increase the counter
					poolCounter++;
				}

				//Check if we had an resource list info before
				if (listInfo != null)
				{
					resourceInfo = null;
					//Find the corresponding info of the statistics, and set it selected
					for (int j = 0; j < this.comboBoxResources.Items.Count; j++)
					{
						resourceInfo = (ResourceListInfo)this.comboBoxResources.Items[j];
						if (resourceInfo.Resource.GUID.Equals(listInfo.Resource.GUID))
						{
							// Changing SelectedIndex raises
							// comboBoxResources_SelectedIndexChanged, which redraws when the
							// single-resource view is active.
							this.comboBoxResources.SelectedIndex = j;
							return;
						}
					}
				}
				
				// nothing was selected prior to this, so we now select the first one
				if (this.comboBoxResources.Items.Count > 0)
				{
					this.comboBoxResources.SelectedIndex = 0;
					return;
				}
				

			}
			else
			{
				// Without statistics the subset and single-resource modes cannot be chosen.
				this.radioButtonViewSingleResource.Enabled = radioButtonShowOnly.Enabled = false;
			}
		}

		/// <summary>
		/// Puts one X label per report period at positions 1..ReportPeriods, captioned from each
		/// period's start date.
		/// </summary>
		private void PrintPeriodCaptions()
		{
			this.netChartResource.ChartArea.AxisX.ValueLabels.Clear();
			DateTime starttime;
			int j;
			string Period = null;
			for (j = 0; j < this.ModelData.Results.ReportPeriods; j++)
			{
				starttime = this.ModelData.Results.PeriodStartDates[j];

				Period = DateUtil.GetPeriodCaption(this.ModelData.Results.ReportLength, starttime, MainForm.culture);

				this.netChartResource.ChartArea.AxisX.ValueLabels.Add(j + 1, Period);
			}
		}

		/// <summary>
		/// Limits the table to the presentation panel minus the table's left offset on both sides
		/// and its top offset plus a bottom margin equal to that left offset. A 904x512 area with
		/// the table at (16,222) gives 872x274, and under 10 pixels either way the table is hidden.
		/// </summary>
		private void panelMain2_Resize(object sender, EventArgs e)
		{
			Size clientArea = this.panelPresentation.ClientSize;
			Size maxSize = clientArea;
			maxSize.Width -= this.tableResourceData.Location.X * 2;
			maxSize.Height -= this.tableResourceData.Location.Y + this.tableResourceData.Location.X;
			if ((maxSize.Width < 10) || (maxSize.Height < 10))
				this.tableResourceData.Visible = false;
			else if (radioButtonTable.Checked)
				this.tableResourceData.Visible = true;

			this.tableResourceData.SetMaximumSize(maxSize);
			this.tableResourceData.OnRowColChanged(0);
		}

		private void tableResourceData_AfterResizeColumn(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			this.tableResourceData.OnRowColChanged(0);
		}

		private void ViewVehiclesChanged(object sender, EventArgs e)
		{
		}

		private void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			// Switching only applies once the table holds data rows beyond its header.
			if (this.tableResourceData.Rows.Count > this.tableResourceData.Rows.Fixed)
			{
				this.netChartResource.Visible = radioButtonChart.Checked;
				this.tableResourceData.Visible = radioButtonTable.Checked;
			}
		}

		private void groupBoxPresentation_Resize(object sender, EventArgs e)
		{
		}

		private void radioButtonViewAllVehicles_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonViewAll.Checked)
			{
				this.netChartResource.Footer.Visible = false;
				this.netChartResource.ChartArea.AxisX.AnnoMethod = AnnotationMethodEnum.ValueLabels;
				
				this.ViewResult();
			}
		}

		private void radioButtonShowOnly_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonShowOnly.Checked)
			{
				this.netChartResource.Footer.Visible = false;
				this.listBoxResourcePools.Enabled = true;
				this.netChartResource.ChartArea.AxisX.AnnoMethod = AnnotationMethodEnum.ValueLabels;
				this.ViewResult();
			}
			else
			{
				this.listBoxResourcePools.Enabled = false;
			}
		}

		/// <summary>
		/// Both group-by buttons share one panel, so switching either way unchecks this button and
		/// raises this handler; the other button's handler is empty.
		/// </summary>
		private void radioButtonGroupEachResourcePool_CheckedChanged(object sender, EventArgs e)
		{
			this.ViewResult();
		}

		private void DataStorage_NewOutputEvent()
		{
			object[] args = new object[1];
			// Invoke runs LoadData on the control's thread with one null argument; any exception
			// from the call is discarded.
			SubScreenBase.LoadDelegate fn = new LoadDelegate(this.LoadData);
			try
			{
				this.Invoke(fn, args);
			}
			catch 
			{
			}
		}

		private void GlobalSettings_AfterUnitSystemChangedEvent()
		{
			this.InitUnitSystem();
		}

		private void radioButtonGroupEachResource_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void comboBoxResources_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (radioButtonViewSingleResource.Checked)
			{
				// Also requires a selected resource, like the single-resource view itself.
				ResourceListInfo list = (ResourceListInfo)this.comboBoxResources.Items[this.comboBoxResources.SelectedIndex];
				netChartResource.Footer.Text = String.Format("Period (for {0})", list.Name);
				this.ViewResult();
			}
		}

		private void listBoxResourcePool_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.ViewResult();
		}

		/// <summary>
		/// Entering the single-resource view shows the footer naming the resource, enables the
		/// combo box, labels the X axis by period and redraws; leaving it disables the combo box.
		/// </summary>
		private void OnViewSingleResource_checkedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonViewSingleResource.Checked)
			{
				this.netChartResource.Footer.Visible = true;
				
				ResourceListInfo listInfo = (ResourceListInfo)this.comboBoxResources.Items[this.comboBoxResources.SelectedIndex];
				
				netChartResource.Footer.Text = String.Format("Period (for {0})", listInfo.Name);

				this.comboBoxResources.Enabled = true;
				this.PrintPeriodCaptions();

				this.ViewResult();
			}
			else
			{
				comboBoxResources.Enabled = false;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof(OutputResourceForm) );
			this.tableResourceData = new NETFlexGrid.NETFlexGrid();
			this.radioButtonViewSingleResource = new System.Windows.Forms.RadioButton();
			this.comboBoxResources = new System.Windows.Forms.ComboBox();
			this.radioButtonViewAll = new System.Windows.Forms.RadioButton();
			this.netChartResource = new NETChart.NETChart();
			this.radioButtonTable = new System.Windows.Forms.RadioButton();
			this.radioButtonChart = new System.Windows.Forms.RadioButton();
			this.listBoxResourcePools = new System.Windows.Forms.ListBox();
			this.labelViewModeCaption = new System.Windows.Forms.Label();
			this.radioButtonShowOnly = new System.Windows.Forms.RadioButton();
			this.panelMain2 = new System.Windows.Forms.Panel();
			this.panelPresentation = new ExtendedPanel.ExtendedPanel();
			this.labelPresentationCaption = new System.Windows.Forms.Label();
			this.panelViewMode = new ExtendedPanel.ExtendedPanel();
			this.panelGroupBy = new ExtendedPanel.ExtendedPanel();
			this.radioButtonGroupResource = new System.Windows.Forms.RadioButton();
			this.radioButtonGroupEachPool = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.extendedPanel2 = new ExtendedPanel.ExtendedPanel();
			this.labelWorkHours = new System.Windows.Forms.Label();
			this.labelWorkHoursValue = new System.Windows.Forms.Label();
			this.labelUtilizationCaption = new System.Windows.Forms.Label();
			this.labelUtilization = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.tableResourceData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netChartResource)).BeginInit();
			this.panelMain2.SuspendLayout();
			this.panelPresentation.SuspendLayout();
			this.panelViewMode.SuspendLayout();
			this.panelGroupBy.SuspendLayout();
			this.extendedPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableResourceData
			// 
			this.tableResourceData.AllowEditing = false;
			this.tableResourceData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.tableResourceData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.tableResourceData.AutoAdjustSize = false;
			this.tableResourceData.ColumnInfo = ((string)(resources.GetObject("tableResourceData.ColumnInfo")));
			this.tableResourceData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tableResourceData.Location = new System.Drawing.Point(16, 222);
			this.tableResourceData.Name = "tableResourceData";
			this.tableResourceData.Rows.Count = 1;
			this.tableResourceData.Rows.DefaultSize = 17;
			this.tableResourceData.Size = new System.Drawing.Size(872, 272);
			this.tableResourceData.StyleInfo = ((string)(resources.GetObject("tableResourceData.StyleInfo")));
			this.tableResourceData.TabIndex = 4;
			this.tableResourceData.Visible = false;
			this.tableResourceData.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.tableResourceData_AfterResizeColumn);
			// 
			// radioButtonViewSingleResource
			// 
			this.radioButtonViewSingleResource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonViewSingleResource.Location = new System.Drawing.Point(16, 112);
			this.radioButtonViewSingleResource.Name = "radioButtonViewSingleResource";
			this.radioButtonViewSingleResource.Size = new System.Drawing.Size(104, 24);
			this.radioButtonViewSingleResource.TabIndex = 3;
			this.radioButtonViewSingleResource.Text = "Single operator";
			this.radioButtonViewSingleResource.CheckedChanged += new System.EventHandler(this.OnViewSingleResource_checkedChanged);
			// 
			// comboBoxResources
			// 
			this.comboBoxResources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxResources.Enabled = false;
			this.comboBoxResources.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxResources.Location = new System.Drawing.Point(120, 112);
			this.comboBoxResources.Name = "comboBoxResources";
			this.comboBoxResources.Size = new System.Drawing.Size(144, 21);
			this.comboBoxResources.TabIndex = 4;
			this.comboBoxResources.SelectedIndexChanged += new System.EventHandler(this.comboBoxResources_SelectedIndexChanged);
			// 
			// radioButtonViewAll
			// 
			this.radioButtonViewAll.Checked = true;
			this.radioButtonViewAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonViewAll.Location = new System.Drawing.Point(16, 32);
			this.radioButtonViewAll.Name = "radioButtonViewAll";
			this.radioButtonViewAll.Size = new System.Drawing.Size(104, 24);
			this.radioButtonViewAll.TabIndex = 0;
			this.radioButtonViewAll.TabStop = true;
			this.radioButtonViewAll.Text = "All operators";
			this.radioButtonViewAll.CheckedChanged += new System.EventHandler(this.radioButtonViewAllVehicles_CheckedChanged);
			// 
			// netChartResource
			// 
			this.netChartResource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.netChartResource.BackColor = System.Drawing.Color.White;
			this.netChartResource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.netChartResource.Location = new System.Drawing.Point(16, 222);
			this.netChartResource.Name = "netChartResource";
			this.netChartResource.PropBag = ((string)(resources.GetObject("netChartResource.PropBag")));
			this.netChartResource.ShowStackedTooltip = false;
			this.netChartResource.ShowType = ((NETChart.NETChart.ShowTypes)(NETChart.NETChart.ShowTypes.Stacked));
			this.netChartResource.Size = new System.Drawing.Size(872, 272);
			this.netChartResource.TabIndex = 7;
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
			// listBoxResourcePools
			// 
			this.listBoxResourcePools.Enabled = false;
			this.listBoxResourcePools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.listBoxResourcePools.Location = new System.Drawing.Point(120, 56);
			this.listBoxResourcePools.Name = "listBoxResourcePools";
			this.listBoxResourcePools.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxResourcePools.Size = new System.Drawing.Size(144, 43);
			this.listBoxResourcePools.TabIndex = 2;
			this.listBoxResourcePools.SelectedIndexChanged += new System.EventHandler(this.listBoxResourcePool_SelectedIndexChanged);
			// 
			// labelViewModeCaption
			// 
			this.labelViewModeCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelViewModeCaption.Location = new System.Drawing.Point(16, 16);
			this.labelViewModeCaption.Name = "labelViewModeCaption";
			this.labelViewModeCaption.Size = new System.Drawing.Size(104, 16);
			this.labelViewModeCaption.TabIndex = 1;
			this.labelViewModeCaption.Text = "Show resources";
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
			this.panelPresentation.Controls.Add(this.netChartResource);
			this.panelPresentation.Controls.Add(this.radioButtonChart);
			this.panelPresentation.Controls.Add(this.tableResourceData);
			this.panelPresentation.Controls.Add(this.labelPresentationCaption);
			this.panelPresentation.Controls.Add(this.radioButtonTable);
			this.panelPresentation.Controls.Add(this.panelViewMode);
			this.panelPresentation.Controls.Add(this.panelGroupBy);
			this.panelPresentation.Controls.Add(this.extendedPanel2);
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
			this.labelPresentationCaption.Text = "Operators";
			// 
			// panelViewMode
			// 
			this.panelViewMode.BorderColor = System.Drawing.Color.Gray;
			this.panelViewMode.CaptionColorOne = System.Drawing.Color.White;
			this.panelViewMode.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelViewMode.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelViewMode.CaptionTextColor = System.Drawing.Color.Black;
			this.panelViewMode.Controls.Add(this.radioButtonViewAll);
			this.panelViewMode.Controls.Add(this.listBoxResourcePools);
			this.panelViewMode.Controls.Add(this.labelViewModeCaption);
			this.panelViewMode.Controls.Add(this.radioButtonShowOnly);
			this.panelViewMode.Controls.Add(this.radioButtonViewSingleResource);
			this.panelViewMode.Controls.Add(this.comboBoxResources);
			this.panelViewMode.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelViewMode.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelViewMode.Location = new System.Drawing.Point(16, 40);
			this.panelViewMode.Name = "panelViewMode";
			this.panelViewMode.ShowCaption = false;
			this.panelViewMode.Size = new System.Drawing.Size(280, 144);
			this.panelViewMode.TabIndex = 14;
			// 
			// panelGroupBy
			// 
			this.panelGroupBy.BorderColor = System.Drawing.Color.Gray;
			this.panelGroupBy.CaptionColorOne = System.Drawing.Color.White;
			this.panelGroupBy.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelGroupBy.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelGroupBy.CaptionTextColor = System.Drawing.Color.Black;
			this.panelGroupBy.Controls.Add(this.radioButtonGroupResource);
			this.panelGroupBy.Controls.Add(this.radioButtonGroupEachPool);
			this.panelGroupBy.Controls.Add(this.label1);
			this.panelGroupBy.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelGroupBy.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelGroupBy.Location = new System.Drawing.Point(304, 40);
			this.panelGroupBy.Name = "panelGroupBy";
			this.panelGroupBy.ShowCaption = false;
			this.panelGroupBy.Size = new System.Drawing.Size(144, 144);
			this.panelGroupBy.TabIndex = 14;
			// 
			// radioButtonGroupResource
			// 
			this.radioButtonGroupResource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonGroupResource.Location = new System.Drawing.Point(16, 64);
			this.radioButtonGroupResource.Name = "radioButtonGroupResource";
			this.radioButtonGroupResource.Size = new System.Drawing.Size(104, 24);
			this.radioButtonGroupResource.TabIndex = 2;
			this.radioButtonGroupResource.Text = "Each operator";
			this.radioButtonGroupResource.CheckedChanged += new System.EventHandler(this.radioButtonGroupEachResource_CheckedChanged);
			// 
			// radioButtonGroupEachPool
			// 
			this.radioButtonGroupEachPool.Checked = true;
			this.radioButtonGroupEachPool.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonGroupEachPool.Location = new System.Drawing.Point(16, 40);
			this.radioButtonGroupEachPool.Name = "radioButtonGroupEachPool";
			this.radioButtonGroupEachPool.Size = new System.Drawing.Size(104, 24);
			this.radioButtonGroupEachPool.TabIndex = 2;
			this.radioButtonGroupEachPool.TabStop = true;
			this.radioButtonGroupEachPool.Text = "Each pool";
			this.radioButtonGroupEachPool.CheckedChanged += new System.EventHandler(this.radioButtonGroupEachResourcePool_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Group by";
			// 
			// extendedPanel2
			// 
			this.extendedPanel2.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanel2.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanel2.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanel2.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanel2.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanel2.Controls.Add(this.labelWorkHours);
			this.extendedPanel2.Controls.Add(this.labelWorkHoursValue);
			this.extendedPanel2.Controls.Add(this.labelUtilizationCaption);
			this.extendedPanel2.Controls.Add(this.labelUtilization);
			this.extendedPanel2.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanel2.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanel2.Location = new System.Drawing.Point(456, 40);
			this.extendedPanel2.Name = "extendedPanel2";
			this.extendedPanel2.ShowCaption = false;
			this.extendedPanel2.Size = new System.Drawing.Size(168, 144);
			this.extendedPanel2.TabIndex = 14;
			// 
			// labelWorkHours
			// 
			this.labelWorkHours.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelWorkHours.Location = new System.Drawing.Point(16, 56);
			this.labelWorkHours.Name = "labelWorkHours";
			this.labelWorkHours.Size = new System.Drawing.Size(136, 16);
			this.labelWorkHours.TabIndex = 1;
			this.labelWorkHours.Text = "Work hours";
			// 
			// labelWorkHoursValue
			// 
			this.labelWorkHoursValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelWorkHoursValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelWorkHoursValue.Location = new System.Drawing.Point(16, 72);
			this.labelWorkHoursValue.Name = "labelWorkHoursValue";
			this.labelWorkHoursValue.Size = new System.Drawing.Size(88, 16);
			this.labelWorkHoursValue.TabIndex = 10;
			// 
			// labelUtilizationCaption
			// 
			this.labelUtilizationCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelUtilizationCaption.Location = new System.Drawing.Point(16, 96);
			this.labelUtilizationCaption.Name = "labelUtilizationCaption";
			this.labelUtilizationCaption.Size = new System.Drawing.Size(136, 16);
			this.labelUtilizationCaption.TabIndex = 1;
			this.labelUtilizationCaption.Text = "Utilization";
			// 
			// labelUtilization
			// 
			this.labelUtilization.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelUtilization.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelUtilization.Location = new System.Drawing.Point(16, 112);
			this.labelUtilization.Name = "labelUtilization";
			this.labelUtilization.Size = new System.Drawing.Size(88, 16);
			this.labelUtilization.TabIndex = 10;
			// 
			// OutputResourceForm
			// 
			this.Controls.Add(this.panelMain2);
			this.Name = "OutputResourceForm";
			this.Size = new System.Drawing.Size(936, 542);
			((System.ComponentModel.ISupportInitialize)(this.tableResourceData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netChartResource)).EndInit();
			this.panelMain2.ResumeLayout(false);
			this.panelPresentation.ResumeLayout(false);
			this.panelViewMode.ResumeLayout(false);
			this.panelGroupBy.ResumeLayout(false);
			this.extendedPanel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#endregion Methods
	}
}
