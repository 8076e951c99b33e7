/*
 * Shows and edits, in a grid on a property tab, the objects that the selected main sections depend
 * on: other sections, or measure-field, signal-lamp and valve locations, each with a link type and
 * a delay in hours. The constructor builds the grid's drop-down maps, loads the first main
 * section's dependencies into the grid, and colours the grid when other selected main sections
 * have different ones. Each filled row carries a RowInfo that wraps a cloned DependentObject, plus
 * a remove button laid over column 0, and filled rows are kept in one block from the first
 * non-fixed row. Cell edits and removals set the grid's Tag and the dirty flag, and SaveData then
 * rewrites the dependent masters of every main section from the grid rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Collections;

using SyvoLia;
using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
	//====================================================================================
	/// <summary>
	/// This class contains the functions and methods needed for a control panel to set certain properties
	/// for any edge type.
	/// </summary>
	//====================================================================================
	public partial class SectionDependsOn : PropertyTab
	{
		/// <summary>
		/// The selection being edited. LoadData assigns it only when not pasting, and SaveData
		/// reads it.
		/// </summary>
		private List<SectionData>			SectionList;

		/// <summary>
		/// Grid background used when the selected main sections do not all have equal dependent
		/// masters.
		/// </summary>
		private readonly System.Drawing.Color	ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;
		private CellStyle					EvenRowStyle;
		/// <summary>
		/// Number of rows that exist before any dependencies are loaded; Init replaces the 12 with
		/// the designer's row count. FillDependtObjects reuses rows below this number and appends
		/// rows beyond it.
		/// </summary>
		private int							RowsInTable = 12;
		
		//----------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------
		public SectionDependsOn(List<SectionData> gsList, ModelDataHolder modelData) : base (PropertyTabTypeEnum.Dependency1, modelData)
		{
			InitializeComponent();
			
			// Init needs the grid and columns made by InitializeComponent, and LoadData needs the
			// data maps and even-row style made by Init.
			Init();
			LoadData(gsList, false);
		}

		//----------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------
		private void Init()
		{
			Visible = false;
			Caption					= MainForm.rm.GetString("SectionProperties_DependsOn_Caption");
			labelInformation.Text	= MainForm.rm.GetString("Label_DependsOn_Information_Text");
			
			toolTip1.SetToolTip(netFlexGridDependsOn, "The objects that this section depends on. The type of dependance is also shown in the table");

			//Init the style for even rows
			EvenRowStyle = netFlexGridDependsOn.Styles.Add("EvenRow", netFlexGridDependsOn.Styles.Normal);
			EvenRowStyle.BackColor = System.Drawing.Color.LightYellow;

			// Read before FillDependtObjects appends any rows, so it holds the initial count.
			RowsInTable = netFlexGridDependsOn.Rows.Count;

			CreateDependentObjectHashtable();
		}

		//----------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------
		public override bool SaveData(out string error)
		{
			//Prepare error string
			error = "";

			//Clone section list
			List<SectionData> backupSectionList = Cloner.Clone(SectionList) as List<SectionData>;
			SectionData tmpSec = null;

			try
			{
				//Get first main section in list
				int index = 0;
				// Skips leading sub sections. If every entry is a sub section, index ends at Count
				// and the loop below does nothing.
				for (; index < SectionList.Count && SectionList[index].IsSubSection; index++);
				
				int j;
				// True only on the first main section. There tmpSec starts as a clone and is
				// swapped for the real section on the inner loop's second pass, so each main
				// section is written once, through the list's own object.
				bool usedBackup = true;
				
				//Save dependent objects in all loaded sections (except sub sections)
				for (; index < backupSectionList.Count; index++)
				{
					if (usedBackup)
					{
						tmpSec = (SectionList[index]).Clone() as SectionData;
					}
					else
					{
						tmpSec = SectionList[index];
					}
					// Sub sections fail this test and are left untouched.
					for (j = 0; !tmpSec.IsSubSection && j < (usedBackup ? 2 : 1); j++)
					{
						if (j == 1 && usedBackup)
						{
							tmpSec = SectionList[index];
						}
						// Nothing is written unless the grid's Tag was set by an edit or a
						// removal. For the first main section the pass over the clone is skipped.
						if (!(j == 0 && usedBackup) && netFlexGridDependsOn.Tag != null)
						{
							SaveDependentObjects(tmpSec);
						}
					}
					usedBackup = false;
				}

			}
			catch (Exception e)
			{
				// Any exception stops the loop. Sections already written keep their new
				// dependencies, and the message is returned to the caller.
				error = e.Message;
				return false;
			}

			return true;
		}

		//----------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------
		private void LoadData(List<SectionData> sections, bool paste)
		{
			if (!paste)
			{
				SectionList = sections;
			}

			SectionData prevSec = null;
			SectionData sec = null;
			
			//Get first section
			int index = 0;
			for (; index < sections.Count && sections[index].IsSubSection; index++);
			if (index < sections.Count)
			{
				sec = sections[index];
				//If it is a sub section, we dont need to print any properties
				if (!sec.IsSubSection)
				{
					// Only the first main section fills the grid; each later main section is only
					// compared with it.
					for (int i = 0; i < sections.Count; i++)
					{
						sec = sections[i];
						if (!sec.IsSubSection)	//Would be true only for hydraulics which has both main and sub.
						{
							if (prevSec != null)
							{
								// They differ when exactly one of the two has no dependent
								// masters, or when IsEqual reports a mismatch. For example, if the
								// first has masters and a later one has none, the grid turns
								// ColorDifferent but still shows only the first section's list.
								if ((prevSec.DependentMasters == null && sec.DependentMasters != null) ||
									(prevSec.DependentMasters != null && sec.DependentMasters == null) ||
									(prevSec.DependentMasters != null && !prevSec.DependentMasters.IsEqual(sec.DependentMasters)))
								{
									netFlexGridDependsOn.BackColor = ColorDifferent;
									continue;
								}
							}
							if (prevSec == null)	// Fill in first section or only section
							{
								FillDependtObjects(sec);
							}
							if (prevSec == null)
							{
								prevSec = sec;
							}
						}
					}
				}
				// Clears the grid's Tag, so SaveData writes nothing unless the user edits or
				// removes a row afterwards.
				ResetTAG(Controls);
			}
			else
			{
				// Reached when the list is empty or holds only sub sections.
				throw new Exception("Only main sections are allowed to show properties for! Select one or more main sections by selecting the proper select tool!");
			}

			dirty = false;
		}

		//----------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------
		private void ResetTAG(Control.ControlCollection ctr)
		{
			// Recurses into controls that have children and nulls the Tag of childless controls.
			// The grid is never recursed into, even though it hosts the remove buttons, so its own
			// Tag is cleared instead. Containers with children keep their Tag.
			foreach (Control c in ctr)
			{
				if (c.Controls.Count > 0 && c != netFlexGridDependsOn)
				{
					ResetTAG(c.Controls);
				}
				else
				{
					c.Tag = null;
				}
			}
		}

		//----------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------
		private void FillDependtObjects(SectionData sec)
		{
			int i;
			// Applies the stripe style to even row indexes from the first non-fixed row onward.
			for (i = netFlexGridDependsOn.Rows.Fixed; i < netFlexGridDependsOn.Rows.Count; i++)
			{
				if (i % 2 == 0)
				{
					netFlexGridDependsOn.Rows[i].Style = EvenRowStyle;
				}
			}
			Row r = null;
			if (sec.DependentMasters != null)
			{
				DependentObject d = null; 
				for (i = 0; i < sec.DependentMasters.Count; i++)
				{
					d = sec.DependentMasters[i];
					// The grid edits a clone, so the section's own DependentObject changes only
					// through SaveData.
					d = Cloner.Clone(d) as DependentObject;
					// Reuses the existing rows while they last. For example, with 12 rows and 1
					// fixed row, masters 0 to 10 go into rows 1 to 11 and master 11 gets a new row
					// 12.
					if (i < RowsInTable - netFlexGridDependsOn.Rows.Fixed)
					{
						r = netFlexGridDependsOn.Rows[i + netFlexGridDependsOn.Rows.Fixed];
					}
					else
					{
						r = netFlexGridDependsOn.Rows.Add();
						// With one fixed row, master i sits in row i + 1, so an odd i means an
						// even row index, which matches the striping above.
						if (i % 2 == 1)
						{
							r.Style = EvenRowStyle;
						}
					}
					r.UserData = new SimDataStorage.RowInfo(d);
					PrintOneRow(r);
				}
			}
		}

		//----------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------
		private void PrintOneRow(Row row)
		{
			// Writing cells raises CellChanged. Turning events off keeps these writes from being
			// handled as user edits.
			EnableEvents = false;
			DependentObject d = ((SimDataStorage.RowInfo)row.UserData).TheObject as DependentObject;
			if (d.ObjectTypeIsSection)
			{
				SectionData s = null;
				s = ModelData.Layout.FindSection(d.DependentID);
				// These formats reproduce the keys built in CreateDependentObjectHashtable, so the
				// cell displays the mapped name.
				row["DependObject"] = string.Format("{0}{1}", s.Name, s.ID);
			}
			else
			{
				LocationData l = null;
				l = ModelData.Layout.FindLocation(d.DependentID);
				row["DependObject"] = string.Format("{0}-{1}", l.Name, l.ID);
			}
			// TimeFromEvent is held in seconds and shown in hours. CellChanged multiplies back by
			// 3600; for example, 7200 seconds shows as 2.
			row["Delay"] = d.TimeFromEvent / 3600;	//Time in hours
			row["LinkType"] = d.LinkType;

			//Create the remove button
			//This will determine how much horizontal space is off-limits in the FlexGrid control
			System.Drawing.Rectangle rc		= netFlexGridDependsOn.GetCellRect(row.SafeIndex, 0);

			Button bt			= new Button();
			bt.Image			= imageList1.Images[0];
			bt.Text				= "";
			// The button exactly covers the row's column-0 cell.
			bt.Size				= new System.Drawing.Size(rc.Width, rc.Height);
			bt.Location			= new System.Drawing.Point(rc.Left, rc.Top);
			// bt_Click finds the row whose UserData is this same RowInfo instance.
			bt.Tag				= row.UserData;
			bt.Click			+=new EventHandler(bt_Click);

			//Store the button in the row info so it can be accessed easily later
			((SimDataStorage.RowInfo)row.UserData).RemoveButton = bt;

			//Add the button to the FlexGrid interface
			netFlexGridDependsOn.Controls.Add(bt);

			EnableEvents = true;
		}

		//----------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------
		private void SaveDependentObjects(SectionData sec)
		{
			DependentObject d = null; 
			// Every dependent master of the section is dropped first, so the grid rows become its
			// complete list.
			sec.RemoveAllDependentObjects(ModelData.Layout, ObjectTypeEnum.DependentMaster, TypeEnum.All);
			// Stops at the first empty row. BeforeEdit and bt_Click keep filled rows together, so
			// no filled row lies beyond it.
			for (int i = netFlexGridDependsOn.Rows.Fixed; i < netFlexGridDependsOn.Rows.Count && netFlexGridDependsOn.Rows[i].UserData != null; i++)
			{
				d = ((SimDataStorage.RowInfo)netFlexGridDependsOn.Rows[i].UserData).TheObject as DependentObject;
				ObjectDependencyStatus ods = sec.GetDependencyStatus(ModelData.Layout, d);
				// An entry carrying the section's own ID is not added, and the next check skips
				// IDs already added from earlier rows.
				if (d.DependentID != ((SceneElement)sec).ID)
				{
					if (sec.DependentMasters == null || !sec.DependentMasters.ObjectIDExist(d.DependentID))
					{
						// Each added master triggers on start and keeps the row's link action,
						// link type and delay in seconds.
						Common.AddDependentMaster(ModelData.Layout, ods.TheMaster, sec, d.LinkAction, TriggerOnEnum.Start, d.LinkType, d.TimeFromEvent);
					}
				}
			}
		}

		//----------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------
		private void CreateDependentObjectHashtable()
		{
			// The keys are the exact strings PrintOneRow writes into the DependObject column, and
			// the values are the plain names displayed; the sorted dictionary keeps them in key
			// order.
			SortedDictionary<string, string> stringPairs = new SortedDictionary<string, string>();

			System.Collections.ArrayList sectionNodes = ModelData.Layout.GetSections();

			SectionData section = null;
			for (int i = 0; i < sectionNodes.Count; i++)
			{
				section = sectionNodes[i] as SectionData;
				// Add throws an ArgumentException if two entries build the same key.
				stringPairs.Add(section.Name + section.ID.ToString(), section.Name);
			}
			List <LocationData> loc = ModelData.Layout.FindLocations(new LocationEnum[] { LocationEnum.MeasureField, LocationEnum.SignalLamp, LocationEnum.Valve });
			for (int i = 0; i < loc.Count; i++)
			{
				// The dash before the ID lets CellChanged tell a location from a section: once the
				// name is cut off, "-7" parses as a negative number.
				stringPairs.Add(string.Format("{0}-{1}", loc[i].Name, loc[i].ID.ToString()), loc[i].Name);
			}

			int idx = netFlexGridDependsOn.Cols["DependObject"].SafeIndex;
			netFlexGridDependsOn.Cols[idx].DataType = typeof(string);
			// With this map the cell stores the key and displays the name, and CellChanged reads
			// the key back.
			netFlexGridDependsOn.Cols[idx].DataMap	= (IDictionary)stringPairs;


			// Maps each link type to the text shown in the LinkType column.
			Hashtable linkType					= new Hashtable();
			linkType.Add(DependentObject.LinkTypeEnum.FromStart,	"Start to start");
			linkType.Add(DependentObject.LinkTypeEnum.FromEnd,		"End to start");

			idx = netFlexGridDependsOn.Cols["LinkType"].SafeIndex;

			netFlexGridDependsOn.Cols[idx].DataType = typeof(DependentObject.LinkTypeEnum);
			netFlexGridDependsOn.Cols[idx].DataMap	= linkType;

		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void netFlexGridDependsOn_BeforeEdit(object sender, RowColEventArgs e)
		{
			// Only empty rows below the fixed rows are restricted; filled rows can be edited in
			// any column.
			if (e.Row >= netFlexGridDependsOn.Rows.Fixed && netFlexGridDependsOn.Rows[e.Row].UserData == null)
			{
				// An empty row can be filled only through column 1, which gives it its object.
				if (e.Col != 1)
				{
					e.Cancel = true;
					return;
				}
				//Must set value of previous row before allowing editing on next row
				if (e.Row != netFlexGridDependsOn.Rows.Fixed && netFlexGridDependsOn.Rows[e.Row - 1].UserData == null)
				{
					// Together these checks keep the filled rows in one block starting at the
					// first non-fixed row.
					e.Cancel = true;
				}
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void netFlexGridDependsOn_CellChanged(object sender, RowColEventArgs e)
		{
			// Off while PrintOneRow or bt_Click write to the grid, so their changes are ignored
			// here.
			if (EnableEvents)
			{
				if (netFlexGridDependsOn.Rows[e.Row].UserData != null)
				{
					DependentObject d = ((SimDataStorage.RowInfo)netFlexGridDependsOn.Rows[e.Row].UserData).TheObject as DependentObject;
					switch (netFlexGridDependsOn.Cols[e.Col].Name)
					{
						case "DependObject":
							string sectionName		= Convert.ToString(netFlexGridDependsOn[e.Row, e.Col]);
							// The cell holds a key such as "Shaft12", and its mapped name "Shaft"
							// is the prefix. A value that is not in the map leaves the object
							// unchanged.
							string prefix			= (string)netFlexGridDependsOn.Cols[e.Col].DataMap[sectionName];
							if (prefix == null) break;
							sectionName				= sectionName.Substring(prefix.Length);
							int id					= Convert.ToInt32(sectionName);
							bool isSection			= true;
							// Trace: "Shaft12" leaves "12", a section with ID 12, while "Valve-7"
							// leaves "-7", a location with ID 7.
							if (id < 0)
							{
								isSection			= false;
								id					= -id;
							}
							d.DependentID			= id;
							d.ObjectTypeIsSection	= isSection;

							break;
						case "LinkType":
							d.LinkType = (DependentObject.LinkTypeEnum)Convert.ToInt32(netFlexGridDependsOn[e.Row, e.Col]);
							break;
						case "Delay":
							// Converts hours from the grid back to seconds; for example, 2 becomes
							// 7200.
							d.TimeFromEvent = Convert.ToInt32(netFlexGridDependsOn[e.Row, e.Col]) * 3600;
							break;
					}
					// Marks the sender, the grid, through its Tag, which is the flag SaveData
					// checks before writing anything.
					ControlValueChanged(sender, e);
				}
				else
				{
					string sectionName = Convert.ToString(netFlexGridDependsOn[e.Row, e.Col]);
					// An empty row gets its first value here. The new object defaults to no link
					// action, end-to-start linking and no delay.
					if (sectionName != "")
					{
						string prefix			= (string)netFlexGridDependsOn.Cols[e.Col].DataMap[sectionName];
						sectionName				= sectionName.Substring(prefix.Length);
						int id					= Convert.ToInt32(sectionName);
						bool isSection			= true;
						if (id < 0)
						{
							isSection			= false;
							id					= -id;
						}
						DependentObject d		= new DependentObject(id, isSection, LinkActionTypeEnum.DoNotDoAnything, DependentObject.LinkTypeEnum.FromEnd, 0);
						netFlexGridDependsOn.Rows[e.Row].UserData = new SimDataStorage.RowInfo(d);

						//Print one row with new object
						PrintOneRow(netFlexGridDependsOn.Rows[e.Row]);
						// Filling the last row appends a blank one, so a free row stays available
						// below.
						if (e.Row == netFlexGridDependsOn.Rows.Count - 1)
						{
							//Add new row
							Row r = netFlexGridDependsOn.Rows.Add();
							if (r.SafeIndex % 2 == 0)
							{
								r.Style = EvenRowStyle;
							}
						}

						ControlValueChanged(sender, e);
					}
				}
			}

		}
		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void bt_Click(object sender, EventArgs e)
		{
			// The default button is No, so pressing Enter keeps the dependency.
			if (System.Windows.Forms.MessageBox.Show("Do you want to remove the dependency?", "Remove dependency",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				EnableEvents = false;
				int i;
				// Finds the row by reference to the RowInfo stored in the button's Tag.
				for (i = netFlexGridDependsOn.Rows.Fixed; i < netFlexGridDependsOn.Rows.Count && netFlexGridDependsOn.Rows[i].UserData != ((Button)sender).Tag; i++);

				int removedTop = ((Control)((SimDataStorage.RowInfo)netFlexGridDependsOn.Rows[i].UserData).RemoveButton).Top;
				netFlexGridDependsOn.Controls.Remove(((SimDataStorage.RowInfo)netFlexGridDependsOn.Rows[i].UserData).RemoveButton);
				netFlexGridDependsOn.Rows[i].Clear(ClearFlags.Content);
				netFlexGridDependsOn.Rows[i].UserData = null;
				if (i < netFlexGridDependsOn.Rows.Count - 1)
				{
					// Moves the rows below up by one, which carries the cleared row to the bottom.
					// For example, removing row 2 of 12 shifts rows 3 to 11 into 2 to 10 and
					// leaves row 11 empty; the row count does not change.
					netFlexGridDependsOn.Rows.MoveRange(i + 1, netFlexGridDependsOn.Rows.Count - i - 1, i);
				}

				// Row 1's displayed height is the step used to move the buttons.
				int rowHeight = netFlexGridDependsOn.Rows[1].HeightDisplay;
				// Styles are reassigned by index after the move, so the striping stays even/odd.
				for (i = netFlexGridDependsOn.Rows.Fixed; i < netFlexGridDependsOn.Rows.Count; i++)
				{
					if (i % 2 == 0)
					{
						netFlexGridDependsOn.Rows[i].Style = EvenRowStyle;
					}
					else
					{
						netFlexGridDependsOn.Rows[i].Style = null;
					}
				}

				// Buttons of rows that moved up shift by one row height so they stay over their
				// cells.
				foreach(Control c in netFlexGridDependsOn.Controls)
				{
					if (c is Button && c.Top > removedTop)
					{
						((Button)c).Location = new System.Drawing.Point(c.Left, c.Top - rowHeight);
					}
				}
				// Records the removal for SaveData, because a removal does not pass through
				// ControlValueChanged.
				netFlexGridDependsOn.Tag = 1;
				dirty = true;
				EnableEvents = true;
			}


		}
		#region Interface Controls
		//------------------------------------------------
		//------------------------------------------------
		private void ControlValueChanged(object sender, EventArgs e)
		{
			((Control)sender).Tag = 1;
			dirty = true;
		}

		#endregion
	}
}
