/*
 * Represents a loading bay in the editable layout and turns it into a LoadingBayLocation for a
 * simulation run. Its state is stored two ways: by binary serialization through GetObjectData and
 * the versioned constructor, and by the database through InitDataset, SaveToDatabase and
 * LoadFromDatabase. The database methods also store the loading-and-transport activity as an
 * activity list keyed by this location's ID. CreateSimLocation stores the built location in
 * SimLocation, which CopyStatisticsFromSimLocation and DependentObjectCompleted later read, so it
 * has to run before them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data;
using System.Data.Common;

using SyvoLia.Baseclasses;
using MySql.Data.MySqlClient;

namespace SimDataStorage
{
  [Serializable()]
  public class GraphicLoadingBayLocation : BaseGraphicLocation, ISerializable, ILoadingTransportStatisticsPeriod
  {
    /// <summary>
    /// The single loading-and-transport activity. Verify, face-profile updates, the database
    /// methods and CreateSimLocation all act on it, and SetLTActivity or a database load can
    /// replace it.
    /// </summary>
    internal GraphicActivity loadingAndTransportActivity = new GraphicActivity(ActivityTypeEnum.LoadingAndTransport, false);
    public int ExtraLoadingTimeInSeconds;
    public long AmountAtStart; // kilos
    /// <summary>
    /// Used only when AmountAtStart is above zero; both are copied to the run and saved together
    /// under that condition.
    /// </summary>
    public GraphicRockProfile RockTypeAtStart;
    public bool DoNotLoadFromThis = false;
    /// <summary>
    /// Read from streams but then forced to false, so only the ShallBeDeveloped setter can make it
    /// true.
    /// </summary>
    private bool mShallBeDeveloped;


    public GraphicLoadingBayLocation()
      : base(LocationTypeEnum.LoadingBay)
    {
      LocationSpecificType = LocationEnum.LoadingBay1;
      GraphicResource = "DataStorage.figur.DXF";
      loadingAndTransportActivity.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.Certain;
      // A new bay refuses high-grade metal by default, and its loading activity starts with a
      // certain time per distance and the backfill setup.
      AllowedRockTypeToRecieve[(int)RockTypeEnum.HighGradeMetal] = false;
      loadingAndTransportActivity.SetBackfill();
      FullLoads = true;
    }

    protected GraphicLoadingBayLocation(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      LocationSpecificType = LocationEnum.LoadingBay1;
      // Version 1 streams may lack later fields, so each group is read in its own try. Version 2
      // streams must carry the activity, the flag and the extra loading time, while the start
      // amount, rock and no-load flag stay optional.
      int version = info.GetInt32("grLbyVersion");

      switch (version)
      {
        case (1):
          loadingAndTransportActivity = (GraphicActivity)info.GetValue("grLbyLoadTransport", typeof(GraphicActivity));
          try
          {
            mShallBeDeveloped = info.GetBoolean("grShallBeDeveloped");
            // The stored flag is read and then reset, so every deserialized bay starts as not to
            // be developed.
            mShallBeDeveloped = false;
          }
          catch
          {
            Console.WriteLine("ljkhjklhjk");
          }
          try
          {
            // Only version 1 streams restore the mine area here. If the area is absent, the extra
            // loading time is skipped too, because both share one try.
            this.area = info.GetInt32("grMineArea");
            ExtraLoadingTimeInSeconds = info.GetInt32("grExtraLT");
          }
          catch
          {
            Console.WriteLine("kljhklioi");
          }
          FullLoads = true;
          break;

        case (2):
          loadingAndTransportActivity = (GraphicActivity)info.GetValue("grLbyLoadTransport", typeof(GraphicActivity));
          mShallBeDeveloped = info.GetBoolean("grShallBeDeveloped");
          mShallBeDeveloped = false;
          ExtraLoadingTimeInSeconds = info.GetInt32("grExtraLT");
          FullLoads = true;
          try
          {
            // One empty catch covers all three reads, so if one value is absent, the values after
            // it keep their defaults.
            AmountAtStart = info.GetInt64("grAAS");
            RockTypeAtStart = (GraphicRockProfile)info.GetValue("grRTAS", typeof(GraphicRockProfile));
            DoNotLoadFromThis = info.GetBoolean("grDNLFT");
          }
          catch { }
          break;

        default:
          throw new Exception("Not supported version for graphic loading bay location class!");
      }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // Always writes version 2 with every field, so the strict version 2 branch can read it back.
      info.AddValue("grLbyVersion", 2);
      info.AddValue("grLbyLoadTransport", loadingAndTransportActivity);
      // The flag is written as the integer 1 whatever its value; the reading constructor discards
      // it anyway.
      info.AddValue("grShallBeDeveloped", (int)1);
      info.AddValue("grExtraLT", ExtraLoadingTimeInSeconds);
      info.AddValue("grAAS", AmountAtStart);
      info.AddValue("grRTAS", this.RockTypeAtStart);
      info.AddValue("grDNLFT", DoNotLoadFromThis);
    }

    public override SyvoLia.Baseclasses.BaseLocation CreateSimLocation()
    {
      LoadingBayLocation loadingBayLocation = new LoadingBayLocation();
      SetSimLocationProperties(loadingBayLocation);

      loadingBayLocation.LoadingIsDoneAtLocation = LoadingIsDoneAtLocation;
      // The activity is cloned, so the run gets a separate activity object rather than the
      // layout's instance.
      loadingBayLocation.LoadingAndTransportActivity = (SyvoLia.Baseclasses.Activity)((GraphicActivity)loadingAndTransportActivity.Clone());

      loadingBayLocation.ShallBeDeveloped = mShallBeDeveloped;

      loadingBayLocation.MaximumCapacity = this.MaximumCapacityKilo;
      loadingBayLocation.ExtraLoadingTimeInSeconds = ExtraLoadingTimeInSeconds;
      loadingBayLocation.PrioritizedLocation = this.PrioritizedLocation;
      loadingBayLocation.UserPriority = (int)TransportPriorityEnum.Standard;
      loadingBayLocation.OnlyAllowRockFromOneArea = OnlyAllowRockFromOneArea;
      loadingBayLocation.AlwaysAllowRockFromOneArea = AlwaysAllowRockFromOneArea;
      // The area restriction is copied only when one of the two area flags is on; otherwise it is
      // not set on the run's location.
      if ((OnlyAllowRockFromOneArea == true) || (AlwaysAllowRockFromOneArea == true))
      {
        loadingBayLocation.AllowLoadingFromArea = AllowLoadingFromArea;
      }
      loadingBayLocation.LTSettings = LTSettings;

      loadingBayLocation.CheckForNewWorkWhenDone = CheckForNewWorkWhenDone;
      loadingBayLocation.AllowTransportAlways = AllowTransportAlways;
      loadingBayLocation.DoNotLoadFromThis = DoNotLoadFromThis;

      // A start amount of zero or less leaves the run's start amount and start rock unset.
      if (AmountAtStart > 0)
      {
        loadingBayLocation.AmountAtStart = AmountAtStart;
        loadingBayLocation.RockTypeAtStart = this.RockTypeAtStart;
      }

      loadingBayLocation.UseDisableDate = UseDisableDate;
      loadingBayLocation.DisableDate = DisableDate;

      // Kept so that later statistics copying and trigger handling reach the same simulation
      // object.
      this.SimLocation = loadingBayLocation;
      return loadingBayLocation;
    }

    public override void UpdateTransportDestinations(int fromID, int toID)
    {
      base.UpdateTransportDestinations(fromID, toID);
      if (LoadingAndTransportActivity != null)
      {
        // Each alternative has a transport leg and a return leg, and either one pointing at fromID
        // is redirected. For example, with fromID 5 and toID 9, a transport leg to 5 becomes 9,
        // and a return leg to 7 stays 7.
        for (int a = 0; a < Activity.Alternatives; a++)
        {
          if (LoadingAndTransportActivity.LTInfo[a, (int)Activity.LoadingOrTransport.Transport].TransportDestinationID == fromID)
          {
            LoadingAndTransportActivity.LTInfo[a, (int)Activity.LoadingOrTransport.Transport].TransportDestinationID = toID;
          }
          if (LoadingAndTransportActivity.LTInfo[a, (int)Activity.LoadingOrTransport.Return].TransportDestinationID == fromID)
          {
            LoadingAndTransportActivity.LTInfo[a, (int)Activity.LoadingOrTransport.Return].TransportDestinationID = toID;
          }
        }
      }
    }

    #region IVerifyable Members
    public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
    {
      bool baseOk = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
      if (baseOk)
      {
        // The activity's check runs only when the base check passes, and it overwrites error. The
        // result depends only on whether the final error is empty; otherwise the error is prefixed
        // with "At ", the description and a colon.
        loadingAndTransportActivity.Verify(out error);
      }
      if (error == "")
        return true;
      else
      {
        error = "At " + this.description + ":" + error;
        return false;
      }


    }
    #endregion

    public override void CopyStatisticsFromSimLocation()
    {
      // Runs only with a built simulation location and with the layout's copy-back setting on. The
      // remaining rock is written into the layout object found by this ID, which receives it as
      // its new start amount and rock.
      if (SimLocation != null && GraphicLayout.CopyResultsBackToInputData)
      {
        GraphicLoadingBayLocation graphicLocation = (GraphicLoadingBayLocation)DataStorage.Instance.Layout.FindLocation(this.ID);
        if (graphicLocation != null)
        {
          // Get the rock left

          bool b = false;
          // If the run leaves no rock, or a zero amount, the stored start values are left as they
          // were.
          RockInfo ri = this.SimLocation.GetRockAtLoc(true, -1, ref b);
          {
            if ((ri != null) && ri.Amount > 0)
            {
              GraphicRockProfile graphicRockProfile = new GraphicRockProfile(-1, Guid.Empty);
              graphicRockProfile.Rocktype = ri.RockType;
              graphicRockProfile.SetFillFactor(true, ri.GetFillFactor(true));
              graphicRockProfile.SetFillFactor(false, ri.GetFillFactor(false));
              graphicLocation.RockTypeAtStart = graphicRockProfile;
              graphicLocation.AmountAtStart = ri.Amount;
            }
          }
        }
      }

      base.CopyStatisticsFromSimLocation();

    }

    /// <summary>
    /// Brings the activity's time table in line with the face-profile list. Entries for profiles no
    /// longer in the list are removed first. Then each listed profile without an entry gets one
    /// that uses the table's current distribution type.
    /// </summary>
    internal override void FaceProfileListChanged(GraphicFaceProfileList list)
    {
      GraphicFaceProfile profile = null;
      if (loadingAndTransportActivity.ActivityTimes != null)
      {
        int[] facesUsed = loadingAndTransportActivity.ActivityTimes.GetFaceProfiles();
        int dummy = 0;
        if (facesUsed != null)
        {
          for (int i = 0; i < facesUsed.Length; i++)
          {
            profile = list.FindProfile(facesUsed[i], out dummy);
            if (profile == null)
            {
              loadingAndTransportActivity.ActivityTimes.Remove4Face(facesUsed[i]);
            }
          }
        }
      }


      // The table is created only when there are profiles to add. With an empty list and no table,
      // the loop below does not run, so the table is never touched.
      if (list.Count > 0 && loadingAndTransportActivity.ActivityTimes == null)
      {
        loadingAndTransportActivity.ActivityTimes = new SyvoLia.Baseclasses.DistributionInfoList();
      }

      for (int i = 0; i < list.Count; i++)
      {
        profile = list[i];
        if (!loadingAndTransportActivity.ActivityTimes.FaceProfileExist(profile.ID))
        {
          SyvoLia.Baseclasses.DistributionInfo.DistributionEnum distType = loadingAndTransportActivity.ActivityTimes.DistributionType;
          GraphicDistributionInfo dInfo = new GraphicDistributionInfo(distType);
          loadingAndTransportActivity.ActivityTimes.Add(profile.ID, profile.GUID, dInfo);
        }
      }
    }

    public override void RemoveUseFaceProfiles()
    {
      // Clears the face-profile use and returns to a certain time per distance, the same mode the
      // constructor sets.
      loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
      loadingAndTransportActivity.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.Certain;
    }

    #region ILocationSpecific Members

    public bool ShallBeDeveloped
    {
      get
      {
        return mShallBeDeveloped;
      }
      set
      {
        mShallBeDeveloped = value;
      }
    }

    public GraphicActivity LoadingAndTransportActivity
    {
      get { return loadingAndTransportActivity; }
    }

    #endregion

    #region ITransport Members

    public override TransportMethodEnum[] AllowedTransportMethods
    {
      get
      {
        // Two entries: element 1 is Foot, and element 0 keeps the enum's zero value.
        SyvoLia.Baseclasses.TransportMethodEnum[] methods = new TransportMethodEnum[2];
        methods[1] = TransportMethodEnum.Foot;
        return methods;
      }
    }

    /// <summary>
    /// Passes a disable trigger on to the simulation location as a when-empty disable, but only
    /// when the base accepts the trigger. SimLocation must already exist at that point, so
    /// CreateSimLocation has to run first.
    /// </summary>
    internal override bool DependentObjectCompleted(TriggerTypeEnum triggerOn)
    {
      bool ok = base.DependentObjectCompleted(triggerOn);
      if (ok)
      {
        switch (triggerOn)
        {

          case TriggerTypeEnum.DisableObject:
            SimLocation.DependentMasterDone(null, SyvoLia.Baseclasses.TriggerOnEnum.WhenEmpty, SyvoLia.Baseclasses.TriggerTypeEnum.Disable);
            break;

        }
      }
      return ok;
    }

    #endregion
    #region IMineLocation Members

    /// <summary>
    /// Ignores null and any activity that is not of the loading-and-transport type.
    /// </summary>
    public void SetLTActivity(GraphicActivity act)
    {
      if (act != null)
      {
        if (act.Type == ActivityTypeEnum.LoadingAndTransport)
          loadingAndTransportActivity = act;
      }
    }

    #endregion
    #region IDatabaseStorage Members

    public override void LoadFromDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, out bool info)
    {
      info = false;
      base.LoadFromDatabase(dc, dataSet, dataRow, saveID, parentID, out info);
      if (dataRow != null)
      {
        // Get ID etc
        int id = Convert.ToInt32(dataRow["ID"]);

        // Clear the current data
        if (dataSet.Tables.Contains(DBTables.LoadingBayTable)) { dataSet.Tables[DBTables.LoadingBayTable].Clear(); }

        // Clearing the table first makes Rows[0] this object's row rather than one left from an
        // earlier load. Rows[0] expects at least one matching row, and with none the indexer
        // throws.
        DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.LoadingBayTable, id), dc);
        da.Fill(dataSet, DBTables.LoadingBayTable);

        dataRow = dataSet.Tables[DBTables.LoadingBayTable].Rows[0];

        ExtraLoadingTimeInSeconds = Convert.ToInt32(dataRow["ExtraLoadingTime"]);

        object amount = dataRow["AmountAtStart"];
        // A null start amount leaves AmountAtStart unchanged, and a null rock type leaves the rock
        // profile unchanged. The scoop column goes to the true fill factor and the box column to
        // the false one, matching what SaveToDatabase writes.
        if (amount != System.DBNull.Value)
        {
          this.AmountAtStart = Convert.ToInt64(dataRow["AmountAtStart"]);
          amount = dataRow["RockTypeAtStart"];
          if (amount != null && amount != System.DBNull.Value)
          {
            RockTypeEnum rt = (RockTypeEnum)Convert.ToInt32(amount);
            this.RockTypeAtStart = new GraphicRockProfile(-1, Guid.Empty);
            this.RockTypeAtStart.Rocktype = rt;
            this.RockTypeAtStart.SetFillFactor(true, Convert.ToInt32(dataRow["RockFillFactorScoop"]));
            this.RockTypeAtStart.SetFillFactor(false, Convert.ToInt32(dataRow["RockFillFactorBox"]));
          }
        }

        // The activity list is looked up by this location's ID. Only its first activity is kept,
        // and a null list leaves the current activity in place.
        ActivityList actList = ActivityList.LoadActivityCycle(dc, dataSet, null, saveID, ID, out info);
        if (actList != null)
        {
          loadingAndTransportActivity = (GraphicActivity)actList[0];
        }
      }
    }

    public override int SaveToDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
    {

      // The base row is saved first, and its returned ID becomes this row's ObjectID and the
      // method's result.
      int parentOK = base.SaveToDatabase(dc, dataSet, dataRow, saveID, parentID, saveOutput);
      int lbOK = 0;

      try
      {
        // Save this create new row
        dataRow = dataSet.Tables[DBTables.LoadingBayTable].NewRow();
        dataSet.Tables[DBTables.LoadingBayTable].Rows.Add(dataRow);

        lbOK = Convert.ToInt32(dataRow["ID"]);

        dataRow["ObjectID"] = parentOK;
        dataRow["ExtraLoadingTime"] = ExtraLoadingTimeInSeconds;

        // The start columns are left unset when the start amount is zero or less. The rock columns
        // are also left unset when there is no start rock.
        if (this.AmountAtStart > 0)
        {
          dataRow["AmountAtStart"] = AmountAtStart;
          if (RockTypeAtStart != null)
          {
            dataRow["RockTypeAtStart"] = RockTypeAtStart.Rocktype;
            dataRow["RockFillFactorScoop"] = RockTypeAtStart.FillFactors[(int)LoadingType.Scoop];
            dataRow["RockFillFactorBox"] = RockTypeAtStart.FillFactors[(int)LoadingType.Box];
          }
        }

        ActivityList actList = new ActivityList();
        actList.AddActivity(loadingAndTransportActivity);

        // The activity is saved as a one-item list under this location's ID, the same key
        // LoadFromDatabase uses.
        actList.SaveToDatabase(dc, dataSet, null, saveID, ID, saveOutput);


      }
      catch (Exception err)
      {
        Console.WriteLine(err.Message);
        // Errors are written to the console and then rethrown, so callers see a failed save.
        throw;
      }
      return parentOK;
    }

    public override void InitDataset(DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList)
    {
      base.InitDataset(dc, dataSet, ref daList);

      // DBInfoComparer.CompareString is shared state and must be set before Find runs. The adapter
      // and the table are set up only once per adapter list.
      DBInfoComparer.CompareString = DBTables.LoadingBayTable;
      if (daList.Find(DBInfoComparer.Compare) == null)
      {
        DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.LoadingBayTable, -1), dc);
        DataTableMapping mapping = da.TableMappings.Add(DBTables.LoadingBayTable, DBTables.LoadingBayTable);
        // Add this data adapter to list we should store
        daList.Add(new DataAdapterInfo(DBTables.LoadingBayTable, da));

        DatabaseFactory.CreateCommandBuilder(da);
        da.FillSchema(dataSet, SchemaType.Source);
        // FillSchema without a table name produces a table named Table. It is renamed so that the
        // lookups below by the loading bay table name find it.
        dataSet.Tables["Table"].TableName = DBTables.LoadingBayTable;

        // A seed and step of -1 give rows made in memory the IDs -1, -2, -3 and so on.
        dataSet.Tables[DBTables.LoadingBayTable].Columns["ID"].AutoIncrementStep = -1;
        dataSet.Tables[DBTables.LoadingBayTable].Columns["ID"].AutoIncrementSeed = -1;

        DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);

        // Fill with the data we may already have in the table
        da.Fill(dataSet, DBTables.LoadingBayTable);
        // Links each loading bay row to its object row. The objects table must already be in the
        // dataset, which is why base.InitDataset runs first.
        DataRelation lb2o = new DataRelation("LB2O", dataSet.Tables[DBTables.ObjectsTable].Columns["ID"], dataSet.Tables[DBTables.LoadingBayTable].Columns["ObjectID"]);

        dataSet.Relations.Add(lb2o);
      }
    }
    #endregion


  }
}
