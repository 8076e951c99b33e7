using System;
using System.Globalization;

namespace SyvoLia.Baseclasses
{
    public partial class GeneralSettings
    {
        /// <summary>
        /// Unit system the screens show lengths and weights in; the model keeps metres and kilos.
        /// </summary>
        public UnitEnum Unit = UnitEnum.Metric;

        /// <summary>
        /// Culture dates and day names are shown in.
        /// </summary>
        public CultureInfo Culture
        {
            get { return CultureInfo.CurrentCulture; }
        }

        public string SmallDistanceUnitString
        {
            get { return Unit == UnitEnum.Imperial ? "ft" : "m"; }
        }

        /// <summary>
        /// Feet to metres, rounded to 5 decimals; metric input is only rounded.
        /// </summary>
        public double Convert2MetersFromSmallDistance(double Value2Convert)
        {
            return Math.Round(Unit == UnitEnum.Imperial ? Value2Convert * 0.3048 : Value2Convert, 5);
        }

        /// <summary>
        /// Metres to feet, rounded to 2 decimals; metric input is only rounded.
        /// </summary>
        public double Convert2SmallDistanceFromMeters(double Value2Convert)
        {
            return Math.Round(Unit == UnitEnum.Imperial ? Value2Convert * 3.280839895 : Value2Convert, 2);
        }

        /// <summary>
        /// Kilos to US short tons (rounded to 2 decimals) or to metric tonnes (unrounded).
        /// </summary>
        public double Convert2TonneFromKilos(double Value2Convert)
        {
            return Unit == UnitEnum.Imperial ? Math.Round(Value2Convert * 1.1023 / 1000, 2) : Value2Convert / 1000;
        }
    }
}
