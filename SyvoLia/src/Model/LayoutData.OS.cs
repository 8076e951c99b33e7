using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class LayoutData
    {
        /// <summary>
        /// Sums mineral amounts per period and per location: rock hauled from locations first, then rock
        /// produced in development sections, each by the grades set on it. mineArea -1 means all areas and
        /// period -1 all periods; mineAreas receives each area that contributed, once.
        /// </summary>
        public List<MineralInfoForLocation> GetMineralAmounts(ModelDataHolder model, int mineArea, int period, out List<int> mineAreas)
        {
            List<MineralInfoForLocation> mineralAmountInfo = new List<MineralInfoForLocation>();
            mineAreas = new List<int>();
            foreach (LocationData loc in Locations)
                PopulateMinerals(loc.ID, loc.Name, loc.Area, loc.MineralAmounts, loc.StatisticPeriodicHauledKilos, mineArea, period, mineralAmountInfo, mineAreas);
            foreach (SectionData sec in FindDevelopmentSections())
                PopulateMinerals(sec.GUID, sec.Name, sec.Area, sec.MineralAmounts, sec.StatisticProducedKilosPerPeriod, mineArea, period, mineralAmountInfo, mineAreas);
            return mineralAmountInfo;
        }

        private static void PopulateMinerals(Guid id, string name, int area, MineralAmountList grades, List<AmountInfo> amountList,
            int mineArea, int period, List<MineralInfoForLocation> mineralAmountInfo, List<int> mineAreas)
        {
            if (grades == null || amountList == null || (mineArea != -1 && area != mineArea))
                return;
            if (!mineAreas.Contains(area))
                mineAreas.Add(area);
            foreach (AmountInfo ai in amountList)
            {
                if (period != -1 && ai.Period != period)
                    continue;
                foreach (MineralAmount grade in grades)
                {
                    MineralInfo mineral = ModelDataHolder.DefinedMinerals.Find(grade.MineralID);
                    if (grade.Amount <= 0 || mineral == null)
                        continue;
                    MineralInfoForLocation ma = mineralAmountInfo.Find(m => m.Period == ai.Period && m.LocID == id);
                    if (ma == null)
                    {
                        ma = new MineralInfoForLocation(ai.Period, id, area, name);
                        mineralAmountInfo.Add(ma);
                    }
                    MineralStatInfo msi = ma.Minerals.Find(m => m.MineralID == grade.MineralID);
                    if (msi == null)
                    {
                        msi = new MineralStatInfo(grade.MineralID);
                        ma.Minerals.Add(msi);
                    }
                    // Kilos of rock at kilos per ton give grams; at a percent, ten grams a kilo and percent.
                    msi.TotalAmountInGrams += mineral.MeasurementType == MineralInfo.MeasurementTypeEnum.Percent
                        ? ai.Amount[0] * grade.Amount * 10 : ai.Amount[0] * grade.Amount;
                }
            }
        }
    }
}
