namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Consumed amounts and traffic disturbance time on a section in one statistics period.
    /// </summary>
    public partial class PeriodicStatisticsForConsumables
    {
        public int Period;
        public ConsumablesValues ConsumedAmounts;
        public double TrafficDisturbanceTime;

        public PeriodicStatisticsForConsumables(int period)
        {
            Period = period;
        }

        public bool IsEmpty
        {
            get { return TrafficDisturbanceTime == 0 && (ConsumedAmounts == null || ConsumedAmounts.IsEmpty); }
        }
    }
}
