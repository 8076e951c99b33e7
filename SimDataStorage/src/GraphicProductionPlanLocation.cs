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
  public class GraphicProductionPlanLocation : BaseGraphicLocation, ISerializable
  {
    /// <summary>
    /// Production plan for the advanced production step
    /// </summary>
    public GraphicProductionPlan ProdPlan = new GraphicProductionPlan();
    // Activity containing transport and loading/dumping times
    private GraphicActivity loadingAndTransportActivity = 
      new GraphicActivity(ActivityTypeEnum.Ltransport, false);
    
    /// <summary>
    /// Create new production plan location
    /// </summary>
    public GraphicProductionPlanLocation()
       : base(LocationTypeEnum.Production)
    {
      // Production points start with no allowed incoming rock, and canRecieveRock is false because
      // they only send rock out.
      AllowNoRock();
      GraphicResource = "SimDataStorage.Resources.square_line.DXF";
      LocationSpecificType = LocationEnum.ProductionAdvanced;
      loadingAndTransportActivity.ActivityTimePerDistance =
         SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.Time;
      canRecieveRock = false;
    }

    /// <summary>
    /// Create an activity from serialization data
    /// </summary>
    /// <param name="info">Serialization data</param>
    /// <param name="context">Streaming context</param>
    protected GraphicProductionPlanLocation(SerializationInfo info, StreamingContext context)
       : base(info, context)
    {
      // Set again on load because the default constructor does not run.
      AllowNoRock();
      LocationSpecificType = LocationEnum.ProductionAdvanced;
      Int32 version = info.GetInt32("gpplVersion");
      switch (version)
      {
        // Only version 1 exists. Any other version throws.
        case 1:
          loadingAndTransportActivity =
             (GraphicActivity)info.GetValue("gpplLoadTransport",
             typeof(GraphicActivity));
          ProdPlan = (GraphicProductionPlan)info.GetValue("gpplPlan",
                  typeof(GraphicProductionPlan));
          canRecieveRock = false;
          break;

       default:
          throw new Exception("Not supported version for graphic production plan location class!");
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
      // Base data first, then this class's version 1 keys.
      base.GetObjectData(info, context);
      // Version of this class
      info.AddValue("gpplVersion", (Int32)1);
      // Loading and transport activity
      info.AddValue("gpplLoadTransport", loadingAndTransportActivity);
      // Production plan
      info.AddValue("gpplPlan", ProdPlan);
    }

    #endregion

    /// <summary>
    /// Create real simulator location of this one
    /// </summary>
    /// <returns>Simulator location of this class</returns>
    public override SyvoLia.Baseclasses.BaseLocation CreateSimLocation()
    {
      SyvoLia.Baseclasses.ProductionPlanLocation newLoc = new SyvoLia.Baseclasses.ProductionPlanLocation();
      SetSimLocationProperties(newLoc);
      newLoc.LoadingAndTransportActivity =
          (SyvoLia.Baseclasses.Activity)loadingAndTransportActivity.Clone();
      // The plan is converted into its simulator form each time a simulator location is created.
      newLoc.ProdPlan = this.ProdPlan.CreateSimObject();
      newLoc.LoadingIsDoneAtLocation = LoadingIsDoneAtLocation;
      newLoc.SeveralLHDCanBeUsed = SeveralLHDCanBeUsed;
      // ALlow always transport
      newLoc.AllowTransportAlways = AllowTransportAlways;
      // Boulders
      if (DataStorage.Instance.GlobalBoulder != null &&
        DataStorage.Instance.GlobalBoulder.Enabled == true)
      {
        GlobalBoulderInfo boulder = 
          DataStorage.Instance.GlobalBoulder.FindInfo(this.LocationSpecificType);
        if (boulder != null)
          newLoc.BoulderData = new Boulder(boulder.OreData, boulder.WasteData,
            true, DataStorage.Instance.GlobalBoulder.FixAutomatically,
            newLoc.BoulderEvent);
      }
      // Keeps a link to the simulator object that was just built.
      this.SimLocation = newLoc;
      return newLoc;
    }

    /// <summary>
    /// Get a form with properties for this production plan location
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
    /// Get or set events
    /// </summary>
    public override bool Events
    {
      get
      {
        return base.Events;
      }
      set
      {
        // Subscribes or unsubscribes only on a real change, so the handler is never added twice or
        // removed when it was never added.
        if (events != value)
        {
          base.Events = value;
          if (value == true)
            DataStorage.RockProfileListChangedEvent += new DataStorage.RockProfileListChangedDelegate(
              DataStorage_RockProfileListChangedEvent);
          else
            DataStorage.RockProfileListChangedEvent -= new DataStorage.RockProfileListChangedDelegate(
              DataStorage_RockProfileListChangedEvent);
        }
      }
    }

    #endregion


    /// <summary>
    /// Keeps the plan's rock references in step with the rock profile list.
    /// </summary>
    void DataStorage_RockProfileListChangedEvent(GraphicRockProfileList list)
    {
      this.ProdPlan.UpdateRockProfiles(list);
    }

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
        // Transport activity
        ActivityList activityList = ActivityList.LoadActivityCycle(dc, 
          dataSet, null, saveID, base.ID, out info);
        // Only the first activity of the loaded list is used.
        if (activityList != null)
          this.loadingAndTransportActivity = (GraphicActivity)activityList[0]; 
        // Loading production plan
        Int32 id = Convert.ToInt32(dataRow["ID"]);
        // Clears earlier plan rows so that Rows[0] belongs to this object.
        if (dataSet.Tables.Contains(DBTables.PlanDataTable))
          dataSet.Tables[DBTables.PlanDataTable].Clear();
        DbDataAdapter da = DatabaseFactory.CreateDataAdapter("SELECT * FROM " +
          DBTables.PlanDataTable +
          " WHERE ObjectID = " + id, dc);
        da.Fill(dataSet, DBTables.PlanDataTable);
        // With no plan row, the existing plan is kept.
        if (dataSet.Tables[DBTables.PlanDataTable].Rows.Count > 0)
        {
          this.ProdPlan = new GraphicProductionPlan();
          this.ProdPlan.LoadFromDatabase(dc, dataSet,
            dataSet.Tables[DBTables.PlanDataTable].Rows[0], saveID, parentID, out info);
        }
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
      int id = base.SaveToDatabase(dc, dataSet, dataRow, saveID, parentID, saveOutput);
      // Base class
      try
      {
        // Transport activity
        ActivityList aList = new ActivityList();
        // The activity is saved under base.ID. The plan is saved with the id returned by the base
        // save.
        aList.AddActivity(this.loadingAndTransportActivity);
        aList.SaveToDatabase(dc, dataSet, null, saveID, base.ID, saveOutput);
        // Production plan
        if (this.ProdPlan != null)
          ProdPlan.SaveToDatabase(dc, dataSet, null, saveID,id , saveOutput); 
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
    public override void InitDataset(DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList)
    {
      base.InitDataset(dc, dataSet, ref daList);
      // Sets up the plan tables. ProdPlan must not be null here.
      ProdPlan.InitDataset(dc, dataSet, ref daList); 
    }
    #endregion

  }
}
