// Stand-in for ComponentOne C1Excel: moves a C1XLBook to and from an NPOI workbook.
using System;
using System.Collections.Generic;
using System.Drawing;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace C1.C1Excel
{
    /// <summary>
    /// Copies a C1XLBook's sheets to and from an NPOI workbook. Read clears the book and adds one
    /// sheet per workbook sheet. When fillSheets is set, it also copies each non-blank cell's
    /// formula text and its value, using the cached result for a formula and a DateTime for a
    /// date-formatted number. It then copies non-General number formats, column widths converted
    /// from NPOI units to twips, and merged regions. Write builds an XSSF or HSSF workbook the
    /// other way round, creating one NPOI cell style per distinct XLStyle through a dictionary and
    /// skipping merges that overlap one already added.
    /// </summary>
    internal static class NpoiFile
    {
        /// <summary>
        /// NPOI column width units (1/256 of a character of about 7 pixels) per twip.
        /// </summary>
        private const double WidthPerTwip = 256.0 / 7 / 15;

        public static void Read(C1XLBook book, IWorkbook workbook, bool fillSheets)
        {
            book.Sheets.Clear();
            DataFormatter formatter = new DataFormatter();
            for (int s = 0; s < workbook.NumberOfSheets; s++)
            {
                ISheet source = workbook.GetSheetAt(s);
                XLSheet sheet = book.Sheets.Add(source.SheetName);
                if (!fillSheets)
                    continue;
                for (int r = source.FirstRowNum; r <= source.LastRowNum; r++)
                {
                    IRow row = source.GetRow(r);
                    for (int c = 0; row != null && c < row.LastCellNum; c++)
                    {
                        ICell cell = row.GetCell(c);
                        if (cell == null || cell.CellType == CellType.Blank)
                            continue;
                        XLCell target = sheet[r, c];
                        CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                        if (cell.CellType == CellType.Formula)
                            target.Formula = cell.CellFormula;
                        if (type == CellType.Numeric)
                            target.Value = DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue : cell.NumericCellValue;
                        else if (type == CellType.Boolean)
                            target.Value = cell.BooleanCellValue;
                        else
                            target.Value = formatter.FormatCellValue(cell);
                        // Only the number format of each cell's style is read here, whereas
                        // C1Excel loads fonts, colors, alignment and borders as well.
                        string format = cell.CellStyle.GetDataFormatString();
                        if (!string.IsNullOrEmpty(format) && format != "General")
                            target.Style = new XLStyle(book) { Format = format };
                    }
                }
                for (int c = 0; c < sheet.Columns.Count; c++)
                    sheet.Columns[c].Width = (int)(source.GetColumnWidth(c) / WidthPerTwip);
                foreach (CellRangeAddress a in source.MergedRegions)
                    sheet.MergedCells.Add(new XLCellRange(sheet, a.FirstRow, a.LastRow, a.FirstColumn, a.LastColumn));
            }
        }

        public static IWorkbook Write(C1XLBook book, bool xlsx)
        {
            IWorkbook workbook = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            Dictionary<XLStyle, ICellStyle> styles = new Dictionary<XLStyle, ICellStyle>();
            foreach (XLSheet sheet in book.Sheets)
            {
                ISheet target = workbook.CreateSheet(sheet.Name);
                foreach (KeyValuePair<long, XLCell> pair in sheet.Cells)
                {
                    int r = (int)(pair.Key >> 32), c = (int)(pair.Key & 0xffffffff);
                    XLCell cell = pair.Value;
                    if (cell.Value == null && cell.Style == null && string.IsNullOrEmpty(cell.Formula))
                        continue;
                    ICell t = (target.GetRow(r) ?? target.CreateRow(r)).CreateCell(c);
                    if (!string.IsNullOrEmpty(cell.Formula))
                        t.SetCellFormula(cell.Formula.TrimStart('='));
                    else if (cell.Value is DateTime)
                        t.SetCellValue((DateTime)cell.Value);
                    else if (cell.Value is bool)
                        t.SetCellValue((bool)cell.Value);
                    else if (cell.Value is IConvertible && !(cell.Value is string) && !(cell.Value is char) && !(cell.Value is Enum))
                        t.SetCellValue(Convert.ToDouble(cell.Value));
                    else if (cell.Value != null)
                        t.SetCellValue(cell.Value.ToString());
                    if (cell.Style != null)
                    {
                        ICellStyle style;
                        if (!styles.TryGetValue(cell.Style, out style))
                            styles[cell.Style] = style = CreateStyle(workbook, cell.Style);
                        t.CellStyle = style;
                    }
                }
                for (int c = 0; c < sheet.Columns.Count; c++)
                    if (sheet.Columns[c].Width >= 0)
                        target.SetColumnWidth(c, Math.Min(255 * 256, (int)(sheet.Columns[c].Width * WidthPerTwip)));
                // A cell is merged once: a range over cells already merged (a sheet written again after its file was
                // loaded merges its caption anew) keeps the first merge.
                foreach (XLCellRange range in sheet.MergedCells)
                {
                    CellRangeAddress region = new CellRangeAddress(range.RowFrom, range.RowTo, range.ColumnFrom, range.ColumnTo);
                    if (region.NumberOfCells > 1 && !target.MergedRegions.Exists(region.Intersects))
                        target.AddMergedRegion(region);
                }
            }
            return workbook;
        }

        private static ICellStyle CreateStyle(IWorkbook workbook, XLStyle xl)
        {
            ICellStyle style = workbook.CreateCellStyle();
            if (!string.IsNullOrEmpty(xl.Format))
                style.DataFormat = workbook.CreateDataFormat().GetFormat(xl.Format);
            if (xl.Font != null)
            {
                IFont font = workbook.CreateFont();
                font.FontName = xl.Font.Name;
                font.FontHeightInPoints = xl.Font.SizeInPoints;
                font.IsBold = xl.Font.Bold;
                font.IsItalic = xl.Font.Italic;
                style.SetFont(font);
            }
            if (!xl.BackColor.IsEmpty)
            {
                Color c = xl.BackColor;
                if (style is XSSFCellStyle)
                    ((XSSFCellStyle)style).SetFillForegroundColor(new XSSFColor(new byte[] { c.R, c.G, c.B }));
                else
                    style.FillForegroundColor = ((HSSFWorkbook)workbook).GetCustomPalette().FindSimilarColor(c.R, c.G, c.B).Indexed;
                style.FillPattern = FillPattern.SolidForeground;
            }
            style.Alignment = xl.AlignHorz == XLAlignHorzEnum.Left ? HorizontalAlignment.Left : xl.AlignHorz == XLAlignHorzEnum.Center ? HorizontalAlignment.Center : xl.AlignHorz == XLAlignHorzEnum.Right ? HorizontalAlignment.Right : HorizontalAlignment.General;
            style.WrapText = xl.WordWrap;
            style.BorderTop = Border(xl.BorderTop);
            style.BorderBottom = Border(xl.BorderBottom);
            return style;
        }

        private static BorderStyle Border(XLLineStyleEnum line)
        {
            return line == XLLineStyleEnum.Thin ? BorderStyle.Thin : line == XLLineStyleEnum.Medium ? BorderStyle.Medium : line == XLLineStyleEnum.Thick ? BorderStyle.Thick : BorderStyle.None;
        }
    }
}
