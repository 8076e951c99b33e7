/*
 * Edits the model's precheck configurations: named lists of per-activity precheck amounts. A
 * standalone list stores an amount in seconds for each activity, and a derived list stores
 * percentages applied to the entries of the one list it is based on. On load, the defined
 * configurations are taken through Cloner.Clone into a working collection and shown in a sorted,
 * owner-drawn list. Selecting one fills the based-on combo and the grid, and grid edits write
 * amounts straight into that list's entries. EnableEvents is turned off while code fills controls
 * so handlers don't count fills as edits. SaveData drops zero-amount entries and passes the
 * working collection to the constructor's callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ExtendedPanel;
using C1.Win.C1FlexGrid;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimDataStorage;
using NETFlexGrid;
using SimCore;
using CodeSupport;

namespace MineSimulator.Forms
{
    public class PrecheckConfigurationsForm : SubScreenBase
    {
        /// <summary>
        /// Random ID for the "None" entry of the based-on combo, so the handler can tell that entry
        /// apart from every real configuration. It is created anew for each form instance.
        /// </summary>
        private Guid NoneGuid = System.Guid.NewGuid();
        /// <summary>
        /// Index of the configuration that was selected before the latest list selection change.
        /// The selection handler compares against it to skip reprinting the same item and to revert
        /// the selection when a save fails.
        /// </summary>
        private int SelectedIndex = -1;
        /// <summary>
        /// Lowered only while the selection handler reverts the list selection after an exception,
        /// so the nested SelectedIndexChanged call does not try saving again.
        /// </summary>
        private bool ShallSaveItem = true;

        /// <summary>
        /// Working collection that all edits go to; it stays null when the model defines no
        /// precheck configurations until New creates one.
        /// </summary>
        private ActivityPrecheckInfoListCollection configurations = null;
        /// <summary>
        /// Receives the working collection in SaveData; it is called without a null check, so the
        /// constructor must be given a callback.
        /// </summary>
        private SaveConfigurationDelegate SaveConfigurationsCallback = null;

        /// <summary>
        /// Marks unsaved edits of the selected configuration. It is folded into Dirty and reset
        /// whenever the grid is refilled or the configuration is saved.
        /// </summary>
        private bool currentConfigurationDirty = false;

        /// <summary>
        /// Callback type that takes the finished collection of configurations when the screen
        /// saves.
        /// </summary>
        public delegate void SaveConfigurationDelegate(ActivityPrecheckInfoListCollection list);

        public PrecheckConfigurationsForm(ModelDataHolder modelData, SaveConfigurationDelegate callback)
            : base(FormTypeEnum.PrecheckConfigurations)
        {
            // Controls must exist before Init, which sets their visibility and colors and fills
            // the available activities list.
            this.InitializeComponent();

            this.Init();
            this.LoadData(modelData);
            this.SaveConfigurationsCallback = callback;
        }

        private void Init()
        {

            // With the BaseModel feature, configurations can't be created, removed or renamed
            // here, only edited.
            if (CodeUtil.HasFeature(Feature.FeatureEnum.BaseModel))
            {
                this.buttonNew.Visible = this.buttonRemove.Visible = this.buttonRename.Visible = false;
            }

            this.formName = MineSim.PrecheckConfigurationForm_MainCaption_Text;

            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;

            this.FillAvailableActivities();
        }

        #region Base implementations
        /// <summary>
        /// Returns true at once when nothing is dirty. Otherwise it saves the selected
        /// configuration if it has pending edits. An exception is turned into an error text rather
        /// than thrown, so the method then returns false through the final check.
        /// </summary>
        public override bool Verify(out string error)
        {
            error = "";

            string saveError = "";
            if (this.Dirty)
            {
                try
                {
                    if (this.SelectedIndex >= 0 && this.currentConfigurationDirty)
                        if (!this.SaveCurrentConfiguration(out saveError))
                        {
                            error += "Error when saving current attribute:" + saveError;
                            return false;
                        }
                }
                catch (Exception ex)
                {
                    error += "Error in verify for attributes form:" + ex.Message;
                }
            }

            return (error == "") ? true : false;
        }

        public override void SaveData()
        {
            base.SaveData();

            // Entries left at zero are removed before the collection leaves the form, so only
            // activities with a precheck amount are passed on.
            this.CleanPrecheckConfigurations();
            this.SaveConfigurationsCallback(this.configurations);
        }

        /// <summary>
        /// Removes every entry whose PrecheckAmount is 0 from each configuration, including entries
        /// that were added only to mirror a base configuration.
        /// </summary>
        private void CleanPrecheckConfigurations()
        {
            for (int i = 0; i < this.configurations.Count; i++)
            {
                for (int j = 0; j < this.configurations[i].Count; j++)
                {
                    if (this.configurations[i][j].PrecheckAmount == 0)
                    {
                        // The post-decrement keeps j on the same position after the removal. With
                        // amounts [0, 0, 5], j=0 removes the first entry, j returns to 0 and
                        // checks the next 0, then the 5 stays.
                        this.configurations[i].RemoveAt(j--);
                    }
                }
            }
        }

        /// <summary>
        /// Only forwards to the base class; the configuration data itself is read in PrintData when
        /// the form's Load event fires.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            base.LoadData(modelData);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Builds the list of activities that can be added to a configuration. It makes a temporary
        /// cycle holding one activity per built-in type with a non-empty localized name, plus the
        /// model's user-defined activities, and then keeps only the activities whose type is in the
        /// allowed list.
        /// </summary>
        private void FillAvailableActivities()
        {
            ActivityCycle ac = new ActivityCycle(Guid.Empty);
            Activity act = null;
            string activityName = "";

            // Distinct drops repeated values, which Enum.GetValues returns when two enum members
            // share a value, so no activity type is listed twice.
            ActivityTypeEnum[] activityTypes = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Distinct((ActivityTypeEnum[])Enum.GetValues(typeof(ActivityTypeEnum))));
            for (int i = 0; i < activityTypes.Length; i++)
            {
                // Composite and user-defined types have no single built-in instance; user-defined
                // ones are added from the model further down instead.
                if (activityTypes[i] != ActivityTypeEnum.CompositeActivity && activityTypes[i] != ActivityTypeEnum.UserDefinedActivity)
                {
                    act = new Activity(activityTypes[i], Guid.Empty);
                    activityName = MainForm.rm.GetString(string.Format("Activity_{0}_Name", activityTypes[i]));
                    // Types without a resource name are skipped, so a type with no localized name
                    // never appears in the list.
                    if (activityName != null && activityName != "")
                    {
                        act.ActivityName = activityName;
                        ac.AddActivity(act);
                    }
                }
            }

            if (ModelDataHolder.UserDefinedActivities != null)
            {
                for (int i = 0; i < ModelDataHolder.UserDefinedActivities.Count; i++)
                {
                    ac.AddActivity(ModelDataHolder.UserDefinedActivities[i]);
                }
            }

            if (ac != null)
            {
                this.listBoxAvailableActivities.Items.Clear();
                // The WashBay feature widens the allowed set by WashBay, OperatorPause and
                // OperatorRest; otherwise both arrays list the same twenty types.
                ActivityTypeEnum[] allowedActivities = (CodeUtil.HasFeature(Feature.FeatureEnum.ActivityPrecheckWashBay)) ? new ActivityTypeEnum[] {
                    ActivityTypeEnum.Breakdown,
                    ActivityTypeEnum.Charging,
                    ActivityTypeEnum.Connect,
                    ActivityTypeEnum.Dispatch,
                    ActivityTypeEnum.Blasting,
                    ActivityTypeEnum.Dig,
                    ActivityTypeEnum.Dump,
                    ActivityTypeEnum.DumpingInCrusher,
                    ActivityTypeEnum.ElectricChange,
                    ActivityTypeEnum.FuelBiological,
                    ActivityTypeEnum.FuelDiesel,
                    ActivityTypeEnum.FuelingMobileService,
                    ActivityTypeEnum.UserDefinedActivity,
                    ActivityTypeEnum.LHDLoad,
                    ActivityTypeEnum.Load,
                    ActivityTypeEnum.LongtimeUninterruptableActivity,
                    ActivityTypeEnum.MineWorkerWorking,
                    ActivityTypeEnum.Scaling,
                    ActivityTypeEnum.Service,
                    ActivityTypeEnum.WaterRefill,
                    ActivityTypeEnum.WashBay,
                    ActivityTypeEnum.OperatorPause,
                    ActivityTypeEnum.OperatorRest
                } : new ActivityTypeEnum[] {
                    ActivityTypeEnum.Breakdown,
                    ActivityTypeEnum.Charging,
                    ActivityTypeEnum.Connect,
                    ActivityTypeEnum.Dispatch,
                    ActivityTypeEnum.Blasting,
                    ActivityTypeEnum.Dig,
                    ActivityTypeEnum.Dump,
                    ActivityTypeEnum.DumpingInCrusher,
                    ActivityTypeEnum.ElectricChange,
                    ActivityTypeEnum.FuelBiological,
                    ActivityTypeEnum.FuelDiesel,
                    ActivityTypeEnum.FuelingMobileService,
                    ActivityTypeEnum.UserDefinedActivity,
                    ActivityTypeEnum.LHDLoad,
                    ActivityTypeEnum.Load,
                    ActivityTypeEnum.LongtimeUninterruptableActivity,
                    ActivityTypeEnum.MineWorkerWorking,
                    ActivityTypeEnum.Scaling,
                    ActivityTypeEnum.Service,
                    ActivityTypeEnum.WaterRefill
                };

                ActivityInfoForuGUI aifgTemp = null;
                for (int i = 0; i < ac.Count; i++)
                {
                    // Activities whose type is not in the allowed array stay in the temporary
                    // cycle but are not shown.
                    if (Array.IndexOf(allowedActivities, ac[i].Type) >= 0)
                    {
                        aifgTemp = new ActivityInfoForuGUI(ac[i]);
                        this.listBoxAvailableActivities.Items.Add(aifgTemp);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the configuration list contents. A null list leaves it empty, and the list's
        /// Sorted setting decides the displayed order.
        /// </summary>
        private void FillConfigurations(List<ActivityPrecheckInfoList> list)
        {
            this.listBoxConfigurations.Items.Clear();
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    this.listBoxConfigurations.Items.Add(list[i]);
                }
            }

        }

        /// <summary>
        /// The first flag shows the based-on combo and the grid. The second shows the add and
        /// remove arrows and the available activities list, which are meant only for standalone
        /// configurations. The info text is visible exactly when the first flag is false.
        /// </summary>
        private void ShowConfigurationControls(bool show, bool showModifyControls)
        {
            this.labelActivitiesInConfiguration.Visible =
                this.labelBasedOn.Visible =
                this.labelConfigurationCaption.Visible =
                this.netFlexGridActivities.Visible =
                this.comboBoxBasedOnConfiguration.Visible = show;

            this.labelAvailableActivities.Visible =
                this.listBoxAvailableActivities.Visible =
                this.buttonRemoveFromConfiguration.Visible =
                this.buttonAdd2Configuration.Visible = showModifyControls;

            this.labelInfotext.Visible = !show;
        }

        /// <summary>
        /// Rebuilds the grid rows for one configuration. For a derived one, the rows follow the
        /// base configuration's entries. Any base entry with no matching entry (same type and type
        /// ID) in the derived list gets a new entry added to that list, so every base activity has
        /// a percentage to edit.
        /// </summary>
        private void FillPrecheckInfosForConfiguration(ActivityPrecheckInfoList apil)
        {
            this.EnableEvents = false;
            // Cutting the row count back to the fixed rows removes all data rows but keeps the
            // header.
            this.netFlexGridActivities.Rows.Count = this.netFlexGridActivities.Rows.Fixed;

            if (!apil.BasedOnID.Equals(Guid.Empty))
            {
                ActivityPrecheckInfoList basedOn = this.configurations.Find((ActivityPrecheckInfoList a) => { return a.ID.Equals(apil.BasedOnID); });
                // When the base ID points to no configuration in the collection, the grid stays
                // empty.
                if (basedOn != null)
                {
                    ActivityPrecheckInfo newApi = null;
                    for (int i = 0; i < basedOn.Count; i++)
                    {
                        ActivityPrecheckInfo basedOnApi = basedOn[i];
                        newApi = apil.Find((ActivityPrecheckInfo a) => { return a.ActivityType == basedOnApi.ActivityType && a.ActivityTypeID == basedOnApi.ActivityTypeID; });
                        if (newApi == null)
                        {
                            newApi = new ActivityPrecheckInfo(basedOnApi.ActivityType, basedOnApi.ActivityTypeID);
                            apil.Add(newApi);
                        }
                        this.AddPrecheckInfoToGrid(newApi, basedOnApi);
                    }
                }
            }
            else
            {
                for (int i = 0; i < apil.Count; i++)
                {
                    this.AddPrecheckInfoToGrid(apil[i], null);
                }
            }
            this.netFlexGridActivities.OnRowColChanged(0);
            // The fill itself counts as no edit; this reset is needed because the cell change
            // handler sets the flag even while events are off.
            this.currentConfigurationDirty = false;
            this.EnableEvents = true;
        }

        /// <summary>
        /// Appends one grid row and stores the entry in the row's UserData, which the cell change
        /// and remove handlers read back. With a master entry the Precheck cell shows a percentage;
        /// without one it shows whole minutes.
        /// </summary>
        private void AddPrecheckInfoToGrid(ActivityPrecheckInfo api, ActivityPrecheckInfo masterApi)
        {
            Row rowTemp = null;
            this.EnableEvents = false;
            string aName = this.GetActivityName(api.ActivityType, api.ActivityTypeID);
            rowTemp = this.netFlexGridActivities.Rows.Add();
            rowTemp["Activity"] = aName;
            if (masterApi != null)
            {
                // The base amount is in seconds, so the Value column shows the derived time in
                // whole minutes: a base of 600 and a stored amount of 1000 (10 percent) gives
                // 600 * 1.1 / 60 = 11. The percentage is stored times 100.
                rowTemp["Value"] = (int)(masterApi.PrecheckAmount * (1 + api.PrecheckAmount / 10000.0) / 60);
                // The amount is stored as percent times 100, so 1250 is shown as 12.5.
                rowTemp["Precheck"] = api.PrecheckAmount / 100.0;
            }
            else
            {
                // The amount is stored in seconds and shown in whole minutes through integer
                // division, so 90 shows as 1.
                rowTemp["Precheck"] = (int)api.PrecheckAmount / 60;
            }
            rowTemp.UserData = api;
            this.EnableEvents = true;
        }

        /// <summary>
        /// Returns the localized resource name for built-in types or the stored name of a matching
        /// user-defined activity. It returns an empty string for composite activities or when no
        /// match is found.
        /// </summary>
        private string GetActivityName(ActivityTypeEnum actType, Guid typeID)
        {
            string activityName = "";
            if (actType != ActivityTypeEnum.CompositeActivity && actType != ActivityTypeEnum.UserDefinedActivity)
            {
                activityName = MainForm.rm.GetString(string.Format("Activity_{0}_Name", actType));
            }
            else if (actType == ActivityTypeEnum.UserDefinedActivity && ModelDataHolder.UserDefinedActivities != null)
            {
                Activity act = ModelDataHolder.UserDefinedActivities.FindActivity(actType, typeID);
                if (act != null)
                {
                    activityName = act.ActivityName;
                }
            }
            return activityName;
        }

        /// <summary>
        /// Shows one configuration in full. Events are off throughout, so filling the combo and
        /// grid does not reach the combo handler or mark the configuration dirty.
        /// </summary>
        private void PrintConfigurationProperties(ActivityPrecheckInfoList apil)
        {
            this.EnableEvents = false;
            // Modify controls appear only for standalone configurations, because a derived one
            // takes its rows from its base.
            this.ShowConfigurationControls(true, apil.BasedOnID.Equals(Guid.Empty));
            this.FillAndSelectBasedOnList(apil, apil.BasedOnID);
            this.SetGridView(apil);
            this.FillPrecheckInfosForConfiguration(apil);
            this.EnableEvents = true;
        }

        /// <summary>
        /// Clears currentConfigurationDirty and returns true; error stays empty here, so the false
        /// branch is never taken.
        /// </summary>
        private bool SaveCurrentConfiguration(out string error)
        {
            error = "";
            ActivityPrecheckInfoList currentConfig = (ActivityPrecheckInfoList)this.listBoxConfigurations.Items[this.SelectedIndex];

            return string.IsNullOrEmpty(error) ? (currentConfigurationDirty = false) == false : false;
        }

        /// <summary>
        /// Fills the based-on combo with "None" first and then every configuration except notThis,
        /// so a configuration can't be based on itself. It selects the entry whose ID matches
        /// selectThis, or "None" for Guid.Empty; an ID with no match leaves the combo without a
        /// selection.
        /// </summary>
        private void FillAndSelectBasedOnList(ActivityPrecheckInfoList notThis, Guid selectThis)
        {
            this.comboBoxBasedOnConfiguration.Items.Clear();

            // The placeholder carries NoneGuid as its ID, which the combo handler checks to detect
            // the "None" choice.
            ActivityPrecheckInfoList defaultConfig = new ActivityPrecheckInfoList(MineSim.General_NoneWord, this.NoneGuid);
            PrecheckConfigurationsForm.BasedOnInfo bo = new BasedOnInfo(defaultConfig);
            this.comboBoxBasedOnConfiguration.Items.Add(bo);
            if (selectThis.Equals(Guid.Empty))
            {
                this.comboBoxBasedOnConfiguration.SelectedIndex = 0;
            }

            if (this.configurations != null)
            {
                int index = 0;
                for (int i = 0; i < this.configurations.Count; i++)
                {
                    if (notThis == null || this.configurations[i] != notThis)
                    {
                        bo = new BasedOnInfo(this.configurations[i]);
                        index = this.comboBoxBasedOnConfiguration.Items.Add(bo);
                        if (selectThis.Equals(this.configurations[i].ID))
                        {
                            this.comboBoxBasedOnConfiguration.SelectedIndex = index;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the activity to the selected configuration with a new entry and a new grid row, and
        /// marks both the configuration and the form dirty.
        /// </summary>
        private void AddActivityToPrecheckConfiguration(ActivityInfoForuGUI ai)
        {
            ActivityPrecheckInfoList list = (ActivityPrecheckInfoList)this.listBoxConfigurations.Items[this.listBoxConfigurations.SelectedIndex];

            ActivityPrecheckInfo api = new ActivityPrecheckInfo(ai.Activity.Type, ai.Activity.ActivityTypeID);
            this.AddPrecheckInfoToGrid(api, null);
            list.Add(api);

            this.currentConfigurationDirty = true;
            this.dirty = true;
        }

        /// <summary>
        /// Loads the defined configurations into the working collection and selects the first one.
        /// That selection raises SelectedIndexChanged, which fills the detail controls.
        /// </summary>
        private void PrintData()
        {
            if (ModelDataHolder.DefinedActivityPrecheckInfos != null)
            {
                this.configurations = (ActivityPrecheckInfoListCollection)SyvoLia.Baseclasses.Cloner.Clone(ModelDataHolder.DefinedActivityPrecheckInfos);
                this.FillConfigurations(this.configurations);
                if (this.listBoxConfigurations.Items.Count > 0)
                {
                    this.listBoxConfigurations.SelectedIndex = 0;
                }
            }
            else
            {
                this.configurations = null;
            }
            // Reset after the first selection, so loading the screen does not count as an edit.
            this.dirty = false;
            this.EnableEvents = true;
        }

        /// <summary>
        /// Recomputes the Value cell of a derived configuration's row from the matching base entry
        /// after its percentage changed. When no base entry matches, the cell keeps its old value.
        /// </summary>
        private void PrintResultValueBasedOn(ActivityPrecheckInfoList basedOn, ActivityPrecheckInfo api, int row)
        {
            ActivityPrecheckInfo tempApi = basedOn.Find((ActivityPrecheckInfo a) => { return a.ActivityType == api.ActivityType && a.ActivityTypeID == api.ActivityTypeID; });
            if (tempApi != null)
            {
                // This writes the base amount raised by the stored percentage, in whole minutes.
                this.netFlexGridActivities[row, "Value"] = (int)(tempApi.PrecheckAmount * (1 + api.PrecheckAmount / 10000.0) / 60);
            }
        }

        /// <summary>
        /// Switches the grid between the standalone layout (integer minutes, Value hidden) and the
        /// derived layout (decimal percentages, Value shown with the resulting minutes).
        /// </summary>
        private void SetGridView(ActivityPrecheckInfoList apil)
        {
            if (apil.BasedOnID.Equals(Guid.Empty))
            {
                this.ShowConfigurationControls(true, true);
                this.netFlexGridActivities.Cols["Precheck"].DataType = typeof(int);
                this.netFlexGridActivities.Cols["Precheck"].Caption = "Precheck (min)";
                this.netFlexGridActivities.Cols["Value"].Visible = false;
            }
            else
            {
                this.ShowConfigurationControls(true, false);
                this.netFlexGridActivities.Cols["Precheck"].DataType = typeof(double);
                this.netFlexGridActivities.Cols["Precheck"].Caption = "Precheck (%)";
                this.netFlexGridActivities.Cols["Value"].Visible = true;
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Reports unsaved edits of the selected configuration as well as the base flag; setting it
        /// touches only the base flag.
        /// </summary>
        public override bool Dirty
        {
            get { return base.Dirty || this.currentConfigurationDirty; }
            set { base.Dirty = value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Saves the previously selected configuration if it has edits before another one is shown.
        /// On a failed save the selection is set back, which calls this handler again. The stored
        /// index is updated at the end in every case, so the next change compares against the new
        /// selection.
        /// </summary>
        private void listBoxConfigurations_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Despite its name, this only records whether anything is selected, and it drives
            // whether Remove and Rename are enabled.
            bool doSave = this.listBoxConfigurations.SelectedIndex >= 0;
            // Choosing the already selected index, or clearing the selection, skips the save and
            // hides the detail controls.
            if (this.listBoxConfigurations.SelectedIndex >= 0 && this.listBoxConfigurations.SelectedIndex != this.SelectedIndex)
            {
                bool doPrint = true;

                try
                {
                    if (this.SelectedIndex >= 0 && this.currentConfigurationDirty && this.ShallSaveItem)
                    {
                        string error = "";
                        if (!this.SaveCurrentConfiguration(out error))
                        {
                            System.Windows.Forms.MessageBox.Show("Error when saving configuration:" + error, "Configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Putting the old index back keeps the unsaved configuration on
                            // screen; the nested handler call sees no index change.
                            this.listBoxConfigurations.SelectedIndex = this.SelectedIndex;
                            return;
                        }
                    }
                }
                catch
                {
                    this.ShallSaveItem = false;
                    this.listBoxConfigurations.SelectedIndex = this.SelectedIndex;
                    this.ShallSaveItem = true;
                    return;
                }
                ActivityPrecheckInfoList apil = (ActivityPrecheckInfoList)this.listBoxConfigurations.Items[this.listBoxConfigurations.SelectedIndex];
                if (doPrint)
                {
                    this.PrintConfigurationProperties(apil);
                }
            }
            else
            {
                this.ShowConfigurationControls(false, false);
            }
            this.SelectedIndex = this.listBoxConfigurations.SelectedIndex;

            this.buttonRemove.Enabled = this.buttonRename.Enabled = doSave;
        }

        /// <summary>
        /// Repeats the name dialog until the name passes CheckString or the user cancels. The new,
        /// empty configuration is then added to the collection and the list, and selected.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            ActivityPrecheckInfoList apil = new ActivityPrecheckInfoList("New configuration", Guid.Empty);
            bool ok = true;
            DialogResult res = DialogResult.Cancel;
            InputForm form = new InputForm(apil.Name, "Enter a new name for the configuration.", "Configuration name", InputForm.InputModeEnum.Normal);
            do
            {
                ok = true;
                res = form.ShowDialog(this);
                if (res == DialogResult.OK && !CHelper.Instance.CheckString(form.Answer))
                {
                    MessageBox.Show(string.Format("The name {0} isn't a valid configuration name!", form.Answer), "Name error",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ok = false;
                }
            } while (ok == false);
            if (res == DialogResult.OK)
            {
                int oldIndex = this.listBoxConfigurations.SelectedIndex;
                apil.Name = form.Answer;
                if (this.configurations == null)
                {
                    this.configurations = new ActivityPrecheckInfoListCollection();
                }
                this.configurations.Add(apil);
                int index = this.listBoxConfigurations.Items.Add(apil);
                // The list is sorted, so Add returns the sorted position. If that equals the old
                // index, setting SelectedIndex produces no change that the handler acts on, so the
                // new item is printed directly. For example, with "B" selected at 0, adding "A"
                // also returns 0.
                if (oldIndex != index)
                {
                    this.listBoxConfigurations.SelectedIndex = index;
                }
                else
                {
                    this.listBoxConfigurations.SelectedIndex = index;
                    this.PrintConfigurationProperties(apil);
                }
                this.dirty = true;
            }
        }

        /// <summary>
        /// Pending edits are saved before the dialog opens. An invalid name leaves the old one in
        /// place; a valid one is written and the owner-drawn list is redrawn to show it.
        /// </summary>
        private void buttonRename_Click(object sender, EventArgs e)
        {
            ActivityPrecheckInfoList apil = (ActivityPrecheckInfoList)this.listBoxConfigurations.Items[this.listBoxConfigurations.SelectedIndex];

            string error = "";
            if (this.SelectedIndex >= 0 && this.currentConfigurationDirty)
                if (!this.SaveCurrentConfiguration(out error))
                {
                    System.Windows.Forms.MessageBox.Show("Error when saving current configuration:" + error, "Configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            InputForm form = new InputForm(apil.Name, "Enter a new name for the configuration.", "Configuration name", InputForm.InputModeEnum.Normal);

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                if (!CHelper.Instance.CheckString(form.Answer))
                {
                    MessageBox.Show(string.Format("The name {0} isn't a valid configuration name!", form.Answer), "Name error",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                apil.Name = form.Answer;
                this.listBoxConfigurations.Refresh();
                this.PrintConfigurationProperties(apil);
                this.dirty = true;
            }
        }

        /// <summary>
        /// After confirmation, the configuration is removed from both the working collection and
        /// the list, and the first remaining one is selected to refresh the details.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            ActivityPrecheckInfoList apil = (ActivityPrecheckInfoList)this.listBoxConfigurations.Items[this.listBoxConfigurations.SelectedIndex];

            string msg = string.Format("Do you want to remove the configuration {0}?\nThis will affect all simulation which uses this configuration!", apil.Name);
            if (MessageBox.Show(msg, "Remove configuration", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
            {
                this.configurations.Remove(apil);
                this.listBoxConfigurations.Items.RemoveAt(this.listBoxConfigurations.SelectedIndex);

                this.dirty = true;

                if (this.listBoxConfigurations.Items.Count > 0)
                {
                    this.listBoxConfigurations.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// User edits through the base class's control hooks count only while EnableEvents is on,
        /// so programmatic fills leave the dirty flags alone.
        /// </summary>
        protected override void ControlValueChanged()
        {
            if (this.EnableEvents)
            {
                this.currentConfigurationDirty = true;
                base.ControlValueChanged();
            }
        }

        private void listBoxAvailableActivities_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Adding needs an activity selected in the available list.
            this.buttonAdd2Configuration.Enabled = this.listBoxAvailableActivities.SelectedIndex >= 0;
        }

        /// <summary>
        /// Draws each configuration by its Name. If the item is not a configuration, its ToString
        /// is drawn instead, and with no item index (-1) the form's Text is drawn.
        /// </summary>
        private void listBoxConfigurations_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            if (((ListBox)sender).Items != null)
            {
                // Get the Item from the collection
                ActivityPrecheckInfoList myData;
                Rectangle myBounds = e.Bounds;
                using (System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(e.ForeColor))
                {
                    try
                    {
                        myData = (ActivityPrecheckInfoList)((ListBox)sender).Items[e.Index];
                        e.Graphics.DrawString(myData.Name, e.Font, myBrush, myBounds.Left, myBounds.Top);
                    }
                    catch
                    {
                        if (e.Index != -1)
                            e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, myBrush, myBounds.Left, myBounds.Top);
                        else
                            e.Graphics.DrawString(this.Text, e.Font, myBrush, myBounds.Left, myBounds.Top);
                    }
                }
            }
        }

        /// <summary>
        /// Applies a new base choice to the selected configuration. "None" makes it standalone. A
        /// base that is itself derived is refused, and so is any base while other configurations
        /// derive from the current one, so derivation stays one level deep.
        /// </summary>
        private void comboBoxBasedOnConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                PrecheckConfigurationsForm.BasedOnInfo boi = (PrecheckConfigurationsForm.BasedOnInfo)this.comboBoxBasedOnConfiguration.SelectedItem;
                ActivityPrecheckInfoList currentConfig = (ActivityPrecheckInfoList)this.listBoxConfigurations.Items[this.listBoxConfigurations.SelectedIndex];

                if (boi.PrecheckInfo.ID.Equals(NoneGuid))
                {
                    currentConfig.BasedOnID = Guid.Empty;
                    this.ShowConfigurationControls(true, true);
                    this.netFlexGridActivities.Cols["Precheck"].DataType = typeof(int);
                    this.netFlexGridActivities.Cols["Precheck"].Caption = "Precheck (min)";
                    this.netFlexGridActivities.Cols["Value"].Visible = false;
                }
                else if (!boi.PrecheckInfo.BasedOnID.Equals(Guid.Empty))
                {
                    MessageBox.Show("The selected configuration is itself based on another configuration. Please choose a configuration that is not based on any other.", "Reference error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    this.comboBoxBasedOnConfiguration.SelectedIndex = 0;
                }
                else
                {
                    // Finds the configurations whose base is the current one; while any exist, the
                    // current one must stay standalone.
                    List<ActivityPrecheckInfoList> configs = this.configurations.FindAll((ActivityPrecheckInfoList a) => { return a.BasedOnID.Equals(currentConfig.ID); });
                    if (configs == null || configs.Count == 0)
                    {
                        this.ShowConfigurationControls(true, false);
                        this.netFlexGridActivities.Cols["Precheck"].DataType = typeof(double);
                        this.netFlexGridActivities.Cols["Precheck"].Caption = "Precheck (%)";
                        this.netFlexGridActivities.Cols["Value"].Visible = true;
                        // The base ID is set before the refill, because
                        // FillPrecheckInfosForConfiguration reads it to pick the derived layout
                        // and add the missing entries.
                        currentConfig.BasedOnID = boi.PrecheckInfo.ID;
                        this.FillPrecheckInfosForConfiguration(currentConfig);
                    }
                    else
                    {
                        string list = "";
                        for (int i = 0; i < configs.Count; i++)
                        {
                            list += string.Format("{0}\n", configs[i].Name);
                        }
                        MessageBox.Show("There are other precheck configurations which are based on this one. Please remove any references to this post before changing this value."
                            + " Referenced entries:" + list, "Reference error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                        this.comboBoxBasedOnConfiguration.SelectedIndex = 0;
                    }
                }
                // Marks the configuration dirty after each handled choice, including the refused
                // ones.
                this.ControlValueChanged();
            }
        }

        private void buttonAdd2Configuration_Click(object sender, EventArgs e)
        {
            ActivityInfoForuGUI ai = (ActivityInfoForuGUI)this.listBoxAvailableActivities.Items[this.listBoxAvailableActivities.SelectedIndex];

            ActivityPrecheckInfoList list = (ActivityPrecheckInfoList)this.listBoxConfigurations.Items[this.listBoxConfigurations.SelectedIndex];

            // An activity is a duplicate when both its type and type ID match an entry that is
            // already in the configuration.
            if (list.Find((ActivityPrecheckInfo a) => { return (a.ActivityType == ai.Activity.Type && a.ActivityTypeID == ai.Activity.ActivityTypeID); }) != null)
            {
                MessageBox.Show("The selected activity is already part of the precheck configuration", "Duplicate entries",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.AddActivityToPrecheckConfiguration(ai);
        }

        /// <summary>
        /// Removes the entry stored in the current grid row's UserData from the configuration and
        /// then removes the row. The button is enabled only when a data row is current.
        /// </summary>
        private void buttonRemoveFromConfiguration_Click(object sender, EventArgs e)
        {
            ActivityPrecheckInfo api = (ActivityPrecheckInfo)this.netFlexGridActivities.Rows[this.netFlexGridActivities.Row].UserData;
            ActivityPrecheckInfoList apil = (ActivityPrecheckInfoList)this.listBoxConfigurations.Items[this.listBoxConfigurations.SelectedIndex];

            apil.Remove(api);

            this.currentConfigurationDirty = true;

            this.netFlexGridActivities.Rows.Remove(this.netFlexGridActivities.Row);
        }
        #endregion

        /// <summary>
        /// Detail controls start hidden; PrintData then selects the first configuration, if any,
        /// which shows them again.
        /// </summary>
        private void PrecheckConfigurationsForm_Load(object sender, EventArgs e)
        {
            this.ShowConfigurationControls(false, false);
            this.PrintData();
        }

        private void netFlexGridActivities_RowColChange(object sender, EventArgs e)
        {
            // Header rows can't be removed, so the button is enabled only when the current row is
            // below the fixed rows.
            this.buttonRemoveFromConfiguration.Enabled = (this.netFlexGridActivities.Row >= this.netFlexGridActivities.Rows.Fixed);
        }

        /// <summary>
        /// Writes an edited column 1 cell back to the row's entry. A standalone configuration
        /// stores minutes times 60, so 5 becomes 300 seconds. A derived one stores percent times
        /// 100, so 12.5 becomes 1250, and its Value cell is then recomputed from the base.
        /// </summary>
        private void netFlexGridActivities_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (this.EnableEvents && e.Col == 1 && e.Row >= this.netFlexGridActivities.Rows.Fixed)
            {
                ActivityPrecheckInfo api = (ActivityPrecheckInfo)this.netFlexGridActivities.Rows[e.Row].UserData;
                try
                {
                    double val = Convert.ToDouble(this.netFlexGridActivities[e.Row, e.Col]);
                    ActivityPrecheckInfoList currentConfig = (ActivityPrecheckInfoList)this.listBoxConfigurations.Items[this.listBoxConfigurations.SelectedIndex];
                    if (currentConfig.BasedOnID.Equals(Guid.Empty))
                    {
                        api.PrecheckAmount = (ushort)(val * 60);
                    }
                    else
                    {
                        api.PrecheckAmount = (ushort)(val * 100);

                        ActivityPrecheckInfoList basedOn = this.configurations.Find((ActivityPrecheckInfoList a) => { return a.ID.Equals(currentConfig.BasedOnID); });
                        if (basedOn != null)
                        {
                            this.PrintResultValueBasedOn(basedOn, api, e.Row);
                        }
                    }
                }
                catch (Exception exce)
                {
                    // A value that can't be converted is only logged, and the entry keeps its
                    // previous amount.
                    MainForm._logger.ErrorFormat("Error when cell changed in precheck configuration: {0}", exce.Message);
                }
            }
            // This runs even with events off, such as during grid fills, which is why the fill
            // code clears the flag afterwards.
            this.currentConfigurationDirty = true;
        }

        /// <summary>
        /// Wraps a configuration for the based-on combo, so the combo shows its Name and the
        /// handler can reach the configuration through SelectedItem.
        /// </summary>
        private class BasedOnInfo
        {
            public ActivityPrecheckInfoList PrecheckInfo;

            public BasedOnInfo(ActivityPrecheckInfoList apil)
            {
                this.PrecheckInfo = apil;
            }

            public override string ToString()
            {
                return this.PrecheckInfo.Name;
            }
        }

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonRename;
        /// <summary>
        /// Sorted and owner-drawn: Items.Add returns the sorted position, and item text comes from
        /// the DrawItem handler.
        /// </summary>
        private System.Windows.Forms.ListBox listBoxConfigurations;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Label labelConfigurationCaption;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.GroupBox groupBoxProperties;
        private System.Windows.Forms.Label labelInfotext;
        private ExtendedPanel.ExtendedPanel panelControls;
        private System.Windows.Forms.Label labelActivitiesInConfiguration;
        private System.Windows.Forms.ListBox listBoxAvailableActivities;
        private System.Windows.Forms.Button buttonRemoveFromConfiguration;
        private System.Windows.Forms.Button buttonAdd2Configuration;
        private System.Windows.Forms.Label labelAvailableActivities;
        private System.Windows.Forms.ComboBox comboBoxBasedOnConfiguration;
        private System.Windows.Forms.Label labelBasedOn;
        private NETFlexGrid.NETFlexGrid netFlexGridActivities;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and connects every event handler this screen depends
        /// on, including the form's Load event that triggers PrintData.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrecheckConfigurationsForm));
            this.buttonRename = new System.Windows.Forms.Button();
            this.listBoxConfigurations = new System.Windows.Forms.ListBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelConfigurationCaption = new System.Windows.Forms.Label();
            this.buttonNew = new System.Windows.Forms.Button();
            this.groupBoxProperties = new System.Windows.Forms.GroupBox();
            this.netFlexGridActivities = new NETFlexGrid.NETFlexGrid();
            this.labelAvailableActivities = new System.Windows.Forms.Label();
            this.comboBoxBasedOnConfiguration = new System.Windows.Forms.ComboBox();
            this.labelBasedOn = new System.Windows.Forms.Label();
            this.listBoxAvailableActivities = new System.Windows.Forms.ListBox();
            this.buttonRemoveFromConfiguration = new System.Windows.Forms.Button();
            this.buttonAdd2Configuration = new System.Windows.Forms.Button();
            this.labelActivitiesInConfiguration = new System.Windows.Forms.Label();
            this.labelInfotext = new System.Windows.Forms.Label();
            this.panelControls = new ExtendedPanel.ExtendedPanel();
            this.groupBoxProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivities)).BeginInit();
            this.panelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonRename
            // 
            this.buttonRename.Enabled = false;
            this.buttonRename.Location = new System.Drawing.Point(12, 65);
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Size = new System.Drawing.Size(64, 23);
            this.buttonRename.TabIndex = 5;
            this.buttonRename.Text = "Rename...";
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // listBoxConfigurations
            // 
            this.listBoxConfigurations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxConfigurations.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxConfigurations.Location = new System.Drawing.Point(82, 35);
            this.listBoxConfigurations.Name = "listBoxConfigurations";
            this.listBoxConfigurations.Size = new System.Drawing.Size(120, 290);
            this.listBoxConfigurations.Sorted = true;
            this.listBoxConfigurations.TabIndex = 8;
            this.listBoxConfigurations.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxConfigurations_DrawItem);
            this.listBoxConfigurations.SelectedIndexChanged += new System.EventHandler(this.listBoxConfigurations_SelectedIndexChanged);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(12, 97);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(64, 23);
            this.buttonRemove.TabIndex = 6;
            this.buttonRemove.Text = "Remove...";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelConfigurationCaption
            // 
            this.labelConfigurationCaption.Location = new System.Drawing.Point(84, 9);
            this.labelConfigurationCaption.Name = "labelConfigurationCaption";
            this.labelConfigurationCaption.Size = new System.Drawing.Size(100, 16);
            this.labelConfigurationCaption.TabIndex = 7;
            this.labelConfigurationCaption.Text = "Configurations";
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(12, 33);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(64, 23);
            this.buttonNew.TabIndex = 4;
            this.buttonNew.Text = "New";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // groupBoxProperties
            // 
            this.groupBoxProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxProperties.Controls.Add(this.netFlexGridActivities);
            this.groupBoxProperties.Controls.Add(this.labelAvailableActivities);
            this.groupBoxProperties.Controls.Add(this.comboBoxBasedOnConfiguration);
            this.groupBoxProperties.Controls.Add(this.labelBasedOn);
            this.groupBoxProperties.Controls.Add(this.listBoxAvailableActivities);
            this.groupBoxProperties.Controls.Add(this.buttonRemoveFromConfiguration);
            this.groupBoxProperties.Controls.Add(this.buttonAdd2Configuration);
            this.groupBoxProperties.Controls.Add(this.labelActivitiesInConfiguration);
            this.groupBoxProperties.Controls.Add(this.labelInfotext);
            this.groupBoxProperties.Location = new System.Drawing.Point(210, 33);
            this.groupBoxProperties.Name = "groupBoxProperties";
            this.groupBoxProperties.Size = new System.Drawing.Size(536, 292);
            this.groupBoxProperties.TabIndex = 9;
            this.groupBoxProperties.TabStop = false;
            this.groupBoxProperties.Text = "Configuration properties";
            // 
            // netFlexGridActivities
            // 
            this.netFlexGridActivities.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivities.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridActivities.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridActivities.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivities.AutoAdjustSize = false;
            this.netFlexGridActivities.AutoClipboard = true;
            this.netFlexGridActivities.ColumnInfo = resources.GetString("netFlexGridActivities.ColumnInfo");
            this.netFlexGridActivities.EnableContextMenu = true;
            this.netFlexGridActivities.ExtendLastCol = true;
            this.netFlexGridActivities.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.netFlexGridActivities.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridActivities.Location = new System.Drawing.Point(9, 64);
            this.netFlexGridActivities.Name = "netFlexGridActivities";
            this.netFlexGridActivities.Rows.Count = 1;
            this.netFlexGridActivities.Rows.DefaultSize = 20;
            this.netFlexGridActivities.Size = new System.Drawing.Size(321, 212);
            this.netFlexGridActivities.StyleInfo = resources.GetString("netFlexGridActivities.StyleInfo");
            this.netFlexGridActivities.TabIndex = 18;
            this.netFlexGridActivities.RowColChange += new System.EventHandler(this.netFlexGridActivities_RowColChange);
            this.netFlexGridActivities.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivities_CellChanged);
            // 
            // labelAvailableActivities
            // 
            this.labelAvailableActivities.Location = new System.Drawing.Point(365, 45);
            this.labelAvailableActivities.Name = "labelAvailableActivities";
            this.labelAvailableActivities.Size = new System.Drawing.Size(100, 16);
            this.labelAvailableActivities.TabIndex = 17;
            this.labelAvailableActivities.Text = "Available activities";
            // 
            // comboBoxBasedOnConfiguration
            // 
            this.comboBoxBasedOnConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBasedOnConfiguration.FormattingEnabled = true;
            this.comboBoxBasedOnConfiguration.Location = new System.Drawing.Point(72, 21);
            this.comboBoxBasedOnConfiguration.Name = "comboBoxBasedOnConfiguration";
            this.comboBoxBasedOnConfiguration.Size = new System.Drawing.Size(167, 21);
            this.comboBoxBasedOnConfiguration.TabIndex = 16;
            this.comboBoxBasedOnConfiguration.SelectedIndexChanged += new System.EventHandler(this.comboBoxBasedOnConfiguration_SelectedIndexChanged);
            // 
            // labelBasedOn
            // 
            this.labelBasedOn.Location = new System.Drawing.Point(6, 24);
            this.labelBasedOn.Name = "labelBasedOn";
            this.labelBasedOn.Size = new System.Drawing.Size(100, 16);
            this.labelBasedOn.TabIndex = 15;
            this.labelBasedOn.Text = "Based on:";
            // 
            // listBoxAvailableActivities
            // 
            this.listBoxAvailableActivities.AllowDrop = true;
            this.listBoxAvailableActivities.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxAvailableActivities.Location = new System.Drawing.Point(368, 64);
            this.listBoxAvailableActivities.Name = "listBoxAvailableActivities";
            this.listBoxAvailableActivities.Size = new System.Drawing.Size(162, 212);
            this.listBoxAvailableActivities.Sorted = true;
            this.listBoxAvailableActivities.TabIndex = 14;
            this.listBoxAvailableActivities.SelectedIndexChanged += new System.EventHandler(this.listBoxAvailableActivities_SelectedIndexChanged);
            // 
            // buttonRemoveFromConfiguration
            // 
            this.buttonRemoveFromConfiguration.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonRemoveFromConfiguration.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemoveFromConfiguration.Enabled = false;
            this.buttonRemoveFromConfiguration.Location = new System.Drawing.Point(336, 172);
            this.buttonRemoveFromConfiguration.Name = "buttonRemoveFromConfiguration";
            this.buttonRemoveFromConfiguration.Size = new System.Drawing.Size(24, 23);
            this.buttonRemoveFromConfiguration.TabIndex = 13;
            this.buttonRemoveFromConfiguration.Text = ">";
            this.buttonRemoveFromConfiguration.UseVisualStyleBackColor = false;
            this.buttonRemoveFromConfiguration.Click += new System.EventHandler(this.buttonRemoveFromConfiguration_Click);
            // 
            // buttonAdd2Configuration
            // 
            this.buttonAdd2Configuration.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonAdd2Configuration.BackColor = System.Drawing.Color.Transparent;
            this.buttonAdd2Configuration.Enabled = false;
            this.buttonAdd2Configuration.Location = new System.Drawing.Point(336, 140);
            this.buttonAdd2Configuration.Name = "buttonAdd2Configuration";
            this.buttonAdd2Configuration.Size = new System.Drawing.Size(24, 23);
            this.buttonAdd2Configuration.TabIndex = 12;
            this.buttonAdd2Configuration.Text = "<";
            this.buttonAdd2Configuration.UseVisualStyleBackColor = false;
            this.buttonAdd2Configuration.Click += new System.EventHandler(this.buttonAdd2Configuration_Click);
            // 
            // labelActivitiesInConfiguration
            // 
            this.labelActivitiesInConfiguration.Location = new System.Drawing.Point(6, 45);
            this.labelActivitiesInConfiguration.Name = "labelActivitiesInConfiguration";
            this.labelActivitiesInConfiguration.Size = new System.Drawing.Size(100, 16);
            this.labelActivitiesInConfiguration.TabIndex = 11;
            this.labelActivitiesInConfiguration.Text = "Activities";
            // 
            // labelInfotext
            // 
            this.labelInfotext.Location = new System.Drawing.Point(55, 64);
            this.labelInfotext.Name = "labelInfotext";
            this.labelInfotext.Size = new System.Drawing.Size(200, 64);
            this.labelInfotext.TabIndex = 2;
            this.labelInfotext.Text = "No configuration selected";
            this.labelInfotext.Visible = false;
            // 
            // panelControls
            // 
            this.panelControls.BorderColor = System.Drawing.Color.Gray;
            this.panelControls.CaptionColorOne = System.Drawing.Color.White;
            this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
            this.panelControls.Controls.Add(this.groupBoxProperties);
            this.panelControls.Controls.Add(this.buttonNew);
            this.panelControls.Controls.Add(this.buttonRename);
            this.panelControls.Controls.Add(this.labelConfigurationCaption);
            this.panelControls.Controls.Add(this.listBoxConfigurations);
            this.panelControls.Controls.Add(this.buttonRemove);
            this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelControls.Location = new System.Drawing.Point(8, 8);
            this.panelControls.Name = "panelControls";
            this.panelControls.ShowCaption = false;
            this.panelControls.Size = new System.Drawing.Size(749, 328);
            this.panelControls.TabIndex = 10;
            // 
            // PrecheckConfigurationsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControls);
            this.Name = "PrecheckConfigurationsForm";
            this.Size = new System.Drawing.Size(760, 350);
            this.Load += new System.EventHandler(this.PrecheckConfigurationsForm_Load);
            this.groupBoxProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivities)).EndInit();
            this.panelControls.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
