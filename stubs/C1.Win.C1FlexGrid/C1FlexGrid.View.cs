// Stand-in for ComponentOne C1FlexGrid: scrolling, painting, mouse and keyboard, and cell editing
// with a TextBox, a ComboBox or the column's own editor control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase
    {
        readonly HScrollBar hbar = new HScrollBar();
        readonly VScrollBar vbar = new VScrollBar();
        ScrollBars scrollBars = ScrollBars.Both;
        Util.BaseControls.BorderStyleEnum borderStyle = Util.BaseControls.BorderStyleEnum.Fixed3D;
        bool extendLastCol;
        int mouseRow = -1, mouseCol = -1, resizeCol = -1, dragCol = -1, editRow, editCol;
        Point downAt;
        bool selecting;
        Control editor;
        CellRange lastView;

        void InitView()
        {
            hbar.Visible = vbar.Visible = false;
            hbar.ValueChanged += Scrolled;
            vbar.ValueChanged += Scrolled;
            // As with native scroll bars, the end of a scroll reaches WndProc as WM_HSCROLL/WM_VSCROLL with SB_ENDSCROLL.
            ScrollEventHandler end = (s, e) =>
            {
                if (e.Type != ScrollEventType.EndScroll || !IsHandleCreated) return;
                Message m = Message.Create(Handle, s == vbar ? 0x115 : 0x114, (IntPtr)8, IntPtr.Zero);
                WndProc(ref m);
            };
            hbar.Scroll += end;
            vbar.Scroll += end;
            Controls.Add(hbar);
            Controls.Add(vbar);
        }

        public ScrollBars ScrollBars { get => scrollBars; set { scrollBars = value; Changed(true); } }
        public bool ExtendLastCol { get => extendLastCol; set { extendLastCol = value; Invalidate(); } }

        public new Util.BaseControls.BorderStyleEnum BorderStyle
        {
            get => borderStyle;
            set { borderStyle = value; UpdateStyles(); RecreateHandle(); }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (borderStyle == Util.BaseControls.BorderStyleEnum.FixedSingle) cp.Style |= 0x00800000;
                else if (borderStyle == Util.BaseControls.BorderStyleEnum.Fixed3D) cp.ExStyle |= 0x00000200;
                return cp;
            }
        }

        #region Scrolling and geometry

        int FixedHeight => rows.Fixed == 0 ? 0 : rows[rows.Fixed - 1].Bottom;
        int FixedWidth => cols.Fixed == 0 ? 0 : cols[cols.Fixed - 1].Right;
        int ViewWidth => ClientSize.Width - (vbar.Visible ? vbar.Width : 0);
        int ViewHeight => ClientSize.Height - (hbar.Visible ? hbar.Height : 0);

        void UpdateScrollBars(int width, int height)
        {
            int fh = FixedHeight, fw = FixedWidth;
            Size cs = ClientSize;
            bool v = false, h = false;
            for (int i = 0; i < 2; i++)
            {
                v = (scrollBars & ScrollBars.Vertical) != 0 && height > cs.Height - (h ? hbar.Height : 0);
                h = (scrollBars & ScrollBars.Horizontal) != 0 && width > cs.Width - (v ? vbar.Width : 0);
            }
            SetBar(vbar, v, height - fh, cs.Height - fh - (h ? hbar.Height : 0));
            SetBar(hbar, h, width - fw, cs.Width - fw - (v ? vbar.Width : 0));
            vbar.SetBounds(cs.Width - vbar.Width, 0, vbar.Width, cs.Height - (h ? hbar.Height : 0));
            hbar.SetBounds(0, cs.Height - hbar.Height, cs.Width - (v ? vbar.Width : 0), hbar.Height);
        }

        void SetBar(ScrollBar bar, bool show, int content, int view)
        {
            bar.Visible = show;
            if (!show) { bar.Value = 0; return; }
            view = Math.Max(1, view);
            bar.Maximum = Math.Max(0, content - 1);
            bar.LargeChange = view;
            bar.SmallChange = Math.Max(1, rows.DefaultSize);
            bar.Value = Math.Min(bar.Value, Math.Max(0, content - view));
        }

        void Scrolled(object sender, EventArgs e)
        {
            if (editor != null && !EndEdit(false)) EndEdit(true);
            Invalidate();
            CellRange view = GetCellRange(TopRow, LeftCol, BottomRow, RightCol);
            AfterScroll?.Invoke(this, new RangeEventArgs(lastView, view));
            lastView = view;
        }

        protected override void OnResize(EventArgs e)
        {
            layoutDirty = true;
            EnsureLayout();
            base.OnResize(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (vbar.Visible) vbar.Value = Math.Max(0, Math.Min(vbar.Maximum - vbar.LargeChange + 1, vbar.Value - e.Delta / 120 * 3 * rows.DefaultSize));
            base.OnMouseWheel(e);
        }

        /// <summary>The scroll offset, zero or negative as in ScrollableControl.AutoScrollPosition.</summary>
        public Point ScrollPosition
        {
            get => new Point(-hbar.Value, -vbar.Value);
            set
            {
                EnsureLayout();
                if (hbar.Visible) hbar.Value = Math.Max(0, Math.Min(hbar.Maximum - hbar.LargeChange + 1, -value.X));
                if (vbar.Visible) vbar.Value = Math.Max(0, Math.Min(vbar.Maximum - vbar.LargeChange + 1, -value.Y));
            }
        }

        public Rectangle ScrollableRectangle => new Rectangle(FixedWidth, FixedHeight, Math.Max(0, ViewWidth - FixedWidth), Math.Max(0, ViewHeight - FixedHeight));
        public int TopRow => Math.Max(RowAt(FixedHeight), rows.Fixed < rows.Count ? rows.Fixed : -1);
        public int BottomRow { get { int r = RowAt(ViewHeight - 1); return r >= 0 ? r : rows.Count - 1; } }
        int LeftCol => Math.Max(ColAt(FixedWidth), cols.Fixed < cols.Count ? cols.Fixed : -1);
        int RightCol { get { int c = ColAt(ViewWidth - 1); return c >= 0 ? c : cols.Count - 1; } }

        int LastVisibleCol
        {
            get
            {
                for (int c = cols.Count - 1; c >= 0; c--)
                    if (cols[c].Visible) return c;
                return -1;
            }
        }

        public Rectangle GetCellRect(int row, int col) => GetCellRect(row, col, true);

        public Rectangle GetCellRect(int row, int col, bool show)
        {
            if (show) ShowCell(row, col);
            EnsureLayout();
            Row r = rows[row];
            Column c = cols[col];
            int x = c.pos - (col >= cols.Fixed ? hbar.Value : 0), y = r.pos - (row >= rows.Fixed ? vbar.Value : 0);
            int w = c.Visible ? c.Extent : 0;
            if (extendLastCol && col == LastVisibleCol) w = Math.Max(w, ViewWidth - x);
            return new Rectangle(x, y, w, r.IsVisible ? r.Extent : 0);
        }

        /// <summary>Scrolls so that the cell lies inside the scrollable area.</summary>
        internal void ShowCell(int row, int col)
        {
            EnsureLayout();
            if (row >= rows.Fixed && row < rows.Count && vbar.Visible)
            {
                Row r = rows[row];
                int top = r.pos - FixedHeight, view = ViewHeight - FixedHeight;
                if (top < vbar.Value) vbar.Value = Math.Max(0, top);
                else if (top + r.Extent > vbar.Value + view) vbar.Value = Math.Min(vbar.Maximum - vbar.LargeChange + 1, top + r.Extent - view);
            }
            if (col >= cols.Fixed && col < cols.Count && hbar.Visible)
            {
                Column c = cols[col];
                int left = c.pos - FixedWidth, view = ViewWidth - FixedWidth;
                if (left < hbar.Value) hbar.Value = Math.Max(0, left);
                else if (left + c.Extent > hbar.Value + view) hbar.Value = Math.Max(0, Math.Min(hbar.Maximum - hbar.LargeChange + 1, left + c.Extent - view));
            }
        }

        int RowAt(int y)
        {
            EnsureLayout();
            for (int r = 0; r < rows.Count; r++)
            {
                Row rw = rows[r];
                if (!rw.IsVisible) continue;
                int top = rw.pos - (r >= rows.Fixed ? vbar.Value : 0);
                if (r >= rows.Fixed && top + rw.Extent <= FixedHeight) continue;
                if (y >= top && y < top + rw.Extent) return r;
            }
            return -1;
        }

        int ColAt(int x)
        {
            EnsureLayout();
            for (int c = 0; c < cols.Count; c++)
            {
                if (!cols[c].Visible) continue;
                int left = cols[c].pos - (c >= cols.Fixed ? hbar.Value : 0), right = left + cols[c].Extent;
                if (extendLastCol && c == LastVisibleCol) right = Math.Max(right, ViewWidth);
                if (c >= cols.Fixed && right <= FixedWidth) continue;
                if (x >= left && x < right) return c;
            }
            return -1;
        }

        /// <summary>
        /// The x argument is ignored, and only the row under y goes into HitTestInfo. C1FlexGrid's
        /// HitTest also finds the column and the kind of area under the point.
        /// </summary>
        public HitTestInfo HitTest(int x, int y) => new HitTestInfo(RowAt(y));
        public int MouseRow => mouseRow;
        public int MouseCol => mouseCol;

        public void Invalidate(int row, int col) => Invalidate(row, col, row, col);

        public void Invalidate(int r1, int c1, int r2, int c2)
        {
            if (rows.Count == 0 || cols.Count == 0) return;
            Rectangle a = GetCellRect(Math.Max(0, Math.Min(r1, rows.Count - 1)), Math.Max(0, Math.Min(c1, cols.Count - 1)), false);
            Rectangle b = GetCellRect(Math.Max(0, Math.Min(r2, rows.Count - 1)), Math.Max(0, Math.Min(c2, cols.Count - 1)), false);
            Invalidate(Rectangle.Union(a, b));
        }

        #endregion

        #region Sizing

        public void AutoSizeCols() => AutoSizeCols(0, cols.Count - 1, 0);
        public void AutoSizeCols(int extraSpace) => AutoSizeCols(0, cols.Count - 1, extraSpace);

        public void AutoSizeCols(int col1, int col2, int extraSpace)
        {
            for (int c = Math.Max(0, col1); c <= col2 && c < cols.Count; c++) AutoSizeCol(c, extraSpace);
        }

        public void AutoSizeCol(int col) => AutoSizeCols(col, col, 0);

        public void AutoSizeCol(int col, int extraSpace)
        {
            int w = 8;
            for (int r = 0; r < rows.Count; r++)
                if (rows[r].IsVisible && !Merged(r, col, out _, out _)) w = Math.Max(w, Measure(r, col).Width);
            cols[col].Width = w + extraSpace;
        }

        public void AutoSizeRow(int row)
        {
            int h = rows.DefaultSize;
            for (int c = 0; c < cols.Count; c++)
                if (cols[c].Visible) h = Math.Max(h, Measure(row, c).Height);
            rows[row].Height = h;
        }

        Size Measure(int r, int c)
        {
            Font font = (Font)Look(null, r, c, s => s.font) ?? Font;
            Size sz = TextRenderer.MeasureText(GetDataDisplay(r, c), font);
            if ((TextDirectionEnum)(Look(null, r, c, s => s.textDirection) ?? TextDirectionEnum.Normal) == TextDirectionEnum.Down) sz = new Size(sz.Height, sz.Width);
            Row.CellInfo ci = rows[r].Cell(cols[c], false);
            if (ci?.Image != null) sz.Width += ci.Image.Width + 2;
            if (c == tree.Column) sz.Width += (rows[r].level + 1) * GridTree.Indent;
            return sz + new Size(6, 4);
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (updating > 0) return;
            EnsureLayout();
            Graphics g = e.Graphics;
            g.Clear(styles.EmptyArea.BackColor);
            for (int pass = 0; pass < 3; pass++)
            {
                for (int r = 0; r < rows.Count; r++)
                {
                    if (!rows[r].IsVisible) continue;
                    int top = rows[r].pos - (r >= rows.Fixed ? vbar.Value : 0);
                    if (top + rows[r].Extent < e.ClipRectangle.Top || top > e.ClipRectangle.Bottom) continue;
                    for (int c = 0; c < cols.Count; c++)
                    {
                        if (!cols[c].Visible || (r < rows.Fixed ? 1 : 0) + (c < cols.Fixed ? 1 : 0) != pass) continue;
                        Merged(r, c, out int m1, out int m2);
                        Rectangle rc = Rectangle.Union(GetCellRect(r, m1, false), GetCellRect(r, m2, false));
                        c = m2;
                        if (rc.Right < e.ClipRectangle.Left || rc.Left > e.ClipRectangle.Right) continue;
                        DrawCellAt(g, r, m1, rc);
                    }
                }
            }
        }

        /// <summary>The columns m1..m2 that the cell (r, c) shares with its neighbours under AllowMerging.</summary>
        bool Merged(int r, int c, out int m1, out int m2)
        {
            // In this stub cells merge only across the columns of one row. C1FlexGrid's Free and
            // Restrict modes also merge equal cells down a column, which never happens here.
            m1 = m2 = c;
            AllowMergingEnum mode = IsFixed(r, c) && AllowMergingFixed != AllowMergingEnum.None ? AllowMergingFixed : AllowMerging;
            if (mode == AllowMergingEnum.None) return false;
            Row rw = rows[r];
            bool fixedCell = IsFixed(r, c);
            if (mode == AllowMergingEnum.Spill || (mode == AllowMergingEnum.Nodes && rw.isNode))
            {
                for (; m1 > 0 && this[r, m1] == null && (m1 > cols.Fixed || fixedCell); m1--) ;
                if (!(this[r, m1] is string)) { m1 = c; return false; }
                while (m2 + 1 < cols.Count && this[r, m2 + 1] == null) m2++;
                return m1 != m2;
            }
            if (!rw.AllowMerging || ((mode == AllowMergingEnum.Fixed || mode == AllowMergingEnum.FixedOnly) && !fixedCell)) return false;
            string text = GetDataDisplay(r, c);
            if (text.Length == 0) return false;
            while (m1 > 0 && IsFixed(r, m1 - 1) == fixedCell && GetDataDisplay(r, m1 - 1) == text) m1--;
            while (m2 + 1 < cols.Count && IsFixed(r, m2 + 1) == fixedCell && GetDataDisplay(r, m2 + 1) == text) m2++;
            return m1 != m2;
        }

        void DrawCellAt(Graphics g, int r, int c, Rectangle rc)
        {
            CellStyle style = new CellStyle(null);
            if (DrawMode == DrawModeEnum.OwnerDraw && OwnerDrawCell != null)
            {
                OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, r, c, rc, style);
                OwnerDrawCell(this, e);
                if (e.Handled || e.Drawn) return;
                style = e.Style;
            }
            PaintCell(g, r, c, rc, style, DrawCellFlags.All);
        }

        bool IsHighlighted(int r, int c)
        {
            // Only HighLightEnum.Never is checked. That means WithFocus still highlights the
            // selection after the grid loses focus. In C1FlexGrid, WithFocus shows the highlight
            // only while the grid has focus.
            if (HighLight == HighLightEnum.Never || IsFixed(r, c)) return false;
            if (rows[r].selected) return true;
            if (SelectionMode == SelectionModeEnum.ListBox || row < 0 || col < 0) return false;
            return Selection.Contains(r, c) && !(r == row && c == col && Focused);
        }

        internal void PaintCell(Graphics g, int r, int c, Rectangle rc, CellStyle first, DrawCellFlags flags)
        {
            bool hi = IsHighlighted(r, c);
            Color back = hi ? styles["Highlight"].BackColor : (Color)(Look(first, r, c, s => s.back) ?? SystemColors.Window);
            Color fore = hi ? styles["Highlight"].ForeColor : (Color)(Look(first, r, c, s => s.fore) ?? SystemColors.WindowText);
            if ((flags & DrawCellFlags.Background) != 0)
                using (SolidBrush b = new SolidBrush(back)) g.FillRectangle(b, rc);
            if ((flags & DrawCellFlags.Border) != 0 && (BorderStyleEnum)(Look(first, r, c, s => s.HasBorder ? s.Border.style : null) ?? BorderStyleEnum.Flat) != BorderStyleEnum.None)
                using (Pen p = new Pen((Color)(Look(first, r, c, s => s.HasBorder ? s.Border.color : null) ?? SystemColors.ControlDark)))
                {
                    g.DrawLine(p, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
                    g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
                }
            if ((flags & DrawCellFlags.Content) == 0) return;
            Rectangle tr = Rectangle.Inflate(rc, -2, -1);
            Row rw = rows[r];
            if (c == tree.Column && rw.isNode)
            {
                tr.X += rw.level * GridTree.Indent;
                Node n = rw.Node;
                if ((tree.Style & TreeStyleFlags.Symbols) != 0 && n.LastDescendant > r)
                {
                    Rectangle box = new Rectangle(tr.X + 1, tr.Y + (tr.Height - 9) / 2, 8, 8);
                    g.DrawRectangle(SystemPens.ControlDark, box);
                    g.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.X + 6, box.Y + 4);
                    if (rw.collapsed) g.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Y + 6);
                }
                tr.X += GridTree.Indent;
                tr.Width -= rw.level * GridTree.Indent + GridTree.Indent;
            }
            Row.CellInfo ci = rw.Cell(cols[c], false);
            ImageAlignEnum imageAlign = (ImageAlignEnum)(Look(first, r, c, s => s.imageAlign) ?? ImageAlignEnum.LeftCenter);
            if (ci?.Image != null)
            {
                Image im = ci.Image;
                int x = imageAlign == ImageAlignEnum.CenterCenter ? tr.X + (tr.Width - im.Width) / 2 : imageAlign == ImageAlignEnum.RightCenter ? tr.Right - im.Width : tr.X;
                g.DrawImage(im, x, tr.Y + (tr.Height - im.Height) / 2, im.Width, im.Height);
                if (imageAlign == ImageAlignEnum.LeftCenter) { tr.X += im.Width + 2; tr.Width -= im.Width + 2; }
            }
            object v = ci?.Value;
            if (v is bool check && !IsFixed(r, c))
            {
                ControlPaint.DrawCheckBox(g, rc.X + (rc.Width - 13) / 2, rc.Y + (rc.Height - 13) / 2, 13, 13, check ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                return;
            }
            string list = (string)Look(first, r, c, s => s.comboList);
            if (!IsFixed(r, c) && (ShowButtons == ShowButtonsEnum.Always || (r == row && c == col)) && (!string.IsNullOrEmpty(list) || Look(first, r, c, s => s.dataMap) != null))
            {
                Rectangle btn = new Rectangle(rc.Right - 17, rc.Y + 1, 16, rc.Height - 2);
                ControlPaint.DrawButton(g, btn, ButtonState.Normal);
                TextRenderer.DrawText(g, list == "..." ? "..." : "▾", Font, btn, SystemColors.ControlText);
                tr.Width -= 17;
            }
            string text = GetDataDisplay(r, c);
            if (text.Length == 0) return;
            TextAlignEnum align = (TextAlignEnum)(Look(first, r, c, s => s.textAlign) ?? TextAlignEnum.GeneralCenter);
            string an = align.ToString();
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
            using (SolidBrush b = new SolidBrush(fore))
            {
                sf.Alignment = an.StartsWith("Left") ? StringAlignment.Near : an.StartsWith("Center") ? StringAlignment.Center : an.StartsWith("Right") || (IsNumber(v) && Look(first, r, c, s => s.dataMap) == null) ? StringAlignment.Far : StringAlignment.Near;
                sf.LineAlignment = an.EndsWith("Top") ? StringAlignment.Near : an.EndsWith("Bottom") ? StringAlignment.Far : StringAlignment.Center;
                sf.Trimming = (StringTrimming)(Look(first, r, c, s => s.trimming) ?? StringTrimming.EllipsisCharacter);
                Font font = (Font)Look(first, r, c, s => s.font) ?? Font;
                // Only Down is drawn rotated. Every other direction, including Up, is drawn as
                // normal text, whereas C1FlexGrid also rotates Up text.
                if ((TextDirectionEnum)(Look(first, r, c, s => s.textDirection) ?? TextDirectionEnum.Normal) != TextDirectionEnum.Down)
                {
                    g.DrawString(text, font, b, tr, sf);
                    return;
                }
                System.Drawing.Drawing2D.GraphicsState state = g.Save();
                g.TranslateTransform(tr.Right, tr.Top);
                g.RotateTransform(90);
                g.DrawString(text, font, b, new RectangleF(0, 0, tr.Height, tr.Width), sf);
                g.Restore(state);
            }
        }

        #endregion

        #region Mouse and keyboard

        protected override void OnMouseDown(MouseEventArgs e)
        {
            BeforeMouseDownEventArgs be = new BeforeMouseDownEventArgs(e);
            BeforeMouseDown?.Invoke(this, be);
            if (be.Cancel) return;
            if (!Focused) Focus();
            int r = RowAt(e.Y), c = ColAt(e.X);
            downAt = e.Location;
            if (e.Button == MouseButtons.Left && r >= 0 && c >= 0)
            {
                Rectangle rc = GetCellRect(r, c, false);
                if (r < rows.Fixed && AllowResizing != AllowResizingEnum.None && Math.Abs(e.X - rc.Right) <= 3) resizeCol = c;
                else if (r < rows.Fixed && AllowResizing != AllowResizingEnum.None && c > 0 && Math.Abs(e.X - rc.Left) <= 3) resizeCol = c - 1;
                else if (r < rows.Fixed) dragCol = c;
                else if (c == tree.Column && rows[r].isNode && e.X < rc.X + (rows[r].level + 1) * GridTree.Indent && e.X >= rc.X + rows[r].level * GridTree.Indent) SetCollapsed(rows[r], !rows[r].collapsed);
                else if (c >= cols.Fixed) ClickCell(r, c, e.X >= rc.Right - 17);
                else Select(r, cols.Fixed, r, cols.Count - 1);
            }
            else if (e.Button == MouseButtons.Right && r >= rows.Fixed && c >= cols.Fixed && !Selection.Contains(r, c)) Select(r, c);
            base.OnMouseDown(e);
        }

        void ClickCell(int r, int c, bool onButton)
        {
            bool ctrl = (ModifierKeys & Keys.Control) != 0, shift = (ModifierKeys & Keys.Shift) != 0;
            if (SelectionMode == SelectionModeEnum.ListBox)
            {
                if (!ctrl && !shift) foreach (Row rw in rows) rw.selected = false;
                int from = shift && row >= rows.Fixed ? Math.Min(row, r) : r, to = shift && row >= rows.Fixed ? Math.Max(row, r) : r;
                for (int i = from; i <= to; i++) rows[i].selected = ctrl ? !rows[i].selected : true;
            }
            bool current = r == row && c == col;
            if (shift && row >= 0) Select(row, col, r, c);
            else Select(r, c);
            selecting = true;
            string list = (string)Look(null, r, c, s => s.comboList);
            if (onButton && list == "..." && (current || ShowButtons == ShowButtonsEnum.Always)) CellButtonClick?.Invoke(this, new RowColEventArgs(r, c));
            else if (this[r, c] is bool || DataTypeOf(r, c) == typeof(bool)) BeginEdit(r, c);
            else if (current && !shift && !ctrl || (onButton && ShowButtons == ShowButtonsEnum.Always)) BeginEdit(r, c);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            int r = RowAt(e.Y), c = ColAt(e.X);
            mouseRow = r; mouseCol = c;
            if (resizeCol >= 0) cols[resizeCol].Width = Math.Max(4, e.X - (cols[resizeCol].pos - (resizeCol >= cols.Fixed ? hbar.Value : 0)));
            else if (selecting && e.Button == MouseButtons.Left && r >= rows.Fixed && c >= cols.Fixed && SelectionMode != SelectionModeEnum.ListBox) Select(row, col, r, c);
            else if (r >= 0 && r < rows.Fixed && AllowResizing != AllowResizingEnum.None && c >= 0)
            {
                Rectangle rc = GetCellRect(r, c, false);
                Cursor = Math.Abs(e.X - rc.Right) <= 3 || (c > 0 && Math.Abs(e.X - rc.Left) <= 3) ? Cursors.VSplit : Cursors.Default;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            selecting = false;
            if (resizeCol >= 0)
            {
                int c = resizeCol;
                resizeCol = -1;
                AfterResizeColumn?.Invoke(this, new RowColEventArgs(-1, c));
            }
            else if (dragCol >= 0)
            {
                int from = dragCol, to = ColAt(e.X);
                dragCol = -1;
                bool dragged = Math.Abs(e.X - downAt.X) > 4;
                if (dragged && to >= cols.Fixed && to != from && from >= cols.Fixed && cols[from].AllowDragging && (AllowDragging == AllowDraggingEnum.Columns || AllowDragging == AllowDraggingEnum.Both))
                {
                    cols.MoveItem(from, to);
                    AfterDragColumn?.Invoke(this, new DragRowColEventArgs(from, to));
                }
                else if (!dragged && AllowSorting != AllowSortingEnum.None && from >= cols.Fixed && RowAt(e.Y) >= 0 && RowAt(e.Y) < rows.Fixed)
                {
                    SortFlags order = cols[from].Sort == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
                    BeforeSort?.Invoke(this, new SortColEventArgs(from, order));
                    cols[from].Sort = order;
                    Sort(order, from);
                    AfterSort?.Invoke(this, new SortColEventArgs(from, order));
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mouseRow = mouseCol = -1;
            base.OnMouseLeave(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            Point p = PointToClient(MousePosition);
            if (editor == null && RowAt(p.Y) == row && ColAt(p.X) == col && row >= rows.Fixed && !(this[row, col] is bool)) BeginEdit(row, col);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: case Keys.PageUp: case Keys.PageDown: return true;
                case Keys.Enter: return KeyActionEnter != KeyActionEnum.None;
                case Keys.Tab: return KeyActionTab != KeyActionEnum.None && (keyData & (Keys.Control | Keys.Alt)) == 0;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            int page = Math.Max(1, (ViewHeight - FixedHeight) / Math.Max(1, rows.DefaultSize));
            switch (e.KeyCode)
            {
                case Keys.Up: Move(-1, 0, e.Shift); break;
                case Keys.Down: Move(1, 0, e.Shift); break;
                case Keys.Left: Move(0, -1, e.Shift); break;
                case Keys.Right: Move(0, 1, e.Shift); break;
                case Keys.PageUp: Move(-page, 0, e.Shift); break;
                case Keys.PageDown: Move(page, 0, e.Shift); break;
                case Keys.Home: Move(0, -cols.Count, e.Shift); break;
                case Keys.End: Move(0, cols.Count, e.Shift); break;
                case Keys.Tab: KeyAction(KeyActionTab, e.Shift); break;
                case Keys.Enter: KeyAction(KeyActionEnter, e.Shift); break;
                case Keys.F2: BeginEdit(row, col); break;
                case Keys.Space: if (row >= 0 && col >= 0 && this[row, col] is bool) BeginEdit(row, col); break;
                case Keys.Delete:
                    if (AllowDelete && SelectionMode != SelectionModeEnum.Cell && col >= 0 && Selection.LeftCol <= cols.Fixed && Selection.RightCol == cols.Count - 1)
                        for (int r = Selection.BottomRow; r >= Selection.TopRow && r >= rows.Fixed; r--) if (!rows[r].isNew) rows.Remove(r);
                    break;
                case Keys.C: if (e.Control && AutoClipboard) Copy(); break;
                case Keys.X: if (e.Control && AutoClipboard) Cut(); break;
                case Keys.V: if (e.Control && AutoClipboard) Paste(); break;
                case Keys.Insert:
                    if (e.Control && AutoClipboard) Copy();
                    else if (e.Shift && AutoClipboard) Paste();
                    break;
                default: return;
            }
            e.Handled = true;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && !char.IsControl(e.KeyChar) && row >= rows.Fixed && col >= cols.Fixed && editor == null && BeginEdit(row, col) && editor is TextBox tb)
            {
                tb.Text = e.KeyChar.ToString();
                tb.SelectionStart = 1;
                e.Handled = true;
            }
        }

        /// <summary>Moves the cursor by rows and columns over visible cells, keeping inside the grid.</summary>
        void Move(int dr, int dc, bool extend)
        {
            int r = extend ? rowSel : row, c = extend ? colSel : col;
            r = Step(rows, Math.Max(r, rows.Fixed - 1), dr);
            c = Step(cols, Math.Max(c, cols.Fixed - 1), dc);
            if (r < rows.Fixed || c < cols.Fixed) return;
            if (extend) Select(row, col, r, c);
            else Select(r, c);
        }

        static int Step(RowColCollection items, int from, int by)
        {
            int at = from;
            for (int i = from + Math.Sign(by), n = Math.Abs(by); n > 0 && i >= items.Fixed && i < items.Count; i += Math.Sign(by))
            {
                RowCol rc = items.items[i];
                if (!rc.Visible || (rc is Row rw && rw.hidden)) continue;
                at = i; n--;
            }
            return at;
        }

        void KeyAction(KeyActionEnum action, bool back)
        {
            if (action == KeyActionEnum.MoveDown) { Move(back ? -1 : 1, 0, false); return; }
            if (action == KeyActionEnum.None) return;
            int c = Step(cols, col, back ? -1 : 1);
            if (c != col) { Select(row, c); return; }
            int r = Step(rows, row, back ? -1 : 1);
            if (r != row) { Select(r, back ? Step(cols, cols.Count, -1) : Step(cols, cols.Fixed - 1, 1)); return; }
            if (action == KeyActionEnum.MoveAcrossOut) Parent?.SelectNextControl(this, !back, true, true, true);
        }

        #endregion

        #region Editing

        /// <summary>The control editing the current cell, or null.</summary>
        public Control Editor => editor;

        /// <summary>
        /// Opens an editor on the cell: toggles a check box, or shows the column's editor, a
        /// ComboBox for ComboList and DataMap cells, or a TextBox.
        /// </summary>
        bool BeginEdit(int row, int col)
        {
            if (editor != null && !EndEdit(false)) return false;
            if (row < 0 || col < 0 || row >= rows.Count || col >= cols.Count || !CanEdit(row, col)) return false;
            RowColEventArgs e = new RowColEventArgs(row, col);
            StartEdit?.Invoke(this, e);
            if (e.Cancel) return false;
            object value = this[row, col];
            editRow = row; editCol = col;
            if (value is bool || DataTypeOf(row, col) == typeof(bool))
            {
                ValidateEditEventArgs ve = new ValidateEditEventArgs(row, col, CheckEnum.None);
                OnValidateEdit(ve);
                if (!ve.Cancel) Commit(row, col, !(value is bool b && b));
                return true;
            }
            Rectangle rc = GetCellRect(row, col, true);
            string list = (string)Look(null, row, col, s => s.comboList);
            IDictionary map = (IDictionary)Look(null, row, col, s => s.dataMap);
            Control ed = cols[col].Editor;
            if (ed == null && (map != null || (!string.IsNullOrEmpty(list) && list != "...")))
            {
                ComboBox cb = new ComboBox { DropDownStyle = map == null && list.StartsWith("|") ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
                cb.Items.AddRange(map != null ? map.Values.Cast<object>().ToArray() : list.Split('|').Where(s => s.Length > 0).ToArray<object>());
                string text = GetDataDisplay(row, col);
                cb.SelectedItem = cb.Items.Cast<object>().FirstOrDefault(o => Convert.ToString(o) == text);
                if (cb.DropDownStyle == ComboBoxStyle.DropDown) cb.Text = text;
                cb.SelectionChangeCommitted += (s, a) => BeginInvoke((Action)FinishEditing);
                ed = cb;
            }
            else if (ed == null)
                ed = new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.None, Multiline = false, Text = GetDataDisplay(row, col) };
            editor = ed;
            ed.Font = (Font)Look(null, row, col, s => s.font) ?? Font;
            ed.Bounds = ed is ComboBox ? rc : Rectangle.Inflate(rc, -2, -2);
            // On the grid before it starts, so an editor that opens its drop-down later has the grid's window to post to.
            if (!Controls.Contains(ed)) Controls.Add(ed);
            if (ed is IC1EmbeddedEditor em)
            {
                em.C1EditorInitialize(value, new Hashtable { { "Font", ed.Font }, { "BackColor", styles.Normal.BackColor }, { "ForeColor", styles.Normal.ForeColor } });
                em.C1EditorUpdateBounds(rc);
            }
            SetupEditor?.Invoke(this, e);
            ed.PreviewKeyDown += EditorPreviewKeyDown;
            ed.KeyDown += EditorKeyDown;
            ed.Leave += EditorLeave;
            ed.Visible = true;
            ed.BringToFront();
            ed.Focus();
            if (ed is TextBox t) t.SelectAll();
            return true;
        }

        void EditorPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) e.IsInputKey = true;
        }

        void EditorKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape: EndEdit(true); Focus(); break;
                case Keys.Enter: if (EndEdit(false)) { Focus(); KeyAction(KeyActionEnter, e.Shift); } break;
                case Keys.Tab: if (EndEdit(false)) { Focus(); KeyAction(KeyActionTab == KeyActionEnum.None ? KeyActionEnum.MoveAcross : KeyActionTab, e.Shift); } break;
                case Keys.Up: case Keys.Down:
                    if (sender is ComboBox) return;
                    if (EndEdit(false)) { Focus(); Move(e.KeyCode == Keys.Up ? -1 : 1, 0, false); }
                    break;
                default: return;
            }
            e.Handled = e.SuppressKeyPress = true;
        }

        void EditorLeave(object sender, EventArgs e)
        {
            if (sender == editor && !(sender is IC1EmbeddedEditor) && !EndEdit(false)) EndEdit(true);
        }

        public void FinishEditing()
        {
            if (!EndEdit(false)) EndEdit(true);
        }

        protected virtual void OnValidateEdit(ValidateEditEventArgs e) => ValidateEdit?.Invoke(this, e);

        /// <summary>Closes the editor; unless cancelled, validates and stores its value. False keeps it open.</summary>
        bool EndEdit(bool cancel)
        {
            Control ed = editor;
            if (ed == null) return true;
            object value = null;
            if (!cancel)
            {
                if (ed is IC1EmbeddedEditor em)
                {
                    if (!em.C1EditorValueIsValid()) return false;
                    value = em.C1EditorGetValue();
                }
                else
                {
                    value = ed is ComboBox cb && cb.SelectedItem != null ? cb.SelectedItem : ed.Text;
                    IDictionary map = (IDictionary)Look(null, editRow, editCol, s => s.dataMap);
                    if (map != null) value = map.Keys.Cast<object>().FirstOrDefault(k => Equals(map[k], value)) ?? value;
                }
                Type t = DataTypeOf(editRow, editCol);
                if (value is string s && s.Length > 0 && t != null && t != typeof(string) && !t.IsInstanceOfType(Coerce(value, editRow, editCol))) return false;
                ValidateEditEventArgs ve = new ValidateEditEventArgs(editRow, editCol, CheckEnum.None);
                OnValidateEdit(ve);
                if (ve.Cancel) return false;
            }
            editor = null;
            ed.PreviewKeyDown -= EditorPreviewKeyDown;
            ed.KeyDown -= EditorKeyDown;
            ed.Leave -= EditorLeave;
            bool focus = ed.ContainsFocus;
            ed.Visible = false;
            if (ed != cols[editCol].Editor) { Controls.Remove(ed); ed.Dispose(); }
            if (focus) Focus();
            if (!cancel) Commit(editRow, editCol, value);
            return true;
        }

        void Commit(int r, int c, object value)
        {
            if (!CommitNewRow(r)) return;
            this[r, c] = value;
            AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
        }

        #endregion
    }
}
