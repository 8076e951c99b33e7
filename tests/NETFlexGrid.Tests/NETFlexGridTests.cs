/*
 * Tests of the NETFlexGrid control run on a live, shown form. A private TestGrid subclass fills
 * every non-fixed cell with row * 10 + column and makes the protected key-up and window-procedure
 * entry points callable, so a test can act as a user. Each test builds its own grid and checks
 * uneditable cells, fitting to a maximum size, tooltip index checks, copying to the clipboard, the
 * scroll notification and emptying a grid. The assembly attribute runs tests one at a time, so no
 * other test writes the clipboard while the copy test reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NETFlexGrid.Tests
{
    public class NETFlexGridTests
    {
        /// <summary>
        /// The grid as a screen holds it: on a form, one fixed row and column, and the keys and
        /// messages a user sends.
        /// </summary>
        private class TestGrid : NETFlexGrid
        {
            public TestGrid(int rows, int cols)
            {
                Rows.Count = rows;
                Cols.Count = cols;
                // Rows and columns start at 1 to skip the fixed row and column; cell (2, 3) holds
                // 23, which the copy and delete tests check against.
                for (int r = 1; r < rows; r++)
                    for (int c = 1; c < cols; c++)
                        this[r, c] = r * 10 + c;
                // Showing the form gives the grid a window handle and a layout, which Send and the
                // size checks depend on.
                Form form = new Form();
                form.Controls.Add(this);
                form.Show();
            }

            public void Press(Keys key)
            {
                // OnKeyUp is called directly, so only the grid's key-up handling runs, with no
                // key-down or key-press first.
                OnKeyUp(new KeyEventArgs(key));
            }

            public void Send(int msg, int wParam)
            {
                // The message goes straight to WndProc with the grid's handle and never passes
                // through the message queue.
                Message m = Message.Create(Handle, msg, (IntPtr)wParam, IntPtr.Zero);
                WndProc(ref m);
            }
        }

        [Fact]
        public void UneditableCellsRefuseAnEditAndOthersAcceptIt()
        {
            TestGrid grid = new TestGrid(4, 4);
            // Only (1, 1) is uneditable, so Delete over (1, 1)-(2, 2) leaves 11 there and clears
            // (1, 2) and (2, 2).
            grid.AddUneditableCells(grid.GetCellRange(1, 1));
            grid.Select(1, 1, 2, 2);
            grid.Press(Keys.Delete);
            Assert.Equal(11, grid[1, 1]);
            Assert.Null(grid[1, 2]);
            Assert.Null(grid[2, 2]);

            // After removal the same cell is editable again, and Delete clears it.
            grid.RemoveUneditableCell(grid.GetCellRange(1, 1));
            Assert.False(grid.IsCellUneditable(new Cell(1, 1)));
            grid.Select(1, 1);
            grid.Press(Keys.Delete);
            Assert.Null(grid[1, 1]);
        }

        [Fact]
        public void SizeFollowsRowsAndColumnsWithinTheMaximumSize()
        {
            TestGrid grid = new TestGrid(3, 2);
            // With 3 rows the grid fits under 120 pixels, so OnRowColChanged sizes it to its
            // content; with 30 rows the height stops at 120 and the width adds borders and a
            // vertical scroll bar.
            grid.SetMaximumSize(new Size(400, 120));
            grid.OnRowColChanged();
            int fitted = grid.Height;
            Assert.True(fitted < 120);
            Assert.True(grid.Width < 400);

            grid.Rows.Count = 30;
            grid.OnRowColChanged();
            Assert.Equal(120, grid.Height);
            Assert.Equal(grid.Cols[1].Right + 2 + SystemInformation.BorderSize.Width * 2 + SystemInformation.VerticalScrollBarWidth, grid.Width);
        }

        [Fact]
        public void TooltipsOutsideTheGridAreRefused()
        {
            TestGrid grid = new TestGrid(3, 3);
            grid.SetTooltip("row", 2, true);
            grid.SetTooltip("column", 2, false);
            // Row 3 lies outside a 3-row grid (rows 0 to 2) and column -1 is negative;
            // Assert.Throws needs exactly System.Exception, not a subclass.
            Assert.Throws<Exception>(() => grid.SetTooltip("row", 3, true));
            Assert.Throws<Exception>(() => grid.SetTooltip("column", -1, false));
        }

        [Fact]
        public void CopyWithHeadersPutsCaptionsAndPlainNumbersOnTheClipboard()
        {
            TestGrid grid = new TestGrid(3, 3);
            grid.Cols[1].Caption = "Tonnes";
            grid.Cols[2].Caption = "Hours";
            // The group separator comes from the current culture, so "1,234" in English; the copy
            // must put 1234 on the clipboard, next to 22 from the constructor.
            grid[2, 1] = "1" + System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator + "234";
            grid.Select(1, 1, 2, 2);

            Assert.True(grid.CopyWithHeaders(out string error), error);
            string text = Clipboard.GetText();
            Assert.Contains("Tonnes\tHours", text);
            Assert.Contains("1234\t22", text);
        }

        [Fact]
        public void ScrollEndRaisesScrolledWithTheVerticalPosition()
        {
            TestGrid grid = new TestGrid(200, 3);
            grid.Size = new Size(200, 100);
            int position = -1;
            grid.Scrolled += (s, e) => position = e.NewValue;

            // A negative Y in ScrollPosition means the view is scrolled down by 60.
            grid.ScrollPosition = new Point(0, -60);
            // 0x115 is WM_VSCROLL; wParam 5 (SB_THUMBTRACK) raises no Scrolled event, while 8
            // (SB_ENDSCROLL) raises it with the vertical position 60.
            grid.Send(0x115, 5);
            Assert.Equal(-1, position);
            grid.Send(0x115, 8);
            Assert.Equal(60, position);
            Assert.Equal(60, grid.VscrollPos);

            // A column added while the view is scrolled sideways keeps the vertical position.
            grid.ScrollPosition = new Point(-30, -60);
            // Adding a column with the view also scrolled sideways by 30 must not reset the
            // vertical position.
            grid.Cols.Add();
            Assert.Equal(60, grid.VscrollPos);
        }

        [Fact]
        public void RemovingAllRowsOfAGridWithoutFixedRowsLeavesItUsable()
        {
            TestGrid grid = new TestGrid(3, 3);
            // With no fixed rows, setting the row count to 0 leaves the grid with no rows at all,
            // and the vertical scroll position reads 0.
            grid.Rows.Fixed = 0;
            grid.Rows.Count = 0;
            Assert.Equal(0, grid.VscrollPos);
        }
    }
}
