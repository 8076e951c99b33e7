namespace SyvoLia.Baseclasses
{
    public partial class SectionData : ISequenceStatistics
    {
        /// <summary>
        /// Development and production totals of the section per time span, filled by a run.
        /// </summary>
        public StatisticsList StatisticDateStatistics = new StatisticsList();

        /// <summary>
        /// The activities done in the section in time order, filled by a run; null when none were kept.
        /// </summary>
        public SequenceStatistic StatisticsSequence { get; set; }

        public bool DoesSequenceStatisticExist
        {
            get { return StatisticsSequence != null && StatisticsSequence.GetFirst() != null; }
        }
    }
}
