/*
 * Turns a simulation layout's periodic section and location statistics into per-area and
 * per-period totals of wait time, work time and activity count, and shows them as a chart or a
 * grid. A full load rebuilds everything: CalculateData fills the lists, FillActivitiesAndSort
 * sorts the areas and names the activities, and ViewResults draws the current choice.
 * ProcessDataRequired instead adds only report periods that arrived since the last update.
 * ViewResults picks one of three view methods by StatisticsType and passes the current grouping,
 * and each view reads the show-mode buttons and list box to choose among four layouts. ExportData
 * steps through all six type and grouping pairs, copies each rendered grid through the clipboard
 * into an Excel sheet, and then restores the screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;

using C1.C1Excel;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// The grid and chart hold only rendered output. Every statistic lives in the lists below, and
    /// each redraw through ViewResults rebuilds grid rows, columns and chart series from those
    /// lists whenever a layout applies.
    /// </summary>
    public class ActivityStatisticsForm : SubScreenBase
    {
        /// <summary>
        /// Chooses which of the three view methods ViewResults calls. The StatisticsType setter
        /// also writes the matching Y axis title, and the Excel export walks through all three
        /// values in turn.
        /// </summary>
        private enum StatisticsTypeEnum { WaitTime, WorkTime, NumberOfActivities };
        /// <summary>
        /// Chooses what the X axis and grid rows stand for. MineArea gives one entry per area in
        /// UniqueAreas. EachActivity gives one entry per activity in "All activities" mode and one
        /// entry per report period in "Show only" mode.
        /// </summary>
        private enum GroupByEnum { EachActivity, MineArea };
        private System.Windows.Forms.RadioButton radioButtonNumberOfActivities;
        public const int SCHEDULED = 0;
        public const int ACTIVE = 1;
        public const int WORK = 2;

        /// <summary>
        /// Area numbers that have at least one aggregated entry, sorted ascending by
        /// FillActivitiesAndSort. Position i is chart X value i + 1 and grid row i + 1 in every
        /// by-area view, and series i in the per-period view.
        /// </summary>
        List<int> UniqueAreas = new List<int>();
        /// <summary>
        /// One entry per (area, activity type, type ID), with TotalTime in hours summed over all
        /// periods. An entry is always looked up before one is added, so keys never repeat, and the
        /// views rely on that when they stop at the first match. An empty list means nothing is
        /// shown at all.
        /// </summary>
        private List<SimDataStorage.ActivityTimeInfo> WaitTimesPerArea;
        /// <summary>
        /// Work hours per (area, activity type, type ID), summed over all periods and keyed like
        /// WaitTimesPerArea. Only the section pass fills it, so location data never adds to it. It
        /// feeds the work-time views grouped by area and by activity.
        /// </summary>
        private List<SimDataStorage.ActivityTimeInfo> WorkTimesPerArea;
        /// <summary>
        /// Keyed like the wait list, but TotalTime is a count of finished activities over all
        /// periods and ValueDataList holds the count per period. This one list therefore serves
        /// both the by-area views and the per-period view.
        /// </summary>
        private List<SimDataStorage.ActivityTimeInfo> DoneActivitiesPerArea;
        /// <summary>
        /// Wait time in hours per (area, activity type, type ID) for each report period, indexed by
        /// period in ValueDataList. Only the per-period view of a single activity uses it.
        /// </summary>
        private List<SimDataStorage.ActivityTimeInfo> WaitTimesForActivities;
        /// <summary>
        /// Work hours for each report period per (area, activity type, type ID), indexed by period
        /// in ValueDataList. The per-period work view of a single activity is its only reader.
        /// </summary>
        private List<SimDataStorage.ActivityTimeInfo> WorkTimesForActivities;
        /// <summary>
        /// Activities of the layout sorted by name, giving the series order in the stacked by-area
        /// view and the row order in the by-activity view. It is assigned only in
        /// FillActivitiesAndSort. The views never read it while WaitTimesPerArea is empty, which
        /// holds until a layout with data has been loaded.
        /// </summary>
        private List<ActivityTypeInfo> uniqueActivities;

        /// <summary>
        /// Series colours, always indexed modulo the array length so that more series than colours
        /// wrap around.
        /// </summary>
        private Color[] AllColors = { Color.FromKnownColor(KnownColor.Firebrick), Color.FromKnownColor(KnownColor.DarkGray), Color.FromKnownColor(KnownColor.BlueViolet), Color.FromKnownColor(KnownColor.ForestGreen), Color.FromKnownColor(KnownColor.Aqua), Color.FromKnownColor(KnownColor.Brown), Color.FromKnownColor(KnownColor.BurlyWood), Color.FromKnownColor(KnownColor.CadetBlue), Color.FromKnownColor(KnownColor.Chartreuse), Color.FromKnownColor(KnownColor.Chocolate), Color.FromKnownColor(KnownColor.Coral), Color.FromKnownColor(KnownColor.Cornsilk), Color.FromKnownColor(KnownColor.DarkKhaki), Color.FromKnownColor(KnownColor.DarkOrange), Color.FromKnownColor(KnownColor.ForestGreen), Color.FromKnownColor(KnownColor.Gold), Color.FromKnownColor(KnownColor.IndianRed) };
        /// <summary>
        /// Backing field of StatisticsType. Only the setter writes it, and ViewResults and
        /// ExportData read it through the property.
        /// </summary>
        private StatisticsTypeEnum statisticsType;
        /// <summary>
        /// Starts as MineArea to match the designer's checked "Each area" button; statisticsType
        /// starts as WaitTime for the same reason. The setters only react to changes, so the
        /// designer's initial Checked states change nothing here.
        /// </summary>
        private GroupByEnum groupBy = GroupByEnum.MineArea;

        private ExtendedPanel.ExtendedPanel panelStatisticsType;
        /// <summary>
        /// Despite its "Total time" text, this button selects the WorkTime statistics through its
        /// CheckedChanged handler.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonTotalTime;
        private System.Windows.Forms.RadioButton radioButtonWaitTime;
        private System.Windows.Forms.Label labelStatisticsTypeCaption;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Checked at start, which matches the initial MineArea value of groupBy.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonGroupEachArea;
        private System.Windows.Forms.RadioButton radioButtonGroupType;
        private ExtendedPanel.ExtendedPanel panelViewMode;
        private ExtendedPanel.ExtendedPanel panelPresentation;
        private ExtendedPanel.ExtendedPanel panelGroupBy;
        /// <summary>
        /// Checking this button enables the list box and draws only the selected activity.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonShowOnly;
        /// <summary>
        /// Holds ActivityTypeInfo items that FillActivitiesAndSort adds. Its SelectedIndex picks
        /// the activity in "Show only" mode, and it also indexes AllColors for the single by-area
        /// series.
        /// </summary>
        private System.Windows.Forms.ListBox listBoxActivityTypes;
        /// <summary>
        /// One chart object serves every layout. On each call, every view resets the chart type, Y
        /// auto scaling, series list and X labels before it draws.
        /// </summary>
        private NETChart.NETChart netChartActivityWaitTimes;
        /// <summary>
        /// Row 0 is the header row and column 0 holds the row captions. Each view therefore writes
        /// its data from row Rows.Fixed and column 1, and the export starts its copy at row 1 and
        /// column 1.
        /// </summary>
        private NETFlexGrid.NETFlexGrid tableActivityData;
        /// <summary>
        /// Checked at start, so the first draw shows all activities.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonViewAll;
        /// <summary>
        /// Checked at start, so LoadData shows the chart rather than the grid.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonChart;
        private System.Windows.Forms.RadioButton radioButtonTable;
        private System.Windows.Forms.Label labelViewModeCaption;
        /// <summary>
        /// Its Resize event drives the grid sizing in panelMain2_Resize.
        /// </summary>
        private System.Windows.Forms.Panel panelMain2;
        private System.Windows.Forms.Label labelPresentationCaption;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent must come first because Init and LoadData both use the chart and
        /// grid it creates.
        /// </summary>
        public ActivityStatisticsForm( ModelDataHolder modelData )
            : base( FormTypeEnum.OutputActivities )
        {
            InitializeComponent();

            subScreenType = SubScreenTypeEnum.Out;
            mode = SubScreenModeEnum.TabPage;

            Init();

            // The constructor calls LoadData, so a form built while results already exist shows
            // them at once. This is the same path that a later full reload takes.
            LoadData( modelData );
        }

        /// <summary>
        /// Applies the shared background colours, the header row height, and the localized chart
        /// header and screen name. It only styles controls and reads no statistics, so it can run
        /// before LoadData.
        /// </summary>
        private void Init()
        {
            // The form and main panel take the general background colour. The presentation panel
            // and chart take the frame colour from the same DataStorage singleton.
            BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            panelMain2.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            panelPresentation.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
            netChartActivityWaitTimes.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

            // Row 0 is the fixed header row; it is made taller to fit the column captions.
            tableActivityData.Rows[0].Height = 30;

            // MainForm.rm supplies localized strings here. It also supplies the built-in activity
            // names elsewhere in this class.
            netChartActivityWaitTimes.Header.Text = MainForm.rm.GetString( "ActivityStatisticsForm_Chart_Header_Text" );

            // formName is also the name of the Excel sheet that ExportData creates or reuses.
            formName = MainForm.rm.GetString( "ActivityStatisticsForm_Text" );
            // Set directly because statisticsType starts as WaitTime and the StatisticsType setter
            // writes the axis title only when the value changes.
            netChartActivityWaitTimes.ChartArea.AxisY.Text = "Wait times (h)";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Standard dispose pattern. Managed components are released only when disposing is
            // true, and the base class is told to dispose afterwards in both cases.
            if( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// A full rebuild: every statistics list is replaced, not added to.
        /// </summary>
        public override void LoadData( ModelDataHolder modelData )
        {
            // The base call comes first, because CalculateData and the views read ModelData and
            // ReportPeriodsAvailable.
            base.LoadData( modelData );

            // CalculateData must run before FillActivitiesAndSort, which sorts the areas
            // CalculateData appended. Both must run before ViewResults, which indexes
            // uniqueActivities and UniqueAreas.
            CalculateData();
            FillActivitiesAndSort();

            ViewResults();

            // Only the wait-time list decides whether anything is shown. ViewResults returns early
            // on the same test, so without this the chart and table would keep stale content.
            if( WaitTimesPerArea.Count == 0 )
            {
                netChartActivityWaitTimes.Visible = false;
                tableActivityData.Visible = false;
            }
            else
            {
                // Exactly one of the chart and the grid is shown, following the Chart button.
                // Chart and Table sit directly in the same panel, so they form one radio group and
                // Table is the complement of Chart.
                netChartActivityWaitTimes.Visible = radioButtonChart.Checked;
                tableActivityData.Visible = !radioButtonChart.Checked;
            }
        }

        #region ExportData
        /// <summary>
        /// Writes six blocks stacked down one sheet named after the screen: wait time, total time
        /// and number of activities, each by area and then by activity. Each block is made by
        /// rendering the grid, copying its body to the clipboard and pasting it into the sheet.
        /// After the first clipboard failure the remaining blocks are skipped. The return value
        /// follows only the collected error text, so false means a clipboard failure or another
        /// error during the export. Other export
        /// types write nothing and return true.
        /// </summary>
        public override bool ExportData( ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error )
        {
            // Starts empty and collects one line per failure. The return value at the end depends
            // only on whether it is still empty.
            error = "";
            switch (exportInfo.ExportType)
            {
                case ExportToExcelInfo.ExportTypeEnum.ExportResultsToExcel:
                    // Bottom-right cell of the latest pasted block. It stays at (0, 0) when the
                    // first copy fails, and the final column fit then covers only column 0.
                    Point cellStart = Point.Empty;
                    // End of the previous block. Before each later block it is copied from
                    // cellStart, so that block's spacer, caption and data rows can be placed below
                    // it.
                    Point last = Point.Empty;
                    // Receives the copy error text that goes into the error message.
                    string cbError = null;
                    // The visible statistics type and grouping are saved here so the finally block
                    // can put the screen back after the six passes overwrite them. Show mode and
                    // the list box selection are never switched, so every block follows the
                    // current "All activities" or "Show only" choice.
                    ActivityStatisticsForm.StatisticsTypeEnum lastStatisticsType = StatisticsType;
                    ActivityStatisticsForm.GroupByEnum lastGroupBy = GroupBy;
                    // Set from the first rendered grid. It is then reused as the merge width for
                    // every caption row and as the right edge of the styled range in the
                    // by-activity blocks.
                    int maxColumnIndex = -1;
                    // Becomes false on the first clipboard failure or exception. Each later block
                    // checks it before it renders anything.
                    bool bResult = true;
                    // Reused for every merge, clear and style range below.
                    XLCellRange mcr = null;
                    try
                    {
                        // When fileObject has another type, this cast throws. The catch below
                        // turns that into an export error, and the finally block still restores
                        // the view.
                        C1XLBook book = (C1XLBook) fileObject;
                        XLSheet sheet = null;
                        // An existing sheet of the same name is reused, not replaced. That is why
                        // the blocks below clear old merges, formulas and values before pasting.
                        if (book.Sheets.Contains(formName))
                        {
                            sheet = book.Sheets[formName];
                        }
                        else
                        {
                            sheet = book.Sheets.Add(formName);
                        }


                        // One style carrying the export background colour is applied to each
                        // pasted data block.
                        XLStyle style = new XLStyle(sheet.Book);
                        style.BackColor = exportInfo.BackColor;


                        #region WaitTimes per areas
                        // Setting StatisticsType redraws at once, but with whatever grouping is
                        // still current, because only that setter calls ViewResults. GroupBy is
                        // changed after it, and the explicit ViewResults below is the draw whose
                        // grid is copied. Every block keeps this order.
                        StatisticsType = ActivityStatisticsForm.StatisticsTypeEnum.WaitTime;
                        GroupBy = ActivityStatisticsForm.GroupByEnum.MineArea;
                        ViewResults();

                        // Width of the first grid, which is the caption column plus one column per
                        // series. The caption rows of all six blocks are merged across this width.
                        // Example: four activities in the stacked view give five grid columns and
                        // maxColumnIndex 4.
                        maxColumnIndex = tableActivityData.Cols.Count - 1;

                        // rows holds the by-area grid height and activityRows the by-activity
                        // height. Each later block clears old merges over the height that matches
                        // its grouping.
                        int activityRows, rows;
                        // Row count of the by-area grid including its header. It is reused for the
                        // work-time and count blocks by area, which have the same number of area
                        // rows.
                        rows = tableActivityData.Rows.Count;
                        // Stays 0 until the by-activity wait block succeeds. If that block fails,
                        // bResult already stops every block that would use this value.
                        activityRows = 0;

                        // Starts at row 1 and column 1, so the fixed header row and the caption
                        // column are left out of the selection. Whatever CopyWithHeaders puts on
                        // the clipboard is what PasteData writes.
                        CellRange cr = tableActivityData.GetCellRange(1, 1, tableActivityData.Rows.Count - 1, tableActivityData.Cols.Count - 1);
                        tableActivityData.Select(cr);
                        if (tableActivityData.CopyWithHeaders(out cbError) == false)
                        {
                            // Names the window holding the clipboard open, or "None" when the
                            // helper returns null, so the message shows what blocked the copy.
                            string whoHaveClipboardLocked = ClipboardUtil.GetOpenClipboardWindowText();
                            error += String.Format("Clipboard error:{0}. Lock from:{1}\n", cbError, (whoHaveClipboardLocked == null ? "None" : whoHaveClipboardLocked));
                            // Clearing bResult skips every remaining block. When this first copy
                            // fails, the main caption rows are not written either.
                            bResult = false;
                        }
                        else
                        {
                            // Sheet rows 0 and 1 hold the main caption and the block caption, and
                            // the first block's data starts at row 2.
                            mcr = new XLCellRange(sheet, 0, 0, 0, maxColumnIndex);
                            // Merged over columns 0 to maxColumnIndex. With maxColumnIndex 4, the
                            // main caption spans five sheet columns.
                            sheet.MergedCells.Add(mcr);
                            mcr.Style = exportInfo.StyleCaption;
                            // The main caption text is fixed and written into the first cell of
                            // the merged row.
                            sheet[0, 0].Value = "New setup";

                            // Row 1 is merged across the same width and holds the first block's
                            // caption.
                            mcr = new XLCellRange(sheet, 1, 1, 0, maxColumnIndex);
                            sheet.MergedCells.Add(mcr);
                            mcr.Style = exportInfo.StyleCaption2;
                            sheet[1, 0].Value = "Wait time, each area";

                            // Merges left by an earlier export into a reused sheet are removed
                            // over rows 2 to 2 + rows, where the data will go.
                            mcr = new XLCellRange(sheet, 2, 2 + rows, 0, maxColumnIndex);
                            RemoveMergedCellsWithinRange(sheet, mcr);

                            // The returned point is used as the bottom-right cell of the pasted
                            // block, with Y as its last row and X as its last column. Every later
                            // block is placed from it.
                            cellStart = PasteData(sheet, 2, 0, null, true);
                            // The background style covers exactly the pasted rectangle, from row 2
                            // and column 0 to the corner that PasteData returned.
                            XLCellRange range = new XLCellRange(sheet, 2, cellStart.Y, 0, cellStart.X);
                            range.Style = style;
                        }

                        #endregion

                        #region WaitTimes for activities

                        // Runs only when every earlier block succeeded.
                        if (bResult)
                        {
                            // Each later block takes three rows after the previous one: a blank
                            // caption-styled spacer at last.Y + 1, the block caption at last.Y + 2
                            // and the data from last.Y + 3. Example: if the previous block ended
                            // on row 9, the spacer is row 10, the caption is row 11 and the data
                            // starts at row 12.
                            last = cellStart;

                            // The type is already WaitTime from the first block, so the setter
                            // does nothing and the explicit ViewResults below is the only redraw.
                            StatisticsType = ActivityStatisticsForm.StatisticsTypeEnum.WaitTime;
                            // Switching to EachActivity only rotates the X labels to 45 degrees.
                            // The next call rebuilds the grid.
                            GroupBy = ActivityStatisticsForm.GroupByEnum.EachActivity;
                            ViewResults();

                            // The range is recomputed because the by-activity grid has different
                            // row and column counts from the by-area grid.
                            cr = tableActivityData.GetCellRange(1, 1, tableActivityData.Rows.Count - 1, tableActivityData.Cols.Count - 1);
                            tableActivityData.Select(cr);
                            if (tableActivityData.CopyWithHeaders(out cbError) == false)
                            {
                                string whoHaveClipboardLocked = ClipboardUtil.GetOpenClipboardWindowText();
                                error += String.Format("Clipboard error:{0}. Lock from:{1}\n", cbError, (whoHaveClipboardLocked == null ? "None" : whoHaveClipboardLocked));
                                bResult = false;
                            }
                            else
                            {
                                // Data rows of the by-activity grid, one per activity when all
                                // activities are shown. It is reused to clear merges for the other
                                // two by-activity blocks.
                                activityRows = tableActivityData.Rows.Count - 1;

                                // Clears old merges over activityRows rows, starting at the
                                // spacer. Example: with last.Y 9 and four activity rows, rows 10
                                // to 13 are cleared.
                                mcr = new XLCellRange(sheet, last.Y + 1, last.Y + activityRows, 0, maxColumnIndex);
                                RemoveMergedCellsWithinRange(sheet, mcr);


                                // The spacer row is merged and given the main caption style, so
                                // the blocks on the sheet are visibly separated.
                                mcr = new XLCellRange(sheet, last.Y + 1, last.Y + 1, 0, maxColumnIndex);
                                sheet.MergedCells.Add(mcr);
                                mcr.Style = exportInfo.StyleCaption;
                                // Writing an empty value clears any text an earlier export left in
                                // the spacer row.
                                sheet[last.Y + 1 , 0].Value = "";

                                mcr = new XLCellRange(sheet, last.Y + 2, last.Y + 2, 0, maxColumnIndex);
                                sheet.MergedCells.Add(mcr);
                                mcr.Style = exportInfo.StyleCaption2;
                                sheet[last.Y + 2, 0].Value = "Wait time, each activity";

                                // Failures while clearing old formulas and values are ignored, and
                                // the paste below runs either way.
                                try
                                {
                                    // Covers Rows.Count rows from the first data row. Example: a
                                    // grid of 5 rows with last.Y 9 clears rows 12 to 16.
                                    mcr = new XLCellRange(sheet, last.Y + 3, last.Y + 3 + tableActivityData.Rows.Count - 1, 0, maxColumnIndex);
                                    ClearFormulas(sheet, mcr);
                                    // Assigning an empty value to the whole range wipes any values
                                    // an earlier export left there.
                                    mcr.Value = "";
                                }
                                catch
                                {
                                }

                                // Pasted at column 0 of the first row after the caption. The
                                // returned corner becomes the starting point of the next block.
                                cellStart = PasteData(sheet, last.Y + 3, 0, null, true);
                                // Styled up to maxColumnIndex, the width of the first block,
                                // rather than up to the returned column.
                                mcr = new XLCellRange(sheet, last.Y + 3, cellStart.Y, 0, maxColumnIndex);
                                mcr.Style = style;
                            }
                        }

                        #endregion

                        #region WorkTimes per area
                        // Third block: work time by area.
                        if (bResult)
                        {
                            last = cellStart;


                            // This changes the type from WaitTime, so the setter sets the
                            // work-time axis title and redraws once with the EachActivity grouping
                            // that is still current. The draw after the grouping change below
                            // replaces it.
                            StatisticsType = ActivityStatisticsForm.StatisticsTypeEnum.WorkTime;
                            // Going back to MineArea resets the X label rotation to horizontal.
                            GroupBy = ActivityStatisticsForm.GroupByEnum.MineArea;
                            ViewResults();


                            cr = tableActivityData.GetCellRange(1, 1, tableActivityData.Rows.Count - 1, tableActivityData.Cols.Count - 1);
                            tableActivityData.Select(cr);
                            if (tableActivityData.CopyWithHeaders(out cbError) == false)
                            {
                                string whoHaveClipboardLocked = ClipboardUtil.GetOpenClipboardWindowText();
                                error += String.Format("Clipboard error:{0}. Lock from:{1}\n", cbError, (whoHaveClipboardLocked == null ? "None" : whoHaveClipboardLocked));
                                bResult = false;
                            }
                            else
                            {
                                // Uses rows, the by-area height measured in the first block. The
                                // area count is the same because all three by-area views take
                                // their rows from UniqueAreas.
                                mcr = new XLCellRange(sheet, last.Y + 1, last.Y + rows, 0, maxColumnIndex);
                                RemoveMergedCellsWithinRange(sheet, mcr);

                                mcr = new XLCellRange(sheet, last.Y + 1, last.Y + 1, 0, maxColumnIndex);
                                sheet.MergedCells.Add(mcr);
                                mcr.Style = exportInfo.StyleCaption;
                                sheet[last.Y + 1, 0].Value = "";

                                mcr = new XLCellRange(sheet, last.Y + 2, last.Y + 2, 0, maxColumnIndex);
                                sheet.MergedCells.Add(mcr);
                                mcr.Style = exportInfo.StyleCaption2;
                                // On the sheet the work-time statistic is called total time,
                                // matching the text of the Total time radio button.
                                sheet[last.Y + 2, 0].Value = "Total time, each area";

                                // Pasted after the spacer and caption. cellStart now marks the end
                                // of this block.
                                cellStart = PasteData(sheet, last.Y + 3, 0, null, true);
                                XLCellRange ccRange = new XLCellRange(sheet, last.Y + 3, cellStart.Y, 0, cellStart.X);
                                ccRange.Style = style;
                            }
                        }

                        #endregion

                        #region WorkTimes per activity
                        // Fourth block: work time by activity.
                        if (bResult)
                        {
                            last = cellStart;

                            // The type is already WorkTime, so only the explicit ViewResults below
                            // redraws.
                            StatisticsType = ActivityStatisticsForm.StatisticsTypeEnum.WorkTime;
                            GroupBy = ActivityStatisticsForm.GroupByEnum.EachActivity;
                            ViewResults();

                            cr = tableActivityData.GetCellRange(1, 1, tableActivityData.Rows.Count - 1, tableActivityData.Cols.Count - 1);
                            tableActivityData.Select(cr);
                            if (tableActivityData.CopyWithHeaders(out cbError) == false)
                            {
                                string whoHaveClipboardLocked = ClipboardUtil.GetOpenClipboardWindowText();
                                error += String.Format("Clipboard error:{0}. Lock from:{1}\n", cbError, (whoHaveClipboardLocked == null ? "None" : whoHaveClipboardLocked));
                                bResult = false;
                            }
                            else
                            {
                                // Old merges are cleared over the by-activity height that was
                                // measured in the second block.
                                mcr = new XLCellRange(sheet, last.Y + 1, last.Y + activityRows, 0, maxColumnIndex);
                                RemoveMergedCellsWithinRange(sheet, mcr);


                                mcr = new XLCellRange(sheet, last.Y + 1, last.Y + 1, 0, maxColumnIndex);
                                sheet.MergedCells.Add(mcr);
                                mcr.Style = exportInfo.StyleCaption;
                                sheet[last.Y + 1, 0].Value = "";

                                mcr = new XLCellRange(sheet, last.Y + 2, last.Y + 2, 0, maxColumnIndex);
                                sheet.MergedCells.Add(mcr);
                                mcr.Style = exportInfo.StyleCaption2;
                                sheet[last.Y + 2, 0].Value = "Total time, each activity";

                                cellStart = PasteData(sheet, last.Y + 3, 0, null, true);

                                // As in the other by-activity blocks, the style spans to
                                // maxColumnIndex.
                                mcr = new XLCellRange(sheet, last.Y + 3, cellStart.Y, 0, maxColumnIndex);
                                mcr.Style = style;
                            }
                        }
                        #endregion

                        #region # of activities per area
                        // Fifth block: activity counts by area.
                        if (bResult)
                        {
                            last = cellStart;

                            // The type change makes the setter set the count axis title and redraw
                            // with EachActivity grouping, before the grouping below is applied.
                            StatisticsType = ActivityStatisticsForm.StatisticsTypeEnum.NumberOfActivities;
                            GroupBy = ActivityStatisticsForm.GroupByEnum.MineArea;

                            // This draw builds the count grid by area that is copied below. Its
                            // value columns are whole-number N0 columns.
                            ViewResults();

                            cr = tableActivityData.GetCellRange(1, 1, tableActivityData.Rows.Count - 1, tableActivityData.Cols.Count - 1);
                            tableActivityData.Select(cr);
                            if (tableActivityData.CopyWithHeaders(out cbError) == false)
                            {
                                string whoHaveClipboardLocked = ClipboardUtil.GetOpenClipboardWindowText();
                                error += String.Format("Clipboard error:{0}. Lock from:{1}\n", cbError, (whoHaveClipboardLocked == null ? "None" : whoHaveClipboardLocked));
                                bResult = false;
                            }
                            else
                            {
                                // Uses the same by-area height as the other by-area blocks.
                                mcr = new XLCellRange(sheet, last.Y + 1, last.Y + rows, 0, maxColumnIndex);
                                RemoveMergedCellsWithinRange(sheet, mcr);


                                mcr = new XLCellRange(sheet, last.Y + 1, last.Y + 1, 0, maxColumnIndex);
                                sheet.MergedCells.Add(mcr);
                                mcr.Style = exportInfo.StyleCaption;
                                sheet[last.Y + 1, 0].Value = "";

                                mcr = new XLCellRange(sheet, last.Y + 2, last.Y + 2, 0, maxColumnIndex);
                                sheet.MergedCells.Add(mcr);
                                mcr.Style = exportInfo.StyleCaption2;
                                sheet[last.Y + 2, 0].Value = "# of activities, each area";

                                cellStart = PasteData(sheet, last.Y + 3, 0, null, true);
                                XLCellRange xlAlast = new XLCellRange(sheet, last.Y + 3, cellStart.Y, 0, cellStart.X);
                                xlAlast.Style = style;
                            }
                        }
                        #endregion

                        #region # of activities per activity
                        // Last block: activity counts by activity.
                        if (bResult)
                        {
                            last = cellStart;

                            // The type is already NumberOfActivities, so the setter does not
                            // redraw.
                            StatisticsType = ActivityStatisticsForm.StatisticsTypeEnum.NumberOfActivities;
                            GroupBy = ActivityStatisticsForm.GroupByEnum.EachActivity;
                            // In this layout the single value column is captioned "#" instead of
                            // "Time (h)".
                            ViewResults();

                            cr = tableActivityData.GetCellRange(1, 1, tableActivityData.Rows.Count - 1, tableActivityData.Cols.Count - 1);
                            tableActivityData.Select(cr);
                            if (tableActivityData.CopyWithHeaders(out cbError) == false)
                            {
                                string whoHaveClipboardLocked = ClipboardUtil.GetOpenClipboardWindowText();
                                error += String.Format("Clipboard error:{0}. Lock from:{1}\n", cbError, (whoHaveClipboardLocked == null ? "None" : whoHaveClipboardLocked));
                                bResult = false;
                            }
                            else
                            {
                                mcr = new XLCellRange(sheet, last.Y + 1, last.Y + activityRows, 0, maxColumnIndex);
                                RemoveMergedCellsWithinRange(sheet, mcr);

                                mcr = new XLCellRange(sheet, last.Y + 1, last.Y + 1, 0, maxColumnIndex);
                                sheet.MergedCells.Add(mcr);
                                mcr.Style = exportInfo.StyleCaption;
                                sheet[last.Y + 1, 0].Value = "";

                                mcr = new XLCellRange(sheet, last.Y + 2, last.Y + 2, 0, maxColumnIndex);
                                sheet.MergedCells.Add(mcr);
                                mcr.Style = exportInfo.StyleCaption2;
                                sheet[last.Y + 2, 0].Value = "# of activties, each activity";


                                cellStart = PasteData(sheet, last.Y + 3, 0, null, true);
                                XLCellRange xlAlast2 = new XLCellRange(sheet, last.Y + 3, cellStart.Y, 0, maxColumnIndex);
                                xlAlast2.Style = style;
                            }
                        }

                        #endregion

                        // Column widths are fitted up to the right edge of the last pasted block.
                        AutoSizeColumns(sheet, 0, cellStart.X);
                    }
                    catch (Exception ex)
                    {
                        // An exception ends the try at once, so no later block runs. Its message
                        // is added to error, and the finally block restores the view.
                        error += String.Format("Export error:{0}\n", ex.Message);
                        bResult = false;
                    }
                    finally
                    {
                        // restore original enums
                        StatisticsType = lastStatisticsType;
                        GroupBy = lastGroupBy;
                        // Needed because the GroupBy setter never redraws and the StatisticsType
                        // setter redraws only when the value actually changes. Restoring just the
                        // grouping would otherwise leave the grid and chart showing the last
                        // exported block.
                        ViewResults();
                    }

                    break;
            }

            if (String.IsNullOrEmpty(error))
                return true;
            else return false;
        }
        #endregion

        /// <summary>
        /// Adds the report periods that arrived since the last update to the existing totals
        /// instead of rebuilding them. Only the section pass runs here; the wait times of dig and
        /// loading locations in CalculateData are read only on a full load.
        /// </summary>
        protected override void ProcessDataRequired()
        {
            // Processes periods UnprocessedDataFromPeriod to LastReceivedPeriodData inclusive. For
            // example, 3 and 5 process periods 3, 4 and 5, and nothing runs when the first is
            // larger. All values are added with +=, so a period must pass through this loop only
            // once or its values count twice.
            for (int period = LastReceivedPeriodData, i = UnprocessedDataFromPeriod; i <= period; ++i)
            {
                CalculateDataForOnePeriod(i);
            }

            // Re-sorts UniqueAreas and rebuilds uniqueActivities, because the period pass may have
            // appended areas out of order.
            FillActivitiesAndSort();

            // Redraws with the current choice so the newly added periods appear at once.
            ViewResults();

            // Uses the same empty test as LoadData, so a layout that still has no wait entries
            // stays hidden.
            if (WaitTimesPerArea.Count == 0)
            {
                netChartActivityWaitTimes.Visible = false;
                tableActivityData.Visible = false;
            }
            else
            {
                netChartActivityWaitTimes.Visible = radioButtonChart.Checked;
                tableActivityData.Visible = !radioButtonChart.Checked;
            }
            
            // The base class is called only after the lists, the sort and the display have been
            // updated.
            base.ProcessDataRequired();
        }

        /// <summary>
        /// Fills the grid and chart for wait times. Data is built as waitTimes[series][parameter]:
        /// grid rows are parameters, grid columns are series, and chart X is the parameter index +
        /// 1. There are four layouts: all activities by area (stacked bars, one series per
        /// activity), all activities by activity (one bar series summed over areas), one activity
        /// by area (one bar series), and one activity per report period (one line per area).
        /// </summary>
        private void ViewWaitTimeResult( GroupByEnum groupBy )
        {
            // i, j and k are shared by all loops. In the per-period layout, k keeps its value
            // after the search loop ends.
            int i, j, k;

            int[] periods;
            // Jagged array indexed as waitTimes[series][parameter]. It stays null when no layout
            // branch runs.
            double[][] waitTimes = null;
            // Stays 0 when no branch assigns it, and the check below then skips all grid and
            // series output.
            int parameterCount = 0;
            // Defaults to one series. The stacked and per-period layouts replace it.
            int seriesCount = 1;
            SimDataStorage.ActivityTimeInfo timeInfo = null;
            ActivityTypeInfo actInfo = default(ActivityTypeInfo);
            // Reset to bars on every call. Only the per-period layout switches to a line plot
            // below.
            netChartActivityWaitTimes.ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Bar;
            // Series names, used as grid column captions and legend labels. It stays null in the
            // all-activities-by-activity layout.
            string[] areas = null;
            // Running sum used only to set the Y maximum of the stacked layout.
            double maxValue = 0;

            // Auto scaling is switched back on for every layout except the stacked one, which sets
            // its own maximum below.
            netChartActivityWaitTimes.ChartArea.AxisY.AutoMax = true;
            try
            {
                // The two show-mode buttons share the same panel and form one radio group, so this
                // chooses between all activities and the single selected one.
                if (radioButtonViewAll.Checked)
                {
                    #region Show all activities / vehicles
                    switch (groupBy)
                    {
                        case ActivityStatisticsForm.GroupByEnum.MineArea:
                            {
                                // Turned off so that the fixed maximum set after the loops takes
                                // effect.
                                netChartActivityWaitTimes.ChartArea.AxisY.AutoMax = false;
                                netChartActivityWaitTimes.Legend.Visible = true;
                                // Stacking piles each activity's wait on top of the others within
                                // an area's bar.
                                netChartActivityWaitTimes.ChartGroups.Group0.Stacked = true;
                                tableActivityData.Cols[0].Caption = "Area";

                                // Parameters are areas, one bar per area. Series are activities in
                                // name order.
                                parameterCount = UniqueAreas.Count;
                                seriesCount = uniqueActivities.Count;
                                areas = new string[seriesCount];
                                waitTimes = new double[seriesCount][];

                                for (i = 0; i < waitTimes.Length; ++i)
                                {
                                    // Series i is activity i in uniqueActivities, so its colour is
                                    // AllColors[i % AllColors.Length].
                                    actInfo = (ActivityTypeInfo)uniqueActivities[i];
                                    waitTimes[i] = new double[parameterCount];

                                    for (j = 0; j < parameterCount; ++j)
                                    {
                                        for (k = 0; k < this.WaitTimesPerArea.Count; ++k)
                                        {
                                            timeInfo = this.WaitTimesPerArea[k];
                                            if (timeInfo.ActivityType == (int)actInfo.ActivityType &&
                                                timeInfo.ActivityTypeID == actInfo.ActivityTypeID && timeInfo.Area == UniqueAreas[j])
                                            {
                                                // Stops at the first match because each (type, ID,
                                                // area) occurs only once in WaitTimesPerArea.
                                                waitTimes[i][j] = timeInfo.TotalTime;
                                                // Each total is cut to whole hours before it is
                                                // summed. Example: 2.7 h and 3.9 h add 2 + 3 = 5, so
                                                // the axis maximum becomes 15.
                                                maxValue += (int)timeInfo.TotalTime;
                                                break;
                                            }
                                        }
                                    }
                                    // The activity name becomes the column caption and legend
                                    // label of series i.
                                    areas[i] = actInfo.ActivityName;
                                }
                                // maxValue sums every matched entry across all areas and
                                // activities, not each stack separately.
                                netChartActivityWaitTimes.ChartArea.AxisY.Max = (int)maxValue + 10;
                                break;
                            }
                        case ActivityStatisticsForm.GroupByEnum.EachActivity:
                            {
                                // A single series needs no legend.
                                netChartActivityWaitTimes.Legend.Visible = false;
                                netChartActivityWaitTimes.ChartGroups.Group0.Stacked = false;
                                tableActivityData.Cols[0].Caption = "Activity";

                                // One bar per activity, in the same name order as the series of
                                // the stacked view.
                                parameterCount = uniqueActivities.Count;
                                seriesCount = 1;
                                waitTimes = new double[seriesCount][];

                                // This loop runs once, for the single series.
                                for (i = 0; i < waitTimes.Length; ++i)
                                {
                                    waitTimes[i] = new double[parameterCount];

                                    for (j = 0; j < parameterCount; ++j)
                                    {
                                        // Here actInfo changes per bar rather than per series.
                                        actInfo = (ActivityTypeInfo)uniqueActivities[j];
                                        for (k = 0; k < this.WaitTimesPerArea.Count; ++k)
                                        {
                                            timeInfo = this.WaitTimesPerArea[k];
                                            // Adds the entry of every area for this activity, so
                                            // each bar is the activity's wait over the whole mine.
                                            if (timeInfo.ActivityType == (int)actInfo.ActivityType &&
                                                timeInfo.ActivityTypeID == actInfo.ActivityTypeID)
                                            {
                                                waitTimes[i][j] += timeInfo.TotalTime;
                                            }
                                        }
                                    }

                                }
                                break;
                            }
                        default:
                            break;
                    }
                    #endregion
                }
                else
                {
                    #region Show only one activity / vehicle
                    // In "Show only" mode with no selection, parameterCount stays 0. The series
                    // list is still cleared below, but the grid keeps its previous rows and
                    // columns. The list box allows several selected items, and only SelectedIndex,
                    // the lowest selected index, is shown.
                    if (listBoxActivityTypes.SelectedIndex >= 0)
                    {
                        // The list box holds copies made in FillActivitiesAndSort, so matching is
                        // by activity type and type ID, never by reference.
                        actInfo = (ActivityTypeInfo)listBoxActivityTypes.Items[listBoxActivityTypes.SelectedIndex];
                        // actInfo is fixed to the selected activity for both groupings below.
                        switch (groupBy)
                        {
                            case ActivityStatisticsForm.GroupByEnum.MineArea:
                                {
                                    netChartActivityWaitTimes.Legend.Visible = false;
                                    netChartActivityWaitTimes.ChartGroups.Group0.Stacked = false;
                                    tableActivityData.Cols[0].Caption = "Area";

                                    // One value per area for the selected activity. Areas without
                                    // an entry for it stay 0.
                                    parameterCount = UniqueAreas.Count;
                                    seriesCount = 1;
                                    waitTimes = new double[seriesCount][];

                                    for (i = 0; i < waitTimes.Length; ++i)
                                    {
                                        waitTimes[i] = new double[parameterCount];

                                        for (j = 0; j < parameterCount; ++j)
                                        {
                                            for (k = 0; k < this.WaitTimesPerArea.Count; ++k)
                                            {
                                                timeInfo = this.WaitTimesPerArea[k];
                                                if (timeInfo.ActivityType == (int)actInfo.ActivityType &&
                                                    timeInfo.ActivityTypeID == actInfo.ActivityTypeID && timeInfo.Area == UniqueAreas[j])
                                                {
                                                    // Stops at the first match, because keys are unique
                                                    // in WaitTimesPerArea.
                                                    waitTimes[i][j] = timeInfo.TotalTime;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                            case ActivityStatisticsForm.GroupByEnum.EachActivity:
                                {
                                    // An XY plot, so each area becomes a line across report
                                    // periods. X values 1..n are labelled with period captions by
                                    // PrintPeriodCaptions.
                                    netChartActivityWaitTimes.ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.XYPlot;
                                    netChartActivityWaitTimes.Legend.Visible = true;
                                    netChartActivityWaitTimes.ChartGroups.Group0.Stacked = false;
                                    // Grid rows are report periods, so the row-caption column is
                                    // labelled "Date".
                                    tableActivityData.Cols[0].Caption = "Date";

                                    // One row and one X value per report period. This gives the
                                    // grid the ReportPeriodsAvailable + 1 rows that
                                    // PrintPeriodCaptions expects.
                                    parameterCount = ReportPeriodsAvailable;
                                    // One line per known area, whether or not the selected
                                    // activity occurs there.
                                    seriesCount = UniqueAreas.Count;
                                    areas = new string[seriesCount];
                                    waitTimes = new double[seriesCount][];

                                    for (i = 0; i < waitTimes.Length; ++i)
                                    {
                                        // Leaves k at the matching entry, or at the list count
                                        // when there is no match.
                                        for (k = 0; k < this.WaitTimesForActivities.Count; ++k)
                                        {
                                            if (this.WaitTimesForActivities[k].Area == UniqueAreas[i] &&
                                                this.WaitTimesForActivities[k].ActivityType == (int)actInfo.ActivityType &&
                                                this.WaitTimesForActivities[k].ActivityTypeID == actInfo.ActivityTypeID)
                                            {
                                                break;
                                            }
                                        }

                                        waitTimes[i] = new double[parameterCount];
                                        // k equals the list count when no entry exists for this
                                        // area and activity, and that area's line then stays all
                                        // zero.
                                        if (k < this.WaitTimesForActivities.Count)
                                        {
                                            for (j = 0; j < parameterCount; ++j)
                                            {
                                                // Periods beyond the stored list stay 0.
                                                if (this.WaitTimesForActivities[k].ValueDataList.Count < j + 1)
                                                {
                                                    break;
                                                }
                                                // Copies the per-period hours of that area into the
                                                // Y values of the line.
                                                waitTimes[i][j] = this.WaitTimesForActivities[k].ValueDataList[j];
                                            }
                                        }
                                        // Series names are "Area " followed by the area number.
                                        // They serve as legend labels and column captions.
                                        areas[i] = "Area " + UniqueAreas[i].ToString();
                                    }

                                    break;
                                }
                            default:
                                break;
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The message goes to the console. The drawing steps below still run with whatever
                // was set before the exception.
                Console.WriteLine(ex.Message);
            }
            // X values run from 1 to parameterCount; example: three areas give X = 1, 2, 3.
            periods = new int[parameterCount];
            for (i = 0; i < periods.Length; ++i)
            {
                periods[i] = i + 1;
            }

            // Layout is suspended while series and axes change, and resumed at the end of the
            // method.
            netChartActivityWaitTimes.SuspendLayout();
            netChartActivityWaitTimes.ChartGroups.Group0.ChartData.SeriesList.Clear();
            // One slot past the last X value leaves a margin, so three areas give a maximum of 4.
            netChartActivityWaitTimes.ChartArea.AxisX.Max = periods.Length + 1;
            // Nothing is written to the grid or the series when no layout was built, as with "Show
            // only" and no selection.
            if (parameterCount > 0 && seriesCount > 0)
            {
                // One header row plus one row per parameter. Example: three areas give 4 rows.
                tableActivityData.Rows.Count = parameterCount + 1;
                // The caption column plus one column per series. Example: four activities in the
                // stacked view give 5 columns.
                tableActivityData.Cols.Count = seriesCount + 1;

                for (i = 0; i < seriesCount; ++i)
                {
                    // Hours are shown as doubles with two decimals.
                    tableActivityData.Cols[i + 1].DataType = typeof(double);
                    tableActivityData.Cols[i + 1].Format = "N2";
                    // A layout without series names, all activities by activity, gets a single
                    // "Time (h)" column.
                    if (areas != null)
                    {
                        tableActivityData.Cols[i + 1].Caption = areas[i];
                    }
                    else
                        tableActivityData.Cols[i + 1].Caption = "Time (h)";
                }
                int fixRow = tableActivityData.Rows.Fixed;
                // Data goes to row fixRow + i while the captions below use row i + 1. The two line
                // up only while the grid has one fixed row.
                for (j = 0, i = 0; i < parameterCount; ++i)
                {
                    for (j = 0; j < seriesCount; ++j)
                    {
                        // Transposes waitTimes[series][parameter] so that the grid row is the
                        // parameter and the column is the series.
                        tableActivityData[fixRow + i, j + 1] = waitTimes[j][i];
                    }
                }

                if (periods.Length > 0)
                {
                    C1.Win.C1Chart.ChartDataSeries chartDataSeries = null;
                    for (i = 0; i < seriesCount; ++i)
                    {
                        // One chart series per grid column, added in the same order.
                        chartDataSeries = netChartActivityWaitTimes.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();

                        if (radioButtonShowOnly.Checked &&
                            groupBy == ActivityStatisticsForm.GroupByEnum.MineArea)
                        {
                            // The single by-area series takes the colour of its list box index.
                            // That matches the colour of the same activity in the stacked view
                            // only as long as no activity was left out of the list box for having
                            // a null name.
                            chartDataSeries.LineStyle.Color = AllColors[listBoxActivityTypes.SelectedIndex % AllColors.Length];
                        }
                        else
                        {
                            chartDataSeries.LineStyle.Color = AllColors[i % AllColors.Length];
                        }
                        // All series share the X values 1 to parameterCount.
                        chartDataSeries.X.CopyDataIn(periods);
                        chartDataSeries.Y.CopyDataIn(waitTimes[i]);

                        if (netChartActivityWaitTimes.Legend.Visible)
                        {
                            // The legend is on only in the stacked and per-period layouts. Both
                            // fill areas, so areas[i] exists here.
                            chartDataSeries.Label = areas[i];
                        }


                        // Symbol handling applies only to the line plot of the per-period layout.
                        if (netChartActivityWaitTimes.ChartGroups.Group0.ChartType == C1.Win.C1Chart.Chart2DTypeEnum.XYPlot)
                        {
                            // With one report period a line has no segment to draw, so each point
                            // gets a dot symbol; with more periods the symbols are hidden.
                            if ((waitTimes[0].Length) == 1)
                            {
                                chartDataSeries.SymbolStyle.Color = AllColors[i % AllColors.Length];
                                chartDataSeries.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.Dot;
                            }
                            else
                            {
                                chartDataSeries.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.None;
                            }
                        }
                    }
                }

            }


            // Labels are rebuilt for the current grouping. In the per-period layout
            // PrintPeriodCaptions clears them again and writes one label per period.
            netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Clear();

            // X labels and grid row captions follow the grouping. For areas they do not depend on
            // the show mode.
            switch (groupBy)
            {
                case ActivityStatisticsForm.GroupByEnum.MineArea:
                    {
                        netChartActivityWaitTimes.ChartArea.AxisX.Text = "Area";
                        for (i = 0; i < UniqueAreas.Count; ++i)
                        {
                            // Label i + 1 matches X value i + 1 and grid row i + 1, so all three
                            // refer to UniqueAreas[i].
                            netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Add(i + 1, UniqueAreas[i].ToString());
                            tableActivityData.Rows[i + 1].Caption = UniqueAreas[i].ToString();
                        }
                        break;

                    }
                case ActivityStatisticsForm.GroupByEnum.EachActivity:
                    {
                        // In "All activities" mode each bar and row is labelled with the activity
                        // name, in uniqueActivities order.
                        if (radioButtonViewAll.Checked)
                        {
                            for (i = 0; i < uniqueActivities.Count; ++i)
                            {
                                netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Add(i + 1, uniqueActivities[i].ActivityName);
                                tableActivityData.Rows[i + 1].Caption = uniqueActivities[i].ActivityName;
                            }
                            netChartActivityWaitTimes.ChartArea.AxisX.Text = "Activity";
                        }
                        else
                        {
                            netChartActivityWaitTimes.ChartArea.AxisX.Text = "";
                            // A single activity by period has periods as rows and X values, so
                            // period captions replace the names.
                            PrintPeriodCaptions();
                        }
                        break;
                    }
            }
            // Column widths are fitted to the new captions and values.
            tableActivityData.AutoSizeCols();
            // This is the same call the resize handlers make after the grid geometry changes.
            tableActivityData.OnRowColChanged(0);

            netChartActivityWaitTimes.ResumeLayout();
        }

        /// <summary>
        /// The same four layouts as ViewWaitTimeResult, built from the work-time lists. The stacked
        /// layout scales its axis from the tallest stack.
        /// </summary>
        private void ViewWorkTimeResult( GroupByEnum groupBy )
        {
            int i, j;

            int[] periods;
            double[][] workTimes = null;
            int parameterCount = 0;
            int seriesCount = 1;
            SimDataStorage.ActivityTimeInfo timeInfo = null;
            ActivityTypeInfo actInfo = default(ActivityTypeInfo);
            netChartActivityWaitTimes.ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Bar;
            string[] areas = null;
            // One stack height per area, summed over all activities. Only the stacked layout uses
            // it.
            double[] maxValueList = null;

            netChartActivityWaitTimes.ChartArea.AxisY.AutoMax = true;
            try
            {
                if (radioButtonViewAll.Checked)
                {
                    switch (groupBy)
                    {
                        case ActivityStatisticsForm.GroupByEnum.MineArea:
                            {
                                // Fixed axis scaling, set from maxValueList after the loops.
                                netChartActivityWaitTimes.ChartArea.AxisY.AutoMax = false;
                                netChartActivityWaitTimes.Legend.Visible = true;
                                netChartActivityWaitTimes.ChartGroups.Group0.Stacked = true;
                                tableActivityData.Cols[0].Caption = "Area";

                                parameterCount = UniqueAreas.Count;
                                // Indexed like the X positions, so maxValueList[j] is the stack
                                // height for UniqueAreas[j].
                                maxValueList = new double[parameterCount];
                                seriesCount = uniqueActivities.Count;
                                areas = new string[seriesCount];
                                workTimes = new double[seriesCount][];

                                for (i = 0; i < workTimes.Length; ++i)
                                {
                                    actInfo = uniqueActivities[i];
                                    workTimes[i] = new double[parameterCount];

                                    for (j = 0; j < parameterCount; ++j)
                                    {
                                        // List.Find returns the first matching entry or null. The
                                        // delegate captures actInfo and j, and Find runs it at
                                        // once, so it sees their current values.
                                        timeInfo = WorkTimesPerArea.Find(
                                            delegate(SimDataStorage.ActivityTimeInfo a)
                                            {
                                                return a.ActivityType == (int)actInfo.ActivityType && a.ActivityTypeID == actInfo.ActivityTypeID
                                                    && a.Area == UniqueAreas[j];
                                            });

                                        // A missing entry leaves the value at 0 and adds nothing
                                        // to the stack height.
                                        if (timeInfo != null)
                                        {
                                            workTimes[i][j] = timeInfo.TotalTime;
                                            // Adds every activity's value per area, which gives
                                            // the height of that area's stack.
                                            maxValueList[j] += timeInfo.TotalTime;
                                        }
                                    }
                                    areas[i] = actInfo.ActivityName;
                                }
                                // Sorting puts the tallest stack last. Example: stacks of 4.0, 9.5
                                // and 6.2 h give a maximum of 9.5 × 1.1 = 10.45, which is ten
                                // percent headroom.
                                Array.Sort(maxValueList);
                                // The Y axis starts at 0, so stacks are drawn from the base line.
                                netChartActivityWaitTimes.ChartArea.AxisY.Min = 0;
                                // ViewResults calls this only when wait entries exist, and the
                                // area of each such entry is in UniqueAreas. So maxValueList has
                                // at least one element here.
                                netChartActivityWaitTimes.ChartArea.AxisY.Max = maxValueList[maxValueList.Length - 1] * 1.1;
                                break;
                            }
                        case ActivityStatisticsForm.GroupByEnum.EachActivity:
                            {
                                netChartActivityWaitTimes.Legend.Visible = false;
                                netChartActivityWaitTimes.ChartGroups.Group0.Stacked = false;
                                tableActivityData.Cols[0].Caption = "Activity";

                                // One bar per activity, holding its work hours summed over all
                                // areas.
                                parameterCount = uniqueActivities.Count;
                                seriesCount = 1;
                                workTimes = new double[seriesCount][];

                                for (i = 0; i < workTimes.Length; ++i)
                                {
                                    workTimes[i] = new double[parameterCount];

                                    for (j = 0; j < parameterCount; ++j)
                                    {
                                        actInfo = uniqueActivities[j];
                                        for (int k = 0; k < this.WorkTimesPerArea.Count; ++k)
                                        {
                                            timeInfo = this.WorkTimesPerArea[k];
                                            if (timeInfo.ActivityType == (int)actInfo.ActivityType &&
                                                timeInfo.ActivityTypeID == actInfo.ActivityTypeID)
                                            {
                                                // Adds the entry of every area for this activity.
                                                workTimes[i][j] += timeInfo.TotalTime;
                                            }
                                        }
                                    }

                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
                else
                {
                    // With no selection, parameterCount stays 0 and the grid keeps its previous
                    // content.
                    if (listBoxActivityTypes.SelectedIndex >= 0)
                    {
                        // The selected list box item, matched by type and type ID below.
                        actInfo = (ActivityTypeInfo)listBoxActivityTypes.Items[listBoxActivityTypes.SelectedIndex];
                        switch (groupBy)
                        {
                            case ActivityStatisticsForm.GroupByEnum.MineArea:
                                {
                                    netChartActivityWaitTimes.Legend.Visible = false;
                                    netChartActivityWaitTimes.ChartGroups.Group0.Stacked = false;
                                    tableActivityData.Cols[0].Caption = "Area";

                                    parameterCount = UniqueAreas.Count;
                                    seriesCount = 1;
                                    workTimes = new double[seriesCount][];

                                    for (i = 0; i < workTimes.Length; ++i)
                                    {
                                        workTimes[i] = new double[parameterCount];

                                        for (j = 0; j < parameterCount; ++j)
                                        {
                                            // Linear search that stops at the first match for this
                                            // area.
                                            for (int k = 0; k < WorkTimesPerArea.Count; ++k)
                                            {
                                                timeInfo = WorkTimesPerArea[k];
                                                if (timeInfo.ActivityType == (int)actInfo.ActivityType &&
                                                    timeInfo.ActivityTypeID == actInfo.ActivityTypeID && timeInfo.Area == UniqueAreas[j])
                                                {
                                                    workTimes[i][j] = timeInfo.TotalTime;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                            case ActivityStatisticsForm.GroupByEnum.EachActivity:
                                {
                                    // Per-period lines of the selected activity, one line per
                                    // area.
                                    netChartActivityWaitTimes.ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.XYPlot;
                                    netChartActivityWaitTimes.Legend.Visible = true;
                                    netChartActivityWaitTimes.ChartGroups.Group0.Stacked = false;
                                    tableActivityData.Cols[0].Caption = "Date";

                                    // Rows and X values are report periods.
                                    parameterCount = ReportPeriodsAvailable;
                                    seriesCount = UniqueAreas.Count;
                                    areas = new string[seriesCount];
                                    workTimes = new double[seriesCount][];

                                    for (i = 0; i < workTimes.Length; ++i)
                                    {
                                        int k;
                                        // k ends on the matching per-period entry, or at the list
                                        // count.
                                        for (k = 0; k < this.WorkTimesForActivities.Count; ++k)
                                        {
                                            if (this.WorkTimesForActivities[k].Area == UniqueAreas[i] &&
                                                this.WorkTimesForActivities[k].ActivityType == (int)actInfo.ActivityType &&
                                                this.WorkTimesForActivities[k].ActivityTypeID == actInfo.ActivityTypeID)
                                            {
                                                break;
                                            }
                                        }

                                        workTimes[i] = new double[parameterCount];
                                        // Areas without an entry keep an all-zero line.
                                        if (k < this.WorkTimesForActivities.Count)
                                        {
                                            for (j = 0; j < parameterCount; ++j)
                                            {
                                                // Stops when the stored periods run out, so later
                                                // periods stay 0.
                                                if (this.WorkTimesForActivities[k].ValueDataList.Count < j + 1)
                                                {
                                                    break;
                                                }
                                                workTimes[i][j] = this.WorkTimesForActivities[k].ValueDataList[j];
                                            }
                                        }
                                        // Series name for the legend and the column caption.
                                        areas[i] = "Area " + UniqueAreas[i].ToString();
                                    }

                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged. The grid and chart are still updated below with
                // what was built.
                Console.WriteLine(ex.Message);
            }

            periods = new int[parameterCount];
            for (i = 0; i < periods.Length; ++i)
            {
                periods[i] = i + 1;
            }

            netChartActivityWaitTimes.SuspendLayout();
            netChartActivityWaitTimes.ChartGroups.Group0.ChartData.SeriesList.Clear();
            // The X axis ends one slot past the last X value, which leaves a margin.
            netChartActivityWaitTimes.ChartArea.AxisX.Max = periods.Length + 1;
            if (parameterCount > 0 && seriesCount > 0)
            {
                // One header row plus one row per parameter.
                tableActivityData.Rows.Count = parameterCount + 1;
                tableActivityData.Cols.Count = seriesCount + 1;

                for (i = 0; i < seriesCount; ++i)
                {
                    // Hours are shown with two decimals.
                    tableActivityData.Cols[i + 1].DataType = typeof(double);
                    tableActivityData.Cols[i + 1].Format = "N2";
                    if( areas != null )
                        tableActivityData.Cols[i + 1].Caption = areas[i];
                    else
                        tableActivityData.Cols[i + 1].Caption = "Time (h)";
                }
                int fixRow = tableActivityData.Rows.Fixed;
                for (j = 0, i = 0; i < parameterCount; ++i)
                {
                    j = 0;
                    for (j = 0; j < seriesCount; ++j)
                    {
                        // The grid row is the parameter and the column is the series, taken from
                        // workTimes[series][parameter].
                        tableActivityData[fixRow + i, j + 1] = workTimes[j][i];
                    }
                }

                if (periods.Length > 0)
                {
                    C1.Win.C1Chart.ChartDataSeries chartDataSeries = null;
                    for (i = 0; i < seriesCount; i++)
                    {
                        chartDataSeries = netChartActivityWaitTimes.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();

                        if (radioButtonShowOnly.Checked &&
                            groupBy == ActivityStatisticsForm.GroupByEnum.MineArea)
                        {
                            // The single by-area series takes the colour of its list box index, as
                            // in the other views.
                            chartDataSeries.LineStyle.Color = AllColors[listBoxActivityTypes.SelectedIndex%AllColors.Length];
                        }
                        else
                        {
                            chartDataSeries.LineStyle.Color = AllColors[i%AllColors.Length];
                        }
                        chartDataSeries.X.CopyDataIn(periods);
                        chartDataSeries.Y.CopyDataIn(workTimes[i]);

                        if (netChartActivityWaitTimes.Legend.Visible)
                        {
                            chartDataSeries.Label = areas[i];
                        }

                        if (netChartActivityWaitTimes.ChartGroups.Group0.ChartType == C1.Win.C1Chart.Chart2DTypeEnum.XYPlot)
                        {
                            // With one period a line has no segment to draw, so the points get dot
                            // symbols.
                            if ((workTimes[0].Length) == 1)
                            {
                                chartDataSeries.SymbolStyle.Color = AllColors[i % AllColors.Length];
                                chartDataSeries.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.Dot;
                            }
                            else
                            {
                                chartDataSeries.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.None;
                            }
                        }

                    }
                }

            }

            // Labels are rebuilt below for the current grouping.
            netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Clear();

            switch (groupBy)
            {
                case ActivityStatisticsForm.GroupByEnum.MineArea:
                    {
                        netChartActivityWaitTimes.ChartArea.AxisX.Text = "Area";
                        for (i = 0; i < UniqueAreas.Count; ++i)
                        {
                            netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Add(i + 1, UniqueAreas[i].ToString());
                            // Row captions show the area numbers in ascending order.
                            tableActivityData.Rows[i + 1].Caption = UniqueAreas[i].ToString();
                        }
                        break;

                    }
                case ActivityStatisticsForm.GroupByEnum.EachActivity:
                    {
                        if (radioButtonViewAll.Checked)
                        {
                            for (i = 0; i < uniqueActivities.Count; ++i)
                            {
                                netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Add(i + 1, uniqueActivities[i].ActivityName);
                                tableActivityData.Rows[i + 1].Caption = uniqueActivities[i].ActivityName;
                            }
                            netChartActivityWaitTimes.ChartArea.AxisX.Text = "Activity";
                        }
                        else
                        {
                            netChartActivityWaitTimes.ChartArea.AxisX.Text = "";
                            // Period captions label the rows and X values in the per-period
                            // layout.
                            PrintPeriodCaptions();
                        }
                        break;
                    }
            }

            // Fits column widths after the new captions and values.
            tableActivityData.AutoSizeCols();
            tableActivityData.OnRowColChanged(0);

            netChartActivityWaitTimes.ResumeLayout();
        }

        /// <summary>
        /// The same four layouts for activity counts. TotalTime and ValueDataList hold counts here,
        /// so the grid uses whole-number columns.
        /// </summary>
        private void ViewActivitiesDoneResult( GroupByEnum groupBy )
        {
            int i, j;

            int[] periods;
            double[][] activitiesDone = null;
            int parameterCount = 0;
            int seriesCount = 1;
            SimDataStorage.ActivityTimeInfo timeInfo = null;
            ActivityTypeInfo actInfo = default(ActivityTypeInfo);
            netChartActivityWaitTimes.ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.Bar;
            string[] areas = null;
            // Running sum of whole counts, used for the axis maximum of the stacked layout.
            double maxValue = 0;

            netChartActivityWaitTimes.ChartArea.AxisY.AutoMax = true;
            try
            {
                if (radioButtonViewAll.Checked)
                {
                    switch (groupBy)
                    {
                        case ActivityStatisticsForm.GroupByEnum.MineArea:
                            {
                                // The stacked layout sets its own Y maximum after the loops.
                                netChartActivityWaitTimes.ChartArea.AxisY.AutoMax = false;
                                netChartActivityWaitTimes.Legend.Visible = true;
                                netChartActivityWaitTimes.ChartGroups.Group0.Stacked = true;
                                tableActivityData.Cols[0].Caption = "Area";

                                // Parameters are areas. Series are activities in name order.
                                parameterCount = UniqueAreas.Count;
                                seriesCount = uniqueActivities.Count;
                                areas = new string[seriesCount];
                                activitiesDone = new double[seriesCount][];

                                for (i = 0; i < activitiesDone.Length; ++i)
                                {
                                    actInfo = uniqueActivities[i];
                                    activitiesDone[i] = new double[parameterCount];

                                    for (j = 0; j < parameterCount; ++j)
                                    {

                                        // First entry for this activity and area, or null. The
                                        // delegate captures actInfo and j and runs at once.
                                        timeInfo = DoneActivitiesPerArea.Find(
                                            delegate(SimDataStorage.ActivityTimeInfo a)
                                            {
                                                return a.ActivityType == (int)actInfo.ActivityType && a.ActivityTypeID == actInfo.ActivityTypeID
                                                    && a.Area == UniqueAreas[j];
                                            });

                                        if (timeInfo != null)
                                        {
                                            activitiesDone[i][j] = timeInfo.TotalTime;
                                            // Example: counts of 12 and 30 in the stacked bars
                                            // give an axis maximum of 52.
                                            maxValue += (int)timeInfo.TotalTime;
                                        }
                                    }
                                    areas[i] = actInfo.ActivityName;
                                }
                                // The total of every count plus 10, taken across all areas rather
                                // than per stack.
                                netChartActivityWaitTimes.ChartArea.AxisY.Max = (int)maxValue + 10;
                                break;
                            }
                        case ActivityStatisticsForm.GroupByEnum.EachActivity:
                            {
                                netChartActivityWaitTimes.Legend.Visible = false;
                                netChartActivityWaitTimes.ChartGroups.Group0.Stacked = false;
                                tableActivityData.Cols[0].Caption = "Activity";

                                // One bar per activity, counted over all areas.
                                parameterCount = uniqueActivities.Count;
                                seriesCount = 1;
                                areas = new string[seriesCount];
                                // "#" labels the single count column instead of the "Time (h)"
                                // fallback.
                                areas[0] = "#";
                                activitiesDone = new double[seriesCount][];

                                for (i = 0; i < activitiesDone.Length; ++i)
                                {
                                    activitiesDone[i] = new double[parameterCount];

                                    for (j = 0; j < parameterCount; ++j)
                                    {
                                        actInfo = uniqueActivities[j];

                                        // The sum of the activity's counts over all areas.
                                        // Aggregate with seed 0.0 returns 0 when no area has the
                                        // activity.
                                        double infoSum = DoneActivitiesPerArea.Where(o => o.ActivityType == (int)actInfo.ActivityType && o.ActivityTypeID
                                            == actInfo.ActivityTypeID).Select(o => o.TotalTime).Aggregate(0.0, ( a, b ) => a + b);

                                        // Stored truncated to a whole number, which matches the N0
                                        // integer column.
                                        activitiesDone[i][j] += (int)infoSum;
                                    }

                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
                else
                {
                    if (listBoxActivityTypes.SelectedIndex >= 0)
                    {
                        // The selected activity, used for both groupings below.
                        actInfo = (ActivityTypeInfo)listBoxActivityTypes.Items[listBoxActivityTypes.SelectedIndex];
                        switch (groupBy)
                        {
                            case ActivityStatisticsForm.GroupByEnum.MineArea:
                                {
                                    netChartActivityWaitTimes.Legend.Visible = false;
                                    netChartActivityWaitTimes.ChartGroups.Group0.Stacked = false;
                                    tableActivityData.Cols[0].Caption = "Area";

                                    parameterCount = UniqueAreas.Count;
                                    seriesCount = 1;
                                    areas = new string[seriesCount];
                                    // The single count series gets the column caption "#".
                                    areas[0] = "#";
                                    activitiesDone = new double[seriesCount][];

                                    for (i = 0; i < activitiesDone.Length; ++i)
                                    {
                                        activitiesDone[i] = new double[parameterCount];

                                        for (j = 0; j < parameterCount; ++j)
                                        {
                                            timeInfo = DoneActivitiesPerArea.Find(
                                            delegate(SimDataStorage.ActivityTimeInfo a)
                                            {
                                                return a.ActivityType == (int)actInfo.ActivityType && a.ActivityTypeID == actInfo.ActivityTypeID
                                                    && a.Area == UniqueAreas[j];
                                            });

                                            // Areas without an entry keep a count of 0.
                                            if (timeInfo != null)
                                            {
                                                activitiesDone[i][j] = timeInfo.TotalTime;
                                            }
                                        }
                                    }
                                    break;
                                }
                            case ActivityStatisticsForm.GroupByEnum.EachActivity:
                                {
                                    // Counts per report period for the selected activity, one line
                                    // per area.
                                    netChartActivityWaitTimes.ChartGroups.Group0.ChartType = C1.Win.C1Chart.Chart2DTypeEnum.XYPlot;
                                    netChartActivityWaitTimes.Legend.Visible = true;
                                    netChartActivityWaitTimes.ChartGroups.Group0.Stacked = false;
                                    tableActivityData.Cols[0].Caption = "Date";

                                    // One row and one X value per report period.
                                    parameterCount = ReportPeriodsAvailable;
                                    seriesCount = UniqueAreas.Count;
                                    areas = new string[seriesCount];
                                    activitiesDone = new double[seriesCount][];

                                    for (i = 0; i < activitiesDone.Length; ++i)
                                    {
                                        int k;
                                        // Counts keep per-area totals and per-period values in the
                                        // same list, so no separate per-activity list is searched.
                                        for (k = 0; k < DoneActivitiesPerArea.Count; ++k)
                                        {
                                            if (DoneActivitiesPerArea[k].Area == UniqueAreas[i] &&
                                                DoneActivitiesPerArea[k].ActivityType == (int)actInfo.ActivityType &&
                                                DoneActivitiesPerArea[k].ActivityTypeID == actInfo.ActivityTypeID)
                                            {
                                                break;
                                            }
                                        }

                                        activitiesDone[i] = new double[parameterCount];
                                        // A found entry copies its per-period counts. Otherwise
                                        // the line stays zero.
                                        if (k < DoneActivitiesPerArea.Count)
                                        {
                                            for (j = 0; j < parameterCount; ++j)
                                            {
                                                // Periods past the end of the stored list keep 0.
                                                if (DoneActivitiesPerArea[k].ValueDataList.Count < j + 1)
                                                {
                                                    break;
                                                }
                                                activitiesDone[i][j] = DoneActivitiesPerArea[k].ValueDataList[j];
                                            }
                                        }
                                        // Legend label and column caption for area i.
                                        areas[i] = "Area " + UniqueAreas[i].ToString();
                                    }

                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged. The display update below still runs.
                Console.WriteLine(ex.Message);
            }
            periods = new int[parameterCount];
            for (i = 0; i < periods.Length; ++i)
            {
                periods[i] = i + 1;
            }

            netChartActivityWaitTimes.SuspendLayout();
            netChartActivityWaitTimes.ChartGroups.Group0.ChartData.SeriesList.Clear();
            // The X axis ends one slot past the last value.
            netChartActivityWaitTimes.ChartArea.AxisX.Max = periods.Length + 1;
            if (parameterCount > 0 && seriesCount > 0)
            {
                // One header row plus one row per parameter.
                tableActivityData.Rows.Count = parameterCount + 1;
                tableActivityData.Cols.Count = seriesCount + 1;

                for (i = 0; i < seriesCount; ++i)
                {
                    // Counts use integer columns with no decimals.
                    tableActivityData.Cols[i + 1].DataType = typeof(int);
                    tableActivityData.Cols[i + 1].Format = "N0";
                    if (areas != null)
                        tableActivityData.Cols[i + 1].Caption = areas[i];
                    else
                        tableActivityData.Cols[i + 1].Caption = "Time (h)";
                }
                int fixRow = tableActivityData.Rows.Fixed;
                for (j = 0, i = 0; i < parameterCount; ++i)
                {
                    j = 0;
                    for (j = 0; j < seriesCount; j++)
                    {
                        // The grid row is the parameter and the column is the series.
                        tableActivityData[fixRow + i, j + 1] = activitiesDone[j][i];
                    }
                }

                if (periods.Length > 0)
                {
                    C1.Win.C1Chart.ChartDataSeries chartDataSeries = null;
                    for (i = 0; i < seriesCount; ++i)
                    {
                        chartDataSeries = netChartActivityWaitTimes.ChartGroups.Group0.ChartData.SeriesList.AddNewSeries();

                        if (radioButtonShowOnly.Checked &&
                            groupBy == ActivityStatisticsForm.GroupByEnum.MineArea)
                        {
                            // The single by-area series is coloured by its list box index.
                            chartDataSeries.LineStyle.Color = AllColors[listBoxActivityTypes.SelectedIndex % AllColors.Length];
                        }
                        else
                        {
                            chartDataSeries.LineStyle.Color = AllColors[i % AllColors.Length];
                        }
                        chartDataSeries.X.CopyDataIn(periods);
                        chartDataSeries.Y.CopyDataIn(activitiesDone[i]);

                        if (netChartActivityWaitTimes.Legend.Visible)
                        {
                            chartDataSeries.Label = areas[i];
                        }

                        if (netChartActivityWaitTimes.ChartGroups.Group0.ChartType == C1.Win.C1Chart.Chart2DTypeEnum.XYPlot)
                        {
                            // With one period, dots are drawn because a single point gives no line
                            // segment.
                            if ((activitiesDone[0].Length) == 1)
                            {
                                chartDataSeries.SymbolStyle.Color = AllColors[i % AllColors.Length];
                                chartDataSeries.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.Dot;
                            }
                            else
                            {
                                chartDataSeries.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.None;
                            }
                        }

                    }
                }

            }

            // X labels are rebuilt for the current grouping.
            netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Clear();

            switch (groupBy)
            {
                case ActivityStatisticsForm.GroupByEnum.MineArea:
                    {
                        netChartActivityWaitTimes.ChartArea.AxisX.Text = "Area";
                        for (i = 0; i < UniqueAreas.Count; ++i)
                        {
                            netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Add(i + 1, UniqueAreas[i].ToString());
                            // Row captions are the area numbers.
                            tableActivityData.Rows[i + 1].Caption = UniqueAreas[i].ToString();
                        }
                        break;

                    }
                case ActivityStatisticsForm.GroupByEnum.EachActivity:
                    {
                        if (radioButtonViewAll.Checked)
                        {
                            for (i = 0; i < uniqueActivities.Count; ++i)
                            {
                                netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Add(i + 1, uniqueActivities[i].ActivityName);
                                // Row captions are the activity names, in name order.
                                tableActivityData.Rows[i + 1].Caption = uniqueActivities[i].ActivityName;
                            }
                            netChartActivityWaitTimes.ChartArea.AxisX.Text = "Activity";
                        }
                        else
                        {
                            netChartActivityWaitTimes.ChartArea.AxisX.Text = "";
                            // Period captions label the per-period layout.
                            PrintPeriodCaptions();
                        }
                        break;
                    }
            }
            tableActivityData.AutoSizeCols(2);
            // This is the same call the resize handlers make after the grid geometry changes.
            tableActivityData.OnRowColChanged(0);

            netChartActivityWaitTimes.ResumeLayout();
        }

        /// <summary>
        /// Rebuilds all statistics from scratch. Every list is replaced, the section pass runs for
        /// each report period, and then wait times at dig and loading locations are added. Nothing
        /// is computed when the layout has no performed activity types, which leaves the lists
        /// empty and the screen hidden.
        /// </summary>
        private void CalculateData()
        {
            // New lists replace the old ones, so a reload never adds to earlier totals.
            this.WaitTimesPerArea = new List<SimDataStorage.ActivityTimeInfo>();
            this.WaitTimesForActivities = new List<SimDataStorage.ActivityTimeInfo>();

            this.WorkTimesPerArea = new List<SimDataStorage.ActivityTimeInfo>();
            this.WorkTimesForActivities = new List<SimDataStorage.ActivityTimeInfo>();

            DoneActivitiesPerArea = new List<SimDataStorage.ActivityTimeInfo>();
            // UniqueAreas is cleared in place rather than replaced, and it is refilled only as
            // per-area entries are created.
            this.UniqueAreas.Clear();

            LayoutData layout = null;

            // Without results or a layout nothing is computed and all lists stay empty.
            // ViewResults then draws nothing, and LoadData hides the grid and chart.
            if (ModelData.Results != null)
            {
                layout = ModelData.Results.Layout;
            }

            if (layout != null )
            {
                // Layouts with no performed activity types are skipped as well.
                if ((layout.UniqueActivityTypesPerformed != null && layout.UniqueActivityTypesPerformed.Count > 0))
                {
                    int infoIndex;
                    int i, j, k, period;
                    List<LocationData> locations;
                    SimDataStorage.ActivityTimeInfo timeInfo = null;
                    SimDataStorage.ActivityTimeInfo waitInfo = null;
                    Activity activity = null;
                    SimDataStorage.ActivityTimeInfo wd = null;
                    // The current location InfoList. The delegates below capture it together with
                    // k.
                    InfoList waitTimes = null;

                    // Section data comes first, one period at a time, and each InfoList is looked
                    // up by its period number.
                    for (period = 0; period < ReportPeriodsAvailable; ++period)
                    {
                        CalculateDataForOnePeriod(period);
                    }
                    // Loading locations are appended to the dig locations. Locations add wait
                    // times only, never work times or counts.
                    locations = layout.FindLocations(LocationEnum.DigLocation);
                    locations.AddRange(layout.FindLocations(LocationEnum.LoadingLocation));

                    if (locations != null && locations.Count > 0)
                    {
                        for (i = 0; i < locations.Count; ++i)
                        {
                            // Captured by the delegates below for the area test.
                            LocationData loc = locations[i];
                            // Locations without periodic wait data add nothing.
                            if (loc.StatisticPeriodicWaitTimesForActivities != null)
                            {
                                for (j = 0; j < loc.StatisticPeriodicWaitTimesForActivities.Count; ++j)
                                {
                                    // One InfoList per stored period of this location.
                                    waitTimes = loc.StatisticPeriodicWaitTimesForActivities[j];

                                    // Each location InfoList carries its own period, which is used
                                    // as the index into the per-period list.
                                    period = waitTimes.Period;
                                    for (k = 0; waitTimes != null && k < waitTimes.Count; ++k)
                                    {
                                        // The per-period entry for this area and activity, or null
                                        // the first time the key is seen. The delegate captures
                                        // loc, waitTimes and k and runs at once.
                                        timeInfo = WaitTimesForActivities.Find(delegate(SimDataStorage.ActivityTimeInfo a)
                                        { return a.Area == loc.Area && a.ActivityType == waitTimes[k].Category && a.ActivityTypeID == waitTimes[k].ID; });

                                        if (timeInfo == null)
                                        {
                                            // The new per-period entry is created with
                                            // ReportPeriodsAvailable. The extend check below still
                                            // grows its list when the period lies past the end.
                                            timeInfo = new SimDataStorage.ActivityTimeInfo(waitTimes[k].Category, waitTimes[k].ID, loc.Area, ReportPeriodsAvailable);
                                            // User-defined activities take their name from the
                                            // user activity list. Built-in ones take it from the
                                            // resource key Activity_ followed by the enum member
                                            // name and _Name.
                                            if (timeInfo.ActivityType == (int)ActivityTypeEnum.User)
                                            {
                                                activity = ModelDataHolder.UserDefinedActivities.FindActivity((ActivityTypeEnum)timeInfo.ActivityType, timeInfo.ActivityTypeID);

                                                timeInfo.ActivityName = activity.ActivityName;
                                            }
                                            else
                                            {
                                                timeInfo.ActivityName = MainForm.rm.GetString(String.Format("Activity_{0}_Name",
                                                    ((ActivityTypeEnum)timeInfo.ActivityType)));
                                            }
                                            // Added only after the lookup failed, so each key
                                            // appears once.
                                            WaitTimesForActivities.Add(timeInfo);
                                        }

                                        // The per-period list grows on demand so that index period
                                        // exists. Example: a list of length 3 that receives period
                                        // 4 is extended to length 5.
                                        if (timeInfo.ValueDataList.Count < period + 1)
                                        {
                                            timeInfo.ExtendTimeList(period + 1);
                                        }
                                        // Dividing by 3600 turns seconds into the hours shown on
                                        // the axis, so 7200 becomes 2.
                                        timeInfo.ValueDataList[period] += (waitTimes[k].Value) / 3600;

                                        // The per-area total for the same key, looked up
                                        // separately because it lives in its own list.
                                        wd = WaitTimesPerArea.Find(delegate(SimDataStorage.ActivityTimeInfo a)
                                        { return a.Area == loc.Area && a.ActivityType == waitTimes[k].Category && a.ActivityTypeID == waitTimes[k].ID; });

                                        if (wd == null)
                                        {
                                            // An area joins UniqueAreas the first time any
                                            // per-area entry is created for it, and IndexOf keeps
                                            // it from appearing twice.
                                            infoIndex = UniqueAreas.IndexOf(loc.Area);
                                            if (infoIndex < 0)
                                            {
                                                UniqueAreas.Add(loc.Area);
                                            }
                                            // Per-area entries are built without a period count,
                                            // because only their TotalTime is used.
                                            waitInfo = new SimDataStorage.ActivityTimeInfo(waitTimes[k].Category, waitTimes[k].ID, loc.Area);
                                            // timeInfo matched the same Category, so its
                                            // ActivityType also decides how the new per-area entry
                                            // is named.
                                            if (timeInfo.ActivityType == (int)ActivityTypeEnum.User)
                                            {
                                                activity = ModelDataHolder.UserDefinedActivities.FindActivity((ActivityTypeEnum)timeInfo.ActivityType, timeInfo.ActivityTypeID);
                                                waitInfo.ActivityName = activity.ActivityName;
                                            }
                                            else
                                            {
                                                waitInfo.ActivityName = MainForm.rm.GetString(String.Format("Activity_{0}_Name",
                                                    ((ActivityTypeEnum)timeInfo.ActivityType)));
                                            }
                                            WaitTimesPerArea.Add(waitInfo);
                                        }
                                        else
                                        {
                                            waitInfo = wd;
                                        }
                                        // Each wait value is added once to the period slot and
                                        // once to the per-area total, in both this pass and the
                                        // section pass. This keeps the two lists in step for every
                                        // key.
                                        waitInfo.TotalTime += waitTimes[k].Value / 3600;

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one report period's section statistics (wait time, work time and number of
        /// activities) for all development subsections. ModelData.Results and its Layout must be
        /// set. Values are added to existing entries and never reset.
        /// </summary>
        private void CalculateDataForOnePeriod(int period)
        {
            // Data for this pass comes only from the development subsections of the layout.
            LayoutData layout = ModelData.Results.Layout;
            List<SectionData> sections = layout.FindDevelopmentSubSections();
            if (sections != null)
            {
                int infoIndex = 0;
                SimDataStorage.ActivityTimeInfo timeInfo = null;
                Activity activity = null;
                SimDataStorage.ActivityTimeInfo waitInfo = null;
                SimDataStorage.ActivityTimeInfo wd = null;
                // Sections are visited in layout order. Each may add wait, work and count entries
                // for its area.
                for (int i = 0; i < sections.Count; ++i)
                {
                    // Captured by the lookup delegates for the area test.
                    SectionData section = sections[i];
                    if (section.StatisticPeriodicWaitTimesForActivities != null)
                    {
                        // Only the first InfoList whose period matches is used.
                        InfoList item = section.StatisticPeriodicWaitTimesForActivities.Find(itm => { return itm.Period == period; });
                        // Sections without data for this period add nothing.
                        if (item != null)
                        {
                            for (int j = 0; item != null && j < item.Count; ++j)
                            {
                                // The per-period wait entry for this section's area and activity,
                                // or null the first time the key is seen.
                                timeInfo = this.WaitTimesForActivities.Find(delegate(SimDataStorage.ActivityTimeInfo a)
                                { return a.Area == section.Area && a.ActivityType == item[j].Category && a.ActivityTypeID == item[j].ID; });
                                if (timeInfo == null)
                                {
                                    // Sized with ReportPeriodsAvailable. The extend check below
                                    // covers any later period.
                                    timeInfo = new SimDataStorage.ActivityTimeInfo(item[j].Category, item[j].ID, section.Area, ReportPeriodsAvailable);
                                    if (timeInfo.ActivityType == (int)ActivityTypeEnum.User)
                                    {
                                        activity = ModelDataHolder.UserDefinedActivities.FindActivity((ActivityTypeEnum)timeInfo.ActivityType, timeInfo.ActivityTypeID);

                                        timeInfo.ActivityName = activity.ActivityName;
                                    }
                                    else
                                    {
                                        timeInfo.ActivityName = MainForm.rm.GetString(String.Format("Activity_{0}_Name",
                                            ((ActivityTypeEnum)timeInfo.ActivityType)));
                                    }
                                    // Each key is added once, because the lookup came first.
                                    WaitTimesForActivities.Add(timeInfo);
                                }

                                // Grows the list so that index period exists. Example: a list of
                                // length 2 that receives period 2 is extended to length 3.
                                if (timeInfo.ValueDataList.Count < period + 1)
                                {
                                    timeInfo.ExtendTimeList(period + 1);
                                }

                                // Seconds become hours. This slot accumulates over all sections of
                                // the same area.
                                timeInfo.ValueDataList[period] += (item[j].Value) / 3600;

                                // The per-area total for the same key.
                                wd = WaitTimesPerArea.Find(delegate(SimDataStorage.ActivityTimeInfo a)
                                { return a.Area == section.Area && a.ActivityType == item[j].Category && a.ActivityTypeID == item[j].ID; });

                                if (wd == null)
                                {
                                    // An area enters UniqueAreas with its first per-area entry of
                                    // any statistic.
                                    infoIndex = UniqueAreas.IndexOf(section.Area);
                                    if (infoIndex < 0)
                                    {
                                        UniqueAreas.Add(section.Area);
                                    }
                                    // A per-area entry without a period list, since only its
                                    // TotalTime is used.
                                    waitInfo = new SimDataStorage.ActivityTimeInfo(item[j].Category, item[j].ID, section.Area);
                                    if (timeInfo.ActivityType == (int)ActivityTypeEnum.User)
                                    {
                                        activity = ModelDataHolder.UserDefinedActivities.FindActivity((ActivityTypeEnum)timeInfo.ActivityType, timeInfo.ActivityTypeID);
                                        waitInfo.ActivityName = activity.ActivityName;
                                    }
                                    else
                                    {
                                        waitInfo.ActivityName = MainForm.rm.GetString(String.Format("Activity_{0}_Name",
                                            ((ActivityTypeEnum)timeInfo.ActivityType)));
                                    }
                                    WaitTimesPerArea.Add(waitInfo);
                                }
                                else
                                {
                                    waitInfo = wd;
                                }
                                // The same hour value goes to the per-area total, which keeps it
                                // in step with the period slots.
                                waitInfo.TotalTime += item[j].Value / 3600;
                            }
                        }
                    }
                    // Work time follows the same pattern as wait time, but fills
                    // WorkTimesForActivities and WorkTimesPerArea.
                    if (section.StatisticPeriodicWorkTimesForActivities != null)
                    {
                        // Work data for this period, if any exists.
                        InfoList item = section.StatisticPeriodicWorkTimesForActivities.Find(itm => { return itm.Period == period; });
                        if (item != null)
                        {
                            for (int j = 0; item != null && j < item.Count; ++j)
                            {
                                // The per-period work entry, or null the first time the key is
                                // seen.
                                timeInfo = this.WorkTimesForActivities.Find(delegate(SimDataStorage.ActivityTimeInfo a)
                                { return a.Area == section.Area && a.ActivityType == item[j].Category && a.ActivityTypeID == item[j].ID; });
                                if (timeInfo == null)
                                {
                                    timeInfo = new SimDataStorage.ActivityTimeInfo(item[j].Category, item[j].ID, section.Area, ReportPeriodsAvailable);
                                    if (timeInfo.ActivityType == (int)ActivityTypeEnum.User)
                                    {
                                        activity = ModelDataHolder.UserDefinedActivities.FindActivity((ActivityTypeEnum)timeInfo.ActivityType, timeInfo.ActivityTypeID);

                                        timeInfo.ActivityName = activity.ActivityName;
                                    }
                                    else
                                    {
                                        timeInfo.ActivityName = MainForm.rm.GetString(String.Format("Activity_{0}_Name",
                                            ((ActivityTypeEnum)timeInfo.ActivityType)));
                                    }
                                    // Added once per key.
                                    WorkTimesForActivities.Add(timeInfo);
                                }

                                if (timeInfo.ValueDataList.Count < period + 1)
                                {
                                    timeInfo.ExtendTimeList(period + 1);
                                }
                                // Work seconds become hours in the period slot.
                                timeInfo.ValueDataList[period] += (item[j].Value) / 3600;

                                // The per-area work total for the same key.
                                wd = WorkTimesPerArea.Find(delegate(SimDataStorage.ActivityTimeInfo a)
                                { return a.Area == section.Area && a.ActivityType == item[j].Category && a.ActivityTypeID == item[j].ID; });

                                if (wd == null)
                                {
                                    infoIndex = UniqueAreas.IndexOf(section.Area);
                                    if (infoIndex < 0)
                                    {
                                        UniqueAreas.Add(section.Area);
                                    }
                                    waitInfo = new SimDataStorage.ActivityTimeInfo(item[j].Category, item[j].ID, section.Area);
                                    if (timeInfo.ActivityType == (int)ActivityTypeEnum.User)
                                    {
                                        activity = ModelDataHolder.UserDefinedActivities.FindActivity((ActivityTypeEnum)timeInfo.ActivityType, timeInfo.ActivityTypeID);
                                        waitInfo.ActivityName = activity.ActivityName;
                                    }
                                    else
                                    {
                                        waitInfo.ActivityName = MainForm.rm.GetString(String.Format("Activity_{0}_Name",
                                            ((ActivityTypeEnum)timeInfo.ActivityType)));
                                    }
                                    WorkTimesPerArea.Add(waitInfo);
                                }
                                else
                                {
                                    waitInfo = wd;
                                }
                                // Adds the same hours to the per-area work total.
                                waitInfo.TotalTime += item[j].Value / 3600;
                            }
                        }
                    }
                    // Counts are added as they are, without the hour conversion. TotalTime sums
                    // the count over all periods, while ValueDataList keeps each period's count.
                    // Example: 4 in period 0 and 6 in period 1 give TotalTime 10 and ValueDataList
                    // [4, 6].
                    if (section.StatisticPeriodicNumberOfActivities != null)
                    {
                        // Count data for this period, if any exists.
                        InfoList item = section.StatisticPeriodicNumberOfActivities.Find(itm => { return itm.Period == period; });
                        if (item != null)
                        {
                            for (int j = 0; item != null && j < item.Count; ++j)
                            {
                                // A single list holds both the total and the per-period counts for
                                // each key.
                                wd = this.DoneActivitiesPerArea.Find(delegate(SimDataStorage.ActivityTimeInfo a)
                                { return a.Area == section.Area && a.ActivityType == item[j].Category && a.ActivityTypeID == item[j].ID; });

                                if (wd == null)
                                {
                                    infoIndex = UniqueAreas.IndexOf(section.Area);
                                    if (infoIndex < 0)
                                    {
                                        UniqueAreas.Add(section.Area);
                                    }
                                    // The extend check below makes sure index period exists before
                                    // the first write to ValueDataList.
                                    wd = new SimDataStorage.ActivityTimeInfo(item[j].Category, item[j].ID, section.Area);
                                    if (wd.ActivityType == (int)ActivityTypeEnum.User)
                                    {
                                        activity = ModelDataHolder.UserDefinedActivities.FindActivity((ActivityTypeEnum)wd.ActivityType, wd.ActivityTypeID);
                                        wd.ActivityName = activity.ActivityName;
                                    }
                                    else
                                    {
                                        wd.ActivityName = MainForm.rm.GetString(String.Format("Activity_{0}_Name", ((ActivityTypeEnum)wd.ActivityType)));
                                    }
                                    DoneActivitiesPerArea.Add(wd);
                                }
                                // The count is added unchanged to the all-period total.
                                wd.TotalTime += item[j].Count;

                                if (wd.ValueDataList.Count < period + 1)
                                {
                                    wd.ExtendTimeList(period + 1);
                                }

                                // The same count is added to the slot of this period.
                                wd.ValueDataList[period] += item[j].Count;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Show results for the selected statistics type and grouping.
        /// </summary>
        private void ViewResults()
        {
            // Does nothing while there are no wait-time entries. Exceptions are written to the
            // console, and the screen keeps what it showed before.
            try
            {
                if( WaitTimesPerArea.Count == 0 )
                    return;
                // Dispatches on the property value and passes the current groupBy field.
                switch (StatisticsType)
                {
                    case ActivityStatisticsForm.StatisticsTypeEnum.WaitTime:
                        ViewWaitTimeResult(groupBy);
                        break;
                    case ActivityStatisticsForm.StatisticsTypeEnum.WorkTime:
                        ViewWorkTimeResult(groupBy);
                        break;
                    case ActivityStatisticsForm.StatisticsTypeEnum.NumberOfActivities:
                        ViewActivitiesDoneResult(groupBy);
                        break;
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Writes display names into the layout's own ActivityTypeInfo objects, builds the
        /// name-sorted uniqueActivities and the list box, and sorts UniqueAreas. It must run after
        /// any pass that appends areas. Without a layout the list box is only cleared and
        /// uniqueActivities keeps its previous value.
        /// </summary>
        private void FillActivitiesAndSort()
        {
            LayoutData layout = null; ;
            if (this.ModelData.Results != null)
            {
                layout = ModelData.Results.Layout;
            }
            // Clearing the items also drops any selection, so "Show only" draws nothing until an
            // activity is selected again.
            listBoxActivityTypes.Items.Clear();
            if ( layout != null && layout.UniqueActivityTypesPerformed != null)
            {
                // Names are written for every performed type before the sort below, because the
                // sort keys on them.
                for (int i = 0; i < layout.UniqueActivityTypesPerformed.Count; ++i)
                {
                    ActivityTypeInfo info = layout.UniqueActivityTypesPerformed[i];
                    ActivityTypeEnum activityType = info.ActivityType;
                    string name = null;
                    Activity actInfo = null;
                    if (activityType == ActivityTypeEnum.User)
                    {
                        // FindActivity may return null here. The name then stays as it was.
                        actInfo = SyvoLia.Baseclasses.ModelDataHolder.UserDefinedActivities.FindActivity(activityType, info.ActivityTypeID);
                        if (actInfo != null)
                            name = actInfo.ActivityName;
                        else
                            name = null;
                    }
                    else
                    {
                        // Built-in names come from the resource key Activity_ followed by the enum
                        // member name and _Name.
                        name = MainForm.rm.GetString(String.Format("Activity_{0}_Name", activityType.ToString()));
                    }
                    // When no name is found, the name already on the layout object is kept.
                    if (name != null)
                        info.ActivityName = name;
                }

                // OrderBy keeps layout order for equal names and puts null names first.
                uniqueActivities = ModelData.Results.Layout.UniqueActivityTypesPerformed.OrderBy(o => o.ActivityName).ToList();

                // The list box order follows the sorted list, leaving out activities without a
                // name.
                for (int i = 0; i < uniqueActivities.Count; ++i)
                {
                    // Activities without a name are left out of the list box but stay in
                    // uniqueActivities, so the two can differ in length and order.
                    if (uniqueActivities[i].ActivityName != null)
                        listBoxActivityTypes.Items.Add(new ActivityTypeInfo(uniqueActivities[i].ActivityType, uniqueActivities[i].ActivityTypeID, uniqueActivities[i].ActivityName));
                }

                // Ascending area numbers set the bar order and row order in every by-area view.
                this.UniqueAreas.Sort();
            }
        }

        /// <summary>
        /// Labels chart X values 1..n and grid rows 1..n with the start of each report period.
        /// PeriodStartDates must hold at least ReportPeriodsAvailable entries, and the grid must
        /// have ReportPeriodsAvailable + 1 rows.
        /// </summary>
        private void PrintPeriodCaptions()
        {
            // Clears the labels again, so the period captions replace any labels the view added.
            netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Clear();
            DateTime periodStart;
            int i;
            string caption = null;

            // One caption per period, for X value i + 1 and grid row i + 1.
            for (i = 0; i < ReportPeriodsAvailable; ++i)
            {
                periodStart = ModelData.Results.PeriodStartDates[i];
                // The caption text depends on the report length, the period start and the UI
                // culture.
                caption = SyvoLia.Baseclasses.DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, periodStart, MainForm.culture); 
                netChartActivityWaitTimes.ChartArea.AxisX.ValueLabels.Add(i + 1, caption);
                tableActivityData.Rows[i + 1].Caption = caption;
            }
        }

        #region Properties
        /// <summary>
        /// Changing the type updates the Y axis title and redraws at once; assigning the current
        /// value does nothing.
        /// </summary>
        private StatisticsTypeEnum StatisticsType
        {
            get
            {
                return this.statisticsType;
            }
            set
            {
                // An equal value returns at once, with no title change and no redraw.
                if (statisticsType != value)
                {
                    statisticsType = value;
                    switch (statisticsType)
                    {
                        case StatisticsTypeEnum.WaitTime:
                            netChartActivityWaitTimes.ChartArea.AxisY.Text = "Wait times (h)";
                            break;

                        case StatisticsTypeEnum.WorkTime:
                            netChartActivityWaitTimes.ChartArea.AxisY.Text = "Work time (h)";
                            break;

                        case StatisticsTypeEnum.NumberOfActivities:
                            netChartActivityWaitTimes.ChartArea.AxisY.Text = "# of activities";
                            break;
                    }

                    // Redraws with whatever grouping is current at this moment.
                    ViewResults();
                }
            }
        }

        /// <summary>
        /// Only rotates the X labels and never redraws, so every caller follows a change with
        /// ViewResults.
        /// </summary>
        private GroupByEnum GroupBy
        {
            get
            {
                return groupBy;
            }
            set
            {
                // An equal value leaves the label rotation unchanged.
                if (groupBy != value)
                {
                    groupBy = value;
                    switch (groupBy)
                    {
                        case GroupByEnum.MineArea:
                            // Area numbers are short, so their labels stay horizontal.
                            netChartActivityWaitTimes.ChartArea.AxisX.AnnotationRotation = 0;
                            break;
                        case GroupByEnum.EachActivity:
                            // Activity names are long, so they are drawn at 45 degrees; area
                            // numbers stay horizontal.
                            netChartActivityWaitTimes.ChartArea.AxisX.AnnotationRotation = 45;
                            break;
                    }
                }
            }
        }
        #endregion

        #region Framework Events
        /// <summary>
        /// Fits the grid into the presentation panel whenever the main panel resizes. The
        /// presentation panel is anchored on all sides, so it resizes along with the main panel.
        /// </summary>
        private void panelMain2_Resize(object sender, System.EventArgs e)
        {
            // Make table so large that it fits inside the group box.
            Size size = panelPresentation.ClientSize;
            Size newSize = size;

            // Keeps the left margin on both sides and uses it again at the bottom. Example: a 904
            // × 512 panel with the grid at (16, 222) gives 872 × 274.
            newSize.Width -= tableActivityData.Location.X * 2;
            newSize.Height -= tableActivityData.Location.Y + tableActivityData.Location.X;
            // Below 10 pixels in either direction the grid is hidden; otherwise it comes back only
            // in table mode.
            if (newSize.Width < 10 || newSize.Height < 10)
            {
                tableActivityData.Visible = false;
            }
            else
                if (radioButtonTable.Checked)
                    tableActivityData.Visible = true;

            tableActivityData.SetMaximumSize(newSize);
            tableActivityData.OnRowColChanged(0);
        }


        /// <summary>
        /// After the user resizes a column, the grid gets the same OnRowColChanged(0) notice that
        /// the views send after they redraw.
        /// </summary>
        private void tableResourceData_AfterResizeColumn(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            tableActivityData.OnRowColChanged(0);
        }

        private void ViewVehiclesChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Both Chart and Table raise this. Visibility follows them only when the grid holds data
        /// rows beyond its header; otherwise both stay hidden as LoadData left them.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (tableActivityData.Rows.Count > tableActivityData.Rows.Fixed)
            {
                // Chart visibility follows the Chart button and grid visibility follows the Table
                // button. The two buttons exclude each other.
                netChartActivityWaitTimes.Visible = radioButtonChart.Checked;
                tableActivityData.Visible = radioButtonTable.Checked;
            }
        }


        private void groupBoxPresentation_Resize(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// CheckedChanged fires on both check and uncheck. Acting only on the checked side means
        /// that switching between "All activities" and "Show only" redraws once.
        /// </summary>
        private void radioButtonViewAllVehicles_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonViewAll.Checked)
            {
                // The footer is hidden, and the X axis shows the value labels that the views add.
                netChartActivityWaitTimes.Footer.Visible = false;
                netChartActivityWaitTimes.ChartArea.AxisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ValueLabels;
                // Redraws once for the new mode.
                ViewResults();
            }
        }

        private void radioButtonShowOnly_CheckedChanged(object sender, System.EventArgs e)
        {

            // The list box can be used only in "Show only" mode, which matches its disabled start
            // in the designer.
            if (radioButtonShowOnly.Checked)
            {
                netChartActivityWaitTimes.Footer.Visible = false;
                // The list box is enabled only while this mode is checked.
                listBoxActivityTypes.Enabled = true;
                netChartActivityWaitTimes.ChartArea.AxisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ValueLabels;
                ViewResults();
            }
            else
            {
                // Unchecking disables the list box but leaves its selection in place.
                listBoxActivityTypes.Enabled = false;
            }
        }

        /// <summary>
        /// Invoke runs LoadData on the thread that owns the form. args holds one null element,
        /// which is passed as the modelData argument. Any exception from Invoke or LoadData is
        /// swallowed.
        /// </summary>
        private void DataStorage_NewOutputEvent()
        {
            object[] args = new object[1];
            // LoadData matches LoadDelegate, so Invoke can call it on the thread that owns the
            // form.
            SubScreenBase.LoadDelegate useDelegate = new LoadDelegate(LoadData);
            try
            {
                // Control.Invoke waits until LoadData has run on the UI thread.
                this.Invoke(useDelegate, args);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// GroupBy does not redraw by itself, so ViewResults is called explicitly.
        /// </summary>
        private void radioButtonGroupByArea_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonGroupEachArea.Checked)
            {
                // The GroupBy change turns the labels back to horizontal.
                this.GroupBy = GroupByEnum.MineArea;
                ViewResults();
            }
        }

        private void radioButtonGroupByType_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonGroupType.Checked)
            {
                // Rotates the labels to 45 degrees for activity names or period captions.
                this.GroupBy = GroupByEnum.EachActivity;
                ViewResults();
            }
        }

        /// <summary>
        /// Redraws on every selection change, including in "All activities" mode, where the
        /// selection is not used.
        /// </summary>
        private void listBoxResourcePool_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every change redraws, even when the current view ignores the selection.
            ViewResults();
        }

        /// <summary>
        /// The StatisticsType setter redraws, so no ViewResults call is needed here.
        /// </summary>
        private void radioButtonWaitTime_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonWaitTime.Checked)
            {
                this.StatisticsType = StatisticsTypeEnum.WaitTime;
            }
        }

        private void radioButtonTotalTime_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonTotalTime.Checked)
            {
                // Selecting Total time shows the work-time statistics, and the setter redraws.
                this.StatisticsType = StatisticsTypeEnum.WorkTime;
            }
        }

        private void radioButtonNumberOfActivities_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonNumberOfActivities.Checked)
            {
                // Selecting counts sets the "# of activities" axis title and redraws.
                this.StatisticsType = StatisticsTypeEnum.NumberOfActivities;
            }
        }

        #region Designer generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityStatisticsForm));
            this.tableActivityData = new NETFlexGrid.NETFlexGrid();
            this.radioButtonViewAll = new System.Windows.Forms.RadioButton();
            this.netChartActivityWaitTimes = new NETChart.NETChart();
            this.radioButtonTable = new System.Windows.Forms.RadioButton();
            this.radioButtonChart = new System.Windows.Forms.RadioButton();
            this.listBoxActivityTypes = new System.Windows.Forms.ListBox();
            this.labelViewModeCaption = new System.Windows.Forms.Label();
            this.radioButtonShowOnly = new System.Windows.Forms.RadioButton();
            this.panelMain2 = new System.Windows.Forms.Panel();
            this.panelPresentation = new ExtendedPanel.ExtendedPanel();
            this.labelPresentationCaption = new System.Windows.Forms.Label();
            this.panelViewMode = new ExtendedPanel.ExtendedPanel();
            this.panelStatisticsType = new ExtendedPanel.ExtendedPanel();
            this.radioButtonTotalTime = new System.Windows.Forms.RadioButton();
            this.radioButtonWaitTime = new System.Windows.Forms.RadioButton();
            this.labelStatisticsTypeCaption = new System.Windows.Forms.Label();
            this.panelGroupBy = new ExtendedPanel.ExtendedPanel();
            this.radioButtonGroupType = new System.Windows.Forms.RadioButton();
            this.radioButtonGroupEachArea = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonNumberOfActivities = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.tableActivityData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChartActivityWaitTimes)).BeginInit();
            this.panelMain2.SuspendLayout();
            this.panelPresentation.SuspendLayout();
            this.panelViewMode.SuspendLayout();
            this.panelStatisticsType.SuspendLayout();
            this.panelGroupBy.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableActivityData
            // 
            this.tableActivityData.AllowEditing = false;
            this.tableActivityData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.tableActivityData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.tableActivityData.AutoAdjustSize = false;
            this.tableActivityData.AutoClipboard = true;
            this.tableActivityData.ColumnInfo = resources.GetString("tableActivityData.ColumnInfo");
            this.tableActivityData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tableActivityData.Location = new System.Drawing.Point(16, 222);
            this.tableActivityData.Name = "tableActivityData";
            this.tableActivityData.Rows.Count = 1;
            this.tableActivityData.Rows.DefaultSize = 19;
            this.tableActivityData.Size = new System.Drawing.Size(872, 272);
            this.tableActivityData.StyleInfo = resources.GetString("tableActivityData.StyleInfo");
            this.tableActivityData.TabIndex = 4;
            this.tableActivityData.Visible = false;
            this.tableActivityData.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.tableResourceData_AfterResizeColumn);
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
            this.radioButtonViewAll.Text = "All activities";
            this.radioButtonViewAll.CheckedChanged += new System.EventHandler(this.radioButtonViewAllVehicles_CheckedChanged);
            // 
            // netChartActivityWaitTimes
            // 
            this.netChartActivityWaitTimes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.netChartActivityWaitTimes.BackColor = System.Drawing.Color.White;
            this.netChartActivityWaitTimes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netChartActivityWaitTimes.Location = new System.Drawing.Point(16, 222);
            this.netChartActivityWaitTimes.Name = "netChartActivityWaitTimes";
            this.netChartActivityWaitTimes.PropBag = resources.GetString("netChartActivityWaitTimes.PropBag");
            this.netChartActivityWaitTimes.ShowStackedTooltip = false;
            this.netChartActivityWaitTimes.ShowType = NETChart.NETChart.ShowTypes.ShowForm;
            this.netChartActivityWaitTimes.Size = new System.Drawing.Size(872, 272);
            this.netChartActivityWaitTimes.TabIndex = 7;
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
            // listBoxActivityTypes
            // 
            this.listBoxActivityTypes.Enabled = false;
            this.listBoxActivityTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBoxActivityTypes.Location = new System.Drawing.Point(120, 56);
            this.listBoxActivityTypes.Name = "listBoxActivityTypes";
            this.listBoxActivityTypes.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxActivityTypes.Size = new System.Drawing.Size(144, 82);
            this.listBoxActivityTypes.TabIndex = 2;
            this.listBoxActivityTypes.SelectedIndexChanged += new System.EventHandler(this.listBoxResourcePool_SelectedIndexChanged);
            // 
            // labelViewModeCaption
            // 
            this.labelViewModeCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelViewModeCaption.Location = new System.Drawing.Point(16, 16);
            this.labelViewModeCaption.Name = "labelViewModeCaption";
            this.labelViewModeCaption.Size = new System.Drawing.Size(160, 16);
            this.labelViewModeCaption.TabIndex = 1;
            this.labelViewModeCaption.Text = "Show mode";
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
            this.panelPresentation.Controls.Add(this.netChartActivityWaitTimes);
            this.panelPresentation.Controls.Add(this.radioButtonChart);
            this.panelPresentation.Controls.Add(this.tableActivityData);
            this.panelPresentation.Controls.Add(this.labelPresentationCaption);
            this.panelPresentation.Controls.Add(this.radioButtonTable);
            this.panelPresentation.Controls.Add(this.panelViewMode);
            this.panelPresentation.Controls.Add(this.panelStatisticsType);
            this.panelPresentation.Controls.Add(this.panelGroupBy);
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
            this.labelPresentationCaption.Text = "Activity statistics";
            // 
            // panelViewMode
            // 
            this.panelViewMode.BorderColor = System.Drawing.Color.Gray;
            this.panelViewMode.CaptionColorOne = System.Drawing.Color.White;
            this.panelViewMode.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelViewMode.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelViewMode.CaptionTextColor = System.Drawing.Color.Black;
            this.panelViewMode.Controls.Add(this.radioButtonViewAll);
            this.panelViewMode.Controls.Add(this.listBoxActivityTypes);
            this.panelViewMode.Controls.Add(this.labelViewModeCaption);
            this.panelViewMode.Controls.Add(this.radioButtonShowOnly);
            this.panelViewMode.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelViewMode.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelViewMode.Location = new System.Drawing.Point(16, 40);
            this.panelViewMode.Name = "panelViewMode";
            this.panelViewMode.ShowCaption = false;
            this.panelViewMode.Size = new System.Drawing.Size(280, 144);
            this.panelViewMode.TabIndex = 14;
            // 
            // panelStatisticsType
            // 
            this.panelStatisticsType.BorderColor = System.Drawing.Color.Gray;
            this.panelStatisticsType.CaptionColorOne = System.Drawing.Color.White;
            this.panelStatisticsType.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelStatisticsType.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelStatisticsType.CaptionTextColor = System.Drawing.Color.Black;
            this.panelStatisticsType.Controls.Add(this.radioButtonNumberOfActivities);
            this.panelStatisticsType.Controls.Add(this.radioButtonTotalTime);
            this.panelStatisticsType.Controls.Add(this.radioButtonWaitTime);
            this.panelStatisticsType.Controls.Add(this.labelStatisticsTypeCaption);
            this.panelStatisticsType.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelStatisticsType.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelStatisticsType.Location = new System.Drawing.Point(302, 40);
            this.panelStatisticsType.Name = "panelStatisticsType";
            this.panelStatisticsType.ShowCaption = false;
            this.panelStatisticsType.Size = new System.Drawing.Size(144, 144);
            this.panelStatisticsType.TabIndex = 14;
            // 
            // radioButtonTotalTime
            // 
            this.radioButtonTotalTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonTotalTime.Location = new System.Drawing.Point(16, 67);
            this.radioButtonTotalTime.Name = "radioButtonTotalTime";
            this.radioButtonTotalTime.Size = new System.Drawing.Size(104, 24);
            this.radioButtonTotalTime.TabIndex = 2;
            this.radioButtonTotalTime.Text = "Total time";
            this.radioButtonTotalTime.CheckedChanged += new System.EventHandler(this.radioButtonTotalTime_CheckedChanged);
            // 
            // radioButtonWaitTime
            // 
            this.radioButtonWaitTime.Checked = true;
            this.radioButtonWaitTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonWaitTime.Location = new System.Drawing.Point(16, 40);
            this.radioButtonWaitTime.Name = "radioButtonWaitTime";
            this.radioButtonWaitTime.Size = new System.Drawing.Size(104, 24);
            this.radioButtonWaitTime.TabIndex = 2;
            this.radioButtonWaitTime.TabStop = true;
            this.radioButtonWaitTime.Text = "Wait time";
            this.radioButtonWaitTime.CheckedChanged += new System.EventHandler(this.radioButtonWaitTime_CheckedChanged);
            // 
            // labelStatisticsTypeCaption
            // 
            this.labelStatisticsTypeCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatisticsTypeCaption.Location = new System.Drawing.Point(16, 16);
            this.labelStatisticsTypeCaption.Name = "labelStatisticsTypeCaption";
            this.labelStatisticsTypeCaption.Size = new System.Drawing.Size(120, 16);
            this.labelStatisticsTypeCaption.TabIndex = 1;
            this.labelStatisticsTypeCaption.Text = "Type";
            // 
            // panelGroupBy
            // 
            this.panelGroupBy.BorderColor = System.Drawing.Color.Gray;
            this.panelGroupBy.CaptionColorOne = System.Drawing.Color.White;
            this.panelGroupBy.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelGroupBy.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelGroupBy.CaptionTextColor = System.Drawing.Color.Black;
            this.panelGroupBy.Controls.Add(this.radioButtonGroupType);
            this.panelGroupBy.Controls.Add(this.radioButtonGroupEachArea);
            this.panelGroupBy.Controls.Add(this.label1);
            this.panelGroupBy.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelGroupBy.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelGroupBy.Location = new System.Drawing.Point(452, 40);
            this.panelGroupBy.Name = "panelGroupBy";
            this.panelGroupBy.ShowCaption = false;
            this.panelGroupBy.Size = new System.Drawing.Size(144, 144);
            this.panelGroupBy.TabIndex = 14;
            // 
            // radioButtonGroupType
            // 
            this.radioButtonGroupType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonGroupType.Location = new System.Drawing.Point(16, 64);
            this.radioButtonGroupType.Name = "radioButtonGroupType";
            this.radioButtonGroupType.Size = new System.Drawing.Size(104, 24);
            this.radioButtonGroupType.TabIndex = 2;
            this.radioButtonGroupType.Text = "Each activity";
            this.radioButtonGroupType.CheckedChanged += new System.EventHandler(this.radioButtonGroupByType_CheckedChanged);
            // 
            // radioButtonGroupEachArea
            // 
            this.radioButtonGroupEachArea.Checked = true;
            this.radioButtonGroupEachArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonGroupEachArea.Location = new System.Drawing.Point(16, 40);
            this.radioButtonGroupEachArea.Name = "radioButtonGroupEachArea";
            this.radioButtonGroupEachArea.Size = new System.Drawing.Size(104, 24);
            this.radioButtonGroupEachArea.TabIndex = 2;
            this.radioButtonGroupEachArea.TabStop = true;
            this.radioButtonGroupEachArea.Text = "Each area";
            this.radioButtonGroupEachArea.CheckedChanged += new System.EventHandler(this.radioButtonGroupByArea_CheckedChanged);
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
            // radioButtonNumberOfActivities
            // 
            this.radioButtonNumberOfActivities.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonNumberOfActivities.Location = new System.Drawing.Point(16, 94);
            this.radioButtonNumberOfActivities.Name = "radioButtonNumberOfActivities";
            this.radioButtonNumberOfActivities.Size = new System.Drawing.Size(104, 24);
            this.radioButtonNumberOfActivities.TabIndex = 3;
            this.radioButtonNumberOfActivities.Text = "# of activities";
            this.radioButtonNumberOfActivities.CheckedChanged += new System.EventHandler(this.radioButtonNumberOfActivities_CheckedChanged);
            // 
            // ActivityStatisticsForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "ActivityStatisticsForm";
            this.Size = new System.Drawing.Size(936, 542);
            ((System.ComponentModel.ISupportInitialize)(this.tableActivityData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChartActivityWaitTimes)).EndInit();
            this.panelMain2.ResumeLayout(false);
            this.panelPresentation.ResumeLayout(false);
            this.panelViewMode.ResumeLayout(false);
            this.panelStatisticsType.ResumeLayout(false);
            this.panelGroupBy.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
