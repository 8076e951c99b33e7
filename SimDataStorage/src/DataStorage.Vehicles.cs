/*
 * Imports lists of global definitions into the shared ModelDataHolder collections and stores them
 * with SaveGlobal, and saves and loads a save's vehicles in database tables. Each import walks the
 * incoming list and checks the ImportGlobalDataInfo duplicate records to decide whether an entry
 * replaces a stored one or is skipped. It then calls SaveGlobal once if anything was added.
 * SaveVehicles writes one settings row to GeneralVehicledata, calls SaveVehicle for each vehicle
 * that needs writing, and passes the resulting IDs to RemoveVehicles. SaveVehicle stores the
 * vehicle, serialized with BinaryFormatter, as text in VehicleBase, and may store its 3D model in
 * Vehicle3DModels. LoadVehicles reads those rows back with a formatter chosen by stored version
 * and re-saves the list when it came from an older format; LoadVehicle3DModel reads one model
 * separately.
 */
namespace SimDataStorage
{
    using log4net;
    using SyvoLia;
    using SyvoLia.Baseclasses;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.ServiceModel;

    public partial class DataStorage : ISimStat, IDisposable
    {
        /// <summary>
        /// <para>Imports ShiftSchedules from file to stored </para>
        /// <para>Global definitions storage.</para>
        /// </summary>
        /// <param name="gdi">ImportGlobalDataInfo object containing ShiftSchedules to import</param>
        private void ImportShiftSchedules(ImportGlobalDataInfo gdi)
        {
            // changed records whether any entry was added, so SaveGlobal runs at most once per
            // import and not at all when every entry was skipped.
            bool changed = false;
            string error = "";
            ShiftList newData = (ShiftList)gdi.ImportData;
            ImportGlobalOverwriteInfo dbi = null;
            Shift sh = null;
            for (int ind = 0; ind < newData.Count; ind++)
            {
                // With no duplicate records every imported entry counts as new; dbi is reset each
                // pass so a record found for an earlier entry cannot carry over.
                if (gdi.Count > 0)
                {
                    // A non-null result means an entry with this GUID already exists in storage
                    // and the record says whether to overwrite it.
                    dbi = gdi.FindDuplicateInfo(newData[ind].GUID);
                    if (dbi != null)
                    {
                        // The stored counterpart is looked up only for duplicates, because only
                        // then is there something to remove before the add.
                        sh = ModelDataHolder.DefinedShiftSchedules.FindShift(newData[ind].GUID);
                    }
                }
                else
                {
                    dbi = null;
                }
                // New entries are always added; duplicates are added only when ShallOverwite is
                // set, otherwise the stored version is kept and the imported one dropped.
                if ((dbi == null) || (dbi.ShallOverwite))
                {
                    if (dbi != null)
                    {
                        // Removing before adding keeps one entry per GUID. Example: storage holds
                        // A and B, import brings B' marked overwrite and new C; B is removed, then
                        // B' and C are appended, giving A, B', C.
                        ModelDataHolder.DefinedShiftSchedules.Remove(sh);
                    }
                    // The collection is created on demand so an import into empty storage still
                    // has a list to add to.
                    if (ModelDataHolder.DefinedShiftSchedules == null)
                    {
                        ModelDataHolder.DefinedShiftSchedules = new ShiftList();
                    }
                    ModelDataHolder.DefinedShiftSchedules.Add(newData[ind]);
                    changed = true;
                }
            }
            if (changed)
            {
                // The error text from SaveGlobal is not examined; the in-memory list keeps the
                // added entries either way.
                SaveGlobal(GlobalsDataEnum.eShiftSchedules, out error, null);
            }
        }

        /// <summary>
        /// <para>Imports ShiftExceptions from file to stored </para>
        /// <para> Global definitions storage.</para>
        /// </summary>
        /// <param name="gdi">ImportGlobalDataInfo object containing ShiftExceptions to import</param>
        private void ImportShiftExceptions(ImportGlobalDataInfo gdi)
        {
            // Same flow as ImportShiftSchedules, applied to DefinedShiftExceptions with lookup by
            // GUID through FindExceptions.
            bool changed = false;
            string error = "";
            ShiftExceptions se = null;
            ShiftExceptionsList newData = (ShiftExceptionsList)gdi.ImportData;
            ImportGlobalOverwriteInfo dbi = null;
            for (int ind = 0; ind < newData.Count; ind++)
            {
                // Without duplicate records, every exception set in the file is appended as new.
                if (gdi.Count > 0)
                {
                    dbi = gdi.FindDuplicateInfo(newData[ind].GUID);
                    if (dbi != null)
                    {
                        se = ModelDataHolder.DefinedShiftExceptions.FindExceptions(newData[ind].GUID);
                    }
                }
                else
                {
                    dbi = null;
                }
                // Skipped duplicates leave both changed and the stored list untouched for this
                // entry.
                if ((dbi == null) || (dbi.ShallOverwite))
                {                  
                    if (dbi != null)
                    {
                        ModelDataHolder.DefinedShiftExceptions.Remove(se);
                    }
                    if (ModelDataHolder.DefinedShiftExceptions == null)
                    {
                        // The list is created here only when storage has none yet.
                        ModelDataHolder.DefinedShiftExceptions = new ShiftExceptionsList();
                    }
                    ModelDataHolder.DefinedShiftExceptions.Add(newData[ind]);
                    changed = true;
                }
            }
            // SaveGlobal is called with eShiftSchedules and only if at least one set was added.
            if (changed)
            {
                SaveGlobal(GlobalsDataEnum.eShiftSchedules, out error, null);
            }
        }

        /// <summary>
        /// <para>Imports OperatorCosts from file to stored </para>
        /// <para> Global definitions storage.</para>
        /// </summary>
        /// <param name="gdi">ImportGlobalDataInfo object containing OperatorCosts to import</param>
        private void ImportOperatorCosts(ImportGlobalDataInfo gdi)
        {
            // Same flow as ImportShiftSchedules for operator costs; stored entries are found with
            // FindOperatorCost by GUID.
            bool changed = false;
            string error = "";
            OperatorCost op = null;
            OperatorCostList newData = (OperatorCostList)gdi.ImportData;
            ImportGlobalOverwriteInfo dbi = null;
            for (int ind = 0; ind < newData.Count; ind++)
            {
                if (gdi.Count > 0)
                {
                    dbi = gdi.FindDuplicateInfo(newData[ind].GUID);
                    if (dbi != null)
                    {
                        op = ModelDataHolder.DefinedOperatorCosts.FindOperatorCost(newData[ind].GUID);
                    }
                }
                else
                {
                    dbi = null;
                }
                // An entry is written when it is new or its duplicate record allows overwrite.
                if ((dbi == null) || (dbi.ShallOverwite))
                {
                    if (dbi != null)
                    {
                        // The old cost entry is dropped so the imported one is its only copy
                        // afterwards.
                        ModelDataHolder.DefinedOperatorCosts.Remove(op);
                    }
                    if (ModelDataHolder.DefinedOperatorCosts == null)
                    {
                        ModelDataHolder.DefinedOperatorCosts = new OperatorCostList();
                    }
                    ModelDataHolder.DefinedOperatorCosts.Add(newData[ind]);
                    changed = true;
                }
            }
            if (changed)
            {
                // Persists the operator cost category once, after the whole list has been merged.
                SaveGlobal(GlobalsDataEnum.eOperatorCosts, out error, null);
            }
        }

        /// <summary>
        /// Imports VehicleTypes from file to stored 
        /// <para> Global definitions storage.</para>
        /// </summary>
        /// <param name="gdi">ImportGlobalDataInfo object containing VehicleTypes to import</param>
        private void ImportDefinedVehicles(ImportGlobalDataInfo gdi)
        {
            // Same merge pattern as the other imports, but vehicles are keyed by type GUID rather
            // than by GUID.
            bool changed = false;
            string error = "";
            MineVehicle mv = null;
            VehicleList newData = (VehicleList)gdi.ImportData;
            ImportGlobalOverwriteInfo dbi = null;
            for (int ind = 0; ind < newData.Count; ind++)
            {
                if (gdi.Count > 0)
                {                    
                    // Both the duplicate record and the stored vehicle are matched on TypeGUID, so
                    // two vehicles sharing a type GUID are treated as the same definition.
                    dbi = gdi.FindDuplicateInfo(newData[ind].TypeGUID);
                    if (dbi != null)
                    {
                        mv = ModelDataHolder.DefinedVehicles.FindVehicleWithTypeGuid(newData[ind].TypeGUID);
                    }
                }
                else
                {
                    dbi = null;
                }
                // Only vehicles passing this test get their database fields reset below; skipped
                // ones keep their stored row.
                if ((dbi == null) || (dbi.ShallOverwite))
                {
                    if (dbi != null)
                    {
                        ModelDataHolder.DefinedVehicles.Remove(mv);
                    }
                    if (ModelDataHolder.DefinedVehicles == null)
                    {
                        ModelDataHolder.DefinedVehicles = new VehicleList();
                    }
                    // New to this database: SaveGlobal writes only vehicles marked modified, as a row of its own.
                    newData[ind].DBID = 0;
                    newData[ind].ModifiedNotSaved = true;
                    ModelDataHolder.DefinedVehicles.Add(newData[ind]);
                    changed = true;
                }
            }
            // SaveGlobal with eVehicleList then stores the vehicles flagged as modified.
            if (changed)
            {
                SaveGlobal(GlobalsDataEnum.eVehicleList, out error, null);
            }
        }

        /// <summary>Imports Materials from file to stored Global definitions storage.</summary>
        /// <param name="gdi">ImportGlobalDataInfo object containing Materials to import</param>
        private void ImportMaterials(ImportGlobalDataInfo gdi)
        {
            // Same flow as ImportShiftSchedules for materials, matched by GUID through
            // FindMaterial.
            bool changed = false;
            string error = "";
            MaterialInfo mv = null;
            MaterialList newData = (MaterialList)gdi.ImportData;
            ImportGlobalOverwriteInfo dbi = null;
            for (int ind = 0; ind < newData.Count; ind++)
            {
                if (gdi.Count > 0)
                {
                    dbi = gdi.FindDuplicateInfo(newData[ind].GUID);
                    if (dbi != null)
                    {
                        mv = ModelDataHolder.DefinedMaterials.FindMaterial(newData[ind].GUID);
                    }
                }
                else
                {
                    dbi = null;
                }
                // New materials and duplicates marked for overwrite are taken; others are ignored.
                if ((dbi == null) || (dbi.ShallOverwite))
                {
                    if (dbi != null)
                    {
                        ModelDataHolder.DefinedMaterials.Remove(mv);
                    }
                    if (ModelDataHolder.DefinedMaterials == null)
                    {
                        ModelDataHolder.DefinedMaterials = new MaterialList();
                    }
                    ModelDataHolder.DefinedMaterials.Add(newData[ind]);
                    changed = true;
                }
            }
            if (changed)
            {
                // Saves the material category only when the merge added something.
                SaveGlobal(GlobalsDataEnum.eMaterialList, out error, null);
            }
        }

        /// <summary>
        /// <para>Imports Minerals from file to </para>
        /// <para>stored Global definitions storage.</para>
        /// </summary>
        /// <param name="gdi">ImportGlobalDataInfo object containing Minerals to import</param>
        private void ImportMinerals(ImportGlobalDataInfo gdi)
        {
            // Same flow as ImportShiftSchedules for minerals, with the stored mineral found by
            // GUID through Find.
            bool changed = false;
            string error = "";
            MineralInfo mi = null;
            MineralList newData = (MineralList)gdi.ImportData;
            ImportGlobalOverwriteInfo dbi = null;
            for (int ind = 0; ind < newData.Count; ind++)
            {
                if (gdi.Count > 0)
                {
                    dbi = gdi.FindDuplicateInfo(newData[ind].GUID);
                    if (dbi != null)
                    {
                        mi = ModelDataHolder.DefinedMinerals.Find(newData[ind].GUID);
                    }
                }
                else
                {
                    dbi = null;
                }
                // A duplicate not marked for overwrite leaves the stored mineral in place.
                if ((dbi == null) || (dbi.ShallOverwite))
                {
                    if (dbi != null)
                    {
                        ModelDataHolder.DefinedMinerals.Remove(mi);
                    }
                    if (ModelDataHolder.DefinedMinerals == null)
                    {
                        ModelDataHolder.DefinedMinerals = new MineralList();
                    }
                    ModelDataHolder.DefinedMinerals.Add(newData[ind]);
                    changed = true;
                }
            }
            if (changed)
            {
                // One SaveGlobal call covers all minerals added in this import.
                SaveGlobal(GlobalsDataEnum.eMineralList, out error, null);
            }
        }

        /// <summary>
        /// Imports LightVehicleDisturbanceConfigurations from file to stored Global definitions storage.
        /// </summary>
        /// <param name="gdi">ImportGlobalDataInfo object containing LightVehicleDisturbanceConfigurations to import</param>
        private void ImportLightVehicleDisturbances(ImportGlobalDataInfo gdi)
        {
            // Same flow as the other imports, but the incoming data is a plain List of
            // configurations.
            bool changed = false;
            string error = "";
            LightVehicleDisturbanceConfiguration mi = null;
            // ImportData must hold a List<LightVehicleDisturbanceConfiguration>; another type
            // makes the cast throw before any entry is merged.
            List<LightVehicleDisturbanceConfiguration> newData = (List<LightVehicleDisturbanceConfiguration>)gdi.ImportData;
            ImportGlobalOverwriteInfo dbi = null;
            for (int ind = 0; ind < newData.Count; ind++)
            {
                if (gdi.Count > 0)
                {
                    dbi = gdi.FindDuplicateInfo(newData[ind].GUID);
                    if (dbi != null)
                    {
                        // The predicate matches stored configurations on GUID, like the keyed
                        // finders used by the other imports.
                        mi = ModelDataHolder.DefinedLightVehicleDisturbances.Find((l) => { return l.GUID == newData[ind].GUID; });
                    }
                }
                else
                {
                    dbi = null;
                }
                if ((dbi == null) || (dbi.ShallOverwite))
                {
                    if (dbi != null)
                    {
                        ModelDataHolder.DefinedLightVehicleDisturbances.Remove(mi);
                    }
                    if (ModelDataHolder.DefinedLightVehicleDisturbances == null)
                    {
                        // A LightVehicleDisturbanceConfigurationList is created when storage has
                        // no collection yet.
                        ModelDataHolder.DefinedLightVehicleDisturbances = new LightVehicleDisturbanceConfigurationList();
                    }
                    ModelDataHolder.DefinedLightVehicleDisturbances.Add(newData[ind]);
                    changed = true;
                }
            }
            if (changed)
            {
                // Persists the light vehicle disturbance list once after the loop.
                SaveGlobal(GlobalsDataEnum.eLightVehicleDisturbancesList, out error, null);
            }
        }

		/// <summary>
		/// Imports AttributeDefinitions from file to stored Global definitions storage.
		/// </summary>
		/// <param name="gdi">ImportGlobalDataInfo object containing AttributeDefinitions  to import</param>
		private void ImportAttributes(ImportGlobalDataInfo gdi)
		{
			// Same flow as ImportShiftSchedules for attribute definitions, matched by GUID.
			bool changed = false;
			string error = "";
			AttributeDefinition mi = null;
			AttributeList newData = (AttributeList)gdi.ImportData;
			ImportGlobalOverwriteInfo dbi = null;
			for (int ind = 0; ind < newData.Count; ind++)
			{
				if (gdi.Count > 0)
				{
					dbi = gdi.FindDuplicateInfo(newData[ind].GUID);
					if (dbi != null)
					{
						mi = ModelDataHolder.DefinedAttributes.Find(newData[ind].GUID);
					}
				}
				else
				{
					dbi = null;
				}
				// New attributes and duplicates marked for overwrite are added; the rest are
				// skipped.
				if ((dbi == null) || (dbi.ShallOverwite))
				{
					if (dbi != null)
					{
						ModelDataHolder.DefinedAttributes.Remove(mi);
					}
					if (ModelDataHolder.DefinedAttributes == null)
					{
						ModelDataHolder.DefinedAttributes = new AttributeList();
					}
					ModelDataHolder.DefinedAttributes.Add(newData[ind]);
					changed = true;
				}
			}
			if (changed)
			{
				// Saves the attribute category only when the merge changed it.
				SaveGlobal(GlobalsDataEnum.eAttributes, out error, null);
			}
		}


		/// <summary>
		/// Imports Precheck Configuratio from file to stored Global definitions storage.
		/// </summary>
		/// <param name="gdi">ImportGlobalDataInfo object containing Precheck Configuration  to import</param>
		private void ImportPrecheckConfigurations(ImportGlobalDataInfo gdi)
		{
			// Same merge pattern for precheck configurations, each of which is itself a list of
			// precheck infos.
			bool changed = false;
			string error = "";
			ActivityPrecheckInfoList mi = null;
			// ImportData must be a List<ActivityPrecheckInfoList>; the stored side is an
			// ActivityPrecheckInfoListCollection.
			List<ActivityPrecheckInfoList> newData = (List<ActivityPrecheckInfoList>)gdi.ImportData;
			ImportGlobalOverwriteInfo dbi = null;
			for (int ind = 0; ind < newData.Count; ind++)
			{
				if (gdi.Count > 0)
				{
					// Precheck configurations are keyed by ID rather than GUID, both for the
					// duplicate record and the stored lookup.
					dbi = gdi.FindDuplicateInfo(newData[ind].ID);
					if (dbi != null)
					{
						mi = ModelDataHolder.DefinedActivityPrecheckInfos.Find((l) => { return l.ID == newData[ind].ID; });
					}
				}
				else
				{
					dbi = null;
				}
				if ((dbi == null) || (dbi.ShallOverwite))
				{
					if (dbi != null)
					{
						ModelDataHolder.DefinedActivityPrecheckInfos.Remove(mi);
					}
					if (ModelDataHolder.DefinedActivityPrecheckInfos == null)
					{
						// The collection type created here differs from the list type of the
						// incoming data.
						ModelDataHolder.DefinedActivityPrecheckInfos = new ActivityPrecheckInfoListCollection();
					}
					ModelDataHolder.DefinedActivityPrecheckInfos.Add(newData[ind]);
					changed = true;
				}
			}
			if (changed)
			{
				// One SaveGlobal call stores all added precheck configurations.
				SaveGlobal(GlobalsDataEnum.eActivityPrecheckConfiguration, out error, null);
			}
		}

		/// <summary>
		/// Writes one vehicle to VehicleBase for the given save, and its 3D model to
		/// Vehicle3DModels when Has3DData is set and model data exists. Returns the row's database
		/// ID, or -1 with the exception text in error. It opens and closes its own connection; the
		/// transaction is attached only to the vehicle adapter's select command.
		/// </summary>
		private int SaveVehicle(MineVehicle veh, int saveID, bool saveOutput, DbTransaction tran, out string error)
        {
            error = "";
            DbConnection conn = null;

            try
            {
                conn = this.Connect(DatabaseSettings.Empty);
                this.OpenDatabaseConnection(conn);
                DataSet vehicleList = new DataSet();
                DataSet modelDataSet = null;
                DataRow dtRow = null;
                DataRow modelRow = null;

                // Every VehicleBase row of the save is fetched, and the loop below picks the one
                // whose ID equals veh.DBID. The model query is narrowed to this save and vehicle
                // type.
                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM VehicleBase WHERE SaveID = {0}", saveID), conn);
                DbDataAdapter modelAdapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM Vehicle3DModels WHERE SaveID = {0} and VehicleID='{1}'", saveID, veh.TypeGUID), conn);

                // The command builders supply the insert and update commands that the Update calls
                // below depend on.
                DatabaseFactory.CreateCommandBuilder(adapter);
                DatabaseFactory.CreateCommandBuilder(modelAdapter);

                // RowUpdated is attached only to the vehicle adapter; dtRow["ID"] is read after
                // Update, so a newly inserted row must have its ID filled in by then.
                DatabaseFactory.AttachEvent(adapter, new DatabaseFactory.RowUpdatedDelegate(RowUpdated), conn);
                adapter.SelectCommand.Transaction = tran;

                adapter.Fill(vehicleList);
                if (vehicleList.Tables[0].Rows.Count > 0)
                {
                    for (int j = 0; j < vehicleList.Tables[0].Rows.Count; j++)
                    {
                        // A DBID of 0, as set for freshly imported vehicles, matches no row unless
                        // a row has ID 0, so a new row is appended.
                        if (Convert.ToInt32(vehicleList.Tables[0].Rows[j]["ID"]) == veh.DBID)
                        {
                            dtRow = vehicleList.Tables[0].Rows[j];
                            break;
                        }
                    }
                }

                // Without a matching row a new one is added to the table, and Update inserts it.
                if (dtRow == null)
                {
                    dtRow = vehicleList.Tables[0].NewRow();
                    vehicleList.Tables[0].Rows.Add(dtRow);
                }

                // The flag is set before serializing so the stored vehicle data carries it.
                veh.SaveOutputData = saveOutput;

                BinaryFormatter f = null;
                string serializedString = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    f = new BinaryFormatter();
                    try
                    {
                        // Serialization failures are printed and rethrown to the outer catch,
                        // which turns them into the error text and a -1 result.
                        f.Serialize(ms, veh);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                        throw;
                    }

                    // GetBuffer returns the stream's whole internal array, which can be longer
                    // than the data written, so only ms.Length bytes are converted.
                    serializedString = ConvertToBinaryString(ms.GetBuffer(), 0L, ms.Length);
                    ms.Close();

                    dtRow["SaveID"] = saveID;
                    // Tables without a SavedInVersion column get the version in Version instead,
                    // matching the fallback order LoadVehicles reads.
                    if (vehicleList.Tables[0].Columns.Contains("SavedInVersion"))
                    {
                        dtRow["SavedInVersion"] = DBversion;
                    }
                    else
                    {
                        dtRow["Version"] = DBversion;
                    }
                    dtRow["GuidValue"] = veh.TypeGUID.ToString();
                    dtRow["VehicleData"] = serializedString;
                }

                using (MemoryStream ms2 = new MemoryStream())
                {
                    // SaveVehicles sets Has3DData only for save -1 with graphics present and
                    // clears it for every other save, so models are written only under save -1.
                    if (veh.Has3DData)
                    {
                        if (veh.Vehicle3DModelData != null)
                        {
                            modelDataSet = new DataSet();
                            modelAdapter.Fill(modelDataSet);
                            if (modelDataSet.Tables[0].Rows.Count > 0)
                            {
                                // An existing model row for this save and type is overwritten;
                                // otherwise a new row is inserted.
                                modelRow = modelDataSet.Tables[0].Rows[0];
                            }
                            else
                            {
                                modelRow = modelDataSet.Tables[0].NewRow();
                                modelDataSet.Tables[0].Rows.Add(modelRow);
                            }

                            f = new BinaryFormatter();
                            try
                            {
                                // ResetBeforeSave is called on the graphics before serialization,
                                // so the graphics state is reset each time the model is saved.
                                veh.Vehicle3DModelData.VehicleGraphics.ResetBeforeSave();
                                f.Serialize(ms2, veh.Vehicle3DModelData);
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e.Message);
                                throw;
                            }

                            serializedString = ConvertToBinaryString(ms2.GetBuffer(), 0L, ms2.Length);
                            ms2.Close();

                            modelRow["SaveID"] = saveID;
                            modelRow["VehicleID"] = veh.TypeGUID.ToString();
                            modelRow["ModelData"] = serializedString;
                            // The model row is written before the vehicle row, so a later failure
                            // in the vehicle update leaves the model update already made.
                            modelAdapter.Update(modelDataSet);
                        }
                    }
                }
                adapter.Update(vehicleList);
                // DBID is taken from the updated row and ModifiedNotSaved cleared, so for save -1
                // SaveVehicles skips this vehicle until it is flagged again.
                veh.DBID = Convert.ToInt32(dtRow["ID"]);
                veh.ModifiedNotSaved = false;
                this.CloseDatabaseConnection(conn);
            }
            catch (Exception e)
            {
                // Any failure closes the connection and puts text in error, which makes the method
                // return -1.
                error = error + e.Message + "\n";
                this.CloseDatabaseConnection(conn);
            }

            if (error != "")
            {
                return -1;
            }
            else
            {
                return veh.DBID;
            }
        }

        /// <summary>
        /// Saves a vehicle list for a save: the list-wide settings row, then each vehicle that
        /// needs writing, then the collected IDs to RemoveVehicles. A failing vehicle adds its
        /// message to error but does not stop the loop; the result is false whenever error holds
        /// any text.
        /// </summary>
        private bool SaveVehicles(VehicleList vehList, int saveID, bool saveOutput, DbTransaction tran, out string error)
        {
            error = "";
            DbConnection conn = null;

            try
            {
                conn = this.Connect(DatabaseSettings.Empty);
                this.OpenDatabaseConnection(conn);
                DataSet genVehicleDataSet = new DataSet();
                DataRow vehicleDataRow;
                DbDataAdapter genVehicleAdapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM GeneralVehicledata WHERE SaveID = {0}", saveID), conn);

                DatabaseFactory.CreateCommandBuilder(genVehicleAdapter);

                // The transaction is attached to the select command only; the connection is the
                // method's own.
                genVehicleAdapter.SelectCommand.Transaction = tran;

                genVehicleAdapter.Fill(genVehicleDataSet);

                vehList.SaveOutputData = saveOutput;
                // One settings row per save: the first existing row is reused, otherwise one is
                // created.
                if (genVehicleDataSet.Tables[0].Rows.Count == 0)
                {
                    vehicleDataRow = genVehicleDataSet.Tables[0].NewRow();
                    genVehicleDataSet.Tables[0].Rows.Add(vehicleDataRow);
                }
                else
                {
                    vehicleDataRow = genVehicleDataSet.Tables[0].Rows[0];
                }

                vehicleDataRow["SaveID"] = saveID;
                vehicleDataRow["AvailabilityEnabled"] = vehList.AvailabilityEnabled;
                vehicleDataRow["PMEnabled"] = vehList.PMEnabled;
                vehicleDataRow["HoursPerShift"] = vehList.HoursPerShift;
                vehicleDataRow["ShiftsPerWeek"] = vehList.ShiftsPerWeek;
                vehicleDataRow["GeneralAvailability"] = vehList.GeneralAvailability;

                // Optional columns are written only when the table has them, so older table
                // layouts still save.
                if (genVehicleDataSet.Tables[0].Columns.Contains("CollectLocWorkStat"))
                {
                    vehicleDataRow["CollectLocWorkStat"] = vehList.CollectLocationWorkStatistics;
                }
                if (genVehicleDataSet.Tables[0].Columns.Contains("EnableMicroAvailability"))
                {
                    vehicleDataRow["EnableMicroAvailability"] = vehList.MicroAvailabilityEnabled;
                }

                // LoadVehicles prefers VehiclesSavedInVersion over the per-row version when it is
                // positive, so it is set to the current DBversion before vehicles are saved.
                if (DatabaseUpdateInformation != null)
                {
                    DatabaseUpdateInformation.VehiclesSavedInVersion = DBversion;
                }
                genVehicleAdapter.Update(genVehicleDataSet);
                // The settings connection is closed before the loop; each SaveVehicle opens its
                // own.
                this.CloseDatabaseConnection(conn);
                string vehicleError;
                int vehicleID = 0;
                // One ID slot per vehicle in list order; a slot stays 0 when that vehicle fails to
                // save.
                int[] vehicleIDs = new int[vehList.Count];

                for (int i = 0; i < vehList.Count; i++)
                {
                    // For save -1 Has3DData is set true when graphics exist and otherwise left as
                    // it is; for any other save it is forced false, so models go only to save -1.
                    if (saveID == -1)
                    {
                        if ((vehList[i].Vehicle3DModelData != null) && (vehList[i].Vehicle3DModelData.VehicleGraphics != null))
                        {
                            vehList[i].Has3DData = true;
                        }
                    }
                    else
                    {
                        vehList[i].Has3DData = false;
                    }

                    // Under save -1 only vehicles flagged ModifiedNotSaved are rewritten; other
                    // saves write every vehicle. Example: three vehicles under -1 with only the
                    // second flagged give one SaveVehicle call and IDs {DBID of first, new ID,
                    // DBID of third}.
                    if ((saveID != -1) || vehList[i].ModifiedNotSaved)
                    {
                        vehicleID = this.SaveVehicle(vehList[i], saveID, saveOutput, tran, out vehicleError);
                        if (vehicleID < 0)
                        {
                            error = error + string.Format("Cannot save vehicle {0}. Error:{1}", vehList[i].Name, vehicleError);
                        }
                        else
                        {
                            vehicleIDs[i] = vehicleID;
                        }
                    }
                    else
                    {
                        vehicleIDs[i] = vehList[i].DBID;
                    }
                }   // end for

                // RemoveVehicles runs even when some vehicles failed, receiving 0 in their slots.
                this.RemoveVehicles(saveID, vehicleIDs);
            }
            catch (Exception e)
            {
                error = error + e.Message + "\n";
                this.CloseDatabaseConnection(conn);
            }

            if (error != "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Builds a VehicleList for a save from its GeneralVehicledata settings and VehicleBase
        /// rows. A passed connection is used, otherwise one is opened here; either way it is closed
        /// before returning. Any exception is logged, written to error and turns the result into
        /// null.
        /// </summary>
        private VehicleList LoadVehicles(int saveID, bool loadOutput, DbConnection conn, out string error)
        {
            error = "";
            DbConnection dbConn = null;
            VehicleList newVehList = new VehicleList();

            try
            {
                if (conn != null)
                {
                    dbConn = conn;
                }
                else
                {
                    dbConn = this.Connect(DatabaseSettings.Empty);
                }
                this.OpenDatabaseConnection(dbConn);

                DataSet generalVehicle = new DataSet();
                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM GeneralVehicledata WHERE SaveID = {0}", saveID), dbConn);
                adapter.Fill(generalVehicle);

                DataRow dr;

                // Without a settings row the new list keeps its default settings.
                if (generalVehicle.Tables[0].Rows.Count > 0)
                {
                    dr = generalVehicle.Tables[0].Rows[0];
                    newVehList.AvailabilityEnabled = Convert.ToBoolean(dr["AvailabilityEnabled"]);
                    newVehList.PMEnabled = Convert.ToBoolean(dr["PMEnabled"]);
                    newVehList.HoursPerShift = Convert.ToDouble(dr["HoursPerShift"]);
                    newVehList.ShiftsPerWeek = Convert.ToInt32(dr["ShiftsPerWeek"]);
                    newVehList.GeneralAvailability = Convert.ToInt32(dr["GeneralAvailability"]);

                    if (generalVehicle.Tables[0].Columns.Contains("CollectLocWorkStat"))
                    {
                        newVehList.CollectLocationWorkStatistics = Convert.ToBoolean(dr["CollectLocWorkStat"]);
                    }
                    if (generalVehicle.Tables[0].Columns.Contains("EnableMicroAvailability"))
                    {
                        newVehList.MicroAvailabilityEnabled = Convert.ToBoolean(dr["EnableMicroAvailability"]);
                    }
                }
                // Clearing the tables makes the next Fill on the same DataSet place VehicleBase in
                // Tables[0].
                generalVehicle.Tables.Clear();

                // The same adapter and connection are reused by swapping the select text.
                adapter.SelectCommand.CommandText = string.Format("SELECT * FROM VehicleBase WHERE SaveID = {0}", saveID);

                adapter.Fill(generalVehicle);
                MineVehicle newVeh = null;
                // convert stays true only if no row falls into the current-format branch of the
                // switch, so a list read entirely in an older format is re-saved. With no rows it
                // also stays true and an empty list is saved.
                bool convert = true;
                if (generalVehicle.Tables[0].Rows.Count > 0)
                {
                    object o = null;
                    int version = 0;
                    byte[] buf = null;
                    MemoryStream ms = null;
                    string key = null;
                    int count = 0;
                    foreach (DataRow d in generalVehicle.Tables[0].Rows)
                    {
                        try
                        {
                            count++;
                            key = Convert.ToString(d["VehicleData"]);
                            // One byte per character of the stored text, filled by
                            // ConvertToMemoryStream.
                            buf = new byte[key.Length];
                            ConvertToMemoryStream(key, 0,key.Length, buf);
                            ms = new MemoryStream(buf);
                            buf = null;
                            // A positive VehiclesSavedInVersion overrides the rows. Otherwise
                            // SavedInVersion is read, and Version is used when that column is
                            // absent or holds 0. Example: SavedInVersion 0 and Version 3 give
                            // version 3.
                            if ((this.DatabaseUpdateInformation != null) && (this.DatabaseUpdateInformation.VehiclesSavedInVersion > 0))
                            {
                                version = this.DatabaseUpdateInformation.VehiclesSavedInVersion;
                            }
                            else
                            {
                                if (generalVehicle.Tables[0].Columns.Contains("SavedInVersion"))
                                {
                                    version = Convert.ToByte(d["SavedInVersion"]);
                                }
                                if (version == 0)
                                {
                                    version = Convert.ToByte(d["Version"]);
                                }
                            }
                            BinaryFormatter f = null;

                            // Version 1 is rejected with an exception. Versions 2 to 4 get a
                            // binder for their own number, and 5 gets one with a fixed argument.
                            // Any other value uses the current DBversion and marks the list as not
                            // needing conversion.
                            switch (version)
                            {
                                case 1:
                                    throw new Exception("The database is too old and cannot be used by this version of SyvoLia, Download version 1.20 first, to convert the database and then try again");
                              
                                case 2:
                                case 3:
                                case 4:
                                    f = this.GetDeserializeFormatterWithBinder(version);
                                    break;

                                case 5:
                                    f = this.GetDeserializeFormatterWithBinder(66);
                                    break;

                                default:
                                    f = this.GetDeserializeFormatterWithBinder(this.DBversion);
                                    convert = false;
                                    break;
                            }
                            o = f.Deserialize(ms);
                            ms.Close();
                            // Rows below version 5 deserialize to OldMineVehicle and are turned
                            // into MineVehicle through ConvertedType; later rows are MineVehicle
                            // directly.
                            if (version < 5)
                            {
                                newVeh = ((OldMineVehicle)o).ConvertedType;
                            }
                            else
                            {
                                newVeh = (MineVehicle)o;
                            }
                           
                            // DBID ties the object to its row so SaveVehicle can update that row
                            // in place later.
                            newVeh.DBID = Convert.ToInt32(d["ID"]);
                            // RestorePreviousBinders runs after each deserialized row, before the
                            // next row chooses its formatter.
                            RestorePreviousBinders();
                            f = null;

                            // A vehicle whose ID is already in the list gets a new identifier, so
                            // IDs stay unique in the loaded list.
                            if (newVehList.FindVehicle(newVeh.ID) != null || newVehList.FindVehicle(newVeh.ID) != null)
                            {
                                newVeh.GenerateNewUniqueIdentifier();
                            }

                            if (loadOutput)
                            {
                                this.LoadVehicleOutput(newVeh);
                            }

                            newVehList.Add(newVeh);
                        }
                        catch (System.Exception e)
                        {
                            // The stream is closed, the message printed, and the exception
                            // rethrown so the outer catch abandons the whole load.
                            if ((ms != null)&&(ms.CanRead))
                            {
                                ms.Close();
                            }
                            Console.WriteLine("Error at load vehicle:" + e.Message);
                            throw;
                        }
                    }   // end for
                }
                this.CloseDatabaseConnection(dbConn);
                // Every vehicle is flagged modified so SaveVehicles rewrites all of them in the
                // current format. Its error text replaces error, and the list is still returned.
                if (convert)
                {
                    for (int i = 0; i < newVehList.Count; i++)
                    {
                        newVehList[i].ModifiedNotSaved = true;
                    }
                    this.SaveVehicles(newVehList, saveID, loadOutput, null, out error);
                }
            }
            catch (Exception e)
            {
                WriteApplicationLog("Error when loading machines from database: " + e.Message, EventLogEntryType.Error, 9010, 0, null, e);
                this.CloseDatabaseConnection(dbConn);
                newVehList = null;
                error = error + e.Message + "\n";
            }

            return newVehList;
        }

        /// <summary>
        /// Reads the serialized VehicleModel that SaveVehicle stored for a save and vehicle type.
        /// Returns null when no row exists or on failure, with the message in error. A passed
        /// connection is used and is closed here as well.
        /// </summary>
        public VehicleModel LoadVehicle3DModel(int saveID, Guid vehicleTypeID, DbConnection conn, out string error)
        {
            error = "";
            DbConnection dbConn = null;
            VehicleModel newVehModel = null;

            try
            {
                if (conn != null)
                {
                    dbConn = conn;
                }
                else
                {
                    dbConn = this.Connect(DatabaseSettings.Empty);
                }
                this.OpenDatabaseConnection(dbConn);

                DataSet dataSet = new DataSet();
                DbDataAdapter adapter = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM Vehicle3DModels WHERE SaveID = {0} and VehicleID='{1}'", saveID,vehicleTypeID), dbConn);
                adapter.Fill(dataSet);

                DataRow dr;

                // Only the first matching row is used; without one the result stays null.
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    dr = dataSet.Tables[0].Rows[0];
                    string key = Convert.ToString(dr["ModelData"]);
                    byte[] buf = new byte[key.Length];
                    // The text is turned back into bytes the same way LoadVehicles decodes vehicle
                    // data.
                    ConvertToMemoryStream(key, 0, key.Length, buf);
                    MemoryStream ms = new MemoryStream(buf);
                    buf = null;
                    object o = null;
                    BinaryFormatter f = new BinaryFormatter();
                    // No version switch is applied here: models are always read with an
                    // OwnTypesDeserializationBinder.
                    f.Binder = new SimBasics.OwnTypesDeserializationBinder();
                    o = f.Deserialize(ms);
                    ms.Close();
                    newVehModel = (VehicleModel)o;
                }
                dataSet.Tables.Clear();

                // The connection is closed even when the caller supplied it, so callers must not
                // expect it open afterwards.
                this.CloseDatabaseConnection(dbConn);

            }
            catch (Exception e)
            {
                WriteApplicationLog("Error when loading 3D model from database: " + e.Message, EventLogEntryType.Error, 9010, 0, null, e);
                this.CloseDatabaseConnection(dbConn);
                newVehModel = null;
                error = error + e.Message + "\n";
            }

            return newVehModel;
        }
    }
 
}
