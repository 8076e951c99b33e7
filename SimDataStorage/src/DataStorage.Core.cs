#region Imports
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security.Cryptography;
    using log4net;
    using SyvoLia.Baseclasses;
#endregion

namespace SimDataStorage
{
    /// <summary>
    /// Core of the storage: the singleton, logging, settings shared with the user interface and the
    /// global lists that are kept as one serialized blob per save (SaveID -1 = global data).
    /// </summary>
    public partial class DataStorage
    {
        #region Fields
            private static DataStorage m_Instance;
            private ILog log;
            public static ILog Logger = log4net.LogManager.GetLogger(typeof(DataStorage));
            public static DebugLevelEnum DebugLevel = DebugLevelEnum.NoDebug;
            /// <summary>
            /// The registry key under HKLM that holds the settings, e.g. SOFTWARE\MineSimulator.
            /// </summary>
            public static string RegistryRoot;
            /// <summary>
            /// A database given at start (instead of the registry settings); null DataBase = none.
            /// </summary>
            public static DatabaseSettings InitialDataBase = new DatabaseSettings();
            public static ResourceSet LanguageResource;
            public static Color ColorDifferent = Color.LightPink;
            public static Icon DialogIcon;
            public static Color[] ActivityColors = GraphicActivity.ActivityColors;
            public static EventLog ApplicationLog;
            private static bool enableApplicationLog;
            private const bool TESTNEWDBSTRUCTURE = false;
            // True gives every opened simulation an empty layout (a trial of the new graphic layout); off.
            private const bool TempNewGL = false;
            private static readonly object LockObjectForSerialization = new object();
            // Called with the controller objects of an opened simulation when set; nothing in the repo sets it.
            private static Action<ControllerObjectList> bf;

            // Key of the database user and password this program keeps in the registry and SysDBInfo.
            private static readonly byte[] rKey = { 0x4d, 0x69, 0x6e, 0x65, 0x53, 0x69, 0x6d, 0x44, 0x42, 0x53, 0x65, 0x74, 0x74, 0x69, 0x6e, 0x67 };
            private static readonly byte[] rIV = { 0x53, 0x69, 0x6d, 0x44, 0x61, 0x74, 0x61, 0x31 };
            // The key of the update stamp is not in the repo: a new key each run, so no stamp made elsewhere passes.
            private static readonly byte[] rKey2 = NewKey(16);
            private static readonly byte[] rIV2 = NewKey(8);
        #endregion

        private static byte[] NewKey(int length)
        {
            byte[] key = new byte[length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(key);
            return key;
        }

        #region Global lists
            private GeneralSettings LoadGeneral(int saveID, out string comments)
            {
                object[] data = LoadObject("GeneralSettings", saveID) as object[];
                comments = data == null ? "" : (string)data[1];
                return data == null ? null : (GeneralSettings)data[0];
            }

            private bool SaveGeneral(GeneralSettings settings, int saveID, string comments, out string error)
            {
                return SaveObject("GeneralSettings", new object[] { settings, comments }, saveID, out error);
            }

            private MaterialList LoadMaterials(int saveID) { return (MaterialList)LoadObject("Materials", saveID) ?? new MaterialList(); }
            private bool SaveMaterials(MaterialList list, int saveID, out string error) { return SaveObject("Materials", list, saveID, out error); }

            private MineralList LoadMinerals(int saveID) { return (MineralList)LoadObject("Minerals", saveID) ?? new MineralList(); }
            private bool SaveMinerals(MineralList list, int saveID, out string error) { return SaveObject("Minerals", list, saveID, out error); }

            private FaceProfileList LoadFaceProfiles(int saveID) { return (FaceProfileList)LoadObject("FaceProfiles", saveID) ?? new FaceProfileList(); }
            private bool SaveFaceProfiles(FaceProfileList list, int saveID, out string error) { return SaveObject("FaceProfiles", list, saveID, out error); }

            private RockProfileList LoadRockProfiles(int saveID) { return (RockProfileList)LoadObject("RockProfiles", saveID) ?? new RockProfileList(); }
            private bool SaveRockProfiles(RockProfileList list, int saveID, out string error) { return SaveObject("RockProfiles", list, saveID, out error); }

            private ResourcePoolDataList LoadResourcePools(int saveID) { return (ResourcePoolDataList)LoadObject("ResourcePoolData", saveID) ?? new ResourcePoolDataList(); }
            private bool SaveResourcePools(ResourcePoolDataList list, int saveID, out string error) { return SaveObject("ResourcePoolData", list, saveID, out error); }

            private ActivityCycle LoadUserDefinedActivities(int saveID) { return (ActivityCycle)LoadObject("UserDefinedActivities", saveID); }
            private bool SaveUserDefinedActivities(ActivityCycle list, int saveID, out string error) { return SaveObject("UserDefinedActivities", list, saveID, out error); }

            private LightVehicleDisturbanceConfigurationList LoadLightVehicleDisturbanceConfigurations(int saveID) { return (LightVehicleDisturbanceConfigurationList)LoadObject("LightVehicleDisturbance", saveID) ?? new LightVehicleDisturbanceConfigurationList(); }
            private bool SaveLightVehicleDisturbanceConfigurations(LightVehicleDisturbanceConfigurationList list, int saveID, out string error) { return SaveObject("LightVehicleDisturbance", list, saveID, out error); }

            private ActivityPrecheckInfoListCollection LoadPrecheckConfigurations(int saveID) { return (ActivityPrecheckInfoListCollection)LoadObject("PrecheckConfigurations", saveID) ?? new ActivityPrecheckInfoListCollection(); }
            private bool SavePrecheckConfigurations(ActivityPrecheckInfoListCollection list, int saveID, out string error) { return SaveObject("PrecheckConfigurations", list, saveID, out error); }

            /// <summary>
            /// The shift exceptions of a save; version is the layout of the stored data (0 = current).
            /// </summary>
            private ShiftExceptionsList LoadShiftException(int saveID, int version) { return (ShiftExceptionsList)LoadObject("ShiftExceptions", saveID) ?? new ShiftExceptionsList(); }
            private bool SaveShiftException(ShiftExceptionsList list, int saveID, out string error) { return SaveObject("ShiftExceptions", list, saveID, out error); }

            /// <summary>
            /// Stores the shift itself (its periods) in the Data of the ShiftSchedules row shiftID.
            /// </summary>
            private bool SaveShift(int shiftID, Shift shift, out string error)
            {
                return SaveObject("ShiftSchedules", shift, shiftID, out error, "ID");
            }

            /// <summary>
            /// Reads the shift schedules of a save in their order, with the rolling shifts they name.
            /// </summary>
            private ShiftList LoadShiftSchedules(int saveID)
            {
                ShiftList shifts = new ShiftList();
                DbConnection conn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                try
                {
                    DataSet set = new DataSet();
                    DatabaseFactory.CreateDataAdapter("SELECT * FROM ShiftSchedules WHERE SaveID = " + saveID.ToString() + " ORDER BY OrderID", conn).Fill(set);
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        Shift shift = (Shift)LoadObject("ShiftSchedules", Convert.ToInt32(row["ID"]), "ID");
                        if (shift == null)
                            continue;
                        shift.Name = row["ShiftName"].ToString();
                        shift.ExtraWorkerTime = Convert.ToInt32(row["ExtraWorkerTime"]);
                        shift.MealBreakVariation = Convert.ToInt32(row["BreakStartVarianceTime"]);
                        shift.ShiftEndVariation = Convert.ToInt32(row["ShiftEndVarianceTime"]);
                        shifts.Add(shift);
                    }
                }
                finally
                {
                    CloseDatabaseConnection(conn);
                }
                return shifts;
            }

            /// <summary>
            /// Shift schedules of databases before version 50, read for the conversion to the current form.
            /// </summary>
            private ShiftList LoadShiftSchedulesOldFormat(int saveID)
            {
                return LoadShiftSchedules(saveID);
            }

            /// <summary>
            /// Deletes the shift schedules of a save whose IDs are not in keep, with their rolling shifts.
            /// </summary>
            private void RemoveShiftSchedules(int[] keep, int saveID)
            {
                string notIn = keep.Length == 0 ? "" : " AND ID NOT IN (" + string.Join(",", keep) + ")";
                string ids = "SELECT ID FROM ShiftSchedules WHERE SaveID = " + saveID.ToString() + notIn;
                DbConnection conn = Connect(DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                try
                {
                    DataSet set = new DataSet();
                    DatabaseFactory.CreateDataAdapter(ids, conn).Fill(set);
                    DbCommand comm = conn.CreateCommand();
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        comm.CommandText = "DELETE FROM RollingShifts WHERE ShiftID = " + row["ID"];
                        comm.ExecuteNonQuery();
                        comm.CommandText = "DELETE FROM ShiftSchedules WHERE ID = " + row["ID"];
                        comm.ExecuteNonQuery();
                    }
                }
                finally
                {
                    CloseDatabaseConnection(conn);
                }
            }
        #endregion

        #region Blob helpers
            /// <summary>
            /// Writes obj binary-serialized into the Data of the row of table whose keyColumn is id (inserted or replaced).
            /// </summary>
            private bool SaveObject(string table, object obj, int id, out string error, string keyColumn = "SaveID")
            {
                error = "";
                if (obj == null)
                    return true;
                DbConnection conn = null;
                try
                {
                    conn = Connect(DatabaseSettings.Empty);
                    OpenDatabaseConnection(conn);
                    MemoryStream ms = new MemoryStream();
                    new BinaryFormatter().Serialize(ms, obj);
                    DataSet set = new DataSet();
                    DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + table + " WHERE " + keyColumn + " = " + id.ToString(), conn);
                    DatabaseFactory.CreateCommandBuilder(adap);
                    adap.Fill(set);
                    DataRow row = set.Tables[0].Rows.Count > 0 ? set.Tables[0].Rows[0] : set.Tables[0].NewRow();
                    row[keyColumn] = id;
                    if (set.Tables[0].Columns.Contains("SavedInVersion"))
                        row["SavedInVersion"] = DBversion;
                    row["Data"] = ConvertToBinaryString(ms.GetBuffer(), 0, ms.Length);
                    if (row.RowState == DataRowState.Detached)
                        set.Tables[0].Rows.Add(row);
                    adap.Update(set);
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
                if (conn != null)
                    CloseDatabaseConnection(conn);
                return error == "";
            }

            /// <summary>
            /// Reads the object saved in the row of table whose keyColumn is id; null when there is none or it cannot be read.
            /// </summary>
            private object LoadObject(string table, int id, string keyColumn = "SaveID")
            {
                DbConnection conn = null;
                object result = null;
                try
                {
                    conn = Connect(DatabaseSettings.Empty);
                    OpenDatabaseConnection(conn);
                    DataSet set = new DataSet();
                    DatabaseFactory.CreateDataAdapter("SELECT Data FROM " + table + " WHERE " + keyColumn + " = " + id.ToString(), conn).Fill(set);
                    if (set.Tables[0].Rows.Count > 0 && set.Tables[0].Rows[0]["Data"] != DBNull.Value)
                    {
                        string str = (string)set.Tables[0].Rows[0]["Data"];
                        byte[] data = new byte[str.Length];
                        ConvertToMemoryStream(str, 0, str.Length, data);
                        result = new BinaryFormatter { Binder = new SimBasics.OwnTypesDeserializationBinder() }.Deserialize(new MemoryStream(data));
                    }
                }
                catch (Exception ex)
                {
                    WriteApplicationLog(string.Format("Could not load {0} {1} = {2}", table, keyColumn, id), EventLogEntryType.Error, 9002, 1, null, ex);
                }
                if (conn != null)
                    CloseDatabaseConnection(conn);
                return result;
            }
        #endregion
    }
}
