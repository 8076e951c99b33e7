/*
 * Provides a property tab that lists, in an editable grid, the objects that one or more selected
 * locations depend on, and writes edits back to those locations on save. The constructor builds
 * the controls, sets up dropdown maps for the object and link-type columns, then loads the first
 * location's dependencies into cloned grid rows, tinting the grid when the other selected
 * locations hold different ones. Each filled row carries a RowInfo in its UserData holding the
 * cloned DependentObject and a remove button laid over column 0; cell edits update that clone or
 * create a new one, and the remove button clears a row and moves the rows below it up. Filled rows
 * are kept contiguous from the first scrollable row, because saving stops at the first empty row.
 * SaveData rewrites the locations only when the grid's Tag was set by an edit or removal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using NETFlexGrid;
using SimDataStorage;
using SyvoLia.Baseclasses;
using MineSimulator.Property_boxes;

namespace MineSimulator.Property_boxes
{
    public class ObjectDependentSlaves : PropertyTab
    {
        private System.ComponentModel.IContainer components = null;
        private NETFlexGrid.NETFlexGrid netFlexGridDependsOn;
        private System.Windows.Forms.Label labelInformation;
        private System.Windows.Forms.ImageList imageList1;

        /// <summary>
        /// The locations being edited; the first one supplies the rows shown, and all of them are
        /// excluded from the object dropdown.
        /// </summary>
        private List<LocationData> LocationList = null;
        /// <summary>
        /// Striping style for even row indices, created in Init and reapplied whenever rows are
        /// filled, added or moved.
        /// </summary>
        private CellStyle EvenRowStyle;

        /// <summary>
        /// Background used for the whole grid when the selected locations do not all share the same
        /// dependencies.
        /// </summary>
        private Color ColorDifferent = DataStorage.ColorDifferent;
        /// <summary>
        /// Count of rows the grid already has before any rows are added; Init overwrites it from
        /// the grid. FillDependtObjects reuses these rows before it adds new ones.
        /// </summary>
        private int RowsInTable = 12;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only on an explicit dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid, label and image list. The grid's columns come from the ColumnInfo
        /// resource, and its BeforeEdit and CellChanged handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectDependentSlaves));
            this.netFlexGridDependsOn = new NETFlexGrid.NETFlexGrid();
            this.labelInformation = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridDependsOn)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.labelInformation);
            this.panelMain.Controls.Add(this.netFlexGridDependsOn);
            // 
            // netFlexGridDependsOn
            // 
            this.netFlexGridDependsOn.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridDependsOn.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridDependsOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.netFlexGridDependsOn.AutoAdjustSize = false;
            this.netFlexGridDependsOn.AutoClipboard = true;
            this.netFlexGridDependsOn.ColumnInfo = resources.GetString("netFlexGridDependsOn.ColumnInfo");
            this.netFlexGridDependsOn.ExtendLastCol = true;
            this.netFlexGridDependsOn.Location = new System.Drawing.Point(20, 41);
            this.netFlexGridDependsOn.Name = "netFlexGridDependsOn";
            this.netFlexGridDependsOn.Rows.Count = 12;
            this.netFlexGridDependsOn.Rows.DefaultSize = 17;
            this.netFlexGridDependsOn.Size = new System.Drawing.Size(407, 208);
            this.netFlexGridDependsOn.StyleInfo = resources.GetString("netFlexGridDependsOn.StyleInfo");
            this.netFlexGridDependsOn.TabIndex = 2;
            this.netFlexGridDependsOn.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDependsOn_BeforeEdit);
            this.netFlexGridDependsOn.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDependsOn_CellChanged);
            // 
            // labelInformation
            // 
            this.labelInformation.Location = new System.Drawing.Point(17, 24);
            this.labelInformation.Name = "labelInformation";
            this.labelInformation.Size = new System.Drawing.Size(354, 14);
            this.labelInformation.TabIndex = 21;
            this.labelInformation.Text = "This section depends on objects in this list:";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            // 
            // ObjectDependentSlaves
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ObjectDependentSlaves";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridDependsOn)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="locList"></param>
        /// <param name="modelData"></param>
        public ObjectDependentSlaves(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Dependency2, modelData)
        {
            // The controls must exist before Init, which reads the grid's row count and column
            // names.
            InitializeComponent();
            LocationList = locList;

            // Init has to run before LoadData, because filling rows needs EvenRowStyle,
            // RowsInTable and the column data maps already in place.
            Init();
            LoadData(locList);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Init()
        {
            Caption = MainForm.rm.GetString("SectionProperties_DependentSlaves_Caption");
            labelInformation.Text = MainForm.rm.GetString("Label_DependendSlaves_Information_Text");

            toolTip1.SetToolTip(this.netFlexGridDependsOn, "The objects that this section depends on. The type of dependance is also shown in the table");

            // The new style starts as a copy of Normal, so only the background differs.
            EvenRowStyle = this.netFlexGridDependsOn.Styles.Add("EvenRow", this.netFlexGridDependsOn.Styles.Normal);
            EvenRowStyle.BackColor = Color.LightYellow;
            // With the designer's 12 rows this is 12; the value is later compared with the
            // dependency index to decide whether an existing row can be reused.
            RowsInTable = this.netFlexGridDependsOn.Rows.Count;

            CreateDependentObjectHashtable();
        }

        /// <summary>
        /// Is called to save the data
        /// </summary>
        /// <param name="error">error holder if something was wrong</param>
        /// <returns>false if something was wrong</returns>
        public override bool SaveData(out string error)
        {
            error = "";

            List<LocationData> locLst = new List<LocationData>();
            // The list is copied, so inserting the clone below leaves LocationList itself
            // unchanged.
            locLst.AddRange(LocationList.GetRange(0, LocationList.Count));
            locLst.Insert(0, (LocationData)LocationList[0].Clone());

            LocationData loc = null;

            try
            {
                // Every location after index 0 gets the same grid contents, so all selected
                // locations end up with identical dependencies.
                for (int i = 0; i < locLst.Count; i++)
                {
                    loc = locLst[i];
                    if (i != 0)
                    {
                        // i == 0 is always the unchange copy
                        if (netFlexGridDependsOn.Tag != null)
                        {
                            SaveDependentObjects(loc);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while rewriting dependencies is reported through error instead of
                // being thrown to the caller.
                error = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles load ready layout data to controls
        /// </summary>
        /// <param name="locList">the location list to handle locations</param>
        private void LoadData(List<LocationData> locList)
        {
            LocationData locPrev = null;
            LocationData loc = null;

            // Only the first location fills the grid; each later location is compared with it and
            // only affects the background colour.
            for (int i = 0; i < locList.Count; i++)
            {
                loc = locList[i];           // It is a copyfrom the original object

                if (locPrev != null)
                {
                    // Two null lists count as equal; a null list against a non-null one, or two
                    // unequal lists, marks the grid as differing.
                    if ((locPrev.DependentSlaves == null && loc.DependentSlaves != null)
                            || (locPrev.DependentSlaves != null && loc.DependentSlaves == null)
                            || (locPrev.DependentSlaves != null && !locPrev.DependentSlaves.IsEqual(loc.DependentSlaves)))
                    {
                        this.netFlexGridDependsOn.BackColor = ColorDifferent;
                        // Once the grid is marked different, nothing more is done for this
                        // location.
                        continue;
                    }
                }

                // Show data from the first Window is selected or a empty Window is selected
                if (locPrev == null)
                {
                    // Reached only on the first pass, while locPrev is still null.
                    FillDependtObjects(loc);
                }

                if (i == 0) locPrev = loc;
            }

            // Clears the Tag values so that filling the grid is not mistaken for a user change
            // when saving.
            ResetTAG(this.Controls);
            // The tab starts clean after loading; edits set dirty again through
            // ControlValueChanged or the remove button.
            dirty = false;
        }

        /// <summary>
        /// Set all tag in controls to null
        /// </summary>
        /// <param name="ctr"></param>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            // Containers with children are walked rather than cleared. The grid is the exception:
            // it holds the remove buttons as children but still has its own Tag cleared, because
            // SaveData tests that Tag.
            foreach (Control ctrl in ctr)
            {
                // Reset tag in ctrl
                if (ctrl.Controls.Count > 0 && ctrl != this.netFlexGridDependsOn)
                {
                    ResetTAG(ctrl.Controls);
                }
                else
                {
                    ctrl.Tag = null;
                }
            }
        }

        /// <summary>
        /// Puts each valid dependency of loc into the grid as a cloned DependentObject with a
        /// remove button.
        /// </summary>
        private void FillDependtObjects(LocationData loc)
        {
            // Find and set color so the dependent row get yellowish
            for (int i = this.netFlexGridDependsOn.Rows.Fixed; i < this.netFlexGridDependsOn.Rows.Count; i++)
            {
                // Stripes rows by absolute row index, so the colouring does not depend on how many
                // dependencies follow.
                if (i % 2 == 0)
                {
                    this.netFlexGridDependsOn.Rows[i].Style = EvenRowStyle;
                }
            }

            Row row = null;
            if (loc.DependentSlaves != null)
            {
                DependentObject depObj = null;
                ObjectDependencyStatus depState = null;
                for (int i = 0; i < loc.DependentSlaves.Count; i++)
                {
                    depObj = loc.DependentSlaves[i];
                    depState = loc.GetDependencyStatus(ModelData.Layout, depObj);
                    // A dependency whose slave cannot be resolved in the layout is dropped from
                    // loc itself, not only from the grid; i is stepped back so the next entry, now
                    // at the same index, is not skipped.
                    if (depState.TheSlave == null)
                    {
                        // If a delete section error then remove the dependentobject automatically
                        loc.DependentSlaves.RemoveAt(i--);
                        continue;
                    }
                    
                    // The grid edits a clone, so loc's own list changes only when
                    // SaveDependentObjects rebuilds it.
                    depObj = (DependentObject)Cloner.Clone(depObj);

                    // Use the existing rows first, add new rows when the table is full
                    if (i < RowsInTable - this.netFlexGridDependsOn.Rows.Fixed)
                        row = this.netFlexGridDependsOn.Rows[i + this.netFlexGridDependsOn.Rows.Fixed];
                    else
                    {
                        row = this.netFlexGridDependsOn.Rows.Add();

                        // With one fixed row, an odd i lands on an even row index, which keeps the
                        // same striping as the loop above.
                        if (i % 2 == 1)
                        {
                            row.Style = EvenRowStyle;
                        }
                    }

                    // The RowInfo is the row's identity: save reads its object, and the remove
                    // button locates its row by comparing references to it.
                    RowInfo rowInfo = new RowInfo(depObj);
                    row.UserData = rowInfo;

                    PrintOneRow(row);
                }
            }
        }

        /// <summary>
        /// Writes a row's cells from its DependentObject and lays a remove button over its column 0
        /// cell.
        /// </summary>
        private void PrintOneRow(Row row)
        {
            // Events are suspended so these programmatic writes do not reach the CellChanged
            // handler as user edits.
            EnableEvents = false;

            RowInfo rowInfo = (RowInfo)row.UserData;
            DependentObject depObj = (DependentObject)rowInfo.TheObject;
            if (depObj.ObjectTypeIsSection)
            {
                SectionData section = null;
                section = ModelData.Layout.FindSection(depObj.DependentID);

                // The text matches the dropdown keys built in CreateDependentObjectHashtable:
                // section name and ID with no separator, and location name, hyphen and ID.
                row["DependObject"] = String.Format("{0}{1}", section.Name, section.ID);
            }
            else
            {
                LocationData location = null;
                location = ModelData.Layout.FindLocation(depObj.DependentID);

                row["DependObject"] = String.Format("{0}-{1}", location.Name, location.ID);

            }

            // Example: 7200 seconds is shown as 2.
            row["Delay"] = depObj.TimeFromEvent / 3600; // Seconds to hours
            row["LinkType"] = depObj.LinkType;

            Rectangle rect = this.netFlexGridDependsOn.GetCellRect(row.SafeIndex, 0);

            Button bt = new Button();
            bt.Image = imageList1.Images[0];
            bt.Text = "";
            bt.Size = new System.Drawing.Size(rect.Width, rect.Height);
            bt.Location = new System.Drawing.Point(rect.Left, rect.Top);
            // Tag keeps the same RowInfo reference as the row, which bt_Click uses to find the
            // row.
            bt.Tag = row.UserData;
            bt.Click += new System.EventHandler(bt_Click);
            // Kept so bt_Click can remove this exact button from the grid.
            rowInfo.RemoveButton = bt;
            this.netFlexGridDependsOn.Controls.Add(bt);

            EnableEvents = true;
        }

        /// <summary>
        /// Save dependent objects to the property tab temp object
        /// </summary>
        /// <param name="loc">the location list to handle locations</param>
        private void SaveDependentObjects(LocationData loc)
        {
            // Rebuilds loc's dependency list from the grid rows.
            DependentObject dependObject = null;
            ObjectDependencyStatus dependObjectStatus = null;

            // First remove all dependent objects in the own program, because next loop add them as new dependent objects
            loc.RemoveAllDependentObjects(ModelData.Layout, ObjectTypeEnum.LocationObj, TypeEnum.All);

            // Add all objects in the Property tab to the location
            for (int i = this.netFlexGridDependsOn.Rows.Fixed; i < this.netFlexGridDependsOn.Rows.Count; i++)
            {
                // Stops at the first row with no RowInfo; this relies on filled rows being
                // contiguous, which BeforeEdit and the row shifting in bt_Click maintain.
                if (this.netFlexGridDependsOn.Rows[i].UserData == null) break;

                dependObject = (DependentObject)((RowInfo)this.netFlexGridDependsOn.Rows[i].UserData).TheObject;
                dependObjectStatus = loc.GetDependencyStatus(ModelData.Layout, dependObject);


                // A location is never made to depend on itself.
                if (dependObject.DependentID != ((SceneElement)loc).ID)
                {
                    // Skips an object already added from an earlier row, so duplicate grid rows
                    // produce one dependency.
                    if (loc.DependentSlaves == null || !loc.DependentSlaves.ObjectIDExist(dependObject.DependentID))
                    {
                            // Every saved dependency is triggered on start and created new,
                            // whatever the grid row shows; only link action, link type and delay
                            // are taken from the row.
                            loc.AddDependentSlave(ModelData.Layout, dependObjectStatus.TheSlave,
                                    dependObject.LinkAction, TriggerOnEnum.Start, dependObject.LinkType,
                                    dependObject.TimeFromEvent, ModifyDependentEnum.Create);
                    }
                }
            }
        }

        /// <summary>
        /// Create dropdown list to Dependent on cells and button to delete dependent row
        /// </summary>
        private void CreateDependentObjectHashtable()
        {
            // Merge all in one dictionary
            SortedDictionary<string, string> hsValues = new SortedDictionary<string, string>();

            List<SectionData> sectionList = ModelData.Layout.GetSectionList();
            SectionData sec = null;
            for (int i = 0; i < sectionList.Count; i++)
            {
                sec = sectionList[i];
                // Example: a section named S5 with ID 12 gives the key "S512"; removing "S5"
                // leaves "12", which is read as section 12. Add throws if two entries produce the
                // same key.
                hsValues.Add(sec.Name + sec.ID.ToString(), sec.Name);
            }

            // Only measure fields, signal lamps and valves can be chosen as dependent locations.
            List<LocationData> locations = ModelData.Layout.FindLocations(new LocationEnum[] {LocationEnum.MeasureField, 
                                                                    LocationEnum.SignalLamp, LocationEnum.Valve});
            // Show all locations except the current ones
            locations = locations.Except(LocationList).ToList<LocationData>();

            for (int i = 0; i < locations.Count; i++)
            {
                // The hyphen makes the text left after the name parse as a negative number.
                // Example: "V3-17" with name "V3" leaves "-17", which CellChanged reads as
                // location 17.
                hsValues.Add(String.Format("{0}-{1}", locations[i].Name, locations[i].ID.ToString()),
                        locations[i].Name);
            }

            // Set Hashtable to the column
            int col = this.netFlexGridDependsOn.Cols["DependObject"].SafeIndex;
            // The column is typed as string so cell values are compared with the string keys of
            // the map.
            netFlexGridDependsOn.Cols[col].DataType = typeof(String);
            this.netFlexGridDependsOn.Cols[col].DataMap = hsValues;

            // Set Dependent Type
            Dictionary<DependentObject.LinkTypeEnum, string> dependTypeValues = new Dictionary<DependentObject.LinkTypeEnum, string>();
            dependTypeValues.Add(DependentObject.LinkTypeEnum.StartToStart, "Start to start");
            dependTypeValues.Add(DependentObject.LinkTypeEnum.EndToStart, "End to start");
            col = this.netFlexGridDependsOn.Cols["LinkType"].SafeIndex;
            // The link-type cell holds the enum value, which CellChanged converts to an int and
            // then back to the enum.
            netFlexGridDependsOn.Cols[col].DataType = typeof(DependentObject.LinkTypeEnum);
            this.netFlexGridDependsOn.Cols[col].DataMap = dependTypeValues;
        }

        /// <summary>
        /// On an empty row, only column 1 can be edited, and only when the row above is filled or
        /// this is the first scrollable row; this keeps filled rows contiguous.
        /// </summary>
        private void netFlexGridDependsOn_BeforeEdit(object sender, RowColEventArgs e)
        {
            // Cancel if row is empty
            if (this.netFlexGridDependsOn.Rows[e.Row].UserData == null)
            {
                // Edit object row
                if (e.Col != 1)
                {
                    e.Cancel = true;
                    return;
                }

                // Cancel if the previous row is empty
                if (e.Row != this.netFlexGridDependsOn.Rows.Fixed && this.netFlexGridDependsOn.Rows[e.Row - 1].UserData == null)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void netFlexGridDependsOn_CellChanged(object sender, RowColEventArgs e)
        {
            // EnableEvents is false while PrintOneRow or bt_Click write cells, so only user edits
            // are handled here.
            if (EnableEvents)
            {
                DependentObject depObj = null;

                // A filled row updates its cloned DependentObject in place; an empty row may
                // create a new one below.
                if (this.netFlexGridDependsOn.Rows[e.Row].UserData != null)
                {
                    depObj = (DependentObject)((RowInfo)this.netFlexGridDependsOn.Rows[e.Row].UserData).TheObject;

                    switch (this.netFlexGridDependsOn.Cols[e.Col].Name)
                    {
                        case "DependObject":
                            string key = Convert.ToString(this.netFlexGridDependsOn[e.Row, e.Col]);
                            string objectName = (string)this.netFlexGridDependsOn.Cols[e.Col].DataMap[key];
                            // A value missing from the map leaves the object unchanged, but the
                            // change is still recorded below.
                            if (objectName == null) break;
                            key = key.Substring(objectName.Length);
                            int dependId = Convert.ToInt32(key);
                            bool dependIsSec = true;
                            // A negative parsed ID comes from a location key, because of its
                            // hyphen; sections parse as positive.
                            if (dependId < 0)
                            {
                                dependIsSec = false;
                                dependId = -dependId;
                            }
                            depObj.DependentID = dependId;
                            depObj.ObjectTypeIsSection = dependIsSec;
                            break;
                        case "LinkType":
                            depObj.LinkType = (DependentObject.LinkTypeEnum)Convert.ToInt32(this.netFlexGridDependsOn[e.Row, e.Col]);
                            break;
                        case "Delay":
                            // Example: entering 3 stores 10800 seconds.
                            depObj.TimeFromEvent = Convert.ToInt32(this.netFlexGridDependsOn[e.Row, e.Col]) * 3600;     // Hours to seconds
                            break;
                    }

                    // Marks the grid itself (the sender) so SaveData knows to write the rows back.
                    ControlValueChanged(sender, e);
                    return;
                }

                string key2 = Convert.ToString(this.netFlexGridDependsOn[e.Row, e.Col]);
                // Clearing an empty row's cell does nothing; any other value makes the row a new
                // dependency.
                if (key2 != "")
                {
                    string objectName = (string)this.netFlexGridDependsOn.Cols[e.Col].DataMap[(object)key2 ];
                    key2 = key2.Substring(objectName.Length);
                    int dependId = Convert.ToInt32(key2);
                    bool dependIsSec = true;
                    if (dependId < 0)
                    {
                        dependIsSec = false;
                        dependId = -dependId;
                    }
                    // New dependencies start with no link action, End to start and zero delay; the
                    // user can change these in the row afterwards.
                    depObj = new DependentObject(dependId, dependIsSec, LinkActionTypeEnum.DoNotDoAnything, DependentObject.LinkTypeEnum.EndToStart, 0);

                    this.netFlexGridDependsOn.Rows[e.Row].UserData = new RowInfo(depObj);

                    // Fills the rest of the row and adds its remove button.
                    PrintOneRow(this.netFlexGridDependsOn.Rows[e.Row]);

                    // Add a row to traial empty row
                    if (e.Row == this.netFlexGridDependsOn.Rows.Count - 1)
                    {
                        // Filling the last row adds one more empty row, so there is always a place
                        // to add another dependency.
                        Row lastRow = this.netFlexGridDependsOn.Rows.Add();
                        if (lastRow.SafeIndex % 2 == 0)
                        {
                            lastRow.Style = EvenRowStyle;
                        }
                    }

                    ControlValueChanged(sender, e);
                }
            }
        }

        /// <summary>
        /// Remove 'this dependence' button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_Click(object sender, EventArgs e)
        {
            // The default button is No, so pressing Enter keeps the dependency.
            if (MessageBox.Show("Do you want to remove the dependency?", "Remove dependency", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                EnableEvents = false;

                // Find row that should be removed
                int i = this.netFlexGridDependsOn.Rows.Fixed;
                // Finds the row by reference equality between its RowInfo and the button's Tag.
                for (; i < this.netFlexGridDependsOn.Rows.Count; i++)
                {
                    if (this.netFlexGridDependsOn.Rows[i].UserData == ((Button)sender).Tag) break;
                }
                netFlexGridDependsOn.Controls.Remove(((RowInfo)this.netFlexGridDependsOn.Rows[i].UserData).RemoveButton);

                // The row is emptied rather than deleted, so the number of rows stays the same.
                this.netFlexGridDependsOn.Rows[i].Clear(ClearFlags.Content);
                this.netFlexGridDependsOn.Rows[i].UserData = null;

                // If a row between rows in the table then move rows below one step up
                if (i < this.netFlexGridDependsOn.Rows.Count - 1)
                {
                    // Moves every row below up one place, so the emptied row ends up at the bottom
                    // and filled rows stay contiguous.
                    this.netFlexGridDependsOn.Rows.MoveRange(i + 1, this.netFlexGridDependsOn.Rows.Count - i - 1, i);
                }

                // One row height, used to move the remaining buttons up with their rows.
                int height = this.netFlexGridDependsOn.Rows[1].HeightDisplay;

                // Find and set color so the dependent row get yellowish
                for (int j = this.netFlexGridDependsOn.Rows.Fixed; j < this.netFlexGridDependsOn.Rows.Count; j++)
                {
                    // Rows below the removed one have changed index, so striping is redone for
                    // every row, including clearing the style on odd rows.
                    if (j % 2 == 0)
                    {
                        this.netFlexGridDependsOn.Rows[j].Style = EvenRowStyle;
                    }
                    else
                    {
                        this.netFlexGridDependsOn.Rows[j].Style = null;
                    }
                }

                foreach (Control ctrl in netFlexGridDependsOn.Controls)
                {
                    // Only buttons below the clicked one are moved, matching the rows moved up by
                    // MoveRange.
                    if (ctrl is Button && ctrl.Top > ((Button)sender).Top)
                    {
                        ctrl.Location = new Point((int)ctrl.Left, ctrl.Top - height);
                    }
                }

                // Tagging the grid makes SaveData write the reduced list even if no cell was
                // edited.
                this.netFlexGridDependsOn.Tag = 1;
                dirty = true;

                EnableEvents = true;
            }
        }

        /// <summary>
        /// Shared change marker: setting the sender's Tag is what SaveData checks on the grid, and
        /// dirty flags the tab as modified.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            ((Control)sender).Tag = 1;
            dirty = true;
        }
    }
}
