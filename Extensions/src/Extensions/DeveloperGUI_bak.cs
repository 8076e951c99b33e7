/*
 * A Windows Forms user control that places a section/object toolbar, a view toolbar, a "3D File"
 * menu, two right-click menus and a list of object types around a central view panel. Most command
 * clicks become a CommandsAndStates value, sometimes with a flag or index, passed to the
 * ActionListener given to setManager. The listener drives the visible state back through
 * showCommand, mark, markSnap and markSection. current_state holds the one highlighted command or
 * list item, and popMark/pushMark save and restore it around section editing. setManager must run
 * before any click reaches a handler, because the handlers use manager without a null check.
 */
namespace Extensions {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using C1.Win.C1Command;

	using SimBasics;
	using PelviNor;

	public class DeveloperGUI_bak : System.Windows.Forms.UserControl, UserInterface {
		public const int	PLANNER		= 11;
		public const int	DESIGNER	= 12;
		
		/// <summary>
		/// Created in the constructor and only exposed through getManager and setDisplayMode, which
		/// forwards to it.
		/// </summary>
		private DevManager				view_manager;
		
		/// <summary>
		/// Receiver of every command sent by trigger and by the handlers that call actionPerformed
		/// directly; it stays null until setManager is called.
		/// </summary>
		private PelviNor.ActionListener	manager;
		
		/// <summary>
		/// The single C1Command or ListViewItem currently highlighted by mark, or null when nothing
		/// is marked.
		/// </summary>
		private object					current_state;
		/// <summary>
		/// Mark saved by popMark and re-applied by pushMark; pushMark does not clear it.
		/// </summary>
		private object					previous_state;
		
		private System.ComponentModel.Container components;

		private C1.Win.C1Command.C1CommandDock	c1CommandDockTop;
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1Command tool6;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkToolbarRemove;
		private C1.Win.C1Command.C1Command c1CommandRemove;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuChangeDirection;
		private C1.Win.C1Command.C1Command c1CommandChangeDirection;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkSetStartpoint;
		private C1.Win.C1Command.C1Command c1CommandSetStartpoint;
		private C1.Win.C1Command.C1CommandMenu c1CommandFileMenu;
		private C1.Win.C1Command.C1Command c1CommandImport;
		private C1.Win.C1Command.C1Command c1CommandSnap;
		private C1.Win.C1Command.C1Command c1CommandSnapSection;
		private C1.Win.C1Command.C1Command c1CommandUpdate;
		private C1.Win.C1Command.C1Command c1CommandRotate3D;
		private C1.Win.C1Command.C1Command c1CommandRotate2D;
		private C1.Win.C1Command.C1Command c1CommandPan;
		private C1.Win.C1Command.C1Command c1CommandProperty;
		private C1.Win.C1Command.C1ContextMenu c1RightClickSectionMenu;
		private C1.Win.C1Command.C1ContextMenu c1RightClickObjectMenu;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkSectionMenuProperty;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkObjectMenuProperty;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuOneWay;
		private C1.Win.C1Command.C1Command c1CommandOneWay;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuTwoWay;
		private C1.Win.C1Command.C1Command c1CommandTwoWay;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuImport;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuUpdate;
		private C1.Win.C1Command.C1Command c1CommandZoom;
		private C1.Win.C1Command.C1Command c1CommandZoomStep;
		private C1.Win.C1Command.C1Command c1CommandZoomFloat;
		private C1.Win.C1Command.C1Command c1CommandZoomWindow;
		private C1.Win.C1Command.C1Command c1CommandSelect;
		private C1.Win.C1Command.C1Command c1CommandNewSection;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkToolbarSelect;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkNewSection;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkToolbarProperty;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkSnap;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkSnapSection;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuShowDirection;
		private C1.Win.C1Command.C1Command c1CommandShowDirection;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkToolbarSelect2;
		private C1.Win.C1Command.C1Command c1CommandGrid;
		private System.Windows.Forms.Panel panelViews;
		private System.Windows.Forms.Panel panelLeft;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuBackground;
		private C1.Win.C1Command.C1Command c1CommandBackground;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuAxis;
		private C1.Win.C1Command.C1Command c1CommandAxis;
		private System.Windows.Forms.GroupBox groupBoxObjects;
		private System.Windows.Forms.ListView listViewObjects;
		private C1.Win.C1Command.C1Command c1CommandViewLayout;
		private C1.Win.C1Command.C1ToolBar c1ToolBarTop;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkRotate2D;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkPan;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomFloat;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomStep;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkRotate3D;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomWindow;
		private C1.Win.C1Command.C1CommandDock c1CommandDockBottom;
		private C1.Win.C1Command.C1ToolBar c1ToolBarBottom;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectSection;
		private C1.Win.C1Command.C1Command c1CommandSelectPoint;
		private C1.Win.C1Command.C1Command c1CommandSelectSection;
		private C1.Win.C1Command.C1Command c1CommandSelectObject;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectPoint;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkSelectObject;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkMenu3DProperties;
		private C1.Win.C1Command.C1Command c1Command3DProperties;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkAppendSection;
		private C1.Win.C1Command.C1Command c1CommandAppendSection;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkObjectMenuMove;
		private C1.Win.C1Command.C1Command c1CommandMoveObject;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkObjectMenuRemove;
		private C1.Win.C1Command.C1MainMenu c1MainMenuBar;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkMenuFile;
		private C1.Win.C1Command.C1Command c1CommandSectionGraphics;
		
		public DeveloperGUI_bak() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// The manager starts with a new, empty SceneGraph.
			view_manager = new DevManager(new SceneGraph(), null);
		}
		
		public override System.Drawing.Color BackColor {
			get {
				return base.BackColor;
			}
			// The colour is copied onto the panels, list, docks and toolbars so they match the
			// control; the main menu bar and context menus are not included.
			set {
				base.BackColor = value;
				
				this.panelViews.BackColor = value;
				this.panelLeft.BackColor = value;
				this.groupBoxObjects.BackColor = value;
				this.listViewObjects.BackColor = value;
				this.c1CommandDockTop.BackColor = value;
				this.c1ToolBarTop.BackColor = value;
				this.c1CommandDockBottom.BackColor = value;
				this.c1ToolBarBottom.BackColor = value;
			}
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)	{
			// Only a managed dispose releases the designer container; base.Dispose runs in both
			// cases.
			if (disposing) {
				if (components != null) {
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeveloperGUI_bak));
            this.c1CommandDockTop = new C1.Win.C1Command.C1CommandDock();
            this.c1ToolBarTop = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandLinkSelectPoint = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSelectSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSelectObject = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkToolbarSelect = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkNewSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkAppendSection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkToolbarProperty = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkToolbarRemove = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSnap = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkSnapSection = new C1.Win.C1Command.C1CommandLink();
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
            this.c1CommandProperty = new C1.Win.C1Command.C1Command();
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
            this.c1RightClickObjectMenu = new C1.Win.C1Command.C1ContextMenu();
            this.c1CommandLinkObjectMenuProperty = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkObjectMenuRemove = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkObjectMenuMove = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandMoveObject = new C1.Win.C1Command.C1Command();
            this.c1CommandSelect = new C1.Win.C1Command.C1Command();
            this.c1CommandFileMenu = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLinkMenuImport = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandImport = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkMenuUpdate = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandUpdate = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkMenu3DProperties = new C1.Win.C1Command.C1CommandLink();
            this.c1Command3DProperties = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkMenuShowDirection = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandShowDirection = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkMenuAxis = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandAxis = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkMenuBackground = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandBackground = new C1.Win.C1Command.C1Command();
            this.c1CommandSnap = new C1.Win.C1Command.C1Command();
            this.c1CommandSnapSection = new C1.Win.C1Command.C1Command();
            this.c1CommandViewLayout = new C1.Win.C1Command.C1Command();
            this.c1CommandGrid = new C1.Win.C1Command.C1Command();
            this.c1CommandSectionGraphics = new C1.Win.C1Command.C1Command();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.groupBoxObjects = new System.Windows.Forms.GroupBox();
            this.listViewObjects = new System.Windows.Forms.ListView();
            this.c1CommandDockBottom = new C1.Win.C1Command.C1CommandDock();
            this.c1ToolBarBottom = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandLinkToolbarSelect2 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkPan = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkRotate3D = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkRotate2D = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkZoomStep = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkZoomFloat = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkZoomWindow = new C1.Win.C1Command.C1CommandLink();
            this.panelViews = new System.Windows.Forms.Panel();
            this.c1MainMenuBar = new C1.Win.C1Command.C1MainMenu();
            this.c1CommandLinkMenuFile = new C1.Win.C1Command.C1CommandLink();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockTop)).BeginInit();
            this.c1CommandDockTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.panelLeft.SuspendLayout();
            this.groupBoxObjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockBottom)).BeginInit();
            this.c1CommandDockBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // c1CommandDockTop
            // 
            this.c1CommandDockTop.Controls.Add(this.c1ToolBarTop);
            this.c1CommandDockTop.Id = 1;
            this.c1CommandDockTop.Location = new System.Drawing.Point(0, 0);
            this.c1CommandDockTop.Name = "c1CommandDockTop";
            this.c1CommandDockTop.Size = new System.Drawing.Size(520, 24);
            // 
            // c1ToolBarTop
            // 
            this.c1ToolBarTop.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarTop.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
                                                                                             this.c1CommandLinkSelectPoint,
                                                                                             this.c1CommandLinkSelectSection,
                                                                                             this.c1CommandLinkSelectObject,
                                                                                             this.c1CommandLinkToolbarSelect,
                                                                                             this.c1CommandLinkNewSection,
                                                                                             this.c1CommandLinkAppendSection,
                                                                                             this.c1CommandLinkToolbarProperty,
                                                                                             this.c1CommandLinkToolbarRemove,
                                                                                             this.c1CommandLinkSnap,
                                                                                             this.c1CommandLinkSnapSection});
            this.c1ToolBarTop.CustomizeOptions = C1.Win.C1Command.CustomizeOptionsFlags.ShowDeleteButton | C1.Win.C1Command.CustomizeOptionsFlags.ShowAddRemoveCommands | C1.Win.C1Command.CustomizeOptionsFlags.ShowModifyCommands | C1.Win.C1Command.CustomizeOptionsFlags.ShowResetButton;
            this.c1ToolBarTop.Location = new System.Drawing.Point(0, 0);
            this.c1ToolBarTop.Name = "c1ToolBarTop";
            this.c1ToolBarTop.Size = new System.Drawing.Size(182, 24);
            this.c1ToolBarTop.Text = "c1ToolBar1";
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
            // 
            // c1CommandLinkSelectObject
            // 
            this.c1CommandLinkSelectObject.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkSelectObject.Command = this.c1CommandSelectObject;
            // 
            // c1CommandLinkToolbarSelect
            // 
            this.c1CommandLinkToolbarSelect.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkToolbarSelect.Command = this.c1CommandSelect;
            // 
            // c1CommandLinkNewSection
            // 
            this.c1CommandLinkNewSection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkNewSection.Command = this.c1CommandNewSection;
            this.c1CommandLinkNewSection.Delimiter = true;
            this.c1CommandLinkNewSection.ToolTipText = "Begin a new section.";
            // 
            // c1CommandLinkAppendSection
            // 
            this.c1CommandLinkAppendSection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkAppendSection.Command = this.c1CommandAppendSection;
            this.c1CommandLinkAppendSection.ToolTipText = "Expand an existing section.";
            // 
            // c1CommandLinkToolbarProperty
            // 
            this.c1CommandLinkToolbarProperty.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkToolbarProperty.Command = this.c1CommandProperty;
            this.c1CommandLinkToolbarProperty.Delimiter = true;
            this.c1CommandLinkToolbarProperty.ToolTipText = "Open the property window.";
            // 
            // c1CommandLinkToolbarRemove
            // 
            this.c1CommandLinkToolbarRemove.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkToolbarRemove.Command = this.c1CommandRemove;
            this.c1CommandLinkToolbarRemove.ToolTipText = "Remove the selected object.";
            // 
            // c1CommandLinkSnap
            // 
            this.c1CommandLinkSnap.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkSnap.Command = this.c1CommandSnap;
            this.c1CommandLinkSnap.Delimiter = true;
            this.c1CommandLinkSnap.ToolTipText = "Snap to all points in the drawing.";
            // 
            // c1CommandLinkSnapSection
            // 
            this.c1CommandLinkSnapSection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkSnapSection.Command = this.c1CommandSnapSection;
            this.c1CommandLinkSnapSection.ToolTipText = "Snap to section boundaries only.";
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.AddRange(new C1.Win.C1Command.C1Command[] {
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
                                                                                         this.c1CommandProperty,
                                                                                         this.c1CommandRemove,
                                                                                         this.c1RightClickSectionMenu,
                                                                                         this.c1RightClickObjectMenu,
                                                                                         this.c1CommandSelect,
                                                                                         this.c1CommandOneWay,
                                                                                         this.c1CommandTwoWay,
                                                                                         this.c1CommandChangeDirection,
                                                                                         this.c1CommandSetStartpoint,
                                                                                         this.c1CommandFileMenu,
                                                                                         this.c1CommandImport,
                                                                                         this.c1CommandSnap,
                                                                                         this.c1CommandSnapSection,
                                                                                         this.c1CommandUpdate,
                                                                                         this.c1CommandViewLayout,
                                                                                         this.c1CommandShowDirection,
                                                                                         this.c1CommandGrid,
                                                                                         this.c1CommandBackground,
                                                                                         this.c1CommandAxis,
                                                                                         this.c1Command3DProperties,
                                                                                         this.c1CommandMoveObject,
                                                                                         this.c1CommandSectionGraphics});
            this.c1CommandHolder1.Owner = this;
            // 
            // c1CommandZoom
            // 
            this.c1CommandZoom.Name = "c1CommandZoom";
            this.c1CommandZoom.Text = "Zoom";
            // 
            // c1CommandSelectPoint
            // 
            this.c1CommandSelectPoint.Name = "c1CommandSelectPoint";
            this.c1CommandSelectPoint.Text = "Select line";
            this.c1CommandSelectPoint.Visible = false;
            this.c1CommandSelectPoint.Click += new C1.Win.C1Command.ClickEventHandler(this.selectLine);
            // 
            // c1CommandSelectSection
            // 
            this.c1CommandSelectSection.Name = "c1CommandSelectSection";
            this.c1CommandSelectSection.Text = "Select section";
            this.c1CommandSelectSection.Visible = false;
            this.c1CommandSelectSection.Click += new C1.Win.C1Command.ClickEventHandler(this.selectSection);
            // 
            // c1CommandSelectObject
            // 
            this.c1CommandSelectObject.Name = "c1CommandSelectObject";
            this.c1CommandSelectObject.Text = "Select object";
            this.c1CommandSelectObject.Visible = false;
            this.c1CommandSelectObject.Click += new C1.Win.C1Command.ClickEventHandler(this.selectObject);
            // 
            // c1CommandNewSection
            // 
            this.c1CommandNewSection.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandNewSection.Image")));
            this.c1CommandNewSection.Name = "c1CommandNewSection";
            this.c1CommandNewSection.Text = "New section";
            this.c1CommandNewSection.Click += new C1.Win.C1Command.ClickEventHandler(this.beginNewSection);
            // 
            // c1CommandAppendSection
            // 
            this.c1CommandAppendSection.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandAppendSection.Image")));
            this.c1CommandAppendSection.Name = "c1CommandAppendSection";
            this.c1CommandAppendSection.Text = "Expand section";
            this.c1CommandAppendSection.Click += new C1.Win.C1Command.ClickEventHandler(this.beginAppendSection);
            // 
            // c1CommandZoomStep
            // 
            this.c1CommandZoomStep.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandZoomStep.Image")));
            this.c1CommandZoomStep.Name = "c1CommandZoomStep";
            this.c1CommandZoomStep.Text = "Discrete zoom in/out";
            this.c1CommandZoomStep.Click += new C1.Win.C1Command.ClickEventHandler(this.zoomDiscrete);
            // 
            // c1CommandZoomFloat
            // 
            this.c1CommandZoomFloat.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandZoomFloat.Image")));
            this.c1CommandZoomFloat.Name = "c1CommandZoomFloat";
            this.c1CommandZoomFloat.Text = "Continuous zoom in/out";
            this.c1CommandZoomFloat.Click += new C1.Win.C1Command.ClickEventHandler(this.zoomContinuous);
            // 
            // c1CommandZoomWindow
            // 
            this.c1CommandZoomWindow.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandZoomWindow.Image")));
            this.c1CommandZoomWindow.Name = "c1CommandZoomWindow";
            this.c1CommandZoomWindow.Text = "Zoom by frame";
            this.c1CommandZoomWindow.Click += new C1.Win.C1Command.ClickEventHandler(this.zoomFrame);
            // 
            // c1CommandRotate3D
            // 
            this.c1CommandRotate3D.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandRotate3D.Image")));
            this.c1CommandRotate3D.Name = "c1CommandRotate3D";
            this.c1CommandRotate3D.Text = "Rotate horisontal axis";
            this.c1CommandRotate3D.Click += new C1.Win.C1Command.ClickEventHandler(this.rotateHorisontal);
            // 
            // c1CommandRotate2D
            // 
            this.c1CommandRotate2D.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandRotate2D.Image")));
            this.c1CommandRotate2D.Name = "c1CommandRotate2D";
            this.c1CommandRotate2D.Text = "Rotate vertical axis";
            this.c1CommandRotate2D.Click += new C1.Win.C1Command.ClickEventHandler(this.rotateVertical);
            // 
            // c1CommandPan
            // 
            this.c1CommandPan.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandPan.Image")));
            this.c1CommandPan.Name = "c1CommandPan";
            this.c1CommandPan.Text = "Translate";
            this.c1CommandPan.Click += new C1.Win.C1Command.ClickEventHandler(this.translate);
            // 
            // tool6
            // 
            this.tool6.Enabled = false;
            this.tool6.Name = "tool6";
            this.tool6.Text = "Divide section";
            // 
            // c1CommandProperty
            // 
            this.c1CommandProperty.Enabled = false;
            this.c1CommandProperty.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandProperty.Image")));
            this.c1CommandProperty.Name = "c1CommandProperty";
            this.c1CommandProperty.Text = "Show properties";
            this.c1CommandProperty.Click += new C1.Win.C1Command.ClickEventHandler(this.showProperty);
            // 
            // c1CommandRemove
            // 
            this.c1CommandRemove.Enabled = false;
            this.c1CommandRemove.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandRemove.Image")));
            this.c1CommandRemove.Name = "c1CommandRemove";
            this.c1CommandRemove.Text = "Remove object";
            this.c1CommandRemove.Click += new C1.Win.C1Command.ClickEventHandler(this.delete);
            // 
            // c1RightClickSectionMenu
            // 
            this.c1RightClickSectionMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
                                                                                                         this.c1CommandLinkSectionMenuProperty,
                                                                                                         this.c1CommandLinkMenuOneWay,
                                                                                                         this.c1CommandLinkMenuTwoWay,
                                                                                                         this.c1CommandLinkMenuChangeDirection,
                                                                                                         this.c1CommandLinkSetStartpoint});
            this.c1RightClickSectionMenu.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.c1RightClickSectionMenu.Name = "c1RightClickSectionMenu";
            // 
            // c1CommandLinkSectionMenuProperty
            // 
            this.c1CommandLinkSectionMenuProperty.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkSectionMenuProperty.Command = this.c1CommandProperty;
            // 
            // c1CommandLinkMenuOneWay
            // 
            this.c1CommandLinkMenuOneWay.Command = this.c1CommandOneWay;
            // 
            // c1CommandOneWay
            // 
            this.c1CommandOneWay.Name = "c1CommandOneWay";
            this.c1CommandOneWay.Text = "One-way development";
            this.c1CommandOneWay.Click += new C1.Win.C1Command.ClickEventHandler(this.directionLock);
            // 
            // c1CommandLinkMenuTwoWay
            // 
            this.c1CommandLinkMenuTwoWay.Command = this.c1CommandTwoWay;
            // 
            // c1CommandTwoWay
            // 
            this.c1CommandTwoWay.Name = "c1CommandTwoWay";
            this.c1CommandTwoWay.Text = "Two-way development";
            this.c1CommandTwoWay.Click += new C1.Win.C1Command.ClickEventHandler(this.directionUnlock);
            // 
            // c1CommandLinkMenuChangeDirection
            // 
            this.c1CommandLinkMenuChangeDirection.Command = this.c1CommandChangeDirection;
            // 
            // c1CommandChangeDirection
            // 
            this.c1CommandChangeDirection.Name = "c1CommandChangeDirection";
            this.c1CommandChangeDirection.Text = "Change direction";
            this.c1CommandChangeDirection.Click += new C1.Win.C1Command.ClickEventHandler(this.directionChange);
            // 
            // c1CommandLinkSetStartpoint
            // 
            this.c1CommandLinkSetStartpoint.Command = this.c1CommandSetStartpoint;
            // 
            // c1CommandSetStartpoint
            // 
            this.c1CommandSetStartpoint.Name = "c1CommandSetStartpoint";
            this.c1CommandSetStartpoint.Text = "Set startpoint";
            this.c1CommandSetStartpoint.Click += new C1.Win.C1Command.ClickEventHandler(this.startPoint);
            // 
            // c1RightClickObjectMenu
            // 
            this.c1RightClickObjectMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
                                                                                                       this.c1CommandLinkObjectMenuProperty,
                                                                                                       this.c1CommandLinkObjectMenuRemove,
                                                                                                       this.c1CommandLinkObjectMenuMove});
            this.c1RightClickObjectMenu.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.c1RightClickObjectMenu.Name = "c1RightClickObjectMenu";
            // 
            // c1CommandLinkObjectMenuProperty
            // 
            this.c1CommandLinkObjectMenuProperty.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkObjectMenuProperty.Command = this.c1CommandProperty;
            this.c1CommandLinkObjectMenuProperty.ToolTipText = "Open the property window.";
            // 
            // c1CommandLinkObjectMenuRemove
            // 
            this.c1CommandLinkObjectMenuRemove.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkObjectMenuRemove.Command = this.c1CommandRemove;
            this.c1CommandLinkObjectMenuRemove.ToolTipText = "Remove the selected object.";
            // 
            // c1CommandLinkObjectMenuMove
            // 
            this.c1CommandLinkObjectMenuMove.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkObjectMenuMove.Command = this.c1CommandMoveObject;
            this.c1CommandLinkObjectMenuMove.ToolTipText = "Move the selected object.";
            // 
            // c1CommandMoveObject
            // 
            this.c1CommandMoveObject.Name = "c1CommandMoveObject";
            this.c1CommandMoveObject.Text = "Move object";
            this.c1CommandMoveObject.Click += new C1.Win.C1Command.ClickEventHandler(this.objectMove);
            // 
            // c1CommandSelect
            // 
            this.c1CommandSelect.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandSelect.Image")));
            this.c1CommandSelect.Name = "c1CommandSelect";
            this.c1CommandSelect.Text = "Select";
            this.c1CommandSelect.ToolTipText = "The select tool for sections/objects.";
            this.c1CommandSelect.Click += new C1.Win.C1Command.ClickEventHandler(this.select);
            // 
            // c1CommandFileMenu
            // 
            this.c1CommandFileMenu.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
                                                                                                  this.c1CommandLinkMenuImport,
                                                                                                  this.c1CommandLinkMenuUpdate,
                                                                                                  this.c1CommandLinkMenu3DProperties,
                                                                                                  this.c1CommandLinkMenuShowDirection,
                                                                                                  this.c1CommandLinkMenuAxis,
                                                                                                  this.c1CommandLinkMenuBackground});
            this.c1CommandFileMenu.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.c1CommandFileMenu.Name = "c1CommandFileMenu";
            this.c1CommandFileMenu.Text = "3D File";
            // 
            // c1CommandLinkMenuImport
            // 
            this.c1CommandLinkMenuImport.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkMenuImport.Command = this.c1CommandImport;
            this.c1CommandLinkMenuImport.ToolTipText = "Open a stored file.";
            // 
            // c1CommandImport
            // 
            this.c1CommandImport.Name = "c1CommandImport";
            this.c1CommandImport.Text = "Import";
            this.c1CommandImport.Click += new C1.Win.C1Command.ClickEventHandler(this.open);
            // 
            // c1CommandLinkMenuUpdate
            // 
            this.c1CommandLinkMenuUpdate.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkMenuUpdate.Command = this.c1CommandUpdate;
            this.c1CommandLinkMenuUpdate.ToolTipText = "Update with a stored file.";
            // 
            // c1CommandUpdate
            // 
            this.c1CommandUpdate.Name = "c1CommandUpdate";
            this.c1CommandUpdate.Text = "Update";
            this.c1CommandUpdate.Click += new C1.Win.C1Command.ClickEventHandler(this.update);
            // 
            // c1CommandLinkMenu3DProperties
            // 
            this.c1CommandLinkMenu3DProperties.Command = this.c1Command3DProperties;
            this.c1CommandLinkMenu3DProperties.ToolTipText = "Set 3D view properties.";
            // 
            // c1Command3DProperties
            // 
            this.c1Command3DProperties.Name = "c1Command3DProperties";
            this.c1Command3DProperties.Text = "3D properties";
            this.c1Command3DProperties.Click += new C1.Win.C1Command.ClickEventHandler(this.viewProperties);
            // 
            // c1CommandLinkMenuShowDirection
            // 
            this.c1CommandLinkMenuShowDirection.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkMenuShowDirection.Command = this.c1CommandShowDirection;
            this.c1CommandLinkMenuShowDirection.ToolTipText = "Show a direction arrow on each section.";
            // 
            // c1CommandShowDirection
            // 
            this.c1CommandShowDirection.CheckAutoToggle = true;
            this.c1CommandShowDirection.Name = "c1CommandShowDirection";
            this.c1CommandShowDirection.Text = "Show direction";
            this.c1CommandShowDirection.Click += new C1.Win.C1Command.ClickEventHandler(this.showDirection);
            // 
            // c1CommandLinkMenuAxis
            // 
            this.c1CommandLinkMenuAxis.Command = this.c1CommandAxis;
            this.c1CommandLinkMenuAxis.ToolTipText = "Show the X-, Y-, and Z-axis\'s.";
            // 
            // c1CommandAxis
            // 
            this.c1CommandAxis.CheckAutoToggle = true;
            this.c1CommandAxis.Name = "c1CommandAxis";
            this.c1CommandAxis.Text = "Show axis";
            this.c1CommandAxis.Click += new C1.Win.C1Command.ClickEventHandler(this.showAxis);
            // 
            // c1CommandLinkMenuBackground
            // 
            this.c1CommandLinkMenuBackground.Command = this.c1CommandBackground;
            this.c1CommandLinkMenuBackground.ToolTipText = "Toggle the background colour, black/white.";
            // 
            // c1CommandBackground
            // 
            this.c1CommandBackground.CheckAutoToggle = true;
            this.c1CommandBackground.Name = "c1CommandBackground";
            this.c1CommandBackground.Text = "White background";
            this.c1CommandBackground.Click += new C1.Win.C1Command.ClickEventHandler(this.toggleBackground);
            // 
            // c1CommandSnap
            // 
            this.c1CommandSnap.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandSnap.Image")));
            this.c1CommandSnap.Name = "c1CommandSnap";
            this.c1CommandSnap.Text = "Snap to point";
            this.c1CommandSnap.Click += new C1.Win.C1Command.ClickEventHandler(this.snap);
            // 
            // c1CommandSnapSection
            // 
            this.c1CommandSnapSection.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandSnapSection.Image")));
            this.c1CommandSnapSection.Name = "c1CommandSnapSection";
            this.c1CommandSnapSection.Text = "Snap to sections";
            this.c1CommandSnapSection.Click += new C1.Win.C1Command.ClickEventHandler(this.snapSection);
            // 
            // c1CommandViewLayout
            // 
            this.c1CommandViewLayout.Name = "c1CommandViewLayout";
            this.c1CommandViewLayout.Text = "View layout";
            this.c1CommandViewLayout.Click += new C1.Win.C1Command.ClickEventHandler(this.viewLayout);
            // 
            // c1CommandGrid
            // 
            this.c1CommandGrid.Name = "c1CommandGrid";
            this.c1CommandGrid.Text = "Grid properties";
            this.c1CommandGrid.Click += new C1.Win.C1Command.ClickEventHandler(this.gridProperty);
            // 
            // c1CommandSectionGraphics
            // 
            this.c1CommandSectionGraphics.Name = "c1CommandSectionGraphics";
            this.c1CommandSectionGraphics.Text = "Section profile";
            this.c1CommandSectionGraphics.Click += new C1.Win.C1Command.ClickEventHandler(this.sectionGraphics);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.groupBoxObjects);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 24);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(136, 360);
            this.panelLeft.TabIndex = 7;
            // 
            // groupBoxObjects
            // 
            this.groupBoxObjects.Controls.Add(this.listViewObjects);
            this.groupBoxObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxObjects.Location = new System.Drawing.Point(0, 0);
            this.groupBoxObjects.Name = "groupBoxObjects";
            this.groupBoxObjects.Size = new System.Drawing.Size(136, 360);
            this.groupBoxObjects.TabIndex = 11;
            this.groupBoxObjects.TabStop = false;
            this.groupBoxObjects.Text = "Object types";
            // 
            // listViewObjects
            // 
            this.listViewObjects.BackColor = System.Drawing.SystemColors.Control;
            this.listViewObjects.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewObjects.FullRowSelect = true;
            this.listViewObjects.Location = new System.Drawing.Point(3, 16);
            this.listViewObjects.MultiSelect = false;
            this.listViewObjects.Name = "listViewObjects";
            this.listViewObjects.Size = new System.Drawing.Size(130, 341);
            this.listViewObjects.TabIndex = 0;
            this.listViewObjects.View = System.Windows.Forms.View.List;
            this.listViewObjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mousePressed);
            // 
            // c1CommandDockBottom
            // 
            this.c1CommandDockBottom.Controls.Add(this.c1ToolBarBottom);
            this.c1CommandDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.c1CommandDockBottom.Id = 2;
            this.c1CommandDockBottom.Location = new System.Drawing.Point(0, 384);
            this.c1CommandDockBottom.Name = "c1CommandDockBottom";
            this.c1CommandDockBottom.Size = new System.Drawing.Size(520, 24);
            // 
            // c1ToolBarBottom
            // 
            this.c1ToolBarBottom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.c1ToolBarBottom.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarBottom.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
                                                                                                this.c1CommandLinkToolbarSelect2,
                                                                                                this.c1CommandLinkPan,
                                                                                                this.c1CommandLinkRotate3D,
                                                                                                this.c1CommandLinkRotate2D,
                                                                                                this.c1CommandLinkZoomStep,
                                                                                                this.c1CommandLinkZoomFloat,
                                                                                                this.c1CommandLinkZoomWindow});
            this.c1ToolBarBottom.CustomizeOptions = C1.Win.C1Command.CustomizeOptionsFlags.ShowDeleteButton | C1.Win.C1Command.CustomizeOptionsFlags.ShowAddRemoveCommands | C1.Win.C1Command.CustomizeOptionsFlags.ShowModifyCommands | C1.Win.C1Command.CustomizeOptionsFlags.ShowResetButton;
            this.c1ToolBarBottom.Location = new System.Drawing.Point(352, 0);
            this.c1ToolBarBottom.Movable = false;
            this.c1ToolBarBottom.Name = "c1ToolBarBottom";
            this.c1ToolBarBottom.Size = new System.Drawing.Size(168, 24);
            this.c1ToolBarBottom.Text = "c1ToolBar3";
            // 
            // c1CommandLinkToolbarSelect2
            // 
            this.c1CommandLinkToolbarSelect2.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkToolbarSelect2.Command = this.c1CommandSelect;
            // 
            // c1CommandLinkPan
            // 
            this.c1CommandLinkPan.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkPan.Command = this.c1CommandPan;
            // 
            // c1CommandLinkRotate3D
            // 
            this.c1CommandLinkRotate3D.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkRotate3D.Command = this.c1CommandRotate3D;
            // 
            // c1CommandLinkRotate2D
            // 
            this.c1CommandLinkRotate2D.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkRotate2D.Command = this.c1CommandRotate2D;
            // 
            // c1CommandLinkZoomStep
            // 
            this.c1CommandLinkZoomStep.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkZoomStep.Command = this.c1CommandZoomStep;
            // 
            // c1CommandLinkZoomFloat
            // 
            this.c1CommandLinkZoomFloat.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkZoomFloat.Command = this.c1CommandZoomFloat;
            // 
            // c1CommandLinkZoomWindow
            // 
            this.c1CommandLinkZoomWindow.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Image;
            this.c1CommandLinkZoomWindow.Command = this.c1CommandZoomWindow;
            // 
            // panelViews
            // 
            this.panelViews.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelViews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelViews.DockPadding.All = 2;
            this.panelViews.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelViews.Location = new System.Drawing.Point(136, 24);
            this.panelViews.Name = "panelViews";
            this.panelViews.Size = new System.Drawing.Size(384, 360);
            this.panelViews.TabIndex = 8;
            // 
            // c1MainMenuBar
            // 
            this.c1MainMenuBar.CommandHolder = this.c1CommandHolder1;
            this.c1MainMenuBar.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
                                                                                              this.c1CommandLinkMenuFile});
            this.c1MainMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.c1MainMenuBar.Location = new System.Drawing.Point(136, 24);
            this.c1MainMenuBar.Name = "c1MainMenuBar";
            this.c1MainMenuBar.Size = new System.Drawing.Size(384, 19);
            this.c1MainMenuBar.Text = "c1MainMenu1";
            // 
            // c1CommandLinkMenuFile
            // 
            this.c1CommandLinkMenuFile.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.c1CommandLinkMenuFile.Command = this.c1CommandFileMenu;
            // 
            // DeveloperGUI_bak
            // 
            this.Controls.Add(this.c1MainMenuBar);
            this.Controls.Add(this.panelViews);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.c1CommandDockTop);
            this.Controls.Add(this.c1CommandDockBottom);
            this.Name = "DeveloperGUI_bak";
            this.Size = new System.Drawing.Size(520, 408);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockTop)).EndInit();
            this.c1CommandDockTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.panelLeft.ResumeLayout(false);
            this.groupBoxObjects.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockBottom)).EndInit();
            this.c1CommandDockBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		
		private void toolbar_event(object sender, ClickEventArgs e) {
			int	index = c1ToolBarTop.CommandLinks.IndexOf(e.CallerLink);
		}
		
		private void control_event(object sender, ClickEventArgs e) {
			int	index = c1ToolBarBottom.CommandLinks.IndexOf(e.CallerLink);
		}

		public void addObject(string obj) {
			System.Windows.Forms.ListView	objs = this.listViewObjects;

			objs.Items.Add(obj);
		}

		/// <summary>
		/// Items are appended in array order, so the list index of each name matches the index
		/// later sent with SHOW_OBJECT; a null array throws on objects.Length.
		/// </summary>
		public void addObjects(string[] objects) {
			System.Windows.Forms.ListView	objs = this.listViewObjects;

			for (int n=0, v=objects.Length; n<v; n++) {
				objs.Items.Add(objects[n]);
			}
		}

		public DevManager getManager() {
			return view_manager;
		}

		public System.Windows.Forms.Panel getViewArea() {
			return this.panelViews;
		}

		public System.Windows.Forms.Panel getObjectArea() {
			return this.panelLeft;
		}

		public System.Windows.Forms.Panel getCommandArea() {
			return c1CommandDockTop;
		}
		
		public C1.Win.C1Command.C1ContextMenu getSectionMenu() {
			return c1RightClickSectionMenu;
		}
		
		public C1.Win.C1Command.C1ContextMenu getObjectMenu() {
			return c1RightClickObjectMenu;
		}
		
		/// <summary>
		/// Builds a new one-element array holding the "3D File" menu link on each call.
		/// </summary>
		public C1.Win.C1Command.C1CommandLink[] getMenu() {
			return new C1.Win.C1Command.C1CommandLink[] {
				this.c1CommandLinkMenuFile
			};		
		}
		
		/// <summary>
		/// Returns both toolbars in a new array, top toolbar first.
		/// </summary>
		public C1.Win.C1Command.C1ToolBar[] getToolBar() {
			return new C1.Win.C1Command.C1ToolBar[] {
				this.c1ToolBarTop,
				this.c1ToolBarBottom
			};
		}
		
		/// <summary>
		/// Syncs the section menu to the section before showing it: the two development modes are
		/// checked exclusively, and "Change direction" is enabled only for one-way development.
		/// Example: directed_development false gives Two-way checked, One-way unchecked and Change
		/// direction disabled.
		/// </summary>
		public void popupSection(PelviNor.ViewPanel panel, Point mouse_pos, bool directed_development, bool reversed_direction) {
			this.c1CommandOneWay.Checked = directed_development;
			this.c1CommandTwoWay.Checked = !directed_development;
			this.c1CommandChangeDirection.Enabled = directed_development;
			this.getSectionMenu().ShowContextMenu(panel, mouse_pos);
		}
		
		public void popupStation(PelviNor.ViewPanel panel, Point mouse_pos) {
			this.getObjectMenu().ShowContextMenu(panel, mouse_pos);
		}
		
		public void setDisplayMode(int mode) {
			view_manager.setDisplayMode(mode);
		}

		public void setManager(PelviNor.ActionListener manager) {
			this.manager = manager;
		}

		public void setViewPanels(PelviNor.ViewPanel[] panels) {
		}
		
		/// <summary>
		/// Detaches this command's click handler around the assignment, so that syncing the check
		/// mark from the model is kept from reaching showDirection(object, ClickEventArgs) and
		/// being sent back to the manager.
		/// </summary>
		public void showDirection(bool visible) {
			c1CommandShowDirection.Click -= new ClickEventHandler(this.showDirection);
			c1CommandShowDirection.Checked = visible;
			c1CommandShowDirection.Click += new ClickEventHandler(this.showDirection);
		}


		public void repaint() {
		}
		
		/// <summary>
		/// Throws NullReferenceException if setManager has not been called.
		/// </summary>
		public void trigger(CommandsAndStates command) {
			manager.actionPerformed(command);
		}

		/// <summary>
		/// Maps a state reported by the manager to toolbar marks; values not listed leave the UI
		/// unchanged. RESUME and RESUME_SECTION save and clear the current mark, then toggle the
		/// matching section command. NO_STATE restores the saved mark and re-enables the section
		/// tools. Example: Select marked, RESUME arrives, so Select is unchecked and saved and New
		/// section is checked; a later NO_STATE re-checks Select.
		/// </summary>
		public void showCommand(CommandsAndStates command) {
			switch (command) {
				case CommandsAndStates.SELECT		: mark(this.c1CommandSelect	);			break;
				case CommandsAndStates.TRANSLATE	: mark(this.c1CommandPan		);			break;
				case CommandsAndStates.ROTATE		: mark(this.c1CommandRotate3D	);			break;
				case CommandsAndStates.ROTATE_2D	: mark(this.c1CommandRotate2D	);			break;
				case CommandsAndStates.ZOOM			: mark(this.c1CommandZoomStep);				break;
				case CommandsAndStates.ZOOM_FLOAT	: mark(this.c1CommandZoomFloat);			break;
				case CommandsAndStates.ZOOM_WINDOW	: mark(this.c1CommandZoomWindow);			break;
				case CommandsAndStates.SNAP			: markSnap(this.c1CommandSnap);				break;
				case CommandsAndStates.RESUME		: popMark(); markSection(this.c1CommandNewSection);
																								break;
				case CommandsAndStates.RESUME_SECTION:popMark(); markSection(this.c1CommandAppendSection);
																								break;
				case CommandsAndStates.NO_STATE		: pushMark(); markSection(null);		break;
				case CommandsAndStates.SNAP_SECTION	: markSnap(c1CommandSnapSection);			break;
				case CommandsAndStates.NO_COMMAND	: mark(null);								break;
			}
		}

		/// <summary>
		/// Objects take precedence over sections. With at least one object, both Properties and
		/// Remove are enabled. With only sections, only Properties is enabled. With neither, both
		/// are disabled.
		/// </summary>
		public void showCommand(SceneGraph selection) {
			bool	has_stations = selection.getObjects().Count>0;
			bool	has_sections = selection.getSections().Count>0;

			if (has_stations) {
				c1CommandProperty.Enabled = true;
				c1CommandRemove.Enabled   = true;
			} else if (has_sections) {
				c1CommandProperty.Enabled = true;
				c1CommandRemove.Enabled   = false;
			} else {
				c1CommandProperty.Enabled = false;
				c1CommandRemove.Enabled   = false;
			}
		}
		
		/// <summary>
		/// Keeps at most one highlight. The old target is unchecked if it is a command, or
		/// deselected and recoloured to the list background if it is a list item. The new target is
		/// then checked or given the Highlight colour. Passing null or any other type only clears.
		/// </summary>
		public void mark(object user_control) {
			if (current_state!=null) {
				if (current_state is C1.Win.C1Command.C1Command) {
					((C1.Win.C1Command.C1Command) current_state).Checked = false;
				}
				if (current_state is System.Windows.Forms.ListViewItem) {
					((System.Windows.Forms.ListViewItem) current_state).Selected = false;
					((System.Windows.Forms.ListViewItem) current_state).BackColor = listViewObjects.BackColor;
				}
			}
			current_state = user_control;
			if (current_state!=null) {
				if (current_state is C1.Win.C1Command.C1Command) {
					((C1.Win.C1Command.C1Command) current_state).Checked = true;
				}
				if (current_state is System.Windows.Forms.ListViewItem) {
					((System.Windows.Forms.ListViewItem) current_state).BackColor = System.Drawing.SystemColors.Highlight;
				}
			}
		}
		
		/// <summary>
		/// Toggles the given snap command and unchecks the other one, so at most one snap mode is
		/// checked. Example: Snap checked and SNAP_SECTION arrives, so Snap sections becomes
		/// checked and Snap unchecked. A command that is neither only toggles itself.
		/// </summary>
		public void markSnap(C1.Win.C1Command.C1Command user_control) {
			user_control.Checked = !user_control.Checked;
			if (user_control==c1CommandSnap) {
				c1CommandSnapSection.Checked = false;
			} else if (user_control==c1CommandSnapSection) {
				c1CommandSnap.Checked = false;
			}
		}
		
		/// <summary>
		/// Null resets both section commands to unchecked and re-enables them, the object list and
		/// Select. Otherwise the command's check is flipped. While it is checked, both section
		/// commands (including itself), the list and Select are disabled, and unchecking re-enables
		/// them.
		/// </summary>
		public void markSection(C1.Win.C1Command.C1Command user_control) {
			if (user_control==null) {
				c1CommandNewSection.Checked 	= false;
				c1CommandAppendSection.Checked  = false;
				c1CommandNewSection.Enabled		= true;
				c1CommandAppendSection.Enabled  = true;
				listViewObjects.Enabled			= true;
				c1CommandSelect.Enabled			= true;
			} else {
				user_control.Checked = !user_control.Checked;
				if (user_control.Checked) {
					c1CommandNewSection.Enabled		= false;
					c1CommandAppendSection.Enabled  = false;
					listViewObjects.Enabled			= false;
					c1CommandSelect.Enabled			= false;
				} else {
					c1CommandNewSection.Enabled		= true;
					c1CommandAppendSection.Enabled  = true;
					listViewObjects.Enabled			= true;
					c1CommandSelect.Enabled			= true;
				}
			}
		}
		
		/// <summary>
		/// Saves the current mark before clearing it; showCommand pairs this with
		/// RESUME/RESUME_SECTION and pushMark with NO_STATE.
		/// </summary>
		public void popMark() {
			previous_state = current_state;
			mark(null);
		}

		/// <summary>
		/// Re-marks whatever popMark saved, which may be null.
		/// </summary>
		public void pushMark() {
			mark(previous_state);
		}

		public void close(object sender, System.EventArgs e) {
			trigger(CommandsAndStates.CLOSE);
		}

		/// <summary>
		/// These hidden selection commands mark themselves locally before notifying the manager,
		/// rather than waiting for a showCommand callback.
		/// </summary>
		private void selectLine(object sender, ClickEventArgs e) {
			mark(sender);
			trigger(CommandsAndStates.SELECT_POINT);
		}
		
		private void selectSection(object sender, ClickEventArgs e) {
			mark(sender);
			trigger(CommandsAndStates.SELECT_SECTION);
		}
		
		private void selectObject(object sender, ClickEventArgs e) {
			mark(sender);
			trigger(CommandsAndStates.SELECT_OBJECT);
		}
		
		/// <summary>
		/// Only notifies; checking the Select button is done when showCommand(SELECT) is called.
		/// </summary>
		private void select(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.SELECT);
		}
		
		/// <summary>
		/// The New section check is not toggled here but by showCommand(RESUME), which also saves
		/// the current mark.
		/// </summary>
		private void beginNewSection(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.RESUME);
		}
		private void beginAppendSection(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.RESUME_SECTION);
		}

		private void showProperty(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.ATTRIBUTES);
		}

		private void delete(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.REMOVE);
		}

		/// <summary>
		/// Snap commands have no CheckAutoToggle, so Checked still holds the old state and the
		/// requested state is its inverse. Example: Snap unchecked, so SNAP is sent with true, and
		/// markSnap later flips the check when showCommand(SNAP) is called.
		/// </summary>
		private void snap(object sender, ClickEventArgs e) {
			C1.Win.C1Command.C1Command	command = (C1.Win.C1Command.C1Command) sender;
			manager.actionPerformed(CommandsAndStates.SNAP, !command.Checked);
		}

		private void snapSection(object sender, ClickEventArgs e) {
			C1.Win.C1Command.C1Command	command = (C1.Win.C1Command.C1Command) sender;
			manager.actionPerformed(CommandsAndStates.SNAP_SECTION, !command.Checked);
		}

		/// <summary>
		/// Sends the first selected index, or -1 when the selection is empty.
		/// </summary>
		private void select(object sender, EventArgs e) {
			System.Windows.Forms.ListView			source	= (System.Windows.Forms.ListView) sender;
			System.Windows.Forms.ListView.SelectedIndexCollection	selected
															= source.SelectedIndices;
			int									index;
			
			if (selected.Count>0) {
				index = selected[0];
			} else {
				index = -1;
			}
			manager.actionPerformed(CommandsAndStates.SHOW_OBJECT, index);
		}
		
		/// <summary>
		/// The hit test uses the current cursor position converted to list coordinates. A press on
		/// empty space neither changes the mark nor notifies the manager.
		/// </summary>
		private void mousePressed(object sender, System.Windows.Forms.MouseEventArgs e) {
			System.Windows.Forms.ListView			source	= (System.Windows.Forms.ListView) sender;
			Point								p		= source.PointToClient(Control.MousePosition);
			System.Windows.Forms.ListViewItem		item	= source.GetItemAt(p.X, p.Y);
			int									index;
			
			if (item!=null) {
				index = item.Index;
				mark(item);
				manager.actionPerformed(CommandsAndStates.SHOW_OBJECT, index);
			} else {
				index = -1;
			}
		}
		
		private void open(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.OPEN_MENU);
		}

		/// <summary>
		/// Both open overloads send the same command, so either click signature can be wired to it.
		/// </summary>
		private void open(object sender, EventArgs e) {
			trigger(CommandsAndStates.OPEN_MENU);
		}

		private void view(object sender, EventArgs e) {
			trigger(CommandsAndStates.VIEW);
		}

		private void update(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.UPDATE_MENU);
		}

		/// <summary>
		/// Same as the ClickEventArgs overload, for handlers with the plain EventArgs signature.
		/// </summary>
		private void update(object sender, EventArgs e) {
			trigger(CommandsAndStates.UPDATE_MENU);
		}

		private void viewLayout(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.VIEW_LAYOUT);
		}

		/// <summary>
		/// Show direction, Show axis and White background have CheckAutoToggle set, so Checked is
		/// sent as it stands rather than inverted as in snap.
		/// </summary>
		private void showDirection(object sender, ClickEventArgs e) {
			C1.Win.C1Command.C1Command	command = (C1.Win.C1Command.C1Command) sender;
			manager.actionPerformed(CommandsAndStates.SHOW_DIRECTION, command.Checked);
		}
		
		private void showAxis(object sender, ClickEventArgs e) {
			C1.Win.C1Command.C1Command	command = (C1.Win.C1Command.C1Command) sender;
			manager.actionPerformed(CommandsAndStates.SHOW_AXIS, command.Checked);
		}

		private void gridProperty(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.GRID_PROPERTY);
		}

		/// <summary>
		/// Sends true when "White background" is checked, false otherwise.
		/// </summary>
		private void toggleBackground(object sender, ClickEventArgs e) {
			C1.Win.C1Command.C1Command	command = (C1.Win.C1Command.C1Command) sender;
			manager.actionPerformed(CommandsAndStates.TOGGLE_BACKGROUND, command.Checked);
		}

		private void viewProperties(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.VIEW_PROPERTIES);
		}
		
		private void sectionGraphics(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.SECTION_GRAPH);
		}
		
		private void startPoint(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.SET_START_POINT);
		}

		/// <summary>
		/// One-way and Two-way only send their command; their check marks are set by popupSection
		/// the next time the menu opens.
		/// </summary>
		private void directionLock(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.DIRECTION_LOCKED);
		}
		
		private void directionUnlock(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.DIRECTION_UNLOCKED);
		}
		private void directionChange(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.DIRECTION_CHANGE);
		}
		private void objectMove(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.MOVE_OBJECT);
		}
		
		/// <summary>
		/// The view-tool handlers only notify; showCommand highlights the button, e.g. TRANSLATE
		/// marks Pan and ZOOM marks the discrete-zoom button.
		/// </summary>
		private void translate(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.TRANSLATE);
		}
		
		private void rotateHorisontal(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.ROTATE);
		}
		
		private void rotateVertical(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.ROTATE_2D);
		}
		
		private void zoomDiscrete(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.ZOOM);
		}

		private void zoomContinuous(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.ZOOM_FLOAT);
		}

		/// <summary>
		/// Sends ZOOM_WINDOW, which showCommand maps back to the "Zoom by frame" button.
		/// </summary>
		private void zoomFrame(object sender, ClickEventArgs e) {
			trigger(CommandsAndStates.ZOOM_WINDOW);
		}
	}
}
