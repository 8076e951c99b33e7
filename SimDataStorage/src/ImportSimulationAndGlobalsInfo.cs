/*
 * Describes a pending import as nested lists. The outer list holds one ImportGlobalDataInfo per
 * block of global data, and each of those lists the IDs of existing entries that collide with the
 * import. Each colliding entry carries a flag saying whether to overwrite it. The outer object
 * also carries the number of simulation models and the models and save history to import with
 * them.
 */
using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;
using SimBasics;

namespace SimDataStorage
{
    public class ImportSimulationAndGlobalsInfo : List<ImportGlobalDataInfo>
    {
        public int NumberOfSimulationModels = 0;

        public List<ModelDataHolder> Models = null;
        public HistoryList ModelSaveList = null;

        public ImportSimulationAndGlobalsInfo(int modelsToImport)
        {
            NumberOfSimulationModels = modelsToImport;
        }
    }

    public class ImportGlobalDataInfo : List<ImportGlobalOverwriteInfo>
    {
        public GlobalsDataEnum GlobalDataType;
        public byte SubCategory;
        public object ImportData;

        public ImportGlobalDataInfo(GlobalsDataEnum dataType,byte subCategory, object data)
        {
            this.GlobalDataType = dataType;
            this.SubCategory = subCategory;
            ImportData = data;
        }

        /// <summary>
        /// Adds one overwrite record per ID in input order. An empty list adds nothing, and a
        /// repeated ID yields repeated records.
        /// </summary>
        public void AddExistingEntries(List<Guid> list)
        {
            if (list.Count>0)
            {
                for (int i=0;i<list.Count;i++)
                {
                    Add(new ImportGlobalOverwriteInfo(list[i]));
                }
            }
        }

        /// <summary>
        /// List.Find returns the first record with this ID, or null when none matches.
        /// </summary>
        public ImportGlobalOverwriteInfo FindDuplicateInfo(Guid id)
        {
            return this.Find(delegate(ImportGlobalOverwriteInfo i) { return i.duplicateEntryID.Equals(id); });
        }
    }

    public class ImportGlobalOverwriteInfo
    {
        public Guid duplicateEntryID;
        /// <summary>
        /// Defaults to false, so a colliding entry is kept unless this is set.
        /// </summary>
        public bool ShallOverwite;
        public ImportGlobalOverwriteInfo(Guid id)
        {
            duplicateEntryID = id;
        }
    }

}
