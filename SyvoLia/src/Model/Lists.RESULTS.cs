namespace SyvoLia.Baseclasses
{
    public partial class PeriodicStatisticsForConsumablesList
    {
        /// <summary>
        /// The figures of the given period; a missing one is added when create is set, else null.
        /// </summary>
        public PeriodicStatisticsForConsumables GetStatistics(int period, bool create)
        {
            PeriodicStatisticsForConsumables stat = Find(s => s.Period == period);
            if (stat == null && create)
                Add(stat = new PeriodicStatisticsForConsumables(period));
            return stat;
        }
    }
}
