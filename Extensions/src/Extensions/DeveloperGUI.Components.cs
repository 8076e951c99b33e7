/*
 * Builds the control's toolbars, menus, context menus and ribbon, wiring commands to click
 * handlers through one shared command holder.
 */
using C1.C1Excel;
using C1.Win.C1Ribbon;
using SimLink.Properties;

namespace Extensions {



    public partial class DeveloperGUI : System.Windows.Forms.UserControl, UserInterface, DualBackgroundControl {

        /// <summary>
        /// Creates the components first, then sets their properties between BeginInit/SuspendLayout
        /// and EndInit/ResumeLayout so layout waits until all settings are applied.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeveloperGUI));
            this.c1CommandDockTop = new C1.Win.C1Command.C1CommandDock();
            this.c1ToolBarTop = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandLinkSelectPoint = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSelectSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSelectObject = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSelectionMenuTop = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkNewObject2 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkToolbarMove = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkDrawPolyLine = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkNewSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkAppendSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkInsertPoint = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkToolbarProperty = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkToolbarRemove = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkToolbarRotateObject = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSnap = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSnapSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkDrawLine = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkClear = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSelectionRegion = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkNewObject = new C1.Win.C1Command.C1CommandLink();
            this.c1ToolBarShow = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandLinkShowFront = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkShowLeft = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkShowTop = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkShowPersp = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkShowBack = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkShowRight = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkShowBottom = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.c1CommandZoom = new C1.Win.C1Command.C1Command();
            this.c1CommandSelectPoint = new C1.Win.C1Command.C1Command();
            this.c1CommandSelectSection = new C1.Win.C1Command.C1Command();
            this.c1CommandSelectObject = new C1.Win.C1Command.C1Command();
            this.c1CommandNewSection = new C1.Win.C1Command.C1Command();
            this.c1CommandAppendSection = new C1.Win.C1Command.C1Command();
            this.c1CommandZoomStep = new C1.Win.C1Command.C1Command();
            this.c1CommandZoomFloat = new C1.Win.C1Command.C1Command();
            this.c1CommandZoomWindow = new C1.Win.C1Command.C1Command();
            this.c1CommandRotate3D = new C1.Win.C1Command.C1Command();
            this.c1CommandRotate2D = new C1.Win.C1Command.C1Command();
            this.c1CommandPan = new C1.Win.C1Command.C1Command();
            this.tool6 = new C1.Win.C1Command.C1Command();
            this.c1CommandShowProperties = new C1.Win.C1Command.C1Command();
            this.c1CommandRemove = new C1.Win.C1Command.C1Command();
            this.c1RightClickSectionMenu = new C1.Win.C1Command.C1ContextMenu();
            this.c1CommandLinkSectionMenuProperty = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkMenuOneWay = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandOneWay = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkMenuTwoWay = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandTwoWay = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkMenuChangeDirection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandChangeDirection = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkSetStartpoint = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandSetStartpoint = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkVisibleSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandVisible = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkZoomToSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandZoomToSelection = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkSetAsNewSection2 = new C1.Win.C1Command.C1CommandLink();
            this.c1Command1SetAsNewSection = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkValidateSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandValidateSection = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkCopySection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandCopySection = new C1.Win.C1Command.C1Command();
            this.c1CommandMoveObject = new C1.Win.C1Command.C1Command();
            this.c1RightClickObjectMenu = new C1.Win.C1Command.C1ContextMenu();
            this.c1CommandLinkObjectMenuProperty = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkObjectMenuMove = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkObjectMenuRemove = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkVisibleObject = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkZoomToStation = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandSelect = new C1.Win.C1Command.C1Command();
            this.c1Command3DFileMenu = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLink3DFileMenuImport = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandImport = new C1.Win.C1Command.C1Command();
            this.c1CommandLink3DFileMenuUpdate = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandUpdate = new C1.Win.C1Command.C1Command();
            this.c1CommandLink3DFileMenuDirection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandDirection = new C1.Win.C1Command.C1Command();
            this.c1CommandLink3DFileMenuAxis = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandAxis = new C1.Win.C1Command.C1Command();
            this.c1CommandLink3DFileMenuBackground = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandBackground = new C1.Win.C1Command.C1Command();
            this.c1CommandLink3DFileMenu3DProperties = new C1.Win.C1Command.C1CommandLink();
            this.c1Command3DProperties = new C1.Win.C1Command.C1Command();
            this.c1CommandSnap = new C1.Win.C1Command.C1Command();
            this.c1CommandSnapSection = new C1.Win.C1Command.C1Command();
            this.c1CommandViewLayout = new C1.Win.C1Command.C1Command();
            this.c1CommandGrid = new C1.Win.C1Command.C1Command();
            this.c1CommandSectionGraphics = new C1.Win.C1Command.C1Command();
            this.c1CommandDrawLine = new C1.Win.C1Command.C1Command();
            this.c1CommandClear = new C1.Win.C1Command.C1Command();
            this.c1CommandDrawPolyLine = new C1.Win.C1Command.C1Command();
            this.c1Command3DMenu = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLinkMerge = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandMerge = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkValidateSections = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandValidateSections = new C1.Win.C1Command.C1Command();
            this.c1CommandLink3DMenu3DProperties = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkLayers = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLayers = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkAttach = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandAttach = new C1.Win.C1Command.C1Command();
            this.c1CommandLink3DMenuAxis = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLink3DMenuDirection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLink3DMenuTools = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandTools = new C1.Win.C1Command.C1Command();
            this.c1CommandLink3DMenuBackground = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkLayoutTool = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLayoutTool = new C1.Win.C1Command.C1Command();
            this.c1CommandFileMenu = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLinkFileMenuImport = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkFileMenuUpdate = new C1.Win.C1Command.C1CommandLink();
            this.c1RightClickNothingMenu = new C1.Win.C1Command.C1ContextMenu();
            this.c1CommandLinkSelectAll = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandSelectAll = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkVisibleAll = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandVisibleAll = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkPasteSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandPasteSection = new C1.Win.C1Command.C1Command();
            this.c1CommandSelectPartial = new C1.Win.C1Command.C1Command();
            this.c1CommandSelectKeyPoints = new C1.Win.C1Command.C1Command();
            this.c1CommandSelectionMenu = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLinkSelectionComplete = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandSelectFull = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkSelectionPartial = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSelectionKeyPoints = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSelectionIntersections = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandSelectIntersection = new C1.Win.C1Command.C1Command();
            this.c1RightClickElementMenu = new C1.Win.C1Command.C1ContextMenu();
            this.c1CommandLinkSetAsNewLayer = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandSetAsNewLayer = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkSetAsNewSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandSetAsNewSection = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkAttachSelected = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandAttachSelected = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkDetachSelected = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandDetachSelected = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkShowDistance = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandShowDistance = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkCopyElements = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandSelectionRegion = new C1.Win.C1Command.C1Command();
            this.cLookAt = new C1.Win.C1Command.C1Command();
            this.cZoomAll = new C1.Win.C1Command.C1Command();
            this.c1CommandSetRotCenter = new C1.Win.C1Command.C1Command();
            this.c1CommandShowFront = new C1.Win.C1Command.C1Command();
            this.c1CommandShowLeft = new C1.Win.C1Command.C1Command();
            this.c1CommandShowTop = new C1.Win.C1Command.C1Command();
            this.c1CommandShowPersp = new C1.Win.C1Command.C1Command();
            this.c1CommandShowBack = new C1.Win.C1Command.C1Command();
            this.c1CommandShowRight = new C1.Win.C1Command.C1Command();
            this.c1CommandShowBottom = new C1.Win.C1Command.C1Command();
            this.c1CommandNewObject = new C1.Win.C1Command.C1Command();
            this.c1CommandResizeVehicle = new C1.Win.C1Command.C1Command();
            this.c1CommandObjectRotate = new C1.Win.C1Command.C1Command();
            this.c1CommandZeroPointVehicle = new C1.Win.C1Command.C1Command();
            this.cShowHideObjects = new C1.Win.C1Command.C1Command();
            this.c1CommandShowHideIntersections = new C1.Win.C1Command.C1Command();
            this.c1RightClickIntersection = new C1.Win.C1Command.C1ContextMenu();
            this.clIntersectionProperties = new C1.Win.C1Command.C1CommandLink();
            this.c1IntersectionProperties = new C1.Win.C1Command.C1Command();
            this.c1RightClickImageMenu = new C1.Win.C1Command.C1ContextMenu();
            this.c1CommandLinkImageProperty = new C1.Win.C1Command.C1CommandLink();
            this.clShowHideImage = new C1.Win.C1Command.C1CommandLink();
            this.c1ShowHideImage = new C1.Win.C1Command.C1Command();
            this.clMoveImage = new C1.Win.C1Command.C1CommandLink();
            this.c1MoveImage = new C1.Win.C1Command.C1Command();
            this.c1CommandInsertPoint = new C1.Win.C1Command.C1Command();
            this.c1CommandRotateObject = new C1.Win.C1Command.C1Command();
            this.c1CommandShowHideImages = new C1.Win.C1Command.C1Command();
            this.c1CommandResizeObject = new C1.Win.C1Command.C1Command();
            this.c1CommandShowSectionInterior = new C1.Win.C1Command.C1Command();
            this.c1CommandRotateVehicle = new C1.Win.C1Command.C1Command();
            this.c1CommandShowLocationProgressBar = new C1.Win.C1Command.C1Command();
            this.c1CommandMenuLayoutTool = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLink2 = new C1.Win.C1Command.C1CommandLink();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelLeft = new System.Windows.Forms.Panel();
            this.extendedPanelObjects = new ExtendedPanel.ExtendedPanel();
            this.labelObjects = new System.Windows.Forms.Label();
            this.listViewObjects = new System.Windows.Forms.ListView();
            this.c1CommandDockBottom = new C1.Win.C1Command.C1CommandDock();
            this.c1ToolBarItemPositioning = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandLinkItemMove = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkItemRotate = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkItemSize = new C1.Win.C1Command.C1CommandLink();
            this.c1ToolBarBottom = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandLinkSelectionMenuBottom = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkPan = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkRotate3D = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkRotate2D = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkZoomStep = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkZoomFloat = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkZoomWindow = new C1.Win.C1Command.C1CommandLink();
            this.clLookAt = new C1.Win.C1Command.C1CommandLink();
            this.clZoomAll = new C1.Win.C1Command.C1CommandLink();
            this.c1SetRotCenterCommandLink1 = new C1.Win.C1Command.C1CommandLink();
            this.c1ToolBarObject = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandLinkZeroPointVehicle = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkRotateVehicle = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkResizeVehicle = new C1.Win.C1Command.C1CommandLink();
            this.c1ToolBarShowHide = new C1.Win.C1Command.C1ToolBar();
            this.clShowHideObjects = new C1.Win.C1Command.C1CommandLink();
            this.clShowHideIntersections = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkShowHideImages = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkShowSectionInterior = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkShowLocationProgressBar = new C1.Win.C1Command.C1CommandLink();
            this.panelViews = new System.Windows.Forms.Panel();
            this.c1MainMenuBar = new C1.Win.C1Command.C1MainMenu();
            this.c1CommandLink3DFileMenu = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkFileMenu = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLink3DMenu = new C1.Win.C1Command.C1CommandLink();
            this.c1Ribbon1 = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.ribbonTab1 = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroupVisualization = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButton3DSettings = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonMergeSections = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonAttach = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonLayers = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonManageLayout = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonShowDirection = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonButtonToggleBackground = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonButtonAxis = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.c1CommandLinkToolbarSelectTop = new C1.Win.C1Command.C1CommandLink();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockTop)).BeginInit();
            this.c1CommandDockTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.panelLeft.SuspendLayout();
            this.extendedPanelObjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockBottom)).BeginInit();
            this.c1CommandDockBottom.SuspendLayout();
            this.panelViews.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1CommandDockTop
            // 
            this.c1CommandDockTop.Controls.Add(this.c1ToolBarTop);
            this.c1CommandDockTop.Id = 1;
            this.c1CommandDockTop.Location = new System.Drawing.Point(0, 0);
            this.c1CommandDockTop.Name = "c1CommandDockTop";
            this.c1CommandDockTop.Size = new System.Drawing.Size(590, 24);
            // 
            // c1ToolBarTop
            // 
            this.c1ToolBarTop.AccessibleName = "Tool Bar";
            this.c1ToolBarTop.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarTop.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkSelectPoint,
            this.c1CommandLinkSelectSection,
            this.c1CommandLinkSelectObject,
            this.c1CommandLinkSelectionMenuTop,
            this.c1CommandLinkNewObject2,
            this.c1CommandLinkToolbarMove,
            this.c1CommandLinkDrawPolyLine,
            this.c1CommandLinkNewSection,
            this.c1CommandLinkAppendSection,
            this.c1CommandLinkInsertPoint,
            this.c1CommandLinkToolbarProperty,
            this.c1CommandLinkToolbarRemove,
            this.c1CommandLinkToolbarRotateObject,
            this.c1CommandLinkSnap,
            this.c1CommandLinkSnapSection,
            this.c1CommandLinkDrawLine,
            this.c1CommandLinkClear,
            this.c1CommandLinkSelectionRegion});
            this.c1ToolBarTop.CustomizeOptions = ((C1.Win.C1Command.CustomizeOptionsFlags)((C1.Win.C1Command.CustomizeOptionsFlags.AllowVertical | C1.Win.C1Command.CustomizeOptionsFlags.AllowDelete)
                        | C1.Win.C1Command.CustomizeOptionsFlags.AllowReorder));
            this.c1ToolBarTop.Location = new System.Drawing.Point(0, 0);
            this.c1ToolBarTop.Name = "c1ToolBarTop";
            this.c1ToolBarTop.Size = new System.Drawing.Size(696, 24);
            this.c1ToolBarTop.Text = "Layout Toolbar";
            this.c1ToolBarTop.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkSelectPoint
            // 
            this.c1CommandLinkSelectPoint.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkSelectPoint.Command = this.c1CommandSelectPoint;
            // 
            // c1CommandLinkSelectSection
            // 
            this.c1CommandLinkSelectSection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkSelectSection.Command = this.c1CommandSelectSection;
            this.c1CommandLinkSelectSection.SortOrder = 1;
            // 
            // c1CommandLinkSelectObject
            // 
            this.c1CommandLinkSelectObject.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkSelectObject.Command = this.c1CommandSelectObject;
            this.c1CommandLinkSelectObject.SortOrder = 2;
            // 
            // c1CommandLinkSelectionMenuTop
            // 
            this.c1CommandLinkSelectionMenuTop.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkSelectionMenuTop.Command = this.c1CommandSelectionMenu;
            this.c1CommandLinkSelectionMenuTop.SortOrder = 3;
            // 
            // c1CommandLinkNewObject2
            // 
            this.c1CommandLinkNewObject2.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkNewObject2.Command = this.c1CommandNewObject;
            this.c1CommandLinkNewObject2.SortOrder = 4;
            this.c1CommandLinkNewObject2.Text = "Place new object on the layout";
            this.c1CommandLinkNewObject2.ToolTipText = "Place new object on the layout";
            // 
            // c1CommandLinkToolbarMove
            // 
            this.c1CommandLinkToolbarMove.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkToolbarMove.Command = this.c1CommandMoveObject;
            this.c1CommandLinkToolbarMove.SortOrder = 5;
            this.c1CommandLinkToolbarMove.ToolTipText = "Select and move sections or objects.";
            // 
            // c1CommandLinkDrawPolyLine
            // 
            this.c1CommandLinkDrawPolyLine.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkDrawPolyLine.Command = this.c1CommandDrawPolyLine;
            this.c1CommandLinkDrawPolyLine.SortOrder = 6;
            this.c1CommandLinkDrawPolyLine.ToolTipText = "Create new polylines on the drawing.";
            // 
            // c1CommandLinkNewSection
            // 
            this.c1CommandLinkNewSection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkNewSection.Command = this.c1CommandNewSection;
            this.c1CommandLinkNewSection.Delimiter = true;
            this.c1CommandLinkNewSection.SortOrder = 7;
            this.c1CommandLinkNewSection.ToolTipText = "Begin a new section.";
            // 
            // c1CommandLinkAppendSection
            // 
            this.c1CommandLinkAppendSection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkAppendSection.Command = this.c1CommandAppendSection;
            this.c1CommandLinkAppendSection.SortOrder = 8;
            this.c1CommandLinkAppendSection.ToolTipText = "Expand an existing section.";
            // 
            // c1CommandLinkInsertPoint
            // 
            this.c1CommandLinkInsertPoint.Command = this.c1CommandInsertPoint;
            this.c1CommandLinkInsertPoint.SortOrder = 9;
            // 
            // c1CommandLinkToolbarProperty
            // 
            this.c1CommandLinkToolbarProperty.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkToolbarProperty.Command = this.c1CommandShowProperties;
            this.c1CommandLinkToolbarProperty.Delimiter = true;
            this.c1CommandLinkToolbarProperty.SortOrder = 10;
            this.c1CommandLinkToolbarProperty.ToolTipText = "Open the property window.";
            // 
            // c1CommandLinkToolbarRemove
            // 
            this.c1CommandLinkToolbarRemove.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkToolbarRemove.Command = this.c1CommandRemove;
            this.c1CommandLinkToolbarRemove.SortOrder = 11;
            this.c1CommandLinkToolbarRemove.ToolTipText = "Remove the selected sections or objects.";
            // 
            // c1CommandLinkToolbarRotateObject
            // 
            this.c1CommandLinkToolbarRotateObject.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkToolbarRotateObject.Command = this.c1CommandRotateObject;
            this.c1CommandLinkToolbarRotateObject.SortOrder = 12;
            // 
            // c1CommandLinkSnap
            // 
            this.c1CommandLinkSnap.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkSnap.Command = this.c1CommandSnap;
            this.c1CommandLinkSnap.Delimiter = true;
            this.c1CommandLinkSnap.SortOrder = 13;
            this.c1CommandLinkSnap.ToolTipText = "Snap to all points in the drawing.";
            // 
            // c1CommandLinkSnapSection
            // 
            this.c1CommandLinkSnapSection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkSnapSection.Command = this.c1CommandSnapSection;
            this.c1CommandLinkSnapSection.SortOrder = 14;
            this.c1CommandLinkSnapSection.ToolTipText = "Snap to section boundaries only.";
            // 
            // c1CommandLinkDrawLine
            // 
            this.c1CommandLinkDrawLine.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkDrawLine.Command = this.c1CommandDrawLine;
            this.c1CommandLinkDrawLine.Delimiter = true;
            this.c1CommandLinkDrawLine.SortOrder = 15;
            this.c1CommandLinkDrawLine.ToolTipText = "Create new lines on the drawing.";
            // 
            // c1CommandLinkClear
            // 
            this.c1CommandLinkClear.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkClear.Command = this.c1CommandClear;
            this.c1CommandLinkClear.SortOrder = 16;
            this.c1CommandLinkClear.ToolTipText = "Clear everything from the drawing.";
            // 
            // c1CommandLinkSelectionRegion
            // 
            this.c1CommandLinkSelectionRegion.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkSelectionRegion.Command = this.c1CommandSelectionRegion;
            this.c1CommandLinkSelectionRegion.SortOrder = 18;
            this.c1CommandLinkSelectionRegion.ToolTipText = "Window / Crossing";
            // 
            // c1CommandLinkNewObject
            // 
            this.c1CommandLinkNewObject.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkNewObject.Command = this.c1CommandNewObject;
            this.c1CommandLinkNewObject.SortOrder = 17;
            this.c1CommandLinkNewObject.ToolTipText = "Place new object on the layout.";
            // 
            // c1ToolBarShow
            // 
            this.c1ToolBarShow.AccessibleName = "Tool Bar";
            this.c1ToolBarShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.c1ToolBarShow.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarShow.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkShowFront,
            this.c1CommandLinkShowLeft,
            this.c1CommandLinkShowTop,
            this.c1CommandLinkShowPersp,
            this.c1CommandLinkShowBack,
            this.c1CommandLinkShowRight,
            this.c1CommandLinkShowBottom});
            this.c1ToolBarShow.CustomizeOptions = ((C1.Win.C1Command.CustomizeOptionsFlags)((C1.Win.C1Command.CustomizeOptionsFlags.AllowVertical | C1.Win.C1Command.CustomizeOptionsFlags.AllowDelete)
                        | C1.Win.C1Command.CustomizeOptionsFlags.AllowReorder));
            this.c1ToolBarShow.Location = new System.Drawing.Point(417, 50);
            this.c1ToolBarShow.Name = "c1ToolBarShow";
            this.c1ToolBarShow.Size = new System.Drawing.Size(173, 24);
            this.c1ToolBarShow.Text = "Show Toolbar";
            this.c1ToolBarShow.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkShowFront
            // 
            this.c1CommandLinkShowFront.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkShowFront.Command = this.c1CommandShowFront;
            this.c1CommandLinkShowFront.SortOrder = 1;
            // 
            // c1CommandLinkShowLeft
            // 
            this.c1CommandLinkShowLeft.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkShowLeft.Command = this.c1CommandShowLeft;
            this.c1CommandLinkShowLeft.SortOrder = 2;
            // 
            // c1CommandLinkShowTop
            // 
            this.c1CommandLinkShowTop.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkShowTop.Command = this.c1CommandShowTop;
            this.c1CommandLinkShowTop.SortOrder = 3;
            // 
            // c1CommandLinkShowPersp
            // 
            this.c1CommandLinkShowPersp.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkShowPersp.Command = this.c1CommandShowPersp;
            this.c1CommandLinkShowPersp.SortOrder = 4;
            // 
            // c1CommandLinkShowBack
            // 
            this.c1CommandLinkShowBack.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkShowBack.Command = this.c1CommandShowBack;
            this.c1CommandLinkShowBack.SortOrder = 5;
            // 
            // c1CommandLinkShowRight
            // 
            this.c1CommandLinkShowRight.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkShowRight.Command = this.c1CommandShowRight;
            this.c1CommandLinkShowRight.SortOrder = 6;
            // 
            // c1CommandLinkShowBottom
            // 
            this.c1CommandLinkShowBottom.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkShowBottom.Command = this.c1CommandShowBottom;
            this.c1CommandLinkShowBottom.SortOrder = 7;
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.AddRange(new object[] {
            this.c1CommandZoom,
            this.c1CommandSelectPoint,
            this.c1CommandSelectSection,
            this.c1CommandSelectObject,
            this.c1CommandNewSection,
            this.c1CommandAppendSection,
            this.c1CommandZoomStep,
            this.c1CommandZoomFloat,
            this.c1CommandZoomWindow,
            this.c1CommandRotate3D,
            this.c1CommandRotate2D,
            this.c1CommandPan,
            this.tool6,
            this.c1CommandShowProperties,
            this.c1CommandRemove,
            this.c1RightClickSectionMenu,
            this.c1CommandMoveObject,
            this.c1RightClickObjectMenu,
            this.c1CommandSelect,
            this.c1CommandOneWay,
            this.c1CommandTwoWay,
            this.c1CommandChangeDirection,
            this.c1CommandSetStartpoint,
            this.c1Command3DFileMenu,
            this.c1CommandImport,
            this.c1CommandSnap,
            this.c1CommandSnapSection,
            this.c1CommandUpdate,
            this.c1CommandViewLayout,
            this.c1CommandDirection,
            this.c1CommandGrid,
            this.c1CommandBackground,
            this.c1CommandAxis,
            this.c1Command3DProperties,
            this.c1CommandSectionGraphics,
            this.c1CommandDrawLine,
            this.c1CommandClear,
            this.c1CommandDrawPolyLine,
            this.c1Command3DMenu,
            this.c1CommandFileMenu,
            this.c1CommandAttach,
            this.c1RightClickNothingMenu,
            this.c1CommandSelectAll,
            this.c1CommandVisibleAll,
            this.c1CommandSelectPartial,
            this.c1CommandSelectKeyPoints,
            this.c1CommandSelectionMenu,
            this.c1CommandSelectFull,
            this.c1CommandTools,
            this.c1CommandValidateSections,
            this.c1CommandMerge,
            this.c1RightClickElementMenu,
            this.c1CommandSetAsNewSection,
            this.c1CommandLayers,
            this.c1CommandSetAsNewLayer,
            this.c1CommandVisible,
            this.c1CommandSelectionRegion,
            this.c1CommandAttachSelected,
            this.cLookAt,
            this.cZoomAll,
            this.c1CommandSetRotCenter,
            this.c1Command1SetAsNewSection,
            this.c1CommandShowFront,
            this.c1CommandShowLeft,
            this.c1CommandShowTop,
            this.c1CommandShowPersp,
            this.c1CommandShowBack,
            this.c1CommandShowRight,
            this.c1CommandShowBottom,
            this.c1CommandNewObject,
            this.c1CommandResizeVehicle,
            this.c1CommandObjectRotate,
            this.c1CommandZeroPointVehicle,
            this.c1CommandSelectIntersection,
            this.cShowHideObjects,
            this.c1CommandShowHideIntersections,
            this.c1RightClickIntersection,
            this.c1IntersectionProperties,
            this.c1RightClickImageMenu,
            this.c1ShowHideImage,
            this.c1MoveImage,
            this.c1CommandCopySection,
            this.c1CommandPasteSection,
            this.c1CommandInsertPoint,
            this.c1CommandRotateObject,
            this.c1CommandShowHideImages,
            this.c1CommandResizeObject,
            this.c1CommandShowSectionInterior,
            this.c1CommandRotateVehicle,
            this.c1CommandShowLocationProgressBar,
            this.c1CommandDetachSelected,
            this.c1CommandZoomToSelection,
            this.c1CommandMenuLayoutTool,
            this.c1CommandLayoutTool,
            this.c1CommandValidateSection,
            this.c1CommandShowDistance});
            this.c1CommandHolder1.ImageList = this.imageList;
            this.c1CommandHolder1.Owner = this;
            // 
            // c1CommandZoom
            // 
            this.c1CommandZoom.Name = "c1CommandZoom";
            this.c1CommandZoom.ShortcutText = "";
            this.c1CommandZoom.Text = "Zoom";
            // 
            // c1CommandSelectPoint
            // 
            this.c1CommandSelectPoint.Name = "c1CommandSelectPoint";
            this.c1CommandSelectPoint.ShortcutText = "";
            this.c1CommandSelectPoint.Text = "Select line";
            this.c1CommandSelectPoint.Visible = false;
            this.c1CommandSelectPoint.Click += new C1.Win.C1Command.ClickEventHandler(this.SelectLine);
            // 
            // c1CommandSelectSection
            // 
            this.c1CommandSelectSection.Name = "c1CommandSelectSection";
            this.c1CommandSelectSection.ShortcutText = "";
            this.c1CommandSelectSection.Text = "Select section";
            this.c1CommandSelectSection.Visible = false;
            this.c1CommandSelectSection.Click += new C1.Win.C1Command.ClickEventHandler(this.SelectSection);
            // 
            // c1CommandSelectObject
            // 
            this.c1CommandSelectObject.Name = "c1CommandSelectObject";
            this.c1CommandSelectObject.ShortcutText = "";
            this.c1CommandSelectObject.Text = "Select object";
            this.c1CommandSelectObject.Visible = false;
            this.c1CommandSelectObject.Click += new C1.Win.C1Command.ClickEventHandler(this.SelectObject);
            // 
            // c1CommandNewSection
            // 
            this.c1CommandNewSection.Image = resources.GetObject("c1CommandNewSection.Image") as System.Drawing.Image;
            this.c1CommandNewSection.Name = "c1CommandNewSection";
            this.c1CommandNewSection.ShortcutText = "";
            this.c1CommandNewSection.Text = "New section";
            this.c1CommandNewSection.Click += new C1.Win.C1Command.ClickEventHandler(this.BeginNewSection);
            // 
            // c1CommandAppendSection
            // 
            this.c1CommandAppendSection.Image = resources.GetObject("c1CommandAppendSection.Image") as System.Drawing.Image;
            this.c1CommandAppendSection.Name = "c1CommandAppendSection";
            this.c1CommandAppendSection.ShortcutText = "";
            this.c1CommandAppendSection.Text = "Expand section";
            this.c1CommandAppendSection.Click += new C1.Win.C1Command.ClickEventHandler(this.BeginAppendSection);
            // 
            // c1CommandZoomStep
            // 
            this.c1CommandZoomStep.Image = resources.GetObject("c1CommandZoomStep.Image") as System.Drawing.Image;
            this.c1CommandZoomStep.Name = "c1CommandZoomStep";
            this.c1CommandZoomStep.ShortcutText = "";
            this.c1CommandZoomStep.Text = "Discrete zoom in/out";
            this.c1CommandZoomStep.Click += new C1.Win.C1Command.ClickEventHandler(this.zoomDiscrete);
            // 
            // c1CommandZoomFloat
            // 
            this.c1CommandZoomFloat.Image = resources.GetObject("c1CommandZoomFloat.Image") as System.Drawing.Image;
            this.c1CommandZoomFloat.Name = "c1CommandZoomFloat";
            this.c1CommandZoomFloat.ShortcutText = "";
            this.c1CommandZoomFloat.Text = "Continuous zoom in/out";
            this.c1CommandZoomFloat.Click += new C1.Win.C1Command.ClickEventHandler(this.zoomContinuous);
            // 
            // c1CommandZoomWindow
            // 
            this.c1CommandZoomWindow.Image = resources.GetObject("c1CommandZoomWindow.Image") as System.Drawing.Image;
            this.c1CommandZoomWindow.Name = "c1CommandZoomWindow";
            this.c1CommandZoomWindow.ShortcutText = "";
            this.c1CommandZoomWindow.Text = "Zoom by frame";
            this.c1CommandZoomWindow.Click += new C1.Win.C1Command.ClickEventHandler(this.zoomFrame);
            // 
            // c1CommandRotate3D
            // 
            this.c1CommandRotate3D.Image = resources.GetObject("c1CommandRotate3D.Image") as System.Drawing.Image;
            this.c1CommandRotate3D.Name = "c1CommandRotate3D";
            this.c1CommandRotate3D.ShortcutText = "";
            this.c1CommandRotate3D.Text = "Rotate horisontal axis";
            this.c1CommandRotate3D.Click += new C1.Win.C1Command.ClickEventHandler(this.rotateHorisontal);
            // 
            // c1CommandRotate2D
            // 
            this.c1CommandRotate2D.Image = resources.GetObject("c1CommandRotate2D.Image") as System.Drawing.Image;
            this.c1CommandRotate2D.Name = "c1CommandRotate2D";
            this.c1CommandRotate2D.ShortcutText = "";
            this.c1CommandRotate2D.Text = "Rotate vertical axis";
            this.c1CommandRotate2D.Click += new C1.Win.C1Command.ClickEventHandler(this.rotateVertical);
            // 
            // c1CommandPan
            // 
            this.c1CommandPan.Image = resources.GetObject("c1CommandPan.Image") as System.Drawing.Image;
            this.c1CommandPan.Name = "c1CommandPan";
            this.c1CommandPan.ShortcutText = "";
            this.c1CommandPan.Text = "Translate";
            this.c1CommandPan.Click += new C1.Win.C1Command.ClickEventHandler(this.translate);
            // 
            // tool6
            // 
            this.tool6.Enabled = false;
            this.tool6.Name = "tool6";
            this.tool6.ShortcutText = "";
            this.tool6.Text = "Divide section";
            // 
            // c1CommandShowProperties
            // 
            this.c1CommandShowProperties.Enabled = false;
            this.c1CommandShowProperties.Image = resources.GetObject("c1CommandShowProperties.Image") as System.Drawing.Image;
            this.c1CommandShowProperties.Name = "c1CommandShowProperties";
            this.c1CommandShowProperties.ShortcutText = "";
            this.c1CommandShowProperties.Text = "Properties";
            this.c1CommandShowProperties.Click += new C1.Win.C1Command.ClickEventHandler(this.ShowProperty);
            // 
            // c1CommandRemove
            // 
            this.c1CommandRemove.Enabled = false;
            this.c1CommandRemove.Image = resources.GetObject("c1CommandRemove.Image") as System.Drawing.Image;
            this.c1CommandRemove.Name = "c1CommandRemove";
            this.c1CommandRemove.ShortcutText = "";
            this.c1CommandRemove.Text = "Remove";
            this.c1CommandRemove.Click += new C1.Win.C1Command.ClickEventHandler(this.Delete);
            // 
            // c1RightClickSectionMenu
            // 
            this.c1RightClickSectionMenu.CommandHolder = this.c1CommandHolder1;
            this.c1RightClickSectionMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkSectionMenuProperty,
            this.c1CommandLinkMenuOneWay,
            this.c1CommandLinkMenuTwoWay,
            this.c1CommandLinkMenuChangeDirection,
            this.c1CommandLinkSetStartpoint,
            this.c1CommandLinkVisibleSection,
            this.c1CommandLinkZoomToSection,
            this.c1CommandLinkSetAsNewSection2,
            this.c1CommandLinkValidateSection,
            this.c1CommandLinkCopySection});
            this.c1RightClickSectionMenu.Name = "c1RightClickSectionMenu";
            this.c1RightClickSectionMenu.ShortcutText = "";
            this.c1RightClickSectionMenu.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkSectionMenuProperty
            // 
            this.c1CommandLinkSectionMenuProperty.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkSectionMenuProperty.Command = this.c1CommandShowProperties;
            this.c1CommandLinkSectionMenuProperty.ToolTipText = "Open the property window";
            // 
            // c1CommandLinkMenuOneWay
            // 
            this.c1CommandLinkMenuOneWay.Command = this.c1CommandOneWay;
            this.c1CommandLinkMenuOneWay.SortOrder = 1;
            // 
            // c1CommandOneWay
            // 
            this.c1CommandOneWay.Name = "c1CommandOneWay";
            this.c1CommandOneWay.ShortcutText = "";
            this.c1CommandOneWay.Text = "One-way development";
            this.c1CommandOneWay.Click += new C1.Win.C1Command.ClickEventHandler(this.directionLock);
            // 
            // c1CommandLinkMenuTwoWay
            // 
            this.c1CommandLinkMenuTwoWay.Command = this.c1CommandTwoWay;
            this.c1CommandLinkMenuTwoWay.SortOrder = 2;
            // 
            // c1CommandTwoWay
            // 
            this.c1CommandTwoWay.Name = "c1CommandTwoWay";
            this.c1CommandTwoWay.ShortcutText = "";
            this.c1CommandTwoWay.Text = "Two-way development";
            this.c1CommandTwoWay.Click += new C1.Win.C1Command.ClickEventHandler(this.directionUnlock);
            // 
            // c1CommandLinkMenuChangeDirection
            // 
            this.c1CommandLinkMenuChangeDirection.Command = this.c1CommandChangeDirection;
            this.c1CommandLinkMenuChangeDirection.SortOrder = 3;
            // 
            // c1CommandChangeDirection
            // 
            this.c1CommandChangeDirection.Name = "c1CommandChangeDirection";
            this.c1CommandChangeDirection.ShortcutText = "";
            this.c1CommandChangeDirection.Text = "Change direction";
            this.c1CommandChangeDirection.Click += new C1.Win.C1Command.ClickEventHandler(this.directionChange);
            // 
            // c1CommandLinkSetStartpoint
            // 
            this.c1CommandLinkSetStartpoint.Command = this.c1CommandSetStartpoint;
            this.c1CommandLinkSetStartpoint.SortOrder = 4;
            // 
            // c1CommandSetStartpoint
            // 
            this.c1CommandSetStartpoint.Name = "c1CommandSetStartpoint";
            this.c1CommandSetStartpoint.ShortcutText = "";
            this.c1CommandSetStartpoint.Text = "Set startpoint";
            this.c1CommandSetStartpoint.Click += new C1.Win.C1Command.ClickEventHandler(this.startPoint);
            // 
            // c1CommandLinkVisibleSection
            // 
            this.c1CommandLinkVisibleSection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkVisibleSection.Command = this.c1CommandVisible;
            this.c1CommandLinkVisibleSection.SortOrder = 5;
            this.c1CommandLinkVisibleSection.ToolTipText = "Makes the section(s) visible.";
            // 
            // c1CommandVisible
            // 
            this.c1CommandVisible.Name = "c1CommandVisible";
            this.c1CommandVisible.ShortcutText = "";
            this.c1CommandVisible.Text = "Visible";
            this.c1CommandVisible.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandVisible_Click);
            // 
            // c1CommandLinkZoomToSection
            // 
            this.c1CommandLinkZoomToSection.Command = this.c1CommandZoomToSelection;
            this.c1CommandLinkZoomToSection.SortOrder = 6;
            // 
            // c1CommandZoomToSelection
            // 
            this.c1CommandZoomToSelection.Name = "c1CommandZoomToSelection";
            this.c1CommandZoomToSelection.ShortcutText = "";
            this.c1CommandZoomToSelection.Text = "Zoom to";
            this.c1CommandZoomToSelection.ToolTipText = "Zoom to current selection";
            this.c1CommandZoomToSelection.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandZoomToSelection_Click);
            // 
            // c1CommandLinkSetAsNewSection2
            // 
            this.c1CommandLinkSetAsNewSection2.Command = this.c1Command1SetAsNewSection;
            this.c1CommandLinkSetAsNewSection2.SortOrder = 7;
            this.c1CommandLinkSetAsNewSection2.Text = "Set as new section";
            this.c1CommandLinkSetAsNewSection2.ToolTipText = "Create a new section from the current selection.";
            // 
            // c1Command1SetAsNewSection
            // 
            this.c1Command1SetAsNewSection.Name = "c1Command1SetAsNewSection";
            this.c1Command1SetAsNewSection.ShortcutText = "";
            this.c1Command1SetAsNewSection.Text = "Set as new section";
            this.c1Command1SetAsNewSection.Click += new C1.Win.C1Command.ClickEventHandler(this.setAsSection2);
            // 
            // c1CommandLinkValidateSection
            // 
            this.c1CommandLinkValidateSection.Command = this.c1CommandValidateSection;
            this.c1CommandLinkValidateSection.SortOrder = 8;
            // 
            // c1CommandValidateSection
            // 
            this.c1CommandValidateSection.Name = "c1CommandValidateSection";
            this.c1CommandValidateSection.ShortcutText = "";
            this.c1CommandValidateSection.Text = "Re-calculate subdivision";
            this.c1CommandValidateSection.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandValidateSection_Click);
            // 
            // c1CommandLinkCopySection
            // 
            this.c1CommandLinkCopySection.Command = this.c1CommandCopySection;
            this.c1CommandLinkCopySection.SortOrder = 9;
            // 
            // c1CommandCopySection
            // 
            this.c1CommandCopySection.Name = "c1CommandCopySection";
            this.c1CommandCopySection.ShortcutText = "";
            this.c1CommandCopySection.Text = "Copy";
            this.c1CommandCopySection.ToolTipText = "Copy selection";
            this.c1CommandCopySection.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandCopySection_Click);
            // 
            // c1CommandMoveObject
            // 
            this.c1CommandMoveObject.Image = resources.GetObject("c1CommandMoveObject.Image") as System.Drawing.Image;
            this.c1CommandMoveObject.Name = "c1CommandMoveObject";
            this.c1CommandMoveObject.ShortcutText = "";
            this.c1CommandMoveObject.Text = "Move object";
            this.c1CommandMoveObject.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandMoveObject_Click);
            // 
            // c1RightClickObjectMenu
            // 
            this.c1RightClickObjectMenu.CommandHolder = this.c1CommandHolder1;
            this.c1RightClickObjectMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkObjectMenuProperty,
            this.c1CommandLinkObjectMenuMove,
            this.c1CommandLinkObjectMenuRemove,
            this.c1CommandLinkVisibleObject,
            this.c1CommandLinkZoomToStation});
            this.c1RightClickObjectMenu.Name = "c1RightClickObjectMenu";
            this.c1RightClickObjectMenu.ShortcutText = "";
            this.c1RightClickObjectMenu.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkObjectMenuProperty
            // 
            this.c1CommandLinkObjectMenuProperty.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkObjectMenuProperty.Command = this.c1CommandShowProperties;
            this.c1CommandLinkObjectMenuProperty.ToolTipText = "Open the property window";
            // 
            // c1CommandLinkObjectMenuMove
            // 
            this.c1CommandLinkObjectMenuMove.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkObjectMenuMove.Command = this.c1CommandMoveObject;
            this.c1CommandLinkObjectMenuMove.SortOrder = 1;
            this.c1CommandLinkObjectMenuMove.ToolTipText = "Move the selected object.";
            // 
            // c1CommandLinkObjectMenuRemove
            // 
            this.c1CommandLinkObjectMenuRemove.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkObjectMenuRemove.Command = this.c1CommandRemove;
            this.c1CommandLinkObjectMenuRemove.SortOrder = 2;
            this.c1CommandLinkObjectMenuRemove.ToolTipText = "Remove the selected object.";
            // 
            // c1CommandLinkVisibleObject
            // 
            this.c1CommandLinkVisibleObject.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkVisibleObject.Command = this.c1CommandVisible;
            this.c1CommandLinkVisibleObject.SortOrder = 3;
            this.c1CommandLinkVisibleObject.ToolTipText = "Makes the object(s) visible.";
            // 
            // c1CommandLinkZoomToStation
            // 
            this.c1CommandLinkZoomToStation.Command = this.c1CommandZoomToSelection;
            this.c1CommandLinkZoomToStation.SortOrder = 4;
            // 
            // c1CommandSelect
            // 
            this.c1CommandSelect.Image = resources.GetObject("c1CommandSelect.Image") as System.Drawing.Image;
            this.c1CommandSelect.Name = "c1CommandSelect";
            this.c1CommandSelect.ShortcutText = "";
            this.c1CommandSelect.Text = "Select";
            this.c1CommandSelect.ToolTipText = "Select sections or objects.";
            this.c1CommandSelect.Click += new C1.Win.C1Command.ClickEventHandler(this.SelectAny);
            // 
            // c1Command3DFileMenu
            // 
            this.c1Command3DFileMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLink3DFileMenuImport,
            this.c1CommandLink3DFileMenuUpdate,
            this.c1CommandLink3DFileMenuDirection,
            this.c1CommandLink3DFileMenuAxis,
            this.c1CommandLink3DFileMenuBackground,
            this.c1CommandLink3DFileMenu3DProperties});
            this.c1Command3DFileMenu.HideNonRecentLinks = false;
            this.c1Command3DFileMenu.Name = "c1Command3DFileMenu";
            this.c1Command3DFileMenu.ShortcutText = "";
            this.c1Command3DFileMenu.Text = "3D File";
            this.c1Command3DFileMenu.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLink3DFileMenuImport
            // 
            this.c1CommandLink3DFileMenuImport.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLink3DFileMenuImport.Command = this.c1CommandImport;
            this.c1CommandLink3DFileMenuImport.ToolTipText = "Open a stored file.";
            // 
            // c1CommandImport
            // 
            this.c1CommandImport.Name = "c1CommandImport";
            this.c1CommandImport.ShortcutText = "";
            this.c1CommandImport.Text = "Import...";
            this.c1CommandImport.Visible = false;
            this.c1CommandImport.Click += new C1.Win.C1Command.ClickEventHandler(this.OpenFile);
            // 
            // c1CommandLink3DFileMenuUpdate
            // 
            this.c1CommandLink3DFileMenuUpdate.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLink3DFileMenuUpdate.Command = this.c1CommandUpdate;
            this.c1CommandLink3DFileMenuUpdate.ToolTipText = "Update with a stored file.";
            // 
            // c1CommandUpdate
            // 
            this.c1CommandUpdate.Name = "c1CommandUpdate";
            this.c1CommandUpdate.ShortcutText = "";
            this.c1CommandUpdate.Text = "Update";
            this.c1CommandUpdate.Click += new C1.Win.C1Command.ClickEventHandler(this.UpdateFile);
            // 
            // c1CommandLink3DFileMenuDirection
            // 
            this.c1CommandLink3DFileMenuDirection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLink3DFileMenuDirection.Command = this.c1CommandDirection;
            this.c1CommandLink3DFileMenuDirection.ToolTipText = "Show a direction arrow on each section.";
            // 
            // c1CommandDirection
            // 
            this.c1CommandDirection.CheckAutoToggle = true;
            this.c1CommandDirection.Name = "c1CommandDirection";
            this.c1CommandDirection.ShortcutText = "";
            this.c1CommandDirection.Text = "Show direction";
            this.c1CommandDirection.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandDirection_Click);
            // 
            // c1CommandLink3DFileMenuAxis
            // 
            this.c1CommandLink3DFileMenuAxis.Command = this.c1CommandAxis;
            this.c1CommandLink3DFileMenuAxis.ToolTipText = "Show the X-, Y-, and Z-axis\'s.";
            // 
            // c1CommandAxis
            // 
            this.c1CommandAxis.Name = "c1CommandAxis";
            this.c1CommandAxis.ShortcutText = "";
            this.c1CommandAxis.Text = "Show axis";
            this.c1CommandAxis.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandAxis_Click);
            // 
            // c1CommandLink3DFileMenuBackground
            // 
            this.c1CommandLink3DFileMenuBackground.Command = this.c1CommandBackground;
            this.c1CommandLink3DFileMenuBackground.ToolTipText = "Toggle the background colour, black/white.";
            // 
            // c1CommandBackground
            // 
            this.c1CommandBackground.CheckAutoToggle = true;
            this.c1CommandBackground.Name = "c1CommandBackground";
            this.c1CommandBackground.ShortcutText = "";
            this.c1CommandBackground.Text = "White background";
            this.c1CommandBackground.Click += new C1.Win.C1Command.ClickEventHandler(this.ToggleBackground);
            // 
            // c1CommandLink3DFileMenu3DProperties
            // 
            this.c1CommandLink3DFileMenu3DProperties.Command = this.c1Command3DProperties;
            this.c1CommandLink3DFileMenu3DProperties.ToolTipText = "Set 3D view properties.";
            // 
            // c1Command3DProperties
            // 
            this.c1Command3DProperties.Name = "c1Command3DProperties";
            this.c1Command3DProperties.ShortcutText = "";
            this.c1Command3DProperties.Text = "3D properties";
            this.c1Command3DProperties.Click += new C1.Win.C1Command.ClickEventHandler(this.c1Command3DProperties_Click);
            // 
            // c1CommandSnap
            // 
            this.c1CommandSnap.Image = resources.GetObject("c1CommandSnap.Image") as System.Drawing.Image;
            this.c1CommandSnap.Name = "c1CommandSnap";
            this.c1CommandSnap.ShortcutText = "";
            this.c1CommandSnap.Text = "Snap to point";
            this.c1CommandSnap.Click += new C1.Win.C1Command.ClickEventHandler(this.Snap);
            // 
            // c1CommandSnapSection
            // 
            this.c1CommandSnapSection.Image = resources.GetObject("c1CommandSnapSection.Image") as System.Drawing.Image;
            this.c1CommandSnapSection.Name = "c1CommandSnapSection";
            this.c1CommandSnapSection.ShortcutText = "";
            this.c1CommandSnapSection.Text = "Snap to sections";
            this.c1CommandSnapSection.Click += new C1.Win.C1Command.ClickEventHandler(this.SnapSection);
            // 
            // c1CommandViewLayout
            // 
            this.c1CommandViewLayout.Name = "c1CommandViewLayout";
            this.c1CommandViewLayout.ShortcutText = "";
            this.c1CommandViewLayout.Text = "View layout";
            this.c1CommandViewLayout.Click += new C1.Win.C1Command.ClickEventHandler(this.ViewLayout);
            // 
            // c1CommandGrid
            // 
            this.c1CommandGrid.Name = "c1CommandGrid";
            this.c1CommandGrid.ShortcutText = "";
            this.c1CommandGrid.Text = "Grid properties";
            this.c1CommandGrid.Click += new C1.Win.C1Command.ClickEventHandler(this.GridProperty);
            // 
            // c1CommandSectionGraphics
            // 
            this.c1CommandSectionGraphics.Name = "c1CommandSectionGraphics";
            this.c1CommandSectionGraphics.ShortcutText = "";
            this.c1CommandSectionGraphics.Text = "Section profile";
            this.c1CommandSectionGraphics.Click += new C1.Win.C1Command.ClickEventHandler(this.SectionGraphics);
            // 
            // c1CommandDrawLine
            // 
            this.c1CommandDrawLine.Name = "c1CommandDrawLine";
            this.c1CommandDrawLine.ShortcutText = "";
            this.c1CommandDrawLine.Text = "Draw line";
            this.c1CommandDrawLine.Visible = false;
            this.c1CommandDrawLine.Click += new C1.Win.C1Command.ClickEventHandler(this.DrawLine);
            // 
            // c1CommandClear
            // 
            this.c1CommandClear.Name = "c1CommandClear";
            this.c1CommandClear.ShortcutText = "";
            this.c1CommandClear.Text = "Clear drawing";
            this.c1CommandClear.Visible = false;
            this.c1CommandClear.Click += new C1.Win.C1Command.ClickEventHandler(this.ClearDrawing);
            // 
            // c1CommandDrawPolyLine
            // 
            this.c1CommandDrawPolyLine.Image = resources.GetObject("c1CommandDrawPolyLine.Image") as System.Drawing.Image;
            this.c1CommandDrawPolyLine.Name = "c1CommandDrawPolyLine";
            this.c1CommandDrawPolyLine.ShortcutText = "";
            this.c1CommandDrawPolyLine.Text = "Draw polyline";
            this.c1CommandDrawPolyLine.Click += new C1.Win.C1Command.ClickEventHandler(this.DrawPolyLine);
            // 
            // c1Command3DMenu
            // 
            this.c1Command3DMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkMerge,
            this.c1CommandLinkValidateSections,
            this.c1CommandLink3DMenu3DProperties,
            this.c1CommandLinkLayers,
            this.c1CommandLinkAttach,
            this.c1CommandLink3DMenuAxis,
            this.c1CommandLink3DMenuDirection,
            this.c1CommandLink3DMenuTools,
            this.c1CommandLink3DMenuBackground,
            this.c1CommandLinkLayoutTool});
            this.c1Command3DMenu.HideNonRecentLinks = false;
            this.c1Command3DMenu.Name = "c1Command3DMenu";
            this.c1Command3DMenu.ShortcutText = "";
            this.c1Command3DMenu.Text = "Visualisation";
            this.c1Command3DMenu.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkMerge
            // 
            this.c1CommandLinkMerge.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkMerge.Command = this.c1CommandMerge;
            // 
            // c1CommandMerge
            // 
            this.c1CommandMerge.Name = "c1CommandMerge";
            this.c1CommandMerge.ShortcutText = "";
            this.c1CommandMerge.Text = "Merge sections";
            this.c1CommandMerge.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandMerge_Click);
            // 
            // c1CommandLinkValidateSections
            // 
            this.c1CommandLinkValidateSections.Command = this.c1CommandValidateSections;
            // 
            // c1CommandValidateSections
            // 
            this.c1CommandValidateSections.Name = "c1CommandValidateSections";
            this.c1CommandValidateSections.ShortcutText = "";
            this.c1CommandValidateSections.Text = "Validate sections";
            this.c1CommandValidateSections.Visible = false;
            this.c1CommandValidateSections.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandValidateSections_Click);
            // 
            // c1CommandLink3DMenu3DProperties
            // 
            this.c1CommandLink3DMenu3DProperties.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLink3DMenu3DProperties.Command = this.c1Command3DProperties;
            this.c1CommandLink3DMenu3DProperties.ToolTipText = "Set 3D view properties.";
            // 
            // c1CommandLinkLayers
            // 
            this.c1CommandLinkLayers.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkLayers.Command = this.c1CommandLayers;
            // 
            // c1CommandLayers
            // 
            this.c1CommandLayers.Name = "c1CommandLayers";
            this.c1CommandLayers.ShortcutText = "";
            this.c1CommandLayers.Text = "Edit layers";
            this.c1CommandLayers.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandLayers_Click);
            // 
            // c1CommandLinkAttach
            // 
            this.c1CommandLinkAttach.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkAttach.Command = this.c1CommandAttach;
            this.c1CommandLinkAttach.ToolTipText = "Fill in gaps between key-points.";
            // 
            // c1CommandAttach
            // 
            this.c1CommandAttach.Name = "c1CommandAttach";
            this.c1CommandAttach.ShortcutText = "";
            this.c1CommandAttach.Text = "Attach";
            this.c1CommandAttach.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandAttach_Click);
            // 
            // c1CommandLink3DMenuAxis
            // 
            this.c1CommandLink3DMenuAxis.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLink3DMenuAxis.Command = this.c1CommandAxis;
            this.c1CommandLink3DMenuAxis.ToolTipText = "Show the X-, Y-, and Z-axis\'s.";
            // 
            // c1CommandLink3DMenuDirection
            // 
            this.c1CommandLink3DMenuDirection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLink3DMenuDirection.Command = this.c1CommandDirection;
            this.c1CommandLink3DMenuDirection.ToolTipText = "Show a direction arrow on each section.";
            // 
            // c1CommandLink3DMenuTools
            // 
            this.c1CommandLink3DMenuTools.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLink3DMenuTools.Command = this.c1CommandTools;
            this.c1CommandLink3DMenuTools.ToolTipText = "Common drawing tools.";
            // 
            // c1CommandTools
            // 
            this.c1CommandTools.Name = "c1CommandTools";
            this.c1CommandTools.ShortcutText = "";
            this.c1CommandTools.Text = "Tools";
            this.c1CommandTools.Visible = false;
            this.c1CommandTools.Click += new C1.Win.C1Command.ClickEventHandler(this.DrawingTools);
            // 
            // c1CommandLink3DMenuBackground
            // 
            this.c1CommandLink3DMenuBackground.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLink3DMenuBackground.Command = this.c1CommandBackground;
            this.c1CommandLink3DMenuBackground.ToolTipText = "Toggle the background colour, black/white.";
            // 
            // c1CommandLinkLayoutTool
            // 
            this.c1CommandLinkLayoutTool.Command = this.c1CommandLayoutTool;
            this.c1CommandLinkLayoutTool.SortOrder = 9;
            // 
            // c1CommandLayoutTool
            // 
            this.c1CommandLayoutTool.Name = "c1CommandLayoutTool";
            this.c1CommandLayoutTool.ShortcutText = "";
            this.c1CommandLayoutTool.Text = "Manage layout";
            this.c1CommandLayoutTool.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandLayoutTool_Click);
            // 
            // c1CommandFileMenu
            // 
            this.c1CommandFileMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkFileMenuImport,
            this.c1CommandLinkFileMenuUpdate});
            this.c1CommandFileMenu.HideNonRecentLinks = false;
            this.c1CommandFileMenu.Name = "c1CommandFileMenu";
            this.c1CommandFileMenu.ShortcutText = "";
            this.c1CommandFileMenu.Text = "File";
            this.c1CommandFileMenu.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkFileMenuImport
            // 
            this.c1CommandLinkFileMenuImport.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkFileMenuImport.Command = this.c1CommandImport;
            this.c1CommandLinkFileMenuImport.ToolTipText = "Open a stored file.";
            // 
            // c1CommandLinkFileMenuUpdate
            // 
            this.c1CommandLinkFileMenuUpdate.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkFileMenuUpdate.Command = this.c1CommandUpdate;
            this.c1CommandLinkFileMenuUpdate.SortOrder = 1;
            this.c1CommandLinkFileMenuUpdate.ToolTipText = "Update with a stored file.";
            // 
            // c1RightClickNothingMenu
            // 
            this.c1RightClickNothingMenu.CommandHolder = this.c1CommandHolder1;
            this.c1RightClickNothingMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkSelectAll,
            this.c1CommandLinkVisibleAll,
            this.c1CommandLinkPasteSection});
            this.c1RightClickNothingMenu.Name = "c1RightClickNothingMenu";
            this.c1RightClickNothingMenu.ShortcutText = "";
            this.c1RightClickNothingMenu.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkSelectAll
            // 
            this.c1CommandLinkSelectAll.Command = this.c1CommandSelectAll;
            this.c1CommandLinkSelectAll.ToolTipText = "Selects all sections.";
            // 
            // c1CommandSelectAll
            // 
            this.c1CommandSelectAll.Name = "c1CommandSelectAll";
            this.c1CommandSelectAll.ShortcutText = "";
            this.c1CommandSelectAll.Text = "Select all";
            this.c1CommandSelectAll.Click += new C1.Win.C1Command.ClickEventHandler(this.allSectionsSelect);
            // 
            // c1CommandLinkVisibleAll
            // 
            this.c1CommandLinkVisibleAll.Command = this.c1CommandVisibleAll;
            this.c1CommandLinkVisibleAll.SortOrder = 1;
            this.c1CommandLinkVisibleAll.ToolTipText = "Makes all sections visible.";
            // 
            // c1CommandVisibleAll
            // 
            this.c1CommandVisibleAll.Name = "c1CommandVisibleAll";
            this.c1CommandVisibleAll.ShortcutText = "";
            this.c1CommandVisibleAll.Text = "Make all visible";
            this.c1CommandVisibleAll.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandVisibleAll_Click);
            // 
            // c1CommandLinkPasteSection
            // 
            this.c1CommandLinkPasteSection.Command = this.c1CommandPasteSection;
            this.c1CommandLinkPasteSection.SortOrder = 2;
            // 
            // c1CommandPasteSection
            // 
            this.c1CommandPasteSection.Name = "c1CommandPasteSection";
            this.c1CommandPasteSection.ShortcutText = "";
            this.c1CommandPasteSection.Text = "Paste";
            this.c1CommandPasteSection.ToolTipText = "Paste section";
            this.c1CommandPasteSection.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandPasteSection_Click);
            // 
            // c1CommandSelectPartial
            // 
            this.c1CommandSelectPartial.Name = "c1CommandSelectPartial";
            this.c1CommandSelectPartial.ShortcutText = "";
            this.c1CommandSelectPartial.Text = "Segments";
            this.c1CommandSelectPartial.ToolTipText = "Select subsections/segments.";
            this.c1CommandSelectPartial.Click += new C1.Win.C1Command.ClickEventHandler(this.SelectionLevel);
            // 
            // c1CommandSelectKeyPoints
            // 
            this.c1CommandSelectKeyPoints.Name = "c1CommandSelectKeyPoints";
            this.c1CommandSelectKeyPoints.ShortcutText = "";
            this.c1CommandSelectKeyPoints.Text = "Lines/Points";
            this.c1CommandSelectKeyPoints.ToolTipText = "Select individual lines or points.";
            this.c1CommandSelectKeyPoints.Click += new C1.Win.C1Command.ClickEventHandler(this.SelectionLevel);
            // 
            // c1CommandSelectionMenu
            // 
            this.c1CommandSelectionMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkSelectionComplete,
            this.c1CommandLinkSelectionPartial,
            this.c1CommandLinkSelectionKeyPoints,
            this.c1CommandLinkSelectionIntersections});
            this.c1CommandSelectionMenu.HideNonRecentLinks = false;
            this.c1CommandSelectionMenu.Image = resources.GetObject("c1CommandSelectionMenu.Image") as System.Drawing.Image;
            this.c1CommandSelectionMenu.Name = "c1CommandSelectionMenu";
            this.c1CommandSelectionMenu.ShortcutText = "";
            this.c1CommandSelectionMenu.ShowToolTips = true;
            this.c1CommandSelectionMenu.Text = "Select";
            this.c1CommandSelectionMenu.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            this.c1CommandSelectionMenu.Click += new C1.Win.C1Command.ClickEventHandler(this.SelectAny);
            this.c1CommandSelectionMenu.CheckedChanged += new C1.Win.C1Command.CheckedChangedEventHandler(this.SelectAny);
            // 
            // c1CommandLinkSelectionComplete
            // 
            this.c1CommandLinkSelectionComplete.Command = this.c1CommandSelectFull;
            // 
            // c1CommandSelectFull
            // 
            this.c1CommandSelectFull.Name = "c1CommandSelectFull";
            this.c1CommandSelectFull.ShortcutText = "";
            this.c1CommandSelectFull.Text = "Sections/Objects";
            this.c1CommandSelectFull.ToolTipText = "Select sections or objects.";
            this.c1CommandSelectFull.Click += new C1.Win.C1Command.ClickEventHandler(this.SelectionLevel);
            // 
            // c1CommandLinkSelectionPartial
            // 
            this.c1CommandLinkSelectionPartial.Command = this.c1CommandSelectPartial;
            this.c1CommandLinkSelectionPartial.SortOrder = 1;
            // 
            // c1CommandLinkSelectionKeyPoints
            // 
            this.c1CommandLinkSelectionKeyPoints.Command = this.c1CommandSelectKeyPoints;
            this.c1CommandLinkSelectionKeyPoints.SortOrder = 2;
            // 
            // c1CommandLinkSelectionIntersections
            // 
            this.c1CommandLinkSelectionIntersections.Command = this.c1CommandSelectIntersection;
            this.c1CommandLinkSelectionIntersections.SortOrder = 3;
            // 
            // c1CommandSelectIntersection
            // 
            this.c1CommandSelectIntersection.Name = "c1CommandSelectIntersection";
            this.c1CommandSelectIntersection.ShortcutText = "";
            this.c1CommandSelectIntersection.Text = "Intersections";
            this.c1CommandSelectIntersection.ToolTipText = "Select intersections";
            this.c1CommandSelectIntersection.Click += new C1.Win.C1Command.ClickEventHandler(this.SelectionLevel);
            // 
            // c1RightClickElementMenu
            // 
            this.c1RightClickElementMenu.CommandHolder = this.c1CommandHolder1;
            this.c1RightClickElementMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkSetAsNewLayer,
            this.c1CommandLinkSetAsNewSection,
            this.c1CommandLinkAttachSelected,
            this.c1CommandLinkDetachSelected,
            this.c1CommandLinkShowDistance,
            this.c1CommandLinkCopyElements});
            this.c1RightClickElementMenu.Name = "c1RightClickElementMenu";
            this.c1RightClickElementMenu.ShortcutText = "";
            this.c1RightClickElementMenu.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkSetAsNewLayer
            // 
            this.c1CommandLinkSetAsNewLayer.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkSetAsNewLayer.Command = this.c1CommandSetAsNewLayer;
            this.c1CommandLinkSetAsNewLayer.ToolTipText = "Create a new layer from the current selection.";
            // 
            // c1CommandSetAsNewLayer
            // 
            this.c1CommandSetAsNewLayer.Name = "c1CommandSetAsNewLayer";
            this.c1CommandSetAsNewLayer.ShortcutText = "";
            this.c1CommandSetAsNewLayer.Text = "Set as new layer";
            this.c1CommandSetAsNewLayer.Click += new C1.Win.C1Command.ClickEventHandler(this.setAsLayer);
            // 
            // c1CommandLinkSetAsNewSection
            // 
            this.c1CommandLinkSetAsNewSection.Command = this.c1CommandSetAsNewSection;
            this.c1CommandLinkSetAsNewSection.SortOrder = 1;
            this.c1CommandLinkSetAsNewSection.ToolTipText = "Create a new section from the current selection.";
            // 
            // c1CommandSetAsNewSection
            // 
            this.c1CommandSetAsNewSection.Name = "c1CommandSetAsNewSection";
            this.c1CommandSetAsNewSection.ShortcutText = "";
            this.c1CommandSetAsNewSection.Text = "Set as new section";
            this.c1CommandSetAsNewSection.Click += new C1.Win.C1Command.ClickEventHandler(this.setAsSection);
            // 
            // c1CommandLinkAttachSelected
            // 
            this.c1CommandLinkAttachSelected.Command = this.c1CommandAttachSelected;
            this.c1CommandLinkAttachSelected.SortOrder = 2;
            this.c1CommandLinkAttachSelected.ToolTipText = "Fill in gaps between key-points.";
            // 
            // c1CommandAttachSelected
            // 
            this.c1CommandAttachSelected.Name = "c1CommandAttachSelected";
            this.c1CommandAttachSelected.ShortcutText = "";
            this.c1CommandAttachSelected.Text = "Attach";
            this.c1CommandAttachSelected.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandAttachSelected_Click);
            // 
            // c1CommandLinkDetachSelected
            // 
            this.c1CommandLinkDetachSelected.Command = this.c1CommandDetachSelected;
            this.c1CommandLinkDetachSelected.SortOrder = 3;
            this.c1CommandLinkDetachSelected.ToolTipText = "Reset gaps between key-points.";
            // 
            // c1CommandDetachSelected
            // 
            this.c1CommandDetachSelected.Name = "c1CommandDetachSelected";
            this.c1CommandDetachSelected.ShortcutText = "";
            this.c1CommandDetachSelected.Text = "Detach";
            this.c1CommandDetachSelected.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandDetachSelected_Click);
            // 
            // c1CommandLinkShowDistance
            // 
            this.c1CommandLinkShowDistance.Command = this.c1CommandShowDistance;
            this.c1CommandLinkShowDistance.SortOrder = 4;
            // 
            // c1CommandShowDistance
            // 
            this.c1CommandShowDistance.Name = "c1CommandShowDistance";
            this.c1CommandShowDistance.ShortcutText = "";
            this.c1CommandShowDistance.Text = "Show distance";
            this.c1CommandShowDistance.ToolTipText = "Shows the distance between 2 selected points";
            this.c1CommandShowDistance.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowDistance_Click);
            // 
            // c1CommandLinkCopyElements
            // 
            this.c1CommandLinkCopyElements.Command = this.c1CommandCopySection;
            this.c1CommandLinkCopyElements.SortOrder = 5;
            // 
            // c1CommandSelectionRegion
            // 
            this.c1CommandSelectionRegion.ImageIndex = 0;
            this.c1CommandSelectionRegion.Name = "c1CommandSelectionRegion";
            this.c1CommandSelectionRegion.ShortcutText = "";
            this.c1CommandSelectionRegion.Text = "Selection region";
            this.c1CommandSelectionRegion.Click += new C1.Win.C1Command.ClickEventHandler(this.SelectionRegionSensitivity);
            // 
            // cLookAt
            // 
            this.cLookAt.Name = "cLookAt";
            this.cLookAt.ShortcutText = "";
            this.cLookAt.Text = "Look at";
            this.cLookAt.Visible = false;
            this.cLookAt.Click += new C1.Win.C1Command.ClickEventHandler(this.LookAt);
            // 
            // cZoomAll
            // 
            this.cZoomAll.Icon = ((System.Drawing.Icon)(resources.GetObject("cZoomAll.Icon")));
            this.cZoomAll.Name = "cZoomAll";
            this.cZoomAll.ShortcutText = "";
            this.cZoomAll.Text = "Zoom all";
            this.cZoomAll.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandZoomAll_Click);
            // 
            // c1CommandSetRotCenter
            // 
            this.c1CommandSetRotCenter.Image = Resources.set_rot;
            this.c1CommandSetRotCenter.Name = "c1CommandSetRotCenter";
            this.c1CommandSetRotCenter.ShortcutText = "";
            this.c1CommandSetRotCenter.Text = "Set new rotation center";
            this.c1CommandSetRotCenter.Click += new C1.Win.C1Command.ClickEventHandler(this.setRotCenter);
            // 
            // c1CommandShowFront
            // 
            this.c1CommandShowFront.Image = resources.GetObject("c1CommandShowFront.Image") as System.Drawing.Image;
            this.c1CommandShowFront.Name = "c1CommandShowFront";
            this.c1CommandShowFront.ShortcutText = "";
            this.c1CommandShowFront.Text = "Show front";
            this.c1CommandShowFront.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowFront_Click);
            // 
            // c1CommandShowLeft
            // 
            this.c1CommandShowLeft.Image = resources.GetObject("c1CommandShowLeft.Image") as System.Drawing.Image;
            this.c1CommandShowLeft.Name = "c1CommandShowLeft";
            this.c1CommandShowLeft.ShortcutText = "";
            this.c1CommandShowLeft.Text = "Show left";
            this.c1CommandShowLeft.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowLeft_Click);
            // 
            // c1CommandShowTop
            // 
            this.c1CommandShowTop.Image = resources.GetObject("c1CommandShowTop.Image") as System.Drawing.Image;
            this.c1CommandShowTop.Name = "c1CommandShowTop";
            this.c1CommandShowTop.ShortcutText = "";
            this.c1CommandShowTop.Text = "Show top";
            this.c1CommandShowTop.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowTop_Click);
            // 
            // c1CommandShowPersp
            // 
            this.c1CommandShowPersp.Image = resources.GetObject("c1CommandShowPersp.Image") as System.Drawing.Image;
            this.c1CommandShowPersp.Name = "c1CommandShowPersp";
            this.c1CommandShowPersp.ShortcutText = "";
            this.c1CommandShowPersp.Text = "Show perspective";
            this.c1CommandShowPersp.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowPersp_Click);
            // 
            // c1CommandShowBack
            // 
            this.c1CommandShowBack.Image = resources.GetObject("c1CommandShowBack.Image") as System.Drawing.Image;
            this.c1CommandShowBack.Name = "c1CommandShowBack";
            this.c1CommandShowBack.ShortcutText = "";
            this.c1CommandShowBack.Text = "Show back";
            this.c1CommandShowBack.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowBack_Click);
            // 
            // c1CommandShowRight
            // 
            this.c1CommandShowRight.Image = resources.GetObject("c1CommandShowRight.Image") as System.Drawing.Image;
            this.c1CommandShowRight.Name = "c1CommandShowRight";
            this.c1CommandShowRight.ShortcutText = "";
            this.c1CommandShowRight.Text = "Show right";
            this.c1CommandShowRight.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowRight_Click);
            // 
            // c1CommandShowBottom
            // 
            this.c1CommandShowBottom.Image = resources.GetObject("c1CommandShowBottom.Image") as System.Drawing.Image;
            this.c1CommandShowBottom.Name = "c1CommandShowBottom";
            this.c1CommandShowBottom.ShortcutText = "";
            this.c1CommandShowBottom.Text = "Show bottom";
            this.c1CommandShowBottom.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowBottom_Click);
            // 
            // c1CommandNewObject
            // 
            this.c1CommandNewObject.Image = resources.GetObject("c1CommandNewObject.Image") as System.Drawing.Image;
            this.c1CommandNewObject.Name = "c1CommandNewObject";
            this.c1CommandNewObject.ShortcutText = "";
            this.c1CommandNewObject.Text = "Place new object on laout";
            this.c1CommandNewObject.Click += new C1.Win.C1Command.ClickEventHandler(this.NewObject);
            // 
            // c1CommandResizeVehicle
            // 
            this.c1CommandResizeVehicle.Image = SimLink.Properties.Resources.Resize_object;
            this.c1CommandResizeVehicle.Name = "c1CommandResizeVehicle";
            this.c1CommandResizeVehicle.ShortcutText = "";
            this.c1CommandResizeVehicle.Text = "Change vehicle scale";
            this.c1CommandResizeVehicle.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandScale_Click);
            // 
            // c1CommandObjectRotate
            // 
            this.c1CommandObjectRotate.Image = resources.GetObject("c1CommandObjectRotate.Image") as System.Drawing.Image;
            this.c1CommandObjectRotate.Name = "c1CommandObjectRotate";
            this.c1CommandObjectRotate.ShortcutText = "";
            this.c1CommandObjectRotate.Text = "Rotate object";
            this.c1CommandObjectRotate.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandObjectRotate_Click);
            // 
            // c1CommandZeroPointVehicle
            // 
            this.c1CommandZeroPointVehicle.Image = resources.GetObject("c1CommandZeroPointVehicle.Image") as System.Drawing.Image;
            this.c1CommandZeroPointVehicle.Name = "c1CommandZeroPointVehicle";
            this.c1CommandZeroPointVehicle.ShortcutText = "";
            this.c1CommandZeroPointVehicle.Text = "Set zero point for vehicle";
            this.c1CommandZeroPointVehicle.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandObjectZero_Click);
            // 
            // cShowHideObjects
            // 
            this.cShowHideObjects.CheckAutoToggle = true;
            this.cShowHideObjects.Checked = true;
            this.cShowHideObjects.Icon = ((System.Drawing.Icon)(resources.GetObject("cShowHideObjects.Icon")));
            this.cShowHideObjects.Name = "cShowHideObjects";
            this.cShowHideObjects.ShortcutText = "";
            this.cShowHideObjects.Text = "Show/hide objects";
            this.cShowHideObjects.Click += new C1.Win.C1Command.ClickEventHandler(this.cShowHideObjects_Click);
            // 
            // c1CommandShowHideIntersections
            // 
            this.c1CommandShowHideIntersections.CheckAutoToggle = true;
            this.c1CommandShowHideIntersections.Image = resources.GetObject("c1CommandShowHideIntersections.Image") as System.Drawing.Image;
            this.c1CommandShowHideIntersections.Name = "c1CommandShowHideIntersections";
            this.c1CommandShowHideIntersections.ShortcutText = "";
            this.c1CommandShowHideIntersections.Text = "Show/hide intersections";
            this.c1CommandShowHideIntersections.ToolTipText = "Show/Hide intersections with changed properties";
            this.c1CommandShowHideIntersections.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowHideIntersections_Click);
            // 
            // c1RightClickIntersection
            // 
            this.c1RightClickIntersection.CommandHolder = this.c1CommandHolder1;
            this.c1RightClickIntersection.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.clIntersectionProperties});
            this.c1RightClickIntersection.Name = "c1RightClickIntersection";
            this.c1RightClickIntersection.ShortcutText = "";
            this.c1RightClickIntersection.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // clIntersectionProperties
            // 
            this.clIntersectionProperties.Command = this.c1IntersectionProperties;
            this.clIntersectionProperties.Text = "Show intersection properties";
            this.clIntersectionProperties.ToolTipText = "Show intersection properties";
            // 
            // c1IntersectionProperties
            // 
            this.c1IntersectionProperties.Name = "c1IntersectionProperties";
            this.c1IntersectionProperties.ShortcutText = "";
            this.c1IntersectionProperties.Click += new C1.Win.C1Command.ClickEventHandler(this.c1IntersectionProperties_Click);
            // 
            // c1RightClickImageMenu
            // 
            this.c1RightClickImageMenu.CommandHolder = this.c1CommandHolder1;
            this.c1RightClickImageMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkImageProperty,
            this.clShowHideImage,
            this.clMoveImage});
            this.c1RightClickImageMenu.Name = "c1RightClickImageMenu";
            this.c1RightClickImageMenu.ShortcutText = "";
            this.c1RightClickImageMenu.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkImageProperty
            // 
            this.c1CommandLinkImageProperty.Command = this.c1CommandShowProperties;
            // 
            // clShowHideImage
            // 
            this.clShowHideImage.Command = this.c1ShowHideImage;
            this.clShowHideImage.SortOrder = 1;
            // 
            // c1ShowHideImage
            // 
            this.c1ShowHideImage.Name = "c1ShowHideImage";
            this.c1ShowHideImage.ShortcutText = "";
            this.c1ShowHideImage.Text = "Hide static structure";
            this.c1ShowHideImage.ToolTipText = "Hide static structure";
            this.c1ShowHideImage.Click += new C1.Win.C1Command.ClickEventHandler(this.c1ShowHideImage_Click);
            // 
            // clMoveImage
            // 
            this.clMoveImage.Command = this.c1MoveImage;
            this.clMoveImage.SortOrder = 2;
            // 
            // c1MoveImage
            // 
            this.c1MoveImage.Name = "c1MoveImage";
            this.c1MoveImage.ShortcutText = "";
            this.c1MoveImage.Text = "Move static structure";
            this.c1MoveImage.ToolTipText = "Move static structure";
            this.c1MoveImage.Visible = false;
            this.c1MoveImage.Click += new C1.Win.C1Command.ClickEventHandler(this.c1MoveImage_Click);
            // 
            // c1CommandInsertPoint
            // 
            this.c1CommandInsertPoint.Name = "c1CommandInsertPoint";
            this.c1CommandInsertPoint.ShortcutText = "";
            this.c1CommandInsertPoint.Text = "Insert point";
            this.c1CommandInsertPoint.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandInsertPoint_Click);
            // 
            // c1CommandRotateObject
            // 
            this.c1CommandRotateObject.Image = Resources.transform_rotate;
            this.c1CommandRotateObject.Name = "c1CommandRotateObject";
            this.c1CommandRotateObject.ShortcutText = "";
            this.c1CommandRotateObject.Text = "Rotate object";
            this.c1CommandRotateObject.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandRotateObject_Click);
            // 
            // c1CommandShowHideImages
            // 
            this.c1CommandShowHideImages.Checked = true;
            this.c1CommandShowHideImages.Name = "c1CommandShowHideImages";
            this.c1CommandShowHideImages.ShortcutText = "";
            this.c1CommandShowHideImages.Text = "Show/hide static structures";
            this.c1CommandShowHideImages.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowHideImages_Click);
            // 
            // c1CommandResizeObject
            // 
            this.c1CommandResizeObject.Image = SimLink.Properties.Resources.Resize_object;
            this.c1CommandResizeObject.Name = "c1CommandResizeObject";
            this.c1CommandResizeObject.ShortcutText = "";
            this.c1CommandResizeObject.Text = "Resize object";
            // 
            // c1CommandShowSectionInterior
            // 
            this.c1CommandShowSectionInterior.Name = "c1CommandShowSectionInterior";
            this.c1CommandShowSectionInterior.ShortcutText = "";
            this.c1CommandShowSectionInterior.Text = "Show section interior";
            this.c1CommandShowSectionInterior.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowSectionInterior_Click);
            // 
            // c1CommandRotateVehicle
            // 
            this.c1CommandRotateVehicle.Image = Resources.edit_rotate;
            this.c1CommandRotateVehicle.Name = "c1CommandRotateVehicle";
            this.c1CommandRotateVehicle.ShortcutText = "";
            this.c1CommandRotateVehicle.Text = "Rotate vehicle";
            this.c1CommandRotateVehicle.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandRotateVehicle_Click);
            // 
            // c1CommandShowLocationProgressBar
            // 
            this.c1CommandShowLocationProgressBar.Image = Resources.mapstck;
            this.c1CommandShowLocationProgressBar.Name = "c1CommandShowLocationProgressBar";
            this.c1CommandShowLocationProgressBar.ShortcutText = "";
            this.c1CommandShowLocationProgressBar.Text = "Show/hide progressbar for locations";
            this.c1CommandShowLocationProgressBar.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandShowLocationProgressBar_Click);
            // 
            // c1CommandMenuLayoutTool
            // 
            this.c1CommandMenuLayoutTool.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLink2});
            this.c1CommandMenuLayoutTool.HideNonRecentLinks = false;
            this.c1CommandMenuLayoutTool.Name = "c1CommandMenuLayoutTool";
            this.c1CommandMenuLayoutTool.ShortcutText = "";
            this.c1CommandMenuLayoutTool.Text = "&Manage layout ";
            this.c1CommandMenuLayoutTool.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLink2
            // 
            this.c1CommandLink2.Text = "New Command";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            if (this.imageList.Images.Count == 0) this.imageList.Images.AddStrip(new System.Drawing.Bitmap(32, 16)); // blank pair while the .resx lacks the stream
            this.imageList.Images.SetKeyName(0, "Window - Crossing Toggle 1.ico");
            this.imageList.Images.SetKeyName(1, "Window - Crossing Toggle 2.ico");
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.extendedPanelObjects);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 24);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(1, 308);
            this.panelLeft.TabIndex = 7;
            // 
            // extendedPanelObjects
            // 
            this.extendedPanelObjects.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelObjects.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelObjects.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelObjects.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelObjects.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelObjects.Controls.Add(this.labelObjects);
            this.extendedPanelObjects.Controls.Add(this.listViewObjects);
            this.extendedPanelObjects.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelObjects.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedPanelObjects.Location = new System.Drawing.Point(0, 0);
            this.extendedPanelObjects.Name = "extendedPanelObjects";
            this.extendedPanelObjects.ShowCaption = false;
            this.extendedPanelObjects.Size = new System.Drawing.Size(1, 308);
            this.extendedPanelObjects.TabIndex = 1;
            this.extendedPanelObjects.Visible = false;
            // 
            // labelObjects
            // 
            this.labelObjects.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelObjects.Location = new System.Drawing.Point(16, 16);
            this.labelObjects.Name = "labelObjects";
            this.labelObjects.Size = new System.Drawing.Size(100, 23);
            this.labelObjects.TabIndex = 1;
            this.labelObjects.Text = "Object types";
            // 
            // listViewObjects
            // 
            this.listViewObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewObjects.BackColor = System.Drawing.SystemColors.Control;
            this.listViewObjects.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewObjects.FullRowSelect = true;
            this.listViewObjects.Location = new System.Drawing.Point(16, 48);
            this.listViewObjects.MultiSelect = false;
            this.listViewObjects.Name = "listViewObjects";
            this.listViewObjects.Size = new System.Drawing.Size(0, 252);
            this.listViewObjects.TabIndex = 0;
            this.listViewObjects.UseCompatibleStateImageBehavior = false;
            this.listViewObjects.View = System.Windows.Forms.View.List;
            this.listViewObjects.SelectedIndexChanged += new System.EventHandler(this.listViewObjects_SelectedIndexChanged);
            this.listViewObjects.LostFocus += new System.EventHandler(this.listViewObjects_LostFocus);
            this.listViewObjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MousePressed);
            // 
            // c1CommandDockBottom
            // 
            this.c1CommandDockBottom.Controls.Add(this.c1ToolBarItemPositioning);
            this.c1CommandDockBottom.Controls.Add(this.c1ToolBarBottom);
            this.c1CommandDockBottom.Controls.Add(this.c1ToolBarObject);
            this.c1CommandDockBottom.Controls.Add(this.c1ToolBarShow);
            this.c1CommandDockBottom.Controls.Add(this.c1ToolBarShowHide);
            this.c1CommandDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.c1CommandDockBottom.Id = 2;
            this.c1CommandDockBottom.Location = new System.Drawing.Point(0, 332);
            this.c1CommandDockBottom.Name = "c1CommandDockBottom";
            this.c1CommandDockBottom.Size = new System.Drawing.Size(590, 76);
            // 
            // c1ToolBarItemPositioning
            // 
            this.c1ToolBarItemPositioning.AccessibleName = "Tool Bar";
            this.c1ToolBarItemPositioning.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarItemPositioning.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkItemMove,
            this.c1CommandLinkItemRotate,
            this.c1CommandLinkItemSize});
            this.c1ToolBarItemPositioning.Location = new System.Drawing.Point(361, 0);
            this.c1ToolBarItemPositioning.Name = "c1ToolBarItemPositioning";
            this.c1ToolBarItemPositioning.Size = new System.Drawing.Size(77, 24);
            this.c1ToolBarItemPositioning.Text = "Object Toolbar";
            this.c1ToolBarItemPositioning.Visible = false;
            this.c1ToolBarItemPositioning.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkItemMove
            // 
            this.c1CommandLinkItemMove.Command = this.c1CommandMoveObject;
            // 
            // c1CommandLinkItemRotate
            // 
            this.c1CommandLinkItemRotate.Command = this.c1CommandRotateObject;
            this.c1CommandLinkItemRotate.SortOrder = 1;
            // 
            // c1CommandLinkItemSize
            // 
            this.c1CommandLinkItemSize.Command = this.c1CommandResizeObject;
            this.c1CommandLinkItemSize.SortOrder = 2;
            // 
            // c1ToolBarBottom
            // 
            this.c1ToolBarBottom.AccessibleName = "Tool Bar";
            this.c1ToolBarBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.c1ToolBarBottom.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarBottom.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkSelectionMenuBottom,
            this.c1CommandLinkPan,
            this.c1CommandLinkRotate3D,
            this.c1CommandLinkRotate2D,
            this.c1CommandLinkZoomStep,
            this.c1CommandLinkZoomFloat,
            this.c1CommandLinkZoomWindow,
            this.clLookAt,
            this.clZoomAll,
            this.c1SetRotCenterCommandLink1});
            this.c1ToolBarBottom.CustomizeOptions = ((C1.Win.C1Command.CustomizeOptionsFlags)((C1.Win.C1Command.CustomizeOptionsFlags.AllowVertical | C1.Win.C1Command.CustomizeOptionsFlags.AllowDelete)
                        | C1.Win.C1Command.CustomizeOptionsFlags.AllowReorder));
            this.c1ToolBarBottom.Location = new System.Drawing.Point(1, 0);
            this.c1ToolBarBottom.Name = "c1ToolBarBottom";
            this.c1ToolBarBottom.Size = new System.Drawing.Size(258, 24);
            this.c1ToolBarBottom.Text = "Display Toolbar";
            this.c1ToolBarBottom.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkSelectionMenuBottom
            // 
            this.c1CommandLinkSelectionMenuBottom.Command = this.c1CommandSelectionMenu;
            // 
            // c1CommandLinkPan
            // 
            this.c1CommandLinkPan.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkPan.Command = this.c1CommandPan;
            this.c1CommandLinkPan.SortOrder = 1;
            // 
            // c1CommandLinkRotate3D
            // 
            this.c1CommandLinkRotate3D.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkRotate3D.Command = this.c1CommandRotate3D;
            this.c1CommandLinkRotate3D.SortOrder = 2;
            // 
            // c1CommandLinkRotate2D
            // 
            this.c1CommandLinkRotate2D.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkRotate2D.Command = this.c1CommandRotate2D;
            this.c1CommandLinkRotate2D.SortOrder = 3;
            // 
            // c1CommandLinkZoomStep
            // 
            this.c1CommandLinkZoomStep.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkZoomStep.Command = this.c1CommandZoomStep;
            this.c1CommandLinkZoomStep.SortOrder = 4;
            // 
            // c1CommandLinkZoomFloat
            // 
            this.c1CommandLinkZoomFloat.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkZoomFloat.Command = this.c1CommandZoomFloat;
            this.c1CommandLinkZoomFloat.SortOrder = 5;
            // 
            // c1CommandLinkZoomWindow
            // 
            this.c1CommandLinkZoomWindow.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkZoomWindow.Command = this.c1CommandZoomWindow;
            this.c1CommandLinkZoomWindow.SortOrder = 6;
            // 
            // clLookAt
            // 
            this.clLookAt.Command = this.cLookAt;
            this.clLookAt.SortOrder = 7;
            // 
            // clZoomAll
            // 
            this.clZoomAll.Command = this.cZoomAll;
            this.clZoomAll.SortOrder = 8;
            // 
            // c1SetRotCenterCommandLink1
            // 
            this.c1SetRotCenterCommandLink1.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1SetRotCenterCommandLink1.Command = this.c1CommandSetRotCenter;
            this.c1SetRotCenterCommandLink1.SortOrder = 9;
            this.c1SetRotCenterCommandLink1.ToolTipText = "Set new rotation center";
            // 
            // c1ToolBarObject
            // 
            this.c1ToolBarObject.AccessibleName = "Tool Bar";
            this.c1ToolBarObject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.c1ToolBarObject.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarObject.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkZeroPointVehicle,
            this.c1CommandLinkRotateVehicle,
            this.c1CommandLinkResizeVehicle});
            this.c1ToolBarObject.CustomizeOptions = ((C1.Win.C1Command.CustomizeOptionsFlags)((C1.Win.C1Command.CustomizeOptionsFlags.AllowVertical | C1.Win.C1Command.CustomizeOptionsFlags.AllowDelete)
                        | C1.Win.C1Command.CustomizeOptionsFlags.AllowReorder));
            this.c1ToolBarObject.Location = new System.Drawing.Point(264, 0);
            this.c1ToolBarObject.Name = "c1ToolBarObject";
            this.c1ToolBarObject.Size = new System.Drawing.Size(77, 24);
            this.c1ToolBarObject.Text = "Object Toolbar";
            this.c1ToolBarObject.Visible = false;
            this.c1ToolBarObject.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLinkZeroPointVehicle
            // 
            this.c1CommandLinkZeroPointVehicle.Command = this.c1CommandZeroPointVehicle;
            // 
            // c1CommandLinkRotateVehicle
            // 
            this.c1CommandLinkRotateVehicle.Command = this.c1CommandRotateVehicle;
            this.c1CommandLinkRotateVehicle.SortOrder = 1;
            // 
            // c1CommandLinkResizeVehicle
            // 
            this.c1CommandLinkResizeVehicle.Command = this.c1CommandResizeVehicle;
            this.c1CommandLinkResizeVehicle.SortOrder = 2;
            // 
            // c1ToolBarShowHide
            // 
            this.c1ToolBarShowHide.AccessibleName = "Tool Bar";
            this.c1ToolBarShowHide.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarShowHide.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.clShowHideObjects,
            this.clShowHideIntersections,
            this.c1CommandLinkShowHideImages,
            this.c1CommandLinkShowSectionInterior,
            this.c1CommandLinkShowLocationProgressBar});
            this.c1ToolBarShowHide.Location = new System.Drawing.Point(444, 24);
            this.c1ToolBarShowHide.Name = "c1ToolBarShowHide";
            this.c1ToolBarShowHide.Size = new System.Drawing.Size(130, 26);
            this.c1ToolBarShowHide.Text = "Object Toolbar";
            this.c1ToolBarShowHide.VisualStyle = C1.Win.C1Command.VisualStyle.VisualStudio2010;
            this.c1ToolBarShowHide.VisualStyleBase = C1.Win.C1Command.VisualStyle.VisualStudio2010;
            // 
            // clShowHideObjects
            // 
            this.clShowHideObjects.Command = this.cShowHideObjects;
            // 
            // clShowHideIntersections
            // 
            this.clShowHideIntersections.Command = this.c1CommandShowHideIntersections;
            this.clShowHideIntersections.SortOrder = 1;
            // 
            // c1CommandLinkShowHideImages
            // 
            this.c1CommandLinkShowHideImages.Command = this.c1CommandShowHideImages;
            this.c1CommandLinkShowHideImages.SortOrder = 2;
            // 
            // c1CommandLinkShowSectionInterior
            // 
            this.c1CommandLinkShowSectionInterior.Command = this.c1CommandShowSectionInterior;
            this.c1CommandLinkShowSectionInterior.SortOrder = 3;
            // 
            // c1CommandLinkShowLocationProgressBar
            // 
            this.c1CommandLinkShowLocationProgressBar.Command = this.c1CommandShowLocationProgressBar;
            this.c1CommandLinkShowLocationProgressBar.SortOrder = 4;
            // 
            // panelViews
            // 
            this.panelViews.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelViews.Controls.Add(this.c1Ribbon1);
            this.panelViews.Controls.Add(this.c1MainMenuBar);
            this.panelViews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelViews.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelViews.Location = new System.Drawing.Point(1, 24);
            this.panelViews.Name = "panelViews";
            this.panelViews.Padding = new System.Windows.Forms.Padding(2);
            this.panelViews.Size = new System.Drawing.Size(589, 308);
            this.panelViews.TabIndex = 8;
            // 
            // c1MainMenuBar
            // 
            this.c1MainMenuBar.AccessibleName = "Menu Bar";
            this.c1MainMenuBar.CommandHolder = this.c1CommandHolder1;
            this.c1MainMenuBar.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLink3DFileMenu,
            this.c1CommandLinkFileMenu,
            this.c1CommandLink3DMenu});
            this.c1MainMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.c1MainMenuBar.Location = new System.Drawing.Point(2, 2);
            this.c1MainMenuBar.Name = "c1MainMenuBar";
            this.c1MainMenuBar.Size = new System.Drawing.Size(583, 21);
            this.c1MainMenuBar.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Silver;
            // 
            // c1CommandLink3DFileMenu
            // 
            this.c1CommandLink3DFileMenu.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLink3DFileMenu.Command = this.c1Command3DFileMenu;
            // 
            // c1CommandLinkFileMenu
            // 
            this.c1CommandLinkFileMenu.Command = this.c1CommandFileMenu;
            this.c1CommandLinkFileMenu.SortOrder = 1;
            this.c1CommandLinkFileMenu.ToolTipText = "Open a stored file";
            // 
            // c1CommandLink3DMenu
            // 
            this.c1CommandLink3DMenu.Command = this.c1Command3DMenu;
            this.c1CommandLink3DMenu.SortOrder = 2;
            // 
            // c1Ribbon1
            // 
            this.c1Ribbon1.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.c1Ribbon1.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.c1Ribbon1.Location = new System.Drawing.Point(2, 23);
            this.c1Ribbon1.Name = "c1Ribbon1";
            this.c1Ribbon1.QatHolder = this.ribbonQat1;
            this.c1Ribbon1.Size = new System.Drawing.Size(583, 156);
            this.c1Ribbon1.Tabs.Add(this.ribbonTab1);
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.Name = "ribbonApplicationMenu1";
            // 
            // ribbonConfigToolBar1
            // 
            this.ribbonConfigToolBar1.Name = "ribbonConfigToolBar1";
            // 
            // ribbonQat1
            // 
            this.ribbonQat1.Name = "ribbonQat1";
            // 
            // ribbonTab1
            // 
            this.ribbonTab1.Groups.Add(this.ribbonGroupVisualization);
            this.ribbonTab1.Name = "ribbonTab1";
            this.ribbonTab1.Text = "Tab";
            // 
            // ribbonGroupVisualization
            // 
            this.ribbonGroupVisualization.Items.Add(this.ribbonButton3DSettings);
            this.ribbonGroupVisualization.Items.Add(this.ribbonButtonMergeSections);
            this.ribbonGroupVisualization.Items.Add(this.ribbonButtonAttach);
            this.ribbonGroupVisualization.Items.Add(this.ribbonButtonLayers);
            this.ribbonGroupVisualization.Items.Add(this.ribbonButtonManageLayout);
            this.ribbonGroupVisualization.Items.Add(this.ribbonButtonShowDirection);
            this.ribbonGroupVisualization.Items.Add(this.ribbonButtonToggleBackground);
            this.ribbonGroupVisualization.Items.Add(this.ribbonButtonAxis);
            this.ribbonGroupVisualization.Name = "ribbonGroupVisualization";
            this.ribbonGroupVisualization.Text = "Visualization";
            // 
            // ribbonButton3DSettings
            // 
            this.ribbonButton3DSettings.LargeImage = global::SimLink.Properties.Resources.Properties_3D_flat_32x32;
            this.ribbonButton3DSettings.Name = "ribbonButton3DSettings";
            this.ribbonButton3DSettings.SmallImage = global::SimLink.Properties.Resources.Properties_3D_flat_16x16;
            this.ribbonButton3DSettings.Text = "3D settings";
            this.ribbonButton3DSettings.Click += new System.EventHandler(this.Settings3D_Click);
            // 
            // ribbonButtonMergeSections
            // 
            this.ribbonButtonMergeSections.LargeImage = global::SimLink.Properties.Resources.Merge_sections_flat_32x32;
            this.ribbonButtonMergeSections.Name = "ribbonButtonMergeSections";
            this.ribbonButtonMergeSections.SmallImage = global::SimLink.Properties.Resources.Merge_sections_flat_16x16;
            this.ribbonButtonMergeSections.Text = "Merge sections";
            this.ribbonButtonMergeSections.Click += new System.EventHandler(this.ribbonButtonMergeSections_Click);
            // 
            // ribbonButtonAttach
            // 
            this.ribbonButtonAttach.LargeImage = global::SimLink.Properties.Resources.Attach_points_flat_32x32;
            this.ribbonButtonAttach.Name = "ribbonButtonAttach";
            this.ribbonButtonAttach.SmallImage = global::SimLink.Properties.Resources.Attach_points_flat_16x16;
            this.ribbonButtonAttach.Text = "Attach";
            this.ribbonButtonAttach.Click += new System.EventHandler(this.ribbonButtonAttach_Click);
            // 
            // ribbonButtonLayers
            // 
            this.ribbonButtonLayers.LargeImage = global::SimLink.Properties.Resources.Layers_flat_32x32;
            this.ribbonButtonLayers.Name = "ribbonButtonLayers";
            this.ribbonButtonLayers.SmallImage = global::SimLink.Properties.Resources.Layers_flat_16x16;
            this.ribbonButtonLayers.Text = "Layers";
            this.ribbonButtonLayers.Click += new System.EventHandler(this.Layers_Click);
            // 
            // ribbonButtonManageLayout
            // 
            this.ribbonButtonManageLayout.LargeImage = global::SimLink.Properties.Resources.Manage_flat_32x32;
            this.ribbonButtonManageLayout.Name = "ribbonButtonManageLayout";
            this.ribbonButtonManageLayout.SmallImage = global::SimLink.Properties.Resources.Manage_flat_16x16;
            this.ribbonButtonManageLayout.Text = "Manage layout";
            this.ribbonButtonManageLayout.Click += new System.EventHandler(this.ribbonButtonManageLayout_Click);
            // 
            // ribbonButtonShowDirection
            // 
            this.ribbonButtonShowDirection.LargeImage = global::SimLink.Properties.Resources.Show_direction_flat_32x32;
            this.ribbonButtonShowDirection.Name = "ribbonButtonShowDirection";
            this.ribbonButtonShowDirection.SmallImage = global::SimLink.Properties.Resources.Show_direction_flat_16x16;
            this.ribbonButtonShowDirection.Text = "Show direction";
            this.ribbonButtonShowDirection.Click += new System.EventHandler(this.ShowDirection_Click);
            // 
            // ribbonButtonToggleBackground
            // 
            this.ribbonButtonToggleBackground.LargeImage = global::SimLink.Properties.Resources.White_black_background_flat_32x32;
            this.ribbonButtonToggleBackground.Name = "ribbonButtonToggleBackground";
            this.ribbonButtonToggleBackground.SmallImage = global::SimLink.Properties.Resources.White_black_background_flat_16x16;
            this.ribbonButtonToggleBackground.Text = "White background";
            this.ribbonButtonToggleBackground.Click += new System.EventHandler(this.ToggleBackground_Click);
            // 
            // ribbonButtonAxis
            // 
            this.ribbonButtonAxis.LargeImage = global::SimLink.Properties.Resources.Show_axis_flat_32x32;
            this.ribbonButtonAxis.Name = "ribbonButtonAxis";
            this.ribbonButtonAxis.SmallImage = global::SimLink.Properties.Resources.Show_axis_flat_16x16;
            this.ribbonButtonAxis.Text = "Show axis";
            this.ribbonButtonAxis.Click += new System.EventHandler(this.ribbonButtonAxis_Click);
            // 
            // c1CommandLinkToolbarSelectTop
            // 
            this.c1CommandLinkToolbarSelectTop.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkToolbarSelectTop.Command = this.c1CommandSelect;
            // 
            // DeveloperGUI
            // 
            this.Controls.Add(this.panelViews);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.c1CommandDockTop);
            this.Controls.Add(this.c1CommandDockBottom);
            this.Name = "DeveloperGUI";
            this.Size = new System.Drawing.Size(590, 408);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockTop)).EndInit();
            this.c1CommandDockTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.panelLeft.ResumeLayout(false);
            this.extendedPanelObjects.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockBottom)).EndInit();
            this.c1CommandDockBottom.ResumeLayout(false);
            this.panelViews.ResumeLayout(false);
            this.panelViews.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
