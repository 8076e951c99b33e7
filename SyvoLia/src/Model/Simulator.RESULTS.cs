namespace SyvoLia.Baseclasses
{
    public partial class Simulator
    {
        public const double SecondsPerDay = 86400.0;
    }
}
