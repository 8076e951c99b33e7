// Stand-in for ComponentOne C1Command: toolbars and the main menu on ToolStrip, the command dock
// on Panel and the docking tab on TabControl, with only the members the program calls.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    public enum TabStyleEnum { Default, Office2007, VisualStudio2005 }

    public enum TabSizeModeEnum { Normal }

    public enum DockingStyle { Default, Extended }

    /// <summary>
    /// A toolbar showing its command links as buttons.
    /// </summary>
    public class C1ToolBar : ToolStrip
    {
        private bool horizontal = true;
        private int minButtonSize;
        private ButtonLayoutEnum layoutHorz;

        public C1ToolBar()
        {
            CommandLinks = new C1CommandLinks(Rebuild);
            GripStyle = ToolStripGripStyle.Hidden;
        }

        public C1CommandLinks CommandLinks { get; }
        public C1CommandHolder CommandHolder { get; set; }
        internal Point Put { get; private set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }
        public CustomizeOptionsFlags CustomizeOptions { get; set; }
        public bool Movable { get; set; }
        public StringAlignment ButtonAlign { get; set; }
        public ButtonLookFlags ButtonLookVert { get; set; }
        public ButtonLayoutEnum ButtonLayoutVert { get; set; }
        public bool DropDownArrows { get; set; } = true;
        public bool ShowToolTips { get { return ShowItemToolTips; } set { ShowItemToolTips = value; } }

        /// <summary>
        /// The dock places its toolbars: an anchor undocks a toolbar, as it does any control, and leaves it where it is put.
        /// </summary>
        public new AnchorStyles Anchor { get { return base.Anchor; } set { Dock = DockStyle.None; } }

        public ButtonLayoutEnum ButtonLayoutHorz
        {
            get { return layoutHorz; }
            set { layoutHorz = value; Rebuild(); }
        }

        public bool Horizontal
        {
            get { return horizontal; }
            set { horizontal = value; LayoutStyle = value ? ToolStripLayoutStyle.HorizontalStackWithOverflow : ToolStripLayoutStyle.VerticalStackWithOverflow; Rebuild(); }
        }

        public int MinButtonSize
        {
            get { return minButtonSize; }
            set { minButtonSize = value; Rebuild(); }
        }

        /// <summary>
        /// Where the toolbar is put: the dock that holds it keeps it there as far as the room allows.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (specified == BoundsSpecified.Location)
                Put = new Point(x, y);
            base.SetBoundsCore(x, y, width, height, specified);
        }

        private void Rebuild()
        {
            CommandLinks.Fill(Items, false, horizontal ? ButtonLookFlags.Default : ButtonLookVert, true);
            ButtonLayoutEnum layout = horizontal ? layoutHorz : ButtonLayoutVert;
            foreach (ToolStripItem item in Items)
            {
                item.TextImageRelation = layout == ButtonLayoutEnum.TextBelowImage ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
                if (!(item is ToolStripSeparator) && item.Width < minButtonSize)
                {
                    item.AutoSize = false;
                    item.Width = minButtonSize;
                }
            }
        }
    }

    /// <summary>
    /// A menu bar showing its command links as menu items.
    /// </summary>
    public class C1MainMenu : MenuStrip
    {
        public C1MainMenu()
        {
            CommandLinks = new C1CommandLinks(() => CommandLinks.Fill(Items, true, ButtonLookFlags.Default, true));
        }

        public C1CommandLinks CommandLinks { get; }
        public C1CommandHolder CommandHolder { get; set; }
        public VisualStyle VisualStyleBase { get; set; }
    }

    /// <summary>
    /// An area docked to a side of the form that holds toolbars and docking tabs.
    /// </summary>
    public class C1CommandDock : Panel, ISupportInitialize
    {
        private int height, rows;

        public C1CommandDock()
        {
            Dock = DockStyle.Top;
            AutoSize = true;
        }

        public int Id { get; set; }
        public DockingStyle DockingStyle { get; set; }

        /// <summary>
        /// A docking tab fills the area that holds it; a toolbar stands where it is put.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is C1DockingTab)
                e.Control.Dock = DockStyle.Fill;
            else if (e.Control is C1ToolBar)
                e.Control.Dock = DockStyle.None;
        }

        /// <summary>
        /// The toolbars put at one height inside the dock share that row in the order they are put: each takes its width, or an
        /// equal share of the room those needing less leave, and stands where it is put, further left only as far as the toolbars
        /// after it need to end inside the dock, and never over the one before; it ends at the dock's bottom edge, and the links
        /// that do not fit go on its overflow. Toolbars put below the dock share a row of their own under its rows.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            rows = height;
            foreach (IGrouping<int, C1ToolBar> row in Controls.OfType<C1ToolBar>().Where(b => b.Visible).GroupBy(b => b.Put.Y).OrderBy(r => r.Key))
            {
                int top = row.Key < height ? row.Key : rows, bottom = row.Key < height ? height : rows += row.Max(b => b.Height);
                C1ToolBar[] bars = row.OrderBy(b => b.Put.X).ToArray();
                int[] widths = new int[bars.Length];
                int room = ClientSize.Width, count = bars.Length, left = 0;
                foreach (int i in Enumerable.Range(0, bars.Length).OrderBy(i => bars[i].PreferredSize.Width))
                    room -= widths[i] = Math.Min(bars[i].PreferredSize.Width, room / count--);
                for (int i = 0; i < bars.Length; left += widths[i++])
                {
                    left = Math.Max(left, Math.Min(bars[i].Put.X, ClientSize.Width - widths.Skip(i).Sum()));
                    bars[i].SetBounds(left, top, widths[i], Math.Min(bars[i].Height, bottom - top));
                }
            }
        }

        /// <summary>
        /// Sized to its controls: the dock keeps its height, grown by the rows under it, while one of them shows and takes no room otherwise.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            foreach (Control c in Controls)
                if (c.Visible)
                    return new Size(Width, Math.Max(height, rows));
            return new Size(Width, 0);
        }

        /// <summary>
        /// The height the dock is given is its own; the one it grew to for the rows under it is not.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if ((specified & BoundsSpecified.Height) != 0 && height != rows)
                this.height = height;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class C1DockingTabPage : TabPage
    {
        public bool CaptionVisible { get; set; }
        public Image Image { get; set; }
    }

    public class TabPageEventArgs : EventArgs
    {
        public TabPageEventArgs(C1DockingTabPage page)
        {
            TabPage = page;
        }

        public C1DockingTabPage TabPage { get; }
    }

    public delegate void TabPageEventHandler(object sender, TabPageEventArgs e);

    public class SelectedIndexChangingEventArgs : CancelEventArgs
    {
        public SelectedIndexChangingEventArgs(int newIndex)
        {
            NewIndex = newIndex;
        }

        public int NewIndex { get; }
    }

    public delegate void SelectedIndexChangingEventHandler(object sender, SelectedIndexChangingEventArgs e);

    /// <summary>
    /// The pages of a docking tab, typed as docking tab pages. As in a tab control, the page shown stays selected when a page
    /// is put before it, and the first page is selected when the page shown is taken out (Mono's TabControl keeps the selected
    /// index, which then names a page it does not show).
    /// </summary>
    public class C1DockingTabPages : IEnumerable
    {
        private readonly TabControl owner;
        private readonly TabControl.TabPageCollection pages;

        internal C1DockingTabPages(TabControl owner)
        {
            this.owner = owner;
            pages = owner.TabPages;
        }

        public C1DockingTabPage this[int index] => (C1DockingTabPage)pages[index];
        public int Count => pages.Count;
        public void Add(C1DockingTabPage page) => pages.Add(page);
        public void Clear() => pages.Clear();
        public IEnumerator GetEnumerator() => pages.GetEnumerator();

        public void Insert(int index, C1DockingTabPage page)
        {
            int selected = owner.SelectedIndex;
            pages.Insert(index, page);
            if (index <= selected)
                owner.SelectedIndex = selected + 1;
        }

        public void Remove(C1DockingTabPage page)
        {
            Deselect(pages.IndexOf(page));
            pages.Remove(page);
        }

        public void RemoveAt(int index)
        {
            Deselect(index);
            pages.RemoveAt(index);
        }

        private void Deselect(int index)
        {
            if (index == owner.SelectedIndex && Count > 1)
                owner.SelectedIndex = index == 0 ? 1 : 0;
        }
    }

    /// <summary>
    /// Tab control of docking tab pages; with CanCloseTabs a middle click closes a tab.
    /// </summary>
    public class C1DockingTab : TabControl, ISupportInitialize
    {
        public C1DockingTab()
        {
            TabPages = new C1DockingTabPages(this);
        }

        public event EventHandler SelectedTabChanged;
        public event TabPageEventHandler TabPageClosed;
        public event SelectedIndexChangingEventHandler SelectedIndexChanging;

        public new C1DockingTabPages TabPages { get; }
        public new C1DockingTabPage SelectedTab => (C1DockingTabPage)base.SelectedTab;

        /// <summary>
        /// With MultiLine the control draws its tabs and takes their clicks itself, in rows that wrap within its width
        /// (Mono's rows keep the tab that passes the right edge in its row).
        /// </summary>
        public bool MultiLine { get { return Multiline; } set { Multiline = value; SetStyle(ControlStyles.UserPaint, value); } }
        public TabSizeModeEnum TabSizeMode { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public bool CanMoveTabs { get; set; }
        public bool CanCloseTabs { get; set; }
        public bool CanAutoHide { get; set; }
        public bool ShowCaption { get; set; }
        public bool ShowTabList { get; set; }
        public int TabsSpacing { get; set; }
        public TabStyleEnum TabStyle { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        /// <summary>
        /// With MultiLine the pages lie under the last row of headers.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                if (!Multiline || TabCount == 0)
                    return base.DisplayRectangle;
                int top = GetTabRect(TabCount - 1).Bottom;
                return new Rectangle(0, top, Width, Math.Max(0, Height - top));
            }
        }

        /// <summary>
        /// A tab's header; with MultiLine a tab that would pass the right edge starts the next row.
        /// </summary>
        public new Rectangle GetTabRect(int index)
        {
            if (!Multiline)
                return base.GetTabRect(index);
            Rectangle header = Rectangle.Empty;
            for (int i = 0; i <= index; i++)
            {
                int width = TextRenderer.MeasureText(base.TabPages[i].Text, Font).Width + 2 * Padding.X;
                header = header.Right > 0 && header.Right + width > Width ? new Rectangle(0, header.Bottom, width, ItemSize.Height) : new Rectangle(header.Right, header.Top, width, ItemSize.Height);
            }
            return header;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; Multiline && i < TabCount; i++)
            {
                Rectangle header = GetTabRect(i);
                e.Graphics.FillRectangle(i == SelectedIndex ? SystemBrushes.Window : SystemBrushes.Control, header);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, header.X, header.Y, header.Width - 1, header.Height - 1);
                TextRenderer.DrawText(e.Graphics, base.TabPages[i].Text, Font, header, ForeColor);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Multiline)
                base.OnMouseDown(e);
            for (int i = 0; Multiline && i < TabCount; i++)
                if (GetTabRect(i).Contains(e.Location))
                    SelectedIndex = i;
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            SelectedIndexChangingEventArgs args = new SelectedIndexChangingEventArgs(e.TabPageIndex);
            SelectedIndexChanging?.Invoke(this, args);
            e.Cancel = args.Cancel;
            base.OnSelecting(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            Invalidate();
            SelectedTabChanged?.Invoke(this, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            for (int i = 0; CanCloseTabs && e.Button == MouseButtons.Middle && i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(e.Location))
                {
                    C1DockingTabPage page = TabPages[i];
                    TabPages.RemoveAt(i);
                    TabPageClosed?.Invoke(this, new TabPageEventArgs(page));
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
