using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Serialization;
using C1.Win.C1FlexGrid;
using System.Diagnostics;
using System.Data;
using SyvoLia.Baseclasses;
using System.Data.Common;

namespace SimDataStorage
{
  /// <summary>
  /// Graphical representation of the syvolialocation
  /// </summary>
  [Serializable()]
  public class GraphicProductionLocation : BaseGraphicLocation, ISerializable
  {
    /// <summary>
    /// Global id for the rock that is produced here
    /// </summary>
    public Guid RockToProduceGUID = System.Guid.Empty;
    /// <summary>
    /// Is the production unlimited
    /// </summary>
    public bool UnlimitedProduction = true;
    /// <summary>
    /// Activity that holds the transport and loading/dumping times.
    /// </summary>
    private GraphicActivity loadingAndTransportActivity = 
      new GraphicActivity(ActivityTypeEnum.Ltransport, false);
    // The amount of ore to be produced every x seconds
    private double amountPerTimeInKilos = 1000;
    // The time (seconds) between production
    private int timeBetweenAmountInSeconds = 3600;
    
    /// <summary>
    /// Create a new graphical production location
    /// </summary>
    public GraphicProductionLocation()
       : base(LocationTypeEnum.Production)
    {
      // Production points start with no allowed incoming rock, and canRecieveRock is false because
      // they only send rock out.
      AllowNoRock();
      // DXF resource used to draw this location.
      GraphicResource = "SimDataStorage.Resources.pyramid.DXF";
      LocationSpecificType = LocationEnum.ProductionEasy;
      loadingAndTransportActivity.ActivityTimePerDistance =
         SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.Time;
      canRecieveRock = false;
    }

    /// <summary>
    /// Create an activity from serialization data
    /// </summary>
    /// <param name="info">Serialization data</param>
    /// <param name="context">Streaming context</param>
    protected GraphicProductionLocation(SerializationInfo info, StreamingContext context)
       : base(info, context)
    {
      // Set again on load because the default constructor does not run during deserialization.
      AllowNoRock();
      LocationSpecificType = LocationEnum.ProductionEasy;
      Int32 version = info.GetInt32("gplVersion");
      GraphicRockProfile gRock;
      switch (version)
      {
        // Version 1 stored the whole rock profile object. Only its GUID is kept now. A null
        // profile leaves the GUID empty.
        case 1:
          loadingAndTransportActivity =
             (GraphicActivity)info.GetValue("gplLoadTransport",
             typeof(GraphicActivity));
          Area = info.GetInt32("gplMineArea");
          gRock = (GraphicRockProfile)info.GetValue("gplRock",
                  typeof(GraphicRockProfile));
          if (gRock != null)
            RockToProduceGUID = gRock.GUID;
          canRecieveRock = false;
          // The production keys may be missing from older files. Any read failure keeps the
          // defaults of unlimited production, 1000 kg and 3600 s. Because the fields are read in
          // order, a failure part way keeps the values already read.
          try
          {
            UnlimitedProduction = info.GetBoolean("plUnlimited");
            amountPerTimeInKilos = info.GetDouble("plProd");
            timeBetweenAmountInSeconds  = info.GetInt32("plTime");
          }
          catch { } // No error
          break;

       // Version 2 stores the rock as a GUID and still has the mine area key.
       case 2:
          loadingAndTransportActivity =
             (GraphicActivity)info.GetValue("gplLoadTransport",
             typeof(GraphicActivity));
          Area = info.GetInt32("gplMineArea");
          RockToProduceGUID =(Guid)info.GetValue("gplRockGUID", typeof(Guid));
          canRecieveRock = false;
          try
          {
            UnlimitedProduction = info.GetBoolean("plUnlimited");
            amountPerTimeInKilos = info.GetDouble("plProd");
            timeBetweenAmountInSeconds = info.GetInt32("plTime");
          }
          catch { } // No error
          break;

       // Version 3 drops the mine area key and matches what GetObjectData writes now.
       case 3:
          loadingAndTransportActivity =
             (GraphicActivity)info.GetValue("gplLoadTransport",
             typeof(GraphicActivity));
          RockToProduceGUID = (Guid)info.GetValue("gplRockGUID", typeof(Guid));
          canRecieveRock = false;
          try
          {
            UnlimitedProduction = info.GetBoolean("plUnlimited");
            amountPerTimeInKilos = info.GetDouble("plProd");
            timeBetweenAmountInSeconds = info.GetInt32("plTime");
          }
          catch { } // No error
          break;

       default:
          throw new Exception("Not supported version for graphic production location class!");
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
      // Base data first, then this class's keys under version 3.
      base.GetObjectData(info, context);
      // Version of this class
      info.AddValue("gplVersion", (Int32)3);
      // Loading and transport activity
      info.AddValue("gplLoadTransport", loadingAndTransportActivity);
      // Rocktype id at location
      info.AddValue("gplRockGUID", RockToProduceGUID);
      info.AddValue("plUnlimited", UnlimitedProduction);
      info.AddValue("plProd", amountPerTimeInKilos);
      info.AddValue("plTime", timeBetweenAmountInSeconds);
    }

    #endregion

    /// <summary>
    /// Create real simulator location of this one
    /// </summary>
    /// <returns>Simulator location of this class</returns>
    public override SyvoLia.Baseclasses.BaseLocation CreateSimLocation()
    {
      // The profile is looked up by GUID. An empty or stale GUID hands on whatever FindProfile
      // returns for it.
      SyvoLia.Baseclasses.ProductionLocation newLoc = new SyvoLia.Baseclasses.ProductionLocation();
      SetSimLocationProperties(newLoc);
      // Transport activity
      newLoc.LoadingAndTransportActivity =
          (SyvoLia.Baseclasses.Activity)loadingAndTransportActivity.Clone();
      // Find the rock to produce
      SyvoLia.Baseclasses.RockProfile rProfile=
        DataStorage.Instance.DefinedRockProfiles.FindProfile(RockToProduceGUID);
      newLoc.RockToProduce = rProfile;
      newLoc.UnlimitedProduction = this.UnlimitedProduction;
      // For example, 1000 kg every 3600 s averages about 0.28 kg per second.
      newLoc.AmountPerTimeInKilos = amountPerTimeInKilos;
      newLoc.TimeBetweenAmountInSeconds = timeBetweenAmountInSeconds;
      // ALlow always transport
      newLoc.AllowTransportAlways = AllowTransportAlways;
      // Keeps a link to the simulator object that was just built.
      this.SimLocation = newLoc;
      return newLoc;
    }
    /// <summary>
    /// Get a form with properties for this production location
    /// </summary>
    /// <param name="dirtyCallback">Callback for changing the dirty state of the
    /// selected key</param>
    /// <returns>A properties dialog</returns>
    public override Form GetPropertyWindow(DirtyDelegate dirtyCallback)
    {
      // This location has no properties dialog.
      return null;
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
        for (int i = 0; i < SyvoLia.Baseclasses.Activity.Alternatives; i++)
        {
          // Both transport entries of each alternative are remapped.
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
    /// Verfiy the graphic data, additional checks for this class
    /// as well
    /// </summary>
    /// <param name="checkedCycles">Checked cycles</param>
    /// <param name="LocationRequirements">Locaiton requirements</param>
    /// <param name="error">Error string</param>
    /// <returns>True for ok</returns>
    public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
    {
      // The activity is checked only when the base check passes. An empty final error string means
      // success.
      bool infoOk = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
      // Check activities
      if (infoOk)
        loadingAndTransportActivity.Verify(out error);

      if (error == "")
        return true;

      return false;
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

    #region Event handler
    /// <summary>
    /// Need to remove location that is no longer valid
    /// </summary>
    /// <param name="list">Rock profile list</param>
    internal override void RockPropertyListChanged(GraphicRockProfileList list)
    {
      base.RockPropertyListChanged(list);
      // Clears the rock GUID when its profile no longer exists, so a removed profile is not kept.
      if (RockToProduceGUID.Equals(Guid.Empty) == false &&
        list.FindProfile(RockToProduceGUID) == null)
        RockToProduceGUID = Guid.Empty;
    }
    #endregion

    #region Event handler

    /// <summary>
    /// Keeps the activity's per-face times in step with the face profile list. It removes entries
    /// for faces that are gone and adds default entries for new faces.
    /// </summary>
    internal override void FaceProfileListChanged(GraphicFaceProfileList list)
    {
      GraphicFaceProfile face = null;
      if (loadingAndTransportActivity.ActivityTimes != null)
      {
        // Check and remove all using activities that don't fit within the current range of profiles
        int[] profiles = loadingAndTransportActivity.ActivityTimes.GetFaceProfiles();
        int id = 0;
        GraphicFaceProfile prof = null;
        // GetFaceProfiles may return null, meaning there is nothing to remove.
        if (profiles != null)
        {
          foreach (int i in profiles)
          {
            prof = (GraphicFaceProfile)list.FindProfile(i, out id);
            if (prof == null)
              loadingAndTransportActivity.ActivityTimes.Remove4Face(i);
          }
        }
      }

      // ActivityTimes is created only when there are faces to add. With an empty list and null
      // times, the loop below does not run.
      if (list.Count > 0 && loadingAndTransportActivity.ActivityTimes == null)
        loadingAndTransportActivity.ActivityTimes = new DistributionInfoList();

      for (int i = 0; i < list.Count; i++)
      {
        face = (GraphicFaceProfile)list[i];
        if (loadingAndTransportActivity.ActivityTimes.FaceProfileExist(face.ID) == false)
        {
          // New face entries use the same distribution type as the existing times.
          SyvoLia.Baseclasses.DistributionInfo.DistributionEnum ty =
              loadingAndTransportActivity.ActivityTimes.DistributionType;
          GraphicDistributionInfo gInfo = new GraphicDistributionInfo(ty);
          loadingAndTransportActivity.ActivityTimes.Add(face.ID, face.GUID,
             gInfo);
        }
      }
    }

    #endregion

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
        SyvoLia.Baseclasses.TransportMethodEnum[] returnValue = 
          new SyvoLia.Baseclasses.TransportMethodEnum[2]{ 
          SyvoLia.Baseclasses.TransportMethodEnum.UseIfNotEmptyElseNothing,
          SyvoLia.Baseclasses.TransportMethodEnum.UseIfNotEmptyElseLoadingTime};
        return returnValue;
      }
    }
    /// <summary>
    /// The amount to be produced per X seconds
    /// </summary>
    public double AmountPerTimeInKilos
    {
      get { return amountPerTimeInKilos; }
      set 
      {
        // Zero is allowed, which means no production. Negative values are rejected.
        if (value < 0)
          throw new Exception("Production cannot be lower than 0!");
        amountPerTimeInKilos = value; 
      }
    }
    /// <summary>
    /// The time between production in seconds
    /// </summary>
    public int TimeBetweenAmountInSeconds
    {
      get { return timeBetweenAmountInSeconds; }
      set
      {
        // The interval must be positive.
        if (value <= 0)
          throw new Exception("The time between production must be above 0!");
        timeBetweenAmountInSeconds = value; 
      }
    }

    #endregion

    #region Database methods
    /// <summary>
    /// Load data from a dataset
    /// </summary>
    /// <param name="dc">Database connection</param>
    /// <param name="dataSet">Dataset</param>
    /// <param name="dataRow">Datarow</param>
    /// <param name="saveID">Current saveID</param>
    /// <param name="parentID">Parent ID value</param>
    /// <param name="info">Return load information</param>
    public override void LoadFromDatabase(DbConnection dc,
      DataSet dataSet, DataRow dataRow, int saveID, int parentID, out bool info)
    {
      info = false;
      base.LoadFromDatabase(dc, dataSet, dataRow, saveID, parentID, out info);
      if (dataRow != null)
      {
        // The production row is found by the object row's ID.
        Int32 id = Convert.ToInt32(dataRow["ID"]);
        // Production etc.
        if (dataSet.Tables.Contains(DBTables.ProductionLocTable))
          dataSet.Tables[DBTables.ProductionLocTable].Clear();
        DbDataAdapter da = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.ProductionLocTable +
          " WHERE ObjectID = " + id, dc);
        da.Fill(dataSet, DBTables.ProductionLocTable);
        // dataRow is reused to point at the production row.
        dataRow = dataSet.Tables[DBTables.ProductionLocTable].Rows[0];
        Object val = dataRow["ProductionRock"];
        // A null ProductionRock column leaves the current GUID unchanged.
        if (val != DBNull.Value)
          RockToProduceGUID = new Guid(Convert.ToString(val));
        UnlimitedProduction = Convert.ToBoolean(dataRow["UnlimitedProduction"]);
        amountPerTimeInKilos = Convert.ToDouble(dataRow["AmountPerTime"]);
        timeBetweenAmountInSeconds = Convert.ToInt32(dataRow["TimeBetweenAmount"]);

        // Transport activity
        ActivityList activityList = ActivityList.LoadActivityCycle(dc, 
          dataSet, null, saveID, base.ID, out info);
        // Only the first activity of the loaded list is used.
        if (activityList != null)
          this.loadingAndTransportActivity = (GraphicActivity)activityList[0]; 
      }
    }

    /// <summary>
    /// Save data to a database
    /// </summary>
    /// <param name="dc">Database connection</param>
    /// <param name="dataSet">Dataset</param>
    /// <param name="dataRow">Datarow</param>
    /// <param name="saveID">Current saveID</param>
    /// <param name="parentID">Parent ID value</param>
    /// <param name="saveOutput">Save output from simulation</param>
    /// <returns>Id used to save the information</returns>
    public override int SaveToDatabase(DbConnection dc,
      DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
    {
      // The base row is saved first because its id becomes this row's ObjectID.
      int id = base.SaveToDatabase(dc, dataSet, dataRow, saveID, parentID, saveOutput);
      // Base class
      try
      {
        dataRow = dataSet.Tables[DBTables.ProductionLocTable].NewRow();
        dataSet.Tables[DBTables.ProductionLocTable].Rows.Add(dataRow);
        // pID is read from the new row but is not used afterwards.
        Int32 pID = Convert.ToInt32(dataRow["ID"]);
        dataRow["ObjectID"] = id;
        // An empty GUID is not written, so the column stays null and loads back as no rock.
        if (RockToProduceGUID.Equals(Guid.Empty) == false)
          dataRow["ProductionRock"] = RockToProduceGUID;
        dataRow["UnlimitedProduction"] = UnlimitedProduction;
        dataRow["AmountPerTime"] = amountPerTimeInKilos;
        dataRow["TimeBetweenAmount"] = timeBetweenAmountInSeconds;
        // Transport activity
        ActivityList aList = new ActivityList();
        aList.AddActivity(this.loadingAndTransportActivity);
        aList.SaveToDatabase(dc, dataSet, null, saveID, base.ID, saveOutput);
      }
      catch (Exception err)
      {
        // Save errors are written to the console and passed on to the caller.
        Console.WriteLine(err.Message);
        throw;
      }
      return id;
    }

    /// <summary>
    /// Init dataset in datastorage
    /// </summary>
    /// <param name="dc">Database connection</param>
    /// <param name="dataSet">Dataset</param>
    /// <param name="daList">List of data adapters</param>
    public override void InitDataset(DbConnection dc, DataSet dataSet,  ref List<DataAdapterInfo> daList)
    {
      base.InitDataset(dc, dataSet, ref daList);
      //=== Set up looking for production location table
      DBInfoComparer.CompareString = DBTables.ProductionLocTable;
      // The table and adapter are set up only once per adapter list, whichever production location
      // asks first.
      if (daList.Find(DBInfoComparer.Compare) == null)
      {
        // ObjectID -1 selects no rows, so the fill only brings in the schema.
        string sqlLine = "SELECT * FROM " + DBTables.ProductionLocTable +
          " WHERE ObjectID = " + (-1);
        DbDataAdapter da = DatabaseFactory.CreateDataAdapter(sqlLine, dc);
        // FillSchema names the table "Table". It is renamed at line 715 so that later lookups by
        // name work.
        da.TableMappings.Add(DBTables.ProductionLocTable, DBTables.ProductionLocTable);
        daList.Add(new DataAdapterInfo(DBTables.ProductionLocTable, da));
        DatabaseFactory.CreateCommandBuilder(da);
        da.FillSchema(dataSet, SchemaType.Source);
        dataSet.Tables["Table"].TableName = DBTables.ProductionLocTable;
        // New rows get negative ids (-1, -2, ...) until the database assigns real ones, so they do
        // not clash with stored ids.
        dataSet.Tables[DBTables.ProductionLocTable].Columns["ID"].AutoIncrementStep = -1;
        dataSet.Tables[DBTables.ProductionLocTable].Columns["ID"].AutoIncrementSeed = -1;
        // The RowUpdated handler receives the ids the database assigns.
        DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(
          DataStorage.RowUpdated), dc);
        da.Fill(dataSet, DBTables.ProductionLocTable);
        //=== object to production location data
        DataRelation daToLp =
          new DataRelation("PL2O",
            dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
            dataSet.Tables[DBTables.ProductionLocTable].Columns["ObjectID"]);
        // Links each production row to its object row. This needs the objects table that the base
        // InitDataset creates.
        dataSet.Relations.Add(daToLp);
      }
    }
    #endregion

  }
}
