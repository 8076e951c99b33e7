namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Which loading and transport settings an activity's screen shows.
    /// </summary>
    public enum LoadingTransportModeEnum
    {
        None,
        LocationsCanAddRocktypes,
        DontShowLoadingTime,
        OneLoadingUnitAndTransportEfficiency,
        IdealLoadingAndTransport,
        MixedLoadingAndTransport
    }
}
