/*
 * Manages the program's single database store. The constructor registers the one allowed instance,
 * hooks assembly resolution and runs Init. Init looks for an Access provider, reads the registry
 * settings and initializes the database from them. SetDatabase switches to other settings, adds
 * three well-known materials when they are missing, restores a backed-up layout and records the
 * server path in the registry. RemoveData deletes everything stored for one saved simulation
 * across many tables, removing child rows before their parents. The user-data methods store and
 * load byte arrays as converted strings keyed by save id, and each opens its own connection and
 * closes it on both the normal and the exception path.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using Microsoft.Win32;
using SyvoLia;
using SimBasics;
using SyvoLia.Baseclasses;
using System.ServiceModel.Configuration;
using System.Data.Common;
using System.Diagnostics;
using log4net;

namespace SimDataStorage
{
    public partial class DataStorage : ISimStat, IDisposable
    {
        /// <summary>
        /// Both the delegate and the event are static, so handlers attach to the class rather than
        /// to the single instance. The delegate takes no arguments, so handlers learn only that the
        /// list changed, not what changed.
        /// </summary>
        public delegate void ControlObjectListChangedDelegate();
        public static event ControlObjectListChangedDelegate ControlObjectListChangedEvent;

        private const int GUIDS_VEHTYPES = 18;
        /// <summary>
        /// These three GUIDs are fixed identifiers for the materials SetDatabase makes sure exist.
        /// Because the values are constant, a lookup by GUID finds the same material in any
        /// database, and a repeated SetDatabase call does not add a second copy.
        /// </summary>
        private System.Guid WellKnownMaterialCostGuid = new Guid("06A9AB31-E0C3-4883-88C1-0FF533732541");
        private System.Guid WellKnownNormalCementGuid = new Guid("D0A048FE-B25A-4612-BE1E-656514741256");
        private System.Guid WellKnownFiberCementGuid = new Guid("C6130DA6-FFCA-4731-B2A9-4BC5A8C4C9D8");
        private object dbLock = new object();
        public int MinimumAllowedVersion = -1;
        public int MaximumAllowedDatabaseVersion = -1;

        #region Data Members
        private string ConnectionString;
        public GlobalBoulderData GlobalBoulder;
        public History OpenSimulation;
        public Color BackgroundColor = Color.White;
        public Color FrameBackgroundColor = Color.FromArgb(237, 238, 239);
        public DebugInfo Debug;

        private Dictionary<string, int> DatabaseVersions = new Dictionary<string, int>();
        /// <summary>
        /// SetDatabase sets this to the executing assembly's file location. It stays empty when
        /// RegistryRoot is null or when the registry write throws before the assignment.
        /// </summary>
        private string ServerPath = "";
        /// <summary>
        /// Holds the name returned by GetAccessDatabaseInfo. It is null when no provider was found
        /// or when the lookup threw NotImplementedException.
        /// </summary>
        private string DatabaseProvider;
        private DatabaseUpdateInfo DatabaseUpdateInformation;
        private int DBversion = 75;
        private int ConnectionCount;
        /// <summary>
        /// Init loads this from the registry, and SetDatabase replaces it only when Initialize
        /// succeeds. UnloadDatabase sets it to null.
        /// </summary>
        private DatabaseSettings DBSettings;
        private DbProviderFactory DbFactory;
        /// <summary>
        /// Dispose releases this connection, and RemoveData reads the table schema through it.
        /// </summary>
        private DbConnection dataConnection = null;
        private bool roundedCorners = true;

        private ReportType ReportType;
        #endregion

        #region Constructor
        /// <summary>
        /// Only one DataStorage may exist: a second construction throws while m_Instance is already
        /// set. The instance is registered before Init runs, so it stays registered even if Init
        /// throws. log is assigned only after Init returns, so it is not yet set while Init runs.
        /// </summary>
        public DataStorage()
        {
            if (m_Instance != null)
            {
                throw new Exception("En instans finns redan!");
            }
            m_Instance = this;
            // The handler is added before Init, so any assembly resolution needed during database
            // initialization already reaches CurrentDomain_AssemblyResolve.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            Init();
            log = log4net.LogManager.GetLogger(typeof(DataStorage));
        }

        /// <summary>
        /// Startup logic. If the registry is configured for Access and no Access provider was
        /// found, it throws. If a provider was found, it may log it at start-up. Then, only when
        /// InitialDataBase has no database, it loads the registry settings; it stops there if the
        /// type is None, and otherwise calls Initialize after Connect returns a connection.
        /// </summary>
        private void Init()
        {
            string dbProvider = null;
            // GetAccessDatabaseInfo yields a provider name or null. If it throws
            // NotImplementedException, dbProvider stays null and startup goes on to the settings
            // check.
            try { dbProvider = GetAccessDatabaseInfo(); } catch (NotImplementedException) { } // Mono has no OleDbEnumerator
            // A missing provider is fatal only when the configured type is Access. Other database
            // types start without one.
            if (dbProvider == null && LoadDatabaseSettings(RegistryRoot).DatabaseType == DatabaseSettings.DatabaseTypeEnum.Access)
            {
                // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one. The message
                // therefore asks for the engine bitness of the running process; for example, a
                // 64-bit process gets "64 bit".
                throw new Exception(string.Format("No database provider is found. This instance requires a {0} bit version of the Access Database Engine installed.", IntPtr.Size == 4 ? 32 : 64));
            }
            else if (dbProvider != null)
            {
                // Logging needs a Logger, a debug level other than NoDebug, and the StartUp flag
                // set. DebugLevel is tested as a bit mask, so StartUp can be combined with other
                // flags.
                if (Logger != null && DebugLevel != DebugLevelEnum.NoDebug)
                {
                    if ((DebugLevel & DebugLevelEnum.StartUp) != 0)
                    {
                        Logger.InfoFormat("Access database provider found:{0}", dbProvider);
                    }
                }
            }
            // This is stored even when null, which happens when a non-Access database is
            // configured on a machine with no Access engine.
            this.DatabaseProvider = dbProvider;
            string error;

            // The registry settings are used only when InitialDataBase has no database assigned.
            if (DataStorage.InitialDataBase.DataBase == null)
            {
                DBSettings = LoadDatabaseSettings(RegistryRoot);
                // With no database configured, DBSettings keeps the loaded settings, but Connect
                // and Initialize are not called.
                if (DBSettings.DatabaseType == DatabaseSettings.DatabaseTypeEnum.None)    //no database configured
                {
                    return;
                }
                if (Connect(DatabaseSettings.Empty) != null)
                {
                    Initialize(DBSettings, true, out error);
                }
            }
        }

        /// <summary>
        /// Closes the connection only if it is open, then disposes it and sets the field to null. A
        /// second Dispose call therefore does nothing.
        /// </summary>
        public void Dispose()
        {
            if (dataConnection != null)
            {
                if (dataConnection.State == ConnectionState.Open)
                {
                    dataConnection.Close();
                }
                dataConnection.Dispose();
                dataConnection = null;
            }
        }
        #endregion

        #region ISimStat members
        public void ApplyStartState(StartStateSettings startState)
        {
        }
        #endregion

        /// <summary>
        /// Kill the database
        /// </summary>
        public void UnloadDatabase()
        {
            // The models are cleared before the settings are dropped. Initialized stays false and
            // DBSettings stays null until a later SetDatabase call succeeds.
            SimulationModelManager.ClearAll();
            Initialized = false;
            DBSettings = null;
        }

        /// <summary>
        /// Resets Initialized and runs Initialize, keeping dbSettings as the current settings only
        /// on success. The follow-up work is gated on the Initialized flag, not on Initialize's
        /// return value. That work adds any missing well-known materials, saves the materials only
        /// if one was added, restores a backed-up layout and writes the server path to the
        /// registry. Returns Initialized, except that it returns false early when saving the added
        /// materials fails.
        /// </summary>
        public bool SetDatabase(DatabaseSettings dbSettings, bool fullInitialization, out string error)
        {
            Initialized = false;
            // error collects Initialize's message. The SaveGlobal call below overwrites it through
            // its own out parameter.
            error = "";
            string errMsg;
            if (!Initialize(dbSettings, fullInitialization, out errMsg))
            {
                error += errMsg;
            }
            else
            {
                DBSettings = dbSettings;
            }

            if (Initialized)
            {
                bool changed = false;
                MaterialInfo matInfo = null;
                // Each material is created only when FindMaterial returns null for its GUID. The
                // changed flag records whether anything was added and so needs saving.
                matInfo = ModelDataHolder.DefinedMaterials.FindMaterial(WellKnownMaterialCostGuid);
                if (matInfo == null)
                {
                    matInfo = new MaterialInfo(WellKnownMaterialCostGuid, MaterialInfo.MaterialType.MaterialCostPerMeter);
                    matInfo.Name = DataStorageResource.Material_StandardMaterialCost_Name;
                    changed = true;
                    ModelDataHolder.DefinedMaterials.Add(matInfo);
                    ModelDataHolder.DefinedMaterials = ModelDataHolder.DefinedMaterials;
                }

                matInfo = ModelDataHolder.DefinedMaterials.FindMaterial(WellKnownNormalCementGuid);
                if (matInfo == null)
                {
                    matInfo = new MaterialInfo(WellKnownNormalCementGuid, MaterialInfo.MaterialType.Cement);
                    matInfo.Name = DataStorageResource.Material_StandardNormalCement_Name;
                    ModelDataHolder.DefinedMaterials.Add(matInfo);
                    changed = true;
                }

                matInfo = ModelDataHolder.DefinedMaterials.FindMaterial(WellKnownFiberCementGuid);
                if (matInfo == null)
                {
                    matInfo = new MaterialInfo(WellKnownFiberCementGuid, MaterialInfo.MaterialType.Cement);
                    matInfo.Name = DataStorageResource.Material_StandardFiberCement_Name;
                    ModelDataHolder.DefinedMaterials.Add(matInfo);
                    changed = true;
                }

                if (changed)
                {
                    // Only the material globals are saved. On failure the method returns false
                    // with the SaveGlobal message prefixed, and it skips the layout restore and
                    // the registry update.
                    if (!Instance.SaveGlobal(GlobalsDataEnum.Material, out error, null))
                    {
                        error = "Error when initializing database materials: " + error;
                        return false;
                    }
                }

                RestoreBackupedLayout(0, -2);

                Assembly assembly = null;
                try
                {
                    // Registry work is skipped when RegistryRoot is null. CreateSubKey opens or
                    // creates the key under HKEY_LOCAL_MACHINE, which usually needs write access
                    // there. Any exception is logged with event id 9001 and printed, but it does
                    // not change the return value.
                    if (RegistryRoot != null)
                    {
                        assembly = Assembly.GetCallingAssembly();

                        RegistryKey subKey = Registry.LocalMachine.CreateSubKey(RegistryRoot);
                        // The stored path is the location of the assembly that contains this code.
                        // The same path is cached in ServerPath.
                        assembly = Assembly.GetExecutingAssembly();
                        subKey.SetValue("Server Path", assembly.Location);

                        this.ServerPath = assembly.Location;
                    }
                }
                catch (Exception ex)
                {
                    WriteApplicationLog("Error in datastorage init:" + ex.Message, EventLogEntryType.Error, 9001, 1, null, ex);
                    Console.WriteLine(ex.Message);
                }
            }

            return Initialized;
        }

        /// <summary>
        /// Deletes every row stored for the saved simulation hist.SaveID. It first reads
        /// SavedInVersion from the History row. Saves at version 332 or later then go through a
        /// per-layout cascade that deletes child rows before their parents, because the subqueries
        /// that find children by object, plan, cycle or section need the parent rows to still
        /// exist. Every save then gets a sweep that deletes rows by SaveID from every table in the
        /// schema. Last, the History row itself is deleted.
        /// </summary>
        public void RemoveData(History hist)
        {
            DbConnection connection = null;

            try
            {
                connection = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);
                DbCommand command = null;
                DataSet tempSet = new DataSet();
                DbDataAdapter adapter = null;
                // This stays 0 when the lookup throws or the column is NULL. Such a save then gets
                // only the schema sweep.
                int savedInVersion = 0;
                string sql = "";
                int layoutId = -1;
                int i;
                DataRow history;

                // Any failure here is ignored, including a missing History row, where Rows[0]
                // throws on the empty row collection.
                try
                {
                    adapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT SavedInVersion FROM {0} WHERE ID = {1}",
                        DBTables.HistoryTable, hist.SaveID), connection);

                    adapter.Fill(tempSet);
                    history = tempSet.Tables[0].Rows[0];
                    if (history["SavedInVersion"] != System.DBNull.Value)
                    {
                        savedInVersion = Convert.ToInt32(history["SavedInVersion"]);
                    }
                }
                catch
                { }

                // Example: a save with SavedInVersion 331 skips the layout cascade, while a save
                // with 332 runs it.
                if (savedInVersion >= 332)
                {
                    tempSet.Clear();
                    adapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT ID FROM {0} WHERE SaveID = {1}",
                        DBTables.LayoutTable, hist.SaveID), connection);

                    adapter.Fill(tempSet);
                    layoutId = -1;
                    // Each pass handles one layout row of the save. Every delete in the loop body
                    // is keyed on layoutId, on hist.SaveID, or on both.
                    for (i = 0; i < tempSet.Tables[0].Rows.Count; i++)
                    {
                        layoutId = Convert.ToInt32(tempSet.Tables[0].Rows[i]["ID"]);

                        // Date statistics whose MasterID is the layout id itself are deleted
                        // first.
                        sql = string.Format("DELETE FROM {0} WHERE MasterID = {1} AND SaveID = {2}", DBTables.DateStatisticsTable, layoutId, hist.SaveID);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        // IDs, vertices and lines point straight at the layout through their
                        // Layout column.
                        sql = string.Format("DELETE FROM {0} WHERE Layout = {1}", DBTables.IDTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE Layout = {1}", DBTables.VerticesTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE Layout = {1}", DBTables.LinesTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        // From here on, the object-owned tables are cleared, each one reached
                        // through ObjectsTable rows with this Layout. ObjectsTable itself is not
                        // deleted until all of them are gone.
                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.FacesTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.ObjectLinesTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();


                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.ObjectVerticesTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.LoadingBayTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.BackfillRecipientTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.BackfillPlantTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.ProductionLocTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.TTPTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.CrusherTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        // Shotcrete rows are matched through the objects' LocID column, not their
                        // ID.
                        sql = string.Format("DELETE FROM {0} WHERE MasterID IN (SELECT LocID FROM {1} WHERE Layout = {2})", DBTables.ShotcreteTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.CementStationTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        // Plan data is deleted bottom-up. Production rows are reached through the
                        // periods, so they go before PlanDataPeriodsTable. PlanDataTable goes
                        // last, because every inner SELECT here walks back through it and
                        // ObjectsTable.
                        sql = string.Format("DELETE FROM {0} WHERE PlanID IN (SELECT ID FROM {1} WHERE ObjectID IN (SELECT ID FROM {2} WHERE Layout = {3}))", DBTables.PlanDataRockTable,
                            DBTables.PlanDataTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE PeriodID IN (SELECT ID FROM {1} WHERE PlanID IN (SELECT ID FROM {2} WHERE ObjectID IN (SELECT ID FROM {3} WHERE Layout = {4})))", DBTables.PlanDataProductionTable,
                            DBTables.PlanDataPeriodsTable, DBTables.PlanDataTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE PlanID IN (SELECT ID FROM {1} WHERE ObjectID IN (SELECT ID FROM {2} WHERE Layout = {3}))", DBTables.PlanDataPeriodsTable,
                            DBTables.PlanDataTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE PlanID IN (SELECT ID FROM {1} WHERE ObjectID IN (SELECT ID FROM {2} WHERE Layout = {3}))", DBTables.PlanDataPeriodsToRunTable,
                            DBTables.PlanDataTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE PlanID IN (SELECT ID FROM {1} WHERE ObjectID IN (SELECT ID FROM {2} WHERE Layout = {3}))", DBTables.PlanDataExceptionsTable,
                            DBTables.PlanDataTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.PlanDataTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.ObjectTimesTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.TotalHauledForObjectsTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.LTStatFillgradeTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.LTStatLocLoadInfoTable, DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        // ObjectsTable is deleted only after every earlier subquery in this pass
                        // has read it.
                        sql = string.Format("DELETE FROM {0} WHERE Layout = {1}", DBTables.ObjectsTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        // Activity data is keyed on the save rather than the layout. The order is
                        // LT info, LT main info, activity times, then activities, then cycles,
                        // since each subquery goes through ActivitiesTable and ActivityCycleTable.
                        // With several layouts, later passes find nothing left to delete.
                        sql = string.Format("DELETE FROM {0} WHERE ActivityID IN (SELECT ID FROM {1} WHERE CycleID IN (SELECT ID FROM {2} WHERE SaveID = {3}))", DBTables.LTInfoTable,
                            DBTables.ActivitiesTable, DBTables.ActivityCycleTable, hist.SaveID);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ActivityID IN (SELECT ID FROM {1} WHERE CycleID IN (SELECT ID FROM {2} WHERE SaveID = {3}))", DBTables.LTInfoMainTable,
                            DBTables.ActivitiesTable, DBTables.ActivityCycleTable, hist.SaveID);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE ActivityID IN (SELECT ID FROM {1} WHERE CycleID IN (SELECT ID FROM {2} WHERE SaveID = {3}))", DBTables.ActivityTimesTable,
                            DBTables.ActivitiesTable, DBTables.ActivityCycleTable, hist.SaveID);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE CycleID IN (SELECT ID FROM {1} WHERE SaveID = {2})", DBTables.ActivitiesTable,
                            DBTables.ActivityCycleTable, hist.SaveID);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE SaveID = {1}", DBTables.ActivityCycleTable, hist.SaveID);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        // Section-owned rows follow. Shotcrete and statistics rows match
                        // SectionTable.SectionID, while results, lengths done and hauled totals
                        // match SectionTable.ID. SectionTable itself is deleted at the end of the
                        // pass.
                        sql = string.Format("DELETE FROM {0} WHERE MasterID IN (SELECT SectionID FROM {1} WHERE Layout = {2})", DBTables.ShotcreteTable,
                            DBTables.SectionTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE SaveID = {1} AND MasterID IN (SELECT SectionID FROM {2} WHERE Layout = {3})", DBTables.DateStatisticsTable,
                            hist.SaveID, DBTables.SectionTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE SaveID = {1} AND MasterID IN (SELECT SectionID FROM {2} WHERE Layout = {3})", DBTables.WaitStatisticsTable,
                            hist.SaveID, DBTables.SectionTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE SectionID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.SectionResultsTable,
                            DBTables.SectionTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE SectionID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.LengthDoneTable,
                            DBTables.SectionTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        // Performers are found through SequenceStatisticsTable, so they must be
                        // deleted before that table.
                        sql = string.Format("DELETE FROM {0} WHERE SequenceID IN (SELECT ID FROM {1} WHERE SaveID = {2})", DBTables.PerformersTable,
                            DBTables.SequenceStatisticsTable, hist.SaveID);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE SaveID = {1}", DBTables.SequenceStatisticsTable, hist.SaveID);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE SectionID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.TotalHauledForSectionsTable,
                            DBTables.SectionTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE SaveID = {1}", DBTables.AmountPerPeriodTable, hist.SaveID);
                        command = connection.CreateCommand();
                        command.CommandText = sql;

                        command.ExecuteNonQuery();

                        sql = string.Format("DELETE FROM {0} WHERE Layout = {1}", DBTables.SectionTable, layoutId);
                        command = connection.CreateCommand();
                        command.CommandText = sql;
                        command.ExecuteNonQuery();
                    }

                    // After all layouts are done, the layout rows of the save are deleted. Their
                    // ids were already read into tempSet before the loop started.
                    sql = string.Format("DELETE FROM {0} WHERE SaveID = {1}", DBTables.LayoutTable, hist.SaveID);
                    command = connection.CreateCommand();
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }

                // The sweep runs for every save, whatever its version. It takes every table listed
                // in the schema from dataConnection and deletes by SaveID. A DELETE on a table
                // without a SaveID column throws; that error is printed and the sweep moves on to
                // the next table.
                DataTable schema = dataConnection.GetSchema("Tables");
                string tableName = "";
                string cmdText = "";

                foreach (DataRow row in schema.Rows)
                {
                    try
                    {
                        tableName = (string)row["TABLE_NAME"];
                        cmdText = string.Format("DELETE FROM {0} WHERE SaveID = {1}", tableName, hist.SaveID);
                        command = connection.CreateCommand();
                        command.CommandText = cmdText;
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
                // The History row is deleted last, reusing the last command object created above.
                cmdText = string.Format("DELETE FROM History WHERE ID = {0}", hist.SaveID);
                command.CommandText = cmdText;
                command.ExecuteNonQuery();
                CloseDatabaseConnection(connection);
            }
            catch (Exception)
            {
                CloseDatabaseConnection(connection);
            }
        }

        #region UserData
        /// <summary>
        /// Upserts one ViewSettings row keyed by saveID and orderID. It fills any existing row,
        /// adds a new row if none matched, sets the key columns and ViewData, and then Update
        /// writes the row. ViewData holds the whole saveData array as converted by
        /// ConvertToBinaryString. Any failure, including a null saveData when its Length is read,
        /// is swallowed after the connection is closed.
        /// </summary>
        public void SaveUserData(int saveID, byte[] saveData, int orderID)
        {
            DbConnection connection = null;

            try
            {
                connection = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);
                DataSet data = new DataSet();
                DataRow row;
                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM ViewSettings WHERE SaveID={0} AND OrderID = {1}",
                    saveID, orderID), connection);

                // The builder is attached before Update, which needs insert and update commands
                // generated for the changed row. RowUpdated is hooked to this adapter and
                // connection through DatabaseFactory.
                DatabaseFactory.CreateCommandBuilder(adapter);
                DatabaseFactory.AttachEvent(adapter, new DatabaseFactory.RowUpdatedDelegate(RowUpdated), connection);

                adapter.Fill(data);

                // If no row matched, a new row is added and Update inserts it. Otherwise the first
                // matching row is edited and Update writes it back.
                if (data.Tables[0].Rows.Count == 0)
                {
                    row = data.Tables[0].NewRow();
                    data.Tables[0].Rows.Add(row);
                }
                else
                    row = data.Tables[0].Rows[0];

                // The key columns are set even on an existing row, so a newly added row gets the
                // same keys the query filtered on.
                row["SaveID"] = saveID;
                row["OrderID"] = orderID;
                string binaryString = ConvertToBinaryString(saveData, 0, saveData.Length);
                row["ViewData"] = binaryString;

                adapter.Update(data);
                CloseDatabaseConnection(connection);
            }
            catch (Exception)
            {
                CloseDatabaseConnection(connection);
            }
        }

        /// <summary>
        /// Reads ViewData from the first matching ViewSettings row and converts it back into bytes.
        /// It returns null when no row matches or when any step throws.
        /// </summary>
        public byte[] LoadUserData(int saveID, int orderID)
        {
            DbConnection connection = null;
            byte[] data = null;

            try
            {
                connection = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

                DataSet currentData = new DataSet();
                DataRow row = null;
                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM ViewSettings WHERE SaveID = {0} AND OrderID = {1}",
                    saveID, orderID), connection);

                adapter.Fill(currentData);

                if (currentData.Tables[0].Rows.Count > 0)
                {
                    row = currentData.Tables[0].Rows[0];
                    // Convert.ToString turns a NULL ViewData into an empty string, so a row with
                    // NULL data yields a zero-length array rather than null.
                    string strData = Convert.ToString(row["ViewData"]);
                    // The buffer is sized to the stored string's character count.
                    // ConvertToMemoryStream fills that whole length starting at position 0.
                    data = new byte[strData.Length];
                    ConvertToMemoryStream(strData, 0, data.Length, data);
                }
                CloseDatabaseConnection(connection);
            }
            catch (Exception)
            {
                CloseDatabaseConnection(connection);
            }

            return data;
        }

        /// <summary>
        /// Performs the same upsert as the ViewSettings overload, but on UserData, keyed by saveID,
        /// moduleId and dataId.
        /// </summary>
        public void SaveUserData(int saveID, string moduleId, string dataId, byte[] data)
        {
            DbConnection connection = null;

            try
            {
                connection = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);
                DataSet dbData = new DataSet();
                DataRow row;
                // Single quotes in the ids are doubled so they can sit inside SQL string literals;
                // for example, a'b becomes 'a''b'. A null id is searched for as an empty string.
                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM UserData WHERE SaveID={0} AND ModuleId = '{1}' and DataId = '{2}'",
                    saveID, (moduleId ?? string.Empty).Replace("'", "''"), (dataId ?? string.Empty).Replace("'", "''")), connection);

                DatabaseFactory.CreateCommandBuilder(adapter);
                DatabaseFactory.AttachEvent(adapter, new DatabaseFactory.RowUpdatedDelegate(RowUpdated), connection);

                adapter.Fill(dbData);

                if (dbData.Tables[0].Rows.Count == 0)
                {
                    row = dbData.Tables[0].NewRow();
                    dbData.Tables[0].Rows.Add(row);
                }
                else
                    row = dbData.Tables[0].Rows[0];

                row["SaveID"] = saveID;
                row["ModuleId"] = moduleId;
                row["DataId"] = dataId;
                // The data goes through the same ConvertToBinaryString conversion as ViewData. A
                // null data array throws when Length is read, and the catch below swallows it
                // after closing the connection.
                string binaryString = ConvertToBinaryString(data, 0, data.Length);
                row["Data"] = binaryString;

                adapter.Update(dbData);
                CloseDatabaseConnection(connection);
            }
            catch (Exception)
            {
                CloseDatabaseConnection(connection);
            }
        }

        #endregion
    }
}
