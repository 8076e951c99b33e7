/*
 * Stores and restores a simulation save's layout, area availability, resource pools and output
 * simulation settings in database tables keyed by SaveID. Each method opens its own connection
 * through Connect and OpenDatabaseConnection and closes it on both the success path and the catch
 * path. The main layout path runs as follows. SaveGraphicLayout first moves the save's existing
 * Layout rows to the negated SaveID as a backup. It then writes the serialized LayoutData as
 * numbered chunks through SaveLayout and, depending on the outcome, drops or restores the backup.
 * LoadGraphicLayout reads those chunks back in OrderID order through LoadLayoutData and
 * deserializes them with a version-specific formatter.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using SyvoLia.Baseclasses;
using PelviNor;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;

namespace SimDataStorage
{
    public partial class DataStorage : ISimStat
    {
        #region DataAccess (AreaAvailability, Layout)

        /// <summary>
        /// Deletes the ResourcePools rows of a save whose ID is not in notThese. For example, pools
        /// 4, 5 and 6 with notThese {5} delete 4 and 6. Any exception is swallowed after closing
        /// the connection, so the caller gets no signal of failure.
        /// </summary>
        private void RemoveResourcePools(int saveID, int[] notThese)
        {
            DbCommand Cmd = null;
            string SQL = "";
            DbConnection locConn = null;

            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                DataSet ds = new DataSet();
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM ResourcePools WHERE SaveID = {0}", saveID), locConn);
                da.Fill(ds);
                int i;
                int j;
                int k;
                int cnt = 0;
                // The array size assumes every ID in notThese is among the fetched rows, so that
                // the IDs to delete number Rows.Count minus notThese.Length.
                int[] remove = new int[ds.Tables[0].Rows.Count - notThese.Length];
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        k = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        // j reaches notThese.Length only when no entry matched; a match breaks out
                        // early with a smaller j.
                        for (j = 0; j < notThese.Length; j++)
                        {
                            if (notThese[j] == k)
                                break;
                        }

                        if (j >= notThese.Length)
                        {
                            remove[cnt++] = k;
                        }
                    }
                }

                Cmd = this.dataConnection.CreateCommand();

                // Sends one DELETE per collected ID, reusing the same command object with new text
                // each time.
                for (i = 0; i < remove.Length; i++)
                {
                    SQL = string.Format("DELETE FROM ResourcePools WHERE ID = {0}", remove[i]);
                    Cmd.CommandText = SQL;
                    Cmd.ExecuteNonQuery();
                }
                CloseDatabaseConnection(locConn);
            }
            catch
            {
                CloseDatabaseConnection(locConn);
            }
        }

        /// <summary>
        /// Deletes the Resources rows of one pool whose IDs are not in notThese. If the pool ends
        /// up with no resources, the row of this pool is deleted as well.
        /// </summary>
        private void RemoveResources(int saveID, int poolID, int[] notThese)
        {
            DbCommand Cmd = null;
            string SQL = "";
            DbConnection locConn = null;

            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                DataSet ds = new DataSet();
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM Resources WHERE PoolID = {0}", poolID), locConn);
                da.Fill(ds);
                int i;
                int j;
                int k;
                int cnt = 0;
                // Same sizing rule as for pools: each ID in notThese is expected to be one of this
                // pool's resource rows.
                int[] remove = new int[ds.Tables[0].Rows.Count - notThese.Length];
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        k = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        // The linear search leaves j equal to notThese.Length only for IDs that
                        // must be removed.
                        for (j = 0; j < notThese.Length; j++)
                        {
                            if (notThese[j] == k)
                                break;
                        }

                        if (j >= notThese.Length)
                        {
                            remove[cnt++] = k;
                        }
                    }
                }

                Cmd = this.dataConnection.CreateCommand();

                for (i = 0; i < remove.Length; i++)
                {
                    SQL = string.Format("DELETE FROM Resources WHERE ID = {0}", remove[i]);
                    Cmd.CommandText = SQL;
                    Cmd.ExecuteNonQuery();
                }

                // Re-queries after the deletes so that the count reflects the rows actually left
                // in the pool.
                ds = new DataSet();
                da.SelectCommand.CommandText = string.Format("SELECT COUNT(*) AS Entries FROM Resources WHERE PoolID = {0}", poolID);
                da.Fill(ds);
                int remaining = Convert.ToInt32(ds.Tables[0].Rows[0]["Entries"]);
                Cmd = this.dataConnection.CreateCommand();
                // The delete is keyed on poolID, so only this pool goes.
                if (remaining == 0)
                {
                    SQL = "DELETE FROM ResourcePools WHERE ID = @PoolID";
                    Cmd.CommandText = SQL;
                    DbParameter poolParam = Cmd.CreateParameter();
                    poolParam.ParameterName = "@PoolID";
                    poolParam.Value = poolID;
                    Cmd.Parameters.Add(poolParam);
                    Cmd.ExecuteNonQuery();
                }
                CloseDatabaseConnection(locConn);
            }
            catch
            {
                CloseDatabaseConnection(locConn);
            }
        }

        /// <summary>
        /// Replaces the AreaAvailability row of a save with a single new row holding the whole list
        /// serialized as a string. Returns false, with the exception messages in error, when any
        /// step throws. A null list returns true without touching the database.
        /// </summary>
        private bool SaveAreaAvailabilities(AreaAvailabilityList list, int saveID, out string error)
        {
            error = "";
            DbConnection locConn = null;
            if (list == null)
                return true;

            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                DataSet ds = new DataSet();
                DataRow dr = null;
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM AreaAvailability WHERE SaveID = {0}", saveID), locConn);
                // The command builder lets da.Update derive the INSERT statement for the row added
                // below.
                DatabaseFactory.CreateCommandBuilder(da);
                DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(RowUpdated), locConn);
                // The existing rows are filled into the DataSet before the DELETE. They stay there
                // as Unchanged rows, so Update later inserts only the new row and does not try to
                // touch the deleted ones.
                da.Fill(ds);

                // Removes all earlier entries for this save, so at most one row per SaveID is left
                // after a successful save.
                string SQL = string.Format("DELETE FROM AreaAvailability WHERE SaveID = {0}", saveID);
                DbCommand Cmd = locConn.CreateCommand();
                Cmd.CommandText = SQL;
                Cmd.ExecuteNonQuery();

                if ((list != null))
                {
                    // The list is serialized to bytes and then encoded as a string.
                    // LoadAreaAvailabilities reverses this with ConvertToMemoryStream and
                    // Cloner.Deserialize.
                    byte[] temp = Cloner.Serialize(list);
                    string tempStr = ConvertToBinaryString(temp, 0,temp.Length);

                    dr = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(dr);
                    dr["SaveID"] = saveID;
                    // Fixed format version written with every row; the loader does not read it
                    // back.
                    dr["Version"] = 1;
                    dr["AreaData"] = tempStr;
                    da.Update(ds);
                }
                CloseDatabaseConnection(locConn);
            }
            catch (Exception exc)
            {
                error = error + exc.Message + "\n";
                CloseDatabaseConnection(locConn);
            }

            // Success is judged only by whether any exception message was collected.
            if (error == "")
                return true;

            return false;
        }

        /// <summary>
        /// Returns the deserialized list of a save. It returns null when there is no row or when
        /// any step throws, because exceptions are swallowed.
        /// </summary>
        private AreaAvailabilityList LoadAreaAvailabilities(int saveID)
        {
            DbConnection locConn = null;
            AreaAvailabilityList retVal = null;
            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                DataSet ds = new DataSet();
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM AreaAvailability WHERE SaveID = {0}", saveID), locConn);
                da.Fill(ds);
                string saveStr = null;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    byte[] temp = null;
                    retVal = new AreaAvailabilityList();
                    // Each row replaces retVal, so with several rows the last one read wins and
                    // the empty list created above is discarded.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        saveStr = Convert.ToString(dr["AreaData"]);
                        // The buffer gets one byte per character of the stored string, matching
                        // how ConvertToMemoryStream is called here.
                        temp = new byte[saveStr.Length];
                        ConvertToMemoryStream(saveStr, 0, saveStr.Length, temp);
                        retVal = (AreaAvailabilityList)Cloner.Deserialize(temp);
                    }
                }
                CloseDatabaseConnection(locConn);
            }
            catch (Exception)
            {
                CloseDatabaseConnection(locConn);
            }
            return retVal;
        }

        /// <summary>
        /// Moves all Layout rows of a save, whatever their LayoutType, to SaveID -saveID so that a
        /// failed save can be rolled back. It returns -saveID when rows were moved, 1 when there
        /// was nothing to back up, and 0 when an exception occurred. SaveGraphicLayout acts on the
        /// result only when it is negative.
        /// </summary>
        private int BackupSavedLayout(int saveID)
        {
            DbConnection locConn = null;
            int backup = 0;
            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                DataSet ds = new DataSet();
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT COUNT(*) AS Exist FROM Layout WHERE SaveID = {0}", saveID), locConn);
                DatabaseFactory.CreateCommandBuilder(da);
                DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(RowUpdated), locConn);
                da.Fill(ds);
                // Counts the rows first, so that an empty save skips the UPDATE and reports 1
                // instead of a backup ID.
                backup = Convert.ToInt32(ds.Tables[0].Rows[0]["Exist"]);
                if (backup > 0)
                {
                    // Negating the key parks the rows out of the way; for example, save 7's rows
                    // become SaveID -7 and the new save can be written under 7.
                    string SQL = string.Format("UPDATE Layout SET SaveID = {0} WHERE SaveID = {1}", (-saveID), saveID);
                    DbCommand Cmd = locConn.CreateCommand();
                    Cmd.CommandText = SQL;
                    Cmd.ExecuteNonQuery();
                }
                CloseDatabaseConnection(locConn);
            }
            catch (Exception exc)
            {
                CloseDatabaseConnection(locConn);
                WriteApplicationLog("Could not backup layout before save! Error:" + exc.Message,
                    EventLogEntryType.Error, 9011, 0, null, exc);
                // 0 tells the caller that no backup exists, so nothing is later restored or
                // removed.
                return 0;
            }

            if (backup == 0)
                return 1;
            else
                return -saveID;
        }

        /// <summary>
        /// A negative backupID restores that backup. With a backupID of 0 the target save is taken
        /// from the first layout row with SaveID below -1, and any other value passed in is
        /// replaced. Rows under -1 are then left alone, so the backup of save 1 is not picked up.
        /// </summary>
        private void RestoreBackupedLayout(int backupID, int saveID)
        {
            DbConnection locConn = null;
            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                string SQL = null;
                DataSet ds = new DataSet();
                DbDataAdapter da = null;

                // Only zero or negative backup IDs are handled; a positive value leaves the
                // database unchanged.
                if (backupID <= 0)
                {
                    SQL = backupID < 0
                        ? "SELECT SaveID FROM Layout WHERE SaveID = @BackupID"
                        : string.Format("SELECT SaveID FROM Layout WHERE SaveID < -1");
                    da = DatabaseFactory.CreateDataAdapter(SQL, locConn);
                    if (backupID < 0)
                    {
                        DbParameter backupParam = da.SelectCommand.CreateParameter();
                        backupParam.ParameterName = "@BackupID";
                        backupParam.Value = backupID;
                        da.SelectCommand.Parameters.Add(backupParam);
                    }
                    DatabaseFactory.CreateCommandBuilder(da);
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first returned row is used. With backupID 0 this is whichever
                        // row below -1 the query yields first.
                        backupID = Convert.ToInt32(ds.Tables[0].Rows[0]["SaveID"]);
                        // The save to restore into is always derived from the backup, so the
                        // saveID argument is overwritten; for example, backup -7 restores into
                        // save 7.
                        saveID = -backupID;
                        ds.Tables.Clear();
                        int exist = 0;
                        SQL = string.Format("SELECT COUNT(*) AS Exist FROM Layout WHERE SaveID = {0}", backupID);
                        ds = new DataSet();
                        da = DatabaseFactory.CreateDataAdapter(SQL, locConn);
                        DatabaseFactory.CreateCommandBuilder(da);
                        da.Fill(ds);
                        exist = Convert.ToInt32(ds.Tables[0].Rows[0]["Exist"]);
                        // Re-checks that backup rows exist before deleting anything, so the
                        // current layout is never removed without a backup to replace it.
                        if (exist > 0)
                        {
                            DbCommand Cmd = locConn.CreateCommand();
                            // The possibly partial rows under the real SaveID are deleted first,
                            // then the backup rows are renamed back to that SaveID.
                            SQL = string.Format("DELETE FROM Layout WHERE SaveID = {0}", saveID);
                            Cmd.CommandText = SQL;
                            Cmd.ExecuteNonQuery();
                            SQL = string.Format("UPDATE Layout SET SaveID = {0} WHERE SaveID = {1}", saveID, backupID);
                            Cmd.CommandText = SQL;
                            Cmd.ExecuteNonQuery();
                        }
                    }                    
                }

                CloseDatabaseConnection(locConn);
            }
            catch (Exception exc)
            {
                CloseDatabaseConnection(locConn);
                WriteApplicationLog("Could not restore layout! Error:" + exc.Message,
                    EventLogEntryType.Error, 9012, 0, null, exc);
            }
        }

        /// <summary>
        /// Deletes every Layout row stored under the given (backup) SaveID, logging instead of
        /// throwing on failure.
        /// </summary>
        private void RemoveBackupedLayout(int backupID)
        {
            DbConnection locConn = null;
            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                DbCommand Cmd = locConn.CreateCommand();
                string SQL = string.Format("DELETE FROM Layout WHERE SaveID = {0}", backupID);
                Cmd.CommandText = SQL;
                Cmd.ExecuteNonQuery();
                CloseDatabaseConnection(locConn);
            }
            catch (Exception exc)
            {
                CloseDatabaseConnection(locConn);
                WriteApplicationLog("Could not remove backup layout! Error:" + exc.Message,
                    EventLogEntryType.Error, 9013, 0, null, exc);
            }
        }

        /// <summary>
        /// Writes a LayoutData to the Layout table as numbered chunks under saveID and layoutType.
        /// Order 1 holds the top-level object, orders 2 and up hold the sections in blocks of 40,
        /// and orders from 1000000 hold the locations in blocks of 40. For layoutType 0 the
        /// previous layout is backed up first. That backup is removed when no error text was
        /// collected and restored otherwise. Returns true only when error stays empty.
        /// </summary>
        private bool SaveGraphicLayout(LayoutData gl,
            int saveID, int layoutType, out string error)
        {
            int i;
            // Alternative path for the LayoutData table. It returns true with an empty error
            // whether or not its database steps succeed, because the catch only closes the
            // connection.
            if (TESTNEWDBSTRUCTURE)
            {
                DbConnection locConn = null;
                DataSet dataSet = new DataSet();
                DataRow dataRow = null;
                DbDataAdapter dataAdapt = null;
                List<DataAdapterInfo> adapters = new List<DataAdapterInfo>();
                try
                {
                    locConn = this.Connect(DatabaseSettings.Empty);
                    this.OpenDatabaseConnection(locConn);

                    // ------------------------
                    // LAYOUT TABLE
                    // ------------------------
                    // 0. Create dataset.

                    dataAdapt = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM LayoutData " +
                        "WHERE SaveID = {0} AND LayoutType = {1}", saveID, layoutType), locConn);
                    DatabaseFactory.CreateCommandBuilder(dataAdapt);
                    DatabaseFactory.AttachEvent(dataAdapt, RowUpdated, locConn);
                    // FillSchema loads the column definitions, including the ID auto-increment,
                    // before any data is read, so the ID settings below apply to new rows.
                    dataAdapt.FillSchema(dataSet, SchemaType.Source);

                    // 1. Attach tables and create adapters.

                    dataSet.Tables["Table"].TableName = DBTables.LayoutTable;
                    // A negative seed and step give new rows temporary IDs -1, -2 and so on, which
                    // cannot collide with the positive keys already stored.
                    dataSet.Tables[DBTables.LayoutTable].Columns["ID"].AutoIncrementStep = -1;
                    dataSet.Tables[DBTables.LayoutTable].Columns["ID"].AutoIncrementSeed = -1;
                    dataAdapt.Fill(dataSet, DBTables.LayoutTable);


                    // 2. Update rows.

                    if (dataSet.Tables[DBTables.LayoutTable].Rows.Count == 0)
                    {
                        // Reuses the first existing row for this save and type, or adds a new one
                        // when the query returned none.
                        dataRow = dataSet.Tables[DBTables.LayoutTable].NewRow();
                        dataSet.Tables[DBTables.LayoutTable].Rows.Add(dataRow);
                    }
                    else
                    {
                        dataRow = dataSet.Tables[DBTables.LayoutTable].Rows[0];
                    }

                    adapters.Add(new DataAdapterInfo(DBTables.LayoutTable, dataAdapt));


                    // Maps the source table name to itself so that Update writes the renamed table
                    // back through this adapter.
                    dataAdapt.TableMappings.Add(DBTables.LayoutTable, DBTables.LayoutTable);

                    // Pushes each registered table through its own adapter; only the layout table
                    // is registered here.
                    for (i = 0; i < adapters.Count; i++)
                    {
                        adapters[i].Adapter.Update(dataSet, adapters[i].Name);
                    }
                    CloseDatabaseConnection(locConn);
                }
                catch (Exception)
                {
                    this.CloseDatabaseConnection(locConn);
                }
                error = "";
                return true;
            }

            error = "";
            string tempError = "";
            byte[] bytes = null;
            long length = 0;
            int cntOrderID = 1;
            int backupID = 0;
            // Number of sections or locations serialized into one Layout row.
            int arraySize = 40;
            bool resp;
            SaveInfo saveInfo;

            // The whole save runs under LockObjectForSerialization, so concurrent saves of the
            // same process cannot interleave their gl.Save calls.
            lock (LockObjectForSerialization)
            {
                try
                {
                    // Only type-0 layouts get a backup; for other types backupID stays 0 and
                    // nothing is restored or removed afterwards.
                    if (layoutType == 0)
                        backupID = BackupSavedLayout(saveID);

                    resp = true;
                    saveInfo = new SaveInfo();
                    try
                    {
                        // The first chunk is written with SaveType All and order 1, which also
                        // makes SaveLayout delete the older rows of this save and type.
                        gl.ResetBeforeSave();
                        gl.SaveType = SaveInfo.SaveTypeEnum.All;
                        saveInfo.SaveType = SaveInfo.SaveTypeEnum.All;
                        bytes = gl.Save(saveInfo, ref length);
                        if (!SaveLayout(bytes, length, saveID, layoutType, cntOrderID, out tempError))
                        {
                            resp = false;
                            error += string.Format("Error when saving layout settings! " +
                                "Datalength:{0}, saveID:{1}; layoutType:{2}; orderID:{3}; error:{4}\n",
                                length, saveID, layoutType, cntOrderID, tempError);
                        }
                        // Subsequent gl.Save calls use the Sections type together with the index
                        // range set in the loop below.
                        saveInfo.SaveType = SaveInfo.SaveTypeEnum.Sections;
                        cntOrderID++;
                    }
                    catch (Exception exc)
                    {
                        error += "EX1:" + exc.Message + "\n";
                        WriteApplicationLog(error,
                                  EventLogEntryType.Error, 2003, 0, null, exc);
                        // Rethrowing after logging sends control to the outer catch, which adds
                        // its own message, so error becomes non-empty and the backup is restored.
                        throw;
                    }

                    if (resp)
                    {
                        try
                        {
                            if (gl.SectionCount > 0)
                            {
                                // Example: 95 sections give the ranges 0–39, 40–79 and 80–94 with
                                // orders 2, 3 and 4. The loop stops after the first chunk that
                                // SaveLayout rejects.
                                for (i = 0; i < gl.SectionCount && resp != false; i += arraySize)
                                {
                                    saveInfo.LowerIndex = i;
                                    // Clamps the last block to the final section index, so a
                                    // partial block of fewer than 40 is saved as is.
                                    if (i + arraySize - 1 >= gl.SectionCount)
                                        saveInfo.HighIndex = gl.SectionCount - 1;
                                    else
                                        saveInfo.HighIndex = i + arraySize - 1;
                                    bytes = gl.Save(saveInfo, ref length);
                                    if (!SaveLayout(bytes, length, saveID, layoutType, cntOrderID++, out tempError))
                                    {
                                        resp = false;
                                        error += string.Format("Error when saving layout sections! " +
                                            "Datalength:{0}, saveID:{1}; layoutType:{2}; orderID:{3}; error:{4}\n",
                                            length, saveID, layoutType, cntOrderID, tempError);
                                    }
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            error += "EX2:" + exc.Message + "\n";
                            WriteApplicationLog(error,
                                  EventLogEntryType.Error, 2004, 0, null, exc);
                            throw;
                        }
                    }
                    if (resp)
                    {
                        try
                        {
                            if (gl.ObjectCount > 0)
                            {
                                // Locations start at a fixed order of 1000000, leaving the range
                                // from 2 upward to the sections. LoadGraphicLayout scans both
                                // ranges from these same starting points.
                                cntOrderID = 1000000;
                                saveInfo.SaveType = SaveInfo.SaveTypeEnum.Locations;
                                // Example: 45 locations give ranges 0–39 with order 1000000 and
                                // 40–44 with order 1000001.
                                for (i = 0; i < gl.ObjectCount && resp != false; i += arraySize)
                                {
                                    saveInfo.LowerIndex = i;
                                    if (i + arraySize - 1 >= gl.ObjectCount)
                                        saveInfo.HighIndex = gl.ObjectCount - 1;
                                    else
                                        saveInfo.HighIndex = i + arraySize - 1;
                                    bytes = gl.Save(saveInfo, ref length);
                                    if (!SaveLayout(bytes, length, saveID, layoutType, cntOrderID++, out tempError))
                                    {
                                        resp = false;
                                        error += string.Format("Error when saving layout locations! " +
                                            "Datalength:{0}, saveID:{1}; layoutType:{2}; orderID:{3}; error:{4}\n",
                                            length, saveID, layoutType, cntOrderID, tempError);
                                    }
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            error += "EX3:" + exc.Message + "\n";
                            WriteApplicationLog(error,
                                  EventLogEntryType.Error, 2004, 0, null, exc);
                            throw;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Collects every exception from the steps above. A failure therefore ends in a
                    // false return and a restore of the backup rather than an exception to the
                    // caller.
                    error += string.Format("Could not save the layout. Error:{0}\n",
                        exc.Message);
                    WriteApplicationLog(error,
                        EventLogEntryType.Error, 2002, 0, null, exc);
                }
            }

            // On success the parked rows under -saveID are deleted, so the backup does not linger.
            if (error == "")
            {
                if (backupID < 0)
                    RemoveBackupedLayout(backupID);
                return true;
            }

            // On any error the partial new rows are replaced with the backup via
            // RestoreBackupedLayout.
            if (backupID < 0)
                RestoreBackupedLayout(backupID, saveID);

            return false;
        }

        /// <summary>
        /// Rebuilds a LayoutData from the Layout rows of a save and type. It reads the order-1
        /// chunk as the top-level object, then section chunks from order 2, then location chunks
        /// from order 1000000, each range ending at the first missing order. On any failure it
        /// returns null with a message in error instead of throwing.
        /// </summary>
        private LayoutData LoadGraphicLayout(int saveID, int layoutType, out string error)
        {
            LayoutData layout = null;
            MemoryStream stream = null;
            error = "";
            try
            {
                // With TempNewGL set, an empty LayoutData is returned and nothing is read from the
                // database.
                if(TempNewGL)
                {
                    layout = new LayoutData();
                    return layout;
                }

                // Saves made with the new structure and a stored DB version above 31 are handed to
                // the table-based loader.
                if (TESTNEWDBSTRUCTURE && this.OpenSimulation.SavedInDBVersion > 31)
                {
                    return this.LoadLayoutData(saveID, layoutType);
                }

                int cntOrderID = 1;
                int readVersion = 0;
                int version = 0;
                int locSaveVersion = 0;
                // Order 1 holds the top-level layout. When no such row exists, bytes is null and
                // the MemoryStream constructor throws, which ends in the outer catch with a null
                // result.
                byte[] bytes = LoadLayoutData(saveID, layoutType, cntOrderID, out readVersion);
                // A stored version of 11 selects the formatter for version 66; every other value
                // is passed through unchanged.
                if (readVersion == 11)
                    version = 66;
                else
                    version = readVersion;
                // The formatter's binder setup must be undone by RestorePreviousBinders, which is
                // called on both the success and the exception path below.
                BinaryFormatter formatter = GetDeserializeFormatterWithBinder(version);

                try
                {
                    // Versions 10 and 11 and all other versions run the same sequence of steps.
                    switch (readVersion)
                    {
                        case 10:
                        case 11:
                            stream = new MemoryStream(bytes);
                            // SerializeInfo is set to SaveType All only while the top-level object
                            // is deserialized and is reset to null before the sections and
                            // locations are read.
                            SceneGraph.SerializeInfo = new SaveInfo();
                            SceneGraph.SerializeInfo.SaveType = SaveInfo.SaveTypeEnum.All;
                            layout = (LayoutData)formatter.Deserialize(stream);
                            SceneGraph.SerializeInfo = null;
                            stream.Close();

                            cntOrderID++;
                            List<Section> sections = new List<Section>();
                            // LoadLayoutData returns null for the first missing order, so the loop
                            // reads orders 2, 3, … until the first gap.
                            while ((bytes = LoadLayoutData(saveID, layoutType, cntOrderID, out locSaveVersion)) != null)
                            {
                                // Insert sections first to 'solve' the problem with links.
                                stream = new MemoryStream(bytes);
                                // One chunk holds several objects written back to back, so each is
                                // deserialized until the stream is exhausted.
                                while (stream.Position < stream.Length)
                                {
                                    sections.Add((SectionData)formatter.Deserialize(stream));
                                }
                                cntOrderID++;
                                stream.Close();
                            }
                            layout.SetSections(sections);

                            ArrayList locationsList = new ArrayList();
                            // Jumps to the location range written by SaveGraphicLayout.
                            cntOrderID = 1000000;
                            LocationData loc = null;
                            while ((bytes = LoadLayoutData(saveID, layoutType, cntOrderID, out locSaveVersion)) != null)
                            {
                                stream = new MemoryStream(bytes);
                                while (stream.Position < stream.Length)
                                {
                                    loc = (LocationData)formatter.Deserialize(stream);
                                    locationsList.Add(loc);
                                }
                                cntOrderID++;
                                stream.Close();
                            }
                            layout.SetObjects(locationsList);
                            locationsList = null;
                            stream.Close();
                            break;
                        default:
                            stream = new MemoryStream(bytes);
                            SceneGraph.SerializeInfo = new SaveInfo();
                            SceneGraph.SerializeInfo.SaveType = SaveInfo.SaveTypeEnum.All;
                            layout = (LayoutData)formatter.Deserialize(stream);
                            SceneGraph.SerializeInfo = null;
                            stream.Close();

                            cntOrderID++;
                            sections = new List<Section>();
                            while ((bytes = LoadLayoutData(saveID, layoutType, cntOrderID, out locSaveVersion)) != null)
                            {
                                // Insert sections first to 'solve' the problem with links.
                                stream = new MemoryStream(bytes);
                                while (stream.Position < stream.Length)
                                {
                                    sections.Add((SectionData)formatter.Deserialize(stream));
                                }
                                cntOrderID++;
                                stream.Close();
                            }
                            layout.SetSections(sections);

                            locationsList = new ArrayList();
                            cntOrderID = 1000000;
                            while ((bytes = LoadLayoutData(saveID, layoutType, cntOrderID, out locSaveVersion)) != null)
                            {
                                stream = new MemoryStream(bytes);
                                while (stream.Position < stream.Length)
                                {
                                    locationsList.Add((LocationData)formatter.Deserialize(stream));
                                }
                                cntOrderID++;
                                stream.Close();
                            }
                            layout.SetObjects(locationsList);
                            locationsList = null;
                            stream.Close();
                            break;
                    }
                }
                catch (Exception)
                {
                    // Binders are restored before the exception is passed on to the outer catch.
                    RestorePreviousBinders();
                    throw;
                }
                RestorePreviousBinders();

                // Links between objects are resolved only after both the sections and the
                // locations have been set. Afterwards, PerformQualityCheck runs once for each
                // version from readVersion up to 10; for example, a stored version 8 runs checks
                // 8, 9 and 10, while version 11 and later run none.
                layout.SetReferences(false);

                // perform quality check!
                for( ; readVersion <= 10; readVersion++)
                    PerformQualityCheck(layout, readVersion);
            }
            catch (Exception exc)
            {
                // The stream is closed only if it still exists and is open.
                if (stream != null && stream.CanRead)
                    stream.Close();
                Console.WriteLine("Fel vid laddning av layout:" + exc.Message);
                error = "Error during loading of the layout:" + exc.Message;
                // Discards any partly built layout, so callers see either a complete load or null.
                layout = null;
            }
            return layout;
        }

        /// <summary>
        /// Appends one chunk to the Layout table under saveID, type and order. When order is 1 and
        /// rows already exist, every row of that save and type is deleted first, so a new save
        /// starts from an empty set. Returns false, with the message in error, on any exception.
        /// </summary>
        private bool SaveLayout(byte[] data, long dataLength, int saveID, int type, int order, out string error)
        {
            error = "";
            DbConnection locConn = null;

            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                DataSet ds = new DataSet();
                DataRow dr = null;

                // Loads the current rows so that the DataSet has the table schema, and so the
                // command builder can derive the INSERT statement.
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM Layout WHERE SaveID = {0} and LayoutType={1} ORDER BY OrderID", saveID, type), locConn);
                DatabaseFactory.CreateCommandBuilder(da);
                da.Fill(ds);

                bool locNewLayout = false;

                // Only the first chunk clears the old rows. Later orders append to what the same
                // save run has written.
                if (ds.Tables[0].Rows.Count > 0 && order == 1)
                {
                    DbCommand Cmd = locConn.CreateCommand();
                    string SQL = string.Format("DELETE FROM Layout WHERE SaveID = {0} AND LayoutType = {1}", saveID, type);
                    Cmd.CommandText = SQL;
                    Cmd.ExecuteNonQuery();
                }
                // Every call inserts exactly one new row, whatever was found above.
                locNewLayout = true;

                if (locNewLayout)
                {
                    dr = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(dr);
                }

                // Only the first dataLength bytes of data are encoded into the stored string.
                string temp = ConvertToBinaryString(data, 0L, dataLength);
                dr["SaveID"] = saveID;
                // The SavedInVersion column is written only when the table has it, so older
                // schemas are still accepted.
                if (ds.Tables[0].Columns.Contains("SavedInVersion"))
                {
                    dr["SavedInVersion"] = DBversion;
                }
                dr["LayoutType"] = type;
                dr["Layout"] = temp;
                dr["OrderID"] = order;
                // Rows filled before the DELETE stay Unchanged in the DataSet, so Update sends
                // only the INSERT for the new row.
                da.Update(ds);
                CloseDatabaseConnection(locConn);
            }
            catch (Exception exc)
            {
                Logger.ErrorFormat("Could not save layout to database. Datalength:{0}; saveID:{1}; type:{2}; order:{3}. Error:{4}", dataLength, saveID, type, order, exc.Message);
                error = error + exc.Message + "\n";
                CloseDatabaseConnection(locConn);
            }
            if (error == "")
                return true;

            return false;
        }

        /// <summary>
        /// Returns the decoded bytes of the single Layout row for saveID, type and orderID, and
        /// reports its format version. It returns null when no row matches or when any exception
        /// occurs, and the loaders use that null as the end of a chunk range.
        /// </summary>
        private byte[] LoadLayoutData(int saveID, int type, int orderID, out int savedInVersion)
        {
            savedInVersion = 0;
            DbConnection locConn = null;
            byte[] bytes = null;
            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                DataSet ds = new DataSet();
                DataRow dr = null;
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM Layout WHERE SaveID = {0} AND LayoutType = {1} and OrderID = {2}", saveID, type, orderID), locConn);
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string temp = null;
                    dr = ds.Tables[0].Rows[0];
                    dr = ds.Tables[0].Rows[0];
                    if (ds.Tables[0].Columns.Contains("SavedInVersion"))
                    {
                        // Reads SavedInVersion when the column exists. When it is absent or holds
                        // 0, the Version column is used instead.
                        savedInVersion = Convert.ToByte(dr["SavedInVersion"]);
                    }
                    if (savedInVersion == 0)
                    {
                        savedInVersion = Convert.ToByte(dr["Version"]);
                    }
                    temp = Convert.ToString(dr["Layout"]);
                    // The byte buffer is sized at one byte per character of the stored string, as
                    // ConvertToMemoryStream is called here.
                    bytes = new byte[temp.Length];
                    ConvertToMemoryStream(temp, 0, temp.Length, bytes);
                }
                CloseDatabaseConnection(locConn);
            }
            catch (Exception)
            {
                CloseDatabaseConnection(locConn);
            }
            return bytes;
        }

        /// <summary>
        /// Applies per-version corrections to a freshly loaded layout. Only version 10 has a case:
        /// for each section with an activity cycle, the NotSpecified activity, if found, gets
        /// StatTime as its time basis. Any other version leaves the layout unchanged.
        /// </summary>
        private void PerformQualityCheck(LayoutData layout, int layoutSaveVersion)
        {
            List<SectionData> secs;
            Activity act = null;
            int cnt;
            switch (layoutSaveVersion)
            {
                case 10:
                    secs = layout.GetSectionList();
                    // The loop runs up to layout.SectionCount and indexes the list returned by
                    // GetSectionList.
                    for (cnt = 0; cnt < layout.SectionCount; cnt++)
                    {
                        if (secs[cnt].ActivityCycle != null)
                        {
                            act = secs[cnt].ActivityCycle.FindActivity(ActivityTypeEnum.NotSpecified);
                            if (act != null)
                            {
                                act.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.StatTime;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Used for saves in the new structure above DB version 31. It returns the LayoutData
        /// constructed at the start, also when the query fails.
        /// </summary>
        private LayoutData LoadLayoutData(int saveID, int type)
        {
            DbConnection locConn = null;
            LayoutData layout = new LayoutData();
            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                DataSet ds = new DataSet();
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM LayoutData " +
                    "WHERE SaveID = {0} AND LayoutType = {1}", saveID, type), locConn);
                da.Fill(ds, DBTables.LayoutTable);

                CloseDatabaseConnection(locConn);
            }
            catch (Exception)
            {
                CloseDatabaseConnection(locConn);
            }
            return layout;
        }
        #endregion


        #region output simulation parameters

        /// <summary>
        /// Writes the result settings of a model to the single OutputSimInfo row of a save,
        /// creating the row if needed. When modelData.Results is null nothing is written and true
        /// is returned. Any exception gives false with its message in error.
        /// </summary>
        private bool SaveOutputSimulationParameters(ModelDataHolder modelData, int saveID, out string error)
        {
            error = "";
            DbConnection locConn = null;
            try
            {
                if(modelData.Results != null)
                {
                    locConn = Connect(DatabaseSettings.Empty);
                    OpenDatabaseConnection(locConn);

                    DataSet ds = new DataSet();
                    DataRow dr = null;
                    DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format(
                        "SELECT * FROM OutputSimInfo WHERE SaveID={0}", saveID), locConn);
                    DatabaseFactory.CreateCommandBuilder(da);
                    DatabaseFactory.AttachEvent(da, RowUpdated, locConn);
                    da.Fill(ds);
                    // Updates the first existing row of the save or inserts a new one, so repeated
                    // saves do not add rows.
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        dr = ds.Tables[0].NewRow();
                        ds.Tables[0].Rows.Add(dr);
                    }
                    else
                    {
                        dr = ds.Tables[0].Rows[0];
                    }
                    dr["SaveID"] = saveID;
                    dr["StartDate"] = modelData.Results.Settings.SimStartDate;
                    dr["EndDate"] = modelData.Results.Settings.SimEndDate;
                    dr["ReportLength"] = modelData.Results.ReportLength;
                    dr["SimulateUntilFinished"] = modelData.Results.Settings.SimulateUntilFinished;
                    dr["ReportPeriods"] = modelData.Results.ReportPeriods;
                    // The LoadingTransportStatPeriods value is stored under the LTStatPeriods
                    // column, which LoadOutputSimulationParameters reads back.
                    dr["LTStatPeriods"] = modelData.Results.LoadingTransportStatPeriods;
                    da.Update(ds);
                    CloseDatabaseConnection(locConn);
                }
            }
            catch (Exception exc)
            {
                error = exc.Message + "\n";
                CloseDatabaseConnection(locConn);
            }
            if (error == "")
                return true;

            return false;
        }

        /// <summary>
        /// Rebuilds OutputData and its GeneralSettings from the first OutputSimInfo row of a save.
        /// It returns null when there is no row or when any step throws.
        /// </summary>
        private OutputData LoadOutputSimulationParameters(int saveID)
        {
            DbConnection locConn = null;
            OutputData outputData = null;
            try
            {
                locConn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(locConn);

                DataSet ds = new DataSet();
                DataRow dr = null;
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM OutputSimInfo WHERE SaveID = {0}", saveID), locConn);
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    outputData = new OutputData();
                    outputData.Settings = new GeneralSettings();
                    dr = ds.Tables[0].Rows[0];
                    outputData.Settings.SimStartDate = Convert.ToDateTime(dr["StartDate"]);
                    outputData.Settings.SimEndDate = Convert.ToDateTime(dr["EndDate"]);
                    outputData.ReportLength = (ReportLengthEnum)(Convert.ToInt32(dr["ReportLength"]));
                    // The report period in the settings is taken from the stored report length,
                    // because no separate value is saved for it.
                    outputData.Settings.ReportPeriod = outputData.ReportLength;
                    outputData.Settings.SimulateUntilFinished = (Convert.ToBoolean(dr["SimulateUntilFinished"]));
                    // ReportPeriods and LTStatPeriods are read only when the columns exist, so
                    // rows from tables without them still load with default values.
                    if (ds.Tables[0].Columns.Contains("ReportPeriods"))
                    {
                        outputData.ReportPeriods = (Convert.ToInt32(dr["ReportPeriods"]));
                    }
                    if (ds.Tables[0].Columns.Contains("LTStatPeriods"))
                    {
                        outputData.LoadingTransportStatPeriods = (Convert.ToInt32(dr["LTStatPeriods"]));
                    }
                }
                CloseDatabaseConnection(locConn);
            }
            catch
            {
                CloseDatabaseConnection(locConn);
            }
            return outputData;
        }

        #endregion output simulation parameters
    }
}
