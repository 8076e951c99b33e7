/*
 * Fills a read-only grid with one row per development subsection and one column per report period.
 * Each cell holds that section's developed length in the period, converted from meters to the
 * small distance unit. LoadData adds period columns through BaseForm.AddPeriod and finds rows by
 * the SectionData stored in UserData, so a section keeps a single row across all columns. Clear
 * drops the grid back to its single first row and column.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// Length developed per development section (rows) and report period (columns), in the small distance unit.
    /// </summary>
    public class DevelopmentPerSectionStatisticsControl : SubFormBaseControl
    {
        private NETFlexGrid.NETFlexGrid netFlexGridDevelopmentPerSection = new NETFlexGrid.NETFlexGrid();

        public DevelopmentPerSectionStatisticsControl()
        {
            netFlexGridDevelopmentPerSection.Dock = DockStyle.Fill;
            netFlexGridDevelopmentPerSection.AllowEditing = false;
            netFlexGridDevelopmentPerSection.Rows.Count = 1;
            netFlexGridDevelopmentPerSection.Cols.Count = 1;
            Controls.Add(netFlexGridDevelopmentPerSection);
        }

        public override void Clear()
        {
            netFlexGridDevelopmentPerSection.Rows.Count = 1;
            netFlexGridDevelopmentPerSection.Cols.Count = 1;
        }

        public override void LoadData(int startPeriod, int endPeriod)
        {
            // Without results or a layout the grid is left unchanged.
            if (ModelData.Results == null || ModelData.Results.Layout == null)
                return;
            // -1 means all report periods.
            if (startPeriod == -1)
            {
                startPeriod = 0;
                // With 12 report periods this covers periods 0 to 11.
                endPeriod = ModelData.Results.ReportPeriods - 1;
            }
            List<SectionData> sections = ModelData.Results.Layout.FindDevelopmentSubSections();
            if (sections == null)
                return;
            for (int per = startPeriod; per <= endPeriod; per++)
            {
                Column col = (Column)BaseForm.AddPeriod(netFlexGridDevelopmentPerSection, null, false, per, 1);
                // A period for which no column comes back is skipped.
                if (col == null)
                    continue;
                foreach (SectionData sec in sections)
                {
                    // Sums every entry for this period; a section with no entries or no statistics
                    // list shows 0.
                    double meters = 0;
                    if (sec.StatisticPeriodicLengthDone != null)
                        foreach (var info in sec.StatisticPeriodicLengthDone)
                            if (info.Period == per)
                                meters += info.Value;
                    FindOrAddRow(sec)[col.SafeIndex] = ModelData.Settings.Convert2SmallDistanceFromMeters(meters);
                }
            }
            netFlexGridDevelopmentPerSection.AutoSizeCols();
        }

        private Row FindOrAddRow(SectionData sec)
        {
            // Starts at 1 to skip the first row; rows are matched by SectionData reference, not by
            // name.
            for (int r = 1; r < netFlexGridDevelopmentPerSection.Rows.Count; r++)
                if (netFlexGridDevelopmentPerSection.Rows[r].UserData == sec)
                    return netFlexGridDevelopmentPerSection.Rows[r];
            Row row = netFlexGridDevelopmentPerSection.Rows.Add();
            row.UserData = sec;
            row.Caption = sec.Name;
            return row;
        }
    }
}
