using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// SectionDependentSlaves is a PropertyTab to present the sections that a given section depends on.
	/// </summary>
	public class SectionDependentSlaves : PropertyTab
	{
		private System.ComponentModel.IContainer components;
        private NETFlexGrid.NETFlexGrid netFlexGridDependsOn;
        private Label labelInformation;
        private ImageList imageList1;
		private List<SectionData> SectionList;

		/// <summary>
		/// Background used when the selected sections have different dependencies.
		/// </summary>
		private Color ColorDifferent = DataStorage.ColorDifferent;

		private CellStyle EvenRowStyle;

		private int RowsInTable = 12;

		#region Constructor
		/// <summary>
		/// Constructor for the SectionDependentSlaves. Takes a list of SectionDatas and the ModelDataHolder 
		/// and fills the datagrid.
		/// </summary>
		/// <param name="gsList">The list of SectionDatas to show properties for</param>
		/// <param name="modelData">The ModelDataHolder for the sections</param>
		public SectionDependentSlaves(List<SectionData> gsList, ModelDataHolder modelData) : base(PropertyTabTypeEnum.Dependency2, modelData)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Init();
			// Load data into the datagrid.
			LoadData(gsList, false);
		}

		/// <summary>
		/// The init function initializes the form.
		/// </summary>
		private void Init()
		{
			this.Visible = false;
			// Load all resource strings.
			this.Caption = MainForm.rm.GetString("SectionProperties_DependentSlaves_Caption");
			this.labelInformation.Text = MainForm.rm.GetString("Label_DependendSlaves_Information_Text");

            toolTip1.SetToolTip(this.netFlexGridDependsOn, "The objects that this section depends on. The type of dependance is also shown in the table");

			// Create a stylesheet for even rows.
            EvenRowStyle = this.netFlexGridDependsOn.Styles.Add("EvenRow", this.netFlexGridDependsOn.Styles.Normal);
			EvenRowStyle.BackColor = Color.LightYellow;

            // Replaces the default with the designer's row count, fixed rows included.
            // FillDependtObjects reuses these rows before it adds new ones.
            RowsInTable = this.netFlexGridDependsOn.Rows.Count;

			CreateDependentObjectHashtable();
		}
		#endregion

		#region Save function
		/// <summary>
		/// SaveData is called by the mainform when saving anything. If the form is dirty then it should
		/// save its data. It will save all values in the datafields, so the sections properties are 
		/// identical after this call.
		/// </summary>
		/// <param name="error">If an reason for failing the save, it should be put in this string.</param>
		/// <returns>Returns true if ok save otherwise false</returns>
		public override bool SaveData(out string error)
		{
			error = "";

			List<SectionData> oldSectionList = (List<SectionData>)Cloner.Clone(SectionList);
			SectionData Nsec = null;
			try
			{
				int index = 0;
				// Leading subsections are skipped. The loop below uses the count of the copied
				// list, which matches this one.
				while (index < SectionList.Count && SectionList[index].IsSubSection)
					index++;
                bool isFirstsection = true;
				for (; index < oldSectionList.Count; index++)
				{
					// In all other cases it should only set for the clone element so that
					// the original is not affected by a no-OK exit from the dialog.
					if (isFirstsection)
						Nsec = (SectionData)SectionList[index].Clone();
					else
						Nsec = SectionList[index];
				    int count = 0;
					// The first main section gets two passes and every later one gets one. Later
					// sections are written straight into the list's objects.
					while (!Nsec.IsSubSection && count < (isFirstsection ? 2 : 1))
					{
						// If it is the last change made to the section, then apply it to the original SectionData Object
						if (count == 1 && isFirstsection)
							Nsec = SectionList[index];
						// When want to save the second clone, then we need to copy al changed data from the 
						// original sectiondata.						
						if (count != 0 || !isFirstsection)
						{
							// The grid's Tag is set only by an edit or a remove. Without one, the
							// dependencies already on the section stay as they are.
							if (this.netFlexGridDependsOn.Tag != null)
								SaveDependentObjects(Nsec);
						}
						count++;
					}
					isFirstsection = false;
				}
			}
			catch (Exception exc)
			{
				// Any failure is returned as the error text instead of being thrown.
				error = exc.Message;
				return false;
			}

			return true;
		}
		#endregion

		#region Load function
		private void LoadData(List<SectionData> sections, bool paste)
		{
			if (!paste)
				SectionList = sections;

			SectionData sec = null			/* Used for saving the first SectionData object */, 
						Nsec = null			/* actually loaded sectiondata object */;
			int index = 0;
			// Subsections are skipped. If the list has only subsections, the exception below is
			// thrown.
			while (index < sections.Count && sections[index].IsSubSection)
				index++;

			if (index < sections.Count)
			{
				Nsec = sections[index];
				if (!Nsec.IsSubSection)
				{
					for (int i = 0; i < sections.Count; i++)
					{
						Nsec = sections[i];
						if (!Nsec.IsSubSection)
						{
							if (sec != null)
							{
								// Check main section data to see if they are different.
								if ((sec.DependentSlaves == null && Nsec.DependentSlaves != null) ||
									(sec.DependentSlaves != null && Nsec.DependentSlaves == null) ||
									(sec.DependentSlaves != null && !sec.DependentSlaves.IsEqual(Nsec.DependentSlaves)))
								{
									// This one is different. Therefore the background color should be display overlapping the data.
									this.netFlexGridDependsOn.BackColor = this.ColorDifferent;
									// Sections that differ only colour the grid. The grid shows
									// the dependencies of the first main section.
									continue;
								}
							}
							
							// If the first section, then set the data into the datagrid.
							if (sec == null)
								FillDependtObjects(Nsec);

							if (sec == null)
								sec = Nsec;
						}
					}
				}
				// Does not descend into the grid, because each remove button's Tag holds the
				// RowInfo that bt_Click uses to find its row. The grid's own Tag is still cleared,
				// so SaveData sees no edits yet.
				ResetTAG(this.Controls);
			}
			else
				throw new Exception("Only main sections are allowed to show properties for! Select one or more main sections by selecting " + 
					"the proper select tool!");
			// Loading writes to the cells, so the tab is marked clean afterwards.
			this.dirty = false;
		}

		private void ResetTAG(Control.ControlCollection ctr)
		{
			foreach (Control c in ctr)
			{
				if (c.Controls.Count > 0 && c != netFlexGridDependsOn)
					ResetTAG(c.Controls);
				else
					c.Tag = null;
			}
		}

		private void FillDependtObjects(SectionData sec)
		{
			// Following is to "color" the grid in strips.
			int i = this.netFlexGridDependsOn.Rows.Fixed;
			for (; i < this.netFlexGridDependsOn.Rows.Count ; i++)
			{
				// Even grid row indices get the yellow style.
				if (i % 2 == 0)
				{					
					this.netFlexGridDependsOn.Rows[i].Style = EvenRowStyle;
				}
			}

			Row row = null;
			// This function traveres all of the sections list of dependentObjects and creates a new row in the grid for 
			// each object. Then it puts data for this object into the grid.
			if (sec.DependentSlaves != null)
			{
				DependentObject obj = null;
				ObjectDependencyStatus stat = null;
				for (i = 0; i < sec.DependentSlaves.Count; i++)
				{
					obj = sec.DependentSlaves[i];
					stat = sec.GetDependencyStatus(this.ModelData.Layout, obj);
					// If obj is not in the list then delete it from our list;
					if (stat.TheSlave == null)
					{						
						// Removes from the section's own list. The i-- keeps the loop on the
						// element that moved into this index.
						sec.DependentSlaves.RemoveAt(i--);
						continue;
					}

					// The row gets a copy, so grid edits reach the section only through
					// SaveDependentObjects.
					obj = (DependentObject)Cloner.Clone(obj);

					// If the table is allready presenting a dependency, then use this row to display the data without creating a new one.
					if (i < this.RowsInTable - this.netFlexGridDependsOn.Rows.Fixed)
					{
						// Rows the designer created are reused first. With 12 rows and one fixed
						// row, dependencies 0 to 10 fill rows 1 to 11, and the 12th is appended.
						row = this.netFlexGridDependsOn.Rows[i + this.netFlexGridDependsOn.Rows.Fixed];
					}
					else
					{
						row = this.netFlexGridDependsOn.Rows.Add();
						// Following is to "stripe" th grid.
						if (i%2 == 1)
							row.Style = EvenRowStyle;
					}
					row.UserData = new RowInfo(obj);

					this.PrintOneRow(row);
				}
			}
		}

		private void PrintOneRow(Row row)
		{
			// Stops CellChanged from treating the values written below as user edits.
			EnableEvents = false;
			RowInfo ri = (RowInfo)row.UserData;
			DependentObject obj = (DependentObject)ri.TheObject;
			SectionData section;
			LocationData location;
			if (obj.ObjectTypeIsSection)
			{
				section = null;
				section = this.ModelData.Layout.FindSection(obj.DependentID);
				// These formats must match the keys built in CreateDependentObjectHashtable, so
				// the text shown resolves through the column's DataMap.
				row["DependObject"] = string.Format("{0}{1}", section.Name, section.ID);
			}
			else 
			{
				location = null;
				location = this.ModelData.Layout.FindLocation(obj.DependentID);
				row["DependObject"] = string.Format("{0}-{1}", location.Name, location.ID);
			}

			// The model holds seconds and the grid shows whole hours. Integer division turns 5400
			// s into 1.
			row["Delay"] = obj.TimeFromEvent / 3600;
			row["LinkType"] = obj.LinkType;

			// The remove button is laid over column 0 of this row. Its Tag links it back to the
			// row.
			Rectangle rect = this.netFlexGridDependsOn.GetCellRect(row.SafeIndex, 0);
			Button but = new Button();
			but.Image = imageList1.Images[0];
			but.Text = "";
			but.Size = new Size(rect.Width, rect.Height);
			but.Location = new Point(rect.Left, rect.Top);
			but.Tag = row.UserData;
			but.Click += new EventHandler(bt_Click);
			ri.RemoveButton = but;
			this.netFlexGridDependsOn.Controls.Add(but);
			EnableEvents = true;
		}

		// This function traveres all the rows in the datagrid and creates a new DependentObject for each of them.
		// Then adds these objects to the list of DependentObjecs in the section.
		private void SaveDependentObjects(SectionData sec)
		{
			DependentObject obj = null;
			// Remove all current object. We create new ones from the data in the table.
			sec.RemoveAllDependentObjects(ModelData.Layout, ObjectTypeEnum.SectionType, TypeEnum.All);
			
			int i;
			ObjectDependencyStatus stat = null;
			// Stops at the first row without UserData, so only the unbroken run of filled rows is
			// saved. BeforeEdit and bt_Click keep filled rows together at the top.
			for (i = this.netFlexGridDependsOn.Rows.Fixed; (i < this.netFlexGridDependsOn.Rows.Count) && (this.netFlexGridDependsOn.Rows[i].UserData != null); i++)
			{
				obj = (DependentObject)((RowInfo)this.netFlexGridDependsOn.Rows[i].UserData).TheObject;
				stat = sec.GetDependencyStatus(this.ModelData.Layout, obj);
				// A section is never made to depend on itself, and an ID already in the list is
				// not added twice.
				if (obj.DependentID != ((SceneElement)sec).ID)
				{
					if (sec.DependentSlaves == null || 
						(!sec.DependentSlaves.ObjectIDExist(obj.DependentID)))
					{
						sec.AddDependentSlave(this.ModelData.Layout, stat.TheSlave, obj.LinkAction, SyvoLia.Baseclasses.TriggerOnEnum.Start, obj.LinkType, obj.TimeFromEvent, SyvoLia.Baseclasses.ModifyDependentEnum.OK);
					}
				}
			}
		}

		private void CreateDependentObjectHashtable()
		{
			// Following code is for creating the dobdownlists.
			// First one is for the names of the sections.
			SortedDictionary <string, string> hash = new SortedDictionary<string, string>();
			ArrayList SectionArray = ModelData.Layout.GetSections();
			SectionData SD = null;			
			for (int i = 0; i < SectionArray.Count; i++)
			{
				SD = (SectionData)SectionArray[i];
				// Add throws on a duplicate key, so two sections whose name and ID join to the
				// same text make this fail.
				hash.Add(SD.Name + SD.ID.ToString(), SD.Name);
			}

			// The location types a section can link to, as DependentListPropertyPage offers them
			List<LocationData> locLst = this.ModelData.Layout.FindLocations( new LocationEnum[]{LocationEnum.MeasureField, LocationEnum.SignalLamp, LocationEnum.Valve});
			for (int i = 0; i < locLst.Count; i++)
				hash.Add(string.Format("{0}-{1}", locLst[i].Name, locLst[i].ID.ToString()), locLst[i].Name);

			int col = this.netFlexGridDependsOn.Cols["DependObject"].SafeIndex;
			this.netFlexGridDependsOn.Cols[col].DataType = typeof(string);
			this.netFlexGridDependsOn.Cols[col].DataMap = hash;

			// The next one is for the type of link between the two sections. Start to End or End to start.
			Hashtable hash2 = new Hashtable();
			hash2.Add(DependentObject.LinkTypeEnum.StartToStart, "Start to start");
			hash2.Add(DependentObject.LinkTypeEnum.StartToEnd, "End to start");			
			col = this.netFlexGridDependsOn.Cols["LinkType"].SafeIndex;			
			this.netFlexGridDependsOn.Cols[col].DataType = typeof(DependentObject.LinkTypeEnum);
			this.netFlexGridDependsOn.Cols[col].DataMap = hash2;
		}
		#endregion

		private void netFlexGridDependsOn_BeforeEdit(object sender, RowColEventArgs e)
		{
			// Don't allow changing the data in the insertion line.
			if (this.netFlexGridDependsOn.Rows[e.Row].UserData == null)
			{
				// If we are in the combobox then allow modification, otherwise don't
				if (e.Col != 1)
				{
					// On an unfilled row only column 1, the object chooser, may be edited. An
					// unfilled row below another unfilled row is refused, so rows fill in order.
					e.Cancel = true;
					return;
				}

				// After the first combobox field is filled, then allow modification in the second one.
				// If it is the first row, then allow modification in the second field.
				if (e.Row != this.netFlexGridDependsOn.Rows.Fixed)
				{
					// If the row above is not edited so far, then cancel the editing
					if (this.netFlexGridDependsOn.Rows[e.Row - 1].UserData == null)
						e.Cancel = true;
				}
			}
		}

		// On the change of a field, then the data should be updated.
		private void netFlexGridDependsOn_CellChanged(object sender, RowColEventArgs e)
		{
			// Cells written by code (PrintOneRow, bt_Click) must not count as user edits.
			if (this.EnableEvents == false)
				return;

			if (this.netFlexGridDependsOn.Rows[e.Row].UserData != null)
			{
				DependentObject obj = (DependentObject)((RowInfo)this.netFlexGridDependsOn.Rows[e.Row].UserData).TheObject;
				// Change the data as needed.
				switch (this.netFlexGridDependsOn.Cols[e.Col].Name)
				{
					case "DependObject" :
						// Get the name written in the table.
						string name = Convert.ToString(this.netFlexGridDependsOn[e.Row, e.Col]);
						// Retrieve the key based on the stored datamap.
						string key = (string)this.netFlexGridDependsOn.Cols[e.Col].DataMap[name];
						if (key == null) break;
						// Strip the name of the section to have only the ID as a potential -/+ sign (section or storage location)
						name = name.Substring(key.Length);
						// Convert it to a number and find out if it is positive or negative
						int ID = Convert.ToInt32(name);
						// The cell text is the DataMap key, i.e. name plus ID. Cutting off the
						// name leaves the ID, and a location's "-" makes it negative: "Shaft-7"
						// leaves "-7", read as location 7, while "B12" leaves "12", read as
						// section 12.
						bool sectionType = true;
						if (ID < 0)
						{
							sectionType = false;
							ID = -ID;
						}
						// Set the ID and type of the section.
						obj.DependentID = ID;
						obj.ObjectTypeIsSection = sectionType;
						break;

					case "LinkType" :
						// Convert the written data to the enum type.
						obj.LinkType = (DependentObject.LinkTypeEnum)Convert.ToInt32(this.netFlexGridDependsOn[e.Row, e.Col]);
						break;

					case "Delay" :
						// Convert it to hours.
						obj.TimeFromEvent = Convert.ToInt32(this.netFlexGridDependsOn[e.Row, e.Col]) * 3600;
						break;
				}
				// The sender is the grid, so its Tag is set, which SaveData checks before saving.
				ControlValueChanged(sender, e);
			}
			else
			{
				// Row wich was not filled out.
				// Should check to see if a save update is needed.
				// Get the chosen section as string.
				string name = Convert.ToString(this.netFlexGridDependsOn[e.Row, e.Col]);
				// An empty selection creates no dependency.
				if (name != "")
				{
					// Get the sections name by retrieving the key based on the stored datamap.
					string key = (string)this.netFlexGridDependsOn.Cols[e.Col].DataMap[name];
					// Strip the name of the section to have only the ID as a potential -/+ sign.
					name = name.Substring(key.Length);
					// Convert it to a number and find out if it is positive or negative
					int ID = Convert.ToInt32(name);
					// Same parsing as for an edited row. A leading "-" left after the name marks a
					// location, and the sign is dropped from the stored ID.
					bool sectionType = true;
					if (ID < 0)
					{
						sectionType = false;
						ID = -ID;
					}

					// Create a new DependentObject for this DependencyObject and insert it into the userdata of the row.
					DependentObject obj = new DependentObject(ID, sectionType, LinkActionTypeEnum.DoNotDoAnything, DependentObject.LinkTypeEnum.StartToEnd, 0);
					this.netFlexGridDependsOn.Rows[e.Row].UserData = new RowInfo(obj);

					// Call this function to display the fields
					PrintOneRow(this.netFlexGridDependsOn.Rows[e.Row]);

					// If it is the last row, then display a new empty row.
					if (e.Row == this.netFlexGridDependsOn.Rows.Count - 1)
					{
						// Filling the last row appends a new empty row, so there is always a line
						// for the next entry.
						Row row = this.netFlexGridDependsOn.Rows.Add();
						if (row.SafeIndex % 2 == 0)
							row.Style = EvenRowStyle;
					}

					ControlValueChanged(sender, e);
				}
			}
		}		

		// If a delete button is pressed on the grid then delete the corresponding row.
		private void bt_Click(object sender, EventArgs e)
		{
			// Before deleting. Ask.
			if (MessageBox.Show("Do you want to remove the dependency?", "Remove dependency", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				EnableEvents = false;
				// Find the button in the datagrid.
				int i = this.netFlexGridDependsOn.Rows.Fixed;
				// Matches by reference, because the button's Tag is the same RowInfo object as the
				// row's UserData.
				for (; i < this.netFlexGridDependsOn.Rows.Count && this.netFlexGridDependsOn.Rows[i].UserData != (sender as Button).Tag; i++);

				this.netFlexGridDependsOn.Controls.Remove(((RowInfo)this.netFlexGridDependsOn.Rows[i].UserData).RemoveButton);
				// Clear the content on the selected row.
				this.netFlexGridDependsOn.Rows[i].Clear(ClearFlags.Content);
				// Clear the userdata part for the row.
				this.netFlexGridDependsOn.Rows[i].UserData = null;
				
				// Move all other rows above this one.
				if (i < this.netFlexGridDependsOn.Rows.Count - 1)
					this.netFlexGridDependsOn.Rows.MoveRange(i + 1, this.netFlexGridDependsOn.Rows.Count - i - 1, i);

				int rowHeight = this.netFlexGridDependsOn.Rows[1].HeightDisplay;
				// Resynch the stripes in the datagrid.
				i = this.netFlexGridDependsOn.Rows.Fixed;
				for (; i < this.netFlexGridDependsOn.Rows.Count; i++)
				{
					if (i % 2 == 0)
					{						
						this.netFlexGridDependsOn.Rows[i].Style = EvenRowStyle;
					}
					else
					{
						this.netFlexGridDependsOn.Rows[i].Style = null;
					}
				}
				foreach (Control c in this.netFlexGridDependsOn.Controls)
				{
					if (c is Button && c.Top > (sender as Button).Top)
						((Button)c).Location = new Point(c.Left, c.Top - rowHeight);
				}

				// Signal the data are changed.
				this.netFlexGridDependsOn.Tag = 1;
				this.dirty = true;						
				EnableEvents = true;
			}
		}

		// For all control that changes the data, call this function to set the dirty flag to true, 
		// that data are being changed.
		void ControlValueChanged(object sender, EventArgs e)
		{
			(sender as Control).Tag = 1;
			this.dirty = true;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionDependentSlaves));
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
            this.netFlexGridDependsOn.AutoAdjustSize = false;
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
            // SectionDependentSlaves
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "SectionDependentSlaves";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridDependsOn)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

	}
}
