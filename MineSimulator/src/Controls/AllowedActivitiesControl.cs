/*
 * Shows a vertical list of check boxes, one per allowed activity type, with an optional "All" box
 * on top, and keeps the choices in one of two stores: an ActivityInfoList for the Vehicle
 * category, or a list of user-defined entries for Operation and Undefined. A LoadData overload
 * builds the boxes and fills those stores; then clicks go through OnCheckedChanged, which updates
 * the store and raises the change events. The "User activities" button opens a dialog whose result
 * adds or removes user-defined boxes in place. EnableEvents is switched off while boxes are set
 * from code, so those changes are not handled as user clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;
using ActivityInfo = SyvoLia.Baseclasses.ActivityInfo;

namespace MineSimulator.Controls
{
    /// <summary>
    /// The boxes are created in code below checkBoxAll; each one's Tag holds an ActivityTypeInfo,
    /// which links it to a standard type (with Guid.Empty) or to a user-defined type ID.
    /// </summary>
    public class AllowedActivitiesControl : UserControl
    {
        /// <summary>
        /// Raised for one ActivityInfo in the Vehicle category, after its Allowed flag has been set
        /// or, on removal, forced to false.
        /// </summary>
        public delegate void ActivityChangedDelegate(ActivityInfo activity, ActivityCategoryEnum actCategory); 
        public event ActivityChangedDelegate ActivityChangedEvent;

        /// <summary>
        /// The standard list is null when All is checked; the user-defined list holds whatever the
        /// raising method passes (see OnCheckedChanged and TriggerAllowedActivityEvent).
        /// </summary>
        public delegate void AllowedActivitiesChangedDelegate(List<ActivityTypeEnum> allowedStandardActivities, List<ActivityInfoForUserActivity> allowedUserDefinedActivities, ActivityCategoryEnum actCategory);
        public event AllowedActivitiesChangedDelegate AllowedActivitiesChangedEvent;

        /// <summary>
        /// Raised after every OK from the user-activities dialog, with the current configured
        /// user-defined list, which may be null.
        /// </summary>
        public delegate void ConfiguredUserDefinedActivitiesChangedDelegate(List<ActivityInfoForUserActivity> configuredUserDefinedActivities, ActivityCategoryEnum actCategory);
        public event ConfiguredUserDefinedActivitiesChangedDelegate ConfiguredUserDefinedActivitiesChangedEvent;

        /// <summary>
        /// Set to true by any user change or dialog edit, and reset to false at the end of each
        /// LoadData.
        /// </summary>
        public bool Dirty;
        public bool TreatNullAsAllowAllForUserDefined;
        /// <summary>
        /// Gates OnCheckedChanged: while false, setting Checked from code has no effect on the
        /// stores and raises no events.
        /// </summary>
        private bool EnableEvents;

        /// <summary>
        /// Vehicle-category store. LoadData may replace a null with an empty list, so the button
        /// handler can call Where on it without a null check.
        /// </summary>
        private ActivityInfoList Activities;
        /// <summary>
        /// Operation/Undefined store. LoadData keeps the caller's list instance, so setting Allowed
        /// on its entries changes the caller's objects directly.
        /// </summary>
        private List<ActivityInfoForUserActivity> configuredUserDefinedActivities;
        /// <summary>
        /// The boxes in the order they were added, which is also their top-to-bottom order;
        /// checkBoxAll is at index 0 only when the All box is shown.
        /// </summary>
        private List<CheckBox> CheckBoxes = new List<CheckBox>();

        public bool displayUserDefinedActivties;

        /// <summary>
        /// Writing this field directly leaves checkBoxAll's visibility unchanged; the
        /// ShowAllCheckbox property updates both.
        /// </summary>
        public bool showAllCheckbox = true;

        private ActivityCategoryEnum activtiesCategory = ActivityCategoryEnum.Operation;

        /// <summary>
        /// Passed to ActivityInfo constructors and FindOrCreateActivity when Vehicle entries are
        /// created.
        /// </summary>
        private ObjectTypeEnum vehicleObjectType;

        private System.ComponentModel.IContainer components;
        private CheckBox checkBoxAll;
        private Button buttonUserDefinedActvities;

        public AllowedActivitiesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes every generated box off the form, but not checkBoxAll, which the designer owns.
        /// The i-- makes up for the shift after RemoveAt, so no entry is skipped.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < CheckBoxes.Count; i++)
            {
                if (CheckBoxes[i] != checkBoxAll)
                {
                    this.Controls.Remove(CheckBoxes[i]);
                    CheckBoxes.RemoveAt(i--);
                }
            }
            // Also drops checkBoxAll from the list; LoadData adds it back when the All box is
            // shown.
            CheckBoxes.Clear();
        }
        
        /// <summary>
        /// Shows only user-defined activities: with no standard types and category Undefined, only
        /// the user-defined branch adds boxes.
        /// </summary>
        public void LoadData(List<ActivityInfoForUserActivity> userDefinedActivities)
        {
            LoadData(null, null, userDefinedActivities, ActivityCategoryEnum.Undefined);
        }

        /// <summary>
        /// Builds the boxes for the Operation/Undefined model. A null allowedActivityTypes checks
        /// every standard box. Events stay off throughout, and the All box ends up checked only if
        /// every standard box was checked.
        /// </summary>
        public void LoadData(ActivityTypeEnum[] possibleActivityTypes, List<ActivityTypeEnum> allowedActivityTypes, List<ActivityInfoForUserActivity> userDefinedActivities, ActivityCategoryEnum actCategory)
        {
            bool allChecked = true;
            activtiesCategory = actCategory;
            Clear();
            if (showAllCheckbox)
            {
                CheckBoxes.Add(checkBoxAll);
            }
            EnableEvents = false;
            CheckBox cb = null;
            // Layout example: checkBoxAll sits at y 3 with height 17, so the first box goes at y
            // 20 and the next at 39 (each step is height + 2). With All hidden, the first box
            // takes All's own position instead.
            int yPos = checkBoxAll.Bottom;
            if (!showAllCheckbox)
            {
                yPos = checkBoxAll.Top;
            }
            this.configuredUserDefinedActivities = userDefinedActivities;

            if (possibleActivityTypes != null)
            {
                for (int i = 0; i < possibleActivityTypes.Length; i++)
                {
                    cb = new CheckBox();
                    // The caption is looked up by resource key; for a type X the key is
                    // "Activity_X_Name".
                    cb.Text = DataStorage.LanguageResource.GetString(string.Format("Activity_{0}_Name", possibleActivityTypes[i]));
                    cb.Location = new System.Drawing.Point(checkBoxAll.Left, yPos);
                    // Stretches to the control's right edge minus 3 px; for the designer width 215
                    // and left 3 this gives 209.
                    cb.Width = this.Width - cb.Left - 3;
                    cb.Height = checkBoxAll.Height;
                    yPos += checkBoxAll.Height + 2;
                    Controls.Add(cb);
                    cb.CheckedChanged += OnCheckedChanged;
                    // Standard activities are tagged with Guid.Empty as their type ID; only
                    // user-defined boxes carry a real ID.
                    cb.Tag = new ActivityTypeInfo(possibleActivityTypes[i], Guid.Empty);
                    CheckBoxes.Add(cb);
                    if ((allowedActivityTypes == null)
                        || (allowedActivityTypes.Contains(possibleActivityTypes[i])))
                    {
                        cb.Checked = true;
                    }
                    else
                    {
                        allChecked = false;
                    }
                }
            }
            // User-defined entries do not change allChecked here, so a disallowed user-defined
            // entry still leaves All checked if every standard box is checked.
            if (DisplayUserDefinedActivties)
            {
                if (userDefinedActivities != null && userDefinedActivities.Count > 0)
                {
                    if (ModelDataHolder.UserDefinedActivities != null)
                    {
                        // Orders entries by their position in the model's user-defined activity
                        // collection; OrderBy is stable, so entries with equal index keep their
                        // given order.
                        userDefinedActivities = userDefinedActivities.OrderBy(d => ModelDataHolder.UserDefinedActivities.IndexOf(ActivityTypeEnum.UserDefinedActivity, d.TypeID)).ToList();
                    }
                    for (int i = 0; i < userDefinedActivities.Count; i++)
                    {
                        AddUserDefinedActivity(userDefinedActivities[i].TypeID, userDefinedActivities[i].Allowed, ref yPos);
                    }
                }
            }
            if (allChecked && showAllCheckbox)
            {
                checkBoxAll.Checked = true;
            }
            else
            {
                checkBoxAll.Checked = false;
            }
            // HeightDisplay is the bottom of the last box, so the control shrinks or grows to fit
            // exactly.
            this.Height = HeightDisplay;
            Dirty = false;
            EnableEvents = true;
        }

        /// <summary>
        /// Builds the boxes for the Vehicle model, reading each standard box's state from the
        /// activities list. A box is checked only if a matching entry exists and is Allowed. A null
        /// list leaves all boxes unchecked but still gives the control an empty store.
        /// </summary>
        public void LoadData(ActivityTypeEnum[] possibleActivityTypes, ActivityInfoList activities, ActivityCategoryEnum actCategory, ObjectTypeEnum objectType)
        {
            Activities = activities;
            if (Activities == null)
                Activities = new ActivityInfoList();

            vehicleObjectType = objectType;

            bool allChecked = true;
            activtiesCategory = actCategory;
            Clear();
            if (showAllCheckbox)
            {
                CheckBoxes.Add(checkBoxAll);
            }
            EnableEvents = false;
            CheckBox cb = null;
            int yPos = checkBoxAll.Bottom;
            if (!showAllCheckbox)
            {
                yPos = checkBoxAll.Top;
            }
            ActivityInfo foundActivity = null;

            if (possibleActivityTypes != null)
            {
                for (int i = 0; i < possibleActivityTypes.Length; i++)
                {
                    // User-defined boxes come only from the entries in activities, never from
                    // possibleActivityTypes.
                    if (possibleActivityTypes[i] == ActivityTypeEnum.UserDefinedActivity)//skip because we have to add if there are configured for this category
                        continue;

                    cb = new CheckBox();
                    cb.Text = DataStorage.LanguageResource.GetString(string.Format("Activity_{0}_Name", possibleActivityTypes[i]));
                    cb.Location = new System.Drawing.Point(checkBoxAll.Left, yPos);
                    cb.Width = this.Width - cb.Left - 3;
                    cb.Height = checkBoxAll.Height;
                    yPos += checkBoxAll.Height + 2;
                    Controls.Add(cb);
                    cb.CheckedChanged += OnCheckedChanged;
                    cb.Tag = new ActivityTypeInfo(possibleActivityTypes[i], Guid.Empty);
                    CheckBoxes.Add(cb);

                    // Tests the parameter, not the Activities field, so a null argument goes
                    // through the else branch even though the field now holds an empty list.
                    if (activities != null)
                    {
                        foundActivity = activities.Find(actCategory, possibleActivityTypes[i], Guid.Empty);
                        if (foundActivity != null && foundActivity.Allowed)
                            cb.Checked = true;
                        else
                            allChecked = false;
                    }
                    else
                        allChecked = false;                    
                }
            }
            if (DisplayUserDefinedActivties)
            {
                if (activities != null && activities.Count > 0)
                {
                    // Every entry whose type is UserDefinedActivity gets a box, whatever its
                    // category; unlike the other overload, a disallowed entry also unchecks All.
                    for (int i = 0; i < activities.Count; i++)
                    {
                        if (activities[i].ActivityType == ActivityTypeEnum.UserDefinedActivity)
                        {
                            AddUserDefinedActivity(activities[i].TypeID, activities[i].Allowed, ref yPos);
                            if (!activities[i].Allowed) 
                                allChecked = false;
                        }
                    }
                }
            }
            if (allChecked && showAllCheckbox)
            {
                checkBoxAll.Checked = true;
            }
            else
            {
                checkBoxAll.Checked = false;
            }
            this.Height = HeightDisplay;
            Dirty = false;
            EnableEvents = true;
        }

        /// <summary>
        /// Renames the first box whose tag has the given type; checkBoxAll has no Tag and is
        /// skipped. For UserDefinedActivity only the first such box is renamed.
        /// </summary>
        public void SetActivityLabel(ActivityTypeEnum actType, string label)
        {
            for (int i = 0; i < CheckBoxes.Count; i++)
            {
                if (CheckBoxes[i].Tag != null && ((ActivityTypeInfo)CheckBoxes[i].Tag).ActivityType == actType)
                {
                    CheckBoxes[i].Text = label;
                    break;
                }
            }
        }

        /// <summary>
        /// Unlike OnCheckedChanged, passes the whole configured user-defined list, disallowed
        /// entries included.
        /// </summary>
        public void TriggerAllowedActivityEvent()
        {
            if (AllowedActivitiesChangedEvent != null)
                AllowedActivitiesChangedEvent(AllowedActivities, configuredUserDefinedActivities, activtiesCategory);
        }

        /// <summary>
        /// Creates one user-defined box with the name that ModelDataHolder has for typeID. A yPos
        /// of -1 means "append below the current last box", which lets the button handler add boxes
        /// without tracking a position. yPos is advanced by height + 2 for the next call.
        /// </summary>
        private void AddUserDefinedActivity(Guid typeID, bool allowed, ref int yPos)
        {
            CheckBox cb = new CheckBox();
            Activity activity = ModelDataHolder.UserDefinedActivities.FindActivity(ActivityTypeEnum.UserDefinedActivity, typeID);
            cb.Text = activity.ActivityName;
            if (yPos == -1)
            {
                yPos = HeightDisplay;
            }
            cb.Location = new System.Drawing.Point(checkBoxAll.Left, yPos);
            cb.Width = this.Width - cb.Left - 3;
            cb.Height = checkBoxAll.Height;
            yPos += checkBoxAll.Height + 2;
            Controls.Add(cb);
            cb.CheckedChanged += OnCheckedChanged;
            ActivityTypeInfo activityTypeInfo = new ActivityTypeInfo(ActivityTypeEnum.UserDefinedActivity, typeID);
            cb.Tag = activityTypeInfo;
            CheckBoxes.Add(cb);
            if (allowed)
            {               
                cb.Checked = true;
            }
            else
            {
                // Any disallowed user-defined box unchecks All. During LoadData this is later
                // overwritten by the final All decision.
                checkBoxAll.Checked = false;
            }
        }

        /// <summary>
        /// Removes the first box tagged with typeID and moves every box below it up by one row
        /// (height + 2), so no gap is left. checkBoxAll has a null Tag and is never matched.
        /// </summary>
        private void RemoveUserDefinedActivity(Guid typeID)
        {
            ActivityTypeInfo activityTypeInfo = null;
            int yOffset = checkBoxAll.Height + 2;
            for (int j = 0; j < CheckBoxes.Count; j++)
            {
                activityTypeInfo = (ActivityTypeInfo)CheckBoxes[j].Tag;
                if (activityTypeInfo != null && activityTypeInfo.ActivityTypeID == typeID)
                {
                    Controls.Remove(CheckBoxes[j]);
                    for (int m = 0; m < CheckBoxes.Count; m++)
                    {
                        // The removed box is still in the list while this loop runs, so its own
                        // Top is the point of comparison; boxes above it stay put.
                        if (CheckBoxes[m].Top > CheckBoxes[j].Top)
                            CheckBoxes[m].Top -= yOffset;
                    }
                    CheckBoxes.RemoveAt(j);
                    return;
                }
            }
        }

        /// <summary>
        /// Null means All is checked, that is, every standard activity is allowed. The loop starts
        /// at 1 when checkBoxAll is shown, to skip it at index 0. User-defined boxes are left out because they are
        /// reported through their own list.
        /// </summary>
        public List<ActivityTypeEnum> AllowedActivities
        {
            get
            {
                try
                {
                    // Any exception, for example a Tag that is not an ActivityTypeInfo, also
                    // returns null, which callers read the same way as All.
                    if (checkBoxAll.Checked)
                    {
                        return null;
                    }
                    List<ActivityTypeEnum> types = new List<ActivityTypeEnum>();
                    ActivityTypeInfo activityTypeInfo;
                    for (int i = showAllCheckbox ? 1 : 0; i < CheckBoxes.Count; i++)
                    {
                        if (CheckBoxes[i].Checked)
                        {
                            activityTypeInfo = (ActivityTypeInfo)CheckBoxes[i].Tag;
                            if (activityTypeInfo.ActivityType != ActivityTypeEnum.UserDefinedActivity)
                            {
                                types.Add(activityTypeInfo.ActivityType);
                            }
                        }
                    }
                    return types;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the live Vehicle store, not a copy; changes made by the control show up in it.
        /// </summary>
        public ActivityInfoList AllowedActivitiesNewStructure
        {
            get { return Activities; }
        }

        public List<ActivityInfoForUserActivity> ConfiguredUserDefinedActivities
        {
            get { return configuredUserDefinedActivities; }
        }

        public bool DisplayUserDefinedActivties 
        {
            get { return displayUserDefinedActivties; }
            set { displayUserDefinedActivties = value; }
        }
        public bool AllowConfigureUserDefinedActivties
        {
            // The button is hidden in the designer, so user activities cannot be configured until
            // a caller sets this to true.
            get { return buttonUserDefinedActvities.Visible; }
            set { buttonUserDefinedActvities.Visible = value;}
        }
        /// <summary>
        /// Relies on the last list entry being the lowest box; with no boxes it falls back to 2 px.
        /// </summary>
        public int HeightDisplay
        {
            get 
            {
                if (CheckBoxes != null && CheckBoxes.Count > 0)
                {
                    return CheckBoxes[CheckBoxes.Count - 1].Bottom;
                }
                else
                {
                    return 2;
                }
            }
        }
        public bool ShowAllCheckbox 
        {
            get { return showAllCheckbox; }
            set
            {
                showAllCheckbox = value;
                checkBoxAll.Visible = value;
            }
        }

        /// <summary>
        /// Opens the user-activities dialog on the entries for the current category. On OK it first
        /// removes boxes and entries that the dialog dropped, then adds the new ones, then raises
        /// ConfiguredUserDefinedActivitiesChangedEvent and resizes. Events stay off during each
        /// batch, so building or removing boxes is not taken as user clicks.
        /// </summary>
        private void buttonUserDefinedActvities_Click(object sender, EventArgs e)
        {
            MineSimulator.ActivityProperties.UserDefinedActivitiesForm frm = null;
            switch (activtiesCategory)
            {
                case ActivityCategoryEnum.Vehicle:
                    List<ActivityInfoForUserActivity> lst = null;
                    // For Vehicle, the user-defined rows of Activities are wrapped as
                    // ActivityInfoForUserActivity objects so the dialog gets the same type it gets
                    // for Operation.
                    List<ActivityInfo> rows = Activities.Where(o => o.ActivityType == ActivityTypeEnum.UserDefinedActivity).ToList();
                    if (rows != null)
                    {
                        lst = new List<ActivityInfoForUserActivity>(rows.Count);
                        for (int i = 0; i < rows.Count; i++)
                        {
                            lst.Add(new ActivityInfoForUserActivity(rows[i]));
                        }
                    }
                    frm = new MineSimulator.ActivityProperties.UserDefinedActivitiesForm(lst); 
                    break;
                case ActivityCategoryEnum.Undefined:
                case ActivityCategoryEnum.Operation:
                    frm = new MineSimulator.ActivityProperties.UserDefinedActivitiesForm(configuredUserDefinedActivities);
                    break;
            }

            if (frm.ShowDialog() == DialogResult.OK)
            {
                List<ActivityInfo> activitiesToRemove = null;
                switch (activtiesCategory)
                {
                    case ActivityCategoryEnum.Vehicle:
                        //Remove activities
                        if (frm.ConfiguredUserDefinedActivities == null)
                        {
                            // A null result from the dialog means nothing is configured, so every
                            // user-defined Vehicle entry is removed.
                            activitiesToRemove = Activities.Where(a => a.ActivityType == ActivityTypeEnum.UserDefinedActivity).ToList();
                        }
                        else
                        {
                            HashSet<Guid> configuredEntries = new HashSet<Guid>(frm.ConfiguredUserDefinedActivities.Select(o => o.TypeID));
                            activitiesToRemove = Activities.Where(a => a.ActivityType == ActivityTypeEnum.UserDefinedActivity && !configuredEntries.Contains(a.TypeID)).ToList();
                        }
                        if (activitiesToRemove.Count > 0)
                        {
                            Dirty = true;
                            EnableEvents = false;
                            for (int i = 0; i < activitiesToRemove.Count; i++)
                            {
                                Activities.Remove(activitiesToRemove[i]);
                                RemoveUserDefinedActivity(activitiesToRemove[i].TypeID);
                                if (ActivityChangedEvent != null)
                                {
                                    // The removed entry is reported as no longer allowed, so
                                    // listeners can drop it.
                                    activitiesToRemove[i].Allowed = false;
                                    ActivityChangedEvent(activitiesToRemove[i], activtiesCategory);
                                }
                            }
                            this.Height = HeightDisplay;
                            EnableEvents = true;
                        }
                        break;
                    case ActivityCategoryEnum.Undefined:
                    case ActivityCategoryEnum.Operation:
                        if (configuredUserDefinedActivities != null)
                        {
                            // Set difference by TypeID using Cmp1; a null dialog result removes
                            // every configured entry.
                            List<ActivityInfoForUserActivity> ActivitiesToRemove = (frm.ConfiguredUserDefinedActivities != null) ? configuredUserDefinedActivities.Except(frm.ConfiguredUserDefinedActivities, new Cmp1()).ToList() : new List<ActivityInfoForUserActivity>(configuredUserDefinedActivities);
                            if (ActivitiesToRemove.Count > 0)
                            {
                                Dirty = true;
                                EnableEvents = false;
                                for (int i = 0; i < ActivitiesToRemove.Count; i++)
                                {
                                    this.configuredUserDefinedActivities.Remove(ActivitiesToRemove[i]);
                                    RemoveUserDefinedActivity(ActivitiesToRemove[i].TypeID);
                                }
                                // An empty list becomes null again, matching the case where
                                // nothing was configured at load.
                                if (configuredUserDefinedActivities.Count == 0)
                                    configuredUserDefinedActivities = null;
                                this.Height = HeightDisplay;
                                EnableEvents = true;
                            }
                        }
                        break;
                }
                //Add activities
                List<ActivityInfoForUserActivity> activitiesToAdd = null; 
                if (frm.ConfiguredUserDefinedActivities != null && frm.ConfiguredUserDefinedActivities.Count > 0)
                {
                    switch (activtiesCategory)
                    {
                        case ActivityCategoryEnum.Vehicle:
                            // Compares against the TypeIDs of all Vehicle entries; standard ones
                            // carry Guid.Empty, so only user-defined IDs can match.
                            HashSet<Guid> configuredEntries = new HashSet<Guid>(Activities.Select(o => o.TypeID));
                            activitiesToAdd = frm.ConfiguredUserDefinedActivities.Where(a => !configuredEntries.Contains(a.TypeID)).ToList();
                            if (activitiesToAdd.Count > 0)
                            {
                                Dirty = true;
                                EnableEvents = false;
                                // -1 tells AddUserDefinedActivity to place each new box below the
                                // current last box.
                                int yOffset = -1;
                                ActivityInfo activityInfo = null;
                                for (int i = 0; i < activitiesToAdd.Count; i++)
                                {
                                    activityInfo = new ActivityInfo(ActivityCategoryEnum.Vehicle, ActivityTypeEnum.UserDefinedActivity, activitiesToAdd[i].TypeID, vehicleObjectType);
                                    Activities.Add(activityInfo);
                                    AddUserDefinedActivity(activitiesToAdd[i].TypeID, activitiesToAdd[i].Allowed, ref yOffset);
                                    if (ActivityChangedEvent != null)
                                    {
                                        ActivityChangedEvent(activityInfo, activtiesCategory);
                                    }
                                }
                                EnableEvents = true;
                            }
                            break;
                        case ActivityCategoryEnum.Undefined:
                        case ActivityCategoryEnum.Operation:
                            if (configuredUserDefinedActivities == null)
                            {
                                configuredUserDefinedActivities = new List<ActivityInfoForUserActivity>();
                            }
                            // New entries are those in the dialog result whose TypeID is not yet
                            // configured, so entries that are already configured keep their
                            // current Allowed flags.
                            activitiesToAdd = frm.ConfiguredUserDefinedActivities.Except(configuredUserDefinedActivities, new Cmp1()).ToList();
                            if (activitiesToAdd.Count > 0)
                            {
                                Dirty = true;
                                EnableEvents = false;
                                int yOffset = -1;
                                configuredUserDefinedActivities.AddRange(activitiesToAdd);
                                //Sort
                                configuredUserDefinedActivities = configuredUserDefinedActivities.OrderBy(d => ModelDataHolder.UserDefinedActivities.IndexOf(ActivityTypeEnum.UserDefinedActivity, d.TypeID)).ToList();
                                for (int i = 0; i < activitiesToAdd.Count; i++)
                                {
                                    yOffset = -1;
                                    AddUserDefinedActivity(activitiesToAdd[i].TypeID, activitiesToAdd[i].Allowed, ref yOffset);
                                }
                                EnableEvents = true;
                            }
                            break;
                    }                    
                }
                // Raised on every OK, even when nothing changed. In the Vehicle category the
                // branches above leave this field untouched.
                if (ConfiguredUserDefinedActivitiesChangedEvent != null)
                {
                    ConfiguredUserDefinedActivitiesChangedEvent(configuredUserDefinedActivities, activtiesCategory);
                }
                this.Height = HeightDisplay;
            }
        } 

        /// <summary>
        /// Compares user-defined entries by TypeID alone, so the Except calls in the button handler
        /// treat two entries for the same type as one, whatever their Allowed flags.
        /// </summary>
        public class Cmp1 : IEqualityComparer<ActivityInfoForUserActivity>
        {
            public bool Equals(ActivityInfoForUserActivity x, ActivityInfoForUserActivity y)
            {
                return (x.TypeID == y.TypeID);
            }

            public int GetHashCode(ActivityInfoForUserActivity obj)
            {
                int y = obj.TypeID.GetHashCode();
                // An int's hash code is the int itself, so this returns y.
                return y.GetHashCode();
            }
        }

        /// <summary>
        /// Handles clicks on every box. Checking All sets every other box, and the matching store
        /// entries, to allowed; unchecking All changes no other box. Any other box updates All to
        /// show whether every box is now checked, then writes its own state to the store for the
        /// current category. Finally the allowed standard types and only the allowed user-defined
        /// entries are reported.
        /// </summary>
        private void OnCheckedChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                Dirty = true;
                ActivityTypeInfo ati = null;
                ActivityInfo activity = null;
                ActivityInfoForUserActivity activityInfo = null;
                if (sender == checkBoxAll)
                {
                    // Events are turned off so that setting each box's Checked does not re-enter
                    // this handler for every box.
                    EnableEvents = false;
                    if (checkBoxAll.Checked)
                    {
                        //Check
                        for (int i = 0; i < CheckBoxes.Count; i++)
                        {
                            if (CheckBoxes[i] != checkBoxAll)
                            {
                                CheckBoxes[i].Checked = checkBoxAll.Checked;
                                ati = (ActivityTypeInfo)CheckBoxes[i].Tag;
                                if (ati.ActivityType == ActivityTypeEnum.UserDefinedActivity && configuredUserDefinedActivities != null)
                                {
                                    activityInfo = configuredUserDefinedActivities.Find(a=>a.TypeID == ati.ActivityTypeID);
                                    if (activityInfo != null)
                                        activityInfo.Allowed = checkBoxAll.Checked;
                                }
                                if (activtiesCategory == ActivityCategoryEnum.Vehicle)
                                {
                                    // For Vehicle, each box gets a store entry, created if
                                    // missing, so the store lists every shown activity explicitly.
                                    activity = Activities.FindOrCreateActivity(activtiesCategory, ati.ActivityType, ati.ActivityTypeID, vehicleObjectType);
                                    activity.Allowed = checkBoxAll.Checked;
                                    if (EnableEvents && ActivityChangedEvent != null)
                                    {
                                        ActivityChangedEvent(activity, activtiesCategory);
                                    }
                                }
                            }
                        }
                    }
                    ati = null;
                    EnableEvents = true;
                }
                else
                {
                    bool allChecked = true;
                    bool isChecked = ((CheckBox)sender).Checked;
                    // All is checked only if every box except All is checked, user-defined boxes
                    // included.
                    for (int i = 0; allChecked && i < CheckBoxes.Count; i++)
                    {
                        if (CheckBoxes[i] != checkBoxAll && !CheckBoxes[i].Checked)
                        {
                            allChecked = false;
                            break;
                        }
                    }
                    // The previous flag is saved and restored, so setting All here does not run
                    // the All branch and change the other boxes.
                    bool isEnabled = EnableEvents;
                    EnableEvents = false;
                    checkBoxAll.Checked = allChecked;

                    ati = (ActivityTypeInfo)((Control)sender).Tag;
                    switch (activtiesCategory)
                    {
                        case ActivityCategoryEnum.Vehicle:
                            activity = Activities.FindOrCreateActivity(activtiesCategory, ati.ActivityType, ati.ActivityTypeID, vehicleObjectType);
                            activity.Allowed = isChecked;
                            if (isEnabled && ActivityChangedEvent != null)
                            {
                                ActivityChangedEvent(activity, activtiesCategory);
                            }
                            break;
                        case ActivityCategoryEnum.Undefined:
                        case ActivityCategoryEnum.Operation:
                            // In Operation/Undefined, only user-defined boxes write to the store;
                            // standard boxes are reported only through AllowedActivities.
                            if (ati.ActivityType == ActivityTypeEnum.UserDefinedActivity)
                            {
                                activityInfo = configuredUserDefinedActivities.Find(a => a.TypeID == ati.ActivityTypeID);
                                activityInfo.Allowed = isChecked;
                            }
                            break;
                    }
                    if (isEnabled)
                    {
                        EnableEvents = true;
                    }
                }

                // EnableEvents is true again by now in both branches, so a user click always
                // reaches this report.
                if (EnableEvents && AllowedActivitiesChangedEvent != null)
                {
                    List<ActivityInfoForUserActivity> userDefinedActivities = null;
                    //Get Allowed user defined activities
                    if (configuredUserDefinedActivities != null)
                    {
                        userDefinedActivities = configuredUserDefinedActivities.Where(act => act.Allowed).ToList();
                    }
                    AllowedActivitiesChangedEvent(AllowedActivities, userDefinedActivities, activtiesCategory);
                }
            }
        }

        /// <summary>
        /// Disposes designer components, then lets the base class dispose the child controls, the
        /// generated boxes included.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: All sits at (3,3) and is the anchor every generated box is placed from.
        /// The user-activities button is pinned top-right and starts hidden. The initial 215×21
        /// size is replaced by HeightDisplay once a LoadData runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxAll = new System.Windows.Forms.CheckBox();
            this.buttonUserDefinedActvities = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBoxAll
            // 
            this.checkBoxAll.AutoSize = true;
            this.checkBoxAll.Location = new System.Drawing.Point(3, 3);
            this.checkBoxAll.Name = "checkBoxAll";
            this.checkBoxAll.Size = new System.Drawing.Size(37, 17);
            this.checkBoxAll.TabIndex = 0;
            this.checkBoxAll.Text = "All";
            this.checkBoxAll.UseVisualStyleBackColor = true;
            this.checkBoxAll.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // buttonUserDefinedActvities
            // 
            this.buttonUserDefinedActvities.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonUserDefinedActvities.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonUserDefinedActvities.Location = new System.Drawing.Point(140, 2);
            this.buttonUserDefinedActvities.Name = "buttonUserDefinedActvities";
            this.buttonUserDefinedActvities.Size = new System.Drawing.Size(75, 18);
            this.buttonUserDefinedActvities.TabIndex = 1;
            this.buttonUserDefinedActvities.Text = "User activities";
            this.buttonUserDefinedActvities.UseVisualStyleBackColor = true;
            this.buttonUserDefinedActvities.Visible = false;
            this.buttonUserDefinedActvities.Click += new System.EventHandler(this.buttonUserDefinedActvities_Click);
            // 
            // AllowedActivitiesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonUserDefinedActvities);
            this.Controls.Add(this.checkBoxAll);
            this.Name = "AllowedActivitiesControl";
            this.Size = new System.Drawing.Size(215, 21);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
