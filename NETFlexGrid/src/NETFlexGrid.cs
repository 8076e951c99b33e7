/*
 * Extends the C1FlexGrid control with per-cell edit locks, header tooltips, copy-to-clipboard menu
 * actions and automatic resizing to fit its rows and columns. The uneditable cell list is filled
 * through the public methods and read by the BeforeEdit handler and the Delete key handler, so
 * both typing and clearing respect it. Tooltip lists filled by SetTooltip are read by the hover
 * handler, which the mouse-move handler calls again whenever the pointer enters a new cell.
 * Vertical scroll position is cached in one field that is refreshed on end-of-scroll messages,
 * grid structure changes and resizes, and the Scrolled event is raised from the message and resize
 * paths.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using C1.Win.C1FlexGrid.Util;
using C1.Win.C1SuperTooltip;

namespace NETFlexGrid
{
    public class NETFlexGrid : C1FlexGrid
    {
        #region Vscrollbar Template method to invoke
        /// <summary>
        /// Mirrors the Win32 SCROLLINFO layout field for field, so the sequential layout must be
        /// kept for the native call to fill it correctly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ScrollInfoStruct
        {
            public int cbSize;
            public int fMask;
            public int nMin;
            public int nMax;
            public int nPage;
            public int nPos;
            public int nTrackPos;
        }
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;

        private const int SB_LINELEFT = 0;
        private const int SB_LINERIGHT = 1;
        private const int SB_PAGELEFT = 2;
        private const int SB_PAGERIGHT = 3;
        private const int SB_THUMBPOSITION = 4;
        private const int SB_THUMBTRACK = 5;
        private const int SB_LEFT = 6;
        private const int SB_RIGHT = 7;
        private const int SB_ENDSCROLL = 8;

        private const int SIF_TRACKPOS = 0x10;
        private const int SIF_RANGE = 0x1;
        private const int SIF_POS = 0x4;
        private const int SIF_PAGE = 0x2;
        /// <summary>
        /// Requests range, page, position and track position in one call; only nPos is read
        /// afterwards.
        /// </summary>
        private const int SIF_ALL = SIF_RANGE + SIF_PAGE + SIF_POS + SIF_TRACKPOS;

        [DllImport("user32.dll", EntryPoint = "GetScrollInfo", SetLastError = true)]
        private static extern int GetScrollInfoWin32(IntPtr hWnd, int n, ref ScrollInfoStruct lpScrollInfo);

        /// <summary>
        /// Static, so once one instance finds the native call missing, every instance uses the
        /// ScrollPosition fallback for the rest of the process.
        /// </summary>
        private static bool noGetScrollInfo;

        // Where user32 has no GetScrollInfo (Mono), the position comes from the grid's ScrollPosition.
        private int GetScrollInfo(IntPtr hWnd, int n, ref ScrollInfoStruct lpScrollInfo)
        {
            try { if (!noGetScrollInfo) return GetScrollInfoWin32(hWnd, n, ref lpScrollInfo); }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException) { noGetScrollInfo = true; }
            // The bar argument is 1 for the vertical bar at every call site, so the vertical
            // branch is the one normally taken; the scroll offset is negated to produce nPos.
            lpScrollInfo.nPos = n == 1 ? -ScrollPosition.Y : -ScrollPosition.X;
            return 1;
        }
        #endregion

        public NETFlexGrid()
        {
            // Must run first, because the menu items wired below are created inside
            // InitializeComponent.
            InitializeComponent();
            UneditableCells = new List<Cell>();
            menuCopyData.Click += new EventHandler(menuCopyData_Click);
            menuCopyDataWithHeaders.Click += new EventHandler(menuCopyDataWithHeaders_Click);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Last cell seen by the hover handler; -1 until the mouse has hovered a cell, so the first
        /// move always counts as entering a new cell.
        /// </summary>
        int LastMouseRow = -1;
        int LastMouseCol = -1;
        

        #region user defined function

        /// <summary>
        /// Add cells which can't be editable
        /// </summary>
        /// <param name="cr"></param>
        public void AddUneditableCells(CellRange cr)
        {
            // Normalizing lets callers pass the corners in any order, e.g. (5,3)-(2,1) becomes
            // rows 2..5, columns 1..3.
            cr.Normalize();

            for (int r = cr.r1; r <= cr.r2; r++)
            {
                for (int c = cr.c1; c <= cr.c2; c++)
                {
                    // Cells beyond the current row or column count are silently skipped, so a
                    // range larger than the grid records only the part that exists now.
                    if (Rows.Count > r && Cols.Count > c)
                    {
                        Cell ce = null;
                        // Cell has no value equality, so duplicates are detected by comparing Row
                        // and Col rather than by Contains.
                        ce = UneditableCells.Find(cl => cl.Col == c && cl.Row == r);
                        if (ce == null)   //if it is already there, no need for duplication
                            UneditableCells.Add(new Cell(r, c));
                    }
                }
            }
        }

        /// <summary>
        /// Remove uneditable cells
        /// </summary>
        /// <param name="cr"></param>
        public void RemoveUneditableCell(CellRange cr)
        {
            // No bounds check is needed here; removing coordinates that were never stored just
            // matches nothing.
            cr.Normalize();

            for (int r = cr.r1; r <= cr.r2; r++)
            {
                for (int c = cr.c1; c <= cr.c2; c++)
                {
                    UneditableCells.RemoveAll(cl => cl.Row == r && cl.Col == c);
                }
            }
        }

        /// <summary>
        /// return whether the Cell is uneditable or not
        /// </summary>
        /// <param name="c">Cell to check</param>
        /// <returns></returns>
        public bool IsCellUneditable(Cell c)
        {
            // Linear scan of the list; matching is by coordinates, so a freshly created Cell for
            // the same position is found.
            foreach (Cell c1 in UneditableCells)
            {
                if ((c1.Row == c.Row) && (c1.Col == c.Col))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Remove uneditable cells
        /// </summary>
        public void ClearUneditableCells()
        {
            UneditableCells.Clear();
        }


        /// <summary>
        /// Ajust the Size of the control according to the rows and columns
        /// </summary>
        public void OnRowColChanged(int extraSpace = 0)
        {
            // The first call captures the control's current size as the cap unless SetMaximumSize
            // has already given OriginalSize a width.
            if (OriginalSize.Width == 0)
                OriginalSize = new Rectangle(0, 0, this.Width, this.Height);

            Size sz = new Size(0, 0);
            // Needs at least one row and one column; the GridChanged handler checks this before
            // calling.
            sz.Height = Rows[Rows.Count - 1].Bottom;
            sz.Width = Cols[Cols.Count - 1].Right;
            if (this.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D)
            {
                sz.Height += (SystemInformation.Border3DSize.Height * 2);
                sz.Width += (SystemInformation.Border3DSize.Width * 2);
            }
            else
            {                    //size of grid with borders
                // Example with a border size of 1: a last row bottom of 250 gives a height of 254
                // and a last column right of 280 gives a width of 284.
                sz.Height += ((2 + SystemInformation.BorderSize.Height * 2));
                sz.Width += (2 + SystemInformation.BorderSize.Width * 2);
            }

            if (Rows.Count == 2)
            {
                sz.Height++;
            }

            // Continuing the example with a 300x200 cap: 254 exceeds 201, so height becomes 200
            // and width grows by the vertical scrollbar, say 284 + 17 = 301.
            if (sz.Height > (OriginalSize.Height + 1))
            {
                sz.Height = OriginalSize.Height;
                sz.Width = sz.Width + SystemInformation.VerticalScrollBarWidth;
            }

            // 301 exceeds 300, so width is capped at 300 and height, raised by the horizontal
            // scrollbar, is capped back to 200.
            if (sz.Width > OriginalSize.Width)
            {
                sz.Width = OriginalSize.Width;
                sz.Height = sz.Height + SystemInformation.HorizontalScrollBarHeight;
                if (sz.Height > OriginalSize.Height)
                    sz.Height = OriginalSize.Height;
            }

            // Applied after the caps, so a positive extra space can push the size past the stored
            // maximum.
            if (extraSpace > 0)
            {
                sz.Height += extraSpace;
                sz.Width += extraSpace;
            }

            this.Size = sz;
        }

        /// <summary>
        /// Set MaximumSize property with the size passed
        /// </summary>
        /// <param name="MaximumSize"></param>
        public void SetMaximumSize(Size MaximumSize)
        {
            // Only the size changes; since OnRowColChanged captures the current size only while
            // the width is zero, setting a nonzero width here keeps that later capture from
            // overwriting it.
            OriginalSize.Size = MaximumSize;
        }

        #region ToolTip methods
        /// <summary>
        /// Created on first SetTooltip and set to null by ClearTooltips, so readers must check for
        /// null.
        /// </summary>
        List<TooltipInfo> RowToolTips;
        List<TooltipInfo> ColumnToolTips;
        /// <summary>
        /// Lookups in the shown code match entries on Index only.
        /// </summary>
        class TooltipInfo
        {
            public int Index = -1;
            public bool UseName = false;
            public string ColumnName = null;
            public string Text;
            public TooltipInfo(int index, string text)
            {
                this.Index = index;
                this.Text = text;
            }

            public TooltipInfo(string columnName, string text)
            {
                UseName = true;
                ColumnName = columnName;
                this.Text = text;
            }
        }

        /// <summary>
        /// Remove all tooltips
        /// </summary>
        public void ClearTooltips()
        {
            RowToolTips = null;
            ColumnToolTips = null;
        }

        /// <summary>
        /// Set the Tooltip at the passed index
        /// </summary>
        /// <param name="tooltip"></param>
        /// <param name="index"></param>
        /// <param name="row"></param>
        public void SetTooltip(string tooltip, int index, bool row)
        {
            TooltipInfo tinfo = null;
            if (row)
            {
                // Bounds are checked against the counts at call time, fixed header rows included.
                if ((index < 0) || (index > (Rows.Count - 1)))
                {
                    throw new Exception("Tooltip for rows is out of bounds!");
                }
                else
                {
                    if (RowToolTips == null)
                        RowToolTips = new List<TooltipInfo>();

                    // Setting a tooltip for an index that already has one replaces its text
                    // instead of adding a second entry.
                    tinfo = RowToolTips.Find(t => t.Index == index);
                    if (tinfo == null)
                    {
                        tinfo = new TooltipInfo(index, tooltip);
                        RowToolTips.Add(tinfo);
                    }
                    else
                    {
                        tinfo.Text = tooltip;
                    }
                }
            }
            else
            {
                if ((index < 0) || (index > (Cols.Count - 1)))
                {
                    throw new Exception("Tooltip for columns is out of bounds!");
                }
                else
                {
                    if (ColumnToolTips == null)
                        ColumnToolTips = new List<TooltipInfo>();


                    tinfo = ColumnToolTips.Find(t => t.Index == index);
                    if (tinfo == null)
                    {
                        tinfo = new TooltipInfo(index, tooltip);
                        ColumnToolTips.Add(tinfo);
                    }
                    else
                    {
                        tinfo.Text = tooltip;
                    }
                }
            }
        }

        #endregion

        public int GetRowAtPoint(Point pt)
        {
            // Returns whatever row the grid's hit test reports for the point, which may be outside
            // the data rows.
            HitTestInfo hti = HitTest(pt.X, pt.Y);
            return hti.Row;
        }

        public bool CopyWithHeaders(out string error)
        {
            error = "";
            string cp = null;
            try
            {
                // The copy mode is switched only for the duration of reading Clip, so headers are
                // included in this copy without changing the user's setting.
                ClipboardCopyModeEnum mode = this.ClipboardCopyMode;
                this.ClipboardCopyMode = ClipboardCopyModeEnum.DataAndAllHeaders;
                cp = this.Clip;
                 // Strips the current culture's group separator, e.g. "1,234.5" becomes "1234.5"
                 // under a comma-grouping culture.
                 cp = cp.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, "");
                 Clipboard.SetText(cp);
                this.ClipboardCopyMode = mode;
            }

            catch (Exception ex)
            {
                // The length reported is 0 when the failure happened before Clip was read.
                error = string.Format("Copy error:{0}.\nText size:{1}", ex.Message, cp == null ? 0 : cp.Length);
            }
            // Success is signalled purely by the error string staying empty.
            if (string.IsNullOrEmpty(error))
                return true;
            else
                return false;
        }



        /// <summary>
        /// Cached vertical scroll position, refreshed by WndProc on end of scroll, by GridChanged
        /// and by Resize.
        /// </summary>
        int mVscrollPos = 0;
        public int VscrollPos
        {
            get { return mVscrollPos; }
        }

        int cutCopyPasteAffectedRows = 0;
        int cutCopyPasteAffectedCols = 0;

        public int CutCopyPasteAffectedRows
        {
            get { return cutCopyPasteAffectedRows; }            
        }

        public int CutCopyPasteAffectedCols
        {
            get { return cutCopyPasteAffectedCols; }
        }

        /// <summary>
        /// When set, Paste records the size of the pasted block in CutCopyPasteAffectedRows and CutCopyPasteAffectedCols
        /// </summary>
        public bool ListenCopyEvents { get; set; }

        public override void Paste()
        {
            base.Paste();
            if (ListenCopyEvents)
            {
                CellRange cr = Selection;
                // The selection after the base paste is taken as the pasted block, e.g. rows 3..5
                // and columns 1..2 give 3 rows and 2 columns.
                cutCopyPasteAffectedRows = cr.BottomRow - cr.TopRow + 1;
                cutCopyPasteAffectedCols = cr.RightCol - cr.LeftCol + 1;
            }
        }

        protected override void WndProc(ref Message msg)
        {
            try
            {
                // Horizontal scroll messages pass straight to the base grid without raising
                // Scrolled.
                if (msg.Msg == WM_VSCROLL)
                {
                    // The position is read only when a handler is attached, so without subscribers
                    // VscrollPos is not updated by scroll messages.
                    if (Scrolled != null)
                    {
                        ScrollInfoStruct si = new ScrollInfoStruct();
                        si.fMask = SIF_ALL;
                        si.cbSize = Marshal.SizeOf(si);
                        GetScrollInfo(msg.HWnd, 1, ref si);
                        // Only the end-of-scroll notification raises Scrolled, so a drag produces
                        // one event rather than one per step.
                        if (((int)msg.WParam) == SB_ENDSCROLL)
                        {
                            ScrollEventArgs args = new ScrollEventArgs(ScrollEventType.EndScroll, si.nPos);
                            mVscrollPos = si.nPos;
                            Scrolled(this, args);
                        }
                    }
                }
                // Any exception from reading the position, from a Scrolled handler or from the
                // base grid is caught and discarded here.
                base.WndProc(ref msg);
            }
            catch
            { }
        }
        
        #endregion

        /// <summary>
        /// The dragging enum is reused as a selector: Columns shows column tooltips in header rows,
        /// Rows shows row tooltips in header columns, Both shows both and None disables the
        /// move-triggered lookups.
        /// </summary>
        AllowDraggingEnum m_AllowToolTip;
        public C1.Win.C1FlexGrid.AllowDraggingEnum AllowToolTip
        {
            get { return m_AllowToolTip; }
            set { m_AllowToolTip = value; }
        }

        bool autoAdjustSize;
        public bool AutoAdjustSize
        {
            get { return autoAdjustSize; }
            set { autoAdjustSize = value; }
        }

        bool enableContextMenu = true;
        public bool EnableContextMenu
        {
            get { return enableContextMenu; }
            set
            {
                // Changing the value both attaches or detaches the menu and closes it if it is
                // open; the Opening handler also cancels opening while disabled.
                if (enableContextMenu != value)
                {
                    enableContextMenu = value; ;
                    if (enableContextMenu)
                    {
                        this.ContextMenuStrip = contextMenuStrip1;
                    }
                    else
                    {
                        if (contextMenuStrip1.Visible)
                        {
                            contextMenuStrip1.Close();
                        }
                        this.ContextMenuStrip = null;
                    }
                }
            }
        }

        private void NETFlexGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (!AllowEditing) return;

            if (e.KeyData == Keys.Delete)
            {
                e.Handled = true;
                int r1, r2;
                // Builds an exclusive upper bound whichever way the selection runs, e.g. Row 5 and
                // RowSel 2 give r1 = 2, r2 = 6, covering rows 2..5.
                if (this.Row < (this.RowSel + 1))
                {
                    r1 = this.Row; r2 = this.RowSel + 1;
                }
                else
                {
                    r2 = this.Row + 1; r1 = this.RowSel;
                }

                int c1, c2;
                if (this.Col < (this.ColSel + 1))
                { c1 = this.Col; c2 = this.ColSel + 1; }
                else
                { c2 = this.Col + 1; c1 = this.ColSel; }

                C1.Win.C1FlexGrid.ValidateEditEventArgs arg = null;
                object oldValue = null;
                for (int r = r1; r < r2; r++)
                {
                    for (int c = c1; c < c2; c++)
                    {
                        // A cell is cleared only if it is not in the uneditable list and both its
                        // column and its row allow editing.
                        if (!IsCellUneditable(new Cell(r, c))) //check if cell is editable or not            
                        {
                            if (this.Cols[c].AllowEditing && this.Rows[r].AllowEditing)
                            {
                                arg = new ValidateEditEventArgs(r, c, CheckEnum.None);
                                // The old value is kept so a handler that cancels validation gets
                                // the cell restored.
                                oldValue = this[r, c];
                                this[r, c] = null;
                                // Raising ValidateEdit after clearing lets listeners treat the
                                // deletion like an edit and veto it.
                                this.OnValidateEdit(arg);
                                if (arg.Cancel)
                                { this[r, c] = oldValue; }
                            }
                        }
                    }

                }
            }
        }

        void NETFlexGrid_MouseHover(object sender, EventArgs e)
        {
            try
            {
                LastMouseRow = this.MouseRow;
                LastMouseCol = this.MouseCol;
                // With Both, the top-left corner cells that are fixed in both directions show no
                // tooltip.
                if (m_AllowToolTip == AllowDraggingEnum.Both)
                {
                    if (LastMouseRow <= this.Rows.Fixed - 1 &&
                         LastMouseCol <= this.Cols.Fixed - 1) //fixed cells
                        return;
                }

                TooltipInfo tinfo = null;
                if (LastMouseRow <= this.Rows.Fixed - 1)//Rows
                {
                    // A header row cell shows the tooltip registered for its column.
                    if (m_AllowToolTip == AllowDraggingEnum.Columns || m_AllowToolTip == AllowDraggingEnum.Both)
                    {
                        if (ColumnToolTips != null)
                            tinfo = ColumnToolTips.Find(t => t.Index == LastMouseCol);

                        if (tinfo != null)
                            c1SuperTooltip1.Show(tinfo.Text, this, this.PointToClient(Control.MousePosition), 10000);
                    }
                }

                if (LastMouseCol <= this.Cols.Fixed - 1)//Columns
                {
                    // A header column cell shows the tooltip registered for its row; if the
                    // pointer is in both headers and a row tip exists, it replaces the column
                    // lookup result.
                    if (m_AllowToolTip == AllowDraggingEnum.Rows || m_AllowToolTip == AllowDraggingEnum.Both)
                    {
                        if (RowToolTips != null)
                        {
                            tinfo = RowToolTips.Find(t => t.Index == LastMouseRow);
                            if (tinfo != null)
                                c1SuperTooltip1.Show(tinfo.Text, this, this.PointToClient(Control.MousePosition), 10000);
                        }
                    }
                }

                // The standard ToolTip is switched off while a custom tip is shown, and back on
                // with the custom tip hidden when none applies.
                if (tinfo != null)
                    ToolTip.Active = false;

                else
                {
                    ToolTip.Active = true;
                    c1SuperTooltip1.Hide();
                }
            }
            catch
            { }
        }

        void NETFlexGrid_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                int mCol = this.MouseCol;
                int mRow = this.MouseRow;
                {
                    // The hover handler updates LastMouseRow and LastMouseCol, so further moves
                    // inside the same cell do not repeat the lookup.
                    if (mRow != LastMouseRow || mCol != LastMouseCol)
                    {
                        if (m_AllowToolTip != AllowDraggingEnum.None)
                        {
                            NETFlexGrid_MouseHover(sender, e);
                        }
                    }
                }
            }
            catch
            { }
        }

        void NETFlexGrid_BeforeEdit(object sender, RowColEventArgs e)
        {
            // Cancelling BeforeEdit stops editors from opening on cells in the uneditable list.
            Cell c = UneditableCells.Find(cl => cl.Row == e.Row && cl.Col == e.Col);
            e.Cancel = (c != null);
        }


        /// <summary>
        /// Holds absolute row and column numbers; entries keep the positions they were added with.
        /// </summary>
        List<Cell> UneditableCells;
        /// <summary>
        /// Created inactive in InitializeComponent and toggled by the hover handler.
        /// </summary>
        ToolTip ToolTip;

        private void NETFlexGrid_GridChanged(object sender, GridChangedEventArgs e)
        {
            // Only structural changes trigger resizing; value edits do not.
            if ((e.GridChangedType == GridChangedTypeEnum.RowsAdded) || (e.GridChangedType == GridChangedTypeEnum.RowsRemoved) ||
                (e.GridChangedType == GridChangedTypeEnum.ColumnsAdded) || (e.GridChangedType == GridChangedTypeEnum.ColumnsRemoved))
            {
                // With no rows or no columns there is no last row or column to measure, so sizing is
                // skipped and the position resets to zero.
                if (Cols.Count > 0 && Rows.Count > 0)
                {
                    // Resizes first, because the new size can add or remove the scrollbar and
                    // change the position read next.
                    OnRowColChanged();
                    ScrollInfoStruct si = new ScrollInfoStruct();
                    si.fMask = SIF_ALL;
                    si.cbSize = Marshal.SizeOf(si);
                    // A zero handle is passed when no window exists yet.
                    GetScrollInfo(IsHandleCreated ? this.Handle : IntPtr.Zero, 1, ref si);
                    mVscrollPos = si.nPos;
                }
                else
                    mVscrollPos = 0;
            }
        }


        /// <summary>
        /// Serves as the size cap for OnRowColChanged; empty until the first resize pass or
        /// SetMaximumSize.
        /// </summary>
        Rectangle OriginalSize;
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        private void NETFlexGrid_Resize(object sender, EventArgs e)
        {
            ScrollInfoStruct si = new ScrollInfoStruct();
            si.fMask = SIF_ALL;
            si.cbSize = Marshal.SizeOf(si);
            GetScrollInfo(IsHandleCreated ? this.Handle : IntPtr.Zero, 1, ref si);
            // Scrolled is raised only when the position actually changed, e.g. enlarging the grid
            // can pull content down and lower the position.
            if (mVscrollPos != si.nPos)
            {
                mVscrollPos = si.nPos;
                ScrollEventArgs args = new ScrollEventArgs(ScrollEventType.EndScroll, si.nPos);
                if (Scrolled != null)
                {
                    Scrolled(this, args);
                }
            }
        }

        #region overriden methods
        [System.ComponentModel.Category("Action")]
        public event ScrollEventHandler Scrolled;
        #endregion

        #region post code
        private void OnMouseClicked(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    break;
                case MouseButtons.Left:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The error text is ignored here, so a failed menu copy is silent.
        /// </summary>
        private void menuCopyDataWithHeaders_Click(object sender, EventArgs e)
        {
            string error = null;
            CopyWithHeaders(out error);
        }

        private void menuCopyData_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as CopyWithHeaders but with data only.
                ClipboardCopyModeEnum mode = this.ClipboardCopyMode;
                this.ClipboardCopyMode = ClipboardCopyModeEnum.DataOnly;
                string  cp = this.Clip;
                 cp = cp.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, "");

                Clipboard.SetText(cp);
                this.ClipboardCopyMode = mode;
            }
            catch
            {
                //Error copying Data to Clipboard...
            }

        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Checked on each opening, so a menu still attached elsewhere cannot open while
            // disabled.
            e.Cancel = !enableContextMenu;
        }

        private void NETFlexGrid_Leave(object sender, EventArgs e)
        {
            // Hides any custom tooltip when focus leaves, since it was shown for up to 10 seconds.
            c1SuperTooltip1.Hide();
        }
        #endregion

        #region Variables and Methods
        //Variables
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// Click handlers for these two items are attached in the constructor, not in
        /// InitializeComponent.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menuCopyData;
        private System.Windows.Forms.ToolStripMenuItem menuCopyDataWithHeaders;
        /// <summary>
        /// Owns the ToolTip, context menu and super tooltip, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private C1SuperTooltip c1SuperTooltip1;

        //Methods
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuCopyData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCopyDataWithHeaders = new System.Windows.Forms.ToolStripMenuItem();
            this.c1SuperTooltip1 = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ToolTip
            // 
            this.ToolTip.Active = false;
            this.ToolTip.ShowAlways = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCopyData,
            this.menuCopyDataWithHeaders});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(199, 48);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // menuCopyData
            // 
            this.menuCopyData.Name = "menuCopyData";
            this.menuCopyData.Size = new System.Drawing.Size(198, 22);
            this.menuCopyData.Text = "&Copy data";
            // 
            // menuCopyDataWithHeaders
            // 
            this.menuCopyDataWithHeaders.Name = "menuCopyDataWithHeaders";
            this.menuCopyDataWithHeaders.Size = new System.Drawing.Size(198, 22);
            this.menuCopyDataWithHeaders.Text = "Copy &data with headers";
            // 
            // c1SuperTooltip1
            // 
            this.c1SuperTooltip1.Font = new System.Drawing.Font("Tahoma", 8F);
            // 
            // NETFlexGrid
            // 
            this.AutoClipboard = true;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Rows.DefaultSize = 17;
            this.Resize += new System.EventHandler(this.NETFlexGrid_Resize);
            this.GridChanged += new C1.Win.C1FlexGrid.GridChangedEventHandler(this.NETFlexGrid_GridChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClicked);
            this.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.NETFlexGrid_BeforeEdit);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.NETFlexGrid_KeyUp);
            this.MouseHover += new System.EventHandler(this.NETFlexGrid_MouseHover);
            this.Leave += new System.EventHandler(this.NETFlexGrid_Leave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.NETFlexGrid_MouseMove);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Immutable row and column pair used as a key in the uneditable list; two instances are
    /// compared only by their Row and Col values.
    /// </summary>
    public class Cell
    {

        private int row, col;
        public Cell(int row, int col)  //constructor
        {
            this.row = row; this.col = col;
        }
        public int Col
        {
            get { return col; }
        }
        public int Row
        {
            get { return row; }
        }
    }
}
