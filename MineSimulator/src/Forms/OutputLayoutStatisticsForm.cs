/*
 * Shows, for each report period, how many hours vehicles spent on each layout segment, as a
 * read-only grid with one row per period and one column per segment. LoadData rebuilds the grid
 * from a model: it adds one row per report period, then fills every period up to the last one
 * received. ProcessDataRequired appends rows for newly arrived periods and fills only those.
 * ViewHourPerSectionStatistics sums the per-vehicle seconds for each segment, and GetColumn finds
 * or inserts the segment's column. The fill depends on two rules: a period's row is Rows.Fixed
 * plus its number, and each column holds its segment in UserData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using C1.Win.C1Chart;
using ExtendedPanel;
using log4net;
using SimDataStorage;
using NETFlexGrid;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// A sub-screen of type Out in Single mode. It works from the ModelData assigned in LoadData
    /// and the period counters LastReceivedPeriodData and UnprocessedDataFromPeriod from its base
    /// class.
    /// </summary>
    public class OutputLayoutStatisticsForm : SubScreenBase
    {
        /// <summary>
        /// Has a single value. InitTable and ViewResults switch on it to choose the header layout
        /// and the fill method.
        /// </summary>
        enum StatisticsTypeEnum
        {
            HourPerSection
        };


        #region Variables
        /// <summary>
        /// Starts at HourPerSection, the enum's default, so Init and LoadData build that layout
        /// without the setter running.
        /// </summary>
        StatisticsTypeEnum statisticsType;
        /// <summary>
        /// Header style for segment columns. Init creates it before the first InitTable, and
        /// GetColumn applies it to every new column's header cell.
        /// </summary>
        C1.Win.C1FlexGrid.CellStyle vertical;
        #endregion

        /// <summary>
        /// The table is rebuilt and repainted for all received periods only when the type actually
        /// changes. InitTable keeps the rows, so period rows stay aligned.
        /// </summary>
        StatisticsTypeEnum StatisticsType
        {
            get { return statisticsType; }
            set
            {
                if (statisticsType != value)
                {
                    statisticsType = value;
                    InitTable();
                    ViewResults(0, LastReceivedPeriodData);
                }
            }
        }

        /// <summary>
        /// InitializeComponent has to run first, because Init sets colours and styles on the
        /// designer's controls. ModelData is assigned before LoadData runs. Its detach step then
        /// removes a handler that was never added, which does nothing.
        /// </summary>
        public OutputLayoutStatisticsForm(ModelDataHolder modelData) : base(FormTypeEnum.OutputLayoutStatistics)
        {
            InitializeComponent();
            ModelData = modelData;
            subScreenType = SubScreenTypeEnum.Out;
            mode = SubScreenModeEnum.Single;
            Init();
            LoadData(modelData);
        }

        #region Override Methods
        /// <summary>
        /// Creates the vertical header style before InitTable, so that GetColumn can use it.
        /// </summary>
        private void Init()
        {
            formName = MineSim.OutputLayoutStatisticsForm_Text;
            BackColor = DataStorage.Instance.BackgroundColor;
            panelViewMode.BackColor = DataStorage.Instance.BackgroundColor;
            panelPresentation.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // This style is based on the fixed style, so headers keep their look while the text
            // runs downward.
            vertical = netFlexGridStatistics.Styles.Add("FixedVerticalText", netFlexGridStatistics.Styles.Fixed);
            vertical.TextDirection = C1.Win.C1FlexGrid.TextDirectionEnum.Down;
            InitTable();
        }

        /// <summary>
        /// Cuts the grid back to the Date column. All segment columns are removed, and GetColumn
        /// recreates them the next time values are written.
        /// </summary>
        private void InitTable()
        {
            switch (statisticsType)
            {
                case StatisticsTypeEnum.HourPerSection:
                    {
                        netFlexGridStatistics.Cols.Count = 1;
                        netFlexGridStatistics[0, 0] = "Date";
                        break;
                    }
            }
            netFlexGridStatistics.AutoSizeCols();
        }

        public override void LoadData(ModelDataHolder modelData)
        {
            // The handler is detached from the old model before base.LoadData replaces ModelData.
            // This keeps it from staying attached to the old model or being added twice.
            if (ModelData != null)
                ModelData.AfterUnitSystemChangedEvent -= GlobalSettings_AfterUnitSystemChangedEvent;
            base.LoadData(modelData);
            ModelData.AfterUnitSystemChangedEvent += GlobalSettings_AfterUnitSystemChangedEvent;

            // Resetting to the header row and the Date column keeps row positions equal to period
            // numbers for the rebuild below.
            netFlexGridStatistics.Rows.Count = 1;
            netFlexGridStatistics.Cols.Count = 1;
            // With no results or no settings, the grid keeps only its header row and Date column.
            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                // Adds rows for periods 0 to ReportPeriods - 1 in order, which sets up the
                // row-per-period rule. Only periods up to LastReceivedPeriodData get values.
                for (int i = 0; i < ModelData.Results.ReportPeriods; i++)
                    AddPeriod(i);
                ViewResults(0, LastReceivedPeriodData);
                netFlexGridStatistics.AutoSizeCols();
                netFlexGridStatistics.OnRowColChanged(0);
            }
        }

        private void GlobalSettings_AfterUnitSystemChangedEvent()
        {
        }

        /// <summary>
        /// Adds and fills rows only for the periods from UnprocessedDataFromPeriod to
        /// LastReceivedPeriodData. If first is 3 and last is 5, rows for periods 3, 4 and 5 are
        /// appended and filled.
        /// </summary>
        protected override void ProcessDataRequired()
        {
            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                try
                {
                    // Rows for the unprocessed periods are added before the values are written,
                    // because ViewResults indexes rows by period.
                    int last = LastReceivedPeriodData;
                    int first = UnprocessedDataFromPeriod;
                    int pos;
                    int firstAdded = -1;
                    // AddPeriod always appends at the end, so this ascending loop keeps the new
                    // rows in period order.
                    for (pos = first; pos <= last; pos++)
                    {
                        int addedPos = AddPeriod(pos);
                        if (firstAdded == -1)
                            firstAdded = addedPos;
                    }
                    ViewResults(first, last);
                    netFlexGridStatistics.AutoSizeCols();

                }
                catch (Exception ex)
                {
                    // Only the message is logged. The exception is swallowed, so
                    // base.ProcessDataRequired still runs.
                    MainForm._logger.ErrorFormat("Error in process data in output layout statistics form for model {0}. Error:{1}",
                        ModelData == null ? "model data is null" : ModelData.ModelID.ToString(), ex.Message);
                }
            }
            // Runs whether or not the update above succeeded.
            base.ProcessDataRequired();
        }

        private void ViewResults(int first, int last)
        {
            switch (statisticsType)
            {
                case StatisticsTypeEnum.HourPerSection:
                    {
                        ViewHourPerSectionStatistics(first, last);
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes hour totals for periods first..last into the cells of segment columns. Sections
        /// get no columns of their own; only the segments they list do.
        /// </summary>
        private void ViewHourPerSectionStatistics(int first, int last)
        {
            List<SectionData> sections = ModelData.Results.Layout.GetSectionList();
            if (sections != null)
            {
                C1.Win.C1FlexGrid.Column column = null;
                C1.Win.C1FlexGrid.Row row = null;
                SectionData segment = null;
                List<SectionData> segments;
                PeriodInfo<Dictionary<Guid, double>> statistics = null;
                double time = 0;
                // Segments without time statistics are skipped, so no column is created for them.
                for (int i = 0; i < sections.Count; i++)
                {
                    segments = sections[i].GetSegmentList();
                    for (int i2 = 0; i2 < segments.Count; i2++)
                    {
                        segment = segments[i2];
                        if (segment.StatisticsSpentTimePerVehicleAndPeriod != null)
                        {
                            TimeStatistics timeStatistics = segment.StatisticsSpentTimePerVehicleAndPeriod;
                            // Finds the first stored entry whose period falls in first..last. The
                            // loop below then walks forward from it, so entries must be in
                            // ascending period order; it stops at the first period past last.
                            int pos = timeStatistics.FindIndex(delegate (PeriodInfo<Dictionary<Guid, double>> f) { return f.Period >= first && f.Period <= last; });
                            if (pos >= 0)
                            {
                                // The post-increment leaves pos on the next stored entry, which
                                // the loop uses to move forward.
                                statistics = segment.StatisticsSpentTimePerVehicleAndPeriod[pos++];
                                // The column is fetched once per segment. The reference stays
                                // valid even if inserting it shifts other columns, because
                                // SafeIndex is read when each cell is written.
                                column = GetColumn(segment);
                                // A period's row is Rows.Fixed plus the period number. This holds
                                // only while AddPeriod has added exactly one row per period, in
                                // order, starting from period 0.
                                row = netFlexGridStatistics.Rows[netFlexGridStatistics.Rows.Fixed + statistics.Period];
                                // Writes a value only for entries whose period is at most last. An
                                // earlier entry outside first..last could not be the starting
                                // point, because FindIndex returns the first entry in range.
                                while (statistics != null && statistics.Period <= last)
                                {
                                    time = 0;
                                    // Each key stands for one vehicle, and its value is the
                                    // seconds that vehicle spent on the segment in this period.
                                    foreach (KeyValuePair<Guid, double> spenttime in statistics.Data)
                                    {
                                        time += spenttime.Value;
                                    }
                                    // Seconds are summed over all vehicles and shown as hours. For
                                    // example, 1800 s plus 5400 s gives 7200 / 3600 = 2.00 with
                                    // the N2 format. A period with no vehicle entries shows 0.
                                    row[column.SafeIndex] = time / 3600;
                                    if (pos < segment.StatisticsSpentTimePerVehicleAndPeriod.Count)
                                    {
                                        // The row moves on only when another entry exists. If that
                                        // entry's period is beyond last, the while test ends the
                                        // loop before anything is written.
                                        statistics = segment.StatisticsSpentTimePerVehicleAndPeriod[pos++];
                                        row = netFlexGridStatistics.Rows[netFlexGridStatistics.Rows.Fixed + statistics.Period];
                                    }
                                    else
                                        statistics = null;
                                }
                            }
                        }
                    }
                }
            }
            // The designer starts the grid hidden. It is shown after the first render, even when
            // there are no sections.
            netFlexGridStatistics.Visible = true;
        }

        /// <summary>
        /// Returns the segment's column, creating it if needed. Columns stay grouped by parent
        /// section and sorted by name within each group.
        /// </summary>
        private C1.Win.C1FlexGrid.Column GetColumn(SectionData segment)
        {
            int pos;
            SectionData seg = null;
            C1.Win.C1FlexGrid.Column column = null;
            bool s = false;
            // Scans the segment columns from left to right, looking for the segment itself or for
            // where it belongs among its siblings.
            for (pos = netFlexGridStatistics.Cols.Fixed; pos < netFlexGridStatistics.Cols.Count; pos++)
            {
                // Every column from Cols.Fixed on must carry a SectionData with a non-null Parent
                // in UserData, or the cast or the ID lookups fail.
                seg = (SectionData)netFlexGridStatistics.Cols[pos].UserData;
                // An existing column is returned as it is, and its caption and style are left
                // unchanged.
                if (seg.ID == segment.ID)
                    return netFlexGridStatistics.Cols[pos];
                // s records that the scan has reached the segment's parent group.
                if (seg.Parent.ID == segment.Parent.ID)
                {
                    s = true;
                    // The comparison is strict, so a new segment whose name equals a sibling's
                    // goes after that sibling.
                    if (seg.Name.CompareTo(segment.Name) > 0)
                    {
                        column = netFlexGridStatistics.Cols.Insert(pos);
                        break;
                    }
                }
                else if (s)
                {
                    column = netFlexGridStatistics.Cols.Insert(pos);
                    break;
                }
            }
            // No place was found in an existing group, so a new parent group is started at the far
            // right.
            if (column == null)
                column = netFlexGridStatistics.Cols.Add();
            column.Caption = segment.Name;
            netFlexGridStatistics.SetCellStyle(0, column.SafeIndex, vertical);
            // The header row is resized to fit the rotated segment names.
            netFlexGridStatistics.AutoSizeRow(0);
            column.UserData = segment;
            // Cells hold doubles, and N2 shows them with two decimals.
            column.DataType = typeof(double);
            column.Format = "N2";
            return column;
        }

        /// <summary>
        /// Appends one row for the given period and returns the row's SafeIndex. Rows are only ever
        /// appended, so callers must pass periods in ascending order with no gaps, starting at 0.
        /// </summary>
        private int AddPeriod(int period)
        {
            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                // PeriodStartDates is indexed by period, so period must be below its count.
                DateTime dt = ModelData.Results.PeriodStartDates[period];
                string caption = null;
                C1.Win.C1FlexGrid.Row row = null;
                row = netFlexGridStatistics.Rows.Add();
                // The caption comes from the report length and the period's start date, using the
                // application culture.
                caption = SyvoLia.Baseclasses.DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, dt, MainForm.culture);
                row.Caption = caption;
                return row.SafeIndex;
            }
            // -1 means no results were loaded and no row was added.
            return -1;
        }
        #endregion

        #region Componenet Events
        /// <summary>
        /// Reacts only when the button becomes checked. The designer sets Checked before attaching
        /// this handler, so nothing fires while the form is being built.
        /// </summary>
        private void radioButtonHoursPerSection_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonHoursPerSection.Checked)
                StatisticsType = StatisticsTypeEnum.HourPerSection;
        }
        #endregion

        #region Windows Forms Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList1;
        private ExtendedPanel.ExtendedPanel panelPresentation;
        private System.Windows.Forms.Label labelPresentationCaption;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private ExtendedPanel.ExtendedPanel panelViewMode;
        private System.Windows.Forms.RadioButton radioButtonHoursPerSection;
        private System.Windows.Forms.Label labelStatisticsTypeCaption;
        private NETFlexGrid.NETFlexGrid netFlexGridStatistics;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's components container when called with disposing true, and
            // then defers to the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputLayoutStatisticsForm));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelPresentation = new ExtendedPanel.ExtendedPanel();
            this.labelPresentationCaption = new System.Windows.Forms.Label();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.panelViewMode = new ExtendedPanel.ExtendedPanel();
            this.radioButtonHoursPerSection = new System.Windows.Forms.RadioButton();
            this.labelStatisticsTypeCaption = new System.Windows.Forms.Label();
            this.netFlexGridStatistics = new NETFlexGrid.NETFlexGrid();
            this.panelPresentation.SuspendLayout();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.panelViewMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridStatistics)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "info.png");
            this.imageList1.Images.SetKeyName(1, "deleteico.png");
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
            this.panelPresentation.Location = new System.Drawing.Point(13, 18);
            this.panelPresentation.Name = "panelPresentation";
            this.panelPresentation.ShowCaption = false;
            this.panelPresentation.Size = new System.Drawing.Size(942, 450);
            this.panelPresentation.TabIndex = 15;
            // 
            // labelPresentationCaption
            // 
            this.labelPresentationCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPresentationCaption.Location = new System.Drawing.Point(16, 16);
            this.labelPresentationCaption.Name = "labelPresentationCaption";
            this.labelPresentationCaption.Size = new System.Drawing.Size(168, 16);
            this.labelPresentationCaption.TabIndex = 1;
            this.labelPresentationCaption.Text = "Layout statistics";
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
            this.splitContainerMain.Panel1.Controls.Add(this.panelViewMode);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.netFlexGridStatistics);
            this.splitContainerMain.Panel2.Resize += new System.EventHandler(this.splitContainerMain_Panel2_Resize);
            this.splitContainerMain.Size = new System.Drawing.Size(896, 390);
            this.splitContainerMain.SplitterDistance = 280;
            this.splitContainerMain.TabIndex = 18;
            // 
            // panelViewMode
            // 
            this.panelViewMode.BorderColor = System.Drawing.Color.Gray;
            this.panelViewMode.CaptionColorOne = System.Drawing.Color.White;
            this.panelViewMode.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelViewMode.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelViewMode.CaptionTextColor = System.Drawing.Color.Black;
            this.panelViewMode.Controls.Add(this.radioButtonHoursPerSection);
            this.panelViewMode.Controls.Add(this.labelStatisticsTypeCaption);
            this.panelViewMode.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelViewMode.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelViewMode.Location = new System.Drawing.Point(3, 7);
            this.panelViewMode.Name = "panelViewMode";
            this.panelViewMode.ShowCaption = false;
            this.panelViewMode.Size = new System.Drawing.Size(274, 144);
            this.panelViewMode.TabIndex = 14;
            // 
            // radioButtonHoursPerSection
            // 
            this.radioButtonHoursPerSection.Checked = true;
            this.radioButtonHoursPerSection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonHoursPerSection.Location = new System.Drawing.Point(16, 32);
            this.radioButtonHoursPerSection.Name = "radioButtonHoursPerSection";
            this.radioButtonHoursPerSection.Size = new System.Drawing.Size(155, 24);
            this.radioButtonHoursPerSection.TabIndex = 0;
            this.radioButtonHoursPerSection.TabStop = true;
            this.radioButtonHoursPerSection.Text = "Hours per section";
            this.radioButtonHoursPerSection.CheckedChanged += new System.EventHandler(this.radioButtonHoursPerSection_CheckedChanged);
            // 
            // labelStatisticsTypeCaption
            // 
            this.labelStatisticsTypeCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatisticsTypeCaption.Location = new System.Drawing.Point(16, 16);
            this.labelStatisticsTypeCaption.Name = "labelStatisticsTypeCaption";
            this.labelStatisticsTypeCaption.Size = new System.Drawing.Size(104, 16);
            this.labelStatisticsTypeCaption.TabIndex = 1;
            this.labelStatisticsTypeCaption.Text = "Statistics type";
            // 
            // netFlexGridStatistics
            // 
            this.netFlexGridStatistics.AllowEditing = false;
            this.netFlexGridStatistics.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridStatistics.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridStatistics.AutoAdjustSize = false;
            this.netFlexGridStatistics.AutoClipboard = true;
            this.netFlexGridStatistics.ColumnInfo = resources.GetString("netFlexGridStatistics.ColumnInfo");
            this.netFlexGridStatistics.EnableContextMenu = true;
            this.netFlexGridStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridStatistics.Location = new System.Drawing.Point(3, 7);
            this.netFlexGridStatistics.Name = "netFlexGridStatistics";
            this.netFlexGridStatistics.Rows.Count = 5;
            this.netFlexGridStatistics.Rows.DefaultSize = 19;
            this.netFlexGridStatistics.Size = new System.Drawing.Size(226, 116);
            this.netFlexGridStatistics.StyleInfo = resources.GetString("netFlexGridStatistics.StyleInfo");
            this.netFlexGridStatistics.TabIndex = 4;
            this.netFlexGridStatistics.Visible = false;
            // 
            // OutputLayoutStatisticsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelPresentation);
            this.Name = "OutputLayoutStatisticsForm";
            this.Size = new System.Drawing.Size(966, 471);
            this.panelPresentation.ResumeLayout(false);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.panelViewMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridStatistics)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Caps the grid's size to the right-hand panel whenever that panel resizes.
        /// </summary>
        private void splitContainerMain_Panel2_Resize(object sender, EventArgs e)
        {
            Size chartCaptionSize = ((Panel)sender).ClientSize;
            // The grid's offset is taken off twice to leave an equal margin on both sides. For
            // example, a width of 600 with Left 3 gives a maximum width of 594.
            chartCaptionSize.Height -= netFlexGridStatistics.Top * 2;
            chartCaptionSize.Width -= netFlexGridStatistics.Left * 2;
            netFlexGridStatistics.SetMaximumSize(chartCaptionSize);
            netFlexGridStatistics.OnRowColChanged(0);
        }
    }
}
