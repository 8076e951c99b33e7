/*
 * Keeps a top transfer pass's end location ID and its time until operational. It writes them
 * through versioned binary serialization and through a TTP table row linked to the object row, and
 * copies them into the simulation location it builds. Verify checks that the end location still
 * exists in the layout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using MySql.Data.MySqlClient;

using SyvoLia.Baseclasses;

namespace SimDataStorage
{
  /// <summary>
  /// Layout location for a top transfer pass; saved by binary serialization and to the database,
  /// and turned into a SyvoLia.Baseclasses.TopTransferPass for a run.
  /// </summary>
  [Serializable()]
  public class GraphicTopTransferPass : BaseGraphicLocation, ISerializable
  {
    /// <summary>
    /// Set directly by deserialization and by the database load, which bypass the non-negative
    /// check in the TimeUntilOperational setter.
    /// </summary>
    private double timeUntilOperational;

    /// <summary>
    /// Stays -1 until set. Verify fails when no layout location has this ID.
    /// </summary>
    public int EndLocationID = -1;

    public GraphicTopTransferPass()
      : base(LocationTypeEnum.TTP)
    {
      GraphicResource = "SimDataStorage.Resources.Raise_top.dxf";
      LocationSpecificType = LocationEnum.TTP;
      // A new pass can receive rock and has events turned on.
      Events = true;
      this.canRecieveRock = true;
    }

    protected GraphicTopTransferPass(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      LocationSpecificType = LocationEnum.TTP;
      // Only version 1 is accepted, and both of its fields are optional. If the time is absent,
      // the end location is not read either, because the two share one try.
      int version = info.GetInt32("gttVersion");

      switch (version)
      {
        case (1):
          try
          {
            timeUntilOperational = info.GetDouble("gttTimeUntilOperational");
            EndLocationID = info.GetInt32("gttEndLoc");
          }
          catch { }

          break;
        default:
          throw new Exception("Not supported version for graphic top transfer pass class!");
      }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // Written as version 1, the only version the constructor accepts.
      info.AddValue("gttVersion", 1);
      info.AddValue("gttEndLoc", EndLocationID);
      info.AddValue("gttTimeUntilOperational", timeUntilOperational);
    }

    public override SyvoLia.Baseclasses.BaseLocation CreateSimLocation()
    {
      SyvoLia.Baseclasses.TopTransferPass tTransferPass = new SyvoLia.Baseclasses.TopTransferPass();
      SetSimLocationProperties(tTransferPass);

      tTransferPass.MaximumCapacity = (double)this.MaximumCapacityKilo;

      tTransferPass.EndLocationID = EndLocationID;
      tTransferPass.TimeUntilOperational = timeUntilOperational;

      this.SimLocation = tTransferPass;
      return tTransferPass;
    }





    #region IVerifyable Members
    /// <summary>
    /// Returns null, so this location offers no property window.
    /// </summary>
    public override System.Windows.Forms.Form GetPropertyWindow(DirtyDelegate dirtyCallback)
    {
      return null;
    }

    public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
    {
      error = "";

      // The base result fills error first. The end-location check runs only when the base passes,
      // and a missing end location replaces error. The result is true only when error ends up
      // empty.
      bool baseOk = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
      if (baseOk)
      {
        BaseGraphicLocation endLocation = DataStorage.Instance.Layout.FindLocation(EndLocationID);
        if (endLocation == null)
        {
          error = "Cannot find the end location the top transfer pass " + this.description + " belongs to!\n";
        }
      }

      if (error != "")
        return false;
      else
        return true;

    }

    #endregion

    #region ITTPSpecific Members

    public double TimeUntilOperational
    {
      get { return timeUntilOperational; }
      set
      {
        // Zero is allowed. Any negative value throws and leaves the old value in place.
        if (value < 0)
          throw new Exception("Time until operational must be 0 or above!");

        this.timeUntilOperational = value;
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
        if (dataSet.Tables.Contains(DBTables.TTPTable)) { dataSet.Tables[DBTables.TTPTable].Clear(); }

        DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.TTPTable, id), dc);
        da.Fill(dataSet, DBTables.TTPTable);

        // Clearing the table first makes Rows[0] this object's row. With no matching row, the
        // indexer throws.
        dataRow = dataSet.Tables[DBTables.TTPTable].Rows[0];

        EndLocationID = Convert.ToInt32(dataRow["EndLocation"]);
        timeUntilOperational = Convert.ToDouble(dataRow["TimeUntilOperational"]);
      }
    }

    public override int SaveToDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
    {
      // The base row is saved first, and its ID becomes both this row's ObjectID and the result.
      int parentOK = base.SaveToDatabase(dc, dataSet, dataRow, saveID, parentID, saveOutput);
      int ttpOK = 0;

      try
      {
        // Save this create new row
        dataRow = dataSet.Tables[DBTables.TTPTable].NewRow();
        dataSet.Tables[DBTables.TTPTable].Rows.Add(dataRow);

        ttpOK = Convert.ToInt32(dataRow["ID"]);

        dataRow["ObjectID"] = parentOK;
        dataRow["EndLocation"] = EndLocationID;
        dataRow["TimeUntilOperational"] = timeUntilOperational;
      }

      catch (Exception err)
      {

        // Errors while filling the row are written to the console and not rethrown, so the base ID
        // is still returned.
        System.Console.WriteLine(err.Message);
      }
      return parentOK;
    }

    public override void InitDataset(DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList)
    {
      base.InitDataset(dc, dataSet, ref daList);

      // The shared comparer string must be set before Find runs, and the setup happens once per
      // adapter list.
      DBInfoComparer.CompareString = DBTables.TTPTable;
      if (daList.Find(DBInfoComparer.Compare) == null)
      {
        DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.TTPTable, -1), dc);
        DataTableMapping mapping = da.TableMappings.Add(DBTables.TTPTable, DBTables.TTPTable);
        // Add this data adapter to list we should store
        daList.Add(new DataAdapterInfo(DBTables.TTPTable, da));

        DatabaseFactory.CreateCommandBuilder(da);
        da.FillSchema(dataSet, SchemaType.Source);
        // FillSchema names the new table Table. Renaming it lets the TTP lookups below find it.
        dataSet.Tables["Table"].TableName = DBTables.TTPTable;

        // New rows made in memory get the IDs -1, -2 and so on.
        dataSet.Tables[DBTables.TTPTable].Columns["ID"].AutoIncrementStep = -1;
        dataSet.Tables[DBTables.TTPTable].Columns["ID"].AutoIncrementSeed = -1;

        DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);

        // Fill with the data we may already have in the table
        da.Fill(dataSet, DBTables.TTPTable);
        // Links each TTP row to its object row through ObjectID. The objects table must already be
        // in the dataset.
        DataRelation ltp2o = new DataRelation("TTP2O", dataSet.Tables[DBTables.ObjectsTable].Columns["ID"], dataSet.Tables[DBTables.TTPTable].Columns["ObjectID"]);

        dataSet.Relations.Add(ltp2o);
      }
    }
    #endregion


  }



}
