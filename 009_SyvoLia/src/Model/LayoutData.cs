using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The layout of a model as edited: its locations and sections.
    /// </summary>
    [Serializable]
    public partial class LayoutData
    {
        /// <summary>
        /// Whether a saved layout carries the results of the last run.
        /// </summary>
        public static bool SaveOutputData = true;

        public List<LocationData> Locations = new List<LocationData>();
        public List<SectionData> Sections = new List<SectionData>();

        public int SectionCount
        {
            get { return Sections.Count; }
        }

        public List<SectionData> GetSectionList()
        {
            return Sections;
        }

        public List<LocationData> GetLocations()
        {
            return Locations;
        }

        public LocationData FindLocation(Guid id)
        {
            return Locations.Find(l => l.ID == id);
        }
    }
}
