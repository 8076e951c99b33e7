/*
 * Edits per-area limits in a two-column grid and, on OK, turns the rows into a new AreaInfo list.
 * Accept parses every row, refuses the whole edit on the first bad or repeated row, and sets Dirty
 * when the new list differs from the one passed in, which is never changed itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MineSimulator.Dialog_boxes;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// The most activity cycles that may run at once per mine area; area -1 is the whole mine.
    /// </summary>
    public class MaximumConcurrentHeadingsForm : OkCancelForm
    {
        public bool Dirty = false;
        public List<AreaInfo> MaxCycles;
        private DataGridView gridAreas;

        public MaximumConcurrentHeadingsForm(List<AreaInfo> maxCycles)
            : base("Maximum concurrent headings", 320, 240)
        {
            MaxCycles = maxCycles;
            gridAreas = new DataGridView();
            gridAreas.SetBounds(8, 8, 304, 224);
            gridAreas.Columns.Add("Area", "Mine area (-1 = all)");
            gridAreas.Columns.Add("Max", "Maximum cycles");
            if (maxCycles != null)
                foreach (AreaInfo area in maxCycles)
                    gridAreas.Rows.Add(area.MineArea, area.Info);
            panelContent.Controls.Add(gridAreas);
        }

        protected override bool Accept()
        {
            // Commits the cell still being edited so its value is read below.
            gridAreas.EndEdit();
            List<AreaInfo> list = new List<AreaInfo>();
            foreach (DataGridViewRow row in gridAreas.Rows)
            {
                if (row.IsNewRow)
                    continue;
                int area, max;
                // Empty cells also fail here, since an empty string is not an integer; any integer
                // area, -1 included, is allowed once.
                if (!int.TryParse(Convert.ToString(row.Cells[0].Value), out area) || !int.TryParse(Convert.ToString(row.Cells[1].Value), out max)
                    || max < 0 || list.Exists(a => a.MineArea == area))
                {
                    MessageBox.Show(this, "Each row needs its own mine area and a maximum of zero or more.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                list.Add(new AreaInfo(area, max));
            }
            // Order does not matter: [(-1, 5), (2, 3)] against [(2, 3), (-1, 5)] has equal counts
            // and every entry found, so Dirty stays false.
            Dirty = MaxCycles == null || list.Count != MaxCycles.Count
                || list.Exists(a => !MaxCycles.Exists(m => m.MineArea == a.MineArea && m.Info == a.Info));
            MaxCycles = list;
            return true;
        }
    }
}
