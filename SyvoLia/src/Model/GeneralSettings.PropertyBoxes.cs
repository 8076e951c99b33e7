using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// How much of a loading and transport setting the property boxes show.
    /// </summary>
    public enum LoadingTransportDetailsShownEnum { Simple, Advanced, Destination_Area }

    public partial class GeneralSettings
    {
        public LoadingTransportDetailsShownEnum LoadingTransportDetailsShown = LoadingTransportDetailsShownEnum.Simple;

        /// <summary>
        /// Tonnes (metric) or US short tons (imperial) per kilo.
        /// </summary>
        public double FactorKilos2Tonnes
        {
            get { return Unit == UnitEnum.Imperial ? 1.1023 / 1000 : 1.0 / 1000; }
        }

        public string CubicString
        {
            get { return Unit == UnitEnum.Imperial ? "yd³" : "m³"; }
        }

        public double Convert2KilosFromTonnes(double value)
        {
            return Unit == UnitEnum.Imperial ? Math.Round(value * 907.194, 2) : value * 1000;
        }

        /// <summary>
        /// Troy ounces per short ton (imperial) or grams per tonne (metric) to kilos per ton.
        /// </summary>
        public double Convert2MineralKilosPerTonFromMineralWeight(double value)
        {
            return Unit == UnitEnum.Imperial ? value * 31.1034768 * 1.1023 / 1000 : value / 1000;
        }

        public double Convert2MineralWeightFromMineralKilosPerTon(double value)
        {
            return Unit == UnitEnum.Imperial ? Math.Round(value * 1000 / 31.1034768 / 1.1023, 2) : value * 1000;
        }

        /// <summary>
        /// Litres per meter to cubic yards per foot (imperial) or cubic meters per meter (metric).
        /// </summary>
        public double Convert2BigVolumePerSmallDistanceFromLitresPerMeter(double value)
        {
            return Math.Round(Unit == UnitEnum.Imperial ? value / 1000 * 1.30795 / 3.280839895 : value / 1000, 2);
        }

        public double Convert2LitresPerMeterFromBigVolumePerSmallDistance(double value)
        {
            return Unit == UnitEnum.Imperial ? Math.Round(value * 3.280839895 / 1.30795, 2) * 1000 : Math.Round(value * 1000, 2);
        }
    }
}
