namespace SyvoLia.Baseclasses
{
    public partial class SectionData
    {
        /// <summary>
        /// Places copies of the location along the section, one every meterInterval metres from its start.
        /// </summary>
        public void CreateStationsAtEvenIntervals(LayoutData layout, LocationData loc, double meterInterval)
        {
            layout.CreateStationsAtEvenIntervals(this, GetStartpoint(), AbsoluteLength / Length, loc, meterInterval);
        }
    }
}
