/*
 * Compares hauled with planned ore and waste for each report period, shown as a chart or a table,
 * with summary totals and their difference. The constructor builds the controls, writes the header
 * captions and then calls LoadData. LoadData moves the unit-system handler to the new holder and
 * rebuilds the period rows. When the layout has recipient locations, it fills per-period arrays
 * from the production plans and from what those locations received, then writes them to the table
 * cells and the four chart series. Without recipient locations the panels are hidden and a no-data
 * label is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using NETFlexGrid;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
	public class OutputProduction : SubScreenBase
	{
		private NETFlexGrid.NETFlexGrid Productiontable;
		private System.ComponentModel.IContainer components;
		private NETChart.NETChart netChartProduction;
		private System.Windows.Forms.Label labelOutput;
		private System.Windows.Forms.Label labelPlanned;
		private System.Windows.Forms.Label labelSummary;
		private System.Windows.Forms.Label labelSummaryValue;
		private System.Windows.Forms.Label labelPlannedValue;
		private System.Windows.Forms.Label labelOutputValue;
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private System.Windows.Forms.RadioButton radioButtonTable;
		private System.Windows.Forms.RadioButton radioButtonChart;
		private System.Windows.Forms.Label labelProductionSummaryCation;
		private System.Windows.Forms.Label labelProductionCaption;
		private System.Windows.Forms.Panel panelProductionSummary;
		private System.Windows.Forms.Panel panelProduction;
		private System.Windows.Forms.Label labelNoData;
		private ExtendedPanel.ExtendedPanel panelVehicleCosts;

		/// <summary>
		/// Holds kilograms while LoadData sums the periods and tonnes once it is converted after
		/// the loop.
		/// </summary>
		long TotalHauled;
		public OutputProduction(SyvoLia.Baseclasses.ModelDataHolder modelData) : base(FormTypeEnum.OutputProduction)
		{
			InitializeComponent();

			subScreenType = SubScreenTypeEnum.Out;
			mode = SubScreenModeEnum.Single;

			// Init runs first so the header captions exist before LoadData rebuilds the rows;
			// later loads do not repeat it.
			Init();
			LoadData(modelData);
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		void Init()
		{


			this.Text	=			MineSim.OutputProduction_MainCaption_Text ;
			formName = MineSim.OutputProduction_Text;

			// headers
			Productiontable.Rows[0].Height = 30;

			// Header cells are addressed by column key, so these keys must match the columns
			// defined in the Productiontable.ColumnInfo resource.
			Productiontable[0,"Period"]			=  "Period";
			Productiontable[0,"PlannedOre"]		=  "Planned ore";
			Productiontable[0,"OutputOre"]		=  "Hauled ore";
			Productiontable[0,"PlannedWaste"]	=  "Planned waste";
			Productiontable[0,"OutputWaste"]	=  "Hauled waste";	

			//set axis titlbe
			netChartProduction.ChartArea.AxisY.Text = "ton";

		}



		public override void LoadData( SyvoLia.Baseclasses.ModelDataHolder modelData)
		{
			// remove any previous assigned events
			if (ModelData != null)
			{
				ModelData.AfterUnitSystemChangedEvent -= new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
			}

			// base.LoadData replaces ModelData, so the old holder's handler is removed first;
			// otherwise reloading would leave it subscribed to a holder no longer shown.
			base.LoadData(modelData);
			ModelData.AfterUnitSystemChangedEvent += new ModelDataHolder.UnitSystemDelegate(this.GlobalSettings_AfterUnitSystemChangedEvent);
			// Period rows are rebuilt on every load, before the loading-site check, so the table
			// always follows the current period count.
			CreatePeriodRows();

			if (ModelData !=  null && ModelData.Results != null  &&  ModelData.Results.Layout != null)
			{
                System.Collections.Generic.List<LocationData> loadingUnits = ModelData.Results.Layout.FindLocations(LocationEnum.Recipient);
				System.Collections.Generic.List<LocationData> salesUnits =   ModelData.Results.Layout.FindLocations(LocationEnum.LoadingBay1);

				long totalPlanned	= 0;
                // Returns before any value is written, so the chart series and summary labels keep
                // what an earlier load put there.
                if (loadingUnits.Count == 0)
                {
                    HideAll();
                    return;
                }
				panelProduction.Visible = panelProductionSummary.Visible	= true;
				labelNoData.Visible	= false;

				// Each array has one slot per report period; with zero periods every series is
				// empty.
				long[] xOre				= new long[ModelData.Results.ReportPeriods];
				long[] plannedOre		= new long[ModelData.Results.ReportPeriods];
				long[] plannedWaste		= new long[ModelData.Results.ReportPeriods];
				long[] outputOre		= new long[ModelData.Results.ReportPeriods];
				long[] outputWaste		= new long[ModelData.Results.ReportPeriods];

				// Hauled per period: what each receiving location received in it, in tonnes; the
				// period rows follow the two rows CreatePeriodRows keeps. Planned per period: what the
				// production plans of the plan locations ask for in it, each plan interval's amount
				// spread evenly over the interval.
				TotalHauled = 0;
				for (int j = 0; j < ModelData.Results.ReportPeriods; j++)
				{
					// X values are 1-based period numbers, so period index 0 is plotted at 1.
					xOre[j] = j + 1;
					DateTime start = ModelData.Results.PeriodStartDates[j];
					// The period runs to the date of the next report period, clipped to the
					// simulation end, so a last, partial period only gets the plan share before
					// that end.
					DateTime end = ModelData.Results.GetDateForReportPeriod(j + 1);
					if (end > ModelData.Results.Settings.SimEndDate)
						end = ModelData.Results.Settings.SimEndDate;
					foreach (ProductionPlanLocationData plan in ModelData.Results.Layout.Locations.OfType<ProductionPlanLocationData>())
					{
						// Plans in any other production mode, or without a plan or rock type list,
						// add nothing to the planned amounts.
						if (plan.ProductionMode != ProductionPlanLocationData.ProductionModeEnum.UseProductionPlan || plan.ProdPlan == null || plan.ProdPlan.RockTypesInProductionPlan == null)
							continue;
						DateTime from = plan.ProdPlan.Startdate;
						// Walks the plan's intervals from its start date while an interval starts
						// on or before the plan end date; the interval index picks the matching
						// entry of each rock's ProductionData.
						for (int interval = 0; from <= plan.ProdPlan.Enddate; interval++)
						{
							DateTime to = DateUtil.AdvanceDateOnePeriod(from, plan.ProdPlan.IntervalLength);
							// Share is the part of the interval that overlaps the report period.
							// E.g. an interval from day 0 to day 30 and a period from day 15 to
							// day 45 overlap from 15 to 30, so share is 15/30 = 0.5 and an
							// interval amount of 10,000 adds 5,000. With no overlap the difference
							// is negative and Max makes it 0.
							double share = Math.Max(0, ((to < end ? to : end) - (from > start ? from : start)).TotalSeconds) / (to - from).TotalSeconds;
							foreach (RockTypeInfo rock in plan.ProdPlan.RockTypesInProductionPlan)
							{
								// Rocks without data, or with fewer entries than the plan has
								// intervals, add nothing for the missing intervals.
								if (rock.ProductionData == null || interval >= rock.ProductionData.Count)
									continue;
								// Every rock type other than ore counts as waste, and the cast
								// truncates each contribution to a whole number.
								if (rock.RockType == RockTypeEnum.Ore)
									plannedOre[j] += (long)(rock.ProductionData[interval] * share);
								else
									plannedWaste[j] += (long)(rock.ProductionData[interval] * share);
							}
							from = to;
						}
					}
					// The total is summed in kilograms before the period values are converted and
					// is converted once after the loop, so truncation of the per-period tonnes
					// does not add up in the totals.
					totalPlanned += plannedOre[j] + plannedWaste[j];
					plannedOre[j] = (long)ModelData.Results.Settings.Convert2TonneFromKilos(plannedOre[j]);
					plannedWaste[j] = (long)ModelData.Results.Settings.Convert2TonneFromKilos(plannedWaste[j]);
					// The format "#,#0" groups thousands and still prints 0 for zero; e.g. 12345
					// gives 12,345 in a culture that groups with commas.
					Productiontable[2 + j, "PlannedOre"] = plannedOre[j].ToString("#,#0");
					Productiontable[2 + j, "PlannedWaste"] = plannedWaste[j].ToString("#,#0");
					foreach (LocationData loc in loadingUnits)
					{
						// Only the first entry for period j counts; a location without periodic
						// data adds nothing.
						AmountInfo received = loc.StatisticPeriodicRecievedKilos == null ? null : loc.StatisticPeriodicRecievedKilos.Find(a => a.Period == j);
						if (received != null)
						{
							// The rock enum value is the index into Amount, so ore and waste are
							// read by position.
							outputOre[j] += received.Amount[(int)RockTypeEnum.Ore];
							outputWaste[j] += received.Amount[(int)RockTypeEnum.Waste];
						}
					}
					TotalHauled += outputOre[j] + outputWaste[j];
					outputOre[j] = (long)ModelData.Results.Settings.Convert2TonneFromKilos(outputOre[j]);
					outputWaste[j] = (long)ModelData.Results.Settings.Convert2TonneFromKilos(outputWaste[j]);
					Productiontable[2 + j, "OutputOre"] = outputOre[j].ToString("#,#0");
					Productiontable[2 + j, "OutputWaste"] = outputWaste[j].ToString("#,#0");
				}

				// set chart values
				netChartProduction.ChartGroups.Group0.ChartData.SeriesList[0].X.CopyDataIn( xOre);
				// All four series share the same X values. Series order is: 0 hauled ore, 1 hauled
				// waste, 2 planned ore, 3 planned waste.
				netChartProduction.ChartGroups.Group0.ChartData.SeriesList[1].X.CopyDataIn( xOre);
				netChartProduction.ChartGroups.Group0.ChartData.SeriesList[2].X.CopyDataIn( xOre);
				netChartProduction.ChartGroups.Group0.ChartData.SeriesList[3].X.CopyDataIn( xOre);

				netChartProduction.ChartGroups.Group0.ChartData.SeriesList[0].Y.CopyDataIn( outputOre);
				netChartProduction.ChartGroups.Group0.ChartData.SeriesList[1].Y.CopyDataIn( outputWaste);
				netChartProduction.ChartGroups.Group0.ChartData.SeriesList[2].Y.CopyDataIn( plannedOre);
				netChartProduction.ChartGroups.Group0.ChartData.SeriesList[3].Y.CopyDataIn( plannedWaste);

				TotalHauled		= (long)ModelData.Results.Settings.Convert2TonneFromKilos(TotalHauled);
				totalPlanned	= (long)ModelData.Results.Settings.Convert2TonneFromKilos(totalPlanned);

				// save summary
				labelOutputValue.Text	= string.Format("{0:#,#0}",TotalHauled);
				labelPlannedValue.Text	= string.Format("{0:#,#0}",totalPlanned);

				// A negative difference means less was hauled than planned, e.g. 900 - 1000 =
				// -100, which is shown in red.
				long value				= TotalHauled - totalPlanned;
				labelSummaryValue.Text	= string.Format("{0:#,#0}",value);

				// Only a shortfall sets a colour here; a difference of zero or more changes no
				// colour.
				if ( value < 0)
				{
					labelSummary.ForeColor = Color.Red;
					labelSummaryValue.ForeColor = Color.Red;
				}
			}

		}

		void InitUnitSystem()
		{
		}
		void HideAll()
		{
			// The reverse of what LoadData sets when data exists: both panels hidden, the no-data
			// label shown.
			panelProduction.Visible = panelProductionSummary.Visible	= false;
			labelNoData.Visible	= true;
		}

		/// <summary>
		/// Creates row for each period
		/// </summary>
		private void CreatePeriodRows()
		{
			// delete existing rows
			Productiontable.Rows.Count = 2;

			// Without results or settings only rows 0 and 1 remain.
			if (ModelData.Results != null && ModelData.Results.Settings != null)
			{
				for (int i = 0;i  < ReportPeriodsAvailable;i++)
				{
					AddPeriod(i);
				}
			
			}
		}

		/// <summary>
		/// Returns null when Results or Settings is missing. Otherwise the new row is captioned
		/// with the period's start date.
		/// </summary>
		private C1.Win.C1FlexGrid.Row AddPeriod(int period)
		{
			C1.Win.C1FlexGrid.Row row  = null;
			if (ModelData.Results != null && ModelData.Results.Settings != null)
			{		
			
				// PeriodStartDates is indexed by period, so period must be a valid index into it.
				DateTime startDate		= ModelData.Results.PeriodStartDates[period];
			
				string dateTimeText		= null;
				row						= null;
				row						= Productiontable.Rows.Add();

				// The caption text depends on the report length and the main form's culture.
				dateTimeText			= DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, startDate, MainForm.culture);
				row.Caption				= dateTimeText;
	
				// The period index is kept on the row so a row can be mapped back to its period.
				row.UserData			=	period;

				if ( period == 0)
				{
					// Columns are auto-sized only once per rebuild, after the first period row.
					Productiontable.AutoSizeCols();
				}

			}

			return row;

		}


		private void OutputProduction_Load(object sender, EventArgs e)
		{
		
		}

		private void groupBoxSummary_Paint(object sender, PaintEventArgs e)
		{
			Pen myPen		= new Pen(Color.Black,1);
			myPen.Brush		=  Brushes.Black;
			System.Drawing.Graphics g		= panelProductionSummary.CreateGraphics();
			// The line sits 2 px above labelSummary and runs from its left edge to the right edge
			// of labelSummaryValue. With the designer layout that is x 16 to 220 (152 + 68) at y
			// 94.
			g.DrawLine (myPen,labelSummary.Location.X,labelSummary.Location.Y-2,labelSummaryValue.Location.X+labelSummaryValue.Size.Width,labelSummary.Location.Y-2);
		}


		private void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			// Chart and table share the same spot, so only the chosen view is shown.
			netChartProduction.Visible	= radioButtonChart.Checked;
			Productiontable.Visible		= radioButtonTable.Checked;
		}

		private void OutputProduction_Resize(object sender, System.EventArgs e)
		{
			Size size			= this.ClientSize;
			// The panel's Top is taken inside its parent panel, yet subtracted from this control's
			// height; with Top 146 a client height of 555 leaves a panel height of 409.
			size.Height			-= panelProduction.Top;
			
			// The production panel keeps equal side margins and fills the height below its top;
			// e.g. width 930 with X 13 gives 904.
			panelProduction.Width	=	size.Width - 2*panelProduction.Location.X;
			panelProduction.Height	=	size.Height;
		}

		private void GlobalSettings_AfterUnitSystemChangedEvent()
		{
			InitUnitSystem();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputProduction));
			this.Productiontable = new NETFlexGrid.NETFlexGrid();
			this.netChartProduction = new NETChart.NETChart();
			this.labelOutput = new System.Windows.Forms.Label();
			this.labelPlanned = new System.Windows.Forms.Label();
			this.labelSummary = new System.Windows.Forms.Label();
			this.labelSummaryValue = new System.Windows.Forms.Label();
			this.labelPlannedValue = new System.Windows.Forms.Label();
			this.labelOutputValue = new System.Windows.Forms.Label();
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.radioButtonTable = new System.Windows.Forms.RadioButton();
			this.radioButtonChart = new System.Windows.Forms.RadioButton();
			this.panelProductionSummary = new System.Windows.Forms.Panel();
			this.labelProductionSummaryCation = new System.Windows.Forms.Label();
			this.panelProduction = new System.Windows.Forms.Panel();
			this.labelProductionCaption = new System.Windows.Forms.Label();
			this.labelNoData = new System.Windows.Forms.Label();
			this.panelVehicleCosts = new ExtendedPanel.ExtendedPanel();
			((System.ComponentModel.ISupportInitialize)(this.Productiontable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netChartProduction)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.panelProductionSummary.SuspendLayout();
			this.panelProduction.SuspendLayout();
			this.panelVehicleCosts.SuspendLayout();
			this.SuspendLayout();
			// 
			// Productiontable
			// 
			this.Productiontable.AllowEditing = false;
			this.Productiontable.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.Productiontable.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.Productiontable.AutoAdjustSize = false;
			this.Productiontable.AutoClipboard = true;
			this.Productiontable.ColumnInfo = resources.GetString("Productiontable.ColumnInfo");
			this.Productiontable.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.Productiontable.Location = new System.Drawing.Point(18, 72);
			this.Productiontable.Name = "Productiontable";
			this.Productiontable.Rows.DefaultSize = 20;
			this.Productiontable.Size = new System.Drawing.Size(520, 288);
			this.Productiontable.StyleInfo = resources.GetString("Productiontable.StyleInfo");
			this.Productiontable.TabIndex = 4;
			this.Productiontable.Visible = false;
			// 
			// netChartProduction
			// 
			this.netChartProduction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.netChartProduction.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(237)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.netChartProduction.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.netChartProduction.Location = new System.Drawing.Point(18, 72);
			this.netChartProduction.Name = "netChartProduction";
			this.netChartProduction.PropBag = resources.GetString("netChartProduction.PropBag");
			this.netChartProduction.ShowStackedTooltip = true;
			this.netChartProduction.ShowType = NETChart.NETChart.ShowTypes.Both;
			this.netChartProduction.Size = new System.Drawing.Size(856, 287);
			this.netChartProduction.TabIndex = 9;
			// 
			// labelOutput
			// 
			this.labelOutput.Location = new System.Drawing.Point(16, 40);
			this.labelOutput.Name = "labelOutput";
			this.labelOutput.Size = new System.Drawing.Size(136, 16);
			this.labelOutput.TabIndex = 14;
			this.labelOutput.Text = "Hauled (ton)";
			// 
			// labelPlanned
			// 
			this.labelPlanned.Location = new System.Drawing.Point(16, 64);
			this.labelPlanned.Name = "labelPlanned";
			this.labelPlanned.Size = new System.Drawing.Size(136, 16);
			this.labelPlanned.TabIndex = 15;
			this.labelPlanned.Text = "Planned (ton)";
			// 
			// labelSummary
			// 
			this.labelSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSummary.Location = new System.Drawing.Point(16, 96);
			this.labelSummary.Name = "labelSummary";
			this.labelSummary.Size = new System.Drawing.Size(136, 16);
			this.labelSummary.TabIndex = 16;
			this.labelSummary.Text = "Difference (ton)";
			// 
			// labelSummaryValue
			// 
			this.labelSummaryValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSummaryValue.Location = new System.Drawing.Point(152, 96);
			this.labelSummaryValue.Name = "labelSummaryValue";
			this.labelSummaryValue.Size = new System.Drawing.Size(68, 16);
			this.labelSummaryValue.TabIndex = 11;
			this.labelSummaryValue.Text = "0";
			this.labelSummaryValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelPlannedValue
			// 
			this.labelPlannedValue.Location = new System.Drawing.Point(152, 64);
			this.labelPlannedValue.Name = "labelPlannedValue";
			this.labelPlannedValue.Size = new System.Drawing.Size(68, 16);
			this.labelPlannedValue.TabIndex = 12;
			this.labelPlannedValue.Text = "0";
			this.labelPlannedValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelOutputValue
			// 
			this.labelOutputValue.Location = new System.Drawing.Point(152, 40);
			this.labelOutputValue.Name = "labelOutputValue";
			this.labelOutputValue.Size = new System.Drawing.Size(68, 16);
			this.labelOutputValue.TabIndex = 13;
			this.labelOutputValue.Text = "0";
			this.labelOutputValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Owner = this;
			// 
			// radioButtonTable
			// 
			this.radioButtonTable.Location = new System.Drawing.Point(90, 40);
			this.radioButtonTable.Name = "radioButtonTable";
			this.radioButtonTable.Size = new System.Drawing.Size(56, 24);
			this.radioButtonTable.TabIndex = 12;
			this.radioButtonTable.Text = "Table";
			this.radioButtonTable.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// radioButtonChart
			// 
			this.radioButtonChart.Checked = true;
			this.radioButtonChart.Location = new System.Drawing.Point(18, 40);
			this.radioButtonChart.Name = "radioButtonChart";
			this.radioButtonChart.Size = new System.Drawing.Size(56, 24);
			this.radioButtonChart.TabIndex = 11;
			this.radioButtonChart.TabStop = true;
			this.radioButtonChart.Text = "Chart";
			this.radioButtonChart.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// panelProductionSummary
			// 
			this.panelProductionSummary.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(237)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.panelProductionSummary.Controls.Add(this.labelProductionSummaryCation);
			this.panelProductionSummary.Controls.Add(this.labelPlanned);
			this.panelProductionSummary.Controls.Add(this.labelSummary);
			this.panelProductionSummary.Controls.Add(this.labelOutput);
			this.panelProductionSummary.Controls.Add(this.labelPlannedValue);
			this.panelProductionSummary.Controls.Add(this.labelOutputValue);
			this.panelProductionSummary.Controls.Add(this.labelSummaryValue);
			this.panelProductionSummary.Location = new System.Drawing.Point(13, 12);
			this.panelProductionSummary.Name = "panelProductionSummary";
			this.panelProductionSummary.Size = new System.Drawing.Size(232, 128);
			this.panelProductionSummary.TabIndex = 14;
			this.panelProductionSummary.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBoxSummary_Paint);
			// 
			// labelProductionSummaryCation
			// 
			this.labelProductionSummaryCation.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelProductionSummaryCation.Location = new System.Drawing.Point(16, 16);
			this.labelProductionSummaryCation.Name = "labelProductionSummaryCation";
			this.labelProductionSummaryCation.Size = new System.Drawing.Size(168, 16);
			this.labelProductionSummaryCation.TabIndex = 0;
			this.labelProductionSummaryCation.Text = "Summary";
			// 
			// panelProduction
			// 
			this.panelProduction.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(237)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.panelProduction.Controls.Add(this.radioButtonTable);
			this.panelProduction.Controls.Add(this.radioButtonChart);
			this.panelProduction.Controls.Add(this.netChartProduction);
			this.panelProduction.Controls.Add(this.labelProductionCaption);
			this.panelProduction.Controls.Add(this.Productiontable);
			this.panelProduction.Location = new System.Drawing.Point(13, 146);
			this.panelProduction.Name = "panelProduction";
			this.panelProduction.Size = new System.Drawing.Size(896, 376);
			this.panelProduction.TabIndex = 16;
			// 
			// labelProductionCaption
			// 
			this.labelProductionCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelProductionCaption.Location = new System.Drawing.Point(16, 16);
			this.labelProductionCaption.Name = "labelProductionCaption";
			this.labelProductionCaption.Size = new System.Drawing.Size(192, 16);
			this.labelProductionCaption.TabIndex = 0;
			this.labelProductionCaption.Text = "Production";
			// 
			// labelNoData
			// 
			this.labelNoData.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelNoData.Location = new System.Drawing.Point(325, 280);
			this.labelNoData.Name = "labelNoData";
			this.labelNoData.Size = new System.Drawing.Size(280, 23);
			this.labelNoData.TabIndex = 17;
			this.labelNoData.Text = "No data exist!";
			this.labelNoData.Visible = false;
			// 
			// panelVehicleCosts
			// 
			this.panelVehicleCosts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.panelVehicleCosts.BackColor = System.Drawing.SystemColors.Control;
			this.panelVehicleCosts.BorderColor = System.Drawing.Color.Gray;
			this.panelVehicleCosts.CaptionColorOne = System.Drawing.Color.White;
			this.panelVehicleCosts.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelVehicleCosts.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelVehicleCosts.CaptionTextColor = System.Drawing.Color.Black;
			this.panelVehicleCosts.Controls.Add(this.panelProductionSummary);
			this.panelVehicleCosts.Controls.Add(this.panelProduction);
			this.panelVehicleCosts.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelVehicleCosts.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelVehicleCosts.Location = new System.Drawing.Point(12, 13);
			this.panelVehicleCosts.Name = "panelVehicleCosts";
			this.panelVehicleCosts.ShowCaption = false;
			this.panelVehicleCosts.Size = new System.Drawing.Size(915, 529);
			this.panelVehicleCosts.TabIndex = 18;
			// 
			// OutputProduction
			// 
			this.Controls.Add(this.panelVehicleCosts);
			this.Controls.Add(this.labelNoData);
			this.Name = "OutputProduction";
			this.Size = new System.Drawing.Size(930, 555);
			this.Load += new System.EventHandler(this.OutputProduction_Load);
			this.Resize += new System.EventHandler(this.OutputProduction_Resize);
			((System.ComponentModel.ISupportInitialize)(this.Productiontable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netChartProduction)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.panelProductionSummary.ResumeLayout(false);
			this.panelProduction.ResumeLayout(false);
			this.panelVehicleCosts.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
