/*
 * Shows loading and transport statistics from a simulation result as a sub-screen. It has two
 * parts: a grid with one row per report period and one group of columns per train, truck or
 * loader, and a chart where checked locations plot fill grade on the Y axis and checked vehicles
 * plot dump or hauled amounts on the second Y axis. LoadData rebuilds everything from a
 * ModelDataHolder, and ProcessDataRequired appends rows only for newly received periods. Location
 * series in chart Group0 are tagged with a location ID. Vehicle series in Group1 are tagged with a
 * VehiclePerLocationInfo, one series per location series, so any change to the plotted locations
 * redraws the vehicle graphs. The X sample array built by SetXAxisLabels must exist before
 * anything is plotted.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;
using System.IO;
using System.Collections.Generic;
using C1.Win.C1Chart;

namespace MineSimulator
{

	public class OutputLoadingTransportStatisticsForm : MineSimulator.SubScreenBase
  {

		#region private variables

    #region Constructor
    /// <summary>
    /// The order matters: controls must exist before Init colours them and sets header merging, and
    /// LoadData fills the grid before the axis formats are applied for the default choices, fill
    /// grade and dump amount.
    /// </summary>
    public OutputLoadingTransportStatisticsForm( ModelDataHolder modelData ) : base(FormTypeEnum.LTStatistics)
		{
      InitializeComponent();
			subScreenType = SubScreenTypeEnum.Out;
			mode = SubScreenModeEnum.TabPage;
			Init();
			LoadData( modelData );
      SetAxisFormatForLocations ( whatLocation );
      SetAxisFormatForVehicles ( whatVehicle );
    }

    #endregion

    #region Enums

    /// <summary>
    /// Fill grade is the only value, so the default branches in the location switches are reached
    /// only by a value outside the enum.
    /// </summary>
    private enum WhatToPrintForLocationEnum
    {
      FillGrade = 0
    }

    private enum WhatToPrintForVehicleEnum
    {
      DumpAmount = 0,
      HauledAmount = 1
    }

    /// <summary>
    /// Each value selects a column's header caption in row 1, and whether the column holds doubles
    /// (the per-turn amounts) or ints (everything else).
    /// </summary>
    private enum ColumnTypeEnum
    {
      Full,
      Empty,
      Empty2,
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
    #endregion Enums

    /// <summary>
    /// Sample indexes 0..count-1, used as X data for every chart series. Null until SetXAxisLabels
    /// runs; location plotting is skipped while it is null.
    /// </summary>
    private short[] X;
    WhatToPrintForLocationEnum whatLocation = WhatToPrintForLocationEnum.FillGrade;
    WhatToPrintForVehicleEnum whatVehicle = WhatToPrintForVehicleEnum.DumpAmount;

    /// <summary>
    /// Tells PrintSummaryRow that an earlier Total row may exist and must be removed first.
    /// LoadData resets it because it rebuilds all rows.
    /// </summary>
    bool SummaryRowAdded = false;

    /// <summary>
    /// Picked by a location's index in the sorted list modulo 7, so the eighth item (index 7)
    /// reuses red.
    /// </summary>
    private System.Drawing.Color[] LocationColors = new Color[] {Color.Red, 
                                                                  Color.Blue, 
                                                                  Color.BurlyWood,
                                                                  Color.DarkCyan, 
                                                                  Color.Green,
                                                                  Color.Goldenrod,
                                                                  Color.Indigo };


    /// <summary>
    /// Assigned in FillVehicles in the order vehicles pass its filter, modulo 7, and stored on each
    /// VehicleInfo so a vehicle keeps its colour across redraws.
    /// </summary>
    private System.Drawing.Color[] VehicleColors = new Color[] {Color.CadetBlue, 
                                                                Color.Bisque, 
                                                                Color.Brown,
                                                                Color.Crimson, 
                                                                Color.DarkGoldenrod,
                                                                Color.ForestGreen,
                                                                Color.Gainsboro };

    private Size maxSize = Size.Empty;

    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.RadioButton radioButtonDumpAmount;
    private System.Windows.Forms.RadioButton radioButtonHauledAmount;
    private System.Windows.Forms.Panel panelLTGraph;
    private System.Windows.Forms.Label labelVehicleStatisticsCaption;
    private System.Windows.Forms.CheckedListBox checkedListBoxLocations;
    private System.Windows.Forms.Label labelLocations;
    private System.Windows.Forms.RadioButton radioButtonFillGradeLocations;
    private System.Windows.Forms.Panel panelLocationOptions;
    private System.Windows.Forms.Label labelVehicles;
    private System.Windows.Forms.CheckedListBox checkedListBoxVehicles;
    private NETChart.NETChart netChartStatistics;
    private NETFlexGrid.NETFlexGrid netFlexGridVehicles;
    private ExtendedPanel.ExtendedPanel panelMain2;
    private System.ComponentModel.IContainer components;
    #endregion private variables

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

    #region Windows Form Designer generated code
    /// <summary>
    /// The chart panel starts hidden and is shown only when there are locations or vehicles to
    /// list. The grid starts with two fixed rows: row 0 holds vehicle names and row 1 holds column
    /// captions.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputLoadingTransportStatisticsForm));
      this.labelVehicleStatisticsCaption = new System.Windows.Forms.Label();
      this.panelMain2 = new ExtendedPanel.ExtendedPanel();
      this.panelLTGraph = new System.Windows.Forms.Panel();
      this.netChartStatistics = new NETChart.NETChart();
      this.labelLocations = new System.Windows.Forms.Label();
      this.labelVehicles = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.radioButtonHauledAmount = new System.Windows.Forms.RadioButton();
      this.radioButtonDumpAmount = new System.Windows.Forms.RadioButton();
      this.checkedListBoxVehicles = new System.Windows.Forms.CheckedListBox();
      this.panelLocationOptions = new System.Windows.Forms.Panel();
      this.radioButtonFillGradeLocations = new System.Windows.Forms.RadioButton();
      this.checkedListBoxLocations = new System.Windows.Forms.CheckedListBox();
      this.netFlexGridVehicles = new NETFlexGrid.NETFlexGrid();
      this.panelMain2.SuspendLayout();
      this.panelLTGraph.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).BeginInit();
      this.panel1.SuspendLayout();
      this.panelLocationOptions.SuspendLayout();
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
      this.panelMain2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.panelMain2.BorderColor = System.Drawing.Color.Gray;
      this.panelMain2.CaptionColorOne = System.Drawing.Color.White;
      this.panelMain2.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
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
      this.panelLTGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.panelLTGraph.Controls.Add(this.netChartStatistics);
      this.panelLTGraph.Controls.Add(this.labelLocations);
      this.panelLTGraph.Controls.Add(this.labelVehicles);
      this.panelLTGraph.Controls.Add(this.panel1);
      this.panelLTGraph.Controls.Add(this.checkedListBoxVehicles);
      this.panelLTGraph.Controls.Add(this.panelLocationOptions);
      this.panelLTGraph.Controls.Add(this.checkedListBoxLocations);
      this.panelLTGraph.Location = new System.Drawing.Point(16, 263);
      this.panelLTGraph.Name = "panelLTGraph";
      this.panelLTGraph.Size = new System.Drawing.Size(968, 225);
      this.panelLTGraph.TabIndex = 23;
      this.panelLTGraph.Visible = false;
      // 
      // netChartStatistics
      // 
      this.netChartStatistics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.netChartStatistics.BackColor = System.Drawing.Color.Transparent;
      this.netChartStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.netChartStatistics.Location = new System.Drawing.Point(3, 7);
      this.netChartStatistics.Name = "netChartStatistics";
      this.netChartStatistics.PropBag = resources.GetString("netChartStatistics.PropBag");
      this.netChartStatistics.ShowStackedTooltip = false;
      this.netChartStatistics.ShowType = NETChart.NETChart.ShowTypes.Normal;
      this.netChartStatistics.Size = new System.Drawing.Size(701, 211);
      this.netChartStatistics.TabIndex = 1;
      // 
      // labelLocations
      // 
      this.labelLocations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.labelLocations.Location = new System.Drawing.Point(710, 7);
      this.labelLocations.Name = "labelLocations";
      this.labelLocations.Size = new System.Drawing.Size(100, 16);
      this.labelLocations.TabIndex = 19;
      this.labelLocations.Text = "Locations";
      // 
      // labelVehicles
      // 
      this.labelVehicles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.labelVehicles.Location = new System.Drawing.Point(846, 7);
      this.labelVehicles.Name = "labelVehicles";
      this.labelVehicles.Size = new System.Drawing.Size(100, 16);
      this.labelVehicles.TabIndex = 22;
      this.labelVehicles.Text = "Vehicles";
      // 
      // panel1
      // 
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.panel1.Controls.Add(this.radioButtonHauledAmount);
      this.panel1.Controls.Add(this.radioButtonDumpAmount);
      this.panel1.Location = new System.Drawing.Point(846, 168);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(120, 50);
      this.panel1.TabIndex = 22;
      // 
      // radioButtonHauledAmount
      // 
      this.radioButtonHauledAmount.Location = new System.Drawing.Point(8, 30);
      this.radioButtonHauledAmount.Name = "radioButtonHauledAmount";
      this.radioButtonHauledAmount.Size = new System.Drawing.Size(109, 16);
      this.radioButtonHauledAmount.TabIndex = 21;
      this.radioButtonHauledAmount.Text = "Hauled Amount";
      this.radioButtonHauledAmount.CheckedChanged += new System.EventHandler(this.radioButtonHauledAmount_CheckedChanged);
      // 
      // radioButtonDumpAmount
      // 
      this.radioButtonDumpAmount.Checked = true;
      this.radioButtonDumpAmount.Location = new System.Drawing.Point(8, 8);
      this.radioButtonDumpAmount.Name = "radioButtonDumpAmount";
      this.radioButtonDumpAmount.Size = new System.Drawing.Size(92, 16);
      this.radioButtonDumpAmount.TabIndex = 20;
      this.radioButtonDumpAmount.TabStop = true;
      this.radioButtonDumpAmount.Text = "Dump Amount";
      this.radioButtonDumpAmount.CheckedChanged += new System.EventHandler(this.radioButtonDumpAmount_CheckedChanged);
      // 
      // checkedListBoxVehicles
      // 
      this.checkedListBoxVehicles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.checkedListBoxVehicles.CheckOnClick = true;
      this.checkedListBoxVehicles.Location = new System.Drawing.Point(846, 23);
      this.checkedListBoxVehicles.Name = "checkedListBoxVehicles";
      this.checkedListBoxVehicles.Size = new System.Drawing.Size(120, 139);
      this.checkedListBoxVehicles.Sorted = true;
      this.checkedListBoxVehicles.TabIndex = 3;
      this.checkedListBoxVehicles.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxVehicles_SelectedIndexChanged);
      // 
      // panelLocationOptions
      // 
      this.panelLocationOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.panelLocationOptions.Controls.Add(this.radioButtonFillGradeLocations);
      this.panelLocationOptions.Location = new System.Drawing.Point(710, 168);
      this.panelLocationOptions.Name = "panelLocationOptions";
      this.panelLocationOptions.Size = new System.Drawing.Size(88, 24);
      this.panelLocationOptions.TabIndex = 21;
      // 
      // radioButtonFillGradeLocations
      // 
      this.radioButtonFillGradeLocations.Checked = true;
      this.radioButtonFillGradeLocations.Location = new System.Drawing.Point(8, 8);
      this.radioButtonFillGradeLocations.Name = "radioButtonFillGradeLocations";
      this.radioButtonFillGradeLocations.Size = new System.Drawing.Size(72, 16);
      this.radioButtonFillGradeLocations.TabIndex = 20;
      this.radioButtonFillGradeLocations.TabStop = true;
      this.radioButtonFillGradeLocations.Text = "Fill grade";
      this.radioButtonFillGradeLocations.CheckedChanged += new System.EventHandler(this.radioButtonFillGradeLocations_CheckedChanged);
      // 
      // checkedListBoxLocations
      // 
      this.checkedListBoxLocations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.checkedListBoxLocations.CheckOnClick = true;
      this.checkedListBoxLocations.Location = new System.Drawing.Point(710, 23);
      this.checkedListBoxLocations.Name = "checkedListBoxLocations";
      this.checkedListBoxLocations.Size = new System.Drawing.Size(120, 139);
      this.checkedListBoxLocations.Sorted = true;
      this.checkedListBoxLocations.TabIndex = 2;
      this.checkedListBoxLocations.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxLocations_SelectedIndexChanged);
      // 
      // netFlexGridVehicles
      // 
      this.netFlexGridVehicles.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.netFlexGridVehicles.AllowEditing = false;
      this.netFlexGridVehicles.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
      this.netFlexGridVehicles.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.netFlexGridVehicles.AutoAdjustSize = false;
      this.netFlexGridVehicles.AutoClipboard = true;
      this.netFlexGridVehicles.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:112;Name:\"Vehicles\";Caption:\"Vehicle\";}\t";
      this.netFlexGridVehicles.EnableContextMenu = true;
      this.netFlexGridVehicles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.netFlexGridVehicles.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
      this.netFlexGridVehicles.Location = new System.Drawing.Point(16, 40);
      this.netFlexGridVehicles.Name = "netFlexGridVehicles";
      this.netFlexGridVehicles.Rows.Count = 2;
      this.netFlexGridVehicles.Rows.DefaultSize = 19;
      this.netFlexGridVehicles.Rows.Fixed = 2;
      this.netFlexGridVehicles.Size = new System.Drawing.Size(968, 224);
      this.netFlexGridVehicles.StyleInfo = resources.GetString("netFlexGridVehicles.StyleInfo");
      this.netFlexGridVehicles.TabIndex = 0;
      // 
      // OutputLoadingTransportStatisticsForm
      // 
      this.Controls.Add(this.panelMain2);
      this.Name = "OutputLoadingTransportStatisticsForm";
      this.Size = new System.Drawing.Size(1024, 520);
      this.Load += new System.EventHandler(this.OutputLoadingTransportStatisticsForm_Load);
      this.panelMain2.ResumeLayout(false);
      this.panelLTGraph.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.netChartStatistics)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panelLocationOptions.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.netFlexGridVehicles)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion


    #region Initializations
		/// <summary>
		/// Also re-run after a unit system change. Letting fixed row 0 merge makes adjacent header
		/// cells with the same vehicle name show as one caption over that vehicle's column group.
		/// </summary>
		private void Init()
		{
			formName = MineSim.OutputLoadingTransportStatisticsForm_Text;

      BackColor = DataStorage.Instance.BackgroundColor;
			panelMain2.BackColor = DataStorage.Instance.FrameBackgroundColor;

      netFlexGridVehicles.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
      netFlexGridVehicles.Rows[0].AllowMerging = true;
		}

    /// <summary>
    /// The handler is removed from the current holder before base.LoadData replaces ModelData and
    /// is then added to the new one, so one holder never carries it twice.
    /// </summary>
    public override void LoadData ( ModelDataHolder modelData )
    {
      if ( ModelData != null)
        ModelData.AfterUnitSystemChangedEvent -=
          new ModelDataHolder.UnitSystemDelegate( GlobalSettings_AfterUnitSystemChangedEvent );
      base.LoadData ( modelData );

      if ( netFlexGridVehicles.Rows.Count > 1 )
      {
        // A taller caption row leaves room for the two-line captions written with a newline in
        // FindOrInsertColumnForVehicle.
        netFlexGridVehicles.Rows[1].HeightDisplay = 30;
      }

      ModelData.AfterUnitSystemChangedEvent += new ModelDataHolder.UnitSystemDelegate( GlobalSettings_AfterUnitSystemChangedEvent );

      try
      {
        // Keeping only the fixed Vehicle column drops every vehicle group, so
        // FindOrInsertColumnForVehicle recreates them and recomputes whether each truck needs
        // backfill columns.
        netFlexGridVehicles.Cols.Count = 1;
        SummaryRowAdded = false;
        // Resets to the two fixed rows and adds one row per available period, so period p lands in
        // row p + 2, which is why the call below passes 0 and 2.
        CreatePeriodRows ();

        PrintVehicleData ( 0, 2 );
        if ( modelData.Results != null && modelData.Results.LoadingTransportStatInfo != null && modelData.Results.LoadingTransportStatInfo.Enabled )
        {
          FillLocations ();
          FillVehicles ();

          if ( checkedListBoxVehicles.Items.Count > 0 || checkedListBoxLocations.Items.Count > 0 )
          {
            panelLTGraph.Visible = true;
          }
          else
          {
            panelLTGraph.Visible = false;
          }

          // The axis labels are built only when the first list item (a location if any exist,
          // otherwise a vehicle) has statistics. If that check fails, X stays as it was and
          // location plotting does nothing.
          if ( checkedListBoxLocations.Items.Count > 0 )
          {
            LocationInfo info = ( LocationInfo ) checkedListBoxLocations.Items[0];
            ILoadingTransportStatistics lt = ( ILoadingTransportStatistics ) info.TheLocation;
            if ( lt.LTStatistic != null )
            {
              SetXAxisLabels ( modelData.Results.LoadingTransportStatPeriods );
            }
          }
          else if ( checkedListBoxVehicles.Items.Count > 0 )
          {
            VehicleInfo vi = ( VehicleInfo ) checkedListBoxVehicles.Items[0];
            ILoadingTransportStatistics lt = ( ILoadingTransportStatistics ) vi.theVehicle;
            if ( lt.LTStatistic != null )
            {
              SetXAxisLabels ( modelData.Results.LoadingTransportStatPeriods );
            }
          }
        }
        else
        {
          panelLTGraph.Visible = false;
        }
      }
      catch ( Exception E )
      {
        // Any exception while loading is written to a text file that is overwritten each time and
        // otherwise swallowed; a failed write is swallowed too, so the screen may stay partly
        // filled.
        try
        {

          StreamWriter sw = new StreamWriter ( "c:\\fel.txt", false );
          sw.WriteLine ( E.Source );
          sw.WriteLine ( E.InnerException != null ? E.InnerException.Message : null );
          sw.WriteLine ( E.Message );
          sw.WriteLine ( E.TargetSite );
          sw.WriteLine ( E.StackTrace );
          sw.Close ();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Handles periods from UnprocessedDataFromPeriod to LastReceivedPeriodData inclusive. For
    /// example, with first 5 and last 7, three rows are added, startRowIndex is the row of period
    /// 5, and PrintVehicleData maps period j to row startRowIndex + j - 5.
    /// </summary>
    protected override void ProcessDataRequired ()
    {
      try
      {
        int lastPeriod = LastReceivedPeriodData;
        int firstPeriod = UnprocessedDataFromPeriod;
        int period;
        int startRowIndex = -1;

        for ( period = firstPeriod; period <= lastPeriod; period++ )
        {
          int rowIndex = AddPeriod ( period );
          if ( startRowIndex == -1 )
          {
            startRowIndex = rowIndex;
          }
        }

        PrintVehicleData ( firstPeriod, startRowIndex );

        if ( ModelData.Results != null && ModelData.Results.LoadingTransportStatInfo != null && ModelData.Results.LoadingTransportStatInfo.Enabled )
        {
          // The lists and both chart groups are cleared and refilled here, so the user's checks
          // and plotted series are reset each time new period data arrives.
          FillLocations ();
          FillVehicles ();

          if ( checkedListBoxVehicles.Items.Count > 0 || checkedListBoxLocations.Items.Count > 0 )
          {
            panelLTGraph.Visible = true;
          }
          else
          {
            panelLTGraph.Visible = false;
          }

          if ( checkedListBoxLocations.Items.Count > 0 )
          {
            LocationInfo info = ( LocationInfo ) checkedListBoxLocations.Items[0];
            ILoadingTransportStatistics lt = ( ILoadingTransportStatistics ) info.TheLocation;
            if ( lt.LTStatistic != null )
            {
              SetXAxisLabels ( ModelData.Results.LoadingTransportStatPeriods );
            }
          }
          else if ( checkedListBoxVehicles.Items.Count > 0 )
          {
            VehicleInfo vi = ( VehicleInfo ) checkedListBoxVehicles.Items[0];
            ILoadingTransportStatistics lt = ( ILoadingTransportStatistics ) vi.theVehicle;
            if ( lt.LTStatistic != null )
            {
              SetXAxisLabels ( ModelData.Results.LoadingTransportStatPeriods );
            }
          }
        }
        else
        {
          panelLTGraph.Visible = false;
        }
      }
      catch ( Exception E )
      {
        try
        {

          StreamWriter sw = new StreamWriter ( "c:\\fel.txt", false );
          sw.WriteLine ( E.Source );
          sw.WriteLine ( E.InnerException != null ? E.InnerException.Message : null );
          sw.WriteLine ( E.Message );
          sw.WriteLine ( E.TargetSite );
          sw.WriteLine ( E.StackTrace );
          sw.Close ();
        }
        catch
        {
        }
      }

      // Runs even when the block above failed, after the rows and values have been added.
      base.ProcessDataRequired ();
    }

    private void CreatePeriodRows ()
    {
      netFlexGridVehicles.Rows.Count = 2;

      if ( ModelData.Results != null && ModelData.Results.Settings != null )
      {
        // The X value labels are cleared here because the period rows are being rebuilt.
        netChartStatistics.ChartArea.AxisX.ValueLabels.Clear ();

        for ( int i = 0; i < ReportPeriodsAvailable; i++ )
        {
          AddPeriod ( i );
        }
      }
    }

    /// <summary>
    /// Appends a grid row captioned with the period's start date, formatted for the report length,
    /// and returns its index. Returns -1 when results or settings are missing.
    /// </summary>
    private int AddPeriod ( int period )
    {
      if ( ModelData.Results != null && ModelData.Results.Settings != null )
      {
        DateTime startDate = ModelData.Results.PeriodStartDates[period];

        string reportPeriod = null;
        C1.Win.C1FlexGrid.Row row = null;

        row = netFlexGridVehicles.Rows.Add ();
        reportPeriod = DateUtil.GetPeriodCaption ( ModelData.Results.ReportLength, startDate );
        row.Caption = reportPeriod;

        return row.SafeIndex;
      }

      return -1;
    }

    /// <summary>
    /// Writes each vehicle's per-period values at fixed offsets from the first column of its group;
    /// the offsets follow the insertion order in FindOrInsertColumnForVehicle. Period j goes to row
    /// startRowIndex + j - startPeriod. Amounts pass through Convert2TonneFromKilos before display.
    /// </summary>
    private void PrintVehicleData ( int startPeriod, int startRowIndex )
    {
      C1.Win.C1FlexGrid.Column col = null;
      TrainVehicle train;
      TruckVehicle truck;
      LoaderVehicle loader;
      int i;
      double myDouble;

      VehicleList vehicleList = new VehicleList ();

      if ( ModelData.Results != null && ModelData.Results.Vehicles != null )
      {
        for ( i = 0; i < ModelData.Results.Vehicles.Count; i++ )
        {
          vehicleList.Add ( ModelData.Results.Vehicles[i] );
        }

        // Name order means each new group is inserted after the groups already placed in this
        // pass, matching the name test in FindOrInsertColumnForVehicle.
        vehicleList.Sort ( delegate ( MineVehicle veh1, MineVehicle veh2 )
        {
          return veh1.Name.CompareTo ( veh2.Name );
        }
          );

        bool TheVehiclesArePrinted = false;

        int j;

        int colIndex = 0;

        for ( i = 0; i < vehicleList.Count; i++ )
        {
          switch ( vehicleList[i].Type )
          {
            case MineVehicle.VehicleTypeEnum.Train:
              TheVehiclesArePrinted = true;
              train = ( TrainVehicle ) vehicleList[i];
              col = FindOrInsertColumnForVehicle ( train );
              colIndex = col.SafeIndex;

              // Offsets 0 to 2 are the three entries per period for the Full, Empty and Empty2
              // columns.
              for ( j = startPeriod; j < train.StatisticsTimesFullEmpty.Count; j++ )
              {
                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex] = train.StatisticsTimesFullEmpty[j][0];
                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 1] = train.StatisticsTimesFullEmpty[j][1];
                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 2] = train.StatisticsTimesFullEmpty[j][2];
              }

              // Reads StatisticsRunTurns with the bounds of StatisticsCancelledTurns, so both
              // lists need at least that many periods.
              for ( j = startPeriod; j < train.StatisticsCancelledTurns.Count; j++ )
              {
                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 3] = train.StatisticsCancelledTurns[j];
                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 4] = train.StatisticsRunTurns[j];
              }

              for ( j = startPeriod; j < train.StatisticsLoadedAmount.Count; j++ )
              {
                myDouble = train.StatisticsLoadedAmount[j];
                myDouble = ModelData.Settings.Convert2TonneFromKilos ( myDouble );
                // The total is truncated to an int, while the per-run value below keeps the
                // fraction. For example, a converted 250.7 over 4 runs shows 250 and 62.675,
                // formatted N1.
                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 5] = ( int ) myDouble;

                // A period with no runs shows 0 instead of dividing by zero.
                if ( train.StatisticsRunTurns[j] == 0 )
                {
                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 6] = 0;
                }
                else
                {
                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 6] = myDouble / train.StatisticsRunTurns[j];
                }
              }
              break;
            case MineVehicle.VehicleTypeEnum.Truck:
              TheVehiclesArePrinted = true;
              truck = (TruckVehicle)vehicleList[i];
              col = FindOrInsertColumnForVehicle ( truck );
              colIndex = col.SafeIndex;

              // Entries 0, 1 and 2 of each period feed the ore, waste and backfill columns; the
              // total at offset 0 adds all three before conversion.
              for ( j = startPeriod; j < truck.StatisticsLoadedAmount.Count; j++ )
              {
                myDouble = truck.StatisticsLoadedAmount[j][0] + truck.StatisticsLoadedAmount[j][1] + truck.StatisticsLoadedAmount[j][2];
                myDouble = ModelData.Settings.Convert2TonneFromKilos ( myDouble );
                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex] = ( int ) myDouble;

                if ( truck.StatisticsRunTurns[j][0] == 0 )
                {
                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 1] = 0;
                }
                else
                {
                  myDouble = truck.StatisticsLoadedAmount[j][0];
                  myDouble = ModelData.Settings.Convert2TonneFromKilos ( myDouble );
                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 1] =
                    myDouble / truck.StatisticsRunTurns[j][0];
                }

                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 2] = truck.StatisticsRunTurns[j][0];
              }

              // Waste uses entry 1 at offsets 3 and 4, with the same zero-run rule as ore.
              for ( j = startPeriod; j < truck.StatisticsLoadedAmount.Count; j++ )
              {
                if ( truck.StatisticsRunTurns[j][1] == 0 )
                {
                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 3] = 0;
                }
                else
                {
                  myDouble = truck.StatisticsLoadedAmount[j][1];
                  myDouble = ModelData.Settings.Convert2TonneFromKilos ( myDouble );
                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 3] =
                    myDouble / truck.StatisticsRunTurns[j][1];
                }

                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 4] = truck.StatisticsRunTurns[j][1];
              }

              // Offsets 5 and 6 exist only when the backfill columns were inserted, which needed
              // some period with a non-zero backfill load when the group was created, so the
              // columns must also belong to this truck. This scan starts at period 0, not
              // startPeriod, so it matches that test.
              for ( j = 0; j < truck.StatisticsLoadedAmount.Count; j++ )
              {
                if ( truck.StatisticsLoadedAmount[j][2] != 0 )
                  break;
              }

              // The column count check stops a read past the last column when this truck's group
              // is the rightmost one.
              if ( j < truck.StatisticsLoadedAmount.Count &&
                   colIndex + 6 < netFlexGridVehicles.Cols.Count &&
                   ( ( ColumnInfo ) netFlexGridVehicles.Cols[colIndex + 6].UserData ).ID == truck.ID )
              {
                for ( j = startPeriod; j < truck.StatisticsLoadedAmount.Count; j++ )
                {
                  if ( truck.StatisticsRunTurns[j][2] == 0 )
                  {
                    netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 5] = 0;
                  }
                  else
                  {
                    myDouble = truck.StatisticsLoadedAmount[j][2];
                    myDouble = ModelData.Settings.Convert2TonneFromKilos ( myDouble );
                    netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 5] =
                      myDouble / truck.StatisticsRunTurns[j][2];
                  }

                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 6] = truck.StatisticsRunTurns[j][2];
                }
              }

              break;
            case MineVehicle.VehicleTypeEnum.Loader:
              TheVehiclesArePrinted = true;
              loader = ( LoaderVehicle ) vehicleList[i];
              col = FindOrInsertColumnForVehicle ( loader );
              colIndex = col.SafeIndex;

              // Loaders have only ore and waste, so only offsets 0 to 4 are written, and their
              // total adds entries 0 and 1.
              for ( j = startPeriod; j < loader.StatisticsLoadedAmount.Count; j++ )
              {
                myDouble = loader.StatisticsLoadedAmount[j][0] + loader.StatisticsLoadedAmount[j][1];
                myDouble = ModelData.Settings.Convert2TonneFromKilos ( myDouble );
                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex] = ( int ) myDouble;

                if ( loader.StatisticsRunTurns[j][0] == 0 )
                {
                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 1] = 0;
                }
                else
                {
                  myDouble = loader.StatisticsLoadedAmount[j][0];
                  myDouble = ModelData.Settings.Convert2TonneFromKilos ( myDouble );
                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 1] =
                    myDouble / loader.StatisticsRunTurns[j][0];
                }

                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 2] = loader.StatisticsRunTurns[j][0];
              }

              for ( j = startPeriod; j < loader.StatisticsLoadedAmount.Count; j++ )
              {
                if ( loader.StatisticsRunTurns[j][1] == 0 )
                {
                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 3] = 0;
                }
                else
                {
                  myDouble = loader.StatisticsLoadedAmount[j][1];
                  myDouble = ModelData.Settings.Convert2TonneFromKilos ( myDouble );
                  netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 3] =
                    myDouble / loader.StatisticsRunTurns[j][1];
                }

                netFlexGridVehicles[startRowIndex + j - startPeriod, colIndex + 4] = loader.StatisticsRunTurns[j][1];
              }
              break;
          }
        }

        // With no train, truck or loader at all the grid is hidden. Otherwise the Total row is
        // rebuilt to include the rows just written.
        if ( TheVehiclesArePrinted == false )
        {
          netFlexGridVehicles.Visible = false;
        }
        else
        {
          PrintSummaryRow ();
        }
      }
    }

    /// <summary>
    /// Lists every layout object that keeps loading and transport statistics and has an option
    /// active. The list is sorted, so an item's index, and therefore its colour, follows its
    /// displayed text rather than the layout order.
    /// </summary>
    private void FillLocations ()
    {
      checkedListBoxLocations.Items.Clear ();
      netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.Clear ();

      if ( ModelData.Results.LoadingTransportStatInfo != null && ModelData.Results.LoadingTransportStatInfo.Enabled )
      {
        LayoutData layout = ModelData.Results.Layout;

        if ( layout != null )
        {
          ArrayList locations = layout.GetObjects ();

          if ( locations != null )
          {
            for ( int i = 0; i < locations.Count; ++i )
            {
              if ( locations[i] is ILoadingTransportStatistics )
              {
                if ( ( ( ILoadingTransportStatistics ) locations[i] ).LTSettings.AnyOptionActive )
                {
                  checkedListBoxLocations.Items.Add ( new LocationInfo ( ( LocationData ) locations[i], DestinationEnum.Ore ) );
                }
              }
            }
          }
        }
      }

    }

    /// <summary>
    /// Unlike locations, a vehicle is listed only when its statistics object exists. Colours are
    /// given in results order before the sorted list reorders the items.
    /// </summary>
    private void FillVehicles ()
    {
      checkedListBoxVehicles.Items.Clear ();
      netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.Clear ();

      if ( ModelData.Results.LoadingTransportStatInfo != null && ModelData.Results.LoadingTransportStatInfo.Enabled
        && ModelData.Results != null && ModelData.Results.Vehicles != null )
      {
        VehicleInfo vi = null;
        int color_index = 0;

        for ( int i = 0; i < ModelData.Results.Vehicles.Count; ++i )
        {
          if ( ModelData.Results.Vehicles[i] is ILoadingTransportStatistics )
          {
            if ( ( ( ILoadingTransportStatistics ) ModelData.Results.Vehicles[i] ).LTSettings.AnyOptionActive &&
                  ( ( ILoadingTransportStatistics ) ModelData.Results.Vehicles[i] ).LTStatistic != null )
            {
              vi = new VehicleInfo ( ModelData.Results.Vehicles[i], null );
              vi.UsedColor =  VehicleColors[color_index % VehicleColors.Length];
              color_index++;

              checkedListBoxVehicles.Items.Add ( vi );
            }
          }
        }
      }
    }

    #endregion Initializations

    #region Updates

    /// <summary>
    /// Replots every checked location from scratch, with each colour taken from the item's list
    /// index. Nothing happens until X holds samples.
    /// </summary>
    private void PrintLocationStatisticsForAllCheckedLocations ()
    {
      if ( X != null && X.Length > 0 )
      {
        netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.Clear ();

        if ( checkedListBoxLocations.CheckedIndices != null )
        {
          LocationInfo loci = null;

          for ( int i = 0; i < checkedListBoxLocations.CheckedIndices.Count; i++ )
          {
            loci = ( LocationInfo ) checkedListBoxLocations.Items[checkedListBoxLocations.CheckedIndices[i]];

            PrintLocationStatistics ( loci.TheLocation, whatLocation, LocationColors[checkedListBoxLocations.CheckedIndices[i] % LocationColors.Length] );
          }
        }
      }
    }

    /// <summary>
    /// Removes the first location series tagged with locID. The vehicle graphs are then redrawn
    /// because they hold one series per location series.
    /// </summary>
    private void RemoveSerie ( int locID )
    {
      for ( int i = 0; i < netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.Count; i++ )
      {
        if ( netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[i].Tag != null )
        {
          int tmp = ( int ) netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[i].Tag;

          if ( tmp == locID )
          {
            netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.RemoveAt ( i );
            UpdateVehicleGraphs ();
            netChartStatistics.Refresh ();
            return;
          }
        }
      }
    }

    /// <summary>
    /// Removes every series of this vehicle, stepping i back after each removal so the next series
    /// is not skipped. It then adds one series per location series in Group0, each holding that
    /// location's amount per sample. With no location plotted, a hidden untagged placeholder is
    /// added first, so the loop runs once with locationID -1 and produces an "All" series summing
    /// every location.
    /// </summary>
    private void PrintVehicleLocationStatistics ( VehicleInfo vi, WhatToPrintForVehicleEnum what )
    {
      int i;
      ChartDataSeries cds = null;

      // delete all visuals of this truck !
      for ( i = 0; i < netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.Count; ++i )
      {
        if ( netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[i].Tag != null
        && ( ( VehiclePerLocationInfo ) netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[i].Tag ).VehicleID == vi.theVehicle.ID )
        {
          netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.RemoveAt ( i-- );
        }
      }

      ILoadingTransportStatistics lt = ( ILoadingTransportStatistics ) vi.theVehicle;
      // One value per sample, so X must already be built by SetXAxisLabels.
      double[] myArray = new double[X.Length];
      int j = 0;
      int locationID = -1;
      VehiclePerLocationInfo tag = null;

      if ( netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.Count == 0 )
      {
        cds = netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries ();

        cds.X.CopyDataIn ( this.X );
        cds.Y.CopyDataIn ( new int[X.Length] );
        cds.LegendEntry = false;
        cds.Display = SeriesDisplayEnum.Hide;
        cds = null;
      }

      object obj = null;
      int cnt = 0;

      // locationID keeps its last value when a Group0 tag is null; only the placeholder is
      // untagged, and it is present only while no location is plotted.
      do
      {
        if ( netChartStatistics.ChartGroups.Group0.ChartData.SeriesList != null &&
         netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[cnt].Tag != null )
        {
          locationID = ( int ) netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[cnt].Tag;
        }

        tag = new VehiclePerLocationInfo ( vi.theVehicle.ID, locationID );
        tag.UsedColor = Color.Brown;

        for ( i = 0; i < myArray.Length; ++i )
        {
          switch ( what )
          {
            case WhatToPrintForVehicleEnum.DumpAmount:
            case WhatToPrintForVehicleEnum.HauledAmount:

              if ( what == WhatToPrintForVehicleEnum.DumpAmount )
              {
                obj = lt.LTStatistic.GetObject ( LTStatisticSettings.StatTypeEnum.DumpAmount, i );
              }
              else
              {
                obj = lt.LTStatistic.GetObject ( LTStatisticSettings.StatTypeEnum.HaulAmount, i );
              }

              if ( obj != null )
              {
                List<LocationLoadInfo> list = ( List<LocationLoadInfo> ) obj;

                if ( locationID >= 0 )
                {
                  // Linear search for this location's entry in the sample's list. A sample without
                  // one gets Single.MaxValue rather than 0.
                  for ( j = 0; j < list.Count && list[j].LocID != locationID; j++ )
                  {
                  }

                  if ( j < list.Count )
                  {
                    myArray[i] = ModelData.Settings.Convert2TonneFromKilos ( ( list[j] ).Amount );
                  }
                  else
                  {
                    myArray[i] = Single.MaxValue;
                  }
                }
                else
                {
                  // Nolla plats anges i enheten.. summera värdena för platserna.. samma som om vi vill se all ton och inte ton/timme..
                  for ( j = 0; j < list.Count && ( locationID == -1 || list[j].LocID != locationID ); j++ )
                  {
                    if ( locationID == -1 )
                    {
                      myArray[i] += ModelData.Settings.Convert2TonneFromKilos ( list[j].Amount );
                    }
                  }

                  // A zero sum is treated like a missing sample.
                  if ( myArray[i] == 0 )
                  {
                    myArray[i] = Single.MaxValue;
                  }
                }
              }
              else
              {
                myArray[i] = Single.MaxValue;
              }

              break;
            default:
              throw new Exception ( "Not support print type for vehicles!" );
          }
        }

        cnt++;

        // Every location series of a vehicle uses the vehicle's colour. The tag records vehicle
        // and location so later removal and redraws can find it.
        cds = netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.AddNewSeries ();
        cds.LineStyle.Color = vi.UsedColor;
        netChartStatistics.ChartGroups.Group1.Visible = true;
        netChartStatistics.ChartArea.AxisY2.Visible = true;

        if ( locationID >= 0 )
        {
          String locName = ModelData.Results.Layout.FindLocation ( locationID ).Name;
          // Produces labels such as "name-DumpAmount(location)", using the enum name of the amount
          // type.
          cds.Label = String.Format ( "{0}-{1}({2})", vi.theVehicle.Name, what, locName );
        }
        else
        {
          cds.Label = String.Format ( "{0}-{1}(All)", vi.theVehicle.Name, what );
        }

        cds.X.CopyDataIn ( this.X );
        cds.Y.CopyDataIn ( myArray );
        cds.Tag = tag;
      } while ( cnt < netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.Count );
    }

    /// <summary>
    /// Removes only the first series tagged with this vehicle and stops. The second axis is hidden
    /// once no vehicle series remain.
    /// </summary>
    private void RemoveVehicleSerie ( int vehID )
    {
      for ( int i = 0; i < netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.Count; ++i )
      {
        if ( netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[i].Tag != null &&
          ( ( VehiclePerLocationInfo ) netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[i].Tag ).VehicleID == vehID )
        {
          netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.RemoveAt ( i );

          if ( netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.Count == 0 )
          {
            netChartStatistics.ChartArea.AxisY2.Visible = false;
          }

          netChartStatistics.Refresh ();
          break;
        }
      }
    }

    private void SetAxisFormatForLocations ( WhatToPrintForLocationEnum what )
    {
      C1.Win.C1Chart.Axis myAxis = null;
      myAxis = netChartStatistics.ChartArea.AxisY;

      switch ( what )
      {
        case WhatToPrintForLocationEnum.FillGrade:
          myAxis.AnnoFormat = C1.Win.C1Chart.FormatEnum.NumericManual;
          // P0 shows a percentage with no decimals, so a value of 0.75 reads as 75%.
          myAxis.AnnoFormatString = "P0";
          break;

        default:
          myAxis.AnnoFormat = C1.Win.C1Chart.FormatEnum.NumericGeneral;
          break;
      }
    }

    private void SetAxisFormatForVehicles ( WhatToPrintForVehicleEnum what )
    {
      C1.Win.C1Chart.Axis myAxis = null;
      myAxis = netChartStatistics.ChartArea.AxisY2;

      switch ( what )
      {
        case WhatToPrintForVehicleEnum.DumpAmount:
        case WhatToPrintForVehicleEnum.HauledAmount:
          // Both amount types use the general numeric format.
          myAxis.AnnoFormat = C1.Win.C1Chart.FormatEnum.NumericGeneral;
          break;

        default:
          myAxis.AnnoFormat = C1.Win.C1Chart.FormatEnum.NumericGeneral;
          break;
      }
    }

    /// <summary>
    /// Collects the VehicleInfo behind each vehicle series, then clears and replots them all with
    /// the current amount type and location set. A vehicle with several location series appears
    /// several times, but each replot first deletes that vehicle's earlier series, so it ends with
    /// one set.
    /// </summary>
    private void UpdateVehicleGraphs ()
    {
      if ( netChartStatistics.ChartGroups.Group1.ChartData.SeriesList != null && netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.Count > 0 )
      {
        VehicleInfo[] vehInfo = new VehicleInfo[netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.Count];
        int p = 0;
        int n;

        for ( n = 0; n < netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.Count; n++ )
        {
          int vehID = ( ( VehiclePerLocationInfo ) netChartStatistics.ChartGroups.Group1.ChartData.SeriesList[n].Tag ).VehicleID;

          // The lookup relies on every vehicle series tag matching an item still in the vehicle
          // list.
          for ( p = 0; p < checkedListBoxVehicles.Items.Count && ( ( VehicleInfo ) checkedListBoxVehicles.Items[p] ).theVehicle.ID != vehID; p++ )
          {
          }

          vehInfo[n] = ( VehicleInfo ) checkedListBoxVehicles.Items[p];
        }

        netChartStatistics.ChartGroups.Group1.ChartData.SeriesList.Clear ();

        for ( n = 0; n < vehInfo.Length; n++ )
        {
          PrintVehicleLocationStatistics ( vehInfo[n], whatVehicle );
        }
      }
    }


    /// <summary>
    /// Builds X and places date labels only at samples whose elapsed hours are a whole multiple of
    /// 24, so labels mark whole days from the start rather than calendar midnights. The start is
    /// the simulation start, or the statistics start date when statistics do not run always and
    /// that date is later. TimeBetweenMeasure is in seconds, so sampleInterval is in hours.
    /// </summary>
    private void SetXAxisLabels ( Int32 count )
    {
      if ( ModelData.Results.LoadingTransportStatInfo != null )
      {
        DateTime counter = ModelData.Results.Settings.SimStartDate;
        if ( !ModelData.Results.LoadingTransportStatInfo.RunAlways && ModelData.Results.LoadingTransportStatInfo.Startdate > counter )
          counter = ModelData.Results.LoadingTransportStatInfo.Startdate;
        double sampleInterval = ModelData.Results.LoadingTransportStatInfo.TimeBetweenMeasure / 3600;
        int graphPixelWidth = netChartStatistics.Width;
        double totalDays = count * ModelData.Results.LoadingTransportStatInfo.TimeBetweenMeasure / 86400;
        double pixelsPerDay = (double)graphPixelWidth / totalDays;
        // For example, 720 samples an hour apart span 30 days. On a 600-pixel chart that is 20
        // pixels per day, giving 1, so every day is labelled; on 300 pixels it gives 2, so every
        // second day is labelled.
        int pixelsBetweenLabels = (int) Math.Ceiling(20.0 / pixelsPerDay);

        int whichSample = 0;

        X = new short[count];
        netChartStatistics.ChartArea.AxisX.Max = count;

        netChartStatistics.ChartArea.AxisX.ValueLabels.Clear ();
        for ( int i = 0; i < X.Length; i++ )
        {
          X[i] = (short)i;
          if ( ( i * sampleInterval ) % 24 == 0 )
          {
            // whichSample counts day boundaries since the last label. A label is placed on the
            // first boundary and whenever the count reaches pixelsBetweenLabels, and the count
            // then restarts at 1.
            if ( whichSample == 0 || whichSample == pixelsBetweenLabels )
            {
              netChartStatistics.ChartArea.AxisX.ValueLabels.Add ( X[i], counter.ToShortDateString () );
              whichSample = 0;
            }
            whichSample++;
          }
          counter = counter.AddHours ( sampleInterval );
        }

      }
    }

    #endregion Updates

    #region Prints

    /// <summary>
    /// Plots one location's fill grade per sample. It returns early when a series with this
    /// location's ID already exists, so checking the same location twice adds nothing.
    /// </summary>
    private void PrintLocationStatistics( LocationData loc, WhatToPrintForLocationEnum what, Color colour)
    {
      int i = 0;
      for ( i = 0; i < netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.Count; ++i )
      {
        if ( netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[i].Tag != null &&
             ( int ) netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[i].Tag == loc.ID )
        {
          return;
        }
      }

      ILoadingTransportStatistics lt = ( ILoadingTransportStatistics ) loc;
      if ( X != null )
      {
        double[] myArray = new double[X.Length];
        double capacity = loc.MaximumCapacityKilo;

        for ( i = 0; i < myArray.Length; ++i )
        {
          switch ( what )
          {
            case WhatToPrintForLocationEnum.FillGrade:
              // A location whose capacity is not positive plots zeros instead of reading its
              // content statistic.
              if ( capacity > 0 )
              {
                myArray[i] = ( double ) lt.LTStatistic.GetObject ( LTStatisticSettings.StatTypeEnum.LocationContent, i );
              }
              else
              {
                myArray[i] = 0;
              }

              break;
            default:
              throw new Exception ( "Not support print type!" );
          }
        }

        // A lone untagged series is the placeholder added for vehicle plots; it is removed so the
        // location's own series takes its place.
        if ( netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.Count == 1 && netChartStatistics.ChartGroups.Group0.ChartData.SeriesList[0].Tag == null )
        {
          netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.Clear ();
        }

        ChartDataSeries cds = netChartStatistics.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries ();
        cds.LineStyle.Color = colour;
        cds.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.None;
        cds.Label = String.Format ( "{0}-{1}", loc.Name, what );
        cds.X.CopyDataIn ( X );
        cds.Y.CopyDataIn ( myArray );
        cds.Tag = ( int ) loc.ID;

        // Vehicle graphs are rebuilt so each checked vehicle also gets a series for the new
        // location.
        UpdateVehicleGraphs ();
      }
    }

    #endregion Prints

    #region Help functions

    /// <summary>
    /// Returns the first column of the vehicle's group, inserting the group when it is missing. The
    /// scan stops at the vehicle's ID or at the first column whose name sorts after the vehicle's
    /// name, so new groups keep name order. For example, with groups "L1" and "T3", inserting "T1"
    /// goes in front of the first "T3" column. Returns null for any other vehicle type.
    /// </summary>
    private C1.Win.C1FlexGrid.Column FindOrInsertColumnForVehicle ( MineVehicle veh )
    {
      ColumnInfo currentColumnInfo = null;
      C1.Win.C1FlexGrid.Column resultCol = null;
      int colIndex = netFlexGridVehicles.Cols.Fixed;

      for ( ; colIndex < netFlexGridVehicles.Cols.Count; colIndex++ )
      {
        currentColumnInfo = ( ColumnInfo ) netFlexGridVehicles.Cols[colIndex].UserData;

        if ( currentColumnInfo.ID == veh.ID )
        {
          resultCol = netFlexGridVehicles.Cols[colIndex];
          break;
        }
        else if ( currentColumnInfo.Name.CompareTo ( veh.Name ) > 0 )
        {
          break;
        }
      }

      if ( resultCol == null )
      {
        List<ColumnTypeEnum> columnsToAdd = new List<ColumnTypeEnum> ();

        switch ( veh.Type )
        {
          case MineVehicle.VehicleTypeEnum.Train:
            columnsToAdd.Add ( ColumnTypeEnum.Full );
            columnsToAdd.Add ( ColumnTypeEnum.Empty );
            columnsToAdd.Add ( ColumnTypeEnum.Empty2 );
            columnsToAdd.Add ( ColumnTypeEnum.CancelledTurns );
            columnsToAdd.Add ( ColumnTypeEnum.RunTurns );
            columnsToAdd.Add ( ColumnTypeEnum.TotalAmount );
            columnsToAdd.Add ( ColumnTypeEnum.AmountPerTurn );
            break;
          case MineVehicle.VehicleTypeEnum.Truck:
            columnsToAdd.Add ( ColumnTypeEnum.TotalAmount );
            columnsToAdd.Add ( ColumnTypeEnum.AmountPerTurnOre );
            columnsToAdd.Add ( ColumnTypeEnum.RunTurnsOre );
            columnsToAdd.Add ( ColumnTypeEnum.AmountPerTurnWaste );
            columnsToAdd.Add ( ColumnTypeEnum.RunTurnsWaste );

            TruckVehicle tv = ( TruckVehicle ) veh;

            int cnt;
            // The backfill pair is added only when some period already has a backfill load. A
            // group is sized only when inserted, so a truck whose first backfill comes in a later
            // period keeps five columns until LoadData rebuilds the columns.
            for ( cnt = 0; cnt < tv.StatisticsLoadedAmount.Count && tv.StatisticsLoadedAmount[cnt][2] == 0; cnt++ )
            {
            }

            if ( cnt < tv.StatisticsLoadedAmount.Count )
            {
              columnsToAdd.Add ( ColumnTypeEnum.AmountPerTurnBackfill );
              columnsToAdd.Add ( ColumnTypeEnum.RunTurnsBackfill );
            }

            break;
          case MineVehicle.VehicleTypeEnum.Loader:
            columnsToAdd.Add ( ColumnTypeEnum.TotalAmount );
            columnsToAdd.Add ( ColumnTypeEnum.AmountPerTurnOre );
            columnsToAdd.Add ( ColumnTypeEnum.RunTurnsOre );
            columnsToAdd.Add ( ColumnTypeEnum.AmountPerTurnWaste );
            columnsToAdd.Add ( ColumnTypeEnum.RunTurnsWaste );
            break;
        }

        if ( columnsToAdd.Count > 0 )
        {
          C1.Win.C1FlexGrid.Column newCol = null;

          for ( int i = 0; i < columnsToAdd.Count; i++ )
          {
            // Each column goes in at colIndex + i, so the group stays contiguous in list order and
            // matches the offsets PrintVehicleData writes to.
            newCol = netFlexGridVehicles.Cols.Insert ( colIndex + i );
            newCol.UserData = new ColumnInfo ( veh.ID, veh.Name );
            // Every column of the group gets the vehicle name in row 0, which the merge setting
            // from Init shows as one caption.
            newCol.Caption = veh.Name;
            newCol.DataType = ( columnsToAdd[i] == ColumnTypeEnum.AmountPerTurn || columnsToAdd[i] == ColumnTypeEnum.AmountPerTurnOre || columnsToAdd[i] == ColumnTypeEnum.AmountPerTurnWaste || columnsToAdd[i] == ColumnTypeEnum.AmountPerTurnBackfill ) ? typeof ( double ) : typeof ( int );

            switch ( columnsToAdd[i] )
            {
              case ColumnTypeEnum.TotalAmount:
                newCol[1] = "Amount (ton)";
                break;
              case ColumnTypeEnum.Full:
                newCol[1] = "Full";
                break;
              case ColumnTypeEnum.Empty:
                newCol[1] = "Empty";
                break;
              case ColumnTypeEnum.Empty2:
                newCol[1] = "Empty2";
                break;

              case ColumnTypeEnum.CancelledTurns:
                newCol[1] = "Cancelled\nturns";
                break;
              case ColumnTypeEnum.RunTurns:
                newCol[1] = "Runs";
                break;
              case ColumnTypeEnum.RunTurnsOre:
                newCol[1] = "Runs\n(ore)";
                break;
              case ColumnTypeEnum.RunTurnsWaste:
                newCol[1] = "Runs\n(waste)";
                break;
              case ColumnTypeEnum.RunTurnsBackfill:
                newCol[1] = "Runs\n(backfill)";
                break;
              case ColumnTypeEnum.TotalAmountOre:
                newCol[1] = "Tot amount";
                break;
              case ColumnTypeEnum.AmountPerTurn:
                newCol[1] = "Amount/nper turn";
                newCol.Format = "N1";
                break;
              case ColumnTypeEnum.AmountPerTurnWaste:
                newCol[1] = "Ton/turn\n(waste)";
                newCol.Format = "N1";
                break;
              case ColumnTypeEnum.AmountPerTurnOre:
                newCol[1] = "Ton/turn\n(ore)";
                newCol.Format = "N1";
                break;
              case ColumnTypeEnum.AmountPerTurnBackfill:
                newCol[1] = "Ton/turn\n(backfill)";
                newCol.Format = "N1";
                break;
            }

            if ( i == 0 )
            {
              resultCol = newCol;
            }
          }
        }
      }

      return resultCol;
    }

    /// <summary>
    /// Rows appended by ProcessDataRequired land below the previous Total row; removing that row
    /// first moves them up so the new Total ends up last. The cast is wrapped so rows whose
    /// UserData is not a string are skipped.
    /// </summary>
    private void PrintSummaryRow ()
    {
      if ( SummaryRowAdded == true )
      {
        for ( int i = netFlexGridVehicles.Rows.Count - 1; i > 2; i-- )
        {
          if ( netFlexGridVehicles.Rows[i].UserData != null )
          {
            try
            {
              String part = ( string ) netFlexGridVehicles.Rows[i].UserData;

              if ( part == "Total" )
              {
                netFlexGridVehicles.Rows.Remove ( i );
                break;
              }
            }
            catch
            {
            }
          }
        }
      }

      if ( netFlexGridVehicles.Rows.Count > 2 )
      {
        netFlexGridVehicles.Subtotal ( C1.Win.C1FlexGrid.AggregateEnum.Clear );
        netFlexGridVehicles.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
        // Group -1 gives one grand-total Sum row covering all data rows for each non-fixed column,
        // placed below the data. That last row is then marked so the next call can find it.
        for ( int i = 1; i < netFlexGridVehicles.Cols.Count; i++ )
        {
          netFlexGridVehicles.Subtotal ( C1.Win.C1FlexGrid.AggregateEnum.Sum, -1, -1, i, "Total" );
        }

        netFlexGridVehicles.Rows[netFlexGridVehicles.Rows.Count - 1].UserData = "Total";
        netFlexGridVehicles.Visible = true;
        netFlexGridVehicles.AutoSizeCols ();
        netFlexGridVehicles.OnRowColChanged ();
      }
      SummaryRowAdded = true;
    }

    #endregion Help functions

    #region events

    /// <summary>
    /// Runs LoadData on the control's UI thread through Invoke with a single null argument; any
    /// failure is only written to the console.
    /// </summary>
    private void DataStorage_NewOutputEvent ()
    {
      try
      {
        Invoke ( new LoadDelegate ( LoadData ), new object[1] );
      }
      catch
      {
        Console.WriteLine ( "Error in invoke for periodic statistics" );
      }
    }

    /// <summary>
    /// Values are converted when written, so the whole screen is rebuilt to show them in the new
    /// unit system.
    /// </summary>
    private void GlobalSettings_AfterUnitSystemChangedEvent ()
    {
      Init ();
      LoadData ( ModelData );
    }

    /// <summary>
    /// The grid gets half the height left below its top, and the chart panel gets the other half
    /// right under it. For example, a client height of 488 with the grid at 40 gives (488 - 48) / 2
    /// = 220, so the panel starts at 260. Labels are rebuilt because their spacing depends on chart
    /// width.
    /// </summary>
    private void panelMain_Resize ( object sender, EventArgs e )
    {
      Size newSize = panelMain2.ClientSize;
      newSize.Height -= netFlexGridVehicles.Top + 8;
      newSize.Height /= 2;
      newSize.Width -= 16;

      netFlexGridVehicles.SetMaximumSize ( newSize );
      netFlexGridVehicles.OnRowColChanged ();

      panelLTGraph.Top = newSize.Height + netFlexGridVehicles.Top;
      panelLTGraph.Height = newSize.Height;

      if ( X != null )
      {
        SetXAxisLabels ( X.Length );
      }
    }

    /// <summary>
    /// With CheckOnClick the check has already flipped when the selection changes, so a checked
    /// item is plotted and an unchecked one is removed.
    /// </summary>
    private void checkedListBoxLocations_SelectedIndexChanged ( object sender, EventArgs e )
    {
      if ( checkedListBoxLocations.SelectedIndex >= 0 )
      {
        LocationInfo info = ( LocationInfo ) checkedListBoxLocations.Items[checkedListBoxLocations.SelectedIndex];

        if ( checkedListBoxLocations.GetItemChecked ( checkedListBoxLocations.SelectedIndex ) == true )
        {
          PrintLocationStatistics ( info.TheLocation, whatLocation, LocationColors[checkedListBoxLocations.SelectedIndex % LocationColors.Length] );
        }
        else
        {
          RemoveSerie ( info.LocID );
        }
      }
    }

    /// <summary>
    /// Fill grade is the only location choice, so nothing needs redrawing here.
    /// </summary>
    private void radioButtonFillGradeLocations_CheckedChanged ( object sender, EventArgs e )
    {
      if ( radioButtonFillGradeLocations.Checked == true )
      {
        whatLocation = WhatToPrintForLocationEnum.FillGrade;
      }
    }

    /// <summary>
    /// Follows the same check-then-plot rule as the location list, keyed by the vehicle ID.
    /// </summary>
    private void checkedListBoxVehicles_SelectedIndexChanged ( object sender, EventArgs e )
    {
      if ( checkedListBoxVehicles.SelectedIndex >= 0 )
      {
        VehicleInfo info = ( VehicleInfo ) checkedListBoxVehicles.Items[checkedListBoxVehicles.SelectedIndex];

        CheckState checkState = checkedListBoxVehicles.GetItemCheckState ( checkedListBoxVehicles.SelectedIndex );

        if ( checkedListBoxVehicles.GetItemChecked ( checkedListBoxVehicles.SelectedIndex ) == true )
        {
          PrintVehicleLocationStatistics ( info, whatVehicle );
        }
        else
        {
          RemoveVehicleSerie ( info.theVehicle.ID );
        }
      }
    }

    /// <summary>
    /// Switching options fires both handlers; only the newly checked one acts, replotting all
    /// vehicle series as hauled amounts.
    /// </summary>
    private void radioButtonHauledAmount_CheckedChanged(object sender, EventArgs e)
    {
      if ( radioButtonHauledAmount.Checked == true )
      {
        whatVehicle = WhatToPrintForVehicleEnum.HauledAmount;
        UpdateVehicleGraphs ();
      }
    }

    /// <summary>
    /// Replots all vehicle series as dump amounts when this option becomes checked.
    /// </summary>
    private void radioButtonDumpAmount_CheckedChanged(object sender, EventArgs e)
    {
      if ( radioButtonDumpAmount.Checked == true )
      {
        whatVehicle = WhatToPrintForVehicleEnum.DumpAmount;
        UpdateVehicleGraphs ();
      }
    }
    private void OutputLoadingTransportStatisticsForm_Load ( object sender, EventArgs e )
    {
 
    }

    #endregion events

  }
}
