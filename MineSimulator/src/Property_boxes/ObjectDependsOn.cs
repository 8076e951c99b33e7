/*
 * Shows and edits, in a flex grid, the sections and locations that a set of locations depends on,
 * for use as a property tab. The constructor builds the controls, then Init sets the texts, the
 * row striping and the drop-down maps, and LoadData fills the grid from the first location. Each
 * filled row keeps a cloned DependentObject in its RowInfo user data, and the cell events edit
 * that object or create one on an empty row. A delete button over column 0 removes a row. SaveData
 * writes the rows back to every location, but only after an edit has set the grid's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Property_boxes
{
	public class ObjectDependsOn : PropertyTab
	{
        private System.ComponentModel.IContainer components = null;
        private NETFlexGrid.NETFlexGrid netFlexGridDependsOn;
        private System.Windows.Forms.Label labelInformation;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// The locations being edited together. The first one supplies the grid contents, and all
        /// of them receive the saved dependencies.
        /// </summary>
        private List<LocationData> LocationList;
        /// <summary>
        /// Grid style with a light yellow background, used for rows with an even index.
        /// </summary>
        private CellStyle EvenRowStyle;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal releases the designer container. The base class is disposed in
			// either case.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectDependsOn));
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
            // ObjectDependsOn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ObjectDependsOn";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridDependsOn)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Grid background used when the edited locations do not share the same dependent masters.
        /// </summary>
        private Color ColorDifferent = DataStorage.ColorDifferent;
        /// <summary>
        /// Number of rows allocated by the designer. Init replaces it with the grid's actual row
        /// count, and FillDependentObjects fills these rows before it appends new ones.
        /// </summary>
        private int RowsInTable = 12;

        public ObjectDependsOn(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Dependency1, modelData)
        {
            InitializeComponent();
            this.LocationList = locList;
            // Init must run before LoadData, because filling rows needs EvenRowStyle and the
            // column data maps.
            Init();
            LoadData(locList);
        }


        private void Init()
        {
            this.Caption = MainForm.rm.GetString("SectionProperties_DependsOn_Caption");
            this.labelInformation.Text = MainForm.rm.GetString("Label_DependsOn_Information_Text");
            this.toolTip1.SetToolTip(netFlexGridDependsOn, "The objects that this section depends on. The type of dependance is also shown in the table");
            EvenRowStyle = this.netFlexGridDependsOn.Styles.Add("EvenRow", this.netFlexGridDependsOn.Styles.Normal);
            EvenRowStyle.BackColor = Color.LightYellow;

            // Captured before any rows are appended, so it stays the count of pre-allocated rows.
            RowsInTable = this.netFlexGridDependsOn.Rows.Count;
            CreateDependentObjectHashtable();
        }

		public override bool SaveData(out string error)
		{
			error = "";
            // Builds a copy of the edited list with a clone of the first location in front. The
            // loop skips index 0, so every original location is still saved once. At least one
            // location is required, since LocationList[0] is read outside the try block.
            List<LocationData> locList = new List<LocationData>();
            locList.AddRange(LocationList.GetRange(0, LocationList.Count));
			locList.Insert(0, (LocationData) LocationList[0].Clone());			

			LocationData loc = null;
			try
			{
				for(int n=0; n<locList.Count; n++)
				{
					loc = locList[n];
					// A null grid Tag means nothing was edited since loading, and the locations
					// are left untouched.
					if(n!=0 && netFlexGridDependsOn.Tag != null)
					{
						SaveDependentObjects(loc);
					}
				}
			}
		    catch(Exception e)
			{
				// Any exception while rewriting dependencies stops the save, and its message is
				// returned through error.
				error = e.Message;
				return false;
			}

			return true; 
		}

        private void LoadData(List<LocationData> locList)
        {
            LocationData prevLoc = null;
            LocationData loc = null;

            // Every location is compared with the first. A mismatch in presence or content colours
            // the grid but does not stop the loop.
            for (int n = 0; n < locList.Count; n++)
            {
                loc = locList[n];
                if (prevLoc != null &&
                    ((prevLoc.DependentMasters == null && loc.DependentMasters != null) ||
                     (prevLoc.DependentMasters != null && loc.DependentMasters == null) ||
                     (prevLoc.DependentMasters != null && !prevLoc.DependentMasters.IsEqual(loc.DependentMasters))))
                {
                    netFlexGridDependsOn.BackColor = ColorDifferent;
                    continue;
                }

                // Only the first location (n is 0) fills the grid, so the shown rows always come
                // from it even when the others differ.
                if (prevLoc == null)
                    FillDependentObjects(loc);

                if (n == 0)
                    prevLoc = loc;
            }

            // Clears the edit markers that filling may have set, so a freshly loaded tab does not
            // save.
            ResetTAG(this.Controls);
            dirty = false;
        }

        private void ResetTAG(Control.ControlCollection ctr)
        {            
            foreach (Control  c in ctr)
            {
                // Containers other than the grid are searched recursively and keep their own Tag.
                // The grid and leaf controls have their Tag cleared.
                if (c.Controls.Count > 0 && c != this.netFlexGridDependsOn)
                {
                    ResetTAG(c.Controls);
                }
                else
                {                    
                    c.Tag = null;
                }
            }

        }
		private void FillDependentObjects(LocationData loc)
	    {
            int n;

            //Fill the backgroundcolor on every second row
            for (n = netFlexGridDependsOn.Rows.Fixed; n < netFlexGridDependsOn.Rows.Count; n++)
            {
                // Stripes the pre-allocated rows by absolute row index, including rows that stay
                // empty.
                if (n % 2 == 0)
                    netFlexGridDependsOn.Rows[n].Style = EvenRowStyle;
            }

            Row row = null;

            if (loc.DependentMasters != null)
            {
                DependentObject depObj = null;

                for (n = 0; n < loc.DependentMasters.Count; n++)
                {
                    depObj = loc.DependentMasters[n];
                    // A deep clone is kept, so grid edits change only the copy until SaveData
                    // rebuilds the location's masters.
                    depObj = (DependentObject)SyvoLia.Baseclasses.Cloner.Clone(depObj);

                    // Example: with one fixed row and 12 rows in the table, masters 0 to 10 go
                    // into rows 1 to 11, and master 11 onwards is appended.
                    if (n < RowsInTable - netFlexGridDependsOn.Rows.Fixed)
                        row = netFlexGridDependsOn.Rows[n + netFlexGridDependsOn.Rows.Fixed];
                    else
                    {
                        row = netFlexGridDependsOn.Rows.Add();
                        // Appended rows are striped by master index, which matches the even-row
                        // striping when there is one fixed row.
                        if (n % 2 == 1)
                            row.Style = EvenRowStyle;
                    }

                    row.UserData = new RowInfo(depObj);
                    PrintOneRow(row);

                }
            }
        }

        private void PrintOneRow(Row row)
        {
            // Turns events off so the cell writes below are not treated as user edits by the
            // CellChanged handler.
            EnableEvents = false;
            RowInfo userData = (RowInfo)row.UserData;
            DependentObject depObj = (DependentObject)userData.TheObject;

            if (depObj.ObjectTypeIsSection == true)
            {
                SectionData sec = null;
                sec = ModelData.Layout.FindSection(depObj.DependentID);
                // Sections show as name followed directly by ID, and locations as name, dash, ID.
                // These strings must match the keys built in CreateDependentObjectHashtable.
                row["DependObject"] = string.Format("{0}{1}", sec.Name, sec.ID);
            }
            else
            {
                LocationData loc = null;
                loc = ModelData.Layout.FindLocation(depObj.DependentID);
                row["DependObject"] = string.Format("{0}-{1}", loc.Name, loc.ID);
            }

            // The delay is stored in seconds and shown in hours, so 7200 is displayed as 2.
            row["Delay"] = depObj.TimeFromEvent/3600;
            row["LinkType"] = depObj.LinkType;

            //Draw button
            Rectangle r = this.netFlexGridDependsOn.GetCellRect(row.SafeIndex, 0);

            Button bt = new Button();

            bt.Image = this.imageList1.Images[0];
            bt.Text = "";
            bt.Size = new System.Drawing.Size(r.Width, r.Height);
            bt.Location = new Point(r.Left, r.Top);
            // The button's Tag holds the same RowInfo instance, so bt_Click can find its row by
            // reference.
            bt.Tag = row.UserData;
            bt.Click += new System.EventHandler(this.bt_Click);

            userData.RemoveButton = bt;

            this.netFlexGridDependsOn.Controls.Add(bt);

            EnableEvents = true;
        }

	    private void SaveDependentObjects(LocationData loc)
        {
		    DependentObject depObj = null;
            // Existing dependent masters are removed first, and the grid rows then become the
            // complete new set.
            loc.RemoveAllDependentObjects(ModelData.Layout, ObjectTypeEnum.DependentMaster, TypeEnum.All);
		    int row;
		    ObjectDependencyStatus depStatus = null;
		    for(row = netFlexGridDependsOn.Rows.Fixed; row<netFlexGridDependsOn.Rows.Count ; row++)
		    {
			    // Stops at the first row without data. This works because BeforeEdit and bt_Click
			    // keep the filled rows contiguous from the top.
			    if (netFlexGridDependsOn.Rows[row].UserData == null)
                    break;

			    depObj = (DependentObject) ((RowInfo) netFlexGridDependsOn.Rows[row].UserData).TheObject;
                depStatus = loc.GetDependencyStatus(ModelData.Layout, depObj);
                // A location is never made to depend on itself. An ID already present is not added
                // twice. Each master is added with a start trigger.
                if (depObj.DependentID != ((SceneElement)loc).ID)
		        {
					if (loc.DependentMasters == null || loc.DependentMasters.ObjectIDExist(depObj.DependentID) == false )
						Common.AddDependentMaster(ModelData.Layout, depStatus.TheMaster, loc, depObj.LinkAction, TriggerOnEnum.Start, depObj.LinkType, depObj.TimeFromEvent);
			    }
		    }
	    }

        private void CreateDependentObjectHashtable()
        {
            // Maps each display string to the object's name. The key appears in the cell, and the
            // name's length is used later to strip the prefix and recover the ID. Add throws if
            // two objects produce the same string.
            SortedDictionary<string, string> sDep = new SortedDictionary<string, string>();
            List<SectionData> secList = ModelData.Layout.GetSectionList();
            SectionData sec = null;
            LocationData loc = null;
            for (int n = 0; n < secList.Count; n++)
            {
                sec = secList[n];
                sDep.Add(sec.Name + sec.ID.ToString(), sec.Name);
            }

            List<LocationData> locList = ModelData.Layout.FindLocations(new LocationEnum[] { LocationEnum.MeasureField, LocationEnum.SignalLamp, LocationEnum.Valve });
            // Locations being edited are excluded from the choices.
            locList = locList.Except(LocationList).ToList();
            for (int n = 0; n < locList.Count; n++)
            {
                sDep.Add(string.Format("{0}-{1}", locList[n].Name, locList[n].ID.ToString()), locList[n].Name);
            }

            int col = this.netFlexGridDependsOn.Cols["DependObject"].SafeIndex;
            this.netFlexGridDependsOn.Cols[col].DataType = typeof(System.String);
            this.netFlexGridDependsOn.Cols[col].DataMap = sDep;

            // Maps the link type values to the texts shown in the LinkType drop-down.
            Dictionary<DependentObject.LinkTypeEnum, string> sLinkType = new Dictionary<DependentObject.LinkTypeEnum, string>();
            sLinkType.Add(DependentObject.LinkTypeEnum.FromStart, "Start to start");
            sLinkType.Add(DependentObject.LinkTypeEnum.FromEnd, "End to start");

            col = this.netFlexGridDependsOn.Cols["LinkType"].SafeIndex;
            this.netFlexGridDependsOn.Cols[col].DataType = typeof(DependentObject.LinkTypeEnum);
            this.netFlexGridDependsOn.Cols[col].DataMap = sLinkType;
        }

        private void netFlexGridDependsOn_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // On an empty row only column 1 may be edited, and only on the first data row or
            // directly after a filled row. This keeps filled rows contiguous.
            if (this.netFlexGridDependsOn.Rows[e.Row].UserData == null)
            {
                if (e.Col != 1)
                {
                    e.Cancel = true;
                }
                else if (e.Row != netFlexGridDependsOn.Rows.Fixed)
                {
                    if (this.netFlexGridDependsOn.Rows[e.Row - 1].UserData == null)
                        e.Cancel = true;
                }
            }
        }

        private void netFlexGridDependsOn_CellChanged(object sender, RowColEventArgs e)
        {
            if (EnableEvents == false)
                return;


            if (this.netFlexGridDependsOn.Rows[e.Row].UserData != null)
            {
                DependentObject depObj = (DependentObject)((RowInfo)this.netFlexGridDependsOn.Rows[e.Row].UserData).TheObject;

                switch (this.netFlexGridDependsOn.Cols[e.Col].Name)
                {
                    case "DependObject":

                        string t = Convert.ToString(this.netFlexGridDependsOn[e.Row, e.Col]);
                        // A key that is not in the map gives null, and the edit is ignored.
                        string tLocName = (string)this.netFlexGridDependsOn.Cols[e.Col].DataMap[t];
                        if (tLocName == null) break;

                        // Example: "Pump-5" minus the name "Pump" leaves "-5", which parses as -5,
                        // so it is location 5. "Shaft5" leaves "5", so it is section 5.
                        t = t.Substring(tLocName.Length);

                        Int32 locID = Convert.ToInt32(t);
                        bool isSec = true;
                        if (locID < 0)
                        {
                            isSec = false;
                            locID = -locID;
                        }

                        depObj.DependentID = locID;
                        depObj.ObjectTypeIsSection = isSec;
                        break;
                    case "LinkType":
                        depObj.LinkType = (DependentObject.LinkTypeEnum)Convert.ToInt32(this.netFlexGridDependsOn[e.Row, e.Col]);
                        break;
                    case "Delay":
                        // Hours typed in the cell are converted back to seconds, so 2 becomes
                        // 7200.
                        depObj.TimeFromEvent = Convert.ToInt32(this.netFlexGridDependsOn[e.Row, e.Col]) * 3600;
                        break;
                }

                // Marks the grid Tag so SaveData writes the change.
                ControlValueChanged(sender, e);
                return;
            }


            // Picking an object on an empty row creates a new dependency with an end-to-start
            // link, no link action and zero delay.
            string s = Convert.ToString(this.netFlexGridDependsOn[e.Row, e.Col]);
            if(s != "")
            {
                string locName = (string)this.netFlexGridDependsOn.Cols[e.Col].DataMap[s];

                s = s.Substring(locName.Length);

                Int32 ID = Convert.ToInt32(s);
                bool isSec = true;
                if (ID < 0)
                {
                    isSec = false;
                    ID = -ID;
                }
                
                DependentObject depObj = new DependentObject(ID, isSec, LinkActionTypeEnum.DoNotDoAnything, DependentObject.LinkTypeEnum.FromEnd, 0);
                this.netFlexGridDependsOn.Rows[e.Row].UserData = new RowInfo(depObj);
                PrintOneRow(this.netFlexGridDependsOn.Rows[e.Row]);

                // Filling the last row appends another row, so an empty row is always available
                // for the next entry.
                if (e.Row == this.netFlexGridDependsOn.Rows.Count - 1)
                {
                    Row row = this.netFlexGridDependsOn.Rows.Add();
                    if (row.SafeIndex%2 == 0)
                        row.Style = EvenRowStyle;

                }

                ControlValueChanged(sender, e);
            }

        }

        private void bt_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("Do you want to remove the dependency?", "Remove dependency", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                EnableEvents = false;
                //remove object from grid
                int row;
                for (row = this.netFlexGridDependsOn.Rows.Fixed; row < this.netFlexGridDependsOn.Rows.Count; row++)
                {
                    // Finds the row whose RowInfo is the same instance as the clicked button's
                    // Tag.
                    if (this.netFlexGridDependsOn.Rows[row].UserData == ((Button)sender).Tag)
                        break;
                }

                this.netFlexGridDependsOn.Controls.Remove(((RowInfo)this.netFlexGridDependsOn.Rows[row].UserData).RemoveButton);

                this.netFlexGridDependsOn.Rows[row].Clear(ClearFlags.Content);
                this.netFlexGridDependsOn.Rows[row].UserData = null;
                // Shifts the later rows up over the cleared row, which keeps the filled rows
                // contiguous for SaveData and BeforeEdit.
                if(row<this.netFlexGridDependsOn.Rows.Count-1)
                    this.netFlexGridDependsOn.Rows.MoveRange(row + 1, this.netFlexGridDependsOn.Rows.Count - row - 1, row);
                int rowHeigth = this.netFlexGridDependsOn.Rows[1].HeightDisplay;
                // Row positions changed, so all rows are striped again by index.
                for (row = this.netFlexGridDependsOn.Rows.Fixed; row < this.netFlexGridDependsOn.Rows.Count; row++)
                {
                    if (row % 2 == 0)
                        this.netFlexGridDependsOn.Rows[row].Style = EvenRowStyle;
                    else
                        this.netFlexGridDependsOn.Rows[row].Style = null;

                }


                // The buttons are child controls, not cells, so every button below the removed one
                // is moved up by one row height. The clicked button was already removed from the
                // grid.
                foreach (Control ctr in this.netFlexGridDependsOn.Controls)
                {
                    if (ctr is Button && ctr.Top > ((Button)sender).Top)
                    {
                        ((Button)ctr).Location = new Point(ctr.Left, ctr.Top - rowHeigth);
                        
                    }
                }

                // Removal counts as an edit, so SaveData rewrites the dependencies.
                this.netFlexGridDependsOn.Tag = 1;
                dirty = true;

                EnableEvents = true;
            }            
        }


        /// <summary>
        /// Marks the sending control (the grid) as edited and flags the tab as dirty.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            ((System.Windows.Forms.Control)sender).Tag = 1;
            dirty = true;
        }
    }
}
