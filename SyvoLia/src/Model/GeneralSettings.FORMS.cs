using System;

namespace SyvoLia.Baseclasses
{
    public partial class GeneralSettings
    {
        /// <summary>
        /// Unit system the screens show lengths, weights and areas in; the model keeps meters and kilos.
        /// </summary>
        public UnitEnum Unit = UnitEnum.Metric;
        public string Currency = "USD";
        /// <summary>
        /// True for the basic setup, false for the advanced one.
        /// </summary>
        public bool BasicSetup = true;

        /// <summary>
        /// Seeds of the random streams that take no seeds of their own; 0 gives the default seeds.
        /// </summary>
        public long MGSeed
        {
            get { return SimCore.CDistribution.MGSeed; }
            set { SimCore.CDistribution.MGSeed = value; }
        }

        public long LCGSeed
        {
            get { return SimCore.CDistribution.LCGSeed; }
            set { SimCore.CDistribution.LCGSeed = value; }
        }

        bool Imperial { get { return Unit == UnitEnum.Imperial; } }

        public string SmallDistanceUnitString { get { return Imperial ? "ft" : "m"; } }
        public string SmallDistanceUnitStringLongFormat { get { return Imperial ? "feet" : "meter"; } }
        public string BigDistanceUnitString { get { return Imperial ? "mile" : "km"; } }
        public string SmallWeightString { get { return Imperial ? "lb" : "kg"; } }
        public string WeightUnitStringTonne { get { return Imperial ? "Ton" : "Tonne"; } }
        public string TonString { get { return Imperial ? "ton" : "tonne"; } }
        public string AreaString { get { return Imperial ? "ft²" : "m²"; } }
        public string SmallDensityUnitString { get { return Imperial ? "ton/ft³" : "kg/m³"; } }

        /// <summary>
        /// Cost per meter times this gives cost per small distance unit.
        /// </summary>
        public double FactorCostPerMeterToCostPerDistance { get { return Imperial ? 0.3048 : 1; } }
        public double FactorCostPerDistanceToCostPerMeter { get { return Imperial ? 1 / 0.3048 : 1; } }

        public double Convert2SmallDistanceFromMeters(double value)
        {
            return Math.Round(Imperial ? value / 0.3048 : value, 2);
        }

        public double Convert2MetersFromSmallDistance(double value)
        {
            return Math.Round(Imperial ? value * 0.3048 : value, 5);
        }

        public double Convert2BigDistanceFromMeters(double value)
        {
            return Imperial ? Math.Round(value / 1609.344, 2) : value / 1000;
        }

        public double Convert2SmallWeightFromKilos(double value)
        {
            return Imperial ? Math.Round(value / 0.45359237, 2) : value;
        }

        /// <summary>
        /// Kilos to metric tonnes, or to US (short) tons.
        /// </summary>
        public double Convert2TonneFromKilos(double value)
        {
            return Imperial ? Math.Round(value / 907.18474, 2) : value / 1000;
        }

        /// <summary>
        /// Tonne-kilometres to short ton-miles.
        /// </summary>
        public double Convert2TonneDistanceFromMetricTonneKm(double value)
        {
            return Math.Round(Imperial ? value * 1000 / 907.18474 / 1.609344 : value, 2);
        }

        /// <summary>
        /// kg/m³ to short tons per cubic foot.
        /// </summary>
        public double Convert2DensityFromKiloPerCubicMeter(double value)
        {
            return Imperial ? Math.Round(value * 0.3048 * 0.3048 * 0.3048 / 907.18474, 4) : Math.Round(value, 2);
        }

        public double Convert2KiloPerCubicMeterFromDensity(double value)
        {
            return Math.Round(Imperial ? value * 907.18474 / (0.3048 * 0.3048 * 0.3048) : value, 2);
        }

        public double ConvertToSmallAreaFromSquareMeters(double value)
        {
            return Math.Round(Imperial ? value / (0.3048 * 0.3048) : value, 2);
        }

        public double ConvertToSquareMetersFromSmallArea(double value)
        {
            return Imperial ? value * 0.3048 * 0.3048 : value;
        }
    }
}
