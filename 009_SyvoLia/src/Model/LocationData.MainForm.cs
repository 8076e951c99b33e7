namespace SyvoLia.Baseclasses
{
    public partial class LocationData : ISequenceStatistics
    {
        /// <summary>
        /// The amounts the location held over the run, when loading/transport statistics were collected.
        /// </summary>
        public LTStatistic LTStatistic;

        /// <summary>
        /// The activities done at the location in time order, filled by a run; null when none were kept.
        /// </summary>
        public SequenceStatistic StatisticsSequence { get; set; }

        public bool DoesSequenceStatisticExist
        {
            get { return StatisticsSequence != null && StatisticsSequence.GetFirst() != null; }
        }
    }
}
