/*
 * Implements a WinForms sub-screen for editing activity cycles, which are ordered lists of mining
 * activities, split into development and production tabs. LoadData takes a cloned working copy of
 * the defined cycles and fills the cycle list for the current mode. Selecting a cycle makes it
 * CurrentCycle and mirrors it in the ListView, so every add, remove, reorder or property edit must
 * change the ListView and CurrentCycle at the same index. Activities come from the filtered
 * available list by button, double-click or drag and drop, and are cloned on the way in. SaveData
 * hands the working copies to the caller's callback, and Verify checks drill-length ordering in
 * development cycles.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;

// own namespaces
using CodeSupport;
using SimCore;
using SimDataStorage;
using MineSimulator.ActivityProperties;
using SyvoLia.Baseclasses;
using MineSimulator.Controls;

namespace MineSimulator.Forms
{
	/// <summary>
	/// Edits a working copy of the activity cycle list and hands it back through a save callback.
	/// The dirty flag from the base class is set after each change that should be saved.
	/// </summary>
	public class ActivityForm : SubScreenBase
	{
		private System.Windows.Forms.TabControl tabControlMode;
		private System.Windows.Forms.TabPage tabPageDevelopment;
		private System.Windows.Forms.TabPage tabPageProduction;
        private System.Windows.Forms.ContextMenuStrip contextMenuActivityList;
        private System.Windows.Forms.ToolStripMenuItem cloneActivityCycleToolStripMenuItem;
        /// <summary>
        /// Owner-drawn ListView of the selected cycle's activities. Item i always stands for
        /// CurrentCycle[i], and each item's Tag holds an ActivityInfoForuGUI wrapper.
        /// </summary>
        private ListViewEx listBoxActivitiesInCycle;

        /// <summary>
        /// Working copy cloned from ModelDataHolder.DefinedActivityCycles in LoadData. Edits change
        /// only this copy until SaveData passes it to the callback.
        /// </summary>
        private ActivityCycleList ActivityCycles;
        /// <summary>
        /// Template activities the available list is filtered from. It is kept by reference, and
        /// activities taken from it are cloned before they enter a cycle.
        /// </summary>
        private ActivityCycle AvailableActivities = null;
        /// <summary>
        /// The cycle selected in listBoxActivityCycles, taken from the working copy through its
        /// CycleInfo, or null when nothing is selected.
        /// </summary>
        private ActivityCycle CurrentCycle;
        /// <summary>
        /// Clone of the caller's user-defined activities, or null until the first one is added. It
        /// is passed back unchanged in form to the save callback.
        /// </summary>
        private ActivityCycle UserDefinedActivities = null;

        /// <summary>
        /// Resource format string whose {0} receives the selected cycle's name for the group box
        /// caption.
        /// </summary>
        private string CyclePropertiesCaption = "";

        /// <summary>
        /// Set in Init when the RunTime feature is present. Editing handlers test it and do
        /// nothing, and ShowCycleControls keeps the editing controls hidden.
        /// </summary>
        private bool RunTime;

        private ColumnHeader columnHeader1;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.GroupBox groupBoxCycle;
        private System.Windows.Forms.Label labelActivitiesInCycle;
        private System.Windows.Forms.Label labelInfotext;
        private System.Windows.Forms.ListBox listBoxAvailableActivities;
        private System.Windows.Forms.Label labelAvailableActivities;
        private System.Windows.Forms.Button buttonAdd2Cycle;
        private System.Windows.Forms.Button buttonRemoveFromCycle;
        private System.Windows.Forms.Button buttonProperties;
        private System.Windows.Forms.Button buttonUseAsDefault;
        private System.Windows.Forms.Button buttonAddUserDefined;
        private System.Windows.Forms.Button buttonDeleteUserDefined;
        private ExtendedPanel.ExtendedPanel panelControls;
        private System.Windows.Forms.CheckBox checkBoxUpdateLocalCycles;
        private SaveActivityCyclesDelegate SaveActivityCyclesCallback;
        private System.Windows.Forms.ListBox listBoxActivityCycles;
        private System.Windows.Forms.Label labelActivityCycles;

        /// <summary>
        /// Screen position from the last MouseDown in either activity list. The drag threshold and
        /// the source item of a ListView drag are measured from it, and MouseUp resets it to
        /// Point.Empty.
        /// </summary>
        Point MouseClickPos = Point.Empty;
        /// <summary>
        /// True while the Development tab is shown. It selects which cycles FillActivityCycles
        /// lists, which activity types are offered, and the type given to new cycles.
        /// </summary>
        bool DevelopmentMode = true;

        Brush SelectionColor = Brushes.Maroon;

		// Delegate for storing activity cyclees
        public delegate void SaveActivityCyclesDelegate(ActivityCycleList list, ActivityCycle userDefinedList, bool updateLocalCycles);

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// The callback must not be null. A non-null userDefined is cloned with Guid.Empty so that
		/// edits stay local until saved. Init has to run before LoadData, because LoadData relies
		/// on the column setup and control state that Init prepares.
		/// </summary>
		public ActivityForm(ModelDataHolder modelData, ActivityCycle activities, ActivityCycle userDefined, SaveActivityCyclesDelegate callback) : base(SubScreenBase.FormTypeEnum.ActivityCycles)
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Any change to the defined cycle list reloads the form, replacing edits that have not
            // been saved with a fresh copy.
            // SaveData calls the callback with no null check, so it is required here.
            if (callback == null)
                throw new Exception("The save callback for the activity form cannot be null!");

            // The handler reloads everything through LoadData. Dispose removes this subscription
            // so the handler does not outlive the form.
            ModelDataHolder.ActivityCycleListChangedEvent +=new ModelDataHolder.DefinedActivityCyclesChangedDelegate(DataStorage_ActivityCycleListChangedEvent);

            this.AvailableActivities = activities;
            this.SaveActivityCyclesCallback = callback;

            // A null userDefined leaves UserDefinedActivities null, and buttonAddUserDefined_Click
            // creates it on first use.
            if (userDefined!=null)
                this.UserDefinedActivities = userDefined.Clone(Guid.Empty);

			Init();
			LoadData(modelData);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// A new delegate over the same target and method compares equal to the one added
				// in the constructor, so this removes that subscription.
				ModelDataHolder.ActivityCycleListChangedEvent -= new ModelDataHolder.DefinedActivityCyclesChangedDelegate(DataStorage_ActivityCycleListChangedEvent);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void Init()
		{
            // Replaces the Maroon default with the system highlight brush.
            SelectionColor = new SolidBrush(SystemColors.Highlight);

            // The Invalidated handler clears the Extra flag on all items.
            // listBoxActivitiesInCycle_MouseMove relies on this to mark only the item under the
            // mouse.
            listBoxActivitiesInCycle.Invalidated += new InvalidateEventHandler(listBoxActivitiesInCycle_Invalidated);
            toolTip.SetToolTip(this.checkBoxUpdateLocalCycles, MineSim.ActivityForm_UpdateLocalCycles_Tooltip);

            // In run-time mode, cycle management and the default and update options are hidden for
            // the whole life of the form.
            if (CodeUtil.HasFeature(Feature.FeatureEnum.RunTime))
            {
                buttonNew.Visible = buttonRemove.Visible = buttonRename.Visible = checkBoxUpdateLocalCycles.Visible = false;
                buttonUseAsDefault.Visible = false;
                labelAvailableActivities.Visible = false;

                RunTime = true;
            }

            // Without the production feature, only the Development tab remains. tabControlMode
            // then never reports index 1, and the form stays in development mode.
            if (!CodeUtil.HasFeature(Feature.FeatureEnum.ProductionMode))
                tabControlMode.TabPages.Remove(tabPageProduction);

            formName = MainForm.rm.GetString("ActivityForm_MainCaption_Text");

            this.BackColor = DataStorage.Instance.BackgroundColor;
            panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;


            CyclePropertiesCaption = MainForm.rm.GetString("ActivityForm_CyclePropertiesCaption_Text");

            // Starts with no cycle selected. The info text is shown and the cycle editing controls
            // are hidden until a selection is made.
            ShowCycleControls(false);
            CheckColumns();
		} // Init


        /// <summary>
        /// Rebuilds the working state from the model. It replaces ActivityCycles with a fresh
        /// clone, refills both lists for the current mode, and selects the first cycle. Unsaved
        /// edits are lost, and this is also the path taken when the defined cycle list changes.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            base.LoadData(modelData);

            if (ModelDataHolder.DefinedActivityCycles != null)
            {
                // Cloning keeps the model's cycles untouched while the user edits. Only SaveData
                // publishes the changes.
                ActivityCycles = (ActivityCycleList)SyvoLia.Baseclasses.Cloner.Clone(ModelDataHolder.DefinedActivityCycles);
                FillActivityCycles();
            }
            else
            {
                ActivityCycles = null;
                listBoxActivityCycles.Items.Clear();
            }

            FillAvailableActivities(DevelopmentMode);

            // Setting SelectedIndex raises listBoxActivityCycles_SelectedIndexChanged, which fills
            // the activity ListView and sets CurrentCycle. An empty list leaves the previous
            // selection state as it was.
            if (listBoxActivityCycles.Items.Count > 0)
                listBoxActivityCycles.SelectedIndex = 0;

            CheckColumns();
        } // LoadData


        /// <summary>
        /// Sends the whole working copy, the user-defined activities and the checkbox state to the
        /// callback in one call. The callback was checked for null in the constructor.
        /// </summary>
        public override void SaveData()
        {
            base.SaveData();
            SaveActivityCyclesCallback(ActivityCycles, UserDefinedActivities, checkBoxUpdateLocalCycles.Checked);
        } // SaveData


        /// <summary>
        /// Collects one message line per problem and returns true only when none were found. For
        /// each development cycle, j is the first activity whose time basis is PerDrillLength. If
        /// such an activity exists, a drilling or continuous mining activity must be present, only
        /// one of the two may be present, and it must come before j. Example: [Loading, Bolting
        /// (PerDrillLength), Drilling] gives j = 1 and Pos1 = 2, and 2 &gt; 1 reports the ordering
        /// error.
        /// </summary>
        public override bool Verify(out string Error)
        {
            Error = "";
            for (int i = 0; (ActivityCycles != null) && (i < ActivityCycles.Count); i++)
            {
                if (ActivityCycles[i].ActivityListType == ActivityCycle.ActivityListTypeEnum.Development)
                {
                    int j = 0;
                    while ((j < ActivityCycles[i].Count) && (ActivityCycles[i][j].ActivityTimeBasis != Activity.ActivityTimeTypeEnum.PerDrillLength))
                        j++;
                    if (j < ActivityCycles[i].Count)
                    {
                        int Pos1;
                        // A negative position is treated below as not found.
                        ActivityCycles[i].FindActivity(ActivityTypeEnum.Drilling, out Pos1);
                        int Pos2;
                        ActivityCycles[i].FindActivity(ActivityTypeEnum.ContinuousMining, out Pos2);
                        // Without a drilling activity, the continuous mining position stands in as
                        // the source of drill length.
                        if (Pos1 < 0)
                            // Find the correct position
                            Pos1 = Pos2;
                        else
                        {
                            // Both kinds being present is reported as an error, and Pos1 keeps the
                            // drilling position for the ordering check.
                            if (Pos2 >= 0)
                                Error = Error + String.Format("At activity cycle {0}: It exist both a drilling and a continuous mining activity! This is not allowed.\n", ActivityCycles[i].Name);
                        }

                        // Pos1 is still negative only when neither activity exists.
                        if (Pos1 < 0)
                        {
                            // No drilling or continuous mining activity exist in this list
                            Error = Error + String.Format("At activity cycle {0}: No drilling or continuous mining activity exist! Drill length is used by {1} activity.\n", ActivityCycles[i].Name, ActivityCycles[i][j].ActivityName);
                        }
                        else
                        {
                            if (Pos1 > j)
                                Error = Error + String.Format("At activity cycle {0}: Drilling or continuous mining activity exist, but is later than the {1} activity, which needs drill length.\n", ActivityCycles[i].Name, ActivityCycles[i][j].ActivityName);
                        }
                    }
                } // if (development)
            } // for


            if (Error == "")
                return true;

            return false;
        } // Verify
		


		/// <summary>
		/// Shows or hides the cycle editing controls, depending on whether a cycle is selected. In
		/// run-time mode the editing buttons and the available list stay hidden whatever show is,
		/// and the activity ListView keeps its current visibility. The info label is always the
		/// inverse of show.
		/// </summary>
		private void ShowCycleControls(bool show)
		{
            if (RunTime)
            {
                listBoxAvailableActivities.Visible = false;
                buttonAdd2Cycle.Visible = false;
                buttonRemoveFromCycle.Visible = false;
                buttonProperties.Visible = false;
                buttonAddUserDefined.Visible = false;
                buttonDeleteUserDefined.Visible = false;
            }
            else
            {
                listBoxAvailableActivities.Visible = show;
                buttonAdd2Cycle.Visible = show;
                buttonRemoveFromCycle.Visible = show;
                buttonProperties.Visible = show;
                buttonAddUserDefined.Visible = show;
                buttonDeleteUserDefined.Visible = show;
                labelAvailableActivities.Visible = show;
                listBoxActivitiesInCycle.Visible = show;
            }

            labelActivitiesInCycle.Visible = show;
            labelInfotext.Visible = !show;
		} // ShowControls

		
        /// <summary>
        /// Rebuilds the ListView from a cycle, one item per activity in cycle order, which keeps
        /// item i aligned with list[i]. The wrappers refer to the cycle's own activity objects. The
        /// "1" and "2" subitems are placeholders only, because DrawSubItem paints check boxes for
        /// the flag columns.
        /// </summary>
        private void FillActivityCycleList(ActivityCycle list)
        {
            listBoxActivitiesInCycle.Items.Clear();

            ActivityInfoForuGUI aInfo = null;
            ListViewItem item = null;

            for (int i = 0; i < list.Count; i++)
            {
                aInfo = new ActivityInfoForuGUI(list[i]);

                item = new ListViewItem(aInfo.Activity.ActivityName);
                item.SubItems.Add("1");         // Primary location
                item.SubItems.Add("2");         // Parallel
                item.Tag = aInfo;
                listBoxActivitiesInCycle.Items.Add(item);
            }

            CheckColumns();
        } // FillActivityCycleList


        /// <summary>
        /// Inserts a clone of the activity at pos in both the ListView and CurrentCycle. A pos of
        /// -1 means append. addFromDefinedActivities is true for activities taken from the
        /// available list, and it clears the ID. Reorders pass false, so the moved activity keeps
        /// its ID.
        /// </summary>
        private void AddActivity2Cycle(ActivityInfoForuGUI ai, int pos, bool addFromDefinedActivities)
        {
            if (pos == -1)
                pos = listBoxActivitiesInCycle.Items.Count;

            // In this case we don't want to add a reference to the ai => lock it!
            ActivityInfoForuGUI aInfo = new ActivityInfoForuGUI((Activity)SyvoLia.Baseclasses.Cloner.Clone(ai.Activity));

            if (addFromDefinedActivities)
            {
                // Enter a guid that indicates a free activity
                aInfo.Activity.AssignID(Guid.Empty);
            }

            ListViewItem item = new ListViewItem(aInfo.Activity.ActivityName);
            item.SubItems.Add("Y");         // Primary location
            item.SubItems.Add("Y");         // Parallel
            item.Tag = aInfo;

            listBoxActivitiesInCycle.Items.Insert(pos, item);

            // Items.Count already includes the item just inserted, so the comparison is made
            // against the enlarged count.
            if (pos != listBoxActivitiesInCycle.Items.Count)
                CurrentCycle.InsertActivity(pos, aInfo.Activity);
            else
                CurrentCycle.AddActivity(aInfo.Activity);

            dirty = true;
        } // AddActivity2Cycle


        /// <summary>
        /// Removes by index from both the ListView and CurrentCycle, which keeps them aligned.
        /// </summary>
        private void RemoveActivity(int index)
        {
            listBoxActivitiesInCycle.Items.RemoveAt(index);
            CurrentCycle.RemoveAt(index);
            dirty = true;
        } // RemoveActivity


        /// <summary>
        /// Finds the ListView item whose Tag is this exact wrapper, by reference, and removes the
        /// same index from CurrentCycle. Drops onto the available list use it to take an activity
        /// out of the cycle.
        /// </summary>
        private void RemoveActivity(ActivityInfoForuGUI ai)
        {
            int i = 0;
            while ((i < listBoxActivitiesInCycle.Items.Count) && (listBoxActivitiesInCycle.Items[i].Tag != ai))
                i++;
            listBoxActivitiesInCycle.Items.RemoveAt(i);
            CurrentCycle.RemoveAt(i);
            dirty = true;
        } // RemoveActivity


        /// <summary>
        /// Refills the available list with only those template activities whose type is on the
        /// whitelist for the mode. For example, Drilling and Bolting are offered only in
        /// development, and InitialLoading and InitialDumping only in production. With no
        /// templates, the list is left as it is.
        /// </summary>
        private void FillAvailableActivities(bool development)
        {
            if (AvailableActivities != null)
            {
                listBoxAvailableActivities.Items.Clear();

                ActivityTypeEnum[] accepted = null;
                if (development)
                {
                    accepted = new ActivityTypeEnum[] {ActivityTypeEnum.Loading,ActivityTypeEnum.Development_Move,ActivityTypeEnum.Blasting,
                                                                ActivityTypeEnum.ChargingAndBlasting,ActivityTypeEnum.Drilling,ActivityTypeEnum.Bolting,
                                                                ActivityTypeEnum.Shotcreting,ActivityTypeEnum.Hauling,ActivityTypeEnum.Dumping,
                                                                ActivityTypeEnum.MaxSpeedMove,ActivityTypeEnum.Shoveling,ActivityTypeEnum.OperatorRunning,
                                                                ActivityTypeEnum.User,ActivityTypeEnum.Waiting,ActivityTypeEnum.AutoDoorsOuter,
                                                                ActivityTypeEnum.AutoDoorsInner,ActivityTypeEnum.ContinuousMining,ActivityTypeEnum.AuxiliaryFanOff,
                                                                ActivityTypeEnum.MineExtensionExtent, ActivityTypeEnum.UnloadToCrusher};
                }
                else
                {
                    accepted = new ActivityTypeEnum[] { ActivityTypeEnum.Loading, ActivityTypeEnum.Production_Move, 
                                                            ActivityTypeEnum.Hauling,
                                                            ActivityTypeEnum.Dumping,ActivityTypeEnum.MaxSpeedMove, ActivityTypeEnum.OperatorRunning,
                                                            ActivityTypeEnum.User,ActivityTypeEnum.InitialDumping, 
                                                            ActivityTypeEnum.InitialLoading};
                }

                ActivityInfoForuGUI aInfo = null;
                for (int i=0; i<AvailableActivities.Count; i++)
                {
                    if (Array.IndexOf(accepted, AvailableActivities[i].Type) >= 0)
                    { 
                        aInfo = new ActivityInfoForuGUI(AvailableActivities[i]);
                        listBoxAvailableActivities.Items.Add(aInfo);
                    }
                }
            } // if (AvailableActivities[i]...]
        } // FillAvailableActivities


        /// <summary>
        /// Lists only the cycles whose ActivityListType matches the current tab. Each cycle is
        /// wrapped in a CycleInfo so the owner-drawn list can show its name.
        /// </summary>
        private void FillActivityCycles()
        {
            CycleInfo ci = null;
            listBoxActivityCycles.Items.Clear();

            for (int i = 0; i < ActivityCycles.Count; i++)
            {
                if (
                    (DevelopmentMode && (ActivityCycles[i].ActivityListType == ActivityCycle.ActivityListTypeEnum.Development)) ||
                    (!DevelopmentMode && (ActivityCycles[i].ActivityListType == ActivityCycle.ActivityListTypeEnum.Production))
                   )
                {
                    ci = new CycleInfo(ActivityCycles[i]);
                    listBoxActivityCycles.Items.Add(ci);
                }
            }
        } // FillActivityCycles


        /// <summary>
        /// Appends a cycle to the working list and creates the list if none exists. It returns the
        /// index ListBox.Add reports. Because the list is sorted, that index is the cycle's sorted
        /// position, and callers assign it to SelectedIndex to select the new cycle.
        /// </summary>
        private int AddActivityCycle(ActivityCycle cycle)
        {
            if (ActivityCycles == null)
                ActivityCycles = new ActivityCycleList();

            ActivityCycles.Add(cycle);

            CycleInfo ci = new CycleInfo(cycle);
            int p = listBoxActivityCycles.Items.Add(ci);

            dirty = true;

            return p;
        } // AddActivityCycle


        // --------------------- Cycle list events -----------------------

        private void listBoxActivityCycles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // An index of -1 means nothing is selected. It disables rename and remove and clears
            // CurrentCycle below.
            bool b = (listBoxActivityCycles.SelectedIndex >= 0);
            buttonRemove.Enabled = buttonRename.Enabled = b;

            ShowCycleControls(b);

            if (b)
            {
                // CurrentCycle becomes the cycle object inside the working copy, so later edits go
                // straight into ActivityCycles.
                ActivityCycle ac = ((CycleInfo)(listBoxActivityCycles.Items[listBoxActivityCycles.SelectedIndex])).Activities;

                FillActivityCycleList(ac);
                groupBoxCycle.Text = string.Format(CyclePropertiesCaption, ac.Name);
                CurrentCycle = ac;

                buttonUseAsDefault.Enabled = true;
            }
            else
            {
                listBoxActivitiesInCycle.Items.Clear();
                groupBoxCycle.Text = string.Format(CyclePropertiesCaption, "");
                CurrentCycle = null;

                buttonUseAsDefault.Enabled = false;
            } // if
        } // listBoxList_SelectedIndexChanged


        /// <summary>
        /// Ignores the list it is passed and reloads from ModelData, replacing any unsaved edits.
        /// </summary>
        private void DataStorage_ActivityCycleListChangedEvent(ActivityCycleList list)
        {
            LoadData(ModelData);
        } // DataStorage_ActivityCycleListChangedEvent


        /// <summary>
        /// Creates a cycle of the current mode's type and asks for its name. An invalid name on OK
        /// shows a warning and opens the dialog again. Cancel leaves without adding anything.
        /// </summary>
        private void buttonNew_Click(object sender, System.EventArgs e)
        {
            if (!RunTime)
            {
                ActivityCycle ac = new ActivityCycle(Guid.Empty);
                if (!DevelopmentMode)
                    ac.ActivityListType = ActivityCycle.ActivityListTypeEnum.Production;

                bool ready = true;
                DialogResult result = DialogResult.Cancel;
                InputForm dlg = new InputForm(ac.Name, "Enter a new name for the activity cycle.", "Activity cycle name", InputForm.InputModeEnum.Normal);
                do
                {
                    ready = true;
                    result = dlg.ShowDialog(this);

                    if ((result == DialogResult.OK) && !CHelper.Instance.CheckString(dlg.Answer))
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format("The name {0} isn't a valie activity cycle name!", dlg.Answer), "Name error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        ready = false;
                    }
                }
                while (!ready);

                // Reached either with a valid name on OK or with Cancel. Only OK adds and selects
                // the cycle.
                if (result == DialogResult.OK)
                {
                    ac.Name = dlg.Answer;
                    listBoxActivityCycles.SelectedIndex = AddActivityCycle(ac);
                }
            }
        } // buttonNew_Click


        /// <summary>
        /// Renames the selected cycle after a single prompt, and an invalid name is only reported.
        /// The button is enabled only while a cycle is selected, so SelectedIndex is valid here.
        /// </summary>
        private void buttonRename_Click(object sender, System.EventArgs e)
        {
            CycleInfo ci = (CycleInfo)(listBoxActivityCycles.Items[listBoxActivityCycles.SelectedIndex]);

            InputForm dlg = new InputForm(ci.Name, "Enter a new name for the activity cycle.", "Activity cycle name", InputForm.InputModeEnum.Normal);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                if (!CHelper.Instance.CheckString(dlg.Answer))
                {
                    MessageBox.Show(string.Format("The name {0} isn't a valie activity cycle name!", dlg.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    ci.Name = dlg.Answer;
                    // The list is owner-drawn from CycleInfo, so a repaint is needed to show the
                    // new name.
                    listBoxActivityCycles.Refresh();

                    groupBoxCycle.Text = string.Format(CyclePropertiesCaption, ci.Name);
                    dirty = true;
                }
            } // if
        } // buttonRename_Click


        /// <summary>
        /// Asks for confirmation, then removes the cycle object from the working list and its entry
        /// from the ListBox.
        /// </summary>
        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            CycleInfo ci = (CycleInfo)(listBoxActivityCycles.Items[listBoxActivityCycles.SelectedIndex]);
            string s = string.Format("Do you want to remove the cycle {0}?", ci.Name);
            if (MessageBox.Show(s, "Remove activity cycle", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ActivityCycles.Remove(ci.Activities);
                listBoxActivityCycles.Items.RemoveAt(listBoxActivityCycles.SelectedIndex);
                dirty = true;
            }
        } // buttonRemove_Click


        /// <summary>
        /// Owner-draw for the cycle list. The cycle whose GUID equals DefaultGuidForNewSections is
        /// drawn in bold. If the item cannot be read as a CycleInfo, the catch draws its ToString
        /// text, or the form's Text when Index is -1.
        /// </summary>
        private void listBoxActivityCycles_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            Font f = new Font(e.Font.FontFamily, e.Font.SizeInPoints, e.Font.Style | FontStyle.Bold);

            // Always draw the background
            e.DrawBackground();

            // Draw the focus rectangle if appropriate
            e.DrawFocusRectangle();

            // Draw the text
            {
                CycleInfo ci;
                Rectangle r = e.Bounds;
                using (SolidBrush b = new SolidBrush(e.ForeColor))
                {
                    try
                    {
                        ci = (CycleInfo)(listBoxActivityCycles.Items[e.Index]);
                        if (ci.Activities.GUID == ActivityCycles.DefaultGuidForNewSections)
                        {
                            // Write in a large bold font for default activity List
                            e.Graphics.DrawString(ci.Name, f, b, r.Left, r.Top);
                        }
                        else
                        {
                            e.Graphics.DrawString(ci.Name, e.Font, b, r.Left, r.Top);
                        }
                    }
                    catch
                    {
                        if (e.Index != -1)
                            e.Graphics.DrawString(listBoxActivityCycles.Items[e.Index].ToString(), e.Font, b, r.Left, r.Top);
                        else
                            e.Graphics.DrawString(Text, e.Font, b, r.Left, r.Top);
                    }
                }
            }
        } // listBoxList_DrawItem


        //---------------------- Activity list events -------------------

        private void buttonAdd2Cycle_Click(object sender, System.EventArgs e)
        {
            // The button is enabled only while an available activity is selected. The new activity
            // goes after the first selected cycle activity, or at the end when nothing is
            // selected.
            ActivityInfoForuGUI aInfo = (ActivityInfoForuGUI)(listBoxAvailableActivities.Items[listBoxAvailableActivities.SelectedIndex]);
            if (listBoxActivitiesInCycle.SelectedIndices.Count == 0)
                AddActivity2Cycle(aInfo, CurrentCycle.Count, true);
            else
                AddActivity2Cycle(aInfo, listBoxActivitiesInCycle.SelectedIndices[0] + 1, true);
        } // buttonAdd2Cycle_Click


        private void buttonRemoveFromCycle_Click(object sender, System.EventArgs e)
        {
            // The button is enabled only while a cycle activity is selected, so index 0 of
            // SelectedIndices exists.
            RemoveActivity(listBoxActivitiesInCycle.SelectedIndices[0]);
        } // buttonRemoveFromCycle_Click


        /// <summary>
        /// Opens the property dialog for the first selected cycle activity. Only a dirty OK result
        /// is applied, and it replaces both the wrapper's activity and the entry at the same index
        /// in CurrentCycle.
        /// </summary>
        private void buttonProperties_Click(object sender, System.EventArgs e)
        {
            if (!RunTime)
            {
                if (listBoxActivitiesInCycle.SelectedItems.Count > 0)
                {
                    ActivityInfoForuGUI aInfo = (ActivityInfoForuGUI)(listBoxActivitiesInCycle.SelectedItems[0].Tag);

                    ActivityPropertiesForm dlg = new ActivityPropertiesForm(this, CurrentCycle, aInfo.Activity, null, true, ModelData);

                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        if (dlg.Dirty)
                        {
                            dirty = true;
                            aInfo.Activity = dlg.ModifiedActivity;
                            this.CurrentCycle[listBoxActivitiesInCycle.SelectedIndices[0]] = dlg.ModifiedActivity;
                        }
                    }
                }
            }
        } // buttonProperties_Click


        private void listBoxActivitiesInCycle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Properties and remove apply to the first selected activity, so both need at least
            // one selected.
            buttonProperties.Enabled = buttonRemoveFromCycle.Enabled = (listBoxActivitiesInCycle.SelectedIndices.Count > 0);
        } // listBoxActivitiesInCycle_SelectedIndexChanged


        /// <summary>
        /// Delete is offered only for activities of type User, because only those belong to
        /// UserDefinedActivities.
        /// </summary>
        private void listBoxAvailableActivities_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!RunTime)
            {
                buttonAdd2Cycle.Enabled = (listBoxAvailableActivities.SelectedIndex >= 0);

                if (listBoxAvailableActivities.SelectedIndex >= 0)
                {
                    ActivityInfoForuGUI aInfo = (ActivityInfoForuGUI)(listBoxAvailableActivities.Items[listBoxAvailableActivities.SelectedIndex]);
                    buttonDeleteUserDefined.Enabled = (aInfo.Activity.Type == ActivityTypeEnum.User);
                }
                else
                    buttonDeleteUserDefined.Enabled = false;
            }
        } // listBoxAvailableActivities_SelectedIndexChanged



        /// <summary>
        /// Shared MouseMove handler for both activity lists. It marks the hovered ListView item and
        /// starts a drag once the left button has moved beyond the system drag size around
        /// MouseClickPos. Example: with a 4 by 4 drag size, the 1 by 1 box at the click grows by 2
        /// on each side, and the drag starts once the cursor leaves that box.
        /// </summary>
        private void listBoxActivitiesInCycle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Show the extra for the Bolt length
            ListViewItem ctr = listBoxActivitiesInCycle.GetItemAt(e.X, e.Y);
            if (ctr != null)
            {
                // Invalidate raises Invalidated, whose handler clears Extra on every item. Setting
                // Extra afterwards leaves only this item marked, and the check stops repeated
                // repaints while the mouse stays on it.
                if (!((ActivityInfoForuGUI)(ctr.Tag)).Extra)
                {
                    listBoxActivitiesInCycle.Invalidate(ctr.Bounds);
                    ((ActivityInfoForuGUI)(ctr.Tag)).Extra = true;
                }
            }

            if (e.Button == MouseButtons.Left)
            {
                Rectangle dragBox = new Rectangle(MouseClickPos, new Size(1, 1));
                dragBox = Rectangle.Inflate(dragBox, SystemInformation.DragSize.Width / 2, SystemInformation.DragSize.Height / 2);
                // Both MouseClickPos and Control.MousePosition are in screen coordinates, so the
                // test needs no conversion.
                if (!dragBox.Contains(Control.MousePosition))
                {
                    int i = -1;
                    if (sender is ListView)
                    {
                        // For the ListView, the dragged item is the one under the original click,
                        // not the one under the current cursor.
                        Point p = ((ListView)sender).PointToClient(this.MouseClickPos);
                        ListViewItem clickedItem = ((ListView)sender).GetItemAt(p.X, p.Y);
                        i = (clickedItem != null) ? clickedItem.Index : -1;
                        if ((i >= 0) && (i < ((ListView)sender).Items.Count))
                        {
                            ActivityInfoForuGUI ai = (ActivityInfoForuGUI)((ListView)sender).Items[i].Tag;
                            // The source list's name travels with the payload, so DragDrop can
                            // tell a reorder within one list from a move between lists.
                            DragdropInfo ddInfo = new DragdropInfo(ai, ((ListView)sender).Name);
                            ((ListView)sender).DoDragDrop(ddInfo, DragDropEffects.Move);
                        }
                    }
                    else
                    {
                        // For the ListBox, the item under the current cursor position is used.
                        i = ((ListBox)sender).IndexFromPoint(((ListBox)sender).PointToClient(Control.MousePosition));
                        if ((i >= 0) && (i < ((ListBox)sender).Items.Count))
                        {
                            ActivityInfoForuGUI ai = (ActivityInfoForuGUI)((ListBox)sender).Items[i];
                            DragdropInfo ddInfo = new DragdropInfo(ai, ((ListBox)sender).Name);
                            ((ListBox)sender).DoDragDrop(ddInfo, DragDropEffects.Move);
                        }
                    }
                }
            } // if (e.Button...)
        } // listBoxActivitiesInCycle_MouseMove


        /// <summary>
        /// Shared drop handler. A drop within the cycle ListView moves the item clicked at
        /// MouseDown to the drop position. A drop from the available list adds a cloned activity,
        /// and a drop from the cycle onto the available list removes it. A drop within the
        /// available list does nothing. A drop position of -1 means past the last item.
        /// </summary>
        private void listBoxActivities_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DragdropInfo)))
            {
                int pos = -1;
                Point p = Control.MousePosition;
                if (sender is ListView)
                {
                    p = ((ListView)sender).PointToClient(p);
                    ListViewItem item = ((ListView)sender).GetItemAt(p.X, p.Y);
                    if (item != null)
                        pos = item.Index;
                }
                else
                {
                    pos = ((ListBox)sender).IndexFromPoint(((ListBox)sender).PointToClient(p));
                }

                DragdropInfo info = (DragdropInfo)e.Data.GetData(typeof(DragdropInfo));

                if (((Control)sender).Name == info.FromListName)
                {
                    if (sender == listBoxActivitiesInCycle)
                    {
                        // The source index comes from the ListView item under MouseClickPos, the
                        // same item MouseMove chose when the drag began.
                        p = ((ListView)sender).PointToClient(this.MouseClickPos);
                        int from = ((ListView)sender).GetItemAt(p.X, p.Y).Index;

                        if (from != pos)
                        {
                            ActivityInfoForuGUI ai = (ActivityInfoForuGUI)(((ListView)sender).Items[from].Tag);
                            listBoxActivitiesInCycle.Items.RemoveAt(from);
                            CurrentCycle.RemoveAt(from);

                            if (pos < 0)
                            {
                                AddActivity2Cycle(ai, -1, false);
                            }
                            else
                            {
                                // Once from has been removed, later items shift down by one.
                                // Example: moving from 1 to drop position 4 inserts at 3.
                                if (from < pos)
                                    pos--;

                                AddActivity2Cycle(ai, pos, false);
                            }
                            dirty = true;
                        }
                    }
                }
                else
                {
                    // A ListBox drop can report -1 for empty space, and AddActivity2Cycle treats
                    // that as append.
                    if (sender == listBoxActivitiesInCycle)
                        AddActivity2Cycle(info.ActInfo, pos, true);
                    else
                        RemoveActivity(info.ActInfo);
                }
            }
        } // listBoxActivities_DragDrop


        /// <summary>
        /// Accepts only drags carrying a DragdropInfo, and always as a move.
        /// </summary>
        private void listBoxActivities_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DragdropInfo)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        } // listBoxActivities_DragEnter


        private void listBoxActivities_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            MouseClickPos = Control.MousePosition;
        } // listBoxActivities_MouseDown


        private void listBoxActivitiesInCycle_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
        } // listBoxActivitiesInCycle_DragOver


        /// <summary>
        /// Refreshes the button state of the list clicked and clears MouseClickPos. In the cycle
        /// ListView it also finds the column under e.X and toggles that flag on the activity.
        /// Column 1 is the primary-location flag and column 2 the parallel flag, and these columns
        /// exist only on the production tab.
        /// </summary>
        private void listBoxActivities_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (sender == listBoxActivitiesInCycle)
            {
                listBoxActivitiesInCycle_SelectedIndexChanged(sender, null);

                ListViewItem item = listBoxActivitiesInCycle.GetItemAt(e.X, e.Y);
                if (item != null)
                {
                    int nPos = 0;
                    int col=0;
                    // Adds up column widths until e.X falls inside one. Example: with widths 152,
                    // 30 and 30, an X of 170 lies in 152 to 182, so col is 1. An X beyond every
                    // column leaves col equal to Columns.Count.
                    while (col < listBoxActivitiesInCycle.Columns.Count)
                    {
                        if ((e.X >= nPos) && (e.X <= nPos + listBoxActivitiesInCycle.Columns[col].Width))
                            break;
                        else
                            nPos += listBoxActivitiesInCycle.Columns[col].Width;
                        col++;
                    }

                    ActivityInfoForuGUI ai = (ActivityInfoForuGUI)(item.Tag);
                    bool performed = false;
                    switch (col)
                    {
                        case 1:
                            ai.Activity.ShallBePerformedAtPrimaryLocation = !ai.Activity.ShallBePerformedAtPrimaryLocation;
                            performed = true;
                            break;

                        case 2:
                            ai.Activity.CanRunInParallel = !ai.Activity.CanRunInParallel;
                            performed = true;
                            break;

                    } // switch

                    if (performed)
                    {
                        // A full repaint redraws the check boxes, which DrawSubItem reads from the
                        // activity flags.
                        listBoxActivitiesInCycle.Invalidate();
                        dirty = true;
                    }
                }
            }
            else
                listBoxAvailableActivities_SelectedIndexChanged(sender, null);

            MouseClickPos = Point.Empty;
        } // listBoxActivities_MouseUp


        /// <summary>
        /// Double-click on the available list adds the selected activity just after the first
        /// selected cycle activity, or at the end. The cycle branch removes the first selected
        /// activity.
        /// </summary>
        private void listBoxActivities_DoubleClick(object sender, System.EventArgs e)
        {
            if (sender == listBoxActivitiesInCycle)
            {
                // Remove icon...
                if (listBoxActivitiesInCycle.SelectedItems.Count > 0)
                    RemoveActivity(listBoxActivitiesInCycle.SelectedIndices[0]);
            }
            else
            {
                if (listBoxAvailableActivities.SelectedIndex >= 0)
                {
                    // Add icon...
                    if (listBoxActivitiesInCycle.SelectedItems.Count > 0)
                        AddActivity2Cycle((ActivityInfoForuGUI)(listBoxAvailableActivities.Items[listBoxAvailableActivities.SelectedIndex]),
                                                listBoxActivitiesInCycle.SelectedIndices[0] + 1, true);
                    else
                        AddActivity2Cycle((ActivityInfoForuGUI)(listBoxAvailableActivities.Items[listBoxAvailableActivities.SelectedIndex]),
                                                -1, true);
                } // if (...)
            }
        } // listBoxActivities_DoubleClick


        /// <summary>
        /// Double-clicking a cycle activity opens its properties, through the same handler as the
        /// button.
        /// </summary>
        private void listBoxActivitiesInCycle_DoubleClick(object sender, System.EventArgs e)
        {
            if (listBoxActivitiesInCycle.SelectedItems.Count > 0)
                buttonProperties_Click(buttonProperties, null);
        } // listBoxActivitiesInCycle_DoubleClick

        /// <summary>
        /// Keeps the add and remove buttons vertically centred on the activity ListView. h spans
        /// from the top of add to the bottom of remove. Example: Y 38 and height 238 give a middle
        /// of 157, and tops 130 and 162 with height 23 give h = 55. Add moves to 157 - 27 = 130 and
        /// remove to 157 + 27 - 23 = 161.
        /// </summary>
        private void groupBoxCycle_Resize(object sender, System.EventArgs e)
        {
            int middle = listBoxActivitiesInCycle.Height / 2 + listBoxActivitiesInCycle.Location.Y;
            int h = buttonRemoveFromCycle.Top - buttonAdd2Cycle.Top + buttonRemoveFromCycle.Height;
            buttonAdd2Cycle.Location = new Point(buttonAdd2Cycle.Left, (middle - h / 2));
            buttonRemoveFromCycle.Location = new Point(buttonRemoveFromCycle.Left, (middle + h / 2 - buttonRemoveFromCycle.Height));
        } // groupBoxCycle_Resize


        /// <summary>
        /// Owner-draw for a ListBox of ActivityInfoForuGUI items, drawing each activity's name. The
        /// catch falls back to the item's ToString text, or the form's Text when Index is -1.
        /// </summary>
        private void listBoxActivitiesDraw(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // Always draw the background
            e.DrawBackground();

            // Draw the focus rectangle if appropriate
            e.DrawFocusRectangle();

            ActivityInfoForuGUI aInfo;
            Rectangle r = e.Bounds;
            using (SolidBrush b = new SolidBrush(e.ForeColor))
            {
                try
                {
                    aInfo = (ActivityInfoForuGUI)(((ListBox)sender).Items[e.Index]);
                    e.Graphics.DrawString(aInfo.Activity.ActivityName, e.Font, b, r.Left, r.Top);
                }
                catch
                {
                    if (e.Index != -1)
                        e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, b, r.Left, r.Top);
                    else
                        e.Graphics.DrawString(Text, e.Font, b, r.Left, r.Top);
                }
            }
        } // listBoxActivitiesDraw


        /// <summary>
        /// Stores the selected cycle's GUID as the default for new sections, and sets dirty only if
        /// that changes it. The list is invalidated so DrawItem moves the bold marking.
        /// </summary>
        private void buttonUseAsDefault_Click(object sender, System.EventArgs e)
        {
            if (!RunTime)
            {
                CycleInfo ci = ((CycleInfo)(listBoxActivityCycles.Items[listBoxActivityCycles.SelectedIndex]));
                if (ActivityCycles.DefaultGuidForNewSections != ci.Activities.GUID)
                    dirty = true;
                ActivityCycles.DefaultGuidForNewSections = ci.Activities.GUID;

                listBoxActivityCycles.Invalidate();
            }
        } // buttonUseAsDefault_Click


        /// <summary>
        /// Creates a User activity after checking the name and making sure no activity already
        /// shown in the available list has exactly the same name, compared case-sensitively. It is
        /// added both to UserDefinedActivities, which is saved, and to the available list.
        /// </summary>
        private void buttonAddUserDefined_Click(object sender, System.EventArgs e)
        {
            if (!RunTime)
            {
                InputForm dlg = new InputForm("New activity", "Enter a name for the new activity", "User defined activity", InputForm.InputModeEnum.Normal);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    if (!CHelper.Instance.CheckString(dlg.Answer))
                    {
                        MessageBox.Show("The name is invalid. Write a new name!", "Name error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    int i = 0;
                    while ((i < listBoxAvailableActivities.Items.Count) && (((ActivityInfoForuGUI)listBoxAvailableActivities.Items[i]).Activity.ActivityName != dlg.Answer))
                        i++;

                    if (i < listBoxAvailableActivities.Items.Count)
                    {
                        MessageBox.Show("An equal named activity already exists. Enter a unique name!", "Naming error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    if (UserDefinedActivities == null)
                        UserDefinedActivities = new ActivityCycle(Guid.Empty);

                    Activity a = new Activity(ActivityTypeEnum.User, Guid.Empty, dlg.Answer, Guid.Empty);
                    UserDefinedActivities.AddActivity(a);
                    listBoxAvailableActivities.Items.Add(new ActivityInfoForuGUI(a));
                    dirty = true;
                }
            }
        } // buttonAddUserDefined_Click


        /// <summary>
        /// The button is enabled only for a selected User activity. After confirmation, the
        /// activity is removed from UserDefinedActivities and from the list at the same position.
        /// </summary>
        private void buttonDeleteUserDefined_Click(object sender, System.EventArgs e)
        {
            ActivityInfoForuGUI aInfo = (ActivityInfoForuGUI)(listBoxAvailableActivities.Items[listBoxAvailableActivities.SelectedIndex]);
            int pos = listBoxAvailableActivities.SelectedIndex;

            if (MessageBox.Show(String.Format("Do you want to delete the {0} activity?", aInfo.Activity.ActivityName), "Delete activity", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                UserDefinedActivities.Remove(aInfo.Activity);
                listBoxAvailableActivities.Items.RemoveAt(pos);
                dirty = true;
            }
        } // buttonDeleteUserDefined_Click


        /// <summary>
        /// The checkbox value goes to the save callback, so changing it counts as an unsaved edit.
        /// </summary>
        private void checkBoxUpdateLocalCycles_CheckedChanged(object sender, System.EventArgs e)
        {
            dirty = true;
        } // checkBoxUpdateLocalCycles_CheckedChanged

        private void CopyActivityCycle_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Right-click selects the cycle under the cursor and opens the context menu there. Over
        /// empty space, IndexFromPoint returns -1, which clears the selection, and the clone
        /// handler then returns without doing anything.
        /// </summary>
        private void listBoxActivityCycles_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int i=listBoxActivityCycles.IndexFromPoint(e.Location);
            if(i<listBoxActivityCycles.Items.Count && e.Button== MouseButtons.Right)
            {
                if (listBoxActivityCycles.SelectedIndex != i)
                    listBoxActivityCycles.SelectedIndex = i;
                contextMenuActivityList.Show(listBoxActivityCycles.PointToScreen(e.Location));
            }
        }

        /// <summary>
        /// Clears the hover mark on every item whenever the ListView is invalidated, which lets
        /// MouseMove mark just one item.
        /// </summary>
        private void listBoxActivitiesInCycle_Invalidated(object sender, InvalidateEventArgs e)
        {
            foreach (ListViewItem ctr in listBoxActivitiesInCycle.Items)
            {
                if (ctr == null || ctr.Tag == null)
                    return; // nothing to do at that time (the designer's sample row has no tag)

                ((ActivityInfoForuGUI)(ctr.Tag)).Extra = false;
            }
        }

        /// <summary>
        /// Owner-draws the ListView subitems. Negative numeric text past the first column is drawn
        /// in red. Columns whose header Tag holds 1 or 2 show a 12-pixel check box for the
        /// activity's primary-location or parallel flag, and other columns show plain text in the
        /// selection or normal colour.
        /// </summary>
        private void listBoxActivitiesInCycle_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            using (StringFormat sf = new StringFormat())
            {
                switch (e.Header.TextAlign)
                {
                    case HorizontalAlignment.Center:
                        sf.Alignment = StringAlignment.Center;
                        break;
                    case HorizontalAlignment.Right:
                        sf.Alignment = StringAlignment.Far;
                        break;
                }

                // Paint negative real values in red
                double d;
                if ((e.ColumnIndex > 0) && double.TryParse(e.SubItem.Text, NumberStyles.Currency, NumberFormatInfo.CurrentInfo, out d) && (d < 0))
                {
                    if ((e.ItemState & ListViewItemStates.Selected) == 0)
                        e.DrawBackground();

                    e.Graphics.DrawString(e.SubItem.Text, listBoxActivitiesInCycle.Font, Brushes.Red, e.Bounds, sf);
                }
                else
                {
                    if (e.Header.Tag != null)
                    {
                        int flags = (int)e.Header.Tag;
                        ActivityInfoForuGUI ai = (ActivityInfoForuGUI)(e.Item.Tag);

                        int left = e.Bounds.Left;
                        // Centres the 12-pixel box in the cell. Example: a 30-pixel column gives
                        // left + 15 - 6, which is 9 pixels in.
                        if (e.Bounds.Width > 12)
                            left = e.Bounds.Left + e.Bounds.Width / 2 - 6;

                        switch (flags)
                        {
                            case 1:
                                ControlPaint.DrawCheckBox(e.Graphics, left, e.Bounds.Top + 1, 12, 12, ai.Activity.ShallBePerformedAtPrimaryLocation ? ButtonState.Checked : ButtonState.Normal);
                                break;
                            case 2:
                                ControlPaint.DrawCheckBox(e.Graphics, left, e.Bounds.Top + 1, 12, 12, ai.Activity.CanRunInParallel ? ButtonState.Checked : ButtonState.Normal);
                                break;
                        }
                    }
                    else
                    {
                        if (e.Item.Selected)
                            e.Graphics.DrawString(e.SubItem.Text, listBoxActivitiesInCycle.Font, new SolidBrush(SystemColors.HighlightText), e.Bounds, sf);
                        else
                            e.Graphics.DrawString(e.SubItem.Text, listBoxActivitiesInCycle.Font, new SolidBrush(listBoxActivitiesInCycle.ForeColor), e.Bounds, sf);
                    }
                }
            } // using
        } // listBoxActivitiesInCycle_DrawSubItem

        #region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("test 1");
            this.groupBoxCycle = new System.Windows.Forms.GroupBox();
            this.listBoxActivitiesInCycle = new MineSimulator.Controls.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.listBoxAvailableActivities = new System.Windows.Forms.ListBox();
            this.buttonRemoveFromCycle = new System.Windows.Forms.Button();
            this.buttonAdd2Cycle = new System.Windows.Forms.Button();
            this.labelActivitiesInCycle = new System.Windows.Forms.Label();
            this.labelInfotext = new System.Windows.Forms.Label();
            this.labelAvailableActivities = new System.Windows.Forms.Label();
            this.buttonProperties = new System.Windows.Forms.Button();
            this.buttonAddUserDefined = new System.Windows.Forms.Button();
            this.buttonDeleteUserDefined = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.buttonRename = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelActivityCycles = new System.Windows.Forms.Label();
            this.listBoxActivityCycles = new System.Windows.Forms.ListBox();
            this.buttonUseAsDefault = new System.Windows.Forms.Button();
            this.panelControls = new ExtendedPanel.ExtendedPanel();
            this.checkBoxUpdateLocalCycles = new System.Windows.Forms.CheckBox();
            this.tabControlMode = new System.Windows.Forms.TabControl();
            this.tabPageDevelopment = new System.Windows.Forms.TabPage();
            this.tabPageProduction = new System.Windows.Forms.TabPage();
            this.contextMenuActivityList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cloneActivityCycleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxCycle.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.tabControlMode.SuspendLayout();
            this.contextMenuActivityList.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCycle
            // 
            this.groupBoxCycle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxCycle.Controls.Add(this.listBoxActivitiesInCycle);
            this.groupBoxCycle.Controls.Add(this.listBoxAvailableActivities);
            this.groupBoxCycle.Controls.Add(this.buttonRemoveFromCycle);
            this.groupBoxCycle.Controls.Add(this.buttonAdd2Cycle);
            this.groupBoxCycle.Controls.Add(this.labelActivitiesInCycle);
            this.groupBoxCycle.Controls.Add(this.labelInfotext);
            this.groupBoxCycle.Controls.Add(this.labelAvailableActivities);
            this.groupBoxCycle.Controls.Add(this.buttonProperties);
            this.groupBoxCycle.Controls.Add(this.buttonAddUserDefined);
            this.groupBoxCycle.Controls.Add(this.buttonDeleteUserDefined);
            this.groupBoxCycle.Location = new System.Drawing.Point(248, 16);
            this.groupBoxCycle.Name = "groupBoxCycle";
            this.groupBoxCycle.Size = new System.Drawing.Size(409, 320);
            this.groupBoxCycle.TabIndex = 4;
            this.groupBoxCycle.TabStop = false;
            this.groupBoxCycle.Text = "Activity cycle properties";
            this.groupBoxCycle.Resize += new System.EventHandler(this.groupBoxCycle_Resize);
            // 
            // listBoxActivitiesInCycle
            // 
            this.listBoxActivitiesInCycle.AllowDrop = true;
            this.listBoxActivitiesInCycle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxActivitiesInCycle.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listBoxActivitiesInCycle.FullRowSelect = true;
            this.listBoxActivitiesInCycle.HideSelection = false;
            this.listBoxActivitiesInCycle.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1});
            this.listBoxActivitiesInCycle.Location = new System.Drawing.Point(19, 38);
            this.listBoxActivitiesInCycle.LockColumnSize = true;
            this.listBoxActivitiesInCycle.Name = "listBoxActivitiesInCycle";
            this.listBoxActivitiesInCycle.OwnerDraw = true;
            this.listBoxActivitiesInCycle.Size = new System.Drawing.Size(197, 238);
            this.listBoxActivitiesInCycle.TabIndex = 9;
            this.listBoxActivitiesInCycle.UseCompatibleStateImageBehavior = false;
            this.listBoxActivitiesInCycle.View = System.Windows.Forms.View.Details;
            this.listBoxActivitiesInCycle.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listBoxActivitiesInCycle_DrawSubItem);
            this.listBoxActivitiesInCycle.SelectedIndexChanged += new System.EventHandler(this.listBoxActivitiesInCycle_SelectedIndexChanged);
            this.listBoxActivitiesInCycle.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBoxActivities_DragDrop);
            this.listBoxActivitiesInCycle.DragEnter += new System.Windows.Forms.DragEventHandler(this.listBoxActivities_DragEnter);
            this.listBoxActivitiesInCycle.DragOver += new System.Windows.Forms.DragEventHandler(this.listBoxActivitiesInCycle_DragOver);
            this.listBoxActivitiesInCycle.DoubleClick += new System.EventHandler(this.listBoxActivitiesInCycle_DoubleClick);
            this.listBoxActivitiesInCycle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxActivities_MouseDown);
            this.listBoxActivitiesInCycle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxActivitiesInCycle_MouseMove);
            this.listBoxActivitiesInCycle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxActivities_MouseUp);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Activity";
            this.columnHeader1.Width = 152;
            // 
            // listBoxAvailableActivities
            // 
            this.listBoxAvailableActivities.AllowDrop = true;
            this.listBoxAvailableActivities.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxAvailableActivities.Location = new System.Drawing.Point(254, 38);
            this.listBoxAvailableActivities.Name = "listBoxAvailableActivities";
            this.listBoxAvailableActivities.Size = new System.Drawing.Size(149, 238);
            this.listBoxAvailableActivities.Sorted = true;
            this.listBoxAvailableActivities.TabIndex = 3;
            this.listBoxAvailableActivities.SelectedIndexChanged += new System.EventHandler(this.listBoxAvailableActivities_SelectedIndexChanged);
            this.listBoxAvailableActivities.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBoxActivities_DragDrop);
            this.listBoxAvailableActivities.DragEnter += new System.Windows.Forms.DragEventHandler(this.listBoxActivities_DragEnter);
            this.listBoxAvailableActivities.DoubleClick += new System.EventHandler(this.listBoxActivities_DoubleClick);
            this.listBoxAvailableActivities.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxActivities_MouseDown);
            this.listBoxAvailableActivities.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxActivitiesInCycle_MouseMove);
            this.listBoxAvailableActivities.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxActivities_MouseUp);
            // 
            // buttonRemoveFromCycle
            // 
            this.buttonRemoveFromCycle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonRemoveFromCycle.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemoveFromCycle.Enabled = false;
            this.buttonRemoveFromCycle.Location = new System.Drawing.Point(222, 162);
            this.buttonRemoveFromCycle.Name = "buttonRemoveFromCycle";
            this.buttonRemoveFromCycle.Size = new System.Drawing.Size(24, 23);
            this.buttonRemoveFromCycle.TabIndex = 2;
            this.buttonRemoveFromCycle.Text = ">";
            this.buttonRemoveFromCycle.UseVisualStyleBackColor = false;
            this.buttonRemoveFromCycle.Click += new System.EventHandler(this.buttonRemoveFromCycle_Click);
            // 
            // buttonAdd2Cycle
            // 
            this.buttonAdd2Cycle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonAdd2Cycle.BackColor = System.Drawing.Color.Transparent;
            this.buttonAdd2Cycle.Enabled = false;
            this.buttonAdd2Cycle.Location = new System.Drawing.Point(222, 130);
            this.buttonAdd2Cycle.Name = "buttonAdd2Cycle";
            this.buttonAdd2Cycle.Size = new System.Drawing.Size(24, 23);
            this.buttonAdd2Cycle.TabIndex = 1;
            this.buttonAdd2Cycle.Text = "<";
            this.buttonAdd2Cycle.UseVisualStyleBackColor = false;
            this.buttonAdd2Cycle.Click += new System.EventHandler(this.buttonAdd2Cycle_Click);
            // 
            // labelActivitiesInCycle
            // 
            this.labelActivitiesInCycle.Location = new System.Drawing.Point(16, 24);
            this.labelActivitiesInCycle.Name = "labelActivitiesInCycle";
            this.labelActivitiesInCycle.Size = new System.Drawing.Size(100, 16);
            this.labelActivitiesInCycle.TabIndex = 2;
            this.labelActivitiesInCycle.Text = "Activities";
            // 
            // labelInfotext
            // 
            this.labelInfotext.Location = new System.Drawing.Point(109, 80);
            this.labelInfotext.Name = "labelInfotext";
            this.labelInfotext.Size = new System.Drawing.Size(200, 64);
            this.labelInfotext.TabIndex = 2;
            this.labelInfotext.Text = "No activity cycle selected";
            this.labelInfotext.Visible = false;
            // 
            // labelAvailableActivities
            // 
            this.labelAvailableActivities.Location = new System.Drawing.Point(251, 24);
            this.labelAvailableActivities.Name = "labelAvailableActivities";
            this.labelAvailableActivities.Size = new System.Drawing.Size(109, 16);
            this.labelAvailableActivities.TabIndex = 2;
            this.labelAvailableActivities.Text = "Available activities";
            // 
            // buttonProperties
            // 
            this.buttonProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonProperties.BackColor = System.Drawing.Color.Transparent;
            this.buttonProperties.Enabled = false;
            this.buttonProperties.Location = new System.Drawing.Point(16, 288);
            this.buttonProperties.Name = "buttonProperties";
            this.buttonProperties.Size = new System.Drawing.Size(64, 23);
            this.buttonProperties.TabIndex = 4;
            this.buttonProperties.Text = "Properties";
            this.buttonProperties.UseVisualStyleBackColor = false;
            this.buttonProperties.Click += new System.EventHandler(this.buttonProperties_Click);
            // 
            // buttonAddUserDefined
            // 
            this.buttonAddUserDefined.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAddUserDefined.BackColor = System.Drawing.Color.Transparent;
            this.buttonAddUserDefined.Location = new System.Drawing.Point(254, 288);
            this.buttonAddUserDefined.Name = "buttonAddUserDefined";
            this.buttonAddUserDefined.Size = new System.Drawing.Size(56, 23);
            this.buttonAddUserDefined.TabIndex = 5;
            this.buttonAddUserDefined.Text = "Add...";
            this.buttonAddUserDefined.UseVisualStyleBackColor = false;
            this.buttonAddUserDefined.Visible = false;
            this.buttonAddUserDefined.Click += new System.EventHandler(this.buttonAddUserDefined_Click);
            // 
            // buttonDeleteUserDefined
            // 
            this.buttonDeleteUserDefined.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDeleteUserDefined.BackColor = System.Drawing.Color.Transparent;
            this.buttonDeleteUserDefined.Enabled = false;
            this.buttonDeleteUserDefined.Location = new System.Drawing.Point(318, 288);
            this.buttonDeleteUserDefined.Name = "buttonDeleteUserDefined";
            this.buttonDeleteUserDefined.Size = new System.Drawing.Size(56, 23);
            this.buttonDeleteUserDefined.TabIndex = 6;
            this.buttonDeleteUserDefined.Text = "Delete...";
            this.buttonDeleteUserDefined.UseVisualStyleBackColor = false;
            this.buttonDeleteUserDefined.Visible = false;
            this.buttonDeleteUserDefined.Click += new System.EventHandler(this.buttonDeleteUserDefined_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.BackColor = System.Drawing.Color.Transparent;
            this.buttonNew.Location = new System.Drawing.Point(8, 40);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(64, 23);
            this.buttonNew.TabIndex = 0;
            this.buttonNew.Text = "New";
            this.buttonNew.UseVisualStyleBackColor = false;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.BackColor = System.Drawing.Color.Transparent;
            this.buttonRename.Enabled = false;
            this.buttonRename.Location = new System.Drawing.Point(8, 72);
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Size = new System.Drawing.Size(64, 23);
            this.buttonRename.TabIndex = 1;
            this.buttonRename.Text = "Rename...";
            this.buttonRename.UseVisualStyleBackColor = false;
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(8, 104);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(64, 23);
            this.buttonRemove.TabIndex = 2;
            this.buttonRemove.Text = "Remove...";
            this.buttonRemove.UseVisualStyleBackColor = false;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelActivityCycles
            // 
            this.labelActivityCycles.Location = new System.Drawing.Point(88, 24);
            this.labelActivityCycles.Name = "labelActivityCycles";
            this.labelActivityCycles.Size = new System.Drawing.Size(100, 16);
            this.labelActivityCycles.TabIndex = 2;
            this.labelActivityCycles.Text = "Activity cycles";
            // 
            // listBoxActivityCycles
            // 
            this.listBoxActivityCycles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxActivityCycles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxActivityCycles.Location = new System.Drawing.Point(88, 40);
            this.listBoxActivityCycles.Name = "listBoxActivityCycles";
            this.listBoxActivityCycles.Size = new System.Drawing.Size(152, 238);
            this.listBoxActivityCycles.Sorted = true;
            this.listBoxActivityCycles.TabIndex = 3;
            this.listBoxActivityCycles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxActivityCycles_DrawItem);
            this.listBoxActivityCycles.SelectedIndexChanged += new System.EventHandler(this.listBoxActivityCycles_SelectedIndexChanged);
            this.listBoxActivityCycles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxActivityCycles_MouseUp);
            // 
            // buttonUseAsDefault
            // 
            this.buttonUseAsDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonUseAsDefault.BackColor = System.Drawing.Color.Transparent;
            this.buttonUseAsDefault.Enabled = false;
            this.buttonUseAsDefault.Location = new System.Drawing.Point(88, 288);
            this.buttonUseAsDefault.Name = "buttonUseAsDefault";
            this.buttonUseAsDefault.Size = new System.Drawing.Size(152, 23);
            this.buttonUseAsDefault.TabIndex = 4;
            this.buttonUseAsDefault.Text = "Use as default";
            this.buttonUseAsDefault.UseVisualStyleBackColor = false;
            this.buttonUseAsDefault.Click += new System.EventHandler(this.buttonUseAsDefault_Click);
            // 
            // panelControls
            // 
            this.panelControls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelControls.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(212)), ((System.Byte)(255)));
            this.panelControls.BorderColor = System.Drawing.Color.Gray;
            this.panelControls.CaptionColorOne = System.Drawing.Color.White;
            this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
            this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
            this.panelControls.Controls.Add(this.checkBoxUpdateLocalCycles);
            this.panelControls.Controls.Add(this.buttonUseAsDefault);
            this.panelControls.Controls.Add(this.buttonRemove);
            this.panelControls.Controls.Add(this.groupBoxCycle);
            this.panelControls.Controls.Add(this.buttonNew);
            this.panelControls.Controls.Add(this.buttonRename);
            this.panelControls.Controls.Add(this.labelActivityCycles);
            this.panelControls.Controls.Add(this.listBoxActivityCycles);
            this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelControls.Location = new System.Drawing.Point(8, 31);
            this.panelControls.Name = "panelControls";
            this.panelControls.ShowCaption = false;
            this.panelControls.Size = new System.Drawing.Size(673, 352);
            this.panelControls.TabIndex = 1;
            // 
            // checkBoxUpdateLocalCycles
            // 
            this.checkBoxUpdateLocalCycles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxUpdateLocalCycles.Location = new System.Drawing.Point(88, 320);
            this.checkBoxUpdateLocalCycles.Name = "checkBoxUpdateLocalCycles";
            this.checkBoxUpdateLocalCycles.Size = new System.Drawing.Size(152, 16);
            this.checkBoxUpdateLocalCycles.TabIndex = 5;
            this.checkBoxUpdateLocalCycles.Text = "Update local cycles";
            this.checkBoxUpdateLocalCycles.CheckedChanged += new System.EventHandler(this.checkBoxUpdateLocalCycles_CheckedChanged);
            // 
            // tabControlMode
            // 
            this.tabControlMode.Controls.Add(this.tabPageDevelopment);
            this.tabControlMode.Controls.Add(this.tabPageProduction);
            this.tabControlMode.Location = new System.Drawing.Point(13, 11);
            this.tabControlMode.Name = "tabControlMode";
            this.tabControlMode.SelectedIndex = 0;
            this.tabControlMode.Size = new System.Drawing.Size(200, 24);
            this.tabControlMode.TabIndex = 6;
            this.tabControlMode.SelectedIndexChanged += new System.EventHandler(this.tabControlMode_SelectedIndexChanged);
            // 
            // tabPageDevelopment
            // 
            this.tabPageDevelopment.Location = new System.Drawing.Point(4, 22);
            this.tabPageDevelopment.Name = "tabPageDevelopment";
            this.tabPageDevelopment.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDevelopment.Size = new System.Drawing.Size(192, 0);
            this.tabPageDevelopment.TabIndex = 0;
            this.tabPageDevelopment.Text = "Development";
            this.tabPageDevelopment.UseVisualStyleBackColor = true;
            // 
            // tabPageProduction
            // 
            this.tabPageProduction.Location = new System.Drawing.Point(4, 22);
            this.tabPageProduction.Name = "tabPageProduction";
            this.tabPageProduction.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageProduction.Size = new System.Drawing.Size(192, 0);
            this.tabPageProduction.TabIndex = 1;
            this.tabPageProduction.Text = "Production";
            this.tabPageProduction.UseVisualStyleBackColor = true;
            // 
            // contextMenuActivityList
            // 
            this.contextMenuActivityList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cloneActivityCycleToolStripMenuItem});
            this.contextMenuActivityList.Name = "contextMenuActivityList";
            this.contextMenuActivityList.Size = new System.Drawing.Size(181, 26);
            // 
            // cloneActivityCycleToolStripMenuItem
            // 
            this.cloneActivityCycleToolStripMenuItem.Name = "cloneActivityCycleToolStripMenuItem";
            this.cloneActivityCycleToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.cloneActivityCycleToolStripMenuItem.Text = "Clone Activity Cycle";
            this.cloneActivityCycleToolStripMenuItem.Click += new System.EventHandler(this.CloneActivityCycle_Click);
            // 
            // ActivityForm
            // 
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.tabControlMode);
            this.Name = "ActivityForm";
            this.Size = new System.Drawing.Size(684, 392);
            this.groupBoxCycle.ResumeLayout(false);
            this.panelControls.ResumeLayout(false);
            this.tabControlMode.ResumeLayout(false);
            this.contextMenuActivityList.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Switches the mode. Index 0 drops every column past the first and shows development
        /// cycles. Index 1 adds the two 30-pixel flag columns, tagged 1 and 2 for DrawSubItem and
        /// MouseUp, and shows production cycles. Both branches refill the available activities and
        /// the cycle list, and then select the first cycle if there is one.
        /// </summary>
        private void tabControlMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (tabControlMode.SelectedIndex)
            {
                case 0:
                    while (this.listBoxActivitiesInCycle.Columns.Count > 1)
                        this.listBoxActivitiesInCycle.Columns.RemoveAt(1);

                    DevelopmentMode = true;
                    FillAvailableActivities(true);
                    FillActivityCycles();
                    if (listBoxActivityCycles.Items.Count > 0)
                        this.listBoxActivityCycles.SelectedIndex = 0;

                    buttonUseAsDefault.Visible = true;
                    break;

                case 1:
                    ColumnHeader header = new ColumnHeader("1");
                    header.Text = "1";
                    header.Tag = 1;
                    header.Width = 30;
                    this.listBoxActivitiesInCycle.Columns.Add(header);

                    header = new ColumnHeader("P");
                    header.Text = "P";
                    header.Tag = 2;
                    header.Width = 30;
                    this.listBoxActivitiesInCycle.Columns.Add(header);

                    DevelopmentMode = false;
                    FillAvailableActivities(false);
                    FillActivityCycles();
                    CheckColumns();
                    if (listBoxActivityCycles.Items.Count > 0)
                        this.listBoxActivityCycles.SelectedIndex = 0;
                    else
                    {
                        // With no production cycles, the selection handler is called directly so
                        // that the editing controls are hidden and CurrentCycle is cleared.
                        this.listBoxActivityCycles.SelectedIndex = -1;
                        listBoxActivityCycles_SelectedIndexChanged(null, null);
                    }

                    buttonUseAsDefault.Visible = false;
                    break;
            }
            
        } // tabControlMode_SelectedIndexChanged

        /// <summary>
        /// Makes the name column fill the client width. When the flag columns are present, it gets
        /// whatever is left after Columns[1] and Columns[2]. Example: a client width of 193 with
        /// two 30-pixel columns leaves 133.
        /// </summary>
        private void CheckColumns()
        {
            ListViewEx lv = this.listBoxActivitiesInCycle;

            int w = lv.ClientSize.Width;

            if (lv.Columns.Count == 1)
            {
                lv.Columns[0].Width = w;
            }
            else
            {
                lv.Columns[0].Width = w - (lv.Columns[1].Width + lv.Columns[2].Width);
            }
        } // CheckColumns


        /// <summary>
        /// Clones the selected cycle, gives the clone a new GUID, appends " - Copy" to its name and
        /// selects it. Example: "Drift A" becomes "Drift A - Copy". The clone keeps its list type,
        /// so it shows up in the current tab.
        /// </summary>
        private void CloneActivityCycle_Click(object sender, System.EventArgs e)
        {
            CycleInfo cyc = (CycleInfo)listBoxActivityCycles.SelectedItem;
            if (cyc == null)
                return;

            ActivityCycle activityCycle = cyc.Activities;
            activityCycle = (ActivityCycle)SyvoLia.Baseclasses.Cloner.Clone(activityCycle);
            activityCycle.GenerateNewGUID();
            activityCycle.Name = activityCycle.Name + " - Copy";

            listBoxActivityCycles.SelectedIndex = AddActivityCycle(activityCycle);
        } // CloneActivityCycle
	}
}
