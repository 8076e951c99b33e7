/*
 * Exposes a loading/transport statistic together with its settings, both read-only.
 */
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public interface ILoadingTransportStatisticsPeriod
    {
        LTStatisticSettings LTSettings { get; }
        LTStatistic LTStatistic { get; }
    }
}
