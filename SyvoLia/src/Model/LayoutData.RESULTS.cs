using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class LayoutData
    {
        public List<ActivityTypeInfo> UniqueActivityTypesPerformed;
        public StatisticsList StatisticDateStatistics;
        public List<ValueInfo> StatisticsBlastsPerPeriod;
        public List<ActiveFacesAtReportPeriodInfo> ActiveFacesAtEndOfReportPeriods;
        private List<Guid> possibleDestinationIDs;
        private List<Guid> removedDestinationIDs;

        /// <summary>
        /// The locations the run could send rock to.
        /// </summary>
        public List<LocationData> PossibleDestinationsAfterSimulationRun
        {
            get { return FindLocations(possibleDestinationIDs); }
        }

        /// <summary>
        /// The process locations the run took out of its destinations.
        /// </summary>
        public List<LocationData> RemovedPossibleDestinations
        {
            get { return FindLocations(removedDestinationIDs); }
        }

        private List<LocationData> FindLocations(List<Guid> ids)
        {
            return ids == null ? null : ids.ConvertAll<LocationData>(FindLocation).FindAll(l => l != null);
        }

        public List<LocationData> FindLocations(LocationEnum type)
        {
            return Locations.FindAll(l => type == LocationEnum.LocationAll || l.LocationSpecificType == type);
        }

        public List<LocationData> FindLocations(params LocationEnum[] types)
        {
            return Locations.FindAll(l => Array.IndexOf(types, LocationEnum.LocationAll) >= 0 || Array.IndexOf(types, l.LocationSpecificType) >= 0);
        }

        /// <summary>
        /// The development sections; the run works and counts each of them as a whole.
        /// </summary>
        public List<SectionData> FindDevelopmentSections()
        {
            return Sections.FindAll(s => s.DevelopmentSection);
        }

        public List<SectionData> GetSegmentsAsFlatList()
        {
            return new List<SectionData>(Sections);
        }

        public SectionData FindSection(string name)
        {
            return Sections.Find(s => s.Name == name);
        }

        public SectionData FindSubSection(Guid id)
        {
            return Sections.Find(s => s.GUID == id);
        }

        /// <summary>
        /// The areas of the locations, each once and in order.
        /// </summary>
        public List<int> GetUniqueAreas()
        {
            SortedSet<int> areas = new SortedSet<int>();
            foreach (LocationData loc in Locations)
                areas.Add(loc.Area);
            return new List<int>(areas);
        }

        /// <summary>
        /// Takes the figures of the run's layout, its locations and its sections into this layout,
        /// matched by id.
        /// </summary>
        public void CopyStatisticsFromSimulation(MineLayout ml)
        {
            StatisticDateStatistics = ml.StatisticDateStatistics;
            // The run's layout keeps these two lists into its next run, so the results take copies.
            StatisticsBlastsPerPeriod = ml.StatisticsBlastsPerPeriod == null ? null : new List<ValueInfo>(ml.StatisticsBlastsPerPeriod);
            ActiveFacesAtEndOfReportPeriods = ml.ActiveFacesAtEndOfReportPeriods == null ? null : new List<ActiveFacesAtReportPeriodInfo>(ml.ActiveFacesAtEndOfReportPeriods);
            UniqueActivityTypesPerformed = new List<ActivityTypeInfo>(MineLayout.UniqueActivityTypesPerformed);
            possibleDestinationIDs = ml.PossibleDestinations == null ? null : ml.PossibleDestinations.ConvertAll<Guid>(DataID);
            removedDestinationIDs = ml.RemovedProcessLocations == null ? null : ml.RemovedProcessLocations.ConvertAll<Guid>(DataID);
            foreach (BaseLocation loc in ml.GetAllStations())
            {
                LocationData ld = loc is MineLocation ? FindLocation(DataID((MineLocation)loc)) : null;
                if (ld != null)
                    ld.CopyStatisticsFromSimLocation((MineLocation)loc);
            }
            foreach (MineSection sec in ml.GetAllSectionsWithoutRoute())
            {
                SectionData sd = sec.TheSectionData != null ? Sections.Find(s => s.GUID == sec.TheSectionData.GUID) : null;
                if (sd != null)
                    sd.CopyStatisticsFromSimSection(sec);
            }
        }

        private static Guid DataID(MineLocation loc)
        {
            return loc.LocationData != null ? loc.LocationData.ID : Guid.Empty;
        }
    }
}
