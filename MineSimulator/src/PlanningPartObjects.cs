/*
 * Shows the layout's LocationData objects as a tree in a flex grid, with extra columns for
 * priority, area and type, and turns grid clicks, edits and drags into selection changes, object
 * updates and events for the host. LoadData takes the objects from the scene graph and wraps each
 * one in an ItemInfoNode under the root ObjectList. Redraw, PrintSubLevel and PrintItemInfo then
 * write those nodes into rows, and each row's UserData points back at its node. The selection
 * lives in SelectedItems and changes only through SelectRecursively, which recolours rows and
 * cascades into groups. The column set is read from the settings repository at construction and
 * written back as type/width pairs. The EnableEvents, EnableSelectEvent and EnableResizeEvent
 * flags are cleared around bulk grid changes so that the grid's own events do not feed back into
 * selection or resize handling.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using Graphics = System.Drawing.Graphics;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

using SimDataStorage;
using SyvoLia.Core.Settings;
using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;
using MineSimulator.Dialog_boxes;

namespace MineSimulator
{
	#region PlanningPart class
	public class PlanningPartObjects : System.Windows.Forms.UserControl
	{
		#region Declarations

		#region Delegates
		/// <summary>
		/// Raised after Sort rebuilds the rows and after a field dragged from the selector window
		/// is inserted as a column.
		/// </summary>
		public delegate void ChangedOrderDelegate();
		public event ChangedOrderDelegate ChangedOrderEvent;

		/// <summary>
		/// Raised after a tree row is expanded or collapsed by the user, with the node and its new
		/// Expanded state.
		/// </summary>
		public delegate void VisibleStateChangedDelegate(ItemInfoNode iiNode, bool newState);
		public event VisibleStateChangedDelegate VisibleStateChangedEvent;

		/// <summary>
		/// Handlers receive the SelectedItems list itself, so it changes as the selection changes.
		/// </summary>
		public delegate void SelectionChangedDelegate(List<ItemInfoNode> selection);
		public event SelectionChangedDelegate SelectionChangedEvent;

		public delegate void ObjectModifiedDelegate(LocationData loc);

		/// <summary>
		/// Raised on every grid scroll with the negated vertical ScrollPosition of the grid.
		/// </summary>
		public delegate void ScrolledDelegate(int newValue);
		public event ScrolledDelegate ScrolledEvent;

		/// <summary>
		/// Raised from GridChanged only while EnableResizeEvent is true.
		/// </summary>
		public delegate void GridResizedDelegate();
		public event GridResizedDelegate GridResizedEvent;

		/// <summary>
		/// Used after a row/column change to report the name and ID of the first selected object.
		/// </summary>
		public delegate void UpdateStatusMessageDelegate(UpdateEnum what, string text);
		public event UpdateStatusMessageDelegate UpdateStatusMessageEvent;
		#endregion

		private const int WM_HSCROLL = 0x0114;
		private const int WM_VSCROLL = 0x0115;
		private const int SB_LINEDOWN = 1;
		private const int SB_LINEUP = 0;

		/// <summary>
		/// Root of the item tree; every data row's UserData refers to a node somewhere beneath or
		/// at this root. LoadData creates it on first use and afterwards clears and reuses it.
		/// </summary>
		public ItemInfoNode ObjectList = null;
		private DirtyDelegate mDirtyCallback = null;
		private bool dirty = false;
		/// <summary>
		/// Cleared during redraws so that AfterCollapse ignores expansion changes made by code
		/// rather than by the user.
		/// </summary>
		public bool EnableEvents = true;
		/// <summary>
		/// Screen position of the last mouse press; Point.Empty means no press is pending, and
		/// MouseMove only starts a column drag while it is set.
		/// </summary>
		private Point MouseClickPos = Point.Empty;
		private int ClickedColumn = -1;
		/// <summary>
		/// Nodes currently selected, in order of selection; a group's children are normally not
		/// added while the group itself is in the list.
		/// </summary>
		private List<ItemInfoNode> SelectedItems = new List<ItemInfoNode>();
		/// <summary>
		/// Gates the selection logic in RowColChange and left-button MouseUp, so that row removal
		/// and rebuilds do not select anything.
		/// </summary>
		private bool EnableSelectEvent = true;
		private bool EnableResizeEvent = true;
		private string NoneWord = "";
		private bool EnableDirtyCallback = true;
		/// <summary>
		/// Column under a field drag and the column where the drop marker was last drawn; -1 means
		/// no marker.
		/// </summary>
		private int DropCol = -1;
		private int LastDropCol = -1;
		/// <summary>
		/// Catalogue of every field that can be shown as a column; ReadSettings and the field
		/// selectors look fields up here by FieldType.
		/// </summary>
		private List<FieldInfo> AllFields = new List<FieldInfo>();
		private FieldSelector fieldSelectorWindow = null;
		private SimDataStorage.ShowObjectPropertiesDelegate ShowObjectPropertiesCallback;
		/// <summary>
		/// Maps each scene object's ID to its name; Hashtable.Add throws if two objects share an
		/// ID.
		/// </summary>
		private Hashtable ObjectHashtable = new Hashtable();
		protected ModelDataHolder ModelData;
		/// <summary>
		/// LastRow is the far end of the last range selection; FirstClickedRow is the anchor that
		/// Shift-selection ranges start from, with -1 meaning none.
		/// </summary>
		private int LastRow = -1;
		private int FirstClickedRow = -1;
		/// <summary>
		/// NoChanges turns off grid editing, the right-click menus and double-click properties; any
		/// other value enables them.
		/// </summary>
		private LockTypeEnum lockType = LockTypeEnum.NoChanges;
		/// <summary>
		/// Used as DataMap for columns whose field type is Activity or FaceProfile.
		/// </summary>
		private Hashtable ActivityHashtable = new Hashtable();
		private Hashtable FaceProfileHashtable = new Hashtable();

		private C1.Win.C1Command.C1CommandLink clHideAllButThis;
		private C1.Win.C1Command.C1Command cHideAllButThis;
		private C1.Win.C1Command.C1CommandLink clFieldSelectorDialog;
		private C1.Win.C1Command.C1Command cFieldSelectorDialog;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkTestlayout2;
		private C1.Win.C1Command.C1CommandLink clTestLayout3;
		private C1.Win.C1Command.C1ContextMenu c1ContextMenuObjects;
		private C1.Win.C1Command.C1CommandLink clProperties;
		private C1.Win.C1Command.C1Command cProperties;
		private C1.Win.C1Command.C1CommandLink clTestLayout4;
		private C1.Win.C1Command.C1Command cVisible;
		private C1.Win.C1Command.C1CommandLink clVisible;
		private System.Windows.Forms.ImageList imageListIcons;
		private NETFlexGrid.NETFlexGrid netFlexGridObjects;
		private C1.Win.C1Command.C1CommandLink clNewGroup;
		private C1.Win.C1Command.C1Command cNewGroup;
		private C1.Win.C1Command.C1CommandLink clUngroup;
		private C1.Win.C1Command.C1Command cUngroup;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkTest;
		private C1.Win.C1Command.C1ContextMenu c1ContextMenuCaptions;
		private C1.Win.C1Command.C1CommandLink clFieldSelector;
		private C1.Win.C1Command.C1Command cFieldSelector;
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1CommandLink c1CommandLink1;
		private C1.Win.C1Command.C1CommandDock c1CommandDock1;
		private C1.Win.C1Command.C1ToolBar c1ToolBar1;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Constructors

		/// <summary>
		/// Passes null for the model data, the dirty callback and the properties callback.
		/// </summary>
		public PlanningPartObjects() : this(null, null, null)
		{}

		public PlanningPartObjects(ModelDataHolder modelData, DirtyDelegate dirtyCallback, ShowObjectPropertiesDelegate showProperties)
		{
			InitializeComponent();
			// lockType starts as NoChanges, so the grid is not editable until LockType is set to
			// another value.
			netFlexGridObjects.AllowEditing = lockType != LockTypeEnum.NoChanges;
			ModelData = modelData;
			// Init must run before ReadSettings, because ReadSettings matches stored field types
			// against AllFields, which Init fills.
			Init();
			ReadSettings();
			ShowObjectPropertiesCallback = showProperties;
			DirtyCallback = dirtyCallback;
		}

		#endregion

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#endregion
		
		#region Initialization and other settings

		/// <summary>
		/// Registers the three known fields, makes column 0 the tree column and hooks the command
		/// handlers. It then records every scene object in ObjectHashtable. Any exception is
		/// written to the console and the remaining steps are skipped, which leaves
		/// EnableResizeEvent false.
		/// </summary>
		private void Init()
		{
			try
			{
				EnableResizeEvent = false;
				#region Add fields
				string fieldName = MineSim.PlanningForm_PlanningGrid_ColPrio_Text;
				AllFields.Add(new FieldInfo(fieldName, fieldName,  FieldTypeEnum.Priority, typeof(int), ModelData.Settings));
				fieldName = "Area";
				AllFields.Add(new FieldInfo(fieldName, fieldName, FieldTypeEnum.Area, typeof(int), ModelData.Settings));
                fieldName = "Type";
				AllFields.Add(new FieldInfo(fieldName, fieldName,  FieldTypeEnum.Type, typeof(string), ModelData.Settings));

				#endregion

				#region FlexGrid

				#region Show tree in grid
				netFlexGridObjects.Cols[0].Caption = MineSim.ObjectsWord;
				NoneWord = MineSim.General_NoneWord;
				netFlexGridObjects.Tree.Column = 0;
				// Shows tree nodes down to level 1, that is, the root and its direct children.
				netFlexGridObjects.Tree.Show(1);
				netFlexGridObjects.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols;
				#endregion

				// AfterCollapse copies a row's new expansion state back to its node, so a later
				// Redraw restores it.
				netFlexGridObjects.AfterCollapse += new RowColEventHandler(netFlexGridSections_AfterCollapse);
				cFieldSelector.Click += new C1.Win.C1Command.ClickEventHandler(OnCommand);
				cFieldSelectorDialog.Click += new C1.Win.C1Command.ClickEventHandler(OnCommand);
				cProperties.Click += new C1.Win.C1Command.ClickEventHandler(cProperties_Click);
				cVisible.Click += new C1.Win.C1Command.ClickEventHandler(cVisible_Click);

				#endregion

				#region Build hashtables, needed by checkboxes in grid
				ArrayList graphicObjects = ((PelviNor.SceneGraph)ModelData.Layout).GetObjects();
				LocationData tmpGraphicObj = null;
				for (int i = 0; i < graphicObjects.Count; i++)
				{
					tmpGraphicObj = (LocationData)graphicObjects[i];
					ObjectHashtable.Add(tmpGraphicObj.ID, tmpGraphicObj.Name);
				}
				#endregion
				// Resize notifications are switched back on only after all column and tree setup
				// has finished.
				EnableResizeEvent = true;
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Load and show the data
		/// </summary>
		public void LoadData(ModelDataHolder modelData)
		{
			// Detaches the unit-system handler from the previous model before switching, so the
			// old model no longer redraws this grid.
			if (ModelData != null)
				UnSubscribeEvents();
			ModelData = modelData;
			SubscribeEvents();
			EnableResizeEvent = false;
			EnableEvents = false;
			EnableDirtyCallback = false;
			LayoutData skin = ModelData.Layout;

			//Remove earlier nodes
			this.netFlexGridObjects.SuspendLayout();
			this.netFlexGridObjects.Visible = false;
			// Keeps only the fixed header row.
			netFlexGridObjects.Rows.Count = 1;
					
			//Put the objects into a list with info about each one added
			ArrayList graphicObjects = ((PelviNor.SceneGraph)skin).GetObjects();
			// The root node is cleared rather than replaced, so code holding a reference to
			// ObjectList still sees the current tree.
			if (ObjectList != null)
				ObjectList.Clear();
			if (graphicObjects != null)
			{
				if (ObjectList == null)
					ObjectList = new ItemInfoNode(new ItemInfo(Guid.Empty, "All objects", 0.0));
				// AddObject adds a row and a child node for each object, but Redraw(true) below
				// resets the rows to the header and rebuilds them from the tree.
				for (int i = 0; i < graphicObjects.Count; i++)
					AddObject(graphicObjects[i]);
			}
			try
			{
				Redraw(true);
			}
			catch
			{
				for (int i = 0; i < graphicObjects.Count; i++)
					AddObject(graphicObjects[i]);
			}

			this.netFlexGridObjects.ResumeLayout();
			this.netFlexGridObjects.Visible = true;
			// A fresh load counts as unmodified, and the dirty callback stays suppressed until
			// this point so that loading does not mark the window dirty.
			dirty = false;
			EnableDirtyCallback = true;
			EnableResizeEvent = true;
			// Calls the GridChanged handler directly, with resize events enabled, so
			// GridResizedEvent fires once for the reloaded grid; resize events are then switched
			// off again.
			netFlexGridSections_GridChanged(null, null);
			EnableResizeEvent = false;
			EnableEvents = true;
		}

		#endregion

		#region Public methods
		/// <summary>
		/// Select the user object in PlanningPartObjects.
		/// </summary>
		/// <param name="obj">The object to select.</param>
		public void SelectObject(object obj)
		{
			ItemInfoNode iiNode = null;
            if (obj is LocationData)
            {
                int row = -1;
				// Scans the data rows for the first node whose ID matches the object and selects
				// it together with its subtree.
				for (int i = netFlexGridObjects.Rows.Fixed; i < netFlexGridObjects.Rows.Count; i++)
				{
					iiNode = (ItemInfoNode)netFlexGridObjects.Rows[i].UserData;
					if (iiNode != null && iiNode.Data.ItemID == ((LocationData)obj).ID)
					{
						SelectRecursively(iiNode, i, true);
                        row = i;
						break;
					}
				}

                // The grid scrolls to the row only when this object is the sole selected item; if
                // other items are already selected, the view stays where it is.
                if (row >= 0 && SelectedItems.Count == 1)
                    netFlexGridObjects.Rows[row].Node.EnsureVisible();
            }
		}

		/// <summary>
		/// Unselect a user object.
		/// </summary>
		/// <param name="obj">The user object to unselect.</param>
		public void UnselectObject(object obj)
		{
			ItemInfoNode iiNode = null;
			
			if (obj is LocationData)
			{
				// Deselects the first row whose node ID matches the object, with SelectRecursively
				// clearing its subtree as well.
				for (int i = netFlexGridObjects.Rows.Fixed; i < netFlexGridObjects.Rows.Count; i++)
				{
					iiNode = (ItemInfoNode)netFlexGridObjects.Rows[i].UserData;
					if (iiNode.Data.ItemID == ((LocationData)obj).ID)
					{
						SelectRecursively(iiNode, i, false);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Unselect all items.
		/// </summary>
		public void UnselectAll()
		{
			try
			{
				// SelectRecursively with row -1 removes the node from SelectedItems, so i-- keeps
				// the index on the item that slid into place; for example, with [A, B], removing A
				// makes i -1, the loop raises it to 0, and B is handled next.
				for (int i = 0; i < SelectedItems.Count; i++)
				{
					SelectRecursively(SelectedItems[i--], -1, false);
				}
			}
			catch
			{}
			// Whatever the loop managed, the list is emptied and the range end is reset.
			LastRow = -1;
			SelectedItems.Clear();
		}

		/// <summary>
		/// Select all items.
		/// </summary>
		public void SelectAll()
		{
			SelectedItems.Clear();
			// Start at 2 because we don't want to select the main object
			ItemInfoNode iiNode = null;
			// SelectRecursively returns early for a node whose parent is already selected, so
			// children of a group selected earlier in this loop are not added a second time.
			for (int i = 2; i < netFlexGridObjects.Rows.Count; i++)
			{
				if (netFlexGridObjects.Rows[i].UserData != null)
				{
					iiNode = (ItemInfoNode)netFlexGridObjects.Rows[i].UserData;
					SelectRecursively(iiNode, i, true);
				}
			}

			if (SelectionChangedEvent != null)
				SelectionChangedEvent(this.SelectedItems);
		}

		/// <summary>
		/// Adds the node and a row, then rebuilds all rows from the tree so the new object appears
		/// in tree order.
		/// </summary>
		public void AddLocation(SceneElement obj)
		{
			AddObject(obj);
			Redraw(true);
		}

		public void RemoveObject(SceneElement obj)
		{
			ItemInfoNode removeNode = null;
			ItemInfoNode iiNode = null;
			// Non-LocationData objects leave removeNode null.
			if (obj is LocationData)
			{
				LocationData graphObj = (LocationData)obj;
				removeNode = ObjectList.FindItem(graphObj.ID);
				ObjectList.RemoveItem(removeNode);
				// Redraw the list
				for (int i = netFlexGridObjects.Rows.Fixed; i < netFlexGridObjects.Rows.Count; i++)
				{
					iiNode = (ItemInfoNode)netFlexGridObjects.Rows[i].UserData;
					if (iiNode.Data.ItemID == graphObj.ID)
					{
						// Stops row removal from moving the current cell and triggering selection
						// in RowColChange.
						EnableSelectEvent = false;
						// First remove all subnodes
						for (int level = netFlexGridObjects.Rows[i].Node.Level, j = i + 1; j < netFlexGridObjects.Rows.Count && netFlexGridObjects.Rows[j].Node.Level > level; j++)
							netFlexGridObjects.Rows.Remove(j--);
						// Now remove itemInfo node
						netFlexGridObjects.Rows.Remove(i);
						EnableSelectEvent = true;
						break;
					}
				}
			}
			
			// Deselects the removed node and any of its descendants that are still in the
			// selection.
			for (int i = 0; i < SelectedItems.Count; i++)
			{
				iiNode = SelectedItems[i];
				if (iiNode.Data.ItemID == removeNode.Data.ItemID || iiNode.IsDescendantOf(removeNode))
					SelectRecursively(iiNode, -1, false);
			}
			// The removed rows may have held the range end, so it is cleared.
			LastRow = -1;
		}

		/// <summary>
		/// With createRow, keeps only the header, adds the root row at level 0 and appends every
		/// descendant depth-first. Without it, rewrites existing rows in place, finding each node's
		/// row with FindRow, so every node must already have a row. Events are disabled throughout
		/// so grid changes do not reach the handlers.
		/// </summary>
		public void Redraw(bool createRow)
		{
			netFlexGridObjects.SuspendLayout();
			netFlexGridObjects.Visible = false;
			EnableResizeEvent = false;
			EnableEvents = false;

			Row currentRow = null;

			if (createRow)
			{
				netFlexGridObjects.Rows.Count = 1;
				currentRow = netFlexGridObjects.Rows.Add();
				currentRow[0] = MineSim.PlanningForm_PlanningGrid_TopGroup_Text;
				ItemInfoNode node = ObjectList;
				currentRow.UserData = node;
				if (node.Selected)
					SetRowSelection(currentRow, true);
				currentRow.IsNode = true;
				currentRow.Node.Level = 0;
			}
			else if (netFlexGridObjects.Rows.Count > netFlexGridObjects.Rows.Fixed)
				currentRow = netFlexGridObjects.Rows[netFlexGridObjects.Rows.Fixed];

			if (currentRow != null)
				this.PrintSubLevel(currentRow, ObjectList, createRow);

			// Fits the tree column to the longest name at its indentation.
			netFlexGridObjects.AutoSizeCol(0);
			
			netFlexGridObjects.ResumeLayout();
			netFlexGridObjects.Visible = true;
			EnableResizeEvent = true;
			EnableEvents = true;
		}

		/// <summary>
		/// Sets a new sort value and sorts the node up/down.
		/// </summary>
		/// <param name="sort">The FieldInfo that defines the sort.</param>
		/// <param name="up">True means up, otherwise down.</param>
		public void Sort(FieldTypeEnum sort, bool up)
		{
			// Reorders the tree by the given field and rebuilds every row in the new order, then
			// notifies listeners through ChangedOrderEvent.
			EnableEvents = false;
			ObjectList.Sort(sort, up);
			Redraw(true);
			EnableEvents = true;
			if (ChangedOrderEvent != null)
				ChangedOrderEvent();
		}

		/// <summary>
		/// Update a grapgic object.
		/// </summary>
		/// <param name="gObj">The user object to update.</param>
		public void UpdateGraphicObject(LocationData gObj)
		{
			// Looks up the node by the object itself rather than by ID, then rewrites that node's
			// row at its current tree level.
			EnableResizeEvent = false;
			EnableEvents = false;
			// To prevent eternal loop
			EnableSelectEvent = false;
			ItemInfoNode iiNode = ObjectList.FindItem(gObj);
			int index = FindRow(iiNode);
			this.PrintItemInfo(iiNode, netFlexGridObjects.Rows[index], netFlexGridObjects.Rows[index].Node.Level);
			EnableResizeEvent = true;
			EnableEvents = true;
			EnableSelectEvent = true;
			// Restores the range end to the anchor row.
			LastRow = FirstClickedRow;
		}

		/// <summary>
		/// Save data. Used by PlanningWindow.
		/// </summary>
		public void SaveData()
		{
			// Only acts when a data row below the root is current and a field column, not the tree
			// column, holds the cursor.
			if (netFlexGridObjects.Rows.Count > 1 && netFlexGridObjects.Row > 1 && netFlexGridObjects.Col > 0)
			{
				// Exit the cell editing
				netFlexGridObjects.Col = 0;
			}
		}

		/// <summary>
		/// Searches the whole tree; only Object-type nodes can match, so group IDs return null.
		/// </summary>
		public ItemInfoNode FindObject(Guid ID)
		{
			return ObjectList.FindItem(ID);
		}
		#endregion

		#region Private methods
		private void SubscribeEvents()
		{
			// Keeps column values and captions in step with the model's unit system;
			// UnSubscribeEvents detaches the same handler.
			ModelData.AfterUnitSystemChangedEvent += new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
		}

		internal void UnSubscribeEvents()
		{
			if (ModelData != null)
			{
				// Removing a new delegate instance works because delegates compare equal by target
				// and method.
				ModelData.AfterUnitSystemChangedEvent -= new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
			}
		}


		/// <summary>
		/// The setting is a comma-separated list of pairs, field type number then width, for
		/// example "T1,44,T2,60", which puts field T1 at column 1 with width 44 and field T2 at
		/// column 2 with width 60. Pairs that fail to parse, or whose type is not in AllFields, are
		/// skipped by the empty catch. With no stored value, Priority and Area are shown at their
		/// default widths.
		/// </summary>
		private void ReadSettings()
		{
			// Remove columns
			EnableSelectEvent = false;
			EnableResizeEvent = false;
			// Drops every column except the tree column, including the columns set up by
			// InitializeComponent.
			netFlexGridObjects.Cols.Count = 1;

			// Get fields
			object value = null;
            value = SettingsRepository.Read("PlanningObjects", "VisibleFields", null);
			if (value != null)
			{
				string valueStr = (string)value;
				// An empty stored string adds no columns at all; the default columns are used only
				// when no value is stored.
				if (valueStr != null && valueStr.Length > 0)
				{
					string[] values = valueStr.Split(new char[] {','});
					int type, index;
					for (int i = 0; i < values.Length; i+=2)
					{
						try
						{
							type = Convert.ToInt32(values[i]);
							index = 0;
							while (index < AllFields.Count && (int)AllFields[index].FieldType != type)
								index++;
							if (index < AllFields.Count)
								this.AddField(AllFields[index], Convert.ToInt32(values[i+1]), (i/2+1));
						}
						catch
						{}
					}
				}
			}
			else
			{
				// Default
				if (AllFields != null && AllFields.Count > 0)
				{
					FieldTypeEnum[] defaultFields = new FieldTypeEnum[]{FieldTypeEnum.Priority, FieldTypeEnum.Area};
					int index;
					for (int i = 0; i < defaultFields.Length; i++)
					{
						index = 0;
						while (index < AllFields.Count && AllFields[index].FieldType != defaultFields[i])
							index++;
						// Defaults go at columns 1 and 2 in array order, with -1 meaning keep the
						// default width.
						AddField(AllFields[index], -1, (i+1));
					}
				}
			}
			EnableSelectEvent = true;
			EnableResizeEvent = true;
		}

		/// <summary>
		/// Anything other than LocationData is ignored. The new node starts collapsed and its row
		/// is appended at level 1 under the root.
		/// </summary>
		private void AddObject(object theObject)
		{
			if (theObject is LocationData)
			{
				ItemInfoNode iiNode = new ItemInfoNode(new ItemInfo(theObject));
				iiNode.Expanded = false;
				Row newRow = netFlexGridObjects.Rows.Add();
				PrintItemInfo(iiNode, newRow, 1);
				this.ObjectList.Children.Add(iiNode, true);
			}
		}

		/// <summary>
		/// Matches by reference to the node in UserData; returns -1 when the node has no row.
		/// </summary>
		private int FindRow(ItemInfoNode iiNode)
		{
			for (int i = netFlexGridObjects.Rows.Fixed; i < netFlexGridObjects.Rows.Count; i++)
			{
				if ((ItemInfoNode)(netFlexGridObjects.Rows[i].UserData) == iiNode)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Reads Data from each row's node, so every data row must carry an ItemInfoNode.
		/// </summary>
		private int FindRow(Guid itemID)
		{
			for (int i = netFlexGridObjects.Rows.Fixed; i < netFlexGridObjects.Rows.Count; i++)
			{
				if (((ItemInfoNode)(netFlexGridObjects.Rows[i].UserData)).Data.ItemID == itemID)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Binds the row to its node and makes it a tree node at the given level. For Object items
		/// it fills each field column according to the FieldInfo stored in that column's UserData,
		/// so every column after the tree column must carry one.
		/// </summary>
		private void PrintItemInfo(ItemInfoNode iiNode, Row atRow, int level)
		{
			atRow.UserData = iiNode;
			atRow.IsNode = true;
			atRow.Node.Level = level;
			atRow[0] = iiNode.Data.Name;

			if (iiNode.Data.ItemType == ItemInfo.ItemTypeEnum.Object)
			{
				LocationData gObj = null;
				gObj = (LocationData)iiNode.Data.GetGraphicObject();
				// Without a graphic object, the row shows only the item name.
				if (gObj == null)
					return;
				// Column 0 is named "Name", so this overwrites the plain name with the name and
				// area, for example "Stope (120)".
				atRow["Name"] = string.Format("{0} ({1})", gObj.Name, gObj.Area);

				FieldTypeEnum type = FieldTypeEnum.Area;
				for (int i = 1; i < netFlexGridObjects.Cols.Count; i++)
				{
					type = ((FieldInfo)(netFlexGridObjects.Cols[i].UserData)).FieldType;
					switch (type)
					{
						case FieldTypeEnum.Priority:
							atRow[i] = gObj.UserPriority;
							break;
						case FieldTypeEnum.Area:
							atRow[i] = gObj.Area;
							break;
                        case FieldTypeEnum.Type:
                            atRow[i] = gObj.Type;
                            break;
						default:
							// An unknown field type throws, which aborts the Redraw that called
							// this.
							throw new Exception(string.Format("The column {0} doesn't exist! Obtain a new version!", i));
					}
				}
			}
		}

		/// <summary>
		/// Selects or deselects a node and, for groups, cascades into the children. When selecting,
		/// a node whose parent is already in SelectedItems is skipped. As a result, selecting group
		/// G with children c1 and c2 adds only G: each child's parent is in the list by then, so
		/// the child returns early. Deselecting cascades fully. Row -1 means look the row up; a
		/// node without a row is only dropped from the list.
		/// </summary>
		private void SelectRecursively(ItemInfoNode iiNode, int row, bool select)
		{
			if (select && !iiNode.IsMainObject)
			{
				if (SelectedItems.Contains(iiNode.Parent as ItemInfoNode))
					return;
			}
			if (row < 0)
			{
				row = FindRow(iiNode);
				if (row < 0)
				{
					SelectedItems.Remove(iiNode);
					return;
				}
			}

			iiNode.Selected = select;

			// set coloring
			CellStyle style;
			CellStyle style2;
			if (select)
			{
				SelectedItems.Add(iiNode);
				style =  netFlexGridObjects.Styles["SelectedRow"];
				style2 = netFlexGridObjects.Styles["SelectedFixed"];
			}
			else
			{
				SelectedItems.Remove(iiNode);
				style =  null;
				style2 = null;
			}
			// The field cells get the SelectedRow style and the tree cell gets SelectedFixed; a
			// null style returns them to the grid defaults.
			if (netFlexGridObjects.Cols.Count > 1)
			{
				CellRange range = netFlexGridObjects.GetCellRange(row, 1, row, netFlexGridObjects.Cols.Count-1);
				range.Style = style;
			}
			{
				CellRange range = netFlexGridObjects.GetCellRange(row, 0);
				range.Style = style2;
			}
			if (iiNode.Data.ItemType == ItemInfo.ItemTypeEnum.Group)
				for (int i = 0; i < iiNode.Children.Count; i++)
					SelectRecursively((ItemInfoNode)iiNode.Children[i], -1, select);
		}

		/// <summary>
		/// Callback carried by a column drag started in MouseMove; removes the dragged column by
		/// its original index and refreshes the remaining rows in place.
		/// </summary>
		private void FieldDeleted(FieldDragInfo fdi)
		{
			netFlexGridObjects.Cols.Remove(fdi.FieldIndex);
			this.Redraw(false);
		}

		/// <summary>
		/// Writes children depth-first, so each subtree occupies a contiguous run of rows directly
		/// after its parent, which RemoveObject relies on. In place mode needs every child to
		/// already have a row. Each row's expansion is copied from its node.
		/// </summary>
		private void PrintSubLevel(Row currentRow, ItemInfoNode iiNode, bool createRow)
		{
			ItemInfoNode subNode = null;
			for(int i = 0; i < iiNode.Children.Count; i++)
			{
				subNode = (ItemInfoNode)iiNode.Children[i];
				Row newRow = null;
				if (createRow)
					newRow = netFlexGridObjects.Rows.Add();
				else
					newRow = netFlexGridObjects.Rows[this.FindRow(subNode)];
				PrintItemInfo(subNode, newRow, currentRow.Node.Level + 1);
				if (subNode.Children.Count > 0)
				{
					newRow.IsNode = true;
					newRow.Node.Level = currentRow.Node.Level + 1;
					PrintSubLevel(newRow, subNode, createRow);
				}
				newRow.Node.Expanded = subNode.Expanded;
			}
		}

		/// <summary>
		/// Inserts a column for a field not yet shown, or moves the existing column with that name
		/// to atIndex. A width of 0 or less keeps the grid's default width. Activity and
		/// FaceProfile columns get a data map, so stored keys display as mapped text.
		/// </summary>
		private void AddField(FieldInfo fi, int width, int atIndex)
		{
			if (!netFlexGridObjects.Cols.Contains(fi.FieldName))
			{
				Column newCol = netFlexGridObjects.Cols.Insert(atIndex);
				newCol.DataType = fi.DataType;
				newCol.Caption = fi.DisplayName;
				newCol.Name = fi.FieldName;
				newCol.UserData = fi;
				newCol.AllowEditing = fi.AllowEditing;
				if (width > 0)
					newCol.WidthDisplay = width;

				if (fi.FieldType == FieldTypeEnum.Activity)
					newCol.DataMap = ActivityHashtable;
				if (fi.FieldType == FieldTypeEnum.FaceProfile)
					newCol.DataMap = FaceProfileHashtable;
			}
			else
			{
				int index = netFlexGridObjects.Cols[fi.FieldName].SafeIndex;
				if(index != atIndex)
					netFlexGridObjects.Cols[index].Move(atIndex);
			}
		}

		private void RemoveField(FieldInfo fi)
		{
			// Skips the tree column and removes the first column whose UserData is this same
			// FieldInfo instance.
			for (int i = 1; i < netFlexGridObjects.Cols.Count; i++)
			{
				if (netFlexGridObjects.Cols[i].UserData == fi)
				{
					netFlexGridObjects.Cols.Remove(i);
					break;
				}
			}
		}

		/// <summary>
		/// Writes the field columns in display order in the format ReadSettings reads. For example,
		/// two columns with widths 44 and 60 give "T1,44,T2,60," and the trailing comma is then
		/// cut. With only the tree column, an empty string is stored, which makes ReadSettings show
		/// no field columns next time.
		/// </summary>
		private void SaveSelectedFields()
		{
			string fieldBuilder = "";
			if (netFlexGridObjects.Cols.Count > 1)
			{
				for (int i = 1; i < netFlexGridObjects.Cols.Count; i++)
					fieldBuilder += string.Format("{0},{1},", (int)((FieldInfo)(netFlexGridObjects.Cols[i].UserData)).FieldType, netFlexGridObjects.Cols[i].WidthDisplay);
				fieldBuilder = fieldBuilder.Substring(0, fieldBuilder.Length - 1);
			}
            SettingsRepository.Write("PlanningObjects", "VisibleFields", fieldBuilder);
			// Clears the reference so the caption menu and OnCommand can open a new selector
			// window.
			this.fieldSelectorWindow = null;
		}

		/// <summary>
		/// Restores the normal styles on every selected row and empties the list, but leaves each
		/// node's Selected flag unchanged.
		/// </summary>
		private void ResetSelection()
		{
			ItemInfoNode iiNode = null;
			int row = 0;
			for (int i = 0; i < SelectedItems.Count; i++)
			{
				iiNode = SelectedItems[i];
				row = FindRow(iiNode);
				if (netFlexGridObjects.Cols.Count > 1)
				{
					CellRange range = netFlexGridObjects.GetCellRange(row, 1, row, netFlexGridObjects.Cols.Count-1);
					range.Style = netFlexGridObjects.Styles.Normal;
				}
				{
					CellRange range = netFlexGridObjects.GetCellRange(row, 0);
					range.Style = netFlexGridObjects.Styles.Fixed;
				}
			}
			SelectedItems.Clear();
		}

		/// <summary>
		/// Colours one row like SelectRecursively does, without touching SelectedItems; when
		/// deselected, the tree cell gets the Fixed style instead of null.
		/// </summary>
		private void SetRowSelection(Row row, bool selected)
		{
			CellStyle style;
			CellStyle style2;
			if (selected)
			{
				style =  netFlexGridObjects.Styles["SelectedRow"];
				style2 = netFlexGridObjects.Styles["SelectedFixed"];
			}
			else
			{
				style =  null;
				style2 = netFlexGridObjects.Styles.Fixed;
			}

			if (netFlexGridObjects.Cols.Count > 1)
			{
				CellRange range = netFlexGridObjects.GetCellRange(row.SafeIndex, 1, row.SafeIndex, netFlexGridObjects.Cols.Count-1);
				range.Style = style;
			}
			{
				CellRange range = netFlexGridObjects.GetCellRange(row.SafeIndex, 0);
				range.Style = style2;
			}
		}
		#endregion

		#region Properties

		public FieldSelector FieldSelectorWindow
		{
			// Non-null while a modeless field selector opened from the caption menu is open.
			get {return fieldSelectorWindow; }
		}

		public DirtyDelegate DirtyCallback
		{
			get { return mDirtyCallback; }
			set { mDirtyCallback = value; }
		}

		/// <summary>
		/// The location of the topmost visible item.
		/// </summary>
		public int TopEntryLocation
		{
			get 
			{
				// Y of the first data row inside this control: the grid's top plus the header
				// height plus the border thickness for 3D or single borders.
				int TopEntryLocation = netFlexGridObjects.Location.Y + netFlexGridObjects.Rows[0].HeightDisplay;
				if (netFlexGridObjects.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D)
					TopEntryLocation += SystemInformation.Border3DSize.Height;
				else if (netFlexGridObjects.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle)
					TopEntryLocation += SystemInformation.BorderSize.Height;
				return TopEntryLocation;
			}
		}

		/// <summary>
		/// The height of one item.
		/// </summary>
		public int ItemHeight
		{
			get
			{
				// Uses the header row's height as the height of every row.
				return netFlexGridObjects.Rows[0].HeightDisplay;
			}
		}

		/// <summary>
		/// The color of lines between the sections.
		/// </summary>
		public Color LineColor
		{
			get { return netFlexGridObjects.Styles.Normal.Border.Color; }
		}

		/// <summary>
		/// The background color of the control that is not covered by views.
		/// Need to override so actual colors set through ControlAppearance will be passed
		/// on to FlexGrid.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			// Also colours the grid area that has no cells, so it matches the control.
			set
			{
				base.BackColor = value;
				netFlexGridObjects.Styles.EmptyArea.BackColor = value;
			}
		}

		public LocationData[] SelectedObjects
		{
			get
			{
				// Builds a new array on each call, in selection order, by casting each node's
				// graphic object to LocationData.
				if (SelectedItems != null)
				{
					LocationData[] returnArray = new LocationData[SelectedItems.Count];
					for (int i = 0; i < returnArray.Length; i++)
						returnArray[i] = (LocationData)SelectedItems[i].Data.GetGraphicObject();
					return returnArray;
				}
				return null;
			}
		}

		public LockTypeEnum LockType
		{
			get { return this.lockType; }
			// Only NoChanges disables editing; every other lock type enables it.
			set
			{
				if (this.lockType != value)
				{
					this.lockType = value;
					switch(this.lockType)
					{
						case LockTypeEnum.NoChanges:
							netFlexGridObjects.AllowEditing = false;
							break;
						default:
							netFlexGridObjects.AllowEditing = true;
							break;
					}
				}
			}
		}

		private bool Dirty
		{
			get { return dirty; }
			// Setting only invokes DirtyCallback when the callback is enabled and present.
			set
			{
				if (EnableDirtyCallback && mDirtyCallback != null)
					DirtyCallback();
			}
		}
		#endregion

		/// <summary>
		/// Section drags are accepted but do nothing here. A field dragged from the selector window
		/// is inserted right after the column under the mouse, so a drop on column 2 inserts at 3.
		/// The field is then taken out of the selector and the grid is rebuilt. Fields dragged from
		/// within the grid are ignored.
		/// </summary>
		private void netFlexGridSections_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DragdropSection)))
			{
				return;
			}
			if (e.Data.GetDataPresent(typeof(FieldDragInfo)))
			{
				FieldDragInfo fdi = (FieldDragInfo)e.Data.GetData(typeof(FieldDragInfo));
				if (fdi.FromSelectorWindow)
				{
					int insertIndex = netFlexGridObjects.MouseCol + 1;
					this.AddField(fdi.Field, -1, insertIndex);
					FieldSelectorWindow.RemoveField(fdi.Field);
					this.Redraw(true);
					if (ChangedOrderEvent != null)
						ChangedOrderEvent();
				}
				return;
			}
		}

		/// <summary>
		/// Records the screen position and column of the press; MouseMove compares against both to
		/// decide whether a column drag starts.
		/// </summary>
		private void netFlexGridSections_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
 			MouseClickPos = Cursor.Position;
			netFlexGridObjects.PointToClient(MouseClickPos);
			ClickedColumn = netFlexGridObjects.MouseCol;
		}

		/// <summary>
		/// Section drags may move only over data rows; field drags are accepted only from the
		/// selector window and only over header row 0.
		/// </summary>
		private void netFlexGridSections_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DragdropSection)))
			{
				if (netFlexGridObjects.MouseRow > 0 && netFlexGridObjects.MouseRow < netFlexGridObjects.Rows.Count)
					e.Effect = DragDropEffects.Move;
				else
					e.Effect = DragDropEffects.None;
				return;
			}

			if (e.Data.GetDataPresent(typeof(FieldDragInfo)))
			{
				FieldDragInfo fdi = (FieldDragInfo)e.Data.GetData(typeof(FieldDragInfo));
				if (fdi.FromSelectorWindow)
				{
					if (netFlexGridObjects.MouseRow == 0)
						e.Effect = DragDropEffects.Move;
					else
						e.Effect = DragDropEffects.None;
				}
				else
					e.Effect = DragDropEffects.None;
				return;
			}

			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// A column drag starts only while the field selector is open and the cursor has left a box
		/// around the press point sized by SystemInformation.DragSize. For example, a DragSize of
		/// 4x4 inflates the 1x1 rectangle by 2 on each side. The empty catch also swallows failures
		/// such as a press outside any column.
		/// </summary>
		private void netFlexGridSections_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{	
			try
			{
				// Check if the mouse has been moving while button is down.
				if(e.Button == MouseButtons.Left && MouseClickPos != Point.Empty)
				{
					Rectangle rect = new Rectangle(MouseClickPos, new Size(1,1));
					rect = Rectangle.Inflate(rect, SystemInformation.DragSize.Width/2, SystemInformation.DragSize.Height/2);
					// FieldSelector has no field-nodes to drag, user the Column-grid instead
					if (FieldSelectorWindow != null && !rect.Contains(Cursor.Position))
					{
						// Prepare dragging within control
						FieldDragInfo fdi = new FieldDragInfo();
						fdi.Field = (FieldInfo)netFlexGridObjects.Cols[ClickedColumn].UserData;
						fdi.FromSelectorWindow = false;
						fdi.FieldIndex = ClickedColumn;
						fdi.Callback = new FieldDragInfo.CallbackDelegate(this.FieldDeleted);
						this.DoDragDrop(fdi, DragDropEffects.Move);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Field selector opens the modeless window at most once, passing the currently shown
		/// fields, and saving happens when it closes. Fields opens a modal dialog; on OK, placed
		/// fields go to columns 1, 2, … in dialog order, unplaced ones are removed and the layout
		/// is saved. If no fields are placed, nothing is applied, but the rows are still refreshed.
		/// </summary>
		private void OnCommand(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			if (e.CallerLink == clFieldSelector)
			{
				if (FieldSelectorWindow == null)
				{
					List<FieldInfo> selectedFields = new List<FieldInfo>();
					for (int i = 1; i < netFlexGridObjects.Cols.Count; i++)
						selectedFields.Add((FieldInfo)netFlexGridObjects.Cols[i].UserData);
					fieldSelectorWindow = new FieldSelector(this.AllFields, selectedFields, ModelData.Settings);
					fieldSelectorWindow.Closed += new System.EventHandler(this.FieldSelectorWindow_Closed);
					fieldSelectorWindow.Show();
				}
			}
			else if (e.CallerLink == clFieldSelectorDialog)
			{
				List<FieldInfo> selectedFields = new List<FieldInfo>();
				for (int i = 1; i < netFlexGridObjects.Cols.Count; i++)
					selectedFields.Add((FieldInfo)netFlexGridObjects.Cols[i].UserData);
				FieldSelectorDialog dialog = new FieldSelectorDialog(AllFields, selectedFields);
				if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					selectedFields = dialog.PlacedFields;
					if (selectedFields != null && selectedFields.Count > 0)
					{
						FieldInfo field = null;
						for (int i = 0; i < selectedFields.Count; i++)
						{
							field = selectedFields[i];
							AddField(field, -1, i + 1);
						}
						for (int i = 0; i < dialog.NotPlacedFields.Count; i++)
						{
							field = dialog.NotPlacedFields[i];
							this.RemoveField(field);
						}
						SaveSelectedFields();
					}
					Redraw(false);
				}
			}
		}

		/// <summary>
		/// Header rows and changes made while EnableEvents is off, such as Redraw setting
		/// Node.Expanded, are not copied back to the node.
		/// </summary>
		private void netFlexGridSections_AfterCollapse(object sender, RowColEventArgs e)
		{
			if (EnableEvents && e.Row >= netFlexGridObjects.Rows.Fixed)
			{
				ItemInfoNode iiNode = (ItemInfoNode)netFlexGridObjects.Rows[e.Row].UserData;
				iiNode.Expanded = netFlexGridObjects.Rows[e.Row].Node.Expanded;
				netFlexGridObjects.AutoSizeCol(0);
                if (VisibleStateChangedEvent != null)
					VisibleStateChangedEvent(iiNode, iiNode.Expanded);
			}
		}

		private void PlanningPart_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Method that's called when user clicks twice on an object, in this case open up the object
		/// properties.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
		private void netFlexGridSections_DoubleClick(object sender, System.EventArgs e)
		{
			// No doubleclick on header
			if (netFlexGridObjects.MouseRow > 0)
			{
                // Locked grids open no properties, and only the tree column opens them.
                if (lockType == LockTypeEnum.NoChanges) return;
				// Open up the properties tab
				// Check if editing is allowed
				if (netFlexGridObjects.MouseCol == 0)
				{
					int row = netFlexGridObjects.MouseRow;
					ItemInfoNode iiNode = (ItemInfoNode)netFlexGridObjects.Rows[row].UserData;
					LocationData graphObj = (LocationData)iiNode.Data.GetGraphicObject();
					if (graphObj != null)
					{
						List<LocationData> selectedObjects = new List<LocationData>();
						selectedObjects.Add(graphObj);
						this.ShowObjectPropertiesCallback(selectedObjects);
					}
				}
			}
		}

		/// <summary>
		/// Method that's called when current cell is changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
		private void netFlexGridSections_RowColChange(object sender, System.EventArgs e)
		{
			// Handles keyboard and click moves of the current cell. A plain move onto an already
			// selected row in a field column returns at once, so editing does not break a
			// multi-selection. ModifierKeys must equal Control or Shift exactly, so Ctrl+Shift
			// counts as neither. A plain move replaces the selection and sets the anchor, Ctrl
			// toggles the row, and Shift selects from the anchor to the current row.
			if (EnableSelectEvent)
			{
				ItemInfoNode iiNode = null;
				bool controlDown = ModifierKeys == Keys.Control;
				bool ShiftDown = ModifierKeys == Keys.Shift;
				if (!controlDown && !ShiftDown && netFlexGridObjects.Row >= 0)
				{
					object tmpObj = netFlexGridObjects.Rows[netFlexGridObjects.Row].UserData;
					if (tmpObj != null)
					{
						iiNode = (ItemInfoNode)tmpObj;
						if (iiNode.Selected && netFlexGridObjects.Col > 0)
							return;
					}
				}
				EnableEvents = false;
				if (!controlDown && !ShiftDown)
				{
					if (SelectedItems.Count > 0)
						this.UnselectAll();
					FirstClickedRow = netFlexGridObjects.Row;
				}
				else if (FirstClickedRow == -1)
					FirstClickedRow = netFlexGridObjects.Row;

				// Just to make sure the rows are within the bounds...
				int startRow = netFlexGridObjects.Row;
				int stopRow = startRow;
				int tmp;

				if (!ShiftDown)
				{
					if (startRow < 0 && stopRow < 0)
						return;
				}
				else
				{
					if (startRow < 0 && stopRow < 0)
						return;
					// Shift ranges run from the anchor to the current row in ascending order:
					// anchor 3 to row 7 gives 3..7, and anchor 3 to row 1 is swapped to 1..3.
					stopRow = startRow;
					startRow = FirstClickedRow;
					if (startRow > stopRow)
					{
						tmp = startRow;
						startRow = stopRow;
						stopRow = tmp;
					}
				}

				if (ShiftDown)
				{
					// Drops selected rows outside the new range; SelectRecursively removes the
					// item from the list, so i-- revisits the same index.
					for (int i = 0; i < SelectedItems.Count; i++)
					{
						iiNode = (ItemInfoNode)SelectedItems[i];
						int row = FindRow(iiNode);
						if (row >= 0)
							if (row < startRow || row > stopRow)
						{
							SelectRecursively(iiNode, row, false);
							i--;
						}
					}
				}

				for (int row = startRow; row <= stopRow; row++)
				{
					object theObject = netFlexGridObjects.Rows[row].UserData;
					if (theObject != null)
					{
						iiNode = (ItemInfoNode)theObject;
						// In a plain or Shift move an already selected row is skipped, while Ctrl
						// toggles it; the Object case falls through to the select call after its
						// block.
						switch(iiNode.Data.ItemType)
						{
							case ItemInfo.ItemTypeEnum.Group:
								{
									if (controlDown)
									{
										if (SelectedItems.Contains(iiNode))
											this.SelectRecursively(iiNode, row, false);
										else
											this.SelectRecursively(iiNode, row, true);
										break;
									}
									else
									{
										if (SelectedItems.Contains(iiNode))
											continue;
										else
											this.SelectRecursively(iiNode, row, true);
									}
								}                                
								break;
							case ItemInfo.ItemTypeEnum.Object:
								{
									if (controlDown)
									{
										if (SelectedItems.Contains(iiNode))
											this.SelectRecursively(iiNode, row, false);
										else
											this.SelectRecursively(iiNode, row, true);
										break;
									}
									else if (SelectedItems.Contains(iiNode))
										continue;
								}
								this.SelectRecursively(iiNode, row, true);
								break;
						}
					}
				}

				// LastRow holds whichever end of the range the current row is not on.
				if (netFlexGridObjects.Row == startRow)
					LastRow = stopRow;
				else
					LastRow = startRow;

				EnableEvents = true;
				if (SelectionChangedEvent != null)
					SelectionChangedEvent(SelectedItems);
				if (SelectedItems != null && SelectedItems.Count > 0 && UpdateStatusMessageEvent != null)
				{
					LocationData graphObj = (LocationData)SelectedItems[0].Data.GetGraphicObject();
					if (graphObj != null)
					{
						UpdateStatusMessageEvent(UpdateEnum.Message, string.Format("Name:{0}. ID:{1}", graphObj.Name, graphObj.ID));
					}
				}
			}
		}

		/// <summary>
		/// Method that's called after ebitting anywhere in the grid. Used to set some specific values in
		/// corresponding Data-object (in this case, the width or expanded).
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
		private void netFlexGridSections_AfterEdit(object sender, RowColEventArgs e)
		{
			// Only Priority and Area edits are applied. If the edited row is part of the
			// selection, the value goes to every selected item and their rows are reprinted;
			// otherwise only this row's object changes. Values that fail integer conversion are
			// ignored. The dirty callback still runs when it is enabled, even if nothing changed.
			ItemInfoNode iiNode = (ItemInfoNode)netFlexGridObjects.Rows[e.Row].UserData;
			LocationData graphObj = (LocationData)iiNode.Data.GetGraphicObject();
			FieldInfo field = (FieldInfo)netFlexGridObjects.Cols[e.Col].UserData;
			switch (field.FieldType)
			{
                case FieldTypeEnum.Priority:
					try
					{
						int value = Convert.ToInt32(netFlexGridObjects[e.Row, e.Col]);
						if (!SelectedItems.Contains(iiNode))
							graphObj.UserPriority = value;
						else
						{
							int row = 0;
							for (int i = 0; i < SelectedItems.Count; i++)
							{
								graphObj = (LocationData)SelectedItems[i].Data.GetGraphicObject();
								graphObj.UserPriority = value;
								row = FindRow(SelectedItems[i]);
								PrintItemInfo(SelectedItems[i], netFlexGridObjects.Rows[row], netFlexGridObjects.Rows[row].Node.Level);
							}
						}
					}
					catch
					{}
					break;
                case FieldTypeEnum.Area:
					try
					{
						int value = Convert.ToInt32(netFlexGridObjects[e.Row, e.Col]);
						if (!SelectedItems.Contains(iiNode))
							graphObj.Area = value;
						else
						{
							int row = 0;
							for (int i = 0; i < SelectedItems.Count; i++)
							{
								graphObj = (LocationData)SelectedItems[i].Data.GetGraphicObject();
								graphObj.Area = value;
								row = FindRow(SelectedItems[i]);
								PrintItemInfo(SelectedItems[i], netFlexGridObjects.Rows[row], netFlexGridObjects.Rows[row].Node.Level);
							}
						}
					}
					catch
					{}
					break;
			}

			if (EnableDirtyCallback && mDirtyCallback != null)
				// Indicate the need for saving dirty windows
				DirtyCallback();
		}

		/// <summary>
		/// Method that's called when mouse button pressed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
		private void netFlexGridSections_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Right click with editing allowed shows the caption menu on the header, unless the
			// selector window is open. On a data row it first makes the clicked row the whole
			// selection if it was not already selected, then shows the object menu.
			if (e.Button == MouseButtons.Right && lockType != LockTypeEnum.NoChanges)
			{
				int mouseRow = netFlexGridObjects.MouseRow;
				if (mouseRow == 0)
				{
					if (FieldSelectorWindow == null)
						c1ContextMenuCaptions.ShowContextMenu(this, new Point(e.X, e.Y));
				}
				else if (mouseRow > 0)
				{
                    // Check if there's something to popup before we show it
					object tmpObj = netFlexGridObjects.Rows[mouseRow].UserData;
                    if (tmpObj != null)
					{
                        ItemInfoNode tmpItemInfoNode = (ItemInfoNode)tmpObj;
						if (!SelectedItems.Contains(tmpItemInfoNode))
						{
                            this.UnselectAll();
                            SelectRecursively(tmpItemInfoNode, -1, true);
						}
						if (SelectedItems.Count > 0)
							c1ContextMenuObjects.ShowContextMenu(this, new Point(e.X, e.Y));
					}
				}
			}
			else if (e.Button == MouseButtons.Left && EnableSelectEvent && netFlexGridObjects.MouseRow > 0)
			{
				ItemInfoNode iiNode = null;
				int clickedRow = netFlexGridObjects.MouseRow;
				int startRow = clickedRow;
				int stopRow = startRow;
				int startCol = netFlexGridObjects.MouseCol;
				
				int tmp;
				bool controlDown = ModifierKeys == Keys.Control;
				bool ShiftDown = ModifierKeys == Keys.Shift;
				EnableEvents = false;
                if (controlDown) return; //Skip this function when ctrl is down. Selection are handled in selectionchange

				if (!controlDown && !ShiftDown)
				{
					object tmpObj = netFlexGridObjects.Rows[startRow].UserData;
					if (tmpObj != null)
					{
						iiNode = (ItemInfoNode)tmpObj;
						if (iiNode.Selected)
						{
							// Clicking a selected row in a field column, or the only selected row,
							// keeps the selection as it is.
							if (startCol > 0 || SelectedItems.Count == 1)
								return;
						}
					}
					if (SelectedItems.Count > 0)
						this.UnselectAll();
					FirstClickedRow = netFlexGridObjects.MouseRow;
				}
				else if (FirstClickedRow == -1)
					FirstClickedRow = netFlexGridObjects.MouseRow;

				// Just to make sure the rows are within the bounds...
				if (!ShiftDown)
				{
					if (startRow < 0 && stopRow < 0)
						return;
				}
				else
				{
					if (startRow < 0 && stopRow < 0)
						return;
					stopRow = startRow;
					startRow = FirstClickedRow;
					if (startRow > stopRow)
					{
						tmp = startRow;
						startRow = stopRow;
						stopRow = tmp;
					}
				}

				if (ShiftDown)
				{
					for (int i = 0; i < SelectedItems.Count; i++)
					{
						iiNode = SelectedItems[i];
						int row = FindRow(iiNode);
						if (row >= 0)
							if (row < startRow || row > stopRow)
						{
							SelectRecursively(iiNode, row, false);
							i--;
						}
					}
				}

				for (int row = startRow; row <= stopRow; row++)
				{
					object theObject = netFlexGridObjects.Rows[row].UserData;
					if (theObject != null)
					{
						iiNode = (ItemInfoNode)theObject;
						switch(iiNode.Data.ItemType)
						{
							case ItemInfo.ItemTypeEnum.Group:
								{
									if (controlDown)
									{
										if (SelectedItems.Contains(iiNode))
											this.SelectRecursively(iiNode, row, false);
										else
											this.SelectRecursively(iiNode, row, true);
										break;
									}
									else
									{
										if (SelectedItems.Contains(iiNode))
											continue;
										else
											this.SelectRecursively(iiNode, row, true);
									}
								}
								break;
							case ItemInfo.ItemTypeEnum.Object:
								{
									if (controlDown)
									{
										if (SelectedItems.Contains(iiNode))
											this.SelectRecursively(iiNode, row, false);
										else
											this.SelectRecursively(iiNode, row, true);
										break;
									}
									else if (SelectedItems.Contains(iiNode))
										continue;
								}
								this.SelectRecursively(iiNode, row, true);
								break;
						}
					}
				}

				// Unlike RowColChange, the range end is always the clicked row.
				LastRow = clickedRow;
				EnableEvents = true;
				if (SelectionChangedEvent != null)
					SelectionChangedEvent(SelectedItems);
			}
			// Ends any pending drag state, so the next mouse move cannot start a column drag
			// without a new press.
			LastDropCol = DropCol = -1;
			MouseClickPos = Point.Empty;
		}

		/// <summary>
		/// While a selector field hovers over the header, draws a red triangle under the right edge
		/// of the column under the mouse, and only when that column changes. For example, a right
		/// edge of 200 with scroll X of 0 and a header bottom of 19 gives the points (200,19),
		/// (197,22) and (203,22). The previous marker's 10x20 area is invalidated first so it
		/// disappears.
		/// </summary>
		private void netFlexGridSections_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(FieldDragInfo)))
			{
				FieldDragInfo fdi = (FieldDragInfo)e.Data.GetData(typeof(FieldDragInfo));
				if (fdi.FromSelectorWindow && netFlexGridObjects.MouseRow == 0)
				{
					int modifiedCol = netFlexGridObjects.MouseCol;
					Graphics gr = netFlexGridObjects.CreateGraphics();
					e.Effect = DragDropEffects.Move;
					DropCol = modifiedCol;
					if (LastDropCol != DropCol)
					{
						int modifyPos = 0;
						int yPos = netFlexGridObjects.Rows[0].Bottom;
						Point scrollPosition = netFlexGridObjects.ScrollPosition;
						// Remove triangle in last
						if (this.LastDropCol >= 0)
						{
							modifyPos = netFlexGridObjects.Cols[LastDropCol].Right + scrollPosition.X;
							netFlexGridObjects.Invalidate(new Rectangle(modifyPos - 5, yPos, 10, 20), true);
						}
						
						// Draw new triangle
						modifyPos = netFlexGridObjects.Cols[DropCol].Right + scrollPosition.X;
						using (Pen p = new Pen(new SolidBrush(Color.Red), 2))
						{
							Point[] pts = 
								{
									new Point(modifyPos, yPos),	new Point(modifyPos - 3, yPos + 3), new Point(modifyPos + 3, yPos + 3)
								};
							gr.DrawPolygon(p, pts);
						}

						LastDropCol = DropCol;
						return;
					}
				}
				else
				{
					// The pointer has left the header, so the marker is erased and the drop is
					// refused.
					if (LastDropCol >= 0)
					{
						netFlexGridObjects.Invalidate(0, LastDropCol, 1, LastDropCol+1);
						netFlexGridObjects.Refresh();
					}
					LastDropCol = DropCol = -1;
					e.Effect = DragDropEffects.None;
				}
				return;
			}
		}

		/// <summary>
		/// Saves the column layout once the modeless selector closes, which also clears
		/// fieldSelectorWindow.
		/// </summary>
		private void FieldSelectorWindow_Closed(object sender, System.EventArgs e)
		{
			SaveSelectedFields();
		}

		private void netFlexGridSections_DragLeave(object sender, System.EventArgs e)
		{
			// Repaints the column where the marker was drawn, so it vanishes when the drag leaves
			// the grid.
			if (LastDropCol >= 0)
			{
				netFlexGridObjects.Invalidate(0, LastDropCol, 1, LastDropCol+1);
				netFlexGridObjects.Refresh();
			}
		}

		private void netFlexGridSections_AfterScroll(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			if (ScrolledEvent != null)
				ScrolledEvent(-netFlexGridObjects.ScrollPosition.Y);
		}

		private void netFlexGridSections_GridChanged(object sender, C1.Win.C1FlexGrid.GridChangedEventArgs e)
		{
			if (GridResizedEvent != null && EnableResizeEvent)
				GridResizedEvent();
		}

		private void netFlexGridSections_AfterSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
		{
		}

		private void cProperties_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
            // Uses the LocationSpecificType of the first selected non-group item and passes on
            // only Object items of that same type. For example, a selection of two type-X objects
            // and one type-Y object, with an X first, opens properties for the two X objects.
            if (SelectedItems.Count > 0 && ShowObjectPropertiesCallback != null)
			{
				//Find object type of first object found (should be same for all objects selected)
				ItemInfoNode iiNode = SelectedItems.Find(new Predicate<ItemInfoNode>(delegate(ItemInfoNode i) { return i.Data.ItemType != ItemInfo.ItemTypeEnum.Group; }));
				if (iiNode != null)
				{
					LocationEnum type = ((LocationData)iiNode.Data.GetGraphicObject()).LocationSpecificType;
					List<LocationData> selectedObjects = new List<LocationData>();
					for (int i = 0; i < SelectedItems.Count; i++)
					{
						if (SelectedItems[i].Data.ItemType == ItemInfo.ItemTypeEnum.Object && ((LocationData)SelectedItems[i].Data.GetGraphicObject()).LocationSpecificType == type)
						{
							selectedObjects.Add((LocationData)SelectedItems[i].Data.GetGraphicObject());
						}
					}
					this.ShowObjectPropertiesCallback(selectedObjects);
				}
			}
		}

		private void GlobalSettings_AfterUnitSystemChangedEvent()
		{
			// Rewrites row values in place, then re-reads each column caption from its
			// FieldInfo.DisplayName.
			Redraw(false);
			FieldInfo fi = null;
			for (int i = 1; i < netFlexGridObjects.Cols.Count; i++)
			{
				fi = (FieldInfo)netFlexGridObjects.Cols[i].UserData;
				netFlexGridObjects.Cols[i].Caption = fi.DisplayName;
			}
		}

		private void cVisible_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			// Sets every selected Object item to the opposite of the first one's VisibleByUser, so
			// a mixed selection becomes uniform; for example, if the first is visible, all become
			// hidden. Group items are left unchanged.
			if (SelectedItems.Count > 0)
			{
				List<ItemInfoNode> objectNodes = new List<ItemInfoNode>();
				ItemInfoNode nodeMember = null;
				for (int i = 0; i < SelectedItems.Count; i++)
				{
					nodeMember = SelectedItems[i];
					if (nodeMember.Data.ItemType == ItemInfo.ItemTypeEnum.Object)
						objectNodes.Add(nodeMember);
				}

				if (objectNodes.Count > 0)
				{
					bool tmpState = ((LocationData)objectNodes[0].Data.GetGraphicObject()).VisibleByUser;
					LocationData tmpGraphicObj = null;
					for (int i = 0; i < objectNodes.Count; i++)
					{
						tmpGraphicObj = (LocationData)objectNodes[i].Data.GetGraphicObject();
						tmpGraphicObj.VisibleByUser = !tmpState;
						tmpGraphicObj.Visible = !tmpState;
					}
				}
			}
		}

		#region ContextMenu Popup

		private void c1ContextMenuSections_Popup(object sender, System.EventArgs e)
		{
			// The Visible check mark mirrors the Visible state of the first selected Object item.
			if (SelectedItems.Count > 0)
			{
				ItemInfoNode iiNode = null;
				for (int i = 0; i < SelectedItems.Count; i++)
				{
					iiNode = SelectedItems[i];
					if (iiNode.Data.ItemType == ItemInfo.ItemTypeEnum.Object)
					{
						LocationData graphObj = null;
						graphObj = (LocationData)iiNode.Data.GetGraphicObject();
						cVisible.Checked = graphObj.Visible;
						break;
					}
				}
			}
		}

		#endregion

		private void netFlexGridSections_Click(object sender, System.EventArgs e)
		{
			// Sorting stuff
			int mouseRow = netFlexGridObjects.MouseRow;
			int mouseCol = netFlexGridObjects.MouseCol;
			// A click on the tree column's header toggles the sort direction between ascending and
			// descending, then sorts the tree by name, passing true when the new direction is
			// Descending. Selection handling is suspended while the rows are rebuilt.
			if (mouseCol == 0 && mouseRow == 0)
			{
				EnableSelectEvent = false;
				SortFlags flag = netFlexGridObjects.Cols[0].Sort;
				netFlexGridObjects.Cols[0].Sort = flag == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
				ObjectList.Sort(FieldTypeEnum.Name, netFlexGridObjects.Cols[0].Sort == SortFlags.Descending ? true : false);
				Redraw(true);
				EnableSelectEvent = true;
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Builds the command menus and the grid. The three columns in ColumnInfo are replaced when
		/// ReadSettings cuts the grid down to the tree column and adds the saved fields.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanningPartObjects));
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.cNewGroup = new C1.Win.C1Command.C1Command();
			this.cUngroup = new C1.Win.C1Command.C1Command();
			this.c1ContextMenuCaptions = new C1.Win.C1Command.C1ContextMenu();
			this.clFieldSelector = new C1.Win.C1Command.C1CommandLink();
			this.cFieldSelector = new C1.Win.C1Command.C1Command();
			this.clFieldSelectorDialog = new C1.Win.C1Command.C1CommandLink();
			this.cFieldSelectorDialog = new C1.Win.C1Command.C1Command();
			this.c1ContextMenuObjects = new C1.Win.C1Command.C1ContextMenu();
			this.clProperties = new C1.Win.C1Command.C1CommandLink();
			this.cProperties = new C1.Win.C1Command.C1Command();
			this.clVisible = new C1.Win.C1Command.C1CommandLink();
			this.cVisible = new C1.Win.C1Command.C1Command();
			this.clHideAllButThis = new C1.Win.C1Command.C1CommandLink();
			this.cHideAllButThis = new C1.Win.C1Command.C1Command();
			this.c1CommandLink1 = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandDock1 = new C1.Win.C1Command.C1CommandDock();
			this.c1ToolBar1 = new C1.Win.C1Command.C1ToolBar();
			this.clNewGroup = new C1.Win.C1Command.C1CommandLink();
			this.clUngroup = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandLinkTest = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandLinkTestlayout2 = new C1.Win.C1Command.C1CommandLink();
			this.clTestLayout3 = new C1.Win.C1Command.C1CommandLink();
			this.clTestLayout4 = new C1.Win.C1Command.C1CommandLink();
			this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
			this.netFlexGridObjects = new NETFlexGrid.NETFlexGrid();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).BeginInit();
			this.c1CommandDock1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridObjects)).BeginInit();
			this.SuspendLayout();
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.cNewGroup);
			this.c1CommandHolder1.Commands.Add(this.cUngroup);
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuCaptions);
			this.c1CommandHolder1.Commands.Add(this.cFieldSelector);
			this.c1CommandHolder1.Commands.Add(this.cFieldSelectorDialog);
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuObjects);
			this.c1CommandHolder1.Commands.Add(this.cProperties);
			this.c1CommandHolder1.Commands.Add(this.cVisible);
			this.c1CommandHolder1.Commands.Add(this.cHideAllButThis);
			this.c1CommandHolder1.Owner = this;
			// 
			// cNewGroup
			// 
			this.cNewGroup.Image = ((System.Drawing.Image)(resources.GetObject("cNewGroup.Image")));
			this.cNewGroup.Name = "cNewGroup";
			this.cNewGroup.ShortcutText = "";
			this.cNewGroup.Text = "New group";
			this.cNewGroup.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
			// 
			// cUngroup
			// 
			this.cUngroup.Image = ((System.Drawing.Image)(resources.GetObject("cUngroup.Image")));
			this.cUngroup.Name = "cUngroup";
			this.cUngroup.ShortcutText = "";
			this.cUngroup.Text = "Ungroup";
			this.cUngroup.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
			// 
			// c1ContextMenuCaptions
			// 
			this.c1ContextMenuCaptions.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
				this.clFieldSelector,
				this.clFieldSelectorDialog});
			this.c1ContextMenuCaptions.Name = "c1ContextMenuCaptions";
			this.c1ContextMenuCaptions.ShortcutText = "";
			this.c1ContextMenuCaptions.VisualStyleBase = ((C1.Win.C1Command.VisualStyle)(11));
			// 
			// clFieldSelector
			// 
			this.clFieldSelector.Command = this.cFieldSelector;
			// 
			// cFieldSelector
			// 
			this.cFieldSelector.Name = "cFieldSelector";
			this.cFieldSelector.ShortcutText = "";
			this.cFieldSelector.Text = "Field selector";
			// 
			// clFieldSelectorDialog
			// 
			this.clFieldSelectorDialog.Command = this.cFieldSelectorDialog;
			// 
			// cFieldSelectorDialog
			// 
			this.cFieldSelectorDialog.Name = "cFieldSelectorDialog";
			this.cFieldSelectorDialog.ShortcutText = "";
			this.cFieldSelectorDialog.Text = "Fields";
			// 
			// c1ContextMenuObjects
			// 
			this.c1ContextMenuObjects.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
				this.clProperties,
				this.clVisible,
				this.clHideAllButThis});
			this.c1ContextMenuObjects.Name = "c1ContextMenuObjects";
			this.c1ContextMenuObjects.ShortcutText = "";
			this.c1ContextMenuObjects.VisualStyleBase = ((C1.Win.C1Command.VisualStyle)(11));
			this.c1ContextMenuObjects.Popup += new System.EventHandler(this.c1ContextMenuSections_Popup);
			// 
			// clProperties
			// 
			this.clProperties.Command = this.cProperties;
			this.clProperties.Text = "Properties";
			// 
			// cProperties
			// 
			this.cProperties.Name = "cProperties";
			this.cProperties.ShortcutText = "";
			// 
			// clVisible
			// 
			this.clVisible.Command = this.cVisible;
			this.clVisible.Text = "Visible";
			// 
			// cVisible
			// 
			this.cVisible.Name = "cVisible";
			this.cVisible.ShortcutText = "";
			// 
			// clHideAllButThis
			// 
			this.clHideAllButThis.Command = this.cHideAllButThis;
			this.clHideAllButThis.Text = "Hide all except this";
			// 
			// cHideAllButThis
			// 
			this.cHideAllButThis.Name = "cHideAllButThis";
			this.cHideAllButThis.ShortcutText = "";
			this.cHideAllButThis.Text = "Hide all except this";
			// 
			// c1CommandDock1
			// 
			this.c1CommandDock1.Controls.Add(this.c1ToolBar1);
			this.c1CommandDock1.Id = 1;
			this.c1CommandDock1.Location = new System.Drawing.Point(0, 0);
			this.c1CommandDock1.Name = "c1CommandDock1";
			this.c1CommandDock1.Size = new System.Drawing.Size(336, 24);
			// 
			// c1ToolBar1
			// 
			this.c1ToolBar1.AccessibleName = "Tool Bar";
			this.c1ToolBar1.CommandHolder = this.c1CommandHolder1;
			this.c1ToolBar1.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
				this.clNewGroup,
				this.clUngroup,
				this.c1CommandLinkTest,
				this.c1CommandLinkTestlayout2,
				this.clTestLayout3,
				this.clTestLayout4});
			this.c1ToolBar1.CustomizeOptions = ((C1.Win.C1Command.CustomizeOptionsFlags)(7));
			this.c1ToolBar1.Location = new System.Drawing.Point(0, 0);
			this.c1ToolBar1.Name = "c1ToolBar1";
			this.c1ToolBar1.Size = new System.Drawing.Size(149, 24);
			this.c1ToolBar1.Text = "c1ToolBar1";
			this.c1ToolBar1.Visible = false;
			this.c1ToolBar1.VisualStyleBase = ((C1.Win.C1Command.VisualStyle)(11));
			// 
			// clNewGroup
			// 
			this.clNewGroup.Command = this.cNewGroup;
			this.clNewGroup.Text = "New group";
			// 
			// clUngroup
			// 
			this.clUngroup.Command = this.cUngroup;
			this.clUngroup.SortOrder = 1;
			// 
			// c1CommandLinkTest
			// 
			this.c1CommandLinkTest.SortOrder = 2;
			// 
			// c1CommandLinkTestlayout2
			// 
			this.c1CommandLinkTestlayout2.SortOrder = 3;
			// 
			// clTestLayout3
			// 
			this.clTestLayout3.SortOrder = 4;
			// 
			// clTestLayout4
			// 
			this.clTestLayout4.SortOrder = 5;
			// 
			// imageListIcons
			// 
			this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
			this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIcons.Images.SetKeyName(0, "");
			// 
			// netFlexGridObjects
			// 
			this.netFlexGridObjects.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridObjects.AutoAdjustSize = false;
			this.netFlexGridObjects.AutoClipboard = true;
			this.netFlexGridObjects.ColumnInfo = "3,1,0,0,0,85,Columns:0{Name:\"Name\";}\t1{Width:44;Name:\"Priority\";Caption:\"Prio\";Style:\"DataType:System.Int32;TextAlign:RightCenter;\";}\t2{Name:\"Predecessor\";Caption:\"Predecessor\";}\t";
			this.netFlexGridObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.netFlexGridObjects.EnableContextMenu = false;
			this.netFlexGridObjects.ExtendLastCol = true;
			this.netFlexGridObjects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netFlexGridObjects.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridObjects.Location = new System.Drawing.Point(0, 24);
			this.netFlexGridObjects.Name = "netFlexGridObjects";
			this.netFlexGridObjects.Rows.Count = 1;
			this.netFlexGridObjects.Rows.DefaultSize = 19;
			this.netFlexGridObjects.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.netFlexGridObjects.Size = new System.Drawing.Size(336, 424);
			this.netFlexGridObjects.StyleInfo = resources.GetString("netFlexGridObjects.StyleInfo");
			this.netFlexGridObjects.TabIndex = 10;
			this.netFlexGridObjects.Tree.Column = 0;
			this.netFlexGridObjects.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Lines;
			this.netFlexGridObjects.DragLeave += new System.EventHandler(this.netFlexGridSections_DragLeave);
			this.netFlexGridObjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.netFlexGridSections_MouseDown);
			this.netFlexGridObjects.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridSections_AfterScroll);
			this.netFlexGridObjects.DragOver += new System.Windows.Forms.DragEventHandler(this.netFlexGridSections_DragOver);
			this.netFlexGridObjects.RowColChange += new System.EventHandler(this.netFlexGridSections_RowColChange);
			this.netFlexGridObjects.GridChanged += new C1.Win.C1FlexGrid.GridChangedEventHandler(this.netFlexGridSections_GridChanged);
			this.netFlexGridObjects.DragEnter += new System.Windows.Forms.DragEventHandler(this.netFlexGridSections_DragEnter);
			this.netFlexGridObjects.Click += new System.EventHandler(this.netFlexGridSections_Click);
			this.netFlexGridObjects.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.netFlexGridSections_AfterSort);
			this.netFlexGridObjects.DoubleClick += new System.EventHandler(this.netFlexGridSections_DoubleClick);
			this.netFlexGridObjects.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridSections_MouseUp);
			this.netFlexGridObjects.MouseMove += new System.Windows.Forms.MouseEventHandler(this.netFlexGridSections_MouseMove);
			this.netFlexGridObjects.DragDrop += new System.Windows.Forms.DragEventHandler(this.netFlexGridSections_DragDrop);
			this.netFlexGridObjects.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridSections_AfterEdit);
			// 
			// PlanningPartObjects
			// 
			this.Controls.Add(this.netFlexGridObjects);
			this.Controls.Add(this.c1CommandDock1);
			this.Name = "PlanningPartObjects";
			this.Size = new System.Drawing.Size(336, 448);
			this.Load += new System.EventHandler(this.PlanningPart_Load);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).EndInit();
			this.c1CommandDock1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridObjects)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
	#endregion
}
