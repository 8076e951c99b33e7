namespace SyvoLia.Baseclasses
{
    public partial class SectionData
    {
        /// <summary>
        /// Development and production totals of the section per time span, filled by a run.
        /// </summary>
        public StatisticsList StatisticDateStatistics = new StatisticsList();
    }
}
