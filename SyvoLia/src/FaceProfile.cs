using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using SimCore;

namespace SyvoLia.Baseclasses
{
  /// <summary>
  /// FaceProfile defines a class holding information of front related properties.
  /// </summary>
  [Serializable()]
  public partial class FaceProfile : IComparable
  {
    /// <summary>
    /// Profiles made with id -1 get a generated id, and any other id raises the global counter so
    /// generated ids stay unique.
    /// </summary>
    protected int m_ID = -1;												// the ID of the front Property

    public bool Active = true;											// indicates whether the profile is active or not
    public Guid GUID = Guid.NewGuid();

    private double m_Area = 25;											// cross sectional area for excavation, m2
    private string m_Name = "New face profile";			// the name of the face profile
    private double width = 5;                        // fixed mode, meters
    /// <summary>
    /// A new profile with the GUID, or a new GUID when it is empty.
    /// </summary>
    public FaceProfile(Guid guid) : this(-1)
    {
      if (guid != Guid.Empty)
        GUID = guid;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="FaceProfile" /> class.
    /// </summary>
    /// <param name="id">The id.</param>
    public FaceProfile(int id)
    {
      // Find the id... increment the global id variable:
      if (id == -1)
      {
        m_ID = CUniqueID.Instance.GetID();
        return;
      }
        
      m_ID = id;
      CUniqueID.Instance.SetMinID(m_ID);
    }
#region Serialization/Deserialization
    /// <summary>
    /// Initializes a new instance of the <see cref="FaceProfile" /> class.
    /// </summary>
    /// <param name="info">Serialization information</param>
    /// <param name="context">Serialization context</param>
    protected FaceProfile(SerializationInfo info, StreamingContext context)
    {
      // Older data without a version entry is read the same way; a missing width keeps the default
      // of 5 m.
      int version = 0;
      try
      {
        version = info.GetInt32("fpVersion");
      }
      catch
      {
        
      }
      Active = info.GetBoolean("fpActive");
      m_Area = info.GetDouble("fpArea");
      m_ID = info.GetInt32("fpID");
      m_Name = info.GetString("fpName");
      // A loaded id raises the unique id counter so new profiles do not reuse it.
      CUniqueID.Instance.SetMinID(m_ID);
      try
      {
        width = info.GetDouble("fpWidth");
      }
      catch
      {
      }
    }

    /// <summary>
    /// Gets the object data.
    /// </summary>
    /// <param name="info">Serialization information</param>
    /// <param name="context">Serialization context</param>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("fpVersion", 1);
      info.AddValue("fpActive", Active);
      info.AddValue("fpArea", m_Area);
      info.AddValue("fpID", m_ID);
      info.AddValue("fpName", m_Name);
      info.AddValue("fpWidth", width);
    }

    /// <summary>
    /// Raises the unique id counter with the loaded id so new profiles do not reuse it.
    /// </summary>
    /// <param name="context">Serialization context</param>
    [OnDeserialized]
    private void OnDeserializedRaiseID(StreamingContext context)
    {
      CUniqueID.Instance.SetMinID(m_ID);
    }
#endregion
    // public properties
    public int ID
    {
      get {return m_ID;}
    }

    public double Area
    {
      get {return m_Area;}
      set
      {
        if (value <= 0)
          throw new Exception("Face area must be above 0!");

        m_Area = value;
      }
    }

    public string Name
    {
      get {return m_Name;}
      set 
      {
        if (!CHelper.Instance.CheckString(value))
          throw new Exception("The name of the face profile is invalid!");
        
        m_Name = value;
      }
    }

    public double Width
    {
      get
      {
        return width;
      }
      set
      {
        if (value <= 0)
          throw new Exception("The width of a face profile must be above 0!");
        width = value;
      }
    }

    public int CompareTo(object obj)
    {
      return Name.CompareTo(((FaceProfile)obj).Name);
    }
  }

  /// <summary>
  /// FaceProfileList holds FaceProfile objects
  /// </summary>
	[Serializable()]
  public partial class FaceProfileList : List<FaceProfile>
  {
    /// <summary>
    /// Find the profile matching the specified ID
    /// </summary>
    /// <param name="faceID">Face ID to look</param>
    /// <param name="index">Index of a found profile (output)</param>
    /// <returns>Found profile, null if not found</returns>
    public FaceProfile FindProfile(int faceID, out int index)
    {
      // Linear search; the first profile with a matching id wins and index is set to -1 when none
      // matches.
      for (int i = 0; i < this.Count; i++)
      {
        if (this[i].ID == faceID)
        {
					index = i;
          return this[i];
        }
      }

			index = -1;
			return null;
    }
    public FaceProfile FindProfile(Guid guid)
    {
      return this.Find(p => p.GUID == guid);
    }
		/// <summary>
		/// Clones this instance.
		/// </summary>
		public FaceProfileList Clone()
		{
			FaceProfileList ret = null;
			MemoryStream ms = null;
			BinaryFormatter bf = new BinaryFormatter();
			try
			{
				ms = new MemoryStream();
				bf.Serialize(ms, this);
				ms.Position = 0;
				ret = (FaceProfileList)bf.Deserialize(ms);
				ms.Close();
			}
			catch(Exception e)
			{
				if (ms != null && ms.CanRead)
					ms.Close();
				Console.WriteLine (e.Message);
			}
			return ret;
		}
    /// <summary>
    /// Hides the base indexer so the list is read-only through this type; the setter of
    /// List&lt;FaceProfile&gt; is still reachable through a base reference.
    /// </summary>
    public new FaceProfile this[int index]
    {
      get { return base[index]; }
    }
  }
  /// <summary>
  /// Describes one rock property
  /// </summary>
  [Serializable()]
  public partial class RockProfile : ISerializable
  {
    private int m_ID = -1;												// the ID of the rock Property
    string name = "New rock property";                               // the name of the rock profile
    public AffectionInfo[] Affection=null;                       // this array holds information about affection set for the different activities
    public RockTypeEnum Rocktype;                                // rock type identified by user
    private int[] fillFactors = new int[2];                      // fill factors for excavation and backfill (respective to excavation, scoop and backfill modes)
    private int density = 2000;                                 // Rock bulk-density, kg/m3
    private double overBurden = 0;                              // Overburden
    private AffectionInfo[] drillAffection = new AffectionInfo[5];                // how this rock affects drilling;
    public int SubType;
    public Guid GUID = Guid.NewGuid();
    /// <summary>
    /// Share of extra rock broken beyond the profile; null for none.
    /// </summary>
    public DistributionInfo OverBreak;
    /// <summary>
    /// Longest round the rock allows, meters; 0 for no limit.
    /// </summary>
    public double MaxDrillLength;
    /// <summary>
    /// Initializes a new instance of the <see cref="RockProfile" /> class.
    /// </summary>
    /// <param name="id">Id</param>
    public RockProfile(int id)
    {
      // Find the id... increment the global id variable:
      if (id == -1)
      {
        m_ID = CUniqueID.Instance.GetID();
      }
      else
      {
        m_ID = id;
        CUniqueID.Instance.SetMinID(m_ID);
      }
      fillFactors[0] = fillFactors[1] = 100; // this can be customized if wanted
      // Affection gets one slot per enum value except Any and User, so its length is two less than
      // the enum count. This relies on both values being members of the enum.
      ActivityTypeEnum[] usedTypes = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Distinct((ActivityTypeEnum[])Enum.GetValues(typeof(ActivityTypeEnum))));
      Affection = new AffectionInfo[usedTypes.Length - 2];
      int count = 0;
      for (int i=0; i<usedTypes.Length; i++)
      {
        if (usedTypes[i] == ActivityTypeEnum.Any || usedTypes[i] == ActivityTypeEnum.User)
          continue;
        Affection[count] = new AffectionInfo(usedTypes[i], Guid.Empty, 0);
        count++;
      }
      // Drilling also wants any saved values
      usedTypes = new ActivityTypeEnum[]{ActivityTypeEnum.Drilling,
                         ActivityTypeEnum.Bolting,
                         ActivityTypeEnum.Cablebolting,
                         ActivityTypeEnum.LongHoleDrilling,
                         ActivityTypeEnum.Grouting};
      for (int i = 0; i < drillAffection.Length; i++)
      {
        // Drill affections start at value 1, while general affections start at 0. The empty id is
        // stored anyway because only User types keep an id.
        drillAffection[i] = new AffectionInfo(usedTypes[i], Guid.Empty, 1);
      }
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="RockProfile" /> class.
    /// </summary>
    /// <param name="info">Serialization information class</param>
    /// <param name="context">Serializaton context class</param>
#region Serialization/Deserialization
    protected RockProfile(SerializationInfo info, StreamingContext context)
    {
      int version = 0;
      try
      {
        version = info.GetInt32("rpV");
      }
      catch
      {
      }
      switch (version)
      {
        case 0:
          m_ID = info.GetInt32("rpID");
          name = info.GetString("m_Name");
          Affection = (AffectionInfo[]) info.GetValue("rpAF", typeof(AffectionInfo[]));
          int oldFillFactor = info.GetInt32("m_FillFactor");
          fillFactors = new int[2];
          fillFactors[0] = fillFactors[1] =  oldFillFactor;
          Rocktype = (RockTypeEnum) info.GetValue("rpRT",typeof(RockTypeEnum));
          density = info.GetInt32("m_Density");
          overBurden = info.GetDouble("rpOB");
          drillAffection = (AffectionInfo[]) info.GetValue("rpDA",typeof(AffectionInfo[]));
          SubType = info.GetInt32("rpST");
          break;
        case 1:
          m_ID = info.GetInt32("rpID");
          name = info.GetString("rpN");
          Affection = (AffectionInfo[]) info.GetValue("rpAF",typeof(AffectionInfo[]));
          fillFactors = (int[])info.GetValue("rpFF", typeof(int[]));
          Rocktype = (RockTypeEnum) info.GetValue("rpRT",typeof(RockTypeEnum));
          density = info.GetInt32("rpD");
          overBurden = info.GetDouble("rpOB");
          drillAffection = (AffectionInfo[]) info.GetValue("rpDA",typeof(AffectionInfo[]));
          SubType = info.GetInt32("rpST");
          break;
      }
      foreach (SerializationEntry e in info)
      {
        if (e.Name == "rpG") GUID = (Guid)e.Value;
        else if (e.Name == "rpOBr") OverBreak = (DistributionInfo)e.Value;
        else if (e.Name == "rpMDL") MaxDrillLength = (double)e.Value;
      }
    }

    /// <summary>
    /// Gets the object data.
    /// </summary>
    /// <param name="info">Serialization info</param>
    /// <param name="context">Serialization context</param>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("rpV", 1);
      info.AddValue("rpID", m_ID);
      info.AddValue("rpN", name);
      info.AddValue("rpAF", Affection);
      info.AddValue("rpFF", this.fillFactors);
      info.AddValue("rpRT", this.Rocktype);
      info.AddValue("rpD", density);
      info.AddValue("rpOB", overBurden);
      info.AddValue("rpDA", drillAffection);
      info.AddValue("rpST", SubType);
      info.AddValue("rpG", GUID);
      info.AddValue("rpOBr", OverBreak);
      info.AddValue("rpMDL", MaxDrillLength);
    }
#endregion
    /// <summary>
    /// Looks for an exact match on type and id. Non-User entries always store an empty id, so built-in
    /// types must be queried with Guid.Empty. Returns 0 when there is no entry.
    /// </summary>
    public double GetAffectionValue(ActivityTypeEnum type, Guid actTypeID)
    {
      if (Affection == null)
        return 0;

      int index = 0;
      while (index < Affection.Length)
      {
        if (Affection[index].ActivityType == type && Affection[index].ActivityTypeID == actTypeID)
          break;
        index ++;
      }
      if (index < Affection.Length)
        return Affection[index].AffectionValue;

      return 0;
    }

    /// <summary>
    /// Sets the fill factor.
    /// </summary>
    /// <param name="scoop"> true if hauling with a mobil miner, false i backfilling.</param>
    /// <param name="fillFactor"> value between 0 and 100.</param>
    public void SetFillFactor(bool scoop, int fillFactor)
    {
      // The accepted range is 1 to 100 percent; 0 is rejected even though the documentation above
      // says otherwise.
      if (fillFactor < 1 || fillFactor > 100)
        throw new Exception("Fill factor must be between 1 and 100!");
      fillFactors[scoop ? 0 : 1] = fillFactor;
    }

    /// <summary>
    /// Gets the fill factor.
    /// </summary>
    /// <param name="scoop">true if the mobil miner, false if a backfiller.</param>
    public int GetFillFactor(bool scoop)
    {
      return fillFactors[scoop ? 0 : 1];
    }

    /// <summary>
    /// Adds the affection.
    /// </summary>
    /// <param name="actType">Type of the act.</param>
    /// <param name="actTypeID">The act type ID.</param>
    public void AddAffection(ActivityTypeEnum actType, Guid actTypeID)
    {
      // Adds only when GetAffection finds nothing. The array grows by one and the new entry is
      // appended at the end with value 0.
      if (GetAffection(actType, actTypeID) == null)
      {
        AffectionInfo newOne = new AffectionInfo(actType, actTypeID, 0);
        AffectionInfo[] newAffection = null;
        if (Affection == null)
          newAffection = new AffectionInfo[1];
        else
        {
          newAffection = new AffectionInfo[Affection.Length + 1];
          Array.Copy(Affection, newAffection, Affection.Length);
        }
        newAffection[newAffection.Length - 1] = newOne;
        Affection = newAffection;
      }
    }
    /// <summary>
    /// Gets the affection.
    /// </summary>
    /// <param name="type">Activity type</param>
    /// <param name="actTypeID">Activity type ID (empty means without a specific type)</param>
    protected AffectionInfo GetAffection(ActivityTypeEnum type, Guid actTypeID)
    {
      if (Affection == null)
        return null;

      int index;
      // With an empty id the first entry of that type matches whatever its id; otherwise type and id
      // must both match.
      if (actTypeID == Guid.Empty)
      {
        index = 0;
        while (index < Affection.Length)
        {
          if (Affection[index].ActivityType == type)
            break;
          index ++;
        }
      }
      else
      {
        index = 0;
        while (index < Affection.Length)
        {
          if (Affection[index].ActivityType == type && Affection[index].ActivityTypeID == actTypeID)
            break;
          index ++;
        }
      }
      if (index < Affection.Length)
        return Affection[index];

      return null;
    }

    /// <summary>
    /// Removes the affection.
    /// </summary>
    /// <param name="actType">Type of the act.</param>
    /// <param name="actTypeID">The act type ID.</param>
    public void RemoveAffection(ActivityTypeEnum actType, Guid actTypeID)
    {
      // Removes only the first match. Removing the last remaining entry sets Affection to null
      // rather than to an empty array.
      for (int i = 0; i < Affection.Length; i++)
      {
        if (Affection[i].ActivityType == actType && Affection[i].ActivityTypeID == actTypeID)
        {
          AffectionInfo[] newAffection = null;
          if (Affection.Length > 1)
          {
            newAffection = new AffectionInfo[Affection.Length - 1];
            if (i != 0)
              Array.Copy(Affection, newAffection, i);
            if (i != (Affection.Length - 1))
              Array.Copy(Affection, i + 1, newAffection, i, Affection.Length - i - 1);
          }

          Affection = newAffection;

          return;
        }
      }
    }
    // public properties
    public int ID
    {
      get {return m_ID;}
    }

    public string Name
    {
      get {return name;}
      set 
      {
        if (!CHelper.Instance.CheckString(value))
          throw new Exception("The name of the rock property is invalid!");
        name = value;
      }
    }

    public int[] FillFactors
    {
      get {return fillFactors;}
    }

    public int Loadability
    {
      // The loading-transport affection is scaled to a percentage and truncated; for example 0.456
      // becomes 45.
      get {return (int)(GetAffectionValue(ActivityTypeEnum.LoadingTransport, Guid.Empty)*100.0);
      }    // fragmentation, 0-100 %
    }
    /// <summary>
    /// Bulk-density, kg/m3
    /// </summary>
    public int Density
    {
      get { return density; }
      set
      {
        if (value <= 0)
          throw new Exception("Density cannot be 0 or lower!");
        density = value;
      }
    }

    public double OverBurden
    {
      get { return overBurden;}
      set
      {
        // Stored as a fraction from 0 to 1, which the message shows as 0 to 100%.
        if ((value < 0) || value > 1.0)
          throw new Exception(string.Format("Overburden must be between 0 and 100%!"));
        overBurden = value;
      }
    }

    public static int DefaultWasteDensity = 2200;	// Default density for waste

    /// <summary>
    /// This property can be used to get/set drill affection array.
    /// </summary>
    public AffectionInfo[] DrillAffection
    {
      get
      {
        return drillAffection;
      }
      set
      {
        if (value == null || value.Length != 5)
          throw new Exception("Cannot set drill affection when it doesn't contain 4 values!");
        drillAffection = value;
      }
    }
  }    // end of RockProperty class
  [Serializable]
  public class RockSubType
  {
    public int ID = -1;
    public string Name = "Rock type";
    public Guid GUID = Guid.NewGuid();
    public RockSubType(int id)
    {
      if (id < 0)
        ID = -1;
      else
        ID = id;
    }
  }
  /// <summary>
  /// Class that holdes information about a rock affection
  /// </summary>
  [Serializable]
  public class AffectionInfo
  {
    private ActivityTypeEnum mActivityType;
    private double mAffectionValue;
    private Guid mActivityTypeID = Guid.Empty;  // this is set up only for actTypeEnum.User, othwerise empty
    public AffectionInfo(ActivityTypeEnum actType, Guid actTypeID, double affectionValue)
    {
      mActivityType = actType;
      if (actType == ActivityTypeEnum.User)
        mActivityTypeID = actTypeID;
			mAffectionValue = affectionValue;
    }
    /// <summary>
    /// Activity type
    /// </summary>
    public ActivityTypeEnum ActivityType
    {
      get { return mActivityType;}
    }
    /// <summary>
    /// Affection value
    /// </summary>
    public double AffectionValue
    {
      get {return mAffectionValue;}
      set
      {
        // Values must stay above -1, that is above -100%, so a multiplier of 1 + value stays
        // positive.
        if (value <= -1)
          throw new Exception("Affection value must be above -100%!");
        mAffectionValue = value;
      }
    }
    /// <summary>
    /// Activity type ID only for users, empty for others
    /// </summary>
    public Guid ActivityTypeID
    {
      get {return mActivityTypeID;}
    }
  }
  [Serializable]
  public class StatisticsList : List<StatisticInfo>
  {
    /// <summary>
    /// Matches times in (start, end]. It stops at the first time past end, which assumes the list
    /// is sorted by simulation time. Type Nothing and subType int.MinValue act as wildcards.
    /// Returns null rather than an empty list when nothing matches.
    /// </summary>
    public List<StatisticInfo> FindStatistics(double start, double end, StatisticInfo.StatTypeEnum type, int subType)
    {
      byte t = (byte)type;
      List<StatisticInfo> ret = new List<StatisticInfo>();
      StatisticInfo info;
      for (int i = 0; i < this.Count; i++)
      {
        info = this[i];
        if (info.SimulationTime > start && info.SimulationTime <= end)
        {
          if (type == StatisticInfo.StatTypeEnum.Nothing || info.Type == t)
          {
            if (subType == int.MinValue || subType == info.SubType)
              ret.Add(info);
          }
        }
        if (info.SimulationTime > end)
          break;
      }
      if (ret.Count == 0)
        return null;
      return ret;
    }
  }
  [Serializable]
  public class StatisticInfo
  {
    public double SimulationTime;
    public double Data;

    public byte Type;
    public int SubType;
    public enum StatTypeEnum
    {
     /// <summary>
     /// Values are stored in a byte, so the enum must keep at most 256 members.
     /// </summary>
     Nothing = 0, // Used in searching for statistics
     OreDest1, // used when destination was indicated with an int value
     WasteDest1, 
     Rounds,
     DevMeters,
     OreDest2, // used when destination was indicated with a destination string
     WasteDest2,
     AvailableFaces,
     AvailableProdLocations,
     OreDest3, // used when both OreDest1 and OreDest2 were reported
     WasteDest3,
     DamagedRockFromStopeHauledKgs,
     GoodRockFromStopeHauledKgs,
     DamagedRockFromDevHauledKgs,
     GoodRockFromDevHauledKgs,
     BackfillFromStopeShaftHauledKgs,
     BackfillFromDevHauledKgs,
     NumberOfRounds,
     Meters,
     NumberOfFaces,
     NumberOfMasterFaces,
     All,
     HeadingInitial,
     HeadingRemaining,
     SpadsInitial,
     SpadsRemaining,
     CarbonDependent,
     NonCarbonDependent,
     ActiveHeadings,
     WorkFace,
     NoOfHeadings,
     HaulSectionMeasurementTransport
    }
    public StatisticInfo()
    {
      
    }
    public StatisticInfo(double time, double data, StatTypeEnum type, int subType)
    {
      SimulationTime = time;
      Data = data;
      Type = (byte)type;
      SubType = subType;
    }
  }
  /// <summary>
  /// RockProfileList holds rock properties
  /// </summary>
	[Serializable()]
  public partial class RockProfileList : ArrayList
  {
    /// <summary>
    /// Find the profile matching the specified ID
    /// </summary>
    /// <param name="rockID">Rock ID to look</param>
    /// <param name="index">Index of a found profile (output)</param>
    /// <returns>Found profile, null if not found</returns>
    public RockProfile FindProfile(int rockID, out int index)
    {
      for (int i = 0; i < this.Count; i++)
      {
        if (this[i].ID == rockID)
        {
          index = i;
          return this[i];
        }
      }

      index = -1;
      return null;
    }
    /// <summary>
    /// Find the profile matching the specified ID
    /// </summary>
    /// <param name="rockID">Rock ID to look</param>
    /// <returns>Found profile, null if not found</returns>
    public RockProfile FindProfile(int rockID)
    {
      for (int i = 0; i < this.Count; i++)
      {
        if (this[i].ID == rockID)
          return this[i];
      }

      return null;
    }

    public RockProfile FindProfile(Guid guid)
    {
      foreach (RockProfile p in this)
        if (p.GUID == guid)
          return p;
      return null;
    }

    // ArrayList methods

    public override int Add(object value)
    {
      return base.Add (value);
    }

    public override void Remove(object obj)
    {
      base.Remove (obj);
    }

    public override void RemoveAt(int index)
    {
      base.RemoveAt (index);
    }
		/// <summary>
		/// Clones this instance.
		/// </summary>
		public RockProfileList Clone()
		{
			RockProfileList ret = null;
			MemoryStream ms = null;
			BinaryFormatter bf = new BinaryFormatter();
			try
			{
				ms = new MemoryStream();
				bf.Serialize(ms, this);
				ms.Position = 0;
				ret = (RockProfileList)bf.Deserialize(ms);
				ms.Close();
			}
			catch(Exception e)
			{
				if (ms != null && ms.CanRead)
					ms.Close();
				Console.WriteLine (e.Message);
			}
			return ret;
		}	public new RockProfile this[int index]
    {
      get { return (RockProfile)base[index]; }
    }
  }    // end of RockPropertyList class
  /// <summary>
  /// Describes the type of a rock and the rock amount.
  /// </summary>
  [Serializable()]
  public class RockInfo
  {
    /// <summary>
    /// Rock amount is in kilograms. Equality and hash use only type and subtype, while EqualsTo
    /// also compares fragmentation and fill factors.
    /// </summary>
    public RockTypeEnum RockType;		// the type of the rock
    long m_Amount;               // amount of rock for the given rock type
    int m_Fragmentation;         // fragmentation for this rockInfo
    public int RockSubType = -1;   // Rock sub type defined by client
    public Guid RockPropertyID = Guid.Empty; // identifies the rock property that defines this rock
    int[] fillFactors = new int[] { 100, 100 };
    public RockTypeEnum BackfillRockType = RockTypeEnum.None;
    public RockInfo(RockTypeEnum type, int fillFactor)
    {
      RockType = type;
      fillFactors[0] = fillFactors[1] = fillFactor;
    }
    public RockInfo(RockTypeEnum type, int[] fillFactors)
    {
      RockType = type;
      if (fillFactors == null)
        this.fillFactors = new int[] { 100, 100 };
      else
        this.fillFactors = fillFactors;
    }
    /// <summary>
    /// The fill factor array is shared by reference rather than copied, so clones and fetched parts
    /// share one array.
    /// </summary>
    public RockInfo(RockTypeEnum type, int[] fillFactors, int subType, long amountInKilos)
    {
      RockType = type;
      this.RockSubType = subType;
      this.fillFactors = fillFactors;
      m_Amount = amountInKilos;
    }
    public RockInfo Clone()
    {
      RockInfo ret = new RockInfo(RockType, fillFactors, this.RockSubType, m_Amount);
      ret.m_Fragmentation = m_Fragmentation;
      ret.RockPropertyID = this.RockPropertyID;
      ret.BackfillRockType = this.BackfillRockType;
      return ret;
    }
    /// <summary>
    /// Fetch the given amount out of this class.
    /// </summary>
    /// <param name="amount">Amount to fetch (kg)</param>
    /// <returns>New RockInfo class holding the given amount of the rock</returns>
    public RockInfo FetchAmount(long amount)
    {
      if (amount > m_Amount)
        throw new Exception("Amount fetched from rock class amount cannot be greater than existing amount!");
      
      RockInfo ri = new RockInfo(RockType, fillFactors, RockSubType, amount);
      ri.m_Fragmentation = m_Fragmentation;
      ri.m_Amount = amount;
      m_Amount -= amount;
      return ri;
    }
    /// <summary>
    /// Fetch the given amount out of this class.
    /// </summary>
    /// <param name="amount">Amount to fetch (kg)</param>
    /// <param name="rock">ROck info to put the rock to</param>
    public void FetchAmount(long amount, RockInfo rock)
    {
      // The target takes this rock's type and fragmentation and adds the amount; a null target
      // means the amount is simply discarded.
      if (amount > m_Amount)
        throw new Exception("Amount fetched from rock class amount cannot be greater than existing amount!");

      if (rock != null)
      {
        rock.RockType = this.RockType;
        rock.m_Amount += amount;
        rock.m_Fragmentation = this.m_Fragmentation;
      }
      m_Amount -= amount;
    }
    /// <summary>
    /// Get the given amount out of this class (no decreasing occurs)
    /// </summary>
    /// <param name="amount">Amount to fetch (kg)</param>
    /// <returns>New RockInfo class holding the given amount of the rock</returns>
    public RockInfo GetAmount(long amount)
    {
      if (amount > m_Amount)
        throw new Exception("Amount got from rock class amount cannot be greater than existing amount!");

      RockInfo ri = this.Clone();
      ri.m_Amount = amount;
      return ri;
    }
    /// <summary>
    /// Since long.MaxValue cannot be exceeded, the range checks never trigger. An overflow wraps to
    /// a negative number, which is then clamped to long.MaxValue.
    /// </summary>
    public void AddAmount(long amount)
    {
      if (amount < 0 || amount > long.MaxValue)
        throw new Exception(String.Format ("Amount for rock property must be between 0 and {0}", long.MaxValue));
      if (m_Amount + amount > long.MaxValue)
        throw new Exception(String.Format("Resulting amount for rock property must be between below {0}", long.MaxValue));
      m_Amount += amount;
      if (m_Amount < 0)
        m_Amount = long.MaxValue;
    }
    /// <summary>
    /// Set the amount to zero.
    /// </summary>
    public void Clear()
    {
      m_Amount = 0;
    }
    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      // Throws InvalidCastException for objects that are not RockInfo.
      RockInfo ri = (RockInfo)obj;
      return (this.RockType == ri.RockType &&
        this.RockSubType == ri.RockSubType);
    }

    public override int GetHashCode()
    {
      return RockSubType ^ (int)RockType;
    }

    public int GetFillFactor(bool scoop)
    {
      return fillFactors[scoop ? 0 : 1];
    }

    public long Amount
    {
      get { return m_Amount;}
      set
      {
        m_Amount = value;
      }
    }

    public int Fragmentation
    {
      get {return m_Fragmentation;}
      set 
      {
        if (value >= -100 && value <= 300)
          m_Fragmentation = value;
        else
          throw new Exception("Fragmentation value for rock type must be between -100 and +300");
      }

    }

    public int[] FillFactors
    {
      get { return fillFactors; }
    }

    public bool EqualsTo(RockProfile rp)
    {
      // Fragmentation is compared with the profile's Loadability percentage.
      return (this.RockType == rp.Rocktype &&
        this.RockSubType == rp.SubType &&
        this.m_Fragmentation == rp.Loadability &&
        this.fillFactors[0] == rp.FillFactors[0] &&
        this.fillFactors[1] == rp.FillFactors[1]);
    }
    public bool EqualsTo(RockInfo ri)
    {
      return (this.RockType == ri.RockType &&
        this.RockSubType == ri.RockSubType &&
        this.m_Fragmentation == ri.Fragmentation &&
        this.fillFactors[0] == ri.FillFactors[0] &&
        this.fillFactors[1] == ri.FillFactors[1] &&
        this.RockPropertyID == ri.RockPropertyID &&
        this.BackfillRockType == ri.BackfillRockType);
    }
  }    // end of class RockInfo 
}
