/*
 * Models a link between two locations (held in ConnectedStations, StartLoc and EndLoc) that
 * carries a distance, rolling resistance, two speed limits and an optional route of intermediate
 * locations. It saves and loads its values through versioned serialization and computes grade and
 * total length along its route. Route edits add or remove a location and, through the current
 * MineLayout, create the connecting sections. Sections created this way go into the static
 * NewlyAddedSections list, which every instance shares, so that Check2DeleteSection can delete
 * them again. It also keeps lists of master and slave dependency entries, which are registered in
 * both directions.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;
using SimBasics;
using SimCore;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// GetObjectData writes the version 3 key set and the deserialization constructor reads
    /// versions 1 to 3, and Clone depends on that round trip to make its copy.
    /// </summary>
    [Serializable()]
	public class Section:CBaseConnection, ISerializable
	{
        #region public variables
        /// <summary>
        /// Only the Type getter exposes this value; m_Type starts as Normal and is serialized with
        /// the other fields.
        /// </summary>
        public enum SectionTypeEnum
        {
            Normal = 0,
            Development,
            Shaft
        };
        /// <summary>
        /// Serialized under "CanMeet" and read back only from version 3 data, so sections loaded
        /// from older data keep this initializer value of true.
        /// </summary>
        public bool AllowMeetingsBetweenVehicles = true;
        /// <summary>
        /// Field initializers run before the deserialization constructor body, so any key missing
        /// from saved data leaves the value set here.
        /// </summary>
        public DirectionEnum TransportDirection = DirectionEnum.Any;
        public bool CanBeUsedForTransport = true;
        /// <summary>
        /// Version 1 and 2 data store this flag under the key "AllowMeeting", and the constructor
        /// reads that key into DoubleLanes.
        /// </summary>
        public bool DoubleLanes;
        /// <summary>
        /// Neither OriginalName nor MustExist is written by GetObjectData, so a deserialized or
        /// cloned section gets the initializer values.
        /// </summary>
        public string OriginalName = "";
        public bool MustExist;
        //optimization settings
        public bool UseUserGrade = false;
        /// <summary>
        /// Used by GetGrade instead of the elevation difference while UseUserGrade is true; it
        /// keeps its sign convention from start to end.
        /// </summary>
        public double UserGrade = 0;
        #endregion
        /// <summary>
        /// Backing field for Distance; deserialization and CalculateNewLength write it directly, so
        /// they skip the setter's range check, rounding and 0.01 floor.
        /// </summary>
        private double distance = 0;
        /// <summary>
        /// Static and not serialized: sections created by route edits are added here, and
        /// Check2DeleteSection removes an entry and deletes that section from the layout.
        /// </summary>
        public static ArrayList NewlyAddedSections = new ArrayList();
        /// <summary>
        /// Upper bound shared by the Distance, SpeedLimitUp and SpeedLimitDown setters.
        /// </summary>
        private const int MAX = 2000000000;
        private double m_RollingResistance;
        private double m_SpeedLimitUp;
        private double m_SpeedLimitDown;
        protected SectionTypeEnum m_Type = SectionTypeEnum.Normal;
        /// <summary>
        /// Null means the section has no intermediate locations; when set, its steps lie in order
        /// between StartLoc and EndLoc.
        /// </summary>
        private RouteInfo m_Route = null;
        /// <summary>
        /// STARTLOC and ENDLOC index ConnectedStations: entry 0 is the start station and entry 1 is
        /// the end station.
        /// </summary>
        protected const int STARTLOC = 0;
        protected const int ENDLOC = 1;

        /// <summary>
        /// Created on first use in AddDependentSlaveObject and not serialized; reset clears it.
        /// </summary>
        private DependentObjectInfoList DependentSlaveObjects;
        /// <summary>
        /// Created on first use in AddDependentMaster and not serialized;
        /// CanObjectStartWithDependencies treats null as having no masters.
        /// </summary>
        protected DependentObjectInfoList DependentMasterObjects;
        
        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="RR">Rolling Resistance</param>
        /// <param name="speedlimitUp">Max speed empty</param>
        /// <param name="speedlimitDown">Max speed loaded</param>
        /// <param name="doubleLanes">Section has double lanes</param>
        public Section(double RR, double speedlimitUp, double speedlimitDown, bool doubleLanes)
            :base(CBaseLayoutCollection.Instance.CurrentLayout.ID)
        {
            // The values go through the property setters, so out-of-range arguments throw here.
            // The base constructor takes the current layout's ID, so a current layout must exist
            // before a section is built.
            RollingResistance = RR;
            SpeedLimitUp = speedlimitUp;
            SpeedLimitDown = speedlimitDown;
            DoubleLanes = doubleLanes;
        }


        /// <summary>
        /// ISerializable members
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        /// 
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the section values, each under a fixed key that the
            // deserialization constructor reads back.
            base.GetObjectData(info, context);
            // The deserialization constructor switches on this version number to pick its key set.
            info.AddValue("SecVersion", 3);
            info.AddValue("Distance", distance);
            info.AddValue("RollingResistance", m_RollingResistance);
            info.AddValue("SpeedLimitUp", m_SpeedLimitUp);
            info.AddValue("SpeedLimitDown", m_SpeedLimitDown);
            info.AddValue("DoubleLanes", DoubleLanes);
            info.AddValue("Type", m_Type);
            info.AddValue("Route", m_Route);
            info.AddValue("CanMeet", AllowMeetingsBetweenVehicles);
            info.AddValue("TrnspDir", TransportDirection);
            info.AddValue("CanTrnsp", CanBeUsedForTransport);
            // These two keys sit inside the try block on the reading side, so data saved without
            // them still loads.
            info.AddValue("sUUG", UseUserGrade);
            info.AddValue("sUG", UserGrade);
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        ///
        protected Section(SerializationInfo info, StreamingContext context):base(info, context)
        {
            // Reads the version written by GetObjectData to choose which keys exist.
            int ver = info.GetInt32("SecVersion");
            switch (ver)
            {
                // Versions 1 and 2 share one key set; the values added in version 3 keep their
                // field initializer defaults.
                case 1:
                case 2:
                    distance = info.GetDouble("Distance");
                    m_RollingResistance = info.GetDouble("RollingResistance");
                    m_SpeedLimitUp = info.GetDouble("SpeedLimitUp");
                    m_SpeedLimitDown = info.GetDouble("SpeedLimitDown");
                    // The older key name "AllowMeeting" is mapped onto DoubleLanes.
                    DoubleLanes = info.GetBoolean("AllowMeeting");
                    m_Type = (SectionTypeEnum)info.GetValue("Type", typeof(SectionTypeEnum));
                    m_Route = (RouteInfo)info.GetValue("Route", typeof(RouteInfo));
                    break;
                case 3:
                    distance = info.GetDouble("Distance");
                    m_RollingResistance = info.GetDouble("RollingResistance");
                    m_SpeedLimitUp = info.GetDouble("SpeedLimitUp");
                    m_SpeedLimitDown = info.GetDouble("SpeedLimitDown");
                    DoubleLanes = info.GetBoolean("DoubleLanes");
                    m_Type = (SectionTypeEnum)info.GetValue("Type", typeof(SectionTypeEnum));
                    m_Route = (RouteInfo)info.GetValue("Route", typeof(RouteInfo));
                    AllowMeetingsBetweenVehicles = info.GetBoolean("CanMeet");
                    // SerializationInfo throws on a missing key and the catch drops it. Values
                    // read before the missing key are kept and later ones keep their defaults:
                    // with "TrnspDir" and "CanTrnsp" present but no "sUUG", UseUserGrade stays
                    // false and UserGrade stays 0.
                    try
                    {
                        TransportDirection = (DirectionEnum)info.GetValue("TrnspDir", typeof(DirectionEnum));
                        CanBeUsedForTransport = info.GetBoolean("CanTrnsp");
                        UseUserGrade = info.GetBoolean("sUUG");
                        UserGrade = info.GetDouble("sUG");
                    }
                    catch { }
                    break;

                // Any version other than 1, 2 or 3 stops deserialization with an exception.
                default: throw new Exception("Not supported version for graphic layout class!");
            }
        }
        #endregion constructors

        /// <summary>
        /// Get grade of section
        /// </summary>
        /// <param name="startLocID">start station ID for grade calculation</param>
        /// <returns></returns>
        public double GetGrade(int startLocID)
        {
            // A zero distance returns a grade of 0 before any division. The setter never stores 0,
            // but directly written values can.
            if (Distance == 0)
            {
                return 0;
            }
            double grade = 0;
            if (!UseUserGrade)
            {
                // Elevation difference from start to end, with its sign set by
                // GeneralSettings.ZDirection.
                double deltaZ = ((BaseLocation)StartLoc).Zelevation - ((BaseLocation)EndLoc).Zelevation;
                deltaZ *= GeneralSettings.ZDirection;

                // Distance is taken as the sloped length, so the horizontal run comes from
                // Pythagoras. For Distance 100 and deltaZ 6 the run is about 99.82 and the grade
                // is about 0.0601. If deltaZ is larger than Distance in size, the root is NaN and
                // so is the grade.
                double horDist = Math.Sqrt(Distance * Distance - deltaZ * deltaZ);
                grade = deltaZ / horDist;
            }
            else
            {
                grade = UserGrade;
            }
            // The grade is measured from start to end, so asking from the end station flips its
            // sign. Any other ID, including the start station, gets the value unchanged.
            if (startLocID == ConnectedStations[1].StationID)
            {
                grade = -grade;
            }
            return grade;
        }

        /// <summary>
        /// To verify the connections of the section
        /// </summary>
        /// <param name="Error"></param>
        /// <returns></returns>
        public override bool Verify(out string Error)
        {
            Error = "";
            // Base checks run first; if they fail, their error text is returned as is.
            if (!base.Verify(out Error)) return false;
            // A section whose two ends are the same station is rejected.
            if (ConnectedStations[STARTLOC].StationID == ConnectedStations[ENDLOC].StationID)
            {
                Error = string.Format("Start and end location cannot be the same location!");
                return false;
            }
            if (m_Route == null && distance > 0)
            {
                double z1 = ((BaseLocation)StartLoc).Zelevation;
                double z2 = ((BaseLocation)EndLoc).Zelevation;
            }
            RouteInfo r = Route;
            
            // The result is false if Error holds any text, even when base.Verify returned true.
            if (Error != "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears only the slave dependency entries; master entries are left as they are.
        /// </summary>
        public virtual void reset()
        {
            if (DependentSlaveObjects != null)
            {
                DependentSlaveObjects.Clear();
            }
        }

        #region public methods

        /// <summary>
        /// Takes loc2Remove out of the route and joins its two neighbours. With route Start-A-B-End
        /// and A removed, index is 0, so locBef stays Start and locAft becomes B. The legs Start-A
        /// and B-A are dropped if unused, and Start-B is created when missing and CreateMissing is
        /// true. Returns true or throws.
        /// </summary>
        public bool RemoveRouteStep(BaseLocation loc2Remove, bool CreateMissing)
        {
            MineLayout layout = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
            BaseLocation locBef = (BaseLocation)StartLoc;
            BaseLocation locAft = (BaseLocation)EndLoc;
            if (m_Route == null) throw new Exception(string.Format("There exists no route to delete the location {0} from",loc2Remove.Name));
            int index;
            BaseLocation[] locs = m_Route.GetLocations();
            // The index of the removed location picks its neighbours: index 0 keeps StartLoc
            // before it, and the last index keeps EndLoc after it.
            index = m_Route.GetIndex4RouteStep(loc2Remove.ID);
            if (index != 0)
            {
                locBef = locs[index - 1]; //if index=0 then locBef already equals StartLoc
            }
            if (index != m_Route.RouteLength - 1)
            {
                locAft = locs[index + 1]; //if index=lenght-1 then locAft already equals EndLoc
            }

            Section sec1, sec2, secNew;
            sec1 = locBef.FindSection(loc2Remove, false, false);
            sec2 = locAft.FindSection(loc2Remove, false, false);
            secNew = locBef.FindSection(locAft, false, false);
            // Both existing legs are dereferenced here, so sec1 and sec2 must exist. Their sum
            // becomes the length of a newly created joining section.
            double dist = sec1.Distance + sec2.Distance;
            if (secNew == null)
            {
                if (CreateMissing)
                {
                    //vi behöver skapa en ny sektion bara om vi har:
                    //xxxxx_R1_OriginalSection_R2_yyyyy där _-strecken visar den
                    //ursprungliga sektionen och R1 och R2 Rutterna. Däremot om vi har
                    //xxxxx_OriginalSection_R2_yyyyy behösr vi inte skapa någon ny sektion
                    secNew = layout.CreateSection(locBef, locAft, dist);
                    NewlyAddedSections.Add(secNew);
                }
            }
            // secNew may still be null here if it was missing and CreateMissing was false.
            m_Route.RemoveRouteStep(loc2Remove.ID, secNew); //creates necessary sections
            //delete old sections that doesn't have any other Route
            Check2DeleteSection(sec1, layout);
            Check2DeleteSection(sec2, layout);
            //if there exists no route anymore, delete it
            if (secNew != null && secNew.Route != null && secNew.Route.RouteLength == 0)
            {
                Route = null;
            }
            return true;
        }
        /// <summary>
        /// Add a new location to the existing route
        /// </summary>
        /// <param name="loc2Add"></param>
        /// <param name="locBefore">Location to add the new location loc2Add before, "null" = before End location</param>
        public void AddRouteStep(BaseLocation loc2Add, BaseLocation locBefore)
        {
            MineLayout layout = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
            BaseLocation locBef=(BaseLocation)StartLoc;
            BaseLocation locAft = (BaseLocation)EndLoc;
            int index;
            if (m_Route != null)
            {
                // A location already in the route throws rather than being added twice.
                index = m_Route.GetIndex4RouteStep(loc2Add.ID);
                if (index >= 0)
                {
                    throw new Exception(string.Format("The location {0} already exists in route. It cannot be added twice!",loc2Add.Name));
                }
                if (locBefore == null)
                {
                    // Index -1 makes locAft the first route step. With an empty route, -1 equals
                    // RouteLength - 1, so locAft stays EndLoc.
                    index = -1;
                }
                else
                {
                    index = m_Route.GetIndex4RouteStep(locBefore.ID);
                }
                // When locBefore is the last route step, locAft stays EndLoc.
                if (index != m_Route.RouteLength - 1)
                {
                    BaseLocation[] locs = m_Route.GetLocations();
                    locAft = locs[index + 1];
                }
            }
            // locBefore becomes the preceding location unless it is null or the start station, in
            // which case StartLoc stays in place.
            if (locBefore != null && locBefore.ID != ConnectedStations[0].StationID)
            {
                locBef = locBefore;
            }
            Section oldSec,sec1, sec2;
            // oldSec is the direct leg being split; sec1 and sec2 are any legs that already reach
            // the new location.
            oldSec = locBef.FindSection(locAft, false,false);
            sec1 = locBef.FindSection(loc2Add, false,false);
            sec2 = locAft.FindSection(loc2Add, false, false);
            if (m_Route == null) m_Route = new RouteInfo();
            int missing = 0;
            // The length left for new legs is oldSec's length minus the legs that exist, split
            // evenly over the missing ones. With oldSec at 100 and sec1 at 30, a missing sec2 gets
            // 70. With neither leg present, each gets 50. Without oldSec the start value is 0.
            double newSecDist = 0;
            if (oldSec != null)
            {
                newSecDist = oldSec.Distance;
            }
            if (sec1 == null)
            {
                missing++;
            }
            else
            {
                newSecDist -= sec1.Distance;
            }
            if (sec2 == null)
            {
                missing++;
            }
            else
            {
                newSecDist -= sec2.Distance;
            }
            if (missing > 0)
            {
                // A remainder of zero or less, as when existing legs are longer than oldSec, gives
                // new legs a distance of 0.
                if (newSecDist <= 0)
                {
                    newSecDist = 0;
                }
                else
                {
                    newSecDist = newSecDist / missing;
                }
            }
            if (sec1 == null)
            {
                sec1 = layout.CreateSection(locBef, loc2Add, newSecDist);
                NewlyAddedSections.Add(sec1);
            }
            if (sec2 == null)
            {
                sec2 = layout.CreateSection(loc2Add, locAft, newSecDist);
                NewlyAddedSections.Add(sec2);
            }
            // RouteInfo receives null for an insert at the front, matching how locBef was chosen
            // above.
            if (locBefore == null || locBefore.ID == ConnectedStations[0].StationID)
            {
                m_Route.AddRouteStep(loc2Add, null, sec1, sec2);
            }
            else
            {
                m_Route.AddRouteStep(loc2Add, locBefore, sec1, sec2);
            }
            // The meeting status of the new location is recalculated once it lies on the route.
            loc2Add.CalculateMeetingStatus(false);
            // The split leg is removed if it was created during route editing, or if it is unused
            // and has zero distance.
            Check2DeleteSection(oldSec, layout);
        }

        /// <summary>
        /// Same neighbour lookup and front-insert handling as AddRouteStep, but it skips the
        /// duplicate check and creates no sections. The sectionIDs go unchanged to
        /// RouteInfo.AddRouteSteps.
        /// </summary>
        public void AddRouteSteps(BaseLocation[] locs2Add, BaseLocation locBefore, int[] sectionIDs)
        {
            MineLayout layout = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
            BaseLocation locBef = (BaseLocation)StartLoc;
            BaseLocation locAft = (BaseLocation)EndLoc;
            int index;
            if (m_Route != null)
            {
                if (locBefore == null)
                {
                    index = -1;
                }
                else
                {
                    index = m_Route.GetIndex4RouteStep(locBefore.ID);
                }
                if (index != m_Route.RouteLength - 1)
                {
                    BaseLocation[] locs = m_Route.GetLocations();
                    locAft = locs[index + 1];
                }
            }
            if (locBefore != null && locBefore.ID != ConnectedStations[0].StationID)
            {
                locBef = locBefore;
            }
            Section oldSec;
            oldSec = locBef.FindSection(locAft, false, false);
            if (m_Route == null) m_Route = new RouteInfo();
            if (locBefore == null || locBefore.ID == ConnectedStations[0].StationID)
            {
                m_Route.AddRouteSteps(locs2Add, null, sectionIDs);
            }
            else
            {
                m_Route.AddRouteSteps(locs2Add, locBefore, sectionIDs);
            }
            // Each inserted location recalculates its meeting status after the whole batch is in
            // the route.
            for (int i = 0; i < locs2Add.Length; i++)
            {
                locs2Add[i].CalculateMeetingStatus(false);
            }
            Check2DeleteSection(oldSec, layout);
        }


        /// <summary>
        /// Empty here; derived classes can override it.
        /// </summary>
        public virtual void NewStatisticsPeriod()
        { 
        
        }
        /// <summary>
        /// Create a deep copy of the section object
        /// </summary>
        /// <returns></returns>
        public Section Clone()
        {
            Section newSec = null;
            MemoryStream memStream = null;
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            try
            {
                memStream = new MemoryStream();
                binaryFormatter.Serialize(memStream, this); //serialize to memory stream
                memStream.Position = 0;
                newSec = (Section)binaryFormatter.Deserialize(memStream); 
                if (m_Route!=null)
                {
                    // The copy's route is handed the location objects of this section's route.
                    newSec.Route.SetLocationReferences(m_Route.GetLocations());
                }
                memStream.Close();
            }
            catch (Exception ex)
            {
                if (memStream != null && memStream.CanRead)
                {
                    memStream.Close();
                }
                Console.WriteLine(ex.Message);
            }
            return newSec;
        }

        /// <summary>
        /// With a route, sums the legs Start to step 1, each step to the next, and the last step to
        /// End. For route [A,B] that is Start-A, A-B and B-End. Any missing leg returns
        /// double.MaxValue. Without a route the result is Distance.
        /// </summary>
        public double GetTotalLength()
        {
            double dist = 0;
            if (m_Route != null)
            {
                int i;
                BaseLocation loc1, loc2 = null;
                loc1 = (BaseLocation)StartLoc;
                BaseLocation[] locs = m_Route.GetLocations();
                Section sec = null;
                for (i = 0; i < locs.Length; i++)
                {
                    loc2 = locs[i];
                    sec = loc2.FindSection(loc1, true, false);
                    if (sec != null)
                    {
                        dist += sec.Distance;
                    }
                    else
                    {
                        return double.MaxValue;
                    }
                    loc1 = loc2;
                }
                loc2 = (BaseLocation)EndLoc;
                sec = loc1.FindSection(loc2, true,false);
                if (sec == null)
                {
                    return double.MaxValue;
                }
                else
                {
                    dist += sec.Distance;
                }
            }
            else
            {
                dist = Distance;
            }
            return dist;
        }

        /// <summary>
        /// Sums the legs between two positions on the section. Position -1 is StartLoc, route
        /// indices follow, and RouteLength is EndLoc. For route [A,B], from A to End gives indexes
        /// 0 and 2 and adds A-B and B-End. A missing leg throws on the null dereference.
        /// </summary>
        public double GetTotalLength(BaseLocation startLoc, BaseLocation endLoc)
        {
            MineLayout layout = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
            double totDist = 0;
            if (m_Route != null)
            {
                int index1, index2;
                // If endLoc is neither on the route nor an end station, index2 stays -1, the loop
                // body never runs, and the result is 0.
                GetIndexesForLocations(startLoc.ID,endLoc.ID,out index1,out index2);
                int i;
                BaseLocation loc1 = null, loc2 = null;
                BaseLocation[] locs = m_Route.GetLocations();
                Section sec = null;
                if (index1 == -1)
                {
                    loc1 = (BaseLocation)StartLoc;
                }
                else
                {
                    loc1 = locs[index1];
                }
                for (i = index1 + 1; i <= index2; i++)
                {
                    // Index RouteLength stands for the end station, which is not in the route's
                    // location array.
                    if (i == m_Route.RouteLength)
                    {
                        loc2 = (BaseLocation)EndLoc;
                    }
                    else
                    {
                        loc2 = locs[i];
                    }
                    sec = loc1.FindSection(loc2, false, false);
                    totDist += sec.Distance;
                    loc1 = loc2;
                }
            }
            else
            {
                // Without a route, the two locations must be this section's two ends, in either
                // order; anything else throws.
                if ((ConnectedStations[0].StationID == startLoc.ID || ConnectedStations[0].StationID == endLoc.ID) &&
                    (ConnectedStations[1].StationID == startLoc.ID || ConnectedStations[1].StationID == endLoc.ID))
                {
                    //fine
                    totDist = Distance;
                }
                else
                {
                    throw new Exception("The locations are not part of the section!");
                }
            }
            return totDist;
        }
        /// <summary>
        /// Moves one end of the section from oldLoc to newLoc. oldLoc drops the section, the kept
        /// end drops it and takes it back around the ID change, and newLoc adds it last.
        /// </summary>
        public void ChangeConnectedLocation(BaseLocation oldLoc,BaseLocation newLoc)
        {
            oldLoc.RemoveSection(this);
            if (ConnectedStations[STARTLOC].StationID == oldLoc.ID)
            {
                ((BaseLocation)EndLoc).RemoveSection(this);
                ConnectedStations[STARTLOC].StationID = newLoc.ID;
                StartLoc = newLoc;
                ((BaseLocation)EndLoc).AddSection(this);
            }
            else if (ConnectedStations[ENDLOC].StationID == oldLoc.ID)
            {
                ((BaseLocation)StartLoc).RemoveSection(this);
                ConnectedStations[ENDLOC].StationID = newLoc.ID;
                EndLoc = newLoc;
                ((BaseLocation)StartLoc).AddSection(this);
            }
            else
            {
                throw new Exception("Cannot change connected location for a section. The location to change from isn't connected!");
            }
            newLoc.AddSection(this);
        }
    
        /// <summary>
        /// Turns two location IDs into positions: -1 for the start station, route indices for
        /// steps, and RouteLength for the end station. The pair is then sorted ascending. For route
        /// [A,B], the pair (End, A) gives 2 and 0, which become 0 and 2.
        /// </summary>
        public void GetIndexesForLocations(int loc1ID, int loc2ID, out int index1, out int index2)
        {
            index2 = -1;
            if (m_Route != null)
            {
                index1 = m_Route.GetIndex4RouteStep(loc1ID);
                if (index1 < 0)
                {
                    if (ConnectedStations[0].StationID == loc1ID)
                    {
                        index1 = -1;
                    }
                    else if (ConnectedStations[1].StationID == loc1ID)
                    {
                        index1 = m_Route.RouteLength;
                    }
                    else
                    {
                        // A location found in neither the route nor the ends returns early with
                        // index2 still -1.
                        return;
                    }
                }
                index2 = m_Route.GetIndex4RouteStep(loc2ID);
                if (index2 < 0)
                {
                    if (ConnectedStations[0].StationID == loc2ID)
                    {
                        index2 = -1;
                    }
                    else if (ConnectedStations[1].StationID == loc2ID)
                    {
                        index2 = m_Route.RouteLength;
                    }
                    else
                    {
                        return;
                    }
                }

                // The swap lets callers pass the locations in either order and walk forward from
                // index1 to index2.
                if (index1 > index2) //change them around
                {
                    int tmp = index1;
                    index1 = index2;
                    index2 = tmp;
                }
            }
            else //just one section
            {
                // Without a route the result is always -1 and 0, and either location being unknown
                // throws.
                if (ConnectedStations[0].StationID == loc1ID || ConnectedStations[0].StationID == loc2ID)
                {
                    index1 = -1;
                }
                else
                {
                    throw new Exception("First location not found in section!");
                }
                if (ConnectedStations[1].StationID == loc1ID || ConnectedStations[1].StationID == loc2ID)
                {
                    index2 = 0;
                }
                else
                {
                    throw new Exception("Last location not found in section!");
                }
            }
        }
        /// <summary>
        /// Replaces the ID with a fresh one from CUniqueID.Instance.
        /// </summary>
        public void GenerateNewID()
        {
            m_ID = CUniqueID.Instance.GetID();	
        }

        /// <summary>
        /// Sets distance to the sum of the lengths of every other section linking consecutive
        /// stops: start, each route step, then end. Parallel sections between the same pair all add
        /// in, and this section is skipped. The direct write means the total can be 0 when no such
        /// sections exist.
        /// </summary>
        public void CalculateNewLength()
        {
            MineLayout layout = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
            double newLength = 0;
            int locStation = ConnectedStations[0].StationID;
            int locNextStation;
            int i;
            int nrOfLocationsInRoute = 0;
            int[] locationIDsInRoute = null;
            if (m_Route != null)
            {
                nrOfLocationsInRoute = m_Route.RouteLength;
                locationIDsInRoute = m_Route.GetLocationIDs();
            }
            ArrayList secs = null;
            // The loop runs RouteLength + 1 times, so the last pass reaches the end station; with
            // no route it checks only start to end.
            for (i = 0; i <= nrOfLocationsInRoute; i++)
            {
                if (i == nrOfLocationsInRoute)
                {
                    locNextStation = ConnectedStations[1].StationID;
                }
                else
                {
                    locNextStation = locationIDsInRoute[i];
                }
                secs = layout.FindSections(locStation, locNextStation);
                if (secs != null)
                {
                    for (int j = 0; j < secs.Count; j++)
                    {
                        if (secs[j] != this)
                        {
                            newLength += ((Section)secs[j]).Distance;
                        }
                    }
                }
                locStation = locNextStation;
            }
            distance = newLength;
        }

        /// <summary>
        /// Use this function only to set ID during serialization Set ID for this component
        /// </summary>
        /// <param name="newID"></param>
        public void SetID(int newID)
        {
            // Sets the ID directly and passes it to CUniqueID.SetMinID.
            m_ID = newID;
            CUniqueID.Instance.SetMinID(newID);
        }
        #endregion public methods
        #region dependency specifika
        /// <summary>
        /// AddBoth stores the entry here and asks obj to add this section as master with
        /// AddOnlyThis, so the call does not come back. CheckIfAdded stores and forwards only when
        /// Contains misses, and passes CheckIfAdded on so the partner makes the same check. Any
        /// other addInfo value does nothing.
        /// </summary>
        public void AddDependentSlaveObject(IDependentObject obj, List<int> linkedObjectID, TriggerOnEnum triggerOn, TriggerTypeEnum triggerType, ModifyDependentEnum addInfo, int timeBetweenEventAndAction)
        {
            if (DependentSlaveObjects == null) DependentSlaveObjects = new DependentObjectInfoList();

            DependentObjectInfo doi = new DependentObjectInfo(obj, false, linkedObjectID, triggerOn, triggerType, timeBetweenEventAndAction);
            switch (addInfo)
            {
                case ModifyDependentEnum.AddBoth:
                    DependentSlaveObjects.Add(doi);
                    ((IDependentSlave)obj).AddDependentMaster(this, linkedObjectID, triggerOn, triggerType, ModifyDependentEnum.AddOnlyThis,
                        timeBetweenEventAndAction);
                    break;
                case ModifyDependentEnum.AddOnlyThis:
                    DependentSlaveObjects.Add(doi);
                    break;
                case ModifyDependentEnum.CheckIfAdded:
                    if (!DependentSlaveObjects.Contains(doi))
                    {
                        DependentSlaveObjects.Add(doi);
                        ((IDependentSlave)obj).AddDependentMaster(this, linkedObjectID, triggerOn, triggerType, addInfo,
                            timeBetweenEventAndAction);
                    }
                    break;
            }
        }

        /// <summary>
        /// Finds the first master entry whose object is this exact master with the same trigger,
        /// but never for FetchRock. It removes that entry and then every other master entry whose
        /// object ID is in its LinkedObjectIDs. Only one match is handled per call because of the
        /// break.
        /// </summary>
        public virtual void DependentMasterDone(IDependentMaster master, TriggerOnEnum trigger, TriggerTypeEnum triggerType)
        {
            DependentObjectInfo doi;
            for (int i = 0; i < DependentMasterObjects.Count; i++)
            {
                if (ReferenceEquals(DependentMasterObjects[i].DependentObject, master) &&
                    DependentMasterObjects[i].TriggerOn == trigger && trigger != TriggerOnEnum.FetchRock)
                {
                    doi = DependentMasterObjects[i];
                    // i-- keeps the loop index aligned after RemoveAt, though the break ends the
                    // loop anyway.
                    DependentMasterObjects.RemoveAt(i--);
                    // An entry with no linked IDs stops the call after its own removal.
                    if (doi.LinkedObjectIDs == null) break;
                    for (int j = 0; j < DependentMasterObjects.Count; j++)
                    {
                        if (doi.LinkedObjectIDs.Contains(DependentMasterObjects[j].DependentObject.ID))
                        {
                            // j-- stays on the same position after a removal, so adjacent linked
                            // entries are not skipped.
                            DependentMasterObjects.RemoveAt(j--);
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Walks consecutive stop pairs (start, route steps, end) and returns true if sec joins any
        /// pair in either direction. Route is dereferenced directly, so it must not be null.
        /// </summary>
        public bool IsSectionInRoute(Section sec)
        {
            int[] locs=Route.GetLocationIDs();
            int loc1,loc2=0;
            loc1 = ConnectedStations[0].StationID;
            for (int i = 0; i <= locs.Length; i++)
            {
                if (i == locs.Length)
                {
                    loc2 = ConnectedStations[1].StationID;
                }
                else
                {
                    loc2 = locs[i];
                }
                if ((loc1 == sec.ConnectedStations[0].StationID && loc2 == sec.ConnectedStations[1].StationID) ||
                    (loc2 == sec.ConnectedStations[0].StationID && loc1 == sec.ConnectedStations[1].StationID))
                {
                    return true;
                }
                loc1 = loc2;
            }
            return false;
        }


        /// <summary>
        /// Mirror of AddDependentSlaveObject for the master list. AddBoth registers back on the
        /// master with AddOnlyThis, and CheckIfAdded forwards only when the entry is new.
        /// </summary>
        public void AddDependentMaster(IDependentObject master, List<int> linkedObjectIDs, TriggerOnEnum triggerOn, TriggerTypeEnum triggerType, ModifyDependentEnum addInfo, int timeBetweenEventAndAction)
        {
            if (DependentMasterObjects == null) DependentMasterObjects = new DependentObjectInfoList();

            DependentObjectInfo doi = new DependentObjectInfo(master, true, linkedObjectIDs, triggerOn, triggerType, timeBetweenEventAndAction);
            switch (addInfo)
            {
                case ModifyDependentEnum.AddBoth:
                    DependentMasterObjects.Add(doi);
                    ((IDependentMaster)master).AddDependentSlaveObject(this, linkedObjectIDs, triggerOn, triggerType, ModifyDependentEnum.AddOnlyThis,
                        timeBetweenEventAndAction);
                    break;
                case ModifyDependentEnum.AddOnlyThis:
                    DependentMasterObjects.Add(doi);
                    break;
                case ModifyDependentEnum.CheckIfAdded:
                    if (!DependentMasterObjects.Contains(doi))
                    {
                        DependentMasterObjects.Add(doi);
                        ((IDependentMaster)master).AddDependentSlaveObject(this, linkedObjectIDs, triggerOn, triggerType, addInfo,
                            timeBetweenEventAndAction);
                    }
                    break;
            }
        }

        public bool CanObjectStartWithDependencies(TriggerTypeEnum trigger)
        {
            // No master list means nothing to wait for; otherwise the list decides whether every
            // entry of this trigger type is done.
            if (DependentMasterObjects == null || DependentMasterObjects.IsAllDoneForType(trigger)) return true;
            return false;
        }
        #endregion dependency specifika

        #region private methods
        /// <summary>
        /// Returns false if any location of rt is already in this section's route, and true when
        /// there is no route.
        /// </summary>
        private bool CheckAddedRoute(RouteInfo rt)
        {
            BaseLocation[] locs = rt.GetLocations();
            if (m_Route == null)
            {
                return true;
            }
            for (int i = 0; i < rt.RouteLength; i++)
            {
                if (m_Route.IsLocationInRoute(locs[i].ID))
                {
                    return false;
                }
            }
            return true;
        }
        //if an old section doesn't have any routes anymore it should be deleted
        private void Check2DeleteSection(Section sec, MineLayout layout)
        {
            // This section and null are ignored. A section listed in NewlyAddedSections is removed
            // from the list and deleted whether or not routes use it.
            if (sec == this || sec == null) return;
            int newIndex = Section.NewlyAddedSections.IndexOf(sec);
            if (newIndex >= 0)
            {
                Section.NewlyAddedSections.RemoveAt(newIndex);
                layout.DeleteSection(sec);
            }
            else if (!layout.IsMemberOfAnyRoute(sec) && sec.Distance == 0)
            {
                layout.DeleteSection(sec);
            }
        }
        /// <summary>
        /// Fires PerformTrigger for every slave entry registered with this triggerOn value.
        /// </summary>
        protected void CheckDependentObjects(TriggerOnEnum triggerOn)
        {
            if (DependentSlaveObjects != null)
            {
                for (int i = 0; i < DependentSlaveObjects.Count; i++)
                {
                    if (DependentSlaveObjects[i].TriggerOn == triggerOn)
                    {
                        DependentSlaveObjects.PerformTrigger(DependentSlaveObjects[i], this);
                    }
                }
            }
        }
        #endregion private methods

        #region public properties
        public double Distance
        {
            get { return distance; }
            // Values outside 0 to MAX throw. Others are rounded to two decimals, and a result of 0
            // becomes 0.01: 0.004 rounds to 0 and is stored as 0.01, and 12.3456 is stored as
            // 12.35.
            set
            {
                if (value < 0 || value > MAX)
                {
                    throw new Exception(string.Format("Distance is out of range! Must be between 0 and {0}", MAX));
                }
                distance = Math.Round(value,2);
                if (distance == 0) distance = 0.01;
            }
        }

        public double RollingResistance
        {
            get { return m_RollingResistance; }
            // Accepts 0 to 99 inclusive and stores the value unrounded.
            set
            {
                if (value < 0 || value > 99)
                {
                    throw new Exception(string.Format("Rolling resistance out of range! Must be between 0 and {0}", 99));
                }
                m_RollingResistance = value;
            }
        }

        public double SpeedLimitUp
        {
            get { return m_SpeedLimitUp; }
            // Accepts 0 to MAX inclusive; SpeedLimitDown below uses the same range.
            set
            {
                if (value < 0 || value > MAX)
                {
                    throw new Exception(string.Format("Speed limit out of range! Must be between 0 and {0}", MAX));
                }
                m_SpeedLimitUp = value;
            }
        }
        public double SpeedLimitDown
        {
            get { return m_SpeedLimitDown; }
            set
            {
                if (value < 0 || value > MAX)
                {
                    throw new Exception(string.Format("Speed limit out of range! Must be between 0 and {0}", MAX));
                }
                m_SpeedLimitDown = value;
            }
        }
        public SectionTypeEnum Type
        {
            get { return m_Type; }
        }
        /// <summary>
        /// Setting null is allowed only when there is no route or its length is 0. Assigning a new
        /// route is allowed only when the current one is null or empty.
        /// </summary>
        public RouteInfo Route
        {
            get { return m_Route; }
            set
            {
                if (value == null && m_Route != null)
                {
                    if (m_Route.RouteLength > 0)
                    {
                        throw new Exception(string.Format("Cannot set route to null in section {0} - {1} when route length is not 0!",
                            ConnectedStations[0].StationID, ConnectedStations[1].StationID));
                    }
                }
                else if (value != null && m_Route != null && m_Route.RouteLength > 0)
                {
                    throw new Exception(string.Format("Cannot set route when a route already exist for section {0} - {1}",
                        ConnectedStations[0].StationID, ConnectedStations[1].StationID));
                }
                m_Route = value;
            }
        }
        #endregion public properties

        #region IDependentSlave & IDependentMaster members


        #endregion

        #region IDependentObject Members


        #endregion
        #region custom debugg info
        /// <summary>
        /// For each master entry triggered by ObjectDone or ObjectStarted, writes the name of a
        /// location or a section, looked up by SlaveObject.ID depending on IsObjectMaster. Any
        /// exception is dropped, so the output can stop partway.
        /// </summary>
        internal void PrintDebugInfo(StreamWriter sw)
        {
            try
            {
                Section sec = null;
                if (DependentMasterObjects != null && DependentMasterObjects.Count > 0)
                {
                    for (int i = 0; i < DependentMasterObjects.Count; i++)
                    {
                        if (DependentMasterObjects[i].TriggerOn == TriggerOnEnum.ObjectDone || 
                            DependentMasterObjects[i].TriggerOn == TriggerOnEnum.ObjectStarted)
                        {
                            string name;
                            if (DependentMasterObjects[i].IsObjectMaster) //loc
                            {
                                BaseLocation bl = ((MineLayout)CBaseLayoutCollection.Instance.CurrentLayout).FindLocation(DependentMasterObjects[i].SlaveObject.ID);
                                name = bl.Name;
                            }
                            else
                            {
                                sec = ((MineLayout)CBaseLayoutCollection.Instance.CurrentLayout).FindSection(DependentMasterObjects[i].SlaveObject.ID);
                                name = sec.Name;
                            }
                            sw.WriteLine(string.Format("\tDependent master waiting for: {0}", name));
                        }
                    }
                }

            }
            catch { }
        }
        #endregion
    }
}
