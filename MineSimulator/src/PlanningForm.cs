/*
 * Hosts the planning screen: a layout editor (DesignControl) docked beside list panels of sections
 * and objects, with selections, additions, removals and edits kept in step between them. The
 * constructor sets ModelData, runs Init to build the editor and its default object templates, then
 * loads data. PlanningForm_Load docks and wires the editor through Initialize3DControl, then calls
 * PrintData. Editor events update SectionInfoList, VisibleItemsList and the lists; list selections
 * are pushed back into the editor under the MeSendingEvent guard. The left tabs choose which list
 * sits beside the editor, and property dialogs are built per section or location type.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using PelviNor;
using SimData=SimDataStorage.DataStorage;
using Microsoft.Win32;
using BaseClasses = SyvoLia.Baseclasses;

using SyvoLia.Baseclasses;
using SimDataStorage;
using SyvoLia.Core;
using SyvoLia.Core.Settings;
using MiningLog.Classes;
using ExtendedPanel;
using MineSimulator.Half_3D_view;
using MineSimulator.Property_boxes;
using CodeSupport;
using Transport;
using DriveDevelopment;

namespace MineSimulator
{
	/// <summary>
	/// Summary description for PlanningForm.
	/// </summary>
	public partial class PlanningForm : SubScreenBase
	{

		#region Properties, constants and variables
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1ToolBar c1ToolBar2;
		private C1.Win.C1Command.C1Command cShowTransportDestination;
		private Dotnetrix.Controls.TabPageEX tabPagePlanningLocations;
		private C1.Win.C1Command.C1CommandLink clShowTransportDestinatioons;
		/// <summary>
		/// Each PROP_ constant is a slot in LastSelectedTab, so every property dialog type
		/// remembers its own last open tab. All values lie from 0 to 13, inside the array's 16
		/// slots.
		/// </summary>
		private const int PROP_SECTION = 0;
		private const int PROP_VCR = 1;
		private const int PROP_LOADINGBAY = 2;
		private const int PROP_SILO = 3;
		private const int PROP_CONVEYOR = 4;
		private const int PROP_RECIPIENT = 5;
		private const int PROP_PRODEASY = 6;
		private const int PROP_PRODPLAN = 7;
		private const int PROP_TTP = 8;
		private const int PROP_BACKFILLREC = 9;
		private const int PROP_BACKFILLPLANT = 10;
        private const int PROP_CEMENTSTATION = 11;
        private const int PROP_WORKSHOP = 12;
        private const int PROP_MEETINGPOINT = 13;

        /// <summary>
        /// Fraction of extendedPanel1's width given to planningPart2. PlanningForm_Resize applies
        /// it and splitter1_SplitterMoved recomputes and stores it. Init overwrites it with the
        /// stored value when one can be read. Example: 0.30 on a 792 pixel panel gives a list 237
        /// pixels wide.
        /// </summary>
        private double PlanningPercent = 0.30;
        /// <summary>
        /// Read from and written to the settings store under "GANTPercentage". No calculation in
        /// this file changes it from its default or the loaded value.
        /// </summary>
        private double GantPercent = 0.30;

        /// <summary>
        /// Indexed as i*2 + j, where i is the LTInfo row and j the column, for indexes 0 to 3. The
        /// order matches the legend in MarkDestination: row 0 holds the ore destinations (orange,
        /// yellow) and row 1 the waste destinations (blue, sky blue).
        /// </summary>
        private Color[] DestinationColours = new Color[] { Color.Orange, 
                                                           Color.Yellow, 
                                                           Color.Blue, 
                                                           Color.SkyBlue, 
                                                         };

        /// <summary>
        /// Root of the section tree shown by planningPart2, with item ID -1. SetLayout fills it
        /// with one child per section, each holding its segments. DeveloperGUI_SectionAdded and
        /// RemoveObject keep it current. VisibleItemsList reads it because it is appended under
        /// FieldTypeEnum.Nodes.
        /// </summary>
        public ItemInfoNode SectionInfoList = new ItemInfoNode(new ItemInfo(-1, "All sections", 0));

        /// <summary>
        /// Filtered and sorted item list shared with planningPart2 and each PlanningPartObjects2.
        /// It is first taken from the constructor argument and assigned again in
        /// Initialize3DControl when that argument is not null.
        /// </summary>
        private PlanningItemInfoList VisibleItemsList;
		/// <summary>
		/// Object list panel, created only when the tab at index 2 is first selected. Until then it
		/// is null, and handlers that touch it check for that.
		/// </summary>
		private PlanningPartObjects PlanningObjects;
		/// <summary>
		/// One PlanningPartObjects2 per location type that has its own tab. CreateTabForObjectType
		/// creates it, and only for LocationEnum.VCR.
		/// </summary>
		private List<PlanningPartObjects2> PlanningObjectsList;

		/// <summary>
		/// Chooses how the Delete key acts: on selected sections from planningPart2, or on selected
		/// objects from PlanningObjects. It is set to Objects only in the branch that also creates
		/// PlanningObjects, so Objects mode never finds that panel null.
		/// </summary>
		private ShowEnum ShowMode;

		// Controls
		private C1.Win.C1Command.C1ToolBar tools;
		/// <summary>
		/// The layout editor. Init creates it and Initialize3DControl docks it. Almost every
		/// handler here calls it, so it must exist before any event or key reaches the form.
		/// </summary>
		private Extensions.DeveloperGUI DesignControl;
		private ExtendedPanel.ExtendedPanel extendedPanelPlanning;
		private C1.Win.C1Command.C1CommandDock c1CommandDockBottom;
        private System.Windows.Forms.Panel panelMode;
        private PlanningPart planningPart2;
        private System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Set while this form pushes a selection into DesignControl. Selection handlers that check
		/// it skip their work while it is true, so a selection made in a list is not echoed back
		/// into the lists by the editor's own selection events.
		/// </summary>
		private bool MeSendingEvent = false;
		/// <summary>
		/// Last active tab of each property dialog, indexed by the PROP_ constants.
		/// ShowObjectProperties and ShowSectionProperties read it before showing the dialog and
		/// write it back afterwards.
		/// </summary>
		private PropertyTabTypeEnum[] LastSelectedTab = new PropertyTabTypeEnum[16];
		// Flag to prevent unnecessary updating of controls when loaded.
		private bool[] TabInitialized = new bool[(int)ShowEnum.ObjectsTest + 1] { true, true, false };

		/// <summary>
		/// Set of LocationEnum values already seen in the layout, used as keys with a dummy true
		/// value. It stops CreateTabForObjectType from building a second tab for the same type.
		/// SetLayout clears it before rescanning.
		/// </summary>
		private Hashtable LocationTypesInLayout = new Hashtable();
		private int CurrentItemType = -1; // Used in Design mode. -1 = All
		/// <summary>
		/// Tab index in effect after the last run of tabControlDesignMode_SelectedIndexChanged,
		/// stored at the end of that handler.
		/// </summary>
		private int TabSelectedIndex;
		#endregion

		private Dotnetrix.Controls.TabControlEX tabControlDesignMode;
		private Dotnetrix.Controls.TabPageEX tabPagePlanning;
		private Dotnetrix.Controls.TabPageEX tabPageDesign;
		public enum MenuType : int
		{
			File = 0,
			Visualization = 1,
		}
		/// <summary>
		/// Used as bit flags in SelectionInfoToShow. TransportDestinations is bit 1.
		/// </summary>
		private enum SelectionInfoEnum : int
		{
			None = 0,
			TransportDestinations = 1,
		}
		/// <summary>
		/// Numeric values also give the size of TabInitialized: ObjectsTest + 1 gives 3 entries.
		/// </summary>
		private enum ShowEnum : int
		{
			Sections = 0,
			Objects = 1,
			ObjectsTest = 2,
		}
		/// <summary>
		/// Bit set toggled by cShowTransportDestination_Click. While the TransportDestinations bit
		/// is set, selecting a development section or a loading bay marks its transport
		/// destinations in the layout.
		/// </summary>
		private int SelectionInfoToShow = (int)SelectionInfoEnum.None;

		/// <summary>
		/// Borderless legend for the destination colours. It is created on the first
		/// MarkDestination call, then only hidden and shown again.
		/// </summary>
		private System.Windows.Forms.Form LegendWindow;
		/// <summary>
		/// Last view settings passed to SetViewSettings. They reach DesignControl only when dd is
		/// true at the time of the call.
		/// </summary>
		private byte[] ViewSettings = null;
		/// <summary>
		/// Attribute the layout is currently coloured by, or null when sections use their own
		/// colours. SetLayout uses it to reapply the colouring after a new layout is loaded.
		/// </summary>
		private SyvoLia.Baseclasses.AttributeDefinition AttributeForColouring;
        private ExtendedPanel.ExtendedPanel extendedPanel1;
        private System.ComponentModel.IContainer components;

		#region Constructors and disposer
		/// <summary>
		/// Builds only the designer controls. Init is not run, so DesignControl stays null and
		/// nothing is loaded.
		/// </summary>
		public PlanningForm() : base(FormTypeEnum.Planning)
		{
			InitializeComponent();

			
		}

		/// <summary>
		/// The order matters: ModelData must be set before Init, because Init hands
		/// ModelData.Layout to the editor. LoadData then calls PrintData, which does nothing unless
		/// dd is already true. The full load therefore happens in PlanningForm_Load once the
		/// controls exist.
		/// </summary>
		public PlanningForm(ModelDataHolder modelData, PlanningItemInfoList visibleItemsLists) : base(FormTypeEnum.Planning)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Init text and captions
			this.ModelData = modelData;
            this.mode = SubScreenModeEnum.TabPage;

			Init();
			this.VisibleItemsList = visibleItemsLists;

			// Tell the sub controls to load data
			LoadData(modelData);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when disposing is true. The base class then
			// disposes itself in both cases.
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

		#region Init
		private void Init()
		{
			helpUrl = "planning.htm";

			// Initialize texts and titles
            this.formName = MineSim.PlanningForm_MainCaption_Text;
            // Colours come from the shared DataStorage instance, so this screen matches the
            // colours chosen for the rest of the application.
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.extendedPanel1.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.planningPart2.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.tabControlDesignMode.BackColor = DataStorage.Instance.FrameBackgroundColor;

			// Create the 3D control
			try
			{
				// If Direct3D cannot start, the user is told to restart and the form is not
				// built: the exception goes on to the caller.
				DesignControl = new Extensions.DeveloperGUI();
			}
			catch(Exception ee)
			{
				MessageBox.Show("Unable to initialise Direct3D renderer: (" + ee.Message + "). Please restart your application.");
				throw;
			}

			// Attach events
            DesignControl.LayoutImportedFromExternalSourceEvent += new Extensions.DeveloperGUI.LayoutImportedFromExternalSourceDelegate(DesignControl_LayoutImportedFromExternalSourceEvent);

			// Set all the default object ids and ranges for each object
			List<MovingObject> defaultObjects = new List<MovingObject>();
			RecipientLocationData recipient = new RecipientLocationData();
			recipient.Source = recipient.Get3DObjectResource();
			recipient.Name = "Crusher";
			defaultObjects.Add(recipient);
			LoadingBayLocationData loadingBay = new LoadingBayLocationData();
			loadingBay.Source = loadingBay.Get3DObjectResource();
			loadingBay.Name = "Loading bay";
			defaultObjects.Add(loadingBay);
			recipient = new RecipientLocationData();
			recipient.DialogString = "Emptying speed (tonne/h):";
			recipient.Source = recipient.Get3DObjectResource();
			recipient.Name = "Transfer pass";
			recipient.MaximumCapacityKilo = 1000;
			recipient.EmptyKiloSpeedPerHour = 500;
			defaultObjects.Add(recipient);
			CementStationData cementStation = new CementStationData();
			cementStation.Source = cementStation.Get3DObjectResource();
			cementStation.Name = "Cement station";
			defaultObjects.Add(cementStation);
			TopTransferPassData topTransPass = new TopTransferPassData();
			topTransPass.Source = topTransPass.Get3DObjectResource();
			topTransPass.Name = "Top transfer pass";
			defaultObjects.Add(topTransPass);
			BackfillPlantLocationData backfillPlant = new BackfillPlantLocationData();
			backfillPlant.Source = backfillPlant.Get3DObjectResource();
			backfillPlant.Name = "Backfill plant";
			defaultObjects.Add(backfillPlant);
			BackfillRecipientLocationData backfillRecipient = new BackfillRecipientLocationData();
			backfillRecipient.Source = backfillRecipient.Get3DObjectResource();
			backfillRecipient.Name = "Backfill recipient";
			defaultObjects.Add(backfillRecipient);
			ProductionLocationData productionLoad = new ProductionLocationData();
			productionLoad.Source = productionLoad.Get3DObjectResource();
			productionLoad.Name = "Production";
			defaultObjects.Add(productionLoad);
			ProductionPlanLocationData productionPlan = new ProductionPlanLocationData();
			productionPlan.Source = productionPlan.Get3DObjectResource();
			productionPlan.Name = "Prod.plan";
			defaultObjects.Add(productionPlan);
			BTPData btp = new BTPData();
			btp.Source = btp.Get3DObjectResource();
			btp.Name = "Chute";
			defaultObjects.Add(btp);

			// The master and secondary production templates are offered only when this feature is
			// enabled. The same feature adds the minerals tab in ShowSectionProperties.
			if(CodeUtil.HasFeature(CodeSupport.Features.UseSlaveLocationOnPlanning))
			{
				MasterLocationData mld = new MasterLocationData();
				mld.Name = "Prod.main";
				defaultObjects.Add(mld);
				SlaveLocationData sld = new SlaveLocationData();
				sld.Name = "Prod.secondary";
				defaultObjects.Add(sld);
			}

			// The silo, conveyor and meeting point templates set no Source, unlike most templates
			// above.
			SiloLocationData silo = new SiloLocationData();
			silo.Name = "Silo";
			defaultObjects.Add(silo);
			ConveyorLocationData conveyor = new ConveyorLocationData();
			conveyor.Name = "Conveyor";
			defaultObjects.Add(conveyor);
			WorkshopData ws = new WorkshopData();
			ws.Source = ws.Get3DObjectResource();
			ws.Name = "Workshop";
			defaultObjects.Add(ws);
			MeetingLocationData ml = new MeetingLocationData();
			ml.Name = "Meeting point";
			defaultObjects.Add(ml);

			// The templates are registered before the layout is assigned, and the section base is
			// set afterwards.
			DesignControl.AddObjects(defaultObjects);
			DesignControl.ModelContent = ModelData.Layout;

			SectionData defSec = new SectionData();
			defSec.Name = "Section";
			DesignControl.SetSectionBase(defSec);

			// Redraws sections with the profile of the undeveloped design when the scene graph
			// defines one.
			if(SceneGraph.SectionUndevelopedDesign != null)
				DesignControl.TriggerEvent(PelviNor.CommandsAndStates.RedrawSections, SceneGraph.SectionUndevelopedDesign.ProfileID);

			// Loads the stored width fractions. A missing entry keeps the 0.30 defaults. A value
			// that cannot be converted stops further reading, because the empty catch swallows the
			// error: if the first value fails to convert, the second is not read either.
			try
			{
				Object percent = Settings.SettingsRepository.Read("PlanningForm", "PlanningPercentage",null);
				if(percent != null)
				PlanningPercent = Convert.ToDouble(percent);
				percent = Settings.SettingsRepository.Read("PlanningForm", "GANTPercentage",null);
				if(percent != null)
				GantPercent = Convert.ToDouble(percent);
			}
			catch
			{
			}
			this.toolTip.SetToolTip(tabControlDesignMode, MineSim.PlanningForm_tabControlDesignMode_Tooltip_Text);
			this.toolTip.SetToolTip(planningPart2, MineSim.PlanningForm_planningPart2_Tooltip_Text);
        }

		/// <summary>
		/// This method initializes panels and so one after at least the PlanningPart2 has been loaded
		/// with data
		/// </summary>
		private void Initialize3DControl(PlanningItemInfoList visibleItemsLists)
		{
			// Called from PlanningForm_Load after Init. The list controls are taken out of the
			// panel and added back after DesignControl, so the editor is first in the collection.
			// WinForms docks controls from the last added to the first, so the Fill editor docks
			// last and takes only the space the other panels leave.
			try
			{
				// Logging is on only when a debug level is set and its Planning bit is present.
				bool debug = MainForm.DebugLevel != DebugLevelEnum.None && ((int)MainForm.DebugLevel & (int)DebugLevelEnum.Planning) != 0;
				if(debug)
					MainForm._logger.Info("Initializing 3D engine in planning tab");
				this.extendedPanelPlanning.Controls.Remove(this.splitter1);
				this.extendedPanelPlanning.Controls.Remove(this.planningPart2);
				this.extendedPanelPlanning.Controls.Remove(this.panelMode);
				this.extendedPanelPlanning.Controls.Remove(this.c1CommandDockBottom);

				DesignControl.Location = new System.Drawing.Point(100, 10);
				DesignControl.Dock = DockStyle.Fill;
				
				DesignControl.SetDisplayMode(Extensions.DeveloperGUI.DisplayLayoutMode.Design2D);

				// Attach events
				DesignControl.BackColor = DataStorage.Instance.FrameBackgroundColor;
				DesignControl.FrameBackColor = DataStorage.Instance.BackgroundColor;
                DesignControl.LogEvent += new Extensions.DeveloperGUI.LogDelegate(DesignControl_LogEvent);
                DesignControl.IntersectionChanged += new Extensions.DeveloperGUI.ShowIntersectionPropertyDelegate(DesignControl_IntersectionChanged);
                DesignControl.GetIntersection += new Extensions.DeveloperGUI.GetIntersectionPropertyDelegate(DesignControl_GetIntersection);
                DesignControl.SectionVisible += new Extensions.DeveloperGUI.VisibleFilterDelegate(DesignControl_SectionVisible);

				if(debug)
					MainForm._logger.Info("Created control and attached events");

				// Get toolbars
				this.c1CommandDockBottom.Controls.Clear();
				C1.Win.C1Command.C1ToolBar [] toolBars = DesignControl.GetToolBar();
				int toolX = 0;
				for(int i = 0; i < toolBars.Length; i++)
				{
					this.tools = toolBars[i];
					tools.VisualStyle = MainForm.VisualStyle;
					switch(tools.Name)
					{
						case "c1ToolBarTop":
							// Skip this toolbar
							break;
						case "c1ToolBarBottom":
							tools.Location = new Point(toolX,0);
							this.c1CommandDockBottom.Controls.Add(tools);
							toolX = toolX + tools.Width + 8;
							break;
						case "c1ToolBarShow":
							tools.Location = new Point(toolX,0);
							toolX = toolX + tools.Width + 8;
							this.c1CommandDockBottom.Controls.Add(tools);
							break;
						case "c1ToolBarShowHide":
							tools.Location = new Point(toolX,0);
							toolX = toolX + tools.Width + 8;
							this.c1CommandDockBottom.Controls.Add(tools);
							break;
						default:
							break;
					}
				}
				if(debug)
					MainForm._logger.Info("Fetched toolbars");

				// Add transport destination
				this.c1ToolBar2.Location = new System.Drawing.Point(toolX, 0);
				this.c1CommandDockBottom.Controls.Add(c1ToolBar2);
				c1ToolBar2.Movable = true;

				this.c1CommandDockBottom.Refresh();

				this.extendedPanelPlanning.Controls.AddRange(new System.Windows.Forms.Control[] { DesignControl, this.splitter1, this.planningPart2, this.c1CommandDockBottom, this.panelMode });

				// The editor stores its own settings under the application's settings path with
				// "Planning" appended.
				DesignControl.RegistryRoot = SettingsRepository.FullRegistryPath + "Planning";
				DesignControl.ShowModelProperties += new Extensions.DeveloperGUI.DisplayDelegate(this.DeveloperGUI_ShowModelProperties);

				// Assign events
				this.planningPart2.SelectionChangedEvent    += new PlanningPart.SelectionChangedDelegate(PlanningPart_SelectionChangedEvent);
                this.planningPart2.VisibleStateChangedEvent += new PlanningPart.VisibleStateChangedDelegate(this.PlanningPart_VisibleStateChangedEvent);
                this.planningPart2.ScrolledEvent            += new PlanningPart.ScrolledDelegate(this.PlanningPart_ScrolledEvent);
                this.planningPart2.ChangedOrderEvent        += new PlanningPart.ChangedOrderDelegate(this.PlanningPart_ChangedOrderEvent);
                this.planningPart2.GridResizedEvent         += new PlanningPart.GridResizedDelegate(this.PlanningPart_GridResizedEvent);
                this.planningPart2.ObjectModifiedEvent      += new PlanningPart.ObjectModifiedDelegate(PlanningPart_ObjectModifiedEvent);
				this.planningPart2.UpdateStatusMessageEvent += new PlanningPart.UpdateStatusMessageDelegate(PlanningPart_UpdateStatusMessageEvent);
                this.DependencyGANTControl.SelectionEvent   += new DependencyGANTControl.SelectionDelegate(DependencyGANTControl_SelectionEvent);

				SetEvents(DesignControl);

				if(debug)
					MainForm._logger.Info("All events attached and 3D control added.");

				// planningPart2 needs the editor as its layout manager and the dirty callback
				// before it receives the item lists and property callback.
				planningPart2.LayoutManager = DesignControl;
				planningPart2.DirtyCallback = new DirtyDelegate(SetDirty);
				// Create infos for sections
				visibleItemsLists.AddObjectList(SectionInfoList, (int)SimDataStorage.FieldTypeEnum.Nodes);
				planningPart2.VisibleItemsLists = visibleItemsLists;
				planningPart2.ShowPropertiesCallback = new PlanningPart.ShowPropertiesDelegate(ShowSectionProperties);
				this.DependencyGANTControl.ScrolledEvent += new DependencyGANTControl.ScrolledDelegate(DependencyGANTControl_ScrolledEvent);

				if(debug)
					MainForm._logger.Info("Start to get visible items");
				if(visibleItemsLists != null)
				{
					this.VisibleItemsList = visibleItemsLists;
				}
				// Runs the resize and tab handlers once by hand, so the panel layout matches the
				// initially selected tab without waiting for a user action.
				PlanningPart_GridResizedEvent();

				tabControlDesignMode_SelectedIndexChanged(null, null);
			}
				// Not so good, but Crashes in .Net-applications gets swallowed,
				// probably earlier in this control, but for now.... it catches crashes from the designer
			catch(System.Exception ee)
			{
				Console.WriteLine(ee.Message);
			}

			// Runs whether or not the block above failed. With this feature enabled the editor
			// becomes view only: deleting, drawing, placing objects, importing and sectioning are
			// all switched off.
			if(CodeUtil.HasFeature(Features.SiloForParallelConveyorsImprecise))
			{
				DesignControl.EnableDelete = false;
				DesignControl.EnableDrawing = false;
				DesignControl.EnableObjects = false;
				DesignControl.EnableImport = false;
				DesignControl.EnableSectioning = false;
			}
		}
		#endregion Init

        /// <summary>
        /// Editor callback asking whether a vertex has its own intersection settings. It returns
        /// true only when the layout holds an entry for vertexID and that entry differs from
        /// DefaultIntersection. Otherwise it returns false, including when the dictionary is empty.
        /// </summary>
        private bool DesignControl_GetIntersection(int vertexID)
        {
            IntersectionProperty iprop = null;
            LayoutData tmpLayout = ModelData.Layout;

            if (tmpLayout.IntersectionProperties.Count > 0          &&
                tmpLayout.IntersectionProperties.ContainsKey(vertexID))
            {
                iprop = tmpLayout.IntersectionProperties[vertexID];

                return iprop != tmpLayout.DefaultIntersection;
            }
            return false;
        }

        /// <summary>
        /// Opens the intersection dialog on the properties of the selected vertices. Only on OK are
        /// the edited items written back to the layout and the editor repainted; a cancel leaves
        /// the layout unchanged.
        /// </summary>
        private void DesignControl_IntersectionChanged(List<int> iList)
        {
            LayoutData tmpLayout = ModelData.Layout;
            List<IntersectionProperty> itemList = tmpLayout.GetSelectedIntersections(iList);
            MineSimulator.Forms.IntersectionForm iFrm = new MineSimulator.Forms.IntersectionForm(itemList);

            if (iFrm.ShowDialog(this) == DialogResult.OK)
            {
                tmpLayout.SetSelectedIntersections(iList, itemList);
                DesignControl.RepaintAll();
            }
        }

        /// <summary>
        /// Forwards editor log entries to the application log. A null message becomes an empty
        /// string before it is written.
        /// </summary>
        private void DesignControl_LogEvent(System.Diagnostics.EventLogEntryType type, String message, System.Exception e)
        {
            if (message == null)
                message = String.Empty;
            SimData.WriteApplicationLog(message, type, 3000, 00, null, e);
        }

        /// <summary>
        /// Relays status text from planningPart2 to the host's status bar, when one is attached.
        /// </summary>
        private void PlanningPart_UpdateStatusMessageEvent(UpdateEnum what, string text)
        {
			if(this.UpdateStatusBar != null)
				this.UpdateStatusBar(what, text);
        }

		public void test(SceneEvent scene)
		{
		}

		#region Load and Save data
		/// <summary>
		/// When the form already has model data, the old subscriptions are dropped before
		/// base.LoadData replaces it and new ones are made. SubscribeEvents and UnSubscribeEvents
		/// have empty bodies here. The section base is rebuilt from the new model's settings, so
		/// new sections pick up those settings.
		/// </summary>
		public override void LoadData(ModelDataHolder modelData)
		{
			// unsubscribe if new data are available
			if(this.ModelData != null)
			{
				UnSubscribeEvents();
			}
			base.LoadData(modelData);

			// (re)subscribe
			SubscribeEvents();

			SectionData defSec = new SectionData(modelData.Settings);
			DesignControl.SetSectionBase(defSec);

			PrintData();
		}

		#endregion

		/// <summary>
		/// Returns the editor's File or Visualization menu link. It returns null before
		/// DesignControl exists and for any other menu type.
		/// </summary>
		public C1.Win.C1Command.C1CommandLink GetMenus(MenuType menuType)
		{
			if(this.DesignControl != null)
			{
				switch(menuType)
				{
					case MenuType.File:
						return DesignControl.GetMenu(MenuBar.File);
					case MenuType.Visualization:
						return DesignControl.GetMenu(MenuBar.Visualization);
				};
			}
			return null;
		}

		/// <summary>
		/// Returns the editor's serialized view state, which PrintData can later restore from
		/// ModelData.UserData.
		/// </summary>
		public byte[] GetViewSettings()
		{
			return DesignControl.GetViewSettings();
		}

		/// <summary>
		/// Errors while applying the settings are logged and not rethrown, so a bad settings blob
		/// does not stop the load.
		/// </summary>
		public void SetViewSettings(byte[] data)
		{
			try
			{
				ViewSettings = data;
				if(ViewSettings != null && dd == true)
				{
					DesignControl.SetViewSettings(ViewSettings);
				}
			}
			catch(Exception e)
			{
				MainForm._logger.ErrorFormat("Error in set view settings:{0}",e.Message);
			}
		}
		#region Events and event handling
		/// <summary>
		/// The base handler runs first. Then the focused control's parent chain is walked; if it
		/// reaches planningPart2, focus is inside that list and the key goes to it first. Keys
		/// still unhandled are mapped to editor commands below.
		/// </summary>
		public override void KeyDownPressed(KeyEventArgs e)
		{
			base.KeyDownPressed (e);
			Control keyControl = MainForm.GetFocusedControl();
			while(keyControl != null && keyControl != planningPart2)
			{
				keyControl = keyControl.Parent;
			}
			if(!e.Handled && keyControl == planningPart2)
				planningPart2.KeyDownPressed(e);
			// Not all keys are handled in PlanningPart
			if(!e.Handled)
			{
				switch(e.KeyCode)
				{
					case  Keys.Delete:
						// Deleting does nothing while the editor's delete is disabled, for example
						// under the SiloForParallelConveyorsImprecise feature.
						if(DesignControl.EnableDelete == false)
							break;
						switch(ShowMode)
						{
							case  ShowEnum.Sections:
								List<SectionData> Secs = planningPart2.SelectedObjects;
								if(Secs != null && Secs.Count > 0)
								{
									// The confirmation defaults to the second button, No. The list
									// selection is cleared before the sections are removed, and
									// the sections are copied into an ArrayList because
									// RemoveSections takes one.
									if(MessageBox.Show(String.Format("Do you want to delete all selected sections?!"), "Delete sections", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2) == DialogResult.Yes)
									{
										planningPart2.UnselectAll();
										ArrayList secArrList = new ArrayList();

										for(int i = 0; i < Secs.Count; i++)
										{
											secArrList.Add(Secs[i]);
										}
										DesignControl.RemoveSections(secArrList);
									}
								}
								e.Handled = true;
								break;
							case ShowEnum.Objects:
								LocationData[] locs = PlanningObjects.SelectedObjects;
								if(locs != null && locs.Length > 0)
								{
									if(MessageBox.Show(String.Format("Do you want to delete all selected objects?!"), "Delete objects", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2) == DialogResult.Yes)
									{
										// The selection is cleared first. The objects are then
										// removed one at a time and the editor repainted once at
										// the end.
										PlanningObjects.UnselectAll();

										for(int i = 0; i < locs.Length; i++)
										{
											DesignControl.RemoveObject(locs[i]);
										}
										DesignControl.RepaintAll();
									}
									
								}
								e.Handled = true;
							break;
						}
						break;
					case  Keys.D:
						if(e.Control)		// Delete all images
						{
							if(MessageBox.Show("Do you want to remove all images from the drawing? This will not affect the layout itself.", "Delete images", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							{
								// Ctrl+D removes images. Index 0 is removed once for each image
								// counted at the start, so each pass removes the current first
								// image and the loop stops after the original count. Without Ctrl,
								// D starts drawing an image instead.
								ArrayList imgsToRemove = ModelData.Layout.GetImages();
								for(int i = 0; i < imgsToRemove.Count; i++)
									ModelData.Layout.RemoveImageAt(0);
							}
						}
						else
						{
							DesignControl.RunCommand(Instruction.DrawImage);
						}
						e.Handled = true;
						break;
					case  Keys.F:
						DesignControl.RunCommand(Instruction.DrawSection);
						e.Handled = true;
						break;
					// Ctrl+Alt+H looks through each section's segments and removes the first one
					// shorter than 0.01, at most one per section per key press. Example: segments
					// of length 5, 0.004 and 0.002 lose only the 0.004 segment on this press.
					// VisibleByUser is then set to whether that section lost a segment, and
					// Visible is recomputed from the model.
					case Keys.H:
						if(e.Control && e.Alt)
						{
							// Remove very short segments from the sections
							List<SectionData> sections = ModelData.Layout.GetSectionList();
							double minSegmentLength = 0.01;
							bool segmentRemoved = true;
							for(int i = 0; i < sections.Count; i++)
							{
								segmentRemoved = false;
								ArrayList segments = sections[i].GetSegments();
								for(int j = 0; j < segments.Count; j++)
								{
									if(((SectionData)segments[j]).Length < minSegmentLength)
									{
										segmentRemoved = true;
										ArrayList toRemove = new ArrayList();
										toRemove.Add(segments[j]);
										DesignControl.RemoveSections(toRemove);
										break;
									}
								}
								sections[i].VisibleByUser = segmentRemoved;
								sections[i].Visible = ModelData.GetVisibility(sections[i]);
							}
						}
						break;
					case  Keys.P:
						DesignControl.RunCommand(Instruction.ShowProperties);
						e.Handled = true;
						break;
					case Keys.R:
						if(!e.Control && !e.Alt)
						{
							DesignControl.RunCommand(Instruction.AddIntersectionSection);
							e.Handled = true;
						}
						else if(e.Control && e.Alt)
						{
							// Remove registry entries for this screen
							SettingsRepository.Remove("PlanningForm", "PlanningPercentage");
							SettingsRepository.Remove("PlanningForm", "GANTPercentage");
						}
						break;
					case Keys.S:
						DesignControl.RunCommand(Instruction.Select);
						e.Handled = true;
						break;
					case  Keys.T:
						DesignControl.RunCommand(Instruction.SplitSection);
						e.Handled = true;
						break;
					case  Keys.Z:
						DesignControl.RunCommand(Instruction.AlterCamber);
						e.Handled = true;
						break;
					case Keys.A: // Select all
						if(e.Control)
						{
							planningPart2.SelectAll();
							e.Handled = true;
						}
						break;
					// Ctrl+L opens the Layers tool in a top-most window. The tool must first
					// report DataAvailable for GetToolData before GetTool is asked for its
					// control. Closing the window cancels the tool through toolWindows_FormClosed.
					case Keys.L:
						if(e.Control)
						{
							// Display tool window
							ManageToolInfo manageTool = null;
							manageTool = DesignControl.ManageTool(ManageToolInfo.DefinedTools.Layers, ManageToolInfo.Action.GetToolData);
							if(manageTool.Result == ManageToolInfo.ToolStatus.DataAvailable)
							{
								manageTool = DesignControl.ManageTool(ManageToolInfo.DefinedTools.Layers, ManageToolInfo.Action.GetTool);
								if(manageTool.Result == ManageToolInfo.ToolStatus.Ready)
								{
									MainForm.ToolWindow = CreateToolWindow(manageTool.ToolControl);
									MainForm.ToolWindow.Show();
								}
							}
							e.Handled = true;
						}
						break;
					case Keys.Subtract:
					case Keys.OemMinus:
						// Zoom out needs no modifier keys. Zoom in below accepts any modifiers.
						if(e.Modifiers == 0)
						{
							// Zoom out
							DesignControl.RunCommand(Instruction.ZoomOut);
							e.Handled = true;
						}
						break;
					case Keys.Add:
					case Keys.Oemplus:
						// Zoom in
						DesignControl.RunCommand(Instruction.ZoomIn);
						e.Handled = true;
						break;
					case Keys.W:
						// Export view (bmp)
						DesignControl.RunCommand(Instruction.ExportView);
						e.Handled = true;
						break;
					case Keys.Y:
						if(e.Control)
						{
							e.Handled = true;
							DesignControl.TriggerEvent(CommandsAndStates.OpenUrl);
						}
						break;
					// Ctrl+Alt+F11 recolours every segment. Development sections get the second
					// colour and all others the first. The colours are RGBA floats, so the first
					// is a translucent dark green. A development segment whose MetersDoneAtStart
					// is below its ProductionDistance also gets a SectionAppearance state starting
					// at that distance, built with a false flag when the segment is directed and
					// reversed.
					case Keys.F11:
						if(e.Control && e.Alt && this.ModelData.Layout != null)
						{
							Extensions.DevManager manager = DesignControl.GetManager();
							DesignControl.ShowSegmentStates			= true;
							DesignControl.DrawUsingSectionColour= false;
							manager.SetDefaultSectionProfile(SectionProfileTypeEnum.ProductionBackfill, 2);
							List<SectionData> secList = ModelData.Layout.GetSectionList();
							List<SectionData> segList = null;
							SectionData sec = null;
							List<float[]> colors = new List<float[]>();
							colors.Add(new float[]{0.1f, 0.2f, 0.1f, 0.5f});
							colors.Add(new float[]{0f, 0f, 1, 1});
							if(secList == null)
								break;
							SceneGraph.SectionDevelopedDesign.ProfileID = 2;
							SectionAppearance appearance = null;
							int nr = 0;
							for(int i = 0; i < secList.Count; i++)
							{
								segList = secList[i].GetSegmentList();
								for(int j = 0; j < segList.Count; j++)
								{
									sec = segList[j];
									sec.ClearState();
									if(((SectionData)sec.Parent).DevelopmentSection == true)
									{
										if(sec.MetersDoneAtStart < sec.ProductionDistance)
										{
											if(((DevelopmentSection)sec).IsDirected() && ((DevelopmentSection)sec).IsReversed())
												appearance = new SectionAppearance(2, sec.MetersDoneAtStart, false);
											else
												appearance = new SectionAppearance(2, sec.MetersDoneAtStart);
											sec.AddState(appearance);
										}
										nr = 1;
									}else
										nr = 0;
									sec.SetColour(colors[nr]);
								}
							}
						}
						break;
					// These keys are named but do no work here. They leave e.Handled false, the
					// same as keys the switch does not list.
					case Keys.E:
					case Keys.G:
					case Keys.M:
					case Keys.N:
					case Keys.O:
					case Keys.Q:
					case Keys.U:
					case Keys.V:
					case Keys.X:
					case Keys.Oemcomma:
					case Keys.Separator:
						break;
				}// switch
			}
		}
		#endregion Events and event handling

		#region Database functions

		/// <summary>
		/// Saves in three steps: the base class, then planningPart2's data, then the editor's dirty
		/// flag is cleared so the Dirty property reports clean until the next change.
		/// </summary>
		public override void SaveData()
		{
			base.SaveData();

			this.planningPart2.SaveData();
			DesignControl.Dirty = false;
		}
		#endregion

		/// <summary>
		/// Redraws planningPart2's rows from current data without a full reload.
		/// </summary>
		public void UpdateData()
		{
				planningPart2.PrintData(false);
		}
		#region Interface

		/// <summary>
		/// Any lock other than None turns off editing in the editor but keeps its property view
		/// enabled. The lock is passed on to every list panel that exists at the time. Panels
		/// created later copy LockType when they are built.
		/// </summary>
		public override void LockInterface(LockTypeEnum lockType)
		{
			this.LockType = lockType;
			switch(lockType)
			{
				case LockTypeEnum.None:
					DesignControl.AllowEdit = true;
					break;
				default:
					DesignControl.AllowEdit = false;
					DesignControl.EnableProperty = true;
					break;
			}
			if(this.planningPart2 != null)
				planningPart2.LockType = lockType;
			if(this.PlanningObjects != null)
				PlanningObjects.LockType = lockType;
			if(this.PlanningObjectsList != null)
			{
				for(int i = 0; i < PlanningObjectsList.Count; i++)
				{
					PlanningObjectsList[i].LockType = lockType;
				}
			}
		}
		#endregion
		/// <summary>
		/// Only section nodes are removed from SectionInfoList, by their ItemID. Other removed
		/// items are left alone.
		/// </summary>
		public void RemoveObject(ItemInfoNode removedItem)
		{
			// If it is a section, remove
			if(removedItem.Data.GetGraphicObject() is SectionData)
				SectionInfoList.RemoveItem(removedItem.Data.ItemID);
		}

		#region Colour Table
		/// <summary>
		/// Does nothing until DesignControl exists.
		/// </summary>
		public void SetColourTable(List<int[]> colourTable)
		{
			if(this.DesignControl != null)
				this.DesignControl.ColourCodeTable = colourTable;
		}
		#endregion  Colour Table

		#region Control access functions
		public Extensions.DevManager GetManager()
		{
			return DesignControl.GetManager();
		}
		#endregion Control access functions

		#region Colour by attribute
		/// <summary>
		/// An attribute with an empty GUID turns attribute colouring off: each segment gets its
		/// parent section's WinColour back and the editor draws with section colours. Any other
		/// attribute colours whole sections by value. The section's value is looked up in
		/// AttributeColours as an ARGB integer, and a missing value or entry gives light blue.
		/// Every segment of a section receives its section's colour.
		/// </summary>
		public void ShowLayoutWithAttributeColours(AttributeDefinition attr)
		{
			if(this.ModelData.Layout != null)
			{
				SectionData SectionPtr = null;
				if(attr.GUID.Equals(Guid.Empty))
				{
					this.AttributeForColouring = null;
					this.DesignControl.DrawUsingSectionColour = true;
					List<SectionData> secs = ModelData.Layout.GetSectionList();
					List<SectionData> segs = null;
					for(int i = 0; i < secs.Count; i++)
					{
						SectionPtr = secs[i];
						segs = secs[i].GetSegmentList();
						for(int j = 0; j < segs.Count; j++)
						{
							SectionPtr = segs[j];
							SectionPtr.WinColour = secs[i].WinColour;
						}
					}
					 
				}
				else
				{
					this.AttributeForColouring = attr;
					Color Clr;
					Color DefClr = Color.LightBlue;
					this.DesignControl.DrawUsingSectionColour = false;
					List<SectionData> secs = ModelData.Layout.GetSectionList();
					List<SectionData> segs = null;
					SectionPtr = null;
					if(secs != null)
					{
						string attrValue = null;
						for(int i = 0; i < secs.Count; i++)
						{
							SectionPtr = secs[i];

							attrValue = SectionPtr.GetAttributeValue(attr.GUID);
							if(attrValue != null && attr.AttributeColours != null && attr.AttributeColours.ContainsKey(attrValue))
								Clr = Color.FromArgb(attr.AttributeColours[attrValue]);
							else
								Clr = DefClr;

							segs = secs[i].GetSegmentList();
							for(int j = 0; j < segs.Count; j++)
							{
								SectionPtr = segs[j];
								SectionPtr.WinColour = Clr;
							}
						}
					}
				}
				this.DesignControl.RepaintAll();
			}
		}
		#endregion Colour by attribute

		#region Formats for import and export supported by 3Dengine

		/// <summary>
		/// Asks the editor's import tool for its formats. It returns null when the tool is not
		/// Ready and for every export request.
		/// </summary>
		public List<ImportExportFormat> GetImportExportFormatsFrom3DEngine(bool import)
		{
			if(import)
			{
				ManageToolInfo mti = DesignControl.ManageTool(PelviNor.ManageToolInfo.DefinedTools.Import,
					PelviNor.ManageToolInfo.Action.GetFormats);
				if(mti.Result == ManageToolInfo.ToolStatus.Ready)
					return mti.ImportFormats;
			}
			return null;
		}

		#endregion Formats for import and export supported by 3Dengine

		#region Subscribe and unsubscribe events
		/// <summary>
		/// Child panels drop their event subscriptions when the form closes. Each panel is checked
		/// for null first, because the object panels may never have been created.
		/// </summary>
		public override void OnFormClosing()
		{
			base.OnFormClosing ();
			if(this.planningPart2 != null)
				planningPart2.UnSubscribeEvents();
			if(this.PlanningObjects != null)
				PlanningObjects.UnSubscribeEvents();
			if(PlanningObjectsList != null)
			{
				for(int i = 0; i < PlanningObjectsList.Count; i++)
					PlanningObjectsList[i].UnSubscribeEvents();
			}
		}
		protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
		{
			base.ScaleControl (factor, specified);
		}
		private void SubscribeEvents()
		{
		}
		private void UnSubscribeEvents()
		{
		}
		#endregion

		#region Misc. functions
		/// <summary>
		/// Wraps a tool control in a new top-most form sized to the control, with the control
		/// docked to fill it. The closed handler cancels the editor's active tool.
		/// </summary>
		private System.Windows.Forms.Form CreateToolWindow(System.Windows.Forms.UserControl ctrl)
		{
			System.Windows.Forms.Form f = new System.Windows.Forms.Form();
			f.TopMost = true;
			f.Text = ctrl.Name;
			f.ClientSize = ctrl.Size;
			ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
			f.Controls.Add(ctrl);
			f.FormClosed += new FormClosedEventHandler(toolWindows_FormClosed);
			return f;
		}
		/// <summary>
		/// Full reload of every list panel and the editor. It acts only when dd is true and model
		/// data is present. PlanningObjects has events switched off during its reload and back on
		/// afterwards, so reloading does not fire its selection handlers. Stored view settings are
		/// read from ModelData.UserData key 100 as a byte array. The editor is left marked clean.
		/// </summary>
		private void PrintData()
		{
			if(dd == true && ModelData != null)
			{
				bool debug = MainForm.DebugLevel != DebugLevelEnum.None && ((int)MainForm.DebugLevel & (int)DebugLevelEnum.Planning) != 0;
				if(this.PlanningObjects != null)
					this.PlanningObjects.EnableEvents = false;

				// clear section infos
				this.SectionInfoList.Clear();
				if(debug)
					MainForm._logger.Info("Cleared section infos");

				if(ModelData.Layout != null)
				{
					Guid dataGuid = ModelData.Layout.GetDataIdentifier();
				}
				if(debug)
					MainForm._logger.Info("Start to load sub-controls");
				if(this.planningPart2 != null)
				{
					this.planningPart2.LoadData(this.ModelData);
				}
				if(this.PlanningObjects != null)
				{
					this.PlanningObjects.LoadData(this.ModelData);
					this.PlanningObjects.EnableEvents = true;
				}
				if(PlanningObjectsList != null)
				{
					for(int i = 0; i < PlanningObjectsList.Count; i++)
					{
						PlanningObjectsList[i].LoadData(ModelData, PlanningObjectsList[i].CurrentLocationType);
					}
				}
				if(debug)
					MainForm._logger.Info("Finished loading sub controls - shall assign layout to design control");
				this.ModelData.Settings.WorkTimeDistributionType = this.ModelData.Settings.WorkTimeDistributionType;

				if(DesignControl != null)
				{
					SetLayout(ModelData.Layout);
					if(debug)
						MainForm._logger.Info("Assigned layout to design control");
					if(ModelData.UserData.ContainsKey(100))
						SetViewSettings((byte []) ModelData.UserData[100]);
					DesignControl.RepaintAll();
					DesignControl.Dirty = false;
				}
			}
		}

		private void FillSections()
		{
		}

		/// <summary>
		/// Dirty callback handed to child panels and property dialogs. The flag stays set until
		/// something outside this method clears it.
		/// </summary>
		private void SetDirty()
		{
			this.dirty = true;
		}
		#endregion Misc. functions

		#region Set Layout & Events


		/// <summary>
		/// Connects every editor notification this form handles to its handler. Initialize3DControl
		/// calls it once.
		/// </summary>
		private void SetEvents(Extensions.DeveloperGUI layout)
		{
			layout.SectionSelected     += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SectionSelected);
			layout.SectionUnselected   += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SectionUnselected);
			layout.SectionAdded        += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SectionAdded);
			layout.SectionRemoved      += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SectionRemoved);
			layout.SelectionCleared    += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SelectionCleared);
			layout.SectionModified     += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SectionModified);
			layout.Cleared                  += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_Cleared);
			layout.ObjectSelected      += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ObjectSelected);
			layout.ObjectUnselected    += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ObjectUnselected);
			layout.ObjectRemoved       += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ObjectRemoved);
			layout.ObjectAdded         += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ObjectAdded);
			layout.ObjectModified      += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ObjectModified);
			layout.ModelContentChanged += new Extensions.DeveloperGUI.NotifyDelegate(this.DeveloperGUI_ModelContentChanged);
		}

		/// <summary>
		/// Builds the property dialog for the type of the first location; callers pass locations of
		/// one type. Most cases only create propForm and set tabII, and the shared block after the
		/// switch shows it. The VCR and Logic cases show their own dialog and set propForm to null.
		/// ProcessLocation and SlaveLocation create none. In those cases tabII stays -1 and the
		/// shared block is skipped. An unlisted type throws.
		/// </summary>
		private void ShowObjectProperties(List<LocationData> locList)
		{
			PropertyForm propForm = null;
			List<PropertyTab> propTabList = null;
			List<ILTobject> ltList = null;
			GeneralLT ltPt = null;
			int tabII = -1;
			// Properties for a new object added by the user
			switch(locList[0].LocationSpecificType)
			{
				case LocationEnum.WorkshopLoad:
					propTabList = new List<PropertyTab>();
					WorkshopGeneral wpt = new WorkshopGeneral(locList, ModelData);
					propTabList.Add(wpt);
					propForm = new PropertyForm(ModelData, "Workshop properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
					tabII = (int) PROP_WORKSHOP;
					break;
				case LocationEnum.Recipient:
					propTabList = new List<PropertyTab>();
					RecipientGeneral rg = new RecipientGeneral(locList, ModelData);
					propTabList.Add(rg);
					RecipientReceiveSchema rrs = new RecipientReceiveSchema(locList, ModelData);
					propTabList.Add(rrs);
					RecipientAdvanced ra = new RecipientAdvanced(locList, ModelData);
					propTabList.Add(ra);
					propForm = new PropertyForm(ModelData, "Recipient properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
					tabII = (int) PROP_RECIPIENT;
					break;
				case LocationEnum.ProdEasy:
					propTabList = new List<PropertyTab>();
					ProductionEasyGeneral peg = new ProductionEasyGeneral(locList, ModelData);
					propTabList.Add(peg);
					ltList = new List<ILTobject>();
					for(int i = 0; i < locList.Count; i++)
						ltList.Add(locList[i]);
					ltPt = new GeneralLT(ltList, ModelData);
					propTabList.Add(ltPt);
					propForm = new PropertyForm(ModelData, "Production location properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
					tabII = (int) PROP_PRODEASY;
					break;
				case LocationEnum.ProdPlan:
				{
					propTabList = new List<PropertyTab>();
					ProductionPlanGeneral ppg = new ProductionPlanGeneral(locList, ModelData); 
					propTabList.Add(ppg);
					ltList = new List<ILTobject>();
					for(int i = 0; i < locList.Count; i++)
						ltList.Add(locList[i]);
					ltPt = new GeneralLT(ltList, ModelData);
					propTabList.Add(ltPt);
					// The truck loading tab is added only when Discrete is among the location's
					// allowed transport methods.
					if(Array.Exists(locList[0].AllowedTransportMethods, delegate (TransportMethodEnum t) { return t == TransportMethodEnum.Discrete; }))
					{
						TruckLoadingParameters tooc = new TruckLoadingParameters(locList, ModelData);
						propTabList.Add(tooc);
					}
					ObjectDependsOn dependsOn = new ObjectDependsOn(locList, ModelData);
					propTabList.Add(dependsOn);
					ObjectDependentSlaves dependSlaves = new ObjectDependentSlaves(locList, ModelData);
					propTabList.Add(dependSlaves);
					propForm = new PropertyForm(ModelData, "Production plan properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
					tabII = (int) PROP_PRODPLAN;
					break;
				}
				case LocationEnum.TopTransferPass:
				{
					propTabList = new List<PropertyTab>();
					TopTransferGeneral ttg = new TopTransferGeneral(locList, ModelData);
					propTabList.Add(ttg);
					propForm = new PropertyForm(ModelData, "Top transfer properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
					tabII = (int) PROP_TTP;
					break;
				}
				case LocationEnum.BackfillPlant:
				{
					propTabList = new List<PropertyTab>();
					BackfillPlantGeneral bpg = new BackfillPlantGeneral(locList, ModelData);
					propTabList.Add(bpg);
					propForm = new PropertyForm(ModelData, "Backfill plant properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
					tabII = (int) PROP_BACKFILLPLANT;
					break;
				}
				case LocationEnum.BackfillRecipient:
				{
					propTabList = new List<PropertyTab>();
					BackfillRecipientGeneral brg = new BackfillRecipientGeneral(locList, ModelData);
					propTabList.Add(brg);
					BackfillRecipientMethod bm = new BackfillRecipientMethod(locList, ModelData);
					propTabList.Add(bm);
					propForm = new PropertyForm(ModelData, "Backfill recipient properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
					tabII = (int) PROP_BACKFILLREC;
					break;
				}
                case LocationEnum.CementStation:
                {
                    propTabList = new List<PropertyTab>();
                    CementStationGeneral csg = new CementStationGeneral(locList, ModelData);
                    propTabList.Add(csg);
                    propForm = new PropertyForm(ModelData, "Cement station properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
                    tabII = (int)PROP_CEMENTSTATION;
                    break;
                }
				case LocationEnum.LoadingBay:
					// If building any tab throws, the exception is swallowed and propForm stays
					// null, so no dialog appears.
					try
					{
						propTabList = new List<PropertyTab>();
						LoadingBayGeneral lbg = new LoadingBayGeneral(locList, ModelData);
						propTabList.Add(lbg);
						LoadingBayLoad lbl = new LoadingBayLoad(locList, ModelData);
						propTabList.Add(lbl);
						LoadingBayLT lbLt = new LoadingBayLT(locList, ModelData);
						propTabList.Add(lbLt);
						LocationAdvanced la = new LocationAdvanced(locList, ModelData);
						propTabList.Add(la);

						propForm = new PropertyForm(ModelData, "Loading bay properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
						tabII = (int) PROP_LOADINGBAY;
					}
					catch(Exception e)
					{
					}
					break;
				case LocationEnum.Silo:
					try
					{
						propTabList = new List<PropertyTab>();
						SiloGeneral sg = new SiloGeneral(locList, ModelData);
						propTabList.Add(sg);
						SiloLT siloLt = new SiloLT(locList, ModelData);
						propTabList.Add(siloLt);
						SiloAdvanced sa = new SiloAdvanced(locList, ModelData);
						propTabList.Add(sa);
						propForm = new PropertyForm(ModelData, "Silo properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
						tabII = (int) PROP_SILO;
					}
					catch(Exception e)
					{
					}

					break;
				case LocationEnum.Conveyor:
					try
					{
						propTabList = new List<PropertyTab>();
						ConveyorGeneral cg = new ConveyorGeneral(locList, ModelData);
						propTabList.Add(cg);
						ConveyorProperties cp = new ConveyorProperties(locList, ModelData);
						propTabList.Add(cp);
						ObjectDependsOn dependsOn = new ObjectDependsOn(locList, ModelData);
						propTabList.Add(dependsOn);
						ObjectDependentSlaves dependSlaves = new ObjectDependentSlaves(locList, ModelData);
						propTabList.Add(dependSlaves);

						propForm = new PropertyForm(ModelData, "Conveyor properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
						tabII = (int) PROP_CONVEYOR;
					}
					catch(Exception e)
					{
					}
					break;
				case LocationEnum.VCR:
					try
					{
						propTabList = new List<PropertyTab>();
						VCRGeneral vg = new VCRGeneral(locList, ModelData);
						propTabList.Add(vg);
						VCRData vd = new VCRData(locList, ModelData);
						propTabList.Add(vd);
						ProductionBackfillControl pbc = new ProductionBackfillControl(locList, ModelData);
						propTabList.Add(pbc);
						ObjectMinerals om = new ObjectMinerals(locList, ModelData);
						propTabList.Add(om);
						ObjectDependsOn dependsOn = new ObjectDependsOn(locList, ModelData);
						propTabList.Add(dependsOn);
						ObjectDependentSlaves dependSlaves = new ObjectDependentSlaves(locList, ModelData);
						propTabList.Add(dependSlaves);

						propForm = new PropertyForm(ModelData, "Production location properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
						// After OK, rows are refreshed only when a tab reports changes in the
						// object panel. The stopes panel is refreshed after any OK.
						if(propForm.ShowDialog(this) == DialogResult.OK)
						{
							if(this.PlanningObjects != null && propForm.DirtyTabs > 0)
							{
								for(int i = 0; i < locList.Count; i++)
								{
									this.PlanningObjects.UpdateGraphicObject(locList[i]);
								}
							}
							if(this.PlanningObjectsList != null)
							{
								PlanningPartObjects2 ppo = PlanningObjectsList.Find(delegate (PlanningPartObjects2 pp) { return pp.CurrentLocationType == LocationEnum.VCR; });
								if(ppo != null)
								{
									for(int i = 0; i < locList.Count; i++)
									{
										ppo.UpdateGraphicObject(locList[i]);
									}
								}
							}
						}
						propForm = null;
					}
					catch(Exception e)
					{
					}
					break;
				case LocationEnum.SlaveLocation:
					// A secondary location has no dialog of its own. If the first one has a master
					// ID of 0 or more, the dialog opens for the masters instead, with one entry
					// for each listed location whose master is found. Otherwise the user is told
					// to connect a master.
					if(((SlaveLocationData)locList[0]).MasterLocationID >= 0)
					{
						List<LocationData> masterList = new List<LocationData>();
						MasterLocationData ml = null;
						for(int i = 0; i < locList.Count; i++)
						{
							ml = (MasterLocationData)ModelData.Layout.FindLocation(((SlaveLocationData)locList[i]).MasterLocationID);
							if(ml != null)
								masterList.Add(ml);
						}
						ShowObjectProperties(masterList);
					}
					else
					{
						MessageBox.Show(String.Format("The location {0} hasn't any connected locations. Connect a master location and try again!", locList[0].Name), "Location properties", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					break;
				case LocationEnum.ProcessLocation:
					{
						Dialog_boxes.PropertyProcessLocation ppl = new MineSimulator.Dialog_boxes.PropertyProcessLocation(locList, new DirtyDelegate(SetDirty), ModelData);
						// On OK, each location goes through DeveloperGUI_ObjectModified so that
						// the object panel redraws its row.
						if(ppl.ShowDialog(this) == DialogResult.OK)
						{
							for(int i = 0; i < locList.Count; i++)
							{
								this.DeveloperGUI_ObjectModified(new SceneEvent(SceneEvent.EventSet.Object, SceneEvent.EventType.Modified, locList[i]));
							}
						}
						break;
					}
				case LocationEnum.Logic:
				try
				{
					propTabList = new List<PropertyTab>();
					BTPGeneral btg = new BTPGeneral(locList, ModelData);
					propTabList.Add(btg);
					ltList = new List<ILTobject>();
					for(int i = 0; i < locList.Count; i++)
						ltList.Add(locList[i]);
					ltPt = new GeneralLT(ltList, ModelData);
					propTabList.Add(ltPt);
					propForm = new PropertyForm(ModelData, "Production location properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
					LocationAdvanced la = new LocationAdvanced(locList, ModelData);
					propTabList.Add(la);

					if(propForm.ShowDialog(this) == DialogResult.OK)
					{
						if(this.PlanningObjects != null && propForm.DirtyTabs > 0)
						{
							for(int i = 0; i < locList.Count; i++)
							{
								this.PlanningObjects.UpdateGraphicObject(locList[i]);
							}
						}
						if(this.PlanningObjectsList != null)
						{
							PlanningPartObjects2 ppo = PlanningObjectsList.Find(delegate (PlanningPartObjects2 pp) { return pp.CurrentLocationType == LocationEnum.VCR; });
							if(ppo != null)
							{
								for(int i = 0; i < locList.Count; i++)
								{
									ppo.UpdateGraphicObject(locList[i]);
								}
							}
						}
					}
					propForm = null;
				}
				catch(Exception e)
				{
				}
					break;
				case LocationEnum.MeetingPoint:
				{
					propTabList = new List<PropertyTab>();
					MeetingPointGeneral mpt = new MeetingPointGeneral(locList, ModelData);
					propTabList.Add(mpt);
					propForm = new PropertyForm(ModelData, "Meeting point properties", locList, propTabList, true, new DirtyDelegate(SetDirty));
					tabII = (int) PROP_MEETINGPOINT;
					break;
				}
				default:
					throw new Exception("Not supported location type!");
			}
			// Shared tail for dialogs the cases only built. The tab used last time for this type
			// is restored before showing. The tab in use afterwards is stored whether the user
			// pressed OK or cancelled.
			if(propForm != null)
			{
				propForm.CurrentSelectedTab = LastSelectedTab[tabII];
				if(propForm.ShowDialog(this) == DialogResult.OK)
				{
					if(this.PlanningObjects != null && propForm.DirtyTabs > 0)
					{
						for(int i = 0; i < locList.Count; i++)
						{
							this.PlanningObjects.UpdateGraphicObject(locList[i]);
						}
					}
				}
				LastSelectedTab[tabII] = propForm.CurrentSelectedTab;
			}
		}
		// Create tabs for specific location types, such a stopes, that needs different data to be shown   
		private void CreateTabForObjectType(LocationEnum locType)
		{
			if(LocationTypesInLayout.Contains(locType))
				return;
			LocationTypesInLayout.Add(locType, true);
			int selIndex = tabControlDesignMode.SelectedIndex;
			// Create a new planning part for the tab
			this.tabControlDesignMode.SuspendLayout();
			switch(locType)
			{
				case LocationEnum.VCR:
					try
					{
						DesignControl.GetToolBar();
						PlanningPartObjects2 ppo = null;
						if(this.PlanningObjectsList == null)
						{
							// Create a new PlanningPartObjects2 control as wide as PlanningPart2
							PlanningObjectsList = new List<PlanningPartObjects2>();
							ppo = new PlanningPartObjects2(this.ModelData, this.VisibleItemsList, locType, new DirtyDelegate(this.SetDirty), new SimDataStorage.ShowObjectPropertiesDelegate(this.ShowObjectProperties));
							ppo.SelectionChangedEvent += new MineSimulator.PlanningPartObjects2.SelectionChangedDelegate(PlanningPartObjects_SelectionChangedEvent);
							ppo.VisibleStateChangedEvent += new MineSimulator.PlanningPartObjects2.VisibleStateChangedDelegate(PlanningPart_VisibleStateChangedEvent);
							ppo.LockType = this.LockType;
							this.PlanningObjectsList.Add(ppo);
							ppo.Dock = DockStyle.Left;
							ppo.Width = planningPart2.Width; 
							ppo.LoadData(this.ModelData, locType);
						}
						else
						{
							// Reached when the panel list already exists. The panel for this type
							// is looked up and reloaded when its type does not match.
							ppo = PlanningObjectsList.Find(delegate(PlanningPartObjects2 pp) { return pp.CurrentLocationType == locType ;});
							if(ppo.CurrentLocationType != locType)
								ppo.LoadData(ModelData, locType);
						}
						this.extendedPanelPlanning.Controls.Clear();
						this.extendedPanelPlanning.Controls.AddRange(new System.Windows.Forms.Control[] { DesignControl, this.splitter1, ppo, this.c1CommandDockBottom, this.panelMode });
						int j = 0;
						for(j = 0; j < this.tabControlDesignMode.TabCount; j++)
						{
							if(tabControlDesignMode.TabPages[j].Tag != null)
							{
								LocationEnum locType1 = (LocationEnum)tabControlDesignMode.TabPages[j].Tag;
								if(locType1 == locType)
									break;
							}
						}
						if(j >= this.tabControlDesignMode.TabCount)
						{
							string title = "Loc";
							switch(locType)
							{
								case LocationEnum.VCR:
									title = "Stopes";
									break;
							}
							TabPage tp = new TabPage(title);
							tp.Tag = locType;
							tabControlDesignMode.TabPages.Add(tp);
							tabControlDesignMode.SelectedIndex = this.tabControlDesignMode.TabCount - 1;
						}
						else
							this.tabControlDesignMode.SelectedIndex = j;
					}
					catch(Exception e)
					{
					}
					break;
				default:
					break;
			}
			this.tabControlDesignMode.SelectedIndex = selIndex;
			this.tabControlDesignMode.ResumeLayout();
		}

		/// <summary>
		/// On the first call the legend is built: labels are spaced one measured text height plus 5
		/// pixels apart, with heights measured on "XXX". Example: a height of 13 gives labels at y
		/// = 5, 23, 41 and 59, and the window grows to the last label plus 10. Later calls only
		/// show the existing legend. Each call marks one location in the layout with the given
		/// colour.
		/// </summary>
		private void MarkDestination(LocationData loc, Color markColor)
		{
			if(LegendWindow == null)
			{
				LegendWindow = new Form();
				LegendWindow.FormBorderStyle = FormBorderStyle.None;
				LegendWindow.BackColor = Color.PaleGreen;
				LegendWindow.Location = this.DesignControl.PointToScreen(this.DesignControl.Location);
				LegendWindow.Show();
				// Add labels
				Label lab = null;
				Graphics g = LegendWindow.CreateGraphics();
				SizeF size = g.MeasureString("XXX", LegendWindow.Font);
				int dy = (int)size.Height+5;
				string [] texts = new string[4] { "Ore dest 1 = Orange", "Ore dest 2 = Yellow", "Waste dest 1 = Blue", "Waste dest 2 = Light blue" };
				for(int i = 0; i < 4; i++)
				{
					lab = new Label();
					lab.Height = (int)size.Height;
					size = g.MeasureString(texts[i]+"XXX", LegendWindow.Font);
					lab.Width = (int)size.Width;
					lab.Location = new Point(5, 5+i*dy);
					lab.Text = texts[i];
					LegendWindow.Controls.Add(lab);
				}
				LegendWindow.Height = lab.Bottom+10;
				LegendWindow.Width = lab.Right+10;
				LegendWindow.TopMost = true;
			}
			else
			{
				LegendWindow.Visible = true;
			}
			ModelData.Layout.MarkDestination(BaseClasses.Helper.ConvertColour(markColor), loc);
		}

		/// <summary>
		/// Hides the legend instead of closing it, so MarkDestination can show the same window
		/// again, then clears all marks in the layout.
		/// </summary>
		private void ClearMarkedDestinations()
		{
			if(LegendWindow != null)
				LegendWindow.Visible = false;
			if(this.ModelData.Layout != null)
			{
				this.ModelData.Layout.ClearDestinations();
			}
		}
		/// <summary>
		/// Rebuilds everything derived from a layout: known location types, section nodes and VCR
		/// tabs. The sections are then sorted by name, or the item list is cleared when there are
		/// none. Finally the layout goes to the editor, which is marked clean. A null layout only
		/// clears the known types.
		/// </summary>
		private void SetLayout(LayoutData layout)
		{
			LocationTypesInLayout.Clear();
			if(layout != null)
			{
				try
				{
					SectionInfoList.Clear();
					ArrayList sections = layout.GetSections();
					// Nodes are added only when SectionInfoList is empty after the Clear above,
					// one per section, without sorting.
					if(SectionInfoList.Children.Count == 0 && sections != null)
					{
						for(int i = 0; i < sections.Count; i++)
							AddObject(sections[i], false);
					}

					List<LocationData> locs = layout.GetLocations();
					if(locs != null)
					{
						for(int i = 0; i < locs.Count; i++)
						{
							if(!LocationTypesInLayout.Contains(locs[i].LocationSpecificType))
							{
								switch(locs[i].LocationSpecificType)
								{
									case LocationEnum.VCR:
										CreateTabForObjectType(locs[i].LocationSpecificType);
										break;
									default:
										break;
								}
							}
						}
					}
				}
				// Not so good, but Crashes in .Net-applications gets swallowed,
				// probably earlier in this control, but for now.... it catches crashes from the designer
				catch(System.Exception ee)
				{
					Console.WriteLine(ee.Message);
				} 
				// If you don't append to this list, the displayed properties will not be updated
				VisibleItemsList.AddObjectList(SectionInfoList, (int) SimDataStorage.FieldTypeEnum.Nodes);
				planningPart2.VisibleItemsLists = VisibleItemsList;

				if(layout.SectionCount > 0)
				{
					// The list must finish any sort in progress before a new sort by name starts.
					VisibleItemsList.WaitUntilSorted();
					PlanningItemInfo pii = VisibleItemsList.FindInfo(FieldTypeEnum.ID, -1);
					bool cSort = pii.CurrentlySorting;
					bool sorted = pii.Sorted;
					VisibleItemsList.Sort(FieldTypeEnum.Name, -1, true);
				}
				else
				{
					VisibleItemsList.Clear();
				}

				DesignControl.ModelContent = ModelData.Layout;
				if(SceneGraph.SectionUndevelopedDesign != null)
				{
					DesignControl.TriggerEvent(PelviNor.CommandsAndStates.RedrawSections, SceneGraph.SectionUndevelopedDesign.ProfileID);
				}
				DesignControl.Dirty = false;
				if(this.AttributeForColouring != null)
					this.ShowLayoutWithAttributeColours(this.AttributeForColouring);
			}

		}

		/// <summary>
		/// Builds a tree node for a section, with one child node per segment, collapsed. It adds
		/// the node to SectionInfoList and returns it. For anything that is not a SectionData it
		/// adds nothing and returns null.
		/// </summary>
		private ItemInfoNode AddObject(object theObject, bool sort)
		{
			ItemInfoNode currentAddedNode = null;

			if(theObject is SectionData)
			{
				SectionData section = null;
				section = (SectionData)theObject;
				currentAddedNode = new ItemInfoNode(theObject);
				SectionInfoList.Children.Add(currentAddedNode, PelviNor.CommandHandler.CheckHierarchy);
				ArrayList segments = section.GetSegments();
				if(segments != null)
				{
					ItemInfoNode segNode = null;
					for(int i = 0; i < segments.Count; i++)
					{
						segNode = new ItemInfoNode(new ItemInfo(segments[i]));
						currentAddedNode.Children.Add(segNode, PelviNor.CommandHandler.CheckHierarchy);
					}
				}
				currentAddedNode.Expanded = false;
			}
			return currentAddedNode;
		}

		/// <summary>
		/// Dialog for one or more sections, opened from planningPart2 and from the editor. The tab
		/// order is general, development, minerals (only with the secondary-location feature), then
		/// the two dependency tabs. On OK the tab is remembered, and rows are redrawn only when a
		/// tab changed data. Exceptions appear as a warning and are not rethrown.
		/// </summary>
		private void ShowSectionProperties(List<SectionData> secList)
		{
			try
			{
				List<PropertyTab> propTabList = new List<PropertyTab>();
				SectionGeneral sgtp = new SectionGeneral(secList, ModelData, LockType);
				sgtp.DefinedLocations = ModelData.Layout.GetDefaults().GetObjects();
				propTabList.Add(sgtp);
				SectionDevelopment sdtp = new SectionDevelopment(secList, ModelData);
				propTabList.Add(sdtp);
				if(CodeUtil.HasFeature(Features.UseSlaveLocationOnPlanning))
				{
					SectionMinerals smtp = new SectionMinerals(secList, ModelData);
					propTabList.Add(smtp);
				}
				SectionDependsOn sdo = new SectionDependsOn(secList, ModelData);
				propTabList.Add(sdo);
				SectionDependentSlaves sds = new SectionDependentSlaves(secList, ModelData);
				propTabList.Add(sds);

				PropertyForm propForm = new PropertyForm(ModelData, "Section properties", secList, propTabList, false, new DirtyDelegate(SetDirty));
				propForm.CurrentSelectedTab = LastSelectedTab[PROP_SECTION];
				if(propForm.ShowDialog(this) == DialogResult.OK)
				{
					LastSelectedTab[PROP_SECTION] = propForm.CurrentSelectedTab;
					if(propForm.DirtyTabs > 0)
					{
						for(int i = 0; i < secList.Count; i++)
						{
							planningPart2.UpdateGraphicSection(secList[i]);
						}
					}
				}
			}
			catch(Exception ee)
			{
				MessageBox.Show(ee.Message, "Section error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		#endregion  Section selection

		public FieldSelector FieldSelectorWindow
		{
			get
			{
				return this.planningPart2.FieldSelectorWindow;
			}
		}
		#region Properties
		/// <summary>
		/// Once the editor reports dirty, the form's own flag is set and stays set, even after the
		/// editor is cleaned, until something else resets it.
		/// </summary>
		public override bool Dirty
		{
			get
			{
				if(this.DesignControl!= null && DesignControl.Dirty == true)
					dirty = true;
				return dirty;
			}
		}
		#endregion
		#region Test
		/// <summary>
		/// Clears the model's layout, then asks the editor to build a test layout. The
		/// parameterless version passes the default DrawingModel value.
		/// </summary>
		public void Test()
		{
			ModelData.Layout.Clear();
			DesignControl.TestCreateLayout(default(DrawingModel));
		}

		public void TestLayout(DrawingModel layoutNr)
		{
			ModelData.Layout.Clear();
			DesignControl.TestCreateLayout(layoutNr);
		}
		#endregion Test
		#region Events
		/// <summary>
		/// Closing a tool window cancels the editor's active tool and releases the window reference
		/// held by MainForm.
		/// </summary>
		private void toolWindows_FormClosed(object sender, FormClosedEventArgs e)
		{
			DesignControl.ManageTool(PelviNor.ManageToolInfo.DefinedTools.Default, PelviNor.ManageToolInfo.Action.Cancelled);
			if(MainForm.ToolWindow != null)
				MainForm.ToolWindow = null;
		}

		/// <summary>
		/// Toggles the TransportDestinations bit: 0 becomes 1 when the bit is off, 1 becomes 0 when
		/// it is on. Turning it off also removes any marks already drawn.
		/// </summary>
		private void cShowTransportDestination_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			if((SelectionInfoToShow & (int)SelectionInfoEnum.TransportDestinations) == 0)
			{
				SelectionInfoToShow |= (int)SelectionInfoEnum.TransportDestinations;
			}
			else
			{
				SelectionInfoToShow &= ~(int)SelectionInfoEnum.TransportDestinations;
				ClearMarkedDestinations();
			}
		}

		/// <summary>
		/// Swaps the panel beside the editor to match the selected tab. Index 0 keeps only the
		/// editor, bottom dock and tab strip, and shows the develop section and crew view. Index 1
		/// shows planningPart2 in 2D design mode. Index 2 shows PlanningObjects, creating it first
		/// if needed. Higher indexes read the LocationEnum stored in the tab's Tag.
		/// </summary>
		private void tabControlDesignMode_SelectedIndexChanged(object sender, EventArgs e)
		{
            int j  = tabControlDesignMode.SelectedIndex;
            switch(j)
			{
				case (int) 0:		// Planning
					ShowEnum oldShowMode = (ShowEnum)TabSelectedIndex;
					this.SuspendLayout();


					// Remove old controls except the 3D-control, toolbar and show/hide panel
					Control cc = null;
					for(int i = 0; i < extendedPanelPlanning.Controls.Count; i++)
					{
						cc = extendedPanelPlanning.Controls[i];
						if(cc != DesignControl && cc != c1CommandDockBottom && cc != panelMode)
						{
							// i-- balances the shift after RemoveAt. Example: with [editor,
							// splitter, list, dock, mode], removing the splitter at 1 moves the
							// list to 1, which the next pass then checks.
							this.extendedPanelPlanning.Controls.RemoveAt(i--);
						}
					}
                    DesignControl.SetDisplayMode(Extensions.DeveloperGUI.DisplayLayoutMode.DevelopSectionAndCrew);
					this.ResumeLayout();
					break;
				case (int) 1:		// Design
					this.SuspendLayout();
					this.extendedPanelPlanning.Controls.Clear();
					this.ShowMode = ShowEnum.Sections;
					this.extendedPanelPlanning.Controls.AddRange(new System.Windows.Forms.Control[] { DesignControl, this.splitter1, this.planningPart2, this.c1CommandDockBottom, this.panelMode });
					DesignControl.SetDisplayMode(Extensions.DeveloperGUI.DisplayLayoutMode.Design2D);
					ModelData.Layout.GetDataIdentifier();
					this.ResumeLayout();
					break;
				case (int) 2:		// Objects
					DesignControl.GetToolBar();
					this.ShowMode = ShowEnum.Objects;
					if(this.PlanningObjects == null)
					{
						// The panel is created on the first visit, with the current lock and at
						// planningPart2's width, so switching tabs does not change the panel's
						// width.
						PlanningObjects = new PlanningPartObjects(this.ModelData, new DirtyDelegate(this.SetDirty), new SimDataStorage.ShowObjectPropertiesDelegate(this.ShowObjectProperties));
						PlanningObjects.SelectionChangedEvent += new MineSimulator.PlanningPartObjects.SelectionChangedDelegate(PlanningPartObjects_SelectionChangedEvent);
						PlanningObjects.LockType = this.LockType;
						PlanningObjects.LoadData(this.ModelData);
						PlanningObjects.Dock = DockStyle.Left;
						PlanningObjects.Width = planningPart2.Width; 
					}
					this.extendedPanelPlanning.Controls.Clear();
					this.extendedPanelPlanning.Controls.AddRange(new System.Windows.Forms.Control[] { DesignControl, this.splitter1, this.PlanningObjects, this.c1CommandDockBottom, this.panelMode });
					ModelData.Layout.GetDataIdentifier();
					break;
				default:
					this.SuspendLayout();
					this.extendedPanelPlanning.Controls.Clear();

					LocationEnum locType = (LocationEnum) this.tabControlDesignMode.TabPages[this.tabControlDesignMode.SelectedIndex].Tag;
					PlanningPartObjects2 ppo = this.PlanningObjectsList.Find(delegate(PlanningPartObjects2 pp) { return pp.CurrentLocationType == LocationEnum.VCR;});
					switch(locType)
					{
						case LocationEnum.VCR:
							this.extendedPanelPlanning.Controls.AddRange(new System.Windows.Forms.Control[] { DesignControl, this.splitter1, ppo, this.c1CommandDockBottom, this.panelMode });
							break;
						default:
							break;
					} 
					ModelData.Layout.GetDataIdentifier();
					DesignControl.SetDisplayMode(Extensions.DeveloperGUI.DisplayLayoutMode.Design2D);
					this.ResumeLayout();
					break;
			}
			TabSelectedIndex = tabControlDesignMode.SelectedIndex;
		}

		/// <summary>
		/// Editor selected a section. Unless this form caused the selection, the matching row in
		/// planningPart2 is selected. With destination display on, old marks are cleared. For a
		/// development section with an activity cycle, each destination in its Load activity's
		/// LTInfo is marked. Discard, silo, dead pile and backfill destinations are skipped.
		/// </summary>
		private void DeveloperGUI_SectionSelected(SceneEvent action)
		{
			// If we should not drive update from here or not
			if(MeSendingEvent == false)
			{
				List<ItemInfoNode> theNode = new List<ItemInfoNode>();


				SectionData SectionPtr = (SectionData) action.Subject;

				ItemInfoNode itemInfo = SectionInfoList.FindItem(SectionPtr.ID);
				if(itemInfo != null)
				{
					theNode.Add(itemInfo);
					planningPart2.SelectObject(SectionPtr);
				}

				if((SelectionInfoToShow & (int)SelectionInfoEnum.TransportDestinations) > 0)
				{
					ClearMarkedDestinations();
				}

				if(SectionPtr.DevelopmentSection == true && SectionPtr.ActivityCycle != null &&
					(SelectionInfoToShow & (int)SelectionInfoEnum.TransportDestinations) > 0)
				{
					Activity ac = SectionPtr.ActivityCycle.FindActivity(ActivityTypeEnum.Load);
					if(ac != null)
					{
						for(int i = 0; i < 2; i++ )
						{
							for(int j = 0; j < ac.LTInfo.GetLength(1); j++ )
							{
								switch(ac.LTInfo[i,j].TransportDestinationID)
								{
									case  (int)TransportDestinationEnum.Discard:
									case  (int)TransportDestinationEnum.Silos:
									case  (int)TransportDestinationEnum.DeadPile:
										break;
									case  (int)TransportDestinationEnum.Backfill:
										break;
									default:
										if(ac.LTInfo[i, j].TransportDestinationID >= 0)
										{
											LocationData loc = ModelData.Layout.FindLocation(ac.LTInfo[i, j].TransportDestinationID);
											// Row i and column j choose the colour. Example: i =
											// 1, j = 0 gives index 2, blue, which the legend lists
											// as waste destination 1.
											this.MarkDestination(loc, DestinationColours[i*2 + j]);
										}
										else
										{
											LocationData loc = ModelData.Layout.FindLocation(ac.LTInfo[i, j].TransportDestinationID);
											this.MarkDestination(loc, DestinationColours[i*2 + j]);
										}
										break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Does nothing under the NoChanges lock. For objects, only the selected items of the first
		/// item's type go to the dialog, because ShowObjectProperties builds its dialog from one
		/// type. Images open a sub form on the first item only. Intersections need no action here.
		/// </summary>
		private void DeveloperGUI_ShowModelProperties(SceneEvent.EventSet scope, ArrayList list)
		{
			if(LockType == LockTypeEnum.NoChanges)
				return;

			int i;
			switch(scope)
			{
				case SceneEvent.EventSet.Section:
					List<SectionData> secList = new List<SectionData>();
					for(i = 0; i < list.Count; i++)
					{
						secList.Add((SectionData) list[i]);
					}

					ShowSectionProperties(secList);
					break;
				case SceneEvent.EventSet.Object:
					LocationEnum locEnum = ((LocationData)list[0]).LocationSpecificType;
					List<LocationData> locList = new List<LocationData>();
					for(i = 0; i < list.Count; i++)
					{
						if(((LocationData) list[i]).LocationSpecificType == locEnum)
						{
							locList.Add((LocationData) list[i]);
						}
					}
					ShowObjectProperties(locList);
					break;
				case SceneEvent.EventSet.Intersection:
					break;
				case SceneEvent.EventSet.Image:
					DesignControl.CreateSubForm(new ImageControl((MovingObject)list[0], DesignControl), 
						"Static structure properties", true, false);
				break;
			}
		}

		/// <summary>
		/// Unless this form caused the change, the row is unselected in planningPart2 and marked
		/// destinations are cleared.
		/// </summary>
		private void DeveloperGUI_SectionUnselected(SceneEvent action)
		{
			// Should the GUI be updated or not.
			if(MeSendingEvent == false)
			{
				SectionData secPtr = (SectionData) action.Subject;
				planningPart2.UnselectObject(secPtr);

				List<ItemInfoNode> secArrList = new List<ItemInfoNode>();
				secArrList.Add( SectionInfoList.FindItem(secPtr.ID) );

				if((SelectionInfoToShow & (int)SelectionInfoEnum.TransportDestinations) > 0)
				{
					ClearMarkedDestinations();
				}
			}
		}

		/// <summary>
		/// A new section missing an activity cycle, rock property or face profile gets the model's
		/// defaults where defaults are set. The face profile is applied only while that profile is
		/// active. The node is then added to the tree, its visible index is found after the item
		/// list has taken it in, and planningPart2 inserts the row there. Errors are shown and
		/// rethrown.
		/// </summary>
		private void DeveloperGUI_SectionAdded(SceneEvent action)
		{
			try
			{
				SectionData SectionPtr = (SectionData) action.Subject;

				if(ModelDataHolder.DefinedActivityCycles != null &&
					ModelDataHolder.DefinedActivityCycles.DefaultGuidForNewSections != Guid.Empty &&
					SectionPtr.ActivityCycle == null)
				{
					SectionPtr.SetActivityCycle(ModelData, ModelDataHolder.DefinedActivityCycles.FindCycle(ModelDataHolder.DefinedActivityCycles.DefaultGuidForNewSections));
				}
                if (!ModelDataHolder.DefinedRockProperties.UseAsDefaultGUID.Equals(Guid.Empty))
                {
                    if (SectionPtr.RockPropertyGUID.Equals(Guid.Empty))
                    {
                        SectionPtr.RockPropertyGUID = ModelDataHolder.DefinedRockProperties.UseAsDefaultGUID;
                    }
                }
                if (!ModelDataHolder.DefinedFaceProfiles.UseAsDefaultGUID.Equals(Guid.Empty))
                {
                    if (SectionPtr.FaceProfileGuid.Equals(Guid.Empty))
                    {
                        FaceProfile fp = ModelDataHolder.DefinedFaceProfiles.FindProfile(ModelDataHolder.DefinedFaceProfiles.UseAsDefaultGUID);
                        if (fp != null && fp.Active == true)
                        {
                            SectionPtr.FaceProfileGuid = ModelDataHolder.DefinedFaceProfiles.UseAsDefaultGUID;
                        }
                    }
                }

                ItemInfoNode newNode = AddObject(action.Subject, true);

                VisibleItemsList.ObjectAdded(newNode, (int)SimDataStorage.FieldTypeEnum.Nodes);
				ItemInfoNode objsList = (ItemInfoNode) VisibleItemsList.FlattenedVisibleItems[(int)SimDataStorage.FieldTypeEnum.Nodes];
                int toPos = objsList.GetVisibleIndexOf(newNode);

				planningPart2.ObjectAdded(newNode, toPos);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
				throw;
			}
		}

		/// <summary>
		/// The section's status data links to its tree node. The node is removed from
		/// SectionInfoList, and the position VisibleItemsList reports is used to remove the
		/// matching row from planningPart2.
		/// </summary>
		private void DeveloperGUI_SectionRemoved(SceneEvent action)
		{
			SectionData secPtr = (SectionData) action.Subject;
			ItemInfoStatusData status = secPtr.GetStatusData<SimDataStorage.ItemInfoStatusData>();

			this.RemoveObject(status.ItemLink);
			int pos = this.VisibleItemsList.ObjectRemoved(status.ItemLink, (int)SimDataStorage.FieldTypeEnum.Nodes);
			planningPart2.ObjectRemoved(status.ItemLink, pos);
		}

		private void DeveloperGUI_ObjectSelected(SceneEvent action)
		{
			// Should the GUI be updated or not.
			if(MeSendingEvent == false)
			{
				Object subject = action.Subject;
				LocationData LocPtr = null;
				// Only subjects that are both MovingObject and LocationData are handled. Of those,
				// only loading bays show destinations, taken from the 2 by 2 LTInfo of their
				// loading and transport activity.
				if(subject is MovingObject && subject is LocationData)
				{
					LocPtr = (LocationData) subject;

					bool showDestID = false;
					Activity ac = null;
					if((SelectionInfoToShow & (int)SelectionInfoEnum.TransportDestinations) > 0)
					{
						ClearMarkedDestinations();
						switch(LocPtr.LocationSpecificType)
						{
							case LocationEnum.LoadingBay:
								showDestID = true;
								ac = ((LoadingBayLocationData)LocPtr).LoadingAndTransportActivity;
								break;
							default:
								break;
						}
						if(showDestID == true)
						{
							LocationData loc = null;
							for(int i = 0; i < 2; i++)
							{
								for(int j = 0; j < 2; j++)
								{
									switch(ac.LTInfo[i,j].TransportDestinationID)
									{
										case  (int)TransportDestinationEnum.DeadPile:
										case  (int)TransportDestinationEnum.Silos:
										case  (int)TransportDestinationEnum.Discard:
											break;
										default:
											if(ac.LTInfo[i, j].TransportDestinationID >= 0)
											{
												loc = ModelData.Layout.FindLocation(ac.LTInfo[i, j].TransportDestinationID);
												this.MarkDestination(loc, DestinationColours[i*2 + j]);
											}
											else
											{
												loc = ModelData.Layout.FindLocation(ac.LTInfo[i, j].TransportDestinationID);
												this.MarkDestination(loc, DestinationColours[i*2 + j]);
											}
											break;
									}
								}
							}
						}
					}

					if(PlanningObjects != null)
						PlanningObjects.SelectObject(LocPtr);
					if(PlanningObjectsList != null)
					{
						PlanningPartObjects2 ppo = PlanningObjectsList.Find(delegate (PlanningPartObjects2 pp) { return pp.CurrentLocationType == LocationEnum.VCR; });
						if(ppo != null)
							ppo.SelectObject(LocPtr);
					}
				}
			}
		}

		private void DeveloperGUI_ObjectUnselected(SceneEvent action)
		{
			// Should the GUI be updated or not.
			if(MeSendingEvent == false && PlanningObjects != null)
			{
				LocationData LocPtr = (LocationData) action.Subject;

				PlanningObjects.UnselectObject(LocPtr);
				List<ItemInfoNode> objList = new List<ItemInfoNode>();
				objList.Add(PlanningObjects.FindObject(LocPtr.ID));
				if(PlanningObjectsList != null)
				{
					for(int i = 0; i < PlanningObjectsList.Count; i++)
						PlanningObjectsList[i].UnselectObject(LocPtr);
				}

				if((SelectionInfoToShow & (int)SelectionInfoEnum.TransportDestinations) > 0)
				{
					ClearMarkedDestinations();
				}
			}
		}
	private void DeveloperGUI_ObjectRemoved(SceneEvent action)
		{
			// Only the object panel drops the location. The stopes panels are not changed by this
			// handler.
			if(PlanningObjects !=null)
			{
				LocationData secPtr = (LocationData) action.Subject;

				PlanningObjects.RemoveObject(secPtr);
			}
		}

		private void DeveloperGUI_ObjectModified(SceneEvent action)
		{
			// Trigger update of property grid
			if(PlanningObjects != null)
			{
				PlanningObjects.UpdateGraphicObject((LocationData)action.Subject);
			}
		}

		/// <summary>
		/// The location goes to the object panel and to each panel of the same type. The first VCR
		/// location in a layout also creates the stopes tab. Exceptions from the object panel are
		/// shown and rethrown.
		/// </summary>
		private void DeveloperGUI_ObjectAdded(SceneEvent action)
		{
			LocationData LocPtr = (LocationData) action.Subject;
			if(PlanningObjects != null)
			{
				try
				{
					PlanningObjects.AddLocation(action.Subject);
				}
					// Not so good, but Crashes in .Net-applications gets swallowed,
					// probably earlier in this control, but for now.... it catches crashes from the designer
				catch(System.Exception ee)
				{
					MessageBox.Show(ee.Message);
					throw;
				}
			}

			if(this.PlanningObjectsList != null)
			{
				LocationData objData = (LocationData) action.Subject;
				for(int i = 0; i < PlanningObjectsList.Count; i++)
				{
					if(PlanningObjectsList[i].CurrentLocationType == objData.LocationSpecificType)
						PlanningObjectsList[i].AddLocation(action.Subject);
					
				}
			}

			if(!LocationTypesInLayout.Contains(LocPtr.LocationSpecificType))
			{
				switch(LocPtr.LocationSpecificType)
				{
					case LocationEnum.VCR:
						CreateTabForObjectType(LocPtr.LocationSpecificType);
						break;
					default:
						break;
				}
			}


		}
		/// <summary>
		/// Mirrors a planningPart2 selection into the editor. MeSendingEvent stays true throughout,
		/// so the editor's selection events do not return to the lists. Header rows are skipped,
		/// and every other row is taken to hold a SectionData.
		/// </summary>
		private void PlanningPart_SelectionChangedEvent(List<ItemInfoNode> selection)
		{
			MeSendingEvent = true;

			ItemInfoNode objPtr = null;

			DesignControl.ClearSelection();
			if(selection != null)
			{
				for(int i = 0; i < selection.Count; i++)
				{
					objPtr = selection[i];

					if(objPtr.Data.ItemType != ItemInfo.ItemTypeEnum.Header)
					{
							DesignControl.Select( (SectionData) objPtr.Data.GetGraphicObject() );
					}
				}
			}
			MeSendingEvent = false;
		}

		/// <summary>
		/// Unless this form caused the clear, every list panel unselects all, and marked
		/// destinations are cleared while a layout exists.
		/// </summary>
		private void DeveloperGUI_SelectionCleared(SceneEvent action)
		{
			if(MeSendingEvent == false)
			{
				planningPart2.UnselectAll();
                if (PlanningObjects != null)
					PlanningObjects.UnselectAll();
                if (PlanningObjectsList != null)
				{
					for(int i = 0; i < PlanningObjectsList.Count; i++)
						PlanningObjectsList[i].UnselectAll();
				}
				if((SelectionInfoToShow & (int)SelectionInfoEnum.TransportDestinations) > 0 
					&& this.ModelData.Layout != null)
				{
					ClearMarkedDestinations();
				}
			}
		}
				
		private void PlanningPart_VisibleStateChangedEvent(ItemInfoNode iiNode, int changedItems)
		{
		}

		private void PlanningPart_ScrolledEvent(int newValue)
		{
		}

		/// <summary>
		/// Selects a single item picked in the dependency chart. All lists are cleared first, then
		/// the editor selection is replaced while MeSendingEvent is set. A section is also selected
		/// in planningPart2; anything else is treated as a location and selected in each stopes
		/// panel. A null item leaves nothing selected.
		/// </summary>
		private void DependencyGANTControl_SelectionEvent(ItemInfoNode item)
		{
			planningPart2.UnselectAll();
			if(PlanningObjectsList != null)
			{
				for(int i = 0; i < PlanningObjectsList.Count; i++)
					PlanningObjectsList[i].UnselectAll();
			}
			MeSendingEvent = true;
			DesignControl.ClearSelection();
			if(item != null)
			{
				Object o = item.Data.GetGraphicObject();
				if(o is SectionData)
				{
					DesignControl.Select((SectionData)o);
					planningPart2.SelectObject(o);
				}
				else
				{
					DesignControl.Select((LocationData)o);
					if(PlanningObjectsList != null)
					{
						for(int i = 0; i < PlanningObjectsList.Count; i++)
							PlanningObjectsList[i].SelectObject(o);
					}
				}
			}
			MeSendingEvent = false;
		}

		private void PlanningPart_ChangedOrderEvent()
		{
		}

		private void PlanningPart_GridResizedEvent()
		{
		}

		/// <summary>
		/// The resort must finish before the row is redrawn, so planningPart2 updates the row at
		/// its new position.
		/// </summary>
		private void DeveloperGUI_SectionModified(SceneEvent action)
		{
			VisibleItemsList.RequestResort(null, (int)FieldTypeEnum.Nodes);
			VisibleItemsList.WaitUntilSorted();
			planningPart2.UpdateGraphicSection((SectionData)action.Subject);
		}

		private void PlanningPart_ObjectModifiedEvent(SectionData section)
		{
		}

		/// <summary>
		/// Applies the stored fraction on every resize. Example: 0.30 of a 792 pixel panel gives
		/// 237 pixels.
		/// </summary>
		private void PlanningForm_Resize(object sender, EventArgs e)
		{
			int width = extendedPanel1.Width;
			planningPart2.Width = (int)(PlanningPercent * width);
		}

		/// <summary>
		/// The editor cleared its layout, so the tree and item list are emptied, the empty list is
		/// sorted, and planningPart2 reloads.
		/// </summary>
		private void DeveloperGUI_Cleared(SceneEvent action)
		{
			SectionInfoList.Clear();
			VisibleItemsList.Clear();
			VisibleItemsList.Sort(FieldTypeEnum.Name, -1, true);
			planningPart2.LoadData(ModelData);
		}

		/// <summary>
		/// Stores the new list width as a fraction of the outer panel so it scales on resize.
		/// Example: 336 of 792 pixels stores about 0.424.
		/// </summary>
		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			int width = extendedPanel1.Width;
			PlanningPercent = (double)planningPart2.Width/(double)width;
			Settings.SettingsRepository.Write("PlanningForm", "PlanningPercentage", PlanningPercent);
		}

		/// <summary>
		/// Writes the current GantPercent to the store. This handler computes no new value for it.
		/// </summary>
		private void splitter2_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			int width = extendedPanel1.Width;
			Settings.SettingsRepository.Write("PlanningForm", "GANTPercentage", GantPercent);

		}

		/// <summary>
		/// Keeps planningPart2 scrolled to the same row as the dependency chart.
		/// </summary>
		private void DependencyGANTControl_ScrolledEvent(int newValue)
		{
			this.planningPart2.VerticalPosition = newValue;
		}

		private void DependencyGANTControl_ObjectModifiedEvent(SectionData section)
		{
			this.planningPart2.UpdateGraphicSection(section);
		}

		/// <summary>
		/// Draws a blue frame and fixed red text in each tab's bounds. The pen and font are created
		/// on each call.
		/// </summary>
		private void tabControlDesignMode_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			Pen skinnyPen = new Pen(Color.Blue);
			Font drawFont = new System.Drawing.Font("Arial", 10);
			using ( SolidBrush skinnyBrush = new SolidBrush(Color.Red) )
			{
				g.DrawRectangle(skinnyPen, e.Bounds);
				g.DrawString("tabPage1", drawFont, skinnyBrush, e.Bounds);
			}
		}

		/// <summary>
		/// Mirrors a selection from an object panel into the editor and into each stopes panel. The
		/// stopes panels are cleared first. MeSendingEvent is set for the whole update, and header
		/// rows are skipped.
		/// </summary>
		private void PlanningPartObjects_SelectionChangedEvent(List<ItemInfoNode> selection)
		{
			MeSendingEvent = true;

			ItemInfoNode objPtr = null;

			DesignControl.ClearSelection();
			if(this.PlanningObjectsList != null)
			{
				for(int i = 0; i < PlanningObjectsList.Count; i++)
				{
					PlanningObjectsList[i].UnselectAll();
				}
			}
			if(selection != null)
			{
				for(int i = 0; i < selection.Count; i++)
				{
					objPtr = selection[i];

					if(objPtr.Data.ItemType != ItemInfo.ItemTypeEnum.Header)
					{
						DesignControl.Select((LocationData)objPtr.Data.GetGraphicObject());
						if(this.PlanningObjectsList != null)
						{
							for(int j = 0; j < PlanningObjectsList.Count; j++)
								PlanningObjectsList[j].SelectObject(objPtr);
						}
					}
				}
			}
			MeSendingEvent = false;
		}

		/// <summary>
		/// Every scope and action branch ends in break, so this notification changes nothing.
		/// </summary>
		private void DeveloperGUI_ModelContentChanged(SceneEvent action)
		{
			switch(action.SubjectScope)
			{
				case SceneEvent.EventSet.Section:
					switch(action.ActionPerformed)
					{
						case SceneEvent.EventType.Added:
							break;
						case SceneEvent.EventType.Removed:
							break;
						case SceneEvent.EventType.Modified:
						default:
							break;
					}
					break;
				case SceneEvent.EventSet.Object:
					switch(action.ActionPerformed)
					{
						case SceneEvent.EventType.Added:
							break;
						case SceneEvent.EventType.Removed:
							break;
						case SceneEvent.EventType.Modified:
						default:
							break;
					}
					break;
				case SceneEvent.EventSet.Intersection:
					switch(action.ActionPerformed)
					{
						case SceneEvent.EventType.Added:
							break;
						case SceneEvent.EventType.Removed:
							break;
						case SceneEvent.EventType.Modified:
							break;
					}
					break;
				case SceneEvent.EventSet.Image:
					switch(action.ActionPerformed)
					{
						case SceneEvent.EventType.Added:
							break;
						case SceneEvent.EventType.Removed:
							break;
						case SceneEvent.EventType.Modified:
						default:
							break;
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Editor filter: a section is drawn only when the model reports it visible.
		/// </summary>
		private bool DesignControl_SectionVisible(Section sec)
		{
			return this.ModelData.GetVisibility((SectionData)sec);
		}
		#endregion
        /// <summary>
        /// After an import, schedule, layout and crew movement data are saved to the database. Each
        /// section's attributes are then copied into a new dictionary for each of its segments, so
        /// segments do not share their section's dictionary. planningPart2 reloads last.
        /// </summary>
        private void DesignControl_LayoutImportedFromExternalSourceEvent()
        {
            // We just have imported a layout. Now we need to save the imported layout to
            // database.
            string errorMessage;

            SimData.Instance.SaveGlobal(GlobalsDataEnum.ScheduleData, out errorMessage);
            SimData.Instance.SaveGlobal(GlobalsDataEnum.LayoutData, out errorMessage);
            SimData.Instance.SaveGlobal(GlobalsDataEnum.CrewMovementData, out errorMessage);
            SectionData sd = null;
            List<SectionData> seclist = this.ModelData.Layout.GetSectionList();
            List<SectionData> seglist = null;
            for (int i = 0; i < seclist.Count; i++)
            {
                sd = seclist[i];
                if (sd.Attributes != null)
                {
                    seglist = sd.GetSegmentList();
                    for (int j = 0; j < seglist.Count; j++)
                    {
                        SectionData sd1 = seglist[j];
                        sd1.Attributes = new Dictionary<Guid, string>(sd.Attributes);
                    }
                }
            }

            planningPart2.LoadData(ModelData);
        }

        /// <summary>
        /// Runs after the constructor. Setting dd first lets PrintData and SetViewSettings act; the
        /// editor is docked and wired before PrintData loads the panels and layout into it.
        /// </summary>
        private void PlanningForm_Load(object sender, System.EventArgs e)
        {
            this.dd = true;
            Initialize3DControl(this.VisibleItemsList);
            PrintData();
        }
    }
}
