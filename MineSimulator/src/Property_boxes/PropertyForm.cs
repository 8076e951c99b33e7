/*
 * Runs a modal property dialog for one or more selected locations or for one or more selected
 * sections. A constructor stores the model data, the tab list, the dirty callback and the
 * selection. PropertyForm_Load then builds the tab pages through Init and puts the selection's
 * name into textBoxName. When the selected tab has an activity cycle, the cycle is listed in a
 * right-hand panel. If that cycle has a loading/transport or shotcreting activity, a further panel
 * with their editors is shown, and the form widens or narrows by each panel's width. OK and Cancel
 * save through SaveData, which renames the selection, writes cement data, saves every dirty tab,
 * builds the DirtyTabs bit mask and invokes the callback. Copy and Paste move the first location
 * through the clipboard in binary form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MineSimulator.ActivityProperties;
using SimCore;
using C1.Win.C1Command;
using MineSimulator.Controls;

using SyvoLia.Baseclasses;
using SimDataStorage;
using C1.Win.C1Input;
using log4net;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace MineSimulator.Property_boxes
{
    public partial class PropertyForm : Form, IPropertyForm
    {
        /// <summary>
        /// Requested tab type. Before PropertyForm_Load finishes it is only stored; afterwards it
        /// is also applied to tabControlMain.
        /// </summary>
        private PropertyTabTypeEnum currentSelectedTab = PropertyTabTypeEnum.General;
        /// <summary>
        /// Bit mask read by callers. SaveData ORs in the PropertyType value of each dirty tab, and
        /// OK adds 512 when the name or shotcrete data changed. Activity edits assign 512 or 256
        /// outright instead of ORing.
        /// </summary>
        public int DirtyTabs=0;
        /// <summary>
        /// Filled by Init with one TabPage per entry of PropertyPages, in the same order, including
        /// pages currently removed from the tab control. Index i therefore names the same tab in
        /// both lists, and AlterOtherTab depends on that.
        /// </summary>
        private List<TabPage> PropertyTabs;
        private List<PropertyTab> PropertyPages;
        /// <summary>
        /// Invoked once by SaveData when at least one tab page was saved as dirty.
        /// </summary>
        protected DirtyDelegate DirtyCallback;

        /// <summary>
        /// Cycle currently listed. ShowActivityCycle compares it by reference and rebuilds the list
        /// only when a different object arrives.
        /// </summary>
        private ActivityCycle ShownActivityCycle;

        /// <summary>
        /// Only one of LocationList and SectionList is set, by the constructor used. That choice
        /// picks the branch taken in SaveData and PropertyForm_Load, and copy/paste work on
        /// LocationList[0].
        /// </summary>
        private List<LocationData> LocationList = null;
        private List<SectionData> SectionList = null;

        /// <summary>
        /// While false, ControlValueChanged ignores changes, so text written by LoadData does not
        /// count as a user edit.
        /// </summary>
        private bool EnableEvents = false;

        private bool dirtyFlag = false;

        // Color to use when the same property shall show more than one value. 
        public Color ColorDifferent = DataStorage.ColorDifferent;

        /// <summary>
        /// Data for loading the different pages
        /// </summary>
        protected ModelDataHolder ModelData = null;

        /// <summary>
        /// When true, PropertyForm_Load adds the "1" and "P" check-box columns to the activity
        /// list.
        /// </summary>
        private bool ShowActivityColumns = false;
        private bool ActivityListIsDevelopment = true;
        private List<PropertyTab> Tabs;
        /// <summary>
        /// Position of the loading/transport activity in the shown cycle, or -1 when there is none.
        /// ShotcreteActivityIndex works the same way, and together they decide which side editors
        /// are shown.
        /// </summary>
        private int LoadingTransportActivityIndex = -1;
        private int ShotcreteActivityIndex = -1;
        /// <summary>
        /// Set at the end of PropertyForm_Load. Until then, the CurrentSelectedTab setter does not
        /// touch the tab control.
        /// </summary>
        private bool LoadComplete = false;

        /// <summary>
        /// Empty constructor for designer
        /// </summary>
        public PropertyForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for location. Stores data used by the different tabs.
        /// </summary>
        /// <param name="modelData"></param>
        /// <param name="caption"></param>
        /// <param name="locList"></param>
        /// <param name="tabs"></param>
        public PropertyForm(ModelDataHolder modelData, string caption, List<LocationData> locList, List<PropertyTab> tabs, bool showActivityColumns, DirtyDelegate dirtyCallback)
        {
            // Moved up. If a selected location list is given all must be initialized to be made available 
            // before we call InitializeComponents().
            this.ModelData = modelData;
            this.ShowActivityColumns = showActivityColumns;
            this.Tabs = tabs;
            this.DirtyCallback = dirtyCallback;

            InitializeComponent();

            // Only fields are set here. Building the tabs and loading the name wait for
            // PropertyForm_Load.
            LocationList = locList;
            // Example: caption "Properties" with three locations gives the title "Properties (3
            // locations selected)".
            this.Text = string.Format("{0} ({1} locations selected)", caption, locList.Count);
        }

        /// <summary>
        /// Constructor for sections. Stores data used by the different tabs.
        /// </summary>
        /// <param name="modelData"></param>
        /// <param name="caption"></param>
        /// <param name="tabs"></param>
        public PropertyForm(ModelDataHolder modelData, string caption, List<SectionData> secList, List<PropertyTab> tabs, bool showActivityColumns, DirtyDelegate dirtyCallback)
        {
            // Moved up. If a selected section list is given all must be initialized to be made available 
            // before we call InitializeComponents().
            this.ModelData = modelData;
            this.ShowActivityColumns = showActivityColumns;
            this.Tabs = tabs;
            this.DirtyCallback = dirtyCallback;

            this.InitializeComponent();
            // Example: caption "Properties" with two sections gives "Properties (2 sections
            // selected)". SectionList is stored after the title because the title only needs the
            // count.
            this.Text = string.Format("{0} ({1} sections selected)", caption, secList.Count);
            this.SectionList = secList;
        }

        /// <summary>
        /// Wraps each PropertyTab in its own TabPage and sizes the dialog to the largest tab. It
        /// calls each tab's Initialize only after every page is wrapped, sized and linked back to
        /// this form. It runs from PropertyForm_Load.
        /// </summary>
        private void Init(List<PropertyTab> tabs)
        {
            // The Invalidated handler clears the per-item hover flags that
            // listBoxActivities_MouseMove sets.
            listBoxActivities.Invalidated += new InvalidateEventHandler(listBoxActivities_Invalidated);
            PropertyTabs = new List<TabPage>();
            PropertyPages = tabs;
            // Grows to the largest width and height over all tabs, so the client area can hold any
            // of them.
            Size maximumSize = Size.Empty;

            // Drops tabPage1 and tabPage2 before the real pages are added.
            tabControlMain.TabPages.Clear();

            TabPage actPage = null;
            int mask = 0;
            for (int i = 0; i < tabs.Count; i++)
            {
                if (maximumSize.Width < tabs[i].Width)
                {
                    maximumSize.Width = tabs[i].Width;
                }
                if (maximumSize.Height < tabs[i].Height)
                {
                    maximumSize.Height = tabs[i].Height;
                }

                // A tab with an empty Caption is labelled with its Name instead.
                if (tabs[i].Caption == "")
                {
                    actPage = new TabPage(tabs[i].Name);
                }
                else
                {
                    actPage = new TabPage(tabs[i].Caption);
                }
                actPage.Controls.Add(tabs[i]);
                // Gives the tab a reference to this form.
                tabs[i].PropertyForm = this;

                if (!tabs[i].Visible)
                {
                    if ((mask & (int)tabs[i].PropertyType) != 0)
                    {
                        tabs[i].Visible = true;
                    }

                    if (tabs[i].Visible && !tabs[i].Enabled)
                    {
                        tabs[i].Enabled = false;
                    }

                }

                // Every page is kept in PropertyTabs so indexes stay aligned with tabs. Only
                // visible ones enter the tab control; AlterOtherTab can insert the others later.
                PropertyTabs.Add(actPage);
                if (tabs[i].Visible)
                {
                    tabControlMain.TabPages.Add(actPage);
                }
            }

            // Example: largest tab 409x223 with both side panels hidden, a tab header 18 high,
            // bottom panel 29 and top panel 37 gives a client size of 409 x 307. Each visible side
            // panel adds its width.
            this.ClientSize = new Size(
                maximumSize.Width + (panelActivityCycle.Visible ? panelActivityCycle.Width : 0) + (panelActivityControls.Visible ? panelActivityControls.Width : 0),
                maximumSize.Height + this.tabControlMain.ItemSize.Height + panelBottom.Height + panelTop.Height);
            // Tabs narrower than the widest one are stretched, so every page fills the same width.
            for (int i = 0; i < tabs.Count; i++)
            {
                if (tabs[i].Width < maximumSize.Width)
                {
                    tabs[i].Width = maximumSize.Width;
                }
            }

            toolTip1.SetToolTip(textBoxName, "The name of the location/section");
            toolTip1.SetToolTip(buttonCopy, "Copy");
            toolTip1.SetToolTip(buttonPaste, "Paste");

            // Runs last, once every tab has its page, its final width and its PropertyForm
            // reference.
            for (int i = 0; i < tabs.Count; i++)
            {
                tabs[i].Initialize();
            }
        }
        /// <summary>
        /// Shows current activity cycle in panel and loading/transport values in earlier panel
        /// </summary>
        /// <param name="list"></param>
        public void ShowActivityCycle(ActivityCycle list)
        {
            // Passing the same cycle again does nothing at all. Both the list rebuild and the
            // side-pane update sit inside this check.
            if (!object.ReferenceEquals(ShownActivityCycle, list))
            {
            ShownActivityCycle = list;

            listBoxActivities.Items.Clear();
            // Reset before the scan, so a cycle without these activities leaves both at -1 and the
            // editors get hidden.
            LoadingTransportActivityIndex = -1;
            ShotcreteActivityIndex = -1;

            if (list != null)
            {
                labelActivityCycleCaption.Text = string.Format("Activity cycle ({0})", list.Name);
                ListViewItem item = null;
                ActivityListIsDevelopment = (list.ActivityListType == ActivityCycle.ActivityListTypeEnum.Development);
                for (int i = 0; i < list.Count; i++)
                {
                    // Each row holds the activity name plus two "Y" subitems for the optional "1"
                    // and "P" columns, which DrawSubItem paints as check boxes. The Tag wrapper is
                    // what every draw and mouse handler reads.
                    item = new ListViewItem(list[i].ActivityName);
                    item.SubItems.Add("Y");
                    item.SubItems.Add("Y");
                    item.Tag = new ActivityInfoForuGUI(list[i]);
                    listBoxActivities.Items.Add(item);
                        if(list[i].Type == ActivityTypeEnum.LoadingTransport)
                        {
                            // If several loading/transport activities exist, the last one wins and
                            // is the one loaded into the editor.
                            LoadingTransportActivityIndex = i;
                        activityControlLoadingTransport.LoadData(list, list[i], null, ModelData);
                    }
                        if (list[i].Type == ActivityTypeEnum.Shotcreting)
                        {
                            ShotcreteActivityIndex = i;
                            // Cement data is loaded only for section selections, and only from the
                            // first section.
                            if (SectionList != null)
                            {
                                this.shotcreteAmount1.LoadData(ModelData,SectionList[0].CementData);
                            }
                        }
                }
            }
            else
            {
                // A null cycle leaves the list empty with both indexes at -1, so the following
                // call hides the editors.
                labelActivityCycleCaption.Text = "Activity cycle";
                    
                }
                ShowHideActivityPane(LoadingTransportActivityIndex >= 0 , ShotcreteActivityIndex >= 0);
            }
        }

        /// <summary>
        /// Shows or hides the activity cycle panel and widens or narrows the form by the panel's
        /// width (199 as laid out). Showing is refused when the current tab has no activity cycle.
        /// The editor panel is then shown or hidden to match.
        /// </summary>
        public bool ActivityCycleVisible
        {
            get
            {
                return panelActivityCycle.Visible;
            }
            set
            {
                if (panelActivityCycle.Visible != value)
                {
                    if (value && CurrentSelectedTabControl.CurrentShownActivityCycle == null)
                    {
                        value = false;
                        return;
                    }
                    // The panel's visibility has to change first, because ShowHideActivityPane
                    // opens the editors only while ActivityCycleVisible is already true.
                    panelActivityCycle.Visible = value;
                    if (!value)
                    {
                        this.Width -= panelActivityCycle.Width;
                    }
                    else
                    {
                        this.Width += panelActivityCycle.Width;
                        panelActivityCycle.Invalidate(true);
                        panelActivityCycle.Update();
                        this.UpdateControls();
                    }

                    // When the cycle panel opens, the editors reappear only if the listed cycle
                    // has the matching activities. When it closes, they always close.
                    if (value)
                    {
                        ShowHideActivityPane(LoadingTransportActivityIndex >= 0, ShotcreteActivityIndex >= 0);
                    }
                    else
                    {
                        this.ShowHideActivityPane(false, false);
                    }
                }
            }
        }

        public PropertyTabTypeEnum CurrentSelectedTab
        {
            get
            {
                return this.currentSelectedTab;
            }
            set
            {
                if (LoadComplete)
                {
                    int i = 0;
                    // Linear search over the pages currently in the tab control. Each page's first
                    // control is the PropertyTab that Init placed there.
                    while (i < tabControlMain.TabPages.Count && ((PropertyTab)tabControlMain.TabPages[i].Controls[0]).PropertyType != value)
                        i++;
                    // A type whose page is hidden or absent leaves the selection unchanged, but
                    // the value is still stored below.
                    if (i < tabControlMain.TabPages.Count)
                        tabControlMain.SelectedIndex = i;
                }
                this.currentSelectedTab = value;
            }
        }

        /// <summary>
        /// Applies newState to every page whose PropertyType equals tabType. Show and Hide add or
        /// remove the TabPage held at the same index in PropertyTabs; the other states only set
        /// flags on the page itself.
        /// </summary>
        public void AlterOtherTab(PropertyTabTypeEnum tabType, TabStateEnum newState)
        {
            for (int i = 0; i < PropertyPages.Count; i++)
            {
                if (PropertyPages[i].PropertyType == tabType)
                {
                    switch (newState)
                    {
                        case TabStateEnum.SetDirty:
                            PropertyPages[i].Dirty = true;
                            break;
                        case TabStateEnum.Show:
                            if (PropertyTabs.Count > i)
                            {
                                if (tabControlMain.TabPages.Contains(PropertyTabs[i]))
                                {
                                    // The page is already shown, so the loop goes on to the next
                                    // page.
                                    continue;
                                }

                                // Reinserts the page right after its previous neighbour, or else
                                // where its next neighbour is, or else at its original index.
                                // Example with pages A, B, C and B hidden: showing B finds A at 0
                                // and inserts at 1. If A is hidden too, B takes C's index 0.
                                int index = i;
                                if (i > 0)
                                {
                                    index = tabControlMain.TabPages.IndexOf(PropertyTabs[i - 1]);
                                }
                                if (index < 0)
                                {
                                    if (i < PropertyTabs.Count - 1)
                                    {
                                        index = tabControlMain.TabPages.IndexOf(PropertyTabs[i + 1]);
                                    }
                                } 
                                else
                                {
                                    index++;
                                }
                                if (index < 0)
                                {
                                    index = i;
                                }
                                tabControlMain.TabPages.Insert(index, PropertyTabs[i]);
                                // The visible flag is kept in step with membership in the tab
                                // control.
                                PropertyPages[i].Visible = true;
                            }
                            else
                            {
                                // The TabPage only exists after Init, so before that just the flag
                                // is set.
                                PropertyPages[i].Visible = true;
                            }
                            break;
                        case TabStateEnum.Hide:
                            PropertyPages[i].Visible = false;
                            // Removal from the tab control keeps the TabPage in PropertyTabs, so a
                            // later Show can reinsert it.
                            if (PropertyTabs.Count > i && tabControlMain.TabPages.Contains(PropertyTabs[i]))
                            {
                                tabControlMain.TabPages.Remove(PropertyTabs[i]);
                            }
                            break;
                        case TabStateEnum.Enable:
                            PropertyPages[i].Enabled = true;
                            break;
                        case TabStateEnum.Disable:
                            PropertyPages[i].Enabled = false;
                            break;
                        case TabStateEnum.OreRockNonExisting:
                        // Both ore/rock states are handed to the page to interpret.
                        case TabStateEnum.OreRockExist:
                            PropertyPages[i].SetTabState(newState);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Forces an immediate repaint of the OK/Cancel panel after the form width changes.
        /// </summary>
        private void UpdateControls()
        {
            panelBottom.Invalidate(true);
            panelBottom.Update();
        }

        /// <summary>
        /// Validates and applies the dialog's changes and returns false with a message in error on
        /// any problem. Location or section renaming and cement data come first. Every dirty tab is
        /// then saved, and DirtyCallback runs if any tab was dirty.
        /// </summary>
        private bool SaveData(out string error)
        {
            error = "";
            string actError = "";
            bool anyDirty = false;

            // Support for location array. Variable to perform calculations on
            List<LocationData> locationDataList;

            if (LocationList != null)
            {
                locationDataList = new List<LocationData>();
                // The working list is a clone of the first item followed by every original.
                // Example: three locations give four entries, with the clone at index 0.
                locationDataList.AddRange(LocationList.GetRange(0, LocationList.Count));
                locationDataList.Insert(0, (LocationData)LocationList[0].Clone());

                LocationData LocData = null;
                try
                {
                    string locationName = "";
                    // A non-null Tag on textBoxName means the name was edited or pasted. Without
                    // it, names are left untouched.
                    if (this.textBoxName.Tag != null)
                    {
                        // The name is validated once before any item is renamed. A failure is
                        // thrown and turned into the error text below.
                        if (!CHelper.Instance.CheckString(this.textBoxName.Text))
                        {
                            throw new Exception("Location name is invalid!");
                        }
                        locationName = this.textBoxName.Text;
                    }

                    for (int id = 0; id < locationDataList.Count; id++)
                    {
                        LocData = locationDataList[id];

                        if (this.textBoxName.Tag != null)
                        {
                            // With one location, the clone and the original both get the plain
                            // name. Example with three locations and name "Ramp": the clone gets
                            // "Ramp-0" and the originals get "Ramp-1" to "Ramp-3".
                            if (LocationList.Count == 1)
                            {
                                LocData.Name = locationName;
                            }
                            else
                            {
                                LocData.Name = string.Format("{0}-{1}", locationName, id);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Returns before any tab is saved, so nothing further is written.
                    error = (ex.Message);
                    return false;
                }
            }
            else if (SectionList != null)
            {
                List<SectionData> SectionDataList;
                SectionDataList = new List<SectionData>();
                SectionDataList.AddRange(SectionList.GetRange(0, SectionList.Count));
                // Same layout as for locations: a clone of the first section, then all originals.
                SectionDataList.Insert(0, (SectionData)this.SectionList[0].Clone());

                CementInfo[] CementDataToSet = null;
                bool updateCementData = false;
                // Shotcrete values are saved only when the cycle has a shotcreting activity and
                // the editor changed. If that save fails, the method returns at once with the
                // editor's message.
                if (ShotcreteActivityIndex >= 0 && this.shotcreteAmount1.Dirty)
                {
                    updateCementData = true;
                    bool worked = this.shotcreteAmount1.SaveData(out CementDataToSet, out error);
                    if (!worked)
                    {
                        return false;
                    }
                }
                SectionData SecData = null;

                try
                {
                    string sectionName = "";
                    if (this.textBoxName.Tag != null)
                    {
                        if (!CHelper.Instance.CheckString(this.textBoxName.Text))
                        {
                            throw new Exception("Section name is invalid!");
                        }
                        sectionName = this.textBoxName.Text;
                    }

                    for (int id = 0; id < SectionDataList.Count; id++)
                    {
                        SecData = SectionDataList[id];
                        if (this.textBoxName.Tag != null)
                        {
                            if (SectionList.Count == 1)
                            {
                                SecData.Name = sectionName;
                            }
                            else 
                            {
                                SecData.Name = string.Format("{0}-{1}", sectionName, id);
                            }
                        }

                        // A null result is assigned as is. Otherwise each section receives its own
                        // cloned array, so sections do not share one instance.
                        if (updateCementData)
                        {
                            if (CementDataToSet == null)
                            {
                                SecData.CementData = CementDataToSet;
                            }
                            else
                            {
                                SecData.CementData = (CementInfo[])SyvoLia.Baseclasses.Cloner.Clone(CementDataToSet);
                            }
                        }                        
                    }
                }
                catch (Exception ex)
                {
                    error = (ex.Message);
                    return false;
                }
            }
            // Every dirty tab is saved even after an earlier one fails. Messages are appended, and
            // the tab's type bit is set whether or not its save worked.
            for (int i = 0; i < PropertyPages.Count; i++)
            {
                if (PropertyPages[i].Dirty)
                {
                    if (!PropertyPages[i].SaveData(out actError))
                    {
                        error += actError;
                    }
                    DirtyTabs |= (int)PropertyPages[i].PropertyType;
                    anyDirty = true;
                }
            }

            if (anyDirty)
            {
                DirtyCallback.Invoke();
            }

            // Success means only that no step produced any error text.
            if (error=="")
            {
                return true;
            }
            else 
            {
                return false;
            }
        }

        /// <summary>
        /// A single column takes the whole client width. Otherwise column 0 gets what columns 1 and
        /// 2 leave. Example: client width 183 with two 30-wide columns gives column 0 a width of
        /// 123.
        /// </summary>
        private void CheckColumns()
        {
            int width = listBoxActivities.ClientSize.Width;
            if (listBoxActivities.Columns.Count == 1)
            {
                listBoxActivities.Columns[0].Width = width;
            }
            else
            {
                listBoxActivities.Columns[0].Width = width - (listBoxActivities.Columns[1].Width+listBoxActivities.Columns[2].Width);
            }
        }

        /// <summary>
        /// Shows the name of the selected locations. If any name differs from the first one, the
        /// box gets ColorDifferent and keeps the first name as its text. Example: "A", "A", "B"
        /// shows "A" on ColorDifferent.
        /// </summary>
        private void LoadData(List<LocationData> locList, bool paste)
        {
            LocationData prevLoc = null;
            LocationData actLoc = null;
            EnableEvents = false;
            for (int i = 0; i < locList.Count; i++)
            {
                actLoc = locList[i];
                if ((prevLoc != null) && (prevLoc.Name != actLoc.Name))
                {
                    textBoxName.BackColor = ColorDifferent;
                }
                else
                {
                    textBoxName.Text = actLoc.Name;
                }
                if (i == 0)
                {
                    // prevLoc is set only once, so every later item is compared with the first,
                    // not with its neighbour.
                    prevLoc = actLoc;
                }
            }
            // Afterwards the form is marked clean, events are re-enabled and edit markers in the
            // top panel are cleared. A later SaveData therefore renames nothing unless the user
            // edits the name.
            Dirty = false;
            EnableEvents = true;
            this.ResetTAG(this.panelTop.Controls);
        }

        private void LoadData(List<SectionData> secList, bool paste)
        {
            SectionData prevSec = null;
            SectionData actSec = null;
            EnableEvents = false;

            for (int i = 0; i < secList.Count; i++)
            {
                actSec = secList[i];
                if ((prevSec != null) && (prevSec.Name != actSec.Name))
                {
                    this.textBoxName.BackColor = ColorDifferent;
                }
                else
                {
                    this.textBoxName.Text = actSec.Name;
                }
                if (i == 0)
                {
                    prevSec = actSec;
                }
            }
            Dirty = false;
            EnableEvents = true;
            this.ResetTAG(this.panelTop.Controls);
        }

        /// <summary>
        /// Walks the control tree recursively and clears Tag only on leaf controls. Containers keep
        /// theirs.
        /// </summary>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            foreach (Control c in ctr)
            {
                if (c.Controls.Count > 0)
                {
                    this.ResetTAG(c.Controls);
                }
                else
                {
                    c.Tag = null;
                }
            }
        }
      

        /// <summary>
        /// Applies a pasted location by loading a clone of the first selected location that carries
        /// the pasted name. It then marks the name as edited and the form as dirty, so SaveData
        /// will write it.
        /// </summary>
        private void Paste(object dataObject)
        {
            LocationData pasted = (LocationData) dataObject;
            LocationData ld = (LocationData)LocationList[0].Clone();
            ld.Name = pasted.Name;
            List<LocationData> list = new List<LocationData>();
            list.Add(ld);
            LoadData(list, true);
            // Set after LoadData, because LoadData's ResetTAG would otherwise clear it.
            textBoxName.Tag = 1;
            Dirty = true;
        }

        /// <summary>
        /// Reads a binary-serialized object from the clipboard format named by clipBoard and hands
        /// it first to this form and then to every tab page.
        /// </summary>
        private void Paste(string clipBoard)
        {
            if (Clipboard.ContainsData(clipBoard))
            {
                byte[] arr = (byte[])Clipboard.GetData(clipBoard);
                if (arr != null)
                {
                    Object obj = null;
                    MemoryStream ms = null;
                    BinaryFormatter bf = new BinaryFormatter();
                    // Deserialization uses SimBasics.OwnTypesDeserializationBinder, which is also
                    // registered with Framework.Serialization.Binder for the duration and restored
                    // just after.
                    bf.Binder = new SimBasics.OwnTypesDeserializationBinder();
                    Framework.Serialization.Binder.SetBinders(null, bf.Binder);
                    try
                    {
                        ms = new MemoryStream(arr);
                        obj = bf.Deserialize(ms);
                        ms.Close();
                    }
                    catch (Exception)
                    {
                        // A failed read is swallowed, leaving obj null before it is passed on.
                        if (ms != null && ms.CanRead)
                            ms.Close();
                    }
                    Framework.Serialization.Binder.RestorePreviousBinder();

                    bf = null;
                    Paste(obj);
                    for (int i = 0; i < PropertyPages.Count; i++)
                    {
                        PropertyPages[i].Paste(obj);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the loading/transport edit on the selected tab and copies the modified activity
        /// into both the list item's wrapper and the shown cycle. This keeps the list, the cycle
        /// and the tab's per-activity dirty flags in step.
        /// </summary>
        private void SetModifiedForLoadingAndTransport()
        {
            TabPage activePage = tabControlMain.TabPages[tabControlMain.SelectedIndex];
            PropertyTab propertyTab = (PropertyTab)activePage.Controls[0];
            propertyTab.Dirty = true;
            ActivityInfoForuGUI ai = null;
            ai = (ActivityInfoForuGUI)listBoxActivities.Items[this.LoadingTransportActivityIndex].Tag;
            propertyTab.ActivityDirtyFlags[LoadingTransportActivityIndex] = true;
            ai.Activity = activityControlLoadingTransport.ModifiedActivity;
            this.ShownActivityCycle[this.LoadingTransportActivityIndex] = ai.Activity;
            // DirtyTabs becomes exactly 256, replacing any bits already set.
            this.DirtyTabs = 256;
        }

        /// <param name="showLT">True if LoadingTransport activties exists, otherwise false</param>
        private void ShowHideActivityPane(bool showLT, bool showShotcrete)
        {
            // The pane is wanted when either editor has something to show.
            bool doShow = showLT ? true : showShotcrete;
            // Hiding narrows the form by the pane's width (352 as laid out).
            if (panelActivityControls.Visible && !doShow)
            {
                panelActivityControls.Visible = false;

                this.Width = this.Width - panelActivityControls.Width;
            }
            else if (!panelActivityControls.Visible)
            {
                if (doShow)
                {
                    // The pane opens only beside a visible activity cycle panel. Otherwise it
                    // stays hidden even when editors are wanted.
                    if (ActivityCycleVisible)
                    {
                        this.Width = this.Width + panelActivityControls.Width;
                        panelActivityControls.Visible = true;

                        panelActivityControls.Invalidate(true);
                        panelActivityControls.Update();
                        this.UpdateControls();
                    }
                }
            }

            this.activityControlLoadingTransport.Visible = showLT;
            this.shotcreteAmount1.Visible = showShotcrete;

            // The loading/transport editor gets the pane height minus the shotcrete editor when
            // that is shown. Example: 286 − 102 = 184.
            this.activityControlLoadingTransport.MaximumHeightOnLoadingTransportPanel = this.panelActivityControls.ClientSize.Height 
                                                                                       - (showShotcrete? this.shotcreteAmount1.Height : 0);
        }

        #region ##### Properties #####

        #region ##### Dirty #####

        /// <summary>
        /// Also true when the shotcrete editor reports changes, even if dirtyFlag is false. Setting
        /// it changes only dirtyFlag.
        /// </summary>
        private bool Dirty
        {
            get { return dirtyFlag || ((this.shotcreteAmount1 != null) && this.shotcreteAmount1.Dirty); }
            set { dirtyFlag = value; }
        }

        #endregion

        /// <summary>
        /// Null when no tab is selected. Otherwise it is the PropertyTab that Init placed as the
        /// page's first control.
        /// </summary>
        private PropertyTab CurrentSelectedTabControl
        {
            get
            {
                if (this.tabControlMain.SelectedIndex >= 0)
                {
                    return (PropertyTab)this.tabControlMain.SelectedTab.Controls[0];
                }
                return null;
            }
        }
        #endregion

        #region ### Event handlers ###

        #region ##### Button handling #####
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string errorMessage = "";
            if (!SaveData(out errorMessage))
            {
                MessageBox.Show(this, string.Format("Error in values:{0}.", errorMessage),
                        "Section error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // buttonOK carries DialogResult.OK, so resetting to None keeps the dialog open
                // after a failed save.
                DialogResult = System.Windows.Forms.DialogResult.None;
            }
            if (Dirty)
            {
                // Bit 512 tells the caller that the name or shotcrete data changed.
                DirtyTabs |= 512;
            }
            // Records the last selected tab type so the caller can read it. Since LoadComplete is
            // true, the setter also reselects that same page.
            CurrentSelectedTab = ((PropertyTab)tabControlMain.TabPages[tabControlMain.SelectedIndex].Controls[0]).PropertyType;
        }
        #endregion

        /// <summary>
        /// Lists the newly selected tab's activity cycle. The cycle panel closes when that tab has
        /// none and opens when it has one.
        /// </summary>
        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabControlMain.SelectedIndex >= 0)
            {
                TabPage selectedPage = this.tabControlMain.TabPages[this.tabControlMain.SelectedIndex];
                ActivityCycle acycle = ((PropertyTab)selectedPage.Controls[0]).CurrentShownActivityCycle;
                if (panelActivityCycle.Visible)
                {
                    ShowActivityCycle(acycle);

                    if (acycle == null)
                    {
                        this.ActivityCycleVisible = false;
                        return;
                    }
                }

                else if (acycle != null)
                {
                    ShowActivityCycle(acycle);
                    this.ActivityCycleVisible = true;
                }
            }
        }

        /// <summary>
        /// Asks whether to save when any tab or the form itself is dirty. Yes saves and stays open
        /// if saving fails. Cancel keeps the dialog open. No closes with the Cancel result and
        /// discards the edits.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            bool anyDirty = false;

            for (int i = 0; i < this.PropertyPages.Count; i++)
            {
                if (this.PropertyPages[i].Dirty)
                {
                    anyDirty = true;
                }
            }

            if (anyDirty || Dirty)
            {

                DialogResult result = MessageBox.Show(this, MineSim.General_SaveDataQuery_Text, MineSim.General_SaveDataQuery_Caption_Text,
                                     MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                switch (result)
                {
                    case DialogResult.Yes:
                        string errorMessage = "";
                        bool saveWorked = this.SaveData(out errorMessage);
                        if (!saveWorked)
                        {
                            MessageBox.Show(this, string.Format("Error in values:{0}.", errorMessage),
                                    "Section error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            DialogResult = System.Windows.Forms.DialogResult.None;
                        }
                        break;
                    case DialogResult.Cancel:
                        DialogResult = System.Windows.Forms.DialogResult.None;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Shows a message box owned by a temporary 1x1 form that is made topmost and focused, so
        /// the box appears above other windows.
        /// </summary>
        private DialogResult Show(String message, String title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Form topmost_form = new Form();

            // Make it as small as possible.
            topmost_form.Size = new Size(1, 1);
            topmost_form.StartPosition = FormStartPosition.Manual;
            Rectangle rect = SystemInformation.VirtualScreen;
            // The helper form is placed from the virtual screen's Bottom and Right values plus 10.
            topmost_form.Location = new Point(rect.Bottom + 10, rect.Right + 10);
            topmost_form.Show();

            // Make sure it is still on top and has the focus.
            topmost_form.Focus();
            topmost_form.BringToFront();
            topmost_form.TopMost = true;

            // Display the MessageBox as a topmost window.
            DialogResult result = MessageBox.Show(topmost_form, message, title, buttons, icon);

            // The helper form lives only while the box is open.
            topmost_form.Dispose();

            return result;
        }

        /// <summary>
        /// Opens the activity editor for the selected row. On OK with changes, it replaces the
        /// activity in the selected tab's cycle, flags it dirty and reloads the loading/transport
        /// editor when that activity changed.
        /// </summary>
        private void listBoxActivities_DoubleClick(object sender, EventArgs e)
        {
            if (listBoxActivities.SelectedIndices.Count > 0)
            {
                ActivityInfoForuGUI info = (ActivityInfoForuGUI)listBoxActivities.SelectedItems[0].Tag;
                ActivityPropertiesForm frm = new ActivityPropertiesForm(this, this.ShownActivityCycle, info.Activity, 
                                                                        this.LocationList != null ? this.LocationList[0] : null, 
                                                                        false, ModelData);
                frm.RoundedCorners = DataStorage.Instance.RoundedCorners;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    if (frm.Dirty)
                    {
                        TabPage activePage = tabControlMain.TabPages[tabControlMain.SelectedIndex];
                        PropertyTab propertyTab = (PropertyTab)activePage.Controls[0];
                        ActivityCycle activityCycle = propertyTab.CurrentShownActivityCycle;
                        for (int i = 0; i < activityCycle.Count; i++)
                        {
                            // The activity is found by reference, so the match works only while
                            // the row's wrapper still holds the object stored in the cycle.
                            if (activityCycle[i] == info.Activity)
                            {
                                activityCycle[i] = frm.ModifiedActivity;
                                propertyTab.ActivityDirtyFlags[i] = true;
                                propertyTab.Dirty = true;
                                break;
                            }
                        }
                        // The row's wrapper is updated so the next repaint draws the new values.
                        info.Activity = frm.ModifiedActivity;
                        if (info.Activity.Type == ActivityTypeEnum.LoadingTransport)
                        {
							activityControlLoadingTransport.LoadData(ShownActivityCycle, info.Activity,
                                                                     null, ModelData);
                        }
                        // DirtyTabs becomes exactly 512.
                        DirtyTabs = 512;
                    }
                }
            }
        }

        /// <summary>
        /// Owner-draws each cell. Negative numbers in the extra columns are drawn in red. Rows with
        /// a local amount per turn get a green background. The "1" and "P" columns show check
        /// boxes, and the name column gets a mode icon, an optional note about interval or chance,
        /// and brown text when no vehicles are needed.
        /// </summary>
        private void listBoxActivities_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            using (StringFormat stringFormat = new StringFormat())
            {
                switch (e.Header.TextAlign)
                {
                    case HorizontalAlignment.Center:
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                    case HorizontalAlignment.Right:
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                    case HorizontalAlignment.Left:
                        break;
                    default:
                        break;
                }
                ActivityInfoForuGUI info = (ActivityInfoForuGUI)e.Item.Tag;
                double val;
                if (e.ColumnIndex > 0)
                {
                    // Only cells right of the name are tested. The "Y" text does not parse, so
                    // those cells fall through to the check-box drawing.
                    if (double.TryParse(e.SubItem.Text, System.Globalization.NumberStyles.Currency, System.Globalization.NumberFormatInfo.CurrentInfo, out val))
                    {
                        if (val < 0.0)
                        {
                            if ((e.ItemState & ListViewItemStates.Selected) == 0)
                            {
                                e.DrawBackground();
                            }
                            e.Graphics.DrawString(e.SubItem.Text, listBoxActivities.Font, Brushes.Red, e.Bounds, stringFormat);
                            return;
                        }
                    }
                }

                if (info.Activity.AmountPerTurnInPercent != null)
                {
                    // The list's BackColor is swapped to LightGreen just for DrawBackground and
                    // restored at once. The green matches labelColor's legend.
                    Color backColor = listBoxActivities.BackColor;
                    listBoxActivities.BackColor = Color.LightGreen;
                    e.DrawBackground();
                    listBoxActivities.BackColor = backColor;
                }
                // Only the columns added in PropertyForm_Load carry a Tag. The 12-pixel box is
                // centred when the cell is wider than 12. Example: left 123, width 30 gives offset
                // 123 + 15 − 6 = 132.
                if (e.Header.Tag != null)
                {
                    int id = (int)e.Header.Tag;
                    int offset = e.Bounds.Left;
                    if (e.Bounds.Width > 12)
                    {
                        offset = e.Bounds.Left + (e.Bounds.Width / 2) - 6;
                    }

                    switch (id)
                    {
                        case 1:
                            ControlPaint.DrawCheckBox(e.Graphics, offset, e.Bounds.Top + 1, 12, 12, info.Activity.ShallBePerformedAtPrimaryLocation ? ButtonState.Checked : ButtonState.Normal);
                            break;
                        case 2:
                            ControlPaint.DrawCheckBox(e.Graphics, offset, e.Bounds.Top + 1, 12, 12, info.Activity.CanRunInParallel ? ButtonState.Checked : ButtonState.Normal);
                            break;
                        default:
                            break;
                    }
                    return;
                }

                Rectangle r = e.Bounds;
                SolidBrush textColor = new SolidBrush(listBoxActivities.ForeColor);
                string percentage = null;
                if (e.ColumnIndex == 0)
                {
                    // The index picks an image in imageListModes, and -1 draws no icon.
                    int iconIndex = -1;
                    switch (info.Activity.IntervalType)
                    {
                        case SyvoLia.Baseclasses.Activity.IntervalTypeEnum.EveryNRound:
                            iconIndex = 0;
                            if (info.Activity.Interval > 1)
                            {
                                percentage = string.Format("(every {0} round)", info.Activity.Interval);
                            }
                            break;
                        case SyvoLia.Baseclasses.Activity.IntervalTypeEnum.SpecificChans_100:
                            if (info.Activity.Chans2PerformActivity == 100)
                            {
                                iconIndex = 0;
                            }
                            else
                            {
                                iconIndex = 1;
                            }
                            break;
                        // Example: Random_100 with Interval 3 and a 40 chance gives icon 2 and the
                        // note "(40%) (every 3 round)". With a chance of 100 and Interval 1, icon
                        // 0 is used with no note.
                        case SyvoLia.Baseclasses.Activity.IntervalTypeEnum.Random_100:
                            if (info.Activity.Interval == 1)
                            {
                                if (info.Activity.Chans2PerformActivity == 100)
                                {
                                    iconIndex = 0;
                                }
                                else
                                {
                                    iconIndex = 2;
                                    percentage = string.Format("({0}%)", info.Activity.Chans2PerformActivity);
                                }
                            }
                            else
                            {
                                if (info.Activity.Chans2PerformActivity == 100)
                                {
                                    iconIndex = 1;
                                }
                                else
                                {
                                    iconIndex = 2;
                                    percentage = string.Format("({0}%)", info.Activity.Chans2PerformActivity);
                                }
                            }
                            if (info.Activity.Interval > 1)
                            {
                                if (percentage != null)
                                {
                                    percentage = percentage + " " + string.Format("(every {0} round)", info.Activity.Interval);
                                }
                                else
                                {
                                    percentage = string.Format("(every {0} round)", info.Activity.Interval);
                                }
                            }
                            break;
                        case SyvoLia.Baseclasses.Activity.IntervalTypeEnum.Continuous:
                            iconIndex = 3;
                            break;
                        case SyvoLia.Baseclasses.Activity.IntervalTypeEnum.ContinuousWithPercentage:
                            iconIndex = 3;
                            if (info.Activity.Chans2PerformActivity < 100)
                            {
                                percentage = string.Format("({0}%)", info.Activity.Chans2PerformActivity);
                            }
                            break;
                        default:
                            break;
                    }
                    // When an icon is drawn, the text rectangle moves 16 pixels right to clear it.
                    if (iconIndex >= 0)
                    {
                        e.Graphics.DrawImage(this.imageListModes.Images[iconIndex], e.Bounds.Location);
                        r.Width -= 16;
                        r.Location = new Point(r.Left + 16, r.Top);
                    }
                    if (!info.Activity.AreVehiclesNeeded)
                    {
                        textColor = new SolidBrush(Color.Brown);
                    }
                }
                // Selected rows use the system highlight text colour and ignore the brown colour.
                if (e.Item.Selected)
                {
                    e.Graphics.DrawString(e.SubItem.Text + (percentage != null ? "  " + percentage : null),
                    listBoxActivities.Font, SystemBrushes.HighlightText, r, stringFormat);
                }
                else
                {
                    e.Graphics.DrawString(e.SubItem.Text + (percentage != null ? "  " + percentage : null),
                         listBoxActivities.Font, textColor, r, stringFormat);
                }
            }
        }

        /// <summary>
        /// Clears every row's hover flag whenever the list is invalidated, so MouseMove repaints a
        /// row again on its next hover.
        /// </summary>
        private void listBoxActivities_Invalidated(object sender, InvalidateEventArgs e)
        {
            foreach (ListViewItem item in listBoxActivities.Items)
            {
                if (item == null)
                {
                    return;
                }
                ((ActivityInfoForuGUI)item.Tag).Extra = false;
            }
        }

        /// <summary>
        /// Repaints a row the first time the mouse moves over it after an invalidation. The flag is
        /// set after Invalidate because the Invalidated handler clears every flag.
        /// </summary>
        private void listBoxActivities_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem item=listBoxActivities.GetItemAt(e.X, e.Y);
            if (item != null && !((ActivityInfoForuGUI)item.Tag).Extra)
            {
                listBoxActivities.Invalidate(item.Bounds);
                ((ActivityInfoForuGUI)item.Tag).Extra = true;
            }
        }

        /// <summary>
        /// Finds the clicked column by adding column widths from the left edge. Clicking column 1
        /// or 2 toggles the primary-location or parallel flag on the activity. Example: widths 123,
        /// 30, 30 and x = 140 give column 1.
        /// </summary>
        private void listBoxActivities_MouseUp(object sender, MouseEventArgs e)
        {
            ListViewItem item=listBoxActivities.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                int offsetX = 0;
                int i;
                for (i = 0; i < listBoxActivities.Columns.Count; i++)
                {
                    if (e.X >= offsetX && e.X <= offsetX + listBoxActivities.Columns[i].Width)
                    {
                        break;
                    }
                    offsetX += listBoxActivities.Columns[i].Width;
                }
                ActivityInfoForuGUI info = (ActivityInfoForuGUI)item.Tag;
                bool updateList = false;
                // Column 0, or an x beyond every column (i equal to the column count), changes
                // nothing.
                switch (i)
                {
                    case 1:
                        info.Activity.ShallBePerformedAtPrimaryLocation = !info.Activity.ShallBePerformedAtPrimaryLocation;
                        updateList = true;
                        break;
                    case 2:
                        info.Activity.CanRunInParallel = !info.Activity.CanRunInParallel;
                        updateList = true;
                        break;
                    default:
                        break;
                }
                if (updateList)
                {
                    listBoxActivities.Invalidate();

                    // The toggle changes the activity object in place. This block only flags its
                    // position in the selected tab's cycle as dirty.
                    TabPage activePage = tabControlMain.TabPages[tabControlMain.SelectedIndex];
                    PropertyTab propertyTab = (PropertyTab)activePage.Controls[0];
                    ActivityCycle activityCycle = propertyTab.CurrentShownActivityCycle;
                    for (i = 0; i < activityCycle.Count; i++)
                    {
                        if (activityCycle[i] == info.Activity)
                        {
                            propertyTab.ActivityDirtyFlags[i] = true;
                            propertyTab.Dirty = true;
                            break;
                        }
                    }
                    this.DirtyTabs = 512;
                }
            }
        }

        /// <summary>
        /// Wired to textBoxName. A Tag of 1 marks the control as edited, which SaveData checks
        /// before renaming.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                Dirty = true;
            }
        }

        /// <summary>
        /// Copies the location node to an internal clipboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCopy_Click(object sender, EventArgs e)
        {
            // Copying is refused while the name or shotcrete data has unsaved changes.
            if (Dirty)
            {
                MessageBox.Show("The copy function is only working on saved data. Reopen this dialog and click this button again!");
                return;
            }

            MemoryStream ms = null;
            BinaryFormatter bf = new BinaryFormatter();
            try
            {
                byte[] arr = null;
                ms = new MemoryStream();
                // The first selected location is serialized, and its buffer is placed on the
                // clipboard under "Location", the format buttonPaste_Click reads.
                bf.Serialize(ms, this.LocationList[0]);
                arr = ms.GetBuffer();
                ms.Close();
                Clipboard.SetData("Location", arr);
            }
            catch (Exception)
            {
                // Any failure is swallowed, and the clipboard keeps its earlier content.
                if (ms != null && ms.CanRead)
                    ms.Close();
            }

        }
        #region ##### Global Activity menu handling #####

        private void buttonPaste_Click(object sender, EventArgs e)
        {
            Paste("Location");
        }

        #endregion
        #endregion

        /// <summary>
        /// Each change in the loading/transport editor is saved into its modified activity straight
        /// away, then pushed into the list and cycle. The error text is not used.
        /// </summary>
        private void activityControlLoadingTransport_DirtyChanged()
        {

            string errorText;
            activityControlLoadingTransport.SaveData(null, out errorText);
            SetModifiedForLoadingAndTransport();
        }

        /// <summary>
        /// Builds the tabs and optional columns, fits the name column and loads the name. Only
        /// after LoadComplete is set can a requested tab be selected.
        /// </summary>
        private void PropertyForm_Load(object sender, EventArgs e)
        {
            Init(this.Tabs);
            if (ShowActivityColumns)
            {
                ColumnHeader actColumn = new ColumnHeader("1");
                actColumn.Text = "1";
                actColumn.Tag = 1;
                actColumn.Width = 30;
                listBoxActivities.Columns.Add(actColumn);
                actColumn = new ColumnHeader("P");
                actColumn.Text = "P";
                actColumn.Tag = 2;
                actColumn.Width = 30;
                listBoxActivities.Columns.Add(actColumn);
            }
            CheckColumns();
            if (LocationList != null)
            {
                LoadData(LocationList, false);
            }
            else
            {
                LoadData(SectionList, false);
            }
            LoadComplete = true;
            // Reapplies a tab requested before loading. General is the default, so it needs no
            // reselection.
            if (currentSelectedTab != PropertyTabTypeEnum.General)
            {
                CurrentSelectedTab = currentSelectedTab;
            }
        }

        /// <summary>
        /// Uses the same height rule as ShowHideActivityPane, based on the shotcrete editor's
        /// current visibility.
        /// </summary>
        private void activityControlLoadingTransport_Resize(object sender, EventArgs e)
        {
            this.activityControlLoadingTransport.MaximumHeightOnLoadingTransportPanel = this.panelActivityControls.ClientSize.Height - (this.shotcreteAmount1.Visible ? this.shotcreteAmount1.Height : 0);
        }
    }
}
