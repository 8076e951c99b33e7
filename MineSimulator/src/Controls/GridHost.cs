/*
 * Hosts a NETFlexGrid in an input panel element and sizes the grid to fit its rows and columns,
 * capped by a maximum size. AdjustSize stores the cap in OriginalSize, has OnRowColChanged compute
 * the grid size, then copies the grid's size to the element. When the first row's displayed height
 * changes, the GridChanged handler reruns AdjustSize with the stored cap.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1InputPanel;
using NETFlexGrid;


namespace MineSimulator.Controls
{
    public class GridHost : InputControlHost
    {
        /// <summary>
        /// Size cap for the grid; a zero width means none is set yet, and OnRowColChanged then
        /// takes the grid's current size.
        /// </summary>
        private Rectangle OriginalSize;

        /// <summary>
        /// -1 until the first GridChanged records the header row height.
        /// </summary>
        int RowHeight = -1;

        public GridHost()
            : base(new NETFlexGrid.NETFlexGrid())
        {
            TheGrid.Rows.Count = 1;        // The first row is alsways the column header
            TheGrid.Cols.Count = 1;        // If no column headers are used we still need a blank one for row header
            TheGrid.GridChanged += new GridChangedEventHandler(TheGrid_GridChanged);

            this.BackColor = Color.Yellow;
        }

        void TheGrid_GridChanged(object sender, GridChangedEventArgs e)
        {
            NETFlexGrid.NETFlexGrid grid = (NETFlexGrid.NETFlexGrid)sender;
            int height = grid.Rows[0].HeightDisplay;
            if (RowHeight < 0)
            {
                RowHeight = height;
            }
            else if (RowHeight != height)
            {
                // A header height change resizes with the stored cap, or with no cap (-1 on both
                // sides) if none was ever set.
                AdjustSize(OriginalSize.Width == 0 ? -1 : OriginalSize.Width,
                           OriginalSize.Width == 0 ? -1 : OriginalSize.Height);  // Adjust just for height
            }

            RowHeight = height;
        }

        public NETFlexGrid.NETFlexGrid TheGrid
        {
            get
            {
                return (NETFlexGrid.NETFlexGrid)(Control);
            }
        }

        public void AdjustSize(int maxWidth, int maxHeight)
        {
            if (TheGrid != null)
            {
                // -1 becomes short.MaxValue (32767), which leaves that side effectively unbounded.
                Size maxSize = new Size(
                            maxWidth == -1 ? short.MaxValue : maxWidth,
                            maxHeight == -1 ? short.MaxValue : maxHeight
                            );

                TheGrid.SetMaximumSize(maxSize);

                OriginalSize.Size = maxSize;
                OnRowColChanged();
                ElementWidth = TheGrid.Width;
                ElementHeight = TheGrid.Height;
            }
        }
        private void OnRowColChanged()
        {
            if (this.OriginalSize.Width == 0)
            {
                this.OriginalSize = new Rectangle(0, 0, this.TheGrid.Width, this.TheGrid.Height);
            }


            Size size = new Size(0, 0);

            // Determine the height of the grid
            size.Height = TheGrid.Rows[TheGrid.Rows.Count - 1].Bottom;

            // Determine the width of the grid
            size.Width = TheGrid.Cols[TheGrid.Cols.Count - 1].Right;

            // Adds border thickness on both sides: the 3D border size, or otherwise 2 pixels plus
            // the single border size.
            if (TheGrid.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D)
            {
                size.Height += 2 * SystemInformation.Border3DSize.Height;
                size.Width += 2 * SystemInformation.Border3DSize.Width;
            }
            else
            {
                size.Height += 2 + 2 * SystemInformation.BorderSize.Height;
                size.Width += 2 + 2 * SystemInformation.BorderSize.Width;
            }

            if (TheGrid.Rows.Count == 2)
            {
                size.Height += 1; // Needed in this grid to avoid the vertical scrollbar to appear in this
            }

            // Example: cap height 200 and content 250 gives height 200, with the width widened for
            // the vertical scroll bar. The 1-pixel tolerance allows for the pixel added for two
            // rows.
            if (size.Height > OriginalSize.Height + 1)
            {
                size.Height = OriginalSize.Height;
                size.Width += SystemInformation.VerticalScrollBarWidth;
            }

            // Now if the resulting width is larger than the available space, adjust that as well
            if (size.Width > OriginalSize.Width)
            {
                // Clipping the width brings in a horizontal scroll bar, so its height is added and
                // then limited to the cap again.
                size.Width = OriginalSize.Width;

                size.Height += SystemInformation.HorizontalScrollBarHeight;
                if (size.Height > OriginalSize.Height)
                {
                    size.Height = OriginalSize.Height;
                }
            }

            TheGrid.Size = size;
        }
    }
}
