namespace SimDataStorage
{
    /// <summary>
    /// Exposes sequence statistics; check DoesSequenceStatisticExist before reading
    /// StatisticsSequence.
    /// </summary>
    public interface ISequenceStatistics
    {
        SyvoLia.SequenceStatistic StatisticsSequence { get; }
        bool DoesSequenceStatisticExist { get; }
    }
}
