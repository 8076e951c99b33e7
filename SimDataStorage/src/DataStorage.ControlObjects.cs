/*
 * Stores and restores per-save simulation data: serialized control objects and stat-collector
 * settings keyed by save ID, history rows, a remap of material GUIDs across stored layouts, and an
 * encrypted date stamp. Each data method opens its own connection through Connect and
 * OpenDatabaseConnection, reads rows through a DbDataAdapter from DatabaseFactory, and closes the
 * connection on both the success path and the catch path. Most methods swallow failures, which
 * then show up as -1, null or no effect; SetTimeStamp rethrows. Inserts rely on RowUpdated,
 * attached to the adapter, to write the new identity back into the row's ID column so callers can
 * read the key after Update. SaveControlObjects saves each object and then deletes that save's
 * rows that were not rewritten, and GetDeserializeFormatterWithBinder installs binders that
 * RestorePreviousBinders later undoes.
 */
namespace SimDataStorage
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security.Cryptography;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Microsoft.Win32;
    using SyvoLia.Baseclasses;
    using SimBasics;


    /// <summary>
    /// Implementation of the "Mediated multiplt database." - pattern
    /// 
    /// Supported databases:
    /// 
    /// MSAccess
    /// MSSQL
    /// MySQL
    /// 
    /// Implements ISimStat :: This class can be statistically monitored by a statcollector
    /// </summary>
    public partial class DataStorage : ISimStat, IDisposable
    {
        #region Save data methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="saveID"></param>
        /// <returns></returns>
        private int SaveControlObject(SyvoLia.Baseclasses.IControlObject obj, int saveID)
        {
            // Declared outside the try so the catch block can close the connection and the stream
            // if they were created before the failure.
            DbConnection mydc = null;
            MemoryStream MStream = null;

            try
            {
                mydc = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(mydc);

                DataSet ds = new DataSet();
                DataRow dr = null;
                // Looks up the row for this save and this object's DBID; zero rows means the
                // object is inserted, one row means it is updated in place.
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(
                   string.Format("SELECT * FROM ControlObjects WHERE SaveID = {0} AND ID = {1}",
                        saveID, obj.DBID), mydc);
                // The builder is never used by name; creating it against the adapter supplies the
                // INSERT and UPDATE commands that da.Update needs.
                DbCommandBuilder dummy = DatabaseFactory.CreateCommandBuilder(da);
                // On insert, RowUpdated reads the new identity into dr["ID"], which is read back
                // after Update.
                DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), mydc);
                // Fill creates Tables[0] with its column schema even when no row matches, so
                // NewRow below still has the right columns.
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    dr = ds.Tables[0].Rows[0];
                }

                if (dr == null)
                {
                    dr = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(dr);
                }

                MStream = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                // A serialization failure only logs its message, and whatever bytes reached the
                // stream, possibly none, are still stored.
                try
                {
                    bf.Serialize(MStream, obj);
                }
                catch (System.Exception exc)
                {
                    Console.WriteLine(exc.Message);
                }

                // GetBuffer returns the whole internal buffer, which can be longer than the data
                // written, so MStream.Length limits the conversion to the bytes actually
                // serialized.
                string MSStoredString = ConvertToBinaryString(MStream.GetBuffer(), 0, MStream.Length);
                MStream.Close();

                dr["SaveID"] = saveID;
                dr["Version"] = 1; // Determines which version of the data that is stored, if we need to expand the stored data.

                dr["ControllerData"] = MSStoredString;

                // Runs the generated INSERT or UPDATE for the single row in the DataSet.
                da.Update(ds);
                // Writing the key back to obj.DBID makes the next save of the same object find its
                // row. Example: an object whose DBID matches no row is inserted, gets ID 17, and
                // the next save selects ID = 17 and updates it.
                int newControlObjectID = Convert.ToInt32(dr["ID"]);
                obj.DBID = newControlObjectID;

                CloseDatabaseConnection(mydc);

                return newControlObjectID;
            }
            catch (Exception)
            {
                // Any failure in connecting, filling, converting or updating ends in the -1 return
                // below.
                CloseDatabaseConnection(mydc);
                if (MStream != null)
                    if (MStream.CanRead)
                        MStream.Close();
            }

            return -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="saveID"></param>
        private void SaveControlObjects(ControllerObjectList objects, int saveID)
        {

            DbConnection mydc = null;

            try
            {
                mydc = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(mydc);

                // Each slot of toBeSaved holds the ID returned for the object at the same index; a
                // failed save leaves -1 there, which matches no row.
                int result = 0;
                int[] toBeSaved = null;

                if (objects != null)
                {
                    toBeSaved = new int[objects.Count];
                    for (int t = 0; t < objects.Count; t++)
                    {
                        result = SaveControlObject(objects[t], saveID);
                        toBeSaved[t] = result;
                    }
                }
                else
                {
                    // A null list gives an empty keep-list, so every stored control object of this
                    // save is removed.
                    toBeSaved = new int[0];
                }

                // Removal must follow the saves so that newly inserted IDs are already in the
                // keep-list. Example: rows 5, 6 and 7 exist and the objects save to 5 and 7, so
                // only row 6 is deleted.
                RemoveControlObjects(saveID, toBeSaved);
                CloseDatabaseConnection(mydc);

            }
            catch
            {
                // Failures are swallowed; objects saved before the failure stay stored and no
                // removal happens.
                CloseDatabaseConnection(mydc);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="saveID"></param>
        /// <param name="notThese"></param>
        private void RemoveControlObjects(int saveID, int[] notThese)
        {
            DbCommand cmd = null;
            string query = "";
            DbConnection dbc = null;

            try
            {
                dbc = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(dbc);

                DataSet ds = new DataSet();
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(
                    string.Format("SELECT * FROM ControlObjects WHERE SaveID = {0}",
                    saveID), dbc);
                // Loads every stored control object of the save so each ID can be checked against
                // the keep-list.
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    cmd = dataConnection.CreateCommand();
                    // Sized as row count minus keep-list length. Example: 3 stored rows and 2 kept
                    // IDs leave room for 1 ID to delete.
                    int[] idsToDelete = new int[ds.Tables[0].Rows.Count - notThese.Length];
                    int deleteCount = 0;
                    int x = 0, j, i;
                    for (j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        i = Convert.ToInt32(ds.Tables[0].Rows[j]["ID"]);
                        // Linear search; the loop runs to completion without a break only when the
                        // row's ID is not in notThese.
                        for (x = 0; x < notThese.Length; x++)
                        {
                            if (notThese[x] == i)
                                break;
                        }

                        // x equal to notThese.Length means no match was found, so the ID is queued
                        // for deletion.
                        if (x >= notThese.Length)
                        {
                            idsToDelete[deleteCount++] = i;
                        }
                    }

                    // One DELETE per queued ID, reusing the same command object and only changing
                    // its text.
                    for (i = 0; i < idsToDelete.Length; i++)
                    {
                        query = string.Format("DELETE FROM ControlObjects WHERE ID = {0}", idsToDelete[i]);
                        cmd.CommandText = query;
                        cmd.ExecuteNonQuery();
                    }

                }
                CloseDatabaseConnection(dbc);

            }
            catch (Exception)
            {
                // Failures are swallowed; deletions already executed are not undone.
                CloseDatabaseConnection(dbc);
            }

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="saveID"></param>
        /// <returns></returns>
        private ControllerObjectList LoadControlObjects(int saveID)
        {
            DbConnection mydc = null;

            // Starts empty so rows that deserialize are collected; it is turned into null at the
            // end if nothing was added.
            ControllerObjectList controlObjects = new ControllerObjectList();

            try
            {
                mydc = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(mydc);

                DataSet ds = new DataSet();
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(
                    string.Format("SELECT * FROM ControlObjects WHERE SaveID = {0}",
                    saveID), mydc);
                da.Fill(ds);

                IControlObject cO = null;

                if (ds.Tables[0].Rows.Count > 0)
                {
                    Object o = null;
                    Byte[] b = null;
                    MemoryStream ms = null;
                    string s = null;

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        try
                        {
                            // ControllerData holds the string written by SaveControlObject; the
                            // byte buffer is sized to the string length and filled by
                            // ConvertToMemoryStream.
                            s = Convert.ToString(dr["ControllerData"]);

                            b = new Byte[s.Length];
                            ConvertToMemoryStream(s, 0, b.Length, b);
                            ms = new MemoryStream(b);
                            b = null;

                            Convert.ToByte(dr["Version"]);

                            BinaryFormatter bf = new BinaryFormatter();
                            // Types are resolved through OwnTypesDeserializationBinder instead of
                            // the formatter's default lookup.
                            bf.Binder = new OwnTypesDeserializationBinder();
                            o = bf.Deserialize(ms);
                            ms.Close();

                            // The cast throws if the payload is not an IControlObject, which the
                            // inner catch handles like any other bad row.
                            cO = (IControlObject)o;
                            controlObjects.Add(cO);

                        }
                        catch (Exception exc)
                        {
                            if (ms != null)
                                if (ms.CanRead)
                                    ms.Close();

                            Console.WriteLine("Error at load control object:" + exc.Message);
                            // The break stops at the first bad row, so objects read before it are
                            // kept and all rows after it are skipped.
                            break;
                        }
                    }
                }

                CloseDatabaseConnection(mydc);

            }
            catch (System.Exception exc)
            {
                System.Console.WriteLine(exc.Message);
                CloseDatabaseConnection(mydc);
            }
            // Empty results become null, so no stored rows, a failure on the first row and a
            // connection failure all look the same to the caller.
            if (controlObjects.Count == 0)
                controlObjects = null;
            return controlObjects;
        }

        /// <summary>
        /// For compatibility reasons, rewrite the well-known guids saved in
        /// earlier versions, to the new guids
        /// </summary>
        private void FixMaterialGuids()
        {
            SyvoLia.Baseclasses.MaterialInfo matInfo = null;
            // Maps each replaced old GUID to its well-known GUID; the map is used later to rewrite
            // cement references in stored layouts.
            Hashtable replacedGuids = new Hashtable();

            // Loads the materials for save ID -1 into ModelDataHolder.DefinedMaterials; their
            // GUIDs are changed in place there and saved by SaveGlobal at the end.
            ModelDataHolder.DefinedMaterials = LoadMaterials(-1);

            if (ModelDataHolder.DefinedMaterials != null)
            {
                for (int i = 0; i < ModelDataHolder.DefinedMaterials.Count; i++)
                {
                    matInfo = ModelDataHolder.DefinedMaterials[i];

                    switch (matInfo.Type)
                    {
                        case SyvoLia.Baseclasses.MaterialInfo.MaterialType.MaterialCost:
                            // Hashtable.Add throws on a duplicate key, so two materials of these
                            // kinds sharing the same old GUID raise an exception, since this
                            // method has no catch.
                            if (!matInfo.GUID.Equals(this.WellKnownMaterialCostGuid))
                            {
                                replacedGuids.Add(matInfo.GUID, this.WellKnownMaterialCostGuid);
                                matInfo.SetGuid(this.WellKnownMaterialCostGuid);
                            }
                            break;
                        case SyvoLia.Baseclasses.MaterialInfo.MaterialType.Cement:

                            // Cement materials are matched by name against the resource strings;
                            // cements with other names keep their GUIDs.
                            if (matInfo.Name == DataStorageResource.Material_StandardNormalCement_Name)
                            {
                                if (!matInfo.GUID.Equals(this.WellKnownNormalCementGuid))
                                {
                                    replacedGuids.Add(matInfo.GUID, this.WellKnownNormalCementGuid);
                                    matInfo.SetGuid(this.WellKnownNormalCementGuid);
                                }
                            }
                            else if (matInfo.Name == DataStorageResource.Material_StandardFiberCement_Name)
                            {
                                if (!matInfo.GUID.Equals(this.WellKnownFiberCementGuid))
                                {
                                    replacedGuids.Add(matInfo.GUID, this.WellKnownFiberCementGuid);
                                    matInfo.SetGuid(this.WellKnownFiberCementGuid);
                                }
                            }
                            break;
                    }
                }

                // Layouts and materials are only rewritten when at least one GUID was replaced.
                if (replacedGuids.Count > 0)
                {
                    // Passing false includes history entries saved as output, so every stored save
                    // is checked.
                    HistoryList allHistory = GetHistory(false);
                    string errorMessage = "";

                    History his = null;
                    if (allHistory != null)
                    {
                        for (int j = 0; j < allHistory.Count; j++)
                        {
                            his = allHistory[j];
                            bool layoutChanged = false;

                            // Loads layout 0 of each save; a null layout is skipped.
                            LayoutData layout = LoadGraphicLayout(his.SaveID, 0, out errorMessage);

                            List<SyvoLia.Baseclasses.SectionData> sectionDataList;

                            if (layout != null)
                            {
                                sectionDataList = layout.GetSectionList();

                                if (sectionDataList != null)
                                {
                                    for (int i = 0; i < sectionDataList.Count; i++)
                                    {
                                        if (sectionDataList[i].CementData != null)
                                        {
                                            for (int x = 0; x < sectionDataList[i].CementData.Length; x++)
                                            {
                                                // Only CementGuid references in section cement data
                                                // are remapped; a replaced MaterialCost GUID changes
                                                // a layout only if it appears there as a CementGuid.
                                                if (replacedGuids.Contains(sectionDataList[i].CementData[x].CementGuid))
                                                {
                                                    sectionDataList[i].CementData[x].CementGuid = (Guid)replacedGuids[sectionDataList[i].CementData[x].CementGuid];
                                                    layoutChanged = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Only layouts with a remapped reference are written back, keeping the
                            // entry's SavedOutput flag as 1 or 0.
                            if (layoutChanged)
                                SaveGraphicLayout(layout, his.SaveID, his.SavedOutput ? 1 : 0, out errorMessage);
                        }
                    }

                    // The in-memory material list with its new GUIDs is saved once, after all
                    // layouts are processed.
                    SaveGlobal(GlobalsDataEnum.Materials, out errorMessage, null);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="stat"></param>
        /// <param name="saveID"></param>
        /// <param name="orderID"></param>
        private void SaveStatCollector(SyvoLia.Baseclasses.LoadingTransportStatCollectorInfo stat, int saveID, int orderID)
        {
            DbConnection dbc = null;
            // A null stat writes nothing.
            if (stat != null)
            {

                try
                {
                    dbc = Connect(DatabaseSettings.Empty);
                    OpenDatabaseConnection(dbc);

                    DataSet ds = new DataSet();
                    DataRow dr = null;
                    // SaveID is formatted into the text while OrderID is bound through the
                    // @OrderID parameter, which is added to the select command before Fill.
                    DbDataAdapter da = DatabaseFactory.CreateDataAdapter(
                        string.Format("SELECT * FROM StatCollector WHERE SaveID = {0} AND OrderID = @OrderID",
                        saveID), dbc);
                    DbParameter orderParam = da.SelectCommand.CreateParameter();
                    orderParam.ParameterName = "@OrderID";
                    orderParam.Value = orderID;
                    da.SelectCommand.Parameters.Add(orderParam);
                    // Creating the builder gives the adapter its INSERT and UPDATE commands, and
                    // RowUpdated fills the ID on insert.
                    DbCommandBuilder dummy = DatabaseFactory.CreateCommandBuilder(da);
                    DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dbc);
                    da.Fill(ds);

                    // Keeps one row per SaveID and OrderID pair: the first match is updated,
                    // otherwise a new row is added.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        dr = ds.Tables[0].Rows[0];
                    }
                    else
                    {
                        dr = ds.Tables[0].NewRow();
                        ds.Tables[0].Rows.Add(dr);
                    }

                    dr["SaveID"] = saveID;
                    dr["OrderID"] = orderID;

                    // store collector settings
                    dr["RunAlways"] = stat.RunAlways;
                    dr["Enabled"] = stat.Enabled;
                    dr["Startdate"] = stat.Startdate;
                    dr["Enddate"] = stat.Enddate;
                    dr["TimeInterval"] = stat.TimeBetweenMeasure;

                    // Writes either the insert or the update for that single row.
                    da.Update(ds);

                    CloseDatabaseConnection(dbc);

                }
                catch (Exception)
                {
                    // Failures are swallowed and the caller is not told the settings were not
                    // stored.
                    CloseDatabaseConnection(dbc);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="saveID"></param>
        /// <param name="orderID"></param>
        /// <returns></returns>
        private SyvoLia.Baseclasses.LoadingTransportStatCollectorInfo LoadStatCollector(int saveID, int orderID)
        {
            DbConnection mydc = null;
            SyvoLia.Baseclasses.LoadingTransportStatCollectorInfo stat = null;

            try
            {
                mydc = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(mydc);

                DataSet ds = new DataSet();
                DataRow dr = null;
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(
                    string.Format("SELECT * FROM StatCollector WHERE SaveID = {0} AND OrderID = {1}",
                    saveID, orderID), mydc);
                // Only the first matching row is used; with no rows stat stays null.
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    stat = new SyvoLia.Baseclasses.LoadingTransportStatCollectorInfo();
                    dr = ds.Tables[0].Rows[0];

                    // Create a collector with this layout
                    stat.RunAlways = Convert.ToBoolean(dr["RunAlways"]);
                    stat.Enabled = Convert.ToBoolean(dr["Enabled"]);
                    stat.Startdate = Convert.ToDateTime(dr["Startdate"]);
                    stat.Enddate = Convert.ToDateTime(dr["Enddate"]);
                    stat.TimeBetweenMeasure = Convert.ToInt32(dr["TimeInterval"]);

                }
                CloseDatabaseConnection(mydc);

            }
            catch
            {
                // Any failure, including a failed conversion of a column, returns null or leaves
                // stat with the values set before the failure.
                CloseDatabaseConnection(mydc);
            }
            return stat;
        }

        #endregion




        /// <summary>
        /// Writes today's date, encrypted with RC2 using the rKey2 and rIV2 fields and
        /// Base64-encoded, into SysDBInfo.UpdCode, after checking that a connection can be made.
        /// </summary>
        private void SetTimeStamp()
        {
            //Create a new RC2CryptoServiceProvider.
            RC2CryptoServiceProvider rc2CSP = new RC2CryptoServiceProvider();

            //Get an encryptor.
            MemoryStream msEncrypt = new MemoryStream();

            CryptoStream encStream = new CryptoStream(msEncrypt, rc2CSP.CreateEncryptor(rKey2, rIV2), CryptoStreamMode.Write);
            StreamWriter encWriter = new StreamWriter(encStream);

            // ToShortDateString follows the current culture, so the same day can produce different
            // text and different ciphertext on different machines.
            string Date = DateTime.Today.ToShortDateString();

            //Encrypt the message.
            encWriter.Write(Date);

            // The writer must be flushed into the crypto stream before FlushFinalBlock pads and
            // writes the last block; without these calls the final bytes would be missing from
            // msEncrypt.
            encWriter.Flush();
            encStream.FlushFinalBlock();
            msEncrypt.Flush();
            // GetBuffer can be longer than the data written, so Length bounds the Base64
            // conversion to the real ciphertext.
            string encDate = Convert.ToBase64String(msEncrypt.GetBuffer(), 0, (int)msEncrypt.Length);

            // Check that the database exists.
            DbConnection dummy = Connect(DatabaseSettings.Empty);
            // A null connection means the database is not reachable, and startup stops with this
            // exception before any update.
            if (dummy == null)
                throw new Exception(String.Format("Database {0} not found! Cannot start program!", DBSettings.DataBase));


            DbConnection mydc = null;

            try
            {
                mydc = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(mydc);

                DbCommand update = mydc.CreateCommand();

                // The UPDATE has no WHERE clause, so every row of SysDBInfo gets the same UpdCode.
                string cmd = string.Format("UPDATE SysDBInfo SET UpdCode = '{0}'", encDate);
                update.CommandText = cmd;
                update.ExecuteNonQuery();

                CloseDatabaseConnection(mydc);
            }
            catch (Exception)
            {
                CloseDatabaseConnection(mydc);
                // Unlike the data methods, this one rethrows after closing, so callers see the
                // failure.
                throw;
            }
        }




        private void GlobalSettings_SimulationTypeChangedEvent(ActivityTypeEnum newSimulationType)
        {
        }

        /// <summary>
        /// Chooses a binder by the saved-in number, checking the limits in ascending order so the
        /// first match wins. Example: 50 is above 38 and at most 66, so
        /// ConvertDeserializationBinderTo309 is used. The same kind of binder is also set in
        /// Framework.Serialization.Binder, and only the lowest branch passes
        /// ShallTypeBeSkippedForFastSerializer. Call RestorePreviousBinders after deserializing to
        /// undo that global setting.
        /// </summary>
        private BinaryFormatter GetDeserializeFormatterWithBinder(int savedInVersion)
        {
            BinaryFormatter bf = new BinaryFormatter();

            if (savedInVersion <= 38)
            {
                // use special binder for old mos-files
                bf.Binder = new ConvertDeserializationBinderVersion1To2();
                Framework.Serialization.Binder.SetBinders(ShallTypeBeSkippedForFastSerializer, new ConvertDeserializationBinderVersion1To2());
            }
            else if (savedInVersion <= 66)
            {
                // use special binder for mos-files from version 2.04 < mos <= 3.08
                bf.Binder = new ConvertDeserializationBinderTo309();
                Framework.Serialization.Binder.SetBinders(null, new ConvertDeserializationBinderTo309());
            }
            else if (savedInVersion <= 73)
            {
                bf.Binder = new ConvertDeserializationBinderTo74();
                Framework.Serialization.Binder.SetBinders(null, new ConvertDeserializationBinderTo74());
            }
            else
            {
                bf.Binder = new OwnTypesDeserializationBinder();
                // Here the formatter and Framework.Serialization.Binder share one binder instance,
                // while the other branches create two separate instances.
                Framework.Serialization.Binder.SetBinders(null, bf.Binder);
            }

            return bf;
        }

        private void RestorePreviousBinders()
        {
            // Undoes the binder set by GetDeserializeFormatterWithBinder, so each call to that
            // method needs one matching call here.
            Framework.Serialization.Binder.RestorePreviousBinder();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly MyAssembly = null;
            // Matches on the simple name only, the part before the first comma, so version,
            // culture and key token are ignored. The first loaded assembly with that name is
            // returned, or null if none matches.
            string myName = args.Name.Split(',')[0];
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (myName == a.FullName.Split(',')[0])
                {
                    MyAssembly = a;
                    break;
                }
            }

            return MyAssembly;
        }

        /// <summary>
        /// Returns the instance of the datastorage class
        /// </summary>
        public static DataStorage Instance
        {
            get
            {
                // The single instance is created on first access.
                if (m_Instance == null)
                    m_Instance = new DataStorage();

                return m_Instance;
            }
        }

        public bool RoundedCorners
        {
            get { return roundedCorners; }
            set { roundedCorners = value; }
        }

        // Public properties
        // Returns the current Database with which user is working
        public static DatabaseSettings CurrentDataBase
        {
            get
            {
                // Reading this goes through Instance, so it creates the singleton if it does not
                // exist yet.
                return Instance.DBSettings;
            }
        }

        public DatabaseSettings CurrentLoadedDatabase
        {
            get
            {
                // Null both before initialization and when the settings carry DatabaseType None.
                if (!Initialized)
                    return null;

                if (DBSettings.DatabaseType != DatabaseSettings.DatabaseTypeEnum.None)
                    return DBSettings;
                else
                    return null;
            }
        }

        /// <summary>
        /// Sets the duration (in active seconds) for all blast Tasks (only loading tasks automatic duration for the time being)
        /// </summary>
        public int BlastTimeDurationInSeconds
        {
            get { return SyvoLia.Baseclasses.Simulator.Instance.SimulationSettings.Features.BlastTaskDuration; }
            set
            {
                // Negative values are ignored without notice, and the previous duration stays.
                if (value >= 0) SyvoLia.Baseclasses.Simulator.Instance.SimulationSettings.Features.BlastTaskDuration = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool Initialized { get; private set; }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="dc"></param>
        public static void RowUpdated(object sender, System.Data.Common.RowUpdatedEventArgs e, DbConnection dc)
        {
            // Only inserts need the key back; for updates the row already holds its ID.
            if (e.StatementType == StatementType.Insert)
            {
                int previousKey = 0;
                DbCommand cmd = dc.CreateCommand();
                // SELECT @@IDENTITY runs on the same connection that performed the insert, so it
                // returns the identity generated there and writes it into e.Row["ID"] for the
                // caller to read after Update.
                cmd.CommandText = "SELECT @@IDENTITY";
                previousKey = Convert.ToInt32(cmd.ExecuteScalar());
                e.Row["ID"] = previousKey;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="InOnly"></param>
        /// <returns></returns>
        public HistoryList GetHistory(bool InOnly)
        {
            HistoryList h = null;
            DbConnection dbc = null;
            try
            {
                dbc = Connect(DatabaseSettings.Empty);
                // A null connection returns null, which is different from the empty list returned
                // when the table has no matching rows.
                if (dbc == null)
                    return null;
                OpenDatabaseConnection(dbc);

                DataSet ds = new DataSet();

                DbDataAdapter da = null;
                // InOnly keeps only entries with SavedOutput = 0.
                if (InOnly)
                    da = DatabaseFactory.CreateDataAdapter("SELECT * FROM History WHERE SavedOutput = 0", dbc);
                else
                    da = DatabaseFactory.CreateDataAdapter("SELECT * FROM History", dbc);
                DbCommandBuilder dummy = DatabaseFactory.CreateCommandBuilder(da);

                da.Fill(ds);

                // The connection is closed right after Fill; the rows are then read from the
                // DataSet without a connection.
                CloseDatabaseConnection(dbc);

                History his = null;
                h = new HistoryList();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    string Savename = "";
                    string Mine = "";
                    string username = "";
                    int SaveID = 0;

                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = ds.Tables[0].Rows[i];
                        Savename = Convert.ToString(dr["Savename"]);
                        Mine = Convert.ToString(dr["Mine"]);
                        username = Convert.ToString(dr["UserName"]);
                        SaveID = Convert.ToInt32(dr["ID"]);
                        DateTime Date = Convert.ToDateTime(dr["DateCreated"]);

                        his = new History(SaveID, Savename, Mine, username, Date);
                        his.SavedOutput = Convert.ToBoolean(dr["SavedOutput"]);
                        his.LastModified = Convert.ToDateTime(dr["LastModified"]);
                        his.Info = Convert.ToString(dr["Info"]);
                        try
                        {
                            // SavedInVersion is read only when the column exists; otherwise
                            // SavedInDBVersion keeps its default, and a bad value is ignored.
                            if (dr.Table.Columns.Contains("SavedInVersion"))
                            {
                                his.SavedInDBVersion = Convert.ToInt32(dr["SavedInVersion"]);
                            }
                        }
                        catch
                        {
                        }


                        h.Add(his);

                    }


                }

            }
            catch
            {
                // After a failure the method returns null if it failed before the list was
                // created, or a partly filled list if it failed while reading rows.
                CloseDatabaseConnection(dbc);
            }
            return h;
        }
    }
}
