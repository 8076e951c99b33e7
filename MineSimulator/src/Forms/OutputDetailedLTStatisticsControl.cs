using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// Ore and waste received at each location with detailed loading/transport statistics per report period (rows),
    /// in tonnes: two columns per location.
    /// </summary>
    public class OutputDetailedLTStatisticsControl : SubFormBaseControl
    {
        private NETFlexGrid.NETFlexGrid netFlexGridDetailedLT = new NETFlexGrid.NETFlexGrid();

        public OutputDetailedLTStatisticsControl()
        {
            netFlexGridDetailedLT.Dock = DockStyle.Fill;
            netFlexGridDetailedLT.AllowEditing = false;
            netFlexGridDetailedLT.Rows.Count = 1;
            netFlexGridDetailedLT.Cols.Count = 1;
            Controls.Add(netFlexGridDetailedLT);
        }

        public override void Clear()
        {
            netFlexGridDetailedLT.Rows.Count = 1;
            netFlexGridDetailedLT.Cols.Count = 1;
        }

        public override void LoadData(int startPeriod, int endPeriod)
        {
            if (ModelData.Results == null || ModelData.Results.Layout == null)
                return;
            // -1 means all report periods.
            if (startPeriod == -1)
            {
                startPeriod = 0;
                endPeriod = ModelData.Results.ReportPeriods - 1;
            }
            for (int per = startPeriod; per <= endPeriod; per++)
            {
                Row row = (Row)BaseForm.AddPeriod(netFlexGridDetailedLT, null, true, per, 1);
                if (row == null)
                    continue;
                DateTime from = ModelData.Results.PeriodStartDates[per], to = DateUtil.GetPeriodDates(from, 1, ModelData.Results.ReportLength)[0];
                foreach (LocationData loc in ModelData.Results.Layout.GetLocations())
                {
                    if (loc.LTStatistic == null)
                        continue;
                    // The amounts received in the measuring intervals that end in the period (timed as the export times them).
                    List<AmountInfo> amounts = loc.LTStatistic.StatisticPeriodReceivedAmountInfo.FindAll(a => IntervalEnd(a.Period) > from && IntervalEnd(a.Period) <= to);
                    int col = FindOrAddColumns(loc);
                    row[col] = ModelData.Settings.Convert2TonneFromKilos(amounts.Sum(a => a.Amount[0]));
                    row[col + 1] = ModelData.Settings.Convert2TonneFromKilos(amounts.Sum(a => a.Amount[1]));
                }
            }
            netFlexGridDetailedLT.AutoSizeCols();
        }

        /// <summary>
        /// End of the given measuring interval of the detailed statistics, counted from their start.
        /// </summary>
        private DateTime IntervalEnd(int interval)
        {
            LoadingTransportStatCollectorInfo info = ModelData.Results.LoadingTransportStatInfo;
            return (info.RunAlways ? ModelData.Results.Settings.SimStartDate : info.Startdate).AddSeconds(info.TimeBetweenMeasure * interval);
        }

        /// <summary>
        /// Index of the location's ore column; its waste column follows.
        /// </summary>
        private int FindOrAddColumns(LocationData loc)
        {
            for (int c = 1; c < netFlexGridDetailedLT.Cols.Count; c += 2)
                if (netFlexGridDetailedLT.Cols[c].UserData == loc)
                    return c;
            Column ore = netFlexGridDetailedLT.Cols.Add();
            ore.UserData = loc;
            ore.Caption = string.Format("{0} ore ({1})", loc.Name, ModelData.Settings.TonString);
            netFlexGridDetailedLT.Cols.Add().Caption = string.Format("{0} waste ({1})", loc.Name, ModelData.Settings.TonString);
            return ore.SafeIndex;
        }
    }
}
