// Stand-in for ComponentOne C1FlexGrid: the enumerations, event arguments and handlers the program uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle, Fixed3D }
}

namespace C1.Win.C1FlexGrid
{
    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum AllowSortingEnum { None, SingleColumn }
    public enum AllowResizingEnum { None, Columns }
    public enum AllowMergingEnum { None, Free, Fixed, FixedOnly, Spill, Nodes }
    public enum KeyActionEnum { None, MoveDown, MoveAcross, MoveAcrossOut }
    public enum DrawModeEnum { Normal, OwnerDraw }
    public enum AggregateEnum { Clear, Sum, Average }
    [Flags] public enum AggregateFlags { None = 0 }
    public enum ClipboardCopyModeEnum { DataOnly, DataAndColumnHeaders, DataAndRowHeaders, DataAndAllHeaders, DataOnlyWithHeader, IncludeHeadersNoTree }
    [Flags] public enum ClearFlags { Content = 1, Style = 2, UserData = 4, All = 7 }
    public enum HighLightEnum { Never, Always }
    public enum SubtotalPositionEnum { AboveData, BelowData }
    public enum ShowButtonsEnum { WhenEditing, Always }
    public enum TextAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, GeneralCenter }
    public enum ImageAlignEnum { LeftCenter, CenterCenter, RightCenter }
    [Flags] public enum TreeStyleFlags { None = 0, Lines = 1, Symbols = 2, Simple = 3 }
    public enum SelectionModeEnum { Default, Cell, Row, ListBox }
    public enum TextDirectionEnum { Normal, Down }
    public enum DropModeEnum { None, Manual }
    [Flags] public enum SortFlags { None = 0, Ascending = 1, Descending = 2 }
    public enum CellStyleEnum { Normal, Fixed, Highlight, EmptyArea, GrandTotal, Subtotal0, Subtotal1, Subtotal2 }
    public enum BorderStyleEnum { None, Flat }
    public enum CheckEnum { None, Checked, Unchecked }
    public enum NodeTypeEnum { FirstChild, LastChild }
    [Flags] public enum DrawCellFlags { Background = 1, Border = 2, Content = 4, All = 7 }
    public enum GridChangedTypeEnum { RowsAdded, RowsRemoved, ColumnsAdded, ColumnsRemoved }

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }

    public class ValidateEditEventArgs : RowColEventArgs
    {
        /// <summary>
        /// The checkbox argument is dropped, so this stub has no Checkbox property, unlike
        /// C1FlexGrid, whose ValidateEditEventArgs reports the check box state.
        /// </summary>
        public ValidateEditEventArgs(int row, int col, CheckEnum checkbox) : base(row, col) { }
    }

    public class RangeEventArgs : EventArgs
    {
        public RangeEventArgs(CellRange oldRange, CellRange newRange) { OldRange = oldRange; NewRange = newRange; }
        public CellRange OldRange { get; }
        public CellRange NewRange { get; }
        public bool Cancel { get; set; }
    }

    public class GridChangedEventArgs : EventArgs
    {
        public GridChangedEventArgs(GridChangedTypeEnum type) { GridChangedType = type; }
        public GridChangedTypeEnum GridChangedType { get; }
    }

    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order) { Col = col; Order = order; }
        public int Col { get; }
        public SortFlags Order { get; }
    }

    public class DragRowColEventArgs : EventArgs
    {
        /// <summary>
        /// Both arguments are ignored in this stub, which has no Col or Position properties, unlike
        /// C1FlexGrid's DragRowColEventArgs.
        /// </summary>
        public DragRowColEventArgs(int col, int position) { }
    }

    public class BeforeMouseDownEventArgs : MouseEventArgs
    {
        public BeforeMouseDownEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { }
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Arguments of OwnerDrawCell: the handler may change Style, draw parts with DrawCell, or draw
    /// itself and set Handled.
    /// </summary>
    public class OwnerDrawCellEventArgs : EventArgs
    {
        readonly C1FlexGridBase grid;
        internal bool Drawn;

        internal OwnerDrawCellEventArgs(C1FlexGridBase grid, Graphics g, int row, int col, Rectangle bounds, CellStyle style)
        {
            this.grid = grid; Graphics = g; Row = row; Col = col; Bounds = bounds; Style = style;
        }
        public Graphics Graphics { get; }
        public int Row { get; }
        public int Col { get; }
        public Rectangle Bounds { get; }
        /// <summary>
        /// Read-only in this stub; in C1FlexGrid a handler can also set Text to change what the
        /// cell draws.
        /// </summary>
        public string Text => grid.GetDataDisplay(Row, Col);
        public CellStyle Style { get; set; }
        public bool Handled { get; set; }
        public void DrawCell() => DrawCell(DrawCellFlags.All);
        public void DrawCell(DrawCellFlags flags)
        {
            grid.PaintCell(Graphics, Row, Col, Bounds, Style, flags);
            Drawn = true;
        }
    }

    public struct HitTestInfo
    {
        /// <summary>
        /// Only Row is carried in this stub, unlike C1FlexGrid, whose HitTestInfo also gives the
        /// Column and the hit Type.
        /// </summary>
        internal HitTestInfo(int row) { Row = row; }
        public int Row { get; }
    }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);
    public delegate void GridChangedEventHandler(object sender, GridChangedEventArgs e);
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
    public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);
    public delegate void BeforeMouseDownEventHandler(object sender, BeforeMouseDownEventArgs e);
    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
}
