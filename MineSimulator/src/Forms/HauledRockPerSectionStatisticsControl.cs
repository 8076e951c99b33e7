/*
 * Lists each section's total hauled ore and waste for the whole run, converted from kilograms by
 * the settings and captioned with their ton unit. LoadData empties the grid, refreshes the
 * captions and adds one row per section that has totals, adding both loading kinds together for
 * each rock; its period arguments are not used.
 */
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// Ore and waste hauled from each section over the whole run, in tonnes.
    /// </summary>
    public class HauledRockPerSectionStatisticsControl : SubFormBaseControl
    {
        private NETFlexGrid.NETFlexGrid netFlexGridHauledRock = new NETFlexGrid.NETFlexGrid();

        public HauledRockPerSectionStatisticsControl()
        {
            netFlexGridHauledRock.Dock = DockStyle.Fill;
            netFlexGridHauledRock.AllowEditing = false;
            // Row 0 is the header and column 0 holds the row captions, so columns 1 and 2 take ore
            // and waste.
            netFlexGridHauledRock.Rows.Count = 1;
            netFlexGridHauledRock.Cols.Count = 3;
            Controls.Add(netFlexGridHauledRock);
        }

        public override void RefreshCaptions()
        {
            netFlexGridHauledRock.Cols[1].Caption = string.Format("Ore ({0})", ModelData.Settings.TonString);
            netFlexGridHauledRock.Cols[2].Caption = string.Format("Waste ({0})", ModelData.Settings.TonString);
        }

        public override void Clear()
        {
            netFlexGridHauledRock.Rows.Count = 1;
        }

        /// <summary>
        /// The totals cover the whole run, so every call rebuilds the table.
        /// </summary>
        public override void LoadData(int startPeriod, int endPeriod)
        {
            Clear();
            if (ModelData.Results == null || ModelData.Results.Layout == null)
                return;
            RefreshCaptions();
            foreach (SectionData sec in ModelData.Results.Layout.GetSectionList())
            {
                // [loading kind, rock]: rock 0 is ore, 1 waste.
                var kilos = sec.StatisticTotalHauledKilos;
                // Sections without totals get no row.
                if (kilos == null)
                    continue;
                Row row = netFlexGridHauledRock.Rows.Add();
                row.Caption = sec.Name;
                // E.g. 2,000 kg of ore from one loading kind and 500 kg from the other give 2,500
                // kg, which is passed once to the conversion.
                row[1] = ModelData.Settings.Convert2TonneFromKilos(kilos[0, 0] + kilos[1, 0]);
                row[2] = ModelData.Settings.Convert2TonneFromKilos(kilos[0, 1] + kilos[1, 1]);
            }
            netFlexGridHauledRock.AutoSizeCols();
        }
    }
}
