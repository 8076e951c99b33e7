/*
 * Saves, loads and prunes per-vehicle records, value distributions, activity cycles and their
 * activities in the relational store. Queries are built with String.Format and run through
 * DataAdapter and DataSet. Each method that queries the database opens its own connection with
 * Connect and OpenDatabaseConnection, and closes it on both the success path and the exception
 * path. Activity cycles are saved cycle by cycle: the cycle row is written first so its ID exists,
 * then SaveActivity writes each activity under that ID, and then RemoveActivities and
 * RemoveActivityCycles delete rows the saved list no longer holds. Distributions follow the same
 * pattern, with a header row in Distributions and its items in Distribution. Loading activities is
 * bracketed by GetDeserializeFormatterWithBinder and RestorePreviousBinders, using a version taken
 * from DatabaseUpdateInformation, the SavedInVersion column or the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using SyvoLia.Baseclasses;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;

namespace SimDataStorage
{
	/// <summary>
	/// This class handles saving and loading to a database.
	/// </summary>
	public partial class DataStorage: ISimStat, IDisposable
	{
	    /// <summary>
	    /// Doubles each single quote so the value can sit inside a '...' literal in the formatted
	    /// SQL. For example, it's becomes it''s. A null input returns null, and String.Format
	    /// renders that as an empty string inside the quotes.
	    /// </summary>
	    private static string EscapeSqlText(string text)
	    {
	        return text == null ? null : text.Replace("'", "''");
	    }

	    /// <summary>
	    /// Deletes every VehicleBase row of the save whose ID is not in notThese, together with its
	    /// cost, availability and statistics rows. Any exception is swallowed, so the caller gets
	    /// no signal that the delete failed.
	    /// </summary>
	    private void RemoveVehicles(int saveID, int[] notThese)
		{
			DbCommand cmd=null;
			string sqlString = "";

			DbConnection connection = null;
			try
			{
				connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

				DataSet dataSet = new DataSet();

                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM VehicleBase WHERE SaveID = {0}", saveID), connection);
				adapter.Fill(dataSet);

				int i, j, k=0, removeIndex=0;
				// The array size assumes every ID in notThese is one of the fetched rows, so that
				// the rows not kept number exactly the difference. For example, 5 rows with 2 kept
				// IDs give 3 slots.
				int[] toBeRemoved = new int[dataSet.Tables[0].Rows.Count - notThese.Length];
				if (dataSet.Tables[0].Rows.Count > 0)
				{
					for (i=0;i<dataSet.Tables[0].Rows.Count;i++)
                    {
                    	k = Convert.ToInt32(dataSet.Tables[0].Rows[i]["ID"]);
                    	// The for loop has an empty body and only does a linear search: j reaches
                    	// notThese.Length only when k is not found in the list.
                    	for (j=0;j<notThese.Length && notThese[j] != k; j++);
                    	if (j >= notThese.Length)
                    	{
                    		//If we are here, the vehicle should be removed
                    		toBeRemoved[removeIndex++] = k;
                    	}
                    }
				}
                // One command object is reused for every DELETE, with only its CommandText
                // changing between calls.
                cmd = connection.CreateCommand();
				// For each vehicle, the dependent rows (costs, availability periods, availability)
				// are deleted before the VehicleBase row, and its state statistics are deleted
				// last.
				for (i=0;i<toBeRemoved.Length; i++)
				{
					//Remove all data from VehicleCosts
					sqlString = String.Format("DELETE FROM VehicleCosts WHERE VehicleBaseID = {0}", toBeRemoved[i]);
					cmd.CommandText = sqlString;
                    cmd.ExecuteNonQuery();

                    //Remove availability.
                    sqlString = string.Format("DELETE FROM AvailabilityPeriods WHERE AvailabilityID = (SELECT ID FROM Availability WHERE VehicleID = {0})",  toBeRemoved[i]);
					// The periods are deleted before the Availability row because the subquery
					// finds their AvailabilityID through that row. If the order were reversed, the
					// subquery would match nothing and the periods would be left behind.
					cmd.CommandText = sqlString;
                    cmd.ExecuteNonQuery();

                    sqlString = String.Format("DELETE FROM Availability WHERE VehicleID = {0}", toBeRemoved[i]);
					cmd.CommandText = sqlString;
                    cmd.ExecuteNonQuery();

                    //Remove VehicleBase.
                    sqlString = String.Format("DELETE FROM VehicleBase WHERE SaveID = {0} AND ID = {1}", saveID, toBeRemoved[i]);
					// SaveID is also part of this filter, so a vehicle ID is only removed within
					// the given save.
					cmd.CommandText = sqlString;
                    cmd.ExecuteNonQuery();

                    sqlString = String.Format("DELETE FROM VehicleStateStatistics WHERE VehicleID = {0}", toBeRemoved[i]);
					cmd.CommandText = sqlString;
                    cmd.ExecuteNonQuery();

                }

                CloseDatabaseConnection(connection);
            }
			catch (Exception ex)
			{
                // The connection is closed here as well, because an exception thrown part way
                // through would otherwise leave it open.
                CloseDatabaseConnection(connection);
				//Don't throw the exception
			}
		}

		/// <summary>
		/// Appends one period per VehicleStateStatistics row of this vehicle, taken in ID order, to
		/// both statistics lists of veh. Nothing is added when there are no rows, and an exception
		/// is swallowed after closing the connection.
		/// </summary>
		private void LoadVehicleOutput(MineVehicle veh)
		{
            DbConnection connection = null;
            try
			{
				connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

				DataSet dataSet = new DataSet();
				DataRow row = null;

                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM VehicleStateStatistics WHERE VehicleID = {0} ORDER BY ID", veh.DBID), connection);
				adapter.Fill(dataSet);

                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    // The row layout is three leading columns that are skipped, then the main
                    // values, then the sub values. For example, 20 columns with 5 sub types give
                    // statLength 12: the main values are in columns 3 to 14 and the sub values in
                    // columns 15 to 19.
                    int statLength = dataSet.Tables[0].Rows[0].ItemArray.Length - 3 - MineVehicle.NumberOfSubTimeStatisticTypes;
                    int subLength = MineVehicle.NumberOfSubTimeStatisticTypes;
                    double[] statistics = null;
                    double[] subStatistics = null;
                    for (int rowIndex = 0; rowIndex < dataSet.Tables[0].Rows.Count; rowIndex++)
                    {
                        row = dataSet.Tables[0].Rows[rowIndex];
                        statistics = new double[statLength];
                        // The sub array has one slot more than there are sub types. Slot 0 is
                        // never filled and stays 0.0, and the values go into slots 1 to
                        // NumberOfSubTimeStatisticTypes.
                        subStatistics = new double[MineVehicle.NumberOfSubTimeStatisticTypes + 1];
                        for (int i = 0; i < statLength; i++)
                        {
                            statistics[i] = Convert.ToDouble(row[3 + i]);
                        }
                        for (int i = 0; i < subLength; i++)
                        {
                            subStatistics[i + 1] = Convert.ToDouble(row[3+statLength + i]);
                        }
                        // Each period index is the list count before the Add. Periods are
                        // therefore numbered 0, 1, 2 for an empty list, and continue from the
                        // existing count otherwise.
                        veh.StatisticsTimePerTimeTypePerPeriod.Add(new TimeStatisticsInfo(veh.StatisticsTimePerTimeTypePerPeriod.Count, statistics));
                        veh.StatisticsSubTimePerTimeTypePerPeriod.Add(new TimeStatisticsInfo(veh.StatisticsSubTimePerTimeTypePerPeriod.Count, subStatistics));
                    }
                }
                CloseDatabaseConnection(connection);
			}
			catch (Exception ex)
			{
                CloseDatabaseConnection(connection);
			}
		}

        /// <summary>
        /// Inserts or updates the single Distributions header row for this save, identifier and
        /// master, then rewrites all of its Distribution item rows. It returns true only when no
        /// error text was collected. When masterID is Guid.Empty it also removes other header rows
        /// for the identifier.
        /// </summary>
        private bool SaveDistributions(DistributionInfoList diList, int saveID, Guid masterID, string identifier, out string error)
        {
            error = "";
            DbConnection connection = null;
            try
            {
                DatabaseSettings databaseSettings = DataStorage.DatabaseSettings.Empty;

                connection = Connect(databaseSettings);
                OpenDatabaseConnection(connection);

                bool add = false;
                DataSet dataSet = new DataSet();
                DataRow newRow;
                // The header is matched on all three of SaveID, Identifyer and MasterID. Only the
                // first matching row is updated below.
                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM Distributions WHERE SaveID = {0} and Identifyer = '{1}' and MasterID='{2}'", saveID, EscapeSqlText(identifier), masterID), connection);
                DatabaseFactory.CreateCommandBuilder(adapter);
                // The RowUpdated handler is attached to the adapter before Update is called, and
                // the new row's ID is read back right after that Update.
                DatabaseFactory.AttachEvent(adapter, RowUpdated, connection);
                adapter.Fill(dataSet);
                // When diList is null this list stays empty. With an empty masterID,
                // RemoveDistributions then deletes every header row for this save and identifier.
                List<int> keepThese = new List<int>(5);

                if (diList != null)
                {
                    if (dataSet.Tables[0].Rows.Count == 0)
                    {
                        newRow = dataSet.Tables[0].NewRow();
                        dataSet.Tables[0].Rows.Add(newRow);
                        add = true;
                    }
                    else
                    {
                        newRow = dataSet.Tables[0].Rows[0];
                    }

                    // The Identifyer column is written only when GetDBVersion reports 73 or more.
                    // Lower versions leave that field unset on a new row.
                    int version = GetDBVersion(databaseSettings);
                    newRow["SaveID"] = saveID;
                    newRow["MasterID"] = masterID;
                    if (version >= 73)
                    {
                        newRow["Identifyer"] = identifier;
                    }
                    newRow["DistributionType"] = diList.DistributionType;
                    newRow["UseFaceProfiles"] = diList.UseFaceProfiles;
                    newRow["ValueBasis"] = (short)diList.ValueBasis;
                    // UserDistributionID is set only for user-defined types. An updated row
                    // otherwise keeps whatever value it held before.
                    if (diList.DistributionType == DistributionInfo.DistributionEnum.UserDefined)
                    {
                        newRow["UserDistributionID"] = diList.UserDefinedDistributionID.ToString();
                    }
                    // Update inserts or modifies the header row, and its ID then becomes the
                    // DistributionsID of every item row written below.
                    adapter.Update(dataSet);
                    int distributionsDBid = Convert.ToInt32(newRow["ID"]);
                    keepThese.Add(distributionsDBid);
                    // An existing header has its old item rows deleted first, because
                    // SaveDistribution(int overload) only ever inserts. Without this step, items
                    // removed from the list would stay in the table and be loaded again later.
                    if (!add)
                    {
                        DbCommand cmd = connection.CreateCommand();
                        string sqlString = String.Format("DELETE FROM Distribution WHERE SaveID = {0} and DistributionsID={1}", saveID, distributionsDBid);
                        cmd.CommandText = sqlString;
                        cmd.ExecuteNonQuery();
                    }

                    for (int i = 0; i < diList.Count; i++)
                    {
                        if (!SaveDistribution(diList[i], saveID, distributionsDBid, out error))
                        {
                            // The out argument already put the item's error text into error. The
                            // catch then appends this message, which contains that text again, and
                            // the method returns false.
                            throw new Exception(String.Format("Error when saving distribution with identifyer {0}. Error:{1}", identifier, error));
                        }
                    }
                }
                // RemoveDistributions is called only for an empty master. Because Guid.Empty
                // selects its keep-list mode, every header for the save and identifier, whatever
                // its MasterID, is deleted unless its ID is in keepThese.
                if (masterID == Guid.Empty)
                {
                    RemoveDistributions(saveID, identifier, Guid.Empty, keepThese);
                }
                CloseDatabaseConnection(connection);
            }
            catch (Exception ex)
            {
                error += ex.Message + "\n";
                CloseDatabaseConnection(connection);
            }

            // Success is decided only by error still being the empty string. Any exception,
            // including the one thrown for a failed item, makes the result false.
            if (error == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves a single distribution by wrapping it in a new list with Absolute value basis and
        /// face profiles off. The header row is therefore written with those two settings, whatever
        /// the caller used elsewhere.
        /// </summary>
        private bool SaveDistribution(DistributionInfo di, int saveID, Guid masterID, string identifier, out string error)
        {
            error = null;
            DistributionInfoList diList = new DistributionInfoList(ValueBasisEnum.Absolute, false);
            diList.AddToList(di);
            return SaveDistributions(diList, saveID, masterID, identifier, out error);
        }

        /// <summary>
        /// Always adds one new Distribution row under distributionsID and never updates an existing
        /// one. The caller is relied on to have deleted the old rows first.
        /// </summary>
        private bool SaveDistribution(DistributionInfo di, int saveID, int distributionsID, out string error)
        {
            error = "";
            DbConnection connection = null;
            try
            {
                connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

                DataSet dataSet = new DataSet();
                DataRow newRow;
                // The fill is needed only so the table has the column schema that NewRow uses. The
                // rows it loads are left unchanged.
                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM Distribution WHERE SaveID = {0} and DistributionsID = {1}", saveID, distributionsID), connection);
                DatabaseFactory.CreateCommandBuilder(adapter);
                adapter.Fill(dataSet);

                newRow = dataSet.Tables[0].NewRow();
                dataSet.Tables[0].Rows.Add(newRow);

                newRow["SaveID"] = saveID;
                newRow["DistributionsID"] = distributionsID;
                newRow["DistributionType"] = (int)di.DistributionType;
                if (di.DistributionType == DistributionInfo.DistributionEnum.UserDefined)
                {
                    newRow["UserDistributionID"] = di.UserDefinedDistributionID.ToString();
                }
                // The values go to columns Value1, Value2 and so on, as many as ValueList has. A
                // list of three values writes Value1 to Value3.
                for (int i = 0; i < di.ValueList.Length; i++)
                {
                    newRow[String.Format("Value{0}", i + 1)] = di.ValueList[i];
                }
                // The face profile columns are written only when FaceInfo is set.
                // LoadDistributions reads an empty FaceProfileID back as having no face profile.
                if (di.FaceInfo != null)
                {
                    newRow["FaceProfileID"] = di.FaceInfo.GUID.ToString();
                    newRow["FaceProfileActive"] = di.FaceInfo.Active;
                }

                adapter.Update(dataSet);
                CloseDatabaseConnection(connection);
            }
            catch (Exception ex)
            {
                error += ex.Message + "\n";
                CloseDatabaseConnection(connection);
            }

            if (error == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds a DistributionInfoList from the first matching header row and all of its item
        /// rows. It returns null when no header matches or when any exception occurs.
        /// </summary>
        private DistributionInfoList LoadDistributions(int saveID, Guid masterID, string identifyer)
        {
            DbConnection connection = null;
            DistributionInfoList ret = null;
            try
            {
                connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

                DataSet dataSet = new DataSet();
                DataRow row = null;

                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM Distributions WHERE SaveID = {0} and Identifyer='{1}' and MasterID='{2}'", saveID, EscapeSqlText(identifyer), masterID), connection);
                adapter.Fill(dataSet);

                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    row = dataSet.Tables[0].Rows[0];
                    bool useFaceProfiles = Convert.ToBoolean(row["UseFaceProfiles"]);
                    ValueBasisEnum valuebases = ValueBasisEnum.Absolute;
                    // Tables without a ValueBasis column are read with the Absolute basis.
                    if (dataSet.Tables[0].Columns.Contains("ValueBasis"))
                    {
                        valuebases = (ValueBasisEnum)Convert.ToInt16(row["ValueBasis"]);
                    }
                    ret = new DistributionInfoList(valuebases, useFaceProfiles);

                    DistributionInfo.DistributionEnum dType = (DistributionInfo.DistributionEnum)Convert.ToInt32(row["DistributionType"]);
                    // A user-defined header stores its GUID in UserDistributionID, and only the
                    // other types are copied into DistributionType.
                    if (dType == DistributionInfo.DistributionEnum.UserDefined)
                    {
                        ret.UserDefinedDistributionID = new Guid(Convert.ToString(row["UserDistributionID"]));
                    }
                    else
                    {
                        ret.DistributionType = dType;
                    }
                    int distributionsID = Convert.ToInt32(row["ID"]);
                    // The dataset is cleared before the second fill so that the header row is not
                    // read back as a distribution item. The item query filters by DistributionsID
                    // only, not by SaveID.
                    dataSet.Clear();

                    adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM Distribution WHERE DistributionsID = {0}", distributionsID), connection);
                    adapter.Fill(dataSet);

                    DistributionInfo di = null;
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        row = dataSet.Tables[0].Rows[i];
                        dType = (DistributionInfo.DistributionEnum)Convert.ToInt32(row["DistributionType"]);

                        di = new DistributionInfo(dType);
                        if (dType == DistributionInfo.DistributionEnum.UserDefined)
                        {
                            di.UserDefinedDistributionID = new Guid(Convert.ToString(row["UserDistributionID"]));
                        }
                        // The number of values read follows the length of the ValueList that the
                        // new DistributionInfo creates for its type. Value1 to ValueN are read in
                        // that order.
                        for (int j = 0; j < di.ValueList.Length; j++)
                        {
                            di.ValueList[j] = Convert.ToDouble(row[String.Format("Value{0}", j + 1)]);
                        }
                        // A DBNull FaceProfileID converts to an empty string, which leaves
                        // FaceInfo unset.
                        string faceProfileGUID = Convert.ToString(row["FaceProfileID"]);
                        if (!string.IsNullOrEmpty(faceProfileGUID))
                        {
                            di.FaceInfo = new FaceProfileInfo(new Guid(faceProfileGUID));
                            di.FaceInfo.Active = Convert.ToBoolean(row["FaceProfileActive"]);
                        }
                        ret.AddToList(di);
                    }
                }
                CloseDatabaseConnection(connection);
            }
            catch (Exception ex)
            {
                CloseDatabaseConnection(connection);
            }
            return ret;
        }

        /// <summary>
        /// Returns whatever the loaded list gives for Guid.Empty, or null when LoadDistributions
        /// found no header or failed.
        /// </summary>
        private DistributionInfo LoadDistribution(int saveID, Guid masterID, string identifier)
        {
            DistributionInfoList diList = LoadDistributions(saveID, masterID, identifier);
            if (diList != null)
            {
                return diList.GetDistribution(Guid.Empty);
            }
            return null;
        }

        /// <summary>
        /// Deletes Distributions header rows and their Distribution item rows in one of two modes.
        /// With a non-empty onlyThisMaster, it removes the headers of that master and ignores
        /// keepThese. With Guid.Empty, it removes every header of the save and identifier whose ID
        /// is not in keepThese, and keepThese is read only in that mode.
        /// </summary>
        private void RemoveDistributions(int saveID, string identifyer, Guid onlyThisMaster, List<int> keepThese)
        {
            DbCommand cmd=null;
            string sqlString = "";
            DbConnection connection = null;
            try
            {
                connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);
                List<int> remove = new List<int>();

                DataSet dataSet;
                DbDataAdapter adapter;
                if (onlyThisMaster != Guid.Empty)
                {
                    dataSet = new DataSet();
                    // This join only finds headers that have at least one item row. Such a header
                    // is returned once per item, so its ID can enter remove several times, and the
                    // repeated deletes then match nothing.
                    adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT Distributions.ID FROM Distributions, Distribution WHERE Distribution.DistributionsID = Distributions.ID and Distributions.SaveID = {0} and Distributions.Identifyer='{1}' and Distributions.MasterID='{2}'", saveID, EscapeSqlText(identifyer), onlyThisMaster), connection);
                    adapter.Fill(dataSet);

                    if (dataSet.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                        {
                            int distributionsID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["ID"]);
                            remove.Add(distributionsID);
                        }
                    }
                }
                else
                {
                    dataSet = new DataSet();
                    // This query has no MasterID filter, so header rows of every master are
                    // candidates for removal.
                    adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM Distributions WHERE SaveID = {0} and Identifyer='{1}'", saveID, EscapeSqlText(identifyer)), connection);
                    adapter.Fill(dataSet);

                    if (dataSet.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                        {
                            int distributionsID = Convert.ToInt32(dataSet.Tables[0].Rows[i]["ID"]);
                            if (keepThese.IndexOf(distributionsID) < 0)
                            {
                                remove.Add(distributionsID);
                            }
                        }
                    }
                }
                cmd = connection.CreateCommand();
                // For each ID, the item rows are deleted before the header row itself.
                for (int i = 0; i < remove.Count; i++)
                {
                    sqlString = String.Format("DELETE FROM Distribution WHERE SaveID = {0} and DistributionsID={1}", saveID, remove[i]);
                    cmd.CommandText = sqlString;
                    cmd.ExecuteNonQuery();
                    sqlString = String.Format("DELETE FROM Distributions WHERE SaveID = {0} AND Identifyer = '{1}' and ID={2}", saveID, EscapeSqlText(identifyer), remove[i]);
                    cmd.CommandText = sqlString;
                    cmd.ExecuteNonQuery();
                }
                CloseDatabaseConnection(connection);
            }
            catch (Exception ex)
            {
                // Errors are only written to the console. The caller, such as SaveDistributions,
                // gets no signal that the removal failed.
                Console.WriteLine(ex.Message);
                CloseDatabaseConnection(connection);
            }
        }
        /// <summary>
        /// Writes every cycle of the list as an ActivityCycle row, each activity of a cycle through
        /// SaveActivity, and then prunes rows the list no longer holds. The result is true only
        /// when no error text was collected.
        /// </summary>
        private bool SaveActivityCycles(ActivityCycleList list, int saveID, out string error)
        {
            error = "";
            DbConnection connection = null;
            try
            {
                connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

                DataSet dataSet = new DataSet();
                DataRow newRow;
                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM ActivityCycle WHERE SaveID = {0}", saveID), connection);
                DatabaseFactory.CreateCommandBuilder(adapter);
                DatabaseFactory.AttachEvent(adapter, RowUpdated, connection);
                adapter.Fill(dataSet);
                int i = 0;
                string errTxt;
                ActivityCycle ac = null;
                DataRow[] rows = null;
                ArrayList arr = new ArrayList();
                int[] keepThese = null;
                // OK is never reset inside the loop. After the first activity fails, activity
                // pruning is skipped for that cycle and all later cycles, and so is the final
                // cycle pruning, so nothing is deleted on a partial failure.
                bool OK = true;
                for (int listIndex = 0; listIndex < list.Count; listIndex++)
                {
                    ac = list[listIndex];
                    // A cycle with an empty GUID is never matched to a row and always gets a new
                    // row. This means saving it twice creates two rows.
                    if (ac.GUID.Equals(Guid.Empty))
                    {
                        rows = null;
                    }
                    else
                    {
                        // DataTable.Select filters the rows already loaded in memory for this save
                        // by the GuidData text. Only the first match is reused.
                        rows = dataSet.Tables[0].Select(String.Format("GuidData='{0}'",ac.GUID));
                    }
                    if (rows == null || rows.Length == 0)
                    {
                        newRow = dataSet.Tables[0].NewRow();
                        dataSet.Tables[0].Rows.Add(newRow);
                    }
                    else
                    {
                        newRow = rows[0];
                    }

                    newRow["Name"] = ac.Name;
                    newRow["SaveID"] = saveID;
                    // CycleID and UseEvents are always written as 0 and false. UseAsDefault holds
                    // the list's default GUID as text on every cycle row.
                    newRow["CycleID"] = 0;
                    newRow["UseEvents"] = false;
                    newRow["UseAsDefault"] = list.DefaultGuidForNewSections.ToString();
                    newRow["GuidData"] = ac.GUID;
                    newRow["ListType"] = ac.ActivityListType;
                    if (dataSet.Tables[0].Columns.Contains("SavedInVersion"))
                    { newRow["SavedInVersion"] = DBversion; }
                    // Recording the version here lets LoadActivityCycles prefer it over the
                    // per-row SavedInVersion column.
                    if(DatabaseUpdateInformation != null)
                        { DatabaseUpdateInformation.ActivityCyclesSavedInVersion = DBversion; }
                    // Update runs once per cycle so that the cycle row has its ID before the
                    // activities that point to it are saved.
                    adapter.Update(dataSet);
                    
                    int sectioncycleID = Convert.ToInt32(newRow["ID"]);
                    arr.Add(sectioncycleID);
                    ArrayList keep = new ArrayList();
                    for (i = 0; i < ac.Count; i++)
                    {
                        // The index i is stored as OrderID, and LoadActivities later sorts by that
                        // column to restore the activity order.
                        if (!SaveActivity(ac[i], saveID, sectioncycleID, i, out errTxt))
                        {
                            OK = false;
                            error += string.Format("Activity {0}:{1}\n", ac[i].ActivityName, errTxt);
                        }
                        else
                        {
                            // SaveActivity sets DBID after its Update, so keep receives the ID of
                            // the row just written.
                            keep.Add(ac[i].DBID);
                        }
                    }

                    if (OK)
                    {
                        keepThese = new int[keep.Count];
                        for (i = 0; i < keepThese.Length; i++)
                            keepThese[i] = (int)keep[i];
                        // RemoveActivities deletes the rows of this cycle that are not in
                        // keepThese, for example activities removed from the cycle since the last
                        // save.
                        RemoveActivities(saveID, sectioncycleID, keepThese);
                    }
                }
                if (OK)
                {
                    //Remove all unwanted sectioncycles
                    keepThese = new int[arr.Count];
                    for (i=0; i<keepThese.Length; i++)
                        keepThese[i] = (int)arr[i];
                    // RemoveActivityCycles deletes the ActivityCycle rows of this save that are
                    // not in arr, and leaves the Activity rows untouched.
                    RemoveActivityCycles(saveID, keepThese);
                }
                CloseDatabaseConnection(connection);
            }
            catch (Exception ex)
            {
                CloseDatabaseConnection(connection);
                error +="Error in save activity cycles:" + ex.Message +"\n";
                // The exception is logged with event id 9000, and the non-empty error then makes
                // the method return false.
                WriteApplicationLog(error, EventLogEntryType.Error, 9000, 0, null, ex);
            }

            
            if (error != "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds an ActivityCycleList from every ActivityCycle row of the save, loading each
        /// cycle's activities through LoadActivities. It returns null when the save has no cycle
        /// rows or when an exception occurs.
        /// </summary>
        private ActivityCycleList LoadActivityCycles(int saveID, int savedInVersion)
        {
            DbConnection connection = null;
            ActivityCycleList activityCycleList = null;
            try
            {
                connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

                DataSet dataSet = new DataSet();

                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM ActivityCycle WHERE SaveID = {0}", saveID), connection);
                adapter.Fill(dataSet);
                ActivityCycle ac = null;
                List<Activity> activityList = null;
                bool foundBadGuids = false;
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    activityCycleList = new ActivityCycleList();
                    string gD = "";
                    Guid g = Guid.Empty;
                    object defobj = null;
                    int ver = 0;
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        ver = 0;
                        // savedInVersion is overwritten and carries over to later rows. For
                        // example, if one row sets it to 70 and a later row's SavedInVersion is 0
                        // or unreadable, that later row also uses 70. A positive
                        // DatabaseUpdateInformation value overrides the column on every row.
                        if(DatabaseUpdateInformation != null && DatabaseUpdateInformation.ActivityCyclesSavedInVersion > 0)
                        {savedInVersion = DatabaseUpdateInformation.ActivityCyclesSavedInVersion;}
                        else if (dataSet.Tables[0].Columns.Contains("SavedInVersion"))
                        {
                            try
                            {
                                ver = Convert.ToInt32(row["SavedInVersion"]);
                            }
                            catch
                            {
                            }
                            if (ver != 0)
                            {savedInVersion = ver;}
                        }
                        bool eventCreatedVehicles = Convert.ToBoolean(row["UseEvents"]);
                        gD = Convert.ToString(row["GuidData"]);
                        // A row without GuidData gets a new GUID, written back into the row, and
                        // the rows are saved at the end of the method.
                        if (gD != null && gD != "")
                        {
                            g = new Guid(gD);
                        }
                        else
                        {
                            g = Guid.NewGuid();
                            row["GuidData"] = g;
                            foundBadGuids = true;
                        }

                        ac = new ActivityCycle(g);
                        ac.Name = Convert.ToString(row["Name"]);
                    	int sCycleID = Convert.ToInt32(row["ID"]);
                        ac.ActivityListType = (ActivityCycle.ActivityListTypeEnum)Convert.ToInt16(row["ListType"]);

                        // GetDeserializeFormatterWithBinder is paired with RestorePreviousBinders
                        // below, around the activity load of this cycle.
                        BinaryFormatter formatter = GetDeserializeFormatterWithBinder(savedInVersion);
                        activityList = LoadActivities(sCycleID, savedInVersion);
                        if (activityList != null)
                        {
                            ac.AddRange(activityList);
                        }
                        RestorePreviousBinders();

                        activityCycleList.Add(ac);
                        //Check for default
                        defobj = row["UseAsDefault"];
                        // The default is set again for every row, so the UseAsDefault value of the
                        // last row read is the one that stays.
                        if (defobj == null || defobj == DBNull.Value)
                        {
                            //First time use. Set default to empty
                            activityCycleList.DefaultGuidForNewSections = Guid.Empty;
                        }
                        else 
                        {
                            activityCycleList.DefaultGuidForNewSections = new Guid(Convert.ToString(defobj));
                        }
                    }

                    // A command builder is created only when GUIDs were filled in, so that Update
                    // can write the new GuidData values back. Without it the new GUIDs would be
                    // lost, and a fresh GUID would be made on every load.
                    if (foundBadGuids)
                    {
                        DatabaseFactory.CreateCommandBuilder(adapter);
                        adapter.Update(dataSet);
                    }
                }
                CloseDatabaseConnection(connection);
            }
            catch (Exception ex)
            {
                CloseDatabaseConnection(connection);
            }
            return activityCycleList;
        }

        /// <summary>
        /// Inserts or updates the Activity row identified by act.DBID, storing act serialized with
        /// BinaryFormatter. When no row has that ID, for example for an activity never saved, a new
        /// row is added, and DBID is then set to the row's ID.
        /// </summary>
        private bool SaveActivity(Activity act, int saveID, int cycleID, int orderID, out string error)
        {
            error = "";
            DbConnection connection = null;
            try
            {
                connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

                DataSet dataSet = new DataSet();
                DataRow newRow;
                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM Activity WHERE ID = {0}", act.DBID), connection);
                DatabaseFactory.CreateCommandBuilder(adapter);
                DatabaseFactory.AttachEvent(adapter, RowUpdated, connection);
                adapter.Fill(dataSet);

                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    newRow = dataSet.Tables[0].NewRow();
                    dataSet.Tables[0].Rows.Add(newRow);
                }
                else
                {
                    newRow = dataSet.Tables[0].Rows[0];
                }

                MemoryStream mStream = new MemoryStream();
                BinaryFormatter bFormatter = new BinaryFormatter();
                try
                {
                    // A serialization error is only printed. The row is still written with
                    // whatever the stream holds.
                    bFormatter.Serialize(mStream, act);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }

                // mStream.Length is passed because GetBuffer returns the whole internal buffer,
                // which can be longer than the bytes actually written.
                string ss = ConvertToBinaryString(mStream.GetBuffer(), 0, mStream.Length);

                mStream.Close();

                newRow["ActivityCycleID"] = cycleID;
                newRow["SaveID"] = saveID;
                newRow["Data"] = ss;
                newRow["OrderID"] = orderID;

                adapter.Update(dataSet);
                // Storing the row ID in DBID makes the next save update this row, and it gives
                // SaveActivityCycles the ID for its keep list.
                act.DBID = Convert.ToInt32(newRow["ID"]);
                CloseDatabaseConnection(connection);
            }
            catch (Exception ex)
            {
                CloseDatabaseConnection(connection);
                error += "Error in save Activity:" + ex.Message;
            }
            if (error != "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deserializes the Activity rows of one cycle in OrderID order. It returns null when there
        /// are no rows or the query fails, and an empty list when every row fails to deserialize.
        /// </summary>
        private List<Activity> LoadActivities(int cycleID, int savedInVersion)
        {
            DbConnection connection = null;
            List<Activity> activities = null;
            bool formatterIsSet = false;
            try
            {
                connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

                DataSet dataSet = new DataSet();

                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM Activity WHERE ActivityCycleID = {0} ORDER BY OrderID", cycleID), connection);
                adapter.Fill(dataSet);
                Activity act = null;
                byte[] byteArray = null;
                Object activityObject = null;
                MemoryStream mStream = null;
                String ss = null;
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    // The binder chosen by savedInVersion maps older type names during
                    // Deserialize. formatterIsSet tells the outer catch whether it still has to
                    // restore the previous binders.
                    BinaryFormatter formatter = GetDeserializeFormatterWithBinder(savedInVersion);
                    formatterIsSet = true;

                    activities = new List<Activity>();
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        try
                        {
                            ss = Convert.ToString(row["Data"]);
                            // The byte array has one entry per character of the stored string, and
                            // ConvertToMemoryStream fills it from that string.
                            byteArray = new Byte[ss.Length];
                            ConvertToMemoryStream(ss, 0, byteArray.Length, byteArray);

                            mStream = new MemoryStream(byteArray);
                            byteArray = null;

                            activityObject = formatter.Deserialize(mStream);
                            mStream.Close();
                            // Objects stored in the old format are converted by
                            // ConvertToNewFormat. All others are cast straight to Activity.
                            if (activityObject is SyvoLia.Baseclasses.OldFormat.ActivityOldFormat)
                            {
                                SyvoLia.Baseclasses.OldFormat.ActivityOldFormat actOld = (SyvoLia.Baseclasses.OldFormat.ActivityOldFormat)activityObject;
                                act = actOld.ConvertToNewFormat();
                            }
                            else
                            {
                                act = (Activity)activityObject;
                            }
                            act.DBID = Convert.ToInt32(row["ID"]);
                            // Break and Normal activities are always switched to the
                            // SimulationTime basis after loading, whatever basis was saved.
                            if (act.Type == ActivityTypeEnum.Break || act.Type == ActivityTypeEnum.Normal)
                            {
                                if (act.ActivityTimeBasis != Activity.ActivityTimeTypeEnum.SimulationTime)
                                {
                                    act.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.SimulationTime;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A row that fails is skipped after its stream is closed, and the
                            // remaining rows are still loaded.
                            if (mStream != null && mStream.CanRead)
                            { mStream.Close(); }
                            Console.WriteLine("Error at load activity:" + ex.Message);
                            continue;
                        }

                        activities.Add(act);
                    }
                    RestorePreviousBinders();
                }
                CloseDatabaseConnection(connection);
            }
            catch (Exception ex)
            {
                CloseDatabaseConnection(connection);
                if (formatterIsSet)
                {RestorePreviousBinders();}
            }
            return activities;
        }

        /// <summary>
        /// Deletes every ActivityCycle row of the save whose ID is not in notThese. As with
        /// RemoveVehicles, the array size assumes every kept ID is among the fetched rows, and
        /// exceptions are swallowed.
        /// </summary>
        private void RemoveActivityCycles(int saveID, int[] notThese)
        {
            DbCommand cmd = null;
            string sqlString = "";

            DbConnection connection = null;
            try
            {
                connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

                DataSet dataSet = new DataSet();

                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM ActivityCycle WHERE SaveID = {0}", saveID), connection);
                adapter.Fill(dataSet);

                int i, j, k = 0, removeIndex = 0;
                int[] toBeRemoved = new int[dataSet.Tables[0].Rows.Count - notThese.Length];
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    for (i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        k = Convert.ToInt32(dataSet.Tables[0].Rows[i]["ID"]);
                        for (j = 0; j < notThese.Length && notThese[j] != k; j++) ;
                        if (j >= notThese.Length)
                        {
                            //If we are here, the activity cycle should be removed
                            toBeRemoved[removeIndex++] = k;
                        }
                    }
                }
                cmd = connection.CreateCommand();
                for (i = 0; i < toBeRemoved.Length; i++)
                {
                    // Only the ActivityCycle row is deleted here, and its Activity rows are left
                    // in place.
                    sqlString = String.Format("DELETE FROM ActivityCycle WHERE ID = {0}", toBeRemoved[i]);
                    cmd.CommandText = sqlString;
                    cmd.ExecuteNonQuery();
                }
                CloseDatabaseConnection(connection);
            }
            catch
            {
                CloseDatabaseConnection(connection);
                //Don't throw the exception
            }

        }

        /// <summary>
        /// Deletes the Activity rows of one cycle whose IDs are not in notThese, with exceptions
        /// swallowed.
        /// </summary>
        private void RemoveActivities(int saveID, int cycleID, int[] notThese)
        {
            DbCommand cmd = null;
            string sqlString = "";

            DbConnection connection = null;
            try
            {
                connection = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(connection);

                DataSet dataSet = new DataSet();

                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM Activity WHERE ActivityCycleID = {0}", cycleID), connection);
                adapter.Fill(dataSet);

                int i, j, k = 0, removeIndex = 0;
                int[] toBeRemoved = new int[dataSet.Tables[0].Rows.Count - notThese.Length];
                // When the row count equals the number of kept IDs, there is nothing to remove and
                // the scan is skipped. For example, 4 rows with 4 kept IDs give a zero-length
                // array.
                if (toBeRemoved.Length > 0)
                {
                    if (dataSet.Tables[0].Rows.Count > 0)
                    {
                        for (i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                        {
                            k = Convert.ToInt32(dataSet.Tables[0].Rows[i]["ID"]);
                            for (j = 0; j < notThese.Length && notThese[j] != k; j++) ;
                            if (j >= notThese.Length)
                            {
                                //If we are here, the activity should be removed
                                toBeRemoved[removeIndex++] = k;
                            }
                        }
                    }
                    cmd = connection.CreateCommand();
                    for (i = 0; i < toBeRemoved.Length; i++)
                    {
                        sqlString = String.Format("DELETE FROM Activity WHERE ID = {0}", toBeRemoved[i]);
                        cmd.CommandText = sqlString;
                        cmd.ExecuteNonQuery();
                    }
                }
                CloseDatabaseConnection(connection);
            }
            catch
            {
                CloseDatabaseConnection(connection);
                //Don't throw the exception
            }

        }
	}
}
