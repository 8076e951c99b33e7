using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
  /// <summary>
  /// Graphic loading bay class that contains the rock type that is
  /// produces at the set current loading bay
  /// </summary>
  [Serializable()]
  public class GraphicLoadingBay2Location : BaseGraphicLocation, ISerializable
  {
    /// <summary>
    /// Rock mix requested by this bay, as profile id and percent pairs. Null until SetRockTypes is
    /// called, and CreateSimLocation then adds no requested rock.
    /// </summary>
    private RockTypePart[] RockAtLocation;
    // Time for requirements 
    private int timeForRequirements;
    // Activity containing transport and loading/dumping times
    private GraphicActivity loadingAndTransportActivity =
      new GraphicActivity(SyvoLia.Baseclasses.ActivityTypeEnum.Ltransport, false);
    /// <summary>
    /// Create a new graphic loading bay2 location
    /// </summary>
    public GraphicLoadingBay2Location()
       : base(LocationTypeEnum.LoadingBay)
    {
      // The base constructor only gets the general type, so the specific bay type is set here.
      LocationSpecificType = LocationEnum.LoadingBay2;
      Events = true;
      MaximumCapacityKilo = 1000000;
      // The bay accepts ore by default. Other rock types keep whatever the base class allows.
      AllowedRockTypeToRecieve[((int)RockTypeEnum.Ore)] = true;
      // Marks the loading and transport activity as backfill.
      LoadingAndTransportActivity.SetBackfill();
      // Activity times start as plain times, not per-distance values.
      loadingAndTransportActivity.ActivityTimePerDistance =
         SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.Time;
    }

    /// <summary>
    /// Create an activity from serialization data
    /// </summary>
    /// <param name="info">Serialization data</param>
    /// <param name="context">Streaming context</param>
    protected GraphicLoadingBay2Location(SerializationInfo info, StreamingContext context)
       : base(info, context)
    {
      // Set again here because the serialization path does not run the default constructor.
      LocationSpecificType = LocationEnum.LoadingBay2;
      // Ore must be re-enabled after loading for the same reason.
      AllowedRockTypeToRecieve[((int)RockTypeEnum.Ore)] = true;
      Int32 version = info.GetInt32("glb2Version");
      switch (version)
      {
        // Versions 1 and 2 share one layout. Version 1 also stored a mine area.
        case 1:
        case 2:
          loadingAndTransportActivity =
             (GraphicActivity)info.GetValue("gsplLoadTransport",
             typeof(GraphicActivity));
          // Only version 1 files hold the area key, so reading it for version 2 would throw.
          if (version == 1)
            // Obsolete
            Area = info.GetInt32("gsplMineArea");
          RockAtLocation= (RockTypePart[])info.GetValue("gsplRock",typeof(RockTypePart[]));
          // MaximumCapacityKilo comes from the base data. A negative stored value is replaced with
          // a usable capacity instead of failing the load.
          if (MaximumCapacityKilo < 0)
            // Max capacity fail
            MaximumCapacityKilo = 100000;
          break;
        // Unknown versions stop the load instead of leaving the object half filled.
        default:
          throw new Exception("Not supported version for graphic loading bay 2 location class!");
      }
    }

    #region ISerializable Members

    /// <summary>
    /// Gets object data for serialization
    /// </summary>
    /// <param name="info">Serialization information</param>
    /// <param name="context">Streaming context</param>
    public new void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The base data must be written first so the base constructor can read it back in the same
      // stream.
      base.GetObjectData(info, context);
      // Version of this class
      info.AddValue("glb2Version", (Int32)2);
      // Loading and transport activity
      info.AddValue("gsplLoadTransport", loadingAndTransportActivity);
      // Rocktype at location
      info.AddValue("gsplRock", RockAtLocation);
    }

    #endregion
    /// <summary>
    /// Create real simulator location of this one
    /// </summary>
    /// <returns>Simulator location of this class</returns>
    public override SyvoLia.Baseclasses.BaseLocation CreateSimLocation()
    {
      SyvoLia.Baseclasses.LoadingBay2Location newLoc = new SyvoLia.Baseclasses.LoadingBay2Location();
      SetSimLocationProperties(newLoc);
      // Transport activity
      newLoc.LoadingAndTransportActivity =
          (SyvoLia.Baseclasses.Activity)loadingAndTransportActivity.Clone();
      // Rocktype
      newLoc.MaximumCapacity = (double)MaximumCapacityKilo;
      // Each requested rock becomes a RockInfo built from its profile. The share added to the bay
      // is the part's percent.
      SyvoLia.Baseclasses.RockInfo rInfo = null;
      // Find fillfactor id
      SyvoLia.Baseclasses.RockProfile rProfile=null;
      int id;
      for (int i = 0; RockAtLocation != null && i < RockAtLocation.Length; i++)
      {
        // FindProfile's result is used without a null check, so every part must refer to an
        // existing profile.
        rProfile = DataStorage.Instance.DefinedRockProfiles.FindProfile(
          RockAtLocation[i].RockProfileID, out id);
        rInfo = new SyvoLia.Baseclasses.RockInfo(rProfile.Rocktype, rProfile.FillFactors);
        rInfo.RockSubType = rProfile.SubType;
        newLoc.AddRequestRock(rInfo, RockAtLocation[i].PercentAmount);
      }
      // Extra loading time
      newLoc.ExtraLoadingTimeInSeconds = ExtraLoadingTimeInSeconds;
      // ALlow always transport
      newLoc.AllowTransportAlways = AllowTransportAlways;
      // Keeps a link to the simulator object that was just built.
      this.SimLocation = newLoc;
      return newLoc;
    }

    /// <summary>
    /// Verfiy the graphic data, additional checks for this class
    /// as well
    /// </summary>
    /// <param name="checkedCycles">Checked cycles</param>
    /// <param name="LocationRequirements">Locaiton requirements</param>
    /// <param name="error">Error string</param>
    /// <returns>True for ok</returns>
    public override bool Verify(ref ActivityCycleList checkedCycles,ref List<LocationRequirementInfo> LocationRequirements, out string error)
    {
      // The activity is checked only when the base check passes. The result depends only on the
      // final error text.
      bool infoOk = base.Verify(ref checkedCycles, ref LocationRequirements,out error);
      // Check activities
      if (infoOk)
        loadingAndTransportActivity.Verify(out error);

      // Success means an empty error string from the last check that ran.
      if (error == "")
        return true;

      return false;
    }
    /// <summary>
    /// Set the rock type at a given location
    /// </summary>
    /// <param name="rockAtLocation">Rock type array</param>
    public void SetRockTypes(RockTypePart[] rockAtLocation)
    {
      // A null array skips validation and clears the rock mix.
      if (rockAtLocation != null)
      {
        // The percentages must add up to exactly 100. For example, 60 and 40 pass, while 60 and 30
        // throw. An empty array sums to 0 and throws.
        int sum = 0;
        for (int i = 0; i < rockAtLocation.Length; i++)
        {
          sum += rockAtLocation[i].PercentAmount;
          // Check if the same rock profile is used more then one time
          int inloop = i + 1;
          for (; inloop < rockAtLocation.Length 
            && rockAtLocation[i].RockProfileID != rockAtLocation[inloop].RockProfileID;)
            inloop++;
          // The scan stops early only when it finds a match.
          if (inloop < rockAtLocation.Length)
            throw new Exception("Cannot set the same rock prorerty twice!");
        }
        // The sum check runs after the duplicate check, so duplicate ids are reported first.
        if (sum != 100)
          throw new Exception("The sum of all percentages are not 100!");
      }
      // The caller's array is stored by reference, so later changes to it bypass these checks.
      RockAtLocation = rockAtLocation;
    }
    /// <summary>
    /// Get rock type info
    /// </summary>
    /// <returns>Rock type array</returns>
    public RockTypePart[] GetRockTypeInfo()
    {
      // Returns the stored array itself, not a copy.
      return  RockAtLocation;
    }
    /// <summary>
    /// Update the transport destinations
    /// </summary>
    /// <param name="fromID">From id</param>
    /// <param name="toID">To id</param>
    public override void UpdateTransportDestinations(int fromID, int toID)
    {
      base.UpdateTransportDestinations(fromID, toID);
      if (LoadingAndTransportActivity != null)
      {
        // Every alternative has two transport entries, index 0 and 1. Both are remapped when a
        // destination id changes.
        for (int i = 0; i < SyvoLia.Baseclasses.Activity.Alternatives; i++)
        {
          if (LoadingAndTransportActivity.LTInfo[i,0].TransportDestinationID ==
            fromID)
            LoadingAndTransportActivity.LTInfo[i,0].TransportDestinationID = toID;
          if (LoadingAndTransportActivity.LTInfo[i,1].TransportDestinationID ==
            fromID)
            LoadingAndTransportActivity.LTInfo[i,1].TransportDestinationID = toID;
        }
      }
    }

    /// <summary>
    /// Remove all use of face profiles
    /// </summary>
    public override void RemoveUseFaceProfiles()
    {
      loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
      loadingAndTransportActivity.ActivityTimePerDistance =
         SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.Time;
    }

    #region Properties
    /// <summary>
    /// Get loading and transport activity
    /// </summary>
    public GraphicActivity LoadingAndTransportActivity
    {
      get
      {
        return loadingAndTransportActivity;
      }
    }


    /// <summary>
    /// Get allowed transport methods for this location
    /// </summary>
    public override SyvoLia.Baseclasses.TransportMethodEnum[] AllowedTransportMethods
    {
      get
      {
        // The bay offers three transport methods, including added loading time. The production
        // locations offer only the first two.
        SyvoLia.Baseclasses.TransportMethodEnum[] returnValue = 
          new SyvoLia.Baseclasses.TransportMethodEnum[ 3]{ 
          SyvoLia.Baseclasses.TransportMethodEnum.UseIfNotEmptyElseNothing,
          SyvoLia.Baseclasses.TransportMethodEnum.UseIfNotEmptyElseLoadingTime,
          SyvoLia.Baseclasses.TransportMethodEnum.UseIfNotEmptyElseLoadingTimeAdded};
        return returnValue;
      }
    }

    /// <summary>
    /// Get or set the time between requirements
    /// </summary>
    public int TimeForRequirements
    {
      get { return timeForRequirements; }
      set { timeForRequirements = value; }
    }

    #endregion

  }


  /// <summary>
  /// Rock type part for the loading bay two
  /// </summary>
  [Serializable()]
  public class RockTypePart
  {
    /// <summary>
    /// Rock profile id
    /// </summary>
    public int RockProfileID;
    /// <summary>
    /// Percent amount of this part
    /// </summary>
    public int PercentAmount;
    /// <summary>
    /// Create a new rocktype part
    /// </summary>
    /// <param name="rockID">RockID</param>
    /// <param name="amountPercent">Percent amount</param>
    public RockTypePart(int rockID, int amountPercent)
    {
      this.RockProfileID = rockID;
      this.PercentAmount = amountPercent;
    }
  }

}
