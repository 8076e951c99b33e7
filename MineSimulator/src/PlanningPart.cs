/*
 * Shows the planning items of a mine model as a tree in a flex grid, one row per visible node and
 * one column per chosen field, and writes cell edits back into the section objects. Rows come from
 * a PlanningItemInfoList: PrintData walks its nodes depth first and PrintItemInfo fills each row
 * from the FieldInfo stored on each column, while AfterEdit and the context-menu handlers push
 * changes into SectionData and raise the public events for the host. The EnableEvents and
 * EnableResizeEvent flags are cleared whenever rows or columns change from code, so the grid's
 * selection, collapse and resize handlers ignore those changes. Combo-box columns read lookup
 * tables that are refilled when the static ModelDataHolder lists change. Nothing is printed until
 * the Load event sets LoadComplete and a model is present, and LoadData must be called to
 * subscribe to model events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Graphics = System.Drawing.Graphics;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using SyvoLia.Core;
using SimDataStorage;
using C1.Win.C1FlexGrid;
using PelviNor;

namespace MineSimulator {

	/// <summary>
	/// Summary description for PlanningPart.
	/// </summary>
	public class PlanningPart : System.Windows.Forms.UserControl {

		#region Event types
		/// <summary>
		/// Raised with the list built by the Selection property, which skips rows without a node
		/// and moves firstSelectedEntry to the front when it is found.
		/// </summary>
		public delegate void SelectionChangedDelegate( List<ItemInfoNode> selection );
		// When a object is modified.
		public delegate void ObjectModifiedDelegate( SectionData section );
		// When a object visible state is changed.
		public delegate void VisibleStateChangedDelegate( ItemInfoNode iiNode, int changedItems );
		// When a object the grid is scrolled
		public delegate void ScrolledDelegate( int newValue );
		// When a that for uppdating status text
		public delegate void UpdateStatusMessageDelegate( UpdateEnum what, string text );
		// When order in the grid changd
		public delegate void ChangedOrderDelegate();
		// When the grid has been resized
		public delegate void GridResizedDelegate();
		// Show properties dialogbox
		public delegate void ShowPropertiesDelegate( List<SectionData> secList );
		#endregion

		#region The Events
		/// <summary>
		/// Each public event wraps a private delegate field through explicit add and remove
		/// accessors; the code raises the private field directly after a null check, so an event
		/// with no subscribers is simply skipped.
		/// </summary>
		private event SelectionChangedDelegate selectionChanged;
		public event SelectionChangedDelegate SelectionChangedEvent {
			add {
				this.selectionChanged += value;
			}
			remove {
				this.selectionChanged -= value;
			}
		}

		/// <summary>
		/// Raised after an expand or collapse with the node and the change in its TotalVisibleNodes
		/// count.
		/// </summary>
		private event VisibleStateChangedDelegate visibleStateChanged;
		public event VisibleStateChangedDelegate VisibleStateChangedEvent {
			add {
				this.visibleStateChanged += value;
			}
			remove {
				this.visibleStateChanged -= value;
			}
		}

		/// <summary>
		/// Raised after the grid scrolls, with the vertical offset as a positive number, the same
		/// value VerticalPosition returns.
		/// </summary>
		private event ScrolledDelegate scrolled;
		public event ScrolledDelegate ScrolledEvent {
			add {
				this.scrolled += value;
			}
			remove {
				this.scrolled -= value;
			}
		}

		/// <summary>
		/// Raised after a header sort, and after a field is dropped from the selector window, when
		/// row or column order has changed.
		/// </summary>
		private event ChangedOrderDelegate changedOrder;
		public event ChangedOrderDelegate ChangedOrderEvent {
			add {
				this.changedOrder += value;
			}
			remove {
				this.changedOrder -= value;
			}
		}

		/// <summary>
		/// Raised from the grid's GridChanged event, but only while EnableResizeEvent is true.
		/// </summary>
		private event GridResizedDelegate gridResized;
		public event GridResizedDelegate GridResizedEvent {
			add {
				this.gridResized += value;
			}
			remove {
				this.gridResized -= value;
			}
		}

		/// <summary>
		/// Called with the chosen main sections by a double click in the name column and by the
		/// Properties menu item; both call it without a null check, so it has to be set before
		/// users work with the grid.
		/// </summary>
		public ShowPropertiesDelegate ShowPropertiesCallback;
		/// <summary>
		/// Used to repaint the drawing after direction or visibility changes, where it is checked
		/// for null first, and to send the zoom command for the right-clicked row.
		/// </summary>
		public Extensions.DeveloperGUI LayoutManager;
		#endregion

		#region Grid constants
		private const int WM_HSCROLL = 0x0114;
		private const int WM_VSCROLL = 0x0115;

		private const int SB_LINEDOWN = 1;
		private const int SB_LINEUP = 0;        
		#endregion
		#region Variables

		private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomTo;
		private C1.Win.C1Command.C1Command cCommandZoomTo;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkCopyWithHeaders;
		private C1.Win.C1Command.C1Command c1CommandCopyWithHeaders;

		/// <summary>
		/// Backs the EnableEvents property; while false the selection, collapse and row-change
		/// handlers return without acting, which keeps programmatic row changes from being taken as
		/// user actions.
		/// </summary>
		public bool enableEvents = true;
		/// <summary>
		/// Selected rows captured in BeforeRowColChange, before the grid changes the selection, so
		/// SelChange can put a multi-selection back after a plain click inside it.
		/// </summary>
		private RowCollection selectedRows;
		/// <summary>
		/// Grid row under the last right click, read later by OnZoomTo when the zoom item of the
		/// section menu is chosen.
		/// </summary>
		private int rightClickRow = -1;
		/// <summary>
		/// Combo style given to one Activity cell at a time in BeforeEdit; its DataMap is
		/// CurrentActivityHashtable, so the choices are whatever that table holds at edit time.
		/// </summary>
		private CellStyle cs_list;
		/// <summary>
		/// Combo style backed by RockPropertyList; RockType columns get the same list through the
		/// DataMap set in AddColumn.
		/// </summary>
		private CellStyle RockTypeCellStyle;
		/// <summary>
		/// Screen position of the last mouse press; Point.Empty means no press is pending, so
		/// MouseMove starts no drag until a press sets it, and MouseUp resets it.
		/// </summary>
		private Point MouseClickPos = Point.Empty;
		private DirtyDelegate mDirtyCallback;
		private bool m_Dirty;
		/// <summary>
		/// Modeless field selector, non-null while it is open; OnCommand opens at most one, and
		/// SaveSelectedColumns clears the reference when it closes.
		/// </summary>
		private FieldSelector m_FieldSelectorWindow;
		/// <summary>
		/// One FieldInfo per defined attribute, rebuilt by FillAttributeFieldsList and also
		/// appended to AllFields.
		/// </summary>
		private List<FieldInfo> AttributeFields;
		/// <summary>
		/// Column under the mouse at the last press; column 0 starts section drags, any other
		/// column starts a field drag.
		/// </summary>
		private int ClickedColumn = -1;
		/// <summary>
		/// Source of the tree shown in the grid; PrintData and UpdateGraphicSection wait for its
		/// sorting to finish before reading it.
		/// </summary>
		public PlanningItemInfoList visibleItemsLists;

		// Used for stopping OnGridResized, OnGridChanged when
		// the grid is being manipulated prohramatically
		private bool EnableResizeEvent = true;
		/// <summary>
		/// Model the grid shows; while null, SetColumns and PrintData do nothing.
		/// </summary>
		protected ModelDataHolder ModelData;
		/// <summary>
		/// Column layout read from the settings store: entries separated by ';', each holding the
		/// integer field type and display width, plus the attribute GUID for attribute fields,
		/// separated by ','.
		/// </summary>
		private string VisibleFields;
		private LockTypeEnum lockType;
		/// <summary>
		/// Set by the Load event; PrintData returns early until then, so rows appear only once the
		/// control has loaded.
		/// </summary>
		private bool LoadComplete = false;
		/// <summary>
		/// Makes SetColumns build the columns once per control.
		/// </summary>
		private bool ColumnsAdded = false;
		private string NoneWord = "";
		/// <summary>
		/// 0 when free and 1 while the rock table is being refilled; swapped with Interlocked so a
		/// second call during a refill returns at once.
		/// </summary>
		private int lockGlobal = 0;
		// This is used to keep track of the last entry that was first in a multiselection.
		// This is done to ensure that this entry is selected when changes are made.
		private ItemInfoNode firstSelectedEntry;
		// If dirty prints will not cause the dirty flag to be set
		private bool EnableDirtyCallback = true;
		/// <summary>
		/// Column under the mouse during a field drag and the column whose drop marker is currently
		/// drawn; -1 means none.
		/// </summary>
		private int DropCol = -1;
		private int LastDropCol = -1;
		/// <summary>
		/// Every field that can become a column: the fixed fields in InitFieldsList order, Name
		/// first, followed by the attribute fields.
		/// </summary>
		private List<FieldInfo> AllFields = new List<FieldInfo>();
		private C1.Win.C1Command.C1CommandLink clHideAllButThis;
		private C1.Win.C1Command.C1Command cHideAllButThis;
		private C1.Win.C1Command.C1CommandLink clFieldSelectorDialog;
		private C1.Win.C1Command.C1Command cFieldSelectorDialog;
		
		/// <summary>
		/// Activity index to activity name for the section being edited, refilled in BeforeEdit; a
		/// SortedList keeps the combo items in index order.
		/// </summary>
		private SortedList CurrentActivityHashtable = new SortedList();
		/// <summary>
		/// Lookup for ActivityCycle columns: Guid.Empty mapped to None, then one entry per
		/// development cycle.
		/// </summary>
		private Dictionary<Guid, string> ActivityCycleTable = new Dictionary<Guid, string>( 5 );
		/// <summary>
		/// Lookup for FaceProfile columns: Guid.Empty mapped to None, then the profiles that pass
		/// the active check.
		/// </summary>
		private Hashtable FaceProfileHashtable = new Hashtable();
		/// <summary>
		/// Lookup for RockType columns: Guid.Empty mapped to None, then each defined rock profile.
		/// </summary>
		private SortedList RockPropertyList = new SortedList();
		/// <summary>
		/// Field of the last header sort; the sorted list for this field is the one locked in
		/// UpdateGraphicSection and AfterSort.
		/// </summary>
		private FieldTypeEnum SortField = FieldTypeEnum.Name;
		private C1.Win.C1Command.C1Command cTestlayout2;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkTestlayout2;
		private C1.Win.C1Command.C1Command cTestLayout3;
		private C1.Win.C1Command.C1CommandLink clTestLayout3;
		private C1.Win.C1Command.C1ContextMenu c1ContextMenuSections;
		private C1.Win.C1Command.C1CommandLink clProperties;
		private C1.Win.C1Command.C1Command cProperties;
		private C1.Win.C1Command.C1Command cTest4;
		private C1.Win.C1Command.C1CommandLink clTestLayout4;
		private C1.Win.C1Command.C1CommandLink clChangeDirection;
		private C1.Win.C1Command.C1Command cChangeDirection;
		private C1.Win.C1Command.C1Command cSetOneDirection;
		private C1.Win.C1Command.C1CommandLink clSetOneDirection;
		private C1.Win.C1Command.C1Command cVisible;
		private C1.Win.C1Command.C1CommandLink clVisible;
		private C1.Win.C1Command.C1Command cResetLength;
		private System.Windows.Forms.ImageList imageListIcons;
		private NETFlexGrid.NETFlexGrid netFlexGridSections;
		private C1.Win.C1Command.C1CommandLink clNewGroup;
		private C1.Win.C1Command.C1Command cNewGroup;
		private C1.Win.C1Command.C1CommandLink clUngroup;
		private C1.Win.C1Command.C1Command cUngroup;
		private C1.Win.C1Command.C1Command c1Command1;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkTest;
		private C1.Win.C1Command.C1ContextMenu c1ContextMenuCaptions;
		#endregion

		#region Constructors and destructor
		/// <summary>
		/// Designer constructor: with no model, no dirty callback and no properties callback the
		/// grid stays empty until LoadData supplies a model.
		/// </summary>
		public PlanningPart() : this( null, null, null ) {
		}

		/// <summary>
		/// InitializeComponent must run first because Init and ReadSettings configure the grid it
		/// creates; ReadSettings then sets the column count to zero, so columns come only from
		/// SetColumns.
		/// </summary>
		public PlanningPart( ModelDataHolder modelData, DirtyDelegate dirtyCallback, ShowPropertiesDelegate showProperties ) {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			ModelData = modelData;
			Init();
			ReadSettings();
			DirtyCallback = dirtyCallback;
			ShowPropertiesCallback = showProperties;
		}
		private C1.Win.C1Command.C1CommandLink clFieldSelector;
		private C1.Win.C1Command.C1Command cFieldSelector;
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1CommandLink c1CommandLink1;
		private C1.Win.C1Command.C1CommandDock c1CommandDock1;
		private C1.Win.C1Command.C1ToolBar c1ToolBar1;
		private IContainer components;

		protected override void Dispose( bool disposing ) {
			if (disposing && components != null)
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Configures the tree column, hooks the context-menu commands, fills the rock list and
		/// creates the two combo styles; any exception is written to the console and setup stops at
		/// that point.
		/// </summary>
		private void Init() {
			try {
				EnableResizeEvent = false;
				NoneWord = MineSim.General_NoneWord;
				// Column 0 holds the tree lines and expand symbols.
				this.netFlexGridSections.Tree.Column = 0;
				this.netFlexGridSections.Tree.Show( 1 );
				this.netFlexGridSections.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols;
				this.netFlexGridSections.AfterCollapse += new RowColEventHandler( this.netFlexGridSections_AfterCollapse );
				// Setup context menu
				cFieldSelector.Click += new C1.Win.C1Command.ClickEventHandler( OnCommand );
				cFieldSelectorDialog.Click += new C1.Win.C1Command.ClickEventHandler( OnCommand );
				cProperties.Click += new C1.Win.C1Command.ClickEventHandler( cProperties_Click );
				cChangeDirection.Click += new C1.Win.C1Command.ClickEventHandler( cChangeDirection_Click );
				cSetOneDirection.Click += new C1.Win.C1Command.ClickEventHandler( cSetOneDirection_Click );
				cVisible.Click += new C1.Win.C1Command.ClickEventHandler( cVisible_Click );
				cHideAllButThis.Click += new C1.Win.C1Command.ClickEventHandler( cHideAllButThis_Click );
				// Create list containing all rocktypes		
				ModelDataHolder_RockProfileListChangedEvent( ModelDataHolder.DefinedRockProperties );

				// Create DataMap table for the combobox in the activity column.			
				cs_list = this.netFlexGridSections.Styles.Add( "Combostyle" );
				// Cells in this style hold activity indexes, the keys of CurrentActivityHashtable.
				cs_list.DataType = typeof( Int32 );
				cs_list.DataMap = CurrentActivityHashtable;

				// Create DataMap table for the combobox in the rocktype column.			
				RockTypeCellStyle = this.netFlexGridSections.Styles.Add( "RockTypeCombostyle" );
				// Rock type cells hold the profile GUID and display the name mapped in
				// RockPropertyList.
				RockTypeCellStyle.DataType = typeof( Guid );
				RockTypeCellStyle.DataMap = RockPropertyList;

				EnableResizeEvent = true;
			} catch (Exception e) {
				Console.WriteLine( e.Message );
			}
		}

		/// <summary>
		/// Builds the field catalogue on first use only, then lays out the columns from
		/// VisibleFields; the Name field must stay first because SetColumns falls back to
		/// AllFields[0] when the saved layout has no name column.
		/// </summary>
		private void InitFieldsList() {
			if (AllFields == null || AllFields.Count == 0) {
				String fieldText;

				// Add name field
				fieldText = MineSim.PlanningForm_PlanningGrid_ColName_Text;
				AllFields.Add( 
					new FieldInfo( "Name", fieldText, FieldTypeEnum.Name, typeof( string ), ModelData.Settings ) );

				// Add userpriority field
				fieldText = MineSim.PlanningForm_PlanningGrid_ColPrio_Text;
				AllFields.Add( 
					new FieldInfo( fieldText, fieldText, FieldTypeEnum.UserPrio, typeof( int ), ModelData.Settings ) );

				// Add startdate field
				fieldText = MineSim.PlanningForm_PlanningGrid_ColStart_Text;
				AllFields.Add( 
					new FieldInfo( fieldText, fieldText, FieldTypeEnum.StartDate, typeof( DateTime ), ModelData.Settings ) );

				// Add enddate field
				fieldText = MineSim.PlanningForm_PlanningGrid_ColEnd_Text;
				AllFields.Add( 
					new FieldInfo( fieldText, fieldText, FieldTypeEnum.EndDate, typeof( DateTime ), ModelData.Settings ) );

				// Meters done at start field
				AllFields.Add( 
					new FieldInfo(
					MineSim.PlanningForm_PlanningGrid_ColLengthDone_Name,
					MineSim.PlanningForm_PlanningGrid_ColLengthDone_Text,
					FieldTypeEnum.MetersDoneAtStart, typeof( int ), ModelData.Settings ) );

				// Add activity field
				fieldText = MineSim.PlanningForm_PlanningGrid_ColActivity_Text;
				AllFields.Add( 
					new FieldInfo( fieldText, fieldText, FieldTypeEnum.Activity, typeof( string ), ModelData.Settings ) );

				// Add length field
				AllFields.Add( 
					new FieldInfo(
					MineSim.PlanningForm_PlanningGrid_ColLength_Name,
					MineSim.PlanningForm_PlanningGrid_ColLength_Text,
					FieldTypeEnum.Length, typeof( double ), ModelData.Settings ) );

				// Add rocktype field
				fieldText = MineSim.PlanningForm_PlanningGrid_ColRocktype_Text;
				AllFields.Add(
					new FieldInfo( fieldText, fieldText, FieldTypeEnum.RockType, typeof( string ), ModelData.Settings ) );

				// Add developmentsection field
				fieldText = "Dev.";
				AllFields.Add(
					new FieldInfo( fieldText, fieldText, FieldTypeEnum.DevelopmentSection, typeof( bool ), ModelData.Settings ) );

				// Add Actcycles field
				fieldText = "Act.cycle";
				AllFields.Add(
					new FieldInfo( fieldText, fieldText, FieldTypeEnum.ActivityCycle, typeof( Guid ), ModelData.Settings ) );

				// Add area field
				fieldText = "Area";
				AllFields.Add(
					new FieldInfo( fieldText, fieldText, FieldTypeEnum.Area, typeof( int ), ModelData.Settings ) );

				// Add face profile field
				fieldText = "Face profile";
				AllFields.Add(
					new FieldInfo( fieldText, fieldText, FieldTypeEnum.FaceProfile, typeof( int ), ModelData.Settings ) );

				// Attribute fields are added after the fixed fields, so the fixed fields keep
				// their positions in the list.
				FillAttributeFieldsList();
				if (AttributeFields != null) {
					AllFields.AddRange( AttributeFields );
				}
				// Needs AllFields complete, since SetColumns looks up each saved entry in it.
				SetColumns( VisibleFields );
			}
		}

		/// <summary>
		/// Switches the control to a new model: drops the old event subscriptions, subscribes to
		/// the new ones, refreshes the activity cycle and face profile tables and rebuilds every
		/// row without reporting the control as dirty.
		/// </summary>
		public void LoadData( ModelDataHolder modelData ) {
			if (ModelData != null) {
				// Subscriptions are removed only when an earlier model was set, since the
				// unit-system event lives on ModelData.
				UnSubscribeEvents();
			}
			this.ModelData = modelData;
			SubscribeEvents();
			DataStorage_ActivityCycleListChangedEvent( ModelDataHolder.DefinedActivityCycles );
			DataStorage_FaceProfileListChangedEvent( ModelDataHolder.DefinedFaceProfiles );
			EnableResizeEvent = false;
			EnableDirtyCallback = false;
			// With EnableDirtyCallback false nothing printed here invokes the dirty callback, and
			// m_Dirty is reset afterwards.
			PrintData( true );
			m_Dirty = false;
			EnableDirtyCallback = true;
			EnableResizeEvent = true;

			// A direct call while EnableResizeEvent is true raises gridResized once so the host
			// can size itself to the new rows; resize events are turned off again right after.
			netFlexGridSections_GridChanged( null, null ); // Size at start
			EnableResizeEvent = false;
		}
		#endregion

		#region Public Methodes and callbacks

		/// <summary>
		/// Finds the first row whose node has the section's ID, selects it and scrolls it into
		/// view; objects that are not SectionData, and sections without a row, are ignored. Rows
		/// with no node, such as the placeholder under a collapsed item, are skipped.
		/// </summary>
		public void SelectObject( object obj ) {
			ItemInfoNode iiNode = null;
			if (obj is SectionData) {
				SectionData secData = (SectionData)obj;
				int rowCount = this.netFlexGridSections.Rows.Count;
				for (int i = this.netFlexGridSections.Rows.Fixed; i < rowCount; ++i) {
					iiNode = ((ItemInfoNode)this.netFlexGridSections.Rows[i].UserData);
					if (iiNode != null && iiNode.Data.ItemID == secData.ID) {
						this.netFlexGridSections.Rows[i].Selected = true;
						this.netFlexGridSections.Rows[i].Node.EnsureVisible();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same search as SelectObject, but clears the selection of the first matching row and does
		/// not scroll.
		/// </summary>
		public void UnselectObject( object obj ) {
			ItemInfoNode iiNode = null;
			if (obj is SectionData) {
				SectionData secData = (SectionData)obj;
				int rowCount = this.netFlexGridSections.Rows.Count;
				for (int i = this.netFlexGridSections.Rows.Fixed; i < rowCount; ++i) {
					iiNode = ((ItemInfoNode)this.netFlexGridSections.Rows[i].UserData);
					if (iiNode != null && iiNode.Data.ItemID == secData.ID) {
						this.netFlexGridSections.Rows[i].Selected = false;
						break;
					}
				}
			}
		}

		public void UnselectAll() {
			// Select row -1, -1
			netFlexGridSections.Select( -1, -1 );
		}

		/// <summary>
		/// Selects the name cells of every row from 1 to the last and raises selectionChanged with
		/// the result.
		/// </summary>
		public void SelectAll() {
			// Row 1 is first unfixed row and column 0 is name
			netFlexGridSections.Select( 1, 0, netFlexGridSections.Rows.Count - 1, 0 );
			if (selectionChanged != null) {
				selectionChanged( Selection );
			}
		}

		/// <summary>
		/// Inserts a row for a node added to the visible list at flat position atIndex and prints
		/// it at level 1. Position 0 goes to grid row 2, just below the header and the root row;
		/// otherwise the row goes below the previous visible item and any rows that item owns.
		/// </summary>
		public void ObjectAdded( ItemInfoNode iiNode, int atIndex ) {
			// Events stay off while the row is inserted so the grid's handlers do not react to it.
			EnableEvents = false;

			int gridIndex = 0;
			if (atIndex == 0) {
				gridIndex = 2;
			} else {
				// Normalize index to represent index in grid 
				ItemInfoNode startNode = (ItemInfoNode)visibleItemsLists.FlattenedVisibleItems[-1];
				ItemInfoNode previous = (ItemInfoNode)startNode.GetVisibleItemAtIndex( ref atIndex );
				// FindRow returns -1 when the previous item has no row, and then no row is
				// inserted.
				gridIndex = FindRow( previous );
				if (gridIndex >= 0) {
					if (previous.Data.ItemType == ItemInfo.ItemTypeEnum.Root) {
						gridIndex++; // Just after the root row
					} else if (netFlexGridSections.Rows[gridIndex].Node.Expanded) {
						// An expanded item owns one row per child: previous at row 5 with 3
						// children gives row 5 + 1 + 3 = 9.
						gridIndex += (1 + previous.Children.Count);
					} else if (previous.IsMainObject) {
						// A collapsed main object is followed either by real child rows, which
						// carry a node, or by one placeholder row with no node; with a placeholder
						// the new row goes 2 below.
						object iiNodeObj = netFlexGridSections.Rows[gridIndex + 1].UserData;
						if (iiNodeObj != null) {
							gridIndex += (1 + previous.Children.Count);
						} else {
							gridIndex += 2;
						}
					} else {
						// The items does not have any children
						gridIndex++;
					}
				}
			}
			if (gridIndex >= 0) {
				Row row = this.netFlexGridSections.Rows.Insert( gridIndex );
				PrintItemInfo( iiNode, row, 1 );
				// A collapsed node gets an empty first child so the tree shows an expand symbol;
				// BeforeCollapse swaps it for real rows on first expand.
				if (!iiNode.Expanded) {
					row.Node.AddNode( NodeTypeEnum.FirstChild, null );
					row.Node.Expanded = false;
				}
			}
			EnableEvents = true;
		}


		/// <summary>
		/// Removes the item's row and the rows after it, up to the next row at the same or a
		/// shallower level or the end of the grid. Row 4 at level 1, with children at 5 and 6
		/// and a sibling at 7, removes rows 4 to 6.
		/// </summary>
		public void ObjectRemoved( ItemInfoNode removedItem, int atIndex ) {
			ItemInfoNode tmpII = null;
			for (int i = this.netFlexGridSections.Rows.Fixed; i < this.netFlexGridSections.Rows.Count; ++i) {
				tmpII = ((ItemInfoNode)this.netFlexGridSections.Rows[i].UserData);
				// Matched by item ID rather than by node reference; only the first match and the
				// rows nested under it are removed.
				if (tmpII != null && tmpII.Data.ItemID == removedItem.Data.ItemID) {
					int con = this.netFlexGridSections.Rows[i].Node.Level;
					int j = i + 1;
					for (;
						j < this.netFlexGridSections.Rows.Count &&
						this.netFlexGridSections.Rows[j].Node.Level > con;
						++j) ;
					this.netFlexGridSections.Rows.RemoveRange( i, j - i );
					return;
				}
			}
		}

		/// <summary>
		/// Writes the visible tree into the grid. With createRow true every row below the header is
		/// rebuilt; with false existing rows found by FindRow are reused and reprinted, and the
		/// first node without a row clears all rows below the header and switches to adding rows
		/// for the rest of the walk. Layout, events and resize notifications are suspended while it
		/// runs and all exceptions are logged.
		/// </summary>
		public void PrintData( bool createRow ) {
			try {
				if (ModelData != null && LoadComplete) {

					// Create field info list			
					if (AllFields == null || AllFields.Count == 0) {
						// The field list and columns are built on the first print that has a model
						// and a loaded control.
						InitFieldsList();
					}
					if (this.netFlexGridSections.Cols.Count > 0) {
						this.netFlexGridSections.Cols[0].Caption = MineSim.PlanningForm_PlanningGrid_ColName_Text;
					}
					// Suspend layout for bettter performance.
					this.netFlexGridSections.SuspendLayout();
					// The grid is hidden while rows change so it is not redrawn row by row.
					netFlexGridSections.Visible = false;
					EnableResizeEvent = false;
					EnableEvents = false;

					Row row = null;
					if (visibleItemsLists != null) {
						// Wait until resort is done before printing data
						visibleItemsLists.WaitUntilSorted();

						ItemInfoNode startNode = (ItemInfoNode)visibleItemsLists.FlattenedVisibleItems[-1];
						try {
							if (startNode != null) {
								if (createRow) {
									// Row 0 is the header; setting the count to 1 removes every
									// other row.
									this.netFlexGridSections.Rows.Count = 1;
								}
								ItemInfoNode tmpII = null;
								IEnumerator<Node<ItemInfo>> allItemsEnum =
									startNode.GetDepthFirstEnumerator4Expanded();
								while (allItemsEnum.MoveNext()) {
									tmpII = (ItemInfoNode)allItemsEnum.Current;
									if (createRow) {
										row = this.netFlexGridSections.Rows.Add();
									} else {
										// Search to see if it already exists
										int gridIndex = FindRow( tmpII );
										if (gridIndex >= 0) {
											row = this.netFlexGridSections.Rows[gridIndex];
										} else {
											// From here on createRow is true, so every later node
											// gets a new row.
											this.netFlexGridSections.Rows.Count = 1;
											createRow = true;
											row = this.netFlexGridSections.Rows.Add();
										}
									}
									row.UserData = tmpII;
									row.IsNode = true;
									// The tree level comes from the node's depth, so indenting
									// follows the model hierarchy.
									row.Node.Level = tmpII.Depth;
									// A collapsed node with no child rows gets one empty
									// placeholder so it can be expanded; checking Children first
									// keeps repeated prints from adding a second one.
									if (!tmpII.Expanded && row.Node.Children == 0) {
										row.Node.AddNode( NodeTypeEnum.FirstChild, null );
									}
									PrintItemInfo( tmpII, row, row.Node.Level );
									// Expanded is set after printing; with EnableEvents false the
									// collapse handlers ignore the change.
									row.Node.Expanded = tmpII.Expanded;
									if (tmpII.Selected == true) {
										// Only restyles the row with SelectedRow; the grid's own
										// selection is not changed here.
										SetRowSelection( row, true );
									}
								}
							} else {
								this.netFlexGridSections.Rows.Count = 1;
							}
						} catch (Exception e) {
							MainForm._logger.ErrorFormat( "Error when printing sections in section list:{0}. Stack trace:{1}", e.Message, e.StackTrace );
						}
					}

					// Fits the name column to the longest printed name.
					this.netFlexGridSections.AutoSizeCol( 0 );
					this.netFlexGridSections.ResumeLayout();
					this.netFlexGridSections.Visible = true;
				}
			} catch (Exception e) {
				MainForm._logger.ErrorFormat( "Error in section list print data:{0}. Stack trace:{1}", e.Message, e.StackTrace );
			}
			// These sit outside both try blocks so events come back on even after a logged
			// exception.
			EnableResizeEvent = true;
			EnableEvents = true;
		}

		/// <summary>
		/// Refreshes the rows of one section after its geometry changed. It saves the selection,
		/// copies the section name to its list node, reprints the section row, rebuilds the child
		/// nodes from the section's segments, inserts or removes child rows so the grid matches the
		/// new count, reprints the children and finally restores the selection.
		/// </summary>
		public void UpdateGraphicSection( SectionData gs ) {
			EnableResizeEvent = false;
			EnableEvents = false;

			List<ItemInfoNode> selectionList = this.Selection;
			UnselectAll();
			// Do not make changes to the list before sorting is completed.
			visibleItemsLists.WaitUntilSorted();
			// The status data links the section to its node in the list; the name is copied only
			// when it differs.
			ItemInfoStatusData isData = gs.GetStatusData<ItemInfoStatusData>();
			if (isData.ItemLink != null && !gs.Name.Equals( isData.ItemLink.Data.Name )) {
				isData.ItemLink.Data.Name = gs.Name;
			}

			// The list is locked for SortField while it is changed; ReleaseSortedList below
			// unlocks it, and is reached only when a list was returned.
			PlanningItemInfo planList = visibleItemsLists.GetAndLockSortedList( SortField, -1 );
			if (planList != null) {
				ItemInfoNode iiNode = planList.VisibleItems.FindItem( gs.ID );
				if (iiNode != null) {
					int index = FindRow( iiNode );
					if (index >= 0) {
						// An open cell editor is closed first so its pending value is not written
						// over the reprinted row.
						if (this.netFlexGridSections.Editor != null) {
							this.netFlexGridSections.FinishEditing();
						}
						PrintItemInfo( iiNode, this.netFlexGridSections.Rows[index],
							this.netFlexGridSections.Rows[index].Node.Level );
						// Number of child rows the grid shows now: the child count when the item
						// is expanded or when real rows follow it, and -1 when only a placeholder
						// follows a collapsed item, which skips the row adjustment below.
						int nrOfChildren = -1;
						int offset = 0;
						int tmpLevel = this.netFlexGridSections.Rows[index].Node.Level;
						ItemInfoNode ii = null;
						if (!iiNode.Expanded) {
							ii =
								(ItemInfoNode)this.netFlexGridSections.Rows[index + 1].UserData;
							if (ii != null) {
								nrOfChildren = iiNode.Children.Count;
							} 
						} else
                        {
							nrOfChildren = iiNode.Children.Count;
						}

						List<Section> segAux = gs.GetSegments();
						ItemInfoNode iinode = null;
						iiNode.Clear();
						// One child node is created per segment returned by GetSegments.
						for (offset = 0; offset < segAux.Count; ++offset) {
							iinode = new ItemInfoNode( new ItemInfo( segAux[offset] ) );
							iiNode.Children.Add( iinode, true );
						}

						if (nrOfChildren > 0) {
							if (nrOfChildren != iiNode.Children.Count) {
								// Rows are inserted or removed just below the parent row until the
								// counts match: 3 child rows and 5 segments insert 2 rows, then
								// children 0 to 4 are printed into rows index+1 to index+5.
								if (nrOfChildren < iiNode.Children.Count) {
									for (offset = 0; offset < iiNode.Children.Count - nrOfChildren; ++offset) {
										this.netFlexGridSections.Rows.InsertNode( index + 1, tmpLevel + 1 );
									}
									// Valid activities are recomputed for the segments only when
									// their number grew.
									gs.SetValidActivities4Segments();
								} else {
									for (offset = 0; offset < (nrOfChildren - iiNode.Children.Count); ++offset) {
										this.netFlexGridSections.Rows.Remove( index + 1 );
									}
								}
							}
							for (offset = 0; offset < iiNode.Children.Count; ++offset) {
								PrintItemInfo( (ItemInfoNode)iiNode.Children[offset], this.netFlexGridSections.Rows[index + offset + 1],
									tmpLevel + 1 );
							}
							// Send event to say that the number of childs has been modified.
							visibleItemsLists.ObjectUpdated( isData.ItemLink, -1, nrOfChildren );
						}
					}
				}
				visibleItemsLists.ReleaseSortedList( SortField );
			}
			EnableResizeEvent = true;
			EnableEvents = true;
			// Selection is restored through SelectObject, which matches by item ID, because rows
			// may have been added or removed.
			if (selectionList != null) {
				for (int i = 0; i < selectionList.Count; ++i) {
					SelectObject( selectionList[i].Data.GetGraphicObject() );
				}
			}
		}

		/// <summary>
		/// Must be called manually to force the leave event.
		/// </summary>
		public void SaveData() {
			if (this.netFlexGridSections.Rows.Count > 1 && this.netFlexGridSections.Row > 1 &&
				this.netFlexGridSections.Col > 0) {
				// Set last col so that the leave event is envoked, and the last field lost focus.
				this.netFlexGridSections.Col = 0;
			}
		}

		/// <summary>
		/// Handles the Delete key for the grid: when the CodeUtil feature check returns false, it
		/// empties the StartDate and EndDate cells inside the selected range and marks the key
		/// handled if any cell changed; cells of other columns are left as they are.
		/// </summary>
		public void KeyDownPressed( KeyEventArgs e )
		{
			Keys key;
			CellRange cr;
			FieldInfo fi;
			bool needRedraw;

			switch( (key = e.KeyCode) )
			{
				case Keys.Delete:
					if ( !CodeSupport.CodeUtil.HasFeature( 10 ) )
					{
						cr = this.netFlexGridSections.Selection;
						// Normalize orders the corners so both loops run from the smaller to the
						// larger index.
						cr.Normalize();
						fi = null;
						needRedraw = false;
						for( int x = cr.c1; x <= cr.c2; ++x )
						{
							fi = (FieldInfo)this.netFlexGridSections.Cols[x].UserData;
							for( int y = cr.r1; y <= cr.r2; ++y )
							{
								switch( fi.FieldType )
								{
									case FieldTypeEnum.StartDate:
										if( this.netFlexGridSections[y, x] != null )
										{
											this.netFlexGridSections[y, x] = null;
											needRedraw = true;
										}
										break;
									case FieldTypeEnum.EndDate:
										if( this.netFlexGridSections[y, x] != null )
										{
											this.netFlexGridSections[y, x] = null;
											needRedraw = true;
										}
										break;
								}
							}
						}

						if( needRedraw )
						{
							e.Handled = true;
						}
					}
					break;
			}
		}

		#endregion

		#region Private Methodes
		/// <summary>
		/// Pass-throughs to the grid; each BeginUpdate should be paired with an EndUpdate.
		/// </summary>
		public void BeginUpdate()
		{
			this.netFlexGridSections.BeginUpdate();
		}

		public void EndUpdate()
		{
			this.netFlexGridSections.EndUpdate();
		}

		/// <summary>
		/// Subscribes to the static ModelDataHolder list events and to the unit-system event of
		/// ModelData, which must not be null here. Static events keep this control reachable, so
		/// UnSubscribeEvents has to run before the control is dropped.
		/// </summary>
		private void SubscribeEvents() {
			ModelDataHolder.ActivityCycleListChangedEvent += new ModelDataHolder.DefinedActivityCyclesChangedDelegate( DataStorage_ActivityCycleListChangedEvent );
			ModelDataHolder.FaceProfileListChangedEvent += new ModelDataHolder.FaceProfileListChangedDelegate( DataStorage_FaceProfileListChangedEvent );
			// Initiates the Facepart table
			DataStorage_FaceProfileListChangedEvent( ModelDataHolder.DefinedFaceProfiles );
			ModelDataHolder.RockProfileListChangedEvent += new ModelDataHolder.RockProfileListChangedDelegate( ModelDataHolder_RockProfileListChangedEvent );
			ModelDataHolder.DefinedAttributesChangedEvent +=
				new ModelDataHolder.DefinedAttributesChangedDelegate( ModelDataHolder_DefinedAttributesChangedEvent );
			ModelData.AfterUnitSystemChangedEvent +=
			new ModelDataHolder.UnitSystemDelegate( GlobalSettings_AfterUnitSystemChangedEvent );
		}

		/// <summary>
		/// Removal works with new delegate instances because delegates compare equal when they
		/// share target and method. Only the unit-system event depends on ModelData, so only it is
		/// guarded by a null check.
		/// </summary>
		internal void UnSubscribeEvents() {
			ModelDataHolder.ActivityCycleListChangedEvent -= new ModelDataHolder.DefinedActivityCyclesChangedDelegate( DataStorage_ActivityCycleListChangedEvent );
			ModelDataHolder.FaceProfileListChangedEvent -= new ModelDataHolder.FaceProfileListChangedDelegate( DataStorage_FaceProfileListChangedEvent );
			ModelDataHolder.RockProfileListChangedEvent -= new ModelDataHolder.RockProfileListChangedDelegate( ModelDataHolder_RockProfileListChangedEvent );
			ModelDataHolder.DefinedAttributesChangedEvent -=
			new ModelDataHolder.DefinedAttributesChangedDelegate( ModelDataHolder_DefinedAttributesChangedEvent );
			if (ModelData != null) {
				ModelData.AfterUnitSystemChangedEvent -=
				new ModelDataHolder.UnitSystemDelegate( GlobalSettings_AfterUnitSystemChangedEvent );
			}
		}

		/// <summary>
		/// Are called from the PrintData methode
		/// </summary>
		private void SetColumns( string visibleFields ) {
			// Builds the columns once, from the saved layout string when there is one and
			// otherwise from five default fields. Each saved entry is looked up in AllFields by
			// type, and attribute entries also by their GUID, so entries for deleted attributes
			// find nothing and are dropped; entries that fail to parse are skipped by the empty
			// catch.
			if (ModelData != null && !ColumnsAdded) {
				EnableEvents = false;
				ColumnsAdded = true;

				if (visibleFields != null && visibleFields.Length > 0) {
					string[] visiblefieldsArr = visibleFields.Split( new char[1] { ';' } );
					string[] tempStrArr = null;
					FieldTypeEnum type = FieldTypeEnum.Name;
					Guid typeID = Guid.Empty;
					FieldInfo fi = null;
					bool foundName = false;// If the name field is available
					int width = 0;
					for (int i = 0; i < visiblefieldsArr.Length; i++) {
						// Part 0 is the field type, part 1 the width and, for attributes, part 2
						// the GUID.
						tempStrArr = visiblefieldsArr[i].Split( new char[1] { ',' } );
						try {
							type = (FieldTypeEnum)Convert.ToInt32( tempStrArr[0] );

							if (type == FieldTypeEnum.Name) {
								foundName = true;
							} else if (type == FieldTypeEnum.Attribute) {
								typeID = new Guid( tempStrArr[2] );
							}
							if (type != FieldTypeEnum.Attribute) {
								fi = AllFields.Find(
									delegate( FieldInfo f ) { return f.FieldType == type; } );
							} else {
								fi = AllFields.Find(
									delegate( FieldInfo f ) { return f.FieldType == type && f.FieldTypeID.Equals( typeID ); } );
							}
							if (fi != null) {
								width = Convert.ToInt32( tempStrArr[1] );
								// Widths outside 10 to 500 become 100: a saved width of 5 or 600
								// is shown as 100, while 150 is kept.
								if (width < 10 || width > 500) {
									width = 100;
								}
								// Saved entry i goes to column i + 1.
								AddColumn( fi, width, i + 1 );
							}
						} catch { }
					}
					if (!foundName) {
						// Without a saved name column the Name field, first in AllFields, is put
						// at column 0 with width 100.
						AddColumn( AllFields[0], 100, 0 );
					}
				} else {
					// Add the default fields
					if (AllFields != null && AllFields.Count > 0) {
						// Default layout, placed at columns 0 to 4 in this order; width -1 keeps
						// the grid's default width.
						FieldTypeEnum[] defaultFields = new FieldTypeEnum[5] {
							FieldTypeEnum.Name, FieldTypeEnum.UserPrio, FieldTypeEnum.StartDate,
							FieldTypeEnum.EndDate, FieldTypeEnum.MetersDoneAtStart };
						for (int j = 0; j < defaultFields.Length; ++j) {
							int keepCount = 0;
							while (keepCount < AllFields.Count && AllFields[keepCount].FieldType != defaultFields[j]) {
								keepCount++;
							}

							AddColumn( AllFields[keepCount], -1, j );
						}
					}
				}
				EnableEvents = true;
			}
		}

		/// <summary>
		/// Finds the row holding this exact node by reference; -1 when no row has it.
		/// </summary>
		private int FindRow( ItemInfoNode iiNode ) {
			for (int i = this.netFlexGridSections.Rows.Fixed; i < this.netFlexGridSections.Rows.Count; ++i) {
				if (((ItemInfoNode)this.netFlexGridSections.Rows[i].UserData) == iiNode) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Finds the first row whose node has this item ID, skipping rows without a node; -1 when
		/// none matches.
		/// </summary>
		private int FindRow( Guid itemID ) {
			for (int i = this.netFlexGridSections.Rows.Fixed; i < this.netFlexGridSections.Rows.Count; ++i) {
				if (this.netFlexGridSections.Rows[i].UserData != null &&
					((ItemInfoNode)this.netFlexGridSections.Rows[i].UserData).Data.ItemID == itemID) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Prints one node into one row: stores the node as the row's UserData, sets the tree level
		/// and the Level{n} style, writes the name, and for section items fills every other column
		/// from its FieldInfo. Some values appear only on main objects and some only on rows
		/// without children, and cells a case skips keep what they held before.
		/// </summary>
		private void PrintItemInfo( ItemInfoNode iiNode, Row atRow, int level ) {
			atRow.UserData = iiNode;
			atRow.IsNode = true;
			atRow.Node.Level = level;
			atRow[0] = iiNode.Data.Name;
			// Styles Level0 to Level3 are created in ReadSettings.
			atRow.Style = netFlexGridSections.Styles[string.Format( "Level{0}", level )];
			if (iiNode.Data.ItemType == ItemInfo.ItemTypeEnum.Section) {
				SectionData sec = null;
				sec = (SectionData)iiNode.Data.GetGraphicObject();

				if (sec == null) {
					// Without a section object only the name, level and style are printed.
					return;
				}
				if (iiNode.IsMainObject) {
					// Main objects show the area in brackets with a star for fixed length: name
					// Drift A, area 3 and fixed length print Drift A (3*).
					atRow["Name"] = String.Format( "{0} ({1}{2})", sec.Name, sec.Area, sec.IsFixedLength ? "*" : "" );
				} else {
					atRow["Name"] = sec.Name;
				}
				FieldInfo fi = null;
				for (int i = 1; i < this.netFlexGridSections.Cols.Count; ++i) {
					fi = (FieldInfo)this.netFlexGridSections.Cols[i].UserData;
					switch (fi.FieldType) {
						case FieldTypeEnum.Predecessor:
							break;
						case FieldTypeEnum.UserPrio:
							atRow[i] = sec.UserPrio;
							break;
						case FieldTypeEnum.StartDate:
							// Dates show only on main objects whose date flag is on; otherwise the
							// cell is emptied.
							if (sec.UseStartdate && iiNode.IsMainObject) {
								atRow[i] = sec.StartDate.ToShortDateString();
							} else {
								atRow[i] = null;
							}
							break;
						case FieldTypeEnum.EndDate:
							if (sec.UseEnddate && iiNode.IsMainObject) {
								atRow[i] = sec.EndDate.ToShortDateString();
							} else {
								atRow[i] = null;
							}
							break;
						case FieldTypeEnum.MetersDoneAtStart:
							// Just print a value if this is a simple section and not compound.
							if (iiNode.Children.Count == 0) {
								// Stored in meters, shown in the model's small distance unit.
								atRow[i] = (ModelData.Settings.Convert2SmallDistanceFromMeters( sec.MetersDoneAtStart ));
							}
							break;
						case FieldTypeEnum.Length:
							// Length plus ProductionDistanceDiff, converted and rounded to one
							// decimal: 12.34 units prints as 12.3.
							atRow[i] = (string.Format( "{0:#0.##}", System.Math.Round( ModelData.Settings.Convert2SmallDistanceFromMeters( sec.Length + sec.ProductionDistanceDiff ), 1 ) ));
							break;
						case FieldTypeEnum.RockType:
							// A rock profile GUID that is not found is shown as Guid.Empty, which
							// maps to None.
							if (sec.RockPropertyGUID.Equals( Guid.Empty )) {
								atRow[i] = Guid.Empty;
							} else {
								RockProfile rp;
								rp = ModelDataHolder.DefinedRockProperties.FindProfile( sec.RockPropertyGUID );
								atRow[i] = (rp == null ? Guid.Empty : rp.GUID);
							}
							break;
						case FieldTypeEnum.FaceProfile:
							atRow[i] = sec.FaceProfileGuid;
							break;
						case FieldTypeEnum.Activity:
							// If this only is a signgle section insert activity info
							if (iiNode.Children.Count == 0) {
								if (sec.Parent != null && ((SectionData)sec.Parent).ActivityCycle != null) {
									// If no state start state has been set then set it to zero.
									if (sec.StartInfo != null && sec.StartInfo.ActivityIndex < 0) {
										// This write changes the section itself, so printing can
										// alter the model.
										sec.StartInfo.ActivityIndex = 0;
									}
									ActivityCycle actCycles = sec.ActivityCycleWithModifications;
									if (sec.StartInfo != null && sec.StartInfo.ActivityIndex >= 0) {
										// The name is followed by tab characters and the index in
										// brackets, so index 2 prints the activity name and then
										// [2].
										atRow[i] =
											String.Format( "{0}\t\t\t\t\t[{1}]", actCycles[sec.StartInfo.ActivityIndex].ActivityName,
											sec.StartInfo.ActivityIndex );
									} else {
										atRow[i] = String.Format( "{0}", actCycles[0].ActivityName );
									}
								} else {
									// A segment whose parent has no activity cycle shows a dash.
									atRow[i] = String.Format( "-" );
								}
							}
							break;
						case FieldTypeEnum.DevelopmentSection:
							// Development flag, activity cycle and area are printed only on rows
							// that have children.
							if (iiNode.Children.Count > 0) {
								atRow[i] = sec.DevelopmentSection;
							}
							break;
						case FieldTypeEnum.ActivityCycle:
							if (iiNode.Children.Count > 0) {
								// No cycle prints Guid.Empty, which maps to None; a cycle on a
								// non-development section leaves the cell empty.
								if (sec.ActivityCycle == null) {
									atRow[i] = Guid.Empty;
								} else if (sec.DevelopmentSection) {
									// Only set if this is a development section
									atRow[i] = sec.ActivityCycle.GUID;
								} else {
									atRow[i] = null;
								}
							}
							break;
						case FieldTypeEnum.Area:
							if (iiNode.Children.Count > 0) {
								atRow[i] = sec.Area;
							}
							break;
						case FieldTypeEnum.Attribute:
							if (iiNode.Children.Count == 0) {
								string attrVal = sec.GetAttributeValue( fi.FieldTypeID );
								if (attrVal != null) {
									atRow[i] = attrVal;
								}
							}
							break;
						default:
							// A field type without a case throws; PrintData catches and logs it,
							// which stops that print.
							throw new Exception( string.Format( "The column {0} doesn't exist! Obtain a new version!", i ) );
					}
				}
			}
		}

		/// <summary>
		/// Callback handed to FieldDragInfo when a column drag starts; it removes the column at the
		/// index stored at drag start and reprints the existing rows.
		/// </summary>
		private void FieldDeleted( FieldDragInfo fdi ) {
			this.netFlexGridSections.Cols.Remove( fdi.FieldIndex );
			PrintData( false );
		}

		private void PrintSubLevel( int level, ItemInfoNode iiNode, bool createRow, bool skipFirst ) {
			ItemInfoNode childNode = null;
			for (int i = 0; i < iiNode.Children.Count; ++i) {
				if (skipFirst) {
					childNode = (ItemInfoNode)iiNode.Children[i];
				} else {
					childNode = iiNode;
				}
				Row row = null;
				if (createRow) {
					row = this.netFlexGridSections.Rows.Add();
				} else {
					row = this.netFlexGridSections.Rows[FindRow( childNode )];
				}

				PrintItemInfo( childNode, row, level );

				if (childNode.Children.Count > 0) {
					row.IsNode = true;
					row.Node.Level = level;
					PrintSubLevel( level + 1, childNode, createRow, true );
				}
				row.Node.Expanded = childNode.Expanded;
			}
		}

		/// <summary>
		/// Places a field at atIndex: an existing column with the field's name is moved there,
		/// otherwise a column is inserted, or appended when atIndex is past the end. New columns
		/// take type, caption, name and editability from the FieldInfo and get a lookup table for
		/// combo fields.
		/// </summary>
		private void AddColumn( FieldInfo fi, int width, int atIndex ) {
			if (this.netFlexGridSections.Cols.Contains( fi.FieldName )) {
				int index = this.netFlexGridSections.Cols[fi.FieldName].SafeIndex;
				if (index != atIndex) {
					this.netFlexGridSections.Cols[index].Move( atIndex );
				}
			} else {
				Column col = null;
				if (this.netFlexGridSections.Cols.Count > atIndex) {
					col = this.netFlexGridSections.Cols.Insert( atIndex );
				} else {
					col = this.netFlexGridSections.Cols.Add();
				}

				// These types are set on the FieldInfo itself, so the change is seen everywhere
				// that FieldInfo is used.
				if (fi.FieldType == FieldTypeEnum.Predecessor) {
					fi.DataType = typeof( int );
				} else if (fi.FieldType == FieldTypeEnum.FaceProfile || fi.FieldType == FieldTypeEnum.RockType) {
					fi.DataType = typeof( Guid );
				}

				col.DataType = fi.DataType;
				col.Caption = fi.DisplayName;
				col.Name = fi.FieldName;
				col.UserData = fi;
				col.AllowEditing = fi.AllowEditing;

				// A width of zero or less keeps the default width.
				if (width > 0) {
					col.WidthDisplay = width;
				}

				switch (fi.FieldType) {
					case FieldTypeEnum.ActivityCycle:
						col.DataMap = ActivityCycleTable;
						break;
					case FieldTypeEnum.FaceProfile:
						col.DataMap = FaceProfileHashtable;
						break;
					case FieldTypeEnum.RockType:
						col.DataMap = RockPropertyList;
						break;
				}
			}
		}

		/// <summary>
		/// Removes the first column holding this FieldInfo instance; the search starts at column 1,
		/// so column 0 is never removed.
		/// </summary>
		private void RemoveColumn( FieldInfo fi ) {
			for (int i = 1; i < this.netFlexGridSections.Cols.Count; ++i) {
				if (this.netFlexGridSections.Cols[i].UserData == fi) {
					this.netFlexGridSections.Cols.Remove( i );
					return;
				}
			}
		}

		/// <summary>
		/// Store all visible field names in the settings class.
		/// </summary>
		private void SaveSelectedColumns() {
			// Writes the layout of columns 1 onward in the format SetColumns reads, such as
			// type,width;type,width for two columns. Column 0 is left out, and SetColumns puts the
			// name column back when it is missing. The field selector reference is cleared so the
			// next menu click opens a new window.
			string tmp = "";
			if (this.netFlexGridSections.Cols.Count > 1) {
				FieldInfo fi = null;
				string tmpStr = null;
				for (int i = 1; i < this.netFlexGridSections.Cols.Count; ++i) {
					fi = (FieldInfo)this.netFlexGridSections.Cols[i].UserData;
					if (fi.FieldType == FieldTypeEnum.Attribute) {
						tmpStr = string.Format( "{0},{1},{2}", (int)fi.FieldType, this.netFlexGridSections.Cols[i].WidthDisplay, fi.FieldTypeID );
					} else {
						tmpStr = string.Format( "{0},{1}", (int)fi.FieldType, this.netFlexGridSections.Cols[i].WidthDisplay );
					}
					// A separator follows every entry except the last.
					if (i < this.netFlexGridSections.Cols.Count - 1) {
						tmp = tmp + tmpStr + ";";
					} else {
						tmp += tmpStr;
					}
				}
			}
			SyvoLia.Core.Settings.SettingsRepository.Write( "PlanningPart", "VisibleFields", tmp );
			this.m_FieldSelectorWindow = null;
		}

		private void SetRowSelection( Row row, bool selected ) {
			if (selected) {
				row.Style = netFlexGridSections.Styles["SelectedRow"];
			} else {
				row.Style = null;
			}
		}

		private void PrintFirstRow() {
			Row row = null;
			row = this.netFlexGridSections.Rows.Add();
			row[0] = MineSim.PlanningForm_PlanningGrid_TopGroup_Text;
		}

		/// <summary>
		/// Clears all columns, loads the saved column layout and creates the Level0 to Level3 row
		/// styles used by PrintItemInfo.
		/// </summary>
		private void ReadSettings() {
			EnableResizeEvent = false;
			this.netFlexGridSections.Cols.Count = 0;
			object tmpObj = null;
			tmpObj = SyvoLia.Core.Settings.SettingsRepository.Read( "PlanningPart", "VisibleFields", null );
			if (tmpObj != null) {
				VisibleFields = (string)tmpObj;
			}

			CellStyle style = this.netFlexGridSections.Styles.Add( "Level0", this.netFlexGridSections.Styles.Normal );
			style.Border.Style = BorderStyleEnum.None;
			style.BackColor = Color.Gold;

			style = this.netFlexGridSections.Styles.Add( "Level1", this.netFlexGridSections.Styles.Normal );
			style.BackColor = Color.Khaki;

			style = this.netFlexGridSections.Styles.Add( "Level2", this.netFlexGridSections.Styles.Normal );
			style.Border.Style = BorderStyleEnum.None;
			style.BackColor = Color.LightGoldenrodYellow;

			style = this.netFlexGridSections.Styles.Add( "Level3", this.netFlexGridSections.Styles.Normal );
			style.Border.Style = BorderStyleEnum.None;
			EnableResizeEvent = true;
		}

		/// <summary>
		/// Rebuilds AttributeFields from the defined attributes, each keyed by its GUID; it stays
		/// null when there is no model or no attribute list.
		/// </summary>
		private void FillAttributeFieldsList() {
			AttributeFields = null;
			if (ModelData != null && ModelDataHolder.DefinedAttributes != null) {
				AttributeFields = new List<FieldInfo>();
				AttributeDefinition attrDef = null;
				for (int i = 0; i < ModelDataHolder.DefinedAttributes.Count; ++i) {
					attrDef = ModelDataHolder.DefinedAttributes[i];
					AttributeFields.Add( new FieldInfo( attrDef.Name, "Attr:" + attrDef.Name, FieldTypeEnum.Attribute, typeof( string ), attrDef.GUID, ModelData.Settings ) );
				}
			}
		}
		#endregion

		#region Properties
		public FieldSelector FieldSelectorWindow {
			get {
				return m_FieldSelectorWindow;
			}
		}

		public DirtyDelegate DirtyCallback {
			get {
				return mDirtyCallback;
			}
			set {
				mDirtyCallback = value;
			}
		}

		/// <summary>
		/// Vertical offset of the first data row inside this control: the grid's top plus the
		/// header height plus the border for a 3D or single border; 16 if reading any of this
		/// throws.
		/// </summary>
		public int TopEntryLocation {
			get {
				int ret = 16;
				try {
					ret = this.netFlexGridSections.Location.Y + this.netFlexGridSections.Rows[0].HeightDisplay;
					if (this.netFlexGridSections.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D) {
						ret += System.Windows.Forms.SystemInformation.Border3DSize.Height;
					} else if (this.netFlexGridSections.BorderStyle == C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle) {
						ret += System.Windows.Forms.SystemInformation.BorderSize.Height;
					}
				} catch { }
				return ret;
			}
		}

		/// <summary>
		/// Height of the header row, or 10 if reading it throws.
		/// </summary>
		public int ItemHeight {
			get {
				try {
					return this.netFlexGridSections.Rows[0].HeightDisplay;
				} catch {
				}
				return 10;
			}
		}

		private bool EnableEvents {
			get {
				return enableEvents;
			}
			set {
				enableEvents = value;
			}
		}

		public Color LineColor {
			get {
				return this.netFlexGridSections.Styles.Normal.Border.Color;
			}
		}

		public override Color BackColor {
			get {
				return base.BackColor;
			}
			set {
				base.BackColor = value;
				this.netFlexGridSections.Styles.EmptyArea.BackColor = value;
			}
		}

		/// <summary>
		/// Section objects of the selected rows in selection order; rows without a node are skipped
		/// and an empty result is returned as null.
		/// </summary>
		public List<SectionData> SelectedObjects {
			get {
				List<SectionData> ret = new List<SectionData>( 10 );
				ItemInfoNode tmpII = null;
				int count =
					this.netFlexGridSections.Rows.Selected.Count;
				for (int i = 0; i < count; ++i) {
					tmpII = (ItemInfoNode)(this.netFlexGridSections.Rows.Selected[i].UserData);
					if (tmpII != null) {
						ret.Add( (SectionData)tmpII.Data.GetGraphicObject() );
					}
				}
				if (ret.Count == 0) {
					return null;
				}
				return ret;
			}
		}

		/// <summary>
		/// Setting a non-null list rebuilds all rows; setting null keeps the current rows.
		/// </summary>
		public PlanningItemInfoList VisibleItemsLists {
			set {
				visibleItemsLists = value;
				if (value != null) {
					PrintData( true );
				}
			}
		}

		/// <summary>
		/// Both directions negate the sign: a grid ScrollPosition.Y of -40 reads as 40, and setting
		/// 40 writes -40.
		/// </summary>
		public int VerticalPosition {
			get {
				return -this.netFlexGridSections.ScrollPosition.Y;
			}
			set {
				this.netFlexGridSections.ScrollPosition = new Point( this.netFlexGridSections.ScrollPosition.X, -value );
			}
		}

		/// <summary>
		/// NoChanges turns off editing; the right-click menus and the double-click properties also
		/// check this value.
		/// </summary>
		public LockTypeEnum LockType {
			get {
				return lockType;
			}
			set {
				if (lockType != value) {
					lockType = value;
					switch (lockType) {
						case LockTypeEnum.NoChanges:
							this.netFlexGridSections.AllowEditing = false;
							break;
						default:
							this.netFlexGridSections.AllowEditing = true;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Nodes of the selected rows, or null when no row is selected. When firstSelectedEntry is
		/// found after the first place it moves to the front, so with rows A, B, C selected and B
		/// remembered the list is B, A, C.
		/// </summary>
		private List<ItemInfoNode> Selection {
			get {
				if (this.netFlexGridSections.Rows.Selected.Count > 0) {
					List<ItemInfoNode> ret = new List<ItemInfoNode>( 10 );

					for (int i = 0; i < this.netFlexGridSections.Rows.Selected.Count; ++i) {
						// Must check to ensure that no selected member is null
						if (this.netFlexGridSections.Rows.Selected[i].UserData != null) {
							ret.Add( ((ItemInfoNode)this.netFlexGridSections.Rows.Selected[i].UserData) );

							if (ret.Count > 1) {
								// Ensure that the firstSelectedEntry is always last if it is selected
								// so that it becomes the last target for changes event if multiselection.
								if (ret[ret.Count - 1] == firstSelectedEntry) {
									ret.Insert( 0, ret[ret.Count - 1] );
									ret.RemoveAt( ret.Count - 1 );
								}
							}
						}
					}
					return ret;
				}
				return null;
			}
		}

		private int SelectionCount {
			get {
				return this.netFlexGridSections.Rows.Selected.Count;
			}
		}

		private bool Dirty {
			get {
				return m_Dirty;
			}
			set {
				if (EnableDirtyCallback && DirtyCallback != null) {
					DirtyCallback();
				}
			}
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Drops of sections are ignored here. A field dropped from the selector window becomes a
		/// column to the right of the column under the mouse, is removed from the selector, and the
		/// rows are rebuilt before changedOrder is raised.
		/// </summary>
		private void netFlexGridSections_DragDrop( object sender, DragEventArgs e ) {
			if (e.Data.GetDataPresent( typeof( DragdropSection ) )) {
				return;
			}
			if (e.Data.GetDataPresent( typeof( FieldDragInfo ) )) {
				FieldDragInfo fdi = (FieldDragInfo)e.Data.GetData( typeof( FieldDragInfo ) );
				if (fdi.FromSelectorWindow) {
					// MouseCol is the column under the pointer; +1 puts the new column right of
					// it.
					int index = this.netFlexGridSections.MouseCol + 1;
					AddColumn( fdi.Field, -1, index );
					FieldSelectorWindow.RemoveField( fdi.Field );
					PrintData( true );
					if (changedOrder != null) {
						changedOrder();
					}
				}
			}
		}

		/// <summary>
		/// Remembers where and in which column a press happened so MouseMove can tell a drag from a
		/// click.
		/// </summary>
		private void netFlexGridSections_MouseDown( object sender, MouseEventArgs e ) {
			MouseClickPos = Control.MousePosition;
			this.netFlexGridSections.PointToClient( MouseClickPos );
			this.ClickedColumn = this.netFlexGridSections.MouseCol;
		}

		/// <summary>
		/// Section drags are allowed only over data rows, field drags only from the selector window
		/// and only over header row 0.
		/// </summary>
		private void netFlexGridSections_DragEnter( object sender, DragEventArgs e ) {
			if (e.Data.GetDataPresent( typeof( DragdropSection ) )) {
				// Row == 0 is the top row that is not allowed for SectdionRows. for FieldRows Row == 0 is the only valid row.
				if (this.netFlexGridSections.MouseRow > 0 && this.netFlexGridSections.MouseRow < this.netFlexGridSections.Rows.Count) {
					e.Effect = DragDropEffects.Move;
				} else {
					e.Effect = DragDropEffects.None;
				}
			} else if (e.Data.GetDataPresent( typeof( FieldDragInfo ) )) {
				FieldDragInfo fdi = (FieldDragInfo)e.Data.GetData( typeof( FieldDragInfo ) );

				if (fdi.FromSelectorWindow) {
					if (this.netFlexGridSections.MouseRow == 0) {
						e.Effect = DragDropEffects.Move;
					} else {
						e.Effect = DragDropEffects.None;
					}
				} else {
					e.Effect = DragDropEffects.None;
				}
			} else {
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Starts a drag once the pointer leaves a box of SystemInformation.DragSize around the
		/// press point: for a DragSize of 4 by 4 the 1 by 1 box grows by 2 on each side to 5 by 5.
		/// From column 0 it drags the current row when the pressed row is a main object; from
		/// another column it drags that column, but only while the field selector window is open.
		/// Any exception ends the attempt silently.
		/// </summary>
		private void netFlexGridSections_MouseMove( object sender, MouseEventArgs e ) {
			try {
				if (e.Button == MouseButtons.Left && MouseClickPos != Point.Empty) {
					Rectangle baseRect = new Rectangle( MouseClickPos, new Size( 1, 1 ) );
					baseRect = Rectangle.Inflate( baseRect, SystemInformation.DragSize.Width / 2, SystemInformation.DragSize.Height / 2 );

					ItemInfoNode iiNode = null;
					if (ClickedColumn == 0) {
						if (!baseRect.Contains( Control.MousePosition )) {
							int row = this.netFlexGridSections.GetRowAtPoint( this.netFlexGridSections.PointToClient( MouseClickPos ) );
							if (row >= 0 && this.netFlexGridSections.Rows[row].UserData != null) {
								iiNode = (ItemInfoNode)this.netFlexGridSections.Rows[row].UserData;
								// Don't allow drags for child sections

								if (iiNode.IsMainObject) {
									DragdropSection ds = new DragdropSection( this.netFlexGridSections.Row );
									this.netFlexGridSections.DoDragDrop( ds, DragDropEffects.Move );
								}
							}
						}
					} else {
						if (FieldSelectorWindow != null && !baseRect.Contains( Control.MousePosition )) {
							FieldDragInfo fdi = new FieldDragInfo();
							fdi.Field = (FieldInfo)this.netFlexGridSections.Cols[ClickedColumn].UserData;
							fdi.FromSelectorWindow = false;
							fdi.FieldIndex = ClickedColumn;
							// FieldDeleted removes this column from the grid when the drag target
							// calls back.
							fdi.Callback = new FieldDragInfo.CallbackDelegate( FieldDeleted );
							this.DoDragDrop( fdi, DragDropEffects.Move );
						}
					}
				}
			} catch { }
		}

		/// <summary>
		/// Dispatches menu and toolbar clicks by the link that raised them.
		/// </summary>
		private void OnCommand( object sender, C1.Win.C1Command.ClickEventArgs e ) {
			if (e.CallerLink == this.c1CommandLinkTest) {
				Test();
			} else if (e.CallerLink == this.c1CommandLinkTestlayout2) {
				Testlayout( PelviNor.DrawingModel.Sections );
			} else if (e.CallerLink == this.clTestLayout3) {
				Testlayout( PelviNor.DrawingModel.Horizons );
			} else if (e.CallerLink == this.clTestLayout4) {
				Testlayout( PelviNor.DrawingModel.Final );
			} else if (e.CallerLink == this.clFieldSelector) {
				// Only one modeless selector is opened; it receives all fields and those placed in
				// columns 1 onward, and its Closed handler saves the layout.
				if (this.FieldSelectorWindow == null) {
					List<FieldInfo> placedFields = new List<FieldInfo>();
					for (int i = 1; i < this.netFlexGridSections.Cols.Count; ++i) {
						placedFields.Add( (FieldInfo)this.netFlexGridSections.Cols[i].UserData );
					}

					this.m_FieldSelectorWindow =
						new FieldSelector( this.AllFields, placedFields, ModelData.Settings );
					this.m_FieldSelectorWindow.Closed += new EventHandler( FieldSelectorWindow_Closed );
					this.m_FieldSelectorWindow.Show();
				}
			} else if (e.CallerLink == this.clFieldSelectorDialog) {
				List<FieldInfo> placedFields = new List<FieldInfo>();
				for (int i = 1; i < this.netFlexGridSections.Cols.Count; ++i) {
					placedFields.Add( (FieldInfo)this.netFlexGridSections.Cols[i].UserData );
				}

				MineSimulator.Dialog_boxes.FieldSelectorDialog fsd =
					new MineSimulator.Dialog_boxes.FieldSelectorDialog( this.AllFields, placedFields );

				// After OK the placed fields are moved to columns 1, 2, 3 and so on in the
				// dialog's order, fields not placed are removed, the layout is saved and the rows
				// are reprinted.
				if (fsd.ShowDialog( this ) == DialogResult.OK) {
					placedFields = fsd.PlacedFields;
					if (placedFields != null && placedFields.Count > 0) {
						FieldInfo fi = null;
						int i = 0;
						for (; i < placedFields.Count; ++i) {
							fi = placedFields[i];
							this.AddColumn( fi, -1, i + 1 );
						}
						for (i = 0; i < fsd.NotPlacedFields.Count; ++i) {
							fi = fsd.NotPlacedFields[i];
							this.RemoveColumn( fi );
						}
						this.SaveSelectedColumns();
					}
					this.PrintData( false );
				}
			}
		}

		/// <summary>
		/// Runs after a node is expanded or collapsed. It copies the new Expanded state to the node
		/// and the list, makes the child rows follow the parent's selection when SelChange had
		/// tagged the node, refits the name column and raises visibleStateChanged with the change
		/// in visible nodes, such as 5 before and 1 after giving -4.
		/// </summary>
		private void netFlexGridSections_AfterCollapse( object sender, RowColEventArgs e ) {
			if (EnableEvents && e.Row >= this.netFlexGridSections.Rows.Fixed) {
				ItemInfoNode iiNode =
					(ItemInfoNode)this.netFlexGridSections.Rows[e.Row].UserData;
				int oldTotalVisible = iiNode.TotalVisibleNodes;
				iiNode.Expanded = this.netFlexGridSections.Rows[e.Row].Node.Expanded;
				visibleItemsLists.ExpandChanged( iiNode, -1, iiNode.Expanded );

				// A non-null UserData on the node is the tag set by SelChange; it is cleared here
				// after one use.
				bool tmpBool = false;
				if (iiNode.UserData != null) {
					tmpBool = true;
				}
				iiNode.UserData = null;
				// Ensure selection if preselection done.
				if (tmpBool) {
					tmpBool = this.netFlexGridSections.Rows[e.Row].Node.Row.Selected;
					foreach (Node childNode in this.netFlexGridSections.Rows[e.Row].Node.Nodes) {
						childNode.Row.Selected = tmpBool;
					}
				}
				this.netFlexGridSections.AutoSizeCol( 0 );

				if (visibleStateChanged != null) {
					visibleStateChanged( iiNode, iiNode.TotalVisibleNodes - oldTotalVisible );
				}
			}
		}

		/// <summary>
		/// Sets LoadComplete first so PrintData is allowed to run.
		/// </summary>
		private void PlanningPart_Load( object sender, EventArgs e ) {
			try {
				LoadComplete = true;
				PrintData( true );
			} catch (Exception a) {
				MainForm._logger.ErrorFormat( "Error in section list load event:{0}. Stack trace:{1}", a.Message, a.StackTrace );
			}
		}

		/// <summary>
		/// A double click on a data row, when editing is allowed, makes that row current; if the
		/// pointer is inside the name column and the row is a main object, the properties callback
		/// is called with that one section.
		/// </summary>
		private void netFlexGridSections_DoubleClick( object sender, EventArgs e ) {
			if (this.netFlexGridSections.MouseRow > 0 && lockType != LockTypeEnum.NoChanges) {
				int row = this.netFlexGridSections.MouseRow;
				if (this.netFlexGridSections.Row != row) {
					this.netFlexGridSections.Row = row;
				}

				if (this.netFlexGridSections.PointToClient( Control.MousePosition ).X <= this.netFlexGridSections.Cols[0].WidthDisplay) {
					ItemInfoNode iiNode =
						(ItemInfoNode)this.netFlexGridSections.Rows[row].UserData;
					if (iiNode.IsMainObject) {
						SectionData sec = (SectionData)iiNode.Data.GetGraphicObject();
						List<SectionData> secList = new List<SectionData>();
						secList.Add( sec );
						ShowPropertiesCallback( secList );
					}
				}
			}
		}

		/// <summary>
		/// Decides which cells may be edited. Rows without a node and the root row never are;
		/// Activity only on child rows whose parent has an activity cycle, and then the combo is
		/// filled with that section's activities; meters done at start only on child rows; priority
		/// and attributes on any row; every other field only on main objects.
		/// </summary>
		private void netFlexGridSections_BeforeEdit( object sender, RowColEventArgs e ) {
			ItemInfoNode iiNode = ((ItemInfoNode)this.netFlexGridSections.Rows[e.Row].UserData);
			if (iiNode == null || iiNode.Data.ItemType == ItemInfo.ItemTypeEnum.Root) {
				e.Cancel = true;
				return;
			}
			SectionData sec = null;
			FieldInfo fi = null;
			if (this.netFlexGridSections.Cols[e.Col].UserData != null) {
				fi = (FieldInfo)this.netFlexGridSections.Cols[e.Col].UserData;
			}
			switch (fi.FieldType) {
				case FieldTypeEnum.Activity:
					sec = (SectionData)iiNode.Data.GetGraphicObject();
					if (!iiNode.IsMainObject) {
						// Must have a activity cycle to be able to set an activity
						if (((SectionData)sec.Parent).ActivityCycle != null) {
							// Keys are the positions 0, 1, 2 and so on of the activities in the
							// cycle, so the chosen value is an index.
							CurrentActivityHashtable.Clear();
							ActivityCycle tmpActCycles = sec.ActivityCycleWithModifications;
							for (int i = 0; i < tmpActCycles.Count; ++i) {
								CurrentActivityHashtable.Add( i, tmpActCycles[i].ActivityName );
							}
							this.netFlexGridSections.SetCellStyle( e.Row, e.Col, cs_list );
						} else {
							e.Cancel = true;
						}
					} else {
						e.Cancel = true;
					}
					break;
				case FieldTypeEnum.MetersDoneAtStart:
					if (iiNode.IsMainObject) {
						e.Cancel = true;
					}
					break;
				case FieldTypeEnum.UserPrio:
				case FieldTypeEnum.Attribute:
					break;

				default:
					if (!iiNode.IsMainObject) {
						e.Cancel = true;
					}
					break;
			}
		}

		/// <summary>
		/// Writes an edited cell back into the section. Several fields apply to all selected rows
		/// when the edited row is one of them, others to the edited row only. Parse failures either
		/// put the old display back or are swallowed, and the dirty callback is called after every
		/// edit while it is enabled.
		/// </summary>
		private void netFlexGridSections_AfterEdit( object sender, RowColEventArgs e ) {
			ItemInfoNode iiNode =
				((ItemInfoNode)this.netFlexGridSections.Rows[e.Row].UserData);
			SectionData sec = (SectionData)iiNode.Data.GetGraphicObject();

			FieldInfo fi = (FieldInfo)this.netFlexGridSections.Cols[e.Col].UserData;
			List<ItemInfoNode> selectionList = this.Selection;
			switch (fi.FieldType) {
				case FieldTypeEnum.Activity:
					// The combo gives the activity index. A positive index creates StartInfo if
					// needed, index 0 is written only into an existing StartInfo; the combo style
					// is then removed and the activity name shown, as PrintItemInfo would.
					int actIndex = Convert.ToInt32( this.netFlexGridSections[e.Row, e.Col] );
					ActivityCycle tmpActCycle = ((SectionData)sec.Parent).ActivityCycleWithModifications;
					if (actIndex > 0) {
						if (sec.StartInfo == null) {
							sec.StartInfo = new StartState();
						}
						sec.StartInfo.ActivityIndex = actIndex;
					} else if (sec.StartInfo != null) {
						sec.StartInfo.ActivityIndex = actIndex;
					}
					CellStyle cs = null;
					this.netFlexGridSections.SetCellStyle( e.Row, e.Col, cs );
					this.netFlexGridSections[e.Row, e.Col] = tmpActCycle[actIndex].ActivityName;
					break;
				case FieldTypeEnum.StartDate:
					try {
						// An emptied cell turns the start date off; a value that cannot be read as
						// a date puts the section's current display back.
						if (this.netFlexGridSections[e.Row, e.Col] == null) {
							sec.UseStartdate = false;
						} else {
							DateTime tmpDate = Convert.ToDateTime( this.netFlexGridSections[e.Row, e.Col] );
							sec.StartDate = tmpDate;
							sec.UseStartdate = true;
						}
					} catch {
						// Ensure that only the chosen screen start date is presented.
						if (sec.UseStartdate) {
							this.netFlexGridSections[e.Row, e.Col] = sec.StartDate.ToShortDateString();
						} else {
							this.netFlexGridSections[e.Row, e.Col] = null;
						}
					}
					break;
				case FieldTypeEnum.EndDate:
					try {
						bool bFix = false;
						DateTime tmpDate = DateTime.Now;
						// An empty cell turns the end date off; any other value sets and fixes the
						// date.
						if (this.netFlexGridSections[e.Row, e.Col] != null) {
							tmpDate = Convert.ToDateTime( this.netFlexGridSections[e.Row, e.Col] );
							bFix = true;
						}

						// If changes are to be made on more than one entry do it.
						if (!selectionList.Contains( iiNode )) {
							// No multi selection.
							if (iiNode.Data.ItemType == ItemInfo.ItemTypeEnum.Section) {
								// Use end date must be set before enddate...
								// the internal changed method will check
								// to see if startdate and enddate are consistent
								sec.UseEnddate = bFix;
								if (bFix) {
									sec.EndDate = tmpDate;
								}
								if (iiNode.IsMainObject) {
									// Main objects are reprinted in full.
									this.PrintData( false );
								}
							}
						} else {
							//  Selection model
							int index = 0;
							// Every selected section gets the same end date setting and its row is
							// reprinted.
							for (int i = 0; i < selectionList.Count; ++i) {
								if (selectionList[i].Data.ItemType == ItemInfo.ItemTypeEnum.Section) {
									sec = (SectionData)selectionList[i].Data.GetGraphicObject();
									sec.UseEnddate = bFix;
									if (bFix) {
										sec.EndDate = tmpDate;
									}
									index = FindRow( selectionList[i] );
									PrintItemInfo( selectionList[i], this.netFlexGridSections.Rows[index],
										this.netFlexGridSections.Rows[index].Node.Level );
								}
							}
						}
					} catch { }
					break;
				case FieldTypeEnum.MetersDoneAtStart:
					try {
						// Converted from the display unit to meters.
						sec.MetersDoneAtStart = this.ModelData.Settings.Convert2MetersFromSmallDistance( Convert.ToDouble( this.netFlexGridSections[e.Row, e.Col] ) );
						if (sec.MetersDoneAtStart > 0) {
							// Can't be longer than section or down to length 0.
							if (sec.MetersDoneAtStart > sec.Length + sec.ProductionDistanceDiff || (sec.Length + sec.ProductionDistanceDiff - sec.MetersDoneAtStart) < 1) {
								// Values over the full length, or leaving under 1 meter, are set
								// to the full length: with length 50 and no difference, 49.5
								// leaves 0.5 and becomes 50.
								sec.MetersDoneAtStart = sec.Length + sec.ProductionDistanceDiff;

								this.netFlexGridSections[e.Row, e.Col] = this.ModelData.Settings.Convert2SmallDistanceFromMeters( sec.MetersDoneAtStart );
							}
						}
					} catch {
						// Restore old value
						this.netFlexGridSections[e.Row, e.Col] = this.ModelData.Settings.Convert2SmallDistanceFromMeters( sec.MetersDoneAtStart );
					}
					break;
				case FieldTypeEnum.UserPrio:
					try {
						int tmpInt = Convert.ToInt32( this.netFlexGridSections[e.Row, e.Col] );
						// A row outside the selection changes only itself; a selected row applies
						// the priority to every selected section and reprints their child rows
						// too.
						if (!selectionList.Contains( iiNode )) {
							sec.UserPrio = tmpInt;
							if (iiNode.IsMainObject) {
								PrintData( false );
							}
						} else {
							// Multi selection.
							int index = 0;
							for (int i = 0; i < selectionList.Count; ++i) {
								if (selectionList[i].Data.ItemType == ItemInfo.ItemTypeEnum.Section) {
									sec = (SectionData)selectionList[i].Data.GetGraphicObject();
									sec.UserPrio = tmpInt;
									index = FindRow( selectionList[i] );
									PrintItemInfo( selectionList[i], this.netFlexGridSections.Rows[index],
										this.netFlexGridSections.Rows[index].Node.Level );
									if (selectionList[i].IsMainObject) {
										index = 0;
										for (int j = 0; j < selectionList[i].Children.Count; ++j) {
											sec = (SectionData)selectionList[i].Data.GetGraphicObject();
											sec.UserPrio = tmpInt;
											if (index != -1) {
												index = FindRow( ((ItemInfoNode)selectionList[i].Children[j]) );
												if (index >= 0) {
													// Do this to update the priority settings of the children
													PrintItemInfo( ((ItemInfoNode)selectionList[i].Children[j]),
														this.netFlexGridSections.Rows[index], this.netFlexGridSections.Rows[index].Node.Level );
												}
											}
										}
									}
								}
							}
						}
						// The list is asked to resort by priority after any priority change.
						visibleItemsLists.RequestResort( new FieldTypeEnum[1] { FieldTypeEnum.UserPrio }, -1 );
					} catch { }
					break;
				case FieldTypeEnum.DevelopmentSection:
					bool devSec = Convert.ToBoolean( this.netFlexGridSections[e.Row, e.Col] );
					// Development flag, activity cycle, face profile and rock type change only
					// when the edited row is a main object; with a selection that holds it, every
					// selected section gets the value.
					if (selectionList == null || !selectionList.Contains( iiNode )) {
						if (iiNode.IsMainObject) {
							sec.DevelopmentSection = devSec;
							this.PrintData( false );
						}
					} else {
						//  Selection model
						int index = 0;
						for (int i = 0; i < selectionList.Count; ++i) {
							if (iiNode.IsMainObject) {
								sec = (SectionData)selectionList[i].Data.GetGraphicObject();
								sec.DevelopmentSection = devSec;
								index = FindRow( selectionList[i] );
								PrintItemInfo( selectionList[i], this.netFlexGridSections.Rows[index],
									this.netFlexGridSections.Rows[index].Node.Level );
							}
						}
					}
					break;
				case FieldTypeEnum.Area:
					try {
						// Area follows the same single and multiple selection rules as priority,
						// without a resort.
						int tmpInt = Convert.ToInt32( this.netFlexGridSections[e.Row, e.Col] );
						if (!selectionList.Contains( iiNode )) {
							sec.Area = tmpInt;
							if (iiNode.IsMainObject) {
								PrintData( false );
							}
						} else {
							// Multi selection.
							int index = 0;
							for (int i = 0; i < selectionList.Count; ++i) {
								if (selectionList[i].Data.ItemType == ItemInfo.ItemTypeEnum.Section) {
									sec = (SectionData)selectionList[i].Data.GetGraphicObject();
									sec.Area = tmpInt;
									index = FindRow( selectionList[i] );
									PrintItemInfo( selectionList[i], this.netFlexGridSections.Rows[index],
										this.netFlexGridSections.Rows[index].Node.Level );
									if (selectionList[i].IsMainObject) {
										index = 0;
										for (int j = 0; j < selectionList[i].Children.Count; ++j) {
											sec = (SectionData)selectionList[i].Data.GetGraphicObject();
											sec.Area = tmpInt;
											if (index != -1) {
												index = FindRow( ((ItemInfoNode)selectionList[i].Children[j]) );
												if (index >= 0) {
													// Do this to update the area settings of the children
													PrintItemInfo( ((ItemInfoNode)selectionList[i].Children[j]),
														this.netFlexGridSections.Rows[index], this.netFlexGridSections.Rows[index].Node.Level );
												}
											}
										}
									}
								}
							}
						}
					} catch { }
					break;
				case FieldTypeEnum.ActivityCycle:
					Guid actGuid = (Guid)this.netFlexGridSections[e.Row, e.Col];
					ActivityCycle actCycle = null;
					// Guid.Empty, the None entry, clears the cycle by passing null.
					if (!actGuid.Equals( Guid.Empty )) {
						actCycle = ModelDataHolder.DefinedActivityCycles.FindCycle( actGuid );
					}
					if (selectionList == null || !selectionList.Contains( iiNode )) {
						if (iiNode.IsMainObject) {
							sec.SetActivityCycle( ModelData, actCycle );
							this.PrintData( false );
						}
					} else {
						// Multi selection.
						int index = 0;
						for (int i = 0; i < selectionList.Count; ++i) {
							if (iiNode.IsMainObject) {
								sec = (SectionData)selectionList[i].Data.GetGraphicObject();
								sec.SetActivityCycle( ModelData, actCycle );
								index = FindRow( selectionList[i] );
								PrintItemInfo( selectionList[i], this.netFlexGridSections.Rows[index],
									this.netFlexGridSections.Rows[index].Node.Level );
							}
						}
					}
					break;
				case FieldTypeEnum.FaceProfile:
					Guid faceProfGuid = (Guid)this.netFlexGridSections[e.Row, e.Col];
					if (selectionList == null || !selectionList.Contains( iiNode )) {
						if (iiNode.IsMainObject) {
							sec.FaceProfileGuid = faceProfGuid;
							this.PrintData( false );
						}
					} else {
						// Multi selection.
						int index = 0;
						for (int i = 0; i < selectionList.Count; ++i) {
							if (iiNode.IsMainObject) {
								sec = (SectionData)selectionList[i].Data.GetGraphicObject();
								sec.FaceProfileGuid = faceProfGuid;
								index = FindRow( selectionList[i] );
								PrintItemInfo( selectionList[i], this.netFlexGridSections.Rows[index],
									this.netFlexGridSections.Rows[index].Node.Level );
							}
						}
					}
					break;
				case FieldTypeEnum.RockType:
					Guid rockTypeGuid = (Guid)this.netFlexGridSections[e.Row, e.Col];
					if (selectionList == null || !selectionList.Contains( iiNode )) {
						if (iiNode.IsMainObject) {
							sec.RockPropertyGUID = rockTypeGuid;
							this.PrintData( false );
						}
					} else {
						// Multi selection.
						int index = 0;
						for (int i = 0; i < selectionList.Count; ++i) {
							if (iiNode.IsMainObject) {
								sec = (SectionData)selectionList[i].Data.GetGraphicObject();
								sec.RockPropertyGUID = rockTypeGuid;
								index = FindRow( selectionList[i] );
								PrintItemInfo( selectionList[i], this.netFlexGridSections.Rows[index],
									this.netFlexGridSections.Rows[index].Node.Level );
							}
						}
					}
					break;
				case FieldTypeEnum.Attribute:
					try {
						// A rejected attribute value puts the stored value back into the cell.
						sec.SetAttributeValue( fi.FieldTypeID, Convert.ToString( this.netFlexGridSections[e.Row, e.Col] ) );
					} catch {
						this.netFlexGridSections[e.Row, e.Col] = sec.GetAttributeValue( fi.FieldTypeID );
					}
					break;
			}
			// Called directly rather than through the Dirty property, after every branch.
			if (EnableDirtyCallback && DirtyCallback != null) {
				DirtyCallback();
			}
		}

		/// <summary>
		/// Right click, when editing is allowed: on the header it opens the caption menu unless the
		/// selector window is open; on a data row it selects that row alone unless it was already
		/// selected, raising selectionChanged, then opens the section menu. Every mouse up resets
		/// the drag state.
		/// </summary>
		private void netFlexGridSections_MouseUp( object sender, MouseEventArgs e ) {
			if (this.netFlexGridSections.MouseRow >= 0 && e.Button == MouseButtons.Right && lockType != LockTypeEnum.NoChanges) {
				int row = this.netFlexGridSections.MouseRow;
				rightClickRow = row;
				if (row == 0) {
					if (FieldSelectorWindow == null) {
						this.c1ContextMenuCaptions.ShowContextMenu( this, new Point( e.X, e.Y ) );
					}
				} else {
					object userdata = this.netFlexGridSections.Rows[row].UserData;
					if (userdata != null) {
						// Maintain the selection status if more than one entry is selected and
						// the cursor is over one of the selected entries.
						if (!this.netFlexGridSections.Rows.Selected.Contains( this.netFlexGridSections.Rows[row] )) {
							UnselectAll();
							this.netFlexGridSections.Rows[row].Selected = true;

							List<ItemInfoNode> tmpList = this.Selection;
							if (selectionChanged != null) {
								selectionChanged( tmpList );
							}
						}

						c1ContextMenuSections.ShowContextMenu( this, new Point( e.X, e.Y ) );
					}
				}
			}
			LastDropCol = DropCol = -1;
			MouseClickPos = Point.Empty;
		}

		/// <summary>
		/// Both test commands reach the PlanningForm three parents up, so the control must sit at
		/// that depth inside it.
		/// </summary>
		void Test() {
			( (MineSimulator.Forms.PlanningForm)Parent.Parent.Parent ).Test();
		}

		void Testlayout( PelviNor.DrawingModel layoutNr ) {
            ((MineSimulator.Forms.PlanningForm)Parent.Parent.Parent).TestLayout( layoutNr );
		}

		/// <summary>
		/// Draws a red triangle below the header at the right edge of the column under the pointer
		/// while a selector field is dragged over row 0, erasing the previous marker when the
		/// column changes. Leaving row 0 clears the marker and refuses the drop.
		/// </summary>
		private void netFlexGridSections_DragOver( object sender, DragEventArgs e ) {
			if (e.Data.GetDataPresent( typeof( FieldDragInfo ) )) {
				FieldDragInfo fdi = (FieldDragInfo)e.Data.GetData( typeof( FieldDragInfo ) );
				if (fdi.FromSelectorWindow && this.netFlexGridSections.MouseRow == 0) {

					int dropCol = this.netFlexGridSections.MouseCol;
					Graphics g = this.netFlexGridSections.CreateGraphics();
					e.Effect = DragDropEffects.Move;
					DropCol = dropCol;
					if (LastDropCol != DropCol) {
						int x = 0;
						int y = this.netFlexGridSections.Rows[0].Bottom;
						Point sp = this.netFlexGridSections.ScrollPosition;
						if (LastDropCol >= 0) {
							x = this.netFlexGridSections.Cols[LastDropCol].Right + sp.X;
							// A 10 by 20 area around the old marker is repainted to erase it.
							this.netFlexGridSections.Invalidate( new Rectangle( x - 5, y, 10, 20 ), true );
						}
						x = this.netFlexGridSections.Cols[DropCol].Right + sp.X;
						using (Pen pen = new Pen( new SolidBrush( Color.Red ), 2f )) {
							Point[] points = { new Point( x, y ), new Point( x - 3, y + 3 ), new Point( x + 3, y + 3 ) };
							g.DrawPolygon( pen, points );
						}
						LastDropCol = DropCol;
					}
				} else {
					if (LastDropCol >= 0) {
						this.netFlexGridSections.Invalidate( 0, LastDropCol, 1, LastDropCol + 1 );// Invalidates all rows
						this.netFlexGridSections.Refresh();
					}
					LastDropCol = DropCol = -1;
					e.Effect = DragDropEffects.None;
				}
			}
		}

		private void FieldSelectorWindow_Closed( object sender, EventArgs e ) {
			// Store all visible field names in the configuration fille.
			SaveSelectedColumns();
		}

		/// <summary>
		/// Repaints the column of the last marker so it disappears when the drag leaves the grid.
		/// </summary>
		private void netFlexGridSections_DragLeave( object sender, EventArgs e ) {
			if (LastDropCol >= 0) {
				this.netFlexGridSections.Invalidate( 0, LastDropCol, 1, LastDropCol + 1 );// Invalidates all rows
				this.netFlexGridSections.Refresh();
			}
		}

		private void GraphicSection_PredecessorChangedEvent( SectionData sec, int newPredecessorID ) {
			if (this.netFlexGridSections.Cols.Contains( "Predecessor" )) {
				int changed = FindRow( sec.ID );
				if (changed >= 0) {
					PrintItemInfo( (ItemInfoNode)this.netFlexGridSections.Rows[changed].UserData,
						this.netFlexGridSections.Rows[changed], this.netFlexGridSections.Rows[changed].Node.Level );
				}
			}
		}

		private void netFlexGridSections_AfterScroll( object sender, RangeEventArgs e ) {
			if (scrolled != null) {
				scrolled( -this.netFlexGridSections.ScrollPosition.Y );
			}
		}

		private void netFlexGridSections_GridChanged( object sender, GridChangedEventArgs e ) {
			if (gridResized != null && EnableResizeEvent) {
				gridResized(); // Send event if it exists
			}
		}

		/// <summary>
		/// Child rows are dropped from the selection, so only main sections reach the properties
		/// callback; nothing happens when none remain.
		/// </summary>
		private void cProperties_Click( object sender, C1.Win.C1Command.ClickEventArgs e ) {
			if (SelectionCount > 0) {
				List<ItemInfoNode> selection = new List<ItemInfoNode>();
				selection = this.Selection;
				int i = 0;
				for (; i < selection.Count; ++i) {
					if (!selection[i].IsMainObject) {
						// i-- keeps the index on the item that moved into the removed place.
						selection.RemoveAt( i-- );
					}
				}
				if (selection.Count > 0) {
					List<SectionData> secList = new List<SectionData>();
					for (i = 0; i < selection.Count; ++i) {
						secList.Add( (SectionData)selection[i].Data.GetGraphicObject() );
					}
					ShowPropertiesCallback( secList );
				}
			}
		}

		/// <summary>
		/// After a unit change the values are reprinted in the new unit and each caption is read
		/// again from its FieldInfo.
		/// </summary>
		private void GlobalSettings_AfterUnitSystemChangedEvent() {
			if (visibleItemsLists != null) {
				PrintData( false );
				FieldInfo fi = null;
				for (int i = 1; i < this.netFlexGridSections.Cols.Count; ++i) {
					fi = (FieldInfo)this.netFlexGridSections.Cols[i].UserData;
					this.netFlexGridSections.Cols[i].Caption = fi.DisplayName;
				}
			}
		}

		/// <summary>
		/// Flips the direction of each selected section item and repaints the drawing; other item
		/// types are dropped from the selection first.
		/// </summary>
		private void cChangeDirection_Click( object sender, C1.Win.C1Command.ClickEventArgs e ) {
			if (SelectionCount > 0) {
				List<ItemInfoNode> selection = new List<ItemInfoNode>();
				selection = this.Selection;
				int i = 0;
				for (; i < selection.Count; ++i) {
					if (selection[i].Data.ItemType != ItemInfo.ItemTypeEnum.Section) {
						selection.RemoveAt( i-- );
					}
				}
				if (selection.Count > 0) {
					SectionData sec = null;
					for (i = 0; i < selection.Count; ++i) {
						sec = (SectionData)selection[i].Data.GetGraphicObject();
						sec.ReverseDirection( !sec.IsReversed() );
					}
					//Refresh scene
					if (LayoutManager != null) {
						LayoutManager.RepaintAll();
					}
				}
			}
		}

		/// <summary>
		/// Sets every selected section to the opposite of the command's Checked state, which
		/// c1ContextMenuSections_Popup fills from the selection.
		/// </summary>
		private void cSetOneDirection_Click( object sender, C1.Win.C1Command.ClickEventArgs e ) {
			if (SelectionCount > 0) {
				List<ItemInfoNode> selection = new List<ItemInfoNode>();
				selection = this.Selection;
				int i = 0;
				for (; i < selection.Count; ++i) {
					if (selection[i].Data.ItemType != ItemInfo.ItemTypeEnum.Section) {
						selection.RemoveAt( i-- );
					}
				}
				if (selection.Count > 0) {
					SectionData sec = null;
					bool oneDirection = cSetOneDirection.Checked;
					for (i = 0; i < selection.Count; ++i) {
						sec = (SectionData)selection[i].Data.GetGraphicObject();
						sec.SetDirection( !oneDirection );
					}
					//Refresh scene
					if (LayoutManager != null) {
						LayoutManager.RepaintAll();
					}
				}
			}
		}

		/// <summary>
		/// The first selected section decides the new state for all, so a mixed selection becomes
		/// uniform: if the first is visible, all become hidden. Each section's Visible is then
		/// recomputed by the model.
		/// </summary>
		private void cVisible_Click( object sender, C1.Win.C1Command.ClickEventArgs e ) {
			if (SelectionCount > 0) {
				List<ItemInfoNode> selection = new List<ItemInfoNode>();
				selection = this.Selection;
				int i = 0;
				for (; i < selection.Count; ++i) {
					if (selection[i].Data.ItemType != ItemInfo.ItemTypeEnum.Section) {
						selection.RemoveAt( i-- );
					}
				}
				if (selection.Count > 0) {
					bool visible = ((SectionData)selection[0].Data.GetGraphicObject()).VisibleByUser;
					SectionData sec = null;
					// Change the visibility.
					for (i = 0; i < selection.Count; ++i) {
						sec = (SectionData)selection[i].Data.GetGraphicObject();
						sec.VisibleByUser = !visible;
						sec.Visible = ModelData.GetVisibility( sec );
					}
					//Refresh scene
					if (LayoutManager != null) {
						LayoutManager.RepaintAll();
					}
				}
			}
		}


		/// <summary>
		/// Sets the check marks of the visibility and one-direction items from the selected
		/// sections; with several, the last one decides.
		/// </summary>
		private void c1ContextMenuSections_Popup( object sender, EventArgs e ) {
			if (SelectionCount > 0) {
				List<ItemInfoNode> selection = new List<ItemInfoNode>();
				selection = this.Selection;
				// Set current state.
				int i = 0;
				SectionData sec = null;
				for (; i < selection.Count; ++i) {
					if (selection[i].Data.ItemType != ItemInfo.ItemTypeEnum.Section) {
						selection.RemoveAt( i-- );
					} else {
						sec = (SectionData)selection[i].Data.GetGraphicObject();
						cVisible.Checked = sec.VisibleByUser;
						cSetOneDirection.Checked = sec.IsDirected();
					}
				}
			}
		}

		/// <summary>
		/// Hides everything in the layout, then makes visible each selected item with a non-empty
		/// ID and repaints.
		/// </summary>
		private void cHideAllButThis_Click( object sender, C1.Win.C1Command.ClickEventArgs e ) {
			if (SelectionCount > 0) {
				ModelData.Layout.SetAllVisible( false, ModelData );
				List<ItemInfoNode> selection = new List<ItemInfoNode>();
				selection = this.Selection;
				SectionData sec = null;
				for (int i = 0; i < selection.Count; ++i) {
					if (selection[i].Data.ItemID != Guid.Empty) {
						sec = (SectionData)selection[i].Data.GetGraphicObject();
						sec.VisibleByUser = true;
						sec.Visible = ModelData.GetVisibility( sec );
					}
				}
				if (LayoutManager != null) {
					//Refresh scene
					LayoutManager.RepaintAll();
				}
			}
		}

		/// <summary>
		/// Runs after a header sort: the clicked column's field becomes SortField, the list for it
		/// is sorted if not already sorted, the visible list is rebuilt in the chosen direction,
		/// all rows are reprinted and changedOrder is raised. The sorted list stays locked until
		/// ReleaseSortedList at the end.
		/// </summary>
		private void netFlexGridSections_AfterSort( object sender, SortColEventArgs e ) {
			EnableEvents = false;
			FieldInfo fi = (FieldInfo)this.netFlexGridSections.Cols[e.Col].UserData;
			SortField = fi.FieldType;
			PlanningItemInfo planList = visibleItemsLists.GetAndLockSortedList( SortField, -1 );
			bool ascending = false;
			if (e.Order == SortFlags.Ascending) {
				ascending = true;
			}
			if (planList == null || !planList.Sorted) {
				visibleItemsLists.Sort( fi.FieldType, -1, ascending );
			}
			visibleItemsLists.CreateCurrentVisibleList( SortField, -1, ascending );
			PrintData( true );

			EnableEvents = true;
			if (changedOrder != null) {
				changedOrder();
			}
			visibleItemsLists.ReleaseSortedList( SortField );
		}

		/// <summary>
		/// Guid.Empty is added first so None is always offered.
		/// </summary>
		private void DataStorage_ActivityCycleListChangedEvent( ActivityCycleList activityCycleList ) {
			ActivityCycleTable.Clear();
			ActivityCycleTable.Add( Guid.Empty, "None" );
			// Only development (normal) activity cycles are offered. They are read from the static defined list,
			// not from the argument.
			List<ActivityCycle> tmpActList = ModelDataHolder.DefinedActivityCycles.FindCycles( ActivityCycle.ActivityListTypeEnum.Development );
			if (tmpActList != null) {
				for (int i = 0; i < tmpActList.Count; ++i) {
					ActivityCycleTable.Add( tmpActList[i].GUID, tmpActList[i].Name );
				}
			}
		}

		/// <summary>
		/// Fills the face profile lookup. With a model that has an active profile list, only
		/// profiles found there and marked active are listed; otherwise every profile in the
		/// argument is listed. Guid.Empty maps to None.
		/// </summary>
		private void DataStorage_FaceProfileListChangedEvent( FaceProfileList list ) {
			FaceProfileHashtable.Clear();
			FaceProfileHashtable.Add( Guid.Empty, "None" );
			FaceProfile fp = null;
			bool fetch = false;
			for (int i = 0; i < list.Count; ++i) {
				// If the faceprofilelist is not empty and this is a mine simulator try
				// to fetch the faceprofile model to see if it's activated.
				// It the faceprofile is not available all profiles are fetched.
				if (ModelData != null && ModelData.ActiveFaceProfiles != null) {
					fp = ModelData.ActiveFaceProfiles.FindProfile( list[i].GUID );
					if (fp != null && fp.Active) {
						fetch = true;
					} else {
						fetch = false;
					}
				} else {
					fetch = true;
				}
				if (fetch) {
					FaceProfileHashtable.Add( list[i].GUID, list[i].Name );
				}
			}
		}

		/// <summary>
		/// Runs before expand or collapse. When the node is collapsed, so about to expand, and the
		/// row below is the empty placeholder, real child rows are inserted at level 2 and the
		/// placeholder removed: for a node at row 4 with 3 children, rows go in at 6, 7 and 8, then
		/// row 5 is removed so the children end at 5 to 7.
		/// </summary>
		private void netFlexGridSections_BeforeCollapse( object sender, RowColEventArgs e ) {
			if (EnableEvents && e.Row >= this.netFlexGridSections.Rows.Fixed) {
				ItemInfoNode iiNode =
					(ItemInfoNode)this.netFlexGridSections.Rows[e.Row].UserData;
				if (iiNode != null) {
					ItemInfoNode childNode =
						(ItemInfoNode)this.netFlexGridSections.Rows[e.Row + 1].UserData;
					if (!iiNode.Expanded) {
						// Insert child elements
						if (childNode == null) {
							Row row = null;
							for (int i = 0; i < iiNode.Children.Count; ++i) {
								row = this.netFlexGridSections.Rows.InsertNode( e.Row + 2 + i, 2 ).Row;
								PrintItemInfo( (ItemInfoNode)iiNode.Children[i], row, 2 );
							}
							this.netFlexGridSections.Rows.RemoveRange( e.Row + 1, 1 );
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds attribute columns after the attribute definitions change: removes every
		/// attribute column, swaps the old attribute fields in AllFields for new ones, then adds
		/// back each removed column whose GUID still exists, near the end with width 100. Columns
		/// of deleted attributes are not added back, and exceptions are swallowed.
		/// </summary>
		private void ModelDataHolder_DefinedAttributesChangedEvent( AttributeList list ) {
			try {

				// Find all fileds that are defined as attributes.
				int i = this.netFlexGridSections.Cols.Fixed;
				FieldInfo fi = null;
				List<FieldInfo> placedFields = new List<FieldInfo>();
				while (i < this.netFlexGridSections.Cols.Count) {
					fi = (FieldInfo)this.netFlexGridSections.Cols[i].UserData;

					// Is this a attribute field.
					if (fi.FieldType == FieldTypeEnum.Attribute) {
						RemoveColumn( fi );
						placedFields.Add( fi );
						// RemoveColumn shifts the next column into place i, so the index is held
						// back one.
						--i;
					}
					++i;
				}

				if (AttributeFields != null) {
					for (i = 0; i < AttributeFields.Count; ++i) {
						this.AllFields.Remove( AttributeFields[i] );
					}
				}

				FillAttributeFieldsList();
				if (AttributeFields != null) {
					AllFields.AddRange( AttributeFields );

					for (i = 0; i < placedFields.Count; ++i) {
						fi = AttributeFields.Find(
							delegate( FieldInfo f ) { return f.FieldType == FieldTypeEnum.Attribute && f.FieldTypeID.Equals( placedFields[i].FieldTypeID ); } );
						if (fi != null) {
							// Cols.Count - 1 inserts the column before the current last column.
							AddColumn( fi, 100, this.netFlexGridSections.Cols.Count - 1 );
						}
					}
				}
				PrintData( false );
			} catch { }
		}

		/// <summary>
		/// Works on the row of the last right click, not the selection; the root row is skipped and
		/// the zoom command is sent to the layout manager.
		/// </summary>
		private void OnZoomTo( object sender, C1.Win.C1Command.ClickEventArgs e ) {
			if (SelectionCount > 0 && this.netFlexGridSections.Rows[rightClickRow].UserData != null) {
				ItemInfoNode iiNode = (ItemInfoNode)this.netFlexGridSections.Rows[rightClickRow].UserData;
				if (iiNode.Data.ItemType != ItemInfo.ItemTypeEnum.Root) {
					SectionData sec = (SectionData)iiNode.Data.GetGraphicObject();
					LayoutManager.TriggerEvent( PelviNor.CommandsAndStates.ZoomTo );
				}
			}
		}

		/// <summary>
		/// Shows the error text in a message box when copying fails.
		/// </summary>
		private void OnCopyDataWithHeaders( object sender, C1.Win.C1Command.ClickEventArgs e ) {
			String extracted;

			if ( !CopyWithHeaders( out extracted ) ) {
				MessageBox.Show( "Copy unsuccessful. Message:" + extracted, "Copy", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// In list-box selection mode, node rows of disabled items get the Disabled style, and the
		/// current cell gets the Highlight back colour.
		/// </summary>
		private void netFlexGridSections_OwnerDrawCell( object sender, OwnerDrawCellEventArgs e ) {
			NETFlexGrid.NETFlexGrid netFlexGrid = (NETFlexGrid.NETFlexGrid)sender;

			if( netFlexGrid.SelectionMode == SelectionModeEnum.ListBox
				&& netFlexGrid.Rows[ e.Row ].IsNode ) {
				ItemInfoNode iiNode = (ItemInfoNode)netFlexGrid.Rows[ e.Row ].UserData;
				if( iiNode.Data.Disabled ) {
					e.Style = netFlexGrid.Styles[ "Disabled" ];
				} else if( e.Row == netFlexGrid.Row && e.Col == netFlexGrid.Col ) {
					e.Style.BackColor = netFlexGrid.Styles[ "Highlight" ].BackColor;
				}
			}
		}

		/// <summary>
		/// The snapshot is taken only while events are on, so programmatic changes leave it alone.
		/// </summary>
		private void netFlexGridSections_BeforeRowColChange( object sender, RangeEventArgs e ) {
			if( EnableEvents ) {
				selectedRows = netFlexGridSections.Rows.Selected;
			}
		}

		/// <summary>
		/// Handles a user selection change with events off meanwhile, so selections made here do
		/// not re-enter it. A plain click on a row of the previous selection, at the same level as
		/// its first row, puts that selection back; Shift tags collapsed main objects strictly
		/// inside the range so AfterCollapse selects their children later. An expanded current node
		/// passes its selection to its child rows, a collapsed one is tagged, then selectionChanged
		/// is raised and a single selected node is remembered as firstSelectedEntry.
		/// </summary>
		private void netFlexGridSections_SelChange( object sender, EventArgs e ) {
			if( EnableEvents ) {
				EnableEvents = false;
				NETFlexGrid.NETFlexGrid netFlexGrid = (NETFlexGrid.NETFlexGrid)sender;
				if( netFlexGrid.Row >= 0 ) {
					// Equality means Control or Shift alone; with both held neither flag is set
					// and the plain-click branch runs.
					bool ctrlModifier = Control.ModifierKeys == Keys.Control;
					bool shiftModifier = Control.ModifierKeys == Keys.Shift;

					if( !ctrlModifier && !shiftModifier ) {
						EnableEvents = false;

						// Maintain multiple selection
						if( netFlexGridSections.Row >= 0 && selectedRows != null
							&& selectedRows.Contains( netFlexGridSections.Rows[ netFlexGridSections.Row ] )
							&& netFlexGridSections.Rows[ netFlexGridSections.Row ].Node.Level == selectedRows[ 0 ].Node.Level ) {
							for( int i = 0; i < selectedRows.Count; ++i ) {
								selectedRows[ i ].Selected = true;
							}
						}
					} else if( shiftModifier ) {
						CellRange selection = netFlexGrid.Selection;
						selection.Normalize();

						// Ends are excluded: a range from row 3 to 7 tags rows 4 to 6.
						for( int i = selection.r1 + 1; i < selection.r2; ++i ) {
							// Preselected item
							if( netFlexGrid.Rows[ i ].UserData != null ) {
								// If the row is collapsed
								if( !netFlexGrid.Rows[ i ].Node.Expanded ) {
									if( ( (ItemInfoNode)netFlexGrid.Rows[ i ].UserData ).IsMainObject ) {
										( (ItemInfoNode)netFlexGrid.Rows[ i ].UserData ).UserData = 1;
									}
								}
							}
						}
					}

					Node node = netFlexGrid.Rows[ netFlexGrid.Row ].Node;
					bool newVal = node.Row.Selected;

					if( node.Expanded ) {
						for( int i = 0; i < node.Children; ++i ) {
							node.Nodes[ i ].Row.Selected = newVal;
						}
					} else {
						// For the moment only one tag is supported.
						( (ItemInfoNode)node.Row.UserData ).UserData = 1;
					}

					// Update the drawing window.
					if( selectionChanged != null ) {
						selectionChanged( Selection );
					}
				}
				EnableEvents = true;

				if( netFlexGridSections.Rows.Selected.Count == 1 ) {
					// This is used for multiple selection.
					firstSelectedEntry = Selection[0];
				}
			}
		}

		/// <summary>
		/// Copies every visible data row with headers and without the tree column to the clipboard.
		/// The copy and selection modes are switched for the copy and then set back, group
		/// separators are removed so 1,234 pastes as 1234 where the comma is the separator, and
		/// true is returned when no error text was set.
		/// </summary>
		public bool CopyWithHeaders( out String error ) {
			error = "";
			String clip = null;
			try {
				ClipboardCopyModeEnum tmp = netFlexGridSections.ClipboardCopyMode;
				SelectionModeEnum tmpMode = netFlexGridSections.SelectionMode;

				netFlexGridSections.ClipboardCopyMode = ClipboardCopyModeEnum.IncludeHeadersNoTree;
				netFlexGridSections.SelectionMode = SelectionModeEnum.ListBox;

				// Select all rows
				for( Int32 i = netFlexGridSections.Rows.Fixed; i < netFlexGridSections.Rows.Count; ++i ) {
					if( netFlexGridSections.Rows[ i ].IsVisible ) {
						netFlexGridSections.Rows[ i ].Selected = true;
					}
				}

				// Copy data
				clip = netFlexGridSections.Clip;

				clip = clip.Replace( System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, "" );

				Clipboard.SetText( clip );
				netFlexGridSections.ClipboardCopyMode = tmp;
				netFlexGridSections.SelectionMode = tmpMode;
			} catch ( Exception e ) {
				error = String.Format( "Copy error:{0}.\nText size:{1}", e.Message, ( ( clip == null ) ? 0 : clip.Length ) );
			}

			return( ( error == String.Empty ) ? true : false );
		}

		/// <summary>
		/// Refills the rock type lookup: None for Guid.Empty, then each profile. The Interlocked
		/// swap lets only one call refill at a time; a call that arrives during a refill returns
		/// without refilling.
		/// </summary>
		void ModelDataHolder_RockProfileListChangedEvent( RockProfileList list ) {
			// Stop the system from performing this operation again until this operation is completed.
			if( Interlocked.Exchange( ref lockGlobal, 1 ) == 0 ) {
				RockPropertyList.Clear();
				RockPropertyList.Add( Guid.Empty, "None" );
				for( int i = 0; i < list.Count; ++i ) {
					RockPropertyList.Add( list[ i ].GUID, list[ i ].Name );
				}
				Interlocked.Exchange( ref lockGlobal, 0 );
			}
		}

		/// <summary>
		/// Creates the command holder, both context menus, a hidden toolbar and the grid, and wires
		/// the grid's events to the handlers in this class; Init adds more command handlers
		/// afterwards. The grid starts with one row, the header, uses list-box selection and owner
		/// drawing, which is what OwnerDrawCell relies on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanningPart));
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.cNewGroup = new C1.Win.C1Command.C1Command();
			this.cUngroup = new C1.Win.C1Command.C1Command();
			this.c1Command1 = new C1.Win.C1Command.C1Command();
			this.c1ContextMenuCaptions = new C1.Win.C1Command.C1ContextMenu();
			this.clFieldSelector = new C1.Win.C1Command.C1CommandLink();
			this.cFieldSelector = new C1.Win.C1Command.C1Command();
			this.clFieldSelectorDialog = new C1.Win.C1Command.C1CommandLink();
			this.cFieldSelectorDialog = new C1.Win.C1Command.C1Command();
			this.cTestlayout2 = new C1.Win.C1Command.C1Command();
			this.cTestLayout3 = new C1.Win.C1Command.C1Command();
			this.c1ContextMenuSections = new C1.Win.C1Command.C1ContextMenu();
			this.clProperties = new C1.Win.C1Command.C1CommandLink();
			this.cProperties = new C1.Win.C1Command.C1Command();
			this.clChangeDirection = new C1.Win.C1Command.C1CommandLink();
			this.cChangeDirection = new C1.Win.C1Command.C1Command();
			this.clSetOneDirection = new C1.Win.C1Command.C1CommandLink();
			this.cSetOneDirection = new C1.Win.C1Command.C1Command();
			this.clVisible = new C1.Win.C1Command.C1CommandLink();
			this.cVisible = new C1.Win.C1Command.C1Command();
			this.clHideAllButThis = new C1.Win.C1Command.C1CommandLink();
			this.cHideAllButThis = new C1.Win.C1Command.C1Command();
			this.c1CommandLinkZoomTo = new C1.Win.C1Command.C1CommandLink();
			this.cCommandZoomTo = new C1.Win.C1Command.C1Command();
			this.c1CommandLinkCopyWithHeaders = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandCopyWithHeaders = new C1.Win.C1Command.C1Command();
			this.cTest4 = new C1.Win.C1Command.C1Command();
			this.cResetLength = new C1.Win.C1Command.C1Command();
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
			this.netFlexGridSections = new NETFlexGrid.NETFlexGrid();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).BeginInit();
			this.c1CommandDock1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridSections)).BeginInit();
			this.SuspendLayout();
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.cNewGroup);
			this.c1CommandHolder1.Commands.Add(this.cUngroup);
			this.c1CommandHolder1.Commands.Add(this.c1Command1);
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuCaptions);
			this.c1CommandHolder1.Commands.Add(this.cFieldSelector);
			this.c1CommandHolder1.Commands.Add(this.cFieldSelectorDialog);
			this.c1CommandHolder1.Commands.Add(this.cTestlayout2);
			this.c1CommandHolder1.Commands.Add(this.cTestLayout3);
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuSections);
			this.c1CommandHolder1.Commands.Add(this.cProperties);
			this.c1CommandHolder1.Commands.Add(this.cTest4);
			this.c1CommandHolder1.Commands.Add(this.cChangeDirection);
			this.c1CommandHolder1.Commands.Add(this.cSetOneDirection);
			this.c1CommandHolder1.Commands.Add(this.cVisible);
			this.c1CommandHolder1.Commands.Add(this.cResetLength);
			this.c1CommandHolder1.Commands.Add(this.cHideAllButThis);
			this.c1CommandHolder1.Commands.Add(this.cCommandZoomTo);
			this.c1CommandHolder1.Commands.Add(this.c1CommandCopyWithHeaders);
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
			// c1Command1
			// 
			this.c1Command1.Name = "c1Command1";
			this.c1Command1.ShortcutText = "";
			this.c1Command1.Text = "Test";
			this.c1Command1.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
			// 
			// c1ContextMenuCaptions
			// 
			this.c1ContextMenuCaptions.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.clFieldSelector,
            this.clFieldSelectorDialog});
			this.c1ContextMenuCaptions.Name = "c1ContextMenuCaptions";
			this.c1ContextMenuCaptions.ShortcutText = "";
			this.c1ContextMenuCaptions.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Blue;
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
			// cTestlayout2
			// 
			this.cTestlayout2.Name = "cTestlayout2";
			this.cTestlayout2.ShortcutText = "";
			this.cTestlayout2.Text = "Testlayout 2";
			this.cTestlayout2.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
			// 
			// cTestLayout3
			// 
			this.cTestLayout3.Name = "cTestLayout3";
			this.cTestLayout3.ShortcutText = "";
			this.cTestLayout3.Text = "Testlayout 3";
			this.cTestLayout3.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
			// 
			// c1ContextMenuSections
			// 
			this.c1ContextMenuSections.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.clProperties,
            this.clChangeDirection,
            this.clSetOneDirection,
            this.clVisible,
            this.clHideAllButThis,
            this.c1CommandLinkZoomTo,
            this.c1CommandLinkCopyWithHeaders});
			this.c1ContextMenuSections.Name = "c1ContextMenuSections";
			this.c1ContextMenuSections.ShortcutText = "";
			this.c1ContextMenuSections.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Blue;
			this.c1ContextMenuSections.Popup += new System.EventHandler(this.c1ContextMenuSections_Popup);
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
			// clChangeDirection
			// 
			this.clChangeDirection.Command = this.cChangeDirection;
			this.clChangeDirection.SortOrder = 1;
			this.clChangeDirection.Text = "Change direction";
			// 
			// cChangeDirection
			// 
			this.cChangeDirection.Name = "cChangeDirection";
			this.cChangeDirection.ShortcutText = "";
			// 
			// clSetOneDirection
			// 
			this.clSetOneDirection.Command = this.cSetOneDirection;
			this.clSetOneDirection.SortOrder = 2;
			this.clSetOneDirection.Text = "One directional";
			// 
			// cSetOneDirection
			// 
			this.cSetOneDirection.Name = "cSetOneDirection";
			this.cSetOneDirection.ShortcutText = "";
			// 
			// clVisible
			// 
			this.clVisible.Command = this.cVisible;
			this.clVisible.SortOrder = 3;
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
			this.clHideAllButThis.SortOrder = 4;
			this.clHideAllButThis.Text = "Hide all except this";
			// 
			// cHideAllButThis
			// 
			this.cHideAllButThis.Name = "cHideAllButThis";
			this.cHideAllButThis.ShortcutText = "";
			this.cHideAllButThis.Text = "Hide all except this";
			// 
			// c1CommandLinkZoomTo
			// 
			this.c1CommandLinkZoomTo.Command = this.cCommandZoomTo;
			this.c1CommandLinkZoomTo.SortOrder = 5;
			// 
			// cCommandZoomTo
			// 
			this.cCommandZoomTo.Name = "cCommandZoomTo";
			this.cCommandZoomTo.ShortcutText = "";
			this.cCommandZoomTo.Text = "Zoom to";
			this.cCommandZoomTo.Click += new C1.Win.C1Command.ClickEventHandler(this.OnZoomTo);
			// 
			// c1CommandLinkCopyWithHeaders
			// 
			this.c1CommandLinkCopyWithHeaders.Command = this.c1CommandCopyWithHeaders;
			this.c1CommandLinkCopyWithHeaders.SortOrder = 6;
			// 
			// c1CommandCopyWithHeaders
			// 
			this.c1CommandCopyWithHeaders.Name = "c1CommandCopyWithHeaders";
			this.c1CommandCopyWithHeaders.ShortcutText = "";
			this.c1CommandCopyWithHeaders.Text = "Copy all with headers";
			this.c1CommandCopyWithHeaders.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCopyDataWithHeaders);
			// 
			// cTest4
			// 
			this.cTest4.Name = "cTest4";
			this.cTest4.ShortcutText = "";
			this.cTest4.Text = "Test 4";
			this.cTest4.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
			// 
			// cResetLength
			// 
			this.cResetLength.Name = "cResetLength";
			this.cResetLength.ShortcutText = "";
			this.cResetLength.Text = "Reset length";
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
			this.c1ToolBar1.CustomizeOptions = C1.Win.C1Command.CustomizeOptionsFlags.AllowVertical;
			this.c1ToolBar1.Location = new System.Drawing.Point(0, 0);
			this.c1ToolBar1.Name = "c1ToolBar1";
			this.c1ToolBar1.Size = new System.Drawing.Size(149, 24);
			this.c1ToolBar1.Text = "c1ToolBar1";
			this.c1ToolBar1.Visible = false;
			this.c1ToolBar1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Blue;
			// 
			// clNewGroup
			// 
			this.clNewGroup.Command = this.cNewGroup;
			this.clNewGroup.Text = "New group";
			// 
			// clUngroup
			// 
			this.clUngroup.Command = this.cUngroup;
			// 
			// c1CommandLinkTest
			// 
			this.c1CommandLinkTest.Command = this.c1Command1;
			// 
			// c1CommandLinkTestlayout2
			// 
			this.c1CommandLinkTestlayout2.Command = this.cTestlayout2;
			// 
			// clTestLayout3
			// 
			this.clTestLayout3.Command = this.cTestLayout3;
			// 
			// clTestLayout4
			// 
			this.clTestLayout4.Command = this.cTest4;
			// 
			// imageListIcons
			// 
			this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
			this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIcons.Images.SetKeyName(0, "");
			// 
			// netFlexGridSections
			// 
			this.netFlexGridSections.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridSections.AutoAdjustSize = false;
			this.netFlexGridSections.AutoClipboard = true;
			this.netFlexGridSections.ColumnInfo = resources.GetString("netFlexGridSections.ColumnInfo");
			this.netFlexGridSections.Dock = System.Windows.Forms.DockStyle.Fill;
			this.netFlexGridSections.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.netFlexGridSections.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Manual;
			this.netFlexGridSections.EnableContextMenu = false;
			this.netFlexGridSections.ExtendLastCol = true;
			this.netFlexGridSections.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netFlexGridSections.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridSections.Location = new System.Drawing.Point(0, 24);
			this.netFlexGridSections.Name = "netFlexGridSections";
			this.netFlexGridSections.Rows.Count = 1;
			this.netFlexGridSections.Rows.DefaultSize = 19;
			this.netFlexGridSections.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.netFlexGridSections.Size = new System.Drawing.Size(336, 424);
			this.netFlexGridSections.StyleInfo = resources.GetString("netFlexGridSections.StyleInfo");
			this.netFlexGridSections.TabIndex = 10;
			this.netFlexGridSections.Tree.Column = 0;
			this.netFlexGridSections.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Lines;
			this.netFlexGridSections.GridChanged += new C1.Win.C1FlexGrid.GridChangedEventHandler(this.netFlexGridSections_GridChanged);
			this.netFlexGridSections.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.netFlexGridSections_AfterSort);
			this.netFlexGridSections.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridSections_AfterScroll);
			this.netFlexGridSections.BeforeRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridSections_BeforeRowColChange);
			this.netFlexGridSections.SelChange += new System.EventHandler(this.netFlexGridSections_SelChange);
			this.netFlexGridSections.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridSections_BeforeEdit);
			this.netFlexGridSections.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridSections_AfterEdit);
			this.netFlexGridSections.BeforeCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridSections_BeforeCollapse);
			this.netFlexGridSections.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridSections_OwnerDrawCell);
			this.netFlexGridSections.BeforeFilter += new System.ComponentModel.CancelEventHandler(this.netFlexGridSections_BeforeFilter);
			this.netFlexGridSections.AfterFilter += new System.EventHandler(this.netFlexGridSections_AfterFilter);
			this.netFlexGridSections.DragDrop += new System.Windows.Forms.DragEventHandler(this.netFlexGridSections_DragDrop);
			this.netFlexGridSections.DragEnter += new System.Windows.Forms.DragEventHandler(this.netFlexGridSections_DragEnter);
			this.netFlexGridSections.DragOver += new System.Windows.Forms.DragEventHandler(this.netFlexGridSections_DragOver);
			this.netFlexGridSections.DragLeave += new System.EventHandler(this.netFlexGridSections_DragLeave);
			this.netFlexGridSections.DoubleClick += new System.EventHandler(this.netFlexGridSections_DoubleClick);
			this.netFlexGridSections.MouseDown += new System.Windows.Forms.MouseEventHandler(this.netFlexGridSections_MouseDown);
			this.netFlexGridSections.MouseMove += new System.Windows.Forms.MouseEventHandler(this.netFlexGridSections_MouseMove);
			this.netFlexGridSections.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridSections_MouseUp);
			// 
			// PlanningPart
			// 
			this.Controls.Add(this.netFlexGridSections);
			this.Controls.Add(this.c1CommandDock1);
			this.Name = "PlanningPart";
			this.Size = new System.Drawing.Size(336, 448);
			this.Load += new System.EventHandler(this.PlanningPart_Load);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).EndInit();
			this.c1CommandDock1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridSections)).EndInit();
			this.ResumeLayout(false);

		}

		private void netFlexGridSections_BeforeFilter( object sender, System.ComponentModel.CancelEventArgs e ) {
		}

		private void netFlexGridSections_AfterFilter( object sender, EventArgs e ) {
		}
		#endregion
	}
}
