// Stand-in for ComponentOne C1Excel: an in-memory workbook of sheets, cells, styles and merged
// ranges, with only the members the program calls. Load and Save hand on to NPOI (.xlsx by
// extension, otherwise .xls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace C1.C1Excel
{
    public enum XLAlignHorzEnum { General, Left, Center, Right }

    public enum XLLineStyleEnum { None, Thin, Medium, Thick }

    public class XLStyle
    {
        public XLStyle(C1XLBook book)
        {
            Book = book;
        }

        internal C1XLBook Book { get; }
        public Color BackColor { get; set; } = Color.Empty;
        public string Format { get; set; } = "";
        public Font Font { get; set; }
        public XLAlignHorzEnum AlignHorz { get; set; }
        public bool WordWrap { get; set; }
        public XLLineStyleEnum BorderBottom { get; set; }
        public XLLineStyleEnum BorderTop { get; set; }

        /// <summary>
        /// Turns a .NET standard numeric format (N, F, P, C, D, E with precision) into an Excel
        /// number format; other strings are taken as custom formats, which Excel shares.
        /// </summary>
        public static string FormatDotNetToXL(string format)
        {
            Match m = Regex.Match(format ?? "", @"^([NnFfPpCcDdEe])(\d*)$");
            if (!m.Success)
                return format ?? "";
            int digits = m.Groups[2].Length > 0 ? int.Parse(m.Groups[2].Value) : 2;
            string decimals = digits > 0 ? "." + new string('0', digits) : "";
            switch (char.ToUpperInvariant(m.Groups[1].Value[0]))
            {
                case 'N': return "#,##0" + decimals;
                case 'F': return "0" + decimals;
                case 'P': return "0" + decimals + "%";
                case 'C': return "\"" + NumberFormatInfo.CurrentInfo.CurrencySymbol + "\"#,##0" + decimals;
                case 'E': return "0" + decimals + "E+00";
                default: return m.Groups[2].Length > 0 ? new string('0', digits) : "0";
            }
        }

        /// <summary>
        /// Turns an Excel number format into a .NET custom format ("General" gives "").
        /// </summary>
        public static string FormatXLToDotNet(string format)
        {
            return string.Equals(format, "General", StringComparison.OrdinalIgnoreCase) ? "" : format ?? "";
        }
    }

    public class XLCell
    {
        public object Value { get; set; }
        public XLStyle Style { get; set; }
        public string Formula { get; set; } = "";

        /// <summary>
        /// The value as shown, in the style's format; "" for an empty cell.
        /// </summary>
        public string Text
        {
            get
            {
                string format = Style != null ? XLStyle.FormatXLToDotNet(Style.Format) : "";
                IFormattable f = Value as IFormattable;
                return f != null && format.Length > 0 ? f.ToString(format, CultureInfo.CurrentCulture) : Convert.ToString(Value, CultureInfo.CurrentCulture) ?? "";
            }
        }
    }

    public class XLColumn
    {
        /// <summary>
        /// Width in twips; negative means the default width.
        /// </summary>
        public int Width { get; set; } = -1;
    }

    public class XLColumnCollection
    {
        private readonly XLSheet sheet;
        private readonly List<XLColumn> columns = new List<XLColumn>();

        internal XLColumnCollection(XLSheet sheet)
        {
            this.sheet = sheet;
        }

        public int Count => Math.Max(columns.Count, sheet.ColumnCount);

        public XLColumn this[int index]
        {
            get
            {
                while (columns.Count <= index)
                    columns.Add(new XLColumn());
                return columns[index];
            }
        }
    }

    public class XLRowCollection
    {
        private readonly XLSheet sheet;

        internal XLRowCollection(XLSheet sheet)
        {
            this.sheet = sheet;
        }

        public int Count => sheet.RowCount;
    }

    /// <summary>
    /// A block of cells from (RowFrom, ColumnFrom) to (RowTo, ColumnTo), both ends included.
    /// </summary>
    public class XLCellRange
    {
        private readonly XLSheet sheet;

        public XLCellRange(XLSheet sheet, int rowFrom, int rowTo, int colFrom, int colTo)
        {
            this.sheet = sheet;
            RowFrom = Math.Min(rowFrom, rowTo);
            RowTo = Math.Max(rowFrom, rowTo);
            ColumnFrom = Math.Min(colFrom, colTo);
            ColumnTo = Math.Max(colFrom, colTo);
        }

        public int RowFrom { get; }
        public int RowTo { get; }
        public int ColumnFrom { get; }
        public int ColumnTo { get; }

        public XLStyle Style { set { ForEach(c => c.Style = value); } }
        public object Value { set { ForEach(c => c.Value = value); } }

        public bool Contains(XLCellRange range)
        {
            return range.RowFrom >= RowFrom && range.RowTo <= RowTo && range.ColumnFrom >= ColumnFrom && range.ColumnTo <= ColumnTo;
        }

        private void ForEach(Action<XLCell> action)
        {
            for (int r = RowFrom; r <= RowTo; r++)
                for (int c = ColumnFrom; c <= ColumnTo; c++)
                    action(sheet[r, c]);
        }
    }

    public class XLCellRangeCollection : Collection<XLCellRange>
    {
    }

    public class XLSheet
    {
        private readonly Dictionary<long, XLCell> cells = new Dictionary<long, XLCell>();

        internal XLSheet(C1XLBook book, string name)
        {
            Book = book;
            Name = name;
            Columns = new XLColumnCollection(this);
            Rows = new XLRowCollection(this);
        }

        public string Name { get; }
        public C1XLBook Book { get; }
        public XLColumnCollection Columns { get; }
        public XLRowCollection Rows { get; }
        public XLCellRangeCollection MergedCells { get; } = new XLCellRangeCollection();
        internal int RowCount { get; private set; }
        internal int ColumnCount { get; private set; }

        /// <summary>
        /// The cell at a row and column, made on first use.
        /// </summary>
        public XLCell this[int row, int col]
        {
            get
            {
                if (row < 0 || col < 0)
                    throw new ArgumentOutOfRangeException(row < 0 ? "row" : "col");
                long key = ((long)row << 32) | (uint)col;
                XLCell cell;
                if (!cells.TryGetValue(key, out cell))
                {
                    cells[key] = cell = new XLCell();
                    RowCount = Math.Max(RowCount, row + 1);
                    ColumnCount = Math.Max(ColumnCount, col + 1);
                }
                return cell;
            }
        }

        internal IEnumerable<KeyValuePair<long, XLCell>> Cells => cells;
    }

    public class XLSheetCollection : IEnumerable
    {
        private readonly C1XLBook book;
        private readonly List<XLSheet> sheets = new List<XLSheet>();

        internal XLSheetCollection(C1XLBook book)
        {
            this.book = book;
        }

        public int Count => sheets.Count;
        public XLSheet this[int index] => sheets[index];
        public XLSheet this[string name] => sheets.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

        public XLSheet Add(string name)
        {
            if (Contains(name))
                throw new ArgumentException("A sheet named " + name + " already exists.");
            XLSheet sheet = new XLSheet(book, name);
            sheets.Add(sheet);
            return sheet;
        }

        public bool Contains(string name) => this[name] != null;
        public void Clear() => sheets.Clear();
        public IEnumerator GetEnumerator() => sheets.GetEnumerator();
    }

    public class C1XLBook
    {
        public C1XLBook()
        {
            Sheets = new XLSheetCollection(this);
        }

        public XLSheetCollection Sheets { get; }
        public Font DefaultFont { get; set; } = new Font("Arial", 10f);

        /// <summary>
        /// Pixels at 96 dpi to twips (1/1440 inch).
        /// </summary>
        public static int PixelsToTwips(int pixels)
        {
            return pixels * 15;
        }

        public void Load(string fileName)
        {
            Load(fileName, true);
        }

        /// <summary>
        /// Replaces the sheets with those of the file; without fillSheets only the empty sheets are made.
        /// </summary>
        public void Load(string fileName, bool fillSheets)
        {
            using (FileStream stream = File.OpenRead(fileName))
                NpoiFile.Read(this, NPOI.SS.UserModel.WorkbookFactory.Create(stream), fillSheets);
        }

        public void Save(string fileName)
        {
            NPOI.SS.UserModel.IWorkbook workbook = NpoiFile.Write(this, fileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase));
            using (FileStream stream = File.Create(fileName))
                workbook.Write(stream);
        }
    }
}
