// Stand-in for ComponentOne C1FlexGrid: the grid's data, structure, styles, sorting, totals,
// clipboard and binding. Painting, mouse, keys and editing are in C1FlexGrid.View.cs.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase : Control, ISupportInitialize
    {
        readonly RowCollection rows;
        readonly ColumnCollection cols;
        readonly CellStyleCollection styles = new CellStyleCollection();
        readonly GridTree tree;
        int row = -1, col = -1, rowSel = -1, colSel = -1, updating;
        bool layoutDirty = true, allowAddNew;
        object dataSource;

        public C1FlexGridBase()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
            rows = new RowCollection(this);
            cols = new ColumnCollection(this);
            tree = new GridTree(this);
            InitView();
            rows.DefaultSize = 17; cols.DefaultSize = 75;
            rows.Count = 50; cols.Count = 10;
            rows.Fixed = cols.Fixed = 1;
        }

        public event RowColEventHandler CellChanged, AfterEdit, BeforeEdit, StartEdit, SetupEditor, CellButtonClick, AfterResizeColumn, AfterAddRow, BeforeAddRow, AfterCollapse, BeforeCollapse;
        public event ValidateEditEventHandler ValidateEdit;
        public event RangeEventHandler AfterRowColChange, BeforeRowColChange, AfterScroll;
        public event EventHandler RowColChange, SelChange, AfterFilter;
        public event CancelEventHandler BeforeFilter;
        public event GridChangedEventHandler GridChanged;
        public event SortColEventHandler AfterSort, BeforeSort;
        public event DragRowColEventHandler AfterDragColumn;
        public event BeforeMouseDownEventHandler BeforeMouseDown;
        public event OwnerDrawCellEventHandler OwnerDrawCell;

        public RowCollection Rows => rows;
        public ColumnCollection Cols => cols;
        public CellStyleCollection Styles => styles;
        public GridTree Tree => tree;
        /// <summary>The top-level nodes (node rows of level 0), in row order.</summary>
        public Node[] Nodes => Enumerable.Range(0, rows.Count).Where(i => rows[i].isNode && rows[i].level == 0).Select(i => rows[i].Node).ToArray();
        public bool AllowEditing { get; set; } = true;
        public AllowSortingEnum AllowSorting { get; set; } = AllowSortingEnum.SingleColumn;
        public AllowDraggingEnum AllowDragging { get; set; } = AllowDraggingEnum.Columns;
        public AllowResizingEnum AllowResizing { get; set; } = AllowResizingEnum.Columns;
        public AllowMergingEnum AllowMerging { get; set; }
        public AllowMergingEnum AllowMergingFixed { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowFiltering { get; set; }
        public bool AutoClipboard { get; set; }
        public bool AutoGenerateColumns { get; set; } = true;
        public KeyActionEnum KeyActionTab { get; set; }
        public KeyActionEnum KeyActionEnter { get; set; } = KeyActionEnum.MoveDown;
        public ClipboardCopyModeEnum ClipboardCopyMode { get; set; }
        public SubtotalPositionEnum SubtotalPosition { get; set; }
        public DrawModeEnum DrawMode { get; set; }
        public HighLightEnum HighLight { get; set; } = HighLightEnum.Always;
        public SelectionModeEnum SelectionMode { get; set; }
        public ShowButtonsEnum ShowButtons { get; set; }
        public DropModeEnum DropMode { get => AllowDrop ? DropModeEnum.Manual : DropModeEnum.None; set => AllowDrop = value == DropModeEnum.Manual; }
        public string ComboList { get; set; }
        public string ColumnInfo { get => cols.BuildString(true); set => cols.ParseString(this, value ?? ""); }
        public string StyleInfo { set => styles.Parse(value ?? ""); }

        public bool AllowAddNew
        {
            get => allowAddNew;
            set
            {
                allowAddNew = value;
                if (!value && rows.Count > rows.Fixed && rows[rows.Count - 1].isNew) rows.Remove(rows.Count - 1);
                EnsureNewRow();
            }
        }

        public object this[int row, int col]
        {
            get => rows[row].Cell(cols[col], false)?.Value;
            set
            {
                rows[row].Cell(cols[col], true).Value = Coerce(value, row, col);
                Invalidate();
                CellChanged?.Invoke(this, new RowColEventArgs(row, col));
            }
        }

        public object this[int row, string colName] { get => this[row, cols[colName].index]; set => this[row, cols[colName].index] = value; }

        internal bool IsFixed(int r, int c) => r < rows.Fixed || c < cols.Fixed;

        /// <summary>The first setting f finds on the cell, its row, its column and the grid styles.</summary>
        internal object Look(CellStyle first, int r, int c, Func<CellStyle, object> f)
        {
            Row rw = rows[r];
            Column cl = cols[c];
            Row.CellInfo ci = rw.Cell(cl, false);
            CellStyle baseStyle = rw.subtotal ? rw.style : IsFixed(r, c) ? styles.Fixed : styles.Normal;
            CellStyle[] chain = { first, ci?.Style, c < cols.Fixed ? null : rw.style, r < rows.Fixed ? null : cl.style, baseStyle, styles.Normal };
            foreach (CellStyle s in chain)
            {
                object v = s?.Find(f);
                if (v != null) return v;
            }
            return null;
        }

        internal Type DataTypeOf(int r, int c) => IsFixed(r, c) ? null : (Type)Look(null, r, c, s => s.dataType);

        object Coerce(object value, int r, int c)
        {
            Type t = DataTypeOf(r, c);
            if (value == null || t == null || t.IsInstanceOfType(value)) return value;
            if (value is string s && s.Length == 0) return null;
            try
            {
                Type u = Nullable.GetUnderlyingType(t) ?? t;
                if (u.IsEnum) return value is string es ? Enum.Parse(u, es) : Enum.ToObject(u, value);
                // A number written with the culture's group separators ("2,500") is read as C1 reads it.
                if (value is string ns && u.IsPrimitive && u != typeof(bool) && u != typeof(char)) value = double.Parse(ns, NumberStyles.Any, CultureInfo.CurrentCulture);
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(u)) return Convert.ChangeType(value, u, CultureInfo.CurrentCulture);
                TypeConverter tc = TypeDescriptor.GetConverter(u);
                return tc.CanConvertFrom(value.GetType()) ? tc.ConvertFrom(null, CultureInfo.CurrentCulture, value) : value;
            }
            catch (Exception)
            {
                return value;
            }
        }

        public string GetDataDisplay(int row, int col)
        {
            object v = this[row, col];
            if (v == null) return "";
            IDictionary map = (IDictionary)Look(null, row, col, s => s.dataMap);
            if (map != null && map.Contains(v)) v = map[v];
            string format = (string)Look(null, row, col, s => s.format);
            if (!string.IsNullOrEmpty(format) && v is IFormattable f) return f.ToString(format, CultureInfo.CurrentCulture);
            return Convert.ToString(v, CultureInfo.CurrentCulture);
        }

        public CellStyle GetCellStyle(int row, int col) => rows[row].Cell(cols[col], false)?.Style;

        public void SetCellStyle(int row, int col, CellStyle style)
        {
            rows[row].Cell(cols[col], true).Style = style;
            Invalidate();
        }

        public void SetCellImage(int row, int col, Image image)
        {
            rows[row].Cell(cols[col], true).Image = image;
            Invalidate();
        }

        public CellRange GetCellRange(int row, int col) => new CellRange(this, row, col, row, col);
        public CellRange GetCellRange(int r1, int c1, int r2, int c2) => new CellRange(this, r1, c1, r2, c2);

        public void Clear() => Clear(ClearFlags.All);

        public void Clear(ClearFlags flags)
        {
            foreach (Row r in rows) r.ClearCells(flags);
            Invalidate();
        }

        #region Selection

        public int Row { get => row; set => Select(value, col); }
        public int Col { get => col; set => Select(row, value); }
        public int RowSel => rowSel;
        public int ColSel => colSel;

        public CellRange Selection
        {
            get
            {
                CellRange r = GetCellRange(row, col, rowSel, colSel);
                r.Normalize();
                return r;
            }
        }

        public void Select(int row, int col) => Select(row, col, row, col);
        public void Select(CellRange range) => Select(range.r1, range.c1, range.r2, range.c2);

        public void Select(int r1, int c1, int r2, int c2)
        {
            if (SelectionMode == SelectionModeEnum.Row && r1 >= rows.Fixed) { c1 = cols.Fixed; c2 = cols.Count - 1; }
            if (r1 == row && c1 == col && r2 == rowSel && c2 == colSel) return;
            RangeEventArgs e = new RangeEventArgs(GetCellRange(row, col), GetCellRange(r1, c1));
            bool moved = r1 != row || c1 != col;
            if (moved)
            {
                BeforeRowColChange?.Invoke(this, e);
                if (e.Cancel || !EndEdit(false)) return;
            }
            row = r1; col = c1; rowSel = r2; colSel = c2;
            if (moved)
            {
                RowColChange?.Invoke(this, EventArgs.Empty);
                AfterRowColChange?.Invoke(this, e);
            }
            SelChange?.Invoke(this, EventArgs.Empty);
            if (row >= 0 && col >= 0) ShowCell(row, col);
            Invalidate();
        }

        #endregion

        #region Structure

        /// <summary>Marks positions for recalculation after rows or columns changed.</summary>
        internal void Changed(bool layout)
        {
            if (layout) layoutDirty = true;
            if (row >= rows.Count || row < rows.Fixed) row = rowSel = rows.Count > rows.Fixed ? rows.Fixed : -1;
            if (col >= cols.Count || col < cols.Fixed) col = colSel = cols.Count > cols.Fixed ? cols.Fixed : -1;
            rowSel = Math.Min(rowSel, rows.Count - 1); colSel = Math.Min(colSel, cols.Count - 1);
            Invalidate();
        }

        internal void OnGridChanged(GridChangedTypeEnum type) => GridChanged?.Invoke(this, new GridChangedEventArgs(type));

        /// <summary>Keeps the add-new row as the last row while AllowAddNew is set.</summary>
        internal void EnsureNewRow()
        {
            if (!allowAddNew || (rows.Count > rows.Fixed && rows[rows.Count - 1].isNew)) return;
            Row r = new Row { isNew = true };
            rows.Place(rows.Count, r);
        }

        /// <summary>Turns the add-new row into a data row once a value is entered in it.</summary>
        bool CommitNewRow(int r)
        {
            if (!rows[r].isNew) return true;
            RowColEventArgs e = new RowColEventArgs(r, -1);
            BeforeAddRow?.Invoke(this, e);
            if (e.Cancel) return false;
            rows[r].isNew = false;
            EnsureNewRow();
            AfterAddRow?.Invoke(this, e);
            return true;
        }

        internal void SetCollapsed(Row r, bool collapsed)
        {
            if (r.collapsed == collapsed) return;
            RowColEventArgs e = new RowColEventArgs(r.index, -1);
            BeforeCollapse?.Invoke(this, e);
            if (e.Cancel) return;
            r.collapsed = collapsed;
            Changed(true);
            AfterCollapse?.Invoke(this, e);
        }

        /// <summary>Computes each row's top and each column's left, hiding rows under collapsed nodes.</summary>
        internal void EnsureLayout()
        {
            if (!layoutDirty) return;
            layoutDirty = false;
            int y = 0, hideBelow = -1;
            foreach (Row r in rows)
            {
                if (hideBelow >= 0 && r.isNode && r.level <= hideBelow) hideBelow = -1;
                r.hidden = hideBelow >= 0 && !r.isNew;
                r.pos = y;
                if (r.Visible && !r.hidden) y += r.Extent;
                if (!r.hidden && r.isNode && r.collapsed) hideBelow = r.level;
            }
            int x = 0;
            foreach (Column c in cols)
            {
                c.pos = x;
                if (c.Visible) x += c.Extent;
            }
            UpdateScrollBars(x, y);
        }

        public void BeginUpdate() => updating++;

        public void EndUpdate()
        {
            if (updating > 0) updating--;
            Invalidate();
        }

        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();

        #endregion

        #region Sorting and totals

        /// <summary>
        /// Only SortFlags.Descending is read here, so IgnoreCase, AsDisplayed and UseColSort change
        /// nothing, while C1FlexGrid applies those flags when it sorts.
        /// </summary>
        public void Sort(SortFlags order, int col)
        {
            int first = rows.Fixed, count = rows.Count - first - (rows.Count > first && rows[rows.Count - 1].isNew ? 1 : 0);
            if (count < 2) return;
            var keyed = rows.items.GetRange(first, count).Select((r, i) => new { r, i, v = this[r.index, col] }).ToList();
            keyed.Sort((a, b) =>
            {
                int d = Compare(a.v, b.v);
                if ((order & SortFlags.Descending) != 0) d = -d;
                return d != 0 ? d : a.i.CompareTo(b.i);
            });
            for (int i = 0; i < count; i++) { rows.items[first + i] = keyed[i].r; keyed[i].r.index = first + i; }
            Changed(true);
        }

        static int Compare(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a.GetType() == b.GetType() && a is IComparable c) return c.CompareTo(b);
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        static bool IsNumber(object v) => v is double || v is float || v is decimal || v is int || v is long || v is short || v is byte;

        public double Aggregate(AggregateEnum function, int r1, int c1, int r2, int c2) => Aggregate(function, r1, c1, r2, c2, AggregateFlags.None);

        /// <summary>
        /// Only Average is handled on its own here: Count, Max, Min and every other function give
        /// the plain sum, and flags is ignored, whereas C1FlexGrid computes the function that was
        /// asked for.
        /// </summary>
        public double Aggregate(AggregateEnum function, int r1, int c1, int r2, int c2, AggregateFlags flags)
        {
            CellRange rg = GetCellRange(r1, c1, r2, c2);
            double sum = 0;
            int n = 0;
            rg.Each((r, c) =>
            {
                object v = this[r, c];
                if (IsNumber(v)) { sum += Convert.ToDouble(v); n++; }
                else if (v is string s && double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out double d)) { sum += d; n++; }
            });
            return function == AggregateEnum.Average ? (n == 0 ? 0 : sum / n) : sum;
        }

        /// <summary>AggregateEnum.Clear removes the total rows made by Subtotal.</summary>
        public void Subtotal(AggregateEnum function)
        {
            if (function != AggregateEnum.Clear) return;
            for (int i = rows.Count - 1; i >= 0; i--)
                if (rows[i].subtotal) rows.Remove(i);
        }

        /// <summary>
        /// Puts the total of column totalOn over all data rows into a grand total row, made on the
        /// first call and shared by later ones. Group totals (groupOn >= 0) are not part of this stand-in.
        /// </summary>
        public void Subtotal(AggregateEnum function, int level, int groupOn, int totalOn, string caption)
        {
            if (function == AggregateEnum.Clear) { Subtotal(function); return; }
            // C1FlexGrid inserts a total row at each change of value in the groupOn column; this
            // stub throws instead.
            if (groupOn >= 0) throw new NotSupportedException("Subtotal by group is not part of the C1FlexGrid stand-in.");
            Row total = rows.items.Cast<Row>().FirstOrDefault(r => r.subtotal);
            if (total == null)
            {
                int at = SubtotalPosition == SubtotalPositionEnum.BelowData ? rows.Count - (rows.Count > rows.Fixed && rows[rows.Count - 1].isNew ? 1 : 0) : rows.Fixed;
                total = rows.Insert(at);
                total.subtotal = total.isNode = true;
                total.style = styles[level < 0 ? "GrandTotal" : "Subtotal" + level];
                this[total.index, Math.Max(tree.Column, 0)] = caption;
            }
            double sum = 0, n = 0;
            foreach (Row r in rows)
            {
                if (r.index < rows.Fixed || r.subtotal || r.isNew) continue;
                object v = this[r.index, totalOn];
                if (IsNumber(v)) { sum += Convert.ToDouble(v); n++; }
            }
            // As in Aggregate, every function other than Average stores the sum here, unlike
            // C1FlexGrid, which stores the requested function's result.
            this[total.index, totalOn] = function == AggregateEnum.Average ? (n == 0 ? 0 : sum / n) : sum;
        }

        #endregion

        #region Clipboard and binding

        /// <summary>The selection as tab-separated text, with headers as ClipboardCopyMode says; setting it pastes at the cursor.</summary>
        public string Clip
        {
            get
            {
                CellRange sel = Selection;
                bool colHeaders = ClipboardCopyMode != ClipboardCopyModeEnum.DataOnly && ClipboardCopyMode != ClipboardCopyModeEnum.DataAndRowHeaders;
                bool rowHeaders = ClipboardCopyMode == ClipboardCopyModeEnum.DataAndRowHeaders || ClipboardCopyMode == ClipboardCopyModeEnum.DataAndAllHeaders || ClipboardCopyMode == ClipboardCopyModeEnum.IncludeHeadersNoTree;
                var rs = Enumerable.Range(0, colHeaders ? rows.Fixed : 0).Concat(Enumerable.Range(sel.TopRow, Math.Max(0, sel.BottomRow - sel.TopRow + 1))).Distinct().Where(r => r >= 0 && r < rows.Count && rows[r].IsVisible);
                var cs = Enumerable.Range(0, rowHeaders ? cols.Fixed : 0).Concat(Enumerable.Range(sel.LeftCol, Math.Max(0, sel.RightCol - sel.LeftCol + 1))).Where(c => c >= 0 && cols[c].Visible).ToList();
                // Rows apart by a carriage return, as C1's ClipSeparators ("\t\r") say; none after the last.
                return string.Join("\r", rs.Select(r => string.Join("\t", cs.Select(c => GetDataDisplay(r, c)))));
            }
            set
            {
                if (row < 0 || col < 0 || value == null) return;
                string[] lines = value.Replace("\r\n", "\r").TrimEnd('\r', '\n').Split('\r', '\n');
                int width = 0;
                for (int i = 0; i < lines.Length && row + i < rows.Count; i++)
                {
                    string[] parts = lines[i].TrimEnd('\r').Split('\t');
                    width = Math.Max(width, parts.Length);
                    for (int j = 0; j < parts.Length && col + j < cols.Count; j++)
                        if (CanEdit(row + i, col + j)) this[row + i, col + j] = parts[j];
                }
                Select(row, col, Math.Min(rows.Count - 1, row + lines.Length - 1), Math.Min(cols.Count - 1, col + width - 1));
            }
        }

        bool CanEdit(int r, int c)
        {
            if (!AllowEditing || IsFixed(r, c) || !rows[r].AllowEditing || !cols[c].AllowEditing) return false;
            RowColEventArgs e = new RowColEventArgs(r, c);
            BeforeEdit?.Invoke(this, e);
            return !e.Cancel;
        }

        public void Copy()
        {
            string text = Clip;
            if (text.Length > 0) Clipboard.SetText(text);
        }

        public void Cut()
        {
            Copy();
            Selection.Each((r, c) => { if (CanEdit(r, c)) this[r, c] = null; });
        }

        public virtual void Paste()
        {
            if (Clipboard.ContainsText()) Clip = Clipboard.GetText();
        }

        /// <summary>A DataTable, DataView or list: columns from its properties, one row per item (a copy, read once).</summary>
        public object DataSource
        {
            get => dataSource;
            // Edits made in the grid are not written back to the source items here, whereas a
            // bound C1FlexGrid passes them to its data source.
            set
            {
                dataSource = value;
                IList list = value is IListSource ls ? ls.GetList() : value as IList;
                BeginUpdate();
                rows.Count = rows.Fixed;
                if (list != null)
                {
                    PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(list);
                    if (AutoGenerateColumns)
                    {
                        cols.Count = cols.Fixed + props.Count;
                        for (int i = 0; i < props.Count; i++)
                        {
                            Column c = cols[cols.Fixed + i];
                            c.Name = props[i].Name; c.Caption = props[i].DisplayName; c.DataType = props[i].PropertyType;
                        }
                    }
                    rows.Count = rows.Fixed + list.Count;
                    for (int i = 0; i < list.Count; i++)
                        foreach (PropertyDescriptor p in props)
                            if (cols.Contains(p.Name)) this[rows.Fixed + i, p.Name] = p.GetValue(list[i]);
                }
                EndUpdate();
            }
        }

        /// <summary>
        /// dataMember is ignored here, while C1FlexGrid uses it to choose the table or list inside
        /// dataSource.
        /// </summary>
        public void SetDataBinding(object dataSource, string dataMember) => DataSource = dataSource;

        #endregion
    }

    public class C1FlexGrid : C1FlexGridBase
    {
    }
}
