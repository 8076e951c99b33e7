/*
 * Shows the mine locations of one location type as a tree in a flex grid, where the user selects
 * them and edits a few values each. LoadData builds the Locations tree, giving each location a
 * chain of start activity cycle, start activity and start round sub items, and hands it to
 * VisibleItemsLists. Redraw then paints one row per node and keeps the node in the row's UserData
 * for every later lookup. Selection is held in SelectedItems and the row styles, and is reported
 * through SelectionChangedEvent. Edits write straight into the location objects, column choices
 * persist in SyvoLiaSettings, and the Enable flags silence grid events during bulk work.
 */
namespace MineSimulator 
{
	
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using SyvoLia.Baseclasses;
	using SyvoLia;
    using System.Diagnostics;
    using System.Reflection;
    using SimDataStorage;
    using NETFlexGrid;
    using C1.Win.C1FlexGrid;
    using System.Collections.Generic;
    using MineSimulator.Dialog_boxes;

    /// <summary>
	/// This part is an dependent of the MinePlanning part, which works similar to the sections.
	/// Shall make it possible to edit some more data for the mine objects.
	/// </summary>
	public class PlanningPartObjects2 : System.Windows.Forms.UserControl 
	{
		public delegate void ChangedOrderDelegate();
		/// <summary>
		/// changedItems is the value netFlexGridSections_AfterCollapse derives from the node's
		/// visible node count before and after the change.
		/// </summary>
		public delegate void VisibleStateChangedDelegate (ItemInfoNode iiNode, int changedItems);
		public delegate void SelectionChangedDelegate(List<ItemInfoNode> selection);
		public delegate void ObjectModifiedDelegate(LocationData loc);
		/// <summary>
		/// newValue is the negated vertical ScrollPosition of the grid, sent from
		/// netFlexGridSections_AfterScroll.
		/// </summary>
		public delegate void ScrolledDelegate(int newValue);
		public delegate void GridResizedDelegate();
		public delegate void UpdateStatusMessageDelegate(UpdateEnum what, string text);

		/// <summary>
		/// Raised with the live SelectedItems list itself, not a copy, after clicks, cursor moves
		/// and SelectAll; MeSendingEvent is true while it runs.
		/// </summary>
		public event SelectionChangedDelegate SelectionChangedEvent;
		public event VisibleStateChangedDelegate VisibleStateChangedEvent;
		public event ScrolledDelegate ScrolledEvent;
		public event ChangedOrderDelegate ChangedOrderEvent;
		public event GridResizedDelegate GridResizedEvent;
		public event UpdateStatusMessageDelegate UpdateStatusMessageEvent;

		private const int WM_HSCROLL				=276; // Horizontal scroll
		private const int WM_VSCROLL				=277; // Vertical scroll
		private const int SB_LINEDOWN				=1; //Scrolls one line down
		private const int SB_LINEUP					=0; //Scrolls one line up
		
		/// <summary>
		/// When false, CellChanged, AfterCollapse, RowColChange, the combo change handler and the
		/// dirty callback do nothing. Methods here set it false at the start of bulk work and set
		/// it to true at the end instead of restoring the earlier value, so a nested call such as
		/// PrintItemInfo inside Redraw turns it on again before the outer work is done.
		/// </summary>
		public bool EnableEvents					= true;

		#region Private members

		/// <summary>
		/// Set only while SelectionChangedEvent is being raised, so a listener that calls back into
		/// SelectObject, UnselectObject, UnselectAll or SelectAll is ignored instead of changing
		/// the selection it is reacting to.
		/// </summary>
		private bool MeSendingEvent = false;

		/// <summary>
		/// Backing field of CurrentLocationType. Its integer value indexes VisibleItemsLists, and
		/// its name completes the settings key ObjectFields plus type name.
		/// </summary>
		private LocationEnum							currentLocationType			= LocationEnum.SiteData;
		/// <summary>
		/// Root of the model tree: every location added by AddObject becomes a child of it, and
		/// ObjectList hands it out. A node is shown at tree level Depth-1.
		/// </summary>
		private ItemInfoNode							Locations					= new ItemInfoNode(new ItemInfo(Guid.Empty, "Locations", 0));
    
		                  
		/// <summary>
		/// Screen position of the last mouse press, taken from Control.MousePosition. Point.Empty
		/// means no press is pending; MouseUp resets it, so MouseMove only starts a drag between
		/// press and release.
		/// </summary>
		private Point								MouseClickPos               = Point.Empty;
		/// <summary>
		/// Grid column under the pointer at the last press. Column 0 starts a row drag in
		/// MouseMove; any other column drags that field out while the floating field selector is
		/// open.
		/// </summary>
		private int									ClickedColumn				= -1;
		
		/// <summary>
		/// Nodes currently selected, in the order they were selected. Index 0 drives the status
		/// message and the location type used by the Properties command. SelectRecursively adds and
		/// removes entries and keeps node.Selected and the row style in step.
		/// </summary>
		private List<ItemInfoNode>					SelectedItems				= new List<ItemInfoNode>();

		protected ModelDataHolder					ModelData;		
		/// <summary>
		/// Cleared while rows are removed, sorted or reprinted, so RowColChange and the left-click
		/// path of MouseUp leave the selection alone when the cursor row moves as a side effect.
		/// </summary>
		private bool EnableSelectEvent				= true;
		/// <summary>
		/// Gates GridResizedEvent in netFlexGridSections_GridChanged; Redraw switches it off while
		/// it rebuilds rows, so listeners are not told about each intermediate size.
		/// </summary>
		private bool EnableResizeEvent				= true;
		
		#region Dirty
		/// <summary>
		/// Called through the Dirty setter and after cell edits, in both cases only while
		/// EnableEvents is true.
		/// </summary>
		private DirtyDelegate						mDirtyCallback				= null;
		/// <summary>
		/// Read by the Dirty getter and cleared in LoadData.
		/// </summary>
		private bool								dirty						= false;
		#endregion

		#region fieldselector

		/// <summary>
		/// Non-null while the floating FieldSelector window is open. OnCommand opens at most one,
		/// and SaveSelectedFields clears this field when the window closes. While the window is
		/// open, columns can be dragged out of the grid and the header context menu is not shown.
		/// </summary>
		private FieldSelector						fieldSelectorWindow			= null;
		private string								NoneWord					= "";
		#endregion
		/// <summary>
		/// DropCol is the header column the dragged field points at during DragOver, and
		/// LastDropCol is the column where the red drop marker was last drawn. -1 means none;
		/// MouseUp resets both.
		/// </summary>
		private int									DropCol						= -1;
		private int									LastDropCol					= -1;

        /// <summary>
        /// Every column that can be shown for the current location type, rebuilt by the
        /// CurrentLocationType setter. Grid columns 1 and up hold these same FieldInfo objects in
        /// their UserData, and RemoveField compares them by reference.
        /// </summary>
        private List<FieldInfo> AllFields = new List<FieldInfo>();

		/// <summary>
		/// Receives the list of locations whose properties should be shown, from the double-click
		/// handler and the Properties command.
		/// </summary>
		private ShowObjectPropertiesDelegate ShowObjectPropertiesCallback;

		/// <summary>
		/// Shared list holding a flattened view of the tree for each location type. Redraw(true)
		/// paints rows from its entry at index (int)currentLocationType; while it is null,
		/// Redraw(true) leaves the rows as they are.
		/// </summary>
		private PlanningItemInfoList VisibleItemsLists;

		/// <summary>
		/// Far end of the last range selection; reset to -1 when the selection is cleared or rows
		/// are removed.
		/// </summary>
		private int LastRow							= -1;
		/// <summary>
		/// Anchor row for Shift ranges. A plain click sets it, and so does the first Ctrl or Shift
		/// click when no anchor exists; -1 means unset. UnselectAll does not reset it.
		/// </summary>
		private int FirstClickedRow					= -1;

		private Hashtable ActivityHashtable			= new Hashtable();
		/// <summary>
		/// NoChanges turns off grid editing, the double-click properties call and both right-click
		/// menus.
		/// </summary>
		protected LockTypeEnum lockType;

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
		private global::NETFlexGrid.NETFlexGrid netFlexGridObjects;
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
		
		#endregion /* Private members */

		/// <summary>
		/// Chains to the full constructor with no model data, no visible list, no callbacks and the
		/// LocationAll type.
		/// </summary>
		public PlanningPartObjects2() : this(null, null, LocationEnum.LocationAll, null, null) 
		{
		}

		/// <summary>
		/// InitializeComponent must come first, because every later step touches the grid.
		/// ModelData is set before CurrentLocationType because the setter builds AllFields from
		/// ModelData.Settings and then loads the saved columns. Init runs afterwards and captions
		/// column 0, which SetVisibleFields keeps. A null visible list leaves VisibleItemsLists
		/// null, and Redraw(true) then skips rebuilding the rows.
		/// </summary>
		public PlanningPartObjects2(ModelDataHolder modelData, PlanningItemInfoList visibleItemsLists, LocationEnum locType, DirtyDelegate dirtyCallback, ShowObjectPropertiesDelegate showProperties) 
		{	
			InitializeComponent();

			this.ModelData = modelData;
			this.CurrentLocationType = locType;

			this.Init();
			this.ShowObjectPropertiesCallback = showProperties;
			if(visibleItemsLists != null)
				this.VisibleItemsLists = visibleItemsLists;
			
			this.DirtyCallback = dirtyCallback;
		}
        

		#region IDisposable implementation

		/// <summary>
		/// Disposes the component container only on an explicit Dispose, then lets the base class
		/// release the control and its children.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		
		
		#region Private methods
		/// <summary>
		/// Sets up the grid once: the column 0 caption, the command click handlers, tree display on
		/// column 0, and the named styles that the rest of the class looks up by name. Events are
		/// off meanwhile, and any exception is only written to the console.
		/// </summary>
		private void Init()
		{
			try
			{
				EnableResizeEvent = false;
				EnableEvents = false;

				netFlexGridObjects.Cols[0].Caption = MineSim.PlanningForm_ObjectGrid_ColName_Text;
				this.NoneWord = MineSim.General_NoneWord;

				// OnCommand tells these two commands apart by e.CallerLink, so both share one
				// handler.
				this.cFieldSelector.Click			+= new C1.Win.C1Command.ClickEventHandler(OnCommand);
				this.cFieldSelectorDialog.Click		+= new C1.Win.C1Command.ClickEventHandler(OnCommand);
				this.cProperties.Click				+= new C1.Win.C1Command.ClickEventHandler(cProperties_Click);
				this.cVisible.Click					+= new C1.Win.C1Command.ClickEventHandler(cVisible_Click);
				

				// Activate the tree mode
				this.netFlexGridObjects.Tree.Column					= 0;
				this.netFlexGridObjects.Tree.Show(1);
				this.netFlexGridObjects.Tree.Style					= TreeStyleFlags.Symbols | TreeStyleFlags.Lines;
				// Node merging lets a tree row's text flow into neighbouring empty cells.
				this.netFlexGridObjects.AllowMerging				= AllowMergingEnum.Nodes;

				netFlexGridObjects.AfterCollapse					+= new RowColEventHandler (netFlexGridSections_AfterCollapse);

				CellStyle sty = this.netFlexGridObjects.Styles.Add("Fixed2", this.netFlexGridObjects.Styles.Fixed);
				sty.Border.Style									= BorderStyleEnum.None;

				// Background per tree level, looked up by the name Level plus Node.Level in the
				// row painting code and in GetStyle4Row: level 0 is gold, 1 khaki, 2 light
				// goldenrod yellow, and 3 keeps the normal colours.
				sty = this.netFlexGridObjects.Styles.Add("Level0", this.netFlexGridObjects.Styles.Normal);
				sty.Border.Style									= BorderStyleEnum.None;
				sty.BackColor										= Color.Gold; 
				sty = this.netFlexGridObjects.Styles.Add("Level1", this.netFlexGridObjects.Styles.Normal);
				sty.Border.Style									= BorderStyleEnum.None;
				sty.BackColor										= Color.Khaki;

				sty = this.netFlexGridObjects.Styles.Add("Level2", this.netFlexGridObjects.Styles.Normal);
				sty.Border.Style									= BorderStyleEnum.None;
				sty.BackColor										= Color.LightGoldenrodYellow;

				sty = this.netFlexGridObjects.Styles.Add("Level3", this.netFlexGridObjects.Styles.Normal);
				sty.Border.Style									= BorderStyleEnum.None;


				// Applied to column 1 of sub-item rows. Its ComboList makes the grid open a combo
				// box editor there, and netFlexGridObjects_SetupEditor fills that editor's items
				// for each row.
				sty = this.netFlexGridObjects.Styles.Add("ActivityCycle", this.netFlexGridObjects.Styles.Normal);
				sty.DataType										= typeof(string);
				sty.ComboList										= "|";


				EnableEvents										= true;
				EnableResizeEvent									= true;

			}
			catch( System.Exception excep )
			{
				System.Console.WriteLine( excep.Message );
			}
		}


		/// <summary>
		/// Called from LoadData after ModelData is replaced, so a unit system change repaints the
		/// grid and refreshes the column captions.
		/// </summary>
		private void SubscribeEvents()
		{
			this.ModelData.AfterUnitSystemChangedEvent += new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
		}
		/// <summary>
		/// Removing a freshly created delegate works because delegates compare equal by target and
		/// method. LoadData calls this before switching to another model holder, so the old holder
		/// no longer reaches this control.
		/// </summary>
		internal void UnSubscribeEvents()
		{
			if(this.ModelData != null)
			{
				this.ModelData.AfterUnitSystemChangedEvent -= new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
			}
		}
		/// <summary>
		/// Wraps a location in an expanded node and hangs a chain beneath it: a start activity
		/// cycle node, its child start activity and that node's child start round. One location
		/// therefore yields four nodes on successive levels. With printDirectly the node is also
		/// registered with VisibleItemsLists, which must then be set, and its rows are appended at
		/// the bottom of the grid. LoadData passes false and paints everything once with Redraw.
		/// </summary>
		private void AddObject (LocationData loc, bool printDirectly)
		{
			ItemInfoNode iiLocation								= new ItemInfoNode(new ItemInfo(loc));
			iiLocation.Expanded									= true;
			ItemInfoNode iiParent								= null;

			ItemInfoNode iiChild								= new ItemInfoNode(new ItemInfo(ItemInfo.SubItemTypeEnum.StartActivityCycle));
			iiLocation.Children.Add(iiChild, true);
			iiParent											= iiChild;

			iiChild												= new ItemInfoNode(new ItemInfo(ItemInfo.SubItemTypeEnum.StartActivity));
			iiParent.Children.Add(iiChild, true);
			iiParent											= iiChild;

			iiChild												= new ItemInfoNode(new ItemInfo(ItemInfo.SubItemTypeEnum.StartRound));
			iiParent.Children.Add(iiChild, true);
			
			this.Locations.Children.Add(iiLocation, true);
			if(printDirectly)
			{
				this.VisibleItemsLists.ObjectAdded(iiLocation, (int)this.currentLocationType);
				PrintItemWithChildren(null, iiLocation, true);
			}
		}

		/// <summary>
		/// Scans the data rows and compares UserData by reference; returns -1 when the node has no
		/// row. Callers that loop over SelectedItems therefore scan the grid once per item.
		/// </summary>
		private int FindRow(ItemInfoNode iiNode)
		{
			for(int nRow=netFlexGridObjects.Rows.Fixed; nRow<netFlexGridObjects.Rows.Count;nRow++)
			{
				if(netFlexGridObjects.Rows[nRow].UserData is ItemInfoNode)
				{
					if((ItemInfoNode)netFlexGridObjects.Rows[nRow].UserData == iiNode)
						return nRow;
				}
			}
			return -1;
		}
		/// <summary>
		/// Same scan, but returns the first row whose node carries the given ItemID.
		/// </summary>
		private int FindRow(Guid itemID)
		{
			for(int nRow=netFlexGridObjects.Rows.Fixed; nRow<netFlexGridObjects.Rows.Count;nRow++)
			{
				if(netFlexGridObjects.Rows[nRow].UserData is ItemInfoNode)
				{
					if(((ItemInfoNode)netFlexGridObjects.Rows[nRow].UserData).Data.ItemID == itemID)
						return nRow;
				}
			}
			return -1;
		}

		/// <summary>
		/// Writes every node that the depth-first enumerator yields for iiNode into the grid. With
		/// createRow true, each node gets a new row at the bottom. With false, every node must
		/// already have a row, because a -1 from FindRow is used as an index. The location read
		/// from a GraphicsObject node is reused for the sub items that follow it, so the walk must
		/// start at a location or above it.
		/// </summary>
		private void PrintItemWithChildren(Row currentRow, ItemInfoNode iiNode, bool createRow)
		{		
			Row row								= null;
			CellRange cellRange;
			IEnumerator<Node<ItemInfo>>		iiEnum			= iiNode.GetDepthFirstEnumerator();
            LocationData loc = null;
			while(iiEnum.MoveNext())
			{
				iiNode							= (ItemInfoNode)iiEnum.Current;
				if(createRow)
				{
					row							= netFlexGridObjects.Rows.Add();
				}
				else
				{
					row							= netFlexGridObjects.Rows[FindRow(iiNode)];
				}
				
				row.UserData					    = iiNode;

				// Cell-range styles set by SetRowSelection take precedence over the row style
				// assigned below, so a selected node stays highlighted.
				if(iiNode.Selected)
					SetRowSelection(row, true);

				row.IsNode						= true;
				// Example: a node at Depth 3 becomes tree level 2 and gets the Level2 style.
				row.Node.Level                      = iiNode.Depth-1;


				row.Style						    = netFlexGridObjects.Styles[string.Format("Level{0}", row.Node.Level)];

				switch (iiNode.Data.ItemType)
				{
					case ItemInfo.ItemTypeEnum.Property :
						PrintItemInfo(iiNode, row, 0);
						break;
					case ItemInfo.ItemTypeEnum.GraphicsObject :
						loc                             = (LocationData)iiNode.Data.GetGraphicObject();
                        PrintItemInfo(iiNode, row, 0);
						break;
					case ItemInfo.ItemTypeEnum.SubItem :
                        // loc is the last location met in this walk; PrintSubItem casts it to
                        // MasterLocationData.
                        PrintSubItem(loc, iiNode, row, iiNode.Depth);
						switch(iiNode.Data.SubItemType)
						{
                            case ItemInfo.SubItemTypeEnum.StartActivityCycle:
                            case ItemInfo.SubItemTypeEnum.StartActivity:
                            case ItemInfo.SubItemTypeEnum.StartRound:
                                // Column 1 of every sub-item row gets the combo style, so it is
                                // edited with a drop-down list.
                                cellRange = this.netFlexGridObjects.GetCellRange(row.SafeIndex, 1);
                                cellRange.Style = this.netFlexGridObjects.Styles["ActivityCycle"];
                                break;
						}
						break;
				}

                // Restores the collapsed or expanded state stored in the model node.
                row.Node.Expanded               = iiNode.Expanded;
			}		
		}
		/// <summary>
		/// Fills a row from a node, with EnableEvents off so that CellChanged ignores these writes.
		/// Column 0 gets the node name. For a location, the name column then takes the location's
		/// own name, and each further column is filled according to its FieldInfo type. Example:
		/// with the columns Name, Data, Prio and Area, a location of priority 3 and area 120 reads
		/// its name, blank, 3, 120.
		/// </summary>
		private void PrintItemInfo(ItemInfoNode iiNode, Row atRow, int level)
		{
			EnableEvents							= false;

			atRow[0]								= iiNode.Data.Name;
			if(iiNode.Data.ItemType == ItemInfo.ItemTypeEnum.GraphicsObject)
			{
				LocationData loc					= (LocationData)iiNode.Data.GetGraphicObject();
				if(loc == null)
					return;
				atRow["Name"]						= loc.Name;
				FieldTypeEnum fieldType				= FieldTypeEnum.Area;
				for(int n=1; n<netFlexGridObjects.Cols.Count; n++)
				{
					// Every column from 1 up must carry a FieldInfo in its UserData; AddField
					// stores one in each column it creates.
					fieldType						= ((FieldInfo)netFlexGridObjects.Cols[n].UserData).FieldType;
					switch (fieldType)
					{
						case FieldTypeEnum.ProductionModules:
							break;
						case FieldTypeEnum.Priority:
							atRow[n]				= loc.UserPriority;
							break;
						case FieldTypeEnum.Area:
							atRow[n]				= loc.Area;
							break;
						case FieldTypeEnum.CurrentCycle:
							break;
						// Any column type not listed here stops the painting with an exception, so
						// a FieldTypeEnum value added to AllFields needs a case in this switch.
						default:
							throw new Exception(string.Format("The column {0} doesn't exist! Obtain a new version!", n));
					}
				}
			}
			
			EnableEvents							= true;
		}
		/// <summary>
		/// Writes the label into column 0 and the current value into the column named Data, which
		/// is the ProductionModules field, so that column must be shown. loc must be a
		/// MasterLocationData. When the stored choice does not resolve, the row shows
		/// MineSim.General_FirstWord, the same entry the combo editor offers first.
		/// </summary>
		private void PrintSubItem (LocationData loc, ItemInfoNode iiNode, Row atRow, int level)
		{
			MasterLocationData master;
			ActivityCycle cycle;
            switch(iiNode.Data.SubItemType)
			{
				case ItemInfo.SubItemTypeEnum.StartActivityCycle:
				{
					master								= (MasterLocationData)loc;
					atRow[0]							= MineSim.General_StartActivityCycle;
					// The cycle is looked up by the stored GUID; no match shows the first-word
					// text.
					cycle								= master.FindActivityCycle(master.StartActivityCycle);
					if(cycle != null)
					{
						atRow["Data"]					= cycle.Name;
						return;
					}
					atRow["Data"]						= MineSim.General_FirstWord;
                    return;
				}
                case ItemInfo.SubItemTypeEnum.StartActivity:
                {
					master								= (MasterLocationData)loc;
					atRow[0]							= MineSim.General_StartActivity;
					// An empty start cycle GUID falls back to the master's first cycle. A GUID
					// that is set but matches no cycle shows the first-word text instead.
					if(master.StartActivityCycle != Guid.Empty)
						cycle							= master.FindActivityCycle(master.StartActivityCycle);
					else
						cycle							= master.FirstActivityCycle;
					if(cycle != null)
					{
						// Valid indexes are 0 to Count-1. Example: in a cycle of 3 activities,
						// index 3 or -1 shows the first-word text, and index 1 shows the second
						// activity's name.
						if(master.StartActivityInStartCycle < 0 || cycle.Count <= master.StartActivityInStartCycle)
						{
							atRow["Data"]				= MineSim.General_FirstWord;
							return;
						}
						atRow["Data"]					= cycle[master.StartActivityInStartCycle].ActivityName;
						return;
					}
					atRow["Data"]						= MineSim.General_FirstWord;
                    return;
				}
                case ItemInfo.SubItemTypeEnum.StartRound:
                {
					master								= (MasterLocationData)loc;
                    atRow[0]							= MineSim.General_StartRound;
                    // Rounds are stored zero-based and shown one-based. The combo editor lists 1
                    // upward and the change handler stores the selected index, so choosing 1
                    // stores 0.
                    atRow["Data"]						= master.StartRoundForStartActivity + 1;
                    return;
				}
			}
        }
		/// <summary>
		/// Selects or unselects a node and sets its row style. For a Property node it does the same
		/// for its Property children in turn; the sub items of a location are never selected along
		/// with it. Selecting a non-main node is skipped when its parent is already selected. A row
		/// of -1 means the row is looked up, and a node that has no row is only dropped from
		/// SelectedItems. Nodes are added without a duplicate check; the click handlers test
		/// Contains first.
		/// </summary>
		private void SelectRecursively(ItemInfoNode iiNode, int row, bool select)
		{
			if(select && !iiNode.IsMainObject && SelectedItems.Contains((ItemInfoNode)iiNode.Parent))
				return;

			if(row < 0)
			{
				row										= FindRow(iiNode);
                if (row < 0)
                {
                    SelectedItems.Remove(iiNode);
                    return;
                }
			}
			
			CellStyle sty;

			iiNode.Selected							= select;

			if(select)
			{
                SelectedItems.Add(iiNode);
                sty = this.netFlexGridObjects.Styles["SelectedRow"];
			}
			else
			{
				SelectedItems.Remove(iiNode);
				// Unselecting puts back the row's level style.
				sty										= GetStyle4Row(netFlexGridObjects.Rows[row]);
			}
			this.netFlexGridObjects.Rows[row].Style		= sty;
			if(iiNode.Data.ItemType == ItemInfo.ItemTypeEnum.Property)
			{
				for(int n=0; n<iiNode.Children.Count; n++)
				{
					if(iiNode.Children[n].Data.ItemType == ItemInfo.ItemTypeEnum.Property)
					{
						SelectRecursively((ItemInfoNode)iiNode.Children[n], -1, select);
					}
				}
			}
		}

		/// <summary>
		/// Callback in the FieldDragInfo of a column dragged out of the grid. Removes the column at
		/// the index captured when the drag began, then repaints without rebuilding the rows.
		/// </summary>
		private void FieldDeleted(FieldDragInfo fdi)
		{
			this.netFlexGridObjects.Cols.Remove (fdi.FieldIndex);
			Redraw(false);
		}
		/// <summary>
		/// Places a field at column atIndex. An existing column with the same FieldName is moved
		/// there. Otherwise a new column is inserted that carries the FieldInfo in its UserData,
		/// with the field's data type, caption and editability. A width of 0 or less keeps the
		/// default width. Callers pass n+1, so the n-th chosen field lands after the fixed name
		/// column 0.
		/// </summary>
		private void AddField (FieldInfo fi, int width, int atIndex)
		{
			if(this.netFlexGridObjects.Cols.Contains(fi.FieldName))
			{
				int oldIndex						= this.netFlexGridObjects.Cols[fi.FieldName].SafeIndex;
				if(oldIndex != atIndex)
				{
					this.netFlexGridObjects.Cols[oldIndex].Move(atIndex);
				}
			}
			else
			{
				Column col							= this.netFlexGridObjects.Cols.Insert(atIndex);
				col.DataType						= fi.DataType;
				col.Caption							= fi.DisplayName;
				col.Name							= fi.FieldName;
				col.UserData						= fi;
				col.AllowEditing					= fi.AllowEditing;

				if(width > 0)
				{
					col.WidthDisplay				= width;
				}
			}
		}
		/// <summary>
		/// Starts at column 1, so the name column is never removed. Removes the first column whose
		/// UserData is this very FieldInfo object; if none matches, nothing changes.
		/// </summary>
		private void RemoveField (FieldInfo fi)
		{
			for(int n=1; n<netFlexGridObjects.Cols.Count; n++)
			{
				if(netFlexGridObjects.Cols[n].UserData == fi)
				{
					this.netFlexGridObjects.Cols.Remove(n);
					return;
				}
			}
		}
		/// <summary>
		/// Stores the shown columns 1 and up as pairs of integer FieldTypeEnum value and display
		/// width, written type,width and joined by semicolons, under the same ObjectFields key that
		/// SetVisibleFields reads. Example: two columns of widths 44 and 60 give a,44;b,60, where a
		/// and b are their type numbers. With only the name column left, the text is empty, and
		/// SetVisibleFields then treats it as unsaved and shows the defaults. This method also
		/// serves as the close step of the floating selector, hence the clearing of
		/// fieldSelectorWindow.
		/// </summary>
		private void SaveSelectedFields ()
		{
			string val										= "";
			if(this.netFlexGridObjects.Cols.Count>1)
			{
                for (int n = 1; n < netFlexGridObjects.Cols.Count; n++)
                    val += string.Format("{0},{1};", (int)((FieldInfo)netFlexGridObjects.Cols[n].UserData).FieldType, netFlexGridObjects.Cols[n].WidthDisplay);
                // Drops the trailing semicolon; the outer test guarantees that at least one pair
                // was written.
                val = val.Substring(0, val.Length - 1);
			}
            string keyName = "ObjectFields" + this.currentLocationType.ToString();
            SyvoLiaSettings.Default[keyName] = val;
            SyvoLiaSettings.Default.Save();
			
			this.fieldSelectorWindow						= null;
		}
		
		/// <summary>
		/// Puts the normal cell style back on the data cells of each selected row and the fixed
		/// style on its name cell, then empties the list. The nodes' Selected flags are left as
		/// they are.
		/// </summary>
		private void ResetSelection()
		{
			ItemInfoNode iiNode						= null;
			int row									= 0;
			for(int n=0; n<this.SelectedItems.Count;n++)
			{
				iiNode								= SelectedItems[n];
				row									= FindRow(iiNode);
				CellRange cellRange					= this.netFlexGridObjects.GetCellRange(row, 1, row, netFlexGridObjects.Cols.Count-1);
				cellRange.Style						= this.netFlexGridObjects.Styles.Normal;
				cellRange							= this.netFlexGridObjects.GetCellRange(row, 0);
				cellRange.Style						= this.netFlexGridObjects.Styles.Fixed;
			}
			this.SelectedItems.Clear();
		}

		/// <summary>
		/// Marks a row through cell-range styles rather than the row style. A selected row uses
		/// SelectedRow for its data cells and SelectedFixed for its name cell. An unselected row
		/// has its data-cell style cleared, so its level style shows, and gets the fixed style on
		/// its name cell.
		/// </summary>
		private void SetRowSelection(Row row, bool selected)
		{
			CellRange range;
			CellStyle staCell, staDesc;
			if(selected)
			{
				staCell									= netFlexGridObjects.Styles["SelectedRow"];
				staDesc									= netFlexGridObjects.Styles["SelectedFixed"];
			}
			else
			{
				staCell									= null;
				staDesc									= netFlexGridObjects.Styles.Fixed;
			}
			range										= netFlexGridObjects.GetCellRange(row.SafeIndex, 1, row.SafeIndex, netFlexGridObjects.Cols.Count-1);
			range.Style									= staCell;
			range										= netFlexGridObjects.GetCellRange(row.SafeIndex, 0);
			range.Style									= staDesc;
        }


        
        /// <summary>
        /// Rebuilds the columns after column 0, either from the saved ObjectFields entry for
        /// locType or from the defaults when nothing is saved. Each saved pair is matched to the
        /// first AllFields entry with that integer type and placed at n+1 with its saved width.
        /// Pairs whose type is not in AllFields are skipped, and a pair that fails to parse is
        /// dropped by the empty catch.
        /// </summary>
        private void SetVisibleFields(LocationEnum locType)
		{
            string keyName = "ObjectFields" + locType.ToString();
			string fields = (string)SyvoLiaSettings.Default[keyName];
			// Leaves only the name column, which Init has captioned.
			netFlexGridObjects.Cols.Count					= 1;
			if(fields != null && fields.Length>0)
			{
				string[] strFields							= fields.Split(';');
				if(strFields != null && strFields.Length>0)
				{
					string[] subVal							= null;
					int locF;
					int fieldType;
					for(int n=0; n<strFields.Length; n++)
					{

                        subVal = strFields[n].Split(',');
                        try
                        {
                            fieldType = System.Convert.ToInt32(subVal[0]);
                            locF = 0;
                            while (locF<this.AllFields.Count){
                                if ((int)AllFields[locF].FieldType == fieldType)
                                    break;

                                locF = locF + 1;
                            }

                            if (locF < this.AllFields.Count)
                                AddField(this.AllFields[locF], System.Convert.ToInt32(subVal[1]), n + 1);
                        }
                        catch
                        {
                        }
					}
				}
			}
			else if(this.AllFields != null && this.AllFields.Count>0)
			{
				// Defaults, in this order: Data, priority and area, each at the default width.
				FieldTypeEnum[] defaultFields				= new FieldTypeEnum[]{ FieldTypeEnum.ProductionModules, FieldTypeEnum.Priority, FieldTypeEnum.Area };
				
                for (int n=0; n<defaultFields.Length; n++)
				{
					foreach(FieldInfo lf in this.AllFields)
					{
						if(lf.FieldType == defaultFields[n])
						{
							AddField(lf, -1, n+1);
							break;
						}
					}
				}
			}
		}

        /// <summary>
        /// Places the nodes that the depth-first walk of iiMain yields into the rows directly below
        /// parentRow, one row each, in walk order. A row that already holds the node is reused;
        /// otherwise a new row is inserted at that position. Column 1 of cycle and activity rows
        /// gets the combo style only if it has none yet, and PrintSubItem writes every row using
        /// iiMain's location.
        /// </summary>
        private void PrintItemExtraRows (ItemInfoNode iiMain, Row parentRow, LocationEnum locType)
		{
			int parentIndex								= parentRow.SafeIndex;
			Row row										= null;
			ItemInfoNode subItem						= null;
			IEnumerator<Node<ItemInfo>>	iiEnum			= iiMain.GetDepthFirstEnumerator();
			int rowIndex								= parentIndex;
			
			LocationData loc							= (LocationData)iiMain.Data.GetGraphicObject();
			while(iiEnum.MoveNext())
			{
				subItem									= (ItemInfoNode)iiEnum.Current;
				rowIndex								= rowIndex +1;
                if (netFlexGridObjects.Rows[rowIndex].UserData != subItem)
                    row = netFlexGridObjects.Rows.Insert(rowIndex);
                else
                    row = netFlexGridObjects.Rows[rowIndex];
				

				CellRange cellRange						= this.netFlexGridObjects.GetCellRange(row.SafeIndex, 1);
				if(cellRange.Style == null)	
				{
					switch (subItem.Data.SubItemType)
					{
                        case ItemInfo.SubItemTypeEnum.StartActivityCycle:
						case ItemInfo.SubItemTypeEnum.StartActivity:
							cellRange.Style				= this.netFlexGridObjects.Styles["ActivityCycle"];
							break;
					}
				}
				PrintSubItem(loc, subItem, row, subItem.Depth);
			}
		}


		/// <summary>
		/// Moves startAt past consecutive sub-item rows whose sub-item type differs from
		/// subItemType. It stops at a matching sub item, at a row that is not a sub item, or at the
		/// end of the grid. shallBeCreated stays false only when the stop row exists and its
		/// UserData is not an ItemInfoNode; in every other case, including a matching row, it is
		/// set to true.
		/// </summary>
		private int FindRow (int startAt, ItemInfoNode iiParent, ItemInfo.SubItemTypeEnum subItemType, out bool shallBeCreated)
		{
			shallBeCreated							    = false;
			for(; startAt<netFlexGridObjects.Rows.Count && ((ItemInfoNode)netFlexGridObjects.Rows[startAt].UserData).Data.ItemType == ItemInfo.ItemTypeEnum.SubItem && ((ItemInfoNode)netFlexGridObjects.Rows[startAt].UserData).Data.SubItemType != subItemType; startAt++)
			{
			}
			if(startAt < netFlexGridObjects.Rows.Count && !(netFlexGridObjects.Rows[startAt].UserData is ItemInfoNode))
			{
				return startAt;
			}
			shallBeCreated							    = true;
			return startAt;
		}

		private void FillActivityHashtable ()
		{
			ActivityHashtable.Clear();
			ActivityHashtable.Add(0, "klk");
		}

		/// <summary>
		/// Returns the level style for tree rows and null for other rows, which then fall back to
		/// the grid's default styles.
		/// </summary>
		private CellStyle GetStyle4Row(Row row)
		{
			if(row.IsNode)
			{
				return netFlexGridObjects.Styles[string.Format("Level{0}", row.Node.Level)];
			}
			return null;
		}
		#endregion /* Private methods */

		/// <summary>
		/// Rebuilds AllFields and the visible columns when the type changes, or when no fields
		/// exist yet but model data does, as on the first load. Every type gets Data
		/// (ProductionModules, which must be named exactly Data because PrintSubItem writes to that
		/// column name), the localized priority field and Area; LocationAll also adds a current
		/// cycle column. A rebuild needs ModelData, because each FieldInfo receives its Settings.
		/// </summary>
		public SyvoLia.Baseclasses.LocationEnum CurrentLocationType
		{
			get {return this.currentLocationType;}
			set
			{
				if(this.currentLocationType != value || (AllFields.Count == 0 && ModelData != null))
				{
					EnableEvents						= false;

                    AllFields.Clear();
					
					string name							= "Data";
					AllFields.Add(new FieldInfo(name, name, FieldTypeEnum.ProductionModules, typeof(object), ModelData.Settings));
					
					name								= MineSim.PlanningForm_PlanningGrid_ColPrio_Text;
					AllFields.Add(new FieldInfo(name, name, FieldTypeEnum.Priority, typeof(int), ModelData.Settings));

					name								= "Area";
					AllFields.Add(new FieldInfo(name, name, FieldTypeEnum.Area, typeof(int), ModelData.Settings));

					switch (value)
					{
						case LocationEnum.LocationAll :
							name						= "Current cycle";
							AllFields.Add(new FieldInfo(name, name, FieldTypeEnum.CurrentCycle, typeof(System.Guid), ModelData.Settings));
							break;
					}
					SetVisibleFields(value);
					EnableEvents						= true;
				}
				this.currentLocationType				= value;
			}
		}

		/// <summary>
		/// Null unless the floating selector is open.
		/// </summary>
		public FieldSelector FieldSelectorWindow
		{
			get {return this.fieldSelectorWindow;}
		}

		/// <summary>
		/// Gets or sets the dirty delegate that shall be called every time a change is done.
		/// </summary>
		public DirtyDelegate DirtyCallback
		{
			get {return this.mDirtyCallback;}
			set
			{
				this.mDirtyCallback					= value;
			}
		}
		/// <summary>
		/// Gets the current y-location of the visible area.
		/// Shall it be different from the top of this control, since there some pixels on top are cut off.
		/// </summary>
		public int TopEntryLocation
		{
			// Adds the border thickness to the grid's top, so callers get the y of the first
			// visible pixel row. Example: if the grid sits at Y 24 below the command dock and has
			// a Fixed3D border of height 2, the result is 26; with no border it stays 24.
			get
			{
				int locY								= netFlexGridObjects.Location.Y;
				if(netFlexGridObjects.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D)
				{
					locY								= locY + SystemInformation.Border3DSize.Height;
				}
				else if(netFlexGridObjects.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle)
				{
					locY								= locY + SystemInformation.BorderSize.Height;
				}
				return locY;
			}
		}
		/// <summary>
		/// Gets the height of one item in the list.
		/// </summary>
		public int ItemHeight
		{
			get
			{
				// Uses the header row's height. Data rows share the grid's default row size of 19
				// unless they are resized, so the value holds for them too.
				return this.netFlexGridObjects.Rows[0].HeightDisplay;
			}
		}
		/// <summary>
		/// Gets the line color used.
		/// </summary>
		public Color LineColor
		{
			get {return netFlexGridObjects.Styles.Normal.Border.Color;}
		}
		/// <summary>
		/// Gets or sets the back color of this control.
		/// </summary>
		public override Color BackColor
		{
			// Also paints the grid's empty area beyond the last cells, so that part matches the
			// control.
			get {return base.BackColor;}
			set
			{
				base.BackColor						= value;
				netFlexGridObjects.Styles.EmptyArea.BackColor	= value;
			}
		}
		/// <summary>
		/// Gets an array with all the selected objects.
		/// </summary>
		public LocationData[] SelectedObjects
		{
			// One entry per selected node, in selection order, each being the node's graphic
			// object cast to LocationData.
			get
			{
				if(SelectedItems != null)
				{
					LocationData[] retVal			= new LocationData[SelectedItems.Count];
					for(int n=0; n<retVal.Length; n++)
					{
                        retVal[n] = (LocationData)SelectedItems[n].Data.GetGraphicObject();
					}
					return retVal;
				}
				return null;
			}
		}
		/// <summary>
		/// Gets wether the current object selections modifies subsections or not.
		/// </summary>
		public bool SelectedObjectsContainSubsections
		{
			// True as soon as any selected node is not a main object.
			get
			{
				if(SelectedItems != null)
				{
					for(int n=0; n<SelectedItems.Count; n++)
					{
						if(!SelectedItems[n].IsMainObject)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Gets an iteminfolist which contains the letter tree of objects.
		/// Which is never empty, just containing 'Locations' at top node.
		/// </summary>
		public ItemInfoNode ObjectList
		{
			get{return Locations;}
		}
		/// <summary>
		/// Acts only on a change. NoChanges makes the grid read-only and every other value allows
		/// editing again; other handlers read lockType directly.
		/// </summary>
		public LockTypeEnum LockType
		{
			get {return lockType;}
			set
			{
				if(lockType != value)
				{
					lockType							= value;
					switch (lockType)
					{
						case LockTypeEnum.NoChanges :
							this.netFlexGridObjects.AllowEditing	= false;
							break;
						default :
							this.netFlexGridObjects.AllowEditing	= true;
							break;
					}
				}
			}
		}

		/// <summary>
		/// The getter returns the field cleared in LoadData. Any assignment calls DirtyCallback
		/// when events are on and a callback is set.
		/// </summary>
		private bool Dirty
		{
			get {return dirty;}
			set
			{
				if(EnableEvents && mDirtyCallback != null)
				{
					DirtyCallback();
				}
			}
		}

		
		#region Public methods

		/// <summary>
		/// Replaces the model and rebuilds everything: moves the unit-system subscription to the
		/// new holder, sets the location type (which may rebuild the columns), empties the grid and
		/// the tree, and adds every location of locType without painting. It then registers the
		/// tree with VisibleItemsLists and waits for its sort, so the flattened list is ready, and
		/// redraws. Afterwards GridResizedEvent is raised once and the grid is redrawn again. The
		/// method ends with EnableResizeEvent false, so GridChanged reports nothing until the next
		/// Redraw turns it back on.
		/// </summary>
		public void LoadData(ModelDataHolder modelData, LocationEnum locType)
		{
			if(this.ModelData != null)
			{
				UnSubscribeEvents();
			}
			ModelData									= modelData;
			SubscribeEvents();
			EnableResizeEvent							= false;
			EnableEvents								= false;

			
			CurrentLocationType							= locType;
			LayoutData lay								= ModelData.Layout;
			netFlexGridObjects.SuspendLayout();

			netFlexGridObjects.Visible					= false;
			// Keeps only the header row before the tree is rebuilt.
			netFlexGridObjects.Rows.Count				= 1;
			this.Locations.Clear();
			


			List<LocationData> sections					= lay.FindLocations(locType);

            if (sections != null)
            {
                for (int n = 0; n < sections.Count; n++)
                    AddObject(sections[n], false);
            }
            if(VisibleItemsLists!=null)
			{
				VisibleItemsLists.AddObjectList(Locations, (int)this.currentLocationType);
				VisibleItemsLists.WaitUntilSorted();
			}

            try
            {
                // A failure while painting is written to the console, and loading continues.
                this.Redraw(true);
            }
            catch (System.Exception excep)
            {
                System.Console.WriteLine(excep.Message);
            }
            
			netFlexGridObjects.ResumeLayout();

			netFlexGridObjects.Visible					= true;
			dirty										= false;
			EnableResizeEvent							= true;
			netFlexGridSections_GridChanged(null, null);
			Redraw(true);

			EnableResizeEvent							= false;
			EnableEvents								= true;
		}
		
        /// <summary>
		/// Selects an object in this list.
		/// To be called by eg. scene window control
		/// </summary>
		public void SelectObject (object obj)
		{
			// Ignored while this control raises its own selection event. For a LocationData, the
			// first row whose node has the same ID is selected. The row is scrolled into view only
			// when it is the sole selection, so selecting several objects from outside does not
			// make the list jump.
			if(MeSendingEvent)
				return;

			SimDataStorage.ItemInfoNode ii				= null;
            int row = -1;

            if (obj is SyvoLia.Baseclasses.LocationData)
            {
                for (int n = netFlexGridObjects.Rows.Fixed; n < netFlexGridObjects.Rows.Count; n++)
				{
					ii							= (SimDataStorage.ItemInfoNode)netFlexGridObjects.Rows[n].UserData;
					if(ii != null && ii.Data.ItemID == ((SyvoLia.Baseclasses.LocationData)obj).ID)
					{
                        SelectRecursively(ii, n, true);
                        row = n;
						break;
					}
				}
				if(SelectedItems.Count == 1 && row>=0)
				{
					netFlexGridObjects.Rows[row].Node.EnsureVisible();
				}
            }
		}
		public void UnselectObject (object obj)
		{
			// Clears the selection of the first row whose node has the location's ID; no event is
			// raised.
			if(MeSendingEvent)
				return;

			SimDataStorage.ItemInfoNode ii				= null;

			if(obj is SyvoLia.Baseclasses.LocationData)
			{
				for(int n= netFlexGridObjects.Rows.Fixed; n < netFlexGridObjects.Rows.Count; n++)
				{
					if(netFlexGridObjects.Rows[n].UserData is SimDataStorage.ItemInfoNode)
					{
						ii							= (SimDataStorage.ItemInfoNode)netFlexGridObjects.Rows[n].UserData;
						if(ii.Data.ItemID == ((SyvoLia.Baseclasses.LocationData)obj).ID)
						{
							SelectRecursively(ii, n, false);
							return;
						}
					}
				}
			}
		}
		public void UnselectAll()
		{
			// Ignored during this control's own selection event. Errors while restyling rows are
			// swallowed, and the list is cleared at the end in any case. No selection event is
			// raised, and FirstClickedRow keeps its value.
			if(MeSendingEvent)
				return;
            try
            {
                for (int n = 0; n < this.SelectedItems.Count; n++)
                {
                    // SelectRecursively removes the item from the list, so n-- keeps the loop at
                    // index 0 until the list is empty. Example with A and B: A is passed at index
                    // 0, n becomes -1 and then 0 again, and B has moved to index 0.
                    SelectRecursively(this.SelectedItems[n--], -1, false);
                }
            }
            catch { }
            

			this.LastRow								= -1;
			this.SelectedItems.Clear();
		}
		public void SelectAll()
		{
			// Selects every location and Property row from row 1 down, skipping sub items, then
			// reports the whole selection once.
			if(MeSendingEvent)
				return;

			// The list is emptied without restyling, since every selectable row is selected again
			// below.
			SelectedItems.Clear();

			SimDataStorage.ItemInfoNode ii				= null;

			for (int n = 1; n < netFlexGridObjects.Rows.Count; n++ )
			{
				if(netFlexGridObjects.Rows[n].UserData is SimDataStorage.ItemInfoNode)
				{
					ii									= (SimDataStorage.ItemInfoNode)netFlexGridObjects.Rows[n].UserData;
					if(ii.Data.ItemType != ItemInfo.ItemTypeEnum.SubItem)
						SelectRecursively(ii, n, true);
				}
			}
			
			if(SelectionChangedEvent != null)
			{
				MeSendingEvent							= true;
				SelectionChangedEvent(SelectedItems);
				MeSendingEvent							= false;
			}
		}
		public void AddLocation(SyvoLia.Baseclasses.SceneElement obj)
		{
			// Adds a new location and paints it at the bottom of the grid. obj must be a
			// LocationData, and VisibleItemsLists must be set.
			AddObject((SyvoLia.Baseclasses.LocationData)obj, true);
		}
		public void RemoveObject(SyvoLia.Baseclasses.SceneElement obj, SimDataStorage.ItemInfoNode removedItem)
		{
			
			// Removes the location's row together with the rows under it, then unselects the
			// removed node and any of its descendants. Selection handling is off while the rows
			// go, because deleting rows can move the cursor row.
			SimDataStorage.ItemInfoNode ii				= null;

            if (obj is SyvoLia.Baseclasses.LocationData)
            {
                for (int n = netFlexGridObjects.Rows.Fixed; n < netFlexGridObjects.Rows.Count; n++)
                {
                    ii = (SimDataStorage.ItemInfoNode)netFlexGridObjects.Rows[n].UserData;
                    if (ii.Data.ItemID == ((SyvoLia.Baseclasses.LocationData)obj).ID)
                    {
                        EnableSelectEvent = false;

                        // Despite its name, this holds the tree level of the location's row.
                        int row = netFlexGridObjects.Rows[n].Node.Level;
                        // Following rows are removed until one on the same level appears;
                        // Remove(m--) keeps m on the same index as the rows shift up. Example: a
                        // location on row 5 with sub items on rows 6 to 8 and the next location on
                        // row 9 loses rows 6, 7 and 8, then row 5 itself.
                        for (int m = n + 1; m < netFlexGridObjects.Rows.Count; m++)
                        {
                            if (netFlexGridObjects.Rows[m].Node.Level != row)
                                netFlexGridObjects.Rows.Remove(m--);
                            else
                                break;
                        }
                        netFlexGridObjects.Rows.Remove(n);

                        EnableSelectEvent = true;
                        break;
                    }
                }
            }
            
            for(int n=0; n<SelectedItems.Count; n++)
			{
				ii										= SelectedItems[n];
				if(ii.Data.ItemID == removedItem.Data.ItemID || ii.IsDescendantOf(removedItem))
				{
					SelectRecursively(ii, -1, false);
				}
			}
			// The old range end may no longer exist after rows were removed.
			this.LastRow								= -1;
		}
		/// <summary>
		/// Recreates the entire list.
		/// </summary>
		/// <param name="createRow">If true, the row objects shall not be used at all.</param>
		public void Redraw(bool createRow)
		{
			// With createRow true, the grid is emptied down to the header and refilled from the
			// VisibleItemsLists flattened list for the current type, one row per node, written the
			// same way as in PrintItemWithChildren. With false, no rows are rewritten. In both
			// cases the grid is hidden while working, column 0 is auto-sized, and both event flags
			// end up true.
			netFlexGridObjects.SuspendLayout();
			netFlexGridObjects.Visible					= false;

			EnableResizeEvent							= false;
			EnableEvents								= false;

			Row row											= null;
			if(createRow)
			{
				if(VisibleItemsLists != null)
				{
					netFlexGridObjects.Rows.Count		= 1;
					CellRange cellRange;
					ItemInfoNode curNode				= (ItemInfoNode)VisibleItemsLists.FlattenedVisibleItems[(int)currentLocationType];
					ItemInfoNode curParent				= null;					
					if(curNode != null)
					{
						IEnumerator<Node<ItemInfo>>	iiEnum		= curNode.GetDepthFirstEnumerator();
						LocationData loc					= null;
						// The first node of the flattened list is its own root and gets no row.
						iiEnum.MoveNext(); 
						while(iiEnum.MoveNext()) 
						{
							curParent						= (ItemInfoNode)iiEnum.Current;
							if(createRow)
							{
								row							= netFlexGridObjects.Rows.Add();
							}
							else
							{
								row							= netFlexGridObjects.Rows[FindRow(curParent)];
							}
							
							row.UserData					= curParent;

							if(curParent.Selected)
								SetRowSelection(row, true);

							row.IsNode					= true;
							row.Node.Level				= curParent.Depth-1;

							row.Style					= netFlexGridObjects.Styles[string.Format("Level{0}", row.Node.Level)];
							switch (curParent.Data.ItemType)
							{
								case ItemInfo.ItemTypeEnum.Property :
									PrintItemInfo(curParent, row, 0);
									break;
								case ItemInfo.ItemTypeEnum.GraphicsObject:
									// loc keeps the last location seen, so the sub items after it
									// can read their master location.
									loc								= (LocationData)curParent.Data.GetGraphicObject();
                                    PrintItemInfo(curParent, row, 0);
									break;
								case ItemInfo.ItemTypeEnum.SubItem :
									PrintSubItem(loc, curParent, row, curParent.Depth);
									switch (curParent.Data.SubItemType)
									{
                                        case ItemInfo.SubItemTypeEnum.StartActivityCycle:
                                        case ItemInfo.SubItemTypeEnum.StartActivity:
                                        case ItemInfo.SubItemTypeEnum.StartRound:
											cellRange			    = this.netFlexGridObjects.GetCellRange(row.SafeIndex, 1);
											cellRange.Style		    = this.netFlexGridObjects.Styles["ActivityCycle"];
											break;
									}
									break;
							}
                            
							row.Node.Expanded				= curParent.Expanded;
						}
					}
				}
			}
			else
			{
                if (netFlexGridObjects.Rows.Count > netFlexGridObjects.Rows.Fixed)
                    row = this.netFlexGridObjects.Rows[netFlexGridObjects.Rows.Fixed];
			}

			netFlexGridObjects.AutoSizeCol(0);
            netFlexGridObjects.ResumeLayout();
			netFlexGridObjects.Visible					= true;
 
 			EnableResizeEvent							= true;
			EnableEvents								= true;
		}
		

		public void Sort (FieldTypeEnum sort, bool up)
		{
			// Sorts the model tree by the given field, with up picking the direction, then
			// rebuilds the rows and tells listeners that the order changed. The rows come from
			// VisibleItemsLists, so the new order shows as far as that list follows Locations.
			this.EnableEvents							= false;
			Locations.Sort(sort, up);
			Redraw(true);
			this.EnableEvents							= true;
			if(this.ChangedOrderEvent != null)
			{
				this.ChangedOrderEvent();
			}
		}

        /// <summary>
		/// This function shall be called after the LocationData object has been modified.
		/// if no such function is called, the object shall not have been modified.
		/// NOTE!! This function shall not be called from within this control!
		/// </summary>
		/// <param name="gl"></param>
		public void UpdateGraphicObject(LocationData gl)
		{
			// Refreshes the rows of a location that was changed elsewhere. The selection is
			// dropped first, and the node linked from the location's status data takes over the
			// new name. Its existing rows are then rewritten in place. Nothing is repainted when
			// ItemLink is null or the node has no row. LastRow is set to the current anchor.
			this.EnableResizeEvent						= false;
			this.EnableEvents							= false;
			this.EnableSelectEvent						= false;

			this.UnselectAll();
			// The location's status data links back to its tree node.
			ItemInfoStatusData statusData				= gl.GetStatusData<ItemInfoStatusData>();
            ItemInfoNode iiNode							= statusData.ItemLink;

			if(iiNode != null)
			{
				if(iiNode.Data.Name != gl.Name)
				{
					iiNode.Data.Name					= gl.Name;
				}
                int row     = FindRow(iiNode);
				if(row >= 0)
				{
					PrintItemWithChildren(this.netFlexGridObjects.Rows[row], iiNode, false);
					this.LastRow							= FirstClickedRow;
                }
            }
			this.EnableResizeEvent					= true;
			this.EnableEvents						= true;
			this.EnableSelectEvent					= true;
		}

		public void SaveData()
		{
			// When the cursor sits on a data column of a data row, it is moved to column 0, so it
			// leaves the cell being edited before the model is saved.
			if(netFlexGridObjects.Rows.Count > 1 && netFlexGridObjects.Row >= netFlexGridObjects.Rows.Fixed && netFlexGridObjects.Col > 0)
			{
				netFlexGridObjects.Col					= 0;
			}
		}

		#endregion /* Public methods */

		#region EventHandlers

		#region FlexGridSections

		/// <summary>
		/// Row drags are accepted by DragEnter but change nothing here. A field dragged from the
		/// selector is inserted to the right of the column under the pointer (dropped over column 2
		/// it becomes column 3), removed from the selector's list, and the rows are repainted. The
		/// choice is saved when the selector closes.
		/// </summary>
		private void netFlexGridSections_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(DragdropSection)))
			{
				return;
			}
			if(e.Data.GetDataPresent(typeof(FieldDragInfo)))
			{
				FieldDragInfo fdi									= (FieldDragInfo)e.Data.GetData(typeof(FieldDragInfo));
				if(fdi.FromSelectorWindow)
				{
					int addCol								= netFlexGridObjects.MouseCol + 1;
                    this.AddField(fdi.Field, -1, addCol);
					fieldSelectorWindow.RemoveField(fdi.Field);
					Redraw(true);
					if(ChangedOrderEvent != null)
					{
						ChangedOrderEvent();
					}
				}
			}
		}

		private void netFlexGridSections_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Remembers where the press happened, so MouseMove can tell a drag from a click.
			this.MouseClickPos							= MousePosition;
			netFlexGridObjects.PointToClient(this.MouseClickPos);
			ClickedColumn								= netFlexGridObjects.MouseCol;
		}

		/// <summary>
		/// Row drags may drop only on data rows. Field drags are accepted only when they come from
		/// the selector and the pointer is over the header row; everything else is refused.
		/// </summary>
		private void netFlexGridSections_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(DragdropSection)))
			{
				if(netFlexGridObjects.MouseRow>0 && netFlexGridObjects.MouseRow<netFlexGridObjects.Rows.Count)
				{
					e.Effect							= DragDropEffects.Move;
				}
				else
				{
					e.Effect							= DragDropEffects.None;
				}
				return;
			}
			if(e.Data.GetDataPresent(typeof(FieldDragInfo)))
			{
				FieldDragInfo fdi						= (FieldDragInfo)e.Data.GetData(typeof(FieldDragInfo));
				if(fdi.FromSelectorWindow)
				{
					if(netFlexGridObjects.MouseRow == 0)
					{
						e.Effect						= DragDropEffects.Move;
					}
					else
					{
						e.Effect						= DragDropEffects.None;
					}

				}
				else
				{
					e.Effect							= DragDropEffects.None;
				}
				return;
			}
			e.Effect									= DragDropEffects.None;
		}
		
		
		/// <summary>
		/// Starts a drag once the left button is held and the pointer has left a rectangle of the
		/// system drag size around the press point. From column 0, a location row is dragged as a
		/// DragdropSection of the cursor row; only main objects start this. From another column,
		/// while the floating selector is open, that column's field is dragged out with
		/// FieldDeleted as its callback, so dropping it elsewhere removes the column. Any exception
		/// ends the attempt silently.
		/// </summary>
		private void netFlexGridSections_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{ 
				if(e.Button == MouseButtons.Left && this.MouseClickPos != Point.Empty)
				{
					// Example: with a drag size of 4 by 4, the 1 by 1 rectangle at the press grows
					// by 2 on each side, so the pointer must move about 3 pixels to start a drag.
					Rectangle clickRect						= new Rectangle(this.MouseClickPos, new Size(1,1)); 
					clickRect								= Rectangle.Inflate(clickRect, SystemInformation.DragSize.Width/2, SystemInformation.DragSize.Height/2);

					int			rowAt;
					ItemInfoNode sni;
					DragdropSection		ddt;
					FieldDragInfo fdi;

					if(ClickedColumn == 0)
					{
						if(!clickRect.Contains(MousePosition))
						{
							rowAt									= netFlexGridObjects.GetRowAtPoint(netFlexGridObjects.PointToClient(this.MouseClickPos));
                            if (netFlexGridObjects.Rows[rowAt].UserData != null)
                            {
                                sni                                     = (ItemInfoNode)netFlexGridObjects.Rows[rowAt].UserData;
                                if (sni.IsMainObject)
                                {
                                    ddt                                 = new DragdropSection(netFlexGridObjects.Row);
                                    this.netFlexGridObjects.DoDragDrop(ddt, DragDropEffects.Move);
                                }
                            }
						}
					}
					else if(this.FieldSelectorWindow != null)
					{
						if(!clickRect.Contains(MousePosition))
						{
							fdi									= new FieldDragInfo();
							fdi.Field							= (FieldInfo)netFlexGridObjects.Cols[this.ClickedColumn].UserData;
							fdi.FromSelectorWindow				= false;
							fdi.FieldIndex						= this.ClickedColumn;
							fdi.Callback						= new FieldDragInfo.CallbackDelegate(FieldDeleted);
							DoDragDrop(fdi, DragDropEffects.Move);
						}
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// Field selector command: opens at most one floating FieldSelector with all fields and the
		/// ones shown now, and saves the choice when it closes. Fields command: opens a modal
		/// dialog. On OK, the placed fields are laid out in order from column 1, the others are
		/// removed, and the result is saved; if nothing is placed, the columns stay as they were.
		/// Clicks from other commands routed here match neither link and do nothing.
		/// </summary>
		private void OnCommand(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			if(e.CallerLink == this.clFieldSelector)
			{
				if(this.FieldSelectorWindow == null)
				{
                    List<FieldInfo> visibleFields		= new List<FieldInfo>();
                    for(int n=1; n<netFlexGridObjects.Cols.Count; n++)
                        visibleFields.Add((FieldInfo)netFlexGridObjects.Cols[n].UserData);

                    fieldSelectorWindow					= new FieldSelector(AllFields, visibleFields, ModelData.Settings);
                    fieldSelectorWindow.Closed			+= new EventHandler(FieldSelectorWindow_Closed);
                    fieldSelectorWindow.Show();
				}
			}
			else if(e.CallerLink == this.clFieldSelectorDialog)
			{
				List<FieldInfo> visibleFields		= new List<FieldInfo>();
				for(int n=1; n<netFlexGridObjects.Cols.Count; n++)
				{
					visibleFields.Add((FieldInfo)netFlexGridObjects.Cols[n].UserData);
				}

                FieldSelectorDialog fs                  = new FieldSelectorDialog(AllFields, visibleFields);
				if(fs.ShowDialog(this) == DialogResult.OK)
				{
					visibleFields						= fs.PlacedFields;
					if(visibleFields != null && visibleFields.Count > 0)
					{
						FieldInfo fi					= null;
						for(int n=0; n<visibleFields.Count; n++)
						{
							fi							= visibleFields[n];
							this.AddField(fi, -1, n+1);
						}
						for(int n=0; n<fs.NotPlacedFields.Count; n++)
						{
							fi							= fs.NotPlacedFields[n];
							this.RemoveField(fi);
						}
						this.SaveSelectedFields();
					}
					this.Redraw(false);
				}
			}
		}
        /// <summary>
        /// Raised by the grid when a tree row collapses or expands. Copies the new state into the
        /// model node, resizes the name column and reports the change. Example: with
        /// TotalVisibleNodes 4 before and 1 after, currentItems is 3 and listeners get 1 - 3 = -2.
        /// </summary>
        private void netFlexGridSections_AfterCollapse(object sender, RowColEventArgs e)
        {
            
            if(EnableEvents && e.Row >= netFlexGridObjects.Rows.Fixed)
            {
                ItemInfoNode ii							= (ItemInfoNode)netFlexGridObjects.Rows[e.Row].UserData;
                int currentItems						= ii.TotalVisibleNodes-1;
                ii.Expanded								= netFlexGridObjects.Rows[e.Row].Node.Expanded;
                netFlexGridObjects.AutoSizeCol(0);
                if(VisibleStateChangedEvent != null)
                {
                    VisibleStateChangedEvent(ii, ii.TotalVisibleNodes - currentItems);
                }
            }
        }
       #endregion

		private void PlanningPart_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// A double click on the name column of a location row opens that location's properties,
		/// unless the control is locked. The pointer's x is compared with the width of column 0,
		/// and the row used is the cursor row.
		/// </summary>
		private void netFlexGridSections_DoubleClick(object sender, System.EventArgs e)
		{
			if(netFlexGridObjects.MouseRow > 0 && lockType != LockTypeEnum.NoChanges)
			{
                if (netFlexGridObjects.PointToClient(MousePosition).X <= netFlexGridObjects.Cols[0].WidthDisplay)
                {
                    ItemInfoNode sni = (ItemInfoNode)netFlexGridObjects.Rows[netFlexGridObjects.Row].UserData;
                    if (sni.Data.ItemType == ItemInfo.ItemTypeEnum.GraphicsObject)
                    {
                        LocationData loc = (LocationData)sni.Data.GetGraphicObject();
                        List<LocationData> locs = new List<LocationData>();
                        locs.Add(loc);
                        this.ShowObjectPropertiesCallback(locs);
                    }
                }
			}
		}
		
		/// <summary>
		/// Keeps the selection in step when the cursor moves. A plain move onto a data column of an
		/// already selected row is ignored, so a multi-selection survives editing, which AfterEdit
		/// applies to all selected rows. Otherwise a plain move starts a new selection anchored at
		/// this row, Shift selects the range from the anchor and drops selected rows outside it,
		/// and Ctrl toggles the row. Sub-item rows never take part. The change is then reported,
		/// and the first selected location's name and ID go to the status line.
		/// </summary>
		private void netFlexGridSections_RowColChange(object sender, System.EventArgs e)
		{
			if(!EnableEvents || !EnableSelectEvent || netFlexGridObjects.Row<0)
				return;
            SimDataStorage.ItemInfoNode sni = (SimDataStorage.ItemInfoNode)netFlexGridObjects.Rows[netFlexGridObjects.Row].UserData;
            if (sni == null || sni.Data.ItemType == SimDataStorage.ItemInfo.ItemTypeEnum.SubItem)
                return;

			// The equality test is true only when that modifier alone is held; Ctrl and Shift
			// together count as a plain move.
			bool ctrlDown								= Control.ModifierKeys == Keys.Control;
			bool shiftDown								= Control.ModifierKeys == Keys.Shift;

			if(!ctrlDown && !shiftDown && netFlexGridObjects.Row >= 0 && sni.Selected && netFlexGridObjects.Col > 0)
				return;

			EnableEvents								= false;			
			if(!ctrlDown && !shiftDown)
			{
				if(this.SelectedItems.Count>0)
				{
					UnselectAll();
				}
				this.FirstClickedRow					= netFlexGridObjects.Row;
			}
			else if(FirstClickedRow == -1)
			{
				FirstClickedRow							= netFlexGridObjects.Row;
			}

			int	fromRow									= netFlexGridObjects.Row;
			int	toRow									= fromRow;
					
			if(fromRow < 0 && toRow < 0)
			{
				EnableEvents							= true;
				return;
			}
			// Example: with the anchor at row 7, a Shift move to row 3 swaps the ends to give 3 to
			// 7, and a selected row 10 is unselected below.
			if(shiftDown)
			{
				toRow									= fromRow;
				fromRow									= FirstClickedRow;
				if(fromRow > toRow)
				{
					int temp							= fromRow;
					fromRow								= toRow;
					toRow								= temp;
				}
			}

			ItemInfoNode ii								= null;
			int n;
			if (shiftDown)
			{
				for (int m = 0; m < this.SelectedItems.Count; m++)
				{
					ii									= SelectedItems[m];
					n									= FindRow(ii);
					if (n >= 0)
					{
						if(n < fromRow || n > toRow) // Not wanted
						{
							this.SelectRecursively(ii, n, false);
							// SelectRecursively removed the item, so the index steps back to read
							// the item that moved into its slot.
							m--;
						}
					}
				}
			}
			for (n = fromRow; n <= toRow; n++)
			{
				object useData						    = netFlexGridObjects.Rows[n].UserData;
				if(useData != null)
				{
					ii								    = (ItemInfoNode)useData;
					switch (ii.Data.ItemType)
					{
						case ItemInfo.ItemTypeEnum.GraphicsObject :
						{
							if(ctrlDown && this.SelectedItems.Contains(ii))
							{
								SelectRecursively(ii, n, false);
							}
							else
							{
								if(!this.SelectedItems.Contains(ii))
								{
									SelectRecursively(ii, n, true);
                                }
							}
							break;
						}
						case ItemInfo.ItemTypeEnum.Property:
						{
							if(ctrlDown && this.SelectedItems.Contains(ii))
							{
								SelectRecursively(ii, n, false);
							}
							else
							{
								if(!this.SelectedItems.Contains(ii))
								{
									SelectRecursively(ii, n, true);
								}
							}
							break;
						}
					}
				}
			}
			// LastRow takes the end of the range that is not the cursor row, which is the anchor
			// side; for a single row both ends are the same.
			if(netFlexGridObjects.Row == fromRow)
				this.LastRow							= toRow;
			else
				this.LastRow							= fromRow;
			
			EnableEvents								= true;
			if(SelectionChangedEvent != null)
			{
				MeSendingEvent							= true;
				SelectionChangedEvent(this.SelectedItems);
				MeSendingEvent							= false;
			}
			if(this.SelectedItems != null && this.SelectedItems.Count>0 && this.UpdateStatusMessageEvent != null)
			{
                // The status line shows the first selected item, which need not be the row just
                // clicked.
                LocationData iLoc = (LocationData)this.SelectedItems[0].Data.GetGraphicObject();
				if(iLoc != null)
                    this.UpdateStatusMessageEvent(UpdateEnum.Message, string.Format("Name:{0}. ID:{1}", iLoc.Name, iLoc.ID));
			}
		}

		/// <summary>
		/// Writes an edited priority or area back as an integer. If the edited row is not selected,
		/// only its own location changes. If it is selected, every selected location gets the value
		/// and its row is repainted. Example: with three locations selected, typing 5 into one
		/// priority cell sets all three to 5. Text that does not convert is ignored, and the dirty
		/// callback runs after any edit while events are on.
		/// </summary>
		private void netFlexGridSections_AfterEdit(object sender, RowColEventArgs e)
		{
            object useData              = netFlexGridObjects.Rows[e.Row].UserData;
			if(useData is ItemInfoNode)
			{
				ItemInfoNode ii				            = (ItemInfoNode)useData;
                LocationData cLoc = (LocationData)ii.Data.GetGraphicObject();
				FieldInfo fieldInfo			            = (FieldInfo)netFlexGridObjects.Cols[e.Col].UserData;
				switch(fieldInfo.FieldType)
				{
					case FieldTypeEnum.Priority:
						try
						{
							int val						= System.Convert.ToInt32(netFlexGridObjects[e.Row, e.Col]);
							if(!SelectedItems.Contains(ii))
							{
								cLoc.UserPriority		= val;
							}
							else
							{
                                int row = 0;
								for(int n=0; n<SelectedItems.Count; n++)
								{
                                    cLoc                                = (LocationData)this.SelectedItems[n].Data.GetGraphicObject();
                                    cLoc.UserPriority                   = val;
                                    row                                 = FindRow(SelectedItems[n]);
                                    PrintItemInfo(this.SelectedItems[n], netFlexGridObjects.Rows[row], netFlexGridObjects.Rows[row].Node.Level);
								}
							}							
						}
						catch{}
						break;
					case FieldTypeEnum.Area:
						try
						{
							int val						= System.Convert.ToInt32(netFlexGridObjects[e.Row, e.Col]);
							if(!this.SelectedItems.Contains(ii))
							{
								cLoc.Area				= val;
							}
							else
							{
								int row					= 0;
								for(int n=0; n<SelectedItems.Count; n++)
								{
									cLoc				= (LocationData)this.SelectedItems[n].Data.GetGraphicObject();
									cLoc.Area			= val;
									row					= FindRow(SelectedItems[n]);
									PrintItemInfo(this.SelectedItems[n], netFlexGridObjects.Rows[row], netFlexGridObjects.Rows[row].Node.Level);
								}
							}
						}
						catch{}
						break;
				}
			}
			if(EnableEvents && mDirtyCallback != null)
			{
				DirtyCallback();
			}
		}

		/// <summary>
		/// The right button, when the control is not locked, opens the header menu over row 0 while
		/// no floating selector is open, or the object menu over a row whose node is selected. The
		/// left button repeats the RowColChange selection logic for clicks, without Ctrl toggling.
		/// Both paths end by clearing the drop marker columns and the press position.
		/// </summary>
		private void netFlexGridSections_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right && lockType != LockTypeEnum.NoChanges)
			{
				if(netFlexGridObjects.MouseRow == 0)
				{
                    if (this.FieldSelectorWindow == null)
                    {
                        c1ContextMenuCaptions.ShowContextMenu(this, new Point(e.X, e.Y));
                    }
				}
                else
                {
                    object useData = netFlexGridObjects.Rows[netFlexGridObjects.MouseRow].UserData;
                    if (useData != null)
                    {
                        ItemInfoNode sni = (ItemInfoNode)useData;
                        if (this.SelectedItems.Count > 0 && this.SelectedItems.Contains(sni))
                        {

                            this.c1ContextMenuObjects.ShowContextMenu(this, new Point(e.X, e.Y));
                        }
                    }
                }
			}
			else if(e.Button == MouseButtons.Left && EnableSelectEvent && netFlexGridObjects.MouseRow>0)
			{
                object useData;
                ItemInfoNode ii = null;

                int row = netFlexGridObjects.MouseRow;
                int col = netFlexGridObjects.MouseCol;

                bool ctrlDown = Control.ModifierKeys == Keys.Control;
                // Ctrl clicks are left to RowColChange, so ctrlDown is false from here on.
                if (ctrlDown)
                    return;

                bool shiftDown = Control.ModifierKeys == Keys.Shift;

                if (!ctrlDown && !shiftDown)
                {
                    useData = netFlexGridObjects.Rows[row].UserData;
                    if (useData is ItemInfoNode)
                    {
                        if (useData != null)
                        {
                            ii = (ItemInfoNode)useData;
                            if (ii.Selected)
                            {

                                // If RowColChange already selected this node for the same click, a
                                // click on a data column or on the sole selection ends here, so
                                // the click is not handled twice.
                                if (col > 0 || this.SelectedItems.Count == 1)
                                    return;

                            }
                        }
                        if (this.SelectedItems.Count > 0)
                        {
                            this.UnselectAll();
                        }
                        FirstClickedRow = ((C1.Win.C1FlexGrid.C1FlexGridBase)netFlexGridObjects).MouseRow;
                    }
                    else
                    {
                        // A row without a node ends the click, and EnableEvents is set back to
                        // true.
                        EnableEvents = true;
                        return;
                    }
                }
                else if (FirstClickedRow == -1)
                {
                    FirstClickedRow = ((C1.Win.C1FlexGrid.C1FlexGridBase)netFlexGridObjects).MouseRow;
                }

                int fromRow = row;
                int toRow = fromRow;

                if (fromRow < 0 && toRow < 0)
                {
                    return;
                }
                if (shiftDown)
                {
                    toRow = fromRow;
                    fromRow = FirstClickedRow;
                    if (fromRow > toRow)
                    {
                        int temp = fromRow;
                        fromRow = toRow;
                        toRow = temp;
                    }
                }
                int n;
                if (shiftDown)
                {
                    for (int m = 0; m < this.SelectedItems.Count; m++)
                    {
                        ii = SelectedItems[m];
                        n = FindRow(ii);
                        if (n >= 0)
                        {
                            if (n < fromRow || n > toRow) // Not wanted
                            {
                                this.SelectRecursively(ii, n, false);
                                m--;
                            }

                        }
                    }
                }

                for (n = fromRow; n <= toRow; n++)
                {
                    useData = netFlexGridObjects.Rows[n].UserData;
                    if (useData != null)
                    {
                        ii = (ItemInfoNode)useData;
                        switch (ii.Data.ItemType)
                        {
                            case ItemInfo.ItemTypeEnum.GraphicsObject:
                                {
                                    if (ctrlDown && this.SelectedItems.Contains(ii))
                                    {
                                        SelectRecursively(ii, n, false);
                                    }
                                    else
                                    {
                                        if (!this.SelectedItems.Contains(ii))
                                            SelectRecursively(ii, n, true);
                                    }
                                    break;
                                }
                            case ItemInfo.ItemTypeEnum.Property:
                                {
                                    if (ctrlDown && this.SelectedItems.Contains(ii))
                                    {
                                        SelectRecursively(ii, n, false);
                                    }
                                    else
                                    {
                                        if (!this.SelectedItems.Contains(ii))
                                            SelectRecursively(ii, n, true);
                                    }
                                    break;
                                }
                        }
                    }
                }
                LastRow = row;
                if (SelectionChangedEvent != null)
                {
                    MeSendingEvent = true;
                    SelectionChangedEvent(this.SelectedItems);
                    MeSendingEvent = false;
                }
			}

			// Chained assignment: DropCol becomes -1, and LastDropCol takes that value.
			this.LastDropCol							= this.DropCol = -1;
			
			MouseClickPos								= Point.Empty;
		}

		/// <summary>
		/// While a selector field is dragged over the header row, remembers the column under the
		/// pointer. When that column differs from the last one, repaints the old marker area and
		/// draws a small red triangle on the right edge of the new column, with its tip at the
		/// bottom of the header; DragDrop inserts at that edge. Anywhere else, the marker cells are
		/// repainted and the drop is refused.
		/// </summary>
		private void netFlexGridSections_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(FieldDragInfo)))
			{
				FieldDragInfo fdi						= (FieldDragInfo)e.Data.GetData(typeof(FieldDragInfo));
				if(fdi.FromSelectorWindow && netFlexGridObjects.MouseRow == 0)
				{
					int atCol							= netFlexGridObjects.MouseCol;
					System.Drawing.Graphics	g			= netFlexGridObjects.CreateGraphics();

					e.Effect							= DragDropEffects.Move;
					DropCol								= atCol;
					if(LastDropCol != DropCol)
					{
						int x							= 0;
						int y							= netFlexGridObjects.Rows[0].Bottom;
						System.Drawing.Point p			= netFlexGridObjects.ScrollPosition;
						if(LastDropCol >= 0)
						{
							x							= netFlexGridObjects.Cols[LastDropCol].Right + p.X;
							// Invalidates a 10 by 20 area centred on the old marker's x, so the
							// old triangle disappears.
							netFlexGridObjects.Invalidate(new Rectangle(x-5, y, 10, 20), true);
						}
						x								= netFlexGridObjects.Cols[DropCol].Right + p.X;
						using(System.Drawing.Pen pen	= new Pen(new SolidBrush(Color.Red), 2))
						{
							// Tip at (x, y), with a base 6 pixels wide, 3 pixels lower.
							Point [] points				= new Point[]{new Point(x, y), new Point(x-3, y+3), new Point(x+3, y+3)};
							g.DrawPolygon(pen, points);
						}
						LastDropCol						= DropCol;
					}
				}
				else
				{
					if(LastDropCol >= 0)
					{
						netFlexGridObjects.Invalidate(0, LastDropCol, 1, LastDropCol+1);
						netFlexGridObjects.Refresh();
					}
					this.LastDropCol					= this.DropCol = -1;
					e.Effect							= DragDropEffects.None;
				}
			}
		}
		
		/// <summary>
		/// Persists the selector's column choice and forgets the window.
		/// </summary>
		private void FieldSelectorWindow_Closed(object sender, System.EventArgs e)
		{
			SaveSelectedFields();
		}

		/// <summary>
		/// Repaints the header cells of the marker column when the drag leaves the grid.
		/// </summary>
		private void netFlexGridSections_DragLeave(object sender, System.EventArgs e)
		{
			if(LastDropCol >= 0)
			{
				netFlexGridObjects.Invalidate(0, LastDropCol, 1, LastDropCol+1);
				netFlexGridObjects.Refresh();
			}
		}


		/// <summary>
		/// Negated so that listeners get the distance scrolled down as a positive number.
		/// </summary>
		private void netFlexGridSections_AfterScroll(object sender, RangeEventArgs e)
		{
			if(ScrolledEvent != null)
			{
				ScrolledEvent(-netFlexGridObjects.ScrollPosition.Y);
			}
		}


		/// <summary>
		/// Forwards grid layout changes only while EnableResizeEvent is on.
		/// </summary>
		private void netFlexGridSections_GridChanged(object sender, C1.Win.C1FlexGrid.GridChangedEventArgs e)
		{
			if(GridResizedEvent != null && EnableResizeEvent)
			{
				GridResizedEvent();
			}
		}

		#region C1ContextMenu

		/// <summary>
		/// Shows the properties of the selected locations that share the location type of the first
		/// selected one; locations of other types are left out. Example: a first selection of one
		/// type followed by one more of that type and one of another passes two locations.
		/// </summary>
		private void cProperties_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			if(SelectedItems.Count>0 && this.ShowObjectPropertiesCallback!=null)
			{
				SyvoLia.Baseclasses.LocationEnum type		= ((LocationData)SelectedItems[0].Data.GetGraphicObject()).LocationSpecificType;
                List<LocationData> list						= new List<LocationData>();
                foreach(ItemInfoNode item in this.SelectedItems)
                {
                    LocationData loc = (LocationData)item.Data.GetGraphicObject();
                    if (loc.LocationSpecificType == type)
                        list.Add(loc);
                }
				this.ShowObjectPropertiesCallback(list);
			}
		}
		/// <summary>
		/// Repaints, then reloads each column caption from its FieldInfo.DisplayName, which is read
		/// again after the unit system change.
		/// </summary>
		private void GlobalSettings_AfterUnitSystemChangedEvent ()
		{
            this.Redraw(false);
			FieldInfo field;
			for(int n=1; n<netFlexGridObjects.Cols.Count; n++)
			{
				field										= (FieldInfo)netFlexGridObjects.Cols[n].UserData;
				netFlexGridObjects.Cols[n].Caption			= field.DisplayName;
			}
		}
		#endregion

		#region Context menu
		/// <summary>
		/// Flips the visibility of the selected locations together, with the first one as the
		/// reference: all get the opposite of its VisibleByUser. Example: a visible first location
		/// and a hidden second one both end hidden. Group and sub-item nodes are ignored.
		/// </summary>
		private void cVisible_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			if(this.SelectedItems.Count>0)
			{
				List<ItemInfoNode> items;
				ItemInfoNode sni;

				items									= new List<ItemInfoNode>();

				for(int n=0; n<this.SelectedItems.Count; n++)
				{
					sni									= SelectedItems[n];
					if(sni.Data.ItemType == ItemInfo.ItemTypeEnum.GraphicsObject)
					{
						items.Add(sni);
					}
				}

				if(items.Count > 0)
				{
					bool visible						= ((LocationData)items[0].Data.GetGraphicObject()).VisibleByUser;

					LocationData loc					= null;
					for(int n=0; n<items.Count; n++)
					{
						loc								= (LocationData)items[n].Data.GetGraphicObject();
						loc.VisibleByUser				= !visible;
						loc.Visible						= !visible;
					}
				}
			}
		}
		/// <summary>
		/// Checks or clears the Visible entry according to the first selected location.
		/// </summary>
		private void c1ContextMenuSections_Popup(object sender, System.EventArgs e)
		{
			if(SelectedItems.Count>0)
			{
				SimDataStorage.ItemInfoNode sni;
				for(int n=0; n<SelectedItems.Count; n++)
				{
					sni								= SelectedItems[n];
					if(sni.Data.ItemType == SimDataStorage.ItemInfo.ItemTypeEnum.GraphicsObject)
					{
						SyvoLia.Baseclasses.LocationData loc	= null;
						loc								= (SyvoLia.Baseclasses.LocationData)sni.Data.GetGraphicObject();
                        cVisible.Checked = loc.VisibleByUser;
						return;
					}
				}
			}
		}
		#endregion
		#region Header sorting
		/// <summary>
		/// A click on the name column header toggles its sort flag (anything other than ascending
		/// becomes ascending) and sorts the tree by name, passing true for descending. Example: the
		/// first click sets Ascending and sorts with false. Selection handling is off while the
		/// rows are rebuilt.
		/// </summary>
		private void netFlexGridSections_Click(object sender, System.EventArgs e)
		{
			if(netFlexGridObjects.MouseCol==0 && netFlexGridObjects.MouseRow==0)
			{
				EnableSelectEvent					= false;
				
				SortFlags		sortFlags				= netFlexGridObjects.Cols[0].Sort;
				netFlexGridObjects.Cols[0].Sort	= sortFlags == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
				Locations.Sort(FieldTypeEnum.Name, netFlexGridObjects.Cols[0].Sort == SortFlags.Descending ? true : false);
				Redraw(true);

				EnableSelectEvent					= true;
			}
		}

		#endregion

		/// <summary>
		/// Column 1 is editable only on sub-item rows, where it holds the combo value.
		/// </summary>
		private void netFlexGridObjects_BeforeEdit(object sender, RowColEventArgs e)
		{
			ItemInfoNode ii								= (ItemInfoNode)netFlexGridObjects.Rows[e.Row].UserData;
			if(ii.Data.ItemType != ItemInfo.ItemTypeEnum.SubItem && e.Col == 1)
			{
				e.Cancel								= true;
			}
		}

		/// <summary>
		/// Fills the combo editor of a sub-item row each time editing starts. The editor is cast to
		/// ComboBox, which relies on the combo list of the ActivityCycle style. The change handler
		/// is removed before it is added, so it stays attached only once however often editing
		/// starts. The editor's Tag carries a ComboBoxItemInfo with the sub-item node and its
		/// master location.
		/// </summary>
		private void netFlexGridObjects_SetupEditor(object sender, RowColEventArgs e)
		{
            ItemInfoNode node = (ItemInfoNode)this.netFlexGridObjects.Rows[e.Row].UserData;
            if (node.Data.ItemType == ItemInfo.ItemTypeEnum.SubItem)
            {
                ComboBox comboEditor;
                MasterLocationData masterLocationData;
                ItemInfoNode ii;
				ActivityCycle currentCycle;
				switch (node.Data.SubItemType)
				{
					case ItemInfo.SubItemTypeEnum.StartActivityCycle :
						comboEditor								= ((C1.Win.C1FlexGrid.C1FlexGridBase)netFlexGridObjects).Editor as ComboBox;
						comboEditor.DropDownStyle				= ComboBoxStyle.DropDown;
                        comboEditor.SelectedIndexChanged -= new EventHandler(flexComboEditor_SelectedValueChanged);
                        comboEditor.SelectedIndexChanged += new EventHandler(flexComboEditor_SelectedValueChanged);
                        // The cycle row is a direct child of the location, so its parent carries
                        // the master location.
                        masterLocationData = (MasterLocationData)node.Parent.Data.GetGraphicObject();

                        comboEditor.Tag = new ComboBoxItemInfo(node, masterLocationData);
                        // Entry 0 is the first-word choice with no cycle, followed by every cycle
                        // of every production module in module order; the change handler maps
                        // entry 0 to Guid.Empty.
                        comboEditor.Items.Add(new ActivityCycleInfo(null, MineSim.General_FirstWord));
                        for (int m = 0; m < masterLocationData.ProductionModules.Count; m++)
                        {
                            for (int n = 0; n < masterLocationData.ProductionModules[m].Cycles.Count; n++)
                            {
                                comboEditor.Items.Add(new ActivityCycleInfo(masterLocationData.ProductionModules[m].Cycles[n].Cycle, masterLocationData.ProductionModules[m].Cycles[n].Cycle.Name));
                            }
                        }
						break;
					case ItemInfo.SubItemTypeEnum.StartActivity :
						comboEditor								= ((C1.Win.C1FlexGrid.C1FlexGridBase)netFlexGridObjects).Editor as ComboBox;
						comboEditor.DropDownStyle				= ComboBoxStyle.DropDown;
                        comboEditor.SelectedIndexChanged -= new EventHandler(flexComboEditor_SelectedValueChanged);
                        comboEditor.SelectedIndexChanged += new EventHandler(flexComboEditor_SelectedValueChanged);


						// Tag holds the sub-item node only until the location is found; it is then
						// wrapped together with that location.
						comboEditor.Tag							= node;
						ii									    = (ItemInfoNode)node.Parent;
						// Climbs until ii is the root, leaving node on the location. Example: for
						// a start activity, ii goes from cycle to location to root, and node ends
						// on the location.
						while(ii.Parent != null)
						{
							node							    = ii;
							ii								    = (ItemInfoNode)ii.Parent;
						}
						masterLocationData					    = (MasterLocationData)node.Data.GetGraphicObject();
						comboEditor.Tag							= new ComboBoxItemInfo((ItemInfoNode)comboEditor.Tag, masterLocationData);
						// Entry 0 is the first-word choice, and entry i stands for activity i-1,
						// matching the handler's SelectedIndex-1.
						comboEditor.Items.Add(new ActivityInfoForuGUI(null, MineSim.General_FirstWord));

                        currentCycle = null;
                        // Takes the cycle whose GUID matches the stored start cycle, or the first
                        // cycle of any module when none is stored; the outer loop stops once one
                        // is found.
                        for (int m = 0; currentCycle == null && m < masterLocationData.ProductionModules.Count; m++)
                        {
                            for (int n = 0; n < masterLocationData.ProductionModules[m].Cycles.Count; n++)
                            {
                                if (masterLocationData.StartActivityCycle == Guid.Empty || masterLocationData.StartActivityCycle == masterLocationData.ProductionModules[m].Cycles[n].Cycle.GUID)
                                {
                                    currentCycle = masterLocationData.ProductionModules[m].Cycles[n].Cycle;
                                    break;
                                }
                            }
                        }

                        if (currentCycle != null)
						{
							for(int n=0; n<currentCycle.Count; n++)
							{
								comboEditor.Items.Add(new ActivityInfoForuGUI(currentCycle[n]));
							}
						}
						break;
					case ItemInfo.SubItemTypeEnum.StartRound :
						Activity act							= null;
						comboEditor								= ((C1.Win.C1FlexGrid.C1FlexGridBase)netFlexGridObjects).Editor as ComboBox;
						comboEditor.DropDownStyle				= ComboBoxStyle.DropDown;
                        comboEditor.SelectedIndexChanged -= new EventHandler(flexComboEditor_SelectedValueChanged);
                        comboEditor.SelectedIndexChanged += new EventHandler(flexComboEditor_SelectedValueChanged);


						comboEditor.Tag							= node;
						ii									    = (ItemInfoNode)node.Parent;
						while(ii.Parent != null)
						{
							node							    = ii;
							ii								    = (ItemInfoNode)ii.Parent;
						}
						masterLocationData					    = (MasterLocationData)node.Data.GetGraphicObject();
						comboEditor.Tag							= new ComboBoxItemInfo((ItemInfoNode)comboEditor.Tag, masterLocationData);

                        currentCycle = null;
                        for (int m = 0; currentCycle == null && m < masterLocationData.ProductionModules.Count; m++)
                        {
                            for (int n = 0; n < masterLocationData.ProductionModules[m].Cycles.Count; n++)
                            {
                                if (masterLocationData.StartActivityCycle == Guid.Empty || masterLocationData.StartActivityCycle == masterLocationData.ProductionModules[m].Cycles[n].Cycle.GUID)
                                {
                                    currentCycle = masterLocationData.ProductionModules[m].Cycles[n].Cycle;
                                    break;
                                }
                            }
                        }

                        if (currentCycle != null)
                        {
                            // A negative or out-of-range start activity means the first activity of
                            // the cycle, as in PrintSubItem.
                            if (masterLocationData.StartActivityInStartCycle < 0 || masterLocationData.StartActivityInStartCycle >= currentCycle.Count)
                            {
                                act                                     = currentCycle[0];
                            }
                            else
                            {
                                act                                     = currentCycle[masterLocationData.StartActivityInStartCycle];
                            }


                            // Round count: the length of the start activity's percentage array,
                            // else the cycle's, else 1. Example: an activity with three
                            // percentages lists 1, 2 and 3.
                            int roundCount = 0;

						    if(act.AmountPerTurnInPercent == null)
						    {
							    if(currentCycle.AmountPerTurnInPercent == null)
							    {
								    roundCount								= 1;
							    }
							    else
							    {
								    roundCount								= currentCycle.AmountPerTurnInPercent.Length;
							    }
						    }
						    else
						    {
							    roundCount									= act.AmountPerTurnInPercent.Length;
						    }
						    for(int n=0; n<roundCount; n++)
						    {
							    comboEditor.Items.Add(string.Format("{0}", n+1));
						    }
                        }
						break;
				}
			}
		}

		private void netFlexGridObjects_CellChanged(object sender, RowColEventArgs e)
		{			
			if(EnableEvents)
			{
                Node<ItemInfo> node = (Node<ItemInfo>)this.netFlexGridObjects.Rows[e.Row].UserData;
                if (node != null && node.Data.ItemType == ItemInfo.ItemTypeEnum.SubItem)
				{
                    ItemInfo.SubItemTypeEnum sType = node.Data.SubItemType;
				}

			}
		}
        /// <summary>
        /// Pairs a sub-item node with its master location, so the combo change handler can reach
        /// both through the editor's Tag.
        /// </summary>
        private class ComboBoxItemInfo
        {
            public ItemInfoNode Item;
            public LocationData Loc;

            public ComboBoxItemInfo(ItemInfoNode ii, LocationData loc)
            {
                Item = ii;
                Loc = loc;
            }
        }
        /// <summary>
        /// Applies a combo choice to the master location as soon as the selection changes. A new
        /// cycle stores its GUID, or Guid.Empty for the first-word entry, and repaints the start
        /// activity row, whose text comes from that cycle. A new activity stores SelectedIndex-1,
        /// so the first-word entry gives -1, and repaints the start round row. A round stores
        /// SelectedIndex directly. The dependent row is taken to be the one right below the cursor
        /// row.
        /// </summary>
        private void flexComboEditor_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if(EnableEvents)
			{
				ComboBox comboEditor					= (ComboBox)sender;
				ComboBoxItemInfo comboInfo			    = (ComboBoxItemInfo)comboEditor.Tag;
                Node<ItemInfo> node                     = (Node<ItemInfo>)comboInfo.Item;

                if (node.Data.ItemType == ItemInfo.ItemTypeEnum.SubItem)
				{
					SyvoLia.Baseclasses.MasterLocationData mLoc;
					switch (node.Data.SubItemType)
						{
                            case ItemInfo.SubItemTypeEnum.StartActivityCycle:
                                mLoc = (SyvoLia.Baseclasses.MasterLocationData)comboInfo.Loc;
                                ActivityCycleInfo activityCycleInfo = (SimDataStorage.ActivityCycleInfo)comboEditor.SelectedItem;

                                if (activityCycleInfo.Cycle != null)
                                {
                                    mLoc.StartActivityCycle = activityCycleInfo.Cycle.GUID;
                                }
                                else
                                {
                                    mLoc.StartActivityCycle = Guid.Empty;
                                }

                                this.PrintSubItem(mLoc, 
									(ItemInfoNode)node.Children[0],
									this.netFlexGridObjects.Rows[this.netFlexGridObjects.Row+1],
									2);
								break;
                            case ItemInfo.SubItemTypeEnum.StartActivity :
                                mLoc = (SyvoLia.Baseclasses.MasterLocationData)comboInfo.Loc;
                                // Example: picking the third entry stores 1, the second activity
                                // of the cycle.
                                mLoc.StartActivityInStartCycle = comboEditor.SelectedIndex-1;

								this.PrintSubItem(mLoc, 
									(ItemInfoNode)node.Children[0],
									this.netFlexGridObjects.Rows[this.netFlexGridObjects.Row+1],
									node.Depth+1);
								break;
                            case ItemInfo.SubItemTypeEnum.StartRound :
                                mLoc = (SyvoLia.Baseclasses.MasterLocationData)comboInfo.Loc;
                                // Example: the entry 2 has index 1, which PrintSubItem shows as 2
                                // again.
                                mLoc.StartRoundForStartActivity = (short)comboEditor.SelectedIndex;
                                break;
						}
				}
			}
		}

		#endregion /* EventHandlers */

		/// <summary>
		/// Creates the command holder and its commands, the header context menu (field selector and
		/// fields dialog), the object context menu (properties, visible, hide all except this), a
		/// hidden toolbar, and the tree grid with its event wiring. The grid's three starting
		/// columns carry no FieldInfo; the constructor replaces them through SetVisibleFields.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanningPartObjects2));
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
            this.netFlexGridObjects = new global::NETFlexGrid.NETFlexGrid();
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
            this.c1ContextMenuCaptions.VisualStyleBase = C1.Win.C1Command.VisualStyle.Custom;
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
            this.c1ContextMenuObjects.VisualStyleBase = C1.Win.C1Command.VisualStyle.Custom;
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
            // c1CommandLink1
            // 
            this.c1CommandLink1.Command = this.cNewGroup;
            this.c1CommandLink1.Text = "New group";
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
            this.c1ToolBar1.CustomizeOptions = ((C1.Win.C1Command.CustomizeOptionsFlags)(((C1.Win.C1Command.CustomizeOptionsFlags.AllowQuickCustomize | C1.Win.C1Command.CustomizeOptionsFlags.AllowUserToResizeButtons)
            | C1.Win.C1Command.CustomizeOptionsFlags.AllowVerticalDocking)));
            this.c1ToolBar1.Location = new System.Drawing.Point(0, 0);
            this.c1ToolBar1.Name = "c1ToolBar1";
            this.c1ToolBar1.Size = new System.Drawing.Size(149, 24);
            this.c1ToolBar1.Text = "c1ToolBar1";
            this.c1ToolBar1.Visible = false;
            this.c1ToolBar1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Custom;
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
            this.netFlexGridObjects.ColumnInfo = "3,0,0,0,0,85,Columns:0{Name:\"Name\";AllowEditing:False;}\t1{Width:44;Name:\"Priority" +
                "\";Caption:\"Prio\";Style:\"DataType:System.Int32;TextAlign:RightCenter;\";}\t2{Name" +
                ":\"Predecessor\";Caption:\"Predecessor\";}\t";
            this.netFlexGridObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.netFlexGridObjects.DropMode = ((C1.Win.C1FlexGrid.DropModeEnum)(C1.Win.C1FlexGrid.DropModeEnum.Manual));
            this.netFlexGridObjects.EnableContextMenu = false;
            this.netFlexGridObjects.ExtendLastCol = true;
            this.netFlexGridObjects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridObjects.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridObjects.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridObjects.Name = "netFlexGridObjects";
            this.netFlexGridObjects.Rows.Count = 1;
            this.netFlexGridObjects.Rows.DefaultSize = 19;
            this.netFlexGridObjects.Size = new System.Drawing.Size(336, 424);
            this.netFlexGridObjects.StyleInfo = resources.GetString("netFlexGridObjects.StyleInfo");
            this.netFlexGridObjects.TabIndex = 10;
            this.netFlexGridObjects.Tree.Column = 0;
            this.netFlexGridObjects.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Lines;
            this.netFlexGridObjects.DragLeave += new System.EventHandler(this.netFlexGridSections_DragLeave);
            this.netFlexGridObjects.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridObjects_SetupEditor);
            this.netFlexGridObjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.netFlexGridSections_MouseDown);
            this.netFlexGridObjects.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridSections_AfterScroll);
            this.netFlexGridObjects.DragOver += new System.Windows.Forms.DragEventHandler(this.netFlexGridSections_DragOver);
            this.netFlexGridObjects.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridObjects_CellChanged);
            this.netFlexGridObjects.RowColChange += new System.EventHandler(this.netFlexGridSections_RowColChange);
            this.netFlexGridObjects.GridChanged += new C1.Win.C1FlexGrid.GridChangedEventHandler(this.netFlexGridSections_GridChanged);
            this.netFlexGridObjects.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridObjects_BeforeEdit);
            this.netFlexGridObjects.DragEnter += new System.Windows.Forms.DragEventHandler(this.netFlexGridSections_DragEnter);
            this.netFlexGridObjects.Click += new System.EventHandler(this.netFlexGridSections_Click);
            this.netFlexGridObjects.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.netFlexGridSections_AfterSort);
            this.netFlexGridObjects.DoubleClick += new System.EventHandler(this.netFlexGridSections_DoubleClick);
            this.netFlexGridObjects.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridSections_MouseUp);
            this.netFlexGridObjects.MouseMove += new System.Windows.Forms.MouseEventHandler(this.netFlexGridSections_MouseMove);
            this.netFlexGridObjects.DragDrop += new System.Windows.Forms.DragEventHandler(this.netFlexGridSections_DragDrop);
            this.netFlexGridObjects.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridSections_AfterEdit);
            // 
            // PlanningPartObjects2
            // 
            this.Controls.Add(this.netFlexGridObjects);
            this.Controls.Add(this.c1CommandDock1);
            this.Name = "PlanningPartObjects2";
            this.Size = new System.Drawing.Size(336, 448);
            this.Load += new System.EventHandler(this.PlanningPart_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).EndInit();
            this.c1CommandDock1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridObjects)).EndInit();
            this.ResumeLayout(false);

		}

		private void netFlexGridSections_AfterSort(object sender, SortColEventArgs e)
		{
            FieldInfo field = (FieldInfo)netFlexGridObjects.Cols[e.Col].UserData;
        }

	}
}
