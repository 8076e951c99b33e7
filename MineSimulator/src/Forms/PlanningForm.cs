/*
 * Hosts a 3D layout editor (DesignControl) beside a section planning grid (planningPart2) and
 * optional location lists, and keeps their content and selection in step in both directions. The
 * constructor sets ModelData, runs Init to create the 3D control and register its placeable
 * template objects, then calls LoadData. LoadData's PrintData call does nothing until the Load
 * handler has set LoadComplete. Load then wires the toolbars and events in Initialize3DControl and
 * runs PrintData, whose SetLayout builds the SectionInfoList tree of sections and segments. Events
 * from the 3D control update the grid and lists. Grid and list selections are pushed back into the
 * 3D control with MeSendingEvent raised, so the echoed events are ignored. BeginUpdate and
 * EndUpdate suspend section add and modify handling and rebuild everything afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using SimDataStorage;
using MineSimulator.Property_boxes;
using PelviNor;
using System.IO;
using System.Runtime.InteropServices;
using CodeSupport;
using Extensions;
using DriveDevelopment;
using SimStat;
using SyvoLia.Core;
using SyvoLia.Core.Settings;
using MineSimulator.Dialog_boxes;
using SyvoLia;
using C1.Win.C1Command;
using ExtendedPanel;
using Dotnetrix.Controls;
using System.Xml.Serialization;
using System.Management;
using NETFlexGrid;
using C1.C1Excel;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using System.Security;
using System.Runtime.ExceptionServices;
namespace MineSimulator.Forms
{
	/// <summary>
	/// The control tree inside extendedPanelPlanning is rebuilt whenever the mode tab changes. The
	/// 3D view is always first in the collection, and the side list beside it depends on the tab.
	/// Most members assume DesignControl exists, which only happens once Init has run from the data
	/// constructor.
	/// </summary>
	public class PlanningForm : SubScreenBase
	{
		/// <summary>
		/// Selects which menu bar of the 3D control GetMenus and GetCommandsFor3D return: File or
		/// Visualisation.
		/// </summary>
		public enum MenuType : int
		{
			File = 0,
			Visualization = 1
		}

		/// <summary>
		/// Records which side list is shown, and so what the Delete key removes: sections from
		/// planningPart2 or locations from PlanningObjects.
		/// </summary>
		enum ShowEnum
		{
			Sections,
			Objects,
			ObjectsTest,
		}

		/// <summary>
		/// Last mode applied by SetLayoutDisplayMode. A call asking for the same mode is ignored,
		/// so this must match what the 3D view actually shows.
		/// </summary>
		public LayoutDisplayModeEnum LayoutDisplayMode = LayoutDisplayModeEnum.Default;
		/// <summary>
		/// Indexed by the integer value of an LTInfo entry's RockType when destinations are marked,
		/// so that value must be 0–3. The order matches the four legend lines built in
		/// MarkDestination.
		/// </summary>
		Color[] DestinationColours = new Color[4] { Color.Orange, Color.Yellow, Color.Blue, Color.SkyBlue };
		/// <summary>
		/// Cleared by BeginUpdate and set again by EndUpdate. While it is false,
		/// DeveloperGUI_SectionAdded and DeveloperGUI_SectionModified return without touching the
		/// grid. EndUpdate then rebuilds the grid through RefreshData.
		/// </summary>
		bool enablemodifiedEvents = true;
		/// <summary>
		/// Fraction of extendedPanel1's width given to planningPart2 on resize. It is replaced by a
		/// saved value in Init when one exists, and recalculated and saved by
		/// splitter1_SplitterMoved.
		/// </summary>
		double PlanningPercent = 0.3;
		/// <summary>
		/// Read from the saved settings in Init and written back by splitter2_SplitterMoved; no
		/// code here recomputes it.
		/// </summary>
		double GantPercent = 0.3;
		/// <summary>
		/// Shared sort and visibility list for the planning grid. SetLayout registers
		/// SectionInfoList with it under key -1, and the section add and remove handlers report
		/// changes to it so the grid can be told the row index.
		/// </summary>
		PlanningItemInfoList VisibleItemsList;
		/// <summary>
		/// Location list for the "Planning (locations)" tab. It is created on the first switch to
		/// that tab, so every handler checks it for null.
		/// </summary>
		PlanningPartObjects PlanningObjects;
		/// <summary>
		/// Per-location-type lists for tabs added at runtime. CreateTabForObjectType creates the
		/// list and its first entry when a Master location first appears.
		/// </summary>
		List<PlanningPartObjects2> PlanningObjectsList;

		/// <summary>
		/// Indices into LastSelectedTab, one per kind of property dialog, so each dialog reopens on
		/// the tab the user last left it on. All values are below the array length of 16.
		/// </summary>
		const int PROP_SECTION = 0;
		const int PROP_VCR = 1;
		const int PROP_LOADINGBAY = 2;
		const int PROP_SILO = 3;
		const int PROP_CONVEYOR = 4;
		const int PROP_RECIPIENT = 5;
		const int PROP_PRODEASY = 6;
		const int PROP_PRODPLAN = 7;
		const int PROP_TTP = 8;
		const int PROP_BACKFILLREC = 9;
		const int PROP_BACKFILLPLANT = 10;
		const int PROP_CEMENTSTATION = 11;
		const int PROP_WORKSHOP = 12;
		const int PROP_MEETINGPOINT = 13;

		/// <summary>
		/// Remembered tab per dialog kind, indexed by the PROP_ constants. ShowObjectProperties
		/// updates it after every dialog it shows through the shared tail. ShowSectionProperties
		/// updates slot 0 only when the dialog closes with OK.
		/// </summary>
		PropertyTabTypeEnum[] LastSelectedTab = new PropertyTabTypeEnum[16];
		int TabSelectedIndex = 0;
		PlanningForm.ShowEnum ShowMode = ShowEnum.Sections;
		/// <summary>
		/// Root node of the section tree. Each child is one section, with one grandchild per
		/// segment, built by AddObject. It is cleared and rebuilt in SetLayout, RefreshData (via
		/// AddObject) and DeveloperGUI_Cleared, and searched by section ID in the selection
		/// handlers.
		/// </summary>
		public SimDataStorage.ItemInfoNode SectionInfoList = new SimDataStorage.ItemInfoNode(new SimDataStorage.ItemInfo(System.Guid.Empty, "All sections", 0));
		C1.Win.C1Command.C1ToolBar tools;
		/// <summary>
		/// Raised while this form itself selects or clears items in DesignControl. The 3D control's
		/// selection events are then ignored instead of being echoed back into the grid or lists
		/// that started the change.
		/// </summary>
		bool MeSendingEvent = false;
		bool[] TabInitialized = new bool[] { true, true, false };

		/// <summary>
		/// Keyed by LocationEnum. It holds each location type that already has a runtime tab, so
		/// CreateTabForObjectType builds each tab once. SetLayout empties it on every layout load.
		/// </summary>
		System.Collections.Hashtable LocationTypesInLayout = new System.Collections.Hashtable();
		/// <summary>
		/// Bit flags from SelectionInfoEnum. Bit 1 (TransportDestinations) is toggled by the
		/// toolbar command and makes the selection handlers mark destinations in the 3D view.
		/// </summary>
		int SelectionInfoToShow = 0;
		/// <summary>
		/// Borderless legend for the destination colours. MarkDestination creates it once;
		/// ClearMarkedDestinations only hides it, and the next mark shows it again.
		/// </summary>
		System.Windows.Forms.Form LegendWindow = null;
		/// <summary>
		/// Last view settings given to SetViewSettings, kept even when they could not be applied
		/// yet.
		/// </summary>
		byte[] ViewSettings;
		/// <summary>
		/// Attribute the layout is currently coloured by, or null for normal section colours.
		/// SetLayout reapplies it after a reload so the colouring survives.
		/// </summary>
		AttributeDefinition AttributeForColouring = null;

		Extensions.DeveloperGUI DesignControl;
		ExtendedPanel.ExtendedPanel extendedPanel1;
		ExtendedPanel.ExtendedPanel extendedPanelPlanning;
		C1.Win.C1Command.C1ToolBar c1ToolBar2;
		C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		C1.Win.C1Command.C1Command cShowTransportDestination;
		C1.Win.C1Command.C1CommandLink clShowTransportDestinatioons;
		System.Windows.Forms.Splitter splitter1;
		PlanningPart planningPart2;
		C1.Win.C1Command.C1CommandDock c1CommandDockBottom;
		System.Windows.Forms.Panel panelMode;
		Dotnetrix.Controls.TabControlEX tabControlDesignMode;
		Dotnetrix.Controls.TabPageEX tabPageDesign;
		Dotnetrix.Controls.TabPageEX tabPagePlanning;
		Dotnetrix.Controls.TabPageEX tabPagePlanningLocations;
		System.ComponentModel.IContainer components = null;

		#region Constructors
		/// <summary>
		/// Builds only the designer controls. Init is not called, so DesignControl stays null and
		/// most members of this form cannot be used on an instance made this way.
		/// </summary>
		public PlanningForm() : base(FormTypeEnum.Planning)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Order matters. ModelData must be set before Init, because Init hands ModelData.Layout to
		/// the 3D control. LoadData runs before the form's Load event, so its PrintData call is
		/// skipped; the grids are filled when PlanningForm_Load runs PrintData again.
		/// </summary>
		public PlanningForm(ModelDataHolder modelData, PlanningItemInfoList visibleItemsLists) : base(FormTypeEnum.Planning)
		{
			InitializeComponent();

			ModelData = modelData;
			mode = SubScreenModeEnum.TabPage;

			Init();
			VisibleItemsList = visibleItemsLists;
			LoadData(modelData);
		}
		#endregion

		#region Properties
		public FieldSelector FieldSelectorWindow
		{
			get { return planningPart2.FieldSelectorWindow;}
		}

		/// <summary>
		/// Copies DesignControl's dirty state into the base flag. Once the 3D control has reported
		/// a change, the form stays dirty even after DesignControl.Dirty is reset, until the base
		/// flag is cleared.
		/// </summary>
		public override bool Dirty
		{
			get
			{
				if (DesignControl != null && DesignControl.Dirty)
					dirty = true;

				return dirty;
			}
		}
		#endregion

		#region Form Event handling
		/// <summary>
		/// Runs when the floating vertex coordinate window is closed. It tells the 3D control to
		/// close that tool and drops MainForm's reference, so Ctrl+L can open a fresh one.
		/// </summary>
		private void toolWindows_FormClosed(object sender, FormClosedEventArgs e)
		{
			DesignControl.ManageTool(ManageToolInfo.DefinedTools.VertexCoordinatesInput, ManageToolInfo.Action.Close);
			if (MainForm.ToolWindow != null)
				MainForm.ToolWindow = null;
		}		

		/// <summary>
		/// Rebuilds the panel beside the 3D view for the chosen mode tab. Index 0 is Design, 1 is
		/// Planning (sections), 2 is Planning (locations), and higher indices are runtime tabs
		/// whose page Tag holds a LocationEnum. It is also called directly with null arguments from
		/// Initialize3DControl to apply the current tab.
		/// </summary>
		private void tabControlDesignMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.Control ctrl;
			switch (tabControlDesignMode.SelectedIndex)
			{
				case 0:
					this.SuspendLayout();
					ctrl = null;
					// Design mode keeps only the 3D view, the bottom toolbar dock and the mode tab
					// panel. RemoveAt(i--) steps the index back so the control that slides into
					// slot i is checked too.
					for (int i = 0; i < extendedPanelPlanning.Controls.Count; i++)
					{
						ctrl = extendedPanelPlanning.Controls[i];
						if (ctrl != DesignControl)
							if (ctrl != c1CommandDockBottom)
								if (ctrl != panelMode)
									extendedPanelPlanning.Controls.RemoveAt(i--);
					}

					DesignControl.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Designer);
					this.ResumeLayout();
					break;
				case 1:
					this.SuspendLayout();
					extendedPanelPlanning.Controls.Clear();
					ShowMode = ShowEnum.Sections;
					// DesignControl (Fill) goes first. WinForms docks controls from the end of the
					// collection backwards, so the left-docked list, splitter, bottom dock and
					// mode panel take their space first and the 3D view fills what remains.
					extendedPanelPlanning.Controls.AddRange(new System.Windows.Forms.Control[] { DesignControl, splitter1, planningPart2, c1CommandDockBottom, panelMode });

					DesignControl.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Planner);
					ModelData.Layout.GetDataIdentifier();
					this.ResumeLayout();
					break;
				case 2:
					C1.Win.C1Command.C1ToolBar[] bars = DesignControl.GetToolBar();

					ShowMode = ShowEnum.Objects;
					// The location list is built on first use and kept afterwards. Its width
					// copies the section grid's width, so switching tabs does not move the
					// splitter.
					if (PlanningObjects == null)
					{
						PlanningObjects = new PlanningPartObjects(ModelData, new SimDataStorage.DirtyDelegate(SetDirty), ShowObjectProperties);
						PlanningObjects.SelectionChangedEvent += new PlanningPartObjects.SelectionChangedDelegate(PlanningPartObjects_SelectionChangedEvent);
						PlanningObjects.LockType = LockType;
						PlanningObjects.LoadData(ModelData);
						PlanningObjects.Dock = DockStyle.Left;
						PlanningObjects.Width = planningPart2.Width;
					}
					extendedPanelPlanning.Controls.Clear();
					extendedPanelPlanning.Controls.AddRange(new Control[] { DesignControl, splitter1, PlanningObjects, c1CommandDockBottom, panelMode });

					ModelData.Layout.GetDataIdentifier();
					break;
				default:
					{
						this.SuspendLayout();
						extendedPanelPlanning.Controls.Clear();

						// Runtime tabs are identified by their Tag, not by their index. Only
						// Master has a list to show, and it is found in PlanningObjectsList by its
						// location type.
						LocationEnum lt = (LocationEnum)tabControlDesignMode.TabPages[tabControlDesignMode.SelectedIndex].Tag;
						PlanningPartObjects2 ppo = PlanningObjectsList.Find((PlanningPartObjects2 pp) => pp.CurrentLocationType == LocationEnum.Master);

						switch (lt)
						{
							case LocationEnum.Master:
								extendedPanelPlanning.Controls.AddRange(new Control[] { DesignControl, splitter1, ppo, c1CommandDockBottom, panelMode });
								break;
						}

						ModelData.Layout.GetDataIdentifier();

						DesignControl.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Planner);
						this.ResumeLayout();
					}
					break;
			}
			TabSelectedIndex = tabControlDesignMode.SelectedIndex;
		}
		#endregion

		#region Initialize functions
		/// <summary>
		/// Prepares the 3D control, and must run after ModelData is set. It creates DesignControl,
		/// registers one template object per placeable location type, sets the default section, and
		/// loads the saved splitter fractions. Toolbars and event wiring come later in
		/// Initialize3DControl.
		/// </summary>
		private void Init()
        {
            helpUrl = "planning.htm";
            formName = MineSim.PlanningForm_MainCaption_Text;

            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            this.extendedPanel1.BackColor = DataStorage.Instance.FrameBackgroundColor;

            this.planningPart2.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.tabControlDesignMode.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // Extra trace logging only when a debug level is set and it includes the Test bit. The
            // same test is repeated in the other setup methods.
            bool showDebug = MainForm.DebugLevel != DebugLevelEnum.None && (MainForm.DebugLevel & DebugLevelEnum.Test) != 0;

            try
            {
                DesignControl = new Extensions.DeveloperGUI();

                if (showDebug)
                    MainForm._logger.Info(string.Format("Design control created. Ref:{0}", DesignControl == null ? "null" : "Valid"));
            }
            catch (System.Exception e)
            {
                // Without a renderer the form cannot work, so the user is told and the exception
                // is rethrown, which aborts construction of the form.
                System.Windows.Forms.MessageBox.Show("Unable to initialise Direct3D renderer: (" 
													 + e.Message + "). Please restart your application.");
                throw;
            }

            DesignControl.LayoutImportedFromExternalSourceEvent += new DeveloperGUI.LayoutImportedFromExternalSourceDelegate(DesignControl_LayoutImportedFromExternalSourceEvent);

            // Templates the 3D control offers for placing. Types with a 3D model get it from their
            // embedded resource through Get3DObjectResource; silo, conveyor, the Master/Slave pair
            // and the meeting point get only a name.
            List<MovingObject> embeddedObjects = new List<MovingObject>();
            RecipientLocationData crusher = new RecipientLocationData();
            crusher.Source = crusher.Get3DObjectResource();
            crusher.Name = "Crusher";
            embeddedObjects.Add(crusher);

            LoadingBayLocationData loadingBay = new LoadingBayLocationData();
            loadingBay.Source = loadingBay.Get3DObjectResource();
            loadingBay.Name = "Loading bay";
            embeddedObjects.Add(loadingBay);

            CementStationData cementStation = new CementStationData();
            cementStation.Source = cementStation.Get3DObjectResource();
            cementStation.Name = "Cement station";
            embeddedObjects.Add(cementStation);

            TopTransferPassData ttp = new TopTransferPassData();
            ttp.Source = ttp.Get3DObjectResource();
            ttp.Name = "Top transfer pass";
            embeddedObjects.Add(ttp);

            BackfillPlantLocationData bp = new BackfillPlantLocationData();
            bp.Source = bp.Get3DObjectResource();
            bp.Name = "Backfill plant";
            embeddedObjects.Add(bp);

            BackfillRecipientLocationData brec = new BackfillRecipientLocationData();
            brec.Source = brec.Get3DObjectResource();
            brec.Name = "Backfill recipient";
            embeddedObjects.Add(brec);

            ProductionLocationData prod = new ProductionLocationData();
            prod.Source = prod.Get3DObjectResource();
            prod.Name = "Production";
            embeddedObjects.Add(prod);

            ProductionPlanLocationData prPlan = new ProductionPlanLocationData();
            prPlan.Source = prPlan.Get3DObjectResource();
            prPlan.Name = "Prod.plan";
            embeddedObjects.Add(prPlan);

            BTPData btp = new BTPData();
            btp.Source = btp.Get3DObjectResource();
            btp.Name = "Chute";
            embeddedObjects.Add(btp);

            // The Master/Slave location pair can only be placed when the DriveDevMain feature is
            // licensed.
            if (CodeUtil.HasFeature((int)Feature.FeatureEnum.DriveDevMain))
            {
                MasterLocationData masterLocationData = new MasterLocationData();
                masterLocationData.Name = "Prod.main";
                embeddedObjects.Add(masterLocationData);

                SlaveLocationData slaveLocationData = new SlaveLocationData();
                slaveLocationData.Name = "Prod.secondary";
                embeddedObjects.Add(slaveLocationData);
            }

            SiloLocationData silo = new SiloLocationData();
            silo.Name = "Silo";
            embeddedObjects.Add(silo);

            ConveyorLocationData conveyor = new ConveyorLocationData();
            conveyor.Name = "Conveyor";
            embeddedObjects.Add(conveyor);

            WorkshopData work = new WorkshopData();
            work.Source = work.Get3DObjectResource();
            work.Name = "Workshop";
            embeddedObjects.Add(work);

            MeetingLocationData meeting = new MeetingLocationData();
            meeting.Name = "Meeting point";
            embeddedObjects.Add(meeting);

            if(showDebug)
                MainForm._logger.Info("Begin adding objects to Design control created");
            // Templates are added before the layout is assigned as ModelContent.
            DesignControl.AddObjects(embeddedObjects);
            DesignControl.ModelContent = ModelData.Layout;
            if (showDebug)
                MainForm._logger.Info("Objects added to Design control");

            SectionData defaultSection = new SectionData();
            defaultSection.Name = "Section";
            // A plain default section is used until LoadData replaces it with one built from the
            // model's settings.
            DesignControl.SetSectionBase(defaultSection);

            if (SceneGraph.SectionUndevelopedDesign != null)
            {
                DesignControl.TriggerEvent(PelviNor.CommandsAndStates.SetDefaultSectionProfile, SceneGraph.SectionUndevelopedDesign.ProfileID);
            }

            // Try to read saved settings.
            try
            {
                object val = SettingsRepository.Read("PlanningForm", "PlanningPercentage", null);
                if (val != null)
                {
                    PlanningPercent = Convert.ToDouble(val);
                }
                val = SettingsRepository.Read("PlanningForm", "GANTPercentage", null);
                if (val != null)
                {
                    GantPercent = Convert.ToDouble(val);
                }

            }
            catch (System.Exception)
            {

            }

            toolTip.SetToolTip(this.tabControlDesignMode, MineSim.PlanningForm_tabControlDesignMode_Tooltip_Text);
            toolTip.SetToolTip(this.planningPart2, MineSim.PlanningForm_planningPart2_Tooltip_Text);
        }

		/// <summary>
		/// Completes setup once the form has loaded. It docks the 3D view, moves its toolbars into
		/// the bottom dock, subscribes to the 3D control, grid and Gantt events, links the grid to
		/// the 3D control, and applies the current tab layout. Exceptions are written to the
		/// console and, at the test debug level, to the log. The DriveDevMine restrictions at the
		/// end run in either case.
		/// </summary>
		private void Initialize3DControl(PlanningItemInfoList visibleItemsLists)
		{
            bool showDebug = MainForm.DebugLevel != DebugLevelEnum.None && (MainForm.DebugLevel & DebugLevelEnum.Test) != 0;

            try
            {
                if (showDebug)
                    MainForm._logger.Info("Initializing 3D engine in planning tab");

                // The siblings are taken out so they can be added back after DesignControl in the
                // order the docking needs.
                extendedPanelPlanning.Controls.Remove(splitter1);
                extendedPanelPlanning.Controls.Remove(planningPart2);
                extendedPanelPlanning.Controls.Remove(panelMode);
                extendedPanelPlanning.Controls.Remove(c1CommandDockBottom);

                this.DesignControl.Location = new System.Drawing.Point(100, 10);
                this.DesignControl.Dock = DockStyle.Fill;
                DesignControl.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Planner);
                DesignControl.BackColor = DataStorage.Instance.FrameBackgroundColor;
                DesignControl.FrameBackColor = DataStorage.Instance.BackgroundColor;
                DesignControl.LogEvent += new DeveloperGUI.LogDelegate(DesignControl_LogEvent);
                DesignControl.IntersectionChanged += new DeveloperGUI.ShowIntersectionPropertyDelegate(DesignControl_IntersectionChanged);
                DesignControl.GetIntersection += new DeveloperGUI.GetIntersectionPropertyDelegate(DesignControl_GetIntersection);
                DesignControl.SectionVisible += new DeveloperGUI.VisibleFilterDelegate(DesignControl_SectionVisible);

                if (showDebug)
                    MainForm._logger.Info("Created control and attached events");

                c1CommandDockBottom.Controls.Clear();
                C1.Win.C1Command.C1ToolBar[] bars = DesignControl.GetToolBar();
                // Running x offset for the toolbars laid side by side with an 8-pixel gap. For
                // widths 100 and 60 they go to x = 0 and x = 108, and loc ends at 176, where
                // c1ToolBar2 is placed. The top toolbar and any toolbar with another name are left
                // out.
                int loc = 0;
                for (int i = 0; i < bars.Length; i++)
                {
                    tools = bars[i];
                    tools.VisualStyle = MainForm.VisualStyleToUse;
                    switch (tools.Name)
                    {
                        case "c1ToolBarTop":
                            continue;
                        case "c1ToolBarBottom":
                            tools.Location = new System.Drawing.Point(loc, 0);
                            c1CommandDockBottom.Controls.Add(tools);
                            loc += tools.Width + 8;
                            continue;
                        case "c1ToolBarShow":
                            tools.Location = new System.Drawing.Point(loc, 0);
                            loc += tools.Width + 8;
                            c1CommandDockBottom.Controls.Add(tools);
                            continue;
                        case "c1ToolBarShowHide":
                            tools.Location = new System.Drawing.Point(loc, 0);
                            loc += tools.Width + 8;
                            c1CommandDockBottom.Controls.Add(tools);
                            break;
                    }
                }

                if (showDebug)
                    MainForm._logger.Info("Fetched toolbars");

                c1ToolBar2.Location = new System.Drawing.Point(loc, 0);
                c1CommandDockBottom.Controls.Add(c1ToolBar2);
                c1ToolBar2.Movable = true;
                c1CommandDockBottom.Refresh();

                extendedPanelPlanning.Controls.AddRange(
                    new System.Windows.Forms.Control[] { DesignControl, splitter1, planningPart2, c1CommandDockBottom, panelMode});

                // The 3D control keeps its own settings under the application's settings path plus
                // "Planning".
                DesignControl.RegistryRoot = SettingsRepository.FullRegistryPath + "Planning";
                DesignControl.ShowModelProperties += new DeveloperGUI.DisplayDelegate(DeveloperGUI_ShowModelProperties);

                planningPart2.SelectionChangedEvent += new PlanningPart.SelectionChangedDelegate(PlanningPart_SelectionChangedEvent);
                planningPart2.VisibleStateChangedEvent += new PlanningPart.VisibleStateChangedDelegate(PlanningPart_VisibleStateChangedEvent);
                planningPart2.ScrolledEvent += new PlanningPart.ScrolledDelegate(PlanningPart_ScrolledEvent);
                planningPart2.ChangedOrderEvent += new PlanningPart.ChangedOrderDelegate(PlanningPart_ChangedOrderEvent);
                planningPart2.GridResizedEvent += new PlanningPart.GridResizedDelegate(PlanningPart_GridResizedEvent);

                DependencyGANTControl.SelectionEvent += new DependencyGANTControl.SelectionDelegate(DependencyGANTControl_SelectionEvent);

                // 3d events
                SetEvents(DesignControl);

                if (showDebug)
                    MainForm._logger.Info("All events attached and 3D control added.");

                // Sub controls in planning part
                planningPart2.LayoutManager = DesignControl;
                planningPart2.DirtyCallback = SetDirty;
                // SectionInfoList is registered under key -1, the same key the add and remove
                // handlers and RefreshData use for the section root.
                visibleItemsLists.AddObjectList(SectionInfoList, -1);
                planningPart2.VisibleItemsLists = visibleItemsLists;
                planningPart2.ShowPropertiesCallback = ShowSectionProperties;
                DependencyGANTControl.ScrolledEvent += new DependencyGANTControl.ScrolledDelegate(DependencyGANTControl_ScrolledEvent);

                if (showDebug)
                    MainForm._logger.Info("Start to get visible items");
                if (visibleItemsLists != null)
                    VisibleItemsList = visibleItemsLists;

                PlanningPart_GridResizedEvent();

                // Applies whichever mode tab is selected, so the panel contents match the tab on
                // first display.
                tabControlDesignMode_SelectedIndexChanged(null, null);
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
                if (showDebug)
                    MainForm._logger.Info(string.Format("Error in initialize 3D control:{0}", e.Message));
            }

            // With DriveDevMine the layout is view-only. Deleting, drawing, placing objects,
            // importing and sectioning are switched off, and LockInterface leaves AllowEdit alone
            // in that case.
            if (CodeUtil.HasFeature((int)Feature.FeatureEnum.DriveDevMine))
            {
                DesignControl.EnableDelete = false;
                DesignControl.EnableDrawing = false;
                DesignControl.EnableObjects = false;
                DesignControl.EnableImport = false;
                DesignControl.EnableSectioning = false;
            }
		}
		#endregion

		#region Extra event handler
		/// <summary>
		/// Callback from the 3D control asking whether a vertex has its own intersection settings.
		/// It returns true only when the layout stores an entry for that vertex that is not the
		/// layout's DefaultIntersection.
		/// </summary>
		bool DesignControl_GetIntersection(Guid vertexID)
		{
			IntersectionProperty iterProp = null;
			LayoutData layout = ModelData.Layout;

			if (layout.IntersectionProperties.Count > 0 && layout.IntersectionProperties.ContainsKey(vertexID))
			{
				iterProp = layout.IntersectionProperties[vertexID];
				if (iterProp != layout.DefaultIntersection)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Opens the intersection dialog for the vertices picked in the 3D view. The settings are
		/// written back to the layout and redrawn only when the dialog ends with OK.
		/// </summary>
		void DesignControl_IntersectionChanged(List<Guid> iList)
		{
			LayoutData layout = ModelData.Layout;

			List<IntersectionProperty> iterProp = layout.GetSelectedIntersections(iList);

			IntersectionForm intDialog = new IntersectionForm(iterProp);
			if (intDialog.ShowDialog(this) == DialogResult.OK)
			{
				layout.SetSelectedIntersections(iList, iterProp);
				DesignControl.RepaintAll();
			}
		}

		/// <summary>
		/// Writes 3D engine messages to the application log with event id 3000, keeping the
		/// engine's severity and exception.
		/// </summary>
		void DesignControl_LogEvent(System.Diagnostics.EventLogEntryType type, string message, System.Exception e)
		{
			DataStorage.WriteApplicationLog(message, type, 3000, 0, null, e);
		}

		void PlanningPart_UpdateStatusMessageEvent(UpdateEnum what, string text)
		{
			UpdateStatusBar?.Invoke(what, text);
		}
		#endregion

		public void test(SceneEvent scene)
		{
		}

		#region Overrides
		/// <summary>
		/// Event subscriptions for the old model are dropped before the base class swaps ModelData,
		/// then made for the new one. New sections are based on a section built from the new
		/// model's settings.
		/// </summary>
		public override void LoadData(ModelDataHolder modelData)
		{
			if (ModelData != null)
				UnSubscribeEvents();

			base.LoadData(modelData);

			SubscribeEvents();
			SectionData section = new SectionData(modelData.Settings);
			DesignControl.SetSectionBase(section);
			DesignControl.ModelContent = ModelData.Layout;

            UpdateLayoutViewer();

			// Assign the data
			PrintData();
		}

		/// <summary>
		/// Returns null when the 3D control does not exist or the menu type has no mapping.
		/// </summary>
		public C1.Win.C1Command.C1CommandLink GetMenus(MenuType menuType)
		{
			if (DesignControl != null)
			{
                switch (menuType)
                {
                    case MenuType.File:
                        return DesignControl.GetMenu(PelviNor.MenuBar.File);
                    case MenuType.Visualization:
                        return DesignControl.GetMenu(PelviNor.MenuBar.Visualisation);
                }
			}

			return null;
		}

        public C1.Win.C1Ribbon.RibbonGroup GetCommandsFor3D(MenuType menuType)
        {
            C1.Win.C1Ribbon.RibbonGroup g = null;
            if (DesignControl != null)
            {
                switch (menuType)
                {
                    case MenuType.File:
                        g = DesignControl.GetRibbonGroup(PelviNor.MenuBar.File);
                        break;
                    case MenuType.Visualization:
                        g = DesignControl.GetRibbonGroup(PelviNor.MenuBar.Visualisation);
                        break;
                }
            }

            return g;
        }

        /// <summary>
        /// Serialised camera and view state from the 3D control. DesignControl must exist.
        /// </summary>
        public byte[] GetViewSettings()
        {
            var res = DesignControl.GetViewSettings();

            return res;
        }

        /// <summary>
        /// The bytes are stored in every case but applied to the 3D control only after the Load
        /// handler has set LoadComplete. Errors while applying are logged and not rethrown.
        /// </summary>
        public void SetViewSettings(byte[] data)
        {
            try
            {
                ViewSettings = data;
                if (ViewSettings != null && LoadComplete)
                {
                    DesignControl.SetViewSettings(ViewSettings);
                }
            }
            catch (System.Exception e)
            {
                MainForm._logger.ErrorFormat("Error in set view settings:{0}", e.Message);
            }
        }

        /// <summary>
        /// Keys go first to the base class, then to planningPart2 if the focus is inside it, and
        /// only then to the shortcuts below. Each step runs only while e.Handled is still false.
        /// Shortcuts without a modifier check (S, F, T, P, Z, W and plus) fire with any modifiers
        /// held.
        /// </summary>
        public override void KeyDownPressed(System.Windows.Forms.KeyEventArgs e)
		{
			base.KeyDownPressed(e);

			// Get the focused control
			System.Windows.Forms.Control ctrl = MainForm.GetFocusedControl();

			// Walks up from the focused control, so focus on any child of the grid counts as focus
			// on the grid.
			while (ctrl != null && ctrl != planningPart2)
				ctrl = ctrl.Parent;

			if (!e.Handled && ctrl == planningPart2)
				planningPart2.KeyDownPressed(e);

			if (!e.Handled)
			{
				switch (e.KeyCode)
				{
					// Delete is ignored when the 3D control has deletion switched off, for example
					// under DriveDevMine. What it removes depends on ShowMode.
					case System.Windows.Forms.Keys.Delete:
						if (!DesignControl.EnableDelete)
							break;
						switch (ShowMode)
						{
							case PlanningForm.ShowEnum.Sections:
								var selection = planningPart2.SelectedObjects;
								if (selection != null && selection.Count > 0)
								{
									// Button2 makes No the default answer, so pressing Enter on
									// the prompt does not delete anything.
									if (MessageBox.Show("Do you want to delete all selected sections?!", "Delete sections", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
									{
										planningPart2.UnselectAll();

										// RemoveSections takes an ArrayList, so the grid's
										// selection is copied into one.
										ArrayList TempList = new ArrayList();
										for (int i = 0; i < selection.Count; i++)
										{
											TempList.Add(selection[i]);
										}
										DesignControl.RemoveSections(TempList);
									}
								}
								e.Handled = true;
								break;

							case PlanningForm.ShowEnum.Objects:
								LocationData[] rockPile = PlanningObjects.SelectedObjects;
								// Each selected location is removed from the 3D control one by
								// one, with a single repaint after all of them.
								if (rockPile != null && rockPile.Length > 0)
									if (MessageBox.Show("Do you want to delete all selected objects?!", "Delete objects", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
									{
										PlanningObjects.UnselectAll();

										for (int i = 0; i < rockPile.Length; i++)
										{
											DesignControl.RemoveObject(rockPile[i]);
										}
										DesignControl.RepaintAll();
									}
								e.Handled = true;
								break;
						}
						break;
					case System.Windows.Forms.Keys.L:
						if (e.Control)
						{
							PelviNor.ManageToolInfo manageToolResult = null;
							// The coordinate input tool is opened only if it is currently closed,
							// and shown in its own always-on-top window. Ctrl+L is marked handled
							// even when the tool was already open.
							manageToolResult = DesignControl.ManageTool(ManageToolInfo.DefinedTools.VertexCoordinatesInput, ManageToolInfo.Action.Query);
							if (manageToolResult.Result == ManageToolInfo.ToolStatus.Closed)
							{
								manageToolResult = DesignControl.ManageTool(ManageToolInfo.DefinedTools.VertexCoordinatesInput, ManageToolInfo.Action.Open);
								if (manageToolResult.Result == ManageToolInfo.ToolStatus.Ok)
								{
									MainForm.ToolWindow = CreateToolWindow(manageToolResult.ToolControl);
									MainForm.ToolWindow.Show();
								}
							}

							e.Handled = true;
						}
						break;
					case System.Windows.Forms.Keys.A:
						if (e.Control)
						{
							planningPart2.SelectAll();
							e.Handled = true;
						}
						break;
					case System.Windows.Forms.Keys.Subtract:
					case System.Windows.Forms.Keys.OemMinus:
						// Minus only acts without modifiers, unlike plus below.
						if (e.Modifiers == System.Windows.Forms.Keys.None)
						{
							DesignControl.RunCommand(PelviNor.Instruction.Down);
							e.Handled = true;
						}
						break;
					case System.Windows.Forms.Keys.Add:
					case System.Windows.Forms.Keys.Oemplus:
						DesignControl.RunCommand(PelviNor.Instruction.Up);
						e.Handled = true;
						break;
					case System.Windows.Forms.Keys.S:
						DesignControl.RunCommand(PelviNor.Instruction.SplitSection);
						e.Handled = true;
						break;
					case System.Windows.Forms.Keys.D:
						if (e.Modifiers == System.Windows.Forms.Keys.Control)
						{
							// Only drawing images are removed; the layout geometry is kept, as the
							// prompt states.
							if (System.Windows.Forms.MessageBox.Show("Do you want to remove all images from the drawing? This will not affect the layout itself.", "Delete images", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							{
								ArrayList images = ModelData.Layout.GetImages();

								for (int i = 0; i < images.Count; i++)
									ModelData.Layout.RemoveImageAt(0);
							}
							e.Handled = true;
						}
						else if (e.Modifiers == System.Windows.Forms.Keys.None)
						{
							DesignControl.RunCommand(PelviNor.Instruction.ShowDesign);
							e.Handled = true;
						}
						break;
					case System.Windows.Forms.Keys.F:
						DesignControl.RunCommand(PelviNor.Instruction.ShowFront);
						e.Handled = true;
						break;
					case System.Windows.Forms.Keys.F11:
						// Ctrl+Alt+F11 paints every segment by development state using the heading
						// profile, with state colour 2. This key is not marked handled.
						if (e.Control && e.Alt && ModelData.Layout != null)
						{
							var mgr = DesignControl.GetManager();
							DesignControl.ShowSegmentStates = true;
							DesignControl.DrawUsingSectionColour = false;
							mgr.SetDefaultSectionProfile(SectionProfileTypeEnum.Heading, 2);
							// Reset colour trough the heading class
							int colourFromState                   = 2;
							List<SectionData> sectionInstanceList = ModelData.Layout.GetSectionList();
							List<SectionData> subList             = null;
							SectionAppearance profileToShowAt     = null;
							SectionData subSection                = null;
							// Index 0 is a dark translucent green for segments of ordinary
							// sections. Index 1 is solid blue for segments whose parent is a
							// development section.
							List<float[]> headColours             = new List<float[]>
							{
								new float[] { .1f, 0.2f, 0.1f, 0.5f  },
								new float[] { 0, 0, 1, 1            }, // blue = developing section                 
							};

							if (sectionInstanceList != null)
							{
								SceneGraph.SectionDevelopedDesign.ProfileID = 2; // Use heading profile
								int colourIndex = 0;
								for (int i = 0; i < sectionInstanceList.Count; i++) // Set colours using headings
								{
									subList = sectionInstanceList[i].GetSegmentList();

									for (int index = 0; index < subList.Count; index++) // Assign colour to the heading profile
									{
										subSection = subList[index];

										subSection.ClearState();

										// The casts assume that every segment's Parent is a
										// SectionData and that segments of development sections
										// are DevelopmentSection instances.
										if (((SectionData)subSection.Parent).DevelopmentSection) // Normal heading
										{
											// A segment still in development gets a state marker
											// at the metres already done. For example, 12 m done
											// of a 40 m production distance places the marker at
											// 12 m. Directed, reversed headings pass false as the
											// third argument.
											if (subSection.MetersDoneAtStart < subSection.ProductionDistance) // In development
											{
												if (((DevelopmentSection)subSection).IsDirected() && 
													((DevelopmentSection)subSection).IsReversed()) // Normal heading
												{
													profileToShowAt = new SectionAppearance(colourFromState, subSection.MetersDoneAtStart, false);
												}
												else
												{
													profileToShowAt = new SectionAppearance(colourFromState, subSection.MetersDoneAtStart);
												}
												subSection.AddState(profileToShowAt);
											}

											colourIndex = 1;
										}
										else
										{
											colourIndex = 0;
										}

										subSection.SetColour(headColours[colourIndex]);
									}
								}
							}
						}
						break;

					case System.Windows.Forms.Keys.H:
						// Ctrl+Alt+H removes, from each section, only the first segment shorter
						// than 0.01 and then moves on to the next section.
						if (e.Control && e.Alt)
						{
							// Remove the first too short segment of every section
							List<SectionData> sections = ModelData.Layout.GetSectionList();
							double minLength = 0.01;
							for (int i = 0; i < sections.Count; i++)
							{
								bool removed = false;
								List<Section> segments = sections[i].GetSegments();
								for (int index = 0; index < segments.Count; index++)
								{
									if (((SectionData)segments[index]).Length < minLength)
									{
										removed = true;
										ArrayList toRemove = new ArrayList();
										toRemove.Add(segments[index]);
										DesignControl.RemoveSections(toRemove);
										break;
									}
								}
								// Sections where a short segment was removed become visible by
								// user choice, and all others become hidden by user choice. The
								// final Visible value still comes from ModelData.GetVisibility.
								sections[i].VisibleByUser = removed;
								sections[i].Visible = ModelData.GetVisibility(sections[i]);
							}
						}
						break;

					case System.Windows.Forms.Keys.T:
						DesignControl.RunCommand(PelviNor.Instruction.TopView);
						e.Handled = true;
						break;

					case System.Windows.Forms.Keys.Y:
						if (e.Control)
						{
							e.Handled = true;
							DesignControl.TriggerEvent(PelviNor.CommandsAndStates.Print);
						}
						break;
					case System.Windows.Forms.Keys.R:
						if (!e.Control && !e.Alt)
						{
							DesignControl.RunCommand(PelviNor.Instruction.RotateAround);
							e.Handled = true;
						}
						else if (e.Control && e.Alt)
						{
							// Reset the saved sizes of the columns so that they return to default
							SettingsRepository.Remove("PlanningForm", "PlanningPercentage");
							SettingsRepository.Remove("PlanningForm", "GANTPercentage");
						}
						break;
					case System.Windows.Forms.Keys.P:
						DesignControl.RunCommand(PelviNor.Instruction.Perspective);
						e.Handled = true;
						break;
					case System.Windows.Forms.Keys.Z:
						DesignControl.RunCommand(PelviNor.Instruction.Zoom);
						e.Handled = true;
						break;
					case System.Windows.Forms.Keys.W:
						DesignControl.RunCommand(PelviNor.Instruction.Walk);
						e.Handled = true;
						break;
				}
			}
		}

		/// <summary>
		/// The grid saves after the base class. DesignControl's dirty flag is cleared, but the
		/// form's own flag is left to the base class.
		/// </summary>
		public override void SaveData()
		{
			base.SaveData();

			planningPart2.SaveData();
			DesignControl.Dirty = false;
		}

		public void UpdateData()
		{
			planningPart2.PrintData(false);
		}

		/// <summary>
		/// None allows editing in the 3D view. Any other lock makes it read-only but keeps the
		/// property view on, so users can still inspect objects. The lock is passed on to every
		/// side list that exists.
		/// </summary>
		public override void LockInterface(LockTypeEnum lockType)
		{
			this.LockType = lockType;
			if (!CodeSupport.CodeUtil.HasFeature((int)Feature.FeatureEnum.DriveDevMine))
			{
				switch (lockType)
				{
					case LockTypeEnum.None:
						DesignControl.AllowEdit = true;
						break;
					default:
						DesignControl.AllowEdit = false;
						DesignControl.EnableProperty = true;
						break;
				}
			}
			if (planningPart2 != null)
				planningPart2.LockType = lockType;
			if (PlanningObjects != null)
				PlanningObjects.LockType = lockType;
			if (PlanningObjectsList != null)
				for (int i = 0; i < PlanningObjectsList.Count; i++)
					PlanningObjectsList[i].LockType = lockType;
		}

		/// <summary>
		/// Only sections are tracked in SectionInfoList, so other removed items are ignored here.
		/// </summary>
		public void RemoveObject(SimDataStorage.ItemInfoNode removedItem)
		{
			if (removedItem.Data.GetGraphicObject() is SectionData)
				SectionInfoList.RemoveItem(removedItem.Data.ItemID);
		}
		#endregion

        public void SetColourTable(List<int[]> colourTable)
        {
			if (DesignControl != null)
			{
                DesignControl.ColourCodeTable = colourTable;
			}
        }

        #region Get Manager
        public Extensions.DevManager GetManager()
		{
			return DesignControl.GetManager();
		}

		/// <summary>
		/// Colours segments by a section attribute, then repaints. A GUID of Guid.Empty restores
		/// normal colouring. attr must not be null and ModelData.Layout must exist, otherwise
		/// nothing happens.
		/// </summary>
		public void ShowLayoutWithAttributeColours(AttributeDefinition attr)
		{
			if (ModelData.Layout != null)
			{
                // Reset: every segment takes its parent section's WinColour again, and the 3D view
                // draws section colours.
                if (attr.GUID.Equals(Guid.Empty))
                {
                    AttributeForColouring = null;
                    // Standard delete function
                    DesignControl.DrawUsingSectionColour = true;
                    List<SectionData> sectionInstanceList = ModelData.Layout.GetSectionList();
                    List<SectionData> subList      = null;
                    SectionData sdata              = null;

                    for (int i = 0; sectionInstanceList != null && i < sectionInstanceList.Count; i++) // Set colours using aspect
                    {
                        sdata = sectionInstanceList[i];

                        subList = sectionInstanceList[i].GetSegmentList();

                        for (int i2 = 0; i2 < subList.Count; i2++) // Assign colour to the aspect
                        {
                            sdata = subList[i2];

                            sdata.WinColour = sectionInstanceList[i].WinColour; // back to standard colours
                        }
                    }
                }
                else
                {
                    // Each section's attribute value is looked up in the attribute's colour table,
                    // and all its segments get that colour. For example, with a table {"High" →
                    // red}, a section valued "High" turns red. A value of "Low", or no value,
                    // falls back to light blue.
                    AttributeForColouring = attr;

                    // Read attribute value and assign colour
                    Color defaultColour = Color.LightBlue;
                    DesignControl.DrawUsingSectionColour = false;
                    List<SectionData> sectionInstanceList = ModelData.Layout.GetSectionList();
                    List<SectionData> subList   = null;
                    SectionData sdata           = null;

                    if (sectionInstanceList != null)
                    {
                        string value = null;
                        for (int i = 0; i < sectionInstanceList.Count; i++) // Set colours using aspect
                        {
                            sdata = sectionInstanceList[i];

                            value = sdata.GetAttributeValue(attr.GUID);

                            Color colourToAssign;
                            if (value != null && attr.AttributeColours != null && attr.AttributeColours.ContainsKey(value))
                                colourToAssign = Color.FromArgb(attr.AttributeColours[value]);
                            else
                                colourToAssign = defaultColour;
                            subList = sectionInstanceList[i].GetSegmentList();

                            for (int i2 = 0; i2 < subList.Count; i2++) // Assign colour to the aspect
                            {
                                sdata = subList[i2];

                                sdata.WinColour = colourToAssign;
                            }
                        }
                    }
                }

                DesignControl.RepaintAll();
			}
		}

		/// <summary>
		/// Collects the file formats the 3D engine can import (from the drive design and DXF tools)
		/// or export (from the design export tool). It keeps only those the licence allows and
		/// returns null when none remain.
		/// </summary>
		public List<SyvoLia.Baseclasses.ImportExportFormat> GetImportExportFormatsFrom3DEngine(bool import)
		{
			List<SyvoLia.Baseclasses.ImportExportFormat> res = null;
			ManageToolInfo toolRes;

			if (import)
			{
				res = new List<SyvoLia.Baseclasses.ImportExportFormat>();
				toolRes = DesignControl.ManageTool(ManageToolInfo.DefinedTools.AutomaticDriveDesign, ManageToolInfo.Action.SupportedFormatInfo);
				if (toolRes.Result == ManageToolInfo.ToolStatus.Ok)
					res.AddRange(toolRes.ImportFormats);
				toolRes = DesignControl.ManageTool(ManageToolInfo.DefinedTools.DXFDrawingImport, ManageToolInfo.Action.SupportedFormatInfo);
				if (toolRes.Result == ManageToolInfo.ToolStatus.Ok)
					res.AddRange(toolRes.ImportFormats);
			}
			else
			{
				res = new List<SyvoLia.Baseclasses.ImportExportFormat>();
				toolRes = DesignControl.ManageTool(ManageToolInfo.DefinedTools.ExportDesign, ManageToolInfo.Action.SupportedFormatInfo);
				if (toolRes.Result == ManageToolInfo.ToolStatus.Ok)
					res.AddRange(toolRes.ExportFormats);
			}

			if (res != null)
			{
				for (int i = 0; i < res.Count; i++) // Only show export functions with license support.
				{
					SyvoLia.Baseclasses.ImportExportFormat iofo = res[i];

					// A format with no licence list is always kept. With a list, it stays if any
					// listed feature is licensed. For example, [5, 9] stays when feature 9 is
					// licensed. An empty list leaves n at 0, which equals Count, so that format is
					// removed.
					if (iofo.RequiredLicense != null)
					{
						int n;
						for (n = 0; n < iofo.RequiredLicense.Count; n++) // Search for feature IN this instance that tells the function can be ran!
						{
							if (CodeUtil.HasFeature(iofo.RequiredLicense[n])) break; // Right one!
						}

						// i-- compensates for RemoveAt so the entry that moves into slot i is
						// checked next.
						if (n >= iofo.RequiredLicense.Count) res.RemoveAt(i--); // Feature wasn't used in license!
					}
				}

				if (res.Count == 0) res = null; // No export formats to show due to license!
			}

			return res;
		}
		#endregion

		#region Form overrides

		/// <summary>
		/// Detaches the grid and every side list from their data events so the closed form no
		/// longer receives them.
		/// </summary>
		public override void OnFormClosing()
        {
            base.OnFormClosing();

            if (this.planningPart2 != null)
               this.planningPart2.UnSubscribeEvents();

            if (this.PlanningObjects != null)
               this.PlanningObjects.UnSubscribeEvents();

            if (this.PlanningObjectsList != null)
               foreach (var item in this.PlanningObjectsList)
                  item.UnSubscribeEvents();
        }

		/// <summary>
		/// Used around bulk changes. The grid stops redrawing, and section add and modify events
		/// from the 3D control are skipped until EndUpdate rebuilds everything.
		/// </summary>
		public override void BeginUpdate()
		{
			planningPart2.BeginUpdate();
			enablemodifiedEvents = false;
		}

		public override void EndUpdate()
		{
			planningPart2.EndUpdate();
			enablemodifiedEvents = true;
			// This rebuilds what was skipped: every section is added again, then it saves the
			// import tables, copies section attributes to segments and reloads the grid from them.
			RefreshData();
			DesignControl_LayoutImportedFromExternalSourceEvent();
		}

		#endregion

		#region Layout display mode
		/// <summary>
		/// Applies a layout display mode and repaints. It does nothing when there is no layout or
		/// the mode is already active. Modes other than Default and Headings are only recorded.
		/// </summary>
		public void SetLayoutDisplayMode(LayoutDisplayModeEnum displayMode)
		{
			if (ModelData.Layout != null && displayMode != LayoutDisplayMode)
			{
				LayoutDisplayMode        = displayMode;

				// Set colours
				var mgr = DesignControl.GetManager();

				switch (displayMode)
				{
					case LayoutDisplayModeEnum.Default:
						// Default only turns state drawing off. State markers added by Headings
						// stay on the segments and are cleared by the next Headings pass.
						DesignControl.ShowSegmentStates      = false;    // Fixed-length segments defined in-state
						DesignControl.DrawUsingSectionColour = true;     // Show colour as defined in data layout
						break;
					case LayoutDisplayModeEnum.Headings:

						DesignControl.ShowSegmentStates      = true;     // Show special annotation for devel/normal
                        DesignControl.DrawUsingSectionColour = true;     // Show colour as defined in data layout
						mgr.SetDefaultSectionProfile(SectionProfileTypeEnum.Heading, 2);// Reset colour trough the heading class

						// Headings uses state colour 3. It clears each segment's state first, so
						// repeated calls do not pile up markers.
						int colourFromState = 3;
						List<SectionData> sectionInstanceList = ModelData.Layout.GetSectionList();
						List<SectionData> subList = null;
						SectionAppearance profileToShowAt = null;
						SectionData subSection = null;

						if (sectionInstanceList != null)
						{
							SceneGraph.SectionDevelopedDesign.ProfileID = 2; // Use heading profile
							for (int i = 0; i < sectionInstanceList.Count; i++) // Set colours using headings
							{
								subList = sectionInstanceList[i].GetSegmentList();

								for (int index = 0; index < subList.Count; index++) // Assign colour to the heading profile
								{
									subSection = subList[index];

									subSection.ClearState();
									profileToShowAt = null;

									if (((SectionData)subSection.Parent).DevelopmentSection) // Normal heading
									{
										// With a production distance of 50 m: 20 m done gives a
										// marker at 20 m, 0 m done gives no marker, and 50 m or
										// more done gives a marker over the whole segment length.
										// Segments of ordinary sections always get a whole-length
										// marker.
										if (subSection.MetersDoneAtStart < subSection.ProductionDistance) // In development
										{
											if (subSection.MetersDoneAtStart > 0)
											{
												if (((DevelopmentSection)subSection).IsDirected() && 
													((DevelopmentSection)subSection).IsReversed()) // Normal heading
												{
													profileToShowAt = new SectionAppearance(colourFromState, subSection.MetersDoneAtStart, false);
												}
												else
												{
													profileToShowAt = new SectionAppearance(colourFromState, subSection.MetersDoneAtStart);
												}
											}
										}
										else
										{
											profileToShowAt = new SectionAppearance(colourFromState, subSection.Length);
										}
									}
									else
									{
										profileToShowAt = new SectionAppearance(colourFromState, subSection.Length);
									}

									if (profileToShowAt != null)
										subSection.AddState(profileToShowAt);
								}
							}
						}
						break;
				}

				mgr.RepaintAll();
			}
		}
        #endregion

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
        }

        #region Event handling

        private void SubscribeEvents()
        {
        }
        #endregion

        private void UnSubscribeEvents()
        {
        }

        /// <summary>
        /// Wraps a tool control from the 3D engine in an always-on-top window sized to the control
        /// and titled with its name. Closing the window runs toolWindows_FormClosed to close the
        /// tool.
        /// </summary>
        private System.Windows.Forms.Form CreateToolWindow(System.Windows.Forms.UserControl ctrl)
		{
			System.Windows.Forms.Form toolWindows = new System.Windows.Forms.Form();
			toolWindows.TopMost = true;
			toolWindows.Text = ctrl.Name;
			toolWindows.ClientSize = ctrl.Size;
			ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
			toolWindows.Controls.Add(ctrl);
			toolWindows.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.toolWindows_FormClosed);
			return toolWindows;
		}

		/// <summary>
		/// Reloads all sub-controls and the 3D layout from ModelData. It does nothing before the
		/// Load handler has set LoadComplete. The location list's events are off while it reloads.
		/// </summary>
		private void PrintData()
		{
            bool showDebug = MainForm.DebugLevel != DebugLevelEnum.None && (MainForm.DebugLevel & DebugLevelEnum.Test) != 0;
            if (this.LoadComplete && ModelData != null)
            {
				if (this.PlanningObjects != null)
					this.PlanningObjects.EnableEvents = false;

                // Cleared here and refilled by SetLayout further down, after the grid and lists
                // have loaded.
                SectionInfoList.Clear();
                if (showDebug)
                    MainForm._logger.Info("Cleared section infos");

                Guid layoutGuid = Guid.Empty;
                if (ModelData.Layout != null)
                {
                    layoutGuid = ModelData.Layout.GetDataIdentifier();
                }

                if (showDebug)
                    MainForm._logger.Info("Start to load sub-controls");

                if (this.planningPart2 != null)
                {
                    this.planningPart2.LoadData(ModelData);
                }
                if (this.PlanningObjects != null)
                {
                    this.PlanningObjects.LoadData(ModelData);
                    this.PlanningObjects.EnableEvents = true;
                }
				if (this.PlanningObjectsList != null)
				{
					for (int i = 0; i < this.PlanningObjectsList.Count; i++)
					{
						var p = this.PlanningObjectsList[i];
						// Each runtime list reloads only its own location type.
						p.LoadData(ModelData, this.PlanningObjectsList[i].CurrentLocationType);
					}
				}
				if (showDebug)
                    MainForm._logger.Info("Finished loading sub controls - shall assign layout to design control");
                // Assigning the property to itself runs its setter again with the current value.
                ModelData.Settings.WorkTimeDistributionType = ModelData.Settings.WorkTimeDistributionType;
                if (DesignControl != null)
                {
                    SetLayout(ModelData.Layout);

                    if (showDebug)
                        MainForm._logger.Info("Assigned layout to design control");

                    // User data key 100 holds the saved view settings as a byte array.
                    if (ModelData.UserData.ContainsKey(100))
                    {
                        SetViewSettings((byte[])ModelData.UserData[100]);
                    }

                    DesignControl.RepaintAll();
                    // Cleared last so that loading the layout does not count as an edit.
                    DesignControl.Dirty = false;
                }
            }
		}

        private void FillSections()
        {
            
        }

		/// <summary>
		/// Callback given to the grid, the side lists and every property dialog so that any edit
		/// there marks the form dirty.
		/// </summary>
		private void SetDirty()
		{
			dirty = true;
		}

		/// <summary>
		/// Subscribes this form to the section, location and model-content events of the 3D
		/// control.
		/// </summary>
		private void SetEvents(DeveloperGUI layout)
		{
			// Events from 3D GUI
			layout.SectionSelected += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SectionSelected);
			layout.SectionUnselected += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SectionUnselected);
			layout.SectionAdded += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SectionAdded);
			layout.SectionRemoved += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SectionRemoved);
			layout.SelectionCleared += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SelectionCleared);
			layout.SectionModified += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_SectionModified);
			layout.Cleared += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_Cleared);

			layout.ObjectSelected += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ObjectSelected);
			layout.ObjectUnselected += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ObjectUnselected);
			layout.ObjectRemoved += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ObjectRemoved);
			layout.ObjectAdded += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ObjectAdded);
			layout.ObjectModified += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ObjectModified);

			layout.ModelContentChanged += new Extensions.DeveloperGUI.NotifyDelegate(DeveloperGUI_ModelContentChanged);
		}

		/// <summary>
		/// Opens the property dialog that matches the first location's type. All locations in the
		/// list are treated as that type, and an empty list fails on locList[0]. Master, BTP,
		/// process location and meeting point show their own dialog. The other types build a
		/// PropertyForm that the shared code at the end shows on the last used tab. Unknown types
		/// throw.
		/// </summary>
		private void ShowObjectProperties(List<LocationData> locList)
		{
			int i;
			List<PropertyTab> tabList = null;
			List<ILTobject> ltObjList = null;
			PropertyForm propertyForm = null;
			GeneralLT startTabObject = null;
			int tabIndex = -1;

			// Every location must implement IDependentObject; the cast is checked when ToList runs
			// here.
			List<IDependentObject> dependentList = locList.Cast<IDependentObject>().ToList();
			DependentListPropertyPage dependentMasters = null;

			switch (locList[0].LocationSpecificType)
			{
				case LocationEnum.WorkShop:
					tabList = new List<PropertyTab>();
					WorkshopGeneral tabWork = new WorkshopGeneral(locList, ModelData);
					tabList.Add(tabWork);
					propertyForm = new PropertyForm(ModelData, "Workshop properties", locList, tabList, true, SetDirty);
					tabIndex = PROP_WORKSHOP;
					break;
				case LocationEnum.Recipient:
					tabList = new List<PropertyTab>();
					RecipientGeneral tabRec = new RecipientGeneral(locList, ModelData);
					tabList.Add(tabRec);
					RecipientReceiveSchema tabRecRec = new RecipientReceiveSchema(locList, ModelData);
					tabList.Add(tabRecRec);
					RecipientAvailability tabRecAval = new RecipientAvailability(locList, ModelData);
					tabList.Add(tabRecAval);
					RecipientFlow tabRecFlow = new RecipientFlow(locList, ModelData);
					tabList.Add(tabRecFlow);
					RecipientAdvanced tabRecAdv = new RecipientAdvanced(locList, ModelData);
					tabList.Add(tabRecAdv);
					propertyForm = new PropertyForm(ModelData, "Recipient properties", locList, tabList, true, SetDirty);
					tabIndex = PROP_RECIPIENT;
					break;
				case LocationEnum.ProductionEasy:
					tabList = new List<PropertyTab>();
					ProductionEasyGeneral tabProd = new ProductionEasyGeneral(locList, ModelData);
					tabList.Add(tabProd);
					ltObjList = new List<ILTobject>();
					for (i = 0; i < locList.Count; i++) // Assign list item pointer location
						ltObjList.Add((ILTobject)locList[i]);
					startTabObject = new GeneralLT(ltObjList, ModelData);
					tabList.Add(startTabObject);
					propertyForm = new PropertyForm(ModelData, "Production location properties", locList, tabList, true, SetDirty);
					tabIndex = PROP_PRODEASY;
					break;
				case LocationEnum.ProductionAdvanced:
					tabList = new List<PropertyTab>();
					
					ProductionPlanGeneral tabProdPlan = new ProductionPlanGeneral(locList, ModelData);
					tabList.Add(tabProdPlan);
					ltObjList = new List<ILTobject>();
					for (i = 0; i < locList.Count; i++) // Assign list item pointer location
						ltObjList.Add((ILTobject)locList[i]);
					startTabObject = new GeneralLT(ltObjList, ModelData);
					tabList.Add(startTabObject);

					// Truck loading parameters are offered only if the first location allows truck
					// transport.
					if (locList[0].AllowedTransportMethods.Any(a => a == TransportMethodEnum.Truck))
						tabList.Add(new Property_boxes.TruckLoadingParameters(locList, ModelData));

					dependentMasters = new DependentListPropertyPage(dependentList, DependentListPropertyPage.DependentPropertyTypeEnum.MasterObjectsInList, ModelData, true);
					tabList.Add(dependentMasters);
					dependentMasters = new DependentListPropertyPage(dependentList, DependentListPropertyPage.DependentPropertyTypeEnum.SlaveObjectsInList, ModelData, true);
					tabList.Add(dependentMasters);
					propertyForm = new PropertyForm(ModelData, "Production plan properties", locList, tabList, true, SetDirty);
					tabIndex = PROP_PRODPLAN;
					break;
				case LocationEnum.TTP:
					tabList = new List<PropertyTab>();
					TopTransferGeneral tabRecTtp = new TopTransferGeneral(locList, ModelData);
					tabList.Add(tabRecTtp);
					propertyForm = new PropertyForm(ModelData, "Top transfer properties", locList, tabList, true, SetDirty);
					tabIndex = PROP_TTP;
					break;
				case LocationEnum.BackfillPlant:
					tabList = new List<PropertyTab>();
					BackfillPlantGeneral tabRecBplant = new BackfillPlantGeneral(locList, ModelData);
					tabList.Add(tabRecBplant);
					propertyForm = new PropertyForm(ModelData, "Backfill plant properties", locList, tabList, true, SetDirty);
					tabIndex = PROP_BACKFILLPLANT;
					break;
				case LocationEnum.BackfillRecipient:
					tabList = new List<PropertyTab>();
					BackfillRecipientGeneral tabBackfillRecipGen = new BackfillRecipientGeneral(locList, ModelData);
					tabList.Add(tabBackfillRecipGen);
					BackfillRecipientMethod tabBackfillRecipmethod = new BackfillRecipientMethod(locList, ModelData);
					tabList.Add(tabBackfillRecipmethod);
					propertyForm = new PropertyForm(ModelData, "Backfill recipient properties", locList, tabList, true, SetDirty);
					tabIndex = PROP_BACKFILLREC;
					break;
				case LocationEnum.CementStation:
					tabList = new List<PropertyTab>();
					CementStationGeneral tabRecCplant = new CementStationGeneral(locList, ModelData);
					tabList.Add(tabRecCplant);
					propertyForm = new PropertyForm(ModelData, "Cement station properties", locList, tabList, true, SetDirty);
					tabIndex = PROP_CEMENTSTATION;
					break;
				case LocationEnum.LoadingBay1:
					try
					{
						tabList = new List<PropertyTab>();
						LoadingBayGeneral tabLbGen = new LoadingBayGeneral(locList, ModelData);
						tabList.Add(tabLbGen);
						LoadingBayLoad tabLbLoad = new LoadingBayLoad(locList, ModelData);
						tabList.Add(tabLbLoad);
						LoadingBayLT tabLbLt = new LoadingBayLT(locList, ModelData);
						tabList.Add(tabLbLt);
						LocationAdvanced tabLbAdv = new LocationAdvanced(locList, ModelData);
						tabList.Add(tabLbAdv);
						dependentMasters = new DependentListPropertyPage(dependentList, DependentListPropertyPage.DependentPropertyTypeEnum.MasterObjectsInList, ModelData, true);
						dependentMasters.ShowLinkAction = true;
						dependentMasters.AllowLinksToObjects = false;
						// Loading bays link to masters only through element transitions to BTP
						// locations, not to other objects.
						dependentMasters.AddLinkActionTypeToLocation(LinkActionTypeEnum.ElementTransition, LocationEnum.BTP);
						tabList.Add(dependentMasters);
						propertyForm = new PropertyForm(ModelData, "Loading bay properties", locList, tabList, true, SetDirty);
						tabIndex = PROP_LOADINGBAY;
					}
					catch (System.Exception)
					{

					}
					break;
				case LocationEnum.Silo:
					try
					{
						tabList = new List<PropertyTab>();
						SiloGeneral tabSiloGen = new SiloGeneral(locList, ModelData);
						tabList.Add(tabSiloGen);
						SiloLT tabSiloLt = new SiloLT(locList, ModelData);
						tabList.Add(tabSiloLt);
						SiloAdvanced tabSiloAdv = new SiloAdvanced(locList, ModelData);
						tabList.Add(tabSiloAdv);
						propertyForm = new PropertyForm(ModelData, "Silo properties", locList, tabList, true, SetDirty);
						tabIndex = PROP_SILO;
					}
					catch (System.Exception)
					{
					}
					break;
				case LocationEnum.Conveyor:
					try
					{
						tabList = new List<PropertyTab>();
						ConveyorGeneral tabConveyorGen = new ConveyorGeneral(locList, ModelData);
						tabList.Add(tabConveyorGen);
						ConveyorProperties tabconveyorAdv = new ConveyorProperties(locList, ModelData);
						tabList.Add(tabconveyorAdv);
						dependentMasters = new DependentListPropertyPage(dependentList, DependentListPropertyPage.DependentPropertyTypeEnum.MasterObjectsInList, ModelData, true);
						tabList.Add(dependentMasters);
						DependentListPropertyPage dependentSlaves = new DependentListPropertyPage(dependentList, DependentListPropertyPage.DependentPropertyTypeEnum.SlaveObjectsInList, ModelData, true);
						tabList.Add(dependentSlaves);
						propertyForm = new PropertyForm(ModelData, "Conveyor properties", locList, tabList, true, SetDirty);
						tabIndex = PROP_CONVEYOR;
					}
					catch (System.Exception)
					{
					}
					break;
				case LocationEnum.Master:
					try
					{
						tabList = new List<PropertyTab>();
						VCRGeneral wasteSiloGeneral = new VCRGeneral(locList, ModelData);
						tabList.Add(wasteSiloGeneral);
						VCRData wasteSiloLt = new VCRData(locList, ModelData);
						tabList.Add(wasteSiloLt);
						PropertyTab proBackfillControl = new ProductionBackfillControl(locList, ModelData);
						tabList.Add(proBackfillControl);
						PropertyTab proAllowedMinerals = new ObjectMinerals(locList, ModelData);
						tabList.Add(proAllowedMinerals);
						dependentMasters = new DependentListPropertyPage(dependentList, DependentListPropertyPage.DependentPropertyTypeEnum.MasterObjectsInList, ModelData, true);
						tabList.Add(dependentMasters);
						DependentListPropertyPage dependentSlaves = new DependentListPropertyPage(dependentList, DependentListPropertyPage.DependentPropertyTypeEnum.SlaveObjectsInList, ModelData, true);
						tabList.Add(dependentSlaves);
						propertyForm = new PropertyForm(ModelData, "Production location properties", locList, tabList, true, SetDirty);

						// Master shows its dialog here and leaves propertyForm null, so the shared
						// code at the end and LastSelectedTab are skipped. After OK, both the
						// location list and the Master runtime list redraw the edited locations.
						if (propertyForm.ShowDialog(this) == DialogResult.OK)
						{
							if (this.PlanningObjects != null && propertyForm.DirtyTabs != 0) // Change of location
								for (i = 0; i < locList.Count; i++) // Update all items visually
									this.PlanningObjects.UpdateGraphicObject(locList[i]);

							if (PlanningObjectsList != null) // Planning part object (add, remove etc.)
							{
								PlanningPartObjects2 ppo = PlanningObjectsList.Find((PlanningPartObjects2 pp) => pp.CurrentLocationType == LocationEnum.Master);

								if (ppo != null) // Graphic part
								{
									for (i = 0; i < locList.Count; i++) // Update all items visually
										ppo.UpdateGraphicObject(locList[i]);
								}
							}
						}

						propertyForm = null;
					}
					catch (System.Exception)
					{

					}
					break;
				case LocationEnum.Slave:
					// Only the first slave's master ID is checked. The masters of all slaves found
					// in the layout are collected, and this method runs again on them, so the
					// Master dialog opens.
					if (((SlaveLocationData)locList[0]).MasterLocationID != Guid.Empty)
					{
						List<LocationData> masterList = new List<LocationData>();
						MasterLocationData locAtLayout = null;
						for (i = 0; i < locList.Count; i++) // Other loc is master location
						{
							locAtLayout = (MasterLocationData)ModelData.Layout.FindLocation(((SlaveLocationData)locList[i]).MasterLocationID);

							if (locAtLayout != null)
								masterList.Add(locAtLayout);
						}

						this.ShowObjectProperties(masterList);
					}
					else
					{
						MessageBox.Show(string.Format("The location {0} hasn't any connected locations. Connect a master location and try again!",
							locList[0].Name), "Location properties", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					break;
				case LocationEnum.ProcessLocation:
					// After OK, each location is passed through the object-modified handler so the
					// location list redraws it.
					PropertyProcessLocation processDialog = new PropertyProcessLocation(locList, SetDirty, ModelData);
					if (processDialog.ShowDialog(this) == DialogResult.OK)
					{
						for (i = 0; i < locList.Count; i++) // Update all items visually
							DeveloperGUI_ObjectModified(new SceneEvent(SceneEvent.EventSet.OBJECT, SceneEvent.EventType.MODIFY, locList[i]));
					}
					break;
				case LocationEnum.BTP:
					try
					{
						tabList = new List<PropertyTab>();
						BTPGeneral tabbtpGeneral = new BTPGeneral(locList, ModelData);
						tabList.Add(tabbtpGeneral);
						ltObjList = new List<ILTobject>();
						for (i = 0; i < locList.Count; i++) // Assign list item pointer location
							ltObjList.Add((ILTobject)locList[i]);
						startTabObject = new GeneralLT(ltObjList, ModelData);
						tabList.Add(startTabObject);

						if (locList[0].AllowedTransportMethods.Any(a => a == TransportMethodEnum.Truck))
							tabList.Add(new Property_boxes.TruckLoadingParameters(locList, ModelData));

						propertyForm = new PropertyForm(ModelData, "Production location properties", locList, tabList, true, SetDirty);
						LocationAdvanced tabChuteAdv = new LocationAdvanced(locList, ModelData);
						tabList.Add(tabChuteAdv);

						if (propertyForm.ShowDialog(this) == DialogResult.OK)
						{
							if (this.PlanningObjects != null && propertyForm.DirtyTabs != 0) // Change of location
								for (i = 0; i < locList.Count; i++) // Update all items visually
									this.PlanningObjects.UpdateGraphicObject(locList[i]);

							if (PlanningObjectsList != null)
							{
								PlanningPartObjects2 ppo = PlanningObjectsList.Find((PlanningPartObjects2 pp) => pp.CurrentLocationType == LocationEnum.Master);

								if (ppo != null)
								{
									for (i = 0; i < locList.Count; i++) // Update all items visually
										ppo.UpdateGraphicObject(locList[i]);
								}
							}
						}

						propertyForm = null;
					}
					catch (System.Exception ex)
					{
						MainForm._logger.ErrorFormat("Error when object properties for {0} is shown: {1}", locList[0].Name, ex.Message);
					}
					break;
				case LocationEnum.MeetingLocation:
					tabList = new List<PropertyTab>();
					MeetingPointGeneral tabMeeting = new MeetingPointGeneral(locList, ModelData);
					tabList.Add(tabMeeting);
					propertyForm = new PropertyForm(ModelData, "Meeting point properties", locList, tabList, true, SetDirty);
					// The meeting point dialog is shown here. propertyForm is then cleared, so its
					// tab choice is not remembered.
					propertyForm.ShowDialog(this);
					propertyForm = null;
					tabIndex = PROP_MEETINGPOINT;
					break;
				default:
					throw new System.Exception("Not supported location type!");
			}

			if (propertyForm != null)
			{
				// Every type that reaches this point with a form has set tabIndex to one of the
				// PROP_ constants. The range check falls back to the General tab when tabIndex is
				// -1.
				propertyForm.CurrentSelectedTab = tabIndex >= 0 && tabIndex < LastSelectedTab.Length ? LastSelectedTab[tabIndex] : PropertyTabTypeEnum.General;
				if (propertyForm.ShowDialog(this) == DialogResult.OK)
					if (this.PlanningObjects != null && propertyForm.DirtyTabs != 0) // Change of location
						for (i = 0; i < locList.Count; i++) // Update all items visually
							this.PlanningObjects.UpdateGraphicObject(locList[i]);

				LastSelectedTab[tabIndex] = propertyForm.CurrentSelectedTab;
			}
		}

		/// <summary>
		/// Adds, once per location type, a mode tab with a list of that type's locations. Only
		/// Master has a tab ("Stopes"). The type is recorded before building, so a failed build is
		/// not retried. Errors are swallowed.
		/// </summary>
		private void CreateTabForObjectType(LocationEnum locType)
		{
			if (LocationTypesInLayout.Contains(locType))
				return; // The type of location tab is already created

			LocationTypesInLayout.Add(locType, true);

			int saveIndex = tabControlDesignMode.SelectedIndex;
			tabControlDesignMode.SuspendLayout();
			switch(locType)
			{
				case LocationEnum.Master:

					try
					{
						C1.Win.C1Command.C1ToolBar[] bars = DesignControl.GetToolBar();

						PlanningPartObjects2 ppo = null;
						if (PlanningObjectsList == null)
						{
							PlanningObjectsList = new List<PlanningPartObjects2>();
							ppo = new PlanningPartObjects2(ModelData, VisibleItemsList, locType, SetDirty, ShowObjectProperties);
							ppo.SelectionChangedEvent += new PlanningPartObjects2.SelectionChangedDelegate(PlanningPartObjects_SelectionChangedEvent);
							ppo.VisibleStateChangedEvent += new PlanningPartObjects2.VisibleStateChangedDelegate(PlanningPart_VisibleStateChangedEvent);
							ppo.LockType = LockType;
							PlanningObjectsList.Add(ppo);
							ppo.Dock = DockStyle.Left;
							ppo.Width = planningPart2.Width;
							ppo.LoadData(ModelData, locType);
						}
						else
						{
							ppo = PlanningObjectsList.Find((PlanningPartObjects2 pp) => pp.CurrentLocationType == locType);

							if (ppo.CurrentLocationType != locType)
								ppo.LoadData(ModelData, locType);
						}

						// The panel is rebuilt with the new list, and the selection changes that
						// follow rebuild it again through the tab handler.
						extendedPanelPlanning.Controls.Clear();
						extendedPanelPlanning.Controls.AddRange(new Control[] { DesignControl, splitter1, ppo, c1CommandDockBottom, panelMode });

						// Find tab page for this location
						int selectIndex;
						for (selectIndex = 0; selectIndex < tabControlDesignMode.TabCount; selectIndex++)
						{
							if (tabControlDesignMode.TabPages[selectIndex].Tag != null)
							{
								LocationEnum tag = (LocationEnum)tabControlDesignMode.TabPages[selectIndex].Tag;
								if (tag == locType)
									break; // Found!
							}
						}

						// No page with this Tag exists yet, so a new one is appended and selected.
						// A page left from an earlier layout is reused, because SetLayout clears
						// only the type registry, not the tab pages.
						if (selectIndex >= tabControlDesignMode.TabCount)
						{
							string name = "Loc";
							switch (locType)
							{
								case LocationEnum.Master:
									name = "Stopes";
									break;
							}

							TabPage tp = new TabPage(name);
							tp.Tag = locType;
							tabControlDesignMode.TabPages.Add(tp);
							tabControlDesignMode.SelectedIndex = tabControlDesignMode.TabCount - 1;
						}
						else
						{
							tabControlDesignMode.SelectedIndex = selectIndex; // Change to this one
						}
					}
					catch (System.Exception)
					{

					}
					break;
			}
			// Restores the previously selected tab, which runs the tab handler again. For example,
			// from tab 1 the new page at index 3 is selected briefly, then index 1 returns and the
			// section grid is shown beside the 3D view.
			tabControlDesignMode.SelectedIndex = saveIndex;
			tabControlDesignMode.ResumeLayout();
		}

		/// <summary>
		/// Shows the colour legend, building it on the first call, and asks the layout to mark one
		/// destination location in the given colour.
		/// </summary>
		private void MarkDestination(SyvoLia.Baseclasses.LocationData loc, Color markColor)
		{
			// Add legend
			if (LegendWindow == null)
			{
				LegendWindow = new System.Windows.Forms.Form();
				LegendWindow.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				LegendWindow.BackColor = System.Drawing.Color.PaleGreen;
				LegendWindow.Location = this.DesignControl.PointToScreen(this.DesignControl.Location);
				LegendWindow.Show();
				int i;
				System.Windows.Forms.Label lb = null;
				System.Drawing.Graphics gr = LegendWindow.CreateGraphics();
				SizeF size = gr.MeasureString("XXX", LegendWindow.Font);
				// Rows are one text height plus 5 pixels apart. With a text height of 13, the four
				// labels sit at y = 5, 23, 41 and 59. The window size is the last label's
				// bottom-right corner plus a 10-pixel margin.
				int height = (int)(size.Height + 5);
				string[] destinations = new string[4] { "Ore dest 1 = Orange", "Ore dest 2 = Yellow", "Waste dest 1 = Blue", "Waste dest 2 = Light blue" };
				for (i = 0; i < 4; i++)
				{
					lb = new System.Windows.Forms.Label();
					lb.Height = (int)size.Height;
					size = gr.MeasureString(destinations[i] + "XXX", LegendWindow.Font);
					lb.Width = (int)size.Width;
					lb.Location = new System.Drawing.Point(5, 5 + i * height);
					lb.Text = destinations[i];
					LegendWindow.Controls.Add(lb);
				}
				LegendWindow.Height = lb.Bottom + 10;
				LegendWindow.Width = lb.Right + 10;
				LegendWindow.TopMost = true;
			}
			else
			{
				LegendWindow.Visible = true;
			}
			this.ModelData.Layout.MarkDestination(SyvoLia.Baseclasses.Helper.ConvertColour(markColor), loc);
		}

		/// <summary>
		/// Hides the legend without disposing it and removes all destination markings from the
		/// layout, when there is one.
		/// </summary>
		private void ClearMarkedDestinations()
		{
			if (LegendWindow != null)
				LegendWindow.Visible = false;
			if (ModelData.Layout != null)
				ModelData.Layout.ClearDestinations();
		}

		/// <summary>
		/// Loads a layout into the section tree, the visible list and the 3D control, and creates
		/// runtime tabs for the location types present. Each stage has its own try block. A failure
		/// while building the visible list, for example, is logged and the layout is still assigned
		/// to the 3D control.
		/// </summary>
		private void SetLayout(LayoutData layout)
		{
			LocationTypesInLayout.Clear();
			var showDebug = MainForm.DebugLevel != DebugLevelEnum.None && (MainForm.DebugLevel & DebugLevelEnum.Test) != 0;

            if (showDebug)
                MainForm._logger.Info(string.Format("Set layout:{0}", layout == null ? "nothing" : "Exist"));
			if (layout != null)
			{
				try
				{
					SectionInfoList.Clear();
					ArrayList SectionList = layout.GetSections();
					// Mining sections
					if (SectionInfoList.Children.Count == 0 && SectionList != null)
					{
						// sort is false here, since the visible list is sorted once below instead
						// of per section.
						for (int i = 0; i < SectionList.Count; i++) // Build model layout information structure
							AddObject(SectionList[i], false);
					}

					// Locations
					var locList = layout.GetLocations();
					if (locList != null)
					{
						for (int i = 0; i < locList.Count; i++) // Find location types to add to tabs
						{
							var lt = locList[i].LocationSpecificType;

							if (!LocationTypesInLayout.Contains(lt))
							{
								switch (lt)
								{
									case LocationEnum.Master:
										CreateTabForObjectType(lt);
										break;
									default:
										break;
								}
							}
						}
					}
					// Images - nothing to add for the visibility list
				}
				catch (System.Exception e)
				{
					Console.WriteLine(e.Message);
                    if (showDebug)
                        MainForm._logger.Info(string.Format("Error in setting 3D layout: {0}", e.Message));

				}

                if (showDebug)
                    MainForm._logger.Info(string.Format("Layout section count:{0}. Adding sort fields to other planning tabs",layout == null ? 0 : layout.SectionCount));

				try
				{
					VisibleItemsList.AddObjectList(SectionInfoList, -1);
					planningPart2.VisibleItemsLists = VisibleItemsList;

                    if (showDebug)
                        MainForm._logger.Info(string.Format("Added visible items list to planning part 2. Items:{0}", VisibleItemsList == null ? 0 : VisibleItemsList.Count));
					// The earlier sort must finish before the list is sorted again by object
					// field. An empty layout clears the visible list instead.
					if (layout.SectionCount > 0)
					{
						// Make sure that the sorting is performed.
						VisibleItemsList.WaitUntilSorted();

						PlanningItemInfo itemInfo = VisibleItemsList.FindInfo(FieldTypeEnum.SortingLocation, -1);
						bool isSorting = itemInfo.CurrentlySorting;
						bool isSorted = itemInfo.Sorted;

						VisibleItemsList.Sort(FieldTypeEnum.FieldObject, -1, true);
					}
					else
					{
						VisibleItemsList.Clear();
					}
				}
				catch (System.Exception e)
				{
                    if (showDebug)
                        MainForm._logger.Info(string.Format("Visible item list assignment error:{0}. Stack trace:{1}", e.Message, e.StackTrace));
				}

				// Final, will assign the layout to our control
				try
				{
					DesignControl.ModelContent = ModelData.Layout;
				}
				catch (System.Exception e)
				{
                    if (showDebug)
                        MainForm._logger.Info(string.Format("Layout assignment error:{0}. Stack trace:{1}", e.Message, e.StackTrace));
				}

				if (SceneGraph.SectionUndevelopedDesign != null)
				{
					DesignControl.TriggerEvent(PelviNor.CommandsAndStates.SetDefaultSectionProfile, SceneGraph.SectionUndevelopedDesign.ProfileID);
				}

				DesignControl.Dirty = false;

				// Attribute colouring chosen before the reload is applied again to the new section
				// objects.
				if (AttributeForColouring != null)
					ShowLayoutWithAttributeColours(AttributeForColouring);

			}
		}
		// Add the item pointer to the visibility list
		private SimDataStorage.ItemInfoNode AddObject(object theObject, bool sort)
		{
			SimDataStorage.ItemInfoNode newInfoNode = null;

			if (theObject is SectionData)
			{
				SectionData theSection = null;

				theSection = (SectionData)theObject;

				newInfoNode = new SimDataStorage.ItemInfoNode(theObject);
				SectionInfoList.Children.Add(newInfoNode, PelviNor.CommandHandler.CheckHierarchy);

				// Add subsections for easy visibility search
				List<Section> sectionList = theSection.GetSegments();
				if (sectionList != null)
				{
					SimDataStorage.ItemInfoNode newInfoSubNode = null;

					for (int i = 0; i < sectionList.Count; i++) // Build model layout information structure
					{
						newInfoSubNode = new SimDataStorage.ItemInfoNode(new ItemInfo(sectionList[i]));
						newInfoNode.Children.Add(newInfoSubNode, PelviNor.CommandHandler.CheckHierarchy);
					}
				}
				newInfoNode.Expanded = false;
			}

			return newInfoNode;
		}
		#region Display properties
		/// <summary>
		/// Opens the property dialog for the given sections. It has general, development, minerals
		/// (with DriveDevMain), master and slave dependency tabs. The tab choice is remembered only
		/// when the dialog ends with OK. Any exception is shown to the user as a warning instead of
		/// being rethrown.
		/// </summary>
		private void ShowSectionProperties(List<SectionData> secList)
		{
			try
			{
				List<IDependentObject> dependentList = secList.Cast<IDependentObject>().ToList();
				DependentListPropertyPage dependentMasters = null;

				List<PropertyTab> tabList = new List<PropertyTab>();
				SectionGeneral tabGeneral = new SectionGeneral(secList, ModelData, LockType);
                tabGeneral.DefinedLocations = ModelData.Layout.GetDefaults().GetObjects();
				tabList.Add(tabGeneral);

				SectionDevelopment tabMining = new SectionDevelopment(secList, ModelData);
				tabList.Add(tabMining);

				if (CodeUtil.HasFeature((int)Feature.FeatureEnum.DriveDevMain))
				{
					SectionMinerals tabMinerals = new SectionMinerals(secList, ModelData);
					tabList.Add(tabMinerals);
				}

				dependentMasters = new DependentListPropertyPage(dependentList, DependentListPropertyPage.DependentPropertyTypeEnum.MasterObjectsInList, ModelData, false);
				tabList.Add(dependentMasters);
				dependentMasters = new DependentListPropertyPage(dependentList, DependentListPropertyPage.DependentPropertyTypeEnum.SlaveObjectsInList, ModelData, false);
				dependentMasters.ShowLinkAction = true;
				// Sections may link their slaves to loading bays through element transitions.
				dependentMasters.AddLinkActionTypeToLocation(LinkActionTypeEnum.ElementTransition, LocationEnum.LoadingBay1);
				tabList.Add(dependentMasters);

				PropertyForm secPropertyForm = new PropertyForm(ModelData, "Section properties", secList, tabList, false, SetDirty);
				secPropertyForm.CurrentSelectedTab = this.LastSelectedTab[PROP_SECTION];

				if (secPropertyForm.ShowDialog(this) == DialogResult.OK)
				{
					this.LastSelectedTab[PROP_SECTION] = secPropertyForm.CurrentSelectedTab;
					// Grid rows are redrawn only when a tab reported a change.
					if (secPropertyForm.DirtyTabs != 0)
						for (int i = 0; i < secList.Count; i++) // Update all sections visually
							this.planningPart2.UpdateGraphicSection(secList[i]);
				}
			}
			catch (System.Exception e)
			{
				MessageBox.Show(e.Message, "Section error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		#endregion

		#region Matching functions between visible item lists and graphical visibility list
		/// <summary>
		/// Rebuilds the section tree, the visible list and the grid rows from the current layout.
		/// EndUpdate calls it after a bulk change.
		/// </summary>
		private void RefreshData()
		{
			SimDataStorage.ItemInfoNode root;

			// Only the visible list is cleared here. AddObject appends the sections to
			// SectionInfoList again. As in PrintData, nothing is added before the Load handler
			// has registered SectionInfoList with the visible list; Load then lists every section.
			VisibleItemsList.Clear();
			if (LoadComplete && ModelData.Layout != null && ModelData.Layout.SectionCount > 0)
			{
				List<SectionData> sList = ModelData.Layout.GetSectionList();

				for (int i = 0; i < sList.Count; i++) // Build model layout information structure
				{
					var si = AddObject(sList[i], true);

					VisibleItemsList.ObjectAdded(si, -1);
				}

				// Build visibility info
				root = (SimDataStorage.ItemInfoNode)VisibleItemsList.FlattenedVisibleItems[-1];
				for (int i = 0; i < root.Children.Count; i++) // Build model layout information structure
				{
					this.planningPart2.ObjectAdded((SimDataStorage.ItemInfoNode)root.Children[i], i);
				}
			}
		}
		#endregion

		#region Event handling
		// Buildup
		private void DeveloperGUI_SectionSelected(PelviNor.SceneEvent action)
		{
			if (!MeSendingEvent)
			{
				List<SimDataStorage.ItemInfoNode> sectionVisibility = new List<SimDataStorage.ItemInfoNode>();

				SectionData sec = (SectionData)action.Subject;
				SimDataStorage.ItemInfoNode vis = SectionInfoList.FindItem(sec.ID);
				if (vis != null) // Should NOT be null...
				{
					sectionVisibility.Add(vis);
					planningPart2.SelectObject(sec);
				}

				if ((SelectionInfoToShow & 1) != 0) // Clear markings if selected
					ClearMarkedDestinations();
				if (sec.DevelopmentSection)
				{
					if (sec.ActivityCycle != null)
					{
						if ((SelectionInfoToShow & 1) != 0)
						{
							//MarkDestination
							Activity blastAct = sec.ActivityCycle.FindActivity(ActivityTypeEnum.Blasting);
							if (blastAct != null)
							{
								LocationData dest = null;
								for (int i = 0; i < blastAct.LTInfo.Count; i++)
								{
									DestinationEnum destEnum = blastAct.LTInfo[i].TransportDestinationType;
									// continue moves to the next LTInfo entry. Waste, OtherOre and
									// the random types are skipped. OtherWaste and Ore are marked
									// inside the switch. break (None or any value not listed)
									// leaves only the switch, so those entries are marked by the
									// code after it. For example, entries [Ore/rock 0, Waste/rock
									// 2, None/rock 1] mark the first in orange and the third in
									// yellow.
									switch (destEnum)
									{
										case DestinationEnum.Waste:
											continue;
										case DestinationEnum.OtherWaste:
										case DestinationEnum.Ore:
											dest = ModelData.Layout.FindLocation(blastAct.LTInfo[i].TransportDestinationID);
											MarkDestination(dest, DestinationColours[(int)blastAct.LTInfo[i].RockType]);
											continue;
										case DestinationEnum.OtherOre:
										case DestinationEnum.RandomWaste:
											continue;
										case DestinationEnum.RandomOre:
											continue;
										case DestinationEnum.None:
											break;
										default:
											break;
									}
									dest = ModelData.Layout.FindLocation(blastAct.LTInfo[i].TransportDestinationID);
									MarkDestination(dest, DestinationColours[(int)blastAct.LTInfo[i].RockType]);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens properties for what is selected in the 3D view. Nothing happens under the
		/// NoChanges lock.
		/// </summary>
		private void DeveloperGUI_ShowModelProperties(PelviNor.SceneEvent.EventSet scope, ArrayList list)
		{
			if (LockType == LockTypeEnum.NoChanges)
				return;

			int i;
			List<SectionData> tmpSections;
			LocationEnum refType;
			List<LocationData> lList = null;
			switch (scope)
			{
				case SceneEvent.EventSet.SECTION:
					tmpSections = new List<SectionData>();
					for (i = 0; i < list.Count; i++) // Collect all of them
						tmpSections.Add((SectionData)list[i]);
					ShowSectionProperties(tmpSections);
					break;

				case SceneEvent.EventSet.OBJECT:
					// Only locations of the first location's type are shown. For a selection of
					// two silos and a conveyor, the silo dialog opens for the two silos.
					refType = ((LocationData)list[0]).LocationSpecificType; // First type in list
					lList = new List<LocationData>(); // Collect all of the same type
					for (i = 0; i < list.Count; i++)
					{
						if (((LocationData)list[i]).LocationSpecificType == refType)
							lList.Add((LocationData)list[i]);
					}
					ShowObjectProperties(lList);

					break;

				case SceneEvent.EventSet.StaticImage:
					DesignControl.CreateSubForm(new ImageControl((MovingObject)list[0], DesignControl), "Static structure properties", true, false);
					break;
			}
		}

		/// <summary>
		/// Mirrors a 3D section unselection into the grid and removes destination markings when
		/// marking is on.
		/// </summary>
		private void DeveloperGUI_SectionUnselected(PelviNor.SceneEvent action)
		{
			if (!MeSendingEvent)
			{
				SectionData sd = (SectionData)action.Subject;

				planningPart2.UnselectObject(sd);
				List<SimDataStorage.ItemInfoNode> sectionVisibility = new List<SimDataStorage.ItemInfoNode>();
				sectionVisibility.Add(SectionInfoList.FindItem(sd.ID));

				if ((SelectionInfoToShow & 1) != 0) // Clear markings if selected
					ClearMarkedDestinations();
			}
		}

		/// <summary>
		/// Handles a section drawn in the 3D view. It is skipped between BeginUpdate and EndUpdate.
		/// Missing activity cycle, rock property and face profile are filled from the model's
		/// defaults; the face profile is filled only if the default exists and is active. The
		/// section is then added to the tree, the visible list and the grid. Errors are shown and
		/// rethrown to the 3D control.
		/// </summary>
		private void DeveloperGUI_SectionAdded(PelviNor.SceneEvent action)
		{
            try
            {
                if (this.enablemodifiedEvents)
                {
                    var theSect = (SectionData)action.Subject;

                    if (ModelDataHolder.DefinedActivityCycles != null)
                        if (ModelDataHolder.DefinedActivityCycles.DefaultGuidForNewSections != Guid.Empty &&
                                theSect.ActivityCycle == null)
                            theSect.SetActivityCycle(this.ModelData, 
													 ModelDataHolder.DefinedActivityCycles.FindCycle(
													 ModelDataHolder.DefinedActivityCycles.DefaultGuidForNewSections));

                    if (!ModelDataHolder.DefinedRockProperties.UseAsDefaultGUID.Equals(Guid.Empty))
                        if (theSect.RockPropertyGUID.Equals(Guid.Empty))
                            theSect.RockPropertyGUID = ModelDataHolder.DefinedRockProperties.UseAsDefaultGUID;

                    if (!ModelDataHolder.DefinedFaceProfiles.UseAsDefaultGUID.Equals(Guid.Empty))
                    {
                        if (theSect.FaceProfileGuid.Equals(Guid.Empty))
                        {
                            FaceProfile profile = ModelDataHolder.DefinedFaceProfiles.FindProfile(
                                                  ModelDataHolder.DefinedFaceProfiles.UseAsDefaultGUID);

                            if (profile != null && profile.Active)
                                theSect.FaceProfileGuid = ModelDataHolder.DefinedFaceProfiles.UseAsDefaultGUID;
                        }
                    }

                    SimDataStorage.ItemInfoNode info = AddObject(action.Subject, true);

                    this.VisibleItemsList.ObjectAdded(info, -1);
                    SimDataStorage.ItemInfoNode root = (SimDataStorage.ItemInfoNode)this.VisibleItemsList.FlattenedVisibleItems[-1];
                    // The grid row comes from the section's position among the visible items of
                    // the section root, so the new row matches the current sort.
                    int index = root.GetVisibleIndexOf(info);
                    this.planningPart2.ObjectAdded(info, index);
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
                throw;
            }
		}

		/// <summary>
		/// Removes a deleted section from the tree, the visible list and the grid. The tree node is
		/// found through the status data attached to the section. This handler is not paused by
		/// BeginUpdate.
		/// </summary>
		private void DeveloperGUI_SectionRemoved(PelviNor.SceneEvent action)
		{
			SectionData sec = (SectionData)action.Subject;
			SimDataStorage.ItemInfoStatusData si = ((IStatusDataObject)sec).GetStatusData<SimDataStorage.ItemInfoStatusData>();
			this.RemoveObject(si.ItemLink);
			// The visible list returns the row index the section had, which the grid needs to
			// delete the right row.
			int index = this.VisibleItemsList.ObjectRemoved(si.ItemLink, -1);
			this.planningPart2.ObjectRemoved(si.ItemLink, index);
		}

		/// <summary>
		/// Mirrors a 3D location selection into the location lists. With destination marking on, a
		/// loading bay's loading and transport destinations are marked for every destination type,
		/// coloured by rock type.
		/// </summary>
		private void DeveloperGUI_ObjectSelected(PelviNor.SceneEvent action)
		{
			if (!MeSendingEvent)
			{
				List<SimDataStorage.ItemInfoNode> sectionVisibility = new List<SimDataStorage.ItemInfoNode>();

				LocationData loc = null;
				object subject = action.Subject;
				if (subject is MovingObject && subject is LocationData)
				{
					loc = (LocationData)subject;

					if ((SelectionInfoToShow & 1) != 0)
					{
						ClearMarkedDestinations();

						// Show
						bool active = false;
						Activity checkAct = null;
						switch (loc.LocationSpecificType)
						{
							case LocationEnum.LoadingBay1:
								active = true;
								checkAct = ((LoadingBayLocationData)loc).LoadingAndTransportActivity;
								break;
							default:
								break;
						}

						if(active)
						{
							LocationData dest = null;
							for(int i = 0; i < checkAct.LTInfo.Count; i++) // All ROCK types is show = 3 destinations
							{
								DestinationEnum destEnum = checkAct.LTInfo[i].TransportDestinationType;
								switch(destEnum)
								{
									case DestinationEnum.Waste:
									case DestinationEnum.OtherWaste:
									case DestinationEnum.RandomWaste:
										dest = ModelData.Layout.FindLocation(checkAct.LTInfo[i].TransportDestinationID);
										MarkDestination(dest, DestinationColours[(int)checkAct.LTInfo[i].RockType]);
										break;
									case DestinationEnum.Ore:
									case DestinationEnum.OtherOre:
									case DestinationEnum.RandomOre:
										dest = ModelData.Layout.FindLocation(checkAct.LTInfo[i].TransportDestinationID);
										MarkDestination(dest, DestinationColours[(int)checkAct.LTInfo[i].RockType]);
										break;
								}
							}
						}
					}

					if (this.PlanningObjects != null)
						this.PlanningObjects.SelectObject((LocationData)subject);

					if (this.PlanningObjectsList != null)
					{
						var ppo = PlanningObjectsList.Find((PlanningPartObjects2 pp) => pp.CurrentLocationType == LocationEnum.Master);
						if (ppo != null)
							ppo.SelectObject((LocationData)subject);
					}
				}
			}
		}

		/// <summary>
		/// Everything here, including clearing the runtime lists and the markings, runs only once
		/// the location list has been created.
		/// </summary>
		private void DeveloperGUI_ObjectUnselected(PelviNor.SceneEvent action)
		{
			if (!MeSendingEvent && this.PlanningObjects != null)
			{
				LocationData loc = (LocationData)action.Subject;
				this.PlanningObjects.UnselectObject(loc);
				List<SimDataStorage.ItemInfoNode> sectionVisibility = new List<SimDataStorage.ItemInfoNode>();
				sectionVisibility.Add((SimDataStorage.ItemInfoNode)this.PlanningObjects.FindObject(loc.ID));

				if (this.PlanningObjectsList != null)
					for (int i = 0; i < this.PlanningObjectsList.Count; i++)
						this.PlanningObjectsList[i].UnselectObject(loc);

				if ((SelectionInfoToShow & 1) != 0)
					ClearMarkedDestinations();
			}
		}

		private void DeveloperGUI_ObjectRemoved(PelviNor.SceneEvent action)
		{
			if (this.PlanningObjects != null)
			{
				LocationData locData = (LocationData)action.Subject;
				this.PlanningObjects.RemoveObject(locData);
			}
		}

		private void DeveloperGUI_ObjectModified(PelviNor.SceneEvent action)
		{
			// No data changed but possibly calculated (dependent) rock capacity...

			if (this.PlanningObjects != null)
				this.PlanningObjects.UpdateGraphicObject((LocationData)action.Subject);
		}

		/// <summary>
		/// Adds a new 3D location to the location list and to each runtime list of its type. The
		/// first Master location creates the Stopes tab. A failure in the location list is shown
		/// and rethrown.
		/// </summary>
		private void DeveloperGUI_ObjectAdded(PelviNor.SceneEvent action)
		{
			var loc = (LocationData)action.Subject;
			if (this.PlanningObjects != null)
			{
				try
				{
					this.PlanningObjects.AddLocation(loc);
				}
				catch (System.Exception ex)
				{
					MessageBox.Show(ex.Message);
					throw;
				}
			}
			if (this.PlanningObjectsList != null)
			{
				var ld = (LocationData)action.Subject;
				for (int i = 0; i < this.PlanningObjectsList.Count; i++)
					if (PlanningObjectsList[i].CurrentLocationType == ld.LocationSpecificType)
						this.PlanningObjectsList[i].AddLocation(ld);
			}

			// Special type of location
			if (!LocationTypesInLayout.Contains(loc.LocationSpecificType))
			{
				switch (loc.LocationSpecificType)
				{
					case LocationEnum.Master:
						CreateTabForObjectType(loc.LocationSpecificType);
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Pushes the grid's selection into the 3D view. MeSendingEvent stays set while the 3D
		/// control is cleared and reselected, so the events this raises are not echoed back into
		/// the grid.
		/// </summary>
		private void PlanningPart_SelectionChangedEvent(List<ItemInfoNode> selection)
		{
			this.MeSendingEvent = true;
			ItemInfoNode node = null;

			DesignControl.ClearSelection();
			if (selection != null)
			{
				for (int i = 0; i < selection.Count; i++) // Go through list
				{
					node = selection[i];
					if (node.Data.ItemType == ItemInfo.ItemTypeEnum.Section)
					{
						DesignControl.Select((SyvoLia.Baseclasses.Section)(SectionData)node.Data.GetGraphicObject());
					}
				}
			}
			this.MeSendingEvent = false;
		}

		/// <summary>
		/// The 3D view cleared its selection, so the grid and every side list are cleared too, and
		/// markings are removed if marking is on.
		/// </summary>
		private void DeveloperGUI_SelectionCleared(PelviNor.SceneEvent action)
		{
			if (!MeSendingEvent)
			{
				planningPart2.UnselectAll();
				if (PlanningObjects != null)
					this.PlanningObjects.UnselectAll();
				if (PlanningObjectsList != null)
					for (int i = 0; i < this.PlanningObjectsList.Count; i++)
						this.PlanningObjectsList[i].UnselectAll();

				if ((SelectionInfoToShow & 1) != 0 && ModelData.Layout != null)
					ClearMarkedDestinations();
			}
		}

		private void PlanningPart_VisibleStateChangedEvent(SimDataStorage.ItemInfoNode iiNode, int changedItems)
		{
		}

		private void PlanningPart_ScrolledEvent(int newValue)
		{
		}

		/// <summary>
		/// A Gantt chart pick becomes the only selection. The grid and runtime lists are cleared
		/// before MeSendingEvent is raised, then the item is selected in the 3D view and in the
		/// grid or lists according to whether it is a section or a location.
		/// </summary>
		private void DependencyGANTControl_SelectionEvent(SimDataStorage.ItemInfoNode item)
		{
			planningPart2.UnselectAll();
			if (PlanningObjectsList != null)
				for (int i = 0; i < this.PlanningObjectsList.Count; i++)
					this.PlanningObjectsList[i].UnselectAll();

			MeSendingEvent = true;

			DesignControl.ClearSelection();
			object graphicObject = null;
			if (item != null)
				graphicObject = item.Data.GetGraphicObject();

			// Select new
			if (graphicObject != null)
			{
				if (graphicObject is SectionData)
				{
					DesignControl.Select((SyvoLia.Baseclasses.Section)(SectionData)graphicObject);
					this.planningPart2.SelectObject((SectionData)graphicObject);
				}
				else
				{
					this.DesignControl.Select((MovingObject)(LocationData)graphicObject);
					if (this.PlanningObjectsList != null)
						for (int i = 0; i < this.PlanningObjectsList.Count; i++)
							this.PlanningObjectsList[i].SelectObject(graphicObject);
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

		private void DeveloperGUI_SectionModified(PelviNor.SceneEvent action)
		{
			// Paused between BeginUpdate and EndUpdate, like section adds.
			if (this.enablemodifiedEvents)
			{
				// The division must be updated
				planningPart2.UpdateGraphicSection((SyvoLia.Baseclasses.SectionData)action.Subject);
			}
		}
		#endregion

		/// <summary>
		/// Keeps the grid at the saved fraction of the outer panel. For example, 0.3 of 792 pixels
		/// gives 237 pixels after truncation.
		/// </summary>
		private void PlanningForm_Resize(object sender, EventArgs e)
		{
			planningPart2.Width = (int)(PlanningPercent * extendedPanel1.Width);
		}

		/// <summary>
		/// The 3D layout was emptied, so the tree and visible list are emptied and the grid reloads
		/// from the model.
		/// </summary>
		private void DeveloperGUI_Cleared(PelviNor.SceneEvent action)
		{
			this.SectionInfoList.Clear();
			this.VisibleItemsList.Clear();
			this.VisibleItemsList.Sort(FieldTypeEnum.FieldObject, -1, true);
			this.planningPart2.LoadData(ModelData);
		}

		/// <summary>
		/// Stores the grid's new share of the outer panel. For example, 396 of 792 pixels gives
		/// 0.5, and this value is saved for the next session.
		/// </summary>
		private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
		{
			var width = extendedPanel1.Width;
			PlanningPercent = (double)planningPart2.Width / (double)width;

			SettingsRepository.Write("PlanningForm", "PlanningPercentage", PlanningPercent);
		}

		private void splitter2_SplitterMoved(object sender, SplitterEventArgs e)
		{
			SettingsRepository.Write("PlanningForm", "GANTPercentage", GantPercent);
		}

		/// <summary>
		/// Keeps the grid scrolled level with the Gantt chart.
		/// </summary>
		private void DependencyGANTControl_ScrolledEvent(int newValue)
		{
			planningPart2.VerticalPosition = newValue;
		}

		private void DependencyGANTControl_ObjectModifiedEvent(SectionData section)
		{
			planningPart2.UpdateGraphicSection(section);
		}

		private void tabControlDesignMode_DrawItem(object sender, DrawItemEventArgs e)
		{
			System.Drawing.Graphics gr = e.Graphics;
			System.Drawing.Pen blackPen = new System.Drawing.Pen(System.Drawing.Color.Blue);
			System.Drawing.Font f = new Font("Arial", 10);
			using (SolidBrush white = new SolidBrush(Color.Red))
			{
				gr.DrawRectangle(blackPen, e.Bounds);
				gr.DrawString("tabPage1", f, white, (RectangleF)e.Bounds);               
			}
		}

		/// <summary>
		/// Pushes a location list selection into the 3D view and the runtime lists while
		/// MeSendingEvent is raised. Only nodes whose item type is Section are passed on.
		/// </summary>
		private void PlanningPartObjects_SelectionChangedEvent(List<ItemInfoNode> selection)
		{
			this.MeSendingEvent = true;
			SimDataStorage.ItemInfoNode node = null;

			DesignControl.ClearSelection();
			if (this.PlanningObjectsList != null)
				for (int i = 0; i < this.PlanningObjectsList.Count; i++)
					this.PlanningObjectsList[i].UnselectAll();

			if (selection != null)
			{
				for (int i = 0; i < selection.Count; i++) // Go through list
				{
					node = selection[i];
					if (node.Data.ItemType == ItemInfo.ItemTypeEnum.Section)
					{
						this.DesignControl.Select((LocationData)node.Data.GetGraphicObject());
						if (this.PlanningObjectsList != null)
							for (int j = 0; j < this.PlanningObjectsList.Count; j++)
								this.PlanningObjectsList[j].SelectObject(node);
					}
				}
			}
			this.MeSendingEvent = false;
		}

		/// <summary>
		/// A section-scope MODIFY event with no subject marks a finished operation in the 3D
		/// control, so the whole layout is reloaded. Events that carry a subject change nothing
		/// here.
		/// </summary>
		private void DeveloperGUI_ModelContentChanged(PelviNor.SceneEvent action)
		{
			switch (action.SubjectScope)
			{
				case SceneEvent.EventSet.SECTION:
					switch (action.ActionPerformed)
					{
						case SceneEvent.EventType.MODIFY:
							if(action.Subject == null) // Final operation OK (else cancel)
							{
								SetLayout(ModelData.Layout); // For resetting the data
							}
							break;
					}
					break;
			}
		}

		/// <summary>
		/// Filter the 3D control calls per section; visibility is decided by the model.
		/// </summary>
		private bool DesignControl_SectionVisible(SyvoLia.Baseclasses.Section sec)
		{
			return ModelData.GetVisibility((SectionData)sec);
		}

		/// <summary>
		/// Runs after an external import and at the end of EndUpdate. It saves the layout vertex
		/// and edge tables, gives each segment its own copy of its section's attributes, and
		/// reloads the grid.
		/// </summary>
		private void DesignControl_LayoutImportedFromExternalSourceEvent()
		{
			// IMPORT TABLES - they contain the line segment geometry for each and every section!
			string error;
			DataStorage.Instance.SaveGlobal(GlobalsDataEnum.Layout2014Vertex, out error, null);
			DataStorage.Instance.SaveGlobal(GlobalsDataEnum.Layout2014Edges, out error, null);
            DataStorage.Instance.SaveGlobal(GlobalsDataEnum.Layout2014EdgesAndVertices, out error, null);

			// Copy the section attributes to the segments
			List<SectionData> sList = ModelData.Layout.GetSectionList();
			List<SectionData> sub = null;

			for(int i = 0; i < sList.Count; i++)
			{
				var s = sList[i];
				if (s.Attributes != null)
				{
					sub = s.GetSegmentList();
					for (int index = 0; index < sub.Count; index++)
					{
						var sub2 = sub[index];
						// Each segment gets a new dictionary, so later changes to one segment's
						// attributes do not reach its section or the other segments.
						sub2.Attributes = new Dictionary<Guid, string>(s.Attributes);
					}
				}
			}
			// Initialize the visibility list item pointers for grid control.
			this.planningPart2.LoadData(ModelData);
		}

		/// <summary>
		/// LoadComplete is set first, because both PrintData and SetViewSettings do nothing until
		/// it is true. The 3D control must be wired up before PrintData fills it.
		/// </summary>
		private void PlanningForm_Load(object sender, EventArgs e)
		{
			this.LoadComplete = true;
			Initialize3DControl(VisibleItemsList);
			PrintData();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer-created components before the base class cleans up.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
			this.extendedPanelPlanning = new ExtendedPanel.ExtendedPanel();
			this.c1ToolBar2 = new C1.Win.C1Command.C1ToolBar();
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.cShowTransportDestination = new C1.Win.C1Command.C1Command();
			this.clShowTransportDestinatioons = new C1.Win.C1Command.C1CommandLink();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.planningPart2 = new MineSimulator.PlanningPart();
			this.c1CommandDockBottom = new C1.Win.C1Command.C1CommandDock();
			this.panelMode = new System.Windows.Forms.Panel();
			this.tabControlDesignMode = new Dotnetrix.Controls.TabControlEX();
			this.tabPageDesign = new Dotnetrix.Controls.TabPageEX();
			this.tabPagePlanning = new Dotnetrix.Controls.TabPageEX();
			this.tabPagePlanningLocations = new Dotnetrix.Controls.TabPageEX();
			this.extendedPanel1.SuspendLayout();
			this.extendedPanelPlanning.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandDockBottom)).BeginInit();
			this.panelMode.SuspendLayout();
			this.tabControlDesignMode.SuspendLayout();
			this.SuspendLayout();
			// 
			// extendedPanel1
			// 
			this.extendedPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.extendedPanel1.BackColor = System.Drawing.SystemColors.Control;
			this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanel1.Controls.Add(this.extendedPanelPlanning);
			this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanel1.Location = new System.Drawing.Point(16, 16);
			this.extendedPanel1.Name = "extendedPanel1";
			this.extendedPanel1.ShowCaption = false;
			this.extendedPanel1.Size = new System.Drawing.Size(792, 392);
			this.extendedPanel1.TabIndex = 11;
			// 
			// extendedPanelPlanning
			// 
			this.extendedPanelPlanning.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.extendedPanelPlanning.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelPlanning.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelPlanning.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelPlanning.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelPlanning.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelPlanning.Controls.Add(this.c1ToolBar2);
			this.extendedPanelPlanning.Controls.Add(this.splitter1);
			this.extendedPanelPlanning.Controls.Add(this.planningPart2);
			this.extendedPanelPlanning.Controls.Add(this.c1CommandDockBottom);
			this.extendedPanelPlanning.Controls.Add(this.panelMode);
			this.extendedPanelPlanning.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelPlanning.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelPlanning.Location = new System.Drawing.Point(8, 8);
			this.extendedPanelPlanning.Name = "extendedPanelPlanning";
			this.extendedPanelPlanning.ShowCaption = false;
			this.extendedPanelPlanning.Size = new System.Drawing.Size(776, 376);
			this.extendedPanelPlanning.TabIndex = 0;
			// 
			// c1ToolBar2
			// 
			this.c1ToolBar2.AccessibleName = "Tool Bar";
			this.c1ToolBar2.AutoSize = false;
			this.c1ToolBar2.CommandHolder = this.c1CommandHolder1;
			this.c1ToolBar2.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.clShowTransportDestinatioons});
			this.c1ToolBar2.Location = new System.Drawing.Point(599, 207);
			this.c1ToolBar2.Name = "c1ToolBar2";
			this.c1ToolBar2.Size = new System.Drawing.Size(29, 24);
			this.c1ToolBar2.Text = "c1ToolBarShowInfo";
			this.c1ToolBar2.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Blue;
			this.c1ToolBar2.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.AddRange(new C1.Win.C1Command.C1Command[] {
            this.cShowTransportDestination});
			this.c1CommandHolder1.Owner = this;
			// 
			// cShowTransportDestination
			// 
			this.cShowTransportDestination.CheckAutoToggle = true;
			this.cShowTransportDestination.Image = MineSim.flag;
			this.cShowTransportDestination.Name = "cShowTransportDestination";
			this.cShowTransportDestination.ShortcutText = "";
			this.cShowTransportDestination.Text = "Show transport destination";
			this.cShowTransportDestination.ToolTipText = "Shows destinations in 3D view for selected section/object";
			this.cShowTransportDestination.Click += new C1.Win.C1Command.ClickEventHandler(this.cShowTransportDestination_Click);
			// 
			// clShowTransportDestinatioons
			// 
			this.clShowTransportDestinatioons.Command = this.cShowTransportDestination;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(360, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 352);
			this.splitter1.TabIndex = 14;
			this.splitter1.TabStop = false;
			this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
			// 
			// planningPart2
			// 
			this.planningPart2.DirtyCallback = null;
			this.planningPart2.Dock = System.Windows.Forms.DockStyle.Left;
			this.planningPart2.Location = new System.Drawing.Point(24, 0);
			this.planningPart2.LockType = LockTypeEnum.None;
			this.planningPart2.Name = "planningPart2";
			this.planningPart2.Size = new System.Drawing.Size(336, 352);
			this.planningPart2.TabIndex = 0;
			this.planningPart2.VerticalPosition = 0;
			// 
			// c1CommandDockBottom
			// 
			this.c1CommandDockBottom.AutoSize = false;
			this.c1CommandDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.c1CommandDockBottom.Id = 1;
			this.c1CommandDockBottom.Location = new System.Drawing.Point(24, 352);
			this.c1CommandDockBottom.Name = "c1CommandDockBottom";
			this.c1CommandDockBottom.Size = new System.Drawing.Size(752, 24);
			// 
			// panelMode
			// 
			this.panelMode.Controls.Add(this.tabControlDesignMode);
			this.panelMode.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelMode.Location = new System.Drawing.Point(0, 0);
			this.panelMode.Name = "panelMode";
			this.panelMode.Size = new System.Drawing.Size(24, 376);
			this.panelMode.TabIndex = 5;
			// 
			// tabControlDesignMode
			// 
			this.tabControlDesignMode.Alignment = System.Windows.Forms.TabAlignment.Left;
			this.tabControlDesignMode.BackColor = System.Drawing.SystemColors.Control;
			this.tabControlDesignMode.Controls.Add(this.tabPageDesign);
			this.tabControlDesignMode.Controls.Add(this.tabPagePlanning);
			this.tabControlDesignMode.Controls.Add(this.tabPagePlanningLocations);
			this.tabControlDesignMode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlDesignMode.Location = new System.Drawing.Point(0, 0);
			this.tabControlDesignMode.Multiline = true;
			this.tabControlDesignMode.Name = "tabControlDesignMode";
			this.tabControlDesignMode.SelectedIndex = 0;
			this.tabControlDesignMode.Size = new System.Drawing.Size(24, 376);
			this.tabControlDesignMode.TabIndex = 0;
			this.tabControlDesignMode.SelectedIndexChanged += new System.EventHandler(this.tabControlDesignMode_SelectedIndexChanged);
			// 
			// tabPageDesign
			// 
			this.tabPageDesign.Location = new System.Drawing.Point(27, 4);
			this.tabPageDesign.Name = "tabPageDesign";
			this.tabPageDesign.Size = new System.Drawing.Size(0, 368);
			this.tabPageDesign.TabIndex = 1;
			this.tabPageDesign.Text = "Design";
			// 
			// tabPagePlanning
			// 
			this.tabPagePlanning.Location = new System.Drawing.Point(27, 4);
			this.tabPagePlanning.Name = "tabPagePlanning";
			this.tabPagePlanning.Size = new System.Drawing.Size(-7, 368);
			this.tabPagePlanning.TabIndex = 0;
			this.tabPagePlanning.Text = "Planning";
			// 
			// tabPagePlanningLocations
			// 
			this.tabPagePlanningLocations.Location = new System.Drawing.Point(27, 4);
			this.tabPagePlanningLocations.Name = "tabPagePlanningLocations";
			this.tabPagePlanningLocations.Size = new System.Drawing.Size(-7, 368);
			this.tabPagePlanningLocations.TabIndex = 2;
			this.tabPagePlanningLocations.Text = "Planning (locations)";
			// 
			// PlanningForm
			// 
			this.Controls.Add(this.extendedPanel1);
			this.Name = "PlanningForm";
			this.Size = new System.Drawing.Size(824, 416);
			this.Load += new System.EventHandler(this.PlanningForm_Load);
			this.Resize += new System.EventHandler(this.PlanningForm_Resize);
			this.extendedPanel1.ResumeLayout(false);
			this.extendedPanelPlanning.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandDockBottom)).EndInit();
			this.panelMode.ResumeLayout(false);
			this.tabControlDesignMode.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Replaces the model's layout with the 3D control's built-in Center test layout.
		/// </summary>
		public void Test()
		{
			ModelData.Layout.Clear();

			DesignControl.TestCreateLayout(DrawingModel.Center);
		}

		/// <summary>
		/// Replaces the model's layout with the chosen built-in test layout.
		/// </summary>
		public void TestLayout(DrawingModel layoutNr)
		{
			ModelData.Layout.Clear();

			DesignControl.TestCreateLayout(layoutNr);
		}

		/// <summary>
		/// Toggles destination marking. Turning it on marks nothing until the next selection.
		/// Turning it off clears the bit with an inverted mask (1 becomes 0) and removes the
		/// existing markings.
		/// </summary>
		private void cShowTransportDestination_Click(object sender, ClickEventArgs e)
		{
			if ((SelectionInfoToShow & (int)SelectionInfoEnum.TransportDestinations) == 0)
				SelectionInfoToShow = SelectionInfoToShow | (int)SelectionInfoEnum.TransportDestinations;
			else
			{
				int mask = (int)SelectionInfoEnum.TransportDestinations;
				mask = ~mask;
				SelectionInfoToShow = SelectionInfoToShow & mask;
				ClearMarkedDestinations();
			}
		}

		/// <summary>
		/// Bit values for SelectionInfoToShow. The `&amp; 1` tests in the selection handlers check
		/// TransportDestinations.
		/// </summary>
		enum SelectionInfoEnum
		{
			None = 0,
			TransportDestinations = 1
		}
	}
}
