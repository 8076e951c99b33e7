using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SyvoLia.Core;
using NETFlexGrid;
using System.Drawing.Drawing2D;
using C1.Win.C1Chart;
using NETChart;
using SimStat;
using ExtendedPanel;
using C1.Win.C1FlexGrid;

namespace MineSimulator.Forms
{
    public partial class VehicleResourceForm : SubScreenBase
    {

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VehicleResourceForm));
			this.netFlexGrid1 = new NETFlexGrid.NETFlexGrid();
			this.netFlexGridResourceData = new NETFlexGrid.NETFlexGrid();
			this.radioButtonViewSingleVehicle = new System.Windows.Forms.RadioButton();
			this.comboBoxVehicles = new System.Windows.Forms.ComboBox();
			this.radioButtonViewAllVehicles = new System.Windows.Forms.RadioButton();
			this.netChartVehicleResource = new NETChart.NETChart();
			this.radioButtonTable = new System.Windows.Forms.RadioButton();
			this.radioButtonChart = new System.Windows.Forms.RadioButton();
			this.labelDistance = new System.Windows.Forms.Label();
			this.listBoxVehicleTypes = new System.Windows.Forms.ListBox();
			this.labelViewModeCaption = new System.Windows.Forms.Label();
			this.radioButtonShowOnly = new System.Windows.Forms.RadioButton();
			this.labelTravelledDistanceCaption = new System.Windows.Forms.Label();
			this.panelMain2 = new System.Windows.Forms.Panel();
			this.panelPresentation = new ExtendedPanel.ExtendedPanel();
			this.labelPresentationCaption = new System.Windows.Forms.Label();
			this.splitContainerMain = new System.Windows.Forms.SplitContainer();
			this.panelViewMode = new ExtendedPanel.ExtendedPanel();
			this.panelGroupBy = new ExtendedPanel.ExtendedPanel();
			this.button1 = new System.Windows.Forms.Button();
			this.radioButtonGroupByPeriod = new System.Windows.Forms.RadioButton();
			this.radioButtonGroupEachVehicle = new System.Windows.Forms.RadioButton();
			this.radioButtonGroupVehicleType = new System.Windows.Forms.RadioButton();
			this.labelGroupCation = new System.Windows.Forms.Label();
			this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
			this.radioButtonSortName = new System.Windows.Forms.RadioButton();
			this.radioButtonSortUtilization = new System.Windows.Forms.RadioButton();
			this.labelSortCaption = new System.Windows.Forms.Label();
			this.panelTypeToShow = new ExtendedPanel.ExtendedPanel();
			this.radioButtonBrokenInfo = new System.Windows.Forms.RadioButton();
			this.radioButtonTypeWorkDataAll = new System.Windows.Forms.RadioButton();
			this.radioButtonWorkTimePerArea = new System.Windows.Forms.RadioButton();
			this.labelTypeToShow = new System.Windows.Forms.Label();
			this.extendedPanel2 = new ExtendedPanel.ExtendedPanel();
			this.labelWorkHours = new System.Windows.Forms.Label();
			this.labelWorkHoursValue = new System.Windows.Forms.Label();
			this.labelUtilizationCaption = new System.Windows.Forms.Label();
			this.labelUtilization = new System.Windows.Forms.Label();
			this.checkBoxIncludeNonAvailableTime = new System.Windows.Forms.CheckBox();
			this.checkBoxShowTime = new System.Windows.Forms.CheckBox();
			this.netChartWorkAtAreas = new NETChart.NETChart();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGrid1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridResourceData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netChartVehicleResource)).BeginInit();
			this.panelMain2.SuspendLayout();
			this.panelPresentation.SuspendLayout();
			this.splitContainerMain.Panel1.SuspendLayout();
			this.splitContainerMain.Panel2.SuspendLayout();
			this.splitContainerMain.SuspendLayout();
			this.panelViewMode.SuspendLayout();
			this.panelGroupBy.SuspendLayout();
			this.extendedPanel1.SuspendLayout();
			this.panelTypeToShow.SuspendLayout();
			this.extendedPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netChartWorkAtAreas)).BeginInit();
			this.SuspendLayout();
			// 
			// netFlexGrid1
			// 
			this.netFlexGrid1.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGrid1.AutoAdjustSize = false;
			this.netFlexGrid1.AutoClipboard = true;
			this.netFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
			this.netFlexGrid1.EnableContextMenu = true;
			this.netFlexGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netFlexGrid1.Location = new System.Drawing.Point(100, 100);
			this.netFlexGrid1.Name = "netFlexGrid1";
			this.netFlexGrid1.Rows.DefaultSize = 19;
			this.netFlexGrid1.Size = new System.Drawing.Size(200, 200);
			this.netFlexGrid1.StyleInfo = resources.GetString("netFlexGrid1.StyleInfo");
			this.netFlexGrid1.TabIndex = 1;
			this.netFlexGrid1.Visible = false;
			// 
			// netFlexGridResourceData
			// 
			this.netFlexGridResourceData.AllowEditing = false;
			this.netFlexGridResourceData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridResourceData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.Columns;
			this.netFlexGridResourceData.AutoAdjustSize = false;
			this.netFlexGridResourceData.AutoClipboard = true;
			this.netFlexGridResourceData.ColumnInfo = resources.GetString("netFlexGridResourceData.ColumnInfo");
			this.netFlexGridResourceData.EnableContextMenu = true;
			this.netFlexGridResourceData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netFlexGridResourceData.Location = new System.Drawing.Point(357, 7);
			this.netFlexGridResourceData.Name = "netFlexGridResourceData";
			this.netFlexGridResourceData.Rows.Count = 5;
			this.netFlexGridResourceData.Rows.DefaultSize = 19;
			this.netFlexGridResourceData.Size = new System.Drawing.Size(226, 116);
			this.netFlexGridResourceData.StyleInfo = resources.GetString("netFlexGridResourceData.StyleInfo");
			this.netFlexGridResourceData.TabIndex = 4;
			this.netFlexGridResourceData.Visible = false;
			this.netFlexGridResourceData.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.tableResourceData_AfterResizeColumn);
			// 
			// radioButtonViewSingleVehicle
			// 
			this.radioButtonViewSingleVehicle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonViewSingleVehicle.Location = new System.Drawing.Point(16, 112);
			this.radioButtonViewSingleVehicle.Name = "radioButtonViewSingleVehicle";
			this.radioButtonViewSingleVehicle.Size = new System.Drawing.Size(104, 24);
			this.radioButtonViewSingleVehicle.TabIndex = 3;
			this.radioButtonViewSingleVehicle.Text = "Single vehicle";
			this.radioButtonViewSingleVehicle.CheckedChanged += new System.EventHandler(this.OnViewSingleVehicle_checkedChanged);
			// 
			// comboBoxVehicles
			// 
			this.comboBoxVehicles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxVehicles.Enabled = false;
			this.comboBoxVehicles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxVehicles.Location = new System.Drawing.Point(120, 112);
			this.comboBoxVehicles.Name = "comboBoxVehicles";
			this.comboBoxVehicles.Size = new System.Drawing.Size(144, 21);
			this.comboBoxVehicles.TabIndex = 4;
			this.comboBoxVehicles.SelectedIndexChanged += new System.EventHandler(this.comboBoxVehicles_SelectedIndexChanged);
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
			this.radioButtonViewAllVehicles.Text = "All vehicles";
			this.radioButtonViewAllVehicles.CheckedChanged += new System.EventHandler(this.radioButtonViewAllVehicles_CheckedChanged);
			// 
			// netChartVehicleResource
			// 
			this.netChartVehicleResource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.netChartVehicleResource.BackColor = System.Drawing.Color.Transparent;
			this.netChartVehicleResource.Cursor = System.Windows.Forms.Cursors.Cross;
			this.netChartVehicleResource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netChartVehicleResource.Location = new System.Drawing.Point(7, 37);
			this.netChartVehicleResource.Name = "netChartVehicleResource";
			this.netChartVehicleResource.PropBag = resources.GetString("netChartVehicleResource.PropBag");
			this.netChartVehicleResource.ShowStackedTooltip = false;
			this.netChartVehicleResource.ShowType = NETChart.NETChart.ShowTypes.OnMouseHover;
			this.netChartVehicleResource.Size = new System.Drawing.Size(501, 319);
			this.netChartVehicleResource.TabIndex = 7;
			this.netChartVehicleResource.DoubleClick += new System.EventHandler(this.netChartVehicleResource_DoubleClick);
			// 
			// radioButtonTable
			// 
			this.radioButtonTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonTable.Location = new System.Drawing.Point(71, 7);
			this.radioButtonTable.Name = "radioButtonTable";
			this.radioButtonTable.Size = new System.Drawing.Size(104, 24);
			this.radioButtonTable.TabIndex = 1;
			this.radioButtonTable.Text = "Table";
			this.radioButtonTable.CheckedChanged += new System.EventHandler(this.radioButtonTable_CheckedChanged);
			// 
			// radioButtonChart
			// 
			this.radioButtonChart.Checked = true;
			this.radioButtonChart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonChart.Location = new System.Drawing.Point(7, 7);
			this.radioButtonChart.Name = "radioButtonChart";
			this.radioButtonChart.Size = new System.Drawing.Size(64, 24);
			this.radioButtonChart.TabIndex = 0;
			this.radioButtonChart.TabStop = true;
			this.radioButtonChart.Text = "Chart";
			this.radioButtonChart.CheckedChanged += new System.EventHandler(this.radioButtonTable_CheckedChanged);
			// 
			// labelDistance
			// 
			this.labelDistance.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDistance.Location = new System.Drawing.Point(16, 32);
			this.labelDistance.Name = "labelDistance";
			this.labelDistance.Size = new System.Drawing.Size(88, 16);
			this.labelDistance.TabIndex = 10;
			this.labelDistance.Text = "label1";
			// 
			// listBoxVehicleTypes
			// 
			this.listBoxVehicleTypes.Enabled = false;
			this.listBoxVehicleTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.listBoxVehicleTypes.Location = new System.Drawing.Point(120, 56);
			this.listBoxVehicleTypes.Name = "listBoxVehicleTypes";
			this.listBoxVehicleTypes.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxVehicleTypes.Size = new System.Drawing.Size(144, 43);
			this.listBoxVehicleTypes.TabIndex = 2;
			this.listBoxVehicleTypes.SelectedIndexChanged += new System.EventHandler(this.listBoxVehicleTypes_SelectedIndexChanged);
			// 
			// labelViewModeCaption
			// 
			this.labelViewModeCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelViewModeCaption.Location = new System.Drawing.Point(16, 16);
			this.labelViewModeCaption.Name = "labelViewModeCaption";
			this.labelViewModeCaption.Size = new System.Drawing.Size(104, 16);
			this.labelViewModeCaption.TabIndex = 1;
			this.labelViewModeCaption.Text = "Show vehicles";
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
			// labelTravelledDistanceCaption
			// 
			this.labelTravelledDistanceCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTravelledDistanceCaption.Location = new System.Drawing.Point(16, 16);
			this.labelTravelledDistanceCaption.Name = "labelTravelledDistanceCaption";
			this.labelTravelledDistanceCaption.Size = new System.Drawing.Size(144, 16);
			this.labelTravelledDistanceCaption.TabIndex = 1;
			this.labelTravelledDistanceCaption.Text = "Travelled distance";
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
			this.panelPresentation.Controls.Add(this.labelPresentationCaption);
			this.panelPresentation.Controls.Add(this.splitContainerMain);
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
			this.labelPresentationCaption.Text = "Vehicle resources";
			// 
			// splitContainerMain
			// 
			this.splitContainerMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerMain.Location = new System.Drawing.Point(19, 35);
			this.splitContainerMain.Name = "splitContainerMain";
			// 
			// splitContainerMain.Panel1
			// 
			this.splitContainerMain.Panel1.AutoScroll = true;
			this.splitContainerMain.Panel1.Controls.Add(this.panelViewMode);
			this.splitContainerMain.Panel1.Controls.Add(this.panelGroupBy);
			this.splitContainerMain.Panel1.Controls.Add(this.extendedPanel1);
			this.splitContainerMain.Panel1.Controls.Add(this.panelTypeToShow);
			this.splitContainerMain.Panel1.Controls.Add(this.extendedPanel2);
			this.splitContainerMain.Panel1MinSize = 298;

			// 
			// splitContainerMain.Panel2
			// 
			this.splitContainerMain.Panel2.Controls.Add(this.checkBoxIncludeNonAvailableTime);
			this.splitContainerMain.Panel2.Controls.Add(this.checkBoxShowTime);
			this.splitContainerMain.Panel2.Controls.Add(this.radioButtonTable);
			this.splitContainerMain.Panel2.Controls.Add(this.radioButtonChart);
			this.splitContainerMain.Panel2.Controls.Add(this.netChartWorkAtAreas);
			this.splitContainerMain.Panel2.Controls.Add(this.netChartVehicleResource);
			this.splitContainerMain.Panel2.Controls.Add(this.netFlexGridResourceData);
			this.splitContainerMain.Size = new System.Drawing.Size(882, 473);
			this.splitContainerMain.SplitterDistance = 298;
			this.splitContainerMain.TabIndex = 18;
			// 
			// panelViewMode
			// 
			this.panelViewMode.BorderColor = System.Drawing.Color.Gray;
			this.panelViewMode.CaptionColorOne = System.Drawing.Color.White;
			this.panelViewMode.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelViewMode.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelViewMode.CaptionTextColor = System.Drawing.Color.Black;
			this.panelViewMode.Controls.Add(this.radioButtonViewAllVehicles);
			this.panelViewMode.Controls.Add(this.listBoxVehicleTypes);
			this.panelViewMode.Controls.Add(this.labelViewModeCaption);
			this.panelViewMode.Controls.Add(this.radioButtonShowOnly);
			this.panelViewMode.Controls.Add(this.radioButtonViewSingleVehicle);
			this.panelViewMode.Controls.Add(this.comboBoxVehicles);
			this.panelViewMode.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelViewMode.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelViewMode.Location = new System.Drawing.Point(3, 7);
			this.panelViewMode.Name = "panelViewMode";
			this.panelViewMode.ShowCaption = false;
			this.panelViewMode.Size = new System.Drawing.Size(274, 144);
			this.panelViewMode.TabIndex = 14;
			// 
			// panelGroupBy
			// 
			this.panelGroupBy.BorderColor = System.Drawing.Color.Gray;
			this.panelGroupBy.CaptionColorOne = System.Drawing.Color.White;
			this.panelGroupBy.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelGroupBy.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelGroupBy.CaptionTextColor = System.Drawing.Color.Black;
			this.panelGroupBy.Controls.Add(this.button1);
			this.panelGroupBy.Controls.Add(this.radioButtonGroupByPeriod);
			this.panelGroupBy.Controls.Add(this.radioButtonGroupEachVehicle);
			this.panelGroupBy.Controls.Add(this.radioButtonGroupVehicleType);
			this.panelGroupBy.Controls.Add(this.labelGroupCation);
			this.panelGroupBy.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelGroupBy.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelGroupBy.Location = new System.Drawing.Point(3, 157);
			this.panelGroupBy.Name = "panelGroupBy";
			this.panelGroupBy.ShowCaption = false;
			this.panelGroupBy.Size = new System.Drawing.Size(274, 93);
			this.panelGroupBy.TabIndex = 14;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(126, 16);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 4;
			this.button1.Text = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// radioButtonGroupByPeriod
			// 
			this.radioButtonGroupByPeriod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonGroupByPeriod.Location = new System.Drawing.Point(16, 66);
			this.radioButtonGroupByPeriod.Name = "radioButtonGroupByPeriod";
			this.radioButtonGroupByPeriod.Size = new System.Drawing.Size(104, 24);
			this.radioButtonGroupByPeriod.TabIndex = 3;
			this.radioButtonGroupByPeriod.Text = "Period";
			this.radioButtonGroupByPeriod.CheckedChanged += new System.EventHandler(this.radioButtonGroupByPeriod_CheckedChanged);
			// 
			// radioButtonGroupEachVehicle
			// 
			this.radioButtonGroupEachVehicle.Checked = true;
			this.radioButtonGroupEachVehicle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonGroupEachVehicle.Location = new System.Drawing.Point(16, 40);
			this.radioButtonGroupEachVehicle.Name = "radioButtonGroupEachVehicle";
			this.radioButtonGroupEachVehicle.Size = new System.Drawing.Size(104, 24);
			this.radioButtonGroupEachVehicle.TabIndex = 2;
			this.radioButtonGroupEachVehicle.TabStop = true;
			this.radioButtonGroupEachVehicle.Text = "Each vehicle";
			this.radioButtonGroupEachVehicle.CheckedChanged += new System.EventHandler(this.radioButtonGroupEachVehicle_CheckedChanged);
			// 
			// radioButtonGroupVehicleType
			// 
			this.radioButtonGroupVehicleType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonGroupVehicleType.Location = new System.Drawing.Point(140, 40);
			this.radioButtonGroupVehicleType.Name = "radioButtonGroupVehicleType";
			this.radioButtonGroupVehicleType.Size = new System.Drawing.Size(104, 24);
			this.radioButtonGroupVehicleType.TabIndex = 2;
			this.radioButtonGroupVehicleType.Text = "Vehicle type";
			this.radioButtonGroupVehicleType.CheckedChanged += new System.EventHandler(this.radioButtonGroupVehicleType_CheckedChanged);
			// 
			// labelGroupCation
			// 
			this.labelGroupCation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelGroupCation.Location = new System.Drawing.Point(16, 16);
			this.labelGroupCation.Name = "labelGroupCation";
			this.labelGroupCation.Size = new System.Drawing.Size(91, 21);
			this.labelGroupCation.TabIndex = 1;
			this.labelGroupCation.Text = "Group by";
			// 
			// extendedPanel1
			// 
			this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanel1.Controls.Add(this.radioButtonSortName);
			this.extendedPanel1.Controls.Add(this.radioButtonSortUtilization);
			this.extendedPanel1.Controls.Add(this.labelSortCaption);
			this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanel1.Location = new System.Drawing.Point(3, 256);
			this.extendedPanel1.Name = "extendedPanel1";
			this.extendedPanel1.ShowCaption = false;
			this.extendedPanel1.Size = new System.Drawing.Size(274, 71);
			this.extendedPanel1.TabIndex = 15;
			// 
			// radioButtonSortName
			// 
			this.radioButtonSortName.Checked = true;
			this.radioButtonSortName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonSortName.Location = new System.Drawing.Point(16, 40);
			this.radioButtonSortName.Name = "radioButtonSortName";
			this.radioButtonSortName.Size = new System.Drawing.Size(104, 24);
			this.radioButtonSortName.TabIndex = 2;
			this.radioButtonSortName.TabStop = true;
			this.radioButtonSortName.Text = "Name";
			this.radioButtonSortName.CheckedChanged += new System.EventHandler(this.radioButtonSortName_CheckedChanged);
			// 
			// radioButtonSortUtilization
			// 
			this.radioButtonSortUtilization.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonSortUtilization.Location = new System.Drawing.Point(140, 40);
			this.radioButtonSortUtilization.Name = "radioButtonSortUtilization";
			this.radioButtonSortUtilization.Size = new System.Drawing.Size(104, 24);
			this.radioButtonSortUtilization.TabIndex = 2;
			this.radioButtonSortUtilization.Text = "Utilization";
			this.radioButtonSortUtilization.CheckedChanged += new System.EventHandler(this.radioButtonSortUtilization_CheckedChanged);
			// 
			// labelSortCaption
			// 
			this.labelSortCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSortCaption.Location = new System.Drawing.Point(16, 16);
			this.labelSortCaption.Name = "labelSortCaption";
			this.labelSortCaption.Size = new System.Drawing.Size(90, 21);
			this.labelSortCaption.TabIndex = 1;
			this.labelSortCaption.Text = "Sort by";
			// 
			// panelTypeToShow
			// 
			this.panelTypeToShow.BorderColor = System.Drawing.Color.Gray;
			this.panelTypeToShow.CaptionColorOne = System.Drawing.Color.White;
			this.panelTypeToShow.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelTypeToShow.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelTypeToShow.CaptionTextColor = System.Drawing.Color.Black;
			this.panelTypeToShow.Controls.Add(this.radioButtonBrokenInfo);
			this.panelTypeToShow.Controls.Add(this.radioButtonTypeWorkDataAll);
			this.panelTypeToShow.Controls.Add(this.radioButtonWorkTimePerArea);
			this.panelTypeToShow.Controls.Add(this.labelTypeToShow);
			this.panelTypeToShow.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelTypeToShow.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelTypeToShow.Location = new System.Drawing.Point(3, 333);
			this.panelTypeToShow.Name = "panelTypeToShow";
			this.panelTypeToShow.ShowCaption = false;
			this.panelTypeToShow.Size = new System.Drawing.Size(274, 91);
			this.panelTypeToShow.TabIndex = 16;
			// 
			// radioButtonBrokenInfo
			// 
			this.radioButtonBrokenInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonBrokenInfo.Location = new System.Drawing.Point(16, 63);
			this.radioButtonBrokenInfo.Name = "radioButtonBrokenInfo";
			this.radioButtonBrokenInfo.Size = new System.Drawing.Size(104, 24);
			this.radioButtonBrokenInfo.TabIndex = 3;
			this.radioButtonBrokenInfo.Text = "Broken info";
			this.radioButtonBrokenInfo.CheckedChanged += new System.EventHandler(this.radioButtonBrokenInfo_CheckedChanged);
			// 
			// radioButtonTypeWorkDataAll
			// 
			this.radioButtonTypeWorkDataAll.Checked = true;
			this.radioButtonTypeWorkDataAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonTypeWorkDataAll.Location = new System.Drawing.Point(16, 40);
			this.radioButtonTypeWorkDataAll.Name = "radioButtonTypeWorkDataAll";
			this.radioButtonTypeWorkDataAll.Size = new System.Drawing.Size(104, 24);
			this.radioButtonTypeWorkDataAll.TabIndex = 2;
			this.radioButtonTypeWorkDataAll.TabStop = true;
			this.radioButtonTypeWorkDataAll.Text = "Work data (all)";
			this.radioButtonTypeWorkDataAll.CheckedChanged += new System.EventHandler(this.radioButtonTypeWorkDataAll_CheckedChanged);
			// 
			// radioButtonWorkTimePerArea
			// 
			this.radioButtonWorkTimePerArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonWorkTimePerArea.Location = new System.Drawing.Point(140, 40);
			this.radioButtonWorkTimePerArea.Name = "radioButtonWorkTimePerArea";
			this.radioButtonWorkTimePerArea.Size = new System.Drawing.Size(104, 24);
			this.radioButtonWorkTimePerArea.TabIndex = 2;
			this.radioButtonWorkTimePerArea.Text = "Work / area";
			this.radioButtonWorkTimePerArea.CheckedChanged += new System.EventHandler(this.radioButtonWorkTimePerArea_CheckedChanged);
			// 
			// labelTypeToShow
			// 
			this.labelTypeToShow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTypeToShow.Location = new System.Drawing.Point(16, 16);
			this.labelTypeToShow.Name = "labelTypeToShow";
			this.labelTypeToShow.Size = new System.Drawing.Size(102, 21);
			this.labelTypeToShow.TabIndex = 1;
			this.labelTypeToShow.Text = "Data type";
			// 
			// extendedPanel2
			// 
			this.extendedPanel2.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanel2.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanel2.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanel2.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanel2.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanel2.Controls.Add(this.labelTravelledDistanceCaption);
			this.extendedPanel2.Controls.Add(this.labelDistance);
			this.extendedPanel2.Controls.Add(this.labelWorkHours);
			this.extendedPanel2.Controls.Add(this.labelWorkHoursValue);
			this.extendedPanel2.Controls.Add(this.labelUtilizationCaption);
			this.extendedPanel2.Controls.Add(this.labelUtilization);
			this.extendedPanel2.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanel2.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanel2.Location = new System.Drawing.Point(4, 426);
			this.extendedPanel2.Name = "extendedPanel2";
			this.extendedPanel2.ShowCaption = false;
			this.extendedPanel2.Size = new System.Drawing.Size(274, 144);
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
			// checkBoxIncludeNonAvailableTime
			// 
			this.checkBoxIncludeNonAvailableTime.AutoSize = true;
			this.checkBoxIncludeNonAvailableTime.Location = new System.Drawing.Point(274, 12);
			this.checkBoxIncludeNonAvailableTime.Name = "checkBoxIncludeNonAvailableTime";
			this.checkBoxIncludeNonAvailableTime.Size = new System.Drawing.Size(149, 17);
			this.checkBoxIncludeNonAvailableTime.TabIndex = 19;
			this.checkBoxIncludeNonAvailableTime.Text = "Include non-available time";
			this.checkBoxIncludeNonAvailableTime.UseVisualStyleBackColor = true;
			this.checkBoxIncludeNonAvailableTime.CheckedChanged += new System.EventHandler(this.checkBoxIncludeNonAvailableTime_CheckedChanged);
			// 
			// checkBoxShowTime
			// 
			this.checkBoxShowTime.AutoSize = true;
			this.checkBoxShowTime.Location = new System.Drawing.Point(150, 12);
			this.checkBoxShowTime.Name = "checkBoxShowTime";
			this.checkBoxShowTime.Size = new System.Drawing.Size(104, 17);
			this.checkBoxShowTime.TabIndex = 18;
			this.checkBoxShowTime.Text = "Show time spent";
			this.checkBoxShowTime.UseVisualStyleBackColor = true;
			this.checkBoxShowTime.CheckedChanged += new System.EventHandler(this.checkBoxShowTime_CheckedChanged);
			// 
			// netChartWorkAtAreas
			// 
			this.netChartWorkAtAreas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.netChartWorkAtAreas.BackColor = System.Drawing.Color.Transparent;
			this.netChartWorkAtAreas.Cursor = System.Windows.Forms.Cursors.Cross;
			this.netChartWorkAtAreas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netChartWorkAtAreas.Location = new System.Drawing.Point(45, 351);
			this.netChartWorkAtAreas.Name = "netChartWorkAtAreas";
			this.netChartWorkAtAreas.PropBag = resources.GetString("netChartWorkAtAreas.PropBag");
			this.netChartWorkAtAreas.ShowStackedTooltip = false;
			this.netChartWorkAtAreas.ShowType = NETChart.NETChart.ShowTypes.OnMouseHover;
			this.netChartWorkAtAreas.Size = new System.Drawing.Size(1168, 299);
			this.netChartWorkAtAreas.TabIndex = 17;
			this.netChartWorkAtAreas.Visible = false;
			// 
			// VehicleResourceForm
			// 
			this.Controls.Add(this.panelMain2);
			this.Name = "VehicleResourceForm";
			this.Size = new System.Drawing.Size(936, 542);
			this.Load += new System.EventHandler(this.VehicleResourceForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGrid1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridResourceData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netChartVehicleResource)).EndInit();
			this.panelMain2.ResumeLayout(false);
			this.panelPresentation.ResumeLayout(false);
			this.splitContainerMain.Panel1.ResumeLayout(false);
			this.splitContainerMain.Panel2.ResumeLayout(false);
			this.splitContainerMain.Panel2.PerformLayout();
			this.splitContainerMain.ResumeLayout(false);
			this.panelViewMode.ResumeLayout(false);
			this.panelGroupBy.ResumeLayout(false);
			this.extendedPanel1.ResumeLayout(false);
			this.panelTypeToShow.ResumeLayout(false);
			this.extendedPanel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netChartWorkAtAreas)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion
    }
}
