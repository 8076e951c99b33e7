/*
 * Draws a Gantt-style chart in a WinForms user control: a meter scale along the top, one row per
 * visible node of the item tree picked by CurrentItemType, a bar for each section row from its
 * start meter to its end meter, and arrows from each master section to the sections that depend on
 * it. The horizontal state (EndValue, the visible meter window, and distanceSpace in pixels per
 * meter) is set by CalculateScale and then read by the scale, bar, hit-test and arrow code. Rows
 * sit at their index times the row pitch (BarHeight + SpaceBetweenBars), offset by StartBarY and
 * shifted up by the scroll offset VisibleStartY. CreateArrows rebuilds arrowList from each
 * section's dependency status. When rows vanish or a node expands or collapses, ObjectRemoved and
 * ChangeVisibleMode shift the arrows by row with AdjustIndexInArrow instead of rebuilding them.
 * Outside code pushes changes through ObjectAdded, ObjectRemoved, ChangeVisibleMode and SetInfo,
 * and each of these ends with Refresh.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Graphics = System.Drawing.Graphics;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using SimDataStorage;

#endregion


namespace MineSimulator
{
    /// <summary>
    /// VisibleItemsLists and CurrentItemType must be set before any method that indexes
    /// FlattenedVisibleItems. Hit testing, painting, arrow creation and ChangeVisibleMode all read
    /// the row tree from there.
    /// </summary>
    public class DependencyGANTControl : System.Windows.Forms.UserControl
    {

        public DependencyGANTControl()
        {
            // Creates the scroll bars, tool tip and buttons. Property setters and scale code that
            // touch hScrollBar1 or vScrollBar1 depend on this having run.
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            // The container exists only after InitializeComponent. The finalizer path (disposing
            // false) leaves managed children alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Variables
            #region public variables
        public delegate void ShowPropertiesDelegate(List<SectionData> secList);
        public ShowPropertiesDelegate ShowPropertiesCallback;
        public DirtyDelegate DirtyCallback;

        public delegate void SelectionDelegate(ItemInfoNode item);

        public delegate void ScrolledDelegate(int newValue);

        public delegate void ObjectModifiedDelegate(SectionData section);

            #endregion

            #region private variables

        /// <summary>
        /// Pixel x where the left edge of the visible meter window is drawn. The scale, bars, hit
        /// tests and arrows all add it after multiplying meters by distanceSpace.
        /// </summary>
        private const int StartX = 24;
        private const int BorderY = 8;
        /// <summary>
        /// Smallest pixel gap allowed between tick marks. CalculateScale widens the major and minor
        /// meter steps until one step spans at least this many pixels, or until its cap is reached.
        /// </summary>
        private const int MinDistanceBetweenLines = 5;

        private System.Windows.Forms.HScrollBar hScrollBar1;
        private System.Windows.Forms.VScrollBar vScrollBar1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button buttonIncrease;
        private System.Windows.Forms.Button buttonDecrease;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Font used both for scale labels and for measuring "9999" when CalculateScale decides how
        /// many major ticks to skip between labels.
        /// </summary>
        private Font ScaleFont = new Font("Arial", 7);
        /// <summary>
        /// Pixel y of the scale axis line. Major ticks reach 4 pixels above and below it, minor
        /// ticks 2, and the unit label sits just under it.
        /// </summary>
        private int AxisYPosition = 15;

        /// <summary>
        /// Largest end meter known to the chart; it bounds horizontal scrolling. ObjectAdded only
        /// ever raises it, and ObjectRemoved recomputes it from SectionInfoList.
        /// </summary>
        private int EndValue = 100;
        /// <summary>
        /// The meter window currently shown runs from VisibleStartValue to VisibleEndValue.
        /// Horizontal scrolling moves both ends by the same amount, so the window width stays
        /// fixed.
        /// </summary>
        private int VisibleStartValue = 0;
        private int VisibleEndValue = 100;
        /// <summary>
        /// Counted up by ObjectAdded. VerticalScrollBar multiplies it by the row pitch to get the
        /// scrollable content height.
        /// </summary>
        private int VisibleObjects = 0;

        /// <summary>
        /// Tick spacing in meters, reset to 10/100/1 by each CalculateScale call and then widened.
        /// MajorLinesBetweentext is how many major ticks lie between two labelled ones.
        /// </summary>
        private int DistanceBetweenMinorLines = 10;
        private int DistanceBetweenMajorLines = 100;
        private int MajorLinesBetweentext = 1;

        private bool LoadComplete = false;

        /// <summary>
        /// Pixels per meter. It is positive infinity when the visible window has zero width, and
        /// PrintScaleAxis stops after the axis line in that case.
        /// </summary>
        private double distanceSpace = 5;

        private bool enableEvents = true;
        private bool EnableDirtyCallback = true;

        private ScrollBars mScrollbars = ScrollBars.Both;
        /// <summary>
        /// Row geometry in pixels. Each row occupies BarHeight + SpaceBetweenBars, and the bar is
        /// inset by half the spacing from the row top.
        /// </summary>
        private int BarHeight = 20;
        private int SpaceBetweenBars = 5;
        /// <summary>
        /// Pixel y where the first row begins. SetInfo stores 3 less than the value it is given.
        /// </summary>
        private int StartBarY = 0;

        /// <summary>
        /// Vertical scroll offset in pixels. It is subtracted from row positions when drawing and
        /// added back in HitTest.
        /// </summary>
        private int VisibleStartY = 0;
        /// <summary>
        /// Content height minus the available height, set by CalculateMaxVerticalPos. It is
        /// negative when every row fits.
        /// </summary>
        private int MaxVerticalScrollValue = -1;

        /// <summary>
        /// First multiple of the minor step at or after VisibleStartValue. The scale starts its
        /// tick loop here so ticks line up on round meter values.
        /// </summary>
        private int FirstPrintableValue = 0;

        private Point LastMousePos = Point.Empty;

        /// <summary>
        /// Shared pen and brush, recolored for each bar, selection band and arrow. Whatever color a
        /// drawing step leaves behind carries into the next step.
        /// </summary>
        private Pen pen = new Pen(new SolidBrush(Color.Yellow), 1);
        private Pen linePen = new Pen(new SolidBrush(Color.Gray), 1);
        private SolidBrush brush = new SolidBrush(Color.Red);

        private Color mLineColor = Color.Gray;
        private Color mSelectionColor = Color.Black;

        private bool dirty = false;

        /// <summary>
        /// Arrows for the current rows. Each holds master and slave nodes, their row indices and
        /// pixel paths, and is rebuilt wholesale by CreateArrows.
        /// </summary>
        private List<Arrow> arrowList = new List<Arrow>();


        /// <summary>
        /// Backing field of SelectedArrow. Code that writes it directly skips the property's
        /// Refresh and calls Refresh itself.
        /// </summary>
        private Arrow mSelectedArrow = null;

        private bool scaleVisible = true;

        private System.Guid LoadedDataIdentifier = Guid.Empty;

        /// <summary>
        /// Key into FlattenedVisibleItems. In HitTest the value -1 makes every row hittable; any
        /// other value limits hits to section rows.
        /// </summary>
        private int CurrentItemType = -1;

        private bool DragDropOngoing = false;

        protected ModelDataHolder ModelData = null;
        private ItemInfoNode SectionInfoList = null;

        /// <summary>
        /// Source of the row trees; each entry of FlattenedVisibleItems is cast to an ItemInfoNode
        /// root.
        /// </summary>
        public PlanningItemInfoList VisibleItemsLists = null;

        // Flag to indicate if I triggered this event
        // This is then ignore
        private bool MeTriggeredEvent = false;

        /// <summary>
        /// NoChanges turns AllowDrop off through the LockType setter; any other value turns it on.
        /// </summary>
        private LockTypeEnum lockType = LockTypeEnum.NoChanges;

        /// <summary>
        /// Subtracted from visible indices (plus one) to turn them into row numbers, so rows before
        /// it get negative indices.
        /// </summary>
        private int startIndex = 0;
        #endregion
            #endregion

        #region API functions
        /// <summary>
        /// Win32 call that fills a ScrollInfoStruct with the range, page and position of a window's
        /// scroll bar.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        static extern int GetScrollInfo(IntPtr hWnd, int n, ref ScrollInfoStruct lpScrollInfo);

        /// <summary>
        /// Field order matches the Win32 SCROLLINFO structure, and Sequential layout keeps that
        /// order for marshalling. cbSize must hold the struct size and fMask the SIF_ flags for the
        /// wanted fields before GetScrollInfo is called.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct ScrollInfoStruct
        {
            public int cbSize;
            public int fMask;
            public int nMin;
            public int nMax;
            public int nPage;
            public int nPos;
            public int nTrackPos;
            /// <summary>
            /// The bool argument only exists to allow a constructor; it zeroes every field, so
            /// callers still have to fill in cbSize and fMask.
            /// </summary>
            public ScrollInfoStruct(bool temp)
            {
                cbSize = 0;
                fMask = 0;
                nMin = 0;
                nMax = 0;
                nPage = 0;
                nPos = 0;
                nTrackPos = 0;
            }

        }

        /// <summary>
        /// Extended window style that gives the control a sunken client border; CreateParams adds
        /// it.
        /// </summary>
        private const int WS_EX_CLIENTEDGE = 0x200;
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;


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
        /// Combines the range, page, position and track-position flags so that one call fetches all
        /// of them.
        /// </summary>
        private const int SIF_ALL = SIF_RANGE + SIF_PAGE + SIF_POS + SIF_TRACKPOS;

        #endregion

        #region functions
        public void LoadData(ModelDataHolder modelData, SimDataStorage.ItemInfoNode sectionInfoList, int itemType, Guid dataIdentifier)
        {
        }

        /// <summary>
        /// This one is needed so that we don't redraw if we only need to adjust the scale.
        /// The dependency gant control delivers this values.
        /// </summary>
        /// <param name="startBarY"></param>
        /// <param name="Y"></param>
        /// <param name="dist"></param>
        public void SetInfo(int startBarY, int Y, int dist)
        {
            // StartBarY holds the passed value minus 3, so the stored value is compared plus 3.
            // For example, SetInfo(30, 20, 5) stores 27, and a repeated SetInfo(30, 20, 5) finds
            // nothing changed and skips the repaint.
            if (startBarY != (StartBarY + 3) || BarHeight != Y || SpaceBetweenBars != dist)
            {
                StartBarY = startBarY - 3;

                SpaceBetweenBars = dist;
                BarHeight = Y;

                this.Refresh();
            }
        }


        public void ObjectAdded(ItemInfoNode iiNode, int atIndex)
        {
            // Only a new end meter beyond EndValue triggers the scale, vertical bounds and arrow
            // rebuild. Other additions just count the object and repaint.
            VisibleObjects++;
            if (iiNode.Data.EndMeter > EndValue)
            {
                EndValue = iiNode.Data.EndMeter;
                // A visible end of 0 means no window was ever set, so the window opens onto the
                // full extent. Otherwise it stays put: with EndValue raised from 100 to 250 and
                // window 0..100, HorizontalScrollBar shows the bar with Maximum 251 and
                // LargeChange 100.
                if (VisibleEndValue == 0)
                {
                    VisibleEndValue = EndValue;
                }
                CalculateScale();
                CalculateMaxVerticalPos();
                CreateArrows();
            }
            this.Refresh();
        }

        public void ObjectRemoved(ItemInfoNode removedItem, int index)
        {
            // Number of rows that disappear: the removed row itself, plus all its visible
            // descendants when it was expanded.
            int totalVisibleIndex = 1;
            try
            {
                Arrow ar = null;
                int i = 0;
                for (i = 0; i < arrowList.Count; i++)
                {
                    ar = arrowList[i];
                    if (ar.BaseObject == removedItem || ar.PointObject == removedItem)
                    {
                        // The post-decrement keeps i on the element that slid into the removed
                        // slot, so adjacent arrows touching the removed item are all dropped.
                        arrowList.RemoveAt(i--);
                    }
                }

                if (removedItem.Expanded == true)
                {
                    totalVisibleIndex += removedItem.TotalVisibleNodes;
                }

                for (i = 0; i < arrowList.Count; i++)
                {
                    // Shifts the remaining arrows by the vanished row count, measured from the
                    // removed index, using the row pitch to convert rows to pixels.
                    arrowList[i].AdjustIndexInArrow(index, totalVisibleIndex, BarHeight + SpaceBetweenBars);
                    
                    // The end-extent check runs inside the arrow loop, so it happens once per
                    // remaining arrow and only when at least one arrow is left.
                    ItemInfoStatusData itemStatusForShownItem = ((IStatusDataObject)removedItem.Data.GetGraphicObject()).GetStatusData<ItemInfoStatusData>();

                    if (itemStatusForShownItem.GantEnd == EndValue)
                    {
                        // The removed item defined the current extent, so the maximum is
                        // recomputed from the whole tree. The visible window is then pulled back
                        // inside it, and the start resets to 0 if it now lies past the end.
                        EndValue = SectionInfoList.GetMaximumMeter();

                        if (VisibleEndValue > EndValue)
                        {
                            VisibleEndValue = EndValue;
                        }

                        if (VisibleStartValue > EndValue)
                        {
                            VisibleStartValue = 0;
                        }
                    }
                }
                CalculateMaxVerticalPos();
            }
            catch (Exception e)
            {
                // Failures are written to the console; the repaint below still runs, with
                // arrowList possibly only partly adjusted.
                Console.WriteLine(e.Message);
            }

            this.Refresh();
        }

        public void ChangeVisibleMode(ItemInfoNode iiNode, int changedItems)
        {
            // Assigned directly rather than through SelectedArrow, so no extra repaint happens
            // before the one at the end.
            mSelectedArrow = null;
            ItemInfoNode showRoot = (ItemInfoNode)VisibleItemsLists.FlattenedVisibleItems[CurrentItemType];
            // Row number of the expanded or collapsed node, computed the same way CreateArrows
            // computes PointIndex and BaseIndex, so the shift lines up with stored arrow rows.
            int visibleIndex = showRoot.GetVisibleIndexOf(iiNode) + 1 - startIndex;

            for (int i = 0; i < arrowList.Count; i++)
            {
                arrowList[i].AdjustIndexInArrow(visibleIndex, changedItems, BarHeight + SpaceBetweenBars);
            }

            // The row count changed, so scroll bar visibility and range are re-evaluated before
            // painting.
            VerticalScrollBar();
            this.Refresh();
        }

        public void SelectItems(List<ItemInfoNode> selection)
        {
            // Events raised by this control set MeTriggeredEvent, so the echo is ignored. Row
            // selection is read from ItemInfoNode.Selected when painting, so only the arrow
            // highlight needs clearing here.
            if( !MeTriggeredEvent)
            {
                mSelectedArrow = null;
                this.Refresh();
            }
        }

        public void UnselectAll()
        {
            if (!MeTriggeredEvent)
            {
                mSelectedArrow = null;
                this.Refresh();
            }
        }

        public void UpdateGraphicSection(SectionData gs)
        {
        }

        private void PrintData()
        {
        }

        /// <summary>
        /// Adds WS_EX_CLIENTEDGE to the style used when the window handle is created, giving the
        /// control a sunken border.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_CLIENTEDGE;
                return cp;
            }
        }

        private void PrintScaleAxis(Graphics gr)
        {
            if (scaleVisible)
            {
                // Right end of the axis: 10 pixels inside the client edge, and further left by the
                // vertical scroll bar's width when that bar shows.
                int endX = this.ClientSize.Width - 10;
                if (vScrollBar1.Visible)
                {
                    endX -= vScrollBar1.Width;
                }

                double thisValueX = StartX;
                Pen blackPen = new Pen(new SolidBrush(Color.Black), 1);
                gr.DrawLine(blackPen, StartX, AxisYPosition, endX, AxisYPosition);

                // Moves the first tick from StartX to FirstPrintableValue. For example, with the
                // window starting at 37, FirstPrintableValue 45 and 0.376 pixels per meter, the
                // first tick lands about 3 pixels right of StartX.
                thisValueX += distanceSpace * (FirstPrintableValue - VisibleStartValue);

                if (distanceSpace == double.PositiveInfinity)
                {
                    return;
                }

                int currentPos = 0;
                int lastPos = 0;
                int posText = 0;

                SizeF textSize = SizeF.Empty;

                bool ende = false;
                SolidBrush textBrush = new SolidBrush(Color.Black);
                // Starting the counter at MajorLinesBetweentext makes the first major tick
                // labelled. With a value of 2, labels then go on every second major tick.
                int actMaj = MajorLinesBetweentext;

                int currentValue = FirstPrintableValue;

                int shownValue = 0;

                do
                {
                    currentPos = (int)Math.Round(thisValueX);
                    // A tick is major only where a minor step lands on a multiple of the major
                    // step. With minor 15 and major 100, that happens every 300 meters.
                    if (currentValue % DistanceBetweenMajorLines == 0)
                    {
                        gr.DrawLine(blackPen, currentPos, AxisYPosition - 4, currentPos, AxisYPosition + 4);
                        // Ticks are placed in meters, but labels show the value converted to the
                        // model's small distance unit.
                        shownValue = (int)ModelData.Settings.Convert2SmallDistanceFromMeters(currentValue);
                        textSize = gr.MeasureString(shownValue.ToString(), ScaleFont);
                        posText = (int)(currentPos - textSize.Width / 2);
                        // Compares, then increments. The counter is reset to 1 after each label,
                        // so it reaches MajorLinesBetweentext again after that many unlabelled
                        // majors.
                        if (actMaj++ >= MajorLinesBetweentext)
                        {
                            gr.DrawString(shownValue.ToString(), ScaleFont, textBrush, new RectangleF(posText, 0, textSize.Width, textSize.Height));
                            actMaj = 1;
                            lastPos = (int)(posText + textSize.Width);
                        }
                    }
                    else
                    {
                        gr.DrawLine(blackPen, currentPos, AxisYPosition - 2, currentPos, AxisYPosition + 2);
                    }
                    currentValue += DistanceBetweenMinorLines;
                    thisValueX += distanceSpace * DistanceBetweenMinorLines;

                    // The do-while draws at least one tick and stops after passing
                    // VisibleEndValue, so a tick exactly at the window end is included.
                    if (currentValue > VisibleEndValue)
                    {
                        ende = true;
                    }
                } while (!ende);

                // A closing tick is placed at VisibleEndValue, whether or not it falls on a minor
                // step.
                thisValueX = StartX + distanceSpace * (VisibleEndValue - VisibleStartValue);
                thisValueX += distanceSpace * (FirstPrintableValue - VisibleStartValue);
                currentPos = (int)Math.Round(thisValueX);
                gr.DrawLine(blackPen, currentPos, AxisYPosition - 4, currentPos, AxisYPosition + 4);
                shownValue = (int)ModelData.Settings.Convert2SmallDistanceFromMeters(VisibleEndValue);
                textSize = gr.MeasureString(shownValue.ToString(), ScaleFont);
                posText = (int)(currentPos - textSize.Width / 2);
                // The end label is drawn only if it starts right of the last drawn label, so the
                // two never overlap.
                if (posText > (lastPos + 1))
                {
                    gr.DrawString(shownValue.ToString(), ScaleFont, textBrush, new RectangleF(posText, 0, textSize.Width, textSize.Height));
                }

                textSize = gr.MeasureString(ModelData.Settings.SmallDistanceUnitString, ScaleFont);

                // Half the span from StartX to the end tick, minus half the text width, centers
                // the unit name under the axis.
                posText = (int)(thisValueX - StartX);

                posText /= 2;
                posText -= (int)textSize.Width / 2;

                gr.DrawString(ModelData.Settings.SmallDistanceUnitString, ScaleFont, textBrush, new RectangleF(StartX + posText, AxisYPosition + 4, textSize.Width, textSize.Height));
            }
        }

        /// <summary>
        /// Berechnet alles, was zur Skala zu erledigen ist
        /// </summary>
        private void CalculateScale()
        {
            // The Graphics object is only used to measure the "9999" sample string for label
            // spacing.
            Graphics gr = this.CreateGraphics();
            // The scroll bars are updated first so that vScrollBar1.Visible is current when its
            // width is taken off the drawing area.
            HorizontalScrollBar();
            VerticalScrollBar();

            int endX = this.ClientSize.Width - 10;

            if (vScrollBar1.Visible)
            {
                endX -= vScrollBar1.Width;
            }
            // Spacing is recomputed from the defaults each time, so zooming in can shrink the
            // steps back down.
            DistanceBetweenMinorLines = 10;
            DistanceBetweenMajorLines = 100;
            MajorLinesBetweentext = 1;


            distanceSpace = endX - StartX;

            // With no drawable width the method returns early, leaving distanceSpace at zero or
            // below and the step sizes at their defaults.
            if( distanceSpace <= 0)
            {
                return;
            }


            double sectionLength = VisibleEndValue - VisibleStartValue;

            // Converts the pixel width into pixels per meter. For example, 376 pixels over a
            // 0..1000 window gives 0.376; a zero-width window divides to positive infinity.
            distanceSpace /= sectionLength;

            // Widens the major step by 100 meters until one step spans at least
            // MinDistanceBetweenLines pixels. The loop stops once the step passes 1000, so the
            // largest result is 1100.
            while (distanceSpace * DistanceBetweenMajorLines < MinDistanceBetweenLines && DistanceBetweenMajorLines <= 1000)
            {
                DistanceBetweenMajorLines += 100;
            }

            Size size = gr.MeasureString("9999", ScaleFont).ToSize();

            // When a four-digit label is wider than a major gap (less a 2 pixel margin), labels
            // are spread out. For example, a 40 pixel label over 37.6 pixel gaps gives (int)(40 /
            // 35.6) + 1 = 2, so every second major tick is labelled.
            if (size.Width / MajorLinesBetweentext >= distanceSpace * DistanceBetweenMajorLines - 2)
            {
                MajorLinesBetweentext = (int)(size.Width / (distanceSpace * DistanceBetweenMajorLines - 2)) + 1;
            }

            // Widens the minor step by 5 meters, capped just past 500. At 0.376 pixels per meter,
            // 10 gives 3.76 pixels, so the step becomes 15 (5.64 pixels).
            while (distanceSpace * DistanceBetweenMinorLines < MinDistanceBetweenLines && DistanceBetweenMinorLines <= 500)
            {
                DistanceBetweenMinorLines += 5;
            }

            FirstPrintableValue = VisibleStartValue;
            // Rounds the window start down to a minor step and, if that falls before the window,
            // moves up one step. For example, 37 with a step of 15 becomes 30, then 45.
            FirstPrintableValue -= FirstPrintableValue % DistanceBetweenMinorLines;

            if (FirstPrintableValue < VisibleStartValue)
            {
                FirstPrintableValue += DistanceBetweenMinorLines;
            }
        }

        private Arrow HitTestArrow(int x, int y)
        {
            int i;

            // Clicks left of StartX, or in the 8 pixels at the right edge, never hit an arrow.
            if (x < StartX || x > (this.ClientSize.Width - 8))
            {
                return null;
            }

            bool hit = false;
            if (arrowList != null)
            {
                for (i = 0; i < arrowList.Count; i++)
                {
                    if (arrowList[i].AreaRegion != null)
                    {
                        // Tests a 1x1 pixel rectangle against each arrow's region. The first arrow
                        // in list order that contains the point wins.
                        hit = arrowList[i].AreaRegion.IsVisible(x, y, 1, 1);

                        if (hit)
                        {
                            return arrowList[i];
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Regelt die Test, ob irgendwas gedrückt wurde
        /// </summary>
        /// <param name="x">X-Koordinate</param>
        /// <param name="y">Y-Koordinate</param>
        /// <param name="OnBar">true, wenn der Balken getroffen wurde</param>
        /// <returns>Der getroffene Eintrag oder null</returns>
		private ItemInfoNode HitTest(int x, int y, out bool OnBar)
        {
            // Set before any early return so the out parameter is always assigned.
            OnBar = false;

            if (x < StartX || x > (this.ClientSize.Width - 8))
            {
                return null;
            }

            // Ausrechnen, was zum Fenster Gehört

            y -= StartBarY;
            // Converts the window y into content y; after that, integer division by the row pitch
            // gives the row. For example, StartBarY 27, scroll 50, pitch 25 and a click at y 100
            // give (100 - 27 + 50) / 25 = 4.
            y += VisibleStartY;

            int index = y / (BarHeight + SpaceBetweenBars);

            ItemInfoNode showRoot = (ItemInfoNode)VisibleItemsLists.FlattenedVisibleItems[CurrentItemType];

            if (showRoot != null)
            {
                // The row index is passed by reference to the tree lookup; the result is null when
                // no visible node matches it.
                ItemInfoNode retVal = (ItemInfoNode)showRoot.GetVisibleItemAtIndex(ref index);

                if (retVal != null)
                {
                    int start, end;

                    switch (CurrentItemType)
                    {
                        case -1:
                            // The bar's pixel ends use the same meters-to-pixels mapping as
                            // PrintItems. OnBar is true only when x falls between them; otherwise
                            // the row alone was hit.
                            start = (int)((retVal.Data.StartMeter - VisibleStartValue) * distanceSpace) + StartX;
                            end = (int)((retVal.Data.EndMeter - VisibleStartValue) * distanceSpace) + StartX;

                            if (x >= start && x <= end)
                            {
                                OnBar = true;
                            }

                            return retVal;

                        default:
                            // In typed views only section rows count as hits; clicks on other rows
                            // fall through and return null.
                            if (retVal.Data.ItemType == ItemInfo.ItemTypeEnum.Section)
                            {
                                start = (int)((retVal.Data.StartMeter - VisibleStartValue) * distanceSpace) + StartX;
                                end = (int)((retVal.Data.EndMeter - VisibleStartValue) * distanceSpace) + StartX;

                                if (x >= start && x <= end)
                                {
                                    OnBar = true;
                                }
                                return retVal;
                            }
                            break;
                    }
                }
            }

            return null;
        }

        private void HorizontalScrollBar()
        {
            if (mScrollbars == ScrollBars.Horizontal || mScrollbars == ScrollBars.Both)
            {
                // The bar is hidden when the window already covers 0..EndValue. Otherwise the
                // thumb size equals the window width in meters.
                if (VisibleStartValue == 0 && VisibleEndValue == EndValue)
                {
                    hScrollBar1.Visible = false;
                }
                else
                {
                    hScrollBar1.Maximum = EndValue + 1;
                    hScrollBar1.LargeChange = VisibleEndValue - VisibleStartValue;
                    hScrollBar1.Visible = true;
                }
            }
        }

        private void VerticalScrollBar()
        {
            // Content height is VisibleObjects rows at the row pitch. For example, 10 objects at
            // pitch 25 give 250 pixels.
            int maxBarHeight = VisibleObjects * (BarHeight + SpaceBetweenBars);

            if (mScrollbars == ScrollBars.Vertical || mScrollbars == ScrollBars.Both)
            {
                // The bar shows when the content below StartBarY does not fit above the horizontal
                // bar. For example, 250 + 27 exceeds 173 - 17, so a 200 by 173 control with 10
                // rows shows it.
                if (maxBarHeight + StartBarY > this.ClientSize.Height - ((hScrollBar1.Visible) ? (hScrollBar1.Height) : (0)))
                {
                    vScrollBar1.Maximum = VisibleObjects * (BarHeight + SpaceBetweenBars);
                    vScrollBar1.LargeChange = 10;
                    vScrollBar1.Visible = true;
                }
                else
                {
                    vScrollBar1.Visible = false;
                }
            }

        }

        /// <summary>
        /// Rows come from the expanded-only depth-first walk, so collapsed children get no row.
        /// yPos is advanced for every visited node, section or not, and the caller receives the
        /// position after the last row.
        /// </summary>
        private void PrintItems(Graphics gr, ref int yPos)
        {
            ItemInfoNode showRoot = (ItemInfoNode)VisibleItemsLists.FlattenedVisibleItems[CurrentItemType];

            if (showRoot != null)
            {
                IEnumerator<Node<ItemInfo>> thisEnum = showRoot.GetDepthFirstEnumerator4Expanded();
                ItemInfoNode ii = null;

                while (thisEnum.MoveNext())
                {
                    ii = (ItemInfoNode)thisEnum.Current;

                    if (ii.Data.ItemType == ItemInfo.ItemTypeEnum.Section)
                    {
                        float startX = 0;
                        double width = 0;
                        int dY = 0;
                        float addBarWidth = 0;
                        // Bars are inset by half the row spacing so that neighbouring bars keep a
                        // gap.
                        int thisYPos = yPos + SpaceBetweenBars / 2;

                        // Sections entirely outside the meter window draw nothing but still use up
                        // their row.
                        if (ii.Data.StartMeter < VisibleEndValue && ii.Data.EndMeter >= VisibleStartValue)
                        {
                            // A section starting before the window is clipped to begin at StartX,
                            // and its width is counted from the window start.
                            if (ii.Data.StartMeter < VisibleStartValue)
                            {
                                startX = StartX;
                                width = ii.Data.EndMeter - VisibleStartValue;
                            }
                            else
                            {
                                startX = (float)((ii.Data.StartMeter - VisibleStartValue) * distanceSpace + StartX);
                                width = ii.Data.EndMeter - ii.Data.StartMeter;
                            }

                            // Rows entirely above StartBarY are skipped; a row partly above is
                            // drawn from StartBarY.
                            if (thisYPos + BarHeight > StartBarY )
                            {
                                if (thisYPos < StartBarY)
                                {
                                    dY -= StartBarY - thisYPos;
                                    thisYPos = StartBarY;
                                }
                                else
                                {
                                    dY = BarHeight;
                                }

                                // Cuts off the part beyond the window end so that the bar stops at
                                // the right edge of the axis.
                                if (ii.Data.EndMeter > VisibleEndValue)
                                {
                                    width -= (ii.Data.EndMeter - VisibleEndValue);
                                }

                                addBarWidth = (float)(width * distanceSpace);
                                // A section shorter than one pixel at the current zoom is still
                                // drawn 1 pixel wide.
                                if (addBarWidth < 1)
                                {
                                    addBarWidth = 1;
                                }

                                // The height is clamped so that the bar does not run past the
                                // bottom of the control.
                                if (dY + thisYPos > this.Height)
                                {
                                    dY = this.Height - thisYPos;
                                }

                                pen.Color = Color.Yellow;

                                // Main objects are red, or light gray when disabled; other objects
                                // are goldenrod.
                                if (ii.IsMainObject)
                                {
                                    if (ii.Data.Disabled)
                                    {
                                        brush.Color = Color.LightGray;
                                    }
                                    else
                                    {
                                        brush.Color = Color.Red;
                                    }
                                }
                                else
                                {
                                    brush.Color = Color.Goldenrod;
                                }

                                switch (ii.Data.ItemType)
                                {
                                    case ItemInfo.ItemTypeEnum.Section:
                                        // SectionData bars keep their fill color and get a yellow
                                        // outline, which turns lawn green when the section has
                                        // dependencies without a row. Other graphic objects are
                                        // filled lawn green, with a red outline in that case.
                                        if (ii.Data.GetGraphicObject() is SectionData)
                                        {
                                            gr.FillRectangle(brush, startX, thisYPos, addBarWidth, dY);

                                            if (ii.Data.HasMoreDependencies)
                                            {
                                                pen.Color = Color.LawnGreen;
                                            }

                                            gr.DrawRectangle(pen, startX, thisYPos, addBarWidth, dY);
                                        }
                                        else
                                        {
                                            brush.Color = Color.LawnGreen;
                                            gr.FillRectangle(brush, startX, thisYPos, addBarWidth, dY);

                                            if (ii.Data.HasMoreDependencies)
                                            {
                                                pen.Color = Color.Red;
                                            }

                                            gr.DrawRectangle(pen, startX, thisYPos, addBarWidth, dY);
                                        }
                                        break;
                                }
                            }
                        }
                    }

                    yPos = yPos + (BarHeight + SpaceBetweenBars);
                }
            }
        }

        /// <summary>
        /// Walks rows the same way as PrintItems. It draws a separator at each row top in the
        /// visible band and fills the whole row width with SelectionColor for selected sections.
        /// </summary>
        private void PrintSelectedItems(Graphics gr, ref int yPos)
        {
            ItemInfoNode showRoot = (ItemInfoNode)VisibleItemsLists.FlattenedVisibleItems[CurrentItemType];

            if (showRoot != null)
            {
                IEnumerator<Node<ItemInfo>> thisEnum = showRoot.GetDepthFirstEnumerator4Expanded();
                ItemInfoNode ii = null;

                while (thisEnum.MoveNext())
                {
                    ii = (ItemInfoNode)thisEnum.Current;

                    if (yPos > StartBarY && yPos < this.Height)
                    {
                        gr.DrawLine(linePen, 0, yPos, this.Width, yPos);
                    }

                    if (ii.Selected && ii.Data.ItemType == ItemInfo.ItemTypeEnum.Section)
                    {
                        int ySelection = yPos + 1;
                        int endSelection = yPos + BarHeight + SpaceBetweenBars;

                        // A selected row partly above StartBarY has its band clamped to start just
                        // below that line.
                        if (yPos < StartBarY)
                        {
                            ySelection = StartBarY + 1;
                        }

                        if (endSelection > this.Height)
                        {
                            endSelection = this.Height;
                        }

                        brush.Color = mSelectionColor;
                        gr.FillRectangle(brush, 0, ySelection, this.Width, endSelection - ySelection);
                        // Leaves the shared pen BlueViolet; PrintArrows resets it to blue before
                        // drawing.
                        pen.Color = Color.BlueViolet;
                    }

                    yPos = yPos + (BarHeight + SpaceBetweenBars);
                }
            }
        }

        /// <summary>
        /// Rebuilds every arrow from scratch. It also resets and recomputes HasMoreDependencies,
        /// which PrintItems reads for outline colors.
        /// </summary>
        private void CreateArrows()
        {
            int i;

            IDependentSlaveData dataObject = null;
            ObjectDependencyStatus objDepStat = null;
            Arrow ar = null;
            ItemInfoNode showRoot = null;
            ItemInfoStatusData itemStatusGantMaster = null;
            ItemInfoStatusData itemStatus = null;

            try
            {
                ItemInfoNode iin = null;

                arrowList.Clear();

                showRoot = (ItemInfoNode)VisibleItemsLists.FlattenedVisibleItems[CurrentItemType];
                if (showRoot != null)
                {
                    // Uses the full depth-first walk rather than the expanded-only one, so the
                    // flag is reset on collapsed nodes too.
                    IEnumerator<Node<ItemInfo>> thisEnum = showRoot.GetDepthFirstEnumerator();
                    ItemInfoNode ii = null;

                    while (thisEnum.MoveNext())
                    {
                        ii = (ItemInfoNode)thisEnum.Current;

                        ii.Data.HasMoreDependencies = false;
                        switch (ii.Data.ItemType)
                        {
                            case ItemInfo.ItemTypeEnum.Section:

                                // Every section's graphic object is cast to IDependentSlaveData; a
                                // failed cast lands in the catch below and ends the rebuild early.
                                dataObject = (IDependentSlaveData)ii.Data.GetGraphicObject();

                                if (dataObject.DependentMasters != null && dataObject.DependentMasters.Count > 0)
                                {
                                    for (i = 0; i < dataObject.DependentMasters.Count; i++)
                                    {
                                        objDepStat = dataObject.GetDependencyStatus(ModelData.Layout, dataObject.DependentMasters[i]);

                                        itemStatusGantMaster = ((IStatusDataObject)objDepStat.TheMaster).GetStatusData<ItemInfoStatusData>();

                                        iin = itemStatusGantMaster.ItemLink;

                                        // A master with no item node gets no arrow. Instead the
                                        // slave is flagged, and PrintItems then draws a different
                                        // outline for it.
                                        if (iin != null)
                                        {
                                            itemStatus = ((IStatusDataObject)dataObject).GetStatusData<ItemInfoStatusData>();

                                            ar = new Arrow(iin, itemStatus.ItemLink, dataObject.DependentMasters[i]);
                                            // Row numbers are visible index + 1 - startIndex. For
                                            // example, with startIndex 3, a master at visible
                                            // index 1 gets -1 and the arrow is dropped by the
                                            // check below.
                                            ar.PointIndex = showRoot.GetVisibleIndexOf(itemStatus.ItemLink) + 1 - startIndex;
                                            ar.BaseIndex = showRoot.GetVisibleIndexOf(iin) + 1 - startIndex;

                                            if (ar.PointIndex >= 0 && ar.BaseIndex >= 0)
                                            {
                                                // The arrow head is placed at the slave's start
                                                // meter. The tail uses the master's GantEnd rather
                                                // than its EndMeter.
                                                ar.PointLoc.X = itemStatus.ItemLink.Data.StartMeter;
                                                // Row tops in content pixels; PrintArrows adds
                                                // StartBarY and subtracts the scroll offset.
                                                ar.PointLoc.Y = ar.PointIndex * (BarHeight + SpaceBetweenBars);

                                                ar.BaseLoc.X = itemStatusGantMaster.GantEnd;
                                                ar.BaseLoc.Y = ar.BaseIndex * (BarHeight + SpaceBetweenBars);

                                                arrowList.Add(ar);
                                            }
                                        }
                                        else
                                        {
                                            ii.Data.HasMoreDependencies = true;
                                        }
                                    }

                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure leaves arrowList holding whatever arrows were built before it.
                Console.WriteLine("CA:" + e.Message);
            }
        }

        /// <summary>
        /// Builds one arrow from a master/slave pair. Unlike CreateArrows, it keeps negative row
        /// indices and takes the tail from the master's EndMeter.
        /// </summary>
        private void CreateOneArrow(DependentObject doMaster, ItemInfoNode master, ItemInfoNode slave)
        {
            Arrow ar = null;
            int index;

            ItemInfoNode showRoot = (ItemInfoNode)VisibleItemsLists.FlattenedVisibleItems[CurrentItemType];

            index = showRoot.GetVisibleIndexOf(slave) + 1 - startIndex;

            ar = new Arrow(master, slave, doMaster);

            ar.PointIndex = index;
            ar.PointLoc.X = slave.Data.StartMeter;
            ar.PointLoc.Y = ar.PointIndex * (BarHeight + SpaceBetweenBars);

            ar.BaseIndex = showRoot.GetVisibleIndexOf(master) + 1 - startIndex;

            ar.BaseLoc.X = master.Data.EndMeter;
            ar.BaseLoc.Y = ar.BaseIndex * (BarHeight + SpaceBetweenBars);

            arrowList.Add(ar);
        }

        private void PrintArrows(Graphics gr)
        {
            // Arrow lines are blue. Heads are filled with the shared brush, so their color is
            // whatever the bar and selection painting last left in it.
            pen.Color = Color.Blue;
            int basePos;
            int pointPos;
            int x;
            int y;
            Arrow ar = null;

            GraphicsPath ga = new GraphicsPath();

            try
            {

                for (int i = 0; i < arrowList.Count; i++)
                {
                    ar = (Arrow)arrowList[i];

                    int height = this.ClientSize.Height;

                    // An arrow is drawn when its master ends before the window end and its slave
                    // starts after the window start, or when it is the selected arrow.
                    if ((ar.BaseObject.Data.EndMeter < VisibleEndValue && ar.PointObject.Data.StartMeter > VisibleStartValue) || SelectedArrow == ar)
                    {
                        pointPos = (int)((ar.PointObject.Data.StartMeter - VisibleStartValue) * distanceSpace + StartX);

                        ar.TheArrow = new GraphicsPath();

                        ga.ClearMarkers();
                        switch (ar.DependentMaster.LinkType)
                        {
                            case DependentObject.LinkTypeEnum.StartToEnd:

                                // Start-to-end arrows leave the master at mid-row. They end on the
                                // slave's top edge when the master row is above, and on its bottom
                                // edge otherwise.
                                if (ar.BaseIndex < ar.PointIndex)
                                {
                                    y = ar.BaseLoc.Y + StartBarY + BarHeight / 2 + SpaceBetweenBars / 2 - VisibleStartY;
                                    basePos = ar.PointLoc.Y + StartBarY + SpaceBetweenBars / 2 - VisibleStartY - 1;
                                }
                                else
                                {
                                    y = ar.BaseLoc.Y + StartBarY + SpaceBetweenBars / 2 + BarHeight / 2 - VisibleStartY;
                                    basePos = ar.PointLoc.Y + StartBarY + SpaceBetweenBars / 2 + BarHeight - VisibleStartY + 1;
                                }

                                // Skipped only when both ends lie outside the control's height,
                                // unless the arrow is selected.
                                if (!(y > 0 && y < height) && !(basePos < height && basePos > 0 ) && SelectedArrow != ar)
                                {
                                    continue;
                                }

                                x = (int)((ar.BaseObject.Data.EndMeter - VisibleStartValue) * distanceSpace + StartX);
                                // Keeps the vertical leg at least 6 pixels right of the master's
                                // end. For example, a master ending at pixel 100 and a slave
                                // starting at 103 puts the leg at 106.
                                if (x + 6 >= pointPos)
                                {
                                    pointPos = x + 6;
                                }



                                // The tip sits at basePos, and the triangle opens away from the
                                // master row, so the head points toward the slave bar.
                                if (basePos < y)
                                {
                                    ga.AddPolygon(new Point[] {
                                    new Point(pointPos, basePos),
                                    new Point(pointPos - 3, basePos + 4),
                                    new Point(pointPos + 3, basePos + 4) } );
                                }
                                else
                                {

                                    ga.AddPolygon(new Point[] {
                                    new Point(pointPos, basePos),
                                    new Point(pointPos - 3, basePos - 4),
                                    new Point(pointPos + 3, basePos - 4) } );
                                }

                                gr.FillPath(brush, ga);

                                ar.TheArrow.StartFigure();
                                ar.TheArrow.AddLine(x, y, pointPos, y);
                                ar.TheArrow.AddLine(pointPos, y, pointPos, basePos);
                                break;

                            case DependentObject.LinkTypeEnum.StartToStart:

                                // Start-to-start arrows drop from the master's start edge, from
                                // the bottom of its row when it is above and from the top
                                // otherwise. They end at the slave's mid-row with a right-pointing
                                // head at the slave's start.
                                if (ar.BaseIndex < ar.PointIndex)
                                {
                                    y = ar.BaseLoc.Y + StartBarY + BarHeight + SpaceBetweenBars / 2 - VisibleStartY;
                                }
                                else
                                {
                                    y = ar.BaseLoc.Y + StartBarY + SpaceBetweenBars / 2 - VisibleStartY;
                                }
                                basePos = ar.PointLoc.Y + StartBarY + SpaceBetweenBars / 2 + BarHeight / 2 - VisibleStartY + 1;

                                // Unlike the start-to-end case, this check has no exception for
                                // the selected arrow.
                                if (!(y > 0 && y < height) && !(basePos < height && basePos > 0 ))
                                {
                                    continue;
                                }

                                x = (int)((ar.BaseObject.Data.StartMeter - VisibleStartValue) * distanceSpace + StartX);

                                ga.AddPolygon(new Point[] {
                                new Point(pointPos, basePos),
                                new Point(pointPos - 4, basePos - 3),
                                new Point(pointPos - 4, basePos + 3) } );

                                gr.FillPath(brush, ga);

                                ar.TheArrow.StartFigure();
                                ar.TheArrow.AddLine(x, y, x, basePos);
                                ar.TheArrow.AddLine(x, basePos, pointPos, basePos);
                                break;
                        }

                        if (SelectedArrow != null && SelectedArrow == ar)
                        {
                            // The selected arrow is drawn orange from a clone of its path, and the
                            // pen goes back to blue so later arrows stay blue.
                            GraphicsPath gaClone = (GraphicsPath)ar.TheArrow.Clone();

                            pen.Width = 2;
                            pen.Width = 1;
                            pen.Color = Color.Orange;
                            gr.DrawPath(pen, gaClone);
                            gr.DrawPath(pen, ga);
                            pen.Color = Color.Blue;
                        }
                        else
                        {
                            gr.DrawPath(pen, ar.TheArrow);
                            gr.DrawPath(pen, ga);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure stops the loop; arrows after the failing one are not drawn.
                Console.WriteLine(e.Message);
            }
        }

        private void CalculateMaxVerticalPos()
        {
            int scrollHeight = this.Height - StartBarY;
            if (VisibleItemsLists != null)
            {
                ItemInfoNode showRoot = (ItemInfoNode)VisibleItemsLists.FlattenedVisibleItems[CurrentItemType];

                if (showRoot != null)
                {
                    // For example, 12 visible rows at pitch 25 give 300 pixels; with Height 173
                    // and StartBarY 27 the maximum scroll is 300 - 146 = 154.
                    int max = (showRoot.TotalVisibleNodes) * (BarHeight + SpaceBetweenBars);
                    MaxVerticalScrollValue = max - scrollHeight;
                }
            }
        }

        /// <summary>
        /// Pushes a master's GantEnd into each slave's GantStart and recurses into slaves that are
        /// masters themselves. The dependency graph must be acyclic, since no visited set is kept.
        /// GantEnd values are not changed here.
        /// </summary>
        private void UpdateGantData(IDependentMasterData master)
        {
            if (master.DependentSlaves != null)
            {
                ItemInfoStatusData itemMasterStatus = ((IStatusDataObject)master).GetStatusData<ItemInfoStatusData>();
                ObjectDependencyStatus slaveStat = null;
                for (int i = 0; i < master.DependentSlaves.Count; i++)
                {
                    slaveStat = master.GetDependencyStatus(ModelData.Layout, master.DependentSlaves[i]);

                    ItemInfoStatusData dependentItemStatus = ((IStatusDataObject)slaveStat.TheSlave).GetStatusData<ItemInfoStatusData>();

                    dependentItemStatus.GantStart = itemMasterStatus.GantEnd;

                    if (slaveStat.TheSlave is IDependentMasterData)
                    {
                        UpdateGantData((IDependentMasterData)(slaveStat.TheSlave));
                    }
                }
            }
        }

        /// <summary>
        /// Walks the whole tree, clears HasMoreDependencies, and starts propagation at every
        /// section that has slaves. A slave reached from several masters keeps the value from the
        /// last one visited.
        /// </summary>
        private void UpdateGANTDataForAllObjects(ItemInfoNode iiRoot)
        {
            if (iiRoot != null)
            {
                IEnumerator<Node<ItemInfo>> thisEnum = iiRoot.GetDepthFirstEnumerator();
                ItemInfoNode ii = null;

                IDependentMasterData dataObject = null;

                while (thisEnum.MoveNext())
                {
                    ii = (ItemInfoNode)thisEnum.Current;

                    ii.Data.HasMoreDependencies = false;
                    switch (ii.Data.ItemType)
                    {
                        case ItemInfo.ItemTypeEnum.Section:

                            dataObject = (IDependentMasterData)ii.Data.GetGraphicObject();

                            if (dataObject.DependentSlaves != null && dataObject.DependentSlaves.Count > 0)
                            {
                                UpdateGantData(dataObject);
                            }
                            break;
                    }
                }
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Static events are shared by all instances, so a subscriber hears every chart of this
        /// type and stays referenced until it unsubscribes.
        /// </summary>
        public static event SelectionDelegate SelectionEvent;
        public static event ScrolledDelegate ScrolledEvent;
        public event ObjectModifiedDelegate ObjectModifiedEvent;
        public bool EnableEvents
        {
            get
            {
                return this.enableEvents;
            }
            set
            {
                enableEvents = value;
                // Only switching events on repaints, so that pending changes show at once.
                if (value == true)
                {
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Die Anzeigende Scrollbar
        /// </summary>
        public ScrollBars Scrollbars
        {
            get
            {
                return this.mScrollbars;
            }
            set
            {
                mScrollbars = value;

                // Only hides the bars that the new mode excludes. Both leaves visibility alone
                // until HorizontalScrollBar or VerticalScrollBar runs.
                switch (value)
                {
                    case ScrollBars.Horizontal:
                        vScrollBar1.Visible = false;
                        break;

                    case ScrollBars.Vertical:
                        hScrollBar1.Visible = false;
                        break;

                    case ScrollBars.None:
                        vScrollBar1.Visible = false;
                        hScrollBar1.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Offset in Y-Direction
        /// </summary>
        public int VerticalPosition
        {
            get
            {
                return VisibleStartY;
            }
            set
            {
                // Negative offsets throw; any change repaints, and an unchanged value does
                // nothing.
                if (value < 0)
                {
                    throw new Exception("Cannot set vertical position lower than 0!");
                }
                if (VisibleStartY != value)
                {
                    VisibleStartY = value;
                    this.Refresh();
                }
            }
        }

        public Color LineColor
        {
            get
            {
                return mLineColor;
            }
            set
            {
                mLineColor = value;
                // linePen draws the row separators in PrintSelectedItems, so it is recolored
                // together with the stored color.
                linePen.Color = mLineColor;

                this.Refresh();
            }
        }

        public Color SelectionColor
        {
            get
            {
                return mSelectionColor;
            }
            set
            {
                // Read from the field when selection bands are drawn, so only a repaint is needed.
                mSelectionColor = value;
                this.Refresh();
            }
        }

        public bool ScaleVisible
        {
            get
            {
                return scaleVisible;
            }
            set
            {
                if (scaleVisible != value)
                {
                    scaleVisible = value;
                    this.Refresh();
                }
            }
        }

        public LockTypeEnum LockType
        {
            get
            {
                return lockType;
            }
            set
            {
                if(lockType != value)
                {
                    lockType = value;

                    // NoChanges disables dropping; every other lock type enables it.
                    switch (lockType)
                    {
                        case LockTypeEnum.NoChanges:
                            this.AllowDrop = false;
                            break;

                        default:
                            this.AllowDrop = true;
                            break;
                    }
                }
            }
        }

        private bool Dirty
        {
            get
            {
                return dirty;
            }
            set
            {
                // Any assignment invokes DirtyCallback, as long as dirty callbacks are enabled and
                // a callback is attached.
                if (EnableDirtyCallback && DirtyCallback != null)
                {
                    DirtyCallback();
                }
            }
        }

        private Arrow SelectedArrow
        {
            get
            {
                return mSelectedArrow;
            }
            set
            {
                // The repaint happens only when a different arrow is selected.
                if(mSelectedArrow != value)
                {
                    mSelectedArrow = value;
                    this.Refresh();
                }
            }
        }

        #endregion

        #region Events

		private void DependencyGANTControl_Resize(object sender, EventArgs e)
		{
            int clientHeight = this.ClientSize.Height - StartBarY;

            if (hScrollBar1.Visible)
            {
                clientHeight -= hScrollBar1.Height;
            }

            // A new width changes pixels per meter and scroll bar needs, so the scale is rebuilt
            // before the vertical maximum and the repaint.
            CalculateScale();

            CalculateMaxVerticalPos();

            this.Refresh();
		}

        private void DependencyGANTControl_Paint(object sender, PaintEventArgs e)
        {
            return;
        }

        private void DependencyGANTControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            return;
        }

        private void DependencyGANTControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Remembers the press point and hides the tool tip.
            LastMousePos = new Point(e.X, e.Y);
            toolTip1.Active = false;
        }

        private void DependencyGANTControl_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void DependencyGANTControl_MouseLeave(object sender, System.EventArgs e)
        {
            // Leaving the control resets the press point and drag state and hides the tool tip.
            LastMousePos = Point.Empty;
            DragDropOngoing = false;
            toolTip1.Active = false;
        }

        private void DependencyGANTControl_DragEnter(object sender, DragEventArgs e)
        {
            // Drops are refused here by setting the effect to None.
            e.Effect = DragDropEffects.None;
        }

        private void DependencyGANTControl_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }


        private void DependencyGANTControl_DragDrop(object sender, DragEventArgs e)
        {
        }

        private void buttonIncrease_Click(object sender, EventArgs e)
        {
        }

        private void buttonDecrease_Click(object sender, EventArgs e)
        {
        }

        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
        }

        private void hScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            int newEnd = hScrollBar1.Value;

            // Moves both ends of the window by the same amount, so the width and pixels per meter
            // stay the same. For example, window 0..100 with value 40 becomes 40..140, and no
            // scale recalculation is needed.
            VisibleEndValue += (hScrollBar1.Value - VisibleStartValue);

            VisibleStartValue = hScrollBar1.Value;

            FirstPrintableValue = VisibleStartValue;
            // Same rounding as in CalculateScale. For example, start 40 with minor step 15 gives
            // 30, which is before 40, so 45.
            FirstPrintableValue -= FirstPrintableValue % DistanceBetweenMinorLines;

            if (FirstPrintableValue < VisibleStartValue)
            {
                FirstPrintableValue += DistanceBetweenMinorLines;
            }

            this.Refresh();
        }

        private void DependencyGANTControl_DoubleClick(object sender, EventArgs e)
        {
        }

        public void KeyDownPressed(KeyEventArgs e)
        {
            // Forwards key handling to the KeyUp handler with a null sender.
            DependencyGANTControl_KeyUp(null, e);
        }

        private void DependencyGANTControl_KeyUp(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Designer setup. Both scroll bars start hidden, the tool tip starts inactive, AllowDrop
        /// starts true, and all control events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonIncrease = new System.Windows.Forms.Button();
            this.buttonDecrease = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar1.Location = new System.Drawing.Point(0, 155);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(184, 17);
            this.hScrollBar1.TabIndex = 0;
            this.hScrollBar1.Visible = false;
            this.hScrollBar1.ValueChanged += new System.EventHandler(this.hScrollBar1_ValueChanged);
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vScrollBar1.Location = new System.Drawing.Point(182, 0);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(17, 157);
            this.vScrollBar1.TabIndex = 1;
            this.vScrollBar1.Visible = false;
            this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
            // 
            // toolTip1
            // 
            this.toolTip1.Active = false;
            this.toolTip1.AutomaticDelay = 0;
            // 
            // buttonIncrease
            // 
            this.buttonIncrease.Location = new System.Drawing.Point(1, 1);
            this.buttonIncrease.Name = "buttonIncrease";
            this.buttonIncrease.Size = new System.Drawing.Size(16, 16);
            this.buttonIncrease.TabIndex = 2;
            this.buttonIncrease.Text = "+";
            this.buttonIncrease.Click += new System.EventHandler(this.buttonIncrease_Click);
            // 
            // buttonDecrease
            // 
            this.buttonDecrease.Location = new System.Drawing.Point(1, 17);
            this.buttonDecrease.Name = "buttonDecrease";
            this.buttonDecrease.Size = new System.Drawing.Size(16, 16);
            this.buttonDecrease.TabIndex = 2;
            this.buttonDecrease.Text = "-";
            this.buttonDecrease.Click += new System.EventHandler(this.buttonDecrease_Click);
            // 
            // DependencyGANTControl
            // 
            this.AllowDrop = true;
            this.Controls.Add(this.buttonIncrease);
            this.Controls.Add(this.vScrollBar1);
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.buttonDecrease);
            this.Name = "DependencyGANTControl";
            this.Size = new System.Drawing.Size(200, 173);
            this.Load += new System.EventHandler(this.DependencyGANTControl_Load);
            this.DoubleClick += new System.EventHandler(this.DependencyGANTControl_DoubleClick);
            this.MouseLeave += new System.EventHandler(this.DependencyGANTControl_MouseLeave);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DependencyGANTControl_Paint);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.DependencyGANTControl_DragOver);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DependencyGANTControl_MouseMove);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.DependencyGANTControl_DragDrop);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DependencyGANTControl_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DependencyGANTControl_MouseDown);
            this.Resize += new System.EventHandler(this.DependencyGANTControl_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DependencyGANTControl_MouseUp);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.DependencyGANTControl_DragEnter);
            this.ResumeLayout(false);

        }
        #endregion

            public int StartIndex
            {
                get
                {
                    return startIndex;
                }
                set
                {
                    // Only invalidates; arrow row numbers keep the old offset until CreateArrows
                    // runs again.
                    startIndex = value;
                    this.Invalidate();
                }
            }

            private void DependencyGANTControl_Load(object sender, EventArgs e)
            {
                // Marks loading as finished before PrintData runs.
                this.LoadComplete = true;
                PrintData();
            }
	}
}
