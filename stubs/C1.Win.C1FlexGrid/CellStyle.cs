// Stand-in for ComponentOne C1FlexGrid: cell styles, their collection, borders and cell ranges.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// A set of display settings. Settings left unset come from the style it is based on, and
    /// then from the row, column and grid styles below it.
    /// </summary>
    public class CellStyle
    {
        internal CellStyle BasedOn;
        internal Color? back, fore;
        internal Font font;
        internal Type dataType;
        internal string format, comboList;
        internal IDictionary dataMap;
        internal TextAlignEnum? textAlign;
        internal TextDirectionEnum? textDirection;
        internal StringTrimming? trimming;
        internal ImageAlignEnum? imageAlign;
        CellBorder border;

        internal CellStyle(CellStyle basedOn) { BasedOn = basedOn; }

        /// <summary>The first value f gives on this style or the ones it is based on.</summary>
        internal object Find(Func<CellStyle, object> f)
        {
            for (CellStyle s = this; s != null; s = s.BasedOn)
            {
                object v = f(s);
                if (v != null) return v;
            }
            return null;
        }

        internal bool HasBorder => border != null;

        public Color BackColor { get => (Color)(Find(s => s.back) ?? Color.Empty); set => back = value; }
        public Color ForeColor { get => (Color)(Find(s => s.fore) ?? Color.Empty); set => fore = value; }
        public CellBorder Border => border ?? (border = new CellBorder());
        public TextDirectionEnum TextDirection { get => (TextDirectionEnum)(Find(s => s.textDirection) ?? TextDirectionEnum.Normal); set => textDirection = value; }
        public Type DataType { get => (Type)Find(s => s.dataType); set => dataType = value; }
        public StringTrimming Trimming { get => (StringTrimming)(Find(s => s.trimming) ?? StringTrimming.None); set => trimming = value; }
        public IDictionary DataMap { get => (IDictionary)Find(s => s.dataMap); set => dataMap = value; }
        public ImageAlignEnum ImageAlign { get => (ImageAlignEnum)(Find(s => s.imageAlign) ?? ImageAlignEnum.LeftCenter); set => imageAlign = value; }
        public string ComboList { get => (string)Find(s => s.comboList); set => comboList = value; }

        /// <summary>Applies one "Key:Value" setting of a designer string; unknown keys are ignored.</summary>
        internal void Parse(string key, string value)
        {
            try
            {
                switch (key)
                {
                    case "BackColor": back = (Color)new ColorConverter().ConvertFromInvariantString(value); break;
                    case "ForeColor": fore = (Color)new ColorConverter().ConvertFromInvariantString(value); break;
                    case "Font": font = (Font)new FontConverter().ConvertFromInvariantString(value); break;
                    case "DataType": dataType = Type.GetType(value); break;
                    case "Format": format = value; break;
                    case "ComboList": comboList = value; break;
                    case "TextAlign": textAlign = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), value); break;
                    case "ImageAlign": imageAlign = (ImageAlignEnum)Enum.Parse(typeof(ImageAlignEnum), value); break;
                    case "TextDirection": textDirection = (TextDirectionEnum)Enum.Parse(typeof(TextDirectionEnum), value); break;
                    case "Trimming": trimming = (StringTrimming)Enum.Parse(typeof(StringTrimming), value); break;
                    case "Border":
                        string[] b = value.Split(',');
                        // Only the first part of the border string is read here, so every style
                        // other than None becomes Flat and the width in the second part is
                        // dropped, whereas C1FlexGrid keeps styles such as Raised, Inset, Double
                        // and Dotted along with the given width.
                        Border.style = b[0] == "None" ? BorderStyleEnum.None : BorderStyleEnum.Flat;
                        if (b.Length > 2) Border.color = (Color)new ColorConverter().ConvertFromInvariantString(b[2]);
                        break;
                }
            }
            catch (Exception)
            {
                // A value this stand-in cannot read keeps the inherited setting.
            }
        }

        /// <summary>Splits "Key:Value;Key:\"quoted;value\";" into pairs.</summary>
        internal static IEnumerable<KeyValuePair<string, string>> Pairs(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                int colon = s.IndexOf(':', i);
                if (colon < 0) yield break;
                string key = s.Substring(i, colon - i).Trim();
                string value;
                if (colon + 1 < s.Length && s[colon + 1] == '"')
                {
                    int end = s.IndexOf('"', colon + 2);
                    if (end < 0) end = s.Length;
                    value = s.Substring(colon + 2, end - colon - 2);
                    i = s.IndexOf(';', Math.Min(end, s.Length - 1));
                }
                else
                {
                    i = s.IndexOf(';', colon);
                    value = s.Substring(colon + 1, (i < 0 ? s.Length : i) - colon - 1);
                }
                yield return new KeyValuePair<string, string>(key, value);
                if (i < 0) yield break;
                i++;
            }
        }
    }

    public class CellBorder
    {
        internal BorderStyleEnum? style;
        internal Color? color;
        public BorderStyleEnum Style { get => style ?? BorderStyleEnum.Flat; set => style = value; }
        public Color Color { get => color ?? SystemColors.ControlDark; set => color = value; }
    }

    /// <summary>
    /// The grid's named styles: the built-in ones (Normal, Fixed, Highlight, EmptyArea, subtotal
    /// levels) and those added by name.
    /// </summary>
    public class CellStyleCollection
    {
        readonly Dictionary<string, CellStyle> styles = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);

        internal CellStyleCollection()
        {
            CellStyle normal = Add("Normal");
            normal.back = SystemColors.Window; normal.fore = SystemColors.WindowText;
            normal.Border.style = BorderStyleEnum.Flat; normal.Border.color = SystemColors.ControlDark;
            Add("Fixed", normal, SystemColors.Control, SystemColors.ControlText);
            Add("Highlight", normal, SystemColors.Highlight, SystemColors.HighlightText);
            Add("EmptyArea", normal, SystemColors.AppWorkspace, SystemColors.WindowText);
            Add("GrandTotal", normal, Color.Black, Color.White);
            Add("Subtotal0", normal, SystemColors.ControlDarkDark, Color.White);
            Add("Subtotal1", normal, SystemColors.ControlDark, Color.White);
            Add("Subtotal2", normal, SystemColors.Control, SystemColors.ControlText);
        }

        void Add(string name, CellStyle basedOn, Color back, Color fore)
        {
            CellStyle s = Add(name, basedOn);
            s.back = back; s.fore = fore;
        }

        public CellStyle this[string name] => styles.TryGetValue(name, out CellStyle s) ? s : null;
        public CellStyle this[CellStyleEnum style] => this[style.ToString()];
        public CellStyle Normal => this["Normal"];
        public CellStyle Fixed => this["Fixed"];
        public CellStyle EmptyArea => this["EmptyArea"];
        public CellStyle Add(string name) => Add(name, (CellStyle)null);
        public CellStyle Add(string name, string basedOn) => Add(name, this[basedOn]);

        public CellStyle Add(string name, CellStyle basedOn)
        {
            CellStyle s = new CellStyle(basedOn);
            if (name != null) styles[name] = s;
            return s;
        }

        /// <summary>Reads the designer string "Name{Key:Value;...}\tName{...}".</summary>
        internal void Parse(string info)
        {
            foreach (string part in info.Split('\t'))
            {
                int open = part.IndexOf('{'), close = part.LastIndexOf('}');
                if (open <= 0 || close < open) continue;
                string name = part.Substring(0, open).Trim();
                CellStyle s = this[name] ?? Add(name, Normal);
                foreach (KeyValuePair<string, string> kv in CellStyle.Pairs(part.Substring(open + 1, close - open - 1)))
                    s.Parse(kv.Key, kv.Value);
            }
        }
    }

    /// <summary>
    /// A block of cells from (r1, c1) to (r2, c2) on a grid.
    /// </summary>
    public struct CellRange
    {
        internal C1FlexGridBase grid;
        public int r1, c1, r2, c2;

        internal CellRange(C1FlexGridBase grid, int r1, int c1, int r2, int c2)
        {
            this.grid = grid; this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2;
        }

        public int TopRow => Math.Min(r1, r2);
        public int BottomRow => Math.Max(r1, r2);
        public int LeftCol => Math.Min(c1, c2);
        public int RightCol => Math.Max(c1, c2);
        public bool IsSingleCell => r1 == r2 && c1 == c2;

        public void Normalize()
        {
            int t = TopRow, b = BottomRow, l = LeftCol, r = RightCol;
            r1 = t; r2 = b; c1 = l; c2 = r;
        }

        public bool ContainsRow(int row) => row >= TopRow && row <= BottomRow;
        public bool ContainsCol(int col) => col >= LeftCol && col <= RightCol;

        internal bool Contains(int row, int col) => row >= TopRow && row <= BottomRow && col >= LeftCol && col <= RightCol;

        internal void Each(Action<int, int> a)
        {
            // Only the cells the grid has: an empty grid's selection (-1) or one past its last row has none.
            for (int r = Math.Max(TopRow, 0); r <= Math.Min(BottomRow, grid.Rows.Count - 1); r++)
                for (int c = Math.Max(LeftCol, 0); c <= Math.Min(RightCol, grid.Cols.Count - 1); c++)
                    a(r, c);
        }

        public CellStyle Style
        {
            get => grid.GetCellStyle(TopRow, LeftCol);
            set { C1FlexGridBase g = grid; Each((r, c) => g.SetCellStyle(r, c, value)); }
        }

        public object Data
        {
            get => grid[TopRow, LeftCol];
            set { C1FlexGridBase g = grid; Each((r, c) => g[r, c] = value); }
        }

        public CheckEnum Checkbox
        {
            get => Data is bool b ? (b ? CheckEnum.Checked : CheckEnum.Unchecked) : CheckEnum.None;
            set => Data = value == CheckEnum.None ? null : (object)(value == CheckEnum.Checked);
        }

        public void Clear(ClearFlags flags)
        {
            C1FlexGridBase g = grid;
            Each((r, c) => g.Rows[r].ClearCell(g.Cols[c], flags));
            g.Invalidate();
        }
    }
}
