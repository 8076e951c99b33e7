using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows.Forms;
using SyvoLia;

namespace SimDataStorage
{
    public class LocationRequirementInfo
    {
        public LocationEnum LocationType;
        public int SpecificLocationTypeRequirement;

        public LocationRequirementInfo(LocationEnum locType, int requirement)
        {
            LocationType = locType;
            SpecificLocationTypeRequirement = requirement;
        }
    }

    public class ObjectInfoList : ArrayList
    {
        public enum SortEnum
        {
            Name
        }
        SortEnum SortType;

        public int TotalVisibleItems
        {
            get
            {
                int count = 0;
                for (int i = 0; i < base.Count; i++)
                {
                    if (this[i].Visible)
                    {
                        count++;
                        if (this[i].Expanded)
                        {
                            count += this[i].SubCount;
                        }
                    }
                }
                return count;
            }
        }

        public EntryInfo this[int index]
        {
            get
            {
                return (EntryInfo)base[index];
            }
        }

        /// <summary>
        /// Only EntryInfo values are stored; any other value is dropped and -1 is returned instead
        /// of an exception.
        /// </summary>
        public override int Add(object value)
        {
            if (value is EntryInfo)
            {
                return base.Add(value);
            }
            return -1;
        }

        public class InfoListSorter : IComparer
        {
            SortEnum SortType;

            public InfoListSorter(SortEnum sort)
            {
                SortType = sort;
            }

            #region IComparer Members

            public int Compare(object x, object y)
            {
                EntryInfo info1 = (EntryInfo)x;
                EntryInfo info2 = (EntryInfo)y;
                switch (SortType)
                {
                    case SortEnum.Name:
                        // Sorting by name assumes every entry's Object is a BaseGraphicSection
                        // with a non-null description; anything else throws during the sort.
                        return ((BaseGraphicSection)info1.Object).description.CompareTo(((BaseGraphicSection)info2.Object).description);
                    default:
                        throw new System.NotSupportedException();
                }
            }

            #endregion
        }

        public void Sort(SortEnum sortType)
        {
            SortType = sortType;
            Sort(new InfoListSorter(sortType));
        }
    }

    public class EntryInfo
    {
        public double TotalCost = 0;
        public object Object = null;

        public ObjectInfoList SubEntries = null;
        public int SmallID = -1;
        public int BigID = -1;
        public int LevelOverride = -1;

        // Variables for visual aid
        public bool Expanded = true;
        public bool Visible = true;

        public EntryInfo(int smallID, int bigID, object obj)
        {
            SmallID = smallID;
            BigID = bigID;
            Object = obj;
        }

        /// <summary>
        /// Entries with a negative SmallID are big sections; the constructor accepts -1 for this.
        /// </summary>
        public bool IsBigSection
        {
            get { return SmallID < 0; }
        }

        public void Add(EntryInfo ei)
        {
            if (SubEntries == null)
            {
                SubEntries = new ObjectInfoList();
            }
            SubEntries.Add(ei);
        }

        public int SubCount
        {
            get
            {
                if (SubEntries == null)
                {
                    return 0;
                }
                return SubEntries.Count;
            }
        }

        /// <summary>
        /// Throws when no sub-entries were ever added, because SubEntries stays null until Add is
        /// called.
        /// </summary>
        public EntryInfo GetSubEntry(int index)
        {
            return SubEntries[index];
        }
    }

    public class ActWaitTimeInfo
    {
        public int ActivityType;
        public int ActivityTypeID;
        public double TotalWaitTime;
        public int Area;
        public string ActivityName;

        public ActWaitTimeInfo(int actID, int actTypeID)
        {
            ActivityType = actID;
            ActivityTypeID = actTypeID;
            TotalWaitTime = 0;
        }
    }

    public class ControlObjectInfo
    {
        IControlObject TheObject;

        public ControlObjectInfo(IControlObject obj)
        {
            TheObject = obj;
        }

        public override string ToString()
        {
            return TheObject == null ? "None" : TheObject.Name;
        }

        public int ID
        {
            get { return TheObject == null ? -1 : TheObject.ID; }
        }

        public Guid GUID
        {
            get { return TheObject == null ? Guid.Empty : TheObject.GUID; }
        }
    }

    [Serializable]
    public class LoadingTransportStatCollectorInfo
    {
        public bool Enabled;
        public bool RunAlways;

        private int timeBetweenMeasure = 3600;
        public int TimeBetweenMeasure
        {
            get { return timeBetweenMeasure; }
            set
            {
                // Zero or negative intervals are rejected, so the stored value is always positive;
                // it defaults to 3600.
                if (value <= 0)
                {
                    throw new Exception("Time between measure must be above 0!");
                }
                timeBetweenMeasure = value;
            }
        }
        public DateTime Startdate = System.DateTime.Today;
        public DateTime Enddate = System.DateTime.Today.AddDays(1d);
    }

    [Serializable]
    public class GraphicBlastInfo : BlastInfo
    {
        public GraphicBlastInfo(double time, string mineAreas)
        {
            Time = time;
            MineAreas = ConvertMineAreas2Values(mineAreas);
        }

        public GraphicBlastInfo(string time, string mineAreas)
        {
            DateTime blastTime = System.DateTime.Parse(time);
            // Only hour and minute are kept, as fractional hours; "06:30" becomes 6.5, and seconds
            // and the date are dropped.
            Time = blastTime.Hour + blastTime.Minute / 60.0;
            MineAreas = ConvertMineAreas2Values(mineAreas);
        }

        /// <summary>
        /// A null MineAreas means all areas and turns into the localized "all" text; areas 2, 5 and
        /// 7 give "2,5,7".
        /// </summary>
        public string ConvertMineAreas2String()
        {
            string areas = "";

            // Check if mine areas is not null
            if (MineAreas == null)
            {
                return DataStorageResource.General_All_Text;
            }

            // It is not null so some mine areas are writtem in
            // the string
            areas = "";
            for (int i = 0; i < MineAreas.Length; i++)
            {
                areas += "," + MineAreas[i].ToString();
            }
            // Every area is written with a leading comma, so the first character is removed. An
            // empty, non-null array would fail here.
            return areas.Substring(1);     // Take  away the first "," character
        }

        public int[] ConvertMineAreas2Values(string mineArea)
        {
            // Check if all is set, if it is, return
            // null
            if (mineArea == null)
            {
                return null;
            }
            // "all" or "a" in any letter case, or an "all" item inside the list, means every area
            // and is returned as null.
            if (mineArea.ToLower() == "all" || mineArea.ToLower() == "a")
            {
                return null;
            }

            // If it is not all, convert to mine areas
            try
            {
                string[] areas = mineArea.Split(',');
                if (areas.Length == 0)
                {
                    return null;
                }
                else
                {
                    // Loop all to find errors
                    int[] res = new int[areas.Length];
                    for (int i = 0; i < areas.Length; i++)
                    {
                        if (areas[i].ToLower() == "all")
                        {
                            return null;
                        }
                        // Spaces around each number are allowed, so " 3, 4" gives {3, 4}. Any item
                        // that fails to parse makes the whole result null, meaning all areas.
                        res[i] = System.Int32.Parse(areas[i],
                            System.Globalization.NumberStyles.AllowLeadingWhite |
                            System.Globalization.NumberStyles.AllowTrailingWhite);
                    }
                    // Return if no errors were detected too
                    return res;
                }
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// This function converts a time string into a number
        /// </summary>
        /// <param name="timeString">The time as a string in format: "HH:MM"</param>
        /// <returns>Returns the time as a double value between 0-24</returns>
        public double ConvertTimeString2Double(string timeString)
        {
            double res = -1;

            try
            {
                int delimiter = timeString.IndexOf(":");
                if (delimiter >= 0)
                {
                    res = Convert.ToDouble(timeString.Substring(0, delimiter));
                    // "7:45" gives 7 + 45/60 = 7.75. The hh:mm form is not clamped, so "25:00"
                    // returns 25.
                    res += Convert.ToDouble(timeString.Substring(delimiter + 1, timeString.Length - (delimiter + 1))) / 60d;
                }
                else
                {
                    try
                    {
                        res = Convert.ToDouble(timeString);
                        // Plain numbers are clamped to the range 0 to 24.
                        if (res > 24)
                        {
                            res = 24;
                        }
                        else if (res < 0)
                        {
                            res = 0;
                        }
                    }
                    catch
                    {
                        // The outer catch also catches this exception, so callers get -1 and never
                        // see the message.
                        throw new Exception("Blast time must be in format [hh:mm] or a number!");
                    }
                }
            }
            catch
            {
                return -1;
            }

            return res;
        }

        #region Overrides

        public override string ToString()
        {
            // The minutes are rounded, so a time just under a whole hour can print as 60; for
            // example 7.999 gives "07:60".
            return String.Format("{0:00}:{1:00}", (int)Time, (int)Math.Round((Time % 1) * 60, 0));
        }

        #endregion
    }

    public class ActivityInfo
    {
        public IActivity Activity;
        public bool Extra; //does the activity have extra settings?
        string Name;

        public ActivityInfo(IActivity ga)
        {
            Activity = ga;
        }
        public ActivityInfo(IActivity ga, string name)
        {
            Activity = ga;
            Name = name;
        }

        #region overrides
        public override string ToString()
        {
            // An explicit name takes priority; otherwise the activity name is used, with " (User)"
            // added for user-defined activities.
            if (Name == null)
            {
                if (Activity.Type == SyvoLia.Activity.ActivityTypeEnum.User)
                {
                    return Activity.ActivityName + " (User)";
                }
                return Activity.ActivityName;
            }
            return Name;
        }
        #endregion

    }

    public class RockProfileInfo
    {
        public GraphicRockProfile Rock = null;
        string RockName = "";

        public RockProfileInfo(GraphicRockProfile rp)
        {
            Rock = rp;
            RockName = rp.Name;
        }

        public RockProfileInfo(string name)
        {
            RockName = name;
        }

        #region Overrides
        public override string ToString()
        {
            return RockName;
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return RockName; }
            // Renaming also renames the linked rock profile; with the name-only constructor Rock
            // is null and this setter throws.
            set { RockName = Rock.Name = value; }
        }

        public Guid GUID
        {
            get { return Rock == null ? Guid.Empty : Rock.GUID; }
        }

        #endregion
    }

    [Serializable]
    public class DependentObjectList : List<DependentObject>, Framework.Serialization.IOwnedDataSerializableAndRecreatable
    {
        #region IOwnedDataSerializableAndRecreatable Members

        public DependentObject FindObject(int id)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].DependentID == id)
                {
                    return this[i];
                }
            }
            return null;
        }

        public bool ObjectIDExist(int id)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].DependentID == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Order-independent comparison. A match in list2 is not used up, so duplicates can make
        /// lists with different contents compare as equal. A null list2 throws.
        /// </summary>
        public bool IsEqual(DependentObjectList list2)
        {
            if (this.Count == list2.Count)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    int k;
                    for (k = 0; k < list2.Count; k++)
                    {
                        if (this[i].IsEqual(list2[k]))
                        {
                            break;
                        }
                    }
                    if (k == list2.Count)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            this.Serialize(writer, context);
        }

        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            this.Deserialize(reader, context);
        }

        private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {
            // Version 1 of the list layout is a version number, a count, then each item's own
            // versioned data. The version number is read back but not checked.
            short ver = 1;

            writer.WriteOptimized(ver);
            writer.WriteOptimized(this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                this[i].SerializeOwnedData(writer, context);
            }
        }

        private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {
            short ver = reader.ReadOptimizedInt16();
            int count = reader.ReadOptimizedInt32();

            DependentObject tempDO = null;
            for (int i = 0; i < count; i++)
            {
                tempDO = new DependentObject();
                tempDO.DeserializeOwnedData(reader, context);
                this.Add(tempDO);
            }
        }

        #endregion

    }

    [Serializable]
    public class DependentObject : ISerializable, Framework.Serialization.IOwnedDataSerializableAndRecreatable
    {
        #region Variables
        public int DependentID = -1;
        public TriggerTypeEnum DependentType = TriggerTypeEnum.EnableObject;
        public TriggerOnEnum TriggerOn;
        public enum LinkTypeEnum
        {
            EndToStart,
            StartToStart
        }
        public LinkTypeEnum LinkType;
        public int TimeFromEvent;
        public bool ObjectTypeIsSection = true;   // On default
        internal object theObject;
        #endregion

        #region Constructors

        public DependentObject()
        {
        }

        public DependentObject(int dependentID, bool typeIsSection, TriggerTypeEnum depType, LinkTypeEnum linkType, int timeFromEvent, object tObject)
        {
            this.DependentID = dependentID;
            this.DependentType = depType;
            this.theObject = tObject;
            this.LinkType = linkType;
            this.TimeFromEvent = timeFromEvent;

            // A given object decides the kind: anything that is not a BaseGraphicSection counts as
            // a location. typeIsSection is used only when no object is given.
            if (tObject != null)
            {
                if (!(tObject is BaseGraphicSection))
                {
                    this.ObjectTypeIsSection = false;
                }
            }
            else
            {
                this.ObjectTypeIsSection = typeIsSection;
            }
        }

        #endregion

        #region Temporay serialization

        // Serialization function
        protected DependentObject(SerializationInfo info, StreamingContext context)
        {
            // Check version number
            int doVer = 0;
            // Data written before versioning has no "doVer" entry; the failed lookup leaves the
            // version at 0.
            try
            {
                doVer = info.GetInt32("doVer");
            }
            catch { }

            switch (doVer)
            {
                case 0:
                    this.DependentID = info.GetInt32("DependentID");
                    this.DependentType = (TriggerTypeEnum)info.GetValue("DependentType",
                        typeof(TriggerTypeEnum));
                    try
                    {
                        // Older version 0 data may lack "TON"; TriggerOn then keeps its default
                        // value.
                        this.TriggerOn = (TriggerOnEnum)info.GetValue("TON", typeof(TriggerOnEnum));
                    }
                    catch { }
                    break;
                case 1:
                    // Get the serialized data to serialize it and the deserialize it
                    byte[] buffer = (byte[])info.GetValue("dobjdata", typeof(byte[]));
                    Framework.Serialization.SerializationReader rw = new Framework.Serialization.SerializationReader(buffer);
                    // Use the Deserialize function
                    this.Deserialize(rw, null);
                    rw.Close();
                    break;
                default:
                    throw new Exception("Not supported version for dependent object class!");
            }
        }

        // Serialization function
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes version 1: the fields are packed into a byte array by the custom
            // writer and read back in the case 1 branch.
            info.AddValue("doVer", (int)1);        // Latest serialization version
            // Serialize the object
            Framework.Serialization.SerializationWriter rw = new Framework.Serialization.SerializationWriter();
            this.Serialize(rw, null);
            info.AddValue("dobjdata", rw.ToArray());
            rw.Close();
        }

        #endregion

        #region IDependentObject Members
        public bool IsEqual(DependentObject obj2)
        {
            if (this.DependentID == obj2.DependentID && this.DependentType == obj2.DependentType
                && this.TriggerOn == obj2.TriggerOn && this.TimeFromEvent == obj2.TimeFromEvent
                && this.LinkType == obj2.LinkType)
            {
                return true;
            }
            return false;
        }

        public object TheObject
        {
            get
            {
                // The linked object is looked up in the layout on first access and cached. A null
                // result is not cached, so the lookup runs again next time.
                if (theObject == null)
                {
                    if (this.ObjectTypeIsSection)
                    {
                        this.theObject = DataStorage.Instance.Layout.FindSection(this.DependentID);
                    }
                    else
                    {
                        this.theObject = DataStorage.Instance.Layout.FindLocation(this.DependentID);
                    }
                }

                return this.theObject;
            }
        }

        #endregion

        #region IOwnedDataSerializableAndRecreatable Members

        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {
            // The version 2 layout adds ObjectTypeIsSection. Version 1 data leaves it at its
            // default of true, and unknown versions read nothing.
            short ver = 2;

            writer.WriteOptimized(ver);
            writer.Write(this.DependentID);
            writer.WriteOptimized((int)this.DependentType);
            writer.WriteOptimized((int)this.TriggerOn);
            writer.WriteOptimized((int)this.LinkType);
            writer.WriteOptimized(this.TimeFromEvent);
            writer.Write(this.ObjectTypeIsSection);
        }

        private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {
            short ver = reader.ReadOptimizedInt16();

            switch (ver)
            {
                case 1:
                    {
                        this.DependentID = reader.ReadInt32();
                        this.DependentType = (TriggerTypeEnum)reader.ReadOptimizedInt32();
                        this.TriggerOn = (TriggerOnEnum)reader.ReadOptimizedInt32();
                        this.LinkType = (LinkTypeEnum)reader.ReadOptimizedInt32();
                        this.TimeFromEvent = reader.ReadOptimizedInt32();
                    }
                    break;
                case 2:
                    {
                        this.DependentID = reader.ReadInt32();
                        this.DependentType = (TriggerTypeEnum)reader.ReadOptimizedInt32();
                        this.TriggerOn = (TriggerOnEnum)reader.ReadOptimizedInt32();
                        this.LinkType = (LinkTypeEnum)reader.ReadOptimizedInt32();
                        this.TimeFromEvent = reader.ReadOptimizedInt32();
                        this.ObjectTypeIsSection = reader.ReadBoolean();
                    }
                    break;
            }
        }

        #endregion

        public int GANTEnd
        {
            get
            {
                if (ObjectTypeIsSection)
                {
                    // The cast follows ObjectTypeIsSection, so a mismatched flag, or a section
                    // that is not a GraphicSection, throws an invalid cast.
                    return ((GraphicSection)TheObject).GANTEnd;
                }
                else
                {
                    return ((BaseGraphicLocation)TheObject).GANTEnd;
                }
            }
        }
    }

    [Serializable]
    public class ActivityTypeInfo : IComparable
    {
        public SyvoLia.Activity.ActivityTypeEnum Type;
        public int ActivityTypeID;
        public string ActivityName;

        public ActivityTypeInfo(SyvoLia.Activity.ActivityTypeEnum type, int typeID, string name)
        {
            Type = type;
            ActivityTypeID = typeID;
            ActivityName = name;
        }

        public override string ToString()
        {
            return ActivityName;
        }

        #region IComparable
        public int CompareTo(object obj)
        {
            // Compares by ActivityName only. A null name throws, and obj must be an
            // ActivityTypeInfo.
            return this.ActivityName.CompareTo( ((ActivityTypeInfo)obj).ActivityName );
        }
        #endregion
    }


}
