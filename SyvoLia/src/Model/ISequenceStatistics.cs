/*
 * Exposes a sequence statistic and a flag that tells whether one exists.
 */
namespace SyvoLia.Baseclasses
{
    public interface ISequenceStatistics
    {
        SequenceStatistic StatisticsSequence { get; }
        bool DoesSequenceStatisticExist { get; }
    }
}
