/*
 * Converts mass flow between tonnes (or short tons) per hour on screen and kilos per second,
 * reusing the weight conversions.
 */
namespace SyvoLia.Baseclasses
{
    public partial class GeneralSettings
    {
        public double Convert2KilosPerSecondFromTonePerHour(double value)
        {
            return Convert2KilosFromTonnes(value) / 3600;
        }

        public double Convert2TonPerHourFromKilosPerSecond(double value)
        {
            return Convert2TonneFromKilos(value * 3600);
        }
    }
}
