/*
 * Lists the global data entries in the import that clash with entries already defined in the
 * model, and lets the user choose which ones to overwrite. PrintData reads the
 * ImportSimulationAndGlobalsInfo held in the shared holder's UserData. For each category that has
 * clashes it adds a collapsible header, an "Overwrite all" check box and one check box per
 * clashing entry to the input panel. The two CheckedChanged handlers write the user's choices
 * straight into each ImportGlobalOverwriteInfo.ShallOverwite and keep the header counts and the
 * "Overwrite all" box in step. PrintData builds only after the Load event has set loadComplete.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using SyvoLia.Baseclasses;
using System.IO;
using SyvoLia.Core;
using SimBasics;
using SimDataStorage;

namespace MineSimulator.Export
{
    public partial class ImportSimulationsAndGlobalsStep2Control : UserControl, IImportExportStep
    {
        /// <summary>
        /// Shared holder from InitializeData; its UserData is cast to
        /// ImportSimulationAndGlobalsInfo when the panel is built.
        /// </summary>
        ImportExportDataHolder importInfo = null;
        /// <summary>
        /// Set by the Load handler; PrintData builds nothing while it is false.
        /// </summary>
        bool loadComplete = false;
        private List<CheckBox> checkBoxes = new List<CheckBox>(5);
        /// <summary>
        /// Makes both handlers return at once. It stays false until the panel is built, and it is
        /// cleared while a handler sets Checked in code, so one handler does not set off the other.
        /// </summary>
        private bool EnableEvents = false;

        public ImportSimulationsAndGlobalsStep2Control()
        {
            InitializeComponent();
        }
        public ImportSimulationsAndGlobalsStep2Control(HistoryList histList)
        {
            InitializeComponent();
        }

        #region IImportExportStep Members

        public void InitializeData(ImportExportDataHolder info)
        {
            this.importInfo = info;
        }
        public void LoadData()
        {
            // Builds the panel only if Load has already fired; otherwise the Load handler builds
            // it later.
            PrintData();
        }
        public bool Verify(out string error)
        {
            error = null;
            if (String.IsNullOrEmpty(error))
                return true;
            return false;
        }

        public void SaveData()
        {
        }

        #endregion

        #region Privates 
        /// <summary>
        /// Stored as the Tag of every check box. It pairs a category with its overwrite record. The
        /// "Overwrite all" box carries a record whose ID is Guid.Empty, and the handlers use that
        /// to tell it apart from the per-entry boxes.
        /// </summary>
        private class GlobalInfo
        {
            public GlobalsDataEnum Type;
            public ImportGlobalOverwriteInfo OwerwriteInfo;
            public GlobalInfo(GlobalsDataEnum type, ImportGlobalOverwriteInfo owi)
            {
                this.Type = type;
                this.OwerwriteInfo = owi;
            }
        }
        private void PrintFileInfo(string fileName)
        {
            File.Exists(fileName);
        }
        private void PrintData()
        {
            if (this.loadComplete)
            {
                // A UserData of any other type makes this cast throw.
                ImportSimulationAndGlobalsInfo simulationAndGlobalsInfo = (ImportSimulationAndGlobalsInfo)this.importInfo.UserData;

                this.labelModelsValue.Text = simulationAndGlobalsInfo.NumberOfSimulationModels.ToString();

                ImportGlobalDataInfo info = null;
                if (simulationAndGlobalsInfo != null)
                {
                    C1InputPanel panel = this.c1InputPanel1;

                    InputGroupHeader group = null;
                    InputCheckBox cbAll = null;
                    string Name = null;
                    string RealName = "";
                    for (int gIndex = 0; gIndex < simulationAndGlobalsInfo.Count; gIndex++)
                    {
                        info = simulationAndGlobalsInfo[gIndex];
                        // A category with no clashing entries gets no header and no check boxes.
                        if (info.Count <= 0)
                            continue;  // No value to overwrite
                        group = new InputGroupHeader();
                        group.Collapsible = true;
                        // The display name is looked up under a key built from the enum name, for
                        // example eMinerals gives "Globals_eMinerals_Text".
                        RealName = MainForm.rm.GetString(string.Format("Globals_{0}_Text", info.GlobalDataType));
                        // Every header starts at zero selected, for example "Name (0 of 3
                        // selected)" for a category with three clashes.
                        group.Text = string.Format("{0} ({1} of {2} selected)", RealName, 0, info.Count);
                        // The category goes in as an int; the handlers find this header by
                        // comparing that value, read back as OptionalID, with the category of the
                        // clicked box.
                        group.Tag = new ColumnInfo((int)info.GlobalDataType, RealName, true);
                        panel.Items.Add(group);

                        cbAll = new InputCheckBox();
                        cbAll.Text = "Overwrite all";
                        // Guid.Empty marks this as the category's "Overwrite all" box rather than
                        // an entry box.
                        cbAll.Tag = new GlobalInfo(info.GlobalDataType, new ImportGlobalOverwriteInfo(Guid.Empty));
                        cbAll.CheckedChanged += new EventHandler(checkBoxAll_CheckedChanged);
                        panel.Items.Add(cbAll);

                        // Items are added in the order header, "Overwrite all", then the entries,
                        // so each category's check boxes follow its own header in the panel.
                        for (int oIndex = 0; oIndex < info.Count; oIndex++)
                        {
                            ImportGlobalOverwriteInfo owi = info[oIndex];
                            InputCheckBox cb = new InputCheckBox();
                            cb.Tag = new GlobalInfo(info.GlobalDataType, owi);
                            // Each case looks up the already-defined entry that has the clashing
                            // ID in the matching ModelDataHolder collection, only so that its name
                            // can be used as the check box label.
                            switch (info.GlobalDataType)
                            {
                                case GlobalsDataEnum.eActivityCycle:
                                    ActivityCycle cycle = ModelDataHolder.DefinedActivityCycles.FindCycle(owi.duplicateEntryID);
                                    Name = cycle.Name;
                                    break;
                                case GlobalsDataEnum.eActivityPrecheck:
                                    ActivityPrecheckInfoListCollection dv = ModelDataHolder.DefinedActivityPrecheckInfos;
                                    ActivityPrecheckInfoList list = dv.Find(delegate(ActivityPrecheckInfoList a) { return a.ID.Equals(owi.duplicateEntryID); });
                                    Name = list.Name;
                                    break;
                                case GlobalsDataEnum.eAttribute:
                                    AttributeDefinition att = ModelDataHolder.DefinedAttributes.Find(owi.duplicateEntryID);
                                    Name = att.Name;
                                    break;
                                case GlobalsDataEnum.eFaceProfiles:
                                    FaceProfile fp = ModelDataHolder.DefinedFaceProfiles.FindProfile(owi.duplicateEntryID);
                                    Name = fp.Name;
                                    break;
                                case GlobalsDataEnum.eLightVehicleDisturbances:
                                    LightVehicleDisturbanceConfigurationList dlv = ModelDataHolder.DefinedLightVehicleDisturbances;
                                    LightVehicleDisturbanceConfiguration lightVehDist = dlv.Find(delegate(LightVehicleDisturbanceConfiguration l) { return l.GUID.Equals(owi.duplicateEntryID); });
                                    Name = lightVehDist.Name;
                                    break;
                                case GlobalsDataEnum.eMaterialInfo:
                                    MaterialInfo matInfo = ModelDataHolder.DefinedMaterials.FindMaterial(owi.duplicateEntryID);
                                    Name = matInfo.Name;
                                    break;
                                case GlobalsDataEnum.eMinerals:
                                    MineralInfo m = ModelDataHolder.DefinedMinerals.Find(owi.duplicateEntryID);
                                    Name = m.Name;
                                    break;
                                case GlobalsDataEnum.eOperatorCost:
                                    OperatorCost oc = ModelDataHolder.DefinedOperatorCosts.FindOperatorCost(owi.duplicateEntryID);
                                    Name = oc.Name;
                                    break;
                                case GlobalsDataEnum.eRockProfiles:
                                    RockProfile rp = ModelDataHolder.DefinedRockProperties.FindProfile(owi.duplicateEntryID);
                                    Name = rp.Name;
                                    break;
                                case GlobalsDataEnum.eRockSubTypes:
                                    RockSubType rs = ModelDataHolder.DefinedRockSubTypes.Find(owi.duplicateEntryID);
                                    Name = rs.Name;
                                    break;
                                case GlobalsDataEnum.eShiftExceptions:
                                    ShiftExceptions se = ModelDataHolder.DefinedShiftExceptions.FindExceptions(owi.duplicateEntryID);
                                    Name = se.Name;
                                    break;
                                case GlobalsDataEnum.eShifts:
                                    Shift shi = ModelDataHolder.DefinedShiftSchedules.FindShift(owi.duplicateEntryID);
                                    Name = shi.Name;
                                    break;
                                case GlobalsDataEnum.eSpotAndDumpActivities:
                                    Guid id = owi.duplicateEntryID;
                                    // Spot and dump activities are found by activity type as well
                                    // as ID, and their label comes from ActivityName.
                                    Activity a = ModelDataHolder.UserDefinedActivities.FindActivity(ActivityTypeEnum.eSpotDumpActivity, id);
                                    Name = a.ActivityName;
                                    break;
                                case GlobalsDataEnum.eVehicle:
                                    // Vehicles are matched on their type GUID rather than an entry
                                    // ID.
                                    MineVehicle v = ModelDataHolder.DefinedVehicles.FindVehicleWithTypeGuid(owi.duplicateEntryID);
                                    Name = v.Name;
                                    break;
                                case GlobalsDataEnum.eDrillPatterns:
                                    DrillPattern dp = ModelDataHolder.DefinedDrillPatterns.FindDrillPattern(owi.duplicateEntryID);
                                    Name = dp.Name;
                                    break;
                                default:
                                    // A category without a case here throws, which stops the rest
                                    // of the panel from being built.
                                    throw new Exception("Not support import type. Contact SyvoLia for a new version!");
                            }
                            cb.Text = "Overwrite " + Name;
                            cb.CheckedChanged += new EventHandler(checkBoxItem_CheckedChanged);
                            panel.Items.Add(cb);
                        }
                    }

                }
                // The handlers respond to user clicks only from this point on, after every check
                // box exists.
                EnableEvents = true;
            }
        }

        /// <summary>
        /// Stores the clicked entry's choice, then scans every panel item of the same category to
        /// count entries and checked entries. It sets "Overwrite all" to match and rewrites the
        /// header text.
        /// </summary>
        private void checkBoxItem_CheckedChanged(object sender, EventArgs e)
        {
            if (!EnableEvents)
                return;
            GlobalInfo info = (GlobalInfo)((InputCheckBox)sender).Tag;
            GlobalsDataEnum globalType = info.Type;
            info.OwerwriteInfo.ShallOverwite = ((InputCheckBox)sender).Checked;

            bool checkAllValue = true;
            GlobalInfo compInfo = null;
            InputCheckBox cb = null;
            InputGroupHeader startItem = null;
            ColumnInfo ci = null;
            int totalOverwrite = 0;
            int selectedOverWrite = 0;
            // The scan walks the whole panel, so other categories' items are skipped by comparing
            // Type.
            foreach (InputComponent comp in ((C1InputPanel)((InputCheckBox)sender).Parent).Items)
            {
                if (comp.Tag == null)
                    continue;
                if (comp.Tag is ColumnInfo)
                {
                    // ci keeps being replaced until the matching header is found, then stays on
                    // that header's ColumnInfo, whose Name feeds the header text.
                    if (startItem == null)
                    {
                        ci = (ColumnInfo)comp.Tag;
                        if (ci.OptionalID == (int)globalType)
                            startItem = (InputGroupHeader)comp;
                    }

                }
                else if (comp.Tag is GlobalInfo)
                {
                    compInfo = (GlobalInfo)comp.Tag;
                    if (compInfo.Type != globalType)
                        continue;

                    // Entry boxes are counted; the one box with Guid.Empty is kept in cb as the
                    // category's "Overwrite all" box.
                    if (!compInfo.OwerwriteInfo.duplicateEntryID.Equals(Guid.Empty))
                    {
                        totalOverwrite++;
                    
                        if (!compInfo.OwerwriteInfo.ShallOverwite)
                            checkAllValue = false;
                        else
                            selectedOverWrite++;
                        
                        
                    }
                    else
                        cb = (InputCheckBox)comp;
                }
            }
            // "Overwrite all" ends up checked only when every entry in the category is checked.
            // For example, 2 of 3 checked sets it to false. Events are turned off so that the
            // change does not make checkBoxAll_CheckedChanged copy that value onto every entry.
            if (cb.Checked != checkAllValue)
            {
                EnableEvents = false;
                cb.Checked = checkAllValue;
                ((GlobalInfo)cb.Tag).OwerwriteInfo.ShallOverwite = checkAllValue;
                EnableEvents = true;
            }
            // With two of three entries checked the header reads "Name (2 of 3 selected)".
            startItem.Text = string.Format("{0} ({1} of {2} selected)", ci.Name, selectedOverWrite, totalOverwrite);
        }

        /// <summary>
        /// Copies the new state of "Overwrite all" onto every entry box and record of the same
        /// category, then rewrites the header count.
        /// </summary>
        private void checkBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            if (!EnableEvents)
                return;
            InputCheckBox cb = (InputCheckBox)sender;
            GlobalInfo sendInfo = (GlobalInfo)cb.Tag;
            GlobalsDataEnum globalType = sendInfo.Type;
            sendInfo.OwerwriteInfo.ShallOverwite = ((InputCheckBox)sender).Checked;
            GlobalInfo compInfo = null;

            // Events stay off while the entry boxes are set in code; otherwise each change would
            // run checkBoxItem_CheckedChanged, which rescans and resets this box partway through.
            EnableEvents=false;
            ColumnInfo ci = null;
            InputGroupHeader startItem = null;
            int maxOverwrite = 0;
            int selectedOverwrite = 0;
            foreach (InputComponent comp in ((C1InputPanel)((InputCheckBox)sender).Parent).Items)
            {
                if (comp.Tag == null)
                    continue;
                if (comp.Tag is ColumnInfo)
                {
                    if (startItem == null)
                    {
                        ci = (ColumnInfo)comp.Tag;
                        if (ci.OptionalID == (int)globalType)
                            startItem = (InputGroupHeader)comp;
                    }
                }
                else if (comp.Tag is GlobalInfo)
                {
                    compInfo = (GlobalInfo)comp.Tag;
                    if (compInfo.Type != globalType)
                        continue;
                    if (!compInfo.OwerwriteInfo.duplicateEntryID.Equals(Guid.Empty))
                    {
                        maxOverwrite++;
                        ((InputCheckBox)comp).Checked = sendInfo.OwerwriteInfo.ShallOverwite;
                        // The count is therefore all or nothing. With three entries, checking
                        // gives "3 of 3 selected" and unchecking gives "0 of 3 selected".
                        if (sendInfo.OwerwriteInfo.ShallOverwite)
                            selectedOverwrite++;
                        compInfo.OwerwriteInfo.ShallOverwite = sendInfo.OwerwriteInfo.ShallOverwite;
                    }
                }
            }
            startItem.Text = string.Format("{0} ({1} of {2} selected)", ci.Name, selectedOverwrite, maxOverwrite);
            EnableEvents = true;
        }

        /// <summary>
        /// Load runs after the controls exist; it sets the flag and then builds the panel.
        /// </summary>
        private void ExportResultsStep1Control_Load(object sender, EventArgs e)
        {
            this.loadComplete = true;
            this.PrintData();
        }

        #endregion
    }
}
