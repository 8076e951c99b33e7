namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// What a distribution value is counted per; stored as its number.
    /// </summary>
    public enum ValueBasisEnum
    {
        Absolute,
        Static,
        Fractional,
        Time,
        Hour,
        PlannedHourly,
        PerActivity,
        Distance,
        PerDistance,
        PerVolume,
        CubicMeter,
        Tonnes,
        VALUE_FIXED
    }
}
