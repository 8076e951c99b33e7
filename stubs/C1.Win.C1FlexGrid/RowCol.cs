// Stand-in for ComponentOne C1FlexGrid: rows, columns, their collections and tree nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// What rows and columns share: position, user data, visibility, editing and a style.
    /// </summary>
    public abstract class RowCol
    {
        internal C1FlexGridBase grid;
        internal int index = -1;
        internal int size = -1;
        internal int pos;
        internal CellStyle style;
        bool visible = true, allowEditing = true;

        public object UserData { get; set; }
        public int SafeIndex => index;
        public bool Visible { get => visible; set { visible = value; grid?.Changed(true); } }
        public bool AllowEditing { get => allowEditing; set => allowEditing = value; }
        public CellStyle Style { get => style; set { style = value; grid?.Invalidate(); } }
        internal CellStyle OwnStyle => style ?? (style = new CellStyle(null));
        public Type DataType { get => style?.DataType; set => OwnStyle.dataType = value; }
        public string Format { get => style?.format; set { OwnStyle.format = value; grid?.Invalidate(); } }
        public string ComboList { get => style?.comboList; set => OwnStyle.comboList = value; }
        public abstract string Caption { get; set; }
        internal abstract int DefaultSize { get; }
        internal int Extent => size < 0 ? DefaultSize : size;
    }

    public class Row : RowCol
    {
        internal sealed class CellInfo
        {
            internal object Value;
            internal CellStyle Style;
            internal Image Image;
        }

        readonly Dictionary<Column, CellInfo> cells = new Dictionary<Column, CellInfo>();
        internal bool isNode, collapsed, hidden, isNew, selected, subtotal;
        internal int level;
        Node node;

        internal CellInfo Cell(Column col, bool create)
        {
            if (!cells.TryGetValue(col, out CellInfo ci) && create) cells[col] = ci = new CellInfo();
            return ci;
        }

        internal void ClearCell(Column col, ClearFlags flags)
        {
            CellInfo ci = Cell(col, false);
            if (ci == null) return;
            if ((flags & ClearFlags.Content) != 0) { ci.Value = null; ci.Image = null; }
            if ((flags & ClearFlags.Style) != 0) ci.Style = null;
        }

        internal void ClearCells(ClearFlags flags)
        {
            foreach (Column c in cells.Keys.ToList()) ClearCell(c, flags);
        }

        public object this[int col] { get => grid[index, col]; set => grid[index, col] = value; }
        public object this[string colName] { get => grid[index, colName]; set => grid[index, colName] = value; }
        public override string Caption { get => Convert.ToString(grid.Cols.Count > 0 ? grid[index, 0] : null); set => grid[index, 0] = value; }
        internal override int DefaultSize => grid.Rows.DefaultSize;
        public Node Node => node ?? (node = new Node(this));
        public bool IsNode { get => isNode; set { isNode = value; grid?.Changed(true); } }
        public bool AllowMerging { get; set; }
        public int Height { get => size; set { size = value; grid?.Changed(true); } }
        public int HeightDisplay { get => Extent; set => Height = value; }
        public int Top { get { grid.EnsureLayout(); return pos; } }
        public int Bottom => Top + (IsVisible ? HeightDisplay : 0);
        public bool IsVisible { get { grid?.EnsureLayout(); return Visible && !hidden; } }
        public bool Selected { get => selected; set { selected = value; grid?.Invalidate(); } }
        public bool IsNew => isNew;
        public CellStyle StyleNew => OwnStyle;
        public void Invalidate() => grid?.Invalidate();

        public void Clear(ClearFlags flags)
        {
            ClearCells(flags);
            if ((flags & ClearFlags.UserData) != 0) UserData = null;
            grid?.Invalidate();
        }
    }

    public class Column : RowCol
    {
        string name;
        bool allowDragging = true;

        public object this[int row] { get => grid[row, index]; set => grid[row, index] = value; }
        public override string Caption { get => Convert.ToString(grid.Rows.Count > 0 ? grid[0, index] : null); set { if (grid.Rows.Count > 0) grid[0, index] = value; } }
        internal override int DefaultSize => grid.Cols.DefaultSize;
        public string Name { get => name; set => name = value; }
        public IDictionary DataMap { get => style?.dataMap; set { OwnStyle.dataMap = value; grid?.Invalidate(); } }
        public int Width { get => size; set { size = value; grid?.Changed(true); } }
        public int WidthDisplay { get => Extent; set => Width = value; }
        public int Right { get { grid.EnsureLayout(); return pos + (Visible ? WidthDisplay : 0); } }
        internal int Left { get { grid.EnsureLayout(); return pos; } }
        public TextAlignEnum TextAlign { get => style?.textAlign ?? TextAlignEnum.GeneralCenter; set { OwnStyle.textAlign = value; grid?.Invalidate(); } }
        public SortFlags Sort { get; set; }
        public bool AllowDragging { get => allowDragging; set => allowDragging = value; }
        public Control Editor { get; set; }
        public void Move(int toIndex) => grid.Cols.MoveItem(index, toIndex);
    }

    /// <summary>
    /// The rows or the columns of a grid; the first Fixed ones are headers.
    /// </summary>
    public abstract class RowColCollection : IEnumerable
    {
        internal readonly C1FlexGridBase grid;
        internal readonly List<RowCol> items = new List<RowCol>();
        int fix, defaultSize;

        internal RowColCollection(C1FlexGridBase grid) { this.grid = grid; }

        internal abstract RowCol Create();
        internal abstract void Raise(bool added);
        internal bool Owned => grid != null && (this == (object)grid.Rows || this == (object)grid.Cols);

        public int Count
        {
            get => items.Count;
            set
            {
                if (value == items.Count) return;
                // A count below the fixed rows or columns lowers them, as C1 does.
                if (fix > value) fix = value;
                bool added = value > items.Count;
                while (items.Count < value) Place(items.Count, Create());
                if (items.Count > value) Take(value, items.Count - value);
                Raise(added);
            }
        }

        public int Fixed
        {
            get => fix;
            set { fix = value; if (Count < value) Count = value; grid.Changed(true); }
        }

        public int DefaultSize { get => defaultSize; set { defaultSize = value; grid?.Changed(true); } }

        internal void Place(int at, RowCol item)
        {
            items.Insert(at, item);
            if (Owned) { item.grid = grid; Renumber(at); grid.Changed(true); }
        }

        internal void Take(int at, int count)
        {
            foreach (RowCol rc in items.GetRange(at, count)) rc.index = -1;
            items.RemoveRange(at, count);
            Renumber(at);
            grid.Changed(true);
        }

        void Renumber(int from)
        {
            for (int i = from; i < items.Count; i++) items[i].index = i;
        }

        internal void MoveItem(int from, int to)
        {
            if (from == to) return;
            RowCol rc = items[from];
            items.RemoveAt(from);
            items.Insert(Math.Min(to, items.Count), rc);
            Renumber(Math.Min(from, to));
            grid.Changed(true);
        }

        public void Remove(int index) => RemoveRange(index, 1);

        public void RemoveRange(int index, int count)
        {
            Take(index, count);
            Raise(false);
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class RowCollection : RowColCollection
    {
        internal RowCollection(C1FlexGridBase grid) : base(grid) { }

        internal override RowCol Create() => new Row();
        internal override void Raise(bool added)
        {
            if (!Owned) return;
            grid.EnsureNewRow();
            grid.OnGridChanged(added ? GridChangedTypeEnum.RowsAdded : GridChangedTypeEnum.RowsRemoved);
        }

        public Row this[int index] => (Row)items[index];

        public Row Add()
        {
            int at = Count > Fixed && this[Count - 1].isNew ? Count - 1 : Count;
            return Insert(at);
        }

        public Row Insert(int index)
        {
            Row r = new Row();
            Place(index, r);
            Raise(true);
            return r;
        }

        public Node InsertNode(int index, int level)
        {
            Row r = Insert(index);
            r.isNode = true;
            r.level = level;
            return r.Node;
        }

        public void Remove(Row row) => Remove(row.index);
        public bool Contains(Row row) => items.Contains(row);
        public void Move(int from, int to) => MoveItem(from, to);

        /// <summary>Moves count rows from index so that the block starts at dest.</summary>
        public void MoveRange(int index, int count, int dest)
        {
            List<RowCol> block = items.GetRange(index, count);
            items.RemoveRange(index, count);
            items.InsertRange(Math.Min(dest, items.Count), block);
            for (int i = 0; i < items.Count; i++) items[i].index = i;
            grid.Changed(true);
        }

        public RowCollection Selected
        {
            get
            {
                RowCollection sel = new RowCollection(null);
                sel.items.AddRange(items.Where(r => ((Row)r).selected));
                return sel;
            }
        }
    }

    public class ColumnCollection : RowColCollection
    {
        internal ColumnCollection(C1FlexGridBase grid) : base(grid) { }

        internal override RowCol Create() => new Column();
        internal override void Raise(bool added) => grid.OnGridChanged(added ? GridChangedTypeEnum.ColumnsAdded : GridChangedTypeEnum.ColumnsRemoved);

        public Column this[int index] => (Column)items[index];

        public Column this[string name]
        {
            get
            {
                foreach (Column c in items)
                    if (string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)) return c;
                throw new ArgumentException("No column named " + name);
            }
        }

        public bool Contains(string name) => items.Any(c => string.Equals(((Column)c).Name, name, StringComparison.OrdinalIgnoreCase));
        public Column Add() => Insert(Count);

        public Column Insert(int index)
        {
            InsertRange(index, 1);
            return this[index];
        }

        public void InsertRange(int index, int count)
        {
            for (int i = 0; i < count; i++) Place(index + i, new Column());
            Raise(true);
        }

        /// <summary>
        /// Writes the layout as "Count,Fixed,0,0,0,DefaultSize,Columns:i{Key:Value;...}\t".
        /// </summary>
        public string BuildString(bool includeStyles)
        {
            StringBuilder sb = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "{0},{1},0,0,0,{2},Columns:", Count, Fixed, DefaultSize));
            foreach (Column c in items)
            {
                sb.Append(c.index).Append('{');
                if (c.Width >= 0) sb.Append("Width:").Append(c.Width).Append(';');
                if (c.Name != null) sb.Append("Name:\"").Append(c.Name).Append("\";");
                if (!string.IsNullOrEmpty(c.Caption)) sb.Append("Caption:\"").Append(c.Caption).Append("\";");
                if (!c.AllowEditing) sb.Append("AllowEditing:False;");
                if (!c.Visible) sb.Append("Visible:False;");
                if (includeStyles && c.style != null)
                {
                    sb.Append("Style:\"");
                    if (c.style.dataType != null) sb.Append("DataType:").Append(c.style.dataType.FullName).Append(';');
                    if (c.style.format != null) sb.Append("Format:").Append(c.style.format).Append(';');
                    if (c.style.textAlign != null) sb.Append("TextAlign:").Append(c.style.textAlign).Append(';');
                    sb.Append("\";");
                }
                sb.Append("}\t");
            }
            return sb.ToString();
        }

        /// <summary>Reads a string made by BuildString or the designer's ColumnInfo.</summary>
        public void ParseString(C1FlexGridBase flex, string info)
        {
            int at = info.IndexOf("Columns:", StringComparison.Ordinal);
            string[] head = (at < 0 ? info : info.Substring(0, at)).Split(',');
            if (int.TryParse(head[0], out int count)) Count = count;
            if (head.Length > 1 && int.TryParse(head[1], out int fix)) Fixed = fix;
            if (head.Length > 5 && int.TryParse(head[5], out int size)) DefaultSize = size;
            if (at < 0) return;
            foreach (string part in info.Substring(at + 8).Split('\t'))
            {
                int open = part.IndexOf('{'), close = part.LastIndexOf('}');
                if (open <= 0 || close < open || !int.TryParse(part.Substring(0, open), out int i) || i >= Count) continue;
                Column c = this[i];
                foreach (KeyValuePair<string, string> kv in CellStyle.Pairs(part.Substring(open + 1, close - open - 1)))
                {
                    switch (kv.Key)
                    {
                        case "Width": if (int.TryParse(kv.Value, out int w)) c.Width = w; break;
                        case "Name": c.Name = kv.Value; break;
                        case "Caption": c.Caption = kv.Value; break;
                        case "AllowEditing": c.AllowEditing = kv.Value != "False"; break;
                        // AllowSorting is read and dropped in this stub, whose Column has no
                        // AllowSorting property, unlike C1FlexGrid's Column.
                        case "AllowSorting": break;
                        case "Visible": c.Visible = kv.Value != "False"; break;
                        case "Style":
                            foreach (KeyValuePair<string, string> st in CellStyle.Pairs(kv.Value)) c.OwnStyle.Parse(st.Key, st.Value);
                            break;
                        default: c.OwnStyle.Parse(kv.Key, kv.Value); break;
                    }
                }
            }
            grid.Invalidate();
        }
    }

    /// <summary>
    /// The outline node of a row: its level, whether its children show, and its child nodes.
    /// </summary>
    public class Node
    {
        readonly Row row;

        internal Node(Row row) { this.row = row; }

        C1FlexGridBase Grid => row.grid;
        public Row Row => row;
        public int Level { get => row.level; set { row.level = value; Grid?.Changed(true); } }
        public bool Collapsed { get => row.collapsed; set => Grid.SetCollapsed(row, value); }
        public bool Expanded { get => !Collapsed; set => Collapsed = !value; }

        /// <summary>Index of the last row under this node.</summary>
        internal int LastDescendant
        {
            get
            {
                RowCollection rows = Grid.Rows;
                int i = row.index + 1;
                while (i < rows.Count && !(rows[i].isNode && rows[i].level <= row.level) && !rows[i].isNew) i++;
                return i - 1;
            }
        }

        public Node[] Nodes
        {
            get
            {
                List<Node> list = new List<Node>();
                for (int i = row.index + 1; i <= LastDescendant; i++)
                    if (Grid.Rows[i].isNode && Grid.Rows[i].level == row.level + 1) list.Add(Grid.Rows[i].Node);
                return list.ToArray();
            }
        }

        /// <summary>Number of child nodes.</summary>
        public int Children => Nodes.Length;

        public Node AddNode(NodeTypeEnum type, object data)
        {
            Node n = Grid.Rows.InsertNode(type == NodeTypeEnum.FirstChild ? row.index + 1 : LastDescendant + 1, row.level + 1);
            if (data != null) Grid[n.row.index, Math.Max(Grid.Tree.Column, 0)] = data;
            return n;
        }

        /// <summary>Expands the nodes above this one and scrolls its row into view.</summary>
        public void EnsureVisible()
        {
            int level = row.level;
            for (int i = row.index - 1; i >= 0 && level > 0; i--)
            {
                Row r = Grid.Rows[i];
                if (r.isNode && r.level < level) { level = r.level; if (r.collapsed) Grid.SetCollapsed(r, false); }
            }
            Grid.ShowCell(row.index, Math.Max(Grid.Col, Grid.Cols.Fixed));
        }

        public CellRange GetCellRange() => Grid.GetCellRange(row.index, 0, LastDescendant, Grid.Cols.Count - 1);
    }

    public class GridTree
    {
        readonly C1FlexGridBase grid;
        int column = -1;
        TreeStyleFlags style = TreeStyleFlags.Simple;

        internal GridTree(C1FlexGridBase grid) { this.grid = grid; }

        /// <summary>
        /// A fixed internal constant in this stub, whereas C1FlexGrid's GridTree has a public
        /// Indent property that can be set.
        /// </summary>
        internal const int Indent = 14;
        public int Column { get => column; set { column = value; grid.Invalidate(); } }
        public TreeStyleFlags Style { get => style; set { style = value; grid.Invalidate(); } }

        /// <summary>Expands the nodes above level and collapses those at level and below.</summary>
        public void Show(int level)
        {
            foreach (Row r in grid.Rows)
                if (r.isNode) r.collapsed = r.level >= level;
            grid.Changed(true);
        }
    }
}
