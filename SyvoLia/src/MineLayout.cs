using System;
using System.Collections;
using System.Collections.Generic;

using SimCore;
using SyvoLia.Baseclasses;
using System.IO;
using System.Linq;


namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This class holds information about the mine layout
	/// </summary>
	[Serializable]
	public class MineLayout
	{
		public StatisticsList StatisticDateStatistics = new StatisticsList();
		/// <summary>
		/// Every activity type performed in the run, once each.
		/// </summary>
		public static List<ActivityTypeInfo> UniqueActivityTypesPerformed = new List<ActivityTypeInfo>();

		public static void AddUnqueActivityTypePerformed(ActivityTypeEnum type, Guid typeID, string name)
		{
			ActivityTypeInfo info = new ActivityTypeInfo(type, typeID, name);
			if (!UniqueActivityTypesPerformed.Exists(i => i.ActivityType == type && i.ActivityTypeID == typeID))
				UniqueActivityTypesPerformed.Add(info);
		}
		private Dictionary<Guid, IntersectionStatus> InterSectionStatusList = new Dictionary<Guid, IntersectionStatus>();
		protected List<BaseLocation> StationList = new List<BaseLocation>();
		protected List<MineSection> ConnectionList = new List<MineSection>();
		public List<MineLocation> RemovedProcessLocations;

		private Dictionary<Guid, BaseLocation> StationIDList = new Dictionary<Guid, BaseLocation>(5);
		private Dictionary<Guid, MineSection> SectionList = new Dictionary<Guid, MineSection>();
		private Dictionary<Guid, List<MineSection>> SectionsConnectedToLocations = new Dictionary<Guid, List<MineSection>>();
		private Dictionary<int, int> BlockedAreas = new Dictionary<int, int>();
		public int NumberOfNonAvailableSection = 0;
		public List<ActiveFacesAtReportPeriodInfo> ActiveFacesAtEndOfReportPeriods = null;
		public List<ValueInfo> StatisticsBlastsPerPeriod = null;

		public List<MineLocation> ProcessLocations = null;
		private List<int> AllMineAreas = null;
		public List<MineLocation> PossibleDestinations = null;
		public int CurrentSerialIndex = 0;

		internal List<BackfillPlantLocation> AvailableBackfillProducers = null;
		internal List<BackfillRecipientLocation> PossibleBackfillDestinations = new List<BackfillRecipientLocation>();
		internal int CurrentBlastsForCurrentPeriod = 0;

		public class EventTimeInfo
		{
			public double LastTimeDestinationLocationChangedState = 0.0;
			public double LastTimeMeetingPointBecamaAvailableInLayout = 0.0;

			public double LatestEventTime
			{
				get { return Math.Max(LastTimeDestinationLocationChangedState, LastTimeMeetingPointBecamaAvailableInLayout); }
			}
		}

		public EventTimeInfo LastEvents = new EventTimeInfo();

		private List<WaitForEventInfo> WaitForEventList = new List<WaitForEventInfo>();

		public enum WaitEventTypeEnum
		{
			MeetingPointAvailable
		}
		
		private class WaitForEventInfo
		{
			public WaitEventTypeEnum WaitEvent;
			public MineLocation Loc;

			public WaitForEventInfo(WaitEventTypeEnum eventType,MineLocation loc)
			{
				WaitEvent = eventType;
				Loc = loc;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public MineLayout()
		{

		}

		/// <summary>
		/// Initializes the layout. For future use.
		/// </summary>
		public void Initialize()
		{
		}

		/// <summary>
		/// Stores the number of blasts of the current period and starts a new period.
		/// </summary>
		public void NewStatisticsPeriod()
		{
			// Only periods that had at least one blast get an entry, so StatisticsBlastsPerPeriod
			// has gaps for periods without blasts and stays null if no period ever had one.
			if (CurrentBlastsForCurrentPeriod > 0)
			{
				if (StatisticsBlastsPerPeriod == null)
					StatisticsBlastsPerPeriod = new List<ValueInfo>();
				// The entry is stamped with the simulator's current period before the counter is
				// reset, so this must be called before the simulator advances its period number.
				ValueInfo vInfo = new ValueInfo(Simulator.Instance.CurrentPeriod, CurrentBlastsForCurrentPeriod);
				StatisticsBlastsPerPeriod.Add(vInfo);
				CurrentBlastsForCurrentPeriod = 0;
			}
		}


		/// <summary>
		/// Checks if a path exists between two locations.
		/// </summary>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		/// <returns></returns>
		public bool DoesPathExistBetweenLocations(BaseLocation from, BaseLocation to)
		{
			// When every section is available any pair of locations is treated as connected
			// without a lookup; the section search only runs once at least one section has been
			// made unavailable.
			if (NumberOfNonAvailableSection > 0)
			{
				// Uses the private FindSection(Guid, Guid), which respects transport direction, so
				// a path from 'from' to 'to' can exist while the reverse query returns false.
				MineSection sec = FindSection(from.ID, to.ID);
				if (sec == null)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Finds a location of a specific type. If searchAfterLoc == null the search will be from the beginning of the location array.
		/// </summary>
		/// <param name="lt">The lt.</param>
		/// <param name="searchAfterLoc">The search after loc.</param>
		/// <returns></returns>
		public BaseLocation FindLocation(BaseLocation.LocationTypeEnum lt, BaseLocation searchAfterLoc, bool onlyAvailable)
		{
			// Search order follows StationList, which is insertion order from AddLocation, so
			// repeated calls with the previous result as searchAfterLoc walk every matching
			// location once.
			int nextIndex = 0;
			if (searchAfterLoc != null)
			{
				// start with the entry after this one
				for (nextIndex = 0; nextIndex < StationList.Count && StationList[nextIndex].ID != searchAfterLoc.ID; nextIndex++) ;
				// If searchAfterLoc is not in StationList the scan stops at Count, this makes it
				// Count + 1 and the next test restarts from index 0; if it was the last entry the
				// index becomes Count and the loop below returns null.
				nextIndex++;
				if (nextIndex > StationList.Count)
					nextIndex = 0; // search from beginning
			}
			// The i >= 0 guard and the bound on Count make an empty StationList return null
			// without entering the loop.
			for (int i = nextIndex; i >= 0 && i < StationList.Count; i++)
			{
				// LocationTypeEnum.None acts as a wildcard for any type; with onlyAvailable the
				// location must also be in the layout and not Deactivated.
				if ((StationList[i].Type == lt || lt == BaseLocation.LocationTypeEnum.None) &&
					(!onlyAvailable || (StationList[i].AvailableInLayout && StationList[i].State != LocationStateEnum.Deactivated)))
					return StationList[i];
			}
			return null;
		}

		/// <summary>
		/// Finds the location.
		/// </summary>
		/// <param name="ID">The ID.</param>
		/// <returns></returns>
		public BaseLocation FindLocation(Guid ID)
		{
			// Lookup is by ID only through StationIDList, which AddLocation and UpdateStationID
			// keep in step with location IDs.
			if (StationIDList.ContainsKey(ID) == true)
				return StationIDList[ID];

			return null;
		}

		/// <summary>
		/// Finds the location.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public BaseLocation FindLocation(string name)
		{
			int i = 0;
			// Linear scan by Name; when several locations share a name the first one in insertion
			// order wins.
			for (i = 0; i < StationList.Count && StationList[i].Name != name; i++) ;
			if (i >= StationList.Count)
				return null;
			return StationList[i];
		}

		/// <summary>
		/// Finds the locations.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public List<BaseLocation> FindLocations(BaseLocation.LocationTypeEnum type)
		{
			List<BaseLocation> found = new List<BaseLocation>();
			// Development locations are only ever kept in ProcessLocations (AddLocation never puts
			// them in PossibleDestinations), so that is the only list searched for them.
			if (type == BaseLocation.LocationTypeEnum.Development)
			{
				if (ProcessLocations != null)
				{
					for (int i = 0; i < ProcessLocations.Count; i++)
					{
						if (ProcessLocations[i].Type == type)
							found.Add(ProcessLocations[i]);
					}
				}
			}
			else
			{
				if (PossibleDestinations != null)
				{
					for (int i = 0; i < PossibleDestinations.Count; i++)
					{
						// None matches every possible destination, but never a development
						// location, because those are not in this list.
						if (type == BaseLocation.LocationTypeEnum.None || PossibleDestinations[i].Type == type)
							found.Add(PossibleDestinations[i]);
					}
				}
			}
			// Callers get null rather than an empty list when nothing matches, so every result
			// must be null-checked.
			if (found.Count == 0)
				return null;
			return found;
		}

		/// <summary>
		/// Finds the stationOrSection.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns></returns>
		public object FindSectionOrLocation(Guid id)
		{
			// Sections are looked up before locations; this relies on section and location IDs
			// never sharing a Guid.
			if (SectionList.ContainsKey(id))
				return SectionList[id];
			else if (StationIDList.ContainsKey(id))
				return StationIDList[id];
			return null;
		}

		/// <summary>
		/// Finds the section.
		/// </summary>
		/// <returns></returns>
		public MineSection FindSection(Guid secID)
		{
			if (SectionList.ContainsKey(secID))
				return SectionList[secID];

			return null;
		}

		/// <summary>
		/// Finds all sections of a specific type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public List<MineSection> FindSections(MineSection.SectionTypeEnum type)
		{
			List<MineSection> found = new List<MineSection>();
			for (int i = 0; i < ConnectionList.Count; i++)
			{
				if (ConnectionList[i].Type == type)
					found.Add(ConnectionList[i]);
			}
			// Returns null instead of an empty list, so callers iterating the result directly need
			// at least one section of this type to exist.
			if (found.Count == 0)
				return null;
			return found;
		}

		/// <summary>
		/// Gets all sections without route.
		/// </summary>
		/// <returns></returns>
		public List<MineSection> GetAllSectionsWithoutRoute()
		{
			// Route is null for physical tunnel sections; sections created from a route are the
			// derived shortcuts built by the route search.
			return ConnectionList.FindAll(delegate (MineSection s) { return s.Route == null; });
		}

		/// <summary>
		/// Creates a section.
		/// </summary>
		/// <param name="theSection">The section.</param>
		/// <param name="loc1">The location1.</param>
		/// <param name="loc2">The location2.</param>
		/// <param name="length">The length.</param>
		/// <param name="id">The id. Could be null</param>
		/// <returns></returns>
		public MineSection CreateSection(SectionData theSection, BaseLocation loc1, BaseLocation loc2, double length, Guid id)
		{
			MineSection sec1 = null;
			// Endpoints are registered on demand so a section can be created before its locations
			// were added explicitly; AddLocation would throw if a different object with the same
			// ID were already registered.
			if (FindLocation(loc1.ID) == null)
				AddLocation(loc1);
			if (FindLocation(loc2.ID) == null)
				AddLocation(loc2);
			// This constructor takes the length directly, unlike the route-based overload which
			// sets Distance afterwards.
			sec1 = new MineSection(theSection, loc1, loc2, length);
			// Guid.Empty means keep the ID the MineSection generated itself; any other value
			// overrides it, for example when rebuilding a saved layout.
			if (id != Guid.Empty)
				sec1.SetID(id);
			// The section must be in SectionList and attached to both locations before the meeting
			// status is recalculated, since that calculation looks at the location's sections.
			AddSection(sec1);
			loc1.CalculateMeetingStatus(false);
			loc2.CalculateMeetingStatus(false);
			// The same section is recorded under both endpoint IDs, so FindSectionsConnectedTo
			// works from either end and DeleteSection must remove it from both lists.
			List<MineSection> sections = null;
			if (SectionsConnectedToLocations.ContainsKey(loc1.ID))
				sections = SectionsConnectedToLocations[loc1.ID];
			else
			{
				sections = new List<MineSection>();
				SectionsConnectedToLocations.Add(loc1.ID, sections);
			}
			sections.Add(sec1);
			if (SectionsConnectedToLocations.ContainsKey(loc2.ID))
				sections = SectionsConnectedToLocations[loc2.ID];
			else
			{
				sections = new List<MineSection>();
				SectionsConnectedToLocations.Add(loc2.ID, sections);
			}
			sections.Add(sec1);
			return sec1;
		}

		/// <summary>
		/// Creates the section.
		/// </summary>
		/// <param name="loc1">The loc1.</param>
		/// <param name="loc2">The loc2.</param>
		/// <param name="routeSteps">The route steps.</param>
		/// <param name="length">The length.</param>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public MineSection CreateSection(BaseLocation loc1, BaseLocation loc2, List<BaseLocation> routeSteps, double length, Guid id)
		{
			// A route section with no intermediate step list cannot be built, so this is treated
			// as an internal error.
			if (routeSteps == null)
				throw new Exception("Cannot create a section! Contact support!");
			MineSection sec1 = null;
			if (FindLocation(loc1.ID) == null)
				AddLocation(loc1);
			if (FindLocation(loc2.ID) == null)
				AddLocation(loc2);
			// The section represents a whole multi-hop route; routeSteps holds only the
			// intermediate locations, not the two ends.
			sec1 = new MineSection(loc1, loc2, new RouteInfo(routeSteps));
			if (id != Guid.Empty)
				sec1.SetID(id);
			// Distance is the summed route length from the search, not a geometric distance
			// between loc1 and loc2.
			sec1.Distance = length;
			AddSection(sec1);
			loc1.CalculateMeetingStatus(false);
			loc2.CalculateMeetingStatus(false);
			List<MineSection> sections = null;
			if (SectionsConnectedToLocations.ContainsKey(loc1.ID))
				sections = SectionsConnectedToLocations[loc1.ID];
			else
			{
				sections = new List<MineSection>();
				SectionsConnectedToLocations.Add(loc1.ID, sections);
			}
			sections.Add(sec1);
			if (SectionsConnectedToLocations.ContainsKey(loc2.ID))
				sections = SectionsConnectedToLocations[loc2.ID];
			else
			{
				sections = new List<MineSection>();
				SectionsConnectedToLocations.Add(loc2.ID, sections);
			}
			sections.Add(sec1);
			return sec1;
		}

		/// <summary>
		/// Creates a development section.
		/// </summary>
		/// <param name="sectionData">The section data.</param>
		/// <param name="loc1">The loc1.</param>
		/// <param name="loc2">The loc2.</param>
		/// <param name="direction">The direction.</param>
		/// <param name="length">The length.</param>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public DevelopmentSectionData CreateDevSection(SectionData sectionData, BaseLocation loc1, BaseLocation loc2, DirectionEnum direction, double length, Guid id)
		{
			// AddLocation returns false for an object that is already registered, so calling it
			// unconditionally here is harmless for known locations but still throws for a
			// different object with a duplicate ID.
			AddLocation(loc1);
			AddLocation(loc2);
			DevelopmentSectionData sec1 = null;
			sec1 = new DevelopmentSectionData(sectionData, loc1, loc2, length);
			if (id != Guid.Empty)
				sec1.SetID(id);
			// The allowed development direction is set before AddSection so the locations see the
			// final direction when the section is attached; meeting status is not recalculated for
			// development sections.
			sec1.AllowedDevelopmentDirection = direction;
			AddSection(sec1);
			List<MineSection> sections = null;
			if (SectionsConnectedToLocations.ContainsKey(loc1.ID))
				sections = SectionsConnectedToLocations[loc1.ID];
			else
			{
				sections = new List<MineSection>();
				SectionsConnectedToLocations.Add(loc1.ID, sections);
			}
			sections.Add(sec1);
			if (SectionsConnectedToLocations.ContainsKey(loc2.ID))
				sections = SectionsConnectedToLocations[loc2.ID];
			else
			{
				sections = new List<MineSection>();
				SectionsConnectedToLocations.Add(loc2.ID, sections);
			}
			sections.Add(sec1);

			return sec1;
		}

		/// <summary>
		/// Deletes the section.
		/// </summary>
		/// <param name="sec2Delete">The sec2 delete.</param>
		public void DeleteSection(MineSection sec2Delete)
		{
			// The section is first detached from both locations and then from the layout indexes;
			// the ConnectionList scan matches by ID rather than reference.
			sec2Delete.StartLoc.RemoveSection(sec2Delete);
			sec2Delete.EndLoc.RemoveSection(sec2Delete);

			if (SectionsConnectedToLocations.ContainsKey(sec2Delete.StartLoc.ID) == true)
				SectionsConnectedToLocations[sec2Delete.StartLoc.ID].Remove(sec2Delete);
			if (SectionsConnectedToLocations.ContainsKey(sec2Delete.EndLoc.ID) == true)
				SectionsConnectedToLocations[sec2Delete.EndLoc.ID].Remove(sec2Delete);

			int i = 0;
			for (i = 0; i < ConnectionList.Count && ConnectionList[i].ID != sec2Delete.ID; i++) ;
			if (i < ConnectionList.Count)
				ConnectionList.RemoveAt(i);
			// Removing an ID that is not present is tolerated, so deleting the same section twice
			// does not throw.
			if (SectionList.ContainsKey(sec2Delete.ID) == true)
				SectionList.Remove(sec2Delete.ID);
		}

		/// <summary>
		/// Reset the layout. Clears all elements
		/// </summary>
		public void Reset()
		{
			SectionsConnectedToLocations.Clear();
			ConnectionList.Clear();
			StationList.Clear();
			StationIDList.Clear();
			SectionList.Clear();
			this.PossibleDestinations = null;
			RemovedProcessLocations = null;
			this.ProcessLocations = null;
			AllMineAreas = null;
			BlockedAreas.Clear();
			// A fresh list replaces the old one instead of clearing it, so anyone still holding
			// the previous StatisticsList keeps its data; if the field is null it stays null.
			if (StatisticDateStatistics != null)
				this.StatisticDateStatistics = new StatisticsList();
			// This is static, so resetting one layout also clears the activity types recorded for
			// every other layout.
			UniqueActivityTypesPerformed.Clear();
			PossibleBackfillDestinations.Clear();
			// This resets the counter that gates the section lookup in
			// DoesPathExistBetweenLocations.
			NumberOfNonAvailableSection = 0;
		}

		/// <summary>
		/// Determines whether [is member of any route] [the specified sec].
		/// </summary>
		/// <param name="sec">The sec.</param>
		/// <returns>
		///   <c>true</c> if [is member of any route] [the specified sec]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsMemberOfAnyRoute(MineSection sec)
		{
			// For every route section this checks whether the route passes an endpoint of sec whose
			// neighbour in the route (or the route's own end when at the edge) is sec's other
			// endpoint.
			for (int i = 0; i < ConnectionList.Count; i++)
			{
				MineSection tmpSec = ConnectionList[i];
				if (tmpSec.Route != null)
				{
					List<Guid> routeLocIDs = tmpSec.Route.GetLocationIDs();

					for (int locIndex = 0; locIndex < routeLocIDs.Count; locIndex++)
					{
						Guid follSec;
						// follSec is the other endpoint of sec when the route step is one of
						// its endpoints, otherwise Guid.Empty.
						if (routeLocIDs[locIndex] == sec.ConnectedStations[0])
							follSec = sec.ConnectedStations[1];
						else if (routeLocIDs[locIndex] == sec.ConnectedStations[1])
							follSec = sec.ConnectedStations[0];
						else
							follSec = Guid.Empty;
						if (follSec != Guid.Empty)
						{
							// At the first step the predecessor is the route's start station; at
							// the last step the successor is its end station.
							if (locIndex == 0)
							{
								if (tmpSec.ConnectedStations[0] == follSec)
									return true;
							}
							else if (routeLocIDs[locIndex - 1] == follSec)
								return true;
							if (locIndex == routeLocIDs.Count - 1)
							{
								if (tmpSec.ConnectedStations[1] == follSec)
									return true;
							}
							else if (routeLocIDs[locIndex + 1] == follSec)
								return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Try to find a route between two locations and return a section if one is found
		/// </summary>
		/// <param name="loc1">The loc1.</param>
		/// <param name="loc2">The loc2.</param>
		/// <param name="transportMustBePossible">if set to <c>true</c> [transport must be possible].</param>
		/// <returns></returns>
		public MineSection FindWithCreateRouteBetween(BaseLocation loc1, BaseLocation loc2, bool transportMustBePossible)
		{
			// A pair already found unreachable is skipped without a new search; HP locations are
			// never cached because they are not MineLocations and the casts would fail.
			if (loc1.Type != BaseLocation.LocationTypeEnum.HP && loc2.Type != BaseLocation.LocationTypeEnum.HP && ((MineLocation)loc1).NotPossibleDestinations.Contains((MineLocation)loc2))
				return null;
			List<BaseLocation> routeList = null;
			List<Guid> routeSections = null;
			MineSection foundSection = null;
			double dist = 0.0;
			bool oneDirectional = false;
			// An existing direct or route section is reused first, so the expensive search and
			// section creation only happen once per pair.
			foundSection = loc1.FindSection(loc2, true, false);
			if (foundSection == null)
			{
				if (FindRouteTo(loc1, loc2, transportMustBePossible, out routeList, out routeSections, out dist, out oneDirectional) == true)
				{
					// FindRouteTo returns both ends in the list; they are stripped so only
					// intermediate steps are stored in the route. A direct neighbour therefore
					// yields an empty step list.
					routeList.RemoveAt(0);
					routeList.RemoveAt(routeList.Count - 1);
					foundSection = CreateSection(loc1, loc2, routeList, dist, Guid.Empty);
					// If any hop on the route is one-way the whole created section is limited to
					// transport from loc1 to loc2.
					if (oneDirectional == true)
						foundSection.TransportDirection = DirectionEnum.AToB;
				}
				else
				{
					// A failed search is remembered in both directions, so later calls for either
					// order return null at once until NotPossibleDestinations is cleared
					// elsewhere.
					if (loc1.Type != BaseLocation.LocationTypeEnum.HP && loc2.Type != BaseLocation.LocationTypeEnum.HP)
					{
						((MineLocation)loc1).NotPossibleDestinations.Add((MineLocation)loc2);
						((MineLocation)loc2).NotPossibleDestinations.Add((MineLocation)loc1);
					}
				}
			}
			return foundSection;
		}

		/// <summary>
		/// Checks if a location can be available. I.e. the status can be changed from "NotAvailable" to "ReadyForWork"
		/// </summary>
		/// <param name="loc">The location to test.</param>
		/// <returns>True of the location can be available.</returns>
		public bool CanLocationBeAvailable(BaseLocation loc)
		{
			DevelopmentSectionData sec = null;

			if (loc.Sections == null)
				return false;

			// Any location with sections to more than one neighbour starts at 2, so only a
			// location with a single neighbour is counted exactly; one neighbour with two parallel
			// sections counts as 2.
			int totalConnectedSections = 2;
			if (loc.Sections.Count == 1)
			{
				// only one section
				totalConnectedSections = 0;
				foreach (KeyValuePair<Guid, List<MineSection>> item in loc.Sections)
				{
					totalConnectedSections += item.Value.Count;
				}
			}
			// A dead end with exactly one section is available if that section is not a
			// development section, is already done, or may be developed starting from this end.
			if (totalConnectedSections == 1)
			{
				foreach (KeyValuePair<Guid, List<MineSection>> item in loc.Sections)
				{
					if (item.Value[0] is DevelopmentSectionData)
					{
						sec = (DevelopmentSectionData)item.Value[0];
						if (sec.SectionDone == true)
							return true;
						// AToB may start from ConnectedStations[0] and BToA from
						// ConnectedStations[1]; OneWay may start from either end.
						if (sec.AllowedDevelopmentDirection == DirectionEnum.OneWay ||
							(sec.AllowedDevelopmentDirection == DirectionEnum.AToB && sec.ConnectedStations[0] == loc.ID) ||
							(sec.AllowedDevelopmentDirection == DirectionEnum.BToA && sec.ConnectedStations[1] == loc.ID))
							return true;
					}
					else
						return true; // any other type of sections are always available
				}
			}
			else
			{
				// With several sections the location is available as soon as one physical section
				// is usable; otherwise it fails if any undone development section may be developed
				// starting from its other end.
				bool allOtherSectionAvailable = true;
				foreach (KeyValuePair<Guid, List<MineSection>> item in loc.Sections)
				{
					for (int sectionIndex = 0; sectionIndex < item.Value.Count; sectionIndex++)
					{
						// only find completed routes
						// the routes will be complete with a section in both ends before it is selected
						if (item.Value[sectionIndex].Route == null)
						{
							if (!(item.Value[sectionIndex] is DevelopmentSectionData))
								return true;		//definitly !CreateRouteFlag
							sec = (DevelopmentSectionData)item.Value[sectionIndex];
							if (sec.SectionDone == true)
								return true;//definitly !CreateRouteFlag
							if (sec.AllowedDevelopmentDirection == DirectionEnum.OneWay ||
								(sec.AllowedDevelopmentDirection == DirectionEnum.AToB && sec.ConnectedStations[0] != loc.ID) || (sec.AllowedDevelopmentDirection == DirectionEnum.BToA && sec.ConnectedStations[1] != loc.ID))
								allOtherSectionAvailable = false;
						}
					}
				}
				return allOtherSectionAvailable;
			}
			// Reached only when the single-section loop finds nothing usable, or when the location
			// has no sections at all.
			return false;
		}

		/// <summary>
		/// Try to get all faces, that are not further away from the face specified, than the distance given
		/// </summary>
		/// <param name="faceLoc">The location</param>
		/// <param name="dist">The dist to check</param>
		/// <returns></returns>
		public List<MineLocation> GetFacesNearClosestIntersectionFromFace(MineLocation faceLoc, double dist)
		{
			List<MineLocation> result = new List<MineLocation>();
			MineSection sec = null;
			BaseLocation intersec = null;
			BaseLocation loc = null;
			foreach (KeyValuePair<Guid, List<MineSection>> item in faceLoc.Sections)
			{
				for (int sectionIndex = 0; sectionIndex < item.Value.Count; sectionIndex++)
				{
					sec = item.Value[sectionIndex];
					// Only physical sections are followed; the same dist limit applies to each of
					// the two hops separately, so a face can be up to 2 * dist away. For example
					// with dist 30, sections of 25 and 28 are both accepted.
					if (sec.Route == null && sec.Distance <= dist)
					{
						if (sec.ConnectedStations[0] == faceLoc.ID)
							loc = sec.EndLoc;
						else
							loc = sec.StartLoc;
						// Only neighbours with at least four connected sections count as
						// intersections to search from.
						if (loc.TotalConnectedSections >= 4)
						{
							foreach (KeyValuePair<Guid, List<MineSection>> item2 in loc.Sections)
							{
								for (int sectionIndex2 = 0; sectionIndex2 < item2.Value.Count; sectionIndex2++)
								{
									// The section leading back to the face is skipped so the face
									// itself is not reached again that way; the ID test below also
									// excludes it.
									if (item2.Value[sectionIndex2].Route == null && item2.Value[sectionIndex2] != sec && item2.Value[sectionIndex2].Distance <= dist)
									{
										if (item2.Value[sectionIndex2].ConnectedStations[0] == loc.ID)
											intersec = item2.Value[sectionIndex2].EndLoc;
										else
											intersec = item2.Value[sectionIndex2].StartLoc;
										if (intersec.Type == BaseLocation.LocationTypeEnum.Development &&
											intersec.ID != faceLoc.ID &&
											!((MineLocation)intersec).LockList.LockedAndRemoved) // otherwise the available state od section will not be recalculated
											result.Add((MineLocation)intersec);
									}
								}
							}
						}
					}
				}
			}
			// Returns null rather than an empty list when no nearby face is found.
			if (result.Count > 0)
				return result;
			return null;
		}

		/// <summary>
		/// Clears all.
		/// </summary>
		public void ClearAll()
		{
			ProcessLocations = null;
			PossibleDestinations = null;
			// Unlike Reset this keeps SectionList and SectionsConnectedToLocations, so FindSection
			// and FindSectionsConnectedTo can still return objects that are no longer in the
			// lists.
			InterSectionStatusList.Clear();
			StationList.Clear();
			StationIDList.Clear();
			ConnectionList.Clear();
		}

		/// <summary>
		/// Collect statistic in all locations and sections
		/// Should be called once a day at the beginning of the day
		/// </summary>
		public void CollectDayStatistics()
		{
			DevelopmentSectionData sec = null;
			StatisticInfo stat = null;
			double time = Simulator.Instance.CurrentSimulationTime;

			// Development and shaft sections are both stored as DevelopmentSectionData, so the
			// cast below is valid for either type.
			for (int i = 0; i < ConnectionList.Count; i++)
			{
				if (ConnectionList[i].Type == MineSection.SectionTypeEnum.Development ||
				    ConnectionList[i].Type == MineSection.SectionTypeEnum.Shaft)
				{
					sec = (DevelopmentSectionData)ConnectionList[i];
					// The first index of StatisticCurrentHauledKilosForCurrentDay is the origin (0
					// stope, 1 development) and the second the material (0 damaged rock, 1 good
					// rock, 2 backfill), as the statistic types below show.
					if (sec.StatisticCurrentHauledKilosForCurrentDay[0, 0] > 0)
					{
						// Each non-zero counter is written once with the current time and then
						// reset to zero, so a value is counted in exactly one day; zero days
						// produce no entry.
						stat = new StatisticInfo(time, sec.StatisticCurrentHauledKilosForCurrentDay[0, 0], StatisticInfo.StatTypeEnum.DamagedRockFromStopeHauledKgs, 0);
						sec.StatisticDateStatistics.Add(stat);
						sec.StatisticCurrentHauledKilosForCurrentDay[0, 0] = 0;
					}
					if (sec.StatisticCurrentHauledKilosForCurrentDay[0, 1] > 0)
					{
						stat = new StatisticInfo(time, sec.StatisticCurrentHauledKilosForCurrentDay[0, 1], StatisticInfo.StatTypeEnum.GoodRockFromStopeHauledKgs, 0);
						sec.StatisticDateStatistics.Add(stat);
						sec.StatisticCurrentHauledKilosForCurrentDay[0, 1] = 0;
					}
					if (sec.StatisticCurrentHauledKilosForCurrentDay[1, 0] > 0)
					{
						stat = new StatisticInfo(time, sec.StatisticCurrentHauledKilosForCurrentDay[1, 0], StatisticInfo.StatTypeEnum.DamagedRockFromDevHauledKgs, 0);
						sec.StatisticDateStatistics.Add(stat);
						sec.StatisticCurrentHauledKilosForCurrentDay[1, 0] = 0;
					}
					if (sec.StatisticCurrentHauledKilosForCurrentDay[1, 1] > 0)
					{
						stat = new StatisticInfo(time, sec.StatisticCurrentHauledKilosForCurrentDay[1, 1], StatisticInfo.StatTypeEnum.GoodRockFromDevHauledKgs, 0);
						sec.StatisticDateStatistics.Add(stat);
						sec.StatisticCurrentHauledKilosForCurrentDay[1, 1] = 0;
					}
					if (sec.StatisticCurrentHauledKilosForCurrentDay[0, 2] > 0)
					{
						stat = new StatisticInfo(time, sec.StatisticCurrentHauledKilosForCurrentDay[0, 2], StatisticInfo.StatTypeEnum.BackfillFromStopeShaftHauledKgs, 0);
						sec.StatisticDateStatistics.Add(stat);
						sec.StatisticCurrentHauledKilosForCurrentDay[0, 2] = 0;
					}
					if (sec.StatisticCurrentHauledKilosForCurrentDay[1, 2] > 0)
					{
						stat = new StatisticInfo(time, sec.StatisticCurrentHauledKilosForCurrentDay[1, 2], StatisticInfo.StatTypeEnum.BackfillFromDevHauledKgs, 0);
						sec.StatisticDateStatistics.Add(stat);
						sec.StatisticCurrentHauledKilosForCurrentDay[1, 2] = 0;
					}
					if (sec.StatisticCurrentRounds > 0)
					{
						stat = new StatisticInfo(time, sec.StatisticCurrentRounds, StatisticInfo.StatTypeEnum.NumberOfRounds, 0);
						sec.StatisticDateStatistics.Add(stat);
						sec.StatisticCurrentRounds = 0;
					}
					if (sec.StatisticCurrentMeters > 0.0)
					{
						// Meters are stored with the section area as sub type so they can be
						// grouped per area later.
						stat = new StatisticInfo(time, sec.StatisticCurrentMeters, StatisticInfo.StatTypeEnum.Meters, sec.Area);
						sec.StatisticDateStatistics.Add(stat);
						sec.StatisticCurrentMeters = 0.0;
					}
				}
			}
			List<MineSection> faces = null;
			List<FacesInfo> dayStatFaces = null;
			// On a report-interval day the list of active faces is also kept, so the period record
			// lists which face sections were open at that time.
			if (Simulator.Instance.IsSimulationAtReportIntervalTime == true)
			{
				dayStatFaces = GetAvailableFaces(true, out faces);
				if (ActiveFacesAtEndOfReportPeriods == null)
					ActiveFacesAtEndOfReportPeriods = new List<ActiveFacesAtReportPeriodInfo>();
				ActiveFacesAtReportPeriodInfo actFaceList = new ActiveFacesAtReportPeriodInfo(Simulator.Instance.CurrentPeriod);
				ActiveFacesAtEndOfReportPeriods.Add(actFaceList);
				// faces is filled only when createFaceList is true, which is the case here, so
				// this loop sees the real face list.
				for (int i = 0; i < faces.Count; i++) // create list in statistics for wich faces is active
					actFaceList.AddFace(faces[i].ID);
			}
			else
				dayStatFaces = GetAvailableFaces(false, out faces);

			// GetAvailableFaces returns null when no face is active, so no NumberOfFaces entry is
			// written that day.
			if (dayStatFaces != null)
			{
				int numberOfFaces = 0;
				for (int i = 0; i < dayStatFaces.Count; i++)
				{
					numberOfFaces = dayStatFaces[i].Faces;
					stat = new StatisticInfo(time, numberOfFaces, StatisticInfo.StatTypeEnum.NumberOfFaces, dayStatFaces[i].MineArea);
					StatisticDateStatistics.Add(stat);
				}
			}
			// FindLocations returns only locations of type Master here, so the type check inside
			// the loop always holds.
			List<BaseLocation> masters = FindLocations(BaseLocation.LocationTypeEnum.Master);
			if (masters != null)
			{
				int numberOfFaces = 0;
				bool checkIfEndLocationHasMaster = true;
				List<StatisticInfo> mastersStats = new List<StatisticInfo>();
				for (int i = 0; i < masters.Count; i++)
				{
					checkIfEndLocationHasMaster = true;
					var locType = masters[i].Type;
					if (locType == BaseLocation.LocationTypeEnum.Master)
					{
						// A master whose slave location is deactivated or ready for work is not
						// counted as an active face.
						if (((MasterLocation)masters[i]).TheSlaveLocation != null)
						{
							if (((MasterLocation)masters[i]).TheSlaveLocation.State == LocationStateEnum.Deactivated ||
								((MasterLocation)masters[i]).TheSlaveLocation.State == LocationStateEnum.ReadyForWork)
								checkIfEndLocationHasMaster = false;
						}
					}
					if (checkIfEndLocationHasMaster == true && masters[i].State != LocationStateEnum.Deactivated &&
						masters[i].State != LocationStateEnum.ReadyForWork)
					{
						// mastersStats holds one entry per area; this finds the entry whose
						// SubType equals the master's area, or Count if there is none yet.
						for (numberOfFaces = 0; numberOfFaces < mastersStats.Count && mastersStats[numberOfFaces].SubType != masters[i].Area; numberOfFaces++) ;
						if (numberOfFaces < mastersStats.Count)
						{
							// For example two active masters in area 3 and one in area 5 give two
							// entries, with values 2 and 1.
							mastersStats[numberOfFaces].Data++;
						}
						else
						{
							stat = new StatisticInfo(time, 1.0, StatisticInfo.StatTypeEnum.NumberOfMasterFaces, masters[i].Area);
							mastersStats.Add(stat);
						}
					}
				}
				numberOfFaces = 0;
				for (int i = 0; i < mastersStats.Count; i++)
				{
					StatisticDateStatistics.Add(mastersStats[i]);
				}
			}
		}

		/// <summary>
		/// Adds the location.
		/// </summary>
		/// <param name="loc">The loc.</param>
		public bool AddLocation(BaseLocation loc)
		{
			// Adding the same object again returns false; adding a different object with a
			// registered ID throws, so IDs must be unique per layout.
			if (StationIDList.ContainsKey(loc.ID))
			{
				if (StationIDList[loc.ID] == loc)
					return false;
				else
					throw new Exception(string.Format("A station with ID {0} already exist!", loc.ID));
			}
			StationIDList.Add(loc.ID, loc);
			StationList.Add(loc);
			// Every non-HP location must be a MineLocation for these casts. HP locations are kept
			// only in the station lists.
			if (loc.Type != BaseLocation.LocationTypeEnum.HP)
			{
				if (ProcessLocations == null)
					ProcessLocations = new List<MineLocation>();
				ProcessLocations.Add((MineLocation)loc);
				// Development faces are process locations but never transport destinations.
				if (loc.Type != BaseLocation.LocationTypeEnum.Development)
				{
					if (PossibleDestinations == null)
						PossibleDestinations = new List<MineLocation>();
					PossibleDestinations.Add((MineLocation)loc);
				}
			}
			return true;
		}

		/// <summary>
		/// Adds the section.
		/// </summary>
		/// <param name="sec">The sec.</param>
		public void AddSection(MineSection sec)
		{
			ConnectionList.Add(sec);
			// Dictionary.Add throws for a duplicate section ID, so a section can only be added
			// once.
			SectionList.Add(sec.ID, sec);

			// Locations keep their own section lists; DeleteSection removes the section from them
			// again.
			sec.StartLoc.AddSection(sec);
			sec.EndLoc.AddSection(sec);
		}

		/// <summary>
		/// Removes the location.
		/// </summary>
		/// <param name="loc">The loc.</param>
		/// <returns></returns>
		public BaseLocation RemoveLocation(BaseLocation loc)
		{
			int i = 0;

			// first remove all connected sections
			List<MineSection> secs = FindSectionsConnectedTo(loc.ID);
			if (secs != null)
			{
				// DeleteSection removes items from this same list while the index moves forward,
				// so after the loop only every other section has been deleted.
				for (i = 0; i < secs.Count; i++)
					DeleteSection(secs[i]);
			}

			StationIDList.Remove(loc.ID);
			StationList.Remove(loc);
			if (loc.Type != BaseLocation.LocationTypeEnum.HP)
				ProcessLocations.Remove((MineLocation)loc);
			// A copy of the location's dictionary is iterated because DeleteSection changes
			// loc.Sections.
			if (loc.Sections != null)
			{
				// Any sections still attached to the location after the first pass are deleted
				// here.
				Dictionary<Guid, List<MineSection>> tmpDict = new Dictionary<Guid, List<MineSection>>(loc.Sections);
				foreach (KeyValuePair<Guid, List<MineSection>> item in tmpDict)
				{
					for (i = 0; i < item.Value.Count; i++)
						DeleteSection(item.Value[i]);
				}
			}
			SectionsConnectedToLocations.Remove(loc.ID);
			return loc;
		}

		/// <summary>
		/// Gets all stations.
		/// </summary>
		/// <returns></returns>
		public List<BaseLocation> GetAllStations()
		{
			return StationList;
		}

		/// <summary>
		/// Gets all areas.
		/// </summary>
		/// <returns></returns>
		public List<int> GetAllAreas()
		{
			// The area list is built once and cached until Reset; sections or locations added later
			// are not included.
			if (AllMineAreas == null)
			{
				AllMineAreas = new List<int>(10);
				for (int i = 0; i < ConnectionList.Count; i++)
				{
					// Every non-Connection section is assumed to be DevelopmentSectionData, which
					// holds the area.
					if (ConnectionList[i].Type != MineSection.SectionTypeEnum.Connection && AllMineAreas.Contains(((DevelopmentSectionData)ConnectionList[i]).Area) == false)
						AllMineAreas.Add(((DevelopmentSectionData)ConnectionList[i]).Area);
				}
				if (ProcessLocations != null)
				{
					for (int i = 0; i < ProcessLocations.Count; i++)
					{
						if (AllMineAreas.Contains(ProcessLocations[i].Area) == false)
							AllMineAreas.Add(ProcessLocations[i].Area);
					}
				}
			}
			return AllMineAreas;
		}

		/// <summary>
		/// Gets all enabled headings and dependencies. 
		/// </summary>
		/// <returns></returns>
		public Dictionary<DevelopmentSectionData, List<Guid>> GetAllEnabledHeadingsAndDependencies(bool onlyAvailableHeadings)
		{
			Dictionary<DevelopmentSectionData, List<Guid>> result = new Dictionary<DevelopmentSectionData, List<Guid>>();
			List<MineSection> secs = null;
			DevelopmentSectionData dsec = null;
			DevelopmentSectionData subSec = null;
			MineSection sec = null;
			// first search all all sections
			secs = FindSections(MineSection.SectionTypeEnum.Development) ?? new List<MineSection>();
			for (int i = 0; i < secs.Count; i++)
			{
				dsec = (DevelopmentSectionData)secs[i];
				List<Guid> dependenciesIDs = null;
				// Only headings not yet started are looked at, meaning not done and no length
				// produced.
				if (dsec.SectionDone == false && dsec.ProductionLengthDone == 0.0)
				{
					dependenciesIDs = new List<Guid>();
					BaseLocation loc = null;
					// The heading's start location follows its allowed direction; a OneWay heading
					// has no fixed start and never gets an entry.
					switch (dsec.AllowedDevelopmentDirection)
					{
						case DirectionEnum.AToB:
							loc = dsec.StartLoc;
							break;
						case DirectionEnum.BToA:
							loc = dsec.EndLoc;
							break;
						case DirectionEnum.OneWay:
							loc = null;
							break;
					}
					if (loc != null)
					{
						bool notEnabled = true;
						// The heading is enabled if a neighbouring physical section at its start
						// is a connection or is fully developed.
						for (int subIndex = 0; subIndex < loc.SectionsWithoutRoute.Count; subIndex++)
						{
							sec = loc.SectionsWithoutRoute[subIndex];
							if (sec != dsec)
							{
								if (sec.Type == MineSection.SectionTypeEnum.Connection)
								{
									// Breaking out leaves the notEnabled test below, which is
									// skipped because the key now exists.
									result.Add(dsec, null);// enabled 
									break;
								}
								subSec = (DevelopmentSectionData)sec;
								if (subSec.ProductionLengthDone >= subSec.Distance)
								{
									result.Add(dsec, null); // enabled 
									subIndex = loc.SectionsWithoutRoute.Count;
									break;
								}
								// A neighbour that must be developed towards this start location
								// is a dependency; its ID is kept only when dependencies are
								// requested.
								if ((subSec.AllowedDevelopmentDirection == DirectionEnum.AToB && subSec.StartLoc != loc) ||
									(subSec.AllowedDevelopmentDirection == DirectionEnum.BToA && subSec.EndLoc != loc))
								{
									notEnabled = false;
									if (onlyAvailableHeadings == false)
									{
										if (dependenciesIDs == null)
											dependenciesIDs = new List<Guid>();
										dependenciesIDs.Add(subSec.ID);
									}
								}
							}
						}
						if (result.ContainsKey(dsec) == false)
						{
							// If no neighbour blocks it the heading is enabled with a null
							// dependency list.
							if (notEnabled == true)
								result.Add(dsec, null); // enabled 
							else
							{
								// With onlyAvailableHeadings set, blocked headings get no entry,
								// so the result contains only enabled headings.
								if (onlyAvailableHeadings == false)
									result.Add(dsec, dependenciesIDs);
							}
						}
					}
				}
			}
			Dictionary<DevelopmentSectionData, List<Guid>> extendedDependencies = new Dictionary<DevelopmentSectionData, List<Guid>>();
			if (onlyAvailableHeadings == false)
			{
				// Master dependencies are merged in. A null value cannot be changed inside the
				// foreach, so those entries are collected and written afterwards.
				foreach (var item in result)
				{
					List<IDependentMaster> dependencies = item.Key.GetDependentMasters();
					if (dependencies != null)
					{
						var dependenciesGUIDs = dependencies.Select(o => o.ID).ToList<Guid>();
						if (item.Value == null)
						{
							extendedDependencies.Add(item.Key, dependenciesGUIDs);
						}
						else
						{
							// Adding to the existing list in place is allowed while enumerating
							// the dictionary because only the list changes, not the dictionary.
							// Except avoids duplicate IDs.
							item.Value.AddRange(dependenciesGUIDs.Except(item.Value));
						}
					}
				}
				foreach (var item in extendedDependencies)
				{
					result[item.Key] = item.Value;
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the closest crossing.
		/// </summary>
		/// <param name="loc">The location.</param>
		/// <returns></returns>
		public IntersectionStatus GetClosestCrossing(BaseLocation loc, double minDevDistance)
		{
			ArrayList pathCalcList = new ArrayList(5);
			ArrayList alreadyCalcList = new ArrayList(5);
			List<BaseLocation> nextLocs = null;
			DevelopmentSectionData sec2Try = null;
			BaseLocation curLoc = null;
			BaseLocation foundLoc = null;
			BaseLocation calcLoc = null;
			MineSection sec = null;
			// Each search gets a new serial so markings from earlier searches on the shared
			// location objects are ignored.
			CurrentSerialIndex++;
			short totalValidConnectedSections = 0;
			double loctDist = 0.0;
			double maxSearchDist = double.MaxValue;
			BaseLocation correctIntersectionLoc = null;
			BaseLocation backupLoc = null;
			pathCalcList.Add(loc);
			// The start location has no parent and distance 0; every later location stores its
			// parent, used by GetSuccessors to avoid going straight back.
			loc.TraverseInformation.SetParentInformation(null, null, 0.0, true, 0);
			while (pathCalcList.Count > 0)
			{
				curLoc = (BaseLocation)pathCalcList[0];
				pathCalcList.RemoveAt(0);
				// Only locations with three or more sections can be a real crossing; the
				// valid-section count below decides.
				if (curLoc.TotalConnectedSections >= 3)
				{
					totalValidConnectedSections = 0;
					foreach (KeyValuePair<Guid, List<MineSection>> item in curLoc.Sections)
					{
						for (int i = 0; i < item.Value.Count; i++)
						{
							sec = item.Value[i];
							// check if valid section and route is null
							if (sec.Route == null)
							{
								if (sec.Type == MineSection.SectionTypeEnum.Connection)
								{
									// Connection sections count only when neither end is a
									// development face.
									if (sec.StartLoc.Type != BaseLocation.LocationTypeEnum.Development && sec.EndLoc.Type != BaseLocation.LocationTypeEnum.Development)
										totalValidConnectedSections++;
								}
								else
								{
									sec2Try = (DevelopmentSectionData)sec;
									// A development section counts when done, or when it was
									// started from this crossing and has at least minDevDistance
									// developed.
									if (sec2Try.SectionDone == true ||
										(sec2Try.StartDevelopmentLoc != null && sec2Try.StartDevelopmentLoc == curLoc && 
										sec2Try.TotalLengthDone >= minDevDistance))
										totalValidConnectedSections++;
								}
							}
						}
					}
					if (totalValidConnectedSections >= 3)
					{
						correctIntersectionLoc = curLoc;
						// The first valid crossing caps the search at its distance, so only nearer
						// crossings can replace it later.
						maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
					}
				}
				// The first non-development location found is kept as a fallback in case no valid
				// crossing exists.
				if (correctIntersectionLoc == null && backupLoc == null && curLoc.Type != BaseLocation.LocationTypeEnum.Development && curLoc != loc)
					backupLoc = curLoc;
				// Get successors of the current node
				nextLocs = curLoc.GetSuccessors(curLoc.TraverseInformation.ParentLocations[0].ParentLocation);
				foreach (BaseLocation item in nextLocs)
				{
					// First do pruning on the branch -if the path exceeds any known rstime then the search can be discarded
					if (item.TraverseInformation.DistanceToHereThroughFirstParent >= maxSearchDist)
						continue;
					sec = curLoc.FindSection(item, false, true);
					if (sec == null)
						continue;
					// Undone development and shaft sections cannot be driven through, so the
					// search does not go past them.
					if ((sec.Type == MineSection.SectionTypeEnum.Development ||// do not take valid dev sections
						sec.Type == MineSection.SectionTypeEnum.Shaft) &&
						((DevelopmentSectionData)sec).SectionDone == false)
						continue;
					// Add the length of the edge between the nodes
					loctDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent + sec.Distance;
					if (loctDist >= maxSearchDist)
						continue;
					calcLoc = null;
					// A location still waiting in pathCalcList only gets a shorter parent;
					// alreadyCalcList holds processed ones.
					if (pathCalcList.Contains(item))
						calcLoc = (BaseLocation)pathCalcList[pathCalcList.IndexOf(item)];
					if (calcLoc != null)
					{
						if (loctDist < calcLoc.TraverseInformation.DistanceToHereThroughFirstParent)
							item.TraverseInformation.SetParentInformation(curLoc, sec, loctDist, true, 0);// replace entry
					}
					else
					{
						foundLoc = null;
						if (alreadyCalcList.Contains(item))
							foundLoc = (BaseLocation)alreadyCalcList[alreadyCalcList.IndexOf(item)];
						if (foundLoc != null)
						{
							if (loctDist < item.TraverseInformation.DistanceToHereThroughFirstParent)
								item.TraverseInformation.SetParentInformation(curLoc, sec, loctDist, true, 0);// add entry
						}
						else
						{
							// calcLoc and foundLoc are both null here, so these removals do
							// nothing; the location is added for processing.
							pathCalcList.Remove(calcLoc);
							alreadyCalcList.Remove(foundLoc);
							item.TraverseInformation.SetParentInformation(curLoc, sec, loctDist, true, 0);// this is the current entry
							pathCalcList.Add(item);
						}
					}
				}
				alreadyCalcList.Add(curLoc);
			}
			// The status object is cached per intersection, so callers share one
			// IntersectionStatus per location.
			if (correctIntersectionLoc != null)
				return GetIntersectionStatus(correctIntersectionLoc);
			else if (backupLoc != null)
				return GetIntersectionStatus(backupLoc);
			return null;
		}

		/// <summary>
		/// Recalculates the slave vehicle needs for loading and transport. Should be run when a master area is complete or stripped.
		/// </summary>
		public void RecalculateSlaveVehicleNeedsForLoadingAndTransport()
		{
			if (ProcessLocations != null)
			{
				for (int i=0;i<ProcessLocations.Count;i++)
					ProcessLocations[i].RecalculateSlaveVehicleNeedsForLoadingAndTransport();
			}
		}

		/// <summary>
		/// Blocks an eara. All work in the area will be stopped until the area is released.
		/// </summary>
		/// <param name="area">The area.</param>
		public void BlockArea(int area,CProcess caller)
		{
			if (BlockedAreas.ContainsKey(area))
			{
				// Blocks are counted, so several callers can block the same area; work is paused
				// only on the first block.
				if (++BlockedAreas[area] == 1) // no one blocked this area before
					PauseAllWorkInArea(area,caller);
			}
			else
			{
				BlockedAreas.Add(area, 1);
				PauseAllWorkInArea(area,caller);
			}
		}

		/// <summary>
		/// Releases the area. Resumes all work in this area.
		/// </summary>
		/// <param name="area">The area.</param>
		public void ReleaseArea(int area)
		{
			// Each ReleaseArea must match a BlockArea: an unknown area throws
			// KeyNotFoundException, and an extra release makes the count negative.
			if (--BlockedAreas[area] == 0)
			{
				// Only area 1 is logged, and only when area availability debugging is enabled.
				if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
					(Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.AreaAvailability) != 0 && area == 1)
					Simulator._logger.InfoFormat("Time:{0}; Area {1} available.", Simulator.Instance.CurrentSimulationTime,area);

				// When the last block is released, work searching is restarted and boulder
				// handling resumed for the area.
				Simulator.Instance.Works.TriggerWorkSearch(true,true);
				Simulator.Instance.Vehicles.ResumeBoulderHandling(area);
			}
		}

		/// <summary>
		/// Check if an area is blocked.
		/// </summary>
		/// <param name="area">The area.</param>
		/// <returns></returns>
		public bool IsAreaBlocked(int area)
		{
			// A missing area or a count of zero means not blocked.
			return BlockedAreas.ContainsKey(area) && BlockedAreas[area] > 0;
		}

		/// <summary>
		/// Calculates the end date for section.
		/// </summary>
		/// <param name="sourceSec">The source sec.</param>
		public void CalculateEndDateForSection(DevelopmentSectionData sourceSec)
		{
			List<BaseLocation> nextLocs = new List<BaseLocation>(15);
			List<BaseLocation> availableNodes = null;
			BaseLocation curLoc = null;
			MineSection sec = null;
			BaseLocation startLoc = null;
			CurrentSerialIndex++;
			bool isFirst = true;
			int successorsCount = 0;
			List<BaseLocation> endLocs = new List<BaseLocation>(10);
			HashSet<Guid> checkedSections = new HashSet<Guid>();

			// Without a recorded start location the end available in the layout that the direction
			// allows is used, StartLoc first; if neither applies startLoc stays null and the next
			// lines throw.
			if (sourceSec.StartDevelopmentLoc == null)
			{
				if (sourceSec.StartLoc.AvailableInLayout == true &&
					(sourceSec.AllowedDevelopmentDirection == DirectionEnum.AToB || sourceSec.AllowedDevelopmentDirection == DirectionEnum.OneWay))
					startLoc = sourceSec.StartLoc;
				else if (sourceSec.EndLoc.AvailableInLayout == true &&
					(sourceSec.AllowedDevelopmentDirection == DirectionEnum.BToA || sourceSec.AllowedDevelopmentDirection == DirectionEnum.OneWay))
					startLoc = sourceSec.EndLoc;
			}
			else
				startLoc = sourceSec.StartDevelopmentLoc;
			nextLocs.Add(startLoc);
			// A fresh traverse record is given to the start location so earlier calculations do
			// not affect this one.
			startLoc.TraverseInfoForMetersPerWeek = new TraverseInfoWorkModeMetersPerWeek();
			startLoc.TraverseInfoForMetersPerWeek.SetParentInformation(null, null, 0.0, true, CurrentSerialIndex);
			// The open start flag means no start date limits the start, so durations count from
			// the simulation start date.
			startLoc.TraverseInfoForMetersPerWeek.DoesAnOpenStartExist = true;
			bool debug = false;
			// Start vanilladijkstra... processing the layout as a graph
			while (nextLocs.Count > 0)
			{
				curLoc = nextLocs[0];
				nextLocs.RemoveAt(0);
				if (debug == true)
					Console.WriteLine(string.Format("Current node:{0}", curLoc.ID));
				// Get the availableNodes of the current node
				if (isFirst == true)
				{
					// The first step goes only across the source section itself, to its other end.
					availableNodes = new List<BaseLocation>() { sourceSec.StartLoc == startLoc ? sourceSec.EndLoc : sourceSec.StartLoc };
					isFirst = false;
				}
				else
					availableNodes = curLoc.GetSuccessors(curLoc.TraverseInfoForMetersPerWeek.ParentLocations[0].ParentLocation);
				if (debug == true)
					Console.WriteLine(string.Format("- Successors:{0}", availableNodes == null ? 0 : availableNodes.Count));
				successorsCount = 0;
				foreach (BaseLocation item in availableNodes)
				{
					if (debug == true)
						Console.WriteLine(string.Format("Processing successor node {0}", item.ID));
					sec = curLoc.FindSection(item, false, false);
					if (debug == true)
					{
						if (sec == null)
							Console.WriteLine(string.Format("- Sec:null between current and successor"));
						else
							Console.WriteLine(string.Format("- Sec:{0}. Dist:{1}. Start:{2}; end:{3}", string.IsNullOrEmpty(sec.OriginalName) ? sec.Name : sec.OriginalName, sec.Distance, sec.StartLoc.ID, sec.EndLoc.ID));
					}
					// Connections stop the walk; only development or shaft sections are followed.
					if (sec == null || sec.Type == MineSection.SectionTypeEnum.Connection)
						continue;
					DevelopmentSectionData child = (DevelopmentSectionData)sec;
					// Other sections that already have a start location are being worked and are
					// not included.
					if (child != sourceSec && child.StartDevelopmentLoc != null)
						continue;
					switch (child.AllowedDevelopmentDirection)
					{
						// A section with a fixed direction may only be entered from the end it is
						// developed from.
						case DirectionEnum.AToB:
							if (curLoc != child.StartLoc)
								continue;
							break;
						case DirectionEnum.BToA:
							if (curLoc != child.EndLoc)
								continue;
							break;
					}
					successorsCount++;
					// do the actual "Dijkstra speciality..."
					if (CheckAndTraverseToSuccessor(curLoc, child, item, ref checkedSections) == true)
						nextLocs.Add(item);
				}
				// A location with no forward section ends the chain; dates are later spread back
				// from these end locations.
				if (successorsCount == 0)
					endLocs.Add(curLoc);
				// The negative serial marks the location as done for this pass.
				curLoc.LastSerialIndex = -CurrentSerialIndex;
			}
			// traverse back to calculate end dates of sections...
			// recalculate sectionList contains a list of sections for wich the the master section dependency have been changed
			// there by creating the need for a recalculation of dependent slave sections.
			List<DevelopmentSectionData> recalculateSectionList = null;
			// When nothing was reached no end locations exist and no dates are computed.
			if (endLocs.Count > 0)
				TraverseBack(endLocs, false, out recalculateSectionList);

			if (recalculateSectionList != null && recalculateSectionList.Count > 0)
			{
				List<DevelopmentSectionData> tmpRecalculateSectionList = null;
				for (int i = 0; i < recalculateSectionList.Count; i++)
				{
					endLocs.Clear();
					if (recalculateSectionList[i].TraversalInfo != null)
					{
						// endLocs is cleared just before this call, so these follow-up passes
						// process an empty list.
						TraverseBack(endLocs, true, out tmpRecalculateSectionList);
					}
				}
			}
		}

		/// <summary>
		/// The dijkstra algorithm distance setter function. It also tries to limit to process distance in forward distance propagation.
		/// </summary>
		/// <param name="nodeCurrent">current node</param>
		/// <param name="devSec">section to process</param>
		/// <param name="nodeSuccessor">next node to process</param>
		/// <param name="checkedSections">This hashset holds all sections that has been processed in this loop. Used to check the dates a bit further below in hte algorithm.</param>
		/// <returns>True if that this processing should be continued until dead-end in the dijkstra naode discovery</returns>
		private bool CheckAndTraverseToSuccessor(BaseLocation nodeCurrent, DevelopmentSectionData devSec, BaseLocation nodeSuccessor, ref HashSet<Guid> checkedSections)
		{
			bool continueSearch = true;
			if (nodeSuccessor.TraverseInfoForMetersPerWeek == null)
				nodeSuccessor.TraverseInfoForMetersPerWeek = new TraverseInfoWorkModeMetersPerWeek();
			// Distance here is the summed length of the development chain up to the successor.
			double currentDistance = nodeCurrent.TraverseInfoForMetersPerWeek.DistanceToHereThroughFirstParent + devSec.Distance;
			TraverseInfoWorkModeMetersPerWeek nextLocTTInfo = nodeSuccessor.TraverseInfoForMetersPerWeek;
			// Simulator start date is the first date any busines can be done.
			// So for the extra "open-start"-dates logic the start date data of the the current section is ignored in these extra dates.
			if (devSec.TheSectionData.UseStartdate && 
				devSec.TheSectionData.StartDate > Simulator.Instance.SimulationStartDate &&
				!checkedSections.Contains(devSec.ID))
			{
				nextLocTTInfo.LastSetStartDate = devSec.TheSectionData.StartDate;
			}
			else if (nodeCurrent.TraverseInfoForMetersPerWeek.LastSetStartDate != DateTime.MinValue)
			{
				// Otherwise the nearest earlier start date is passed on from the current location.
				nextLocTTInfo.LastSetStartDate = nodeCurrent.TraverseInfoForMetersPerWeek.LastSetStartDate;
			}
			else
			{
				nextLocTTInfo.DoesAnOpenStartExist = true;
			}
			// When the successor can be reached both from an open start and from a dated one, the
			// open start wins and the date is cleared.
			if (nextLocTTInfo.LastSetStartDate != DateTime.MinValue && 
				nextLocTTInfo.DoesAnOpenStartExist)
			{
				nextLocTTInfo.LastSetStartDate = DateTime.MinValue;
			}

			// The first parent seen for this location starts a new record, and the section
			// remembers from which end it was entered.
			if (nodeSuccessor.TraverseInfoForMetersPerWeek.Parents == 0)
			{
				// The node has no parents
				// Add current distance this is new data for the node.
				nodeSuccessor.TraverseInfoForMetersPerWeek.SetAdditionalParentInformation(nodeCurrent, devSec, currentDistance, CurrentSerialIndex);
				bool isTraversedFromStart = nodeCurrent == devSec.StartLoc;
				// It is possible that devsec is seen, but because devSec.TraversalInfo is null it is known that it hasn't been processed 'this pass'
				//	-> add new
				devSec.TraversalInfo = new TraveseInfoForSection(isTraversedFromStart, CurrentSerialIndex);
			}
			else
			{
				// the node have had one or more parents processed
				if (devSec.TraversalInfo == null)
				{
					// It is known that it hasn't been processed 'this dijkstra pass'
					//	-> add new
					nodeSuccessor.TraverseInfoForMetersPerWeek.SetAdditionalParentInformation(nodeCurrent, devSec, currentDistance, CurrentSerialIndex);
					// If OneWay only best distance can be used.
					// So if a better distance exist then continue, if not then stop recursing further.
					double bestDistance;
					// A location already reached in this pass may have a recorded distance; this
					// path is not followed further if it is no longer than that one.
					if (nodeSuccessor.LastSerialIndex == CurrentSerialIndex || nodeSuccessor.LastSerialIndex == -CurrentSerialIndex)
					{
						// if LastSerialIndex is either the current serial or the negative current serial there exist a possibly better distance
						//	-> get the best distance
						bestDistance = nodeSuccessor.TraverseInfoForMetersPerWeek.DistanceToHereForSerial(CurrentSerialIndex);
						// A recorded distance of 0 means nothing is known, so the search goes on.
						if (bestDistance > 0.0 && currentDistance <= bestDistance)
						{
							// The current distance is the max distance and the section is OneWay
							//	-> This seems like a dead-end. The quicker possibility have been discovered earlier so no reason to continue in this direction
							continueSearch = false;
						}
					}
					bool isTraversedFromStart = nodeCurrent == devSec.StartLoc;
					devSec.TraversalInfo = new TraveseInfoForSection(isTraversedFromStart, CurrentSerialIndex);
				}
				else
				{
					// The same section has been traversed in both directions in this dijkstra pass

					// It is known that it has been processed 'this dijkstra pass'
					//	-> remove values made when the first pass took place this dijkstra pass and continue
					// check if this pass is first...
					bool isTraversingStart = true;
					double bestDistance = 0.0;
					// The section was already used in this serial, which means it is being entered
					// a second time in the same pass.
					if (devSec.AssignedAtSerial == CurrentSerialIndex)
					{
						DirectionEnum passTraverseDirection = devSec.TraversalInfo.TraversalDirectionForSerial(CurrentSerialIndex);
						isTraversingStart = nodeCurrent == devSec.StartLoc;
						if ((passTraverseDirection == DirectionEnum.AToB && !isTraversingStart) ||
							(passTraverseDirection == DirectionEnum.BToA && !(isTraversingStart == false)))
						{
							// first passed was OneWay and this pass is the same as the first passed
							//	-> remove old information if shorter route exist
							bestDistance = nodeSuccessor.TraverseInfoForMetersPerWeek.DistanceToHereForSerial(CurrentSerialIndex);
							// Only a shorter path replaces the recorded parent; otherwise the
							// search stops here.
							if (currentDistance < bestDistance)
							{
								nodeSuccessor.TraverseInfoForMetersPerWeek.RemoveParentInfo(CurrentSerialIndex);
								nodeSuccessor.TraverseInfoForMetersPerWeek.SetAdditionalParentInformation(nodeCurrent, devSec, currentDistance, CurrentSerialIndex);
							}
							else
								continueSearch = false;// There exist a better route so this route is needless
						}
						else
						{
							// first passed was OneWay and this pass is in the opposite direction of first passed
							//	-> add a new parent information if route is better
							bestDistance = nodeSuccessor.TraverseInfoForMetersPerWeek.DistanceToHereForDirection(nodeCurrent);
							// This branch keeps the path when it is longer than the known one for
							// that direction, which ties the date to the longest chain before it.
							if (currentDistance > bestDistance)
							{
								// the route is shorter 
								//	-> add new route to parent information.
								nodeSuccessor.TraverseInfoForMetersPerWeek.SetAdditionalParentInformation(nodeCurrent, devSec, currentDistance, CurrentSerialIndex);
							}
							else
								continueSearch = false;// There exist a better route so this route is needless
						}
					}
					else
					{
						// all other passes is processed as normal by only checking the possibility of a better distance.
						isTraversingStart = nodeCurrent == devSec.StartLoc;
						// Entering again from the same end keeps only a longer distance; entering
						// from the other end always adds a parent.
						if ((isTraversingStart == true && devSec.TraversalInfo.TraversedFromStartLocation == true) ||
							(isTraversingStart == false && devSec.TraversalInfo.TraversedFromEndLocation == true))
						{
							bestDistance = nodeSuccessor.TraverseInfoForMetersPerWeek.DistanceToHereForDirection(nodeCurrent);
							if (currentDistance > bestDistance)
							{
								// add new route to parent information
								nodeSuccessor.TraverseInfoForMetersPerWeek.SetAdditionalParentInformation(nodeCurrent, devSec, currentDistance, CurrentSerialIndex);
							}
							else
								continueSearch = false;// There exist a better route so this route is needless
						}
						else
						{
							// add new route to parent information
							nodeSuccessor.TraverseInfoForMetersPerWeek.SetAdditionalParentInformation(nodeCurrent, devSec, currentDistance, CurrentSerialIndex);
						}
					}
				}
			}
			// The section, the successor and the section data are marked for this pass so the
			// checks above can spot repeated visits.
			devSec.AssignedAtSerial = CurrentSerialIndex;
			nodeSuccessor.LastSerialIndex = CurrentSerialIndex;
			checkedSections.Add(devSec.ID);
			return continueSearch;
		}

		/// <summary>
		/// The part of the Dijkstra algorithm emiting the values to the measurements sought for.
		/// </summary>
		/// <param name="endLocations">The list of nodes where the data should be seeds. Normally nodes that has successors if only traversing is desired.</param>
		/// <param name="checkOnlyTraversalData">If true only traversal data will be calculated and nothing done with measurements such as end dates.</param>
		/// <param name="recalculateSectionList">If nodes with successors could be traversed over because dependencies the dependencies are listed here so that they can be recalculated later.</param>
		private void TraverseBack(List<BaseLocation> endLocations, bool checkOnlyTraversalData, out List<DevelopmentSectionData> recalculateSectionList)
		{
			BaseLocation locCurrent = null;
			List<BaseLocation> locsToBeProcessed = endLocations;
			DevelopmentSectionData traversedSection = null;
			DateTime endDateFound = DateTime.MaxValue;
			DateTime simStartDate = Simulator.Instance.SimulationStartDate;
			DateTime tmpEndDate;
			double timespanForSectionInDays;
			double metersPerDayRequiredForSection;
			TraverseInfo.ParentInfo pInfoCurrentSec = null;
			TraverseInfoWorkModeMetersPerWeek currentLocTTInfo = null;
			TraverseInfoWorkModeMetersPerWeek upstreamLocTTInfo = null;
			bool traverseBackData;
			Dictionary<Guid, BaseLocation> scheduledForTraverseBack = new Dictionary<Guid, BaseLocation>(5);
			bool debug = false;

			recalculateSectionList = null;
			while (locsToBeProcessed.Count > 0)
			{
				locCurrent = locsToBeProcessed[0];
				locsToBeProcessed.RemoveAt(0);

				if (debug == true)
					Console.WriteLine(string.Format("Processing loc:{0}. Parent locations:{1}.", locCurrent.ID, locCurrent.TraverseInfoForMetersPerWeek.ParentLocations.Count));

				for (int parentIndex = 0; parentIndex < locCurrent.TraverseInfoForMetersPerWeek.ParentLocations.Count; parentIndex++)
				{
					pInfoCurrentSec = locCurrent.TraverseInfoForMetersPerWeek.ParentLocations[parentIndex];

					// Sections without a parent and parents already processed in this back pass
					// are skipped.
					if (pInfoCurrentSec.ParentSection == null || pInfoCurrentSec.ParentLocation.AssignedAtSerial == -CurrentSerialIndex)
						continue;

					traversedSection = (DevelopmentSectionData)pInfoCurrentSec.ParentSection;//link from the parent and known to be a devsection (checked e.g. above)
					traverseBackData = false;
					currentLocTTInfo = locCurrent.TraverseInfoForMetersPerWeek;

					if (debug == true)
					{
						if (traversedSection == null)
							Console.WriteLine(string.Format("- Sec:null between current and successor"));
						else
							Console.WriteLine(string.Format("- Sec:{0}. Dist:{1}. Start:{2}; end:{3}", string.IsNullOrEmpty(traversedSection.OriginalName) ? traversedSection.Name : traversedSection.OriginalName, traversedSection.Distance, traversedSection.StartLoc.ID, traversedSection.EndLoc.ID));
					}

					endDateFound = DateTime.MaxValue;
					// see if there is a end date requirement
					if (checkOnlyTraversalData == false && traversedSection.TheSectionData.UseEnddate &&
						!locCurrent.TraverseInfoForMetersPerWeek.CheckedSections.Contains(traversedSection.ID))
					{
						tmpEndDate = traversedSection.TheSectionData.EndDate;
						// For example an end date of 10 March gives a limit of 11 March.
						endDateFound = tmpEndDate.AddDays(1.0);
						traverseBackData = true;
						locCurrent.TraverseInfoForMetersPerWeek.CheckedSections.Add(traversedSection.ID);
						pInfoCurrentSec.ParentLocation.TraverseInfoForMetersPerWeek.CheckedSections = locCurrent.TraverseInfoForMetersPerWeek.CheckedSections;
					}

					// see if there is a start requirement from downstream
					if (currentLocTTInfo.AssignedCalculatedStartDate != DateTime.MaxValue &&
						currentLocTTInfo.AssignedCalculatedStartDate < endDateFound)
					{
						if (currentLocTTInfo.ParentLocations == null ||
							currentLocTTInfo.ParentLocations.Count == 0 ||
							currentLocTTInfo.ParentLocations[0].ParentLocation != null)
						{
							endDateFound = currentLocTTInfo.AssignedCalculatedStartDate;
							traverseBackData = true;
						}
					}
					// see if there is a end date requirement from slave dependencies
					tmpEndDate = GetMinimumEndTimeFromSlaves(traversedSection);
					// A slave depending on this section finishing forces the section to end one
					// day before the slave's earliest end.
					if (tmpEndDate < endDateFound)
					{
						traverseBackData = true;
						endDateFound = tmpEndDate.AddDays(-1.0);
					}
					
					// This is stored even when no date was found; the else branch below then sets
					// it to MaxValue.
					traversedSection.EndDateForPrecalculatedPriority = endDateFound;
					if (debug == true)
						Console.WriteLine(string.Format("- Sec:{0}. Set data:{1}.", traversedSection.OriginalName, endDateFound == DateTime.MaxValue ? "None" : endDateFound.ToString()));

					if (checkOnlyTraversalData == false && endDateFound != DateTime.MaxValue)
					{
						// Masters whose end date is not before this one are collected so their
						// dates can be checked again.
						List<DevelopmentSectionData> recalculateList = CheckAndAdjustRequiredEndDateForMasterObjects(traversedSection);
						if (recalculateList != null)
						{
							if (recalculateSectionList == null)
								recalculateSectionList = recalculateList;
							else
								recalculateSectionList = recalculateSectionList.Where(o => !recalculateList.Any(o2 => o2.ID == o.ID)).Union(recalculateList).ToList();
						}
					}

					if (traverseBackData == true)
					{
						// skip stuff if the section curly has been processed since the dependent end date has been affected.
						if (traversedSection.AssignedAtSerial == CurrentSerialIndex &&
							traversedSection.EndDateForPrecalculatedPriority < endDateFound)
							continue;
						upstreamLocTTInfo = pInfoCurrentSec.ParentLocation.TraverseInfoForMetersPerWeek; // default for unlimited concurrent metre production per day
						// The days available run from the start limit before this section up to
						// the end limit found.
						timespanForSectionInDays = (endDateFound - (upstreamLocTTInfo.DoesAnOpenStartExist ? Simulator.Instance.SimulationStartDate : upstreamLocTTInfo.LastSetStartDate)).TotalDays;
						// The rate required is the distance up to here divided by those days, for
						// example 120 m over 40 days gives 3 m per day.
						metersPerDayRequiredForSection = pInfoCurrentSec.DistanceUptoThisLocation / timespanForSectionInDays;
						// With a 0 distance or no available days the rate is zero, infinite or
						// NaN, and the comparison decides whether the section is given a date.
						if (metersPerDayRequiredForSection > 0.0) // avoid div by zero above and only calc when distance is positive
						{
							if (!Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
							{
								switch ((WorkModeEnum)Simulator.Instance.Settings.WorkModeInfo.WorkMode)
								{
									case WorkModeEnum.Original:
										// recalculate the start date to match
										// Start date of section will be less than or equal to... This ensures that enough time is reserved between traversedSection and previous section
										//	-> start date of section will be less than or equal to to: endDateFound - traversedSection.Distance / metersPerDayRequiredForSection
										endDateFound = endDateFound.AddDays(-traversedSection.ProductionDistance / metersPerDayRequiredForSection);
										// A start location only moves earlier, never later, so the
										// tightest limit over all paths is kept.
										if (upstreamLocTTInfo.AssignedCalculatedStartDate > endDateFound)
											upstreamLocTTInfo.AssignedCalculatedStartDate = endDateFound;
										if (endDateFound != DateTime.MaxValue)
										{
											// When moving back from EndLoc the section is
											// developed from StartLoc, so the date goes into
											// StartDateFromStartLocation.
											if (locCurrent == traversedSection.EndLoc)
											{
												traversedSection.TraversalInfo.StartDateFromStartLocation = endDateFound;
											}
											else
											{
												traversedSection.TraversalInfo.StartDateFromEndLocation = endDateFound;
											}
										}
										if (debug == true)
											Console.WriteLine(string.Format("Start loc start date: Loc:{0}. Set date:{1}.", pInfoCurrentSec.ParentLocation.ID, endDateFound == DateTime.MaxValue ? "None" : endDateFound.ToString()));
										break;
									case WorkModeEnum.MetersPerWeek:
										// In MetersPerWeek mode the parent collects the data of
										// each successor and the start date is decided once all
										// successors are handled.
										upstreamLocTTInfo.AddSuccessorData(locCurrent.ID, traversedSection.ProductionDistance, metersPerDayRequiredForSection, endDateFound);
										break;
								}
							}
						}
						else
						{
							// no calculated speed... set to unlimited speed
							upstreamLocTTInfo.AssignedCalculatedStartDate = simStartDate; // unlimited speed -> start at the beginning of time
						}

						traversedSection.AssignedAtSerial = CurrentSerialIndex;
						pInfoCurrentSec.ParentLocation.AssignedAtSerial = CurrentSerialIndex;
					}
					else
					{
						// we didn't found one single date so reset
						traversedSection.EndDateForPrecalculatedPriority = DateTime.MaxValue;
					}

					// The negative serial marks this location as processed in the back pass.
					locCurrent.AssignedAtSerial = -CurrentSerialIndex;
					if (!scheduledForTraverseBack.ContainsKey(pInfoCurrentSec.ParentLocation.ID))
						scheduledForTraverseBack.Add(pInfoCurrentSec.ParentLocation.ID, pInfoCurrentSec.ParentLocation);
				}

				// Check to see if we can add locations to the locationsToBeProcessed
				foreach (var item in scheduledForTraverseBack)
				{
					BaseLocation subLoc = null;
					double checkDistance = 0.0;
					bool allProcessed = true;
					// A parent is processed only when every neighbour that reached it in the
					// forward pass is done in this back pass.
					for (int secIndex = 0; secIndex < item.Value.SectionsWithoutRoute.Count; secIndex++)
					{
						subLoc = item.Value.SectionsWithoutRoute[secIndex].StartLoc == item.Value ? item.Value.SectionsWithoutRoute[secIndex].EndLoc : item.Value.SectionsWithoutRoute[secIndex].StartLoc;

						if (subLoc.TraverseInfoForMetersPerWeek != null)
						{
							checkDistance = subLoc.TraverseInfoForMetersPerWeek.DistanceToHereForDirection(item.Value);
							if (checkDistance > 0 && subLoc.AssignedAtSerial != -CurrentSerialIndex)
							{
								allProcessed = false;
								break;
							}
						}
					}
					if (allProcessed == true)
					{
						if (debug == true)
							Console.WriteLine(string.Format("All processed for location {0}.", item.Value.ID));

						if (!Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
						{
							switch ((WorkModeEnum)Simulator.Instance.Settings.WorkModeInfo.WorkMode)
							{
								case WorkModeEnum.Original:
									// Do nothing
									break;
								case WorkModeEnum.MetersPerWeek:
									currentLocTTInfo = item.Value.TraverseInfoForMetersPerWeek;
									// The parent's start date is the earliest successor end date
									// minus the days needed.
									endDateFound = currentLocTTInfo.EarlistEndDateForSuccessors.AddDays(-currentLocTTInfo.TotalDaysRequiredForHighPrio2);
									if (currentLocTTInfo.AssignedCalculatedStartDate > endDateFound)
										currentLocTTInfo.AssignedCalculatedStartDate = endDateFound;
									if (endDateFound != DateTime.MaxValue)
									{
										if (locCurrent == traversedSection.EndLoc)
										{
											traversedSection.TraversalInfo.StartDateFromStartLocation = endDateFound;
										}
										else
										{
											traversedSection.TraversalInfo.StartDateFromEndLocation = endDateFound;
										}
									}
									break;
							}
						}
						// The parent added is the last one handled in the loop above, not
						// item.Value.
						locsToBeProcessed.Add(pInfoCurrentSec.ParentLocation);
					}
				}
				// The schedule is emptied for each location so parents are checked only for the
				// current one.
				scheduledForTraverseBack.Clear();
			}
		}

		/// <summary>
		/// Gets minimum end time for dependent slave sections.
		/// </summary>
		/// <param name="devSec">The development section to check dependent slaves.</param>
		/// <returns></returns>
		private DateTime GetMinimumEndTimeFromSlaves(DevelopmentSectionData devSec)
		{
			DateTime tmpEndDate = DateTime.MaxValue;
			List<IDependentSlave> dependencies = devSec.GetDependentSlaves();
			if (dependencies != null)
			{
				DevelopmentSectionData tmpSec = null;
				for (int i = 0; i < dependencies.Count; i++)
				{
					if (dependencies[i] is DevelopmentSectionData)
					{
						tmpSec = (DevelopmentSectionData)dependencies[i];
						// only sections yet calculated is interesting
						if (tmpSec.TraversalInfo != null &&
							tmpSec.EndDateForPrecalculatedPriority != DateTime.MinValue &&
							tmpSec.EndDateForPrecalculatedPriority != DateTime.MaxValue &&
							tmpSec.EndDateForPrecalculatedPriority < tmpEndDate)
							tmpEndDate = tmpSec.EndDateForPrecalculatedPriority;
					}
				}
			}
			return tmpEndDate;
		}

		/// <summary>
		/// Check and adjust required end date for master objects. If the dependency is not fulfilled required end date will be changed to match.
		/// </summary>
		/// <param name="devSec">The dev sec to check dependents master.</param>
		/// <returns></returns>
		private List<DevelopmentSectionData> CheckAndAdjustRequiredEndDateForMasterObjects(DevelopmentSectionData devSec)
		{
			// Masters are checked only when this section has a real computed end date.
			if (devSec.EndDateForPrecalculatedPriority != DateTime.MaxValue &&
				devSec.EndDateForPrecalculatedPriority != DateTime.MinValue)
			{
				List<IDependentMaster> dependencies = devSec.GetDependentMasters();
				if (dependencies != null)
				{
					List<DevelopmentSectionData> recalculateSectionList = null;
					DevelopmentSectionData tmpSec = null;
					for (int i = 0; i < dependencies.Count; i++)
					{
						if (dependencies[i] is DevelopmentSectionData)
						{
							tmpSec = (DevelopmentSectionData)dependencies[i];
							// only sections yet calculated is interesting
							if (tmpSec.TraversalInfo != null &&
								tmpSec.EndDateForPrecalculatedPriority != DateTime.MinValue &&
								tmpSec.EndDateForPrecalculatedPriority != DateTime.MaxValue &&
								// the problem is >= because if both have the same value the sectino might not be recalculated in TraverseBack
								tmpSec.EndDateForPrecalculatedPriority >= devSec.EndDateForPrecalculatedPriority)
							{
								if (recalculateSectionList == null)
									recalculateSectionList = new List<DevelopmentSectionData>(10);
								recalculateSectionList.Add(tmpSec);
							}
						}
					}
					if (recalculateSectionList != null)
						return recalculateSectionList;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the best known section between two locations. If the section is not avaliable the section with the shorter length will be found.
		/// </summary>
		/// <param name="loc1ID">The loc1 ID.</param>
		/// <param name="loc2ID">The loc2 ID.</param>
		/// <returns></returns>
		private MineSection FindSection(Guid loc1ID, Guid loc2ID)
		{
			MineSection sec = null;
			MineSection foundSec = null;
			double minTrackLength = double.MaxValue;

			for (int i = 0; i < ConnectionList.Count; i++)
			{
				sec = ConnectionList[i];
				if ((sec.ConnectedStations[0] == loc1ID && sec.ConnectedStations[1] == loc2ID) ||
					(sec.ConnectedStations[0] == loc2ID && sec.ConnectedStations[1] == loc1ID))
				{
					// Only sections passable from loc1 to loc2 are matched: OneWay in both
					// directions, AToB only from ConnectedStations[0], BToA only from ConnectedStations[1].
					if (sec.TransportDirection == DirectionEnum.OneWay ||
						((sec.ConnectedStations[0] == loc1ID && sec.TransportDirection == DirectionEnum.AToB)) ||
						((sec.ConnectedStations[1] == loc1ID && sec.TransportDirection == DirectionEnum.BToA)))
					{
						if (sec.Route == null) // exclude routes from this find - might be a bit narrow in the feature...
						{
							if (sec.Distance < minTrackLength)
							{
								minTrackLength = sec.Distance;
								foundSec = sec;
							}
						}
						else
						{
							// A route section is returned at once; the scan order of
							// ConnectionList decides which one if there are several.
							return sec; // found a fully matching "measured"/reconstructed route
						}
					}
				}
			}
			return foundSec; // the shortest matching section without route, if any
		}

		/// <summary>
		/// Finds all sections with a specified name.
		/// </summary>
		/// <param name="sectionName">Name of the section.</param>
		/// <returns></returns>
		internal List<MineSection> FindSections(string sectionName)
		{
			List<MineSection> found = new List<MineSection>();
			for (int i = 0; i < ConnectionList.Count; i++)
			{
				// Both the current and the original name are matched.
				if (ConnectionList[i].Name == sectionName || ConnectionList[i].OriginalName == sectionName)
					found.Add(ConnectionList[i]);
			}
			if (found.Count > 0)
				return found;
			return null;
		}

		/// <summary>
		/// Finds the sections.
		/// </summary>
		/// <param name="loc1ID">The loc1 ID.</param>
		/// <param name="loc2ID">The loc2 ID.</param>
		/// <returns></returns>
		internal List<MineSection> FindSections(Guid loc1ID, Guid loc2ID)
		{
			List<MineSection> found = new List<MineSection>();
			MineSection sec = null;

			for (int i = 0; i < ConnectionList.Count; i++)
			{
				sec = ConnectionList[i];
				if ((sec.ConnectedStations[0] == loc1ID && sec.ConnectedStations[1] == loc2ID) ||
					(sec.ConnectedStations[0] == loc2ID && sec.ConnectedStations[1] == loc1ID))
				{
					found.Add(sec);
				}
			}
			if (found.Count == 0)
				return null;
			return found;
		}

		/// <summary>
		/// Finds the sections connected to.
		/// </summary>
		/// <param name="locID">The location ID.</param>
		/// <returns></returns>
		internal List<MineSection> FindSectionsConnectedTo(Guid locID)
		{
			// Throws KeyNotFoundException for a location that never had a section attached.
			return SectionsConnectedToLocations[locID];
		}

		/// <summary>
		/// Searches for a possible route between two locations. 
		/// </summary>
		/// <param name="startLoc">The start loc.</param>
		/// <param name="endLoc">The end loc.</param>
		/// <param name="routeList">The route list.</param>
		/// <param name="distance">The distance.</param>
		/// <param name="oneDirectional">if set to <c>true</c> [one directional].</param>
		/// <returns></returns>
		private bool FindRouteTo(BaseLocation startLoc, BaseLocation endLoc, bool transportMustBePossible, out List<BaseLocation> routeList, out List<Guid> routeSections, out double distance, out bool oneDirectional)
		{
			routeList = new List<BaseLocation>();
			routeSections = new List<Guid>();
			
			distance = 0.0;
			oneDirectional = false;
			List<BaseLocation> pathCalcList = new List<BaseLocation>(5);
			List<BaseLocation> nextLocs = null;
			BaseLocation curLoc = null;
			MineSection sec = null;
			double sectionDistance = 0.0;
			double maxSearchDist = double.MaxValue;
			bool foundRoute = false;
			// A new serial starts this search; LastSerialIndex equal to it means the location is
			// waiting, its negative means it is processed.
			CurrentSerialIndex++;
			pathCalcList.Add(startLoc);
			startLoc.TraverseInformation.SetParentInformation(null, null, 0.0, true, 0);
			// Start dijkstra:...
			bool debug = false;
			while (pathCalcList.Count > 0)
			{
				curLoc = pathCalcList[0];
				pathCalcList.RemoveAt(0);
				if (debug == true)
					Console.WriteLine(string.Format("Current node:{0}", curLoc.ID));
				// The end location is not expanded; its distance caps every later branch, so only
				// shorter paths can still improve it.
				if (curLoc.ID == endLoc.ID)
				{
					// Start of Dijkstra - first found is the shortest - and route is valid...
					foundRoute = true;
					// Flag the length of the found route to be used later - No more processing in dijkstra is possible as this IS the end node.
					maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
				}
				else
				{
					// Get successors of the current node and process them "vanilla dijkstra lile" - in this implementation - nothing extrodinary above vanilla
					nextLocs = curLoc.GetSuccessors(curLoc.TraverseInformation.ParentLocations[0].ParentLocation);
					if (debug == true)
						Console.WriteLine(string.Format("- Successors:{0}", nextLocs == null ? 0 : nextLocs.Count));
					foreach (BaseLocation item in nextLocs)
					{
						if (debug == true)
							Console.WriteLine(string.Format("Processing successor node {0}", item.ID));
						// First take some short forms to keep the source code a bit legible.
						sec = curLoc.FindSection(item, true, false);
						if (debug == true)
						{
							if (sec == null)
								Console.WriteLine(string.Format("- Sec:null between current and successor"));
							else
								Console.WriteLine(string.Format("- Sec:{0}. Dist:{1}. Start:{2}; end:{3}", string.IsNullOrEmpty(sec.OriginalName) ? sec.Name : sec.OriginalName, sec.Distance, sec.StartLoc.ID, sec.EndLoc.ID));
						}
						// valid transport direction and no route, sn't intuitive but that's how it is...
						if (sec != null)
						{
							// With transportMustBePossible set only sections usable for transport
							// are followed.
							if (!transportMustBePossible || sec.CanBeUsedForTransport)
							{
								if (sec.Type == MineSection.SectionTypeEnum.Development ||// do not take valid dev sections
									sec.Type == MineSection.SectionTypeEnum.Shaft)
								{
									if (((DevelopmentSectionData)sec).SectionDone == false)
										continue;
								}

								// Add the length of the edge between the nodes
								sectionDistance = curLoc.TraverseInformation.DistanceToHereThroughFirstParent + sec.Distance;

								// Pruning:
								// First do pruning on the branch -if the path exceeds any known rstime then the search can be discarded
								if (sectionDistance >= maxSearchDist)
									continue;

								// Check if we have been to the child node before:
								if (item.LastSerialIndex == CurrentSerialIndex)
								{
									// yes set new route if the route distance is shorter
									if (sectionDistance < item.TraverseInformation.DistanceToHereThroughFirstParent)
										item.TraverseInformation.SetParentInformation(curLoc, sec, sectionDistance, true, 0);
								}
								else if (item.LastSerialIndex == -CurrentSerialIndex)
								{
									// if last visited is flagged negative -> traverse back link to make tree (not precisedly needed but traverse efficient)
									// The algorithm will end in calculated locations that have a negative last traverse info serial... (the continue above will not hurt)
									if (item.TraverseInformation.DistanceToHereThroughFirstParent > sectionDistance)
										item.TraverseInformation.SetParentInformation(curLoc, sec, sectionDistance, true, 0);
								}
								else
								{
									// this is the first visit to the child node
									item.LastSerialIndex = CurrentSerialIndex;
									// Direction is checked only on the first visit, so a location
									// first reached against the direction is skipped for this
									// path.
									if (transportMustBePossible)
									{
										// do the transport direction checking and stuff...
										if (sec.TransportDirection != DirectionEnum.OneWay &&
											((sec.StartLoc == curLoc && sec.TransportDirection != DirectionEnum.AToB) ||
											(sec.EndLoc == curLoc && sec.TransportDirection != DirectionEnum.BToA)))
											continue;

										// A location reached over a one-way hop is marked so the
										// finished route can be limited to that direction.
										if ((sec.StartLoc == curLoc && sec.TransportDirection == DirectionEnum.AToB) ||
											(sec.EndLoc == curLoc && sec.TransportDirection == DirectionEnum.BToA))
											item.OneDirectionalToHere = true;
										else
											item.OneDirectionalToHere = false;
									}
									else
										item.OneDirectionalToHere = false;
									// add the location to this pass continue search sequence of dijkstra
									item.TraverseInformation.SetParentInformation(curLoc, sec, sectionDistance, true, 0);
									pathCalcList.Add(item);
								}
							}
						}
					}
					curLoc.LastSerialIndex = -CurrentSerialIndex;
				}
			}
			if (foundRoute == true)
			{
				// yes found a route of the above:
				// reconstruct the route and return it.
				distance = endLoc.TraverseInformation.DistanceToHereThroughFirstParent;
				curLoc = endLoc;
				// The route is rebuilt by following first parents from the end; the start has a
				// null parent and ends the loop.
				while (curLoc != null)
				{
					routeList.Insert(0, curLoc);
					if (curLoc.OneDirectionalToHere == true)
						oneDirectional = true;
					if (curLoc.TraverseInformation.ParentLocations[0].ParentLocation != null)
						routeSections.Insert(0, curLoc.TraverseInformation.ParentLocations[0].ParentSection.ID);
					curLoc = curLoc.TraverseInformation.ParentLocations[0].ParentLocation;
				}
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Gets the available faces from sections.
		/// </summary>
		/// <returns></returns>
		private List<FacesInfo> GetAvailableFaces(bool createFaceList, out List<MineSection> faces)
		{
			List<MineSection> sections = FindSections(MineSection.SectionTypeEnum.Development);
			faces = new List<MineSection>();
			// Shaft sections are appended to the same list, so faces include development and shaft
			// sections.
			sections = FindSections(MineSection.SectionTypeEnum.Shaft, sections);
			List<FacesInfo> result = new List<FacesInfo>();
			if (sections != null)
			{
				DevelopmentSectionData sec = null;
				FacesInfo tmpFaceInfo = null;
				for (int i = 0; i < sections.Count; i++)
				{
					sec = (DevelopmentSectionData)sections[i];
					// A face is a section that is available and not done.
					if (sec.Available == true && sec.SectionDone == false)
					{
						if(createFaceList == true)
							faces.Add(sec);
						// Faces are counted per mine area.
						tmpFaceInfo = result.Find(f => f.MineArea == sec.Area);
						if (tmpFaceInfo == null)
						{
							tmpFaceInfo = new FacesInfo();
							tmpFaceInfo.MineArea = ((DevelopmentSectionData)sections[i]).Area;
							result.Add(tmpFaceInfo);
						}
						tmpFaceInfo.Faces++;
					}
				}
			}
			if (result.Count == 0)
				return null;
			return result;
		}

		/// <summary>
		/// Removes the routes with section.
		/// </summary>
		/// <param name="secInRoute">The sec in route.</param>
		internal void RemoveRoutesWithSection(MineSection secInRoute)
		{
			MineSection sec;
			// The count is read once; ConnectionList is not changed here, only the locations and
			// the connected-section lists.
			int len = ConnectionList.Count;
			for (int i = 0; i < len; i++)
			{
				sec = ConnectionList[i];
				if (sec.Route != null && sec.IsSectionInRoute(secInRoute))
				{
					sec.StartLoc.RemoveSection(sec);
					sec.EndLoc.RemoveSection(sec);
					// Cached transport info on both ends is cleared so later searches cannot use
					// the removed route.
					if (sec.StartLoc.Type != BaseLocation.LocationTypeEnum.HP)
						((MineLocation)sec.StartLoc).ClearCachedTransportInfo();
					if (sec.EndLoc.Type != BaseLocation.LocationTypeEnum.HP)
						((MineLocation)sec.EndLoc).ClearCachedTransportInfo();
					// Both endpoint IDs must have entries in SectionsConnectedToLocations, which
					// holds for sections created through this class.
					SectionsConnectedToLocations[sec.StartLoc.ID].Remove(sec);
					SectionsConnectedToLocations[sec.EndLoc.ID].Remove(sec);
					// Destination info is cleared only when neither end is HP or a meeting
					// location.
					if (sec.StartLoc.Type != BaseLocation.LocationTypeEnum.HP && 
						sec.StartLoc.Type != BaseLocation.LocationTypeEnum.MeetingLocation && 
						sec.EndLoc.Type != BaseLocation.LocationTypeEnum.HP &&  
						sec.EndLoc.Type != BaseLocation.LocationTypeEnum.MeetingLocation)
					{
						((MineLocation)sec.EndLoc).ClearInfoForTransportDestination((MineLocation)sec.StartLoc);
						((MineLocation)sec.StartLoc).ClearInfoForTransportDestination((MineLocation)sec.EndLoc);
					}
				}
			}
		}

		/// <summary>
		/// Gets the total available development length.
		/// </summary>
		/// <param name="section">The section.</param>
		/// <param name="from">From.</param>
		/// <param name="neededLength">Length of the needed.</param>
		/// <returns></returns>
		internal double GetTotalAvailableDevelopmentLength(DevelopmentSectionData section, BaseLocation from, double neededLength)
		{
			double totalLength = section.Distance;
			ArrayList pathCalcList = new ArrayList(5);
			ArrayList alreadyCalcList = new ArrayList(5);
			List<BaseLocation> nextLocs = null;
			BaseLocation curLoc = null;
			BaseLocation calcLoc = null;
			BaseLocation foundLoc = null;
			MineSection sec = null;
			DevelopmentSectionData childSec = null;
			double sectionLength = 0.0;
			double checkLength = double.MaxValue;
			bool foundValidDistance = false;
			CurrentSerialIndex++;
			pathCalcList.Add(from);
			from.TraverseInformation.SetParentInformation(null, null, 0.0, true, 0);
			while (pathCalcList.Count > 0)
			{
				curLoc = (BaseLocation)pathCalcList[0];
				pathCalcList.RemoveAt(0);
				// The first location reached at or beyond neededLength sets the length; nodes past
				// it are not expanded.
				if (curLoc.TraverseInformation.DistanceToHereThroughFirstParent >= neededLength)
				{
					foundValidDistance = true;
					checkLength = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
					continue; // no need to process the nodes further this pass
				}
				nextLocs = curLoc.GetSuccessors(curLoc.TraverseInformation.ParentLocations[0].ParentLocation);
				foreach (BaseLocation item in nextLocs)
				{
					if (item.LastSerialIndex == CurrentSerialIndex && (checkLength == double.MaxValue || item.TraverseInformation.DistanceToHereThroughFirstParent >= checkLength))
						continue;
					item.LastSerialIndex = CurrentSerialIndex;
					sec = curLoc.FindSection(item, false, false);
					// The section being measured, missing sections and connections end this
					// branch, and the location is unmarked so another path can reach it.
					if (sec == section || sec == null || sec.Type == MineSection.SectionTypeEnum.Connection)
					{
						item.LastSerialIndex = 0;
						continue;
					}
					childSec = (DevelopmentSectionData)sec;
					// Only undone sections that may still be developed and are not yet available
					// or disabled extend the length.
					if (childSec.SectionDone == true || !childSec.CanSectionBeAvailable(curLoc) || childSec.Available || childSec.EnableForWork == false)
						continue;
					sectionLength = curLoc.TraverseInformation.DistanceToHereThroughFirstParent + sec.Distance;
					if (checkLength != double.MaxValue && sectionLength < checkLength)
						continue;
					// Yupp - check if we are here before
					calcLoc = null;
					if (pathCalcList.Contains(item))
						calcLoc = (BaseLocation)pathCalcList[pathCalcList.IndexOf(item)];
					if (calcLoc != null)
					{
						if (sectionLength < calcLoc.TraverseInformation.DistanceToHereThroughFirstParent)
							item.TraverseInformation.SetParentInformation(curLoc, sec, sectionLength, true, 0);// replace entry
					}
					else
					{
						foundLoc = null;
						if (alreadyCalcList.Contains(item))
							foundLoc = (BaseLocation)alreadyCalcList[alreadyCalcList.IndexOf(item)];
						if (foundLoc != null)
						{
							if (sectionLength < item.TraverseInformation.DistanceToHereThroughFirstParent)
								item.TraverseInformation.SetParentInformation(curLoc, sec, sectionLength, true, 0);// add entry
						}
						else
						{
							pathCalcList.Remove(calcLoc);
							alreadyCalcList.Remove(foundLoc);
							item.TraverseInformation.SetParentInformation(curLoc, sec, sectionLength, true, 0);// this is the current entry
							pathCalcList.Add(item);
						}
					}
				}
				alreadyCalcList.Add(curLoc);
			}
			if (foundValidDistance == true)
			{
				// The result is the distance of the last location taken from the list.
				totalLength = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
				while (curLoc != null)
				{
					curLoc = curLoc.TraverseInformation.ParentLocations[0].ParentLocation;
				}
			}
			return totalLength;
		}

		/// <summary>
		/// Gets the intersection status.
		/// </summary>
		/// <param name="intersection">The intersection.</param>
		/// <returns></returns>
		private IntersectionStatus GetIntersectionStatus(BaseLocation intersection)
		{
			// One IntersectionStatus per location is created and reused.
			if (InterSectionStatusList.ContainsKey(intersection.ID))
				return InterSectionStatusList[intersection.ID];
			IntersectionStatus iStatus = new IntersectionStatus(intersection);
			InterSectionStatusList.Add(intersection.ID, iStatus);
			return iStatus;
		}

		/// <summary>
		/// Prints the debug info.
		/// </summary>
		/// <param name="sw">The writer.</param>
		internal void PrintDebugInfo(StreamWriter sw)
		{
			try
			{
				sw.WriteLine("\nSection list status - All sections and their current status");
				List<MineSection> secs = FindSections(MineSection.SectionTypeEnum.Development);
				DevelopmentSectionData sec = null;
				for (int i = 0; i < secs.Count; i++)
				{
					sec = (DevelopmentSectionData)secs[i];
					// Any error while writing debug info is swallowed so it never stops the
					// simulation.
					sw.WriteLine(string.Format("Section: {0}. Available:{1}; Start time:{2}; ", sec.OriginalName, sec.Available, sec.TheSectionData.UseStartdate ? sec.TheSectionData.StartDate.ToShortDateString() : "None"));
				}
			}
			catch { }
		}

		/// <summary>
		/// When a dest loc change it state this function is called to inform all locations in the SyvoLia and let them
		/// take appropriate action.
		/// </summary>
		/// <param name="loc">The loc.</param>
		internal void DestLocationGotAvailable(MineLocation loc)
		{
			// The flag is set first, so the block below always runs.
			loc.AvailableToRecieveRock = true;
			if (loc.AvailableToRecieveRock)
			{
				this.LastEvents.LastTimeDestinationLocationChangedState = Simulator.Instance.CurrentSimulationTime;
				// There are a dest location, that got available.
				// Activate "all" locations to check if the have been blocked because of this. 
				for (int i = 0; i < ProcessLocations.Count; i++)
				{
					// Only process locations active in the layout are told about the new
					// destination.
					if (this.ProcessLocations[i].AvailableInLayout) // is the process location active
						this.ProcessLocations[i].NewDestinationHasBecomeAvailable(loc, false);
				}
			}
		}

		/// <summary>
		/// Call self if a pass becomes unavailable.
		/// </summary>
		/// <param name="loc">The loc.</param>
		internal void DestLocationBecomeUnavailable(MineLocation loc)
		{
			// Only a location that was available is changed, so repeated calls do nothing.
			if (loc.AvailableToRecieveRock)
			{
				this.LastEvents.LastTimeDestinationLocationChangedState = Simulator.Instance.CurrentSimulationTime;
				loc.AvailableToRecieveRock = false;
				for (int i = 0; i < this.ProcessLocations.Count; i++)
				{
					if (this.ProcessLocations[i].AvailableInLayout) // is the process location active?
						this.ProcessLocations[i].DestinationHasBecomeUnAvailable(loc);
				}
			}
		}

		/// <summary>
		/// News the path has become available.
		/// </summary>
		internal void NewPathHasBecomeAvailable()
		{
			// Activate all locations to check if the have been blocked because of this. 
			for (int i = 0; i < this.ProcessLocations.Count; i++)
			{
				if (this.ProcessLocations[i].AvailableInLayout) // is the process location active?
					this.ProcessLocations[i].NewDestinationHasBecomeAvailable(null, true);
			}
		}

		/// <summary>
		/// Adds the tested destination to list
		/// </summary>
		/// <param name="testedDestinations">The tested destinations.</param>
		/// <param name="loc">The location to add.</param>
		/// <param name="ri">The rock to know about.</param>
		/// <param name="transportAlternative">The transport alternative to know about</param>
		/// <returns></returns>
		private DestinationInfo AddDestinationToTestedDestinationsList(DestinationInfoList testedDestinations, MineLocation loc, RockInfo ri, int transportAlternative)
		{
			DestinationInfo theLoc = testedDestinations.Find(loc.ID);
			// A new destination is added with its current search distance; an existing one only
			// gets the distance if it was unknown.
			if (theLoc == null)
			{
				theLoc = new DestinationInfo(loc, loc.TraverseInformation.DistanceToHereThroughFirstParent, ri.RockType, transportAlternative, DestinationInfo.StateEnum.TestedAndOK);
				testedDestinations.Insert(theLoc, ri.RockType, transportAlternative);
			}
			else
			{
				if (theLoc.DestinationInfoType == DestinationInfo.DestinationInfoTypeEnum.NotKnownDistance)
				{
					theLoc.Distance = loc.TraverseInformation.DistanceToHereThroughFirstParent;
					theLoc.DestinationInfoType = DestinationInfo.DestinationInfoTypeEnum.KnownDistance;
				}
				theLoc.SetState(ri.RockType, transportAlternative, DestinationInfo.StateEnum.TestedAndOK);
			}
			return theLoc;
		}

		/// <summary>
		/// Finds the closest location of a certain type. If the location is a mine it must also be able to accept a rock with the
		/// properties specified by rockInfo.
		/// </summary>
		/// <param name="fromLoc">The location to start from.</param>
		/// <param name="destType">Type of the destination.</param>
		/// <param name="ltInfo">The load/transport information.</param>
		/// <param name="ri">Rock properties.</param>
		/// <param name="area">The area of the truck. Mine locations should be blocked in other mine areas.</param>
		/// <param name="transportMustBePossible">if set to <c>true</c> only sections usable for transport are used.</param>
		/// <param name="transportAlternative">The transport alternative.</param>
		/// <param name="veh">The vehicle calling.</param>
		/// <param name="testedDestinations">All the tested destinations.</param>
		/// <returns></returns>
		internal FoundLocationInfo FindClosestLocation(BaseLocation fromLoc, DestinationEnum destType, LoadingTransportInfo ltInfo, RockInfo ri, int area, bool transportMustBePossible, int transportAlternative, MineVehicleProcess veh, ref DestinationInfoList testedDestinations)
		{
			FoundLocationInfo foundStatus = new FoundLocationInfo();
			
			// The list is created on demand and set back to null at the end if nothing was
			// recorded.
			if (testedDestinations == null)
				testedDestinations = new DestinationInfoList();

			foundStatus.FoundStatus = TransportDestinationFoundStatusEnum.NotFound;
			bool oneDirectional = false;
			TransportDestinationStatus ts;
			DestinationCheckInfo tmpDestCheckData = null;
			List<BaseLocation> pathCalcList = new List<BaseLocation>(5);
			List<BaseLocation> nextLocs = null;
			DestinationInfo ti;
			BaseLocation curLoc = null;
			BaseLocation destLoc = null;
			MineSection sec = null;
			MineLocation loc = null;
			bool debug = false;
			double sectionDistance = 0.0;
			double maxSearchDist = double.MaxValue;
			bool foundRoute = false;
			// A new serial starts this search; see FindRouteTo for the meaning of positive and
			// negative marks.
			CurrentSerialIndex++;
			pathCalcList.Add(fromLoc);
			fromLoc.TraverseInformation.SetParentInformation(null, null, 0.0, true, 0);
			while (pathCalcList.Count > 0)
			{
				// The traversinfo data in all nodes are used as this is an algorithm simular to dijkstra.
				// e.g. At the end of succesfull work the nodes contains parentnodelinks to recreate the route back.
				curLoc = pathCalcList[0];
				pathCalcList.RemoveAt(0);
				switch (destType)
				{
					case DestinationEnum.NearestLoaderBayOrTTP:
					case DestinationEnum.NearestEntryIntoAreaServiceLocationOrTTP:
						// Use this checking only if the vehicle is indeed doing area transfer!
						if (curLoc != fromLoc && curLoc.Type == BaseLocation.LocationTypeEnum.MeetingLocation)
						{
							loc = curLoc as MineLocation;
							if ((destType == DestinationEnum.NearestLoaderBayOrTTP || loc.Area == area) == false)
							    break;
							// Setting curLoc to null when the location is farther than the best
							// one stops its expansion below.
							foundStatus.FoundStatus = TransportDestinationFoundStatusEnum.Found;
							if (curLoc.TraverseInformation.DistanceToHereThroughFirstParent < maxSearchDist)
							{
								foundRoute = true;
								maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
								destLoc = loc;
							}
							else
								curLoc = null;
						}
						break;
					case DestinationEnum.NearestOccupiableVehicle:
						foundStatus.FoundStatus = TransportDestinationFoundStatusEnum.Found;
						// A location is a goal when one of its sections is not occupied by this
						// vehicle.
						for (int i = 0; i < curLoc.SectionsWithoutRoute.Count; i++)
						{
							if (curLoc.SectionsWithoutRoute[i].TrafficStatusShared == null ||
								curLoc.SectionsWithoutRoute[i].TrafficStatusShared.CurrentVehicle == null ||
								curLoc.SectionsWithoutRoute[i].TrafficStatusShared.CurrentVehicle != veh)
							{
								if (curLoc.TraverseInformation.DistanceToHereThroughFirstParent < maxSearchDist)
								{
									foundRoute = true;
									maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
									destLoc = curLoc;
								}
								else
								{
									curLoc = null;
									break;
								}
							}
						}
						break;
					case DestinationEnum.NearestOccupiableVehicleInDepot:
						// A depot location qualifies when none of its sections has a traffic
						// status, or all of several share one traffic status.
						Dictionary<TrafficStatus, int> trafGroupCount = new Dictionary<TrafficStatus, int>();
						for (int i = 0; i < curLoc.SectionsWithoutRoute.Count; i++)
						{
							if (curLoc.SectionsWithoutRoute[i].TrafficStatusShared != null)
							{
								if (trafGroupCount.ContainsKey(curLoc.SectionsWithoutRoute[i].TrafficStatusShared) == false)
									trafGroupCount.Add(curLoc.SectionsWithoutRoute[i].TrafficStatusShared, 1);
								else
									trafGroupCount[curLoc.SectionsWithoutRoute[i].TrafficStatusShared]++;
							}
							else
							{
								trafGroupCount.Clear();
								break;
							}
						}
						if ((trafGroupCount.Count == 0 || (trafGroupCount.Count == 1 && curLoc.SectionsWithoutRoute.Count > 1)))
						{
							if (transportAlternative >= 0)
								AddDestinationToTestedDestinationsList(testedDestinations, (MineLocation)curLoc, ri, transportAlternative);
							foundRoute = true;
							maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
							destLoc = curLoc;
						}
						break;
					default:
						// Only real destinations are tested: not the start, HP, development or
						// meeting locations.
						if (curLoc != fromLoc && curLoc.Type != BaseLocation.LocationTypeEnum.HP && curLoc.Type != BaseLocation.LocationTypeEnum.Development && curLoc.Type != BaseLocation.LocationTypeEnum.MeetingLocation)
						{
							// check all locations - thusly no else statement
							foundStatus.FoundStatus = TransportDestinationFoundStatusEnum.FoundButNotUsable;
							loc = curLoc as MineLocation;
							switch (destType)
							{
								case DestinationEnum.NearestServiceLocation:
									if (Simulator.Instance.IsDestinationMineAreaValid(area, curLoc.Area, ltInfo) &&
										curLoc.Type == BaseLocation.LocationTypeEnum.WorkShop && curLoc.State != LocationStateEnum.Deactivated)
									{
										if (transportAlternative >= 0)
											AddDestinationToTestedDestinationsList(testedDestinations, (MineLocation)curLoc, ri, transportAlternative);
										if (curLoc.TraverseInformation.DistanceToHereThroughFirstParent < maxSearchDist)
										{
											foundRoute = true;
											maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
											destLoc = (MineLocation)curLoc;
										}
										else
											curLoc = null;
									}
									break;
								case DestinationEnum.NearestStockpileOrIntersection:
									if (Simulator.Instance.IsDestinationMineAreaValid(area, curLoc.Area, ltInfo) &&
										(curLoc.Type == BaseLocation.LocationTypeEnum.Recipient))
									{
										// The validity check also gathers destinations able to
										// take the rock normally, up to the limit in ltInfo.
										ts = IsDestinationValid((MineLocation)curLoc, ri, area, ltInfo, loc.WorkAreaType, ref tmpDestCheckData);
										if (ts == TransportDestinationStatus.Usable)
										{
											if (curLoc.TraverseInformation.DistanceToHereThroughFirstParent < maxSearchDist)
											{
												foundRoute = true;
												maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
												destLoc = (MineLocation)curLoc;
											}
											else
												curLoc = null;
										}
										// Every tested destination is recorded with its status,
										// even unusable ones, when a transport alternative is
										// given.
										if (transportAlternative >= 0)
										{
											ti = AddDestinationToTestedDestinationsList(testedDestinations, loc, ri, transportAlternative);
											ti.TransportStatus = ts;
										}
									}
									break;
								case DestinationEnum.NearestOpenStopeOrDump:
									if (Simulator.Instance.IsDestinationMineAreaValid(area, curLoc.Area, ltInfo) &&
										(curLoc.Type == BaseLocation.LocationTypeEnum.Recipient || (curLoc.Type == BaseLocation.LocationTypeEnum.TTP && ((TopTransferPass)curLoc).EndLocation.Type == BaseLocation.LocationTypeEnum.Recipient)))
									{
										ts = IsDestinationValid((MineLocation)curLoc, ri, area, ltInfo, loc.WorkAreaType, ref tmpDestCheckData);
										if (ts == TransportDestinationStatus.Usable)
										{
											if (curLoc.TraverseInformation.DistanceToHereThroughFirstParent < maxSearchDist)
											{
												foundRoute = true;
												maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
												destLoc = (MineLocation)curLoc;
											}
											else
											    curLoc = null;
										}
										if (transportAlternative >= 0)
										{
											ti = AddDestinationToTestedDestinationsList(testedDestinations, loc, ri, transportAlternative);
											ti.TransportStatus = ts;
										}
									}
									break;
								case DestinationEnum.NearestPassWhereCanBeOut2nd:
									if (Simulator.Instance.IsDestinationMineAreaValid(area, curLoc.Area, ltInfo))
									{
										ts = IsDestinationValid((MineLocation)curLoc, ri, area, ltInfo, loc.WorkAreaType, ref tmpDestCheckData);
										if (ts == TransportDestinationStatus.Usable)
										{
											if (curLoc.TraverseInformation.DistanceToHereThroughFirstParent < maxSearchDist)
											{
												foundRoute = true;
												maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
												destLoc = (MineLocation)curLoc;
											}
											else
											    curLoc = null;
										}
										if (transportAlternative >= 0)
										{
											ti = AddDestinationToTestedDestinationsList(testedDestinations, loc, ri, transportAlternative);
											ti.TransportStatus = ts;
										}
									}
									break;
								case DestinationEnum.NearestLoaderBay:
									if (Simulator.Instance.IsDestinationMineAreaValid(area, curLoc.Area, ltInfo) &&
									   (curLoc.Type == BaseLocation.LocationTypeEnum.LoadingBay || curLoc.Type == BaseLocation.LocationTypeEnum.TTP))
									{
										ts = IsDestinationValid((MineLocation)curLoc, ri, area, ltInfo, loc.WorkAreaType, ref tmpDestCheckData);
										if (ts == TransportDestinationStatus.Usable)
										{
											if (curLoc.TraverseInformation.DistanceToHereThroughFirstParent < maxSearchDist)
											{
												foundRoute = true;
												maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
												destLoc = (MineLocation)curLoc;
											}
											else
												curLoc = null;
										}
										if (transportAlternative >= 0)
										{
											ti = AddDestinationToTestedDestinationsList(testedDestinations, loc, ri, transportAlternative);
											ti.TransportStatus = ts;
										}
									}
									break;
							}
						}
						break;
				}
				// do the actual dijkstra work :)
				if (curLoc != null)
				{
					nextLocs = curLoc.GetSuccessors(curLoc.TraverseInformation.ParentLocations[0].ParentLocation);
					if (debug == true)
						Console.WriteLine(string.Format("{0} {1} st", curLoc.ID, nextLocs.Count));
					foreach (BaseLocation item in nextLocs)
					{
						sec = curLoc.FindSection(item, true, false);
						if (sec != null)
						{
							if (!transportMustBePossible || sec.CanBeUsedForTransport)
							{
								if (sec.Type == MineSection.SectionTypeEnum.Development ||// do not take valid dev sections
									sec.Type == MineSection.SectionTypeEnum.Shaft)
								{
									if (((DevelopmentSectionData)sec).SectionDone == false)
										continue;
								}
								// Add the length of the edge between the nodes
								sectionDistance = curLoc.TraverseInformation.DistanceToHereThroughFirstParent + sec.Distance;
								// Pruning:
								// First do pruning on the branch -if the path exceeds any known rstime then the search can be discarded
								if (sectionDistance >= maxSearchDist)
								    continue;
								// Check if we have been to the node before:
								if (item.LastSerialIndex == CurrentSerialIndex)
								{
									// yes set new route if the route distance is shorter
									if (sectionDistance < item.TraverseInformation.DistanceToHereThroughFirstParent)
									item.TraverseInformation.SetParentInformation(curLoc, sec, sectionDistance, true, 0);
								}
								else if (item.LastSerialIndex == -CurrentSerialIndex)
								{
									// if last visited is flagged negative -> traverse back link to make tree (not precisedly needed but traverse efficient)
									// The algorithm will end in calculated locations that have a negative last traverse info serial... (the continue above will not hurt)
									if (item.TraverseInformation.DistanceToHereThroughFirstParent > sectionDistance)
										item.TraverseInformation.SetParentInformation(curLoc, sec, sectionDistance, true, 0);
								}
								else
								{
									// this is the first visit to the child node
									item.LastSerialIndex = CurrentSerialIndex;
									// Direction is checked on the first visit only, as in
									// FindRouteTo.
									if (sec.TransportDirection != DirectionEnum.OneWay &&
										((sec.StartLoc == curLoc && sec.TransportDirection != DirectionEnum.AToB) ||
										(sec.EndLoc == curLoc && sec.TransportDirection != DirectionEnum.BToA)))
										continue;

									if ((sec.StartLoc == curLoc && sec.TransportDirection == DirectionEnum.AToB) ||
										(sec.EndLoc == curLoc && sec.TransportDirection == DirectionEnum.BToA))
										item.OneDirectionalToHere = true;
									else
										item.OneDirectionalToHere = false;

									if (debug == true)
										Console.WriteLine(string.Format("secID:{0} dist:{1} slutID:{2}", sec.ID, sec.Distance, item.ID));
									// add the location to this pass continue search sequence of dijkstra
									item.TraverseInformation.SetParentInformation(curLoc, sec, sectionDistance, true, 0);
									pathCalcList.Add(item);
								}
							}
						}
					}
					curLoc.LastSerialIndex = -CurrentSerialIndex;
				}
			}
			// An empty tested list is handed back as null.
			if (testedDestinations.Count == 0)
				testedDestinations = null;

			if (foundRoute == true)
			{
				// yes found a route of the above
				// reconstruct the route and return it.
				foundStatus.FoundStatus = TransportDestinationFoundStatusEnum.Found;
				foundStatus.FoundLocation = destLoc;
				if (destLoc != fromLoc)
				{
					curLoc = destLoc;
					// An existing section to the destination is reused; otherwise a route section
					// is created from the search.
					sec = fromLoc.FindSection(destLoc, true, false);
					if (sec == null)
					{
						List<BaseLocation> routeList = new List<BaseLocation>();
						if (curLoc.OneDirectionalToHere == true)
							oneDirectional = true;
						// The destination is left out of the route, and the loop below adds the
						// start, which is then skipped.
						curLoc = curLoc.TraverseInformation.ParentLocations[0].ParentLocation;
						while (curLoc != null)
						{
							routeList.Insert(0, curLoc);
							if (curLoc.OneDirectionalToHere == true)
								oneDirectional = true;
							curLoc = curLoc.TraverseInformation.ParentLocations[0].ParentLocation;
						}
						List<BaseLocation> routeLocsWithoutStartAndEnd = new List<BaseLocation>();
						for (int i = 1; i < routeList.Count; i++) // skip the start location
							routeLocsWithoutStartAndEnd.Add(routeList[i]);
						// The route length is maxSearchDist, which equals the destination's
						// distance at the time it was found.
						sec = CreateSection(fromLoc, destLoc, routeLocsWithoutStartAndEnd, maxSearchDist, Guid.Empty);
						if (oneDirectional == true)
							sec.TransportDirection = DirectionEnum.AToB;
					}
					foundStatus.FoundSection = sec;
				}
			}
			return foundStatus;
		}

		/// <summary>
		/// Gets the closest work location.
		/// </summary>
		/// <param name="currentLoc">The current loc.</param>
		/// <param name="workLocations">The work locations.</param>
		/// <returns></returns>
		internal MineLocation GetClosestWorkLocation(BaseLocation currentLoc, ArrayList workLocations)
		{
			if (workLocations == null || workLocations.Count == 0)
				return null;

			ArrayList pathCalcList = new ArrayList(5);
			ArrayList alreadyCalcList = new ArrayList(5);
			List<BaseLocation> nextLocs = null;
			BaseLocation curLoc = null;
			BaseLocation foundLoc = null;
			BaseLocation calcLoc = null;
			MineSection sec = null;
			CurrentSerialIndex++;
			double sectionDistance = 0.0;
			double maxSearchDist = double.MaxValue;
			MineLocation foundWorkLoc = null;

			pathCalcList.Add(currentLoc);
			currentLoc.TraverseInformation.SetParentInformation(null, null, 0.0, true, 0);
			while (pathCalcList.Count > 0)
			{
				curLoc = (BaseLocation)pathCalcList[0];
				pathCalcList.RemoveAt(0);
				// The first work location taken from the list caps the search; nearer ones found
				// later replace it.
				if (workLocations.Contains(curLoc))
				{
					maxSearchDist = curLoc.TraverseInformation.DistanceToHereThroughFirstParent;
					foundWorkLoc = (MineLocation)curLoc;// found distance
				}
				else
				{
					nextLocs = curLoc.GetSuccessors(curLoc.TraverseInformation.ParentLocations[0].ParentLocation);
					foreach (BaseLocation item in nextLocs)
					{
						// A location is looked at again only if a better bound is now known.
						if (item.LastSerialIndex != CurrentSerialIndex || 
							(maxSearchDist != double.MaxValue && item.TraverseInformation.DistanceToHereThroughFirstParent < maxSearchDist))
						{
							//Check if this location has been visited before
							item.LastSerialIndex = CurrentSerialIndex;
							if (item.TraverseInformation.DistanceToHereThroughFirstParent < maxSearchDist)
							{
								sec = curLoc.FindSection(item, true, false);
								if (sec == null)
								{
									// Clearing the mark lets another path reach a location whose
									// section here is unusable.
									item.LastSerialIndex = 0;
									continue;
								}
								if (sec.Type == MineSection.SectionTypeEnum.Development ||
									sec.Type == MineSection.SectionTypeEnum.Shaft)
								{
									if (((DevelopmentSectionData)sec).SectionDone == false)
									{
										item.LastSerialIndex = 0;
										continue;
									}
								}

								sectionDistance = curLoc.TraverseInformation.DistanceToHereThroughFirstParent + sec.Distance;
								if (sectionDistance < maxSearchDist)
								{
									// Yupp - check if we are here before
									calcLoc = null;
									if (pathCalcList.Contains(item))
										calcLoc = (BaseLocation)pathCalcList[pathCalcList.IndexOf(item)];
									if (calcLoc != null)
									{
										if (sectionDistance < calcLoc.TraverseInformation.DistanceToHereThroughFirstParent)
											item.TraverseInformation.SetParentInformation(curLoc, sec, sectionDistance, true, 0);// replace entry
									}
									else
									{
										foundLoc = null;
										if (alreadyCalcList.Contains(item))
											foundLoc = (BaseLocation)alreadyCalcList[alreadyCalcList.IndexOf(item)];
										if (foundLoc != null)
										{
											if (sectionDistance < item.TraverseInformation.DistanceToHereThroughFirstParent)
												item.TraverseInformation.SetParentInformation(curLoc, sec, sectionDistance, true, 0);// add entry
										}
										else
										{
											pathCalcList.Remove(calcLoc);
											alreadyCalcList.Remove(foundLoc);
											item.TraverseInformation.SetParentInformation(curLoc, sec, sectionDistance, true, 0);// this is the current entry
											pathCalcList.Add(item);
										}
									}
								}
							}
						}
					}

					alreadyCalcList.Add(curLoc);
				}
			}
			return foundWorkLoc;
		}

		/// <summary>
		/// Finds the sections. This method will add sections to the input list of sections if specified.
		/// 
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="list2Fill">The list2 fill.</param>
		/// <returns></returns>
		internal List<MineSection> FindSections(MineSection.SectionTypeEnum type, List<MineSection> list2Fill)
		{
			// The given list is filled in place; if it stays empty null is returned even though
			// the caller's list exists.
			List<MineSection> found = list2Fill;
			if (found == null)
				found = new List<MineSection>();
			for (int i = 0; i < ConnectionList.Count; i++)
			{
				if (ConnectionList[i].Type == type)
					found.Add(ConnectionList[i]);
			}
			if (found.Count == 0)
				return null;
			return found;
		}

		/// <summary>
		/// When a dest loc change it status this function is called to inform all locations in the SyvoLia and let them
		/// take appropriate action.
		/// </summary>
		/// <param name="loc">The loc.</param>
		internal void DestLocationChangedStatus(MineLocation loc)
		{
			this.LastEvents.LastTimeDestinationLocationChangedState = Simulator.Instance.CurrentSimulationTime;
			// There are a dest location, that got availabe.
			// Activate "all" locations to check if the have been blocked because of this. 
			for (int i = 0; i < this.ProcessLocations.Count; i++)
			{
				// All process locations are told, not only active ones.
				this.ProcessLocations[i].DestLocationChangedStatus(loc);
			}
		}

		/// <summary>
		/// Updates the station ID.
		/// </summary>
		/// <param name="oldID">The old ID.</param>
		/// <param name="loc">The loc.</param>
		internal void UpdateStationID(Guid oldID, BaseLocation loc)
		{
			// Only the ID key changes; StationList keeps the same object.
			if (StationIDList.ContainsKey(oldID))
			{
				StationIDList.Remove(oldID);
				StationIDList.Add(loc.ID, loc);

			}
		}

		/// <summary>
		/// Secs the available changed.
		/// </summary>
		/// <param name="sec">The sec.</param>
		/// <param name="availableState">if set to <c>true</c> [available state].</param>
		internal void SectionAvailableChanged(MineSection sec, bool availableState)
		{
			List<Guid> idsInRoute;
			List<MineSection> secs = null;
			BaseLocation tmpLoc = null;
			MineLocation mLoc = null;
			// For each location every route section passing through sec gets the new availability.
			for (int i = 0; i < this.StationList.Count; i++)
			{
				foreach (KeyValuePair<Guid, List<MineSection>> item in this.StationList[i].Sections)
				{
					secs = item.Value;
					for (int j = 0; j < secs.Count; j++)
					{
						if (secs[j].Route != null)
						{
							idsInRoute = secs[j].GetSectionIDsInRoute();
							for (int k = 0; k < idsInRoute.Count; k++)
							{
								if (idsInRoute[k] == sec.ID)
								{
									secs[j].Available = availableState;
									if (availableState == false)
									{
										tmpLoc = this.StationList[i];
										// The index i walks StationList but also indexes
										// PossibleDestinations here, so both lists must line up
										// for this test to mean the same location.
										if (tmpLoc.Type != BaseLocation.LocationTypeEnum.HP && this.PossibleDestinations.Contains((MineLocation)tmpLoc))
										{
											tmpLoc = this.FindLocation(item.Key);
											if (tmpLoc.Type != BaseLocation.LocationTypeEnum.HP)
											{
												mLoc = (MineLocation)tmpLoc;
												if (mLoc.TransportDestination == this.PossibleDestinations[i] &&
													mLoc.CurrentActivityStatus.LTStatus != null)
													mLoc.DestinationHasBecomeUnAvailable(this.PossibleDestinations[i]);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Only the available case tells all locations at once; the unavailable case is handled
			// per location above.
			if (availableState == true)
				NewPathHasBecomeAvailable();
		}

		/// <summary>
		/// Resets the destination search info.
		/// </summary>
		internal void ResetDestinationSearchInfo()
		{
			// Resets all locations to they dont have any tested destinations from before....
			for (int i = 0; i < ProcessLocations.Count; i++)
			{
				// Clearing the searched info forces a new destination search the next time.
				ProcessLocations[i].DestinationsSearchedInfo = null;
			}
		}

		/// <summary>
		/// Pauses all work in a specific area.
		/// </summary>
		/// <param name="area">The area.</param>
		private void PauseAllWorkInArea(int area,CProcess caller)
		{
			// The caller is held for zero time before vehicles in the area are paused.
			if (caller != null)
				caller.Hold(0.0);

			if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None &&
					(Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.AreaAvailability) != 0 && area == 1)
				Simulator._logger.InfoFormat("Time:{0}; Area {1} not available.",Simulator.Instance.CurrentSimulationTime,area);
			
			Simulator.Instance.Vehicles.PauseAllWorkInArea(area);
		}

		/// <summary>
		/// Removes the process location that is not available in the layout and returns it so it can be used in another layout later
		/// </summary>
		/// <param name="locID">The loc ID.</param>
		/// <returns></returns>
		internal BaseLocation RemoveAsProcessLocation(Guid locID)
		{
			MineLocation loc = (MineLocation)FindLocation(locID);
			// A removed process location is kept in RemovedProcessLocations so it can be used
			// again.
			int index = ProcessLocations.FindIndex(l => l.ID == locID);
			if (index >= 0)
			{
				ProcessLocations.RemoveAt(index);
				if (RemovedProcessLocations == null)
					RemovedProcessLocations = new List<MineLocation>();
				RemovedProcessLocations.Add(loc);
			}
			if (loc.RecipientType != MineLocation.RecipientTypeEnum.NotValid)
			{
				index = PossibleDestinations.IndexOf(loc);
				if (index >= 0)
				{
					PossibleDestinations.RemoveAt(index);
					// An emptied destination list becomes null, matching how FindLocations expects
					// it.
					if (PossibleDestinations.Count == 0)
						PossibleDestinations = null;
				}
			}
			return loc;
		}

		/// <summary>
		/// Determines whether is mine location a valid destination for rocks described by rockinfo.
		/// </summary>
		/// <param name="loc">The loc.</param>
		/// <param name="ri">The rockinfo.</param>
		/// <param name="area">The area.</param>
		/// <param name="ltInfo">The load/transport information.</param>
		/// <param name="workAreaType">The work area type.</param>
		/// <param name="destCheckInfo">Collected destinations that can receive the rock normally.</param>
		internal TransportDestinationStatus IsDestinationValid(MineLocation loc, RockInfo ri, int area, LoadingTransportInfo ltInfo, WorkAreaTypeEnum workAreaType, ref DestinationCheckInfo destCheckInfo)
		{
			int minAnssersToBeChecked = 0;
			if (ltInfo != null)
			{
				minAnssersToBeChecked = ltInfo.MaximumNumberOfLocationsToCheck;
				if (ltInfo.TransportDestinationID != Guid.Empty)
				{
					// A fixed destination in ltInfo allows only that location and turns off the
					// collection of normal destinations.
					minAnssersToBeChecked = 0;
					if (loc.ID != ltInfo.TransportDestinationID)
						return TransportDestinationStatus.NotValidBecauseOfRockPriorityRules;
				}
			}
			if (minAnssersToBeChecked != 0 && loc.CanRecieveRockNormally(ri, area))
			{
				if (destCheckInfo == null)
					destCheckInfo = new DestinationCheckInfo();
				// The list keeps the nearest minAnssersToBeChecked destinations; once full,
				// MaximumAllowedDestnation is the distance of the last one kept.
				if (destCheckInfo.DestinationList.Count < minAnssersToBeChecked || loc.TraverseInformation.DistanceToHereThroughFirstParent < destCheckInfo.MaximumAllowedDestnation)
				{
					destCheckInfo.DestinationList.Insert(loc, loc.TraverseInformation.DistanceToHereThroughFirstParent, ri.RockType, 0, DestinationInfo.StateEnum.TestedAndOK);
					// For example with a limit of 3 and kept distances 40, 55 and 70, the maximum
					// becomes 70.
					if (destCheckInfo.DestinationList.Count >= minAnssersToBeChecked)
						destCheckInfo.MaximumAllowedDestnation = destCheckInfo.DestinationList[minAnssersToBeChecked - 1].Distance;
				}
			}
			TransportDestinationStatus t = loc.CanRecieveRock(ri, area, Guid.Empty, workAreaType);
			if (t == TransportDestinationStatus.Usable)
				return t;
			else
				return t;
		}

		/// <summary>
		/// Gets the next possible meeting spot on a path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="currentLoc">The current loc.</param>
		/// <param name="target">The target.</param>
		/// <returns></returns>
		internal BaseLocation GetNextPossibleMeetingSpot(MineSection path, BaseLocation currentLoc, BaseLocation target, out Guid sectionIDToMeetingSpot)
		{
			sectionIDToMeetingSpot = Guid.Empty;
			int indexOfTarget = 0;
			string st;
			List<BaseLocation> locs = null;
			int index = 0;
			List<Guid> secIDsInRoute = null;

			try
			{
				if (currentLoc == target)
					return currentLoc;

				if (path.Route != null)
				{
					indexOfTarget = path.Route.RouteLength;
					locs = path.Route.GetLocations();
					secIDsInRoute = path.GetSectionIDsInRoute();
					// The route is reversed when the target is its first station, so the walk
					// always runs toward the target.
					if (path.ConnectedStations[0] == target.ID)
					{
						locs.Reverse();
						secIDsInRoute.Reverse();
					}
					index = locs.IndexOf(currentLoc);
					index++;
					// The walk moves from the step after the current location to the first one
					// where vehicles can meet; the target ends it.
					while (index < indexOfTarget && locs[index].MeetingStatus != BaseLocation.MeetingStatusEnum.MeetingPossible)
						index++;
					if (index >= indexOfTarget)
					{
						sectionIDToMeetingSpot = secIDsInRoute[index];
						return target;
					}
					sectionIDToMeetingSpot = secIDsInRoute[index];
					return locs[index];
				}
				return target;
			}
			catch (Exception)
			{
				// Any error is rethrown with the time and method name, and the original exception
				// is not attached.
				st = string.Format("Time:{0}. In GetNextPossibleMeetingSpot", Scheduler.scheduler().CurrentTime());
				throw new Exception(st);
			}
		}

		/// <summary>
		/// Checks the sections for planned non available periods.
		/// </summary>
		internal void CheckSectionsForPlannedNonAvailablePeriods()
		{
			MineSection sec = null;
			for (int i = 0; i < this.ConnectionList.Count; i++)
			{
				sec = ConnectionList[i];
				// Only sections with planned periods are set up.
				if (sec.PlannedPeriodsNotAvailable != null)
					sec.InitializePlannedNonAvailablePeriods();
			}
		}

		/// <summary>
		///  Check closes crossing when one faces has other priorities. Then recalculate closest intersect for all the faces involved.
		/// </summary>
		/// <param name="iss">The Intersection status loc. which will recalculate all active faces.</param>
		internal void CheckAndRecalculateClosestValidIntersection(IntersectionStatus iss)
		{
			DevelopmentSectionData devSec = null;
			try
			{
				// A copy of ActiveFacesAtEndOfReportPeriods is taken because recalculating may
				// change iss.ActiveFaces.
				List<IntersectionStatus.LocationInfo> activeFaces = new List<IntersectionStatus.LocationInfo>(iss.ActiveFaces);
				for (int actFaceIndex = 0; activeFaces != null && actFaceIndex < activeFaces.Count; actFaceIndex++)
				{
					devSec = ((DevelopmentLocation)activeFaces[actFaceIndex].Loc).ThisSection;
					devSec.RecalculateClosestCrossing();					
				}
			}
			catch (Exception ex)
			{
				// Errors are only written to the console and the loop is left.
				Console.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Gets a value indicating whether all locations are done.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if all objects done; otherwise, <c>false</c>.
		/// </value>
		public bool AllObjectsDone
		{
			get
			{
				for (int i = 0; i < this.StationList.Count; i++)
				{
					// Loading bays are ignored when deciding if all locations are finished.
					if (this.StationList[i] is MineLocation && ((MineLocation)this.StationList[i]).Type != BaseLocation.LocationTypeEnum.LoadingBay)
					{
						if (((MineLocation)this.StationList[i]).IsFinished == false)
							return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Gets the station.
		/// </summary>
		/// <value></value>
		public BaseLocation this[int index]
		{
			get { return this.StationList[index]; }
		}

		/// <summary>
		/// Gets a value indicating whether all sections are done.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if all sections are dome; otherwise, <c>false</c>.
		/// </value>
		public bool AllSectionsDone
		{
			get
			{
				for (int i = 0; i < ConnectionList.Count; i++)
				{
					if (ConnectionList[i] is DevelopmentSectionData && 
						((DevelopmentSectionData)ConnectionList[i]).SectionDone == false)
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Determines whether ... = [true|false] is any section in start delay mode.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [is any section in start delay mode]; otherwise, <c>false</c>.
		/// </value>
		public bool IsAnySectionOrLocationInStartDelayMode
		{
			get
			{
				for (int i = 0; i < this.ConnectionList.Count; i++)
				{
					if (this.ConnectionList[i].Type != MineSection.SectionTypeEnum.Connection &&
						((DevelopmentSectionData)this.ConnectionList[i]).IsWaitingForStartDelay == true)
						return true;
				}
				return false;
			}
		}

		public bool SaveOutputData
		{
			get
			{
				if (ConnectionList.Count == 0)
					return false;
				// The getter reads only the first section; the setter writes all, so both agree
				// after a set.
				return ConnectionList[0].SaveOutputData;
			}
			set
			{
				for (int i = 0; i < this.ConnectionList.Count; i++)
				{
					ConnectionList[i].SaveOutputData = value;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating the total loaction count.
		/// </summary>
		/// <value>The location count.</value>
		public int LocationCount
		{
			get { return StationList.Count; }
		}

		/// <summary>
		/// Collect current wait status for all locations. Planned to be used in the cyclus debugging process. To extract the data for a
		/// statistics writer externally in the case where the simulator have not reacted since the last time 
		/// last AtWork event occured.
		/// </summary>
		/// <returns></returns>
		internal List<ActivityWaitStatus> CollectCurrentWaitStatus4Activities()
		{
			List<ActivityWaitStatus> awsList = new List<ActivityWaitStatus>();
			List<MineSection> secs = FindSections(MineSection.SectionTypeEnum.Development);
			DevelopmentSectionData sec = null;
			int k;
			double waitTime = 0.0;
			double curTime = Simulator.Instance.CurrentSimulationTime;
			ActivityStatus actStat = null;
			if (secs != null)
			{
				for (int i = 0; i < secs.Count; i++)
				{
					sec = (DevelopmentSectionData)secs[i];
					if (sec.SectionDone == false)
					{
						// A started section has StartedTime of 0 or more; unstarted ones are
						// explained by their masters.
						if (sec.StartedTime >= 0.0)
						{
							actStat = sec.CurrentActivityStatusAtFace;
							waitTime = curTime - actStat.ActivatedTime;
							for (k = 0; k < awsList.Count; k++)
							{
								if (awsList[k].MineArea == sec.Area)
								{
									awsList[k].AddWaitTime(waitTime, actStat.TheActivity, sec.OriginalName);
									break;
								}
							}
							// A new entry per area is added when no entry for that area exists
							// yet.
							if (k >= awsList.Count)
								awsList.Add(new ActivityWaitStatus(waitTime, sec.Area, actStat.TheActivity, sec.Name));
						}
						else
						{
							List<IDependentMaster> masters = sec.GetDependentMasters();
							MineSection master = null;
							DevelopmentSectionData subSec = null;
							if (masters != null)
							{

								string info = null;

								ActivityWaitStatus ws;
								for (k = 0; k < masters.Count; k++)
								{
									if (masters[k] is MineSection)
									{
										info = null;
										master = (MineSection)masters[k];
										if (master is DevelopmentSectionData)
										{
											subSec = (DevelopmentSectionData)master;
											if (subSec.SectionDone == true)
												info = "Master is complete but hasn't released control!";
											else if (subSec.StartedTime >= 0.0)
												info = "Master started but not yet finished!";
											else
												info = "Master not commenced!";
										}
										else
											info = "Section shouldn't have any dependecy to this master!";
										if (info != null)
										{
											ws = new ActivityWaitStatus(sec.OriginalName, sec.ID);
											awsList.Add(ws);
											ws.AddWaitingForMaster(master.ID, sec.OriginalName, info);
										}
									}
									else
									{
										ws = new ActivityWaitStatus(sec.OriginalName, sec.ID);
										awsList.Add(ws);
										info = string.Format("Master is object. ID = {0}", masters[k].ID);
										ws.AddWaitingForMaster(masters[k].ID, sec.OriginalName, info);
									}
								}
							}
						}
					}
				}
			}

			List<BaseLocation> locs = FindLocations(BaseLocation.LocationTypeEnum.Master);
			MineLocation mLoc = null;
			if (locs != null)
			{
				int i;
				for (k = 0; k < locs.Count; k++)
				{
					mLoc = (MineLocation)locs[k];
					// Masters ready for work or without an activity are left out.
					if (mLoc.State != LocationStateEnum.ReadyForWork && mLoc.CurrentActivityStatus != null)
					{
						actStat = mLoc.CurrentActivityStatus;
						waitTime = curTime - actStat.ActivatedTime;
						for (i = 0; i < awsList.Count; i++)
						{
							if (awsList[i].MineArea == mLoc.Area)
							{
								awsList[i].AddWaitTime(waitTime, actStat.TheActivity, mLoc.Name);
								break;
							}
						}
						if (i >= awsList.Count)
							awsList.Add(new ActivityWaitStatus(waitTime, mLoc.Area, actStat.TheActivity, mLoc.Name));
					}
				}
			}
			return awsList;
		}

		/// <summary>
		/// This method should be called by MineLocation when vehicles do not find transportation and need to wait for event triggering
		/// and thus be able to restart the search to be continued after the wait for the waiting MineLocation.
		/// </summary>
		/// <param name="loc">The loc.</param>
		/// <param name="eventType">Type of the event.</param>
		public void WaitForEvent(MineLocation loc, WaitEventTypeEnum eventType)
		{
			// One entry per location and event type, so a location waiting twice is woken once.
			WaitForEventInfo wfei = WaitForEventList.Find(w => w.WaitEvent == eventType && w.Loc.ID == loc.ID);
			if (wfei == null)
				WaitForEventList.Add(new WaitForEventInfo(eventType, loc));
		}

		/// <summary>
		/// Call the correct methods on wait location for the certain wait event for the travel transport sub routine to reiterate.
		/// </summary>
		/// <param name="eventType">Type of the event.</param>
		public void WaitEventTriggered(WaitEventTypeEnum eventType)
		{
			switch (eventType)
			{
				case WaitEventTypeEnum.MeetingPointAvailable:
					// The time of the event is stored before anyone is woken, so handlers see the
					// new time.
					this.LastEvents.LastTimeMeetingPointBecamaAvailableInLayout = Simulator.Instance.CurrentSimulationTime;
					break;
			}
			List<WaitForEventInfo> triggeredEvents = WaitForEventList.FindAll(w => w.WaitEvent == eventType);
			if (triggeredEvents != null && triggeredEvents.Count > 0)
			{
				// Entries are removed before the handlers run, so a handler that waits again is
				// kept for the next event.
				WaitForEventList.RemoveAll(w => w.WaitEvent == eventType);
				for (int i = 0; i < triggeredEvents.Count; i++)
					triggeredEvents[i].Loc.EventTriggered(eventType);
			}
		}
	}
}
