namespace SyvoLia.Baseclasses
{
    public partial class GeneralSettings
    {
        /// <summary>
        /// How exactly a continuous miner working alone plans its work.
        /// </summary>
        public WorkSimplificationLevelForCMEnum WorkSimplificationLevelForCM = WorkSimplificationLevelForCMEnum.Exact;
        public bool TestDevelopmentSequence;
        /// <summary>
        /// Meeting rule new sections get.
        /// </summary>
        public MeetingModeEnum DefaultMeetingModeForVehicles;

        public string SpeedUnitString { get { return Unit == UnitEnum.Imperial ? "mph" : "km/h"; } }
        public string AccelerationString { get { return Unit == UnitEnum.Imperial ? "ft/s²" : "m/s²"; } }

        /// <summary>
        /// Meters times this gives the small distance unit.
        /// </summary>
        public double FactorMetricMeterToSmallDistance { get { return Unit == UnitEnum.Imperial ? 1 / 0.3048 : 1; } }

        /// <summary>
        /// km/h or mph to meters per second.
        /// </summary>
        public double Convert2MetersPerSecond(double value)
        {
            return Unit == UnitEnum.Imperial ? value * 0.44704 : value / 3.6;
        }

        /// <summary>
        /// Meters per second to km/h or mph.
        /// </summary>
        public double ConvertFromMetersPerSecond(double value)
        {
            return System.Math.Round(Unit == UnitEnum.Imperial ? value / 0.44704 : value * 3.6, 2);
        }

        public double Convert2MeterPerSecond2FromDistancePerSecond2(double value)
        {
            return Unit == UnitEnum.Imperial ? value * 0.3048 : value;
        }

        public double Convert2DistancePerSecond2FromMeterPerSecond2(double value)
        {
            return System.Math.Round(Unit == UnitEnum.Imperial ? value / 0.3048 : value, 3);
        }

        /// <summary>
        /// Time per meter to time per small distance unit.
        /// </summary>
        public double Convert2TimePerDistanceFromTimePerMeter(double value)
        {
            return Unit == UnitEnum.Imperial ? value * 0.3048 : value;
        }

        public double Convert2TimePerMeterFromTimePerDistance(double value)
        {
            return Unit == UnitEnum.Imperial ? value / 0.3048 : value;
        }

        public double Convert2KilosFromSmallWeight(double value)
        {
            return Unit == UnitEnum.Imperial ? value * 0.45359237 : value;
        }
    }
}
