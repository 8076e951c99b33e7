/*
 * Shows and edits a grid of dependencies for one or more objects: either each object's
 * DependentMasters or its DependentSlaves, chosen by the list type passed to the constructor. On
 * Load the page builds combo maps whose keys are a name, an 'S' or 'L' marker and an ID. It then
 * fills the grid from the first object and tints the grid when another object's list differs. Cell
 * edits and the per-row delete buttons update RowInfo objects attached to the rows and set the
 * grid's Tag. SaveData then rewrites every object's list from the grid rows, which are kept
 * contiguous with an empty row after them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimDataStorage;
using System.Resources;
using SimStat;

namespace MineSimulator.Property_boxes {
    public partial class DependentListPropertyPage : PropertyTab {
        /// <summary>
        /// Picks which list every load, save and fill step reads: DependentMasters for
        /// MasterObjectsInList, DependentSlaves otherwise.
        /// </summary>
        private DependentPropertyTypeEnum DependentPropertyType;
        /// <summary>
        /// Objects edited together. The first one supplies the rows shown, and SaveData reads index
        /// 0, so the list must not be empty.
        /// </summary>
        private List<IDependentObject> ObjectList;
        /// <summary>
        /// Gates both the section entries in the DependObject combo and whether PrintOneRow writes
        /// section rows; AllowLinksToObjects does the same for locations.
        /// </summary>
        public bool AllowLinksToSections = true;
        public bool AllowLinksToObjects = true;
        /// <summary>
        /// Background given to the whole grid when the objects in ObjectList do not all share the
        /// same dependency list.
        /// </summary>
        private Color ColorDifferent = DataStorage.ColorDifferent;
        /// <summary>
        /// Number of rows the grid already has before filling. Init overwrites it with the designer
        /// row count, and FillDependentObjects reuses those rows before adding more.
        /// </summary>
        int RowsInTable = 12;
        private CellStyle EvenRowStyle;
        /// <summary>
        /// Must be set through ShowLinkAction before Load, because the LinkAction column is only
        /// added in ObjectDependsOn_Load.
        /// </summary>
        private  bool showLinkAction = false;
        /// <summary>
        /// Rules added by AddLinkActionTypeToLocation. They are read by
        /// CreateDependentObjectHashtable for extra location types and by SetLinkActionType for the
        /// default action.
        /// </summary>
        List<LinkActionInfo> fixedLinkActionsForObjectDependencies = null;
        /// <summary>
        /// Read only by SetLinkActionType, where a single entry becomes the link action for section
        /// dependencies.
        /// </summary>
        List<LinkActionTypeEnum> fixedLinkActionsForSectionDependencies = null;
        public enum DependentPropertyTypeEnum {
            MasterObjectsInList,
            SlaveObjectsInList
        };
        /// <summary>
        /// Add a fixed rule for link action based on location. Do not call this method if other locations than the
        /// one added are to be choosen. For example this method can be used to disable locations of a certain type
        /// regardless of section action. This is used for example for indicator lights, a minimum time after 
        /// movement is needed before disabling the object.
        /// </summary>
        /// <param name="linkAction">The link action</param>
        /// <param name="locType">The location type</param>
        public void AddLinkActionTypeToLocation(LinkActionTypeEnum linkAction, LocationEnum locType) {
            // Created lazily, so null means no rules. SetLinkActionType applies a rule only when
            // exactly one entry exists, so a second call turns automatic assignment off. Calls
            // must come before Load to affect the combo entries.
            if (fixedLinkActionsForObjectDependencies == null) {
                fixedLinkActionsForObjectDependencies = new List<LinkActionInfo>();
            }
            fixedLinkActionsForObjectDependencies.Add(new LinkActionInfo(linkAction, locType));
        }
        public DependentListPropertyPage(List<IDependentObject> objList, DependentPropertyTypeEnum listType,
            ModelDataHolder modelData, bool visible) : base(PropertyTabTypeEnum.Dependency1, modelData) {
            // Init runs after InitializeComponent because it styles the grid and reads its
            // designer row count.
            InitializeComponent();
            DependentPropertyType = listType;
            ObjectList = objList;
            Visible = visible;
            Init();
        }

        private void Init() {
            // The caption reflects whether the grid lists masters or slaves; labelInformation gets
            // the same text for both.
            switch (DependentPropertyType) {
                case DependentPropertyTypeEnum.MasterObjectsInList:
                    Caption = MainForm.rm.GetString("SectionProperties_DependsOn_Caption");
                    break;
                case DependentPropertyTypeEnum.SlaveObjectsInList:
                    Caption = MainForm.rm.GetString("SectionProperties_DependentSlaves_Caption");
                    break;
            }

            labelInformation.Text = MainForm.rm.GetString("Label_DependsOn_Information_Text");

            toolTip1.SetToolTip(netFlexGridDependsOn, "The objects that this section or location depends on. The type of dependance is also shown in the table");
            // Cloned from the Normal style and given a light yellow background, so even-indexed
            // rows are striped by FillDependentObjects, RemoveDependency and row additions.
            EvenRowStyle = netFlexGridDependsOn.Styles.Add("EvenRow", netFlexGridDependsOn.Styles.Normal);
            EvenRowStyle.BackColor = Color.LightYellow;
            RowsInTable = netFlexGridDependsOn.Rows.Count;
        }
        public override bool SaveData(out string error) {
            // Returns false with the exception message when writing fails. Objects already written
            // before the failure keep their new lists.
            error = "";
            // First copy all IDependentObjects and put a copy of the first object (the object the object list depends on) first in the list
            // This is done to avoid problems with modification of object data in the transfer so that asserts are thrown (data modefied in non 
            // working state is not accepted)
            List<IDependentObject> locList = new List<IDependentObject>();
            locList.AddRange(ObjectList.GetRange(0, ObjectList.Count));
            // The clone sits at index 0 and the loop skips index 0, so every original object in
            // ObjectList is written. Because ObjectList[0] is read outside the try, an empty list
            // throws instead of returning false.
            locList.Insert(0, (IDependentObject)Cloner.Clone(ObjectList[0]));
            IDependentObject sec = null;
            try {
                for (int i = 0; i < locList.Count; i++) {
                    sec = locList[i];
                    // The grid's Tag is set only by ControlValueChanged and RemoveDependency and
                    // is cleared on load, so an untouched grid leaves all objects as they were.
                    if (i != 0 && netFlexGridDependsOn.Tag != null) {
                        SaveDependentObjects((IDependentObjectData)sec);
                    }
                }
            }
            catch (Exception ex) {
                error = ex.Message;
                return false;
            }
            return true;
        }

        private void LoadData(List<IDependentObject> locList) {
            IDependentObject firstLocation = null;
            IDependentObjectData loc;
            DependentObjectList masterList = null;
            DependentObjectList firstList = null;
            // Only index 0 fills the grid. Each later object's list is compared with the first
            // one, with null matching only null. For example, with three objects where the third
            // differs, the grid is tinted and the loop stops there.
            for (int i = 0; i < locList.Count; i++) {
                loc = (IDependentObjectData)locList[i];
                masterList = DependentPropertyType == DependentPropertyTypeEnum.MasterObjectsInList ?
                    loc.DependentMasters : loc.DependentSlaves;
                if (firstLocation != null) {
                    if (firstList == null && masterList != null ||
                        (firstList != null && masterList == null) ||
                        (firstList != null && !firstList.IsEqual(masterList))) {
                        netFlexGridDependsOn.BackColor = ColorDifferent;
                        break;
                    }
                }
                if (firstLocation == null) {
                    FillDependentObjects(loc);
                }
                if (i == 0) {
                    firstLocation = loc;
                    firstList = masterList;
                }
            }

            // Clears the Tags only after filling, so the loading itself does not count as a change
            // for SaveData; dirty is reset for the same reason.
            ResetTAG(Controls);
            EnableEvents = true;
            dirty = false;
        }
        private void ResetTAG(Control.ControlCollection ctr) {
            foreach (Control c in ctr) {
                // The grid is excluded from recursion even though its delete buttons make it a
                // container. Its own Tag is nulled, while the buttons keep their RowInfo Tags,
                // which bt_Click needs to find their rows.
                if (c.Controls.Count > 0 && c != netFlexGridDependsOn) {
                    ResetTAG(c.Controls);
                }
                else {
                    c.Tag = null;
                }
            }
        }
        private void FillDependentObjects(IDependentObjectData obj) {
            // Set the color for even rows
            for (int i = netFlexGridDependsOn.Rows.Fixed; i < netFlexGridDependsOn.Rows.Count; i++) {
                // Striping is by absolute row index, so with one fixed row the first data row
                // (index 1) stays plain and index 2 is yellow.
                if (i % 2 == 0) {
                    netFlexGridDependsOn.Rows[i].Style = EvenRowStyle;
                }
            }

            Row row = null;
            DependentObjectList objs = DependentPropertyType == DependentPropertyTypeEnum.MasterObjectsInList ?
                obj.DependentMasters : obj.DependentSlaves;
            if (objs != null) {
                DependentObject depObj = null;
                for (int i = 0; i < objs.Count; i++) {
                    depObj = objs[i];
                    // The row holds what Cloner.Clone returns rather than the list entry itself.
                    // Grid edits change that object, and the stored list changes only when
                    // SaveData rebuilds it.
                    depObj = (DependentObject)Cloner.Clone(depObj);
                    // Designer rows are reused first. With RowsInTable 12 and one fixed row,
                    // entries 0 to 10 go to rows 1 to 11, and entry 11 adds row 12, striped
                    // because its index is even.
                    if (i < RowsInTable - netFlexGridDependsOn.Rows.Fixed) {
                        row = netFlexGridDependsOn.Rows[i + netFlexGridDependsOn.Rows.Fixed];
                    }
                    else {
                        row = netFlexGridDependsOn.Rows.Add();
                        if (i % 2 == 1) {
                            row.Style = EvenRowStyle;
                        }
                    }
                    row.UserData = new RowInfo(depObj);
                    PrintOneRow(row);
                }
                // Keeps one empty row after the data for entering a new dependency. Eleven entries
                // in a 12-row grid fill the last row, so row 12 is added.
                if (netFlexGridDependsOn.Rows[netFlexGridDependsOn.Rows.Count - 1].UserData != null) {
                    row = netFlexGridDependsOn.Rows.Add();
                    if (row.SafeIndex % 2 == 0) {
                        row.Style = EvenRowStyle;
                    }
                }
            }
        }
        private void PrintOneRow(Row row) {
            // Events are off while cells are written, so CellChanged does not treat these writes
            // as user edits.
            EnableEvents = false;
            Button button;
            RowInfo rowInfo = (RowInfo)row.UserData;
            DependentObject depObject = (DependentObject)rowInfo.TheObject;
            SectionData section; 
            LocationData location;

            if (depObject.ObjectTypeIsSection) {
                if (!AllowLinksToSections) {
                    return; // LINK currently not allowed
                }
                section = null;
                section = ModelData.Layout.FindSection(depObject.DependentID);
                // The cell value is built the same way as the DependObject combo keys, so the grid
                // shows the mapped name and CellChanged can parse the key back.
                row["DependObject"] = section.Name + "S" + section.ID;
            }
            else {
                if (!AllowLinksToObjects) {
                    return; // LINK currently not allowed
                }
                location = null;
                location = ModelData.Layout.FindLocation(depObject.DependentID);
                row["DependObject"] = location.Name + "L" + location.ID;
            }
            // The grid shows TimeFromEvent divided by 3600, and CellChanged multiplies an entered
            // value by 3600. For example, 7200 is shown as 2.
            row["Delay"] = depObject.TimeFromEvent / 3600;
            row["LinkType"] = depObject.LinkType;
            if (showLinkAction) {
                row["LinkAction"] = depObject.LinkAction;
            }
            // The delete button is a child control placed over the column 0 cell rectangle. It
            // does not follow row moves, so RemoveDependency shifts buttons itself.
            Rectangle rect = netFlexGridDependsOn.GetCellRect(row.SafeIndex, 0);
            button = new Button();
            button.Image = imageList1.Images[0];
            button.Text = "";
            button.Size = new Size(rect.Width, rect.Height);
            button.Location = new Point(rect.Left, rect.Top);
          
            // The Tag is the same RowInfo instance as the row's UserData; bt_Click finds the row
            // by that reference.
            button.Tag = row.UserData;
            button.Click += new EventHandler(bt_Click);

            // Kept in the RowInfo so RemoveDependency can take the button off the grid.
            rowInfo.RemoveButton = button;
            netFlexGridDependsOn.Controls.Add(button);
            EnableEvents = true;
        }
        private void SaveDependentObjects(IDependentObjectData obj) {

            DependentObject depObject = null;
            int i;
            ObjectDependencyStatus depStatus = null;

            // Read before the removal call; later it decides whether a row's ID is skipped as
            // already present.
            DependentObjectList objs = DependentPropertyType == DependentPropertyTypeEnum.MasterObjectsInList ?
                obj.DependentMasters : obj.DependentSlaves;

            // Remove all dependent objects and store new ones
            switch (DependentPropertyType) {
                case DependentPropertyTypeEnum.MasterObjectsInList:
                    // All existing dependencies of the edited kind are removed first, and the grid
                    // rows are then added back one by one.
                    obj.RemoveAllDependentObjects(ModelData.Layout, ObjectTypeEnum.DependentMaster, TypeEnum.All);
                    break;
                case DependentPropertyTypeEnum.SlaveObjectsInList:
                    obj.RemoveAllDependentObjects(ModelData.Layout, ObjectTypeEnum.DependentSlave, TypeEnum.All);
                    break;
            }

            // Stops at the first row without UserData. This relies on BeforeEdit and
            // RemoveDependency keeping filled rows contiguous from the first data row.
            for (i = netFlexGridDependsOn.Rows.Fixed;
                i < netFlexGridDependsOn.Rows.Count && netFlexGridDependsOn.Rows[i].UserData != null;
                i++) {
                depObject = (DependentObject)((RowInfo)netFlexGridDependsOn.Rows[i].UserData).TheObject;

                depStatus = obj.GetDependencyStatus(ModelData.Layout, depObject);
                // A row pointing at the object itself is skipped, as is a row whose ID objs
                // reports. New links always use TriggerOnEnum.Start and
                // ModifyDependentEnum.Modify.
                if (depObject.DependentID != ((SceneElement)obj).ID) { // Do not allow recursive dependencies
                    if (objs == null || !objs.ObjectIDExist(depObject.DependentID)) {

                        switch (DependentPropertyType) {
                            case DependentPropertyTypeEnum.MasterObjectsInList:
                                obj.AddDependentMaster(ModelData.Layout, depStatus.TheMaster, depObject.LinkAction,
                                    TriggerOnEnum.Start, depObject.LinkType, depObject.TimeFromEvent, ModifyDependentEnum.Modify);
                                break;
                            case DependentPropertyTypeEnum.SlaveObjectsInList:
                                obj.AddDependentSlave(ModelData.Layout, depStatus.TheSlave, depObject.LinkAction,
                                    TriggerOnEnum.Start, depObject.LinkType, depObject.TimeFromEvent, ModifyDependentEnum.Modify);
                                break;
                        }
                    }
                }
            }
        }
        private void CreateDependentObjectHashtable() {
            // Keys are name plus 'S' or 'L' plus ID, and values are the display names. CellChanged
            // strips the value's length from the key to read the marker and the ID. Add throws if
            // a key repeats.
            SortedDictionary<string, string> dataMap = new SortedDictionary<string,string>();
            int i;
            List<SectionData> sections;
            SectionData sec;
            if (AllowLinksToSections) {
                sections = ModelData.Layout.GetSectionList();
                sec = null;
                for (i = 0; i < sections.Count; i++) {
                    sec = sections[i];
                    dataMap.Add(sec.Name + "S" + sec.ID, sec.Name);
                }
            }
            // Location types always offered when links to objects are allowed.
            LocationEnum[] dependentLocations = new LocationEnum[] { 
                LocationEnum.MeasureField,
                LocationEnum.SignalLamp,
                LocationEnum.Valve
            };

            List<LocationData> locations;
            List<IDependentObject> listToRemove;
            if (AllowLinksToObjects) {
                locations = ModelData.Layout.FindLocations(dependentLocations);
                listToRemove = locations.Cast<IDependentObject>().ToList();
                // Check if other location types are defined. If they are then add those too
                if (fixedLinkActionsForObjectDependencies != null) {
                    for (i = 0; i < fixedLinkActionsForObjectDependencies.Count; i++) {
                        if (fixedLinkActionsForObjectDependencies[i].LocationType != LocationEnum.LocationBaseClass &&
                            !dependentLocations.Contains(fixedLinkActionsForObjectDependencies[i].LocationType)) {
                            locations = ModelData.Layout.FindLocations(fixedLinkActionsForObjectDependencies[i].LocationType);
                        }
                        listToRemove.AddRange(locations.Cast<IDependentObject>().ToList());
                    }
                }
                // Check if the location is not the current locations (cannot depend on it self)
                listToRemove = listToRemove.Except(ObjectList).ToList();
                for (i = 0; i < locations.Count; i++) {
                    dataMap.Add(locations[i].Name + "L" + locations[i].ID, locations[i].Name);
                }
            }
            // The DependObject column shows names while storing keys, so cell values are keys such
            // as those PrintOneRow writes.
            int index = netFlexGridDependsOn.Cols["DependObject"].SafeIndex;
            netFlexGridDependsOn.Cols[index].DataType = typeof(string);
            netFlexGridDependsOn.Cols[index].DataMap = dataMap;

            // LinkType cells hold enum values shown as these two captions.
            Dictionary<DependentObject.LinkTypeEnum, string> dataMap2 = new Dictionary<DependentObject.LinkTypeEnum, string>();
            dataMap2.Add(DependentObject.LinkTypeEnum.FromStart, "Start to start");
            dataMap2.Add(DependentObject.LinkTypeEnum.FromEnd, "End to start");
            index = netFlexGridDependsOn.Cols["LinkType"].SafeIndex;
            netFlexGridDependsOn.Cols[index].DataType = typeof(DependentObject.LinkTypeEnum);
            netFlexGridDependsOn.Cols[index].DataMap = dataMap2;

        }
        private void SetLinkActionType(DependentObject depObj) {
            if (depObj.ObjectTypeIsSection) {
                // Section dependencies get a fixed action only when exactly one section rule
                // exists.
                if (fixedLinkActionsForSectionDependencies != null && fixedLinkActionsForSectionDependencies.Count == 1) {
                    depObj.LinkAction = fixedLinkActionsForSectionDependencies[0];
                }
            }
            else if (fixedLinkActionsForObjectDependencies != null && !depObj.ObjectTypeIsSection) {
                LocationData loc = ModelData.Layout.FindLocation(depObj.DependentID);
                // With exactly one rule, LocationBaseClass applies it to any location, and another
                // type applies only to a location of that specific type. With no rules or several,
                // LinkAction stays as it was.
                if (fixedLinkActionsForObjectDependencies.Count == 1) {
                    if (fixedLinkActionsForObjectDependencies[0].LocationType == LocationEnum.LocationBaseClass ||
                        fixedLinkActionsForObjectDependencies[0].LocationType == loc.LocationSpecificType) {
                        depObj.LinkAction = fixedLinkActionsForObjectDependencies[0].LinkAction;
                    }
                }
                // Other cases are not handled
            }
        }
        private void RemoveDependency(Row row) {
            int index = row.SafeIndex;
            // The button is removed before UserData is cleared, since UserData is the only link to
            // it.
            netFlexGridDependsOn.Controls.Remove(((RowInfo)row.UserData).RemoveButton);
            row.Clear(ClearFlags.Content);
            row.UserData = null;
            // Move rows to keep empty row last
            if (index < netFlexGridDependsOn.Rows.Count - 1) {
                netFlexGridDependsOn.Rows.MoveRange(index + 1, netFlexGridDependsOn.Rows.Count - index - 1, index);
            }
            // Taken from row 1, the first data row when there is one fixed row, as the distance
            // each button below must move up.
            int rowHeight = netFlexGridDependsOn.Rows[1].HeightDisplay;
            // Rows changed position, so striping is reapplied to every row and odd rows lose the
            // yellow style.
            for (int i = netFlexGridDependsOn.Rows.Fixed; i < netFlexGridDependsOn.Rows.Count; i++) {
                if (i % 2 == 0) {
                    netFlexGridDependsOn.Rows[i].Style = EvenRowStyle;
                }
                else {
                    netFlexGridDependsOn.Rows[i].Style = null;
                }
            }

            // Read after the move, so this is the top of the row that took the removed row's
            // place; buttons lower than it move up one row.
            int removedTop = netFlexGridDependsOn.GetCellRect(index, 0).Top;
            foreach (Control cs in netFlexGridDependsOn.Controls) {
                if (cs is Button && cs.Top > removedTop) {
                    ((Button)cs).Location = new Point(cs.Left, cs.Top - rowHeight);
                }
            }
            // Marks the grid as changed so SaveData writes, and turns events back on after
            // bt_Click turned them off.
            netFlexGridDependsOn.Tag = 1;
            dirty = true;
            EnableEvents = true;
        }

        /// <summary>
        /// Must be set before the page loads; the LinkAction column and the link action cells
        /// depend on it.
        /// </summary>
        public bool ShowLinkAction {
            get { return showLinkAction; }
            set { showLinkAction = value; }
        }

        #region EventHandlers

        private void netFlexGridDependsOn_BeforeEdit(object sender, RowColEventArgs e) {
            // Filled rows can be edited freely. In an empty row only column 1 can be edited, to
            // choose a link target.
            if (netFlexGridDependsOn.Rows[e.Row].UserData == null) {
                if (e.Col != 1) {   // Only allow LinkTo field to be edited
                    e.Cancel = true;
                    return;
                }
                // An empty row other than the first data row cannot be edited unless the row above
                // is filled, which keeps filled rows contiguous for SaveDependentObjects.
                if (e.Row > netFlexGridDependsOn.Rows.Fixed &&
                    netFlexGridDependsOn.Rows[e.Row - 1].UserData == null) {
                    e.Cancel = true; // Do not allow edit of this row if previous is not used
                }
            }
        }
        private void netFlexGridDependsOn_CellChanged(object sender, RowColEventArgs e) {
            // Ignored while cells are being written from code, such as by PrintOneRow and the
            // removal path.
            if (EnableEvents) {
                if (netFlexGridDependsOn.Rows[e.Row].UserData != null) { // Existing row?
                    DependentObject depObj = (DependentObject)((RowInfo)netFlexGridDependsOn.Rows[e.Row].UserData).TheObject;
                    switch (netFlexGridDependsOn.Cols[e.Col].Name) {
                        case "DependObject":
                            string depName = Convert.ToString(netFlexGridDependsOn[e.Row, e.Col]);
                            // The map value is the display name and serves as the prefix to strip.
                            // An empty or unknown key finds no entry, and the row is removed.
                            string prefix = (string)netFlexGridDependsOn.Cols[e.Col].DataMap[depName];
                            if (prefix == null) { // Removed link?
                                RemoveDependency(netFlexGridDependsOn.Rows[e.Row]);
                                break;
                            }
                            // For example, a key made of a name, an 'S' and an ID leaves 'S' plus
                            // the ID after the name is stripped; 'S' marks a section and 'L' a
                            // location.
                            depName = depName.Substring(prefix.Length);
                            bool objIsSection = true;

                            if (depName[0] == 'L') {
                                objIsSection = false;
                            }
                            depName = depName.Substring(1);
                            int depID = ModelData.Layout.FindDependentID(new Guid(depName));
                            depObj.DependentID = depID;
                            // When the target switches between a section and a location, the
                            // default link action is recomputed and shown if that column is
                            // visible.
                            if (depObj.ObjectTypeIsSection != objIsSection) {
                                depObj.ObjectTypeIsSection = objIsSection;
                                if (showLinkAction) {
                                    SetLinkActionType(depObj);
                                    netFlexGridDependsOn.Rows[e.Row]["LinkAction"] = depObj.LinkAction;
                                }
                            }
                            break;
                        case "LinkType":
                            depObj.LinkType = (DependentObject.LinkTypeEnum)Convert.ToInt32(netFlexGridDependsOn[e.Row, e.Col]);
                            break;
                        case "Delay":
                            // The grid value is multiplied by 3600 before it is stored, the
                            // inverse of the division in PrintOneRow.
                            depObj.TimeFromEvent = Convert.ToInt32(netFlexGridDependsOn[e.Row, e.Col]) * 3600;
                            break;
                        case "LinkAction":
                            depObj.LinkAction = (LinkActionTypeEnum)Convert.ToInt32(netFlexGridDependsOn[e.Row, e.Col]);
                            break;
                    }
                    // Marks the grid (the sender) with a Tag, which SaveData checks before writing
                    // anything.
                    ControlValueChanged(sender, e);
                }
                else { // New row?
                    string name = Convert.ToString(netFlexGridDependsOn[e.Row, e.Col]);
                    if (name != "") {
                        string prefix = (string)netFlexGridDependsOn.Cols[e.Col].DataMap[name];
                        name = name.Substring(prefix.Length);
                        bool objIsSection = true;

                        if (name[0] == 'L') {
                            objIsSection = false;
                        }
                        name = name.Substring(1);
                        int id = ModelData.Layout.FindDependentID(new Guid(name));
                        // A new dependency starts with DoNotDoAnything, FromEnd and 0 for
                        // TimeFromEvent, unless SetLinkActionType supplies a fixed action.
                        DependentObject depObj = new DependentObject(id, objIsSection, LinkActionTypeEnum.DoNotDoAnything,
                            DependentObject.LinkTypeEnum.FromEnd, 0);
                        if (showLinkAction) {
                            SetLinkActionType(depObj);
                        } 
                        netFlexGridDependsOn.Rows[e.Row].UserData = new RowInfo(depObj);
                        PrintOneRow(netFlexGridDependsOn.Rows[e.Row]);
                        // Filling the last row adds another empty row, with striping by index, so
                        // a blank row stays at the bottom.
                        if (e.Row == netFlexGridDependsOn.Rows.Count - 1) { // Last row?
                            Row row = netFlexGridDependsOn.Rows.Add();
                            if (row.SafeIndex % 2 == 0) {
                                row.Style = EvenRowStyle;
                            }
                        }
                        ControlValueChanged(sender, e);
                    }
                }
            }
        }
        private void bt_Click(object sender, EventArgs e) {
            // No is the default button, so pressing Enter keeps the dependency.
            if (MessageBox.Show("Do you want to remove the dependency?", "Remove dependency",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                // Off while the row is cleared so CellChanged ignores it; RemoveDependency turns
                // events back on.
                EnableEvents = false;
                // Find corresponding row
                int i;
                // Finds the row by reference equality between its RowInfo and the button's Tag.
                for (i = netFlexGridDependsOn.Rows.Fixed; i < netFlexGridDependsOn.Rows.Count &&
                    netFlexGridDependsOn.Rows[i].UserData != ((Button)sender).Tag; i++);

                RemoveDependency(netFlexGridDependsOn.Rows[i]);
            }
        }
        private void ControlValueChanged(object sender, EventArgs e) {
            ((Control)sender).Tag = 1;
            dirty = true;
        }

        private void ObjectDependsOn_Load(object sender, EventArgs e) {
            // The maps are built before LoadData so the keys PrintOneRow writes resolve to names.
            CreateDependentObjectHashtable();
            if (showLinkAction) {
                EnableEvents = false;
                // The column is added before LoadData because PrintOneRow writes LinkAction cells
                // when showLinkAction is true. It is read-only and maps only Stop to a caption.
                Column col = netFlexGridDependsOn.Cols.Add();
                col.Name = "LinkAction";
                col.Caption = "Link action";
                Dictionary<LinkActionTypeEnum, string> dataMap2 = new Dictionary<LinkActionTypeEnum, string>();
                dataMap2.Add(LinkActionTypeEnum.Stop, "Disable object");
                col.DataType = typeof(LinkActionTypeEnum);
                col.DataMap = dataMap2;
                col.AllowEditing = false;
                EnableEvents = true;
            }
            LoadData(ObjectList);
        }

        #endregion

        private void netFlexGridDependsOn_SetupEditor(object sender, RowColEventArgs e) {
            // Editor is a ComboBox only for combo-style cells; for other editors the as cast gives
            // null and nothing changes.
            if (netFlexGridDependsOn.Cols[e.Col].DataType == typeof(SortedDictionary<string, string>)) {
                ComboBox cb = netFlexGridDependsOn.Editor as ComboBox;
                if (cb != null) {
                    cb.Sorted = true;
                }
            }
        }
        /// <summary>
        /// Pairs a link action with the location type it applies to; LocationBaseClass makes
        /// SetLinkActionType apply it to any location.
        /// </summary>
        public class LinkActionInfo {
            public LinkActionTypeEnum LinkAction;
            public LocationEnum LocationType;
            public LinkActionInfo(LinkActionTypeEnum linkAction, LocationEnum locationType) {
                LinkAction = linkAction;
                LocationType = locationType;
            }

        }

    }
}
