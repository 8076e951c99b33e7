/*
 * Keeps per-vehicle statistics for a mine model up to date, shows them in the resource grid and
 * chart, and exports them to an Excel sheet. ProcessDataRequired builds or extends the paired
 * lists VehList and VehStatList, using only vehicles with positive StatisticsUtilization. It feeds
 * each newly received period into every vehicle's statistics and, in single-vehicle mode, into the
 * chart, then refreshes the view. ExportData saves the form's view settings, switches them to
 * produce three renderings of the grid, and copies each through the clipboard onto one sheet. Its
 * finally block puts the saved settings back. The two static helpers find the deepest visible
 * control under a point or under the mouse cursor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.C1Excel;
using C1.Win.C1FlexGrid;
using NETChart;
using NETFlexGrid;
using SyvoLia.Core;
using SyvoLia.Baseclasses;
using C1.Win.C1Chart;
using log4net;

namespace MineSimulator.Forms
{
    public partial class VehicleResourceForm : SubScreenBase
    {
        /// <summary>
        /// Exports three blocks to one sheet named after the form: work data as percentages, the
        /// same data as absolute values, then the breakdown data. Each block is copied from the
        /// grid through the clipboard and pasted below the previous one. Returns true only when no
        /// clipboard or export error text was collected.
        /// </summary>
        public override bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error)
        {
            // The return value depends only on whether any message was appended here, so the
            // string must start empty.
            error = "";
            Point selection = Point.Empty;
            string strError = null;
            // The current view settings are saved because the export changes all four of them, and
            // the finally block needs the saved values to restore the user's view.
            VehicleResourceForm.DataTypeToShowEnum dataType = this.dataTypeToShow;
            VehicleResourceForm.VehicleModeToShowEnum vehicleMode = this.VehicleModeToShow;
            VehicleResourceForm.GroupByEnum groupy = this.GroupBy;
            bool showPercentage = ShowResultsAsPercentage;
            // Only ExportResultsToExcel is handled. Any other export type leaves error empty, so
            // the method returns true without writing anything.
            switch (exportInfo.ExportType)
            {
                case ExportToExcelInfo.ExportTypeEnum.ExportResultsToExcel:
                    try
                    {
                        C1XLBook book = (C1XLBook)fileObject;
                        C1.C1Excel.XLSheet sheet = null;
                        // An existing sheet with the form's name is reused, so repeated exports
                        // into the same book write into one sheet rather than adding more.
                        if (book.Sheets.Contains(this.formName))
                        {
                            sheet = book.Sheets[this.formName];
                        }
                        else
                        {
                            sheet = book.Sheets.Add(this.formName);
                        }

                        ShowResultsAsPercentage = true;

                        C1.C1Excel.XLStyle intStyle = new XLStyle(sheet.Book);
                        intStyle.Format = C1.C1Excel.XLStyle.FormatDotNetToXL("N0");
                        intStyle.BackColor = exportInfo.BackColor;

                        // prevError stays true while every block so far has copied successfully. A
                        // clipboard failure sets it false, and each later block is then skipped.
                        bool prevError = true;

                        C1.C1Excel.XLStyle percentStyle = new XLStyle(sheet.Book);
                        percentStyle.Format = C1.C1Excel.XLStyle.FormatDotNetToXL("P1");
                        percentStyle.BackColor = exportInfo.BackColor;

                        XLCellRange range = null;
                        // lastColumn is read before the view settings change, and it bounds the
                        // merges, styles and clearing for all three blocks.
                        int lastColumn = this.netFlexGridResourceData.Cols.Count - 1;
                        this.DataTypeToShow = VehicleResourceForm.DataTypeToShowEnum.WorkDataAll;
                        this.VehicleModeToShow = VehicleResourceForm.VehicleModeToShowEnum.All;
                        this.GroupBy = VehicleResourceForm.GroupByEnum.EachVehicle;

                        this.ViewResults();

                        // The selection runs from row 1, column 1 to the grid's last row and
                        // column. CopyWithHeaders then puts it on the clipboard, and PasteData
                        // reads it from there.
                        CellRange cells = this.netFlexGridResourceData.GetCellRange(1, 1,
                                                                                    this.netFlexGridResourceData.Rows.Count - 1,
                                                                                    this.netFlexGridResourceData.Cols.Count - 1);
                        this.netFlexGridResourceData.Select(cells);
                        if (!this.netFlexGridResourceData.CopyWithHeaders(out strError))
                        {
                            // When the copy fails, the text of the window holding the clipboard is
                            // added to the message, or "None" when no owner text is returned.
                            string owner = ClipboardUtil.GetOpenClipboardWindowText();
                            error += string.Format("Clipboard error:{0}. Lock from:{1}\n", strError, owner == null ? "None" : owner);
                            prevError = false;
                        }
                        else
                        {
                            // Row 0 is merged across every grid column to hold the caption for the
                            // percentage block.
                            range = new XLCellRange(sheet, 0, 0, 0, lastColumn);

                            sheet.MergedCells.Add(range);
                            range.Style = exportInfo.StyleCaption;
                            sheet[0, 0].Value = "New setup";
                            // The data is pasted starting at row 1, column 0. The returned point
                            // is then used as the last pasted row (Y) and the last pasted column
                            // (X).
                            selection = PasteData(sheet, 1, 0, null, true);

                            // Rows 1 to the last pasted row get the P1 percent format. Scaling
                            // then starts at row 2, which leaves the header row unchanged.
                            range = new XLCellRange(sheet, 1, selection.Y, 0, lastColumn);
                            range.Style = percentStyle;
                            range = new XLCellRange(sheet, 2, selection.Y, 0, lastColumn);
                            ModifyExcelNumbers(sheet, range, 0.01);
                        }

                        if (prevError)
                        {
                            // startPoint holds the last row of the previous block. The caption
                            // goes one row below it and the paste starts two rows below. For
                            // example, if the first block ended at row 20, the caption goes in row
                            // 21 and the data starts at row 22.
                            Point startPoint = selection;

                            ShowResultsAsPercentage = false;
                            // InitTable runs after ShowResultsAsPercentage is switched off, so the
                            // grid is rebuilt before ViewResults fills it with absolute values.
                            InitTable();
                            this.ViewResults();
                            cells = this.netFlexGridResourceData.GetCellRange(1, 1,
                                                                              this.netFlexGridResourceData.Rows.Count - 1,
                                                                              this.netFlexGridResourceData.Cols.Count - 1);
                            this.netFlexGridResourceData.Select(cells);
                            if (!this.netFlexGridResourceData.CopyWithHeaders(out strError))
                            {
                                string owner = ClipboardUtil.GetOpenClipboardWindowText();
                                error += string.Format("Clipboard error:{0}. Lock from:{1}\n", strError, owner == null ? "None" : owner);
                                prevError = false;
                            }
                            else
                            {
                                range = new XLCellRange(sheet, startPoint.Y+1, startPoint.Y+1, 0, selection.X);

                                sheet.MergedCells.Add(range);
                                range.Style = exportInfo.StyleCaption;
                                sheet[startPoint.Y+1, 0].Value = "";
                                // selection still equals startPoint here, so selection.Y + 2 is
                                // the same row as startPoint.Y + 2.
                                selection = PasteData(sheet, selection.Y+2, 0, null, true);

                                // N0 integer formatting covers this block from its first pasted
                                // row to its last.
                                range = new XLCellRange(sheet, startPoint.Y + 2, selection.Y, 0, lastColumn);
                                range.Style = intStyle;
                            }
                        }

                        if (prevError)
                        {
                            Point startPoint = selection;

                            ShowResultsAsPercentage = false;
                            // Only DataTypeToShow changes for the breakdown block.
                            // VehicleModeToShow and GroupBy keep the All and EachVehicle values
                            // set earlier.
                            this.DataTypeToShow = VehicleResourceForm.DataTypeToShowEnum.BrokenInfo;
                            InitTable();
                            this.ViewResults();

                            try
                            {
                                // The rows below the previous block are cleared of formulas and
                                // values before pasting, as many rows as the grid now holds. Any
                                // failure while clearing is ignored so that the copy still runs.
                                range = new XLCellRange(sheet, startPoint.Y + 1, startPoint.Y + this.netFlexGridResourceData.Rows.Count, 0, lastColumn);
                                ClearFormulas(sheet, range);
                                range.Value = "";
                            }
                            catch { }

                            cells = this.netFlexGridResourceData.GetCellRange(1, 1,
                                                                              this.netFlexGridResourceData.Rows.Count - 1,
                                                                              this.netFlexGridResourceData.Cols.Count - 1);
                            this.netFlexGridResourceData.Select(cells);
                            if (!this.netFlexGridResourceData.CopyWithHeaders(out strError))
                            {
                                string owner = ClipboardUtil.GetOpenClipboardWindowText();
                                error += string.Format("Clipboard error:{0}. Lock from:{1}\n", strError, owner == null ? "None" : owner);
                                prevError = false;
                            }
                            else
                            {
                                range = new XLCellRange(sheet, startPoint.Y + 1, startPoint.Y + 1, 0, selection.X);

                                sheet.MergedCells.Add(range);
                                range.Style = exportInfo.StyleCaption;
                                sheet[startPoint.Y + 1, 0].Value = "";
                                selection = PasteData(sheet, selection.Y + 2, 0, null, true);

                                range = new XLCellRange(sheet, startPoint.Y + 2, selection.Y, 0, lastColumn);
                                range.Style = intStyle;
                            }

                            // Columns are auto-sized only when this third block runs, which
                            // requires both earlier copies to have succeeded.
                            AutoSizeColumns(sheet, 0, lastColumn);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception is recorded as an error message instead of propagating, and
                        // the finally block still restores the view.
                        error += string.Format("Export error:{0}\n", ex.Message);
                    }
                    finally
                    {
                        // Restoring the saved settings and calling ViewResults returns the grid to
                        // what the user saw before the export, whether or not the export
                        // succeeded.
                        this.DataTypeToShow = dataType;
                        this.VehicleModeToShow = vehicleMode;
                        this.GroupBy = groupy;
                        ShowResultsAsPercentage = showPercentage;
                        this.ViewResults();
                    }
                    break;
            }

            if (string.IsNullOrEmpty(error))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches recursively and takes the first visible child, in Controls order, whose Bounds
        /// contain pos. The point is shifted into that child's coordinates by subtracting Left and
        /// Top, so (50,40) over a child at Left 30, Top 10 becomes (20,30). The deepest match is
        /// returned, or null when no child contains the point.
        /// </summary>
        public static Control FindControlAtPoint(Control container, Point pos)
        {
            Control child;
            foreach (Control c in container.Controls)
            {
                if (c.Visible && c.Bounds.Contains(pos))
                {
                    child = FindControlAtPoint(c, new Point(pos.X - c.Left, pos.Y - c.Top));
                    if (child == null)
                        return c;
                    else
                        return child;
                }
            }
            return null;
        }

        public static Control FindControlAtCursor(Form form)
        {
            // Cursor.Position is in screen coordinates. The form's bounds are tested first, then
            // the point is converted to client coordinates for the search. The result is null when
            // the cursor is outside the form.
            Point pos = Cursor.Position;
            if (form.Bounds.Contains(pos))
                return FindControlAtPoint(form, form.PointToClient(pos));
            return null;
        }
        /// <summary>
        /// The update runs only when Results and Settings both exist. The base method is called in
        /// every case, including after a logged exception.
        /// </summary>
        protected override void ProcessDataRequired()
        {
            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                try
                {
                    int i, period;
                    // Every period from UnprocessedDataFromPeriod through LastReceivedPeriodData,
                    // inclusive, is processed. For example, with 5 and 7, periods 5, 6 and 7 are
                    // fed to each vehicle. If the start is later than the end, the loops do
                    // nothing.
                    int periodProcessed = this.LastReceivedPeriodData;
                    CalculateDistanceBetweenDates();
                    if (ModelData.Results.Vehicles != null)
                    {
                        if (VehList != null)
                        {
                            VehicleStatInfo statVeh = null;
                            for (i = 0; i < VehList.Count; i++)
                            {
                                statVeh = FindVehicleStatistics(VehList[i]);
                                if (statVeh != null)
                                {
                                    for (period = this.UnprocessedDataFromPeriod; period <= periodProcessed; period++)
                                    {
                                        statVeh.RecalculateNewPeriod(VehList[i], period);
                                    }
                                }
                            }

                            // A count mismatch triggers a scan for vehicles that have no
                            // statistics yet. A vehicle added here gets a new VehicleStatInfo
                            // seeded with periodProcessed, rather than going through the
                            // per-period loop above.
                            if (VehStatList.Count != ModelData.Results.Vehicles.Count)
                            {
                                for (i = 0; i < ModelData.Results.Vehicles.Count; i++)
                                {
                                    if (FindVehicleStatistics(ModelData.Results.Vehicles[i]) == null && ModelData.Results.Vehicles[i].StatisticsUtilization > 0)
                                    {
                                        // VehList and VehStatList are always extended together, so
                                        // each listed vehicle has a statistics entry that
                                        // FindVehicleStatistics can match by ID.
                                        VehList.Add(ModelData.Results.Vehicles[i]);
                                        VehStatList.Add(new VehicleStatInfo(this.ModelData, ModelData.Results.Vehicles[i], periodProcessed));
                                        // The list is re-sorted and the vehicle display refilled
                                        // after each added vehicle.
                                        VehList.Sort(this.VehicleListSorter);
                                        FillVehicles();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // On the first call both lists are built from scratch.
                            // GetSelectedVehicles runs only on this path, after sorting.
                            VehList = new VehicleList();
                            VehStatList = new List<VehicleStatInfo>();

                            for (i = 0; i < ModelData.Results.Vehicles.Count; i++)
                            {
                                if (ModelData.Results.Vehicles[i].StatisticsUtilization > 0)
                                {
                                    VehList.Add(ModelData.Results.Vehicles[i]);
                                    VehStatList.Add(new VehicleStatInfo(this.ModelData, ModelData.Results.Vehicles[i], periodProcessed));
                                }
                            }
                            VehList.Sort(this.VehicleListSorter);
                            GetSelectedVehicles();
                            FillVehicles();
                        }
                    }

                    // The chart receives period data only while the single-vehicle view is
                    // selected.
                    if (radioButtonViewSingleVehicle.Checked)
                    {
                        // Plot chart
                        for (period = this.UnprocessedDataFromPeriod; period <= periodProcessed; period++)
                        {
                            this.AddPeriodForChart(netChartVehicleResource, period);
                        }

                    }

                    ViewResults();

                }
                catch (Exception ex)
                {
                    // The exception is logged with the model ID, or a note when ModelData is null,
                    // and is not rethrown, so the base call below still runs.
                    MainForm._logger.ErrorFormat("Error in process data in resource form for model {0}. Error:{1}",
                        ModelData == null ? "model data is null" : ModelData.ModelID.ToString(), ex.Message);
                }
            }

            base.ProcessDataRequired();
        }

        /// <summary>
        /// A linear search by vehicle ID that returns the first match, or null when VehStatList has
        /// no entry for the vehicle.
        /// </summary>
        private VehicleStatInfo FindVehicleStatistics(MineVehicle veh)
        {
            for (int i = 0; i < VehStatList.Count; i++)
            {
                if (VehStatList[i].VehicleID == veh.ID)
                {
                    return VehStatList[i];
                }
            }
            return null;
        }
    }
}
