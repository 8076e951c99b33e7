using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class LayoutData
    {
        /// <summary>
        /// The development sections an activity is under way in.
        /// </summary>
        public List<SectionData> GetActiveHeadings()
        {
            return Sections.FindAll(s => s.DevelopmentSection && s.CurrentActivity != null);
        }

        /// <summary>
        /// The locations a vehicle may be sent to wait at: workshops and meeting locations.
        /// </summary>
        public List<LocationData> GetIdleLocations()
        {
            return Locations.FindAll(l => l.Type == BaseLocation.LocationTypeEnum.WorkShop || l.Type == BaseLocation.LocationTypeEnum.MeetingLocation);
        }
    }
}
