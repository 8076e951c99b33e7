/*
 * Reads global definition lists and a whole simulation model from BinaryFormatter streams, and
 * merges imported globals into the static lists on ModelDataHolder. ReadGlobalsFromImportFile
 * deserializes each saved global in the order given, finds which of its identifiers already exist
 * in the matching defined list, and records the list as an ImportGlobalDataInfo in the import
 * info. Each Import* method later takes one such entry, replaces or skips duplicates according to
 * the entry's overwrite info, adds the new items, and calls SaveGlobal once if anything changed.
 * ImportSimulation fills a new ModelDataHolder from a byte array, but puts some lists straight
 * into the static definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;
using Microsoft.Win32;
using SyvoLia.Baseclasses;
using PelviNor;

namespace SimDataStorage
{
    public partial class DataStorage : ISimStat, IDisposable
    {
        /// <summary>
        /// Reads one object per entry of globalsSaved from fs, so the list must name the globals in
        /// the order they were written. A null or empty list returns true without touching the
        /// stream. Every object read that is not null becomes an entry in importInfo, together with
        /// the identifiers that already exist. If a read or cast throws, the loop stops, error
        /// holds the message and false is returned; entries added before the failure stay in
        /// importInfo.
        /// </summary>
        private bool ReadGlobalsFromImportFile(ImportSimulationAndGlobalsInfo importInfo,
            FileStream fs,
            List<GlobalsDataEnum> globalsSaved,
            out string error)
        {
            // Success is judged at the end only by error still being empty.
            error="";
            byte nrGlobals = 0;
            int globIdx, nrActTypes;
            // Identifiers of imported items that are already defined, which is what later lets the
            // user choose to overwrite or skip each one.
            List<Guid> usedGuids = new List<Guid>();
            object objectRead = null;
            ActivityCycle activities;

            if (globalsSaved == null ||
                globalsSaved.Count == 0)
                return true;

            try
            {
                // The same formatter and binder are used for every object read from fs below.
                BinaryFormatter binForm = new BinaryFormatter();
                binForm.Binder = new SimBasics.OwnTypesDeserializationBinder();
                ImportGlobalDataInfo gdi = null;
                for (globIdx = 0; globIdx < globalsSaved.Count; globIdx++)
                {
                    // Reset for each global, so one list's object or duplicates never reach the
                    // next entry; nrGlobals stays 0 for every case except user-defined activities.
                    nrGlobals = 0;
                    objectRead = null;
                    usedGuids.Clear();
                    switch (globalsSaved[globIdx])
                    {
                        case GlobalsDataEnum.ActivityCycles:
                            // Each case consumes exactly one serialized object, which keeps the
                            // stream position in step with globalsSaved.
                            ActivityCycleList cycles = (ActivityCycleList)binForm.Deserialize(fs);
                            objectRead = cycles;
                            // An empty or null cycle list skips the lookup but is still recorded
                            // if not null.
                            if (cycles != null && cycles.Count > 0)
                                usedGuids = ModelDataHolder.DefinedActivityCycles.FindExisting(cycles);
                            break;
                        case GlobalsDataEnum.AttributeList:
                            AttributeList attributeList = (AttributeList)binForm.Deserialize(fs);
                            objectRead = attributeList;
                            if (ModelDataHolder.DefinedAttributes != null)
                                usedGuids = (from o in ModelDataHolder.DefinedAttributes
                                             select o.GUID).Intersect(from p in attributeList
                                                                      select p.GUID).ToList();
                            break;
                        case GlobalsDataEnum.AttributePrecheckList:
                            List<ActivityPrecheckInfoList> attributePrechecks = (List<ActivityPrecheckInfoList>)binForm.Deserialize(fs);
                            objectRead = attributePrechecks;
                            if (ModelDataHolder.DefinedActivityPrecheckInfos != null)
                                usedGuids = (from o in ModelDataHolder.DefinedActivityPrecheckInfos
                                             select o.ID).Intersect(from p in attributePrechecks
                                                                    select p.ID).ToList();
                            break;
                        case GlobalsDataEnum.DrillPatterns:
                            DrillPatternList drillPatternList = null;
                            drillPatternList = (DrillPatternList)binForm.Deserialize(fs);
                            objectRead = drillPatternList;
                            if (ModelDataHolder.DefinedDrillPatterns != null)
                                usedGuids = (from o in ModelDataHolder.DefinedDrillPatterns
                                             select o.GUID).Intersect(from p in drillPatternList
                                                                      select p.GUID).ToList();
                            break;
                        case GlobalsDataEnum.FaceProfiles:
                            FaceProfileList faceProfileList = (FaceProfileList)binForm.Deserialize(fs);
                            objectRead = faceProfileList;
                            if (ModelDataHolder.DefinedFaceProfiles != null)
                                usedGuids = (from o in ModelDataHolder.DefinedFaceProfiles
                                             select o.GUID).Intersect(from p in faceProfileList
                                                                      select p.GUID).ToList();
                            break;
                        case GlobalsDataEnum.Materials:
                            MaterialList materialList = (MaterialList)binForm.Deserialize(fs);
                            objectRead = materialList;
                            if (ModelDataHolder.DefinedMaterials != null)
                                usedGuids = ModelDataHolder.DefinedMaterials.FindExisting(materialList);
                            break;
                        case GlobalsDataEnum.MineralList:
                            MineralList mineralList = (MineralList)binForm.Deserialize(fs);
                            objectRead = mineralList;
                            if (ModelDataHolder.DefinedMinerals != null)
                                usedGuids = (from o in ModelDataHolder.DefinedMinerals
                                             select o.GUID).Intersect(from p in mineralList
                                                                      select p.GUID).ToList();
                            break;
                        case GlobalsDataEnum.LightVehicleDisturbance:
                            List<LightVehicleDisturbanceConfiguration> lvdcList = (List<LightVehicleDisturbanceConfiguration>)binForm.Deserialize(fs);
                            objectRead = lvdcList;
                            if (ModelDataHolder.DefinedLightVehicleDisturbances != null)
                                usedGuids = (from o in ModelDataHolder.DefinedLightVehicleDisturbances
                                             select o.GUID).Intersect(from p in lvdcList
                                                                      select p.GUID).ToList();
                            break;
                        case GlobalsDataEnum.OperatorCosts:
                            OperatorCostList operatorCostList = (OperatorCostList)binForm.Deserialize(fs);
                            objectRead = operatorCostList;
                            if (ModelDataHolder.DefinedOperatorCosts != null)
                                usedGuids = (from OperatorCost o in ModelDataHolder.DefinedOperatorCosts
                                             select o.GUID).Intersect(from OperatorCost p in operatorCostList
                                                                      select p.GUID).ToList();
                            break;
                        case GlobalsDataEnum.RockProperties:
                            RockProfileList rockProfileList = (RockProfileList)binForm.Deserialize(fs);
                            objectRead = rockProfileList;
                            // Rock profiles are only compared when both lists exist and the
                            // imported one has items.
                            if (ModelDataHolder.DefinedRockProperties != null &&
                                rockProfileList != null && rockProfileList.Count > 0)
                            usedGuids = ModelDataHolder.DefinedRockProperties.FindExisting(rockProfileList);
                            break;
                        case GlobalsDataEnum.RockSubTypes:
                            RockSubTypeList rockSubTypeList = (RockSubTypeList)binForm.Deserialize(fs);
                            objectRead = rockSubTypeList;
                            if (ModelDataHolder.DefinedRockSubTypes != null &&
                                rockSubTypeList != null && rockSubTypeList.Count > 0)
                            usedGuids = ModelDataHolder.DefinedRockSubTypes.FindExisting(rockSubTypeList);
                            break;
                        case GlobalsDataEnum.ShiftSchedule:
                            ShiftList shiftList = null;
                            shiftList = (ShiftList)binForm.Deserialize(fs);
                            // An empty or null shift list is still consumed from the stream, but
                            // leaves objectRead null, so no entry is recorded for it.
                            if (shiftList != null && shiftList.Count > 0)
                            {
                                objectRead = shiftList;
                                if (ModelDataHolder.DefinedShiftSchedules != null)
                                    usedGuids = (from o in ModelDataHolder.DefinedShiftSchedules
                                                 select o.GUID).Intersect(from p in shiftList
                                                                          select p.GUID).ToList();
                            }
                            break;
                        case GlobalsDataEnum.ShiftExceptions:
                            ShiftExceptionsList shiftExceptions = (ShiftExceptionsList)binForm.Deserialize(fs);
                            // Same as shift schedules: an empty exception list adds no entry.
                            if (shiftExceptions != null && shiftExceptions.Count > 0)
                            {
                                objectRead = shiftExceptions;
                                if (ModelDataHolder.DefinedShiftExceptions != null)
                                    usedGuids = ModelDataHolder.DefinedShiftExceptions.FindExisting(shiftExceptions);
                            }
                            break;
                        case GlobalsDataEnum.UserDefinedActivities:
                            activities = (ActivityCycle)binForm.Deserialize(fs);
                            objectRead = activities;
                            // User activities are matched by Type and ActivityTypeID through
                            // FindActivity, and the ActivityTypeID is what is recorded as a
                            // duplicate; this is the only case that sets nrGlobals, to 1.
                            usedGuids = new List<Guid>();
                            nrGlobals++;
                            if (activities != null &&
                                activities.Count > 0)
                            {
                                for (nrActTypes = 0; nrActTypes < activities.Count; nrActTypes++)
                                {
                                    if (ModelDataHolder.UserDefinedActivities.FindActivity(activities[nrActTypes].Type,
                                        activities[nrActTypes].ActivityTypeID) != null)
                                        usedGuids.Add(activities[nrActTypes].ActivityTypeID);
                                }
                            }
                            break;
                        case GlobalsDataEnum.VehicleList:
                            VehicleList vehicleList = null;
                            vehicleList = (VehicleList)binForm.Deserialize(fs);
                            objectRead = vehicleList;
                            if (ModelDataHolder.DefinedVehicles != null)
                                usedGuids = (from MineVehicle o in ModelDataHolder.DefinedVehicles
                                             select o.TypeGUID).Intersect(from MineVehicle p in vehicleList
                                                                          select p.TypeGUID).ToList();
                            break;
                    }
                    // Only objects actually read become entries; a deserialized null is dropped
                    // here.
                    if (objectRead != null)
                    {
                        gdi = new ImportGlobalDataInfo(globalsSaved[globIdx], nrGlobals, objectRead);
                        importInfo.Add(gdi);
                        // Duplicate identifiers are attached only when some exist; the Import*
                        // methods check gdi.Count before looking any up.
                        if (usedGuids.Count > 0)
                            gdi.AddExistingEntries(usedGuids);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is kept; the caller sees false and this text.
                error = e.Message;
            }
            if (string.IsNullOrEmpty(error))
                return true;
            return false;
        }
        /// <summary>
        /// Rebuilds a model from a serialized byte array and returns it, or returns null with a
        /// prefixed error if any read or cast fails. Rock properties, operator costs and shift
        /// schedules are written into the static ModelDataHolder definitions, not into the returned
        /// holder.
        /// </summary>
        private ModelDataHolder ImportSimulation(byte[] data, out string error)
        {
            error="";
            ModelDataHolder dataHolder=new ModelDataHolder();
            // The holder is marked Writing while it is being filled and set back to Nothing on
            // both the success and the failure path.
            dataHolder.ModelDataState=ModelDataHolder.ModelDataStateEnum.Writing;

            MemoryStream ms=new MemoryStream(data);
            BinaryFormatter binForm=null;
            int i = 0;
            bool useData=false;
            bool bHasFaceProfiles;
            try
            {
                binForm=new BinaryFormatter();
                binForm.Binder = new SimBasics.OwnTypesDeserializationBinder();
                useData=false;
                // These static settings are set before any read and are left as set when the
                // method returns.
                LayoutData.SaveOutputData = false;
                SceneGraph.SerializeInfo = null;

                // Steps 0 to 10 fix the read order: settings, rock flag and list, vehicles,
                // layout, face profile flag and list, pool flag and list plus statistics flag and
                // data, cost flag and list, shift flag and list. Steps 1, 3 and 7 read nothing.
                while (i < 11)
                {
                    switch (i)
                    {
                        case 0:
                            dataHolder.Settings = (GeneralSettings)binForm.Deserialize(ms);
                            break;
                        case 2:
                            useData = (bool)binForm.Deserialize(ms);
                            // The list is read only when the flag is true and rock properties are
                            // not used as global data; it then replaces the static definitions.
                            if (useData && !ModelDataHolder.UseRockPropertiesAsGlobalData)
                                ModelDataHolder.DefinedRockProperties = (RockProfileList)binForm.Deserialize(ms);
                            break;
                        case 4:
                            dataHolder.Vehicles = (VehicleList)binForm.Deserialize(ms);
                            break;
                        case 5:
                            LayoutData.SaveOutputData = false;
                            dataHolder.Layout = (LayoutData)binForm.Deserialize(ms);
                            // References inside the layout are set up right after it is read,
                            // before any later step runs.
                            dataHolder.Layout.SetReferences(false, null, null);
                            break;
                        case 6:
                            // Face profiles are optional; when the flag is false,
                            // ActiveFaceProfiles keeps whatever the new holder had.
                            bHasFaceProfiles = (bool)binForm.Deserialize(ms);
                            if (bHasFaceProfiles)
                                dataHolder.ActiveFaceProfiles = (FaceProfileList)binForm.Deserialize(ms);
                            break;
                        case 8:
                            // Step 8 reads two flag and value pairs in a row, resource pools and
                            // then loading and transport statistics.
                            useData = (bool)binForm.Deserialize(ms);
                            if (useData)
                                dataHolder.ResourcePools = (ResourcePoolDataList)binForm.Deserialize(ms);
                            useData = (bool)binForm.Deserialize(ms);
                            if (useData)
                                dataHolder.LoadingTransportStatInfo = (LoadingTransportStatCollectorInfo)binForm.Deserialize(ms);
                            break;
                        case 9:
                            useData = (bool)binForm.Deserialize(ms);
                            // Operator costs, like rock properties and shift schedules, go to the
                            // static definitions, and only when they are not used as global data.
                            if (useData && !ModelDataHolder.UseOperatorCostsAsGlobalData)
                                ModelDataHolder.DefinedOperatorCosts = (OperatorCostList)binForm.Deserialize(ms);
                            break;
                        case 10:
                            useData = (bool)binForm.Deserialize(ms);
                            if (useData && !ModelDataHolder.UseShiftScheduleAsGlobalData)
                                ModelDataHolder.DefinedShiftSchedules = (ShiftList)binForm.Deserialize(ms);
                            break;
                    }
                    i++;
                }
            }
            catch (Exception e)
            {
                // The caller gets this message and a null model.
                error="Error when importing data: " + e.Message;
                if (ms!=null && ms.CanRead)
                    ms.Close();
                dataHolder.ModelDataState=ModelDataHolder.ModelDataStateEnum.Nothing;
                return null;
            }
            dataHolder.ModelDataState=ModelDataHolder.ModelDataStateEnum.Nothing;
            return dataHolder;
        }
        /// <summary>
        /// Merges imported user-defined activities into ModelDataHolder.UserDefinedActivities,
        /// replacing a matched activity only when its overwrite info says so, then saves once.
        /// </summary>
        private void ImportUserDefinedActivities(ImportGlobalDataInfo gdi)
        {
            bool shouldSaveNow = false;
            string error = "";
            int nrAct;
            ActivityCycle activities = (ActivityCycle)gdi.ImportData;
            Activity existingActivity = null;
            Guid useID;
            ImportGlobalOverwriteInfo info = null;
            for (nrAct = 0; nrAct < activities.Count; nrAct++)
            {
                // When gdi holds no duplicate entries, every imported activity is added without a
                // lookup.
                if (gdi.Count > 0)
                {
                    useID = activities[nrAct].ActivityTypeID;
                    // Duplicates are looked up by ActivityTypeID, the identifier
                    // ReadGlobalsFromImportFile recorded for this global.
                    info = gdi.FindDuplicateInfo(useID);
                    if (info != null)
                        existingActivity = ModelDataHolder.UserDefinedActivities.FindActivity(activities[nrAct].Type, activities[nrAct].ActivityTypeID);
                }
                else
                    info = null;
                // Imported items are added when new or when overwrite was chosen. For example,
                // with imported A, B and C where B exists: A and C are added, and B replaces the
                // old B only if ShallOverwite is true, otherwise it is skipped.
                if (info == null || info.ShallOverwite)
                {
                    // The existing item is removed first so the list does not end up with two
                    // activities of the same identity.
                    if (info != null)
                        ModelDataHolder.UserDefinedActivities.Remove(existingActivity);
                    if (ModelDataHolder.UserDefinedActivities == null)
                        ModelDataHolder.UserDefinedActivities = new ActivityCycle();
                    ModelDataHolder.UserDefinedActivities.AddActivity(activities[nrAct]);
                    shouldSaveNow = true;
                }

            }
            // SaveGlobal is called once after the loop and only when something was added; its
            // error text is not examined.
            if (shouldSaveNow)
                SaveGlobal(GlobalsDataEnum.ActivityCycles, out error, null);

        }
        /// <summary>
        /// Merges imported activity cycles into ModelDataHolder.DefinedActivityCycles by GUID,
        /// following the same replace, skip or add rule as the other imports.
        /// </summary>
        private void ImportActivityCycles(ImportGlobalDataInfo gdi)
        {
            bool shouldSaveNow=false;
            string error="";
            int nrAct;
            ActivityCycle existingActivity=null;
            ActivityCycleList activities = (ActivityCycleList)gdi.ImportData;
            ImportGlobalOverwriteInfo info;
            for(nrAct=0;nrAct<activities.Count;nrAct++)
            {
                if (gdi.Count > 0)
                {
                    info = gdi.FindDuplicateInfo(activities[nrAct].GUID);
                    if (info != null)
                        existingActivity = ModelDataHolder.DefinedActivityCycles.FindCycle(activities[nrAct].GUID);
                }
                else
                    info = null;
                if (info == null || info.ShallOverwite)
                {
                    if (info != null)
                        ModelDataHolder.DefinedActivityCycles.Remove(existingActivity);
                    // A missing list is created so the first import into an empty model still
                    // works.
                    if (ModelDataHolder.DefinedActivityCycles == null)
                        ModelDataHolder.DefinedActivityCycles = new ActivityCycleList();
                    ModelDataHolder.DefinedActivityCycles.Add(activities[nrAct]);
                    shouldSaveNow = true;
                }
                
            }
            if (shouldSaveNow)
                SaveGlobal(GlobalsDataEnum.ActivityCycles, out error, null);

        }
        /// <summary>
        /// Merges imported drill patterns into ModelDataHolder.DefinedDrillPatterns by GUID;
        /// duplicates are replaced or skipped per their overwrite info, new patterns are added.
        /// </summary>
        private void ImportDrillPatterns(ImportGlobalDataInfo gdi)
        {
            bool shouldSaveNow = false;
            int k;
            string error = "";
            DrillPattern pattern=null;
            DrillPatternList drillPatterns=(DrillPatternList)gdi.ImportData;
            ImportGlobalOverwriteInfo info = null;
            for (k = 0; k < drillPatterns.Count; k++)
            {
                if (gdi.Count > 0)
                {
                    info = gdi.FindDuplicateInfo(drillPatterns[k].GUID);
                    if (info != null)
                        pattern = ModelDataHolder.DefinedDrillPatterns.FindDrillPattern(drillPatterns[k].GUID);
                }
                else
                    info = null;
                // A pattern is added when it has no duplicate record or overwrite was chosen; a
                // duplicate whose ShallOverwite is false leaves the existing pattern untouched.
                if (info == null || info.ShallOverwite)
                {
                    if (info != null) 
                        ModelDataHolder.DefinedDrillPatterns.Remove(pattern);
                    if (ModelDataHolder.DefinedDrillPatterns == null)
                        ModelDataHolder.DefinedDrillPatterns = new DrillPatternList();
                    ModelDataHolder.DefinedDrillPatterns.Add(drillPatterns[k]); 
                    shouldSaveNow = true;
                }
            }
            // One save covers all patterns added in the loop.
            if (shouldSaveNow)
                SaveGlobal(GlobalsDataEnum.DrillPatterns, out error, null);
        }
        /// <summary>
        /// Merges imported face profiles into ModelDataHolder.DefinedFaceProfiles by GUID with the
        /// same replace, skip or add rule.
        /// </summary>
        private void ImportFaceProfiles(ImportGlobalDataInfo gdi)
        {
            bool shouldSaveNow = false;
            int k;
            string error = "";
            FaceProfile existingprofile=null;
            FaceProfileList faceProfiles = (FaceProfileList)gdi.ImportData;
            ImportGlobalOverwriteInfo info;
            for (k = 0; k < faceProfiles.Count; k++)
            {
                if (gdi.Count > 0)
                {
                    info = gdi.FindDuplicateInfo(faceProfiles[k].GUID);
                    if (info != null)
                        existingprofile = ModelDataHolder.DefinedFaceProfiles.FindProfile(faceProfiles[k].GUID);
                }
                else
                    info = null;
                if (info==null || info.ShallOverwite)
                {
                    if(info!=null)
                        ModelDataHolder.DefinedFaceProfiles.Remove(existingprofile);
                    if (ModelDataHolder.DefinedFaceProfiles == null)
                        ModelDataHolder.DefinedFaceProfiles = new FaceProfileList();
                    // The change is marked so that SaveGlobal runs once after the loop.
                    ModelDataHolder.DefinedFaceProfiles.Add(faceProfiles[k]); shouldSaveNow = true;
                }
            }
            if (shouldSaveNow)
                SaveGlobal(GlobalsDataEnum.FaceProfiles, out error, null);
        }
        /// <summary>
        /// Merges imported rock profiles into ModelDataHolder.DefinedRockProperties by GUID with
        /// the same replace, skip or add rule.
        /// </summary>
        private void ImportRockProperties(ImportGlobalDataInfo gdi)
        {
            bool shouldSaveNow = false;
            int k;
            string error = "";
            ImportGlobalOverwriteInfo info = null;
            RockProfileList rockProperties = (RockProfileList)gdi.ImportData;
            RockProfile existingprofile = null;
            for (k = 0; k < rockProperties.Count; k++)
            {
                if (gdi.Count > 0)
                {
                    info = gdi.FindDuplicateInfo(rockProperties[k].GUID);
                    // The duplicate record only says the GUID exists; the profile itself is
                    // fetched here so it can be removed before the imported one is added.
                    if (info != null)
                        existingprofile = ModelDataHolder.DefinedRockProperties.FindProfile(rockProperties[k].GUID);
                }
                else
                    info = null;
                if (info == null || info.ShallOverwite)
                {
                    if (info != null)
                        ModelDataHolder.DefinedRockProperties.Remove(existingprofile);
                    if (ModelDataHolder.DefinedRockProperties == null)
                        ModelDataHolder.DefinedRockProperties = new RockProfileList();
                    ModelDataHolder.DefinedRockProperties.Add(rockProperties[k]);
                    shouldSaveNow = true;
                }
            }
            if (shouldSaveNow)
                SaveGlobal(GlobalsDataEnum.RockProperties, out error, null);
        }
        /// <summary>
        /// Merges imported rock subtypes into ModelDataHolder.DefinedRockSubTypes by GUID with the
        /// same replace, skip or add rule.
        /// </summary>
        private void ImportRockSubtypes(ImportGlobalDataInfo gdi)
        {
            bool shouldSaveNow = false;
            int k;
            string error = "";
            ImportGlobalOverwriteInfo info = null;
            RockSubType existingSubType = null;
            // ImportData is used here as a List of RockSubType; the reader stored the object
            // deserialized as a RockSubTypeList.
            List<RockSubType> subTypes = (List<RockSubType>)gdi.ImportData;
            for (k = 0; k < subTypes.Count; k++)
            {
                if(gdi.Count > 0)
                {
                    info = gdi.FindDuplicateInfo(subTypes[k].GUID);
                    if (info != null)
                        existingSubType = ModelDataHolder.DefinedRockSubTypes.Find(subTypes[k].GUID);
                }
                else
                    info = null;
                if (info == null || info.ShallOverwite)
                {
                    if (info != null)
                        ModelDataHolder.DefinedRockSubTypes.Remove(existingSubType);
                    if (ModelDataHolder.DefinedRockSubTypes == null)
                        ModelDataHolder.DefinedRockSubTypes = new RockSubTypeList();
                    ModelDataHolder.DefinedRockSubTypes.Add(subTypes[k]);
                    shouldSaveNow = true;
                }
            }
            // Saves the subtypes only if at least one was added or replaced.
            if (shouldSaveNow)
                SaveGlobal(GlobalsDataEnum.RockSubTypes, out error, null);
        }
    }
}
