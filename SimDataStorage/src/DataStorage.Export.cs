/*
 * Writes a binary export file of chosen global definition lists and, optionally, simulation
 * history, with each value BinaryFormatter-serialized in turn onto one FileStream. Simulation
 * bytes from GetSimulationData go first into a temporary file, because the per-category Guid lists
 * it returns must be written ahead of those bytes and are only complete once every simulation has
 * been gathered. The temporary file is then appended raw at the very end. Global lists are read
 * from static ModelDataHolder members, and failures come back as a false return plus a message in
 * the out string rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;
using SimCore;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimBasics;

namespace SimDataStorage
{
    public partial class DataStorage : ISimStat, IDisposable
    {
        /// <summary>
        /// Exports to fileName and returns true when error is still empty at the end. The file
        /// holds a signature string, DBversion and "3", then the selected global categories with
        /// their full lists, then a bool flag. When the flag is true, it is followed by the
        /// Guid-filtered subsets, the save mode, the History records and the raw simulation bytes.
        /// stepCallback may be null and receives (total steps, current step, text).
        /// </summary>
        public bool ExportSyvoLiaExportFile(SimulationsAndGlobalsInfo dataToExport,
            ModelDataHolder currentModel, History currentSaveInfo, string fileName, StepDelegate stepCallback, out string error)
        {
            // Success is judged only by this string staying empty, so it must start empty.
            error = "";
            try
            {
                // With no simulation mode and no selected globals, nothing is written and no file
                // is created, yet the method still returns true.
                if (dataToExport.SimulationToSave != SimulationsAndGlobalsInfo.SimulationToSaveEnum.None ||
                    dataToExport.SelectedGlobalsToExport.Count > 0)
                {
                    History thisSaveInfo = null;
                    // FileMode.Create truncates an existing file. The stream is opened outside the
                    // inner try, so a failure here goes straight to the outer catch with no stream
                    // to close.
                    FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);

                    var bf = new BinaryFormatter();
                    // GetTempFileName creates an empty temporary file and returns its path. The
                    // simulation branches below recreate it with File.Create.
                    var tempFile = System.IO.Path.GetTempFileName();
                    // Total step count for the callback: 1 for the globals, plus 1 when a
                    // simulation mode is chosen. It stays 1 for None or any other value, so
                    // CurrentCycle gives 2.
                    int nofSteps = 1;
                    switch (dataToExport.SimulationToSave)
                    {
                        case SimulationsAndGlobalsInfo.SimulationToSaveEnum.CurrentCycle:
                            nofSteps += 1;
                            break;
                        case SimulationsAndGlobalsInfo.SimulationToSaveEnum.OnlyLastSimulation:
                            nofSteps += 1;
                            break;
                    }
                    // Reports step 0 of nofSteps before any data is written.
                    if (stepCallback != null) stepCallback(nofSteps, 0, "Saving global data");
                    try
                    {
                        // Three header values open the file, in this order: a fixed signature
                        // string, DBversion and the string "3". A reader has to consume them in
                        // the same sequence.
                        bf.Serialize(fs, "SyvoLia");
                        bf.Serialize(fs, DBversion);
                        bf.Serialize(fs, "3");

                        // Enum.GetValues returns one entry per member name, so members sharing a
                        // value would appear twice; Distinct leaves each underlying value once.
                        GlobalsDataEnum[] savedEnumValues = ((GlobalsDataEnum[])Enum.GetValues(typeof(GlobalsDataEnum))).Distinct().ToArray();
                        var globalsToSkip = new List<GlobalsDataEnum>();
                        Dictionary<GlobalsDataEnum, List<Guid>> simulationGuidsForGlobals = new Dictionary<GlobalsDataEnum, List<Guid>>();
                        byte[] simulationDataForPassList = null;
                        // Only when simulations are exported does every category the user did not
                        // select go into globalsToSkip, which is passed to GetSimulationData. With
                        // no simulation mode the list stays empty and is not used.
                        if (dataToExport.SimulationToSave != SimulationsAndGlobalsInfo.SimulationToSaveEnum.None)
                        {
                            //We save simulations so add potential globals to skip
                            for (int e = 0; e < savedEnumValues.Length; e++)
                            {

                                if (!dataToExport.SelectedGlobalsToExport.Contains(savedEnumValues[e]))
                                {
                                    globalsToSkip.Add(savedEnumValues[e]);
                                }
                            }

                        }
                        switch (dataToExport.SimulationToSave)
                        {
                            // CurrentCycle takes simulation data from the live currentModel,
                            // passing null for the History argument. Only the first length bytes
                            // of the returned buffer are written to the temporary file.
                            case SimulationsAndGlobalsInfo.SimulationToSaveEnum.CurrentCycle:
                                var tempFs = File.Create(tempFile);
                                long length;
                                simulationGuidsForGlobals = GetSimulationData(null, currentModel, globalsToSkip, out simulationDataForPassList, out length);
                                tempFs.Write(simulationDataForPassList, 0, (int)length);
                                tempFs.Close();
                                break;
                            case SimulationsAndGlobalsInfo.SimulationToSaveEnum.OnlyLastSimulation:
                                // The inner loop reuses i, so when it finishes i equals the
                                // selection count and this outer loop makes exactly one pass. All
                                // selected simulations are therefore written by the inner loop
                                // into one temporary file.
                                for (int i = 0; i < dataToExport.SelectedSimulations.Count; i++)
                                {
                                    thisSaveInfo = null;
                                    HistoryList list = GetHistory(false);
                                    tempFs = File.Create(tempFile);
                                    Dictionary<GlobalsDataEnum, List<Guid>> myDic = null;
                                    for (i = 0; i < dataToExport.SelectedSimulations.Count; i++)
                                    {
                                        // Picks the History entry whose Simulation equals the
                                        // selection. It is passed to GetSimulationData together
                                        // with a null model, the reverse of the CurrentCycle call.
                                        thisSaveInfo = list.Find(n => n.Simulation == dataToExport.SelectedSimulations[i]);
                                        myDic = GetSimulationData(thisSaveInfo, null, globalsToSkip, out simulationDataForPassList, out length);
                                        // Each simulation's bytes are appended one after another
                                        // into the same temporary file, so the final file holds
                                        // them back to back.
                                        tempFs.Write(simulationDataForPassList, 0, (int)length);
                                        // simulationGuidsForGlobals starts as an empty dictionary
                                        // rather than null, so each result is merged through the
                                        // else branch.
                                        if (simulationGuidsForGlobals == null)
                                        {
                                            simulationGuidsForGlobals = myDic;
                                        }
                                        else
                                        {
                                            foreach (KeyValuePair<GlobalsDataEnum, List<Guid>> kvp in myDic)
                                            {
                                                if (!simulationGuidsForGlobals.ContainsKey(kvp.Key))
                                                {
                                                    simulationGuidsForGlobals.Add(kvp.Key, kvp.Value);
                                                }
                                                else
                                                {
                                                    // Union removes duplicates. For example, an existing
                                                    // Materials entry [a, b] merged with [b, c] becomes
                                                    // [a, b, c], so a global used by several simulations
                                                    // is exported once.
                                                    simulationGuidsForGlobals[kvp.Key] = simulationGuidsForGlobals[kvp.Key].Union(kvp.Value).ToList();
                                                }
                                            }
                                        }
                                    }
                                    tempFs.Close();
                                }
                                break;
                        }
                        #region adapt potential globals to skip
                        // Drops categories whose Guid list is empty, which keeps the count written
                        // later equal to the number of keys written. The null-conditional leaves
                        // the variable null if it was null.
                        simulationGuidsForGlobals = simulationGuidsForGlobals?.Where(o => o.Value.Count > 0).ToDictionary(o => o.Key, o => o.Value);
                        // Removes from the caller's own SelectedGlobalsToExport list every
                        // category whose static ModelDataHolder list is null, so the caller sees
                        // the change after the call. RemoveAt(i--) keeps the index on the element
                        // that slides into the removed slot. For example, with [Materials,
                        // Vehicles] and no materials defined, removing at 0 sets i to -1, and the
                        // loop increment brings it back to 0, so Vehicles is checked next.
                        for (int i = 0; i < dataToExport.SelectedGlobalsToExport.Count; i++)
                        {
                            switch (dataToExport.SelectedGlobalsToExport[i])
                            {
                                case GlobalsDataEnum.ActivityCycles:
                                    if (ModelDataHolder.DefinedActivityCycles == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                        
                                    }
                                    break;
                                case GlobalsDataEnum.Attributes:
                                    if (ModelDataHolder.DefinedAttributes == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.ActivityPrecheckInfos:
                                    if (ModelDataHolder.DefinedActivityPrecheckInfos == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.DrillPatterns:
                                    if (ModelDataHolder.DefinedDrillPatterns == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.FaceProfiles:
                                    if (ModelDataHolder.DefinedFaceProfiles == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.LVDConfiguration:
                                    if (ModelDataHolder.DefinedLightVehicleDisturbances == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.Materials:
                                    if (ModelDataHolder.DefinedMaterials == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.Minerals:
                                    if (ModelDataHolder.DefinedMinerals == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.OperatorCost:
                                    if (ModelDataHolder.DefinedOperatorCosts == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                // Profiles is backed by DefinedRockProperties and Rockgrades by
                                // DefinedRockSubTypes. The same pairing is used in both later
                                // switches.
                                case GlobalsDataEnum.Profiles:
                                    if (ModelDataHolder.DefinedRockProperties == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.Rockgrades:
                                    if (ModelDataHolder.DefinedRockSubTypes == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.ShiftSchedule:
                                    if (ModelDataHolder.DefinedShiftSchedules == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.ShiftScheduleException:
                                    if (ModelDataHolder.DefinedShiftExceptions == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                // Tasks is backed by UserDefinedActivities rather than a Defined
                                // list.
                                case GlobalsDataEnum.Tasks:
                                    if (ModelDataHolder.UserDefinedActivities == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                                case GlobalsDataEnum.Vehicles:
                                    if (ModelDataHolder.DefinedVehicles == null)
                                    {
                                        dataToExport.SelectedGlobalsToExport.RemoveAt(i--);
                                    }
                                    break;
                            }
                        }
                        #endregion
                        //Save the number of globals to export
                        bf.Serialize(fs, dataToExport.SelectedGlobalsToExport.Count);
                        // The enum values are all written before any list data, so a reader learns
                        // the order of the lists that follow. A selected value with no case in the
                        // next switch still counts here but adds no data.
                        for (int e = 0; e < dataToExport.SelectedGlobalsToExport.Count; e++)
                        {
                            bf.Serialize(fs, dataToExport.SelectedGlobalsToExport[e]);
                        }
                        //save the globals as needed
                        for (int e = 0; e < dataToExport.SelectedGlobalsToExport.Count; e++)
                        {
                            // Each selected category writes its entire static ModelDataHolder
                            // list, not just the entries any simulation uses. The null check above
                            // ensures that no null list is serialized here.
                            switch (dataToExport.SelectedGlobalsToExport[e])
                            {
                                case GlobalsDataEnum.ActivityCycles:
                                    bf.Serialize(fs, ModelDataHolder.DefinedActivityCycles);
                                    break;
                                case GlobalsDataEnum.Attributes:
                                    bf.Serialize(fs, ModelDataHolder.DefinedAttributes);
                                    break;
                                case GlobalsDataEnum.ActivityPrecheckInfos:
                                    bf.Serialize(fs, ModelDataHolder.DefinedActivityPrecheckInfos);
                                    break;
                                case GlobalsDataEnum.DrillPatterns:
                                    bf.Serialize(fs, ModelDataHolder.DefinedDrillPatterns);
                                    break;
                                case GlobalsDataEnum.FaceProfiles:
                                    bf.Serialize(fs, ModelDataHolder.DefinedFaceProfiles);
                                    break;
                                case GlobalsDataEnum.LVDConfiguration:
                                    bf.Serialize(fs, ModelDataHolder.DefinedLightVehicleDisturbances);
                                    break;
                                case GlobalsDataEnum.Materials:
                                    bf.Serialize(fs, ModelDataHolder.DefinedMaterials);
                                    break;
                                case GlobalsDataEnum.Minerals:
                                    bf.Serialize(fs, ModelDataHolder.DefinedMinerals);
                                    break;
                                case GlobalsDataEnum.OperatorCost:
                                    bf.Serialize(fs, ModelDataHolder.DefinedOperatorCosts);
                                    break;
                                case GlobalsDataEnum.Profiles:
                                    bf.Serialize(fs, ModelDataHolder.DefinedRockProperties);
                                    break;
                                case GlobalsDataEnum.Rockgrades:
                                    bf.Serialize(fs, ModelDataHolder.DefinedRockSubTypes);
                                    break;
                                case GlobalsDataEnum.ShiftSchedule:
                                    bf.Serialize(fs, ModelDataHolder.DefinedShiftSchedules);
                                    break;
                                case GlobalsDataEnum.ShiftScheduleException:
                                    bf.Serialize(fs, ModelDataHolder.DefinedShiftExceptions);
                                    break;
                                case GlobalsDataEnum.Tasks:
                                    bf.Serialize(fs, ModelDataHolder.UserDefinedActivities);
                                    break;
                                case GlobalsDataEnum.Vehicles:
                                    bf.Serialize(fs, ModelDataHolder.DefinedVehicles);
                                    break;
                            }

                        }

                        #region process simulations
                        // This branch writes the simulation section; the bool written next tells a
                        // reader whether that section follows.
                        if (dataToExport.SimulationToSave != SimulationsAndGlobalsInfo.SimulationToSaveEnum.None)
                        {
                            int step = 1;
                            // Reports step 1, the simulation stage, out of nofSteps, which is 2
                            // for both shown modes.
                            if (stepCallback != null) stepCallback(nofSteps, step, "Saving simulations");
                            bf.Serialize(fs, true);
                            bf.Serialize(fs, simulationGuidsForGlobals.Count);
                            foreach (KeyValuePair<GlobalsDataEnum, List<Guid>> e in simulationGuidsForGlobals)
                            {
                                if (e.Value.Count > 0)
                                {
                                    bf.Serialize(fs, e.Key);
                                }
                            }
                            // For each category referenced by the simulations, a fresh list is
                            // built that holds only the entries whose Guid appears in that
                            // category's list. The lists are written in the same order as the keys
                            // above.
                            foreach (KeyValuePair<GlobalsDataEnum, List<Guid>> kvp in simulationGuidsForGlobals)
                            {
                                switch (kvp.Key)
                                {
                                    case GlobalsDataEnum.ActivityCycles:
                                        ActivityCycleList acl = new ActivityCycleList();
                                        ActivityCycle theCycle = null;
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            // ActivityCycles, Attributes, ActivityPrecheckInfos,
                                            // Tasks and Vehicles add an entry only when the lookup
                                            // finds one. The other categories add the lookup
                                            // result as returned.
                                            theCycle = ModelDataHolder.DefinedActivityCycles.FindCycle(guid);
                                            if (theCycle != null) acl.Add(theCycle);
                                        }
                                        bf.Serialize(fs, acl);
                                        break;
                                    case GlobalsDataEnum.Attributes:
                                        AttributeList al = new AttributeList();
                                        AttributeDefinition ad = null;
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            ad = ModelDataHolder.DefinedAttributes.Find(n => n.Guid == guid);
                                            if (ad != null) al.Add(ad);
                                        }
                                        bf.Serialize(fs, al);
                                        break;
                                    case GlobalsDataEnum.ActivityPrecheckInfos:
                                        List<ActivityPrecheckInfoList> apil = new List<ActivityPrecheckInfoList>();
                                        ActivityPrecheckInfoList theApil = null;
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            // Precheck infos are written as a plain List of
                                            // ActivityPrecheckInfoList, matched on each element's
                                            // Guid.
                                            theApil = ModelDataHolder.DefinedActivityPrecheckInfos.Find(n => n.Guid == guid);
                                            if (theApil != null) apil.Add(theApil);
                                        }
                                        bf.Serialize(fs, apil);
                                        break;
                                    case GlobalsDataEnum.DrillPatterns:
                                        DrillPatternList dpl = new DrillPatternList();
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            dpl.Add(ModelDataHolder.DefinedDrillPatterns.FindDrillPattern(guid));
                                        }
                                        bf.Serialize(fs, dpl);
                                        break;
                                    case GlobalsDataEnum.FaceProfiles:
                                        FaceProfileList fpl = new FaceProfileList();
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            fpl.Add(ModelDataHolder.DefinedFaceProfiles.FindProfile(guid));
                                        }
                                        bf.Serialize(fs, fpl);
                                        break;
                                    case GlobalsDataEnum.LVDConfiguration:
                                        // Light vehicle disturbance configurations are also
                                        // written as a plain List, matched on Guid.
                                        List<LightVehicleDisturbanceConfiguration> lvdc = new List<LightVehicleDisturbanceConfiguration>();
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            lvdc.Add(ModelDataHolder.DefinedLightVehicleDisturbances.Find(n => n.Guid == guid));
                                        }
                                        bf.Serialize(fs, lvdc);
                                        break;
                                    case GlobalsDataEnum.Materials:
                                        MaterialList ml = new MaterialList();
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            ml.Add(ModelDataHolder.DefinedMaterials.FindMaterial(guid));
                                        }
                                        bf.Serialize(fs, ml);
                                        break;
                                    case GlobalsDataEnum.Minerals:
                                        MineralList mil = new MineralList();
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            mil.Add(ModelDataHolder.DefinedMinerals.Find(guid));
                                        }
                                        bf.Serialize(fs, mil);
                                        break;
                                    case GlobalsDataEnum.OperatorCost:
                                        OperatorCostList ocl = new OperatorCostList();
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            ocl.Add(ModelDataHolder.DefinedOperatorCosts.FindOperatorCost(guid));
                                        }
                                        bf.Serialize(fs, ocl);
                                        break;
                                    case GlobalsDataEnum.Profiles:
                                        RockProfileList rpl = new RockProfileList();
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            rpl.Add(ModelDataHolder.DefinedRockProperties.FindProfile(guid));
                                        }
                                        bf.Serialize(fs, rpl);
                                        break;
                                    case GlobalsDataEnum.Rockgrades:
                                        RockSubTypeList rstl = new RockSubTypeList();
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            rstl.Add(ModelDataHolder.DefinedRockSubTypes.Find(guid));
                                        }
                                        bf.Serialize(fs, rstl);
                                        break;
                                    case GlobalsDataEnum.ShiftSchedule:
                                        ShiftList sl = new ShiftList();
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            sl.Add(ModelDataHolder.DefinedShiftSchedules.FindShift(guid));
                                        }
                                        bf.Serialize(fs, sl);
                                        break;
                                    case GlobalsDataEnum.ShiftScheduleException:
                                        ShiftExceptionsList sel = new ShiftExceptionsList();
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            sel.Add(ModelDataHolder.DefinedShiftExceptions.FindExceptions(guid));
                                        }
                                        bf.Serialize(fs, sel);
                                        break;
                                    case GlobalsDataEnum.Tasks:
                                        // Referenced custom activities are wrapped in a new
                                        // ActivityCycle and written as that single object rather
                                        // than as a list. Each is looked up as
                                        // ActivityTypeEnum.Custom by its Guid.
                                        ActivityCycle aCycle = new ActivityCycle();
                                        Activity aActivity = null;
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            aActivity = ModelDataHolder.UserDefinedActivities.FindActivity(ActivityTypeEnum.Custom, guid);
                                            if (aActivity != null) aCycle.AddActivity(aActivity);
                                        }
                                        bf.Serialize(fs, aCycle);
                                        break;
                                    case GlobalsDataEnum.Vehicles:
                                        VehicleList vl = new VehicleList();
                                        MineVehicle vehicle = null;
                                        for (int e = 0; e < kvp.Value.Count; e++)
                                        {
                                            Guid guid = kvp.Value[e];
                                            // Vehicles are matched by their type Guid through
                                            // FindVehicleWithTypeGuid, not by a vehicle's own
                                            // Guid.
                                            vehicle = ModelDataHolder.DefinedVehicles.FindVehicleWithTypeGuid(guid);
                                            if (vehicle != null) vl.Add(vehicle);
                                        }
                                        bf.Serialize(fs, vl);
                                        break;
                                }
                            }
                            // The save mode is written before the History data so a reader knows
                            // which layout follows.
                            bf.Serialize(fs, dataToExport.SimulationToSave);
                            switch (dataToExport.SimulationToSave)
                            {
                                case SimulationsAndGlobalsInfo.SimulationToSaveEnum.CurrentCycle:
                                    // CurrentCycle writes the caller-supplied currentSaveInfo as
                                    // the single History record.
                                    bf.Serialize(fs, currentSaveInfo);
                                    break;
                                case SimulationsAndGlobalsInfo.SimulationToSaveEnum.OnlyLastSimulation:
                                    // OnlyLastSimulation writes the selection count, then one
                                    // History per selection in selection order. This is the same
                                    // order in which their bytes went into the temporary file.
                                    bf.Serialize(fs, dataToExport.SelectedSimulations.Count);
                                    HistoryList list = GetHistory(false);
                                    for (int i = 0; i < dataToExport.SelectedSimulations.Count; i++)
                                    {
                                        thisSaveInfo = list.Find(n => n.Simulation == dataToExport.SelectedSimulations[i]);
                                        bf.Serialize(fs, thisSaveInfo);
                                    }
                                    break;
                            }
                            // The temporary file's bytes are appended unframed as the final part
                            // of the export, with no length prefix before them.
                            FileStream sourceFile = new FileStream(tempFile, FileMode.Open, FileAccess.Read);
                            // Get the size of the input file by using the Length property
                            long fileSize = sourceFile.Length;
                            // Copies in blocks of 1,000,000 bytes. For example, a 2,500,000-byte
                            // file is copied as 1,000,000, 1,000,000 and 500,000 bytes; after the
                            // last block fileSize becomes -500,000 and the loop ends.
                            int buffSize = 1000000;
                            byte[] dataBuffer = new byte[buffSize];
                            // Read and Write the file in blocks of 1MB
                            while (fileSize > 0)
                            {
                                if (fileSize > buffSize)
                                {
                                    sourceFile.Read(dataBuffer, 0, buffSize);
                                    fs.Write(dataBuffer, 0, buffSize);
                                }
                                else
                                {
                                    sourceFile.Read(dataBuffer, 0, (int)fileSize);
                                    fs.Write(dataBuffer, 0, (int)fileSize);
                                }
                                fileSize = fileSize - buffSize;
                            }
                        }
                        else
                        {
                            // The no-simulation path reports its final step as "Done" and writes
                            // false, so a reader stops after the global lists.
                            if (stepCallback != null) stepCallback(nofSteps, 1, "Done");
                            bf.Serialize(fs, false);
                        }
                        #endregion
                        // Closing flushes the FileStream, so the file is complete only once this
                        // line has run.
                        fs.Close();
                    }
                    catch (Exception ex)
                    {
                        // Closes the partly written file, then rethrows so the outer catch can
                        // turn the exception into the error message.
                        if (fs != null) fs.Close();
                        Console.WriteLine(ex.Message);
                        throw;
                    }

                }
            }
            catch (Exception error2)
            {
                // Only the inner exception is written to the console here. The outer message goes
                // into error, which makes the method return false.
                Console.WriteLine(error2.InnerException);
                error = string.Format("Error during export:{0}\n", error2.Message);
            }
            // True only when no exception reached the outer catch, including the case where
            // nothing was selected for export.
            if (String.IsNullOrEmpty(error))
            {
                return true;
            }
            return false;
        }
    }
}
