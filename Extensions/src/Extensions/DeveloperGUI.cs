/*
 * Declares the state and the startup and teardown of a Windows Forms user control whose interface
 * is built from C1 commands, menus, toolbars and a ribbon. The constructor builds the designer
 * layout first, then creates a graphic profile and a DevManager, each given this control, with the
 * manager also given a new SceneGraph. It then sets display defaults, reads stored settings when
 * textured surfaces are enabled, and registers a fixed set of tools with the static MiningTool
 * registry. Disposal calls RestoreDefaults on the same manager before releasing the designer
 * container, so the manager must exist for the whole life of the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using SyvoLia;
using SyvoLia.Baseclasses;

using Animation;
using C1.Win.C1Command;
using C1.Win.C1Ribbon;

using PelviNor;



namespace Extensions
{
	/// <summary>
	/// The UserControl for showing/editing mine defs as sections
	/// </summary>
	public partial class DeveloperGUI : UserControl, UserInterface, DualBackgroundControl
	{
		#region Members
		/// <summary>
		/// Public and mutable, so any holder of the control can replace the list or change its
		/// arrays; it has no initializer and stays null until something assigns it.
		/// </summary>
		public List<int[]> ColourCodeTable;
		/// <summary>
		/// Assigned in the constructor right after InitializeComponent, with this control passed
		/// in, so it is never null once construction finishes.
		/// </summary>
		public CGraphicProfile GraphicFaceProfile;

		/// <summary>
		/// Created once in the constructor and never replaced here; Dispose dereferences it without
		/// a null check, which holds only because the constructor always assigns it.
		/// </summary>
		DevManager interfaceManager;
		PelviNor.ActionListener eventManager;

		/// <summary>
		/// As a struct field with no initializer, it holds default(Color), which equals
		/// Color.Empty, until it is assigned.
		/// </summary>
		Color frameBackground;

		/// <summary>
		/// Typed as object, so any code that reads it must cast to the concrete state type it
		/// expects.
		/// </summary>
		object currentState;
		/// <summary>
		/// Pairs with currentState and is also typed as object; both are null until assigned.
		/// </summary>
		object previousState;
		/// <summary>
		/// No initializer, so it is null rather than an empty list until assigned, and readers must
		/// allow for that.
		/// </summary>
		List<Guid> currentIntersection;

		/// <summary>
		/// Field initializers run before the constructor body, so this is already true when
		/// InitializeComponent and the rest of the constructor execute.
		/// </summary>
		bool enableDevelopment = true;

		/// <summary>
		/// Static, so one value is shared by every DeveloperGUI instance: assigning it through any
		/// instance replaces it for all of them.
		/// </summary>
		static StatusDelegate statusHandler;
		/// <summary>
		/// Fifteen separate NotifyDelegate fields, numbered 1 to 15, are declared as individual
		/// members rather than as a collection, so each one is assigned and read by its own name.
		/// </summary>
		NotifyDelegate notifyHandler1;
		NotifyDelegate notifyHandler2;
		NotifyDelegate notifyHandler3;
		NotifyDelegate notifyHandler4;
		NotifyDelegate notifyHandler5;
		NotifyDelegate notifyHandler6;
		NotifyDelegate notifyHandler7;
		NotifyDelegate notifyHandler8;
		NotifyDelegate notifyHandler9;
		NotifyDelegate notifyHandler10;
		NotifyDelegate notifyHandler11;
		NotifyDelegate notifyHandler12;
		NotifyDelegate notifyHandler13;
		NotifyDelegate notifyHandler14;
		NotifyDelegate notifyHandler15;
		DisplayDelegate displayHandler;
		SimDataStorage.DirtyDelegate dirtyHandler;
		VisibleFilterDelegate visibleFilterHandler;
		LayoutImportedFromExternalSourceDelegate layoutImportedHandler;
		LogDelegate logHandler;
		ShowIntersectionPropertyDelegate showIntersectionPropertyHandler;
		GetIntersectionPropertyDelegate getIntersectionPropertyHandler;
		BeforeContextMenuPopupDelegate beforeContextMenuPopupHandler;
		#endregion

		#region Designer members
		/// <summary>
		/// Holds the designer-created components; Dispose releases it only on the managed path and
		/// only when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private C1CommandHolder c1CommandHolder1;
		private C1CommandLink c1CommandLinkToolbarRemove;
		private C1Command c1CommandRemove;
		private C1CommandLink c1CommandLinkMenuChangeDirection;
		private C1Command c1CommandChangeDirection;
		private C1CommandLink c1CommandLinkSetStartpoint;
		private C1Command c1CommandSetStartpoint;
		private C1Command c1CommandImport;
		private C1Command c1CommandSnap;
		private C1Command c1CommandSnapSection;
		private C1Command c1CommandUpdate;
		private C1Command c1CommandRotate3D;
		private C1Command c1CommandRotate2D;
		private C1Command c1CommandPan;
		private C1Command c1CommandShowProperties;
		private C1ContextMenu c1RightClickSectionMenu;
		private C1ContextMenu c1RightClickObjectMenu;
		private C1CommandLink c1CommandLinkSectionMenuProperty;
		private C1CommandLink c1CommandLinkObjectMenuProperty;
		private C1CommandLink c1CommandLinkMenuOneWay;
		private C1Command c1CommandOneWay;
		private C1CommandLink c1CommandLinkMenuTwoWay;
		private C1Command c1CommandTwoWay;
		private C1Command c1CommandZoom;
		private C1Command c1CommandZoomStep;
		private C1Command c1CommandZoomFloat;
		private C1Command c1CommandZoomWindow;
		private C1Command c1CommandSelect;
		private C1Command c1CommandNewSection;
		private C1CommandLink c1CommandLinkNewSection;
		private C1CommandLink c1CommandLinkToolbarProperty;
		private C1CommandLink c1CommandLinkSnap;
		private C1CommandLink c1CommandLinkSnapSection;
		private C1Command c1CommandGrid;
		private C1Command c1CommandBackground;
		private C1Command c1CommandAxis;
		private C1Command c1CommandViewLayout;
		private C1Command c1Command3DProperties;
		private C1CommandLink c1CommandLinkAppendSection;
		private C1Command c1CommandAppendSection;
		private C1CommandLink c1CommandLinkObjectMenuMove;
		private C1Command c1CommandMoveObject;
		private C1Command c1CommandSectionGraphics;
		private C1CommandLink c1CommandLinkObjectMenuRemove;
		private C1ToolBar c1ToolBarTop;
		private C1CommandLink c1CommandLinkRotate2D;
		private C1CommandLink c1CommandLinkPan;
		private C1CommandLink c1CommandLinkZoomFloat;
		private C1CommandLink c1CommandLinkZoomStep;
		private C1CommandLink c1CommandLinkRotate3D;
		private C1CommandLink c1CommandLinkZoomWindow;
		private C1Command c1CommandSelectPoint;
		private C1Command c1CommandSelectSection;
		private C1Command c1CommandSelectObject;
		private C1CommandDock c1CommandDockTop;
		private C1CommandLink c1CommandLinkSelectSection;
		private C1CommandDock c1CommandDockBottom;
		private C1CommandLink c1CommandLinkSelectPoint;
		private C1CommandLink c1CommandLinkSelectObject;
		private C1CommandLink c1CommandLinkClear;
		private C1Command c1CommandClear;
		private C1CommandLink c1CommandLinkNewObject;
		private C1Command c1CommandDrawLine;
		private C1CommandLink c1CommandLinkDrawLine;
		private C1CommandLink c1CommandLinkDrawPolyLine;
		private C1Command c1CommandDrawPolyLine;
		private C1ToolBar c1ToolBarBottom;
		private C1CommandMenu c1Command3DFileMenu;
		private C1CommandMenu c1Command3DMenu;
		private C1CommandMenu c1CommandFileMenu;
		private C1CommandLink c1CommandLink3DFileMenuImport;
		private C1CommandLink c1CommandLink3DFileMenuUpdate;
		private C1CommandLink c1CommandLink3DFileMenu3DProperties;
		private C1CommandLink c1CommandLink3DFileMenuDirection;
		private C1Command c1CommandDirection;
		private C1CommandLink c1CommandLink3DFileMenuAxis;
		private C1CommandLink c1CommandLink3DFileMenuBackground;
		private C1CommandLink c1CommandLink3DMenu3DProperties;
		private C1CommandLink c1CommandLinkFileMenuImport;
		private C1CommandLink c1CommandLinkFileMenuUpdate;
		private C1CommandLink c1CommandLink3DMenuDirection;
		private C1CommandLink c1CommandLink3DMenuAxis;
		private C1CommandLink c1CommandLink3DMenuBackground;
		private C1CommandLink c1CommandLinkToolbarMove;
		private C1Command c1CommandAttach;
		private C1ContextMenu c1RightClickNothingMenu;
		private C1CommandLink c1CommandLinkSelectAll;
		private C1Command c1CommandSelectAll;
		private C1CommandLink c1CommandLinkVisibleAll;
		private C1Command c1CommandVisibleAll;
		private C1ToolBar c1ToolBarShow;
		private C1ToolBar c1ToolBarObject;
		private C1MainMenu c1MainMenuBar;
		private C1CommandLink c1CommandLink3DFileMenu;
		private C1CommandLink c1CommandLinkFileMenu;
		private C1CommandLink c1CommandLink3DMenu;
		private C1Command c1CommandSelectPartial;
		private C1Command c1CommandSelectKeyPoints;
		private C1CommandLink c1CommandLinkSelectionMenuTop;
		private C1CommandMenu c1CommandSelectionMenu;
		private C1Command c1CommandSelectFull;
		private C1CommandLink c1CommandLinkSelectionComplete;
		private C1CommandLink c1CommandLinkSelectionPartial;
		private C1CommandLink c1CommandLinkSelectionKeyPoints;
		private C1CommandLink c1CommandLink3DMenuTools;
		private C1Command c1CommandTools;
		private C1CommandLink c1CommandLinkToolbarSelectTop;
		private C1CommandLink c1CommandLinkAttach;
		private C1CommandLink c1CommandLinkValidateSections;
		private C1Command c1CommandValidateSections;
		private C1CommandLink c1CommandLinkMerge;
		private C1Command c1CommandMerge;
		private C1ContextMenu c1RightClickElementMenu;
		private C1CommandLink c1CommandLinkSetAsNewSection;
		private C1Command c1CommandSetAsNewSection;
		private C1CommandLink c1CommandLinkLayers;
		private C1Command c1CommandLayers;
		private C1CommandLink c1CommandLinkSetAsNewLayer;
		private C1Command c1CommandSetAsNewLayer;
		private C1CommandLink c1CommandLinkVisibleSection;
		private C1Command c1CommandVisible;
		private C1CommandLink c1CommandLinkVisibleObject;
		private C1CommandLink c1CommandLinkSelectionMenuBottom;
		private C1CommandLink c1CommandLinkSelectionRegion;
		private C1Command c1CommandSelectionRegion;
		private C1CommandLink c1CommandLinkAttachSelected;
		private C1Command c1CommandAttachSelected;
		/// <summary>
		/// The extended panel, the two plain panels, the label and the list view are the
		/// non-command controls of the layout, positioned by InitializeComponent.
		/// </summary>
		private ExtendedPanel.ExtendedPanel extendedPanelObjects;
		private Panel panelViews;
		private Panel panelLeft;
		private Label labelObjects;
		private ListView listViewObjects;
		private C1Command cLookAt;
		private C1CommandLink clLookAt;
		private C1Command cZoomAll;
		private C1CommandLink clZoomAll;
		private C1Command c1CommandSetRotCenter;
		private C1CommandLink c1SetRotCenterCommandLink1;
		private C1CommandLink c1CommandLinkSetAsNewSection2;
		private C1Command c1Command1SetAsNewSection;
		private C1Command c1CommandShowFront;
		private C1CommandLink c1CommandLinkShowFront;
		private C1Command c1CommandShowLeft;
		private C1Command c1CommandShowTop;
		private C1Command c1CommandShowPersp;
		private C1Command c1CommandShowBack;
		private C1Command c1CommandShowRight;
		private C1Command c1CommandShowBottom;
		private C1CommandLink c1CommandLinkShowLeft;
		private C1CommandLink c1CommandLinkShowTop;
		private C1CommandLink c1CommandLinkShowPersp;
		private C1CommandLink c1CommandLinkShowBack;
		private C1CommandLink c1CommandLinkShowRight;
		private C1CommandLink c1CommandLinkShowBottom;
		private C1Command c1CommandNewObject;
		private C1CommandLink c1CommandLinkNewObject2;
		private C1Command c1CommandResizeVehicle;
		private C1CommandLink c1CommandLinkResizeVehicle;
		private C1Command c1CommandObjectRotate;
		private C1Command c1CommandZeroPointVehicle;
		private C1CommandLink c1CommandLinkZeroPointVehicle;
		private C1CommandLink c1CommandLinkSelectionIntersections;
		private C1Command c1CommandSelectIntersection;
		private C1ToolBar c1ToolBarShowHide;
		private C1Command c1CommandShowHideIntersections;
		private C1CommandLink clShowHideIntersections;
		private C1Command cShowHideObjects;
		private C1CommandLink clShowHideObjects;
		private C1ContextMenu c1RightClickIntersection;
		private C1CommandLink clIntersectionProperties;
		private C1Command c1IntersectionProperties;
		private C1ContextMenu c1RightClickImageMenu;
		private C1CommandLink clShowHideImage;
		private C1Command c1ShowHideImage;
		private C1CommandLink clMoveImage;
		private C1Command c1MoveImage;
		private C1CommandLink c1CommandLinkCopySection;
		private C1Command c1CommandCopySection;
		private C1CommandLink c1CommandLinkPasteSection;
		private C1Command c1CommandPasteSection;
		private C1Command c1CommandInsertPoint;
		private C1CommandLink c1CommandLinkInsertPoint;
		private C1CommandLink c1CommandLinkToolbarRotateObject;
		private C1Command c1CommandRotateObject;
		private C1Command c1CommandShowHideImages;
		private C1CommandLink c1CommandLinkShowHideImages;
		private C1ToolBar c1ToolBarItemPositioning;
		private C1CommandLink c1CommandLinkItemMove;
		private C1CommandLink c1CommandLinkItemRotate;
		private C1CommandLink c1CommandLinkItemSize;
		private C1Command c1CommandResizeObject;
		private C1CommandLink c1CommandLinkShowSectionInterior;
		private C1Command c1CommandShowSectionInterior;
		private ImageList imageList;
		private C1Command c1CommandRotateVehicle;
		private C1CommandLink c1CommandLinkRotateVehicle;
		private C1Command c1CommandShowLocationProgressBar;
		private C1CommandLink c1CommandLinkShowLocationProgressBar;
		private C1CommandLink c1CommandLinkImageProperty;
		private C1CommandLink c1CommandLinkDetachSelected;
		private C1CommandLink c1CommandLinkZoomToSection;
		private C1Command c1CommandZoomToSelection;
		private C1CommandLink c1CommandLinkZoomToStation;
		private C1CommandLink c1CommandLinkCopyElements;
		private C1Command tool6;
		private C1CommandLink c1CommandLinkLayoutTool;
		private C1Command c1CommandLayoutTool;
		private C1CommandMenu c1CommandMenuLayoutTool;
		private C1CommandLink c1CommandLink2;
		/// <summary>
		/// The ribbon and its groups and buttons are created alongside the C1 command bars, so the
		/// same kinds of action can be reached from either surface.
		/// </summary>
		private C1.Win.C1Ribbon.C1Ribbon c1Ribbon1;
		private RibbonApplicationMenu ribbonApplicationMenu1;
		private RibbonConfigToolBar ribbonConfigToolBar1;
		private RibbonQat ribbonQat1;
		private RibbonTab ribbonTab1;
		private RibbonGroup ribbonGroupVisualization;
		private RibbonToggleButton ribbonButtonShowDirection;
		private RibbonButton ribbonButton3DSettings;
		private RibbonToggleButton ribbonButtonToggleBackground;
		private RibbonButton ribbonButtonMergeSections;
		private RibbonButton ribbonButtonAttach;
		private RibbonToggleButton ribbonButtonAxis;
		private RibbonButton ribbonButtonLayers;
		private RibbonButton ribbonButtonManageLayout;
		private C1CommandLink c1CommandLinkValidateSection;
		private C1Command c1CommandValidateSection;
		private C1CommandLink c1CommandLinkShowDistance;
		private C1Command c1CommandShowDistance;
		private C1Command c1CommandDetachSelected;
		#endregion

		#region CTor - Dispose
		/// <summary>
		/// Constructs an object of Type DeveloperGUI.
		/// </summary>
		public DeveloperGUI()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Created after InitializeComponent so the profile receives a control whose designer
			// children already exist.
			GraphicFaceProfile = new CGraphicProfile(this);
			// Selects the D3DCORE value of PelviNor.GraphicsLibrary as the 3D engine type before
			// the manager and scene graph are created in the next step.
			EngineType3D = PelviNor.GraphicsLibrary.D3DCORE;
			// Initializes root Node
			interfaceManager = new DevManager(new SceneGraph(), this);
			
			// The intersection selection command is hidden only when ShowIntersectionMode is
			// false; otherwise it keeps the visibility that InitializeComponent gave it.
			if (ShowIntersectionMode == false)
			{
				// Hiding the command takes away this entry point for intersection selection in the
				// UI, while the command object itself still exists.
				this.c1CommandSelectIntersection.Visible = false;
			}
			
			//init member of settings dialog with default values
			this.ShowSegmentStates = true;
			// These defaults are assigned before ReadSettingsRepository runs, so any value the
			// repository read writes to the same settings replaces them; without textured surfaces
			// these defaults stay in force.
			this.DrawUsingSectionColour = true;

			// The stored settings are read only when the static
			// PelviNor.AdvancedFeatures.EnableTexturedSurfaces flag is set at the moment of
			// construction; a later change to the flag does not trigger a read for an existing
			// control.
			if (PelviNor.AdvancedFeatures.EnableTexturedSurfaces == true)
			{
				// Called from inside the constructor, so it runs on a control whose designer
				// layout and interface manager already exist.
				ReadSettingsRepository();
			}
            // MiningTool.AddTool is called on the type rather than on this control, so every
            // construction of a DeveloperGUI registers these seven tools again; the effect of
            // repeated registration is decided by AddTool.
            PelviNor.MiningTool.AddTool(new PelviNor.OpenFileTool(true));
            PelviNor.MiningTool.AddTool(new PelviNor.RotationTool());
            PelviNor.MiningTool.AddTool(new PelviNor.DrawingModelValidationTool());
            PelviNor.MiningTool.AddTool(new PelviNor.LayeringTool());
            PelviNor.MiningTool.AddTool(new PelviNor.SaveFileTool());
            PelviNor.MiningTool.AddTool(new PelviNor.DistanceTool());
            PelviNor.MiningTool.AddTool(new PelviNor.CopyPasteTool());
            // ConstrainedOrbit is read once at construction; when it is true the 2D rotate command
            // is hidden, and otherwise the command keeps its designer visibility.
            if (PelviNor.RotationTool.ConstrainedOrbit)
                this.c1CommandRotate2D.Visible = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed objects are touched only when disposing is true, which is the standard
			// pattern: on the finalizer path (false) those objects may already have been
			// finalized.
			if(disposing)
			{
			// Runs before the components container is disposed, so the manager can still reach the
			// designer controls while it restores its defaults.
			interfaceManager.RestoreDefaults();

				// The null check covers a container that the designer never created.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs on both paths so that the UserControl base class always releases its own
			// resources, whatever the value of disposing.
			base.Dispose( disposing );
		}
		#endregion
	}
}
