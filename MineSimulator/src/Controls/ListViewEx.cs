using System.Windows.Forms;

namespace MineSimulator.Controls
{
    /// <summary>
    /// A ListView whose column widths the user can lock against dragging.
    /// </summary>
    public class ListViewEx : ListView
    {
        public bool LockColumnSize { get; set; }

        protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
        {
            // Only a drag with the mouse is stopped; the code still sets widths.
            if (LockColumnSize && Control.MouseButtons == MouseButtons.Left)
            {
                e.Cancel = true;
                e.NewWidth = Columns[e.ColumnIndex].Width;
            }
            base.OnColumnWidthChanging(e);
        }
    }
}
