/*
 * Opens and validates database connections, creates or upgrades the database schema, and holds a
 * few model helpers. ConnectWithErrorReport builds a provider-specific connection string from
 * DatabaseSettings. For the Default type it caches one shared connection in dataConnection; for
 * any other type it builds a separate connection that is opened once as a test, closed and
 * returned. Initialize checks the Access file's permissions and read-only flag, then calls
 * CheckDBVersion, which creates SysDBInfo if needed and applies numbered UPD_nnn.sql scripts
 * through ExecuteFile, running data migrations after some steps. OpenDatabaseConnection and
 * CloseDatabaseConnection share ConnectionCount under dbLock, so nested callers open the
 * connection once and close it when the last one finishes.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows.Forms;

using System.Diagnostics;
using System.ServiceModel;

using System.Resources;
using System.Reflection;

using System.Threading;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

using Microsoft.Win32;

using Framework.Serialization;
using SyvoLia.Baseclasses;
using log4net;

using System.Runtime.Serialization;


namespace SimDataStorage
{
    public partial class DataStorage : ISimStat, IDisposable
    {
        // Give a string with database type and a path to a database, and try a connection
        public DbConnection ConnectWithErrorReport(DatabaseSettings db, bool test, out string error)
        {
            // error stays null on every path that succeeds, including the early return of the
            // cached connection, so callers can test it for null or empty.
            error = null;
            DatabaseSettings use_db = db;
            // For the Default type, the stored DBSettings supply the real type, server and
            // database, while db itself still decides below whether the shared connection is
            // built.
            if (db.DatabaseType == DatabaseSettings.DatabaseTypeEnum.Default)
            {
                use_db = DBSettings;
            }
            // Only create one connection at a time
            if (db.DatabaseType == DatabaseSettings.DatabaseTypeEnum.Default && dataConnection!=null)
                return dataConnection;

            // factory stays null for any type other than Access, MsSQL or MySQL, which skips the
            // whole connect block and goes straight to the final null check.
            DbProviderFactory factory = null;
            string user_id = "";
            string connString = "";
            switch (use_db.DatabaseType)
            {
                case DatabaseSettings.DatabaseTypeEnum.Access:
                    factory = DatabaseFactory.CreateDatabase("System.Data.OleDb");
                    string src = "Data Source=" + use_db.DataBase + ";";
                    user_id = "User ID=Admin;";
                    // The {0} placeholder takes DatabaseProvider; the user is fixed as Admin with
                    // an empty password, and Mode=Share Deny None lets other processes open the
                    // same file.
                    connString = String.Format("Provider={0};Password=;" + 
                        user_id +
                        src + 
                        "Mode=Share Deny None;Extended Properties='';Jet OLEDB:System database='';Jet OLEDB:Registry Path='';Jet OLEDB:Database Password='';Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password='';Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False", DatabaseProvider);
                    break;
                case DatabaseSettings.DatabaseTypeEnum.MsSQL:
                    // Credentials and Trusted_Connection are both always written;
                    // TrustedConnection maps to "True" only when it equals true, otherwise to
                    // "False".
                    connString = String.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};Trusted_Connection={4};",
                                                use_db.Server, use_db.DataBase, use_db.User, use_db.Pwd, use_db.TrustedConnection == true ? "True" : "False");
                    factory = DatabaseFactory.CreateDatabase("System.Data.SqlClient");
                    break;
                case DatabaseSettings.DatabaseTypeEnum.MySQL:
                    // Connect Timeout=30 limits each connection attempt to 30 seconds.
                    connString = String.Format("Server={0};Database={1};Uid={2};Pwd={3};Connect Timeout=30;", use_db.Server, use_db.DataBase,
                                                                                                           use_db.User, use_db.Pwd);
                    factory = DatabaseFactory.CreateDatabase("MySql.Data.MySqlClient");
                    break;
            }

            // Use factory and connect
            if (factory != null)
            {
                // Non-default settings get their own connection, opened only to prove it works;
                // dataConnection, DbFactory and ConnectionString are left untouched on this path.
                if (db.DatabaseType != DatabaseSettings.DatabaseTypeEnum.Default)
                {
                    DbConnection ret =  factory.CreateConnection();
                    ret.ConnectionString = connString;
                    try
                    {
                        ret.Open();
                    }
                    catch (Exception e)
                    {
                        // The provider's message goes back through error and ret becomes null, so
                        // a failed test returns null rather than a half-made connection.
                        error = e.Message;
                        WriteApplicationLog(string.Format("Error when open database:{0}", use_db.DataBase), EventLogEntryType.Error, 9001, 1, null, e);
                        if (ret.State == System.Data.ConnectionState.Open)
                            ret.Close();
                        ret = null;
                    }

                    // On success the connection is returned closed, so the caller must open it
                    // before running commands.
                    if(ret!=null)
                        ret.Close();

                    return ret;
                }
                else
                {

                    // A test connect keeps the previous DbFactory, but it still replaces
                    // dataConnection and ConnectionString below.
                    if(!test)
                         DbFactory = factory;

                    // The shared connection is stored before opening, so a later Default request
                    // gets it through the early return instead of building a new one.
                    dataConnection = factory.CreateConnection();
                    dataConnection.ConnectionString = connString;
                    ConnectionString = connString;
 
                    try
                    {
                        // The open is only a validation; the connection is closed again after the
                        // catch blocks, and users reopen it through OpenDatabaseConnection.
                        dataConnection.Open();
                    }
                    catch (InvalidOperationException e)
                    {
                        // InvalidOperationException from Open is reported as a database engine
                        // mismatch, with install guidance, both in the log and in error.
                        WriteApplicationLog(string.Format("Error when open database. " +
                            "This is probably due to that your installed Access database engine is of the worng version or bit-version.\n" +
                            "Install the Access database engine with the same bit-version as SyvoLia from the requirements package and try again.\n" +
                            "Internal error:{0}!", e.Message), EventLogEntryType.Error, 9001, 1, null, e);
                        if (dataConnection.State == System.Data.ConnectionState.Open)
                            dataConnection.Close();
                        dataConnection = null;

                        error = "Error when opening database. " +
                            "This is probably due to that your installed Access database engine is of the worng version or bit-version.\n" +
                            "Install the Access database engine with the same bit-version as SyvoLia from the requirements package and try again.\n" +
                            "Internal error:" + e.Message;
                    }
                    catch (Exception e)
                    {
                        // Any other failure also clears dataConnection, so the next Default
                        // request tries a fresh connection instead of returning a broken one.
                        WriteApplicationLog(string.Format("Error when open database:{0}!", e.Message), EventLogEntryType.Error, 9001, 1, null, e);
                        if (dataConnection.State == System.Data.ConnectionState.Open)
                            dataConnection.Close();
                        dataConnection = null;
                        error = e.Message;
                    }

                    if(dataConnection!=null)
                        dataConnection.Close();
                }
            }
            // This point is reached only on the Default path or when no factory matched, since the
            // non-default path always returns above.
            if (dataConnection == null)
            {
                // The password text is masked before logging. For example, Pwd "abc" turns
                // "Password=abc;" into "Password=***;". Every occurrence of that text is replaced,
                // and a null or empty Pwd leaves the string as it is.
                string loggedConnString = string.IsNullOrEmpty(use_db.Pwd) ? connString : connString.Replace(use_db.Pwd, "***");
                WriteApplicationLog(string.Format("Data connection is wrong. Connection string:{0}. Database type = {1}", 
                                       loggedConnString, use_db.DatabaseType), EventLogEntryType.Error, 9001, 1, null, null);
            }

            // Returns the shared connection in a closed state, or null if it could not be opened.
            return dataConnection;
        }

        #region Vehicle
        /// <summary>
        /// Maps a vehicle type to a new vehicle object with the given id, Name and Type. For
        /// Drillrig, BoltDriller, CableBolter and LongHole, the static
        /// VehicleList.UseAdvancedVehicles flag picks the Advanced subclass; every other listed
        /// type has one fixed class.
        /// </summary>
        public static MineVehicle CreateVehicle(MineVehicle.VehicleTypeEnum type, string name, Guid id)
        {
            switch (type)
            {
                case MineVehicle.VehicleTypeEnum.Drillrig:
                    if (SyvoLia.Baseclasses.VehicleList.UseAdvancedVehicles)
                        return new AdvancedDrillrigVehicle(false, id) { Name = name, Type = type };
                    else
                        return new DrillrigVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.Loader4Blast:
                    return new Load4BlastVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.ShotCrete:
                    return new ShotcreteVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.Concrete:
                    return new ConcreteVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.BoltDriller:
                    if (SyvoLia.Baseclasses.VehicleList.UseAdvancedVehicles)
                        return new AdvancedBoltVehicle(false, id) { Name = name, Type = type };
                    else
                        return new BoltVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.CableBolter:
                    if (SyvoLia.Baseclasses.VehicleList.UseAdvancedVehicles)
                        return new AdvancedCableBoltVehicle(false, id) { Name = name, Type = type };
                    else
                        return new CableBoltVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.Scaler:
                    return new ScalerVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.Loader:
                    return new LoaderVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.Truck:
                    return new TruckVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.Train:
                    return new TrainVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.WaterVehicle:
                    return new WaterVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.Other:
                    return new OtherVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.LongHole:
                    if (SyvoLia.Baseclasses.VehicleList.UseAdvancedVehicles)
                        return new AdvancedLongHoleVehicle(false, id) { Name = name, Type = type };
                    else
                        return new LongHoleVehicle(false, id) { Name = name, Type = type };
                 case MineVehicle.VehicleTypeEnum.MultiFunctional:
                    return new MultiFunctionalVehicle(false, id) { Name = name, Type = type };
                case MineVehicle.VehicleTypeEnum.ContinuousMiner:
                    return new ContinuousMinerVehicle(false, id) { Name = name, Type = type };
                 default:
                    // Any enum value without a case above throws, so callers must handle the
                    // exception for types they can't create.
                    throw new Exception("The new vehicle dialog box doesn't support the specified type!");
            }

        }
        #endregion 

        #region Database
        //Test the database connection
        public bool TestDatabaseConnection(DatabaseSettings dbs, out string error)
        {
            // error is overwritten by the out parameter of ConnectWithErrorReport.
            error = "";
            // An empty or null error means the connection opened.
            ConnectWithErrorReport(dbs, true, out error);
            // With Default settings and an existing shared connection, the call returns early with
            // a null error, so the result is true without opening anything.
            return string.IsNullOrEmpty(error);
        }


        /// <summary>
        /// Writes one tab-separated line per segment of every section in the layout, with nothing
        /// written when Layout is null. The columns are segment name, section ID, segment ID,
        /// enabled (the negation of Disabled), MetersDoneAtStart, start activity index and progress
        /// (0 each when StartInfo is null), and RockPropertyGUID. That GUID is written only when
        /// bit 1 of OverridedPropertiesInSegment is set: flags 3 writes it, flags 2 writes
        /// Guid.Empty.
        /// </summary>
        public void ExportCurrentState(SyvoLia.Baseclasses.ModelDataHolder modelData, string file)
        {
            if (modelData.Layout != null)
            {
                int i;
                int j;
                System.IO.StreamWriter fStream = null;
                try
                {
                    // StreamWriter creates or overwrites the file. Errors are only logged, so the
                    // caller gets no sign that the export failed.
                    fStream = new System.IO.StreamWriter(file);
                    List<SectionData> sectionList = modelData.Layout.GetSectionList();
                    List<SectionData> segmentList = null;
                    SectionData segment = null;
                    for (i = 0; i < sectionList.Count; i++)
                    {
                        segmentList = sectionList[i].GetSegmentList();
                        for (j = 0; j < segmentList.Count; j++)
                        {
                            segment = segmentList[j];
                            string line = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", segment.Name, sectionList[i].ID, segment.ID,
                                            !segment.Disabled, segment.MetersDoneAtStart, segment.StartInfo == null ? 0 : segment.StartInfo.ActivityIndex,
                                            segment.StartInfo != null ? segment.StartInfo.ActivityProgress : 0,
                                            (segment.OverridedPropertiesInSegment & 1) == 1 ? segment.RockPropertyGUID : Guid.Empty);
                            fStream.WriteLine(line);
                        }
                    }
                    // Closing flushes the buffered lines to disk.
                    fStream.Close();
                }
                catch (Exception ex)
                {
                    DataStorage.Logger.ErrorFormat("Error at export current state:{0}", ex.Message);
                    if(fStream!=null)
                        fStream.Close();
                }
            }
            
        }

        /// <summary>
        /// All deleted records/objects will take up memory and some time when opened. Using CompactAccessDB will remove this data and make the database smaller and faster 
        /// to open. This function will try to decrease size and memory for the database. Only for Access databases.
        /// </summary>
        /// <returns></returns>
        public bool CompactAccessDB(string mdwfilename, out string error)
        {
            error = "";
            string tmpName = null;
            
            try
            {
                // A shared connection must exist, but compaction reads the file named in
                // DBSettings.DataBase rather than using that connection.
                if (dataConnection != null)
                {
                    // Setup temporary filename to use as new compacted database
                    tmpName = System.IO.Path.GetTempFileName();
                    // GetTempFileName creates an empty file. Deleting it keeps a unique name while
                    // leaving the file for the compaction to create.
                    System.IO.File.Delete(tmpName);
                    string connStr = dataConnection.ConnectionString;
                    // The connection's own string is replaced; the source is DBSettings.DataBase
                    // opened with the ACE 12.0 provider.
                    connStr = String.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};", DBSettings.DataBase);
                    // Create object...
                    object obj = null;
                    try
                    {
                        // The COM object is created late-bound through its ProgID. A failure is
                        // rethrown with guidance, caught by the outer handler and returned through
                        // error.
                        obj = Activator.CreateInstance(Type.GetTypeFromProgID("JRO.JetEngine"));
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Cannot find database compacter tool in windows. Compact operation aborted!.\nVerify that MDAC is installed. Internal error:" + e.Message);
                    }
                    
                    // Engine Type=5 sets the format of the compacted target file.
                    string toConnect = String.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Jet OLEDB:Engine Type=5", tmpName);
                    
                    object[] oPara = { connStr, toConnect };
                    // CompactDatabase(source, destination) is invoked by reflection because the
                    // COM type is late-bound.
                    obj.GetType().InvokeMember("CompactDatabase", BindingFlags.InvokeMethod, null, obj, oPara);

                    // The compacted copy of DBSettings.DataBase replaces the file at mdwfilename.
                    // If deleting or moving throws, the outer handler removes the temporary file.
                    System.IO.File.Delete(mdwfilename);
                    System.IO.File.Move(tmpName, mdwfilename);
                    // release COM object...
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                    obj = null;
                    // Extra is reset to 0 only after the compacted file has been moved into place.
                    DBSettings.Extra = 0;
                }
                else
                {
                    error = "There is no valie database connection.";
                }
            }
            catch (Exception ex)
            {
                // Cleanup of the temporary file is best effort. When tmpName is still null,
                // File.Exists returns false and nothing is deleted.
                if (System.IO.File.Exists(tmpName))
                    try
                    {
                        System.IO.File.Delete(tmpName);
                    }
                    catch
                    {};
                error += ex.Message;
            }
            // Success means error stayed empty. The no-connection message also makes the result
            // false.
            if (error != "")
                return false;
            return true;
        }

        //Update active state for the faceprofiles in the global list
        public void SetFaceProfileActiveStateInGlobalList(FaceProfileList activeFaceProfiles)
        {
            // A null list means every defined profile becomes active.
            if (activeFaceProfiles == null)
            {
                ModelDataHolder.DefinedFaceProfiles.SetActiveStateForAll(true);
                return;
            }

            // All profiles are first made inactive, then each listed profile found by GUID copies
            // its Active flag. For example, if the global list is A, B, C and the list holds B
            // (active), then only B ends active. Listed GUIDs with no match are ignored.
            ModelDataHolder.DefinedFaceProfiles.SetActiveStateForAll(false);   
            FaceProfile fp = null;
            for (int i = 0; i < activeFaceProfiles.Count; i++)
            {
                fp = ModelDataHolder.DefinedFaceProfiles.FindProfile(activeFaceProfiles[i].GUID);
                if (fp != null)
                    fp.Active = activeFaceProfiles[i].Active;
            }

        }
        #endregion

        #region Private Functions
        private string GetAccessDatabaseInfo()
        {
            // Enumerates the installed OLE DB providers and returns the last SOURCES_NAME starting
            // with "Microsoft.ACE.OLEDB", or null when none matches.
            OleDbEnumerator SQLSource = new OleDbEnumerator();
            DataTable Instances = SQLSource.GetElements();
            string str = null;
            foreach (DataRow row in Instances.Rows)
            {
                foreach (DataColumn item in Instances.Columns)
                {
                    if (item.ColumnName.Contains("SOURCES_NAME"))
                    {
                        if (row[item].ToString().StartsWith("Microsoft.ACE.OLEDB"))
                            str = row[item].ToString();
                    }
                }
            }
            return str;
        }
        
        //Opens the connection. When something is wrong, the return value will be false.
        private bool OpenDatabaseConnection(DbConnection dc)
        {
            try
            {
                // Only the first caller opens dc; nested callers just raise ConnectionCount. Any
                // exception returns false without rethrowing, and most callers here ignore that
                // result.
                lock (dbLock)
                {
                    // The count is raised only once Open has run, so an Open that throws leaves
                    // the count as it was and the next caller opens again.
                    if (ConnectionCount == 0)
                       dc.Open();
                    ConnectionCount++;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        //Close the connection. 
        private void CloseDatabaseConnection(DbConnection dc)
        {
            // dc is closed only when it is open and the decrement reaches zero. For example, two
            // opens give a count of 2: the first close leaves 1 and keeps dc open, and the second
            // closes it. A dc that is already closed leaves the count unchanged.
            lock(dbLock)
            {
                if (dc.State == System.Data.ConnectionState.Open)
                    if(--ConnectionCount == 0)
                        dc.Close();
            }
        }

        //This information is currently not used. Replaced by a version indicator in the model information
        private int GetGlobalDataVersion()
        {
            // Reads DataVersion from the first SysDBInfo row. It returns 0 when the table is
            // empty, the value won't convert, or any step fails.
            DbConnection conn = null;
            int val = 0;
            
            try
            {
                conn = Connect(DatabaseSettings.Empty);
                
                OpenDatabaseConnection(conn);

                DataSet ds = new DataSet();
                DbDataAdapter docDataAdapter = DatabaseFactory.CreateDataAdapter("SELECT DataVersion FROM SysDBInfo", conn);

                docDataAdapter.Fill(ds, "SysDBInfo");
                DbCommandBuilder docCmdabuilder = DatabaseFactory.CreateCommandBuilder(docDataAdapter);
                
                try
                {
                   val = Convert.ToInt32(ds.Tables["SysDBInfo"].Rows[0]["DataVersion"]);
                }
                catch { };

                CloseDatabaseConnection(conn);
            }
            catch 
            {
                CloseDatabaseConnection(conn);
            }

            return val;
        }
        
        //This information is currently not used. Replaced by a version indicator in the model information
        private void SetGlobalDataVersion(short newVersion)
        {
            // Writes newVersion into DataVersion of every SysDBInfo row, since the UPDATE has no
            // WHERE clause. Failures are swallowed after closing the connection.
            DbConnection conn = null;

            try
            {
                conn = Connect(DatabaseSettings.Empty);

                OpenDatabaseConnection(conn);

                DbCommand command = conn.CreateCommand();
                // newVersion is a short, so the formatted SQL text holds only digits and an
                // optional minus sign.
                string cmdStr = String.Format("UPDATE SysDBInfo SET DataVersion = {0}", newVersion);
                command.CommandText = cmdStr;
                command.ExecuteNonQuery();

                CloseDatabaseConnection(conn);
            }
            catch (Exception)
            {
                CloseDatabaseConnection(conn);
            }

        }

        private bool contains(FileSystemRights right, FileSystemAccessRule rule)
        {
            // True only when every bit of right is present in the rule. For example, a rule
            // granting Modify contains the AppendData bit and passes.
            return (right & rule.FileSystemRights) == right;
        }

        private bool Initialize(DatabaseSettings dbSettings, bool fullInitialization,out string error)
        {
            error = "";
            // The full check runs again when the storage is not initialized or the database path
            // changed. Otherwise only the resource set below is reloaded.
            if (!Initialized || DBSettings.DataBase != dbSettings.DataBase)
            {
                DBSettings = dbSettings;
                // Clearing dataConnection makes the next Default connect rebuild the connection
                // from the new DBSettings.
                dataConnection = null;

                if (DBSettings.DatabaseType == DatabaseSettings.DatabaseTypeEnum.Access)
                {
                    // Test database access rights
                    bool storageAccess = false;
                    WindowsIdentity id1 = WindowsIdentity.GetCurrent();
                    
                    if (System.IO.File.Exists(DBSettings.DataBase))
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(DBSettings.DataBase);
                        // Explicit and inherited rules are read as SecurityIdentifier values, so
                        // they compare directly with WindowsIdentity.User and Groups.
                        AuthorizationRuleCollection acl = fileInfo.GetAccessControl().GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));
                        FileSystemAccessRule acc_rule;
                        for (int i = 0; i < acl.Count; i++)
                        {
                            acc_rule = (FileSystemAccessRule)acl[i];
                            // Only Allow rules are considered. Any one rule for the user or one of
                            // its groups that includes AppendData is enough to grant access.
                            if (id1.User.Equals(acc_rule.IdentityReference) || id1.Groups.Contains(acc_rule.IdentityReference))
                            {
                                if (AccessControlType.Allow.Equals(acc_rule.AccessControlType) && contains(FileSystemRights.AppendData, acc_rule))
                                {
                                    storageAccess = true;
                                }
                            }
                        }

                        if (!storageAccess)
                        {
                            string er = "";
                            if (dbSettings.DatabaseType == DatabaseSettings.DatabaseTypeEnum.Access)
                            {
                                // The message names the database path, or a general description
                                // when DataBase is null.
                                er = string.Format(DataStorageResource.Error_DatabaseAccessError_AccessDatabase,dbSettings.DataBase == null ? DataStorageResource.General_DefaultDatabase_Description : dbSettings.DataBase);
                            }
                            else
                            {
                                er = DataStorageResource.Error_DatabaseAccessError_OtherDatabases;
                            }          
                            WriteApplicationLog(er, EventLogEntryType.Error, 2013, 1);
                            error = er; 
                            return false;
                        }
                    }
                    else
                    {
                        
                        string databasename = DBSettings.DataBase;
                        // A null or empty path is shown as a placeholder, so the message never
                        // names a blank database.
                        if (databasename == null || databasename == "")
                            databasename = "<no database defined>";
                        WriteApplicationLog(String.Format("Cannot find database ({0})!", databasename), EventLogEntryType.Error, 2013, 1);
                        error += string.Format("Cannot find database ({0})!\n", databasename);
                        return false;
                    }

                    // The read-only attribute is checked separately, because an ACL grant does not
                    // override it.
                    FileAttributes attr = System.IO.File.GetAttributes(DBSettings.DataBase);

                    if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        error += string.Format("The database file {0} is readonly. Cannot write to database!\n", DBSettings.DataBase);
                        return false;               
                    }
                }

                string error2 = "";
                // DBversion is the version this code expects. When fullInitialization is false, a
                // successful check leaves Initialized unchanged, so the next call checks again.
                if (CheckDBVersion(DBversion, out error2))
                {
                    if (fullInitialization)
                    {
                        // Initialized is set before Simulator.Initialize and LoadGlobal run, the
                        // same order the version-50 migration uses before it loads data.
                        Initialized = true;
                        SyvoLia.Baseclasses.Simulator.Initialize();
                        LoadGlobal();
                    }
                    error2 = null;
                }
                else
                {
                    error += error2;
                    error2 = null;
                    return false;
                }
            }
            // Get the current application.
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            // Get the application's manifest.
            System.Reflection.Assembly myManifest = System.Reflection.Assembly.GetCallingAssembly();

            try
            {
                // Loads the resource set for the current UI culture, falling back to parent
                // cultures. This runs on every call, even when the database was already
                // initialized, and a failure returns false.
                ResourceManager rmAssembly = new ResourceManager("SimDataStorage.DataStorageResource", this.GetType().Assembly);
                LanguageResource = rmAssembly.GetResourceSet(Thread.CurrentThread.CurrentUICulture, true, true);
            }
            catch (Exception ex)
            {
                WriteApplicationLog(string.Format("Initialize:", ex.Message), EventLogEntryType.Error, 2098, 2, null, ex);
                return false;
            }

            return true;
        }

        private bool ExecuteFile(DbConnection conn, string filename, bool allMustBeOK, out string error)
        {
            error = "";
            // A null or missing file is logged and returns false without touching the database.
            if (filename != null && System.IO.File.Exists(filename))
            {
                DbTransaction trans = null;
                DbCommand comm = null;
                string commandstring = null;
                FileInfo fi = null;
                String[] commandend = null;
                bool report_error = true;
                try
                {
                    OpenDatabaseConnection(conn);

                    // Open and read the file
                    fi = new FileInfo(filename);
                    commandstring = fi.OpenText().ReadToEnd();
                    // Line breaks become spaces and every ';' ends a statement, so no statement in
                    // a script can contain a semicolon, even inside a literal.
                    commandstring = commandstring.Replace('\r', ' ');
                    commandstring = commandstring.Replace('\n', ' ');
                    commandstring = commandstring.Trim();

                    if (commandstring.Length > 0)
                    {
                        commandend = commandstring.Split(';');

                        // All statements run in one transaction unless the script contains EXECUTE
                        // markers.
                        trans = conn.BeginTransaction();

                        for (int i = 0; i < commandend.Length; i++)
                        {
                            commandstring = commandend[i];
                            commandstring = commandstring.Trim();
                            if (commandstring.Length > 0)
                            {
                                // A leading '#' runs the rest of the statement with errors
                                // ignored, even when allMustBeOK is true. For example, "#DROP
                                // TABLE X" runs "DROP TABLE X" and any failure is skipped.
                                if (commandstring[0] == '#')
                                {
                                    commandstring = commandstring.Substring(1);
                                    report_error = false;
                                }
                                else
                                    report_error = true;

                                try
                                {
                                    // A statement that is exactly EXECUTE commits the work so far
                                    // and starts a new transaction. Statements before it stay
                                    // committed even if a later one fails.
                                    if (commandstring == "EXECUTE")
                                    {
                                        trans.Commit();
                                        trans = conn.BeginTransaction();
                                    }
                                    else
                                    {
                                        comm = conn.CreateCommand();
                                        comm.Transaction = trans;
                                        comm.CommandText = commandstring;
                                        comm.ExecuteNonQuery();
                                    }                   
                                }
                                catch (Exception e)
                                {
                                    if (report_error)
                                    {
                                        // With allMustBeOK, a reportable failure is rethrown to
                                        // the outer handler, which rolls back the open
                                        // transaction. Otherwise the message is only printed to
                                        // the console.
                                        if (allMustBeOK)
                                            throw;
                                        Console.WriteLine(e.Message);
                                    }
                                }
                            }
                        }
                        trans.Commit();
                    }

                    CloseDatabaseConnection(conn);
                }
                catch (Exception e)
                {
                    // The rollback undoes only the statements since the start or since the last
                    // EXECUTE.
                    if (trans != null)
                        trans.Rollback();
                    CloseDatabaseConnection(conn);
                    error = String.Format("In file:{0}. Error when executing script:{1}", filename, e.Message);
                    return false;
                }
            }
            else
            {
                error = String.Format("Cannot find file for update database! Missing file:{0}!", filename);                
                WriteApplicationLog(error, EventLogEntryType.Error, 2000, 0);
                return false;
            }
            return true;
        }

        private bool CheckDBVersion(int expectedVersion, out string error)
        {
            int currDBVersion = 0;
            error = "";
          
            try
            {
                DataSet info = new DataSet();
                // The shared Default connection is used. On failure an exception carrying the
                // connect error is thrown, and the outer handler turns it into error.
                DbConnection conn = ConnectWithErrorReport(DatabaseSettings.Empty, false, out error);
                if (conn == null)
                    throw new Exception(string.Format("Error when trying to connect to database {0}!\nError:{1}\n", DBSettings.DataBase, error));    
                OpenDatabaseConnection(conn);
                // Check if sysDBInfo exist
                DataTable dt ;
                try
                {
                    // Schema restrictions are catalog, schema, table name and type. For MySQL the
                    // schema is the current database, so a SysDBInfo table in another database on
                    // the same server is not counted.
                    dt = conn.GetSchema("Tables", new String[4] { null, DBSettings.DatabaseType == DatabaseSettings.DatabaseTypeEnum.MySQL ? conn.Database : null, "SysDBInfo", null });
                }
                catch (Exception)
                {
                    throw;
                }

                string cmdStr = "";

                // command1 is created here and reused later, after the connection has been
                // reopened.
                DbCommand command1 = conn.CreateCommand();

                CloseDatabaseConnection(conn);

                Assembly myAssembly = Assembly.GetExecutingAssembly();
                String thisExePath = Path.GetDirectoryName(myAssembly.Location);
                // Scripts come from the assembly folder under sqlfiles, then the DatabaseType
                // name, for example sqlfiles\MsSQL.
                thisExePath = Path.Combine(thisExePath, "sqlfiles", DBSettings.DatabaseType.ToString());
                
                bool existed = dt.Rows.Count > 0;
                dt = null;
                if (existed)
                {
                    // An existing table whose version already matches returns at once, skipping
                    // the range checks below.
                    currDBVersion = GetDBVersion(DatabaseSettings.Empty);

                    if (expectedVersion == currDBVersion)
                        return true;
                }
                if (!existed)
                {
                    if (!Directory.Exists(thisExePath))
                    {
                        error = "Database is not initialized. The directory for initialization files is not found.\nPath:" + thisExePath + "\n";
                        return false;
                    }

                    // A missing SysDBInfo means a new database. UPD_000.sql runs with every
                    // statement required to succeed, and then SysDBInfo is seeded with one row.
                    if (ExecuteFile(conn, Path.Combine(thisExePath, "UPD_000.sql"), true, out error))
                    {
                        OpenDatabaseConnection(conn);
                        cmdStr = string.Format("INSERT INTO SysDBInfo VALUES(0, '', 'a', 'a')", new object[0]);
                        command1.CommandText = cmdStr;
                        command1.ExecuteNonQuery();
                        CloseDatabaseConnection(conn);

                    }
                    else
                    {
                        return false;
                    }

                    currDBVersion = GetDBVersion(DatabaseSettings.Empty);
                }

                // A negative bound turns that check off. For example, a minimum of 10 with
                // database version 8 fails with a conversion message.
                if(MinimumAllowedVersion >= 0)
                {
                    if (MinimumAllowedVersion > currDBVersion)
                    {
                        error+=string.Format("The database version is {0}. The application does only support database versions of {1} and above!\n"+
                            "Please use a conversion tool to upgrade the database to a later version.", currDBVersion, MinimumAllowedVersion);
                        return false;
                    }
                }
                if (MaximumAllowedDatabaseVersion >= 0)
                {
                    if (MaximumAllowedDatabaseVersion < currDBVersion)
                    {
                        error +=string.Format("The database version is {0}. The application does only support database versions of {1} and below!\n"+
                            "Upgrade the current application to support higher database versions.", currDBVersion, MaximumAllowedDatabaseVersion);
                        return false;
                    }
                }

                // A version above the expected one is rejected even when it is within the allowed
                // range.
                if (currDBVersion > expectedVersion)
                {
                    error = "Database version is higher than the current application supports. Please update the application and try again.";
                    return false;
                }

                // Without the script folder, a database that differs from the expected version
                // cannot be upgraded.
                if (!Directory.Exists(thisExePath))
                {
                    error = String.Format("Database is not supported.\nExpected database format version:{0}. Current database format version:{1}.\n"+
                        "Database must be updated first. Script files for update is not found. Directory for script files:{2}\n", 
                        expectedVersion, currDBVersion, thisExePath);
                    return false;
                }

                // Check if the database has the wrong version, and if it need updates
                if (expectedVersion == currDBVersion)
                {
                    return true;
                }
                else if (currDBVersion < expectedVersion)
                {
                    string filename = null;
                    string[] files = null ;
                    String cmdStr1 = null;

                    if (currDBVersion <= expectedVersion)
                    {
                        cmdStr1 = null;
                        conn = Connect(DatabaseSettings.Empty);
                        OpenDatabaseConnection(conn);
                        command1 = conn.CreateCommand();

                        DatabaseUpdateInformation = new DatabaseUpdateInfo();

                        // Each pass applies UPD_{current+1}. For example, current 20 and expected
                        // 23 run UPD_021, UPD_022 and UPD_023, and the loop ends with
                        // currDBVersion equal to 23.
                        for (; currDBVersion < expectedVersion; currDBVersion++)
                        {
                            filename = String.Format("UPD_{0:000}.sql", currDBVersion + 1);
                            files = Directory.GetFiles(thisExePath,filename);
                            // Steps taken from versions below 22 tolerate failing statements. For
                            // example, current 21 runs UPD_022 leniently, while current 22 runs
                            // UPD_023 strictly. A missing file counts as a failure.
                            if (files.Length == 0 ||
                                !ExecuteFile(conn, files[0], currDBVersion < 22 ? false : true, out error))
                            {
                                if (error == null || error == "")
                                    error = "Could not find file " + filename + " in path " + thisExePath + "\n";
                                WriteApplicationLog(error, EventLogEntryType.Error, 2000, 0);
                                //Update the database version to the file we were able to use
                                cmdStr1 = String.Format("UPDATE SysDBInfo SET Version = {0}", (currDBVersion).ToString());
                                // The stored version is the last step that succeeded. For example,
                                // a failure in UPD_024 stores 23, so the next start retries
                                // UPD_024.
                                command1.CommandText = cmdStr1;
                                command1.ExecuteNonQuery();
                                return false;
                            }

                            // The switch tests the version before the increment, so case 50 runs
                            // after UPD_051.sql, case 51 after UPD_052.sql, and case 55 after
                            // UPD_056.sql.
                            switch (currDBVersion)
                            {
                                case 50:
                                    /* Now they are saved in binary format, some information is not in vehicles, shifschedules and activitycycles.
                                     * Save these to add default information in cases where these are missing.
                                     * Set Initialized to true to skip error messages when these parts are loaded.
                                     */
                                    Initialized = true;
                                    SerializationBinder customerBinderWrite = new ConvertDeserializationBinderVersion1To2();
                                    Framework.Serialization.Binder.SetBinders(null, customerBinderWrite);

                                    // Shift schedules are read in the old format and saved, then
                                    // activity cycles and vehicles are loaded and saved under the
                                    // conversion binder. Each save writes into error, which the
                                    // final check requires to be empty.
                                    ShiftList shiftList = LoadShiftSchedulesOldFormat(-1);
                                    SaveShiftSchedules(shiftList, -1, out error);
                                    ActivityCycleList activityList = LoadActivityCycles(-1, 0);
                                    SaveActivityCycles(activityList, -1, out error);
                                    VehicleList vehicleList = LoadVehicles(-1, false, null, out error);
                                    SaveVehicles(vehicleList, -1, false, null, out error);

                                    Framework.Serialization.Binder.RestorePreviousBinder();
                                    Initialized = false;

                                    break;
                                case 51:
                                    Initialized = true;
                                    FixMaterialGuids();
                                    Initialized = false;
                                    break;
                                case 55:
                                    Initialized = true;
                                    // The wait cursor shows while every vehicle is reloaded and
                                    // saved, and it is reset after saving.
                                    Cursor.Current = Cursors.WaitCursor;

                                    // Fix the pivot point placement
                                    VehicleList vehicleListLocal = LoadVehicles(-1, false, null, out error);
                                    if (vehicleListLocal != null)
                                    {
                                        for (int i = 0; i < vehicleListLocal.Count; i++)
                                        {
                                            if (vehicleListLocal[i].Has3DData)
                                            {
                                                // Each vehicle with 3D data is marked modified, and
                                                // when its graphics are present its pivot distance
                                                // from the front is set to LengthProtrusion.
                                                vehicleListLocal[i].ModifiedNotSaved = true;
                                                if (vehicleListLocal[i].Vehicle3DModelData != null && vehicleListLocal[i].Vehicle3DModelData.VehicleGraphics != null)
                                                    vehicleListLocal[i].PivotPointPlacementFromFront = vehicleListLocal[i].Vehicle3DModelData.VehicleGraphics.LengthProtrusion;
                                            }
                                        }

                                        SaveVehicles(vehicleListLocal, -1, false, null, out error);
                                    }

                                    Cursor.Current = Cursors.Default;
                                    Initialized = false;
                                    break;
                            }
                        }

                        // These saves use saveError, so their results do not affect error or the
                        // outcome. A positive VehiclesSavedInVersion resaves all vehicles, and
                        // ActivityCyclesSavedInVersion is passed to the cycle loader.
                        if (DatabaseUpdateInformation != null)
                        {
                            string saveError;

                            // Save all vehicles have changed
                            if (DatabaseUpdateInformation.VehiclesSavedInVersion > 0)
                            {
                                VehicleList vehicleListLocal = LoadVehicles(-1, false, null, out saveError);
                                SaveVehicles(vehicleListLocal, -1, false, null, out saveError);
                            }

                            // Save activity cycles if there is any changes
                            if (DatabaseUpdateInformation.ActivityCyclesSavedInVersion > 0)
                            {
                                ActivityCycleList cycleList = LoadActivityCycles(-1, DatabaseUpdateInformation.ActivityCyclesSavedInVersion);
                                SaveActivityCycles(cycleList, -1, out saveError);
                            }
                        }

                        // Update the datamodel version
                        cmdStr1 = String.Format("UPDATE SysDBInfo SET Version = {0}", (currDBVersion).ToString());
                        command1.CommandText = cmdStr1;
                        command1.ExecuteNonQuery();

                        // New update to the database model
                        string databasename = DBSettings.DataBase;
                        // Only an existing cache entry for this database path is updated; no entry
                        // is added.
                        if (DatabaseVersions.ContainsKey(databasename))
                            DatabaseVersions[databasename] = currDBVersion;

                        CloseDatabaseConnection(conn);

                        DatabaseUpdateInformation = null;
 
                    }
                    else
                    {
                        error+=string.Format("Current database version is higher than what the current application supports. Upgrade to a newer version!\n");
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the check with its message in error and clears the update
                // information, so the method returns false.
                WriteApplicationLog(String.Format("Error when closing checkDB:{0}", e.Message), EventLogEntryType.Error, 9001, 1, null, e);
                error = e.Message;
                DatabaseUpdateInformation = null;
            }

            // True only when no error text was set and the version reached the expected one.
            if (error!="" || currDBVersion!=expectedVersion)
            {
                return false;
            }

            return true;
        }


        private DbConnection Connect(DatabaseSettings db)
        {
            string error;
            // Non-test connect whose error text is discarded; callers learn of failure only
            // through a null result.
            return ConnectWithErrorReport(db, false, out error);
        }

        // Disconnect the database
        private void Disconnect()
        {
            // Disposes the shared connection and clears DbFactory, so the next Default connect
            // rebuilds both. dataConnection must not be null here.
            dataConnection.Dispose();
            dataConnection = null;
            DbFactory = null;
        }
        #endregion
    }
}
