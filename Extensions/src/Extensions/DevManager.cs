using System;
using System.Collections;
using System.Collections.Generic;

using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Text;

using DriveDevelopment;
using DevelopmentSection = DriveDevelopment.DevelopmentSection;
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Collections;
using PelviNor;
using Section = SyvoLia.Baseclasses.Section;
using System.Windows.Forms;

using log4net;
using Settings = SyvoLia.Core.Settings;
using SimList =  SyvoLia.Baseclasses.Collections.OrderedDictionary<System.Guid, SyvoLia.Baseclasses.Graph>;

namespace Extensions
{
	/// <summary>
	/// This is a template for a simulation Launcher object. Use it as 
	/// a guideline on how to write your own Launcher in an unmanaged
	/// application.
	/// </summary>
	/// <remarks>
	/// You don't have to implement all the Launcher support methods, 
	/// but it might be a good idea to keep the restrictions below to/
	/// not confuse the implementing application:
	/// <ul>
	/// <li>Never return null from a method that is expecting an
	/// object. It is better to return an empty object if the real
	/// return value is not obtainable, so that the parent application
	/// doesn't need null-checks all the time.</li>
	/// <li>Try not to throw any exceptions. You don't really know where
	/// these exceptions are caught. Instead, if you have any sort of
	/// error, you might write this to a log-file, or discard it, or
	/// try and solve the problem. A try-catch clause specified in
	/// the constructor wont catch much since the methods in this
	/// class are mostly called from an external source.</li>
	/// <li>If you really have to show an error to the user, use
	/// Forms.MessageBoxes. Preferable of the &quot;OK&quot; &quot;Icon.Information&quot; or
	/// &quot;OK&quot; &quot;Information.Warning&quot; kind which doesn't stop
	/// the application flow very much. You might also log this
	/// to a log-file or similar if this is not already done elsewhere.</li>
	/// </ul>
	/// </remarks>
	public class DevManager : SceneListener, ViewListener, EngineManager
	{
		/// <summary>
		/// Defines the desktop variations.
		/// </summary>
		public enum Display
		{
			Property, 
			OpenNewSection, 
			CloseNewSection, 
			OpenStartpoint, 
			CloseStartpoint, 
			OpenSectionGraphics, 
			CloseSectionGraphics, 
			OpenAppendSection, 
			ContentChanged, 
			LayoutChanged, 
			OpenViewLayout, 
			CloseViewLayout,
			OpenGrid, 
			CloseGrid, 
			WhiteBackground, 
			BlackBackground, 
			OpenViewProperties, 
			CloseViewProperties,
			OpenPosition,
			ClosePosition,
			PositionChanged,
			VerifyDelete,
			OpenAttach, 
			CloseAttach, 
			AttachChanged,
			MoveObject,
			OpenDrawingTools, 
			CloseDrawingTools, 
			OpenObjectFile, 
			CloseObjectFile, 
			SaveFile, 
			ActionDenied, 
			OpenObject, 
			CloseObject, 
			ZoomAll, 
			NewStation, 
			InsertPoint,
			CloseInsertPoint,
			OpenTextureFile,
			ItemPlacement,
			TestingNewFunctionality
		};
		

		public VehiclePositionControl VehiclePositionGUI = null;
		public LayerControl LayerGUI = null;
		public DistanceControl DistanceGUI = null;
		private SceneGraph drawingModel;
		private DeveloperGUI gui;

		// Child GUI's
		private SectionControl        sectionGUI        = null;
		private StartpointControl     startpointGUI     = null;
		private SectionGraphicsControl graphicsGUI        = null;
		private ViewLayoutControl     layoutGUI         = null;
		private GridControl           gridGUI           = null;
		private PointControl          pointGUI          = null;
		private SettingsMultiControl  settingsGUI       = null;
		private ObjectControl         objectGUI         = null;
		private PositionControl       positionGUI       = null;
		private AttachControl         attachGUI         = null;
		private DirectionControl      directionGUI      = null;
		private TextureControl        textureGUI        = null;
		private HWControl             hwGUI             = null;
		private ItemPlacementControl  itemPlacementGUI  = null;
		private AppearanceControl     appGUI            = null;
		private Control               parentFrame       = null;
		private InsertPointControl    insertPointControl = null;


		// Files
		private static string graphSettingsFileName = "";

		// Logger instance
		private static readonly ILog logger = LogManager.GetLogger(typeof(DevManager));
				
		// Handlers
		private CommandHandler handler;
		private DevHandler devHandler;
		private SimOperator simHandler;
		
		/// <summary>
		/// Default view configuration.
		/// </summary>
		public bool DirVisible;

		/// <summary>
		/// Full list of view panels.
		/// </summary>
		public ViewCollection ViewArea;

		// Display state
        private DeveloperGUI.DisplayLayoutMode mode;
        private string registryRoot;
		
		/// <summary>
		/// Default constructor. Creates an empty new Manager.
		/// </summary>
		public DevManager() : this(new SceneGraph())
		{
		}
		
		/// <summary>
		/// Use this constructor when you want the DevManager to take over
		/// an already existing data collection.
		/// </summary>
		/// <param name="sceneGraph">
		/// An SceneGraph containing loaded data that
		/// hasn't been used before.
		/// </param>
		public DevManager(SceneGraph sceneGraph) : this(sceneGraph, new DeveloperGUI())
		{
		}
		
		/// <summary>
		/// This constructor takes an already filled data structure as
		/// well as a reference to the GUI that it was loaded from.
		/// </summary>
		/// <param name="sceneGraph">
		/// A data structure ta be worked with.
		/// </param>
		/// <param name="gui">
		/// A reference to the GUI that controls this, or null if
		/// none.
		/// </param>
		private bool autoLayout = true;
		/// <summary>
		/// The order of the four steps matters. InitCollections creates the handlers that
		/// GetListener passes to every CommandListener. InitViewPanels builds ViewArea, which
		/// InitGraphics reads through SaveDefaults and ViewFeatureSet. InitGUI hands ViewArea's
		/// listener to the GUI, so it has to come last.
		/// </summary>
		public DevManager(SceneGraph sceneGraph, DeveloperGUI gui)
		{
			this.gui = gui;
			
			InitCollections(sceneGraph);
			InitViewPanels(sceneGraph);
			InitGraphics(sceneGraph);
			InitGUI(gui);
		}
		
		/// <summary>Parse initialisation file double value</summary>
		private bool ReadIniParameter( string s, string parName, 
			ref double val )
		{
			// The prefix test lower-cases only the text read from the line, so parName must
			// already be lower case or it will never match.
			int pl = parName.Length;
			if( s.Length >= pl && 
					s.Substring( 0, pl ).ToLower() == parName )
			{
				// Dots are turned into commas before conversion, so the parse follows the current
				// culture's decimal separator. "tolerance0.5" with parName "tolerance" yields 0,5,
				// which reads as 0.5 only where the comma is the separator.
				val = System.Convert.ToDouble( s.Substring( 
					pl, s.Length - pl ).Replace( '.', ',' ) );
				return true;
			}
			return false;
		}
		
		/// <summary>Parse initialisation file integer value</summary>
		private bool ReadIniParameter( string s, string parName, 
			ref int val )
		{
			int pl = parName.Length;
			if( s.Length >= pl && 
					s.Substring( 0, pl ).ToLower() == parName )
			{
				// Everything after the prefix must be a plain integer, or Convert.ToInt32 throws
				// to the caller.
				val = System.Convert.ToInt32( s.Substring( 
					pl, s.Length - pl ) );
				return true;
			}
			return false;
		}
		
		/// <summary>Set control parameters from initialisation file.</summary>
		private void InitParameters()
		{
			// The stored "tolerance" value is a power-of-ten exponent, not the tolerance itself.
			// The loop below turns exponent 2 into 1 / 10 / 10 = 0.01.
			double tolerance = 1;
			int exp = 2;
        
			object storedValue;
        
			storedValue = Settings.SettingsRepository.Read( 
				SettingsKeyNames.GraphicSettings, "tolerance",  null);
			if (storedValue != null)
			{
				// An exponent of 3 gives an import tolerance of 0.001. Zero or a negative value
				// leaves the tolerance at 1, because the loop never runs.
				exp = System.Convert.ToInt32(storedValue);
			}

			storedValue = Settings.SettingsRepository.Read( 
				SettingsKeyNames.GraphicSettings, "graph_settings",  null);
			if( storedValue != null)
			{
				gui.EngineType3D = (GraphicsLibrary)System.Convert.ToInt32(storedValue);
			}

				storedValue = Settings.SettingsRepository.Read( 
				SettingsKeyNames.GraphicSettings, "selected_linewidth",  null);
			if(storedValue != null)
			{
				ViewPanel.SelectedLineWidth = System.Convert.ToInt32(storedValue);
				// Widths of 0 and widths above 10 fall back to 1, so a selected line stays visible
				// without swamping the view.
				if(ViewPanel.SelectedLineWidth == 0 || 
					ViewPanel.SelectedLineWidth > 10)
				{
					ViewPanel.SelectedLineWidth = 1;
				}
			}

			// Each pass divides by ten. With exp = 2 the result is 1 / 10 / 10 = 0.01.
			for( int i = 0; i < exp; i++ )
				tolerance /= 10;
			handler.ImportTolerance = tolerance;
		}
		
		/// <summary>Setup the data collections.</summary>
		private void InitCollections(SceneGraph sceneGraph)
		{
			// The manager listens to both the model and its selection. Notify tells the two apart
			// by comparing action.Sender against each of them.
			this.drawingModel = sceneGraph;
			((SceneManager)this.drawingModel).AddSceneListener(this);
			((SceneManager)this.drawingModel.GetSelection()).AddSceneListener(
				this);

			this.handler = new CommandHandler(sceneGraph);
			this.devHandler = new DevHandler(sceneGraph);
			this.simHandler = new SimOperator(sceneGraph, devHandler, this);

			// These start values set the global Coordinate tolerances before any panel or handler
			// uses them: 0.01 horizontally and 1.0 vertically.
			SetTolerance(0.01, 1.0);
		}

		/// <summary>Setup the collection of coordinated view panels.</summary>
		private void InitViewPanels(SceneGraph sceneGraph)
		{
			// All seven projections go to every panel's menu, but only the first viewCount entries
			// get a panel of their own: front, right, plan and perspective.
			Projection[] projList = {
				Projection.ORTHO_FRONT, Projection.ORTHO_RIGHT,
				Projection.ORTHO_PLAN, Projection.PERSPECTIVE,
				Projection.ORTHO_BACK, Projection.ORTHO_LEFT,
				Projection.ORTHO_BOTTOM
								};
			// viewCount must not exceed projList.Length, or projList[i] goes out of range.
			int viewCount = 4;
			// The panel at defaultPos, the front view, becomes the listener's current panel.
			int defaultPos = 0;
			
			// Initialise panels
			CommandListener listener = 
				GetListener(CommandsAndStates.KEYMAP_EDITUI);
			ViewPanel[] panelList = new ViewPanel[viewCount];
			for( int i = 0; i < viewCount; i++ )
			{
				if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.LOW)
				{
					logger.Info("Starting to create a new view panel with projection '" + projList[i] + "'...");
				}

				panelList[i] = GetView( projList, projList[i], sceneGraph, 
					listener );

				if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.LOW)
				{
					logger.Info("...done.");
				}
			}
			
			// Provide complete view configuration
			listener.SetCurrent(panelList[defaultPos]);
			ViewArea = new ViewCollection(panelList);
			ViewArea.SetListener(listener);
		}
		
		/// <summary>Setup the supporting graphical elements.</summary>
		private void InitGraphics(SceneGraph sceneGraph)
		{
			// Axis
			Axis axis = new Axis( new double[]{ 0.0, 0.0, 0.5 },
				10 );
			axis.SetColours(
				Colour.Red.RGBa,
				Colour.Green.RGBa,
				Colour.Blue.RGBa );
			axis.Description = "Large axis at centre";
			axis.ID = ViewFeatures.AXIS;
			
			Axis miniAxis = new Axis( new double[]{ 0.15, 0.15, 0.15 }, 
				11 );
			miniAxis.SetColours( 
				Colour.Red.RGBa, 
				Colour.Green.RGBa, 
				Colour.Blue.RGBa );
			miniAxis.Description = "Small axis in a corner";
			miniAxis.ID = ViewFeatures.AXIS;
        
			// Background 
			Grid grid = new Grid( 2, 1, -1 );
			float[] col = {0.0f, 0.2f, 0.0f, 1.0f };
			grid.SetColour( col );
			grid.Description = "Background grid";
			grid.ID = ViewFeatures.GRID;

			// The grid starts visible on the back projection. RegistryRoot later sets the back,
			// bottom and left visibility from stored settings.
			grid.SetVisible(Projection.ORTHO_BACK, true);
			grid.SetSize(true);
			
			// Direction
			Direction dir = new Direction( 20 );
			dir.SetColour( Colour.Red.RGBa );
			dir.Description = "Section headings";
			dir.ID = ViewFeatures.WEATHER_VANE;
			dir.DisplayOnSubsections( true );
			dir.SetRelativeSize( 0.02 );

			Direction selDir = new Direction( 20 );
			// The selected-heading indicator is drawn in white on the default black panels. The
			// background cases of SetDisplayMode swap this colour.
			selDir.SetColour( ViewPanel.White );
			selDir.Description = "Section headings";
			selDir.ID = ViewFeatures.WEATHER_VANE_SELECTED;
			selDir.DisplayOnSubsections( true );
			selDir.SetRelativeSize( 0.02 );
			selDir.Selected = true;

			// Snap
			Snap snap = new Snap( 0.15 );
			snap.SetColour( Colour.Red.RGBa );
			snap.Description = "Snap-to-point";
			snap.ID = ViewFeatures.SNAP;
			snap.SetSize(50);
			
			// Area
			Area area = new Area();
			area.SetColour( Colour.Red.RGBa );
			area.Description = "Zoom-in area";
			area.ID = ViewFeatures.ZOOM;
			
			// Stack
			PelviNor.Stack stack = new PelviNor.Stack( 0.15 );
			stack.Colour = Colour.Red.RGBa;
			stack.Description = "Progress stack";
			stack.ID = ViewFeatures.PROGRESS;
			stack.SetVisible( true );
			
			// Pivot Point
			PivotPoint pivot = new PivotPoint();
			pivot.Description = "Pivot point";
			pivot.ID = ViewFeatures.PIVOT_POINT;
			pivot.Visible = true;
			
			// Load graphics settings and insert the default graphical items
			SaveDefaults();
			// Positions in this array are relied on elsewhere. Index 3 is dir and index 6 is
			// selDir, which the background cases cast to Direction, and RestoreDefaults also
			// addresses indices 3 and 6. Reordering the array breaks those casts.
			ViewArea.ViewFeatureSet = new ViewGraphics[] {
				miniAxis, axis, grid, dir, snap, area, selDir, stack, pivot };

			// Create the graphical profiles
			
			// Add subsection profiles here
			Line cl = new Line();
			// vb1, vb2 and vb3 are separate Bounds objects, so the selected, intersection-default
			// and intersection-changed highlights can each get their own ViewType and padding.
			Bounds vb1 = new Bounds( 10.0 );
			Bounds vb2 = new Bounds( 10.0 );
			Bounds vb3 = new Bounds( 10.0 );
			vb2.ViewType = 2;
			vb3.ViewType = 3;

			ArrayList graphSet = 
				sceneGraph.GetDefaults().GetDefaults().GetSections();

			Line l = new Line();
			l.Colour = Colour.Blue.RGBa;
			GraphicProfile sec = new GraphicProfile(
				new SectionGraphics( l ), 
				"Centre line", 0 );

			HorisontalExtrusion he = new HorisontalExtrusion( 5.5, -0.5 );
			he.Colour = Colour.Green.RGBa;
			GraphicProfile areaPro = new GraphicProfile(
				new SectionGraphics( he ),
				"Floor area", 1 );

			// The eight points outline a tunnel face 5.5 wide (from -2.75 to 2.75) and 6.5 high
			// with a stepped arched roof. The solid and translucent profiles below reuse this
			// cross-section.
			HorisontalExtrusion hx = new HorisontalExtrusion(
				new Coordinate( -2.75, 0.0, 0.0 ),
				new Coordinate(  2.75, 0.0, 0.0 ),
				new Coordinate(  2.75, 4.0, 0.0 ),
				new Coordinate(  1.8,  5.5, 0.0 ),
				new Coordinate(  0.5,  6.5, 0.0 ),
				new Coordinate( -0.5,  6.5, 0.0 ),
				new Coordinate( -1.8,  5.5, 0.0 ),
				new Coordinate( -2.75, 4.0, 0.0 ) );
			hx.Colour = Colour.Green.RGBa;
			GraphicProfile wire = new GraphicProfile(
				new SectionGraphics( hx ),
				"Wireframe face", 2);
			
			HorisontalExtrusion hs = new HorisontalExtrusion(
				hx.GetCrossSection() );
			hs.SetFill( true );
			hs.Colour = Colour.Green.RGBa;
			GraphicProfile solid = new GraphicProfile(
				new SectionGraphics( hs ),
				"Solid face" , 3);
					
			HorisontalExtrusion ht = new HorisontalExtrusion(
				hx.GetCrossSection() );
			ht.SetOpacity( true );
			ht.Colour = Colour.Green.RGBa;
			GraphicProfile solidT = 
				new GraphicProfile(
					new SectionGraphics( ht ),
					"Translucent face",
					4 );

			// The eight points outline a shaft cross-section 5 by 5 with cut corners, used by the
			// three shaft profiles.
			VerticalExtrusion vex = new VerticalExtrusion (
				new Coordinate( -1.0, -2.5, 0.0 ),
				new Coordinate(  1.0, -2.5, 0.0 ),
				new Coordinate(  2.5, -1.0, 0.0 ),
				new Coordinate(  2.5,  1.0, 0.0 ),
				new Coordinate(  1.0,  2.5, 0.0 ),
				new Coordinate( -1.0,  2.5, 0.0 ),
				new Coordinate( -2.5,  1.0, 0.0 ),
				new Coordinate( -2.5, -1.0, 0.0 ) );
			GraphicProfile vWire = new GraphicProfile(
				new SectionGraphics( vex ),
				"Vertical shaft face",
				5);

			VerticalExtrusion vf = new VerticalExtrusion(
				vex.GetCrossSection() );
			vf.SetFill( true );
			GraphicProfile vSolid = 
				new GraphicProfile(
					new SectionGraphics( vf ),
					"Solid shaft face",
					6 );
			
			VerticalExtrusion vt = new VerticalExtrusion(
				vex.GetCrossSection() );
			vt.SetOpacity( true );
			GraphicProfile vSolidT = 
				new GraphicProfile(
					new SectionGraphics( vt ),
					"Translucent shaft face",
					7 );

			// Add subsection profiles here
			graphSet = sceneGraph.GetDefaults().GetSelection().GetSections();
			PolyGraphics sl = new PolyGraphics( cl, null );
			sl.Colour = ViewPanel.White;

			SectionGraphics fsg = new SectionGraphics( sl );
			fsg.SetColour( ViewPanel.White );
			GraphicProfile fSec = new GraphicProfile( fsg,
				"Selected", 8 );
			
			// Reuse an already existing boxed highlight profile if there is one.

			GraphicProfile pSec;
			// When a previous profile set already holds a profile at index 9, it is carried over,
			// so point-indicator settings applied through SetPointIndicator survive a rebuild.
			if( ViewPanel.GetProfileGraphics().Length > 9 )
			{
				// Slot 9 must keep the shape SectionGraphics wrapping PolyGraphics whose second
				// layer is a Bounds. Repaint and SetPointIndicator cast it that way.
				pSec = ViewPanel.GetProfileGraphics()[9];
			}
			else
			{
				PolyGraphics pg = new PolyGraphics( cl, vb1 );
				pg.Colour = ViewPanel.White;
				pSec = new GraphicProfile( 
					new SectionGraphics( pg ),
					"Selected w/ box",
					9 );
			}

			graphSet = sceneGraph.GetDefaults().GetSelection().GetObjects();

			Bounds bobj = new Bounds( 1.0 );
			bobj.Colour = ViewPanel.White;
			GraphicProfile pObj = new GraphicProfile(
				new ObjectGraphics( bobj), 
				"Selected w/ box",
				10 );

			// highlight selected intersection
			PolyGraphics rg = new PolyGraphics( cl, vb2 );
			rg.Colour = ViewPanel.White;
			
			GraphicProfile pIntersectionDefault = new GraphicProfile( new
				SectionGraphics( rg ),
				"Selected intersection default",
				11 );

			PolyGraphics ff = new PolyGraphics( cl, vb3 );
			ff.Colour = ViewPanel.White;
			GraphicProfile pIntersectionChanged=new GraphicProfile(
					new SectionGraphics( ff ),
					"Selected intersection changed",
					12);


			// Add end profiles here
			ViewPanel.SetProfileGraphics( new GraphicProfile[] {
					sec, areaPro, wire, solid, solidT, vWire, vSolid, vSolidT,
					fSec, pSec, pObj, pIntersectionDefault,
					pIntersectionChanged } );
															 
			// The default object collection receives the sample station below. AddObject and
			// AddObjects later copy or instance object 0 of this collection, so it must be the
			// first one added.
			graphSet = sceneGraph.GetDefaults().GetDefaults().GetObjects();

			// Add subsection profiles here
			Line line = new Line();
			line.Colour = Colour.Red.RGBa;
			MovingObject spot2 = new MovingObject( "Default location" );
			// The sample station is positioned 20.0 from the base before it is stored as the
			// template for new objects.
			handler.LoadSampleStation( spot2,
				ObjectPosition.POSITION_BASE, 20.0 ); 
			graphSet.Add( spot2 );
			// The next slots hold the templates of the other object positions, by number: a
			// background image is made from the one at ObjectPosition.Equal.
			for( ObjectPosition p = ObjectPosition.Movable; p <= ObjectPosition.Equal; p++ )
			{
				MovingObject template = new MovingObject( "Default " + p );
				template.Colour = line.Colour;
				handler.LoadSampleStation( template, p, 20.0 );
				graphSet.Add( template );
			}

			ObjectGraphics lg = new ObjectGraphics( line );
			GraphicProfile spot = new GraphicProfile( lg, 
				"Default location", 0 );
			// Add end profiles here
			ViewPanel.SetObjectGraphics( new GraphicProfile[] { 
				spot } );
			
			Bounds vb = new Bounds( 0.25 );
			vb.Colour = Colour.Red.RGBa;
			ObjectGraphics vg = new ObjectGraphics( vb );
			GraphicProfile vspot = new GraphicProfile( 
				vg, "Default vehicle", 0 );
			ViewPanel.SetVehicleGraphics( new GraphicProfile[] {vspot} );
		
		}
		
		/// <summary>Setup the GUI.</summary>
		/// <param name="gui">Hollow GUI to be filled.</param>
		private void InitGUI( DeveloperGUI gui)
		{
			// InitGUI must come after InitViewPanels, because it passes on ViewArea's listener.
			gui.SetManager(ViewArea.GetListener());
			// 3D setup is deferred to the GUI's Load event, because the view area control only
			// exists once the form has loaded.
			gui.Load += new System.EventHandler(Initialise3D);
			// The first ContentChanged fits the views to the initial model and updates the GUI
			// commands.
			ContentChanged();
		}

		/// <summary>
		/// Change section profile parameters
		/// </summary>
		/// <param name="settingToChange">
		/// Profile setting that is changed
		/// </param>
		public void SetDefaultSectionProfile(
			SectionProfileTypeEnum settingToChange, int value )
		{
			switch( settingToChange )
			{
				case SectionProfileTypeEnum.UnDevCenterLine:
					SceneGraph.SectionUndevelopedDesign.ProfileID = value;
					break;
				case SectionProfileTypeEnum.TimeLapsedSolidObject:
					SceneGraph.SectionDevelopedAnimation.ProfileID = value;
					break;
				case SectionProfileTypeEnum.TimeLapsedWireFrame:
					SceneGraph.SectionUndevelopedAnimation.ProfileID = value;
					break;
				case SectionProfileTypeEnum.TimeLapsedFloorArea:
					SceneGraph.SectionDevelopedDesign.ProfileID = value;
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Returns a reference to the GUI.
		/// </summary>
		/// <returns>The GUI used currently.</returns>
		public DeveloperGUI GetFrame()
		{
			return gui;
		}
		
		/// <summary>
		/// Returns a reference to the data set currently used.
		/// </summary>
		/// <returns>Theg SceneGraph currently used in the application or
		/// null if no data structure could be found.</returns>
		public SceneGraph GetScene()
		{
			return this.drawingModel;
		}
		
		/// <summary>
		/// Override method. This method is called when the system needs to
		/// do a complete close of some type other than an Exit. For instance,
		/// when the first file is opened or when 'open' is used. In that case,
		/// a close occurs automatically before opening a file a second time.
		/// In any case, override this method to get your own close actions.
		/// </summary>
		public void Close()
		{
			System.Console.WriteLine("DevManager.close(  )");
		}
		
		/// <summary>
		/// Method called when a control closes itself via its Close button.
		/// </summary>
		/// <param name="userInterfacePanel">The control that needs to be
		/// removed from GUI structures.</param>
		public void Closed(UserControl userInterfacePanel)
		{
			// Only these two controls are released here. The other child controls are released by
			// their own Close cases in SetDisplayMode.
			if (userInterfacePanel == this.itemPlacementGUI)
			{
				this.itemPlacementGUI = null;
			}
			else if (userInterfacePanel == VehiclePositionGUI)
			{
				VehiclePositionGUI = null;
			}
		}
		
		/// <summary>
		/// Override method. This method gets called when the system exits.
		/// </summary>
		public void Exit()
		{
			System.Console.WriteLine("DevManager.exit(  )");
			// This method is called when 'Exit' menu item is chosen
			// or the window 'X' close box is clicked
			System.Console.WriteLine("  ->  Application.Exit(  )");
			Application.Exit();
		}
	
		/// <summary>
		/// Marks the content changed and resets the views to 
		/// default positions to refit to content.
		/// </summary>
		public void ContentChanged()
		{
			// The scale has to be adjusted to the model before the fit-whole command runs, so the
			// fit uses the new extents.
			ViewArea.AdjustViewScale(this.drawingModel);
			TriggerEvent( CommandsAndStates.EDITUI_EDIT_FITWHOLE );
			gui.ShowCommands(drawingModel);
			RepaintAll();
		}
		
		/// <summary>Used to verify sections after altered settings.</summary>
		public void ReValidateAllSections()
		{
			// Invalidating first makes ValidateSections rebuild every section under the changed
			// settings rather than skipping ones already marked valid.
			this.drawingModel.InvalidateSections();
			this.drawingModel.ValidateSections();
			this.drawingModel.ValidateObjects();
		}
		
		/// <summary>
		/// Set the current viewpanel layout configuration to one of
		/// the presets.
		/// </summary>
		/// <param name="viewLayout">A preset view configuration.</param>
		public void SetViewCollection( ViewLayout viewLayout )
		{
			// Choosing a preset by hand switches auto-layout off, so
			// SetDisplayMode(DisplayLayoutMode) no longer overrides the user's choice.
			autoLayout = false;
			ViewArea.SetDisplayMode( viewLayout );
		}
		
		/// <summary>
		/// Set the current viewpanel layout configuration to one of
		/// the specified view layouts.
		/// </summary>
		/// <param name="viewLayout">A custom view configuration.</param>
		public void SetViewCollection( ViewCollection viewLayout )
		{
			// The new collection takes over the existing panels and listener before the old one is
			// closed, so no panel is created twice and event routing keeps working.
			viewLayout.SetViews( ViewArea.GetViews() );
			viewLayout.SetListener( ViewArea.GetListener() );
			ViewArea.Close();
			// The new collection is attached to the GUI's view area before it replaces ViewArea.
			viewLayout.SetViewArea( gui.GetViewArea() );
			ViewArea = viewLayout;
		}
		
		/// <summary>Disables auto-layout and show only plan projection.</summary>
		public void Set2DLayout()
		{
			Set2DLayout( Projection.ORTHO_PLAN );
		}

		/// <summary>Disables auto-layout and show only given projection.</summary>
		/// <param name="view">The view projection to show exclusively.</param>
		public void Set2DLayout(Projection view)
		{
			// In single-projection mode the maximise command is disabled and both maximise and
			// develop are hidden. Set3DLayout restores all three.
			ViewArea.SetDisplayMode(view, true);
			autoLayout = false;
			ViewArea.GetListener().Enable(
				CommandsAndStates.EDITUI_EDIT_MAXIMISE, false);
			gui.SetCommandVisible(CommandsAndStates.EDITUI_EDIT_MAXIMISE, 
				false);
			gui.SetCommandVisible(CommandsAndStates.EDITUI_EDIT_DEVELOP, 
				false);
		}
		
		/// <summary>Enables auto-layout and 4-panel 3D view.</summary>
		public void Set3DLayout()
		{
			ViewArea.SetDisplayMode( Projection.ORTHO_PLAN, false );
			autoLayout = true;
			ViewArea.GetListener().Enable(
				CommandsAndStates.EDITUI_EDIT_MAXIMISE, true);
			gui.SetCommandVisible(CommandsAndStates.EDITUI_EDIT_MAXIMISE, 
				true);
			gui.SetCommandVisible(CommandsAndStates.EDITUI_EDIT_DEVELOP, 
				true);
		}
		
		/// <summary>Toggle mode between simulation and animation.</summary>
		public void SetSimControl( bool simulationManager )
		{
			simHandler.ControlOverSimulation = simulationManager;
		}

		/// <summary>
		/// Sets the object to process keystrokes instead of the default KeyMap
		/// object.
		/// </summary>
		/// <remarks>
		/// You could use this if you want this module to respond to other
		/// keystrokes.
		/// </remarks>
		public void SetActiveKeys(CommandKeySet activeKeys )
		{
			((KeyListener)ViewArea.GetListener()).SetActiveKeys(activeKeys);
		}
		
		/// <summary>
		/// Implementation method from the SceneListener interface. This method
		/// tells the module if the drawing model has been modified in some
		/// way.
		/// </summary>
		/// <param name="action">The object containing info about the changes.
		/// </param>
		public void Notify(SceneEvent action)
		{
			// The model and its selection report through the same method. Only the sender
			// reference decides which GUI area is refreshed.
			if(action.Sender == this.drawingModel)
			{
				gui.NotifyModelEvents(action);
				gui.ShowSectionCommands(this.drawingModel);
			}
			else if(action.Sender == this.drawingModel.GetSelection())
			{
				gui.NotifySelectionEvents(action);
				gui.ShowSelectionCommands(this.drawingModel.GetSelection());
			}
		}

		/// <summary>
		/// Method called when the module asks you to repaint your data.
		/// </summary>
		public void Repaint()
		{
			// Repaint refreshes only the child controls that are currently open, so each block is
			// guarded by a null check on its field.
			if(sectionGUI != null)
			{
				ArrayList sec=drawingModel.GetSelection().GetSections();
				int count=sec.Count;
				sectionGUI.SetRoute(sec);
				SimList buffer=drawingModel.GetSelection().GetGraph();
				int points=buffer.Count;
				// With no point picked yet, the prompt asks for a start point. After that it asks
				// for more points.
				if(points==0)
				{
					sectionGUI.SetText("Select the first point of the new section.");
				}
				else
				{
					sectionGUI.SetText("Select additional"
						+  " points to delimit the new section.");
				}
			}
			if(startpointGUI != null)
			{
				SimList buffer = drawingModel.GetSelection().GetGraph();
				int points=buffer.Count;
				// Only a graph with at least two points sets the start point. The weight of the
				// last vertex is read as an integer id.
				if( points > 1)
				{
					int id=(int)((Vertex)buffer[points-1]).Weight;
					// A negative id drops the first buffered point before the id is passed on.
					if(id<0)
					{
						buffer.RemoveAt(0);
					}
					startpointGUI.TriggerSelect(id);
				}
			}
			if( graphicsGUI != null )
			{
				GraphicProfile[] pgraph=ViewPanel.GetProfileGraphics();
			    // Only the first Length - 6 profiles are offered in the combo boxes. With the
			    // thirteen profiles built in InitGraphics that is 7 names, ids 0 to 6. The
			    // trailing highlight profiles stay hidden.
			    int shownCount = pgraph.Length - 6;
					
				string[] names = new string[ shownCount ];
				 int i;
					
				for( i = 0; i < shownCount; i++ )
				{
					 names[i] = pgraph[i].name;
				}
						
				// Each slot keeps 0 when no profile matches its ProfileID, so the first entry is
				// then selected.
				int[] profileIndices = new int[ 4 ];
				for( i = 0; i < pgraph.Length; i++ )
				{
					if( pgraph[i].id == 
						SceneGraph.SectionUndevelopedDesign.ProfileID)
					{
						profileIndices[0] = i;
					}
					if( pgraph[i].id == 
						SceneGraph.SectionDevelopedAnimation.ProfileID)
					{
						profileIndices[1] = i;
					}
					if( pgraph[i].id == 
						SceneGraph.SectionUndevelopedAnimation.ProfileID)
					{
						profileIndices[2] = i;
					}
					if( pgraph[i].id == 
						SceneGraph.SectionDevelopedDesign.ProfileID)
					{
						profileIndices[3] = i;
					}
				}
				graphicsGUI.FillComboBoxes( names );
				graphicsGUI.SelectAll( profileIndices[0], profileIndices[1], profileIndices[2], profileIndices[3] );
			}
			if(layoutGUI != null)
			{
				// The layout page shows what ViewArea displays; four panels are a layout of
				// their own, not auto-layout's.
				layoutGUI.SetViewCollection(ViewArea.GetDisplayMode());
			}
			if(gridGUI != null)
			{
				gridGUI.ShowGrid( (Grid) ViewArea.ViewFeature(
					ViewFeatures.GRID));
			}
			if(objectGUI != null)
			{
				objectGUI.ShowPosition(drawingModel.GetSelection().GetGraph());
			}
			if(positionGUI != null)
			{
				positionGUI.ShowPosition(drawingModel.GetSelection().GetGraph());
			}
			if(attachGUI != null)
			{
				attachGUI.SetWarning(drawingModel.HasInvisibleParts);
				// Gap candidates are selected into the selection. Their vertices and sections are
				// then copied to the control, and the selection is cleared so they do not stay
				// highlighted as a user selection.
				handler.SelectAttachCandidates(attachGUI.GetDistance()
					, attachGUI.GetAttachMode());
				SceneGraph curr=drawingModel.GetSelection();
				attachGUI.SetDrawingGaps(curr.GetGraph());
				attachGUI.SetDrawingFragments(curr.GetSections());
				curr.Clear();
			}
			if(directionGUI != null)
			{
				directionGUI.ShowDirection((Direction) ViewArea.ViewFeature(
					ViewFeatures.WEATHER_VANE) );
			}
			if(pointGUI != null)
			{
				GraphicProfile[] pp = ViewPanel.GetProfileGraphics();
				// Index 9 is the boxed highlight profile set up in InitGraphics. The casts below
				// depend on that shape.
				SyvoLia.Baseclasses.Graphics layer2 = pp[ 9 ].graphics;
				SectionGraphics ff = (SectionGraphics) layer2;
				PolyGraphics dd = (PolyGraphics) ff.GetGraphics();
				pointGUI.ViewType = ((Bounds) dd.GetLayer2()).ViewType;
				pointGUI.SizeType = ((Bounds) dd.GetLayer2()).SizeType;
				pointGUI.PointSize = (int) ((Bounds) dd.GetLayer2()).Padding;
			}
			if(LayerGUI != null)
			{
				LayerGUI.UpdateInterface(this.drawingModel.GetLayers(),
					this.drawingModel.GetSelection().GetLayers());
			}
			if(VehiclePositionGUI != null)
			{
                VehiclePositionGUI.UpdateAngles();
			}

		}
		
		/// <summary>
		/// Method called when the module asks you to repaint a specific panel.
		/// </summary>
		/// <param name="panel">The view panel that needs to repaint.</param>
		public void Repaint(ViewPanel panel)
		{
			ViewArea.Repaint(panel);
		}
		
		/// <summary>Repaint all panels.</summary>
		public void RepaintAll()
		{
			ViewArea.RepaintAll();
		}
		
		/// <summary>
		/// Returns the layout of the GUI.
		/// </summary>
		/// <returns>The layout of the GUI.</returns>
		public DeveloperGUI.DisplayLayoutMode GetDisplayMode()
		{
			return this.mode;
		}
		
		/// <summary>
		/// Sets the layout of the GUI. This shouldn't alter any data, just
		/// presentation issues.
		/// </summary>
		public void SetDisplayMode( DeveloperGUI.DisplayLayoutMode mode )
		{
			switch( mode )
			{
				case DeveloperGUI.DisplayLayoutMode.Planner:
					// Planner and Designer change the panel layout only while auto-layout is on. A
					// layout picked by hand is kept.
					if(autoLayout)
					{
						SetViewCollection(ViewLayout.ONEPANEL);
					}
					// The object area is shown or hidden only when it is enabled, so a disabled
					// area stays hidden in both modes.
					if(gui.GetObjectArea().Enabled)
					{
						gui.GetObjectArea().Visible=false;
					}
					gui.GetCommandArea().Visible=false;
					this.mode = mode;
					RepaintAll();
					break;
				case DeveloperGUI.DisplayLayoutMode.Designer:
					if(autoLayout)
					{
						SetViewCollection(ViewLayout.TWOPANELS);
					}
					if(gui.GetObjectArea().Enabled)
					{
						gui.GetObjectArea().Visible=true;
					}
					gui.GetCommandArea().Visible=true;
					this.mode = mode;
					RepaintAll();
					break;
				case DeveloperGUI.DisplayLayoutMode.Fullscreen:
					// Fullscreen does not update this.mode, so GetDisplayMode keeps reporting the
					// previous layout.
					ToggleFullscreen();
					break;
			}
		}
	
		/// <summary>
		/// Sets the GUI to the desired display mode
		/// Display GUIs as appropriate, then request
		/// a repaint from module
		/// </summary>
		/// <param name="mode">
		/// Requested display mode
		///</param>
		public void SetDisplayMode (Display mode)
		{


			switch (mode)
			{
				/****************************************
				* Object controls
				***********/
				case Display.Property:
				{
					//is something selected?
					SceneGraph selection=drawingModel.GetSelection();
					// The checks run in priority order: installations, then sections, then images,
					// then block models. Only the first kind present is shown.
					if(selection.ContainsInstallations)
					{
						gui.ShowProperties(SceneEvent.EventSet.OBJECT, 
							selection.GetObjects());
					}
					else if(selection.ContainsSections)
					{
						gui.ShowProperties( SceneEvent.EventSet.SECTION, 
							selection.GetSections());
						// After section properties are shown, the handler's graphics are reset.
						handler.ResetGraphics();
					}
					else if(selection.ContainsSurroundings)
					{
						gui.ShowProperties( SceneEvent.EventSet.StaticImage, 
							selection.GetImages());
					}
					else if(selection.ContainsBlockModels)
					{
						ArrayList data=new ArrayList();
                        // Only the first selected block model is passed to the property view.
                        data.Add(selection.GetBlockModelAt(0));
						gui.ShowProperties(
							SceneEvent.EventSet.BlockModels, data);

					}
                }
					break;

				/****************************************
				* Section controls
				***********/
				case Display.OpenNewSection:
					if( sectionGUI == null )
					{
						sectionGUI = new SectionControl(ViewArea.GetListener());

								
						// The control is only created when none is open, so repeated requests
						// bring up no second window.
						Form frm = gui.CreateSubForm(sectionGUI,
							"New section", false, true);
						// The form's Closed event calls the control's own Close, and Activated
						// resumes it whenever the window regains focus.
						frm.Closed += new System.EventHandler( sectionGUI.Close ); 
						frm.Activated += new System.EventHandler( 
							sectionGUI.Resume );

					}
					break;
				case Display.CloseNewSection:
					if( sectionGUI != null )
					{
						Form frm = (Form)sectionGUI.Parent;
						// The field is cleared before frm.Close(). A repeated close request
						// arriving while the form closes then finds null and does nothing.
						sectionGUI = null;
						frm.Close();
					}
					break; 
				case Display.CloseInsertPoint:
					if(insertPointControl != null)
					{
						Form frm = (Form)insertPointControl.Parent;
						insertPointControl = null;
						frm.Close();
					}
					break;
				case Display.OpenAppendSection:
					if( sectionGUI == null )
					{
						sectionGUI = new SectionControl(ViewArea.GetListener());
						// Appending reuses SectionControl with a different prompt and title. It
						// shares the sectionGUI field with OpenNewSection, so only one of the two
						// can be open at a time.
						sectionGUI.SetText("Mark the section to expand.");
								
						Form frm = gui.CreateSubForm(sectionGUI,
							"Expand section", false, true);
						frm.Closed += new System.EventHandler( sectionGUI.Close ); 
						frm.Activated += new System.EventHandler( 
							sectionGUI.Resume );
					}
					break;
				case Display.OpenStartpoint:	
					if(startpointGUI == null)
					{
						startpointGUI=new StartpointControl(ViewArea.GetListener());
						SimList buffer = drawingModel.GetSelection().GetGraph();
						// The control is bounded by how many points are buffered in the selection
						// when it opens.
						startpointGUI.SetBoundary( buffer.Count );
						
						Form frm = gui.CreateSubForm(startpointGUI,
							"Section startpoint", false, true);
						frm.Closed += new System.EventHandler( startpointGUI.Close ); 
						frm.Activated += new System.EventHandler( 
							startpointGUI.Resume );
					}
					break;
				case Display.CloseStartpoint:
					if(startpointGUI != null)
					{
						gui.ShowCommands(drawingModel);
						Form frm = (Form)startpointGUI.Parent;
						startpointGUI = null;
						frm.Close();
					}
					break;
				case Display.OpenSectionGraphics:
					if( graphicsGUI == null )
					{
						graphicsGUI = new SectionGraphicsControl();
						graphicsGUI.Init(ViewArea.GetListener(),
							"3D section properties", this);

						Form frm = gui.CreateSubForm(graphicsGUI,
							graphicsGUI.GetText(), false, false);
						frm.Closed += new System.EventHandler( graphicsGUI.Close ); 
						// Opening the standalone section-graphics window calls PopMark.
						// CloseSectionGraphics calls PushMark, so the two calls come in pairs.
						gui.PopMark();
					}
					break;
				case Display.CloseSectionGraphics:
					if( graphicsGUI != null )
					{
						Form frm = (Form)graphicsGUI.Parent;
						graphicsGUI = null;
						frm.Close();
						gui.PushMark();
					}
					break; 

				/****************************************
				* View Controls
				***********/
				case Display.ContentChanged:
					ContentChanged();
					break;
				case Display.LayoutChanged:
					if(layoutGUI != null)
					{
						switch( layoutGUI.GetViewCollection() )
						{
							case ViewLayout.ONEPANEL:
								SetViewCollection(ViewLayout.ONEPANEL);
								// The layout is set first and autoLayout cleared afterwards.
								// SetViewCollection(ViewLayout) clears it as well.
								autoLayout = false;
								break;
							case ViewLayout.TWOPANELS:
								SetViewCollection(ViewLayout.TWOPANELS);
								autoLayout = false;
								break;
							case ViewLayout.FOURPANELS:
								SetViewCollection(ViewLayout.FOURPANELS);
								break;
							default:
								// Any other choice turns auto-layout back on and reapplies the
								// current display mode, which picks the panel layout again.
								autoLayout = true;
								SetDisplayMode(this.mode);
								System.Console.WriteLine(
									"Unable to change layout, nothing "
									+ "selected.");
								break;
						}
					}
					break;
				case Display.OpenViewLayout:
					if( layoutGUI == null )
					{
						layoutGUI = new ViewLayoutControl();
						layoutGUI.Init(ViewArea.GetListener(),
							"3D layout properties", this);

						Form frm = gui.CreateSubForm(layoutGUI,
							layoutGUI.GetText(), false, false);
						frm.Closed += new System.EventHandler( layoutGUI.Close ); 
					}
					break;
				case Display.CloseViewLayout:
					if( layoutGUI != null )
					{
						Form frm = (Form)layoutGUI.Parent;
						layoutGUI = null;
						frm.Close();
					}
					break;
				case Display.OpenGrid:
					if( gridGUI == null )
					{
						gridGUI = new GridControl();
						gridGUI.Init(ViewArea.GetListener(),
							"3D grid properties", this);

						Form frm = gui.CreateSubForm(gridGUI,
							gridGUI.GetText(), false, false);
						frm.Closed += new System.EventHandler( gridGUI.Close ); 
					}
					break;
				case Display.CloseGrid:
					if( gridGUI != null )
					{
						Form frm = (Form)gridGUI.Parent;
						gridGUI = null;
						frm.Close();
					}
					break;
				case Display.WhiteBackground:
					ViewArea.SetBackground(Color.White);
					// ViewFeatureSet[6] is the selected-heading indicator. It is switched to the
					// opposite colour of the background so it stays visible.
					Direction bb = (Direction) 
						ViewArea.ViewFeatureSet[ 6 ];
					bb.SetColour( ViewPanel.Black );
					break;
				case Display.BlackBackground:
					ViewArea.SetBackground(Color.Black );
					bb = (Direction) ViewArea.ViewFeatureSet[ 6 ];
					bb.SetColour( ViewPanel.White );
					break;
				case Display.OpenViewProperties:
					if( settingsGUI == null )
					{
						settingsGUI = new SettingsMultiControl();
						// The tabbed properties window uses its own listener, built with the
						// multi-tabs key map, instead of the shared view listener.
						ActionListener al = GetListener(
							CommandsAndStates.KEYMAP_MULTI_TABS );
						settingsGUI.Init( al, "3D view properties", this);

						// These tab controls are stored in the same fields the standalone dialogs
						// use, so Repaint refreshes them while the properties window is open.
						graphicsGUI = new SectionGraphicsControl();
						graphicsGUI.Init(ViewArea.GetListener(),
							"Section profiles", this);
						settingsGUI.AddControl( graphicsGUI );
						
						layoutGUI = new ViewLayoutControl();
						layoutGUI.Init(ViewArea.GetListener(),
							"View layout", this);
						settingsGUI.AddControl( layoutGUI );
						
						gridGUI = new GridControl();
						gridGUI.Init(ViewArea.GetListener(),
							"Background grid", this);
						settingsGUI.AddControl( gridGUI );
						
						// The direction tab appears only when development is enabled, so
						// directionGUI may stay null.
						if(gui.EnableDevelopment)
						{
							directionGUI = new DirectionControl();
							directionGUI.Init(ViewArea.GetListener(),
								"Direction indicator", this);
							settingsGUI.AddControl( directionGUI );
						}

						pointGUI = new PointControl();
						pointGUI.Init(ViewArea.GetListener(),
							"Point properties", this);
						settingsGUI.AddControl( pointGUI );
						
						if( AdvancedFeatures.EnableTexturedSurfaces )
						{
							textureGUI = new TextureControl();
							textureGUI.Init(ViewArea.GetListener(),
								"Textures", this);
							settingsGUI.AddControl( textureGUI );
						}
						
						hwGUI = new HWControl();
						hwGUI.Init( ViewArea.GetListener(),
							"Video card", this);
						settingsGUI.AddControl( hwGUI );

						if(AdvancedFeatures.EnableTestMode)
						{
							appGUI = new AppearanceControl();
							appGUI.Init( ViewArea.GetListener(),
								"Appearance", this);
							settingsGUI.AddControl( appGUI );
						}

						if(AdvancedFeatures.EnableTestMode)
						{
							LightingControl lightingControl = 
								new LightingControl();
							lightingControl.Init(ViewArea.GetListener(), 
								"Lighting", this);
							settingsGUI.AddControl(lightingControl);
						}

						// The first added tab, section profiles, is selected on opening.
						settingsGUI.SelectControl( 0 );
						Form frm = gui.CreateSubForm(settingsGUI,
							settingsGUI.GetText(), false, false);
						frm.Closed += new System.EventHandler( 
							settingsGUI.Close ); 
					}
					break;
				case Display.CloseViewProperties:
					if( settingsGUI != null )
					{
						Form frm = (Form)settingsGUI.Parent;
						settingsGUI = null;
						// Every field that may have been filled by OpenViewProperties is cleared
						// together with the window, so Repaint does not update controls on a
						// closed form.
						graphicsGUI = null;
						layoutGUI = null;
						gridGUI = null;
						directionGUI = null;
						pointGUI = null;
						objectGUI = null;
						textureGUI = null;
						hwGUI = null;
						appGUI = null;
						frm.Close();
					}
					break; 
				
				/****************************************
				* Location controls
				***********/
				case Display.NewStation:
				{
					// A new ObjectControl is created on every request, replacing any earlier
					// reference.
					objectGUI = new ObjectControl();
                    SceneGraph all_installations=this.drawingModel.GetDefaults();
                    for(int index=0;index<all_installations.ObjectCount;index++)
                    {
                        // Every default object is offered in the new-object dialog.
                        objectGUI.AddObject((LocationData)(object)all_installations.GetObject(index));
                    }
					objectGUI.Init(ViewArea.GetListener(),
						"New object", this);
					Form frm = gui.CreateSubForm(objectGUI,
						objectGUI.GetText(), false, false);
					objectGUI.BackColor = SystemColors.Control;
					frm.MinimizeBox = false;
					frm.MaximizeBox = false;
					frm.Closed += new System.EventHandler( objectGUI.Close );
				}
					break;
				case Display.OpenPosition:	
					if(positionGUI == null)
					{
						positionGUI = new PositionControl();
						positionGUI.Init(ViewArea.GetListener(),
							"Drawing lines", this);

						Form frm = gui.CreateSubForm(positionGUI,
							positionGUI.GetText(), false, false);
						frm.Closed += new System.EventHandler( positionGUI.Close ); 
						frm.Activated += new System.EventHandler( 
							positionGUI.Resume );
					}
					break;
				case Display.ClosePosition:
					if(positionGUI != null)
					{
						gui.ShowCommands(drawingModel);
						Form frm = (Form) positionGUI.Parent;
						positionGUI = null;
						frm.Close();
					}
					break;
				case Display.PositionChanged:
					if(positionGUI != null)
					{
						// Adding a point is enabled only while no point is selected.
						positionGUI.EnableAddPoint( 
							drawingModel.GetSelection().GetGraph().Count == 0);
					}
					break;
				case Display.ActionDenied:
				{
					string msg="This modification is only allowed in one "
						+ "of the fixed views, for instance the Top or Front view.";
					string caption="Action denied";
					MessageBoxButtons buttons=MessageBoxButtons.OK;
					bool result=MessageBox.Show(gui,msg, caption, 
						buttons,MessageBoxIcon.Exclamation,
						MessageBoxDefaultButton.Button1)==DialogResult.OK;
				}
					break;
				/****************************************
				* Edit controls
				***********/
				case Display.VerifyDelete:
				{
					SceneGraph selection=drawingModel.GetSelection();
					// Surroundings and block models are tested separately, so a selection holding
					// only those still reaches the confirmation.
					if(!selection.IsEmpty()||selection.ContainsSurroundings ||
						selection.ContainsBlockModels)
					{
						string msg=null;
						int count=selection.SectionCount;
						int objcount=selection.ObjectCount;
						int imagecount=selection.GetImages().Count;
						int bmcount=selection.BlockModelCount;
						// A combined count above one gets a general message. A single item is
						// named.
						if((count+objcount+imagecount+bmcount)>1)
						{
							msg="The selected sections"
								+ " and/or locations will be removed "
								+ "permanently.";
						}
						else if(count>0)
						{
							msg="The section \""
								+ selection.GetSection(0).Name
								+ "\""
								+ " will be removed permanently.";
						}
						else if(objcount>0)
						{
							msg=selection.GetObject(0).Name
								+ " will be removed permanently.";
						}
						else if(imagecount>0)
						{
							msg=selection.GetImageAt(0).Name
								+ " will be removed permanently.";
						}
						else if(bmcount>0)
						{
							msg=selection.GetBlockModelAt(0).Name
								+ " will be removed permanently.";
						}
						else
						{
							msg="Any selected items will be"
								+ " removed permanently.";
						}
						string caption="Confirm delete";
						MessageBoxButtons buttons=MessageBoxButtons.OKCancel;
						// The default button is Cancel, so pressing Enter does not delete. The
						// result is passed to the delete command whether confirmed or not.
						bool result=MessageBox.Show(gui,msg, caption, 
							buttons,MessageBoxIcon.Exclamation,
							MessageBoxDefaultButton.Button2)==DialogResult.OK;
						ViewArea.GetListener().ActionPerformed(
							CommandsAndStates.EDITUI_EDIT_DELETE, result);
					}
				}
					break;
				case Display.OpenAttach:
					if(attachGUI == null)
					{
						attachGUI = new AttachControl();
						// The attach dialog starts from the current horizontal coordinate
						// tolerance.
						attachGUI.Init(ViewArea.GetListener(),
							Coordinate.Tolerance);

						Form frm = gui.CreateSubForm(attachGUI,
							"Gaps in the drawing", 
							false, true);
						// Closing the window acts like the dialog's Cancel button.
						frm.Closed += new System.EventHandler(
							attachGUI.buttonCancel_Click);
						frm.Activated += new System.EventHandler( 
							attachGUI.Resume );
						// The minimum size keeps all attach controls visible when the window is
						// resized.
						frm.MinimumSize = new Size(310, 414);
						
					}
					break; 
				case Display.AttachChanged:
					// AttachChanged reads attachGUI without a null check, so it has to come while
					// the attach dialog is open.
					handler.SelectDrawingGaps(attachGUI.GetDrawingGaps());
					attachGUI.SetDrawingFragments(
						drawingModel.GetSelection().GetSections());
					// The sections are cleared after being handed to the control, so they do not
					// remain as a user selection.
					drawingModel.GetSelection().GetSections().Clear();
					break;
				case Display.CloseAttach:
					if(attachGUI != null) 
					{
						Form frm = (Form)attachGUI.Parent;
						attachGUI = null;
						frm.Close();
					}
					break;
				case Display.MoveObject:
				{
					SceneGraph selection=drawingModel.GetSelection();
					// Installations take priority over sections, and sections over surroundings
					// and block models. Only one move command is triggered.
					if(selection.ContainsInstallations)
					{
						TriggerEvent(CommandsAndStates.EDITUI_EDIT_MOVE);
					}
					else if(selection.ContainsSections)
					{
						TriggerEvent(CommandsAndStates.CH_EDIT_MOVE_SEC_SEGMENT);
					}
					else if(selection.ContainsSurroundings || 
						selection.ContainsBlockModels)
					{
						TriggerEvent(CommandsAndStates.CH_EDIT_MOVE_SURROUNDING);
					}
				}
					break;
				case Display.OpenDrawingTools:
					if( settingsGUI == null )
					{
						settingsGUI = new SettingsMultiControl();
						// The drawing-tools window uses the multi-tools key map. It shares
						// settingsGUI with the properties window, so only one of the two can be
						// open at a time.
						ActionListener al = GetListener( 
							CommandsAndStates.KEYMAP_MULTI_TOOLS );
						settingsGUI.Init( al, "Drawing tools", this);

						layoutGUI = new ViewLayoutControl();
						layoutGUI.Init(ViewArea.GetListener(),
							"View layout", this);
						settingsGUI.AddControl( layoutGUI );
						
						graphicsGUI = new SectionGraphicsControl();
						graphicsGUI.Init(ViewArea.GetListener(),
							"Section profiles", this);
						settingsGUI.AddControl( graphicsGUI );
						
						gridGUI = new GridControl();
						gridGUI.Init(ViewArea.GetListener(),
							"Background grid", this);
						settingsGUI.AddControl( gridGUI );
						
						directionGUI = new DirectionControl();
						directionGUI.Init(ViewArea.GetListener(),
							"Direction indicator", this);
						settingsGUI.AddControl( directionGUI );

						settingsGUI.SelectControl( 0 );
						Form frm = gui.CreateSubForm(settingsGUI,
							settingsGUI.GetText(), false, false);
						frm.Closed += new System.EventHandler( 
							settingsGUI.Close ); 
					}
					break;
				case Display.CloseDrawingTools:
					if( settingsGUI != null )
					{
						Form frm = (Form)settingsGUI.Parent;
						// Only the fields this window filled are cleared.
						settingsGUI = null;
						layoutGUI = null;
						graphicsGUI = null;
						gridGUI = null;
						directionGUI = null;
						frm.Close();
					}
					break; 
				case Display.SaveFile:
				{
					SaveFileDialog saveDialog=new SaveFileDialog();
					saveDialog.Filter="AutoCAD (*.dxf)|*.dxf";

					// Write failures of any kind are caught and reported in a warning box. Nothing
					// is thrown to the caller.
					if(saveDialog.ShowDialog()==DialogResult.OK)
					{
						try
						{
							handler.SaveFile(saveDialog.FileName);
						}
						catch(System.Exception ex)
						{
							string caption=Path.GetFileName(
								saveDialog.FileName);
							string errore="The file cannot be written.";
							System.Console.WriteLine(errore);
							System.Console.WriteLine("(" + 
								ex.Message + ")");
							string title = caption;
							MessageBoxButtons errorbuttons=
								MessageBoxButtons.OK;
							bool result=MessageBox.Show(gui,errore,title,
								errorbuttons,MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button1)==
								DialogResult.OK;
						}
					}
					break;
				}
				/****************************************
				* Codes for Object file management
				***********/
				case Display.InsertPoint:
					// A new insert-point control is created on every request. CloseInsertPoint
					// closes only the most recent one.
					insertPointControl = new InsertPointControl(
						ViewArea.GetListener());
					Form insertpointFrm = gui.CreateSubForm(
						insertPointControl, insertPointControl.GetText(), 
						false, false);
					insertPointControl.BackColor = SystemColors.Control;
					insertpointFrm.MinimizeBox = false;
					insertpointFrm.MaximizeBox = false;
					insertpointFrm.Closed += new System.EventHandler( 
						insertPointControl.Close );
					insertpointFrm.Activated += new System.EventHandler(
						insertPointControl.Resume );

					break;
				case Display.OpenTextureFile:
				{
					OpenFileDialog openDialog=new OpenFileDialog();
					openDialog.Filter="Bitmap Texture (*.bmp)|*.bmp";

					if(openDialog.ShowDialog()==DialogResult.OK)
					{
						try
						{
							// An IOException means the file could not be read. Any other exception
							// is treated as an invalid format and sets LoadRequired.
							OpenTKTexture.LoadTexture(openDialog.FileName);
							// The texture path is stored only after LoadTexture succeeds.
							NeHeTexture.TexFile = openDialog.FileName;
							if(textureGUI != null)
							{
								textureGUI.CurrentTextureFile = 
									openDialog.FileName;
							}
						}
						catch(IOException ex)
						{
							string errore="The file cannot be read.";
							System.Console.WriteLine(errore);
							System.Console.WriteLine("(" + ex.Message + ")");
							string title = "Bitmap Texture";
							MessageBoxButtons errorbuttons=
								MessageBoxButtons.OK;
							bool result=MessageBox.Show(gui,errore,title,
								errorbuttons,MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button1)==
								DialogResult.OK;
						}
						catch(System.Exception ex)
						{
							NeHeTexture.LoadRequired = true;
							string errore="The texture format is not valid.";
							System.Console.WriteLine(errore);
							System.Console.WriteLine("(" + ex.Message + ")");
							string title = "Bitmap Texture";
							MessageBoxButtons errorbuttons=
								MessageBoxButtons.OK;
							bool result=MessageBox.Show(gui,errore,title,
								errorbuttons,MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button1)==
								DialogResult.OK;
						}
					}
					break;
				}

				case Display.ZoomAll:
					// Zooming comes before the scale adjustment, so the scale is computed for the
					// zoomed-out views.
					ViewArea.ZoomAll();
					ViewArea.AdjustViewScale(drawingModel);
					break;

				case Display.ItemPlacement: //Item Placement Graphical User Interface

					SimList selGraph=drawingModel.GetSelection().GetGraph();
                    
					// Item placement needs at least one selected vertex. The first vertex becomes
					// the placement point.
					if(selGraph.Count>0)
					{
						// An open placement control is reused and only its point is updated.
						// Closed() clears the field when the window closes.
						if(itemPlacementGUI==null)
						{
							itemPlacementGUI=new ItemPlacementControl(
								this, handler);
							Form frm = gui.
								CreateSubForm(itemPlacementGUI,
								"Item placement control", 
								false, false);
							frm.Closed += new System.EventHandler( 
								itemPlacementGUI.Closed );
						}
						itemPlacementGUI.SetPoint( 
							(Vertex)selGraph[ 0 ] );
					}
					break;
				case Display.OpenObjectFile:
				case Display.CloseObjectFile :
				case Display.OpenObject:
				case Display.CloseObject:
				case Display.TestingNewFunctionality:
					break;
				default:
					break;
			}

		}

		/// <summary>
		/// Method called when you want to show a pupup menu.
		/// </summary>
		/// <param name="panel">The ViewPanel that the popup menu relates to.
		/// </param>
		/// <param name="mousePos">The position of the mouse when the
		/// popu menu was opened.</param>
		/// <param name="nType">Determines the popup menu tye</param>
		public void ShowPopupMenu(ViewPanel panel, Point mousePos,int nType) 
		{
			SceneGraph selection=drawingModel.GetSelection();

			// An empty selection can still hold loose points or images, so those cases are checked
			// before the plain empty-space menu.
			if(selection.IsEmpty())
			{
                if(selection.GetGraph().Count>0)
                {
					// A menu type of 5 lists the selected vertices as intersections. Any other
					// type shows the element menu, with a flag for exactly two points.
					if(nType==5)
					{
						List<Guid> list=new List<Guid>();
						for(int index=0;index<selection.GetGraph().Count;index++)
						{
							list.Add(((Vertex)selection.GetGraph()[index]).ID);
						}
						gui.PopupIntersections(panel,mousePos,list);
					}
					else
					{
						gui.PopupElements(panel, mousePos,selection.Points.Count==2);
					}
                    

				}
				else if(selection.ContainsSurroundings)
				{
					gui.PopupImages(panel, mousePos);
				}
				else
				{
					gui.PopupNothing(panel, mousePos);
				}
				// The return keeps the object and section menus below from being evaluated for an
				// empty selection.
				return;
			}

			int objcount=selection.ObjectCount;
			if(objcount>0)
			{
				MovingObject o=selection.GetObject(0);
				string msg=("Open property menu for object " + o.Name);
				// Visible is true only when every selected object is visible.
				bool visible=o.Visible;
				if(objcount>1)
				{
					msg+=", ...";
					for(int i=1;i<objcount;i++)
					{
						o=selection.GetObject(i);
						visible=visible&&o.Visible;
					}
				}
				// When both objects and sections are selected, the station popup and then the
				// section popup are both shown.
				gui.PopupStation(panel, mousePos, visible);
			}
			int count=selection.SectionCount;
			if(count>0)
			{
				Section sec=selection.GetSection(0);
				string msg=("Open property menu for section " + sec.Name);
				// which is true only if every selected section belongs to the main model's section
				// list.
				bool which=drawingModel.GetSections().Contains(sec);
				bool isdev=sec is DevelopmentSection;
				bool isdir=false;
				bool isundir = false;
				bool virt = false;
				if(isdev)
				{
					DevelopmentSection dsec=(DevelopmentSection) sec;
					isdir=dsec.IsDirected();
					// isundir holds only while every development section is undirected. isdir
					// holds only while all are directed.
					isundir=!isdir;
					virt = which;
				}
				bool visible=sec.Visible;
				if(count>1)
				{
					msg+=", ...";
					for(int i=1;i<count;i++)
					{
						sec=selection.GetSection(i);
						which=which&&drawingModel.GetSections().Contains(sec);
						isdev=isdev&&(sec is DevelopmentSection);
						if(isdev)
						{
							DevelopmentSection dsec=(DevelopmentSection) sec;
							isdir=isdir&&dsec.IsDirected();
							isundir=isundir&&!dsec.IsDirected();
							// Once virt is true it follows which; once false it stays false.
							virt = virt ? which : virt;
						}
						visible=visible&&sec.Visible;
					}
				}
				bool real = which;
				// A menu type of 2 is passed to the section popup as its last flag.
				gui.PopupSection(panel, mousePos, isdev, isdir, isundir, virt, 
				                 real, visible, nType == 2);
			}
		}

		/// <summary>
		/// Methof called when the Stations are combined
		/// </summary>
		/// <param name="objects">
		/// An ArrayList that contains all the Stations
		/// that are to be added to the drawing
		/// </param>
		/// <remarks>
		/// Added objects must be validated after the complete drawing is 
		/// finished or after some GUI override. Otherwise they wont appear
		/// </remarks>
		public void AddObjects(List<MovingObject> objects) 
		{
			SceneGraph selection=drawingModel.GetDefaults();
			// The colour table is read once, the first time an object carries source data, and
			// then shared by the rest of the batch.
			List<int[]> coltable=null;
			for(int index=0,count=objects.Count;index<count;index++)
			{
				MovingObject dest=objects[index];
				try
				{
					if(dest.Source!=null)
					{
						if(coltable==null)
						{
							coltable=Colour.ReadColourTable();
						}
						MemoryStream stream=new MemoryStream(dest.Source);
						handler.OpenStation(dest,new StreamReader(stream),coltable);
						stream.Close();
						// Source is cleared after parsing, so the same object passed again is not
						// parsed a second time.
						dest.Source=null;

						// Objects parsed from source are normalised with parameters 7 and true.
						// AddObject uses 2 and false for files.
						ViewPanel.NormaliseGraph(dest.GetGraph(),7,true);
					}
					// Object 0 of the default objects, the sample station from InitGraphics,
					// provides the geometry for objects that bring none.
					MovingObject curr=drawingModel.GetDefaults().GetDefaults().GetObject(0);
					if(dest.GetGraph()==null)
					{
						curr.ResetBeforeSave();
						// The default graph is cloned with its data, so the new object does not
						// share vertices with the template.
						GraphList prev=curr.GetGraph().CloneWithData();
						dest.SetGraph(prev);
					}
					selection.AddObject(dest);
					gui.AddObject(dest.Name);
				}
				catch(IOException ex)
				{
					// A read failure skips only this object. The rest of the list is still added.
					string errore="The definition for " + dest.Name
						+ " cannot be read.";
					System.Console.WriteLine(errore);
					System.Console.WriteLine("(" + ex.Message + ")");
					string title = dest.Name;
					MessageBoxButtons errorbuttons=MessageBoxButtons.OK;
					bool result=MessageBox.Show(gui,errore,title,
						errorbuttons,MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1)==DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// Methof called when the one Station is added
		/// </summary>
		/// <param name="path">
		/// The path to the file containing the
		/// Station's coordinates
		/// </param>
		/// <param name="desc">
		/// The name of the opejct
		/// </param>
		/// <remarks>
		/// Added objects must be validated after the complete drawing is 
		/// finished or after some GUI override. Otherwise they wont appear
		/// </remarks>
		public void AddObject(string path,string desc) 
		{
			SceneGraph buffer=drawingModel.GetDefaults();

			MovingObject defstn=
				buffer.GetDefaults().GetObject(0);
			// The new object is an instance of the default station and takes its description as
			// its name.
			MovingObject spot=(MovingObject)defstn.InstanceOf();
			spot.Name=desc;
			try
			{
				List<int[]> coltable=Colour.ReadColourTable();
				handler.OpenStation(spot,new StreamReader(path),coltable);
				ViewPanel.NormaliseGraph(spot.GetGraph(),2,false);
				buffer.AddObject(spot);
				gui.AddObject(desc);
			}
			catch(IOException ex)
			{
				string errore="The file \"" + path
					+ "\" cannot be read.";
				System.Console.WriteLine(errore);
				System.Console.WriteLine("(" + ex.Message + ")");
				string title = desc;
				MessageBoxButtons errorbuttons=MessageBoxButtons.OK;
				bool result=MessageBox.Show(gui,errore,title,
					errorbuttons,MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1)==DialogResult.OK;
			}
		}
		
		/// <summary>
		/// Method called when a Section is added.
		/// </summary>
		/// <param name="startCoord">The start coordinate.</param>
		/// <param name="endCoord">The end coordinate.</param>
		/// <returns>The newly added section.</returns>
		public Section AddSection(double[] startCoord,double[] endCoord) 
		{
			handler.NewSection(startCoord,endCoord);
			ContentChanged();
			// The new section is taken to be the last one in the model after NewSection. Any other
			// ordering would return the wrong section.
			Section sec=drawingModel.GetSection(drawingModel.SectionCount-1);
			return sec;
		}
		
		/// <summary>
		/// Extends a section between the given coordinates.
		/// </summary>
		public void ExtendSection(Section sec,double[] startCoord,
			double[] endCoord) 
		{
			handler.ExtendSection(sec,startCoord,endCoord);
			ContentChanged();
		}
		
		/// <summary>
		/// Method called when a section is removed.
		/// </summary>
		/// <param name="section">The section to remove.</param> 
		public void RemoveSection(Section section) 
		{
			// The removal is followed by a full content change, which refits the views.
			// RemoveSections below only repaints.
			handler.RemoveSection(section,true);
			ContentChanged();
		}

		/// <summary>
		/// Method called when Sections are removed.
		/// </summary>
		/// <param name="sections">The Sections to remove.</param> 
		public void RemoveSections(ArrayList sections) 
		{
			handler.RemoveSections(sections,true);
			RepaintAll();
		}
		
		/// <summary>
		/// Method called when a location is removed.
		/// </summary>
		/// <param name="station">The location to remove.
		/// </param>
		public void RemoveObject(MovingObject station) 
		{
			handler.RemoveStation(station,true);
		}
		
		/// <summary>
		/// Method called when Animation data is needed.
		/// </summary>
		public SimOperator GetAnimation()
		{
			return simHandler;
		}
		
		/// <summary>
		/// Override method. This method gets called when a section is
		/// selected in the GUI and the GUI wants to inform the
		/// application about it. You should override this method to get
		/// your application reacting properly to the selection.
		/// </summary>
		/// <param name="section">A graph describing the selected
		/// section.</param>
		public void SetSection(Section section) 
		{
			Section undevelopedDesign = 
				SceneGraph.SectionUndevelopedDesign;
			// Only the first call fills the four shared section templates. They are clones of the
			// first section, so later edits to that section do not change them.
			if (undevelopedDesign == null)
			{
				SceneGraph.SectionUndevelopedDesign = section;
				SceneGraph.SectionDevelopedDesign=(Section) section.Clone();
				SceneGraph.SectionDevelopedAnimation=(Section) section.Clone();
				SceneGraph.SectionUndevelopedAnimation=(Section) section.Clone();

				// The stored profile IDs are applied to the new templates, and the section takes
				// the design profile.
				ReadSettingsForSectionAppearance();
			
				section.ProfileID = 
					SceneGraph.SectionUndevelopedDesign.ProfileID;
			}

			handler.SetDefaultSection(section);
			if(section is DevelopmentSection)
			{
				// undevelopedDesign holds the template as it was before this call, so on the very
				// first call it is null.
				devHandler.UpdateDefaultSection(undevelopedDesign);
			}
		}
		
		/// <summary>
		/// Override method. This method gets called if the GUI imports new
		///  data from a file and wants to inform you about it.
		/// </summary>
		/// <param name="path">The path to the newly imported file.</param>
		/// <param name="progressStatus">Progress reporter.</param>
		public void SetGraph(string path, ProgressClass progressStatus) 
		{
			SetGraph(path, 1.0F, progressStatus);
		}
		
		/// <summary>
		/// Version of SetGraph with scaling.
		/// </summary>
		/// <param name="path">The path to the newly imported file.</param>
		/// <param name="scale">
		/// The scale the imported drawingmodel should have.
		/// </param>
		/// <param name="progressStatus">Progress reporter.</param>
		/// <remarks> use 1.0 to retain original scale.
		/// </remarks>
		public void SetGraph(string path, float scale, ProgressClass progressStatus) 
		{
			try
			{
				List<int[]> newcols=Colour.ReadColourTable();
				// Only IOException is caught. Other failures from the import go to the caller.
				handler.OpenFile(path, scale, newcols, progressStatus);
		
				ContentChanged();
			}
			catch(IOException ex)
			{
				string errore="The file \"" + path
					+ "\" cannot be read.";
				System.Console.WriteLine(errore);
				System.Console.WriteLine("(" + ex.Message + ")");
				string title = Path.GetFileName(path);
				MessageBoxButtons errorbuttons=MessageBoxButtons.OK;
				bool result=MessageBox.Show(gui,errore,title,
					errorbuttons,MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1)==DialogResult.OK;
			}

		}

		private void SetGraph( string path, float scale, 
			ImportOption[] layers )
		{
			// An empty layer list imports nothing and leaves the content untouched.
			if ( layers.Length > 0 )
			{
				handler.EndOpenFile( new string[]{path}, scale, layers, false,
					true);
				ContentChanged();
			}
		}

		/// <summary>
		/// Replaces the current drawing model with the given one after
		/// repairing invalid elements and misaligned sections.
		/// </summary>
		/// <param name="graph">The new drawing model.</param>
		public void SetGraph(SceneGraph graph)
		{
			SimList wild=graph.GetGraph();

			// Invalid elements are collected first and removed afterwards, so the wild list is not
			// changed while it is being walked.
			GraphList badguys=new GraphList();
			int i=wild.Count;
			Graph element;
			for(int ii=0;ii<i;ii++)
			{
				element=wild[ii];
				if(!(element.IsValid))
				{
					badguys.Add(element);
				}
			}
			if(badguys.Count > 0)
			{
				System.Console.WriteLine(
					"Corrupt data in loaded graph"
					+ " elements.");
				System.Console.Write("\t");
				// A separate CommandHandler works on the incoming graph, because handler is still
				// bound to the current model.
				int badremoved=new CommandHandler(graph).RemoveGraphElements(
					badguys);
				logger.WarnFormat("Corrupt data in loaded graph elements. Removed {0} elements from drawing model.", badremoved);
			}

			// Repair segmented sections
			i=graph.SectionCount;
			for(int ii=0;ii<i;ii++)
			{
				SectionData active=(SectionData) graph.GetSection(ii);
				if(active.IsSegmented())
				{
					List<Section> sl=active.GetSegments();
					bool okGraph=true;
					for(int iii=0;iii<sl.Count;iii++)
					{
						Section s=sl[iii];
						if(!s.Align())
						{
							if(okGraph)
							{
								System.Console.WriteLine(
									"Corrupt data in segment '" + s.Name + "'.");
								logger.WarnFormat(
									"Corrupt data in segment '{0}'.", s.Name);
								// After the first misaligned segment the segments are rebuilt and
								// the index set to -1, so the loop starts over at segment 0.
								active.UpdateSegments();
								active.Invalidate();
								iii=-1;
								okGraph=false;
							}
							else
							{
								System.Console.WriteLine(
									"\tRecreating data in section '" 
									+ active.Name + "'... failed.");
								logger.WarnFormat(
									"Recreating data in section '{0}'... failed.", active.Name);
								// A second failure after rebuilding is logged as failed. okGraph
								// goes back to true, so no success is logged and the loop carries
								// on without another rebuild.
								okGraph=true;
							}
						}
					}
					if(!okGraph)
					{
						System.Console.WriteLine(
							"\tRecreating data in section '" 
							+ active.Name + "'... succeeded.");
						logger.InfoFormat(
							"Recreating data in section '{0}'... succeeded.", active.Name);
					}
				}
				else
				{
					active.Align();
				}
			}
			// A graph that has not been initialised gets its collections before defaults are
			// attached.
			if(!graph.Initialised())
			{
				graph.InitCollections();
			}
			// The current defaults, including the template station, are carried over into the
			// incoming graph.
			graph.SetDefaults(this.drawingModel.GetDefaults());
			
			// Setup models for updates
			((SceneManager) this.drawingModel).RemoveSceneListener( this );
			((SceneManager) this.drawingModel.GetSelection()).RemoveSceneListener(
				this );
			((SceneManager) graph).AddSceneListener( this );
			((SceneManager) graph.GetSelection()).AddSceneListener( this );

			handler.SetGraph(graph);
			devHandler.SetGraph(graph);
			simHandler.SetGraph(graph);
			ViewArea.SetGraph(graph);
			// drawingModel is replaced only after every handler and the view area point at the new
			// graph.
			this.drawingModel = graph;

			// Load defaults used when loading the model
			this.drawingModel.ValidateSections();
			this.drawingModel.ValidateObjects();
			
			ContentChanged();
		}
		
		/// <summary>
		/// Override method. Since you might want to allow the user greater
		/// flexibility in selecting a drawing tolerance (or not), this method
		/// is called when the drawing tolerance is adjusted using the GUI.
		/// </summary>
		/// <param name="horisontalTolerance">A value describing the new tolerance in the
		/// horisontal plane.</param>
		/// <param name="verticalTolerance">A value describing the new
		/// tolerance in the vertical axis.</param>
		public void SetTolerance(double horisontalTolerance,
			double verticalTolerance) 
		{
			// These are static values, so they apply to every coordinate in the process, not just
			// to this manager.
			Coordinate.Tolerance = horisontalTolerance;
			Coordinate.VerticalTolerance = verticalTolerance;
		}
		
		/// <summary>Receive status change notification</summary>
		public void ShowCommand( CommandsAndStates command )
		{
			gui.ShowCommand( command );
			string s = "";
			// No status text is built while the GUI refuses status messages. The command is still
			// forwarded above.
			if (DeveloperGUI.CanShowStatusMessage)
			{
				switch ( command )
				{
				case CommandsAndStates.EDITUI_EDIT_BREAK:
				{
					SimList graph=drawingModel.GetSelection().GetGraph();
					for(int i=0;i<graph.Count;i++)
					{
						if(graph[i] is Vertex)
						{
							Vertex v=(Vertex) graph[i];
							// Break reports only vertices that are intersections. Join reports
							// every selected vertex.
							if((v).IsIntersection())
							{
								s+="Point \""+v.Handle+"\" (ID: " + v.ID + "): {"
									+ v.Coord[0]
									+ ", " + v.Coord[1] + ", " 
									+ v.Coord[2] + "} ";
							}
						}
					}
					break;
				}
				case CommandsAndStates.EDITUI_EDIT_JOIN:
				{
					SimList graph=drawingModel.GetSelection().GetGraph();
					for(int i=0;i<graph.Count;i++)
					{
						if(graph[i] is Vertex)
						{
							Vertex v=(Vertex) graph[i];
							s+="Point \""+v.Handle+"\" (ID: " + v.ID + "): {"
								+ v.Coord[0] 
								+ "; " + v.Coord[1] + "; " + v.Coord[2] 
								+ "} ";
						}
					}
				}
					break;
				case CommandsAndStates.EDITUI_EDIT_FITWHOLE:
					SceneGraph selection=drawingModel.GetSelection();
					if(selection.ContainsSections)
					{
						s="ID: " + selection.GetSection(0).ID;
						for(int i=1;i<selection.SectionCount;i++)
						{
							s+=(", ID: " + selection.GetSection(i).ID);
						}
					}
					else if(selection.ContainsSurroundings)
					{
						ArrayList images=selection.GetImages();
						// Only the branch matching the first kind found in the selection is
						// reported. Every selected item of that kind is then listed.
						SceneElement current=(SceneElement)images[0];
						s=String.Format("{0} (ID: {1})",current.Name,current.ID);
						for(int j=1;j<images.Count;j++)
						{
							current=(SceneElement)images[j];
							s+=String.Format(", {0} (ID: {1})", 
								current.Name,current.ID);
						}
					}
					else if(selection.ContainsBlockModels)
					{
                        SceneElement current=selection.GetBlockModelAt(0);
						s=String.Format("{0} (ID: {1})",current.Name,current.ID);
						int length=selection.BlockModelCount;
						for(int j=1;j<length;j++)
						{
							current=selection.GetBlockModelAt(j);
							s+=String.Format(", {0} (ID: {1})", 
								current.Name,current.ID);
						}

					}
					else if(selection.ContainsInstallations)
					{
						ArrayList objects=selection.GetObjects();
						SceneElement current=(SceneElement)objects[0];
						Vertex coord=((MovingObject)current).GetSpace().GetPosition();
						s=String.Format("{0} (ID: {1}): {{{2}; {3}; {4}}}", 
                            current.Name, 
                            current.ID,
                            coord.Coord[0],
                            coord.Coord[1],
                            coord.Coord[2]);
						
                        int numobjs=objects.Count;
						for(int j=1;j<numobjs;j++)
						{
							current=(SceneElement)objects[j];
							coord=((MovingObject)current).GetSpace().GetPosition();
							s+=String.Format(", {0} (ID: {1}): {{{2}; {3}; {4}}}", 
								current.Name, 
								current.ID,
								coord.Coord[0],
								coord.Coord[1],
								coord.Coord[2]);
						}
					}
					else
					{
						// An empty string is still passed to ShowMessage, which blanks the status
						// line. Only commands not listed here leave the message alone.
						s="";
					}
                    
					break;
				case CommandsAndStates.CH_EDIT_SELECT_SECTIONS:
					selection=drawingModel.GetSelection();
					if(selection.ContainsSections)
					{
						s="ID: " + selection.GetSection(0).ID;
						for(int i=1;i<selection.SectionCount;i++)
							s+=", ID: " + selection.GetSection(i).ID;
					}
					else
					{
						s="";
					}

					break;
				default:
					s=null;break;

			}
			if(s != null)
			{
				DeveloperGUI.ShowMessage(s);
			}
			}
		}

		/// <summary>Snapshot objects state</summary>
		public System.IO.MemoryStream Save()
		{
			MemoryStream memoryStream=new MemoryStream();
            
			// The whole drawing model is serialized with BinaryFormatter, so every type it reaches
			// must be serializable.
			IFormatter formatter = new BinaryFormatter();
			formatter.Serialize(memoryStream, this.drawingModel);
			// A closed MemoryStream still gives its contents through ToArray, but seeking or
			// reading it throws.
			memoryStream.Close();
			return memoryStream;
		}
		
		/// <summary>Recover snapshot objects state</summary>
		public void Load(object data)
		{
			// data must be a SceneGraph. Any other type throws InvalidCastException here.
			SceneGraph graph =
				(SceneGraph)data;
			SetGraph( graph );
		}
		
		/// <summary>
		/// Override method. This method gets called if the GUI receives a
		/// command to load a default model from the Settings file.
		/// </summary>
		/// <param name="type">
		/// A enumeration token for what part of the defaults to load.
		/// </param>
		public void LoadModel(DrawingModel type)
		{
			ViewArea.GetListener().ActionPerformed( 
				CommandsAndStates.EDITUI_FILE_RESET,  (int)type);
		}

		/// <summary>
		/// Method called when the module asks you to run a specified command.
		/// </summary>
		/// <param name="command">An object containing info about the command
		/// to execute.</param>
		public void RunCommand(Instruction command) 
		{
			// The command argument is ignored. A snap is always completed on the first panel.
			handler.EndSnap(ViewArea.GetViews()[ 0 ]);
		}

		/// <summary>
		/// Method called when you want to modify the size of the point indicator
		/// </summary>
		/// <param name="pSize">
		/// A float representing the desired size of the point indicator
		/// </param>
		public void SetPointIndicator( float pSize, int pSizeType, 
			int pViewType )
		{
			GraphicProfile[] pp = ViewPanel.GetProfileGraphics();
			// Slot 9 is the boxed highlight profile. Its Bounds layer holds the size, the size
			// type and the view type of the point indicator.
			SyvoLia.Baseclasses.Graphics layer2 = pp[ 9 ].graphics;
			SectionGraphics ff = (SectionGraphics) layer2;
			PolyGraphics dd = (PolyGraphics) ff.GetGraphics();
			((Bounds) dd.GetLayer2()).Padding = pSize;
			((Bounds) dd.GetLayer2()).SizeType = pSizeType;
			((Bounds) dd.GetLayer2()).ViewType = pViewType;
		}

		/// <summary>
		/// Method called when a new application is being set up.
		/// </summary>
		public void LoadCameraSettings()
		{
		}

		/// <summary>
		/// Method called when an application closes down.
		/// </summary>
		public void SaveCameraSettings()
		{
		}

		/// <summary>
		/// Add an entry to the application's registry file
		/// </summary>
		public void SetRegistryValue( 
			Microsoft.Win32.RegistryKey registryKey, 
			string keyName, 
			object keyValue )
		{
			// Without a registry root nothing is written.
			if( this.RegistryRoot != null)
			{
				Microsoft.Win32.RegistryKey subKey = 
					registryKey.CreateSubKey( this.RegistryRoot );
				subKey.SetValue( keyName, keyValue );
			}
		}

		/// <summary>
		/// Places the location at even intervals along the section network,
		/// starting at the start point of the given section.
		/// </summary>
		public void CreateStationsAtEvenIntervals(
			DevelopmentSection sec,
			MovingObject loc,
			int meterInterval )
		{
			// The walk is breadth first from the section's start point. Each vertex's Weight holds
			// the distance covered since the last placed station.
			Vertex start = 
				sec.GetStartpoint();
			double excess = 0;
	
			double length = meterInterval;

			List<Vertex> v = new List<Vertex>();
			List<Vertex> t = new List<Vertex>();
			
			Vertex current = start;
			current.Open();
			current.Weight = 0;
			current.Predecessor = null;
			v.Add( current );
			t.Add( current );
			while( v.Count > 0)
			{
				current = v[0];
				v.RemoveAt(0);
				int count = current.Connections.Count;
				// A vertex with more than two connections is a junction. Its distance restarts at
				// 0, so counting begins again on every branch.
				if(count > 2)
				{
					current.Weight = 0;
				}
				for( int i = 0; i < count; i++)
				{
                    Edge edge = (Edge)current.Connections[i];
					if(!Route.InvisibleBlocked || edge.IsEnabled())
					{
						Vertex destination = 
							edge.Opposite(current);
						// Stepping back to the predecessor is skipped, so an edge is not walked
						// back the way it came.
						if( destination != current.Predecessor )
						{
							double newWeight = 
								edge.Length + current.Weight;

							// excess is how far along this edge the next station falls.
							excess = length - 
								current.Weight;						
							// With an interval of 50, a weight of 30 and an edge 80 long:
							// newWeight is 110, and stations go at 20 and 70 along the edge,
							// leaving a weight of 10 for the next vertex.
							while( newWeight > length )
							{

								loc.SetPosition( current,
									edge.Opposite(current), excess );
								handler.PositionStation( loc );
								drawingModel.AddObject( loc );
                                drawingModel.ValidateSections();
								handler.BeginBoundary();

								newWeight -= length;
								excess += meterInterval;

							}
							// Only vertices for which Open() returns true are queued, with their
							// remaining distance and predecessor.
							if( destination.Open())
							{
								destination.Weight = newWeight;
								destination.Predecessor = current;
								v.Add( destination );
								t.Add( destination );
							}
						}	
					}
				}	
			}
			for( int i = 0; i < t.Count; i++)
			{
				t[i].Close();
			}
		}

		/// <summary>
		/// Save current default graphical settings
		/// </summary>
		public void SaveDefaults()
		{
			ViewGraphics[] vf = ViewArea.ViewFeatureSet;
			// The check only runs when the set has at least seven entries. Index 3 is then the
			// heading indicator.
			if( vf.Length >= 7 )
			{
				DirVisible = vf[ 3 ].IsVisible();
			}
		}

		/// <summary>
		/// Reset current graphical settings to saved defaults
		/// </summary>
		public void RestoreDefaults()
		{
			ViewGraphics[] vf = ViewArea.ViewFeatureSet;
			if( vf.Length >= 7 )
			{
				// Both heading indicators, normal and selected, follow the saved visibility.
				vf[ 3 ].SetVisible( DirVisible );
				vf[ 6 ].SetVisible( DirVisible );

				RepaintAll();
			}
		}
		
		/// <summary>
		/// Clear current graphical settings
		/// </summary>
		public void ReInitView()
		{
			ViewPanel[] pp = ViewArea.GetViews();
			foreach(ViewPanel panel in pp)
			{
				panel.ReInit();
			}
		}
		
		/// <summary>
		/// Returns the scale presently in use on any visible panel.
		/// </summary>
		/// <returns>The scale used on this panel.</returns>
		public double GetScale()
		{
			ViewPanel[] pp = ViewArea.GetViews();
			double m = 1.0;
			// With one panel or none, the scale is 1.0.
			if( pp.Length > 1 )
			{
				m = pp[ 0 ].GetScale();
			}
			return m;
		}

		/// <summary>Change scale of the (currently) back panel.</summary>
		/// <remarks>Don't use this, it isn't set up to work like you'd
		/// expect. Use matrices instead (see setMatrix).</remarks>
		/// <param name="scale">Desired panel scale.</param>
		public void SetScale(double scale)
		{
			ViewPanel[] pp = ViewArea.GetViews();
			if( pp.Length > 1 )
			{
				// The panel is zoomed to fit everything first, so the factor is applied relative
				// to the full extents and not to the current zoom.
				pp[ 0 ].ZoomAll();
				pp[ 0 ].ZoomBy(scale);
			}
		}

		/// <summary>Returns the current matrix from the back view.</summary>
		public float[] GetMatrix()
		{
			ViewPanel[] pp = ViewArea.GetViews();
			if( pp.Length > 1 )
			{
				return pp[0].GetMatrix();
			}
			return null;
		}

		/// <summary>Sets the matrix to use in the back panel.</summary>
		/// <param name="matrix">Desired panel matrix.</param>
		public void SetMatrix(float[] matrix)
		{
			ViewPanel[] pp = ViewArea.GetViews();
			if( pp.Length > 1 )
			{
				pp[0].SetMatrix(matrix);
			}
		}

		/// <summary>Returns a selected vehicle if it exists.</summary>
		public MovingObject GetVehicleForEdit()
		{
			List<MovingObject> vehicles = drawingModel.GetVehicles();
			return vehicles.Count > 0 ? vehicles[0] : null;
		}

		/// <summary>Sets transparency of all locations and installations.</summary>
		/// <param name="show">Whether to show or not</param>
		public bool ShowHideObjects( bool show )
		{
			ArrayList buffer = drawingModel.GetObjects();
			if( buffer != null )
			{
				for( int i = 0; i < buffer.Count; i++ )
				{
					SceneElement el = 
						(SceneElement)buffer[ i ];
					el.VisibleByUser = show;
					el.Visible = show;
				}
				return true;
			}
			return false;
		}
		
		/// <summary>Converts an arbitrary float array into binary.</summary>
		/// <param name="fArray">Source array.</param>
		/// <returns>Returns the binary data of fArray as a byte array</returns>
		public static byte[] ConvertFloatToByteArray( float[] fArray )
		{
			// Four bytes per float, in the machine's byte order. Two floats give 8 bytes.
			byte[] b = new byte[ fArray.Length * 4 ];

			for( int i = 0; i < fArray.Length; i++ )
			{
				byte[] t = System.BitConverter.GetBytes( fArray[ i ] );
				for( int j = 0; j < 4; j++ )
				{
					b[ i * 4 + j ] = t[ j ];
				}
			}
			return b;
		}

		/// <summary>Converts an arbitrary byte array into float values.</summary>
		/// <param name="bArray">Source array.</param>
		/// <returns>Returns the float values contained in bArray as a float array</returns>
		public static float[] ConvertByteToFloatArray( byte[] bArray )
		{
			// Trailing bytes that do not fill a whole float are dropped. 10 bytes give 2 floats.
			float[] b = new float[ bArray.Length / 4 ];

			for( int i = 0; i < b.Length; i++ )
			{
				b[ i ] = System.BitConverter.ToSingle( bArray, i * 4 );
			}
			return b;
		}

		/// <summary>Create an individual view panel.</summary>
		/// <param name="projList">Used to generate a menu.</param>
		/// <param name="projection">Initial projection to use.</param>
		/// <param name="sceneGraph">Drawingmodel to use in these panels.</param>
		/// <param name="eventListener">Graphical event handler.</param>
		/// <returns>Created panel.</returns>
		private ViewPanel GetView(Projection[] projList, 
			Projection projection, SceneGraph sceneGraph,
			CommandListener eventListener)
		{
			if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.LOW)
			{
				System.Console.Write(
					"Constructing a panel object with projection '" 
					+ projection + "'...");
				logger.Info("Constructing a panel object with projection '" 
					+ projection + "'...");
			}

			ViewPanel newPanel = null;
			
			// The panel class follows the static library type, so it has to be set before the
			// panels are built.
			switch(ViewPanel.libType)
			{
				case GraphicsLibrary.OpenGL:
					newPanel = new NeHeControl( sceneGraph, projection );
					break;
				case GraphicsLibrary.DirectX:
					newPanel = new DirectXControl( sceneGraph, projection );
					break;
				case GraphicsLibrary.OpenTK:
					newPanel = new OpenTKControl( sceneGraph, projection);
					break;
				default:
					newPanel = new ViewPanel( sceneGraph, projection );
					break;
			}
			if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.LOW)
			{
				System.Console.WriteLine(" done.");
				logger.Info("...done.");
			}

			newPanel.AddKeyListener(eventListener);
			newPanel.AddMouseListener(eventListener);

			if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.LOW)
			{
				System.Console.Write("Applying a black background colour...");
				logger.Info("Applying a black background colour...");
			}

			newPanel.BackColor = Color.Black;
			
			if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.LOW)
			{
				System.Console.WriteLine(" done.");
				logger.Info("...done.");
			}

			if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.LOW)
			{
				System.Console.Write("Setting the title...");
				logger.Info("Setting the title...");
			}

			ViewMenu menu = new ViewMenu(projList, newPanel);
			newPanel.SetMenu(menu);
			
			if (ViewPanel.DebugLevelStatus == ViewPanel.DebugLevel.LOW)
			{
				System.Console.WriteLine(" done.");
				logger.Info("...done.");
			}

			// Each panel asks the GUI through GetIntersection whether a vertex is an intersection.
			newPanel.GetIntersection += new 
				ViewPanel.GetIntersectionPropertyDelegate(GetIntersection);
			return newPanel;
		}
		
		/// <summary>
		/// Initiate a concrete event listener.
		/// </summary>
		/// <param name="command">A token which determines what listener to
		/// initiate/</param>
		/// <returns>The concrete initiated listener.</returns>
		private CommandListener GetListener(
			CommandsAndStates command)
		{
			// Every call builds a new listener over the same handlers and this manager.
			return new CommandListener(command, handler, devHandler,
				this, simHandler);
		}
		
		/// <summary>
		/// Force an event from outside.
		/// </summary>
		/// <param name="command">the event to take place.</param>
		private void TriggerEvent(CommandsAndStates command)
		{
			ViewArea.GetListener().ActionPerformed(command);
		}

		/// <summary>
		/// Toggle fullscreen on/off
		/// </summary>
		private void ToggleFullscreen()
		{
			if(parentFrame == null)
			{
				// Go to fullscreen
				parentFrame = this.gui.Parent;
				((Control)gui.TopLevelControl).Visible = false;
                Form frmFullscreen = new Form();
				frmFullscreen.FormBorderStyle = FormBorderStyle.None;
				frmFullscreen.Location     = new Point(0, 0);
				// The borderless form covers the whole primary screen, whichever screen the window
				// was on.
				frmFullscreen.Size         = 
					Screen.PrimaryScreen.Bounds.Size;
				frmFullscreen.Controls.Add(this.gui);
				frmFullscreen.Visible      = true;
			}
			else
			{
				// Go back to window mode
				
                Form frm=(Form) gui.Parent;
				// The controls are cleared first, so closing the fullscreen form does not dispose
				// the GUI with it.
				frm.Controls.Clear();
				frm.Close();
				frm = null;

				parentFrame.Controls.Add(this.gui);
                ((Control)gui.TopLevelControl).Visible = true;
				parentFrame = null;
			}
		}

		/// <summary>Reads the registry settings for the Appearance tab.</summary>
		private void ReadSettingsForSectionAppearance()
		{
			// The shared templates exist only after SetSection's first call. Before that nothing
			// is read.
			if ( SceneGraph.SectionUndevelopedDesign != null)
			{
				object storedValue;
				storedValue = Settings.SettingsRepository.Read( 
					SettingsKeyNames.GraphicSettings, 
					"SecDesign",  
					0);
				if (storedValue != null)
				{
					SceneGraph.SectionUndevelopedDesign.ProfileID = 
						Convert.ToInt32(storedValue);
				}

				storedValue = Settings.SettingsRepository.Read( 
					SettingsKeyNames.GraphicSettings, 
					"SecDevel",  
					3);
				if (storedValue != null)
				{
					SceneGraph.SectionDevelopedAnimation.ProfileID = 
						Convert.ToInt32(storedValue);
				}

				storedValue = Settings.SettingsRepository.Read( 
					SettingsKeyNames.GraphicSettings, 
					"SecUndev",  
					0);
				if (storedValue != null)
				{
					SceneGraph.SectionUndevelopedAnimation.ProfileID = 
						Convert.ToInt32(storedValue);
				}

				storedValue = Settings.SettingsRepository.Read( 
					SettingsKeyNames.GraphicSettings, 
					"SecDevDesign",  
					3);
				if (storedValue != null)
				{
					SceneGraph.SectionDevelopedDesign.ProfileID = 
						Convert.ToInt32(storedValue);
				}

			}
		}

		/// <summary>
		/// Registry root for settings. Setting it applies the stored
		/// graphics settings.
		/// </summary>
		public string RegistryRoot
		{
			get
			{
				return this.registryRoot;
			}
			set
			{
				this.registryRoot = value;
				if( this.registryRoot != null )
				{
					object storedValue = null;

					// Applying the settings needs ViewArea with its heading and grid features, so
					// this setter must not run before construction is complete.
					LoadCameraSettings();
					
					ReadSettingsForSectionAppearance();
					//direction indicator settings
					DriveDevelopment.Direction weather=
						(DriveDevelopment.Direction)ViewArea.ViewFeature(
						ViewFeatures.WEATHER_VANE);
					// Without a stored DirSize the size stays 0, which DirRelative then applies.
					double size=0;
					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"DirSize",  null);
					if(storedValue != null)
					{
						size=Convert.ToDouble(storedValue);
					}

					storedValue=Settings.SettingsRepository.Read(
						SettingsKeyNames.GraphicSettings, 
						"DirRelative",  null);
					if(storedValue != null)
					{
						if( Convert.ToBoolean(storedValue) )
						{
							weather.SetRelativeSize(size);
						}
						else
						{
							weather.SetFixedSize(size);
						}
					}

					storedValue=Settings.SettingsRepository.Read(
						SettingsKeyNames.GraphicSettings, 
						"DirDispSub",  null);
					if( storedValue != null )
					{
						weather.DisplayOnSubsections( 
							Convert.ToBoolean(storedValue) );
					}

					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"DirColor",  null);
					if(storedValue != null)
					{
						weather.SetColour(
							ConvertByteToFloatArray((byte[])storedValue) );
					}

					storedValue=Settings.SettingsRepository.Read(
						SettingsKeyNames.GraphicSettings, 
						"ShowDirection",  null);
					if(storedValue != null)
					{
						devHandler.ShowDirection(ViewArea.GetViews()[0],
							Convert.ToBoolean(storedValue));
						gui.ShowCommand(
							CommandsAndStates.EDITUI_EDIT_DIRECTION);
					}
					
					DriveDevelopment.Direction selectedWeather=
						(DriveDevelopment.Direction)ViewArea.ViewFeature(
						ViewFeatures.WEATHER_VANE_SELECTED);
					if(selectedWeather!=null)
					{
						DriveDevelopment.Direction newWeather=
							(DriveDevelopment.Direction)Cloning.BinaryClone(
							weather);
						newWeather.SetColour(selectedWeather.GetColour());
						newWeather.Selected=selectedWeather.Selected;
						ViewArea.ViewFeature(
							ViewFeatures.WEATHER_VANE_SELECTED,
							(ViewGraphics)newWeather);
					}

					//Grid settings
					int gridSize=0;
					int gridInterval=0;
					bool autoSize;
					Grid grid = (Grid)ViewArea.ViewFeature(
						ViewFeatures.GRID);

					storedValue=Settings.SettingsRepository.Read(
						SettingsKeyNames.GraphicSettings, 
						"GridAuto",  null);
					if(storedValue != null)
					{
						autoSize=Convert.ToBoolean(storedValue);

						grid.SetSize(autoSize);
						// A grid without automatic size is centred on the current view origin.
						if( !autoSize )
						{
							grid.SetCentre( ViewArea.ViewOrigin );
						}
					}
					
					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"GridSize",  null);
					if(storedValue != null)
					{
						gridSize=Convert.ToInt32(storedValue);
					}

					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"GridInterval",  null);
					if(storedValue != null)
					{
						gridInterval=Convert.ToInt32(storedValue);
					}

					// The grid size is applied only when both the size and the interval are stored
					// and nonzero.
					if( gridSize != 0 && gridInterval != 0)
					{
						grid.SetSize( gridSize, gridInterval);
					}
					
					storedValue=Settings.SettingsRepository.Read(
						SettingsKeyNames.GraphicSettings, 
						"GridGround",  null);
					if(storedValue != null)
					{
						grid.SetGround(Convert.ToDouble(storedValue));
					}

					storedValue=Settings.SettingsRepository.Read(
						SettingsKeyNames.GraphicSettings, 
						"ShowGrid",  null);
					if(storedValue != null)
					{
						handler.ShowGrid(ViewArea.GetViews()[0],
							Convert.ToBoolean(storedValue));
						gui.ShowCommand(
							CommandsAndStates.EDITUI_EDIT_GRID);
					}

					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"ShowBack",  null);
					// A missing setting hides the grid on that projection, which overrides the
					// back-view default set in InitGraphics.
					grid.SetVisible( Projection.ORTHO_BACK, 
						storedValue != null && Convert.ToBoolean(storedValue) );

					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"ShowBottom",  null);
					grid.SetVisible( Projection.ORTHO_BOTTOM, 
						storedValue != null && Convert.ToBoolean(storedValue) );

					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"ShowLeft",  null);
					grid.SetVisible( Projection.ORTHO_LEFT, 
						storedValue != null &&Convert.ToBoolean(storedValue) );
					
					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"GridColor",  null);
					if(storedValue != null)
					{
						grid.SetColour(ConvertByteToFloatArray((byte[])storedValue) );
					}

					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"Background",  null);
					if(storedValue != null)
					{
						ViewArea.GetListener().ActionPerformed(
							CommandsAndStates.EDITUI_VIEW_COLOUR,
							Convert.ToBoolean(storedValue));
						
						gui.ShowCommand(
							CommandsAndStates.EDITUI_VIEW_COLOUR);
					}

					//point indicator position and size
					float indicatorSize = 20;
					int indicatorSizeType = 1;	//metres as default
					int indicatorViewType = 0;	//default tranverse plane
					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"PointIndicator_SizeType",  null);
					if(storedValue != null)
					{
						indicatorSizeType=Convert.ToInt32(storedValue);
					}
					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"PointIndicator_ViewType",  null);
					if(storedValue != null)
					{
						indicatorViewType=Convert.ToInt32(storedValue);
					}
					storedValue=Settings.SettingsRepository.Read( 
						SettingsKeyNames.GraphicSettings, 
						"PointIndicator_Size",  null);
					if( storedValue != null )
					{
						indicatorSize = (float)Convert.ToDouble(storedValue);
						SetPointIndicator( indicatorSize, indicatorSizeType, indicatorViewType );
					}
				}//if registrykey changed
			}
		}

		private void Initialise3D(object sender, EventArgs e)
		{
		  // The multi-view command runs before the view area is attached to the GUI's panel area.
		  ViewArea.GetListener().ActionPerformed(
						CommandsAndStates.KEYMAP_MULTI_VIEW, true);
            ViewArea.SetViewArea( gui.GetViewArea() );
		  ViewPanel.LogGLData();
		}

		public bool GetIntersection(Guid vertexID)
		{
			return gui.CheckIntersection(vertexID);
		}
		
	}
}
