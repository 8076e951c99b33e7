/*
 * Moves simulation data between files, the Windows registry, the event log and the database. An
 * export file is read by ReadImportInformation into an ImportSimulationAndGlobalsInfo, and
 * ImportData then writes its globals and models to the active database, so the two calls are made
 * in that order. Other methods keep History rows, cached database versions, GlobalUserData blobs,
 * an encrypted password and an encrypted time stamp in SysDBInfo, and registry-stored connection
 * settings whose credentials are RC2-encrypted. Static state shared by all instances includes
 * ApplicationLog, enableApplicationLog and Logger, while DatabaseVersions is an instance cache
 * keyed by database name. The rKey/rIV pair encrypts settings and the password, and rKey2/rIV2 the
 * time stamp.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;
using System.Security.Cryptography;
using SyvoLia.Baseclasses;
using System.Runtime.Serialization.Formatters.Binary;
using SimBasics;
using System.Diagnostics;
using log4net;
using log4net.Config;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;

namespace SimDataStorage
{
    /// <summary>
    /// Summary description for DataStorage.
    /// </summary>
    public partial class DataStorage : ISimStat, IDisposable
    {
        #region Import/Export functionality of simulations and attributes
        /// <summary>
        /// Reads an export file in a fixed order: a marker string, an int save version, a version
        /// string, a count and that many GlobalsDataEnum values, the globals themselves, a bool for
        /// user attributes, and, when it is true, a second enum list with its globals, a
        /// SimulationToSaveEnum, the model count, the History entries and the raw model bytes. It
        /// returns null whenever error ends up non-empty, and otherwise returns the filled result.
        /// </summary>
        public ImportSimulationAndGlobalsInfo ReadImportInformation(string fileName, out string error)
        {
            error = "";

            ImportSimulationAndGlobalsInfo result = new ImportSimulationAndGlobalsInfo(0);
            // Deserialization goes through OwnTypesDeserializationBinder. The same binder is also
            // registered with Framework.Serialization.Binder until RestorePreviousBinder runs near
            // the end.
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new OwnTypesDeserializationBinder();
            // The file is opened outside the try, so a missing or locked file throws straight to
            // the caller. In that case the binder has not yet been registered.
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            Framework.Serialization.Binder.SetBinders(null, formatter.Binder);

            try
            {

                string what = (string)formatter.Deserialize(fs);

                // When the marker does not match, nothing else is read and error stays empty, so
                // the caller gets an empty result rather than null.
                if (what == "SyvoLia")
                {
                    int saveVersion;
                    int numberOfGlobals;

                    saveVersion = (int)formatter.Deserialize(fs);

                    string SyvoLiaVerString = System.Convert.ToString(formatter.Deserialize(fs));

                    int SyvoLiaVersionNumber = 0;
                    int.TryParse(SyvoLiaVerString, out SyvoLiaVersionNumber);
                    // A version string that fails to parse leaves the number at 0, which is below
                    // 2, so the file is rejected.
                    if (SyvoLiaVersionNumber < 2)
                    {
                        error = string.Format("The export file is done with an old version of SyvoLia, which is not compatible with this version.\nPlease export it again from a database which is used by a later version of SyvoLia!");
                    }

                    // This check runs after the one above and overwrites its message, so a file
                    // that fails both reports only the save-version message.
                    if (saveVersion < 39)
                    {
                        error = string.Format("The export file was done in version 1 of SyvoLia, which isn't supported in this version of SyvoLia. Use the SyvoLia database converter to convert the source database!");
                    }
                    if (string.IsNullOrEmpty(error))
                    {
                        numberOfGlobals = (int)formatter.Deserialize(fs);
                        List<GlobalsDataEnum> dataTypes = new List<GlobalsDataEnum>(numberOfGlobals);

                        int n, i;
                        GlobalsDataEnum val;

                        for (n = 0; n < numberOfGlobals; n++)
                        {
                            val = (GlobalsDataEnum)formatter.Deserialize(fs);
                            dataTypes.Add(val);
                        }
                        // The result is filled only when the first globals block is read
                        // successfully. A false return leaves the error set by
                        // ReadGlobalsFromImportFile, and the method returns null.
                        if (this.ReadGlobalsFromImportFile(result, fs, dataTypes, out error))
                        {
                            bool UserAttributes = (bool)formatter.Deserialize(fs);
                            // Only when this flag is true are the second globals block and any
                            // simulation models read. With false, the result holds just the first
                            // block of globals.
                            if (UserAttributes)
                            {
                                {
                                    numberOfGlobals = (int)formatter.Deserialize(fs);
                                    dataTypes = new List<GlobalsDataEnum>(numberOfGlobals);

                                    for (i = 0; i < numberOfGlobals; i++)
                                    {
                                        val = (GlobalsDataEnum)formatter.Deserialize(fs);
                                        dataTypes.Add(val);
                                    }
                                }
                                // The return value is not checked here, but the error it sets
                                // still decides the final return value.
                                this.ReadGlobalsFromImportFile(result, fs, dataTypes, out error);

                                SimulationsAndGlobalsInfo.SimulationToSaveEnum simToExport = (SimulationsAndGlobalsInfo.SimulationToSaveEnum)formatter.Deserialize(fs);

                                int noModels = 0;
                                // All means a single model follows. Some stores its own count
                                // next. Any other value leaves noModels at 0, so no History or
                                // model data is consumed.
                                switch (simToExport)
                                {
                                    case SimulationsAndGlobalsInfo.SimulationToSaveEnum.All:
                                        noModels = 1;
                                        break;
                                    case SimulationsAndGlobalsInfo.SimulationToSaveEnum.Some:
                                        noModels = (int)formatter.Deserialize(fs);
                                        break;
                                }

                                History saveName = null;
                                HistoryList tempSaveList = new HistoryList();


                                for (n = 0; n < noModels; n++)
                                {
                                    switch (simToExport)
                                    {
                                        case SimulationsAndGlobalsInfo.SimulationToSaveEnum.All:
                                            saveName = (History)formatter.Deserialize(fs);
                                            break;
                                        case SimulationsAndGlobalsInfo.SimulationToSaveEnum.Some:
                                            saveName = (History)formatter.Deserialize(fs);
                                            break;
                                    }
                                    // Each imported save is renamed with a suffix, so "Pit A"
                                    // becomes "Pit A-import". Its SaveID is set to -1 before
                                    // ImportData hands it to SaveData.
                                    saveName.Savename = saveName.Savename + "-import";
                                    saveName.SaveID = -1;
                                    tempSaveList.Add(saveName);
                                }

                                byte[] info = null;

                                // All bytes left in the file are loaded into one buffer. The
                                // buffer is one byte longer than what remains: with 100 bytes left
                                // it holds 101, and the last byte stays zero.
                                info = new byte[fs.Length - fs.Position + 1];
                                fs.Read(info, 0, info.Length);
                                ModelDataHolder temp = null;

                                // The lists are created only when there are models. ImportData
                                // reads them only up to NumberOfSimulationModels, so they may stay
                                // unset when the count is 0.
                                if (noModels > 0)
                                {
                                    result.Models = new List<ModelDataHolder>(noModels);
                                    result.ModelSaveList = new HistoryList();
                                    result.NumberOfSimulationModels = noModels;
                                }


                                // Models and ModelSaveList are filled at the same index on each
                                // pass, and ImportData depends on that pairing. Each pass hands
                                // the same info buffer to ImportSimulation.
                                for (n = 0; n < noModels; n++)
                                {

                                    //Save name
                                    saveName = tempSaveList[n];
                                    //save modelstore info
                                    result.ModelSaveList.Add(saveName);

                                    //Read the  model info
                                    temp = this.ImportSimulation(info, out error);
                                    if (temp != null)
                                    {
                                        result.Models.Add(temp);
                                    }
                                    else
                                    {
                                        // A failed model import goes to the catch below. The
                                        // message is logged there, copied to error, and the method
                                        // returns null.
                                        throw new Exception(error);
                                    }
                                }
                            }

                        }
                    }
                }
                fs.Close();

            }
            catch (Exception e)
            {
                // Logger is set only after InitializeLogging has run. Without it, failures are
                // reported only through error.
                if (DataStorage.Logger != null)
                {
                    DataStorage.Logger.ErrorFormat("Error at import of {0}. Error:{1}", fileName, e.Message);
                }
                error = e.Message;
                if (fs != null && fs.CanRead)
                {
                    fs.Close();
                }

            }
            // The binder is restored on the success path and after a caught failure alike, so
            // later deserialization elsewhere is unaffected.
            Framework.Serialization.Binder.RestorePreviousBinder();

            return (error == "") ? result : null;
        }

        /// <summary>
        /// Writes an import built by ReadImportInformation into the active database. Globals go
        /// first, then each model. It returns true only when every model saved without error.
        /// </summary>
        public bool ImportData(ImportSimulationAndGlobalsInfo importInfo, out string error)
        {
            error = "";

            try
            {

                int n;
                ImportGlobalDataInfo gInfo = null;

                for (n = 0; n < importInfo.Count; n++)
                {
                    gInfo = importInfo[n];
                    // Each global block is routed by its type to its importer. A few enum names
                    // map to differently named methods, such as RockTypes to ImportRockSubtypes,
                    // and any type without a case is skipped.
                    switch (gInfo.GlobalDataType)
                    {
                        case GlobalsDataEnum.ActivityCycles:
                            this.ImportActivityCycles(gInfo);
                            break;
                        case GlobalsDataEnum.Configurations:
                            this.ImportPrecheckConfigurations(gInfo);
                            break;
                        case GlobalsDataEnum.Attributes:
                            this.ImportAttributes(gInfo);
                            break;
                        case GlobalsDataEnum.Drillpatterns:
                            this.ImportDrillPatterns(gInfo);
                            break;
                        case GlobalsDataEnum.FaceProfiles:
                            this.ImportFaceProfiles(gInfo);
                            break;
                        case GlobalsDataEnum.LightVehicleDisturbances:
                            this.ImportLightVehicleDisturbances(gInfo);
                            break;
                        case GlobalsDataEnum.Materials:
                            this.ImportMaterials(gInfo);
                            break;
                        case GlobalsDataEnum.Minerals:
                            this.ImportMinerals(gInfo);
                            break;
                        case GlobalsDataEnum.OperatorCosts:
                            this.ImportOperatorCosts(gInfo);
                            break;
                        case GlobalsDataEnum.RockProperties:
                            this.ImportRockProperties(gInfo);
                            break;
                        case GlobalsDataEnum.RockTypes:
                            this.ImportRockSubtypes(gInfo);
                            break;
                        case GlobalsDataEnum.ShiftExceptions:
                            this.ImportShiftExceptions(gInfo);
                            break;
                        case GlobalsDataEnum.ShiftSchedules:
                            this.ImportShiftSchedules(gInfo);
                            break;
                        case GlobalsDataEnum.UserDefinedActivities:
                            this.ImportUserDefinedActivities(gInfo);
                            break;
                        case GlobalsDataEnum.Vehicles:
                            this.ImportDefinedVehicles(gInfo);
                            break;
                    }
                }

                if (importInfo.NumberOfSimulationModels > 0)
                {
                    for (n = 0; n < importInfo.NumberOfSimulationModels; n++)
                    {
                        string tempError;

                        // SaveData receives the model, its renamed History entry, and the two
                        // flags false and true, in the order SaveData expects. The loaded object
                        // it returns is not used here.
                        object[] parameters = new object[] { importInfo.Models[n], importInfo.ModelSaveList[n], false, true };
                        if (!SaveData(null, parameters, out object tempLoaded, out tempError))
                        {
                            // A failed model does not stop the loop. Its name and message are
                            // added to error, one line per model, and the method returns false at
                            // the end.
                            error += string.Format("Model {0}. Error {1}\n", importInfo.ModelSaveList[n].Savename, tempError);
                        }

                    }
                }

            }
            catch (Exception)
            {
                // Exceptions from the global importers or from SaveData go to the caller
                // unchanged, and the rethrow keeps their stack trace.
                throw;
            }

            return (error == "");
        }
        #endregion

        #region History methods
        /// <summary>
        /// Updates the History row whose ID equals save.SaveID. It overwrites the name, mine, user,
        /// info and saved-output fields and stamps LastModified with the current local time. If no
        /// row matches, nothing is written.
        /// </summary>
        public void UpdateHistory(History save)
        {
            DbConnection connectionTemp = this.Connect(DatabaseSettings.Empty);
            try
            {
                this.OpenDatabaseConnection(connectionTemp);

                DataRow aRow;
                DataSet dB_ViewData = new DataSet();
                DbDataAdapter dataAdapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM History WHERE ID={0}", save.SaveID), connectionTemp);
                // The command builder gives the adapter the UPDATE command that dataAdapter.Update
                // needs below. Without it, Update would have no command to write the changed row.
                DatabaseFactory.CreateCommandBuilder(dataAdapter);
                dataAdapter.Fill(dB_ViewData);
                if (dB_ViewData.Tables[0].Rows.Count > 0)
                {
                    aRow = dB_ViewData.Tables[0].Rows[0];
                    aRow["Savename"] = save.Savename;
                    aRow["Mine"] = save.Mine;
                    aRow["UserName"] = save.UserName;
                    aRow["Info"] = save.Info;
                    // The SavedOutput value is stored as an integer column, so true becomes 1 and
                    // false becomes 0.
                    aRow["SavedOutput"] = Convert.ToInt32(save.SavedOutput);
                    aRow["LastModified"] = DateTime.Now;
                    dataAdapter.Update(dB_ViewData.Tables[0]);
                }
                this.CloseDatabaseConnection(connectionTemp);
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, so callers cannot tell whether the
                // update happened.
                Console.WriteLine(ex.Message);
                this.CloseDatabaseConnection(connectionTemp);
            }
        }

        #endregion        
        #region Util
        /// <summary>
        /// Method that returns the database version
        /// </summary>
        /// <returns></returns>
        public int GetDBVersion(DatabaseSettings database)
        {
            DbConnection connectionTemp = null;
            int returnValue = 0;
            // Settings of type None or Default stand for this instance's own database, so its
            // DBSettings name is used as the cache key. Any other type uses its own database name.
            string DBName = (database.DatabaseType == DatabaseSettings.DatabaseTypeEnum.None || database.DatabaseType == DatabaseSettings.DatabaseTypeEnum.Default) ? this.DBSettings.DataBase : database.DataBase;
            // Once a version has been read for a name, it comes from DatabaseVersions without
            // opening a connection. A version changed in the database during the same run is
            // therefore not seen.
            if (this.DatabaseVersions.ContainsKey(DBName))
            {
                return this.DatabaseVersions[DBName];
            }

            try
            {
                connectionTemp = this.Connect(database);
                this.OpenDatabaseConnection(connectionTemp);

                DataSet dB_ViewData = new DataSet();

                DbDataAdapter dataAdapter = DatabaseFactory.CreateDataAdapter("SELECT * FROM SysDBInfo", connectionTemp);

                dataAdapter.Fill(dB_ViewData, "SysDBInfo");

                DatabaseFactory.CreateCommandBuilder(dataAdapter);

                try
                {
                    // A missing SysDBInfo row or a non-numeric Version leaves returnValue at 0.
                    // That 0 is cached below like any real version.
                    returnValue = Convert.ToInt32(dB_ViewData.Tables["SysDBInfo"].Rows[0]["Version"]);
                }
                catch { }
                this.DatabaseVersions[DBName] = returnValue;
                this.CloseDatabaseConnection(connectionTemp);
            }
            catch
            {
                this.CloseDatabaseConnection(connectionTemp);
            }
            return returnValue;
        }

        /// <summary>
        /// Enable logging to windows application logs
        /// 
        /// </summary>
        /// <param name="enableLogging"></param>
        /// <param name="applicationName">Name of the application that logs information in the Application list.
        /// Do not use when not needing to implement</param>
        public static void SetApplicationLogInfo(bool enableLogging, string applicationName)
        {
            // Acts only when the requested state differs from the current one, so repeated calls
            // with the same flag do nothing.
            if (enableApplicationLog != enableLogging)
            {
                try
                {
                    // The flag is set before the EventLog is created. If creation throws, the flag
                    // stays true while ApplicationLog is null, and a later call with true does not
                    // try again.
                    enableApplicationLog = enableLogging;
                    if (enableApplicationLog)
                    {
                        // The log is the machine's Application log on the local computer ("."),
                        // with applicationName as the entry source.
                        DataStorage.ApplicationLog = new EventLog("Application", ".", applicationName);
                    }
                    else
                    {
                        DataStorage.ApplicationLog = null;
                    }
                }
                catch (Exception)
                {
                    DataStorage.ApplicationLog = null;
                }
            }

        }

        /// <summary>
        /// Method that actually writes a message to the windows log.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="rawData"></param>
        /// <param name="ex"></param>
        public static void WriteApplicationLog(string message, EventLogEntryType type, int eventID, short category, byte[] rawData = null, Exception ex = null)
        {
            try
            {
                // Nothing is written unless SetApplicationLogInfo has created ApplicationLog, so
                // the call is silent when logging is off.
                if (DataStorage.ApplicationLog != null)
                {
                    if (ex != null)
                    {
                        // When an exception is given, the message gains its text, the inner
                        // exception's message (or "None") and the stack trace, each on its own
                        // line.
                        message = string.Format("{0}\n{1}\nInternal exception:{2}\nStack trace:{3}", message, ex.Message,
                            (ex.InnerException == null) ? "None" : ex.InnerException.Message, ex.StackTrace);
                    }
                    DataStorage.ApplicationLog.WriteEntry(message, type, eventID, category, rawData);
                }
            }
            catch (Win32Exception)
            {
                //do nothing
            }
            catch (SecurityException)
            {
                //Disable application logging
                DataStorage.ApplicationLog = null;
            }
            catch (Exception)
            {
                //do nothing
            }
        }
        #endregion
        #region utilities

        /// <summary>
        /// Builds areastring for saving from simulationinfo's area list
        /// </summary>
        /// <param name="areas"></param>
        /// <returns></returns>
        public static string BuildAreaString(int[] areas)
        {
            if (areas == null)
            {
                return null;
            }
            string temp = "";

            for (int i = 0; i < areas.Length; i++)
            {
                temp += "," + areas[i].ToString();

            }

            // Each id was written with a leading comma, so the first character is dropped. An
            // empty string has nothing to drop and is returned as is.
            return (temp.Length > 0) ? temp.Substring(1) : temp;
        }

        /// <summary>
        /// Builds function that converts model area information from string to array.
        /// </summary>
        /// <param name="areas"></param>
        /// <returns></returns>
        public static int[] BuildAreaArray(string areas)
        {
            // areas must not be null, because ToLower runs here before the try.
            if (areas.ToLower() == "all" || areas.ToLower() == "a")
            {
                return null;
            }
            try
            {
                string[] parts = areas.Split(new Char[] { ',' });
                // String.Split always returns at least one element, so an empty input reaches
                // int.Parse with "" and returns null through the catch.
                if (parts.Length == 0)
                {
                    return null;
                }

                int[] ids = new int[parts.Length];

                int n;
                for (n = 0; n < parts.Length; n++)
                {
                    if (parts[n].ToLower() == "all")
                    {
                        return null;
                    }
                    ids[n] = int.Parse(parts[n], System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite);
                }

                // The loop can only end with n equal to parts.Length, so a fully parsed list
                // always returns here.
                if (n >= parts.Length)
                {
                    return ids;
                }

            }
            catch
            {
                return null;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Method that converts all costs in the modeldataholder
        /// </summary>
        /// <param name="modelData"></param>
        /// <param name="factor"></param>
        public void ConvertCosts(ModelDataHolder modelData, double factor, string oldCurrency, string newCurrency)
        {
            modelData.Vehicles.ConvertCosts(factor, oldCurrency, newCurrency);
            ModelDataHolder.DefinedMaterials.ConvertCosts(factor, oldCurrency, newCurrency);
        }

        /// <summary>
        /// Reads the same registry settings as LoadDatabaseSettings and returns them unchanged.
        /// </summary>
        public static DatabaseSettings GetDBSettingsFromRegistry(string regRoot)
        {
            return DataStorage.LoadDatabaseSettings(regRoot);
        }

        /// <summary>
        /// Returns the date kept encrypted in SysDBInfo.UpdCode. The connection passed in is used,
        /// or a new one when conn is null. Any failure returns DateTime.MinValue.
        /// </summary>
        public DateTime GetTimeStamp(DbConnection conn)
        {

            DbConnection connection = null;
            DateTime returnValue = DateTime.MinValue;
            try
            {
                string temp = null;

                if (conn != null)
                {
                    connection = conn;
                }
                else
                {
                    connection = this.Connect(DatabaseSettings.Empty);
                }

                // CloseDatabaseConnection runs on this connection at the end even when the caller
                // supplied it, so callers that go on using it must cope with that.
                this.OpenDatabaseConnection(connection);

                DataSet dB_ViewData = new DataSet();

                DbDataAdapter dataAdapter = DatabaseFactory.CreateDataAdapter("SELECT * FROM SysDBInfo", connection);

                dataAdapter.Fill(dB_ViewData, "SysDBInfo");

                DatabaseFactory.CreateCommandBuilder(dataAdapter);

                MemoryStream ms = null;
                try
                {
                    object val = dB_ViewData.Tables["SysDBInfo"].Rows[0]["UpdCode"];
                    temp = Convert.ToString(val);
                    // UpdCode holds base64 text. Its bytes are RC2-decrypted with rKey2 and rIV2,
                    // and the plain text is then parsed as a DateTime.
                    byte[] pdw = Convert.FromBase64String(temp);
                    // An empty UpdCode decodes to no bytes and leaves the result at
                    // DateTime.MinValue.
                    if (pdw.Length > 0)
                    {
                        RC2CryptoServiceProvider rc2 = new RC2CryptoServiceProvider();

                        //Prepare the stream for the output (or is it the input?)
                        ms = new MemoryStream(pdw);
                        CryptoStream cryptStream = new CryptoStream(ms, rc2.CreateDecryptor(rKey2, rIV2), CryptoStreamMode.Read);
                        StreamReader tempSr = new StreamReader(cryptStream);

                        //We now have the value in "plain text"			
                        temp = tempSr.ReadToEnd();
                        ms.Close();
                        ms = null;

                        returnValue = Convert.ToDateTime(temp);
                    }
                }
                catch (Exception)
                {
                    //Something went wrong, continue.
                    if (ms != null)
                    {
                        ms.Close();
                    }

                }
                this.CloseDatabaseConnection(connection);
            }
            catch (Exception)
            {
                this.CloseDatabaseConnection(connection);

            }

            return returnValue;
        }

        /// <summary>
        /// Method that updates information from another database
        /// </summary>
        /// <param name="central"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool UpdateFromCentralDB(GlobalsDataEnum what, DatabaseSettings central, int monthWarning, out string error)
        {
            bool ok = true;
            error = "";

            // Initialized must be true before anything is touched. Otherwise the method returns
            // false at once.
            if (!Initialized)
            {
                error += "DataStorage not initialized. Initialize datastorage first, and try again!";
                return false;
            }

            DbConnection conCentralDB = null;
            DbConnection dbActivecon = null;
            DbTransaction dbActivetran = null;
            bool hadConnection = false;
            try
            {
                string message;
                conCentralDB = Connect(central);

                //Check possible timestamp warning
                DateTime central_date_stamp = GetTimeStamp(conCentralDB);

                // A monthWarning of 0 or less turns the age check off. With 6, a central stamp
                // from six months and one day ago is rejected.
                if (monthWarning > 0 && central_date_stamp.AddMonths(monthWarning) <= DateTime.Today)
                {
                    ok = false;
                    error += "Date stamp of central database is too old! Select another central database and try again!\n";
                }
                else
                {
                    if (conCentralDB != null)
                    {

                        dbActivecon = Connect(DatabaseSettings.Empty);
                        // hadConnection records whether the active connection was already open, so
                        // only a connection opened here is closed again later.
                        if (dbActivecon.State == ConnectionState.Open)
                        {
                            hadConnection = true;
                        }
                        else
                        {
                            dbActivecon.Open();
                        }


                        bool foundAtLeastOne = false;
                        if (what == GlobalsDataEnum.Vehicles || (int)what == 0)
                        {
                            VehicleList central_Data = this.LoadVehicles(-1, false, conCentralDB, out message);

                            MineVehicle definedVeh = null;
                            if (central_Data != null)
                            {
                                for (int n = 0; n < central_Data.Count; n++)
                                {
                                    // Only vehicles with VehicleCategory 1 are taken from the
                                    // central list. A local vehicle with the same TypeGUID is
                                    // replaced, and its DBID is passed to the incoming vehicle so
                                    // the saved record keeps the local id.
                                    if (central_Data[n].VehicleCategory == 1)
                                    {
                                        definedVeh = ModelDataHolder.DefinedVehicles.FindVehicleWithTypeGuid(central_Data[n].TypeGUID);
                                        if (definedVeh != null)
                                        {
                                            ModelDataHolder.DefinedVehicles.Remove(definedVeh);
                                            central_Data[n].DBID = definedVeh.DBID;
                                        }
                                        ModelDataHolder.DefinedVehicles.Add(central_Data[n]);
                                        foundAtLeastOne = true;
                                    }
                                }
                            }
                            else
                            {
                                throw new System.Exception("Load error:" + message);
                            }
                        }
                        else
                        {
                            throw new Exception("Not supported update object!");
                        }
                        // SaveGlobal runs only when at least one vehicle was taken over, so an
                        // empty central list changes nothing in the database.
                        if (foundAtLeastOne)
                        {
                            // save to database
                            if (!SaveGlobal(GlobalsDataEnum.Vehicles, out message, dbActivetran))
                            {
                                error = error + message;
                                ok = false;
                            }
                        }
                    }
                    else
                    {
                        error = error + "Could not connect to central database.\n";
                        ok = false;
                    }
                }
            }
            catch (Exception e)
            {
                if (dbActivetran != null)
                {
                    dbActivetran.Rollback();
                }
                if (!hadConnection && dbActivecon.State == ConnectionState.Open)
                {
                    dbActivecon.Close();
                }
                if (conCentralDB.State == ConnectionState.Open)
                {
                    conCentralDB.Close();
                }
                error = error + e + "\n";
                ok = false;
            }

            // After a successful update, the active database's UpdCode is overwritten with the
            // central one, so GetTimeStamp on the active database then returns the central stamp.
            // A missing central value writes an empty string.
            if (ok)
            {
                try
                {
                    string val2 = null;

                    DataSet dB_ViewData = new DataSet();

                    DbDataAdapter dataAdapter = DatabaseFactory.CreateDataAdapter("SELECT UpdCode FROM SysDBInfo", conCentralDB);

                    dataAdapter.Fill(dB_ViewData, "SysDBInfo");

                    DatabaseFactory.CreateCommandBuilder(dataAdapter);


                    try
                    {
                        val2 = Convert.ToString(dB_ViewData.Tables["SysDBInfo"].Rows[0]["UpdCode"]);
                    }
                    catch { }


                    //Set the time stamp for the currently opened database
                    DbCommand dbcom = dbActivecon.CreateCommand();
                    dbcom.Transaction = dbActivetran;
                    dbcom.CommandText = "UPDATE SysDBInfo SET UpdCode = @UpdCode";
                    DbParameter updCodeParam = dbcom.CreateParameter();
                    updCodeParam.ParameterName = "@UpdCode";
                    updCodeParam.Value = val2 ?? "";
                    dbcom.Parameters.Add(updCodeParam);
                    dbcom.ExecuteNonQuery();

                }
                catch (Exception e)
                {
                    if (!hadConnection && dbActivecon.State == ConnectionState.Open)
                    {
                        dbActivecon.Close();
                    }
                    if (conCentralDB.State == ConnectionState.Open)
                    {
                        conCentralDB.Close();
                    }
                    error = error + e.Message + "\n";
                    ok = false;
                }
            }

            if (dbActivetran != null)
            {
                dbActivetran.Commit();

            }
            // Both connections are closed here in every outcome. The active one is left open only
            // if it was open on entry.
            if (conCentralDB != null && conCentralDB.State == ConnectionState.Open)
            {
                conCentralDB.Close();
            }
            if (dbActivecon != null && hadConnection == false)
            {
                dbActivecon.Close();
            }

            return ok;
        }

        /// <summary>
        /// Takes base64 text encrypted with rKey2 and rIV2. The parameterless SetTimeStamp is
        /// called only when the decrypted text equals a fixed value. Bad base64 or decryption
        /// errors go to the caller, since nothing here catches them.
        /// </summary>
        public void SetTimeStamp(string time)
        {

            byte[] timebyte = Convert.FromBase64String(time);
            RC2CryptoServiceProvider rc2 = new RC2CryptoServiceProvider();
            //Prepare the stream for the output (or is it the input?)
            MemoryStream ms = new MemoryStream(timebyte);

            CryptoStream cryptStream = new CryptoStream(ms, rc2.CreateDecryptor(rKey2, rIV2), CryptoStreamMode.Read);
            StreamReader sr = new StreamReader(cryptStream);
            time = sr.ReadToEnd();
            ms.Close();

            if (time == "Det är rätt")
            {
                this.SetTimeStamp();
            }
        }

        #region Database settings
        /// <summary>
        /// Save database settings
        /// </summary>
        /// <param name="regRoot">Registry root</param>
        /// <param name="dbInfo">Database settings</param>
        public static void SaveDatabaseSettings(string regRoot, DatabaseSettings dbInfo)
        {
            try
            {
                if (DataStorage.RegistryRoot != null)
                {
                    if (dbInfo.DatabaseType != DatabaseSettings.DatabaseTypeEnum.None)
                    {
                        RegistryKey regLocal = Registry.LocalMachine.CreateSubKey(regRoot + @"\DB");
                        // The enum is stored as its name text. LoadDatabaseSettings parses that
                        // name and opens the subkey of the same name built on the next line.
                        regLocal.SetValue("DBType", dbInfo.DatabaseType);

                        regLocal = Registry.LocalMachine.CreateSubKey(regRoot + @"\DB\" + dbInfo.DatabaseType);
                        // Access keeps the folder and file name as separate values, plus the
                        // compact counter taken from Extra. MySQL keeps server, database and the
                        // encrypted user and password. For any other type only DBType is written.
                        switch (dbInfo.DatabaseType)
                        {
                            case DatabaseSettings.DatabaseTypeEnum.Access:
                                regLocal.SetValue("StartsSinceCompact", dbInfo.Extra);
                                regLocal.SetValue("Path", Path.GetDirectoryName(dbInfo.DataBase));
                                regLocal.SetValue("DBName", Path.GetFileName(dbInfo.DataBase));
                                break;

                            case DatabaseSettings.DatabaseTypeEnum.MySQL:
                                regLocal.SetValue("DBServer", dbInfo.Server);
                                regLocal.SetValue("DBName", dbInfo.DataBase);
                                regLocal.SetValue("Parameter1", EncryptSetting(dbInfo.User));
                                regLocal.SetValue("Parameter2", EncryptSetting(dbInfo.Pwd));
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// The text encrypted with rKey and in base 64, as LoadDatabaseSettings reads it back
        /// </summary>
        private static string EncryptSetting(string text)
        {
            MemoryStream ms = new MemoryStream();
            // Disposing the CryptoStream at the end of the using block writes the final padded
            // block. The MemoryStream is read only after that, so the output is complete.
            using (CryptoStream cryptStream = new CryptoStream(ms, new RC2CryptoServiceProvider().CreateEncryptor(rKey, rIV), CryptoStreamMode.Write))
            {
                byte[] inputArray = System.Text.Encoding.UTF8.GetBytes(text ?? "");
                cryptStream.Write(inputArray, 0, inputArray.Length);
            }
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// Load database settings
        /// </summary>
        /// <param name="regRoot"></param>
        /// <param name="dbInfo"></param>
        public static DatabaseSettings LoadDatabaseSettings(string regRoot)
        {
            DatabaseSettings result = new DatabaseSettings();
            try
            {
                if (regRoot != null)
                {

                    RegistryKey regLocal = Registry.LocalMachine.OpenSubKey(regRoot + @"\DB");
                    if (regLocal == null)
                    {
                        //No registry key yet
                        return result;
                    }
                    string temp = Convert.ToString(regLocal.GetValue("DBType", null));
                    if (temp != null && temp != "")
                    {
                        DatabaseSettings.DatabaseTypeEnum dbType = (DatabaseSettings.DatabaseTypeEnum)Enum.Parse(typeof(DatabaseSettings.DatabaseTypeEnum), temp);
                        regLocal = Registry.LocalMachine.OpenSubKey(regRoot + @"\DB\" + temp);

                        switch (dbType)
                        {
                            case DatabaseSettings.DatabaseTypeEnum.Access:
                                {
                                    string path;
                                    string file;
                                    int accessCompactStart;

                                    path = Convert.ToString(regLocal.GetValue("Path", null));
                                    file = Convert.ToString(regLocal.GetValue("DBName", null));
                                    // The path is rebuilt from the folder and file name stored
                                    // separately, so "C:\Data" and "sim.mdb" become
                                    // "C:\Data\sim.mdb".
                                    path = path + @"\" + file;
                                    accessCompactStart = Convert.ToInt32(regLocal.GetValue("StartsSinceCompact", 0));
                                    result = new DatabaseSettings(path);
                                    result.Extra = accessCompactStart;
                                }
                                break;
                            case DatabaseSettings.DatabaseTypeEnum.MySQL:
                                {
                                    string server;
                                    string db;
                                    string user;
                                    string pwd;

                                    RC2CryptoServiceProvider rc2 = new RC2CryptoServiceProvider();
                                    server = Convert.ToString(regLocal.GetValue("DBServer", null));
                                    db = Convert.ToString(regLocal.GetValue("DBName", null));
                                    user = Convert.ToString(regLocal.GetValue("Parameter1", null));
                                    pwd = Convert.ToString(regLocal.GetValue("Parameter2", null));

                                    // Decrypt the input into plain text
                                    byte[] cipherByte = Convert.FromBase64String(user);
                                    rc2 = new RC2CryptoServiceProvider();
                                    MemoryStream ms = new MemoryStream(cipherByte);
                                    CryptoStream cryptStream = new CryptoStream(ms, rc2.CreateDecryptor(rKey, rIV), CryptoStreamMode.Read);
                                    StreamReader sr = new StreamReader(cryptStream);
                                    user = sr.ReadToEnd();
                                    ms.Close();

                                    cipherByte = Convert.FromBase64String(pwd);
                                    rc2 = new RC2CryptoServiceProvider();
                                    ms = new MemoryStream(cipherByte);
                                    cryptStream = new CryptoStream(ms, rc2.CreateDecryptor(rKey, rIV), CryptoStreamMode.Read);
                                    sr = new StreamReader(cryptStream);
                                    pwd = sr.ReadToEnd();
                                    ms.Close();

                                    result = new DatabaseSettings(dbType, 0, server, db, user, pwd);
                                }
                                break;
                        }
                    }
                }
                else
                {
                    result.DatabaseType = DatabaseSettings.DatabaseTypeEnum.None;
                }
            }
            catch (Exception)
            {
                result.DatabaseType = DatabaseSettings.DatabaseTypeEnum.None;
                return result;
            }
            return result;
        }
        #endregion Database settings


        /// <summary>
        /// Reads and decrypts SysDBInfo.PW. It falls back to this.dataConnection when connection is
        /// null. An empty value or any failure returns an empty string.
        /// </summary>
        public string LoadPassword(DbConnection connection)
        {
            string returnValue = "";
            try
            {
                if (connection == null)
                {
                    connection = this.dataConnection;
                }

                DataSet dB_ViewData = new DataSet();
                DataRow aRow;
                DbDataAdapter dataAdapter = DatabaseFactory.CreateDataAdapter("SELECT PW FROM SysDBInfo", connection);

                //Set the instance to be able to fill the table
                DatabaseFactory.CreateCommandBuilder(dataAdapter);

                //Fill the datatable with the corresponding information. And close the Connection after.
                dataAdapter.Fill(dB_ViewData);

                aRow = dB_ViewData.Tables[0].Rows[0];
                string temp = aRow["PW"].ToString();
                // The connection is closed as soon as the value has been read, including one
                // passed in by the caller.
                connection.Close();
                byte[] pdw = Convert.FromBase64String(temp);
                if (pdw.Length > 0)
                {
                    RC2CryptoServiceProvider rc2 = new RC2CryptoServiceProvider();

                    MemoryStream ms = new MemoryStream(pdw);
                    CryptoStream cryptStream = new CryptoStream(ms, rc2.CreateDecryptor(rKey, rIV), CryptoStreamMode.Read);
                    StreamReader tempSr = new StreamReader(cryptStream);

                    returnValue = tempSr.ReadToEnd();
                    ms.Close();
                }
                else
                {
                    returnValue = "";
                }
            }
            catch (Exception)
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Stores psword in SysDBInfo.PW, RC2-encrypted with rKey and rIV and base64-encoded, which
        /// is the format LoadPassword reads. dataConnection must be closed beforehand, because it
        /// is opened here.
        /// </summary>
        public void SavePassword(string psword)
        {
            string tempSw = null;
            MemoryStream ms;
            RC2CryptoServiceProvider rc2;
            ICryptoTransform rc2Transform;
            CryptoStream cryptStream;
            byte[] arrayResult;
            byte[] inputArray;
            try
            {
                ms = new MemoryStream();
                rc2 = new RC2CryptoServiceProvider();
                rc2Transform = rc2.CreateEncryptor(rKey, rIV);

                cryptStream = new CryptoStream(ms, rc2Transform, CryptoStreamMode.Write);

                inputArray = System.Text.Encoding.UTF8.GetBytes(psword);
                cryptStream.Write(inputArray, 0, inputArray.Length);
                // FlushFinalBlock writes the last padded block into ms. ToArray on the next lines
                // depends on it to get the full ciphertext.
                cryptStream.FlushFinalBlock();

                arrayResult = ms.ToArray();
                tempSw = Convert.ToBase64String(arrayResult);
                ms.Close();

            }
            catch (Exception)
            {
                Console.WriteLine("jhk");
            }

            this.dataConnection.Open();
            DbCommand cmd = this.dataConnection.CreateCommand();
            cmd.CommandText = "UPDATE SysDbInfo SET PW = @PW";
            DbParameter pwParam = cmd.CreateParameter();
            pwParam.ParameterName = "@PW";
            // If encryption failed, tempSw is still null and an empty string is stored. Database
            // errors from here on reach the caller.
            pwParam.Value = tempSw ?? "";
            cmd.Parameters.Add(pwParam);
            cmd.ExecuteNonQuery();
            this.dataConnection.Close();
        }

        #region Logging
        /// <summary>
        /// log4net is configured from configFile only when that file exists, and it is re-read when
        /// the file changes. Logger is assigned in every case, and ReadImportInformation uses it to
        /// log failures.
        /// </summary>
        public static void InitializeLogging(string configFile)
        {
            if (configFile != null && File.Exists(configFile))
            {
                FileInfo info = new FileInfo(configFile);
                log4net.Config.XmlConfigurator.ConfigureAndWatch(info);
            }
            DataStorage.Logger = LogManager.GetLogger(typeof(DataStorage));
        }
        #endregion
        #region Info about saving

        /// <summary>
        /// Method that gets information about saved output of a specific simulation
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public void GetReportInfoForSimulation(int saveID, out ReportLengthDSEnum reportLength, out int reportPeriods)
        {
            OutputData tempOutput = this.LoadOutputSimulationParameters(saveID);

            reportLength = (ReportLengthDSEnum)tempOutput.ReportLength;
            reportPeriods = tempOutput.ReportPeriods;
        }
        #endregion

        #region New for SyvoLia project

        /// <summary>
        /// Saves global user data with a specified type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="saveData"></param>
        public void SaveGlobalUserData(short dataType, byte[] saveData, int orderID)
        {
            DbConnection connection = null;
            try
            {
                connection = this.Connect(DatabaseSettings.Empty);

                OpenDatabaseConnection(connection);

                DataSet dB_ViewData = new DataSet();
                DataRow dataRow;

                string sql = string.Format("SELECT * FROM GlobalUserData WHERE dataType={0} AND OrderID = {1}", dataType, orderID);
                DbDataAdapter dataAdapter = DatabaseFactory.CreateDataAdapter(sql, connection);

                //Set the instance to be able to fill the table
                DatabaseFactory.CreateCommandBuilder(dataAdapter);

                //Attach event for row updated to allow write back to Access datatabase
                DatabaseFactory.AttachEvent(dataAdapter, RowUpdated, connection);

                //Fill the datatable with the corresponding information. And close the Connection after.
                dataAdapter.Fill(dB_ViewData);

                // No matching row means a new row is added. The adapter then issues an INSERT
                // instead of an UPDATE.
                if (dB_ViewData.Tables[0].Rows.Count == 0)
                {
                    dataRow = dB_ViewData.Tables[0].NewRow();
                    dB_ViewData.Tables[0].Rows.Add(dataRow);
                }
                else
                {
                    dataRow = dB_ViewData.Tables[0].Rows[0];
                }

                dataRow["DataType"] = dataType;
                dataRow["OrderID"] = orderID;
                string val = System.Convert.ToBase64String(saveData);
                dataRow["Data"] = val;

                // RowUpdated is attached to the adapter, so it runs for the written row during
                // this Update.
                dataAdapter.Update(dB_ViewData);

                CloseDatabaseConnection(connection);
            }
            catch (Exception)
            {
                this.CloseDatabaseConnection(connection);
            }
        }

        /// <summary>
        /// Loads global user data.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public byte[] LoadGlobalUserData(int dataType, int orderID)
        {
            DbConnection connection = null;
            byte[] objectToLoad = null;
            try
            {
                connection = this.Connect(DatabaseSettings.Empty);

                OpenDatabaseConnection(connection);

                DataSet dB_ViewData = new DataSet();
                DataRow dataRow = null;

                DbDataAdapter dataAdapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM GlobalUserData WHERE DataType = {0} AND OrderID = {1}", dataType, orderID), connection);

                dataAdapter.Fill(dB_ViewData);

                if (dB_ViewData.Tables[0].Rows.Count > 0)
                {
                    dataRow = dB_ViewData.Tables[0].Rows[0];
                    string sValue = Convert.ToString(dataRow["Data"]);
                    objectToLoad = Convert.FromBase64String(sValue);
                }

                this.CloseDatabaseConnection(connection);

            }
            catch
            {
                this.CloseDatabaseConnection(connection);
            }
            return objectToLoad;
        }

        /// <summary>
        /// Removes a global user data specification
        /// </summary>
        /// <param name="type"></param>
        public void RemoveGlobalUserData(int dataType, int minOrderID, int maxOrderID)
        {
            DbCommand com = null;
            string sql = "";
            DbConnection connection = null;

            try
            {
                connection = this.Connect(DatabaseSettings.Empty);

                this.OpenDatabaseConnection(connection);

                sql = string.Format("DELETE FROM GlobalUserData WHERE DataType = {0} AND OrderID BETWEEN {1} AND {2}", dataType, minOrderID, maxOrderID);

                com = connection.CreateCommand();

                com.CommandText = sql;

                com.ExecuteNonQuery();

                this.CloseDatabaseConnection(connection);
            }
            catch (Exception)
            {
                this.CloseDatabaseConnection(connection);
            }
        }
        #endregion
    }
}
