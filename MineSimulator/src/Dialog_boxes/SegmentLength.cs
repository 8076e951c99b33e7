using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// Lists the sections of the layout with their drawn and production lengths; an edited
    /// production length becomes the section's difference to its drawn length.
    /// </summary>
    public class SegmentLength : OkCancelForm
    {
        private List<SectionData> Sections;
        private DataGridView gridSections;

        public SegmentLength(ModelDataHolder modelData)
            : base("Segment length", 460, 320)
        {
            Sections = modelData.Layout.GetSectionList();
            gridSections = new DataGridView();
            gridSections.SetBounds(8, 8, 444, 304);
            gridSections.AllowUserToAddRows = gridSections.AllowUserToDeleteRows = false;
            gridSections.Columns.Add("Name", "Section");
            gridSections.Columns.Add("Length", "Drawn length (m)");
            gridSections.Columns.Add("Production", "Production length (m)");
            gridSections.Columns[0].ReadOnly = gridSections.Columns[1].ReadOnly = true;
            foreach (SectionData sec in Sections)
                gridSections.Rows[gridSections.Rows.Add(sec.Name, Math.Round(sec.Length, 2), Math.Round(sec.Length + sec.ProductionDistanceDiff, 2))].Tag = sec;
            panelContent.Controls.Add(gridSections);
        }

        protected override bool Accept()
        {
            // The grid refuses a text that is no number and keeps it in its editor: that row is reported.
            int refused = gridSections.EndEdit() ? -1 : gridSections.CurrentCell.RowIndex;
            for (int i = 0; i < Sections.Count; i++)
            {
                // A click on a column header sorts the rows: each row keeps its section.
                SectionData section = (SectionData)gridSections.Rows[i].Tag;
                double production;
                if (i == refused || !double.TryParse(Convert.ToString(gridSections[2, i].Value), out production) || production < 0)
                {
                    MessageBox.Show(this, string.Format("The production length of {0} must be a number of zero or more.", section.Name),
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (Math.Abs(production - Math.Round(section.Length + section.ProductionDistanceDiff, 2)) > 0.001)
                    section.ProductionDistanceDiff = production - section.Length;
            }
            return true;
        }
    }
}
